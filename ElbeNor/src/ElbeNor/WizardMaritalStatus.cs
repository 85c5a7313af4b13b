/*
 * Drives one wizard page that edits the taxpayer's marital status and spouse details in the
 * current tax engine. PageEnter loads stored values into the controls. Every control action reruns
 * ValidatePartnerLinkedPage, which decides through the EnableNext and EnableFinish events whether
 * the wizard may move on. PageLeave writes the controls back to the engine. For a linked return it
 * also creates or reuses the spouse's return and fills it through InitSpouceData.
 * MaritalStatusChanged opens a modal dialog that can lead to extra spouse-income input.
 */
using System;
using MonoMac.Foundation;
using MonoMac.AppKit;

using ZenleRex;
using ZenleRex.Graphics;
using ZenleRex.TaxEngine;

namespace ElbeNor
{
	//Delegate Types:
	public delegate void RefreshCallback(NSObject sender);
	public delegate void EnableNextPageCallback(NSObject sender, bool enable);
	public delegate void EnableFinishCallback(NSObject sender, bool enable);
	/// <summary>
	/// The sender is the page raising the event; ReportErrorCallback1 adds a free-text string for
	/// the message, such as the rejected name.
	/// </summary>
	public delegate void ReportErrorCallback(NSObject sender, TaxEngineSeverity sev, MSGID msgId);
	public delegate void ReportErrorCallback1(NSObject sender, TaxEngineSeverity sev, MSGID msgId, string info);


	public partial class WizardMaritalStatus : NSViewController, WizardPageInterface
	{
		#region Private variables
		/// <summary>
		/// The entry order matters: a list index plus one is the value stored as MaritalStatus, and
		/// indices 0 and 1 are the two partnered cases the page checks for. Both language arrays
		/// must keep the same order.
		/// </summary>
		private static readonly string[] martialStatus_en = {
			"Married", "Living common-law", "Widowed", "Divorced", "Separated", "Single"
		};
		private static readonly string[] martialStatus_fr = {
			"Marié(e)", "Conjoint de fait", "Veuf (veuve)", "Divorcé(e)", "Séparé(e)", "Célibataire"
		};

		/// <summary>
		/// Used as the owner window when the marital status change dialog is shown modally.
		/// </summary>
		private NSWindow _parentWindow;
		/// <summary>
		/// Set by the wizard through IsNewReturn. It decides whether the linked-return checkbox can
		/// be ticked and whether InitSpouceData copies the address into the spouse return.
		/// </summary>
		private bool _isNewReturn;
		/// <summary>
		/// When true, PageLeave reuses the existing spouse return id instead of creating a new
		/// spouse return.
		/// </summary>
		private bool _processingSpouseReturn;
		#endregion

		#region Constructors

		// Called when created from unmanaged code
		public WizardMaritalStatus (IntPtr handle) : base (handle)
		{
		}

		// Call to load from the XIB/NIB file
		public WizardMaritalStatus (NSWindow win) : base ("WizardMaritalStatus", null)
		{
			_parentWindow = win;
		}

		public void Initialize ()
		{
		}
		#endregion

		#region Properties
		/// <summary>
		/// Read on each access, so the page always works on whichever engine TaxApplication holds
		/// as current at that moment.
		/// </summary>
		private TaxEngineManager taxEngine {
			get {
				return TaxApplication.CurrentEngineManager;
			}
		}
		#endregion

