/*
 * Checks the federal return computed by the full TaxFormProcessor against figures worked by hand.
 * NewReturn makes an Ontario return with a given birth date, attaches a processor and records the
 * id, so Dispose removes each return the test opened. The first three tests drive the engine
 * directly. They batch their inputs in a transaction so the return is calculated once at commit,
 * then make further single writes that each recalculate. The last test drives the whole program
 * through ProgramDriver.Run. It types into form controls and modal dialogs, collects shown and
 * stored strings in order, and compares them in one assertion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MonoMac.AppKit;
using Xunit;
using ZenleRex.TaxEngine;
using static Tests.ProgramDriver;

namespace Tests {
    // The 2013 federal return, against figures worked by hand from the 2013 rates and amounts.
    public class FederalTests : IDisposable {
        static int nextSin = 200000000;
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so this list holds only the
        /// current test's returns.
        /// </summary>
        readonly List<int> opened = new List<int>();

        // The returns of a test are closed after it, so no later test finds one current.
        public void Dispose() {
            foreach (int id in opened)
                TaxApplication.RemoveReturnById(id);
        }

        TaxEngineManager NewReturn(string dob) {
            TaxEngineManager eng = TaxApplication.NewReturn(true);
            opened.Add(eng.ID);
            // Constructing the processor attaches the full calculation to the new return.
            new TaxFormProcessor(eng, eng.ID);
            eng.SetData("UserInfo", "SIN", ++nextSin);
            eng.SetData("UserInfo", "ResDec31", "Ontario");
            eng.SetData("UserInfo", "DateOfBirth", dob);
            return eng;
        }

        static void Near(double expected, double actual) {
            // Allows 1.5 cents either way, enough for rounding in the hand-worked figures.
            Assert.InRange(actual, expected - 0.015, expected + 0.015);
        }

        [Fact]
        public void EmployeeRefundWithRrspWithinLimitAndMedicalOverTheFlatThreshold() {
            TaxEngineManager eng = NewReturn("19800101");
            // Every input is written before the single recalculation at commit.
            eng.StartTransaction();
            eng.SetData("T4", "Line14", 0, 80000.0);
            eng.SetData("T4", "Line16", 0, 2356.20);
            eng.SetData("T4", "Line18", 0, 891.12);
            eng.SetData("T4", "Line22", 0, 16000.0);
            // A contribution of 8,000 against a limit of 5,000 yields a deduction of 5,000 at
            // Line208 and carries 3,000 to Line13.
            eng.SetData("RRSP1Details", "Amount", 0, 8000.0);
            eng.SetData("UserSchedule7", "Limit", 5000.0);
            eng.SetData("UserSchedule7", "Line10", 8000.0);
            // Here 3% of the 75,000 net income would be 2,250, more than 2,152, so the smaller
            // flat threshold is used.
            eng.SetData("UserFederalTax", "Line330_O", 2500.0);
            eng.CommitTransaction();
            Near(80000, eng.GetValue("UserIncome", "Line150"));
            Near(5000, eng.GetValue("UserNetIncome", "Line208"));       // capped at the limit
            Near(3000, eng.GetValue("UserSchedule7", "Line13"));        // carried forward
            // 80,000 of income less the 5,000 deduction.
            Near(75000, eng.GetValue("UserNetIncome", "Line236"));
            Near(75000, eng.GetValue("UserTaxableIncome", "Line260"));
            Near(348, eng.GetValue("UserFederalTax", "Line332"));       // 2,500 - 2,152 (3% would be 2,250)
            // 11,038 + 2,356.20 + 891.12 + 1,117 + 348
            Near(15750.32, eng.GetValue("UserFederalTax", "Line335"));
            Near(13450.73, eng.GetValue("UserNetFederalTax", "Line404"));
            Near(11088.18, eng.GetValue("UserNetFederalTax", "Line420"));
            // A refund shows at Line484 while Line485 stays zero.
            Near(4911.82, eng.GetValue("UserTaxResult", "Line484"));
            Assert.Equal(0.0, eng.GetValue("UserTaxResult", "Line485"));
            Assert.Equal(0.0, eng.GetValue("UserTaxResult", "Line448") + eng.GetValue("UserTaxResult", "Line450"));

            // a Québec resident: EI at the Québec rate, the excess paid back, and the 16.5% abatement
            eng.SetData("UserInfo", "ResDec31", "Québec");
            Near(720.48, eng.GetValue("UserFederalTax", "Line312"));
            // The excess is 891.12 entered less 720.48 allowed = 170.64.
            Near(170.64, eng.GetValue("UserTaxResult", "Line450"));
            Assert.True(eng.GetValue("UserTaxResult", "Line440") > 1800);
            Near(0.165 * eng.GetValue("UserNetFederalTax", "Line406"), eng.GetValue("UserTaxResult", "Line440"));
        }

        [Fact]
        public void RetireeAgeAndPensionAmountsMedicalAtThreePercentAndDonationsBalanceOwing() {
            TaxEngineManager eng = NewReturn("19450301");
            eng.StartTransaction();
            // Line150 is 6,600 + 8,000 + 30,000 = 44,600. Only the 30,000 pension shows at
            // Line115.
            eng.SetData("UserT4AOAS", "Line18", 0, 6600.0);
            eng.SetData("UserT4AP", "Line20", 0, 8000.0);
            eng.SetData("UserT4A", "Line16", 0, 30000.0);
            eng.SetData("UserT4A", "Line22", 0, 3000.0);
            eng.SetData("UserFederalTax", "Line330_O", 3000.0);
            // 1,100 of gifts with 100 kept for the next year leaves a 1,000 claim. The credit is
            // 15% of 200 plus 29% of 800, that is 30 + 232 = 262.
            eng.SetData("S9Details", "Amount", 0, 1100.0);
            eng.SetData("UserSchedule9", "ToNextY", 100.0);
            eng.CommitTransaction();
            Near(44600, eng.GetValue("UserIncome", "Line150"));
            Near(30000, eng.GetValue("UserIncome", "Line115"));
            Near(5348.30, eng.GetValue("UserFederalTax", "Line301"));   // 6,854 - 15% of (44,600 - 34,562)
            Near(2000, eng.GetValue("UserFederalTax", "Line314"));
            // 3% of 44,600 is 1,338, and 3,000 − 1,338 = 1,662.
            Near(1662, eng.GetValue("UserFederalTax", "Line332"));      // 3,000 - 3% of 44,600
            Near(1000, eng.GetValue("UserSchedule9", "Claim"));
            Near(262, eng.GetValue("UserFederalTax", "Line349"));       // 15% of 200 + 29% of 800
            // 6,762.73 - (15% of 20,048.30 + 262)
            Near(3493.48, eng.GetValue("UserNetFederalTax", "Line420"));
            // Tax of 3,493.48 less the 3,000 withheld on the T4A leaves 493.48 owing.
            Near(493.48, eng.GetValue("UserTaxResult", "Line485"));
            Assert.Equal(0.0, eng.GetValue("UserTaxResult", "Line484"));
        }

        [Fact]
        public void PensionSplitBetweenLinkedSpousesMovesIncomeTaxAndCredits() {
            TaxEngineManager a = NewReturn("19430101");
            // The spouse return is added to opened so Dispose removes it too. It needs its own
            // processor, SIN, province and birth date.
            TaxEngineManager b = TaxApplication.EngineForId(a.NewSpouseReturn());
            opened.Add(b.ID);
            new TaxFormProcessor(b, b.ID);
            b.SetData("UserInfo", "SIN", ++nextSin);
            b.SetData("UserInfo", "ResDec31", "Ontario");
            b.SetData("UserInfo", "DateOfBirth", "19450101");
            b.SetData("UserInfo", "MaritalStatus", "1");
            a.StartTransaction();
            a.SetData("UserInfo", "MaritalStatus", "1");
            a.SetData("UserT4A", "Line16", 0, 60000.0);
            a.SetData("UserT4A", "Line22", 0, 10000.0);
            // The T1032 amounts repeat the T4A's 60,000 pension and 10,000 tax.
            a.SetData("T1032", "L6802", 60000.0);
            a.SetData("T1032", "L6804_1", 10000.0);
            a.SetData("T1032", "LSp", "Yes");
            a.CommitTransaction();
            // no split: all the income, tax, the spouse amount and the spouse's unused age amount
            // (Schedule 2) on the pensioner's return
            Near(11038, a.GetValue("UserFederalTax", "Line303"));
            Near(6854, a.GetValue("UserFederalTax", "Line326"));
            Near(4944.52, a.GetValue("UserTaxResult", "Line484"));
            Assert.Equal(0.0, b.GetValue("UserTaxResult", "Line484"));

            // A single write on one return. The loop checks both, so the change reaches the linked
            // spouse as well.
            a.SetData("T1032", "LSplit", "Yes");
            foreach (TaxEngineManager e in new[] { a, b }) {
                Near(30000, e.GetValue("UserNetIncome", "Line236"));
                Near(0, e.GetValue("UserFederalTax", "Line303") + e.GetValue("UserFederalTax", "Line326"));
                Near(6854, e.GetValue("UserFederalTax", "Line301"));
                Near(2000, e.GetValue("UserFederalTax", "Line314"));
                Near(5000, e.GetValue("UserTaxResult", "Line437"));
                // Each return now carries half the 10,000 tax withheld at Line437, so its refund
                // is 5,000 − 1,516.20 = 3,483.80.
                Near(1516.20, e.GetValue("UserNetFederalTax", "Line420"));
                Near(3483.80, e.GetValue("UserTaxResult", "Line484"));
            }
            // The split shows as a 30,000 deduction on the pensioner's return and as 30,000 of
            // income on the spouse's, taking 60,000 to 30,000 of net income on each.
            Near(30000, a.GetValue("UserNetIncome", "Line210"));
            Near(30000, b.GetValue("UserIncome", "Line116"));
        }

        // From the program's start on an Ontario return: Schedule 3's line 132 typed, then its T5008 slips (a
        // capital gain to line 132, an investment to line 121) move line 127; the T2209's foreign income dialogs (non-business
        // income and tax by country, business income) give the foreign tax credit, each part within its limit. T2125(1)'s and
        // T2125(3)'s sales dialogs and T2125(2)'s other income dialog (recapture and other income) each fill their own
        // statement, which make line 135 and its gross, line 162; the T777's line 25 dialog makes line 229. On a British
        // Columbia return, BC428's logging dialog makes line 427, the lesser of 2/3 of the logging tax and 6 2/3% of the income.
        [Fact]
        public void EntriesOfFormsDialogsAndSlipsMoveTheirLines() {
            // The strings gathered inside the run, in order, checked in one assertion at the end.
            var got = new List<string>();
            Run(main => {
                ProgramDriver.NewReturn(main, "Ann", "Doe", "046454286", "ON", "Ontario");
                TaxEngineManager e = TaxApplication.CurrentEngineManager;
                // Takes a "Table.Column" string and records the engine's stored text of that
                // column.
                Action<string> get = c => got.Add(e.GetString(c.Split('.')[0], c.Split('.')[1]));
                NSTabViewItem s3 = AddForm(main, "Schedule3");
                // Line127 reads 2500 after 5,000 is typed at Line132, half that amount.
                Enter(Control(s3, "UserSchedule3", "Line132"), "5000");
                get("UserIncome.Line127");
                Pages(s3)[0].AllSubviews().OfType<NSButton>().First(b => b.Title == "T5008 slips").PerformClick(null);
                Action<string, string, string, string> slip = (capitalGain, cost, proceeds, outlays) => {
                    // The dialog handler is given before the click that opens the dialog. The
                    // slip's answer picks the Yes or No button cell by its outlet name.
                    Modal(w => { Outlet<NSButtonCell>(main, "_tslipYesNo_" + capitalGain).PerformClick(null); Click(w, "OK"); });
                    ((NSButton)Control(F(main, "_lastView"), "T5008", "CapG")).PerformClick(null);
                    Enter(Control(F(main, "_lastView"), "T5008", "Line20"), cost);
                    Enter(Control(F(main, "_lastView"), "T5008", "Line21"), proceeds);
                    Enter(Control(F(main, "_lastView"), "T5008", "Line21_1"), outlays);
                };
                // This capital-gain slip gives 12,000 − 9,000 − 100 = 2,900. That replaces the
                // typed 5,000 at Line132 and makes Line127 read 1450.
                slip("Yes", "9000", "12000", "100");
                Outlet<NSPopUpButton>(main, "_tslipIdList").Choose("T5008[2]");
                // This slip is not a capital gain, so 1,050 − 1,000 − 0 = 50 goes to Line121.
                slip("No", "1000", "1050", "0");
                foreach (string c in new[] { "UserSchedule3.Line132", "UserIncome.Line127", "UserIncome.Line121" })
                    get(c);
                NSTabView t1 = Outlet<NSTabView>(main, "_t1GeneralTabGroup");
                Enter(Control(t1.Items[1], "UserIncome", "Line121_1"), "30000");
                NSTabViewItem t2209 = AddForm(main, "T2209");
                // double-clicks a line and enters amounts (null: none) in its dialog's fields from the first given
                Action<NSControl, int, string[]> fill = (line, first, amounts) => {
                    Modal(w => {
                        var fields = Field<NSTextField[]>(w.WindowController, "textFields");
                        // A null amount leaves its field untouched but keeps the later amounts at
                        // their positions. The T2209 dialogs start at field 6 and the breakdown
                        // dialogs at field 1.
                        for (int i = 0; i < amounts.Length; i++)
                            if (amounts[i] != null)
                                Enter(fields[first + i], amounts[i]);
                        Click(w, "OK");
                    });
                    line.PerformDoubleClick();
                };
                Action<string, string[]> dialog = (column, amounts) => {
                    fill(Control(t2209, "T2209", column), 6, amounts);
                    get("UserNetFederalTax.Line431");
                };
                Action<NSControl, string[]> breakdown = (line, amounts) => fill(line, 1, amounts);
                dialog("ForIncT", new[] { "20000", "1200", "10000", "800" });
                dialog("ForBIncT", new[] { "1000", "300" });
                get("UserNetFederalTax.Line429");
                NSTabViewItem[] t2125 = new[] { "T2125(1)", "T2125(2)", "T2125(3)" }.Select(name => AddForm(main, name)).ToArray();
                breakdown(Control(t2125[0], "T2124P1", "La"), new[] { "20000" });
                breakdown(Control(t2125[1], "T2124P1", "L8230"), new[] { "500", "1000" });
                breakdown(Control(t2125[2], "T2124P1", "La"), new[] { "3000" });
                breakdown(Control(AddForm(main, "T777(1)"), "T777", "Line25_3"), new[] { null, "1200" });
                // Shown text uses thousands commas and a space before the cents, while stored text
                // is plain. Line135 shows 20,000 + 500 + 1,000 + 3,000 = 24,500.
                got.AddRange(new[] { Shown(Control(t2125[0], "T2124P1", "La")), Shown(Control(t2125[2], "T2124P1", "La")),
                    Shown(Control(t2125[1], "T2124P1", "L8230")), e.GetString("T2124P1", "La", 1), Shown(Control(t1.Items[1], "UserIncome", "Line135")) });
                foreach (string c in new[] { "UserIncome.Line135", "UserIncome.Line162", "UserNetIncome.Line229" })
                    get(c);
                // Opens a second return, which becomes the current engine manager that the last
                // read uses.
                ProgramDriver.NewReturn(main, "Bob", "Doe", "193456787", "BC", "British Columbia");
                breakdown(Control(Outlet<NSTabView>(main, "_provincialTabGroup").Items.First(t => t.Label == "BC428"), "UserNetFederalTax", "Line406_3"),
                    new[] { "2400", "30000" });
                got.Add(TaxApplication.CurrentEngineManager.GetString("UserNetFederalTax", "Line427"));
            });
            Assert.Equal(new[] { "2500", "2900", "1450", "50", "2000", "2097.44", "3069.3",
                "20,000 00", "3,000 00", "1,000 00", "0", "24,500 00", "24500", "24500", "1200", "1600" }, got);
        }
    }
}
