// Stand-in for Cocoa (MonoMac.AppKit): the application and its run loop, windows, panels, controllers,
// modal sessions, the screen, graphics contexts and printing.
//
// Test hooks (all static on NSApplication unless said otherwise):
//   AfterLaunch      Action<NSApplication>: called inside NSApplication.Main once FinishedLaunching is done.
//                    When it returns, Main returns too (terminated or not); without it Main waits for Terminate/Stop.
//                    It is not called when Stop/Terminate came during launching. What it throws goes on to
//                    MainClass.Main (which writes a crash report and returns) and is kept in AfterLaunchError:
//                    collect results in the hook and assert after Main returns.
//   ModalHandlers    Queue<Action<NSWindow>>: each modal session (RunModalForWindow, NSSavePanel/NSOpenPanel.RunModal)
//                    takes the next handler; when the queue is empty ModalHandler is used; with neither, the
//                    session ends at once, cancelled. The handler acts inside the dialog (TypeText, PerformClick
//                    on OK, which calls StopModal). Sessions nest: a handler may start another session.
//                    Panels: set panel.Url (OK, RunModal answers 1) or leave it null (Cancel, 0).
//   Windows          the windows shown now (the screen); every window shown writes "[window] <title>" to stdout.
//   Terminated       true once Terminate went through; ModalWindow: the window of the innermost modal session.
//   FindMenuItem(title)  a MainMenu item, depth first.
// Triggers (instance methods; each sends the xib's action to its target by selector name, then raises the event):
//   NSControl.PerformClick(sender)      click: a switch/toggle/radio button changes State first; Activated
//   NSPopUpButton.Choose(index|title)   pick an item, then action and Activated
//   NSTextField.TypeText(text)          the user types text (the formatter may refuse it:
//                                       DidFailToValidatePartialString); Changed
//   NSTextField.EndEditing()            EditingEnded, then the action
//   NSActionCell.PerformClick(sender)   a cell (e.g. a radio cell of an NSMatrix: the others turn off); Activated
//   NSMenuItem.PerformClick()           a menu choice (a disabled item does nothing); Activated
//   NSTableView.ClickRow(row), DoubleClickRow(row), NSControl.PerformDoubleClick()   Activated / DoubleClick
//   NSOutlineView.SelectRow(row, false) the delegate's SelectionDidChange; ExpandItem, ReloadData ask the data
//                                       source and show each cell (WillDisplayCell); TextAtRow(row), RowCount
//   NSWindow.PerformClose(sender)       the delegate's WindowShouldClose may veto; else Close: WillClose, hidden
// Lookups for tests: NSWindow.AllViews(), NSView.AllSubviews(), NibLoader.Find(owner, id),
// NibLoader.Outlet(obj, name) (private outlets too).
// The stand-in printer: NSPrintOperation.RunOperation appends the text drawn on each page to the file named by
// the environment variable MONOMAC_PRINTER ("=== page N ===" line, then one line per string drawn). Pages: the
// view's KnowsPageRange when it answers true, else RectForPage(1, 2, ...) until it answers an empty rect.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using MonoMac.CoreGraphics;
using MonoMac.Foundation;

namespace MonoMac.AppKit
{
	public enum NSApplicationTerminateReply { Cancel, Now, Later }
	public enum NSRunResponse { Stopped = -1000, Aborted = -1001, Continues = -1002 }

	public class NSApplicationDelegate : NSObject
	{
		public NSApplicationDelegate() { }
		public NSApplicationDelegate(IntPtr handle) : base(handle) { }
		public virtual void FinishedLaunching(NSObject notification) { }
		public virtual NSApplicationTerminateReply ApplicationShouldTerminate(NSApplication sender) { return NSApplicationTerminateReply.Now; }
		public virtual bool OpenFile(NSApplication sender, string filename) { return false; }
		public virtual void OpenFiles(NSApplication sender, string[] filenames) { foreach (var f in filenames) OpenFile(sender, f); }
	}

	public class NSApplication : NSResponder
	{
		public static Action<NSApplication> AfterLaunch;
		public static Exception AfterLaunchError;
		public static Action<NSWindow> ModalHandler;
		public static readonly Queue<Action<NSWindow>> ModalHandlers = new Queue<Action<NSWindow>>();

		static NSApplication shared;
		/// <summary>Made on first use when Init was not called (tests that build controllers without Main).</summary>
		public static NSApplication SharedApplication { get { return shared ?? (shared = new NSApplication()); } }
		readonly Queue<Action> posted = new Queue<Action>();
		readonly Stack<Session> sessions = new Stack<Session>();
		internal readonly List<NSWindow> shown = new List<NSWindow>();
		bool stopped, looping, terminating;
		Thread mainThread;

