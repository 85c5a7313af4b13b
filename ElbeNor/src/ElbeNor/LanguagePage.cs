/*
 * A view controller registered with the Objective-C runtime as LanguagePage; it is built from a
 * native handle and adds no behaviour of its own.
 */
using System;
using MonoMac.Foundation;
using MonoMac.AppKit;
using MonoMac.CoreGraphics;

namespace ElbeNor
{
    [Register("LanguagePage")]
	public class LanguagePage : NSViewController
    {
        public LanguagePage (IntPtr handle) : base (handle)
        {
        }
		void ReleaseDesignerOutlets ()
		{
		}
    }
}
