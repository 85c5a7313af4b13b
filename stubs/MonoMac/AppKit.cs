// Stand-in for Cocoa (MonoMac.AppKit): views, controls, cells, menus, fonts and colours. They hold state and
// draw nothing; events fire when code, a test or the nib loader triggers them (PerformClick, TypeText, ...).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using MonoMac.CoreAnimation;
using MonoMac.CoreGraphics;
using MonoMac.Foundation;

namespace MonoMac.AppKit
{
	public enum NSBezelStyle { Rounded = 1, RegularSquare = 2, SmallSquare = 10, RoundRect = 12 }
	public enum NSButtonType { MomentaryLightButton = 0, PushOnPushOff = 1, Toggle = 2, Switch = 3, Radio = 4, MomentaryChange = 5 }
	public enum NSCellImagePosition { NoImage, ImageOnly, ImageLeft, ImageRight, ImageBelow, ImageAbove, ImageOverlaps }
	public enum NSCellStateValue { Mixed = -1, Off = 0, On = 1 }
	[Flags] public enum NSFontTraitMask { Italic = 1, Bold = 2, Unbold = 4, Poster = 0x100 }
	public enum NSMatrixMode { Radio, Highlight, List, Track }
	public enum NSTextAlignment { Left, Right, Center, Justified, Natural }
	[Flags] public enum NSViewResizingMask { NotSizable = 0, MinXMargin = 1, WidthSizable = 2, MaxXMargin = 4, MinYMargin = 8, HeightSizable = 16, MaxYMargin = 32 }

	public class NSResponder : NSObject
	{
		public NSResponder() { }
		public NSResponder(IntPtr handle) : base(handle) { }
		public NSResponder(NSCoder coder) : base(coder) { }
		public virtual bool BecomeFirstResponder() { return true; }
		public virtual bool ResignFirstResponder() { return true; }
	}

	public class NSView : NSResponder
	{
		readonly List<NSView> subviews = new List<NSView>();
		bool wantsLayer;
		public NSView() { }
		public NSView(IntPtr handle) : base(handle) { }
		public NSView(NSCoder coder) : base(coder) { }
		public NSView(RectangleF frame) { Frame = frame; }

		public RectangleF Frame { get; set; }
		/// <summary>
		/// Bounds always has a zero origin and the frame's size here, and setting it resizes the
		/// frame; in Cocoa, bounds are kept apart from the frame, and setting them changes the
		/// view's own coordinate system, not its frame.
		/// </summary>
		public RectangleF Bounds { get { return new RectangleF(PointF.Empty, Frame.Size); } set { SetFrameSize(value.Size); } }
		public void SetFrameOrigin(PointF p) { Frame = new RectangleF(p, Frame.Size); }
		public void SetFrameSize(SizeF s) { Frame = new RectangleF(Frame.Location, s); }
		public NSView[] Subviews { get { return subviews.ToArray(); } }
		public NSView Superview { get; private set; }
		internal NSWindow window;
		public NSWindow Window { get { return window ?? Superview?.Window; } }

		public virtual void AddSubview(NSView view)
		{
			view.RemoveFromSuperview();
			subviews.Add(view);
			view.Superview = this;
		}

		public void RemoveFromSuperview()
		{
			Superview?.subviews.Remove(this);
			Superview = null;
		}

		public bool Hidden { get; set; }
		bool needsDisplay, displaying;
		/// <summary>Cocoa draws a view so marked at the end of the event; with no run loop, the stand-in draws it at once.</summary>
		public bool NeedsDisplay
		{
			get { return needsDisplay; }
			set
			{
				needsDisplay = value;
				if (!value || displaying)
					return;
				displaying = true;
				DrawRect(Bounds);
				displaying = needsDisplay = false;
			}
		}
		public string ToolTip { get; set; }
		public NSViewResizingMask AutoresizingMask { get; set; }
		CALayer layer;
		public bool WantsLayer { get { return wantsLayer; } set { wantsLayer = value; } }
		/// <summary>Exists once this view or a view above it wants a layer.</summary>
		public CALayer Layer
		{
			get { return layer ?? (wantsLayer || Superview?.Layer != null ? layer = new CALayer { Frame = Frame } : null); }
			set { layer = value; }
		}
		/// <summary>
		/// LockFocus and UnlockFocus do nothing in this stub, whereas Cocoa makes the view the
		/// current drawing destination between them.
		/// </summary>
		public void LockFocus() { }
		public void UnlockFocus() { }
		public void AddTrackingArea(NSTrackingArea area) { }

