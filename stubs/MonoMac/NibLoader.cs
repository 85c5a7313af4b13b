// Stand-in for Cocoa's nib loading. It reads the program's views from .xib files written in a plain subset of
// Interface Builder XML, described here.
//
// WHERE: "<Name>.xib" in AppDomain.CurrentDomain.BaseDirectory, else in its "xib/" folder. Name is the nib name
// the controller gives (base("CPT30Info"), base("WizardInfoPage", null)); NSApplication.Main loads "MainMenu".
// WHEN: on the first NSWindowController.Window get, NSViewController.View get or LoadView() (once per controller).
//
// FORMAT: a root element (any name) holding <object> elements; an <object> nested in another is its child.
//   <object class="C" .../>   class: a [Register] name of the program (MainWindow, AppDelegate, PrintHelperView,
//                             ImageAndTextCell, ...) or a stand-in class name (NSWindow, NSPanel, NSView, NSBox,
//                             NSTextField, NSSecureTextField, NSButton, NSPopUpButton, NSMatrix, NSButtonCell,
//                             NSTabView, NSTabViewItem, NSScrollView, NSTableView, NSOutlineView, NSTableColumn,
//                             NSArrayController, NSMenu, NSMenuItem, NSDatePicker, NSImageView, NSProgressIndicator,
//                             NSTextView, WebView, ...). Program classes are made through their initWithCoder:
//                             (NSCoder) constructor, else (IntPtr), else (); stand-in classes through ().
//   Optional attributes:
//     id="x"                  name used by connections (unique in the file); "owner" is the File's Owner
//     tag="3"                 Tag
//     title="Text"            Title (window, button, box, menu, menu item, column), Label (tab item), else
//                             StringValue (text field, cell)
//     items="A|B|C"           items of a popup button (menu items) or cells of a matrix (button cells), by title
//     frame="x y w h"         Frame
//     hidden="true" enabled="false" editable="false" state="on"
//     type="switch"           button type: switch, radio, toggle, pushOnPushOff, momentaryChange
//     identifier="Form"       table column identifier
//     content="id"            table/outline view: the NSArrayController holding its rows
//     outlet="p"              sets the [Outlet] property p of the File's Owner to this object; when the owner has
//                             no outlet p, of the first top-level object that has one (MainWindow's own outlets,
//                             AppDelegate's outlets in MainMenu.xib)
//     action="sel:"           this control, cell or menu item sends the action sel: (the selector of an [Action]
//                             or [Export] method, private too) to target="id" if given, else to the File's Owner
//                             if it has sel:, else to the first top-level object that has it
//     doubleAction="sel:"     table/outline view: its double-click action (same target)
//   Children by parent: window -> subviews of its content view; view/box/tab item -> subviews (tab item: of its
//   View); scroll view -> its document view; tab view -> NSTabViewItem; menu -> NSMenuItem; menu item -> NSMenu
//   (its Submenu); popup button -> NSMenuItem; matrix -> cells; table/outline -> NSTableColumn; table column ->
//   its data cell; button/text field -> its cell.
//   Explicit connections: <outlet property="p" destination="id"/> inside an <object> sets that object's outlet p
//   (at the root: the File's Owner's); <action selector="sel:" target="id"/> inside an object = action=/target=.
//   An outlet may also be a plain property (window, view, delegate, dataSource).
// FILE'S OWNER: the controller (NSApplication for MainMenu.xib). A window controller's Window is its "window"
// outlet, else the first top-level window; a view controller's View is its "view" outlet, else the first
// top-level view. In MainMenu.xib the first top-level NSApplicationDelegate becomes the application's delegate
// and the first top-level menu its MainMenu.
// ORDER (as Cocoa): all objects are made (document order), then outlets and actions are connected, then
// AwakeFromNib is called on every object, the File's Owner last; the window controller then gets WindowDidLoad.
// Outlets the xib leaves out stay null; they are listed on standard error ("[xib] Name: outlets not connected: ...").
//
// EXAMPLE (CPT30Info.xib):
//   <xib>
//     <object class="NSPanel" id="win" title="Election to stop contributing">
//       <object class="NSPopUpButton" outlet="elecDay" items="1|2|3"/>
//       <object class="NSTextField" outlet="amount" title="0.00"/>
//       <object class="NSButton" title="OK" action="okClicked:"/>
//       <object class="NSButton" title="Cancel" action="cancelClicked:"/>
//     </object>
//   </xib>
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using MonoMac.Foundation;

