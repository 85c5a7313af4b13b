/*
 * Shows one wizard page that gathers the filer's name, initial, title, name-change answer,
 * nine-digit SIN and date of birth, reading them from the tax engine's "UserInfo" section and
 * writing them back. PageEnter fills the controls and then calls TryEnableNext. Every control
 * action also calls TryEnableNext, which enables Next only when all required fields are complete
 * and the SIN passes the mod-10 check. PageLeave compares the controls with the SIN and names
 * cached by PageEnter and writes only the changed ones and a changed birth date, copying them into
 * the linked spouse return when one exists. Init, run from AwakeFromNib, fills the pop-ups that
 * PageEnter later selects by index.
 */
using System;
using System.Linq;
using MonoMac.Foundation;
using MonoMac.AppKit;
using ZenleRex.TaxEngine;
using ZenleRex.Graphics;

namespace ElbeNor
{
	public partial class WizardInfoPage : NSViewController,WizardPageInterface
	{
		/// <summary>
		/// Fetched from TaxApplication on every access, so the page always works on whichever
		/// engine manager is current.
		/// </summary>
		private TaxEngineManager taxEngine { get { return TaxApplication.CurrentEngineManager; } }
		public WizardInfoPage(IntPtr handle) : base(handle) {}
   		// Called when created directly from a XIB file
        public WizardInfoPage() : base ("WizardInfoPage", null) {}

		#region WizardPageInterface implementation
		
		/// <summary>
		/// Handlers may be absent, so every raise in this class checks for null first.
		/// </summary>
		public event ProcessEnableNext 			EnableNext;
		public event ProcessEnableFinish 		EnableFinish; 
		public event ProcessRequireRefresh 		RequireRefresh;
		public event ProcessReportError 		ReportError;
		public event ProcessReportError1 		ReportError1;
		
		private bool _isNewReturn;
		public bool IsNewReturn 
		{
			set 
			{
				_isNewReturn = value;
			}
		}
		
		private bool _processingSpouseReturn;
		public bool ProcessingSpouseReturn 
		{
			set 
			{
				_processingSpouseReturn = value;
			}
		}

		public string SubTitle { get { return "Please enter the information about you";} }
		
		public void PageEnter()
		{		
			// Next and Finish start disabled; the TryEnableNext call at the end turns Next back on
			// if the loaded values are already complete.
			if (EnableNext != null)
				EnableNext(this,false);
			if (EnableFinish != null)
				EnableFinish(this,false);
			
			// The cached names are what PageLeave compares against to decide whether to write.
			_firstName.StringValue = firstName = taxEngine.GetString ("UserInfo", "FirstName");;
			_lastName.StringValue = lastName = taxEngine.GetString ("UserInfo", "LastName");;
			_initial.StringValue = taxEngine.GetString ("UserInfo", "Initial");
			
			string nameChanged = taxEngine.GetString ("UserInfo", "NameChanged");
			
			// A stored "Yes", "No" or "NA" turns on one radio; any other value clears all three.
			// PageLeave writes "NA" when neither of the first two is on.
			if (nameChanged.Equals ("Yes"))
				_radio1.State = NSCellStateValue.On;
			else if (nameChanged.Equals ("No"))
				_radio2.State = NSCellStateValue.On;
			else if (nameChanged.Equals ("NA"))
				_radio3.State = NSCellStateValue.On;
			else {
				_radio1.State = NSCellStateValue.Off;
				_radio2.State = NSCellStateValue.Off;
				_radio3.State = NSCellStateValue.Off;
			}
			
			// The variable is reused for Title; an empty title leaves the pop-up with no
			// selection.
			nameChanged = taxEngine.GetString ("UserInfo", "Title");
			if (!String.IsNullOrEmpty(nameChanged))
				_titleList.SelectItem (nameChanged);
			else
				_titleList.SelectItem (-1);
			
			// The cached value lets PageLeave detect a changed SIN. A stored 555555555 or 0 is
			// shown as three empty boxes.
			sin =  Convert.ToInt32 (taxEngine.GetData ("UserInfo", "SIN"));
			string dob = taxEngine.GetString ("UserInfo","DateOfBirth");
			if (sin == 555555555 || sin == 0) 
			{
				_sin1.StringValue = string.Empty;
				_sin2.StringValue = string.Empty;
				_sin3.StringValue = string.Empty;
			} else {
			
				String s = Convert.ToString(sin);
				// Storing as an int drops a leading zero: 46454286 becomes "046454286", split into
				// "046", "454", "286". Any other length leaves the boxes as they were.
				if (s.Length == 8)
					s = "0" + s;
				if (s.Length == 9) {
					_sin1.StringValue = s.Substring (0, 3);
					_sin2.StringValue = s.Substring (3, 3);
					_sin3.StringValue = s.Substring (6, 3);
				}
			}
			// The date is stored as yyyymmdd: "19800315" gives year "1980", month index 2 and day
			// index 14, since the pop-ups are zero-based.
			if (dob.Length == 8) {
				_dobYear.StringValue = dob.Substring (0, 4);
				int m = 	Convert.ToInt32 (dob.Substring (4, 2));
				int d = 	Convert.ToInt32 (dob.Substring (6, 2));
				_dobMonth.SelectItem (m - 1);
				_dobDay.SelectItem (d - 1);
			} else {
				_dobYear.StringValue = string.Empty;
				_dobMonth.SelectItem (-1);
				_dobDay.SelectItem (-1);
			}
			TryEnableNext();
		}
		
