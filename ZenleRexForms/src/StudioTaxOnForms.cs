/*
 * Ontario set of provincial forms: ON428, ON-BEN, ON479, schedules 2, 11 and 12 with a schedule 12
 * attachment, the Trillium estimate and a worksheet. The set also swaps the summary form's
 * template and chooses print forms from tax-engine checkboxes and values. The Nzero test drives
 * every conditional choice, and there is no PrintAll branch here. AddSpecificForms copies OnBen
 * data rows into a dynamic form.
 */
using System.Collections.Specialized;
using System.Data;
using ZenleRex.Graphics;
using ZenleRex.TaxEngine;

namespace ZenleRex.Forms
{
	public class StudioTaxOnForms : StudioTaxProvForms
	{
		static string[] on428 = new string[] { @"Ontario\5006-c-p1.tfd", @"Ontario\5006-c-p2.tfd", @"Ontario\5006-c-p3.tfd" };
		static string[] wks = new string[] { @"Ontario\5006-d-p1.tfd", @"Ontario\5006-d-p2.tfd", @"Ontario\5006-d-p3.tfd" };
		
		/// <summary>
		/// Static, so all instances share one array. Entry 26 is a ZenleRexS12AttachForm built from
		/// its number alone, and no entry uses 27. OnBen and OTB pass their two page paths as
		/// separate arguments.
		/// </summary>
		static ZenleRexForm[] onForms =  
			{
				//Provincial Forms
				new ZenleRexForm(20,"PF428",-1,on428,"ON428: Ontario Tax","ON428: Impôt de l'Ontario",false),
				new ZenleRexForm(21,"OnBen","Ontario\\OnBen_p1.tfd","Ontario\\OnBen_p2.tfd","ON-BEN: Ontario OSHPTG, OEPTC and NOEC credits","ON-BEN: Crédits SPAPIFO, CIOCEIF et CCENO de l'ontario", false),
				new ZenleRexForm(22,"PF479","Ontario\\5006-tc.tfd","ON479: Ontario Credits","ON479: Crédits de l'Ontario",false),
				new ZenleRexForm(23,"PS2","Ontario\\5006-s2.tfd",s2Enlabel,s2Frlabel,true),
				new ZenleRexForm(24,"PS11","Ontario\\5006-s11.tfd",s11Enlabel,s11Frlabel,true),
				new ZenleRexForm(25,"S12","Ontario\\5006-s12.tfd","Schedule12: Ontario Healthy Homes Renovation Tax Credit","Annexe12: Crédit d'impôt de l'Ontario pour l'aménagement du logement axé sur le bien-être",true),
				new ZenleRexS12AttachForm(26),
				new ZenleRexForm(28,"OTB","Ontario\\OnTRp1.tfd","Ontario\\OnTRp2.tfd","OTB: Ontario Trillium benefit estimate","PTO: Montant estimatif du Prestation Trillium de l'Ontario",true),
				new ZenleRexForm(29,"PWS",-1,wks,wrkEnLabel,wrkFrLabel,true),
			};

		public StudioTaxOnForms(TaxEngineManager taxEngine, TabPageColInterface tabG,
			int deviceWidth, int deviceHeight) : base(taxEngine, tabG, deviceWidth, deviceHeight)
		{
		}

		public override ZenleRexForm[] AllForms
		{
			get { return onForms; }
		}

		/// <summary>
		/// Looks up the "SUM" form in the given collection and replaces its templates with the
		/// single Ontario summary page. If "SUM" is not found, nothing changes.
		/// </summary>
		public override void ReplaceFedForms(ZenleRexForms forms)
		{
			ZenleRexForm f = forms.FindForm("SUM");
			if (f != null)
			{
				f.TaxForms = new string[] {@"Ontario\summary-s.tfd"};	
			}
		}

		public override string T1P1 { get { return @"Ontario\T1GenP1.tfd"; } }
		public override string T1P4 { get { return @"Ontario\T1GenP4.tfd"; } }
		public override string T1PD2 { get { return @"Ontario\T1GenPD2.tfd"; } }


