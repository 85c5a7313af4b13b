using System;
using System.Data;

namespace ZenleRex.TaxEngine
{
	/// <summary>
	/// The 2013 figures of one province's or territory's form 428: brackets (rates[i] up to
	/// tops[i], the last rate above), the credit amounts, the medical expense floor, the monthly
	/// education amounts, the donation rate over 200 and the dividend tax credit rates (on the
	/// taxable amounts of eligible and other dividends). The credits go at the lowest rate.
	/// </summary>
	public sealed class ProvincialRates
	{
		public double[] Tops, Rates;
		public double Basic, Age, AgeFrom, Spouse, SpouseFrom, Pension, Disability, Supplement, MedFloor;
		public double EduFull, EduPart, DonHigh, DtcElig, DtcOther;

		public double Low
		{
			get { return Rates[0]; }
		}

		static ProvincialRates R(double[] tops, double[] rates, double basic, double age, double ageFrom, double spouse, double spouseFrom, double pension,
			double disability, double supplement, double medFloor, double eduFull, double eduPart, double donHigh, double dtcElig, double dtcOther)
		{
			ProvincialRates r = new ProvincialRates();
			r.Tops = tops; r.Rates = rates; r.Basic = basic; r.Age = age; r.AgeFrom = ageFrom; r.Spouse = spouse; r.SpouseFrom = spouseFrom;
			r.Pension = pension; r.Disability = disability; r.Supplement = supplement; r.MedFloor = medFloor; r.EduFull = eduFull; r.EduPart = eduPart;
			r.DonHigh = donHigh; r.DtcElig = dtcElig; r.DtcOther = dtcOther;
			return r;
		}

		public static readonly ProvincialRates
			ON = R(new double[] { 39723, 79448, 509000 }, new double[] { 0.0505, 0.0915, 0.1116, 0.1316 }, 9574, 4598, 34203, 8129, 813, 1298, 7735, 4512, 2167, 515, 155, 0.1116, 0.064, 0.045),
			AB = R(new double[0], new double[] { 0.10 }, 17593, 5075, 37779, 17593, 0, 1375, 13720, 10304, 2342, 700, 210, 0.21, 0.10, 0.035),
			BC = R(new double[] { 37568, 75138, 86268, 104754 }, new double[] { 0.0506, 0.077, 0.105, 0.1229, 0.147 }, 10276, 4366, 32511, 8799, 880, 1000, 7321, 4271, 2086, 200, 60, 0.147, 0.10, 0.034),
			NL = R(new double[] { 33748, 67496 }, new double[] { 0.077, 0.125, 0.133 }, 8451, 5522, 30163, 6906, 691, 1000, 5610, 2652, 1975, 200, 60, 0.133, 0.11, 0.05),
			PE = R(new double[] { 31984, 63969 }, new double[] { 0.098, 0.138, 0.167 }, 7708, 3764, 28019, 6294, 629, 1000, 6890, 4019, 1678, 400, 120, 0.167, 0.105, 0.01),
			NS = R(new double[] { 29590, 59180, 93000, 150000 }, new double[] { 0.0879, 0.1495, 0.1667, 0.175, 0.21 }, 8481, 4141, 30828, 8481, 848, 1173, 7341, 3449, 1637, 200, 60, 0.21, 0.0885, 0.035),
			NB = R(new double[] { 38954, 77908, 126662 }, new double[] { 0.0939, 0.1346, 0.1446, 0.1607 }, 9388, 4624, 34428, 7972, 797, 1000, 7766, 4531, 2180, 400, 120, 0.1795, 0.12, 0.053),
			MB = R(new double[] { 31000, 67000 }, new double[] { 0.108, 0.1275, 0.174 }, 8884, 3728, 27749, 9134, 0, 1000, 6180, 3605, 1728, 400, 120, 0.174, 0.08, 0.0175),
			SK = R(new double[] { 42906, 122589 }, new double[] { 0.11, 0.13, 0.15 }, 15241, 4490, 33420, 15241, 1524, 1000, 8896, 5155, 2238, 400, 120, 0.15, 0.11, 0.045),
			NT = R(new double[] { 39453, 78908, 128286 }, new double[] { 0.059, 0.086, 0.122, 0.1405 }, 13546, 6588, 34562, 13546, 0, 1000, 10806, 4490, 2152, 400, 120, 0.1405, 0.115, 0.06),
			YT = R(new double[] { 43561, 87123, 135054 }, new double[] { 0.0704, 0.0968, 0.1144, 0.1276 }, 11038, 6854, 34562, 11038, 0, 2000, 7697, 4490, 2152, 400, 120, 0.1276, 0.1508, 0.0451),
			NU = R(new double[] { 41535, 83071, 135054 }, new double[] { 0.04, 0.07, 0.09, 0.115 }, 12455, 9342, 34562, 12455, 0, 2000, 12455, 4490, 2152, 400, 120, 0.115, 0.0551, 0.04);
	}

