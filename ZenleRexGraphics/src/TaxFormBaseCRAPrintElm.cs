using System;
using System.Collections;

using ZenleRex.TaxEngine;

namespace ZenleRex.Graphics
{
    /// <summary>
    /// This class is used to print a tax form that is created in 
    /// ZenleRex infused with CRA schedule data sent to ZenleRex as
    /// predefined out put for a UI element (Text box or Check Box).
    /// This class is used as a container for element defined in the 
    /// transfer file.  When populated properly the data should print
    /// exactly in the position it was on the CRA form.
    /// </summary>
    public abstract class TaxFormBaseCRAPrintElm : TaxFormComponent
    {
        /// <summary>
        /// Not created in this class. Read, Bbox, RemoveElm and the move methods need a subclass to
        /// assign it first; Write alone tolerates null.
        /// </summary>
        protected ArrayList	   _elements;
        protected String  _tableName;		// the form name
        protected String  _colName;			// the page name
        /// <summary>
        /// IsFull stores only 0 or 1, and any other value reads as not full. Write does not save
        /// this value.
        /// </summary>
        protected int	_options;		// FULL = 1 => copy all elements into file,
                                //  equals 0 ==> use sub elements
        // METHODS

        /// <summary>
        /// Create instance of TaxFormBaseCRAPrintElm
        /// </summary>
        protected TaxFormBaseCRAPrintElm()
        {
        }


        /// <summary>
        /// Convert class to string
        /// </summary>
        /// <returns></returns>
        public override String ToString()
        {
            return "CRAPrintElm";
        }

        /// <summary>
        /// Writes the contents of the object to file.
        /// </summary>
        /// <param name="outFile"></param>
        public override void Write(TaxFormWriterReader outFile)
        {
            // An empty group still writes its names, a size of zero and the base data.
            outFile.Write("TableName", _tableName);		// the form name
            outFile.Write("ColName", _colName);		// the page name
            // The count goes before the children so Read knows how many entries to read back.
            outFile.Write("Size", _elements == null ? 0 : _elements.Count);
            if (_elements != null)
            foreach (TaxFormComponent p in _elements)
            {
                // Each child is written inside its own NewForm and EndForm block under its id.
                outFile.NewForm(p.GetId());
                p.Write(outFile);
                outFile.EndForm();
            }
            // call the base write
            base.Write(outFile);
        }

        /// <summary>
        /// Reads the contents of the object and its elements from file.
        /// </summary>
        /// <param name="inFile"></param>
        /// <param name="dispList"></param>
        public void Read(ZenleRex.TaxEngine.TaxEngineManager taxEngine, int row, TaxFormBinaryWriterReader inFile, string isfed, TaxComponentCollection dispList,
            ref int nextIndex)
        {

            // read all the fields of this class
            // the proper order has MUST be followed
            _tableName = inFile.ReadString("TableName");		// the form name
            _colName = inFile.ReadString("ColName");		// the page name

            // ReadPrimitive receives i by reference and can advance it, so the loop may run fewer
            // than size times.
            int size = inFile.ReadInt("Size");
            for (int i = 0; i < size; i++)
            {
                TaxFormComponent el = (TaxFormComponent)dispList.ReadPrimitive(taxEngine, row, inFile ,isfed,ref nextIndex, ref i);
                // A null result is skipped, so the list holds no nulls. Only non-null children
                // are marked as having a parent and added.
                if (el != null)
                {
                    el.HasParent = true;
                    _elements.Add(el);
                }

            }
            // call the base read
            base.Read(inFile);
        }

        /// ACCSSING METHODS
        public ArrayList CompList
        {
            get
            {
                return _elements;
            }
        }
        public string TableName
        {
            get
            {
                return _tableName;
            }
            set
            {
                _tableName = value;
            }
        }
        public string ColumName
        {
            get
            {
                return _colName;
            }
            set
            {
                _colName = value;
            }
        }
        public bool IsFull
        {
            get
            {
                return (_options == 1);
            }
            set
            {
                _options = value ? 1 : 0;
            }
        }

        public void RemoveElm(TaxFormComponent cmp)
        {
            // HasParent is cleared even if cmp is not in the list, because ArrayList.Remove
            // ignores a missing item.
            cmp.HasParent = false;
            _elements.Remove(cmp);
        }


        /// REQUIRED METHODS

