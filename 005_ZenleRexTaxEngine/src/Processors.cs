using System;
using System.Collections.Specialized;
using System.Data;

namespace ZenleRex.TaxEngine
{
	/// <summary>
	/// Calculator of one return. The constructor attaches it to the engine of the return
	/// (<c>TaxEngineManager.taxProcessor</c>); the engine calls <see cref="Calculate"/> after each
	/// change of its data unless processing is suspended. The base computes nothing yet.
	/// </summary>
	public class TaxProcessor : NetfileEfileHandlerInterface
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
		/// Recomputes the computed lines of the return. Called by the engine after a change;
		/// <paramref name="table"/> is the table written, or null for the whole return.
		/// </summary>
		public virtual void Calculate(string table)
		{
		}

		public virtual void ClaimCredits(bool claim)
		{
		}

		public virtual void ClaimProvincialCredits(bool claim)
		{
		}

		public virtual void ClearInputFields()
		{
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

		public virtual string GenBarCodeData()
		{
			return string.Empty;
		}

		public virtual string GenBarCodeDataForSFD(bool first)
		{
			return string.Empty;
		}

		public virtual int SFDBarCodeCount
		{
			get { return 0; }
		}

		public virtual bool canGenBarCode()
		{
			return false;
		}

		/// <summary>
		/// Adds the lines only NETFILE needs; <see cref="PostProcessNetfile"/> removes them.
		/// </summary>
		public virtual void ProcessNetfileOnlyLines()
		{
		}

		public virtual void PostProcessNetfile()
		{
		}

		/// <summary>
		/// The errors that stop the return from being filed by NETFILE.
		/// </summary>
		public virtual StringCollection ValidateForNetfile(bool isQuebec)
		{
			return new StringCollection();
		}

		public virtual StringCollection GetNetfileWarnings()
		{
			return new StringCollection();
		}

		/// <summary>
		/// The provincial NETFILE/print mapping table (columns Table, Field, Col, TabOv, Type).
		/// </summary>
		public virtual DataTable GetProvNetFileTable()
		{
			DataTable tab = new DataTable("ProvNetFile");
			foreach (string c in new string[] { "Table", "Field", "Col", "TabOv", "Type" })
			{
				tab.Columns.Add(c, typeof(string));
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
		/// The industry codes table (CODE, DESC_EN, DESC_FR).
		/// </summary>
		public static DataTable GetNAICStable(string name)
		{
			if (naics == null)
			{
				naics = new DataTable(name);
				naics.Columns.Add("CODE", typeof(string));
				naics.Columns.Add("DESC_EN", typeof(string));
				naics.Columns.Add("DESC_FR", typeof(string));
			}
			return naics;
		}
	}

	/// <summary>
	/// Ontario return (ON428).
	/// </summary>
	public class OntarioTaxProcessor : TaxFormProcessor
	{
		public OntarioTaxProcessor(TaxEngineManager engMgr, int retId) : base(engMgr, retId) { }
	}

	/// <summary>
	/// Alberta return (AB428).
	/// </summary>
	public class AlbertaTaxProcessor : TaxFormProcessor
	{
		public AlbertaTaxProcessor(TaxEngineManager engMgr, int retId) : base(engMgr, retId) { }
	}

	/// <summary>
	/// British Columbia return (BC428).
	/// </summary>
	public class BCTaxProcessor : TaxFormProcessor
	{
		public BCTaxProcessor(TaxEngineManager engMgr, int retId) : base(engMgr, retId) { }
	}

	/// <summary>
	/// Newfoundland and Labrador return (NL428).
	/// </summary>
	public class NewfoundlandTaxProcessor : TaxFormProcessor
	{
		public NewfoundlandTaxProcessor(TaxEngineManager engMgr, int retId) : base(engMgr, retId) { }
	}

	/// <summary>
	/// Prince Edward Island return (PE428).
	/// </summary>
	public class PEITaxProcessor : TaxFormProcessor
	{
		public PEITaxProcessor(TaxEngineManager engMgr, int retId) : base(engMgr, retId) { }
	}

	/// <summary>
	/// Nova Scotia return (NS428).
	/// </summary>
	public class NovascotiaTaxProcessor : TaxFormProcessor
	{
		public NovascotiaTaxProcessor(TaxEngineManager engMgr, int retId) : base(engMgr, retId) { }
	}

	/// <summary>
	/// New Brunswick return (NB428).
	/// </summary>
	public class NewBrunswickTaxProcessor : TaxFormProcessor
	{
		public NewBrunswickTaxProcessor(TaxEngineManager engMgr, int retId) : base(engMgr, retId) { }
	}

	/// <summary>
	/// Manitoba return (MB428).
	/// </summary>
	public class ManitobaTaxProcessor : TaxFormProcessor
	{
		public ManitobaTaxProcessor(TaxEngineManager engMgr, int retId) : base(engMgr, retId) { }
	}

	/// <summary>
	/// Saskatchewan return (SK428).
	/// </summary>
	public class SaskatchewanTaxProcessor : TaxFormProcessor
	{
		public SaskatchewanTaxProcessor(TaxEngineManager engMgr, int retId) : base(engMgr, retId) { }
	}

	/// <summary>
	/// Northwest Territories return (NT428).
	/// </summary>
	public class NWTTaxProcessor : TaxFormProcessor
	{
		public NWTTaxProcessor(TaxEngineManager engMgr, int retId) : base(engMgr, retId) { }
	}

	/// <summary>
	/// Yukon return (YT428).
	/// </summary>
	public class YukonTaxProcessor : TaxFormProcessor
	{
		public YukonTaxProcessor(TaxEngineManager engMgr, int retId) : base(engMgr, retId) { }
	}

	/// <summary>
	/// Nunavut return (NU428).
	/// </summary>
	public class NunavutTaxProcessor : TaxFormProcessor
	{
		public NunavutTaxProcessor(TaxEngineManager engMgr, int retId) : base(engMgr, retId) { }
	}

	/// <summary>
	/// Québec return (TP-1). The Require* members tell which TP-1 schedules and forms the
	/// return needs; all are false until the calculation fills them.
	/// </summary>
	public class QuebecTaxProcessor : TaxFormProcessor
	{
		public QuebecTaxProcessor(TaxEngineManager engMgr, int retId, bool newRet) : base(engMgr, retId) { }

		public virtual void ProcessForNetfile()
		{
		}

		public virtual bool RequireLE35 { get { return false; } }
		public virtual bool RequireLM53 { get { return false; } }
		public virtual bool RequiredLM { get { return false; } }
		public virtual bool RequireSA { get { return false; } }
		public virtual bool RequireSB { get { return false; } }
		public virtual bool RequireSC { get { return false; } }
		public virtual bool RequireSD { get { return false; } }
		public virtual bool RequireSE { get { return false; } }
		public virtual bool RequireSE_att { get { return false; } }
		public virtual bool RequireSF { get { return false; } }
		public virtual bool RequireSF_A { get { return false; } }
		public virtual bool RequireSG { get { return false; } }
		public virtual bool RequireSH { get { return false; } }
		public virtual bool RequireSJ { get { return false; } }
		public virtual bool RequireSK { get { return false; } }
		public virtual bool RequireSL { get { return false; } }
		public virtual bool RequireSM { get { return false; } }
		public virtual bool RequireSN { get { return false; } }
		public virtual bool RequireSO { get { return false; } }
		public virtual bool RequireSOAtt { get { return false; } }
		public virtual bool RequireSP { get { return false; } }
		public virtual bool RequireSQ { get { return false; } }
		public virtual bool RequireSR { get { return false; } }
		public virtual bool RequireSS { get { return false; } }
		public virtual bool RequireST { get { return false; } }
		public virtual bool RequireSV { get { return false; } }
		public virtual bool RequireTP1029_8_36 { get { return false; } }
		public virtual bool RequireTP1129 { get { return false; } }
		public virtual bool RequireTP232_1 { get { return false; } }
		public virtual bool RequireTP350_1 { get { return false; } }
		public virtual bool RequireTP726_7 { get { return false; } }
		public virtual bool RequireTP752_0_0_6 { get { return false; } }
		public virtual bool RequireTP75_2 { get { return false; } }
		public virtual bool RequireTP772 { get { return false; } }
		public virtual bool RequireTP776_42 { get { return false; } }
		public virtual bool RequireTP78 { get { return false; } }
		public virtual bool RequireTP965_32 { get { return false; } }
		public virtual bool RequireTP965_55 { get { return false; } }
		public virtual bool RequireVD358 { get { return false; } }
		public virtual bool RequireTP1029_ER(int i) { return false; }
		public virtual bool RequireTP348(int i) { return false; }
		public virtual bool RequireTP59(int i) { return false; }
		public virtual bool RequireTPZ1029MD5(int i) { return false; }
	}

	/// <summary>
	/// Québec processor the wizard uses before the return has its own.
	/// It does not attach itself to the engine.
	/// </summary>
	public class TmpQuebecTaxProcessor : TaxProcessor
	{
		public TmpQuebecTaxProcessor(TaxEngineManager engMgr) : base(null, -1)
		{
			engine = engMgr;
		}
	}

	/// <summary>
	/// Québec TP-80 (business income) keying summary.
	/// </summary>
	public class TP80Processor : TaxFormProcessor
	{
		public TP80Processor(TaxEngineManager engMgr, int retId) : base(engMgr, retId) { }

		public static bool HasTP1086_23_12(int row) { return false; }
		public static bool HasTP1086_23_12A(int row) { return false; }
		public static bool HasTP80_1(int row) { return false; }
		public static void ClearKeyingSummaryData() { }
		public virtual bool HasSFDRecords { get { return false; } }
		public virtual void SetKeyingSummaryData(int index) { }
	}

	/// <summary>
	/// Québec TP-128 (rental income) keying summary.
	/// </summary>
	public class TP128Processor : TaxFormProcessor
	{
		public TP128Processor(TaxEngineManager engMgr, int retId) : base(engMgr, retId) { }

		public static bool HasTP1086_23_12(int row) { return false; }
		public static bool HasTP1086_23_12A(int row) { return false; }
		public static void ClearKeyingSummaryData() { }
		public virtual bool HasSFDRecords { get { return false; } }
		public virtual void SetKeyingSummaryData(int index) { }
	}

	/// <summary>
	/// T776 statements of real estate rentals.
	/// </summary>
	public class TaxFormT776Processor : TaxFormProcessor
	{
		public static int T776COUNT = 6;

		public TaxFormT776Processor(TaxEngineManager engMgr, int retId) : base(engMgr, retId) { }

		/// <summary>
		/// Copies the jointly owned rental statement <paramref name="index"/> into the spouse's return.
		/// </summary>
		public static void CopyToSpouceReturn(TaxEngineManager engMgr, int index)
		{
		}
	}
}
