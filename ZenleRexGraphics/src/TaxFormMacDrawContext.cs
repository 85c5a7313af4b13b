/*
 * Turns the colour names used by tax form layouts into AppKit NSColor values and Core Graphics
 * CGColor values for drawing on the Mac. A name is tried in order: empty, "B" or "W" shortcuts,
 * then fixed named cases, then "RGB r g b" strings of 0–255 integers, then static tables built
 * once when the type initialises. The two lookups differ on unknown names: GetColor returns yellow
 * while GetGCColor returns TaxComponentWinCollection's black. GetGCColor also stores every RGB
 * string it parses in the shared CG table, so that table grows with each distinct RGB name drawn.
 */
using System;

using System.Collections;
using System.Drawing;

using ZenleRex.TaxEngine;
using ZenleRex.Graphics;

using MonoMac.CoreGraphics;
using MonoMac.Foundation;
using MonoMac.AppKit;
using MonoMac.CoreAnimation;

namespace ZenleRex.Graphics
{
	public class TaxFormMacDrawContext : TaxFormDrawContext
	{
		public CGContext context;

		public float WorldWidth;
		public float WorldHeight;
		public float DeviceWidth;
		public float DeviceHeight;

		/// <summary>
		/// These are the same RGBA components as _inputColor below, once as a calibrated NSColor
		/// and once as a device-RGB CGColor.
		/// </summary>
		public static NSColor _inputNSColor = NSColor.FromCalibratedRgba (1.0f, 0.96862745f, 0.5294118f, 1);
		internal static NSColor LightGreen = NSColor.FromDeviceRgba (0.5647059f, 0.93333334f, 0.5647059f, 1.0f);
		internal static NSColor DarkGreen = NSColor.FromDeviceRgba (0, 0.39215687f, 0.0f, 1.0f);

		public static CGColor _inputColor = new CGColor (CGColorSpace.CreateDeviceRGB (),
		                                                 new float[] { 1.0f, 0.96862745f, 0.5294118f, 1 });


		#region ZenleRex Colors

		/// <summary>
		/// Builds a new table on every read, so the class reads it once into _ColorMap; each hex
		/// byte divided by 255 gives a 0–1 component, as the NSColor factories expect.
		/// </summary>
		private static Hashtable ZenleRexColorMap {
			get {
				Hashtable ht = new Hashtable ();

				ht.Add ("C1", NSColor.FromCalibratedRgba (0xf5 / 255.0f, 0xf5 / 255.0f, 0xf5 / 255.0f, 1.0f));
				ht.Add ("C2", NSColor.FromCalibratedRgba (0xea / 255.0f, 0xea / 255.0f, 0xf4 / 255.0f, 1.0f));
				ht.Add ("C3", NSColor.FromCalibratedRgba (0xbe / 255.0f, 0x00 / 255.0f, 0x36 / 255.0f, 1.0f));
				ht.Add ("C4", NSColor.FromCalibratedRgba (0xf9 / 255.0f, 0xf1 / 255.0f, 0x90 / 255.0f, 1.0f));
				ht.Add ("C5", NSColor.FromCalibratedRgba (0x3c / 255.0f, 0x5e / 255.0f, 0xa6 / 255.0f, 1.0f));
				ht.Add ("C6", NSColor.FromCalibratedRgba (0x64 / 255.0f, 0x7d / 255.0f, 0xb9 / 255.0f, 1.0f));
				ht.Add ("C7", NSColor.FromCalibratedRgba (0x9d / 255.0f, 0xae / 255.0f, 0xd2 / 255.0f, 1.0f));
				ht.Add ("C8", NSColor.FromCalibratedRgba (0xeb / 255.0f, 0xee / 255.0f, 0xf6 / 255.0f, 1.0f));
				ht.Add ("C9", NSColor.FromCalibratedRgba (0x00 / 255.0f, 0x5f / 255.0f, 0xa9 / 255.0f, 1.0f));
				ht.Add ("C10", NSColor.FromCalibratedRgba (0xe8 / 255.0f, 0xf0 / 255.0f, 0xf8 / 255.0f, 1.0f));
				ht.Add ("C11", NSColor.FromCalibratedRgba (0xe1 / 255.0f, 0x00 / 255.0f, 0x2e / 255.0f, 1.0f));
				ht.Add ("C12", NSColor.FromCalibratedRgba (0xeb / 255.0f, 0xec / 255.0f, 0xec / 255.0f, 1.0f));
				ht.Add ("C13", NSColor.FromCalibratedRgba (0xd3 / 255.0f, 0xd2 / 255.0f, 0xd2 / 255.0f, 1.0f));
				ht.Add ("C14", NSColor.FromCalibratedRgba (0xed / 255.0f, 0xf5 / 255.0f, 0xfa / 255.0f, 1.0f));
				ht.Add ("C15", NSColor.FromCalibratedRgba (0xdb / 255.0f, 0xe9 / 255.0f, 0xdd / 255.0f, 1.0f));
				ht.Add ("C16", NSColor.FromCalibratedRgba (0xff / 255.0f, 0xed / 255.0f, 0x87 / 255.0f, 1.0f));
				ht.Add ("C17", NSColor.FromCalibratedRgba (0x89 / 255.0f, 0xa7 / 255.0f, 0xd2 / 255.0f, 1.0f));

				return ht;
			}
		}

