using System.Drawing;
using ZenleRex.TaxEngine;
using System;
using System.IO;

namespace ZenleRex.Graphics
{
	/// <summary>
	/// Tax Form Base Line
	/// </summary>
	public abstract class TaxFormBaseLine : TaxFormComponent
	{
		#region Variables
		/// <summary>
		/// Endpoints are kept as given and never reordered; point1 may be right of or below point2.
		/// </summary>
		protected STPointF point1;
		protected STPointF point2;
		protected float lineWidth;
		#endregion
	
		/// <summary>
		/// Constructor for the Line
		/// </summary>
		protected TaxFormBaseLine() {
        }
		
		

		#region overridden functions

		/// <summary>
		/// Used to get a string Representation of this object
		/// </summary>
		/// <returns>the String representation of this object</returns>
		public override String ToString() {
			return "TaxFormLine";
		}
		/// <summary>
		/// used to write out the object to the File
		/// </summary>
		public override void Write(TaxFormWriterReader outFile)
		{
			// Read expects Width, Pt1 and Pt2 under these keys, followed by base fields.
			outFile.Write("Width", lineWidth);
			outFile.Write("Pt1", point1);
			outFile.Write("Pt2", point2);
			base.Write(outFile);
		}
		/// <summary>
		/// used to read in the object from the File
		/// </summary>
		public override void Read(TaxFormWriterReader inFile)
		{
			lineWidth = inFile.ReadFloat("Width");
			point1 = inFile.ReadPointF("Pt1");
			point2 = inFile.ReadPointF("Pt2");
			base.Read(inFile);
		}
		/// <summary>
		/// Returns the endpoints as stored, so pt1 is not always the top-left corner.
		/// </summary>
		public override void Bbox(ref STPoint pt1, ref STPoint pt2) {
			pt1 = new STPoint((int)point1.X, (int)point1.Y);
			pt2 = new STPoint((int)point2.X, (int)point2.Y);
		}
		/// <summary>
		/// Function to read info from the file specific to this class
		/// </summary>
		/// <param name="inFile">file to read from</param>
		protected void ReadBase(TaxFormWriterReader inFile) {
			base.Read(inFile);
		}
		/// <summary>
		/// Adds width to the line
		/// </summary>
		public override void PlusWidth() {
			// Changing the width moves only point2, so point1 stays anchored.
			point2 = new STPointF(point2.X+1, point2.Y);
		}

		/// <summary>
		/// Subtracts width fomr the Line
		/// </summary>
		public override void MinusWidth() {
			point2 = new STPointF(point2.X-1, point2.Y);
		}

		/// <summary>
		/// Adds height to the Line
		/// </summary>
		public override void PlusHeight() {
			// "Height" here is the stroke thickness, changed by 1 with no lower limit.
			lineWidth++;
		}

		/// <summary>
		/// Subtracts height fromt he Line
		/// </summary>
		public override void MinusHeight() {
			lineWidth--;
		}

		/// <summary>
		/// Moves the Line to the right
		/// </summary>
		public override void PlusX(float dlt) {
			point1 = new STPointF(point1.X + dlt, point1.Y);
			point2 = new STPointF(point2.X+dlt, point2.Y);
		}

		/// <summary>
		/// Moves the Line to the Left
		/// </summary>
		public override void MinusX(float dlt) {
			point1 = new STPointF(point1.X - dlt, point1.Y);
			point2 = new STPointF(point2.X-dlt, point2.Y);
		}

		/// <summary>
		/// Moves the Line down
		/// </summary>
		public override void PlusY(float dlt) {
			point1 = new STPointF(point1.X, point1.Y+dlt);
			point2 = new STPointF(point2.X, point2.Y+dlt);
		}

		/// <summary>
		/// Moves the Line up
		/// </summary>
		public override void MinusY(float dlt) {
			point1 = new STPointF(point1.X, point1.Y-dlt);
			point2 = new STPointF(point2.X, point2.Y-dlt);
		}

		/// <summary>
		/// Used to calculate the distance from this line to a point
		/// </summary>
		public override int DistanceTo(STPoint pt)
		{
            // For a vertical line with pt.Y strictly between the ends, the distance is the
            // horizontal gap: line at X 10 and point X 14 gives 4.
            if (point1.X == point2.X) {
                if((pt.Y > point1.Y && pt.Y < point2.Y) || (pt.Y < point1.Y && pt.Y > point2.Y)) {
                    return System.Math.Abs(pt.X - (int)point1.X);
                }
            }
            // Same for a horizontal line, using the vertical gap when pt.X lies strictly between
            // the ends.
            if (point1.Y == point2.Y) {
                if((pt.X > point1.X && pt.X < point2.X) || (pt.X < point1.X && pt.X > point2.X)) {
                    return System.Math.Abs(pt.Y - (int)point2.Y);
                }
            }

			// Otherwise the distance is to the nearer endpoint, truncated.
			int d1 = (int)Math.Sqrt((pt.X - point1.X) * (pt.X - point1.X) + (pt.Y - point1.Y) * (pt.Y - point1.Y));
			int d2 = (int)Math.Sqrt((pt.X - point2.X) * (pt.X - point2.X) + (pt.Y - point2.Y) * (pt.Y - point2.Y));
			return d1 < d2 ? d1 : d2;

		}
		/// <summary>
		/// Both endpoints must lie in the area, edges included.
		/// </summary>
		public override bool Within(STPoint pt1, STPoint pt2) {
			return point1.X >= pt1.X && point1.X <= pt2.X && point1.Y >= pt1.Y && point1.Y <= pt2.Y
				&& point2.X >= pt1.X && point2.X <= pt2.X && point2.Y >= pt1.Y && point2.Y <= pt2.Y;
		}
		public STPointF Point1 {
			get { return point1; }
		}
		public STPointF Point2 {
			get{ return point2; }
		}
		#endregion
	}
}