namespace MonoMac.AppKit
{
	public static class NibLoader
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly ConditionalWeakTable<NSObject, Dictionary<string, NSObject>> ids = new ConditionalWeakTable<NSObject, Dictionary<string, NSObject>>();
		static Dictionary<string, Type> registered;

		/// <summary>For tests: the object with id <paramref name="id"/> in the nib that <paramref name="owner"/> loaded.</summary>
		public static NSObject Find(NSObject owner, string id)
		{
			return owner != null && ids.TryGetValue(owner, out var d) && d.TryGetValue(id, out var o) ? o : null;
		}

		/// <summary>For tests: the value of property (outlet) <paramref name="name"/> of <paramref name="obj"/>, private too.</summary>
		public static object Outlet(object obj, string name)
		{
			return Prop(obj.GetType(), name)?.GetValue(obj);
		}

		/// <summary>Loads nib <paramref name="name"/> with <paramref name="owner"/> as File's Owner; answers the
		/// top-level objects (none when MainMenu.xib is missing).</summary>
		public static List<NSObject> Load(string name, NSObject owner)
		{
			var dir = AppDomain.CurrentDomain.BaseDirectory;
			var path = new[] { Path.Combine(dir, name + ".xib"), Path.Combine(dir, "xib", name + ".xib") }.FirstOrDefault(File.Exists);
			if (path == null)
			{
				if (name == "MainMenu")
					return new List<NSObject>();
				throw new FileNotFoundException("nib not found: " + name + ".xib", name + ".xib");
			}
			var map = new Dictionary<string, NSObject> { ["owner"] = owner };
			ids.Remove(owner);
			ids.Add(owner, map);
			var root = XDocument.Load(path).Root;
			var made = new List<(XElement x, NSObject o)>();
			var top = root.Elements("object").Select(x => Make(x, map, made)).ToList();

			var links = new List<Action>();
			foreach (var x in root.Elements("outlet"))
				links.Add(() => SetOutlet(owner, (string)x.Attribute("property"), Ref(map, x, "destination"), name));
			foreach (var (x, o) in made)
			{
				var oo = o;
				if (x.Attribute("outlet") != null)
					links.Add(() => SetOutlet(Holder(owner, top, t => Prop(t, (string)x.Attribute("outlet")) != null), (string)x.Attribute("outlet"), oo, name));
				foreach (var e in x.Elements("outlet"))
					links.Add(() => SetOutlet(oo, (string)e.Attribute("property"), Ref(map, e, "destination"), name));
				var acts = x.Elements("action").Select(e => ((string)e.Attribute("selector"), (string)e.Attribute("target"), false)).ToList();
				if (x.Attribute("action") != null)
					acts.Add(((string)x.Attribute("action"), (string)x.Attribute("target"), false));
				if (x.Attribute("doubleAction") != null)
					acts.Add(((string)x.Attribute("doubleAction"), (string)x.Attribute("target"), true));
				foreach (var (sel, tid, dbl) in acts)
				{
					var target = tid != null ? map[tid] : Holder(owner, top, t => NSApplication.FindAction(t, sel) != null);
					if (dbl && o is NSTableView tv) { tv.Target = target; tv.DoubleAction = sel; }
					else if (o is NSMenuItem mi) { mi.Target = target; mi.ActionSelector = sel; }
					else if (o is NSControl c) { c.Target = target; c.ActionSelector = sel; }
					else if (o is NSCell cell) { cell.target = target; cell.action = sel; }
				}
			}
			foreach (var l in links)
				l();

			if (owner is NSWindowController wc && !wc.IsWindowLoaded)
				wc.Window = top.OfType<NSWindow>().FirstOrDefault();
			if (owner is NSViewController vc && vc.View == null)
				vc.View = top.OfType<NSView>().FirstOrDefault();
			if (owner is NSApplication app)
			{
				app.MainMenu = top.OfType<NSMenu>().FirstOrDefault();
				if (app.WeakDelegate == null)
					app.WeakDelegate = top.OfType<NSApplicationDelegate>().FirstOrDefault();
			}

			var missing = new[] { owner }.Concat(top.Where(o => o.GetType().Assembly != typeof(NSObject).Assembly))
				.SelectMany(o => Outlets(o.GetType()).Where(p => p.GetValue(o) == null).Select(p => o.GetType().Name + "." + p.Name)).ToList();
			if (missing.Count > 0)
				Console.Error.WriteLine("[xib] " + name + ": outlets not connected: " + string.Join(", ", missing));

			foreach (var (x, o) in made)
				o.AwakeFromNib();
			owner.AwakeFromNib();
			return top;
		}

