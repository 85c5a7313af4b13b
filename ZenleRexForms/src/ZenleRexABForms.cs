/*
 * Supplies the Alberta form set on top of StudioTaxProvForms: a fixed list of four forms, Alberta
 * page files for the federal FS6 form, and the print selection. PrintForms always names PF428, and
 * adds PS2 or PS11 only when PrintAll is set or one of their listed lines, read through GetValue,
 * is nonzero.
 */
namespace ZenleRex.Forms
{
using System.Collections.Specialized;
using ZenleRex.Graphics;
using ZenleRex.TaxEngine;

public class ZenleRexABForms : StudioTaxProvForms
{
    /// <summary>
    /// These are the page files for the PWS entry, passed as one array to the overload that takes
    /// -1 and a file list.
    /// </summary>
    private static string[] worksheet = new string[] { "Alberta\\5009-d-p1.tfd", "Alberta\\5009-d-p2.tfd", "Alberta\\5009-d-p3.tfd" };

    private ZenleRexForm[] abForms = new ZenleRexForm[] {
        new ZenleRexForm(20, "PF428", "Alberta\\5009-c-p1.tfd", "Alberta\\5009-c-p2.tfd","AB428: Alberta Tax and Credits","AB428: Impôt et crédits de l’Alberta", false)
        ,new ZenleRexForm(21, "PS2","Alberta\\5009-s2.tfd", s2Enlabel,s2Frlabel, true)
        ,new ZenleRexForm(22, "PS11","Alberta\\5009-s11.tfd", s11Enlabel,s11Frlabel, true)
        ,new ZenleRexForm(23, "PWS",-1, worksheet,wrkEnLabel,wrkFrLabel, true)
    };

    public ZenleRexABForms(TaxEngineManager taxEngine,TabPageColInterface tabG,int deviceWidth,int deviceHeight):base(taxEngine,tabG,deviceWidth,deviceHeight)
    {
    }

    public override ZenleRexForm[] AllForms
    {
        get
        {
            return abForms;
        }
    }

    /// <summary>
    /// Looks up the federal FS6 form by name and points it at Alberta's two pages; when FindForm
    /// returns null nothing changes.
    /// </summary>
    public override void ReplaceFedForms(ZenleRexForms forms)
    {
        ZenleRexForm form = forms.FindForm("FS6");
        if (form != null)
        {
            form.TaxForms = new string[] { "Alberta\\5009-s6-p1.tfd", "Alberta\\5009-s6-p2.tfd" };
        }
    }

    public override StringCollection PrintForms
    {
        get
        {
            StringCollection retCol = new StringCollection();

            retCol.Add("PF428");


            // PrintAll forces the schedule in; otherwise only a nonzero Line9 adds it.
            if (this.PrintAll || this.GetValue("PS2","Line9") != 0.0)
            {

                retCol.Add("PS2");

            }


            // Any one of these six PS11 lines being nonzero is enough; PWS is never added.
            if (this.PrintAll || this.GetValue("PS11","Line13") != 0.0 || this.GetValue("PS11","Line2") != 0.0 || this.GetValue("PS11","Line3") != 0.0 || this.GetValue("PS11","Line4") != 0.0 || this.GetValue("PS11","Line21") != 0.0 || this.GetValue("PS11","Line20") != 0.0)
            {

                retCol.Add("PS11");


            }

            if (this.PrintAll)
            {
                return retCol;

            }



            return retCol;
        }
    }

    /// <summary>
    /// Returns a new, empty collection every time.
    /// </summary>
    public override StringCollection GetNonCondensedPrintForms(TaxProcessor processor)
    {
        StringCollection retCol = new StringCollection();

        
        return retCol;
    }
}
}
