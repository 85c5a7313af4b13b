/*
 * Prince Edward Island set of provincial forms: PE428, schedules 2 and 11, and a two-page
 * worksheet. Print selection follows the same PrintAll-or-nonzero tests used for the Northwest
 * Territories. Only T1PD2 is overridden among the T1 templates.
 */
using System.Collections.Specialized;
using ZenleRex.Graphics;
using ZenleRex.TaxEngine;

namespace ZenleRex.Forms
{
	public class StudioTaxPEIForms : StudioTaxProvForms
	{
		static string[] pws = new string[] { @"PEI\5002-d-p1.tfd", @"PEI\5002-d-p2.tfd" };
		static string[] p428 = new string[] { @"PEI\5002-c-p1.tfd", @"PEI\5002-c-p2.tfd", @"PEI\5002-c-p3.tfd" };
		
		/// <summary>
		/// Four entries numbered 20 to 23, with no PF479 entry, so PrintForms never lists it.
		/// </summary>
		ZenleRexForm[] _PEIForms =  
			{
				//Provincial Forms
				new ZenleRexForm(20,"PF428",-1,p428,"PE428: Prince Edward Island Tax and Credits","PE428: Impôt et crédits de l’Île-du-Prince-Édouard",false),
				new ZenleRexForm(21,"PS2","PEI\\5002-s2.tfd",s2Enlabel,s2Frlabel,true),
				new ZenleRexForm(22,"PS11","PEI\\5002-s11.tfd",s11Enlabel,s11Frlabel,true),
				new ZenleRexForm(23,"PWS",-1,pws,wrkEnLabel,wrkFrLabel,true),
			};


		public StudioTaxPEIForms(TaxEngineManager taxEngine, TabPageColInterface tabG,
			int deviceWidth, int deviceHeight) : base(taxEngine, tabG, deviceWidth, deviceHeight)
		{
		}
		public override ZenleRexForm[] AllForms
		{
			get { return _PEIForms; }
		}

		/// <summary>
		/// Points to a template in the Federal folder rather than a PEI one.
		/// </summary>
		public override string T1PD2 { get { return @"Federal\T1GenPD22.tfd"; } }

		/// <summary>
		/// PF428 is always listed. PS2 needs PrintAll or a nonzero Line9. PS11 needs PrintAll or
		/// any of Line13, Line2, Line3, Line4, Line21 or Line20 nonzero. For example, with all of
		/// these at zero and PrintAll false, only PF428 is returned.
		/// </summary>
		public override StringCollection PrintForms
		{
			get
			{
				StringCollection formsToPrint = new StringCollection();
				formsToPrint.Add("PF428");
				if (PrintAll || GetValue("PS2", "Line9") != 0)
					formsToPrint.Add("PS2");
				if (PrintAll ||
						GetValue("PS11", "Line13") != 0 ||
						GetValue("PS11", "Line2") != 0 ||
						GetValue("PS11", "Line3") != 0 ||
						GetValue("PS11", "Line4") != 0 ||
						GetValue("PS11", "Line21") != 0 ||
						GetValue("PS11", "Line20") != 0)
					formsToPrint.Add("PS11");
				return formsToPrint;
			}
		}

		/// <summary>
		/// Returns an empty collection, so this province adds no forms here.
		/// </summary>
		public override StringCollection GetNonCondensedPrintForms(TaxProcessor processor)
		{
			StringCollection formsToPrint = new StringCollection();
			return formsToPrint;
		}
	}
}
