/*
 * Supplies the federal forms of a tax program: a static table of form definitions, the version of
 * that table to show for the current product and province, and the choice of forms for a printout.
 * AllForms copies the master table once, leaving out three forms in the Netfile product. For
 * Quebec it also swaps in Quebec schedules and appends FS10, and it caches both results in static
 * fields. The print methods read line values through GetValue, GetString and the tax engine, then
 * either list form names or add condensed pages to a dynamic form manager. Adding or removing a
 * form is passed to the tax engine by name.
 */
using System;
using System.Data;
using System.Collections.Specialized;

using ZenleRex.TaxEngine;
using ZenleRex.Graphics;

namespace ZenleRex.Forms
{	
	/// <summary>
	/// Federal form collection built on ZenleRexForms. Every field here is static, so all instances
	/// share the tables and the two caches, and the class keeps no instance state of its own.
	/// </summary>
	public class StudioTaxFedForms : ZenleRexForms
	{
		/// <summary>
		/// Quebec form table built by AllForms on its first Quebec access and returned unchanged
		/// after that. It has one more slot than _fedCopyForms because FS10 is appended at its end.
		/// </summary>
		private static ZenleRexForm[] qcFedForms = null;
		/// <summary>
		/// Copy of fedForms built by AllForms on the first access that does not return fedForms
		/// itself. In the Netfile product it is three slots shorter because RC71, FT183 and T1013
		/// are left out. Slots 0 to 3 stay null, as in fedForms.
		/// </summary>
		private static ZenleRexForm[] _fedCopyForms = null;
		/// <summary>
		/// Page lists for forms that span several files. Each list is passed whole to a
		/// ZenleRexForm constructor together with a number: -1 for the single-instance forms, or an
		/// instance index where several entries share one list.
		/// </summary>
		private static string[] t657Form = new string[]{"Federal\\"+"T657p1.tfd", "Federal\\"+"T657p2.tfd", "Federal\\"+"T657p3.tfd"};
		private static string[] fs5 = new string[]{"Federal\\"+"5000-s5-p1.tfd", "Federal\\"+"5000-s5-p2.tfd", "Federal\\"+"5000-s5-p3.tfd"};
		private static string[] t778Form = new string[]{"Federal\\"+"T778P1.tfd", "Federal\\"+"T778P2.tfd", "Federal\\"+"T778P3.tfd"};
		private static string[] t2038Form = new string[]{"Federal\\"+"t2038_ind-p1.tfd", "Federal\\"+"t2038_ind-p2.tfd", "Federal\\"+"t2038_ind-p3.tfd"};
		private static string[] t691Form = new string[]{"Federal\\"+"T691P1.tfd", "Federal\\"+"T691P2.tfd", "Federal\\"+"T691P3.tfd", "Federal\\"+"T691P4.tfd", "Federal\\"+"T691P5.tfd"};
		private static string[] fws = new string[]{"Federal\\"+"5000-d1-p1.tfd", "Federal\\"+"5000-d1-p2.tfd", "Federal\\"+"5000-d1-p3.tfd"};
		private static string[] gstc = new string[]{"Federal\\"+"RC4210P1.tfd", "Federal\\"+"RC4210P2.tfd", "Federal\\"+"RC4210P3.tfd"};
		private static string[] t1206 = new string[]{"Federal\\"+"t1206p1.tfd", "Federal\\"+"t1206p2.tfd", "Federal\\"+"t1206p3.tfd"};
		private static string[] rc269 = new string[]{"Federal\\"+"RC269P1.tfd", "Federal\\"+"RC269P2.tfd"};
		/// <summary>
		/// Shared by the twelve FT776 entries, which differ only in the index 0 to 11 passed with
		/// it.
		/// </summary>
		private static string[] rental = new string[]{"Federal\\"+"T776P1.tfd", "Federal\\"+"T776P2.tfd"};
		/// <summary>
		/// Shared by the three FT777 entries, indexes 0 to 2.
		/// </summary>
		private static string[] t777 = new string[]{"Federal\\"+"T777P1.tfd", "Federal\\"+"T777P2.tfd"};
		/// <summary>
		/// Shared by the three FT1M entries, indexes 0 to 2. GetLocalPrintForms reads the T1M
		/// values with those same indexes.
		/// </summary>
		private static string[] t1m = new string[]{"Federal\\"+"T1MP1.tfd", "Federal\\"+"T1MP2.tfd"};
		private static string[] gst = new string[]{"Federal\\"+"GST370P1.tfd", "Federal\\"+"GST370P2.tfd", "Federal\\"+"GST370P3.tfd", "Federal\\"+"GST370P4.tfd"};
		/// <summary>
		/// Four pages for RC381. It is listed for printing only when the processor reports
		/// IsUsingRC381, and FS8 is then left out.
		/// </summary>
		private static string[] rc381 = new string[]{"Federal\\"+"RC381_p1.tfd", "Federal\\"+"RC381_p2.tfd", "Federal\\"+"RC381_p3.tfd", "Federal\\"+"RC381_p4.tfd"};
		/// <summary>
		/// Pages for T1DD. GetLocalPrintForms lists it from three strings on the form rather than
		/// from amounts.
		/// </summary>
		private static string[] t1dd = new string[]{"Federal\\"+"T1DD_p1.tfd", "Federal\\"+"T1DD_p2.tfd", "Federal\\"+"T1DD_p3.tfd"};

