/*
 * Describes an optional attachment to Schedule 3 whose printed pages grow with the AttachS3 row
 * count, fifty rows per page.
 */
using System.Collections.Specialized;
using ZenleRex.TaxEngine;

namespace ZenleRex.Forms
{
	public class ZenleRexS3AttachForm : ZenleRexForm
	{
		public ZenleRexS3AttachForm(int index) : 
			base(index, "FS3Attach",  "Federal\\AttachS3.tfd", 
				"Schedule3(attach.): Capital Gains (or Losses)", 
				"Annexe3(attach.): Gains (ou pertes) en capital",
				true)
		{
		}

		/// <summary>
		/// Computes the page count as the row count divided by 50, rounded up. For example, 120
		/// rows give 3 pages starting at rows 0, 50 and 100, and no rows give an empty array.
		/// </summary>
		public override int[] AddPrintForms(StringCollection col)
		{
			int rows = TaxApplication.CurrentEngineManager.RowCount("AttachS3");
			int pages = rows / 50;
			if (rows % 50 != 0)
				++pages;

			int[] ret = new int[pages];
			string file = this.formFiles[0];
			for (int i = 0; i < pages; ++i)
			{
				col.Add(file);
				ret[i] = i * 50;
			}

			return ret;
		}
	}
}
