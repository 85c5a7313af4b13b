/*
 * Draws a row of single-character boxes and, for input fields, lets the user edit them through one
 * overlaid CustomTextField. When the field gains focus, the joined cell text is copied into it.
 * When it loses focus or the edit ends, the typed text is trimmed, then truncated or left-padded
 * to the cell count. It is then split back into the cells and passed to base.SetValue, and the
 * field is emptied so only the drawn cells show. Draw records the context's scale, fills and
 * outlines the cells, draws the characters one per box using kerning, and moves the text field
 * over them.
 */
using System;
using System.Drawing;
using MonoMac.AppKit;
using MonoMac.Foundation;
using ZenleRex.TaxEngine;

namespace ZenleRex.Graphics
{
    public class TaxFormCells : TaxFormBaseCells
    {
        private CustomTextField txtField;

        public TaxFormCells()
        {
        }
        public override void Dispose()
        {
        }
        /// <summary>
        /// Copies the layout and binding settings, but InitFields then resets every cell to a
        /// blank, so cell contents are not copied; an input clone also gets its own text field.
        /// </summary>
        public override TaxFormComponent Clone()
        {
            TaxFormCells cloned = new TaxFormCells();
            cloned._fixedCellsOpt = _fixedCellsOpt;
            cloned._borderDrawOpt = _borderDrawOpt;
            cloned.cellNumber = cellNumber;
            cloned.origin = new STPoint(origin.X, origin.Y);
            cloned.width = width;
            cloned.height = height;
            cloned.TableName = TableName;
            cloned.ColumnName = ColumnName;
            cloned.ComponentFieldType = ComponentFieldType;
            cloned.size = new STSize(size.Width, size.Height);
            cloned.FunctionName = FunctionName;
            cloned.InitFields();

            return cloned;
        }

        protected override void InitFields()
        {
            bool isEnglish = !TaxEngineNLS.IsFrensh;
			// Each cell starts out holding a single space, so the cells show blank until a value
			// is set. Every entry has one character.
			fields = new String[cellNumber];
			for (int i = 0; i < cellNumber; i++) {
				fields[i] = " ";
			}

            // Both scales stay at 1 until Draw stores the context's values.
            xScale = yScale = 1;

            if (IsInput)
            {
                // The edit field starts 5 units left of the origin; Draw later sets its frame from
                // the scaled position.
                RectangleF frame = new RectangleF(origin.X - 5, origin.Y, size.Width, size.Height);
                txtField = new CustomTextField(frame);
                txtField.TextColor = NSColor.Black;
                txtField.DrawsBackground = false;
                txtField.Bordered = false;
                txtField.Alignment = NSTextAlignment.Center;
                txtField.ToolTip = isEnglish ? "This is a input field.\nClick to change the value." : "C'est un champ de saisie.\nCliquez pour modifier.";
                txtField.ProcessLostFocus += new CustomTextField.LostFocus(OnLostFocus);
                txtField.ProcessGotFocus += new CustomTextField.LostFocus(OnGotFocus);
                txtField.EditingEnded += new EventHandler(OnEditingEnded);
            }
        }

        /// <summary>
        /// After the value is saved, Tag -1 marks the field as not being edited and its text is
        /// emptied, so only the drawn cells show the value. NeedsDisplay asks the parent view to
        /// redraw.
        /// </summary>
        private void OnLostFocus()
        {
            UpdateValue();
            txtField.Tag = -1;
            txtField.StringValue = String.Empty;
            txtField.Superview.NeedsDisplay = true;
        }

        /// <summary>
        /// Tag 1 marks an edit in progress, which lets UpdateValue accept the next commit.
        /// </summary>
        private void OnGotFocus()
        {
            txtField.Tag = 1;
            string text = String.Empty;
            for (int i = 0; i < cellNumber; i++)
            {
                text += fields[i];
            }
            txtField.StringValue = text;
        }

        /// <summary>
        /// Ending an edit commits the same way as losing focus; the Tag check stops a second commit
        /// from reading the now-empty field.
        /// </summary>
        private void OnEditingEnded(object sender, EventArgs e)
        {
            OnLostFocus();
        }

