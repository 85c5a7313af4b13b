/*
 * Defines the British Columbia form set for StudioTaxProvForms: an eleven-entry form list, BC
 * paths for the T1 page files, three barcode rectangles for page 1, and BC pages for the federal
 * FS6 form. PrintForms builds the print list with PF428 and PF479 always, then adds each schedule
 * or credit form only when Nzero holds for one of its trigger values. GetNonCondensedPrintForms
 * repeats the checks from S12 onward, so a triggered form from that group appears in both lists.
 */
namespace ZenleRex.Forms
{
using System.Collections.Specialized;
using ZenleRex.Graphics;
using ZenleRex.TaxEngine;

public class ZenleRexBCForms : StudioTaxProvForms
{

    /// <summary>
    /// These are the three BC428 pages, handed to PF428 through the overload that takes -1 and a
    /// file list.
    /// </summary>
    private static string[] bc428 = new string[] { "BC\\5010-c-p1.tfd", "BC\\5010-c-p2.tfd", "BC\\5010-c-p3.tfd" };

    /// <summary>
    /// Entry 29 uses the two-argument ZenleRexS12AttachForm constructor, which selects the British
    /// Columbia file and labels; the bool value itself is not read. BCT1014_2 and PWS are listed
    /// here but are never added by PrintForms.
    /// </summary>
    private ZenleRexForm[] bcForms = new ZenleRexForm[] {
        new ZenleRexForm(20, "PF428", -1, bc428, "BC428: British Columbia Tax", "BC428: Impôt de la Colombie-Britannique", false)
        ,new ZenleRexForm(21, "PF479", "BC\\5010-tc-p1.tfd", "BC\\5010-tc-p2.tfd","BC479: British Columbia Credits","BC479: Crédits de la Colombie-Britannique", false)
        ,new ZenleRexForm(22, "PS2","BC\\5010-s2.tfd", s2Enlabel,s2Frlabel, true)
        ,new ZenleRexForm(23, "PS11","BC\\5010-s11.tfd", s11Enlabel,s11Frlabel, true)
        ,new ZenleRexForm(24, "BCT1231","BC\\T1231.tfd", "T1231: British Columbia mining flow-through share tax credit","T1231: Crédit d’impôt de la Colombie-Britannique pour actions accréditives de sociétés minières", true)
        ,new ZenleRexForm(25, "BCT1014_1","BC\\T1014_1.tfd", "T1014-1: British columbia training tax credit (employers)","T1014-1: Crédit d'impôt de la colombie-britannique pour la formation (employeurs)", true)
        ,new ZenleRexForm(26, "BCT1014_2","BC\\T1014_2.tfd", "T1014-2: British Columbia Shipbuilding and Ship Repair Industry Tax Credit (employers)","T1014-2: Crédit d’impôt de la Colombie-Britannique pour l’industrie de la construction et de la réparation navales (employeurs)", true)
        ,new ZenleRexForm(27, "BCT1014","BC\\T1014p1.tfd", "BC\\T1014p2.tfd","T1014: British columbia training tax credit (individuals)","T1014: Crédit d'impôt de la colombie-britannique pour la formation (particuliers)", true)
        ,new ZenleRexForm(28, "S12","BC\\5010-s12.tfd", "Schedule12: British Columbia Seniors’ Home Renovation Tax Credit","Annexe12: Crédit d'impôt de la Colombie-Britannique pour la rénovation domiciliaire pour les personnes âgées", true)
        ,new ZenleRexS12AttachForm(29, true)
        ,new ZenleRexForm(30, "PWS","BC\\5010-d-p1.tfd", "BC\\5010-d-p2.tfd",wrkEnLabel,wrkFrLabel, false)
    };

    public ZenleRexBCForms(TaxEngineManager taxEngine, TabPageColInterface tabG, int deviceWidth, int deviceHeight) : base(taxEngine, tabG, deviceWidth, deviceHeight)
    {
    }

    public override ZenleRexForm[] AllForms
    {
        get
        {
            return bcForms;
        }
    }

    /// <summary>
    /// Returns a fixed BC path in place of the base class's file; T1PD2 below does the same.
    /// </summary>
    public override string T1P1
    {
        get
        {
            return "BC\\T1GenP1.tfd";
        }
    }

