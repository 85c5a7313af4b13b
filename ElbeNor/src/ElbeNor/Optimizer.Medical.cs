/*
 * Searches for a medical expense transfer between two linked returns that raises their combined
 * total, trying one direction at a time as the donation search does. MedInitBefore computes each
 * spouse's capped available amount, saves Line330_TF and Line330_TP and fills the before fields.
 * MedRun tries transfers in both directions with both engines refreshed per step, keeps the best,
 * and stores it in _newTrfr1 and _newTrfr2. MedInitAfter shows the result and then puts the saved
 * values back, so the return changes only when MedApplyResult or MedAccept writes the new values.
 * Total, also used by DonRun, and IsGreater supply the comparisons.
 */
using MonoMac.Foundation;
using MonoMac.AppKit;
using ZenleRex.TaxEngine;
using static ZenleRex.TaxEngine.TaxDataRep;

namespace ElbeNor
{
	public partial class Optimizer
	{
		/// <summary>
		/// Each of the three paired expense fields counts only up to its TaxGlobalContants cap, so
		/// a value above the cap adds just the cap; Line330_O and the T4 Line85 total are added in
		/// full.
		/// </summary>
		private double Available(UserFederalTaxRow row, TaxEngineManager engMgr)
		{
			double attedent = ZenleRex.TaxEngine.TaxGlobalContants.MedicalExpAtt;
			double vansub = ZenleRex.TaxEngine.TaxGlobalContants.MedicalExpVan;
			double movingsub = ZenleRex.TaxEngine.TaxGlobalContants.MedicalExpMov;
			double tot = (row.Line330_A > attedent ? attedent : row.Line330_A);
			tot += (row.Line330_A2 > attedent ? attedent : row.Line330_A2);
			tot += (row.Line330_V > vansub ? vansub : row.Line330_V);
			tot += (row.Line330_V2 > vansub ? vansub : row.Line330_V2);
			tot += (row.Line330_M > movingsub ? movingsub : row.Line330_M);
			tot += (row.Line330_M2 > movingsub ? movingsub : row.Line330_M2);
			tot += row.Line330_O;
			tot += engMgr.GetMultiValue("T4", "Line85");	// Emplyer paid premiums
			return tot;
		}
		public void MedInitBefore()
		{
			// Rows come from row 0 of each engine's UserFederalTax table and stay bound for
			// MedRun, MedApplyResult and MedReset.
			medrow1 = engMgr1.FedTables["UserFederalTax"].Rows[0] as ZenleRex.TaxEngine.TaxDataRep.UserFederalTaxRow;
			medrow2 = engMgr2.FedTables["UserFederalTax"].Rows[0] as ZenleRex.TaxEngine.TaxDataRep.UserFederalTaxRow;
			_medavailable1 = Available(medrow1, engMgr1);
			_medavailable2 = Available(medrow2, engMgr2);
			medtextAvl1.StringValue = Format(_medavailable1);
			medtextAvl2.StringValue = Format(_medavailable2);
			// _newTrfr starts at the current TF value, so MedApplyResult without a run leaves the
			// transfer unchanged; TP is saved separately because MedReset restores it on its own.
			_newTrfr1 = _oldTrfr1F = medrow1.Line330_TF;
			_oldTrfr1P = medrow1.Line330_TP;
			_newTrfr2 = _oldTrfr2F = medrow2.Line330_TF;
			_oldTrfr2P = medrow2.Line330_TP;
			
			medtextTrfB1.StringValue = Format(medrow1.Line330_TF);
			medtextClaimB1.StringValue = Format(medrow1.Line330);
			medtextTrfB2.StringValue = Format(medrow2.Line330_TF);
			medtextClaimB2.StringValue = Format(medrow2.Line330);

			// _orgBalance is a plain Line484 minus Line485 difference, unlike the either-or rule
			// in Total.
			_orgBalance1 = result1.Line484;
			_orgBalance1 -= result1.Line485;
			_orgBalance2 = result2.Line484;
			_orgBalance2 -= result2.Line485;
			medtextTrfA1.StringValue = string.Empty;
			medtextClaimA1.StringValue = string.Empty;
			medtextTrfA2.StringValue = string.Empty;
			medtextClaimA2.StringValue = string.Empty;
			// InitBefore set _oldTotal from Total_T1032 just before calling here; this overwrites
			// it, so MedRun compares against the total at this point.
			_oldTotal = Total;
		}