		/// <summary>
		/// Quebec versions of federal schedules, used by AllForms when the province is QC. FS1, FS2,
		/// FS8 and FS11 carry the same ids as their federal entries in fedForms (79, 81, 88 and 90),
		/// so swapping them in keeps those ids; FS10, which has none, takes 180, one past the last.
		/// AllForms reads this array by position: 0 is FS1, 1 is FS2, 2 is FS10, 3 is FS11 and 4 is
		/// FS8. Reordering it changes which form is substituted.
		/// </summary>
		private static ZenleRexForm []qcForms = new ZenleRexForm[]{
			new ZenleRexForm(79, "FS1", "Quebec\\"+"5005-s1-p1.tfd", "Quebec\\"+"5005-s1-p2.tfd", "Schedule1: Federal Tax", "Annexe1: Impôt fédéral", false),
				new ZenleRexForm(81, "FS2", "Quebec\\"+"5005-s2.tfd", "Schedule2: Federal Amounts Transferred From Your Spouse or Common-law Partner", "Annexe2: Montants fédéraux transférés de votre époux ou conjoint de fait", true),
				new ZenleRexForm(180, "FS10", "Quebec\\"+"5005-s10.tfd", "Schedule10: Employment Insurance (EI) and Provincial Parental Insurance Plan (PPIP) Premiums", "Annexe10: Cotisations à l'assurance-emploi (AE) et au Régime provincial d'assurance parentale (RPAP)", true),
				new ZenleRexForm(90, "FS11", "Quebec\\"+"5005-s11.tfd", "Schedule11: Federal Tuition and Education Amounts", "Annexe11: Frais de scolarité et montant relatif aux études fédéraux", true),
				new ZenleRexForm(88, "FS8", "Quebec\\"+"5005-s8.tfd", "Schedule8: CPP Contributions on Self-Employment and Other Earnings", "Annexe8: Cotisations au RPC pour le revenu d’un travail indépendant et pour d’autres revenus", true)};
		// the next lines are to be used to facilitate future addition of new federal forms
		private static int _fedFrmId=79;
		/// <summary>
		/// Master table of federal forms. Ids come from _fedFrmId++, evaluated in the order the
		/// entries are written, so FS1 gets 79, SUM 80, FS2 81, and each later entry one more, up
		/// to 179 for the last fishing form. Inserting or removing an entry shifts the id of every
		/// entry after it, and the ids fixed in qcForms assume this layout. _fedFrmId must stay
		/// declared above this field: static initializers run in textual order, so it would still
		/// be 0 here otherwise. Netfile keeps its fixed id of 300.
		/// </summary>
		private static ZenleRexForm []fedForms = new ZenleRexForm[]{
			// The entries 0 to 3 do not exist
			null,
			null,
			null,
			null,
			new ZenleRexForm(_fedFrmId++, "FS1", "Federal\\"+"5000-s1-p1.tfd", "Federal\\"+"5000-s1-p2.tfd", "Schedule1: Federal Tax", "Annexe1: Impôt fédéral", false),
			new ZenleRexForm(_fedFrmId++, "SUM", "Federal\\"+"summary-s.tfd", "Summary: Summary", "Résumé: Résumé", false),
			new ZenleRexForm(_fedFrmId++, "FS2", "Federal\\"+"5000-s2.tfd", "Schedule2: Federal Amounts Transferred From Your Spouse or Common-law Partner", "Annexe2: Montants fédéraux transférés de votre époux ou conjoint de fait", true),
			new ZenleRexForm(_fedFrmId++, "FS3", "Federal\\"+"5000-s3-p1.tfd", "Federal\\"+"5000-s3-p2.tfd", "Schedule3: Capital Gains (or Losses)", "Annexe3: Gains (ou pertes) en capital", true),
			new ZenleRexS3AttachForm(_fedFrmId++),
			new ZenleRexForm(_fedFrmId++, "FS4", "Federal\\"+"5000-s4.tfd", "Schedule4: Statement of Investment Income", "Annexe4: État des revenus de placements", true),
			new ZenleRexS5Form(_fedFrmId++, "FS5", -1, "Schedule5: Details of Dependant", "Annexe5: Renseignements sur les personnes à charge"),
			new ZenleRexForm(_fedFrmId++, "FS6", "Federal\\"+"5000-s6-p1.tfd", "Federal\\"+"5000-s6-p2.tfd", "Schedule6: Working Income Tax Benefit", "Annexe6: Prestation fiscale pour le revenu de travail", true),
			new ZenleRexForm(_fedFrmId++, "FS7", "Federal\\"+"5000-s7-p1.tfd", "Federal\\"+"5000-s7-p2.tfd", "Schedule7: RRSP and PRPP Unused Contributions, Transfers, and HBP or LLP Activities", "Annexe7: REER et RPAC - Cotisations inutilisées, transferts et opérations dans le cadre du RAP ou du REEP", true),
			new ZenleRexForm(_fedFrmId++, "FS8", "Federal\\"+"5000-s8.tfd", "Schedule8: CPP Contributions on Self-Employment and Other Earnings", "Annexe8: Cotisations au RPC pour le revenu d’un travail indépendant et pour d’autres revenus", true),
			new ZenleRexForm(_fedFrmId++, "FS9", "Federal\\"+"5000-s9.tfd", "Schedule9: Donations and Gifts", "Annexe9: Dons", true),
			new ZenleRexForm(_fedFrmId++, "FS11", "Federal\\"+"5000-s11.tfd", "Schedule11: Federal Tuition and Education Amounts", "Annexe11: Frais de scolarité et montant relatif aux études fédéraux", true),
			new ZenleRexForm(_fedFrmId++, "FS13", "Federal\\"+"5000-s13.tfd", "Schedule13: Employment Insurance Premiums on Self-Employment and Other Eligible Earnings", "Annexe13: Cotisations à l'assurance-emploi pour le revenu d'un travail indépendant et pour d'autres revenus admissibles", true),
			new ZenleRexForm(_fedFrmId++, "T1DD", -1, t1dd, "Direct deposit enrolment form", "Formulaire d'inscription au dépôt direct", true),
			new ZenleRexForm(_fedFrmId++, "FT1032", "Federal\\"+"t1032p1.tfd", "Federal\\"+"t1032p2.tfd", "T1032: Joint election to split pension income", "T1032: Choix conjoint visant le fractionnement du revenu de pension", true),
			new ZenleRexForm(_fedFrmId++, "FT1170", "Federal\\"+"T1170.tfd", "T1170: Capital gains on ifts of certain capital property", "T1170: Capital gains on gifts of certain capital property", true),
			new ZenleRexForm(_fedFrmId++, "FT1172", "Federal\\"+"T1172.tfd", "T1172: Additional tax on accumulated income payments from RESPs", "T1172: Impôt supplémentaire sur les paiements de revenu accumulé de REEE", true),
			new ZenleRexForm(_fedFrmId++, "FT1206", -1, t1206, "T1206: Tax on split income", "T1206: Impôt sur le revenu fractionné", true),			
			new ZenleRexForm(_fedFrmId++, "FT1212", "Federal\\"+"T1212.tfd", "T1212: Statement of deferred security options benefits", "T1212: État du report des avantages liés aux options d’achat de titres", true),
			new ZenleRexForm(_fedFrmId++, "T1223", "Federal\\"+"T1223P1.tfd", "Federal\\"+"T1223P2.tfd", "T1223: Clergy residence deduction", "T1223: Déduction pour la résidence d'un membre du clergé", true),
			new ZenleRexForm(_fedFrmId++, "FT1229", "Federal\\"+"T1229.tfd", "T1229: Statement of exploration and development expenses and depletion allowance", "T1229: État de frais d’exploration et d’aménagement et de déductions pour épuisement", true),
			new ZenleRexForm(_fedFrmId++, "FT2204", "Federal\\"+"T2204P1.tfd", "Federal\\"+"T2204P2.tfd", "T2204: CPP and EI employee overpayment", "T2204: Paiement en trop de cotisations de RPC et AE", true),
			new ZenleRexForm(_fedFrmId++, "FT2209", "Federal\\"+"T2209.tfd", "T2209: Federal foreign tax credits", "T2209: Crédits fédéraux pour impôt étranger", true),
			new ZenleRexForm(_fedFrmId++, "FT2017", "Federal\\"+"T2017p1.tfd", "Federal\\"+"T2017p2.tfd", "T2017: Summary of reserves on dispositions of capital property", "T2017: Sommaire des provisions concernant des dispositions d'immobilisations", true),
			new ZenleRexForm(_fedFrmId++, "FT2036", "Federal\\"+"T2036.tfd", "T2036: Provincial or territorial foreign tax credit", "T2036: Crédit provincial ou territorial pour impôt étranger", true),
			new ZenleRexForm(_fedFrmId++, "FT2038", -1, t2038Form, "T2038(IND): Investment tax credit (individuals)", "T2038(IND): Crédit d'impôt à l'investissement (particuliers)", true),
			new ZenleRexForm(_fedFrmId++, "FT2222", "Federal\\"+"t2222p1.tfd", "Federal\\"+"t2222p2.tfd", "T2222: Northern residents deductions", "T1222: Déductions pour les habitants de régions éloignées ", true),
			new ZenleRexForm(_fedFrmId++, "FT5004", "Federal\\"+"T5004.tfd", "T5004: Claim for tax shelter loss or deduction", "T5004: Demande des pertes et des déductions rattachées à un abri fiscal", true),
			new ZenleRexForm(_fedFrmId++, "FT626", "Federal\\"+"T626P1.tfd", "Federal\\"+"T626P2.tfd", "T626:Overseas employment tax credit", "T626:Crédit d'impôt pour emploi à l'étranger", true),
			new ZenleRexForm(_fedFrmId++, "FT657", -1, t657Form, "T657:Calculation of capital gains deduction", "T657:Calcul de la déduction pour gains en capital", true),
			new ZenleRexForm(_fedFrmId++, "FT691", -1, t691Form, "T691: Alternative minimum tax", "T691: Impôt minimum de remplacement", true),
			new ZenleRexForm(_fedFrmId++, "FT778", -1, t778Form, "T778: Child care expenses deduction", "T778: Déduction pour frais de garde d'enfants", true),
			new ZenleRexForm(_fedFrmId++, "FT929", "Federal\\"+"T929.tfd", "T929: Disability supports deduction", "T929: Déduction de soutien aux personnes handicapées", true),
			new ZenleRexForm(_fedFrmId++, "FT936", "Federal\\"+"T936p1.tfd", "Federal\\"+"T936p2.tfd", "T936: Calculation of cumulative net investment loss (CNIL)", "T936: Calcul de la perte nette cumulative sur placements (PNCP)", true),
			new ZenleRexForm(_fedFrmId++, "GST370", -1, gst, "GST370: Employee and partner gst/hst rebate application", "GST370: Demande de remboursement de la tps/tvh à l'intention des salariés et des associés", true),
			new ZenleRexForm(_fedFrmId++, "FT1M(1)", 0, t1m, "T1M(1):MOVING EXPENSES DEDUCTION", "T1M(1):DÉDUCTION POUR FRAIS DE DÉMÉNAGEMENT", true),
			new ZenleRexForm(_fedFrmId++, "FT1M(2)", 1, t1m, "T1M(2):MOVING EXPENSES DEDUCTION", "T1M(2):DÉDUCTION POUR FRAIS DE DÉMÉNAGEMENT", true),
			new ZenleRexForm(_fedFrmId++, "FT1M(3)", 2, t1m, "T1M(3):MOVING EXPENSES DEDUCTION", "T1M(3):DÉDUCTION POUR FRAIS DE DÉMÉNAGEMENT", true),
			new ZenleRexForm(_fedFrmId++, "FT1A", "Federal\\"+"T1AP1.tfd", "Federal\\"+"T1AP2.tfd", "T1A: Request for loss carryback", "T1A: Demande de report rétrospectif d'une perte", true),
			new ZenleRexForm(_fedFrmId++, "BusLoss", "Federal\\"+"L217Loss.tfd", "Loss: Allowable business investment loss", "Perte: Perte déductible au titre d'un placement d'entreprise", true),
			new ZenleRexForm(_fedFrmId++, "FWK", -1, fws, "Federal Worksheet", "Grilles de calcul fédérales", true),
			new ZenleRexForm(_fedFrmId++, "FTL2", "Federal\\"+"TL2p1.tfd", "Federal\\"+"TL2p2.tfd", "TL2: Claim for meals and lodging expenses", "TL2: Déduction de frais de repas et d’hébergement", true),
			new ZenleRexForm(_fedFrmId++, "T1ADJ", "Federal\\"+"T1ADJ.tfd", "T1-ADJ:T1 Adjustment Request", "T1-ADJ:Demande de Redressement d'une T1", true),
			new ZenleRexForm(_fedFrmId++, "FT183", "Federal\\"+"T183P1.tfd", "Federal\\"+"T183P2.tfd", "T183:Information return for electronic filing of an individual's income tax and benefit return", "T183:Déclaration de renseignements pour la transmission électronique d'une déclaration de revenus et de prestations d'un particulier", true),
			new ZenleRexForm(_fedFrmId++, "T1013", "Federal\\"+"T1013P1.tfd", "Federal\\"+"T1013P2.tfd", "T1013:Authorizing or Cancelling a Representative", "T1013:Demander ou annuler l'autorisation d'un représentant", true),
			new ZenleRexForm(_fedFrmId++, "RC71", "Federal\\"+"RC71P1.tfd", "Federal\\"+"RC71P2.tfd", "RC71:Statement of discounting transaction", "RC71:Déclaration relative à l'opération d'escompte", true),
			new ZenleRexForm(_fedFrmId++, "RC267", "Federal\\"+"RC267.tfd", "RC267: Contributions to a United States Employer-Sponsored Retirement Plan", "RC267: Cotisations à un régime de retraite des États-Unis offert par un employeur", true),
			new ZenleRexForm(_fedFrmId++, "RC268", "Federal\\"+"RC268.tfd", "RC268: Contributions to a United States Retirement Plan by a Commuter from Canada", "RC268: Cotisations à un régime de retraite des États-Unis par un frontalier du Canada", true),
			new ZenleRexForm(_fedFrmId++, "RC269", -1, rc269, "RC269: Contributions to a Foreign Employer-Sponsored Pension Plan or to a Social Security Arrangement (other than a United States Arrangement)", "RC269: Cotisations à un régime de pension étranger offert par un employeur ou à un arrangement de sécurité sociale (autre qu'un arrangement des États- Unis)", true),
			new ZenleRexForm(_fedFrmId++, "RC310", "Federal\\"+"RC310.tfd", "RC310: Election for Special Relief for Tax Deferral Election on Employee Security Options", "RC310: Choix pour allègement spécial concernant le choix en vue ...", true),
			new ZenleRexForm(_fedFrmId++, "RC359", "Federal\\"+"RC359.tfd", "RC359: Tax on Excess Employees Profit-SharingPlan Amounts", "RC359: Impôt sur les excédents aux régimes de participation des employés aux bénéfices", true),
			new ZenleRexForm(_fedFrmId++, "RC381", -1, rc381, "RC381: Inter-provincial calculation for CPP and QPP contributions and overpayments for 2013", "RC381: Calcul interprovincial pour les cotisations et les paiements en trop au RPC et au RRQ pour 2013", true),
			new ZenleRexForm(_fedFrmId++, "RC383", "Federal\\"+"RC383.tfd", "RC383: Tax-exempt Earned Income Information for a Pooled Registered Pension Plan", "RC383: Renseignements sur le revenu exonéré d'impôt gagné pour un régime de pension agréé collectif", true),
			new ZenleRexForm(_fedFrmId++, "GSTC", -1, gstc, "GST/HST: Goods and Services Tax/Harmonized Sales Credit", "TPS/TVH: crédit pour la taxe sur les produits et services/taxe de vente harmonisée", true),
//T2124P1, business
			new StudioTaxBusinessForm(_fedFrmId++, "FT2124(1)", 0, "T2125(1):Business activities", "T2125(1):Activités d’une entreprise"),
			new StudioTaxBusinessForm(_fedFrmId++, "FT2124(2)", 1, "T2125(2):Business activities", "T2125(2):Activités d’une entreprise"),
			new StudioTaxBusinessForm(_fedFrmId++, "FT2124(3)", 2, "T2125(3):Business activities", "T2125(3):Activités d’une entreprise"),
			new StudioTaxBusinessForm(_fedFrmId++, "FT2124(4)", 3, "T2125(4):Business activities", "T2125(4):Activités d’une entreprise"),
			new StudioTaxBusinessForm(_fedFrmId++, "FT2124(5)", 4, "T2125(5):Business activities", "T2125(5):Activités d’une entreprise"),
			new StudioTaxBusinessForm(_fedFrmId++, "FT2124(6)", 5, "T2125(6):Business activities", "T2125(6):Activités d’une entreprise"),
			new StudioTaxBusinessForm(_fedFrmId++, "FT2124C(1)", 6, "Commission(1): Self-Employed Commission Business activities", "Commission(1): Activités de Commissions d'un travail indépendant"),
			new StudioTaxBusinessForm(_fedFrmId++, "FT2124C(2)", 7, "Commission(2): Self-Employed Commission Business activities", "Commission(2): Activités de Commissions d'un travail indépendant"),
			new StudioTaxBusinessForm(_fedFrmId++, "FT2124C(3)", 8, "Commission(3): Self-Employed Commission Business activities", "Commission(3): Activités de Commissions d'un travail indépendant"),
			new StudioTaxBusinessForm(_fedFrmId++, "FT2124C(4)", 9, "Commission(4): Self-Employed Commission Business activities", "Commission(4): Activités de Commissions d'un travail indépendant"),
			new StudioTaxBusinessForm(_fedFrmId++, "FT2124C(5)", 10, "Commission(5): Self-Employed Commission Business activities", "Commission(5): Activités de Commissions d'un travail indépendant"),
			new StudioTaxBusinessForm(_fedFrmId++, "FT2124C(6)", 11, "Commission(6): Self-Employed Commission Business activities", "Commission(6): Activités de Commissions d'un travail indépendant"),
			
//			T2032P1,professional
			new StudioTaxBusinessForm(_fedFrmId++, "FT2032(1)", 12, "T2125(1): Statement of professional activities", "T2125(1): État des résultats des activités d’une profession libérale"),
			new StudioTaxBusinessForm(_fedFrmId++, "FT2032(2)", 13, "T2125(2): Statement of professional activities", "T2125(2): État des résultats des activités d’une profession libérale"),
			new StudioTaxBusinessForm(_fedFrmId++, "FT2032(3)", 14, "T2125(3): Statement of professional activities", "T2125(3): État des résultats des activités d’une profession libérale"),
			new StudioTaxBusinessForm(_fedFrmId++, "FT2032(4)", 15, "T2125(4): Statement of professional activities", "T2125(4): État des résultats des activités d’une profession libérale"),
			new StudioTaxBusinessForm(_fedFrmId++, "FT2032(5)", 16, "T2125(5): Statement of professional activities", "T2125(5): État des résultats des activités d’une profession libérale"),
			new StudioTaxBusinessForm(_fedFrmId++, "FT2032(6)", 17, "T2125(6): Statement of professional activities", "T2125(6): État des résultats des activités d’une profession libérale"),
//			T776P1,rental
			new ZenleRexForm(_fedFrmId++, "FT776(1)", 0, rental, "T776(1):Real Estate Rentals", "T776(1):Loyers De Biens Immeubles", true),
			new ZenleRexForm(_fedFrmId++, "FT776(2)", 1, rental, "T776(2):Real Estate Rentals", "T776(2):Loyers De Biens Immeubles", true),
			new ZenleRexForm(_fedFrmId++, "FT776(3)", 2, rental, "T776(3):Real Estate Rentals", "T776(3):Loyers De Biens Immeubles", true),
			new ZenleRexForm(_fedFrmId++, "FT776(4)", 3, rental, "T776(4):Real Estate Rentals", "T776(4):Loyers De Biens Immeubles", true),
			new ZenleRexForm(_fedFrmId++, "FT776(5)", 4, rental, "T776(5):Real Estate Rentals", "T776(5):Loyers De Biens Immeubles", true),
			new ZenleRexForm(_fedFrmId++, "FT776(6)", 5, rental, "T776(6):Real Estate Rentals", "T776(6):Loyers De Biens Immeubles", true),
			new ZenleRexForm(_fedFrmId++, "FT776(7)", 6, rental, "T776(7):Real Estate Rentals", "T776(7):Loyers De Biens Immeubles", true),
			new ZenleRexForm(_fedFrmId++, "FT776(8)", 7, rental, "T776(8):Real Estate Rentals", "T776(8):Loyers De Biens Immeubles", true),
			new ZenleRexForm(_fedFrmId++, "FT776(9)", 8, rental, "T776(9):Real Estate Rentals", "T776(9):Loyers De Biens Immeubles", true),
			new ZenleRexForm(_fedFrmId++, "FT776(10)", 9, rental, "T776(10):Real Estate Rentals", "T776(10):Loyers De Biens Immeubles", true),
			new ZenleRexForm(_fedFrmId++, "FT776(11)", 10, rental, "T776(11):Real Estate Rentals", "T776(11):Loyers De Biens Immeubles", true),
			new ZenleRexForm(_fedFrmId++, "FT776(12)", 11, rental, "T776(12):Real Estate Rentals", "T776(12):Loyers De Biens Immeubles", true),
// employee, t777, t777p1		
			new ZenleRexForm(_fedFrmId++, "FT777(1)", 0, t777, "T777(1):Statement of employment expenses", "T777(1):État des dépenses d’emploi", true),
			new ZenleRexForm(_fedFrmId++, "FT777(2)", 1, t777, "T777(2):Statement of employment expenses", "T777(2):État des dépenses d’emploi", true),
			new ZenleRexForm(_fedFrmId++, "FT777(3)", 2, t777, "T777(3):Statement of employment expenses", "T777(3):État des dépenses d’emploi", true),
			new ZenleRexCAISForm(_fedFrmId++),
			new ZenleRexForm(_fedFrmId++, "FT1175", "Federal\\"+"t1175p1.tfd", "Federal\\"+"t1175p2.tfd", "T1175:FARMING — Calculation of Capital Cost Allowance (CCA) and Business-use-of-home Expenses", "T1175:AGRICULTURE — Calcul de la déduction pour amortissement (DPA) et des frais d'utilisation de la résidence aux fins de l'entreprise", true),
			//T2042P1, T2042P2, farming
			new ZenleRexFarmingForm(_fedFrmId++, "FT2042(1)", 0, "T2042(1):Farming activities", "T2042(1):Entreprise agricole"),
			new ZenleRexFarmingForm(_fedFrmId++, "FT2042(2)", 1, "T2042(2):Farming activities", "T2042(2):Entreprise agricole"),
			new ZenleRexFarmingForm(_fedFrmId++, "FT2042(3)", 2, "T2042(3):Farming activities", "T2042(3):Entreprise agricole"),
			new ZenleRexFarmingForm(_fedFrmId++, "FT2042(4)", 3, "T2042(4):Farming activities", "T2042(4):Entreprise agricole"),
			new ZenleRexFarmingForm(_fedFrmId++, "FT2042(5)", 4, "T2042(5):Farming activities", "T2042(5):Entreprise agricole"),
			new ZenleRexFarmingForm(_fedFrmId++, "FT2042(6)", 5, "T2042(6):Farming activities", "T2042(6):Entreprise agricole"),
			// fishing, t2121p1
			new ZenleRexFishingForm(_fedFrmId++, "FT2121(1)", 18, "T2121(1): Statement of fishing activities", "T2121(1): État des résultats des activités d’une entreprise de pêche"),
			new ZenleRexFishingForm(_fedFrmId++, "FT2121(2)", 19, "T2121(2): Statement of fishing activities", "T2121(2): État des résultats des activités d’une entreprise de pêche"),
			new ZenleRexFishingForm(_fedFrmId++, "FT2121(3)", 20, "T2121(3): Statement of fishing activities", "T2121(3): État des résultats des activités d’une entreprise de pêche"),
			new ZenleRexFishingForm(_fedFrmId++, "FT2121(4)", 21, "T2121(4): Statement of fishing activities", "T2121(4): État des résultats des activités d’une entreprise de pêche"),
			new ZenleRexFishingForm(_fedFrmId++, "FT2121(5)", 22, "T2121(5): Statement of fishing activities", "T2121(5): État des résultats des activités d’une entreprise de pêche"),
			new ZenleRexFishingForm(_fedFrmId++, "FT2121(6)", 23, "T2121(6): Statement of fishing activities", "T2121(6): État des résultats des activités d’une entreprise de pêche"),
			new ZenleRexForm(300, "Netfile", "Federal\\"+"Netfile.tfd", "NetFile: Additional Information", "NetFile: Informations additionnelles", false)
		};
		