		public virtual void DrawRect(RectangleF dirtyRect) { }
		public virtual RectangleF RectForPage(int pageNumber) { return RectangleF.Empty; }
		/// <summary>As Cocoa: a view that paginates itself answers true and its pages (Location = first, 1-based).</summary>
		public virtual bool KnowsPageRange(ref NSRange range) { return false; }
		public virtual RectangleF GetAlignmentRectForFrame(RectangleF frame) { return frame; }

		/// <summary>All views under this one (depth first), for tests looking for a control.</summary>
		public IEnumerable<NSView> AllSubviews() { return subviews.SelectMany(v => new[] { v }.Concat(v.AllSubviews())); }
	}

	public class NSTrackingArea : NSObject { }

	public class NSClipView : NSView
	{
		/// <summary>
		/// Does nothing in this stub; Cocoa scrolls the clip view so that the given point of its
		/// document becomes its origin.
		/// </summary>
		public void ScrollPoint(PointF p) { }
	}

	public class NSScroller : NSControl
	{
		public new float FloatValue { get; set; }
	}

	public class NSScrollView : NSView
	{
		NSView documentView;
		public NSScrollView() { }
		public NSScrollView(IntPtr handle) : base(handle) { }
		public NSScrollView(RectangleF frame) : base(frame) { }
		public bool HasVerticalScroller { get; set; }
		public bool HasHorizontalScroller { get; set; }
		public bool AutohidesScrollers { get; set; }
		public NSClipView ContentView { get; } = new NSClipView();
		public NSScroller VerticalScroller { get; set; } = new NSScroller();
		/// <summary>
		/// Gives the whole frame size here; Cocoa's content size leaves out the scrollers and the
		/// border.
		/// </summary>
		public SizeF ContentSize { get { return Frame.Size; } }
		public NSView DocumentView { get { return documentView; } set { documentView = value; if (value != null) ContentView.AddSubview(value); } }
	}

	public class NSBox : NSView
	{
		public NSBox() { }
		public NSBox(IntPtr handle) : base(handle) { }
		public string Title { get; set; }
		/// <summary>
		/// The box is its own content view in this stub; in Cocoa, the content view is a separate
		/// subview inside the box's border and title.
		/// </summary>
		public NSView ContentView { get { return this; } }
	}

	public class NSTabViewItem : NSObject
	{
		public NSTabViewItem() { }
		public NSTabViewItem(IntPtr handle) : base(handle) { }
		public string Label { get; set; }
		public NSView View { get; set; } = new NSView();
		public NSTabView TabView { get; internal set; }
	}

	public class NSTabView : NSView
	{
		readonly List<NSTabViewItem> items = new List<NSTabViewItem>();
		public NSTabViewItem[] Items { get { return items.ToArray(); } }
		public NSTabViewItem Selected { get; private set; }
		public void Add(NSTabViewItem item) { items.Add(item); item.TabView = this; if (Selected == null) Selected = item; }
		public void Remove(NSTabViewItem item) { items.Remove(item); if (Selected == item) Selected = items.FirstOrDefault(); }
		public void Select(NSTabViewItem item) { Selected = item; }
	}

	public class NSProgressIndicator : NSView
	{
		public bool Indeterminate { get; set; }
		public bool UsesThreadedAnimation { get; set; }
		public bool Animating { get; private set; }
		public void StartAnimation(NSObject sender) { Animating = true; }
		public void StopAnimation(NSObject sender) { Animating = false; }
	}

	public class NSText : NSView
	{
		/// <summary>
		/// Does nothing in this stub, whereas Cocoa selects all the text.
		/// </summary>
		public void SelectAll(NSObject sender) { }
	}

	public class NSTextStorage : NSMutableAttributedString
	{
		public NSTextStorage() : base("") { }
	}

	public class NSTextView : NSText
	{
		public NSTextStorage TextStorage { get; } = new NSTextStorage();
		/// <summary>
		/// Always appends at the end of the text; Cocoa inserts at the insertion point and replaces
		/// any selection.
		/// </summary>
		public void InsertText(NSObject text) { TextStorage.text += text?.ToString(); }
		public string Value { get { return TextStorage.Value; } }
	}

