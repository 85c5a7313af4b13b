/*
 * Edits the UserSchedule7 deduction values of the current tax engine in a sheet dialog.
 * AwakeFromNib calls Init, which copies the stored values into text fields, sums the current-year
 * UserT10 amounts into _parValue and then hooks each numeric field's Changed event to
 * ComputeClaim, which keeps the claim field within both the contributions and the limit. ShowModal
 * attaches the window as a sheet and blocks until CancelClick or OkClick stops the modal loop,
 * returning whether OK was accepted. OkClick writes the fields back through CommitChanges, and two
 * buttons fill contribution fields from EditAmountList totals.
 */
using System;
using ZenleRex.TaxEngine;
using System.Data;
using MonoMac.AppKit;
using MonoMac.Foundation;

namespace ElbeNor
{
	/// <summary>
	/// Exported to Objective-C as RRSPWindow, the same name the parameterless constructor passes as
	/// the nib to load.
	/// </summary>
	[Register("RRSPWindow")]
	public class RRSPWindow : MonoMac.AppKit.NSWindowController
	{
		#region Constructors
		// Called when created from unmanaged code
		public RRSPWindow (IntPtr handle) : base (handle)
		{
		}
		
		// Called when created directly from a XIB file
		public RRSPWindow () : base ("RRSPWindow")
		{
		}
		#endregion

		/// <summary>
		/// Indicates whether the parent TaxEngine values should be 
		/// set to the newly entered values by this dialog or not
		/// </summary>
		private bool _dialogResult = false;
		private bool _suspendTextChangeEvent = false;			// used to prevent unnecessary events from firing
		/// <summary>
		/// Read only by ComputeClaim; the warning check in CommitChanges builds its limit without
		/// it.
		/// </summary>
		private double _parValue = 0.0;
		
		/// <summary>
		/// Fetched anew on each access, so reads and writes go to whatever
		/// TaxApplication.CurrentEngineManager holds at that moment.
		/// </summary>
		private TaxEngineManager taxEngine {
			get { return TaxApplication.CurrentEngineManager; }
		}
		
		/// <summary>
		/// Outlets are connected by the time AwakeFromNib runs, which Init needs because it reads
		/// and writes them.
		/// </summary>
		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();
			
			// init controls
			this.Init ();
		}
		
		/// <summary>
		/// BeginSheet attaches the window to NewParent, then RunModalForWindow blocks until
		/// CancelClick or OkClick calls StopModal, so _dialogResult is read only after one of them
		/// has set it.
		/// </summary>
		public bool ShowModal(NSWindow NewParent)
		{
			MonoMac.AppKit.NSApplication.SharedApplication.BeginSheet(this.Window, NewParent);
			MonoMac.AppKit.NSApplication.SharedApplication.RunModalForWindow(this.Window);
			return _dialogResult;
		}

		[Action ("CancelClick:")]
		void CancelClick (NSObject sender)
		{
			// StopModal lets ShowModal return false once the loop unwinds; EndSheet and OrderOut
			// then detach and hide the sheet.
			_dialogResult = false;
			MonoMac.AppKit.NSApplication.SharedApplication.StopModal();
			MonoMac.AppKit.NSApplication.SharedApplication.EndSheet(this.Window);
			this.Window.OrderOut(sender);
	    }
		
		[Action ("OkClick:")]
		void OkClick (NSObject sender)
		{
			this._dialogResult = true;
			// A warning answered with Cancel keeps the sheet open (the values are written already).
			if (!this.CommitChanges())
				return;
			MonoMac.AppKit.NSApplication.SharedApplication.StopModal();
			MonoMac.AppKit.NSApplication.SharedApplication.EndSheet(this.Window);
			this.Window.OrderOut(sender);
		}
		
