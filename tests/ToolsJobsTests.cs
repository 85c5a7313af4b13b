using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MonoMac.AppKit;
using MonoMac.Foundation;
using Xunit;
using ZenleRex.Graphics;
using ZenleRex.TaxEngine;
using static Tests.ProgramDriver;

namespace Tests {
    public class ToolsJobsTests {
        // The app menu's About shows the about box with the version; OK closes it.
        [Fact]
        public void AboutBoxShowsTheVersionAndCloses() {
            string version = null;
            NSWindow about = null;
            Run(main => {
                Modal(w => { about = w; version = Outlet<NSTextField>(main, "_softwareVersion").StringValue; Click(w, "OK"); });
                Menu("About");
            });
            Assert.Equal("About", about.Title);
            Assert.Equal("1.6.1", version);
            Assert.False(about.IsVisible);
        }

        // The wizard on an existing return (Tools > Quick Start Wizard): a SIN failing its check digit is refused as not valid; a
        // new SIN marks the return for a counted save, a married filer turned single loses the spouse's names and SIN, a
        // new province replaces the tax processor, and the date of death and the pre-bankruptcy answers are kept; the
        // toolbar and the T1GEN link show the kept answers again.
        [Fact]
        public void WizardOnAnExistingReturnAppliesItsChanges() {
            var got = new List<string>();
            TaxProcessor before = null, after = null;
            Run(main => {
                NewReturn(main, "Ann", "Smith", "046454286", "ON", "Ontario", page => {
                    if (page is ElbeNor.WizardMaritalStatus) {
                        Outlet<NSPopUpButton>(page, "_maritalStatusList").Choose("Married");
                        Type(page, "_firstNameTxt", "Bob");
                        Type(page, "_lastNameTxt", "Smith");
                        Type(page, "_sin1Txt", "193");
                        Type(page, "_sin2Txt", "456");
                        Type(page, "_sin3Txt", "787");
                    }
                    if (page is ElbeNor.WizardSpouseIncome)
                        Type(page, "_netIncome", "20000");
                });
                before = Field<TaxProcessor>(main, "taxProcessor");
                got.Add(before.ProvSymbol);
                got.Add(TaxApplication.CurrentEngineManager.GetString("UserInfo", "SpouseFirstName") + " " + TaxApplication.CurrentEngineManager.GetString("UserInfo", "SpouseSIN"));
                Modal(w => {
                    Click(w, "Next >");
                    NSViewController info = Field<NSViewController>(w.WindowController, "_infoPg");
                    for (int i = 1; i <= 3; i++)
                        Type(info, "_sin" + i, "");
                    string[] bad = { "123", "456", "789" }; // fails the check digit: refused, the boxes cleared
                    for (int i = 0; i < 3; i++)
                        Type(info, "_sin" + (i + 1), bad[i]);
                    got.Add(Messages.Count + " " + Messages.Last() + "[" + Outlet<NSTextField>(info, "_sin1").StringValue + "]");
                    Type(info, "_sin1", "130");
                    Type(info, "_sin2", "692");
                    Type(info, "_sin3", "544");
                    Click(w, "Next >");
                    Outlet<NSPopUpButton>(Field<NSViewController>(w.WindowController, "_addrPg"), "_addressDec31Prov").Choose("Manitoba");
                    WizardPages(w, page => {
                        if (page is ElbeNor.WizardMaritalStatus)
                            Outlet<NSPopUpButton>(page, "_maritalStatusList").Choose("Single");
                        if (page is ElbeNor.WizardMoreInfo) {
                            Outlet<NSButton>(page, "_deceasedCheck").PerformClick(null);
                            Outlet<NSDatePicker>(page, "_deceasedDate").DateValue = (NSDate)new DateTime(2013, 9, 15);
                            Outlet<NSButton>(page, "_prebankruptCheck").PerformClick(null);
                            Outlet<NSDatePicker>(page, "_bankrupcyDate").DateValue = (NSDate)new DateTime(2013, 3, 31);
                            Type(page, "_postBankrupcyIncTxt", "1234.50");
                        }
                    });
                });
                Menu("Quick Start Wizard...");
                after = Field<TaxProcessor>(main, "taxProcessor");
                TaxEngineManager eng = TaxApplication.CurrentEngineManager;
                got.AddRange(new[] { "SIN", "ResDec31", "MaritalStatus", "SpouseFirstName", "SpouseLastName", "SpouseSIN", "DateOfDeath",
                                     "BankruptDt", "PostBankruptInc" }.Select(c => c + "=" + eng.GetString("UserInfo", c)));
                // The toolbar's Wizard and the T1GEN link open the wizard again, its last page showing the kept answers.
                Action<NSWindow> look = w => {
                    NSViewController more = Field<NSViewController>(w.WindowController, "_moreInfoPg");
                    while (Field<int>(w.WindowController, "_currentVcIndex") < 5)
                        Click(w, "Next >");
                    got.Add(Outlet<NSButton>(more, "_deceasedCheck").State + " " + Outlet<NSButton>(more, "_prebankruptCheck").State + " "
                        + Outlet<NSTextField>(more, "_postBankrupcyIncTxt").StringValue);
                    Click(w, "Cancel");
                };
                Modal(look);
                Outlet<NSButton>(main, "_toolBarWizard").PerformClick(null);
                Modal(look);
                FormButton(main, "T1GEN");
            });
            Assert.Equal(new[] { "ON", "Bob 193456787", "1 StudioTax 2013 Error: Error | The social insurance number is not valid.[]", "SIN=130692544", "ResDec31=Manitoba", "MaritalStatus=6", "SpouseFirstName=", "SpouseLastName=", "SpouseSIN=0",
                                 "DateOfDeath=20130915", "BankruptDt=20130331", "PostBankruptInc=1234.5", "On On 1234.5", "On On 1234.5" }, got);
            Assert.True(after.SinChanged);
            Assert.NotSame(before, after);
            Assert.Equal("MB", after.ProvSymbol);
        }

