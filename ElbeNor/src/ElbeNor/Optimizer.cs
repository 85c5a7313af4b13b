/*
 * A window controller for a modal sheet that searches for better settings on a couple's linked tax
 * returns: the T1032 split amount, and, through MedRun and DonRun, transfers of medical expenses
 * and donations. The constructor or CanInvoke stores the two engine managers in static fields.
 * AwakeFromNib runs Init, which binds the rows, fills the before fields and enables only the
 * sections with data. StartTheOptimizer runs the checked sections in the order T1032, medical,
 * donation, each trying values on the live rows and reading totals back. InitAfter then shows the
 * results and puts back the T1032 and medical trial values, and AcceptAndClose applies the stored
 * results for the checked sections.
 */
using System;
using MonoMac.Foundation;
using MonoMac.AppKit;
using ZenleRex.TaxEngine;
using static ZenleRex.TaxEngine.TaxDataRep;

namespace ElbeNor
{
	
	[Register("Optimizer")]
	public partial class Optimizer : NSWindowController
	{
		#region private members
		private T1032Row row1 = null;
		private T1032Row row2 = null;
		private UserTaxResultRow result1 = null;
		private UserTaxResultRow result2 = null;
		private double _orgBalance1 = 0d;
		private double _orgBalance2 = 0d;
		/// <summary>
		/// _override and _oldValue hold L_E_1 and L_E as Init found them, so InitAfter and Reset
		/// can put them back; _newValue holds the L_E found by RunT1032.
		/// </summary>
		private string _override;
		private double _oldValue = 0d;
		private double _newValue = 0d;
		private  double _oldTotal = 0d;
		/// <summary>
		/// Static, so CanInvoke can set them before any instance exists, and every instance shares
		/// them.
		/// </summary>
		private static TaxEngineManager engMgr1 = null;
		private static TaxEngineManager engMgr2 = null;
		private bool _isSpinner;
		/// <summary>
		/// Step count for every search loop: five trials per pass in RunT1032, MedRun and DonRun.
		/// </summary>
		private static int _iterator = 5;
		#endregion

		#region Medical
		private UserFederalTaxRow medrow1 = null;
		private UserFederalTaxRow medrow2 = null;
		private double _medavailable1 = 0d;
		private double _medavailable2 = 0d;
		private double _oldTrfr1F = 0d;
		private double _oldTrfr1P = 0d;
		private double _oldTrfr2F = 0d;
		private double _oldTrfr2P = 0d;
		private double _newTrfr1 = 0d;
		private double _newTrfr2 = 0d;
		/// <summary>
		/// Only exposed through MedTickCount; MedRun steps with _iterator.
		/// </summary>
		private static int _mediterator = 20;
		#endregion

		#region Donation
		private UserSchedule9Row donrow1 = null;
		private UserSchedule9Row donrow2 = null;
		private double _available1 = 0d;
		private double _available2 = 0d;
		private double _origBalance1 = 0d;
		private double _origBalance2 = 0d;
		private double _oldTrfr1 = 0d;
		private double _oldCarry1 = 0d;
		private double _oldTrfr2 = 0d;
		private double _oldCarry2 = 0d;
		private double _newDonTrfr1 = 0d;
		private double _newCarry1 = 0d;
		private double _newDonTrfr2 = 0d;
		private double _newCarry2 = 0d;
		private double _oldDonTotal = 0d;
		#endregion

		#region Constructors
		public Optimizer (IntPtr handle) : base (handle)
		{
		}

		public Optimizer () : base ("Optimizer")
		{
			// Sets the same static managers that CanInvoke sets.
			engMgr1 = TaxApplication.CurrentEngineManager;
			engMgr2 = TaxApplication.CurrentEngineManager.SpouseEngineMgr;
		}

		#endregion

		#region Properties
		private static bool HasT1032
		{
			// Reads the LSplit check on the current engine only.
			get { return TaxApplication.CurrentEngineManager.IsChecked("T1032", "LSplit"); }
		}

		private static bool HasMedical
		{
			// True when the two spouses' Line330 values sum above zero.
			get { return engMgr1.GetValue("UserFederalTax", "Line330") + engMgr2.GetValue("UserFederalTax", "Line330") > 0; }
		}