	// ---- cells ----

	public class NSCell : NSObject
	{
		public NSCell() { }
		public NSCell(IntPtr handle) : base(handle) { }
		public NSCell(string text) { StringValue = text; }
		public NSTextAlignment Alignment { get; set; }
		public NSColor BackgroundColor { get; set; }
		public bool Bordered { get; set; }
		public bool Editable { get; set; } = true;
		public bool Enabled { get; set; } = true;
		public NSFont Font { get; set; }
		public int Tag { get; set; }
		public NSCellStateValue State { get; set; }
		public virtual string StringValue { get; set; } = "";
		public string Title { get { return StringValue; } set { StringValue = value; } }
		public NSImage Image { get; set; }
		internal NSObject target;
		internal string action;
		internal NSMatrix matrix;
	}

	public class NSActionCell : NSCell
	{
		public NSActionCell() { }
		public NSActionCell(IntPtr handle) : base(handle) { }
		public event EventHandler Activated;

		/// <summary>Trigger: a click on the cell (a switch or radio cell turns on/toggles), then its action and Activated.</summary>
		public void PerformClick(NSObject sender)
		{
			if (!Enabled)
				return;
			bool radio = Radio || matrix?.Mode == NSMatrixMode.Radio;
			if (radio && matrix != null)
				foreach (var c in matrix.Cells)
					c.State = NSCellStateValue.Off;
			State = State == NSCellStateValue.On && !radio ? NSCellStateValue.Off : NSCellStateValue.On;
			if (action == null && matrix != null)
				matrix.SendAction();
			else
				NSApplication.SendAction(target, action, this);
			Activated?.Invoke(this, EventArgs.Empty);
		}
		internal bool Radio;
	}

	public class NSButtonCell : NSActionCell
	{
		public NSButtonCell() { }
		public NSButtonCell(IntPtr handle) : base(handle) { }
	}

	public class NSTextFieldCell : NSActionCell
	{
		public NSTextFieldCell() { }
		public NSTextFieldCell(IntPtr handle) : base(handle) { }
		public NSTextFieldCell(string text) { StringValue = text; }
		public bool DrawsBackground { get; set; }
		public NSColor TextColor { get; set; }
	}

	// ---- controls ----

	public class NSControl : NSView
	{
		NSCell cell;
		public NSControl() { }
		public NSControl(IntPtr handle) : base(handle) { }
		public NSControl(NSCoder coder) : base(coder) { }
		public NSControl(RectangleF frame) : base(frame) { }

		protected virtual NSCell CreateCell() { return new NSActionCell(); }
		public NSCell Cell { get { return cell ?? (cell = CreateCell()); } set { cell = value; } }
		public virtual string StringValue { get { return Cell.StringValue; } set { Cell.StringValue = value ?? ""; } }
		public NSAttributedString AttributedStringValue { get { return new NSAttributedString(StringValue); } set { StringValue = value?.ToString(); } }
		public int IntValue { get { int.TryParse(StringValue, out var i); return i; } set { StringValue = value.ToString(); } }
		public float FloatValue { get { float.TryParse(StringValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var f); return f; } set { StringValue = value.ToString(System.Globalization.CultureInfo.InvariantCulture); } }
		/// <summary>
		/// Enabled, Font and Alignment are stored on the control and not passed to its cell here;
		/// in Cocoa, a cell-based control forwards these to its cell.
		/// </summary>
		public bool Enabled { get; set; } = true;
		public int Tag { get { return Cell.Tag; } set { Cell.Tag = value; } }
		public NSFont Font { get; set; }
		public NSTextAlignment Alignment { get; set; }
		public NSFormatter Formatter { get; set; }
		public NSText CurrentEditor { get; } = new NSText();
		/// <summary>
		/// Does nothing in this stub; Cocoa selects the field's whole text in its field editor.
		/// </summary>
		public void SelectText(NSObject sender) { }

		/// <summary>Where the action goes (set by the nib loader's action connections).</summary>
		public NSObject Target { get { return Cell.target; } set { Cell.target = value; } }
		public string ActionSelector { get { return Cell.action; } set { Cell.action = value; } }

		public event EventHandler Activated;
		public event EventHandler DoubleClick;