		/// <summary>
		/// Unlike ZenleRexColorMap, this table also holds the named colours that GetGCColor does
		/// not switch on. At run time it also caches "RGB" entries.
		/// </summary>
		private static Hashtable ZenleRexGCColorMap {
			// Entries C1–C17 have the same components as ZenleRexColorMap, but these use device
			// RGB while those use the calibrated space; like that getter, it builds a new table on
			// every read.
			get {
				CGColorSpace colorSpace = CGColorSpace.CreateDeviceRGB ();
				Hashtable ht = new Hashtable ();

				ht.Add ("C1", new CGColor (colorSpace, new float[] { 
          0xf5 / 255.0f, 0xf5 / 255.0f, 0xf5 / 255.0f, 1.0f }));
				ht.Add ("C2", new CGColor (colorSpace, new float[] { 
          0xea / 255.0f, 0xea / 255.0f, 0xf4 / 255.0f, 1.0f }));
				ht.Add ("C3", new CGColor (colorSpace, new float[] { 
          0xbe / 255.0f, 0x00 / 255.0f, 0x36 / 255.0f, 1.0f }));
				ht.Add ("C4", new CGColor (colorSpace, new float[] { 
          0xf9 / 255.0f, 0xf1 / 255.0f, 0x90 / 255.0f, 1.0f }));
				ht.Add ("C5", new CGColor (colorSpace, new float[] { 
          0x3c / 255.0f, 0x5e / 255.0f, 0xa6 / 255.0f, 1.0f }));
				ht.Add ("C6", new CGColor (colorSpace, new float[] { 
          0x64 / 255.0f, 0x7d / 255.0f, 0xb9 / 255.0f, 1.0f }));
				ht.Add ("C7", new CGColor (colorSpace, new float[] { 
          0x9d / 255.0f, 0xae / 255.0f, 0xd2 / 255.0f, 1.0f }));
				ht.Add ("C8", new CGColor (colorSpace, new float[] { 
          0xeb / 255.0f, 0xee / 255.0f, 0xf6 / 255.0f, 1.0f }));
				ht.Add ("C9", new CGColor (colorSpace, new float[] { 
          0x00 / 255.0f, 0x5f / 255.0f, 0xa9 / 255.0f, 1.0f }));
				ht.Add ("C10", new CGColor (colorSpace, new float[] { 
          0xe8 / 255.0f, 0xf0 / 255.0f, 0xf8 / 255.0f, 1.0f }));
				ht.Add ("C11", new CGColor (colorSpace, new float[] { 
          0xe1 / 255.0f, 0x00 / 255.0f, 0x2e / 255.0f, 1.0f }));
				ht.Add ("C12", new CGColor (colorSpace, new float[] { 
          0xeb / 255.0f, 0xec / 255.0f, 0xec / 255.0f, 1.0f }));
				ht.Add ("C13", new CGColor (colorSpace, new float[] { 
          0xd3 / 255.0f, 0xd2 / 255.0f, 0xd2 / 255.0f, 1.0f }));
				ht.Add ("C14", new CGColor (colorSpace, new float[] { 
          0xed / 255.0f, 0xf5 / 255.0f, 0xfa / 255.0f, 1.0f }));
				ht.Add ("C15", new CGColor (colorSpace, new float[] { 
          0xdb / 255.0f, 0xe9 / 255.0f, 0xdd / 255.0f, 1.0f }));
				ht.Add ("C16", new CGColor (colorSpace, new float[] { 
          0xff / 255.0f, 0xed / 255.0f, 0x87 / 255.0f, 1.0f }));
				ht.Add ("C17", new CGColor (colorSpace, new float[] { 
          0x89 / 255.0f, 0xa7 / 255.0f, 0xd2 / 255.0f, 1.0f }));

				ht.Add ("RoyalBlue", new CGColor (colorSpace, new float[] { 
          0x00 / 255.0f, 0x96 / 255.0f, 0x87 / 255.0f, 1.0f }));
				ht.Add ("Pink", new CGColor (colorSpace, new float[] { 
          0xfe / 255.0f, 0xe8 / 255.0f, 0xde / 255.0f, 1.0f }));
				ht.Add ("FedBlue", new CGColor (colorSpace, new float[] { 
          0xe5 / 255.0f, 0xf4 / 255.0f, 0xf3 / 255.0f, 1.0f }));

				ht.Add ("QCLighGrey", new CGColor (colorSpace, new float[] { 
          0xea / 255.0f, 0xea / 255.0f, 0xee / 255.0f, 1.0f }));
				ht.Add ("QCBlue", new CGColor (colorSpace, new float[] { 
          0x3c / 255.0f, 0x5f / 255.0f, 0xa6 / 255.0f, 1.0f }));
				ht.Add ("QCLighBlue", new CGColor (colorSpace, new float[] { 
          0xe0 / 255.0f, 0xe3 / 255.0f, 0xf2 / 255.0f, 1.0f }));
				ht.Add ("Red", new CGColor (colorSpace, new float[] { 
          0xff / 255.0f, 0x00 / 255.0f, 0x00 / 255.0f, 1.0f }));
				ht.Add ("LightGray", new CGColor (colorSpace, new float[] { 
          0xea / 255.0f, 0xea / 255.0f, 0xea / 255.0f, 1.0f }));

				return ht;
			}
		}