        // Answers whether the return file opens with this password.
        static bool Opens(string file, string password) {
            var db = new SQLiteDbDriver(file, password);
            try {
                db.Open();
                return true;
            } catch (Exception e) when (e.Message == "PASSWORD") {
                return false;
            } finally {
                db.Close();
            }
        }

        // Tools > Set Password on a saved return: two different entries are refused (the panel stays open); a
        // password encrypts the file, a new one replaces it, and the reset box removes it. With a second saved return
        // current, File > Open of the first one's file is refused (already open) and a password goes to the second's file only.
        [Fact]
        public void FilePasswordIsSetChangedAndRemoved() {
            string file = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName, "Ann.13t");
            var got = new List<string>();
            Run(main => {
                NewReturn(main, "Ann", "Smith", "046454286", "ON", "Ontario");
                Modal(p => ((NSSavePanel)p).Url = new NSUrl("file://" + file));
                Menu("Save As...");
                got.Add(File.Exists(file) + " " + Opens(file, ""));
                NSWindow panel = Outlet<NSWindow>(main, "_passwordSetPanel");
                NSTextField t1 = Outlet<NSTextField>(main, "_passText1"), t2 = Outlet<NSTextField>(main, "_passText2");
                Action<Action> dialog = act => {
                    Modal(w => act());
                    Menu("Set Password...");
                };
                dialog(() => {
                    t1.StringValue = "abc";
                    t2.StringValue = "abd";
                    Click(panel, "OK");
                    got.Add(panel.IsVisible + " [" + t1.StringValue + "]");
                    t1.StringValue = t2.StringValue = "secret";
                    Click(panel, "OK");
                });
                got.Add(Opens(file, "") + " " + Opens(file, "secret"));
                dialog(() => {
                    t1.StringValue = t2.StringValue = "new2";
                    Click(panel, "OK");
                });
                got.Add(Opens(file, "secret") + " " + Opens(file, "new2"));
                dialog(() => {
                    Outlet<NSButton>(main, "_passCheckReset").PerformClick(null);
                    t1.StringValue = t2.StringValue = "";
                    Click(panel, "OK");
                });
                got.Add(Opens(file, "") + " " + TaxApplication.CurrentEngineManager.Password.Length);
                NewReturn(main, "Bob", "Smith", "193456787", "ON", "Ontario");
                string bob = Path.Combine(Path.GetDirectoryName(file), "Bob.13t");
                Modal(p => ((NSSavePanel)p).Url = new NSUrl("file://" + bob));
                Menu("Save As...");
                OpenFile(main, file);
                dialog(() => {
                    t1.StringValue = t2.StringValue = "bob";
                    Click(panel, "OK");
                });
                got.Add(Opens(file, "") + " " + Opens(bob, "bob") + " " + TaxApplication.CurrentEngineManager.ReturnName);
            });
            Assert.Equal(new[] { "True True", "True []", "False True", "False True", "True 0", "True True Bob Smith" }, got);
        }

