using System;
using System.Windows;

using ZenleRex.TaxEngine;

namespace ZenleRex.Graphics
{
    /// <summary>
    /// Base for date fields. It is saved like the cells component but with no OPTS entry.
    /// </summary>
    public abstract class TaxFormBaseDate : TaxFormWinFormComponent
    {
        protected static int DateWidth = 240;
        protected static int DateHeight = 30;
        protected static int Xoffset = 8;

        protected object panelForm;         // holds a winControl
        protected STSize size;              // defines the size of the component
        protected int height;        // length of single box
        protected int width;         // set to length * length of single box
        protected int x_off;         // x-offset from left side of box

        protected STPoint origin;    // the origin of this set of cells
        protected float xScale;      // horizontal scale factor
        protected float yScale;      // vertical scale factor

        protected string name;      // the component name


        // methods ----------------------------

        /// <summary>
        /// This is the abstract method for initializing the fields
        /// </summary>
        protected abstract void InitFields();

        protected TaxFormBaseDate()
        {
        }


        /// <summary>
        /// Gets the 'name' of the text field
        /// </summary>
        public override string ComponentName
        {
            get { return name; }
            set { name = value; }
        }


        /// <summary>
        /// Converts the object to a string
        /// </summary>
        /// <returns></returns>
        public override String ToString()
        {
            return "TaxFormDate";
        }

        /// <summary>
        /// Read takes the same keys in this order: Location, Name, Width, Height, x_off, then the
        /// base data.
        /// </summary>
        public override void Write(TaxFormWriterReader outFile)
        {
            // write all the fields of this class
            // the proper order has MUST be followed
            // write the location (origin) of the cells.
            outFile.Write("Location", origin);
            outFile.Write("Name", name);
            outFile.Write("Width", (int)size.Width);
            outFile.Write("Height", (int)size.Height);
            outFile.Write("x_off", x_off);

            // write the base component string
            base.Write(outFile);
        }

        public override void Read(TaxFormWriterReader inFile)
        {
            origin = inFile.ReadPoint("Location");
            name = inFile.ReadString("Name");
            width = inFile.ReadInt("Width");
            height = inFile.ReadInt("Height");
            x_off = inFile.ReadInt("x_off");
            // size is copied from width and height only at load. After that, the resize methods
            // change only size, and Bbox, Within and DistanceTo follow the resizing.
            size = new STSize(width, height);
            // read the base component
            base.Read(inFile);

            // Runs after base.Read so the subclass sees every loaded value.
            InitFields();
        }


        /// <summary>
        /// Determines the top left and the bottom right hand corners of the tax form cell
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        public override void Bbox(ref STPoint pt1, ref STPoint pt2)
        {


            pt1 = origin;
            pt2 = new STPoint(pt1.X + size.Width, pt1.Y + size.Height);
        }

        public override object WinForm
        {
            get { return panelForm; }
        }


        /// <summary>
        /// Set the value of the cell
        /// </summary>
        /// <param name="val"></param>
        public override void SetValue(object val)
        {
            // A null val throws NullReferenceException. Any value that is not exactly eight
            // characters, the length of a full date, returns at once.
            string sval = val.ToString();
            // if the value is not a full date - do nothing
            if (sval.Length != 8) return;
        }

        /// <summary>
        /// Attempts to increase the width of the text field
        /// </summary>
        public override void PlusWidth()
        {
            // Changes only size, not width or height.
            size = new STSize(size.Width + 1, size.Height);
        }

        /// <summary>
        /// Attempts to decrease the width of the text field
        /// </summary>
        public override void MinusWidth()
        {
            size = new STSize(size.Width - 1, size.Height);
        }

        /// <summary>
        /// Attempts to increase the height of the text field
        /// </summary>
        public override void PlusHeight()
        {
            size = new STSize(size.Width, size.Height + 1);
        }

        /// <summary>
        /// Attempts to decrease the height of the text field
        /// </summary>
        public override void MinusHeight()
        {
            size = new STSize(size.Width, size.Height - 1);
        }

