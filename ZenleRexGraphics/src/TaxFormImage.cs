/*
 * Shows an image bundled as a manifest resource in an NSImageView. Initialize loads each file name
 * once into a static dictionary shared by all instances, then builds the view from origin and
 * size; Draw shows and places the view for the current pass or hides it. Move and resize calls,
 * Print and PrintToPdf do nothing, and PrePrint only draws.
 */
using System.Drawing;
using System.Collections.Generic;
using System.Reflection;
using System.IO;

using MonoMac.Foundation;
using MonoMac.AppKit;
using MonoMac.CoreGraphics;

using ZenleRex.TaxEngine;


namespace ZenleRex.Graphics
{
	/// <seealso cref="TaxFormBaseImage"/>
	public class TaxFormImage : TaxFormBaseImage
	{
        #region Constants

        private static string assemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
        #endregion
		#region Fields
		/// <summary>
		/// Created by the first Initialize and kept afterwards; keyed by resource file name.
		/// </summary>
		private static Dictionary<string, object> ImageList;
		private NSImageView imageForm;
		#endregion

		#region Constructors
		public TaxFormImage()
			: base() {
		}
		
		public TaxFormImage (STPoint p1, STPoint p2, string name, string fileName)
			: base() {
			
		}
		#endregion
		
		#region Utility methods
		/// <summary>
		/// Load an NSImage object from a stream
		/// </summary>
		private NSImage ImageFromStream (Stream s)
		{
			NSImage im = NSImage.FromStream (s);
			im.Size = size;
			return im;
		}
		#endregion
		#region Overridable methods
		protected override void Initialize ()
		{
            if (ImageList == null)
            {
                // Load images as resources if not already done

                ImageList = new Dictionary<string, object>();
            }
            // The resource name is the assembly name plus ".Raster." plus fileName, so "logo.png"
            // in assembly "App" reads "App.Raster.logo.png".
            if (!ImageList.ContainsKey(fileName))
            {
                Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
                System.IO.Stream file = thisExe.GetManifestResourceStream(
                    assemblyName + ".Raster." + fileName);

                // The cached image gets the size of the instance that loads it first.
                ImageList[fileName] = ImageFromStream(file);
                file.Close();
                file.Dispose();
            }


			RectangleF nsi = new RectangleF(origin, size);
			imageForm = new NSImageView(nsi);
			imageForm.Image = ImageList[fileName] as NSImage;
			// Each view sets the image size from its own size, since the cached image may have
			// been sized for another instance.
			if (imageForm.Image != null)
				imageForm.Image.Size = size;
				
		}
		
		public System.Drawing.SizeF ImgSize {
			get { return size; }
			set { size = value; }
		}
		
		public override string ComponentName {
			get { return componentName; }
			set { componentName = value; }
		}
		#endregion
		#region WinForm wrapper
		public override object WinForm {
			get {
				return imageForm;
			}
		}
		#endregion
		#region Operations
		public override void PlusWidth ()
		{
		}
		
		public override void MinusWidth ()
		{
		}
		
		public override void PlusHeight ()
		{
		}

		
		public override void MinusHeight ()
		{
		}

		
		public override void PlusX (float dlt)
		{
		}
		
		public override void MinusX (float dlt)
		{
		}
		
		public override void PlusY (float dlt)
		{
		}
		
		public override void MinusY (float dlt)
		{
		}
		#endregion
		
		#region Drawing & printing
        #region Drawing methods

        public override void Draw(TaxFormDrawContext ctx)
		{
			// For a pass in the other language the view is disabled and hidden, and is not
			// repositioned.
			if ((FormLanguage != TaxFormLanguage.Bilingual) && (FormLanguage != ctx.drawLg)) {
				imageForm.Enabled = false;
				imageForm.Hidden = true;
				return;
			}
			
			imageForm.Enabled = true;			
			imageForm.Hidden = false;
			TaxFormMacDrawContext hwctx = (TaxFormMacDrawContext)ctx;

            // Flips Y against WorldHeight using the bottom edge. For WorldHeight 1000, origin (20,
            // 50), size 100 by 40 and scale 2 the frame goes to (40, 1820) with size 200 by 80.
            imageForm.SetFrameOrigin(new PointF(origin.X * ctx.xScale, (hwctx.WorldHeight - origin.Y - size.Height) * ctx.yScale));
			imageForm.SetFrameSize (new SizeF(size.Width * ctx.xScale, size.Height * ctx.yScale));
		}
		#endregion
        #region Printing methods

        public override void Print(ZenleRex.Graphics.TaxFormDrawContext ctx, int xoff, int yoff)
		{
		}
		
		
        public override void PrePrint(TaxFormDrawContext drwCtx)
        {
            // Draw shows or hides the view for the pass language and places it, which is all
            // PrePrint does here.
            Draw(drwCtx);
        }
        
		public override void PrintToPdf(TaxFormDrawContext ctx, int x_off, int y_off)
		{
		}
		#endregion

		#endregion
	}
}
