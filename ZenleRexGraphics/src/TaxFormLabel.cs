/*
 * Holds one piece of static form text with its font family, bold and italic flags, size, color and
 * language, and renders it as an attributed string. The constructors turn font names and a few
 * single-character labels into symbol-font choices, and Read replaces loaded symbol characters
 * with the Unicode shapes shown, set in Symbol. AddTextAttributes builds the font, color and
 * alignment for a range, and TaxFormLabelLine calls it to style each of its labels within one
 * combined string.
 */
using System;
using System.Drawing;
using MonoMac.Foundation;

using ZenleRex.TaxEngine;
using MonoMac.AppKit;

namespace ZenleRex.Graphics
{
	public class TaxFormLabel : TaxFormBaseLabel
	{
		public TaxFormLabel()
		{
            fontFamily = "Arial";
			isItalic = false;
			isBold = false;
		}

        /// <summary>
        /// The font name is searched for "Narrow", "Bold" and "Italic", so "Arial Narrow Bold"
        /// gives bold Arial Narrow. bld forces bold whatever the name says. Any other name uses
        /// Arial unless it is exactly Webdings.
        /// </summary>
        public TaxFormLabel(STPointF p1, string lbl, float size,
			bool bld, string fnt, TaxFormLanguage lg)
        {
			fontFamily = "Arial";
			if (fnt.IndexOf ("Narrow") != -1)
				fontFamily = "Arial Narrow";
			
            isBold = isItalic = false;
			if (fnt.IndexOf("Bold") != -1 || bld)
			{
				isBold = true;
			}
			if (fnt.IndexOf("Italic") != -1)
			{
                isItalic = true;
			}

			// A Wingdings "\0z" label and a lone "!" label are both replaced by the same Webdings
			// character.
			if (fnt.Equals ("Wingdings") && lbl.Equals ("\0z")) {
				fontFamily = "Webdings";
				label = Convert.ToString (Convert.ToChar (61));
			} else
				label = lbl;
			if (fnt.Equals ("Webdings"))
				fontFamily = "Webdings";
			FormLanguage = lg;
			origin = p1;
			this.size = size;

			if (label.Equals ("!")) {
				fontFamily = "Webdings";
				label = Convert.ToString (Convert.ToChar (61));
			}
		}

		/// <summary>
		/// Four single-character labels map to fixed characters in Webdings or Wingdings, and any
		/// other text keeps Arial. The size is always defaultSize.
		/// </summary>
		public TaxFormLabel (STPointF p1, string lbl, bool bld,
							TaxFormLanguage lg)
		{
			switch (lbl) {
				case ">":
					fontFamily = "Webdings";
					label = Convert.ToString(Convert.ToChar (52));
					break;
				case "[":
					fontFamily = "Wingdings";
					label = Convert.ToString(Convert.ToChar (113));
					break;
				case "V":
					fontFamily = "Webdings";
					label = Convert.ToString(Convert.ToChar (54));
					break;
				case "^":
					fontFamily = "Wingdings";
					label = Convert.ToString(Convert.ToChar (235));
					break;
				default:
					fontFamily = "Arial";
					label = lbl;
				break;
			}

			FormLanguage = lg;
			origin = p1;
			size = defaultSize;
			isBold = bld;

		}

		public override void Read (TaxFormWriterReader inFile)
		{
			// After loading, single Webdings characters and the Wingdings up-triangle (235) are
			// swapped for Unicode shapes in Symbol; the circle and up-triangle are also doubled in size.
			base.Read (inFile);
			// Only single-character labels are converted: those in Webdings, and the Wingdings
			// character 235. Webdings characters outside the three listed keep their font.
			if (label.Length == 1 && (fontFamily.Equals ("Webdings") ||
				(fontFamily.Equals ("Wingdings") && label.Equals (Convert.ToString (Convert.ToChar (235)))))) {

				if (label.Equals (Convert.ToString (Convert.ToChar (61)))) {
					label = "⦁";
					fontFamily = "Symbol";
					size *= 2.0f;
				} else if (label.Equals (Convert.ToString (Convert.ToChar (52)))) {
					label = "▶";
					fontFamily = "Symbol";
				} else if (label.Equals (Convert.ToString (Convert.ToChar (235)))) {
					label = "▲";
					fontFamily = "Symbol";
					size *= 2.0f;
				} else if (label.Equals (Convert.ToString (Convert.ToChar (54)))) {
					label = "▼";
					fontFamily = "Symbol";
				}
			}
		}

		public override TaxFormComponent Clone (STPointF pt1)
		{
			TaxFormLabel tf = new TaxFormLabel();

			// The copy is built through the property setters and placed at pt1 instead of at this
			// label's origin.
			tf.SetFont (fontFamily, isBold, isItalic);
			tf.FormLanguage = FormLanguage;
			tf.Size = size;
			tf.Label = String.Copy (label);
			tf.Location = pt1;
			tf.FormColor = FormColor;
			return tf;
		}

