using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace ZenleRex.TaxEngine
{
	/// <summary>
	/// The 2013 federal return: T1 and Schedules 1, 7, 8, 9 and 11, from the return's slips and
	/// entries. Where the figures go:
	/// <list type="bullet">
	/// <item>UserIncome Line101..Line150 (total income); the parts of lines 104, 115 and 130 in
	/// UserT1Line104, UserT1Line115 and UserT1Line130, line 129's in UserIncome Line129_1..4;</item>
	/// <item>UserNetIncome Line206..Line236 (net income), UserSchedule7 (RRSP deduction, line 208);</item>
	/// <item>UserTaxableIncome Line244..Line260 (taxable income);</item>
	/// <item>UserFederalTax: the credit base amounts of Schedule 1 (Line300..Line335, Line362..Line370,
	/// Line375), Line338 (15% of Line335), Line349 (donations), Line350 (total credits);</item>
	/// <item>UserNetFederalTax Line404..Line420 (Line429 basic federal tax, Line420 net federal tax);</item>
	/// <item>UserTaxResult Line421..Line485 (Line435 total payable, Line482 total credits,
	/// Line484 refund, Line485 balance owing).</item>
	/// </list>
	/// A provincial processor overrides <see cref="ProvincialTax"/> (line 428, also kept in
	/// P428.Line428) and <see cref="ProvincialCredits"/> (line 479); both run after the federal
	/// lines above are set, so they may read them.
	/// </summary>
	public partial class TaxProcessor
	{
		#region 2013 amounts
		protected static readonly double[] FedBrackets = { 43561, 87123, 135054 };
		protected static readonly double[] FedRates = { 0.15, 0.22, 0.26, 0.29 };
		protected const double CreditRate = 0.15;
		protected const double BasicAmount = 11038;
		protected const double AgeAmount = 6854, AgeThreshold = 34562;
		protected const double InfirmAmount = 6530, InfirmThreshold = 6548;
		protected const double FamilyCaregiver = 2040, ChildAmount = 2234;
		protected const double EmploymentAmount = 1117, PensionAmount = 2000;
		protected const double DisabilityAmount = 7697, DisabilitySupplement = 4490;
		protected const double AdoptionMax = 11669, FitnessMax = 500, ArtsMax = 500;
		protected const double MedicalThreshold = 2152, MedicalRate = 0.03;
		protected const double CppMax = 2356.20, QppMax = 2427.30, Ympe = 51100, CppExemption = 3500, CppRate = 0.0495;
		protected const double EiMax = 891.12, EiMaxQc = 720.48, EiMaxInsurable = 47400, EiRate = 0.0188, EiRateQc = 0.0152;
		protected const double PpipMax = 377.33;
		protected const double OasThreshold = 70954, EiRepayThreshold = 59250;
		protected const double EligibleGrossUp = 1.38, OtherGrossUp = 1.25;
		protected const double EligibleDtc = 0.150198, OtherDtc = 2.0 / 15.0;
		protected const double QuebecAbatement = 0.165;
		protected const double MedSupplementMax = 1152, MedSupplementThreshold = 25506, MedSupplementEarnings = 3363;
		protected const double LoggingTaxShare = 2.0 / 3.0, LoggingIncomeRate = 0.2 / 3.0;
		#endregion

		bool computing;
		static bool linkedPass;

		/// <summary>
		/// Recomputes the return after a change (<paramref name="table"/> is the table written, or
		/// null for all). A linked spouse's return is recomputed with it, then this one again, as each
		/// reads the other's net income and transfers.
		/// </summary>
		public virtual void Calculate(string table)
		{
			if (engine == null  ||  computing)
			{
				return;
			}
			Compute();
			TaxEngineManager sp = engine.IsLinkedReturns ? engine.SpouseEngineMgr : null;
			if (!linkedPass  &&  sp != null  &&  sp.taxProcessor != null  &&  !sp.taxProcessor.computing)
			{
				linkedPass = true;
				try
				{
					sp.RefreshTable(table);
					Compute();
				}
				finally
				{
					linkedPass = false;
				}
			}
		}

		void Compute()
		{
			computing = true;
			try
			{
				prov = ProvSymbol;
				Income();
				NetIncome();
				TaxableIncome();
				Credits();
				NetFederalTax();
				Result();
			}
			finally
			{
				computing = false;
			}
		}

		#region Hooks of the provincial processors
		/// <summary>
		/// The provincial or territorial tax of form 428 (T1 line 428); 0 in the federal base and for
		/// Québec, whose tax is on the TP-1.
		/// </summary>
		protected virtual double ProvincialTax()
		{
			return 0.0;
		}

		/// <summary>
		/// The provincial refundable credits of form 479 (T1 line 479).
		/// </summary>
		protected virtual double ProvincialCredits()
		{
			return 0.0;
		}
		#endregion

		#region Reading and writing
		string prov;

		/// <summary>
		/// A table of the return, or null.
		/// </summary>
		protected DataTable Tab(string t)
		{
			return engine.DataCache.Table(t);
		}

		/// <summary>
		/// A value of a row (null when empty or missing).
		/// </summary>
		object Raw(string t, string c, int row)
		{
			DataTable tab = Tab(t);
			int i = tab == null  ||  row >= tab.Rows.Count ? -1 : tab.Columns.IndexOf(c);
			object v = i < 0 ? null : tab.Rows[row][i];
			return v == DBNull.Value ? null : v;
		}

		protected double V(string t, string c, int row = 0)
		{
			object v = Raw(t, c, row);
			if (v is double)
			{
				return (double)v;
			}
			double d;
			return v is int ? (int)v : v != null  &&  double.TryParse(v.ToString(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out d) ? d : 0.0;
		}

		protected string Str(string t, string c, int row = 0)
		{
			object v = Raw(t, c, row);
			return v == null ? string.Empty : Convert.ToString(v, CultureInfo.InvariantCulture);
		}

		protected int RowCount(string t)
		{
			DataTable tab = Tab(t);
			return tab == null ? 0 : tab.Rows.Count;
		}

		/// <summary>
		/// The sum of a column over the slips of a table, each taken at the taxpayer's share
		/// (column Perc of joint T5 and T3 slips: empty = all, -1 = none).
		/// </summary>
		protected double Slips(string t, string c)
		{
			DataTable tab = Tab(t);
			if (tab == null  ||  tab.Columns[c] == null)
			{
				return 0.0;
			}
			bool perc = tab.Columns["Perc"] != null;
			double sum = 0.0;
			for (int i = 0; i < tab.Rows.Count; i++)
			{
				double share = 1.0;
				string p = perc ? Str(t, "Perc", i).Trim().TrimEnd('%') : string.Empty;
				double d;
				if (p.Length > 0  &&  double.TryParse(p, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
				{
					share = d < 0 ? 0.0 : d / 100.0;
				}
				sum += V(t, c, i) * share;
			}
			return sum;
		}

		protected double Slips(string t, params string[] cols)
		{
			double sum = 0.0;
			foreach (string c in cols)
			{
				sum += Slips(t, c);
			}
			return sum;
		}

		/// <summary>
		/// True for a checked box: as <see cref="TaxEngineManager.IsChecked"/>, a value other than empty,
		/// "No", "N", "0", "false" or "###".
		/// </summary>
		protected bool Yes(string t, string c, int row = 0)
		{
			string v = Str(t, c, row).Trim().ToLowerInvariant();
			return v.Length > 0  &&  v != "no"  &&  v != "n"  &&  v != "0"  &&  v != "false"  &&  v != "###";
		}

		/// <summary>
		/// Writes a computed amount (rounded to the cent) in row 0 without starting a new
		/// calculation; the engine sends the notices of the values that changed.
		/// </summary>
		protected void Put(string t, string c, double v)
		{
			DataTable tab = Tab(t) ?? engine.DataCache.EnsureTable(t, false);
			int i = tab.Columns.IndexOf(c);
			DataColumn col = i < 0 ? TaxDataRep.EnsureColumn(tab, c, v) : tab.Columns[i];
			if (tab.Rows.Count == 0)
			{
				tab.Rows.Add(tab.NewRow());
			}
			object val = col.DataType == typeof(double) ? (object)Math.Round(v, 2) : col.DataType == typeof(int) ? (object)(int)Math.Round(v) : Math.Round(v, 2).ToString(CultureInfo.InvariantCulture);
			if (!Equals(tab.Rows[0][col], val))
			{
				tab.Rows[0][col] = val;
			}
		}

		/// <summary>
		/// Writes and returns the sum of the given lines of a table.
		/// </summary>
		protected double Total(string t, string c, params string[] parts)
		{
			double sum = 0.0;
			foreach (string p in parts)
			{
				sum += V(t, p);
			}
			Put(t, c, sum);
			return sum;
		}

		protected static double Pos(double v)
		{
			return v > 0 ? v : 0.0;
		}

		/// <summary>
		/// Tax on an income at progressive rates: rates[i] applies up to tops[i], the last rate above.
		/// </summary>
		protected static double BracketTax(double income, double[] tops, double[] rates)
		{
			double tax = 0.0, low = 0.0;
			for (int i = 0; i < rates.Length; i++)
			{
				double top = i < tops.Length ? tops[i] : double.MaxValue;
				if (income > low)
				{
					tax += (Math.Min(income, top) - low) * rates[i];
				}
				low = top;
			}
			return tax;
		}

		/// <summary>
		/// Age at the end of the tax year from a yyyyMMdd date; -1 when unknown.
		/// </summary>
		protected static int AgeOf(string dob)
		{
			int y;
			return dob != null  &&  dob.Length >= 4  &&  int.TryParse(dob.Substring(0, 4), out y)  &&  y > 1800 ? TaxEngineManager.TAX_YEAR - y : -1;
		}

		protected int Age
		{
			get { return AgeOf(Str("UserInfo", "DateOfBirth")); }
		}

		/// <summary>
		/// Married or common-law (UserInfo.MaritalStatus "1" or "2").
		/// </summary>
		protected bool IsMarried
		{
			get
			{
				string ms = Str("UserInfo", "MaritalStatus");
				return ms == "1"  ||  ms == "2";
			}
		}

		protected double Amounts(string detailsTable)
		{
			return Slips(detailsTable, "Amount");
		}

		protected bool IsQuebec
		{
			get { return prov == "QC"; }
		}

		/// <summary>
		/// The linked spouse's return; null when the return is not linked.
		/// </summary>
		protected TaxEngineManager Spouse
		{
			get { return engine.IsLinkedReturns ? engine.SpouseEngineMgr : null; }
		}

		/// <summary>
		/// The spouse's net income: from the linked return, else as entered.
		/// </summary>
		protected double SpouseNetIncome
		{
			get
			{
				if (Spouse != null)
				{
					return Spouse.GetValue("UserNetIncome", "Line236");
				}
				return Yes("UserInfo", "SpouseNoInc") ? 0.0 : V("UserInfo", "SpouceNetIncome");
			}
		}

		/// <summary>
		/// True when this return claims the amounts for the children shared with a linked spouse:
		/// the spouse with the higher net income claims them.
		/// </summary>
		protected bool ClaimsChildren
		{
			get
			{
				if (Spouse == null)
				{
					return true;
				}
				double me = V("UserNetIncome", "Line236"), sp = SpouseNetIncome;
				return me > sp  ||  (me == sp  &&  engine.ID < Spouse.ID);
			}
		}
		#endregion

		#region Pension split (T1032)
		/// <summary>
		/// The T1032 holding the pension split this return receives: the linked spouse's when the
		/// spouse is the pensioner (LSp checked), else this return's own when it is not linked and
		/// is the receiving spouse; null when it receives none.
		/// </summary>
		TaxEngineManager Receiving()
		{
			TaxEngineManager e = Spouse ?? engine;
			if (!e.IsChecked("T1032", "LSplit"))
			{
				return null;
			}
			return e.IsChecked("T1032", "LSp") == (e != engine) ? e : null;
		}

		/// <summary>
		/// The T1032 of the pensioner (or of a receiving spouse whose return is not linked): line A
		/// (L6802, eligible pension income, or the sum of its parts), C (L_C), the elected split E
		/// (L_E: the pensioner's is half of C unless L_E_1 = "Yes" keeps the amount entered; at most
		/// half of C), line M (L6804, tax deducted) and the tax that goes with the split (L_N).
		/// </summary>
		void SplitPension()
		{
			if (!Yes("T1032", "LSplit")  ||  (!Yes("T1032", "LSp")  &&  Spouse != null))
			{
				return;
			}
			double a = V("T1032", "L6802");
			if (a == 0)
			{
				a = Total("T1032", "L6802", "L6802_1", "L6802_2", "L6802_3", "L6802_4", "L6802_5", "L6802_6");
			}
			Put("T1032", "L_C", a);
			double e = Yes("T1032", "L_E_1")  ||  !Yes("T1032", "LSp") ? Pos(V("T1032", "L_E")) : a / 2;
			e = a > 0 ? Math.Min(e, a / 2) : e;
			Put("T1032", "L_E", e);
			double m = Pos(V("T1032", "L6804_1") - V("T1032", "L6804_2") + V("T1032", "L6804_3"));
			Put("T1032", "L6804", m);
			Put("T1032", "L_N", a > 0 ? m * e / a : 0.0);
		}
		#endregion

		#region Total income (line 150)
		void Income()
		{
			int age = Age;
			bool senior = age >= 65;
			const string I = "UserIncome";
			Put(I, "Line101", Slips("T4", "Line14"));
			Put(I, "Line102", Slips("T4", "Line42"));
			// line 104: other employment income
			Put("UserT1Line104", "Line02", Slips("UserT4A", "Line28_1"));
			Put("UserT1Line104", "Line03", Slips("UserT4PS", "Line35"));
			double l104 = V("UserT1Line104", "Line01") + V("UserT1Line104", "Line02") + V("UserT1Line104", "Line03") + V("UserT1Line104", "Line04")
				+ V("UserT1Line104", "Line05") + V("UserT1Line104", "Line06") + V("UserT1Line104", "Foreign")
				+ Pos(Slips("UserT4A", "Line104") - V("UserT1Line104", "GrantExp")) + Pos(Slips("UserT4A", "Line107") - V("UserT1Line104", "WLPPExp"));
			Put(I, "Line104", l104);
			Put(I, "Line113", Slips("UserT4AOAS", "Line18"));
			Put(I, "Line114", Slips("UserT4AP", "Line20"));
			// line 115: pension income; RRIF and RRSP annuity payments are pension income at 65 or
			// when received because of the spouse's death, else they go to lines 130 and 129.
			double rif = Slips("UserT4RIF", "Line16");
			bool rif115 = senior  ||  AnyChecked("UserT4RIF", "Line22_1");
			bool rsp115 = senior  ||  AnyChecked("UserT4RSP", "Line16_1");
			bool ann115 = senior  ||  AnyChecked("T5", "Line19_1");
			if (RowCount("UserT4A") > 0)
			{
				Put("UserT1Line115", "Line01", Slips("UserT4A", "Line16", "Line24", "Line24_1", "Line133", "Line133_1"));
			}
			Put("UserT1Line115", "Line02", (rif115 ? rif : 0) + (rsp115 ? Slips("UserT4RSP", "Line16") : 0));
			Put("UserT1Line115", "Line03", ann115 ? Slips("T5", "Line19") : 0);
			Put("UserT1Line115", "Line04", Slips("UserT3", "Line31"));
			double l115 = 0;
			foreach (string c in new string[] { "Line01", "Line02", "Line03", "Line04", "Line05", "Line05_1", "Line06", "Line07" })
			{
				l115 += V("UserT1Line115", c);
			}
			Put(I, "Line115", l115);
			// line 116: elected split-pension amount received from the spouse
			SplitPension();
			TaxEngineManager pen = Receiving();
			Put(I, "Line116", pen == null ? 0 : pen.GetValue("T1032", "L_E"));
			if (RowCount("RC62") > 0)
			{
				Put(I, "Line117", Slips("RC62", "Line10"));
			}
			Put(I, "Line119", Slips("UserT4E", "Line14"));
			// dividends: taxable amounts, eligible ones also on line 180
			double elig = Dividends("T5", "Line25", "Line24", EligibleGrossUp) + Dividends("UserT3", "Line50", "Line49", EligibleGrossUp) + Slips("UserT4PS", "Line31");
			double other = Dividends("T5", "Line11", "Line10", OtherGrossUp) + Dividends("UserT3", "Line32", "Line23", OtherGrossUp) + Slips("UserT4PS", "Line25") * OtherGrossUp;
			Put(I, "Line180", elig);
			Put(I, "Line120", elig + other + V(I, "Line120_1"));
			Put(I, "Line121", Slips("T5", "Line13", "Line14", "Line15", "Line17") + (ann115 ? 0 : Slips("T5", "Line19")) + Slips("UserT3", "Line25", "Line25_1") + Slips("UserT4PS", "Line37") + V(I, "Line121_1")
				+ (T5008Gain(true) ?? 0));
			if (RowCount("UserT4A") > 0)
			{
				Put(I, "Line125", Slips("UserT4A", "Line131"));
			}
			// line 126: the filer's share (Perc) of the rental statements' net income (T776 page 1 has no expenses)
			if (RowCount("T776") > 0)
			{
				Put(I, "Line126", Slips("T776", "Gross"));
			}
			// line 127: half of the capital gains of the slips, of those not on a slip and of Schedule 3
			// (line 132: the T5008 slips' when there are any); nil for a net loss
			double? s3 = T5008Gain(false);
			if (s3 != null)
			{
				Put("UserSchedule3", "Line132", s3.Value);
			}
			Put(I, "Line127", Pos(0.5 * (Slips("T5", "Line18") + Slips("UserT3", "Line21") + Slips("UserT4PS", "Line34", "Line38") + V(I, "Line127_1")
				+ V("UserSchedule3", "Line132"))));
			// line 129: RRSP income
			Put(I, "Line129_1", Slips("UserT4RSP", "Line18", "Line20", "Line22", "Line26", "Line28", "Line34") + (rsp115 ? 0 : Slips("UserT4RSP", "Line16")));
			Put(I, "Line129_2", Pos(V("UserSchedule7", "HBPmin") - V("UserSchedule7", "Line6")));
			Put(I, "Line129_3", Pos(V("UserSchedule7", "LLPmin") - V("UserSchedule7", "Line7")));
			Total(I, "Line129", "Line129_1", "Line129_2", "Line129_3", "Line129_4");
			// line 130: other income; L105_2 is the taxable part of the scholarships
			const string O = "UserT1Line130";
			Put(O, "L105", Slips("UserT4A", "Line105"));
			Put(O, "L105_1", Pos(V(O, "L105") - V(O, "L105_2")));
			Put(O, "L105_T", V(O, "L105") - V(O, "L105_1"));
			if (RowCount("UserT4A") > 0)
			{
				Put(O, "Line01", Slips("UserT4A", "Line18", "Line26", "Line27", "Line28", "Line40", "Line42", "Line106", "Line109", "Line123", "Line127", "Line130", "Line134", "Line154") + V(O, "L105_T"));
			}
			Put(O, "Line02", Slips("UserT3", "Line22", "Line26"));
			Put(O, "Line03", (rif115 ? 0 : rif) + Slips("UserT4RIF", "Line18", "Line20"));
			double l130 = V(O, "Line01") + V(O, "Line02") + V(O, "Line03") + V(O, "Line04");
			Put(I, "Line130", l130);
			// lines 135, 139 and 137: the T2125 statements (T2124P1 rows 0 to 5 business, with the gross on
			// line 162; 6 to 11 commission; 12 to 17 professional) once one of them is filled
			if (RowCount("T2124P1") > 0)
			{
				Put(I, "Line135", Statements(0));
				Put(I, "Line162", V(I, "Line135"));
			}
			if (RowCount("T2124P1") > 6)
			{
				Put(I, "Line139", Statements(6));
			}
			if (RowCount("T2124P1") > 12)
			{
				Put(I, "Line137", Statements(12));
			}
			// lines 144 to 147: income deducted again at line 250
			Put(I, "Line144", Slips("UserT5007", "Line10"));
			Put(I, "Line145", Slips("UserT5007", "Line11"));
			Put(I, "Line146", Slips("UserT4AOAS", "Line21"));
			Total(I, "Line147", "Line144", "Line145", "Line146");
			Total(I, "Line150", "Line101", "Line104", "Line113", "Line114", "Line115", "Line116", "Line117", "Line119", "Line120", "Line121",
				"Line122", "Line125", "Line126", "Line127", "Line128", "Line129", "Line130", "Line135", "Line137", "Line139", "Line141", "Line143", "Line147");
		}

		/// <summary>
		/// Taxable dividends of slips: the taxable box, or the actual amount grossed up where the
		/// slip gives only that.
		/// </summary>
		double Dividends(string t, string taxable, string actual, double grossUp)
		{
			double sum = Slips(t, taxable);
			return sum != 0 ? sum : Slips(t, actual) * grossUp;
		}

		/// <summary>
		/// The net gain (box 21 proceeds less box 20 cost and the outlays) of the T5008 slips of one
		/// kind: investment income for those marked "Investment" (or answered No), else capital
		/// gains; null when there is no slip of that kind.
		/// </summary>
		double? T5008Gain(bool investment)
		{
			double? sum = null;
			for (int i = 0; i < RowCount("T5008"); i++)
			{
				string g = Str("T5008", "CapG", i).Trim().ToLowerInvariant();
				if ((g.StartsWith("inv")  ||  g.StartsWith("rev")  ||  (g.Length > 0  &&  !Yes("T5008", "CapG", i))) == investment)
				{
					sum = (sum ?? 0) + V("T5008", "Line21", i) - V("T5008", "Line20", i) - V("T5008", "Line21_1", i);
				}
			}
			return sum;
		}

		/// <summary>
		/// The income of the six T2125 statements from T2124P1 row <paramref name="first"/>: sales,
		/// commissions or fees (La) and other income (line 8230: L8230 and the recapture L8230_1). Their
		/// page 1 has no expense lines, so the net income is the gross.
		/// </summary>
		double Statements(int first)
		{
			double sum = 0.0;
			for (int i = first; i < first + 6; i++)
			{
				sum += V("T2124P1", "La", i) + V("T2124P1", "L8230", i) + V("T2124P1", "L8230_1", i);
			}
			return sum;
		}

		bool AnyChecked(string t, string c)
		{
			for (int i = 0; i < RowCount(t); i++)
			{
				string v = Str(t, c, i);
				if (v == "Yes"  ||  v == "Y"  ||  v == "1"  ||  v == "True")
				{
					return true;
				}
			}
			return false;
		}
		#endregion

		#region Net income (line 236)
		/// <summary>
		/// Self-employment net income (lines 135 to 143) and the CPP contributions due on it
		/// (Schedule 8: line 421, half deducted at line 222 and half credited at line 310).
		/// </summary>
		double SelfEmployedCpp()
		{
			double se = V("UserIncome", "Line135") + V("UserIncome", "Line137") + V("UserIncome", "Line139") + V("UserIncome", "Line141") + V("UserIncome", "Line143");
			int age = Age;
			if (se <= 0  ||  IsQuebec  ||  (age >= 0  &&  (age < 18  ||  age > 70)))
			{
				return 0.0;
			}
			double pensionable = Slips("T4", "Line26");
			if (pensionable == 0)
			{
				pensionable = Slips("T4", "Line14");
			}
			double due = 2 * CppRate * Pos(Math.Min(Ympe, pensionable + se) - CppExemption);
			return Pos(due - 2 * Math.Min(CppMax, Slips("T4", "Line16")));
		}

		void NetIncome()
		{
			const string N = "UserNetIncome";
			Put(N, "Line206", Slips("T4", "Line52") + Slips("UserT4A", "Line34"));
			Put(N, "Line207_1", Slips("T4", "Line20") + Slips("UserT4A", "Line32"));
			Total(N, "Line207", "Line207_1", "Line207_O");
			Put(N, "Line208", Rrsp());
			Put(N, "Line210", Yes("T1032", "LSplit")  &&  Yes("T1032", "LSp") ? V("T1032", "L_E") : 0.0);
			Put(N, "Line212_3", Slips("T4", "Line44"));
			Put(N, "Line212", V(N, "Line212_1") + V(N, "Line212_3") + (IsQuebec ? V(N, "Line212_2") : 0));
			if (RowCount("RC62") > 0)
			{
				Put(N, "Line213", Slips("RC62", "Line12"));
			}
			double cpp = SelfEmployedCpp();
			Put("UserTaxResult", "Line421", cpp);
			Put(N, "Line222", cpp / 2);
			if (RowCount("L221_2Details") > 0)
			{
				Put(N, "Line221", Amounts("L221_2Details"));
			}
			// line 229: the T777's total (line 25) once it is filled
			if (Raw("T777", "Line25_3", 0) != null)
			{
				Put(N, "Line229", V("T777", "Line25_3"));
			}
			Put(N, "Line232_3", V("T1206", "L6836"));
			Put(N, "Line232_6", Slips("UserT4AOAS", "Line20") + Slips("UserT4E", "Line30"));
			Put(N, "Line232", Total(N, "Line232", "Line232_1", "Line232_2", "Line232_3", "Line232_4", "Line232_5", "Line232_6", "Line232_7", "Line232_8",
				"Line232_9", "Line232_10") + engine.GetDetailedAmount("L232Details"));
			double l233 = Total(N, "Line233", "Line207", "Line208", "Line210", "Line212", "Line213", "Line214", "Line215", "Line217", "Line219",
				"Line220", "Line221", "Line222", "Line224", "Line229", "Line231", "Line232");
			double l234 = V("UserIncome", "Line150") - l233;
			Put(N, "Line234", l234);
			// line 235: OAS recovery (15% of net income over the threshold) and EI benefits repaid
			// (30% of the regular benefits of slips with a repayment rate, over their threshold)
			double oas = Math.Min(V("UserIncome", "Line113"), 0.15 * Pos(l234 - OasThreshold));
			double ei = 0.0;
			for (int i = 0; i < RowCount("UserT4E"); i++)
			{
				if (V("UserT4E", "Line7", i) > 0)
				{
					ei += V("UserT4E", "Line15", i) == 0 ? V("UserT4E", "Line14", i) : V("UserT4E", "Line15", i);
				}
			}
			ei = 0.30 * Math.Min(ei, Pos(l234 - EiRepayThreshold));
			Put(N, "Line235", oas + ei);
			Put(N, "Line236", l234 - oas - ei);
		}

		/// <summary>
		/// Schedule 7: RRSP/PRPP contributions available (Line1 unused from before, Line2 and Line3
		/// this year's, from RRSP1Details and RRSP2Details), HBP/LLP repayments (Line6, Line7),
		/// transfers (Line11); the contributions deducted (Line10, all the limit allows with MaxIt)
		/// stay within the deduction limit (Limit). Line12 is the deduction (line 208), Line13 the
		/// contributions carried forward.
		/// </summary>
		double Rrsp()
		{
			const string S = "UserSchedule7";
			if (RowCount("RRSP1Details") > 0)
			{
				Put(S, "Line2", Amounts("RRSP1Details"));
			}
			if (RowCount("RRSP2Details") > 0)
			{
				Put(S, "Line3", Amounts("RRSP2Details"));
			}
			Put(S, "Line4", V(S, "Line2") + V(S, "Line3") + Math.Min(2500, V(S, "Line3_1") + V(S, "Line3_2")));
			double avail = Total(S, "Line5", "Line1", "Line4");
			double repaid = Total(S, "Line8", "Line6", "Line7");
			double l9 = Pos(avail - repaid);
			Put(S, "Line9", l9);
			double transfers = Math.Min(V(S, "Line11"), l9);
			double most = Math.Min(Pos(V(S, "Limit")), l9 - transfers);
			double claim = Yes(S, "MaxIt") ? most : Math.Min(Pos(V(S, "Line10")), most);
			if (Yes(S, "MaxIt"))
			{
				Put(S, "Line10", claim);
			}
			Put(S, "Line12", claim + transfers);
			Put(S, "Line13", l9 - claim - transfers);
			return claim + transfers;
		}
		#endregion

		#region Taxable income (line 260)
		void TaxableIncome()
		{
			const string T = "UserTaxableIncome";
			Put(T, "Line244", Slips("T4", "Line43"));
			Put(T, "Line248", Slips("T4", "Line37"));
			Put(T, "Line249_1", Slips("T4", "Line39", "Line41"));
			Total(T, "Line249", "Line249_1", "Line249_2");
			Put(T, "Line250", V("UserIncome", "Line147"));
			Total(T, "Line251", "L5353", "L6792", "Line251_1");
			Total(T, "Line252", "Line5492", "Line5496", "Line252_1");
			Put(T, "Line256_2", 0.15 * V("UserT1Line115", "Line05") + 0.5 * V("UserT1Line115", "Line05_1"));
			Total(T, "Line256", "Line256_1", "Line256_2", "Line256_3", "Line256_4", "Line256_5", "Line256_6", "Line256_7");
			double l257 = Total(T, "Line257", "Line244", "Line248", "Line249", "Line250", "Line251", "Line252", "Line253", "Line254", "Line255", "Line256");
			Put(T, "Line260", Pos(V("UserNetIncome", "Line236") - l257));
		}
		#endregion

		#region Schedule 1: non-refundable credits
		void Credits()
		{
			const string F = "UserFederalTax";
			int age = Age;
			double net = V("UserNetIncome", "Line236");
			bool married = IsMarried;
			if (Spouse != null)
			{
				Put("UserInfo", "SpouceNetIncome", SpouseNetIncome);
			}
			Put(F, "Line300", BasicAmount);
			Put("UserFedWorkSheet", "Line316_1", DisabilitySupplement);
			Put(F, "Line301", age >= 65 ? Pos(AgeAmount - 0.15 * Pos(net - AgeThreshold)) : 0.0);
			Put(F, "Line303", married ? Pos(BasicAmount - SpouseNetIncome) : 0.0);
			Dependants(married);
			double cpp = Slips("T4", "Line16", "Line17");
			Put(F, "Line308", Math.Min(cpp, Slips("T4", "Line17") > 0 ? QppMax : CppMax));
			Put(F, "Line310", V("UserTaxResult", "Line421") / 2);
			Put(F, "Line312", Math.Min(Slips("T4", "Line18") + Slips("UserT4F", "Line18"), IsQuebec ? EiMaxQc : EiMax));
			Put(F, "Line375", IsQuebec ? Math.Min(Slips("T4", "Line55"), PpipMax) : 0.0);
			// line 314: pension income amount, on the eligible pension income less the split given away
			double pension = V("UserT1Line115", "Line01") + V("UserT1Line115", "Line04") + V("UserIncome", "Line116")
				+ (age >= 65 ? V("UserT1Line115", "Line02") + V("UserT1Line115", "Line03") : 0) - V("UserNetIncome", "Line210");
			Put(F, "Line314", Math.Min(PensionAmount, Pos(pension)));
			Put(F, "Line316", Yes(F, "L316") ? DisabilityAmount + (age >= 0  &&  age < 18 ? DisabilitySupplement : 0) : 0.0);
			Put(F, "Line363", Math.Min(EmploymentAmount, V("UserIncome", "Line101") + V("UserIncome", "Line104")));
			Put(F, "Line364_T4", Slips("T4", "Line84"));
			Total(F, "Line364_1", "Line364", "Line364_T4");
			double before = Total(F, "Line322", "Line300", "Line301", "Line303", "Line305", "Line306", "Line308", "Line310", "Line312", "Line313",
				"Line314", "Line315", "Line316", "Line318", "Line319", "Line362", "Line363", "Line364_1", "Line365", "Line367", "Line369", "Line370", "Line375");
			Tuition(before);
			Put(F, "Line324", DependantSum("TuiTr", "TuiTrCl"));
			Medical(net);
			if (Spouse != null  &&  married)
			{
				SpouseTransfer();
			}
			double l335 = Total(F, "Line335", "Line322", "Line323", "Line324", "Line326", "Line332");
			Put(F, "Line338", CreditRate * l335);
			Put(F, "Line349", Donations(net));
			Total(F, "Line350", "Line338", "Line349");
		}

		/// <summary>
		/// Schedule 2 of linked spouses (line 326): the amounts of the spouse's return that can be
		/// transferred (age, pension, disability, children's amounts, the tuition designated to this
		/// return) less what the spouse needs to bring the tax on the spouse's taxable income to
		/// zero after the spouse's own basic, CPP/EI, employment and transit amounts.
		/// </summary>
		void SpouseTransfer()
		{
			const string F = "UserFederalTax";
			TaxEngineManager sp = Spouse;
			double avail = sp.GetValue("UserSchedule11", "Line24");
			foreach (string c in new string[] { "Line301", "Line314", "Line316", "Line365", "Line367", "Line369", "Line370" })
			{
				avail += sp.GetValue(F, c);
			}
			double own = 0;
			foreach (string c in new string[] { "Line300", "Line308", "Line310", "Line312", "Line362", "Line363", "Line364_1", "Line375" })
			{
				own += sp.GetValue(F, c);
			}
			double l9 = Pos(avail - Pos(sp.GetValue("UserTaxableIncome", "Line260") - own));
			Put("UserSchedule2", "Line9", l9);
			Put(F, "Line326", l9);
		}

		/// <summary>
		/// The amounts for the Dependant rows: eligible dependant (305), infirm dependants 18 or
		/// older (306), disability amounts transferred (318, with "claim" = "Yes"; FWS_6 as the
		/// dialog worked it, else worked here), adoption (313), children's fitness (365) and arts
		/// (370) and the amount for children under 18 (367, with the family caregiver amount for
		/// an infirm child). The children's amounts go to one of linked spouses.
		/// </summary>
		void Dependants(bool married)
		{
			const string F = "UserFederalTax";
			double l305 = 0, l306 = 0, l318 = 0, l367 = 0;
			bool children = ClaimsChildren;
			for (int i = 0; i < RowCount("Dependant"); i++)
			{
				if (Str("Dependant", "fname", i).Length == 0  &&  Str("Dependant", "lname", i).Length == 0)
				{
					continue;
				}
				int age = AgeOf(Str("Dependant", "dob", i));
				bool infirm = Str("Dependant", "infirm", i) == "1"  ||  Str("Dependant", "infirm", i) == "2";
				double inc = Str("Dependant", "IncNil", i) == "Yes" ? 0 : Pos(V("Dependant", "inc", i));
				bool child = age >= 0  &&  age < 18;
				if (!married  &&  l305 == 0  &&  (child  ||  infirm))
				{
					l305 = Pos(BasicAmount + (infirm ? FamilyCaregiver : 0) - inc);
				}
				else if (infirm  &&  !child)
				{
					l306 += Pos(InfirmAmount - Pos(inc - InfirmThreshold));
				}
				if (child  &&  children)
				{
					l367 += ChildAmount + (infirm ? FamilyCaregiver : 0);
				}
				if (infirm  &&  Str("Dependant", "claim", i) == "Yes")
				{
					double t = V("Dependant", "FWS_6", i);
					l318 += t > 0 ? t : Pos(DisabilityAmount + (child ? DisabilitySupplement : 0) - Pos(inc - BasicAmount));
				}
			}
			Put(F, "Line305", l305);
			Put(F, "Line306", l306);
			Put(F, "Line318", l318);
			Put(F, "Line367", l367);
			Put(F, "Line313", children ? DependantSum("Adp", null, AdoptionMax) : 0);
			Put(F, "Line365", children ? DependantSum("Fitn", null, FitnessMax) : 0);
			Put(F, "Line370", children ? DependantSum("Art", null, ArtsMax) : 0);
		}

		/// <summary>
		/// The sum of a Dependant column over the rows whose flag column is not "No" (all rows
		/// without a flag), each at most <paramref name="max"/>.
		/// </summary>
		double DependantSum(string col, string flag, double max = double.MaxValue)
		{
			double sum = 0;
			for (int i = 0; i < RowCount("Dependant"); i++)
			{
				if (flag == null  ||  Str("Dependant", flag, i) != "No")
				{
					sum += Math.Min(max, Pos(V("Dependant", col, i)));
				}
			}
			return sum;
		}

		/// <summary>
		/// Schedule 11: tuition (Line2: T2202 slips and other fees), education and textbook amounts
		/// (Line3 part-time, Line4 full-time months), this year's total (Line5), with the amounts
		/// carried forward (Line1) the total available (Line8); the claim (Line10, line 323) is what
		/// brings the tax on taxable income to zero after the other credits; Line17 (entered) goes
		/// to a parent or spouse, at most 5,000 of this year's; Line25 is carried forward.
		/// </summary>
		void Tuition(double otherCredits)
		{
			const string S = "UserSchedule11";
			Put(S, "Line2_3", Slips("T2202", "LineA"));
			Put(S, "Line3_3", Slips("T2202", "LineB"));
			Put(S, "Line6_3", Slips("T2202", "LineC"));
			double tuition = Total(S, "Line2", "Line2_2", "Line2_3");
			double pt = Total(S, "Line3_1", "Line3_2", "Line3_3");
			double ft = Total(S, "Line6_1", "Line6_2", "Line6_3");
			Put(S, "Line3", pt * 140);
			Put(S, "Line4", ft * 465);
			double current = Total(S, "Line5", "Line2", "Line3", "Line4");
			double avail = Total(S, "Line8", "Line1", "Line5");
			double claim = Math.Min(avail, Pos(V("UserTaxableIncome", "Line260") - otherCredits));
			Put(S, "Line10", claim);
			double transfer = Math.Min(Pos(V(S, "Line17")), Math.Min(5000, Pos(current - Pos(claim - V(S, "Line1")))));
			Put(S, "Line24", transfer);
			Put(S, "Line25", Pos(avail - claim - transfer));
			Put("UserFederalTax", "Line323", claim);
		}

		/// <summary>
		/// Medical expenses: the return's own (attendant care, van and moving within their caps,
		/// other expenses, T4 box 85), less those given to the spouse (Line330_TF), plus those
		/// taken from the spouse (Line330_FS: the linked spouse's Line330_TF), plus those of
		/// claimed children under 18, make Line330; Line331 holds the other dependants' over their
		/// own threshold; Line332 the allowable amount over the lesser of 3% of net income and 2,152.
		/// </summary>
		void Medical(double net)
		{
			const string F = "UserFederalTax";
			if (Spouse != null)
			{
				Put(F, "Line330_FS", Spouse.GetValue(F, "Line330_TF"));
				Put(F, "Line330_PS", Spouse.GetValue(F, "Line330_TP"));
			}
			double own = Math.Min(V(F, "Line330_A"), TaxGlobalContants.MedicalExpAtt) + Math.Min(V(F, "Line330_A2"), TaxGlobalContants.MedicalExpAtt)
				+ Math.Min(V(F, "Line330_V"), TaxGlobalContants.MedicalExpVan) + Math.Min(V(F, "Line330_V2"), TaxGlobalContants.MedicalExpVan)
				+ Math.Min(V(F, "Line330_M"), TaxGlobalContants.MedicalExpMov) + Math.Min(V(F, "Line330_M2"), TaxGlobalContants.MedicalExpMov)
				+ V(F, "Line330_O") + Slips("T4", "Line85");
			double l331 = 0;
			for (int i = 0; i < RowCount("Dependant"); i++)
			{
				if (Str("Dependant", "MedClm", i) != "Yes")
				{
					continue;
				}
				double med = V("Dependant", "med", i);
				int age = AgeOf(Str("Dependant", "dob", i));
				if (age >= 0  &&  age < 18)
				{
					own += med;
				}
				else
				{
					l331 += Pos(med - Math.Min(MedicalThreshold, MedicalRate * Pos(V("Dependant", "inc", i))));
				}
			}
			double l330 = Pos(own - V(F, "Line330_TF") + V(F, "Line330_FS"));
			Put(F, "Line330", l330);
			Put(F, "Line331", l331);
			Put(F, "Line332", Pos(l330 - Math.Min(MedicalThreshold, MedicalRate * Pos(net))) + l331);
		}

		/// <summary>
		/// Schedule 9: donations of slips (Line1_1) and others (Line1_2, from S9Details), with the
		/// amounts carried from last year (FromLastY) and from the spouse (FromSp: the linked
		/// spouse's ToSp), less those given to the spouse (ToSp) and carried to next year (ToNextY),
		/// make the claim (Claim), allowed up to 75% of net income (Line3 limit, Line4 allowed);
		/// cultural and ecological gifts (Line342) are added without limit (Line9). The credit is
		/// 15% of the first 200 and 29% of the rest.
		/// </summary>
		double Donations(double net)
		{
			const string S = "UserSchedule9";
			if (Spouse != null)
			{
				Put(S, "FromSp", Spouse.GetValue(S, "ToSp"));
			}
			Put(S, "Line1_1", Slips("T4", "Line46") + Slips("UserT4A", "Line46") + Slips("T5013", "Line103"));
			if (RowCount("S9Details") > 0)
			{
				Put(S, "Line1_2", Amounts("S9Details"));
			}
			double l1 = Total(S, "Line1", "Line1_1", "Line1_2", "Line1_3", "Line1_4");
			double claim = Pos(l1 + V(S, "FromLastY") + V(S, "FromSp") - V(S, "ToSp") - V(S, "ToNextY"));
			Put(S, "Claim", claim);
			Put(S, "Line3", 0.75 * Pos(net));
			Put(S, "Line4", Math.Min(claim, V(S, "Line3")));
			double total = Total(S, "Line9", "Line4", "Line342");
			return 0.15 * Math.Min(200, total) + 0.29 * Pos(total - 200);
		}
		#endregion

		#region Net federal tax (line 420)
		void NetFederalTax()
		{
			const string N = "UserNetFederalTax";
			Put(N, "Line404", BracketTax(V("UserTaxableIncome", "Line260"), FedBrackets, FedRates));
			Put(N, "Line350", V("UserFederalTax", "Line350"));
			double elig = V("UserIncome", "Line180");
			Put(N, "Line425", EligibleDtc * elig + OtherDtc * (V("UserIncome", "Line120") - elig));
			// line 427: federal logging tax credit, once the logging income or tax is entered (Line406_2, Line406_3)
			if (Raw(N, "Line406_2", 0) != null  ||  Raw(N, "Line406_3", 0) != null)
			{
				Put(N, "Line427", Math.Min(LoggingTaxShare * V(N, "Line406_3"), LoggingIncomeRate * V(N, "Line406_2")));
			}
			double basic = Pos(V(N, "Line404") + V(N, "Line424") - V(N, "Line350") - V(N, "Line425") - V(N, "Line426") - V(N, "Line427"));
			Put(N, "Line429", basic);
			// foreign tax credit (T2209) on non-business income, of the slips and the countries entered,
			// then on business income by country, each at most the federal tax left on that income
			double foreignTax = Slips("T5", "Line16") + Slips("UserT3", "Line34") + Slips("UserT4PS", "Line39") + Slips("T2209", "ForTcn1", "ForTcn2", "ForTcn3");
			double foreignInc = Slips("T5", "Line15") + Slips("UserT3", "Line25", "Line25_1") + Slips("UserT4PS", "Line37") + Slips("T2209", "ForIcn1", "ForIcn2", "ForIcn3");
			double net = V("UserNetIncome", "Line236");
			double nonBusiness = net > 0 ? Math.Min(foreignTax, basic * Math.Min(1.0, foreignInc / net)) : 0.0;
			double business = net > 0 ? Math.Min(Slips("T2209", "ForBTcn1", "ForBTcn2", "ForBTcn3"),
				Math.Min(basic * Math.Min(1.0, Slips("T2209", "ForBIcn1", "ForBIcn2", "ForBIcn3") / net), basic - nonBusiness)) : 0.0;
			Put(N, "Line431", nonBusiness + business);
			double l406 = Pos(basic - V(N, "Line431"));
			Put(N, "Line406", l406);
			// political contributions: 75% of the first 400, 50% of the next 350, 1/3 of the rest, at most 650
			double pol = V(N, "Line409");
			double l410 = Math.Min(650, 0.75 * Math.Min(pol, 400) + 0.5 * Math.Min(Pos(pol - 400), 350) + Pos(pol - 750) / 3);
			Put(N, "Line410", Math.Min(l410, l406));
			Put(N, "Line416", Pos(l406 - V(N, "Line410") - V(N, "Line412") - V(N, "Line414")));
			Total(N, "Line420", "Line416", "Line418");
		}
		#endregion

		#region Refund or balance owing (lines 435 to 485)
		void Result()
		{
			const string R = "UserTaxResult";
			Put(R, "Line420", V("UserNetFederalTax", "Line420"));
			Put(R, "Line422", V("UserNetIncome", "Line235"));
			double prov = ProvincialTax();
			Put("P428", "Line428", prov);
			Put(R, "Line428", prov);
			double l435 = Total(R, "Line435", "Line420", "Line421", "Line422", "Line428");
			// tax deducted: slips, plus or less the tax that goes with a split pension
			double slips = Slips("T4", "Line22") + Slips("UserT4A", "Line22") + Slips("UserT4AOAS", "Line22") + Slips("UserT4AP", "Line22")
				+ Slips("UserT4E", "Line22") + Slips("UserT4RSP", "Line30") + Slips("UserT4RIF", "Line28") + Slips("UserT4F", "Line22");
			double split = Yes("T1032", "LSplit")  &&  Yes("T1032", "LSp") ? -V("T1032", "L_N") : 0.0;
			TaxEngineManager pen = Receiving();
			if (pen != null)
			{
				split += pen.GetValue("T1032", "L_N");
			}
			Put(R, "Line437_3", slips);
			Put(R, "Line437_4", split);
			Total(R, "Line437", "Line437_1", "Line437_3", "Line437_4");
			Put(R, "Line440", IsQuebec ? QuebecAbatement * V("UserNetFederalTax", "Line406") : 0.0);
			// CPP and EI overpaid by employees
			double pensionable = Slips("T4", "Line26") == 0 ? Slips("T4", "Line14") : Slips("T4", "Line26");
			Put(R, "Line448", IsQuebec || RowCount("T4") == 0 ? 0.0 : Pos(Slips("T4", "Line16") - Math.Min(CppMax, CppRate * Pos(Math.Min(Ympe, pensionable) - CppExemption))));
			Put(R, "Line450_1", Slips("T4", "Line24"));
			double insurable = V(R, "Line450_1") == 0 ? Slips("T4", "Line14") : V(R, "Line450_1");
			Put(R, "Line450", RowCount("T4") == 0 ? 0.0 : Pos(Slips("T4", "Line18") - Math.Min(IsQuebec ? EiMaxQc : EiMax, (IsQuebec ? EiRateQc : EiRate) * Math.Min(EiMaxInsurable, insurable))));
			// refundable medical expense supplement
			double earned = V("UserIncome", "Line101") + V("UserIncome", "Line104") + V("UserIncome", "Line135") + V("UserIncome", "Line137")
				+ V("UserIncome", "Line139") + V("UserIncome", "Line141") + V("UserIncome", "Line143");
			double family = V("UserNetIncome", "Line236") + (IsMarried ? SpouseNetIncome : 0);
			Put(R, "Line452", earned < MedSupplementEarnings ? 0.0 : Pos(Math.Min(MedSupplementMax, 0.25 * (V("UserFederalTax", "Line332") + V("UserNetIncome", "Line215"))) - 0.05 * Pos(family - MedSupplementThreshold)));
			if (RowCount("L476Details") > 0)
			{
				Put(R, "Line476", Amounts("L476Details"));
			}
			Put(R, "Line479", ProvincialCredits());
			double l482 = Total(R, "Line482", "Line437", "Line440", "Line448", "Line450", "Line452", "Line453", "Line454", "Line456", "Line457", "Line476", "Line479");
			Put(R, "Line484", Pos(l482 - l435));
			Put(R, "Line485", Pos(l435 - l482));
		}
		#endregion
	}
}
