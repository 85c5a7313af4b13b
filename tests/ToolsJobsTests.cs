using System.IO;
using System.Linq;
using MonoMac.AppKit;
using Xunit;
using static Tests.ProgramDriver;

namespace Tests {
    public class ToolsJobsTests {
        // J44: the app menu's About shows the about box with the version; OK closes it.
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

        // J43: the Help menu and the start window's buttons open the help, how-to and tutorial pages the program ships.
        [Fact]
        public void HelpMenuAndStartWindowOpenTheHelpPages() {
            NSWorkspace.Opened.Clear();
            Run(main => {
                foreach (NSMenuItem item in NSApplication.SharedApplication.FindMenuItem("Help").Submenu.Items)
                    item.PerformClick();
                foreach (string b in new[] { "_helpBnt", "_howToBnt", "_tutorielsBnt" })
                    Outlet<NSButton>(main, b).PerformClick(null);
            });
            string[] pages = { "index.htm", "How_to_....htm", "Tutorials.htm" };
            Assert.Equal(pages.Concat(pages), NSWorkspace.Opened.Select(Path.GetFileName));
            Assert.All(NSWorkspace.Opened, p => Assert.True(File.Exists(p), p));
        }

        // J45: the donate and Facebook buttons and their link labels open the two web pages.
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
