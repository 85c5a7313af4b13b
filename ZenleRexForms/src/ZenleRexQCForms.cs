/*
 * Builds the Quebec set of printable forms and decides, for one return, which of them print and in
 * what order. Static arrays hold page file paths, and a per-instance table of form entries takes
 * sequential ids from a static counter. AllForms exposes that table, hiding MR69 for the PUB
 * product, and records where MR69 sits in QC_MAX_PUB_FORMID. GetPrintForms has a
 * QuebecTaxProcessor process the return for netfile, then builds an ordered list of entry names:
 * keying summaries, statements, TP-1.D, schedules, other forms and copy forms. Along the way it
 * writes AnxCnt and excludes the data tables of schedules that are not required.
 * GetRecordPrintForms calls GetPrintForms and then appends the work chart and line detail pages.
 */
using System;
using System.Collections.Specialized;
using ZenleRex.TaxEngine;
using ZenleRex.Graphics;

namespace ZenleRex.Forms
{
    public class StudioTaxQCForms : StudioTaxProvForms
    {       
        /// <summary>
        /// The four main return pages, used by the "TP1D" entry with -1 where a copy index would
        /// go. Because the declared length 4 must equal the number of paths listed, the code does
        /// not compile if the count is changed without also changing the size.
        /// </summary>
        private static string[] t1p_d_Form = new string[4] { 
            "Quebec\\tp1_D_p1.tfd", 
            "Quebec\\tp1_D_p2.tfd", 
            "Quebec\\tp1_D_p3.tfd", 
            "Quebec\\tp1_D_p4.tfd"
        };
        //for the general calculation worksheet forms  
        private static string[] t1p_gr_Form = new string[5] { 
            "Quebec\\tp1_GC_p1.tfd", 
            "Quebec\\tp1_GC_p2.tfd", 
            "Quebec\\tp1_GC_p3.tfd", 
            "Quebec\\tp1_GC_p4.tfd", 
            "Quebec\\tp1_GC_p5.tfd", 
        };
        /// <summary>
        /// Each page array is handed whole to the form entries. For multi-copy entries such as
        /// TP348(n), the integer before the array is that entry's copy index.
        /// </summary>
        private static string[] tp772 = new string[] 
        { 
            "Quebec\\TP772_p1.tfd", 
            "Quebec\\TP772_p2.tfd", 
            "Quebec\\TP772_p3.tfd" 
        };
        private static string[] tp752_0_14 = new string[] 
        { 
            "Quebec\\TP752_0_14_p1.tfd", 
            "Quebec\\TP752_0_14_p2.tfd", 
            "Quebec\\TP752_0_14_p3.tfd", 
            "Quebec\\TP752_0_14_p4.tfd" 
        };
        private static string[] tp128 = new string[] 
        { 
            "Quebec\\TP128_p1.tfd", 
            "Quebec\\TP128_p2.tfd", 
            "Quebec\\TP128_p3.tfd" 
        };
        /// <summary>
        /// Schedule G's three pages, handed whole to the "SG" entry with -1 rather than a copy
        /// index, since only one Schedule G entry exists.
        /// </summary>
        private static string[] sg = new string[] 
        { 
            "Quebec\\tp1_G_p1.tfd", 
            "Quebec\\tp1_G_p2.tfd", 
            "Quebec\\tp1_G_p3.tfd" 
        };
        private static string[] tpx1 = new string[] 
        { 
            "Quebec\\TPF1X_p1.tfd", 
            "Quebec\\TPF1X_p2.tfd",
            "Quebec\\TPF1X_p3.tfd"
        };
        /// <summary>
        /// Single-copy page sets for TP-75.2, TP-78 and TP-776.42 follow. Each entry passes -1 with
        /// its array.
        /// </summary>
        private static string[] tp75_2 = new string[] { 
            "Quebec\\TP75_2_p1.tfd", 
            "Quebec\\TP75_2_p2.tfd", 
            "Quebec\\TP75_2_p3.tfd" };
        private static string[] tp78 = new string[] { 
            "Quebec\\TP78_p1.tfd", 
            "Quebec\\TP78_p2.tfd", 
            "Quebec\\TP78_p3.tfd" };
        /// <summary>
        /// Six pages, the largest set in this file, all handed to the "TP776_42" entry at once.
        /// </summary>
        private static string[] tp776_42 = new string[] { 
            "Quebec\\TP776_42_p1.tfd", 
            "Quebec\\TP776_42_p2.tfd", 
            "Quebec\\TP776_42_p3.tfd", 
            "Quebec\\TP776_42_p4.tfd", 
            "Quebec\\TP776_42_p5.tfd", 
            "Quebec\\TP776_42_p6.tfd" };
        /// <summary>
        /// A one-page set shared by the "TPFY(1)" and "TPFY(2)" entries, which differ only in copy
        /// index 0 or 1. GetPrintForms names these pages TPFY(n) from a counter that starts at 1,
        /// so copy index 0 pairs with TPFY(1).
        /// </summary>
        private static string[] tpy = new string[] { "Quebec\\TPF1Y.tfd" };

	    private static string[] tp80 = new string[] {"Quebec\\TP80_p1.tfd", 
                                                     "Quebec\\TP80_p2.tfd",
                                                     "Quebec\\TP80_p3.tfd",
                                                     "Quebec\\TP80_p4.tfd",
                                                     "Quebec\\TP80_1_p1.tfd",
                                                     "Quebec\\TP80_1_p2.tfd"};

        /// <summary>
        /// One two-page set serves the three entries TP348(1) to TP348(3), with copy indexes 0, 1
        /// and 2. GetPrintForms asks RequireTP348 with the same zero-based index to decide each
        /// copy.
        /// </summary>
        private static string[] tp348 = new string[] { "Quebec\\TP348_p1.tfd", 
                                                       "Quebec\\TP348_p2.tfd" };
        /// <summary>
        /// tp59 and tp64_3 each back two copies. GetPrintForms always adds a TP59 copy and the
        /// TP64_3 copy with the same number together.
        /// </summary>
        private static string[] tp59 = new string[2] { "Quebec\\TP59_p1.tfd", 
                                                       "Quebec\\TP59_p2.tfd" };
        private static string[] tp64_3 = new string[2] { "Quebec\\TP64_3_p1.tfd", 
                                                         "Quebec\\TP64_3_p2.tfd" };
        /// <summary>
        /// Backs the three TPZ1029_MD_5 copies, with indexes 0 to 2. The same array object is
        /// passed to each entry.
        /// </summary>
        private static string[] tpz1029md5 = new string[2] { "Quebec\\TPZ1029_MD_5_p1.tfd", 
                                                             "Quebec\\TPZ1029_MD_5_p2.tfd" };
        /// <summary>
        /// This array lists three entries, and the last two name the same p2 file.
        /// </summary>
        private static string[] mr69 = new string[] { "Quebec\\MR69_p1.tfd", 
                                                      "Quebec\\MR69_p2.tfd", 
                                                      "Quebec\\MR69_p2.tfd" };
        /// <summary>
        /// LE-35 is a single-copy form, so its entry passes -1 with this four-page array.
        /// </summary>
        private static string[] LE35 = new string[] { 
            "Quebec\\LE_35_p1.tfd", 
            "Quebec\\LE_35_p2.tfd", 
            "Quebec\\LE_35_p3.tfd", 
            "Quebec\\LE_35_p4.tfd" };
        /// <summary>
        /// Two entries, TP1029_ER(1) and TP1029_ER(2), share these four pages with copy indexes 0
        /// and 1.
        /// </summary>
        private static string[] TP1029_ER = new string[4] {
            "Quebec\\TP1029_ER_p1.tfd", 
            "Quebec\\TP1029_ER_p2.tfd", 
            "Quebec\\TP1029_ER_p3.tfd", 
            "Quebec\\TP1029_ER_p4.tfd" }; 

