// Stand-in for Cocoa (MonoMac.Foundation): objects, strings, collections and attributes, holding state only.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MonoMac.AppKit;

namespace MonoMac { }

namespace MonoMac.Foundation
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute() { }
		public RegisterAttribute(string name) { Name = name; }
		public string Name { get; set; }
	}

	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property)]
	public class ExportAttribute : Attribute
	{
		public ExportAttribute() { }
		public ExportAttribute(string selector) { Selector = selector; }
		public string Selector { get; set; }
	}

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ActionAttribute : ExportAttribute
	{
		public ActionAttribute() { }
		public ActionAttribute(string selector) : base(selector) { }
	}

	[AttributeUsage(AttributeTargets.Property)]
	public sealed class OutletAttribute : ExportAttribute
	{
		public OutletAttribute() { }
		public OutletAttribute(string name) : base(name) { }
	}

	public delegate void NSAction();

	public class NSObject : IDisposable
	{
		static readonly Dictionary<IntPtr, WeakReference> handles = new Dictionary<IntPtr, WeakReference>();
		static long lastHandle;
		IntPtr handle;
		internal List<Action> observers;

		public NSObject() { }
		/// <summary>
		/// The handle is ignored in this stub, unlike MonoMac, which wraps the native object at
		/// that handle; Handle instead makes one up on first read.
		/// </summary>
		public NSObject(IntPtr handle) { }
		public NSObject(NSCoder coder) { }

		/// <summary>A made-up handle; objects can be found again from it (NSArray.ValueAt).</summary>
		public IntPtr Handle
		{
			get
			{
				lock (handles)
				{
					if (handle == IntPtr.Zero)
					{
						handle = new IntPtr(++lastHandle);
						handles[handle] = new WeakReference(this);
					}
					return handle;
				}
			}
		}

		internal static NSObject Lookup(IntPtr h)
		{
			lock (handles)
				return handles.TryGetValue(h, out var w) ? w.Target as NSObject : null;
		}

		public virtual void AwakeFromNib() { }

		public void Dispose() { Dispose(true); }
		/// <summary>
		/// Nothing is released here, unlike MonoMac, which releases the native object.
		/// </summary>
		protected virtual void Dispose(bool disposing) { }

		/// <summary>Value of a key for bindings (NSArrayController: canAdd, canRemove).</summary>
		public virtual NSObject ValueForKey(NSString key) { return null; }

		/// <summary>Binding "enabled" (on a control) follows a boolean key of the observed object.</summary>
		public virtual void Bind(string binding, NSObject observable, string keyPath, NSDictionary options)
		{
			Action update = () =>
			{
				var v = observable.ValueForKey(new NSString(keyPath)) as NSNumber;
				// Any other binding name, or a target that is not a control, is recorded but
				// changes nothing, unlike Cocoa.
				if (binding == "enabled" && this is NSControl c)
					c.Enabled = v != null && v.BoolValue;
			};
			(observable.observers = observable.observers ?? new List<Action>()).Add(update);
			update();
		}

		internal void DidChange()
		{
			if (observers != null)
				foreach (var a in observers.ToArray())
					a();
		}

		public void BeginInvokeOnMainThread(NSAction action) { NSApplication.Post(() => action()); }
		public void InvokeOnMainThread(NSAction action) { NSApplication.Invoke(() => action()); }
	}

	public class NSCoder : NSObject { }

	public class NSBundle : NSObject { }

	public class NSNotification : NSObject { }

	public class NSString : NSObject
	{
		readonly string value;
		public NSString(string value) { this.value = value ?? ""; }
		public static explicit operator NSString(string s) { return s == null ? null : new NSString(s); }
		public static implicit operator string(NSString s) { return s?.value; }
		public override string ToString() { return value; }
		public override bool Equals(object o) { return o is NSString s && s.value == value; }
		public override int GetHashCode() { return value.GetHashCode(); }
	}

	public class NSValue : NSObject
	{
		internal object value;
		public SizeF SizeFValue { get { return (SizeF)value; } }
		public IntPtr PointerValue { get { return (IntPtr)value; } }
		public static NSValue FromSizeF(SizeF s) { return new NSValue { value = s }; }
		public static NSValue ValueFromPointer(IntPtr p) { return new NSValue { value = p }; }
		public override string ToString() { return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture); }
	}

	public class NSNumber : NSValue
	{
		public NSNumber(float f) { value = f; }
		NSNumber(object v) { value = v; }
		public static NSNumber FromBoolean(bool b) { return new NSNumber(b); }
		public static NSNumber FromFloat(float f) { return new NSNumber(f); }
		public static NSNumber FromInt32(int i) { return new NSNumber(i); }
		public bool BoolValue { get { return Convert.ToBoolean(value); } }
		public float FloatValue { get { return Convert.ToSingle(value); } }
		public int IntValue { get { return Convert.ToInt32(value); } }
	}

	public class NSDate : NSObject
	{
		readonly DateTime value;
		// As Cocoa, a date is an instant: a local or unspecified DateTime is taken as local time, and reads give UTC.
		NSDate(DateTime d) { value = d.ToUniversalTime(); }
		public static explicit operator NSDate(DateTime d) { return new NSDate(d); }
		public static explicit operator DateTime(NSDate d) { return d.value; }
		public override string ToString() { return value.ToString("yyyy-MM-dd HH:mm:ss"); }
	}

	public class NSUrl : NSObject
	{
		public NSUrl(string url) { Path = url.StartsWith("file://") ? Uri.UnescapeDataString(url.Substring(7)) : url; }
		public static NSUrl FromFilename(string path) { return new NSUrl(path); }
		public string Path { get; }
		public override string ToString() { return Path; }
	}

	public struct NSRange
	{
		public int Location, Length;
		public NSRange(int location, int length) { Location = location; Length = length; }
	}

	public class NSArray : NSObject
	{
		internal readonly List<NSObject> items;
		public NSArray() { items = new List<NSObject>(); }
		internal NSArray(IEnumerable<NSObject> objs) { items = new List<NSObject>(objs); }
		public static NSArray FromObjects(params NSObject[] objs) { return new NSArray(objs); }
		public uint Count { get { return (uint)items.Count; } }
		public IntPtr ValueAt(uint idx) { return items[(int)idx].Handle; }
	}

	public class NSMutableArray : NSArray
	{
		public void Add(NSObject o) { items.Add(o); }
		public void RemoveAllObjects() { items.Clear(); }
	}

	public class NSDictionary : NSObject
	{
		internal Dictionary<string, NSObject> d = new Dictionary<string, NSObject>();
		public NSDictionary() { }
		/// <summary>The dictionary whose handle this is (from NSArray.ValueAt): shares its contents.</summary>
		public NSDictionary(IntPtr handle) { d = (Lookup(handle) as NSDictionary)?.d ?? d; }

		public static NSDictionary FromObjectsAndKeys(NSObject[] objects, NSObject[] keys)
		{
			return Fill(new NSDictionary(), objects, keys);
		}

		internal static T Fill<T>(T dict, NSObject[] objects, NSObject[] keys) where T : NSDictionary
		{
			for (int i = 0; i < keys.Length; i++)
				dict.d[keys[i].ToString()] = objects[i];
			return dict;
		}

		public NSObject ObjectForKey(NSObject key) { return d.TryGetValue(key.ToString(), out var v) ? v : null; }
		public override NSObject ValueForKey(NSString key) { return ObjectForKey(key); }

		public virtual NSObject this[string key]
		{
			get { return d.TryGetValue(key, out var v) ? v : null; }
			set { d[key] = value; }
		}

		public virtual NSObject this[NSString key]
		{
			get { return this[key.ToString()]; }
			set { this[key.ToString()] = value; }
		}

		public uint Count { get { return (uint)d.Count; } }
		public NSObject[] Keys { get { return d.Keys.Select(k => (NSObject)new NSString(k)).ToArray(); } }
		public override string ToString() { return "{" + string.Join("; ", d.Select(kv => kv.Key + " = " + kv.Value)) + "}"; }
	}

	public class NSMutableDictionary : NSDictionary
	{
		public static new NSMutableDictionary FromObjectsAndKeys(NSObject[] objects, NSObject[] keys)
		{
			return Fill(new NSMutableDictionary(), objects, keys);
		}

		public static NSMutableDictionary FromDictionary(NSDictionary other)
		{
			var m = new NSMutableDictionary();
			foreach (var kv in other.d)
				m.d[kv.Key] = kv.Value;
			return m;
		}
	}

	public class NSFormatter : NSObject
	{
		public virtual string StringFor(NSObject value) { return value?.ToString(); }

		public virtual bool IsPartialStringValid(string partialString, out string newString, out NSString error)
		{
			newString = null;
			error = null;
			return true;
		}
	}

	public enum NSNumberFormatterStyle { None, Decimal, Currency, Percent, Scientific, SpellOut }

	public class NSNumberFormatter : NSFormatter
	{
		/// <summary>
		/// Both settings are only stored: StringFor ignores them, unlike Cocoa, which formats the
		/// number by its style.
		/// </summary>
		public NSNumberFormatterStyle NumberStyle { get; set; }
		public bool AlwaysShowsDecimalSeparator { get; set; }
	}

	public class NSProcessInfo : NSObject
	{
		public static NSProcessInfo ProcessInfo { get; } = new NSProcessInfo();
		/// <summary>
		/// A fixed string, whereas Cocoa reports the system it runs on.
		/// </summary>
		public string OperatingSystemVersionString { get { return "Version 10.8.5 (stand-in)"; } }
	}

	public class NSAttributedString : NSObject
	{
		internal string text;
		public NSAttributedString(string str) { text = str ?? ""; }
		public string Value { get { return text; } }

		public static readonly NSString FontAttributeName = new NSString("NSFont");
		public static readonly NSString ForegroundColorAttributeName = new NSString("NSColor");
		public static readonly NSString LinkAttributeName = new NSString("NSLink");
		public static readonly NSString KernAttributeName = new NSString("NSKern");
		public static readonly NSString ParagraphStyleAttributeName = new NSString("NSParagraphStyle");

		/// <summary>Records the text into the current graphics context (the stand-in printer).</summary>
		public void DrawString(PointF point) { NSGraphicsContext.Record(text, point); }
		public void DrawString(RectangleF rect) { NSGraphicsContext.Record(text, rect.Location); }
		public override string ToString() { return text; }
	}

	public class NSMutableAttributedString : NSAttributedString
	{
		public NSMutableAttributedString(string str) : base(str) { }
		/// <summary>
		/// The attribute is dropped in this stub; Cocoa keeps it on the range.
		/// </summary>
		public void AddAttribute(NSString name, NSObject value, NSRange range) { }
		public void SetString(NSAttributedString s) { text = s?.text ?? ""; }
	}
}