		#region Override Methods
		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();
			// The lists are cleared first so a second AwakeFromNib does not duplicate their
			// entries.
			this._maritalStatusList.RemoveAllItems ();
			this._monthList.RemoveAllItems ();
			this._dayList.RemoveAllItems ();
			if (TaxApplication.taxFormLanguage == TaxFormLanguage.EN) {
				this._maritalStatusList.AddItems (martialStatus_en);
				this._monthList.AddItems(WizardController.months);
			}
			else {
				this._maritalStatusList.AddItems (martialStatus_fr);
				this._monthList.AddItems(WizardController.mois);
			}
			// The day list is always 1 to 31 whatever the month. Day index i therefore means day
			// i+1, which PageEnter and PageLeave rely on.
			for (int i = 1; i <= 31; i++) {
				this._dayList.AddItem(Convert.ToString(i));
			}
			this._colorSpouse.Cell.BackgroundColor = NSColor.Purple;
			_colorMine.Cell.BackgroundColor = NSColor.Blue;
			this._yearTxt.Formatter = new StudioTaxTextFormater(4, StudioTaxTextFormaterType.INT_ONLY);
			// The spouse SIN is split across three boxes, each given a formatter built with length
			// 3. Validation treats the SIN as complete only when every box holds exactly 3
			// characters.
			this._sin1Txt.Formatter = new StudioTaxTextFormater(3, StudioTaxTextFormaterType.INT_ONLY);
			this._sin2Txt.Formatter = new StudioTaxTextFormater(3, StudioTaxTextFormaterType.INT_ONLY);
			this._sin3Txt.Formatter = new StudioTaxTextFormater(3, StudioTaxTextFormaterType.INT_ONLY);
		}
		#endregion

		#region Events
		public event ProcessEnableNext EnableNext;
		public event ProcessEnableFinish EnableFinish;
		public event ProcessRequireRefresh RequireRefresh;
		public event ProcessReportError ReportError;
		public event ProcessReportError1 ReportError1;
		#endregion

		#region Public Methods
		/// <summary>
		/// Cuts the year to its first four characters, so "19851" becomes "1985", then rechecks the
		/// page.
		/// </summary>
		private void FormatDidChange (NSNotification n)
		{
			if (this._yearTxt.StringValue.Length > 4) {
				this._yearTxt.StringValue = this._yearTxt.StringValue.Substring (0, 4);
			}
			ValidatePartnerLinkedPage ();
		}

		/// <summary>
		/// Each of these actions only reruns ValidatePartnerLinkedPage, so the Next and Finish
		/// state is recomputed after any edit on the page.
		/// </summary>
		[Action ("ColorModSpouse:")]
		void ColorModSpouse (NSObject sender) {
			ValidatePartnerLinkedPage ();
		}

		[Action ("ColorModYours:")]
		void ColorModYours (NSObject sender) {
			ValidatePartnerLinkedPage ();
		}

		[Action ("CreateLinkedReturn:")]
		void CreateLinkedReturn (NSObject sender) {
			ValidatePartnerLinkedPage ();
		}

		[Action ("DaySelection:")]
		void DaySelection (NSObject sender) {
			ValidatePartnerLinkedPage ();
		}

		[Action ("FirstNameChange:")]
		void FirstNameChange (NSObject sender) {
			ValidatePartnerLinkedPage ();
		}

		[Action ("LastNameChange:")]
		void LastNameChange (NSObject sender) {
			ValidatePartnerLinkedPage ();
		}

		[Action ("MaritalStatusSelection:")]
		void MaritalStatusSelection (NSObject sender) {
			ValidatePartnerLinkedPage ();
		}
		
		[Action ("MonthSelection:")]
		void MonthSelection (NSObject sender) {
			ValidatePartnerLinkedPage ();
		}

		[Action ("Sin1Change:")]
		void Sin1Change (NSObject sender) {
			ValidatePartnerLinkedPage ();
		}

		[Action ("Sin2Change:")]
		void Sin2Change (NSObject sender) {
			ValidatePartnerLinkedPage ();
		}

		[Action ("Sin3Change:")]
		void Sin3Change (NSObject sender) {
			ValidatePartnerLinkedPage ();
		}

		[Action ("SpouseNonResident:")]
		void SpouseNonResident (NSObject sender) {
			ValidatePartnerLinkedPage ();
		}

		[Action ("YearChange:")]
		void YearChange (NSObject sender) {
			ValidatePartnerLinkedPage ();
		}
		#endregion