		/// <summary>
		/// Checks completeness first and validates the SIN only when every field is filled. A
		/// failing SIN reports an error, disables Next and clears all three boxes so the user must
		/// retype it.
		/// </summary>
		void TryEnableNext()
		{
			if (_firstName.StringValue.Length == 0 || _lastName.StringValue.Length == 0 ||
				_sin1.StringValue.Length != 3 || _sin2.StringValue.Length != 3 || _sin3.StringValue.Length != 3 ||
				_dobYear.StringValue.Length != 4 || _dobMonth.IndexOfSelectedItem == -1 || _dobDay.IndexOfSelectedItem == -1)
			{
				if (EnableNext != null)
				{
					EnableNext(this, false);
				}
			}
			else
			{
				string sin = _sin1.StringValue + _sin2.StringValue + _sin3.StringValue;
				int isin = 0;
				// TryParse rejects non-digit text, and a zero SIN is rejected before the mod-10
				// check.
				if (!Int32.TryParse (sin, out isin) || sin.Length != 9 || isin == 0 || !TaxFormText.CheckMod10 (isin)) {
					if (ReportError != null)
						ReportError (this, TaxEngineSeverity.SEVERITY_ERROR, MSGID.ID_VALIDATE_SIN_INVALID_SHORT);
					if (EnableNext != null)
						EnableNext (this, false);
					_sin1.StringValue = _sin2.StringValue = _sin3.StringValue = string.Empty;
				} else {
					if (EnableNext != null)
						EnableNext(this, true);
				}
			}
		}
		
		#endregion
		