		private static bool HasDonations
		{
			get {
				double tot = engMgr1.GetMultiValue("T4", "Line46") + engMgr1.GetMultiValue("UserT4A", "Line46") + engMgr1.GetMultiValue("T5013", "Line103");
				for (int i = 0; i < engMgr1.RowCount("S9Details"); i++) tot += engMgr1.GetValue("S9Details", "Amount", i);
				tot += engMgr1.GetValue("UserSchedule9", "FromLastY");
				tot += engMgr2.GetMultiValue("T4", "Line46") + engMgr2.GetMultiValue("UserT4A", "Line46") + engMgr2.GetMultiValue("T5013", "Line103");
				for (int i = 0; i < engMgr2.RowCount("S9Details"); i++) tot += engMgr2.GetValue("S9Details", "Amount", i);
				tot += engMgr2.GetValue("UserSchedule9", "FromLastY");
				return tot > 0; 
			}
		}

		public static bool CanInvoke
		{
			get 
			{
				// Refreshes the static managers from the current application state; for returns
				// that are not linked it returns before touching the spouse manager, and otherwise
				// any one section with data makes the dialog available.
				engMgr1 = TaxApplication.CurrentEngineManager;
				if (!engMgr1.IsLinkedReturns) return false; // spousal return
				engMgr2 = TaxApplication.CurrentEngineManager.SpouseEngineMgr;
				if(HasDonations) return true;
				if(HasMedical) return true;
				return HasT1032;
			}
		}

		#endregion

		#region MacOS Event Bindings
		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();
			Init();
		}
		// Opens the modal dialog.  Call this method from the main window to open the dialog
		// box
		public void ShowModal(NSWindow NewParent)
		{
			// RunModalForWindow blocks until StopModal is called by AcceptAndClose or CancelClick.
			NSApplication.SharedApplication.BeginSheet (Window, NewParent);
			NSApplication.SharedApplication.RunModalForWindow(this.Window);
		}
		#endregion

		#region Outlets And Actions

		[Action("AcceptAndClose:")]
		private void AcceptAndClose(NSObject sender)
		{
			// Only checked sections are applied, so an unchecked section keeps whatever the return
			// holds.
			if (_checkT1032.State == NSCellStateValue.On) ApplyResult();
			if (_checkMedical.State == NSCellStateValue.On) MedApplyResult();
			if (_checkDonation.State == NSCellStateValue.On) DonApplyResult();
			// Close the main dialog
			NSApplication.SharedApplication.StopModal();
			// Close the sheet
			NSApplication.SharedApplication.EndSheet(Window);
			// The modal loop is stopped before the sheet is ended and the window ordered out.
			Window.OrderOut(sender);
		}

		[Action("CancelClick:")]
		private void CancelClick(NSObject sender)
		{
			// Stop the modal session
			NSApplication.SharedApplication.StopModal();
			// Close the sheet
			NSApplication.SharedApplication.EndSheet(Window);
			// No Apply method is called on this path.
			Window.OrderOut(sender);
		}

		private void StartSpinner()
		{
			_isSpinner = true;
			_spinner.StartAnimation(Window);
		}

		private void StopSpinner()
		{
			// Stops only a spinner that was started, so it can be called before each section and
			// again in the finally block.
			if (_isSpinner) _spinner.StopAnimation(Window);
			_isSpinner = false;
		}

		[Action("StartTheOptimizer:")]
		private void StartTheOptimizer(NSObject sender)
		{
			try
			{
				// The spinner uses non-threaded animation and is set up before any section runs.
				_spinner.Indeterminate = true;
				_spinner.UsesThreadedAnimation = false;
				_progressText.StringValue = "Start the processing";
				// Sections run in this fixed order, and each later one runs against the return as
				// the earlier ones left it: the L_E from RunT1032 and the transfers from MedRun
				// stay in place until InitAfter restores them.
				if (_checkT1032.State == NSCellStateValue.On)
				{
					_progressText.StringValue = "Processing T1032 - Pension Income Split. Please wait";
					StartSpinner();
					RunT1032();
				}
				if (_checkMedical.State == NSCellStateValue.On)
				{
					StopSpinner();
					_progressText.StringValue = "Processing Medical Expenses. Please wait";
					StartSpinner();
					Window.ViewsNeedDisplay = true;
					MedRun();
				}
				if (_checkDonation.State == NSCellStateValue.On)
				{
					StopSpinner();
					_progressText.StringValue = "Processing Charitable Donation. Please wait";
					StartSpinner();
					DonRun();
				}
				// InitAfter runs even when no section was checked, showing the current values as
				// the after state.
				InitAfter();
				_progressText.StringValue = "Done!";
			}
			finally
			{
				// RunT1032 suspends both engines without resuming them, so they are resumed here
				// on every exit.
				engMgr1.ResumeProcessing();
				engMgr2.ResumeProcessing();
				StopSpinner();
			}
		}
		#endregion

