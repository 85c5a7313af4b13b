using System;
using System.Collections.Specialized;
using System.Data;
using System.IO;

namespace ZenleRex.TaxEngine
{
	/// <summary>
	/// Calculator of one return. The constructor attaches it to the engine of the return
	/// (<c>TaxEngineManager.taxProcessor</c>); the engine calls <see cref="Calculate"/> after each
	/// change of its data unless processing is suspended. The federal return is computed in
	/// Federal.cs; the provincial processors add their form 428 through <c>ProvincialTax</c>.
	/// </summary>
	public partial class TaxProcessor : NetfileEfileHandlerInterface
	{
		protected TaxEngineManager engine;
		protected int returnId;

		public TaxProcessor(TaxEngineManager engMgr, int retId)
		{
			returnId = retId;
			engine = TaxApplication.EngineForId(retId) ?? engMgr;
			if (engine != null)
			{
				engine.taxProcessor = this;
			}
		}

		/// <summary>
		/// The engine this processor computes.
		/// </summary>
		public TaxEngineManager Engine
		{
			get { return engine; }
		}

		/// <summary>
		/// Recomputes the return after the credits shared with the spouse changed.
		/// </summary>
		public virtual void ClaimCredits(bool claim)
		{
			if (engine != null)
			{
				engine.RefreshReturn();
			}
		}

		public virtual void ClaimProvincialCredits(bool claim)
		{
			ClaimCredits(claim);
		}

		/// <summary>
		/// Clears the provincial results of a former province (the return changed province).
		/// </summary>
		public virtual void ClearInputFields()
		{
			foreach (string c in new string[] { "Line428", "Line479" })
			{
				Put("UserTaxResult", c, 0.0);
			}
			Put("P428", "Line428", 0.0);
		}

		/// <summary>
		/// Detaches the processor from its engine (the return changes province).
		/// </summary>
		public virtual void Deactivate()
		{
			if (engine != null  &&  engine.taxProcessor == this)
			{
				engine.taxProcessor = null;
			}
		}

		/// <summary>
		/// The provincial NETFILE/print mapping table (columns Table, Field, Col, TabOv, Type) of
		/// the return's province, from the engine's ProvNetFile.txt (rows of "*" go to every province).
		/// </summary>
		public virtual DataTable GetProvNetFileTable()
		{
			string prov = ProvSymbol;
			DataTable tab = ReadData("ProvNetFile.txt", "ProvNetFile", "Prov", "Table", "Field", "Col", "TabOv", "Type");
			for (int i = tab.Rows.Count - 1; i >= 0; i--)
			{
				string p = tab.Rows[i]["Prov"].ToString();
				if (p != "*"  &&  p != prov)
				{
					tab.Rows.RemoveAt(i);
				}
			}
			tab.Columns.Remove("Prov");
			foreach (DataRow r in tab.Rows)
			{
				if (r["TabOv"].ToString().Length == 0)
				{
					r["TabOv"] = DBNull.Value;
				}
			}
			return tab;
		}

		/// <summary>
		/// A table read from a "|"-separated data file of the engine, one row a line ("#" lines are comments).
		/// </summary>
		internal static DataTable ReadData(string file, string name, params string[] cols)
		{
			DataTable tab = new DataTable(name);
			foreach (string c in cols)
			{
				tab.Columns.Add(c, typeof(string));
			}
			using (Stream s = typeof(TaxProcessor).Assembly.GetManifestResourceStream("ZenleRexTaxEngine." + file))
			using (StreamReader rd = new StreamReader(s))
			{
				string line;
				while ((line = rd.ReadLine()) != null)
				{
					if (line.Trim().Length > 0  &&  !line.StartsWith("#"))
					{
						tab.Rows.Add(line.Split('|'));
					}
				}
			}
			return tab;
		}

		public virtual bool IsUsingRC381
		{
			get { return false; }
		}

		public string ProvSymbol
		{
			get { return engine == null ? string.Empty : engine.ProvSymbol; }
		}

		public bool SinChanged { get; set; }

		public bool IsMaried
		{
			get { return engine != null  &&  engine.IsMaried; }
		}
	}

	/// <summary>
	/// Processor of a return or of one form; holds the version information and the NAICS table.
	/// </summary>
	public class TaxFormProcessor : TaxProcessor
	{
		public static string CurrentVersion = "1.0.0";
		public static string BuildDate = "2014-01-31";
		static DataTable naics;

		public TaxFormProcessor(TaxEngineManager engMgr, int retId) : base(engMgr, retId)
		{
		}

		public static bool IsMAC { get; set; }

		/// <summary>
		/// True when the form has data worth printing.
		/// </summary>
		public virtual bool ShouldPrint
		{
			get { return false; }
		}

		/// <summary>
		/// The industry codes table (CODE, DESC_EN, DESC_FR) of NAICS 2012, the only one the program asks for.
		/// </summary>
		public static DataTable GetNAICStable(string name)
		{
			if (naics == null)
			{
				naics = ReadData("NAICS2012.txt", "NAICS2012", "CODE", "DESC_EN", "DESC_FR");
			}
			return naics;
		}
	}
}
