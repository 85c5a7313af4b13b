using MonoMac.Foundation;

namespace ElbeNor
{
    partial class MaritalStatusChange
    {
        [Outlet]
        MonoMac.AppKit.NSButton checkBoxBreakDown { get; set; }

        [Outlet]
        MonoMac.AppKit.NSButton checkBoxConfirm { get; set; }

        [Outlet]
        MonoMac.AppKit.NSButton checkBoxWidow { get; set; }

        [Outlet]
        MonoMac.AppKit.NSButton checkClaimChildExp { get; set; }

        [Outlet]
        MonoMac.AppKit.NSView contentView { get; set; }

        [Outlet]
        MonoMac.AppKit.NSDatePicker dateOfDeath { get; set; }

        [Outlet]
        MonoMac.AppKit.NSTextField labelBreakdown { get; set; }

        [Outlet]
        MonoMac.AppKit.NSView statusChangeView { get; set; }

        [Outlet]
        MonoMac.AppKit.NSView widowedView { get; set; }
        
        void ReleaseDesignerOutlets ()
        {
            if (checkBoxBreakDown != null) {
                checkBoxBreakDown.Dispose ();
                checkBoxBreakDown = null;
            }

            if (checkBoxConfirm != null) {
                checkBoxConfirm.Dispose ();
                checkBoxConfirm = null;
            }

            if (checkBoxWidow != null) {
                checkBoxWidow.Dispose ();
                checkBoxWidow = null;
            }

            if (checkClaimChildExp != null) {
                checkClaimChildExp.Dispose ();
                checkClaimChildExp = null;
            }

            if (dateOfDeath != null) {
                dateOfDeath.Dispose ();
                dateOfDeath = null;
            }

            if (statusChangeView != null) {
                statusChangeView.Dispose ();
                statusChangeView = null;
            }

            if (labelBreakdown != null) {
                labelBreakdown.Dispose ();
                labelBreakdown = null;
            }

            if (widowedView != null) {
                widowedView.Dispose ();
                widowedView = null;
            }

            if (contentView != null) {
                contentView.Dispose ();
                contentView = null;
            }
        }
    }
}