		#region public methods
		private void Init()
		{
			// Both engines are suspended while rows are bound and fields filled, and resumed at
			// the end.
			engMgr1.SuspendProcessing();
			engMgr2.SuspendProcessing();
			row1 = engMgr1.FedTables["T1032"].Rows[0] as T1032Row;
			row2 = engMgr2.FedTables["T1032"].Rows[0] as T1032Row;
			result1 = engMgr1.FedTables["UserTaxResult"].Rows[0] as UserTaxResultRow;
			result2 = engMgr2.FedTables["UserTaxResult"].Rows[0] as UserTaxResultRow;
			medName1.Title = donName1.Title = groupName1.Title = engMgr1.GetString("UserInfo", "FirstName") + " " + engMgr1.GetString("UserInfo", "LastName");
			resultName1.Title = "Result for " + medName1.Title;
			medName2.Title = donName2.Title = groupName2.Title = engMgr2.GetString("UserInfo", "FirstName") + " " + engMgr2.GetString("UserInfo", "LastName");
			resultName2.Title = "Result for " + medName2.Title;
			_override = string.Empty;
			// L_E_1 is saved only when it is set; otherwise _override stays empty.
			if (!row1.IsL_E_1Null()) _override = row1.L_E_1;
			_newValue = _oldValue = row1.L_E;
			// All sections start unchecked, and a section with no data cannot be checked.
			_checkDonation.State = _checkMedical.State = _checkT1032.State = NSCellStateValue.Off;
			_checkT1032.Enabled = HasT1032;
			_checkDonation.Enabled = HasDonations;
			_checkMedical.Enabled = HasMedical;
			_orgBalance1 = result1.Line484;
			_orgBalance1 -= result1.Line485;
			_orgBalance2 = result2.Line484;
			_orgBalance2 -= result2.Line485;
			InitBefore();
			engMgr1.ResumeProcessing();
			engMgr2.ResumeProcessing();
		}

		private void InitBefore()
		{
			textLineE1B.StringValue = Format(row1.L_E);
			textL484B1.StringValue = Format(result1.Line484);
			textL485B1.StringValue = Format(result1.Line485);
			textLineE2B.StringValue = Format(row2.L_E);
			textL484B2.StringValue = Format(result2.Line484);
			textL485B2.StringValue = Format(result2.Line485);
			double perc = 0;
			// Percentage of L_E to L_C, computed only when the whole-dollar part of L_C is
			// nonzero; e.g. L_C 20000 with L_E 5000 shows 25 %, while L_C 0.6 shows 0.
			if ((int)row1.L_C != 0) perc = (row1.L_E / row1.L_C) * 100;
			labBeforePerc.StringValue = Format(perc) + " %";

			labAfterPec.StringValue = string.Empty;
			// A negative total is labelled as owing and shown without its sign.
			double total = Total_T1032;
			_oldTotal = total;
			if (total < 0)
			{
				labTotalB.StringValue = "Balance owing (Before)";
				total *= -1;
			}
			else labTotalB.StringValue = "Refund (Before)";
			textTotalB.StringValue = Format(total);
			textLineE1A.StringValue = string.Empty;
			textL484A1.StringValue = string.Empty;
			textL485A1.StringValue = string.Empty;
			textLineE2A.StringValue = string.Empty;
			textL484A2.StringValue = string.Empty;
			textL485A2.StringValue = string.Empty;
			textTotalA.StringValue = string.Empty;
			textNetGain.StringValue = string.Empty;
			// Medical and donation before states are captured after the T1032 fields, and
			// MedInitBefore overwrites _oldTotal.
			MedInitBefore();
			DonInitBefore();
		}

		private void InitAfter()
		{
			// The found L_E is copied to _newValue before row1 is restored below, so ApplyResult
			// can write it later.
			_newValue = row1.L_E;
			textLineE1A.StringValue = Format(row1.L_E);
			textL484A1.StringValue = Format(result1.Line484);
			textL485A1.StringValue = Format(result1.Line485);
			textLineE2A.StringValue = Format(row2.L_E);
			textL484A2.StringValue = Format(result2.Line484);
			textL485A2.StringValue = Format(result2.Line485);
			double perc = 0;
			if ((int)row1.L_C != 0) perc = (row1.L_E / row1.L_C) * 100;
			// _Total is read without a refresh, so it reflects the last recalculation made by the
			// runs.
			double total = _Total;
			if (total < 0)
			{
				labTotalA.StringValue = "Balance owing(After)";
				total *= -1;
			}
			else labTotalA.StringValue = "Refund(After)";
			textTotalA.StringValue = Format(total);
			// Net gain is Total_T1032 minus both original balances; e.g. original balances 100 and
			// -50 with a new total of 200 show 150.
			textNetGain.StringValue = Format(-1 * (_orgBalance1 + _orgBalance2 - Total_T1032));
			textDiff1.StringValue = Format(Total1 - _orgBalance1);
			textDiff2.StringValue = Format(Total2 - _orgBalance2);
			// Restores the override and L_E after the results are read, so the run changes nothing
			// until ApplyResult.
			row1.L_E_1 = _override;
			row1.L_E = _oldValue;
			// Medical and donation after fields are filled only for checked sections.
			if (_checkMedical.State == NSCellStateValue.On) MedInitAfter();
			if (_checkDonation.State == NSCellStateValue.On) DonInitAfter();
		}

