using MonoMac.Foundation;

namespace ElbeNor
{
    public partial class MainWindowController
    {
        void ReleaseDesignerOutlets()
        {
        }
    }
}
