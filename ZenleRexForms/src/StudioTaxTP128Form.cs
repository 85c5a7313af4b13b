/*
 * Models the Quebec TP128 form, whose printed page set grows with the TP1086 schedule pages that
 * apply to its row. The constructor records all five possible page templates in TpsFiles.
 * AddPrintForms appends only the pages that apply for the row and returns one row number for each
 * page appended.
 */
#pragma warning disable 219

using System.Collections.Specialized;
using ZenleRex.TaxEngine;

namespace ZenleRex.Forms
{
    /// <summary>
    /// 
    /// Summary description for StudioTaxTP128Form.
    /// 
    /// </summary>
    public class ZenleRexTP128Form : ZenleRexForm
    {
        static string[] tp128 = new string[] { "Quebec\\TP128_p1.tfd", "Quebec\\TP128_p2.tfd" };
        static string[] tp1086 = new string[] { "Quebec\\TP1086_23_12_p1.tfd", "Quebec\\TP1086_23_12_p2.tfd", "Quebec\\TP1086_23_12_p3.tfd" };
        
        public ZenleRexTP128Form(int id, string name, int row, string enDesc, string frDesc)
            : base(id, name, row, enDesc, frDesc, true)
        {
            // TpsFiles always holds all five templates, whichever of them end up printing.
            TpsFiles = new string[] {tp128[0], tp128[1], tp1086[0], tp1086[1], tp1086[2]};
        }
        public override int[] AddPrintForms(StringCollection col)
        {
            col.Add(tp128[0]);
            col.Add(tp128[1]);
            int NumOfPages = 2;
            // TP1086 pages 1 and 2 print only when the first check passes, and page 3 also needs
            // the A check; the nesting means page 3 never appears without pages 1 and 2.
            if (TP128Processor.HasTP1086_23_12(row))
            {
                NumOfPages += 2;
                col.Add(tp1086[0]);
                col.Add(tp1086[1]);
                if (TP128Processor.HasTP1086_23_12A(row))
                {
                    NumOfPages++;
                    col.Add(tp1086[2]);
                }
            }
            // The array length equals the number of paths appended; with both checks true, that is
            // 2 + 2 + 1 = 5 entries, each equal to row.
            var RowInfo = new int[NumOfPages];
            for (int i = 0; i < NumOfPages; i++)
            {
                RowInfo[i] = row;
            }
            return RowInfo;
        }

    }
}
