using System.Linq;
using MonoMac.AppKit;
using Xunit;

namespace Tests {
    public class StartTests {
        // J1: MainClass.Main -> NSApplication.Main -> FinishedLaunching -> MainWindow.AwakeFromNib ends at the start
        // window with its buttons (images loaded) and, for a new user, no recent returns; then the program quits.
        [Fact]
        public void MainShowsTheStartWindowThenQuits() {
            NSWindow[] shown = null;
            ElbeNor.MainWindow start = null;
            NSApplication.AfterLaunch = app => {
                shown = app.Windows;
                start = app.Windows.OfType<ElbeNor.MainWindow>().FirstOrDefault();
                app.Terminate(app);
            };
            try {
                typeof(ElbeNor.MainWindow).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
            } finally {
                NSApplication.AfterLaunch = null;
            }
            Assert.NotNull(start);
            Assert.Single(shown);
            Assert.Equal("Income Tax 2013", start.Title);
            foreach (string b in new[] { "_newBnt", "_openBnt", "_importBnt", "_helpBnt", "_tutorielsBnt", "_howToBnt" }) {
                NSButton bnt = (NSButton)NibLoader.Outlet(start, b);
                Assert.False(bnt.Hidden, b);
                Assert.NotNull(bnt.Image);
            }
            for (int i = 1; i <= 4; i++)
                Assert.True(((NSButton)NibLoader.Outlet(start, "_return" + i + "Bnt")).Hidden);
            Assert.True(NSApplication.SharedApplication.Terminated);
        }
    }
}