		/// <summary>
		/// Passes every argument to the base class; this class adds no setup of its own.
		/// </summary>
		public StudioTaxFedForms(TaxEngineManager taxEngine, TabPageColInterface tabG, int deviceWidth, int deviceHeight) : base(taxEngine, tabG, deviceWidth, deviceHeight)
		{
		}

		/// <summary>
		/// Passes the name of an added form to taxEngine.AddFedForm; nothing here touches the
		/// pages.
		/// </summary>
		public override void FormAdded(string name)
		{
			taxEngine.AddFedForm(name);
		}

		/// <summary>
		/// Mirror of FormAdded: passes the name to taxEngine.RemoveFedForm and leaves the pages to
		/// the caller.
		/// </summary>
		public override void FormRemoved(string name)
		{
			taxEngine.RemoveFedForm(name);
		}

		/// <summary>
		/// Lets the base class add its pages first, then adds one form for each name the tax engine
		/// holds in its federal list, in the engine's order. Finally it selects the first page.
		/// With an empty engine list only the base pages remain.
		/// </summary>
		public override void AddForms()
		{
			base.AddForms();

			StringCollection fedForms = taxEngine.GetFedForms();

			foreach(string name in fedForms)
				AddForm(name);

			// Runs only when at least one page exists, so an empty page collection is never
			// indexed.
			if (pageCol.Count > 0)
				pageCol.Get(0).Selected = true;
		}

