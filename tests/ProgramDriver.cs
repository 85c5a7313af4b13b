using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MonoMac.AppKit;

namespace Tests {
    // Runs the program from MainClass.Main; the body acts on the start window once the program has launched.
    static class ProgramDriver {
        // Mono aborts the test domain's threads when the runner unloads it. The NETFILE tests' HTTP timers leave the timer
        // thread a re-sort pending; an abort landing in that sort is wrapped (InvalidOperationException), goes unhandled,
        // and the runner's Environment.Exit then deadlocks with the unload. A timer due at once has that sort done first.
        static ProgramDriver() {
            AppDomain.CurrentDomain.DomainUnload += (s, e) => {
                var fired = new System.Threading.ManualResetEventSlim();
                new System.Threading.Timer(_ => fired.Set(), null, 0, System.Threading.Timeout.Infinite);
                fired.Wait(1000);
            };
        }

        public static void Run(Action<ElbeNor.MainWindow> body) {
            FreshProcess();
            Messages.Clear();
            NSApplication.ModalHandler = w => {
                Messages.Add(w.Title + ": " + string.Join(" | ", w.AllViews().OfType<NSTextField>().Select(f => f.StringValue).Where(t => t.Length > 0)));
                Console.WriteLine("  " + Messages.Last());
            };
            NSApplication.AfterLaunch = app => body(app.Windows.OfType<ElbeNor.MainWindow>().First());
            try {
                typeof(ElbeNor.MainWindow).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
            } finally {
                NSApplication.AfterLaunch = null;
                NSApplication.ModalHandler = null;
                NSApplication.ModalHandlers.Clear();
            }
            if (NSApplication.AfterLaunchError != null)
                throw new Exception("The program failed", NSApplication.AfterLaunchError);
        }

        // The windows of the modal sessions no test handler took (message boxes), with their texts; they end cancelled.
        public static readonly List<string> Messages = new List<string>();