		#region WizardPageInterface impl
		public bool IsNewReturn {
			set {
				_isNewReturn = value;
			}
		}
		public bool ProcessingSpouseReturn {
			set {
				_processingSpouseReturn = value;
			}
		}
		public string SubTitle { get { return "Personal Information - Marital Status"; } }
		#endregion

		#region Methods
		/// <summary>
		/// Does nothing when no handler is attached, so errors are lost if the wizard has not
		/// subscribed to the event.
		/// </summary>
		private void SendError (TaxEngineSeverity sev, MSGID msgId) {
			if (ReportError != null) {
				ReportError (this, sev, msgId);
			}
		}
		private void SendError1 (TaxEngineSeverity sev, MSGID msgId, string info) {
			if (ReportError1 != null) {
				ReportError1 (this, sev, msgId, info);
			}
		}
		/// <summary>
		/// Next is disabled first, and every early return leaves it disabled. When the status is
		/// not one of the first two entries and the NETFILE L5522_2 box is unchecked, no spouse
		/// data is needed and both Next and Finish are enabled.
		/// </summary>
		private void ValidatePartnerLinkedPage ()
		{
			if (EnableNext != null) {
				EnableNext (this, false);
			}
			// With no status selected the page can never advance.
			if (this._maritalStatusList.IndexOfSelectedItem == -1) {
				return;
			}
			this._maritalStatusChange.Enabled = true;
			
			if (this._maritalStatusList.IndexOfSelectedItem != 0 && 
			    this._maritalStatusList.IndexOfSelectedItem != 1 &&
			    !taxEngine.IsChecked("NETFILE", "L5522_2")) {
				if (this.EnableNext != null) {
					this.EnableNext (this, true);
				}
				if (this.EnableFinish != null) {
					this.EnableFinish (this, true);
				}
			}
			else {
				// With no linked return, the spouse SIN is optional and is only checked once all
				// nine digits are present. A bad SIN clears the three boxes and keeps Next
				// disabled.
				if (_createLinkedReturn.State == NSCellStateValue.Off) {
					if (this._sin1Txt.StringValue.Length == 3 && 
							this._sin2Txt.StringValue.Length == 3 &&
							this._sin3Txt.StringValue.Length == 3) {
						// Nine digits always fit in an int. A leading zero is dropped, so
						// "046454286" becomes 46454286.
						int tmpSIN = Convert.ToInt32(
												this._sin1Txt.StringValue + 
												this._sin2Txt.StringValue + 
												this._sin3Txt.StringValue);
						bool badEntry = false;
						if (tmpSIN == 0 || !TaxFormText.CheckMod10(tmpSIN)) {
							SendError (TaxEngineSeverity.Error, MSGID.INVALID_SIN);
							badEntry = true;
						}
						else if (tmpSIN == taxEngine.SIN) {
							SendError (TaxEngineSeverity.Error, MSGID.SPOUSE_SIN);
							badEntry = true;
						}
						if (badEntry) {
							this._sin1Txt.StringValue = 
							this._sin2Txt.StringValue = 
							this._sin3Txt.StringValue = string.Empty;
							return;
						}
					}
					if (this.EnableNext != null) {
						this.EnableNext (this, true);
					}
					if (this.EnableFinish != null) {
						this.EnableFinish (this, true);
					}
					WizardController.SetBoxEnable(this._spouseInfoBox, true);
					this._colorThemeBox.Hidden = true;
				}
				else {
					// A linked return needs first name, last name, a full SIN, a four-character
					// year, a month and a day before Next is enabled. This branch never raises
					// EnableFinish.
					WizardController.SetBoxEnable(this._spouseInfoBox, true);
					if (    this._firstNameTxt.StringValue.Length != 0 && 
							this._lastNameTxt.StringValue.Length != 0 && 
							this._sin1Txt.StringValue.Length == 3 && 
							this._sin2Txt.StringValue.Length == 3 &&
							this._sin3Txt.StringValue.Length == 3 &&
							this._yearTxt.StringValue.Length == 4 &&
							this._monthList.IndexOfSelectedItem != -1 &&
							this._dayList.IndexOfSelectedItem != -1
							) {
						int oldSIN = Convert.ToInt32(taxEngine.GetData("UserInfo", "SpouseSIN"));
						int newSIN = Convert.ToInt32(
														this._sin1Txt.StringValue + 
														this._sin2Txt.StringValue + 
														this._sin3Txt.StringValue);
						bool badEntry = false;
						if (newSIN == 0 || !TaxFormText.CheckMod10(newSIN)) {
							SendError (TaxEngineSeverity.Error, MSGID.INVALID_SIN);
							badEntry = true;
						}
						else if (newSIN == taxEngine.SIN) {
							SendError (TaxEngineSeverity.Error, MSGID.SPOUSE_SIN);
							badEntry = true;
						}
						// The duplicate check is skipped when the SIN matches the stored
						// SpouseSIN, so re-entering the same spouse is accepted.
						if (oldSIN != newSIN && taxEngine.SinExists(newSIN)) {
							SendError (TaxEngineSeverity.Error, MSGID.SIN_ALREADY_EXISTS);
							badEntry = true;
						}
						if (badEntry) {
							this._sin1Txt.StringValue = 
							this._sin2Txt.StringValue = 
							this._sin3Txt.StringValue = string.Empty;
							return;
						}
						if (EnableNext != null) {
							EnableNext (this, true);
						}
					}
				}
			}
		}
		#endregion