		/// <summary>
		/// Returns the form table for the current product and province. Only a non-Windows product
		/// with a province other than QC gets fedForms itself. Every other case goes through the
		/// static caches, which are filled once and then returned as they are, so later changes to
		/// the product flags or the province do not rebuild them.
		/// </summary>
		public override ZenleRexForm[] AllForms
		{
			get
			{
				// Example: a non-Windows product with province ON returns fedForms, the Windows
				// product with ON returns _fedCopyForms, and any product with QC returns
				// qcFedForms.
				if(TaxApplication.ProductVersion != ProductVersionType.Windows && taxEngine.ProvSymbol.Equals("QC") == false)
					return fedForms;
				else
				{
					// Built on the first access that reaches this branch; later calls reuse it.
					if(_fedCopyForms == null)
					{
						// Netfile leaves out exactly three forms, RC71, FT183 and T1013, each
						// listed once in fedForms, so three fewer slots are enough and every slot
						// gets filled. With the current table that is 103 slots instead of 106.
						if(TaxApplication.IsProductVersionNetfile == true)
							_fedCopyForms = new ZenleRexForm[fedForms.GetLength(0) - 3];
						else
							_fedCopyForms = new ZenleRexForm[fedForms.GetLength(0)];
						// j is the next free slot in the copy. It falls behind i by the number of
						// forms skipped so far.
						int j = 0;
						for(int i = 0; i < fedForms.GetLength(0); i++)
						{
							// The nested ifs have no braces, so only the continue depends on them.
							// The null entries at 0 to 3 fail the first test and still reach the
							// assignment below, which keeps the copy's first four slots null like
							// the master table's.
							if(fedForms[i] != null)
								if(TaxApplication.IsProductVersionNetfile == true)
									if(fedForms[i].name.Equals("RC71") || fedForms[i].name.Equals("FT183") || fedForms[i].name.Equals("T1013"))
										continue; // skip this form
							_fedCopyForms[j++] = fedForms[i];
						}
					}
					// QC
					if(taxEngine.ProvSymbol.Equals("QC"))
					{
						// After the first Quebec build the same array is returned on every call.
						if(qcFedForms != null)
							return qcFedForms;
						else
						{
							// One slot more than the copy, for FS10 at the end. Example: without
							// Netfile the copy has 106 slots, so this array has 107 and FS10 lands
							// at index 106.
							qcFedForms = new ZenleRexForm[_fedCopyForms.GetLength(0) + 1];
							// The four leading slots stay null as in fedForms. The loop starts at
							// 4 because the switch reads .name, which those null slots do not
							// have.
							qcFedForms[0] = qcFedForms[1] = qcFedForms[2] = qcFedForms[3] = null;
							// i is declared outside the loop so that, once the loop ends, it
							// equals the copy's length, which is the one slot left for FS10.
							int i = 4;
							for(; i < _fedCopyForms.GetLength(0); i++)
							{
								// Forms are matched by name, not by position, so a federal
								// schedule is replaced wherever it sits in the copy. Each Quebec
								// entry carries the same id as the federal form it replaces, and
								// all other forms are placed unchanged at the same index.
								switch(_fedCopyForms[i].name)
								{
									case "FS1":
										qcFedForms[i] = qcForms[0];
										break;
									case "FS2":
										qcFedForms[i] = qcForms[1];
										break;
									case "FS11":
										qcFedForms[i] = qcForms[3];
										break;
									case "FS8":
										qcFedForms[i] = qcForms[4];
										break;
									default:
										qcFedForms[i] = _fedCopyForms[i];
										break;
								}
							}
							// FS10 has no federal counterpart to replace, so it is placed after
							// the loop rather than through the switch.
							qcFedForms[i] = qcForms[2]; // add one more form, FS10
							return qcFedForms;
						}
					}
					// ROC
					else
						return _fedCopyForms;
				}
			}
		}
		