		/// <summary>Trigger: a click. Buttons of a toggling type change state first; then the action is sent to the
		/// target by selector name and Activated is raised.</summary>
		public virtual void PerformClick(NSObject sender)
		{
			if (!Enabled)
				return;
			OnClick();
			SendAction();
		}

		internal virtual void OnClick() { }

		internal void SendAction()
		{
			NSApplication.SendAction(Target, ActionSelector, this);
			Activated?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>Trigger: a double click (raises DoubleClick).</summary>
		public void PerformDoubleClick() { DoubleClick?.Invoke(this, EventArgs.Empty); }
	}

	public class NSButton : NSControl
	{
		NSButtonType type = NSButtonType.MomentaryLightButton;
		public NSButton() { }
		public NSButton(IntPtr handle) : base(handle) { }
		public NSButton(RectangleF frame) : base(frame) { }
		protected override NSCell CreateCell() { return new NSButtonCell(); }
		public string Title { get { return Cell.StringValue; } set { Cell.StringValue = value ?? ""; } }
		public NSAttributedString AttributedTitle { get { return new NSAttributedString(Title); } set { Title = value?.ToString(); } }
		public NSCellStateValue State { get { return Cell.State; } set { Cell.State = value; } }
		public NSBezelStyle BezelStyle { get; set; }
		public bool Bordered { get; set; } = true;
		public NSImage Image { get; set; }
		public NSCellImagePosition ImagePosition { get; set; }
		public void SetButtonType(NSButtonType t) { type = t; }

		internal override void OnClick()
		{
			if (type == NSButtonType.Switch || type == NSButtonType.PushOnPushOff || type == NSButtonType.Toggle)
				State = State == NSCellStateValue.On ? NSCellStateValue.Off : NSCellStateValue.On;
			else if (type == NSButtonType.Radio)
				State = NSCellStateValue.On;
		}

		/// <summary>Button type as in Interface Builder (the nib loader sets it from type="switch|radio|...").</summary>
		public NSButtonType ButtonType { get { return type; } }
	}

	public class NSPopUpButton : NSButton
	{
		readonly List<NSMenuItem> items = new List<NSMenuItem>();
		int selected = -1;
		public NSPopUpButton() { }
		public NSPopUpButton(IntPtr handle) : base(handle) { }
		/// <summary>
		/// The pullsDown argument is ignored, so this stub always acts as a pop-up list and never
		/// as a pull-down menu.
		/// </summary>
		public NSPopUpButton(RectangleF frame, bool pullsDown) : base(frame) { }

		public NSMenuItem[] Items() { return items.ToArray(); }
		public int ItemCount { get { return items.Count; } }
		public void AddItem(string title) { AddItem(new NSMenuItem(title)); }
		internal void AddItem(NSMenuItem item) { items.Add(item); if (selected < 0) selected = 0; }
		public void AddItems(string[] titles) { foreach (var t in titles) AddItem(t); }
		public void RemoveAllItems() { items.Clear(); selected = -1; }
		public int IndexOfItem(string title) { return items.FindIndex(i => i.Title == title); }
		public int IndexOfSelectedItem { get { return selected; } }
		public NSMenuItem SelectedItem { get { return selected >= 0 && selected < items.Count ? items[selected] : null; } }
		public void SelectItem(int index) { selected = index >= 0 && index < items.Count ? index : -1; }
		public void SelectItem(string title) { SelectItem(IndexOfItem(title)); }
		public void SelectItemWithTag(int tag) { SelectItem(items.FindIndex(i => i.Tag == tag)); }
		public new string Title { get { return SelectedItem?.Title ?? ""; } set { SelectItem(value); } }
		public override string StringValue { get { return Title; } set { Title = value; } }
		internal override void OnClick() { }

		/// <summary>Trigger: the user picks item <paramref name="index"/> (selects it, then sends the action and Activated).</summary>
		public void Choose(int index) { SelectItem(index); SendAction(); }
		public void Choose(string title) { Choose(IndexOfItem(title)); }
	}

	public class NSTextField : NSControl
	{
		public NSTextField() { }
		public NSTextField(IntPtr handle) : base(handle) { }
		public NSTextField(NSCoder coder) : base(coder) { }
		public NSTextField(RectangleF frame) : base(frame) { }
		protected override NSCell CreateCell() { return new NSTextFieldCell(); }
		public NSColor BackgroundColor { get; set; }
		public NSColor TextColor { get; set; }
		public bool Bezeled { get; set; }
		public bool Bordered { get; set; }
		public bool DrawsBackground { get; set; }
		public bool Editable { get; set; } = true;
		public bool Selectable { get; set; } = true;
		public bool AllowsEditingTextAttributes { get; set; }