		class Session { public NSWindow Window; public bool Ended; public int Code = (int)NSRunResponse.Aborted; }

		/// <summary>Makes a fresh application (each call starts over: no windows, no delegate).</summary>
		public static void Init() { shared = new NSApplication(); }

		public NSObject WeakDelegate { get; set; }
		public NSApplicationDelegate Delegate { get { return WeakDelegate as NSApplicationDelegate; } set { WeakDelegate = value; } }
		public NSMenu MainMenu { get; set; }
		public bool Terminated { get; private set; }
		public NSWindow[] Windows { get { return shown.ToArray(); } }
		/// <summary>For tests: the first menu item of MainMenu (searched depth first) with this title.</summary>
		public NSMenuItem FindMenuItem(string title) { return Find(MainMenu, title); }

		static NSMenuItem Find(NSMenu m, string title)
		{
			foreach (var i in m?.Items ?? new NSMenuItem[0])
				if ((i.Title == title ? i : Find(i.Submenu, title)) is NSMenuItem f)
					return f;
			return null;
		}

		public NSWindow ModalWindow { get { return sessions.Count > 0 ? sessions.Peek().Window : null; } }

		/// <summary>Loads MainMenu.xib (its NSApplicationDelegate becomes the delegate), hands files named in
		/// <paramref name="args"/> to OpenFiles, calls FinishedLaunching, then AfterLaunch, and runs until
		/// Terminate or Stop.</summary>
		public static void Main(string[] args)
		{
			var app = SharedApplication;
			app.mainThread = Thread.CurrentThread;
			var top = NibLoader.Load("MainMenu", app);
			if (app.WeakDelegate == null)
				app.WeakDelegate = top.OfType<NSApplicationDelegate>().FirstOrDefault();
			var files = (args ?? new string[0]).Where(File.Exists).ToArray();
			if (files.Length > 0)
				app.Delegate?.OpenFiles(app, files);
			app.Delegate?.FinishedLaunching(new NSNotification());
			if (app.stopped)
				return;
			AfterLaunchError = null;
			if (AfterLaunch != null)
			{
				try { AfterLaunch(app); }
				catch (Exception e) { AfterLaunchError = e; throw; }
				return;
			}
			app.looping = true;
			while (true)
			{
				Action a;
				lock (app.posted)
				{
					while (app.posted.Count == 0 && !app.stopped)
						Monitor.Wait(app.posted);
					if (app.stopped)
					{
						app.looping = false;
						return;
					}
					a = app.posted.Dequeue();
				}
				a();
			}
		}

		// Actions for the main thread run in the run loop while it waits (no AfterLaunch), else at once.
		internal static void Post(Action a)
		{
			var app = shared;
			if (app == null || !app.looping) { a(); return; }
			lock (app.posted) { app.posted.Enqueue(a); Monitor.PulseAll(app.posted); }
		}

		internal static void Invoke(Action a)
		{
			var app = shared;
			if (app == null || !app.looping || app.mainThread == Thread.CurrentThread) { a(); return; }
			using (var done = new ManualResetEventSlim())
			{
				Post(() => { try { a(); } finally { done.Set(); } });
				done.Wait();
			}
		}

		/// <summary>Asks the delegate's ApplicationShouldTerminate; on Now the run loop ends and Main returns
		/// (the process does not exit).</summary>
		public void Terminate(NSObject sender)
		{
			if (Terminated || terminating)
				return;
			terminating = true;
			NSApplicationTerminateReply reply;
			try { reply = Delegate?.ApplicationShouldTerminate(this) ?? NSApplicationTerminateReply.Now; }
			finally { terminating = false; }
			if (reply != NSApplicationTerminateReply.Now)
				return;
			Terminated = true;
			foreach (var s in sessions)
				s.Ended = true;
			Stop(sender);
		}

		public void Stop(NSObject sender)
		{
			lock (posted) { stopped = true; Monitor.PulseAll(posted); }
		}

		public void BeginSheet(NSWindow sheet, NSWindow docWindow) { sheet.Show(); }
		public void EndSheet(NSWindow sheet) { sheet.Hide(); }
		public void EndSheet(NSWindow sheet, int returnCode) { sheet.Hide(); }

		/// <summary>A modal session: shows the window, runs the test's modal handler (see the top of this file)
		/// and answers the code given to StopModal/StopModalWithCode (Aborted when nothing stopped it).</summary>
		public int RunModalForWindow(NSWindow window)
		{
			window.Show();
			return RunSession(window);
		}