		/// <summary>
		/// Returns a new, empty collection on every call, so this property never names a form to
		/// print and callers may change the result freely.
		/// </summary>
		public override StringCollection PrintForms
		{
			get 
			{
				// A fresh instance each time; nothing is cached between calls.
				StringCollection col = new StringCollection();
				return col;
			}
		}
		
		/// <summary>
		/// True when Nzero holds for any of the listed UserSchedule3 lines or for Line131 or
		/// Line132 of UserCapitalGain. The || chain stops at the first match, so once one line
		/// qualifies the later GetValue calls are skipped. Both print paths use it, so they agree
		/// on Schedule 3.
		/// </summary>
		private bool PrintS3
		{
			get
			{
				return 
					Nzero(GetValue("UserSchedule3", "Line199")) ||
					Nzero(GetValue("UserSchedule3", "Line161")) ||
					Nzero(GetValue("UserSchedule3", "Line173")) ||
					Nzero(GetValue("UserSchedule3", "Line174")) ||
					Nzero(GetValue("UserSchedule3", "Line176")) ||
					Nzero(GetValue("UserSchedule3", "Line178")) ||
					Nzero(GetValue("UserSchedule3", "Line106")) ||
					Nzero(GetValue("UserSchedule3", "Line107")) ||
					Nzero(GetValue("UserSchedule3", "Line109")) ||
					Nzero(GetValue("UserSchedule3", "Line110")) ||
					Nzero(GetValue("UserSchedule3", "Line123")) ||
					Nzero(GetValue("UserSchedule3", "Line124")) ||
					Nzero(GetValue("UserCapitalGain", "Line131")) ||
					Nzero(GetValue("UserCapitalGain", "Line132")) ||
					Nzero(GetValue("UserSchedule3", "Line136")) ||
					Nzero(GetValue("UserSchedule3", "Line138")) ||
					Nzero(GetValue("UserSchedule3", "Line151")) ||
					Nzero(GetValue("UserSchedule3", "Line153")) ||
					Nzero(GetValue("UserSchedule3", "Line154")) ||
					Nzero(GetValue("UserSchedule3", "Line155")) ||
					Nzero(GetValue("UserSchedule3", "Line158")) ||
					Nzero(GetValue("UserSchedule3", "Line159"));
			}
		}

