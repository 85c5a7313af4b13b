/*
 * A data-bound text field on a tax form, shown with a CustomTextField that InitComp creates and
 * fills from the engine manager's GetData for this component's table, column and row. FunctionName
 * picks both the parsing flags set in InitComp and the display format used by SetValue. When the
 * user finishes editing, UpdateValues stores the typed text through the base SetValue and then
 * reads it back through SetValue, so the field shows the stored value in its display format. Draw
 * and PrePrint move and resize the field for each pass and paint its background into the graphics
 * context; Draw stays out of print passes. internalChgn and _insideCtrl stop SetValue and
 * UpdateValues from re-entering, and _isEditing keeps engine updates from replacing text while it
 * is being typed.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Runtime.CompilerServices;
using ZenleRex.TaxEngine;
using MonoMac.AppKit;
using MonoMac.Foundation;

namespace ZenleRex.Graphics
{
    /// <summary>
    /// A text field whose alignment rectangle is its frame, so AppKit lays it out with no inset.
    /// </summary>
    public class LocalNSTextField : NSTextField
    {
        public LocalNSTextField(RectangleF rect)
            : base(rect)
        {

        }

        public override System.Drawing.RectangleF GetAlignmentRectForFrame(RectangleF frame)
        {
            return frame;
        }
    }

    public class TaxFormText : TaxFormBaseText
    {
        /// <summary>
        /// Created by InitComp and null before that, which Dispose allows for.
        /// </summary>
        private CustomTextField txtField;
        /// <summary>
        /// True while the field has keyboard focus; SetValue ignores new values meanwhile, so the
        /// user's typing is not replaced.
        /// </summary>
        private bool _isEditing;


        public TaxFormText()
            : base()
        {
            justification = 0;
            this.isItalic = false;
            _isEditing = false;
            isBold = false;
            _valLanguage = 0;
            _isLanguageAware = false;
            internalChgn = false;

        }

        /// <summary>
        /// QC fields use size 9 instead of the shared default. Width is the horizontal distance
        /// between the points, so X 100 and 250 give 150; height equals the font size.
        /// </summary>
        public TaxFormText(STPoint p1, STPoint p2, string name, bool isQC)
        {
            justification = 0;
            this.isItalic = false;
            this.isBold = false;
            _isEditing = false;
            _valLanguage = 0;
            internalChgn = false;
            _isLanguageAware = false;
            origin = p1;

            size = TaxFormBaseText.defaultSize;

            if (isQC)
                size = 9;

            width = Math.Abs(p2.X - p1.X);
            height = size;

            InitComp();
        }


        protected override void InitComp()
        {
            digitsOnly = false;
            _isDouble = false;
            _isDollar = false;
            _insideCtrl = false;
            _isEditing = false;

            // The frame starts five units left of the origin; Draw sets the real frame on each
            // redraw.
            RectangleF ptfToCreate = new RectangleF((float)(origin.X - 5),
                (float)origin.Y,
                (float)width,
                (float)height);

            NSFont hf = NSFontManager.SharedFontManager.FontWithFamily("Arial", NSFontTraitMask.Unbold, 2, (float)TaxFormBaseText.defaultSize);

            txtField = new CustomTextField(ptfToCreate);

            txtField.TextColor = NSColor.Green;
            txtField.DrawsBackground = false;
            txtField.Font = hf;
            txtField.Bordered = false;
            txtField.Alignment = NSTextAlignment.Left;
            // Bit 8 (8, 9) centers the text. Otherwise bit 4 (4, 5) right-aligns, and anything
            // else (2, and 3 when bold) stays left.
            if ((justification & MIDL_JUSTIFIED) == MIDL_JUSTIFIED)
            {
                txtField.Alignment = NSTextAlignment.Center;
            }
            else if ((justification & 4) == 4)
                txtField.Alignment = NSTextAlignment.Right;


            // Focus and edit-end handlers are wired only for editable fields, so read-only fields
            // never call UpdateValues.
            txtField.Editable = IsInput;

            if (txtField.Editable)
            {
                txtField.TextColor = NSColor.Blue;

                txtField.EditingEnded += (sender, e) =>
                {
                    UpdateValues();
                };

                txtField.ProcessGotFocus += () =>
                {
                    _isEditing = true;

                };

                txtField.ProcessLostFocus += () =>
                {
                    _isEditing = false;

                };
            }


            // Without an engine manager the field stays empty and every parse flag stays false.
            // GetData must not return null here, since ToString on it would throw.
            if (CurrentTaxEngineMgr != null)
            {

                object tmpObj = CurrentTaxEngineMgr.GetData(this.TableName, this.ColumnName, this.Row);
                if (this.FunctionName.Equals("Date"))
                {
                    string s = tmpObj.ToString();
                    digitsOnly = true;
                    // Only an eight-character value is shown, split 4/2/2 with slashes: "12345678"
                    // becomes "1234/56/78". Other lengths leave the field empty.
                    if (s.Length == 8)
                    {
                        txtField.StringValue = s.Substring(0, 4) + "/" + s.Substring(4, 2) + "/" + s.Substring(6, 2);
                    }

                }
                else
                {

                    txtField.StringValue = tmpObj.ToString();
                }

                if (this.FunctionName.Equals("NUM"))
                {
                    digitsOnly = true;
                }
                else if (this.FunctionName.Equals("DBL") || this.FunctionName.Equals("CLS"))
                {
                    _isDouble = true;
                    digitsOnly = true;
                }
                else if (this.FunctionName.Equals("DOL"))
                {
                    _isDollar = true;
                    digitsOnly = true;
                }
                else
                {
                    // Date also reaches this branch, so IsNumeric replaces the digitsOnly value
                    // set for it above.
                    digitsOnly = CurrentTaxEngineMgr.IsNumeric(this.TableName, this.ColumnName);
                }
            }
        }

        public override string ToString()
        {
            return "TaxFormText";
        }

        public override void Dispose()
        {
            if (txtField != null)
            {
                txtField.Dispose();
            }
        }

        public override Object WinForm
        {
            get { return txtField; }
        }


        /// <summary>
        /// Setting this doesn't touch an existing field; alignment is applied only when InitComp
        /// runs.
        /// </summary>
        public int Justification
        {
            get
            {
                return justification;
            }
            set
            {
                justification = value;
              
            }
        }

        /// <summary>
        /// Changes the width by one unit per call, with no bounds; the field frame follows on the
        /// next Draw.
        /// </summary>
        public override void PlusWidth()
        {
            width++;
        }

        public override void MinusWidth()
        {
            width--;
        }



        /// <summary>
        /// Grows the font size and field height together and makes the size the default for fields
        /// created afterwards. MinusHeight leaves that default as it is.
        /// </summary>
        public override void PlusHeight()
        {
            size++;
            height++;
            TaxFormBaseText.defaultSize = size;
        }

        public override void MinusHeight()
        {
            size--;
            height--;
        }

        /// <summary>
        /// The float step is truncated toward zero by the int cast: 2.7 moves two units, and any
        /// step under 1 moves nothing.
        /// </summary>
        public override void PlusX(float dlt)
        {
            origin = new STPoint(origin.X + (int)dlt, origin.Y);
        }

        public override void MinusX(float dlt)
        {
            origin = new STPoint(origin.X - (int)dlt, origin.Y);
        }

        public override void PlusY(float dlt)
        {
            origin = new STPoint(origin.X, (origin.Y + (int)dlt));
        }

        public override void MinusY(float dlt)
        {
            origin = new STPoint(origin.X, origin.Y - (int)dlt);
        }

        /// <summary>
        /// InitComp runs last because it reads the copied table, column and row to load the value
        /// and build the clone's own field.
        /// </summary>
        public override TaxFormComponent Clone()
        {

            TaxFormText dup = new TaxFormText();
            dup.isBold = this.isBold;
            dup.isItalic = this.isItalic;
            dup.fontFamilyName = this.fontFamilyName;
            dup.origin = new STPoint(this.origin.X, this.origin.Y);
            dup.width = this.width;
            dup.height = this.height;
            dup.size = this.size;
            dup.TableName = this.TableName;

            dup.ColumnName = this.ColumnName;
            dup.RowId = this.RowId;
            dup.ComponentFieldType = this.ComponentFieldType;
            dup.InitComp();
            return dup;
        }

        public override void Draw(TaxFormDrawContext ctx)
        {
            if (FormLanguage != TaxFormLanguage.Both && FormLanguage != ctx.drawLg)
                return;
            
            TaxFormMacDrawContext mcCtx = (TaxFormMacDrawContext)ctx;

            // Print passes are drawn through PrePrint instead.
            if (mcCtx.IsPrinting)
                return;

            // The frame sits seven units below the field and is 11 units taller than height. With
            // WorldHeight 1000, origin.Y 100, height 10 and scale 1, it spans view Y 883 to 904.
            PointF ptfNew = new PointF(origin.X * ctx.xScale, (mcCtx.WorldHeight - origin.Y - height - 7) * ctx.yScale);
            SizeF ptfSize = new SizeF((float)(width-2) * ctx.xScale, (height+11) * ctx.yScale);
            RectangleF bounds = new RectangleF(ptfNew.X, ptfNew.Y, ptfSize.Width, ptfSize.Height);
            
            txtField.SetFrameOrigin(ptfNew);
            txtField.SetFrameSize(ptfSize);
            


            if (IsInput && !mcCtx.IsPrinting)
            {
                // Font size scales with xScale by a factor of 1.35: size 9 at scale 1 gives 12.15
                // points.
                NSFont hf = NSFontManager.SharedFontManager.FontWithFamily("Arial", NSFontTraitMask.Bold, 2, size * ctx.xScale * 1.35F);
                txtField.Font = hf;
                txtField.TextColor = NSColor.Blue;
                // mcCtx.context is used without a null check, so Draw needs a graphics context.
                mcCtx.context.SetFillColor(TaxFormMacDrawContext._inputColor);

                mcCtx.context.FillRect(bounds);
                
            }
            else
            {
                NSFont hf = NSFontManager.SharedFontManager.FontWithFamily("Arial", NSFontTraitMask.Unbold, 2, size * ctx.xScale * 1.35F);
                txtField.Font = hf;
                if (NSGraphicsContext.CurrentContext.IsDrawingToScreen)
                {
                    txtField.TextColor = TaxFormMacDrawContext.DarkGreen;
                }
                else
                {
                    txtField.TextColor = NSColor.Black;
                }

                mcCtx.context.SetFillColor(TaxComponentWinCollection.WHITE_cl);
                mcCtx.context.FillRect(bounds);
            }


			// Zero values show as empty for double fields, fields with no function name and
			// numeric fields; the inner if belongs to the outer one. This changes only the field's
			// text, not the stored value.
			if (_isDouble|| FunctionName.Length==0 || digitsOnly)
            if (txtField.StringValue.Equals("0") || txtField.StringValue.Equals("0.0"))
                {
                    txtField.StringValue=string.Empty;
                }
            
		}
		
		
		public override void Print(TaxFormDrawContext ctx, int xoff, int yoff)
        {


        }

        #region Print Processing

        /// <summary>
        /// The print counterpart of Draw: one unit taller and at full width, with a 1.4 font
        /// factor, bold taken from PrtBold, and black text on white.
        /// </summary>
        public override void PrePrint(TaxFormDrawContext ctx)
        {
            if (FormLanguage != TaxFormLanguage.Both && FormLanguage != ctx.drawLg)
                return;

            TaxFormMacDrawContext mcCtx = (TaxFormMacDrawContext)ctx;

            PointF ptfNew = new PointF(origin.X * ctx.xScale, (mcCtx.WorldHeight - origin.Y - height - 7) * ctx.yScale);
            SizeF ptfSize = new SizeF((float)width * ctx.xScale, (height + 12) * ctx.yScale);
            RectangleF bounds = new RectangleF(ptfNew.X, ptfNew.Y, ptfSize.Width, ptfSize.Height);

            txtField.SetFrameOrigin(ptfNew);
            txtField.SetFrameSize(ptfSize);
           
            

            NSFont hf = NSFontManager.SharedFontManager.FontWithFamily("Arial", PrtBold ? NSFontTraitMask.Bold : NSFontTraitMask.Unbold, 2, size * ctx.xScale * 1.4F);
            txtField.Font = hf;
            
            txtField.TextColor = NSColor.Black;

            mcCtx.context.SetFillColor(TaxComponentWinCollection.WHITE_cl);
            mcCtx.context.FillRect(bounds);

            if (_isDouble || FunctionName.Length == 0||digitsOnly)
                if (txtField.StringValue.Equals("0") || txtField.StringValue.Equals("0.0"))
                {
                    txtField.StringValue = string.Empty;
                }
            
        }
        #endregion



        public override void PrintToPdf(TaxFormDrawContext ctx, int xoff, int yoff)
        {
        }


        /// <summary>
        /// The family argument isn't stored; Draw and PrePrint always ask for Arial.
        /// </summary>
        public override void SetFont(string fontFamily, bool isBold, bool isItalic)
        {
            this.isBold = isBold;
            this.isItalic = isItalic;
        }

        private void UpdateValues()
        {
            // _insideCtrl stops a nested call while this one is storing and redisplaying the
            // value.
            if (_insideCtrl)
                return;
            _insideCtrl = true;
            
            if (FunctionName.Equals("Date"))
            {
                try
                {
                    // A full "1234/56/78" entry loses its slashes and is stored as "12345678".
                    // Convert.ToInt32 throws when the rest is not a number, and the catch then
                    // skips the store, so the redisplay below shows the old value. Any other
                    // length stores an empty value.
                    if (txtField.StringValue.Length==10)
                    {
                        string nVal = txtField.StringValue;
                        nVal = nVal.Replace("/",string.Empty);
                        int xVal=Convert.ToInt32(nVal);
                        base.SetValue(nVal);
                    }
                    else
                    {
                        base.SetValue(string.Empty);
                    }
                }
                catch (Exception ) { 
                    
                }
                
            }
            else 
            {
                if (_isDouble || _isDollar)
                {
                    try
                    {
						double dbl=0;
						if (!double.TryParse(txtField.StringValue,System.Globalization.NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out dbl ))
						{
							dbl=0;
						}
                        
                    }
                    catch (Exception )
                    {
                        txtField.StringValue = "0.0";
                    }
                }
                else if (digitsOnly)
                {
                    try
                    {
                        long longValue = 0;
						if (!long.TryParse(txtField.StringValue, out longValue))
						{
							longValue=0;
						}
                    }
                    catch (Exception )
                    {

                        if (txtField.StringValue.IndexOf(".") != -1)
                        {
                            txtField.StringValue = txtField.StringValue.Substring(0, txtField.StringValue.IndexOf("."));
                        }
                        else
                        {
                            txtField.StringValue = "0";
                        }
                    }
                }

                
                // The field's text is what gets stored for every function other than Date.
                base.SetValue(txtField.StringValue);
            }

            // Reading the stored value back through SetValue reformats the display, so a DBL entry
            // of 5 shows as 5.00. SetValue does nothing while _isEditing is set.
            SetValue(GetValue());
            
            _insideCtrl = false;
        }

        /// <summary>
        /// Checks that the last decimal digit of val is a valid Luhn-style check digit. Counting
        /// from the right, the digit left of the check digit is doubled, then every second one
        /// after it. The digits of all products are summed, and the check digit must equal (10 -
        /// total % 10) % 10. Example: 59 doubles 5 to 10, whose digit sum is 1, so 9 is expected
        /// and found. A single digit passes only if it is 0, and a negative val throws at
        /// Convert.ToInt32 on the minus sign.
        /// </summary>
        public static bool CheckMod10(int val)
        {
            /* 
             * From NAIS-Payer-Handbook.pdf :
             * The number is strung out from left to right, doubling every second 
                digit from left to right. For each digit that results from doubling, the one's 
                digit is added to the tens digit. 
                This means:
                   0 x 2 = 00
                   1 x 2 = 02
                   2 x 2 = 04
                   3 x 2 = 06
                   4 x 2 = 08
                   5 x 2 = 10 --> 1 + 0 = 1
                   6 x 2 = 12 --> 1 + 2 = 3
                   7 x 2 = 14 --> 1 + 4 = 5
                   8 x 2 = 16 --> 1 + 6 = 7
                   9 x 2 = 18 --> 1 + 8 = 9
            */

            int[] tmpMults, tmpA;
            int j;
            int i, xTmp, total;
            string tmpS, tmp2;
            tmpS = Convert.ToString(val);
            j = tmpS.Length;
            tmpA = new int[j];
            tmpMults = new int[j];
            int[] tmpDigits = new int[j];
            int[] tmpCheckDigits = new int[j];

            for (i = 0; i < j; i++)
            {
                tmpA[i] = Convert.ToInt32(tmpS.Substring(i, (i + 1) - i));
            }
            i = j - 1;
            for (xTmp = 0; i >= 0; xTmp++)
            {
                tmpMults[i] = xTmp % 2 + 1;
                i += -1;
            }
            tmpMults[j - 1] = 0; //last one is the check digit; doesn't get doubled;
            i = 0;
            for (; i < j - 1; i++)
            {
                tmpDigits[i] = tmpA[i] * tmpMults[i];
            }
            tmp2 = string.Empty;
            for (i = 0; i < j - 1; i++)
            {
                // Products are joined as text, so a two-digit product such as 14 adds 1 + 4 to the
                // sum.
                tmp2 += Convert.ToString(tmpDigits[i]);
            }
            int[] digits2 = new int[tmp2.Length];
            for (i = 0; i < tmp2.Length; i++)
            {
                digits2[i] = Convert.ToInt32(tmp2.Substring(i, (i + 1) - i));
            }

            // sum the digits
            total = 0;
            for (i = 0; i < tmp2.Length; i++)
            {
                total += digits2[i];
            }
            // check calculation
            return (10 - ((total) % 10 != 0 ? (total) % 10 : 10)) == tmpA[j - 1];
        }

        public override void SetValue(object val)
        {
            // internalChgn blocks re-entry while the field is being set, and _isEditing keeps
            // engine updates from overwriting what the user is typing.
            if (internalChgn || _isEditing)
                return;

            // A null val throws at its first ToString; the exception is swallowed, the field keeps
            // its text, and finally still clears internalChgn.
            try
            {
                internalChgn = true;
                string tmpNewVal = string.Empty;

                if (FunctionName.Length > 0)
                {
                    switch (FunctionName)
                    {
                        // These cases leave tmpNewVal empty, so the field is cleared after
                        // SetInfo.
                        case "Date1":
                        case "Date2":
                        case "PostalCode":
                        case "MonthDay1":
                        case "MonthDay2":
                        case "ProvTerr":
                            SetInfo(val);
                            break;

                        case "Date":
                            if (val.ToString().Length == 8)
                                tmpNewVal = val.ToString().Substring(0, 4) + "/" + val.ToString().Substring(4, 2) + "/" + val.ToString().Substring(6, 2);
                            else
                                tmpNewVal = string.Empty;
                            break;

                        case "CCODE":
                            // Input fields blank a zero code; other codes are left-padded to three
                            // digits, so 7 shows as 007.
                            if (this.IsInput && (val.ToString().Equals("0") || val.ToString().Equals("0.0")))
                            {
                                tmpNewVal = String.Empty;
                            }
                            else
                            {
                                tmpNewVal = val.ToString();
                                while (tmpNewVal.Length < 3)
                                    tmpNewVal = "0" + tmpNewVal;
                            }
                            break;

                        case "NUM":
                            long tmpL = 0;
                            // Zero and non-integer values show as empty.
                            if (long.TryParse(val.ToString(), out tmpL) && tmpL != 0)
                            {
                                tmpNewVal = val.ToString();
                            }
                            else
                                tmpNewVal = string.Empty;
                            break;

                        case "DOL":
                            goto case "DBL";
                        case "DBL":
                            double tmpD = 0;
                            // AllowDecimalPoint alone accepts no sign or group separator, so "-5"
                            // or "1,000" fails to parse and shows as empty. Values within 0.00001
                            // of zero also show as empty. The #.00 pattern has no leading zero: 5
                            // shows as 5.00 and 0.5 as .50.
                            if (double.TryParse(val.ToString(), System.Globalization.NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out tmpD) && (tmpD > 0.00001 || tmpD < -0.00001))
                            {
                                tmpNewVal = string.Format("{0:#.00}", tmpD);
                            }
                            else
                                tmpNewVal = string.Empty;
                            break;

                        case "CLS":
                            double tmpCLS = 0;
                            // Keeps one decimal place and drops it when it reads ".0": 12.34 shows
                            // as 12.3, and 12.04 first formats to 12.0 and then shows as 12. A
                            // zero or unparsable value leaves the field empty.
                            if (double.TryParse(val.ToString(), System.Globalization.NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out tmpCLS) && tmpCLS != 0)
                            {
                                tmpNewVal = string.Format("{0:#.0}", tmpCLS);
                                if (tmpNewVal.Contains(".0"))
                                    tmpNewVal = Convert.ToString((int)tmpCLS);
                            }
                            break;

                        default:
                            // "Text"
                            if (this.IsInput)
                            {
                                if (val.ToString().Equals("0") || val.ToString().Equals("0.0"))
                                    tmpNewVal = String.Empty;
                                else
                                    tmpNewVal = val.ToString();
                            }
                            else
                            {
                                tmpNewVal = val.ToString();
                            }
                            break;
                    }
                }
                else
                {
                    // Same rule as the default case, for fields with no function name.
                    if (this.IsInput)
                    {
                        if (val.ToString().Equals("0") || val.ToString().Equals("0.0"))
                            tmpNewVal = String.Empty;
                        else
                            tmpNewVal = val.ToString();
                    }
                    else
                    {
                        tmpNewVal = val.ToString();
                    }
                }

                txtField.StringValue = tmpNewVal;
            }
            catch (Exception )
            {

            }
            finally{
                internalChgn = false;
            }
        }

        private void SetInfo(object val)
        {
        }

        /// <summary>
        /// Checks whether character cc may go at position pos of a yyyy/MM/dd entry whose text so
        /// far is txtIn. For the year, a first digit typed into empty text must be 1 or 2, the
        /// second digit must make 19 or 20, and 20 must be followed by 0. The month's first digit
        /// is 0 or 1 and months go to 12 at most; the day's first digit is 3 at most and days go to
        /// 31 at most. Positions 4 and 7, and those from 10 on, take any character. Cases 1, 2, 3,
        /// 6 and 9 read the character before pos, so txtIn must already be at least pos characters
        /// long.
        /// </summary>
        internal static bool IsValidDate(string txtIn, int pos, char cc)
        {
            char[] tmpPrev = txtIn.ToCharArray();
            int posOut = -1;

            // posOut equals pos only when the text already has a character there, that is, when
            // one is being replaced; cases 5 and 8 then also check the digit that follows.
            if (tmpPrev.Length > pos)
                posOut = pos;

            switch (pos)
            {
                case 0:
                    //Check if first digit is a 1 or 2
                    if (tmpPrev.Length == 0 && cc != '1' && cc != '2')
                        return false;
                        
                    if (tmpPrev.Length > 1)
                    {
                        if ((tmpPrev[1] == '9' && cc != '1') || (tmpPrev[1] == '0' && cc != '2'))
                            return false;
                    }
                    break;

                case 1:
                    //Check if second digit is valid for first one
                    if ((tmpPrev[0] == '1' && cc != '9') || (tmpPrev[0] == '2' && cc != '0'))
                    {
                        return false;
                    }
                    break;

                case 2:
                    // Check if there is a 0 before the 2, it is invalid (year 199, 200)
                    if (tmpPrev[1] == '0' && cc != '0')
                    {
                        return false;
                    }
                    break;

                case 3:
                    if (tmpPrev[2] == '0' && cc > '9')
                        return false;
                    break;

                case 5:
                    if (cc != '1' && cc != '0')
                        return false;
                    if (posOut > 0 && cc == '1' && tmpPrev.Length > 6 && tmpPrev[6] > '2')
                        return false;

                    break;

                case 6: // xxxx/1x
                    if (tmpPrev[5] == '1' && cc > '2')
                        return false;
                    break;

                case 8:
                    if (cc > '3')
                        return false;

                    if (cc == '3' && posOut > 0 && tmpPrev.Length > 9 && tmpPrev[9] > '1')
                        return false;

                    break;

                case 9:
                    if (tmpPrev[8] == '3' && cc > '1')
                        return false;
                    break;

                default:
                    break;
            }
            return true;
        }


        public override bool SupportsTab
        {
            get { return true; }
        }


        protected override STPoint StartPoint
        {
            get { return origin; }
        }
    }
}