		public int TickCount { get { return _iterator; } }
		#endregion

		#region private methods

		/// <summary>
		/// Same either-or rule as Total, for the first spouse alone; the donation carry-forward
		/// search uses it.
		/// </summary>
		private double Total1
		{
			get
			{
				double total = 0;
				if (result1.Line484 > result1.Line485) total += result1.Line484;
				else total -= result1.Line485;
				return total;
			}
		}

		private double Total2
		{
			get
			{
				double total = 0;
				if (result2.Line484 > result2.Line485) total += result2.Line484;
				else total -= result2.Line485;
				return total;
			}
		}

		/// <summary>
		/// Refreshes the T1032 and UserIncome tables on both engines before totalling, so a
		/// just-written row1.L_E is counted.
		/// </summary>
		private double Total_T1032
		{
			get
			{
				engMgr1.RefreshTable("T1032");
				engMgr2.RefreshTable("T1032");
				engMgr1.RefreshTable("UserIncome");
				engMgr2.RefreshTable("UserIncome");
				return _Total;
			}
		}

		private double _Total
		{
			get
			{
				double total = 0;
				if (result1.Line484 > result1.Line485) total += result1.Line484;
				else total -= result1.Line485;
				if (result2.Line484 > result2.Line485) total += result2.Line484;
				else total -= result2.Line485;
				return total;
			}
		}