	/// <summary>
	/// Form 428 of a province or territory, from its <see cref="ProvincialRates"/> and the federal
	/// lines already computed. Where the figures go (P428, row 0):
	/// <list type="bullet">
	/// <item>Income (line 260), TaxOnIncome (at the brackets);</item>
	/// <item>the credit amounts: Line9 (basic, 5804), L5808 age, L5812 spouse, L5816 eligible dependant,
	/// L5824/L5828/L5832 CPP/QPP and EI (the federal 308, 310, 312), L5836 pension, L5844 disability,
	/// L5848 disability transferred, L5852 student loan interest (federal 319), L5856 tuition and education (PS11 Line13), L5864 from the spouse
	/// (PS2 Line9), L5868 medical expenses (federal 330), L5872 other dependants' (federal 331),
	/// L5876 allowable medical; Amounts (their sum) and Credits (Amounts at the lowest rate);</item>
	/// <item>L5896 donations (Schedule 9 Line9) and L5898 their credit (lowest rate on 200, DonHigh above);</item>
	/// <item>L6152 dividend tax credit, BasicTax (tax less the credits), Surtax, Reduction (the province's
	/// tax reduction), Foreign (foreign tax credit), Premium (Ontario health premium) and Line428.</item>
	/// </list>
	/// PWS Line5848_1 / Line5844_1 hold the province's disability amount and supplement (the
	/// dependant transfer dialog reads them). P479 Line479 holds the refundable credits (line 479).
	/// </summary>
	public abstract class ProvincialTaxProcessor : TaxFormProcessor
	{
		protected const string P = "P428";
		protected readonly ProvincialRates rates;

		protected ProvincialTaxProcessor(TaxEngineManager engMgr, int retId, ProvincialRates r) : base(engMgr, retId)
		{
			rates = r;
		}

		public override void ClearInputFields()
		{
			base.ClearInputFields();
			ClearProvincial(engine);
		}

		/// <summary>
		/// Schedule 12's credit for a filer 65 or older: rate times its line 5 (expenses claimed), up to 10,000. Line 2
		/// totals its expense rows (FS12Att) and LineT those of its continuation (rows 15 on), once a row exists.
		/// </summary>
		protected double Schedule12Credit(double rate)
		{
			double continued = 0;
			for (int i = 15; i < RowCount("FS12Att"); i++)
			{
				continued += V("FS12Att", "Amount", i);
			}
			if (RowCount("FS12Att") > 0)
			{
				Put("FS12", "Line2", Amounts("FS12Att"));
				Put("FS12", "LineT", continued);
			}
			return Age >= 65 ? rate * Math.Min(10000, Pos(V("FS12", "Line5"))) : 0.0;
		}

