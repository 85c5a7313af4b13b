using System;

using MonoMac.Foundation;

namespace ElbeNor
{
	/// <summary>
	/// Wizard page added for a resident of Newfoundland and Labrador on December 31: whether the filer applies for the income supplement and seniors' benefit paid with the GST/HST credit.
	/// </summary>
	[Register ("WizardNLProvInfo")]
	public partial class WizardNLProvInfo : WizardProvInfoPage
	{
		public WizardNLProvInfo (IntPtr handle) : base (handle)
		{
		}

		public WizardNLProvInfo () : base ("WizardNLProvInfo")
		{
		}

		public override string SubTitle
		{
			get { return "Newfoundland and Labrador information"; }
		}

		/// <summary>
		/// Applies for the income supplement and seniors' benefit.
		/// </summary>
		protected override string[] Columns
		{
			get { return new string[] { "NLIncomeSupp" }; }
		}
	}
}
