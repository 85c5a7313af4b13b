/*
 * Edits the dependants of a tax return in a Cocoa view. Init loads every Dependant and DependExp
 * row from the current tax engine into an in-memory ChildInfoCollection, and Commit writes that
 * collection back inside one engine transaction. A name list, driven by an NSArrayController whose
 * entries each hold a "Name" string, chooses which ChildInfo the form shows; CurrenChildId maps
 * the selected list row back to a ChildInfo by matching "first last". Field handlers and button
 * actions write each edit straight into the selected ChildInfo, while modal sheets edit the
 * disability transfer worksheet, capped medical expenses and the child care expense list. When
 * returns are linked, most writes are mirrored to the spouse return and some claim flags are
 * written there inverted.
 */
using System;
using System.Collections.Generic;
using MonoMac.Foundation;
using MonoMac.AppKit;
using ZenleRex;
using ZenleRex.TaxEngine;
namespace ElbeNor
{
	/// <summary>
	/// Registered under the name DependantInfo so the nib can create it; Init, Commit and Cancel
	/// implement DataInfoInterface.
	/// </summary>
	[Register("DependantInfo")]
	public class DependantInfo : MonoMac.AppKit.NSViewController ,DataInfoInterface
	{
		#region Constructors
		/// <summary>
		/// Window that each sheet opened from this view is attached to and that RunModalForWindow
		/// runs modally; set by SetParent.
		/// </summary>
		private NSWindow _topWindow = null;
		/// <summary>
		/// Index in the name list of the dependant shown in the form, or -1 before any selection;
		/// NameListSelection updates it and CurrenChildId resolves it to a ChildInfos index.
		/// </summary>
		private int selectedIndex;
		/// <summary>
		/// Set true by Init, so a Commit after Init always rewrites the engine tables.
		/// </summary>
		private bool _modified = false;
		private bool _needsToPromptDisability = false;
		/// <summary>
		/// Spouse return id captured in Init; LocalSetData and Commit use it as the target of
		/// mirrored writes when returns are linked.
		/// </summary>
		private int _spouceRetId;
		/// <summary>
		/// In-memory copy of all dependants; entries without both names are kept here but are never
		/// listed or written by Commit.
		/// </summary>
		private ChildInfoCollection ChildInfos = null;
		/// <summary>
		/// Transfer data of the child whose disability transfer sheet is open; the sheet's check
		/// box handlers and refresh methods read and update it.
		/// </summary>
		private DependTrsfer _transfer = null;
		private bool _lessTh18 = false;
		/// <summary>
		/// Row of the expense table being edited in the add sheet, or -1 when the sheet appends a
		/// new expense.
		/// </summary>
		private int _modifyIndex = -1;
		/// <summary>
		/// Set by MedicalExp from the UserInfo ResDec31 value; ValueChanged uses it to pick the
		/// provincial caps.
		/// </summary>
		private bool IsOntario = false;
		/// <summary>
		/// Child whose expenses the child care sheet edits; set by ChildCareExp when the sheet
		/// opens.
		/// </summary>
		private ChildInfo _childInfo = null;
		// Called when created from unmanaged code
		public DependantInfo (IntPtr handle) : base(handle)
		{
		}
		
		// Call to load from the XIB/NIB file
		public DependantInfo () : base ("DependantInfo", null)
		{
		}
		#endregion
		
		/// <summary>
		/// Runs once the nib outlets are connected: fills the pop-ups, installs formatters, hooks
		/// field handlers and then loads data, so no outlet is touched before this point.
		/// </summary>
		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();
			// Items are removed first so the pop-ups hold only the month names, relation names and
			// days 1 to 31 added below.
			_relatioship.RemoveAllItems ();
			_dobMonth.RemoveAllItems ();
			_dobDay.RemoveAllItems ();
			_dobMonth.AddItems (WizardController.months);
			_relatioship.AddItems (ChildInfo.Relation_en);
			// The day item at index i-1 has the text of i; SetDob and the date loaders rely on
			// index + 1 being the day number.
			for (int i = 1; i <= 31; i++) {
				_dobDay.AddItem (Convert.ToString (i));
			}
			// Index -1 clears the selection so a form with no dependant shows no date or relation.
			_dobDay.SelectItem (-1);
			_dobMonth.SelectItem (-1);
			_relatioship.SelectItem (-1);
			// The year and the three SIN parts get INT_ONLY formatters built with 4 and 3, the
			// same lengths that SetDob and SinChanged test before storing.
			_dobYear.Formatter = new StudioTaxTextFormater (4, StudioTaxTextFormaterType.INT_ONLY);
			_sin1.Formatter = new StudioTaxTextFormater (3, StudioTaxTextFormaterType.INT_ONLY);
			_sin2.Formatter = new StudioTaxTextFormater (3, StudioTaxTextFormaterType.INT_ONLY);
			_sin3.Formatter = new StudioTaxTextFormater (3, StudioTaxTextFormaterType.INT_ONLY);
			// Handlers are installed here, once per AwakeFromNib, before Init loads data.
			HookCallBack ();
			Init ();
		}
		
		/// <summary>
		/// Connects text fields, radio cells and the disability check box to write-through
		/// handlers; each resolves the current child and does nothing when no row is selected or
		/// the selected name matches no ChildInfo.
		/// </summary>
		private void HookCallBack ()
		{
			// Stores the address text as typed, with no length or content check.
			_address.Changed += (object sender, EventArgs e) => {
				int childId = CurrenChildId;
				if (childId == -1) {
					return;
				}
				ChildInfos [childId].address = _address.StringValue;
			};
			// An empty field stores 0 and any other text goes through
			// AdditionInfo.ConvertToDouble. The same amount is copied to adoptionP, so the federal
			// and provincial adoption amounts are equal after an edit here.
			_adoptionExp.Changed += (object sender, EventArgs e) => {
				if (selectedIndex == -1) {
					return;
				}
				int childId = CurrenChildId;
				if (childId == -1) {
					return;
				}
				if (_adoptionExp.StringValue.Length > 0) {
					ChildInfos [childId].adoption = AdditionInfo.ConvertToDouble (_adoptionExp.StringValue);
				} else {
					ChildInfos [childId].adoption = 0;
				}
				ChildInfos [childId].adoptionP = ChildInfos [childId].adoption;
			};
			// Same empty-to-zero rule as adoption, stored in arts only.
			_artsAmount.Changed += (object sender, EventArgs e) => {
				if (selectedIndex == -1) {
					return;
				}
				int childId = CurrenChildId;
				if (childId == -1) {
					return;
				}
				if (_artsAmount.StringValue.Length > 0) {
					ChildInfos [childId].arts = AdditionInfo.ConvertToDouble (_artsAmount.StringValue);
				} else {
					ChildInfos [childId].arts = 0;
				}
			};
			// Year, month and day changes all go through SetDob, which stores a date only once all
			// three parts are complete.
			_dobYear.Changed += (object sender, EventArgs e) => {
				SetDob ();
			};
			_fitnessAmount.Changed += (object sender, EventArgs e) => {
				if (selectedIndex == -1) {
					return;
				}
				int childId = CurrenChildId;
				if (childId == -1) {
					return;
				}
				if (_fitnessAmount.StringValue.Length > 0) {
					ChildInfos [childId].fitness = AdditionInfo.ConvertToDouble (_fitnessAmount.StringValue);
				} else {
					ChildInfos [childId].fitness = 0;
				}
			};
			// Net income edits also rerun SetDisabilityTransfer, which refreshes the transfer
			// amounts shown on the main form for the current child.
			_netIncome.Changed += (object sender, EventArgs e) => {
				if (selectedIndex == -1) {
					return;
				}
				int childId = CurrenChildId;
				if (childId == -1) {
					return;
				}
				if (_netIncome.StringValue.Length > 0) {
					ChildInfos [childId].netIncome = AdditionInfo.ConvertToDouble (_netIncome.StringValue);
					SetDisabilityTransfer ();
				} else {
					ChildInfos [childId].netIncome = 0;
					SetDisabilityTransfer ();
				}
			};
			// Each SIN part forwards to SinChanged, which stores the number only when all three
			// parts are full.
			_sin1.Changed += (object sender, EventArgs e) => {
				SinChanged ();
			};
			_sin2.Changed += (object sender, EventArgs e) => {
				SinChanged ();
			};
			_sin3.Changed += (object sender, EventArgs e) => {
				SinChanged ();
			};
			// Federal tuition transfer amount; an empty field stores 0.
			_tuisFedTrs.Changed += (object sender, EventArgs e) => {
				if (selectedIndex == -1) {
					return;
				}
				int childId = CurrenChildId;
				if (childId == -1) {
					return;
				}
				if (_tuisFedTrs.StringValue.Length > 0) {
					ChildInfos [childId].tuitionTrsf = AdditionInfo.ConvertToDouble (_tuisFedTrs.StringValue);
                } else {
					ChildInfos [childId].tuitionTrsf = 0;
				}
			};
			// Provincial tuition transfer amount, kept in tuitionTrsf_P; an empty field stores 0.
			_tuisProvTrs.Changed += (object sender, EventArgs e) => {
				if (selectedIndex == -1) {
					return;
				}
				int childId = CurrenChildId;
				if (childId == -1) {
					return;
				}
				if (_tuisProvTrs.StringValue.Length > 0) {
					ChildInfos [childId].tuitionTrsf_P = AdditionInfo.ConvertToDouble (_tuisProvTrs.StringValue);
				} else {
					ChildInfos [childId].tuitionTrsf_P = 0;
				}
			};
			// Each radio cell passes its own id so SetHealthStatus acts only for the cell that is
			// now on.
			_radioHealthy.Activated += (object sender, EventArgs e) => {
				SetHealthStatus (1);
			};
			_radioInfirm.Activated += (object sender, EventArgs e) => {
				SetHealthStatus (2);
			};
			_radioDisabled.Activated += (object sender, EventArgs e) => {
				SetHealthStatus (3);
			};
			// The transfer button follows the check box even with no child selected; the claim
			// flag is stored only when a child resolves.
			_claimDisability.Activated += (object sender, EventArgs e) => {
				_disabilityTransferBnt.Enabled = _claimDisability.State == NSCellStateValue.On;
				int childId = CurrenChildId;
				if (childId == -1) {
					return;
				}
				ChildInfos [childId].transfer.canClaimIt = _claimDisability.State == NSCellStateValue.On;
			};
		}
		
		
		/// <summary>
		/// Builds an eight-character yyyymmdd string from the year text and the zero-based pop-up
		/// indexes. Example: year 2012, month index 2 and day index 8 give "03", "09" and dob
		/// "20120309"; index 9 gives "10" because the zero pad applies only below 9. Nothing is
		/// stored while the year is not exactly four characters or either pop-up is unset, so the
		/// previous dob stays.
		/// </summary>
		private void SetDob ()
		{
			if (selectedIndex != -1) {
				if (_dobYear.StringValue.Length == 4 && _dobMonth.IndexOfSelectedItem != -1 && _dobDay.IndexOfSelectedItem != -1) {
					string month = (_dobMonth.IndexOfSelectedItem < 9 ? "0" : string.Empty) + Convert.ToString (_dobMonth.IndexOfSelectedItem + 1);
					string day = (_dobDay.IndexOfSelectedItem < 9 ? "0" : string.Empty) + Convert.ToString (_dobDay.IndexOfSelectedItem + 1);
					int childId = CurrenChildId;
					if (childId == -1) {
						return;
					}
					ChildInfos [childId].dob = _dobYear.StringValue + month + day;
				}
			}
		}
		
		/// <summary>
		/// Stores the nine digits only when each part has exactly three characters, so "123",
		/// "456", "789" becomes "123456789"; partial input leaves the stored sin as it was.
		/// </summary>
		private void SinChanged ()
		{
			int childId = CurrenChildId;
			if (childId == -1) {
				return;
			}
			if (_sin1.StringValue.Length == 3 && _sin2.StringValue.Length == 3 && _sin3.StringValue.Length == 3) {
				ChildInfos [childId].sin = _sin1.StringValue + _sin2.StringValue + _sin3.StringValue;
			}
		}
		
		#region DataInfoInterface implementation

