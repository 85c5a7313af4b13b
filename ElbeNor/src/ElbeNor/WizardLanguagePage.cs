/*
 * Wizard page with three paired radio choices (language, GST credit, foreign property) backed by
 * the shared tax engine's UserInfo and UserIncome fields. PageEnter reads the stored codes, sets
 * the matching cells and lowers Next when any code is unrecognised. The three action methods route
 * every click to SelectionChanged, which raises Next once each pair has a selection. PageLeave
 * writes the choices back, but writes GST and foreign property only when nothing was stored or the
 * selection reverses the stored code.
 */
using System;

using MonoMac.Foundation;
using MonoMac.AppKit;
using ZenleRex.TaxEngine;

namespace ElbeNor
{
	public partial class WizardLanguagePage : NSViewController, WizardPageInterface
	{
		/// <summary>
		/// Set by the host through IsNewReturn and read only in PageEnter to choose the first
		/// EnableNext value.
		/// </summary>
		private bool _isNewReturn; 
		private bool _processingSpouseReturn = false;

		#region Constructors

		// Called when created from unmanaged code
		public WizardLanguagePage(IntPtr handle) : base(handle)
		{
		}

		// Call to load from the XIB/NIB file
		public WizardLanguagePage() : base("WizardLanguagePage", null)
		{
		}

		#endregion

		//Shared Instance
		private TaxEngineManager taxEngine
		{
			// Resolved on every access rather than cached, so it follows whichever engine manager
			// TaxApplication currently exposes.
			get
			{
				return TaxApplication.CurrentEngineManager;
			}
		}
		
	    #region WizardPageInterface implementation

		public event ProcessEnableNext EnableNext; 
		public event ProcessEnableFinish EnableFinish; 
		public event ProcessRequireRefresh RequireRefresh; 
		public event ProcessReportError ReportError; 
		public event ProcessReportError1 ReportError1; 

		public bool IsNewReturn { set { _isNewReturn = value; } }
		public bool ProcessingSpouseReturn { set { _processingSpouseReturn = value;}}
		
		public string SubTitle 
		{
			get { 
				return "CRA Questions"; 
			}
		}
		
