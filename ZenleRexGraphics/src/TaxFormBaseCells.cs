using System;
using System.Windows;

using ZenleRex.TaxEngine;

namespace ZenleRex.Graphics
{
    /// <summary>
    /// TaxFormBaseCells is a class that represents a set of cells
    /// for entering data on T1 returns.
    /// The cells are used for SIN numbers, postal codes, phone numbers, etc.
    /// </summary>
    public abstract class TaxFormBaseCells : TaxFormWinFormComponent
    {
        /// <summary>
        /// CellWidth and CellHeight are static, so every cell set shares them: resizing one set
        /// changes the size that Reset later gives all the others.
        /// </summary>
        protected static int CellWidth = 27;
        protected static int CellHeight = 28;

        protected static int defaultSize = 14;     // default is 14 cells
        protected static int Xoffset;

        protected object panelForm;  // holds a winControl
        protected STSize size;       // defines the size of the component
        protected int height;        // length of single box
        protected int width;         // set to length * length of single box
        protected int x_off;         // x-offset from left side of box

        protected STPoint origin;    // the origin of this set of cells
        protected float xScale;      // horizontal scale factor
        protected float yScale;      // vertical scale factor

        protected string[] fields;   // Holds the field characters

        protected int _borderDrawOpt;			// border drawing options (BORDER_OPT_*)
        protected int _fixedCellsOpt;			// options to format the cells if the text in the cell is year
        /// <summary>
        /// OPTS packs three values into one int: the cell count in the low byte (0-255), border
        /// flags in bits 8-11 and the year option in bits 12-15. For example, 9 cells with no left
        /// border and Year4Cell give 9 | 0x0400 | 0x1000 = 0x1409 (5129).
        /// </summary>
        protected const int LENGTH_MASK = 0x00FF;
        protected const int BORDER_MASK = 0x0F00;
        protected const int FIXED_MASK = 0xF000;
        protected const int BORDER_OPT_BASE = 0x0100;
        protected const int BORDER_OPT_RIGHT = 0x0200;
        protected const int BORDER_OPT_LEFT = 0x0400;
        protected const int BORDER_OPT_BACK = 0x0800;

        protected const int FIXED_YEAR4CELL = 0x1000;
        protected const int FIXED_YEAR2CELL1 = 0x2000;
        protected const int FIXED_YEAR2CELL2 = 0x4000;


        // methods ----------------------------

        /// <summary>
        /// Default constructor
        /// </summary>
        protected TaxFormBaseCells()
        {
        }


        /// <summary>
        /// Used if what cell are specified in code
        /// </summary>
        protected int cellNumber = 9;		// number of cells with the control

        /// <summary>
        /// Converts the object to a string
        /// </summary>
        /// <returns></returns>
        public override String ToString()
        {
            return "TaxFormCells";
        }


        /// <summary>
        /// This sets the draw options
        /// </summary>
        /// <param name="noLeftBorder"></param>
        /// <param name="noBaseBorder"></param>
        /// <param name="noRightBorder"></param>
        /// <param name="noBackground"></param>
        public void SetOptions(bool noLeftBorder, bool noBaseBorder, bool noRightBorder, bool noBackground)
        {
            // Cleared first, so each call replaces the earlier border options rather than adding
            // to them.
            _borderDrawOpt = 0;
            if (noLeftBorder) _borderDrawOpt |= BORDER_OPT_LEFT;
            if (noBaseBorder) _borderDrawOpt |= BORDER_OPT_BASE;
            if (noRightBorder) _borderDrawOpt |= BORDER_OPT_RIGHT;
            if (noBackground) _borderDrawOpt |= BORDER_OPT_BACK;
        }

        /// <summary>
        /// Read-only views of the bits set by SetOptions or loaded from OPTS.
        /// </summary>
        public bool NoLeftBorder
        {
            get { return ((_borderDrawOpt & BORDER_OPT_LEFT) == 0) ? false : true; }
        }
        public bool NoRightBorder
        {
            get { return ((_borderDrawOpt & BORDER_OPT_RIGHT) == 0) ? false : true; }
        }
        public bool NoBaseBorder
        {
            get { return ((_borderDrawOpt & BORDER_OPT_BASE) == 0) ? false : true; }
        }
        public bool NoBackground
        {
            get { return ((_borderDrawOpt & BORDER_OPT_BACK) == 0) ? false : true; }
        }

        /// If Year4Cell, Year2Cell1 or Year2Cell2 is true and the text in the cells is a year,
        /// then make modifications for display.  Use this when reading in T1 data from file,
        /// since that file only records a two digit year.


