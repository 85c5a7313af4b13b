using System.Drawing;
using System;
using System.IO;
using System.Timers;
using ZenleRex.TaxEngine;

namespace ZenleRex.Graphics {
	/// <summary>
	/// Taxform Input Line
	/// This Class is the one that shows in the report the input of the user.
	/// </summary>
	public abstract class TaxFormBaseInputLine : TaxFormWinFormComponent {
		#region Variables
		/// <summary>
		/// Stored as floats so nudges smaller than one unit build up; StartPoint and Bbox truncate
		/// it to whole units.
		/// </summary>
		protected STPointF origin;
		protected STSize size;
		protected STPoint sepP1, sepP2;
		protected int midle;
		/// <summary>
		/// Truncates toward zero, so an origin of (12.9, 40.5) reports (12, 40).
		/// </summary>
		protected override STPoint StartPoint {
			get { return new STPoint((int)origin.X, (int)origin.Y); }
		}
		protected float xScale, yScale;
		protected double amount;
        protected double currentAmount;
		protected String dollarStr, centsStr;
        protected bool noDecimalPrecision;
        protected bool notLinkedToDb;
		protected bool canBeNegative;
        protected bool isQC;
        protected TaxFormLanguage _currentLG;
		protected bool _printZero;
		#endregion
  		/// <summary>
		/// Constructor for Input Line
		/// </summary>
		protected TaxFormBaseInputLine() {
		}
        #region Initializations
        // ==============================================================================================
        // Functions to Initialize coordinates needed for Input Line
		/// <summary>
		/// Initializes the different points for the Input Line
		/// </summary>
		protected abstract void InitComp(STPointF p1);

        #endregion
        /// <summary>
        /// Copies the static default (14) when an instance is built; changing DefaultSize later
        /// does not touch existing lines.
        /// </summary>
        protected int defaultSize = DefaultSize;
        protected static int AutomaticHeight = 23;
        protected static int DefaultWidth = 110;
        /// <summary>
        /// Static fields are set in the order they appear, so AutomaticHeight must stay above this
        /// line or DefaultHeight gets 0.
        /// </summary>
        protected static int DefaultHeight = AutomaticHeight;
        protected static int DefaultMidlePoint = 85;
        protected static int DefaultSize = 14;
        protected static int QCdefaultSize = 9;
        protected static float XPos = 0f;
        protected static int nextElem = 0;
        #region Timer Related Methods

        /// <summary>
        ///     update for Input Line
        /// </summary>
        private void timer1_Elapsed(Object sender, ElapsedEventArgs e) {
            // Only pushes a changed value, so base.SetValue is not called on every tick; amount
            // always holds the last value pushed.
            if (currentAmount != amount) {
                amount = currentAmount;
                base.SetValue(amount);
            }
        }

        private void invoke_link(Object sender, EventArgs e) {
            GoToForm();
        }
        #endregion
        /// <summary>
        /// GoToFormMethod link to the linked form.
        /// </summary>
        public void GoToForm(){
            // An empty LinkedForm means the line has no target, and nothing happens.
            if(LinkedForm.Length>0)
                CurrentTaxEngineMgr.GotoForm(this, LinkedForm);
        }
        #region Overridden Functions
        /// <summary>
        /// Input lines keep no font settings; the arguments are ignored.
        /// </summary>
        public override void SetFont(string fontFamily, bool isBold, bool isItalic) {
        }

        /// <summary>
        /// Returns the String representation of the Tax Form Input Line
        /// </summary>
        /// <returns>a String representation of the Tax Form</returns>
        public override String ToString() {
            return "TaxFormInputLine";
        }

        /// <summary>
        /// used to write the InputLine in the TaxForm
        /// </summary>
		/// <param name="outFile">File to which to write to</param>
		public override void Write(TaxFormWriterReader outFile) {
            // "Q" marks a QC form and anything else is written as empty; Read treats only "Q" as
            // QC. Keep these keys and Read's in step, with base fields last in both.
            outFile.Write("FormType", isQC ? "Q" : String.Empty);
			outFile.Write("Origin", origin);
			outFile.Write("DecimalPoint", midle);
			outFile.Write("Width", size.Width);
			outFile.Write("Height", size.Height);
			base.Write(outFile);
		}