		public void PageEnter() 
		{
			if (this.EnableNext != null)
				this.EnableNext(this, _isNewReturn ? false : true);

			// The codes are compared below as exact, case-sensitive strings; any other value,
			// including an empty one, leaves both cells of that pair off.
			String language = this.taxEngine.GetData("UserInfo", "Language").ToString();
			String gstCredit = this.taxEngine.GetData("UserInfo", "GSTCredit").ToString();
			String foreiproperty = this.taxEngine.GetData("UserIncome", "ForeignProperty").ToString();
			
			// Next is raised true here and each unrecognised code below lowers it again, so Next
			// ends false when any of the three pairs starts with no selection.
			if (this.EnableNext != null)
				this.EnableNext(this, true); 

			if (language.Equals("English"))
			{
				_languageEnglish.State = NSCellStateValue.On;
				_languageFrench.State = NSCellStateValue.Off;
			}
			else if (language.Equals("Francais"))
			{
				_languageEnglish.State = NSCellStateValue.Off;
				_languageFrench.State = NSCellStateValue.On;
			}
			else 
			{
				_languageEnglish.State = NSCellStateValue.Off;
				_languageFrench.State = NSCellStateValue.Off;
				if (this.EnableNext != null)
					this.EnableNext(this, false); 

			}

			if (gstCredit.Equals("GstYes"))
			{
				_gstYes.State = NSCellStateValue.On;
				_gstNo.State = NSCellStateValue.Off;
			}
			else if (gstCredit.Equals("GstNo"))
			{
				_gstYes.State = NSCellStateValue.Off;
				_gstNo.State = NSCellStateValue.On;
			}
			else 
			{
				_gstYes.State = NSCellStateValue.Off;
				_gstNo.State = NSCellStateValue.Off;
				if (this.EnableNext != null)
					this.EnableNext(this, false); 
			}

			if (foreiproperty.Equals("ForeignPropYes"))
			{
				_foreignYes.State = NSCellStateValue.On;
				_foreignNo.State = NSCellStateValue.Off;
			}
			else if (foreiproperty.Equals("ForeignPropNo"))
			{
				_foreignYes.State = NSCellStateValue.Off;
				_foreignNo.State = NSCellStateValue.On;
			}
			else 
			{
				_foreignYes.State = NSCellStateValue.Off;
				_foreignNo.State = NSCellStateValue.Off;
				if (this.EnableNext != null)
					this.EnableNext(this, false); 
			}
		}

		
		public void PageLeave() 
		{
			// origlanguage holds the stored GST credit code and oriCredit the stored
			// foreign-property code; both are read before any write, so the comparisons below see
			// the values as they were on entry.
			var origlanguage = this.taxEngine.GetString("UserInfo", "GSTCredit");
			var oriCredit = this.taxEngine.GetString("UserIncome", "ForeignProperty");

			// Language is written whenever one of its cells is on, with no comparison to the
			// stored value; if neither is on, the stored language stays unchanged.
			if (_languageEnglish.State == NSCellStateValue.On)
			{
				this.taxEngine.SetData("UserInfo", "Language", 0, "English");
			}
			else if (_languageFrench.State == NSCellStateValue.On)
			{
				this.taxEngine.SetData("UserInfo", "Language", 0, "Francais");
			}

			// Example: stored GstYes with GstYes still selected fails every test and nothing is
			// written; stored GstYes with GstNo selected writes GstNo; an empty stored value
			// always passes, yet writes nothing if neither cell is on.
			if (origlanguage.Length == 0 || 
				((_gstNo.State == NSCellStateValue.On && origlanguage.Equals("GstYes")) || 
				 ((_gstYes.State == NSCellStateValue.On && origlanguage.Equals("GstNo")))))
			{
				if (_gstYes.State == NSCellStateValue.On)
				{
					this.taxEngine.SetData("UserInfo", "GSTCredit", 0, "GstYes");
					// With linked returns, choosing GstYes also sets the spouse return's GSTCredit
					// to GstNo in the same step; choosing GstNo leaves the spouse value untouched.
					if (this.taxEngine.IsLinkedReturns)
						this.taxEngine.SetData(this.taxEngine.SpouseReturnId, "UserInfo", "GSTCredit", 0, "GstNo");
				}
				else if (_gstNo.State == NSCellStateValue.On)
				{
					this.taxEngine.SetData("UserInfo", "GSTCredit", 0, "GstNo");
				}
			}

			// Same rule as the GST block: written only when nothing was stored or the selection is
			// the opposite of the stored code.
			if (oriCredit.Length == 0 || 
				((_foreignNo.State == NSCellStateValue.On && oriCredit.Equals("ForeignPropYes")) || 
				 ((_foreignYes.State == NSCellStateValue.On && oriCredit.Equals("ForeignPropNo")))))
			{
				if (_foreignYes.State == NSCellStateValue.On)
				{
					this.taxEngine.SetData("UserIncome", "ForeignProperty", 0, "ForeignPropYes");
				}
				else if (_foreignNo.State == NSCellStateValue.On)
				{
					this.taxEngine.SetData("UserIncome", "ForeignProperty", 0, "ForeignPropNo");
				}
			}
		}
		
		public void Initialize() 
		{
		}

	    #endregion


		/// <summary>
		/// The three actions all forward to the same check, so a click on any pair re-evaluates all
		/// three.
		/// </summary>
		partial void ForeignProperty (NSObject sender) {
			this.SelectionChanged();
		}
		
		partial void GST_HST_Set (NSObject sender) {
			this.SelectionChanged();
		}
	
	  	partial void LanguageSet (NSObject sender) {
			this.SelectionChanged();
	  	} 
		
		/// <summary>
		/// Only ever raises EnableNext with true, once all three pairs have a selection; it never
		/// lowers Next, so Next keeps whatever PageEnter left until every pair is answered.
		/// </summary>
		private void SelectionChanged()
		{
			if (_foreignYes.State == NSCellStateValue.On || _foreignNo.State == NSCellStateValue.On)
			{			
				if (_gstNo.State == NSCellStateValue.On || _gstYes.State == NSCellStateValue.On)
				{
					if (_languageFrench.State == NSCellStateValue.On ||_languageEnglish.State == NSCellStateValue.On)
					{
						if (this.EnableNext != null)
							this.EnableNext(this, true); 
					}
				}
			}
		}
	}
}