		/// <summary>
		/// Builds the list of federal form names to print from the current tax values. Tests
		/// guarded by incCondensed are skipped when it is false, leaving only the tests that stand
		/// alone, such as FS4, FS5, FT1032, T1223, FT2204, GST370, T1DD and the per-instance loops
		/// at the end. Names are added in the order of the tests, not the order of fedForms, and
		/// each test adds at most one distinct name, so the result holds no duplicates.
		/// </summary>
		private StringCollection GetLocalPrintForms(TaxProcessor processor, bool incCondensed)
		{
			StringCollection col = new StringCollection();

			// FS1 is always listed when incCondensed is true, whatever the values.
			if(incCondensed)
				col.Add("FS1");
			// FS2 depends on a single line of UserSchedule2.
			if(incCondensed && Nzero(GetValue("UserSchedule2",  "Line9")))
				col.Add("FS2");
			// FS3Attach is tested only inside this block, so it is never listed without FS3.
			if(incCondensed && PrintS3)
			{
				col.Add("FS3");   
				if(Nzero(GetValue("UserCapitalGain", "Line131_9")) || Nzero(GetValue("UserCapitalGain", "Line132_9")))
					col.Add("FS3Attach");
			}
			// FS6 is read from the FS6 form's own lines L28 and L42.
			if(incCondensed)
			{
				if(Nzero(GetValue("FS6",  "L28")) || Nzero(GetValue("FS6",  "L42")))
					col.Add("FS6");
			}
			// FS4 is tested whatever incCondensed is, and it compares the values with != 0 rather
			// than through Nzero.
			if(
				(GetValue("UserSchedule4", "Line120") != 0) ||
				(GetValue("UserSchedule4", "Line121") != 0) ||
				(GetValue("UserSchedule4", "Line122") != 0) ||
				(GetValue("UserSchedule4", "Line221") != 0))
				col.Add("FS4");
			// FS5 also stands alone. It qualifies from a federal tax line as well as from three
			// FS5 totals.
			if(
				Nzero(GetValue("UserFederalTax", "Line303")) ||
				Nzero(GetValue("FS5", "L305CL")) || 
				Nzero(GetValue("FS5", "L306T")) || 
				Nzero(GetValue("FS5", "L315T")))
				col.Add("FS5");
			if(incCondensed)
			{
				if(
					Nzero(GetValue("UserSchedule7", "Line5")) ||
					Nzero(GetValue("UserSchedule7", "Line8")) ||
					Nzero(GetValue("UserSchedule7", "Line13")) ||
					Nzero(GetValue("UserSchedule7", "Line14")) ||
					Nzero(GetValue("UserSchedule7", "Line15")) ||
					Nzero(GetValue("UserSchedule7", "Line17")))
					col.Add("FS7");
			}
			// FS8 and RC381 are alternatives. This block needs IsUsingRC381 to be false and the
			// RC381 block below needs it true, so at most one of the two is listed.
			if(incCondensed && processor.IsUsingRC381 == false)
			{
				// Besides the FS8 lines, L1 counts only for Quebec, and a Netfile L5030 answer of
				// exactly "Yes" lists FS8 by itself.
				if(
					(taxEngine.GetInt("FS8", "L372") != 0) ||
					Nzero(GetValue("FS8", "L10")) ||
					Nzero(GetValue("FS8",  "L11")) ||
					Nzero(GetValue("FS8",  "L2")) ||
					(taxEngine.ProvSymbol.Equals("QC") && Nzero(GetValue("FS8", "L1"))) ||
					// print for netfile forms
					(GetString("Netfile", "L5030").Equals("Yes")))
					col.Add("FS8");
			}
			if(incCondensed)
			{
				if(
					Nzero(GetValue("UserSchedule9",  "Line9")) ||
					Nzero(GetValue("UserSchedule9",  "Line3")) ||
					Nzero(GetValue("UserSchedule9",  "Line4")) ||
					Nzero(GetValue("UserSchedule9",  "Line1")) ||
					Nzero(GetValue("UserSchedule9",  "Line342")))
					col.Add("FS9");
			}
			// FS10 exists only in the Quebec table, so it is considered only when the province is
			// QC.
			if(taxEngine.ProvSymbol.Equals("QC"))
			{
				if(incCondensed)
				{
					if(
						Nzero(GetValue("UserSchedule11",  "Line17")) ||
						Nzero(GetValue("FS10",  "L1")) ||
						Nzero(GetValue("FS10",  "L3")) ||
						Nzero(GetValue("FS10",  "L6")) ||
						Nzero(GetValue("FS10",  "L11")) ||
						Nzero(GetValue("FS10",  "L12")) ||
						Nzero(GetValue("FS10",  "L17")) ||
						Nzero(GetValue("FS10",  "L18")) ||
						Nzero(GetValue("FS10",  "L21"))
						)
						col.Add("FS10");
				}
			}
			// FS11 is tested for every province; in Quebec the entry of that name in AllForms is
			// the Quebec version.
			if(incCondensed)
			{
				if(
					Nzero(GetValue("UserSchedule11",  "Line17")) ||
					Nzero(GetValue("UserSchedule11",  "Line24")) ||
					Nzero(GetValue("UserSchedule11",  "Line5")) ||
					Nzero(GetValue("UserSchedule11",  "Line8")) ||
					Nzero(GetValue("UserSchedule11",  "Line10")) ||
					Nzero(GetValue("UserSchedule11",  "Line24")) ||
					Nzero(GetValue("UserSchedule11",  "Line25")))
					col.Add("FS11");
			}
			// FS13 depends on a UserFederalTax line rather than on a line of the FS13 form.
			if(incCondensed && Nzero(GetValue("UserFederalTax", "Line317")))
				col.Add("FS13");
			// FT1A qualifies from any of the seven listed T1A lines.
			if(incCondensed)
			{
				if(
					Nzero(GetValue("T1A",  "LF")) ||
					Nzero(GetValue("T1A",  "LG")) ||
					Nzero(GetValue("T1A",  "LH")) ||
					Nzero(GetValue("T1A",  "LO")) ||
					Nzero(GetValue("T1A",  "LIV1")) ||
					Nzero(GetValue("T1A",  "LIV2")) ||
					Nzero(GetValue("T1A",  "LV2")))
					col.Add("FT1A");
			}
			// Each T1M instance is read by index 0 to 2 straight through the engine, and instance
			// k is listed as FT1M(k+1).
			if(incCondensed && Nzero(taxEngine.GetValue("T1M", "Line16", 0)))
				col.Add("FT1M(1)");
			if(incCondensed && Nzero(taxEngine.GetValue("T1M", "Line16", 1)))
				col.Add("FT1M(2)");
			if(incCondensed && Nzero(taxEngine.GetValue("T1M", "Line16", 2)))
				col.Add("FT1M(3)");
			// Any one of these T691 lines lists FT691. The condensed build adds a further test on
			// four of them.
			if(incCondensed &&
				(
				Nzero(GetValue("T691",  "L95")) ||
				Nzero(GetValue("T691",  "L4")) ||
				Nzero(GetValue("T691",  "L7")) ||
				Nzero(GetValue("T691",  "L11")) ||
				Nzero(GetValue("T691",  "L16")) ||
				Nzero(GetValue("T691",  "L19")) ||
				Nzero(GetValue("T691",  "L21")) ||
				Nzero(GetValue("T691",  "L22")) ||
				Nzero(GetValue("T691",  "L29")) ||
				Nzero(GetValue("T691",  "L30")) ||
				Nzero(GetValue("T691",  "L40")) ||
				Nzero(GetValue("T691",  "L107"))))
				col.Add("FT691");
			if(incCondensed &&
				(
				Nzero(GetValue("UserT778",  "LineB9")) ||
				Nzero(GetValue("UserT778",  "LineC14")) ||
				Nzero(GetValue("UserT778",  "LineD25")) ||
				Nzero(GetValue("UserT778",  "line6795")) ||
				Nzero(GetValue("UserT778",  "Line6796")) ||
				Nzero(GetValue("UserT778",  "Line6798")) ||
				Nzero(GetValue("UserT778",  "Line6801"))))
				col.Add("FT778");
			if(incCondensed && 
				(
				Nzero(GetValue("T936",  "Line6")) ||
				Nzero(GetValue("T936",  "Line11")) ||
				Nzero(GetValue("T936",  "Line12")) ||
				Nzero(GetValue("T936",  "LA11")) ||
				Nzero(GetValue("T936",  "LA12"))))
				col.Add("FT936");
			// FT1032 is listed only when LSplit is exactly "Y", regardless of incCondensed.
			if(GetString("T1032", "LSplit").Equals("Y"))
				col.Add("FT1032");
			if(incCondensed && 
				(
				Nzero(GetValue("T1170",  "Line1")) ||
				Nzero(GetValue("T1170",  "Line2")) ||
				Nzero(GetValue("T1170",  "L6822")) ||
				Nzero(GetValue("T1170",  "L6823")) ||
				Nzero(GetValue("T1170",  "L6824")) ||
				Nzero(GetValue("T1170",  "L6825"))))
				col.Add("FT1170");
			if(incCondensed && 
				(
				Nzero(GetValue("T1206",  "Line5")) ||
				Nzero(GetValue("T1206",  "L6834")) ||
				Nzero(GetValue("T1206",  "Line21")) ||
				Nzero(GetValue("T1206",  "Line33"))))
				col.Add("FT1206");
			if(incCondensed && 
				(
				Nzero(GetValue("T1212",  "Line5")) ||
				Nzero(GetValue("T1212",  "Line2")) ||
				Nzero(GetValue("T1212",  "Line4"))))
				col.Add("FT1212");
			// T1223 stands alone and depends on one line.
			if(Nzero(GetValue("T1223",  "Line11")))
				col.Add("T1223");
			// PrintT2017 holds the T2017 line test shared with BuildCondensedPrintForms.
			if(incCondensed && PrintT2017)
				col.Add("FT2017");
			// FT2204 is tested whatever incCondensed is, from the CPP and EI lines of UserT2204.
			if(
				Nzero(GetValue("UserT2204",  "Cpp6")) ||
				Nzero(GetValue("UserT2204",  "Cpp14")) ||
				Nzero(GetValue("UserT2204",  "Ei12")) ||
				Nzero(GetValue("UserT2204",  "Ei8")))
				col.Add("FT2204");
			if(incCondensed && 
				(
				Nzero(GetValue("T2209",  "Line3")) ||
				Nzero(GetValue("T2209",  "Line10"))))
				col.Add("FT2209");
			if(incCondensed && 
				(
				Nzero(GetValue("T2222",  "Line21")) ||
				Nzero(GetValue("T2222",  "Line7")) ||
				Nzero(GetValue("T2222",  "Line8")) ||
				Nzero(GetValue("T2222",  "Line12")) ||
				Nzero(GetValue("T2222",  "Line13")) ||
				Nzero(GetValue("T2222",  "Line18")) ||
				Nzero(GetValue("T2222",  "Line19"))))
				col.Add("FT2222");
			if(incCondensed && Nzero(GetValue("T5004", "L6765")))
				col.Add("FT5004");
			if(incCondensed && 
				(
				Nzero(GetValue("RC267",  "L5124_1")) ||
				Nzero(GetValue("RC267",  "L5124_2")) ||
				Nzero(GetValue("RC267",  "L5122"))))
				col.Add("RC267");
			if(incCondensed && 
				(
				Nzero(GetValue("RC268",  "L5125")) ||
				Nzero(GetValue("RC268",  "L5123_7"))))
				col.Add("RC268");
			if(incCondensed && 
				(
				Nzero(GetValue("RC269",  "L5118")) ||
				Nzero(GetValue("RC269",  "L5119")) ||
				Nzero(GetValue("RC269",  "L5120")) ||
				Nzero(GetValue("RC269",  "L5121")) ||
				Nzero(GetValue("RC269",  "L5122")) ||
				Nzero(GetValue("RC269",  "L5123"))))
				col.Add("RC269");
			// RC310 stands alone and compares with != 0; RC359 below is guarded by incCondensed
			// but uses the same kind of comparison.
			if(
				(GetValue("RC310",  "L6517") != 0) ||
				(GetValue("RC310",  "L6518") != 0) ||
				(GetValue("RC310",  "L6519") != 0))
				col.Add("RC310");	
			if(incCondensed && (GetValue("RC359",  "L6821") != 0))
				col.Add("RC359");
			// RC381 is considered only when the processor reports IsUsingRC381, the opposite of
			// the FS8 block above.
			if(incCondensed && processor.IsUsingRC381 == true)
			{
				if(
					Nzero(GetValue("NETFILE", "L5549")) ||
					Nzero(GetValue("NETFILE", "L5548")) ||
					Nzero(GetValue("UserNetIncome", "Line222")) ||
					Nzero(GetValue("UserTaxResult", "Line448")))
					col.Add("RC381");
			}
			// RC383 stands alone here, yet the condensed build adds it as well.
			if(
				Nzero(GetValue("RC383",  "L5875")) ||
				Nzero(GetValue("RC383",  "L5881")))
				col.Add("RC383");
			if(GetValue("GST370",  "Line15") != 0)
				col.Add("GST370");
			if(GetValue("T1172",  "Line1") != 0 || 
				GetValue("T1172",  "Line11") != 0 ||
				GetValue("T1172",  "Line16") != 0)
				col.Add("FT1172");
			if(GetValue("T1229",  "L35") != 0 || 
				GetValue("T1229",  "L43") != 0 ||
				GetValue("T1229",  "L51") != 0)
				col.Add("FT1229");
			// FT2036 is listed from the T2209 line LP5, not from any T2036 value.
			if(GetValue("T2209",  "LP5") != 0)
				col.Add("FT2036");
			if(GetValue("T929",  "Line11") != 0)
				col.Add("FT929");
			if(GetValue("T2038",  "Col6") != 0 ||
				GetValue("T2038",  "LA") != 0 ||
				GetValue("T2038",  "LB") != 0 ||
				GetValue("T2038",  "L_iii") != 0 ||
				GetValue("T2038",  "Col6") != 0 ||
				GetValue("T2038",  "Col9") != 0)
				col.Add("FT2038");
			// T1DD is listed when any of the three strings is non-empty; their contents are not
			// checked further.
			if(GetString("T1DD",  "DD_BrNu").Length != 0 ||
				GetString("T1DD",  "DD_InNu").Length != 0 ||
				GetString("T1DD",  "DD_AcNu").Length != 0)
				col.Add("T1DD");			
			// RC71 depends on a checkbox rather than on an amount.
			if(taxEngine.IsChecked("RC71", "Discounted") == true)
				col.Add("RC71");			
			if(GetValue("TL2", "L8523") != 0 ||
				GetValue("TL2",  "L9200") != 0)
				col.Add("FTL2");			
			if(GetValue("T657P2",  "Line49") != 0)
				col.Add("FT657");

			// One T777 processor for each FT777 entry, so processor index j maps to FT777(j+1). A
			// processor that is null, or whose ShouldPrint is false, adds nothing.
			for(int j = 0; j < 3; j++)
			{
				TaxFormProcessor proc = taxEngine.GetProcessor("T777",  j);
				if(proc != null && proc.ShouldPrint)
					col.Add("FT777("+Convert.ToString(j+1)+")");
			}

			// FT1175 is tested only when the T1163P1 processor prints, so it never appears without
			// FT1163.
			TaxFormProcessor proc1163 = taxEngine.GetProcessor("T1163P1", 0);
			if(proc1163 != null && proc1163.ShouldPrint)
			{
				col.Add("FT1163");
				if(GetValue("T1175P1", "E9i") != 0 ||
				   GetValue("T1175P1", "Pii") != 0 ||
				   GetValue("T1175P1", "B_T") != 0)
			   		col.Add("FT1175");
			}

			// rental properties
			for(int i = 0; i < 12; i++)
			{
				// Processor index i, from 0 to 11, matches the index given to the twelve FT776
				// entries in fedForms and becomes FT776(i+1).
				TaxFormProcessor proc = taxEngine.GetProcessor("T776P1", i);
				if(proc != null && proc.ShouldPrint)
					col.Add("FT776("+Convert.ToString(i+1)+")");
			}
			// non-commission income, t2042
			for(int i = 0; i < 6; i++)
			{
				// Farming instances use T2042P1 indexes 0 to 5, the numbers given to the
				// ZenleRexFarmingForm entries.
				TaxFormProcessor proc = taxEngine.GetProcessor("T2042P1",  i);
				if(proc != null && proc.ShouldPrint)
					col.Add("FT2042("+Convert.ToString(i+1)+")");
			}
			// commission income
			for(int i = 0; i < 6; i++)
			{
				// Commission instances are T2124P1 indexes 6 to 11, the numbers given to
				// FT2124C(1) to FT2124C(6) in fedForms. Example: i = 2 reads index 8 and lists
				// FT2124C(3).
				TaxFormProcessor proc = taxEngine.GetProcessor("T2124P1", 6+i);

				if(proc != null && proc.ShouldPrint)
					col.Add("FT2124C("+Convert.ToString(i+1)+")");
			}
			// professional income
			for(int i = 0; i < 6; i++)
			{
				// Professional instances use indexes 12 to 17; for example, i = 0 reads index 12
				// and lists FT2032(1).
				TaxFormProcessor proc = taxEngine.GetProcessor("T2124P1", 12+i);

				if(proc != null && proc.ShouldPrint)
					col.Add("FT2032("+Convert.ToString(i+1)+")");
			}

			// fishing income
			for(int i = 0; i < 6; i++)
			{
				// Fishing instances use indexes 18 to 23, the numbers given to the
				// ZenleRexFishingForm entries. For example, i = 5 reads 23 and lists FT2121(6).
				TaxFormProcessor proc = taxEngine.GetProcessor("T2124P1", 18+i);

				if(proc != null && proc.ShouldPrint)
					col.Add("FT2121("+Convert.ToString(i+1)+")");
			}
			// business income, t2124p1,t2124p2
			for(int i = 0; i < 6; i++)
			{
				// Business instances use indexes 0 to 5. They are listed last even though they
				// come first among these forms in fedForms, because the result follows the order
				// of the checks.
				TaxFormProcessor proc = taxEngine.GetProcessor("T2124P1", i);

				if(proc != null && proc.ShouldPrint)
					col.Add("FT2124("+Convert.ToString(i+1)+")");
			}

			return col;
		}

