using System;
using System.Linq;
using MonoMac.AppKit;
using Xunit;
using ZenleRex.TaxEngine;
using static Tests.ProgramDriver;

namespace Tests {
    public class EditorJobsTests {
        // With two returns open, the returns explorer lists both; activating a row makes its return current and
        // titles the editor with it.
        [Fact]
        public void ReturnsExplorerSwitchesTheCurrentReturn() {
            string rows = null, before = null, after = null, title = null;
            Run(main => {
                NewReturn(main, "Ann", "Doe", "046454286", "ON", "Ontario");
                NewReturn(main, "Bob", "Doe", "193456787", "ON", "Ontario");
                NSOutlineView tree = Outlet<NSOutlineView>(main, "taxExplorerRetTreeView");
                rows = string.Join("|", Enumerable.Range(0, tree.RowCount).Select(tree.TextAtRow));
                before = TaxApplication.CurrentEngineManager.GetString("UserInfo", "FirstName");
                tree.ClickRow(1);
                after = TaxApplication.CurrentEngineManager.GetString("UserInfo", "FirstName");
                title = Outlet<NSWindow>(main, "_StudioTaxEditor").Title;
            });
            Assert.Equal("Tax returns|Ann Doe|Bob Doe", rows);
            Assert.Equal("Bob", before);
            Assert.Equal("Ann", after);
            Assert.Equal("StudioTax 2013 - Ann Doe - ", title);
        }

        // Activating a form in the forms explorer shows its tab: a T1 page, a federal schedule, a provincial form,
        // a T-slip.
        [Fact]
        public void FormsExplorerShowsTheChosenForm() {
            var shown = new System.Collections.Generic.List<string>();
            Run(main => {
                NewReturn(main, "Ann", "Doe", "046454286", "ON", "Ontario");
                NSOutlineView tree = Outlet<NSOutlineView>(main, "taxExplorerFormsTree");
                NSTabView tabs = Outlet<NSTabView>(main, "_mainTabGroup");
                foreach (string form in new[] { "T1 Page 3", "Schedule1", "ON428", "T5" }) {
                    tree.ClickRow(Enumerable.Range(0, tree.RowCount).First(r => tree.TextAtRow(r) == form));
                    NSTabView inner = tabs.Selected.View.AllSubviews().OfType<NSTabView>().First();
                    shown.Add(tabs.Selected.Label + ": " + (form == "T5" ? Outlet<NSPopUpButton>(main, "_tslipIdList").Title : inner.Selected.Label));
                }
            });
            Assert.Equal(new[] { "T1 General: Page 3", "Federal: Schedule1", "Provincial: ON428", "T slips: T5[1]" }, shown);
        }

        // With Schedules 2 and 7 open and an amount on Schedule 7, Close Unused Forms closes Schedule 2 (tab and
        // explorer row); once Schedule 7 is closed through the Forms dialog, Open Used Forms opens it again.
        [Fact]
        public void OpenUsedAndCloseUnusedForms() {
            string closed = null, opened = null;
            Run(main => {
                NewReturn(main, "Ann", "Doe", "046454286", "ON", "Ontario");
                NSWindow editor = Outlet<NSWindow>(main, "_StudioTaxEditor");
                Modal(w => {
                    MoveForm(w.WindowController, "_fedAvailForms", "Schedule2", "_fedAddBnt");
                    MoveForm(w.WindowController, "_fedAvailForms", "Schedule7", "_fedAddBnt");
                    Click(w, "OK");
                });
                Click(editor, "Forms");
                NSTabView fed = Outlet<NSTabView>(main, "_federalFormsTabGroup");
                Enter(Control(fed.Items.First(t => t.Label == "Schedule7"), "UserSchedule7", "Line1"), "1000");
                Menu("Close Unused Forms");
                closed = TabsAndExplorer(main);
                Modal(w => { MoveForm(w.WindowController, "_fedAddedForms", "Schedule7", "_fedRmBnt"); Click(w, "OK"); });
                Click(editor, "Forms");
                Menu("Open Used Forms");
                opened = TabsAndExplorer(main);
            });
            string t1 = " / Federal forms|T1 Page 1|T1 Page 2|T1 Page 3|T1 Page 4|";
            Assert.Equal("Schedule1|Summary|NetFile|Schedule7|ON428|ON-BEN|ON479" + t1 + "Schedule1|Summary|NetFile|Schedule7|Provincial forms|ON428|ON-BEN|ON479", closed);
            Assert.Equal(closed, opened);
        }

        static string[] Labels(NSTabViewItem tab) {
            return Pages(tab).SelectMany(p => ((System.Collections.IEnumerable)F(p, "displayList")).OfType<ZenleRex.Graphics.TaxFormBaseLabel>())
                .Select(l => (string)F(l, "label")).ToArray();
        }

        // A Québec return gets the TP-1 family as its provincial forms (tabs and explorer) and Québec's T1 page 1;
        // a British Columbia return gets BC's forms.
        [Fact]
        public void ProvincialReturnsGetTheirProvincesForms() {
            var got = new System.Collections.Generic.List<string>();
            string qc = "Residents of Quebec also file the provincial return TP-1.";
            Run(main => {
                foreach (string[] p in new[] { new[] { "Québec", "QC", "046454286" }, new[] { "British Columbia", "BC", "193456787" } }) {
                    NewReturn(main, "Ann", "Doe", p[2], p[1], p[0]);
                    got.Add(TabsAndExplorer(main).Replace("Federal forms|T1 Page 1|T1 Page 2|T1 Page 3|T1 Page 4|Schedule1|Summary|NetFile|", ""));
                    got.Add(Labels(Outlet<NSTabView>(main, "_t1GeneralTabGroup").Items[0]).Contains(qc).ToString());
                }
            });
            Assert.Equal(new[] { "Schedule1|Summary|NetFile|TP-1.D-V|Schedule K|TP-1.D.GR-V / Provincial forms|TP-1.D-V|Schedule K|TP-1.D.GR-V",
                "True", "Schedule1|Summary|NetFile|BC428|BC479|Provincial Worksheet / Provincial forms|BC428|BC479|Provincial Worksheet", "False" }, got);
        }

