using System;

namespace ZenleRex.Graphics
{
    /// <summary>
    /// Base for check-box fields. The width and height are as loaded from file: the resize methods
    /// here do nothing, and moving shifts only the origin.
    /// </summary>
    public abstract class TaxFormBaseCheckBox : TaxFormWinFormComponent
    {
        // data
        protected STPoint origin;	// top left location
        protected string name;		// field name
        protected int width;		// width of the field
        protected int height;

        /// <summary>
        /// Initialize the key fields of the class
        /// </summary>
        public abstract void Initialize();


        /// <summary>
        /// Empty constructor
        /// </summary>
        protected TaxFormBaseCheckBox()
        {

        }


        /// <summary>
        /// Converts the class to string
        /// </summary>
        /// <returns></returns>
        public override String ToString()
        {
            return "TaxFormBaseCheckBox";
        }


        /// <summary>
        /// 
        /// </summary>
        public override string ComponentName
        {
            get { return name; }
            set { name = value; }
        }


        /// <summary>
        /// Write the contents of the class to file
        /// </summary>
        /// <param name="outFile"></param>
        public override void Write(TaxFormWriterReader outFile)
        {
            // Read takes the same keys in this order, with the base data last. Both methods must
            // change together.
            outFile.Write("Name", name);
            outFile.Write("Origin", origin);
            outFile.Write("Width", width);
            outFile.Write("Height", height);
            // call the base write
            base.Write(outFile);
        }


        /// <summary>
        /// Read the contents of the class from file
        /// </summary>
        /// <param name="inFile"></param>
        public override void Read(TaxFormWriterReader inFile)
        {
            name = inFile.ReadString("Name");
            origin = inFile.ReadPoint("Origin");
            width = inFile.ReadInt("Width");
            height = inFile.ReadInt("Height");
            // call the base read
            base.Read(inFile);
            // Called after base.Read so the subclass sees all loaded data.
            Initialize();
        }


        /// <summary>
        /// Determines the top left and the bottom right hand corners of the field
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        public override void Bbox(ref STPoint pt1, ref STPoint pt2)
        {
            pt1 = origin;
            pt2 = new STPoint(pt1.X + width, pt1.Y + height);
        }

        /// <summary>
        /// Update the base value that is the 'name'.
        /// </summary>
        /// <param name="val"></param>
        protected void UpdateBaseValue(string val)
        {
            base.SetValue(val);
        }


        /// <summary>
        /// Updates the 'name' value to be used for the form update
        /// If checked then the value = 'name'.
        /// Otherwise the value is ###.
        /// </summary>
        /// <param name="isChecked"></param>
        protected virtual void UpdateValue(Boolean isChecked)
        {
            // A checked box reports its field name as its value, and an unchecked one reports
            // "###".
            if (isChecked)
            {
                UpdateBaseValue(name);
            }
            else
            {
                UpdateBaseValue("###");
            }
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
        /// Returns the distance from the point to the origin of this text field
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public override int DistanceTo(STPoint pt)
        {
            // Measures only to the origin, not to the nearest corner as the cell and date
            // components do.
            return (int)(Math.Sqrt((pt.X - origin.X) * (pt.X - origin.X) 
			    + (pt.Y - origin.Y) * (pt.Y - origin.Y)));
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
            STPoint end = new STPoint(origin.X + width, origin.Y + height);
            // Inclusive on every edge; pt1 must be the top-left and pt2 the bottom-right corner.
            if (start.X >= pt1.X && start.X <= pt2.X
                && start.Y >= pt1.Y && start.Y <= pt2.Y
                && end.X >= pt1.X && end.X <= pt2.X
                && end.Y >= pt1.Y && end.Y <= pt2.Y)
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
            origin = new STPoint(origin.X, origin.Y - ((int)dlt));
        }

        /// <summary>
        /// Draw a non editable field.  Not supported;
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="xoff"></param>
        /// <param name="yoff"></param>
        public override void Print(TaxFormDrawContext ctx, int x_off, int y_off)
        {

        }


        /// <summary>
        /// Draw a non editable field.  Not supported;
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="xoff"></param>
        /// <param name="yoff"></param>
        public override void PrintToPdf(TaxFormDrawContext ctx, int x_off, int y_off)
        {

        }

        /// <summary>
        /// Returns a copy of this field
        /// </summary>
        /// <param name="pt1"></param>
        /// <returns></returns>
        public override TaxFormComponent Clone(STPointF pt1)
        {
            return this;
        }

    }
}
