/*
 * Instructions page of the Quick Start Wizard, which talks to its host wizard only through the
 * page interface events: entering the page enables Next and leaving it disables Finish. The other
 * interface members return a fixed subtitle or do nothing.
 */
using System;
using MonoMac.Foundation;
using MonoMac.AppKit;
using MonoMac.CoreGraphics;
using ZenleRex.TaxEngine;

namespace ElbeNor
{
	[Register("WizardInstPageController")]
	public partial class WizardInstPageController : NSViewController, WizardPageInterface
	{
		bool _isNewReturn;

		public WizardInstPageController (IntPtr handle) : base (handle)
		{
		}

		public WizardInstPageController () : base ("WizardInstPageController", null)
		{
		}

		/// <summary>
		/// Looked up on every access rather than cached, so it follows whatever engine manager is
		/// current at the time.
		/// </summary>
		ZenleRex.TaxEngine.TaxEngineManager taxEngine {
			get {
				return ZenleRex.TaxEngine.TaxApplication.CurrentEngineManager;
			}
		}

		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();
		}

		public override void LoadView ()
		{
			base.LoadView ();
		}

		#region WizardPageInterface Members

		public event ProcessEnableNext EnableNext;

		public event ProcessEnableFinish EnableFinish;

		public event ProcessRequireRefresh RequireRefresh;

		public event ProcessReportError ReportError;

		public event ProcessReportError1 ReportError1;

		public bool IsNewReturn {
			set { _isNewReturn = value; }
		}
		
		public string SubTitle 
		{
			get 
			{
				return "Instructions of using the Quick Start Wizard";
			}
		}
		
		public bool ProcessingSpouseReturn 
		{
			set {}
		}

		public void PageEnter()
		{
			// Raising an event with no subscribers would throw, hence the null check.
			if (EnableNext != null)
				EnableNext (this, true);
		}
		public void PageLeave()
		{
			if (EnableFinish != null)
				EnableFinish (this, false);
		}

		public void Initialize ()
		{
		}
		#endregion
	}
}
