/*
 * Northwest Territories set of provincial forms: it lists each form's number, key, page template
 * files and English and French labels, names the province's T1 page templates, gives page-one
 * barcode regions, and decides which form keys go to print. PrintForms reads the values of
 * schedule lines through the inherited GetValue and the PrintAll flag. GetNonCondensedPrintForms
 * adds nothing for this province.
 */
using System.Collections.Specialized;
using ZenleRex.Graphics;
using ZenleRex.TaxEngine;


namespace ZenleRex.Forms
{
	public class StudioTaxNWTForms : StudioTaxProvForms
	{

		/// <summary>
		/// Page template paths for the two-page NT428 form, given to the PF428 entry together with
		/// the -1 argument.
		/// </summary>
		static string[] nt428 = new string[] { @"NWT\5012-c-p1.tfd", @"NWT\5012-c-p2.tfd" };
		static string[] pws = new string[] { @"NWT\5012-d-p1.tfd", @"NWT\5012-d-p2.tfd", @"NWT\5012-d-p3.tfd" };

		/// <summary>
		/// Instance field, so each StudioTaxNWTForms object builds its own array. The keys here
		/// ("PF428", "PS2" and so on) are the strings that PrintForms returns.
		/// </summary>
		ZenleRexForm[] _NWTForms = new ZenleRexForm[]
			{
				//Provincial Forms
				new ZenleRexForm(20,"PF428",-1,nt428,"NT428: Northwest Territories Tax","NT428: Impôt des Territoires du Nord-Ouest",false),
				new ZenleRexForm(21,"PF479","NWT\\5012-tc.tfd","NT479: Northwest Territories Credits","NT479: Crédits des Territoires du Nord-Ouest",false),
				new ZenleRexForm(22,"PS2","NWT\\5012-s2.tfd",s2Enlabel,s2Frlabel,true),
				new ZenleRexForm(23,"PS11","NWT\\5012-s11.tfd",s11Enlabel,s11Frlabel,true),
				new ZenleRexForm(24,"PWS",-1,pws,wrkEnLabel,wrkFrLabel,true),
			};





		public StudioTaxNWTForms(TaxEngineManager taxEngine, TabPageColInterface tabG,
			int deviceWidth, int deviceHeight) : base(taxEngine, tabG, deviceWidth, deviceHeight)
		{
			
		}

		public override ZenleRexForm[] AllForms
		{
			get { return _NWTForms; }
		}

		public override string T1P1 { get { return @"NWT\T1GenP1.tfd"; } }
		public override string T1PD2 { get { return @"NWT\T1GenPD2.tfd"; } }
		

		/// <summary>
		/// Each read allocates a new array of three regions, each built from a pair of STPoint
		/// values.
		/// </summary>
		public override BarCodeSpace[] BarCodeOffsetP1
		{
			get
			{
				BarCodeSpace[] bcOffset = new BarCodeSpace[3];
				STPoint Origin = new ZenleRex.Graphics.STPoint(50, 970);
				STPoint origOffset = new STPoint(1260, 1530);
				bcOffset[0] = new BarCodeSpace(Origin, origOffset);
				bcOffset[1] = new BarCodeSpace(new STPoint(56, 35), new STPoint(1223, 137));
				bcOffset[2] = new BarCodeSpace(new STPoint(51, 592), new STPoint(675, 967));
				return bcOffset;
			}
		}

		/// <summary>
		/// PF428 and PF479 are always listed. PS2 is listed only with PrintAll or a nonzero Line9.
		/// PS11 is listed if any of its six lines is nonzero. For example, with PrintAll false and
		/// only PS11 Line20 = 150, the result is PF428, PF479, PS11.
		/// </summary>
		public override StringCollection PrintForms
		{
			get
			{
				StringCollection formsToPrint = new StringCollection();
				formsToPrint.Add("PF428");
				formsToPrint.Add("PF479");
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