        //Forms will be used for both print and netfile
        private static int _frmId = 500;
        /// <summary>
        /// Ids are handed out in declaration order from _frmId, starting at 500. Inserting,
        /// removing or reordering an entry shifts the id of every entry after it. The "(n)"
        /// suffixes in the names must match the strings built in GetPrintForms.
        /// </summary>
        private ZenleRexForm[] _QuebecForms = new ZenleRexForm[]
        {
			new ZenleRexForm(_frmId++, "TP1D", -1, t1p_d_Form, "TP-1.D-V: Income Tax Return", "TP-1.D: D�claration de revenus", false),
			new ZenleRexForm(_frmId++, "SA", "Quebec\\tp1_A_p1.tfd", 
                "Quebec\\tp1_A_p2.tfd", "Schedule A: Amount for Dependants and Amount Transferred by a Child Pursuing Studies", 
                "Annexe A: Montant pour personnes � charge et montant transf�r� par un enfant aux �tudes", true),
			new ZenleRexForm(_frmId++, "SB", "Quebec\\tp1_B_p1.tfd", 
                "Quebec\\tp1_B_p2.tfd", "Schedule B: Tax Relief Measures", 
                "Annexe B: All�gements fiscaux", true),
			new ZenleRexForm(_frmId++, "SC", "Quebec\\tp1_C_p1.tfd", 
                "Quebec\\tp1_C_p2.tfd", "Schedule C: Tax Credit for Child-Care Expenses", 
                "Annexe C: Cr�dit d�imp�t pour frais de garde d�enfants", true),
			new ZenleRexForm(_frmId++, "SD", "Quebec\\tp1_SD_p1.tfd", 
                "Quebec\\tp1_SD_p2.tfd", "Schedule D: Solidarity Tax Credit", 
                "Annexe D: Cr�dit d�imp�t pour solidarit�", true),
			new ZenleRexForm(_frmId++, "SE", "Quebec\\tp1_E.tfd", 
                 "Schedule E: Tax Adjustments and Credits", "Annexe E: Redressements et cr�dits d'imp�t", true),
			new ZenleRexForm(_frmId++, "SF", "Quebec\\tp1_F.tfd", 
                "Schedule F: Contribution to the Health Services Fund", "Annexe F: Cotisation au Fonds des services de sant� (FSS)", true),
			new ZenleRexForm(_frmId++, "SG", -1, 
                sg, "Schedule G: Capital Gains and Losses", "Annexe G: Gains et pertes en capital", true),
			new ZenleRexForm(_frmId++, "SH", "Quebec\\tp1_H_p1.tfd", 
                "Quebec\\tp1_H_p2.tfd", "Schedule H: Tax Credit for Caregivers", 
                "Annexe H: Cr�dit d'imp�t pour aidant naturel", true),
			new ZenleRexForm(_frmId++, "SJ", "Quebec\\tp1_J_p1.tfd", 
                "Quebec\\tp1_J_p2.tfd", "Schedule J: Tax Credit for Home-Support Services for Seniors", 
                "Annexe J: Cr�dit d'imp�t pour maintien � domicile d�une personne �g�e", true),
			new ZenleRexForm(_frmId++, "SK", "Quebec\\tp1_K_p1.tfd", 
                "Quebec\\tp1_K_p2.tfd", "Schedule K: Premium Payable Under the Qu�bec Prescription Drug Insurance Plan", 
                "Annexe K: Cotisation au r�gime d�assurance m�dicaments du Qu�bec", false),
			new ZenleRexForm(_frmId++, "SL", "Quebec\\tp1_L.tfd", 
                "Schedule L: Business Income", "Annexe L: Revenus d�entreprise", true),
			new ZenleRexForm(_frmId++, "SM", "Quebec\\tp1_M.tfd", 
                "Schedule M: Interest Paid on a Student Loan", "Annexe M: Int�r�ts pay�s sur un pr�t �tudiant", true),
			new ZenleRexForm(_frmId++, "SN", "Quebec\\tp1_N.tfd", 
                "Schedule N: Adjustment of Investment Expenses", "Annexe N: Rajustement des frais de placement", true),
			new ZenleRexForm(_frmId++, "SO", "Quebec\\tp1_O.tfd", 
                "Schedule O: Tax Credit for Respite of Caregivers", "Annexe O: Cr�dit d�imp�t pour r�pit � un aidant naturel", true),
            new ZenleRexForm(_frmId++, "SOAtt", "Quebec\\tp1_O_att.tfd",
                "Schedule O: Tax Credit for Respite of Caregivers(Attachment)", "Annexe O: Cr�dit d�imp�t pour r�pit � un aidant naturel(Attachement)", true),
			new ZenleRexForm(_frmId++, "SP", "Quebec\\tp1_P_p1.tfd", 
                "Quebec\\tp1_P_p2.tfd", "Schedule P: Tax Credits Respecting the Work Premium", 
                "Annexe P: Cr�dits d�imp�t relatifs � la prime au travail", true),
			new ZenleRexForm(_frmId++, "SQ", "Quebec\\tp1_Q.tfd", 
                "Schedule Q: Retirement Income Transferred to Your Spouse", "Annexe Q: Revenus de retraite transf�r�s � votre conjoint au 31 d�cembre", true),
			new ZenleRexForm(_frmId++, "SR", "Quebec\\tp1_R.tfd", 
                "Schedule R: Qu�bec Parental Insurance Plan (QPIP) Premium", 
                "Annexe R: Cotisation au R�gime qu�b�cois d�assurance parentale (RQAP)", true),
			new ZenleRexForm(_frmId++, "SS", "Quebec\\tp1_S.tfd", 
                "Schedule S: Amount Transferred by a Child 18 or Over Enrolled in Post-Secondary Studies", 
                "Annexe S: Montant transf�r� par un enfant majeur aux �tudes postsecondaires", true),
			new ZenleRexForm(_frmId++, "ST", "Quebec\\tp1_T_p1.tfd", 
                "Quebec\\tp1_T_p2.tfd", "Schedule T: Tuition or Examination Fees", 
                "Annexe T: Frais de scolarit� ou d�examen et montant des frais de scolarit� ou d�examen transf�r� par un enfant", true),
			new ZenleRexForm(_frmId++, "SV", "Quebec\\tp1_V_p1.tfd", 
                "Quebec\\tp1_V_p2.tfd", "Schedule V: Tax Credits for Donations and Gifts", 
                "Annexe V: Cr�dits d�imp�t pour dons", true),
			new ZenleRexForm(_frmId++, "LE35", -1,LE35, 
                "LE-35-V: Cotisation au RRQ pour un travail autonome", "LE-35: Cotisation au RRQ pour un travail autonome", true),
			new ZenleRexForm(_frmId++, "LM", "Quebec\\LM_3_M.tfd",
                "LM-3.M-V: Request for Direct Deposit", "LM-3.M: Demande d�inscription au d�p�t direct", true),
			new ZenleRexForm(_frmId++, "LM53", "Quebec\\LM53.tfd",
                "LM-53-V: Insurable Earnings Under the QPIP and Pensionable...", 
                "LM-53: R�tribution cotisable d�un responsable d�une ressource...", true),
			new ZenleRexForm(_frmId++, "TP_1_R", "Quebec\\TP_1_R.tfd",
                "TP-1.R-V: Request for an Adjustment to an Income Tax Return", 
                "TP-1.R: Demande de redressement d�une d�claration de revenus", true),

            new ZenleRexTP128Form(_frmId++, "TP128(1)", 0, 
                "TP-128-V(1): Rental Income and Expenses", "TP-128(1): Revenus et d�penses de location d�un bien immeuble"),
            new ZenleRexTP128Form(_frmId++, "TP128(2)", 1, 
                "TP-128-V(2): Rental Income and Expenses", "TP-128(2): Revenus et d�penses de location d�un bien immeuble"),
            new ZenleRexTP128Form(_frmId++, "TP128(3)", 2, 
                "TP-128-V(3): Rental Income and Expenses", "TP-128(3): Revenus et d�penses de location d�un bien immeuble"),
            new ZenleRexTP128Form(_frmId++, "TP128(4)", 3, 
                "TP-128-V(4): Rental Income and Expenses", "TP-128(4): Revenus et d�penses de location d�un bien immeuble"),
            new ZenleRexTP128Form(_frmId++, "TP128(5)", 4, 
                "TP-128-V(5): Rental Income and Expenses", "TP-128(5): Revenus et d�penses de location d�un bien immeuble"),
            new ZenleRexTP128Form(_frmId++, "TP128(6)", 5, 
                "TP-128-V(6): Rental Income and Expenses", "TP-128(6): Revenus et d�penses de location d�un bien immeuble"),
            new ZenleRexTP128Form(_frmId++, "TP128(7)", 6, 
                "TP-128-V(7): Rental Income and Expenses", "TP-128(7): Revenus et d�penses de location d�un bien immeuble"),
            new ZenleRexTP128Form(_frmId++, "TP128(8)", 7, 
                "TP-128-V(8): Rental Income and Expenses", "TP-128(8): Revenus et d�penses de location d�un bien immeuble"),
            new ZenleRexTP128Form(_frmId++, "TP128(9)", 8, 
                "TP-128-V(9): Rental Income and Expenses", "TP-128(9): Revenus et d�penses de location d�un bien immeuble"),
            new ZenleRexTP128Form(_frmId++, "TP128(10)", 9, 
                "TP-128-V(10): Rental Income and Expenses", "TP-128(10): Revenus et d�penses de location d�un bien immeuble"),
            new ZenleRexTP128Form(_frmId++, "TP128(11)", 10, 
                "TP-128-V(11): Rental Income and Expenses", "TP-128(11): Revenus et d�penses de location d�un bien immeuble"),
            new ZenleRexTP128Form(_frmId++, "TP128(12)", 11, 
                "TP-128-V(12): Rental Income and Expenses", "TP-128(12): Revenus et d�penses de location d�un bien immeuble"),

            new ZenleRexTP80Form(_frmId++, "TP80(1)", 0, 
                "TP-80-V(1): Business Income and Expenses", "TP-80(1): Revenus et d�penses d�entreprise"),
            new ZenleRexTP80Form(_frmId++, "TP80(2)", 1, 
                "TP-80-V(2): Business Income and Expenses", "TP-80(2): Revenus et d�penses d�entreprise"),
            new ZenleRexTP80Form(_frmId++, "TP80(3)", 2, 
                "TP-80-V(3): Business Income and Expenses", "TP-80(3): Revenus et d�penses d�entreprise"),
            new ZenleRexTP80Form(_frmId++, "TP80(4)", 3, 
                "TP-80-V(4): Business Income and Expenses", "TP-80(4): Revenus et d�penses d�entreprise"),
            new ZenleRexTP80Form(_frmId++, "TP80(5)", 4, 
                "TP-80-V(5): Business Income and Expenses", "TP-80(5): Revenus et d�penses d�entreprise"),
            new ZenleRexTP80Form(_frmId++, "TP80(6)", 5, 
                "TP-80-V(6): Business Income and Expenses", "TP-80(6): Revenus et d�penses d�entreprise"),
            new ZenleRexTP80Form(_frmId++, "TP80C(1)", 6, 
                "TP-80-V(1): Commission Income and Expenses", "TP-80(1): Revenus et d�penses de Commissions"),
            new ZenleRexTP80Form(_frmId++, "TP80C(2)", 7, 
                "TP-80-V(2): Commission Income and Expenses", "TP-80(2): Revenus et d�penses de Commissions"),
            new ZenleRexTP80Form(_frmId++, "TP80C(3)", 8, 
                "TP-80-V(3): Commission Income and Expenses", "TP-80(3): Revenus et d�penses de Commissions"),
            new ZenleRexTP80Form(_frmId++, "TP80C(4)", 9, 
                "TP-80-V(4): Commission Income and Expenses", "TP-80(4): Revenus et d�penses de Commissions"),
            new ZenleRexTP80Form(_frmId++, "TP80C(5)", 10, 
                "TP-80-V(5): Commission Income and Expenses", "TP-80(5): Revenus et d�penses de Commissions"),
            new ZenleRexTP80Form(_frmId++, "TP80C(6)", 11, 
                "TP-80-V(6): Commission Income and Expenses", "TP-80(6): Revenus et d�penses de Commissions"),

            new ZenleRexTP80Form(_frmId++, "TP80P(1)", 12, 
                "TP-80-V(1): Profession Income and Expenses", "TP-80(1): Revenus et d�penses de profession"),
            new ZenleRexTP80Form(_frmId++, "TP80P(2)", 13, 
                "TP-80-V(2): Profession Income and Expenses", "TP-80(2): Revenus et d�penses de profession"),
            new ZenleRexTP80Form(_frmId++, "TP80P(3)", 14, 
                "TP-80-V(3): Profession Income and Expenses", "TP-80(3): Revenus et d�penses de profession"),
            new ZenleRexTP80Form(_frmId++, "TP80P(4)", 15, 
                "TP-80-V(4): Profession Income and Expenses", "TP-80(4): Revenus et d�penses de profession"),
            new ZenleRexTP80Form(_frmId++, "TP80P(5)", 16, 
                "TP-80-V(5): Profession Income and Expenses", "TP-80(5): Revenus et d�penses de profession"),
            new ZenleRexTP80Form(_frmId++, "TP80P(6)", 17, 
                "TP-80-V(6): Profession Income and Expenses", "TP-80(6): Revenus et d�penses de profession"),

            new ZenleRexForm(_frmId++, "TP1129", "Quebec\\TP1129.tfd",
                "Quebec\\TP1129.tfd", "TP-1129-V: Election for Special Tax Relief Related to the Deferred Taxation of Security Option Benefits", 
                "TP-1129: Choix pour l�all�gement sp�cial concernant le report de l�imposition d�un avantage li� � une option d�achat de titres", true),
			new ZenleRexForm(_frmId++, "TP1029_8_36", "Quebec\\TP1029_8_36_p1.tfd",
                "Quebec\\TP1029_8_36_p2.tfd", "TP-1029.8.36.EC: Tax Credit for the Acquisition or Lease of a New Fuel-Efficient Vehicle", 
                "TP-1029.8.36.EC: Cr�dit d'imp�t pour acquisition ou location d'un v�hicule neuf �co�nerg�tique", true),

			new ZenleRexForm(_frmId++, "TP1029_ER(1)", 0, TP1029_ER,
                "TP-1029.ER-V(1): Tax Credit for Eco-Friendly Home Renovation (EcoRenov)", 
                "TP-1029.ER(1): Cr�dit d�imp�t �coR�nov", true),
			new ZenleRexForm(_frmId++, "TP1029_ER(2)", 1, TP1029_ER,
                "TP-1029.ER-V(2): Tax Credit for Eco-Friendly Home Renovation (EcoRenov)", 
                "TP-1029.ER(2): Cr�dit d�imp�t �coR�nov", true),
			new ZenleRexForm(_frmId++, "TP348(1)", 0, tp348,
                "TP-348-V(1): Moving Expenses", "TP-348(1): Frais de d�m�nagement", true),
			new ZenleRexForm(_frmId++, "TP348(2)", 1, tp348,
                "TP-348-V(2): Moving Expenses", "TP-348(2): Frais de d�m�nagement", true),
			new ZenleRexForm(_frmId++, "TP348(3)", 2, tp348,
                "TP-348-V(3): Moving Expenses", "TP-348(3): Frais de d�m�nagement", true),
			new ZenleRexForm(_frmId++, "TP59(1)", 0, tp59,
                "TP-59-V(1): Employment Expenses of Salaried Employees and Employees Who Earn Commissions", 
                "TP-59(1): D�penses d�emploi pour un employ� salari� ou un employ� � la commission", true),
			new ZenleRexForm(_frmId++, "TP59(2)", 1 , tp59,
                "TP-59-V(2): Employment Expenses of Salaried Employees and Employees Who Earn Commissions", 
                "TP-59(2): D�penses d�emploi pour un employ� salari� ou un employ� � la commission", true),

			new ZenleRexForm(_frmId++, "TP64_3(1)", 0, tp64_3,
                "TP-64.3-V(1): General Employment Conditions", "TP-64.3(1): Conditions g�n�rales d�emploi", true),
			new ZenleRexForm(_frmId++, "TP64_3(2)", 1, tp64_3, 
                "TP-64.3-V(2): General Employment Conditions", "TP-64.3(2): Conditions g�n�rales d�emploi", true),
			new ZenleRexForm(_frmId++, "TP75_2", -1, tp75_2, 
                "TP-75.2-V: Employment Expenses of Salaried Tradespeople", "TP-75.2: D�penses d�emploi  pour une personne de m�tier salari�e", true),
			new ZenleRexForm(_frmId++, "TP78", -1, tp78, 
                "TP-78-V: Employment Expenses  of Forestry Workers", "TP-78: D�penses d�emploi  pour un travailleur forestier", true),

			new ZenleRexForm(_frmId++, "TP78_4", "Quebec\\TP78_4.tfd", 
                "TP-78.4-V: Employment Expenses of Salaried Musicians", "TP-78.4: D�penses d�emploi pour un musicien salari�", true),
			new ZenleRexForm(_frmId++, "TP232_1", "Quebec\\TP232_1_p1.tfd",
                "Quebec\\TP232_1_p2.tfd", "TP-232.1-V: Business Investment Loss", 
                "TP-232.1: Perte � l��gard d'un placement dans une entreprise", true),
			new ZenleRexForm(_frmId++, "TP350_1", "Quebec\\TP350_1_p1.tfd",
                "Quebec\\TP350_1_p2.tfd", "TP-350.1-V: Calculation of the Deduction for Residents of Designated Remote Areas", 
                "TP-350.1: Calcul de la d�duction pour r�sident d'une r�gion �loign�e reconnue", true),
			new ZenleRexForm(_frmId++, "TP726_7", "Quebec\\TP726_7_p1.tfd", 
                "Quebec\\TP726_7_p2.tfd", "TP-726.7-V: Capital Gains Deduction on Qualified Property", 
                "TP-726.7: D�duction pour gains en capital sur biens admissibles", true),
			new ZenleRexForm(_frmId++, "VD358", "Quebec\\VD358_p1.tfd", "Quebec\\VD358_p2.tfd", "VD-358-V: Qu�bec Sales Tax Rebate for Employees and Partners", 
                "VD-358: Remboursement de la TVQ pour un salari� ou un membre d�une soci�t� de personnes", true),
			new ZenleRexForm(_frmId++, "TP772", -1, tp772, 
                "TP-772-V: Foreign Tax Credit", "TP-772: Cr�dit pour imp�t �tranger", true),
			new ZenleRexForm(_frmId++, "TP752_0_0_6", "Quebec\\TP752_0_0_6_p1.tfd",
                "Quebec\\TP752_0_0_6_p2.tfd", 
                "TP-752.0.0.6-V: Adjustment for Income Replacement Indemnities Received from a Public Compensation Plan Outside Qu�bec", 
                "TP-752.0.0.6: Redressement pour indemnit�s de remplacement du revenu re�ues d�un r�gime public d�indemnisation hors du Qu�bec", true),
			new ZenleRexForm(_frmId++, "TP965_32", "Quebec\\TP965_32.tfd", 
                "TP-965.39.4-V: Calculation of the CIP Deduction",
                "TP-965.39.4: Calcul de la d�duction relative au RIC", true),
			new ZenleRexForm(_frmId++, "TP965_55", "Quebec\\TP965_55_p1.tfd", 
                "Quebec\\TP965_55_p2.tfd", "TP-965.55-V: Stock Savings Plan II (SSP II)", "TP-965.55: R�gime d��pargne-actions (REA II)", true),
			new ZenleRexForm(_frmId++, "TP776_42", -1,
                tp776_42, "TP-776.42-V: Alternative Minimum Tax", "TP-776.42: Imp�t minimum de remplacement", true),

			new ZenleRexForm(_frmId++, "TPZ1029_MD_5(1)", 0, tpz1029md5, 
                "TPZ-1029.MD.5-V(1): Tax Credit for Home-Support Services for Seniors", 
                "TPZ-1029.MD.5(1): Cr�dit d�imp�t pour maintien � domicile d�une personne �g�e", true),
			new ZenleRexForm(_frmId++, "TPZ1029_MD_5(2)", 1, tpz1029md5, 
                "TPZ-1029.MD.5-V(2): Tax Credit for Home-Support Services for Seniors", 
                "TPZ-1029.MD.5(2): Cr�dit d�imp�t pour maintien � domicile d�une personne �g�e", true),
			new ZenleRexForm(_frmId++, "TPZ1029_MD_5(3)", 2, tpz1029md5, 
                "TPZ-1029.MD.5-V(3): Tax Credit for Home-Support Services for Seniors", 
                "TPZ-1029.MD.5(3): Cr�dit d�imp�t pour maintien � domicile d�une personne �g�e", true),
			new ZenleRexForm(_frmId++, "GR", -1, t1p_gr_Form, 
                "TP-1.D.GR-V: Work Charts", "TP-1.D.GR: Grilles de calcul", false),
			new ZenleRexForm(_frmId++, "QC_Netfile", "Quebec\\Netfile.tfd", 
                "NetFile: Additional Information", "NetFile: Informations additionnelles", true),
			new ZenleRexForm(_frmId++, "TP1000TE", 
                "Quebec\\TP1000_TE.tfd", "TP-1000.TE-V: Online Filing of the Personal Income Tax Return by an Accredited Person", 
                "TP-1000.TE: Transmission par Internet de la d�claration de revenus du particulier", true),

			new ZenleRexForm(_frmId++, "MR69", -1, mr69, "MR-69-V: Power of Attorney, Authorization to Communicate Information, or Revocation", 
                 "MR-69: Autorisation relative � la communication de renseignements, procuration ou r�vocation", true),

			new ZenleRexFarmingForm(_frmId++, "FT2042(1)", 0, "T2042(1):Farming activities", "T2042(1):Entreprise agricole"),            
			new ZenleRexFarmingForm(_frmId++, "FT2042(2)", 1, "T2042(2):Farming activities", "T2042(2):Entreprise agricole"),            
			new ZenleRexFarmingForm(_frmId++, "FT2042(3)", 2, "T2042(3):Farming activities", "T2042(3):Entreprise agricole"),            
			new ZenleRexFarmingForm(_frmId++, "FT2042(4)", 3, "T2042(4):Farming activities", "T2042(4):Entreprise agricole"),            
			new ZenleRexFarmingForm(_frmId++, "FT2042(5)", 4, "T2042(5):Farming activities", "T2042(5):Entreprise agricole"),            
			new ZenleRexFarmingForm(_frmId++, "FT2042(6)", 5, "T2042(6):Farming activities", "T2042(6):Entreprise agricole"),            

			new ZenleRexFishingForm(_frmId++, "FT2121(1)", 18, 
                "T2121(1): Statement of fishing activities", "T2121(1): �tat des r�sultats des activit�s d�une entreprise de p�che"),
			new ZenleRexFishingForm(_frmId++, "FT2121(2)", 19, 
                "T2121(2): Statement of fishing activities", "T2121(2): �tat des r�sultats des activit�s d�une entreprise de p�che"),
			new ZenleRexFishingForm(_frmId++, "FT2121(3)", 20, 
                "T2121(3): Statement of fishing activities", "T2121(3): �tat des r�sultats des activit�s d�une entreprise de p�che"),
			new ZenleRexFishingForm(_frmId++, "FT2121(4)", 21, 
                "T2121(4): Statement of fishing activities", "T2121(4): �tat des r�sultats des activit�s d�une entreprise de p�che"),
			new ZenleRexFishingForm(_frmId++, "FT2121(5)", 22, 
                "T2121(5): Statement of fishing activities", "T2121(5): �tat des r�sultats des activit�s d�une entreprise de p�che"),
			new ZenleRexFishingForm(_frmId++, "FT2121(6)", 23, 
                "T2121(6): Statement of fishing activities", "T2121(6): �tat des r�sultats des activit�s d�une entreprise de p�che"),

			new ZenleRexForm(_frmId++, "TPFW", "Quebec\\TPF1W.tfd", 
                "TPF-1W-V: Keying Summary", "TPF-1.W: Sommaire des champs", true),
			new ZenleRexForm(_frmId++, "TPFX1_1", 
                "Quebec\\TPF1X_p1.tfd", "TPF-1.X-V(P1): Keying summary for the schedules", "TPF-1.X(P1): Sommaire des champs � saisir des annexes", true),
			new ZenleRexForm(_frmId++, "TPFX1_2", "Quebec\\TPF1X_p2.tfd", 
                "TPF-1.X-V(P2): Keying summary for the schedules", "TPF-1.X(P2): Sommaire des champs � saisir des annexes", true),
			new ZenleRexForm(_frmId++, "TPFX1_3", "Quebec\\TPF1X_p3.tfd", 
                "TPF-1.X-V(P3): Keying summary for the schedules", "TPF-1.X(P2): Sommaire des champs � saisir des annexes", true),
			new ZenleRexForm(_frmId++, "TPFY(1)", 0, tpy, 
                "TPF-1.Y-V: Keying summary for the schedules", "TPF-1.Y: Sommaire des champs � saisir des annexes", true),
			new ZenleRexForm(_frmId++, "TPFY(2)", 1, tpy, 
                "TPF-1.Y-V: Keying summary for the schedules", "TPF-1.Y: Sommaire des champs � saisir des annexes", true),
            new ZenleRexForm(_frmId++, "TP1Line250", "Quebec\\TP_D250.tfd",
                "Line 250: Other deductions", "Ligne 250: Autres d�ductions", true),
            new ZenleRexForm(_frmId++, "TPD297", "Quebec\\TP_D297.tfd", 
                "Line 297: Miscellaneous deductions", "Ligne 297: D�ductions diverses", true),
            new ZenleRexForm(_frmId++, "TP1Line462", "Quebec\\TP_D462.tfd", 
                "Line 462: Other credits", "Ligne 462: Autres cr�dits", true),
            new ZenleRexForm(_frmId++, "TPEATT", "Quebec\\tp1_E_att.tfd", 
                "SE-Att: Property tax refund for forest producers(second unit)", "AE-Att:Remboursement de taxes fonci�res accord� aux producteurs forestiers(2�me unit�)", true) 
        };

        
        /// <summary>
        /// Holds -1 until AllForms is first read. After that it holds one past MR69's index in
        /// _QuebecForms. With the table as shown, MR69 is at index 85, so the value becomes 86.
        /// Because the field is public and static, every instance and any other reader sees the
        /// same number.
        /// </summary>
        public static int QC_MAX_PUB_FORMID = -1;

