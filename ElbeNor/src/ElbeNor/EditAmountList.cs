/*
 * Hosts a DetailedAmountViewController for one named table inside a sheet. Loading the nib creates
 * the detail view and places it in the content view. ShowModal blocks until OK or Cancel stops the
 * modal loop and returns whether OK was pressed. Edits reach the detail controller's Commit either
 * at OK, when the constructor asked for that, or later through Commit. Total reads the detail's
 * figure.
 */
using System;
using System.Linq;

using MonoMac.Foundation;
using MonoMac.AppKit;
using ZenleRex.TaxEngine;
using ZenleRex;
namespace ElbeNor
{
	[Register ("EditAmountList")]
	public partial class EditAmountList : MonoMac.AppKit.NSWindowController
	{
		#region Constructors
		/// <summary>
		/// True after OK, false after Cancel; both ShowModal and Commit read it.
		/// </summary>
		private bool _dialogReturn;
		/// <summary>
		/// Table name passed to the detail controller when the nib loads.
		/// </summary>
		private string _tableName;
		/// <summary>
		/// When true, OK commits at once; otherwise the caller decides through Commit.
		/// </summary>
		private bool _commitOnOk;
		DetailedAmountViewController detail;
		// Called when created from unmanaged code
		public EditAmountList (IntPtr handle) : base (handle)
		{

		}
		public EditAmountList (string tabName, bool commit) : base ("EditAmountList")
		{
			_tableName = tabName;
			_commitOnOk = commit;
		}
		#endregion

	    /// <summary>
	    /// Runs after the nib is loaded, so _tableName must already be set by the string
	    /// constructor. The detail view is placed at origin (0, 30) in the content view.
	    /// </summary>
	    public override void AwakeFromNib()
	    {
		    base.AwakeFromNib ();
			detail = new DetailedAmountViewController (_tableName,this.Window);
			detail.View.SetFrameOrigin (new System.Drawing.PointF (0, 30));
			_contentView.AddSubview (detail.View);
	
	    }
	    /// <summary>
	    /// BeginSheet attaches the window to NewParent; RunModalForWindow blocks until OKClick or
	    /// CancelClick calls StopModal.
	    /// </summary>
	    public bool ShowModal(NSWindow NewParent)
		{
	        NSApplication.SharedApplication.BeginSheet (this.Window, NewParent);
			NSApplication.SharedApplication.RunModalForWindow (this.Window);
			return _dialogReturn; 
		}


		/// <summary>
		/// Commits before closing only when the constructor asked for it.
		/// </summary>
		partial void OKClick (NSObject sender) {
			_dialogReturn = true;
			if (_commitOnOk) {
				detail.Commit ();
			}
			NSApplication.SharedApplication.StopModal ();
			NSApplication.SharedApplication.EndSheet (this.Window);
			this.Window.OrderOut (sender);
		}

		partial void CancelClick (NSObject sender) {
			_dialogReturn = false;
			NSApplication.SharedApplication.StopModal ();
			NSApplication.SharedApplication.EndSheet (this.Window);
			this.Window.OrderOut (sender);
		}
		/// <summary>
		/// Commits only when the last close was through OK; after Cancel it does nothing.
		/// </summary>
		public void Commit()
		{
			if (_dialogReturn) {
				detail.Commit ();
			}
		}
		/// <summary>
		/// Reads the detail controller's total as it is now, whether committed or not.
		/// </summary>
		public double Total
		{
			get {
				return detail.Total;
			}
		}

		#region Outlets
		[Action ("OKClick:")]
		partial void OKClick (MonoMac.Foundation.NSObject sender);

		[Action ("CancelClick:")]
		partial void CancelClick (MonoMac.Foundation.NSObject sender);

		[Outlet]
		MonoMac.AppKit.NSButton _cancelBnt { get; set; }

		[Outlet]
		MonoMac.AppKit.NSView _contentView { get; set; }

		[Outlet]
		MonoMac.AppKit.NSButton _okBnt { get; set; }

		private void ReleaseDesignerOutlets ()
		{
			if (_cancelBnt != null) {
				_cancelBnt.Dispose ();
				_cancelBnt = null;
			}
			if (_okBnt != null) {
				_okBnt.Dispose ();
				_okBnt = null;
			}
			if (_contentView != null) {
				_contentView.Dispose ();
				_contentView = null;
			}
		}
		#endregion
	}
}
