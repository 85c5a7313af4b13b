using System;
using System.Data;

namespace ZenleRex.TaxEngine
{
	/// <summary>
	/// Québec return (TP-1). The federal return gets the abatement (line 440) and no line 428;
	/// the TP-1 goes to TP_D, from the RL slips and the federal lines:
	/// <list type="bullet">
	/// <item>Line101 employment income (RL-1 box A with Line101_1 and Line101_2; the T4s without RL-1),
	/// Line199 total income (federal 150 with Line101 in place of federal 101), Line201 deduction for
	/// workers (6% of Line101, at most 1,130), Line275 net income (less the federal deductions 233),
	/// Line299 taxable income (less the federal deductions 257);</item>
	/// <item>Line401 tax at 16% up to 41,095, 20% up to 82,190, 24% above; Line350 basic amount 11,195,
	/// Line361 age (2,390 at 65 or older) and retirement income (at most 2,130) amounts less 15% of
	/// the family income over 32,480, Line381 medical expenses (federal 330) over 3% of the family
	/// income, Line377 the amounts, Line399 their credit at 20%; Line395 donations (20% of 200, 24% above);
	/// Line415 dividend tax credit (11.9% eligible, 8% other); Line432 Québec income tax;</item>
	/// <item>Line448 health contribution (on net income: 5% over 18,570 up to 100, over 40,000 up to
	/// 200, over 130,000 up to 1,000); Line450 total; Line451 tax withheld (RL-1 box E, RL-2 box J);
	/// Line474 refund, Line475 balance;</item>
	/// <item>RL-1 box O (RL1 LineO) the total of its sub-slip (the RL1O row of the slip), TP_D154 Line3 (line 154) their sum.</item>
	/// </list>
	/// The Require* answers tell which schedules and forms the data call for: a schedule is needed
	/// when its table (or the slips or federal lines feeding it) holds data.
	/// </summary>
	public class QuebecTaxProcessor : TaxFormProcessor
	{
		const string D = "TP_D";
		static readonly double[] QcTops = { 41095, 82190 };
		static readonly double[] QcRates = { 0.16, 0.20, 0.24 };

		public QuebecTaxProcessor(TaxEngineManager engMgr, int retId, bool newRet) : base(engMgr, retId) { }

		/// <summary>
		/// A processor of the return that does not attach itself to it.
		/// </summary>
		protected QuebecTaxProcessor(TaxEngineManager engMgr) : base(null, -1)
		{
			engine = engMgr;
			returnId = engMgr == null ? -1 : engMgr.ID;
		}

		/// <summary>
		/// The TP-1 is computed with the federal return; line 428 stays 0.
		/// </summary>
		protected override double ProvincialTax()
		{
			TP1();
			return 0.0;
		}

		public override void ClearInputFields()
		{
			base.ClearInputFields();
			ProvincialTaxProcessor.ClearProvincial(engine);
		}

