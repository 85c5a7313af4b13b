/*
 * Defines a per-row business form that picks one of two seven-entry print lists by its row number.
 * When printing, it adds six files to the collection and adds a seventh when either of two engine
 * values for that row is positive. It returns one row number for each added file.
 */
using System;
using System.Collections.Specialized;
using ZenleRex.TaxEngine;

namespace ZenleRex.Forms
{
    public class StudioTaxBusinessForm : ZenleRexForm
    {
        /// <summary>
        /// Rows 12 through 17 inclusive get t2125ProfForm, and any other row, such as 5 or 18, gets
        /// t2125Form.
        /// </summary>
        public StudioTaxBusinessForm(int id, string name, int row, String enDesc, String frDesc)
            : base(id, name, row, (row < 12 || row > 17) ? t2125Form : t2125ProfForm, enDesc, frDesc, true) 
        {
        }

        public override int[] AddPrintForms(StringCollection col)
        {
            double freeLandAmount = TaxApplication.CurrentEngineManager.GetValue("T2124P4", "LineG", row);
            double rentAmount = TaxApplication.CurrentEngineManager.GetValue("T2124P4", "LineI", row);
            int numForms = 6;
            // A positive value on either line raises the count to 7. Zero or negative values on
            // both lines leave it at 6.
            if ((freeLandAmount > 0) || (rentAmount > 0))
                numForms++;
            int[] rows = new int[numForms];
            for (int i = 0; i < numForms; i++)
            {
                col.Add(formFiles[i]);
                // Each returned entry repeats this form's row, so the array lines up by index with
                // the files added to col.
                rows[i] = this.row;
            }

            return rows;
        }

        private static string[] t2125Form = {												  
											  @"Federal\T2125p1.tfd",
                                              @"Federal\T2125P2.tfd",
                                              @"Federal\T2125p3.tfd",
											  @"Federal\T2125p4.tfd",
											  @"Federal\T2125p5.tfd",
											  @"Federal\T2125p6.tfd",
											  @"Federal\T1139.tfd",
                                      };

        private static string[] t2125ProfForm = {												  
											  @"Federal\T2125p1.tfd",
                                              @"Federal\T2125p2.tfd",
                                              @"Federal\T2125p3.tfd",
											  @"Federal\T2125p4.tfd",
											  @"Federal\T2125p5.tfd",
											  @"Federal\T2125p6.tfd",
											  @"Federal\T1139.tfd",
                                      };

    }
}
