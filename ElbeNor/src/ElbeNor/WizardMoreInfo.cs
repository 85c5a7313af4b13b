/*
 * Moves the departure date, entry date, world-income amounts, date of death and bankruptcy details
 * between this wizard page's controls and the current tax engine's UserInfo and UserIncome rows.
 * PageEnter reads the engine into the outlets, and PageLeave writes them back in the same storage
 * formats: MMdd for departure and entry, yyyyMMdd for the other dates. The outlets must be
 * connected before PageEnter runs, because it uses them directly. SetEnableNext decides, through
 * the EnableNext and EnableFinish events, whether the host may move on; PageEnter and the check
 * and validation actions call it again after every relevant change.
 */
using System;
using System.Data;

using MonoMac.Foundation;
using MonoMac.AppKit;
using ZenleRex.TaxEngine;

using System.Drawing;

namespace ElbeNor
{
	/// <summary>
	/// The Wizard page to record any extra information.
	/// </summary>
	public partial class WizardMoreInfo : NSViewController, WizardPageInterface
	{
		#region Private Members
		private bool _isNewReturn = false;
		private bool _processingSpouseReturn = false;

		#endregion

		#region Readonly Fields
		/// <summary>
		/// Looked up again on each access, so every read and write goes to whichever engine manager
		/// is current at that moment.
		/// </summary>
		private TaxEngineManager taxEngine
		{
			get
			{
				return TaxApplication.CurrentEngineManager;
			}
		}
		#endregion

		#region Delegates event Handlers
		/// <summary>
		/// SetEnableNext raises this event and EnableFinish to enable or disable the host's Next
		/// and Finish buttons.
		/// </summary>
		public event ProcessEnableNext EnableNext;
		public event ProcessEnableFinish EnableFinish;
		public event ProcessRequireRefresh RequireRefresh;
		public event ProcessReportError ReportError;
		public event ProcessReportError1 ReportError1;
		#endregion

		/// <summary>
		/// Used when the controller is created from a native object, as when the nib is loaded.
		/// </summary>
		public WizardMoreInfo(IntPtr handle) : base(handle)
		{

		}
		/// <summary>
		/// Loads the interface from the nib named WizardMoreInfo.
		/// </summary>
		public WizardMoreInfo () : base("WizardMoreInfo", null)
		{
		    
		}

		#region Properties

		/// <summary>
		/// Set if return is new or existing, to add designated slips and forms
		/// </summary>
		public bool IsNewReturn
		{
			set { _isNewReturn = value; }
		}

		/// <summary>
		/// If process spouse return
		/// </summary>
		public bool ProcessingSpouseReturn
		{
			set { _processingSpouseReturn = value; }
		}

		/// <summary>
		/// The Page Title
		/// </summary>
		public string SubTitle
		{
			get { return "Additional Information"; }
		}
		#endregion

		#region WizardPageInterface implementation

