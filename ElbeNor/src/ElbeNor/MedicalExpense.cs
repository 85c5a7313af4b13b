using System;
using System.Data;
using System.Text;


using  ZenleRex;
using ZenleRex.TaxEngine;

using MonoMac.Foundation;
using MonoMac.AppKit;


namespace ElbeNor
{
	[Register("MedicalExpense")]
	public class MedicalExpense : NSViewController, DataInfoInterface
	{
		#region Constructors

		/// <summary>
		/// Used by the MonoMac runtime when it wraps a native controller instance that already
		/// exists.
		/// </summary>
		public MedicalExpense (IntPtr handle) : base (handle)
		{
		}

		/// <summary>
		/// Loads the view from the nib named MedicalExpense; a null bundle means the main bundle.
		/// </summary>
		public MedicalExpense ()
			: base ("MedicalExpense", null)
		{
		}

		#endregion

		#region Data Members

		/// <summary>
		/// Set once in AwakeFromNib from the ResDec31 value. Recalc reads it to choose the Ontario
		/// provincial caps and to decide whether the provincial transfer fields copy the federal
		/// ones.
		/// </summary>
		private bool IsOntario;
		/// <summary>
		/// Owner window for the Other medical expenses dialog and for Commit's error box, whose
		/// title is read from it. SetParent has to run before either of those paths.
		/// </summary>
		private NSWindow _parent;

		#endregion

		#region Estimate Driven Properties

		/// <summary>
		/// Read from TaxApplication.CurrentEngineManager on every access, so each call talks to
		/// whichever engine is current at that moment.
		/// </summary>
		private TaxEngineManager taxEngine
		{
			get { return TaxApplication.CurrentEngineManager; }
		}
		
		#endregion
		
		#region View Lifecycle
		
		public void SetParent(NSWindow parent)
		{
			_parent = parent;
		}

		/// <summary>
		/// Edits stay in the text fields until Commit, so nothing in the engine needs rolling back
		/// here.
		/// </summary>
		public void Cancel ()
		{
		}

		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();

			// The region is compared as the exact string Ontario; any other value, including an
			// empty one, leaves IsOntario false.
			string taxRegion = taxEngine.GetData("UserInfo", "ResDec31").ToString();
			IsOntario = taxRegion.Equals("Ontario");

			// Outside Ontario and Quebec, both provincial transfer fields are locked, because
			// Recalc later overwrites them with the federal values. They are tinted with
			// _attCareFed's background so they look like the computed columns.
			if ( (!IsOntario) &&
				(!taxEngine.ProvSymbol.Equals("QC")))
			{
				_trsfToSpProv.Editable = false;
				_trsfToSpProv.BackgroundColor = _attCareFed.BackgroundColor;

				_trsfFromSpProv.Editable = false;
				_trsfFromSpProv.BackgroundColor = _attCareFed.BackgroundColor;

				// With linked returns, the transfer from the spouse is locked on the federal side
				// as well.
				if(taxEngine.IsLinkedReturns)
				{
					_trsfFromSpFed.Editable = false;
					_trsfFromSpFed.BackgroundColor = _attCareFed.BackgroundColor;
				}
			} 
			else if(taxEngine.IsLinkedReturns)
			{
				_trsfFromSpFed.Editable = false;
				_trsfFromSpFed.BackgroundColor = _attCareFed.BackgroundColor;
				
				_trsfFromSpProv.Editable = false;
				_trsfFromSpProv.BackgroundColor = _attCareFed.BackgroundColor;
			}

			// Runs after IsOntario is set, because the first Recalc inside Init depends on it.
			Init();
		}
		
		#endregion
		
		#region Calculation

