using System;

using MonoMac.Foundation;

namespace ElbeNor
{
	/// <summary>
	/// Wizard page added for a resident of the Northwest Territories on December 31: whether the filer applies for the cost of living offset paid with the GST/HST credit.
	/// </summary>
	[Register ("WizardNTProvInfo")]
	public partial class WizardNTProvInfo : WizardProvInfoPage
	{
		public WizardNTProvInfo (IntPtr handle) : base (handle)
		{
		}

		public WizardNTProvInfo () : base ("WizardNTProvInfo")
		{
		}

		public override string SubTitle
		{
			get { return "Northwest Territories information"; }
		}

		/// <summary>
		/// Applies for the cost of living offset.
		/// </summary>
		protected override string[] Columns
		{
			get { return new string[] { "NTCostOfLiving" }; }
		}
	}
}
