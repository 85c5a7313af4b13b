/*
 * Holds fixed, position-indexed layouts for federal T slips and Québec relevés, and turns them
 * into print and display lists for a ZenleRexDynamicFormMgr. The two public print methods walk
 * their own lists of layouts in a set order. For each layout, the private print worker reads every
 * row of the engine table named in header column 3, keeps only the boxes that carry a value, and
 * hands one TslipInfoCollection per qualifying row to the form manager. The public display method
 * maps a slip code to one layout and passes one chosen row, with every box, to the form manager
 * for editing. All tables are shared static arrays that live as long as the type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using ZenleRex.TaxEngine;
using ZenleRex.Forms;

namespace ZenleRex
{
    /// <summary>
    /// Static holder of slip layouts. Each table is a string[rows,7]. Row 0 is the slip header,
    /// every later row is one box. Columns are: 0 English label, 1 French label, 2 box number as
    /// printed on the slip, 3 field name, 4 value type code, 5 format or choice list, 6 a per-row
    /// flag. In row 0, column 3 is instead the engine table that holds the slips and column 2 is
    /// the short slip code used in labels. Every row must keep all seven columns, because the
    /// readers index them by position.
    /// </summary>
    public class TSlipDefinitions
    {
        #region Slip definitions

        /// <summary>
        /// T4 layout. Box numbers may repeat (box 28 appears twice, as Line28_1 and Line28_2), so
        /// the field name in column 3, not the box number, is what identifies a value in the engine
        /// table.
        /// </summary>
        internal static string[,] T4Def = new string[,] {
	    { "T4 - STATEMENT OF REMUNERATION PAID", "T4 - ÉTAT DE LA RÉMUNÉRATION PAYÉE", "T4", "T4", "$", "N", "I" },
	    { "Additional information", "Information additionnelle", "-", "Desc", "T", "N", "I"},
	    { "Province of employment", "Province d'emploi", "10", "Line10", "PV", "T4PROV", "I" },
	    { "Employment income", "Revenus d'emploi", "14", "Line14", "$", "N", "I" },
	    { "Employee's CPP contributions", "Cotisations de l'employé au RPC ", "16", "Line16", "$", "N", "I" },
	    { "Employee's QPP contributions", "Cotisations de l'employé au RRQ ", "17", "Line17", "$", "N", "I" },
	    { "Employee's EI premiums ", "Cotisations de l'employé à l'AE", "18", "Line18", "$", "N", "I" },
	    { "RPP contributions", "Cotisations à un RPA", "20", "Line20", "$", "N", "I" },
	    { "Income tax deducted", "Impôt sur le revenu retenu", "22", "Line22", "$", "N", "I" },
	    { "EI insurable earnings", "Gains assurables d'AE", "24", "Line24", "$", "N", "I" },
	    { "CPP-QPP pensionable earnings", "Gains donnant droit à pension - RPC-RRQ", "26", "Line26", "$", "N", "I" },
	    { "Exempt CPP-QPP: set to yes if your paper T4 contains X at this box", "Exemption RPC-RRQ", "28", "Line28_1", "b", string.Empty, "I" },
	    { "Exempt EI: set to yes if your paper T4 contains X at this box", "Exemption AE", "28", "Line28_2", "b", string.Empty, "I" },
	    { "Employment code", "Code d'emploi", "29", "Line29", "i", string.Empty, "I" },
	    { "Board and lodging", "Pension et logement", "30", "Line30", "$", "N", "I" },
	    { "Travel in a prescribed zone", "Voyages dans une zone visée par règlement", "32", "Line32", "$", "N", "I" },
	    { "Medical travel assistance", "Aide accordée pour les voyages pour soins médicaux", "33", "Line33", "$", "N", "I" },
	    { "Personal use of employer's automobile or motor vehicle", "Usage personnel de l'automobile ou du véhicule à moteur de l'employeur", "34", "Line34", "$", "N", "I" },
	    { "Interest-free and low-interest loans", "Prêts sans intérêt ou à faible intérêt", "36", "Line36", "$", "N", "I" },
	    { "Employee home relocation loan deduction", "Déduction pour prêts à la réinstallation d'employés", "37", "Line37", "$", "N", "I" },
	    { "Stock Option Benefit", "Avantages tirés d’une option d’achat d’actions", "38", "Line38", "$", "N", "I" },
	    { "Stock option and shares deductions (110(1)(d))", "Déductions pour options d'achat d'actions et pour actions (110(1)(d))", "39", "Line39", "$", "N", "I" },
	    { "Other taxable allowances and benefits", "Autres allocations et avantages imposables", "40", "Line40", "$", "N", "I" },
	    { "Stock option and shares deductions (110(1)(d.1))", "Déductions pour options d'achat d'actions et pour actions (110(1)(d.1))", "41", "Line41", "$", "N", "I" },
	    { "Employment commissions", "Commissions d'emploi", "42", "Line42", "$", "N", "I" },
	    { "Canadian forces personnel and police allowance", "Allocation pour le personnel des Forces canadiennes et des forces policières", "43", "Line43", "$", "N", "I" },
	    { "Union dues", "Cotisation syndicales", "44", "Line44", "$", "N", "I" },
	    { "Charitable donations", "Dons de bienfaisance", "46", "Line46", "$", "N", "I" },
	    { "Pension adjustment", "Facteur d'équivalence", "52", "Line52", "$", "N", "I" },
	    { "Deferred stock option benefits", "Report des avantages liés aux options d'achat d'actions", "53", "Line53", "$", "N", "I" },
	    { "Employee's PPIP premiums", "Cotisations de l'employé au RPAP", "55", "Line55", "$", "N", "I" },
	    { "PPIP insurable earnings", "Gains assurables du RPAP", "56", "Line56", "$", "N", "I" },
	    { "Exempt PPIP: set to yes if your income is PPIP exempt", "Exemption RPAP", "-", "Line28_3", "b", string.Empty, "I" },
	    { "Eligible retiring allowances", "Allocations de retraite admissibles", "66", "Line66", "$", "N", "I" },
	    { "Non-eligible retiring allowances", "Allocations de retraite non admissibles", "67", "Line67", "$", "N", "I" },
	    { "Municipal officer's expense allowance", "Allocation de dépense versée à un conseiller municipal", "70", "Line70", "$", "N", "I" },
	    { "Status Indian employee", "Employé indien inscrit", "71", "Line71", "$", "N", "I" },
	    { "Workers' compensation benefits repaid to the employer", "Indemnités pour accidents du travail remboursées à l'employeur", "77", "Line77", "$", "N", "I" },
	    { "Fishers gross earnings", "Pêcheurs – Revenus bruts", "78", "Line78", "$", "N", "I" },
	    { "Fishers net partnership amount", "Pêcheurs – Montant net d'un associé de la société de personnes", "79", "Line79", "$", "N", "I" },
	    { "Fishers shareperson amount", "Pêcheurs – Montant du pêcheur à la part", "80", "Line80", "$", "N", "I" },
	    { "Placement or employment agency workers", "Travailleurs d'agences ou de bureaux de placement", "81", "Line81", "$", "N", "I" },
	    { "Public transit pass", "Titres de transport en commun", "84", "Line84", "$", "N", "I" },
	    { "Employee-paid premiums for private health services plans", "Primes versées à un régime privé d'assurance-maladie", "85", "Line85", "$", "N", "I" },
	    { "Security options election", "Choix liés aux options d'achat de titres", "86", "Line86", "$", "N", "I" },
	    { "Volunteer firefighter exempt amount. See lines 101 and 362 in the guide", "Exemption accordée aux pompiers volontaires. Lisez les lignes 101 et 362 du guide", "87", "Line87", "$", "N", "I" }};
        

	    /// <summary>
	    /// Only AddTslipDisplayInfo reaches this table; neither print list below includes it.
	    /// </summary>
	    internal static string[,] RC62Def = new string[,] {
	    { "RC62 - Universal Child Care Benefit statement", "RC62 - État de la Prestation universelle pour la garde d'enfants", "RC62", "RC62", "$", "N", "I" },
	    { "Additional information", "Information additionnelle", "-", "Desc", "T", "N", "I"},
	    { "Total benefit paid", "Prestation totale versée", "10", "Line10", "$", "N", "I" },
	    { "Repayment of previous-year benefits", "Remboursement de prestations d'année précédentes", "12", "Line12", "$", "N", "I" } };

        /// <summary>
        /// Sub-boxes of T4A box 28, reached through T4A28DEF. No print list or display case in this
        /// class refers to it. Row 0 names "UserT4A28" as its table.
        /// </summary>
        internal static string[,] t4A28pDef = new string[,] {
	    { "T4A Box 28 – Other Income", "T4A Case 28 – Autres revenus", "T4A", "UserT4A28", "$", "N", "I" },
	    { "research grants", "subventions de recherche", "04", "Line04", "$", "N", "I" },
	    { "(See Guide line 130)scholarships, bursaries, or fellowships less $500 exemption", "(voir guide ligne 130)bourses d'études, d'entretien ou de perfectionnement moins l'exemption de 500 $", "05", "Line05", "$", "N", "I" },
	    { "death benefits", "prestations consécutives au décès", "06", "Line06", "$", "N", "I" },
	    { "payments from a wage-loss replacement plan", "paiements reçus d'un régime d'assurance-salaire", "07", "Line07", "$", "N", "I" },
	    { "medical travel", "voyages pour soins médicaux", "16", "Line16", "$", "N", "I" },
	    { "loan benefits (under subsection 80.4(2))", "avantages liés à un prêt (paragraphe 80.4(2))", "17", "Line17", "$", "N", "I" },
	    { "medical premium benefits", "avantage pour primes de soins médicaux", "18", "Line18", "$", "N",  "I" },
	    { "premiums paid to a group term life insurance plan", "primes payées pour une police d'assurance-vie collective temporaire", "19", "Line19", "$", "N", "I" },
	    { "payments from a revoked DPSP", "paiements provenant d’un RPDB dont l’agrément a été retiré", "23", "Line23", "$", "N", "I" },
	    { "disability benefits paid out of a superannuation or pension plan", "prestations d’invalidité payées à même un régime de prestations de retraite ou d’autres pensions", "25", "Line25", "$", "N", "I" },
	    { "veterans' benefits", "les prestations pour anciens combattants", "27", "Line27", "$", "N", "I" },
	    { "tax deferred cooperative share", "la part de votre coopérative à imposition différée", "29", "Line29", "$", "N", "I" },
	    { "apprenticeship incentive grant", "la subvention incitative aux apprentis", "30", "Line30", "$", "N", "I" },
	    { "registered disability savings plan", "régime enregistré d'épargne-invalidité", "31", "Line31", "$", "N", "I" },
	    { "Wage Earner Protection Program", "le Programme de protection des salariés", "32", "Line32", "$", "N", "I" },
	    { "Variable pension benefits", "Les prestations de retraite variables", "33", "Line33", "$", "N", "I" },
	    { "Other income. Do not enter self-employed income at this box and enter it directly on T2125.", "Autres revenus: inscrivez le revenu d'un travailleur indépendant sur T2125 et non a cette case.", "--", "Other", "$", "N", "I" } };

	    /// <summary>
	    /// The same box number can map to two fields, for example 24 to Line24 and Line24_1, and 28
	    /// to Line28_1 and Line28. Each field is printed and displayed as a separate entry carrying
	    /// the same box number.
	    /// </summary>
	    internal static string[,] T4ADef = new string[,] {
	    { "T4A - STATEMENT OF PENSION, RETIREMENT, ANNUITY, AND OTHER INCOME", "T4A - ÉTAT DU REVENU DE PENSION, DE RETRAITE, DE RENTE", "T4A", "UserT4A", "$", "N", "I" },
	    { "Additional information", "Information additionnelle", "-", "Desc", "T", "N", "I"},
	    { "Pension or superannuation", "Prestations de retraite ou autres pensions", "16", "Line16", "$", "N", "I" },
	    { "Lump-sum payments", "Paiements forfaitaires", "18", "Line18", "$", "N", "I" },
	    { "Self-employed commissions", "Commissions d'un travail indépendant", "20", "Line20", "$", "N", "I" },
	    { "Income tax deducted", "Impôt sur le revenu retenu", "22", "Line22", "$", "N", "I" },
	    { "Annuities", "Rentes","24", "Line24", "$", "N", "I" },
	    { "Annuities (received from a deceased spouse)", "Rentes (reçu d'un conjoint décédé)", "24", "Line24_1", "$", "N", "I" },
	    { "Eligible retiring allowances", "Allocations de retraite admissibles", "26", "Line26", "$", "N", "I" },
	    { "Non-eligible retiring allowances", "Allocations de retraite non admissibles", "27", "Line27", "$", "N", "I" },
	    { "Other employment income. Do not enter self-employed income at this box and enter it directly on T2125.", "Autres revenus d'emlpoi: inscrivez le revenu d'un travailleur indépendant sur T2125 et non a cette case.", "28", "Line28_1", "$", "N", "I" },
	    { "Other income. Do not enter self-employed income at this box and enter it directly on T2125.", "Autres revenus: inscrivez le revenu d'un travailleur indépendant sur T2125 et non a cette case.", "28", "Line28", "$", "N", "I" },
	    { "Taxable patronage allocations", "Répartitions selon l'apport commercial imposable", "30", "Line30", "$", "N", "I" },
	    { "Not taxable patronage allocations", "Répartitions selon l'apport commercial non imposable", "30", "Line30_1", "$", "N", "I" },
	    { "Registered pension plan contributions (past-service)", "Cotisations à un régime de pension agréé (services passés)", "32", "Line32", "$", "N", "I" },
	    { "Pension adjustment", "Facteur d'équivalence", "34", "Line34", "$", "N", "I" },
	    { "RESP accumulated income payments", "Paiements de revenu accumulé d'un REEE", "40", "Line40", "$", "N", "I" },
	    { "RESP educational assistance payments", "Paiements d'aide aux études d'un REEE", "42", "Line42", "$", "N", "I" },
	    { "Charitable donations", "Dons de bienfaisance", "46", "Line46", "$", "N", "I" },
	    { "Fees for services", "Honoraires ou autres sommes pour services rendus", "48", "Line48", "$", "N", "I" },
	    { "Periodic payments from an unregistered plan", "Paiements périodiques d'un plan non agréé", "109", "Line109", "$", "N", "I" },
	    { "research grants", "subventions de recherche", "104", "Line104", "$", "N", "I" },
	    { "(See Guide line 130)scholarships, bursaries, or fellowships", "(voir guide ligne 130)bourses d'études, d'entretien ou de perfectionnement", "105", "Line105", "$", "N", "I" },
	    { "death benefits", "prestations consécutives au décès", "106", "Line106", "$", "N", "I" },
	    { "payments from a wage-loss replacement plan", "paiements reçus d'un régime d'assurance-salaire", "107", "Line107", "$", "N", "I" },
	    { "Medical travel assistance", "Voyages pour soins médicaux", "116", "Line116", "$", "N", "I" },
	    { "loan benefits (under subsection 80.4(2))", "avantages liés à un prêt (paragraphe 80.4(2))", "117", "Line117", "$", "N", "I" },
	    { "medical premium benefits", "avantage pour primes de soins médicaux", "118", "Line118", "$", "N",  "I" },
	    { "premiums paid to a group term life insurance plan", "primes payées pour une police d'assurance-vie collective temporaire", "119", "Line119", "$", "N", "I" },
	    { "payments from a revoked DPSP", "paiements provenant d’un RPDB dont l’agrément a été retiré", "123", "Line123", "$", "N", "I" },
	    { "disability benefits paid out of a superannuation or pension plan", "prestations d’invalidité payées à même un régime de prestations de retraite ou d’autres pensions", "125", "Line125", "$", "N", "I" },
	    { "veterans' benefits", "les prestations pour anciens combattants", "127", "Line127", "$", "N", "I" },
	    { "tax deferred cooperative share", "la part de votre coopérative à imposition différée", "129", "Line129", "$", "N", "I" },
	    { "apprenticeship incentive grant", "la subvention incitative aux apprentis", "130", "Line130", "$", "N", "I" },
	    { "Registered disability savings plan", "Régime enregistré d'épargne-invalidité", "131", "Line131", "$", "N", "I" },
	    { "Wage Earner Protection Program", "le Programme de protection des salariés", "132", "Line132", "$", "N", "I" },
	    { "Variable pension benefits", "Les prestations de retraite variables", "133", "Line133", "$", "N", "I" },
	    { "Variable pension benefits(received from a deceased spouse)", "Les prestations de retraite variables(reçu d'un conjoint décédé)", "133", "Line133_1", "$", "N", "I" },
	    { "Tax-Free Savings Account taxable amount", "Compte d'épargne libre d'impôt (CELI) – montant imposable", "134", "Line134", "$", "N", "I" },
	    { "Labour Adjustment Benefits Act and Appropriation Acts", "Loi sur les prestations d'adaptation pour les travailleurs et Loi de crédits", "150", "Line150", "$", "N", "I" },
	    { "SUBP qualified under the Income Tax Act", "PSC admissible à ce titre en vertu de la Loi de l'impôt sur le revenu", "152", "Line152", "$", "N", "I" },
	    { "Cash award or prize from payer", "Prime en espèces ou prix payé d'un payeur", "154", "Line154", "$", "N", "I" } };

	    /// <summary>
	    /// Line7 uses type "%". The print pass only handles "T", "$", "b" and "i", so this box
	    /// appears when the slip is displayed but never in the printed list.
	    /// </summary>
	    internal static string[,] T4EDef = new string[,] {
	    { "T4E - STATEMENT OF EMPLOYMENT INSURANCE AND OTHER BENEFITS", "T4E - ÉTAT DES PRESTATIONS D’ASSURANCE-EMPLOI ET AUTRES PRESTATIONS", "T4E", "UserT4E", "$", "N", "I" },
	    { "Additional information", "Information additionnelle", "-", "Desc", "T", "N", "I"},
	    { "Repayment rate", "Taux de remboursement", "7", "Line7", "%", string.Empty, "I" },
	    { "Total benefits paid", "Prestations totales versées", "14", "Line14", "$", "N", "I" },
	    { "Regular and other benefits paid", "Prestations régulières et autres prestations versées", "15", "Line15", "$", "N", "I" },
	    { "Employment benefits & support measures paid", "Prestations d’emploi et mesures de soutien versées", "17", "Line17", "$", "N", "I" },
	    { "Tax exempt benefits", "Prestations exempts d’impôt", "18", "Line18", "$", "N", "I" },
	    { "Taxable tuition assistance", "Aide visant les frais de scolarité imposable", "20", "Line20", "$", "N", "I" },
	    { "Non-taxable tuition assistance", "Aide visant les frais de scolarité non imposable", "21", "Line21", "$", "N", "I" },
	    { "Income tax deducted", "Impôt sur le revenu retenu", "22", "Line22", "$", "N", "I" },
	    { "Quebec income tax deducted", "Impôt du Québec sur le revenu retenu", "23", "Line23", "$", "N", "I" },
	    { "Non-resident tax deducted", "Impôt des non résidents retenu", "24", "Line24", "$", "N", "I" },
	    { "Overpayment recovered or repaid", "Trop-payé recouvré ou remboursé", "26", "Line26", "$", "N", "I" },
	    { "Reversal of income tax deducted", "Annulation de l’impôt sur le revenu retenu", "27", "Line27", "$", "N", "I" },
	    { "Total repayment", "Total des remboursements", "30", "Line30", "$", "N", "I" },
	    { "Payments out of the consolidated revenue fund", "Montants versés du fonds du revenu consolidé", "33", "Line33", "$", "N", "I" },
	    { "Quebec maternity and parental benefits payments", "Prestation de maternité et prestations parentales du Québec", "36", "Line36", "$", "N", "I" } };

	    /// <summary>
	    /// Line20 is a yes/no box. On print it is listed only when its stored text starts with "Y".
	    /// </summary>
	    internal static string[,] T4FDef = new string[,] {
	    { "T4F - SUMMARY OF FISHING INCOME", "T4F - SOMMAIRE DES REVENUS DE PÊCHE","T4F", "UserT4F", "$", "N", "I" },
	    { "Additional information", "Information additionnelle", "-", "Desc", "T", "N", "I"},
	    { "Gross earnings", "Revenus bruts", "14", "Line14", "$", "N", "I" },
	    { "Employment Insurance (EI) insurable earnings", "Gains assurables d'assurance-emploi (AE)", "16", "Line16", "$", "N", "I" },
	    { "Fisher's Employment Insurance premiums", "Cotisations des pêcheurs à l'assurance-emploi", "18", "Line18", "$", "N", "I" },
	    { "Exempt EI", "Exemption AE", "20", "Line20", "b", string.Empty, "I" },
	    { "Income tax deducted", "Impôt sur le revenu retenu", "22", "Line22", "$", "N", "I" } };

	    /// <summary>
	    /// A "Y" in column 5 appears on boxes that can hold a deduction as well as income (Line28
	    /// here), where every other money box has "N". This class does not read column 5.
	    /// </summary>
	    internal static string[,] T4RSPDef = new string[,] {
	    { "T4RSP - STATEMENT OF RRSP INCOME", "T4RSP - ÉTAT DU REVENU PROVENANT D'UN REER", "T4RSP", "UserT4RSP", "$", "N", "I" },
	    { "Additional information", "Information additionnelle", "-", "Desc", "T", "N", "I"},
	    { "Annuity payments", "Paiements de rente", "16", "Line16", "$", "N", "I" },
	    { "Received because of the death of the spouse", "Reçu en raison du décès de votre époux", "16", "Line16_1", "b", string.Empty, "I" },
	    { "Refund of premiums", "Remboursement de primes", "18", "Line18", "$", "N", "I" },
	    { "Refund of excess contributions", "Remboursement des cotisations excédentaires", "20", "Line20", "$", "N", "I" },
	    { "Withdrawal and commutation payments", "Retrait et paiements de conversion", "22", "Line22", "$", "N", "I" },
	    { "Contributor spouse or common-law partner", "Époux ou conjoint de fait cotisant", "24", "Line24", "b", string.Empty, "I" },
	    { "LLP withdrawal", "Retrait REEP", "25", "Line25", "$", "N", "I" },
	    { "Amounts deemed received on deregistration", "Montants réputés reçus lors de l'annulation de l'enregistrement", "26", "Line26", "$", "N", "I" },
	    { "HBP withdrawal", "Retrait RAP", "27", "Line27", "$", "N", "I" },
	    { "Other income or deductions", "Autres revenus ou déductions", "28", "Line28", "$", "Y", "I" },
	    { "Income tax deducted", "Impôt sur le revenu retenu", "30", "Line30", "$", "N", "I" },
	    { "Amounts deemed received on death", "Montants réputés reçus au décès", "34", "Line34", "$", "N", "I" },
	    { "Transfers on breakdown of marriage or common-law part.", "Transferts après rupture du mariage ou de l'union de fait", "35", "Line35", "$", "N", "I" },
	    { "Tax-paid amount", "Montant libéré d'impôt", "40", "Line40", "$", "N", "I" } };

	    /// <summary>
	    /// Line22_1 (a flag) and Line22 (an amount) share box 22. They are told apart only by field
	    /// name.
	    /// </summary>
	    internal static string[,] T4RIFDef = new string[,] {
	    { "T4RIF - STATEMENT OF INCOME FROM A REGISTERED RETIREMENT INCOME FUND", "T4RIF - ÉTAT DU REVENU PROVENANT D'UN FONDS ENREGISTRÉ DE REVENU DE RETRAITE", "T4RIF", "UserT4RIF", "$", "N", "I" },
	    { "Additional information", "Information additionnelle", "-", "Desc", "T", "N", "I"},
	    { "Taxable amounts", "Montants imposables", "16", "Line16", "$", "N", "I" },
	    { "Deceased - Amounts deemed received by the annuitant", "Personne décédée - Montants réputés reçus par le rentier", "18", "Line18", "$", "N", "I" },
	    { "Deregistration - Amounts deemed received by the annuitant", "Annulation de l'enregistrement - Montants réputés reçus par le rentier", "20", "Line20", "$", "N", "I" },
	    { "Received from a deceased annuitant's RRIF", "Reçu du FERR d'un rentier décédé", "22", "Line22_1", "b", string.Empty, "I" },
	    { "Other income or deductions", "Autres revenus ou déductions", "22", "Line22", "$", "Y", "I" },
	    { "Excess amount", "Excédent", "24", "Line24", "$", "N", "I" },
	    { "Income tax deducted", "Impôt sur le revenu retenu", "28", "Line28", "$", "N", "I" } };

	    /// <summary>
	    /// The "Cname" row uses type "NM", so it is shown for editing but skipped when printing.
	    /// Its box column is " - " with spaces, not "-".
	    /// </summary>
	    internal static string[,] T4PSDef = new string[,] {
	    { "T4PS - STATEMENT OF EMPLOYEE PROFIT-SHARING PLAN", "T4PS - ÉTAT D'UN RÉGIME DE PARTICIPATION DES EMPLOYÉS AUX BÉNÉFICES", "T4PS", "UserT4PS", "$", "N", "I" },
	    { "Additional information", "Information additionnelle", "-", "Desc", "T", "N", "I"},
	    { "Dividends from Canadian Corporations other than eligible dividends", "Dividendes de sociétés canadiennes autres que des dividendes déterminé", "25", "Line25", "$", "N", "I" },
	    { "Actual amount of eligible dividends", "Montant réel des dividendes déterminés", "30", "Line30", "$", "N", "I" },
	    { "Taxable amount of eligible dividends", "Montant imposable des dividendes déterminés", "31", "Line31", "$", "N", "I" },
	    { "Dividend tax credit for eligible dividends", "Crédit d'impôt pour dividendes déterminés", "32", "Line32", "$", "N", "I" },
	    { "Capital gains or losses", "Gains ou pertes en capital", "34", "Line34", "$", "Y", "I" },
	    { "Other income", "Autres revenus", "35", "Line35", "$", "N", "I" },
	    { "Total amount forfeited due to withdrawal from plan", "Montant total abandonné par suite du retrait du régime", "36", "Line36", "$", "N", "I" },
	    { "Source country of the foreign income. Use T2209 to specify the country name associated to the id", "Pays de source du revenu étranger", " - ", "Cname", "NM", "-", "I" },
	    { "Foreign non-business income", "Revenu étranger ne provenant pas d'une entreprise", "37", "Line37", "$", "N",  "I" },
	    { "Foreign capital gains or losses", "Gains ou pertes en capital étrangers", "38", "Line38", "$", "Y",  "I" },
	    { "Foreign non-business income tax", "Impôt sur le revenu étranger ne provenant pas d'une entreprise", "39", "Line39", "$", "N",  "I" } };

	    /// <summary>
	    /// Old Age Security slip. Every box is a plain amount.
	    /// </summary>
	    internal static string[,] T4AOASDef = new string[,] {
	    { "T4A(OAS) - STATEMENT OF OLD AGE SECURITY PENSION", "T4A(OAS) - RELEVÉ DE LA SÉCURITÉ DE LA VIEILLESSE", "T4AOAS", "UserT4AOAS", "$", "N", "I" },
	    { "Additional information", "Information additionnelle", "-", "Desc", "T", "N", "I"},
	    { "Taxable pension paid", "Pension taxable payé", "18", "Line18", "$", "N", "I" },
	    { "Gross pension paid", "Pension payé bruts", "19", "Line19", "$", "N", "I" },
	    { "Overpayment recovered", "Trop-payé recouvré", "20", "Line20", "$", "N", "I" },
	    { "Net supplement paid", "Supplément payé net", "21", "Line21", "$", "N", "I" },
	    { "Income tax deducted", "Impôt sur le revenu retenu", "22", "Line22", "$", "N", "I" },
	    { "Quebec income tax deducted", "Impôt sur le revenu retenu du Québec", "23", "Line23", "$", "N", "I" } };

	    /// <summary>
	    /// Line20 is the only row flagged "O" in column 6; all the others are "I". Line21 and
	    /// Line23 are integer month counts and are printed only when nonzero.
	    /// </summary>
	    internal static string[,] T4APDef = new string[,] {
	    { "T4A(P) - STATEMENT OF CANADA PENSION PLAN BENEFITS", "T4A(P) - ÉTAT DES PRESTATIONS DU RÉGIME DE PENSIONS DU CANADA", "T4AP", "UserT4AP", "$", "N", "I" },
	    { "Additional information", "Information additionnelle", "-", "Desc", "T", "N", "I"},
	    { "Retirement benefit", "Prestation de retraite", "14", "Line14", "$", "N", "I" },
	    { "Survivor benefit", "Prestation de survivant", "15", "Line15", "$", "N", "I" },
	    { "Disability benefit", "Prestation d'invalidité", "16", "Line16", "$", "N", "I" },
	    { "Child benefit", "Prestation pour enfant", "17", "Line17", "$", "N", "I" },
	    { "Death benefit", "Prestation de décès", "18", "Line18", "$", "N", "I" },
	    { "Post-retirement benefit", "Prestation après-retraite", "19", "Line19", "$", "N", "I" },
	    { "Taxable CPP benefits", "Prestations imposables du RPC", "20", "Line20", "$", "N", "O" },
	    { "Number of months – disability", "Nombre de mois – invalidité", "21", "Line21", "i", "N", "I" },
	    { "Number of months – retirement", "Nombre de mois – retraite", "23", "Line23", "i", "N", "I" },
	    { "Income tax deducted", "Impôt sur le revenu retenu", "22", "Line22", "$", "N", "I" } };

	    /// <summary>
	    /// Unlike the other T-slip tables, this field name has no "Def" suffix. It is passed to the
	    /// print list and the display switch under this name.
	    /// </summary>
	    internal static string[,] T4ARCA = new string[,] {
	    { "T4A-RCA - STATEMENT OF DISTRIBUTIONS FROM A RETIREMENT COMPENSATION ARRANGEMENT (RCA)", "T4A-RCA - ÉTAT DES MONTANTS ATTRIBUÉS D'UNE CONVENTION DE RETRAITE", "T4ARCA", "T4ARCA", "$", "N", "I" },
	    { "Additional information", "Information additionnelle", "-", "Desc", "T", "N", "I"},
	    { "Refund of employer contributions", "Remboursement des cotisations de l'employeur", "12", "Line12", "$", "N", "I" },
	    { "Refund of employee contributions", "Remboursement des cotisations de l'employé", "14", "Line14", "$", "N", "I" },
	    { "Distributions", "Montants attribués", "16", "Line16", "$", "N", "I" },
	    { "Distributions eligible for pension income splitting", "Montants attribués admissibles au fractionnement du revenu de pension", "17", "Line17", "$", "N", "I" },
	    { "Selling price of an interest in the RCA", "Prix de vente d'un droit dans une convention de retraite", "18", "Line18", "$", "N", "I" },
	    { "Other amounts", "Autres montants", "20", "Line20", "$", "N", "I" },
	    { "Income tax deducted", "Impôt sur le revenu retenu", "22", "Line22", "$", "N", "I" } };


	    /// <summary>
	    /// "Perc" is typed "%", so it is never printed, but it is shown on display. Its label asks
	    /// for -1 to mean 0%, which keeps it separate from an empty (zero) entry.
	    /// </summary>
	    internal static string[,] T5Def = new string[,] {
	    { "T5 - STATEMENT OF INVESTMENT INCOME", "T5 - ÉTAT DES REVENUS DE PLACEMENTS", "T5", "T5", "$", "N", "I" },
	    { "Additional information", "Information additionnelle", "-", "Desc", "T", "N", "I"},
	    { "Your share(%)(for joined account), enter -1 for 0%. Enter full amounts on both returns.", "Votre part(%)(compte conjoint), inscrir -1 pour 0%. Inscrir les montants sur les deux déclarations.", "-", "Perc", "%", "N", "I" },
	    { "Actual amount of dividends other than eligible dividends", "Montant réel des dividendes autres que des dividendes déterminés", "10", "Line10", "$", "N", "I" },
	    { "Taxable amount of dividends other than eligible dividends", "Montant imposable des dividendes autres que des dividendes déterminés", "11", "Line11", "$", "N", "I" },
	    { "Dividend tax credit for dividends other than eligible dividends", "Crédit d'impôt pour dividendes autres que des dividendes déterminés", "12", "Line12", "$", "N", "I" },
	    { "Interest from Canadian sources", "Intérêts de source canadienne", "13", "Line13", "$", "N", "I" },
	    { "Other income", "Autres revenus", "14", "Line14", "$", "N", "I" },
	    { "Source country of the foreign income. Use T2209 to specify the country name associated to the id", "Pays de source du revenu étranger", " - ", "Cname", "NM", "-", "I" },
	    { "Foreign income", "Revenus étrangers", "15", "Line15", "$", "N", "I" },
	    { "Foreign tax paid", "Impôt étranger payé", "16", "Line16", "$", "N", "I" },
	    { "Royalties from a work or invention of yours", "Redevances sur un ouvrage ou une invention dont vous êtes l'auteur", "17", "Line17_1", "$", "N", "I" },
	    { "Other royalties from Canadian sources", "Autres redevances de source canadienne", "17", "Line17", "$", "N", "I" },
	    { "Capital gains dividends", "Dividendes sur gains en capital", "18", "Line18", "$", "N", "I" },
	    { "Annuities (received because of the death of your spouse)", "Rentes (reçu en raison du décès de votre époux)", "19", "Line19_1", "b", string.Empty, "I" },
	    { "Accrued income: Annuities", "Revenus accumulés : Rentes", "19", "Line19", "$", "N", "I" },
	    { "Amount eligible for resource allowance deduction", "Montant donnant droit à la déduction relative aux ressources", "20", "Line20", "$", "N", "I" },
	    { "Actual amount of eligible dividends", "Montant réel des dividendes déterminés", "24", "Line24", "$", "N", "I" },
	    { "Taxable amount of eligible dividends", "Montant imposable des dividendes déterminés", "25", "Line25", "$", "N", "I" },
	    { "Dividend tax credit for eligible dividends", "Crédit d'impôt pour dividendes déterminés", "26", "Line26", "$", "N",  "I" } };

	    /// <summary>
	    /// "IsInd" is a flag with no box number. It prints only when its stored value starts with
	    /// "Y".
	    /// </summary>
	    internal static string[,] T5007Def = new string[,] {
	    { "T5007 - STATEMENT OF BENEFITS","T5007 - ÉTAT DES PRESTATIONS", "T5007", "UserT5007", "$", "N", "I" },
	    { "Additional information", "Information additionnelle", "-", "Desc", "T", "N", "I"},
	    { "Workers’ compensation benefits", "Indemnités pour accidents du travail", "10", "Line10", "$", "N", "I" },
	    { "Status Indian tax exempt", "Exemption pour indien inscrit", "-", "IsInd", "b", string.Empty, "I" },
	    { "Social assistance payments or provincial or territorial supplements", "Prestations d’assistance sociale ou supplément provincial ou territorial", "11", "Line11", "$", "N", "I" } };

	    /// <summary>
	    /// Two rows share box 11. Line11_1 is the federal amount, and Line11 is the row labelled
	    /// for Quebec.
	    /// </summary>
	    internal static string[,] T5006Def = new string[,] {
	    { "T5006 - Statement of registered Labour-Sponsored Venture Capital Corporation Class A Shares", "T5006 - État des actions de la catégorie « A » d'une société agréée à capital de risque de travailleurs", "T5006", "UserT5006", "$", "N", "I" },
	    { "Additional information", "Information additionnelle", "-", "Desc", "T", "N", "I"},
	    { "Number of shares", "Nombre d'actions", "9", "Line9", "i", "N", "I" },
	    { "Consideration paid", "Montant payé", "10", "Line10", "$", "N", "I" },
	    { "Special tax (15%)", "Impôt spécial (15%)", "11", "Line11_1", "$", "N", "I" },
	    { "Special tax (15%)- For Quebec LSVCC", "Impôt spécial (15%) - Pour le Québec SCRT", "11", "Line11", "$", "N", "I" } };


	    /// <summary>
	    /// Column 5 of "CapG" holds the two choices in each language: items are separated by ";"
	    /// and the languages by "|". The "DD" and "d" rows (date and quantity) are display-only,
	    /// because the print pass ignores those types.
	    /// </summary>
	    internal static string[,] T5008Def = new string[,] {
	    { "T5008 - STATEMENT OF SECURITIES TRANSACTIONS", "T5008 - ÉTAT DES OPÉRATIONS SUR TITRES", "T5008", "T5008", "$", "N", "I" },
	    { "Additional information", "Information additionnelle", "-", "Desc", "T", "N", "I"},
	    { "Capital Gain or Investment Income", "Gains en capital ou revenu de placement", "-", "CapG", "b", "Capital Gains;Investment|Gains en capital;Revenu de placement", "I" },
	    { "Date(MMDD)", "Date(MMJJ)", "14", "Line14", "DD", string.Empty, "I" },
	    { "Quantity of securities", "Quantité de titres", "16", "Line16", "d", "N",  "I" },
	    { "Identification of securities", "Désignation des titres", "17", "Line17", "T", "N", "I" },
	    { "Cost or book value", "Coût ou valeur comptable", "20", "Line20", "$", "N",  "I" },
	    { "Proceeds of disposition or settlement amount", "Produits de disposition ou paiements", "21", "Line21", "$", "N", "I" },
	    { "Outlays and expenses", "Dépenses effectuées", "-", "Line21_1", "$", "N", "I" } };

	    /// <summary>
	    /// Line30 and Line30_1 split box 30 into two kinds of capital gain. Line25 and Line25_1
	    /// split box 25 the same way.
	    /// </summary>
	    internal static string[,] T3Def = new string[,] {
	    { "T3 - STATEMENT OF TRUST INCOME ALLOCATIONS AND DESIGNATIONS", "T3 - ÉTAT DES REVENUS DE FIDUCIE (RÉPARTITIONS ET ATTRIBUTIONS)", "T3", "UserT3", "$",  "N", "I" },
	    { "Additional information", "Information additionnelle", "-", "Desc", "T", "N", "I"},
	    { "Your share(%)(for joined account), enter -1 for 0%. Enter full amounts on both returns.", "Votre part(%)(compte conjoint), inscrir -1 pour 0%. Inscrir les montants sur les deux déclarations.", "-", "Perc", "%", "N", "I" },
	    { "Capital Gains", "Gains en capital", "21", "Line21", "$", "Y", "I" },
	    { "Lump sum pension benefits", "Prestations de pension forfaitaires", "22", "Line22", "$", "N", "I" },
	    { "Actual amount of dividends other than eligible dividends", "Montant réel des dividendes autres que des dividendes déterminés", "23", "Line23", "$", "N", "I" },
	    { "Source country of the foreign income. Use T2209 to specify the country name associated to the id", "Pays de source du revenu étranger", " - ", "Cname", "NM", "-", "I" },
	    { "Foreign business income", "Revenu étranger tiré d’une entreprise", "24", "Line24", "$", "Y", "I" },
	    { "Foreign non-business income(From investment)", "Revenu étranger non tiré d’une entreprise(Tiré d’investissement)", "25", "Line25", "$", "N", "I" },
	    { "Foreign non-business income(From other than investment)", "Revenu étranger non tiré d’une entreprise(Tiré d'autre que d'investissement)", "25", "Line25_1", "$", "N", "I" },
	    { "Other income", "Autres revenus", "26", "Line26", "$", "N", "I" },
	    { "Capital gains eligible for deduction: qualified small business corporation shares", "Gains en capital admissibles pour déduction: actions de petites entreprise admissibles.", "30", "Line30", "$", "Y", "I" },
	    { "Capital gains eligible for deduction: qualified farm or fishing property", "Gains en capital admissibles pour déduction: les biens agricoles ou les bien de peches admissibles", "30", "Line30_1", "$", "Y", "I" },
	    { "Qualifying pension income", "Revenu de pension admissible", "31", "Line31", "$", "N", "I" },
	    { "Taxable amount of dividends other than eligible dividends", "Montant imposable des dividendes autres que des dividendes déterminés", "32", "Line32", "$", "N", "I" },
	    { "Foreign business income tax paid", "Impôt étranger payé sur un revenu tiré d’une entreprise", "33", "Line33", "$", "N", "I" },
	    { "Foreign non-business income tax paid", "Impôt étranger payé sur un revenu non tiré d’une entreprise", "34", "Line34", "$", "N", "I" },
	    { "Eligible death benefits", "Prestations consécutives au décès admissibles", "35", "Line35", "$", "N", "I" },
	    { "Insurance segregated fund capital losses)", "Pertes en capital sur les fonds réservés d’assureur", "37", "Line37", "$", "N", "I" },
	    { "Part XII.2 tax credit", "Crédit d’impôt de la partie XII.2", "38", "Line38", "$", "N", "I" },
	    { "Dividend tax credit for dividends other than eligible dividends", "Crédit d'impôt pour dividendes autres que des dividendes déterminés", "39", "Line39", "$", "N", "I" },
	    { "Investment tax credit", "Crédit d’impôt à l’investissement", "41", "Line41", "$", "N", "I" },
	    { "Amount resulting in cost base adjustment", "Montant nécessitant un rajustement du prix de base", "42", "Line42", "$", "N", "I" },
	    { "Actual amount of eligible dividends ", "Montant réel des dividendes déterminés", "49", "Line49", "$", "N", "I" },
	    { "Taxable amount of eligible dividends", "Montant imposable des dividendes déterminés", "50", "Line50", "$", "N", "I" },
	    { "Dividend tax credit for eligible dividends", "Crédit d'impôt pour dividendes déterminés", "51", "Line51", "$", "N", "I" } };

	    /// <summary>
	    /// The fiscal-period labels and defaults are built from TaxEngineManager.TAX_YEARST when
	    /// the type is initialised. For example, a year string of "2015" gives the default
	    /// "2015/01/01". The text is fixed for the life of the process. Column 5 of Naics, Line3
	    /// and Line2 holds an input pattern ("N" for a digit, "A" for a letter).
	    /// </summary>
	    internal static string[,] T5013Def = new string[,] {
	    { "T5013 - STATEMENT OF PARTNERSHIP INCOME", "T5013 - ÉTAT DES REVENUS D’UNE SOCIÉTÉ DE PERSONNES", "T5013", "T5013", "$", "N", "I" },
	    { "Additional information", "Information additionnelle", "-", "Desc", "T", "N", "I"},
	    { "Fiscal period: from(use YYYYMMDD format as " + TaxEngineManager.TAX_YEARST + @"0101)", "Exercice financier: du (Format AAAAMMJJ comme " + TaxEngineManager.TAX_YEARST + @"0101)", "-", "Line1_s", "DD", TaxEngineManager.TAX_YEARST + @"/01/01", "I" },
	    { "Fiscal period: to(use YYYYMMDD format as " + TaxEngineManager.TAX_YEARST + @"1231)", "Exercice financier: au(Format AAAAMMJJ comme " + TaxEngineManager.TAX_YEARST + @"1231)", "-", "Line1_e", "DD", TaxEngineManager.TAX_YEARST + @"/12/31", "I" },
	    { "Name of Business", "Nom de l’entreprise", "-", "Name", "T",  string.Empty, "I" },
	    { "Industry code", "Code industriel", "-", "Naics", "T", "NNNNNN", "I" },
	    { "Was this the final year of your rental operation?", "Était-ce votre dernière année d'exploitation?", "-", "EndYear", "b",  string.Empty, "I" },
	    { "Are you using cash accounting method?", "Méthode de comptabilité de caisse?", "-", "IsCash", "b",  string.Empty, "I" },
	    { "Business Number", "Numéro d'entreprise", "-", "BNumb", "T",  string.Empty, "I" },
	    { "Tax shelter identification number", "Numéro d'inscription de l'abri fiscal", "-", "Line3", "T", "AANNNNNN", "I" },
	    { "Filer's account number (15 characters) ", "Numéro de compte du déclarant (15 caractères)", "001", "Line11", "T",  string.Empty, "I" },
	    { "Partner code", "Code de l'associé", "002", "Line6", "T",  string.Empty, "I" },
	    { "Country code", "Code du pays", "003", "Line7", "T",  string.Empty, "I" },
	    { "Partner's share (%) of partnership income (loss)", "Part (%) de l'associé dans les revenus (pertes) de la société de personnes", "005", "Line10", "%",  string.Empty, "I" },
	    { "Partner's identification number(9 digits)", "Numéro d'identification de l'associé(9 chiffres)", "006", "Line2", "T", "NNNNNNNNN", "I" },
	    { "Limited partnership farming income (loss)", "Revenu (perte) d'agriculture du commanditaire", "101", "Line20", "$", "N", "I" },
	    { "Agricultural income stabilization (CAIS)", "Stabilisation du revenu agricole (PCSRA)", "102", "Line20_1", "$", "N", "I" },
	    { "Limited partnership fishing income (loss)", "Revenu (perte) de pêche du commanditaire", "103", "Line21", "$", "N", "I" },
	    { "Limited partnership business income (loss)", "Revenu (perte) d'entreprise du commanditaire", "104", "Line22", "$", "N", "I" },
	    { "Limited partner's at-risk amount", "Fraction à risques de la participation du commanditaire", "105", "Line105", "$", "N", "I" },
	    { "Limited partnership rental income (loss)", "Revenu (perte) de location du commanditaire", "107", "Line23", "$", "N",  "I" },
	    { "Limited partnership loss available for carryforward", "Perte comme commanditaire disponible à reporter", "108", "Line24", "$", "N", "I" },
	    { "Previous loss carryforward eligible in the current year", "Pertes d'années antérieures admissibles pour l'année courante", "109", "Line25", "$", "N", "I" },
	    { "Canadian and foreign net rental income (loss)", "Revenu net (perte nette) de location canadien et étranger", "110", "Line26", "$", "N", "I" },
	    { "Return of capital", "Remboursement de capital", "113", "Line113", "$", "N", "I" },
	    { "Other income", "Autre revenu", "114", "Line30", "$", "N", "I" },
	    { "Business income (loss)", "Revenu (perte) d'entreprise", "116", "Line35", "$", "N",  "I" },
	    { "Gross Canadian and foreign rental income", "Revenu de location canadien et étranger brut", "117", "Line34", "$", "N",  "I" },
	    { "Gross business income (loss)", "Revenus (pertes) d'entreprise bruts", "118", "Line162", "$", "N", "I" },
	    { "Professional income (loss)", "Revenu (perte) de profession libérale", "120", "Line37", "$", "N", "I" },
	    { "Gross professional income (loss)", "Revenus (pertes) de profession libérale bruts", "121", "Line164", "$", "N", "I" },
	    { "Commission income (loss)", "Revenu (perte) de commission", "122", "Line39", "$", "N", "I" },
	    { "Gross commission income (loss)", "Revenus (pertes) de commissions bruts", "123", "Line166", "$", "N", "I" },
	    { "Gross farming income (loss)", "Revenus (pertes) d'agriculture bruts", "125", "Line168", "$", "N", "I" },
	    { "Gross fishing income (loss)", "Revenus (pertes) de pêche bruts", "127", "Line170", "$", "N", "I" },
	    { "Interest from Canadian sources", "Intérêts de source canadienne", "128", "Line50", "$", "N", "I" },
	    { "Taxable amount of dividends (other than eligible dividends)", "Montant imposable des dividendes (autres que des dividendes déterminés)", "130", "Line51", "$", "N", "I" },
	    { "Actual amount of eligible dividends", "Montant réel des dividendes déterminés", "132", "Line132", "$", "N", "I" },
	    { "Taxable amount of eligible dividends", "Montant imposable des dividendes déterminés", "133", "Line52", "$", "N", "I" },
	    { "Dividend tax credit for eligible dividends", "Crédit d'impôt pour dividendes déterminés", "134", "Line134", "$", "N", "I" },
	    { "Source country of the foreign income. Use T2209 to specify the country name associated to the id", "Pays de source du revenu étranger", " - ", "Cname", "NM", "-", "I" },
	    { "Foreign dividend and interest income", "Revenu étranger en dividendes et en intérêts", "135", "Line55", "$", "N", "I" },
	    { "Dividend rental arrangement compensation payments", "Paiements compensatoires d'un mécanisme de transfert de dividendes", "145", "Line57", "$", "N", "I" },
	    { "Other investment income", "Autre revenu de placement", "146", "Line58", "$", "N", "I" },
	    { "Capital gains (losses)", "Gains (pertes) en capital", "151", "Line70", "$", "N", "I" },
	    { "Income tax deducted", "Impôt sur le revenu retenu", "168", "Line80", "$", "N", "I" },
	    { "Part lX.1 tax", "Impôt de la Partie lX.1", "169", "Line169", "$", "N", "I" },
	    { "Taxable non-portfolio earnings", "Gains hors portefeuille imposables", "170", "Line170_1", "$", "N", "I" },
	    { "Foreign tax paid on non-business income", "Impôt étranger payé sur le revenu ne provenant pas d'une entreprise", "171", "Line81", "$", "N", "I" },
	    { "Eligible amount of charitable donations and government gifts", "Montant admissible de dons de bienfaisance et dons aux gouvernements", "182", "Line103", "$", "N", "I" },
	    { "Carrying charges", "Frais financiers", "210", "Line59", "$", "N", "I" },
	    { "Carrying charges on interest and dividend income", "Frais financiers sur les revenus d'intérêts et des dividendes", "211", "Line211", "$", "N", "I" } };

	    /// <summary>
	    /// Line1 holds a year as an integer, typed "i", so it prints whenever it is nonzero.
	    /// </summary>
	    internal static string[,] T10Def = new string[,] {
	    { "T10 - PENSION ADJUSTMENT REVERSAL (PAR)", "T10 - FACTEUR D'ÉQUIVALENCE RECTIFIÉ (FER)", "T10", "UserT10", "$", "N", "I" },
	    { "Additional information", "Information additionnelle", "-", "Desc", "T", "N", "I"},
	    { "Year of PAR", "Année du FER", "1", "Line1", "i", "N", "I" },
	    { "PAR amount", "Montant du FER", "2", "Line2", "$", "N", "I" } };

	    /// <summary>
	    /// Like RC62, this table is only reached through the display switch. Its box column mixes
	    /// "-" with letters.
	    /// </summary>
	    internal static string[,] T2202Def = new string[,] {
	    { "T2202/T2202A - Tuition, Education, and Textbook Amounts Certificate", "T2202/T2202A - Certificat pour frais de scolarité, montant relatif aux études et montant pour manuels", "T2202", "T2202", "$", "N", "I" },
	    { "Additional information", "Information additionnelle", "-", "Desc", "T", "N", "I"},
	    { "Eligible tuition fees,part-time and full-time sessions", "Frais de scolarité admissibles pour études à temps partiel et à temps plein", "-", "LineA", "$", "N", "I" },
	    { "Number of months for: Part-time", "Nombre de mois des: Temps partiel", "B", "LineB", "i", "N", "I" },
	    { "Number of months for: Full-time", "Nombre de mois des: Temps plein", "C", "LineC", "i", "N", "I" } };

	    /// <summary>
	    /// Row 0 has an empty box code, so a label built from it would be just "[n]". Neither the
	    /// print lists nor the display switch in this class use this table. "Support payments made"
	    /// appears twice, once as the header field "Alimony" and once as "Line1".
	    /// </summary>
	    internal static string[,] Alimony = new string[,] {
        { "Support payments made", "Pension alimentaire payée", string.Empty, "Alimony", "$", "N", "I" },
	    { "Recipient’s first name", "Prénom du bénéficiaire", string.Empty, "Fname", "T", "N", "I" },
	    { "Recipient’s last name", "Nom de famille du bénéficiaire", string.Empty, "Lname", "T", "N", "I" },
	    { "Recipient’s social insurance number(SIN)", "Numéro d’assurance sociale (NAS) du bénéficiaire", string.Empty, "Psin", "i", "N", "I" },
	    { "Support payments made", "Pension alimentaire payée", string.Empty, "Line1", "$", "N", "I" },
	    { "Allowable deduction", "Déduction admissible", string.Empty, "Line2", "$", "N", "I" } };

	    /// <summary>
	    /// Quebec employment slip. Row 0 has "T4" in column 6. Box O uses type "B$" with "RL1O" in
	    /// column 5, pointing to the _RL1ODef sub-table. The print pass skips "B$" rows, because
	    /// _RL1ODef is printed as a slip of its own.
	    /// </summary>
	    internal static string[,] RL1Def = new string[,] {
	    { "Relevé 1 - Employment and Other Income", "Relevé 1 - Revenus d'emploi et revenus divers", "RL1", "RL1", "$", "N", "T4" },
	    { "Additional information", "Information additionnelle", "-", "Desc", "T", "N", "I"},
	    { "Amended slip?", "Relevé amendé?", "-", "Amend", "b", string.Empty, "I" },
	    { "Employment income", "Revenus d'emploi", "A", "LineA", "$", string.Empty, "I" },
	    { "Contributions to QPP", "Cotisations au RRQ", "B", "LineB", "$", string.Empty, "O" },
	    { "Employment insurance premiums", "Cotisations à l'assurance emploi", "C", "LineC", "$", "N", "O" },
	    { "Contributions to a RPP", "Cotisations à un RPA", "D", "LineD", "$", "N", "O" },
	    { "Québec income tax withheld at source", "Impôt du Québec retenu", "E", "LineE", "$", "N", "I" },
	    { "Union dues", "Cotisations syndicales", "F", "LineF", "$", "N", "O" },
	    { "Pensionable earnings under the QPP", "Salaire admissible au RRQ", "G", "LineG", "$", "N", "G" },
	    { "Québec parental insurance plan (QPIP) premiums", "Cotisations au Régime québécois d'assurance parentale (RQAP)", "H", "LineH", "$", "N", "O" },
	    { "Insurable salary or wages under the Québec parental insurance plan", "Salaire admissible au RQAP", "I", "LineI", "$", "N", "I" },
	    { "Contributions paid by the employer under a private health services plan", "Cotisations versées par l'employeur en vertu d'un régime privé d'assurance maladie.", "J", "LineJ", "$", "N", "I" },
	    { "Trips made by a resident of a designated remote area", "Voyages effectués par un résident d'une région éloignée reconnue", "K", "LineK", "$", "N", "I" },
	    { "Other benefits", "Autres avantages", "L", "LineL", "$", "N", "I" },
	    { "Commissions included in the amount in box A or box R", "Commissions incluses dans le montant de la case A ou R", "M", "LineM", "$", "N", "O" },
	    { "Donations and gifts", "Dons de bienfaisance", "N", "LineN", "$", "N", "O" },
	    { "Other income not included in box A", "Autres revenus non inclus dans le montant de la case A", "O", "LineO", "B$", "RL1O", "I" },
	    { "Contributions to a multi-employer insurance plan", "Régime d’assurance interentreprises", "P", "LineP", "$", "N", "I" },
	    { "Deferred salary or wages", "Salaires différés", "Q", "LineQ", "$", "N", "I" },
	    { "Employment income situated on a reserve or premises", "Revenu d'emploi – situé – dans une réserve", "R", "LineR1", "$", "N", "I" },
	    { "Other income situated on a reserve or premises", "Autre revenu – situé – dans une réserve", "R", "LineR2", "$", "N", "I" },
	    { "Tips received", "Pourboires reçus", "S", "LineS", "$", "N", "I" },
	    { "Tips allocated by the employer", "Pourboires attribués", "T", "LineT", "$", "N", "I" },
	    { "Phased retirement", "Retraite progressive", "U", "LineU", "$", "N", "I" },
	    { "Meals and accommodation", "Nourriture et logement", "V", "LineV", "$", "N", "I" },
	    { "Use of a motor vehicle for personal purposes", "Utilisation d'un véhicule à moteur à des fins personnelles", "W", "LineW", "$", "N", "I" },
	    { "Allowance for childcare expenses", "Allocation pour frais de garde", "201", "L201", "$", "N", "I" },
	    { "Benefit related to previous employment", "Avantage relatif à un ancien emploi", "211", "L211", "$", "N", "I" },
	    { "Premium paid to a private health services plan", "Prime versée à un régime privé d’assurance maladie", "235", "L235", "$", "N", "O" } };

	    #region RL1O Fields
	    /// <summary>
	    /// Sub-boxes of RL-1 box O, keyed by two-letter codes. The table is printed under its own
	    /// header "RL1O" and is exposed through RL1ODEF.
	    /// </summary>
	    internal static string[,] _RL1ODef = new string[,] {
	    { "Relevé 1 Box O - Other income not included in box A", "Relevé 1 - Autres revenus non inclus dans le montant de la case A", "RL1O", "RL1O", "$", "N", "T4"},
	    { "Wage Earner Protection Program (WEPP) payments", "Prestations du programme de protection des salariés", "CA", "LineCA", "$", string.Empty, "O" },
	    { "Payments to the beneficiary of a registered disability savings plan (RDSP)", "Sommes versées au bénéficiaire d'un REEI", "CC", "LineCC", "$", string.Empty, "O" },
	    { "Benefits paid to parents of murdered or missing children", "Subvention aux parents d’enfants assassinés ou disparus", "CD", "LineCD", "$", string.Empty, "I" },
	    { "Payments received under a supplementary unemployment benefit plan", "Prestations supplémentaires de chômage","RA", "LineRA", "$", "N", "I" },
	    { "Scholarships, bursaries, fellowships and prizes", "Bourses d’études ou récompenses", "RB", "LineRB", "$", string.Empty, "O" },
	    { "Research grants paid to an individual", "Subventions de recherche", "RC", "LineRC", "$", string.Empty, "O" },
	    { "Fees for services rendered", "Honoraires", "RD", "LineRD", "$", "N", "I" },
	    { "Labour adjustment benefits", "Prestations d’adaptation pour les travailleurs", "RG", "LineRG", "$", "N", "I" },
	    { "Labour adjustment benefits for older workers and income assistance payments", "Prestations d’adaptation pour les travailleurs âgés et allocations de complément de ressources","RH", "LineRH", "$", "N", "I" },
	    { "Payments made under the Plant Workers Adjustment Program and the Northern Cod Adjustment and Recovery Program", "Programme d’adaptation pour les travailleurs d’usine et Programme d’adaptation et de redressement de la pêche de la morue du Nord","RI", "LineRI", "$", "N", "I" },
	    { "Retiring allowance", "Allocation de retraite", "RJ", "LineRJ", "$", "N", "I" },
	    { "Death benefit", "Prestation au décès", "RK", "LineRK", "$", "N", "O" },
	    { "Patronage dividends", "Ristournes", "RL", "LineRL", "$", "N", "I" },
	    { "Benefits paid under a wage loss replacement plan", "Prestations d’un régime d’assurance salaire","RN", "LineRN", "$", "N", "O" },
	    { "Benefits received by a shareholder", "Avantage en tant qu’actionnaire", "RO", "LineRO", "$", "N", "I" },
	    { "Amounts allocated under a retirement compensation arrangement", "Convention de retraite", "RQ", "LineRQ", "$", "N", "O" },
	    { "Financial assistance", "Soutien financier", "RS", "LineRS", "$", "N", "I" },
	    { "Other indemnities paid by the employer as a result of an industrial accident", "Autres indemnités versées par l'employeur à la suite d'un accident du travail","RT", "LineRT", "$", "N", "I" },
	    { "Amounts paid to the beneficiary under RESP", "Sommes versées au bénéficiaire d’un REEE", "RU", "LineRU", "$", "N", "O" },
	    { "Amounts paid to a subscriber under RESP", "Sommes versées à un souscripteur d’un REEE", "RV", "LineRV", "$", "N", "O" },
	    { "Apprenticeship Incentive Grant", "Subvention incitative aux apprentis", "RX", "LineRX", "$", "N", "I" },
	    { "Amount derived from more than one source", "Revenus de nature différente", "RZ", "LineRZ", "$", "N", "I" } };

	    #endregion

	    /// <summary>
	    /// Row 0 has an empty column 6 here and in most later relevé tables, where the T-slip
	    /// tables use "I". "Unlnk" is a yes/no field.
	    /// </summary>
	    internal static string[,] RL2Def = new string[,] {
	    { "Relevé 2 - Retirement and annuity income", "Relevé 2 - Revenus de retraite et rentes", "RL2", "RL2", "$", "N", string.Empty },
	    { "Additional information", "Information additionnelle", "-", "Desc", "T", "N", "I"},
	    { "Unlink this relevé from the Federal T slip", "Détachez ce relevé du feuillet fédéral", "-", "Unlnk", "b", string.Empty, "I" },
	    { "Payments from a registered or an unregistered pension plan", "Prestations d'un RPA ou d'un RPNA", "A", "LineA", "$", string.Empty, "O" },
	    { "Amended slip?", "Relevé amendé?", "-", "Amend", "b", string.Empty, "I" },
	    { "Payments under an RRSP, a RRIF or a DPSP", "Prestations d'un REER, d'un FERR ou d'un RPDB", "B", "LineB1", "$", string.Empty, "O" },
	    { "Payments under annuities", "Prestations de rentes", "B", "LineB2", "$", string.Empty, "O" },
	    { "Other payments: Paid under the QPP or CPP. Otherwise enter the amount on the next line", "Autres paiements: Payé en vertu du RRQ ou du RPC. Autrement reportez le montant à la prochaine ligne", "C", "LineC1", "$", string.Empty, "O" },
	    { "Other payments", "Autres paiements", "C", "LineC2", "$", string.Empty, "O" },
	    { "Refund of RRSP premiums paid to surviving spouse", "Remboursement de primes au conjoint survivant (REER)", "D", "LineD", "$", string.Empty, "O" },
	    { "Benefit deemed to have been received at the time of death (RRSP or RRIF)", "Prestation réputée reçue au décès (REER ou FERR)", "E", "LineE", "$", string.Empty, "O" },
	    { "Refund of unused RRSP contributions", "Remboursement de cotisations inutilisées(REER)", "F", "LineF", "$", string.Empty, "O" },
	    { "Amount that is taxable because of the revocation of the registration of an RRSP or a RRIF", "Montant imposable en raison de la révocation d'un REER ou d’un FERR", "G", "LineG", "$", string.Empty, "O" },
	    { "Other income (RRSP or RRIF)", "Autres revenus (REER ou FERR)", "H", "LineH", "$", string.Empty, "O" },
	    { "Amount giving entitlement to a deduction (RRSP or RRIF)", "Montant donnant droit à une déduction(REER ou FERR)", "I", "LineI", "$", string.Empty, "I" },
	    { "Québec income tax withheld at source", "Impôt du Québec retenu à la source", "J", "LineJ", "$", string.Empty, "I" },
	    { "Income earned after death RRIF", "Revenus gagnés après le décès FERR", "K", "LineK1", "$", string.Empty, "I" },
	    { "Income earned after death RRSP", "Revenus gagnés après le décès REER", "K", "LineK2", "$", string.Empty, "I" },
	    { "Amounts withdrawn from an RRSP under the Lifelong Learning Plan (LLP)", "Sommes retirées d'un REER dans le cadre du REEP", "L", "LineL", "$", string.Empty, "O" },
	    { "Amounts withdrawn from an RRSP under the Home Buyers' Plan (HBP)", "Sommes retirées d'un REER dans le cadre du RAP", "O", "LineO", "$", string.Empty, "O" },
	    { "Tax-paid amounts", "Montants libérés d'impôt", "M", "LineM", "$", string.Empty, "I" } };

	    /// <summary>
	    /// Multi-employer insurance plan relevé. It has two amount boxes.
	    /// </summary>
	    internal static string[,] RL22Def = new string[,] {
	    { "Relevé 22 - Employment income related to multi-employer insurance plans", "Relevé 22 - Revenu d'emploi lié à un régime d'assurance interentreprises", "RL22", "RL22", "$", "N", string.Empty },
	    { "Additional information", "Information additionnelle", "-", "Desc", "T", "N", "I"},
	    { "Value of all coverage received by the individual under a multi-employer insurance", "Valeur de l'ensemble des types de protection dont un particulier bénéficie en vertu d’un régime d’assurance interentreprises", "A", "LineA", "$", string.Empty, "I" },
	    { "Value of the coverage received by the individual under a private health services plan", "Valeur de la protection dont un particulier bénéficie en vertu d’un régime privé d'assurance maladie", "B", "LineB", "$", string.Empty, "I" } };

	    /// <summary>
	    /// The boxes Q to S are flags and V is a count. T and U are typed "T" even though their
	    /// labels suggest dates, so they print whenever their text is non-empty and not "0".
	    /// </summary>
	    internal static string[,] RL5Def = new string[,] {
	    { "Relevé 5 - Benefits and indemnities", "Relevé 5 - Prestations et indemnités","RL5", "RL5", "$", "N", string.Empty },
	    { "Additional information", "Information additionnelle", "-", "Desc", "T", "N", "I"},
	    { "Unlink this relevé from the Federal T slip", "Détachez ce relevé du feuillet fédéral", "-", "Unlnk", "b", string.Empty, "I" },
	    { "Social assistance payments", "Prestations d'assistance sociale", "A", "LineA", "$", string.Empty, "O" },
	    { "Other government financial assistance", "Autre aide financière gouvernementale", "B", "LineB", "$", string.Empty, "I" },
	    { "Workers' compensation from the Commission de la santé et de la sécurité du travail (CSST)", "Indemnités reçues de la Commission de la santé et de la sécurité du travail (CSST)", "C", "LineC", "$", string.Empty, "I" },
	    { "Indemnities from the Société de l’assurance automobile du Québec (SAAQ)", "Indemnités reçues de la Société de l’assurance automobile du Québec (SAAQ)", "D", "LineD", "$", string.Empty, "I" },
	    { "Other income", "Autres revenus", "E", "LineE", "$", string.Empty, "I" },
	    { "Social assistance payments received as compensation for the QST", "Prestations d'assistance sociale reçues à titre de compensation pour la TVQ","F", "LineF", "$", string.Empty, "I" },
	    { "Total reimbursements of social assistance payments", "Total des remboursements de vos prestations d’assistance sociale", "H", "LineH", "$", string.Empty, "I" },
	    { "Reimbursement, included in box H, of social assistance payments relating to a year before 1998", "Remboursement de prestations d'assistance sociale fait pour une année avant 1998 et inclus à la case H", "I", "LineI", "$", string.Empty, "I" },
	    { "Amount received with respect to child-care expenses", "Sommes reçues à titre de frais de garde d’enfants", "J", "LineJ", "$", string.Empty, "I" },
	    { "Other financial assistance", "Autre aide financière", "K", "LineK", "$", string.Empty, "I" },
	    { "Adjustment for income replacement indemnities received in the year", "Redressement pour indemnités de remplacement du revenu reçues pour l’année", "M", "LineM", "$", string.Empty, "I" },
	    { "Adjustment for indemnities received for previous years", "Redressement pour indemnités reçues pour des années passées", "O", "LineO", "$", string.Empty, "I" },
	    { "Amount of reimbursed indemnities that exceeds the amount of indemnities received in the year", "Montant des indemnités remboursées qui dépasse le montant des indemnités reçues dans l’année", "P", "LineP", "$", string.Empty, "I" },
	    { "Recipient of SSP", "Bénéficiaire du PSS", "Q", "LineQ", "b", string.Empty, "I" },
	    { "Financial assistance during 36 months", "Bénéficiaire durant 36 mois", "R", "LineR", "b", string.Empty, "I" },
	    { "Claim booklet", "Carnet de réclamation", "S", "LineS", "b", string.Empty, "I" },
	    { "Start of the period", "Début de la période", "T", "LineT", "T", string.Empty, "I" },
	    { "started financial assistance again", "Retour à l'aide financière", "U", "LineU", "T", string.Empty, "I" },
	    { "Number of months", "Nombre de mois", "V", "LineV", "i", string.Empty, "I" } };

	    /// <summary>
	    /// Parental insurance relevé. Its boxes are A, D and G only.
	    /// </summary>
	    internal static string[,] RL6Def = new string[,] {
	    { "Relevé 6 - Québec parental insurance plan", "Relevé 6 - Régime québécois d’assurance parentale", "RL6", "RL6", "$", "N", string.Empty },
	    { "Additional information", "Information additionnelle", "-", "Desc", "T", "N", "I"},
	    { "Maternity, paternity, parental and adoption benefits", "Prestations de maternité, prestations de paternité, prestations parentales ou prestations d’adoption", "A", "LineA", "$", string.Empty, "O" },
	    { "Repayment of benefits overpaid to you", "Remboursement de prestations reçues en trop", "D", "LineD", "$", string.Empty, "I" },
	    { "Québec income tax withheld", "Impôt du Québec retenu", "G", "LineG", "$", string.Empty, "I" } };

	    /// <summary>
	    /// Each box row stores into the column of its own letter.
	    /// </summary>
	    internal static string[,] RL7Def = new string[,] {
	    { "Relevé 7 - Investments in an investment plan", "Relevé 7 - Placements dans un régime d'investissement", "RL7", "RL7", "$", "N", string.Empty },
	    { "Additional information", "Information additionnelle", "-", "Desc", "T", "N", "I"},
	    { "Adjusted cost of shares and securities purchased and included in your stock savings plan II (SSP II)", "Coût rajusté des actions et des titres achetés et inclus dans vos REA II", "A", "LineA", "$", string.Empty, "I" },
	    { "Adjusted cost of valid shares purchased and included in your SSP II", "Coût rajusté des actions valides achetées et incluses dans vos REA II", "B", "LineB", "$", string.Empty, "I" },
	    { "Adjusted cost of shares and securities withdrawn from your SSP II", "Coût rajusté des actions et des titres retirés de vos REA II", "C", "LineC", "$", string.Empty, "I" },
	    { "Coverage deficiency amount resulting from the non-purchase of replacement shares or securities within the prescribed time period", "Montant résultant du non-achat d’actions ou de titres de remplacement dans les délais prévus", "D", "LineD", "$", string.Empty, "I" },
	    { "Adjusted cost of shares transferred to the SSP II from another SSP II", "Coût rajusté des actions transférées au REA II", "E", "LineE", "$", string.Empty, "I" },
	    { "Adjusted cost of shares transferred from the SSP II to another SSP II", "Coût rajusté des actions transférées du REA II à un autre REA II", "F", "LineF", "$", string.Empty, "I" },
	    { "Amount giving entitlement to a cooperative investment plan (CIP) deduction", "Montant donnant droit à une déduction relative au RIC", "G", "LineG", "$", string.Empty, "I" } };

	    /// <summary>
	    /// Box B is split by credit rate into LineB1 (20%) and LineB2 (8%).
	    /// </summary>
	    internal static string[,] RL8Def = new string[,] {
	    { "Relevé 8 - Amount for post-secondary studies", "Relevé 8 - Montant pour études postsecondaires", "RL8", "RL8", "$", "N", string.Empty },
	    { "Additional information", "Information additionnelle", "-", "Desc", "T", "N", "I"},
	    { "Amount for full-time post-secondary studies", "Montant pour études postsecondaires", "A", "LineA", "$", string.Empty, "I" },
	    { "Tuition or examination fees that qualify for the 20% tax credit rate", "Frais de scolarité ou d'examen donnant droit à un crédit d’impôt au taux de 20 %", "B", "LineB1", "$", string.Empty, "I" },
	    { "Tuition or examination fees that qualify for the 8% tax credit rate", "Frais de scolarité ou d'examen donnant droit à un crédit d’impôt au taux de 8 %", "B", "LineB2", "$", string.Empty, "I" } };

	    /// <summary>
	    /// Box D is split into LineD1 (allocations with a QPP contribution) and LineD2 (other
	    /// amounts).
	    /// </summary>
	    internal static string[,] RL25Def = new string[,] {
	    { "Relevé 25 - Income from a profit-sharing plan", "Relevé 25 - Revenus provenant d'un régime d'intéressement", "RL25", "RL25", "$", "N", string.Empty },
	    { "Additional information", "Information additionnelle", "-", "Desc", "T", "N", "I"},
	    { "Actual amount of eligible dividends", "Montant réel des dividendes déterminés", "A1", "LineA1", "$", string.Empty, "I" },
	    { "Actual amount of ordinary dividends", "Montant réel des dividendes ordinaires", "A2", "LineA2", "$", string.Empty, "I" },
	    { "Capital gains (or losses)", "Gains (ou pertes) en capital", "B", "LineB", "$", string.Empty, "O" },
	    { "Capital gains (or losses) used to calculate the exemption", "Gains (ou pertes) en capital servant à calculer l'exemption", "C", "LineC", "$", string.Empty, "I" },
	    { "Amounts allocated, in respect of which a contribution to QPP or RRQ was made", "Montants attribués ayant fait l’objet d’une cotisation au RRQ", "D", "LineD1", "$", string.Empty, "O" },
	    { "Other amounts allocated or paid", "Autres montants attribués ou versés", "D", "LineD2", "$", string.Empty, "I" },
	    { "Cancelled allocations", "Attributions annulées", "E", "LineE", "$", string.Empty, "O" },
	    { "Taxable amount of eligible and ordinary dividends", "Montant imposable des dividendes déterminés et ordinaires", "F", "LineF", "$", string.Empty, "I" },
	    { "Dividend tax credit", "Crédit d’impôt pour dividendes", "G", "LineG", "$", string.Empty, "I" },
	    { "Foreign income tax on non-business income", "Impôt étranger sur des revenus non tirés d’une entreprise", "H", "LineH", "$", string.Empty, "O" },
	    { "Québec income tax withheld", "Impôt du Québec retenu", "I", "LineI", "$", string.Empty, "I" } };

	    /// <summary>
	    /// Investment income relevé. Boxes A1 and A2 separate eligible dividends from ordinary
	    /// ones.
	    /// </summary>
	    internal static string[,] RL3Def = new string[,] {
	    { "Relevé 3 - Investment income", "Relevé 3 - Revenus de placement", "RL3", "RL3", "$", "N", string.Empty },
	    { "Additional information", "Information additionnelle", "-", "Desc", "T", "N", "I"},
	    { "Unlink this relevé from the Federal T slip", "Détachez ce relevé du feuillet fédéral", "-", "Unlnk", "b", string.Empty, "I" },
	    { "Actual amount of eligible dividends", "Montant réel des dividendes déterminés", "A1", "LineA1", "$", string.Empty, "I" },
	    { "Actual amount of ordinary dividends", "Montant réel des dividendes ordinaires", "A2", "LineA2", "$", string.Empty, "I" },
	    { "Taxable amount of dividends from taxable Canadian corporations", "Montant imposable des dividendes de sociétés canadiennes imposables", "B", "LineB", "$", string.Empty, "I" },
	    { "Dividend tax credit", "Crédit d’impôt pour dividendes", "C", "LineC", "$", string.Empty, "I" },
	    { "Interest", "Intérêts", "D", "LineD", "$", string.Empty, "O" },
	    { "Other income from Canadian sources", "Autres revenus de source canadienne", "E", "LineE", "$", string.Empty, "O" },
	    { "Gross foreign investment income", "Revenus bruts de placement à l'étranger", "F", "LineF", "$", string.Empty, "O" },
	    { "Foreign income tax", "Impôts étrangers", "G", "LineG", "$", string.Empty, "O" },
	    { "Royalties from Canadian sources", "Redevances de source canadienne", "H", "LineH", "$", string.Empty, "O" },
	    { "Capital gains dividends", "Dividendes sur les gains en capital", "I", "LineI", "$", string.Empty, "O" },
	    { "Accrued income: annuities", "Revenus accumulés : rentes", "J", "LineJ", "$", string.Empty, "O" } };

	    /// <summary>
	    /// Property tax relevé. It has a single amount box.
	    /// </summary>
	    internal static string[,] RL4Def = new string[,] {
	    { "Relevé 4 - Property taxes", "Relevé 4 - Impôts fonciers", "RL4", "RL4", "$", "N", string.Empty },
	    { "Additional information", "Information additionnelle", "-", "Desc", "T", "N", "I"},
	    { "Property taxes applicable to the dwelling", "Impôts fonciers relatifs au logement", "A", "LineA", "$", string.Empty, "I" } };

	    /// <summary>
	    /// Labels use TAX_YEAR + 1 for the next year's first 60 days. For example, a TAX_YEAR of
	    /// 2015 gives "...first 60 days of 2016". Like the T5013 labels, they are fixed when the
	    /// type is initialised.
	    /// </summary>
	    internal static string[,] RL10Def = new string[,] {
	    { "Relevé 10 - Tax credit for a labour-sponsored fund", "Relevé 10 - Crédit d'impôt relatif à un fonds de travailleurs", "RL10", "RL10", "$", "N", string.Empty },
	    { "Additional information", "Information additionnelle", "-", "Desc", "T", "N", "I"},
	    { "Amounts paid after the 60th day of " + TaxEngineManager.TAX_YEARST, "Sommes versées après le 60e jour de " + TaxEngineManager.TAX_YEARST, "A", "LineA1", "$", string.Empty, "I" },
	    { "Amounts paid in the first 60 days of " + Convert.ToString(TaxEngineManager.TAX_YEAR + 1), "Sommes versées dans les 60 premiers jours de " + Convert.ToString(TaxEngineManager.TAX_YEAR + 1), "A", "LineA2", "$", string.Empty, "I" },
	    { "Tax credit equal to 15% of the amount in box A", "Crédit d'impôt relatif au montant de la case A", "B", "LineB", "$", string.Empty, "I" },
	    { "Amounts paid during the period to purchase shares in the fund", "Sommes versées au cours de la période pour l'achat d'actions du fonds", "G", "LineG", "$", string.Empty, "I" },
	    { "Tax credit equal to 25% of the amount in box G", "Crédit d'impôt équivalant à 25 % du montant de la case G.", "H", "LineH", "$", string.Empty, "I" } };

	    /// <summary>
	    /// Box G is split into investment income (LineG1) and other income (LineG2).
	    /// </summary>
	    internal static string[,] RL16Def = new string[,] {
	    { "Relevé 16 - Trust income", "Relevé 16 - Revenus de fiducie", "RL16", "RL16", "$", "N", string.Empty },
	    { "Additional information", "Information additionnelle", "-", "Desc", "T", "N", "I"},
	    { "Unlink this relevé from the Federal T slip", "Détachez ce relevé du feuillet fédéral", "-", "Unlnk", "b", string.Empty, "I" },
	    { "Capital gains", "Gains en capital", "A", "LineA", "$", string.Empty, "O" },
	    { "Single pension payment", "Paiement unique de retraite", "B", "LineB", "$", string.Empty, "O" },
	    { "Actual amount of eligible dividends", "Montant réel des dividendes déterminés", "C1", "LineC1", "$", string.Empty, "O" },
	    { "Actual amount of ordinary dividends", "Montant réel des dividendes ordinaires", "C2", "LineC2", "$", string.Empty, "O" },
	    { "Pension payment giving entitlement to a tax credit", "Rente de retraite donnant droit à un crédit", "D", "LineD", "$", string.Empty, "O" },
	    { "Foreign business income", "Revenus étrangers tirés d'une entreprise", "E", "LineE", "$", string.Empty, "O" },
	    { "Foreign non-business income", "Revenus étrangers non tirés d'une entreprise", "F", "LineF", "$", string.Empty, "O" },
	    { "Other income- Investment income", "Autres revenus - Revenus de placement", "G", "LineG1", "$", string.Empty, "I" },
	    { "Other income", "Autres revenus", "G", "LineG2", "$", string.Empty, "I" },
	    { "Capital gains giving entitlement to a deduction", "Gains en capital donnant droit à une déduction", "H", "LineH", "$", string.Empty, "O" },
	    { "Taxable amount of eligible and ordinary dividends", "Montant imposable des div. déterminés et ordinaires", "I", "LineI", "$", string.Empty, "O" },
	    { "Dividend tax credit", "Crédit d'impôt pour dividendes", "J", "LineJ", "$", string.Empty, "O" },
	    { "Foreign income tax on business income", "Impôt étranger sur des revenus tirés d’une entreprise", "K", "LineK", "$", string.Empty, "I" },
	    { "Foreign income tax on non-business income", "Impôt étranger sur des revenus non tirés d’une entreprise", "L", "LineL", "$", string.Empty, "I" },
	    { "Cost base adjustment of capital interest", "Rajust. du prix de base d'une participation", "M", "LineM", "$", string.Empty, "I" } };

	    /// <summary>
	    /// The same layout as T5008, except that the field rows carry "O" in column 6 where T5008
	    /// has "I".
	    /// </summary>
	    internal static string[,] RL18Def = new string[,] {
	    { "RL18 - Securities transactions","RL18 - Transactions de titres", "RL18", "RL18", "$", "N", "I" },
	    { "Additional information", "Information additionnelle", "-", "Desc", "T", "N", "I"},
	    { "Capital Gain or Investment Income", "Gains en capital ou revenu de placement", "-", "CapG", "b", "Capital Gains;Investment|Gains en capital;Revenu de placement", "O" },
	    { "Date(MMDD)", "Date(MMJJ)", "14", "Line14", "DD", string.Empty, "O" },
	    { "Quantity of securities", "Quantité de titres", "16", "Line16", "d", "N", "O" },
	    { "Identification of securities", "Description des titres", "17", "Line17", "T", "N", "O" },
	    { "Cost or book value", "Coût ou valeur comptable", "20", "Line20", "$", "N",  "O" },
	    { "Proceeds of disposition or settlement amounts", "Produit d’aliénation ou paiement", "21", "Line21", "$", "N", "O" },
	    { "Outlays and expenses", "Dépenses effectuées", "-", "Line21_1", "$", "N",  "O" } };

	    /// <summary>
	    /// The title reads "Securities transactions", but the boxes are work premium and child-care
	    /// items. LineF is a date ("DD") and is shown on display only.
	    /// </summary>
	    internal static string[,] RL19Def = new string[,] {
	    { "RL19 - Securities transactions", "RL19 - Transactions de titres", "RL19", "RL19", "$", "N", "I" },
	    { "Additional information", "Information additionnelle", "-", "Desc", "T", "N", "I"},
	    { "Work premium", "Prime au travail", "A", "LineA", "$", "N", "I" },
	    { "Supplement to the work premium", "Supplément à la prime au travail", "B", "LineB", "$", "N", "I" },
	    { "Child-care expenses", "Frais de garde d'enfants", "C", "LineC", "$", "N", "I" },
	    { "Home-support services for seniors", "Maintien à domicile d'une personne âgée", "D", "LineD", "$", "N", "I" },
	    { "Monthly amount used to calculate the financial compensation", "Montant protégé pour le maintien à domicile", "E", "LineE", "$", "N", "I" },
	    { "End date of eligibility for the protected credit", "Date de fin de l'admissibilité au montant protégé", "F", "LineF", "DD", string.Empty, "I" }};

	    /// <summary>
	    /// Worker training relevé. It has a single box, B.
	    /// </summary>
	    internal static string[,] RL20Def = new string[,] {
	    { "Relevé 20 - Statement of financial assistance for worker training", "Relevé 20 - Aide financière à la formation accordée aux travailleurs", "RL20", "RL20", "$", "N", string.Empty },
	    { "Additional information", "Information additionnelle", "-", "Desc", "T", "N", "I"},
	    { "Deductible portion of principal and interest respecting a training loan", "Paiements déductibles de capital et d'intérêts sur le prêt à la formation", "B", "LineB", "$", string.Empty, "I" } };

	    /// <summary>
	    /// Box D is free text, so it prints whenever it is non-empty and not "0".
	    /// </summary>
	    internal static string[,] RL26Def = new string[,] {
	    { "Relevé 26 - Capital régional et coopératif Desjardins", "Relevé 26 - Capital régional et coopératif Desjardins", "RL26", "RL26", "$", "N", string.Empty },
	    { "Additional information", "Information additionnelle", "-", "Desc", "T", "N", "I"},
	    { "Amounts paid", "Sommes versées", "A", "LineA", "$", string.Empty, "I" },
	    { "Tax credit", "Crédit d'impôt", "B", "LineB", "$", string.Empty, "I" },
	    { "Amounts received", "Sommes reçues", "C", "LineC", "$", string.Empty, "I" },
	    { "Reason for redemption or purchase", "Motif du rachat ou de l'achat de gré à gré", "D", "LineD", "T", string.Empty, "I" }};
        #endregion

        #region Slip Print Header

	    /// <summary>
	    /// Adds every filled-in federal slip to the print list, in this order. The order of the
	    /// calls is the order of the printed sections. RC62 and T2202 are not in this list.
	    /// </summary>
	    public static void AddTslipPrintInfo(ZenleRexDynamicFormMgr frmMgr, TaxEngineManager engMgr)	{
		    //T1 related slips
		    AddTslipPrintInfo(frmMgr, engMgr, T4Def);
		    // T4A rows come from engine table "UserT4A". The two box 24 rows and the two box 28
		    // rows are checked on their own, so a row with Line28 = 300 and Line28_1 = 0 lists
		    // only Line28.
		    AddTslipPrintInfo(frmMgr, engMgr, T4ADef);
		    // A T4E row whose only filled box is the repayment rate gives no printed slip: "%" is
		    // not among the print types, so hasValue stays false.
		    AddTslipPrintInfo(frmMgr, engMgr, T4EDef);
		    // Line16_1 and Line24 are flags. A row whose only set box is Line24 = "Yes" is
		    // dropped, because flags are collected but do not make a row printable.
		    AddTslipPrintInfo(frmMgr, engMgr, T4RSPDef);
		    // On a T4RIF row with Line16 = 1200 and Line22_1 = "Yes", the entries come out in
		    // layout order: Line16 first, then Line22_1.
		    AddTslipPrintInfo(frmMgr, engMgr, T4RIFDef);
		    // For T4PS, the Cname row is typed "NM" and is passed over here. The foreign amounts
		    // in boxes 37 to 39 print without their country id.
		    AddTslipPrintInfo(frmMgr, engMgr, T4PSDef);
		    // Every T4A(OAS) box is typed "$". A row prints as soon as one box or the Desc text is
		    // filled, and its entries are exactly the nonzero boxes.
		    AddTslipPrintInfo(frmMgr, engMgr, T4AOASDef);
		    // The month counts Line21 and Line23 print only when the same row also has a nonzero
		    // amount or Desc text. The "O" on Line20 has no effect here, because this pass does
		    // not read column 6.
		    AddTslipPrintInfo(frmMgr, engMgr, T4APDef);
		    // The engine table and the label code are both "T4ARCA", so the first filled row is
		    // labelled "T4ARCA[1]".
		    AddTslipPrintInfo(frmMgr, engMgr, T4ARCA);
		    // T5 reads engine table "T5". A row whose only filled field is Perc = -1 prints
		    // nothing, because "%" is skipped and no "$" or "T" box has a value.
		    AddTslipPrintInfo(frmMgr, engMgr, T5Def);
		    // Line9, the number of shares, is typed "i". Shares alone, with no consideration or
		    // tax amount, do not make a T5006 row printable.
		    AddTslipPrintInfo(frmMgr, engMgr, T5006Def);
		    // IsInd has "-" as its box number, so when it prints, that "-" is what TslipInfo
		    // receives as the box.
		    AddTslipPrintInfo(frmMgr, engMgr, T5007Def);
		    // For T5008, Line17 is typed "T", so a row with only the identification text filled
		    // still prints. CapG is typed "b", so it is listed only when its stored text starts
		    // with "Y", whatever choice list column 5 holds. Date and quantity are left out.
		    AddTslipPrintInfo(frmMgr, engMgr, T5008Def);
		    // T3 rows come from "UserT3". Perc and Cname are passed over, and the paired boxes 25
		    // and 30 are each printed on their own when nonzero.
		    AddTslipPrintInfo(frmMgr, engMgr, T3Def);
		    // Many T5013 rows are typed "T": Name, Naics, BNumb, Line3, Line11, Line6, Line7 and
		    // Line2. Any one of them that is non-empty and not "0" makes the row print, even with
		    // no amounts. The fiscal-period dates and the share percentage are skipped.
		    AddTslipPrintInfo(frmMgr, engMgr, T5013Def);
		    // Line1 of T10 is typed "i". A row with Line1 set but Line2 = 0 and no Desc text
		    // produces no slip.
		    AddTslipPrintInfo(frmMgr, engMgr, T10Def);

		    // RL-1 is added to the federal print list only when the return is not for QC. A QC
		    // return gets RL-1 from AddTslipPrintInfo_QC instead, so it is never listed twice.
		    if (! engMgr.ProvSymbol.Equals("QC")) AddTslipPrintInfo(frmMgr, engMgr, RL1Def);
	    }
        /// <summary>
        /// Print list for a QC return's relevé slips. _RL1ODef follows RL1Def so that the box O
        /// details come right after RL-1.
        /// </summary>
        public static void AddTslipPrintInfo_QC(ZenleRexDynamicFormMgr frmMgr, TaxEngineManager engMgr)	{
		    //TP related slips
		    AddTslipPrintInfo(frmMgr, engMgr, RL1Def);
		    // _RL1ODef is read from engine table "RL1O", and its rows are labelled "RL1O[n]". The
		    // header's "T4" in column 6 is not read by this pass.
		    AddTslipPrintInfo(frmMgr, engMgr, _RL1ODef);
		    // RL-2 has two flags, Unlnk and Amend, that print only beside a filled amount or Desc.
		    // Paired rows such as LineB1/LineB2 and LineC1/LineC2 are separate entries under one
		    // letter.
		    AddTslipPrintInfo(frmMgr, engMgr, RL2Def);
		    // RL-22 has two "$" boxes, A and B. A row prints only when one of them is nonzero or
		    // Desc has text.
		    AddTslipPrintInfo(frmMgr, engMgr, RL22Def);
		    // In RL-5, T and U are text boxes, so either one alone makes the row print. The flags
		    // Q to S and the count V do not.
		    AddTslipPrintInfo(frmMgr, engMgr, RL5Def);
		    // RL-6 has amount boxes A, D and G. Listing follows layout order, so D comes before G
		    // whatever the stored values.
		    AddTslipPrintInfo(frmMgr, engMgr, RL6Def);
		    // RL-7 rows are all "$" boxes A to G, read from engine table "RL7".
		    AddTslipPrintInfo(frmMgr, engMgr, RL7Def);
		    // In RL-8, LineB1 and LineB2 share box letter B, so a row with both filled shows "B"
		    // twice, once with each label.
		    AddTslipPrintInfo(frmMgr, engMgr, RL8Def);
		    // RL-25 is added before RL-3 and RL-4, so the printed relevé sections do not follow
		    // relevé number order.
		    AddTslipPrintInfo(frmMgr, engMgr, RL25Def);
		    // RL-3's Unlnk flag is collected like any other flag and does not keep the row out of
		    // print.
		    AddTslipPrintInfo(frmMgr, engMgr, RL3Def);
		    // RL-4 has one box. A row prints only when LineA is nonzero or Desc has text.
		    AddTslipPrintInfo(frmMgr, engMgr, RL4Def);
		    // The RL-10 labels passed to TslipInfo were fixed when the type was initialised, so
		    // they carry the year strings of that moment.
		    AddTslipPrintInfo(frmMgr, engMgr, RL10Def);
		    // RL-16 splits box G into LineG1 and LineG2. Each prints on its own when nonzero.
		    AddTslipPrintInfo(frmMgr, engMgr, RL16Def);
		    // For RL-18, as for T5008, the "DD" and "d" rows are skipped. The "O" flags in column
		    // 6 do not change what is printed here.
		    AddTslipPrintInfo(frmMgr, engMgr, RL18Def);
		    // LineF of RL-19 is typed "DD", so the end date never reaches the print list.
		    AddTslipPrintInfo(frmMgr, engMgr, RL19Def);
		    // RL-20 prints a row only when box B is nonzero or Desc has text.
		    AddTslipPrintInfo(frmMgr, engMgr, RL20Def);
            // RL-26 is last in the QC list, so its section follows every other relevé. LineD text
            // alone makes a row print.
            AddTslipPrintInfo(frmMgr, engMgr, RL26Def);
	    }

	    //Used to print work sheet values to Printer
	    private static void AddTslipPrintInfo(ZenleRexDynamicFormMgr frmMgr, TaxEngineManager engMgr, string[,] TslipDef)	{
		    // This flag becomes true only when a "T" or "$" field has a value. A slip whose only
		    // filled boxes are flags ("b") or integers ("i") is therefore not handed to frmMgr.
		    bool hasValue = false;
		    //get header table name of the slip
		    string tableName = TslipDef[0, 3];
		    //get title of the slip
		    string sFieldDesc = TslipDef[0, 0];

            // Each row of the slip table is one slip of this type. Row i becomes the entry
            // labelled with the slip code plus "[i+1]".
            DataTable sdt = engMgr.FindTable(tableName);
            // The row index i is what identifies the slip. It is passed to each engine read and
            // stored in each TslipInfo, so an entry points back to its own row. A table with no
            // rows adds nothing.
            for (int i = 0; i < sdt.Rows.Count; i++) {
                // A fresh collection for every row keeps the boxes of one slip out of the next.
                TslipInfoCollection pcol = new TslipInfoCollection();
                // The reset is needed because hasValue is declared outside the row loop. Without
                // it, an empty row after a filled one would still be printed.
                hasValue = false;
			    // j starts at 1 because row 0 of the layout is the slip header, not a box.
			    for (int j = 1; j < TslipDef.GetLength(0); j++)	{
				    // Only these four type codes are checked. Rows typed "DD", "%", "d", "PV",
				    // "NM" or "B$" are never printed.
				    switch (TslipDef[j, 4]) {//type
					    // The Desc row of every printed layout is typed "T", so "Additional
					    // information" text alone is enough to print a slip.
					    case "T":
						    // Reads the text of field column 3 from row i of the slip's own table.
						    string sValue = engMgr.GetString(tableName, TslipDef[j, 3], i);
						    // Empty text and the text "0" both count as "not filled", so neither
						    // is printed.
						    if (sValue.Length > 0 && ! sValue.Equals("0")) {
							    // The arguments are the English label, French label, box number,
							    // table, field, type and row. The same shape is used in all four
							    // cases, and the form manager gets them in this order.
							    pcol.Add(new TslipInfo(TslipDef[j, 0], TslipDef[j, 1], TslipDef[j, 2], tableName, TslipDef[j, 3], TslipDef[j, 4], i));
							    hasValue = true;
						    }
						    break;
					    // Amount boxes: this is the case that covers most rows of every layout.
					    case "$":
						    // Reads the numeric value of the field on row i.
						    double dValue = engMgr.GetValue(tableName, TslipDef[j, 3], i);
						    // The test is exact, and a negative value is nonzero. A capital loss
						    // of -250 on T3 Line21 is therefore printed.
						    if (dValue != 0) {
							    pcol.Add(new TslipInfo(TslipDef[j, 0], TslipDef[j, 1], TslipDef[j, 2], tableName, TslipDef[j, 3], TslipDef[j, 4], i));
                                // Together with the "T" case, this is what makes the row eligible
                                // to reach frmMgr.
                                hasValue = true;
						    }
						    break;
					    // Flags. Their column 5 holds either nothing or, for CapG, a choice list,
					    // and neither is read here.
					    case "b":
						    // A flag prints only when its stored text starts with an upper-case
						    // "Y". Any other value, including lower case, is left out.
						    if (engMgr.GetString(tableName, TslipDef[j, 3], i).StartsWith("Y")) {
							    // The flag entry is added, but hasValue is not set, so it only
							    // prints if some text or amount on the same row also has a value.
							    pcol.Add(new TslipInfo(TslipDef[j, 0], TslipDef[j, 1], TslipDef[j, 2], tableName, TslipDef[j, 3], TslipDef[j, 4], i));
						    }
						    break;
					    // Integer boxes such as month counts, share counts and Line1 of T10.
					    case "i":
						    // Any nonzero integer, negative included, is collected, but like a
						    // flag it does not set hasValue.
						    if (engMgr.GetInt(tableName, TslipDef[j, 3], i) != 0) {
							    pcol.Add(new TslipInfo(TslipDef[j, 0], TslipDef[j, 1], TslipDef[j, 2], tableName, TslipDef[j, 3], TslipDef[j, 4], i));
						    }
						    break;
				    }
			    }
			    // When no text or amount was found, the collected flags and integers are discarded
			    // with pcol. For example, a T4 row with only Line28_1 = "Yes" and Line29 = 11
			    // yields no slip.
			    if (hasValue) {
				    // Slip label example: code "T4" and row i = 0 give "T4[1]".
				    frmMgr.AddTslipInfo(sFieldDesc, TslipDef[0, 1], TslipDef[0, 2] + "[" + (i + 1) + "]", pcol);
				    // Clearing the title after the first slip that is added makes the heading
				    // appear once, above the first slip of this type, and not above the later
				    // ones.
				    sFieldDesc = string.Empty;
			    }
            }
	    }

	    //Used for slip Display
	    private static void AddTslipDisplayInfo(ZenleRexDynamicFormMgr frmMgr, TaxEngineManager engMgr, string[,] TslipDef, int id)	{
		    //get header table name of the slip
		    string tableName = TslipDef[0, 3];
		    //get title of the slip
		    string sFieldDesc = TslipDef[0, 0];
            // Builds the full list of fields for one slip (row id) so it can be edited. Every box
            // is included, whatever its value.
            TslipInfoCollection pcol = new TslipInfoCollection();
		    // Walks every box row of the layout. Row 0 is the header and is used only for the
		    // title and label.
		    for (int j = 1; j < TslipDef.GetLength(0); j++) {
			    // Any type code not in this list would be left off the edit form without notice. A
			    // new type code must be added here to be shown.
			    switch (TslipDef[j, 4]) {//type
				    // The ten codes below are every type code used in this class's layouts, so
				    // each box row of a displayed slip is listed, "B$", "PV" and "NM" rows
				    // included.
				    case "$":
				    case "b":
                    // Dates are listed for editing here, though the print pass leaves them out.
                    case "DD":
                    // Percent rows such as Perc and the T5013 share are editable here even though
                    // they do not print.
                    case "%":
                    case "d":
                    case "T":
                    // The RL-1 box O row is shown on the RL-1 form. Its sub-boxes are shown only
                    // when "RL1O" is requested separately.
                    case "B$":
                    // The province-of-employment row on T4 appears only in the edit list.
                    case "PV":
                    // The Cname country-id rows appear only in the edit list.
                    case "NM":
                    case "i":
					    // Every entry carries the caller's id as its row, not a loop index, so all
					    // boxes point to the same slip.
					    pcol.Add(new TslipInfo(TslipDef[j, 0], TslipDef[j, 1], TslipDef[j, 2], tableName, TslipDef[j, 3], TslipDef[j, 4], id));
					    break;
			    }
		    }
            // Unlike printing, the slip is always passed on, even when every box is empty. For
            // example, id = 2 on T5 gives "T5[3]".
            frmMgr.AddTslipInfoForDisplay(sFieldDesc, TslipDef[0, 1], TslipDef[0, 2] + "[" + (id + 1) + "]", pcol);
            sFieldDesc = string.Empty;
        }

	    /// <summary>
	    /// Maps a slip code to its layout for display. Of the relevé slips, only "RL1" and its box O
	    /// sub-slip "RL1O" are mapped. Any other name, including "RL2" or an unknown code, adds nothing.
	    /// </summary>
	    public static void AddTslipDisplayInfo(ZenleRexDynamicFormMgr frmMgr, TaxEngineManager engMgr, string name, int id) {
		    // The match is exact and case-sensitive, so "t4" or " T4" adds nothing. The codes are
		    // the same strings as column 2 of each header row.
		    switch (name) {
			    // T4 uses engine table "T4", the same string as its code.
			    case "T4": AddTslipDisplayInfo(frmMgr, engMgr, T4Def, id);  break;
			    // T4A uses engine table "UserT4A".
			    case "T4A": AddTslipDisplayInfo(frmMgr, engMgr, T4ADef, id);  break;
			    // T4E uses engine table "UserT4E". Its rate box is editable here.
			    case "T4E": AddTslipDisplayInfo(frmMgr, engMgr, T4EDef, id);  break;
			    // T4F uses engine table "UserT4F".
			    case "T4F": AddTslipDisplayInfo(frmMgr, engMgr, T4FDef, id);  break;
			    // T4RSP uses engine table "UserT4RSP".
			    case "T4RSP": AddTslipDisplayInfo(frmMgr, engMgr, T4RSPDef, id);break;
			    // T4RIF uses engine table "UserT4RIF".
			    case "T4RIF": AddTslipDisplayInfo(frmMgr, engMgr, T4RIFDef, id); break;
			    // T4PS uses engine table "UserT4PS".
			    case "T4PS": AddTslipDisplayInfo(frmMgr, engMgr, T4PSDef, id); break;
			    // T4A(OAS) is requested by the code "T4AOAS", without parentheses.
			    case "T4AOAS": AddTslipDisplayInfo(frmMgr, engMgr, T4AOASDef, id);break;
			    // T4A(P) is requested by the code "T4AP" and reads engine table "UserT4AP".
			    case "T4AP": AddTslipDisplayInfo(frmMgr, engMgr, T4APDef, id);break;
			    // The case string and the field name are both T4ARCA.
			    case "T4ARCA": AddTslipDisplayInfo(frmMgr, engMgr, T4ARCA, id);break;
			    // T5 uses engine table "T5". For example, id = 0 gives the label "T5[1]".
			    case "T5": AddTslipDisplayInfo(frmMgr, engMgr, T5Def, id); break;
			    // T5006 uses engine table "UserT5006".
			    case "T5006": AddTslipDisplayInfo(frmMgr, engMgr, T5006Def, id); break;
                // T5007 uses engine table "UserT5007".
                case "T5007": AddTslipDisplayInfo(frmMgr, engMgr, T5007Def, id); break;
                // T5008 uses engine table "T5008".
                case "T5008": AddTslipDisplayInfo(frmMgr, engMgr, T5008Def, id); break;
			    // T3 uses engine table "UserT3".
			    case "T3": AddTslipDisplayInfo(frmMgr, engMgr, T3Def, id); break;
			    // T5013 uses engine table "T5013". Its date defaults in column 5 are passed on
			    // only through the layout, not through TslipInfo.
			    case "T5013": AddTslipDisplayInfo(frmMgr, engMgr, T5013Def, id); break;
			    // T10 uses engine table "UserT10".
			    case "T10": AddTslipDisplayInfo(frmMgr, engMgr, T10Def, id);  break;
                // RC62 reads engine table "RC62".
                case "RC62": AddTslipDisplayInfo(frmMgr, engMgr, RC62Def, id); break;
                // T2202 reads engine table "T2202". Its month boxes carry the letters B and C as
                // box numbers.
                case "T2202": AddTslipDisplayInfo(frmMgr, engMgr, T2202Def, id); break;
                //TP Header
			    case "RL1": AddTslipDisplayInfo(frmMgr, engMgr, RL1Def, id);  break;
			    // Goes through the RL1ODEF property, which returns the same array as _RL1ODef, so
			    // display and print use one layout.
			    case "RL1O": AddTslipDisplayInfo(frmMgr, engMgr, RL1ODEF, id);  break;
		    }
	    }
        #endregion

        /// <summary>
        /// Every member used here is static, so an instance carries no state of its own.
        /// </summary>
        public TSlipDefinitions() {
        }

        /// <summary>
        /// Read access to the T4A box 28 sub-layout. It returns the shared array itself, so a
        /// caller that writes to it changes the layout for every user.
        /// </summary>
        public static string[,] T4A28DEF {
            // Row 0 of this layout names "UserT4A28" as its table and "T4A" as its label code, so
            // a caller that builds labels from it gets "T4A[n]".
            get { return t4A28pDef; }
        }

        /// <summary>
        /// Read access to the RL-1 box O sub-layout. It is the same shared array that the QC print
        /// list uses.
        /// </summary>
        public static string[,] RL1ODEF {
            // Row 0 names "RL1O" as both table and label code.
            get { return _RL1ODef; }
        }

        private static Dictionary<string, int> codeLookup;
        private static Dictionary<string, int> altCodeLookup;
    }

}
