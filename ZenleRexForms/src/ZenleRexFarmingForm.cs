/*
 * Defines a per-row farming form backed by the seven-entry T2042Form list. When printing, it adds
 * six files for its row, or seven when either of two engine values for that row is positive. It
 * returns the form's row once for each added file.
 */
using System;
using System.Collections.Specialized;
using ZenleRex.TaxEngine;

namespace ZenleRex.Forms
{
    public class ZenleRexFarmingForm : ZenleRexForm
    {
        public ZenleRexFarmingForm(int id, string name, int row, String enDesc, String frDesc)
            : base(id, name, row, T2042Form, enDesc, frDesc, true) 
        {
        }

        public override int[] AddPrintForms(StringCollection col)
        {
            // Both values are read for this instance's own row, so each farming form decides its
            // page count independently.
            double freeLandAmount = TaxApplication.CurrentEngineManager.GetValue("T2042P4", "LineG", row);
            double rentAmount = TaxApplication.CurrentEngineManager.GetValue("T2042P4", "LineI", row);
            int numForms = 6;
            if ((freeLandAmount > 0) || (rentAmount > 0))
                numForms++;
            int[] rows = new int[numForms];
            for (int i = 0; i < numForms; i++)
            {
                col.Add(formFiles[i]);
                // The returned array holds 6 or 7 copies of this.row, matching the files added to
                // col by index.
                rows[i] = this.row;
            }

            return rows;
        }

        private static string[] T2042Form = {
                                              @"Federal\t2042p1.tfd",
                                              @"Federal\t2042p2.tfd",
                                              @"Federal\t2042p3.tfd",
											  @"Federal\t2042p4.tfd",
											  @"Federal\t2042p5.tfd",
											  @"Federal\t2042p6.tfd",
											  @"Federal\T1139F.tfd"
                                      };
    }
}
