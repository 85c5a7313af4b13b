using System;
using System.Text.RegularExpressions;

using MonoMac.Foundation;
using MonoMac.AppKit;

namespace ElbeNor
{
	/// <summary>
	/// Message boxes, links and the OS check shared by the windows and dialogs.
	/// </summary>
	public static class Utilities
	{
		/// <summary>
		/// Shows text in a modal message box (a sheet on parent) with the buttons asked for and
		/// answers the one pressed. Close answers OK. A box dismissed without a button answers
		/// Cancel when it has one, else No, else OK.
		/// </summary>
		public static DialogResult ShowMessage(NSWindow parent, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			MessageBox box = new MessageBox();
			return box.Show(parent, text, caption, buttons, icon);
		}

		/// <summary>
		/// Turns a label into a link to url: shown in blue, url as its tool tip, a click opens it.
		/// </summary>
		public static void MakeLink(NSTextField field, string url)
		{
			field.TextColor = NSColor.Blue;
			field.ToolTip = url;
			field.Activated += delegate
			{
				NSWorkspace.SharedWorkspace.OpenUrl(new NSUrl(url));
			};
		}

		/// <summary>
		/// Warns, without stopping, on an OS older than 10.6, the oldest the forms draw on.
		/// </summary>
		public static void CheckOsVersion(NSWindow parent)
		{
			Match m = Regex.Match(NSProcessInfo.ProcessInfo.OperatingSystemVersionString ?? string.Empty, @"(\d+)\.(\d+)");
			if (m.Success && int.Parse(m.Groups[1].Value) == 10 && int.Parse(m.Groups[2].Value) < 6)
				ShowMessage(parent, "This program needs Mac OS X 10.6 or later; some forms may not show properly.",
					"Operating system", MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		/// <summary>
		/// Sets a Yes/No button pair from a stored "Yes"/"No" (anything else: neither on).
		/// </summary>
		internal static void ShowYesNo(NSButton yes, NSButton no, string value)
		{
			yes.State = value == "Yes" ? NSCellStateValue.On : NSCellStateValue.Off;
			no.State = value == "No" ? NSCellStateValue.On : NSCellStateValue.Off;
		}

		/// <summary>
		/// Answers "Yes", "No" or "" for a button pair.
		/// </summary>
		internal static string YesNo(NSButton yes, NSButton no)
		{
			return yes.State == NSCellStateValue.On ? "Yes" : no.State == NSCellStateValue.On ? "No" : string.Empty;
		}

		/// <summary>
		/// Keeps a pair exclusive: the one clicked on turns the other off.
		/// </summary>
		internal static void PairClicked(NSObject sender, NSButton yes, NSButton no)
		{
			if (sender == yes && yes.State == NSCellStateValue.On)
				no.State = NSCellStateValue.Off;
			else if (sender == no && no.State == NSCellStateValue.On)
				yes.State = NSCellStateValue.Off;
		}
	}

	/// <summary>
	/// The message box of Utilities.ShowMessage: nib "MessageBox", a text and up to three buttons
	/// whose tags are the DialogResult they answer.
	/// </summary>
	[Register ("MessageBox")]
	public partial class MessageBox : NSWindowController
	{
		DialogResult _result;

		public MessageBox(IntPtr handle) : base(handle)
		{
		}

		public MessageBox() : base("MessageBox")
		{
		}

		public DialogResult Show(NSWindow parent, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			NSWindow window = Window;	// loads the nib, and with it the outlets
			DialogResult[] answers;
			switch (buttons)
			{
				case MessageBoxButtons.OKCancel: answers = new[] { DialogResult.OK, DialogResult.Cancel }; break;
				case MessageBoxButtons.YesNo: answers = new[] { DialogResult.Yes, DialogResult.No }; break;
				case MessageBoxButtons.YesNoCancel: answers = new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel }; break;
				default: answers = new[] { DialogResult.OK }; break;
			}
			NSButton[] bnts = new NSButton[] { _button1, _button2, _button3 };
			for (int i = 0; i < bnts.Length; i++)
			{
				bnts[i].Hidden = i >= answers.Length;
				if (i < answers.Length)
				{
					bnts[i].Tag = (int)answers[i];
					bnts[i].Title = buttons == MessageBoxButtons.Close ? "Close" : answers[i].ToString();
				}
			}
			_result = Array.IndexOf(answers, DialogResult.Cancel) >= 0 ? DialogResult.Cancel : answers[answers.Length - 1];
			Window.Title = caption;
			_message.StringValue = text;
			_icon.StringValue = icon.ToString();

			if (parent != null)
				NSApplication.SharedApplication.BeginSheet(Window, parent);
			NSApplication.SharedApplication.RunModalForWindow(Window);
			if (parent != null)
				NSApplication.SharedApplication.EndSheet(Window);
			Window.OrderOut(this);
			return _result;
		}

		[Action ("ButtonClicked:")]
		void ButtonClicked(NSObject sender)
		{
			_result = (DialogResult)(int)((NSButton)sender).Tag;
			NSApplication.SharedApplication.StopModal();
		}

		[Outlet] NSTextField _message { get; set; }
		[Outlet] NSTextField _icon { get; set; }
		[Outlet] NSButton _button1 { get; set; }
		[Outlet] NSButton _button2 { get; set; }
		[Outlet] NSButton _button3 { get; set; }
	}
}