        // As a new process: no open return, and no handlers left on the static events by the windows of earlier runs
        // (they would answer a link or a notice too).
        static void FreshProcess() {
            foreach (Type t in new[] { typeof(ZenleRex.TaxEngine.TaxApplication), typeof(ZenleRex.T1AdditionalInputManager) })
                foreach (var f in t.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic))
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) || f.Name == "current")
                        f.SetValue(null, null);
            Field<System.Collections.IList>(typeof(ZenleRex.TaxEngine.TaxApplication), "returns").Clear();
        }

        // The next modal session (dialog, sheet, message box) runs h.
        public static void Modal(Action<NSWindow> h) { NSApplication.ModalHandlers.Enqueue(h); }

        public static void Click(NSWindow w, string title) {
            w.AllViews().OfType<NSButton>().First(b => b.Title == title).PerformClick(null);
        }

        public static void Menu(string title) { NSApplication.SharedApplication.FindMenuItem(title).PerformClick(); }

        // File > Open of a return file, through the open panel.
        public static void OpenFile(ElbeNor.MainWindow main, string path) {
            Modal(p => ((NSOpenPanel)p).Url = MonoMac.Foundation.NSUrl.FromFilename(path));
            Menu("Open...");
        }

        // A new return through the start window's New button and the quick start wizard: names, SIN, born 1970-01-01,
        // an address in the province (prov its symbol); then each later page (marital status, more info, ...) goes to atPage before Next; without atPage the filer is single
        // and answers No on a province page;
        // correspondence in English, no GST/HST credit, no foreign property, not a Canadian citizen (no Elections Canada question).
        public static void NewReturn(ElbeNor.MainWindow main, string first, string last, string sin, string prov, string province,
                                     Action<NSViewController> atPage = null) {
            ZenleRex.TaxEngine.TaxEngineManager open = ZenleRex.TaxEngine.TaxApplication.CurrentEngineManager;
            if (open.ID != -1 && !open.DataSaved)
                Modal(w => Click(w, "No")); // the open return is not saved
            Modal(w => {
                NSWindowController wiz = w.WindowController;
                Click(w, "Next >");
                NSViewController info = Field<NSViewController>(wiz, "_infoPg"), addr = Field<NSViewController>(wiz, "_addrPg");
                Type(info, "_firstName", first);
                Type(info, "_lastName", last);
                for (int i = 0; i < 3; i++)
                    Type(info, "_sin" + (i + 1), sin.Substring(3 * i, 3));
                Type(info, "_dobYear", "1970");
                Outlet<NSPopUpButton>(info, "_dobMonth").Choose(0);
                Outlet<NSPopUpButton>(info, "_dobDay").Choose(0);
                Click(w, "Next >");
                Type(addr, "_addressCity", "Town");
                Outlet<NSPopUpButton>(addr, "_addressProv").Choose(prov);
                Type(addr, "_addressPC1", "K1A");
                Type(addr, "_addressPC2", "0B1");
                Outlet<NSPopUpButton>(addr, "_addressDec31Prov").Choose(province);
                WizardPages(w, page => {
                    if (page is ElbeNor.WizardMaritalStatus && atPage == null)
                        Outlet<NSPopUpButton>(page, "_maritalStatusList").Choose("Single");
                    if (page is ElbeNor.WizardLanguagePage)
                        foreach (string c in new[] { "_languageEnglish", "_gstNo", "_foreignNo" })
                            Outlet<NSButtonCell>(page, c).PerformClick(null);
                    if (page is ElbeNor.WizardElectionCanada)
                        Outlet<NSButton>(page, "_citizenNo").PerformClick(null);
                    if (page is ElbeNor.WizardProvInfoPage && atPage == null)
                        foreach (string c in new[] { "_q1No", "_q2No" })
                            Outlet<NSButton>(page, c)?.PerformClick(null);
                    atPage?.Invoke(page);
                });
            });
            Outlet<NSButton>(main, "_newBnt").PerformClick(null);
        }

        // For NewReturn's atPage: marries the filer on the wizard's marital status page to the spouse named, who has no
        // income; the returns are not linked.
        public static Action<NSViewController> MarriedTo(string first, string last, string sin) {
            return page => {
                if (page is ElbeNor.WizardMaritalStatus) {
                    Outlet<NSPopUpButton>(page, "_maritalStatusList").Choose("Married");
                    Type(page, "_firstNameTxt", first);
                    Type(page, "_lastNameTxt", last);
                    for (int i = 0; i < 3; i++)
                        Type(page, "_sin" + (i + 1) + "Txt", sin.Substring(3 * i, 3));
                }
                if (page is ElbeNor.WizardSpouseIncome)
                    Outlet<NSButton>(page, "_noIncome").PerformClick(null);
            };
        }

        // From the wizard's current page: each next page goes to atPage, then Next, up to the finish page; then Finish.
        public static void WizardPages(NSWindow w, Action<NSViewController> atPage) {
            NSWindowController wiz = w.WindowController;
            var pages = Field<System.Collections.Generic.List<NSViewController>>(wiz, "_pages");
            for (int i; (i = Field<int>(wiz, "_currentVcIndex")) < pages.Count - 1 && !(pages[i] is ElbeNor.WizardFinishPage); ) {
                Click(w, "Next >");
                if (Field<int>(wiz, "_currentVcIndex") == i)
                    throw new InvalidOperationException("The wizard stays on " + pages[i].GetType().Name);
                atPage?.Invoke(pages[Field<int>(wiz, "_currentVcIndex")]);
            }
            Click(w, "Finish");
        }

        // Fills the amounts of a detailed-amount list dialog (Add, then the amount sheet) and presses OK.
        public static void AddAmounts(NSWindow list, params string[] descAmounts) {
            for (int i = 0; i < descAmounts.Length; i += 2) {
                string desc = descAmounts[i], amount = descAmounts[i + 1];
                Modal(sheet => {
                    Type(sheet.WindowController, "_descField", desc);
                    Type(sheet.WindowController, "_amountField", amount);
                    Click(sheet, "OK");
                });
                Click(list, "Add");
            }
            Click(list, "OK");
        }

        // Picks the row showing form in the table and presses the arrow button beside it.
        public static void MoveForm(NSWindowController forms, string table, string form, string button) {
            NSTableView t = Outlet<NSTableView>(forms, table);
            t.ClickRow(t.Content.ArrangedObjects().ToList().FindIndex(o => ((MonoMac.Foundation.NSDictionary)o)["Form"].ToString() == form));
            Outlet<NSButton>(forms, button).PerformClick(null);
        }

        // Adds a federal (or provincial) form through the editor's Forms dialog; answers its tab.
        public static NSTabViewItem AddForm(ElbeNor.MainWindow main, string form, bool provincial = false) {
            string side = provincial ? "prov" : "fed";
            Modal(w => { MoveForm(w.WindowController, "_" + side + "AvailForms", form, "_" + side + "AddBnt"); Click(w, "OK"); });
            Click(Outlet<NSWindow>(main, "_StudioTaxEditor"), "Forms");
            return Outlet<NSTabView>(main, provincial ? "_provincialTabGroup" : "_federalFormsTabGroup").Items.First(t => t.Label == form);
        }

        // A private field of the program, or null when the object has none.
        public static object F(object o, string name) {
            for (System.Type t = o.GetType(); t != null; t = t.BaseType) {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (f != null)
                    return f.GetValue(o);
            }
            return null;
        }

        // The pages of a form tab (or of a form view).
        public static ZenleRex.Graphics.TaxFormPage[] Pages(object tab) {
            return ((NSScrollView)(tab is NSTabViewItem t ? t.View : tab)).DocumentView.Subviews.OfType<ZenleRex.Graphics.TaxFormPage>().ToArray();
        }

        // The control of the form component bound to table.column (a check box: the one writing value; given a row, the
        // one of that row) on a tab's pages.
        public static NSControl Control(object tab, string table, string column, string value = null, int row = -1) {
            var c = Pages(tab).SelectMany(p => ((System.Collections.IEnumerable)F(p, "displayList")).OfType<ZenleRex.Graphics.TaxFormWinFormComponent>())
                .OrderBy(x => x is ZenleRex.Graphics.TaxFormButton).First(x => x.TableName == table && x.ColumnName == column && (value == null || (string)F(x, "name") == value)
                    && (row < 0 || x.Row == row));
            return (NSControl)(F(c, "txtField") ?? F(c, "matrix") ?? F(c, "checkBox") ?? F(c, "buttonForm"));
        }

        // The user clicks in a form field, types and leaves it.
        public static void Enter(NSControl field, string text) {
            var t = (NSTextField)field;
            t.BecomeFirstResponder();
            t.TypeText(text);
            t.EndEditing();
        }

        // What a form control shows.
        public static string Shown(NSControl c) { return (c is NSMatrix m ? m.Cells[0].StringValue : c is NSButton b ? b.Title : c.StringValue).Trim(); }

        public static void Type(object owner, string field, string text) {
            NSTextField f = Outlet<NSTextField>(owner, field);
            f.TypeText(text);
            f.EndEditing();
        }

        public static T Outlet<T>(object owner, string name) { return (T)NibLoader.Outlet(owner, name); }

        // A private field of the program (a controller's page, a cached dialog).
        public static T Field<T>(object owner, string name) {
            for (Type t = owner as Type ?? owner.GetType(); t != null; t = t.BaseType) {
                var f = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static |
                                         System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
                if (f != null)
                    return (T)f.GetValue(f.IsStatic ? null : owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }
    }
}