		private void MedInitAfter()
		{
			medtextTrfA1.StringValue = Format(medrow1.Line330_TF);
			medtextClaimA1.StringValue = Format(medrow1.Line330);
			medtextTrfA2.StringValue = Format(medrow2.Line330_TF);
			medtextClaimA2.StringValue = Format(medrow2.Line330);
			// Puts the saved transfers back so the trial result is only shown, not kept.
			medrow1.Line330_TF = _oldTrfr1F;
			medrow1.Line330_TP = _oldTrfr1P;
			medrow2.Line330_TF = _oldTrfr2F;
			medrow2.Line330_TP = _oldTrfr2P;

		}

		public int MedTickCount { get { return _mediterator; } }

		/// <summary>
		/// Per spouse, adds Line484 when it exceeds Line485 and otherwise subtracts Line485; e.g.
		/// 500/0 and 0/200 give 500 - 200 = 300. A positive total is shown as a refund and a
		/// negative one as a balance owing.
		/// </summary>
		private double Total
		{
			get
			{
				double total = 0;
				if (result1.Line484 > result1.Line485) total += result1.Line484;
				else total -= result1.Line485;
				if (result2.Line484 > result2.Line485) total += result2.Line484;
				else total -= result2.Line485;
				return total;
			}
		}
		/// <summary>
		/// Values within 0.001 of each other count as equal, so DblLess and DblGreater return false
		/// for them; e.g. DblGreater(100.0005, 100) is false.
		/// </summary>
		protected bool DblEqual(double val1, double val2) { return ((val1 > val2 - 0.001) && (val1 < val2 + 0.001)); }
		protected bool DblLess(double val1, double val2) { if (DblEqual(val1, val2)) return false; return (val1 < val2); }
		protected bool DblGreater(double val1, double val2) { if (DblEqual(val1, val2)) return false; return (val1 > val2); }
		/// <summary>
		/// Opposite signs decide by sign alone, so positive beats negative, e.g. IsGreater(5, -3)
		/// is true; every other case, zeros included, ends in DblGreater with its 0.001 tolerance.
		/// </summary>
		private bool IsGreater(double val1, double val2) 
		{ 
			if (val1 < 0 && val2 < 0) DblGreater(val1, val2);
			if (val1 > 0 && val2 > 0) DblGreater(val1, val2);
			if (val1 > 0 && val2 < 0) return true;
			if (val1 < 0 && val2 > 0) return false;
			return DblGreater(val1, val2);
		}
		public void MedRun()
		{
			try
			{
				double modVan = 0;
				double modSpouse = 0;
				int replace = 0;
				// Both rows are zeroed so bestBalance is the total with no transfer at all.
				medrow1.Line330_TF = 0;
				medrow1.Line330_TP = 0;
				medrow2.Line330_TF = 0;
				medrow2.Line330_TP = 0;
				double bestBalance = Total;
				if (_medavailable2 > 0)
				{
					double decrement = _medavailable2 / _iterator;
					for (int i = 0; i < _iterator; i++)
					{
						// TF and TP are written between SuspendProcessing and ResumeProcessing on
						// both engines, and the tables are refreshed only after both engines
						// resume.
						engMgr1.SuspendProcessing();
						engMgr2.SuspendProcessing();
						medrow2.Line330_TF += decrement;
						medrow2.Line330_TP = medrow2.Line330_TF;
						engMgr2.ResumeProcessing();
						engMgr1.ResumeProcessing();
						engMgr2.RefreshTable("UserFederalTax");
						engMgr1.RefreshTable("UserFederalTax");
						double total = Total;
						// Gains within 0.001 are ignored; bestBalance carries into the second
						// direction, so that direction must beat the first one's best.
						if (IsGreater(total, bestBalance))
						{
							bestBalance = total;
							// Records medrow1.Line330_FS as read after the refresh; this value,
							// not the TF just set, is later written into medrow2.
							modVan = medrow1.Line330_FS;
							replace = 1;
						}
						
					}
				}
				medrow1.Line330_TF = 0;
				medrow1.Line330_TP = 0;
				medrow2.Line330_TF = 0;
				medrow2.Line330_TP = 0;
				
				if (_medavailable1 > 0)
				{
					double decrement = _medavailable1 / _iterator;
					for (int i = 0; i < _iterator; i++)
					{
						engMgr1.SuspendProcessing();
						engMgr2.SuspendProcessing();
						medrow1.Line330_TF += decrement;
						medrow1.Line330_TP = medrow1.Line330_TF;
						engMgr1.ResumeProcessing();
						engMgr2.ResumeProcessing();
						engMgr1.RefreshTable("UserFederalTax");
						engMgr2.RefreshTable("UserFederalTax");
						double total = Total;
						if (IsGreater(total, bestBalance))
						{
							bestBalance = total;
							modSpouse = medrow2.Line330_FS;
							replace = 2;
						}
						
					}
				}
				// Rows are zeroed again so only the winning value is written back.
				medrow1.Line330_TF = 0;
				medrow1.Line330_TP = 0;
				medrow2.Line330_TF = 0;
				medrow2.Line330_TP = 0;
				engMgr1.SuspendProcessing();
				engMgr2.SuspendProcessing();
				if (replace == 1)
				{
					medrow2.Line330_TF = modVan;
					medrow2.Line330_TP = modVan;
					engMgr2.ResumeProcessing();
					engMgr1.ResumeProcessing();
					engMgr2.RefreshTable("UserFederalTax");
					engMgr1.RefreshTable("UserFederalTax");
					// The winner is kept only if it beats the total saved by MedInitBefore;
					// otherwise the saved transfers return.
					if (!IsGreater(Total, _oldTotal)) MedReset();
				}
				else if (replace == 2)
				{
					medrow1.Line330_TF = modSpouse;
					medrow1.Line330_TP = modSpouse;
					engMgr1.ResumeProcessing();
					engMgr2.ResumeProcessing();
					engMgr1.RefreshTable("UserFederalTax");
					engMgr2.RefreshTable("UserFederalTax");
					if (!IsGreater(Total, _oldTotal)) MedReset();
				}
				else MedReset();
				// With no winner, MedReset ran while both engines were still suspended from above,
				// and the finally block resumes them; either way the _new fields take what the
				// rows now hold.
				_newTrfr1 = medrow1.Line330_TF;
				_newTrfr2 = medrow2.Line330_TF;
			}
			finally
			{
				// Resumes both engines on every exit, including an exception in mid-loop.
				engMgr2.ResumeProcessing(); 
				engMgr1.ResumeProcessing();
			}
		}

