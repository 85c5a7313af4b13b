using System;
using MonoMac.AppKit;
using MonoMac.CoreGraphics;

namespace ZenleRex.Graphics
{
	/// <summary>
	/// Cache entry that pairs color components with the CGColor built from them.
	/// </summary>
	public class GCColorItem
	{
		private float[] components;
		public CGColor color;
		
		public GCColorItem (float[] cmpts, CGColor cl)
		{
			components = cmpts;
			color = cl;
		}
		
		
		private bool Fequal (float f1, float f2)
		{
			return ((f1 < f2 + 0.0001) && (f1 > f2 - 0.0001));	
		}
		
		/// <summary>
		/// Arrays of different lengths never match. Otherwise each component must lie strictly
		/// within 0.0001, so 0.50005 matches 0.5 but 0.5002 does not.
		/// </summary>
		public bool IsEqual(float[] cmpts)
		{
			if (this.components.Length != cmpts.Length)
			{
				return false;
			}
			for (int i = 0; i < this.components.Length; i++)
			{
				if (!Fequal(this.components[i],cmpts[i]))
				{
					return false;
				}
			}
			return true;
		}
	}
	
	/// <summary>
	/// Mac collection. It creates the concrete components, hosts their views on an NSView and fills
	/// the form background with the federal or provincial tint.
	/// </summary>
	public sealed class TaxComponentWinCollection : TaxComponentCollection
	{

		
		static public CGColor BLACK_cl = new CGColor(CGColorSpace.CreateDeviceRGB(), new float[]{0.0f,0.0f,0.0f,1.0f});
		static public CGColor WHITE_cl = new CGColor(CGColorSpace.CreateDeviceRGB(), new float[]{1.0f,1.0f,1.0f,1.0f});
		static public CGColor GRAY_cl = new CGColor(CGColorSpace.CreateDeviceRGB(), new float[]{0.64705884f,0.64705884f,0.64705884f,1.0f});
		
		/// <summary>
		/// Background tints that Draw uses for forms that are not transparent.
		/// </summary>
		static public CGColor fedFormBackColor = new CGColor(CGColorSpace.CreateDeviceRGB(), new float[]{0.8980392f,0.95686275f,0.9529412f,1.0f});	
		static public CGColor provFormBackColor = new CGColor(CGColorSpace.CreateDeviceRGB(), new float[]{0.9529412f,0.7647059f,0.7529412f,1.0f});	
		
		static public System.Collections.Generic.List<GCColorItem> GCColorMap;
		
		private NSView Canves;
		
		static private int _ssVersionNumber = -1;
		
		public TaxComponentWinCollection()
		{
			
			
		}
		/// <summary>Constructor</summary>
		/// <remarks>
		/// Constructor called to create a new tax form to an universe number, 
		/// e.g width of the form in pxels and height of the form in pixels
		/// </remarks>
		/// <param name="isFed">A flag indicating whether this icome tax form is federal. Required because the form appearance must vary slightly between federal forms and each province's forms.</param>
		/// <param name="width">The intgeral width of this component collection, in points (the standard unit of measure for the standard printer paper size).</param>
		/// <param name="height">The integral height of this component collection, in points (the standard unit of measure for the standard pritner paper size).</param>
		public TaxComponentWinCollection(bool isFed, int width, int height):base(isFed, width, height)
		{
				
			
		}

