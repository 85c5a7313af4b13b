/*
 * Shows and edits the income of a spouse or common-law partner through five amount fields and two
 * checkboxes, all backed by UserInfo row 0 of the current tax engine. PageEnter loads the stored
 * values into the controls, and PageLeave writes every control back. AmountChanged decides whether
 * Next is enabled. The static columns array and the Amounts property are matched by index, so a
 * field added to one must be added to the other at the same position. Blank amounts and zero
 * amounts are treated alike in both directions.
 */
using System;

using MonoMac.Foundation;
using MonoMac.AppKit;
using ZenleRex.TaxEngine;

namespace ElbeNor
{
	/// <summary>
	/// Wizard page for the income of a spouse whose return is not linked: net income (line 236),
	/// UCCB (117) and its repayment (213), RDSP income (125) and its repayment (232). Next needs a
	/// net income, or the box saying it is nil or negative.
	/// </summary>
	[Register ("WizardSpouseIncome")]
	public partial class WizardSpouseIncome : NSViewController, WizardPageInterface
	{
		private bool _isNewReturn;
		private bool _processingSpouseReturn = false;

		public WizardSpouseIncome (IntPtr handle) : base (handle)
		{
		}

		public WizardSpouseIncome () : base ("WizardSpouseIncome", null)
		{
		}

		private TaxEngineManager taxEngine
		{
			get { return TaxApplication.CurrentEngineManager; }
		}

		#region WizardPageInterface implementation
		public event ProcessEnableNext EnableNext;
		public event ProcessEnableFinish EnableFinish;
		public event ProcessRequireRefresh RequireRefresh;
		public event ProcessReportError ReportError;
		public event ProcessReportError1 ReportError1;

		public bool IsNewReturn { set { _isNewReturn = value; } }
		public bool ProcessingSpouseReturn { set { _processingSpouseReturn = value; } }

		public string SubTitle
		{
			get { return "Spouse or common-law partner income"; }
		}

		public void Initialize ()
		{
			// Each amount field gets its own formatter of the amount kind. The two checkboxes are
			// not in Amounts, so they get none.
			foreach (NSTextField f in Amounts)
				f.Formatter = new StudioTaxTextFormater (9, StudioTaxTextFormaterType.AMOUNT);
		}

		public void PageEnter ()
		{
			NSTextField[] fields = Amounts;
			for (int i = 0; i < fields.Length; i++) {
				double amt = taxEngine.GetValue ("UserInfo", columns [i]);
				// A stored zero is shown as an empty field, and any other value is shown with two
				// decimals. For example, 1234.5 appears as "1234.50".
				fields [i].StringValue = amt == 0 ? string.Empty : amt.ToString ("0.00");
			}
			_noIncome.State = taxEngine.GetString ("UserInfo", "SpouseNoInc").Equals ("Yes") ? NSCellStateValue.On : NSCellStateValue.Off;
			_selfEmployed.State = taxEngine.GetString ("UserInfo", "SpouseSelfEmployed").Equals ("Yes") ? NSCellStateValue.On : NSCellStateValue.Off;
			// Runs the same check as a user edit, so a page whose stored net income is zero and
			// whose nil box is off opens with Next disabled.
			AmountChanged (this);
		}

		public void PageLeave ()
		{
			NSTextField[] fields = Amounts;
			for (int i = 0; i < fields.Length; i++) {
				double amt = 0.00;
				// When parsing fails, TryParse leaves amt at 0, and its result is ignored. An
				// empty or unreadable field is therefore saved as 0.
				double.TryParse (fields [i].StringValue, out amt);
				taxEngine.SetData ("UserInfo", columns [i], 0, amt);
			}
			// Both flags are written on every leave, as "Yes" or "No", whether or not they
			// changed.
			taxEngine.SetData ("UserInfo", "SpouseNoInc", 0, _noIncome.State == NSCellStateValue.On ? "Yes" : "No");
			taxEngine.SetData ("UserInfo", "SpouseSelfEmployed", 0, _selfEmployed.State == NSCellStateValue.On ? "Yes" : "No");
		}
		#endregion

		/// <summary>
		/// UserInfo columns, in the order of Amounts.
		/// </summary>
		static string[] columns = new string[] { "SpouceNetIncome", "SpouceUCCB", "SpouceUCCR", "SpouceRDSPI", "SpouceRDSPR" };

		NSTextField[] Amounts
		{
			// A new array is built on each read. Its order must stay in step with columns, because
			// PageEnter and PageLeave pair them by index.
			get { return new NSTextField[] { _netIncome, _uccb, _uccbRepaid, _rdspIncome, _rdspRepaid }; }
		}

		[Action ("AmountChanged:")]
		void AmountChanged (NSObject sender)
		{
			double amt = 0.00;
			double.TryParse (_netIncome.StringValue, out amt);
			// Only the net income field gates Next. For example, "-500" enables it, while "" or
			// "0" enables it only when the nil-income box is on.
			if (this.EnableNext != null)
				this.EnableNext (this, amt != 0 || _noIncome.State == NSCellStateValue.On);
		}

		[Outlet] NSTextField _netIncome { get; set; }
		[Outlet] NSTextField _uccb { get; set; }
		[Outlet] NSTextField _uccbRepaid { get; set; }
		[Outlet] NSTextField _rdspIncome { get; set; }
		[Outlet] NSTextField _rdspRepaid { get; set; }
		[Outlet] NSButton _noIncome { get; set; }
		[Outlet] NSButton _selfEmployed { get; set; }
	}
}