        // Tools > Options sets the forms refresh mode in the settings; the next start of the program uses it.
        [Fact]
        public void OptionsSetTheFormsRefreshModeForTheNextStart() {
            var modes = new List<int>();
            foreach (bool on in new[] { true, false })
                Run(main => {
                    modes.Add(TaxFormPage.FormsRefreshOption);
                    Modal(w => {
                        NSButton box = w.AllViews().OfType<NSButton>().First(b => b.Title.StartsWith("Refresh"));
                        if ((box.State == NSCellStateValue.On) != on)
                            box.PerformClick(null);
                        Click(w, "Close");
                    });
                    Menu("Options...");
                });
            Run(main => modes.Add(TaxFormPage.FormsRefreshOption));
            Assert.Equal(new[] { 5, 2 }, modes.Skip(1));
        }

        // A form's link (a Details button, a linked line) does this when clicked; for the links of forms a new return
        // does not show.
        static void Link(string key) { TaxApplication.CurrentEngineManager.GotoForm(null, key); }

        static IEnumerable<NSView> Views(NSView v) {
            NSView[] more = v is NSTabView t ? t.Items.Select(i => i.View).ToArray() : v is NSScrollView s ? new[] { s.DocumentView } : new NSView[0];
            return new[] { v }.Concat(v.Subviews.Concat(more).Where(x => x != null).Distinct().SelectMany(Views));
        }

        // Clicks the button a form of the editor shows for the link key (a T1 page's Details, Change status, ...).
        static void FormButton(ElbeNor.MainWindow main, string key) {
            NSButton button = Views(Outlet<NSWindow>(main, "_StudioTaxEditor").ContentView).OfType<NSButton>().FirstOrDefault(b =>
                Field<EventHandler>(b, "Activated")?.GetInvocationList().Any(d => d.Target is TaxFormButton f && f.LinkedForm == key) == true);
            (button ?? throw new InvalidOperationException("No form button for " + key)).PerformClick(null);
        }

        static string Get(string table, string col) { return TaxApplication.CurrentEngineManager.GetString(table, col); }

        // The T1 line 104 and 115 links' dialogs add up their sources (a typing mistake is cleared, not
        // counted; an amount cleared on reopening is taken out; an amount typed in line 115's "From T4A" box counts) and put the total on lines 104 and 115, which
        // the total income (line 150) takes in.
        [Fact]
        public void Line104And115DialogsSetTheLinesAndTotalIncome() {
            var got = new List<string>();
            Run(main => {
                NewReturn(main, "Ann", "Smith", "046454286", "ON", "Ontario");
                Modal(w => {
                    Type(w.WindowController, "fromT4Val", "1000");
                    Type(w.WindowController, "fromOther", "500");
                    Type(w.WindowController, "foreign", "25o");
                    got.Add(Outlet<NSTextField>(w.WindowController, "foreign").StringValue + "|" + Outlet<NSTextField>(w.WindowController, "totalVal").StringValue);
                    Type(w.WindowController, "foreign", "250");
                    Click(w, "OK");
                });
                FormButton(main, "T1Line104");
                Modal(w => {
                    Type(w.WindowController, "fromT4Val", "4000");
                    Type(w.WindowController, "fromOther", "2000");
                    Type(w.WindowController, "fromForeign", "300");
                    Click(w, "OK");
                });
                FormButton(main, "T1Line115");
                Modal(w => { Type(w.WindowController, "fromOther", ""); Click(w, "OK"); });
                FormButton(main, "T1Line104");
                foreach (string c in new[] { "UserT1Line104.Line01", "UserT1Line104.Line05", "UserT1Line104.Foreign", "UserIncome.Line104",
                                             "UserT1Line115.Line06", "UserT1Line115.Line07", "UserIncome.Line115", "UserIncome.Line150" })
                    got.Add(Get(c.Split('.')[0], c.Split('.')[1]));
            });
            Assert.Equal(new[] { "|1500.0", "1000", "0", "250", "1250", "2000", "300", "6300", "7550" }, got);
        }