        // On a Québec return's TP-1 page 1, an amount typed on the input line of line 101 recomputes lines 101 and 199
        // there (line 199 with its cents), line 201 on page 2 and the work chart of line 401; double-clicking line 101 opens
        // the RL-1 slips; line 128's button opens the TP-128, whose line 246 takes the total of its breakdown.
        [Fact]
        public void TP1InputRecomputesTheTP1LinesOnItsPages() {
            string[] shown = null;
            string followed = null, cents = null;
            Run(main => {
                NewReturn(main, "Luc", "Roy", "046454286", "QC", "Québec");
                NSTabView prov = Outlet<NSTabView>(main, "_provincialTabGroup");
                NSTabViewItem tp1 = prov.Items.First(t => t.Label == "TP-1.D-V"), gr = prov.Items.First(t => t.Label == "TP-1.D.GR-V");
                Enter(Control(tp1, "TP_D", "Line101_2"), "31130");
                shown = new[] { Control(tp1, "TP_D", "Line101"), Control(tp1, "TP_D", "Line199"), Control(tp1, "TP_D", "Line201"),
                    Control(gr, "TP_D", "Line401") }.Select(Shown).ToArray();
                Enter(Control(tp1, "TP_D", "Line101_2"), "31130.55");
                cents = Shown(Control(tp1, "TP_D", "Line199"));
                Control(tp1, "TP_D", "Line101").PerformDoubleClick();
                followed = Outlet<NSTabView>(main, "_mainTabGroup").Selected.Label + ": " + Outlet<NSPopUpButton>(main, "_qcReleveList").Title;
                Pages(tp1)[0].AllSubviews().OfType<NSButton>().First(b => b.Title == "TP-128").PerformClick(null);
                NSTabViewItem tp128 = prov.Selected;
                Modal(w => { Enter(((NSTextField[])F(w.WindowController, "textFields"))[2], "500"); Click(w, "OK"); });
                Control(tp128, "TP128", "L246_T").PerformDoubleClick();
                followed += " | " + tp128.Label + ": " + Shown(Control(tp128, "TP128", "L246_T"));
            });
            Assert.Equal(new[] { "31,130 00", "31,130 00", "1,130 00", "4,800 00" }, shown);
            Assert.Equal("31,130 55", cents);
            Assert.Equal("T slips: RL1[1] | TP-128-V(1): 500 00", followed);
        }

        // Form links: the T1 pages' buttons (Page 3, Page 1), double-clicking a read-only amount (line 150 on page 3
        // opens page 2; line 121 on page 2 opens the T5 slips), a schedule's link to a T1 page, Ontario's ON-BEN button.
        [Fact]
        public void FormLinksOpenTheirForms() {
            var shown = new System.Collections.Generic.List<string>();
            Run(main => {
                NewReturn(main, "Ann", "Doe", "046454286", "ON", "Ontario");
                NSTabView tabs = Outlet<NSTabView>(main, "_mainTabGroup"), t1 = Outlet<NSTabView>(main, "_t1GeneralTabGroup");
                Action<NSControl, bool> follow = (c, twice) => {
                    if (twice) c.PerformDoubleClick(); else c.PerformClick(null);
                    shown.Add(tabs.Selected.Label + ": " + (tabs.Selected == Outlet<NSTabViewItem>(main, "_tslipTabView")
                        ? Outlet<NSPopUpButton>(main, "_tslipIdList").Title : tabs.Selected.View.AllSubviews().OfType<NSTabView>().First().Selected.Label));
                };
                follow(Pages(t1.Items[1])[0].AllSubviews().OfType<NSButton>().First(b => b.Title == "Page 3"), false);
                follow(Pages(t1.Items[3])[0].AllSubviews().OfType<NSButton>().First(b => b.Title == "Page 1"), false);
                follow(Control(t1.Items[2], "UserIncome", "Line150"), true);
                follow(Control(Outlet<NSTabView>(main, "_federalFormsTabGroup").Items[0], "UserTaxableIncome", "Line260"), true);
                follow(Control(t1.Items[1], "UserIncome", "Line121"), true);
                follow(Pages(t1.Items[0])[0].AllSubviews().OfType<NSButton>().First(b => b.Title.Contains("ON-BEN")), false);
            });
            Assert.Equal(new[] { "T1 General: Page 3", "T1 General: Page 1", "T1 General: Page 2", "T1 General: Page 3", "T slips: T5[1]",
                "Provincial: ON-BEN" }, shown);
        }