		void TP1()
		{
			// RL-1 box O is the total of its sub-slip's boxes (the RL1O row of the same slip); line 154 takes it.
			DataTable o = Tab("RL1O"), rl1 = Tab("RL1");
			for (int i = 0; i < o.Rows.Count; i++)
			{
				double sum = 0;
				foreach (DataColumn c in o.Columns)
				{
					sum += V("RL1O", c.ColumnName, i);
				}
				while (rl1.Rows.Count <= i)
				{
					rl1.Rows.Add(rl1.NewRow());
				}
				rl1.Rows[i]["LineO"] = Math.Round(sum, 2).ToString(System.Globalization.CultureInfo.InvariantCulture);
			}
			Put("TP_D154", "Line3", Slips("RL1", "LineO"));
			double fed101 = V("UserIncome", "Line101");
			double emp = engine.RowCount("RL1") > 0 ? Slips("RL1", "LineA") : fed101;
			double l101 = V(D, "Line101_1") + V(D, "Line101_2") + emp;
			Put(D, "Line101", l101);
			double l199 = V("UserIncome", "Line150") - fed101 + l101;
			Put(D, "Line199", l199);
			Put(D, "Line201", Math.Min(1130, 0.06 * Pos(l101)));
			double l275 = l199 - V("UserNetIncome", "Line233") - V(D, "Line201");
			Put(D, "Line275", l275);
			double l299 = Pos(l275 - V("UserTaxableIncome", "Line257"));
			Put(D, "Line299", l299);
			double tax = BracketTax(l299, QcTops, QcRates);
			Put(D, "Line401", tax);
			Put(D, "Line350", 11195);
			int age = Age;
			double family = l275 + (engine.IsMaried ? SpouseNetIncome : 0);
			double pension = V("UserT1Line115", "Line01") + V("UserT1Line115", "Line04") + V("UserIncome", "Line116")
				+ (age >= 65 ? V("UserT1Line115", "Line02") + V("UserT1Line115", "Line03") : 0) - V("UserNetIncome", "Line210");
			Put(D, "Line361", Pos((age >= 65 ? 2390 : 0) + Math.Min(2130, Pos(pension)) - 0.15 * Pos(family - 32480)));
			Put(D, "Line381", Pos(V("UserFederalTax", "Line330") - 0.03 * Pos(family)));
			double amounts = Total(D, "Line377", "Line350", "Line361", "Line381");
			Put(D, "Line399", 0.20 * amounts);
			double don = V("UserSchedule9", "Line9");
			Put(D, "Line395", 0.20 * Math.Min(200, don) + 0.24 * Pos(don - 200));
			double elig = V("UserIncome", "Line180");
			Put(D, "Line415", 0.119 * elig + 0.08 * Pos(V("UserIncome", "Line120") - elig));
			double l432 = Pos(tax - V(D, "Line399") - V(D, "Line395") - V(D, "Line415"));
			Put(D, "Line432", l432);
			Put(D, "Line448", HealthContribution(l275));
			double l450 = Total(D, "Line450", "Line432", "Line448");
			double l451 = Slips("RL1", "LineE") + Slips("RL2", "LineJ");
			Put(D, "Line451", l451);
			Put(D, "Line474", Pos(l451 - l450));
			Put(D, "Line475", Pos(l450 - l451));
		}

		static double HealthContribution(double net)
		{
			if (net <= 18570)
			{
				return 0.0;
			}
			if (net <= 40000)
			{
				return Math.Min(100, 0.05 * (net - 18570));
			}
			if (net <= 130000)
			{
				return Math.Min(200, 100 + 0.05 * (net - 40000));
			}
			return Math.Min(1000, 200 + 0.05 * (net - 130000));
		}

		/// <summary>
		/// Recomputes the return and gives each rental statement (T776 / TP128 rows) and each
		/// business statement (T2124P1 / TP80 rows) with data the processor its keying summary reads.
		/// </summary>
		public virtual void ProcessForNetfile()
		{
			if (engine == null)
			{
				return;
			}
			Calculate(null);
			for (int i = 0; i < TaxFormT776Processor.T776COUNT; i++)
			{
				if (engine.GetProcessor("TP128", i) == null  &&  (Has(engine, "T776", i)  ||  Has(engine, "TP128", i)))
				{
					engine.SetProcessor("TP128", i, new TP128Processor(engine, i));
				}
			}
			for (int i = 0; i < 18; i++)
			{
				if (engine.GetProcessor("T2124P1", i) == null  &&  (Has(engine, "T2124P1", i)  ||  Has(engine, "TP80", i)))
				{
					engine.SetProcessor("T2124P1", i, new TP80Processor(engine, i));
				}
			}
		}