        /// <summary>
        /// If Year4Cell is true and the text in the cells is a year,
        /// prepend 20 to each entry
        /// </summary>
        public bool Year4Cell
        {
            get
            {
                // Compared with == rather than masked, so only one year option can hold at a time.
                // Setting any of the three to true replaces the others, and setting any of them to
                // false clears whichever one was set.
                return (_fixedCellsOpt == FIXED_YEAR4CELL);
            }
            set
            {
                _fixedCellsOpt = value ? FIXED_YEAR4CELL : 0;
            }
        }


        /// <summary>
        /// If Year2Cell1 is true and the text in the cells is a year,
        /// prepend 201 to each entry
        /// </summary>
        public bool Year2Cell1
        {
            get
            {
                return (_fixedCellsOpt == FIXED_YEAR2CELL1);
            }
            set
            {
                _fixedCellsOpt = value ? FIXED_YEAR2CELL1 : 0;
            }
        }


        /// <summary>
        /// If Year2Cell2 is true and the text in the cells is a year,
        /// prepend 19 to each entry
        /// </summary>
        public bool Year2Cell2
        {
            get
            {
                return (_fixedCellsOpt == FIXED_YEAR2CELL2);
            }
            set
            {
                _fixedCellsOpt = value ? FIXED_YEAR2CELL2 : 0;
            }

        }


        /// <summary>
        /// Write the object to file
        /// </summary>
        /// <param name="outFile"></param>
        public override void Write(TaxFormWriterReader outFile)
        {
            // write all the fields of this class
            // the proper order has MUST be followed
            outFile.Write("Location", origin);						// the location (origin) of the cells.
            // Read takes these entries back in this same order with the same keys, and the base
            // data comes last in both. Any entry added or moved here must be mirrored in Read.
            outFile.Write("Name", componentName);								// cell name
            outFile.Write("Width", width);							// the total width of the cells
            outFile.Write("Height", height);						// the height
            outFile.Write("x_off", x_off);							// x-offset from start of this cells
            // cellNumber must stay within 0-255. Read keeps only the LENGTH_MASK bits, and a
            // larger count would spill into the border flags.
            int opts = cellNumber;		    // options to write:
            // total number of boxes
            opts |= _borderDrawOpt;			// drawing boundary options
            opts |= _fixedCellsOpt;			// if year is the entry in the cells then
            // special formatting needs to be done
            outFile.Write("OPTS", opts);

            // write the base component string
            base.Write(outFile);
        }


        /// <summary>
        /// Read the object from file
        /// </summary>
        /// <param name="inFile"></param>
        public override void Read(TaxFormWriterReader inFile)
        {
            // component name read out by reader class					

            // read all the fields of this class
            // the proper order has MUST be followed
            origin = inFile.ReadPoint("Location");
            componentName = inFile.ReadString("Name");
            width = inFile.ReadInt("Width");
            height = inFile.ReadInt("Height");
            // size is set only here. DistanceTo, Within, Bbox and the resize methods use width
            // and height.
            size = new STSize(width, height);
            x_off = inFile.ReadInt("x_off");
            int opts = inFile.ReadInt("OPTS");
            // Unpacks the same bit layout that Write packed.
            cellNumber = opts & LENGTH_MASK;
            _borderDrawOpt = opts & BORDER_MASK;
            _fixedCellsOpt = opts & FIXED_MASK;

            // read the base component
            base.Read(inFile);

            // Runs after base.Read so the subclass sees every loaded value. SetValue writes
            // fields[0] to fields[cellNumber - 1], so InitFields must give fields at least
            // cellNumber slots.
            InitFields();
        }


        /// <summary>
        /// This is the abstract method for initializing the fields
        /// </summary>
        protected abstract void InitFields();


        /// <summary>
        /// Define the bounding box for the tax form cell
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        public override void Bbox(ref STPoint pt1, ref STPoint pt2)
        {


            pt1 = origin;
            pt2 = new STPoint(pt1.X + width, pt1.Y + height);
        }


        /// <summary>
        /// Recalculute the size of the cells
        /// </summary>
        public void Reset()
        {
            // For example, 9 cells of 27 give width 243 and height 28. size is not updated here.
            width = CellWidth * cellNumber;
            height = CellHeight;
        }


        /// <summary>
        /// Returns the panel form
        /// </summary>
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
            // A null val throws NullReferenceException here.
            string sval = val.ToString();
            // a zero value is shown as empty cells
            if (sval.Equals("0"))
            {
                // A zero becomes one space, which the padding below widens to a full row of blank
                // cells.
                sval = " ";
            }

