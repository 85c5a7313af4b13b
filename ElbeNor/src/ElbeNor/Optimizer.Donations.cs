/*
 * Searches for a split of charitable donations between two linked returns that raises their
 * combined total, then chooses how much of each spouse's claim to carry forward. DonInitBefore
 * sums each spouse's available donations, saves the current ToSp and ToNextY as both the old and
 * the new result, and fills the before fields. DonRun then rewrites the UserSchedule9 rows and
 * stores its choice in the _new fields. DonInitAfter shows the rows as DonRun left them,
 * DonApplyResult writes the _new values back and DonReset restores the saved ones. Both engines
 * are refreshed after every change, since Total reads results from both.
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
		/// The as casts give null when row 0 is not a UserSchedule9Row, and that null then fails at
		/// FromLastY.
		/// </summary>
		public void DonInitBefore()
		{
			donrow1 = engMgr1.FedTables["UserSchedule9"].Rows[0] as UserSchedule9Row;
			donrow2 = engMgr2.FedTables["UserSchedule9"].Rows[0] as UserSchedule9Row;
			// Each spouse's available amount is the T4 and UserT4A Line46 totals, T5013 Line103,
			// every S9Details Amount and FromLastY; HasDonations sums the same sources over both
			// spouses.
			_available1 = engMgr1.GetMultiValue("T4", "Line46") + engMgr1.GetMultiValue("UserT4A", "Line46")
				+ engMgr1.GetMultiValue("T5013", "Line103");
			for (int i = 0; i < engMgr1.RowCount("S9Details"); i++) 
				_available1 += engMgr1.GetValue("S9Details", "Amount", i);
			_available1 += donrow1.FromLastY;

			_available2 = engMgr2.GetMultiValue("T4", "Line46") + engMgr2.GetMultiValue("UserT4A", "Line46")
				+ engMgr2.GetMultiValue("T5013", "Line103");
			for (int i = 0; i < engMgr2.RowCount("S9Details"); i++)
				_available2 += engMgr2.GetValue("S9Details", "Amount", i);
			_available2 += donrow2.FromLastY;
			dontextAvl1.StringValue = Format(_available1);
			dontextAvl2.StringValue = Format(_available2);
			// Old and new start equal, so DonApplyResult without a DonRun rewrites the current
			// values unchanged.
			_newDonTrfr1 = _oldTrfr1 = donrow1.ToSp;
			_newCarry1 = _oldCarry1 = donrow1.ToNextY;
			_newDonTrfr2 = _oldTrfr2 = donrow2.ToSp;
			_newCarry2 = _oldCarry2 = donrow2.ToNextY;

			dontextTrfB1.StringValue = Format(donrow1.ToSp);
			dontextCarryB1.StringValue = Format(donrow1.ToNextY);
			dontextClaimB1.StringValue = Format(donrow1.Claim);
			dontextTrfB2.StringValue = Format(donrow2.ToSp);
			dontextCarryB2.StringValue = Format(donrow2.ToNextY);
			dontextClaimB2.StringValue = Format(donrow2.Claim);
			
			// After fields stay blank until DonInitAfter runs for a checked donation section.
			dontextTrfA1.StringValue = string.Empty;
			dontextCarryA1.StringValue = string.Empty;
			dontextClaimA1.StringValue = string.Empty;
			dontextTrfA2.StringValue = string.Empty;
			dontextCarryA2.StringValue = string.Empty;
			dontextClaimA2.StringValue = string.Empty;
		}

		private void DonInitAfter()
		{
			// Shows the rows as DonRun left them; unlike MedInitAfter, nothing is put back here.
			dontextTrfA1.StringValue = Format(donrow1.ToSp);
			dontextCarryA1.StringValue = Format(donrow1.ToNextY);
			dontextClaimA1.StringValue = Format(donrow1.Claim);
			dontextTrfA2.StringValue = Format(donrow2.ToSp);
			dontextCarryA2.StringValue = Format(donrow2.ToNextY);
			dontextClaimA2.StringValue = Format(donrow2.Claim);
		}

		public void DonRun()
		{
			// modVan and modSpouse hold the FromSp value read at each direction's best step;
			// replace records the winning direction, with 0 meaning no step beat the starting
			// total.
			double modVan = 0;
			double modSpouse = 0;
			int replace = 0;
			// Combined total before any trial, used twice below to fall back to the saved values.
			_oldDonTotal = Total;
			// Transfers and carry-forwards are zeroed so every trial starts from the same
			// baseline.
			donrow1.ToSp = 0;
			donrow1.FromSp = 0;
			donrow1.ToNextY = 0;
			donrow2.ToSp = 0;
			donrow2.FromSp = 0;
			donrow2.ToNextY = 0;
			// bestBalance carries over into the second direction, so that direction must beat the
			// first one's best.
			double bestBalance = Total;
			if (_available2 > 0)
			{
				// With _iterator 5 and 1000 available, ToSp steps 200, 400, 600, 800, 1000; a step
				// is kept only when Total strictly rises.
				double decrement = _available2 / _iterator;
				for (int i = 0; i < _iterator; i++)
				{
					donrow2.ToSp += decrement;
					engMgr2.RefreshTable("UserFederalTax");
					engMgr1.RefreshTable("UserFederalTax");
					if (bestBalance < Total)
					{
						bestBalance = Total;
						// The value read from donrow1.FromSp after the refresh, not the ToSp just
						// set, is what later gets written into donrow2.ToSp.
						modVan = donrow1.FromSp;
						replace = 1;
					}
				}
			}
			donrow1.ToSp = 0;
			donrow1.FromSp = 0;
			donrow1.ToNextY = 0;
			donrow2.ToSp = 0;
			donrow2.FromSp = 0;
			donrow2.ToNextY = 0;
			if (_available1 > 0)
			{
				double decrement = _available1 / _iterator;
				for (int i = 0; i < _iterator; i++)
				{
					donrow1.ToSp += decrement;
					engMgr2.RefreshTable("UserFederalTax");
					engMgr1.RefreshTable("UserFederalTax");
					if (bestBalance < Total)
					{
						bestBalance = Total;
						modSpouse = donrow2.FromSp;
						replace = 2;
					}
				}
			}
			donrow1.ToSp = 0;
			donrow1.FromSp = 0;
			donrow1.ToNextY = 0;
			donrow2.ToSp = 0;
			donrow2.FromSp = 0;
			donrow2.ToNextY = 0;
			// Writes the winning direction's recorded value; with replace 0 both transfers stay
			// zero.
			if (replace == 1)
			{
				donrow2.ToSp = modVan;
			}
			else if (replace == 2)
			{
				donrow1.ToSp = modSpouse;
			}
			engMgr2.RefreshTable("UserFederalTax");
			engMgr1.RefreshTable("UserFederalTax");
			// Falls back to the saved transfers and carry-forwards when the chosen split lowers
			// the combined total.
			if (_oldDonTotal > Total) DonReset();
			// Now Claim Carry forward to next year
			double claim = donrow1.Claim;
			if (claim > 0)
			{
				// Adds a fifth of the claim per step until this spouse's own total drops below its
				// starting value, then undoes the last step; e.g. claim 500 stepping 100 that
				// drops at 300 ends at 200.
				bestBalance = Total1;
				double decrement = claim / _iterator;
				for (int i = 0; i < _iterator; i++)
				{
					donrow1.ToNextY += decrement;
					engMgr2.RefreshTable("UserFederalTax");
					engMgr1.RefreshTable("UserFederalTax");
					if (bestBalance > Total1)
					{
						donrow1.ToNextY -= decrement;
						break;
					}
				}
				// Clamps to the claim read before the loop, since repeated additions of claim / 5
				// can overshoot it slightly.
				if (donrow1.ToNextY > claim) donrow1.ToNextY = claim;
			}
			claim = donrow2.Claim;
			if (claim > 0)
			{
				// Same search for the second spouse, judged by Total2 alone.
				bestBalance = Total2;
				double decrement = claim / _iterator;
				for (int i = 0; i < _iterator; i++)
				{
					donrow2.ToNextY += decrement;
					engMgr2.RefreshTable("UserFederalTax");
					engMgr1.RefreshTable("UserFederalTax");
					if (bestBalance > Total2)
					{
						donrow2.ToNextY -= decrement;
						break;
					}
				}
				if (donrow2.ToNextY > claim) donrow2.ToNextY = claim;
			}
			

			engMgr2.RefreshTable("UserFederalTax");
			engMgr1.RefreshTable("UserFederalTax");
			// Second fallback check after the carry-forwards; the _new fields then take whatever
			// the rows hold, saved or found.
			if (_oldDonTotal > Total) DonReset();
			_newDonTrfr1 = donrow1.ToSp;
			_newCarry1 = donrow1.ToNextY;
			_newDonTrfr2 = donrow2.ToSp;
			_newCarry2 = donrow2.ToNextY;
		}

		public void DonApplyResult()
		{
			// Writes the stored result; FromSp and Claim are not set here.
			donrow1.ToSp = _newDonTrfr1;
			donrow1.ToNextY = _newCarry1;
			donrow2.ToSp = _newDonTrfr2;
			donrow2.ToNextY = _newCarry2;
			engMgr2.RefreshTable("UserFederalTax");
			engMgr1.RefreshTable("UserFederalTax");
		}

		public void DonReset()
		{
			// Restores the values saved by DonInitBefore.
			donrow1.ToSp = _oldTrfr1;
			donrow1.ToNextY = _oldCarry1;
			donrow2.ToSp = _oldTrfr2;
			donrow2.ToNextY = _oldCarry2;
			engMgr2.RefreshTable("UserFederalTax"); 
			engMgr1.RefreshTable("UserFederalTax");
		}
	}
}
