/*
 * Describes an optional Schedule 5 form whose three page files are set through TpsFiles, because
 * the base constructor it uses leaves them unset. Printing always includes page 1 and adds pages 2
 * and 3 only when certain FS5List values are non-zero.
 */
using System.Collections.Specialized;
using ZenleRex.TaxEngine;

namespace ZenleRex.Forms
{
	public class ZenleRexS5Form : ZenleRexForm
	{
		private static string[] fs5 = 
		{
			"Federal\\5000-s5-p1.tfd",
			"Federal\\5000-s5-p2.tfd",
			"Federal\\5000-s5-p3.tfd"
		};

		public ZenleRexS5Form(int id, string name, int row, string enDesc, string frDesc) :
                        base(id, name, row, enDesc, frDesc, true)
		{
			this.TpsFiles = new string[] { fs5[0], fs5[1], fs5[2] };
		}

		private bool Nzero(double val)
		{
			return !(val > -0.0099 && val < 0.0099);
		}

		/// <summary>
		/// Adds page 2 when L306L3 or L315L7 is non-zero at FS5List index 1 or 2, and page 3 for
		/// index 3 or 4. For example, only index 3 non-zero gives pages 1 and 3. Every page prints
		/// at this.row.
		/// </summary>
		public override int[] AddPrintForms(StringCollection col)
		{
			TaxEngineManager taxEngine = TaxApplication.CurrentEngineManager;		
			col.Add(fs5[0]);
			int count = 1;
			if (this.Nzero(taxEngine.GetValue("FS5List", "L306L3", 1)) || 
				this.Nzero(taxEngine.GetValue("FS5List", "L306L3", 2)) ||
				this.Nzero(taxEngine.GetValue("FS5List", "L315L7", 1)) || 
				this.Nzero(taxEngine.GetValue("FS5List", "L315L7", 2)))
			{
				++count;
				col.Add(fs5[1]);
			}

			if (this.Nzero(taxEngine.GetValue("FS5List", "L306L3", 3)) || 
				this.Nzero(taxEngine.GetValue("FS5List", "L306L3", 4)) ||
				this.Nzero(taxEngine.GetValue("FS5List", "L315L7", 3)) || 
				this.Nzero(taxEngine.GetValue("FS5List", "L315L7", 4)))
			{
				++count;
				col.Add(fs5[2]);
			}

			int[] pages = new int[count];
			for (int i = 0; i < count; ++i)
			{
				pages[i] = this.row;
			}
			return pages;
		}
	}
}