		/// <summary>
		/// True when a row of the table (any row with <paramref name="row"/> -1) holds a value:
		/// a non-zero amount or a text other than "", "No" or "0" (Seq and SIN not counted).
		/// </summary>
		internal static bool Has(TaxEngineManager eng, string table, int row = -1)
		{
			DataTable tab = eng == null ? null : eng.FindTable(table);
			if (tab == null)
			{
				return false;
			}
			for (int i = row < 0 ? 0 : row; i < tab.Rows.Count  &&  (row < 0  ||  i == row); i++)
			{
				foreach (DataColumn c in tab.Columns)
				{
					object v = tab.Rows[i][c];
					if (c.ColumnName == "Seq"  ||  c.ColumnName == "SIN"  ||  v == DBNull.Value)
					{
						continue;
					}
					string s = v.ToString().Trim();
					if (v is double ? (double)v != 0 : s.Length > 0  &&  s != "No"  &&  s != "0")
					{
						return true;
					}
				}
			}
			return false;
		}

		bool Has(params string[] tables)
		{
			foreach (string t in tables)
			{
				if (Has(engine, t))
				{
					return true;
				}
			}
			return false;
		}

		bool Fed(string t, string c)
		{
			return engine != null  &&  V(t, c) != 0;
		}

		public virtual bool RequireLE35 { get { return Has("LE35"); } }
		public virtual bool RequireLM53 { get { return Has("LM53"); } }
		public virtual bool RequiredLM { get { return Has("LM_3_M"); } }
		public virtual bool RequireSA { get { return Has("TP_A_A", "TP_A_B", "TP_A_C", "TP_A_D"); } }
		public virtual bool RequireSB { get { return Has("TP_B"); } }
		public virtual bool RequireSC { get { return Has("TP_C")  ||  QcChildCare; } }
		public virtual bool RequireSD { get { return Has("TP_SD"); } }
		public virtual bool RequireSE { get { return Has("TP_E"); } }
		public virtual bool RequireSE_att { get { return Has("TP_EAtt"); } }
		public virtual bool RequireSF { get { return Has("TP_F"); } }
		public virtual bool RequireSF_A { get { return Has("TP_F"); } }
		public virtual bool RequireSG { get { return Has("TP_G")  ||  Fed("UserIncome", "Line127"); } }
		public virtual bool RequireSH { get { return Has("TP_H"); } }
		public virtual bool RequireSJ { get { return Has("TP_J"); } }
		public virtual bool RequireSK { get { return Has("TP_K"); } }
		public virtual bool RequireSL { get { return Has("TP_L"); } }
		public virtual bool RequireSM { get { return Has("TP_M")  ||  Fed("UserFederalTax", "Line319"); } }
		public virtual bool RequireSN { get { return Has("TP_N"); } }
		public virtual bool RequireSO { get { return Has("TP_O"); } }
		public virtual bool RequireSOAtt { get { return Has("TP_OAtt"); } }
		public virtual bool RequireSP { get { return Has("TP_P"); } }
		public virtual bool RequireSQ { get { return Has("TP_Q")  ||  (engine != null  &&  Yes("T1032", "LSplit")); } }
		public virtual bool RequireSR { get { return Has("TP_R"); } }
		public virtual bool RequireSS { get { return Has("TP_S"); } }
		public virtual bool RequireST { get { return Has("TP_T")  ||  Fed("UserSchedule11", "Line2"); } }
		public virtual bool RequireSV { get { return Has("TP_V")  ||  Fed("UserSchedule9", "Line9"); } }
		public virtual bool RequireTP1029_8_36 { get { return Has("TP1029_8_36"); } }
		public virtual bool RequireTP1129 { get { return Has("TP1129"); } }
		public virtual bool RequireTP232_1 { get { return Has("TP232_1"); } }
		public virtual bool RequireTP350_1 { get { return Has("TP350_1"); } }
		public virtual bool RequireTP726_7 { get { return Has("TP726_7"); } }
		public virtual bool RequireTP752_0_0_6 { get { return Has("TP752_0_0_6"); } }
		public virtual bool RequireTP75_2 { get { return Has("TP75_2"); } }
		public virtual bool RequireTP772 { get { return Has("TP772"); } }
		public virtual bool RequireTP776_42 { get { return Has("TP776_42"); } }
		public virtual bool RequireTP78 { get { return Has("TP78"); } }
		public virtual bool RequireTP965_32 { get { return Has("TP965_32"); } }
		public virtual bool RequireTP965_55 { get { return Has("TP965_55"); } }
		public virtual bool RequireVD358 { get { return Has("VD358"); } }
		public virtual bool RequireTP1029_ER(int i) { return Has(engine, "TP1029_ER", i); }
		public virtual bool RequireTP348(int i) { return Has(engine, "TP348", i); }
		public virtual bool RequireTP59(int i) { return Has(engine, "TP59", i); }
		public virtual bool RequireTPZ1029MD5(int i) { return Has(engine, "TPZ1029_MD_5", i); }

