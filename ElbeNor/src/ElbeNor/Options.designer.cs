using System;
using System.Linq;
using MonoMac.Foundation;
using MonoMac.AppKit;
using ZenleRex.TaxEngine;

namespace ElbeNor
{
	[Register ("Options")]
	public class Options : MonoMac.AppKit.NSWindowController
	{
		#region Constructors

		// Called when created from unmanaged code
		public Options (IntPtr handle) : base (handle)
		{
		}
		
		// Call to load from the XIB/NIB file
		public Options () : base ("Options")
		{

		}
		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();
			Init ();
           
		}
		#endregion
		public void ShowModal (NSWindow NewParent)
		{			
			NSApplication.SharedApplication.BeginSheet(this.Window, NewParent);
			NSApplication.SharedApplication.RunModalForWindow(this.Window);    
		}
		private void Init ()
		{
			_enableFormsRefresh.State = NSCellStateValue.Off;
			String str = ApplicationStorage.GetProperty ("FormsRefresh");
			if (!String.IsNullOrEmpty (str)) {
				int value = 2;
				Int32.TryParse (str, out value);
				_enableFormsRefresh.State = (value == 5)?NSCellStateValue.On:NSCellStateValue.Off;
			}
		}
		
		[Action ("CloseBnt:")]
		void CloseBnt (NSObject sender)
		{
			if (_enableFormsRefresh.State == NSCellStateValue.On)
				ApplicationStorage.SetProperty ("FormsRefresh", "5");
			else
				ApplicationStorage.SetProperty ("FormsRefresh", "2");
			NSApplication.SharedApplication.StopModal ();
			NSApplication.SharedApplication.EndSheet (this.Window);
			Window.OrderOut (sender);
			
		}

		[Outlet]
		NSButton _enableFormsRefresh { get; set; }

		void ReleaseDesignerOutlets ()
		{
			if (_enableFormsRefresh != null) {
				_enableFormsRefresh.Dispose ();
				_enableFormsRefresh = null;
			}
		}
	}
}
