using System.Drawing;
using ZenleRex.TaxEngine;
using System;
using System.IO;

namespace ZenleRex.Graphics
{
	/// <summary>
	/// Summary description for TaxFormPolygon.
	/// </summary>
	public abstract class TaxFormBasePolygon : TaxFormComponent
	{
		#region Variables
		protected STPointF[] points;
		/// <summary>
		/// Number of entries in points that are saved, moved and tested.
		/// </summary>
		protected int pointCount;
		#endregion
	
		/// <summary>
		/// Constructor for the Polygon
		/// </summary>
		protected TaxFormBasePolygon() {
        }
		
		

		#region overridden functions

		/// <summary>
		/// Used to get a string Representation of this object
		/// </summary>
		/// <returns>the String representation of this object</returns>
		public override String ToString() {
			return "TaxFormPolygon";
		}
		/// <summary>
		/// used to write out the object to the File
		/// </summary>
		public override void Write(TaxFormWriterReader outFile) {
			// The count is written first so Read can size the array before reading Point_0 to
			// Point_n-1.
			outFile.Write("Point_count", pointCount);
			for(int i=0; i<pointCount; i++) 
				outFile.Write("Point_"+i, points[i]);
			base.Write(outFile);
		}
		/// <summary>
		/// used to read in the object from the File
		/// </summary>
		public override void Read(TaxFormWriterReader inFile) {
			pointCount = inFile.ReadInt("Point_count");
			// A count of 0 gives an empty array; a negative count throws OverflowException.
			points = new STPointF[pointCount];
			for(int i=0; i<pointCount; i++) 
				points[i] = inFile.ReadPointF("Point_"+i);
			base.Read(inFile);
		}

		public override void Bbox(ref STPoint pt1, ref STPoint pt2) {
			// With no points, pt1 and pt2 keep their incoming values; with one point only pt1 is
			// set. The box comes from the first two points, not from all of them.
			if(points.GetLength(0) == 0) return;
			pt1=new STPoint((int)points[0].X, (int)points[0].Y);
			if(points.GetLength(0) > 1)
				pt2=new STPoint((int)points[1].X, (int)points[1].Y);
		}

        /// <summary>
		/// Draw functions that draws the Form object to the Screen
		/// </summary>
        public override void Draw(TaxFormDrawContext ctx) {
			if ((FormLanguage != TaxFormLanguage.BOTH) && (FormLanguage != ctx.drawLg))
				return;
			// The language check runs again in the offset version, so both entry points filter
			// alike.
			Draw(ctx, 0, 0);
		}
        public override void Draw(TaxFormDrawContext ctx, int x_off, int y_off) {
			if ((FormLanguage != TaxFormLanguage.BOTH) && (FormLanguage != ctx.drawLg))
				return;
			
		}
        /// <summary>
        /// Function Draws this Polygon to a PDF medium
        /// </summary>
        public override void PrintToPdf(TaxFormDrawContext ctx, int x_off, int y_off) {
			if ((FormLanguage != TaxFormLanguage.BOTH) && (FormLanguage != ctx.drawLg))
				return;
			
		}

		/// <summary>
		/// Used to calculate the distance from this polygon to a point
		/// </summary>
		public override int DistanceTo(STPoint pt)
		{
			// 65000 is the result when the loop has no point to visit, i.e. a pointCount of 0.
			int dist = 65000;
			for(int i=0; i<pointCount; i++)
			{
				int d = (int)Math.Sqrt((pt.X - points[i].X) * (pt.X - points[i].X) + (pt.Y - points[i].Y) * (pt.Y - points[i].Y));
				if(dist>d)
					dist = d;
			}

			return dist;

		}
		public override bool Within(STPoint pt1, STPoint pt2) {
			// Starts true, so a polygon with no points counts as inside any area; the first point
			// outside ends the check.
			bool flag1 = true;

			for( int i=0 ; i<pointCount; i++) {
				flag1 = points[i].X>=pt1.X && points[i].X<=pt2.X &&
					points[i].Y>=pt1.Y && points[i].Y<=pt2.Y;
				if(!flag1)
					break;
			}
			return flag1;
		}
		#endregion

		/// <summary>
		/// Polygons cannot be resized here; only moving changes their points.
		/// </summary>
		public override void PlusWidth() {
		}

		public override void MinusWidth() {
		}

		public override void PlusHeight() {
		}

		public override void MinusHeight() {
		}

		public override void PlusX(float dlt) {
			for(int i = 0 ; i<pointCount; i++) {
				points[i] = new STPointF(points[i].X+dlt, points[i].Y);
			}
		}

		public override void MinusX(float dlt) {
			for(int i = 0 ; i<pointCount; i++) {
				points[i] = new STPointF(points[i].X-dlt, points[i].Y);
			}
		}

		public override void PlusY(float dlt) {
			for(int i = 0 ; i<pointCount; i++) {
				points[i] = new STPointF(points[i].X, points[i].Y+dlt);
			}
		}

		public override void MinusY(float dlt) {
			for(int i = 0 ; i<pointCount; i++) {
				points[i] = new STPointF(points[i].X, points[i].Y-dlt);
			}
		}
        public override TaxFormComponent Clone(STPointF pt1) {
			// Polygons give no copy; callers must handle null.
			return null;
		}
	}
}
