/*
 * Runs a step-by-step sheet that gathers a return's basic data. Initialize builds the page list
 * once the window loads: instruction, info, address, marital status, spouse income, more info,
 * language, election and finish. Next and Back swap the visible page, calling PageLeave and
 * PageEnter around each move. Leaving the marital status page removes or re-inserts the spouse
 * income page. Leaving the address page adds a province page before the finish page. Every page
 * moves through _currentVcIndex into the shared _pages list. ImportReturn can preload last year's
 * file so that the wizard starts on the info page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using BarCode;
using MonoMac.Foundation;
using MonoMac.AppKit;
using MonoMac.CoreAnimation;
using ZenleRex;
using ZenleRex.TaxEngine;
using System.Drawing;
namespace ElbeNor
{
	[Register ("WizardController")]
	public partial class WizardController : MonoMac.AppKit.NSWindowController
	{
		#region Constructors

		internal static TmpQuebecTaxProcessor _qcTmpTaxProcessor;
		internal static TmpQuebecTaxProcessor _qcTmpSpTaxProcessor;

		/// <summary>
		/// Copied onto every page in Initialize, so a later change through IsNewReturn reaches the
		/// pages only when Initialize runs again.
		/// </summary>
		bool _isNewReturn;
		bool _cancelPressed;
		/// <summary>
		/// Set by a successful import; ShowModal then restarts at index 1. Cancel and Finish clear
		/// it.
		/// </summary>
		bool _isImported;

		/// <summary>
		/// Positions shift at run time: the spouse income page can be removed, and province pages
		/// are inserted before the finish page.
		/// </summary>
		List<NSViewController> _pages;

		WizardInstPageController _instPg;
		WizardInfoPage _infoPg;
		WizardAddrPage _addrPg;
		WizardMaritalStatus _mrtstPg;
		WizardSpouseIncome _spInc;
		WizardMoreInfo _moreInfoPg;
		WizardLanguagePage _languagePg;
		WizardElectionCanada _electionPg;
		WizardFinishPage _finishPg;
		/// <summary>
		/// -1 means no page has been shown. Initialize or ShowModal set it to 0, or ImportReturn
		/// sets it to 1 before the pages exist.
		/// </summary>
		int _currentVcIndex = -1;

		// Called when created from unmanaged code
		public WizardController (IntPtr handle) : base (handle)
		{
		}
		
		// Call to load from the XIB/NIB file
		public WizardController (bool newRet) : base ("WizardController")
		{
			_isNewReturn = newRet;
		}

		/// <summary>
		/// Looked up on each access, so the wizard always uses the engine that is current at that
		/// moment.
		/// </summary>
		ZenleRex.TaxEngine.TaxEngineManager taxEngine {
			get { return ZenleRex.TaxEngine.TaxApplication.CurrentEngineManager; }
		}

		#endregion

		public bool IsNewReturn
		{
			set { _isNewReturn = value; }
		}

		/// <summary>
		/// Only a one-character status is parsed: "1" or "2" give true; any other digit gives true
		/// only if either NETFILE box is checked. An empty or longer status such as "10" returns
		/// false without looking at the boxes.
		/// </summary>
		internal static bool IsMarried
		{
			get {
				string martStatus = ZenleRex.TaxEngine.TaxApplication.CurrentEngineManager.GetString ("UserInfo", "MaritalStatus");
				if (martStatus.Length == 1) {
					int status = Convert.ToInt32 (martStatus);
					return (status == 1 || status == 2 || ZenleRex.TaxEngine.TaxApplication.CurrentEngineManager.IsChecked ("NETFILE", "L5522_1") || ZenleRex.TaxEngine.TaxApplication.CurrentEngineManager.IsChecked ("NETFILE", "L5522_2"));
				} else {
					return false;
				}
			}
		}

		public bool ImportReturn()
		{
			NSOpenPanel saveDialog = NSOpenPanel.OpenPanel;
			saveDialog.FloatingPanel = true;
			// Only files with the 12t extension can be picked, one at a time.
			saveDialog.AllowedFileTypes = new string[]{"12t"};
			saveDialog.AllowsMultipleSelection = false;
			saveDialog.HidesOnDeactivate = true;
			// 1 is the panel's OK result; Cancel or closing the panel returns false with nothing
			// imported.
			int selection = saveDialog.RunModal ();
			if (selection != 1) {
				return false;
			}
			string selectedFile = saveDialog.Url.Path;
			saveDialog.CanHide = true;
			try {
				if (!File.Exists (selectedFile)) {
					taxEngine.ReportError1 (TaxEngineSeverity.Error, MSGID.taxFileNotFound, selectedFile);
					return false;
				} else {
					// The import is always attempted with an empty password.
					string pswd = string.Empty;
					
					try {
						taxEngine.ImportFromLastYear (selectedFile, pswd);
					} catch (Exception ex) {
						// An exception whose message is exactly "PASSWORD" is swallowed, so the
						// import still counts as done; any other exception reaches the outer
						// handler and is reported as an invalid tax file.
						if (!ex.Message.Equals ("PASSWORD")) {
							throw ex;
						}
					}
				}
			} catch (Exception ex) {
					taxEngine.ReportError1 (TaxEngineSeverity.Error, MSGID.invalidTaxFile,ex.Message);
				 
				return false;
			}
			// A wizard not shown yet starts at this index; a wizard shown before is moved to page 1
			// by ShowModal.
			if (_pages == null)
				_currentVcIndex = 1;
			_isImported = true;
			return true;
		}
		/// <summary>
		/// Walks the view tree: a control is switched directly and its subviews are not visited,
		/// while any other view is searched recursively. A null or empty array stops the walk.
		/// </summary>
		public static void SetViewsEnable(NSView[] views, bool enable)
		{
			if (views == null || views.Length==0) {
				return;
			}
			foreach (NSView v in views) {
				if (v is NSControl) {
					(v as NSControl).Enabled = enable;
				} else {
					SetViewsEnable (v.Subviews, enable);
				}
			}
		}
		public static void SetBoxEnable(NSBox box, bool enable)
		{
			SetViewsEnable (box.Subviews, enable);
		}


		/// <summary>
		/// Needs at least one character, since index 0 and the last index are read directly.
		/// &amp;&amp; binds tighter than ||, so the test fails when either end is not a letter or
		/// digit. '#' or '&amp;' anywhere also fails, e.g. "12 Main St" passes and "#5 Main" fails.
		/// </summary>
		internal static bool ValidAddress(string inAddress)
		{
			char[] addrArray = inAddress.ToCharArray();
			int endOfArr = addrArray.Length - 1;
			if ( (Char.IsLetter(addrArray[endOfArr]) == false) &&
			     (Char.IsNumber(addrArray[endOfArr]) == false) ||
			     (Char.IsLetter(addrArray[0]) == false) &&
			     (Char.IsNumber(addrArray[0]) == false)  ) {
				return false;	// error
			}	// if
			
			for (int i = 0; i <= endOfArr; i++) {
				if (addrArray[i] == '#')  {
					return false;	// error
				}	// if	
				if (addrArray[i] == '&') {
					return false;	// error
				} // if
			}	// for
			return true;
		}

		/// <summary>
		/// Needs a non-empty string. It must start with a letter and end with a letter or '.', and
		/// it may not contain digits, '\', '/' or '&amp;', e.g. "St. Pierre" passes and "Anne2"
		/// fails.
		/// </summary>
		internal static bool ValidName(string name)
		{
			char[] nameArray = name.ToCharArray();
			int endOfArr = nameArray.Length-1;
			if ( ((Char.IsLetter(nameArray[endOfArr]) == false) && (nameArray[endOfArr] !='.')) ||
			     (Char.IsLetter(nameArray[0]) == false)) {	
				return false;	// error
			}		// if
			if (nameArray[0] =='.') {
				return false;	//error
			}		// if
			for (int i = 0; i <= endOfArr; i++) {
				if (Char.IsNumber(nameArray[i])) {
					return false;	// error
				}	// if
				if ((nameArray[i] == '\\') || (nameArray[i] == '/') ) {
					return false;	// error
				}		// if
				if (nameArray[i] == '&') {
					return false;	// error
				} // if
			}		// for

			return true;

		}

		/// <summary>
		/// Rejects only '&amp;'; an empty string passes.
		/// </summary>
		internal static bool ValidStreetAddress(string name)
		{
			char[] nameArray = name.ToCharArray();
			int endOfArr = nameArray.Length-1;
			for(int i=0; i<=endOfArr; i++)
			{
				if (nameArray[i] == '&') {
					return false;	// error
				} // if	
			}
			return true;
		}

		/// <summary>
		/// Rejects '\', '/' and '&amp;'; an empty string passes.
		/// </summary>
		internal static bool ValidCity(string name)
		{
			char[] nameArray = name.ToCharArray();
			int endOfArr = nameArray.Length-1;
			for(int i=0; i<=endOfArr; i++)
			{
				if ( (nameArray[i] == '\\') || (nameArray[i] == '/')) {
					return false;	// error
				}		// if
				if (nameArray[i] == '&') {
					return false;	// error
				} // if	
			}
			return true;
		}
	    /// <summary>
	    /// When the wizard is reopened after an earlier run, the view resets to the first page, or
	    /// to page 1 (entered with the imported return) after an import.
	    /// </summary>
	    public void ShowModal(NSWindow NewParent)
		{
			// On a reopen after pages exist, the view of the page the last run ended on is removed
			// and the run restarts at index 0, or at index 1 after an import.
			if ((_currentVcIndex > 0 || _isImported) && _pages != null) {
				_pages [_currentVcIndex].View.RemoveFromSuperview ();
				_currentVcIndex = _isImported ? 1 : 0;
				(_pages [_currentVcIndex] as WizardPageInterface).PageEnter ();
				_contentView.AddSubview (_pages [_currentVcIndex].View);
			}
			// First show: touching this.Window in BeginSheet loads the nib, which runs
			// WindowDidLoad and so Initialize with this index.
			if (_currentVcIndex == -1) {
				_currentVcIndex = 0;
			}
			// Reset so that CancelPressed describes only this run.
			_cancelPressed = false;
	        NSApplication.SharedApplication.BeginSheet (this.Window, NewParent);
			NSApplication.SharedApplication.RunModalForWindow (this.Window);
		}

		
		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();
		}

		/// <summary>
		/// Rebuilds the page list each time it is called. Page objects made earlier are reused but
		/// reload their views. Next starts enabled and Back disabled.
		/// </summary>
		public void Initialize()
		{
			_buttonNext.Enabled = true;
			_buttonBack.Enabled = false;
			
			// populate the pages
			_pages = new List<NSViewController>();
			
			// instruction page
			if (_instPg == null) _instPg = new WizardInstPageController();
			_instPg.LoadView();
			_pages.Add (_instPg);
								
			// info page
			if (_infoPg == null) _infoPg = new WizardInfoPage ();
			_infoPg.LoadView();
			_pages.Add (_infoPg);

			// address page
			if (_addrPg == null) {
				_addrPg = new WizardAddrPage ();
			}
			_addrPg.LoadView();
			_pages.Add (_addrPg);
				
			// marital status page
			if (_mrtstPg == null) _mrtstPg = new WizardMaritalStatus (this.Window);
			_mrtstPg.LoadView();
			_pages.Add (_mrtstPg);
			
			// spouse income page
			if (_spInc == null) _spInc = new WizardSpouseIncome();
			_spInc.LoadView ();
			_pages.Add (_spInc);
				
			// more info page
			if (_moreInfoPg == null) _moreInfoPg = new WizardMoreInfo();
			_moreInfoPg.LoadView();
			_pages.Add (_moreInfoPg);

			// language page
			if (_languagePg == null) _languagePg = new WizardLanguagePage();
			_languagePg.LoadView();
			_pages.Add (_languagePg);
		
			// Election for Child page
			if (_electionPg == null) _electionPg = new WizardElectionCanada();
			_electionPg.LoadView();
			_pages.Add (_electionPg);
		
			// finish page
			if (_finishPg == null) _finishPg = new WizardFinishPage();
			_finishPg.LoadView();
			_pages.Add (_finishPg);
			
			// initialize all pages
			foreach (NSViewController vc in _pages) {
				// Layer backing is needed because animateView animates the page's layer.
				vc.View.WantsLayer = true;
				WizardPageInterface t = vc as WizardPageInterface;
				if (vc != null) {
					t.Initialize ();
					t.IsNewReturn = _isNewReturn;
					// Page events are routed to the wizard: they switch Next or Finish, set
					// RequiresRefresh, or show an error through LocalError.
					t.EnableNext += delegate(object sender, bool enable) {
						_buttonNext.Enabled = enable;
					};
					t.EnableFinish += delegate(object sender, bool enable) {
						_buttonFinish.Enabled = enable;
					};
					t.RequireRefresh += delegate(object sender) {
						RequiresRefresh = true;
					};
					t.ReportError += delegate(object sender, TaxEngineSeverity sev, MSGID msgId) {
						this.ReportError (sev, msgId);
					};
				}
			}

			_buttonNext.Enabled = true;
			_buttonBack.Enabled = false;
			// Keeps index 1 when an import ran before the window loaded, so the wizard opens on
			// the info page.
			if (_currentVcIndex == -1) {
				_currentVcIndex = 0;
			}
			(_pages [_currentVcIndex] as WizardPageInterface).PageEnter ();
			_contentView.AddSubview (_pages [_currentVcIndex].View);
			
			SetTitle();
			_cancelPressed = false;
		}



		private void ReportError1 (TaxEngineSeverity sev, MSGID msgId, string info)
		{
			// Builds the message with the extra info text inserted, then shows it like
			// ReportError.
			string msg = TaxEngineNLS.ErrorMessage1 (msgId, info);
			LocalError (sev, msg);
		}

		private void ReportError (TaxEngineSeverity sev, MSGID msgId)
		{
			string msg = TaxEngineNLS.ErrorMessage (msgId);
			LocalError (sev, msg);	
		}
		/// <summary>
		/// Severity picks the icon and the title suffix; Information and Warning are mapped, and
		/// every other severity stays Error. The title also carries the tax year.
		/// </summary>
		private void LocalError (TaxEngineSeverity sev, string errorMsg)
		{
			// display the error message

			MessageBoxIcon msgIcon = MessageBoxIcon.Error;
			string status = " Error";

			switch (sev) {
			case TaxEngineSeverity.Information:
				msgIcon = MessageBoxIcon.Information;
				status = " Information";
				break;
			case TaxEngineSeverity.Warning:
				msgIcon = MessageBoxIcon.Warning;
				status = " Warning";
				break;
			}	// switch

			Utilities.ShowMessage (Window, errorMsg, 
			             "StudioTax " + TaxEngineManager.TAX_YEARST + status, MessageBoxButtons.Close,msgIcon);

		}

		/// <summary>
		/// Uses the names stored in the engine; when the first name is empty the title text is left
		/// as it was.
		/// </summary>
		private void SetTitle()
		{
			string fname = taxEngine.GetString ("UserInfo", "FirstName");
			string lname = taxEngine.GetString ("UserInfo", "LastName");

			
			if (fname.Length != 0) {
				if (ZenleRex.TaxEngine.TaxApplication.taxFormLanguage == TaxFormLanguage.English) {
					_title.StringValue = "StudioTax Quick Start Wizard - "
	                            + fname
	                            + " "
	                            + lname; 
				} else {
					_title.StringValue = "StudioTax assistant du début - "
	                            + fname
	                            + " "
	                            + lname; 					
				}
			} 
		}
		public override void WindowDidLoad ()
		{
			base.WindowDidLoad ();
			Initialize();
		}

		/// <summary>
		/// Set by any page's RequireRefresh event and not cleared here, so callers read it after
		/// the wizard closes.
		/// </summary>
		public bool RequiresRefresh { get; set; }

		public bool CancelPressed
		{
			get { return _cancelPressed; }
		}
		
		/// <summary>
		/// The view is removed and PageLeave runs before the index drops. PageLeave may change the
		/// list only after the marital status page, so the earlier page's index stays valid.
		/// </summary>
		partial void BackClicked (NSObject sender) {
			
			if (_currentVcIndex <= 0) {
				_buttonBack.Enabled = false;
				return;
			}
			_pages[_currentVcIndex].View.RemoveFromSuperview();
			PageLeave (_pages[_currentVcIndex]);
			
			_currentVcIndex--;
			PageEnter (_pages[_currentVcIndex]);
			
			_contentView.AddSubview (_pages[_currentVcIndex].View);
			_subTitle.StringValue = (_pages[_currentVcIndex] as WizardPageInterface).SubTitle;
			animateView (_pages[_currentVcIndex].View, _contentView.Bounds, false);
			// Next is re-enabled at the first page because a page may have disabled it through
			// EnableNext.
			if (_currentVcIndex == 0) {
				_buttonBack.Enabled = false;
				_buttonNext.Enabled = true;
			} else {
				_buttonBack.Enabled = true;
			}
		} // end back clicked


		/// <summary>
		/// Cancels the clicked.
		/// </summary>
		partial void CancelClicked (NSObject sender) {
			// Skipped when no page was ever shown; otherwise the current page gets PageLeave, as
			// with Next and Back.
			if ((_currentVcIndex != -1) && (_pages != null)) {
				PageLeave (_pages [_currentVcIndex]);
			}
			_cancelPressed = true;
			_isImported = false;
			NSApplication.SharedApplication.StopModal ();
			NSApplication.SharedApplication.EndSheet (this.Window);
			this.Window.OrderOut (sender);
		}

		partial void FinishClicked (NSObject sender) {
			PageLeave (_pages [_currentVcIndex]);
			_isImported = false;
			NSApplication.SharedApplication.StopModal ();
			NSApplication.SharedApplication.EndSheet (this.Window);
			this.Window.OrderOut (sender);
		}
		private void PageEnter(NSObject page)
		{
			if (page is WizardPageInterface) {
				(page as WizardPageInterface).PageEnter ();
			}
		}
		/// <summary>
		/// Forwards to the page when it implements WizardPageInterface.
		/// </summary>
		private void PageLeave(NSObject page)
		{
			if (page is WizardPageInterface) {
				(page as WizardPageInterface).PageLeave ();
			}
			
			// Leaving the marital status page drops the spouse income page when the filer is not
			// married or the returns are linked, and puts it back after the page otherwise.
			if (page is WizardMaritalStatus) {
				// The spouse page goes back directly after the marital status page, e.g. [..,
				// marital 3, more info 4] becomes [.., marital 3, spouse 4, more info 5].
				if (!IsMarried || taxEngine.IsLinkedReturns) {
					_pages.Remove (_spInc);
				} else if (!_pages.Contains (_spInc)) {
					_pages.Insert (_pages.IndexOf (_mrtstPg) + 1, _spInc);
				}
			}
		}
		/// <summary>
		/// Adds a province page at most once, before the finish page; the page switches Next as the others do.
		/// </summary>
		private void AddProvPage(NSViewController vc)
		{
			// Pages are matched by runtime type, so a second page of the same province class is
			// ignored.
			foreach (NSViewController tmpVc in _pages) {
				if (vc.GetType () == tmpVc.GetType ()) {
					return;
				}
			}
			(vc as WizardPageInterface).EnableNext += delegate(object sender, bool enable) {
				_buttonNext.Enabled = enable;
			};
			_pages.Insert (_pages.IndexOf (_finishPg), vc);
		}
		
		partial void NextClicked (NSObject sender) {

			// On the last page Next only disables itself.
			if (_currentVcIndex >= _pages.Count - 1) {
				_buttonNext.Enabled = false;
				return;
			}
			_pages [_currentVcIndex].View.RemoveFromSuperview ();
			// PageLeave runs before the index moves, so changes to the list made when leaving the
			// marital status page apply to the page chosen next.
			PageLeave (_pages [_currentVcIndex]);

			// Indexes 1 and 2 are the info and address pages. The name and the province of
			// residence on December 31 are read as those pages are left; the province page of an
			// earlier run is dropped.
			if (_currentVcIndex == 1) {
				SetTitle ();
			} else if (_currentVcIndex == 2) {
				_pages.RemoveAll (vc => vc is WizardProvInfoPage);
				string location = taxEngine.GetString ("UserInfo", "ResDec31");
				// Québec also matches any name that starts with "Qu" and ends with "bec", e.g.
				// "Quebec" without the accent.
				if (location.Equals ("Québec")||(location.StartsWith ("Qu") && location.EndsWith ("bec"))) {
					AddProvPage (new WizardQCProvInfo ());
				}
				if (location.Equals ("Northwest Territories")||location.Equals("Territoires du Nord-Ouest")) {
					AddProvPage (new WizardNTProvInfo ());
				}
				if (location.Equals ("Newfoundland and Labrador")||location.Equals("Terre-Neuve-et-Labrador")) {
					AddProvPage (new WizardNLProvInfo ());
				}
			}
			// The new index is taken from the possibly changed list, e.g. leaving address page 2
			// after a Québec page was added before finish still lands on index 3.
			_currentVcIndex++;
			(_pages [_currentVcIndex] as WizardPageInterface).PageEnter ();
			
			_contentView.AddSubview (_pages [_currentVcIndex].View);
			_subTitle.StringValue = (_pages [_currentVcIndex] as WizardPageInterface).SubTitle;
			animateView (_pages [_currentVcIndex].View, _contentView.Bounds, true);
			
			_buttonBack.Enabled = true;
			if (_currentVcIndex == _pages.Count) {
				_buttonNext.Enabled = false;
			}
		}		
		/// <summary>
		/// Slides the page along x over 0.5 s, starting one content width to the right for Next or
		/// to the left for Back, and ending at toFrame.X; e.g. with a 400-wide content view, Next
		/// starts at 400 and ends at 0. The animation is kept after it ends, and the stop handler
		/// sets the layer frame to toFrame so the page stays in place.
		/// </summary>
		private void animateView(NSView subView, RectangleF toFrame, bool isNext)
		{
			CABasicAnimation animX = CABasicAnimation.FromKeyPath ("position.x");
			animX.To = NSNumber.FromFloat (toFrame.X);
			animX.From = NSNumber.FromFloat (isNext ? toFrame.Width : -toFrame.Width);
			animX.Duration = 0.5;
			animX.AutoReverses = false;
			animX.RemovedOnCompletion = false;
			animX.FillMode = isNext ? CAFillMode.Backwards : CAFillMode.Forwards;
			animX.AnimationStopped += delegate(object sender, CAAnimationStateEventArgs e) {
				subView.Layer.Frame = toFrame;
			};
			subView.Layer.AddAnimation (animX, "moveX");
		}



		#region Outlets

		[Action ("BackClicked:")]
		partial void BackClicked (MonoMac.Foundation.NSObject sender);

		[Action ("CancelClicked:")]
		partial void CancelClicked (MonoMac.Foundation.NSObject sender);

		[Action ("FinishClicked:")]
		partial void FinishClicked (MonoMac.Foundation.NSObject sender);

		[Action ("NextClicked:")]
		partial void NextClicked (MonoMac.Foundation.NSObject sender);

		[Outlet]
		MonoMac.AppKit.NSButton _buttonBack { get; set; }

		[Outlet]
		MonoMac.AppKit.NSButton _buttonCancel { get; set; }

		[Outlet]
		MonoMac.AppKit.NSButton _buttonFinish { get; set; }

		[Outlet]
		MonoMac.AppKit.NSButton _buttonNext { get; set; }

		[Outlet]
		MonoMac.AppKit.NSBox _buttonsBox { get; set; }

		[Outlet]
		MonoMac.AppKit.NSView _contentView { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTextField _subTitle { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTextField _title { get; set; }

		[Outlet]
		MonoMac.AppKit.NSBox _titleBox { get; set; }

		/// <summary>
		/// English month names in calendar order, index 0 for January.
		/// </summary>
		internal static string[] months = new string[]{ "January","February","March","April","May","June",
			 "July","August","September","October","November","December"};
		/// <summary>
		/// French month names in the same order as months, so one index gives both languages.
		/// </summary>
		internal static string[] mois = new string[]{"Janvier","Février","Mars","Avril","Mai","Juin",
			 "Juillet","Août","Septembre","Octobre","Novembre","Décembre"};

		/// <summary>
		/// Disposes each outlet that is set and nulls it, so a second call skips it.
		/// </summary>
		private void ReleaseDesignerOutlets ()
		{
			if (_buttonBack != null) {
				_buttonBack.Dispose ();
				_buttonBack = null;
			}
			if (_buttonCancel != null) {
				_buttonCancel.Dispose ();
				_buttonCancel = null;
			}
			if (_buttonFinish != null) {
				_buttonFinish.Dispose ();
				_buttonFinish = null;
			}
			if (_buttonNext != null) {
				_buttonNext.Dispose ();
				_buttonNext = null;
			}
			if (_buttonsBox != null) {
				_buttonsBox.Dispose ();
				_buttonsBox = null;
			}
			if (_contentView != null) {
				_contentView.Dispose ();
				_contentView = null;
			}
			if (_subTitle != null) {
				_subTitle.Dispose ();
				_subTitle = null;
			}
			if (_title != null) {
				_title.Dispose ();
				_title = null;
			}
			if (_titleBox != null) {
				_titleBox.Dispose ();
				_titleBox = null;
			}
		}
		#endregion
    }
}