		/// <summary>
		/// Looked up on every access, so each call uses whatever engine manager TaxApplication
		/// holds at that moment.
		/// </summary>
		private TaxEngineManager taxEngine { get { return TaxApplication.CurrentEngineManager; } }

		/// <summary>
		/// Enables or disables only the child care expense button.
		/// </summary>
		private void enableBoxes (bool flag)
		{                                                                 
			_childCareExpBnt.Enabled = flag;
		}

		/// <summary>
		/// Rebuilds ChildInfos from the engine and repopulates the name list. It has to run before
		/// Commit, since it records the spouse return id used by mirrored writes, and it needs the
		/// outlets connected by AwakeFromNib.
		/// </summary>
		public void Init ()
		{
			_spouceRetId = taxEngine.SpouseReturnId;           
			// The info box stays disabled until at least one named dependant is in the list.
			WizardController.SetBoxEnable (_infoBox, false);
			((NSMutableArray)_depArrayControler.Content).RemoveAllObjects ();
			_modified = true;
			_removeBnt.Enabled = false;
			// The row count is also written to UserT778 dep_count, in this return and, when
			// linked, in the spouse return.
			int depCount = taxEngine.RowCount ("Dependant");
			LocalSetData ("UserT778", "dep_count", depCount);
			// ChildInfos is filled with placeholders first so engine row i maps to ChildInfos[i]
			// before any field is read.
			ChildInfos = new ChildInfoCollection ();
			for (int i = 0; i < depCount; i++) {
				ChildInfos.Add (new ChildInfo (string.Empty, string.Empty));
			}                 
			for (int i = 0; i < depCount; i++) {
				ChildInfos [i].firstName = taxEngine.GetData ("Dependant", "fname", i).ToString ();
				ChildInfos [i].lastName = taxEngine.GetData ("Dependant", "lname", i).ToString ();
				ChildInfos [i].netIncome = taxEngine.GetValue ("Dependant", "inc", i);
				ChildInfos [i].qcNetIncome = taxEngine.GetValue ("Dependant", "QC275", i);
				// Yes/No text columns: IncNil and MedClm are true only for exactly "Yes", while
				// the two tuition claim flags are true for anything other than exactly "No",
				// including an empty value.
				ChildInfos [i].incomeNil = taxEngine.GetString ("Dependant", "IncNil", i).Equals ("Yes");
				ChildInfos [i].adoption = taxEngine.GetValue ("Dependant", "Adp", i);
				ChildInfos [i].adoptionP = taxEngine.GetValue ("Dependant", "Adp_p", i);
				ChildInfos [i].tuitionTrsf = taxEngine.GetValue ("Dependant", "TuiTr", i);
				ChildInfos [i].tuitionTrsf_claim = !taxEngine.GetString ("Dependant", "TuiTrCl", i).Equals ("No");
				ChildInfos [i].tuitionTrsf_P = taxEngine.GetValue ("Dependant", "TuiTr_p", i);
				ChildInfos [i].tuitionTrsf_P_claim = !taxEngine.GetString ("Dependant", "TuiTr_pCl", i).Equals ("No");
				ChildInfos [i].tuitionTrsf_P2 = taxEngine.GetValue ("Dependant", "TuiTr_p2", i);
				ChildInfos [i].fitness = taxEngine.GetValue ("Dependant", "Fitn", i);
				ChildInfos [i].arts = taxEngine.GetValue ("Dependant", "Art", i);
				ChildInfos [i].medicalExp_F = taxEngine.GetValue ("Dependant", "med", i);
				ChildInfos [i].medicalExp_P = taxEngine.GetValue ("Dependant", "medP", i);
				ChildInfos [i].medicalExpA = taxEngine.GetValue ("Dependant", "medA", i);
				ChildInfos [i].medicalExpV = taxEngine.GetValue ("Dependant", "medV", i);
				ChildInfos [i].medicalExpM = taxEngine.GetValue ("Dependant", "medM", i);
				ChildInfos [i].medicalExpO = taxEngine.GetValue ("Dependant", "medO", i);
				ChildInfos [i].med_claim = taxEngine.GetString ("Dependant", "MedClm", i).Equals ("Yes");
				// An empty infirm value becomes "0", the code that NameListSelection and
				// HeathStatusCheck use for healthy.
				ChildInfos [i].infirm = taxEngine.GetData ("Dependant", "infirm", i).ToString ();
				if (ChildInfos [i].infirm.Length == 0) {
					ChildInfos [i].infirm = "0";
				}
				// Transfer values are loaded only for a disabled child ("2") whose claim column is
				// "Yes"; otherwise canClaimIt is false and the transfer keeps its default values.
				ChildInfos [i].transfer.canClaimIt = false;
				if (ChildInfos [i].infirm.Equals ("2") && taxEngine.GetString ("Dependant", "claim", i).Equals ("Yes")) {
					ChildInfos [i].transfer.canClaimIt = true;
					ChildInfos [i].transfer.fedLine2 = taxEngine.GetValue ("Dependant", "FWS_2", i);
					ChildInfos [i].transfer.fedLine2Over = taxEngine.GetString ("Dependant", "FWS_2Over", i).Equals ("Yes");

					ChildInfos [i].transfer.fedLine4 = taxEngine.GetValue ("Dependant", "FWS_4", i);
					ChildInfos [i].transfer.fedLine4Over = taxEngine.GetString ("Dependant", "FWS_4Over", i).Equals ("Yes");
					
					ChildInfos [i].transfer.fedLine6 = taxEngine.GetValue ("Dependant", "FWS_6", i);                                        
					
					ChildInfos [i].transfer.provLine2 = taxEngine.GetValue ("Dependant", "PWS_2", i);
					ChildInfos [i].transfer.provLine2Over = taxEngine.GetString ("Dependant", "PWS_2Over", i).Equals ("Yes");
					
					ChildInfos [i].transfer.provLine4 = taxEngine.GetValue ("Dependant", "PWS_4", i);
					ChildInfos [i].transfer.provLine4Over = taxEngine.GetString ("Dependant", "PWS_4Over", i).Equals ("Yes");
					
					ChildInfos [i].transfer.provLine6 = taxEngine.GetValue ("Dependant", "PWS_6", i);
				}
				ChildInfos [i].sin = taxEngine.GetData ("Dependant", "sin_d", i).ToString ();
				// The value from the withTP column is replaced by the address check that follows;
				// after both steps withTP is true exactly when addr is empty.
				string withTP = taxEngine.GetData ("Dependant", "withTP", i).ToString ();
				if (withTP.Length == 0 || withTP.Equals ("Yes")) {
					ChildInfos [i].withTP = true;
				} else {
					ChildInfos [i].withTP = false;
				}                                                        
				ChildInfos [i].address = taxEngine.GetData ("Dependant", "addr", i).ToString ();
				if (ChildInfos [i].address.Length == 0) {
					ChildInfos [i].withTP = true;
				} else {
					ChildInfos [i].withTP = false;
				}
				ChildInfos [i].infirmDesc = taxEngine.GetData ("Dependant", "infdesc", i).ToString ();
				ChildInfos [i].dob = taxEngine.GetData ("Dependant", "dob", i).ToString ();
				ChildInfos [i].relation = taxEngine.GetData ("Dependant", "relat", i).ToString ();
				// Only rows with both names get a list entry; AddNewDep also reloads the form
				// through NameListSelection.
				if (ChildInfos [i].firstName.Length != 0 && ChildInfos [i].lastName.Length != 0) {
					AddNewDep (ChildInfos [i].firstName, ChildInfos [i].lastName);
				}
				// A dob of eight characters splits as yyyy, mm, dd; month and day become
				// zero-based pop-up indexes, so "20120309" selects month index 2 and day index 8.
				if (ChildInfos [i].dob.Length == 8) {
					int tempMonth = Convert.ToInt32 (ChildInfos [i].dob.Substring (4, 2)) - 1;
					int tempDay = Convert.ToInt32 (ChildInfos [i].dob.Substring (6, 2)) - 1;	
					_dobYear.StringValue = ChildInfos [i].dob.Substring (0, 4);
					_dobMonth.SelectItem (tempMonth);
					_dobDay.SelectItem (tempDay);
				}
				_claimMedicalExp.State = ChildInfos [i].med_claim ? NSCellStateValue.On : NSCellStateValue.Off;
				// Expenses are cleared so the DependExp pass below is the only source of child
				// care expenses.
				ChildInfos [i].Expenses.Clear ();
			}	
            
			// Selects the first list entry when any dependant was loaded.
			if (depCount != 0) {
				if (_depArrayControler.ArrangedObjects ().Length != 0) {
					_depArrayControler.SelectionIndex = 0;
				}
			}
            
			// The expense row count is mirrored into UserT778 exp_count like dep_count.
			int expCount = taxEngine.RowCount ("DependExp");
			LocalSetData ("UserT778", "exp_count", expCount);
            
			// Each DependExp row goes to the first dependant with the same first name; last names
			// are not compared. Rows with an empty first name or a zero exp are dropped, and the
			// break stops at the first match, so when two dependants share a first name all their
			// expenses attach to the earlier one.
			for (int i = 0; i < expCount; i++) {
				string tempString = taxEngine.GetData ("DependExp", "fname", i).ToString ();
				for (int j = 0; j < ChildInfos.Count; j++) {
					if (tempString.Length != 0 && tempString.Equals (ChildInfos [j].firstName)) {
						double exp = taxEngine.GetValue ("DependExp", "exp", i);
						double expQC = taxEngine.GetValue ("DependExp", "exp_qc", i);               
						if (exp != 0) {
							string org = taxEngine.GetData ("DependExp", "prov", i).ToString ();
							int board = taxEngine.GetNumber ("DependExp", "board", i);
							ChildInfos [j].Expenses.Add (new ChildCareExp (org, board, exp, expQC));
						}
						break;
					}
				}
			}

			// The selection is set again and the info box enabled, then NameListSelection(null)
			// forces the form to reload, since a null sender bypasses the unchanged-index check.
			if (_depArrayControler.ArrangedObjects ().Length != 0) {
				_depArrayControler.SelectionIndex = 0;
				WizardController.SetBoxEnable (_infoBox, true);
			}
			NameListSelection (null);
		}
		/// <summary>
		/// Writes ChildInfos back in one engine transaction. Every existing Dependant and DependExp
		/// row is blanked first, then named dependants go to consecutive rows from 0, so removed or
		/// unnamed entries leave no gaps. Example: three ChildInfos where the second has no last
		/// name are written to rows 0 and 1. Child care expenses of each written dependant follow
		/// in DependExp rows.
		/// </summary>
		public void Commit ()
		{
			// Nothing is written unless Init has set _modified.
			if (!_modified) {
				return;
			}
			// StartTransaction pairs with CommitTransaction at the end; the spinner animates while
			// the writes run.
			taxEngine.StartTransaction ();
			_spinner.StartAnimation (this);
			if (_modified) {
				int depCount = taxEngine.RowCount ("Dependant");
				for (int i = 0; i < depCount; i++) {
					// Blanking goes through LocalSetData so linked spouse rows are cleared too;
					// the claim columns TuiTr_pCl, TuiTrCl and claim are cleared only in this
					// return.
					LocalSetData ("Dependant", "child", i, (object)string.Empty);
					LocalSetData ("Dependant", "dob", i, string.Empty);
					LocalSetData ("Dependant", "fname", i, string.Empty);
					LocalSetData ("Dependant", "lname", i, string.Empty);
					LocalSetData ("Dependant", "infirm", i, string.Empty);
					LocalSetData ("Dependant", "inc", i, string.Empty);
					LocalSetData ("Dependant", "Adp", i, string.Empty);
					LocalSetData ("Dependant", "Adp_p", i, string.Empty);
					LocalSetData ("Dependant", "TuiTr_p", i, string.Empty);
					taxEngine.SetData ("Dependant", "TuiTr_pCl", i, string.Empty);
					LocalSetData ("Dependant", "TuiTr", i, string.Empty);
					taxEngine.SetData ("Dependant", "TuiTrCl", i, string.Empty);
					LocalSetData ("Dependant", "Fitn", i, string.Empty);
					LocalSetData ("Dependant", "Art", i, string.Empty);
					LocalSetData ("Dependant", "med", i, string.Empty);
					LocalSetData ("Dependant", "medP", i, string.Empty);
					LocalSetData ("Dependant", "medA", i, string.Empty);
					LocalSetData ("Dependant", "medV", i, string.Empty);
					LocalSetData ("Dependant", "medM", i, string.Empty);     
					LocalSetData ("Dependant", "medO", i, string.Empty);
					LocalSetData ("Dependant", "sin_d", i, string.Empty);
					LocalSetData ("Dependant", "addr", i, string.Empty);
					LocalSetData ("Dependant", "infdesc", i, string.Empty);
					LocalSetData ("Dependant", "relat", i, string.Empty);
					taxEngine.SetData ("Dependant", "claim", i, string.Empty);
				}
				// depCount is reused for the DependExp row count; amounts are reset to 0.0 and
				// text columns to empty.
				depCount = taxEngine.RowCount ("DependExp");
				for (int i = 0; i < depCount; i++) {
					LocalSetData ("DependExp", "fname", i, string.Empty);
					LocalSetData ("DependExp", "lname", i, string.Empty);
					LocalSetData ("DependExp", "exp", i, 0.0);
					LocalSetData ("DependExp", "exp_qc", i, 0.0);
					LocalSetData ("DependExp", "exp_qcT", i, 0.0);
					LocalSetData ("DependExp", "prov", i, string.Empty);
					LocalSetData ("DependExp", "board", i, string.Empty);
					LocalSetData ("DependExp", "dob", i, string.Empty);                    
				}
			}
			// row counts Dependant rows written, expRow counts DependExp rows written across all
			// dependants, and messageSingle keeps the limit notice to one report per commit.
			int row = 0;
			int expRow = 0;
			bool messageSingle = false;
			for (int i = 0; i < ChildInfos.Count; i++) {
				// The same both-names rule as in Init decides which children are written.
				if (ChildInfos [i].firstName.Length != 0 && ChildInfos [i].lastName.Length != 0) {
					// The child column holds "first last", the same text used for list entries.
					LocalSetData ("Dependant", "child", row, ChildInfos [i].firstName + " " + ChildInfos [i].lastName);
					LocalSetData ("Dependant", "fname", row, ChildInfos [i].firstName);
					LocalSetData ("Dependant", "lname", row, ChildInfos [i].lastName);
					LocalSetData ("Dependant", "dob", row, ChildInfos [i].dob);
					LocalSetData ("Dependant", "inc", row, ChildInfos [i].netIncome);
					LocalSetData ("Dependant", "QC275", row, ChildInfos [i].qcNetIncome);
					LocalSetData ("Dependant", "IncNil", row, ChildInfos [i].incomeNil ? "Yes" : "No");
					LocalSetData ("Dependant", "Adp", row, ChildInfos [i].adoption);
                    LocalSetData ("Dependant", "Adp_p", row, ChildInfos [i].adoptionP);                   
					LocalSetData ("Dependant", "TuiTr_p", row, ChildInfos [i].tuitionTrsf_P);
					// Tuition claim flags are written in this return only, not through
					// LocalSetData; for linked returns the spouse row gets the opposite Yes/No
					// answer.
					taxEngine.SetData ("Dependant", "TuiTr_pCl", row, ChildInfos [i].tuitionTrsf_P_claim ? "Yes" : "No");
					if (taxEngine.IsLinkedReturns) {
						taxEngine.SetData (_spouceRetId, "Dependant", "TuiTr_pCl", row, ChildInfos [i].tuitionTrsf_P_claim ? "No" : "Yes");
					}
					LocalSetData ("Dependant", "TuiTr_p2", row, ChildInfos [i].tuitionTrsf_P2);
					LocalSetData ("Dependant", "TuiTr", row, ChildInfos [i].tuitionTrsf);
                    taxEngine.SetData ("Dependant", "TuiTrCl", row, ChildInfos [i].tuitionTrsf_claim ? "Yes" : "No");
					if (taxEngine.IsLinkedReturns) {
						taxEngine.SetData (_spouceRetId, "Dependant", "TuiTrCl", row, ChildInfos [i].tuitionTrsf_claim ? "No" : "Yes");
					}
					LocalSetData ("Dependant", "Fitn", row, ChildInfos [i].fitness);
					LocalSetData ("Dependant", "Art", row, ChildInfos [i].arts);
					LocalSetData ("Dependant", "med", row, ChildInfos [i].medicalExp_F);
					LocalSetData ("Dependant", "medP", row, ChildInfos [i].medicalExp_P);
					LocalSetData ("Dependant", "medA", row, ChildInfos [i].medicalExpA);
					LocalSetData ("Dependant", "medV", row, ChildInfos [i].medicalExpV);
					LocalSetData ("Dependant", "medM", row, ChildInfos [i].medicalExpM);
					LocalSetData ("Dependant", "medO", row, ChildInfos [i].medicalExpO);
					taxEngine.SetData ("Dependant", "MedClm", row, ChildInfos [i].med_claim ? "Yes" : "No");
					LocalSetData ("Dependant", "infirm", row, ChildInfos [i].infirm);
					LocalSetData ("Dependant", "sin_d", row, ChildInfos [i].sin);
					LocalSetData ("Dependant", "addr", row, ChildInfos [i].address);
					LocalSetData ("Dependant", "withTP", row, ChildInfos [i].withTP ? "Yes" : "No");
					LocalSetData ("Dependant", "infdesc", row, ChildInfos [i].infirmDesc);
					LocalSetData ("Dependant", "relat", row, ChildInfos [i].relation);
					// With a claimable transfer, this return gets claim Yes, the spouse row No,
					// and every transfer worksheet value is stored; otherwise claim is No here and
					// Yes on the spouse row, and the transfer values are zeroed with overrides
					// off.
					if (ChildInfos [i].transfer.canClaimIt) {
						taxEngine.SetData ("Dependant", "claim", row, "Yes");
						if (taxEngine.IsLinkedReturns) {
							taxEngine.SetData (_spouceRetId, "Dependant", "claim", row, "No");
						}
						taxEngine.SetData ("Dependant", "FWS_2", row, ChildInfos [i].transfer.fedLine2);
						taxEngine.SetData ("Dependant", "FWS_2Over", row, ChildInfos [i].transfer.fedLine2Over ? "Yes" : "No");
						taxEngine.SetData ("Dependant", "FWS_4", row, ChildInfos [i].transfer.fedLine4);
						taxEngine.SetData ("Dependant", "FWS_4Over", row, ChildInfos [i].transfer.fedLine4Over ? "Yes" : "No");
						taxEngine.SetData ("Dependant", "FWS_6", row, ChildInfos [i].transfer.fedLine6);
						taxEngine.SetData ("Dependant", "PWS_2", row, ChildInfos [i].transfer.provLine2);
						taxEngine.SetData ("Dependant", "PWS_2Over", row, ChildInfos [i].transfer.provLine2Over ? "Yes" : "No");
						taxEngine.SetData ("Dependant", "PWS_4", row, ChildInfos [i].transfer.provLine4);
						taxEngine.SetData ("Dependant", "PWS_4Over", row, ChildInfos [i].transfer.provLine4Over ? "Yes" : "No");
						taxEngine.SetData ("Dependant", "PWS_6", row, ChildInfos [i].transfer.provLine6);
					} else {
						taxEngine.SetData ("Dependant", "claim", row, "No");
						if (taxEngine.IsLinkedReturns) {
							taxEngine.SetData (_spouceRetId, "Dependant", "claim", row, "Yes");
						}
						taxEngine.SetData ("Dependant", "FWS_2", row, 0.0);
						taxEngine.SetData ("Dependant", "FWS_2Over", row, "No");
						taxEngine.SetData ("Dependant", "FWS_4", row, 0.0);
						taxEngine.SetData ("Dependant", "FWS_4Over", row, "No");
						taxEngine.SetData ("Dependant", "FWS_6", row, 0.0);
						taxEngine.SetData ("Dependant", "PWS_2", row, 0.0);
						taxEngine.SetData ("Dependant", "PWS_2Over", row, "No");
						taxEngine.SetData ("Dependant", "PWS_4", row, 0.0);
						taxEngine.SetData ("Dependant", "PWS_4Over", row, "No");
						taxEngine.SetData ("Dependant", "PWS_6", row, 0.0);
					}
					// row advances after the dependant is written; its expenses below use the same
					// child's names and dob.
					row++;
					for (int j = 0; j < ChildInfos [i].Expenses.Count; j++) {
						// Zero expenses are skipped. Only expRow 0 to 29, that is 30 rows across
						// all dependants, are written; later expenses are dropped and
						// CHILD_CARE_LIMITED is reported once.
						if (ChildInfos [i].Expenses [j].Exp != 0) {                        
							if (expRow <= 29) {
								LocalSetData ("DependExp", "fname", expRow, ChildInfos [i].firstName);
								LocalSetData ("DependExp", "lname", expRow, ChildInfos [i].lastName);
								LocalSetData ("DependExp", "exp", expRow, ChildInfos [i].Expenses [j].Exp);
								LocalSetData ("DependExp", "exp_qc", expRow, ChildInfos [i].Expenses [j].ExpQC);
								LocalSetData ("DependExp", "prov", expRow, ChildInfos [i].Expenses [j].Org);
								LocalSetData ("DependExp", "board", expRow, ChildInfos [i].Expenses [j].Board);
								LocalSetData ("DependExp", "dob", expRow, ChildInfos [i].dob);
                                expRow++;
							} else if (!messageSingle) {                            
								taxEngine.ReportError (TaxEngineSeverity.Notify, MSGID.CHILD_CARE_LIMITED);
								messageSingle = true;
							}
						}                        
					}                    
				}
			}
			// After the transaction, dependant name lists elsewhere are refreshed through
			// PickNameHandler and TaxApplication.
			taxEngine.CommitTransaction ();
			_spinner.StopAnimation (this);
			if (_modified) {
				ZenleRex.PickNameHandler.DependantsModified ();
			}
			ZenleRex.TaxEngine.TaxApplication.InitListOfdependants ();
		}
		/// <summary>
		/// Does nothing; edits remain in ChildInfos until the next Init replaces it.
		/// </summary>
		public void Cancel ()
		{
        }