        /// <summary>
        /// Each construction runs the _QuebecForms initializer, which advances the static _frmId
        /// once per entry. A second instance therefore receives ids that continue from where the
        /// first stopped, rather than starting again at 500. With the 108 entries shown, a first
        /// instance uses ids 500 to 607.
        /// </summary>
        public StudioTaxQCForms(TaxEngineManager taxEngine, TabPageColInterface tabG, int deviceWidth, int deviceHeight)
            : base(taxEngine, tabG, deviceWidth, deviceHeight)
        {
            
        }


        /// <summary>
        /// The form table this class offers. Only the PUB product sees a filtered copy; every other
        /// product gets the instance's own array.
        /// </summary>
        public override ZenleRexForm[] AllForms
        {
            get 
            {
                // PUB is the one product value tested here, and it is the only one that loses
                // MR69.
                if (TaxApplication.ProductVersion == ProductVersionType.PUB)
                {
                    //MR-69 will not appear in pub99
                    ZenleRexForm[] forms = new ZenleRexForm[_QuebecForms.Length];
                    // c is both the number of entries copied so far and the next free slot in
                    // forms. It ends one lower than the source length because exactly one entry is
                    // named MR69.
                    int c = 0;
                    for (int i = 0; i < _QuebecForms.Length; i++)
                    {
                        // The static QC_MAX_PUB_FORMID is one past MR69's array position, so
                        // every call and every instance shares that value.
                        if (_QuebecForms[i].name.Equals("MR69"))
                        {
                            // QC_MAX_PUB_FORMID is the position after MR69 in _QuebecForms, not in
                            // the filtered array. MR69 itself is skipped on every PUB call.
                            QC_MAX_PUB_FORMID = i + 1;
                            // continue skips the copy for MR69 only. Scanning still runs to the
                            // end, so every later entry is copied.
                            continue;
                        }
                        // Entries after MR69 land one position earlier than in _QuebecForms. With
                        // the table as shown, FT2042(1) moves from index 86 to 85.
                        forms[c++] = _QuebecForms[i];
                    }                    
                    // A new array is built on every PUB read, so writing into it does not change
                    // _QuebecForms. The entry objects inside are the same instances, however.
                    return forms;
                }
                else
                {
                    // QC_MAX_PUB_FORMID is computed the same way as the PUB branch: one past
                    // MR69's position. Here the full array is returned unchanged.
                    if (QC_MAX_PUB_FORMID == -1)
                    {
                        // The scan runs only while the value is still -1, so later non-PUB reads
                        // skip it entirely.
                        for (int i = 0; i < _QuebecForms.Length; i++)
                        {
                            // Only one entry in the table is named MR69, so stopping at the first
                            // match gives the same index the PUB branch records.
                            if (_QuebecForms[i].name.Equals("MR69"))
                            {
                                QC_MAX_PUB_FORMID = i + 1;
                                // break ends the scan at MR69. The entries after it are not
                                // examined because nothing else is recorded.
                                break;
                            }
                        }
                    }
                    // This returns the live instance array, not a copy, so changes made through
                    // the result change this instance's table.
                    return _QuebecForms;
                }                
            }
        }

