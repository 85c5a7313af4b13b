/*
 * Describes the optional T2121 fishing form: four T2121 pages plus a T1139 page, tied to an engine
 * row. The T1139 page is printed only when it is needed.
 */
using System.Data;
using System.Collections.Specialized;
using ZenleRex.TaxEngine;
using ZenleRex.Graphics;


namespace ZenleRex.Forms
{
	public class ZenleRexFishingForm : ZenleRexForm
	{
        private static string[] t2121Form = 
		{
		"Federal\\t2121p1.tfd", 
		"Federal\\t2121p2.tfd", 
		"Federal\\t2121p3.tfd", 
		"Federal\\t2121p4.tfd",
        "Federal\\T1139.tfd"
		};

        public ZenleRexFishingForm(int id, string name, int row, string enDesc, string frDesc) :
                base(id, name, row, t2121Form, enDesc, frDesc, true)
		{
		}


		/// <summary>
		/// Prints T1139 (the fifth file) only when LineG or LineI of T2121P4 at this row is
		/// positive. Otherwise only the four T2121 pages print, and every page prints at this.row.
		/// </summary>
		public override int[] AddPrintForms(StringCollection col)
		{
			double pgI  = TaxApplication.CurrentEngineManager.GetValue("T2121P4", "LineG", this.row);
			double pgG  = TaxApplication.CurrentEngineManager.GetValue("T2121P4", "LineI", this.row);
			int ret = 4;
			if ((pgI > 0) || (pgG > 0))
			{
				++ret;
			}
			int[] pages = new int[ret];
			for(int i = 0; i < ret; ++i)
			{
				col.Add(this.formFiles[i]);
				pages[i] = this.row;
			}
			return pages;
		}
	}
}