		#endregion
		#region UIElement Action callback
		
		/// <summary>
		/// Stores the provincial tuition claim check box state on the current child.
		/// </summary>
		[Export ("ProvTuisTransferCheck:")]
		void ProvTuisTransferCheck (MonoMac.Foundation.NSObject sender)
		{
			int childId = CurrenChildId;
			if (childId == -1) {
				return;
			}
			ChildInfos [childId].tuitionTrsf_P_claim = _tuisProvClaim.State == NSCellStateValue.On;
		}
		
		/// <summary>
		/// Maps the radio group to infirm codes "0" healthy, "1" infirm and "2" disabled; with no
		/// radio on, the stored code is left unchanged.
		/// </summary>
		[Export ("HeathStatusCheck:")]
		void HeathStatusCheck (MonoMac.Foundation.NSObject sender)
		{
			int childId = CurrenChildId;
			if (childId == -1) {
				return;
			}
			if (_radioHealthy.State == NSCellStateValue.On) {
				ChildInfos [childId].infirm = "0";
			} else if (_radioInfirm.State == NSCellStateValue.On) {
				ChildInfos [childId].infirm = "1";
			} else if (_radioDisabled.State == NSCellStateValue.On) {
				ChildInfos [childId].infirm = "2";
			}
		}

		/// <summary>
		/// Stores the income-is-nil check box state on the current child; Commit writes it as
		/// IncNil.
		/// </summary>
		[Export("IncNilCheck:")]
		void IncNilCheck(MonoMac.Foundation.NSObject sender){
			int childId = CurrenChildId;
			if (childId == -1) {
				return;
			}
			ChildInfos [childId].incomeNil = _incomeIsNil.State == NSCellStateValue.On;
		}
		
		/// <summary>
		/// Stores the medical claim check box state; Commit writes it as MedClm Yes or No.
		/// </summary>
		[Export ("MedicalClmCheck:")]
		void MedicalClmCheck (MonoMac.Foundation.NSObject sender)
		{
			int childId = CurrenChildId;
			if (childId == -1) {
				return;
			}
			ChildInfos [childId].med_claim = _claimMedicalExp.State == NSCellStateValue.On;
		}
		