        // The T1 line 130 link's dialog takes other income from its list of amounts and its "From T4A" box; loss
        // recoveries above the total are refused, not stored, and the dialog stays open; then line 130 and its parts are
        // stored.
        [Fact]
        public void Line130DialogTakesItsListAndRefusesTooLargeRecoveries() {
            var got = new List<string>();
            Run(main => {
                NewReturn(main, "Ann", "Smith", "046454286", "ON", "Ontario");
                Modal(w => {
                    Modal(list => AddAmounts(list, "Prize", "200", "Jury duty", "100.50"));
                    Click(w, "Other income...");
                    Type(w.WindowController, "fromT4AVal", "500");
                    Type(w.WindowController, "fromRecovery", "1000");
                    Click(w, "OK");
                    got.Add(w.IsVisible + " " + Messages.Count + " [" + Get("UserT1Line130", "L6811") + "]");
                    Type(w.WindowController, "fromRecovery", "100");
                    Click(w, "OK");
                    got.Add(w.IsVisible.ToString());
                });
                FormButton(main, "T1Line130");
                foreach (string c in new[] { "UserT1Line130.Line04", "UserT1Line130.L6811", "UserIncome.Line130", "UserIncome.Line150" })
                    got.Add(Get(c.Split('.')[0], c.Split('.')[1]));
            });
            Assert.Equal(new[] { "True 1 [0]", "False", "300.5", "100", "800.5", "800.5" }, got);
        }

        // With the pension split elected and, on the T1032 form, Yes to "Are you the pensioner" (this return gives the
        // split), the L6802 link's dialog stores the eligible pension by source on T1032, and half of it becomes the line
        // 210 deduction.
        [Fact]
        public void Line6802DialogStoresTheSplitPension() {
            var got = new List<string>();
            Run(main => {
                NewReturn(main, "Ann", "Smith", "046454286", "ON", "Ontario");
                TaxEngineManager eng = TaxApplication.CurrentEngineManager;
                eng.SetData("T1032", "LSplit", 0, "Yes");
                eng.SetData("T1032", "LSp", 0, "Yes");
                Link("FT1032");
                var parts = Views(Outlet<NSWindow>(main, "_StudioTaxEditor").ContentView).OfType<TaxFormPage>()
                    .SelectMany(p => Field<System.Collections.IEnumerable>(p, "displayList").Cast<object>()).ToList();
                got.Add(parts.OfType<TaxFormBaseLabel>().Select(l => Field<string>(l, "label")).First(l => l.EndsWith("pensioner (the one who gives the split)?")));
                // The box shows the stored Yes: a click clears it, the next one checks it again.
                NSButton yes = Field<NSButton>(parts.OfType<TaxFormCheckBox>().First(c => c.ColumnName == "LSp" && Field<string>(c, "name") == "Yes"), "checkBox");
                yes.PerformClick(null);
                got.Add(Get("T1032", "LSp"));
                yes.PerformClick(null);
                Modal(w => {
                    Type(w.WindowController, "textT4RIF", "6000");
                    Type(w.WindowController, "line6802", "10000");
                    Click(w, "OK");
                });
                Link("L6802");
                foreach (string c in new[] { "T1032.L6802", "T1032.L6802_1", "UserNetIncome.Line210" })
                    got.Add(Get(c.Split('.')[0], c.Split('.')[1]));
            });
            Assert.Equal(new[] { "Are you the pensioner (the one who gives the split)?", "###", "10000", "6000", "5000" }, got);
        }

