using MonoMac.Foundation;
using MonoMac.AppKit;
using MonoMac.WebKit;

namespace ElbeNor
{
	public partial class WizardInstPageController
	{
		[Outlet]
		NSScrollView _textView { get; set; }

		[Outlet]
		WebView _webView { get; set; }

		void ReleaseDesignerOutlets ()
		{
			if (_textView != null) {
				_textView.Dispose ();
				_textView = null;
			}

			if (_webView != null) {
				_webView.Dispose ();
				_webView = null;
			}
		}
	}
}
