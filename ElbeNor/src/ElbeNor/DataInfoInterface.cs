using MonoMac.AppKit;

namespace ElbeNor
{
    public interface DataInfoInterface
    {
        /// <summary>
        /// Commit writes the dialog's data into the return, while Cancel leaves the return
        /// unchanged.
        /// </summary>
        void Commit();//apply the data into return
        void Cancel();
        void SetParent(NSWindow win);//used to call modal
    }
}
