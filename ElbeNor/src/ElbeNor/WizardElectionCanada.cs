using System;

using MonoMac.Foundation;
using MonoMac.AppKit;
using ZenleRex.TaxEngine;

namespace ElbeNor
{
	/// <summary>
	/// Wizard page for the Elections Canada questions of the T1: Canadian citizenship and, for a
	/// citizen, consent to give name, address and date of birth to Elections Canada. The answers
	/// are stored as "Yes"/"No" in UserInfo.Citizen and UserInfo.ElectionsCanada.
	/// </summary>
	[Register ("WizardElectionCanada")]
	public partial class WizardElectionCanada : NSViewController, WizardPageInterface
	{
		private bool _isNewReturn;
		private bool _processingSpouseReturn = false;

		public WizardElectionCanada (IntPtr handle) : base (handle)
		{
		}

		public WizardElectionCanada () : base ("WizardElectionCanada", null)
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
			get { return "Elections Canada"; }
		}

		public void Initialize ()
		{
		}

		public void PageEnter ()
		{
			Utilities.ShowYesNo (_citizenYes, _citizenNo, taxEngine.GetString ("UserInfo", "Citizen"));
			Utilities.ShowYesNo (_consentYes, _consentNo, taxEngine.GetString ("UserInfo", "ElectionsCanada"));
			Answer (null);
		}

		public void PageLeave ()
		{
			string citizen = Utilities.YesNo (_citizenYes, _citizenNo);
			if (citizen.Length != 0)
				taxEngine.SetData ("UserInfo", "Citizen", 0, citizen);
			// Only a citizen may consent; a "No" to citizenship clears the consent.
			string consent = citizen.Equals ("Yes") ? Utilities.YesNo (_consentYes, _consentNo) : "No";
			if (citizen.Length != 0 && consent.Length != 0)
				taxEngine.SetData ("UserInfo", "ElectionsCanada", 0, consent);
		}
		#endregion

		/// <summary>
		/// Keeps each pair exclusive and enables Next once the questions that apply are answered.
		/// </summary>
		[Action ("Answer:")]
		void Answer (NSObject sender)
		{
			Utilities.PairClicked (sender, _citizenYes, _citizenNo);
			Utilities.PairClicked (sender, _consentYes, _consentNo);
			string citizen = Utilities.YesNo (_citizenYes, _citizenNo);
			_consentYes.Enabled = _consentNo.Enabled = !citizen.Equals ("No");
			if (this.EnableNext != null)
				this.EnableNext (this, citizen.Equals ("No") || (citizen.Length != 0 && Utilities.YesNo (_consentYes, _consentNo).Length != 0));
		}

		[Outlet] NSButton _citizenYes { get; set; }
		[Outlet] NSButton _citizenNo { get; set; }
		[Outlet] NSButton _consentYes { get; set; }
		[Outlet] NSButton _consentNo { get; set; }
	}
}
