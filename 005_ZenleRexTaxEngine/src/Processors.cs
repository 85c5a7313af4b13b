using System;
using System.Collections.Specialized;
using System.Data;

namespace ZenleRex.TaxEngine
{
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