		public void RunT1032()
		{
			// Both returns must show the same nonzero whole-dollar L6804; otherwise the user gets
			// a message and nothing changes.
			if ((int)row1.L6804 != (int)row2.L6804 || (int)row1.L6804 == 0)
			{
				Utilities.ShowMessage(Window, "Please ensure that you entered the Tax deducted on form T1032 (Page 2 line M) for both returns", 
					"StudioTax " + TaxEngineManager.TAX_YEARST, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			// pc is the split fraction of L_C, starting at its 0.5 upper bound.
			double pc = 0.5;
			try
			{
				engMgr1.SuspendProcessing();
				engMgr2.SuspendProcessing();
				double oldTotal = _Total;
				double oldC = row1.L_E;
				string oldOverride = row1.L_E_1;
				// L_E_1 is set to "Yes" before L_E is written, as ApplyResult and Accept also do.
				row1.L_E_1 = "Yes";
				row1.L_E = row1.L_C * pc;
				// minBalance holds the highest total seen, and minPerc the fraction that gave it.
				double minBalance = Total_T1032;
				double minPerc = pc;
				// The first pass tries 0.5, 0.4, 0.3, 0.2 and 0.1 with _iterator 5.
				double decrement = pc / _iterator;
				for (int i = 0; i < _iterator; i++)
				{
					double mpc = pc - (decrement * i);
					row1.L_E = row1.L_C * mpc;
					// The condition's call refreshes the tables; _Total then reads the same result
					// without refreshing again.
					if (minBalance < Total_T1032)
					{
						minBalance = _Total;
						minPerc = mpc;
					}
				}
				// Each later pass starts just above the best fraction, capped at 0.5, with a step
				// ten times finer; e.g. a best of 0.3 gives 0.35, 0.33, 0.31, 0.29, 0.27. A
				// negative fraction ends the pass.
				pc = minPerc + 0.05;
				if (pc > .5) pc = .5;
				decrement = .1 / _iterator;
				for (int i = 0; i < _iterator; i++)
				{
					double mpc = pc - (decrement * i);
					if (mpc < 0) break;
					row1.L_E = row1.L_C * mpc;
					if (minBalance < Total_T1032)
					{
						minBalance = _Total;
						minPerc = mpc;
					}
				}
				int iterator1 = _iterator;
				pc = minPerc + 0.005;
				if (pc > .5) pc = .5;
				decrement = .01 / iterator1;
				for (int i = 0; i < iterator1; i++)
				{
					double mpc = pc - (decrement * i);
					if (mpc < 0) break;
					row1.L_E = row1.L_C * mpc;
					if (minBalance < Total_T1032)
					{
						minBalance = _Total;
						minPerc = mpc;
					}
				}
				iterator1 = _iterator;
				pc = minPerc + 0.0005;
				if (pc > .5) pc = .5;
				decrement = .001 / iterator1;
				for (int i = 0; i < iterator1; i++)
				{
					double mpc = pc - (decrement * i);
					if (mpc < 0) break;
					row1.L_E = row1.L_C * mpc;
					if (minBalance < Total_T1032)
					{
						minBalance = _Total;
						minPerc = mpc;
					}
				}
				iterator1 = _iterator;
				pc = minPerc + 0.00005;
				if (pc > .5) pc = .5;
				decrement = .0001 / iterator1;
				for (int i = 0; i < iterator1; i++)
				{
					double mpc = pc - (decrement * i);
					if (mpc < 0) break;
					row1.L_E = row1.L_C * mpc;
					if (minBalance < Total_T1032)
					{
						minBalance = _Total;
						minPerc = mpc;
					}
				}
				iterator1 = _iterator;
				pc = minPerc + 0.000005;
				if (pc > .5) pc = .5;
				decrement = .00001 / iterator1;
				for (int i = 0; i < iterator1; i++)
				{
					double mpc = pc - (decrement * i);
					if (mpc < 0) break;
					row1.L_E = row1.L_C * mpc;
					if (minBalance < Total_T1032)
					{
						minBalance = _Total;
						minPerc = mpc;
					}
				}
				double total1 = row1.L_E;
				// Dollar pass: L_E is cut to whole dollars and raised by 0.1 five times, keeping
				// any value that beats the best total.
				row1.L_E = (int)row1.L_E;
				for (int i = 0; i < iterator1; i++)
				{
					row1.L_E = row1.L_E + .1;
					if (minBalance < Total_T1032)
					{
						minBalance = _Total;
						total1 = row1.L_E;
					}
				}
				row1.L_E = total1;
				total1 = row1.L_E;
				// Cents pass: from 0.1 below the kept value, ten steps of 0.01.
				row1.L_E = row1.L_E - 0.1;
				for (int i = 0; i < iterator1 * 2; i++)
				{
					row1.L_E = row1.L_E + 0.01;
					if (minBalance < Total_T1032)
					{
						minBalance = _Total;
						total1 = row1.L_E;
					}
				}
				row1.L_E = total1;
				// minPerc is recomputed from the final amount for display, and the total is
				// refreshed for the comparison below.
				minPerc = total1 / row1.L_C;
				minBalance = Total_T1032;
				// If the starting total beats the one found, L_E, the override and the displayed
				// fraction revert to their original values.
				if (oldTotal > minBalance)
				{
					row1.L_E = oldC;
					row1.L_E_1 = oldOverride;
					minPerc = oldC / row1.L_C;
				}
				labAfterPec.StringValue = Format(minPerc * 100) + " %";
			}
			finally
			{
			}
		}

		public void ApplyResult() 
		{
			// Writes the L_E chosen by the last run, as captured by InitAfter.
			row1.L_E_1 = "Yes";
			row1.L_E = _newValue;
		}

		public void Reset()
		{
			// Restores L_E_1 and L_E as Init or Accept saved them.
			row1.L_E_1 = _override;
			row1.L_E = _oldValue; 
		}

		public void Accept()
		{
			// Commits the found L_E as the new baseline and redraws every section.
			_override = row1.L_E_1 = "Yes";
			_oldValue = row1.L_E = _newValue;
			InitBefore();
		}

		private string Format(double amount)
		{
			// Zero gets an explicit "0.0" because the "#.##" pattern prints an empty string for
			// it; other values keep up to two decimals and drop a zero integer part, e.g. 1234.567
			// shows "1234.57" and 0.25 shows ".25".
			if (amount == 0) return "0.0";
			return string.Format("{0:#.##}", amount);
		}

		private void InitDisplay()
		{
			// Writes the current L_E and Line484/Line485 values into the display fields.
			textLineE1A.StringValue = Format(row1.L_E);
			textL484B1.StringValue = Format(result1.Line484);
			textL485B1.StringValue = Format(result1.Line485);
			textLineE2A.StringValue = Format(row2.L_E);
			textL484B2.StringValue = Format(result2.Line484);
			textL485B2.StringValue = Format(result2.Line485);
			double perc = 50;
			if ((int)row1.L_C != 0) perc = (row1.L_E / row1.L_C) * 100;
		}
		#endregion

	}
	
}
