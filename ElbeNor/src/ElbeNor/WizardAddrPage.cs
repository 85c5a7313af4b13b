/*
 * Runs the address step of a tax-return wizard on MonoMac. It loads the taxpayer's mailing
 * address, phone numbers, residence provinces and move date from the "UserInfo" section of the
 * current tax engine into XIB controls, and writes them back. AwakeFromNib fills the province
 * pop-ups and sets the field formatters and date limits, so it must run before PageEnter selects
 * items in those lists. PageEnter runs when the page is shown and splits stored values across
 * several fields; PageLeave runs when the user moves away, joins the fields again and stores empty
 * strings for incomplete parts. ValidateData, run on entry and from the XIB, tells the wizard
 * through EnableNext whether Next may be used, and GetProvForLang converts stored province names
 * to the form language so the lists can match them.
 */
using System;

using MonoMac.Foundation;
using MonoMac.AppKit;

using ZenleRex.TaxEngine;

namespace ElbeNor
{
	/// <summary>
	/// Registers the class under this name with the Objective-C runtime, so the XIB can create it
	/// and connect the outlets and actions declared below.
	/// </summary>
	[Register ("WizardAddrPage")]
	public class WizardAddrPage : NSViewController, WizardPageInterface
	{
		#region Fields
		/// <summary>
		/// Set through IsNewReturn and read only in PageLeave, where it decides whether temporary
		/// Quebec tax processors may be created; it stays false until the setter is called.
		/// </summary>
		private bool _isNewReturn;
		private bool _processingSpouseReturn;
		#endregion

		#region Constructors
		// Called when created from unmanaged code
		public WizardAddrPage (IntPtr handle) : base (handle)
		{
		}
		// Call to load from the XIB/NIB file
		public WizardAddrPage () : base ("WizardAddrPage", null)
		{
		}
		#endregion

		#region Private properties
		/// <summary>
		/// Read from TaxApplication on every access rather than cached, so each load and save goes
		/// to whichever engine manager is current at that moment.
		/// </summary>
		private TaxEngineManager taxEngine => TaxApplication.CurrentEngineManager;
		#endregion

		#region Private static members
		/// <summary>
		/// English display names for the residence pop-ups. Both lists hold the same 13
		/// jurisdictions, each sorted in its own language; seven names are spelled the same in
		/// both, and the other six are exactly the pairs GetProvForLang translates.
		/// </summary>
		static String[] provinces_en = { "Alberta", "British Columbia","Manitoba", "New Brunswick","Newfoundland and Labrador", "Nova Scotia","Northwest Territories", "Nunavut","Ontario", "Prince Edward Island",
			"Québec", "Saskatchewan","Yukon" };
		/// <summary>
		/// French counterpart of provinces_en, used for any form language other than English. Its
		/// order differs, so items can be matched between the two lists only by title, never by
		/// index.
		/// </summary>
		static String[] provinces_fr  = { "Alberta", "Colombie-Britannique", "Île-du-Prince-Édouard", "Manitoba", "Nouveau-Brunswick", "Nouvelle-Écosse", "Nunavut", "Ontario", "Québec",
			"Saskatchewan", "Terre-Neuve-et-Labrador", "Territoires du Nord-Ouest", "Yukon" };
		#endregion

		#region Override methods
		/// <summary>
		/// Called when the related XIB file has been loaded.
		/// This is the place to initialize the UI on the form
		/// </summary>
		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();

			// The mailing-address list holds two-letter codes rather than names, so it does not
			// depend on the form language, and its selected code is what PageLeave stores as
			// ProvTerr.
			_addressProv.RemoveAllItems ();
			_addressProv.AddItems (new String [] { "NL", "PE", "NS", "NB", "QC", "ON", "MB", "SK", "AB", "BC", "NT", "YT", "NU" });