		/// <summary>
		/// Rebuilds every subtotal and both totals from the current field contents on each call.
		/// txt is the field that triggered the call and is the only one whose text gets validated;
		/// null skips validation.
		/// </summary>
		private void Recalc(NSTextField txt)
		{
			double fedAmount = 0;
			double provAmount = 0;
			double tempAmount = 0;
			
			double remtAttCareMax = 0;
			double remtAttCareProvMax = 0;
			
			try 
			{
				remtAttCareMax = 0;
				remtAttCareProvMax = 0;
				
				if (txt != null && txt.StringValue.Length != 0)
				{
					double AmntTemp = 0;
					// If the triggering field does not parse as a double, it is blanked. For
					// example, 12a becomes empty, and the rest of the pass then treats that row as
					// empty.
					if (!double.TryParse(txt.StringValue, out AmntTemp))
					{
						txt.StringValue = string.Empty;
					}
				}
				
				if (this._attCare1.StringValue.Length != 0)
				{
					tempAmount = AdditionInfo.ConvertToDouble (this._attCare1.StringValue);
					// Federal cap: the smaller of the entry and MedicalExpAtt. An entry above the
					// cap yields the cap, and an entry below it passes through unchanged.
					double maxAmount = tempAmount > TaxGlobalContants.MedicalExpAtt ? TaxGlobalContants.MedicalExpAtt : tempAmount;
					
					remtAttCareMax = maxAmount;
					
					// Temporary must follow, used to set provAmount for the Province.
					remtAttCareProvMax = maxAmount;
					
					// Checking the first row's box removes the cap, so the full entry counts on
					// both the federal and provincial sides.
					if (this._checkON1.State == NSCellStateValue.On)
					{
						remtAttCareMax = remtAttCareProvMax = tempAmount;
					}
					
					// For Ontario residents with the box unchecked, the provincial side uses the
					// separate MedicalExpONAtt cap, independent of the federal cap.
					if(IsOntario)
					{
						if (this._checkON1.State == NSCellStateValue.Off)
						{
							remtAttCareProvMax = tempAmount > TaxGlobalContants.MedicalExpONAtt ? TaxGlobalContants.MedicalExpONAtt : tempAmount;
						}
						else
						{
							remtAttCareProvMax = tempAmount;
						}
					}
					
					provAmount += remtAttCareProvMax;
					fedAmount += remtAttCareMax;
				} 
				
				
				// The second row follows the same rules in its own locals. Its results are added
				// to the running subtotals, so the attendant row shows the sum of both entries.
				if (this._attCare2.StringValue.Length != 0)
				{
					tempAmount = AdditionInfo.ConvertToDouble (this._attCare2.StringValue);
					
					double remAttCare2 = tempAmount > TaxGlobalContants.MedicalExpAtt ? TaxGlobalContants.MedicalExpAtt : tempAmount;
					
					if (this._checkON2.State == NSCellStateValue.On)
					{
						remAttCare2 = tempAmount;
					}
					
					double provAmount2 = remAttCare2;
					
					if(IsOntario)
					{
						if (this._checkON2.State == NSCellStateValue.Off)
						{
							provAmount2 = tempAmount > TaxGlobalContants.MedicalExpONAtt ? TaxGlobalContants.MedicalExpONAtt : tempAmount;
						}
						else
						{
							provAmount2 = tempAmount;
						}
					}
					
					remtAttCareMax += remAttCare2;
					remtAttCareProvMax += provAmount2;
					provAmount += provAmount2;
					fedAmount += remAttCare2;
				}

				// Attendant subtotals are shown here, before the shared variables are reset for
				// the van group.
				this._attCareFed.StringValue = AdditionInfo.AmountToString(remtAttCareMax);
				this._attCareProv.StringValue = AdditionInfo.AmountToString(remtAttCareProvMax);
				
				// Without this reset, the van subtotal would also include the attendant amounts.
				remtAttCareMax = 0;
				remtAttCareProvMax = 0;
				// Van costs use the MedicalExpVan cap and have no checkbox override. For Ontario
				// residents, the provincial side uses MedicalExpONVan instead.
				if (this._vanCost1.StringValue.Length != 0)
				{
					tempAmount = AdditionInfo.ConvertToDouble (this._vanCost1.StringValue);
					double maxAmount = tempAmount > TaxGlobalContants.MedicalExpVan ? TaxGlobalContants.MedicalExpVan : tempAmount;
					remtAttCareProvMax = maxAmount;
					remtAttCareMax = maxAmount;
					
					if(IsOntario)
					{
						remtAttCareProvMax = tempAmount > TaxGlobalContants.MedicalExpONVan ? TaxGlobalContants.MedicalExpONVan : tempAmount;
					}
					
					provAmount += remtAttCareProvMax;
					fedAmount += remtAttCareMax;
				}

				if (this._vanCost2.StringValue.Length != 0)
				{
					tempAmount = AdditionInfo.ConvertToDouble (this._vanCost2.StringValue);
					
					double remAttVanCost2 = tempAmount > TaxGlobalContants.MedicalExpVan ? TaxGlobalContants.MedicalExpVan : tempAmount;
					
					double provAmount2 = remAttVanCost2;
					
					if(IsOntario)
					{
						provAmount2 = tempAmount > TaxGlobalContants.MedicalExpONVan ? TaxGlobalContants.MedicalExpONVan : tempAmount;
					}
					
					remtAttCareMax += remAttVanCost2;
					remtAttCareProvMax += provAmount2;
					provAmount += provAmount2;
					fedAmount += remAttVanCost2;
				}

				this._vanCostFed.StringValue = AdditionInfo.AmountToString(remtAttCareMax);
				this._vanCostProv.StringValue = AdditionInfo.AmountToString(remtAttCareProvMax);
				
				// The moving group repeats the van pattern with the MedicalExpMov and
				// MedicalExpONMov caps.
				remtAttCareMax = 0;
				remtAttCareProvMax = 0;
				if (this._moving1.StringValue.Length != 0)
				{
					tempAmount = AdditionInfo.ConvertToDouble (this._moving1.StringValue);
					double maxAmount = tempAmount > TaxGlobalContants.MedicalExpMov ? TaxGlobalContants.MedicalExpMov : tempAmount;
					remtAttCareProvMax = maxAmount;
					remtAttCareMax = maxAmount;
					
					if(IsOntario)
					{
						remtAttCareProvMax = tempAmount > TaxGlobalContants.MedicalExpONMov ? TaxGlobalContants.MedicalExpONMov : tempAmount;
					}
					
					provAmount += remtAttCareProvMax;
					fedAmount += remtAttCareMax;
				}

				if (this._moving2.StringValue.Length != 0)
				{
					tempAmount = AdditionInfo.ConvertToDouble (this._moving2.StringValue);
					
					double remAttMov2 = tempAmount > TaxGlobalContants.MedicalExpMov ? TaxGlobalContants.MedicalExpMov : tempAmount;
					
					double provAmount2 = remAttMov2;
					
					if(IsOntario)
					{
						provAmount2 = tempAmount > TaxGlobalContants.MedicalExpONMov ? TaxGlobalContants.MedicalExpONMov : tempAmount;
					}
					
					remtAttCareMax += remAttMov2;
					remtAttCareProvMax += provAmount2;
					provAmount += provAmount2;
					fedAmount += remAttMov2;
				}

				this._movingFed.StringValue = AdditionInfo.AmountToString(remtAttCareMax);
				this._movingProv.StringValue = AdditionInfo.AmountToString(remtAttCareProvMax);
				
				if (this._otherExp.StringValue.Length != 0)
				{
					// Other expenses are not capped and count in full on both sides.
					tempAmount = AdditionInfo.ConvertToDouble (this._otherExp.StringValue);
					fedAmount += tempAmount;
					provAmount += tempAmount;
					this._otherExpFed.StringValue = this._otherExpProv.StringValue = AdditionInfo.AmountToString(tempAmount);
				}

				fedAmount += (double)taxEngine.GetMultiValue("T4", "Line85");
				bool IsQuebec = taxEngine.ProvSymbol.Equals("QC");
				provAmount += (double)taxEngine.GetMultiValue("T4", "Line85");
				
				// Outside Ontario and Quebec, the provincial transfers copy the federal ones,
				// which is why AwakeFromNib locks these fields.
				if((!(IsOntario || taxEngine.ProvSymbol.Equals("QC"))))
				{
					this._trsfToSpProv.StringValue = this._trsfToSpFed.StringValue;
					
					this._trsfFromSpProv.StringValue = this._trsfFromSpFed.StringValue;
				}
				
				// Transfers from the spouse increase the totals before the transfer to the spouse
				// is taken off.
				fedAmount += AdditionInfo.ConvertToDouble(this._trsfFromSpFed.StringValue);
				provAmount += AdditionInfo.ConvertToDouble(this._trsfFromSpProv.StringValue);
				
				// A transfer to the spouse cannot exceed the current federal total. With a total
				// of 3000 and an entry of 5000, the field is rewritten to 3000 and the total
				// becomes 0.
				if (this._trsfToSpFed.StringValue.Length != 0)
				{
					tempAmount = AdditionInfo.ConvertToDouble (this._trsfToSpFed.StringValue);
					
					if (tempAmount > fedAmount)
					{
						this._trsfToSpFed.StringValue = AdditionInfo.AmountToString(fedAmount);
						tempAmount = fedAmount;
					}	
					
					fedAmount -= tempAmount;
					
					if (fedAmount < 0)
					{
						fedAmount = 0;
					}
				}
				
				// The same limit applies on the provincial side, using the provincial total.
				if (this._trsfToSpProv.StringValue.Length != 0)
				{
					tempAmount = AdditionInfo.ConvertToDouble (this._trsfToSpProv.StringValue);
					
					if (tempAmount > provAmount)
					{
						this._trsfToSpProv.StringValue = AdditionInfo.AmountToString(provAmount);
						tempAmount = provAmount;
					}
					
					provAmount -= tempAmount;
					
					if (provAmount < 0)
					{
						provAmount = 0;
					}
				}

				this._totalFed.StringValue = AdditionInfo.AmountToString(fedAmount);
				this._totalProv.StringValue = AdditionInfo.AmountToString(provAmount);
			}
			catch(Exception Ex)
			{
			}
		}
		