		public event EventHandler Changed;
		public event EventHandler EditingEnded;
		public event EventHandler<NSControlTextErrorEventArgs> DidFailToValidatePartialString;

		/// <summary>Trigger: the user types <paramref name="text"/> as the field's whole content. The formatter may
		/// refuse it (DidFailToValidatePartialString, value unchanged) or rewrite it; then Changed is raised.</summary>
		public void TypeText(string text)
		{
			string newText = null;
			NSString err = null;
			if (Formatter != null && !Formatter.IsPartialStringValid(text, out newText, out err))
			{
				DidFailToValidatePartialString?.Invoke(this, new NSControlTextErrorEventArgs(text, err?.ToString()));
				return;
			}
			if (newText != null)
				text = newText;
			StringValue = text;
			Changed?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>Trigger: editing ends (Tab/Return): raises EditingEnded, then sends the action.</summary>
		public void EndEditing()
		{
			EditingEnded?.Invoke(this, EventArgs.Empty);
			NSApplication.SendAction(Target, ActionSelector, this);
		}
	}

	public class NSControlTextErrorEventArgs : EventArgs
	{
		public NSControlTextErrorEventArgs(string str, string error) { Str = str; Error = error; }
		public string Str { get; }
		public string Error { get; }
	}

	public class NSSecureTextField : NSTextField
	{
		public NSSecureTextField() { }
		public NSSecureTextField(IntPtr handle) : base(handle) { }
	}

	public class NSDatePicker : NSControl
	{
		public NSDatePicker() { }
		public NSDatePicker(IntPtr handle) : base(handle) { }
		public NSDate DateValue { get; set; } = (NSDate)DateTime.Today;
		public NSDate MinDate { get; set; }
		public NSDate MaxDate { get; set; }
	}

	public class NSImageView : NSControl
	{
		public NSImageView() { }
		public NSImageView(IntPtr handle) : base(handle) { }
		public NSImageView(RectangleF frame) : base(frame) { }
		public NSImage Image { get; set; }
	}

	public class NSMatrix : NSControl
	{
		public NSMatrix() { }
		public NSMatrix(IntPtr handle) : base(handle) { }

		public NSMatrix(RectangleF frame, NSMatrixMode mode, NSCell prototype, int rows, int cols) : base(frame)
		{
			Mode = mode;
			var list = new List<NSCell>();
			for (int i = 0; i < rows * cols; i++)
			{
				// Each cell is a new instance of the prototype's type with only its StringValue
				// copied; Cocoa copies the whole prototype, so font, tag, state and the other
				// settings carry over there.
				var c = (NSCell)Activator.CreateInstance(prototype.GetType());
				c.StringValue = prototype.StringValue;
				c.matrix = this;
				list.Add(c);
			}
			Cells = list.ToArray();
		}

		public NSMatrixMode Mode { get; set; }
		public NSCell[] Cells { get; internal set; } = new NSCell[0];
		public NSCell SelectedCell { get { return Cells.FirstOrDefault(c => c.State == NSCellStateValue.On); } }
		public SizeF CellSize { get; set; }
		public NSColor CellBackgroundColor { get; set; }
		public bool DrawsBackground { get; set; }
		public bool DrawsCellBackground { get; set; }
	}

	public class NSTableColumn : NSObject
	{
		public NSTableColumn() { }
		public NSTableColumn(IntPtr handle) : base(handle) { }
		public NSString Identifier { get; set; } = new NSString("");
		public NSCell DataCell { get; set; } = new NSTextFieldCell();
		public string Title { get; set; }
	}

	public class NSTableView : NSControl
	{
		internal readonly List<NSTableColumn> columns = new List<NSTableColumn>();
		protected int selectedRow = -1;
		public NSTableView() { }
		public NSTableView(IntPtr handle) : base(handle) { }
		public NSTableColumn[] TableColumns() { return columns.ToArray(); }
		public void AddColumn(NSTableColumn c) { columns.Add(c); }
		public int SelectedRow { get { return Content != null ? Content.SelectionIndex : selectedRow; } }

