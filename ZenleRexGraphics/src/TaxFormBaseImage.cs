using System;
using System.IO;
using System.Windows;
using System.Collections;
using System.Reflection;
using System.Drawing;

namespace ZenleRex.Graphics
{
  /// <summary>
	/// TaxFormImage is a class that represents a 
	/// Image for the TaxForm.
	/// </summary>
	public class TaxFormBaseImage : TaxFormWinFormComponent
	{
		// data
        protected static string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
        /// <summary>
        /// Static, so one table is shared by every image component. It is keyed by the file name
        /// after the directory prefix is stripped in Read.
        /// </summary>
        protected static Hashtable  imageList = new Hashtable();
        protected int width;				// max width of the text this field can hold.
		protected int height;

        /// <summary>
        /// Stored as floats but written to file as whole numbers.
        /// </summary>
        protected PointF origin;		// the origin of the text field (the
		// lower left corner)
		protected string fileName;
		protected SizeF size;
        protected Object panelForm;      // holds a winControl

        /// <summary>
        /// Default constructor for TaxFormBaseImage
        /// </summary>
        public TaxFormBaseImage ()   
        {        
        }

        /// <summary>
        /// Gets or sets the image size
        /// </summary>
        public SizeF ImgSize
        {
            get {  return size; }
            set {  size = value; }
        }

        /// <summary>
        /// Gets or sets the component name
        /// </summary>
        public override string ComponentName
        {
            // ComponentName reads and writes componentName, the same value saved under "Name".
            get { return componentName; }
            set { componentName = value; }
        }


        /// <summary>
        /// Converts the object to string
        /// </summary>
        /// <returns></returns>
        public override String ToString()
        {
            return "TaxFormImage";
        }

		/// <summary>
		/// Writes the contents of the object to file.
		/// </summary>
		/// <param name="outFile"></param>
		public override void Write(TaxFormWriterReader outFile)
		{
			outFile.Write("Name", componentName);		// the field name
			outFile.Write("FileName", fileName);		// the image file name
			// Truncated to int, so a fractional origin such as 12.7 is saved, and read back, as
			// 12.
			outFile.Write("Origin", new STPoint((int)origin.X, (int)origin.Y));   // the lower left corer

			outFile.Write("Width", size.Width);
			outFile.Write("Height", size.Height);
			// call the base write
			base.Write(outFile);
		}