		#region WizardPageInterface impl
		/// <summary>
		/// The SIN boxes are cleared up front so that no value left from an earlier visit survives
		/// if the stored SIN cannot be parsed.
		/// </summary>
		public void PageEnter()
		{
			this._colorThemeBox.Hidden = true;
			this._sin1Txt.StringValue = 
				this._sin2Txt.StringValue = 
				this._sin3Txt.StringValue = string.Empty;

			string ms = taxEngine.GetString ("UserInfo", "MaritalStatus");
			// MaritalStatus is stored one-based, so "3" selects index 2. Any value that is not a
			// single character is treated as unset.
			if (ms.Length == 1) {
				int ims = Convert.ToInt32 (ms) - 1;
				// Outside the first two statuses, and with NETFILE L5522_2 unchecked, linking to a
				// spouse return is not offered.
				if (ims != 0 && ims != 1 && !taxEngine.IsChecked ("NETFILE", "L5522_2")) {
					_createLinkedReturn.Enabled = false;
					_createLinkedReturn.State = NSCellStateValue.Off;
				} else {
					// Only a new return may start a link. An existing return shows the checkbox
					// state but cannot change it.
					if (_isNewReturn) {
						_createLinkedReturn.Enabled = true;
					} else {
						this._createLinkedReturn.Enabled = false;
					}
					string lr = taxEngine.GetData ("UserInfo", "LinkedReturn").ToString ();
					if (lr.Equals ("Yes")) {
						this._createLinkedReturn.State = NSCellStateValue.On;
						this._colorThemeBox.Hidden = false;
						// A SpouseReturnId of -1 means no spouse return is loaded, so the theme
						// colours are read only when one exists.
						int tmpID = taxEngine.SpouseReturnId;
						if (tmpID != -1) {
							int tmpCL = taxEngine.GetNumber (tmpID, "UserInfo", "ThemeCL");
							if (tmpCL != 0) {
								this._colorSpouse.Cell.BackgroundColor = NSColor.Purple;
							}
							tmpCL = taxEngine.GetNumber ("UserInfo", "ThemeCL");
							if (tmpCL != 0) {
								this._colorMine.Cell.BackgroundColor = NSColor.Blue;
							}
							
						}
					} else if (lr.Equals ("No") || (!_isNewReturn && !taxEngine.IsLinkedReturns)) {
						_createLinkedReturn.Enabled = false;
					}
				}
				this._maritalStatusList.SelectItem (ims);
				this._maritalStatusChange.Enabled = true;
			}
			else {
				// With no stored status, the spouse and colour boxes stay disabled until a status
				// is chosen.
				this._maritalStatusList.SelectItem (-1);
				WizardController.SetBoxEnable(this._spouseInfoBox, false);
				WizardController.SetBoxEnable(this._colorThemeBox, false);
				this._maritalStatusChange.Enabled = false;
			}
			string snr = taxEngine.GetData ("Netfile", "L5527_1").ToString ();
			this._spouseNonRes.State = (snr.Length != 0 && snr.Equals ("Yes")) ? NSCellStateValue.On : NSCellStateValue.Off;
			this._firstNameTxt.StringValue = taxEngine.GetString ("UserInfo", "SpouseFirstName");
			this._lastNameTxt.StringValue = taxEngine.GetString ("UserInfo", "SpouseLastName");
			string tmpString = taxEngine.GetString ("UserInfo", "SpouseSIN");
			// SIN is held as a number, so a leading zero is lost. Padding restores nine digits:
			// 46454286 becomes "046454286", split into "046", "454" and "286". A stored value of
			// any other length leaves the boxes empty.
			if (tmpString.Length == 8) {
				tmpString = "0" + tmpString;
			}
			if (tmpString.Length == 9) {
				this._sin1Txt.StringValue = tmpString.Substring (0, 3);
				this._sin2Txt.StringValue = tmpString.Substring (3, 3);
				this._sin3Txt.StringValue = tmpString.Substring (6, 3);
			}
			else {
				this._sin1Txt.StringValue = 
					this._sin2Txt.StringValue = 
					this._sin3Txt.StringValue = string.Empty;
			}
			string dob = taxEngine.GetString ("UserInfo", "SpouseDOB");
			// SpouseDOB is "YYYYMMDD". For "19800305" the year is 1980, the month index is 2 and
			// the day index is 4.
			if (dob.Length == 8) {
				this._yearTxt.StringValue = dob.Substring (0, 4);
				this._monthList.SelectItem (Convert.ToInt32 (dob.Substring (4, 2)) - 1);
				this._dayList.SelectItem (Convert.ToInt32 (dob.Substring (6, 2)) - 1);
			}
			else {
				this._yearTxt.StringValue = string.Empty;
				this._monthList.SelectItem (-1);
				this._dayList.SelectItem (-1);
			}
			// Next is forced off before validation, so only ValidatePartnerLinkedPage can turn it
			// back on.
			if (EnableNext != null) {
				EnableNext (this, false);
			}
			ValidatePartnerLinkedPage ();
		}
		public void PageLeave()
		{
			if (this._maritalStatusList.IndexOfSelectedItem != -1) {
				string oldMS = taxEngine.GetString ("UserInfo", "MaritalStatus");
				// Saves the one-based value only when it has changed. RequireRefresh is raised so
				// other pages can reload.
				string newMS = Convert.ToString (this._maritalStatusList.IndexOfSelectedItem + 1);
				if (!newMS.Equals (oldMS)) {
					taxEngine.SetData ("UserInfo", "MaritalStatus", 0, newMS);
					if (RequireRefresh != null) {
						RequireRefresh (this);
					}
				}
			}
			// No selection (-1) also takes this path. So when neither NETFILE box is checked, a
			// non-partnered or unset status wipes every spouse field and unlinks the returns.
			if (this._maritalStatusList.IndexOfSelectedItem != 0 &&
			    this._maritalStatusList.IndexOfSelectedItem != 1 &&
				!taxEngine.IsChecked ("NETFILE", "L5522_2") && !taxEngine.IsChecked ("NETFILE", "L5522_1")) {
				taxEngine.SetData ("UserInfo", "SpouseSelfEmployed", 0, "nil");
				taxEngine.SetData ("UserInfo", "SpouceNetIncome", 0, 0.0);
				taxEngine.SetData ("UserInfo", "SpouseFirstName", 0, string.Empty);
				taxEngine.SetData ("UserInfo", "SpouseLastName", 0, string.Empty);
				taxEngine.SetData ("UserInfo", "SpouseSIN", 0, 0);
				taxEngine.SetData ("UserInfo", "SpouseDOB", 0, string.Empty);
				taxEngine.SetData ("Netfile", "L5527_1", 0, string.Empty);
				taxEngine.SetData ("UserInfo", "SpouceUCCB", 0, 0.0);
				taxEngine.SetData ("UserInfo", "SpouceUCCR", 0, 0.0);
				taxEngine.SetData ("UserInfo", "SpouceRDSPI", 0, 0.0);
				taxEngine.SetData ("UserInfo", "SpouceRDSPR", 0, 0.0);
				taxEngine.SetData ("UserInfo", "SpouseEntryDate", 0, string.Empty);
				taxEngine.SetData ("UserIncome", "L5263", 0, 0.0);
				taxEngine.SetData ("UserIncome", "L5267", 0, 0.0);
				taxEngine.IsLinkedReturns = false;
			}
			else {
				// Invalid names are reported but still written to the engine.
				if (this._firstNameTxt.StringValue.Length != 0 && 
				    		!WizardController.ValidName(this._firstNameTxt.StringValue)) {
					SendError1 (TaxEngineSeverity.Error, MSGID.BAD_NAME_ENTRY, 
				           				this._firstNameTxt.StringValue);
				}
				taxEngine.SetData ("UserInfo", "SpouseFirstName", 0, this._firstNameTxt.StringValue);
				if (this._lastNameTxt.StringValue.Length != 0 &&
				    !WizardController.ValidName(this._lastNameTxt.StringValue)) {
					SendError1 (TaxEngineSeverity.Error, MSGID.BAD_NAME_ENTRY, 
					           	this._lastNameTxt.StringValue);
				}
				taxEngine.SetData ("UserInfo", "SpouseLastName", 0, this._lastNameTxt.StringValue);
				string dob = string.Empty;
				if (this._yearTxt.StringValue.Length == 4
				    && this._monthList.IndexOfSelectedItem != -1
				    && this._dayList.IndexOfSelectedItem != -1) {
					// Month and day indices are made one-based and padded to two digits. Index 8
					// gives "09" and index 9 gives "10", so 1980, March 5 becomes "19800305".
					dob = _yearTxt.StringValue +
							(this._monthList.IndexOfSelectedItem < 9 ? "0" : string.Empty) +
							Convert.ToString (this._monthList.IndexOfSelectedItem + 1) +
							(this._dayList.IndexOfSelectedItem < 9 ? "0" : string.Empty) +
							Convert.ToString (this._dayList.IndexOfSelectedItem + 1);
					// RequireRefresh is raised before the new DOB is stored. The PS2 and
					// UserSchedule2 tables are refreshed only when the date actually changed.
					if (!dob.Equals (taxEngine.GetData ("UserInfo", "SpouseDOB").ToString ())) {
						if (RequireRefresh != null) {
							RequireRefresh (this);
						}
						taxEngine.SetData ("UserInfo", "SpouseDOB", 0, dob);
						taxEngine.RefreshTable ("PS2");
						taxEngine.RefreshTable ("UserSchedule2");
					}
				}
				if (this._sin1Txt.StringValue.Length != 0 ||
				    this._sin2Txt.StringValue.Length != 0 ||
				    this._sin3Txt.StringValue.Length != 0) {
					string tmpString = this._sin1Txt.StringValue +
										this._sin2Txt.StringValue +
										this._sin3Txt.StringValue;
					int sin = Convert.ToInt32 (tmpString);
					// A partial SIN is not stored. The error is reported and focus moves to the
					// first SIN box, and the linked-return state is left untouched.
					if (tmpString.Length == 9) {
						taxEngine.SetData ("UserInfo", "SpouseSIN", 0, sin);
					}
					if (tmpString.Length != 9) {
						SendError (TaxEngineSeverity.Error, MSGID.INVALID_SIN);
						if (this._sin1Txt.Window != null)
							this._sin1Txt.Window.MakeFirstResponder (this._sin1Txt);
					}
					else if (this._createLinkedReturn.State == NSCellStateValue.On) {
						int tmpID = taxEngine.SpouseReturnId;
						// A new spouse return is created only when none exists and this page is
						// not itself editing the spouse's return. Otherwise the existing id is
						// reused.
						if (!this._processingSpouseReturn && tmpID == -1) {
							tmpID = taxEngine.NewSpouseReturn ();
						}
						else {
							tmpID = taxEngine.SpouseReturnId;
						}
						taxEngine.SetData ("UserInfo", "LinkedReturn", 0, "Yes");
						TaxEngineManager spEng = TaxApplication.EngineForId (tmpID);
						spEng.SetData ("UserInfo", "SIN", 0, sin);
						spEng.SIN = sin;
						// These writes go to the spouse return by id, so its identity matches what
						// was typed here. dob is empty if the date was incomplete.
						taxEngine.SetData (tmpID, "UserInfo", "FirstName", 0, this._firstNameTxt.StringValue);
						taxEngine.SetData (tmpID, "UserInfo", "LastName", 0, this._lastNameTxt.StringValue);
						taxEngine.SetData (tmpID, "UserInfo", "DateOfBirth", 0, dob);
						InitSpouceData (spEng);
						// The Quebec processor is created once, for new returns only, and kept on
						// WizardController.
						if (_isNewReturn && WizardController._qcTmpSpTaxProcessor == null
						    && taxEngine.GetString ("UserInfo", "ResDec31").Equals ("Québec")) {
							WizardController._qcTmpSpTaxProcessor = new TmpQuebecTaxProcessor (spEng);
						}
					}
					else {
						taxEngine.IsLinkedReturns = false;
						taxEngine.SetData ("UserInfo", "LinkedReturn", 0, "No");
					}
				}
				else {
					// Empty SIN boxes store 0 as the spouse SIN.
					taxEngine.SetData ("UserInfo", "SpouseSIN", 0, 0);
				}
				string linkneRet = this._spouseNonRes.State == NSCellStateValue.On ? "Yes" : "No";
				taxEngine.SetData ("Netfile", "L5527_1", 0, linkneRet);
				taxEngine.RefreshTable ("NETFILE");
			}
		}
		