            // check sval to make sure the correct number of cells are being sent
            if (sval.Length != cellNumber)
            {
                // Left-pads with spaces up to cellNumber. For example, "123" in 9 cells becomes
                // six spaces followed by "123". A longer value is left as it is, and only its
                // first cellNumber characters reach the cells.
                string tmp = " ";
                for (int i = sval.Length; i < cellNumber; i++)
                {
                    sval = tmp + sval;
                }

            }
            // These rewrites run after padding, so positions count from the padded left edge. Here
            // the first four characters are replaced by TaxEngineManager.TAX_YEARST.
            if (_fixedCellsOpt == FIXED_YEAR4CELL && sval.Length > 4)
            {
                sval = TaxEngineManager.TAX_YEARST + sval.Substring(4);
            }
            else if (_fixedCellsOpt == FIXED_YEAR2CELL1 && sval.Length > 2)
            {
                // Replaces the first three characters, for example "   7" becomes "2017".
                sval = "201" + sval.Substring(3);
            }
            else if (_fixedCellsOpt == FIXED_YEAR2CELL2 && sval.Length > 2)
            {
                // Replaces the first two characters, for example "  85" becomes "1985".
                sval = "19" + sval.Substring(2);
            }

            // assign the string characters and insert them into array
            for (int i = 0; i < cellNumber; i++)
            {
                // One character per cell, from left to right.
                fields[i] = sval.Substring(i, 1);
            }

            // The base class receives the original val, not the padded or year-adjusted string.
            base.SetValue(val);
        }


        /// <summary>
        /// Increase the width of the cells
        /// </summary>
        public override void PlusWidth()
        {
            width += 1;
            // Integer division: CellWidth changes only when width crosses a multiple of cellNumber
            // (244 / 9 = 27), while width keeps every unit. A cellNumber of zero throws
            // DivideByZeroException.
            CellWidth = width / cellNumber;
        }



        /// <summary>
        /// Decrease the width of the cells
        /// </summary>
        public override void MinusWidth()
        {
            width -= 1;
            CellWidth = width / cellNumber;
        }



        /// <summary>
        /// Increase the height of the cells
        /// </summary>
        public override void PlusHeight()
        {
            height += 1;
            // Stored in the shared static, so it affects every cell set that calls Reset
            // afterwards.
            CellHeight = height;
        }



        /// <summary>
        /// Decrease the height of the cells
        /// </summary>
        public override void MinusHeight()
        {
            height -= 1;
            CellHeight = height;
        }


        /// <summary>
        /// Increase the X position of the cells
        /// </summary>
        /// <param name="dlt"></param>
        public override void PlusX(float dlt)
        {
            // The int cast truncates toward zero: a delta of 2.9 moves 2 units, and any delta
            // under 1 moves nothing.
            origin = new STPoint(origin.X + ((int)dlt), origin.Y);
        }

        /// <summary>
        /// Decrease the X position of the cells
        /// </summary>
        /// <param name="dlt"></param>
        public override void MinusX(float dlt)
        {
            origin = new STPoint(origin.X - ((int)dlt), origin.Y);
        }

        /// <summary>
        /// Increase the Y position of the cells
        /// </summary>
        /// <param name="dlt"></param>
        public override void PlusY(float dlt)
        {
            origin = new STPoint(origin.X, origin.Y + ((int)dlt));
        }

        /// <summary>
        /// Decrease the Y position of the cells
        /// </summary>
        /// <param name="dlt"></param>
        public override void MinusY(float dlt)
        {
            origin = new STPoint(origin.X, origin.Y - ((int)dlt));
        }

