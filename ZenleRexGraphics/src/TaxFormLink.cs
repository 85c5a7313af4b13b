/*
 * A clickable text link on a tax form, shown as a borderless NSButton that InitComp builds and
 * Draw positions. A click opens the web address in URL when there is one, and otherwise asks the
 * engine manager to go to LinkedForm. The six-argument constructor works out the font family and
 * style from words in the font name and swaps a few marker labels for symbol-font glyphs, while
 * the four-argument one maps other markers and takes the shared default size. PlusHeight and
 * MinusHeight write the new size back to that shared default, so links created later start at it.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;

using ZenleRex.TaxEngine;
using MonoMac.AppKit;
using MonoMac.CoreGraphics;

namespace ZenleRex.Graphics
{
	public class TaxFormLink : TaxFormBaseLink, TaxFormLabelSegment
	{
		
		public TaxFormLink()
		{
			this.fontFamily = "Arial";
			this.isItalic = false;
			this.isBold = false;
            this._url = string.Empty;
		}
		
		public TaxFormLink(TaxFormLabel lbl)
		{
			this.fontFamily = lbl.fontFamily;
			this.isItalic = lbl.IsItalic;
			this.isBold = lbl.IsBold;
			
			this.origin = lbl.Location;
			this.size = lbl.Size;
			this.label = lbl.Label;
			this._url = string.Empty;

            InitComp();
		}
		
		
		
		/// <summary>
		/// A null fnt or lbl throws NullReferenceException. Example: "Arial Bold Italic" gives
		/// Arial, bold and italic; "Arial Narrow" gives Arial Narrow.
		/// </summary>
		public TaxFormLink(STPointF p1, string lbl, float size, bool bld,string fnt, TaxFormLanguage lg):base()
		{
            fontFamily = "Arial";
            if (fnt.IndexOf("Narrow") != -1)
                fontFamily = "Arial Narrow";

            isBold = isItalic = false;
            if (fnt.IndexOf("Bold") != -1 || bld)
                isBold = true;
            if (fnt.IndexOf("Italic") != -1)
			{
				isItalic = true;
			}
			// '\0' + "z" is a two-character string, a NUL followed by z.
			if (fnt.Equals("Wingdings") && lbl.Equals('\0' + "z"))
			{
				fontFamily = "Webdings";
				label = Convert.ToString(Convert.ToChar(61));
			}
			else
			{
				label = lbl;
			}
			if (fnt.Equals("Webdings")){
                fontFamily = "Webdings";
            }


            this.FormLanguage = lg;
			this.origin = p1;
			this.size = size;
             
            // Checked after the family is chosen, so a "!" label ends in Webdings whatever font
            // was asked for.
            if (label.Equals("!"))
            { label = Convert.ToString(Convert.ToChar(61)); fontFamily = "Webdings";
            }            
            _url = string.Empty;

            InitComp();
		}
		
		
		/// <summary>
		/// Unlike the other constructors that take arguments, this one doesn't call InitComp, so it
		/// builds no button, and Draw, which uses the button, needs InitComp to run first.
		/// </summary>
		public TaxFormLink(STPointF p1, string lbl, bool bld, TaxFormLanguage lg):base()
		{
				if (lbl.Equals(">"))
				{
					fontFamily = "Webdings";
					label = Convert.ToString(Convert.ToChar(52));
				}
				else if (lbl.Equals("["))
				{
					fontFamily = "Wingdings";
					label = Convert.ToString(Convert.ToChar(113));
				}
				else if (lbl.Equals("V"))
				{
					fontFamily = "Webdings";
					label = Convert.ToString(Convert.ToChar(54));
				}
				else if (lbl.Equals("^"))
				{
					fontFamily = "Wingdings";
					label = Convert.ToString(Convert.ToChar(235));
				}
				else
				{
					
					fontFamily = "Arial";
					label = lbl; 
					
				}
			
			this.FormLanguage = lg;
			origin = p1;
				size = TaxFormBaseLink.defaultSize;
			this.isBold = bld;
		}

        protected override void InitComp()
        {
            // A borderless button showing the text; a click follows the link: its web address, else the form it names.
            var button = new NSButton(new RectangleF(origin.X, origin.Y, size * label.Length * 0.5f, size)) { Title = label, Bordered = false };
            // _url and LinkedForm are read at click time, so a URL set after InitComp, as Clone
            // does, still takes effect.
            button.Activated += delegate {
                if (_url.Length > 0)
                    NSWorkspace.SharedWorkspace.OpenUrl(new MonoMac.Foundation.NSUrl(_url));
                else if (LinkedForm.Length > 0)
                    CurrentTaxEngineMgr.GotoForm(this, LinkedForm);
            };
            linkForm = button;
        }

        private void linkForm_MouseLeave(object sender, EventArgs e)
        {


        }
			
		
		
		
		
		public string URL
		{
            get{ 
				return _url;
			}
			set{
				_url = value;
			}

		}
		
		public override TaxFormComponent Clone(STPointF pt1)
		{
			// The family goes back through the name parsing of the six-argument constructor.
			// Arial, Arial Narrow and Webdings survive, and Wingdings is restored afterwards; any
			// other family becomes Arial. Italic is applied again afterwards because family names
			// carry no "Italic".
			TaxFormLink dup = new TaxFormLink(pt1, label, size, isBold, fontFamily, FormLanguage);
			// When the constructor replaced a "!" label with the Webdings glyph, the labels differ
			// and Webdings is kept.
			if (fontFamily.Equals("Wingdings") && dup.label == label)
				dup.fontFamily = fontFamily;
			dup.IsItalic=IsItalic;
			dup.URL=this._url;
			return dup;
		}
		
		public  TaxFormLink Clone()
		{
			// The cast always succeeds because Clone(STPointF) builds a TaxFormLink.
			return (TaxFormLink) this.Clone(this.origin);
		}
		
		public override string ComponentName
		{
			get{return componentName;}
			set{componentName=value;}
		}
		public override Object WinForm
		{
            get { return linkForm; }
		}
		
		/// <summary>
		/// Setting this only moves origin; the button follows on the next Draw.
		/// </summary>
		public STPointF Location
		{
			get{return origin;}
			set{this.origin=value;}
		}
		
		/// <summary>
		/// Adds 0.2 and makes the result the default for later four-argument links: size 10 becomes
		/// 10.2, and defaultSize becomes 10.2.
		/// </summary>
		public override void PlusHeight()
		{
			size+=0.2F;
			TaxFormBaseLink.defaultSize = size;
		}
		
		/// <summary>
		/// No lower bound: repeated calls take size to zero and below, and defaultSize with it.
		/// </summary>
		public override void MinusHeight()
		{
			size-=0.2F;
			TaxFormBaseLink.defaultSize = size;
		}
		
		/// <summary>
		/// Built through the four-argument constructor, then given this link's font, colour and
		/// size. It carries no URL and, since that constructor skips InitComp, no button.
		/// </summary>
		public TaxFormLink CreateCopy()
		{
			TaxFormLink tfl=new TaxFormLink(this.origin, this.label, this.isBold, this.FormLanguage);
			tfl.SetFont(this.fontFamily, this.isBold, this.isItalic);
			tfl.FormColor = this.FormColor;
			tfl.size=this.size;
			return tfl;
			
		}

        public string Label
        {
            get
            {
                return label;
            }
            set
            {
                label = value;
            }
        }

        /// <summary>
        /// Stores the family as given, without the name parsing that the six-argument constructor
        /// does.
        /// </summary>
        public override void  SetFont(string fontFamily, bool isBold, bool isItalic)
		{
			this.fontFamily = fontFamily;
			this.isBold = isBold;
			this.isItalic = isItalic;
		}

        public override string FormFont
        {
            get { return fontFamily; }
        }

		public float NextPosition(TaxFormDrawContext ctx,int x_off,int y_off, bool forPrint)
		{
			return 0;
		}
		
		public override void Draw(TaxFormDrawContext ctx)
		{
            // Placed as the buttons are: form y grows downward, the view's upward.
            NSButton button = (NSButton)linkForm;
            button.SetFrameOrigin(new PointF(origin.X * ctx.xScale, (((TaxFormMacDrawContext)ctx).WorldHeight - origin.Y - size) * ctx.yScale));
            // Width is estimated at half the size per character: size 10 and a four-letter label
            // give 20 units, times xScale.
            button.SetFrameSize(new SizeF(size * label.Length * 0.5f * ctx.xScale, size * ctx.yScale));
		}

        public override void Print(TaxFormDrawContext ctx, int x_off, int y_off)
        {



        }

        public override void PrintToPdf(TaxFormDrawContext ctx, int x_off, int y_off)
        {

            SendToPdf(ctx, x_off, y_off);


        }

		public double SendToPdf(TaxFormDrawContext ctx, int x_off, int y_off)
		{
			return 0;
		}
	}
}