			// The December 31 list gets no blank entry, so once filled it offers only real names;
			// the other two lists get the blank first, which puts it at index 0.
			_addressDec31Prov.RemoveAllItems ();
			_addressCurrentProv.RemoveAllItems ();
			_addressSelfEmplProv.RemoveAllItems ();

			// Add an empty element in the PopupButton.  This is for the case that TaxApplication.EfileSettings == null 
			_addressSelfEmplProv.AddItem (" ");
			_addressCurrentProv.AddItem (" ");

			// PageEnter and PageLeave rely on the lists holding the language chosen here, since
			// GetProvForLang reads the same setting to decide which spelling to produce.
			if (TaxApplication.taxFormLanguage == TaxFormLanguage.English) {
				_addressDec31Prov.AddItems (provinces_en);
				_addressCurrentProv.AddItems (provinces_en);
				_addressSelfEmplProv.AddItems (provinces_en);
			} else {
				_addressDec31Prov.AddItems (provinces_fr);
				_addressCurrentProv.AddItems (provinces_fr);
				_addressSelfEmplProv.AddItems (provinces_fr);
			}

			// The numbers given to the formatters match the lengths PageLeave requires before it
			// stores a value: 3 and 3 for the postal code and 3, 3 and 4 for each phone. The
			// extension gets 7, and PageLeave checks it only for being a valid Int32.
			_addressPC1.Formatter = new StudioTaxTextFormater(3, StudioTaxTextFormaterType.PC1);
			_addressPC2.Formatter = new StudioTaxTextFormater(3, StudioTaxTextFormaterType.PC2);
			_addressPhoneHome1.Formatter = new StudioTaxTextFormater(3, StudioTaxTextFormaterType.INT_ONLY);
			_addressPhoneHome2.Formatter = new StudioTaxTextFormater(3, StudioTaxTextFormaterType.INT_ONLY);
			_addressPhoneHome3.Formatter = new StudioTaxTextFormater(4, StudioTaxTextFormaterType.INT_ONLY);
			_addressPhoneWork1.Formatter = new StudioTaxTextFormater(3, StudioTaxTextFormaterType.INT_ONLY);
			_addressPhoneWork2.Formatter = new StudioTaxTextFormater(3, StudioTaxTextFormaterType.INT_ONLY);
			_addressPhoneWork3.Formatter = new StudioTaxTextFormater(4, StudioTaxTextFormaterType.INT_ONLY);
			_addressPhoneWorkExt.Formatter = new StudioTaxTextFormater(7, StudioTaxTextFormaterType.INT_ONLY);

			// A move can be picked from January 1 of the engine's tax year up to the moment the
			// nib loads; nothing shown here updates the upper bound later.
			_dateTimeMove.MinDate = (NSDate)new DateTime(TaxEngineManager.TAX_YEAR, 1, 1);
			_dateTimeMove.MaxDate = (NSDate)DateTime.Now;
		}
		#endregion

		#region Actions
		[Action("EnableDatePicker:")]
		void EnableDatePicker(NSObject sender)
		{
		}

		/// <summary>
		/// Wired to the XIB as an action and also called directly with a null sender from
		/// PageEnter; the sender is never read.
		/// </summary>
		[Action("ValidateData:")]
		void ValidateData(NSObject sender)
		{
			// Next is allowed only with a non-empty city, a selected code, a postal code whose two
			// halves are exactly 3 characters each, and a December 31 province; street and phone
			// fields are not checked. For example, halves of 3 and 2 characters disable Next.
			if (_addressCity.StringValue.Length != 0 &&
				_addressProv.IndexOfSelectedItem != -1 &&
				_addressPC1.StringValue.Length == 3 && _addressPC2.StringValue.Length == 3 &&
				_addressDec31Prov.IndexOfSelectedItem != -1)
			{
				if (this.EnableNext != null)
					this.EnableNext(this, true);
			} else {
				if (this.EnableNext != null)
					this.EnableNext(this, false);
			}
		}
		#endregion