        // The StChg link's dialog. Widowed: the spouse's date of death (after June 30) is stored. Separated: the
        // change and the breakdown are stored, then the spouse's net income is asked until one is given.
        [Fact]
        public void MaritalStatusChangeIsStored() {
            var got = new List<string>();
            Run(main => {
                NewReturn(main, "Ann", "Smith", "046454286", "ON", "Ontario", page => {
                    if (page is ElbeNor.WizardMaritalStatus)
                        Outlet<NSPopUpButton>(page, "_maritalStatusList").Choose("Widowed");
                });
                Modal(w => {
                    Outlet<NSButton>(w.WindowController, "checkBoxWidow").PerformClick(null);
                    Outlet<NSDatePicker>(w.WindowController, "dateOfDeath").DateValue = (NSDate)new DateTime(2013, 8, 1);
                    Click(w, "OK");
                });
                FormButton(main, "StChg");
                got.Add(string.Join(" ", Get("UserInfo", "SpouseDOD"), Get("NETFILE", "L5522_1"), Get("NETFILE", "L5522_2"), Get("NETFILE", "L5522_3")));
            });
            Run(main => {
                NewReturn(main, "Ann", "Smith", "046454286", "ON", "Ontario", page => {
                    if (page is ElbeNor.WizardMaritalStatus)
                        Outlet<NSPopUpButton>(page, "_maritalStatusList").Choose("Separated");
                });
                Modal(w => {
                    Outlet<NSButton>(w.WindowController, "checkBoxConfirm").PerformClick(null);
                    Outlet<NSButton>(w.WindowController, "checkBoxBreakDown").PerformClick(null);
                    Click(w, "OK");
                });
                Modal(w => Click(w, "OK"));
                Modal(w => got.Add(w.Title));
                Modal(w => {
                    Field<NSTextField[]>(w.WindowController, "textFields")[1].StringValue = "15000";
                    Click(w, "OK");
                });
                FormButton(main, "StChg");
                got.Add(string.Join(" ", Get("NETFILE", "L5522_1"), Get("NETFILE", "L5522_5"), Get("NETFILE", "L5522_b"), Get("UserInfo", "SpouceNetIncome")));
            });
            Assert.Equal(new[] { "20130801 Yes Yes Yes", "StudioTax 2013 Error", "Yes Yes Yes 15000" }, got);
        }

        // The toolbar's Dependants: a dependant without a last name is not added; a son born in 2008 with no income
        // is stored and gives a single parent the eligible dependant (line 305) and child (line 367) amounts; a daughter
        // of 19 marked infirm gives the amount for infirm dependants (line 306).
        [Fact]
        public void DependantsDialogStoresADependant() {
            var got = new List<string>();
            Run(main => {
                NewReturn(main, "Ann", "Smith", "046454286", "ON", "Ontario");
                Modal(w => {
                    NSViewController dep = Field<NSViewController>(w.WindowController, "_clientView");
                    NSWindow name = Outlet<NSWindow>(dep, "_depNamePanel");
                    foreach (string last in new[] { "", "Smith" }) {
                        Modal(_ => {
                            Type(dep, "_depFirstName", "Tim");
                            Type(dep, "_depLastName", last);
                            Click(name, "OK");
                        });
                        Click(w, "Add...");
                        got.Add(Outlet<NSArrayController>(dep, "_depArrayControler").ArrangedObjects().Length.ToString());
                    }
                    Outlet<NSPopUpButton>(dep, "_relatioship").Choose("Son");
                    Type(dep, "_dobYear", "2008");
                    Outlet<NSPopUpButton>(dep, "_dobMonth").Choose("May");
                    Outlet<NSPopUpButton>(dep, "_dobDay").Choose("10");
                    Outlet<NSButton>(dep, "_incomeIsNil").PerformClick(null);
                    Modal(_ => {
                        Type(dep, "_depFirstName", "Sue");
                        Type(dep, "_depLastName", "Smith");
                        Click(name, "OK");
                    });
                    Click(w, "Add...");
                    Outlet<NSPopUpButton>(dep, "_relatioship").Choose("Daughter");
                    Type(dep, "_dobYear", "1994");
                    Outlet<NSPopUpButton>(dep, "_dobMonth").Choose("May");
                    Outlet<NSPopUpButton>(dep, "_dobDay").Choose("10");
                    Outlet<NSButton>(dep, "_incomeIsNil").PerformClick(null);
                    Outlet<NSButtonCell>(dep, "_radioInfirm").PerformClick(null);
                    Click(w, "OK");
                });
                Outlet<NSButton>(main, "_toolBarDepend").PerformClick(null);
                foreach (string c in new[] { "fname", "lname", "relat", "dob", "IncNil" })
                    got.Add(TaxApplication.CurrentEngineManager.GetString("Dependant", c, 0));
                got.Add(Get("UserFederalTax", "Line305"));
                got.Add(Get("UserFederalTax", "Line367"));
                got.Add(Get("UserFederalTax", "Line306"));
            });
            Assert.Equal(new[] { "0", "1", "Tim", "Smith", "Son", "20080510", "Yes", "11038", "2234", "6530" }, got);
        }