        private void UpdateValue()
        {
            // Without this guard, a second commit would read the emptied field, pad it to spaces
            // and blank every cell.
            if (txtField.Tag == -1) return;

            // With 4 cells, "12" becomes "  12" and "123456" becomes "1234", so each cell receives
            // exactly one character.
            string newVal = txtField.StringValue.Trim();
            if (newVal.Length > cellNumber)
                newVal = newVal.Substring(0, cellNumber);
            else if (newVal.Length < cellNumber)
                newVal = newVal.PadLeft(cellNumber, ' ');

            for (int i = 0; i < cellNumber; i++)
            {
                fields[i] = newVal.Substring(i, 1);
            }
            base.SetValue(newVal);
        }

        public override object WinForm
        {
            get
            {
                if (IsInput) return txtField;
                return null;
            }
        }

        /// <summary>
        /// Strokes one path of cell outlines starting at orig, the cells' lower-left corner in view
        /// coordinates. Each set bit of _borderDrawOpt suppresses one outer side, and inner
        /// dividers rise only two thirds of the cell height. Example: width 100, 4 cells, x_off 4
        /// and scale 1 give (100 − 5 × 4) / 4 = 20, a pitch of 24 and a dOff of 2. cellNumber must
        /// be above 0 for the division.
        /// </summary>
        protected virtual void DrawLines(TaxFormMacDrawContext drwCtx, PointF orig, bool forprint)
        {
            int cCellHeight = (int)(height * yScale);
            int cCellWidth = (width - (cellNumber + 1) * x_off) / cellNumber;
            int cellWidth = (int)((cCellWidth + x_off) * xScale);
            int dOff = (int)((x_off * xScale) / 2);

            drwCtx.context.BeginPath();
            drwCtx.context.SetLineWidth(1f);
            drwCtx.context.SetStrokeColor(TaxComponentWinCollection.BLACK_cl);

            if ((_borderDrawOpt & BORDER_OPT_BASE) == 0)
                drwCtx.context.AddLines(new PointF[]{
                 new PointF(orig.X + dOff , orig.Y),
                 new PointF(orig.X + cellNumber * cellWidth + dOff -(forprint?2:0), orig.Y) });

            if ((_borderDrawOpt & BORDER_OPT_LEFT) == 0)
                drwCtx.context.AddLines(new PointF[]{
                 new PointF(orig.X + dOff , orig.Y + cCellHeight),
                 new PointF(orig.X + dOff , orig.Y) });

            // When printing, the right end is drawn 2 units further left.
            float x = orig.X + cellNumber * cellWidth + dOff - (forprint ? 2 : 0);
            if ((_borderDrawOpt & BORDER_OPT_RIGHT) == 0)
            {
                drwCtx.context.AddLines(new PointF[]{
                 new PointF(x , orig.Y + cCellHeight),
                 new PointF(x , orig.Y) });
            }

            for (int i = 1; i < cellNumber; i++)
            {
                drwCtx.context.AddLines(new PointF[]{
                 new PointF(orig.X + i * cellWidth + dOff, orig.Y + cCellHeight*2/3),
                 new PointF(orig.X + i * cellWidth + dOff, orig.Y) });
            }

            drwCtx.context.StrokePath();
        }
        /// <summary>
        /// The font size comes from the cell height and the current yScale. The same font is given
        /// to the text field so that edited text matches the drawn text.
        /// </summary>
        private void AddTextAttributes(TaxFormMacDrawContext drwCtx, NSMutableAttributedString attrs, NSRange range)
        {
            NSFontTraitMask fStyle = NSFontTraitMask.Unbold;

            float scalingFactor = 1.4f;
            NSFont txtFont = NSFontManager.SharedFontManager.FontWithFamily("Arial", fStyle, 2, size.Height / 2 * yScale * scalingFactor);
            if (txtField != null)
            {
                txtField.Font = txtFont;
            }

            NSMutableParagraphStyle paraStyle = new NSMutableParagraphStyle();
            paraStyle.SetParagraphStyle(NSParagraphStyle.DefaultParagraphStyle);
            paraStyle.Alignment = NSTextAlignment.Natural;

            attrs.AddAttribute(NSAttributedString.FontAttributeName, txtFont, range);
            // Text is black when printing, blue for input cells on screen and dark green for other
            // cells.
            if (drwCtx.IsPrinting)
            {
                attrs.AddAttribute(NSAttributedString.ForegroundColorAttributeName, NSColor.Black, range);
            }
            else if (IsInput)
            {
                attrs.AddAttribute(NSAttributedString.ForegroundColorAttributeName, NSColor.Blue, range);
            }
            else
            {
                attrs.AddAttribute(NSAttributedString.ForegroundColorAttributeName, TaxFormMacDrawContext.DarkGreen, range);
            }
            attrs.AddAttribute(NSAttributedString.ParagraphStyleAttributeName, paraStyle, range);

            // Kerning spaces the characters to about one per cell: a width of 80 at scale 1 with 4
            // cells gives 11.4 units.
            float letterSpacing = size.Width * xScale * 0.57f / cellNumber;
            attrs.AddAttribute(NSAttributedString.KernAttributeName, new NSNumber(letterSpacing), range);
        }
        public override void Draw(TaxFormDrawContext ctx)
        {
            if (FormLanguage != TaxFormLanguage.LANG_Both && FormLanguage != ctx.drawLg)
            {
                return;
            }

            // Any exception in this block ends the drawing of this component without being
            // reported.
            try
            {
                TaxFormMacDrawContext macCtx=(TaxFormMacDrawContext)ctx;
                xScale = macCtx.xScale;
                yScale = macCtx.yScale;
                // Converts to Cocoa's upward y by measuring the lower edge from the top of the
                // world height.
                PointF coord = new PointF(origin.X * ctx.xScale, (macCtx.WorldHeight - origin.Y - size.Height) * ctx.yScale);
                RectangleF cellRectangle = new RectangleF(coord.X, coord.Y, size.Width * ctx.xScale, size.Height * ctx.yScale);

                // Backgrounds are filled only on screen, using the input colour for editable cells
                // and white for the others.
                if (IsInput && !macCtx.IsPrinting)
                {
                    macCtx.context.SetFillColor(TaxFormMacDrawContext._inputColor);
                }
                else if (!macCtx.IsPrinting)
                {
                    macCtx.context.SetFillColor(TaxComponentWinCollection.WHITE_cl);
                }
                if (!macCtx.IsPrinting)
                {
                    macCtx.context.FillRect(cellRectangle);
                }
                DrawLines(macCtx, coord, macCtx.IsPrinting);

                string text = String.Empty;
                for (int i = 0; i < cellNumber; i++)
                {
                    text += fields[i];
                }
                NSMutableAttributedString attrText = new NSMutableAttributedString(text);
                // The range covers cellNumber characters, which matches the text length because
                // each cell holds exactly one character.
                NSRange range = new NSRange(0, cellNumber);
                AddTextAttributes(macCtx, attrText, range);

                // The text starts three tenths of a cell width in from the left edge.
                float xOffset = size.Width * 0.3f / cellNumber;
                attrText.DrawString(new PointF((origin.X + xOffset) * ctx.xScale, (macCtx.WorldHeight - origin.Y - size.Height * 1.05f) * ctx.yScale));

                // On screen, the edit field is moved over the drawn cells and made 3 units shorter
                // than the box.
                if (IsInput && !macCtx.IsPrinting)
                {
                    txtField.SetFrameOrigin(coord);
                    txtField.SetFrameSize(new SizeF(cellRectangle.Width, (size.Height - 3) * ctx.yScale));
                }
                attrText.Dispose();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Draw checks the language again; printing reuses the same drawing, with the context's
        /// printing flag changing the colours and fills.
        /// </summary>
        public override void Print(TaxFormDrawContext ctx, int xoff, int yoff)
        {
            if (FormLanguage != TaxFormLanguage.LANG_Both && FormLanguage != ctx.drawLg)
            {
                return;
            }
            Draw(ctx);
        }
        /// <summary>
        /// Nothing is drawn for PDF output.
        /// </summary>
        public override void PrintToPdf(TaxFormDrawContext ctx, int xoff, int yoff)
        {
        }
        /// <summary>
        /// Date, SIN and NUM cells accept only characters that IsNumber accepts; every other
        /// function name accepts any character.
        /// </summary>
        protected bool ValiCellCell(char entry)
        {
            switch (FunctionName)
            {
                case "Date": { if (!IsNumber(entry)) return false; } break;
                case "SIN": { if (!IsNumber(entry)) return false; } break;
                case "NUM": { if (!IsNumber(entry)) return false; } break;
                default: break;
            }
            return true;
        }
    }
}
