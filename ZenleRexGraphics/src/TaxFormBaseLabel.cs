using System.Drawing;
using ZenleRex.TaxEngine;
using System.IO;
using System;

namespace ZenleRex.Graphics
{
	/// <summary>
	/// Base Label for TaxForm
	/// </summary>
    public abstract class TaxFormBaseLabel : TaxFormComponent, TaxFormLabelSegment 
	{
		#region Variables
		/// <summary>
		/// Position of the label's top-left corner; Bbox and hit tests are measured from here.
		/// </summary>
		protected STPointF origin;
		protected string label;
        protected  float size;
        protected static float MAX_RECT = 100000f;
        protected static float BITMAP_DPI = 2400f;
        /// <summary>
        /// Converts bitmap pixels at 2400 DPI to points: 72 / 2400 = 0.03.
        /// </summary>
        protected static float ADJUST_TO_POINTS = 72f / BITMAP_DPI;

        protected bool isBold, isItalic;
        /// <summary>
        /// Static, so all labels share it; PlusHeight and MinusHeight set it to the size just
        /// changed.
        /// </summary>
        protected static float defaultSize = 15f;
        public String fontFamily;
		#endregion
	
		/// <summary>
		/// Constructor for Base Label
		/// </summary>
		protected TaxFormBaseLabel() {
        }

		#region Getters and Setters
	
		/// <summary>
		/// Clones a TaxFormLabel object
		/// </summary>
		/// <returns>a TaxFormLabel object</returns>
		public override TaxFormComponent Clone() {
			// Cast throws InvalidCastException if Clone(origin) returns anything other than a
			// TaxFormLabel.
			return  (TaxFormLabel)Clone(origin);
		}
		
		/// <summary>
        /// gets and sets the Location of the Label
		/// </summary>
		public STPointF Location {
			get {return origin;} 
			set {origin = value;}
		}

		/// <summary>
        /// gets and sets if the label is bold or not
		/// </summary>
		public bool IsBold {
            get { return isBold; }
            set { isBold = value; }
		}

        /// <summary>
        /// gets and sets if the label is italic or not
        /// </summary>
        public bool IsItalic {
            get { return isItalic; }
            set { isItalic = value; }
        }

		/// <summary>
        /// gets and sets the size of the label
		/// </summary>
		public float Size {
			get {return size;}
			set {size = value;}
		}
		#endregion

		#region overridden functions

		/// <summary>
		/// used to return a String representation of this Label
		/// </summary>
		/// <returns>A String representation of this Label</returns>
		public override String ToString() {
			return "TaxFormLabel";
		}
		/// <summary>
		/// used to write the Label info to the Form File
		/// </summary>
		/// <param name="outFile">File to which to write to</param>
		public override void Write(TaxFormWriterReader outFile) {
			outFile.Write("Origin", origin);
			outFile.Write("Label", label);
			outFile.Write("Size", size);
			outFile.Write("FontFamily", fontFamily);
			// Bold and italic are stored as 1 or 0; Read takes only 1 as true.
			outFile.Write("IsBold", (isBold ? 1 : 0));
			outFile.Write("IsItalic", (isItalic ? 1 : 0));
			base.Write(outFile);
		}
		/// <summary>
		/// used to read the Label info from the Form File
		/// </summary>
		/// <param name="inFile">File to which to Read from</param>
		public override void Read(TaxFormWriterReader inFile) {
			// Same order and keys as Write, with base fields read last.
			origin = inFile.ReadPointF("Origin");
			label = inFile.ReadString("Label");
			size = inFile.ReadFloat("Size");
            fontFamily = inFile.ReadString("FontFamily");

            // Any value other than 1 reads as false.
            isBold = (inFile.ReadInt("IsBold") == 1) ? true : false;
            isItalic = (inFile.ReadInt("IsItalic") == 1) ? true : false;
			
			base.Read(inFile);
		}

		public override void Bbox(ref STPoint pt1, ref STPoint pt2) {
			pt1=new STPoint((int)origin.X, (int)origin.Y);
			// Width is estimated at half the font size per character; size 15 with a 10-character
			// label gives 75.
			int wi = (int)(size * label.Length * 0.5);
			pt2 = new STPoint(pt1.X + wi, pt1.Y + (int)size);
		}
		/// <summary>
		/// Adds width from the Label
		/// </summary>
		public override void PlusWidth() {
		}

		/// <summary>
		/// Subtracts width from the Label
		/// </summary>
		public override void MinusWidth() {
		}


		/// <summary>
		/// Only the origin is tested, so a label starting inside the area counts even when its text
		/// runs past it.
		/// </summary>
		public override bool Within(STPoint pt1, STPoint pt2)
		{
            return origin.X >= pt1.X && origin.X <= pt2.X && origin.Y >= pt1.Y && origin.Y <= pt2.Y;
		}

		public override void PlusHeight() {
			// Font size changes in steps of 0.2 with no lower limit, and the new size becomes the
			// shared default.
			size += 0.2f;
				defaultSize=size;
		}

		public override void MinusHeight() {
			size -= 0.2f;
				defaultSize=size;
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
        /// <summary>
        /// Always returns 0, whatever the context or offsets.
        /// </summary>
        public float NextPosition(TaxFormDrawContext ctx, int x_off, int y_off, bool forPrint) { return 0;}
        public bool OverridePos {
            // Clears the override whatever value is assigned; only NewXValue or NewYValue turn it
            // on.
            set { _override_pos = false; }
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
            // Moves the label vertically and keeps its X.
            set { origin = new STPointF(origin.X,value); }
            get { return origin.Y; }
        }

        public float X {
            get { return origin.X; }
        }

		/// <summary>
		/// Draw function for the Label
		/// </summary>
        public override void Draw(TaxFormDrawContext ctx) {}

        /// <summary>
        /// Function Print
        /// </summary>
        public override void Print(TaxFormDrawContext ctx, int x_off, int y_off) {
		}

        /// <summary>
		/// Draws the Label to a PDF medium
		/// </summary>
        public override void PrintToPdf(TaxFormDrawContext ctx, int x_off, int y_off) {
		}
		#endregion
	}
}
