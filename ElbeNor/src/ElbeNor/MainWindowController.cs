using System;
using System.Linq;
using MonoMac.Foundation;
using MonoMac.AppKit;
using ZenleRex.TaxEngine;

namespace ElbeNor
{
	[Register ("MainWindowController")]
    public partial class MainWindowController : MonoMac.AppKit.NSWindowController
    {
		#region Constructors

		// Called when created from unmanaged code
        public MainWindowController(IntPtr handle) : base(handle) 
        {
			// The handle, coder and default constructors all funnel through Initialize, so shared
			// setup placed there runs however the controller is created.
			Initialize();
        }

		// Called when created directly from a XIB file
		[Export("initWithCoder:")]
        public MainWindowController(NSCoder coder) : base(coder)
        {
			Initialize();
        }

		// Call to load from the XIB/NIB file

		public MainWindowController() : base("MainWindow") 
        {
			Initialize();
        }

		// Shared initialization code
        void Initialize()
        {
        }

		#endregion

        /// <summary>
        /// Strongly typed main window
        /// </summary>
        public new MainWindow Window
        {
            // Casts the base window to MainWindow; this throws if the loaded window is of another
            // class.
            get { return (MainWindow)base.Window; }
        }

        /// <summary>
        /// Check OSX Version
        /// </summary>
        public override void WindowDidLoad()
        {
            base.WindowDidLoad();
            // Runs after the base has loaded the window, so the version check gets a live window
            // to attach to.
            Utilities.CheckOsVersion(base.Window);                        
        }
	}
}