		/// <summary>
		/// Sums Line85 over the T4 rows where Line10 is null or maps to a province symbol other
		/// than QC, skipping rows whose Line85 is null. A row that throws is skipped, and a null
		/// table gives 0.
		/// </summary>
		private double T4Line85
		{
			get
			{
				double amount = 0;
				if (taxEngine.DataCache.T4 != null)
				{
					for(int i=0; i < taxEngine.DataCache.T4.Rows.Count; i++)
					{
						try
						{
							if ((taxEngine.DataCache.T4.Rows[i].IsNull(taxEngine.DataCache.T4.Columns["Line10"]) ||
							    !taxEngine.ProvicialSymbol(taxEngine.DataCache.T4.Rows[i]["Line10"].ToString()).Equals("QC"))
								&& !taxEngine.DataCache.T4.Rows[i].IsNull(taxEngine.DataCache.T4.Columns["Line85"]))
							{
								amount += Convert.ToDouble(taxEngine.DataCache.T4.Rows[i]["Line85"]);
							}
						}
						catch(Exception ex)
						{
						}
					}
				}
				

				return amount;
			}
		}
		
		#endregion
		
		#region Commit

		/// <summary>
		/// Writes every entry to row 0 of UserFederalTax. Both the success path and the catch call
		/// ResumeProcessing, so processing is resumed on either path.
		/// </summary>
		public void Commit()
		{
			double amount = 0;

			try
			{
				taxEngine.SuspendProcessing(true);
					
				amount = AdditionInfo.ConvertToDouble(this._attCare1.StringValue);
				taxEngine.SetData("UserFederalTax", "Line330_A", 0, amount);

				amount = AdditionInfo.ConvertToDouble(this._vanCost1.StringValue);
				taxEngine.SetData("UserFederalTax", "Line330_V", 0, amount);
				
				amount = AdditionInfo.ConvertToDouble(this._moving1.StringValue);
				taxEngine.SetData("UserFederalTax", "Line330_M", 0, amount);

				amount = AdditionInfo.ConvertToDouble(this._attCare2.StringValue);
				taxEngine.SetData("UserFederalTax", "Line330_A2", 0, amount);

				amount = AdditionInfo.ConvertToDouble(this._vanCost2.StringValue);
				taxEngine.SetData("UserFederalTax", "Line330_V2", 0, amount);
				
				amount = AdditionInfo.ConvertToDouble(this._moving2.StringValue);
				taxEngine.SetData("UserFederalTax", "Line330_M2", 0, amount);

				// Checkboxes are stored as Yes or No; Init restores them by comparing against Yes.
				taxEngine.SetData("UserFederalTax", "L330_AO", 0, this._checkON1.State == NSCellStateValue.On? "Yes" : "No");
				taxEngine.SetData("UserFederalTax", "L330_AO2", 0, this._checkON2.State == NSCellStateValue.On? "Yes" : "No");

				taxEngine.SetData("UserFederalTax", "L330_N", 0, this._medName1.StringValue);
				taxEngine.SetData("UserFederalTax", "L330_N2", 0, this._medName2.StringValue);
				
				amount = AdditionInfo.ConvertToDouble(this._otherExp.StringValue);
				taxEngine.SetData("UserFederalTax", "Line330_O", 0, amount);
				
				// The transfer fields are stored as currently shown, which means after any capping
				// Recalc has applied.
				amount = AdditionInfo.ConvertToDouble(this._trsfToSpFed.StringValue);
				taxEngine.SetData("UserFederalTax", "Line330_TF", 0, amount);
				
				amount = AdditionInfo.ConvertToDouble(this._trsfToSpProv.StringValue);
				taxEngine.SetData("UserFederalTax", "Line330_TP", 0, amount);
				
				amount = AdditionInfo.ConvertToDouble(this._trsfFromSpFed.StringValue);
				taxEngine.SetData("UserFederalTax", "Line330_FS", 0, amount);
				
				amount = AdditionInfo.ConvertToDouble(this._trsfFromSpProv.StringValue);
				taxEngine.SetData("UserFederalTax", "Line330_PS", 0, amount);
				
				taxEngine.ResumeProcessing();
				// The table is refreshed only after processing resumes. With linked returns, the
				// spouse engine's UserFederalTax is refreshed too.
				taxEngine.RefreshTable("UserFederalTax");
				if(taxEngine.IsLinkedReturns)
				{
					taxEngine.SpouseEngineMgr.RefreshTable("UserFederalTax");
				}
			}
			catch(Exception Ex)
			{
				taxEngine.ResumeProcessing();
				// The error message is shown in a box owned by _parent and titled with its title.
				Utilities.ShowMessage(this._parent, Ex.Message, this._parent.Title, MessageBoxButtons.Close, MessageBoxIcon.Error);
			}
		}
		