        /// <summary>
        /// Quebec returns have no condensed print set, so this override is deliberately empty.
        /// </summary>
        public override void BuildCondensedPrintForms(TaxProcessor processor, ZenleRexDynamicFormMgr frm)
        {
            //do not do anything in Quebec province
        }


        /// <summary>
        /// The general return pages 1, 3 and 4 are given Quebec page files. No override for page 2
        /// appears here.
        /// </summary>
        public override string T1P1
        {
            get { return "Quebec\\T1GenP1.tfd"; }
        }

        public override string T1P3
        {
            get { return "Quebec\\T1GenP3.tfd"; }
        }

        public override string T1P4
        {
            get { return "Quebec\\T1GenP4.tfd"; }
        }

        /// <summary>
        /// Five barcode areas for page 3, each a top-left and bottom-right point. The optional
        /// third value is passed as given for areas 1 to 4.
        /// </summary>
        public override BarCodeSpace[] BarCodeOffsetP3
        {
            get
            {
                // A new array is built on each read, so a caller that changes an area does not
                // affect the next read.
                BarCodeSpace[] offsets = new BarCodeSpace[5];
                // Area 0 spans x 42 to 796 and y 28 to 162, which is 754 by 134. It is the only
                // area built with the two-argument constructor, so it gets no third value.
                STPoint tPoint = new STPoint(42, 28), dPoint = new STPoint(796, 162);
                offsets[0] = new BarCodeSpace(tPoint, dPoint);
                // The points are built fresh before each reuse of tPoint and dPoint, so earlier
                // areas keep their own coordinates.
                tPoint = new STPoint(37, 1098); dPoint = new STPoint(1256, 1609);
                // Area 1 is 1219 by 511 (1256-37, 1609-1098) with a third value of 25.
                offsets[1] = new BarCodeSpace(tPoint, dPoint, 25);
                tPoint = new STPoint(32, 1053); dPoint = new STPoint(398, 1112);
                // Area 2 is 366 by 59 (398-32, 1112-1053), also with 25. Its lower edge at y 1112
                // reaches into area 1, which starts at y 1098.
                offsets[2] = new BarCodeSpace(tPoint, dPoint, 25);
                tPoint = new STPoint(42, 178); dPoint = new STPoint(1246, 1081);
                // Area 3 is 1204 by 903 (1246-42, 1081-178) and is the first area with a negative
                // third value, -100.
                offsets[3] = new BarCodeSpace(tPoint, dPoint, -100);
                tPoint = new STPoint(32, 1078); dPoint = new STPoint(1260, 1614);
                // Area 4 is 1228 by 536 (1260-32, 1614-1078) with -75. It covers nearly the same
                // region as area 1, extended by 20 at the top and 5 at the bottom.
                offsets[4] = new BarCodeSpace(tPoint, dPoint, -75);
                return offsets;
            }
        }