		/// <summary>The array controller whose objects the table shows (xib: content="id").</summary>
		public NSArrayController Content { get; set; }

		public virtual void SelectRow(int row, bool byExtendingSelection)
		{
			if (Content != null)
				Content.SelectionIndex = row;
			else
				selectedRow = row;
		}

		/// <summary>Trigger: a click on a row: selects it, then sends the action and raises Activated.</summary>
		public void ClickRow(int row) { SelectRow(row, false); SendAction(); }

		/// <summary>Trigger: a double click on a row: selects it, sends the double-click action (xib: doubleAction)
		/// and raises DoubleClick.</summary>
		public void DoubleClickRow(int row)
		{
			SelectRow(row, false);
			NSApplication.SendAction(Target, DoubleAction, this);
			PerformDoubleClick();
		}

		public string DoubleAction { get; set; }
	}

	public class NSOutlineView : NSTableView
	{
		readonly List<NSObject> rows = new List<NSObject>();
		readonly HashSet<NSObject> expanded = new HashSet<NSObject>();
		public NSOutlineView() { }
		public NSOutlineView(IntPtr handle) : base(handle) { }
		public NSOutlineViewDataSource DataSource { get; set; }
		public NSOutlineViewDelegate Delegate { get; set; }
		public int RowCount { get { return rows.Count; } }

		/// <summary>Rebuilds the rows from the data source (children of expanded items included) and shows every
		/// cell (GetObjectValue, then the delegate's WillDisplayCell).</summary>
		public void ReloadData()
		{
			rows.Clear();
			if (DataSource != null)
				AddRows(null);
			// A reload asked for while the cells are shown (from WillDisplayCell) only marks the view for a later
			// display, as in Cocoa: it rebuilds the rows but does not show the cells again.
			if (!displaying)
				try
				{
					displaying = true;
					foreach (var item in rows.ToArray())
						foreach (var col in columns)
						{
							var v = DataSource.GetObjectValue(this, col, item);
							col.DataCell.StringValue = v?.ToString() ?? "";
							Delegate?.WillDisplayCell(this, col.DataCell, col, item);
						}
				}
				finally { displaying = false; }
			if (selectedRow >= rows.Count)
				selectedRow = -1;
		}

		bool displaying;

		void AddRows(NSObject parent)
		{
			int n = DataSource.GetChildrenCount(this, parent);
			for (int i = 0; i < n; i++)
			{
				var child = DataSource.GetChild(this, i, parent);
				rows.Add(child);
				if (expanded.Contains(child) && DataSource.ItemExpandable(this, child))
					AddRows(child);
			}
		}

		public void ExpandItem(NSObject item)
		{
			if (item == null || !expanded.Add(item))
				return;
			Delegate?.ItemWillExpand(new NSNotification());
			ReloadData();
			Delegate?.ItemDidExpand(new NSNotification());
		}

		public void CollapseItem(NSObject item)
		{
			if (!expanded.Remove(item))
				return;
			Delegate?.ItemWillCollapse(new NSNotification());
			ReloadData();
			Delegate?.ItemDidCollapse(new NSNotification());
		}

		public NSObject ItemAtRow(int row) { return row >= 0 && row < rows.Count ? rows[row] : null; }
		public int RowForItem(NSObject item) { return rows.IndexOf(item); }
		public new int SelectedRow { get { return selectedRow; } }

		public override void SelectRow(int row, bool byExtendingSelection)
		{
			selectedRow = row >= 0 && row < rows.Count ? row : -1;
			Delegate?.SelectionDidChange(new NSNotification());
		}

		/// <summary>Text shown in row <paramref name="row"/> (first column), for tests.</summary>
		public string TextAtRow(int row)
		{
			var col = columns.FirstOrDefault();
			return col == null ? ItemAtRow(row)?.ToString() : DataSource.GetObjectValue(this, col, ItemAtRow(row))?.ToString();
		}
	}

	public class NSOutlineViewDataSource : NSObject
	{
		public virtual int GetChildrenCount(NSOutlineView outlineView, NSObject item) { return 0; }
		public virtual NSObject GetObjectValue(NSOutlineView outlineView, NSTableColumn forTableColumn, NSObject byItem) { return null; }
		public virtual NSObject GetChild(NSOutlineView outlineView, int childIndex, NSObject ofItem) { return null; }
		public virtual bool ItemExpandable(NSOutlineView outlineView, NSObject item) { return false; }
	}

