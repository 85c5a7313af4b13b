/*
 * Keeps the shared font, layout and attribute state of a text-style form component and moves it to
 * and from a TaxFormWriterReader. Bold and justification are packed into one integer, and italic
 * and language awareness into another. Read takes the fields in the order Write emits them, then
 * calls base.Read and finally InitComp, so a subclass builds its control from loaded values. Draw,
 * Print and PrintToPdf here do nothing beyond returning early when the component's language is
 * neither both languages nor the context's language. Static helpers test a mod-10 check digit and
 * screen one character against a date-like layout.
 */
using System;
using System.Drawing;
using ZenleRex.TaxEngine;

namespace ZenleRex.Graphics
{
    public abstract class TaxFormBaseText : TaxFormWinFormComponent
    {
        protected static int defaultSize=13;
        #region Attribute flags
        /// <summary>
        /// IS_BOLD is a bit of TextAttr1, which it shares with the justification bits, while
        /// IS_ITALIC and IS_LANG_AWARE are bits of TextAttr2, so IS_BOLD and IS_ITALIC can both use
        /// the value 1.
        /// </summary>
        protected const int IS_BOLD = 1;
        protected static int IS_ITALIC = 1;
        protected static int IS_LANG_AWARE = 2;
        #endregion
        #region Justification flags
        /// <summary>
        /// Justification values are ORed into TextAttr1 together with IS_BOLD, so they use the bits
        /// 2, 4 and 8 and leave bit 1 for bold.
        /// </summary>
        public const int LEFT_JUSTIFIED = 2;
        public const int MIDL_JUSTIFIED = 8;
        public const int RIGH_JUSTIFIED = 4;
        /// <summary>
        /// Nested alias so callers can write Justify.RIGHT for RIGH_JUSTIFIED (4).
        /// </summary>
        public static class Justify { public const int RIGHT = RIGH_JUSTIFIED; }
        #endregion
        #region data
        protected bool isBold;
        protected bool isItalic;
        protected int size;
        protected int height;
        protected int width;
        protected STPoint origin;
        protected bool digitsOnly;
        protected bool charsOnly;
        protected bool internalChgn;
        #endregion
        #region Public properties
        /// <summary>
        /// Holds the justification bits written into TextAttr1; after Read it holds the whole
        /// stored TextAttr1, bold bit included.
        /// </summary>
        protected int justification;
        protected bool _isDouble;
        protected bool _isDollar;
        protected bool _insideCtrl;
        protected Int32 _valLanguage;
        protected bool _isLanguageAware;
        #endregion
        #region General information and access functions
        protected string fontFamilyName;
        protected int maxLength;
        protected string name;
        #endregion
        #region Protected functions
        protected abstract void InitComp();
        #endregion
        #region Constructor
        protected TaxFormBaseText()
        {
        }
        #endregion

        public bool IsBold{
            get{return isBold;}
            set{isBold=value;}
        }
        /// <summary>
        /// False when TaxFormComponent.IsT1KFS is set, otherwise true; subclasses may override it.
        /// </summary>
        protected virtual bool PrtBold{
            get{return TaxFormComponent.IsT1KFS?false:true;}
        }