        /// <summary>
        /// Attempts to increase the X position of the text field
        /// </summary>
        /// <param name="dlt"></param>
        public override void PlusX(float dlt)
        {
            // The int cast truncates the delta toward zero, so deltas under 1 do not move the
            // field.
            origin = new STPoint(origin.X + ((int)dlt), origin.Y);
        }

        /// <summary>
        /// Attempts to decrease the X position of the text field
        /// </summary>
        /// <param name="dlt"></param>
        public override void MinusX(float dlt)
        {
            origin = new STPoint(origin.X - ((int)dlt), origin.Y);
        }

        /// <summary>
        /// Attempts to increase the Y position of the text field
        /// </summary>
        /// <param name="dlt"></param>
        public override void PlusY(float dlt)
        {
            origin = new STPoint(origin.X, origin.Y + ((int)dlt));
        }

        /// <summary>
        /// Attempts to decrease the Y position of the text field
        /// </summary>
        /// <param name="dlt"></param>
        public override void MinusY(float dlt)
        {
            origin = new STPoint(origin.X, origin.Y - ((int)dlt));
        }


        /// <summary>
        /// Returns the distance from the point to the nearest corner of this text field
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public override int DistanceTo(STPoint pt)
        {
            // The corners come from size, so they reflect any resizing since the load.
            STPoint end = new STPoint(origin.X + size.Width, origin.Y + size.Height);
            int dist1 = (int)Math.Sqrt((pt.X - origin.X) * (pt.X - origin.X)
                + (pt.Y - origin.Y) * (pt.Y - origin.Y));
            int dist2 = (int)Math.Sqrt((pt.X - end.X) * (pt.X - end.X)
                + (pt.Y - end.Y) * (pt.Y - end.Y));
            int dist3 = (int)Math.Sqrt((pt.X - end.X) * (pt.X - end.X)
                + (pt.Y - origin.Y) * (pt.Y - origin.Y));
            int dist4 = (int)Math.Sqrt((pt.X - origin.X) * (pt.X - origin.X)
                + (pt.Y - end.Y) * (pt.Y - end.Y));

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
            STPoint start = origin;
            // Uses size, so it reflects any resizing since the load.
            STPoint end = new STPoint(origin.X + size.Width, origin.Y + size.Height);
            if (start.X >= pt1.X && start.X <= pt2.X
                && start.Y >= pt1.Y && start.Y <= pt2.Y
                && end.X >= pt1.X && end.X <= pt2.X
                && end.Y >= pt1.Y && end.Y <= pt2.Y)
                return true;
            else
                return false;
        }


        /// <summary>
        /// Returns a clone of this object
        /// </summary>
        /// <param name="pt1"></param>
        /// <returns></returns>
        public override TaxFormComponent Clone(STPointF pt1)
        {
            return this;
        }


        /// <summary>
        /// Draw the element
        /// </summary>
        /// <param name="ctx"></param>
        public override void Draw(TaxFormDrawContext ctx)
        {
        }



        public override void Print(TaxFormDrawContext ctx, int xoff, int y_off)
        {
        }


        public override void PrintToPdf(TaxFormDrawContext ctx, int x_off, int y_off)
        {
        }

        /// <summary>
        /// Advance the character focus
        /// </summary>
        /// <param name="idx"></param>
        private void advanceCursor(int idx)
        {

        }


        /// <summary>
        /// Clear the array of all letters.
        /// </summary>
        private void ClearFields()
        {


        }

        #region implement Process_Date
        /// <summary>
        /// Obtain a numeric representation of the entry character.
        /// </summary>
        private void Process_Date()
        {

        }
        /// <summary>
        /// Validate the date entered
        /// </summary>
        /// <param name="entry">date character</param>
        /// <returns>if date is a valid otherwise false</returns>
        private bool ValidateDate(Char entry)
        {
            return true;
        }
        #endregion
    }
}
