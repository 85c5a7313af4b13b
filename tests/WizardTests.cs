/*
 * Drives the tax program's new-return wizard through its real windows and checks what lands in the
 * engine's UserInfo and tax records. Each test does its UI work inside Run, records values into
 * locals, and asserts only after Run returns. The statically imported ProgramDriver helpers find
 * controls by outlet name or button title, and Type below fills text fields from name and value
 * pairs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MonoMac.AppKit;
using Xunit;
using ZenleRex.TaxEngine;
using static Tests.ProgramDriver;

namespace Tests {
    public class WizardTests {
        // The start window's New opens the quick start wizard; its pages, walked from the first to Finish, put
        // the names, SIN, address, province and marital status (the list's index + 1) in the new return's UserInfo.
        [Fact]
        public void NewReturnWizardFillsUserInfo() {
            // The assertion joins entries in enumeration order, so the expected string lists keys
            // in the order they are added below.
            var got = new Dictionary<string, string>();
            Run(main => {
                Modal(w => {
                    // Reads the private _pages list by reflection, so indexes 1, 2, 3 and 6 tie
                    // the test to the wizard's page order.
                    var pages = (List<NSViewController>)w.WindowController.GetType()
                        .GetField("_pages", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(w.WindowController);
                    NSViewController info = pages[1], addr = pages[2], marital = pages[3], language = pages[6];
                    Click(w, "Next >");
                    Outlet<NSPopUpButton>(info, "_titleList").Choose("Ms");
                    Type(info, "_firstName", "Anne", "_lastName", "Roy", "_sin1", "130", "_sin2", "692", "_sin3", "544", "_dobYear", "1970");
                    // These are list indexes, so 2 picks March and 6 picks the 7th, which gives
                    // DateOfBirth 19700307.
                    Outlet<NSPopUpButton>(info, "_dobMonth").Choose(2);
                    Outlet<NSPopUpButton>(info, "_dobDay").Choose(6);
                    Click(w, "Next >");
                    Type(addr, "_textBoxStreetNumber", "12", "_addressStreet", "Main St", "_addressCity", "Halifax", "_addressPC1", "B3H", "_addressPC2", "1A1");
                    Outlet<NSPopUpButton>(addr, "_addressProv").Choose("NS");
                    Outlet<NSPopUpButton>(addr, "_addressDec31Prov").Choose("Nova Scotia");
                    Click(w, "Next >");
                    // Single is stored as 6, which puts it at index 5 of the list.
                    Outlet<NSPopUpButton>(marital, "_maritalStatusList").Choose("Single");
                    Click(w, "Next >");
                    Click(w, "Next >");
                    // Clicks the option cells directly; English and GstYes come back in the
                    // assertion, while _foreignNo is not checked.
                    foreach (string c in new[] { "_languageEnglish", "_gstYes", "_foreignNo" })
                        Outlet<NSButtonCell>(language, c).PerformClick(null);
                    Click(w, "Next >");
                    Click(w, "Next >");
                    Click(w, "Finish");
                    // UserInfo is read inside the handler after Finish, and Shown=False confirms
                    // that Finish closed the wizard.
                    TaxEngineManager eng = TaxApplication.CurrentEngineManager;
                    foreach (string c in new[] { "Title", "FirstName", "LastName", "SIN", "DateOfBirth", "StreetNumb", "StreetName", "City",
                                                 "ProvTerr", "PostalCode", "ResDec31", "MaritalStatus", "Language", "GSTCredit" })
                        got[c] = eng.GetString("UserInfo", c);
                    got["Shown"] = w.IsVisible.ToString();
                });
                Outlet<NSButton>(main, "_newBnt").PerformClick(null);
            });
            // The SIN and postal code come back as their typed parts joined without separators,
            // for example 130+692+544 gives 130692544.
            Assert.Equal("Title=Ms FirstName=Anne LastName=Roy SIN=130692544 DateOfBirth=19700307 StreetNumb=12 StreetName=Main St City=Halifax "
                + "ProvTerr=NS PostalCode=B3H1A1 ResDec31=Nova Scotia MaritalStatus=6 Language=English GSTCredit=GstYes Shown=False",
                string.Join(" ", got.Select(p => p.Key + "=" + p.Value)));
        }

        // A Québec resident's wizard asks the Québec page before Finish, with Next off until both questions are
        // answered, and keeps its answers. In the same session, after
        // a Newfoundland return, a married Ontario filer's wizard asks the spouse's income (5,000: line 303 6,038) and no
        // province page.
        [Fact]
        public void QuebecResidentAnswersTheQuebecPage() {
            string got = null;
            var pages = new List<string>();
            var next = new List<string>();
            Run(main => {
                NewReturn(main, "Luc", "Roy", "046454286", "QC", "Québec", page => {
                    if (page is ElbeNor.WizardMaritalStatus)
                        Outlet<NSPopUpButton>(page, "_maritalStatusList").Choose("Single");
                    if (page is ElbeNor.WizardQCProvInfo)
                        foreach (string c in new[] { "_q1Yes", "_q2No" }) {
                            // Next's state is captured before each click, so the two values seen
                            // are before any answer and after only the first answer.
                            next.Add(Outlet<NSButton>(page.View.Window.WindowController, "_buttonNext").Enabled.ToString());
                            Outlet<NSButton>(page, c).PerformClick(null);
                        }
                });
                TaxEngineManager eng = TaxApplication.CurrentEngineManager;
                // Yes from _q1Yes and No from _q2No join to YesNo.
                got = eng.GetString("UserInfo", "QCLiveAlone") + eng.GetString("UserInfo", "QCSolidarity");
                // The Newfoundland return sits between the two checks, so the Ontario wizard
                // starts after a non-Québec return in the same session.
                NewReturn(main, "Ann", "Roy", "130692544", "NL", "Newfoundland and Labrador");
                // MarriedTo returns a page handler; the Ontario callback passes it every page
                // except the spouse income page, which it fills itself.
                var married = MarriedTo("Eve", "Roy", "123456782");
                NewReturn(main, "Bob", "Roy", "193456787", "ON", "Ontario", page => {
                    pages.Add(page.GetType().Name);
                    if (page is ElbeNor.WizardSpouseIncome)
                        Type(page, "_netIncome", "5000");
                    else
                        married(page);
                });
                // The Line303 value is added last so that one joined string checks both the page
                // sequence and the tax line.
                pages.Add(TaxApplication.CurrentEngineManager.GetString("UserFederalTax", "Line303"));
            });
            Assert.Equal("YesNo False False", got + " " + string.Join(" ", next));
            Assert.Equal("WizardMaritalStatus WizardSpouseIncome WizardMoreInfo WizardLanguagePage WizardElectionCanada WizardFinishPage 6038",
                string.Join(" ", pages));
        }

        /// <summary>
        /// Takes outlet name and text pairs; an odd count makes fields[i + 1] go out of range on
        /// the last name.
        /// </summary>
        static void Type(NSViewController page, params string[] fields) {
            for (int i = 0; i < fields.Length; i += 2) {
                var f = Outlet<NSTextField>(page, fields[i]);
                f.TypeText(fields[i + 1]);
                // Ends editing after each field is typed, before the next field gets focus.
                f.EndEditing();
            }
        }
    }
}
