using System;

using MonoMac.Foundation;
using MonoMac.AppKit;

namespace ElbeNor
{
	/// <summary>
	/// Wizard page added for a resident of Québec on December 31: whether the filer lived alone all year (amount for a person living alone) and applies for the solidarity tax credit.
	/// </summary>
	[Register ("WizardQCProvInfo")]
	public partial class WizardQCProvInfo : WizardProvInfoPage
	{
		public WizardQCProvInfo (IntPtr handle) : base (handle)
		{
		}

		public WizardQCProvInfo () : base ("WizardQCProvInfo")
		{
		}

		public override string SubTitle
		{
			get { return "Québec information"; }
		}

		/// <summary>
		/// Lived alone all year; applies for the solidarity tax credit.
		/// </summary>
		protected override string[] Columns
		{
			get { return new string[] { "QCLiveAlone", "QCSolidarity" }; }
		}

		protected override NSButton[] YesButtons { get { return new NSButton[] { _q1Yes, _q2Yes }; } }
		protected override NSButton[] NoButtons { get { return new NSButton[] { _q1No, _q2No }; } }

		[Outlet] NSButton _q2Yes { get; set; }
		[Outlet] NSButton _q2No { get; set; }
	}
}