		/// <summary>
		/// Clears the amounts of forms 428 and 479 a former province left (the contributions in polit stay).
		/// </summary>
		internal static void ClearProvincial(TaxEngineManager eng)
		{
			foreach (string t in new string[] { P, "P479" })
			{
				DataTable tab = eng == null ? null : eng.FindTable(t);
				for (int i = 0; tab != null  &&  tab.Rows.Count > 0  &&  i < tab.Columns.Count; i++)
				{
					if (tab.Columns[i].DataType == typeof(double)  &&  tab.Columns[i].ColumnName != "polit"  &&  !tab.Columns[i].ColumnName.StartsWith("Line40MB"))
					{
						tab.Rows[0][i] = 0.0;
					}
				}
			}
		}

		protected override double ProvincialTax()
		{
			ProvincialRates r = rates;
			double ti = V("UserTaxableIncome", "Line260"), net = V("UserNetIncome", "Line236");
			Put(P, "Income", ti);
			double tax = BracketTax(ti, r.Tops, r.Rates);
			Put(P, "TaxOnIncome", tax);
			double amounts = Amounts(net, ti);
			Put(P, "Credits", r.Low * amounts);
			double don = V("UserSchedule9", "Line9");
			Put(P, "L5896", don);
			Put(P, "L5898", r.Low * Math.Min(200, don) + r.DonHigh * Pos(don - 200));
			double elig = V("UserIncome", "Line180");
			Put(P, "L6152", r.DtcElig * elig + r.DtcOther * Pos(V("UserIncome", "Line120") - elig));
			double basic = Pos(tax - V(P, "Credits") - V(P, "L5898") - V(P, "L6152"));
			Put(P, "BasicTax", basic);
			double surtax = Surtax(basic);
			Put(P, "Surtax", surtax);
			double red = Math.Min(basic + surtax, Pos(Reduction(basic + surtax, net)));
			Put(P, "Reduction", red);
			double after = basic + surtax - red;
			// foreign non-business tax the federal credit left over, within the provincial tax on that income
			double foreignTax = Slips("T5", "Line16") + Slips("UserT3", "Line34") + Slips("UserT4PS", "Line39");
			double foreignInc = Slips("T5", "Line15") + Slips("UserT3", "Line25", "Line25_1") + Slips("UserT4PS", "Line37");
			double left = Pos(foreignTax - V("UserNetFederalTax", "Line431"));
			Put(P, "Foreign", net > 0 ? Math.Min(left, after * Math.Min(1.0, foreignInc / net)) : 0.0);
			double premium = Premium(ti);
			Put(P, "Premium", premium);
			return Pos(after - V(P, "Foreign")) + premium;
		}

		/// <summary>
		/// The credit amounts of the 428 (see the class summary); returns their total.
		/// </summary>
		double Amounts(double net, double ti)
		{
			ProvincialRates r = rates;
			const string F = "UserFederalTax";
			int age = Age;
			Put(P, "Line9", r.Basic);
			Put("PWS", "Line5848_1", r.Disability);
			Put("PWS", "Line5844_1", r.Supplement);
			Put(P, "L5808", age >= 65 ? AgeAmount(net) : 0.0);
			Put(P, "L5812", engine.IsMaried ? SpouseAmount(SpouseNetIncome) : 0.0);
			double dep = 0, transfer = 0;
			for (int i = 0; i < engine.RowCount("Dependant"); i++)
			{
				bool infirm = engine.GetString("Dependant", "infirm", i) == "1"  ||  engine.GetString("Dependant", "infirm", i) == "2";
				int a = AgeOf(engine.GetString("Dependant", "dob", i));
				double inc = engine.GetString("Dependant", "IncNil", i) == "Yes" ? 0 : Pos(engine.GetValue("Dependant", "inc", i));
				if (V(F, "Line305") > 0  &&  dep == 0  &&  ((a >= 0  &&  a < 18)  ||  infirm))
				{
					dep = SpouseAmount(inc);
				}
				if (infirm  &&  engine.GetString("Dependant", "claim", i) == "Yes")
				{
					transfer += Pos(r.Disability + (a >= 0  &&  a < 18 ? r.Supplement : 0) - Pos(inc - r.Basic));
				}
			}
			Put(P, "L5816", dep);
			Put(P, "L5824", V(F, "Line308"));
			Put(P, "L5828", V(F, "Line310"));
			Put(P, "L5832", V(F, "Line312"));
			Put(P, "L5836", Math.Min(r.Pension, V(F, "Line314")));
			Put(P, "L5844", V(F, "Line316") > 0 ? r.Disability + (age >= 0  &&  age < 18 ? r.Supplement : 0) : 0.0);
			Put(P, "L5848", transfer);
			Put(P, "L5852", V(F, "Line319"));
			Put(P, "L5868", V(F, "Line330"));
			Put(P, "L5872", V(F, "Line331"));
			Put(P, "L5876", Pos(V(F, "Line330") - Math.Min(r.MedFloor, 0.03 * Pos(net))) + V(F, "Line331"));
			Put(P, "L5864", SpouseTransfer());
			double others = 0;
			foreach (string c in new string[] { "Line9", "L5808", "L5812", "L5816", "L5824", "L5828", "L5832", "L5836", "L5844", "L5848", "L5852", "L5864", "L5876" })
			{
				others += V(P, c);
			}
			Put(P, "L5856", Tuition(Pos(ti - others)));
			double sum = others + V(P, "L5856") + Extra();
			Put(P, "Amounts", sum);
			return sum;
		}