		public void MedApplyResult()
		{
			// TP is always set equal to TF when a result is written.
			medrow1.Line330_TF = _newTrfr1;
			medrow1.Line330_TP = _newTrfr1;
			medrow2.Line330_TF = _newTrfr2;
			medrow2.Line330_TP = _newTrfr2;
			engMgr2.RefreshTable("UserFederalTax");
			engMgr1.RefreshTable("UserFederalTax");
		}

		public void MedReset()
		{
			// Restores the values saved by MedInitBefore or MedAccept.
			medrow1.Line330_TF = _oldTrfr1F;
			medrow1.Line330_TP = _oldTrfr1P;
			medrow2.Line330_TF = _oldTrfr2F;
			medrow2.Line330_TP = _oldTrfr2P;
			engMgr1.RefreshTable("UserFederalTax");
			engMgr2.RefreshTable("UserFederalTax");
		}

		public void MedAccept()
		{
			// Makes the new transfers the saved baseline; InitBefore then redraws every section
			// and recaptures its before state from the updated return.
			_oldTrfr1F = medrow1.Line330_TF = _newTrfr1;
			_oldTrfr1P = medrow1.Line330_TP = _newTrfr1;
			_oldTrfr2F = medrow2.Line330_TF = _newTrfr2;
			_oldTrfr2P = medrow2.Line330_TP = _newTrfr2;
			engMgr1.RefreshTable("UserFederalTax");
			engMgr2.RefreshTable("UserFederalTax");
			InitBefore();
		}
		
	}
	
}