		/// <summary>
		/// Child-care expenses entered for the Québec return (DependExp exp_qc).
		/// </summary>
		bool QcChildCare
		{
			get { return engine != null  &&  engine.GetMultiValue("DependExp", "exp_qc") != 0; }
		}
	}

	/// <summary>
	/// Québec processor the wizard uses before the return has its own.
	/// It does not attach itself to the engine.
	/// </summary>
	public class TmpQuebecTaxProcessor : QuebecTaxProcessor
	{
		public TmpQuebecTaxProcessor(TaxEngineManager engMgr) : base(engMgr)
		{
		}
	}

	/// <summary>
	/// Processor of one copy of a statement (row <c>index</c> of its tables). It does not attach
	/// itself to the return. The keying summary (TPFY, row = summary page - 1) holds, per page,
	/// the rental statement's R_Form, R_Gross, R_Exp, R_Net and the business statement's B_Form,
	/// B_Gross, B_Exp, B_Net (lines 8299, 9368, 9369 of the statement).
	/// </summary>
	public abstract class StatementProcessor : TaxFormProcessor
	{
		protected readonly int index;

		protected StatementProcessor(TaxEngineManager engMgr, int index) : base(null, -1)
		{
			engine = engMgr;
			returnId = engMgr == null ? -1 : engMgr.ID;
			this.index = index;
		}

		protected static TaxEngineManager Current
		{
			get { return TaxApplication.CurrentEngineManager; }
		}

		/// <summary>
		/// Writes the statement's figures into the keying summary page <paramref name="page"/> under
		/// the prefix (R_ or B_).
		/// </summary>
		protected void SetSummary(string prefix, string table, string form, int page)
		{
			DataTable tab = engine.DataCache.EnsureTable("TPFY", true);
			while (tab.Rows.Count <= page)
			{
				tab.Rows.Add(tab.NewRow());
			}
			DataRow r = tab.Rows[page];
			r[TaxDataRep.EnsureColumn(tab, prefix + "Form", "")] = form + "(" + (index % 6 + 1) + ")";
			string[] names = { "Gross", "Exp", "Net" }, lines = { "L8299", "L9368", "L9369" };
			for (int i = 0; i < 3; i++)
			{
				r[TaxDataRep.EnsureColumn(tab, prefix + names[i], 0.0)] = engine.GetValue(table, lines[i], index);
			}
		}

		/// <summary>
		/// Clears the keying summary columns of a prefix in the current return.
		/// </summary>
		protected static void ClearSummary(string prefix)
		{
			DataTable tab = Current == null ? null : Current.FindTable("TPFY");
			if (tab == null)
			{
				return;
			}
			foreach (DataRow r in tab.Rows)
			{
				foreach (DataColumn c in tab.Columns)
				{
					if (c.ColumnName.StartsWith(prefix))
					{
						r[c] = DBNull.Value;
					}
				}
			}
		}

		public override bool ShouldPrint
		{
			get { return HasSFDRecords; }
		}

		public abstract bool HasSFDRecords { get; }
	}

	/// <summary>
	/// Québec TP-80 (business income) keying summary, for the business statement of row
	/// <c>index</c> (T2124P1, TP80). TP1086_23_12P(A) and TP80_1 rows hold the forms attached to it.
	/// </summary>
	public class TP80Processor : StatementProcessor
	{
		public TP80Processor(TaxEngineManager engMgr, int index) : base(engMgr, index) { }