		#endregion

		#region Private Functions
		/// <summary>
		/// Fills every field from the engine, computes the subtotals once, then attaches the event
		/// handlers.
		/// </summary>
		private void Init()
		{
			// Expense entries show the raw GetData text, while the transfer fields further down
			// are read with GetValue and formatted.
			this._attCare1.StringValue = taxEngine.GetData("UserFederalTax", "Line330_A").ToString();
			this._vanCost1.StringValue = taxEngine.GetData("UserFederalTax", "Line330_V").ToString();
			this._moving1.StringValue = taxEngine.GetData("UserFederalTax", "Line330_M").ToString();
			this._attCare2.StringValue = taxEngine.GetData("UserFederalTax", "Line330_A2").ToString();
			this._vanCost2.StringValue = taxEngine.GetData("UserFederalTax", "Line330_V2").ToString();
			this._moving2.StringValue = taxEngine.GetData("UserFederalTax", "Line330_M2").ToString();
			this._otherExp.StringValue = taxEngine.GetData("UserFederalTax", "Line330_O").ToString();
			this._t4Box85Fed.StringValue = this._t4Box85Prov.StringValue = AdditionInfo.AmountToString(taxEngine.GetMultiValue("T4", "Line85"));
			
			this._trsfToSpFed.StringValue = AdditionInfo.AmountToString(taxEngine.GetValue("UserFederalTax", "Line330_TF"));
			this._trsfToSpProv.StringValue = AdditionInfo.AmountToString(taxEngine.GetValue("UserFederalTax", "Line330_TP"));
			this._trsfFromSpFed.StringValue = AdditionInfo.AmountToString(taxEngine.GetValue("UserFederalTax", "Line330_FS"));
			this._trsfFromSpProv.StringValue = AdditionInfo.AmountToString(taxEngine.GetValue("UserFederalTax", "Line330_PS"));

			this._medName1.StringValue = taxEngine.GetString("UserFederalTax", "L330_N");
			this._medName2.StringValue = taxEngine.GetString("UserFederalTax", "L330_N2");
			this._checkON1.State = taxEngine.GetString("UserFederalTax", "L330_AO").Equals("Yes")?  NSCellStateValue.On : NSCellStateValue.Off;
			this._checkON2.State = taxEngine.GetString("UserFederalTax", "L330_AO2").Equals("Yes")?  NSCellStateValue.On : NSCellStateValue.Off;

			// Null is passed so no field gets validated or blanked during the initial fill.
			Recalc(null);
			// Each text field passes itself, so only the field being edited has its text checked.
			this._attCare1.Changed += (sender, e) =>
			{
				Recalc(this._attCare1);
			};
			
			this._attCare2.Changed += (sender, e) =>
			{
				Recalc(this._attCare2);
			};
			
			this._moving1.Changed += (sender, e) =>
			{
				Recalc(this._moving1);
			};
			
			this._moving2.Changed += (sender, e) =>
			{
				Recalc(this._moving2);
			};
			
			this._vanCost1.Changed += (sender, e) =>
			{
				Recalc(this._vanCost1);
			};
			
			this._vanCost2.Changed += (sender, e) =>
			{
				Recalc(this._vanCost2);
			};
			
			this._trsfToSpFed.Changed += (sender, e) =>
			{
				Recalc(this._trsfToSpFed);
			};
			
			this._trsfToSpProv.Changed += (sender, e) =>
			{
				Recalc(this._trsfToSpProv);
			};
			
			this._trsfFromSpFed.Changed += (sender, e) =>
			{
				Recalc(this._trsfFromSpFed);
			};
			
			this._trsfFromSpProv.Changed += (sender, e) =>
			{
				Recalc(this._trsfFromSpProv);
			};
			
			// The checkboxes have no text to validate, so they pass null.
			this._checkON1.Activated += (sender, e) =>
			{
				Recalc(null);
			};
			
			this._checkON2.Activated += (sender, e) =>
			{
				Recalc(null);
			};
		}
	