		/// <summary>
		/// The check box is the inverse of withTP: checked means not living with the taxpayer. The
		/// address field is enabled only while withTP is true.
		/// </summary>
		[Export ("NotLivingTPCheck:")]
		void NotLivingTPCheck (MonoMac.Foundation.NSObject sender)
		{
			int childId = CurrenChildId;
			if (childId == -1) {
				return;
			}
			ChildInfos [childId].withTP = _notLivingWithTP.State == NSCellStateValue.Off;
			if (ChildInfos [childId].withTP) {
				_address.Enabled = true;
			} else {
				_address.Enabled = false;
			}
		}
		
		/// <summary>
		/// Stores the federal tuition claim check box state on the current child.
		/// </summary>
		[Export ("FedTuisTransferCheck:")]
		void FedTuisTransferCheck (MonoMac.Foundation.NSObject sender)
		{
			int childId = CurrenChildId;
			if (childId == -1) {
				return;
			}
			ChildInfos [childId].tuitionTrsf_claim = _tuisFedClaim.State == NSCellStateValue.On;
		}

		/// <summary>
		/// Records the sheet parent, clears the selection to -1 and replaces ChildInfos with an
		/// empty collection. Called after Init it discards the loaded dependants, so it has to
		/// precede Init for loaded data to remain.
		/// </summary>
		public void SetParent (NSWindow topWin)
		{
			_topWindow = topWin;
			_needsToPromptDisability = false;            
			selectedIndex = -1;
			ChildInfos = new ChildInfoCollection ();
		}
		
		/// <summary>
		/// Applies a radio change only when the cell named by id is on, so an event from a cell
		/// that is off does nothing. Healthy (1) and infirm (2) store "0" or "1", disable the
		/// disability box and clear the transfer. Disabled (3) stores "2", enables the box and, if
		/// the transfer is already claimable, recomputes the amounts or turns the claim box on; if
		/// not, the claim box and transfer button are switched off and the transfer cleared.
		/// </summary>
		private void SetHealthStatus (int id)
		{
			int childId = CurrenChildId;
			if (childId == -1) {
				return;
			}
			if (_radioHealthy.State == NSCellStateValue.On && id == 1) {
				ChildInfos [childId].infirm = "0";
				WizardController.SetBoxEnable (_disabilityBox, false);
				_claimDisability.State = NSCellStateValue.Off;
				ClearDisabilityTransfer ();
			} else if (_radioInfirm.State == NSCellStateValue.On && id == 2) {
				ChildInfos [childId].infirm = "1";
				WizardController.SetBoxEnable (_disabilityBox, false);
				_claimDisability.State = NSCellStateValue.Off;
				ClearDisabilityTransfer ();
			} else if (_radioDisabled.State == NSCellStateValue.On && id == 3) {
				ChildInfos [childId].infirm = "2";
				WizardController.SetBoxEnable (_disabilityBox, true);
				if (ChildInfos [childId].transfer.canClaimIt) {
					if (_claimDisability.State == NSCellStateValue.On) {
						SetDisabilityTransfer ();
					} else {
						_claimDisability.State = NSCellStateValue.On;
					}
				} else {
					_claimDisability.State = NSCellStateValue.Off;
					_disabilityTransferBnt.Enabled = false;
					ClearDisabilityTransfer ();
				}
			}
		}
		
		/// <summary>
		/// Day pop-up changes go through SetDob like the year and month.
		/// </summary>
		[Export ("DOBDay:")]
		void DOBDay (MonoMac.Foundation.NSObject sender)
		{
			SetDob ();
		}
		
		[Export ("DOBMonth:")]
		void DOBMonth (MonoMac.Foundation.NSObject sender)
		{
			SetDob ();
		}
		
		/// <summary>
		/// Stores the selected relation title, or an empty string when nothing is selected;
		/// NameListSelection restores the selection from this text.
		/// </summary>
		[Export ("Relationship:")]
		void Relationship (MonoMac.Foundation.NSObject sender)
		{
			int childId = CurrenChildId;
			if (childId == -1) {
				return;
			}
			if (_relatioship.IndexOfSelectedItem != -1) {
				ChildInfos [childId].relation = _relatioship.SelectedItem.Title;
			} else {
				ChildInfos [childId].relation = string.Empty;
			}
		}

		#endregion 
		/// <summary>
		/// Writes one table cell in this return and, for linked returns, the same row and column in
		/// the spouse return; col is the row index.
		/// </summary>
		private void LocalSetData (string tableName, string colName, int col, object val)
		{
			taxEngine.SetData (tableName, colName, col, val);
			if (taxEngine.IsLinkedReturns) {
				taxEngine.SetData (_spouceRetId, tableName, colName, col, val);
			}
		}
		
