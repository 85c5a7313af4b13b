using System;

using MonoMac.Foundation;
using MonoMac.AppKit;

namespace ElbeNor
{
	/// <summary>
	/// Told of each step the NETFILE transmission goes through.
	/// </summary>
	public interface NetfileProgress
	{
		void NewStep();
	}

	/// <summary>
	/// The print / NETFILE wizard, shown as a sheet on the editor. With withPrint the return is
	/// printed through _printHelperView, otherwise it is sent by NETFILE. Its pages are named in
	/// PageId; this skeleton shows the window modally until Close is pressed.
	/// </summary>
	[Register ("NetfileWizard")]
	public partial class NetfileWizard : NSWindowController
	{
		bool _withPrint;
		public PrintHelperView _printHelperView;

		public NetfileWizard (IntPtr handle) : base (handle)
		{
		}

		public NetfileWizard (bool withPrint) : base ("NetfileWizard")
		{
			_withPrint = withPrint;
		}

		public bool WithPrint
		{
			get { return _withPrint; }
		}

		public void ShowModal (NSWindow parent)
		{
			this.Window.Title = _withPrint ? "Print the return" : "NETFILE the return";
			NSApplication.SharedApplication.BeginSheet (this.Window, parent);
			NSApplication.SharedApplication.RunModalForWindow (this.Window);
		}

		[Action ("CloseClicked:")]
		void CloseClicked (NSObject sender)
		{
			NSApplication.SharedApplication.StopModal ();
			NSApplication.SharedApplication.EndSheet (this.Window);
			this.Window.OrderOut (sender);
		}
	}
}
