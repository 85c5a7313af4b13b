using System;
using System.Windows;

namespace ZenleRex.Graphics
{
    /// <summary>
    /// This class represents a rectangular area on the form that is
    /// to be drawn as the page background color (i.e. cleared off).
    /// The field and button labels are displayed within these rectangles.
    /// </summary>
    public class TaxFormBaseClearArea : TaxFormComponent
    {
        // data
        protected STPoint point1;	// one corner of the rectangle
        /// <summary>
        /// Resizing moves only point2, and moving shifts both corners by the same delta, so the
        /// size is kept.
        /// </summary>
        protected STPoint point2;	// the other
        protected bool roundCorners = false;  // false = no round corners, true = round corners
        /// <summary>
        /// Corner offset; it is written only while roundCorners is true.
        /// </summary>
        protected int deltaOff;

        /// <summary>
        /// Creates an instance of the class
        /// </summary>
        public TaxFormBaseClearArea()
        {

        }


        /// <summary>
        /// This converts the object to a string.
        /// </summary>
        /// <returns></returns>
        public override String ToString()
        {
            return "TaxFormClearArea";
        }


        /// <summary>
        /// Writes the contents of the object to file
        /// </summary>
        /// <param name="outFile"></param>
        public override void Write(TaxFormWriterReader outFile)
        {

            // The flag comes first and the offset follows only for "Y". Read relies on this order
            // to decide whether to read the offset before the two points.
            if (roundCorners == true)
            {
                outFile.Write("RoundCorner", "Y");
                outFile.Write("RoundCornerOff", deltaOff);
            }
            else
            {
                outFile.Write("RoundCorner", "N");
            }

            outFile.Write("Point1", point1);
            outFile.Write("Point2", point2);

            // call the base write
            base.Write(outFile);
        }


        /// <summary>
        /// Reads the contents of the object from file
        /// </summary>
        /// <param name="inFile"></param>
        public override void Read(TaxFormWriterReader inFile)
        {
            String s;

            s = inFile.ReadString("RoundCorner");
            
            // Any value other than "Y" leaves roundCorners and deltaOff as they were, which is
            // false and 0 on a new instance.
            if (s.Equals("Y"))
            {
                roundCorners = true;
                deltaOff = inFile.ReadInt("RoundCornerOff");
            }

            point1 = inFile.ReadPoint("Point1");
            point2 = inFile.ReadPoint("Point2");

            // call the base read
            base.Read(inFile);
        }


        /// <summary>
        /// Determines the top left and the bottom right hand corners of the clear area
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        public override void Bbox(ref STPoint pt1, ref STPoint pt2)
        {
            // Returned as stored; Bbox does not reorder the corners.
            pt1 = new STPoint(point1.X, point1.Y);
            pt2 = new STPoint(point2.X, point2.Y);
        }


        /// <summary>
        /// Attempts to increase the width of the clear area
        /// </summary>
        public override void PlusWidth()
        {
            // point1 stays fixed, so the area grows or shrinks from its point2 side.
            point2 = new STPoint(point2.X + 1, point2.Y);
        }


        /// <summary>
        /// Attempts to decrease the width of the clear area
        /// </summary>
        public override void MinusWidth()
        {
            point2 = new STPoint(point2.X - 1, point2.Y);
        }


        /// <summary>
        /// Attempts to increase the height of the clear area
        /// </summary>
        public override void PlusHeight()
        {
            point2 = new STPoint(point2.X, point2.Y + 1);
        }

        /// <summary>
        /// Attempts to decrease the height of the clear area
        /// </summary>
        public override void MinusHeight()
        {
            point2 = new STPoint(point2.X, point2.Y - 1);
        }

        /// <summary>
        /// Attempts to increase the X position of the clear area
        /// </summary>
        /// <param name="dlt"></param>
        public override void PlusX(float dlt)
        {
            // Both corners move by the same truncated delta, so the area keeps its size.
            point1 = new STPoint(point1.X + ((int)dlt), point1.Y);
            point2 = new STPoint(point2.X + ((int)dlt), point2.Y);
        }


