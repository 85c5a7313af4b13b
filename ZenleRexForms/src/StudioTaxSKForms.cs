/*
 * Describes the Saskatchewan provincial forms and decides which of them print, on top of
 * StudioTaxProvForms. Each entry in the form table pairs an id and a key with one or more template
 * paths and an English and a French title. PrintForms and GetNonCondensedPrintForms build fresh
 * key lists by reading stored values through GetValue and testing them with Nzero. PrintS2
 * overrides the base rule for schedule 2 with its own line tests. The keys these methods add are
 * the same strings used as keys in the form table, so the table and the tests must be changed
 * together.
 */
using System;
using System.Collections.Specialized;
using ZenleRex.TaxEngine;
using ZenleRex.Graphics;

#pragma warning disable 219

namespace ZenleRex.Forms
{
    /// <summary>
    /// 
    /// Summary description for StudioTaxSKForms.
    /// 
    /// </summary>
    public class StudioTaxSKForms : StudioTaxProvForms
    {
        public StudioTaxSKForms(TaxEngineManager taxEngine, TabPageColInterface tabG
            , int deviceWidth, int deviceHeight)
             : base(taxEngine, tabG, deviceWidth, deviceHeight)
        {
        }

        /// <summary>
        /// Three page templates for the 428 form, handed as one array to the first table entry
        /// together with row -1.
        /// </summary>
        private static string[] p428 = new string[] { "Saskatchewan\\5008-c-p1.tfd", "Saskatchewan\\5008-c-p2.tfd", "Saskatchewan\\5008-c-p3.tfd" };

        /// <summary>
        /// Ids run from 20 to 27 in table order; some entries take a single template path, some
        /// two, and one takes the p428 array.
        /// </summary>
        private ZenleRexForm[] _SaskatchewanForms = {
                                                           new ZenleRexForm(20, "PF428", -1, p428
                                                                        , "SK428: Saskatchewan Income Tax and Credits"
                                                                        , "SK428: Impôt sur le revenu et crédits de la Saskatchewan")
                                                        , new ZenleRexForm(21, "SK479",
                                                                        "Saskatchewan\\5008-tc.tfd"
                                                                        ,"SK479: Saskatchewan Credits"
                                                                        ,"SK479:  Crédits de la Saskatchewan")
                                                         , new ZenleRexForm(22, "RC360", "Saskatchewan\\RC360.tfd"
                                                                        , "RC360: Saskatchewan Graduate Retention Program"
                                                                        ,"RC360: Programme pour la rétention des diplômés de la Saskatchewan")
                                                           , new ZenleRexForm(23, "PS2", "Saskatchewan\\5008-s2.tfd"
                                                                        , StudioTaxProvForms.s2Enlabel
                                                                        , StudioTaxProvForms.s2Frlabel, true)
                                                             , new ZenleRexForm(24, "PS11", "Saskatchewan\\5008-s11.tfd"
                                                                                 , StudioTaxProvForms.s11Enlabel
                                                                                 , StudioTaxProvForms.s11Frlabel
                                                                                 , true)
                                                             , new ZenleRexForm(25, "SKT1237", "Saskatchewan\\t1237.tfd"
                                                                        , "T1237: Saskatchewan farm and small business capital gains tax credit"
                                                                        , "T1237: Crédit d'impôt de la saskatchewan pour gains en capital sur biens agricoles et actions de petites entreprises", true)
                                                             , new ZenleRexForm(26, "SKT1284", "Saskatchewan\\t1284P1.tfd",
                                                                        "Saskatchewan\\t1284P2.tfd", "T1284: Saskatchewan Employee's Tools Tax Credit"
                                                                        , "T1284: Crédit d'impôt de la saskatchewan Relatif aux Outils d'un Employé"
                                                                        , true)
                                                            ,new ZenleRexForm(27, "PWS"
                                                                               ,"Saskatchewan\\5008-d-p1.tfd", "Saskatchewan\\5008-d-p2.tfd", StudioTaxProvForms.wrkEnLabel
                                                                               , StudioTaxProvForms.wrkFrLabel, true)
                                                       };
        /// <summary>
        /// Returns the same array instance on every call, so changes made by a caller to its
        /// elements are seen by later callers.
        /// </summary>
        public override ZenleRexForm[] AllForms
        {
            get { return _SaskatchewanForms; }
        }
        /// <summary>
        /// The second T1 page template comes from the Federal folder rather than a Saskatchewan
        /// one.
        /// </summary>
        public override String T1PD2
        {
            get { return "Federal\\T1GenPD22.tfd"; }
        }

