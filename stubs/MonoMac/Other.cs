// Stand-in for Cocoa (MonoMac.CoreGraphics, .CoreAnimation, .ObjCRuntime, .WebKit): drawing calls do nothing,
// animations end at once, dlopen of a missing file answers IntPtr.Zero.
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using MonoMac.AppKit;
using MonoMac.Foundation;

namespace MonoMac.CoreGraphics
{
	public struct CGAffineTransform
	{
		public float xx, yx, xy, yy, x0, y0;
		public static CGAffineTransform MakeIdentity() { return new CGAffineTransform { xx = 1, yy = 1 }; }
	}

	public class CGColorSpace : IDisposable
	{
		public static CGColorSpace CreateDeviceRGB() { return new CGColorSpace(); }
		public void Dispose() { }
	}

	public class CGColor : IDisposable
	{
		/// <summary>
		/// The color space argument is ignored and only a copy of the components is kept, unlike
		/// Core Graphics, where the color is defined in that space.
		/// </summary>
		public CGColor(CGColorSpace space, float[] components) { Components = (float[])components.Clone(); }
		public float[] Components { get; }
		public void Dispose() { }
	}

	public class CGContext : IDisposable
	{
		public CGAffineTransform TextMatrix { get; set; }
		public void BeginPath() { }
		public void AddLines(PointF[] points) { }
		public void AddRect(RectangleF rect) { }
		public void StrokePath() { }
		public void FillRect(RectangleF rect) { }
		public void SetFillColor(CGColor color) { }
		public void SetStrokeColor(CGColor color) { }
		public void SetLineWidth(float w) { }
		public void Dispose() { }
	}
}

namespace MonoMac.CoreAnimation
{
	public class CAAnimationStateEventArgs : EventArgs
	{
		public CAAnimationStateEventArgs(bool finished) { Finished = finished; }
		public bool Finished { get; }
	}

	public class CAAnimation : NSObject
	{
		public double Duration { get; set; }
		public bool AutoReverses { get; set; }
		public string FillMode { get; set; }
		public bool RemovedOnCompletion { get; set; } = true;
		public event EventHandler<CAAnimationStateEventArgs> AnimationStopped;
		internal void Finish() { AnimationStopped?.Invoke(this, new CAAnimationStateEventArgs(true)); }
	}

	public class CAPropertyAnimation : CAAnimation
	{
		public string KeyPath { get; set; }
	}

	public class CABasicAnimation : CAPropertyAnimation
	{
		public static CABasicAnimation FromKeyPath(string path) { return new CABasicAnimation { KeyPath = path }; }
		public NSObject From { get; set; }
		public NSObject To { get; set; }
	}

	public static class CAFillMode
	{
		public static string Forwards { get { return "forwards"; } }
		public static string Backwards { get { return "backwards"; } }
		public static string Both { get { return "both"; } }
		public static string Removed { get { return "removed"; } }
	}

	public class CALayer : NSObject
	{
		public RectangleF Frame { get; set; }

		/// <summary>The animation ends at once: AnimationStopped fires before this returns.</summary>
		public void AddAnimation(CAAnimation animation, string key) { animation.Finish(); }
	}
}

namespace MonoMac.ObjCRuntime
{
	public static class Dlfcn
	{
		[DllImport("libdl.so.2", EntryPoint = "dlopen")]
		static extern IntPtr native_dlopen(string path, int mode);

		/// <summary>A missing file answers IntPtr.Zero.</summary>
		public static IntPtr dlopen(string path, int mode)
		{
			if (string.IsNullOrEmpty(path) || !System.IO.File.Exists(path))
				return IntPtr.Zero;
			try { return native_dlopen(path, mode == 0 ? 2 : mode); } catch (Exception) { return IntPtr.Zero; }
		}
	}
}

namespace MonoMac.WebKit
{
	/// <summary>
	/// A plain view in this stub: it loads and shows no web content, unlike WebKit's WebView.
	/// </summary>
	public class WebView : NSView
	{
		public WebView() { }
		public WebView(IntPtr handle) : base(handle) { }
	}
}