		/// <summary>
		/// Invoked when this Wizard Page is entered
		/// </summary>
		public void PageEnter()
		{
			// The spouse income box is shown only for a married filer.
			_spouseIncBox.Hidden = !WizardController.IsMarried;
			if (_spouseIncBox.Hidden) {
				// The deceased box moves up to the hidden spouse box's vertical position, so no
				// empty gap is left.
				_deceasedBox.SetFrameOrigin(new PointF(_deceasedBox.Frame.X,
				                                       _spouseIncBox.Frame.Y));
				_spouseIncBox.SetFrameOrigin(new PointF(_spouseIncBox.Frame.X,
				                                       _spouseIncBox.Frame.Y));
			}
			// The departure date is stored as four characters, month then day, and placed in
			// TAX_YEAR; "0715" gives 15 July. Any other length, such as an empty value, unchecks
			// the box and disables the picker.
			string dd = taxEngine.GetData("UserInfo", "DepartureDate").ToString ();
			if (dd.Length == 4) {
				int m = Convert.ToInt32 (dd.Substring (0, 2));
				int d = Convert.ToInt32 (dd.Substring (2, 2));
				_departureDateCheck.State = NSCellStateValue.On;
				_departureDate.DateValue =
				                    (NSDate)new DateTime (TaxEngineManager.TAX_YEAR,
				                                          m,d);
			} else {
				_departureDateCheck.State = NSCellStateValue.Off;
				_departureDate.Enabled = false;
			}
			// The entry date uses the same MMdd form. Only when it is present are the L5292 and
			// L5293 amounts loaded, plus L5267 and L5263 for a married filer.
			dd = taxEngine.GetData ("UserInfo", "EntryDate").ToString ();
			if (dd.Length == 4) {
				int m = Convert.ToInt32 (dd.Substring (0, 2));
				int d = Convert.ToInt32 (dd.Substring (2, 2));
				_entryDateCheck.State = NSCellStateValue.On;
				_entryDate.DateValue =
				    (NSDate)new DateTime (TaxEngineManager.TAX_YEAR,
				                          m,d);
				_L5292.StringValue =
				    String.Format ("{0:#.##}",
				                           taxEngine.GetData ("UserIncome",
				                            "L5292").ToString ());
				_L5293.StringValue =
				    String.Format ("{0:#.##}",
				                           taxEngine.GetData ("UserIncome",
				                            "L5293").ToString ());
				if (WizardController.IsMarried) {
					_spouseIncBox.Hidden = false;
					_L5267.StringValue =
				        String.Format ("{0:#.##}",
				                           taxEngine.GetData ("UserIncome",
				                            "L5267").ToString ());
					_L5263.StringValue =
				        String.Format ("{0:#.##}",
				                           taxEngine.GetData ("UserIncome",
				                            "L5263").ToString ());
				}
			} else {
				_entryDateCheck.State = NSCellStateValue.Off;
				_entryDate.Enabled = false;
			}
			// The date of death, and the end of the pre-bankruptcy period with the income after it,
			// are kept in UserInfo as yyyyMMdd dates; an empty date means the box is unchecked.
			dd = taxEngine.GetString ("UserInfo", "DateOfDeath");
			// Only an exact eight-character value counts as a date; any other length leaves the
			// box unchecked and the picker at its old value.
			_deceasedCheck.State = dd.Length == 8 ? NSCellStateValue.On : NSCellStateValue.Off;
			if (dd.Length == 8)
				_deceasedDate.DateValue = (NSDate)DateTime.ParseExact (dd, "yyyyMMdd", null);
			// Called directly so that the picker's enabled state matches the check state just
			// loaded; a null sender is fine because the handler ignores it.
			DeceasedCheck (null);
			dd = taxEngine.GetString ("UserInfo", "BankruptDt");
			_prebankruptCheck.State = dd.Length == 8 ? NSCellStateValue.On : NSCellStateValue.Off;
			if (dd.Length == 8)
				_bankrupcyDate.DateValue = (NSDate)DateTime.ParseExact (dd, "yyyyMMdd", null);
			// The post-bankruptcy income is shown only when a bankruptcy date exists; otherwise
			// the field is cleared.
			_postBankrupcyIncTxt.StringValue = dd.Length == 8 ? taxEngine.GetString ("UserInfo", "PostBankruptInc") : string.Empty;
			PreBankruptCheck (null);

			// Runs last, after every field has been filled, so the Next and Finish state reflects
			// the loaded values.
			SetEnableNext ();
			return;
		}

