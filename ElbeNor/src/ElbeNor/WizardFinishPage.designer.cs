using MonoMac.Foundation;

namespace ElbeNor
{
	[Register ("WizardFinishPage")]
	partial class WizardFinishPage
	{
		void ReleaseDesignerOutlets ()
		{
		}
	}
}
