/*
 * Supplies the Nunavut forms: a six-entry table, the print selection, and a hook that swaps the
 * layout files of the federal FS6 entry for Nunavut pages. PrintForms lists PF428 and PF479 first,
 * then adds PS2, PS11 and NUT1317 when PrintAll is set or their lines are non-zero.
 * GetNonCondensedPrintForms returns an empty list.
 */
namespace ZenleRex.Forms
{
using System.Collections.Specialized;
using ZenleRex.Graphics;
using ZenleRex.TaxEngine;

/// <summary>
/// Nunavut provincial forms.
/// </summary>
public class ZenleRexNUForms : StudioTaxProvForms
{
    private static string[] pws = new string[] { "Nunavut\\5014-d-p1.tfd", "Nunavut\\5014-d-p2.tfd" };

    /// <summary>
    /// PF428 and NUT1317 pass their two page files as separate arguments, while PWS passes -1 and
    /// the static array. PF428 and PF479 are the only entries passing false last.
    /// </summary>
    private ZenleRexForm[] _NunavutForms = new ZenleRexForm[] {
        new ZenleRexForm(20, "PF428","Nunavut\\5014-c-p1.tfd", "Nunavut\\5014-c-p2.tfd" ,"NU428: Nunavut Tax","NU428: Impôt du Nunavut", false)
        ,new ZenleRexForm(21, "PF479","Nunavut\\5014-tc.tfd","NU479: Nunavut Credits","NU479: Crédits du Nunavut", false)
        ,new ZenleRexForm(22, "NUT1317", "Nunavut\\T1317P1.tfd","Nunavut\\T1317P2.tfd","T1317: Nunavut business training tax credit (individuals)","T1317: Crédit d'impôt du nunavut pour la formation du personnel des entreprises (particulers)", true)
        ,new ZenleRexForm(23, "PS2","Nunavut\\5014-s2.tfd", s2Enlabel,s2Frlabel, true)
        ,new ZenleRexForm(24, "PS11","Nunavut\\5014-s11.tfd", s11Enlabel,s11Frlabel, true)
        ,new ZenleRexForm(25, "PWS",-1,pws, wrkEnLabel,wrkFrLabel, true)
    };

    public ZenleRexNUForms(TaxEngineManager taxEngine, TabPageColInterface tabG, int deviceWidth, int deviceHeight) : base(taxEngine, tabG, deviceWidth, deviceHeight)
    {
    }

    public override ZenleRexForm[] AllForms
    {
        get
        {
            return _NunavutForms;
        }
    }

    /// <summary>
    /// PF428 and PF479 are always listed. PrintAll adds PS2, PS11 and T1317, with no early return.
    /// </summary>
    public override StringCollection PrintForms
    {
        get
        {
            StringCollection retCol = new StringCollection();

            retCol.Add("PF428");
            retCol.Add("PF479");

            if (this.PrintAll || this.GetValue("PS2","Line9") != 0.0)
            {

                retCol.Add("PS2");

            }


            // Example with PrintAll off: PS2 Line9 = 0, all PS11 lines zero and NUT1317 Line24 =
            // 120 give {PF428, PF479, NUT1317}.
            if (this.PrintAll || this.GetValue("PS11","Line13") != 0.0 || this.GetValue("PS11","Line2") != 0.0 || this.GetValue("PS11","Line3") != 0.0 || this.GetValue("PS11","Line4") != 0.0 || this.GetValue("PS11","Line21") != 0.0 || this.GetValue("PS11","Line20") != 0.0)
            {

                retCol.Add("PS11");


            }

            // T1317 is decided by line 24 alone.
            if (this.PrintAll || this.GetValue("NUT1317","Line24") != 0.0)
            {

                retCol.Add("NUT1317");

            }

            return retCol;
        }
    }

    /// <summary>
    /// Always empty for Nunavut.
    /// </summary>
    public override StringCollection GetNonCondensedPrintForms(TaxProcessor processor)
    {
        StringCollection retCol = new StringCollection();

        return retCol;

    }

    /// <summary>
    /// Nunavut uses its own Schedule 6 pages. If no FS6 is found, nothing changes.
    /// </summary>
    public override void ReplaceFedForms(ZenleRexForms forms)
    {
        // The new array replaces the form's TaxForms outright rather than editing its elements.
        // Calling this again assigns the same two paths.
        ZenleRexForm form = forms.FindForm("FS6");
        if (form != null)
        {
            form.TaxForms = new string[] { "Nunavut\\5014-s6-p1.tfd", "Nunavut\\5014-s6-p2.tfd" };
        }
    }

}
}