        /// <summary>
        /// Determines the top left and the bottom right hand corners of the schedule or form
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        public override void Bbox(ref STPoint pt1, ref STPoint pt2)
        {
            // The first child's box seeds pt1 and pt2, and each later child widens it through
            // ExpandBbox. With no children, pt1 and pt2 keep whatever the caller passed in.
            bool first = true;
            foreach (TaxFormComponent cmp in _elements)
            {
                if (first)
                {
                    cmp.Bbox(ref pt1, ref pt2);
                    first = false;
                }
                else
                {
                    STPoint t1 = new STPoint(0, 0), t2 = new STPoint(0, 0);
                    cmp.Bbox(ref t1, ref t2);
                    ExpandBbox(t1, t2, ref pt1, ref pt2);
                }
            }

        }


        /// <summary>
        /// Attempts to increase the width of the component field
        /// </summary>
        public override void PlusWidth()
        {
        }


        /// <summary>
        /// Attempts to decrease the width of the component field
        /// </summary>
        public override void MinusWidth()
        {
        }


        /// <summary>
        /// Attempts to increase the height of the component field
        /// </summary>
        public override void PlusHeight()
        {
        }

        /// <summary>
        /// Attempts to decrease the height of the component field
        /// </summary>
        public override void MinusHeight()
        {
        }

        /// <summary>
        /// Attempts to increase the X position of the component field
        /// </summary>
        /// <param name="dlt"></param>
        public override void PlusX(float dlt)
        {
            // Moving the group moves each child by the same delta. The resize methods above do
            // nothing for a group.
            foreach (TaxFormComponent cmp in _elements) cmp.PlusX(dlt);
        }


        /// <summary>
        /// Attempts to decrease the X position of the component field
        /// </summary>
        /// <param name="dlt"></param>
        public override void MinusX(float dlt)
        {
            foreach (TaxFormComponent cmp in _elements) cmp.MinusX(dlt);
        }


        /// <summary>
        /// Attempts to increase the Y position of the component field
        /// </summary>
        /// <param name="dlt"></param>
        public override void PlusY(float dlt)
        {
            foreach (TaxFormComponent cmp in _elements) cmp.PlusY(dlt);
        }


        /// <summary>
        /// Attempts to decrease the Y position of the component field
        /// </summary>
        /// <param name="dlt"></param>
        public override void MinusY(float dlt)
        {
            foreach (TaxFormComponent cmp in _elements) cmp.MinusY(dlt);
        }


        /// <summary>
        /// Returns the distance from the point to a corner of the bounding box
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public override int DistanceTo(STPoint pt)
        {
            // Measures to a single point: the larger X and the smaller Y of the two box corners.
            // For example, a box from (10,20) to (50,80) is measured from (50,20).
            STPoint pt1 = new STPoint(0, 0), pt2 = new STPoint(0, 0);
            Bbox(ref pt1, ref pt2);
            int p1 = pt1.X;
            int p2 = pt1.Y;
            if (p1 < pt2.X) p1 = pt2.X;
            if (p2 > pt2.Y) p2 = pt2.Y;
            return (int)(Math.Sqrt((pt.X - p1) * (pt.X - p1) + (pt.Y - p2) * (pt.Y - p2)));
        }


        /// <summary>
        /// returns true if this element is totally contained within the bounding box that goes from pt1 to pt2
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <returns></returns>
        public override bool Within(STPoint pt1, STPoint pt2)
        {
            STPoint p1 = new STPoint(0, 0), p2 = new STPoint(0, 0);
            // Uses the combined box of the children; with none, that box is (0,0) to (0,0).
            Bbox(ref p1, ref p2);
            if (p1.X >= pt1.X && p1.X <= pt2.X &&
                p1.Y >= pt1.Y && p1.Y <= pt2.Y &&
                p2.X >= pt1.X && p2.X <= pt2.X &&
                p2.Y >= pt1.Y && p2.Y <= pt2.Y)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Create a copy of the component field
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public override TaxFormComponent Clone(STPointF p)
        {
            return this;
        }


        public override void Draw(TaxFormDrawContext ctx)
        {
        }


        public override void Draw(TaxFormDrawContext ctx, int x_off, int y_off)
        {
        }


        public override void PrintToPdf(TaxFormDrawContext ctx, int x_off, int y_off)
        {
        }

    }
}
