/*
 * Defines the single T1163 form, with a fixed name, row -1 and bilingual descriptions. When
 * printing, it adds five files to the collection and adds a sixth when either of two engine values
 * is positive. It returns a row of 0 for each added file.
 */
using System.Collections.Specialized;
using ZenleRex.TaxEngine;

namespace ZenleRex.Forms
{
    public class ZenleRexCAISForm : ZenleRexForm
    {
        public ZenleRexCAISForm(int id)
            : base(id, "FT1163", -1, T1163Form,
            "T1163: AgriStability and AgriInvest programs", "T1163: Programmes Agri-stabilité et Agri-investissement ",true) 
        {
        }

        public override int[] AddPrintForms(StringCollection col)
        {
            // Unlike the per-row forms, these lookups pass no row argument.
            double freeLandAmount = TaxApplication.CurrentEngineManager.GetValue("T1163P3", "LineG");
			double rentAmount = TaxApplication.CurrentEngineManager.GetValue("T1163P3", "LineI");
            int numForms = 5;
            // If either amount is above zero, the count rises from 5 to 6.
            if ((freeLandAmount > 0) || (rentAmount > 0))
                numForms++;
            int[] rows = new int[numForms];
            for (int i = 0; i < numForms; i++)
            {
                col.Add(formFiles[i]);
                // Each returned row is 0, not the -1 passed to the base constructor.
                rows[i] = 0;
            }

            return rows;
        }

        private static string[] T1163Form = {
                                                        @"Federal\t1163p1.tfd",
                                                        @"Federal\t1163p2.tfd",
                                                        @"Federal\t1163p3.tfd",
                                                        @"Federal\t1163p4.tfd",
                                                        @"Federal\t1163p5.tfd",
                                                        @"Federal\T1139A.tfd"
                                      };

    }
}