		#endregion
	
		#region Other Med

		/// <summary>
		/// Opens a modal amount-list editor on MedDetails. On confirmation, its Total replaces the
		/// other-expense amount; cancelling leaves that amount unchanged.
		/// </summary>
		[Action("OtherMedClicked:")]
		private void OtherMedClicked(NSObject sender)
		{
			EditAmountList dlg = new EditAmountList("MedDetails", true);
			dlg.Window.Title = "Other medical expenses";
			if(dlg.ShowModal(this._parent))
			{
				this._otherExp.StringValue = AdditionInfo.AmountToString(dlg.Total);
				// _otherExp has no Changed handler in Init, so the totals are recalculated here
				// directly.
				Recalc(null);
			}
		}
		
		#endregion

		#region Outlets

		/// <summary>
		/// Outlets are bound from the nib. The 1 and 2 fields are the two entry rows, and the Fed
		/// and Prov fields are display columns written by Recalc or Init.
		/// </summary>
		[Outlet]
		NSTextField _attCare1 { get; set; }

		[Outlet]
		NSTextField _attCare2 { get; set; }

		[Outlet]
		NSTextField _attCareFed { get; set; }

		[Outlet]
		NSTextField _attCareProv { get; set; }

		[Outlet]
		NSButton _checkON1 { get; set; }