		/// <summary>
		/// Used to read the Input Line
		/// </summary>
		/// <param name="inFile">to read file as a StreamReader</param>
		public override void Read(TaxFormWriterReader inFile) {
            // Any stored value other than "Q", including empty, gives a non-QC line.
            isQC = inFile.ReadString("FormType").Equals("Q");
			origin = inFile.ReadPointF("Origin");
			midle = inFile.ReadInt("DecimalPoint");
            int _w = inFile.ReadInt("Width");
			int _h = inFile.ReadInt("Height");
			base.Read(inFile);
            size = new STSize(_w, _h);
            // A decimal point at 110 replaces the stored size with 145 x 23, whatever Width and
            // Height were saved.
            if (midle == 110) {
                size = new STSize(145, 23);
            }
            // A line with the default layout (decimal point 85, width 110) is moved 10 units
            // right, e.g. origin X 200 becomes 210.
            if (midle == 85 && size.Width == 110)
                origin = new STPointF(origin.X + 10, origin.Y);
			// Runs after every size and origin change so the derived points use the final values.
			InitComp(origin);
			// Set after base.Read; zero is printed only when the function name is exactly "Q1".
			_printZero = FunctionName.Equals("Q1");
		}
		public override void Bbox(ref STPoint pt1, ref STPoint pt2) {
			pt1=new STPoint((int)origin.X, (int)origin.Y);
			pt2 = new STPoint(pt1.X + size.Width, pt1.Y + size.Height);
		}

		/// <summary>
		/// returns the Form of this component
		/// </summary>
		public override Object WinForm {
			get { return null; }
		}

		/// <summary>
		/// Only the top-left corner is tested, so a line counts as inside once its origin is in the
		/// area, even if it sticks out.
		/// </summary>
		public override bool Within(STPoint pt1, STPoint pt2) {
			return origin.X >= pt1.X && origin.X <= pt2.X && origin.Y >= pt1.Y && origin.Y <= pt2.Y;
		}

		/// <summary>
		/// Tests in scaled coordinates, edges included; with xScale 2, a line at X 50 and 110 wide
		/// covers x 100 to 320.
		/// </summary>
		public bool Within(double x, double y) {
			return x >= origin.X * xScale && x <= (origin.X + size.Width) * xScale
				&& y >= origin.Y * yScale && y <= (origin.Y + size.Height) * yScale;
		}

		/// <summary>
		/// Adds width to the Input Line
		/// </summary>
		public override void PlusWidth() {
			// No lower limit; repeated calls can bring the width to zero or below.
			size = new STSize(size.Width+1, size.Height);
		}

		/// <summary>
		/// Subtracts width from the Input Line
		/// </summary>
		public override void MinusWidth() {
			size = new STSize(size.Width-1, size.Height);
		}

		/// <summary>
		/// Adds height from the Input Line
		/// </summary>
		public override void PlusHeight() {
			size = new STSize(size.Width, size.Height+1);
		}

		/// <summary>
		/// Subtracts height from the Input Line
		/// </summary>
		public override void MinusHeight() {
			size = new STSize(size.Width, size.Height-1);
		}

		/// <summary>
		/// Moves the Input Line to the right
		/// </summary>
		public override void PlusX(float dlt) {
                origin = new STPointF(origin.X + dlt, origin.Y);
		}

		/// <summary>
		/// Moves the Input Line to the Left
		/// </summary>
		public override void MinusX(float dlt) {
                origin = new STPointF(origin.X - dlt, origin.Y);
		}

		/// <summary>
		/// Moves the Input Line down
		/// </summary>
		public override void PlusY(float dlt) {
                origin = new STPointF(origin.X, origin.Y + dlt);
		}

