using System.Drawing;
using ZenleRex.TaxEngine;
using System;

namespace ZenleRex.Graphics
{
	/// <summary>
	/// Rectangle class for TaxForm
	/// </summary>
	public abstract class TaxFormBaseRectangle : TaxFormComponent
	{
		#region Variables
		/// <summary>
		/// Whole-unit corners; moves truncate their delta to an int.
		/// </summary>
		protected STPoint point1;
		protected STPoint point2;
		protected bool roundCorners;
		protected int deltaOff;
        protected float _width;
		#endregion
	
		/// <summary>
		/// Constructor for Rectangle
		/// </summary>
		protected TaxFormBaseRectangle() {
		}
	 
		#region overridden functions

		/// <summary>
		/// Gets a String representation of this object
		/// </summary>
		/// <returns>a String representing the object</returns>
		public override String ToString() {
			return "TaxFormRectangle";
		}
		/// <summary>
		/// used to write the Rectangle to the Form
		/// </summary>
		public override void Write(TaxFormWriterReader outFile) {
			// The corner offset is written only for rounded rectangles, and Read reads it only
			// after "Y".
			if(roundCorners) {
				outFile.Write("RoundCorner", "Y");
				outFile.Write("RoundCornerOff", deltaOff);
			} else {
				outFile.Write("RoundCorner", "N");
			}
			outFile.Write("Point1", point1);
			outFile.Write("Point2", point2);
			outFile.Write("Width", _width);

			base.Write(outFile);
		}
		/// <summary>
		/// Used to read teh Rectangle from the Form
		/// </summary>
		public override void Read(TaxFormWriterReader inFile) {
			string roundedCorner = inFile.ReadString("RoundCorner");
			// Any value other than "Y" leaves roundCorners and deltaOff as they were before the
			// read.
			if(roundedCorner.Equals("Y")) {
				roundCorners = true;
				deltaOff = inFile.ReadInt("RoundCornerOff");
			} 
			// Read as whole-unit points, matching the int fields.
			point1 = inFile.ReadPoint("Point1");
			point2 = inFile.ReadPoint("Point2");
			_width = inFile.ReadFloat("Width");
			base.Read(inFile);
		}
		public override void Bbox(ref STPoint pt1, ref STPoint pt2) {
			pt1 = new STPoint(point1.X, point1.Y);
			pt2 = new STPoint(point2.X, point2.Y);
		}

		/// <summary>
		/// Adds width to the Rectangle
		/// </summary>
		public override void PlusWidth() {
			// Resizing moves only point2, so point1 stays anchored.
			point2 = new STPoint(point2.X+1, point2.Y);
		}

		/// <summary>
		/// Subtracts width from the Rectangle
		/// </summary>
		public override void MinusWidth() {
			point2 = new STPoint(point2.X-1, point2.Y);
		}

        public void PlusThickness() {
            // Stroke thickness changes in steps of 0.5 with no lower limit.
            _width += 0.5f;
        }
        public void MinusThickness() {
            _width -= 0.5f;
        }
		/// <summary>
		/// Addss height to the Rectangle
		/// </summary>
		public override void PlusHeight() {
			point2 = new STPoint(point2.X, point2.Y+1);
		}

		/// <summary>
		/// Subtracts height from the Rectangle
		/// </summary>
		public override void MinusHeight() {
			point2 = new STPoint(point2.X, point2.Y-1);
		}

		/// <summary>
		/// Moves the Rectangle to the right
		/// </summary>
		public override void PlusX(float dlt) {
			// The delta is truncated toward zero: 0.9 moves nothing and 2.7 moves 2.
			point1 = new STPoint(point1.X+(int)dlt, point1.Y);
			point2 = new STPoint(point2.X+(int)dlt, point2.Y);
		}

		/// <summary>
		/// Moves the Rectangle to the Left
		/// </summary>
		public override void MinusX(float dlt) {
			point1 = new STPoint(point1.X-(int)dlt, point1.Y);
			point2 = new STPoint(point2.X-(int)dlt, point2.Y);
		}

		/// <summary>
		/// Moves the Rectangle down
		/// </summary>
		public override void PlusY(float dlt) {
			point1 = new STPoint(point1.X, point1.Y+(int)dlt);
			point2 = new STPoint(point2.X, point2.Y+(int)dlt);
		}

		/// <summary>
		/// Moves the Rectangle up
		/// </summary>
		public override void MinusY(float dlt) {
			point1 = new STPoint(point1.X, point1.Y-(int)dlt);
			point2 = new STPoint(point2.X, point2.Y-(int)dlt);
		}

		/// <summary>
		/// Used to calculate the distance from this rectangle to a point
		/// </summary>
		public override int DistanceTo(STPoint pt)
		{
			// Distance to the nearest of the four corners; corners (0,0) and (10,10) with point
			// (13,14) give 5.
			int d1 = (int)Math.Sqrt((pt.X - point1.X) * (pt.X - point1.X) + (pt.Y - point1.Y) * (pt.Y - point1.Y));
			int d2 = (int)Math.Sqrt((pt.X - point2.X) * (pt.X - point2.X) + (pt.Y - point2.Y) * (pt.Y - point2.Y));
			int d3 = (int)Math.Sqrt((pt.X - point2.X) * (pt.X - point2.X) + (pt.Y - point1.Y) * (pt.Y - point1.Y));
			int d4 = (int)Math.Sqrt((pt.X - point1.X) * (pt.X - point1.X) + (pt.Y - point2.Y) * (pt.Y - point2.Y));
			int d = d1 < d2 ? d1 : d2;
			d = d < d3 ? d : d3;
			d = d < d4 ? d : d4;
			return d;
		}
		public override bool Within(STPoint pt1, STPoint pt2) {
			// Only point1 is tested, so a rectangle whose top-left corner is in the area counts as
			// inside.
			return point1.X >= pt1.X && point1.X <= pt2.X && point1.Y >= pt1.Y && point1.Y <= pt2.Y;
		}
        public override TaxFormComponent Clone(STPointF pt1) {    
			// Gives back this same instance, not a copy.
			return this;
		}
		#endregion
		
		

		/// <summary>
		/// Function Draws this Rectangle to the Form
		/// </summary>
        public override void Draw(TaxFormDrawContext ctx) {
			if ((FormLanguage != TaxFormLanguage.BOTH) && (FormLanguage != ctx.drawLg))
				return;
			// Draws with no offset; the language check runs again in the offset version.
			Draw(ctx, 0, 0);
		}

		/// <summary>
		/// alternative that uses an offset to draw the Rectangle to the form
		/// </summary>
        public override void Draw(TaxFormDrawContext ctx, int x_off, int y_off) {
			if ((FormLanguage != TaxFormLanguage.BOTH) && (FormLanguage != ctx.drawLg))
				return;
		}

		/// <summary>
		/// Function Draws this Rectangle to a PDF medium
		/// </summary>
        public override void PrintToPdf(TaxFormDrawContext ctx, int x_off, int y_off) {
			if ((FormLanguage != TaxFormLanguage.BOTH) && (FormLanguage != ctx.drawLg))
				return;
		}

		/// <summary>
		/// Toggle selection of rounded corners
		/// </summary>
		public void RoundCorners() {
			// Flips the setting each call; deltaOff keeps its last value.
			roundCorners = !roundCorners;
		}
	}
}