        /// <summary>
        /// This always returns a new, empty collection. The real selection logic is in
        /// GetPrintForms.
        /// </summary>
        public virtual StringCollection PrintForms
        {
            get
            {
                // Callers may add to the returned collection freely, since no later read sees
                // those additions.
                StringCollection forms = new StringCollection();
                return forms;
            }
        }

        /// <summary>
        /// This expects a QuebecTaxProcessor. If the processor is any other type, pro is null and
        /// the first call on it throws.
        /// </summary>
        public override StringCollection GetPrintForms(TaxProcessor processor)
        {
            QuebecTaxProcessor pro = processor as QuebecTaxProcessor;            
            StringCollection retVal = new StringCollection();
            // retVal is the ordered result. childVal gathers TPFY page names and childFormIndex
            // gathers TP128 and TP80 copy names. The two side lists are merged at different points
            // so the keying pages land early and the copies land at the very end.
            StringCollection childVal = new StringCollection();
            StringCollection childFormIndex = new StringCollection();

            // ProcessForNetfile runs before any Require* flag is read, so every decision below
            // sees the netfile-processed state.
            pro.ProcessForNetfile();

            // The keying summary TPFW is always listed first, ahead of the schedule summaries and
            // TP-1.D.
            retVal.Add("TPFW");
            // These three groups map onto the three TPF-1.X summary pages: group 1 to TPFX1_1,
            // group 2 to TPFX1_2, group 3 to TPFX1_3. Note that group 1 tests RequireSF_A while
            // the Schedule F decision further down uses RequireSF.
            bool block1=        pro.RequireSA || pro.RequireSB || pro.RequireSC ||
                                pro.RequireSD || pro.RequireSF_A ||
                                pro.RequireSR || pro.RequireSS;

            // Group 2 tests eight schedules, including G, L and T, which correspond to tables
            // excluded further down when not required.
            bool block2=        pro.RequireSG || pro.RequireSJ || pro.RequireSK ||
                                  pro.RequireSL || pro.RequireSM || 
                                  pro.RequireSP || pro.RequireSQ ||
                                  pro.RequireST;
            
            // Group 3 decides only whether TPFX1_3 is listed. It is not read anywhere else in this
            // method.
            bool block3=        pro.RequireSE || pro.RequireSH ||
                                pro.RequireSN || pro.RequireSO || pro.RequireSV;

            // Each summary page is added on its own, so any combination of the three can appear,
            // always in the order 1, 2, 3.
            if (block1) retVal.Add("TPFX1_1");
            if (block2) retVal.Add("TPFX1_2");
            // The AnxCnt value that follows reads only block1 and block2. Both true gives "3",
            // block1 alone gives "1", block2 alone gives "2", and neither gives an empty string
            // even when block3 is true. Example: schedules A and E only give block1 and block3, so
            // AnxCnt is "1".
            if (block3) retVal.Add("TPFX1_3");
            //For the ANX_CNT
            if (block1 && !block2)
                taxEngine.SetData("QC_NETFILE", "AnxCnt", "1");
            else if (!block1 && block2)
                taxEngine.SetData("QC_NETFILE", "AnxCnt", "2");
            else if (block1 && block2)
                taxEngine.SetData("QC_NETFILE", "AnxCnt", "3");
            else
                taxEngine.SetData("QC_NETFILE", "AnxCnt", string.Empty);

            // TPFY pages are numbered from 1 and shared between TP128 and TP80. Each processor
            // gets the zero-based slot index - 1. The shared keying summary data is cleared first
            // so no stale slot survives from a previous run.
            int index = 1;            
            TP128Processor.ClearKeyingSummaryData();
            // The loop bound is the T776 count, yet it looks up TP128 processors. A missing
            // processor is skipped without using up a TPFY number.
            for (int i = 0; i < TaxFormT776Processor.T776COUNT; i++)
            {
                // The second argument is the zero-based copy slot. Slot i is the same index given
                // to the entry TP128(i + 1) in the table.
                TP128Processor tp128 = taxEngine.GetProcessor("TP128", i) as TP128Processor;

                if (tp128 == null) continue;

                // A processor without SFD records takes neither a TPFY number nor a place in
                // childFormIndex, and the next one with records reuses the index.
                if (tp128.HasSFDRecords)
                {
                    // Example: if only copies 1 and 3 have records, they get slots 0 and 1, pages
                    // TPFY(1) and TPFY(2), and names TP128(1) and TP128(3).
                    tp128.SetKeyingSummaryData(index - 1);
                    childVal.Add("TPFY(" + index + ")");
                    // The form name uses the copy number i + 1, not the TPFY number, so the rental
                    // copies keep their own numbering even when some are skipped.
                    childFormIndex.Add("TP128(" + System.Convert.ToString(i + 1) + ")");
                    index++;
                }
            }

            // index restarts at 1, so TP80 records reuse the TPFY(1..n) pages already named by
            // TP128. The Contains check prevents a duplicate name.
            index = 1;
            // TP80 has its own keying summary store, cleared separately from TP128's. Its slots
            // restart at 0 just as index restarts at 1.
            TP80Processor.ClearKeyingSummaryData();
            // The T2124P1 slots are split into ranges: 0-5 map to TP80(n), 6-11 to TP80C(n) and
            // 12-17 to TP80P(n). Slots 18-23 are read later as fishing. Example: slot 13 gives
            // "TP80P(2)".
            for (int i = 0; i < 18; i++)
            {
                // This is the prefix for slots 0 to 5. The checks below test 12 first so that
                // slots 12 to 17 do not fall into the >= 6 case.
                string t2121T2124Form = "TP80(";

                if (i >= 12) t2121T2124Form = "TP80P(";
                else if (i >= 6) t2121T2124Form = "TP80C(";

                // Slot i matches the copy index of the TP80, TP80C and TP80P entries, which run
                // from 0 to 17 in the table.
                TP80Processor tp80 = taxEngine.GetProcessor("T2124P1", i) as TP80Processor;

                if (tp80 == null) continue;

                // Names added here follow every TP128 name in childFormIndex, so in the final list
                // the rental copies print before the business copies.
                if (tp80.HasSFDRecords)
                {
                    // Example: a single TP80P record in slot 12 gets keying slot 0 and page
                    // TPFY(1), and is named TP80P(1).
                    tp80.SetKeyingSummaryData(index - 1);
                    string form = "TPFY(" + index + ")";
                    // Example: if TP128 already listed TPFY(1) and TPFY(2) and one TP80 record
                    // follows, it gets TPFY(1) again. That name is already present, so childVal
                    // keeps two names.
                    if (!childVal.Contains(form)) childVal.Add(form);
                    // i % 6 + 1 converts the slot into the 1-based copy number within its group.
                    // Example: slot 8 gives 3, which matches the entry "TP80C(3)".
                    childFormIndex.Add(t2121T2124Form + System.Convert.ToString(i % 6 + 1) + ")");
                    index++;
                }
            }
            
            // The TPFY pages are added after TPFW and the TPFX1 pages but before the T2042 and
            // T2121 statements and TP-1.D.
            foreach (string t in childVal) 
                retVal.Add(t);

            // T2042P1 slots 0 to 5 match the copy indexes 0 to 5 of the FT2042 entries. A slot is
            // listed only when its processor exists and ShouldPrint is true; HasSFDRecords plays
            // no part here.
            for (int i = 0; i < 6; i++)
            {
                TaxFormProcessor tp = taxEngine.GetProcessor("T2042P1", i);
                if (tp != null && tp.ShouldPrint)
                    retVal.Add("FT2042(" + System.Convert.ToString(i + 1) + ")");
            }

            for (int i = 0; i < 6; i++)
            {
                // Fishing statements reuse T2124P1 slots 18-23. These match the indexes 18-23
                // given to the FT2121 entries.
                TaxFormProcessor tp = taxEngine.GetProcessor("T2124P1", 18 + i);
                // i + 1 numbers the fishing copies from 1 to 6, so slot 20 gives "FT2121(3)".
                if (tp != null && tp.ShouldPrint)
                    retVal.Add("FT2121(" + System.Convert.ToString(i + 1) + ")");
            }

            // TP-1.D goes after all the keying summaries and statements. The schedules follow it
            // in the order added below.
            retVal.Add("TP1D");

            // Each schedule that is not required has its data tables excluded, so later output
            // skips them. A required schedule keeps its tables.
            if (pro.RequireSA)
                retVal.Add("SA");
            else
            {
                // Schedule A is the only schedule whose exclusion covers four tables, TP_A_A to
                // TP_A_D.
                taxEngine.ExcludeTable("TP_A_A");
                taxEngine.ExcludeTable("TP_A_B");
                taxEngine.ExcludeTable("TP_A_C");
                taxEngine.ExcludeTable("TP_A_D");
            }

            // Required schedules are appended in letter order, A through V, right after TP1D.
            if (pro.RequireSB)
                retVal.Add("SB");
            else
                taxEngine.ExcludeTable("TP_B");

            if (pro.RequireSC)
                retVal.Add("SC");
            else
            {
                // Besides its own TP_C table, Schedule C also excludes T778List and DependExp.
                taxEngine.ExcludeTable("TP_C");
                taxEngine.ExcludeTable("T778List");
                taxEngine.ExcludeTable("DependExp");
            }

            if (pro.RequireSD)
                retVal.Add("SD");
            else
                taxEngine.ExcludeTable("TP_SD");

            // The attachment is added only together with Schedule E, and never on its own.
            if (pro.RequireSE)
            {
                retVal.Add("SE");
                // When Schedule E is not required, the attachment flag is not read at all and only
                // TP_E is excluded.
                if (pro.RequireSE_att) retVal.Add("TPEATT");
            }
            else
                taxEngine.ExcludeTable("TP_E");

            if (pro.RequireSF)
                retVal.Add("SF");
            else
                taxEngine.ExcludeTable("TP_F");            
            
            // Schedules G through V follow one pattern: when a schedule is absent, one table, TP_
            // plus its letter, is excluded.
            if (pro.RequireSG)
                retVal.Add("SG");
            else
                taxEngine.ExcludeTable("TP_G");

            if (pro.RequireSH)
                retVal.Add("SH");
            else
                taxEngine.ExcludeTable("TP_H");
            
            if (pro.RequireSJ)
                retVal.Add("SJ");
            else
                taxEngine.ExcludeTable("TP_J");

            if (pro.RequireSK)
                retVal.Add("SK");
            else
                taxEngine.ExcludeTable("TP_K");

            if (pro.RequireSL)
                retVal.Add("SL");
            else
                taxEngine.ExcludeTable("TP_L");
            
            if (pro.RequireSM)
                retVal.Add("SM");
            else
                taxEngine.ExcludeTable("TP_M");
            
            if (pro.RequireSN)
                retVal.Add("SN");
            else
                taxEngine.ExcludeTable("TP_N");

            // The Schedule O attachment depends on Schedule O being required, the same way the E
            // attachment depends on E.
            if (pro.RequireSO)
            {
                // When Schedule O is not required, only TP_O is excluded. No table is excluded for
                // the attachment itself.
                retVal.Add("SO");
                if (pro.RequireSOAtt) retVal.Add("SOAtt");
            }
            else
                taxEngine.ExcludeTable("TP_O");

            if (pro.RequireSP)
                retVal.Add("SP");
            else
                taxEngine.ExcludeTable("TP_P");

            if (pro.RequireSQ)
                retVal.Add("SQ");
            else
                taxEngine.ExcludeTable("TP_Q");

            if (pro.RequireSR)
                retVal.Add("SR");
            else
                taxEngine.ExcludeTable("TP_R");

            if (pro.RequireSS)
                retVal.Add("SS");
            else
                taxEngine.ExcludeTable("TP_S");

            if (pro.RequireST)
                retVal.Add("ST");
            else
                taxEngine.ExcludeTable("TP_T");

            if (pro.RequireSV)
                retVal.Add("SV");
            else
                taxEngine.ExcludeTable("TP_V");

            // Forms with no else branch leave their tables in place when not required.
            if (pro.RequireLE35)
                retVal.Add("LE35");

            // This test reads RequiredLM rather than a Require* name. It is the one form outside
            // the schedules whose table, LM_3_M, is excluded when the form is absent.
            if (pro.RequiredLM)
                retVal.Add("LM");
            else taxEngine.ExcludeTable("LM_3_M");

            // From here to the end, forms that are not required are simply left out of the list,
            // and no tables are excluded.
            if (pro.RequireLM53) retVal.Add("LM53");
            if (pro.RequireTP1029_8_36) retVal.Add("TP1029_8_36");
            if (pro.RequireTP1129) retVal.Add("TP1129");
            if (pro.RequireTP350_1) retVal.Add("TP350_1");
            if (pro.RequireTP232_1) retVal.Add("TP232_1");
            if (pro.RequireTP75_2) retVal.Add("TP75_2");
            // Each TP-59 copy brings the matching TP-64.3 copy with it. Index 0 corresponds to
            // "(1)" and index 1 to "(2)".
            if (pro.RequireTP59(0))
            {
                retVal.Add("TP59(1)");
                // The TP-64.3 copy is listed immediately after its TP-59 copy, so each pair prints
                // together.
                retVal.Add("TP64_3(1)");
            }
            if (pro.RequireTP59(1))
            {
                retVal.Add("TP59(2)");
                retVal.Add("TP64_3(2)");
            }
            if (pro.RequireTP772) retVal.Add("TP772");
            if (pro.RequireTP726_7) retVal.Add("TP726_7");
            if (pro.RequireTP78) retVal.Add("TP78");
            if (pro.RequireTP965_32) retVal.Add("TP965_32");
            if (pro.RequireTP965_55) retVal.Add("TP965_55");
            if (pro.RequireTP752_0_0_6) retVal.Add("TP752_0_0_6");

            // Copies are requested by zero-based index and listed under a one-based name, matching
            // copy indexes 0 and 1 in the table.
            if (pro.RequireTP1029_ER(0))
                retVal.Add("TP1029_ER(1)");

            if (pro.RequireTP1029_ER(1))
                retVal.Add("TP1029_ER(2)");

            // The three TPZ1029_MD_5 copies are checked one by one, so copy 3 can appear without
            // copies 1 or 2.
            if (pro.RequireTPZ1029MD5(0))
                retVal.Add("TPZ1029_MD_5(1)");
            
            if (pro.RequireTPZ1029MD5(1))
                retVal.Add("TPZ1029_MD_5(2)");
            
            if (pro.RequireTPZ1029MD5(2))
                retVal.Add("TPZ1029_MD_5(3)");            
            
            if (pro.RequireVD358) retVal.Add("VD358");
            
            // The three moving expense copies are likewise checked independently, by index 0 to 2.
            if (pro.RequireTP348(0)) retVal.Add("TP348(1)");
            if (pro.RequireTP348(1)) retVal.Add("TP348(2)");
            if (pro.RequireTP348(2)) retVal.Add("TP348(3)");
            
            if (pro.RequireTP776_42) retVal.Add("TP776_42");
            // The TP128 and TP80 copy names gathered earlier are appended last, so they come after
            // all other forms.
            foreach (string t in childFormIndex) 
                retVal.Add(t);

            // The final order is TPFW, the TPFX1 pages, the TPFY pages, FT2042, FT2121, TP1D, the
            // schedules, the other forms, then the TP128 and TP80 copies.
            return retVal;
        }