		public override StringCollection PrintForms
		{
			get
			{
				StringCollection formsToPrint = new StringCollection();
				formsToPrint.Add("PF428");
				// OnBen is listed if any of checkboxes L6113, L6118, L6119 or L6114 is checked, or
				// if any of L6110, L6112, L6121 or L6123 passes Nzero. The order of the Add calls
				// puts OnBen between PF428 and PF479.
				if (taxEngine.IsChecked("OnBen", "L6113") ||
					taxEngine.IsChecked("OnBen", "L6118") ||
					taxEngine.IsChecked("OnBen", "L6119") ||
					Nzero(GetValue("OnBen", "L6110")) ||
					 Nzero(GetValue("OnBen", "L6112")) ||
					 Nzero(GetValue("OnBen", "L6121")) ||
					taxEngine.IsChecked("OnBen", "L6114") ||
					Nzero(GetValue("OnBen", "L6123")))
				{
					formsToPrint.Add("OnBen");
				}
				formsToPrint.Add("PF479");
				if (Nzero(GetValue("PS2", "Line9")))
					formsToPrint.Add("PS2");
				if (Nzero(GetValue("PS11", "Line13")) ||
						Nzero(GetValue("PS11", "Line2")) ||
						Nzero(GetValue("PS11", "Line3")) ||
						Nzero(GetValue("PS11", "Line4")) ||
						Nzero(GetValue("PS11", "Line21")) ||
						Nzero(GetValue("PS11", "Line20")))
					formsToPrint.Add("PS11");
				// S12Att is checked only inside this block, so it is never listed without S12. Its
				// LineT value is read through taxEngine.GetValue, not through the inherited
				// GetValue.
				if (Nzero(GetValue("FS12", "Line5")))
				{
					formsToPrint.Add("S12");
					if (Nzero(taxEngine.GetValue("FS12", "LineT")))
						formsToPrint.Add("S12Att");
				}
				// ONT1219 is listed when any of Line7, Line10, Line12 or Line13 passes Nzero.
				if (Nzero(GetValue("ONT1219", "Line7")) ||
						Nzero(GetValue("ONT1219", "Line10")) ||
						Nzero(GetValue("ONT1219", "Line12")) ||
						Nzero(GetValue("ONT1219", "Line13")))
				{
					formsToPrint.Add("ONT1219");
				}
				if (Nzero(GetValue("ONT1219", "Line7")) ||
						Nzero(GetValue("ONT1219", "Line10")) ||
						Nzero(GetValue("ONT1219", "Line12")) ||
						Nzero(GetValue("ONT1219", "Line13")))
				{
					formsToPrint.Add("ONT1219");
				}
				return formsToPrint;
			}
		}

		/// <summary>
		/// Uses the same S12, S12Att and ONT1219 tests as PrintForms to return just that subset, in
		/// the same order.
		/// </summary>
		public override StringCollection GetNonCondensedPrintForms(TaxProcessor processor)
		{
			StringCollection formsToPrint = new StringCollection();
			if (Nzero(GetValue("FS12", "Line5")))
			{
				formsToPrint.Add("S12");
				if (Nzero(taxEngine.GetValue("FS12", "LineT")))
					formsToPrint.Add("S12Att");
			}
			if (Nzero(GetValue("ONT1219", "Line7")) ||
					Nzero(GetValue("ONT1219", "Line10")) ||
					Nzero(GetValue("ONT1219", "Line12")) ||
					Nzero(GetValue("ONT1219", "Line13")))
			{
				formsToPrint.Add("ONT1219");
			}
			return formsToPrint;
		}

		/// <summary>
		/// DataTable.Select takes rows whose Table or TabOv column is 'OnBen' and sorts them by
		/// Field ascending. A form is built only if PrintIt accepts those rows: an empty OnBen
		/// table from frm is filled with them and added under the given title.
		/// </summary>
		protected override void AddSpecificForms(ZenleRexDynamicFormMgr frm, DataTable tab, string title)
		{
			////add OnBen lines
			DataRow[] rows = tab.Select("Table = 'OnBen' or TabOv = 'OnBen'", "Field ASC");
			if (PrintIt(rows))
			{
				DataTable tab2 = frm.EmptyTable("OnBen");
				AddRows(tab2, rows, frm);
				frm.AddFormFromDT(tab2, title, "OnBen");
			}
		}
	}
}
