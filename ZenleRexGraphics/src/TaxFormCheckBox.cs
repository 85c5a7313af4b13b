/*
 * Puts an NSButton over a form cell and uses it as a check box whose tick is the title "√".
 * Initialize builds the button and must run before Draw, SetValue, PrePrint or WinForm, which all
 * use it; Clone calls it for the copy. For input boxes a click flips the tick and reports it
 * through UpdateValue, while SetValue sets the tick from a stored value. Draw places and sizes the
 * button for the current scale and strokes a border around it.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.IO;
using MonoMac.AppKit;
using MonoMac.CoreGraphics;

using ZenleRex.TaxEngine;


namespace ZenleRex.Graphics
{
	public class TaxFormCheckBox : TaxFormBaseCheckBox
	{				
		#region Fields

		private NSButton checkBox;
		#endregion	
		
		#region Constructors
		public TaxFormCheckBox()
			: base()
		{
		}

        public TaxFormCheckBox(STPoint p1, STPoint p2, String name)
        {
            origin = p1;
            this.name = name;
        }
		#endregion
		
		#region Private static methods used to load appropriate images
        /// <summary>
        /// Static field initializers run in text order, so assemblyName must stay above the image
        /// fields: their initializers call the getters below, which build the resource name from
        /// it.
        /// </summary>
        static string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
        /// <summary>
        /// Each getter loads the bitmap again on every read; these fields keep the single load made
        /// when the class is initialized.
        /// </summary>
        private static NSImage checkedImage = checkImage;
        private static NSImage checkedImageCl = checkImageCl;
        private static NSImage noCheckedImage = noCheckImage;

		/// <summary>
		/// Load checked check mark
		/// </summary>
		private static NSImage checkImage
		{
			get
			{
				Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
				System.IO.Stream file = thisExe.GetManifestResourceStream(assemblyName + ".Raster.Check.bmp");
				return ImageFromStream(file);
			}
		}
		
		/// <summary>
		/// Load checked check mark for Clear Form
		/// </summary>
		private static NSImage checkImageCl
		{
			get
			{
				Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
				System.IO.Stream file = thisExe.GetManifestResourceStream(assemblyName + ".Raster.CheckCl.bmp");
				return ImageFromStream(file);
			}
		}
		
		/// <summary>
		/// Load unchecked mark
		/// </summary>
		private static NSImage noCheckImage
		{
			get
			{
				Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
				System.IO.Stream file = thisExe.GetManifestResourceStream(assemblyName + ".Raster.NoCheck.bmp");
				return ImageFromStream(file);
			}
		}
		
		/// <summary>
		/// Load an NSImage object from a stream
		/// </summary>
		private static NSImage ImageFromStream (Stream s)
		{
			NSImage im = NSImage.FromStream (s);
			// Every check image is set to 100 by 100 points whatever size the bitmap has.
			im.Size = new SizeF(100, 100);
			return im;
		}
        #endregion

        #region Public methods

        public override TaxFormComponent Clone ()
		{
			TaxFormCheckBox icb = new TaxFormCheckBox();
			icb.origin = origin;
			icb.width = width;
			icb.height = height;
			icb.TableName = TableName;
			icb.name = name;
			icb.ColumnName = ColumnName;
			icb.ComponentFieldType = ComponentFieldType;
			// Initialize gives the copy its own button, which starts unticked because Tag is reset
			// to 0.
			icb.Initialize();
			return icb;
		}

        #endregion
		
		#region Special
		/// <summary>
		/// Used to implement pre print display update
		/// </summary>
		public override void PrePrint (TaxFormDrawContext drwCtx)
		{
			// Reads the noCheckImage getter, so the bitmap is loaded from the resource again on
			// each call.
			checkBox.Image = noCheckImage;
			Draw(drwCtx);
		}
		
		#endregion
		
		#region WinForm wrapper
		public override object WinForm {
			get {
				return checkBox;
			}
		}
		#endregion
		
	
		#region Protected methods	
        
		public override void Initialize()
		{
			this.name = name;
			RectangleF nsbtn = new RectangleF(origin.X, origin.Y, width, height);
			checkBox = new NSButton(nsbtn); 
            checkBox.SetButtonType(NSButtonType.PushOnPushOff);
			checkBox.BezelStyle = NSBezelStyle.SmallSquare;
			checkBox.Title = String.Empty;
			// Tag 0 means unchecked and 1 means checked. The Activated handler flips it and
			// SetValue sets it.
			checkBox.Tag = 0;
			checkBox.Bordered = false;
			checkBox.ImagePosition = NSCellImagePosition.ImageOverlaps;
			// The tick glyph uses a bold Symbol font as tall as the box; Draw resizes it by the
			// vertical scale.
			checkBox.Font = NSFontManager.SharedFontManager.FontWithFamily("Symbol", NSFontTraitMask.Bold, 2, height); 
			
			if (IsInput) {
				checkBox.Image = checkedImageCl;
				checkBox.Activated += delegate {
					// The title is chosen from the Tag before it flips: a click on an unticked box
					// (Tag 0) shows "√", sets Tag to 1 and reports true.
					if (checkBox.Tag == 0)
						checkBox.Title = "√";
					else
						checkBox.Title = String.Empty;
					checkBox.Tag = (checkBox.Tag == 0) ? 1 : 0;
					
					UpdateValue(checkBox.Tag == 1);
				};
			}
			else {
				checkBox.Image = noCheckImage;
			}
			
		}
		
		public override void Draw(TaxFormDrawContext ctx)
		{
			// Components tagged Bilingual draw in every pass; an English-only or French-only one
			// draws only when the context's language matches.
			if ((FormLanguage != TaxFormLanguage.Bilingual) && (FormLanguage != ctx.drawLg)) return;
			TaxFormMacDrawContext hwctx = (TaxFormMacDrawContext)ctx;

            checkBox.Font = NSFontManager.SharedFontManager.FontWithFamily("Symbol", NSFontTraitMask.Bold, 2, height * ctx.yScale);
			// Flips the form's Y against WorldHeight. For WorldHeight 1000, origin (50, 200),
			// height 10 and scale 1 the frame origin is (48, 793).
			PointF pf = new PointF ((origin.X - 2)*ctx.xScale, (hwctx.WorldHeight - origin.Y - (float)height+3) * ctx.yScale);
			SizeF sf = new SizeF(width*ctx.xScale, height*ctx.yScale);
			checkBox.SetFrameOrigin(pf);
			checkBox.SetFrameSize(sf);
			
			hwctx.context.BeginPath();
			hwctx.context.AddRect(new RectangleF(pf.X, pf.Y, sf.Width, sf.Height));
            hwctx.context.SetLineWidth(1);
			hwctx.context.SetStrokeColor (TaxComponentWinCollection.BLACK_cl);
			hwctx.context.StrokePath();			
		}
		#endregion
        #region Public methods
        public override void SetValue (Object val)
		{
			// The tick shows only when the value's text equals the box's name, so name "2" and
			// value 2 tick it; a null value throws. Tag follows the title so the next click flips
			// from the right state.
			checkBox.Title = (name.Equals( val.ToString() )) ? "√" : String.Empty;
			checkBox.Tag = (checkBox.Title.Length > 0) ? 1 : 0;
		}

        #endregion

        #region Printing method
		public override void Print (TaxFormDrawContext ctx, int xoff, int yoff)
		{
			if ((FormLanguage != TaxFormLanguage.Bilingual) && (FormLanguage != ctx.drawLg)) return;
			Draw(ctx);
		}
		public override void PrintToPdf(TaxFormDrawContext ctx, int x_off, int y_off)
		{
		}
		#endregion
	}
}