        /// <summary>
        /// Attempts to decrease the X position of the clear area
        /// </summary>
        /// <param name="dlt"></param>
        public override void MinusX(float dlt)
        {
            point1 = new STPoint(point1.X - ((int)dlt), point1.Y);
            point2 = new STPoint(point2.X - ((int)dlt), point2.Y);
        }


        /// <summary>
        /// Attempts to increase the Y position of the clear area
        /// </summary>
        /// <param name="dlt"></param>
        public override void PlusY(float dlt)
        {
            point1 = new STPoint(point1.X, point1.Y + ((int)dlt));
            point2 = new STPoint(point2.X, point2.Y + ((int)dlt));
        }

        /// <summary>
        /// Attempts to decrease the Y position of the clear area
        /// </summary>
        /// <param name="dlt"></param>
        public override void MinusY(float dlt)
        {
            point1 = new STPoint(point1.X, point1.Y - ((int)dlt));
            point2 = new STPoint(point2.X, point2.Y - ((int)dlt));
        }

        /// <summary>
        /// Returns the distance from the point to the nearest corner of the rectangle
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public override int DistanceTo(STPoint pt)
        {
            // Counts as inside only when X lies strictly between point1.X and point2.X and Y
            // strictly between point2.Y and point1.Y. Points on an edge fall through to the corner
            // distances.
            if (pt.X > point1.X && pt.X < point2.X
                    && pt.Y < point1.Y && pt.Y > point2.Y)
                return 0;
            // The four corners are built from mixed coordinates of point1 and point2.
            int dist1 = (int)(Math.Sqrt((pt.X - point1.X) * (pt.X - point1.X)
			    + (pt.Y - point1.Y) * (pt.Y - point1.Y)));	

            int dist2 = (int)(Math.Sqrt((pt.X - point2.X) * (pt.X - point2.X)
			    + (pt.Y - point2.Y) * (pt.Y - point2.Y)));
					
            int dist3 = (int)(Math.Sqrt((pt.X - point2.X) * (pt.X - point2.X)
			    + (pt.Y - point1.Y) * (pt.Y - point1.Y)));

            int dist4 = (int)(Math.Sqrt((pt.X - point1.X) * (pt.X - point1.X)
			    + (pt.Y - point2.Y) * (pt.Y - point2.Y)));

            int min = dist1 < dist2 ? dist1 : dist2;
            min = min < dist3 ? min : dist3;
            min = min < dist4 ? min : dist4;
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
            // Inclusive on every edge; both stored corners must fall inside the box from pt1 to
            // pt2.
            if (point1.X >= pt1.X && point1.X <= pt2.X
                && point1.Y >= pt1.Y && point1.Y <= pt2.Y
                && point2.X >= pt1.X && point2.X <= pt2.X
                && point2.Y >= pt1.Y && point2.Y <= pt2.Y)
                return true;
            else return false;
        }

        /// <summary>
        /// Create a copy of the clear area
        /// </summary>
        /// <param name="pt1"></param>
        /// <returns></returns>
        public override TaxFormComponent Clone(STPointF pt1)
        {
            return this;
        }


        /// <summary>
        /// Not implemented
        /// </summary>
        /// <param name="ctx"></param>
        public override void Draw(TaxFormDrawContext ctx)
        {

        }


        /// <summary>
        /// Not implemented
        /// </summary>
        /// <param name="xoff"></param>
        /// <param name="yoff"></param>
        public override void Draw(TaxFormDrawContext ctx, int x_off, int y_off)
        {

        }


        /// <summary>
        /// Not implemented
        /// </summary>
        /// <param name="xoff"></param>
        /// <param name="yoff"></param>
        public override void PrintToPdf(TaxFormDrawContext ctx, int x_off, int y_off)
        {

        }


        /// <summary>
        /// Toggles round corners flag
        /// </summary>
        public void RoundCorners()
        {
            // Write saves deltaOff only while this flag is set.
            roundCorners = !roundCorners;
        }
    }
}
