using System.Drawing;
using ZenleRex.TaxEngine;
using System.IO;
using System;

namespace ZenleRex.Graphics
{
	/// <summary>
	/// Base Link for TaxForm
	/// </summary>
	public abstract class TaxFormBaseLink : TaxFormWinFormComponent
	{
		#region Variables
		/// <summary>
		/// Returned as WinForm.
		/// </summary>
		protected object linkForm;
		protected STPointF origin;
		protected string label;
		protected float size;
        /// <summary>
        /// Converts bitmap pixels at 2400 DPI to points: 72 / 2400 = 0.03.
        /// </summary>
        protected static float MAX_RECT = 100000f;
        protected static float BITMAP_DPI = 2400f;
        protected static float ADJUST_TO_POINTS = 72f / BITMAP_DPI;

		protected bool isBold, isItalic;
        /// <summary>
        /// Static and shared by all links; unlike labels, resizing a link does not change it.
        /// </summary>
        protected static float defaultSize = 15f;
		protected String _url;
		protected string fontFamily;
		#endregion

		protected abstract void InitComp();
	
		/// <summary>
		/// Constructor for Link Label
		/// </summary>
		protected TaxFormBaseLink() {
        }
		#region Imported Functions

		public String URL {
			get { return _url; } 
			set { _url = value; }
		}
		#endregion
		#region Getters and Setters
	
		/// <summary>
		/// Clones a TaxFormLabel object
		/// </summary>
		/// <returns>a TaxFormLink object</returns>
		public new TaxFormLink Clone() {
			// Hides the base Clone rather than overriding it, so a call through a base reference
			// does not come here; the cast throws if Clone(origin) is not a TaxFormLink.
			return  (TaxFormLink)Clone(origin);
		}
		public override String ComponentName
		{
			get { return componentName; }
            set { componentName = value; }
		}

		/// <summary>
		/// returns the Form of this component
		/// </summary>
		public override Object WinForm
		{
			get { return linkForm; }
		}
		
		/// <summary>
        /// gets and sets the Location of the Link
		/// </summary>
		public STPointF Location {
			get {return origin;} 
			set {origin = value;}
		}

		/// <summary>
        /// gets and sets if the Link is bold or not
		/// </summary>
		public bool IsBold {
			get {return isBold;} 
			set {isBold = value;}
		}

        /// <summary>
        /// gets and sets if the Link is italic or not
        /// </summary>
        public bool IsItalic {
            get { return isItalic; }
            set { isItalic = value; }
        }

		/// <summary>
        /// gets and sets the size of the Link
		/// </summary>
		public float Size {
			get {return size;}
			set {size = value;}
		}
		#endregion

		#region overridden functions

		/// <summary>
		/// used to return a String representation of this Link
		/// </summary>
		/// <returns>A String representation of this Link</returns>
		public override String ToString() {
			return "TaxFormLink";
		}
		/// <summary>
		/// used to write the Link info to the Form File
		/// </summary>
		/// <param name="outFile">File to which to write to</param>
		public override void Write(TaxFormWriterReader outFile) {
			// URL is written between Label and Size; Read expects the same keys and order, with
			// base fields last.
			outFile.Write("Origin", origin);
			outFile.Write("Label", label);
			outFile.Write("URL", _url);
			outFile.Write("Size", size);
			outFile.Write("FontFamily", fontFamily);
			// Bold and italic are stored as 1 or 0.
			outFile.Write("IsBold", (isBold ? 1 : 0));
			outFile.Write("IsItalic", (isItalic ? 1 : 0));
			base.Write(outFile);
		}
		/// <summary>
		/// used to read the Link info from the Form File
		/// </summary>
		/// <param name="inFile">File to which to Read from</param>
		public override void Read(TaxFormWriterReader inFile) {
			origin = inFile.ReadPointF("Origin");
			label = inFile.ReadString("Label");
			// Read right after Label, matching Write.
			_url = inFile.ReadString("URL");
			size = inFile.ReadFloat("Size");
			fontFamily = inFile.ReadString("FontFamily");

			// Any value other than 1 reads as false.
			isBold = (((int)inFile.ReadInt("IsBold")) == 1) ? true : false;
			isItalic = (((int)inFile.ReadInt("IsItalic")) == 1) ? true : false;
			
			base.Read(inFile);
			InitComp();
		}

