using System;
using System.Linq;
using System.Reflection;
using MonoMac.AppKit;
using Xunit;
using ZenleRex.TaxEngine;
using static Tests.ProgramDriver;

namespace Tests {
    public partial class EditorJobsTests {
        static object F(object o, string name) {
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }
        static void Type(object owner, string outlet, string text) {
            NSTextField t = Outlet<NSTextField>(owner, outlet); t.TypeText(text); t.EndEditing();
        }

        // J2 through the quick start wizard: names, SIN, date of birth, address, province, single; Finish.
        static void NewReturn(ElbeNor.MainWindow main, string first, string sin, string prov, string code) {
            if (!main.IsVisible)
                Modal(w => Click(w, "No"));
            else // a fresh start: the returns of earlier runs in this process are closed
                while (TaxApplication.CurrentEngineManager.ID != -1)
                    TaxApplication.RemoveReturnById(TaxApplication.CurrentEngineManager.ID);
            Modal(w => {
                object wiz = F(main, "wizard");
                Outlet<NSButton>(wiz, "_buttonNext").PerformClick(null);
                object info = F(wiz, "_infoPg");
                Type(info, "_firstName", first); Type(info, "_lastName", "Doe");
                Type(info, "_sin1", sin.Substring(0, 3)); Type(info, "_sin2", sin.Substring(3, 3)); Type(info, "_dobYear", "1970");
                Outlet<NSPopUpButton>(info, "_dobMonth").Choose(2); Outlet<NSPopUpButton>(info, "_dobDay").Choose(3);
                Type(info, "_sin3", sin.Substring(6));
                Outlet<NSButton>(wiz, "_buttonNext").PerformClick(null);
                object addr = F(wiz, "_addrPg");
                Type(addr, "_addressCity", "Town"); Type(addr, "_addressPC1", "K1A"); Type(addr, "_addressPC2", "0B1");
                Outlet<NSPopUpButton>(addr, "_addressProv").Choose(code); Outlet<NSPopUpButton>(addr, "_addressDec31Prov").Choose(prov);
                Outlet<NSButton>(wiz, "_buttonNext").PerformClick(null);
                Outlet<NSPopUpButton>(F(wiz, "_mrtstPg"), "_maritalStatusList").Choose("Single");
                Outlet<NSButton>(wiz, "_buttonFinish").PerformClick(null);
            });
            Outlet<NSButton>(main, main.IsVisible ? "_newBnt" : "_toolBarNew").PerformClick(null);
        }

        // J7: with two returns open, the returns explorer lists both; activating a row makes its return current and
        // titles the editor with it.
        [Fact]
        public void ReturnsExplorerSwitchesTheCurrentReturn() {
            string rows = null, before = null, after = null, title = null;
            Run(main => {
                NewReturn(main, "Ann", "046454286", "Ontario", "ON");
                NewReturn(main, "Bob", "193456787", "Ontario", "ON");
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

        // J15: activating a form in the forms explorer shows its tab: a T1 page, a federal schedule, a provincial form,
        // a T-slip.
        [Fact]
        public void FormsExplorerShowsTheChosenForm() {
            var shown = new System.Collections.Generic.List<string>();
            Run(main => {
                NewReturn(main, "Ann", "046454286", "Ontario", "ON");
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

        static ZenleRex.Graphics.TaxFormPage[] Pages(NSTabViewItem tab) {
            return ((NSScrollView)tab.View).DocumentView.Subviews.OfType<ZenleRex.Graphics.TaxFormPage>().ToArray();
        }

        // J14: View > Zoom 150%, 200%, 100% resize the form pages and their fields by that factor.
        [Fact]
        public void ZoomScalesThePagesAndTheirFields() {
            var sizes = new System.Collections.Generic.List<float[]>();
            Run(main => {
                NewReturn(main, "Ann", "046454286", "Ontario", "ON");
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
    }
}