		internal int RunSession(NSWindow window)
		{
			var s = new Session { Window = window };
			sessions.Push(s);
			try
			{
				var h = ModalHandlers.Count > 0 ? ModalHandlers.Dequeue() : ModalHandler;
				if (h != null && !Terminated)
					h(window);
			}
			finally
			{
				while (sessions.Count > 0 && sessions.Pop() != s) { }
			}
			return s.Code;
		}

		public void StopModal() { StopModalWithCode((int)NSRunResponse.Stopped); }
		public void AbortModal() { StopModalWithCode((int)NSRunResponse.Aborted); }

		public void StopModalWithCode(int code)
		{
			var s = sessions.FirstOrDefault(x => !x.Ended);
			if (s != null) { s.Ended = true; s.Code = code; }
		}

		/// <summary>Sends an action by selector name: the target's method carrying [Action]/[Export] with that
		/// selector (private too), or else named like the selector without its colon.</summary>
		internal static void SendAction(NSObject target, string selector, NSObject sender)
		{
			if (target == null || string.IsNullOrEmpty(selector))
				return;
			var m = FindAction(target.GetType(), selector);
			if (m == null)
				throw new MissingMethodException(target.GetType().Name, selector);
			var ps = m.GetParameters();
			object arg = sender;
			if (ps.Length == 1 && !ps[0].ParameterType.IsInstanceOfType(sender))
				arg = ps[0].ParameterType == typeof(NSArray) && sender is NSTableView t && t.Content != null
					? NSArray.FromObjects(t.Content.SelectedObjects) : null;
			try
			{
				m.Invoke(target, ps.Length == 0 ? new object[0] : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		internal static MethodInfo FindAction(Type t, string selector)
		{
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (; t != null; t = t.BaseType)
			{
				var ms = t.GetMethods(all).Where(x => x.GetParameters().Length <= 1).ToArray();
				var m = ms.FirstOrDefault(x => x.GetCustomAttributes<ExportAttribute>().Any(a => a.Selector == selector && !(a is OutletAttribute)))
					?? ms.FirstOrDefault(x => x.Name == selector.TrimEnd(':') && x.GetMethodBody() != null);
				if (m != null)
					return m;
			}
			return null;
		}
	}

	// ---- windows ----

	public class NSWindowDelegate : NSObject
	{
		public NSWindowDelegate() { }
		public NSWindowDelegate(IntPtr handle) : base(handle) { }
		public virtual bool WindowShouldClose(NSObject sender) { return true; }
		public virtual void WillClose(NSNotification notification) { }
	}

	public class NSWindow : NSResponder
	{
		NSView contentView;
		public NSWindow() { Init(); }
		public NSWindow(IntPtr handle) : base(handle) { Init(); }
		public NSWindow(NSCoder coder) : base(coder) { Init(); }
		void Init() { ContentView = new NSView(); }

		public string Title { get; set; } = "";
		public RectangleF Frame { get; set; } = new RectangleF(0, 0, 480, 360);
		public void SetFrame(RectangleF frame, bool display) { Frame = frame; }
		public NSView ContentView { get { return contentView; } set { contentView = value; if (value != null) value.window = this; } }
		public NSWindowDelegate Delegate { get; set; }
		public NSWindowController WindowController { get; set; }
		public bool ViewsNeedDisplay { get; set; }
		public event EventHandler WillClose;

		bool visible;
		public bool IsVisible { get { return visible; } set { if (value) Show(); else Hide(); } }
		public void MakeKeyAndOrderFront(NSObject sender) { Show(); }
		public void OrderFront(NSObject sender) { Show(); }
		public void OrderOut(NSObject sender) { Hide(); }
		public bool MakeFirstResponder(NSResponder aResponder) { return aResponder == null || aResponder.BecomeFirstResponder(); }

		/// <summary>Shows the window: writes "[window] title" to standard output if it was hidden.</summary>
		internal void Show()
		{
			if (visible)
				return;
			visible = true;
			Console.WriteLine("[window] " + Title);
			NSApplication.SharedApplication.shown.Add(this);
		}

		internal void Hide()
		{
			visible = false;
			NSApplication.SharedApplication.shown.Remove(this);
		}

		/// <summary>Trigger: the close button. The delegate's WindowShouldClose may veto; else Close.</summary>
		public void PerformClose(NSObject sender)
		{
			if (Delegate != null && !Delegate.WindowShouldClose(sender ?? this))
				return;
			Close();
		}

		/// <summary>Closes the window: raises WillClose (event and delegate), then hides it.</summary>
		public void Close()
		{
			WillClose?.Invoke(this, EventArgs.Empty);
			Delegate?.WillClose(new NSNotification());
			Hide();
		}

		/// <summary>All views of the window, for tests.</summary>
		public IEnumerable<NSView> AllViews() { return new[] { ContentView }.Concat(ContentView.AllSubviews()); }
	}

	public class NSPanel : NSWindow
	{
		public NSPanel() { }
		public NSPanel(IntPtr handle) : base(handle) { }
		public NSPanel(NSCoder coder) : base(coder) { }
		public bool FloatingPanel { get; set; }
		public bool HidesOnDeactivate { get; set; }
		public bool CanHide { get; set; }
	}

	public class NSSavePanel : NSPanel
	{
		int code;
		public NSSavePanel() { Title = "Save"; }
		public static NSSavePanel SavePanel { get { return new NSSavePanel(); } }
		public string[] AllowedFileTypes { get; set; }
		public NSUrl DirectoryUrl { get; set; }
		public string NameFieldStringValue { get; set; }
		/// <summary>The chosen file: the modal handler sets it to press OK.</summary>
		public NSUrl Url { get; set; }
		public string Filename { get { return Url?.Path; } }

		/// <summary>A modal session with the test's handler (see NSApplication): 1 (OK) when the handler set Url
		/// (or StopModalWithCode's code), else 0 (Cancel).</summary>
		public int RunModal()
		{
			Url = null;
			Show();
			int c = NSApplication.SharedApplication.RunSession(this);
			Hide();
			return c >= 0 ? c : Url != null ? 1 : 0;
		}
	}

	public class NSOpenPanel : NSSavePanel
	{
		public NSOpenPanel() { Title = "Open"; }
		public static NSOpenPanel OpenPanel { get { return new NSOpenPanel(); } }
		public bool AllowsMultipleSelection { get; set; }
		public bool CanChooseFiles { get; set; } = true;
		public bool CanChooseDirectories { get; set; }
		public NSUrl[] Urls { get { return Url == null ? new NSUrl[0] : new[] { Url }; } }
	}

	// ---- controllers ----

	public class NSWindowController : NSResponder
	{
		readonly string nibName;
		NSWindow window;
		bool loaded;
		public NSWindowController(IntPtr handle) : base(handle) { }
		public NSWindowController(NSCoder coder) : base(coder) { }
		public NSWindowController(string windowNibName) { nibName = windowNibName; }
		public NSWindowController(NSWindow window) { Window = window; }
		public string WindowNibName { get { return nibName; } }

		/// <summary>The first get loads the nib (outlets, actions, AwakeFromNib), then calls WindowDidLoad.</summary>
		public NSWindow Window
		{
			get
			{
				if (window == null && !loaded && nibName != null)
				{
					loaded = true;
					NibLoader.Load(nibName, this);
					WindowDidLoad();
				}
				return window;
			}
			set
			{
				window = value;
				if (value != null)
					value.WindowController = this;
			}
		}

		public bool IsWindowLoaded { get { return window != null; } }
		public virtual void WindowDidLoad() { }
		public virtual void ShowWindow(NSObject sender) { Window?.MakeKeyAndOrderFront(sender); }
		public virtual void Close() { Window?.Close(); }
	}

	public class NSViewController : NSResponder
	{
		readonly string nibName;
		NSView view;
		bool loaded;
		public NSViewController(IntPtr handle) : base(handle) { }
		public NSViewController(NSCoder coder) : base(coder) { }
		public NSViewController(string nibName, NSBundle bundle) { this.nibName = nibName; }
		public string NibName { get { return nibName; } }

		/// <summary>The first get calls LoadView.</summary>
		public NSView View
		{
			get { if (view == null && !loaded) LoadView(); return view; }
			set { view = value; }
		}

		/// <summary>Loads the nib once (outlets, actions, AwakeFromNib); later calls do nothing.</summary>
		public virtual void LoadView()
		{
			if (loaded)
				return;
			loaded = true;
			if (nibName != null)
				NibLoader.Load(nibName, this);
		}
	}

	// ---- screen, drawing, printing ----

	public class NSScreen : NSObject
	{
		public static NSScreen MainScreen { get; } = new NSScreen();
		public static NSScreen[] Screens { get { return new[] { MainScreen }; } }
		public RectangleF Frame { get { return new RectangleF(0, 0, 1440, 900); } }
		public RectangleF VisibleFrame { get { return new RectangleF(0, 0, 1440, 878); } }

		/// <summary>NSDeviceSize (1440 x 900) and NSScreenNumber (1); the native CoreGraphics stand-in answers
		/// 331 x 207 mm for it.</summary>
		public NSDictionary DeviceDescription
		{
			get
			{
				return NSDictionary.FromObjectsAndKeys(
					new NSObject[] { NSValue.FromSizeF(new SizeF(1440, 900)), NSValue.ValueFromPointer(new IntPtr(1)) },
					new NSObject[] { new NSString("NSDeviceSize"), new NSString("NSScreenNumber") });
			}
		}
	}

	public class NSGraphicsContext : NSObject
	{
		static readonly NSGraphicsContext screen = new NSGraphicsContext(true);
		static NSGraphicsContext current;
		internal readonly List<string> Texts = new List<string>();
		NSGraphicsContext(bool toScreen) { IsDrawingToScreen = toScreen; }

		/// <summary>Never null: the screen context (records nothing) unless a print operation is running.</summary>
		public static NSGraphicsContext CurrentContext { get { return current ?? screen; } set { current = value; } }
		public bool IsDrawingToScreen { get; }
		public CGContext GraphicsPort { get; } = new CGContext();
		public static void GlobalSaveGraphicsState() { }
		public static void GlobalRestoreGraphicsState() { }

		internal static void Record(string text, PointF at)
		{
			var c = CurrentContext;
			if (!c.IsDrawingToScreen && !string.IsNullOrEmpty(text))
				c.Texts.Add(text);
		}

		internal static NSGraphicsContext ForPrinting() { return new NSGraphicsContext(false); }
	}

	[Flags] public enum NSPrintPanelOptions { ShowsCopies = 1, ShowsPageRange = 2, ShowsPaperSize = 4, ShowsOrientation = 8, ShowsScaling = 16, ShowsPrintSelection = 32 }
	public enum NSPrintingPaginationMode { Auto, Fit, Clip }

	public class NSPrintInfo : NSObject
	{
		public SizeF PaperSize { get; set; } = new SizeF(612, 792);
		public float TopMargin { get; set; } = 90;
		public float BottomMargin { get; set; } = 90;
		public float LeftMargin { get; set; } = 72;
		public float RightMargin { get; set; } = 72;
		public float ScalingFactor { get; set; } = 1;
		public NSPrintingPaginationMode HorizontalPagination { get; set; }
		public NSPrintingPaginationMode VerticalPagination { get; set; }
	}

	public class NSPrintPanel : NSObject
	{
		public NSPrintPanelOptions Options { get; set; }
	}

	public class NSPrintOperation : NSObject
	{
		NSView view;
		public static NSPrintOperation FromView(NSView view) { return new NSPrintOperation { view = view }; }
		public NSPrintInfo PrintInfo { get; set; } = new NSPrintInfo();
		public NSPrintPanel PrintPanel { get; } = new NSPrintPanel();
		public bool ShowsPrintPanel { get; set; } = true;

		/// <summary>Asks the view for its pages (RectForPage): those KnowsPageRange names when it answers true,
		/// else 1, 2, ... until an empty rect (at most 1000); draws each page (the view and its subviews' DrawRect,
		/// with a printing context) and appends the text drawn on it to the file named by MONOMAC_PRINTER (nothing
		/// is written when it is unset).</summary>
		public bool RunOperation()
		{
			var path = Environment.GetEnvironmentVariable("MONOMAC_PRINTER");
			var pages = new List<List<string>>();
			var saved = NSGraphicsContext.CurrentContext;
			try
			{
				var range = new NSRange(1, 1000);
				bool known = view.KnowsPageRange(ref range);
				for (int n = range.Location; n < range.Location + range.Length; n++)
				{
					var r = view.RectForPage(n);
					if (r.Width <= 0 || r.Height <= 0)
						break;
					var ctx = NSGraphicsContext.ForPrinting();
					NSGraphicsContext.CurrentContext = ctx;
					Draw(view, r);
					pages.Add(ctx.Texts);
					NSGraphicsContext.CurrentContext = saved;
				}
				if (!known && pages.Count == range.Length)
					Console.Error.WriteLine("[print] RectForPage never answered an empty rect; stopped after " + pages.Count + " pages");
			}
			finally
			{
				NSGraphicsContext.CurrentContext = saved;
			}
			if (!string.IsNullOrEmpty(path))
				using (var w = File.AppendText(path))
					for (int i = 0; i < pages.Count; i++)
					{
						w.WriteLine("=== page " + (i + 1) + " ===");
						foreach (var t in pages[i])
							w.WriteLine(t);
					}
			return true;
		}

		static void Draw(NSView v, RectangleF r)
		{
			v.DrawRect(r);
			foreach (var s in v.Subviews)
				if (!s.Hidden)
					Draw(s, s.Bounds);
		}
	}
}