		[Outlet]
		NSButton _checkON2 { get; set; }

		[Outlet]
		NSTextField _medName1 { get; set; }

		[Outlet]
		NSTextField _medName2 { get; set; }

		[Outlet]
		NSTextField _moving1 { get; set; }

		[Outlet]
		NSTextField _moving2 { get; set; }

		[Outlet]
		NSTextField _movingFed { get; set; }

		[Outlet]
		NSTextField _movingProv { get; set; }

		[Outlet]
		NSTextField _otherExp { get; set; }

		[Outlet]
		NSTextField _otherExpFed { get; set; }

		[Outlet]
		NSTextField _otherExpProv { get; set; }

		[Outlet]
		NSTextField _t4Box85Fed { get; set; }

		[Outlet]
		NSTextField _t4Box85Prov { get; set; }

		[Outlet]
		NSTextField _totalFed { get; set; }

		[Outlet]
		NSTextField _totalProv { get; set; }

		[Outlet]
		NSTextField _trsfFromSpFed { get; set; }

		[Outlet]
		NSTextField _trsfFromSpProv { get; set; }

		[Outlet]
		NSTextField _trsfToSpFed { get; set; }

		[Outlet]
		NSTextField _trsfToSpProv { get; set; }

		[Outlet]
		NSTextField _vanCost1 { get; set; }