		/// <summary>
		/// The age amount, less 15% of net income over the threshold.
		/// </summary>
		protected double AgeAmount(double net)
		{
			return Pos(rates.Age - 0.15 * Pos(net - rates.AgeFrom));
		}

		/// <summary>
		/// The spouse (or eligible dependant) amount for a net income: the full amount up to the
		/// threshold, less the income over it.
		/// </summary>
		protected double SpouseAmount(double income)
		{
			return Math.Min(rates.Spouse, Pos(rates.Spouse + rates.SpouseFrom - income));
		}

		/// <summary>
		/// Provincial Schedule 11 (PS11): Line1 carried forward (entered), Line2 tuition (federal
		/// Schedule 11 Line2), Line3/Line4 the part-time/full-time months at the province's monthly
		/// amounts, Line5 this year's, Line6 available; Line13 the claim, what brings the tax to zero
		/// after the other amounts; Line20 (entered) transferred, at most this year's unclaimed;
		/// Line21 carried forward.
		/// </summary>
		double Tuition(double room)
		{
			const string S = "PS11", F = "UserSchedule11";
			Put(S, "Line2", V(F, "Line2"));
			Put(S, "Line3", rates.EduPart * (V(F, "Line3_1") + V(F, "Line3_2") + V(F, "Line3_3")));
			Put(S, "Line4", rates.EduFull * (V(F, "Line6_1") + V(F, "Line6_2") + V(F, "Line6_3")));
			double current = Total(S, "Line5", "Line2", "Line3", "Line4");
			double avail = Total(S, "Line6", "Line1", "Line5");
			double claim = Math.Min(avail, room);
			Put(S, "Line13", claim);
			double transfer = Math.Min(Pos(V(S, "Line20")), Pos(current - Pos(claim - V(S, "Line1"))));
			Put(S, "Line20", transfer);
			Put(S, "Line21", Pos(avail - claim - transfer));
			return claim;
		}

		/// <summary>
		/// Provincial Schedule 2 (PS2), amounts a linked spouse does not need: Line1 age, Line2
		/// pension, Line3 disability, Line4 tuition transferred (the spouse's PS11 Line20), Line5
		/// their sum; Line8 the spouse's taxable income over the basic, CPP/EI and other amounts the
		/// spouse keeps; Line9 what is transferred (Line5 less Line8).
		/// </summary>
		double SpouseTransfer()
		{
			const string S = "PS2";
			TaxEngineManager sp = engine.IsLinkedReturns ? engine.SpouseEngineMgr : null;
			if (sp == null  ||  !(sp.taxProcessor is ProvincialTaxProcessor))
			{
				return V(S, "Line9");
			}
			Put(S, "Line1", sp.GetValue(P, "L5808"));
			Put(S, "Line2", sp.GetValue(P, "L5836"));
			Put(S, "Line3", sp.GetValue(P, "L5844"));
			Put(S, "Line4", sp.GetValue("PS11", "Line20"));
			double total = Total(S, "Line5", "Line1", "Line2", "Line3", "Line4");
			double kept = 0;
			foreach (string c in new string[] { "Line9", "L5812", "L5816", "L5824", "L5828", "L5832", "L5848", "L5852", "L5856", "L5864", "L5876" })
			{
				kept += sp.GetValue(P, c);
			}
			Put(S, "Line8", Pos(sp.GetValue("UserTaxableIncome", "Line260") - kept));
			double l9 = Pos(total - V(S, "Line8"));
			Put(S, "Line9", l9);
			return l9;
		}