		static NSObject Ref(Dictionary<string, NSObject> map, XElement x, string attr)
		{
			var id = (string)x.Attribute(attr);
			if (!map.TryGetValue(id, out var o))
				throw new FormatException("xib: no object with id " + id);
			return o;
		}

		static NSObject Holder(NSObject owner, List<NSObject> top, Func<Type, bool> has)
		{
			return has(owner.GetType()) ? owner : top.FirstOrDefault(o => has(o.GetType())) ?? owner;
		}

		static IEnumerable<PropertyInfo> Outlets(Type t)
		{
			for (; t != null && t != typeof(NSObject); t = t.BaseType)
				foreach (var p in t.GetProperties(All | BindingFlags.DeclaredOnly))
					if (p.IsDefined(typeof(OutletAttribute)) && p.CanRead && p.GetIndexParameters().Length == 0)
						yield return p;
		}

		static PropertyInfo Prop(Type t, string name)
		{
			return Outlets(t).FirstOrDefault(p => p.Name == name)
				?? t.GetProperties(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(p => p.CanWrite && string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
		}

		static void SetOutlet(NSObject o, string name, NSObject value, string nib)
		{
			var p = Prop(o.GetType(), name);
			if (p == null || !p.PropertyType.IsInstanceOfType(value))
				throw new FormatException("xib " + nib + ": " + o.GetType().Name + " has no outlet " + name + " of type " + value.GetType().Name);
			if (o is NSApplication app && p.Name == "Delegate")
				app.WeakDelegate = value;
			else
				p.SetValue(o, value);
		}

		static Type Resolve(string cls)
		{
			if (registered == null || !registered.ContainsKey(cls))
			{
				registered = new Dictionary<string, Type>();
				foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] ts;
					try { ts = a.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types.Where(t => t != null).ToArray(); }
					foreach (var t in ts)
					{
						var r = t.GetCustomAttribute<RegisterAttribute>(false);
						if (r != null && typeof(NSObject).IsAssignableFrom(t))
							registered[r.Name ?? t.Name] = t;
						else if (a == typeof(NSObject).Assembly && t.IsPublic && !registered.ContainsKey(t.Name))
							registered[t.Name] = t;
					}
				}
			}
			if (!registered.TryGetValue(cls, out var type))
				throw new FormatException("xib: unknown class " + cls);
			return type;
		}

		static NSObject Create(Type t)
		{
			var cs = t.GetConstructors(All);
			var c = cs.FirstOrDefault(x => x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType == typeof(NSCoder) && x.IsDefined(typeof(ExportAttribute)));
			if (t.Assembly != typeof(NSObject).Assembly && c != null)
				return (NSObject)c.Invoke(new object[] { new NSCoder() });
			c = cs.FirstOrDefault(x => x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType == typeof(IntPtr));
			if (t.Assembly != typeof(NSObject).Assembly && c != null)
				return (NSObject)c.Invoke(new object[] { IntPtr.Zero });
			return (NSObject)Activator.CreateInstance(t, true);
		}

		static NSObject Make(XElement x, Dictionary<string, NSObject> map, List<(XElement, NSObject)> made)
		{
			var cls = (string)x.Attribute("class") ?? throw new FormatException("xib: object without class");
			NSObject o;
			try { o = Create(Resolve(cls)); }
			catch (TargetInvocationException e) { throw e.InnerException; }
			made.Add((x, o));
			var id = (string)x.Attribute("id");
			if (id != null)
				map[id] = o;
			Apply(x, o, map);
			foreach (var cx in x.Elements("object"))
				AddChild(o, Make(cx, map, made));
			return o;
		}