        /// <summary>
        /// This builds the full print list, then adds the work charts and line detail pages based
        /// on non-zero amounts.
        /// </summary>
        public override StringCollection GetRecordPrintForms(TaxProcessor processor)
        {
            // Because this calls GetPrintForms, the netfile processing, the AnxCnt write and the
            // table exclusions all happen here as well.
            StringCollection retVal = GetPrintForms(processor);

            //Form GR 
            if (Nzero(GetValue("TP_GR", "L142_5"))
                || Nzero(GetValue("TP_GR", "L201_9"))
                || Nzero(GetValue("TP_GR", "L225_5"))
                || Nzero(GetValue("TP_GR", "L201_9"))
                || Nzero(GetValue("TP_GR", "L297_7"))
                || Nzero(GetValue("TP_D", "Line401"))
                || Nzero(GetValue("TP_GR", "L414_14"))
                || Nzero(GetValue("TP_GR", "L432_32"))
                || Nzero(GetValue("TP_GR", "L445_21"))
                || Nzero(GetValue("TP_GR", "L466_30")))
            {
                // GR is appended after everything GetPrintForms returned whenever Nzero holds for
                // any listed value. Every value comes from TP_GR except Line401, which comes from
                // TP_D.
                retVal.Add("GR");
            }


            // The three line detail pages each depend on one TP_D line. They are added after GR,
            // in the order 250, 297, 462.
            if (Nzero(GetValue("TP_D", "Line250")))
                retVal.Add("TP1Line250");

            if (Nzero(GetValue("TP_D", "Line297")))
                retVal.Add("TPD297");

            if (Nzero(GetValue("TP_D", "Line462")))
                retVal.Add("TP1Line462");

            return retVal;

        }

        /// <summary>
        /// Schedules 6 and 13 in the federal set are pointed at their Quebec page files. A form
        /// that is not found is left unchanged.
        /// </summary>
        public override void ReplaceFedForms(ZenleRexForms forms)
        {
            // FindForm looks up a federal entry by name. Only that entry's page list is replaced;
            // its id, name and titles are kept.
            ZenleRexForm f = forms.FindForm("FS6");
            if (f != null)
            {
                // Schedule 6 is given two Quebec pages. The array replaces any earlier page list
                // rather than adding to it.
                f.TaxForms = new string[] { "Quebec\\5005-s6-p1.tfd", "Quebec\\5005-s6-p2.tfd"};
            }

            f = forms.FindForm("FS13");
            if (f != null)
            {
                // Schedule 13 is given a single Quebec page.
                f.TaxForms = new string[] { "Quebec\\5005-s13.tfd"};
            }
            
        }
    }
}