		[Outlet]
		NSTextField _vanCost2 { get; set; }

		[Outlet]
		NSTextField _vanCostFed { get; set; }

		[Outlet]
		NSTextField _vanCostProv { get; set; }
		
		/// <summary>
		/// Disposes each outlet's native wrapper and sets it to null. The null checks let this run
		/// when an outlet was never connected or has already been released.
		/// </summary>
		void ReleaseDesignerOutlets ()
		{
			if (_medName1 != null) {
				_medName1.Dispose ();
				_medName1 = null;
			}

			if (_medName2 != null) {
				_medName2.Dispose ();
				_medName2 = null;
			}

			if (_attCare1 != null) {
				_attCare1.Dispose ();
				_attCare1 = null;
			}

			if (_attCare2 != null) {
				_attCare2.Dispose ();
				_attCare2 = null;
			}

			if (_attCareFed != null) {
				_attCareFed.Dispose ();
				_attCareFed = null;
			}

			if (_attCareProv != null) {
				_attCareProv.Dispose ();
				_attCareProv = null;
			}

			if (_vanCost1 != null) {
				_vanCost1.Dispose ();
				_vanCost1 = null;
			}

			if (_vanCost2 != null) {
				_vanCost2.Dispose ();
				_vanCost2 = null;
			}

			if (_vanCostFed != null) {
				_vanCostFed.Dispose ();
				_vanCostFed = null;
			}

			if (_vanCostProv != null) {
				_vanCostProv.Dispose ();
				_vanCostProv = null;
			}

			if (_moving1 != null) {
				_moving1.Dispose ();
				_moving1 = null;
			}

			if (_moving2 != null) {
				_moving2.Dispose ();
				_moving2 = null;
			}

			if (_movingFed != null) {
				_movingFed.Dispose ();
				_movingFed = null;
			}

			if (_movingProv != null) {
				_movingProv.Dispose ();
				_movingProv = null;
			}


			if (_otherExp != null) {
				_otherExp.Dispose ();
				_otherExp = null;
			}

			if (_otherExpFed != null) {
				_otherExpFed.Dispose ();
				_otherExpFed = null;
			}

			if (_otherExpProv != null) {
				_otherExpProv.Dispose ();
				_otherExpProv = null;
			}

			if (_t4Box85Fed != null) {
				_t4Box85Fed.Dispose ();
				_t4Box85Fed = null;
			}

			if (_t4Box85Prov != null) {
				_t4Box85Prov.Dispose ();
				_t4Box85Prov = null;
			}

			if (_trsfFromSpFed != null) {
				_trsfFromSpFed.Dispose ();
				_trsfFromSpFed = null;
			}

			if (_trsfFromSpProv != null) {
				_trsfFromSpProv.Dispose ();
				_trsfFromSpProv = null;
			}

			if (_trsfToSpFed != null) {
				_trsfToSpFed.Dispose ();
				_trsfToSpFed = null;
			}

			if (_trsfToSpProv != null) {
				_trsfToSpProv.Dispose ();
				_trsfToSpProv = null;
			}

			if (_totalFed != null) {
				_totalFed.Dispose ();
				_totalFed = null;
			}

			if (_totalProv != null) {
				_totalProv.Dispose ();
				_totalProv = null;
			}

			if (_checkON1 != null) {
				_checkON1.Dispose ();
				_checkON1 = null;
			}

			if (_checkON2 != null) {
				_checkON2.Dispose ();
				_checkON2 = null;
			}
		}

		#endregion
	}
}