        // Federal links of FormLinkHandler that the layouts carry: Schedule 8's CPT30 button opens the election
        // dialog, line 212 on T1 page 3 its dues breakdown, page 2's T4RSP button the T4RSP slips; each federal key is
        // the link of a component of some built layout.
        [Fact]
        public void FederalLinksReachTheirDialogsAndSlips() {
            var shown = new System.Collections.Generic.List<string>();
            string[] missing = null;
            Run(main => {
                NewReturn(main, "Ann", "Doe", "046454286", "ON", "Ontario");
                NSTabViewItem s8 = AddForm(main, "Schedule8");
                Action<NSWindow> seen = w => { shown.Add(w.Title + ": " + w.AllViews().OfType<NSTextField>().First().StringValue); Click(w, "Cancel"); };
                Modal(seen);
                Pages(s8)[0].AllSubviews().OfType<NSButton>().First(b => b.Title == "CPT30 election").PerformClick(null);
                NSTabView t1 = Outlet<NSTabView>(main, "_t1GeneralTabGroup");
                Modal(seen);
                Control(t1.Items[2], "UserNetIncome", "Line212").PerformDoubleClick();
                Pages(t1.Items[1])[0].AllSubviews().OfType<NSButton>().First(b => b.Title == "T4RSP slips").PerformClick(null);
                shown.Add(Outlet<NSTabView>(main, "_mainTabGroup").Selected.Label + ": " + Outlet<NSPopUpButton>(main, "_tslipIdList").Title);
                var links = System.IO.Directory.GetFiles(ApplicationStorage.InstallDir + "Support/Forms", "*.tfd", System.IO.SearchOption.AllDirectories)
                    .SelectMany(f => { var col = new ZenleRex.Graphics.TaxComponentWinCollection(); col.Initialize(f, TaxApplication.CurrentEngineManager, -1);
                        return col.Cast<object>().OfType<ZenleRex.Graphics.TaxFormWinFormComponent>().Select(c => c.LinkedForm); }).ToList();
                missing = ("BusInc CPT30 F6835 FS10Line1 FS10Line3 FS10Line9 FS10_379 FS3Attach FT2032 FT2042 FT2121 FT2124 FT2124C FT776 FT777 ForBInc "
                    + "ForInc HELP L212 L249 L8230 Netfile5347 PrYeCG T10 T1163L9896 T2209 T3 T4F T4PS T4RIF T4RSP T5006 T5008 T5013 T777L25 T778EI T936Line11 T936Line12")
                    .Split(' ').Where(k => !links.Contains(k)).ToArray();
            });
            Assert.Equal(new[] { "CPT30 Election: Date of election (year, month, day)", "Additional Information: Annual union, professional or like dues",
                "T slips: T4RSP[1]" }, shown);
            Assert.Empty(missing);
        }

        // T4 slips 1 and 2 (button, then the slip list) take box 14 amounts, with their cents, whose total is line 101
        // on T1 page 2; a Yes/No box of slip 2 is set through its panel. A Québec return's RL-1 slip 3 takes box A; its
        // box O button shows its box O sub-slip, whose amounts make box O, which the TP-1 takes (line 154's box O row).
        [Fact]
        public void TSlipsTakeBoxesAndTheirTotalsFlowIntoTheReturn() {
            string[] got = null;
            Run(main => {
                NewReturn(main, "Ann", "Doe", "046454286", "ON", "Ontario");
                Outlet<NSButton>(main, "_t4SlipBnt").PerformClick(null);
                Enter(Control(F(main, "_lastView"), "T4", "Line14"), "40000");
                Outlet<NSPopUpButton>(main, "_tslipIdList").Choose("T4[2]");
                Enter(Control(F(main, "_lastView"), "T4", "Line14"), "10000.25");
                Modal(w => { Outlet<NSButtonCell>(main, "_tslipYesNo_Yes").PerformClick(null); Click(w, "OK"); });
                NSButton yn = (NSButton)Control(F(main, "_lastView"), "T4", "Line28_1");
                yn.PerformClick(null);
                TaxEngineManager e = TaxApplication.CurrentEngineManager;
                got = new[] { e.GetString("T4", "Line14", 0), e.GetString("T4", "Line14", 1), e.GetString("T4", "Line28_1", 1), yn.Title,
                    Shown(Control(Outlet<NSTabView>(main, "_t1GeneralTabGroup").Items[1], "UserIncome", "Line101")),
                    Shown(Control(F(main, "_lastView"), "T4", "Line14")), null, null, null, null, null };
                NewReturn(main, "Bob", "Doe", "193456787", "QC", "Québec");
                Outlet<NSView>(main, "_qcReleveListSplitView").Subviews.OfType<NSButton>().First(b => b.Title == "RL-1").PerformClick(null);
                Outlet<NSPopUpButton>(main, "_qcReleveList").Choose("RL1[3]");
                Enter(Control(F(main, "_lastQCView"), "RL1", "LineA"), "30000.50");
                got[6] = TaxApplication.CurrentEngineManager.GetString("RL1", "LineA", 2);
                got[7] = Outlet<NSPopUpButton>(main, "_qcReleveList").Title;
                ((NSButton)Control(F(main, "_lastQCView"), "RL1", "LineO")).PerformClick(null);
                got[8] = Outlet<NSPopUpButton>(main, "_qcReleveList").Title;
                Enter(Control(F(main, "_lastQCView"), "RL1O", "LineRA"), "1000");
                Enter(Control(F(main, "_lastQCView"), "RL1O", "LineRZ"), "250");
                Outlet<NSView>(main, "_qcReleveListSplitView").Subviews.OfType<NSButton>().First(b => b.Title == "RL-1").PerformClick(null);
                Outlet<NSPopUpButton>(main, "_qcReleveList").Choose("RL1[3]");
                got[9] = ((NSButton)Control(F(main, "_lastQCView"), "RL1", "LineO")).Title;
                got[10] = TaxApplication.CurrentEngineManager.GetString("TP_D154", "Line3");
            });
            Assert.Equal(new[] { "40000", "10000.25", "Y", "Yes", "50,000 25", "10,000 25", "30000.5", "RL1[3]", "RL1O[3]", "1250", "1250" }, got);
        }