		/// <summary>
		/// Reads the contents of the object from file.
		/// </summary>
		/// <param name="inFile"></param>
		public override void Read(TaxFormWriterReader inFile)
		{
            componentName = inFile.ReadString("Name");		// the field name
			fileName = inFile.ReadString("FileName");		// the image file name
			STPoint pt = inFile.ReadPoint("Origin");   // the lower left corer
			origin = new PointF((float)pt.X, (float)pt.Y);
			width = inFile.ReadInt("Width");
			height = inFile.ReadInt("Height");
			size = new SizeF((float)width, (float)height);

            // locate the image resource
            try
            {
                // Drops everything up to and including the last "image\": LastIndexOf(@"image\") + 6 skips the
                // five letters and the backslash. For example, @"forms\image\logo.jpg" becomes
                // "logo.jpg".
                if (fileName.IndexOf(@"image\") != -1)
                {
					fileName = fileName.Substring(fileName.LastIndexOf(@"image\") + 6);
                }
                if (imageList.Contains(fileName))
                {

                }
                else
                {

                    Assembly myAssembly = Assembly.GetExecutingAssembly();
                    // The embedded resource name is the assembly name, then ".Raster.", then the
                    // stripped file name.
                    System.IO.Stream myStream = myAssembly.GetManifestResourceStream(assemblyName + ".Raster." + fileName);
                    if (myStream != null) myStream.Dispose();
                }
            }
            catch (Exception)
            {
                // do nothing, just pass on
            }
            // call the base read
            base.Read(inFile);

			// Still runs when the lookup above throws, because that exception is swallowed, so
			// subclasses are initialised on every Read.
			Initialize();
		}


        /// <summary>
        /// Method for caller to initialize extra fields
        /// </summary>
        protected virtual void Initialize()
        {
        }

		/// <summary>
		/// Determines the top left and the bottom right hand corners of the field
		/// </summary>
		/// <param name="pt1"></param>
		/// <param name="pt2"></param>
		public override void Bbox(ref STPoint pt1, ref STPoint pt2)
		{
			// The float origin is truncated to whole units for the box.
			pt1 = new STPoint((int)origin.X, (int)origin.Y);
			pt2 = new STPoint(pt1.X + width, pt1.Y + height);
		}

        public override object WinForm
        {
            get { return panelForm; }
        }

        /// <summary>
        /// Attempts to increase the width of the field
        /// </summary>
        public override void PlusWidth()
        {
        }

		/// <summary>
		/// Attempts to decrease the width of the field
		/// </summary>
		public override void MinusWidth()
		{
		}

		/// <summary>
		/// Attempts to increase the height of the text field
		/// </summary>
		public override void PlusHeight()
		{
		}

		/// <summary>
		/// Attempts to decrease the height of the text field
		/// </summary>
		public override void MinusHeight()
		{
		}

		/// <summary>
		/// Attempts to increase the X position of the text field
		/// </summary>
		/// <param name="dlt"></param>
		public override void PlusX(float dlt)
		{
		}

		/// <summary>
		/// Attempts to decrease the X position of the text field
		/// </summary>
		/// <param name="dlt"></param>
		public override void MinusX(float dlt)
		{
		}

		/// <summary>
		/// Attempts to increase the Y position of the text field
		/// </summary>
		/// <param name="dlt"></param>
		public override void PlusY(float dlt)
		{
		}

		/// <summary>
		/// Returns the distance from the point to the origin of this text field
		/// </summary>
		/// <param name="pt"></param>
		/// <returns></returns>
		public override int DistanceTo(STPoint pt)
		{
			int dist1 = (int) (Math.Sqrt((pt.X - origin.X)*(pt.X-origin.X) 
				+ (pt.Y-origin.Y)*(pt.Y-origin.Y)));
			int dist2 = (int) (Math.Sqrt((pt.X - origin.X-size.Width)*(pt.X-origin.X-size.Width) 
				+ (pt.Y-origin.Y-size.Height)*(pt.Y-origin.Y-size.Height)));	
			int dist3 = (int) (Math.Sqrt((pt.X - origin.X-size.Width)*(pt.X-origin.X-size.Width) 
				+ (pt.Y-origin.Y)*(pt.Y-origin.Y)));
			int dist4 = (int) (Math.Sqrt((pt.X - origin.X)*(pt.X-origin.X) 
				+ (pt.Y-origin.Y-size.Height)*(pt.Y-origin.Y-size.Height)));

			int min = dist1 < dist2? dist1: dist2;
			min = min < dist3? min: dist3;
			min = min < dist4? min: dist4;
			// Anything within 20 units of a corner counts as a hit and returns 0: a computed 15
			// gives 0, and 20 is returned as it is.
			if (min < 20) return 0;
			return min;
		}


		/// <summary>
		/// returns true if this element is totally contained within the bounding box that goes from pt1 to pt2
		/// </summary>
		/// <param name="pt1"></param>
		/// <param name="pt2"></param>
		/// <returns></returns>
		public override bool Within(STPoint pt1, STPoint pt2)
		{
            // The far corner is truncated to whole units before the inclusive test.
            STPoint end = new STPoint((int)(origin.X + size.Width), (int)(origin.Y + size.Height));
			if (origin.X >= pt1.X  && origin.X <= pt2.X 
				&& origin.Y >= pt1.Y && origin.Y <= pt2.Y 
				&& end.X >= pt1.X && end.X <= pt2.X 
				&& end.Y >= pt1.Y && end.Y <= pt2.Y )  
			    return true;
			else 
				return false;
		}

		/// <summary>
		/// Attempts to decrease the Y position of the text field
		/// </summary>
		/// <param name="dlt"></param>
		public override void MinusY(float dlt)
		{
		}

        public override void InitValue()
        {
        }
        /// <summary>
        /// An image carries no value: GetValue always returns null, and SetValue ignores its
        /// argument.
        /// </summary>
        public override object GetValue()
        {
            return null;
        }
        public override void SetValue(object val)
        {
        }

        /// <summary>
        /// Draw the element
        /// </summary>
        /// <param name="ctx"></param>
        public override void Draw(TaxFormDrawContext ctx)
        {

        }

        /// <summary>
        /// Maps a colour image file to its black-and-white counterpart. Matching is exact and
        /// case-sensitive. Any name not listed returns string.Empty, so callers must check for that
        /// before loading the result.
        /// </summary>
        protected string BWImage(string CLImage)
        {
            switch(CLImage)
            {
                case "canadaflag.jpg" :
                    return @"canadaflag.gif";
                case "ddcl.bmp":
                    return @"ddbw.bmp";
                case "ABlogo.jpg" :
                    return @"ABLogoBW.jpg";
                case "BCLogo.jpg" :
                    return @"BCLogoBW.jpg";
                case "MBLogo.jpg" :
                    return @"MBLogoBW.jpg";
                case "NBLogo.jpg" :
                    return @"NBLogoBW.jpg";
                case "NlLogo.jpg" :
                    return @"NlLogoBW.jpg";
                case "NLLogoEn.jpg" :
                    return @"NLLogoEnBW.jpg";
                case "NLLogoFr.jpg" :
                    return @"NLLogoFrBW.jpg";
                case "NSLogo.jpg" :
                    return @"NSLogoBW.jpg";
                case "NTLogoEn.jpg" :
                    return @"NTLogoEnBW.jpg";
                case "NTLogoFr.jpg" :
                    return @"NTLogoFrBW.jpg";
                case "NULogo.jpg" :
                    return @"NULogoBW.jpg";
                case "OnLogo.jpg" :
                    return @"OnLogoBw.jpg";
                case "PELogoEn.jpg" :
                    return @"PELogoEnBW.jpg";
                case "PELogoFr.jpg" :
                    return @"PELogoFrBW.jpg";
                case "SKLogo.jpg" :
                    return @"SKLogoBW.jpg";
                case "YTLogo.jpg" :
                    return @"YTLogoBW.jpg";
                case "QCLogo.jpg" :
                    return @"QCLogoBW.jpg";
            }
            return string.Empty;
        }

        /// <summary>
		/// Draw a non editable field
		/// </summary>
		/// <param name="ctx"></param>
		/// <param name="xoff"></param>
		/// <param name="yoff"></param>
		public override void Print(TaxFormDrawContext ctx, int x_off, int y_off)
		{
		}


        /// <summary>
        /// Draw a non editable field
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="xoff"></param>
        /// <param name="yoff"></param>
        public override void PrintToPdf(TaxFormDrawContext ctx, int x_off, int y_off)
        {
        }



        /// <summary>
        /// Returns a clone of this type
        /// </summary>
        /// <returns></returns>
        public override TaxFormComponent Clone(STPointF pt1)
        {
            TaxFormBaseImage img = (TaxFormBaseImage)MemberwiseClone();
            img.origin = new PointF(pt1.X, pt1.Y);
            // As after Read, so a subclass copy builds its own view.
            img.Initialize();
            return img;
        }
	}
}