		/// <summary>
		/// Invoked when this Wizard page is exited
		/// </summary>
		public void PageLeave()
		{
			if (_departureDateCheck.State == NSCellStateValue.On) {

				// The picker value is converted to a local DateTime, so the month and day kept for
				// storage are those picked.
				DateTime d = ((DateTime)this._departureDate.DateValue).ToLocalTime ();
				// Zero-pads the month and day back to the MMdd form PageEnter expects; 5 March
				// gives "0" + "3" + "0" + "5" = "0305".
				string dd =
				    ((d.Month < 10) ? "0" : string.Empty) +
				                Convert.ToString (d.Month) +
				                ((d.Day < 10) ? "0" : string.Empty) +
				                Convert.ToString (d.Day);
				taxEngine.SetData ("UserInfo",
				                   "DepartureDate", 0, dd);
			} else {

				// An empty string is what PageEnter reads as "no departure date".
				taxEngine.SetData ("UserInfo",
				                   "DepartureDate", 0,
				                   string.Empty);
			}
			if (_entryDateCheck.State == NSCellStateValue.On) {

				DateTime d = ((DateTime)this._entryDate.DateValue).ToLocalTime ();
				string dd =
				    ((d.Month < 10) ? "0" : string.Empty) +
				                Convert.ToString(d.Month) +
				                ((d.Day < 10) ? "0" : string.Empty) +
				                Convert.ToString(d.Day);
				taxEngine.SetData ("UserInfo",
				                   "EntryDate", 0, dd);
				// TryParse sets amt to zero on failure, so empty or unparsable text is stored as
				// 0.00. The nil boxes are stored as "Yes" or "No".
				double amt = 0.00;
				if (_L5293.StringValue.Length != 0) {
					double.TryParse (_L5293.StringValue, out amt);
				}
				taxEngine.SetData ("UserIncome",
				                   "L5293", 0,
				                   amt);
				taxEngine.SetData ("UserIncome",
				                   "L5293Nil", 0,
				                   _L5293NilCheck.State == NSCellStateValue.On?"Yes":"No");
				amt = 0.00;
				if (_L5292.StringValue.Length != 0) {
					double.TryParse (_L5292.StringValue, out amt);
				}
				taxEngine.SetData ("UserIncome",
				                   "L5292", 0,
				                   amt);
				taxEngine.SetData ("UserIncome",
				                   "L5292Nil", 0,
				                   _L5292NilCheck.State == NSCellStateValue.On?"Yes":"No");
				// Spouse amounts are saved only for a married filer; otherwise both are written as
				// zero.
				if (WizardController.IsMarried) {
					amt = 0.00;
					if (_L5263.StringValue.Length != 0) {
					    double.TryParse (_L5263.StringValue, out amt);
					}
					taxEngine.SetData ("UserIncome",
				                   "L5263Nil", 0,
				                   _L5263NilCheck.State == NSCellStateValue.On?"Yes":"No");
					taxEngine.SetData ("UserIncome",
				                   "L5263", 0,
				                   amt);
					amt = 0.00;
					if (_L5267.StringValue.Length != 0) {
					    double.TryParse (_L5267.StringValue, out amt);
					}
					taxEngine.SetData ("UserIncome",
				                   "L5267", 0,
				                   amt);
					taxEngine.SetData ("UserIncome",
				                   "L5267Nil", 0,
				                   _L5267NilCheck.State == NSCellStateValue.On?"Yes":"No");
				} else {
					taxEngine.SetData ("UserIncome",
				                   "L5263", 0,
				                   0.00);
					taxEngine.SetData ("UserIncome",
				                   "L5267", 0,
				                   0.00);
				}
			} else {

				// Without an entry date, all four amounts are reset to zero, and the nil flags are
				// not written.
				taxEngine.SetData ("UserInfo",
				                   "EntryDate", 0,
				                   string.Empty);
				taxEngine.SetData ("UserIncome",
				                   "L5293", 0,
				                   0.00);
				taxEngine.SetData ("UserIncome",
				                   "L5292", 0,
				                   0.00);
				taxEngine.SetData ("UserIncome",
				                   "L5263", 0,
				                   0.00);
				taxEngine.SetData ("UserIncome",
				                   "L5267", 0,
				                   0.00);
			}
			// Written as a local-time yyyyMMdd string, the form PageEnter parses, or as empty when
			// the box is unchecked.
			taxEngine.SetData ("UserInfo", "DateOfDeath", 0, _deceasedCheck.State == NSCellStateValue.On ?
			                   ((DateTime)_deceasedDate.DateValue).ToLocalTime ().ToString ("yyyyMMdd") : string.Empty);
			// The post-bankruptcy income is stored as zero when the box is unchecked or the text
			// does not parse; the date is written as yyyyMMdd or empty.
			bool bankrupt = _prebankruptCheck.State == NSCellStateValue.On;
			double inc = 0.00;
			if (bankrupt)
				double.TryParse (_postBankrupcyIncTxt.StringValue, out inc);
			taxEngine.SetData ("UserInfo", "BankruptDt", 0, bankrupt ? ((DateTime)_bankrupcyDate.DateValue).ToLocalTime ().ToString ("yyyyMMdd") : string.Empty);
			taxEngine.SetData ("UserInfo", "PostBankruptInc", 0, inc);
	    }
		/// <summary>
		/// Invoked each time the app is initialized
		/// </summary>
		public void Initialize()
		{
			
		}

