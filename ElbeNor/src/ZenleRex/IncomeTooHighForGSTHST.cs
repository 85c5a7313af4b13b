/*
 * Decides whether a filer's household net income is above a cutoff that depends on province,
 * number of dependants and marital status. IncomeTooHighApplies returns false early when the GST
 * answer is not "GstYes" or when there are five or more qualifying dependants. Otherwise it takes
 * the dependant count from NumberOfChildren, picks a row of _cutOffAmount by province and a column
 * within it, and compares the combined user and spouse net income with that amount after other
 * income is added to it.
 */
using System;
using System.Data;

using ZenleRex.TaxEngine;
using static ZenleRex.TaxEngine.TaxDataRep;

namespace ZenleRex
{
	internal class IncomeTooHighForGSTHST
	{
		public IncomeTooHighForGSTHST()
		{
		}

		private static TaxEngineManager _engineMgr
		{
			get { return TaxApplication.CurrentEngineManager;}
		}

		/// <summary>
		/// Counts Dependant rows whose dob is exactly eight characters and whose first four
		/// characters, read as a year, are within 19 of TAX_YEAR. Rows with a null or other-length
		/// dob are skipped, and a missing table gives 0.
		/// </summary>
		public static int NumberOfChildren(TaxEngineManager taxEngine)
		{
			int count = 0;

			//get number of children under 19 
			DataTable depTbl = taxEngine.FindTable("Dependant");
			if (depTbl == null)
			{
				return 0;
			}
			foreach (DataRow oRow in depTbl.Rows)
			{
				DependantRow oRowTmp = oRow as DependantRow;
				if (!oRowTmp.IsdobNull() && oRowTmp.dob.Length == 8)
				{
					double year = System.Convert.ToInt32(oRowTmp.dob.Substring(0, 4));

					if ((double)TaxEngineManager.TAX_YEAR - year <= 19)
					{
						count += 1; // Means this child is under 19
					}
				}
			}
			return count;
		}


		public static bool IncomeTooHighApplies(TaxEngineManager taxEngine)
		{
			//return false if it does not get the GST credit
			string strGSTCredit = System.Convert.ToString(taxEngine.GetData("UserInfo", "GSTCredit"));

			if (!strGSTCredit.Equals("GstYes")) // not getting anything
			{
				return false;
			}
			//If the number of children under 19 is five or more
			int numOfChildren = NumberOfChildren(taxEngine);
			// Returning here keeps paramIndex in 0–4, or in 5–9 when married, so it always falls
			// inside the ten-entry rows.
			if (numOfChildren >= 5)
			{
				return false;
			}

			double selfInc = taxEngine.GetValue("UserNetIncome", "Line236") + taxEngine.GetValue("UserInfo", "SpouceNetIncome");
			// Two user fields and two spouse fields are added, then two spouse fields and two user
			// fields are subtracted; the result raises the limit rather than the income compared
			// against it.
			double othInc = taxEngine.GetValue("UserIncome", "Line117")
							+ taxEngine.GetValue("UserInfo", "SpouceUCCB")
							+ taxEngine.GetValue("UserIncome", "Line125") + taxEngine.GetValue("UserInfo", "SpouceRDSPI")
							- (taxEngine.GetValue("UserInfo", "SpouceUCCR") + taxEngine.GetValue("UserNetIncome", "Line213") + taxEngine.GetValue("UserNetIncome", "Line232_9")
							+ taxEngine.GetValue("UserInfo", "SpouceRDSPR"));
			double selfPremium = 1000.0;

			// Any ProvSymbol not matched below keeps row 4.
			int provIndex = 4;

			switch(taxEngine.ProvSymbol)
			{
				case "BC":
					provIndex = 0;
					break;
				case "SK":
					provIndex = 1;
					break;
				case "ON":
					provIndex = 2;
					break;
				case "PE":
					provIndex = 3;
					break;
				default:
					break;
			}

            

			// The child count selects the column, shifted by 5 when married; for example, married
			// with 2 children gives column 7.
			int paramIndex = numOfChildren;

			if (taxEngine.IsMaried)
				paramIndex += 5;


			double limit = _cutOffAmount[provIndex][paramIndex];

			// The limit becomes the table amount plus othInc plus 1000, and only a strictly
			// greater selfInc returns true.
			limit += (othInc + selfPremium);

			if (selfInc > limit) 
                return true;
            else 
			    return false;
		}

		/// <summary>
		/// Rows are selected by provIndex and columns by paramIndex.
		/// </summary>
		private static int[][] _cutOffAmount = new int[][]
						{
							// BC
							new int[]{
											44052,
											50440,
											52232,
											55052,
											57872,
											50440,
											52165,
											53890,
											55615,
											57872,
							},
							// SK
							new int[]{
											44336,
											56336,
											60986,
											60986,
											60986,
											56336,
											60986,
											65636,
											65636,
											65636,
							},
							// ON
							new int[]{
											44052,
											49412,
											52232,
											56104,
											63129,
											46592,
											49412,
											56104,
											63129,
											70154,
							},
							// PE
							new int[]{
											59050,
											61600,
											61600,
											61600,
											61600,
											61600,
											61600,
											61600,
											61600,
											61600,
							},
							//NB NL NS
							new int[]{
											44052,
											49412,
											52232,
											55052,
											57872,
											46592,
											49412,
											52232,
											55052,
											57872,
							}
						};
	}
}
