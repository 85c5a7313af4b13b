using MonoMac.Foundation;
using MonoMac.AppKit;

namespace ElbeNor
{
    public partial class AppDelegate
    {
        [Outlet]
        NSMenuItem _menuFile { get; set; }

        [Outlet]
        NSMenuItem _menuFileClose { get; set; }

        [Outlet]
        NSMenuItem _menuFileNetfile { get; set; }

        [Outlet]
        NSMenuItem _menuFileNew { get; set; }

        [Outlet]
        NSMenuItem _menuFileOpen { get; set; }

        [Outlet]
        NSMenuItem _menuFileOpenRecent { get; set; }

        [Outlet]
        NSMenuItem _menuFilePrint { get; set; }

        [Outlet]
        NSMenuItem _menuFileSave { get; set; }

        [Outlet]
        NSMenuItem _menuFileSaveAs { get; set; }

        [Outlet]
        NSMenuItem _menuToolsCloseUnusedFrms { get; set; }

        [Outlet]
        NSMenuItem _menuToolsDonations { get; set; }

        [Outlet]
        NSMenuItem _menuToolsLink { get; set; }

        [Outlet]
        NSMenuItem _menuToolsMedical { get; set; }

        [Outlet]
        NSMenuItem _menuToolsModify { get; set; }

        [Outlet]
        NSMenuItem _menuToolsOpenUsedFrms { get; set; }

        [Outlet]
        NSMenuItem _menuToolsOptions { get; set; }

        [Outlet]
        NSMenuItem _menuToolsPassword { get; set; }

        [Outlet]
        NSMenuItem _menuToolsRRSP { get; set; }

        [Outlet]
        NSMenuItem _menuToolsUnlink { get; set; }

        [Outlet]
        NSMenuItem _menuToolsUpdates { get; set; }

        [Outlet]
        NSMenuItem _menuToolsValidate { get; set; }

        [Outlet]
        NSMenuItem _menuViewZoom100 { get; set; }

        [Outlet]
        NSMenuItem _menuViewZoom150 { get; set; }

        [Outlet]
        NSMenuItem _menuViewZoom200 { get; set; }

        [Outlet]
        NSMenuItem _openRecent { get; set; }

        [Outlet]
        NSMenu _openRecentMenu { get; set; }

        [Outlet]
        NSMenuItem _openRecentRet1 { get; set; }

        [Outlet]
        NSMenuItem _openRecentRet2 { get; set; }

        [Outlet]
        NSMenuItem _openRecentRet3 { get; set; }

        [Outlet]
        NSMenuItem _openRecentRet4 { get; set; }

        [Outlet]
        NSMenuItem _toolsMenu { get; set; }

        [Outlet]
        NSMenuItem _viewMenu { get; set; }

        void ReleaseDesignerOutlets()
        {
            if (_menuFile != null)
            {
                _menuFile.Dispose();
                _menuFile = null;
            }

            if (_menuFileClose != null)
            {
                _menuFileClose.Dispose();
                _menuFileClose = null;
            }

            if (_menuFileNetfile != null)
            {
                _menuFileNetfile.Dispose();
                _menuFileNetfile = null;
            }

            if (_menuFileNew != null)
            {
                _menuFileNew.Dispose();
                _menuFileNew = null;
            }

            if (_menuFileOpen != null)
            {
                _menuFileOpen.Dispose();
                _menuFileOpen = null;
            }

            if (_menuFileOpenRecent != null)
            {
                _menuFileOpenRecent.Dispose();
                _menuFileOpenRecent = null;
            }

            if (_menuFilePrint != null)
            {
                _menuFilePrint.Dispose();
                _menuFilePrint = null;
            }

            if (_menuFileSave != null)
            {
                _menuFileSave.Dispose();
                _menuFileSave = null;
            }

            if (_menuFileSaveAs != null)
            {
                _menuFileSaveAs.Dispose();
                _menuFileSaveAs = null;
            }

            if (_menuToolsCloseUnusedFrms != null)
            {
                _menuToolsCloseUnusedFrms.Dispose();
                _menuToolsCloseUnusedFrms = null;
            }

            if (_menuToolsDonations != null)
            {
                _menuToolsDonations.Dispose();
                _menuToolsDonations = null;
            }

            if (_menuToolsLink != null)
            {
                _menuToolsLink.Dispose();
                _menuToolsLink = null;
            }

            if (_menuToolsMedical != null)
            {
                _menuToolsMedical.Dispose();
                _menuToolsMedical = null;
            }

            if (_menuToolsModify != null)
            {
                _menuToolsModify.Dispose();
                _menuToolsModify = null;
            }

            if (_menuToolsOpenUsedFrms != null)
            {
                _menuToolsOpenUsedFrms.Dispose();
                _menuToolsOpenUsedFrms = null;
            }

            if (_menuToolsPassword != null)
            {
                _menuToolsPassword.Dispose();
                _menuToolsPassword = null;
            }

            if (_menuToolsRRSP != null)
            {
                _menuToolsRRSP.Dispose();
                _menuToolsRRSP = null;
            }

            if (_menuToolsUnlink != null)
            {
                _menuToolsUnlink.Dispose();
                _menuToolsUnlink = null;
            }

            if (_menuToolsUpdates != null)
            {
                _menuToolsUpdates.Dispose();
                _menuToolsUpdates = null;
            }

            if (_menuToolsValidate != null)
            {
                _menuToolsValidate.Dispose();
                _menuToolsValidate = null;
            }

            if (_menuViewZoom100 != null)
            {
                _menuViewZoom100.Dispose();
                _menuViewZoom100 = null;
            }

            if (_menuViewZoom150 != null)
            {
                _menuViewZoom150.Dispose();
                _menuViewZoom150 = null;
            }

            if (_menuViewZoom200 != null)
            {
                _menuViewZoom200.Dispose();
                _menuViewZoom200 = null;
            }

            if (_openRecent != null)
            {
                _openRecent.Dispose();
                _openRecent = null;
            }

            if (_openRecentMenu != null)
            {
                _openRecentMenu.Dispose();
                _openRecentMenu = null;
            }

            if (_openRecentRet1 != null)
            {
                _openRecentRet1.Dispose();
                _openRecentRet1 = null;
            }

            if (_openRecentRet2 != null)
            {
                _openRecentRet2.Dispose();
                _openRecentRet2 = null;
            }

            if (_openRecentRet3 != null)
            {
                _openRecentRet3.Dispose();
                _openRecentRet3 = null;
            }

            if (_openRecentRet4 != null)
            {
                _openRecentRet4.Dispose();
                _openRecentRet4 = null;
            }

            if (_toolsMenu != null)
            {
                _toolsMenu.Dispose();
                _toolsMenu = null;
            }

            if (_viewMenu != null)
            {
                _viewMenu.Dispose();
                _viewMenu = null;
            }

            if (_menuToolsOptions != null)
            {
                _menuToolsOptions.Dispose();
                _menuToolsOptions = null;
            }
        }
    }
}
