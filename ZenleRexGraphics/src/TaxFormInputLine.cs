/*
 * Shows one money amount on a tax form, either as an editable text field or, for computed and
 * linked fields, as a read-only one-cell matrix that opens the source form on double-click.
 * InitComp builds the control and loads the amount from the tax engine by TableName and
 * ColumnName. SetValue and UpdateValue store new amounts in currentAmount, and SetDisplayValues
 * formats it as dollars, separator and two-digit cents into whichever control exists. Draw and
 * Print place that control or render its text using the draw context's scale, with Y flipped
 * against the world height. InitComp creates only one of txtField and matrix, so later members
 * choose by IsInput or by checking which one is non-null.
 */
using System;
using System.Drawing;
using MonoMac.AppKit;
using ZenleRex.TaxEngine;

using MonoMac.CoreGraphics;
using MonoMac.Foundation;

namespace ZenleRex.Graphics{
	public class TaxFormInputLine : TaxFormBaseInputLine {
		/// <summary>
		/// Created in InitComp only when IsInput is true; otherwise matrix is used and this stays
		/// null.
		/// </summary>
		private CustomTextField txtField;
		private NSMatrix matrix;
		/// <summary>
		/// True only while UpdateValue runs, so that SetValue rebuilds the text even when the
		/// parsed amount equals currentAmount.
		/// </summary>
		private	bool localChange;

        public TaxFormInputLine() {
            xScale = yScale = 1.0f;
            amount = 0.0;
            currentAmount = 0.0;
            canBeNegative = false;
            isQC = false;
        }