		/// <summary>
		/// These hold the values last loaded or saved, so PageLeave writes only real changes.
		/// </summary>
		private int  sin;
		private string  firstName;
		private string  lastName;
		public void PageLeave()
		{
			// The SIN is saved only if some box has text and it passes the same checks. An invalid
			// SIN is reported, but the rest of the page is still saved.
			if (_sin1.StringValue.Length > 0 || _sin2.StringValue.Length > 0 || _sin3.StringValue.Length > 0) {
				string sinText = _sin1.StringValue + _sin2.StringValue + _sin3.StringValue;
				int isin = Convert.ToInt32 (sinText);
				if (sinText.Length != 9 || isin == 0 || !TaxFormText.CheckMod10 (isin)) {
					if (ReportError != null)
						ReportError (this, TaxEngineSeverity.SEVERITY_ERROR, MSGID.ID_VALIDATE_SIN_INVALID_SHORT);
				} else if (sin != isin){
					// RequireRefresh is raised before the new SIN is written.
					if (RequireRefresh != null)
						RequireRefresh (this);
					taxEngine.SIN = isin;
					taxEngine.SetData ("UserInfo", "SIN", 0, isin);
					taxEngine.SIN = isin;
					sin = isin;
					// The spouse's return stores this filer's SIN under "SpouseSIN".
					if (taxEngine.IsLinkedReturns && taxEngine.SpouseReturnId != -1) {
						taxEngine.SetData (taxEngine.SpouseReturnId, "UserInfo", "SpouseSIN", 0, isin);
					}
				}
			}
			if (!firstName.Equals (_firstName.StringValue)) {
				taxEngine.SetData ("UserInfo", "FirstName", 0, _firstName.StringValue);
				if (taxEngine.IsLinkedReturns && taxEngine.SpouseReturnId != -1) {
					taxEngine.SetData (taxEngine.SpouseReturnId, "UserInfo", "SpouseFirstName", 0, _firstName.StringValue);
				}
			}
			if (!lastName.Equals (_lastName.StringValue)) {
				taxEngine.SetData ("UserInfo", "LastName", 0, _lastName.StringValue);
				if (taxEngine.IsLinkedReturns && taxEngine.SpouseReturnId != -1) {
					taxEngine.SetData (taxEngine.SpouseReturnId, "UserInfo", "SpouseLastName", 0, _lastName.StringValue);
				}
			}
			taxEngine.SetData ("UserInfo", "Initial", 0, _initial.StringValue);
			// Initial and the name-change answer are written on every leave, whether or not they
			// changed.
			if (_radio1.State == NSCellStateValue.On)
				taxEngine.SetData ("UserInfo", "NameChanged", 0, "Yes");
			else if (_radio2.State == NSCellStateValue.On)
				taxEngine.SetData ("UserInfo", "NameChanged", 0, "No");
			else
				taxEngine.SetData ("UserInfo", "NameChanged", 0, "NA");
				
			if (_titleList.IndexOfSelectedItem != -1) 
				taxEngine.SetData ("UserInfo", "Title", 0, _titleList.SelectedItem.Title);
			
			if (_dobYear.StringValue.Length == 4 && _dobMonth.IndexOfSelectedItem != -1 && _dobDay.IndexOfSelectedItem != -1)
			{
				// Turns a zero-based index into a two-digit number: index 2 gives "03" and index
				// 11 gives "12". The result is compared with the stored date, so an unchanged date
				// triggers no write or refresh.
				string month = (_dobMonth.IndexOfSelectedItem < 9 ? "0" : String.Empty) + Convert.ToString( _dobMonth.IndexOfSelectedItem+1);
				string day = (_dobDay.IndexOfSelectedItem < 9 ? "0" : String.Empty) + Convert.ToString( _dobDay.IndexOfSelectedItem+1);
				string dob = taxEngine.GetData ("UserInfo", "DateOfBirth").ToString ();
				string value = _dobYear.StringValue + month + day;
				if (!value.Equals (dob))
				{
					taxEngine.SetData ("UserInfo", "DateOfBirth", 0, value);
					if (RequireRefresh != null)
						RequireRefresh (this);
					if (taxEngine.IsLinkedReturns && taxEngine.SpouseReturnId != -1) {
						taxEngine.SetData (taxEngine.SpouseReturnId, "UserInfo", "SpouseDOB", 0, value);
					}
				}
				
			} 

		}
		
		public void Initialize ()
		{
		}
		
		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();
	       Init ();
		}
		
		private void Init ()
		{
			// The lists are cleared first so that a repeated Init does not add duplicate items.
			// The language setting selects the English titles and months or the French ones.
			_titleList.RemoveAllItems ();
			_dobMonth.RemoveAllItems ();
			_dobDay.RemoveAllItems ();
			
			if (TaxApplication.taxFormLanguage == TaxFormLanguage.LANGUAGE_ENGLISH)
			{
				_titleList.AddItems ( new string[]{ "Mr", "Mrs", "Miss", "Ms" });
				_dobMonth.AddItems(WizardController.months);
			}
            else
			{
				_titleList.AddItems ( new string[]{ "M.", "Mme", "Mlle" });
				_dobMonth.AddItems(WizardController.mois);
			}
			
			// Offers days 1 to 31 whatever month is chosen.
			for (int i=1; i <= 31; i++)
			{
				_dobDay.AddItem ( Convert.ToString(i));
			}
			
			_titleList.SelectItem (-1);
			_dobDay.SelectItem (-1);
			_dobMonth.SelectItem (-1);
			
			// The year box gets a formatter for 4 digits and each SIN box one for 3, all of type
			// INT_ONLY.
			_dobYear.Formatter = new StudioTaxTextFormater (4, StudioTaxTextFormaterType.INT_ONLY);
			_sin1.Formatter = new StudioTaxTextFormater (3, StudioTaxTextFormaterType.INT_ONLY);
			_sin2.Formatter = new StudioTaxTextFormater (3, StudioTaxTextFormaterType.INT_ONLY);
			_sin3.Formatter = new StudioTaxTextFormater (3, StudioTaxTextFormaterType.INT_ONLY);
		}
		
		/// <summary>
		/// All four control actions lead to TryEnableNext, so Next is re-evaluated after any edit.
		/// </summary>
		partial void InformationChanged (MonoMac.Foundation.NSObject sender)
		{
			TryEnableNext();
		}
		
		partial void RadioChanged (MonoMac.Foundation.NSObject sender)
		{
			TryEnableNext();
		}

		partial void SinChanged (MonoMac.Foundation.NSObject sender)
		{
			TryEnableNext();
		}
		
		partial void _dobChanged (MonoMac.Foundation.NSObject sender)
		{
			TryEnableNext();
		}


	}
}