		/// <summary>
		/// Amounts of the province's own (Saskatchewan's senior supplement ...).
		/// </summary>
		protected virtual double Extra()
		{
			return 0.0;
		}

		protected virtual double Surtax(double basic)
		{
			return 0.0;
		}

		/// <summary>
		/// The province's tax reduction (at most the tax); <paramref name="tax"/> is the basic tax with the surtax.
		/// </summary>
		protected virtual double Reduction(double tax, double net)
		{
			return 0.0;
		}

		protected virtual double Premium(double taxable)
		{
			return 0.0;
		}

		protected override double ProvincialCredits()
		{
			double c = Refundable();
			Put("P479", "Line479", c);
			return c;
		}

		/// <summary>
		/// The province's refundable credits of form 479.
		/// </summary>
		protected virtual double Refundable()
		{
			return 0.0;
		}

		/// <summary>
		/// The return's children under <paramref name="under"/> (claimed by the spouse with the
		/// higher net income, the return itself when single).
		/// </summary>
		protected int Children(int under)
		{
			if (engine.IsMaried  &&  V("UserNetIncome", "Line236") < SpouseNetIncome)
			{
				return 0;
			}
			int n = 0;
			for (int i = 0; i < engine.RowCount("Dependant"); i++)
			{
				int a = AgeOf(engine.GetString("Dependant", "dob", i));
				if (a >= 0  &&  a < under  &&  (engine.GetString("Dependant", "fname", i).Length > 0  ||  engine.GetString("Dependant", "lname", i).Length > 0))
				{
					n++;
				}
			}
			return n;
		}

		/// <summary>
		/// A low-income reduction: the base (self, spouse, dependants) less a rate of the family net
		/// income over a threshold.
		/// </summary>
		protected double LowIncome(double self, double spouse, double perChild, double rate, double from, double net)
		{
			bool married = engine.IsMaried;
			double family = net + (married ? SpouseNetIncome : 0);
			return Pos(self + (married ? spouse : 0) + perChild * Children(19) - rate * Pos(family - from));
		}
	}

	/// <summary>
	/// Ontario return (ON428): surtax, Ontario tax reduction, health premium; ON479 children's
	/// activity (L6310) and healthy homes renovation (L6311) credits.
	/// </summary>
	public class OntarioTaxProcessor : ProvincialTaxProcessor
	{
		public OntarioTaxProcessor(TaxEngineManager engMgr, int retId) : base(engMgr, retId, ProvincialRates.ON) { }

		/// <summary>
		/// 20% of the basic tax over 4,289 and 36% of that over 5,489.
		/// </summary>
		protected override double Surtax(double basic)
		{
			return 0.20 * Pos(basic - 4289) + 0.36 * Pos(basic - 5489);
		}

		/// <summary>
		/// Twice 221 and 409 for each child under 19, less the tax.
		/// </summary>
		protected override double Reduction(double tax, double net)
		{
			return 2 * (221 + 409 * Children(19)) - tax;
		}