        public override string ToString() { return "TaxFormText"; }
        /// <summary>
        /// The order of these calls is the stored layout, because a binary writer discards the
        /// names. Example: bold with RIGH_JUSTIFIED gives TextAttr1 = 1 | 4 = 5, and italic with
        /// language awareness gives TextAttr2 = 1 | 2 = 3.
        /// </summary>
        public override void Write(TaxFormWriterReader outFile){
            int textAttr1=0,textAttr2=0;
            if(isBold)textAttr1|=IS_BOLD;
            textAttr1|=justification;
            if(isItalic)textAttr2|=IS_ITALIC;
            if(_isLanguageAware) textAttr2|=IS_LANG_AWARE;  
            outFile.Write("FontFamily",fontFamilyName);
            outFile.Write("TextAttr1",textAttr1);
            outFile.Write("TextAttr2",textAttr2);
            outFile.Write("Location",origin);
            outFile.Write("MaxLength",maxLength);
            outFile.Write("Name", name);
            outFile.Write("Width",width);
            outFile.Write("Height",height);
            outFile.Write("FontSize",size);
            base.Write(outFile);
        }
        public override void Read(TaxFormWriterReader inFile){
            fontFamilyName=inFile.ReadString("FontFamily");
            justification=inFile.ReadInt("TextAttr1");
            // Bold is recovered from bit 1 of TextAttr1, so a stored 5 gives true.
            isBold=(justification & IS_BOLD)==IS_BOLD?true:false;
            int textAttr2=inFile.ReadInt("TextAttr2");
            isItalic=(textAttr2 & IS_ITALIC)==IS_ITALIC?true:false;
            _isLanguageAware=(textAttr2 & IS_LANG_AWARE) == IS_LANG_AWARE?true:false;
            origin=inFile.ReadPoint("Location");
            maxLength=inFile.ReadInt("MaxLength");
            name=inFile.ReadString("Name");
            width=inFile.ReadInt("Width");
            height=inFile.ReadInt("Height");
            size=inFile.ReadInt("FontSize");
            base.Read(inFile);
            // InitComp runs last so the subclass sees every loaded field, including those the base
            // class read.
            InitComp();
        }
        /// <summary>
        /// The box spans the origin to the origin plus the size. For example, origin (10, 20) with
        /// width 100 and height 15 gives (10, 20) and (110, 35).
        /// </summary>
        public override void Bbox(ref STPoint pt1,ref STPoint pt2){
            pt1=new STPoint(origin.X,origin.Y);
            pt2=new STPoint(pt1.X+width,pt1.Y+height);
        }
        public bool DigitsOnly{get{return digitsOnly;}set{digitsOnly=value;}}
        public bool IsLangAware{get{return _isLanguageAware;}set{_isLanguageAware=value;}}

        public bool CharsOnly{get{return charsOnly;}set{charsOnly=value;}}

        /////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// フォントサイズを返すアクセサメソッド
        /// </summary>
        public int Size{
            get{return size;}
        }

        /////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// 入力項目の最大値を返す（設定する）ためのアクセサメソッド
        /// </summary>
        public int MaxLength{get{return maxLength;}set{maxLength=value;}}

        /////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// 該当するコンポーネントが指定した判定域の内部にあるならtrueを返す
        /// </summary>
        public override bool Within(STPoint pt1,STPoint pt2){
            // Only the origin is tested, with inclusive bounds, so a component whose origin lies
            // in the region counts as inside even if its body extends past pt2.
            return origin.X>=pt1.X && origin.X<=pt2.X && origin.Y>=pt1.Y && origin.Y<=pt2.Y;
        }
        /////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// コンポーネントの名前を返すアクセサメソッド
        //  名前を設定するアクセサメソッド
        /// </summary>
        public override string ComponentName {get{return name;}set{name=value;}}

        /// <summary>
        /// Returns this same instance instead of a copy, and pt1 is not used.
        /// </summary>
        public override TaxFormComponent Clone(STPointF pt1){return this;}

