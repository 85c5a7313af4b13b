/*
 * Runs the application's two windows: this start window and the editor window behind
 * _StudioTaxEditor, which shows the forms of the active return. AwakeFromNib wires the return and
 * form explorers, the engine events and the toolbar, and sizes every page from the screen's
 * measured dpi into paperWidth and paperHeight. Opening, creating, activating or re-provincing a
 * return ends in CreateReturnUI, which builds the provincial form set before the federal one,
 * because the T1 pages and the federal replacements come from it. Toolbar and form-link handlers
 * share taxEngine, taxProcessor, currentReturnId and _fileName, and the remaining-returns counter
 * is kept in the "Usage" property. While a modal dialog is shown it is stored in
 * _clientErrorWindow, so that messages attach to it.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Data;

using System.Runtime.InteropServices;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using MonoMac.AppKit;
using MonoMac.Foundation;
using ZenleRex.TaxEngine;

using ZenleRex;
using ZenleRex.Forms;
using ZenleRex.Graphics;


namespace ElbeNor
{
    /// <summary>
    /// Registered under "MainWindow" so the nib can create this window. The class serves the
    /// returns manager through ITaxReturnsMgr (TaxReturnsMgr receives this window) and the form
    /// pages through IFormLinkDriver, whose requests arrive as the public methods in the interface
    /// region below.
    /// </summary>
    [Register("MainWindow")]
    public class MainWindow : NSWindow, ITaxReturnsMgr, IFormLinkDriver
    {
        /// <summary>
        /// Used when the Objective-C side already owns the native window. Initialize is empty, so
        /// the real setup waits for AwakeFromNib, when the outlets are connected.
        /// </summary>
        public MainWindow(IntPtr handle) : base (handle)
        {
            Initialize();
        }

        /// <summary>
        /// Exported as initWithCoder: so the nib loader can decode the window from the archive. It
        /// ends in the same empty Initialize as the handle constructor.
        /// </summary>
        [Export("initWithCoder:")]
        public MainWindow(NSCoder coder) : base (coder)
        {
            Initialize();
        }

        void Initialize()
        {
        }

        /// <summary>
        /// Full path of the CoreGraphics binary inside the ApplicationServices umbrella framework.
        /// The DllImport below resolves CGDisplayScreenSize from it the first time the function is
        /// called.
        /// </summary>
        public const string CoreGraphicsLibrary = "/System/Library/Frameworks/ApplicationServices.framework/Versions/A/Frameworks/CoreGraphics.framework/CoreGraphics";

        /// <summary>
        /// Returns the physical size of the display in millimetres, which is why the dpi
        /// calculation divides by it and multiplies by 25.4.
        /// </summary>
        [DllImport(CoreGraphicsLibrary, EntryPoint = "CGDisplayScreenSize")]
        private static extern SizeF CGDisplayScreenSize(uint id);

        #region UI private members
        /// <summary>
        /// Kept in a field as well as set as the editor's Delegate, so the managed delegate stays
        /// referenced for as long as this window exists.
        /// </summary>
        private MainWindowDelegate _delegate;
        private BackgroundWorker _backgroundWorker;

        // explorer objects
        private TaxExplorer _taxExplorer;
        /// <summary>
        /// The forms tree of the editor. CreateReturnUI clears it and refills it for each return it
        /// builds, and ToolBarForms and CloseUnusedForms remove rows from it.
        /// </summary>
        private FormsExplorer _formExplorer;

        /// <summary>
        /// Processor of the active return. ActivateReturn, OpenReturn, NewReturn and ReSetProvince
        /// replace it. Its SinChanged flag decides whether the next save uses up a return.
        /// </summary>
        private TaxProcessor taxProcessor;

        /// <summary>
        /// Page size in screen pixels, computed once in AwakeFromNib from the measured dpi. Every
        /// TaxFormPage and both form sets are built at this size, except the summary page.
        /// </summary>
        private int paperWidth;
        private int paperHeight;
        private bool _ReturnsCounterChanged = false;
        /// <summary>
        /// Folder of the form definition files, the install folder plus "Support\Forms\". Page file
        /// names such as the provincial T1P1 or "Federal\\Summary.tfd" are appended to it.
        /// </summary>
        private string tfdFileRepository;
        /// <summary>
        /// Created on first use by StartWizard or NewReturn and then reused. StartWizard sets
        /// IsNewReturn before each showing, so the same controller serves new and existing returns.
        /// </summary>
        private WizardController wizard = null;

        private int _seed = 20;
        /// <summary>
        /// Engine id of the active return, from taxEngine.Activate or TaxApplication.NewReturn.
        /// NewReturn keeps the previous value so that a cancelled wizard can restore it, and
        /// ReSetProvince builds its processor for this id.
        /// </summary>
        private int currentReturnId;
        /// <summary>
        /// File of the active return. Empty means the return was never saved there, which sends
        /// Save through Save As, and a Save As from that state uses up a return.
        /// </summary>
        private string _fileName = String.Empty;

        /// <summary>
        /// Set to 1 in AwakeFromNib.
        /// </summary>
        private float scaleFactor; //This is the custom screen resolution factor
        /// <summary>
        /// 96 only until AwakeFromNib replaces it with the value measured from the main screen.
        /// </summary>
        private float dpi = 96; //This is the actual resolution DPI

        //Editor forms
        private StudioTaxProvForms provincialForms;
        /// <summary>
        /// Federal and provincial form sets of the active return, built by
        /// CreateFedSchedulesTabGroup and CreateProvTabGroup. CloseCurrent disposes and nulls both
        /// when the last return closes. Most handlers below use them directly, so they are meant to
        /// run while a return is open.
        /// </summary>
        private ZenleRexForms federalForms;
        /// <summary>
        /// Replaced each time one of the engine's show-info events fires; each event opens a fresh
        /// dialog.
        /// </summary>
        private AdditionInfo additionalInfoWindow;

        /// <summary>
        /// Returns still allowed. It starts from the "Usage" property, Save As and Save decrease it
        /// when they use up a return, and the new value is written back to "Usage" at once.
        /// </summary>
        private int _retCounter;

        /// <summary>
        /// Paths behind the four recent-return buttons, filled by InitRecentReturns in button
        /// order. A slot whose button stays hidden keeps an empty path, which
        /// OpenRecentReturn(string) ignores.
        /// </summary>
        private string _return1Path = String.Empty;
        private string _return2Path = String.Empty;
        private string _return3Path = String.Empty;
        private string _return4Path = String.Empty;

        /// <summary>
        /// Tab groups that wrap the provincial and federal tab views. They are recreated for each
        /// return, and ActivateTab on them takes a form name coming from the explorer or from
        /// AddTaxForm.
        /// </summary>
        private FormTabPages _provFormsTG;
        private FormTabPages _fedSchedTG;

        /// <summary>
        /// Files open in this session. Save As creates it on first use, and it is handed to
        /// TaxReturnsMgr on open and on new return and copied back afterwards.
        /// </summary>
        private System.Collections.Specialized.StringCollection LoadedFiles;

        /// <summary>
        /// Handed to TaxReturnsMgr in NewReturn and replaced by the value it returns.
        /// </summary>
        private string filePath;
        /// <summary>
        /// Window of the modal client dialog shown at the moment, or null. ActiveWindow prefers it,
        /// so errors raised while that dialog runs are shown on top of it. Every handler that sets
        /// it clears it again in a finally block.
        /// </summary>
        private NSWindow _clientErrorWindow = null;

        /// <summary>
        /// Set by the OK and Cancel buttons of the password sheet just before they stop the modal
        /// loop. ShowGetPAssword reads it once the loop has returned.
        /// </summary>
        private bool _getPassResult;

        /// <summary>
        /// The T-slip and RL pages now on screen. Each is removed from its superview before a new
        /// page is added, so only one page of each kind is shown.
        /// </summary>
        private TaxFormScrollableCanves _lastView;
        private TaxFormScrollableCanves _lastQCView;

        /// <summary>
        /// Slip name and row of the T-slip page now shown. -1 and empty mean that nothing was shown
        /// yet. ShowTSlip returns early when a request matches both values.
        /// </summary>
        private int _lastTslipIndex = -1;
        private string _currentTslip = String.Empty;

        /// <summary>
        /// Same pair for the RL page, used by ShowRLlip.
        /// </summary>
        private int _lastRLslipIndex = -1;
        private string _currentRLslip = String.Empty;

        /// <summary>
        /// Form button whose choice sheet is open. The OK handlers write the chosen value to its
        /// table, column and row and change its caption.
        /// </summary>
        private TaxFormButton _currentTslipBnt = null;

        #endregion


        #region ---- Editor UI events ----

        /// <summary>
        /// Fills the version labels with fixed text and shows the about panel as a sheet over
        /// ActiveWindow. RunModalForWindow does not return until CloseAboutBox stops the modal
        /// loop.
        /// </summary>
        public void ShowAboutPanel()
        {
            _buildDate.StringValue = "24/12/2015  9:44 AM EST";
            _softwareVersion.StringValue = "1.6.1";
            NSApplication.SharedApplication.BeginSheet(_aboutPanel, this.ActiveWindow);
            NSApplication.SharedApplication.RunModalForWindow(_aboutPanel);
        }

        /// <summary>
        /// Runs after the nib has connected every outlet. The explorers must exist before their
        /// events are wired, and dpi must be measured before the paper size is derived from it. A
        /// failing toolbar setup stops the run loop instead of leaving a half-built window.
        /// </summary>
        public override void AwakeFromNib()
        {
            base.AwakeFromNib();

            string[] digits = new string[] {"5FDJA3", "5PCDCT", "XB63L2", "12SRRU", "A3TQ1"};

            // The two explorers take over the outline views from the nib. FormsExplorer becomes
            // the forms tree's data source, and SelectionChanged is raised when a row is
            // activated.
            _taxExplorer = new TaxExplorer(taxExplorerRetTreeView);
            _formExplorer = new FormsExplorer(taxExplorerFormsTree);

            // Choosing a return in the returns tree makes it the active return and rebuilds every
            // form page for it.
            _taxExplorer.SelectionChanged += delegate (object sender, TaxPayer tp)
            {
                this.ActivateReturn(tp);
            };

            // Choosing a form routes by its type. T1 pages go to the T1 tab group, other federal
            // and provincial forms to their tab groups by form name, and T-slips open at their
            // first slip.
            _formExplorer.SelectionChanged += delegate (object sender, Form frm)
            {
                if (frm == null) return;
                switch (frm.Type)
                {
                    case FormType.FEDERAL:
                        if (frm.FormName.StartsWith("T1 Page"))
                        {
                            _mainTabGroup.Select(_t1TabView);
                            int pageIndx = 0;

                            // The name is expected to be "T1 Page N", with the page digit at
                            // position 8 ("T1 Page 3" gives 3). The tab index is N - 1, so only
                            // pages 1 to 4 map to existing tabs.
                            int.TryParse(frm.FormName.Substring(8, 1), out pageIndx);
                            NSTabViewItem item = _t1GeneralTabGroup.Items[pageIndx - 1];

                            if (item != null) _t1GeneralTabGroup.Select(item);
                        }
                        else
                        {
                            // Every federal form other than the four T1 pages lives in the federal
                            // schedules tab group, whose tabs are named after the forms.
                            _mainTabGroup.Select(_fedTabView);
                            _fedSchedTG.ActivateTab(frm.FormName);
                        }
                        break;
                    case FormType.PROVINCIAL:
                        _mainTabGroup.Select(_provTabView);
                        _provFormsTG.ActivateTab(frm.FormName);
                        break;
                    // Index 0 is the first slip of that type. ShowTSlip fills the slip list only
                    // for this index.
                    case FormType.TSLIP:
                        _mainTabGroup.Select(_tslipTabView);
                        this.ShowTSlip(frm.FormName, 0);
                        break;
                }

                // The thread culture is forced back to en-US after every form selection, so later
                // parsing and formatting do not follow the French UI language.
                CultureInfo invariantC = CultureInfo.CreateSpecificCulture("en-US");
                System.Threading.Thread.CurrentThread.CurrentUICulture = invariantC;
                System.Threading.Thread.CurrentThread.CurrentCulture = invariantC;
            };

            // Engine errors arrive with one message and a severity, so they use the three-argument
            // ReportError, which only localizes the title.
            TaxApplication.ProcessError += delegate (object sender, string Msg, TaxEngineSeverity sev)
            {
                this.ReportError(sender, Msg, sev);
            };

            // Closing either the start window or the editor ends the application. There is no
            // state in which one window closes and the other stays.
            this.WillClose += delegate(object sender, EventArgs e)
            {
                NSApplication.SharedApplication.Terminate(this);
            };

            _StudioTaxEditor.WillClose += delegate(object sender, EventArgs e)
            {
                NSApplication.SharedApplication.Terminate(this);
            };

            // The editor's delegate is created with this window, so it can call back into it.
            _delegate = new MainWindowDelegate(this);
            this._StudioTaxEditor.Delegate = _delegate;

            // The device description of the main screen provides its size and its display number.
            // Only the main screen is measured, even when the windows sit on another display.
            NSScreen screen  = NSScreen.MainScreen;
            NSDictionary desc = screen.DeviceDescription;

            NSObject val = desc.ObjectForKey((NSString)"NSDeviceSize");
            // NSDeviceSize is the screen size in window system units. Only its width enters the
            // dpi calculation below.
            SizeF size = ((NSValue)val).SizeFValue;

            val = desc.ObjectForKey((NSString)"NSScreenNumber");
            // The screen number comes back boxed as a pointer-sized value. It is narrowed to int
            // and then to the uint display id that CGDisplayScreenSize expects.
            uint screenId = (uint)(int)((NSValue)val).PointerValue;

            // The native call gives the physical size of the display whose number was read from
            // the device description just above.
            SizeF dim = MainWindow.CGDisplayScreenSize(screenId);
            // Pixels per inch, from the screen's device width divided by its physical width in
            // millimetres and multiplied by 25.4 mm per inch. For example, 1440 points across 331
            // mm gives 1440 / 331 * 25.4 ≈ 110.5 dpi.
            this.dpi = size.Width / dim.Width * 25.4f;

            // A US Letter page (8.5 x 11 in) in screen pixels. At 110.5 dpi that is 939 x 1215,
            // truncated to int. Every form page is laid out at this size.
            this.paperWidth = (int)(8.5 * dpi);
            this.paperHeight = (int)(11 * dpi);

            this.scaleFactor = 1f;
            // Backslashes separate folders in this repository path, and the page file names
            // appended later use backslashes too.
            this.tfdFileRepository = ApplicationStorage.InstallDir + @"Support\Forms\";
            // The slip list starts empty. ShowTSlip fills it with entries such as "T4[1]" the
            // first time a slip type is shown.
            _tslipIdList.RemoveAllItems();

            string input = String.Empty;
            foreach (string par in digits)
                input += ApplicationStorage.Reverse(par);

            // Remaining-returns counter. It starts at 20 and is replaced by the stored "Usage"
            // value only when that value parses as an int.
            _retCounter = 20;
            // GetProperty may give null or an empty string, and both leave the counter at 20.
            string retCount = ApplicationStorage.GetProperty("Usage");

            if (!String.IsNullOrEmpty(retCount))
            {
                // A failed TryParse sets its out value to 0, so the counter must be reset to 20.
                // For example, a stored "abc" would otherwise leave no returns.
                if (!Int32.TryParse(retCount, out _retCounter))
                    _retCounter = 20;
            }

            // Registers the form link and additional-information events on the engine's static
            // events.
            InitializeEvents();

            try
            {
                this.InitToolBar();
            }
            catch (Exception)
            {
                // If a toolbar image or the Arial font cannot be loaded, the application's run
                // loop is stopped instead of showing a half-built window.
                NSApplication.SharedApplication.Stop(this);
            }

            // Reads the refresh option last, after the toolbar setup has had its chance to stop
            // the application.
            this.InitFormsRefresh();
        }

        NSWindow ActiveWindow
        {
            get
            {
                // Dialogs attach to the most specific visible window: first a client dialog that
                // registered itself for errors, then the editor, then this start window.
                if (null != _clientErrorWindow)
                    return _clientErrorWindow;
                else if (_StudioTaxEditor.IsVisible)
                    return _StudioTaxEditor;
                else
                    return this;
            }
        }

        /// <summary>
        /// Disposes the stream once the image is built, so a caller reuses its variable for the
        /// next resource. Size sets the points the image is drawn at, e.g. 60 x 40 for the toolbar
        /// buttons.
        /// </summary>
        private NSImage ImageFromStream(Stream s, SizeF size)
        {
            NSImage toolBarImage = NSImage.FromStream(s);
            s.Dispose();
            toolBarImage.Size = size;
            return toolBarImage;
        }

        /// <summary>
        /// Ends the modal loop started in ShowAboutPanel, then the sheet, then hides the panel.
        /// StopModal must come first, or ShowAboutPanel would not return.
        /// </summary>
        [Action("CloseAboutBox:")]
        void CloseAboutBox(NSObject sender)
        {
            NSApplication.SharedApplication.StopModal();
            NSApplication.SharedApplication.EndSheet(_aboutPanel);
            _aboutPanel.OrderOut(sender);
        }


        /// <summary>
        /// The title gets a bold Arial font. If the font is unavailable the user is told and the
        /// exception is passed on, which ends toolbar setup.
        /// </summary>
        private void SetButtonTitle(NSButton button, string title, NSColor color, float size)
        {
            // The centered paragraph style and the color cover the whole title, from 0 to
            // title.Length.
            var style = new NSMutableParagraphStyle ();
            style.Alignment = NSTextAlignment.Center;

            var str = new NSMutableAttributedString(title);
            int strLen = title.Length;
            str.AddAttribute(NSAttributedString.ForegroundColorAttributeName, color, new NSRange(0, strLen));
            str.AddAttribute(NSAttributedString.ParagraphStyleAttributeName, style, new NSRange(0, strLen));

            try
            {
                // Bold is requested by trait mask and the point size comes from the caller: 12 for
                // toolbar buttons, 20 for the large start-window buttons.
                NSFont arialFont = NSFontManager.SharedFontManager.FontWithFamily("Arial", NSFontTraitMask.Bold, 2, size);
                str.AddAttribute(NSAttributedString.FontAttributeName, arialFont, new NSRange(0, strLen));
            }
            catch (Exception)
            {
                // The user is told before the exception is rethrown. AwakeFromNib then catches it
                // and stops the application.
                ShowMessage(String.Empty, "Unable to access the Arial font. StudioTax requires the Arial font to function properly. Install or fix the Arial font and start again.");
                throw;
            }

            button.AttributedTitle = str;
        }

        /// <summary>
        /// Form pages ask to jump to another form through ProcessChangeForm, and
        /// FormLinkHandler.GotoForm gets this window as the driver. Both show-info events open a
        /// new modal AdditionInfo over the editor; the second one also passes the row to start
        /// from.
        /// </summary>
        private void InitializeEvents()
        {
            TaxApplication.ProcessChangeForm += delegate(object sender, string toForm)
            {
                FormLinkHandler.GotoForm(this, sender, toForm);
            };

            T1AdditionalInputManager.ProcessShowInfo += delegate(string[,] infoList)
            {
                additionalInfoWindow = new AdditionInfo();
                additionalInfoWindow.Initialize(infoList);
                additionalInfoWindow.ShowModal(_StudioTaxEditor);
            };

            T1AdditionalInputManager.ProcessShowInfo2 += delegate(string[,] infoList, int row)
            {
                additionalInfoWindow = new AdditionInfo();
                additionalInfoWindow.Initialize(infoList, row);
                additionalInfoWindow.ShowModal(_StudioTaxEditor);
            };
        }
        #endregion ---- Editor UI events ----

        #region Returns methods

        /// <summary>
        /// Yes means the caller may go on: either the data was already saved, the return has no
        /// names yet, or the user chose to save. NewReturn and CloseCurrent stop only on Cancel,
        /// while StartNetfile and PrintReturn also need Yes and then check DataSaved again.
        /// </summary>
        public DialogResult ConfirmSave()
        {
            DialogResult result = DialogResult.Yes;

            if (!this.taxEngine.DataSaved)
            {
                // GetData returns an object, so the names are compared as text. A missing name
                // reads back as "0".
                string fname = this.taxEngine.GetData("UserInfo", "FirstName").ToString();
                string lname = this.taxEngine.GetData("UserInfo", "LastName").ToString();

                // A first or last name read back as "0" is treated as a return with no identity
                // yet. No save prompt is shown and Yes is returned, so callers carry on.
                if (fname.Equals("0") || lname.Equals("0"))
                    return result;

                // The question is asked over ActiveWindow, so it appears on top of any client
                // dialog that is open.
                result = Utilities.ShowMessage(this.ActiveWindow,
                    TaxEngineNLS.ErrorMessage(MSGID.galnevanMess019),
                    "StudioTax " + TaxEngineManager.TAX_YEARST, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                // Cancel aborts the caller's operation. No, and a completed Yes, are returned
                // unchanged so callers can tell them apart.
                if (result == DialogResult.Cancel)
                    return DialogResult.Cancel;


                if (result == DialogResult.Yes)
                {
                    // Without a file name the save goes through the Save As panel, which may
                    // itself be cancelled and leave the data unsaved.
                    if (_fileName != null && _fileName.Length != 0)
                        this.SaveReturn();
                    else
                        this.SaveAsReturn();
                }
            }

            return result;
        }

        /// <summary>
        /// Builds the name proposed in the Save As panel from the current return's names. Only the
        /// file name is returned; the folder comes from TaxFileSaveDir.
        /// </summary>
        private string NewFileName
        {
            get
            {
                string fname = this.taxEngine.GetData("UserInfo", "FirstName").ToString();
                string lname = this.taxEngine.GetData("UserInfo", "LastName").ToString();

                if (taxEngine.IsLinkedReturns)
                {
                    string spname = taxEngine.GetString("UserInfo", "SpouseFirstName");
                    lname = spname;
                }

                // The proposed file name is first name + last name + ".13t", with spaces and
                // hyphens turned into underscores. For example, "Jean-Luc" "Roy" gives
                // "Jean_LucRoy.13t". For linked returns the spouse's first name takes the place of
                // the last name.
                string fileExt = ".13t";
                string strFile = fname + lname + fileExt;

                strFile = strFile.Replace(" ", "_");
                strFile = strFile.Replace("-", "_");

                string fileName = strFile;

                return fileName;
            }
        }

        void TaxFileSaveAs(NSObject sender)
        {
            TaxFileSaveAs();
        }

        /// <summary>
        /// Writes the active return, and for linked returns the spouse's too, into a newly created
        /// database file picked in the save panel. It refuses ".tax" names and refuses to save when
        /// no returns remain. On the first save or after a SIN change it lowers the counter. Then
        /// it records the file as the current one, in LoadedFiles, in the history and in the title.
        /// Any exception ends in one bilingual error message.
        /// </summary>
        void TaxFileSaveAs()
        {
            // Shown in the error message. It keeps this text when the failure happens before a
            // path is chosen.
            string savedFile = "not set";

            try
            {
                NSSavePanel saveFileDialog = NSSavePanel.SavePanel;
                // A floating panel stays above the editor while it runs modally.
                saveFileDialog.FloatingPanel = true;

                // Only the extension "13t" is offered, and the panel adds it to a typed name when
                // it is missing.
                saveFileDialog.AllowedFileTypes = new string[] { "13t" };
                string dir = ApplicationStorage.TaxFileSaveDir;

                // A stored folder that no longer exists, or that throws, must not stop the save.
                // The panel then opens at its own default folder.
                try
                {
                    if ((null != dir) && System.IO.Directory.Exists(dir))
                        saveFileDialog.DirectoryUrl = new NSUrl(dir);
                }
                catch (Exception)
                {
                }

                // Proposes first name plus last name, e.g. "Jean_LucRoy.13t".
                saveFileDialog.NameFieldStringValue = NewFileName;

                // 1 is the panel's OK response. Any other response leaves without saving and
                // without a message.
                if (saveFileDialog.RunModal() == 1)
                {
                    NSUrl fileUrl = saveFileDialog.Url;
                    string strFile = fileUrl.Path;

                    // The URL's Path can be null. Both null and empty paths skip the save.
                    if (strFile != null && strFile.Length != 0)
                    {
                        // The last four characters, upper-cased, are checked against ".TAX". A
                        // name ending in ".tax" is refused and the panel is closed without saving.
                        string ext = strFile.Substring(strFile.Length - 4).ToUpper();

                        if (ext.Equals(".TAX"))
                        {
                            this.ReportError(this,
                                "It appears that you are trying to save your return to a .TAX file.\n" +
                                "The .TAX file type is reserved for CRA NETFILE files only.\n" +
                                "You should save your file to a .12t StudioTax file.\n" +
                                    "If you want to generate a NETFILE file, then use the Netfile button.\n" +
                                    "Please take a look at the tutorial that comes with the software, use the Help->Tutorial… menu",

                                    "Il s'avère que vous essayez de sauvegarder votre déclaration à un fichier .TAX.\n" +
                                    "Les fichiers .TAX sont réservés pour les fichiers de type IMPÔTNET d'ARC.\n" +
                                    "Vous devez sauvegarder à un fichier .12t de StudioTax.\n" +
                                    "Si vous voulez générer un fichier IMPÔTNET, alors appuyez sur le bouton Impôtnet."

                               , TaxEngineSeverity.ERROR);

                            saveFileDialog.Dispose();
                            return;
                        }
                        else if (strFile.IndexOf(".") == -1 && !strFile.EndsWith(".13t"))
                            strFile = strFile + ".13t";

                        // True only when this save lowered the counter. It decides whether the
                        // remaining count is reported at the end.
                        bool doubleCounter = false;

                        // Save As is refused once no returns remain, even for a return that was
                        // saved before.
                        if (_retCounter <= 0)
                        {
                            // The message gets the constant 20, the limit, not the current count.
                            string frmSave = TaxEngineNLS.ErrorMessage1(MSGID.galnevanMess204, Convert.ToString(20));
                            string frFrSve = string.Empty;

                            // The four-argument ReportError shows enMsg in English and frMsg
                            // otherwise. Moving the text to frFrSve in French lets a single
                            // localized text reach the right slot.
                            if (TaxApplication.taxFormLanguage == TaxFormLanguage.FRENCH)
                            {
                                frFrSve = frmSave;
                                frmSave = string.Empty;
                            }

                            this.ReportError(this,
                                frmSave,
                                frFrSve, TaxEngineSeverity.ERROR);

                            saveFileDialog.Dispose();
                            return;
                        }

                        savedFile = strFile;

                        // Any existing file is deleted first so that CreateNewDb always starts
                        // from an empty database encrypted with the current password.
                        if (System.IO.File.Exists(strFile))
                            System.IO.File.Delete(strFile);

                        // The driver opens the file just created with the return's current
                        // password, and CreateNewDb lays out the empty database before anything is
                        // written.
                        SQLiteDbDriver driver = new SQLiteDbDriver(strFile, this.taxEngine.Password);
                        driver.CreateNewDb();

                        // Writes the active return's data into the new file through the driver.
                        taxEngine.SaveAsToDb(driver);

                        //remove one counter if SIN is changed and then return are saved
                        if (String.IsNullOrEmpty(this._fileName) || taxProcessor.SinChanged)
                        {
                            // One return is used per save of an unnamed return or of a changed
                            // SIN, and linked returns use two. For example, 5 remaining and a
                            // linked save leave 3, which is stored in "Usage".
                            this._retCounter--;
                            if (taxEngine.IsLinkedReturns)
                                this._retCounter--;

                            ApplicationStorage.SetProperty("Usage", Convert.ToString(_retCounter));

                            taxProcessor.SinChanged = false;

                            doubleCounter = true;
                        }

                        // Set only after the data is written, so a failed Save As leaves the
                        // previous file name in place.
                        this._fileName = strFile;

                        if (taxEngine.IsLinkedReturns)
                        {
                            // -1 means no spouse return exists in the engine, and then only this
                            // return is written.
                            int spsin = taxEngine.SpouseReturnId;
                            if (spsin != -1)
                            {
                                TaxEngineManager taxSpouse = TaxApplication.EngineForId(spsin);
                                // The spouse's return is written into the same database file, so
                                // one .13t file holds both linked returns.
                                taxSpouse.SaveAsToDb(driver);
                                taxSpouse.CloseDriverDb();
                            }
                        }

                        // Created lazily, since no file may have been opened before the first Save
                        // As.
                        if (LoadedFiles == null)
                            LoadedFiles = new System.Collections.Specialized.StringCollection();

                        LoadedFiles.Add(_fileName);

                        // The folder part of the path, up to the last separator, is remembered as
                        // the starting folder for the next Save As.
                        ApplicationStorage.TaxFileSaveDir = _fileName.Substring(0, _fileName.LastIndexOf(Path.DirectorySeparatorChar));

                        // The names are read again so that the editor title shows the names just
                        // saved.
                        string fname = this.taxEngine.GetData("UserInfo", "FirstName").ToString();
                        string lname = this.taxEngine.GetData("UserInfo", "LastName").ToString();

                        _StudioTaxEditor.Title = "StudioTax " + TaxEngineManager.TAX_YEARST + " - " + fname + " " + lname + " - " + _fileName;

                        // Adds the file to the engine's history.
                        this.taxEngine.AddFileToHistory(_fileName);

                        // The remaining count is reported only when this save actually used up a
                        // return.
                        if (doubleCounter)
                        {
                            int tmp = 0;

                            tmp = _retCounter;

                            // The message gets the count left after this save, e.g. 3 in the
                            // example above.
                            string frmSave = TaxEngineNLS.ErrorMessage1(MSGID.galnevanMess202, Convert.ToString(tmp));
                            string frFrSve = string.Empty;

                            if (TaxApplication.taxFormLanguage == TaxFormLanguage.FRENCH)
                            {
                                frFrSve = frmSave;
                                frmSave = string.Empty;
                            }

                            this.ReportError(this,
                                frmSave,
                                frFrSve, TaxEngineSeverity.INFOS);

                        }
                    }

                    // The panel is disposed only on this OK path and on the two refusals above.
                    saveFileDialog.Dispose();
                }
            }
            catch (Exception ex)
            {
                // Every exception in the save ends here, with the path tried, the exception
                // message and version details, in English or French.
                this.ReportError(this,
                    "Unable to save the return to file name:" + savedFile + ".\nError details: " + ex.Message +
                    "\nStudioTax Version: " + TaxFormProcessor.CurrentVersion + "  Date: " + TaxFormProcessor.BuildDate +
                      "\n.Net Framework version: " + System.Environment.Version
                    ,
                    "Impossible d'enregistrer la declaration:" + savedFile + "\nErreur: " + ex.Message +
                    "\nStudioTax Version: " + TaxFormProcessor.CurrentVersion + "  Date: " + TaxFormProcessor.BuildDate +
                    "\n.Net Framework version: " + System.Environment.Version
                    , TaxEngineSeverity.ERROR);
            }
        }

        /// <summary>
        /// Lets the user pick one ".13t" file and opens it. On success the start window is hidden,
        /// the editor is shown, and the application delegate is told a return is open so it can
        /// update its menus.
        /// </summary>
        public void OpenReturn()
        {
            NSOpenPanel openFileDialog = NSOpenPanel.OpenPanel;
            openFileDialog.FloatingPanel = true;

            openFileDialog.AllowedFileTypes = new string[] {"13t"};
            openFileDialog.AllowsMultipleSelection = false;

            // The panel hides while the application is not active.
            openFileDialog.HidesOnDeactivate = true;

            string path = String.Empty;
            // 1 is the OK response. On any other response path stays empty and nothing more
            // happens.
            if (openFileDialog.RunModal() == 1)
            {
                path = openFileDialog.Url.Path;
                openFileDialog.CanHide = true;
            }

            if (path.Length != 0)
            {
                try
                {
                    // SetCursor picks the spinner of whichever window is visible at that call.
                    this.SetCursor(true);

                    // The path overload does the actual load through TaxReturnsMgr. False means
                    // the file was not opened, and then the windows stay as they are.
                    if (this.OpenReturn(path))
                    {
                        this.IsVisible = false;
                        _StudioTaxEditor.IsVisible = true;

                        AppDelegate del = NSApplication.SharedApplication.WeakDelegate as AppDelegate;
                        if (del != null)
                            del.ReturnOpen();
                    }
                }
                catch (Exception ex)
                {
                    this.ReportError(this,
                        "Unable to open the return.\nError details: " + ex.Message +
                        "\nStudioTax Version: " + TaxFormProcessor.CurrentVersion + "  Date: " + TaxFormProcessor.BuildDate +
                        "\n.Net Framework version: " + System.Environment.Version
                        ,
                        "Impossible d'ouvrir la declaration.\nErreur: " + ex.Message +
                        "\nStudioTax Version: " + TaxFormProcessor.CurrentVersion + "  Date: " + TaxFormProcessor.BuildDate +
                        "\n.Net Framework version: " + System.Environment.Version
                        , TaxEngineSeverity.ERROR);
                }
                finally
                {
                    this.SetCursor(false);
                }
            }
        }

        /// <summary>
        /// State is handed to the returns manager and copied back only on success. On failure this
        /// window keeps its previous return id, processor and file list.
        /// </summary>
        public bool OpenReturn(string filePath)
        {
            // TaxReturnsMgr receives this window as its ITaxReturnsMgr. Through it the manager can
            // call back into ReportError, GetPassword, SetCursor and TaxFileExplorer while it
            // loads.
            TaxReturnsMgr returnMgr = new TaxReturnsMgr(this);

            returnMgr.CurrentReturnId = this.currentReturnId;
            returnMgr.taxProcessor = this.taxProcessor;
            returnMgr.FileName = filePath;
            returnMgr.LoadedFiles = this.LoadedFiles;

            if (!returnMgr.OpenFile(filePath))
                return false;

            // The values changed by the manager are copied back only after a successful open, so
            // this window then follows the new active return.
            this.currentReturnId = returnMgr.CurrentReturnId;
            this.taxProcessor = returnMgr.taxProcessor;
            filePath = returnMgr.FileName;
            this.LoadedFiles = returnMgr.LoadedFiles;

            // _fileName follows the manager's file name, so Save writes back to the opened file.
            _fileName = returnMgr.FileName;
            return true;
        }

        #endregion Returns

        #region ---- Tool bar button handlers ----

        /// <summary>
        /// Starts a new return with import set, so the wizard imports a return before it is shown.
        /// </summary>
        [Action("ImportBnt:")]
        void ImportBnt(NSObject sender)
        {
            this.NewReturn(true);
        }

        /// <summary>
        /// A null TaxPayer, such as when no row is selected, is ignored.
        /// </summary>
        private void ActivateReturn(TaxPayer tp)
        {
            if (tp == null)
                return;

            this.taxProcessor = tp.Processor;
            // Activate switches the engine to the return with this SIN and gives back its id,
            // which CreateReturnUI and later saves rely on.
            this.currentReturnId = this.taxEngine.Activate(tp.SIN);

            try
            {
                this.SetCursor(true);
                this.CreateReturnUI();

                // The file name follows the selected return, so Save writes to that return's own
                // file.
                _fileName = taxEngine.FileName(taxEngine.ReturnName);
                SetTitle();
            }
            finally
            {
                this.SetCursor(false);
            }
        }

        /// <summary>
        /// Used when a processor was just rebuilt, by StartWizard and ReSetProvince. Unlike the
        /// TaxPayer overload it shows no spinner and leaves the file name and title alone.
        /// </summary>
        private void ActivateReturn(int sin, TaxProcessor proc)
        {
            this.taxProcessor = proc;
            this.currentReturnId = this.taxEngine.Activate(sin);

            this.CreateReturnUI();
        }

        /// <summary>
        /// Public form of CloseCurrent that drops its result.
        /// </summary>
        public void CloseReturn()
        {
            this.CloseCurrent();
        }

        /// <summary>
        /// Closes the active return after the save prompt. It returns false only when that prompt
        /// is cancelled, which DoExit uses to stop exiting.
        /// </summary>
        public bool CloseCurrent()
        {
            if (this.ConfirmSave() == DialogResult.Cancel)
                return false;

            try
            {
                this.SetCursor(true);

                // The SIN is read before Close, because the returns explorer finds the row to
                // remove by SIN.
                int sin = taxEngine.SIN;

                // The engine closes the active return first, then its row leaves the returns tree.
                taxEngine.Close();
                _taxExplorer.RemoveReturn(sin);

                // The closed return's file leaves the session's file list, so it can be opened
                // again later.
                if (LoadedFiles != null && LoadedFiles.Contains(_fileName))
                    LoadedFiles.Remove(_fileName);

                // When no return is left open, the forms are disposed and the start window comes
                // back. Otherwise the first remaining return is selected.
                if ((taxEngine.NumberOfReturns() == 0) || (TaxFileExplorer.ReturnsCount == 0))
                {
                    this._StudioTaxEditor.IsVisible = false;
                    this.IsVisible = true;

                    this.Title = "StudioTax " + TaxEngineManager.TAX_YEARST;

                    _fileName = String.Empty;

                    // Both form sets are disposed and nulled, so nothing keeps the closed return's
                    // pages.
                    if (federalForms != null)
                        federalForms.Dispose();

                    federalForms = null;

                    if (provincialForms != null)
                        provincialForms.Dispose();

                    provincialForms = null;

                    // The application delegate switches its menus to the no-return state.
                    AppDelegate del = NSApplication.SharedApplication.WeakDelegate as AppDelegate;
                    if (del != null)
                        del.MenuNoReturns();
                }
                else
                    TaxFileExplorer.Select(0);
            }
            finally
            {
                this.SetCursor(false);
            }

            return true;
        }

        /// <summary>
        /// Closes every open return in turn. It returns true when all are closed and false when the
        /// user cancels a save prompt. Exceptions thrown while reading the exit settings are
        /// ignored.
        /// </summary>
        public bool DoExit()
        {
            try
            {
                string bypass = ApplicationStorage.GetProperty("SuppressExitPrompt");
                string confirm = taxEngine.GetString("UserInfo", "Confirmation");

                if (bypass == null || !bypass.Equals("Yes"))
                {
                    if (this.TaxFileExplorer != null && this.TaxFileExplorer.ReturnsCount != 0 && confirm.Length < 4)
                    {
                    }
                }
            }catch(Exception)
            {
            }

            // Returns are closed one at a time. If the user cancels any save prompt the exit is
            // aborted, and the remaining returns stay open.
            while (this.TaxFileExplorer != null && this.TaxFileExplorer.ReturnsCount != 0)
            {
                if (!this.CloseCurrent())
                    return false;
            }

            return true;
        }

        #endregion button handlers
       
        /// <summary>
        /// Public entry for Save As, used by ConfirmSave when the return has no file name yet.
        /// </summary>
        public void SaveAsReturn()
        {
            TaxFileSaveAs();
        }

        /// <summary>
        /// The scale is set on the TaxFormComponent class, not on one page, so it applies to every
        /// canvas. NeedsRefresh then repaints them.
        /// </summary>
        public void Zoom(int factor)
        {
            TaxFormComponent.ScaleFactor = factor;
            TaxFormScrollableCanves.NeedsRefresh();
        }

        #region Create UI methods

        /// <summary>
        /// Called by StudioTaxEditor to create the provincial forms when following conditions are met:
        /// - When a new return is initialized
        /// - When a return is opened
        /// - When a return is selected from the works list
        /// </summary>
        protected void CreateProvTabGroup()
        {
            // The UserInfo "ResDec31" value is a province name in English or French, and it alone
            // selects the provincial form set.
            string propSymbol = taxEngine.GetData("UserInfo", "ResDec31").ToString();

            // A new tab group is made for each return, replacing the previous return's group.
            _provFormsTG = new FormTabPages(this._provincialTabGroup, this._formExplorer, false);

            switch (propSymbol)
            {
                // A province spelled the same in both languages, such as Ontario or Manitoba, has
                // one case. The others list both spellings.
                case "Ontario":
                    this.provincialForms = new StudioTaxOnForms(taxEngine, _provFormsTG, this.paperWidth, this.paperHeight);
                    break;
                case "Alberta":
                    this.provincialForms = new ZenleRexABForms(taxEngine, _provFormsTG, this.paperWidth, this.paperHeight);
                    break;
                case "British Columbia":
                case "Colombie-Britannique":
                    this.provincialForms = new ZenleRexBCForms(taxEngine, _provFormsTG, this.paperWidth, this.paperHeight);
                    break;
                case "Newfoundland and Labrador":
                case "Terre-Neuve-et-Labrador":
                    this.provincialForms = new ZenleRexNLForms(taxEngine, _provFormsTG, this.paperWidth, this.paperHeight);
                    break;
                case "Prince Edward Island":
                case "Île-du-Prince-Édouard":
                    this.provincialForms = new StudioTaxPEIForms(taxEngine, _provFormsTG, this.paperWidth, this.paperHeight);
                    break;
                case "Nova Scotia":
                case "Nouvelle-Écosse":
                    this.provincialForms = new ZenleRexNSForms(taxEngine, _provFormsTG, this.paperWidth, this.paperHeight);
                    break;
                case "New Brunswick":
                case "Nouveau-Brunswick":
                    this.provincialForms = new ZenleRexNBForms(taxEngine, _provFormsTG, this.paperWidth, this.paperHeight);
                    break;
                case "Québec":
                    this.provincialForms = new StudioTaxQCForms(taxEngine, _provFormsTG, this.paperWidth, this.paperHeight);
                    break;
                case "Manitoba":
                    this.provincialForms = new ZenleRexMBForms(taxEngine, _provFormsTG, this.paperWidth, this.paperHeight);
                    break;
                case "Saskatchewan":
                    this.provincialForms = new StudioTaxSKForms(taxEngine, _provFormsTG, this.paperWidth, this.paperHeight);
                    break;
                case "Northwest Territories":
                case "Territoires du Nord-Ouest":
                    this.provincialForms = new StudioTaxNWTForms(taxEngine, _provFormsTG, this.paperWidth, this.paperHeight);
                    break;
                case "Yukon":
                    this.provincialForms = new StudioTaxYTForms(taxEngine, _provFormsTG, this.paperWidth, this.paperHeight);
                    break;
                case "Nunavut":
                    this.provincialForms = new ZenleRexNUForms(taxEngine, _provFormsTG, this.paperWidth, this.paperHeight);
                    break;
                default:
                    // Catches other spellings of Quebec, e.g. "Quebec" without the accent, which
                    // still starts with "Qu" and ends with "bec".
                    if (propSymbol.StartsWith("Qu") && propSymbol.EndsWith("bec"))
                        this.provincialForms = new StudioTaxQCForms(taxEngine, _provFormsTG, this.paperWidth, this.paperHeight);
                    else
                        this.ReportError(this, "Province or territory " + propSymbol + " not supported yet"
                            , "Province ou territoire " + propSymbol + " non traiter"
                            , TaxEngineSeverity.ERROR);
                    break;
            }

            // InitForms prepares the form set before AddForms adds its forms to the tab group.
            if (this.provincialForms != null)
            {
                this.provincialForms.InitForms();
                this.provincialForms.AddForms();
            }
        }

        /// <summary>
        /// Called by StudioTaxEditor to create the federal forms when following conditions are met:
        /// - When a new return is initialized
        /// - When a return is opened
        /// - When a return is selected from the works list
        /// </summary>
        protected void CreateFedSchedulesTabGroup()
        {
            // The federal schedules group is rebuilt for each return, after the T1 pages.
            _fedSchedTG = new FormTabPages(this._federalFormsTabGroup, this._formExplorer, true);

            // Built at the same paper size as the provincial forms.
            this.federalForms = new StudioTaxFedForms(taxEngine, _fedSchedTG, this.paperWidth, this.paperHeight);
            this.federalForms.InitForms();

            // AllForms has one slot per known form, and a slot may be null.
            ZenleRexForm[] forms = this.federalForms.AllForms;

            // Slots 0 to 3 of AllForms are the mandatory forms. They are always marked loaded and
            // listed in the explorer before the optional forms are added.
            for (int i = 0; i < 4; i++) //t1 first 4 forms are mandatory
            {
                if (forms[i] != null)
                {
                    forms[i].loaded = true; //Mandatoy forms are always created
                    _formExplorer.AddFedForm(forms[i].name, forms[i].ShortDesc);
                }
            }

            // Adds the remaining forms of the set after the mandatory ones.
            this.federalForms.AddForms();

            // The provincial forms must already exist here, because they replace some federal
            // forms. CreateReturnUI builds the provincial group first for this reason.
            if (provincialForms != null)
                this.provincialForms.ReplaceFedForms(this.federalForms);
        }
        #endregion Create UI methods

        #region Error reporting
        /// <summary>
        /// Shows enMsg when the form language is English and frMsg otherwise, with a localized
        /// title. Any severity other than INFOS and WARNING keeps the error icon and title.
        /// </summary>
        private void ReportError(object sender, string enMsg, string frMsg, TaxEngineSeverity sev)
        {
            MessageBoxIcon icon = MessageBoxIcon.Error;
            string titleEn = " Error";
            string titleFr = " Erreur";

            switch (sev)
            {
                case TaxEngineSeverity.INFOS:
                    icon = MessageBoxIcon.Information;
                    titleEn = " Information";
                    titleFr = " Information";
                    break;
                case TaxEngineSeverity.WARNING:
                    icon = MessageBoxIcon.Warning;
                    titleEn = " Warning";
                    titleFr = " Advertisement";
                    break;
            }

            if (TaxApplication.taxFormLanguage == TaxFormLanguage.ENGLISH)
                Utilities.ShowMessage(this.ActiveWindow, enMsg, "StudioTax " + TaxEngineManager.TAX_YEARST + titleEn, MessageBoxButtons.Close, icon);
            else
                Utilities.ShowMessage(this.ActiveWindow, frMsg, "StudioTax " + TaxEngineManager.TAX_YEARST + titleFr, MessageBoxButtons.Close, icon);
        }

        /// <summary>
        /// One message for both languages. Only the title follows the language, and the French
        /// title is set only for errors.
        /// </summary>
        private void ReportError(object sender, string Msg, TaxEngineSeverity sev)
        {
            MessageBoxIcon icon = MessageBoxIcon.Error;
            string titleEn = " Error";

            if (TaxApplication.taxFormLanguage == TaxFormLanguage.FRENCH)
                titleEn = " Erreur";

            switch (sev)
            {
                case TaxEngineSeverity.INFOS:
                    icon = MessageBoxIcon.Information;
                    titleEn = " Information";
                    break;
                case TaxEngineSeverity.WARNING:
                    icon = MessageBoxIcon.Warning;
                    titleEn = " Information";
                    break;
            }

            Utilities.ShowMessage(this.ActiveWindow, Msg, "StudioTax " + TaxEngineManager.TAX_YEARST + titleEn, MessageBoxButtons.Close, icon);
        }
        #endregion Error reporting

        #region ---- Options ----

        /// <summary>
        /// The options dialog runs modally over whichever window is active.
        /// </summary>
        public void SetOptions()
        {
            Options options = new Options();
            options.ShowModal(this.ActiveWindow);
        }

        #endregion ---- Options ----

        /// <summary>
        /// Sets the static refresh option shared by every TaxFormPage.
        /// </summary>
        private void InitFormsRefresh()
        {
            // The refresh option defaults to 2 when "FormsRefresh" is missing or is not an
            // integer.
            int val = 2;
            TaxFormPage.FormsRefreshOption = val;

            string val2 = ApplicationStorage.GetProperty("FormsRefresh");
            if (!string.IsNullOrEmpty(val2))
            {
                // TryParse sets val to 0 when it fails, so the option is assigned only on success
                // and otherwise keeps 2.
                if (Int32.TryParse(val2, out val))
                    TaxFormPage.FormsRefreshOption = val;
            }
        }
        #region ---- Public methods ----
        ///
        /// ----- Implements ITaxReturnsMgr interface-----
        ///

        #region ITaxReturnsMgr interface
        public ITaxExplorer TaxFileExplorer
        {
            // The returns explorer, seen through ITaxExplorer, e.g. by DoExit and CloseCurrent to
            // count and select returns.
            get
            {
                return _taxExplorer;
            }
        }

        /// <summary>
        /// Fixed answers for the returns manager: not an enterprise edition and no database
        /// services.
        /// </summary>
        public bool Enterprise
        {
            get
            {
                return false;
            }
        }

        public bool DBServicesEnabled
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Runs the spinner of the editor when it is visible and otherwise the spinner of this
        /// window. The choice is made at each call.
        /// </summary>
        public void SetCursor(bool busy)
        {
            if( busy)
            {
                if (_StudioTaxEditor.IsVisible)
                    _spinnerEdt.StartAnimation(_StudioTaxEditor);
                else
                    this._spinner.StartAnimation(this);
            }
            else
            {
                if (_StudioTaxEditor.IsVisible)
                    _spinnerEdt.StopAnimation(_StudioTaxEditor);
                else
                    this._spinner.StopAnimation(this);
            }

        }

        /// <summary>
        /// Called by the returns manager. The title and icon are the same for every severity, and
        /// only the message follows the language.
        /// </summary>
        public void ReportError(string msgE, string msgF, TaxEngineSeverity sev)
        {
            if (TaxApplication.taxFormLanguage == TaxFormLanguage.ENGLISH)
                Utilities.ShowMessage(this.ActiveWindow, msgE, "StudioTax Error", MessageBoxButtons.Close, MessageBoxIcon.Error);
            else
                Utilities.ShowMessage(this.ActiveWindow, msgF,"Erreur StudioTax", MessageBoxButtons.Close, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Informational message with an OK button, placed on ActiveWindow. It returns true in
        /// every case.
        /// </summary>
        public bool ShowMessage(string title, string message)
        {
            Utilities.ShowMessage(ActiveWindow, message, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return true;

        }

        /// <summary>
        /// The returns manager asks for a password here when a file needs one, and errMsg is shown
        /// in the password sheet.
        /// </summary>
        public string GetPassword(string errMsg, string backupLink, out int ret)
        {
            string pass = string.Empty;
            if (ShowGetPAssword(errMsg, out pass))
            {
                // ret is 1 when OK is pressed and 0 when the dialog is cancelled. A cancelled
                // dialog always returns an empty password.
                ret = 1; //OK
                return pass;
            }

            ret = 0; //cancel

            return string.Empty;
        }

        /// <summary>
        /// Read fresh at each access, so it always follows the engine manager TaxApplication holds
        /// as current at that moment, also right after an Activate.
        /// </summary>
        private TaxEngineManager taxEngine
        {
            get
            {
                return TaxApplication.CurrentEngineManager;
            }
        }


        #endregion ITaxReturnsMgr interface

        /// <summary>
        /// Rebuilds the whole editor for the active return: forms explorer, provincial forms, the
        /// four T1 pages, the federal schedules, the summary page and the T-slip rows. An exception
        /// anywhere stops the rebuild and is shown as "Unexpected error".
        /// </summary>
        public void CreateReturnUI()
        {
            try
            {
                // UserInfo is refreshed first, so the province read in CreateProvTabGroup is
                // current.
                this.taxEngine.RefreshTable("UserInfo");

                // Empties the three headings of the forms tree; the headings themselves stay.
                _formExplorer.Clear();

                // The provincial group is built first because the four T1 page file names come
                // from provincialForms. If the province is unsupported, provincialForms stays null
                // and the page creation below throws into the catch.
                this.CreateProvTabGroup();

                //create t1 pages
                TaxFormPage tfp1 = new TaxFormPage( this.taxEngine,
                    -1,
                    this.paperWidth,
                    this.paperHeight,
                    0,
                    tfdFileRepository + this.provincialForms.T1P1, true);

                TaxFormPage tfp2 = new TaxFormPage( this.taxEngine,
                    -1,
                    this.paperWidth,
                    this.paperHeight,
                    0,
                    tfdFileRepository + this.provincialForms.T1P2, true);

                TaxFormPage tfp3 = new TaxFormPage( this.taxEngine,
                    -1,
                    this.paperWidth,
                    this.paperHeight,
                    0, 
                    tfdFileRepository + this.provincialForms.T1P3, true);

                TaxFormPage tfp4 = new TaxFormPage( this.taxEngine,
                    -1,
                    this.paperWidth,
                    this.paperHeight,
                    0,
                     tfdFileRepository + this.provincialForms.T1P4, true);

                // Tabs 0 to 3 receive pages 1 to 4. This order matches the "T1 Page N" rows, so
                // the explorer handler's N - 1 index reaches the right tab.
                _t1GeneralTabGroup.Items[0].View = new TaxFormScrollableCanves(tfp1);
                _t1GeneralTabGroup.Items[1].View = new TaxFormScrollableCanves(tfp2);
                _t1GeneralTabGroup.Items[2].View = new TaxFormScrollableCanves(tfp3);
                _t1GeneralTabGroup.Items[3].View = new TaxFormScrollableCanves(tfp4);

                // These names follow the "T1 Page N" pattern that the selection handler parses.
                _formExplorer.AddFedForm("T1 Page 1", "T1 Page 1");
                _formExplorer.AddFedForm("T1 Page 2", "T1 Page 2");
                _formExplorer.AddFedForm("T1 Page 3", "T1 Page 3");
                _formExplorer.AddFedForm("T1 Page 4", "T1 Page 4");

                // Federal schedules come after the T1 rows, so the mandatory federal forms are
                // listed below them.
                this.CreateFedSchedulesTabGroup();

                // The summary page uses a fixed 600 x 770 size, not the paper size, so that it
                // fits the explorer's summary pane.
                TaxFormPage sum = new TaxFormPage(this.taxEngine,
                    -1,
                    600,
                    770,
                    0,
                    tfdFileRepository + "Federal\\Summary.tfd", false);

                // Auto refresh keeps the summary in step with edits made on other forms.
                sum.SetAutoRefresh();

                // The summary page is placed at a fixed origin inside the explorer's summary view.
                sum.SetFrameOrigin(new PointF(3, -475));
                this.taxExplorerSummaryView.AddSubview(sum);

                // T-slip rows come last, under the T Slips heading.
                AddTslipToTree();
            }
            catch (Exception ex)
            {
                ShowMessage("Unexpected error", ex.Message);
            }
        }

        /// <summary>
        /// The first argument is the name that ShowTSlip receives when the row is chosen, and the
        /// second is the text shown. For example, "T4AOAS" is listed as "T4A(OAS)". Each AddTslip
        /// reloads and expands the tree.
        /// </summary>
        private void AddTslipToTree()
        {
            _formExplorer.AddTslip("T4", "T4");
            _formExplorer.AddTslip("RC62", "RC62");

            _formExplorer.AddTslip("T4A", "T4A");
            _formExplorer.AddTslip("T4E", "T4E");
            _formExplorer.AddTslip("T4F", "T4F");
            _formExplorer.AddTslip("T4RSP", "T4RSP");
            _formExplorer.AddTslip("T4RIF", "T4RIF");
            _formExplorer.AddTslip("T4PS", "T4PS");
            _formExplorer.AddTslip("T4AOAS", "T4A(OAS)");
            _formExplorer.AddTslip("T4AP", "T4A(P)");
            _formExplorer.AddTslip("T4ARCA", "T4A-RCA");

            _formExplorer.AddTslip("T5", "T5");
            _formExplorer.AddTslip("T5007", "T5007");
            _formExplorer.AddTslip("T5008", "T5008");
            _formExplorer.AddTslip("T3", "T3");
            _formExplorer.AddTslip("T5013", "T5013");
            _formExplorer.AddTslip("T10", "T10");
            _formExplorer.AddTslip("T2202", "T2202");
        }

        /// <summary>
        /// Sets the editor title as given.
        /// </summary>
        public void SetTitle(string title)
        {
            _StudioTaxEditor.Title = title;
        }

        /// <summary>
        /// Title as "… - first last - path". It is empty after the last dash while _fileName is
        /// empty.
        /// </summary>
        public void SetTitle()
        {
            string fname = this.taxEngine.GetData("UserInfo", "FirstName").ToString();
            string lname = this.taxEngine.GetData("UserInfo", "LastName").ToString();

            _StudioTaxEditor.Title = "StudioTax " + TaxEngineManager.TAX_YEARST + " - " + fname + " " + lname + " - " + _fileName;
        }

        public void ReturnLoaded(bool isNewRet)
        {
        }

        public void ReturnSelected(int sin, TaxProcessor proc)
        {
        }
        #endregion Public interface

        public void InitT183()
        {
        }

        /// <summary>
        /// Opens the installed help index through the workspace, so the default handler for .htm
        /// files shows it.
        /// </summary>
        [Action("HelpBnt:")]
        void HelpBnt(NSObject sender)
        {
            NSWorkspace.SharedWorkspace.OpenUrl(new NSUrl("file:///" + ZenleRex.TaxEngine.ApplicationStorage.InstallDir + @"Support/WebHelp/index.htm"));
        }

        [Action("ToolBarHelp:")]
        void ToolBarHelp(NSObject sender)
        {
            NSWorkspace.SharedWorkspace.OpenUrl(new NSUrl("file:///" + ZenleRex.TaxEngine.ApplicationStorage.InstallDir + @"Support/WebHelp/index.htm"));
        }

        [Action("TutorielsBnt:")]
        void TutorielsBnt(NSObject sender)
        {
            // Opens the tutorials page of the installed help.
            NSWorkspace.SharedWorkspace.OpenUrl(new NSUrl("file:///" + ZenleRex.TaxEngine.ApplicationStorage.InstallDir + @"Support/WebHelp/scr/Tutorials.htm")); 
        }

        [Action("HowToBnt:")]
        void HowToBnt(NSObject sender)
        {
            // Opens the how-to page of the installed help.
            NSWorkspace.SharedWorkspace.OpenUrl(new NSUrl("file:///" + ZenleRex.TaxEngine.ApplicationStorage.InstallDir + @"Support/WebHelp/scr/How_to_....htm")); 

        }
#region interface

        /// <summary>
        /// Prefix of every embedded resource name, e.g. assemblyName + ".ToolBar.new.png".
        /// </summary>
        public static string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;

        /// <summary>
        /// Indexes here follow their own order and include "T5006" at 12, which has no row in the
        /// forms tree. Each case goes through ShowTslipForm, which first selects the T-slip tab.
        /// </summary>
        public void gotoTSlip(int indx)
        {
            // The index selects a slip type. An index with no case shows nothing.
            switch (indx)
            {
                case 0:
                    this.ShowTslipForm("T4");
                    break;
                case 1:
                    this.ShowTslipForm("RC62");
                    break;
                case 2:
                    this.ShowTslipForm("T4A");
                    break;
                case 3:
                    this.ShowTslipForm("T4E");
                    break;
                case 4:
                    this.ShowTslipForm("T4F");
                    break;
                case 5:
                    this.ShowTslipForm("T4RSP");
                    break;
                case 6:
                    this.ShowTslipForm("T4RIF");
                    break;
                case 7:
                    this.ShowTslipForm("T4PS");
                    break;
                case 8:
                    this.ShowTslipForm("T4AOAS");
                    break;
                case 9:
                    this.ShowTslipForm("T4AP");
                    break;
                case 10:
                    this.ShowTslipForm("T4ARCA");
                    break;
                case 11:
                    this.ShowTslipForm("T5");
                    break;
                case 12:
                    this.ShowTslipForm("T5006");
                    break;
                case 13:
                    this.ShowTslipForm("T5007");
                    break;
                case 14:
                    this.ShowTslipForm("T5008");
                    break;
                case 15:
                    this.ShowTslipForm("T3");
                    break;
                case 16:
                    this.ShowTslipForm("T5013");
                    break;
                case 17:
                    this.ShowTslipForm("T10");
                    break;
                case 18:
                    this.ShowTslipForm("T2202");
                    break;
            }
        }

        public void gotoRL(int indx)
        {
            // Only the RL-1 relevé has a slip definition; it is shown on the relevés tab.
            if (indx != 0)
                return;
            // The RL page sits on the second tab (index 1) of the slip tab group, inside the
            // T-slip tab.
            _mainTabGroup.Select(_tslipTabView);
            _tslipsTabGroup.Select(_tslipsTabGroup.Items[1]);
            // RL-1 opens at its first slip.
            this.ShowRLlip("RL1", 0);
        }

        /// <summary>
        /// Index counts from 0 here, so T1Page(0) shows page 1.
        /// </summary>
        public void T1Page(int index)
        {
            _mainTabGroup.Select(_t1TabView);

            NSTabViewItem item = _t1GeneralTabGroup.Items[index];
            if (item != null) _t1GeneralTabGroup.Select(item);
        }

        /// <summary>
        /// For an unlinked return no question is asked and false is returned. Otherwise the user is
        /// asked whether to copy the named form, and only Yes gives true.
        /// </summary>
        public bool ConfirmCopy(string form)
        {
            if (!taxEngine.IsLinkedReturns)
                return false;

            DialogResult res = Utilities.ShowMessage(this.ActiveWindow,
                 TaxEngineNLS.ErrorMessage1(MSGID.galnevanMess312, form),
                 "StudioTax " + TaxEngineManager.TAX_YEARST, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            return (DialogResult.Yes == res);
        }

        public void ShowFS12Att()
        {
            // Opens the named form through AddTaxForm.
            AddTaxForm("S12Att");
        }

        public void ShowFS3Att()
        {
            // Opens the named form through AddTaxForm.
            AddTaxForm("FS3Attach");
        }

        /// <summary>
        /// Edits the rows of the given table in a list dialog, whose title is msgE in English and
        /// msgF otherwise.
        /// </summary>
        public void ShowDetailedAmount(string table, string msgE, string msgF)
        {
            EditAmountList aGrid = new EditAmountList(table, true);

            aGrid.Window.Title = (TaxApplication.taxFormLanguage == TaxFormLanguage.ENGLISH) ? msgE : msgF;
            aGrid.ShowModal(_StudioTaxEditor);
        }

        public void ShowT1Line104()
        {
            // Modal over the editor.
            var dialog = new T1Line104();
            dialog.ShowModal(this._StudioTaxEditor);
        }

        public void ShowTslipForm(string form)
        {
            _mainTabGroup.Select(_tslipTabView);
            // Selects the T-slip tab before showing the slip, so the page is visible when it
            // appears.
            this.ShowTSlip(form, 0);
        }

        public void ShowT1Line130()
        {
            // Modal over the editor.
            var dialog = new T1Line130();
            dialog.ShowModal(this._StudioTaxEditor);
        }

        public void ShowT1Line115()
        {
            // Modal over the editor.
            var dialog = new T1Line115();
            dialog.ShowModal(this._StudioTaxEditor);
        }

        /// <summary>
        /// Federal names take precedence: the provincial set is searched only when the federal set
        /// does not know the name. A name neither set knows shows nothing.
        /// </summary>
        public void AddTaxForm(string toForm)
        {
            bool newForm = false;
            string formDesc = string.Empty;

            // The federal forms are searched first and the provincial forms only if the name is
            // not federal. The explorer is refreshed only when a new form instance was created.
            if (federalForms.GoToForms(toForm, out newForm))
            {
                _mainTabGroup.Select(_fedTabView);
                ZenleRexForm form = federalForms.FindForm(toForm);
                if (form != null)
                    formDesc = form.ShortDesc;

                _fedSchedTG.ActivateTab(toForm);
            }
            else if (provincialForms.GoToForms(toForm, out newForm))
            {
                _mainTabGroup.Select(_provTabView);
                ZenleRexForm form = provincialForms.FindForm(toForm);
                if (form != null)
                    formDesc = form.ShortDesc;

                _provFormsTG.ActivateTab(toForm);
            }

            // newForm holds what the last GoToForms call reported.
            if (newForm)
            {
                _taxExplorer.Refresh();
            }
        }


        public void ShowT1Line6802()
        {
            // Modal over the editor.
            T1Lin6802 t1Line125 = new T1Lin6802();
            t1Line125.ShowModal(_StudioTaxEditor);
        }

        /// <summary>
        /// Opens the help index whatever form or field asked for help.
        /// </summary>
        public void ShowFormHelp(string tab, string col)
        {
            NSWorkspace.SharedWorkspace.OpenUrl(new NSUrl("file:///" + ZenleRex.TaxEngine.ApplicationStorage.InstallDir + @"Support/WebHelp/index.htm"));
        }

        public DateTime PickDate(DateTime maxDate, DateTime dateVal, out bool isClear)
        {
            isClear = true;
            return new DateTime();
        }

        public void ShowT1Line207()
        {
            T1AdditionalInputManager.Show_Line207();
        }

        public void ShowT1Line256()
        {
            T1AdditionalInputManager.Show_Line256();
        }

        public void ShowMedicaExp()
        {
            // Shares the medical expenses dialog.
            this.MedicalExpenses();
        }

        public void ShowRRSP()
        {
            // Shares the toolbar's RRSP dialog.
            this.RRSP();
        }

        public void ShowDEPS()
        {
            // The toolbar handler does not read its sender, so null is passed.
            this.ToolBarDependants(null);
        }

        public void ShowMovingExpenses()
        {
            // The "(1)" suffix names the first copy of the form.
            this.AddTaxForm("FT1M(1)");
        }
        public void ShowFT777()
        {
            this.AddTaxForm("FT777(1)");
        }
        
        public void ShowFT776()
        {
            this.AddTaxForm("FT776(1)");
        }
        public void ShowTP128()
        {
            AddTaxForm("TP128(1)");
        }
        public void ShowFT2042()
        {
            this.AddTaxForm("FT2042(1)");
        }

        /// <summary>
        /// Only 0, 6, 12 and 18 select a form. Any other type opens nothing.
        /// </summary>
        public void ShowFT2124(int type)
        {
            switch (type)
            {
                case 0:
                    AddTaxForm("FT2124(1)");
                    break;
                case 6:
                    AddTaxForm("FT2124C(1)");
                    break;
                case 12:
                    AddTaxForm("FT2032(1)");
                    break;
                case 18:
                    AddTaxForm("FT2121(1)");
                    break;
            }

        }

        /// <summary>
        /// Returns the index the picker holds after its modal session ends.
        /// </summary>
        public int PickDependantId()
        {
            DependantPicker picker = new DependantPicker();
            picker.ShowModal(_StudioTaxEditor);
            return picker.T778Index;
        }

        public void ShowDonations()
        {
            this.CharitableDonations();
        }


        /// <summary>
        /// The list dialog gets the table, column and row it edits.
        /// </summary>
        public void ListSelection(ListSelectionType type, string tab, string col, int row)
        {
            ListSelection list = new ListSelection(type, tab, col, row);
            list.ShowModal(_StudioTaxEditor);
        }

        /// <summary>
        /// The dialog starts from the status mapped from the stored code, and MStatus is read back
        /// after it closes.
        /// </summary>
        public void MaritalStatusChange()
        {
            MaritalStatusChange mstDialog = new MaritalStatusChange();

            string msval = taxEngine.GetData("UserInfo", "MaritalStatus").ToString();

            // Marital status codes "1" and "2" map to M and "3" maps to W. Every other value,
            // including an empty one, maps to S.
            if (msval.Equals("1") || msval.Equals("2"))
                mstDialog.MStatus = 'M';
            else if (msval.Equals("3"))
                mstDialog.MStatus = 'W';
            else
                mstDialog.MStatus = 'S';

            mstDialog.ShowModal(_StudioTaxEditor);

            // Spouse income is asked for only when the dialog leaves S and the NETFILE check box
            // L5522_1 is checked.
            if (mstDialog.MStatus == 'S' && taxEngine.IsChecked("NETFILE", "L5522_1"))
            {
                T1AdditionalInputManager.Show_SpouceInc();
                double spincome = taxEngine.GetValue("UserInfo", "SpouceNetIncome");

                // Spouse income within ±0.001 of zero counts as not entered. The prompt repeats
                // until an amount is entered or "no income" is set to "Yes".
                while ((spincome - 0.001 < 0) && (spincome + 0.001 > 0)
                        && !taxEngine.GetData("UserInfo", "SpouseNoInc").ToString().Equals("Yes"))
                {
                    this.ShowError(TaxEngineNLS.ErrorMessage(MSGID.galnevanMess059));
                    T1AdditionalInputManager.Show_SpouceInc();
                    spincome = taxEngine.GetValue("UserInfo", "SpouceNetIncome");
                }
            }
        }

        /// <summary>
        /// One message shown as an error, titled in the current language.
        /// </summary>
        public void ShowError(string error)
        {
            ReportError(this, error, TaxEngineSeverity.ERROR);
        }

        /// <summary>
        /// Two-language form that goes to the public ReportError.
        /// </summary>
        public void ShowError(string enMsg, string frMsg, TaxEngineSeverity sev)
        {
            ReportError(enMsg, frMsg, sev);
        }

        public void ShowNLInsert()
        {
            // Opens the NL insert page of the installed help.
            NSWorkspace.SharedWorkspace.OpenUrl(new NSUrl("file:///" + ZenleRex.TaxEngine.ApplicationStorage.InstallDir + @"Support/WebHelp/scr/NLInsert.htm"));
        }

        /// <summary>
        /// The logging income dialog exists only for BC and QC. Every other province does nothing.
        /// </summary>
        public void ShowLogging()
        {
            if (taxProcessor.ProvSymbol.Equals("BC") || taxProcessor.ProvSymbol.Equals("QC"))
                T1AdditionalInputManager.Show_LoggingInc();
            else
                return;
        }

        public void ShowMBL6130()
        {
            // Modal over the editor.
            var dialog = new MBL6130Info();
            dialog.ShowModal(this._StudioTaxEditor);
        }

        public void ShowTP1Line128()
        {
            // Line 128 of the TP-1 is the rental income of the TP-128 forms.
            ShowTP128();
        }

        /// <summary>
        /// Prints the T1013 pages alone through the print helper view.
        /// </summary>
        public void FileT1013()
        {
            // A T1013 is signed and mailed: its pages alone go through the return's print path.
            this._printHelperView.taxProcessor = this.taxProcessor;
            this._printHelperView.federalForms = this.federalForms;
            this._printHelperView.provincialForms = this.provincialForms;
            this._printHelperView.PrintProvOnly = false;
            this._printHelperView.ForRecords = false;
            this._printHelperView.Print2DBar = false;
            this._printHelperView.NetfileExclYes = false;
            // Every flag is set explicitly, so settings left by an earlier print do not carry
            // over.
            this._printHelperView.PartialReturn = true;
            this._printHelperView.OnlyForm = "T1013";
            try
            {
                this._printHelperView.Print();
            }
            finally
            {
                // Cleared in finally, so a later full print is not limited to T1013, even when
                // printing threw.
                this._printHelperView.OnlyForm = null;
            }
        }

        public void ShowOntarioONBENHelp()
        {
            // The ON-BEN form itself tells what the application asks for.
            AddTaxForm("OnBen");
        }

        /// <summary>
        /// The dialog reads and stores the two dates itself, then shows as a sheet over the editor.
        /// </summary>
        public void ShowCPT30()
        {
            CPT30Info dialog = new CPT30Info();
            dialog.ShowModal(this._StudioTaxEditor);
        }
        #endregion 

        #region Tool bar intialization
        /// <summary>
        /// Loads each toolbar and start-window image from the embedded resources and titles the
        /// buttons. A missing resource or font throws out of this method, and AwakeFromNib then
        /// stops the application.
        /// </summary>
        private void InitToolBar()
        {
            Assembly _assembly = Assembly.GetExecutingAssembly();

            //init top tool bar
            Stream s = _assembly.GetManifestResourceStream(assemblyName + ".ToolBar.ToolBarBgrn.png");
            // The toolbar background is drawn at the size of _toolImage1, and both image views
            // share the same image object.
            _toolBarImage.Image = _toolImage1.Image = ImageFromStream(s, new SizeF((float)_toolImage1.Bounds.Width, (float)_toolImage1.Bounds.Height));

            s = _assembly.GetManifestResourceStream(assemblyName + ".ToolBar.new.png");
            // The start window and the editor toolbar have their own New and Open buttons, and
            // both get the same title and image.
            SetButtonTitle(_toolBnt1New, "New", NSColor.White, 12);
            SetButtonTitle(_toolBarNew, "New", NSColor.White, 12);
            _toolBarNew.Image = _toolBnt1New.Image = ImageFromStream(s, new SizeF(60, 40));

            s = _assembly.GetManifestResourceStream(assemblyName + ".ToolBar.open.png");
            SetButtonTitle(_toolBnt1Open, "Open", NSColor.White, 12);
            SetButtonTitle(_toolBarOpen, "Open", NSColor.White, 12);
            _toolBarOpen.Image = _toolBnt1Open.Image = ImageFromStream(s, new SizeF(60, 40));

            s = _assembly.GetManifestResourceStream(assemblyName + ".ToolBar.save.png");
            SetButtonTitle(_toolBarSave, "Save", NSColor.White, 12);
            _toolBarSave.Image = ImageFromStream(s, new SizeF(60, 40));

            s = _assembly.GetManifestResourceStream(assemblyName + ".ToolBar.printer.png");
            SetButtonTitle(_toolBarPrint, "Print", NSColor.White, 12);
            _toolBarPrint.Image = ImageFromStream(s, new SizeF(60, 40));

            s = _assembly.GetManifestResourceStream(assemblyName + ".ToolBar.wizard.png");
            SetButtonTitle(_toolBarWizard, "Wizard", NSColor.White, 12);
            _toolBarWizard.Image = ImageFromStream(s, new SizeF(60, 40));

            s = _assembly.GetManifestResourceStream(assemblyName + ".ToolBar.dependants.png");
            SetButtonTitle(_toolBarDepend, "Dependants", NSColor.White, 12);
            _toolBarDepend.Image = ImageFromStream(s, new SizeF(60, 40));

            s = _assembly.GetManifestResourceStream(assemblyName + ".ToolBar.rrsp.png");
            SetButtonTitle(_toolBarRRSP, "RRSP/HBP/LLP", NSColor.White, 12);
            _toolBarRRSP.Image = ImageFromStream(s, new SizeF(60, 40));

            s = _assembly.GetManifestResourceStream(assemblyName + ".ToolBar.optimizer.png");
            SetButtonTitle(_toolBarOptimizer, "Optimizer", NSColor.White, 12);
            _toolBarOptimizer.Image = ImageFromStream(s, new SizeF(60, 40));

            s = _assembly.GetManifestResourceStream(assemblyName + ".ToolBar.validate.png");
            SetButtonTitle(_toolBarValidate, "Validate", NSColor.White, 12);
            _toolBarValidate.Image = ImageFromStream(s, new SizeF(60, 40));

            s = _assembly.GetManifestResourceStream(assemblyName + ".ToolBar.forms.png");
            SetButtonTitle(_toolBarForms, "Forms", NSColor.White, 12);
            _toolBarForms.Image = ImageFromStream(s, new SizeF(60, 40));

            s = _assembly.GetManifestResourceStream(assemblyName + ".ToolBar.netfile.png");
            SetButtonTitle(_toolBarNetfile, "NETFILE", NSColor.White, 12);
            _toolBarNetfile.Image = ImageFromStream(s, new SizeF(60, 40));

            s = _assembly.GetManifestResourceStream(assemblyName + ".ToolBar.help.png");
            SetButtonTitle(_toolBarHelp, "Help", NSColor.White, 12);
            _toolBarHelp.Image = ImageFromStream(s, new SizeF(60, 40));

            s = _assembly.GetManifestResourceStream(assemblyName + ".ToolBar.Upload.png");
            SetButtonTitle(_toolbarImport, "Import 2012 return", NSColor.White, 12);
            _toolbarImport.Image = ImageFromStream(s, new SizeF(60, 40));

            //Initialize other images
            s = _assembly.GetManifestResourceStream(assemblyName + ".images.canada_bkgrnd.jpg");
            // The start-window background image is drawn at 800 x 810 points.
            _backgroundImage.Image = ImageFromStream(s, new SizeF(800, 810));

            s = _assembly.GetManifestResourceStream(assemblyName + ".images.Help.png");
            // The start-window buttons use size 20 titles and 100 x 100 images.
            SetButtonTitle(_helpBnt, "Help...", NSColor.White, 20);
            _helpBnt.Image = ImageFromStream(s, new SizeF(100, 100));

            s = _assembly.GetManifestResourceStream(assemblyName + ".images.Book library.png");
            SetButtonTitle(_tutorielsBnt, "Tutorials...", NSColor.White, 20);
            _tutorielsBnt.Image = ImageFromStream(s, new SizeF(100, 100));

            s = _assembly.GetManifestResourceStream(assemblyName + ".images.Options.png");
            SetButtonTitle(_howToBnt, "How to...", NSColor.White, 20);
            _howToBnt.Image = ImageFromStream(s, new SizeF(100, 100));

            s = _assembly.GetManifestResourceStream(assemblyName + ".images.About.png");
            _aboutImage.Image = ImageFromStream(s, new SizeF(580, 96));

            s = _assembly.GetManifestResourceStream(assemblyName + ".images.Open.png");
            // The three large start buttons use 420 x 100 images.
            _openBnt.Image = ImageFromStream(s, new SizeF(420, 100));
            s = _assembly.GetManifestResourceStream(assemblyName + ".images.New.png");
            _newBnt.Image = ImageFromStream(s, new SizeF(420, 100));
            s = _assembly.GetManifestResourceStream(assemblyName + ".images.Import.png");
            _importBnt.Image = ImageFromStream(s, new SizeF(420, 100));

            s = _assembly.GetManifestResourceStream(assemblyName + ".images.facebook.png");
            _facebookBnt.Image = ImageFromStream(s, new SizeF(48, 48));
            s = _assembly.GetManifestResourceStream(assemblyName + ".images.donate.png");
            _donateBnt.Image = ImageFromStream(s, new SizeF(130, 55));
            s = _assembly.GetManifestResourceStream(assemblyName + ".images.certified.png");
            _certifiedImg.Image = ImageFromStream(s, new SizeF(130, 55));

            // Both labels become clickable links.
            Utilities.MakeLink(_facebookLbl, "https://www.facebook.com/ExampleTaxApp");
            Utilities.MakeLink(this._donateLbl, "http://www.taxapp-donate.example/en/?page=4");

            // Recent returns come last, after every button image is set.
            InitRecentReturns();
        }

        /// <summary>
        /// Opens the donation page in the default browser.
        /// </summary>
        [Action("Donate:")]
        void Donate(NSObject sender)
        {
            NSWorkspace.SharedWorkspace.OpenUrl(new NSUrl("http://www.taxapp-donate.example/en/?page=4"));
        }

        /// <summary>
        /// Opens the project page in the default browser.
        /// </summary>
        [Action("FaceBook:")]
        void FaceBook(NSObject sender)
        {
            NSWorkspace.SharedWorkspace.OpenUrl(new NSUrl("https://www.facebook.com/ExampleTaxApp"));
        }

        /// <summary>
        /// Hides all four recent-return buttons, clears their paths and resets the delegate's menu.
        /// Then it fills the buttons in order from TaxApplication.RecentReturns. Entries past the
        /// fourth existing file fall through the switch without effect.
        /// </summary>
        private void InitRecentReturns()
        {
            _return1Bnt.Hidden = true;
            _return2Bnt.Hidden = true;
            _return3Bnt.Hidden = true;
            _return4Bnt.Hidden = true;

            _return1Path = String.Empty;
            _return2Path = String.Empty;
            _return3Path = String.Empty;
            _return4Path = String.Empty;

            AppDelegate del = NSApplication.SharedApplication.WeakDelegate as AppDelegate;
            if (del != null)
            {
                del.DisableRecentReturns();
                del.MenuNoReturns();
            }

            int ret = 1;
            foreach (string s in TaxApplication.RecentReturns)
            {
                // Each recent entry has the form "title|path". An entry without '|' makes IndexOf
                // return -1 and Substring throw.
                string t = s.Substring(0, s.IndexOf("|"));
                string path = s.Substring(s.IndexOf("|") + 1);
                if (TaxApplication.taxFormLanguage == TaxFormLanguage.ENGLISH)
                    t = t.Replace("&", " and ");
                else
                    t = t.Replace("&", " et ");

                // Missing files are skipped without using a slot, so the four buttons fill with
                // the first four entries whose files still exist.
                if (!File.Exists(path))
                    continue;

                // ret++ hands the current value to the switch, so the first existing file goes to
                // button 1.
                switch (ret++)
                {
                    case 1:
                        _return1Bnt.Hidden = false;
                        _return1Bnt.Title = t;
                        _return1Path = path;
                        _return1Bnt.ToolTip = path;
                        // The delegate gets the same title for the matching recent-returns menu
                        // item.
                        if (del != null)
                            del.SetRencentTitle(1, t);
                        break;
                    case 2:
                        _return2Bnt.Hidden = false;
                        _return2Bnt.Title = t;
                        _return2Path = path;
                        _return2Bnt.ToolTip = path;
                        if (del != null)
                            del.SetRencentTitle(2, t);
                        break;
                    case 3:
                        _return3Bnt.Hidden = false;
                        _return3Bnt.Title = t;
                        _return3Path = path;
                        _return3Bnt.ToolTip = path;
                        if (del != null)
                            del.SetRencentTitle(3, t);
                        break;
                    case 4:
                        _return4Bnt.Hidden = false;
                        _return4Bnt.Title = t;
                        _return4Path = path;
                        _return4Bnt.ToolTip = path;
                        if (del != null)
                            del.SetRencentTitle(4, t);
                        break;
                }
            }
        }

        /// <summary>
        /// Each recent button carries its slot number, 1 to 4, in its Tag.
        /// </summary>
        [Action("RecentReturnClick:")]
        void RecentReturnClick(NSObject sender)
        {
            NSButton btn = sender as NSButton;
            if (btn != null)
            {
                this.OpenRecentReturn(btn.Tag);
            }
        }

        /// <summary>
        /// Any id outside 1 to 4 opens nothing.
        /// </summary>
        public void OpenRecentReturn(int id)
        {
            switch (id)
            {
                case 1:
                    this.OpenRecentReturn(_return1Path);
                    break;
                case 2:
                    this.OpenRecentReturn(_return2Path);
                    break;
                case 3:
                    this.OpenRecentReturn(_return3Path);
                    break;
                case 4:
                    this.OpenRecentReturn(_return4Path);
                    break;
            }
        }

        /// <summary>
        /// An empty name, as for a hidden slot, does nothing.
        /// </summary>
        public void OpenRecentReturn(string fielName)
        {
            if (fielName.Length != 0)
            {
                try
                {
                    this.SetCursor(true);
                    TaxApplication.SuspendUI = true;

                    // SuspendUI is held for the whole open and cleared in finally, so a failed
                    // open does not leave UI updates suspended.
                    if (this.OpenReturn(fielName))
                    {
                        this.IsVisible = false;
                        _StudioTaxEditor.IsVisible = true;

                        AppDelegate del = NSApplication.SharedApplication.WeakDelegate as AppDelegate;
                        if (del != null)
                            del.ReturnOpen();
                    }
                }
                catch (Exception ex)
                {
                    ReportError(this,
                        "Unable to open the return.\nError details: " + ex.Message +
                        "\nStudioTax Version: " + TaxFormProcessor.CurrentVersion + "  Date: " + TaxFormProcessor.BuildDate +
                        "\n.Net Framework version: " + System.Environment.Version
                        ,
                        "Impossible d'ouvrir la declaration.\nErreur: " + ex.Message +
                        "\nStudioTax Version: " + TaxFormProcessor.CurrentVersion + "  Date: " + TaxFormProcessor.BuildDate +
                        "\n.Net Framework version: " + System.Environment.Version
                        , TaxEngineSeverity.ERROR);
                }
                finally
                {
                    SetCursor(false);
                    TaxApplication.SuspendUI = false;
                }
            }
        }

        /// <summary>
        /// DependantInfo is shown as the client of a GenericDialog over the editor.
        /// </summary>
        [Action("ToolBarDependants:")]
        void ToolBarDependants(NSObject sender)
        {
            DependantInfo dependants = new DependantInfo();
            GenericDialog dialog = new GenericDialog();

            dialog.SetClient(dependants);

            try
            {
                dialog.ShowModal(this._StudioTaxEditor);
            }
            finally
            {
                // This dialog does not register itself as the error window, but the field is still
                // reset afterwards.
                this._clientErrorWindow = null;
            }
        }

        [Action("ToolBarForms:")]
        void ToolBarForms(NSObject sender)
        {
            bool isNew = false;

            // The Forms dialog works on the form slots of both sets and marks each toggled form as
            // changed.
            TaxForms tf = new TaxForms(this.federalForms, this.provincialForms);

            try
            {
                this._clientErrorWindow = tf.Window;
                // Changes are applied only when the dialog reports OK.
                if (tf.ShowModal(this._StudioTaxEditor))
                {
                    // Cleared as soon as OK is confirmed, so errors raised while forms are added
                    // show on the editor.
                    this._clientErrorWindow = null;

                    ZenleRexForm[] forms = this.federalForms.AllForms;

                    foreach (ZenleRexForm frm in forms)
                    {
                        if (frm != null && frm.changed)
                        {
                            // The Forms dialog flags toggled forms as changed. A form that is not
                            // loaded is added, and a loaded one is removed from both the form set
                            // and the explorer.
                            if (!frm.loaded) //was unlinked, must be added
                                federalForms.AddForm(frm.name);
                            else
                            {
                                federalForms.RemoveForm(frm.name);
                                this._formExplorer.RemoveFedForm(frm.name);
                            }

                            frm.changed = false;
                            isNew = true;
                        }
                    }

                    forms = this.provincialForms.AllForms;

                    foreach (ZenleRexForm frm in forms)
                    {
                        if (frm != null && frm.changed)
                        {
                            if (!frm.loaded) //was unlinked, must be added
                                provincialForms.AddForm(frm.name);
                            else
                            {
                                provincialForms.RemoveForm(frm.name);
                                this._formExplorer.RemoveProvForm(frm.name);
                            }

                            frm.changed = false;
                            isNew = true;
                        }
                    }
                }
            }
            finally
            {
                this._clientErrorWindow = null;
                // A cancelled dialog leaves no pending change for the next OK.
                foreach (ZenleRexForm frm in this.federalForms.AllForms)
                    if (frm != null) frm.changed = false;
                foreach (ZenleRexForm frm in this.provincialForms.AllForms)
                    if (frm != null) frm.changed = false;
            }

            // The tree is reloaded once after all changes, because RemoveFedForm and
            // RemoveProvForm do not reload it.
            if (isNew)
                _formExplorer.Refresh();
        }

        [Action("ToolBarNetfile:")]
        void ToolBarNetfile(NSObject sender)
        {
            this.StartNetfile();
        }

        /// <summary>
        /// Starts Netfile only for a saved return. When the return was already filed it asks again,
        /// and any answer but Yes stops.
        /// </summary>
        public void StartNetfile()
        {
            if (this.ConfirmSave() != DialogResult.Yes)
                return;

            // Netfile and printing go ahead only when the return is on disk. A No answer, or a
            // Save As that was cancelled, stops them here.
            if (!this.taxEngine.DataSaved)
                return;

            // Filing confirmation and filing time stored on the return.
            string conf = taxEngine.GetString("UserInfo", "Confirmation");
            string filedTime = taxEngine.GetString("UserInfo", "FileTmDt");

            string P90Value = string.Empty;
            string QCTime = string.Empty;

            bool isOtherProv = true;
            // For Quebec the second confirmation and its time come from the EfileInfo table.
            if (taxEngine.ProvSymbol.Equals("QC"))
            {
                isOtherProv = false;
                P90Value = taxEngine.GetString("EfileInfo", "ConfirmQC"); //P90
                QCTime = taxEngine.GetString("EfileInfo", "FileTimeQC");
            }

            // A CRA confirmation longer than 4 characters means the return was already filed. For
            // Quebec the warning also needs a Revenu Québec confirmation longer than 4 characters.
            if (conf.Length > 4)
            {
                if (isOtherProv || P90Value.Length > 4)
                {
                    string msg = string.Empty;

                    string title = string.Empty;
                    if (TaxApplication.taxFormLanguage == TaxFormLanguage.FRENCH)
                    {
                        // The French message already ends with its own question, while the English
                        // one gets a longer paragraph appended below.
                        title = "Deuxième dépôt";
                        if (isOtherProv)
                        {
                            msg += "La déclaration a déjà été déposé:\r\n" +
                               "    date de dépôt: " + filedTime + "\r\n" +
                               "    Numéro de confirmation de l'ARC: " + conf + "\r\n\r\n" +
                               "Continuer?";
                        }
                        else
                        {
                            msg += "La déclaration a déjà été déposé:\r\n" +
                               "    date de dépôt(ARC): " + filedTime + "\r\n" +
                               "    Numéro de confirmation(ARC): " + conf + "\r\n" +
                               "    date de dépôt(Revenu Québec): " + QCTime + "\r\n" +
                               "    Numéro de confirmation(Revenu Québec): " + P90Value + "\r\n\r\n" +
                               "Continuer?";
                        }
                    }
                    else
                    {
                        title = "Duplicate filing";
                        if (isOtherProv)
                        {
                            msg += "This return was already filed:\r\n" +
                               "    filing date: " + filedTime + "\r\n" +
                               "    CRA Confirmation number: " + conf;
                        }
                        else
                        {
                            msg += "This return was already filed:\r\n" +
                               "    filing date(CRA): " + filedTime + "\r\n" +
                               "    Confirmation number(CRA): " + conf + "\r\n" +
                               "    filing date(Revenue Quebec): " + QCTime + "\r\n" +
                               "    Confirmation number(Revenue Quebec): " + P90Value;
                        }

                        msg += "\r\n\r\nIf you already filed the return, then you can no longer file it again, you will need to file an adjustment.\r\n" +
                               "More information can be found at the following CRA link: http://netfile.gc.ca/fq_ftr-eng.html#mstk\r\n" +
                               "T1 adjustment form is supported by Studiotax. You can add it, fill it, use the Print wizard “Individual forms” option to print it and mail it to CRA.\r\n\r\n" +
                               "Continue anyway?";
                    }

                    // Any answer other than Yes stops before the wizard opens.
                    if (Utilities.ShowMessage(this.ActiveWindow, msg, "StudioTax " + TaxEngineManager.TAX_YEARST + title,
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        return;
                }
            }

            // PrintReturn builds the same wizard with true and gives it the print helper view.
            NetfileWizard netfileWizard = new NetfileWizard(false);

            try
            {
                // The wizard's window receives error messages while it is open.
                this._clientErrorWindow = netfileWizard.Window;
                netfileWizard.ShowModal(this._StudioTaxEditor);
            }
            finally
            {
                this._clientErrorWindow = null;
            }
        }

        /// <summary>
        /// A second action name that also starts Netfile.
        /// </summary>
        [Action("ToolBarNetile:")]
        void ToolBarNetile(NSObject sender)
        {
            this.StartNetfile();
        }

        /// <summary>
        /// New return without import.
        /// </summary>
        [Action("ToolBarNew:")]
        void ToolBarNew(NSObject sender)
        {
            this.NewReturn(false);
        }

        [Action("ToolBarOpen:")]
        void ToolBarOpen(NSObject sender)
        {
            this.OpenReturn();
        }

        [Action("ToolBarOptimizer:")]
        void ToolBarOptimizer(NSObject sender)
        {
            // When the optimizer cannot run, an information message is shown instead of the
            // dialog.
            if (!Optimizer.CanInvoke)
            {
                Utilities.ShowMessage(this._StudioTaxEditor,
                    TaxEngineNLS.ErrorMessage(MSGID.galnevanMess304),
                    "StudioTax " + TaxEngineManager.TAX_YEARST, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            Optimizer optimizeDialog = new Optimizer();
            optimizeDialog.ShowModal(this._StudioTaxEditor);
        }

        [Action("ToolBarPrint:")]
        void ToolBarPrint(NSObject sender)
        {
            this.PrintReturn();
        }

        /// <summary>
        /// Prints the full saved return through the print wizard. PrintProvOnly and PartialReturn
        /// are reset here, while ForRecords, Print2DBar and NetfileExclYes keep whatever values
        /// they held.
        /// </summary>
        public void PrintReturn()
        {
            if (this.ConfirmSave() != DialogResult.Yes)
                return;

            if (!this.taxEngine.DataSaved)
                return;

            // The helper view gets the processor and form sets of the active return.
            this._printHelperView.taxProcessor = this.taxProcessor;

            this._printHelperView.federalForms = this.federalForms;
            this._printHelperView.provincialForms = this.provincialForms;
            this._printHelperView.PrintProvOnly = false;
            this._printHelperView.PartialReturn = false;

            NetfileWizard netfileWizard = new NetfileWizard(true);

            try
            {
                // The wizard uses this window's helper view for the actual printing.
                netfileWizard._printHelperView = this._printHelperView;
                this._clientErrorWindow = netfileWizard.Window;

                netfileWizard.ShowModal(this._StudioTaxEditor);
            }
            finally
            {
                this._clientErrorWindow = null;
            }
        }

        [Action("ToolBarRRSP:")]
        void ToolBarRRSP(NSObject sender)
        {
            // The RRSP window receives error messages while it is open.
            RRSPWindow rrsp = new RRSPWindow();
            try
            {
                this._clientErrorWindow = rrsp.Window;
                rrsp.ShowModal(this._StudioTaxEditor);
            }
            finally
            {
                this._clientErrorWindow = null;
            }
        }

        public void RRSP()
        {
            // The toolbar handler does not read its sender, so null is passed.
            ToolBarRRSP(null);
        }

        [Action("ToolBarSave:")]
        void ToolBarSave(NSObject sender)
        {
            this.SaveReturn();
        }

        /// <summary>
        /// Saves the active return to _fileName, or through Save As when there is none. Here a SIN
        /// change uses one return, also for linked returns. Any exception ends in a bilingual error
        /// message.
        /// </summary>
        public void SaveReturn()
        {
            try
            {
                if (_fileName == null || _fileName.Length == 0)
                {
                    this.TaxFileSaveAs();
                    return;
                }

                bool doubleCounter = false;

                // A save to an existing file is blocked only when the SIN changed and no returns
                // remain. A save with the same SIN never uses a return.
                if (taxProcessor.SinChanged && _retCounter <= 0)
                {
                    // The message gets the limit "20", not the current count.
                    string frmSave = TaxEngineNLS.ErrorMessage1(MSGID.galnevanMess204, "20");
                    string frFrSve = string.Empty;

                    if (TaxApplication.taxFormLanguage == TaxFormLanguage.FRENCH)
                    {
                        frFrSve = frmSave;
                        frmSave = string.Empty;
                    }

                    this.ReportError(this,
                        frmSave,
                        frFrSve, TaxEngineSeverity.ERROR);
                    return;
                }

                // The return is written before the counter changes, so a failed save throws into
                // the catch without using up a return.
                taxEngine.Save();
                // The driver is closed after each save.
                taxEngine.CloseDriverDb();

                if (taxProcessor.SinChanged)
                {
                    this._retCounter--;

                    // Stored at once, so the lower count survives a restart.
                    ApplicationStorage.SetProperty("Usage", Convert.ToString(_retCounter));

                    taxProcessor.SinChanged = false;
                    _ReturnsCounterChanged = true;
                    doubleCounter = true;
                }

                // The spouse's return is saved through its own engine manager.
                if (taxEngine.IsLinkedReturns)
                {
                    int spsin = taxEngine.SpouseReturnId;
                    if (spsin != -1)
                    {
                        TaxEngineManager taxSpouse = TaxApplication.EngineForId(spsin);
                        taxSpouse.Save();
                        taxSpouse.CloseDriverDb();
                    }
                }

                if (doubleCounter)
                {
                    int tmp = 0;

                    tmp = _retCounter;

                    // Reports the returns left after this save.
                    string frmSave = TaxEngineNLS.ErrorMessage1(MSGID.galnevanMess202, Convert.ToString(tmp));
                    string frFrSve = string.Empty;
                    if (TaxApplication.taxFormLanguage == TaxFormLanguage.FRENCH)
                    {
                        frFrSve = frmSave;
                        frmSave = string.Empty;
                    }

                    this.ReportError(this,
                        frmSave,
                        frFrSve, TaxEngineSeverity.INFOS);
                }
            }
            catch (Exception ex)
            {
                this.ReportError(this,
                    "Unable to save the return.\nError details: " + ex.Message +
                     "\nStudioTax Version: " + TaxFormProcessor.CurrentVersion + "  Date: " + TaxFormProcessor.BuildDate +
                     "\n.Net Framework version: " + System.Environment.Version
                    ,
                    "Impossible d'enregistrer la declaration.\nErreur: " + ex.Message +
                    "\nStudioTax Version: " + TaxFormProcessor.CurrentVersion + "  Date: " + TaxFormProcessor.BuildDate +
                      "\n.Net Framework version: " + System.Environment.Version
                    , TaxEngineSeverity.ERROR);
            }
        }

        [Action("ToolBarValidate:")]
        void ToolBarValidate(NSObject sender)
        {
            this.Validate();
        }

        /// <summary>
        /// Runs the Netfile validation on the active return and writes the result to the messages
        /// view: errors, or else warnings, or else a "no problems" line.
        /// </summary>
        public void Validate()
        {
            System.Collections.Specialized.StringCollection infoList = new System.Collections.Specialized.StringCollection();

            NetfileEfileHandlerInterface netfileEfileHandler = taxEngine.NetfileEfileHandler;

            bool netfileLinesAdded = false;
            try
            {
                // Netfile-only lines are added temporarily for validation. The finally block
                // removes them again and turns notifications back on if an exception left them in
                // place.
                taxEngine.DisableNotification = true;

                netfileEfileHandler.ProcessNetfileOnlyLines();
                netfileLinesAdded = true;

                // Quebec returns are validated with the Quebec flag.
                infoList = netfileEfileHandler.ValidateForNetfile(taxProcessor.ProvSymbol.Equals("QC"));

                netfileEfileHandler.PostProcessNetfile();
                netfileLinesAdded = false;

                taxEngine.DisableNotification = false;

                // Errors are shown first. Netfile warnings are checked only when there are no
                // errors. When both lists are empty, the "no problems" message is shown.
                if (infoList.Count != 0)
                {
                    ShowReturnMessages(infoList, true);
                    return;
                }
                else
                {
                    // Warnings come from the processor, not from the Netfile handler.
                    infoList = taxProcessor.GetNetfileWarnings();

                    if (infoList.Count != 0)
                    {
                        ShowReturnMessages(infoList, false);
                        return;
                    }
                }
            }
            finally
            {
                if (netfileLinesAdded)
                    netfileEfileHandler.PostProcessNetfile();

                if (taxEngine.DisableNotification)
                    taxEngine.DisableNotification = false;
            }

            this.ShowReturnMessages(infoList, false);
        }

        /// <summary>
        /// Clears the messages view and writes a bold heading: red for errors, blue for warnings or
        /// for no messages. Each message follows in black as "▪  text" on its own line. Any
        /// exception is ignored, so a display problem does not interrupt the caller.
        /// </summary>
        private void ShowReturnMessages(System.Collections.Specialized.StringCollection errors, bool isError)
        {
            try
            {
                string uiLine = string.Empty;

                NSColor color = NSColor.Blue; ;

                // The view is emptied first, so only the latest validation is shown.
                _messagesTextView.TextStorage.SetString(new NSMutableAttributedString(String.Empty));

                // With no messages only the heading is written, preceded by an empty line.
                if (errors.Count == 0)
                    uiLine = "\n" + TaxEngineNLS.ErrorMessage(MSGID.galnevanMess051);
                else
                {
                    if (isError)
                    {
                        uiLine = TaxEngineNLS.ErrorMessage(MSGID.galnevanMess459);
                        color = NSColor.Red;
                    }
                    else
                    {
                        uiLine = TaxEngineNLS.ErrorMessage(MSGID.galnevanMess460);
                    }
                }

                NSMutableAttributedString str = new NSMutableAttributedString(uiLine);
                int strLen = uiLine.Length;
                str.AddAttribute(NSAttributedString.ForegroundColorAttributeName, color, new NSRange(0, strLen));
                // Heading in bold at 12 points.
                NSFont arialFont = NSFontManager.SharedFontManager.FontWithFamily("Arial", NSFontTraitMask.Bold, 2, 12f);
                str.AddAttribute(NSAttributedString.FontAttributeName, arialFont, new NSRange(0, strLen));
                _messagesTextView.InsertText(str);

                color = NSColor.Black; ;

                foreach (string str0 in errors)
                {
                    uiLine = "▪  " + str0 + "\n";

                    str = new NSMutableAttributedString(uiLine);
                    strLen = uiLine.Length;
                    str.AddAttribute(NSAttributedString.ForegroundColorAttributeName, color, new NSRange(0, strLen));
                    // The messages themselves are not bold.
                    arialFont = NSFontManager.SharedFontManager.FontWithFamily("Arial", NSFontTraitMask.Unbold, 2, 12f);
                    str.AddAttribute(NSAttributedString.FontAttributeName, arialFont, new NSRange(0, strLen));
                    _messagesTextView.InsertText(str);
                }
            }
            catch (Exception)
            {
            }
        }

        [Action("ToolBarWizard:")]
        void ToolBarWizard(NSObject sender)
        {
            // From the toolbar the wizard edits the existing return.
            this.StartWizard(false);
        }

        public void StartWizard()
        {
            // The parameterless form opens the wizard for a new return.
            this.StartWizard(true);
        }

        public void StartWizard(bool isNew)
        {
            // Province, SIN and marital status are captured before the wizard, so their changes
            // can be detected afterwards.
            string province = this.taxEngine.GetData("UserInfo", "ResDec31").ToString();
            // The SIN is captured before the wizard runs, so that a change can be detected. A
            // changed SIN makes the next save use up a return.
            int oldSin = Convert.ToInt32(this.taxEngine.GetData("UserInfo", "SIN"));

            bool wasMaried = taxEngine.IsMaried;

            if (this.wizard == null)
                this.wizard = new WizardController(isNew);

            // The controller is shared, so its mode is set before each showing.
            wizard.IsNewReturn = isNew;

            try
            {
                // The parent is taken before _clientErrorWindow changes, so the wizard attaches to
                // the window that was active.
                NSWindow parent = this.ActiveWindow;
                this._clientErrorWindow = wizard.Window;
                wizard.ShowModal(parent);
            }
            finally
            {
                this._clientErrorWindow = null;
            }

            int newSin = Convert.ToInt32(this.taxEngine.GetData("UserInfo", "SIN"));
            if (oldSin != newSin)
            {
                taxProcessor.SinChanged = true;
                // The returns tree row follows the new SIN.
                _taxExplorer.UpdateCurrentReturnSin(newSin);
            }

            // When the wizard turns a married return into a single one, the spouse's amounts,
            // names and SIN are cleared.
            if (wasMaried && !taxEngine.IsMaried)
            {
                taxEngine.SetData("UserInfo", "SpouceNetIncome", 0.0);
                taxEngine.SetData("UserInfo", "SpouceUCCB", 0.0);
                taxEngine.SetData("UserInfo", "SpouceUCCR", 0.0);

                taxEngine.SetData("UserInfo", "SpouseFirstName", string.Empty);
                taxEngine.SetData("UserInfo", "SpouseLastName", string.Empty);
                taxEngine.SetData("UserInfo", "SpouseSIN", string.Empty);
            }

            // Only wizards that changed something needing a refresh go through the province check.
            if (wizard.RequiresRefresh)
            {
                GC.Collect();
                try
                {
                    // T1206 is refreshed before any province check.
                    taxEngine.RefreshTable("T1206");

                    // A province change needs a new tax processor. The English and French
                    // spellings of the same province are not treated as a change.
                    if (!ProvIsTheSame(province, taxEngine.GetData("UserInfo", "ResDec31").ToString()))
                    {
                        this.ShowMessage("StudioTax " + TaxEngineManager.TAX_YEARST, TaxEngineNLS.ErrorMessage(MSGID.galnevanMess048));

                        this.SetCursor(true);

                        // The flag lives on the processor about to be discarded, so it is saved
                        // and then put on the new processor built by ReSetProvince.
                        bool sinChanged = this.taxProcessor.SinChanged;
                        // The old processor is deactivated and the engine drops its processors
                        // before new ones are built.
                        this.taxProcessor.Deactivate();
                        this.taxProcessor = null;
                        this.taxEngine.ClearProcessors();

                        // For linked returns the spouse's return is rebuilt first. Its line 236
                        // net income is then copied into this return as the spouse's net income.
                        if (this.taxEngine.IsLinkedReturns)
                        {
                            int spouseId = taxEngine.SpouseReturnId;
                            int spSin = Convert.ToInt32(this.taxEngine.GetData(spouseId, "UserInfo", "SIN"));

                            // The spouse's return is made current, so its new processor and UI are
                            // built on the spouse's data.
                            this.taxEngine.Activate(spSin);

                            TaxReturnsMgr returnMgr = new TaxReturnsMgr(this);

                            // Builds the spouse's processor for its return id.
                            this.taxProcessor = returnMgr.CreateTaxProcessorForId(true, spouseId, true);

                            taxEngine.DisableNotification = true;

                            string provSymbol = taxProcessor.ProvSymbol;

                            // FT1163 is kept only for ON, AB, PE and SK and is removed for every
                            // other province.
                            if (!provSymbol.Equals("ON") && !provSymbol.Equals("AB") && !provSymbol.Equals("PE") && !provSymbol.Equals("SK"))
                                federalForms.RemoveForm("FT1163");

                            taxEngine.DisableNotification = false;

                            _taxExplorer.UpdateCurrentReturn(spSin, taxProcessor);
                            this.ActivateReturn(spSin, taxProcessor);

                            // Read while the spouse's return is still current.
                            double spIncome = taxEngine.GetValue("UserNetIncome", "Line236");

                            // Switches back to this return, by the SIN the wizard left, before its
                            // processor is rebuilt.
                            this.currentReturnId = taxEngine.Activate(newSin);

                            taxEngine.SetData("UserInfo", "SpouceNetIncome", spIncome);
                        }
                        
                        // Rebuilds this return's processor and UI for the new province.
                        this.ReSetProvince();
                        this.taxProcessor.SinChanged = sinChanged;
                    }
                    else
                        taxEngine.RefreshTable("UserIncome");
                }
                finally
                {
                    this.SetCursor(false);
                }
            }
            else
                GC.Collect();

            // Repaints every canvas, whatever path was taken above.
            TaxFormScrollableCanves.NeedsRefresh();
        }

        /// <summary>
        /// Builds a new processor for currentReturnId, takes the engine's print mapping from its
        /// provincial net file table, reloads the in-memory database, then updates the returns tree
        /// and rebuilds the UI through ActivateReturn.
        /// </summary>
        private void ReSetProvince()
        {
            TaxReturnsMgr returnMgr = new TaxReturnsMgr(this);
            this.taxProcessor = returnMgr.CreateTaxProcessorForId(true, this.currentReturnId, true);
            taxEngine.PrintMappingTable = taxProcessor.GetProvNetFileTable();

            taxEngine.DisableNotification = true;
            string provSymbol = taxProcessor.ProvSymbol;
            if (!provSymbol.Equals("ON") && !provSymbol.Equals("AB") && !provSymbol.Equals("PE") && !provSymbol.Equals("SK"))
                federalForms.RemoveForm("FT1163");

            // The processor is rebuilt before the in-memory database is reloaded. Notifications
            // are off while this happens, so forms do not recalculate halfway through.
            taxEngine.ReInitIODbFromMemory();
            taxEngine.DisableNotification = false;

            int newSin = Convert.ToInt32(this.taxEngine.GetData("UserInfo", "SIN"));

            _taxExplorer.UpdateCurrentReturn(newSin, taxProcessor);
            ActivateReturn(newSin, taxProcessor);
        }

        /// <summary>
        /// Two province names match when they are equal or are the English and French spellings of
        /// the same province. Any other pair gives false.
        /// </summary>
        private bool ProvIsTheSame(string prov1, string prov2)
        {
            // For example, "Nova Scotia" and "Nouvelle-Écosse" match, and "Ontario" matches only
            // itself.
            if (prov1.Equals(prov2))
                return true;

            switch (prov1)
            {
                case "Colombie-Britannique":
                    return prov2.Equals("British Columbia");
                case "Terre-Neuve-et-Labrador":
                    return prov2.Equals("Newfoundland and Labrador");
                case "Île-du-Prince-Édouard":
                    return prov2.Equals("Prince Edward Island");
                case "Nouvelle-Écosse":
                    return prov2.Equals("Nova Scotia");
                case "Nouveau-Brunswick":
                    return prov2.Equals("New Brunswick");
                case "Territoires du Nord-Ouest":
                    return prov2.Equals("Northwest Territories");

                case "British Columbia":
                    return prov2.Equals("Colombie-Britannique");
                case "Newfoundland and Labrador":
                    return prov2.Equals("Terre-Neuve-et-Labrador");
                case "Prince Edward Island":
                    return prov2.Equals("Île-du-Prince-Édouard");
                case "Nova Scotia":
                    return prov2.Equals("Nouvelle-Écosse");
                case "New Brunswick":
                    return prov2.Equals("Nouveau-Brunswick");
                case "Northwest Territories":
                    return prov2.Equals("Territoires du Nord-Ouest");
            }
            return false;
        }
        #endregion tool bar methods

        #region remaining tool bars
        [Action("ToolButtonNew:")]
        void ToolButtonNew(NSObject sender)
        {
            // Unlike ToolBarNew, this handler catches exceptions and shows them as "Unexpected
            // error".
            try
            {
                this.NewReturn(false);
            }
            catch (Exception ex)
            {
                ShowMessage("Unexpected error", ex.Message);
            }
        }

        [Action("ToolButtonOpen:")]
        void ToolButtonOpen(NSObject sender)
        {
            // Opens a file through the open panel.
            this.OpenReturn();
        }

        /// <summary>
        /// Creates a new engine return, runs the wizard on it, with import when asked, and then
        /// completes the return through TaxReturnsMgr. A cancelled wizard removes the return. The
        /// counter is not lowered here; that happens when the return is first saved.
        /// </summary>
        public void NewReturn(bool import)
        {
            // New returns are refused once the remaining count reaches 0.
            if (this._retCounter <= 0)
            {
                string strNumb = Convert.ToString(20);
                ReportError(this,
                "The maximum number of allowed returns(" + strNumb + ") is reached",
                "Le nombre maximum des déclarations(" + strNumb + ") est atteint",
                TaxEngineSeverity.ERROR);
                return;
            }

            if (this.ConfirmSave() == DialogResult.Cancel)
                return;

            TaxReturnsMgr returnMgr = new TaxReturnsMgr(this);

            // The previous id and SIN are kept so a cancelled wizard can reactivate that return. 0
            // and -1 mean no return was open.
            int prevId = -1;
            int prevSin = 0;
            if (taxEngine.NumberOfReturns() != 0)
            {
                prevId = this.currentReturnId;
                prevSin = Convert.ToInt32(this.taxEngine.GetData("UserInfo", "SIN"));
            }

            // The return exists in the engine before the wizard runs, so the wizard edits it.
            this.currentReturnId = TaxApplication.NewReturn(true).ID;

            if (this.wizard == null)
                this.wizard = new WizardController(true);

            // Import runs before the wizard is shown.
            if (import)
                this.wizard.ImportReturn();

            try
            {
                NSWindow parent = this.ActiveWindow;
                this._clientErrorWindow = wizard.Window;
                wizard.ShowModal(parent);
            }
            finally
            {
                this._clientErrorWindow = null;
            }

            // A cancelled wizard removes the return it had created and reactivates the previous
            // return, when one existed.
            if (wizard.CancelPressed)
            {
                // The new return is removed by its id.
                TaxApplication.RemoveReturnById(this.currentReturnId);

                if (prevSin != 0 && prevId != -1)
                {
                    taxEngine.Activate(prevSin);
                    this.currentReturnId = prevId;
                    if (taxEngine.NumberOfReturns() != 0 && this.TaxFileExplorer != null && this.TaxFileExplorer.ReturnsCount > 0)
                        this.TaxFileExplorer.Select(0);
                }

                GC.Collect();
                return;
            }

            GC.Collect();

            // The editor is shown only when it is not visible yet, e.g. for the first return.
            if (!_StudioTaxEditor.IsVisible)
            {
                this.IsVisible = false;
                _StudioTaxEditor.IsVisible = true;

                AppDelegate del = NSApplication.SharedApplication.WeakDelegate as AppDelegate;
                if (del != null)
                    del.ReturnOpen();
            }

            // The manager gets this window's current values, finishes the new return, and hands
            // the updated values back.
            returnMgr.CurrentReturnId = this.currentReturnId;
            returnMgr.taxProcessor = this.taxProcessor;
            returnMgr.FileName = this.filePath;
            returnMgr.LoadedFiles = this.LoadedFiles;

            returnMgr.NewReturn();

            this.currentReturnId = returnMgr.CurrentReturnId;
            this.taxProcessor = returnMgr.taxProcessor;
            this.filePath = returnMgr.FileName;
            this.LoadedFiles = returnMgr.LoadedFiles;

            // UserInfo is refreshed after the manager has finished the return.
            this.taxEngine.RefreshTable("UserInfo");

            // No file yet, so the first Save goes through Save As and uses a return.
            _fileName = String.Empty;
        }



        public void MedicalExpenses()
        {
            // The dialog's window receives error messages while it is open.
            MedicalExpense me = new MedicalExpense();
            GenericDialog dialog = new GenericDialog();

            dialog.SetClient(me);
            try
            {
                this._clientErrorWindow = dialog.Window;
                dialog.ShowModal(this._StudioTaxEditor);
            }
            finally
            {
                this._clientErrorWindow = null;
            }
        }

        public void CharitableDonations()
        {
            // Modal over the editor.
            CharitableDonations dialog = new CharitableDonations();
            dialog.ShowModal(this._StudioTaxEditor);
        }

        /// <summary>
        /// Links this return with the spouse's open return. This needs a married return, a spouse
        /// SIN, an open spouse return, the same province, and a spouse return that names this SIN
        /// back. Each failed check returns, most with a bilingual error.
        /// </summary>
        public void LinkReturn()
        {
            if (!this.taxEngine.IsMaried)
                return;

            int spSin = Convert.ToInt32(this.taxEngine.GetData("UserInfo", "SpouseSIN"));
            if (spSin == 0)
                return;

            // A null manager or an id of -1 means the spouse's return is not open.
            TaxEngineManager spouseMgr = TaxApplication.Engine(spSin);
            if (spouseMgr == null || spouseMgr.ID == -1)
            {
                this.ReportError(this,
                    "Your spouse return is not open. Please open your spouse's return and try again.\n" +
                    "If you did not create a return for your spouse, then create a new UNLINKED return for your spouse and use the Link returns again.",
                    "La déclaration de votre conjoint n'est pas ouvert.",
                    TaxEngineSeverity.ERROR);

                return;
            }

            if (!this.taxEngine.ProvSymbol.Equals(spouseMgr.ProvSymbol))
            {
                this.ReportError(this, "The taxing province of your spouse is different from your taxing province", "Votre province de résidence et celle de votre conjoint ne sont pas les mêmes", TaxEngineSeverity.ERROR);
                return;
            }

            // The spouse's return must be married and must name this return's SIN as its spouse.
            // Otherwise the two returns are not linked.
            int spouseSpSin = spouseMgr.GetNumber("UserInfo", "SpouseSIN");
            if (!spouseMgr.IsMaried || spouseSpSin != this.taxEngine.SIN)
            {
                this.ReportError(this, 
                    "Please ensure that the second return has all the spouse information set including marital status and SIN",
                    "Veuillez s'assurer que la deuxième déclaration a tout l'information du conjoint incluant l'état civil et le NAS",
                    TaxEngineSeverity.ERROR);
                return;
            }

            // Each return records the other's SIN, so the link holds from both sides.
            taxEngine.LinkReturns(spSin);
            spouseMgr.LinkReturns(taxEngine.SIN);

            _taxExplorer.LinkReturn(spouseMgr.ReturnName, spSin);

            // UserIncome is refreshed on both returns after linking.
            spouseMgr.RefreshTable("UserIncome");
            taxEngine.RefreshTable("UserIncome");

            // Linking clears the file name, so the next save asks for a new file that will hold
            // both returns.
            _fileName = String.Empty;
            _StudioTaxEditor.Title = "StudioTax " + TaxEngineManager.TAX_YEARST + " - ";

            // Either return having dependants triggers the reminder.
            int cnt1 = spouseMgr.RowCount("Dependant");
            int cnt2 = taxEngine.RowCount("Dependant");

            if (cnt1 != 0 || cnt2 != 0)
            {
                this.ShowMessage(string.Empty, "Please ensure that the dependants info is initialized on both returns.\n" +
                    "Clear the dependants list from one returns, select the second return, click on the Dependants button and click OK to re-initialize the first return's dependants list.");
            }
        }

        /// <summary>
        /// Unlinks in the returns tree, then in the engine, refreshes UserIncome and clears the
        /// file name, so the next save asks for a new file.
        /// </summary>
        public void UnLinkReturn()
        {
            _taxExplorer.UnlinkReturns();
            taxEngine.UnlinkReturns();
            taxEngine.RefreshTable("UserIncome");

            _fileName = String.Empty;
            _StudioTaxEditor.Title = "StudioTax " + TaxEngineManager.TAX_YEARST + " - ";
        }


        #endregion remaining tool bars

        #region password methods

        private bool ShowGetPAssword(string msg, out string passTxt)
        {
            // An empty message keeps whatever text the panel showed before.
            if (msg.Length > 0)
                _passGetMsg.StringValue = msg;

            // The sheet attaches to ActiveWindow, e.g. the open-file flow's start window.
            NSApplication.SharedApplication.BeginSheet(_passwordGetPanel, this.ActiveWindow);
            // The modal loop runs for the parent window, not for the sheet panel.
            NSApplication.SharedApplication.RunModalForWindow(this.ActiveWindow);

            // Both Cancel and OK stop the modal loop. The entered text is read either way, and
            // _getPassResult decides whether it is used.
            passTxt = _passGetText.StringValue;

            return this._getPassResult;

        }

        /// <summary>
        /// Records Cancel before the modal loop ends, so ShowGetPAssword returns false.
        /// </summary>
        [Action("PassGetCancelClicked:")]
        void PassGetCancelClicked(NSObject sender)
        {
            this._getPassResult = false;

            NSApplication.SharedApplication.StopModal();
            NSApplication.SharedApplication.EndSheet(_passwordGetPanel);
            _passwordGetPanel.OrderOut(sender);
        }

        [Action("PassGetOKClicked:")]
        void PassGetOKClicked(NSObject sender)
        {
            // Records OK before the modal loop ends, so ShowGetPAssword returns true.
            this._getPassResult = true;
            NSApplication.SharedApplication.StopModal();
            NSApplication.SharedApplication.EndSheet(_passwordGetPanel);
            _passwordGetPanel.OrderOut(sender);
        }

        private void ShowSetPAssword()
        {
            // The set-password sheet attaches to the editor and runs until PassOKClicked or
            // PassCancelClicked stops the modal loop.
            NSApplication.SharedApplication.BeginSheet(_passwordSetPanel, _StudioTaxEditor);
            NSApplication.SharedApplication.RunModalForWindow(_StudioTaxEditor);
        }

        [Action("PassCancelClicked:")]
        void PassCancelClicked(NSObject sender)
        {
            // Closes the sheet with no change to the password.
            NSApplication.SharedApplication.StopModal();
            NSApplication.SharedApplication.EndSheet(_passwordSetPanel);
            _passwordSetPanel.OrderOut(sender);
        }

        [Action("PassOKClicked:")]
        void PassOKClicked(NSObject sender)
        {
            // The backup sits beside the file, e.g. "Roy.13t.bak".
            string bak = this._fileName + ".bak";

            // A password typed once without the confirmation field is rejected, and both fields
            // are cleared.
            if (_passText1.StringValue.Length != 0 && _passText2.StringValue.Length == 0)
            {
                if (TaxApplication.taxFormLanguage == TaxFormLanguage.ENGLISH)
                    this.ShowMessage("Password error", "You need to re-type your password");
                else
                    this.ShowMessage("Erreur", "Vous devez retaper votre mot de passe");

                _passText1.StringValue = String.Empty;
                _passText2.StringValue = String.Empty;
                return;
            }

            if (!_passText1.StringValue.Equals(_passText2.StringValue))
            {
                if (TaxApplication.taxFormLanguage == TaxFormLanguage.ENGLISH)
                    this.ShowMessage("Password error", "Entered passwords are not identical; please make sure to re-type the same password");
                else
                    this.ShowMessage("Erreur", "Les mots de passe ne sont pas identiques ; veillez svp retaper le même mot de passe");

                _passText1.StringValue = String.Empty;
                _passText2.StringValue = String.Empty;
                return;
            }

            try
            {
                // The current password decides whether anything changes.
                string oldPass = taxEngine.Password;
                bool doProcess = false;

                // Reset clears the password only when one is set. A new password is applied only
                // when it is not empty and differs from the current one.
                if (_passCheckReset.State == NSCellStateValue.On && oldPass.Length != 0)
                {
                    taxEngine.Password = String.Empty;
                    doProcess = true;
                }
                else if (_passText1.StringValue.Length != 0 && !_passText1.StringValue.Equals(oldPass))
                {
                    taxEngine.Password = _passText1.StringValue;
                    doProcess = true;
                }

                //now encrypt the file with new password
                if (doProcess && _fileName != null && _fileName.Length != 0 && File.Exists(_fileName))
                {
                    // Saving and closing the database first releases the file, so it can be copied
                    // and deleted.
                    taxEngine.Save();
                    taxEngine.CloseDb();

                    // An existing backup is overwritten.
                    File.Copy(_fileName, bak, true);
                    File.Delete(_fileName);

                    // The new file is created encrypted with the new password, or none after a
                    // reset.
                    SQLiteDbDriver driver = new SQLiteDbDriver(_fileName, taxEngine.Password);
                    driver.CreateNewDb();

                    taxEngine.SaveAsToDb(driver);
                    taxEngine.CloseDriverDb();
                    if (taxEngine.IsLinkedReturns)
                    {
                        int spsin = taxEngine.SpouseReturnId;
                        if (spsin != -1)
                        {
                            TaxEngineManager taxSpouse = TaxApplication.EngineForId(spsin);
                            taxSpouse.SaveAsToDb(driver);
                            taxSpouse.CloseDriverDb();

                            // The spouse's engine takes the typed password once its data is
                            // written.
                            taxSpouse.Password = _passText1.StringValue;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // If the rewrite fails after the backup was made, the backup is copied back in
                // place of the original or of the partly written file.
                if (File.Exists(bak))
                    File.Copy(bak, _fileName, true);
            }
            finally
            {
                // The ".bak" copy is always removed, whether the rewrite succeeded or not.
                if (bak != null && bak.Length != 0 && File.Exists(bak))
                    File.Delete(bak);

                NSApplication.SharedApplication.StopModal();
                NSApplication.SharedApplication.EndSheet(_passwordSetPanel);
                _passwordSetPanel.OrderOut(sender);
            }
        }

        public void SetPassword()
        {
            this.ShowSetPAssword();
        }
        #endregion password methods

        #region Open/Close/Fill methods

        public void OpenUsedForms()
        {
            // Both form sets are given to the handler for the active processor.
            CommonUIHandlers handlers = new CommonUIHandlers(taxProcessor);
            handlers.OpenUsedForms(this.federalForms, provincialForms);
        }

        public void CloseUnusedForms()
        {
            CommonUIHandlers handlers = new CommonUIHandlers(taxProcessor);
            // Closes forms of both sets; the explorer is brought in line below.
            handlers.CloseUnusedForms(this.federalForms, provincialForms);

            // The explorer drops the rows of the forms just closed.
            foreach (ZenleRexForm frm in this.federalForms.AllForms)
                if (frm != null && !frm.loaded) _formExplorer.RemoveFedForm(frm.name);
            foreach (ZenleRexForm frm in this.provincialForms.AllForms)
                if (frm != null && !frm.loaded) _formExplorer.RemoveProvForm(frm.name);
            _formExplorer.Refresh();
        }
        #endregion Open/Close/Fill methods

        #region T-SLIP processing

        /// <summary>
        /// Each slip button carries its slot number in Tag. This order differs from the tree and
        /// from gotoTSlip, and a tag with no case passes an empty name.
        /// </summary>
        [Action("TslipButton:")]
        void TslipButton(NSObject sender)
        {
            string tSlip = string.Empty;
            NSButton btn = sender as NSButton;

            switch (btn.Tag)
            {
                case 1:
                    tSlip = "T3";
                    break;
                case 2:
                    tSlip = "T4";
                    break;
                case 3:
                    tSlip = "T5";
                    break;
                case 4:
                    tSlip = "T10";
                    break;
                case 5:
                    tSlip = "T5007";
                    break;
                case 6:
                    tSlip = "T5008";
                    break;
                case 7:
                    tSlip = "T5013";
                    break;
                case 8:
                    tSlip = "T4A";
                    break;
                case 9:
                    tSlip = "T4AP";
                    break;
                case 10:
                    tSlip = "T4AOAS";
                    break;
                case 11:
                    tSlip = "T4ARCA";
                    break;
                case 12:
                    tSlip = "T4E";
                    break;
                case 13:
                    tSlip = "T4RSP";
                    break;
                case 14:
                    tSlip = "T4RIF";
                    break;
                case 15:
                    tSlip = "T4PS";
                    break;
                case 16:
                    tSlip = "RC62";
                    break;
                case 17:
                    tSlip = "T2202";
                    break;
            }

            this.ShowTSlip(tSlip, 0);
        }

        /// <summary>
        /// Only tag 1, RL-1, has a slip.
        /// </summary>
        [Action("ReleveButton:")]
        void ReleveButton(NSObject sender)
        {
            string tSlip = string.Empty;
            NSButton btn = sender as NSButton;

            switch (btn.Tag)
            {
                case 1:
                    tSlip = "RL1";
                    break;
            }

            this.ShowRLlip(tSlip, 0);
            this._currentRLslip = tSlip;
        }

        /// <summary>
        /// Shows the RL slip at the given row on the RL view. The previous page stays when the
        /// definitions produce no form.
        /// </summary>
        private void ShowRLlip(string tslip, int index)
        {
            // The page is rebuilt only when the slip or the slip index changes.
            if (_currentRLslip.Equals(tslip) && index == _lastRLslipIndex)
                return;

            // Dynamic form manager for this engine, filled with the slip's display definitions for
            // the requested row.
            ZenleRexDynamicFormMgr dynForms = new ZenleRexDynamicFormMgr(taxEngine, true);
            TSlipDefinitions.AddTslipDisplayInfo(dynForms, taxEngine, tslip, index);

            // No form means nothing to show, and the current page and list stay.
            if (dynForms.FormList.Count >= 1)
            {
                _lastRLslipIndex = index;
                if (_lastQCView != null)
                    _lastQCView.RemoveFromSuperview();

                // The list is refilled only when the slip type changes, so moving between rows
                // keeps the selection.
                if (!_currentRLslip.Equals(tslip))
                {
                    _qcReleveList.RemoveAllItems();

                    // The RL list always offers 20 entries.
                    for (int i = 1, j = 20; i <= j; i++)
                        _qcReleveList.AddItem(tslip + "[" + i + "]");

                    _qcReleveList.Enabled = true;
                }

                // Only the first form the slip definitions produce is displayed.
                TaxComponentWinCollection impCol = dynForms.FormList[0] as TaxComponentWinCollection;
                // The page is drawn transparent over its view.
                impCol.isTransparent = true;

                // The row index makes the page read and write that slip's row.
                TaxFormPage page = new TaxFormPage(taxEngine,
                    index, this.paperWidth, this.paperHeight, 0, impCol, true);

                this._lastQCView = new TaxFormScrollableCanves(page);

                // The slip view is inset 20 points in width and 10 in height inside its box, sits
                // 5 points up, and resizes with the box.
                this._lastQCView.SetFrameSize(new SizeF(_tslipFedBox.Frame.Width - 20, _tslipFedBox.Frame.Height - 10));
                this._lastQCView.SetFrameOrigin(new PointF(0, 5));
                this._lastQCView.AutoresizingMask = NSViewResizingMask.HeightSizable | NSViewResizingMask.WidthSizable;

                _qcReleveView.AddSubview(this._lastQCView);

                // Button captions are set from the values stored for this row.
                this.InitTslipButtons(impCol);

                this._currentRLslip = tslip;
            }
        }

        /// <summary>
        /// Shows the T-slip at the given row on the T-slip view. It returns early when the same
        /// slip and row are already shown, and keeps the current page when the definitions produce
        /// no form.
        /// </summary>
        private void ShowTSlip(string tslip, int index)
        {
            if (_currentTslip.Equals(tslip) && index == _lastTslipIndex)
                return;

            ZenleRexDynamicFormMgr dynForms = new ZenleRexDynamicFormMgr(taxEngine, true);
            TSlipDefinitions.AddTslipDisplayInfo(dynForms, taxEngine, tslip, index);

            if (dynForms.FormList.Count >= 1)
            {
                _lastTslipIndex = index;
                if (_lastView != null)
                    _lastView.RemoveFromSuperview();

                if (!_currentTslip.Equals(tslip))
                {
                    _tslipIdList.RemoveAllItems();
                    // Entries listed per slip type: RC62 has 1, T5, T3 and T5008 have 60, and all
                    // other slips have 20.
                    int count = 20;

                    switch (tslip)
                    {
                        case "RC62":
                            count = 1;
                            break;
                        case "T5008":
                        case "T5":
                        case "T3":
                            count = 60;
                            break;
                    }

                    // The slip list is filled only when the first slip (index 0) is shown.
                    if (index == 0)
                    {
                        for (int i = 1, j = count; i <= j; i++)
                            _tslipIdList.AddItem(tslip + "[" + i + "]");

                        _tslipIdList.Enabled = true;
                    }
                }

                // Only the first form produced by the definitions is shown.
                TaxComponentWinCollection impCol = dynForms.FormList[0] as TaxComponentWinCollection;
                impCol.isTransparent = true;

                TaxFormPage page = new TaxFormPage(taxEngine,
                    index, this.paperWidth, this.paperHeight, 0, impCol, true);

                // The page goes into a scrollable canvas sized from the slip box.
                this._lastView = new TaxFormScrollableCanves(page);

                this._lastView.SetFrameSize(new SizeF(_tslipFedBox.Frame.Width - 20, _tslipFedBox.Frame.Height - 10));
                this._lastView.SetFrameOrigin(new PointF(0, 5));
                this._lastView.AutoresizingMask = NSViewResizingMask.HeightSizable | NSViewResizingMask.WidthSizable;

                _fedTslipView.AddSubview(this._lastView);

                this.InitTslipButtons(impCol);

                // Recorded last, after the page is on screen.
                this._currentTslip = tslip;
            }
        }

        /// <summary>
        /// Sets the caption of each TaxFormButton from its stored value. Empty values and unknown
        /// function names leave the caption as it is.
        /// </summary>
        private void InitTslipButtons(TaxComponentWinCollection impList)
        {
            foreach (TaxFormComponent comp in impList)
            {
                if (!(comp is TaxFormButton))
                    continue;

                TaxFormButton button = comp as TaxFormButton;
                string val = taxEngine.GetString(button.TableName, button.ColumnName, button.Row);

                if (val.Length > 0)
                {
                    switch (button.FunctionName)
                    {
                        case "BNT:PROV":
                            // Province names are shown in the current language.
                            button.Title = GetProvForLang(val);
                            break;
                        case "BNT:YN":
                            // Only values shorter than 4 characters are read as yes or no, by
                            // their first letter Y or N.
                            if (val.Length < 4)
                            {
                                if (val.StartsWith("Y"))
                                    button.Title = (TaxApplication.taxFormLanguage == TaxFormLanguage.FRENCH) ? "Oui" : "Yes";
                                else if (val.StartsWith("N"))
                                    button.Title = (TaxApplication.taxFormLanguage == TaxFormLanguage.FRENCH) ? "Non" : "No";
                            }
                            break;
                        case "BNT:NM":
                            // CN codes become country names in the current language.
                            button.Title = GetCountryForLang(val);
                            break;
                        case "BNT:RL1O":
                            // The stored value is shown as is.
                            button.Title = val;
                            break;
                    }
                }
            }
        }

        [Action("ReleveIdList:")]
        void ReleveIdList(NSObject sender)
        {
            // The popup index counts from 0, so choosing "RL1[3]" shows row 2.
            NSPopUpButton id = sender as NSPopUpButton;
            ShowRLlip(_currentRLslip, id.IndexOfSelectedItem);
        }

        [Action("TslipIdList:")]
        void TslipIdList(NSObject sender)
        {
            // The popup index counts from 0, so choosing "T5[3]" shows row 2.
            NSPopUpButton id = sender as NSPopUpButton;
            ShowTSlip(_currentTslip, id.IndexOfSelectedItem);
        }

        /// <summary>
        /// Form buttons on slips come here. Each function name opens its choice sheet, and RL-1 box
        /// O switches the RL page.
        /// </summary>
        public void HandleTSLIPButton(object sender)
        {
            TaxFormButton btn = sender as TaxFormButton;
            if (btn == null)
                return;

            switch (btn.FunctionName)
            {
                case "BNT:PROV":
                    this.ShowT4ProvList(btn);
                    break;
                case "BNT:YN":
                    this.ShowYesNoList(btn);
                    break;
                case "BNT:NM":
                    this.ShowCountryList(btn);
                    break;
                case "BNT:RL1O":
                    // RL-1 box O: the slip's box O sub-slip, whose total the engine puts in box O.
                    this.ShowRLlip("RL1O", btn.Row);
                    // The RL list follows the row shown.
                    _qcReleveList.SelectItem(btn.Row);
                    break;
            }
        }

        /// <summary>
        /// Fourteen entries in the same order in both languages; only the entries spelled
        /// differently change. The chosen title is what TslipT4ProvOKPressed stores.
        /// </summary>
        private string[] ProvList
        {
            get
            {
                if (TaxApplication.taxFormLanguage == TaxFormLanguage.ENGLISH)
                    return new string[]
                    {
                    "Newfoundland and Labrador","Prince Edward Island",
                    "Nova Scotia","New Brunswick","Québec",
                    "Ontario","Manitoba","Saskatchewan",
                    "Alberta","British Columbia",
                    "Northwest Territories","Yukon","Nunavut","ZZ"
                    };

                return new string[]
                    {
                    "Terre-Neuve-et-Labrador","Île-du-Prince-Édouard",
                    "Nouvelle-Écosse","Nouveau-Brunswick","Québec",
                    "Ontario","Manitoba","Saskatchewan",
                    "Alberta","Colombie-Britannique",
                    "Territoires du Nord-Ouest","Yukon","Nunavut","ZZ"
                    };
            }
        }

        /// <summary>
        /// The first three entries match CN1 to CN3 in both languages, followed by an empty entry.
        /// </summary>
        private string[] CountryList
        {
            get
            {
                if (TaxApplication.taxFormLanguage == TaxFormLanguage.ENGLISH)
                    return new string[]
                    {
                        "USA",
                        "Country2/Unknown",
                        "Country3",
                        string.Empty
                    };

                return new string[]
                    {
                        "EUA",
                        "Pays2/Inconnue",
                        "Pays3",
                        string.Empty
                    };
            }
        }

        /// <summary>
        /// Any value other than CN1 to CN3 gives an empty string, so the caption is blank and the
        /// list selects nothing.
        /// </summary>
        private string GetCountryForLang(string enumTYpe)
        {
            if (TaxApplication.taxFormLanguage == TaxFormLanguage.ENGLISH)
            {
                switch (enumTYpe)
                {
                    case "CN1":
                        return "USA";
                    case "CN2":
                        return "Country2/Unknown";
                    case "CN3":
                        return "Country3";
                }
            }
            else
            {
                switch (enumTYpe)
                {
                    case "CN1":
                        return "EUA";
                    case "CN2":
                        return "Pays2/Inconnue";
                    case "CN3":
                        return "Pays3";
                }
            }
            return string.Empty;
        }

        private string GetCNIdForCountry(string val)
        {
            if (TaxApplication.taxFormLanguage == TaxFormLanguage.ENGLISH)
            {
                switch (val)
                {
                    case "USA":
                        return "CN1";
                    case "Country2/Unknown":
                        return "CN2";
                    case "Country3":
                        return "CN3";
                }
            }
            else
            {
                switch (val)
                {
                    case "EUA":
                        return "CN1";
                    case "Pays2/Inconnue":
                        return "CN2";
                    case "Pays3":
                        return "CN3";
                }
            }

            // A name that is not in the list is returned unchanged, so a stored code passes
            // through as it is.
            return val;
        }

        /// <summary>
        /// For example, "Nouvelle-Écosse" gives "Nova Scotia" in English and stays as is in French.
        /// </summary>
        private string GetProvForLang(string provName)
        {
            if (TaxApplication.taxFormLanguage == TaxFormLanguage.ENGLISH)
            {
                switch (provName)
                {
                    case "Colombie-Britannique":
                        return "British Columbia";
                    case "Terre-Neuve-et-Labrador":
                        return "Newfoundland and Labrador";
                    case "Île-du-Prince-Édouard":
                        return "Prince Edward Island";
                    case "Nouvelle-Écosse":
                        return "Nova Scotia";
                    case "Nouveau-Brunswick":
                        return "New Brunswick";
                    case "Territoires du Nord-Ouest":
                        return "Northwest Territories";
                }
            }
            else
            {
                switch (provName)
                {
                    case "British Columbia":
                        return "Colombie-Britannique";
                    case "Newfoundland and Labrador":
                        return "Terre-Neuve-et-Labrador";
                    case "Prince Edward Island":
                        return "Île-du-Prince-Édouard";
                    case "Nova Scotia":
                        return "Nouvelle-Écosse";
                    case "New Brunswick":
                        return "Nouveau-Brunswick";
                    case "Northwest Territories":
                        return "Territoires du Nord-Ouest";
                }
            }

            // Names that already match the current language, or that have no translation, come
            // back unchanged.
            return provName;
        }

        /// <summary>
        /// Opens the province sheet for a slip button, with the stored value translated to the
        /// list's language so that SelectItem finds it by title.
        /// </summary>
        private void ShowT4ProvList(TaxFormButton bnt)
        {
            _tslipT4ProvList.RemoveAllItems();
            _tslipT4ProvList.AddItems(this.ProvList);

            string prov = taxEngine.GetString(bnt.TableName, bnt.ColumnName, bnt.Row);
            prov = GetProvForLang(prov);

            // Selecting -1 clears the selection when no province is stored.
            if (prov.Length != 0)
                _tslipT4ProvList.SelectItem(prov);
            else
                _tslipT4ProvList.SelectItem(-1);

            // Kept for the OK handler, which writes to this button's cell.
            this._currentTslipBnt = bnt;

            NSApplication.SharedApplication.BeginSheet(_tslipT4ProvPanel, this._StudioTaxEditor);
            NSApplication.SharedApplication.RunModalForWindow(_tslipT4ProvPanel);
        }

        [Action("TslipT4ProvCancel:")]
        void TslipT4ProvCancel(NSObject sender)
        {
            // Cancel stores nothing.
            this._currentTslipBnt = null;

            NSApplication.SharedApplication.StopModal();
            NSApplication.SharedApplication.EndSheet(_tslipT4ProvPanel);
            _tslipT4ProvPanel.OrderOut(sender);
        }

        /// <summary>
        /// Stores the selected title, i.e. the province in the current language, e.g.
        /// "Nouvelle-Écosse" in French. Without a selection nothing is stored, but the sheet still
        /// closes.
        /// </summary>
        [Action("TslipT4ProvOKPressed:")]
        void TslipT4ProvOKPressed(NSObject sender)
        {
            if (_tslipT4ProvList.IndexOfSelectedItem != -1)
            {
                taxEngine.SetData(_currentTslipBnt.TableName, _currentTslipBnt.ColumnName, _currentTslipBnt.Row, _tslipT4ProvList.Title);
                _currentTslipBnt.Title = _tslipT4ProvList.Title;
            }

            NSApplication.SharedApplication.StopModal();
            NSApplication.SharedApplication.EndSheet(_tslipT4ProvPanel);
            _tslipT4ProvPanel.OrderOut(sender);
        }

        /// <summary>
        /// Opens the yes/no sheet for a slip button. A stored value of four or more characters
        /// leaves both cells as they were after the panel's last use.
        /// </summary>
        private void ShowYesNoList(TaxFormButton bnt)
        {
            string val = taxEngine.GetString(bnt.TableName, bnt.ColumnName, bnt.Row);

            if (val.Length < 4)
            {
                if (val.StartsWith("Y"))
                    _tslipYesNo_Yes.State = NSCellStateValue.On;
                else if (val.StartsWith("N"))
                    _tslipYesNo_No.State = NSCellStateValue.On;
                else
                {
                    _tslipYesNo_Yes.State = NSCellStateValue.Off;
                    _tslipYesNo_No.State = NSCellStateValue.Off;
                }
            }

            // Kept for the OK handler.
            this._currentTslipBnt = bnt;

            NSApplication.SharedApplication.BeginSheet(_tslipYesNoPanel, this._StudioTaxEditor);
            NSApplication.SharedApplication.RunModalForWindow(_tslipYesNoPanel);
        }

        [Action("TslipYesNo_Cancel:")]
        void TslipYesNo_Cancel(NSObject sender)
        {
            // Cancel stores nothing.
            NSApplication.SharedApplication.StopModal();
            NSApplication.SharedApplication.EndSheet(_tslipYesNoPanel);
            _tslipYesNoPanel.OrderOut(sender);
        }

        [Action("TslipYesNo_OK:")]
        void TslipYesNo_OK(NSObject sender)
        {
            // The caption changes only when one of the two cells is on.
            if (_tslipYesNo_Yes.State == NSCellStateValue.On)
                _currentTslipBnt.Title = (TaxApplication.taxFormLanguage == TaxFormLanguage.FRENCH) ? "Oui" : "Yes";
            else if (_tslipYesNo_No.State == NSCellStateValue.On)
                _currentTslipBnt.Title = (TaxApplication.taxFormLanguage == TaxFormLanguage.FRENCH) ? "Non" : "No";

            // "Y" is stored when Yes is checked. Otherwise "N" is stored, even if neither option
            // was chosen.
            taxEngine.SetData(_currentTslipBnt.TableName, _currentTslipBnt.ColumnName, _currentTslipBnt.Row,
                (_tslipYesNo_Yes.State == NSCellStateValue.On) ? "Y" : "N");

            NSApplication.SharedApplication.StopModal();
            NSApplication.SharedApplication.EndSheet(_tslipYesNoPanel);
            _tslipYesNoPanel.OrderOut(sender);
        }

        /// <summary>
        /// Opens the country sheet with the stored CN code shown as a name in the current language.
        /// </summary>
        private void ShowCountryList(TaxFormButton bnt)
        {
            _tslipCountryList.RemoveAllItems();
            _tslipCountryList.AddItems(this.CountryList);

            string country = taxEngine.GetString(bnt.TableName, bnt.ColumnName, bnt.Row);
            country = GetCountryForLang(country);

            if (country.Length != 0)
                _tslipCountryList.SelectItem(country);
            else
                _tslipCountryList.SelectItem(-1);

            this._currentTslipBnt = bnt;

            NSApplication.SharedApplication.BeginSheet(_tslipCountryIdPanel, this._StudioTaxEditor);
            NSApplication.SharedApplication.RunModalForWindow(_tslipCountryIdPanel);
        }

        [Action("TslipCountryCancel:")]
        void TslipCountryCancel(NSObject sender)
        {
            // Cancel stores nothing.
            NSApplication.SharedApplication.StopModal();
            NSApplication.SharedApplication.EndSheet(_tslipCountryIdPanel);
            _tslipCountryIdPanel.OrderOut(sender);
        }

        [Action("TslipCountryOK:")]
        void TslipCountryOK(NSObject sender)
        {
            if (_tslipCountryList.IndexOfSelectedItem != -1)
            {
                // The country is stored as its CN code, not as the displayed name.
                taxEngine.SetData(_currentTslipBnt.TableName, _currentTslipBnt.ColumnName, _currentTslipBnt.Row, GetCNIdForCountry(_tslipCountryList.Title));
                _currentTslipBnt.Title = _tslipCountryList.Title;
            }

            NSApplication.SharedApplication.StopModal();
            NSApplication.SharedApplication.EndSheet(_tslipCountryIdPanel);
            _tslipCountryIdPanel.OrderOut(sender);
        }
        #endregion T-SLIP processing

        #region Outlets

        /// <summary>
        /// Outlets are connected by the nib loader by name, so each property name must match a
        /// connection in the nib.
        /// </summary>
        [Outlet] NSImageView _aboutImage { get; set; }
        [Outlet] NSPanel _aboutPanel { get; set; }
        [Outlet] NSImageView _backgroundImage { get; set; }
        [Outlet] NSTextField _buildDate { get; set; }
        [Outlet] NSImageView _certifiedImg { get; set; }
        [Outlet] NSButton _donateBnt { get; set; }
        [Outlet] NSImageView _donateImg { get; set; }
        [Outlet] NSTextField _donateLbl { get; set; }
        [Outlet] NSView _explorerView { get; set; }
        [Outlet] NSButton _facebookBnt { get; set; }
        [Outlet] NSImageView _facebookImg { get; set; }
        [Outlet] NSTextField _facebookLbl { get; set; }
        [Outlet] NSTabView _federalFormsTabGroup { get; set; }
        [Outlet] NSTabViewItem _fedTabView { get; set; }
        [Outlet] NSView _fedTslipSplitView { get; set; }
        [Outlet] NSTabViewItem _fedTslipTab { get; set; }
        [Outlet] NSView _fedTslipView { get; set; }
        [Outlet] NSView _formsListSplitView { get; set; }
        [Outlet] NSView _formsSplitView { get; set; }
        [Outlet] NSView _formsView { get; set; }
        [Outlet] NSButton _helpBnt { get; set; }
        [Outlet] NSButton _howToBnt { get; set; }
        [Outlet] NSButton _importBnt { get; set; }
        [Outlet] NSView _infoSplitView { get; set; }
        [Outlet] NSImageView _logoImage { get; set; }
        [Outlet] NSTabView _mainTabGroup { get; set; }
        [Outlet] NSTextView _messagesTextView { get; set; }
        [Outlet] NSImageView _netfileTreeImage { get; set; }
        [Outlet] NSButton _newBnt { get; set; }
        [Outlet] NSButton _openBnt { get; set; }
        [Outlet] NSScrollView _outputTextView { get; set; }
        [Outlet] NSButton _passCheckReset { get; set; }
        [Outlet] NSTextField _passGetMsg { get; set; }
        [Outlet] NSSecureTextField _passGetText { get; set; }
        [Outlet] NSSecureTextField _passText1 { get; set; }
        [Outlet] NSSecureTextField _passText2 { get; set; }
        [Outlet] NSPanel _passwordGetPanel { get; set; }
        [Outlet] NSPanel _passwordSetPanel { get; set; }
        [Outlet] PrintHelperView _printHelperView { get; set; }
        [Outlet] NSTabView _provincialTabGroup { get; set; }
        [Outlet] NSTabViewItem _provTabView { get; set; }
        [Outlet] NSPopUpButton _qcReleveList { get; set; }
        [Outlet] NSView _qcReleveListSplitView { get; set; }
        [Outlet] NSView _qcReleveSplitView { get; set; }
        [Outlet] NSView _qcReleveView { get; set; }
        [Outlet] NSButton _rc62SlipBnt { get; set; }
        [Outlet] NSButton _return1Bnt { get; set; }
        [Outlet] NSButton _return2Bnt { get; set; }
        [Outlet] NSButton _return3Bnt { get; set; }
        [Outlet] NSButton _return4Bnt { get; set; }
        [Outlet] NSView _returnsSplitView { get; set; }
        [Outlet] NSTextField _softwareVersion { get; set; }
        [Outlet] NSProgressIndicator _spinner { get; set; }
        [Outlet] NSProgressIndicator _spinnerEdt { get; set; }
        [Outlet] NSProgressIndicator _spinnerR { get; set; }
        [Outlet] NSWindow _StudioTaxEditor { get; set; }
        [Outlet] NSView _summarySplitView { get; set; }
        [Outlet] NSButton _t10SlipBnt { get; set; }
        [Outlet] NSTabView _t1GeneralTabGroup { get; set; }
        [Outlet] NSTabViewItem _t1TabView { get; set; }
        [Outlet] NSButton _t3SlipBnt { get; set; }
        [Outlet] NSButton _t4a_rcaSlipBNt { get; set; }
        [Outlet] NSButton _t4aoasSlipBNt { get; set; }
        [Outlet] NSButton _t4apSlipBnt { get; set; }
        [Outlet] NSButton _t4aSlipBnt { get; set; }
        [Outlet] NSButton _t4eSlipBnt { get; set; }
        [Outlet] NSButton _t4psSlipBnt { get; set; }
        [Outlet] NSButton _t4rifSlipBnt { get; set; }
        [Outlet] NSButton _t4rspSlipBnt { get; set; }
        [Outlet] NSButton _t4SlipBnt { get; set; }
        [Outlet] NSButton _t5007SlipBnt { get; set; }
        [Outlet] NSButton _T5008SlipBnt { get; set; }
        [Outlet] NSButton _t5013SlipBnt { get; set; }
        [Outlet] NSButton _t5SlipBnt { get; set; }
        [Outlet] NSButton _toolBarDepend { get; set; }
        [Outlet] NSButton _toolBarForms { get; set; }
        [Outlet] NSButton _toolBarHelp { get; set; }
        [Outlet] NSImageView _toolBarImage { get; set; }
        [Outlet] NSButton _toolbarImport { get; set; }
        [Outlet] NSButton _toolBarNetfile { get; set; }
        [Outlet] NSButton _toolBarNew { get; set; }
        [Outlet] NSButton _toolBarOpen { get; set; }
        [Outlet] NSButton _toolBarOptimizer { get; set; }
        [Outlet] NSButton _toolBarPrint { get; set; }
        [Outlet] NSButton _toolBarRRSP { get; set; }
        [Outlet] NSButton _toolBarSave { get; set; }
        [Outlet] NSButton _toolBarValidate { get; set; }
        [Outlet] NSButton _toolBarWizard { get; set; }
        [Outlet] NSButton _toolBnt1New { get; set; }
        [Outlet] NSButton _toolBnt1Open { get; set; }
        [Outlet] NSImageView _toolImage1 { get; set; }
        [Outlet] NSPanel _tslipCountryIdPanel { get; set; }
        [Outlet] NSPopUpButton _tslipCountryList { get; set; }
        [Outlet] NSBox _tslipFedBox { get; set; }
        [Outlet] NSPopUpButton _tslipIdList { get; set; }
        [Outlet] NSTabView _tslipsTabGroup { get; set; }
        [Outlet] NSPopUpButton _tslipT4ProvList { get; set; }
        [Outlet] NSPanel _tslipT4ProvPanel { get; set; }
        [Outlet] NSTabViewItem _tslipTabView { get; set; }
        [Outlet] NSTextField _tslipTitle { get; set; }
        [Outlet] NSButtonCell _tslipYesNo_No { get; set; }
        [Outlet] NSButtonCell _tslipYesNo_Yes { get; set; }
        [Outlet] NSPanel _tslipYesNoPanel { get; set; }
        [Outlet] NSButton _tutorielsBnt { get; set; }
        [Outlet] NSOutlineView taxExplorerFormsTree { get; set; }
        [Outlet] NSOutlineView taxExplorerRetTreeView { get; set; }
        [Outlet] NSView taxExplorerSummaryView { get; set; }

        /// <summary>
        /// Disposes each outlet that is set and nulls it, so no outlet is left holding its native
        /// object.
        /// </summary>
        void ReleaseDesignerOutlets()
        {
            if (_aboutImage != null) { _aboutImage.Dispose(); _aboutImage = null; }
            if (_aboutPanel != null) { _aboutPanel.Dispose(); _aboutPanel = null; }
            if (_backgroundImage != null) { _backgroundImage.Dispose(); _backgroundImage = null; }
            if (_buildDate != null) { _buildDate.Dispose(); _buildDate = null; }
            if (_certifiedImg != null) { _certifiedImg.Dispose(); _certifiedImg = null; }
            if (_donateImg != null) { _donateImg.Dispose(); _donateImg = null; }
            if (_donateLbl != null) { _donateLbl.Dispose(); _donateLbl = null; }
            if (_explorerView != null) { _explorerView.Dispose(); _explorerView = null; }
            if (_facebookImg != null) { _facebookImg.Dispose(); _facebookImg = null; }
            if (_facebookLbl != null) { _facebookLbl.Dispose(); _facebookLbl = null; }
            if (_federalFormsTabGroup != null) { _federalFormsTabGroup.Dispose(); _federalFormsTabGroup = null; }
            if (_fedTabView != null) { _fedTabView.Dispose(); _fedTabView = null; }
            if (_fedTslipSplitView != null) { _fedTslipSplitView.Dispose(); _fedTslipSplitView = null; }
            if (_fedTslipTab != null) { _fedTslipTab.Dispose(); _fedTslipTab = null; }
            if (_fedTslipView != null) { _fedTslipView.Dispose(); _fedTslipView = null; }
            if (_formsListSplitView != null) { _formsListSplitView.Dispose(); _formsListSplitView = null; }
            if (_formsSplitView != null) { _formsSplitView.Dispose(); _formsSplitView = null; }
            if (_formsView != null) { _formsView.Dispose(); _formsView = null; }
            if (_helpBnt != null) { _helpBnt.Dispose(); _helpBnt = null; }
            if (_howToBnt != null) { _howToBnt.Dispose(); _howToBnt = null; }
            if (_importBnt != null) { _importBnt.Dispose(); _importBnt = null; }
            if (_infoSplitView != null) { _infoSplitView.Dispose(); _infoSplitView = null; }
            if (_logoImage != null) { _logoImage.Dispose(); _logoImage = null; }
            if (_mainTabGroup != null) { _mainTabGroup.Dispose(); _mainTabGroup = null; }
            if (_messagesTextView != null) { _messagesTextView.Dispose(); _messagesTextView = null; }
            if (_netfileTreeImage != null) { _netfileTreeImage.Dispose(); _netfileTreeImage = null; }
            if (_newBnt != null) { _newBnt.Dispose(); _newBnt = null; }
            if (_openBnt != null) { _openBnt.Dispose(); _openBnt = null; }
            if (_outputTextView != null) { _outputTextView.Dispose(); _outputTextView = null; }
            if (_passCheckReset != null) { _passCheckReset.Dispose(); _passCheckReset = null; }
            if (_passGetMsg != null) { _passGetMsg.Dispose(); _passGetMsg = null; }
            if (_passGetText != null) { _passGetText.Dispose(); _passGetText = null; }
            if (_passText1 != null) { _passText1.Dispose(); _passText1 = null; }
            if (_passText2 != null) { _passText2.Dispose(); _passText2 = null; }
            if (_passwordGetPanel != null) { _passwordGetPanel.Dispose(); _passwordGetPanel = null; }
            if (_passwordSetPanel != null) { _passwordSetPanel.Dispose(); _passwordSetPanel = null; }
            if (_printHelperView != null) { _printHelperView.Dispose(); _printHelperView = null; }
            if (_provincialTabGroup != null) { _provincialTabGroup.Dispose(); _provincialTabGroup = null; }
            if (_provTabView != null) { _provTabView.Dispose(); _provTabView = null; }
            if (_qcReleveList != null) { _qcReleveList.Dispose(); _qcReleveList = null; }
            if (_qcReleveListSplitView != null) { _qcReleveListSplitView.Dispose(); _qcReleveListSplitView = null; }
            if (_qcReleveSplitView != null) { _qcReleveSplitView.Dispose(); _qcReleveSplitView = null; }
            if (_qcReleveView != null) { _qcReleveView.Dispose(); _qcReleveView = null; }
            if (_rc62SlipBnt != null) { _rc62SlipBnt.Dispose(); _rc62SlipBnt = null; }
            if (_return1Bnt != null) { _return1Bnt.Dispose(); _return1Bnt = null; }
            if (_return2Bnt != null) { _return2Bnt.Dispose(); _return2Bnt = null; }
            if (_return3Bnt != null) { _return3Bnt.Dispose(); _return3Bnt = null; }
            if (_return4Bnt != null) { _return4Bnt.Dispose(); _return4Bnt = null; }
            if (_returnsSplitView != null) { _returnsSplitView.Dispose(); _returnsSplitView = null; }
            if (_softwareVersion != null) { _softwareVersion.Dispose(); _softwareVersion = null; }
            if (_spinner != null) { _spinner.Dispose(); _spinner = null; }
            if (_spinnerEdt != null) { _spinnerEdt.Dispose(); _spinnerEdt = null; }
            if (_spinnerR != null) { _spinnerR.Dispose(); _spinnerR = null; }
            if (_StudioTaxEditor != null) { _StudioTaxEditor.Dispose(); _StudioTaxEditor = null; }
            if (_summarySplitView != null) { _summarySplitView.Dispose(); _summarySplitView = null; }
            if (_t10SlipBnt != null) { _t10SlipBnt.Dispose(); _t10SlipBnt = null; }
            if (_t1GeneralTabGroup != null) { _t1GeneralTabGroup.Dispose(); _t1GeneralTabGroup = null; }
            if (_t1TabView != null) { _t1TabView.Dispose(); _t1TabView = null; }
            if (_t3SlipBnt != null) { _t3SlipBnt.Dispose(); _t3SlipBnt = null; }
            if (_t4a_rcaSlipBNt != null) { _t4a_rcaSlipBNt.Dispose(); _t4a_rcaSlipBNt = null; }
            if (_t4aoasSlipBNt != null) { _t4aoasSlipBNt.Dispose(); _t4aoasSlipBNt = null; }
            if (_t4apSlipBnt != null) { _t4apSlipBnt.Dispose(); _t4apSlipBnt = null; }
            if (_t4aSlipBnt != null) { _t4aSlipBnt.Dispose(); _t4aSlipBnt = null; }
            if (_t4eSlipBnt != null) { _t4eSlipBnt.Dispose(); _t4eSlipBnt = null; }
            if (_t4psSlipBnt != null) { _t4psSlipBnt.Dispose(); _t4psSlipBnt = null; }
            if (_t4rifSlipBnt != null) { _t4rifSlipBnt.Dispose(); _t4rifSlipBnt = null; }
            if (_t4rspSlipBnt != null) { _t4rspSlipBnt.Dispose(); _t4rspSlipBnt = null; }
            if (_t4SlipBnt != null) { _t4SlipBnt.Dispose(); _t4SlipBnt = null; }
            if (_t5007SlipBnt != null) { _t5007SlipBnt.Dispose(); _t5007SlipBnt = null; }
            if (_T5008SlipBnt != null) { _T5008SlipBnt.Dispose(); _T5008SlipBnt = null; }
            if (_t5013SlipBnt != null) { _t5013SlipBnt.Dispose(); _t5013SlipBnt = null; }
            if (_t5SlipBnt != null) { _t5SlipBnt.Dispose(); _t5SlipBnt = null; }
            if (_toolBarDepend != null) { _toolBarDepend.Dispose(); _toolBarDepend = null; }
            if (_toolBarForms != null) { _toolBarForms.Dispose(); _toolBarForms = null; }
            if (_toolBarHelp != null) { _toolBarHelp.Dispose(); _toolBarHelp = null; }
            if (_toolBarImage != null) { _toolBarImage.Dispose(); _toolBarImage = null; }
            if (_toolbarImport != null) { _toolbarImport.Dispose(); _toolbarImport = null; }
            if (_toolBarNetfile != null) { _toolBarNetfile.Dispose(); _toolBarNetfile = null; }
            if (_toolBarNew != null) { _toolBarNew.Dispose(); _toolBarNew = null; }
            if (_toolBarOpen != null) { _toolBarOpen.Dispose(); _toolBarOpen = null; }
            if (_toolBarOptimizer != null) { _toolBarOptimizer.Dispose(); _toolBarOptimizer = null; }
            if (_toolBarPrint != null) { _toolBarPrint.Dispose(); _toolBarPrint = null; }
            if (_toolBarRRSP != null) { _toolBarRRSP.Dispose(); _toolBarRRSP = null; }
            if (_toolBarSave != null) { _toolBarSave.Dispose(); _toolBarSave = null; }
            if (_toolBarValidate != null) { _toolBarValidate.Dispose(); _toolBarValidate = null; }
            if (_toolBarWizard != null) { _toolBarWizard.Dispose(); _toolBarWizard = null; }
            if (_toolBnt1New != null) { _toolBnt1New.Dispose(); _toolBnt1New = null; }
            if (_toolBnt1Open != null) { _toolBnt1Open.Dispose(); _toolBnt1Open = null; }
            if (_toolImage1 != null) { _toolImage1.Dispose(); _toolImage1 = null; }
            if (_tslipCountryIdPanel != null) { _tslipCountryIdPanel.Dispose(); _tslipCountryIdPanel = null; }
            if (_tslipCountryList != null) { _tslipCountryList.Dispose(); _tslipCountryList = null; }
            if (_tslipFedBox != null) { _tslipFedBox.Dispose(); _tslipFedBox = null; }
            if (_tslipIdList != null) { _tslipIdList.Dispose(); _tslipIdList = null; }
            if (_tslipsTabGroup != null) { _tslipsTabGroup.Dispose(); _tslipsTabGroup = null; }
            if (_tslipT4ProvList != null) { _tslipT4ProvList.Dispose(); _tslipT4ProvList = null; }
            if (_tslipT4ProvPanel != null) { _tslipT4ProvPanel.Dispose(); _tslipT4ProvPanel = null; }
            if (_tslipTabView != null) { _tslipTabView.Dispose(); _tslipTabView = null; }
            if (_tslipTitle != null) { _tslipTitle.Dispose(); _tslipTitle = null; }
            if (_tslipYesNo_No != null) { _tslipYesNo_No.Dispose(); _tslipYesNo_No = null; }
            if (_tslipYesNo_Yes != null) { _tslipYesNo_Yes.Dispose(); _tslipYesNo_Yes = null; }
            if (_tslipYesNoPanel != null) { _tslipYesNoPanel.Dispose(); _tslipYesNoPanel = null; }
            if (_tutorielsBnt != null) { _tutorielsBnt.Dispose(); _tutorielsBnt = null; }
            if (taxExplorerFormsTree != null) { taxExplorerFormsTree.Dispose(); taxExplorerFormsTree = null; }
            if (taxExplorerRetTreeView != null) { taxExplorerRetTreeView.Dispose(); taxExplorerRetTreeView = null; }
            if (taxExplorerSummaryView != null) { taxExplorerSummaryView.Dispose(); taxExplorerSummaryView = null; }
            if (_facebookBnt != null) { _facebookBnt.Dispose(); _facebookBnt = null; }
            if (_donateBnt != null) { _donateBnt.Dispose(); _donateBnt = null; }
        }
        #endregion Outlets

    }
}