		/// <summary>Converts a Cocoa color to a CoreGraphics color.</summary>
		/// <remarks>Colors already converted are kept in GCColorMap and reused.</remarks>
		/// <param name="cls">The color to convert.</param>
		public static CGColor GetCGcolor2 (NSColor cls)
		{
			// The search is linear, and the match ignores the color space: the first cached entry
			// with equal components is returned. Entries are never removed.
			if (GCColorMap == null)
			{
				GCColorMap = new System.Collections.Generic.List<GCColorItem>();
			}
			int nc = cls.ComponentCount;
			float[] cp = new float[nc];
			CGColorSpace cs = cls.ColorSpace.ColorSpace;
			cls.GetComponents(out cp);
			foreach (GCColorItem gci in GCColorMap)
			{
				if (gci.IsEqual(cp))
				{
					return gci.color;
				}
			}
			CGColor col = new CGColor(cs,cp);
			GCColorMap.Add(new GCColorItem(cp,col));
			return col;
		}
		
		
		public static CGColor GetCGcolor (NSColor cls)
		{
			// The OS version string is read once per process and kept in a static field. The
			// cached conversion is used only when the string contains "10.6". Otherwise
			// NSColor.CGColor is returned directly.
			if (_ssVersionNumber == -1)
			{
				string OSVersionString = MonoMac.Foundation.NSProcessInfo.ProcessInfo.OperatingSystemVersionString;
				if (OSVersionString.Contains("10.6"))
				{
					_ssVersionNumber = 1;
				}
				else
				{
					_ssVersionNumber = 2;
				}
			}
			if (_ssVersionNumber == 1)
			{
				return GetCGcolor2 (cls);
			}
			return cls.CGColor;
		}
		
		
		/// <summary>Initializes the form.</summary>
		/// <param name="canves">The canvas to paint the tax form on.</param>
		/// <param name="fName">The form file to load.</param>
		/// <param name="taxEngine">The engine to calculate the tax form calculations, so that result values can be entered on the form.</param>
		/// <param name="row">The row within the tax preparation app that will be displayed in this form.</param>
		public void Initialize(NSView canves, string fName, ZenleRex.TaxEngine.TaxEngineManager taxEngine, int row)
		{
			// The canvas must be set before loading, because components attach to it as they are
			// read.
			this.Canves = canves;
			
			Initialize(fName, taxEngine, row);
		}

		/// <summary>Initializes the form.</summary>
		/// <param name="canves">The canvas to paint the tax form on.</param>
		/// <param name="taxEngine">The engine to calculate the tax form calculations, so that result values can be entered on the form.</param>
		/// <param name="row">The row within the tax preparation app that will be displayed in this form.</param>
		public void Initialize(NSView canves, ZenleRex.TaxEngine.TaxEngineManager taxEngine, int row)
		{
			this.Canves = canves;
			
			Initialize(taxEngine, row);
		}
	
		/// <summary>Clones this form.</summary>
		public TaxComponentCollection Clone()
		{
			// Passes the fed flag and size here. Init copies the borders, transparency and
			// components.
			TaxComponentWinCollection newCol = new TaxComponentWinCollection(this.isFedForm, this.worldWidth, this.worldHeight);
			this.Init(newCol);
			return newCol;
		}
		
		
		private CGColor ToCGColor(NSColor cls)
		{
			return GetCGcolor(cls);
		}
		
		
		/// <summary>Draw this form.</summary>
		/// <param name="ctx">Context holding the MonoMac.CoreGraphics.CGContext to draw on.</param>
		/// <param name="seeThrough">When true, clear areas are not drawn.</param>
		public override void Draw(TaxFormDrawContext ctx, bool seeThrough)
		{
			int bW = borderWidth;
			int bH = borderHeight;
			if (isLandscape)
			{
				bW = borderHeight;
				bH = borderWidth;
			}
			TaxFormMacDrawContext tctxt = (TaxFormMacDrawContext) ctx;
			// With no CGContext, nothing is drawn, not even the components.
			if (tctxt.context == null)
			{
				return;
			}
			STPoint startPoint = new STPoint((int) (this.startBorderX * tctxt.xScale), (int) ((tctxt.WorldHeight - this.startBorderY) * tctxt.yScale));
			if (!isTransparent)
			{
				// The background is inset by the start border on every side. A world width of 612,
				// StartBorderX of 18 and xScale of 1 give x 18 and width 576.
				System.Drawing.RectangleF rect = new System.Drawing.RectangleF(this.startBorderX * tctxt.xScale, this.startBorderY * tctxt.yScale, (tctxt.WorldWidth - 2.0f * this.startBorderX) * tctxt.xScale, (tctxt.WorldHeight - 2.0f * this.startBorderY) * tctxt.yScale);

			 tctxt.context.SetFillColor(isFedForm ? fedFormBackColor : provFormBackColor);
			 tctxt.context.FillRect(rect);
			}
			base.Draw(ctx, seeThrough);
		}