		/// <summary>
		/// Mirrors the current taxpayer into the spouse return's spouse fields. The remaining
		/// copying runs only for a new return, so an existing spouse return keeps its own address
		/// and residence.
		/// </summary>
		private void InitSpouceData(TaxEngineManager spEng)
		{
			spEng.SetData ("UserInfo", "SpouseFirstName", 0, taxEngine.GetData ("UserInfo", "FirstName"));
			spEng.SetData ("UserInfo", "SpouseLastName", 0, taxEngine.GetData ("UserInfo", "LastName"));
			spEng.SetData ("UserInfo", "SpouseSIN", 0, taxEngine.GetData ("UserInfo", "SIN"));
			spEng.SetData ("UserInfo", "SpouseDOB", 0, taxEngine.GetData ("UserInfo", "DateOfBirth"));
			if (!_isNewReturn)
				return;

			spEng.SetData ("UserInfo", "LinkedReturn", 0, "No");
			spEng.SetData ("UserInfo", "LinkedReturn", 0, "Yes");
			spEng.SetData ("UserInfo", "StreetNo", 0, string.Empty);
			spEng.SetData ("UserInfo", "AptNumb", 0, taxEngine.GetData ("UserInfo", "AptNumb"));
			spEng.SetData ("UserInfo", "StreetNumb", 0, taxEngine.GetData ("UserInfo", "StreetNumb"));
			spEng.SetData ("UserInfo", "StreetName", 0, taxEngine.GetData ("UserInfo", "StreetName"));
			spEng.SetData ("UserInfo", "CareOf", 0, taxEngine.GetData ("UserInfo", "CareOf"));
			spEng.SetData ("UserInfo", "PoBox", 0, taxEngine.GetData ("UserInfo", "PoBox"));
			spEng.SetData ("UserInfo", "City", 0, taxEngine.GetData ("UserInfo", "City"));
			spEng.SetData ("UserInfo", "ProvTerr", 0, taxEngine.GetData ("UserInfo", "ProvTerr"));
			spEng.SetData ("UserInfo", "PostalCode", 0, taxEngine.GetData ("UserInfo", "PostalCode"));
			spEng.SetData ("UserInfo", "PhoneHome", 0, taxEngine.GetData ("UserInfo", "PhoneHome"));
			string pn = taxEngine.GetString ("UserInfo", "ResDec31");
			spEng.SetData ("UserInfo", "ResDec31", 0, pn);
			// Quebec residents need the extra provincial data added to the spouse engine.
			if (pn.Equals ("Québec")) {
				spEng.AddQuebecDB ();
			}
			spEng.SetData ("UserInfo", "ResCur", 0, taxEngine.GetData ("UserInfo", "ResCur"));
			string dod = taxEngine.GetString ("UserInfo", "SpouseDOD");
			// When the current return holds an eight-character spouse date of death, that date
			// becomes the spouse return's DateOfDeath. Its MaritalStatus is set to 1, the first
			// list entry.
			if (dod.Length == 8) {
				spEng.SetData ("UserInfo", "DateOfDeath", 0, dod);
				spEng.SetData ("UserInfo", "MaritalStatus", 0, 1);
			} else {
				spEng.SetData ("UserInfo", "MaritalStatus", 0, taxEngine.GetData ("UserInfo", "MaritalStatus"));
				spEng.SetData ("UserInfo", "DateOfDeath", 0, string.Empty);
			}
		}
		#endregion