		#region Private methods
		/// <summary>
		/// Converts a province name stored in either language to the spelling used by the current
		/// pop-up lists, so SelectItem can find it by title. In English mode a stored
		/// Nouvelle-Écosse becomes Nova Scotia, while Québec, Ontario and other shared or
		/// already-matching names come back unchanged.
		/// </summary>
		private string GetProvForLang(Object provName)
		{
			if (TaxApplication.taxFormLanguage == TaxFormLanguage.English) {
				switch (provName.ToString()) {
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
			} else {
				switch (provName.ToString()) {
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
			// Reached for names that need no translation or are not in either switch; an unknown
			// name then matches no item in the list.
			return provName.ToString();
		} // GetProvForLang()
		#endregion

		#region Interface methods for WizardPageInterface
		public void PageEnter ()
		{ // Wizard page switched to this page.  Initialize page content
			// Next starts disabled and is recomputed by the ValidateData call at the end, once
			// every control has been filled.
			if (this.EnableNext != null)
				this.EnableNext (this, false);
			_addressStreet.StringValue = taxEngine.GetString ("UserInfo", "StreetName");
			_textBoxAptNumber.StringValue = taxEngine.GetString ("UserInfo", "AptNumb");
			_textBoxStreetNumber.StringValue = taxEngine.GetString ("UserInfo", "StreetNumb");
			_poBoxText.StringValue = taxEngine.GetString ("UserInfo", "PoBox");
			_textCareOfAddress.StringValue = taxEngine.GetString ("UserInfo", "CareOf");
			_textRR.StringValue = taxEngine.GetString ("UserInfo", "RR");
			_addressCity.StringValue = taxEngine.GetString ("UserInfo", "City");
			// The e-file default city is used only when the return has none stored; when
			// EfileSettings is null the field stays empty.
			if (_addressCity.StringValue.Length == 0 && TaxApplication.EfileSettings != null) {
				_addressCity.StringValue = TaxApplication.EfileSettings.DefaultCity;
			}
			_addressProv.SelectItem (taxEngine.GetString ("UserInfo", "ProvTerr"));
			// If the stored code selects nothing (index -1), the e-file default province is tried
			// instead. It goes through ProvicialSymbol because this list holds codes, while the
			// name lists below use GetProvForLang.
			if (_addressProv.IndexOfSelectedItem == -1 && TaxApplication.EfileSettings != null) {
				_addressProv.SelectItem (taxEngine.ProvicialSymbol (TaxApplication.EfileSettings.DefaultProvince));
			}
			String postalCode = taxEngine.GetString ("UserInfo", "PostalCode");
			// A postal code is split only when it is exactly 6 characters, for example A1B2C3 into
			// A1B and 2C3; any other length leaves both fields as they were instead of clearing
			// them.
			if (postalCode.Length == 6) {
				_addressPC1.StringValue = postalCode.Substring (0, 3);
				_addressPC2.StringValue = postalCode.Substring (3, 3);
			}
			String phoneNumber = taxEngine.GetString ("UserInfo", "PhoneHome");
			// Phones follow the same rule: only a 10-character value is split 3/3/4, so 1234567890
			// shows as 123, 456 and 7890.
			if (phoneNumber.Length == 10) {
				_addressPhoneHome1.StringValue = phoneNumber.Substring (0, 3);
				_addressPhoneHome2.StringValue = phoneNumber.Substring (3, 3);
				_addressPhoneHome3.StringValue = phoneNumber.Substring (6, 4);
			}
			phoneNumber = taxEngine.GetString ("UserInfo", "PhoneWork");
			if (phoneNumber.Length == 10) {
				_addressPhoneWork1.StringValue = phoneNumber.Substring (0, 3);
				_addressPhoneWork2.StringValue = phoneNumber.Substring (3, 3);
				_addressPhoneWork3.StringValue = phoneNumber.Substring (6, 4);
			}
			// The extension is loaded as stored, even when the work phone above was not split.
			_addressPhoneWorkExt.StringValue = taxEngine.GetString ("UserInfo", "PhExt");
			// Stored names may be in either language, so each is converted with GetProvForLang
			// before selection; only the December 31 list falls back to the e-file default
			// province.
			_addressDec31Prov.SelectItem (GetProvForLang(taxEngine.GetString ("UserInfo", "ResDec31")));
			if (_addressDec31Prov.IndexOfSelectedItem == -1 && TaxApplication.EfileSettings != null) {
				_addressDec31Prov.SelectItem (GetProvForLang(TaxApplication.EfileSettings.DefaultProvince));
			}
			_addressCurrentProv.SelectItem (GetProvForLang(taxEngine.GetString ("UserInfo", "ResCur")));
			_addressSelfEmplProv.SelectItem (GetProvForLang(taxEngine.GetString ("UserInfo", "ResSelf")));
			// Each radio cell is turned on only for its exact stored word, so any other value,
			// including an empty one, leaves both cells off.
			_isHomeMailingYes.State = taxEngine.GetString ("UserInfo", "AdrCh").Equals ("Yes") ?
				NSCellStateValue.On : NSCellStateValue.Off;
			_isHomeMailingNo.State = taxEngine.GetString ("UserInfo", "AdrCh").Equals ("No") ?
				NSCellStateValue.On : NSCellStateValue.Off;
			string movDateStr = taxEngine.GetString ("UserInfo", "MovDt");
			// A move date is stored as 8 digits, year first, then month and day. When one is
			// present the checkbox is turned on and the picker is set; otherwise the checkbox is
			// cleared and the picker keeps its previous value.
			if (movDateStr.Length == 8) {
				int movMonth = Convert.ToInt32 (movDateStr.Substring (4, 2));
				int movDay = Convert.ToInt32 (movDateStr.Substring (6, 2));
				int movYear = Convert.ToInt32 (movDateStr.Substring (0, 4));
				_checkProvChanged.State = NSCellStateValue.On;
				_dateTimeMove.DateValue = (NSDate)new DateTime (movYear, movMonth, movDay);
			} else
				_checkProvChanged.State = NSCellStateValue.Off;
			ValidateData (null);
		}

		public void PageLeave ()
		{ // User switched away from the page.  Save data if page content changed
			// Saving runs inside one try block: an exception from any step ends the rest of the
			// save, keeps the values already written, and is not passed on to the wizard.
			try {
				// Free-text fields are written every time, even when empty, so clearing a field
				// also clears the stored value.
				taxEngine.SetData ("UserInfo", "City", 0, _addressCity.StringValue);
				taxEngine.SetData ("UserInfo", "AptNumb", 0, _textBoxAptNumber.StringValue);
				taxEngine.SetData ("UserInfo", "StreetNumb", 0, _textBoxStreetNumber.StringValue);
				taxEngine.SetData ("UserInfo", "StreetName", 0, _addressStreet.StringValue);
				taxEngine.SetData ("UserInfo", "PoBox", 0, _poBoxText.StringValue);
				taxEngine.SetData ("UserInfo", "RR", 0, _textRR.StringValue);
				taxEngine.SetData ("UserInfo", "CareOf", 0, _textCareOfAddress.StringValue);
				// With no selection, the stored ProvTerr is left as it was rather than cleared.
				if (_addressProv.SelectedItem != null)
					taxEngine.SetData ("UserInfo", "ProvTerr", 0, _addressProv.SelectedItem.Title);
				// Joins the halves back into the 6-character form that PageEnter splits; if either
				// half is incomplete, the stored code is cleared instead of saving a partial one.
				if (_addressPC1.StringValue.Length == 3 && _addressPC2.StringValue.Length == 3) {
					String postalCode = _addressPC1.StringValue + _addressPC2.StringValue;
					taxEngine.SetData ("UserInfo", "PostalCode", 0, postalCode);
				} else {
					taxEngine.SetData ("UserInfo", "PostalCode", 0, String.Empty);
				}
				if (_addressPhoneHome1.StringValue.Length == 3 && _addressPhoneHome2.StringValue.Length == 3
					&& _addressPhoneHome3.StringValue.Length == 4) {
					String phoneHome = _addressPhoneHome1.StringValue + _addressPhoneHome2.StringValue
						+ _addressPhoneHome3.StringValue;
					taxEngine.SetData ("UserInfo", "PhoneHome", 0, phoneHome);
				} else {
					taxEngine.SetData ("UserInfo", "PhoneHome", 0, String.Empty);
				}
				// The extension is tied to the work number: it is saved only with a complete work
				// phone, and an incomplete work phone clears both values.
				if (_addressPhoneWork1.StringValue.Length == 3 && _addressPhoneWork2.StringValue.Length == 3 &&
				    _addressPhoneWork3.StringValue.Length == 4) {
					String phoneWork = _addressPhoneWork1.StringValue +
						_addressPhoneWork2.StringValue + _addressPhoneWork3.StringValue;
					taxEngine.SetData ("UserInfo", "PhoneWork", 0, phoneWork);
					// A non-empty extension is written only when it parses as an Int32; text that
					// fails to parse leaves the previously stored extension in place. For example,
					// 12a keeps the old value, while 123 replaces it.
					if (_addressPhoneWorkExt.StringValue.Length != 0) {
						int dummy = 0;
						if (Int32.TryParse (_addressPhoneWorkExt.StringValue, out dummy)) {
							taxEngine.SetData ("UserInfo", "PhExt", 0, _addressPhoneWorkExt.StringValue);
						}
					} else {
						taxEngine.SetData ("UserInfo", "PhExt", 0, String.Empty);
					}
				} else {
					taxEngine.SetData ("UserInfo", "PhoneWork", 0, String.Empty);
					taxEngine.SetData ("UserInfo", "PhExt", 0, String.Empty);
				}
				// The December 31 province is written only when its title differs from the stored
				// string, so the spouse copy and the refresh event happen only on a change. A name
				// stored in the other language counts as different and is rewritten in the current
				// one.
				if (_addressDec31Prov.SelectedItem != null && _addressDec31Prov.IndexOfSelectedItem != -1 &&
				    !_addressDec31Prov.SelectedItem.Title.Equals (taxEngine.GetString ("UserInfo", "ResDec31"))) {
					taxEngine.SetData ("UserInfo", "ResDec31", 0, _addressDec31Prov.Title);
					// For linked returns the same residence is written into the spouse's return
					// through SpouseReturnId, so both returns hold the same value.
					if (taxEngine.IsLinkedReturns) {
						taxEngine.SetData (taxEngine.SpouseReturnId,
							"UserInfo", "ResDec31", 0, _addressDec31Prov.Title);
					}
					// Need to refresh page2 to handle QC Federal abatement
					// is applicable.
					if (RequireRefresh != null)
						RequireRefresh (this);
				}
		        // Create a temporary Quebec tax processor that will be used when the user goes to
		        // Quebec Summary page to calculate Quebec proration.
		        if (_addressDec31Prov.SelectedItem != null && _addressDec31Prov.SelectedItem.Title.Equals("Québec"))
		        {
		            // AddQuebecDB runs on every save while Québec is selected, not only when the
		            // province changes.
		            taxEngine.AddQuebecDB();
		            // The shared processor in WizardController is created only for a new return
		            // and only while that field is null, so later saves reuse the first one.
		            if (_isNewReturn && WizardController._qcTmpTaxProcessor == null)
		            {
		                WizardController._qcTmpTaxProcessor = new TmpQuebecTaxProcessor(taxEngine);
		            }

                    // The spouse engine gets the same Quebec setup and its own temporary
                    // processor; both steps are skipped when SpouseEngineMgr is null.
                    if (taxEngine.IsLinkedReturns) {
						TaxEngineManager spouseEngMgr = taxEngine.SpouseEngineMgr;
						if (spouseEngMgr != null) {
							spouseEngMgr.AddQuebecDB ();
							if (_isNewReturn && WizardController._qcTmpSpTaxProcessor == null) {
								WizardController._qcTmpSpTaxProcessor =
									new TmpQuebecTaxProcessor (spouseEngMgr);
							}
						}
					}
		        }
				// Current and self-employment provinces are compared against GetData and saved
				// only on a change; an index of -1 writes nothing, and choosing the blank item
				// saves its title.
				if (_addressCurrentProv.IndexOfSelectedItem != -1 &&
				    !_addressCurrentProv.SelectedItem.Title.Equals (taxEngine.GetData ("UserInfo", "ResCur")))
					taxEngine.SetData ("UserInfo", "ResCur", 0, _addressCurrentProv.SelectedItem.Title);
				if (_addressSelfEmplProv.IndexOfSelectedItem != -1 &&
				    !_addressSelfEmplProv.SelectedItem.Title.Equals (taxEngine.GetData ("UserInfo", "ResSelf")))
					taxEngine.SetData ("UserInfo", "ResSelf", 0, _addressSelfEmplProv.SelectedItem.Title);
				// If neither radio cell is on, the stored AdrCh value is kept as it was.
				if (_isHomeMailingYes.State == NSCellStateValue.On)
					taxEngine.SetData ("UserInfo", "AdrCh", "Yes");
				else if (_isHomeMailingNo.State == NSCellStateValue.On)
					taxEngine.SetData ("UserInfo", "AdrCh", "No");
				// An unchecked box clears MovDt, so unticking it removes a previously saved move
				// date.
				if (_checkProvChanged.State == NSCellStateValue.On) {
					// The picker value is cast and converted to local time so the year, month
					// and day below are the date the user picked. For
					// example, 5 March 2023 becomes "20230305" (zero-padded month and day).
					DateTime dt = ((DateTime)_dateTimeMove.DateValue).ToLocalTime ();
					// Builds the same 8-digit year, month, day layout that PageEnter reads back by
					// position.
					String movDateStr = (Convert.ToString (dt.Year)) +
					                    (dt.Month < 10 ? "0" : String.Empty) + (Convert.ToString (dt.Month)) +
					                    (dt.Day < 10 ? "0" : String.Empty) + (Convert.ToString (dt.Day));
					taxEngine.SetData ("UserInfo", "MovDt", movDateStr);
				} else {
					taxEngine.SetData ("UserInfo", "MovDt", String.Empty);
				}
			} catch (Exception) {
			}
		}

		public void Initialize ()
		{
		}

		/// <summary>
		/// Raised with true or false by PageEnter and ValidateData to tell the wizard whether Next
		/// may be used.
		/// </summary>
		public event ProcessEnableNext EnableNext;
		public event ProcessEnableFinish EnableFinish;
		/// <summary>
		/// Raised after the December 31 province changes, so the wizard can refresh pages that
		/// depend on it.
		/// </summary>
		public event ProcessRequireRefresh RequireRefresh;
		public event ProcessReportError ReportError;
		public event ProcessReportError1 ReportError1;
		#endregion

		#region Public properties
		/// <summary>
		/// Write-only; it must be set before PageLeave runs for the Quebec temporary processors to
		/// be created.
		/// </summary>
		public bool IsNewReturn { set { _isNewReturn = value; } }
		public bool ProcessingSpouseReturn { set { _processingSpouseReturn = value; } }
		public string SubTitle => "Personal Information - Address";
		#endregion

		#region Outlets
		[Outlet] NSTextField _addressCity { get; set; }
		[Outlet] NSPopUpButton _addressCurrentProv { get; set; }
		[Outlet] NSTextField _addressCurrentProvLbl { get; set; }
		[Outlet] NSTextField _addressDec31Lbl { get; set; }
		[Outlet] NSPopUpButton _addressDec31Prov { get; set; }
		[Outlet] NSTextField _addressPC1 { get; set; }
		[Outlet] NSTextField _addressPC2 { get; set; }
		[Outlet] NSTextField _addressPhoneHome1 { get; set; }
		[Outlet] NSTextField _addressPhoneHome2 { get; set; }
		[Outlet] NSTextField _addressPhoneHome3 { get; set; }
		[Outlet] NSTextField _addressPhoneWork1 { get; set; }
		[Outlet] NSTextField _addressPhoneWork2 { get; set; }
		[Outlet] NSTextField _addressPhoneWork3 { get; set; }
		[Outlet] NSTextField _addressPhoneWorkExt { get; set; }
		[Outlet] NSPopUpButton _addressProv { get; set; }
		[Outlet] NSTextField _addressProvLbl { get; set; }
		[Outlet] NSPopUpButton _addressSelfEmplProv { get; set; }
		[Outlet] NSTextField _addressSelfEmplProvLbl { get; set; }
		[Outlet] NSTextField _addressStreet { get; set; }
		[Outlet] NSTextField _aptNoLbl { get; set; }
		[Outlet] NSTextField _careOfAddressLbl { get; set; }
		[Outlet] NSButton _checkProvChanged { get; set; }
		[Outlet] NSTextField _cityLbl { get; set; }
		/// <summary>
		/// Move-date picker, bounded in AwakeFromNib and read in PageLeave only while
		/// _checkProvChanged is on.
		/// </summary>
		[Outlet] NSDatePicker _dateTimeMove { get; set; }
		[Outlet] NSBox _homePhoneBox { get; set; }
		[Outlet] NSTextField _isHomeMailingLbl { get; set; }
		/// <summary>
		/// The two cells form the Yes/No pair for AdrCh; PageEnter sets the state of both
		/// explicitly on every entry.
		/// </summary>
		[Outlet] NSButtonCell _isHomeMailingNo { get; set; }
		[Outlet] NSButtonCell _isHomeMailingYes { get; set; }
		[Outlet] NSTextField _poBoxLbl { get; set; }
		[Outlet] NSTextField _poBoxText { get; set; }
		[Outlet] NSTextField _postalCodeLbl { get; set; }
		[Outlet] NSTextField _rrLbl { get; set; }
		[Outlet] NSTextField _streetNameLbl { get; set; }
		[Outlet] NSTextField _textBoxAptNumber { get; set; }
		[Outlet] NSTextField _textBoxStreetNumber { get; set; }
		[Outlet] NSTextField _textCareOfAddress { get; set; }
		[Outlet] NSTextField _textRR { get; set; }
		[Outlet] NSBox _workPhoneBox { get; set; }
		[Outlet] NSTextField streeNoLbl { get; set; }

		/// <summary>
		/// Disposes each outlet and sets it to null; the null checks let it run again without
		/// touching controls that were already released.
		/// </summary>
		void ReleaseDesignerOutlets ()
		{
			if (_textCareOfAddress != null) { _textCareOfAddress.Dispose (); _textCareOfAddress = null; }
			if (_careOfAddressLbl != null) { _careOfAddressLbl.Dispose (); _careOfAddressLbl = null; }
			if (_poBoxLbl != null) { _poBoxLbl.Dispose (); _poBoxLbl = null; }
			if (_poBoxText != null) { _poBoxText.Dispose (); _poBoxText = null; }
			if (_textRR != null) { _textRR.Dispose (); _textRR = null; }
			if (_rrLbl != null) { _rrLbl.Dispose (); _rrLbl = null; }
			if (streeNoLbl != null) { streeNoLbl.Dispose (); streeNoLbl = null; }
			if (_textBoxStreetNumber != null) { _textBoxStreetNumber.Dispose (); _textBoxStreetNumber = null; }
			if (_aptNoLbl != null) { _aptNoLbl.Dispose (); _aptNoLbl = null; }
			if (_textBoxAptNumber != null) { _textBoxAptNumber.Dispose (); _textBoxAptNumber = null; }
			if (_streetNameLbl != null) { _streetNameLbl.Dispose (); _streetNameLbl = null; }
			if (_addressStreet != null) { _addressStreet.Dispose (); _addressStreet = null; }
			if (_cityLbl != null) { _cityLbl.Dispose (); _cityLbl = null; }
			if (_addressCity != null) { _addressCity.Dispose (); _addressCity = null; }
			if (_addressProvLbl != null) { _addressProvLbl.Dispose (); _addressProvLbl = null; }
			if (_addressProv != null) { _addressProv.Dispose (); _addressProv = null; }
			if (_postalCodeLbl != null) { _postalCodeLbl.Dispose (); _postalCodeLbl = null; }
			if (_addressPC1 != null) { _addressPC1.Dispose (); _addressPC1 = null; }
			if (_addressPC2 != null) { _addressPC2.Dispose (); _addressPC2 = null; }
			if (_homePhoneBox != null) { _homePhoneBox.Dispose (); _homePhoneBox = null; }
			if (_addressPhoneHome1 != null) { _addressPhoneHome1.Dispose (); _addressPhoneHome1 = null; }
			if (_addressPhoneHome2 != null) { _addressPhoneHome2.Dispose (); _addressPhoneHome2 = null; }
			if (_addressPhoneHome3 != null) { _addressPhoneHome3.Dispose (); _addressPhoneHome3 = null; }
			if (_addressPhoneWork1 != null) { _addressPhoneWork1.Dispose (); _addressPhoneWork1 = null; }
			if (_addressPhoneWork2 != null) { _addressPhoneWork2.Dispose (); _addressPhoneWork2 = null; }
			if (_addressPhoneWork3 != null) { _addressPhoneWork3.Dispose (); _addressPhoneWork3 = null; }
			if (_addressPhoneWorkExt != null) { _addressPhoneWorkExt.Dispose (); _addressPhoneWorkExt = null; }
			if (_workPhoneBox != null) { _workPhoneBox.Dispose (); _workPhoneBox = null; }
			if (_isHomeMailingLbl != null) { _isHomeMailingLbl.Dispose (); _isHomeMailingLbl = null; }
			if (_isHomeMailingYes != null) { _isHomeMailingYes.Dispose (); _isHomeMailingYes = null; }
			if (_isHomeMailingNo != null) { _isHomeMailingNo.Dispose (); _isHomeMailingNo = null; }
			if (_addressDec31Prov != null) { _addressDec31Prov.Dispose (); _addressDec31Prov = null; }
			if (_addressDec31Lbl != null) { _addressDec31Lbl.Dispose (); _addressDec31Lbl = null; }
			if (_addressCurrentProv != null) { _addressCurrentProv.Dispose (); _addressCurrentProv = null; }
			if (_addressCurrentProvLbl != null) { _addressCurrentProvLbl.Dispose (); _addressCurrentProvLbl = null; }
			if (_checkProvChanged != null) { _checkProvChanged.Dispose (); _checkProvChanged = null; }
			if (_dateTimeMove != null) { _dateTimeMove.Dispose (); _dateTimeMove = null; }
			if (_addressSelfEmplProv != null) { _addressSelfEmplProv.Dispose (); _addressSelfEmplProv = null; }
			if (_addressSelfEmplProvLbl != null) { _addressSelfEmplProvLbl.Dispose (); _addressSelfEmplProvLbl = null; }
		}
		#endregion
	}
}