		/// <summary>
		/// The Ontario health premium on taxable income: 6% over 20,000 up to 300, 6% over 36,000 up
		/// to 450, 25% over 48,000 up to 600, over 72,000 up to 750, over 200,000 up to 900.
		/// </summary>
		protected override double Premium(double ti)
		{
			if (ti <= 20000)
			{
				return 0.0;
			}
			if (ti <= 36000)
			{
				return Math.Min(300, 0.06 * (ti - 20000));
			}
			if (ti <= 48000)
			{
				return Math.Min(450, 300 + 0.06 * (ti - 36000));
			}
			if (ti <= 72000)
			{
				return Math.Min(600, 450 + 0.25 * (ti - 48000));
			}
			if (ti <= 200000)
			{
				return Math.Min(750, 600 + 0.25 * (ti - 72000));
			}
			return Math.Min(900, 750 + 0.25 * (ti - 200000));
		}

		/// <summary>
		/// Children's activity: 10% of up to 534 of fitness and arts expenses per child under 16;
		/// healthy homes renovation (65 or older): 15% of up to 10,000 (Schedule 12 Line5; Line2 is the
		/// total of its attachment, FS12Att).
		/// </summary>
		protected override double Refundable()
		{
			double act = 0;
			if (Children(16) > 0)
			{
				for (int i = 0; i < engine.RowCount("Dependant"); i++)
				{
					int a = AgeOf(engine.GetString("Dependant", "dob", i));
					if (a >= 0  &&  a < 16)
					{
						act += 0.10 * Math.Min(534, Pos(engine.GetValue("Dependant", "Fitn", i)) + Pos(engine.GetValue("Dependant", "Art", i)));
					}
				}
			}
			Put("P479", "L6310", act);
			Put("P479", "L6311", Schedule12Credit(0.15));
			return act + V("P479", "L6311");
		}
	}

	/// <summary>
	/// Alberta return (AB428): a flat 10%.
	/// </summary>
	public class AlbertaTaxProcessor : ProvincialTaxProcessor
	{
		public AlbertaTaxProcessor(TaxEngineManager engMgr, int retId) : base(engMgr, retId, ProvincialRates.AB) { }
	}

	/// <summary>
	/// British Columbia return (BC428): BC tax reduction; BC479 sales tax credit (SalesTax) and
	/// seniors' home renovation credit (L6048).
	/// </summary>
	public class BCTaxProcessor : ProvincialTaxProcessor
	{
		public BCTaxProcessor(TaxEngineManager engMgr, int retId) : base(engMgr, retId, ProvincialRates.BC) { }

		/// <summary>
		/// 424, less 3.2% of net income over 18,847.
		/// </summary>
		protected override double Reduction(double tax, double net)
		{
			return 424 - 0.032 * Pos(net - 18847);
		}

		/// <summary>
		/// Sales tax credit: 75 for the filer and 75 for the spouse, less 2% of income over 15,000
		/// (18,000 for a couple); seniors' home renovation: 10% of up to 10,000 (Schedule 12 Line5).
		/// </summary>
		protected override double Refundable()
		{
			bool married = engine.IsMaried;
			double family = V("UserNetIncome", "Line236") + (married ? SpouseNetIncome : 0);
			double sales = Pos((married ? 150 : 75) - 0.02 * Pos(family - (married ? 18000 : 15000)));
			Put("P479", "SalesTax", sales);
			Put("P479", "L6048", Schedule12Credit(0.10));
			return sales + V("P479", "L6048");
		}
	}

	/// <summary>
	/// Newfoundland and Labrador return (NL428).
	/// </summary>
	public class NewfoundlandTaxProcessor : ProvincialTaxProcessor
	{
		public NewfoundlandTaxProcessor(TaxEngineManager engMgr, int retId) : base(engMgr, retId, ProvincialRates.NL) { }
	}

	/// <summary>
	/// Prince Edward Island return (PE428): surtax, low-income tax reduction.
	/// </summary>
	public class PEITaxProcessor : ProvincialTaxProcessor
	{
		public PEITaxProcessor(TaxEngineManager engMgr, int retId) : base(engMgr, retId, ProvincialRates.PE) { }

