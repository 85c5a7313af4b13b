/*
 * Manitoba's provincial forms come from one static table that pairs each form key with its layout
 * pages and English and French titles. PrintForms reads computed values from the return to pick
 * which keys to print: PF428 and PF479 always, and the others only when one of their trigger lines
 * is non-zero. GetNonCondensedPrintForms repeats the optional-form tests without PrintAll, so its
 * tests must change together with those in PrintForms.
 */
namespace ZenleRex.Forms
{
using System.Collections.Specialized;
using ZenleRex.Graphics;
using ZenleRex.TaxEngine;

/// <summary>
/// Manitoba provincial forms. The form array is static and shared by all instances.
/// </summary>
public class ZenleRexMBForms : StudioTaxProvForms
{

    /// <summary>
    /// Page lists for the -1 multi-page forms MB428 and MB479.
    /// </summary>
    private static string[] mb428 = new string[] { "Manitoba\\5007-c-p1.tfd", "Manitoba\\5007-c-p2.tfd" };
    /// <summary>
    /// MB428 has two pages and MB479 has three, so the page count comes from these arrays and not
    /// from the form constructor.
    /// </summary>
    private static string[] mb479 = new string[] { "Manitoba\\5007-tc-p1.tfd", "Manitoba\\5007-tc-p2.tfd", "Manitoba\\5007-tc-p3.tfd" };
    /// <summary>
    /// The key strings here must match the strings added in PrintForms and
    /// GetNonCondensedPrintForms exactly, or a listed form will not line up with its entry.
    /// </summary>
    private static ZenleRexForm[] _ManitobaForms = new ZenleRexForm[] {
        new ZenleRexForm(20, "PF428",-1, mb428, "MB428: Manitoba Tax", "MB428: Impôt du Manitoba", false)
        ,new ZenleRexForm(21, "PF479", -1, mb479, "MB479: Manitoba Credits","MB479: Crédits du Manitoba", false)
        ,new ZenleRexForm(22, "MB428A","Manitoba\\5007-a.tfd", "MB428-A: Manitoba Family Tax Benefit","MB428-A: Prestation fiscale pour les familles du Manitoba", false)
        ,new ZenleRexForm(23, "PS2","Manitoba\\5007-s2.tfd", s2Enlabel,s2Frlabel, true)
        ,new ZenleRexForm(24, "PS11","Manitoba\\5007-s11.tfd", s11Enlabel,s11Frlabel, true)
        ,new ZenleRexForm(25, "MBT1005","Manitoba\\T1005P1.tfd", "Manitoba\\T1005P2.tfd","T1005: Manitoba tuition fee income tax rebate","T1005: Remboursement de l'impôt sur le revenu du manitoba pour les frais de scolarité", true)
        ,new ZenleRexForm(26, "MBT1241","Manitoba\\T1241.tfd", "T1241: Manitoba mineral exploration tax credit","T1241: Crédit d'impôt du manitoba pour exploration minière", true)
        ,new ZenleRexForm(27, "MBT1256","Manitoba\\T1256.tfd", "T1256: Manitoba community enterprise development tax credit","T1256: Crédit d'impôt du manitoba pour l'expansion des entreprises dans les collectivités", true)
        ,new ZenleRexForm(28, "MBT1256_1","Manitoba\\T1256_1.tfd", "T1256-1: Manitoba community enterprise investment tax credit","T1256-1: Crédit d'impôt du manitoba pour placement dans une entreprise communautaire", true)
        ,new ZenleRexForm(29, "MBT4164","Manitoba\\T4164.tfd", "T4164: Manitoba odour-control tax credit","T4164: Crédit d'impôt du manitoba pour la lutte contre l'émission d'odeurs", true)
        ,new ZenleRexForm(30, "PWS","Manitoba\\5007-d-p1.tfd", "Manitoba\\5007-d-p2.tfd",wrkEnLabel,wrkFrLabel, false)
    };

    /// <summary>
    /// Nothing Manitoba-specific is set up here; all four arguments go to the base class as they
    /// are.
    /// </summary>
    public ZenleRexMBForms(TaxEngineManager taxEngine, TabPageColInterface tabG, int deviceWidth, int deviceHeight) : base(taxEngine, tabG, deviceWidth, deviceHeight)
    {
    }

    public override ZenleRexForm[] AllForms
    {
        get
        {
            // The same static array is returned on every call, not a copy, so a change to one of
            // its entries is seen by every instance.
            return _ManitobaForms;
        }
    }