		/// <summary>
		/// Passes false, so only the tests not guarded by incCondensed run, and FS1 is not listed.
		/// </summary>
		public override StringCollection GetPrintForms(TaxProcessor processor)
		{
			return GetLocalPrintForms(processor, false);
		}

		/// <summary>
		/// Passes true, so every test runs, including the one that always lists FS1.
		/// </summary>
		public override StringCollection GetNonCondensedPrintForms(TaxProcessor processor)
		{
			return GetLocalPrintForms(processor, true);
		}

		/// <summary>
		/// Fills frm with the condensed printout: two fixed pages, then schedules, then forms, each
		/// added through AddFormFromDS with a group header. Only the first page of each group
		/// carries the header; the rest get an empty string. These tests are written apart from
		/// those in GetLocalPrintForms and differ for several forms, so changing one list does not
		/// change the other. Only PrintS3 and PrintT2017 are shared.
		/// </summary>
		public override void BuildCondensedPrintForms(TaxProcessor processor, ZenleRexDynamicFormMgr frm)
		{
			// Folder for the two fixed pages only; the schedules and forms below are added through
			// AddFormFromDS by name, not by path.
			string path = ApplicationStorage.InstallDir + "Support\\Forms\\Federal\\";

			// Only French changes the header words; any other language gets the English ones.
			bool frenchCond = TaxApplication.taxFormLanguage == TaxFormLanguage.FRENCH;

			// The two fixed pages always come first, before any schedule.
			frm.AddForm(path + "CNDP2.tfd");
			frm.AddForm(path + "CNDP3.tfd");

			string HEADER1 = frenchCond == false ? "Schedule " : "Annexe ";
			string HEADERSchedules = frenchCond == false ? "Schedules" : "Annexes";

			// Schedule 1 is always added and carries the Schedules header, so that header appears
			// exactly once even when no other schedule qualifies.
			frm.AddFormFromDS("Schedule1",   HEADERSchedules, HEADER1 + "1");

			if(Nzero(GetValue("UserSchedule2",  "Line9")))
				frm.AddFormFromDS("Schedule2",   "",  HEADER1 + "2");

			if(PrintS3)
				frm.AddFormFromDS("Schedule3",   "",  HEADER1 + "3");
			if (Nzero(GetValue("FS6",  "L28")) || Nzero(GetValue("FS6",  "L42")))
				frm.AddFormFromDS("Schedule6",   "",  HEADER1 + "6");
			if (Nzero(GetValue("UserSchedule7", "Line4")) ||
				Nzero(GetValue("UserSchedule7", "Line8")) ||
				Nzero(GetValue("UserSchedule7", "Line11")) ||
				Nzero(GetValue("UserSchedule7", "Line15")) ||
				Nzero(GetValue("UserSchedule7", "Line17")))
				frm.AddFormFromDS("Schedule7",   "",  HEADER1 + "7");
			
			// Same RC381 split as in GetLocalPrintForms, so Schedule 8 and RC381 never both
			// appear. This test leaves out L10, L11 and the Netfile answer.
			if(processor.IsUsingRC381 == false)
			{
				if(Nzero(GetValue("FS8", "L2")) ||
					(taxEngine.GetInt("FS8", "L372") != 0) ||
					(taxEngine.ProvSymbol.Equals("QC") && Nzero(GetValue("FS8", "L1"))))
					frm.AddFormFromDS("Schedule8",   "",  HEADER1 + "8");
			}
			if(
				Nzero(GetValue("UserSchedule9",  "Line9")) ||
				Nzero(GetValue("UserSchedule9",  "Line3")) ||
				Nzero(GetValue("UserSchedule9",  "Line4")) ||
				Nzero(GetValue("UserSchedule9",  "Line1")) ||
				Nzero(GetValue("UserSchedule9",  "Line342")))
				frm.AddFormFromDS("Schedule9",   "",  HEADER1 + "9");
			//Quebec
			if(taxEngine.ProvSymbol.Equals("QC"))
			{
				// Schedule 10 is added only for QC. Its test reads L1, L379 and L380 rather than
				// the FS10 lines used in GetLocalPrintForms.
				if(
					Nzero(GetValue("FS10",  "L1")) ||
					Nzero(GetValue("FS10",  "L379")) ||
					Nzero(GetValue("FS10",  "L380")))
					frm.AddFormFromDS("Schedule10",   "",  HEADER1 + "10");
			}
			if(Nzero(GetValue("UserSchedule11",  "Line2")) ||
				Nzero(GetValue("UserSchedule11",  "Line5")) ||
				Nzero(GetValue("UserSchedule11",  "Line8")) ||
				Nzero(GetValue("UserSchedule11",  "Line24")))
				frm.AddFormFromDS("Schedule11",  "",  HEADER1 + "11");
			// Schedule 13 is tested from three FS13 lines here, while GetLocalPrintForms uses a
			// UserFederalTax line.
			if(Nzero(GetValue("FS13",  "L5493")) ||
				Nzero(GetValue("FS13",  "L5478")) ||
				Nzero(GetValue("FS13",  "L5494")))
				frm.AddFormFromDS("Schedule13",  "",  HEADER1 + "13");
			// HEADER2 is passed to whichever form is added first and then cleared, so the Forms
			// header appears once, on the first form that qualifies. Example: with no T1A values
			// but T691 qualifying, T691 gets "Forms" and a later T778 gets an empty header. If no
			// form qualifies, the header is never printed.
			String HEADER2 = frenchCond == false ? "Forms" : "Formulaires";

			if(
				Nzero(GetValue("T1A",  "LF")) ||
				Nzero(GetValue("T1A",  "LG")) ||
				Nzero(GetValue("T1A",  "LH")) ||
				Nzero(GetValue("T1A",  "LO")) ||
				Nzero(GetValue("T1A",  "LIV1")) ||
				Nzero(GetValue("T1A",  "LIV2")) ||
				Nzero(GetValue("T1A",  "LV2")))
			{
				frm.AddFormFromDS("T1A",   HEADER2,  "T1A");
				HEADER2 = "";
			}

			// For L4, L7, L11 and L16 a value of exactly 1 does not count here, while in the FT691
			// test of GetLocalPrintForms it does.
			if
			(
				Nzero(GetValue("T691",  "L95")) ||
				(Nzero(GetValue("T691",  "L4")) && GetValue("T691",  "L4") != 1) ||
				(Nzero(GetValue("T691",  "L7")) && GetValue("T691",  "L7") != 1)	||
				(Nzero(GetValue("T691",  "L11")) && GetValue("T691",  "L11") != 1) ||
				(Nzero(GetValue("T691",  "L16")) && GetValue("T691",  "L16") != 1) ||
				Nzero(GetValue("T691",  "L19")) ||
				Nzero(GetValue("T691",  "L21")) ||
				Nzero(GetValue("T691",  "L22")) ||
				Nzero(GetValue("T691",  "L29")) ||
				Nzero(GetValue("T691",  "L30")) ||
				Nzero(GetValue("T691",  "L40")) ||
				Nzero(GetValue("T691",  "L107"))
			)
			{
				frm.AddFormFromDS("T691",   HEADER2,  "T691");
				HEADER2 = "";
			}

			if(
				Nzero(GetValue("UserT778",  "LineB9")) ||
				Nzero(GetValue("UserT778",  "LineC14")) ||
				Nzero(GetValue("UserT778",  "LineD25")) ||
				Nzero(GetValue("UserT778",  "line6795")) ||
				Nzero(GetValue("UserT778",  "Line6796")) ||
				Nzero(GetValue("UserT778",  "Line6798")) ||
				Nzero(GetValue("UserT778",  "Line6801"))
				)
			{
				frm.AddFormFromDS("T778",   HEADER2,  "T778");
				HEADER2 = "";
			}
			if(
				Nzero(GetValue("T936",  "Line6")) ||
				Nzero(GetValue("T936",  "Line11")) ||
				Nzero(GetValue("T936",  "Line12")) ||
				Nzero(GetValue("T936",  "LA11")) ||
				Nzero(GetValue("T936",  "LA12"))
				)
			{
				frm.AddFormFromDS("T936",   HEADER2,  "T936");
				HEADER2 = "";
			}
			if(
				Nzero(GetValue("T1170",  "Line1")) ||
				Nzero(GetValue("T1170",  "Line2")) ||
				Nzero(GetValue("T1170",  "L6822")) ||
				Nzero(GetValue("T1170",  "L6823")) ||
				Nzero(GetValue("T1170",  "L6824")) ||
				Nzero(GetValue("T1170",  "L6825"))
			)
			{
				frm.AddFormFromDS("T1170",   HEADER2,  "T1170");
				HEADER2 = "";
			}
			if(
				Nzero(GetValue("T1206",  "Line5")) ||
				Nzero(GetValue("T1206",  "L6834")) ||
				Nzero(GetValue("T1206",  "Line21")) ||
				Nzero(GetValue("T1206",  "Line33"))
				)
			{
				frm.AddFormFromDS("T1206",   HEADER2,  "T1206");
				HEADER2 = "";
			}
			if(
				Nzero(GetValue("T1212",  "Line5")) ||
				Nzero(GetValue("T1212",  "Line2")) ||
				Nzero(GetValue("T1212",  "Line4"))
				)
			{
				frm.AddFormFromDS("T1212",   HEADER2,  "T1212");
				HEADER2 = "";
			}
			// Uses the same shared T2017 test as GetLocalPrintForms.
			if(PrintT2017)
			{
				frm.AddFormFromDS("T2017",   HEADER2,  "T2017");
				HEADER2 = "";
			}
			if(
				Nzero(GetValue("T2209",  "Line3")) ||
				Nzero(GetValue("T2209",  "Line10"))
				)
			{
				frm.AddFormFromDS("T2209",   HEADER2,  "T2209");
				HEADER2 = "";
			}
			if(
				Nzero(GetValue("T2222",  "Line21")) ||
				Nzero(GetValue("T2222",  "Line7")) ||
				Nzero(GetValue("T2222",  "Line8")) ||
				Nzero(GetValue("T2222",  "Line12")) ||
				Nzero(GetValue("T2222",  "Line13")) ||
				Nzero(GetValue("T2222",  "Line18")) ||
				Nzero(GetValue("T2222",  "Line19"))
				)
			{
				frm.AddFormFromDS("T2222",   HEADER2,  "T2222");
				HEADER2 = "";
			}
			if(Nzero(GetValue("T5004", "L6765")))
			{
				frm.AddFormFromDS("T5004",   HEADER2,  "T5004");
				HEADER2 = "";
			}
			if(
				Nzero(GetValue("RC267",  "L5124_1")) ||
				Nzero(GetValue("RC267",  "L5124_2")) ||
				Nzero(GetValue("RC267",  "L5122"))
				)
			{
				frm.AddFormFromDS("RC267",   HEADER2,  "RC267");
				HEADER2 = "";
			}
			if(
				Nzero(GetValue("RC268",  "L5125")) ||
				Nzero(GetValue("RC268",  "L5123_7"))
				)
			{
				frm.AddFormFromDS("RC268",   HEADER2,  "RC268");
				HEADER2 = "";
			}
			if(
				Nzero(GetValue("RC269",  "L5118")) ||
				Nzero(GetValue("RC269",  "L5119")) ||
				Nzero(GetValue("RC269",  "L5120")) ||
				Nzero(GetValue("RC269",  "L5121")) ||
				Nzero(GetValue("RC269",  "L5122")) ||
				Nzero(GetValue("RC269",  "L5123"))
				)
			{
				frm.AddFormFromDS("RC269",   HEADER2,  "RC269");
				HEADER2 = "";
			}
			if(Nzero(GetValue("RC359",  "L6821")))
			{
				frm.AddFormFromDS("RC359",   HEADER2,  "RC359");
				HEADER2 = "";
			}
			// RC381 follows the same processor flag as in GetLocalPrintForms and shares the forms
			// header like the others.
			if(processor.IsUsingRC381 == true)
			{
				if(
					Nzero(GetValue("NETFILE", "L5549")) ||
					Nzero(GetValue("NETFILE", "L5548")) ||
					Nzero(GetValue("UserNetIncome", "Line222")) ||
					Nzero(GetValue("UserTaxResult", "Line448"))
					)
				{
					frm.AddFormFromDS("RC381",   HEADER2, "RC381");
					HEADER2 = "";
				}
			}
			if(
				Nzero(GetValue("RC383",  "L5875")) ||
				Nzero(GetValue("RC383",  "L5881"))
				)
			{
				frm.AddFormFromDS("RC383",   HEADER2,  "RC383");
				HEADER2 = "";
			}
		}
		