        // Double-clicking line 232 opens its breakdown; two amounts and an item of its "Other deductions"
        // list make the live total, which OK writes to line 232. Line 476's and line 221's Details buttons open their
        // itemised lists, whose totals make the lines (an amount that does not parse adds nothing). Schedule 10 line 9's breakdown (its link) totals line 9.
        [Fact]
        public void BreakdownsAndItemisedListsSetTheirLines() {
            string total = null;
            string[] got = null;
            Run(main => {
                NewReturn(main, "Ann", "Doe", "046454286", "ON", "Ontario");
                NSTabView t1 = Outlet<NSTabView>(main, "_t1GeneralTabGroup");
                Modal(w => {
                    var fields = (NSTextField[])F(w.WindowController, "textFields");
                    Enter(fields[3], "250");
                    Enter(fields[4], "100");
                    Modal(list => AddAmounts(list, "Union dues refund", "50"));
                    Click(w, "Other deductions...");
                    total = fields.Last().StringValue;
                    Click(w, "OK");
                });
                Control(t1.Items[2], "UserNetIncome", "Line232").PerformDoubleClick();
                Modal(list => AddAmounts(list, "March", "300", "June", "300.50"));
                Pages(t1.Items[3])[0].AllSubviews().OfType<NSButton>().First(b => b.Title == "Details").PerformClick(null);
                Modal(list => AddAmounts(list, "Loan interest", "2170.40", "Typo line", "12,5x"));
                Pages(t1.Items[2])[0].AllSubviews().OfType<NSButton>().First(b => b.Title == "Details").PerformClick(null);
                Modal(w => { Enter(((NSTextField[])F(w.WindowController, "textFields"))[2], "650"); Click(w, "OK"); });
                TaxApplication.CurrentEngineManager.GotoForm(null, "FS10Line9");
                TaxEngineManager e = TaxApplication.CurrentEngineManager;
                got = new[] { e.GetString("UserNetIncome", "Line232"), Shown(Control(t1.Items[2], "UserNetIncome", "Line232")),
                    e.GetString("UserTaxResult", "Line476"), Shown(Control(t1.Items[3], "UserTaxResult", "Line476")),
                    e.GetString("UserNetIncome", "Line221"), e.GetString("UserNetIncome", "Line233"), e.GetString("FS10", "L9") };
            });
            Assert.Equal("400.0", total);
            Assert.Equal(new[] { "400", "400 00", "600.5", "600 50", "2170.4", "2570.4", "650" }, got);
        }

        // Once a status change in the year is confirmed (the program asks the spouse's income: 1000), Schedule 1's
        // line 303 link asks it again, and insists after a zero until an amount (2500) is given.
        [Fact]
        public void SpouseNetIncomePromptInsistsOnAnAmount() {
            string error = null, stored = null, shown = null;
            Run(main => {
                NewReturn(main, "Ann", "Doe", "046454286", "ON", "Ontario");
                NSTabView t1 = Outlet<NSTabView>(main, "_t1GeneralTabGroup");
                Action<string> income = amount => Modal(w => { Enter(((NSTextField[])F(w.WindowController, "textFields"))[1], amount); Click(w, "OK"); });
                Modal(w => { Outlet<NSButton>(w.WindowController, "checkBoxConfirm").PerformClick(null); Click(w, "OK"); });
                income("1000");
                Pages(t1.Items[0])[0].AllSubviews().OfType<NSButton>().First(b => b.Title == "Change status").PerformClick(null);
                income("0");
                Modal(w => error = string.Join(" ", w.AllViews().OfType<NSTextField>().Select(t => t.StringValue)));
                income("2500");
                Control(Outlet<NSTabView>(main, "_federalFormsTabGroup").Items[0], "UserFederalTax", "Line303").PerformDoubleClick();
                stored = TaxApplication.CurrentEngineManager.GetString("UserInfo", "SpouceNetIncome");
                shown = Shown(Control(t1.Items[0], "UserInfo", "SpouceNetIncome"));
            });
            Assert.Contains(TaxEngineNLS.ErrorMessage(MSGID.MsgZeroSpouceInc), error);
            Assert.Equal("2500", stored);
            Assert.Equal("2,500 00", shown);
        }

        // On the T1013 (opened through the Forms dialog), the Part 1 button fills the taxpayer's names and SIN (kept
        // as a number) from the return. Its text link opens T1 page 1.
        [Fact]
        public void T1013TakesTheTaxpayerFromTheReturn() {
            string[] shown = null;
            string page = null;
            Run(main => {
                NewReturn(main, "Ann", "Doe", "046454286", "ON", "Ontario");
                NSTabViewItem t1013 = AddForm(main, "T1013");
                Pages(t1013)[0].AllSubviews().OfType<NSButton>().First(b => b.Title == "From my return").PerformClick(null);
                shown = new[] { "P1Fname", "P1Lname" }.Select(c => Shown(Control(t1013, "T1013", c)))
                    .Concat(new[] { TaxApplication.CurrentEngineManager.GetString("T1013", "P1Sin") }).ToArray();
                Pages(t1013)[0].AllSubviews().OfType<NSButton>().First(b => b.Title.StartsWith("Your identification")).PerformClick(null);
                page = Outlet<NSTabView>(main, "_mainTabGroup").Selected.Label + ": " + Outlet<NSTabView>(main, "_t1GeneralTabGroup").Selected.Label;
            });
            Assert.Equal(new[] { "Ann", "Doe", "46454286" }, shown);
            Assert.Equal("T1 General: Page 1", page);
        }

