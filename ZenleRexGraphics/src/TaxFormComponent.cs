/*
 * Abstract base of every form element. It holds the language, colour name and parent flag, saves
 * and reloads the colour and language as keyed values, and supplies defaults that subclasses
 * override: Draw with offsets falls back to Draw, Print draws through Draw, and Clone returns the
 * same instance. It also grows bounding boxes and turns a component's ToString text into the byte
 * id for its type.
 */
using System;
using System.Drawing;

using MonoMac.AppKit;
using MonoMac.CoreGraphics;

using ZenleRex.TaxEngine;

namespace ZenleRex.Graphics
{
    public abstract class TaxFormComponent
    {
        #region Fields

        public static bool IsT1KFS = false;
        
		private string _colorName;
		private TaxFormLanguage _language;
		private bool _hasParent;


        #endregion

        #region Constructors

        public TaxFormComponent()
        {
            _colorName = String.Empty;
            _hasParent = false;
            // Bilingual components draw in every language pass; subclasses skip drawing only when
            // the language is English or French and differs from the context's.
            _language = TaxFormLanguage.Bilingual;
        }
        #endregion

		#region IDrawPrint members

        #region IDraw members

        /// <summary>
        /// Ids returned by GetId, chosen from each type's ToString text.
        /// </summary>
        public static byte TaxFormNOTUSED = 1; //button 
		public static byte TaxFormNOTUSED2 = 2; //  label
        public static byte TaxFormRectangleId = 3;
        public static byte TaxFormLabelId = 4;
		public static byte TaxFormClearAreaId = 5;
		public static byte TaxFormCheckBoxId = 6;
		public static byte TaxFormImageId = 7;
		public static byte TaxFormTextId = 8;
		public static byte TaxFormInputLineId = 9;
		public static byte TaxFormCheckBoxNoPrintId = 10;
		public static byte TaxFormDateId = 11;
		public static byte TaxFormSinId = 12;
		public static byte TaxFormRotatedLabelId = 13;
		public static byte TaxFormLineId = 14;
		public static byte TaxFormPolygonId = 15;
        public static byte TaxFormCellsId = 16;
        public static byte TaxFormButtonId = 17;
        public static byte TaxFormLabelLineId = 18;
        public static byte TaxFormTPFTextId = 19;
        public static byte TaxFormLinkId = 20;
        public static byte TaxFormCRAPrintElm = 21;
        public static int ScaleFactor = 100;



        #region Draw/Print
        public abstract void PlusWidth();
        public abstract void MinusWidth();

        public abstract void PlusHeight();
        public abstract void MinusHeight();

        public abstract void PlusX(float dlt);
        public abstract void MinusX(float dlt);
        public abstract void PlusY(float dlt);
        public abstract void MinusY(float dlt);

        #region Virtual methods (for design)
        public virtual int DistanceTo(STPoint pt)
        {
            // Every point gets the same distance unless a subclass overrides this.
            return 64000;
        }
        public virtual void Properties()
        {
        }

        #endregion

        public abstract bool Within(STPoint pt1, STPoint pt2);

        public abstract TaxFormComponent Clone(STPointF pt1);
        public abstract void Draw(TaxFormDrawContext drwCtx);
        public virtual void Draw(TaxFormDrawContext drwCtx, int x_off, int y_off)
        { 
			// This default ignores the offsets.
			Draw(drwCtx);
        }
        public virtual void Print(TaxFormDrawContext drwCtx, int x_off, int y_off)
        { 
			// Exceptions from drawing are caught and dropped, so this default Print never throws
			// from Draw.
			try
			{
				Draw(drwCtx, x_off, y_off);
			}
			catch (Exception ex)
			{
				
			}
        }
        #endregion
        #region Special

        public virtual void PrePrint (TaxFormDrawContext drwCtx)
		{
		}
		
		public TaxFormLanguage FormLanguage {
			get { return _language;     }
			set { _language = value;    }
		}

		public bool HasParent {
			get { return _hasParent;     }
			set { _hasParent = value;    }
		}
		
		public virtual void Write(TaxFormWriterReader outFile)
        {
            // A null colour is written as an empty string; English and French are written as "E"
            // and "F", and anything else as "B".
            if (_colorName != null)
            {
                outFile.Write("Color", _colorName);
            }
			else
			{
				outFile.Write("Color", String.Empty);
			}
			switch (_language) {
			case TaxFormLanguage.English :
				outFile.Write ("Language", "E");
				break;
			case TaxFormLanguage.French :
				outFile.Write ("Language", "F");
				break;
			default :
				outFile.Write ("Language", "B");
				break;
				
			}
        }

