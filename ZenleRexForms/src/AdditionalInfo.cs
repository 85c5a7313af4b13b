/*
 * Holds a table name, an external id and one description, choosing the French or English text once
 * in the constructor from the application's form language at that moment.
 */
#pragma warning disable 219

namespace ZenleRex.Forms
{
    /// <summary>
    /// Summary description for AdditionalInfo.
    /// </summary>
    public class AdditionalInfo
    {
        public AdditionalInfo(string tb, string desc_en, string desc_fr, string ext)
        {
            tableName = tb;
            extid = ext;
            // The language is read only here, so switching it later leaves desc of existing
            // objects in the earlier language.
            desc = TaxEngine.TaxApplication.taxFormLanguage == TaxEngine.TaxFormLanguage.Fr ? desc_fr : desc_en; 
        }
        public string tableName;
        public string desc;
        public string extid;
    }
}