        // Tools > RRSP/HBP/LLP: contributions from the dialog's list; with no deduction limit the question's Cancel
        // keeps the dialog open; with a limit the largest deduction is claimed on line 208. Reopened with a 2013 T10
        // reversal, the dialog claims up to the limit plus the reversal.
        [Fact]
        public void RrspDialogClaimsTheContributions() {
            var got = new List<string>();
            Run(main => {
                NewReturn(main, "Ann", "Smith", "046454286", "ON", "Ontario");
                Modal(w => {
                    Modal(list => AddAmounts(list, "Bank", "3000"));
                    Click(w, "Contributions from March 2, 2013 to December 31, 2013...");
                    Modal(box => { got.Add(box.Title + ": " + Outlet<NSTextField>(box.WindowController, "_message").StringValue); Click(box, "Cancel"); });
                    Click(w, "OK");
                    got.Add(w.IsVisible.ToString());
                    Type(w.WindowController, "_rrspLimit", "5000");
                    Click(w, "OK");
                });
                Menu("RRSP/HBP/LLP...");
                foreach (string c in new[] { "UserSchedule7.Limit", "UserSchedule7.Line2", "UserSchedule7.Line10", "UserNetIncome.Line208" })
                    got.Add(Get(c.Split('.')[0], c.Split('.')[1]));
                TaxEngineManager eng = TaxApplication.CurrentEngineManager;
                eng.SetData("UserSchedule7", "Limit", 1000.0);
                eng.SetData("UserT10", "Line1", 0, 2013);
                eng.SetData("UserT10", "Line2", 0, 2000.0);
                Modal(w => { got.Add(Outlet<NSTextField>(w.WindowController, "_rrspClaim").StringValue); Click(w, "Cancel"); });
                Menu("RRSP/HBP/LLP...");
            });
            Assert.Equal(new[] { "StudioTax 2013: Contributions are entered but there is no RRSP deduction limit. Do you want to continue?", "True", "5000", "3000", "3000", "3000", "3000.00" }, got);
        }

        // Tools > Medical Expenses: a mistyped amount is cleared; attendant care, the patient's name and the other
        // expenses of the dialog's list make line 330.
        [Fact]
        public void MedicalExpensesMakeLine330() {
            var got = new List<string>();
            Run(main => {
                NewReturn(main, "Ann", "Smith", "046454286", "ON", "Ontario");
                Modal(w => {
                    NSViewController med = Field<NSViewController>(w.WindowController, "_clientView");
                    Type(med, "_medName1", "Ann");
                    Type(med, "_attCare1", "2,0O0");
                    got.Add("[" + Outlet<NSTextField>(med, "_attCare1").StringValue + "]");
                    Type(med, "_attCare1", "2000");
                    Modal(list => AddAmounts(list, "Glasses", "500"));
                    Click(w, "Other medical expenses...");
                    Click(w, "OK");
                });
                Menu("Medical Expenses...");
                foreach (string c in new[] { "L330_N", "Line330_A", "Line330_O", "Line330" })
                    got.Add(Get("UserFederalTax", c));
            });
            Assert.Equal(new[] { "[]", "Ann", "2000", "500", "2500" }, got);
        }

        // Tools > Charitable Donations: other donations from the dialog's list and those carried from last year are
        // claimed, less those carried to next year (no more than what is available).
        [Fact]
        public void CharitableDonationsAreClaimed() {
            var got = new List<string>();
            Run(main => {
                NewReturn(main, "Ann", "Smith", "046454286", "ON", "Ontario");
                Modal(w => {
                    Modal(list => AddAmounts(list, "Red Cross", "400"));
                    Click(w, "Other donations...");
                    Type(w.WindowController, "textCarryForward", "100");
                    Type(w.WindowController, "textToCarryForward", "9999");
                    got.Add(Outlet<NSTextField>(w.WindowController, "textToCarryForward").StringValue);
                    Type(w.WindowController, "textToCarryForward", "50");
                    Click(w, "OK");
                });
                Menu("Charitable Donations...");
                foreach (string c in new[] { "Line1_2", "FromLastY", "ToNextY", "Claim" })
                    got.Add(Get("UserSchedule9", c));
            });
            Assert.Equal(new[] { "500", "400", "100", "50", "450" }, got);
        }