		#endregion

		#region Abstract Classes Implementation
		/// <summary>
		/// Names with their own switch case never reach _ColorMap, and LightGray and Red here give
		/// AppKit's system colours rather than the RGB values that ZenleRexGCColorMap holds for
		/// those names.
		/// </summary>
		public NSColor GetColor (string colorName) {
			if (String.IsNullOrWhiteSpace (colorName) || colorName.Equals ("B"))
				return NSColor.Black;
			if (colorName.Equals ("W"))
				return NSColor.White;

			switch (colorName) {
			case "Black":
				return NSColor.Black;
			case "White":
				return NSColor.White;
			case "RoyalBlue":
				return NSColor.FromCalibratedRgba (0x00 / 255.0f, 0x96 / 255.0f, 0x87 / 255.0f, 1.0f);
			case "LightGray":
				return NSColor.LightGray;
			case "Red":
				return NSColor.Red;
			case "Pink":
				return NSColor.FromCalibratedRgba (0xfe / 255.0f, 0xe8 / 255.0f, 0xde / 255.0f, 1.0f);
			case "FedBlue":
				return NSColor.FromCalibratedRgba (0xe5 / 255.0f, 0xf4 / 255.0f, 0xf3 / 255.0f, 1.0f);
			case "QCLighGrey":
				return NSColor.FromCalibratedRgba (0xea / 255.0f, 0xea / 255.0f, 0xee / 255.0f, 1.0f);
			case "QCBlue":
				return NSColor.FromCalibratedRgba (0x3c / 255.0f, 0x5f / 255.0f, 0xa6 / 255.0f, 1.0f);
			case "QCLighBlue":
				return NSColor.FromCalibratedRgba (0xe0 / 255.0f, 0xe3 / 255.0f, 0xf2 / 255.0f, 1.0f);
			}
			// Example: "RGB 255 128 0" splits on spaces into red 1.0, green about 0.502 and blue
			// 0. A string with too few parts or a non-numeric part throws, is caught, and falls
			// through to the table lookup.
			if (colorName.StartsWith ("RGB")) {
				try {
					string[] tmp = colorName.Split (' ');
					float red = Convert.ToInt32 (tmp [1]) / 255.0f;
					float green = Convert.ToInt32 (tmp [2]) / 255.0f;
					float blue = Convert.ToInt32 (tmp [3]) / 255.0f;

					return NSColor.FromCalibratedRgba (red, green, blue, 1.0f);
				} catch (Exception) {
				}
			}

			// The table is only consulted after the switch and the RGB parse, so a table key that
			// matches a switch case is never used.
			if (_ColorMap.ContainsKey (colorName)) {
				NSColor val = _ColorMap [colorName] as NSColor;
				if (val != null)
					return val;
			}

			// Yellow marks a name that nothing resolved, including a malformed RGB string not
			// present in the table.
			return NSColor.Yellow;
		}

