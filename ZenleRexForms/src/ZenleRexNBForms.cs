/*
 * Supplies the New Brunswick set of provincial tax forms to the shared provincial base. It holds a
 * fixed table of form keys, layout files and bilingual titles, and the rules that choose which
 * keys go to printing. PrintForms always starts with PF428, then adds PS2, PS11 and NBT1258 only
 * when particular lines read through GetValue are non-zero. GetNonCondensedPrintForms repeats only
 * the NBT1258 test, on its own list.
 */
namespace ZenleRex.Forms
{
using System.Collections.Specialized;
using ZenleRex.Graphics;
using ZenleRex.TaxEngine;

/// <summary>
/// New Brunswick provincial forms.
/// </summary>
public class ZenleRexNBForms : StudioTaxProvForms
{

    /// <summary>
    /// Both path arrays are static, so they exist before any instance field initializer runs and
    /// the forms table can refer to them.
    /// </summary>
    private static string[] pws = new string[] { "NewBrunswick\\5004-d-p1.tfd", "NewBrunswick\\5004-d-p2.tfd" };
    private static string[] nb428 = new string[] { "NewBrunswick\\5004-c-p1.tfd", "NewBrunswick\\5004-c-p2.tfd", "NewBrunswick\\5004-c-p3.tfd" };
    /// <summary>
    /// Indices run 20 to 24 in table order. PF428 is the only entry passing false as its last
    /// argument, and the s2, s11 and wrk label fields are inherited.
    /// </summary>
    private ZenleRexForm[] _NewBrunswickForms = new ZenleRexForm[] {
        new ZenleRexForm(20, "PF428",-1, nb428, "NB428: New Brunswick Tax and Credits","NB428: Impôt et crédits du Nouveau-Brunswick", false)
        , new ZenleRexForm(21, "PS2","NewBrunswick\\5004-s2.tfd", s2Enlabel,s2Frlabel, true)
        , new ZenleRexForm(22, "PS11","NewBrunswick\\5004-s11.tfd", s11Enlabel,s11Frlabel, true)
        , new ZenleRexForm(23, "NBT1258","NewBrunswick\\T1258.tfd", "T1258: New Brunswick Small Business Investor Tax Credit","T1258: Crédit d'impôt du Nouveau-Brunswick pour les investisseurs dans les petites entreprises", true)
        , new ZenleRexForm(24, "PWS", -1, pws, wrkEnLabel,wrkFrLabel, true)
    };

    /// <summary>
    /// Field initializers run before the base constructor, so the forms table is already filled
    /// while the base class is being built.
    /// </summary>
    public ZenleRexNBForms(TaxEngineManager taxEngine, TabPageColInterface tabG, int deviceWidth, int deviceHeight) : base(taxEngine, tabG, deviceWidth, deviceHeight)
    {
    }

    public override ZenleRexForm[] AllForms
    {
        get
        {
            return _NewBrunswickForms;
        }
    }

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

            // With PrintAll set, the return comes before the T1258 test, so that form is left out.
            if (this.PrintAll)
            {
                return retCol;

            }


            // The form prints when any one of these three lines has a value.
            if (this.GetValue("NBT1258","Line6") != 0.0 || this.GetValue("NBT1258","Line12") != 0.0 || this.GetValue("NBT1258","Line13") != 0.0 )
            {

                retCol.Add("NBT1258");

            }



            return retCol;
        }
    }

    /// <summary>
    /// Only the small business investor credit form is listed here, using the same test as
    /// PrintForms.
    /// </summary>
    public override StringCollection GetNonCondensedPrintForms(TaxProcessor processor)
    {
        StringCollection retCol = new StringCollection();

        // When PrintAll is off and a listed line is non-zero, NBT1258 is in both this list and
        // PrintForms. With PrintAll on, it appears only here.
        if (this.GetValue("NBT1258","Line6") != 0.0 || this.GetValue("NBT1258","Line12") != 0.0 || this.GetValue("NBT1258","Line13") != 0.0 )
        {

            retCol.Add("NBT1258");

        }

        return retCol;

    }
}
}