		public override void Bbox(ref STPoint pt1, ref STPoint pt2) {
			pt1=new STPoint((int)origin.X, (int)origin.Y);
			// Width is estimated at half the font size per character; size 12 with a 5-character
			// label gives 30.
			int wi = (int)(size * label.Length * 0.5);
			pt2 = new STPoint(pt1.X + wi, pt1.Y + (int)size);
		}
		/// <summary>
		/// Adds width from the Link
		/// </summary>
		public override void PlusWidth() {
		}

		/// <summary>
		/// Subtracts width from the Link
		/// </summary>
		public override void MinusWidth() {
		}


		public override bool Within(STPoint pt1, STPoint pt2)
		{
			// Only the origin is tested, so a link starting inside the area counts even when its
			// text runs past it.
			if(origin.X>=pt1.X && origin.X<=pt2.X && origin.Y>=pt1.Y && origin.Y<=pt2.Y)
				return true;
			return false;
		}

		public override void PlusHeight() {
			// Font size changes in steps of 0.2 with no lower limit; the shared default is left
			// alone.
			size += 0.2f;
		}

		public override void MinusHeight() {
			size -= 0.2f;
		}

		public override void PlusX(float dlt) {
			origin = new STPointF(origin.X + dlt, origin.Y);
		}

		public override void MinusX(float dlt) {
			origin = new STPointF(origin.X - dlt, origin.Y);
		}

		public override void PlusY(float dlt) {
			origin = new STPointF(origin.X, origin.Y + dlt);
		}

		public override void MinusY(float dlt) {
			origin = new STPointF(origin.X, origin.Y - dlt);
		}
		/// <summary>
		/// Calculates the ditance from this label to a point on the grid
		/// </summary>
		/// <param name="pt">Point from which we need to calculate</param>
		/// <returns>the Distance</returns>
		public override int DistanceTo(STPoint pt) {
			
			// mouse inside ?
			int wi = (int)(size * label.Length * 0.5);
			// Inside the estimated text box (edges excluded) the distance is 0; otherwise it is
			// the distance to the origin only.
			if(pt.X>origin.X && pt.X<origin.X+wi && pt.Y>origin.Y && pt.Y<origin.Y+size)
				return 0;
			return (int)Math.Sqrt((pt.X-origin.X)*(pt.X-origin.X)+(pt.Y-origin.Y)*(pt.Y-origin.Y));
		}
		public String Label {
			get { return label; }
			set { label = value; }
		}
		public override void SetFont(string fontFamily, bool isBold, bool isItalic) {
			this.fontFamily = fontFamily;
            this.isBold = isBold;
            this.isItalic = isItalic;
		}
		public override String FormFont {
			get {
				return fontFamily;
			}
		}
        protected float _xvalue;
        public float NewXValue {
            // Setting a new X or Y value also turns the position override on.
            set { _xvalue = value; _override_pos = true; }
        }
        protected float _yvalue;
        public float NewYValue {
            set { _yvalue = value; _override_pos = true; }
        }
        protected bool _override_pos = false;
        public float Y {
            // Moves the link vertically and keeps its X.
            set { origin = new STPointF(origin.X,value); }
            get { return origin.Y; }
        }

        public float X {
            get { return origin.X; }
        }

		/// <summary>
		/// Draw function for the Link
		/// </summary>
        public override void Draw(TaxFormDrawContext ctx) {}

        /// <summary>
        /// Function Print
        /// </summary>
        public override void Print(TaxFormDrawContext ctx, int x_off, int y_off) {
		}

        /// <summary>
		/// Draws the Link to a PDF medium
		/// </summary>
        public override void PrintToPdf(TaxFormDrawContext ctx, int x_off, int y_off) {
		}
		#endregion
	}
}