        // On a Manitoba return, a double click on MB479 line 6130 opens its dialog, which stores the share; on the
        // T1013's page 2, the Part 2 button loads the representative saved as the default (not Part 1) and the link prints
        // the T1013's pages.
        [Fact]
        public void ProvincialAndT1013LinksReachTheirDialogs() {
            string share = null;
            string[] rep = null;
            string printer = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(ApplicationStorage.TaxFileSaveDir + "T1013DefaultConfig.xml", "<DocumentElement><T1013><P1Fname>Kim</P1Fname>"
                + "<P2Fname>Rita</P2Fname><P2Lname>Roy</P2Lname><P2RepId>A1B2C3D</P2RepId></T1013></DocumentElement>");
            Environment.SetEnvironmentVariable("MONOMAC_PRINTER", printer);
            try {
                Run(main => {
                    NewReturn(main, "Ann", "Doe", "046454286", "MB", "Manitoba");
                    NSTabViewItem mb479 = Outlet<NSTabView>(main, "_provincialTabGroup").Items.First(t => t.Label == "MB479");
                    Modal(w => { Type(w.WindowController, "percText", "0.25"); Click(w, "OK"); });
                    Control(mb479, "P479", "Line40MB0").PerformDoubleClick();
                    share = TaxApplication.CurrentEngineManager.GetString("P479", "Line40MB0");
                    NSTabViewItem t1013 = AddForm(main, "T1013");
                    Pages(t1013)[1].AllSubviews().OfType<NSButton>().First(b => b.Title == "Default representative").PerformClick(null);
                    rep = new[] { Shown(Control(t1013, "T1013", "P2Fname")), Shown(Control(t1013, "T1013", "P2Lname")),
                        TaxApplication.CurrentEngineManager.GetString("T1013", "P2RepId"), TaxApplication.CurrentEngineManager.GetString("T1013", "P1Fname") };
                    Pages(t1013)[1].AllSubviews().OfType<NSButton>().First(b => b.Title.StartsWith("Print this form")).PerformClick(null);
                });
            } finally {
                Environment.SetEnvironmentVariable("MONOMAC_PRINTER", null);
            }
            string printed = System.IO.File.ReadAllText(printer);
            Assert.Equal("0.25", share);
            Assert.Equal(new[] { "Rita", "Roy", "A1B2C3D", "" }, rep);
            Assert.Equal(new[] { "T1013 - Authorizing or Cancelling a Representative (page 1)", "T1013 - Authorizing or Cancelling a Representative (page 2)" },
                printed.Split('\n').Where(l => l.StartsWith("T1013 - ")));
            Assert.Equal(2, printed.Split('\n').Count(l => l.StartsWith("=== page ")));
        }

        // The T778's relationship button and the T2125's industry code button list their codes; the entry picked
        // (Son; the code of "Soybean farming") is stored and shown.
        [Fact]
        public void CodeListsStoreTheChosenCode() {
            string[] got = null;
            Run(main => {
                NewReturn(main, "Ann", "Doe", "046454286", "ON", "Ontario");
                Modal(w => {
                    MoveForm(w.WindowController, "_fedAvailForms", "T778", "_fedAddBnt");
                    MoveForm(w.WindowController, "_fedAvailForms", "T2125(1)", "_fedAddBnt");
                    Click(w, "OK");
                });
                Click(Outlet<NSWindow>(main, "_StudioTaxEditor"), "Forms");
                NSTabViewItem[] tabs = Outlet<NSTabView>(main, "_federalFormsTabGroup").Items;
                NSTabViewItem t778 = tabs.First(t => t.Label == "T778"), t2125 = tabs.First(t => t.Label == "T2125(1)");
                Action<NSTabViewItem, string, string> pick = (tab, button, entry) => {
                    Modal(w => {
                        var list = (NSTableView)Outlet<NSScrollView>(w.WindowController, "_itemList").DocumentView;
                        list.ClickRow(list.Content.ArrangedObjects().ToList().FindIndex(o => ((MonoMac.Foundation.NSDictionary)o)["Name"].ToString().Contains(entry)));
                        Click(w, "OK");
                    });
                    Pages(tab)[0].AllSubviews().OfType<NSButton>().First(b => b.Title == button).PerformClick(null);
                };
                pick(t778, "Relationships", "Son");
                pick(t2125, "Industry codes", "Soybean farming");
                TaxEngineManager e = TaxApplication.CurrentEngineManager;
                got = new[] { e.GetString("T778List", "Relation"), Shown(Control(t778, "T778List", "Relation")), e.GetString("T2124P1", "Naics"),
                    Shown(Control(t2125, "T2124P1", "Naics")) };
            });
            Assert.Equal(new[] { "Son", "Son", "111110", "111110" }, got);
        }