		[Action("JaToMrContrib:")]
		void JaToMrContrib(NSObject sender)
		{
			// EditAmountList supplies a list total that replaces the field's text; ComputeClaim
			// gets null, so the new text is not checked for parseability before recalculating.
			var dlg = new EditAmountList("RRSP2Details", true);	// custom Window Controller subclass
			dlg.Window.Title = this._jaToMrContrBnt.Title.Replace("...", String.Empty);	// same button title minus "..."
			if (dlg.ShowModal(this.Window) == true) {
				this._rrspContJA_MR.StringValue = AdditionInfo.AmountToString(dlg.Total);
				this.ComputeClaim(null);
			}
		}
		[Action("MrToDecContrib:")]
		void MrToDecContrib(NSObject sender)
		{
			// Same flow as JaToMrContrib, but with the RRSP1Details list and the _rrspContMR_DE
			// field.
			var dlg = new EditAmountList("RRSP1Details", true);	// custom Window Controller subclass
			dlg.Window.Title = this._mrToDecContrBnt.Title.Replace("...", String.Empty);	// same button title minus "..."
			if (dlg.ShowModal(this.Window) == true) {
				this._rrspContMR_DE.StringValue = AdditionInfo.AmountToString(dlg.Total);
				this.ComputeClaim(null);
			}
		}
		[Action("MaxRRSPCheck:")]
		void MaxRRSPCheck(NSObject sender)
		{
			// Turning maximize off makes ComputeClaim treat the claim field's current text as the
			// requested amount; turning it on replaces it with the smaller of contributions and
			// limit.
			this.ComputeClaim(null);
		}
		/// <summary>
		/// Writes each field into UserSchedule7, storing 0.0 for any field that is empty or that
		/// double.TryParse rejects (e.g. "abc" stores 0.0), and returns false only when the
		/// no-limit warning below is answered with Cancel.
		/// </summary>
		public bool CommitChanges()
		{
			try {
				double amount = 0.0;
				if (double.TryParse(this._rrspLimit.StringValue, out amount) == true) {
				    taxEngine.SetData("UserSchedule7", "Limit", 0, amount);					
				}
				else {
				    taxEngine.SetData("UserSchedule7", "Limit", 0, 0.0);
				}
				
				if (double.TryParse(this._rrspAvailUnused.StringValue, out amount) == true) {
				    taxEngine.SetData("UserSchedule7", "Line1", 0, amount);
				}
				else {
				    taxEngine.SetData("UserSchedule7", "Line1", 0, 0.0);
				}
				
				if (double.TryParse(this._rrspClaim.StringValue, out amount) == true) {
				    taxEngine.SetData("UserSchedule7", "Line10", 0, amount);
				}
				else {
				    taxEngine.SetData("UserSchedule7", "Line10", 0, 0.0);
				}
				
				if (double.TryParse(this._hbpMinRepayment.StringValue, out amount) == true) {
				    taxEngine.SetData("UserSchedule7", "HBPmin", 0, amount);
				}
				else {
				    taxEngine.SetData("UserSchedule7", "HBPmin", 0, 0.0);
				}
				
				if (double.TryParse(this._lppMinRepayment.StringValue, out amount) == true) {
				    taxEngine.SetData("UserSchedule7", "LLPmin", 0, amount);
				}
				else {
				    taxEngine.SetData("UserSchedule7", "LLPmin", 0, 0.0);
				}

				// Transfers go through AdditionInfo.ConvertToDouble instead of TryParse, unlike
				// the fields above.
				taxEngine.SetData("UserSchedule7", "Line11", 0, AdditionInfo.ConvertToDouble(this._rrspTransfers.StringValue)); // ..eg "50.68"
				
				// desRepayments sums only the designated repayments that parse, for the comparison
				// in the warning check.
				double desRepayments = 0.0;
				if (double.TryParse(this._hbpDesRepayment.StringValue, out amount) == true) {
				    taxEngine.SetData("UserSchedule7", "Line6", amount);
					desRepayments += amount;
				}
				else {
				    taxEngine.SetData("UserSchedule7", "Line6", 0.0);
				}
				
				if (double.TryParse(this._lppDesRepayment.StringValue, out amount) == true) {
				    taxEngine.SetData("UserSchedule7", "Line7", amount);
					desRepayments += amount;
				}
				else {
				    taxEngine.SetData("UserSchedule7", "Line7", 0.0);
				}
				
				if (this._rrspMaximizeCheck.State == NSCellStateValue.On) {
				    taxEngine.SetData("UserSchedule7", "MaxIt", 0, "Yes");
				}
				else {
				    taxEngine.SetData("UserSchedule7", "MaxIt", 0, "No");
				}

				// Reparsed for the warning; limit here is the limit field alone, without
				// _parValue, unlike in ComputeClaim.
				double limit = 0.0;
				double transfers = AdditionInfo.ConvertToDouble(this._rrspTransfers.StringValue);
				double availUnusedContr = 0.0, rrspContMR_DE = 0.0, rrspContJA_MR = 0.0;
				
				if (this._rrspLimit.StringValue.Length > 0) double.TryParse(this._rrspLimit.StringValue, out limit);
				if (this._rrspAvailUnused.StringValue.Length > 0) double.TryParse(this._rrspAvailUnused.StringValue, out availUnusedContr);
				if (this._rrspContMR_DE.StringValue.Length > 0) double.TryParse(this._rrspContMR_DE.StringValue, out rrspContMR_DE);
				if (this._rrspContJA_MR.StringValue.Length > 0) double.TryParse(this._rrspContJA_MR.StringValue, out rrspContJA_MR);
				double contributions = availUnusedContr + rrspContMR_DE + rrspContJA_MR;
				
				// warn when there is no deduction limit but contributions other than repayments were entered
				if (limit + transfers == 0 && contributions > 0 && (int)contributions != (int)desRepayments)
				{			
			        // The check compares integer parts: with limit and transfers empty,
			        // contributions 1500.00 and repayments 1500.75 both truncate to 1500, so no
			        // message; with repayments 0 the message shows, and OK returns true while
			        // Cancel returns false.
			        return (Utilities.ShowMessage(Window, TaxEngineNLS.ErrorMessage(MSGID.UNEXPECTED), "StudioTax " + TaxEngineManager.TAX_YEARST,
			            MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK);
				}
				
				return true;
			}
			finally {
			}
		}
		
		/// <summary>
		/// Initialize important calculated fields
		/// </summary>
		public void Init()
		{
			// An empty MaxIt counts as "Yes"; any other value than "Yes" turns the checkbox off.
			string maximizeIt = this.taxEngine.GetString("UserSchedule7", "MaxIt");
			if (maximizeIt.Length == 0 || maximizeIt.Equals("Yes")) 
			{
				// default is maximize deduction
				this._rrspMaximizeCheck.State = NSCellStateValue.On;
			}
			else {
				// no need to maximize
				this._rrspMaximizeCheck.State = NSCellStateValue.Off;
			}
			// Fields are filled before the Changed handlers below are attached, so loading them
			// runs no per-field ComputeClaim.
			this._rrspAvailUnused.StringValue		= AdditionInfo.AmountToString(this.taxEngine.GetValue("UserSchedule7", "Line1"));
			this._rrspContMR_DE.StringValue		= AdditionInfo.AmountToString(this.taxEngine.GetValue("UserSchedule7", "Line2"));
			this._rrspContJA_MR.StringValue		= AdditionInfo.AmountToString(this.taxEngine.GetValue("UserSchedule7", "Line3"));
			this._rrspLimit.StringValue			= AdditionInfo.AmountToString(this.taxEngine.GetValue("UserSchedule7", "Limit"));
			this._rrspClaim.StringValue			= AdditionInfo.AmountToString(this.taxEngine.GetValue("UserSchedule7", "Line10"));
			this._hbpDesRepayment.StringValue	= AdditionInfo.AmountToString(this.taxEngine.GetValue("UserSchedule7", "Line6"));
			this._lppDesRepayment.StringValue	= AdditionInfo.AmountToString(this.taxEngine.GetValue("UserSchedule7", "Line7"));
			this._hbpMinRepayment.StringValue	= AdditionInfo.AmountToString(this.taxEngine.GetValue("UserSchedule7", "HBPmin"));
			this._lppMinRepayment.StringValue	= AdditionInfo.AmountToString(this.taxEngine.GetValue("UserSchedule7", "LLPmin"));
			this._rrspTransfers.StringValue		= AdditionInfo.AmountToString(this.taxEngine.GetValue("UserSchedule7", "Line11"));
							
			// Taken once per opening of the dialog, and added to the limit in every ComputeClaim.
			_parValue = this.GetPAR();
			// Runs after _parValue is set so the first claim includes it; with maximize on, this
			// replaces the stored Line10 value just shown, and with it off that value is capped.
			this.ComputeClaim(null);

			//
			// Wire-up Change Event Handlers
			//

			this._rrspLimit.Changed += delegate {
				// Each handler passes its own field so ComputeClaim can clear text that does not
				// parse before recalculating.
				this.ComputeClaim(this._rrspLimit);
			};

			this._rrspAvailUnused.Changed += delegate {
				this.ComputeClaim(this._rrspAvailUnused);
			};

			this._rrspContMR_DE.Changed += delegate {
				this.ComputeClaim(this._rrspContMR_DE);
			};

			this._rrspContJA_MR.Changed += delegate {
				this.ComputeClaim(this._rrspContJA_MR);
			};

			this._rrspTransfers.Changed += delegate {
				this.ComputeClaim(this._rrspTransfers);
			};

			this._hbpDesRepayment.Changed += delegate {
				this.ComputeClaim(this._hbpDesRepayment);
			};

			this._hbpMinRepayment.Changed += delegate {
				this.ComputeClaim(this._hbpMinRepayment);
			};

			this._lppDesRepayment.Changed += delegate {
				this.ComputeClaim(this._lppDesRepayment);
			};

			this._lppMinRepayment.Changed += delegate {
				this.ComputeClaim(this._lppMinRepayment);
			};
		}
		
		/// <summary>
		/// Sets the claim field to the smaller of the limit (limit field plus _parValue) and the
		/// net contributions, which are the unused, MR_DE and JA_MR amounts minus both designated
		/// repayments and transfers, floored at 0; with maximize off, the claim field's own value
		/// is a further bound. Example: limit 5000, _parValue 1000, contributions 3000+2000,
		/// repayments 500, maximize on gives 4500; with contributions 8000 it gives 6000.
		/// </summary>
		private void ComputeClaim(NSTextField txt)
		{
			try {				
				// A non-null txt is the field just edited; non-empty text that double.TryParse
				// rejects is cleared before the totals are read.
				if (txt != null)
				{
					if (txt.StringValue.Length > 0)
					{
						double amount = 0.0;
						
						if (double.TryParse(txt.StringValue, out amount) == false)
							txt.StringValue = string.Empty;
					}
				}
				this._suspendTextChangeEvent = true;
				double limit = 0.0;
				double availUnusedContr = 0.0;
				double rrspContMR_DE = 0.0;
				double rrspContJA_MR = 0.0;
				double hbpMinRepayment = 0.0;
				double lppMinRepayment = 0.0;
				double transfers = 0.0;
			
			
				if (this._rrspLimit.StringValue.Length > 0) limit = AdditionInfo.ConvertToDouble(this._rrspLimit.StringValue);
				// _parValue is added even when the limit field is empty.
				limit += this._parValue;
				if (this._rrspAvailUnused.StringValue.Length > 0) availUnusedContr = AdditionInfo.ConvertToDouble(this._rrspAvailUnused.StringValue);
				if (this._rrspContMR_DE.StringValue.Length > 0) rrspContMR_DE = AdditionInfo.ConvertToDouble(this._rrspContMR_DE.StringValue);
				if (this._rrspContJA_MR.StringValue.Length > 0) rrspContJA_MR = AdditionInfo.ConvertToDouble(this._rrspContJA_MR.StringValue);
				// These two read _hbpDesRepayment and _lppDesRepayment; the minimum-repayment
				// fields do not enter the calculation.
				hbpMinRepayment = AdditionInfo.ConvertToDouble(this._hbpDesRepayment.StringValue);
				lppMinRepayment = AdditionInfo.ConvertToDouble(this._lppDesRepayment.StringValue);
				transfers = AdditionInfo.ConvertToDouble(this._rrspTransfers);
				// A limit of 0 or less sets the claim to "0.0" whatever the contributions are.
				if (limit > 0.0)
				{
					double contributions = availUnusedContr + rrspContMR_DE + rrspContJA_MR - hbpMinRepayment - lppMinRepayment - transfers;
					if (contributions < 0) contributions = 0.0;
					
					double canClaim = contributions;
					double claim = 0.0;
					// With maximize off, the claim field's current value (0 if empty) is the
					// requested amount, capped at contributions; e.g. requested 3000 with
					// contributions 2500 gives 2500.
					if (this._rrspMaximizeCheck.State == NSCellStateValue.Off)
					{
						canClaim = (this._rrspClaim.StringValue.Length > 0) ? AdditionInfo.ConvertToDouble(this._rrspClaim.StringValue) : 0.0;
						// not maximize - then claim canClaim if return amount is greater than CanClaim
						if (contributions < canClaim) canClaim = contributions;
						claim = canClaim;
					}
					//
					// If the return amount is greater than what you can claim
					// and you want to maximize, set the return amount to what you can claim
					//
					if (limit > canClaim)
					{
						// When the limit exceeds canClaim, maximize on takes canClaim, which is
						// the full contributions, while maximize off keeps the requested amount
						// already in claim.
						if (this._rrspMaximizeCheck.State == NSCellStateValue.On)
						{
							claim = canClaim;
						}
					}
					else {
						// A limit at or below canClaim caps the claim at the limit in both modes.
						claim = limit;
					}
					//
					// Set the claim amount
					//
					this._rrspClaim.StringValue = AdditionInfo.AmountToString(claim);
				}
				else {
					this._rrspClaim.StringValue = "0.0";
				}
			}
			finally {
				this._suspendTextChangeEvent = false;
			}
		}
		
		/// <summary>
		/// Sums the Line2 amounts of UserT10 rows whose Line1 text equals
		/// TaxEngineManager.TAX_YEARST; a missing table gives 0. Example: two matching rows of 300
		/// and 200 plus a row with another Line1 give 500.
		/// </summary>
		private double GetPAR()
		{
			double total = 0.0;
			DataTable table = taxEngine.FindTable("UserT10");
			if( null == table)
				return 0.0;
		    for( int ndx = 0; ndx < table.Rows.Count; ++ndx )
		    {
		        try
				{
		            // Rows with a null Line1 or Line2 are skipped before any conversion is tried.
		            if( !table.Rows[ndx].IsNull( table.Columns["Line1"]) && table.Rows[ndx]["Line1"].ToString().Equals(TaxEngineManager.TAX_YEARST) &&
			            !table.Rows[ndx].IsNull(table.Columns["Line2"]))
		            {
			            total += Convert.ToDouble( table.Rows[ndx]["Line2"]);
		            }
		        }
		        // skip rows whose values can't be read or converted
		        catch (Exception) { }
		    }
			return total;
		}
		
		/// <summary>
		/// Outlets are assigned from the XIB when the window loads; Init, ComputeClaim and
		/// CommitChanges read the text fields and checkbox directly, and the two buttons supply
		/// only their titles.
		/// </summary>
		[Outlet]
		MonoMac.AppKit.NSTextField _hbpDesRepayment { get; set; }
		[Outlet]
		MonoMac.AppKit.NSTextField _hbpMinRepayment { get; set; }
		[Outlet]
		MonoMac.AppKit.NSButton _jaToMrContrBnt { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTextField _lppDesRepayment { get; set; }
		[Outlet]
		MonoMac.AppKit.NSTextField _lppMinRepayment { get; set; }
		[Outlet]
		MonoMac.AppKit.NSButton _mrToDecContrBnt { get; set; }
		[Outlet]
		MonoMac.AppKit.NSTextField _rrspAvailUnused { get; set; }
		[Outlet]
		MonoMac.AppKit.NSTextField _rrspClaim { get; set; }
		[Outlet]
		MonoMac.AppKit.NSTextField _rrspContJA_MR { get; set; }
		[Outlet]
		MonoMac.AppKit.NSTextField _rrspContMR_DE { get; set; }
		[Outlet]
		MonoMac.AppKit.NSTextField _rrspLimit { get; set; }
		[Outlet]
		MonoMac.AppKit.NSButton _rrspMaximizeCheck { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTextField _rrspTransfers { get; set; }
		
		/// <summary>
		/// Disposes each connected outlet and sets it to null; outlets that are already null are
		/// skipped.
		/// </summary>
		void ReleaseDesignerOutlets ()
		{			
			if (_rrspLimit != null) {
				_rrspLimit.Dispose ();
				_rrspLimit = null;
			}

			if (_rrspAvailUnused != null) {
				_rrspAvailUnused.Dispose ();
				_rrspAvailUnused = null;
			}

			if (_rrspContMR_DE != null) {
				_rrspContMR_DE.Dispose ();
				_rrspContMR_DE = null;
			}

			if (_rrspContJA_MR != null) {
				_rrspContJA_MR.Dispose ();
				_rrspContJA_MR = null;
			}

			if (_rrspClaim != null) {
				_rrspClaim.Dispose ();
				_rrspClaim = null;
			}

			if (_rrspTransfers != null) {
				_rrspTransfers.Dispose ();
				_rrspTransfers = null;
			}

			if (_hbpDesRepayment != null) {
				_hbpDesRepayment.Dispose ();
				_hbpDesRepayment = null;
			}

			if (_hbpMinRepayment != null) {
				_hbpMinRepayment.Dispose ();
				_hbpMinRepayment = null;
			}

			if (_lppDesRepayment != null) {
				_lppDesRepayment.Dispose ();
				_lppDesRepayment = null;
			}

			if (_lppMinRepayment != null) {
				_lppMinRepayment.Dispose ();
				_lppMinRepayment = null;
			}

			if (_rrspMaximizeCheck != null) {
				_rrspMaximizeCheck.Dispose ();
				_rrspMaximizeCheck = null;
			}

			if (_mrToDecContrBnt != null) {
				_mrToDecContrBnt.Dispose ();
				_mrToDecContrBnt = null;
			}

			if (_jaToMrContrBnt != null) {
				_jaToMrContrBnt.Dispose ();
				_jaToMrContrBnt = null;
			}
		}
	}
}
