/*
 * Builds form layouts in code and checks them. The tests cover saving and reading back a component
 * collection, an input line passing typed amounts to the engine in both form languages, the
 * provincial print list following the return's data, and condensed pages laid out by
 * ZenleRexDynamicFormMgr from a DataTable. Input makes a positioned input-only line. AddProto
 * groups a "[XX]" label and an unbound line into a print element tagged with a role, which the
 * condensed-page test saves as its template. NewReturn also sets the static form language to
 * English, which the amount test changes and then restores.
 */
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using MonoMac.AppKit;
using Xunit;
using ZenleRex.Forms;
using ZenleRex.Graphics;
using ZenleRex.TaxEngine;

namespace Tests {
    public class FormsTests {
        static int nextSin = 200000000;

        static TaxEngineManager NewReturn() {
            TaxEngineManager eng = TaxApplication.NewReturn(true);
            eng.SetData("UserInfo", "SIN", ++nextSin);
            // The form language is static, so each test starts from English whatever an earlier
            // test left set.
            TaxApplication.taxFormLanguage = TaxFormLanguage.English;
            return eng;
        }

        static TaxFormInputLine Input(string tab, string col, float x, float y) {
            // The line starts at the origin and is moved by x and y. Top later returns that y, as
            // the read-back test checks with 300.
            var line = new TaxFormInputLine { TableName = tab, ColumnName = col, ComponentFieldType = FieldType.InputOnly };
            line.PlusX(x);
            line.PlusY(y);
            return line;
        }

        // A print element of a role: the line number label "[XX]" and an input line, at y.
        static void AddProto(TaxComponentCollection col, string role, float y) {
            // The label and line are added to the collection and also listed in the print element,
            // so the element refers to the same objects as the collection.
            var sel = new TaxComponentWinCollection();
            sel.Add(new TaxFormLabel(new STPointF(60, y), "[XX]", false, TaxFormLanguage.English));
            sel.Add(Input("", "", 900, y));
            foreach (object o in sel) col.Add(o);
            // The role is kept in the element's TableName.
            col.Add(new TaxFormCRAPrintElm(sel) { TableName = role });
        }

        static int Top(TaxFormComponent c) {
            STPoint p1 = new STPoint(), p2 = new STPoint();
            // Bbox fills both corners, and the first corner's Y is the top.
            c.Bbox(ref p1, ref p2);
            return p1.Y;
        }

        [Fact]
        public void LayoutSavedToFileReadsBackWithItsComponentsAndBindings() {
            TaxEngineManager eng = NewReturn();
            var col = new TaxComponentWinCollection(true, 1275, 1650) { IsLandscape = true };
            col.Add(new TaxFormLabel(new STPointF(100, 40), "Schedule 7", 12f, true, "Arial", TaxFormLanguage.French));
            // Collection order: title, "[XX]" label, input line, print element, four items in all.
            AddProto(col, "Three", 300);
            ((TaxFormInputLine)col[2]).TableName = "UserSchedule7";
            ((TaxFormInputLine)col[2]).ColumnName = "Line1";
            string path = Path.GetTempFileName();
            col.SaveToFile(path);

            var back = new TaxComponentWinCollection();
            back.Initialize(path, eng, 0);
            Assert.True(back.IsFed && back.IsLandscape);
            Assert.Equal(new[] { 1275, 1650, 4 }, new[] { back.WorldWidth, back.WorldHeight, back.Count });
            var title = (TaxFormLabel)back[0];
            Assert.Equal(("Schedule 7", 100f, 40f, TaxFormLanguage.French), (title.Label, title.X, title.Y, title.FormLanguage));
            var elem = back.Cast<object>().OfType<TaxFormCRAPrintElm>().Single();
            Assert.Equal("Three", elem.TableName);
            // After reading back, the element lists the very objects read as items 1 and 2, not
            // copies.
            Assert.Equal(new[] { back[1], back[2] }, elem.CompList.Cast<object>());
            var line = (TaxFormInputLine)back[2];
            Assert.Equal(("UserSchedule7", "Line1", FieldType.InputOnly, 300), (line.TableName, line.ColumnName, line.ComponentFieldType, Top(line)));
            Assert.Equal("[XX]", ((TaxFormLabel)back[1]).Label);
            File.Delete(path);
        }

        [Fact]
        public void AmountTypedInEnglishAndFrenchIsStoredAndShownInTheFormLanguage() {
            TaxEngineManager eng = NewReturn();
            // The cloned line's WinForm is a text field bound to UserIncome.Line104. Typed text
            // reaches the engine on EndEditing.
            var line = (TaxFormInputLine)Input("UserIncome", "Line104", 0, 0).Clone();
            var field = (NSTextField)line.WinForm;
            // English input with a thousands comma and a decimal point stores 1234.5. It is shown
            // as "1,234 50", with a space before the cents.
            field.TypeText("1,234.5");
            field.EndEditing();
            Assert.Equal(1234.5, eng.GetValue("UserIncome", "Line104"));
            Assert.Equal("1,234 50", field.StringValue.Trim());

            TaxApplication.taxFormLanguage = TaxFormLanguage.French;
            // In French, spaces separate both the thousands and the cents. Text that is not a
            // number stores 0.
            field.TypeText("12 345 06");
            field.EndEditing();
            Assert.Equal(12345.06, eng.GetValue("UserIncome", "Line104"));
            Assert.Equal("12 345 06", field.StringValue.Trim());
            field.TypeText("abc");
            field.EndEditing();
            Assert.Equal(0.0, eng.GetValue("UserIncome", "Line104"));
            TaxApplication.taxFormLanguage = TaxFormLanguage.English;
        }