        // With a son entered in the Dependants dialog, Schedule 5's pick button puts his names on line 305; the
        // clear button removes them; a cancelled pick changes nothing; a child row without names is not offered.
        [Fact]
        public void DependantIsPickedAndClearedOnAForm() {
            var got = new System.Collections.Generic.List<string>();
            Run(main => {
                NewReturn(main, "Ann", "Doe", "046454286", "ON", "Ontario");
                Modal(w => {
                    NSViewController dep = Field<NSViewController>(w.WindowController, "_clientView");
                    Modal(_ => { Type(dep, "_depFirstName", "Tim"); Type(dep, "_depLastName", "Doe"); Click(Outlet<NSWindow>(dep, "_depNamePanel"), "OK"); });
                    Click(w, "Add...");
                    Outlet<NSPopUpButton>(dep, "_relatioship").Choose("Son");
                    Type(dep, "_dobYear", "2008");
                    Outlet<NSPopUpButton>(dep, "_dobMonth").Choose("May");
                    Outlet<NSPopUpButton>(dep, "_dobDay").Choose("10");
                    Outlet<NSButton>(dep, "_incomeIsNil").PerformClick(null);
                    Click(w, "OK");
                });
                Outlet<NSButton>(main, "_toolBarDepend").PerformClick(null);
                NSTabViewItem s5 = AddForm(main, "Schedule5");
                Action<string> button = title => Pages(s5)[0].AllSubviews().OfType<NSButton>().First(b => b.Title == title).PerformClick(null);
                Action names = () => got.Add(Shown(Control(s5, "FS5", "L305FN")) + " " + Shown(Control(s5, "FS5", "L305LN")));
                Modal(w => Click(w, "Cancel"));
                button("Pick a dependant");
                names();
                Modal(w => Click(w, "OK"));
                button("Pick a dependant");
                names();
                button("Clear");
                names();
                // A child row without names, before Tim's, is not offered, and the pick still gives Tim.
                TaxEngineManager eng = TaxApplication.CurrentEngineManager;
                foreach (string c in new[] { "child", "fname", "lname", "IncNil" })
                    eng.SetData("Dependant", c, 1, eng.GetString("Dependant", c, 0));
                eng.SetData("Dependant", "fname", 0, "");
                Modal(w => Click(w, "OK"));
                button("Pick a dependant");
                names();
            });
            Assert.Equal(new[] { " ", "Tim Doe", " ", "Tim Doe" }, got);
        }

        // Ann's and Bob's new returns, married to each other and linked; answers the current return.
        static TaxEngineManager LinkedCouple(ElbeNor.MainWindow main) {
            NewReturn(main, "Ann", "Doe", "046454286", "ON", "Ontario", MarriedTo("Bob", "Doe", "193456787"));
            NewReturn(main, "Bob", "Doe", "193456787", "ON", "Ontario", MarriedTo("Ann", "Doe", "046454286"));
            Menu("Link Returns");
            return TaxApplication.CurrentEngineManager;
        }

        // On returns linked by the new return's wizard, the wizard run again moves both returns to Manitoba; the current
        // return gets a Manitoba processor of its own.
        [Fact]
        public void WizardMovesLinkedReturnsToAnotherProvince() {
            string[] got = null;
            Run(main => {
                var married = MarriedTo("Bob", "Doe", "193456787");
                NewReturn(main, "Ann", "Doe", "046454286", "ON", "Ontario", page => {
                    married(page);
                    if (page is ElbeNor.WizardMaritalStatus) {
                        Outlet<NSButton>(page, "_createLinkedReturn").PerformClick(null);
                        Type(page, "_yearTxt", "1970");
                        Outlet<NSPopUpButton>(page, "_monthList").Choose(0);
                        Outlet<NSPopUpButton>(page, "_dayList").Choose(0);
                    }
                });
                TaxEngineManager me = TaxApplication.CurrentEngineManager;
                bool linked = me.IsLinkedReturns;
                Modal(w => {
                    Click(w, "Next >");
                    Click(w, "Next >");
                    Outlet<NSPopUpButton>(Field<NSViewController>(w.WindowController, "_addrPg"), "_addressDec31Prov").Choose("Manitoba");
                    WizardPages(w, null);
                });
                Menu("Quick Start Wizard...");
                TaxProcessor proc = Field<TaxProcessor>(main, "taxProcessor");
                got = new[] { linked.ToString(), proc.ProvSymbol, Field<int>(proc, "returnId") == me.ID ? "own" : "other", me.SpouseEngineMgr.GetString("UserInfo", "ResDec31") };
            });
            Assert.Equal(new[] { "True", "MB", "own", "Manitoba" }, got);
        }

        // On linked returns, the T776's copy button (confirmed) copies the rental to the spouse's return and splits
        // the ownership in half; each return's line 126 takes its share of the rents.
        [Fact]
        public void RentalIsCopiedToTheLinkedSpouse() {
            string[] got = null;
            Run(main => {
                TaxEngineManager me = LinkedCouple(main);
                NSTabViewItem t776 = AddForm(main, "T776(1)");
                Enter(Control(t776, "T776", "Perc"), "100");
                Enter(Control(t776, "T776", "Gross"), "12000");
                Modal(w => Click(w, "Yes"));
                Pages(t776)[0].AllSubviews().OfType<NSButton>().First(b => b.Title == "Copy to spouse").PerformClick(null);
                got = new[] { me.GetString("T776", "Perc"), me.SpouseEngineMgr.GetString("T776", "Gross"), me.SpouseEngineMgr.GetString("T776", "Perc"),
                    Shown(Control(t776, "T776", "Perc")), me.GetString("UserIncome", "Line126"), me.SpouseEngineMgr.GetString("UserIncome", "Line126") };
            });
            Assert.Equal(new[] { "50", "12000", "50", "50 00", "6000", "6000" }, got);
        }