        public override void PlusHeight()
        {
			// Each step changes the font size by 0.2 and keeps defaultSize equal to it; for
			// example 8.0 becomes 8.2.
			size += 0.2f;
            defaultSize = size;
        }

        public override void MinusHeight()
        {
			size -= 0.2f;
            defaultSize = size;
        }

        //new version of clone
        public TaxFormLabel CreateCopy()
        {
            // The four-argument constructor applies its symbol mapping to label and sets size to
            // defaultSize. SetFont then restores this label's family and flags, and the size is
            // copied last.
            TaxFormLabel cp = new TaxFormLabel(origin, label, isBold, FormLanguage);

            cp.SetFont(fontFamily, isBold, isItalic);
            cp.FormColor = FormColor;
            cp.size = this.size;

            return cp;
        }

        public string Label
        {
            get { return label; }
            set { label = value; }
        }

        public override void SetFont(string fontFamily, bool isBold, bool isItalic)
        {
            this.fontFamily = fontFamily;
            this.isBold = isBold;
            this.isItalic = isItalic;
        }

        public override string FormFont 
		{
            get { return fontFamily; }
        }

		public bool OverridePos {
			// Any assignment clears the override, whatever value is given; setting NewXValue or
			// NewYValue turns it back on.
			set { _override_pos = false;}
		}

		public float NewXValue {
			set { _xvalue = value;
				_override_pos = true;
			}
		}

		public float NewYValue {
			set { _yvalue = value;
				_override_pos = true;
			}
		}

		public float Y {
			get {return origin.Y;}
			set {origin = new STPointF (origin.X, value);}
		}
		public float X {
			get {return origin.X;}		
		}

			internal void AddTextAttributes(TaxFormMacDrawContext drwCtx,
											 NSMutableAttributedString attrs,
											 NSRange range)
			{
				NSFontTraitMask tmask = (isBold) ? NSFontTraitMask.Bold : NSFontTraitMask.Unbold;
				if (isItalic)
					tmask |= NSFontTraitMask.Italic;

				// The font size is scaled by yScale and by 1.35, so size 8 at yScale 1.5 gives
				// 16.2.
				float yFontFactor = 1.35f;

				NSFont nsfont = NSFontManager.SharedFontManager.FontWithFamily (fontFamily,
 					                tmask, 2, size * drwCtx.yScale*yFontFactor);
				NSMutableParagraphStyle paraStyle = new NSMutableParagraphStyle ();
				paraStyle.SetParagraphStyle (NSParagraphStyle.DefaultParagraphStyle);
				paraStyle.Alignment = NSTextAlignment.Natural;

				attrs.AddAttribute (NSAttributedString.FontAttributeName,
				                    nsfont, range);
				attrs.AddAttribute (NSAttributedString.ForegroundColorAttributeName,
				                    drwCtx.GetColor(FormColor), range);
				attrs.AddAttribute (NSAttributedString.ParagraphStyleAttributeName,
				                    paraStyle, range);
			}

        public override void Draw(TaxFormDrawContext ctx)
        {
            if (FormLanguage != TaxFormLanguage.Unknown &&
                FormLanguage != ctx.drawLg) return;

			TaxFormMacDrawContext drwCtx = (TaxFormMacDrawContext)ctx;
            if (drwCtx.context == null) return;

			// The text is drawn at x + 1, with Y flipped against WorldHeight less 1.5 times the
			// size. WorldHeight 792, origin.Y 100, size 8 and scale 1 give y 680.
			var attrString = new NSMutableAttributedString (label);
			NSRange range0 = new NSRange (0, Label.Length);
			AddTextAttributes (drwCtx, attrString, range0);
			attrString.DrawString (new PointF ((origin.X + 1) * ctx.xScale,
								   (float) ((drwCtx.WorldHeight - origin.Y - this.size*1.5) * ctx.yScale)));
			attrString.Dispose ();
		}

		public override void Print(TaxFormDrawContext ctx, int xoff, int yoff)
		{
			if (FormLanguage != TaxFormLanguage.Unknown &&
				FormLanguage != ctx.drawLg) return;
			Draw(ctx);
		}

        public override void PrintToPdf(TaxFormDrawContext ctx, int x_off, int y_off)
        {
			SendToPdf (ctx,x_off,y_off);
        }

		/// <summary>
		/// Always returns 0.0; TaxFormLabelLine.PrintToPdf uses the result as the next label's X.
		/// </summary>
		public double SendToPdf (TaxFormDrawContext ctx,int x_off,int y_off)
		{
			return 0.0;
		}
	}
}