	public class NSOutlineViewDelegate : NSObject
	{
		public virtual void SelectionDidChange(NSNotification notification) { }
		public virtual void ItemWillExpand(NSNotification notification) { }
		public virtual void ItemDidExpand(NSNotification notification) { }
		public virtual void ItemWillCollapse(NSNotification notification) { }
		public virtual void ItemDidCollapse(NSNotification notification) { }
		public virtual void WillDisplayCell(NSOutlineView outlineView, NSObject cell, NSTableColumn tableColumn, NSObject item) { }
	}

	// ---- menus ----

	public class NSMenu : NSObject
	{
		readonly List<NSMenuItem> items = new List<NSMenuItem>();
		public NSMenu() { }
		public NSMenu(string title) { Title = title; }
		public NSMenu(IntPtr handle) : base(handle) { }
		public string Title { get; set; }
		public bool AutoEnablesItems { get; set; } = true;
		public NSMenuItem[] Items { get { return items.ToArray(); } }
		public void AddItem(NSMenuItem item) { items.Add(item); }
		public void RemoveAllItems() { items.Clear(); }
		public NSMenuItem ItemWithTag(int tag) { return items.FirstOrDefault(i => i.Tag == tag); }
		public NSMenuItem ItemWithTitle(string title) { return items.FirstOrDefault(i => i.Title == title); }
	}

	public class NSMenuItem : NSObject
	{
		public NSMenuItem() { }
		public NSMenuItem(IntPtr handle) : base(handle) { }
		public NSMenuItem(string title) { Title = title; }
		public string Title { get; set; } = "";
		public int Tag { get; set; }
		public bool Enabled { get; set; } = true;
		public NSMenu Submenu { get; set; }
		public NSObject Target { get; set; }
		public string ActionSelector { get; set; }
		public event EventHandler Activated;

		/// <summary>Trigger: the user chooses the item: its action goes to the target by selector name (the File's
		/// Owner/AppDelegate as the xib connects it), then Activated is raised. A disabled item does nothing.</summary>
		public void PerformClick()
		{
			if (!Enabled)
				return;
			NSApplication.SendAction(Target, ActionSelector, this);
			Activated?.Invoke(this, EventArgs.Empty);
		}
	}

	// ---- fonts, colours, images, shadows, paragraph styles ----

	public class NSFont : NSObject
	{
		public string FamilyName { get; internal set; }
		public float PointSize { get; internal set; }
		public NSFontTraitMask Traits { get; internal set; }
	}

	public class NSFontManager : NSObject
	{
		public static NSFontManager SharedFontManager { get; } = new NSFontManager();

		public NSFont FontWithFamily(string family, NSFontTraitMask traits, int weight, float size)
		{
			// The weight is ignored, and a font is always returned; Cocoa gives null when no
			// installed font matches the family and traits.
			return new NSFont { FamilyName = family, Traits = traits, PointSize = size };
		}
	}

	public class NSColorSpace : NSObject
	{
		/// <summary>
		/// Always device RGB in this stub.
		/// </summary>
		public CGColorSpace ColorSpace { get; } = CGColorSpace.CreateDeviceRGB();
	}