        // On linked returns, Ontario Schedule 12's copy button (confirmed) copies its expenses (two on its page, the
        // second on its row 1; one on the continuation page its link opens) and totals (line 2 the expenses' total) to the
        // spouse's return.
        [Fact]
        public void Schedule12IsCopiedToTheLinkedSpouse() {
            string[] got = null;
            Run(main => {
                TaxEngineManager me = LinkedCouple(main);
                NSTabViewItem s12 = AddForm(main, "Schedule12", true);
                Enter(Control(s12, "FS12Att", "Supp"), "Grab bars Inc.");
                Enter(Control(s12, "FS12Att", "Amount"), "800");
                Enter(Control(s12, "FS12Att", "Supp", row: 1), "Ramps Ltd.");
                Enter(Control(s12, "FS12Att", "Amount", row: 1), "400");
                string rows = me.RowCount("FS12Att").ToString();
                Enter(Control(s12, "FS12", "Line5"), "800");
                Pages(s12)[0].AllSubviews().OfType<NSButton>().First(b => b.Title.StartsWith("More expenses")).PerformClick(null);
                Enter(Control(Outlet<NSTabView>(main, "_provincialTabGroup").Selected, "FS12Att", "Amount"), "3200");
                Modal(w => Click(w, "Yes"));
                Pages(s12)[0].AllSubviews().OfType<NSButton>().First(b => b.Title == "Copy to spouse").PerformClick(null);
                TaxEngineManager sp = me.SpouseEngineMgr;
                got = new[] { rows, sp.GetString("FS12Att", "Supp"), sp.GetString("FS12Att", "Amount"), sp.GetString("FS12Att", "Supp", 1),
                    sp.GetString("FS12Att", "Amount", 1), sp.GetString("FS12Att", "Amount", 15), sp.GetString("FS12", "Line2"), sp.GetString("FS12", "Line4") };
            });
            Assert.Equal(new[] { "2", "Grab bars Inc.", "800", "Ramps Ltd.", "400", "3200", "4400", "800" }, got);
        }

        // A British Columbia filer born before 1949 fills BC Schedule 12 (two expenses on its page, one on the
        // continuation its link opens, line 5): line 2 totals the three, BC479 line 6048 is 10% of line 5 and line 479
        // moves by it; File > Print puts Schedule 12 and its continuation with those amounts on the printer.
        [Fact]
        public void BritishColumbiaSchedule12MakesTheSeniorsRenovationCreditAndPrintsItsContinuation() {
            string[] got = null;
            string printed = null, printer = System.IO.Path.GetTempFileName();
            Environment.SetEnvironmentVariable("MONOMAC_PRINTER", printer);
            try {
                Run(main => {
                    NewReturn(main, "Ann", "Doe", "193456787", "BC", "British Columbia");
                    Enter(Control(Outlet<NSTabView>(main, "_t1GeneralTabGroup").Items[0], "UserInfo", "DateOfBirth"), "1945/03/15");
                    TaxEngineManager e = TaxApplication.CurrentEngineManager;
                    double before = e.GetValue("UserTaxResult", "Line479");
                    NSTabViewItem s12 = AddForm(main, "Schedule12", true);
                    Enter(Control(s12, "FS12Att", "Amount"), "1800");
                    Enter(Control(s12, "FS12Att", "Amount", row: 1), "700");
                    Enter(Control(s12, "FS12", "Line5"), "2500");
                    Pages(s12)[0].AllSubviews().OfType<NSButton>().First(b => b.Title.StartsWith("More expenses")).PerformClick(null);
                    Enter(Control(Outlet<NSTabView>(main, "_provincialTabGroup").Selected, "FS12Att", "Amount", row: 15), "950");
                    got = new[] { e.GetString("FS12", "Line2"), e.GetString("P479", "L6048"), (e.GetValue("UserTaxResult", "Line479") - before).ToString() };
                    Modal(p => ((NSSavePanel)p).Url = new MonoMac.Foundation.NSUrl("file://" + printer + ".13t"));
                    Menu("Save As...");
                    Modal(w => {
                        for (NSButton next = Outlet<NSButton>(w.WindowController, "_next"); next.Enabled; )
                            next.PerformClick(null);
                        Click(w, "Close");
                    });
                    Menu("Print...");
                    printed = System.IO.File.ReadAllText(printer);
                });
            } finally {
                Environment.SetEnvironmentVariable("MONOMAC_PRINTER", null);
            }
            Assert.Equal(new[] { "3450", "250", "250" }, got);
            Assert.Contains("Schedule12: British Columbia", printed);
            Assert.Contains("Schedule12(Continue): British Columbia", printed);
            Assert.Contains("950 00", printed);
        }

