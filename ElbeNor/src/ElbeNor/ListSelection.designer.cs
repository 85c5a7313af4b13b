using MonoMac.Foundation;

namespace ElbeNor
{
	partial class ListSelection
	{
		[Outlet]
		MonoMac.AppKit.NSScrollView _itemList { get; set; }

		[Outlet]
		MonoMac.AppKit.NSArrayController _listArrayControler { get; set; }

		[Action ("CancelPressed:")]
		partial void CancelPressed (MonoMac.Foundation.NSObject sender);

		[Action ("OKPressed:")]
		partial void OKPressed (MonoMac.Foundation.NSObject sender);
		
		void ReleaseDesignerOutlets ()
		{
			if (_listArrayControler != null) {
				_listArrayControler.Dispose ();
				_listArrayControler = null;
			}

			if (_itemList != null) {
				_itemList.Dispose ();
				_itemList = null;
			}
		}
	}
}
