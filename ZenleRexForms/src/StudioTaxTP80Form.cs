/*
 * Models the Quebec TP80 form, whose four fixed pages are followed by optional TP1086 and TP80_1
 * pages chosen for its row. The constructor lists every possible template in TpsFiles.
 * AddPrintForms appends the pages that apply and returns a row number for each page appended,
 * keeping the two outputs aligned.
 */
#pragma warning disable 219

using System.Collections.Specialized;
using ZenleRex.TaxEngine;

namespace ZenleRex.Forms
{
    /// <summary>
    /// Description résumée de StudioTaxTP80Form.
    /// </summary>
    public class ZenleRexTP80Form : ZenleRexForm
    {
        static string[] tp80 = new string[] { "Quebec\\TP80_p1.tfd", "Quebec\\TP80_p2.tfd", "Quebec\\TP80_p3.tfd", "Quebec\\TP80_p4.tfd" };
        static string[] tp80_1 = new string[] {"Quebec\\TP80_1_p1.tfd", "Quebec\\TP80_1_p2.tfd"};
        static string[] tp1086 = new string[] { "Quebec\\TP1086_23_12_p_p1.tfd", "Quebec\\TP1086_23_12_p_p2.tfd", "Quebec\\TP1086_23_12_p_p3.tfd" };
        
        public ZenleRexTP80Form(int id, string name, int row, string enDesc, string frDesc)
            : base(id, name, row, enDesc, frDesc, true)
        {
            // TpsFiles follows the same order AddPrintForms uses: TP80 pages, then TP1086, then
            // TP80_1.
            TpsFiles = new string[] {tp80[0], tp80[1], tp80[2], tp80[3], tp1086[0], tp1086[1], tp1086[2], tp80_1[0], tp80_1[1]};
        }
        public override int[] AddPrintForms(StringCollection col)
        {
            col.Add(tp80[0]);
            col.Add(tp80[1]);
            col.Add(tp80[2]);
            col.Add(tp80[3]);

            int NumOfPages = 4;
            // The third TP1086 page is nested under the first check, so it never prints without
            // pages 1 and 2.
            if (TP80Processor.HasTP1086_23_12(row))
            {
                NumOfPages += 2;
                col.Add(tp1086[0]);
                col.Add(tp1086[1]);
                if (TP80Processor.HasTP1086_23_12A(row))
                {
                    NumOfPages++;
                    col.Add(tp1086[2]);
                }
            }
            // The TP80_1 check is independent of the TP1086 checks, so its two pages can print
            // alone or after them.
            if (TP80Processor.HasTP80_1(row))
            {
                NumOfPages += 2;
                col.Add(tp80_1[0]);
                col.Add(tp80_1[1]);
            }

            // For example, with TP1086 true, its A check false and TP80_1 true, NumOfPages is 4 +
            // 2 + 2 = 8, giving eight entries equal to row.
            var RowInfo = new int[NumOfPages];
            for (int i = 0; i < NumOfPages; i++)
            {
                RowInfo[i] = row;
            }
            return RowInfo;
        }    
    }
}