        // The CPT30 link's dialog stores the election and revocation dates as yyyyMMdd (months counted from 1);
        // a date without a four-digit year or without a day is not stored; the dialog shows the stored dates again.
        [Fact]
        public void Cpt30DatesAreStored() {
            var got = new List<string>();
            Run(main => {
                NewReturn(main, "Ann", "Smith", "046454286", "ON", "Ontario");
                Modal(w => {
                    Type(w.WindowController, "elecYear", "2013");
                    Outlet<NSPopUpButton>(w.WindowController, "elecMonth").Choose("April");
                    Outlet<NSPopUpButton>(w.WindowController, "elecDay").Choose("30");
                    Type(w.WindowController, "revocYear", "13");
                    Outlet<NSPopUpButton>(w.WindowController, "revocMonth").Choose("December");
                    Outlet<NSPopUpButton>(w.WindowController, "revocDay").Choose("1");
                    Click(w, "OK");
                });
                Link("CPT30");
                got.Add(Get("FS8", "CPT30dt1") + " " + Get("FS8", "CPT30dt2"));
                Modal(w => {
                    NSPopUpButton month = Outlet<NSPopUpButton>(w.WindowController, "elecMonth"), day = Outlet<NSPopUpButton>(w.WindowController, "elecDay");
                    got.Add(month.SelectedItem.Title + " " + day.SelectedItem.Title);
                    Click(w, "Cancel");
                });
                Link("CPT30");
                Modal(w => {
                    Type(w.WindowController, "revocYear", "2013");
                    Outlet<NSPopUpButton>(w.WindowController, "revocMonth").Choose("December");
                    Click(w, "OK");
                });
                Link("CPT30");
                got.Add(Get("FS8", "CPT30dt1") + " " + Get("FS8", "CPT30dt2"));
            });
            Assert.Equal(new[] { "20130430 ", "April 30", "20130430 " }, got);
        }

        // The Manitoba line 6130 link's dialog refuses a share above 1 and keeps the dialog open, then stores the
        // share typed in P479.
        [Fact]
        public void ManitobaResidencyShareIsCheckedAndStored() {
            string got = null;
            Run(main => {
                NewReturn(main, "Ann", "Smith", "046454286", "MB", "Manitoba");
                Modal(w => {
                    Type(w.WindowController, "percText", "1.5");
                    Click(w, "OK");
                    Assert.True(w.IsVisible);
                    Type(w.WindowController, "percText", "0.25");
                    Click(w, "OK");
                });
                Link("MBL6130");
                got = Get("P479", "Line40MB0") + " " + Get("P479", "Line40MB1") + " " + Get("P479", "Line40MBS");
            });
            Assert.Contains(Messages, m => m.Contains("Error"));
            Assert.Equal("0.25  Y", got);
        }

        // Tools > Link Returns refuses while the spouse's return is not open; with both returns open, married to
        // each other, it links them (the next save goes to a new file); Unlink Returns parts them again.
        [Fact]
        public void LinkAndUnlinkSpousesReturns() {
            var got = new List<string>();
            Run(main => {
                NewReturn(main, "Ann", "Smith", "046454286", "ON", "Ontario", MarriedTo("Bob", "Smith", "193456787"));
                TaxEngineManager ann = TaxApplication.CurrentEngineManager;
                Menu("Link Returns");
                got.Add(ann.IsLinkedReturns + " " + Messages.Count);
                NewReturn(main, "Bob", "Smith", "193456787", "ON", "Ontario", MarriedTo("Ann", "Smith", "046454286"));
                TaxEngineManager bob = TaxApplication.CurrentEngineManager;
                Menu("Link Returns");
                got.Add(string.Join(" ", ann.IsLinkedReturns, bob.IsLinkedReturns, bob.SpouseReturnId == ann.ID, ann.SpouseReturnId == bob.ID,
                    "[" + Field<string>(main, "_fileName") + "]"));
                Menu("Unlink Returns");
                got.Add(ann.IsLinkedReturns + " " + bob.IsLinkedReturns);
            });
            Assert.Equal(new[] { "False 1", "True True True True []", "False False" }, got);
        }

