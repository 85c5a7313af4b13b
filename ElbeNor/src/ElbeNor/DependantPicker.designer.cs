using MonoMac.Foundation;

namespace ElbeNor
{
    partial class DependantPicker
    {
        [Outlet]
        MonoMac.AppKit.NSArrayController _dependArrayControler { get; set; }

        [Outlet]
        MonoMac.AppKit.NSScrollView nameList { get; set; }
        
        void ReleaseDesignerOutlets ()
        {
            if (_dependArrayControler != null) {
                _dependArrayControler.Dispose ();
                _dependArrayControler = null;
            }

            if (nameList != null) {
                nameList.Dispose ();
                nameList = null;
            }
        }
    }
}
