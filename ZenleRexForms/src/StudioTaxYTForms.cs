/*
 * Describes the Yukon provincial forms on top of StudioTaxProvForms. It supplies a table of six
 * forms, each with an id, a key, template paths and English and French titles, and replaces the
 * base templates for T1 pages P1, PD2 and P4 with Yukon ones. It also gives fixed barcode regions
 * for page 1. PrintForms and GetNonCondensedPrintForms pick form keys by testing stored values
 * read through GetValue.
 */
using System.Collections.Specialized;
using ZenleRex.TaxEngine;
using ZenleRex.Graphics;

namespace ZenleRex.Forms
{
	/// <summary>
	/// Description résumée de StudioTaxYTForms.
	/// </summary>
	public class StudioTaxYTForms:StudioTaxProvForms
	{
		public StudioTaxYTForms( TaxEngineManager taxEngine, TabPageColInterface  tabG
            , int deviceWidth, int deviceHeight )
			:base(taxEngine, tabG, deviceWidth, deviceHeight)
		{
		}

        /// <summary>
        /// The three YT428 page templates are passed as an array to the first table entry with row
        /// -1.
        /// </summary>
        private static string[] yt428 = new string[] { "Yukon\\5011-c-p1.tfd", "Yukon\\5011-c-p2.tfd", "Yukon\\5011-c-p3.tfd" };

        /// <summary>
        /// Ids run from 20 to 25; the keys PF428, PF432, PF479, PS2 and PS11 match the strings the
        /// print methods add.
        /// </summary>
        private ZenleRexForm[] _YukonForms = {
                                                           new ZenleRexForm(20, "PF428", -1, yt428
                                                                        , "YT428: Yukon Tax"
                                                                        , "YT428: Impôt du Yukon")
                                                           ,new ZenleRexForm(21, "PF432", "Yukon\\5011-c1.tfd"
                                                                        ,"YT432: Yukon First Nations Tax"
                                                                        ,"YT432: Impôt des Premières nations du Yukon")
                                                        , new ZenleRexForm(22, "PF479",
                                                                        "Yukon\\5011-tc.tfd"
                                                                        ,"YT479: Yukon Credits"
                                                                        ,"YT479: Crédits du Yukon")
                                                           , new ZenleRexForm(23, "PS2", "Yukon\\5011-s2.tfd"
                                                                        , StudioTaxProvForms.s2Enlabel
                                                                        , StudioTaxProvForms.s2Frlabel, true)
                                                             , new ZenleRexForm(24, "PS11", "Yukon\\5011-s11.tfd"
                                                                                 , StudioTaxProvForms.s11Enlabel
                                                                                 , StudioTaxProvForms.s11Frlabel
                                                                                 , true)
                                                            ,new ZenleRexForm(25, "PWS"
                                                                            , "Yukon\\5011-d.tfd", StudioTaxProvForms.wrkEnLabel
                                                                            , StudioTaxProvForms.wrkFrLabel, true)
                                                       };

        public override ZenleRexForm[] AllForms
        {
            get { return _YukonForms; }
        }



		/// <summary>
		/// The P1, PD2 and P4 overrides point to Yukon folder templates in place of those from the
		/// base class.
		/// </summary>
		public override string T1P1 
		{
			get 
			{
				return "Yukon\\T1GenP1.tfd";
			}
		}

	
		public override string T1PD2
		{
			get
			{
				return "Yukon\\T1GenPD2.tfd";
			}
		}

		public override string T1P4
		{
			get
			{
				return "Yukon\\T1GenP4.tfd";
			}
		}

		public override BarCodeSpace[] BarCodeOffsetP1
		{
			get
			{
                // A new array of three regions is built on each get. Each region takes two fixed
                // points, the first from variables named offset and size and the other two written
                // inline in the same argument order.
                var bcs = new BarCodeSpace[3];
                STPoint offset = new STPoint(50,970);
				STPoint size = new STPoint(1260, 1530);
                bcs[0]= new BarCodeSpace(offset, size);
                bcs[1] = new BarCodeSpace(new STPoint(56,35), new STPoint(1223,137));
                bcs[2] = new BarCodeSpace(new STPoint(51,592), new STPoint(675,967));
				return bcs;
			}
		}

		public override StringCollection PrintForms
		{
			get
			{
				StringCollection forms = new StringCollection();
                // These three forms are always listed, in this order, before any conditional
                // schedule.
                forms.Add("PF428");
                forms.Add("PF432");
                forms.Add("PF479");

                // PrintAll forces both schedules into the list. Without it, PS2 needs Line9 to
                // differ from 0, compared directly rather than through Nzero.
                if (PrintAll || GetValue("PS2", "Line9") != 0)
					forms.Add("PS2");
				// Any of six PS11 lines that differs from 0 lists PS11.
				if(PrintAll || GetValue("PS11", "Line13") != 0 || GetValue("PS11", "Line2") != 0
					|| GetValue("PS11", "Line3") != 0 ||GetValue("PS11", "Line4") != 0
					|| GetValue("PS11", "Line21") != 0 || GetValue("PS11", "Line20") != 0)
					forms.Add("PS11");
		
				return forms;
			}
		}

		/// <summary>
		/// Returns PF432 alone when Line432 of UserTaxResult passes Nzero, and an empty collection
		/// otherwise.
		/// </summary>
		public override StringCollection GetNonCondensedPrintForms(TaxProcessor processor)
		{
			StringCollection forms = new StringCollection();

            if (Nzero(GetValue("UserTaxResult","Line432")))
                forms.Add("PF432");

			return forms;
		}
	}
}