        public override void Draw(TaxFormDrawContext ctx)
        {
            if(FormLanguage!=TaxFormLanguage.LANG_Both && FormLanguage!=ctx.drawLg) return;            
        }
        protected virtual int PRT_X_OFF{get {return 0;}}
        protected virtual int PRT_Y_OFF{get {return 0;}}
        protected virtual int PDF_X_OFF{get { return 0;}}
        protected virtual int PDF_Y_OFF{get { return 0;}}
        public override void Print(TaxFormDrawContext ctx, int xoff, int yoff){
            if(FormLanguage!=TaxFormLanguage.LANG_Both && FormLanguage!=ctx.drawLg) return;
        }
        public override void PrintToPdf(TaxFormDrawContext ctx, int xoff, int yoff){
            if(FormLanguage!=TaxFormLanguage.LANG_Both && FormLanguage!=ctx.drawLg) return;
        }
        #region Misc. functions
        /// <summary>
        /// Returns true when the last decimal digit of val matches the check digit computed from
        /// the other digits. Working from the right, the digit before the check digit is doubled,
        /// the next one is taken once, and so on. The digits of all products are summed, and the
        /// check digit must equal (10 - sum % 10) % 10. Example: 59 gives 5 × 2 = 10, a digit sum
        /// of 1 and an expected 9, so the result is true. A one-digit val has no products and
        /// passes only when it is 0. A negative val makes Convert.ToInt32 throw FormatException on
        /// the minus sign.
        /// </summary>
        public static bool CheckMod10(int val)
        {
            int i,pos,sum;
            string currVal=System.Convert.ToString(val);
            sum = currVal.Length;
            int[] vals=new int[sum];
            int[] fmls=new int[sum];
            int[] prods=new int[sum];
            for(i = 0; i < sum; i++){
                vals[i]=System.Convert.ToInt32(currVal.Substring(i,1));
            }
            // Calculate sequence of factors starting at
            // the right with an offset of 0 for the last
            //member and 1 for the next final character
            //etc.
            for(i = sum-1,pos = 0; i >=0; i-- )
                fmls[i] = pos++ % 2 + 1;

            // Remove the check digit from calculations
            fmls[sum-1]=0;

            // Calculate products with factors and
            // accumulate result
            for(i = 0; i < sum-1; i++)
                prods[i] = vals[i] * fmls[i];

            // Join the products into one digit string
            string prodStr = String.Empty;
            // Products are joined as text so that a two-digit product such as 10 or 18 adds each
            // of its digits separately in the sum below.
            for(i = 0; i < sum-1; i++)
                prodStr+= System.Convert.ToString(prods[i]);

            // Sum all digit in the product digits
            int[] prodMembers = new int[prodStr.Length];
            for(i=0; i<prodStr.Length; i++)
                prodMembers[i] = System.Convert.ToInt32(prodStr.Substring(i,1));

            int totalSum = 0;
            for(i = 0; i < prodStr.Length; i++)
                totalSum += prodMembers[i];

            // Check the lowest digit of the difference 
            // between the product and the next power of 10.
            return (10-((totalSum%10)!=0?totalSum%10:10))==vals[sum-1];
        }
        /// <summary>
        /// Decides whether character cc may go at position pos of txtIn. The tests imply a year at
        /// positions 0–3 limited to 19xx or 20xx, a month at 5–6 and a day at 8–9, while positions
        /// 4, 7 and those past 9 accept any character. A false return rejects cc; a true return
        /// only means that no rule here excludes it.
        /// </summary>
        internal static bool IsValidDate(string txtIn,int pos,char cc){
            // Past pos 0, text length is not checked before indexing. Pos 1 needs one character,
            // pos 2 needs two, and so on.
            char[] aTxtIn=txtIn.ToCharArray();
            // caretPos stays -1 unless the text already has a character at pos; in that case the
            // month and day rules also look at that character.
            int caretPos=-1;
            if(aTxtIn.Length>pos) caretPos=pos;
            switch(pos){
                // With fewer than two characters, only 1 or 2 may start the year. When a second
                // digit already exists, a 9 there requires 1 and a 0 requires 2, which keeps the
                // century at 19 or 20.
                case 0:if(aTxtIn.Length<2 && cc!='1' && cc!='2') return false;
                    else if(aTxtIn.Length>1 && aTxtIn[1]=='9' && cc!='1') return false;
                    else if(aTxtIn.Length>1 && aTxtIn[1]=='0' && cc!='2') return false;
                    break;
                case 1:if(aTxtIn[0]=='1' && cc!='9') return false;
                    else if(aTxtIn[0]=='2' && cc!='0') return false;
                    break;
                // After 20, the third year digit must be 0, so those years start with 200.
                case 2:if(aTxtIn[1]=='0' && (cc!='0')) return false;
                    break;
                case 3:if(aTxtIn[2]=='0' && cc>'9')return false;
                    break;
                // The month tens digit must be 0 or 1, and a 1 is refused when the character
                // already at position 5 is above 2.
                case 5:if(cc!='1' && cc!='0') return false;
                    if(caretPos>0 && cc=='1' && aTxtIn[caretPos]>'2') return false;
                    break;
                // When the month tens digit is 1, the units digit may be at most 2, so 12 is
                // allowed but 13 is not.
                case 6:if(aTxtIn[5]=='1' && cc>'2') return false;
                    break;
                // The day tens digit is at most 3, and a 3 is refused when the character already
                // at position 8 is above 1.
                case 8:if(cc>'3')return false;
                    if(cc=='3' && caretPos>0 && aTxtIn[caretPos]>'1') return false;
                    break;
                // After a day tens digit of 3, only 0 or 1 may follow.
                case 9:if(aTxtIn[8]=='3' && cc>'1') return false;
                    break;
            }
            return true;
        }
        #endregion

        public override Boolean SupportsTab
        {
            get { return true; }
        }

        protected override STPoint StartPoint
        {
            get { return origin; }
        }
    }
}
