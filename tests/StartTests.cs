/*
 * Runs the program's own entry point with an AfterLaunch hook that captures the open windows and
 * terminates the application, so that Invoke returns. Before the run, six recent returns are
 * stored, and the file of the second one is missing. The asserts check the start window's title
 * and buttons, that four recent-return buttons show the entries whose files exist, and that the
 * Open Recent menu matches them.
 */
using System.IO;
using System.Linq;
using MonoMac.AppKit;
using Xunit;
using ZenleRex.TaxEngine;

namespace Tests {
    public class StartTests {
        // MainClass.Main -> NSApplication.Main -> FinishedLaunching -> MainWindow.AwakeFromNib ends at the start
        // window with its buttons (images loaded) and up to four recent returns whose files exist; then it quits.
        [Fact]
        public void MainShowsTheStartWindowWithRecentReturnsThenQuits() {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            // Each entry has the form "name|path", as the recent list stores them.
            string[] recent = Enumerable.Range(1, 6).Select(i => "Ann & Bob " + i + "|" + Path.Combine(dir, i + ".13t")).ToArray();
            // Creates files for every entry except index 1, the second.
            foreach (string r in recent.Where((r, i) => i != 1))
                File.WriteAllText(r.Split('|')[1], "");
            // The recent list is stored as a single newline-separated property.
            ApplicationStorage.SetProperty("RecentReturns", string.Join("\n", recent));
            NSWindow[] shown = null;
            ElbeNor.MainWindow start = null;
            NSApplication.AfterLaunch = app => {
                shown = app.Windows;
                start = app.Windows.OfType<ElbeNor.MainWindow>().FirstOrDefault();
                app.Terminate(app);
            };
            // The finally block clears the hook and the recent list, so a failed run does not leak
            // them into other tests.
            try {
                typeof(ElbeNor.MainWindow).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
            } finally {
                NSApplication.AfterLaunch = null;
                ApplicationStorage.SetProperty("RecentReturns", "");
            }
            Assert.NotNull(start);
            Assert.Single(shown);
            Assert.Equal("Income Tax 2013", start.Title);
            foreach (string b in new[] { "_newBnt", "_openBnt", "_importBnt", "_helpBnt", "_tutorielsBnt", "_howToBnt" }) {
                NSButton bnt = (NSButton)NibLoader.Outlet(start, b);
                Assert.False(bnt.Hidden, b);
                Assert.NotNull(bnt.Image);
            }
            // The second file is missing: the buttons show returns 1, 3, 4 and 5, as does File > Open Recent.
            NSButton[] returns = Enumerable.Range(1, 4).Select(i => (NSButton)NibLoader.Outlet(start, "_return" + i + "Bnt")).ToArray();
            Assert.All(returns, b => Assert.False(b.Hidden));
            // "&" is shown as " and ", so "Ann & Bob 1" becomes "Ann  and  Bob 1" with two spaces
            // on each side. Entry 2 is skipped, and entry 6 would be the fifth, beyond the four
            // buttons.
            Assert.Equal(new[] { "Ann  and  Bob 1", "Ann  and  Bob 3", "Ann  and  Bob 4", "Ann  and  Bob 5" }, returns.Select(b => b.Title));
            NSMenu menu = (NSMenu)NibLoader.Outlet(NSApplication.SharedApplication.Delegate, "_openRecentMenu");
            Assert.Equal(returns.Select(b => b.Title), menu.Items.Select(m => m.Title));
            Assert.True(NSApplication.SharedApplication.Terminated);
        }
    }
}
