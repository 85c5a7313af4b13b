// Stand-in for Cocoa's NSWorkspace (MonoMac.AppKit): opening a URL (a help page, a web site) in the user's browser.
// There is no browser here: OpenUrl writes "[open] <url>" to standard output, as the screen does for a window, and
// keeps the URL's path (file URLs) or text in Opened, a test hook.
using System;
using System.Collections.Generic;
using MonoMac.Foundation;

namespace MonoMac.AppKit
{
	public class NSWorkspace : NSObject
	{
		public static readonly List<string> Opened = new List<string>();
		public static NSWorkspace SharedWorkspace { get; } = new NSWorkspace();

		public bool OpenUrl(NSUrl url)
		{
			Opened.Add(url.Path);
			Console.WriteLine("[open] " + url.Path);
			return true;
		}
	}
}