		/// <summary>
		/// Must run before SetValue, Draw or Print, because it creates the control they write to.
		/// The control's frame starts 5 units left of origin.
		/// </summary>
		protected override void InitComp(STPointF p1) {
			bool isEnglish = !TaxEngineNLS.IsFrensh;
			dollarStr = "0";
			centsStr = "00";
			if (isQC)
				defaultSize = QCdefaultSize;

			////Entry for Editor
			var rect0 = new RectangleF (origin.X - 5, origin.Y, size.Width, size.Height);

			var font = NSFontManager.SharedFontManager.FontWithFamily ("Arial", NSFontTraitMask.Unbold,
									2, defaultSize);
			if (IsInput) {
				NSNumberFormatter fmt = new NSNumberFormatter ();
				fmt.NumberStyle = NSNumberFormatterStyle.Decimal;
				fmt.AlwaysShowsDecimalSeparator = true;

				txtField = new CustomTextField (rect0);

				txtField.TextColor = NSColor.Black;
				txtField.DrawsBackground = false;
				txtField.Font = font;
				txtField.Bordered = false;
				txtField.Alignment = NSTextAlignment.Right;
				txtField.ToolTip = (isEnglish) ? "This is a input field.\n" +
					"Click to change the amount."
						: "C'est un champ de saisie.\n" +
						"Cliquez pour modifier le montant.";

				// Rejected partial input turns the text red; the next Draw sets it back to blue.
				txtField.DidFailToValidatePartialString += (object sender, NSControlTextErrorEventArgs e) => {
					txtField.TextColor = NSColor.Red;
				};

				NSTrackingArea trackingArea = new NSTrackingArea ();
				txtField.AddTrackingArea (trackingArea);


                // Ending editing calls UpdateValue (below), once: CustomTextField raises its
                // focus-lost event on the same EditingEnded, and a second run would re-parse the
                // display form.

                txtField.ProcessGotFocus += () => {
                    // On focus the field shows the plain amount with no separators or trailing
                    // spaces, so 1234.0 shows as "1234" and 12.5 as "12.50".
                    txtField.StringValue = string.Format(Math.Round(currentAmount) == currentAmount ?
                    	"{0:0}" : "{0:0.00}", currentAmount);
				};

				txtField.EditingEnded += (sender, e) => {
					UpdateValue ();
				};
			} else {
				// Non-input lines use a one-cell matrix whose text cell is made non-editable and
				// right-aligned; double-clicking it calls GoToForm.
				matrix = new NSMatrix (rect0, NSMatrixMode.Highlight, new NSTextFieldCell (""), 1, 1);
				matrix.CellSize = new SizeF ((float)size.Width, (float)size.Height);

				matrix.DrawsBackground = false;
				matrix.DrawsCellBackground = false;

				matrix.CellBackgroundColor = NSColor.Yellow;
				matrix.DoubleClick += (sender, e) => {
					GoToForm ();
				};
				NSTextFieldCell cell = matrix.Cells [0] as NSTextFieldCell;
				if (cell != null) {
					cell.Alignment = NSTextAlignment.Right;
					cell.DrawsBackground = false;
					cell.Bordered = false;
					cell.Editable = false;
				}

				// Linked and NotSupported fields get their own tooltips, and every other field
				// type is described as computed.
				switch (ComponentFieldType) {
					case FieldType.Linked:
					matrix.ToolTip = isEnglish ? "This is a linked field.\n" +
						"double click to go to the form from which " +
						"this field is set" : "C'est un champ qui possède un lien.\n" +
							"double-cliquez dessus pour aller à la form" +
							"ulaire\nde laquelle ce champ est initialisé";
					break;
					case FieldType.NotSupported : 
						matrix.ToolTip = isEnglish ?
                        "This field is not supported yet" :
                        "Ce champ n'est pas soutenu encore";
					break;
					default:
					matrix.ToolTip = isEnglish ? "This is a computed field" : "C'est un champ calculé";
					break;
				}
            }

            noDecimalPrecision = false;
            notLinkedToDb = false;

			try{
				// A stored value whose runtime type is not Double turns off cents display, unless
				// the table is Print. The value is parsed from its ToString form, so data that
				// does not parse becomes 0.
				object tmpObj = CurrentTaxEngineMgr.GetData(TableName, ColumnName);
                if (
                    ! tmpObj.GetType().ToString().Equals("System.Double")&& !TableName.Equals("Print")
                    )
                    noDecimalPrecision = true;
				if (! Double.TryParse(tmpObj.ToString(), out amount))
					amount = 0.0;

				canBeNegative = CurrentTaxEngineMgr.CanBeNegative(TableName, ColumnName);
			}catch ( Exception){
				amount = 0.0;
                if (TableName.Length == 0 || ColumnName.Length == 0)
                    notLinkedToDb = true;
			}

			// SetDisplayValues is called directly rather than through SetValue, so the text is
			// built even when the amount is 0, which matches the constructor's currentAmount.
			currentAmount = amount;
			SetDisplayValues();
		}

		private void UpdateValue ()
		{
			// Parses the display format back. On French T1KFS forms a comma three characters from
			// the end is taken as the decimal point. Other commas are dropped; then a space three characters
			// from the end is taken as the decimal point. Example: "1 234 56" becomes "1 234.56",
			// then "1234.56".
			string s = txtField.StringValue.Trim ();
			// _currentLG holds the language saved by the last SetDisplayValues call, so the text
			// is parsed by the same rule that formatted it.
			if (TaxFormComponent.IsT1KFS && _currentLG != TaxFormLanguage.English &&
				s.Length > 3 && s.Substring (s.Length - 3, 1).Equals (","))
				s = s.Substring (0, s.Length - 3) + "." + s.Substring (s.Length - 2);
			s = s.Replace (",", string.Empty);
			if (s.Length > 3 && s.Substring(s.Length - 3, 1).Equals(" "))
				s = s.Substring (0, s.LastIndexOf (" ")).Trim () + "." + s.Substring (s.LastIndexOf (" ") + 1);

			s = s.Replace (" ", string.Empty);
			double newAmt = 0.0;
			txtField.DrawsBackground = false;

			// localChange lets SetValue get past its equality check, so typing the amount the
			// field already holds still returns the text to display form. An entry that does not
			// parse stores 0.
			localChange = true;
			if (! double.TryParse (s, out newAmt)) {
				base.SetValue (0.0);
			} else {
				base.SetValue (newAmt);
			}
			// Sends GetValue's result back through SetValue so the text is rebuilt in display
			// form.
			SetValue (GetValue ());
			localChange = false;
		}

