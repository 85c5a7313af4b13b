/*
 * Supplies the Newfoundland and Labrador provincial forms: a table of seven form entries, its own
 * T1 page-one and page-two layout paths, three barcode areas for page one, and the print
 * selection. PrintForms always lists PF428 and adds PS2 and PS11 when PrintAll is set or their
 * lines are non-zero. Without PrintAll it goes on to test the three credit forms.
 * GetNonCondensedPrintForms adds nothing.
 */
namespace ZenleRex.Forms
{
using System.Collections.Specialized;
using ZenleRex.Graphics;
using ZenleRex.TaxEngine;

/// <summary>
/// Newfoundland and Labrador provincial forms. The folder name is spelled "Labrator" in every path,
/// so the files must keep that spelling.
/// </summary>
public class ZenleRexNLForms : StudioTaxProvForms
{

    /// <summary>
    /// The worksheet and the NL428 form each have three pages. Both arrays are static and shared by
    /// every instance.
    /// </summary>
    private static string[] pws = new string[] { "NewfoundlandLabrator\\5001-d-p1.tfd", "NewfoundlandLabrator\\5001-d-p2.tfd", "NewfoundlandLabrator\\5001-d-p3.tfd" };
    private static string[] nl428 = new string[] { "NewfoundlandLabrator\\5001-c-p1.tfd", "NewfoundlandLabrator\\5001-c-p2.tfd", "NewfoundlandLabrator\\5001-c-p3.tfd" };

    /// <summary>
    /// Indices 20 to 26 follow table order. PWS is listed here, but no branch of PrintForms ever
    /// adds it.
    /// </summary>
    private ZenleRexForm[] _NewfoundlandLabratorForms = new ZenleRexForm[] {
        new ZenleRexForm(20, "PF428",-1, nl428, "NL428: Newfoundland and Labrador Tax and Credits","NL428: Impôt et crédits de Terre-Neuve-et-Labrador", false)
        ,new ZenleRexForm(21, "PS2","NewfoundlandLabrator\\5001-s2.tfd", s2Enlabel,s2Frlabel, true)
        ,new ZenleRexForm(22, "PS11","NewfoundlandLabrator\\5001-s11.tfd", s11Enlabel,s11Frlabel, true)
        ,new ZenleRexForm(23, "NLT1129","NewfoundlandLabrator\\T1129.tfd", "T1129: Newfoundland and labrador research and development tax credit (individuals)","T1129: Crédit d'impôt de terre-neuve-et-labrador pour la recherche et le développement (particuliers)", true)
        ,new ZenleRexForm(24, "NLT1272","NewfoundlandLabrator\\T1272.tfd", "T1272: Newfoundland and Labrador Direct Equity Tax Credit","T1272: Crédit d'impôt de Terre-Neuve-et-Labrador pour placements directs en capital de risque", true)
        ,new ZenleRexForm(25, "NLT1297","NewfoundlandLabrator\\T1297.tfd", "T1297: Newfoundland and Labrador Resort Property Investment Tax Credit","T1297: Crédit d'impôt de Terre-Neuve-et-Labrador pour investissement dans un centre de villégiature", true)
        , new ZenleRexForm(26, "PWS", -1, pws, wrkEnLabel,wrkFrLabel, true)
    };

    public ZenleRexNLForms(TaxEngineManager taxEngine, TabPageColInterface tabG, int deviceWidth, int deviceHeight) : base(taxEngine, tabG, deviceWidth, deviceHeight)
    {
    }

    public override ZenleRexForm[] AllForms
    {
        get
        {
            return _NewfoundlandLabratorForms;
        }
    }

    /// <summary>
    /// This province replaces the general T1 page one and page-two layout with its own files.
    /// </summary>
    public override string T1P1
    {
        get
        {
            return "NewfoundlandLabrator\\T1GenP1.tfd";
        }
    }

