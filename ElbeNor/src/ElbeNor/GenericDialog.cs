/*
 * Shows a client view controller inside a sheet attached to a parent window and runs that sheet
 * modally, reporting whether the user confirmed. SetClient must be called first: it embeds the
 * client's view in the scroll-view outlet, and both button handlers call into the client. OK
 * commits and Cancel cancels, then each stops the modal loop and closes the sheet.
 */
using System;

using MonoMac.Foundation;
using MonoMac.AppKit;

namespace ElbeNor {
    [Register ("GenericDialog")]
    public class GenericDialog : NSWindowController {
        private DataInfoInterface _clientView;
        private bool _dialogReturn;

        #region Constructors
        public GenericDialog (IntPtr handle) : base (handle)
        {
        }
        public GenericDialog() : base ("GenericDialog")
        {
        }
        #endregion

        /// <summary>
        /// Blocks in RunModalForWindow until a button handler calls StopModal, then returns the
        /// flag that handler set; it stays false if OK was never pressed.
        /// </summary>
        public bool ShowModal ( NSWindow NewParent ) {
            NSApplication.SharedApplication.BeginSheet (Window, NewParent);
            NSApplication.SharedApplication.RunModalForWindow (Window);
            return _dialogReturn;
        }

        public void SetClient ( DataInfoInterface client ) {
            _clientView = client;
            _clientView.SetParent ( Window ); 
            // The client must also be an NSViewController, or the as-cast yields null and reading
            // View throws.
            _hostView.AddSubview ((( object )_clientView as NSViewController).View);
        }

        [Action ("CancelPressed:")]
        private void CancelPressed (MonoMac.Foundation.NSObject sender) {
            _clientView.Cancel ();
            _dialogReturn = false;
            // StopModal releases ShowModal's loop; EndSheet and OrderOut then dismiss the sheet.
            NSApplication.SharedApplication.StopModal ();
            NSApplication.SharedApplication.EndSheet (Window);
            Window.OrderOut (sender);
        }

        [Action ("OKPressed:")]
        private void OKPressed (MonoMac.Foundation.NSObject sender) {
            // Commit runs before the modal loop stops, so ShowModal returns only after the client
            // has committed.
            _clientView.Commit ();
            _dialogReturn = true;
            NSApplication.SharedApplication.StopModal ();
            NSApplication.SharedApplication.EndSheet (Window);
            Window.OrderOut (sender);
        }

        [Outlet]
        private NSButton _cancelBnt { get; set; }

        [Outlet]
        private NSScrollView _hostView { get; set; }

        [Outlet]
        private NSButton _okBnt { get; set; }

        /// <summary>
        /// Disposes each outlet and nulls it, so a repeated call skips outlets already released.
        /// </summary>
        private void ReleaseDesignerOutlets () {
            if (_okBnt != null) {
                _okBnt.Dispose ();
                _okBnt = null;
            }
            if (_cancelBnt != null) {
                _cancelBnt.Dispose ();
                _cancelBnt = null;
            }
            if (_hostView != null) {
                _hostView.Dispose ();
                _hostView = null;
            }
        }
    }
}