		public override void Dispose() 
		{
		}

        /// <summary>
        /// Parses the string form of val, and input that does not parse becomes 0. A null val
        /// throws inside the try and also becomes 0. An unchanged amount returns early unless
        /// localChange is set.
        /// </summary>
        public override void SetValue(object val)
        {
        	try {
        		if (! double.TryParse (val.ToString (), out amount))
					amount = 0.0;
        	} catch (Exception) {
        		amount = 0.0;
        		if (TableName.Length == 0 || ColumnName.Length == 0)
                    dollarStr = "????????";
        	}

			if (!localChange && currentAmount == amount) { // avoid recursion
				return;
			}
            currentAmount = amount;
			SetDisplayValues();
		}

		/// <summary>
		/// Splits the absolute amount, rounded to cents, into whole dollars and a two-digit cents
		/// string. Example: -1234.567 rounds to 1234.57, giving dollars 1234, cents 57 and a "-" in
		/// front of dollarStr, while 3.05 gives centsStr "05". The cents are rounded again because
		/// subtracting the dollars leaves binary noise such as 0.56999.
		/// </summary>
		private void SetDisplayValues ()
		{
			bool isNegative = false;
			// The language is read again on every format, and UpdateValue relies on it when
			// parsing.
			_currentLG = TaxApplication.taxFormLanguage;

			double amountPos;
			if (currentAmount < 0.0) {
				isNegative = true;
				amountPos = -currentAmount;
			} else {
				amountPos = currentAmount;
			}

			amountPos = System.Math.Round (amountPos, 2);
			int dollars = (int) amountPos;
			double tmpCents = amountPos - dollars;
			int cents = (int) System.Math.Round (System.Math.Round (tmpCents, 2) * 100);

			dollarStr = TaxFormWinFormComponent.IntToString (dollars);
			if (isNegative)
				dollarStr = dollarStr.Insert (0, "-");

			// When the engine value was not a Double, the cents always show as 00.
			if (noDecimalPrecision)
				centsStr = "00";
			else if (cents < 10)
				centsStr = "0" + Convert.ToString (cents);
			else
				centsStr = Convert.ToString (cents);
			// Outside T1KFS the separator is a space, which UpdateValue turns back into a decimal
			// point. T1KFS uses "." for English and "," otherwise. Both controls get two trailing
			// spaces.
			string sep = " ";
			if (TaxFormComponent.IsT1KFS)
				sep = (_currentLG == TaxFormLanguage.English) ? "." : ",";

			if (matrix != null) {
				NSCell cell = matrix.Cells [0];
				cell.StringValue = dollarStr + sep + centsStr + "  ";
			} else
				txtField.StringValue = dollarStr + sep + centsStr + "  ";
		}

		public bool IsLinked
		{
			get {
				// A line counts as linked only when it has a source form name and its field type
				// is not InputOnly.
				return (LinkedForm.Length != 0 && ComponentFieldType != FieldType.InputOnly);
			}
		}

        public override void SetFont(string fontFamily, bool isBold, bool isItalic)
        {
		}

		public override string ToString ()
		{
			return "TaxFormInputLine";
		}

        public override string ComponentName
        {
            get
            {
                return componentName;
            }
            set
            {
                componentName = value;
            }
        }

		/// <summary>
		/// Returns the native control that InitComp created: the matrix when one exists, otherwise
		/// the text field.
		/// </summary>
		public override	object WinForm {
			get {
				if (matrix != null)
					return matrix;
				return txtField;
			}
		}

        public override bool Within(STPoint pt1, STPoint pt2)
        {
            // Only the origin point is tested, unscaled, so the line counts as inside whenever its
            // origin lies in the rectangle.
            return (origin.X >= pt1.X && origin.X <= pt2.X &&
                    origin.Y >= pt1.Y && origin.Y <= pt2.Y);
        }