        /// <summary>
        /// Must read in the order Write wrote, colour then language. Any language text other than
        /// "E" or "F" loads as Bilingual.
        /// </summary>
        public virtual void Read(TaxFormWriterReader inFile)
        {
            _colorName = inFile.ReadString("Color");
			switch (inFile.ReadString ("Language")) {
			case "E" :
				_language = TaxFormLanguage.English;
				break;
			case "F" :
				_language = TaxFormLanguage.French;
				break;
			default :
				_language = TaxFormLanguage.Bilingual;
				break;
				
			}

        }

		public string FormColor {
			get {
				return _colorName;
			}
			set {
				_colorName = value;
			}
		}
		public virtual bool AddIt {
			get {
				return true;
			}
		}

		public virtual void SetFont(string fontFamily, bool isBold, bool isItalic)
		{
			
		}
        public virtual TaxFormComponent Clone()
        {
            // Returns this same instance, not a copy; a subclass that needs independent copies
            // overrides it, as TaxFormClearArea does.
            return this;
        }
		public virtual string FormFont {
			get { 
				return null;
			}
		}
		#endregion
        #endregion
		
		
		#region Bbox members

        /// <summary>
        /// Grows the box pt1..pt2 to cover p1 and p2 as well; pt1 and pt2 need not be ordered. For
        /// pt1 (5, 5), pt2 (10, 10), p1 (0, 8) and p2 (12, 3) the result is pt1 (0, 3) and pt2 (12,
        /// 10).
        /// </summary>
        public void ExpandBbox(STPoint p1, STPoint p2, ref STPoint pt1, ref STPoint pt2)
        {
            int min_x, max_x, min_y, max_y;
            min_x = max_x = pt1.X;
            min_y = max_y = pt1.Y;

            Expand(ref min_x, ref min_y, ref max_x, ref max_y, pt2);
            Expand(ref min_x, ref min_y, ref max_x, ref max_y, p1);
            Expand(ref min_x, ref min_y, ref max_x, ref max_y, p2);

            pt1 = new STPoint(min_x, min_y);
            pt2 = new STPoint(max_x, max_y);
        }

        private void Expand(ref int x1, ref int y1, ref int x2, ref int y2, STPoint pt2)
        {
            // Each bound moves only outward, so a point already inside leaves the box unchanged.
            if (x1 > pt2.X)
                x1 = pt2.X;
            if (x2 < pt2.X)
                x2 = pt2.X;
            if (y1 > pt2.Y)
                y1 = pt2.Y;
            if (y2 < pt2.Y)
                y2 = pt2.Y;
        }
        #endregion
        

		#region Operator overrides
        
        public abstract void Bbox(ref STPoint pt1, ref STPoint pt2);
		

		
        #endregion

        #region Print to pdf


        public abstract void PrintToPdf(TaxFormDrawContext drwCtx, int x_off, int y_off);
        #endregion
        

        #region Conversions

        public byte GetId()
        {
            // Matches on ToString, so a subclass must return exactly one of these names; any other
            // text, such as the namespace-qualified name the default ToString gives, throws.
            switch (this.ToString())
            {
                case "TaxFormLine" :
                    return TaxFormLineId;
                case "TaxFormRectangle" :
                    return TaxFormRectangleId;
                case "TaxFormLabel" :
                    return TaxFormLabelId;
                case "TaxFormClearArea" :
                    return TaxFormClearAreaId;
                case "TaxFormCheckBox" :
                    return TaxFormCheckBoxId;
                case "TaxFormImage"  :
                    return TaxFormImageId;
                case "TaxFormText"  :
                    return TaxFormTextId;
                case "TaxFormInputLine":
                    return TaxFormInputLineId;
                case "TaxFormCheckBoxNoPrint":
                    return TaxFormCheckBoxNoPrintId;
                case "TaxFormDate":
                    return TaxFormDateId;
                case "TaxFormSIN":
                    return TaxFormSinId;
                case "TaxFormRotatedLabel":
                    return TaxFormRotatedLabelId;
                case "TaxFormPolygon":
                    return TaxFormPolygonId;
                case "TaxFormCells":
                    return TaxFormCellsId;
                case "TaxFormButton":
                    return TaxFormButtonId;
                case "TaxFormLabelLine":
                    return TaxFormLabelLineId;
                case "TaxFormTPFText":
                    return TaxFormTPFTextId;
                case "TaxFormLink":
                    return TaxFormLinkId;
                case "CRAPrintElm":
                    return TaxFormCRAPrintElm;
                default:
                    
                    throw new Exception("Unknown primitive number");
            }
        }

        #endregion
		#endregion
    }

}
