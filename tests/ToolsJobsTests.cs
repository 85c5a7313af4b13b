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
    }
}