        public bool Within(double x, double y)
        {
            // Compares against the box scaled by the factors saved at the last Draw or Print; both
            // factors are 1.0 until then.
            return (x >= origin.X*xScale && x <= (origin.X+size.Width)*xScale && y >= origin.Y*yScale && y <= (origin.Y+size.Height)*yScale );
        }

        public override void PlusWidth()
        {
        }

        public override void MinusWidth()
        {
        }

        public override void PlusHeight()
        {
        }

        public override void MinusHeight()
        {
        }

        public override void PlusX(float dlt)
        {
            origin = new STPointF(origin.X + dlt, origin.Y);
        }

        public override void MinusX(float dlt)
        {
            origin = new STPointF(origin.X - dlt, origin.Y);
        }

        public override void PlusY(float dlt)
        {
            origin = new STPointF(origin.X, origin.Y + dlt);
        }

        public override void MinusY(float dlt)
        {
            origin = new STPointF(origin.X, origin.Y - dlt);
        }

        public override void Draw(TaxFormDrawContext ctx)
        {
            // A line tagged with a language is drawn only for that language, and a line tagged
            // Unknown is drawn for every language.
            if (FormLanguage != TaxFormLanguage.Unknown &&
                FormLanguage != ctx.drawLg) return;

            TaxFormMacDrawContext drwCtx = (TaxFormMacDrawContext)ctx;

			// Y is flipped against WorldHeight: with WorldHeight 800, origin.Y 100, height 12 and
			// scale 1, the box starts at y 688.
			PointF sp = new PointF (origin.X * ctx.xScale, (float) ((drwCtx.WorldHeight - origin.Y - size.Height) * ctx.yScale));
			RectangleF rect0 = new RectangleF (sp.X, sp.Y, size.Width * ctx.xScale, size.Height * ctx.yScale);

				// The scale is saved so that Within(x, y) can use it.
				xScale = ctx.xScale;
				yScale = ctx.yScale;

				NSFont font = NSFontManager.SharedFontManager.FontWithFamily
						("Arial", NSFontTraitMask.Bold, 2, defaultSize * ctx.xScale*1.4f);

				// The control sits 10 units left of and 3 units below the filled box and is 1.3
				// times as tall. Its font is 1.4 times the scaled default size.
				sp = new PointF((origin.X-10) * ctx.xScale, (float) ((drwCtx.WorldHeight - origin.Y - size.Height - 3) * ctx.yScale));

				if (IsInput) {
					txtField.Font = font;
					txtField.TextColor = NSColor.Blue;

					drwCtx.context.SetFillColor (TaxFormMacDrawContext._inputColor);
					drwCtx.context.FillRect (rect0);

					txtField.SetFrameOrigin (sp);
					txtField.SetFrameSize (new SizeF (size.Width * ctx.xScale, size.Height * 1.3f * ctx.yScale));
				}
                else
                {
					NSTextFieldCell cell = matrix.Cells [0] as NSTextFieldCell;
					cell.Font = font;

					matrix.SetFrameOrigin (sp);
					matrix.SetFrameSize (new SizeF( size.Width * ctx.xScale, size.Height * 1.3f *ctx.yScale));
					matrix.CellSize = new SizeF (size.Width * ctx.xScale, size.Height * 1.3f * ctx.yScale);

					// Zero amounts are dimmed, light green if linked and gray otherwise. Other
					// amounts are dark green if linked and black otherwise.
					if (dollarStr.Equals ("0") && centsStr.Equals ("00")) {
						if (ComponentFieldType == FieldType.Linked)
							cell.TextColor = TaxFormMacDrawContext.LightGreen;
						else
							cell.TextColor = NSColor.Gray;
					} else if (ComponentFieldType == FieldType.Linked)
						cell.TextColor = TaxFormMacDrawContext.DarkGreen;
					else
						cell.TextColor = NSColor.Black;
				}
        }