		public static bool HasTP1086_23_12(int row) { return QuebecTaxProcessor.Has(Current, "TP1086_23_12P", row); }
		public static bool HasTP1086_23_12A(int row) { return QuebecTaxProcessor.Has(Current, "TP1086_23_12PA", row); }
		public static bool HasTP80_1(int row) { return QuebecTaxProcessor.Has(Current, "TP80_1", row); }
		public static void ClearKeyingSummaryData() { ClearSummary("B_"); }

		public override bool HasSFDRecords
		{
			get { return QuebecTaxProcessor.Has(engine, "T2124P1", index)  ||  QuebecTaxProcessor.Has(engine, "TP80", index); }
		}

		public virtual void SetKeyingSummaryData(int page)
		{
			SetSummary("B_", "T2124P1", index >= 12 ? "TP80P" : index >= 6 ? "TP80C" : "TP80", page);
		}
	}

	/// <summary>
	/// Québec TP-128 (rental income) keying summary, for the rental statement of row
	/// <c>index</c> (T776, TP128). TP1086_23_12(A) rows hold the forms attached to it.
	/// </summary>
	public class TP128Processor : StatementProcessor
	{
		public TP128Processor(TaxEngineManager engMgr, int index) : base(engMgr, index) { }

		public static bool HasTP1086_23_12(int row) { return QuebecTaxProcessor.Has(Current, "TP1086_23_12", row); }
		public static bool HasTP1086_23_12A(int row) { return QuebecTaxProcessor.Has(Current, "TP1086_23_12A", row); }
		public static void ClearKeyingSummaryData() { ClearSummary("R_"); }

		public override bool HasSFDRecords
		{
			get { return QuebecTaxProcessor.Has(engine, "T776", index)  ||  QuebecTaxProcessor.Has(engine, "TP128", index); }
		}

		public virtual void SetKeyingSummaryData(int page)
		{
			SetSummary("R_", "T776", "TP128", page);
		}
	}

	/// <summary>
	/// T776 statements of real estate rentals: table T776, one row a statement, columns by line
	/// number (L8141 ...) and Perc, the return's share in percent (empty: all).
	/// </summary>
	public class TaxFormT776Processor : StatementProcessor
	{
		public static int T776COUNT = 6;

		public TaxFormT776Processor(TaxEngineManager engMgr, int index) : base(engMgr, index) { }

		public override bool HasSFDRecords
		{
			get { return QuebecTaxProcessor.Has(engine, "T776", index); }
		}

		/// <summary>
		/// Copies the jointly owned rental statement <paramref name="index"/> into the linked
		/// spouse's return, row for row, and splits the ownership: the spouse gets what this return
		/// does not keep (half each when this return held it all).
		/// </summary>
		public static void CopyToSpouceReturn(TaxEngineManager engMgr, int index)
		{
			TaxEngineManager sp = engMgr == null  ||  !engMgr.IsLinkedReturns ? null : engMgr.SpouseEngineMgr;
			DataTable tab = engMgr == null ? null : engMgr.FindTable("T776");
			if (sp == null  ||  tab == null  ||  index < 0  ||  index >= tab.Rows.Count)
			{
				return;
			}
			double mine = engMgr.GetValue("T776", "Perc", index);
			if (mine <= 0  ||  mine >= 100)
			{
				mine = 50;
			}
			sp.StartTransaction();
			engMgr.StartTransaction();
			try
			{
				foreach (DataColumn c in tab.Columns)
				{
					object v = tab.Rows[index][c];
					if (v != DBNull.Value  &&  c.ColumnName != "Seq"  &&  c.ColumnName != "SIN"  &&  c.ColumnName != "Perc")
					{
						sp.SetData("T776", c.ColumnName, index, v);
					}
				}
				sp.SetData("T776", "Perc", index, 100 - mine);
				engMgr.SetData("T776", "Perc", index, mine);
			}
			finally
			{
				engMgr.CommitTransaction();
				sp.CommitTransaction();
			}
		}
	}
}
