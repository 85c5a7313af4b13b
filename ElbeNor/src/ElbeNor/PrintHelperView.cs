/*
 * Prints a tax return through AppKit's print system by acting as the view an NSPrintOperation
 * prints. Print resolves an ordered list of form-page entries (tmpPrintList) with a parallel row
 * array (tmpRows), then runs the operation over this view. AppKit asks KnowsPageRange for the page
 * count, then for each page calls RectForPage, which maps the page number to a list index, builds
 * a TaxFormPage for that entry in SetCurrentPage and adds it as a subview, and then DrawRect,
 * which prints that form and overlays per-page text and PDF-417 barcodes through
 * AddPageRequiredText. Entries are either form file paths or "$CND_n" markers that index
 * _condensedForms, a list built from the tax data. Static flags on TaxFormPage, TaxFormProcessor
 * and TaxFormComponent are process-wide and are set and cleared around these calls, and for a
 * Québec return Print runs a second, provincial-only pass.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Specialized;
using MonoMac.Foundation;
using MonoMac.AppKit;
using ZenleRex;
using ZenleRex.TaxEngine;
using ZenleRex.Forms;
using MonoMac.CoreGraphics;
using ZenleRex.Graphics;

namespace ElbeNor
{
    /// <summary>
    /// The Register attribute exposes this class to the Objective-C runtime under the name
    /// PrintHelperView, so AppKit can create and call it as a native NSView subclass.
    /// </summary>
    [MonoMac.Foundation.Register("PrintHelperView")]
    public class PrintHelperView : NSView
    {
        /// <summary>
        /// Created by Print from this view and read by DrawRect for the print info, so DrawRect
        /// relies on Print having run first.
        /// </summary>
        private MonoMac.AppKit.NSPrintOperation MyPrinter;
        /// <summary>
        /// The page currently printed; SetCurrentPage replaces it for each page and RectForPage
        /// detaches the previous one from this view first.
        /// </summary>
        private TaxFormPage _currentForm;

        /// <summary>
        /// Native-handle constructor used when the view is created from the Objective-C side; it
        /// sizes the frame to the fixed HardWidth by HardHeight page area.
        /// </summary>
        public PrintHelperView(IntPtr handle) : base(handle)
        {
            this.SetFrameSize(new SizeF(PrintHelperView.HardWidth, PrintHelperView.HardHeight));
        }

        /// <summary>
        /// Read on every access, so it always refers to whatever engine the application holds as
        /// current at that moment.
        /// </summary>
        private TaxEngineManager taxEngine
        {
            get { return TaxApplication.CurrentEngineManager; }
        }

        /// <summary>
        /// Valid only once SetCurrentPage has built _currentForm; the cast fails if that form's
        /// print context is not a Mac draw context.
        /// </summary>
        private TaxFormMacDrawContext _currentDrwCtxt
        {
            get { return (TaxFormMacDrawContext)this._currentForm._printCtxt; }
        }

        public override void DrawRect(System.Drawing.RectangleF dirtyRect)
        {
            // If we are trying to draw to the screen just return -- we do not want to 
            // print to the screen and only print during the Print stage.
            // Basically we do not want to print to the screen!

            if (NSGraphicsContext.CurrentContext.IsDrawingToScreen)
            {
                // AppKit also calls DrawRect for on-screen display, so the check keeps form output
                // limited to the print pass.
                return;
            }
            try
            {
                float bottomMargin = MyPrinter.PrintInfo.BottomMargin;
                float leftMargin = MyPrinter.PrintInfo.LeftMargin;
                float rightMargin = MyPrinter.PrintInfo.RightMargin;
                float topMargin = MyPrinter.PrintInfo.TopMargin;
                
                float heightRatio = MyPrinter.PrintInfo.PaperSize.Width/850f;
                float widthRatio = MyPrinter.PrintInfo.PaperSize.Height/1100f;

                // The form draws itself first, and the overlay text and barcodes from
                // AddPageRequiredText are drawn afterwards on top of it in the same print context.
                _currentForm.Print();
                AddPageRequiredText();
            }
            catch (Exception)
            {
                // A failing page is left as drawn so far, and the print run continues with the
                // next page.
                return;
            }
            finally
            {
                // "set it not set"
                TaxFormComponent.IsT1KFS = false;
            }
        }

        #region properties


        /// <summary>
        /// The print options below are set by the caller before Print and steer list building in
        /// ResolveFormList and the overlays chosen in AddPageRequiredText.
        /// </summary>
        public bool PartialReturn {get;set;}
        public bool PrintProvOnly {get;set;}
        public bool ForRecords {get;set;}
        public bool Print2DBar {get;set;}
        public bool NetfileExclYes { get; set; }
        public TaxProcessor taxProcessor {get;set;}
        public ZenleRexForms federalForms {get;set;}
        public StudioTaxProvForms provincialForms {get;set;}
        /// <summary>
        /// The federal form printed alone (its pages only), or null for the return.
        /// </summary>
        public string OnlyForm {get;set;}
        #endregion

        /// <summary>
        /// Non-null only after a list build that produced condensed pages; "$CND_n" entries in
        /// tmpPrintList hold their index n into this list, and AddPageRequiredText and isCondenced
        /// test it for null.
        /// </summary>
        private ArrayList _condensedForms;
        private bool isCondenced
        {
            get { return _condensedForms != null; }
        }
        /// <summary>
        /// true if En, false if fr
        /// </summary>
        private bool isEn
        {
            get { return TaxApplication.taxFormLanguage == TaxFormLanguage.en;}
        }

        /// <summary>
        /// Draws the barcode onto the first page: the data is generated with engine notifications
        /// off and between ProcessNetfileOnlyLines and PostProcessNetfile, then painted as one
        /// PDF-417 symbol or as two linked macro segments, depending on its length.
        /// </summary>
        public void Add2DBarCode()
        {
            taxEngine.DisableNotification = true;
            taxProcessor.ProcessNetfileOnlyLines();
            String barCodeData = taxProcessor.GenBarCodeData();
            taxProcessor.PostProcessNetfile();
            taxEngine.DisableNotification = false;

            const int L1x = 668;
            const int MAXROW1 = 60;
            const int MAXROW2 = 750;

            // The wrapper paints onto the print context of the current page, so this call has to
            // follow SetCurrentPage for that page.
            BarCodeGraphicWrapper gs = new BarCodeGraphicWrapper(_currentDrwCtxt);
            // Under 668 characters the data fits one symbol; from 668 up to 1335 it is split into
            // two macro segments; at 1336 or more neither branch runs and no barcode is drawn. A
            // 700-character payload, for example, takes the two-segment path.
            if (barCodeData.Length < L1x)
            {
                // One PDF-417
                BarCode.RPDF417 pbc = new BarCode.RPDF417();

                // --------------------
                // Configure
                // --------------------
                pbc.PDFECLevel = 4;
                pbc.PDFRows = 50;
                pbc.PDFMaxRows = 90;
                pbc.PDFMode = BarCode.RPDF417.tCompaction.Auto;
                pbc.PDFColumns = 10;
                pbc.PDFBarHeight = 2;
                pbc.PDFBarWidth = 1;
                pbc.PDFTopMargin = 566;
                pbc.PDFLeftMargin = 334;

                pbc.PDFCode = barCodeData;

                gs.StartPath();
                pbc.paintBarCode(gs, true);
                gs.EndPath();

                // Both flags are set together: _printed2DOnJaket later allows AddSFD2DBarCode on
                // the next page, and _needsTouchUp marks the current page as touched up.
                _printed2DOnJaket = _needsTouchUp = true;
            }
            else if (barCodeData.Length < (L1x*2))
            {
                // Two PDF-417
                BarCode.RPDF417 pbc = new BarCode.RPDF417();

                // --------------------
                // Configure
                // --------------------
                pbc.PDFCode = barCodeData;
                pbc.PDFECLevel = 4;
                pbc.PDFMode = BarCode.RPDF417.tCompaction.Auto;
                pbc.PDFColumns = 10;
                pbc.PDFBarHeight = 2;
                pbc.PDFBarWidth = 1;
                // The macro settings link the two segments into one logical barcode; resetMacroPDF
                // and prepareMacroPDF have to run after the code and segment count are set and
                // before any segment is painted.
                pbc.PDFMacroFileId = new int[] { 1, 2, 3 };
                pbc.PDFMacroSegmentCount = 2;
                pbc.PDFRows = 40;
                pbc.PDFMaxRows = MAXROW1;

                pbc.resetMacroPDF();
                pbc.prepareMacroPDF();

                gs.StartPath();
                // Segment 0 is painted at left margin 334 and segment 1 at left margin 54 with the
                // same top margin, so the two symbols sit side by side; the first paint passes
                // true and the second false.
                pbc.PDFMacroSegment = 0;
                pbc.PDFTopMargin = 566;
                pbc.PDFLeftMargin = 334;
                pbc.paintBarCode(gs, true);
                if (pbc.PDFMacroSegmentCount == 2)
                {
                    pbc.PDFMacroSegment = 1;
                    pbc.PDFTopMargin = 566;
                    pbc.PDFLeftMargin = 54;
                    pbc.paintBarCode(gs, false);
                    gs.EndPath();
                }
                _printed2DOnJaket = _needsTouchUp = true;
            }
        }

        /// <summary>
        /// Draws one or two barcodes for the SFD data on the page after the first: nothing is drawn
        /// when the processor reports zero barcodes or the engine reports a bankruptcy.
        /// </summary>
        public void AddSFD2DBarCode()
        {
            int barcodeCount = taxProcessor.SFDBarCodeCount;
            if (barcodeCount == 0) return;
            if (taxEngine.IsBankrupt == true) return;

            taxEngine.DisableNotification = true;
            taxProcessor.ProcessNetfileOnlyLines();
            string BarCodeDataS1 = string.Empty;
            bool twoBarCode = true;

            // The true-flavoured data is always generated and goes into the symbol at left margin
            // 334; the false-flavoured data is generated only when two barcodes are wanted and
            // goes into the symbol at left margin 54.
            string BarCodeDataS2 = taxProcessor.GenBarCodeDataForSFD(true);
            // Any payload over 800 characters clears twoBarCode, which then suppresses both
            // symbols, not just the long one.
            if (BarCodeDataS2.Length > 800)
            {
                twoBarCode = false;
            }
            if (barcodeCount == 2)
            {
                BarCodeDataS1 = taxProcessor.GenBarCodeDataForSFD(false);
                if (BarCodeDataS1.Length > 800)
                {
                    twoBarCode = false;
                }
            }
            // Generation is bracketed the same way as in Add2DBarCode, and notifications are
            // turned back on before any painting starts.
            taxProcessor.PostProcessNetfile();
            taxEngine.DisableNotification = false;
            if (twoBarCode)
            {
                BarCode.RPDF417 pbc = new BarCode.RPDF417();
                pbc.PDFRows = 50;
                pbc.PDFMaxRows = 90;
                pbc.PDFCode = BarCodeDataS2;
                pbc.PDFECLevel = 4;
                pbc.PDFMode = BarCode.RPDF417.tCompaction.Auto;
                pbc.PDFColumns = 10;
                pbc.PDFBarHeight = 2;
                pbc.PDFBarWidth = 1;
                pbc.PDFTopMargin = 566;
                pbc.PDFLeftMargin = 334;

                BarCodeGraphicWrapper gs = new BarCodeGraphicWrapper(_currentDrwCtxt);
                gs.StartPath();
                pbc.paintBarCode(gs, true);
                gs.EndPath();
            }
            // The second symbol needs both a count of two and both payloads within the
            // 800-character limit.
            if (barcodeCount == 2 && twoBarCode)
            {
                BarCode.RPDF417 pbc = new BarCode.RPDF417();
                pbc.PDFRows = 50;
                pbc.PDFMaxRows = 90;
                pbc.PDFCode = BarCodeDataS1;
                pbc.PDFECLevel = 4;
                pbc.PDFMode = BarCode.RPDF417.tCompaction.Auto;
                pbc.PDFColumns = 10;
                pbc.PDFBarHeight = 2;
                pbc.PDFBarWidth = 1;
                pbc.PDFTopMargin = 566;
                pbc.PDFLeftMargin = 54;

                BarCodeGraphicWrapper gs = new BarCodeGraphicWrapper(_currentDrwCtxt);
                gs.StartPath();
                pbc.paintBarCode(gs, false);
                gs.EndPath();
            }
        }
        /// <summary>
        /// Applies a 9-point Arial face of weight 2, black colour and natural alignment to the
        /// given range of the string; DrawString applies it to the whole text.
        /// </summary>
        internal void AddTextAttributes(NSMutableAttributedString attrs, NSRange range)
        {
            NSFont font = NSFontManager.SharedFontManager.FontWithFamily("Arial", NSFontTraitMask.Unbold, 2, 9);
            NSMutableParagraphStyle para = new NSMutableParagraphStyle();
            para.SetParagraphStyle(NSParagraphStyle.DefaultParagraphStyle);
            para.Alignment = NSTextAlignment.Natural;

            attrs.AddAttribute(NSAttributedString.FontAttributeName, font, range);
            attrs.AddAttribute(NSAttributedString.ForegroundColorAttributeName, NSColor.Black, range);
            attrs.AddAttribute(NSAttributedString.ParagraphStyleAttributeName, para, range);
        }

        /// <summary>
        /// Builds an attributed string for the whole text, draws it at pos in the current graphics
        /// context (the print page during DrawRect) and disposes of the native string straight
        /// after.
        /// </summary>
        private void DrawString(string header, float size, PointF pos)
        {
            NSMutableAttributedString msg = new NSMutableAttributedString(header);
            NSRange range = new NSRange(0, header.Length);
            AddTextAttributes(msg, range);

            msg.DrawString(pos);
            msg.Dispose();
        }

        private void DrawString(string msg, float size, PointF pt1, bool isBold)
        {
        }

        /// <summary>
        /// Builds the localized "Page x of y" text; the total y is 4 for names containing any of
        /// the three listed form codes and otherwise is counted from the resolved print list.
        /// </summary>
        private string pageNumber(int page, string fName)
        {
            int tmpnPage = 0;
            if (fName.IndexOf("t2032") != -1 ||
                    fName.IndexOf("t2121") != -1 ||
                    fName.IndexOf("t2124") != -1)
            {
                tmpnPage = 4;
            }
            else
            {
                foreach (String s in tmpPrintList)
                {
                    // The name with its last six characters cut off is matched against every list
                    // entry. For example "ABCDp1.frm" is cut to "ABCD", and the count is every
                    // entry containing "ABCD". A name shorter than six characters throws here,
                    // which AddPageRequiredText catches.
                    if (s.IndexOf(fName.Substring(0, fName.Length - 6)) != -1)
                    {
                        ++tmpnPage;
                    }
                }
            }
            if (TaxApplication.taxFormLanguage == TaxFormLanguage.en)
            {
                return String.Format("Page {0} of {1}", page, tmpnPage);
            }
            else
            {
                return String.Format("Page {0} de {1}", page, tmpnPage);
            }
        }

        /// <summary>
        /// Builds _currentForm for the list entry at tmpPrintNextIdx and returns true when that
        /// entry is a condensed page; RectForPage uses the result to wrap the form's Reload.
        /// </summary>
        bool SetCurrentPage()
        {
            try
            {
                // Check if it is a condensed form.. create and display.
                {
                    // Barcode pages need no NETFILE exclusion, the 2D option on, a processor able
                    // to generate barcodes and a full (not provincial-only) print.
                    bool b = (!NetfileExclYes && Print2DBar && taxProcessor.canGenBarCode() && !PrintProvOnly);
                    // Only the first five list entries can be touched up, and only when barcodes
                    // apply.
                    _needsTouchUp = (tmpPrintNextIdx < 5 && b);
                    String s = tmpPrintList[tmpPrintNextIdx];
                    bool isCond = false;
                    // A "$CND_n" entry is built from the in-memory collection at index n, with
                    // TaxFormComponent.IsT1KFS set for it; DrawRect clears that flag again after
                    // drawing.
                    if (s.StartsWith("$CND_"))
                    {
                        isCond = true;
                        TaxFormComponent.IsT1KFS = true;
                        int idx = Convert.ToInt32(s.Substring(5));
                        _currentForm = new TaxFormPage(
                            taxEngine,
                            tmpRows[tmpPrintNextIdx],
                            (int)HardWidth,
                            (int)HardHeight,
                            0,
                            (_condensedForms[idx] as TaxComponentWinCollection), true);
                    }
                    else
                    {
                        TaxFormComponent.IsT1KFS = false;
                        // Other entries are form files under the install directory's Support/Forms
                        // folder, with backslashes turned into forward slashes for the Mac path.
                        _currentForm = new TaxFormPage(
                            taxEngine,
                            tmpRows[tmpPrintNextIdx],
                            (int)HardWidth,
                            (int)HardHeight,
                            0,
                            ApplicationStorage.InstallDir + "Support/Forms/" + s.Replace("\\", "/"), true);
                    }
                    if (_needsTouchUp == true)
                    {
                        provincialForms.TouchUpPage(s, _currentForm, !ForRecords);
                    }
                    // PrePrint runs after any touch-up, so the touched-up page is what gets
                    // prepared for printing.
                    _currentForm.PrePrint();
                    return isCond;
                }
            }
            catch (System.Exception re)
            {
                // On any failure the error is reported, false is returned and _currentForm is not
                // replaced by this call.
                taxEngine.ReportError1(TaxEngineSeverity.Error, MSGID.MSGID_FAIL_OPEN_FORM_FILE, re.Message);
            }

            return false;
        }

        /// <summary>
        /// Parallel to tmpPrintList: entry i has its row in tmpRows[i], with -1 used for fixed
        /// jacket pages and condensed pages.
        /// </summary>
        int[] tmpRows;
        StringCollection tmpPrintList;
        /// <summary>
        /// Zero-based index of the page being printed, set from the page number by RectForPage and
        /// shifted in some cases by AddPageRequiredText before it looks up the entry text.
        /// </summary>
        int tmpPrintNextIdx;
        bool _needsTouchUp = false;
        bool _printed2DOnJaket = false;
        /// <summary>
        /// Draws per-page overlays after the form itself: the jacket barcode on page index 0, the
        /// SFD barcodes on index 1, name and SIN or NETFILE confirmation lines, the approval text,
        /// page numbers and the discounter line.
        /// </summary>
        public void AddPageRequiredText()
        {
            try
            {
                bool print2DMatrix = (!NetfileExclYes && Print2DBar && this.taxProcessor.canGenBarCode() && !PrintProvOnly);
                // _printed2DOnJaket is cleared before the attempt, so it is true afterwards only
                // when Add2DBarCode actually painted a symbol.
                if (tmpPrintNextIdx == 0 && print2DMatrix == true)
                {
                    _printed2DOnJaket = false;
                    Add2DBarCode();
                }

                // For a full, non-condensed return the index used for the overlay text is shifted:
                // with touch-up on, index 3 reads entry 4; without it, index 1 reads entry 3.
                if (!this.PartialReturn && !this.PrintProvOnly)
                {
                    if (_condensedForms == null)
                    {
                        if (_needsTouchUp == true)
                        {
                            if (tmpPrintNextIdx == 3)
                            {
                                tmpPrintNextIdx = 4;
                            }
                        }
                        else
                        {
                            if (tmpPrintNextIdx == 1)
                            {
                                tmpPrintNextIdx = 3;
                            }
                        }
                    }
                }

                String s = this.tmpPrintList[tmpPrintNextIdx];
                // The SFD barcodes go only on index 1 and only after the jacket barcode was
                // painted on index 0.
                if (_printed2DOnJaket && this.PrintProvOnly == false && tmpPrintNextIdx == 1 && taxProcessor.canGenBarCode() && Print2DBar)
                {
                    AddSFD2DBarCode();
                }

                float lineOffset = 11.0f;
                float bottom = PrintHelperView.HardBottom;
                PointF pt1;
                if (s.IndexOf("T1GenP1") != -1)
                {
                    if (ForRecords)
                    {
                        // Records copies of the first page show the NETFILE confirmation and
                        // transmission time only when the confirmation value is longer than four
                        // characters.
                        string value = taxEngine.GetString("UserInfo", "Confirmation");
                        string value2 = taxEngine.GetString("UserInfo", "FileTmDt");
                        if (value.Length > 4)
                        {
                            string text = string.Empty;
                            if (TaxApplication.taxFormLanguage == TaxFormLanguage.fr)
                            {
                                text += string.Format("Statut de transmission: Confirmation:{0} et date:{1}", value, value2);
                            }
                            else
                            {
                                text += string.Format("Netfile transmission: Confirmation#:{0} and date:{1}", value, value2);
                            }

                            // Drawn 15 points above HardBottom, which places it at y 745.
                            DrawString(text, 9f, new PointF(25f, bottom - 15f));
                        }
                    }
                }
                else
                {
                    pt1 = new PointF(30f, bottom - 10f);
                    string text2 = string.Empty;
                    try
                    {
                        // A missing or unreadable initial is ignored; a present one is joined with
                        // a leading space so it sits between the two names.
                        if (taxEngine.GetData("UserInfo", "Initial").ToString().Length != 0)
                        {
                            text2 = ' ' + taxEngine.GetData("UserInfo", "Initial").ToString();
                        }
                    }
                    catch (Exception)
                    {
                    }
                    string text3 = (!isEn) ? "Nom: " : "Name: ";
                    // Provincial-only pages put the last name first and move the line to the top,
                    // starting at y 11.
                    if (PrintProvOnly == true)
                    {
                        pt1 = new PointF(40f, lineOffset);
                        text3 = string.Concat(
                            text3,
                            taxEngine.GetData("UserInfo", "LastName").ToString().TrimEnd(new char[0]),
                            text2,
                            ' ',
                            taxEngine.GetData("UserInfo", "FirstName").ToString().TrimEnd(new char[0]));
                    }
                    else
                    {
                        text3 = string.Concat(
                            text3,
                            taxEngine.GetData("UserInfo", "FirstName").ToString().TrimEnd(new char[0]),
                            text2,
                            ' ',
                            taxEngine.GetData("UserInfo", "LastName").ToString().TrimEnd(new char[0]));
                    }
                    // The SIN is left-padded with zeros to nine digits and shown in three groups;
                    // for example "12345" becomes "000 012 345".
                    string text4 = taxEngine.GetData("UserInfo", "SIN").ToString();
                    if (text4.Length < 9)
                    {
                        text4 = text4.PadLeft(9, '0');
                    }
                    text3 = string.Concat(text3, (!isEn) ? "   NAS: " : "   SIN: ", text4.Substring(0, 3), ' ', text4.Substring(3, 3), ' ', text4.Substring(6, 3));
                    if (PrintProvOnly == true)
                    {
                        // Entries that do not start with "TPF" get the authorization number
                        // appended, and those that contain "TPF1" have the line moved 14 points
                        // further down.
                        if (!s.StartsWith("TPF"))
                        {
                            if (s.Contains("TPF1"))
                            {
                                lineOffset += 14f;
                            }
                            text3 += ((!isEn) ? "   Numéro d’autorisation: " : "  Authorization number: ") + taxEngine.GetData("TP_D", "AuthNum").ToString().TrimEnd(new char[0]);
                        }
                        SizeF size = new SizeF(1200f, 9f);
                        // Width is estimated at 4.5 points per character so the line ends near x
                        // 820; a 60-character line is 270 points wide and starts at x 550.
                        SizeF size2 = new SizeF((float)text3.Length * 4.5f, 9f);
                        pt1 = new PointF(820f - size2.Width, lineOffset);
                    }
                    DrawString(text3, 9f, pt1);
                }
                if (s.IndexOf("T1GenP4") != -1)
                {
                    PointF pt2 = new PointF(420f, 10f);
                    string msg = "CRA approval number: RC-13-1113";
                    if (TaxApplication.taxFormLanguage == TaxFormLanguage.fr)
                    {
                        pt2 = new PointF(360f, 10f);
                        msg = "Le numéro d’approbation de l'ARC: RC-13-1113";
                    }
                    DrawString(msg, 9f, pt2);
                }

                // Pages other than the general-form pages get a page number taken from the first
                // of "p1" to "p6" (either case) found in the entry, tested in that order, so a
                // name holding both "p1" and "p2" counts as page 1.
                if (s.IndexOf("T1GenP") == -1)
                {
                    int value;

                    if (s.IndexOf("p1") != -1 || s.IndexOf("P1") != -1)
                    {
                        value = 1;
                    }
                    else if (s.IndexOf("p2") != -1 || s.IndexOf("P2") != -1)
                    {
                        value = 2;
                    }
                    else if (s.IndexOf("p3") != -1 || s.IndexOf("P3") != -1)
                    {
                        value = 3;
                    }
                    else if (s.IndexOf("p4") != -1 || s.IndexOf("P4") != -1)
                    {
                        value = 4;
                    }
                    else if (s.IndexOf("p5") != -1 || s.IndexOf("P5") != -1)
                    {
                        value = 5;
                    }
                    else if (s.IndexOf("p6") != -1 || s.IndexOf("P6") != -1)
                    {
                        value = 6;
                    }
                    else
                    {
                        value = 0;
                    }

                    // Page numbers are left off for provincial-only and partial prints and for
                    // entries with no page token.
                    if (value != 0 && !PrintProvOnly && !PartialReturn)
                    {
                        PointF pt3 = new PointF(250f, 5f);
                        DrawString(pageNumber(value, s), 9f, pt3);
                    }

                    // Clearing the flag here means the next call's index shift depends on the
                    // value SetCurrentPage sets for that next page.
                    _needsTouchUp = false;
                }
                else if (_condensedForms != null)
                {
                    _needsTouchUp = true;
                    // The discounter line needs a non-BC product, a nonzero value on the checked
                    // line and a discounter number of exactly eight characters.
                    if (s.IndexOf("T1GenP1") != -1 && TaxApplication.ProductVersion != ProductVersionType.BC &&
                        taxEngine.GetValue("RC71", "L6507") != 0.0 && TaxApplication.EfileSettings.DiscounterNumber.Length == 8)
                    {
                        string discounter = ((TaxApplication.taxFormLanguage == TaxFormLanguage.fr) ? "Escompteur: " : "Discounter: ") + TaxApplication.EfileSettings.DiscounterNumber;
                        PointF pt4 = new PointF(280f, 125f);
                        DrawString(discounter, 10f, pt4, true);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any failure is reported with the same open-form-file message that SetCurrentPage
                // uses, and the page keeps whatever was already drawn.
                taxEngine.ReportError1(TaxEngineSeverity.Error, MSGID.MSGID_FAIL_OPEN_FORM_FILE, ex.Message);
            }
        }

        /// <summary>
        /// Builds the provincial-only list. It lists the provincial PrintForms, then the forms
        /// chosen for records or for printing. Records also get the condensed
        /// pages. tmpRows[i] always pairs with tmpPrintList[i].
        /// </summary>
        public void ResolveQCFormList()
        {
            // Each form whose name matches a PrintForms entry appends its pages to tmpPrintList,
            // and the returned array gives the row for each appended page; count keeps tmpRows
            // aligned with the list.
            StringCollection c = provincialForms.PrintForms;
            ZenleRexForm[] allforms = provincialForms.AllForms;
            int count = 0;
            foreach (String fName in c)
            {
                foreach (ZenleRexForm form in allforms)
                {
                    if (form.name.Equals(fName))
                    {
                        int idxb = tmpPrintList.Count;
                        int[] res = form.AddPrintForms(tmpPrintList);
                        // k walks the returned rows in step with the entries just appended, so
                        // only as many rows are copied as pages were added.
                        for (int k = 0; idxb < tmpPrintList.Count; ++k)
                        {
                            tmpRows[count++] = res[k];
                            ++idxb;
                        }
                    }
                }
            }

            // The second group of forms is chosen for records or for printing, depending on
            // ForRecords.
            if (ForRecords == true)
            {
                c = provincialForms.GetRecordPrintForms(taxProcessor);
            }
            else
            {
                c = provincialForms.GetPrintForms(taxProcessor);
            }

            foreach (string s in c)
            {
                foreach (ZenleRexForm form in allforms)
                {
                    if (form.name.Equals(s))
                    {
                        int idxb = tmpPrintList.Count;
                        Int32[] res = form.AddPrintForms(tmpPrintList);
                        for (int k = 0; idxb < tmpPrintList.Count; ++k)
                        {
                            tmpRows[count++] = res[k];
                            ++idxb;
                        }
                    }
                }
            }
            if (ForRecords)  // only Qc has condensed form.
            {
                ZenleRexDynamicFormMgr condensedFormMgr = new ZenleRexDynamicFormMgr(taxEngine);
                condensedFormMgr.GenerateAdditionalPrintInfo();
                TSlipDefinitions.AddTslipPrintInfo_QC(condensedFormMgr, taxEngine);
                this._condensedForms = condensedFormMgr.FormList;
                int cnt = 0;
                foreach (object entry in _condensedForms)
                {
                    // Each condensed page gets row -1 and a "$CND_n" marker, which SetCurrentPage
                    // later resolves against _condensedForms.
                    tmpRows[count] = -1;
                    tmpPrintList.Add("$CND_" + cnt);
                    ++count;
                    ++cnt;
                }
            }
        }

        /// <summary>
        /// Fills tmpPrintList and tmpRows in print order; it needs the empty list that Print
        /// creates and holds at most 300 rows.
        /// </summary>
        public void ResolveFormList()
        {
            tmpRows = new int[300];
            int idx = 0;

            if (this.PrintProvOnly)
            {
                ResolveQCFormList();
                return;
            }

            // With OnlyForm set, only that federal form's pages are listed, and their rows are
            // copied from index 0 because the list starts empty.
            if (this.OnlyForm != null)
            {
                foreach (ZenleRexForm form in federalForms.AllForms)
                {
                    if (form != null && form.name.Equals(this.OnlyForm))
                    {
                        form.AddPrintForms(tmpPrintList).CopyTo(tmpRows, 0);
                    }
                }
                return;
            }

            StringCollection fed_forms = new StringCollection();
            ZenleRexForm[] allforms = federalForms.AllForms;
            // Without a jacket barcode the fixed first pages are listed as files and federal forms
            // are taken in their non-condensed set; idx is then set from the list count so the
            // following rows follow the fixed pages.
            if (ForRecords || !Print2DBar || NetfileExclYes)
            {
                tmpPrintList.Add(provincialForms.T1P1);
                if (Print2DBar && !NetfileExclYes)
                {
                    tmpPrintList.Add(provincialForms.T1PD2);
                    tmpPrintList.Add(provincialForms.T1PD3);
                    tmpRows[0] = tmpRows[1] = tmpRows[2] = tmpRows[3] = tmpRows[4] = -1;
                    idx = 5;
                }
                if (NetfileExclYes)
                {
                    tmpPrintList.Add(provincialForms.T1P2);
                    tmpRows[1] = -1;
                    idx = 6;
                }
                tmpPrintList.Add(provincialForms.T1P3);
                tmpPrintList.Add(provincialForms.T1P4);
                idx = tmpPrintList.Count;
                fed_forms = federalForms.GetNonCondensedPrintForms(taxProcessor);
            }
            else
            {
                tmpPrintList.Add(provincialForms.T1P1);
                tmpPrintList.Add(provincialForms.T1PD2);
                tmpRows[0] = tmpRows[1] = -1;
                idx = 2;
                ZenleRexDynamicFormMgr condensedFormMgr = new ZenleRexDynamicFormMgr(taxEngine);
                // The condensed pages are built with notifications off between
                // ProcessNetfileOnlyLines and PostProcessNetfile, and the finally block restores
                // both even when the build fails; a failed build leaves whatever pages were
                // already collected.
                taxEngine.DisableNotification = true;
                taxProcessor.ProcessNetfileOnlyLines();
                try
                {
                    this.federalForms.BuildCondensedPrintForms(taxProcessor, condensedFormMgr);
                    this.provincialForms.BuildCondensedPrintForms(taxProcessor, condensedFormMgr);
                }
                catch (Exception)
                {
                }
                finally
                {
                    taxProcessor.PostProcessNetfile();
                    taxEngine.DisableNotification = false;
                }
            
                this._condensedForms = condensedFormMgr.FormList;
                int cnt = 0;
                foreach (object entry in _condensedForms)
                {
                    tmpRows[idx] = -1;
                    tmpPrintList.Add("$CND_" + cnt);
                    ++idx;
                    ++cnt;
                }
                tmpPrintList.Add(provincialForms.T1P4);
                tmpRows[idx] = -1;
                ++idx;
                fed_forms = federalForms.GetPrintForms(taxProcessor);
            }

            // Federal forms whose names start with "FS" are listed first, ahead of the provincial
            // forms and the remaining federal forms.
            foreach (string f in fed_forms)
            {
                if (f.StartsWith("FS"))
                {
                    foreach (ZenleRexForm form in allforms)
                    {
                        if (form != null && form.name.Equals(f))
                        {
                            int idxb = tmpPrintList.Count;
                            int[] res = form.AddPrintForms(tmpPrintList);
                            for (int k = 0; idxb < tmpPrintList.Count; ++k)
                            {
                                tmpRows[idx++] = res[k];
                                ++idxb;
                            }
                        }
                    }
                }
            }
            // Québec forms are left out here, because a Québec return gets its own provincial-only
            // pass.
            if (!taxEngine.ProvSymbol.Equals("QC"))
            {
                StringCollection prov_forms;
                if (ForRecords || Print2DBar == false || NetfileExclYes)
                {
                    prov_forms = provincialForms.PrintForms;
                }
                else
                {
                    prov_forms = provincialForms.GetNonCondensedPrintForms(taxProcessor);
                }
                ZenleRexForm[] provforms = provincialForms.AllForms;

                foreach (String s in prov_forms)
                {
                    foreach (ZenleRexForm form in provforms)
                    {
                        if (form.name.Equals(s))
                        {
                            int idxb = tmpPrintList.Count;
                            Int32[] res = form.AddPrintForms(tmpPrintList);
                            for (int k = 0; idxb < tmpPrintList.Count; ++k)
                            {
                                tmpRows[idx++] = res[k];
                                ++idxb;
                            }
                        }
                    }
                }
            }
            Int32 y, index;
            // The remaining federal forms follow; y tracks the new list entries and index the
            // matching returned row.
            foreach (string f in fed_forms)
            {
                if (!f.StartsWith("FS"))
                {
                    foreach (ZenleRexForm form in allforms)
                    {
                        if (form != null && form.name.Equals(f))
                        {
                            int idxb = tmpPrintList.Count;
                            int[] indices = form.AddPrintForms(tmpPrintList);
                            y = idxb;
                            index = 0;
                            while (y < tmpPrintList.Count)
                            {
                                tmpRows[idx++] = indices[index];
                                ++y;
                                ++index;
                            }
                        }
                    }
                }
            }
            // Records copies end with the condensed pages built for records, each marked "$CND_n"
            // with row -1.
            if (ForRecords)
            {
                ZenleRexDynamicFormMgr condensedFormMgr = new ZenleRexDynamicFormMgr(taxEngine);
                condensedFormMgr.GenerateAdditionalPrintInfo();
                TSlipDefinitions.AddTslipPrintInfo(condensedFormMgr, taxEngine);
                this._condensedForms = condensedFormMgr.FormList;
                int cnt = 0;
                foreach (object entry in _condensedForms)
                {
                    tmpRows[idx] = -1;
                    tmpPrintList.Add("$CND_" + cnt);
                    ++idx;
                    ++cnt;
                }
            }
        }

        /// <summary>
        /// Prints the whole return: state from any previous run is cleared, the list is resolved,
        /// and a print operation over this view is run with a 584 by 802 paper size, 10-point
        /// margins and fit pagination.
        /// </summary>
        public void Print()
        {
            try
            {
                // Thefollowing code is wrapped in a TRY/FINALLY so that if there is
                // an exception it will always reset the state

                // This sets the defaul drawing context to be the TaxFormPrint context
                // Changing this static member effects everynone in the single threaded 
                // / single instance environment of this application.
                TaxFormPage.IsPrinting = true;
                // This static flag stays set after printing; only TaxFormPage.IsPrinting is reset
                // in the finally block.
                TaxFormProcessor.IsMAC = true;
                tmpPrintList = new StringCollection();
                _condensedForms = null;
                if (_currentForm != null)
                {
                    // Detaching the old form keeps a page from an earlier run out of this view
                    // before the new list is built.
                    _currentForm.RemoveFromSuperview();
                }
                _currentForm = null;
                this.ResolveFormList();
                // Preferred technique is to use the overridden DrawRect

                this.MyPrinter = NSPrintOperation.FromView(this);

                MyPrinter.PrintInfo.PaperSize = new SizeF(584f,802f);
                MyPrinter.PrintInfo.HorizontalPagination = NSPrintingPaginationMode.Fit;
                MyPrinter.PrintInfo.VerticalPagination = NSPrintingPaginationMode.Fit;
                MyPrinter.PrintInfo.TopMargin = 10f;
                MyPrinter.PrintInfo.RightMargin = 10f;
                MyPrinter.PrintInfo.BottomMargin = 10f;
                MyPrinter.PrintInfo.LeftMargin = 10f;
                MyPrinter.PrintInfo.ScalingFactor = 1f;

                MyPrinter.PrintPanel.Options = NSPrintPanelOptions.ShowsPrintSelection;
                // RunOperation drives KnowsPageRange, RectForPage and DrawRect for each page
                // before it returns.
                MyPrinter.RunOperation();
                // "set it not set"
                TaxFormComponent.IsT1KFS = false;
            }
            finally
            {
                TaxFormPage.IsPrinting = false;
            }
            // A Québec resident's TP-1 is a return of its own, printed after the federal one by
            // the provincial-only pass (ResolveQCFormList).
            if (!PrintProvOnly && taxEngine.ProvSymbol.Equals("QC"))
            {
                // The nested call sees PrintProvOnly set, so it builds the list through
                // ResolveQCFormList and does not start a further pass; the finally block restores
                // the flag even if printing fails.
                PrintProvOnly = true;
                try
                {
                    Print();
                }
                finally
                {
                    PrintProvOnly = false;
                }
            }
        }

        // The print operation asks for the pages 1..n of the resolved list, each through RectForPage.
        public override bool KnowsPageRange(ref NSRange range)
        {
            // The range starts at page 1 and has one page per list entry, so an empty list gives
            // no pages.
            range = new NSRange(1, tmpPrintList.Count);
            return true;
        }

        /// <summary>
        /// Called before DrawRect for each page: it detaches the previous form, builds the one for
        /// this page and adds it as a subview so that DrawRect can draw it.
        /// </summary>
        public override System.Drawing.RectangleF RectForPage (int pageNumber)
        {
            if (_currentForm != null)
            {
                _currentForm.RemoveFromSuperview();
            }
            // AppKit page numbers start at 1 and list indexes at 0, so page 1 prints entry 0.
            tmpPrintNextIdx = pageNumber - 1;
            bool cnd = SetCurrentPage();
            if (cnd)
            {
                // Condensed pages reload with notifications off and between
                // ProcessNetfileOnlyLines and PostProcessNetfile; the finally block ends that
                // bracket even if Reload throws.
                taxEngine.DisableNotification = true;
                taxProcessor.ProcessNetfileOnlyLines();
            }
            try
            {
                // A failed reload is ignored, and the page prints with whatever the form already
                // holds.
                _currentForm.Reload();
            }
            catch (Exception)
            {
            }
            finally
            {
                if (cnd)
                {
                    taxProcessor.PostProcessNetfile();
                    taxEngine.DisableNotification = false;
                }
            }
            AddSubview(_currentForm);
            // The printable rectangle is always 576 by 792 points, whatever the page.
            return new RectangleF(0, 0, 576f, 792f);
        }

		void ReleaseDesignerOutlets ()
		{
		}

        /// <summary>
        /// Fixed page metrics in points: the constructor sizes the view to HardWidth by HardHeight,
        /// and AddPageRequiredText positions bottom lines from HardBottom.
        /// </summary>
        private static float HardBottom = 760f;
        private static float HardWidth = 554f;
        private static float HardHeight = 760f;
        private static float HardRight = 554f;
    }
}
