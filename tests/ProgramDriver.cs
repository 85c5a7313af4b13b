using System;
using System.Linq;
using MonoMac.AppKit;

namespace Tests {
    // Runs the program from MainClass.Main; the body acts on the start window once the program has launched.
    static class ProgramDriver {
        public static void Run(Action<ElbeNor.MainWindow> body) {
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

        // The next modal session (dialog, sheet, message box) runs h.
        public static void Modal(Action<NSWindow> h) { NSApplication.ModalHandlers.Enqueue(h); }

        public static void Click(NSWindow w, string title) {
            w.AllViews().OfType<NSButton>().First(b => b.Title == title).PerformClick(null);
        }

        public static void Menu(string title) { NSApplication.SharedApplication.FindMenuItem(title).PerformClick(); }

        public static T Outlet<T>(object owner, string name) { return (T)NibLoader.Outlet(owner, name); }
    }
}
