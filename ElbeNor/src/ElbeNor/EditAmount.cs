/*
 * Edits one description-and-amount entry in a sheet. ShowModal fills the two text fields from an
 * optional dictionary, attaches the window as a sheet and blocks in a modal loop. OkClick or
 * CancelClick stop that loop and hide the sheet, and ShowModal then returns the field dictionary.
 * OK replaces that dictionary only when the amount parses; otherwise the starting copy, or null,
 * comes back.
 */
using System;
using MonoMac.Foundation;
using MonoMac.AppKit;
using System.Collections.Generic;

namespace ElbeNor
{
	[Register ("EditAmount")]
	public partial class EditAmount : MonoMac.AppKit.NSWindowController
	{
		#region Constructors
		// Called when created from unmanaged code
		public EditAmount (IntPtr handle) : base (handle)
		{
		}
		#endregion


		/// <summary>
		/// Result handed back by ShowModal: a new dictionary made from the starting values, null
		/// when there were none, or the dictionary OkClick builds. The caller's startingValues
		/// object is not written to.
		/// </summary>
		private NSMutableDictionary savedFields;

		/// <summary>
		/// Set on every close: false on Cancel and on OK with an empty or unparseable amount, true
		/// only after OkClick stored a parsed amount.
		/// </summary>
		public bool DialogResult {
			get;
			set;
		}

		/// <summary>
		/// Shows the window as a sheet on NewParent and blocks in a modal loop until OK or Cancel
		/// stops it. Returns the dictionary built on OK or the copy of startingValues; DialogResult
		/// is true only when OK had an amount that parses.
		/// </summary>
		public NSMutableDictionary ShowModal(NSDictionary startingValues, NSWindow NewParent)
		{
			NSApplication.SharedApplication.BeginSheet(this.Window, NewParent);
			// Expects both the DESC and AMOUNT keys to be present; each value's ToString becomes
			// the field text.
			if (startingValues != null) {
				savedFields = NSMutableDictionary.FromDictionary (startingValues);
				_descField.StringValue = startingValues [DetailedAmountViewController.DESC]
					.ToString ();
				_amountField.StringValue = startingValues [DetailedAmountViewController.AMOUNT]
					.ToString ();
			} else {
				savedFields = null;
				_descField.StringValue = string.Empty;
				_amountField.StringValue = string.Empty;
			}
			// RunModalForWindow returns only after OkClick or CancelClick calls StopModal, so
			// savedFields is read after the user's choice.
			NSApplication.SharedApplication.RunModalForWindow (this.Window);
			return savedFields;
		}

		#region Constructors
		// Call to load from the XIB/NIB file
		public EditAmount () : base ("EditAmount")
		{}
		#endregion

		/// <summary>
		/// Leaves savedFields as ShowModal set it, so Cancel returns the starting copy or null.
		/// StopModal ends the loop in ShowModal, EndSheet detaches the sheet from its parent, and
		/// OrderOut hides the window.
		/// </summary>
		partial void CancelClick (NSObject sender) {
			DialogResult = false;
			NSApplication.SharedApplication.StopModal();
			NSApplication.SharedApplication.EndSheet(this.Window);
			this.Window.OrderOut(sender);
		}

		partial void OkClick (NSObject sender) {
			// Reset first so that an OK whose amount fails to parse reports false while the sheet
			// still closes.
			DialogResult = false;
			double testResult = 0;
			if (!string.IsNullOrEmpty (_amountField.StringValue)
				&& Double.TryParse (_amountField.StringValue.Trim ().Replace (",", string.Empty).Replace (" ", string.Empty), out testResult)) {
				DialogResult = true;
				List<NSString> listOfObjs = new List<NSString> ();
				listOfObjs.Add (new NSString (_descField.StringValue));
				// #.## keeps at most two decimals and no trailing zeros: 1234.5 gives "1234.5",
				// 2.456 gives "2.46", and 0 gives an empty string because # digits are optional.
				listOfObjs.Add (new NSString (string.Format ("{0:#.##}", testResult)));
				// Values pair with DetailedAmountViewController.Keys by position, description
				// first and then amount, so the order of Keys decides which key each value gets.
				savedFields = NSMutableDictionary.FromObjectsAndKeys (listOfObjs.ToArray (), DetailedAmountViewController.Keys.ToArray ());
			}
			NSApplication.SharedApplication.StopModal ();
			NSApplication.SharedApplication.EndSheet (this.Window);
			this.Window.OrderOut (sender);
		}

		#region Outlets
		[Action ("CancelClick:")]
		partial void CancelClick (MonoMac.Foundation.NSObject sender);

		[Action ("OkClick:")]
		partial void OkClick (MonoMac.Foundation.NSObject sender);

		[Outlet]
		MonoMac.AppKit.NSTextField _amountField { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTextField _amountLabel { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTextField _amountLine { get; set; }

		[Outlet]
		MonoMac.AppKit.NSButton _cancelBnt { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTextField _descField { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTextField _descLabel { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTextField _descLbl { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTextField _descLine { get; set; }

		[Outlet]
		MonoMac.AppKit.NSButton _okBnt { get; set; }

		/// <summary>
		/// Disposes each outlet that is set and nulls it, so a second call skips it.
		/// </summary>
		private void ReleaseDesignerOutlets ()
		{
			if (_amountField != null) {
				_amountField.Dispose ();
				_amountField = null;
			}
			if (_cancelBnt != null) {
				_cancelBnt.Dispose ();
				_cancelBnt = null;
			}
			if (_descField != null) {
				_descField.Dispose ();
				_descField = null;
			}
			if (_descLbl != null) {
				_descLbl.Dispose ();
				_descLbl = null;
			}
			if (_okBnt != null) {
				_okBnt.Dispose ();
				_okBnt = null;
			}
			if (_descLine != null) {
				_descLine.Dispose ();
				_descLine = null;
			}
			if (_amountLine != null) {
				_amountLine.Dispose ();
				_amountLine = null;
			}
			if (_descLabel != null) {
				_descLabel.Dispose ();
				_descLabel = null;
			}
			if (_amountLabel != null) {
				_amountLabel.Dispose ();
				_amountLabel = null;
			}
		}
		#endregion
	}
}