		/// <summary>
		/// Returns at once when nothing subscribes to EnableNext.
		/// </summary>
		private void SetEnableNext ()
		{
			if (EnableNext == null) {
				return;
			}
			// Without an entry date, no income fields are required, so the page is always allowed
			// to move on.
			if (_entryDateCheck.State == NSCellStateValue.Off) {
				EnableNext (this, true);
				EnableFinish (this, true);
				return;
			}
			// Starts from enabled, and then each required amount may disable both buttons and stop
			// at the first failure.
			EnableNext (this, true);
			EnableFinish (this, true);
			double amt = 0.00;
			// An amount counts as missing when it is empty, does not parse, or is below 0.0001,
			// which covers zero and negative values. For example, "-5" or "abc" disables the
			// buttons unless the matching nil box is checked.
			if (_L5293.StringValue.Length == 0 ||
			    !double.TryParse (_L5293.StringValue,
			                                        out amt) ||
			    amt == 0.00 || amt < 0.0001) {
			  if (_L5293NilCheck.State == NSCellStateValue.Off) {
				EnableNext (this, false);
				EnableFinish (this, false);
				return;
			  }
			}
			amt = 0.00;
			if (_L5292.StringValue.Length == 0 ||
			    !double.TryParse (_L5292.StringValue,
			                                        out amt) ||
			    amt == 0.00 || amt < 0.0001) {
			  if (_L5292NilCheck.State == NSCellStateValue.Off) {
				EnableNext (this, false);
				EnableFinish (this, false);
				return;
			  }
			}
			// The spouse amounts L5267 and then L5263 are required only for a married filer.
			if (WizardController.IsMarried) {
				amt = 0.00;
				if (_L5267.StringValue.Length == 0 ||
				    !double.TryParse (_L5267.StringValue,
				                                       out amt) ||
				    amt == 0.00 || amt < 0.0001) {
				  if (_L5267NilCheck.State == NSCellStateValue.Off) {
				    EnableNext (this, false);
				    EnableFinish (this, false);
				    return;
				  }
				}
				amt = 0.00;
				if (_L5263.StringValue.Length == 0 ||
				    !double.TryParse (_L5263.StringValue,
				                                       out amt) ||
				    amt == 0.00 || amt < 0.0001) {
				  if (_L5263NilCheck.State == NSCellStateValue.Off) {
				    EnableNext (this, false);
				    EnableFinish (this, false);
				    return;
				  }
				}
			}
		    return;
		}
		#endregion

		#region Actions

		partial void BankrupcyDateChange (NSObject sender)
		{
		}

		/// <summary>
		/// The picker is enabled only while the box is checked; PageEnter also calls this with a
		/// null sender to sync state after loading.
		/// </summary>
		partial void DeceasedCheck (NSObject sender)
		{
			_deceasedDate.Enabled = _deceasedCheck.State == NSCellStateValue.On;
		}

		partial void DeceasedDateChange (NSObject sender)
		{
		}

		/// <summary>
		/// The departure date plays no part in the Next and Finish check, so SetEnableNext is not
		/// called again here.
		/// </summary>
		partial void DepartureDateCheck (NSObject sender)
		{
			_departureDate.Enabled = _departureDateCheck.State == NSCellStateValue.On;
		}

		/// <summary>
		/// Checking or unchecking the entry date changes which amounts are required, so the buttons
		/// are re-evaluated.
		/// </summary>
		partial void EntryDateCheck (NSObject sender)
		{
			_entryDate.Enabled = _entryDateCheck.State == NSCellStateValue.On;
			SetEnableNext ();
		}

		/// <summary>
		/// Toggling a nil box can satisfy or revoke the requirement for its amount, so the buttons
		/// are re-evaluated.
		/// </summary>
		partial void L5263Check (NSObject sender)
		{
			SetEnableNext ();
		}

		partial void L5267Check (NSObject sender)
		{
			SetEnableNext ();
		}

		partial void L5292Check (NSObject sender)
		{
			SetEnableNext ();
		}

		partial void L5293Check (NSObject sender)
		{
			SetEnableNext ();
		}

		partial void PostBankrupcyIncChanged (NSObject sender)
		{
		}

		/// <summary>
		/// The bankruptcy date and the post-bankruptcy income field are enabled and disabled
		/// together by the one check box.
		/// </summary>
		partial void PreBankruptCheck (NSObject sender)
		{
			_bankrupcyDate.Enabled = _postBankrupcyIncTxt.Enabled = _prebankruptCheck.State == NSCellStateValue.On;
		}

		/// <summary>
		/// Re-evaluates Next and Finish whenever this action fires, so that edited amounts are
		/// re-checked.
		/// </summary>
		partial void ValidateInc (NSObject sender)
		{
			SetEnableNext ();
		}
		#endregion
	}
}
