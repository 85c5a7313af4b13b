using System;

using MonoMac.Foundation;
using MonoMac.AppKit;
using ZenleRex.TaxEngine;

namespace ElbeNor
{
	/// <summary>
	/// Wizard page added for the province or territory of residence on December 31: one Yes/No question per column.
	/// Each answer is stored as "Yes"/"No" in the UserInfo column of the same row in Columns.
	/// </summary>
	public abstract class WizardProvInfoPage : NSViewController, WizardPageInterface
	{
		private bool _isNewReturn;
		private bool _processingSpouseReturn = false;

		protected WizardProvInfoPage (IntPtr handle) : base (handle)
		{
		}

		protected WizardProvInfoPage (string nibName) : base (nibName, null)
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

		public abstract string SubTitle { get; }

		public void Initialize ()
		{
		}

		public void PageEnter ()
		{
			// The wizard adds this page after it initialized its pages: getting View loads it, and the wizard's
			// animation needs its layer.
			View.WantsLayer = true;
			for (int i = 0; i < Columns.Length; i++)
				Utilities.ShowYesNo (YesButtons [i], NoButtons [i], taxEngine.GetString ("UserInfo", Columns [i]));
			Answer (null);
		}

		public void PageLeave ()
		{
			for (int i = 0; i < Columns.Length; i++) {
				string answer = Utilities.YesNo (YesButtons [i], NoButtons [i]);
				if (answer.Length != 0)
					taxEngine.SetData ("UserInfo", Columns [i], 0, answer);
			}
		}
		#endregion

		/// <summary>
		/// The UserInfo columns of the questions, in the order of the page.
		/// </summary>
		protected abstract string[] Columns { get; }

		protected virtual NSButton[] YesButtons { get { return new NSButton[] { _q1Yes }; } }
		protected virtual NSButton[] NoButtons { get { return new NSButton[] { _q1No }; } }

		/// <summary>
		/// Keeps each pair exclusive; Next once every question is answered.
		/// </summary>
		[Action ("Answer:")]
		protected void Answer (NSObject sender)
		{
			bool all = true;
			for (int i = 0; i < Columns.Length; i++) {
				Utilities.PairClicked (sender, YesButtons [i], NoButtons [i]);
				all &= Utilities.YesNo (YesButtons [i], NoButtons [i]).Length != 0;
			}
			if (this.EnableNext != null)
				this.EnableNext (this, all);
		}

		[Outlet] protected NSButton _q1Yes { get; set; }
		[Outlet] protected NSButton _q1No { get; set; }
	}
}