        // The toolbar's Optimizer refuses linked returns with nothing to optimize; with donations on both returns it
        // finds the transfer between the spouses that makes their refunds larger, and Accept applies it. Started from the
        // spouse without medical expenses, it transfers no more than the other's 4,650.
        [Fact]
        public void OptimizerTransfersDonationsBetweenLinkedSpouses() {
            var got = new List<string>();
            Func<TaxEngineManager, double> balance = e => e.GetValue("UserTaxResult", "Line484") - e.GetValue("UserTaxResult", "Line485");
            Run(main => {
                TaxEngineManager[] spouses = new TaxEngineManager[2];
                foreach (int i in new[] { 0, 1 }) {
                    NewReturn(main, i == 0 ? "Ann" : "Bob", "Smith", i == 0 ? "046454286" : "193456787", "ON", "Ontario",
                              MarriedTo(i == 0 ? "Bob" : "Ann", "Smith", i == 0 ? "193456787" : "046454286"));
                    spouses[i] = TaxApplication.CurrentEngineManager;
                    Modal(w => {
                        Type(w.WindowController, "fromOther", i == 0 ? "60000" : "40000");
                        Click(w, "OK");
                    });
                    FormButton(main, "T1Line104");
                }
                Menu("Link Returns");
                NSButton optimizer = Outlet<NSButton>(main, "_toolBarOptimizer");
                optimizer.PerformClick(null);
                got.Add(Messages.Last().Contains("optimizer") + "");
                foreach (TaxEngineManager e in spouses)
                    e.SetData("UserSchedule9", "FromLastY", 0, 1000.0);
                double before = spouses.Sum(balance);
                Modal(w => {
                    Outlet<NSButton>(w.WindowController, "_checkDonation").PerformClick(null);
                    Click(w, "Start");
                    got.Add(Outlet<NSTextField>(w.WindowController, "textNetGain").StringValue);
                    Click(w, "Accept and close");
                });
                optimizer.PerformClick(null);
                got.Add((spouses.Sum(balance) - before).ToString("0.00"));
                got.Add(spouses[0].GetString("UserSchedule9", "ToSp") + " " + spouses[1].GetString("UserSchedule9", "ToSp"));
                spouses[0].SetData("UserFederalTax", "Line330_O", 0, 4650.0);
                Modal(w => {
                    Outlet<NSButton>(w.WindowController, "_checkMedical").PerformClick(null);
                    Click(w, "Start");
                    Click(w, "Accept and close");
                });
                optimizer.PerformClick(null);
                got.Add(spouses[0].GetString("UserFederalTax", "Line330_TF") + " " + spouses[1].GetString("UserFederalTax", "Line330"));
            });
            Assert.Equal(new[] { "True", "40.22", "40.22", "1000 0", "4650 4650" }, got);
        }

        // The Help menu, the start window's buttons and the toolbar's Help open the help, how-to and tutorial pages the program ships.
        [Fact]
        public void HelpMenuAndStartWindowOpenTheHelpPages() {
            NSWorkspace.Opened.Clear();
            Run(main => {
                foreach (NSMenuItem item in NSApplication.SharedApplication.FindMenuItem("Help").Submenu.Items)
                    item.PerformClick();
                foreach (string b in new[] { "_helpBnt", "_howToBnt", "_tutorielsBnt", "_toolBarHelp" })
                    Outlet<NSButton>(main, b).PerformClick(null);
            });
            string[] pages = { "index.htm", "How_to_....htm", "Tutorials.htm" };
            Assert.Equal(pages.Concat(pages).Concat(pages.Take(1)), NSWorkspace.Opened.Select(Path.GetFileName));
            Assert.All(NSWorkspace.Opened, p => Assert.True(File.Exists(p), p));
        }

        // The donate and Facebook buttons and their link labels open the two web pages.
        [Fact]
        public void DonateAndFacebookOpenTheirPages() {
            NSWorkspace.Opened.Clear();
            Run(main => {
                foreach (string c in new[] { "_donateBnt", "_donateLbl", "_facebookBnt", "_facebookLbl" })
                    Outlet<NSControl>(main, c).PerformClick(null);
            });
            string donate = "http://www.taxapp-donate.example/en/?page=4", facebook = "https://www.facebook.com/ExampleTaxApp";
            Assert.Equal(new[] { donate, donate, facebook, facebook }, NSWorkspace.Opened);
        }
    }
}