    /// <summary>
    /// With PrintAll set, the list stops after PS11, so the Manitoba credit forms (T1241, T1256,
    /// T1256-1, T1005, T4164) are left out.
    /// </summary>
    public override StringCollection PrintForms
    {
        get
        {
            StringCollection retCol = new StringCollection();

            // These two keys are added before any test, so they are always the first two entries.
            retCol.Add("PF428");
            retCol.Add("PF479");


            // MB428-A is triggered by the L6147 field, read from P428.
            if (this.PrintAll || this.GetValue("P428","L6147") != 0.0)
            {

                retCol.Add("MB428A");

            }



            // Only Line9 decides PS2, and the test is an exact comparison with 0.0, so any other
            // value, including a negative one, adds the form.
            if (this.PrintAll || this.GetValue("PS2","Line9") != 0.0)
            {

                retCol.Add("PS2");

            }


            // The || chain stops at PrintAll when it is set, so none of the PS11 lines are read in
            // that case.
            if (this.PrintAll || this.GetValue("PS11","Line13") != 0.0 || this.GetValue("PS11","Line2") != 0.0 || this.GetValue("PS11","Line3") != 0.0 || this.GetValue("PS11","Line4") != 0.0 || this.GetValue("PS11","Line21") != 0.0 || this.GetValue("PS11","Line20") != 0.0)
            {

                retCol.Add("PS11");


            }

            // The return here skips all optional credit forms below.
            if (this.PrintAll)
            {
                // With PrintAll set, the result is exactly PF428, PF479, MB428A, PS2 and PS11,
                // five keys in that order.
                return retCol;

            }


            // Each credit form below prints when any of its listed lines is non-zero.
            if (this.GetValue("MBT1241","Line8") != 0.0 || this.GetValue("MBT1241","Line15") != 0.0 )
            {

                retCol.Add("MBT1241");

            }

            if (this.GetValue("MBT1256","Line6") != 0.0 || this.GetValue("MBT1256","Line14") != 0.0 || this.GetValue("MBT1256","Line2") != 0.0 )
            {

                retCol.Add("MBT1256");

            }

            if (this.GetValue("MBT1256_1","L6093") != 0.0 || this.GetValue("MBT1256_1","Line3") != 0.0 )
            {

                retCol.Add("MBT1256_1");

            }


            // Keys are added in the order of these tests, so MBT1005 comes after MBT1256_1 in the
            // result even though it comes before them in the form array.
            if (this.GetValue("MBT1005","L6087") != 0.0 || this.GetValue("MBT1005","Line14") != 0.0 || this.GetValue("MBT1005","Line17") != 0.0 )
            {

                retCol.Add("MBT1005");

            }

            if (this.GetValue("MBT4164","Line5") != 0.0 || this.GetValue("MBT4164","Line10") != 0.0 || this.GetValue("MBT4164","Line17") != 0.0 || this.GetValue("MBT4164","Line18") != 0.0 )
            {

                retCol.Add("MBT4164");

            }


            // When every optional line is zero, only PF428, PF479 and whatever the three earlier
            // tests added are returned.
            return retCol;
        }
    }

    /// <summary>
    /// The same optional-form tests as PrintForms, plus MB428A, but without PrintAll. Keep the
    /// conditions the same in both places.
    /// </summary>
    public override StringCollection GetNonCondensedPrintForms(TaxProcessor processor)
    {
        // A new collection is built on each call, and the processor argument is never read.
        StringCollection retCol = new StringCollection();

        // This MB428A test has no PrintAll check, so here only the L6147 value decides it.
        if (this.GetValue("P428","L6147") != 0.0)
        {

            retCol.Add("MB428A");

        }

        if (this.GetValue("MBT1241","Line8") != 0.0 || this.GetValue("MBT1241","Line15") != 0.0 )
        {

            retCol.Add("MBT1241");

        }

        if (this.GetValue("MBT1256","Line6") != 0.0 || this.GetValue("MBT1256","Line14") != 0.0 || this.GetValue("MBT1256","Line2") != 0.0 )
        {

            retCol.Add("MBT1256");

        }

        if (this.GetValue("MBT1256_1","L6093") != 0.0 || this.GetValue("MBT1256_1","Line3") != 0.0 )
        {

            retCol.Add("MBT1256_1");

        }


        if (this.GetValue("MBT1005","L6087") != 0.0 || this.GetValue("MBT1005","Line14") != 0.0 || this.GetValue("MBT1005","Line17") != 0.0 )
        {

            retCol.Add("MBT1005");

        }

        if (this.GetValue("MBT4164","Line5") != 0.0 || this.GetValue("MBT4164","Line10") != 0.0 || this.GetValue("MBT4164","Line17") != 0.0 || this.GetValue("MBT4164","Line18") != 0.0 )
        {

            retCol.Add("MBT4164");

        }


        // PF428, PF479, PS2 and PS11 are never in this result, and it is empty when every tested
        // line is zero.
        return retCol;
    }
}
}
