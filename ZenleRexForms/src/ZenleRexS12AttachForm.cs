/*
 * Represents the Schedule 12 continuation page, in its Ontario version or, through the
 * two-argument constructor, its British Columbia version. AddPrintForms reads the FS12Att row
 * count from the current engine manager. For each continuation copy it appends the page file once,
 * and it returns each copy's starting row offset.
 */
namespace ZenleRex.Forms
{
	using ZenleRex.Graphics;
	using ZenleRex.TaxEngine;

	public class ZenleRexS12AttachForm : ZenleRexForm
	{

		public ZenleRexS12AttachForm(int index) : base(index,"S12Att","Ontario\\5006-s12Att.tfd","Schedule12(Continue): Ontario Healthy Homes Renovation Tax Credit","Annexe12(Suite): Crédit d'impôt de l'Ontario pour l'aménagement du logement axé sur le bien-être", true)
		{

		}

		public ZenleRexS12AttachForm(int index, bool bc ) : base(index,"S12Att","BC\\5010-s12Att.tfd","Schedule12(Continue): British Columbia Seniors’ Home Renovation Tax Credit","Annexe12(Suite): Crédit d'impôt de la Colombie-Britannique pour la rénovation domiciliaire pour les personnes âgées", true)
		{

		}

		public override int[] AddPrintForms(System.Collections.Specialized.StringCollection col)
		{

			int count = 0;
			int iCopy = TaxApplication.CurrentEngineManager.RowCount("FS12Att");

			// With 15 rows or fewer, count stays 0, so nothing is added to col and an empty array
			// is returned.
			if (iCopy > 15)
			{
				// Each continuation page takes 46 rows. For example, iCopy = 100 gives (100-15)/46
				// = 1, and (100-15) % 46 = 39 adds one more, so count = 2 and the offsets are {0, 46}.
				count = (iCopy-15) / 46;

				if ( (iCopy-15) % 46 != 0 )
				{
					count++;
				}
			}

			int[] lines = new int[count];


			// Every copy adds the same first form file, and lines[i] holds the offset for the
			// entry added at step i.
			string file = this.formFiles[0] ;

			for (int i=0; i<count; i++ )
			{
				col.Add(file);
				lines[i] = i*46;

			}

			return lines;		
		}

	}
}