    public override string T1PD2
    {
        get
        {
            return "BC\\T1GenPD2.tfd";
        }
    }

    /// <summary>
    /// A new array is built on every read: three rectangles, each given by two corner points; for
    /// example, the first spans (50,970) to (1260,1530).
    /// </summary>
    public override BarCodeSpace[] BarCodeOffsetP1
    {
        get
        {

            BarCodeSpace[] barCodeSpaces = new BarCodeSpace[3];
            STPoint p1 = new STPoint(50,970);
            STPoint p2 = new STPoint(1260,1530);
            barCodeSpaces[0] = new BarCodeSpace( p1,p2 );

            p1 = new STPoint(56,35);
            p2 = new STPoint(1223,137);
            barCodeSpaces[1] = new BarCodeSpace( p1,p2 );

            p1 = new STPoint(51,592);
            p2 = new STPoint(675,967);
            barCodeSpaces[2] = new BarCodeSpace( p1,p2 );

            return barCodeSpaces;   
        }
    }

    /// <summary>
    /// Points the federal FS6 form at BC's two pages when FindForm finds it; a null result leaves
    /// the forms untouched.
    /// </summary>
    public override void ReplaceFedForms(ZenleRexForms forms)
    {
        ZenleRexForm form = forms.FindForm("FS6");
        if (form != null)
        {
            form.TaxForms = new string[] { "BC\\5010-s6-p1.tfd", "BC\\5010-s6-p2.tfd" };
        }
    }

    public override StringCollection PrintForms
    {
        get
        {
            // PrintAll is not consulted here, so every conditional form depends only on its data
            // values.
            StringCollection retCol = new StringCollection();

            retCol.Add("PF428");
            retCol.Add("PF479");
            if (Nzero( GetValue("PS2","Line9") ))
            {

                retCol.Add("PS2");

            }


            if (Nzero( GetValue("PS11","Line13") ) || Nzero( GetValue("PS11","Line2") ) || Nzero( GetValue("PS11","Line3") ) || Nzero( GetValue("PS11","Line4") ) || Nzero( GetValue("PS11","Line21") ) || Nzero( GetValue("PS11","Line20") ) )
            {

                retCol.Add("PS11");


            }

            // S12 is keyed off the federal FS12 Line5. S12Att is only added inside this branch,
            // after S12, and its test reads taxEngine directly instead of going through GetValue.
            if (Nzero( GetValue("FS12","Line5") ) )
            {
                retCol.Add("S12");

                if (Nzero( taxEngine.GetValue("FS12","LineT") ) )
                {
                    retCol.Add("S12Att");
                }

            }


            // The value is read under the key T1231, but the form added is named BCT1231.
            if (Nzero( GetValue("T1231","Line9") ))
            {

                retCol.Add("BCT1231");

            }

            if (Nzero( GetValue("BCT1014_1","Line4") ))
            {

                retCol.Add("BCT1014_1");


            }

            // A nonzero value in any of these three BCT1014 fields adds the form.
            if (Nzero( GetValue("BCT1014","6343") ) || Nzero( GetValue("BCT1014","Line6") ) || Nzero( GetValue("BCT1014","L6346") ))
            {

                retCol.Add("BCT1014");

            }



            return retCol;
        }
    }

    /// <summary>
    /// Uses the same tests, in the same order, as PrintForms from S12 down, and leaves out PF428,
    /// PF479, PS2 and PS11.
    /// </summary>
    public override StringCollection GetNonCondensedPrintForms(TaxProcessor processor)
    {
        StringCollection retCol = new StringCollection();

        if (Nzero( GetValue("FS12","Line5") ) )
        {
            retCol.Add("S12");

            if (Nzero( taxEngine.GetValue("FS12","LineT") ) )
            {
                retCol.Add("S12Att");
            }

        }


        if (Nzero( GetValue("T1231","Line9") ))
        {

            retCol.Add("BCT1231");

        }

        if (Nzero( GetValue("BCT1014_1","Line4") ))
        {

            retCol.Add("BCT1014_1");


        }

        if (Nzero( GetValue("BCT1014","6343") ) || Nzero( GetValue("BCT1014","Line6") ) || Nzero( GetValue("BCT1014","L6346") ))
        {

            retCol.Add("BCT1014");

        }



        return retCol;

    }

}
}