		void AddTextAttributes (TaxFormMacDrawContext drwCtx, NSMutableAttributedString attrs, NSRange range)
		{
			// Printed text is black and right-aligned, and its font is unbold on T1KFS forms and
			// bold otherwise.
			NSFontTraitMask tmask = TaxFormComponent.IsT1KFS ? NSFontTraitMask.Unbold : NSFontTraitMask.Bold;
			NSFont nsfont = NSFontManager.SharedFontManager.FontWithFamily ("Arial", tmask,
							2, defaultSize * drwCtx.xScale*1.4f);
			NSMutableParagraphStyle paraStyle = new NSMutableParagraphStyle ();
			paraStyle.SetParagraphStyle (NSParagraphStyle.DefaultParagraphStyle);
			paraStyle.Alignment = NSTextAlignment.Right;

			attrs.AddAttribute (NSAttributedString.FontAttributeName,
							nsfont, range);
			attrs.AddAttribute (NSAttributedString.ForegroundColorAttributeName,
							NSColor.Black, range);
			attrs.AddAttribute (NSAttributedString.ParagraphStyleAttributeName,
							paraStyle, range);
		}

		public override void Print (TaxFormDrawContext ctx, int xoff, int yoff)
		{
			if (FormLanguage != TaxFormLanguage.Unknown &&
				FormLanguage != ctx.drawLg) return;
			// Zero amounts print nothing, so the box stays blank on paper.
			if (dollarStr.Trim ().Equals ("0") && centsStr.Trim ().Equals ("00"))
				return;

			TaxFormMacDrawContext drwCtx = (TaxFormMacDrawContext)ctx;
			PointF sp = new PointF ((origin.X-12) * ctx.xScale, (float) ((drwCtx.WorldHeight - origin.Y - size.Height - 3) * ctx.yScale));
			RectangleF newRect = new RectangleF (sp.X, sp.Y,
					               size.Width * ctx.xScale, size.Height * 1.3f * ctx.yScale);

			xScale = ctx.xScale;
			yScale = ctx.yScale;

			// Prints the text the control already shows, including the trailing spaces, so the
			// printout matches the screen format.
			string text = (matrix != null) ? matrix.Cells [0].StringValue :
							txtField.StringValue;

			var attrString = new NSMutableAttributedString (text);
			NSRange range0 = new NSRange (0, text.Length);
			AddTextAttributes (drwCtx, attrString, range0);
			attrString.DrawString (newRect);
			attrString.Dispose ();
		}

		public override void PrintToPdf (TaxFormDrawContext ctx, int x_off, int y_off)
		{

		}

        public override TaxFormComponent Clone()
        {
            // InitComp runs on the copy so that it gets its own native control and reads its
            // amount from the engine again.
            TaxFormInputLine cp = new TaxFormInputLine();
            cp.origin = new STPointF(this.origin.X, this.origin.Y);
            cp.size = new STSize(this.size.Width, this.size.Height);
            cp.midle = midle;
            cp.TableName = TableName;
            cp.ColumnName = ColumnName;
            cp.ComponentFieldType = ComponentFieldType;
            cp.InitComp(origin);
            return cp;
        }

		public override bool GotFocus { 
			get { return false; }
		}

		public override bool	SupportsTab {
			get { return true; }
		}

        protected override STPoint	StartPoint {
			// The origin coordinates are truncated to int.
			get { return new STPoint ((int) origin.X, (int) origin.Y); }
		}

        private bool IsAmount(string val, char cc)
        {
            // Accepts a typed character when it is a digit or a control key, the first '.', or the
            // first '-' on a field that may be negative. '&&' binds tighter than '||', so each
            // condition stands on its own.
            return (char.IsDigit(cc) || char.IsControl(cc) || cc.Equals('.') && val.IndexOf(".") == -1
                    || canBeNegative && cc.Equals('-') && val.IndexOf("-") == -1);
        }
	}
}