		/// <summary>
		/// Removes the button and input line views from the canvas before each component's own
		/// PrePrint. They are not re-added here.
		/// </summary>
		public void PrePrint(TaxFormDrawContext drwCtxt)
		{
			foreach (object o in parms)
			{
				TaxFormButton b = o as TaxFormButton;
				if (b != null)
				{
					(b.WinForm as NSView).RemoveFromSuperview();
				}
				else
				{
					TaxFormInputLine il = o as TaxFormInputLine;
					if (il != null)
					{
						(il.WinForm as NSView).RemoveFromSuperview();
					}
					
				}
				((TaxFormComponent) o).PrePrint(drwCtxt);				
			}
		}
		
		/// <summary>Print this form.</summary>
		/// <param name="drwCtxt">Context holding the MonoMac.CoreGraphics.CGContext to draw on.</param>
		/// <param name="x_off">The horizontal offset within the paper at which to draw the form.</param>
		/// <param name="y_off">The vertical offset within the paper at which to draw the form.</param>
		public void Print(TaxFormDrawContext drwCtxt, int x_off, int y_off)
		{
			// This Print hides the base Print rather than overriding it. A call through a
			// TaxComponentCollection reference runs only the base version and skips the button
			// removal.
			foreach (object o in parms)
			{
				TaxFormButton b = o as TaxFormButton;
				if (b != null)
				{
					(b.WinForm as NSView).RemoveFromSuperview();
				}
			}
			
			base.Print(drwCtxt, x_off, y_off);
		}
		
		#region Overload Methods
		protected override void AddPmtvToParent(TaxFormWinFormComponent prmtv,int nextIndex)
		{
			// Attaches the view only when a canvas was given and the component has a view.
			// nextIndex is not used.
			if (Canves != null && prmtv.WinForm != null)
			Canves.AddSubview(prmtv.WinForm as NSView);
		}
		protected override void RemovePmtvFromParent(TaxFormWinFormComponent prmtv)
		{
		}
		
		protected override void SetPmtvParentColor(TaxFormWinFormComponent prmtv,string isfed)
		{
		}
		#endregion
		
		#region new TaxForm.....()		
		protected  override TaxFormBaseRectangle NewTaxFormRectangle()
		{
			return new TaxFormRectangle();
		}
		
		protected  override TaxFormBaseLabel NewTaxFormLabel()
		{
			return new TaxFormLabel();
		}
	
		protected  override TaxFormBaseClearArea NewTaxFormClearArea()
		{
			return new TaxFormClearArea();
		}
    
		protected  override TaxFormBaseCheckBox  NewTaxFormCheckBox()
		{
			return new TaxFormCheckBox();
		}
    
		protected  override TaxFormBaseImage NewTaxFormImage()
		{
			return new TaxFormImage();
		}
    
		protected  override TaxFormBaseText NewTaxFormText()
		{
			return new TaxFormText();
		}
    
		protected  override TaxFormBaseInputLine  NewTaxFormInputLine()
		{
			return new TaxFormInputLine();
		}
    
		protected  override TaxFormBaseDate NewTaxFormDate()
		{
			return new TaxFormDate();
		}
		
		protected  override TaxFormBaseLine  NewTaxFormLine()
		{
			return new TaxFormLine();
		}

		
    
		protected  override TaxFormBaseCells NewTaxFormCells()
		{
			return new TaxFormCells();
		}

		protected  override TaxFormBasePolygon NewTaxFormPolygon()
		{
			return new TaxFormPolygon();
		}

		protected  override TaxFormBaseButton  NewTaxFormButton()
		{
			return new TaxFormButton();
		}
	
		protected  override TaxFormBaseLink  NewTaxFormLink()
		{
			return new TaxFormLink();
		}
	
	
	
	
	
		#endregion
	}
}