		#region Actions

		[Action ("MaritalStatusChanged:")]
		void MaritalStatusChanged (NSObject sender)
		{
			MaritalStatusChange msc = new MaritalStatusChange ();
			// Maps the selection to a dialog code. Indices 0 and 1 give 'M', index 2 gives 'W',
			// and every other index, including no selection, gives 'S'.
			if (this._maritalStatusList.IndexOfSelectedItem == 0
			    || this._maritalStatusList.IndexOfSelectedItem == 1) {
				msc.MStatus = 'M';
			} else if (this._maritalStatusList.IndexOfSelectedItem == 2) {
				msc.MStatus = 'W';
			} else {
				msc.MStatus = 'S';
			}
			// MStatus is read back after the modal dialog closes, so the branches below act on the
			// dialog's result rather than on the list selection.
			msc.ShowModal (_parentWindow);
			if (msc.MStatus == 'S' && 
			    taxEngine.IsChecked("NETFILE", "L5522_1")) {
				T1AdditionalInputManager.Show_SpouceInc ();
				double amt = taxEngine.GetValue ("UserInfo", "SpouceNetIncome");
				// Reopens the spouse income input until the income is non-zero (at least 0.001 in
				// size) or SpouseNoInc is "Yes". NO_ENTRY is reported before each retry.
				while (amt > -0.001 && amt < 0.001 &&
					   	!taxEngine.GetData ("UserInfo", "SpouseNoInc").ToString ().Equals ("Yes")) {
					SendError (TaxEngineSeverity.Error, MSGID.NO_ENTRY);
					T1AdditionalInputManager.Show_SpouceInc ();
					amt = taxEngine.GetValue ("UserInfo", "SpouceNetIncome");
				}
			}
			else if (msc.MStatus == 'W' && 
				     taxEngine.IsChecked ("NETFILE", "L5522_2")) {
				WizardController.SetBoxEnable(this._spouseInfoBox, true);
				// For a new, unlinked return, PageEnter reloads the controls from the engine
				// before validation runs.
				if (_isNewReturn
					&& this._createLinkedReturn.State == NSCellStateValue.Off) {
					PageEnter();
					ValidatePartnerLinkedPage ();
				}
			}
			ValidatePartnerLinkedPage ();
		}
		#endregion
	}
}