		/// <summary>
		/// 10% of the basic tax over 12,500.
		/// </summary>
		protected override double Surtax(double basic)
		{
			return 0.10 * Pos(basic - 12500);
		}

		/// <summary>
		/// 350, 350 for the spouse, 300 a child, less 5% of family net income over 15,000.
		/// </summary>
		protected override double Reduction(double tax, double net)
		{
			return LowIncome(350, 350, 300, 0.05, 15000, net);
		}
	}

	/// <summary>
	/// Nova Scotia return (NS428): low-income tax reduction.
	/// </summary>
	public class NovascotiaTaxProcessor : ProvincialTaxProcessor
	{
		public NovascotiaTaxProcessor(TaxEngineManager engMgr, int retId) : base(engMgr, retId, ProvincialRates.NS) { }

		/// <summary>
		/// 300, 300 for the spouse, 165 a child, less 5% of family net income over 15,000.
		/// </summary>
		protected override double Reduction(double tax, double net)
		{
			return LowIncome(300, 300, 165, 0.05, 15000, net);
		}
	}

	/// <summary>
	/// New Brunswick return (NB428).
	/// </summary>
	public class NewBrunswickTaxProcessor : ProvincialTaxProcessor
	{
		public NewBrunswickTaxProcessor(TaxEngineManager engMgr, int retId) : base(engMgr, retId, ProvincialRates.NB) { }
	}

	/// <summary>
	/// Manitoba return (MB428); MB479 personal tax credit (Personal).
	/// </summary>
	public class ManitobaTaxProcessor : ProvincialTaxProcessor
	{
		public ManitobaTaxProcessor(TaxEngineManager engMgr, int retId) : base(engMgr, retId, ProvincialRates.MB) { }

		/// <summary>
		/// 195, 195 for the spouse, 250 a child under 18, 195 at 65 or older and 195 with the
		/// disability amount, less 1% of family net income.
		/// </summary>
		protected override double Refundable()
		{
			bool married = engine.IsMaried;
			double family = V("UserNetIncome", "Line236") + (married ? SpouseNetIncome : 0);
			double basic = 195 + (married ? 195 : 0) + 250 * Children(18) + (Age >= 65 ? 195 : 0) + (V(P, "L5844") > 0 ? 195 : 0);
			Put("P479", "Personal", Pos(basic - 0.01 * family));
			return V("P479", "Personal");
		}
	}

	/// <summary>
	/// Saskatchewan return (SK428): senior supplementary amount (L5822) at 65 or older.
	/// </summary>
	public class SaskatchewanTaxProcessor : ProvincialTaxProcessor
	{
		public SaskatchewanTaxProcessor(TaxEngineManager engMgr, int retId) : base(engMgr, retId, ProvincialRates.SK) { }

		protected override double Extra()
		{
			Put(P, "L5822", Age >= 65 ? 1155 : 0.0);
			return V(P, "L5822");
		}
	}

	/// <summary>
	/// Northwest Territories return (NT428).
	/// </summary>
	public class NWTTaxProcessor : ProvincialTaxProcessor
	{
		public NWTTaxProcessor(TaxEngineManager engMgr, int retId) : base(engMgr, retId, ProvincialRates.NT) { }
	}

	/// <summary>
	/// Yukon return (YT428): surtax.
	/// </summary>
	public class YukonTaxProcessor : ProvincialTaxProcessor
	{
		public YukonTaxProcessor(TaxEngineManager engMgr, int retId) : base(engMgr, retId, ProvincialRates.YT) { }

		/// <summary>
		/// 5% of the basic tax over 6,000.
		/// </summary>
		protected override double Surtax(double basic)
		{
			return 0.05 * Pos(basic - 6000);
		}
	}

	/// <summary>
	/// Nunavut return (NU428).
	/// </summary>
	public class NunavutTaxProcessor : ProvincialTaxProcessor
	{
		public NunavutTaxProcessor(TaxEngineManager engMgr, int retId) : base(engMgr, retId, ProvincialRates.NU) { }
	}
}