		/// <summary>
		/// Apart from black and white, every name resolves through _GCColorMap, so a new named
		/// colour must be added to ZenleRexGCColorMap to be found here.
		/// </summary>
		public CGColor GetGCColor (string colorName) {

			if (String.IsNullOrWhiteSpace (colorName) || colorName.Equals ("B"))
				return TaxComponentWinCollection.BLACK_cl;
			if (colorName.Equals ("W"))
				return TaxComponentWinCollection.WHITE_cl;

			switch (colorName) {
			case "Black":
				return TaxComponentWinCollection.BLACK_cl;
			case "White":
				return TaxComponentWinCollection.WHITE_cl;
			}

			if (colorName.StartsWith ("RGB")) {
				try {
					// Each RGB string is parsed only on its first use; later calls return the
					// CGColor cached under the same exact string, so "RGB 1 2 3" and "RGB 1 2  3"
					// are cached separately.
					if (_GCColorMap.ContainsKey (colorName)) {
						CGColor colVal = _GCColorMap [colorName] as CGColor;
						if (colVal != null)
							return colVal;
					}
				
					string[] tmp = colorName.Split (' ');
					float red = Convert.ToInt32 (tmp [1]) / 255.0f;
					float green = Convert.ToInt32 (tmp [2]) / 255.0f;
					float blue = Convert.ToInt32 (tmp [3]) / 255.0f;

					CGColorSpace colorSpace = CGColorSpace.CreateDeviceRGB ();
					CGColor colVal2 = new CGColor (colorSpace,
						new float[] { red, green, blue, 1.0f });
					// The ContainsKey check above keeps this Add from meeting a duplicate key; the
					// entry goes into the static table, so every instance shares it.
					_GCColorMap.Add (colorName, colVal2);
					return colVal2;
				} catch (Exception) {
				}
			}

			if (_GCColorMap.ContainsKey (colorName)) {
				CGColor gcColor = _GCColorMap [colorName] as CGColor;
				if (gcColor != null)
					return gcColor;
			}

			// Unlike GetColor's yellow, an unresolved name here draws in black.
			return TaxComponentWinCollection.BLACK_cl;
		}

		public bool IsPrinting { get; set; }
		#endregion

		#region Local Members

		/// <summary>
		/// Held in a static field so the getter's table is built once; GetGCColor writes into
		/// _GCColorMap, and re-reading the getter would give a table without those cached RGB
		/// entries.
		/// </summary>
		private static Hashtable _ColorMap = ZenleRexColorMap;

		private static Hashtable _GCColorMap = ZenleRexGCColorMap;
		#endregion

		#region Contructors

		public TaxFormMacDrawContext ()
		{
		}
		#endregion
	}
}
