/*
 * Supplies the Nova Scotia provincial forms: a five-entry table of form keys, layouts and
 * bilingual titles, a page-two layout path taken from the Federal folder, and the print selection.
 * PrintForms has no PrintAll early return. PrintAll forces only PS2 and PS11, while NST1285 still
 * depends on its lines. GetNonCondensedPrintForms returns an empty list.
 */
namespace ZenleRex.Forms
{
using System.Collections.Specialized;
using ZenleRex.Graphics;
using ZenleRex.TaxEngine;

/// <summary>
/// Nova Scotia provincial forms.
/// </summary>
public class ZenleRexNSForms : StudioTaxProvForms
{
    private static string[] pws = new string[] { "NovaScotia\\5003-d-p1.tfd", "NovaScotia\\5003-d-p2.tfd" };
    /// <summary>
    /// The NS428 form spans three pages and the worksheet spans two.
    /// </summary>
    private static string[] ns428 = new string[] {  "NovaScotia\\5003-c-p1.tfd", "NovaScotia\\5003-c-p2.tfd", "NovaScotia\\5003-c-p3.tfd" };

    /// <summary>
    /// Indices 20 to 24 follow table order, and PWS is the last entry.
    /// </summary>
    private ZenleRexForm[] _NovaScotiaForms = new ZenleRexForm[] {
        new ZenleRexForm(20, "PF428",-1, ns428, "NS428: Nova Scotia Tax","NS428: Impôt de la Nouvelle-Écosse", false)
        , new ZenleRexForm(21, "PS2","NovaScotia\\5003-s2.tfd", s2Enlabel,s2Frlabel, true)
        , new ZenleRexForm(22, "PS11","NovaScotia\\5003-s11.tfd", s11Enlabel,s11Frlabel, true)
        , new ZenleRexForm(23, "NST1285","NovaScotia\\T1285.tfd", "T1285: Nova Scotia Equity Tax Credit","T1285: Crédit d'impôt de la Nouvelle-Écosse pour capital de risque", true)
        , new ZenleRexForm(24, "PWS", -1, pws, wrkEnLabel,wrkFrLabel, true)
    };

    public ZenleRexNSForms(TaxEngineManager taxEngine, TabPageColInterface tabG, int deviceWidth, int deviceHeight) : base(taxEngine, tabG, deviceWidth, deviceHeight)
    {
    }

    public override ZenleRexForm[] AllForms
    {
        get
        {
            return _NovaScotiaForms;
        }
    }

    /// <summary>
    /// Page two points to a second layout kept in the Federal folder, not a provincial file.
    /// </summary>
    public override string T1PD2
    {
        get
        {
            // T1P1 is not overridden here, so only page two is replaced and page one keeps the
            // inherited path.
            return "Federal\\T1GenPD22.tfd";
        }
    }

    /// <summary>
    /// NST1285 is checked even when PrintAll is set, so it prints only when one of its lines is
    /// non-zero.
    /// </summary>
    public override StringCollection PrintForms
    {
        get
        {
            StringCollection retCol = new StringCollection();

            retCol.Add("PF428");

            if (this.PrintAll || this.GetValue("PS2","Line9") != 0.0)
            {

                retCol.Add("PS2");

            }

            if (this.PrintAll || this.GetValue("PS11","Line13") != 0.0 || this.GetValue("PS11","Line2") != 0.0 || this.GetValue("PS11","Line3") != 0.0 || this.GetValue("PS11","Line4") != 0.0 || this.GetValue("PS11","Line21") != 0.0 || this.GetValue("PS11","Line20") != 0.0)
            {

                retCol.Add("PS11");


            }

            // Example with PrintAll on and all six NST1285 lines zero: the result is {PF428, PS2,
            // PS11}. One non-zero line, such as Line10, adds NST1285.
            if (this.GetValue("NST1285","Line6") != 0.0 || this.GetValue("NST1285","Line14") != 0.0 || this.GetValue("NST1285","Line1") != 0.0 || this.GetValue("NST1285","Line10") != 0.0 || this.GetValue("NST1285","Line11") != 0.0 || this.GetValue("NST1285","Line12") != 0.0 )
            {

                retCol.Add("NST1285");

            }

            // PWS is in the forms table but is never added here.
            return retCol;
        }
    }

    /// <summary>
    /// Always empty for Nova Scotia.
    /// </summary>
    public override StringCollection GetNonCondensedPrintForms(TaxProcessor processor)
    {
        StringCollection retCol = new StringCollection();

        return retCol;

    }

}
}
