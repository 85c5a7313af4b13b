/*
 * Final wizard page that only drives the host's navigation buttons: entering it raises EnableNext
 * with false and EnableFinish with true, and leaving it raises EnableNext with true and
 * EnableFinish with false. IsNewReturn and ProcessingSpouseReturn accept values and discard them,
 * and the other events are never raised here.
 */
using System;

using MonoMac.Foundation;
using MonoMac.AppKit;

namespace ElbeNor
{
	public partial class WizardFinishPage : NSViewController, WizardPageInterface
	{
		#region Constructors

		// Called when created from unmanaged code
		public WizardFinishPage(IntPtr handle) : base(handle)
		{
		}
		
		// Call to load from the XIB/NIB file
		public WizardFinishPage() : base("WizardFinishPage", null)
		{
		}
		
		#endregion
		
		#region WizardPageInterface implementation
		public event ProcessEnableNext EnableNext; 
		public event ProcessEnableFinish EnableFinish; 
		public event ProcessRequireRefresh RequireRefresh; 
		public event ProcessReportError ReportError; 
		public event ProcessReportError1 ReportError1; 
		
		public bool IsNewReturn { set { } }
		public bool ProcessingSpouseReturn { set { } }

		public string SubTitle 
		{
			get { 
				return "End of the Quick start Wizard"; 
			}
		}
		
		public void PageEnter() 
		{
			// Each event is checked for null because raising an event with no subscribers would
			// throw.
			if (this.EnableNext != null)
				this.EnableNext(this, false); 
			if (this.EnableFinish != null)
				this.EnableFinish(this, true); 
		}
		
		public void PageLeave() 
		{
			if (this.EnableNext != null)
				this.EnableNext(this, true); 
			if (this.EnableFinish != null)
				this.EnableFinish(this, false); 
		}
		
		public void Initialize() 
		{
		}

		#endregion
			
	}
}
