using MonoMac.Foundation;

namespace ElbeNor
{
	[Register ("WizardLanguagePage")]
	partial class WizardLanguagePage
	{
		[Outlet]
		MonoMac.AppKit.NSButtonCell _foreignNo { get; set; }

		[Outlet]
		MonoMac.AppKit.NSButtonCell _foreignYes { get; set; }

		[Outlet]
		MonoMac.AppKit.NSButtonCell _gstNo { get; set; }

		[Outlet]
		MonoMac.AppKit.NSButtonCell _gstYes { get; set; }

		[Outlet]
		MonoMac.AppKit.NSButtonCell _languageEnglish { get; set; }

		[Outlet]
		MonoMac.AppKit.NSButtonCell _languageFrench { get; set; }

		[Action ("ForeignProperty:")]
		partial void ForeignProperty (MonoMac.Foundation.NSObject sender);

		[Action ("GST_HST_Set:")]
		partial void GST_HST_Set (MonoMac.Foundation.NSObject sender);

		[Action ("LanguageSet:")]
		partial void LanguageSet (MonoMac.Foundation.NSObject sender);
		
		void ReleaseDesignerOutlets ()
		{
			if (_languageEnglish != null) {
				_languageEnglish.Dispose ();
				_languageEnglish = null;
			}

			if (_languageFrench != null) {
				_languageFrench.Dispose ();
				_languageFrench = null;
			}

			if (_gstYes != null) {
				_gstYes.Dispose ();
				_gstYes = null;
			}

			if (_gstNo != null) {
				_gstNo.Dispose ();
				_gstNo = null;
			}

			if (_foreignYes != null) {
				_foreignYes.Dispose ();
				_foreignYes = null;
			}

			if (_foreignNo != null) {
				_foreignNo.Dispose ();
				_foreignNo = null;
			}
		}
	}
}