        public override StringCollection PrintForms
        {
            get
            {
                // A new collection is built on every get, so the result reflects the values stored
                // at the moment of the call.
                StringCollection forms = new StringCollection();

                // PF428 is listed unconditionally, ahead of every conditional form.
                forms.Add("PF428");
                // The SK479 key is chosen by testing Line3 of the P479 table, not a table named
                // SK479.
                if(Nzero(GetValue("P479","Line3")))
                    forms.Add("SK479");
                
                // RC360 depends on Line10 or Line11 of SK479A; GetNonCondensedPrintForms repeats
                // this exact test, so both must change in step.
                if(this.Nzero(GetValue("SK479A", "Line10")) || Nzero(GetValue("SK479A", "Line11")))
                {
                    forms.Add("RC360");
                }

                // Here PS2 is listed only on Line11 of PS2, which differs from the lines PrintS2
                // checks.
                if (this.Nzero(GetValue("PS2", "Line11")))
                {
                    forms.Add("PS2");
                }
                // Any one of six PS11 lines passing Nzero lists PS11; evaluation stops at the
                // first that passes.
                if(this.Nzero(GetValue("PS11", "Line13")) || this.Nzero(GetValue("PS11", "Line2")) || 
                    this.Nzero(GetValue("PS11", "Line3")) || this.Nzero(GetValue("PS11", "Line4")) ||
                    this.Nzero(GetValue("PS11", "Line21")) || this.Nzero(GetValue("PS11", "Line20")))
                {
                    forms.Add("PS11");
                }
                //SKT1237
                if (this.Nzero(GetValue("T1237", "Line32")))
                {
                    // The form key SKT1237 is driven by Line32 of the T1237 table.
                    forms.Add("SKT1237");
                }
                //SKT1284
                if (this.Nzero(GetValue("T1284", "Line1")) || Nzero(GetValue("T1284", "Line2")))
                {
                    // Either Line1 or Line2 of T1284 lists SKT1284.
                    forms.Add("SKT1284");
                }
                // The order of keys follows the order of the checks: PF428, SK479, RC360, PS2,
                // PS11, SKT1237, SKT1284.
                return forms;
            }
        }

        protected override Boolean PrintS2
        {
            get
            {
                return this.Nzero(GetValue("PS2", "Line1")) || this.Nzero(GetValue("PS2", "Line2")) ||
                        this.Nzero(GetValue("PS2", "Line3")) || this.Nzero(GetValue("PS2", "Line4")) ||
                        this.Nzero(GetValue("PS2", "Line5")) || this.Nzero(GetValue("PS2", "Line6")) ||
                        (this.Nzero(GetValue("PS2", "Line10")) && (GetValue("PS2", "Line10") != 1));
            }
        }

        /// <summary>
        /// Builds only the three conditional entries RC360, SKT1237 and SKT1284 with the same tests
        /// as PrintForms, leaving out PF428, SK479, PS2 and PS11.
        /// </summary>
        public override StringCollection GetNonCondensedPrintForms(TaxProcessor processor)
        {
            StringCollection forms = new StringCollection();
                
            if(this.Nzero(GetValue("SK479A", "Line10")) || Nzero(GetValue("SK479A", "Line11")))
            {
                forms.Add("RC360");
            }
            //SKT1237
            if (this.Nzero(GetValue("T1237", "Line32")))
            {
                forms.Add("SKT1237");
            }
            //SKT1284
            if (this.Nzero(GetValue("T1284", "Line1")) || Nzero(GetValue("T1284", "Line2")))
            {
                forms.Add("SKT1284");
            }

            // An empty collection comes back when none of the three tests passes.
            return forms;
        }
    }
} 