		/// <summary>
		/// Single-value form of the same mirrored write, used for the UserT778 counts.
		/// </summary>
		private void LocalSetData (string tableName, string colName, object val)
		{
			taxEngine.SetData (tableName, colName, val);
			if (taxEngine.IsLinkedReturns) {
				taxEngine.SetData (_spouceRetId, tableName, colName, val);
			}
		}
    #region UIElements binding with callback
		/// <summary>
		/// Outlets connected from the nib; ReleaseDesignerOutlets disposes each of them.
		/// </summary>
		[Outlet]
		MonoMac.AppKit.NSButton _addBnt { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _address { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _adoptionExp { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _artsAmount { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSButton _childCareExpBnt { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTableView _childCareNameList { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSButton _claimDisability { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSButton _claimMedicalExp { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSArrayController _depArrayControler { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _depFirstName { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _depLastName { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSPanel _depNamePanel { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSBox _disabilityBox { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSButton _disabilityTransferBnt { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSPanel _disabilityTrsfPanel { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSPopUpButton _dobDay { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSPopUpButton _dobMonth { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _dobYear { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSButton _expAddBnt { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _expAddBoard { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _expAddExp { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _expAddOrg { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSPanel _expAddPanel { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSArrayController _expArrayControler { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSButton _expModifyBnt { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSPanel _expPanel { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSButton _expRemoveBnt { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTableView _expTableView { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _fedDisabilityTrsf { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _fedMedExp { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _fitnessAmount { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSButton _incomeIsNil { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSBox _infoBox { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSWindow _mainDependantWindow { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _medAttend { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _medAttendFed { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _medAttendProv { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSButton _medicalExp { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSWindow _medicalExpWindow { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _medMov { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _medMovFed { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _medMovProv { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _medOth { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _medOthFed { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _medOthProv { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _medTotFed { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _medTotProv { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _medVan { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _medVanFed { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _medVanProv { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _netIncome { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSButton _notLivingWithTP { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _provDisabilityTrsf { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _provMedExp { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSButtonCell _radioDisabled { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSButtonCell _radioHealthy { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSButtonCell _radioInfirm { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSPopUpButton _relatioship { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSButton _removeBnt { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _sin1 { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _sin2 { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _sin3 { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSProgressIndicator _spinner { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _totalExp { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSButton _trsfFedCheckLine2 { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSButton _trsfFedCheckLine4 { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _trsfFedLine1 { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _trsfFedLine2 { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _trsfFedLine3 { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _trsfFedLine4 { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _trsfFedLine5 { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _trsfFedLine6 { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _trsfFedLine7 { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _trsfFedLine8 { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSButton _trsfProvCheckLine2 { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSButton _trsfProvCheckLine4 { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _trsfProvLine1 { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _trsfProvLine2 { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _trsfProvLine3 { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _trsfProvLine4 { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _trsfProvLine5 { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _trsfProvLine6 { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _trsfProvLine7 { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _trsfProvLine8 { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTabViewItem _trsfProvTabView { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTabView _trsfTab { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSButton _tuisFedClaim { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _tuisFedTrs { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSButton _tuisProvClaim { get; set; }
		
		[Outlet]
		MonoMac.AppKit.NSTextField _tuisProvTrs { get; set; }
		
		
		/// <summary>
		/// Disposes each connected outlet and sets it to null; the null checks skip outlets that
		/// were never connected or were already released.
		/// </summary>
		void ReleaseDesignerOutlets ()
		{
			if (_addBnt != null) {
				_addBnt.Dispose ();
				_addBnt = null;
			}
			
			if (_address != null) {
				_address.Dispose ();
				_address = null;
			}
			
			if (_adoptionExp != null) {
				_adoptionExp.Dispose ();
				_adoptionExp = null;
			}
			
			if (_artsAmount != null) {
				_artsAmount.Dispose ();
				_artsAmount = null;
			}
			
			if (_childCareExpBnt != null) {
				_childCareExpBnt.Dispose ();
				_childCareExpBnt = null;
			}
			
			if (_childCareNameList != null) {
				_childCareNameList.Dispose ();
				_childCareNameList = null;
			}
			
			if (_claimDisability != null) {
				_claimDisability.Dispose ();
				_claimDisability = null;
			}
			
			if (_claimMedicalExp != null) {
				_claimMedicalExp.Dispose ();
				_claimMedicalExp = null;
			}
			
			if (_depArrayControler != null) {
				_depArrayControler.Dispose ();
				_depArrayControler = null;
			}
			
			if (_depFirstName != null) {
				_depFirstName.Dispose ();
				_depFirstName = null;
			}
			
			if (_depLastName != null) {
				_depLastName.Dispose ();
				_depLastName = null;
			}
			
			if (_depNamePanel != null) {
				_depNamePanel.Dispose ();
				_depNamePanel = null;
			}
			
			if (_disabilityBox != null) {
				_disabilityBox.Dispose ();
				_disabilityBox = null;
			}
			
			if (_disabilityTransferBnt != null) {
				_disabilityTransferBnt.Dispose ();
				_disabilityTransferBnt = null;
			}
			
			if (_disabilityTrsfPanel != null) {
				_disabilityTrsfPanel.Dispose ();
				_disabilityTrsfPanel = null;
			}
			
			if (_dobDay != null) {
				_dobDay.Dispose ();
				_dobDay = null;
			}
			
			if (_dobMonth != null) {
				_dobMonth.Dispose ();
				_dobMonth = null;
			}
			
			if (_dobYear != null) {
				_dobYear.Dispose ();
				_dobYear = null;
			}
			
			if (_expAddBnt != null) {
				_expAddBnt.Dispose ();
				_expAddBnt = null;
			}
			
			if (_expAddBoard != null) {
				_expAddBoard.Dispose ();
				_expAddBoard = null;
			}
			
			if (_expAddExp != null) {
				_expAddExp.Dispose ();
				_expAddExp = null;
			}
			
			if (_expAddOrg != null) {
				_expAddOrg.Dispose ();
				_expAddOrg = null;
			}
			
			if (_expAddPanel != null) {
				_expAddPanel.Dispose ();
				_expAddPanel = null;
			}
			
			if (_expArrayControler != null) {
				_expArrayControler.Dispose ();
				_expArrayControler = null;
			}
			
			if (_expModifyBnt != null) {
				_expModifyBnt.Dispose ();
				_expModifyBnt = null;
			}
			
			if (_expPanel != null) {
				_expPanel.Dispose ();
				_expPanel = null;
			}
			
			if (_expRemoveBnt != null) {
				_expRemoveBnt.Dispose ();
				_expRemoveBnt = null;
			}
			
			if (_expTableView != null) {
				_expTableView.Dispose ();
				_expTableView = null;
			}
			
			if (_fedDisabilityTrsf != null) {
				_fedDisabilityTrsf.Dispose ();
				_fedDisabilityTrsf = null;
			}
			
			if (_fedMedExp != null) {
				_fedMedExp.Dispose ();
				_fedMedExp = null;
			}
			
			if (_fitnessAmount != null) {
				_fitnessAmount.Dispose ();
				_fitnessAmount = null;
			}
			
			if (_incomeIsNil != null) {
				_incomeIsNil.Dispose ();
				_incomeIsNil = null;
			}
			
			if (_infoBox != null) {
				_infoBox.Dispose ();
				_infoBox = null;
			}
			
			if (_mainDependantWindow != null) {
				_mainDependantWindow.Dispose ();
				_mainDependantWindow = null;
			}
			
			if (_medAttend != null) {
				_medAttend.Dispose ();
				_medAttend = null;
			}
			
			if (_medAttendFed != null) {
				_medAttendFed.Dispose ();
				_medAttendFed = null;
			}
			
			if (_medAttendProv != null) {
				_medAttendProv.Dispose ();
				_medAttendProv = null;
			}
			
			if (_medicalExp != null) {
				_medicalExp.Dispose ();
				_medicalExp = null;
			}
			
			if (_medicalExpWindow != null) {
				_medicalExpWindow.Dispose ();
				_medicalExpWindow = null;
			}
			
			if (_medMov != null) {
				_medMov.Dispose ();
				_medMov = null;
			}
			
			if (_medMovFed != null) {
				_medMovFed.Dispose ();
				_medMovFed = null;
			}
			
			if (_medMovProv != null) {
				_medMovProv.Dispose ();
				_medMovProv = null;
			}
			
			if (_medOth != null) {
				_medOth.Dispose ();
				_medOth = null;
			}
			
			if (_medOthFed != null) {
				_medOthFed.Dispose ();
				_medOthFed = null;
			}
			
			if (_medOthProv != null) {
				_medOthProv.Dispose ();
				_medOthProv = null;
			}
			
			if (_medTotFed != null) {
				_medTotFed.Dispose ();
				_medTotFed = null;
			}
			
			if (_medTotProv != null) {
				_medTotProv.Dispose ();
				_medTotProv = null;
			}
			
			if (_medVan != null) {
				_medVan.Dispose ();
				_medVan = null;
			}
			
			if (_medVanFed != null) {
				_medVanFed.Dispose ();
				_medVanFed = null;
			}
			
			if (_medVanProv != null) {
				_medVanProv.Dispose ();
				_medVanProv = null;
			}
			
			if (_netIncome != null) {
				_netIncome.Dispose ();
				_netIncome = null;
			}
			
			if (_notLivingWithTP != null) {
				_notLivingWithTP.Dispose ();
				_notLivingWithTP = null;
			}
			
			if (_provDisabilityTrsf != null) {
				_provDisabilityTrsf.Dispose ();
				_provDisabilityTrsf = null;
			}
			
			if (_provMedExp != null) {
				_provMedExp.Dispose ();
				_provMedExp = null;
			}
			
			if (_radioDisabled != null) {
				_radioDisabled.Dispose ();
				_radioDisabled = null;
			}
			
			if (_radioHealthy != null) {
				_radioHealthy.Dispose ();
				_radioHealthy = null;
			}
			
			if (_radioInfirm != null) {
				_radioInfirm.Dispose ();
				_radioInfirm = null;
			}
			
			if (_relatioship != null) {
				_relatioship.Dispose ();
				_relatioship = null;
			}
			
			if (_removeBnt != null) {
				_removeBnt.Dispose ();
				_removeBnt = null;
			}
			
			if (_sin1 != null) {
				_sin1.Dispose ();
				_sin1 = null;
			}
			
			if (_sin2 != null) {
				_sin2.Dispose ();
				_sin2 = null;
			}
			
			if (_sin3 != null) {
				_sin3.Dispose ();
				_sin3 = null;
			}
			
			if (_totalExp != null) {
				_totalExp.Dispose ();
				_totalExp = null;
			}
			
			if (_trsfFedCheckLine2 != null) {
				_trsfFedCheckLine2.Dispose ();
				_trsfFedCheckLine2 = null;
			}
			
			if (_trsfFedCheckLine4 != null) {
				_trsfFedCheckLine4.Dispose ();
				_trsfFedCheckLine4 = null;
			}
			
			if (_trsfFedLine1 != null) {
				_trsfFedLine1.Dispose ();
				_trsfFedLine1 = null;
			}
			
			if (_trsfFedLine2 != null) {
				_trsfFedLine2.Dispose ();
				_trsfFedLine2 = null;
			}
			
			if (_trsfFedLine3 != null) {
				_trsfFedLine3.Dispose ();
				_trsfFedLine3 = null;
			}
			
			if (_trsfFedLine4 != null) {
				_trsfFedLine4.Dispose ();
				_trsfFedLine4 = null;
			}
			
			if (_trsfFedLine5 != null) {
				_trsfFedLine5.Dispose ();
				_trsfFedLine5 = null;
			}
			
			if (_trsfFedLine6 != null) {
				_trsfFedLine6.Dispose ();
				_trsfFedLine6 = null;
			}
			
			if (_trsfFedLine7 != null) {
				_trsfFedLine7.Dispose ();
				_trsfFedLine7 = null;
			}
			
			if (_trsfFedLine8 != null) {
				_trsfFedLine8.Dispose ();
				_trsfFedLine8 = null;
			}
			
			if (_trsfProvCheckLine2 != null) {
				_trsfProvCheckLine2.Dispose ();
				_trsfProvCheckLine2 = null;
			}
			
			if (_trsfProvCheckLine4 != null) {
				_trsfProvCheckLine4.Dispose ();
				_trsfProvCheckLine4 = null;
			}
			
			if (_trsfProvLine1 != null) {
				_trsfProvLine1.Dispose ();
				_trsfProvLine1 = null;
			}
			
			if (_trsfProvLine2 != null) {
				_trsfProvLine2.Dispose ();
				_trsfProvLine2 = null;
			}
			
			if (_trsfProvLine3 != null) {
				_trsfProvLine3.Dispose ();
				_trsfProvLine3 = null;
			}
			
			if (_trsfProvLine4 != null) {
				_trsfProvLine4.Dispose ();
				_trsfProvLine4 = null;
			}
			
			if (_trsfProvLine5 != null) {
				_trsfProvLine5.Dispose ();
				_trsfProvLine5 = null;
			}
			
			if (_trsfProvLine6 != null) {
				_trsfProvLine6.Dispose ();
				_trsfProvLine6 = null;
			}
			
			if (_trsfProvLine7 != null) {
				_trsfProvLine7.Dispose ();
				_trsfProvLine7 = null;
			}
			
			if (_trsfProvLine8 != null) {
				_trsfProvLine8.Dispose ();
				_trsfProvLine8 = null;
			}
			
			if (_trsfProvTabView != null) {
				_trsfProvTabView.Dispose ();
				_trsfProvTabView = null;
			}
			
			if (_trsfTab != null) {
				_trsfTab.Dispose ();
				_trsfTab = null;
			}
			
			if (_tuisFedClaim != null) {
				_tuisFedClaim.Dispose ();
				_tuisFedClaim = null;
			}
			
			if (_tuisFedTrs != null) {
				_tuisFedTrs.Dispose ();
				_tuisFedTrs = null;
			}
			
			if (_tuisProvClaim != null) {
				_tuisProvClaim.Dispose ();
				_tuisProvClaim = null;
			}
			
			if (_tuisProvTrs != null) {
				_tuisProvTrs.Dispose ();
				_tuisProvTrs = null;
			}
			
			if (_spinner != null) {
				_spinner.Dispose ();
				_spinner = null;
			}
		}
		#endregion


		#region Disabilty Transfer       
		[Export ("DisabilityTrsfPressed:")]
		void DisabilityTrsfPressed (MonoMac.Foundation.NSObject sender)
		{

			int childId = CurrenChildId;
			if (childId == -1) {
				return;
			}
			DependTrsfer depTrsf = ChildInfos [childId].transfer;
			_lessTh18 = false;
			if (_dobYear.StringValue.Length == 4) {
				int year = Convert.ToInt32 (_dobYear.StringValue);
				if (TaxEngineManager.TAX_YEAR - year < 18)
					_lessTh18 = true;
				if (!depTrsf.fedLine4Over) {
					depTrsf.fedLine4 = taxEngine.GetValue ("UserFederalTax", "Line300");
				}
				if (!depTrsf.provLine4Over) {
					depTrsf.provLine4 = taxEngine.GetValue ("P428", "Line9");
				}
				if (_lessTh18) {
					if (!depTrsf.fedLine2Over) {
						depTrsf.fedLine2 = taxEngine.GetValue ("UserFedWorkSheet", "Line316_1");                                       
					}
					if (!depTrsf.provLine2Over) {
						depTrsf.provLine2 = taxEngine.GetValue ("PWS", "Line5844_1");
					}
				} else {
					depTrsf.fedLine2 = 0;
					depTrsf.provLine2 = 0;
				}
			}
			// _transfer is set before InitDependDisabTrsf, whose refresh methods read and write
			// it.
			_transfer = depTrsf;
			InitDependDisabTrsf ();
			_needsToPromptDisability = false;
			_trsfFedLine2.Editable = _lessTh18;
			_trsfProvLine2.Editable = _lessTh18;
			// BeginSheet attaches the panel; RunModalForWindow blocks this call until DisTrsfOK or
			// DisTrsfCancel calls StopModal.
			NSApplication.SharedApplication.BeginSheet (_disabilityTrsfPanel, _topWindow);
			NSApplication.SharedApplication.RunModalForWindow (_topWindow);
		}

		/// <summary>
		/// Closes the sheet without copying results to the main form; typed amounts were already
		/// stored in _transfer by the refresh methods as they changed.
		/// </summary>
		[Export ("DisTrsfCancel:")]
		void DisTrsfCancel (MonoMac.Foundation.NSObject sender)
		{
			NSApplication.SharedApplication.StopModal ();
			NSApplication.SharedApplication.EndSheet (_disabilityTrsfPanel);
			_disabilityTrsfPanel.OrderOut (sender);
		}
		
		[Export ("DisTrsfOK:")]
		void DisTrsfOK (MonoMac.Foundation.NSObject sender)
		{
			_fedDisabilityTrsf.StringValue = string.Format ("{0:#.##}", this.FederalTransfer);
			_provDisabilityTrsf.StringValue = string.Format ("{0:#.##}", this.ProvincialTransfer);
			NSApplication.SharedApplication.StopModal ();
			NSApplication.SharedApplication.EndSheet (_disabilityTrsfPanel);
			_disabilityTrsfPanel.OrderOut (sender);
		}

		/// <summary>
		/// Each override check box makes its amount editable and records the override flag, which
		/// DisabilityTrsfPressed reads to keep typed values instead of reloading them from the
		/// engine.
		/// </summary>
		[Export ("TrsfFedCheckLine2:")]
		void TrsfFedCheckLine2 (MonoMac.Foundation.NSObject sender)
		{
			_trsfFedLine2.Editable = _trsfFedCheckLine2.State == NSCellStateValue.On;
			_transfer.fedLine2Over = _trsfFedLine2.Editable;

		}
		
		[Export ("TrsfFedCheckLine4:")]
		void TrsfFedCheckLine4 (MonoMac.Foundation.NSObject sender)
		{
			_trsfFedLine4.Editable = _trsfFedCheckLine4.State == NSCellStateValue.On;
			_transfer.fedLine4Over = _trsfFedLine4.Editable;
		}
		
		[Export ("TrsfProvCheckLine2:")]
		void TrsfProvCheckLine2 (MonoMac.Foundation.NSObject sender)
		{
			_trsfProvLine2.Editable = _trsfProvCheckLine2.State == NSCellStateValue.On;
			_transfer.provLine2Over = _trsfProvLine2.Editable;
		}
		
		[Export ("TrsfProvCheckLine4:")]
		void TrsfProvCheckLine4 (MonoMac.Foundation.NSObject sender)
		{
			_trsfProvLine4.Editable = _trsfProvCheckLine4.State == NSCellStateValue.On;
			_transfer.provLine4Over = _trsfProvLine4.Editable;
		}
		
		private void InitDependDisabTrsf ()
		{
			this._trsfFedLine1.StringValue = string.Format("{0:#.##}", this.taxEngine.GetValue("UserFedWorkSheet", "Line318_1"));
			this._trsfFedLine2.StringValue = string.Format("{0:#.##}", this._transfer.fedLine2);
			this._trsfFedLine3.StringValue = "0.0";
			this._trsfFedLine4.StringValue = string.Format("{0:#.##}", this._transfer.fedLine4);
			this._trsfFedLine5.StringValue = "0.0";
			this._trsfFedLine6.StringValue = string.Format("{0:#.##}", this._transfer.fedLine6);
			this._trsfFedLine7.StringValue = "0.0";
			if (this.taxEngine.ProvSymbol.Equals("YT"))
			{
				this._trsfTab.Remove(this._trsfProvTabView);
			}
			this._trsfProvLine1.StringValue = string.Format("{0:#.##}", this.taxEngine.GetValue("PWS", "Line5848_1"));
			this._trsfProvLine2.StringValue = string.Format("{0:#.##}", this._transfer.provLine2);
			this._trsfProvLine3.StringValue = "0.0";
			this._trsfProvLine4.StringValue = string.Format("{0:#.##}", this._transfer.provLine4);
			this._trsfProvLine5.StringValue = "0.0";
			this._trsfProvLine6.StringValue = string.Format("{0:#.##}", this._transfer.provLine6);
			this._trsfProvLine7.StringValue = "0.0";
			this._trsfFedLine6.Changed += (sender, e) => this.refreshFedTrf();
			this._trsfFedLine4.Changed += (sender, e) => this.refreshFedTrf();
			this._trsfFedLine2.Changed += (sender, e) => this.refreshFedTrf();
			this._trsfProvLine4.Changed += (sender, e) => this.refreshProvTrf();
			this._trsfProvLine2.Changed += (sender, e) => this.refreshProvTrf();
			this._trsfProvCheckLine2.State = (this._transfer.provLine2Over ? NSCellStateValue.On : NSCellStateValue.Off);
			this._trsfProvCheckLine4.State = (this._transfer.provLine4Over ? NSCellStateValue.On : NSCellStateValue.Off);
			this._trsfFedCheckLine2.State = (this._transfer.fedLine2Over ? NSCellStateValue.On : NSCellStateValue.Off);
			this._trsfFedCheckLine4.State = (this._transfer.fedLine4Over ? NSCellStateValue.On : NSCellStateValue.Off);
			this.refreshFedTrf();
			this.refreshProvTrf();
		}
		
		public double FederalTransfer {
			get {
				if (_trsfFedLine7.StringValue.Length != 0) {
					return AdditionInfo.ConvertToDouble (_trsfFedLine8.StringValue);
				}
				return 0;
			}
		}

		public double ProvincialTransfer {
			get {
				if (taxEngine.ProvSymbol.Equals ("YT")) {
					return FederalTransfer;
				}
				if (_trsfProvLine7.StringValue.Length != 0) {
					return AdditionInfo.ConvertToDouble (_trsfProvLine8.StringValue);
				}
				return 0;
			}
		}
		
		private void refreshFedTrf ()
		{
			double trsf = 0.0;
			double line1 = 0.0;
			double line3 = 0.0;
			double line5 = 0.0;
			if (this._trsfFedLine1.StringValue.Length != 0)
			{
				line1 = AdditionInfo.ConvertToDouble(this._trsfFedLine1.StringValue);
			}
			if (this._trsfFedLine2.StringValue.Length != 0)
			{
				this._transfer.fedLine2 = AdditionInfo.ConvertToDouble(this._trsfFedLine2.StringValue);
			}
			else
			{
				this._transfer.fedLine2 = 0.0;
			}
			line3 = line1 + this._transfer.fedLine2;
			this._trsfFedLine3.StringValue = string.Format("{0:#.##}", line3);
			if (this._trsfFedLine4.StringValue.Length != 0)
			{
				this._transfer.fedLine4 = AdditionInfo.ConvertToDouble(this._trsfFedLine4.StringValue);
			}
			else
			{
				this._transfer.fedLine4 = 0.0;
			}
			line5 = line3 + this._transfer.fedLine4;
			this._trsfFedLine5.StringValue = string.Format("{0:#.##}", line5);
			if (this._trsfFedLine6.StringValue.Length != 0)
			{
				this._transfer.provLine6 = this._transfer.fedLine6 = AdditionInfo.ConvertToDouble(this._trsfFedLine6.StringValue);
			}
			else
			{
				this._transfer.provLine6 = this._transfer.fedLine6 = 0.0;
			}
			trsf = line5 - this._transfer.fedLine6;
			if (trsf < 0.0)
			{
				trsf = 0.0;
			}
			this._trsfFedLine7.StringValue = string.Format("{0:#.##}", trsf);
			if (trsf > line3)
			{
				this._trsfFedLine8.StringValue = string.Format("{0:#.##}", line3);
			}
			else
			{
				this._trsfFedLine8.StringValue = string.Format("{0:#.##}", trsf);
			}
			this.refreshProvTrf();
		}
		
		private void refreshProvTrf ()
		{
			double trsf = 0.0;
			double line1 = 0.0;
			double line3 = 0.0;
			double line5 = 0.0;
			if (this._trsfProvLine1.StringValue.Length != 0)
			{
				line1 = AdditionInfo.ConvertToDouble(this._trsfProvLine1.StringValue);
			}
			if (this._trsfProvLine2.StringValue.Length != 0)
			{
				this._transfer.provLine2 = AdditionInfo.ConvertToDouble(this._trsfProvLine2.StringValue);
			}
			else
			{
				this._transfer.provLine2 = 0.0;
			}
			line3 = line1 + this._transfer.provLine2;
			this._trsfProvLine3.StringValue = string.Format("{0:#.##}", line3);
			if (this._trsfProvLine4.StringValue.Length != 0)
			{
				this._transfer.provLine4 = AdditionInfo.ConvertToDouble(this._trsfProvLine4.StringValue);
			}
			else
			{
				this._transfer.provLine4 = 0.0;
			}
			line5 = line3 + this._transfer.provLine4;
			this._trsfProvLine5.StringValue = string.Format("{0:#.##}", line5);
			this._trsfProvLine6.StringValue = string.Format("{0:#.##}", this._transfer.provLine6);
			trsf = line5 - this._transfer.provLine6;
			if (trsf < 0.0)
			{
				trsf = 0.0;
			}
			this._trsfProvLine7.StringValue = string.Format("{0:#.##}", trsf);
			if (trsf > line3)
			{
				this._trsfProvLine8.StringValue = string.Format("{0:#.##}", line3);
			}
			else
			{
				this._trsfProvLine8.StringValue = string.Format("{0:#.##}", trsf);
			}
		}
		
		/// <summary>
		/// Empties both transfer amounts on the main form and marks the current child's transfer as
		/// not claimable, so Commit writes claim No and zero transfer values for it.
		/// </summary>
		private void ClearDisabilityTransfer ()
		{
			_fedDisabilityTrsf.StringValue = string.Empty;
			_provDisabilityTrsf.StringValue = string.Empty;
			_needsToPromptDisability = true;
			if (CurrenChildId != -1) {
				ChildInfos [CurrenChildId].transfer.canClaimIt = false;
			}
		}
		
		private void SetDisabilityTransfer ()
		{
			double fTrsf = 0;
			double pTrsf = 0;
			double line1 = 0;
			double line3 = 0;
			double line5 = 0;
			if (CurrenChildId == -1) {
				_fedDisabilityTrsf.StringValue = string.Empty;
				_provDisabilityTrsf.StringValue = string.Empty;
				return;
			}
			DependTrsfer childTrsf = ChildInfos [CurrenChildId].transfer;
			if (!childTrsf.canClaimIt) {
				_fedDisabilityTrsf.StringValue = string.Empty;
				_provDisabilityTrsf.StringValue = string.Empty;       
				_claimDisability.State = NSCellStateValue.Off;
				return;
			}
			_claimDisability.State = NSCellStateValue.On;
			line1 = taxEngine.GetValue ("UserFedWorkSheet", "Line318_1");
			line3 = line1 + childTrsf.fedLine2;
			line5 = line3 + childTrsf.fedLine4;
			fTrsf = line5 - childTrsf.fedLine6;
			if (fTrsf < 0) {
				fTrsf = 0;
			}
			// Result capped at line3: line1 1000, line2 500, line4 200 and line6 0 give line5
			// 1700, capped to 1500.
			if (fTrsf > line3) {
				fTrsf = line3;
			}            
			_fedDisabilityTrsf.StringValue = string.Format ("{0:#.##}", fTrsf);
			if (taxEngine.ProvSymbol.Equals ("YT")) {
				_provDisabilityTrsf.StringValue = _fedDisabilityTrsf.StringValue;
			} else {
				line1 = taxEngine.GetValue ("PWS", "Line5848_1");
				line3 = line1 + childTrsf.provLine2;
				line5 = line3 + childTrsf.provLine4;
				pTrsf = line5 - childTrsf.provLine6;
				if (pTrsf < 0) {
					pTrsf = 0;
				}
				if (pTrsf > line3) {
					pTrsf = line3;
				}            
				_provDisabilityTrsf.StringValue = string.Format ("{0:#.##}", pTrsf);
			}
			childTrsf.canClaimIt = true;
		}
		#endregion
		#region Medical Expenses
        
		/// <summary>
		/// Closes the medical sheet without storing the edited amounts.
		/// </summary>
		[Export ("MedCancel:")]
		void MedCancel (MonoMac.Foundation.NSObject sender)
		{
			NSApplication.SharedApplication.StopModal ();
			NSApplication.SharedApplication.EndSheet (_medicalExpWindow);
			_medicalExpWindow.OrderOut (sender);
		}

		/// <summary>
		/// Opens the medical expense sheet. IsOntario is refreshed from ResDec31 before the fields
		/// are filled, so ValueChanged applies the matching provincial caps. Stored amounts are
		/// shown with "{0:#.##}", so a zero shows as an empty field.
		/// </summary>
		[Export("MedicalExp:")]
		void MedicalExp(MonoMac.Foundation.NSObject origin){
			string province = taxEngine.GetData ("UserInfo", "ResDec31").ToString ();
			IsOntario = province.Equals ("Ontario");
			int childId = CurrenChildId;
			if (childId == -1) {
				return;
			}
			_medAttend.StringValue = string.Format ("{0:#.##}", ChildInfos [childId].medicalExpA);
			_medVan.StringValue = string.Format ("{0:#.##}", ChildInfos [childId].medicalExpV);
			_medMov.StringValue = string.Format ("{0:#.##}", ChildInfos [childId].medicalExpM);
			_medOth.StringValue = string.Format ("{0:#.##}", ChildInfos [childId].medicalExpO);
			_medAttend.Changed += (sender, e) => {
				ValueChanged(_medAttend);
			};
			_medVan.Changed += (sender, e) => {
				ValueChanged(_medVan);
			};
			_medMov.Changed += (sender, e) => {
				ValueChanged(_medMov);
			};
			_medOth.Changed += (sender, e) => {
				ValueChanged(_medOth);
			};
			// The modal run lasts until MedOK or MedCancel calls StopModal.
			MonoMac.AppKit.NSApplication.SharedApplication.BeginSheet (_medicalExpWindow, _topWindow);
			MonoMac.AppKit.NSApplication.SharedApplication.RunModalForWindow(_topWindow);
		}

		/// <summary>
		/// Stores the four category amounts and the capped totals, then shows the totals on the
		/// main form. The totals are read from the total fields, so they reflect the last
		/// ValueChanged run.
		/// </summary>
		[Export("MedOK:")]
		void MedOK(MonoMac.Foundation.NSObject sender){
			int childId = CurrenChildId;
			if (childId == -1) {
				return;
			}
			ChildInfos [childId].medicalExpA = AdditionInfo.ConvertToDouble (_medAttend.StringValue);
			ChildInfos [childId].medicalExpV = AdditionInfo.ConvertToDouble (_medVan.StringValue);
			ChildInfos [childId].medicalExpM = AdditionInfo.ConvertToDouble (_medMov.StringValue);
			ChildInfos [childId].medicalExpO = AdditionInfo.ConvertToDouble (_medOth.StringValue);
			ChildInfos [childId].medicalExp_F = AdditionInfo.ConvertToDouble (_medTotFed.StringValue);
			ChildInfos [childId].medicalExp_P = AdditionInfo.ConvertToDouble (_medTotProv.StringValue);
			_fedMedExp.StringValue = string.Format ("{0:#.##}", ChildInfos [childId].medicalExp_F);
			_provMedExp.StringValue = string.Format ("{0:#.##}", ChildInfos [childId].medicalExp_P);
			NSApplication.SharedApplication.StopModal ();
			NSApplication.SharedApplication.EndSheet (_medicalExpWindow);
			_medicalExpWindow.OrderOut (sender);
		}

		/// <summary>
		/// Recomputes capped federal and provincial amounts for all four categories whenever one
		/// field changes. Commas are stripped from the edited field; if it then fails
		/// Double.TryParse, an emptied field included, it is reset to "0.0" and the totals are left
		/// as they were. Attendant, van and moving amounts are capped at their TaxGlobalContants
		/// federal limits; for Ontario the provincial figure uses the separate ON limit, otherwise
		/// it equals the federal one. Any exception is swallowed, leaving fields as far as they
		/// got.
		/// </summary>
		private void ValueChanged(NSTextField txt){
			double temp = 0;
			double TotalFed = 0;
			double TotalProv = 0;
			double att = 0;
			double att2 = 0;
			try {
				txt.StringValue = txt.StringValue.Replace(",", string.Empty);
				double value;
				if (!Double.TryParse(txt.StringValue, out value)) {
					txt.StringValue = "0.0";
					return;	
				} 
				if (_medAttend.StringValue.Length != 0) {
					att = AdditionInfo.ConvertToDouble (_medAttend.StringValue);
					double tt = att > TaxGlobalContants.MedicalExpAtt ? TaxGlobalContants.MedicalExpAtt : att;
					att2 = tt;
					temp = tt;
					if (IsOntario) {
						att2 = att > TaxGlobalContants.MedicalExpONAtt ? TaxGlobalContants.MedicalExpONAtt : att;
					}
					TotalProv += att2;
					TotalFed += temp;
					_medAttendFed.StringValue = string.Format ("{0:#.##}", temp);
					// Whole numbers get ".0" appended, so 100 shows as "100.0"; zero formats to an
					// empty string with "#.##" and becomes ".0".
					if (_medAttendFed.StringValue.IndexOf (".") == -1) {
						_medAttendFed.StringValue += ".0";
					}
					_medAttendProv.StringValue = string.Format ("{0:#.##}", att2);
					if (_medAttendProv.StringValue.IndexOf (".") == -1) {
						_medAttendProv.StringValue += ".0";
					}
				}
				if (_medVan.StringValue.Length != 0) {
					att = AdditionInfo.ConvertToDouble (_medVan.StringValue);
					double tt = att > TaxGlobalContants.MedicalExpVan ? TaxGlobalContants.MedicalExpVan : att;
					att2 = tt;
					temp = tt;
					if (IsOntario) {
						att2 = att > TaxGlobalContants.MedicalExpONVan ? TaxGlobalContants.MedicalExpONVan : att;
					}
					TotalProv += att2;
					TotalFed += temp;
					_medVanFed.StringValue = string.Format ("{0:#.##}", temp);
					if (_medVanFed.StringValue.IndexOf (".") == -1) {
						_medVanFed.StringValue += ".0";
					}
					_medVanProv.StringValue = string.Format ("{0:#.##}", att2);
					if (_medVanProv.StringValue.IndexOf (".") == -1) {
						_medVanProv.StringValue += ".0";
					}
				}
				if (_medMov.StringValue.Length != 0) {
					att = AdditionInfo.ConvertToDouble (_medMov.StringValue);
					double tt = att > TaxGlobalContants.MedicalExpMov ? TaxGlobalContants.MedicalExpMov : att;
					att2 = tt;
					temp = tt;
					if (IsOntario) {
						att2 = att > TaxGlobalContants.MedicalExpONMov ? TaxGlobalContants.MedicalExpONMov : att;
					}
					TotalProv += att2;
					TotalFed += temp;
					_medMovFed.StringValue = string.Format ("{0:#.##}", temp);
					if (_medMovFed.StringValue.IndexOf (".") == -1) {
						_medMovFed.StringValue += ".0";
					}
					_medMovProv.StringValue = string.Format ("{0:#.##}", att2);
					if (_medMovProv.StringValue.IndexOf (".") == -1) {
						_medMovProv.StringValue += ".0";
					}
				}
				// Other expenses skip the caps: the field text is copied as typed to both columns
				// and its value added to both totals.
				if (_medOth.StringValue.Length != 0) {
					temp = AdditionInfo.ConvertToDouble (_medOth.StringValue);
					TotalFed += temp;
					TotalProv += temp;
					_medOthFed.StringValue = _medOth.StringValue;
					_medOthProv.StringValue = _medOth.StringValue;
				}
				_medTotFed.StringValue = string.Format ("{0:#.##}", TotalFed); 
				if (_medTotFed.StringValue.IndexOf (".") == -1) {
					_medTotFed.StringValue += ".0";
				}
				_medTotProv.StringValue = string.Format ("{0:#.##}", TotalProv);
				if (_medTotProv.StringValue.IndexOf (".") == -1) {
					_medTotProv.StringValue += ".0";
				}
			} catch (Exception) {
			}
        }

		#endregion
		
		#region Selection of Dependant
		/// <summary>
		/// Opens the name sheet with cleared fields; DepOKBnt or DepCancelBnt ends the modal run.
		/// </summary>
		[Export("AddBnt:")]
		void AddBnt(MonoMac.Foundation.NSObject sender){
			_depLastName.StringValue = _depFirstName.StringValue = string.Empty;
			NSApplication.SharedApplication.BeginSheet (_depNamePanel, _topWindow);
			NSApplication.SharedApplication.RunModalForWindow(_topWindow);
		}

		[Export("DepCancelBnt:")]
		void DepCancelBnt(MonoMac.Foundation.NSObject sender){
			NSApplication.SharedApplication.StopModal ();
			NSApplication.SharedApplication.EndSheet (_depNamePanel);
            _depNamePanel.OrderOut (sender);
		}

		
		/// <summary>
		/// Adds a dependant only when both names are non-empty. The ChildInfo is appended before
		/// AddNewDep so CurrenChildId can resolve the new list entry during the reload that
		/// AddNewDep triggers. A name equal to an existing one resolves to the earlier ChildInfo.
		/// </summary>
		[Export("DepOKBnt:")]
		void DepOKBnt(MonoMac.Foundation.NSObject sender){
			if (_depFirstName.StringValue.Length != 0 && _depLastName.StringValue.Length != 0) {
				ChildInfos.Add (new ChildInfo (_depFirstName.StringValue, _depLastName.StringValue));
				AddNewDep (_depFirstName.StringValue, _depLastName.StringValue);
			}
			NSApplication.SharedApplication.StopModal ();
			NSApplication.SharedApplication.EndSheet (_depNamePanel);
            _depNamePanel.OrderOut (sender);

        }

		/// <summary>
		/// CurrenChildId is read before the list entry is removed, since it resolves through the
		/// selected list row. After removal NameListSelection(null) reloads the form for whatever
		/// is selected next.
		/// </summary>
		[Export("RemoveBnt:")]
		void RemoveBnt(MonoMac.Foundation.NSObject sender){
			if (_depArrayControler.SelectionIndex == -1) {
				return;
			}
			int chialId = CurrenChildId;
			if (chialId != -1) {
				ChildInfos.RemoveAt(chialId);
			}
			_depArrayControler.RemoveAt (_depArrayControler.SelectionIndex);
			NameListSelection (null);
        }

		/// <summary>
		/// Resolves the selected list row to a ChildInfos index by comparing its Name text with
		/// each "firstName lastName". Example: selectedIndex 1 whose Name is "X Y" returns the
		/// first i with names "X" and "Y". Returns -1 for no selection, an index past the list end,
		/// or no match; duplicate names resolve to the first.
		/// </summary>
		private int CurrenChildId {
			get {
				if (selectedIndex == -1 || selectedIndex >= _depArrayControler.ArrangedObjects ().Length) {
					return -1;
				}
				NSDictionary dict = _depArrayControler.ArrangedObjects () [selectedIndex] as NSDictionary;
				string name = (NSString)dict ["Name"].ToString ();
				for (int i = 0; i < ChildInfos.Count; i++) {
					if (name.Equals (ChildInfos [i].firstName + " " + ChildInfos [i].lastName)) {
						return i;
					}
				}
				return -1;
			}
		}

		/// <summary>
		/// Loads the selected child into every form control. The reload runs when the selection
		/// index changed or when sender is null, which is how Init, AddNewDep and RemoveBnt force
		/// it. Zero amounts show as empty fields, a dob is used only when eight characters long and
		/// a sin only when nine.
		/// </summary>
		[Export("NameListSelection:")]
		void NameListSelection(MonoMac.Foundation.NSObject sender){
			if (_depArrayControler.SelectionIndex == -1) {
				return;
			}
			_needsToPromptDisability = false;
			// Transfer amounts are cleared first; SetDisabilityTransfer at the end refills them
			// for the child shown.
			_fedDisabilityTrsf.StringValue = string.Empty;
			_provDisabilityTrsf.StringValue = string.Empty;
			if (selectedIndex != _depArrayControler.SelectionIndex || sender == null) {
				selectedIndex = _depArrayControler.SelectionIndex;
				int childId = CurrenChildId;
				if (childId == -1) {
					return;
				}
				_adoptionExp.StringValue = ChildInfos [childId].adoption != 0 ? string.Format ("{0:#.##}", ChildInfos [childId].adoption) : string.Empty;
				_fitnessAmount.StringValue = ChildInfos [childId].fitness != 0 ? string.Format ("{0:#.##}", ChildInfos [childId].fitness) : string.Empty;
				_artsAmount.StringValue = ChildInfos [childId].arts != 0 ? string.Format ("{0:#.##}", ChildInfos [childId].arts) : string.Empty;
				_tuisFedTrs.StringValue = ChildInfos [childId].tuitionTrsf != 0 ? string.Format ("{0:#.##}", ChildInfos [childId].tuitionTrsf) : string.Empty;
				_tuisProvTrs.StringValue = ChildInfos [childId].tuitionTrsf_P != 0 ? string.Format ("{0:#.##}", ChildInfos [childId].tuitionTrsf_P) : string.Empty;
				if (ChildInfos [childId].dob.Length == 8) {
					int tempMonth = Convert.ToInt32 (ChildInfos [childId].dob.Substring (4, 2)) - 1;
					int tempDay = Convert.ToInt32 (ChildInfos [childId].dob.Substring (6, 2)) - 1;	
					_dobYear.StringValue = ChildInfos [childId].dob.Substring (0, 4);
					_dobMonth.SelectItem (tempMonth);
					_dobDay.SelectItem (tempDay);
				} else {
					_dobYear.StringValue = string.Empty;
					_dobMonth.SelectItem (-1);
					_dobDay.SelectItem (-1);
				}
				if (ChildInfos [childId].sin.Length == 9) {
					string sin = ChildInfos [childId].sin;
					_sin1.StringValue = sin.Substring (0, 3);
					_sin2.StringValue = sin.Substring (3, 3);
					_sin3.StringValue = sin.Substring (6, 3);
				} else {
					_sin1.StringValue = string.Empty;
					_sin2.StringValue = string.Empty;
					_sin3.StringValue = string.Empty;
				}
				if (ChildInfos [childId].netIncome != 0) {
					_netIncome.StringValue = string.Format ("{0:#.##}", ChildInfos [childId].netIncome);
				} else {
					_netIncome.StringValue = string.Empty;
				}
				if (ChildInfos [childId].medicalExp_F != 0) {
					_fedMedExp.StringValue = string.Format ("{0:#.##}", ChildInfos [childId].medicalExp_F);
				} else {
					_fedMedExp.StringValue = string.Empty;
				}
				if (ChildInfos [childId].medicalExp_P != 0) {
					_provMedExp.StringValue = string.Format ("{0:#.##}", ChildInfos [childId].medicalExp_P);
				} else {
					_provMedExp.StringValue = string.Empty;
				}
				_claimMedicalExp.State = ChildInfos [childId].med_claim ? NSCellStateValue.On : NSCellStateValue.Off;
				// All radios and the claim box are reset, then set from infirm: "0" healthy, "1"
				// infirm, "2" disabled with the claim box on and the disability box enabled; any
				// other code shows as healthy.
				_radioDisabled.State = NSCellStateValue.Off;
				_radioHealthy.State = NSCellStateValue.Off;
				_radioInfirm.State = NSCellStateValue.Off;
				_claimDisability.State = NSCellStateValue.Off;
				WizardController.SetBoxEnable (_disabilityBox, false);
				if (ChildInfos [childId].infirm.Equals ("0")) {
					_radioHealthy.State = NSCellStateValue.On;
				} else if (ChildInfos [childId].infirm.Equals ("1")) {
					_radioInfirm.State = NSCellStateValue.On;
				} else if (ChildInfos [childId].infirm.Equals ("2")) {
					WizardController.SetBoxEnable (_disabilityBox, true);
					_radioDisabled.State = NSCellStateValue.On;
					_claimDisability.State = NSCellStateValue.On;
				} else {
					_radioHealthy.State = NSCellStateValue.On;
				}
				if (_radioDisabled.State == NSCellStateValue.Off) {
					_claimDisability.State = NSCellStateValue.Off;
				}
				if (ChildInfos [childId].relation.Length != 0) {
					_relatioship.SelectItem (_relatioship.IndexOfItem (ChildInfos [childId].relation));
				} else {
					_relatioship.SelectItem (-1);
				}
				// The not-living check box is the inverse of withTP, and the address field is
				// editable only while withTP is true.
				_notLivingWithTP.State = ChildInfos [childId].withTP ? NSCellStateValue.Off : NSCellStateValue.On;
				_address.StringValue = ChildInfos [childId].address;
				_address.Enabled = ChildInfos [childId].withTP;
				_tuisProvClaim.State = ChildInfos [childId].tuitionTrsf_P_claim ? NSCellStateValue.On : NSCellStateValue.Off;
				_tuisFedClaim.State = ChildInfos [childId].tuitionTrsf_claim ? NSCellStateValue.On : NSCellStateValue.Off;
				_incomeIsNil.State = ChildInfos [childId].incomeNil ? NSCellStateValue.On : NSCellStateValue.Off;
				// SetDisabilityTransfer turns the claim box off again when the child's transfer is
				// not claimable; ComputeExpenses refreshes the child care total.
				SetDisabilityTransfer ();
				ComputeExpenses ();
			}
		}
		
		/// <summary>
		/// Appends a list entry whose Name is "first last", the text CurrenChildId matches against
		/// ChildInfos; both names must be non-empty. It enables the remove button and info box and
		/// forces a form reload with NameListSelection(null).
		/// </summary>
		private void AddNewDep (string fName, string lName)
		{
			if (fName.Length > 0 && lName.Length > 0) {
				NSMutableDictionary dict;
				List<NSString> objs = new List<NSString>{ new NSString (fName + " " + lName) };
				List<NSString> keys = new List<NSString>{ (NSString)"Name" };
				dict = NSMutableDictionary.FromObjectsAndKeys (objs.ToArray (), keys.ToArray ());
				_depArrayControler.AddObject (dict);
				_removeBnt.Enabled = true;
				if (_depArrayControler.ArrangedObjects ().Length != 0) {
					WizardController.SetBoxEnable (_infoBox, true);
				}
				NameListSelection (null);
			}
		}
		#endregion
		#region Child Care Expense
		/// <summary>
		/// Opens the child care expense sheet for the current child, keeping it in _childInfo so
		/// the nested add, modify and remove handlers work on that child.
		/// </summary>
		[Export("ChildCareExp:")]
		void ChildCareExp (MonoMac.Foundation.NSObject sender){
			int childId = CurrenChildId;
			if (childId == -1) {
				return;
			}             
			_childInfo = ChildInfos [childId];
			UpdateExpenseList ();            
			NSApplication.SharedApplication.BeginSheet (_expPanel, _topWindow);
			NSApplication.SharedApplication.RunModalForWindow(_topWindow);
		}

		/// <summary>
		/// Rebuilds the expense table from _childInfo.Expenses, one Exp/Org/Board dictionary per
		/// expense in list order, so table row i matches Expenses[i]. Zero amounts and zero boards
		/// show as empty text. Remove and Modify stay disabled when there are no expenses.
		/// </summary>
		private void UpdateExpenseList ()
		{
			((NSMutableArray)_expArrayControler.Content).RemoveAllObjects ();
			string[] strings = new string[3]{ string.Empty, string.Empty, string.Empty };
			int count = _childInfo.Expenses.Count;
			_expRemoveBnt.Enabled = false;
			_expModifyBnt.Enabled = false;
			for (int i = 0; i < count; i++) {
				strings [0] = _childInfo.Expenses [i].Exp != 0 ? string.Format ("{0:#.##}", _childInfo.Expenses [i].Exp) : string.Empty;
				strings [1] = _childInfo.Expenses [i].Org;
				strings [2] = _childInfo.Expenses [i].Board != 0 ? Convert.ToString (_childInfo.Expenses [i].Board) : string.Empty;
				NSMutableDictionary dict;
				List<NSString> objs = new List<NSString>{ (NSString)strings [0], (NSString)strings [1], (NSString)strings [2] };
				List<NSString> keys = new List<NSString>{ (NSString)"Exp", (NSString)"Org", (NSString)"Board" };
				dict = NSMutableDictionary.FromObjectsAndKeys (objs.ToArray (), keys.ToArray ());
				_expArrayControler.AddObject (dict);
				_expRemoveBnt.Enabled = true;
				_expModifyBnt.Enabled = true;
                
			}
		}

		/// <summary>
		/// Remove and Modify are enabled only while an expense row is selected.
		/// </summary>
		[Export("ExpTabSelection:")]
		void ExpTabSelection (MonoMac.Foundation.NSObject sender){
			if (_expArrayControler.SelectionIndex == -1) {
				_expRemoveBnt.Enabled = false;
				_expModifyBnt.Enabled = false;
			} else {
				_expRemoveBnt.Enabled = true;
				_expModifyBnt.Enabled = true;
			}
		}
		/// <summary>
		/// Opens the add sheet over the expense panel with empty fields; _modifyIndex is -1 here,
		/// so ExpAddOK appends a new expense.
		/// </summary>
		[Export("ExpAdd:")]
		void ExpAdd (MonoMac.Foundation.NSObject sender){
			_expAddExp.StringValue = _expAddOrg.StringValue = _expAddBoard.StringValue = string.Empty;
			NSApplication.SharedApplication.BeginSheet (_expAddPanel, _expPanel);
			NSApplication.SharedApplication.RunModalForWindow(_expPanel);
		}
		/// <summary>
		/// Removes the selected row from Expenses and from the table at the same index, relying on
		/// table rows staying in Expenses order.
		/// </summary>
		[Export("ExpRemove:")]
		void ExpRemove (MonoMac.Foundation.NSObject sender){
			if (_expArrayControler.SelectionIndex == -1) {
				return;
			}
			_childInfo.Expenses.RemoveAt (_expArrayControler.SelectionIndex);
			_expArrayControler.RemoveAt (_expArrayControler.SelectionIndex);
			if (_expArrayControler.SelectionIndex == -1) {
				_expRemoveBnt.Enabled = false;
				_expModifyBnt.Enabled = false;
			}
		}
		/// <summary>
		/// Records the row being edited and copies its displayed Exp, Org and Board text into the
		/// add sheet, so ExpAddOK updates that row instead of appending.
		/// </summary>
		[Export("ExpModify:")]
		void ExpModify (MonoMac.Foundation.NSObject sender){
			_expAddExp.StringValue = _expAddOrg.StringValue = _expAddBoard.StringValue = string.Empty;
			_modifyIndex = _expArrayControler.SelectionIndex;
			if (_modifyIndex == -1) {
				return;
			}
			NSDictionary dict = _expArrayControler.ArrangedObjects () [_modifyIndex] as NSDictionary;
			_expAddExp.StringValue = (NSString)dict ["Exp"].ToString ();
			_expAddOrg.StringValue = (NSString)dict ["Org"].ToString ();
			_expAddBoard.StringValue = (NSString)dict ["Board"].ToString ();
           
			NSApplication.SharedApplication.BeginSheet (_expAddPanel, _expPanel);
			NSApplication.SharedApplication.RunModalForWindow(_expPanel);
		}

		/// <summary>
		/// Sums every expense amount of the current child into the total field, so 250 and 100.5
		/// show as 350.5; with no expenses the sum 0 formats to an empty string.
		/// </summary>
		private void ComputeExpenses ()
		{
			int childId = CurrenChildId;
			if (childId == -1) {
				return;
			}
			double temp = 0;
			int count = ChildInfos [childId].Expenses.Count;
			for (int i = 0; i < count; i++) {
				temp += ChildInfos [childId].Expenses [i].Exp;
			}
			_totalExp.StringValue = string.Format ("{0:#.##}", temp);
		}

		/// <summary>
		/// The total is recomputed before closing so the main form reflects additions and removals
		/// made in the sheet.
		/// </summary>
		[Export("ExpClose:")]
		void ExpClose (MonoMac.Foundation.NSObject sender){
			ComputeExpenses ();
			NSApplication.SharedApplication.StopModal ();
			NSApplication.SharedApplication.EndSheet (_expPanel);
			_expPanel.OrderOut (sender);
		}
		/// <summary>
		/// Accepts an amount only when it parses as a double above 0; the board must be empty,
		/// which stores 0, or parse as an int. In modify mode the selected row and its expense are
		/// updated in place; otherwise a new ChildCareExp is appended with ExpQC 0. Example: amount
		/// "250.5" with an empty board appends 250.5 with board 0. Invalid input closes the sheet
		/// with no change, and _modifyIndex is reset to -1 either way.
		/// </summary>
		[Export("ExpAddOK:")]
		void ExpAddOK (MonoMac.Foundation.NSObject sender){
			double value = 0;
			int board = 0;
			if (_modifyIndex != -1 && _expAddExp.StringValue.Length > 0 && double.TryParse (_expAddExp.StringValue, out value) && value > 0) {
				if (_expAddBoard.StringValue.Length == 0 || int.TryParse (_expAddBoard.StringValue, out board)) {
					NSDictionary dict = _expArrayControler.ArrangedObjects () [_modifyIndex] as NSDictionary;
					dict ["Exp"] = (NSString)_expAddExp.StringValue;
					dict ["Org"] = (NSString)_expAddOrg.StringValue;
					dict ["Board"] = (NSString)_expAddBoard.StringValue;
					_childInfo.Expenses [_modifyIndex].Org = _expAddOrg.StringValue;
					_childInfo.Expenses [_modifyIndex].Exp = value;
					_childInfo.Expenses [_modifyIndex].Board = board;
					_expRemoveBnt.Enabled = true;
					_expModifyBnt.Enabled = true;
				}
			} else {
				// Also reached in modify mode with an invalid amount; the same amount test fails
				// again there, so nothing is added.
				if (_expAddExp.StringValue.Length > 0 && double.TryParse (_expAddExp.StringValue, out value) && value > 0) {
					if (_expAddBoard.StringValue.Length == 0 || int.TryParse (_expAddBoard.StringValue, out board)) {
						NSMutableDictionary dict;
						List<NSString> objs = new List<NSString>{ (NSString)_expAddExp.StringValue, (NSString)_expAddOrg.StringValue, (NSString)_expAddBoard.StringValue };
						List<NSString> keys = new List<NSString>{ (NSString)"Exp", (NSString)"Org", (NSString)"Board" };
						dict = NSMutableDictionary.FromObjectsAndKeys (objs.ToArray (), keys.ToArray ());
						_expArrayControler.AddObject (dict);
						_childInfo.Expenses.Add (new ChildCareExp (_expAddOrg.StringValue, board, value, 0));
						_expRemoveBnt.Enabled = true;
						_expModifyBnt.Enabled = true;
                    
					}
				}
			}
			_modifyIndex = -1;
			NSApplication.SharedApplication.StopModal ();
			NSApplication.SharedApplication.EndSheet (_expAddPanel);
			_expAddPanel.OrderOut (sender);
        }
        
		/// <summary>
		/// Closes the add sheet without changes and leaves modify mode.
		/// </summary>
		[Export("ExpCancel:")]
		void ExpCancel (MonoMac.Foundation.NSObject sender){
			_modifyIndex = -1;
			NSApplication.SharedApplication.StopModal ();
			NSApplication.SharedApplication.EndSheet (_expAddPanel);
			_expAddPanel.OrderOut (sender);
        }

		#endregion
	}
}