        [Fact]
        public void ProvincialPrintListFollowsTheReturnsData() {
            TaxEngineManager eng = NewReturn();
            var ab = new ZenleRexABForms(eng, null, 1275, 1650);
            // Only PF428 is listed at first. A PS form joins once one of its amounts is set. PS2,
            // added last, comes before PS11, so the list keeps a fixed form order rather than the
            // order of entry.
            Assert.Equal(new[] { "PF428" }, ab.PrintForms.Cast<string>());
            eng.SetData("PS11", "Line20", 10.0);
            Assert.Equal(new[] { "PF428", "PS11" }, ab.PrintForms.Cast<string>());
            eng.SetData("PS2", "Line9", 50.0);
            Assert.Equal(new[] { "PF428", "PS2", "PS11" }, ab.PrintForms.Cast<string>());
        }

        [Fact]
        public void CondensedPageIsLaidOutFromATable() {
            // The test writes its own template over CNDP0.tfd in the install folder. Any existing
            // file is copied aside and moved back in the finally block.
            string tfd = ApplicationStorage.InstallDir + "Support/Forms/Federal/CNDP0.tfd";
            string keep = tfd + ".keep";
            Directory.CreateDirectory(Path.GetDirectoryName(tfd));
            if (File.Exists(tfd)) File.Copy(tfd, keep, true);
            try {
                TaxEngineManager eng = NewReturn();
                var tpl = new TaxComponentWinCollection(true, 1275, 1650);
                foreach (TaxFormLanguage lg in new[] { TaxFormLanguage.English, TaxFormLanguage.French }) {
                    // TITLE1 and TITLE2 are placed once per language. The asserts show them
                    // replaced by the given titles at y 50 and 100, whatever their template
                    // positions.
                    tpl.Add(new TaxFormLabel(new STPointF(50, 150), "TITLE1", true, lg));
                    tpl.Add(new TaxFormLabel(new STPointF(50, 180), "TITLE2", true, lg));
                }
                AddProto(tpl, "ThreeDot", 400);
                AddProto(tpl, "FourInt", 500);
                tpl.SaveToFile(tfd);

                // Schedule 7's Line2 is never set. Its row gets no label or line, and the
                // following rows step 25 from 125.
                eng.SetData("UserSchedule7", "Line1", 100.0);
                eng.SetData("UserIncome", "Line104", 7.0);
                eng.SetData("UserSchedule7", "Line3", 5.0);
                var frm = new ZenleRexDynamicFormMgr(eng);
                DataTable dt = frm.EmptyTable("S7");
                frm.AddRow(dt, "245", "UserSchedule7", "Line1", "$/c");
                frm.AddRow(dt, "246", "UserSchedule7", "Line2", "$/c");
                frm.AddRow(dt, "5912", "UserIncome", "Line104", "N");
                frm.AddFormFromDT(dt, "Schedules", "Schedule 7");

                var page = (TaxComponentCollection)frm.FormList[0];
                var labels = page.Cast<object>().OfType<TaxFormLabel>().Select(l => l.Label + "@" + l.Y);
                // Each row's number replaces the "[XX]" placeholder.
                Assert.Equal(new[] { "Schedules@50", "Schedules@50", "Schedule 7@100", "Schedule 7@100", "245@125", "5912@150" }, labels);
                var lines = page.Cast<object>().OfType<TaxFormInputLine>().Select(l => l.ColumnName + "@" + Top(l));
                Assert.Equal(new[] { "Line1@125", "Line104@150" }, lines);

                // 70 more lines fill the page at 1600 and go on at 50 on a second page; the
                // embedded Schedule7 table shows its non-zero lines.
                dt.Clear();
                for (int i = 0; i < 70; i++) frm.AddRow(dt, "245", "UserSchedule7", "Line1", "$/c");
                frm.AddFormFromDT(dt, "", "");
                frm.AddFormFromDS("Schedule7", "", "Schedule 7");
                Assert.Equal(2, frm.FormList.Count);
                // The last two elements come from the embedded Schedule7 table. Line2, left at
                // zero, is skipped.
                var last = ((IEnumerable)frm.FormList[1]).Cast<object>().OfType<TaxFormCRAPrintElm>().ToList();
                Assert.Equal(50, Top(last[0]));
                Assert.Equal(new[] { "Line1", "Line3" }, last.Skip(last.Count - 2).Select(e => e.ColumName));
            } finally {
                File.Delete(tfd);
                if (File.Exists(keep)) File.Move(keep, tfd);
            }
        }
    }
}
