using System;

using MonoMac.Foundation;
using MonoMac.AppKit;

namespace ElbeNor
{
	/// <summary>
	/// Outline-view cell showing an icon (NSCell.Image) before its text (forms and returns explorers).
	/// </summary>
	[Register ("ImageAndTextCell")]
	public class ImageAndTextCell : NSTextFieldCell
	{
		public ImageAndTextCell ()
		{
		}

		public ImageAndTextCell (IntPtr handle) : base (handle)
		{
		}
	}
}