		/// <summary>
		/// Used to Calculate the distance of use to one of the Org or Diagonal points
		/// </summary>
		public override int DistanceTo(STPoint pt)
		{
			// Result is the distance to the nearest of the four corners, truncated; origin (0,0),
			// size 10x10 and point (3,4) give 5.
			STPoint diag = new STPoint((int)origin.X + size.Width,(int) origin.Y + size.Height);
			int distO = (int)Math.Sqrt((pt.X - origin.X) * (pt.X - origin.X) + (pt.Y - origin.Y) * (pt.Y - origin.Y));
			int distD = (int)Math.Sqrt((pt.X - diag.X) * (pt.X - diag.X) + (pt.Y - diag.Y) * (pt.Y - diag.Y));
			int distODIA = (int)Math.Sqrt((pt.X - diag.X) * (pt.X - diag.X) + (pt.Y - origin.Y) * (pt.Y - origin.Y));
			int distDO = (int)Math.Sqrt((pt.X - origin.X) * (pt.X - origin.X) + (pt.Y - diag.Y) * (pt.Y - diag.Y));
			int dist = distO < distD ? distO : distD;
			dist = dist < distODIA ? dist : distODIA;
			dist = dist < distDO ? dist : distDO;
			return dist;
		}
		/// <summary>
		/// Moves the Input Line up
		/// </summary>
		public override void MinusY(float dlt) {
                origin = new STPointF(origin.X, origin.Y - dlt);
		}
		/// <summary>
		/// The value given is ignored.
		/// </summary>
		public virtual bool Highlight {
			set { return; }
		}
        /// <summary>
        /// Draw void to draw the Input Line on Screen
        /// </summary>
        /// <param name="ctx">the context in which to draw the Input Line</param>
        public override void Draw(TaxFormDrawContext ctx) {
			// Skipped unless the line is for both languages or for the language being drawn.
			if ((FormLanguage != TaxFormLanguage.BOTH) && (FormLanguage != ctx.drawLg))
				return;
		}

        /// <summary>
        /// Draw to be printed
        /// </summary>
        /// <param name="ctx">the context in which to print the Input Line to</param>
        public override void Print(TaxFormDrawContext ctx, int x_off, int y_off) {
			if ((FormLanguage != TaxFormLanguage.BOTH) && (FormLanguage != ctx.drawLg))
				return;
		}

        /// <summary>
        /// Draws the Input line to a PDF media
        /// </summary>
        /// <param name="ctx">the context in which to print the Input line to</param>
        public override void PrintToPdf(TaxFormDrawContext ctx, int x_off, int y_off) {
			if ((FormLanguage != TaxFormLanguage.BOTH) && (FormLanguage != ctx.drawLg))
				return;
		}
        /// <summary>
        /// Gives back this same instance, so changes through the "clone" change the original.
        /// </summary>
        public override TaxFormComponent Clone(STPointF pt1) {
            return this;
        }
		private void panel_MouseHover(Object sender, EventArgs e) {
			string txt = string.Empty;
            // Hover text is French when the engine is in French and English otherwise; other field
            // types give no text.
            bool isEnglish = !TaxEngineNLS.IsFrensh;
			switch (ComponentFieldType) {
				case FieldType.Computed:
                    txt = isEnglish ? "This is a computed field" : "C'est un champ calculé";
					break;
				case FieldType.Linked:
                    txt = isEnglish ? "This is a linked field.\n double click to go to the form from which this field is set":"C'est un champ qui possède un lien.\ndouble-cliquez dessus pour aller à la formulaire\nde laquelle ce champ est initialisé";
					break;
				case FieldType.NotSupported:
                    txt = isEnglish ? "This field is not supported yet" : "Ce champ n'est pas soutenu encore";
					break;
			}
			if (txt.Length>0){
			}
		}

		public override bool SupportsTab {
			get { return true; }
		}
		/// <summary>
		/// Checks if the value entered when saving is an amount. 
		/// </summary>
		private bool IsAmount(string val, char cc) {
            // Accepts digits, control keys such as backspace, and a '.' only if val has none yet;
            // '-' is accepted only when canBeNegative and val has no '-' yet. With val "12.5", a
            // second '.' is refused.
            return (char.IsDigit(cc) || char.IsControl(cc) || (cc.Equals('.') && (val.IndexOf('.') == -1))) || (canBeNegative && (cc.Equals('-')) && (val.IndexOf('-') == -1));
		}
        
		#endregion


	}
}