	public class NSColor : NSObject
	{
		readonly float[] c;
		NSColor(float r, float g, float b, float a) { c = new[] { r, g, b, a }; }
		public static NSColor FromCalibratedRgba(float r, float g, float b, float a) { return new NSColor(r, g, b, a); }
		public static NSColor FromDeviceRgba(float r, float g, float b, float a) { return new NSColor(r, g, b, a); }
		/// <summary>
		/// Every colour here has four RGBA components; in Cocoa, black, white and the grays are in
		/// a white colour space with two components.
		/// </summary>
		public static NSColor Black { get { return new NSColor(0, 0, 0, 1); } }
		public static NSColor Blue { get { return new NSColor(0, 0, 1, 1); } }
		public static NSColor DarkGray { get { return new NSColor(1 / 3f, 1 / 3f, 1 / 3f, 1); } }
		public static NSColor Gray { get { return new NSColor(.5f, .5f, .5f, 1); } }
		public static NSColor Green { get { return new NSColor(0, 1, 0, 1); } }
		public static NSColor LightGray { get { return new NSColor(2 / 3f, 2 / 3f, 2 / 3f, 1); } }
		public static NSColor Purple { get { return new NSColor(.5f, 0, .5f, 1); } }
		public static NSColor Red { get { return new NSColor(1, 0, 0, 1); } }
		public static NSColor White { get { return new NSColor(1, 1, 1, 1); } }
		public static NSColor Yellow { get { return new NSColor(1, 1, 0, 1); } }
		public int ComponentCount { get { return 4; } }
		public NSColorSpace ColorSpace { get; } = new NSColorSpace();
		public void GetComponents(out float[] components) { components = (float[])c.Clone(); }
		public CGColor CGColor { get { return new CGColor(ColorSpace.ColorSpace, c); } }
		/// <summary>
		/// Set, SetFill and SetStroke do nothing in this stub; Cocoa makes the colour the current
		/// drawing colour.
		/// </summary>
		public void Set() { }
		public void SetFill() { }
		public void SetStroke() { }
	}

	public class NSImage : NSObject
	{
		/// <summary>
		/// The stream's data is never read: any non-null stream gives an empty image of zero size,
		/// whereas Cocoa decodes it and gives null when it is not an image.
		/// </summary>
		public static NSImage FromStream(Stream s) { return s == null ? null : new NSImage(); }
		public SizeF Size { get; set; }
	}

	public class NSShadow : NSObject
	{
		public SizeF ShadowOffset { get; set; }
		public float ShadowBlurRadius { get; set; }
		public NSColor ShadowColor { get; set; }
		/// <summary>
		/// Does nothing in this stub; Cocoa applies the shadow to later drawing.
		/// </summary>
		public void Set() { }
	}

	public class NSParagraphStyle : NSObject
	{
		public static NSParagraphStyle DefaultParagraphStyle { get; } = new NSParagraphStyle();
		public NSTextAlignment Alignment { get; set; }
	}

	public class NSMutableParagraphStyle : NSParagraphStyle
	{
		/// <summary>
		/// Only the alignment is copied here; Cocoa copies every attribute of the other style.
		/// </summary>
		public void SetParagraphStyle(NSParagraphStyle other) { Alignment = other.Alignment; }
	}

	// ---- bindings ----

	public class NSController : NSObject { }

	public class NSObjectController : NSController
	{
		public NSObject Content { get; set; }
	}

	/// <summary>Holds the objects of a bound table (Content is an NSMutableArray) and the selection.</summary>
	public class NSArrayController : NSObjectController
	{
		int selection = -1;
		public NSArrayController() { Content = new NSMutableArray(); }
		public NSArrayController(IntPtr handle) : this() { }
		List<NSObject> Items { get { return ((NSArray)Content).items; } }

		public NSObject[] ArrangedObjects() { return Items.ToArray(); }
		public void AddObject(NSObject o) { Items.Add(o); selection = Items.Count - 1; DidChange(); }
		/// <summary>
		/// An out-of-range index is clamped into the list here, where Cocoa throws a range
		/// exception.
		/// </summary>
		public void Insert(NSObject o, int index) { Items.Insert(Math.Min(index < 0 ? 0 : index, Items.Count), o); selection = Items.IndexOf(o); DidChange(); }
		public void Remove(NSObject[] objs) { foreach (var o in objs) Items.Remove(o); Clamp(); DidChange(); }
		public void RemoveAt(int index) { Items.RemoveAt(index); Clamp(); DidChange(); }
		void Clamp() { if (selection >= Items.Count) selection = Items.Count - 1; }

		public int SelectionIndex
		{
			get { Clamp(); return selection; }
			set { selection = value >= 0 && value < Items.Count ? value : -1; DidChange(); }
		}

		public NSObject[] SelectedObjects
		{
			get { int i = SelectionIndex; return i < 0 ? new NSObject[0] : new[] { Items[i] }; }
			set { SelectionIndex = value == null || value.Length == 0 ? -1 : Items.IndexOf(value[0]); }
		}

		public override NSObject ValueForKey(NSString key)
		{
			switch (key.ToString())
			{
				case "canAdd": return NSNumber.FromBoolean(true);
				case "canRemove": return NSNumber.FromBoolean(SelectionIndex >= 0);
				default: return null;
			}
		}
	}
}