        // Amounts typed on T1 page 2 go to the engine and lines 121 and 150 show the new totals; a text, a date
        // (a partial date is refused and cleared) and the language check boxes (one clears the other) on page 1.
        [Fact]
        public void FormFieldsWriteTheReturnAndShowTheRecalculatedLines() {
            string[] shown = null, stored = null;
            string partialDate = null;
            Run(main => {
                NewReturn(main, "Ann", "Doe", "046454286", "ON", "Ontario");
                NSTabView t1 = Outlet<NSTabView>(main, "_t1GeneralTabGroup");
                Enter(Control(t1.Items[1], "UserIncome", "Line121_1"), "1 234 56");
                Enter(Control(t1.Items[1], "UserIncome", "Line126"), "-300");
                Enter(Control(t1.Items[0], "UserInfo", "City"), "Ottawa");
                Enter(Control(t1.Items[0], "UserInfo", "DateOfDeath"), "2013/5/1");
                partialDate = Control(t1.Items[0], "UserInfo", "DateOfDeath").StringValue;
                Enter(Control(t1.Items[0], "UserInfo", "DateOfDeath"), "2013/05/01");
                Control(t1.Items[0], "UserInfo", "Language", "Francais").PerformClick(null);
                Control(t1.Items[0], "UserInfo", "Language", "English").PerformClick(null);
                TaxEngineManager e = TaxApplication.CurrentEngineManager;
                stored = new[] { e.GetString("UserIncome", "Line126"),
                    e.GetString("UserIncome", "Line121"), e.GetString("UserIncome", "Line150"), e.GetString("UserInfo", "City"),
                    e.GetString("UserInfo", "DateOfDeath"), e.GetString("UserInfo", "Language") };
                shown = new[] { Control(t1.Items[1], "UserIncome", "Line121"), Control(t1.Items[1], "UserIncome", "Line150"),
                    Control(t1.Items[0], "UserInfo", "City"), Control(t1.Items[0], "UserInfo", "DateOfDeath"),
                    Control(t1.Items[0], "UserInfo", "Language", "English"), Control(t1.Items[0], "UserInfo", "Language", "Francais") }.Select(Shown).ToArray();
            });
            Assert.Equal("", partialDate);
            Assert.Equal(new[] { "-300", "1234.56", "934.56", "Ottawa", "20130501", "English" }, stored);
            Assert.Equal(new[] { "1,234 56", "934 56", "Ottawa", "2013/05/01", "√", "" }, shown);
        }

        // View > Zoom 150%, 200%, 100% resize the form pages and their fields by that factor.
        [Fact]
        public void ZoomScalesThePagesAndTheirFields() {
            var sizes = new System.Collections.Generic.List<float[]>();
            Run(main => {
                NewReturn(main, "Ann", "Doe", "046454286", "ON", "Ontario");
                NSTabViewItem page1 = Outlet<NSTabView>(main, "_t1GeneralTabGroup").Items[0];
                foreach (string z in new[] { "Zoom 100%", "Zoom 150%", "Zoom 200%" }) {
                    Menu(z);
                    var page = Pages(page1)[0];
                    sizes.Add(new[] { page.Frame.Width, page.AllSubviews().OfType<NSTextField>().First().Frame.Width });
                }
            });
            Assert.Equal(new[] { 1.5, 1.5, 2, 2 }, new[] { sizes[1][0] / sizes[0][0], sizes[1][1] / sizes[0][1], sizes[2][0] / sizes[0][0],
                sizes[2][1] / sizes[0][1] }.Select(r => Math.Round(r, 2)));
        }

        static string TabsAndExplorer(ElbeNor.MainWindow main) {
            NSOutlineView tree = Outlet<NSOutlineView>(main, "taxExplorerFormsTree");
            return string.Join("|", new[] { "_federalFormsTabGroup", "_provincialTabGroup" }.SelectMany(t => Outlet<NSTabView>(main, t).Items.Select(i => i.Label)))
                + " / " + string.Join("|", Enumerable.Range(0, tree.RowCount).Select(tree.TextAtRow).TakeWhile(r => r != "T Slips"));
        }

        // The Forms dialog adds an optional federal and provincial schedule (tabs and explorer rows appear), then
        // removes the federal one again; a form moved in a cancelled dialog is not added at the next OK.
        [Fact]
        public void FormsDialogAddsAndRemovesOptionalForms() {
            string before = null, added = null, removed = null;
            Run(main => {
                NewReturn(main, "Ann", "Doe", "046454286", "ON", "Ontario");
                NSWindow editor = Outlet<NSWindow>(main, "_StudioTaxEditor");
                before = TabsAndExplorer(main);
                Modal(w => {
                    MoveForm(w.WindowController, "_fedAvailForms", "Schedule2", "_fedAddBnt");
                    MoveForm(w.WindowController, "_provAvailForms", "Schedule 2", "_provAddBnt");
                    Click(w, "OK");
                });
                Click(editor, "Forms");
                added = TabsAndExplorer(main);
                Modal(w => { MoveForm(w.WindowController, "_fedAddedForms", "Schedule2", "_fedRmBnt"); Click(w, "OK"); });
                Click(editor, "Forms");
                Modal(w => { MoveForm(w.WindowController, "_fedAvailForms", "Schedule4", "_fedAddBnt"); Click(w, "Cancel"); });
                Click(editor, "Forms");
                Modal(w => Click(w, "OK"));
                Click(editor, "Forms");
                removed = TabsAndExplorer(main);
            });
            string t1 = " / Federal forms|T1 Page 1|T1 Page 2|T1 Page 3|T1 Page 4|";
            Assert.Equal("Schedule1|Summary|NetFile|ON428|ON-BEN|ON479" + t1 + "Schedule1|Summary|NetFile|Provincial forms|ON428|ON-BEN|ON479", before);
            Assert.Equal("Schedule1|Summary|NetFile|Schedule2|ON428|ON-BEN|ON479|Schedule 2" + t1
                + "Schedule1|Summary|NetFile|Schedule2|Provincial forms|ON428|ON-BEN|ON479|Schedule 2", added);
            Assert.Equal("Schedule1|Summary|NetFile|ON428|ON-BEN|ON479|Schedule 2" + t1
                + "Schedule1|Summary|NetFile|Provincial forms|ON428|ON-BEN|ON479|Schedule 2", removed);
        }
    }
}