        /// <summary>
        /// Returns the distance from the point to the nearest corner
        /// of this set of cells.
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public override int DistanceTo(STPoint pt)
        {
            // Measures only to the four corners, so a point in the middle of a wide set still gets
            // a large distance.
            STPoint end = new STPoint(origin.X + width, origin.Y + height);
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
        /// Returns true if this element is totally contained within the bounding
        /// box that goes from pt1 to pt2.
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <returns></returns>
        public override bool Within(STPoint pt1, STPoint pt2)
        {
            STPoint start = origin;
            STPoint end = new STPoint(origin.X + width, origin.Y + height);
            // Inclusive on every edge. pt1 must be the top-left and pt2 the bottom-right corner,
            // otherwise the test never passes.
            if (start.X >= pt1.X && start.X <= pt2.X
                && start.Y >= pt1.Y && start.Y <= pt2.Y
                && end.X >= pt1.X && end.X <= pt2.X
                && end.Y >= pt1.Y && end.Y <= pt2.Y)
                return true;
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


        /// <summary>
        /// 
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="xoff"></param>
        /// <param name="yoff"></param>
        public override void Print(TaxFormDrawContext ctx, int xoff, int yoff)
        {
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="xoff"></param>
        /// <param name="yoff"></param>
        public override void PrintToPdf(TaxFormDrawContext ctx, int xoff, int yoff)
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



        private void Process_Cell()
        {
        }

        #region Validate date, etc
        /// <summary>
        /// Validate the txtIn date according to positions that have been ignored
        /// </summary>
        /// <param name="txtIn">input string to validate</param>
        /// <param name="pos">position to validate at</param>
        /// <param name="cc">pressed key</param>
        /// <returns></returns>
        internal static bool IsValidDate(string txtIn, int pos, char cc)
        {
            // Checks the key cc typed at position pos of an eight-character date: year in 0-3,
            // month in 4-5, day in 6-7. Positions beyond 7 always pass. Every position before pos
            // must already be in txtIn; at pos 1 an empty string throws IndexOutOfRangeException.
            char[] txt = txtIn.ToCharArray();
            // p2 stays -1 when typing at or past the end, so the txt[p2] checks below apply only
            // when overwriting an existing character.
            int p2 = -1;
            if (txt.Length > pos)
                p2 = pos;
            switch (pos)
            {
                case 0:
                    // On empty text the year may start only with 1 or 2.
                    if (txt.Length == 0 && cc != '1' && cc != '2')
                        return false;
                    // Overwriting the first digit must keep the century pair consistent: 9 goes
                    // with 1 and 0 goes with 2.
                    if (txt.Length > 1)
                    { // m, y 
                        if ((txt[1] == '9' && cc != '1') || (txt[1] == '0' && cc != '2'))
                            return false;
                    }
                    break;
                case 1:
                    // && binds tighter than ||, so these are two separate pairs: 1 must be
                    // followed by 9, and 2 by 0.
                    if ((txt[0] == '1') && (cc != '9') ||
                        (txt[0] == '2') && (cc != '0'))
                        return false;
                    break;
                case 2:
                    // After "20" the third year digit may be only 0 or 1.
                    if (txt[1] == '0' && cc > '1')
                        return false;
                    break;
                case 3:
                    if ((txt[2] == '0' && cc > '9') || (txt[2] == '1' && cc > '3'))
                        return false;
                    break;
                case 4:
                    // The month tens digit is 0 or 1. When overwriting with 1, the character
                    // already there must be 2 or less.
                    if (cc != '1' && cc != '0')
                        return false;
                    if ((p2 > 0) && (cc == '1') && (txt[p2] > '2'))
                        return false;
                    break;
                case 5:
                    // After a month tens digit of 1, the units digit may be at most 2.
                    if ((txt[4] == '1') && (cc > '2'))
                        return false;
                    break;
                case 6:
                    // The day tens digit is at most 3. When overwriting with 3, the character
                    // already there must be 0 or 1.
                    if (cc > '3')
                        return false;
                    if ((cc == '3') && (p2 > 0) && (txt[p2] > '1'))
                        return false;
                    break;
                case 7:
                    // After a day tens digit of 3, the units digit may be at most 1.
                    if ((txt[6] == '3') && (cc > '1'))
                        return false;
                    break;
            }
            return true;
        }
        #endregion


        /// <summary>
        /// Invokes the linked page (if any).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void invoke_link(Object sender, EventArgs e)
        {
            // An empty LinkedForm means no navigation. A null one throws here.
            if (LinkedForm.Length > 0)
            {
                CurrentTaxEngineMgr.GotoForm((Object)this, LinkedForm);
            }
        }
        private bool ValidEntry(string textValue)
        {
            switch (FunctionName)
            {
                case "SIN":
                    // A SIN must be exactly nine characters and pass the mod-10 check. Nine digits
                    // fit in an int (999,999,999 < 2,147,483,647); any non-digit fails the entry
                    // before Convert.ToInt32 runs.
                    if (textValue.Length != 9 ||
                        !Array.TrueForAll(textValue.ToCharArray(), c => c >= '0' && c <= '9') ||
                        !TaxFormText.CheckMod10(Convert.ToInt32(textValue)))
                    {
                        // Reported only as a warning; the caller still gets false.
                        CurrentTaxEngineMgr.ReportError(TaxEngineSeverity.SEVERITY_WARNING,
                               MSGID.BadSN);
                        return false;
                    }
                    break;
                default:
                    break;
            }
            return true;
        }


        #region implement isNumber
        /// <summary>
        /// Remove any nonnumerics from input values
        /// </summary>
        /// <param name="entry">character to check whether it's a numeric or not</param>
        /// <returns>true if character is a numeric, else false</returns>
        protected bool IsNumber(Char entry)
        {
            // Control characters such as backspace return true so editing keys get through a
            // digit-only filter.
            if (Char.IsDigit(entry) || Char.IsControl(entry))
            {
                return true;
            }
            else
                return false;
        }
        #endregion
    }
}