		static void Apply(XElement x, NSObject o, Dictionary<string, NSObject> map)
		{
			foreach (var a in x.Attributes())
			{
				string v = a.Value;
				bool yes = v == "true" || v == "YES" || v == "on";
				switch (a.Name.LocalName)
				{
					case "tag":
						int tag = int.Parse(v, CultureInfo.InvariantCulture);
						if (o is NSMenuItem mi) mi.Tag = tag;
						else if (o is NSControl c) c.Tag = tag;
						else if (o is NSCell cell) cell.Tag = tag;
						break;
					case "title":
						if (o is NSWindow w) w.Title = v;
						else if (o is NSButton b) b.Title = v;
						else if (o is NSBox box) box.Title = v;
						else if (o is NSMenuItem mi2) mi2.Title = v;
						else if (o is NSMenu m) m.Title = v;
						else if (o is NSTabViewItem ti) ti.Label = v;
						else if (o is NSTableColumn col) col.Title = v;
						else if (o is NSControl c2) c2.StringValue = v;
						else if (o is NSCell cell2) cell2.StringValue = v;
						break;
					case "items":
						foreach (var t in v.Split('|'))
							if (o is NSPopUpButton pb) pb.AddItem(t);
							else if (o is NSMatrix mx) AddChild(mx, new NSButtonCell { StringValue = t });
						break;
					case "frame":
						var f = v.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
						var r = new RectangleF(f[0], f[1], f[2], f[3]);
						if (o is NSWindow w2) w2.Frame = r; else if (o is NSView vw) vw.Frame = r;
						break;
					case "hidden": ((NSView)o).Hidden = yes; break;
					case "enabled":
						if (o is NSControl c3) c3.Enabled = yes; else if (o is NSMenuItem mi3) mi3.Enabled = yes; else if (o is NSCell c4) c4.Enabled = yes;
						break;
					case "editable":
						if (o is NSTextField tf) tf.Editable = yes; else if (o is NSCell c5) c5.Editable = yes;
						break;
					case "state":
						var st = yes ? NSCellStateValue.On : NSCellStateValue.Off;
						if (o is NSControl c6) c6.Cell.State = st; else if (o is NSCell c7) c7.State = st;
						break;
					case "type":
						var bt = (NSButtonType)Enum.Parse(typeof(NSButtonType), v, true);
						if (o is NSButton b2) b2.SetButtonType(bt); else if (o is NSActionCell ac) ac.Radio = bt == NSButtonType.Radio;
						break;
					case "identifier": ((NSTableColumn)o).Identifier = new NSString(v); break;
					case "content": ((NSTableView)o).Content = (NSArrayController)map[v]; break;
				}
			}
		}

		static void AddChild(NSObject parent, NSObject child)
		{
			switch (parent)
			{
				case NSWindow w: w.ContentView.AddSubview((NSView)child); break;
				case NSScrollView s: s.DocumentView = (NSView)child; break;
				case NSTabView tv: tv.Add((NSTabViewItem)child); break;
				case NSTabViewItem ti: ti.View.AddSubview((NSView)child); break;
				case NSMenu m: m.AddItem((NSMenuItem)child); break;
				case NSMenuItem mi: mi.Submenu = (NSMenu)child; break;
				case NSPopUpButton pb: pb.AddItem((NSMenuItem)child); break;
				case NSMatrix mx: ((NSCell)child).matrix = mx; mx.Cells = mx.Cells.Concat(new[] { (NSCell)child }).ToArray(); break;
				case NSTableView t: t.AddColumn((NSTableColumn)child); break;
				case NSTableColumn col: col.DataCell = (NSCell)child; break;
				case NSControl c when child is NSCell cell: c.Cell = cell; break;
				case NSView v: v.AddSubview((NSView)child); break;
				default: throw new FormatException("xib: " + child.GetType().Name + " cannot be a child of " + parent.GetType().Name);
			}
		}
	}
}
