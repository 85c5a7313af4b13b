/*
 * Supplies a progress implementation whose NewStep does nothing, and a window delegate that asks
 * the MainWindow to confirm saving before closing; cancelling keeps the window open, otherwise the
 * whole application terminates.
 */
using MonoMac.Foundation;
using MonoMac.AppKit;
using MonoMac.ObjCRuntime;
using System.CodeDom.Compiler;
using ZenleRex;
using ZenleRex.TaxEngine;

namespace ElbeNor
{
    public class NetfileProgressIm : NetfileProgress
    {
        public NetfileProgressIm() { }

        public void NewStep()
        {
        }
    }

    public class MainWindowDelegate : NSWindowDelegate
    {
        MainWindow _parent;
        public MainWindowDelegate(MainWindow parent) : base()
        {
            _parent = parent;
        }
        public override bool WindowShouldClose(NSObject sender)
        {
            // Returning false vetoes the close, so the window and application stay open.
            if (_parent.ConfirmSave() == DialogResult.Cancel)
            {
                return false;
            }
            NSApplication.SharedApplication.Terminate(_parent);
            return true;
        }
    }
}
