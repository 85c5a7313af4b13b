using MonoMac.Foundation;

namespace ElbeNor
{
    partial class MBL6130Info
    {
        [Outlet]
        MonoMac.AppKit.NSButtonCell mbFullYear { get; set; }

        [Outlet]
        MonoMac.AppKit.NSButtonCell notMb { get; set; }

        [Outlet]
        MonoMac.AppKit.NSTextField percText { get; set; }
        
        void ReleaseDesignerOutlets ()
        {
            if (mbFullYear != null) {
                mbFullYear.Dispose ();
                mbFullYear = null;
            }

            if (notMb != null) {
                notMb.Dispose ();
                notMb = null;
            }

            if (percText != null) {
                percText.Dispose ();
                percText = null;
            }
        }
    }
}