		/// <summary>
		/// True when Nzero holds for any of the listed T2017 lines. Both print paths use it, so
		/// they agree on T2017.
		/// </summary>
		bool PrintT2017
		{
			get
			{
				return 
					Nzero(GetValue("T2017",  "L6706")) ||
					Nzero(GetValue("T2017",  "L6680")) ||
					Nzero(GetValue("T2017",  "L6681")) ||
					Nzero(GetValue("T2017",  "L6708")) ||
					Nzero(GetValue("T2017",  "L6684")) ||
					Nzero(GetValue("T2017",  "L6687")) ||
					Nzero(GetValue("T2017",  "L6688")) ||
					Nzero(GetValue("T2017",  "L6709")) ||
					Nzero(GetValue("T2017",  "L6685")) ||
					Nzero(GetValue("T2017",  "L6691")) ||
					Nzero(GetValue("T2017",  "L6692")) ||
					Nzero(GetValue("T2017",  "L6696")) ||
					Nzero(GetValue("T2017",  "L6699")) ||
					Nzero(GetValue("T2017",  "L6703")) ||
					Nzero(GetValue("T2017",  "L6704"));
			}

		}

		/// <summary>
		/// Appends each page name in array order. A name already in col is added again, because
		/// StringCollection keeps duplicates.
		/// </summary>
		private void AddPrintForms(StringCollection col, string[] pages)
		{
			foreach(string page in pages)
				col.Add(page);
		}
	}
}
