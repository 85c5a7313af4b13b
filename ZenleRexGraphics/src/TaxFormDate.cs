/*
 * A date field whose default width and height live in static fields of TaxFormBaseDate. The full
 * constructor sizes itself from them and seeds a fixed initial value through SetValue; resizing
 * writes the new size back, so date fields built afterwards start at that size. Moves shift the
 * origin by whole units, and Print only draws.
 */
using System.Drawing;

using MonoMac.AppKit;
using MonoMac.CoreGraphics;

using ZenleRex.TaxEngine;


namespace ZenleRex.Graphics
{
    public class TaxFormDate : TaxFormBaseDate
    {
        #region Constructors

        public TaxFormDate()
            : base()
        {

        }

        public TaxFormDate(STPoint p1, STPoint p2,
                                    string name) : base()
        {
			this.name = name;
            origin = p1;
            // Reads the static defaults, so this size reflects earlier PlusWidth or PlusHeight
            // calls on any date field.
            width = TaxFormBaseDate.DateWidth;
            height = TaxFormBaseDate.DateHeight;
            size = new STSize(width, height);
            x_off = TaxFormBaseDate.Xoffset;

            InitFields();
            SetValue("19951205");
        }

        protected override void InitFields()
        {
            xScale = yScale = 1;
        }


        public override string ComponentName
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        #endregion


		#region Operations
        public override void PlusWidth()
        {
            // Size 100 by 20 becomes 101 by 20 and DateWidth becomes 101, which the next
            // TaxFormDate built with points takes as its width.
            size = new STSize(size.Width + 1, size.Height);
            TaxFormBaseDate.DateWidth = size.Width;
        }
        public override void MinusWidth()
        {
            size = new STSize(size.Width - 1, size.Height);
            TaxFormBaseDate.DateWidth = size.Width;
        }

        public override void PlusHeight()
        {
            size = new STSize(size.Width, size.Height + 1);
            TaxFormBaseDate.DateHeight = size.Height;
        }
        public override void MinusHeight()
        {
            size = new STSize(size.Width, size.Height - 1);
            TaxFormBaseDate.DateHeight = size.Height;
        }


        public override void PlusX(float dlt)
        {
            // dlt is truncated toward zero: PlusX(2.9f) moves 2 units and PlusX(0.5f) does not
            // move.
            origin = new STPoint(origin.X + (int)dlt, origin.Y);

        }
        public override void MinusX(float dlt)
        {
            origin = new STPoint(origin.X - (int)dlt, origin.Y);

        }
        public override void PlusY(float dlt)
        {
            origin = new STPoint(origin.X, origin.Y + (int)dlt);
        }
        public override void MinusY(float dlt)
        {
            origin = new STPoint(origin.X, origin.Y - (int)dlt);
        }

        #endregion

		#region Overridden members
        #region Draw operations
        public override void Draw(TaxFormDrawContext ctx)
        {
			if ((FormLanguage != TaxFormLanguage.Bilingual) && (FormLanguage != ctx.drawLg)) return;

			TaxFormMacDrawContext hwctx = (TaxFormMacDrawContext)ctx;
      
        }
        #endregion
		#region Printing methods
        public override void Print(TaxFormDrawContext ctx, int xoff, int yoff)
        {
			if ((FormLanguage != TaxFormLanguage.Bilingual) && (FormLanguage != ctx.drawLg)) return;

			// The offsets are not passed on; the date draws at its own origin.
			Draw(ctx);
        }

		public override void PrintToPdf(TaxFormDrawContext ctx, int x_off, int y_off)
		{
		}

		#endregion
        #endregion

        #region Private Methods
        /// <summary>
        /// Method that will test validity of entry
        /// </summary>
        /// <param name="entry"></param>
        /// <returns></returns>
        private bool ValidateDate(char entry)
        {
            return true;

        }
        #endregion
      
    }
}