    /// <summary>
    /// Returns a constant path, so every instance reports the same page-two layout.
    /// </summary>
    public override string T1PD2
    {
        get
        {
            return "NewfoundlandLabrator\\T1GenPD2.tfd";
        }
    }

    /// <summary>
    /// These are the same three page-one rectangles as the BC set. Keep them matched to this
    /// province's page-one file.
    /// </summary>
    public override BarCodeSpace[] BarCodeOffsetP1
    {
        get
        {

            // A new array is built on each get, so a caller that changes it does not affect later
            // reads.
            BarCodeSpace[] barCodeSpaces = new BarCodeSpace[3];
            STPoint p1 = new STPoint(50,970);
            STPoint p2 = new STPoint(1260,1530);
            barCodeSpaces[0] = new BarCodeSpace( p1,p2 );

            // p1 and p2 are pointed at new STPoint objects rather than changed, so the entry
            // already stored in slot 0 keeps its points.
            p1 = new STPoint(56,35);
            p2 = new STPoint(1223,137);
            barCodeSpaces[1] = new BarCodeSpace( p1,p2 );

            p1 = new STPoint(51,592);
            p2 = new STPoint(675,967);
            barCodeSpaces[2] = new BarCodeSpace( p1,p2 );

            return barCodeSpaces;   
        }
    }

    public override StringCollection PrintForms
    {
        get
        {
            StringCollection retCol = new StringCollection();

            // PF428 is added without any test, so the list is never empty.
            retCol.Add("PF428");

            if (this.PrintAll || this.GetValue("PS2","Line9") != 0.0)
            {

                retCol.Add("PS2");

            }


            if (this.PrintAll || this.GetValue("PS11","Line13") != 0.0 || this.GetValue("PS11","Line2") != 0.0 || this.GetValue("PS11","Line3") != 0.0 || this.GetValue("PS11","Line4") != 0.0 || this.GetValue("PS11","Line21") != 0.0 || this.GetValue("PS11","Line20") != 0.0)
            {

                retCol.Add("PS11");


            }

            // With PrintAll set, the list ends here, before the three credit forms T1272, T1297
            // and T1129.
            if (this.PrintAll)
            {
                return retCol;

            }


            // T1272 prints when any of its six listed lines is non-zero.
            if (this.GetValue("NLT1272","Line6") != 0.0 || this.GetValue("NLT1272","Line14") != 0.0 || this.GetValue("NLT1272","Line1") != 0.0 || this.GetValue("NLT1272","Line10") != 0.0 || this.GetValue("NLT1272","Line11") != 0.0 || this.GetValue("NLT1272","Line12") != 0.0 )
            {

                retCol.Add("NLT1272");

            }

            // This test mixes L-prefixed keys with Line2, passed exactly as written.
            if (this.GetValue("NLT1297","L6174") != 0.0 || this.GetValue("NLT1297","Line2") != 0.0 || this.GetValue("NLT1297","L6183") != 0.0 || this.GetValue("NLT1297","L6184") != 0.0 )
            {

                retCol.Add("NLT1297");

            }

            // Example with PrintAll off: if only NLT1129 Line3 is non-zero and all PS2, PS11,
            // T1272 and T1297 lines are zero, the result is {PF428, NLT1129}.
            if (this.GetValue("NLT1129","Line1") != 0.0 || this.GetValue("NLT1129","Line3") != 0.0 || this.GetValue("NLT1129","Line4") != 0.0 )
            {

                retCol.Add("NLT1129");

            }


            // The credit forms are added in the order T1272, T1297, T1129, which differs from
            // their order in the forms table.
            return retCol;
        }
    }

    /// <summary>
    /// Always empty. The optional credit forms come only through PrintForms.
    /// </summary>
    public override StringCollection GetNonCondensedPrintForms(TaxProcessor processor)
    {
        StringCollection retCol = new StringCollection();
        return retCol;

    }

}
}
