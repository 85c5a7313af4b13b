using System;

using MonoMac.Foundation;
using MonoMac.AppKit;
using ZenleRex.TaxEngine;

namespace ElbeNor
{
	/// <summary>
	/// Wizard page added for a resident of Newfoundland and Labrador on December 31: whether the filer applies for the income supplement and seniors' benefit paid with the GST/HST credit.
	/// Each answer is stored as "Yes"/"No" in the UserInfo column of the same row in columns.
	/// </summary>
	[Register ("WizardNLProvInfo")]
	public partial class WizardNLProvInfo : NSViewController, WizardPageInterface
	{
		private bool _isNewReturn;
		private bool _processingSpouseReturn = false;

		public WizardNLProvInfo (IntPtr handle) : base (handle)
		{
		}

		public WizardNLProvInfo () : base ("WizardNLProvInfo", null)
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
			get { return "Newfoundland and Labrador information"; }
		}

		public void Initialize ()
		{
		}

		public void PageEnter ()
		{
			for (int i = 0; i < columns.Length; i++)
				Utilities.ShowYesNo (YesButtons [i], NoButtons [i], taxEngine.GetString ("UserInfo", columns [i]));
			Answer (null);
		}

		public void PageLeave ()
		{
			for (int i = 0; i < columns.Length; i++) {
				string answer = Utilities.YesNo (YesButtons [i], NoButtons [i]);
				if (answer.Length != 0)
					taxEngine.SetData ("UserInfo", columns [i], 0, answer);
			}
		}
		#endregion

		/// <summary>
		/// Applies for the income supplement and seniors' benefit.
		/// </summary>
		static string[] columns = new string[] { "NLIncomeSupp" };

		NSButton[] YesButtons { get { return new NSButton[] { _q1Yes }; } }
		NSButton[] NoButtons { get { return new NSButton[] { _q1No }; } }

		/// <summary>
		/// Keeps each pair exclusive; Next once every question is answered.
		/// </summary>
		[Action ("Answer:")]
		void Answer (NSObject sender)
		{
			bool all = true;
			for (int i = 0; i < columns.Length; i++) {
				Utilities.PairClicked (sender, YesButtons [i], NoButtons [i]);
				all &= Utilities.YesNo (YesButtons [i], NoButtons [i]).Length != 0;
			}
			if (this.EnableNext != null)
				this.EnableNext (this, all);
		}

		[Outlet] NSButton _q1Yes { get; set; }
		[Outlet] NSButton _q1No { get; set; }
	}
}
