/*
 * Holds one slip box's English and French descriptions, box number, table and column names, type
 * text and row id, each copied unchanged from the constructor arguments into public fields.
 */
#pragma warning disable 219

namespace ZenleRex.Forms
{
    /// <summary>
    /// Summary description for TslipInfo.
    /// </summary>
    public class TslipInfo
    {
        public TslipInfo(string descen, string descfr, string boxNumber, string tName, string cName, string thetype, int rowid)
        {
            desc_en = descen; desc_fr = descfr; box = boxNumber; tabName = tName; colName = cName; type = thetype;
            rowId = rowid;
        }
        public string desc_en;
        public string desc_fr;
        public string box;
        public string tabName;
        public string colName;
        public string type;
        public int rowId;

    }
}
