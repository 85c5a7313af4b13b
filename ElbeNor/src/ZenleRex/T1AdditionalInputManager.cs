/*
 * Holds static bilingual tables that break one tax-return line into its parts, and raises static
 * events so that a subscriber can display them. Each Show_ method picks one table, sometimes by
 * the state of the current return (linked returns, province, T1032 checkboxes), and passes it to
 * ProcessShowInfo, or to ProcessShowInfo2 together with a row number. ShowAdditionalInfo does the
 * same from a string key and reports whether the key matched. Every table row has six columns:
 * English text, French text, form name, field name, a code letter and a row marker. The tables are
 * shared static state, and Show_T1032LineM rewrites one cell before each use.
 */
using System;
using System.Collections.Generic;
using ZenleRex.TaxEngine;

namespace ZenleRex
{
    /// <summary>
    /// All members are static, so the events, their subscribers and every table are shared by the
    /// whole process; nothing here creates or needs an instance.
    /// </summary>
    public class T1AdditionalInputManager
    {

        #region eventhandlers
        /// <summary>
        /// Handlers receive the table array itself, not a copy, because arrays are reference types.
        /// Any cell a handler changes stays changed for every later call that passes the same
        /// table.
        /// </summary>
        public delegate void ProcessShowInfoEventHandler(string[,] infoList);
        /// <summary>
        /// Every Show_ method invokes this event directly, with no null check. A handler must
        /// therefore be attached before any of them runs, or the call throws
        /// NullReferenceException. Only ShowAdditionalInfo tests for a missing handler first.
        /// </summary>
        public static event ProcessShowInfoEventHandler ProcessShowInfo;

		/// <summary>
		/// Some info need return to show in the additional info input dialog when parent changed
		/// </summary>
		/// <param name="infoList"></param>
		/// <param name="row"></param>
		public delegate void ProcessShowInfo2EventHandler(string[,] infoList,int row);
		/// <summary>
		/// Raised by Show_L8230, by Show_BusInc for any row other than 1, and by the two TP128
		/// methods, each passing its row argument on unchanged. Like ProcessShowInfo, it is invoked
		/// without a null check, so it also needs a subscriber before use.
		/// </summary>
		public static event ProcessShowInfo2EventHandler ProcessShowInfo2;  
		#endregion

        #region Show Functions
		/// <summary>
		/// Sends the UserT778 breakdown: LineB6_2 and LineB6_3 above the LineB6_1 total.
		/// </summary>
		public static void Show_T778EarnedIncome()
		{

            ProcessShowInfo(T778EarnedIncome);
		}

		public static void Show_Line232()
		{
			
			ProcessShowInfo(Line232);
		}        
        
        /// <summary>
        /// Sends the UserIncome Line129 breakdown as it stands; nothing about the current return
        /// changes which table is chosen.
        /// </summary>
        public static void Show_Line129()
        {
           
            ProcessShowInfo(Line129);
        }

		public static void Show_Line251()
		{
			
			ProcessShowInfo(Line251);
		}

		public static void Show_Line252()
		{
			
			ProcessShowInfo(Line252);
		}

		/// <summary>
		/// Linked returns get S9Line1SP, which adds two spouse-transfer rows (Line1_3, Line1_4)
		/// between the shared Line1_1 and Line1_2 rows. Otherwise the shorter S9Line1 is sent. Both
		/// tables end on the same UserSchedule9 Line1 field.
		/// </summary>
		public static void Show_S9Line1()
		{
			// IsLinkedReturns is read on each call, so the choice follows the current
			// CurrentEngineManager state rather than anything cached in this class.
			if( TaxApplication.CurrentEngineManager.IsLinkedReturns )
			{
				ProcessShowInfo(S9Line1SP);
			}
				
			else
			{
				ProcessShowInfo(S9Line1);
			}

		}
		
		public static void Show_ForeignInc()
		{
			
            ProcessShowInfo(ForeignInc);
		}

		public static void Show_ForeignBInc()
		{
			
            ProcessShowInfo(ForeignBInc);
		}

		public static void Show_LoggingInc()
		{
			
			ProcessShowInfo(LoggingInc);
		}

		/// <summary>
		/// The method name keeps the spelling "Spouce"; the table it sends is SpouseInc.
		/// </summary>
		public static void Show_SpouceInc()
		{
			
			ProcessShowInfo(SpouseInc);
		}

		/// <summary>
		/// A Quebec return gets Line373QC instead of Line212. Line373QC keeps the same
		/// UserNetIncome Line212_3 and Line212_1 rows, adds Line212_2 and a TP_D Line373_1 row, and
		/// ends with an empty row instead of a total.
		/// </summary>
		public static void Show_Line212()
		{
			// Only the exact text "QC" selects the Quebec table. A null ProvSymbol would throw
			// NullReferenceException here, before either table is sent.
			if( TaxApplication.CurrentEngineManager.ProvSymbol.Equals("QC") )
			{
				ProcessShowInfo(Line373QC);
			}
			else
			{
				ProcessShowInfo(Line212);
			}
		}
        
        public static void Show_Line207()
        {
            
            ProcessShowInfo(Line207);
        }
        
        public static void Show_Line256()
        {
            
            ProcessShowInfo(Line256);
        }

		/// <summary>
		/// Sends the T936 Line11 table, whose heading carries the tax-year text built when the
		/// static fields were first initialized.
		/// </summary>
		public static void Show_T936Line11()
		{
			ProcessShowInfo(T936Line11);
		}

		public static void Show_T936Line12()
		{
			ProcessShowInfo(T936Line12);
		}

		/// <summary>
		/// The row number goes to ProcessShowInfo2 exactly as given. Nothing here checks its range,
		/// so any such check is left to the subscriber.
		/// </summary>
		public static void Show_L8230(int row)
		{
			ProcessShowInfo2(L8230,row);
		}

		/// <summary>
		/// row picks the table. Only the value 1 gives CommInc, which has a slip row plus a row to
		/// enter and a total, and "1" in column 5. Any other value, including 0 or a negative one,
		/// gives BusInc, which has one row to enter and "0" in column 5; as with Show_L8230, the row
		/// number is passed to the handler, so each T2125 writes its own row.
		/// </summary>
		public static void Show_BusInc(int row)
		{
			// Testing for exactly 1 sends CommInc through the one-argument event, so the row
			// number is not passed on in that case. Any other row, for example 2, reaches
			// ProcessShowInfo2(BusInc, 2).
			if (row == 1)
				ProcessShowInfo(CommInc);
			else
				ProcessShowInfo2(BusInc, row);
		}

		/// <summary>
		/// Sends the T657P1 breakdown: Line10 and Line22_1 above the Line22 total.
		/// </summary>
		public static void Show_PiorCapitalGains()
		{
			ProcessShowInfo(CapitalGains);
		}

		/// <summary>
		/// Sends the FS10 L1 table; Show_FS10Line3 and Show_FS10Line9 follow the same pattern for
		/// L3 and L9.
		/// </summary>
		public static void Show_FS10Line1()
		{
			ProcessShowInfo(FS10Line1);
		}

		public static void Show_T1163_L9896()
		{
			ProcessShowInfo(T1163_L9896);
		}

		public static void Show_FS10Line3()
		{
			ProcessShowInfo(FS10Line3);
		}

		public static void Show_FS10Line9()
		{
			ProcessShowInfo(FS10Line9);
		}

		public static void Show_Line249()
		{
			ProcessShowInfo(Line249);
		}

		/// <summary>
		/// Sends the FS10 table in which one entered amount is followed by two "B" rows, with no
		/// total.
		/// </summary>
		public static void Show_FS10Line379()
		{
			ProcessShowInfo(FS10Line379);
		}

		public static void Show_T777_Line25()
		{
			ProcessShowInfo(T777_Line25);
		}

		public static void Show_Netfile5347()
		{
			ProcessShowInfo(Netfile5347);
		}

		public static void Show_Line364()
		{
			ProcessShowInfo(Line364);
		}

		/// <summary>
		/// Sends the Saskatchewan table, whose labels were built from the tax-year members when the
		/// static fields were initialized.
		/// </summary>
		public static void Show_SK_SPP()
		{
			ProcessShowInfo(SK_SPP);
		}

		public static void Show_L6835()
		{
			ProcessShowInfo(L6835);
		}

		/// <summary>
		/// Nothing is sent unless the T1032 LSplit box is checked. When it is checked, the code
		/// cell of the first detail row (L6804_1) is set before the event is raised.
		/// </summary>
		public static void Show_T1032LineM()
		{
			// Returning early leaves T1032LineM[1, 4] as the last successful call set it, because
			// the table is shared static state.
			if( !TaxApplication.CurrentEngineManager.IsChecked("T1032", "LSplit") )
				return;
			bool isLeave = !TaxApplication.CurrentEngineManager.IsChecked("T1032", "LSp");
			// Worked cases: linked returns give "N" whatever LSp holds; a single return with LSp
			// unchecked gives "N"; a single return with LSp checked gives "Y". The cell is
			// rewritten on every call that gets past LSplit, so an earlier value never carries
			// into the event.
			if (TaxApplication.CurrentEngineManager.IsLinkedReturns || isLeave == true)
			{
				// Index [1, 4] is the code column of row 1, the "Tax deducted from T Slips" row,
				// whose initializer starts at "Y". Assigning to it changes the shared array
				// itself.
				T1032LineM[1, 4] = "N";
			}
			else
			{
				T1032LineM[1, 4] = "Y";
			}
			// The handler receives the array just changed, so it sees the code chosen above.
			ProcessShowInfo(T1032LineM);
			
		}

		/// <summary>
		/// As with Show_L8230, the table's rows carry "0" in column 5, and the row argument travels
		/// separately through ProcessShowInfo2.
		/// </summary>
		public static void Show_TP128L246(int row)
		{
			ProcessShowInfo2(TP128_L246, row);
		}

		/// <summary>
		/// Same path as Show_TP128L246, using the L346 table.
		/// </summary>
		public static void Show_TP128L346(int row)
		{
			ProcessShowInfo2(TP128_L346, row);
		}
        #endregion

		#region Additional Info Input array
		static Dictionary<string,int> aa;

		/// <summary>
		/// Show Additional Info Input, for the forms without X,Y in key(string)
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public static bool ShowAdditionalInfo(string key)
		{
			// info stays null for any key that is not listed, and that is how the method tells a
			// known key from an unknown one.
			string[,] info=null;
			// The switch compares case-sensitively, and a null key matches no case, so it ends in
			// false. Most keys equal the name of the table they select, but four do not: "TP80P"
			// gives TPLLine15, "FS13L1" and "FS13L6" give S13Line1 and S13Line6, and "TPD102"
			// gives TP1Line102.
			switch (key)
			{
				case "TP1Line101":info = TP1Line101;break;
				case "TP1Line107":info = TP1Line107;break;
				case "TP1Line130":info = TP1Line130;break;
				case "TP1Line148":info = TP1Line148;break;
				case "TP1Line154":info = TP1Line154;break;
				case "TP1Line205":info = TP1Line205;break;
				case "TP1Line207":info = TP1Line207;break;
				case "TP1Line231":info = TP1Line231;break;
				case "TPBLine61":info = TPBLine61;break;
				case "TPBLine62":info = TPBLine62;break;
				case "TPBLine295":info = TPBLine295;break;
				case "TPDLine287":info = TPDLine287;break;
				case "TPDLine276":info = TPDLine276;break;
				case "TPLLine29":info = TPLLine29;break;
				case "TPLLine443":info = TPLLine443;break;
				case "TPBLine21":info = TPBLine21;break;
				case "QCMED":info = QCMED;break;
				case "TP80P":info = TPLLine15;break;
				// This key sends the Quebec dues table directly, without the province test that
				// Show_Line212 makes.
				case "Line373QC":info = Line373QC;break;
				case "TP1Line393":info = TP1Line393;break;
				case "TPDLine290":info = TPDLine290;break;
				case "FS13L1":info = S13Line1;break;
				case "FS13L6":info = S13Line6;break;
				case "L5363":info = L5363;break;
				case "T691L137":info = T691L137;break;
				case "Line437":info = Line437;break;
				case "L5378":info = L5378;break;
				case "TP1Line241":info = TP1Line241;break;
				case "TPD102":info = TP1Line102;break;
				case "TPLine390":info = TPLine390;break;
				case "S11Def":info = S11Def;break;
				case "TPDLine289":info = TPDLine289;break;
			}

			// Returns true for any matched key, even when no handler is attached, because the null
			// check guards only the raise. The result therefore says whether the key was known,
			// not whether anything was displayed.
			if(info!=null)
			{
				// Unlike the Show_ methods, the event is tested for null before it is raised, so a
				// call with no subscriber does nothing instead of throwing.
				if (ProcessShowInfo != null)
				    ProcessShowInfo(info);
				return true;
			}
			else
				return false;
		}

        /// <summary>
        /// Column layout of every table: English text, French text, form name, field name, code
        /// letter, row marker. The heading row leaves form and field empty and carries "$" as its
        /// code. Here LineB6_2 ("N") and LineB6_3 ("Y") sit above the "Total" row on LineB6_1.
        /// </summary>
        static string[,] T778EarnedIncome ={{"Earned income for child care expense","Revenu gagné pour les frais de garde d'enfants","","","$",""},  
		                                    {"Earned Income","Revenu gagné","UserT778","LineB6_2","N","-1"},
		                                    {"Earned income adjustment for child care expense","Ajustement du revenu gagné pour les frais de garde d'enfants","UserT778","LineB6_3","Y","-1"},
		                                    {"Total", "Total", "UserT778","LineB6_1","N","-1"}
		                                   };

		/// <summary>
		/// The longest UserNetIncome table. It mixes rows fed from UserT4AOAS Line20, UserT4E
		/// Line30 and T1206 L6836 with Line232_* rows. It is the only table with a "D" code, on a
		/// row whose form is L232Details and whose field is empty. The Line232_* suffixes follow no
		/// order (10, 9, 7, 5, 1, 2, 4, 8), so find rows by field name, not by position.
		/// </summary>
		static string[,] Line232 ={{"Other deductions","Autres déductions","","","$",""},  
			                       {"From T4A(OAS) box 20: Overpayment recovered","Du T4A(SV) case 20 : Trop-payé recouvré","UserT4AOAS","Line20","N","-1"},
			                       {"From T4E box 30: Total repayment","Du T4E case 30 : Total des remboursements","UserT4E","Line30","N","-1"},
			                       {"Deduction for a refund of unused RRSP contributions","Déduction pour remboursement des cotisations inutilisées versées à un REER","UserNetIncome","Line232_10","Y","-1"},
			                       {"Registered disability savings plan repayment","Remboursement des revenus d’un régime enregistré d’épargne-invalidité","UserNetIncome","Line232_9","Y","-1"},
			                       {"From T1206","Du T1206","T1206","L6836","N","-1"},
			                       {"OAS benefits repaid (Not included in T4A(OAS))","Remboursement des prestations de la SV (non inclus dans le T4A(SV))","UserNetIncome","Line232_7","Y","-1"},
			                       {"EI benefits repaid (Not included in T4E)","Remboursement des prestations d'AE (non inclus dans le T4E)","UserNetIncome","Line232_5","Y","-1"},
			                       {"The loan paid back of the shareholder","Prêt d'actionnaire remboursé","UserNetIncome","Line232_1","Y","-1"},
			                       {"Deduction allowed under subsections 20(11) and 20(12)","Déductions permises selon les paragraphes 20(11) et 20(12)","UserNetIncome","Line232_2","Y","-1"},
			                       {"CCA on films and/or video tapes","DPA à l'égard de films et/ou de bandes-vidéo","UserNetIncome","Line232_4","Y","-1"},
			                       {"Exempt income under Section 87 of the Indian Act.","Revenu exonéré selon l'article 87 de la Loi sur les Indiens","UserNetIncome","Line232_8","Y","-1"},
			                       {"Other deductions...","Autres déductions...","L232Details","","D","-1"},
			                       {"Total", "Total", "UserNetIncome","Line232","N","-1"}
		                          };
        /// <summary>
        /// UserIncome Line129_1 to Line129_4 in order, then the Line129 total. Only the last part
        /// row, Line129_4, carries "Y"; the three above it carry "N".
        /// </summary>
        static string[,] Line129 ={ {"RRSP income","Revenu d'un REER","","","$",""},  
                                    {"From TSlips","À partir des feuillets T","UserIncome","Line129_1","N","-1"},
                                    {"Home Buyers' Plan (HBP) repayment amount (use the RRSP/HBP/LLP button)","Montant du remboursement dans le cadre du Régime d'accession à la propriété (RAP) (cliquez sur le bouton REER/RAP/REEP)","UserIncome","Line129_2","N","-1"},
                                    {"Lifelong Learning Plan (LLP) repayment amount (use the RRSP/HBP/LLP button)","Montant du remboursement dans le cadre du Régime d'encouragement à l'éducation permanente (REEP) (cliquez sur le bouton REER/RAP/REEP)","UserIncome","Line129_3","N","-1"},
                                    {"Amounts from a spousal RRSP and calculated using T2205 (not included with StudioTax)","Montants provenant d'un REER de conjoint et calculés à partir du T2205 (non inclus dans StudioTax)","UserIncome","Line129_4","Y","-1"},
                                    {"Total", "Total", "UserIncome","Line129","N","-1"}
                                  };

		/// <summary>
		/// All three parts on UserTaxableIncome (L5353, L6792, Line251_1) carry "Y"; the Line251
		/// total carries "N".
		/// </summary>
		static string[,] Line251 ={ {"Limited partnership losses of other years","Pertes comme commanditaire d’autres années","","","$",""},  
			                        {"Loss carry forward from 1986 & 1987","Report prospectif des pertes de 1986 et 1987","UserTaxableIncome","L5353","Y","-1"},
			                        {"Registered tax shelter’s partnership losses of other years","Pertes comme commanditaire d’un abri fiscal enregistré d’autres années","UserTaxableIncome","L6792","Y","-1"},
			                        {"Other partnership losses of other years","Autres pertes comme commanditaire d’autres années","UserTaxableIncome","Line251_1","Y","-1"},
			                        {"Total", "Total", "UserTaxableIncome","Line251","N","-1"}
		                          };

		/// <summary>
		/// Same shape as Line251 on UserTaxableIncome: Line5492, Line5496 and Line252_1 coded "Y",
		/// then the Line252 total coded "N".
		/// </summary>
		static string[,] Line252 ={ {"Non-capital losses of other years","Pertes autres que des pertes en capital d'autres années","","","$",""},  
			                        {"Farm/fish loss of previous years","Perte agricole/perte provenant de la pêche d'autres années","UserTaxableIncome","Line5492","Y","-1"},
			                        {"Restricted farm loss of previous years","Perte agricole restreinte d'autres années","UserTaxableIncome","Line5496","Y","-1"},
			                        {"Other losses of previous years","Autres pertes d'autres années","UserTaxableIncome","Line252_1","Y","-1"},
			                        {"Total", "Total", "UserTaxableIncome","Line252","N","-1"}
		                          };

        /// <summary>
        /// Single-return table chosen by Show_S9Line1: slip row Line1_1, entered row Line1_2 and
        /// the Line1 total, all on UserSchedule9.
        /// </summary>
        static string[,] S9Line1 ={ {"Charitable donations and government gifts","Dons de bienfaisance et dons au gouvernement","","","$",""},  
                                    {"From TSlips","À partir des feuillets T","UserSchedule9","Line1_1","N","-1"},
                                    {"Other charitable donations","Autres dons de bienfaisance","UserSchedule9","Line1_2","Y","-1"},
                                    {"Total", "Total", "UserSchedule9","Line1","N","-1"}
                                  };

		/// <summary>
		/// Linked-return table. It inserts Line1_3 and Line1_4, both "N", for the spouse's amounts,
		/// and points its total at the same Line1 field as S9Line1.
		/// </summary>
		static string[,] S9Line1SP ={ {"Charitable donations and government gifts","Dons de bienfaisance et dons au gouvernement","","","$",""},  
			                          {"From TSlips","À partir des feuillets T","UserSchedule9","Line1_1","N","-1"},
			                          {"Transfered from the spouse TSlips","Transféré à partir des feuillets T du conjoint","UserSchedule9","Line1_3","N","-1"},
			                          {"Transfered from the spouse other charitable donations","Transféré à partir des autres dons de bienfaisance du conjoint","UserSchedule9","Line1_4","N","-1"},
			                          {"Other charitable donations","Autres dons de bienfaisance","UserSchedule9","Line1_2","Y","-1"},
			                          {"Total (May be claimed on the spouse return)", "Total (peut être demandé sur la déclaration du conjoint)", "UserSchedule9","Line1","N","-1"}
		                             };

        /// <summary>
        /// Reached only through the key "S11Def". Rows pair a copied T2202/T2202A value ("N",
        /// suffix _3) with a value not on the slip ("Y", suffix _2) for tuition (Line2), part-time
        /// months (Line3) and full-time months (Line6). The closing row is empty in every column up
        /// to the marker, code included.
        /// </summary>
        static string[,] S11Def ={ {"Tuition, Education, and Textbook Amounts Certificate","Certificat pour frais de scolarité, montant relatif aux études et montant pour manuels","","","$",""},  
                                   {"Eligible tuition fees copied from T2202/T2202A slip (use the Tslips tab to enter this amount)","Frais de scolarité admissibles copiés à partir des feuillets T2202/T2202A (utilisez l'onglet Feuillets T pour inscrire ce montant)","UserSchedule11","Line2_3","N","-1"},
                                   {"Other Eligible tuition fees NOT entered on T2202/T2202A slip","Autres frais de scolarité admissibles NON inscrits sur les feuillets T2202/T2202A","UserSchedule11","Line2_2","Y","-1"},
                                   {"Number of months copied from T2202/T2202A slip for: Part-time","Nombre de mois copiés à partir des feuillets T2202/T2202A pour : Temps partiel","UserSchedule11","Line3_3","N","-1"},
                                   {"Number of months NOT entered on T2202/T2202A slip for: Part-time","Nombre de mois NON inscrits sur les feuillets T2202/T2202A pour : Temps partiel","UserSchedule11","Line3_2","Y","-1"},
                                   {"Number of months copied from T2202/T2202A slip for: Full-time","Nombre de mois copiés à partir des feuillets T2202/T2202A pour : Temps plein","UserSchedule11","Line6_3","N","-1"},
                                   {"Number of months NOT entered on T2202/T2202A slip for: Full-time","Nombre de mois NON inscrits sur les feuillets T2202/T2202A pour : Temps plein","UserSchedule11","Line6_2","Y","-1"},
                                   {"","","","","","-1"}
                                 };

        /// <summary>
        /// FS13 Line1_1 ("N") and Line1_2 ("Y"), then an empty row whose code column is also empty,
        /// instead of a total.
        /// </summary>
        static string[,] S13Line1 ={ {"Net self-employment income","Revenu net d'un travail indépendant","","","$",""},  
                                     {"Amounts from line 122 and lines 135 to 143","Montants de la ligne 122 et des lignes 135 à 143","FS13","Line1_1","N","-1"},
                                     {"Self-employment income for which you received a T4 slip","Revenu d’un travail indépendant pour lequel vous avez reçu un feuillet T4","FS13","Line1_2","Y","-1"},
                                     {"","","","","","-1"}
                                   };

        /// <summary>
        /// Mixes forms: the T4 box amount comes from UserTaxResult Line450_1, while the entered row
        /// is FS13 L5478_1. The last row is empty, code included.
        /// </summary>
        static string[,] S13Line6 ={ {"Total EI insurable earnings","Total des gains assurables d'AE","","","$",""},  
                                     {"Amount from box 24 of all your T4 slips","Montant de la case 24 de tous vos feuillets T4","UserTaxResult","Line450_1","N","-1"},
                                     {"Employment income for which you did not get a T4 slip","Revenu d'emploi pour lequel vous n'avez pas reçu un feuillet T4","FS13","L5478_1","Y","-1"},
                                     {"","","","","","-1"}
                                   };

        /// <summary>
        /// T2209 fields: two slip totals (ForIncT, ForTaxT), three "T" country-name rows ForNm1 to
        /// ForNm3, then an income row and a tax-paid row for each country. The suffixes 1 to 3 on
        /// those rows match the name rows. Closes with an empty "N" row.
        /// </summary>
        static string[,] ForeignInc ={ {"Foreign non business income","Revenu étranger ne provenant pas d'une entreprise","","","$",""},  
                                       {"Income from T3, T5, T4PS, and/or T5013 slips","Revenu calculé à partir des feuillets T3, T5, T4PS et/ou T5013","T2209","ForIncT","N","-1"},
                                       {"Income tax paid from T3, T5, T4PS, and/or T5013 slips","Impôt payé à partir des feuillets T3, T5, T4PS et/ou T5013","T2209","ForTaxT","N","-1"},
                                       {"FIRST foreign country name:","Nom du PREMIER pays étranger :","T2209","ForNm1","T","-1"},
                                       {"SECOND foreign country name:","Nom du DEUXIÈME pays étranger :","T2209","ForNm2","T","-1"},
                                       {"THIRD foreign country name:","Nom du TROISIÈME pays étranger :","T2209","ForNm3","T","-1"},
                                       {"Other Income – FIRST country","Autre revenu – PREMIER pays","T2209","ForIcn1","Y","-1"},
                                       {"Other Income tax paid – FIRST country","Autre impôt payé – PREMIER pays","T2209","ForTcn1","Y","-1"},
                                       {"Other Income – SECOND country","Autre revenu – DEUXIÈME pays","T2209","ForIcn2","Y","-1"},
                                       {"Other Income tax paid – SECOND country","Autre impôt payé – DEUXIÈME pays","T2209","ForTcn2","Y","-1"},
                                       {"Other Income – THIRD country","Autre revenu – TROISIÈME pays","T2209","ForIcn3","Y","-1"},
                                       {"Other Income tax paid – THIRD country","Autre impôt payé – TROISIÈME pays","T2209","ForTcn3","Y","-1"},
                                       {"","","","","N","-1"}
                                     };

        /// <summary>
        /// Mirrors ForeignInc row for row, with a B inserted in each T2209 field name (ForBIncT,
        /// ForBNm1, ForBIcn1 and so on).
        /// </summary>
        static string[,] ForeignBInc ={ {"Foreign business income","Revenu étranger provenant d'une entreprise","","","$",""},  
                                        {"Income from T3 and T5 slips","Revenu calculé à partir des feuillets T3 et T5","T2209","ForBIncT","N","-1"},
                                        {"Income tax paid from T3 and T5 slips","Impôt payé à partir des feuillets T3 et T5","T2209","ForBTaxT","N","-1"},
                                        {"FIRST foreign country name:","Nom du PREMIER pays étranger :","T2209","ForBNm1","T","-1"},
                                        {"SECOND foreign country name:","Nom du DEUXIÈME pays étranger :","T2209","ForBNm2","T","-1"},
                                        {"THIRD foreign country name:","Nom du TROISIÈME pays étranger :","T2209","ForBNm3","T","-1"},
                                        {"Other Income – FIRST country","Autre revenu – PREMIER pays","T2209","ForBIcn1","Y","-1"},
                                        {"Other Income tax paid – FIRST country","Autre impôt payé – PREMIER pays","T2209","ForBTcn1","Y","-1"},
                                        {"Other Income – SECOND country","Autre revenu – DEUXIÈME pays","T2209","ForBIcn2","Y","-1"},
                                        {"Other Income tax paid – SECOND country","Autre impôt payé – DEUXIÈME pays","T2209","ForBTcn2","Y","-1"},
                                        {"Other Income – THIRD country","Autre revenu – TROISIÈME pays","T2209","ForBIcn3","Y","-1"},
                                        {"Other Income tax paid – THIRD country","Autre impôt payé – TROISIÈME pays","T2209","ForBTcn3","Y","-1"},
                                        {"","","","","N","-1"}
                                      };

        /// <summary>
        /// Two UserNetFederalTax entries, Line406_3 listed before Line406_2, and no total row.
        /// </summary>
        static string[,] LoggingInc ={ {"Federal logging tax credit","Crédit d’impôt fédéral sur les opérations forestières","","","$",""},  
                                       {"Logging tax paid to a province","Impôt provincial payé sur le revenu d’opérations forestières","UserNetFederalTax","Line406_3","Y","-1"},
                                       {"Logging income","Revenu d’opérations forestières","UserNetFederalTax","Line406_2","Y","-1"},
                                       {"","","","","N","-1"}
                                     };

        /// <summary>
        /// All fields are on UserInfo and keep the spelling "Spouce" (SpouceNetIncome, SpouceUCCB
        /// and so on) beside SpouseNoInc, the one "B" row here. Field names must match exactly as
        /// written.
        /// </summary>
        static string[,] SpouseInc ={ {"The net income of the Spouse or common-law partner","Revenu net du conjoint ou du conjoint de fait","","","$",""},  
                                      {"The net income of the Spouse or common-law partner","Revenu net du conjoint ou du conjoint de fait","UserInfo","SpouceNetIncome","Y","-1"},
                                      {"Check if the income of the spouse or common-law partner is NIL or negative","Cochez si le revenu du conjoint ou du conjoint de fait est NÉANT ou négatif","UserInfo","SpouseNoInc","B","-1"},
                                      {"Universal child care benefit of the spouse or common-law partner","Prestation universelle pour la garde d’enfants du conjoint ou du conjoint de fait","UserInfo","SpouceUCCB","Y","-1"},
                                      {"The universal child care benefit repayment of the Spouse or common-law partner","Remboursement de la Prestation universelle pour la garde d’enfants du conjoint ou du conjoint de fait","UserInfo","SpouceUCCR","Y","-1"},
                                      {"Registered Disability Savings Plan income of the spouse or common-law partner","Revenu d’un régime enregistré d’épargne-invalidité du conjoint ou du conjoint de fait","UserInfo","SpouceRDSPI","Y","-1"},
                                      {"Registered Disability Savings Plan repaid during the tax year by the spouse or common-law partner","Régime enregistré d’épargne-invalidité remboursé au cours de l’année d’imposition par le conjoint ou le conjoint de fait","UserInfo","SpouceRDSPR","Y","-1"},
                                      {"","","","","N","-1"}
                                    };
        /// <summary>
        /// Dues table used outside Quebec: slip row Line212_3, entered row Line212_1 and the
        /// Line212 total, all on UserNetIncome. Line373QC reuses the first two fields.
        /// </summary>
        static string[,] Line212 ={ {"Annual union, professional or like dues","Cotisations annuelles syndicales, professionnelles et semblables","","","$",""},  
                                    {"From TSlips","À partir des feuillets T","UserNetIncome","Line212_3","N","-1"},
                                    {"Other dues","Autres cotisations","UserNetIncome","Line212_1","Y","-1"},
                                    {"Total", "Total", "UserNetIncome","Line212","N","-1"}
                                  };

        /// <summary>
        /// Slip-computed Line207_1, the entered row Line207_O and the Line207 total, all on
        /// UserNetIncome.
        /// </summary>
        static string[,] Line207 ={ {"T1 Line 207 - Registered pension plan (RPP) deduction","T1 Ligne 207 - Déduction pour régimes de pension agréés (RPA)","","","$",""},  
                                    {"Computed from T Slips","Calculé à partir des feuillets T","UserNetIncome","Line207_1","N","-1"},
                                    {"Other","Autre","UserNetIncome","Line207_O","Y","-1"},
                                    {"Total", "Total", "UserNetIncome","Line207","N","-1"}
                                  };

        /// <summary>
        /// Two slip-derived rows (Line256_1 and Line256_2, coded "N"), five entered rows and the
        /// Line256 total. The entered suffixes run 7, 3, 4, 5, 6 in row order, so look rows up by
        /// field, not position.
        /// </summary>
        static string[,] Line256 ={ {"T1 Line 256 - Additional deductions","T1 Ligne 256 - Déductions supplémentaires","","","$",""},  
                                    {"Box 21 from T4E Slip","Case 21 du feuillet T4E","UserTaxableIncome","Line256_1","N","-1"},
                                    {"15% from the US social security benefits","15 % des prestations de sécurité sociale des É.-U.","UserTaxableIncome","Line256_2","N","-1"},
                                    {"Other deductions from a foreign pension income declared at line 115","Autres déductions de revenu de pension étrangère déclaré à la ligne 115","UserTaxableIncome","Line256_7","Y","-1"},
                                    {"Vow of perpetual poverty","Voeu de pauvreté perpétuelle","UserTaxableIncome","Line256_3","Y","-1"},
                                    {"Employee of prescribed international organizations","Employé d'une organisation internationale visée par règlement","UserTaxableIncome","Line256_4","Y","-1"},
                                    {"Other income exempt under a tax treaty","Autre revenu exonéré selon une convention fiscale","UserTaxableIncome","Line256_5","Y","-1"},
                                    {"Other","Autre","UserTaxableIncome","Line256_6","Y","-1"},
                                    {"Total", "Total", "UserTaxableIncome","Line256","N","-1"}
                                  };

        /// <summary>
        /// Quebec dues table. It adds Line212_2 between the slip row and the other-dues row, plus a
        /// TP_D Line373_1 row, and ends with an empty "N" row instead of a Line212 total.
        /// </summary>
        static string[,] Line373QC ={ {"Annual union, professional or like dues","Cotisations annuelles syndicales, professionnelles et semblables","","","$",""},  
                                      {"From TSlips","À partir des feuillets T","UserNetIncome","Line212_3","N","-1"},
                                      {"Other eligible dues paid by employer (Quebec only)","Autres cotisations admissibles payées par l'employeur (Québec seulement)","UserNetIncome","Line212_2","Y","-1"},
                                      {"Other dues","Autres cotisations","UserNetIncome","Line212_1","Y","-1"},
                                      {"Minus any related amount included above and claimed on a different line","Moins tout montant connexe inclus ci-dessus et demandé à une ligne différente","TP_D","Line373_1","Y","-1"},
                                      {"","","","","N","-1"}
                                    };

        /// <summary>
        /// The heading joins TaxEngineManager.TAX_YEARST when the static fields are initialized, so
        /// it keeps the value that member had at that moment. Rows: UserT1Line130 L6810 ("N"), T936
        /// Line11_1 ("Y"), then the T936 Line11 total.
        /// </summary>
        static string[,] T936Line11 ={ {"Other property income reported in " + TaxEngineManager.TAX_YEARST,"Autre revenu de biens déclaré pour " + TaxEngineManager.TAX_YEARST,"","","$",""},  
                                      {"From line 130","À partir de la ligne 130","UserT1Line130","L6810","N","-1"},
                                      {"Other property income","Autre revenu de biens","T936","Line11_1","Y","-1"},
                                      {"Total", "Total", "T936","Line11","N","-1"}
                                    };

        /// <summary>
        /// Same pair of forms as T936Line11: UserT1Line130 L6811, then T936 Line12_1 and the Line12
        /// total.
        /// </summary>
        static string[,] T936Line12 ={ {"50% of income from the recovery of exploration and development expenses","50 % du revenu provenant de la récupération des dépenses d'exploration et d'aménagement","","","$",""},  
                                       {"From line 130","À partir de la ligne 130","UserT1Line130","L6811","N","-1"},
                                       {"Other","Autre","T936","Line12_1","Y","-1"},
                                       {"Total", "Total", "T936","Line12","N","-1"}
                                     };

		/// <summary>
		/// Rows carry "0" in column 5 where most tables have "-1", as do the other tables sent
		/// through ProcessShowInfo2. Here the entered field is the bare L8230 and the total is
		/// L8230_2, so the bare name is not the total in this table.
		/// </summary>
		static string[,] L8230 ={ {"Other income","Autre revenu","","","$",""},  
			                      {"Recapture amount","Montant de la récupération","T2124P1","L8230_1","Y","0"},
			                      {"Other income","Autre revenu","T2124P1","L8230","Y","0"},
			                      {"Total", "Total", "T2124P1","L8230_2","N","0"}
		                        };

		/// <summary>
		/// Used for row 1 only, and marked "1" in column 5. Its "Total" row is T2124P1 La, the same
		/// field that BusInc lists as its single "Y" row. For row 1, La is therefore the total
		/// under OInc1 and OInc2; for other rows it is the one entered row.
		/// </summary>
		static string[,] CommInc ={ {"Sales, commissions, or fees income","Revenus de ventes, de commissions ou d'autres rétributions","","","$",""},  
			                        {"Self-employed commissions from T4A slip","Commissions d'un travail indépendant à partir du feuillet T4A","T2124P1","OInc1","N","1"},
			                        {"Other Sales, commissions, or fees income","Autres revenus de ventes, de commissions ou d'autres rétributions","T2124P1","OInc2","Y","1"},
			                        {"Total", "Total", "T2124P1","La","N","1"}
		                          };

		/// <summary>
		/// One entered row on La marked "0" in column 5, then an empty closing row marked "-1".
		/// This is the only table that mixes those two markers.
		/// </summary>
		static string[,] BusInc ={ {"Sales, commissions, or fees income","Revenus de ventes, de commissions ou d'autres rétributions","","","$",""},  
			                       {"Other Sales, commissions, or fees income","Autres revenus de ventes, de commissions ou d'autres rétributions","T2124P1","La","Y","0"},
			                       {"","","","","N","-1"}
		                         };

        /// <summary>
        /// T657P1 Line10 ("N") and Line22_1 ("Y") above the Line22 total.
        /// </summary>
        static string[,] CapitalGains ={ {"2002 to 2010 eligible taxable capital gains","Gains en capital imposables admissibles de 2002 à 2010","","","$",""},   
                                     {"2010 eligible taxable capital gains","Gains en capital imposables admissibles de 2010","T657P1","Line10","N","-1"},
                                     {"2002-2009 eligible taxable capital gains","Gains en capital imposables admissibles de 2002 à 2009","T657P1","Line22_1","Y","-1"},
                                     {"Total", "Total", "T657P1","Line22","N","-1"}
                                   };
        /// <summary>
        /// FS10 L1_1 (T4 box 14), L1_2 entered, L1 total. FS10Line3 and FS10Line9 repeat this
        /// pattern of _1, _2 and a bare total for L3 and L9.
        /// </summary>
        static string[,] FS10Line1 ={ {"Employment income (province of employment is other than Quebec)", "Revenu d'emploi (la province d'emploi est autre que le Québec)","","","$",""},  
                                     {"Employment income from box 14 of all your T4 slips","Revenu d'emploi selon la case 14 de tous vos feuillets T4","FS10","L1_1","N","-1"}, 
                                     {"Employment income for which you did not get a T4 slip","Revenu d'emploi pour lequel vous n'avez pas reçu un feuillet T4","FS10","L1_2","Y","-1"},
                                     {"Total", "Total", "FS10","L1","N","-1"}
                                   };
        /// <summary>
        /// T1163P3 L9896_1 ("N") and L9896_2 ("Y"), then the L9896 total.
        /// </summary>
        static string[,] T1163_L9896 ={ {"Other non-allowable Expenses","Autres dépenses non admissibles","","","$",""},  
                                        {"Business-use-of-home expenses, T1175 Area B","Frais d'utilisation de la résidence aux fins de l'entreprise, T1175 section B","T1163P3","L9896_1","N","-1"},
                                        {"Other","Autre","T1163P3","L9896_2","Y","-1"},
                                        {"Total", "Total", "T1163P3","L9896","N","-1"}
                                      };

        /// <summary>
        /// Same layout of _1, _2 and total as FS10Line1, applied to FS10 L3.
        /// </summary>
        static string[,] FS10Line3 ={ {"Total of PPIP insurable earnings (Quebec is the province of employment)","Total des gains assurables du RPAP (la province d'emploi est le Québec)","","","$",""},  
                                      {"PPIP insurable earnings from box 56 of all your T4 slips","Gains assurables du RPAP selon la case 56 de tous vos feuillets T4","FS10","L3_1","N","-1"},
                                      {"Insurable earnings for which you did not get a T4 slip","Gains assurables pour lesquels vous n'avez pas reçu un feuillet T4","FS10","L3_2","Y","-1"},
                                      {"Total", "Total", "FS10","L3","N","-1"}
                                    };

        /// <summary>
        /// FS10 L9_1 (T4 box 18), L9_2 entered, L9 total.
        /// </summary>
        static string[,] FS10Line9 ={ {"Total of EI premiums","Total des cotisations d'assurance-emploi (AE)","","","$",""},  
                                      {"Box 18 of all your T4 slips","Case 18 de tous vos feuillets T4","FS10","L9_1","N","-1"},
                                      {"EI premiums for which you did not get a T4 slip (shown on your pay stubs)","Cotisations d'AE pour lesquelles vous n'avez pas reçu un feuillet T4 (indiquées sur vos talons de paie)","FS10","L9_2","Y","-1"},
                                      {"Total", "Total", "FS10","L9","N","-1"}
                                    };

        /// <summary>
        /// Three "N" rows from different forms (UserTaxableIncome Line249_1 and Line249_2, RC310
        /// L6517), one T691 L30 "Y" row, then the UserTaxableIncome Line249 total. The only entered
        /// row is on a different form from the total.
        /// </summary>
        static string[,] Line249 ={ {"Security options deductions","Déductions pour options d'achat de titres","","","$",""},  
                                    {"From all the T4 slips","À partir de tous les feuillets T4","UserTaxableIncome","Line249_1","N","-1"},
                                    {"From the T1212: Statement of deferred security options","À partir du T1212 : État du report des avantages liés aux options d'achat de titres","UserTaxableIncome","Line249_2","N","-1"},
                                    {"From the RC310: Election for Special Relief for Tax Deferral Election on Employee Security Options","À partir du RC310 : Choix pour allègement spécial concernant le choix en vue de reporter l'impôt lié aux options d'achat de titres pour les employés","RC310","L6517","N","-1"},
                                    {"Gifts of securities acquired under a security option plan","Dons de titres acquis dans le cadre d'une option d'achat de titres","T691","L30","Y","-1"},
                                    {"Total", "Total", "UserTaxableIncome","Line249","N","-1"}
                                  };

        /// <summary>
        /// The entered amount FS10 L12 is followed by two "B" rows, L12Over and L379Nil, and an
        /// empty "N" row. There is no total.
        /// </summary>
        static string[,] FS10Line379 ={ {"Quebec Schedule L Net business income","Revenus nets d'entreprise de l'annexe L du Québec","","","$",""},  
                                        {"Net business income (amount on line 27 of Schedule L of your income tax return for Quebec)","Revenus nets d'entreprise (montant de la ligne 27 de l'annexe L de votre déclaration de revenus du Québec)","FS10","L12","Y","-1"},
                                        {"Check to override the above calculated amount","Cochez pour outrepasser le montant calculé ci-dessus","FS10","L12Over","B","-1"},
                                        {"Check if your net business income is NIL or negative","Cochez si votre revenu net d'entreprise est NÉANT ou négatif","FS10","L379Nil","B","-1"},
                                        {"","","","","N","-1"}
                                       };

        /// <summary>
        /// T777 Line2 appears here as the first "N" row. The entered row is Line25_2 and the total
        /// is Line25_3, so no row in this table uses Line25 itself.
        /// </summary>
        static string[,] T777_Line25 ={ {"Calculation of Work-Space-in-the-Home Expenses","Calcul des frais de bureau à domicile","","","$",""},  
                                        {"Amount from line 2","Montant de la ligne 2","T777","Line2","N","-1"},
                                        {"Amount from line 207 and line 212 of your return that relates to this income","Montant des lignes 207 et 212 de votre déclaration lié à ce revenu","T777","Line25_2","Y","-1"},
                                        {"Total", "Total", "T777","Line25_3","N","-1"}
                                      };

        /// <summary>
        /// On the Netfile form: L5347_1 ("N"), L5347_2 ("Y"), then the L5347 total.
        /// </summary>
        static string[,] Netfile5347 ={ {"Exempt T4 employment income","Revenu d'emploi T4 exonéré","","","$",""},  
                                       {"The non-taxable earnings amount from T4 (Box 71) and T4 income with tax withheld (Box 81)","Montant des gains non imposables du T4 (case 71) et revenu T4 avec impôt retenu (case 81)","Netfile","L5347_1","N","-1"},
                                       {"Other non-taxable earnings amount from T4","Autres montants des gains non imposables du T4","Netfile","L5347_2","Y","-1"},
                                       {"Total", "Total", "Netfile","L5347","N","-1"}
                                      };

        /// <summary>
        /// Reached through the key "L5378". Netfile L5378_1 and L5378_2, then the L5378 total. The
        /// first French label keeps a trailing space that the English one lacks.
        /// </summary>
        static string[,] L5378 ={ {"Other exempt income received by a Canadian Indian","Autre revenu exonéré reçu par un Indien du Canada","","","$",""},  
                                  {"The amount reported in box 18 of the T4E, box 10 of T5007 (for status Indian) and the amount entered at line 232","Montant de la case 18 du T4E, case 10 du T5007 (pour Indien inscrit) et montant inscrit à la ligne 232 ","Netfile","L5378_1","N","-1"},
                                  {"Other exempt income","Autre revenu exonéré","Netfile","L5378_2","Y","-1"},
                                  {"Total", "Total", "Netfile","L5378","N","-1"}
                                 };

        /// <summary>
        /// The slip row reads T4 Line84. The entered row uses the bare UserFederalTax Line364 and
        /// the total is Line364_1, the reverse of Line212 and most other tables, where the bare
        /// name is the total.
        /// </summary>
        static string[,] Line364 ={ {"Public transit amount","Montant pour le transport en commun","","","$",""},  
                                    {"From T4 Slips","À partir des feuillets T4","T4","Line84","N","-1"},
                                    {"Other public transit amount","Autre montant pour le transport en commun","UserFederalTax","Line364","Y","-1"},
                                    {"Total", "Total", "UserFederalTax","Line364_1","N","-1"}
                                  };

        /// <summary>
        /// Reached through the key "Line437". UserTaxResult Line437_3 ("N"), then Line437_1 and
        /// Line437_2 ("Y"), closed by an empty "N" row instead of a total.
        /// </summary>
        static string[,] Line437 ={ {"Line 437 - Total income tax deducted (from all information slips)","Ligne 437 - Impôt total retenu (à partir de tous les feuillets de renseignements)","","","$",""},  
                                    {"Income tax deducted from T slips and relevé RL-1 slip","Impôt retenu à partir des feuillets T et du relevé RL-1","UserTaxResult","Line437_3","N","-1"},
                                    {"Income tax deducted from the relevés (other than RL-1)","Impôt retenu à partir des relevés (autres que le RL-1)","UserTaxResult","Line437_1","Y","-1"},
                                    {"Income from the relevés (other than RL-1) related to the above deducted tax","Revenu à partir des relevés (autres que le RL-1) lié à l'impôt retenu ci-dessus","UserTaxResult","Line437_2","Y","-1"},
                                    {"","","","","N","-1"}
                                  };

        /// <summary>
        /// Both entry labels are built from TaxEngineManager.TAX_YEARST and
        /// (TaxEngineManager.TAX_YEAR + 1) when the static fields are initialized. The parentheses
        /// make the addition numeric before it joins the string: a TAX_YEAR of 10 prints 11, not
        /// "101". Rows are UserSchedule7 Line3_1 and Line3_2, then an empty row with an empty code.
        /// </summary>
        static string[,] SK_SPP ={ {"Saskatchewan pension plan (SPP)","Régime de pension de la Saskatchewan (RPS)","","","$",""},  
                                   {"Enter the SPP contributions to your plan made from March 2, " + TaxEngineManager.TAX_YEARST + " to February 29, " + (TaxEngineManager.TAX_YEAR + 1) + " (maximum $2,500)(to be claimed at line 208):",
                                    "Inscrivez les cotisations RPS versées à votre régime du 2 mars " + TaxEngineManager.TAX_YEARST + " au 29 février " + (TaxEngineManager.TAX_YEAR + 1) + " (maximum de 2 500 $)(demandé à la ligne 208) :",
                                    "UserSchedule7","Line3_1","Y","-1"},
                                   {"Enter the SPP contributions to your spouse's plan made from March 2, " + TaxEngineManager.TAX_YEARST + " to February 29, " + (TaxEngineManager.TAX_YEAR + 1) + " (maximum $2,500)(to be claimed at line 208):",
                                    "Inscrivez les cotisations RPS versées au régime de votre conjoint du 2 mars " + TaxEngineManager.TAX_YEARST + " au 29 février " + (TaxEngineManager.TAX_YEAR + 1) + " (maximum de 2 500 $)(demandé à la ligne 208) :",
                                    "UserSchedule7","Line3_2","Y","-1"},
                                   {"","","","","","-1"}
                                 };

        /// <summary>
        /// Labels embed TAX_YEARST in the same way as SK_SPP. T1206 L5572 and Line1_1, both "Y",
        /// then the T1206 Line1 total.
        /// </summary>
        static string[,] L6835 ={ {"Federal tax on split income- Line 6835","Impôt fédéral sur le revenu fractionné - Ligne 6835","","","$",""},  
                                  {"Eligible dividends paid before July 1, " + TaxEngineManager.TAX_YEARST,"Dividendes admissibles payés avant le 1er juillet " + TaxEngineManager.TAX_YEARST,"T1206","L5572","Y","-1"},
                                  {"Eligible dividends paid on or after July 1, " + TaxEngineManager.TAX_YEARST + " and other than eligible dividents","Dividendes admissibles payés le 1er juillet ou après " + TaxEngineManager.TAX_YEARST + " et autres que les dividendes admissibles","T1206","Line1_1","Y","-1"},
                                  {"Total", "Total", "T1206","Line1","N","-1"}
                                 };

        /// <summary>
        /// The only table changed at run time: Show_T1032LineM rewrites [1, 4], the code of the
        /// L6804_1 row, before each display. Its closing row has empty labels yet names T1032
        /// L6804, while most tables' blank closing rows leave form and field empty.
        /// </summary>
        static string[,] T1032LineM ={ {"Step 5:  Income tax deducted (line M)","Étape 5 : Impôt retenu (ligne M)","","","$",""},  
                                       {"Tax deducted from T Slips","Impôt retenu calculé a partir des feuillets T","T1032","L6804_1","Y","-1"},
                                       {"The part of the above amount that relates to non-eligible pension income","Partie du montant ci-dessus lié au revenu de pension non admissible","T1032","L6804_2","Y","-1"},
                                       {"Other tax deducted that relates to the amount on line A of T1032","Autre impôt retenu lié au montant de la ligne A du T1032","T1032","L6804_3","Y","-1"},
                                       {"","","T1032","L6804","N","-1"}
                                     };

        /// <summary>
        /// The form name is written "NETFILE" here, while Netfile5347 and L5378 use "Netfile". Rows
        /// are L5363_1 ("N"), L5363_2 ("Y") and the L5363 total.
        /// </summary>
        static string[,] L5363 ={ {"Canadian Indians with exempt income","Indiens du Canada ayant un revenu exonéré","","","$",""},   
                                  {"Exempt T4 income","Revenu T4 exonéré","NETFILE","L5363_1","N","-1"},
                                  {"Exempt Self-Employed Earnings","Revenu exonéré d'un travail indépendant","NETFILE","L5363_2","Y","-1"},
                                  {"Total", "Total", "NETFILE","L5363","N","-1"}
                                 };

        /// <summary>
        /// Starts from UserTaxableIncome Line253 ("N"), adds a T691 L237_2 "Y" row, and closes with
        /// an empty "N" row.
        /// </summary>
        static string[,] T691L137 ={ {"2001 through 2012 unapplied net capital losses","Pertes en capital nettes de 2001 à 2012 non appliquées","","","$",""},  
                                     {"Amount of line 253","Montant de la ligne 253","UserTaxableIncome","Line253","N","-1"},
                                     {"Minus pre-2001 unapplied net capital losses","Moins les pertes en capital nettes d'avant 2001 non appliquées","T691","L237_2","Y","-1"},
                                     {"","","","","N","-1"}
                                   };

        /// <summary>
        /// Mixes forms: TP_D Line101_1 and Line101_2, and QC_NETFILE Line101_3. Ends with an empty
        /// "N" row, not a total.
        /// </summary>
        static string[,] TP1Line101 ={ {"Employment income","Revenus d’emploi","","","$",""},  
                                       {"From RL slips","À partir des relevés RL","TP_D","Line101_1","N","-1"},
                                       {"Amount related to the deferred Taxation of Security Option Benefits","Montant lié au report de l’imposition d’un avantage lié à une option d’achat de titres","TP_D","Line101_2","Y","-1"},
                                       {"The total of the amounts of box L-2 of Relevé 1","Total des montants de la case L-2 du relevé 1","QC_NETFILE","Line101_3","Y","-1"},
                                       {"","","","","N","-1"}
                                     };

        /// <summary>
        /// Reached through the key "TPD102", not its own name. TP_D Line102_1 ("N") and Line102_2
        /// ("Y"), then an empty closing row.
        /// </summary>
        static string[,] TP1Line102 ={ {"Taxable benefit, included on line 101","Avantage imposable, inclus à la ligne 101","","","$",""},  
                                       {"From RL slips","À partir des relevés RL","TP_D","Line102_1","N","-1"},
                                       {"Other Taxable benefit","Autre avantage imposable","TP_D","Line102_2","Y","-1"},
                                       {"","","","","N","-1"}
                                     };

        /// <summary>
        /// Both rows carry "Y", including the one labelled as coming from T4 box 87 (TP_D Line390).
        /// The second row is QC_NETFILE L390_1, for hours.
        /// </summary>
        static string[,] TPLine390 ={ {"Volunteer firefighter","Pompier volontaire","","","$",""},  
                                      {"From T4 (Box 87) slips","À partir des feuillets T4 (case 87)","TP_D","Line390","Y","-1"},
                                      {"Enter the number of hours worked as a volunteer firefighter","Inscrivez le nombre d’heures travaillées à titre de pompier volontaire ","QC_NETFILE","L390_1","Y","-1"},
                                      {"","","","","N","-1"}
                                    };
        /// <summary>
        /// Suffixes run _1 to _4 and then _6, with no _5 row. The "T" description row is Line1071,
        /// with no underscore, and the total is TP_D Line107.
        /// </summary>
        static string[,] TP1Line107 ={ {"Other employment income","Autre revenu d’emploi","","","$",""},  
                                       {"Tips not included on the RL-1 slip","Pourboires non déclarés sur le relevé RL-1","TP_D","Line107_1","Y","-1"},
                                       {"Wage loss replacement benefits (box O of the RL-1 slip)","Prestations d’assurance-salaire (case O du relevé RL-1)","TP_D","Line107_2","N","-1"},
                                       {"Amounts allocated or paid under a profit-sharing plan","Montants attribués ou versés en vertu d’un régime de participation aux bénéfices","TP_D","Line107_3","N","-1"},
                                       {"GST and QST rebates","Remboursements de la TPS et de la TVQ","TP_D","Line107_4","Y","-1"},
                                       {"Other employment income","Autre revenu d’emploi","TP_D","Line107_6","Y","-1"},
                                       {"Describe the other employment income","Décrivez l'autre revenu d’emploi","TP_D","Line1071","T","-1"},
                                       {"Total", "Total", "TP_D","Line107","N","-1"}
                                     };

        /// <summary>
        /// TP_D Line231_1 from RL-15, two entered rows (_2 and _3), then the Line231 total.
        /// </summary>
        static string[,] TP1Line231 ={ {"Carrying charges and interest expenses","Frais financiers et frais d’intérêts","","","$",""},  
                                       {"From RL-15 slip","À partir du relevé RL-15","TP_D","Line231_1","N","-1"},
                                       {"Other carrying charges","Autres frais financiers","TP_D","Line231_2","Y","-1"},
                                       {"Other interest expenses","Autres frais d’intérêts","TP_D","Line231_3","Y","-1"},
                                       {"Total", "Total", "TP_D","Line231","N","-1"}
                                     };

        /// <summary>
        /// TP_D Line130_1 ("N"), Line130_2 ("Y"), then the Line130 total.
        /// </summary>
        static string[,] TP1Line130 ={ {"Interest and other investment income","Intérêts et autres revenus de placements","","","$",""},  
                                       {"From RL slips","À partir des relevés RL","TP_D","Line130_1","N","-1"},
                                       {"Other investment income","Autres revenus de placements","TP_D","Line130_2","Y","-1"},
                                       {"Total", "Total", "TP_D","Line130","N","-1"}
                                     };

        /// <summary>
        /// The parts are on TP_D148, but the total is TP_D Line148, so parts and total sit on
        /// different forms. Row order is Line1 to Line4, Line6, Line7, then the entered Line5 and
        /// the "T" row Line1481.
        /// </summary>
        static string[,] TP1Line148 ={ {"Income replacement indemnities and net federal supplements","Indemnités de remplacement du revenu et versement net des suppléments fédéraux","","","$",""},  
                                       {"Workers’ compensation received from CSST","Indemnités pour accident du travail reçues de la CSST","TP_D148","Line1","N","-1"},
                                       {"Indemnities received further to a precautionary cessation of work","Indemnités pour retrait préventif","TP_D148","Line2","N","-1"},
                                       {"Indemnities received from SAAQ further to a traffic accident","Indemnités pour accident de la route reçues de la SAAQ","TP_D148","Line3","N","-1"},
                                       {"Financial assistance received further to a means test","Aide financière reçue à la suite d’un examen des ressources","TP_D148","Line4","N","-1"},
                                       {"Income replacement indemnities or compensation for the loss of financial support received under a law of Canada or a province other than Québec","Indemnités de remplacement du revenu ou compensation pour la perte d’un soutien financier reçues en vertu d’une loi du Canada ou d’une autre province que le Québec","TP_D148","Line6","N","-1"},
                                       {"Net federal supplements","Versement net des suppléments fédéraux","TP_D148","Line7","N","-1"},
                                       {"Other indemnities","Autres indemnités","TP_D148","Line5","Y","-1"},
                                       {"Nature of the other indemnities","Nature des autres indemnités","TP_D148","Line1481","T","-1"},
                                       {"Total", "Total", "TP_D","Line148","N","-1"}
                                     };

        /// <summary>
        /// Twenty-one rows on TP_D154, counting the heading and the closing row. One "T" row
        /// (Line3_3) sits between Line3_2 and Line4, and a second "T" row, L1541, comes just before
        /// the empty "N" closer. There is no total row.
        /// </summary>
        static string[,] TP1Line154 ={ {"Other income (see the guide)","Autre revenu (consultez le guide)","","","$",""},  
                                       {"Scholarships and bursaries","Bourses d’études","TP_D154","Line1","N","-1"},
                                       {"Income supplement received under a government work-incentive project","Supplément de revenu reçu dans le cadre d’un programme gouvernemental d’incitation au travail","TP_D154","Line2","N","-1"},
                                       {"Other income (box O of the RL-1 slip)","Autre revenu (case O du relevé RL-1)","TP_D154","Line3","N","-1"},
                                       {"Net amount of research grants (see line 154, point 3(j), in the guide)","Montant net des subventions de recherche (voir la ligne 154 du guide, paragraphe j du point 3)","TP_D154","Line3_1","N","-1"},
                                       {"Amount of expenses related to the research grants","Montant des dépenses liées aux subventions de recherche","TP_D154","Line3_2","Y","-1"},
                                       {"Describe the type of expenses related to the research grants","Décrivez le type de dépenses liées aux subventions de recherche","TP_D154","Line3_3","T","-1"},
                                       {"Refund of unused RRSP contributions","Remboursement des cotisations inutilisées versées à un REER","TP_D154","Line4","N","-1"},
                                       {"Recovery of a deduction for contributions to a spousal RRSP","Recouvrement d’une déduction pour les cotisations versées à un REER de conjoint","TP_D154","Line5","Y","-1"},
                                       {"Other income (box C of the RL-2 slip)","Autre revenu (case C du relevé RL-2)","TP_D154","Line6","N","-1"},
                                       {"Other income (boxes D, E, G, H and K of the RL-2 slip)","Autre revenu (cases D, E, G, H et K du relevé RL-2)","TP_D154","Line7","N","-1"},
                                       {"Other income (boxes B and G of the RL-16 slip)","Autre revenu (cases B et G du relevé RL-16)","TP_D154","Line8","N","-1"},
                                       {"Amounts withdrawn from an RRSP under the HBP or LLP","Montants retirés d’un REER dans le cadre du RAP ou du REEP","TP_D154","Line9","N","-1"},
                                       {"Amounts not repaid under the HBP or the LLP","Montants non remboursés dans le cadre du RAP ou du REEP","TP_D154","Line10","N","-1"},
                                       {"Recovery of resource deductions","Recouvrement des déductions liées aux ressources","TP_D154","Line11","Y","-1"},
                                       {"Wage Earner Protection Program (WEPP) payments","Prestations du Programme de protection des salariés (PPS)","TP_D154","Line12","N","-1"},
                                       {"Recovery of deductions for the purchase of tools","Recouvrement des déductions pour achat d’outils","TP_D154","Line13","N","-1"},
                                       {"Recovery of deductions for an SME Growth Stock Plan","Recouvrement des déductions pour un régime Actions-croissance PME (Accro PME)","TP_D154","Line14","N","-1"},
                                       {"Other taxable income that is not reported elsewhere in your return","Autres revenus imposables que vous ne devez pas inscrire ailleurs dans la déclaration","TP_D154","Line15","Y","-1"},
                                       {"Describe the type of the other income","Décrivez le type des autres revenus","TP_D154","L1541","T","-1"},
                                       {"","","","","N","-1"}
                                     };

        /// <summary>
        /// TP_D Line205_1 from RL slips, Line205_2 entered, then the Line205 total.
        /// </summary>
        static string[,] TP1Line205 ={ {"TP1 Line 205 - Registered pension plan (RRP) deduction","TP1 Ligne 205 - Déduction pour régimes de pension agréés (RPA)","","","$",""},  
                                       {"Computed from the RL Slips","Calculé à partir des relevés RL","TP_D","Line205_1","N","-1"},
                                       {"Other","Autre","TP_D","Line205_2","Y","-1"},
                                       {"Total", "Total", "TP_D","Line205","N","-1"}
                                     };

        /// <summary>
        /// Parts Line1 to Line9, Line12 and Line13 on TP_D207, with no Line10 or Line11 rows, then
        /// the "T" row Line2071. The total is on TP_D Line207, a different form from the parts.
        /// </summary>
        static string[,] TP1Line207 ={ {"TP1 Line 207 - Employment expenses and deductions","TP1 Ligne 207 - Dépenses d’emploi et déductions liées à l’emploi","","","$",""},  
                                       {"Expenses as a forestry worker (form to fill TP-78-V)","Dépenses comme travailleur forestier (formulaire à remplir TP-78-V)","TP_D207","Line1","N","-1"},
                                       {"Expenses as an employee of a transport business (form to fill TP-66-V)","Dépenses comme employé d'une entreprise de transport (formulaire à remplir TP-66-V)","TP_D207","Line2","Y","-1"},
                                       {"Expenses as a salaried musician (form to fill TP-78.4-V)","Dépenses comme musicien salarié (formulaire à remplir TP-78.4-V)","TP_D207","Line3","N","-1"},
                                       {"Residence deduction for a member of the clergy or a religious order (form to fill TP-76-V)","Déduction pour résidence d’un membre du clergé ou d’un ordre religieux (formulaire à remplir TP-76-V)","TP_D207","Line4","Y","-1"},
                                       {"Expenses as an employee who earns commissions (form to fill TP-59-V)","Dépenses comme employé à la commission (formulaire à remplir TP-59-V)","TP_D207","Line5","N","-1"},
                                       {"Deduction for the purchase of tools (form to fill TP-75.2-V)","Déduction pour achat d’outils (formulaire à remplir TP-75.2-V)","TP_D207","Line6","N","-1"},
                                       {"Expenses as an employee required to pay certain expenses (form to fill TP-59-V)","Dépenses comme employé tenu de s’acquitter de certaines dépenses (formulaire à remplir TP-59-V)","TP_D207","Line7","N","-1"},
                                       {"Deduction for professional liability insurance", "Déduction pour assurance responsabilité professionnelle", "TP_D207","Line8","Y","-1"},
                                       {"Deduction for legal fees", "Déduction pour frais juridiques", "TP_D207","Line9","N","-1"},
                                       {"Deduction for a repayment of salary, wages or wage loss replacement benefits", "Déduction pour remboursement de salaire ou de prestations d’assurance-salaire", "TP_D207","Line12","Y","-1"},
                                       {"Other employment expenses or deductions", "Autres dépenses d’emploi ou déductions liées à l’emploi","TP_D207","Line13","Y","-1"},
                                       {"Describe the employment expenses", "Décrivez les dépenses d’emploi", "TP_D207","Line2071","T","-1"},
                                       {"Total", "Total", "TP_D","Line207","N","-1"}
                                     };

        /// <summary>
        /// TP_B Line61 entered and a "T" landlord row Line61_1. There is no total.
        /// </summary>
        static string[,] TPBLine61 ={ {"Amount of your rent","Montant de votre loyer","","","$",""},  
                                      {"Amount of your rent","Montant de votre loyer","TP_B","Line61","Y","-1"},
                                      {"Landlord information","Information sur le locateur","TP_B","Line61_1","T","-1"},
                                      {"","","","","N","-1"}
                                    };

        /// <summary>
        /// TP_B Line62_1 from RL-4, Line62_2 entered, then the Line62 total.
        /// </summary>
        static string[,] TPBLine62 ={ {"Line 62: Property taxes","Ligne 62 : Impôts fonciers","","","$",""},  
                                      {"Amount from the RL-4 slip","Montant provenant du relevé RL-4","TP_B","Line62_1","N","-1"},
                                      {"Amount not included on the RL-4 slip","Montant non inclus sur le relevé RL-4","TP_B","Line62_2","Y","-1"},
                                      {"Total", "Total", "TP_B","Line62","N","-1"}
                                    };

        /// <summary>
        /// TP_L Line29_1 from RL-16 box E, Line29_2, then the Line29 total.
        /// </summary>
        static string[,] TPLLine29 ={ {"Income from a partnership of which you were a specified member and foreign income","Revenus provenant d’une société de personnes dans laquelle vous étiez un associé déterminé et revenus étrangers","","","$",""},  
                                      {"Amount from RL-16 slip, box E","Montant provenant du relevé RL-16, case E","TP_L","Line29_1","N","-1"},
                                      {"Other","Autre","TP_L","Line29_2","Y","-1"},
                                      {"Total", "Total", "TP_L","Line29","N","-1"}
                                    };

        /// <summary>
        /// A "B" row L21_1 and an entered row Line21_1, both on TP_B. These are two separate fields
        /// whose names differ only by the prefix "L" against "Line".
        /// </summary>
        static string[,] TPBLine21 ={ {"Additional amount for a person living alone (single-parent family)","Montant additionnel pour personne vivant seule (famille monoparentale)","","","$",""},  
                                      {"Check if you are elegible for this credit","Cochez si vous êtes admissible à ce crédit","TP_B","L21_1","B","-1"},
                                      {"Number of months for which you were entitled to the child assistance payment from the Régie des rentes du Québec","Nombre de mois pour lesquels vous aviez droit au paiement de Soutien aux enfants versé par la Régie des rentes du Québec","TP_B","Line21_1","Y","-1"},
                                      {"","","","","N","-1"}
                                    };

        /// <summary>
        /// Reached through the key "TP80P". Fields pair Line15_n with Line25_n: the _1 rows are "N"
        /// and the _2 rows are "Y". They are followed by the "T" row L251 and an empty closer.
        /// </summary>
        static string[,] TPLLine15 ={ {"Profession income","Revenus de profession","","","$",""},  
                                      {"Profession gross income (TP-80-V)","Revenus bruts de profession (TP-80-V)","TP_L","Line15_1","N","-1"},
                                      {"Profession net income (TP-80-V)","Revenus nets de profession (TP-80-V)","TP_L","Line25_1","N","-1"},
                                      {"Profession gross income (relevé 15)","Revenus bruts de profession (relevé 15)","TP_L","Line15_2","Y","-1"},
                                      {"Profession net income (relevé 15)","Revenus nets de profession (relevé 15)","TP_L","Line25_2","Y","-1"},
                                      {"Partnership identification number (relevé 15)","Numéro d’identification de la société de personnes (relevé 15)","TP_L","L251","T","-1"},
                                      {"","","","","N","-1"}
                                    };

        /// <summary>
        /// Line287_1 and Line287_2 ("N"), Line287_3 ("Y"), the "T" row L2871, then the Line287
        /// total, all on TP_D.
        /// </summary>
        static string[,] TPDLine287 ={ {"Deductions for certain income","Déductions pour certains revenus","","","$",""},  
                                       {"Deduction for a Stock Savings Plan II (SSP II)(TP-965.55-V)","Déduction pour un régime d’épargne-actions II (REA II)(TP-965.55-V)","TP_D","Line287_1","N","-1"},
                                       {"Deduction for the Cooperative Investment Plan (CIP)(TP-965.32-V)","Déduction relative au régime d’investissement coopératif (RIC)(TP-965.32-V)","TP_D","Line287_2","N","-1"},
                                       {"Additional deduction for Quebec resources","Déduction additionnelle relative aux ressources québécoises","TP_D","Line287_3","Y","-1"},
                                       {"Specify the nature of the strategic investments","Précisez la nature des investissements stratégiques","TP_D","L2871","T","-1"},
                                       {"Total", "Total", "TP_D","Line287","N","-1"}
                                     };
        /// <summary>
        /// The first entered row uses the bare field Line289 and the total is Line289T, so here the
        /// bare name is a part, not the total.
        /// </summary>
        static string[,] TPDLine289 ={ {"Non-capital losses from other years","Pertes autres que des pertes en capital d’autres années","","","$",""},  
                                       {"Limited partnership loss","Perte comme commanditaire","TP_D","Line289","Y","-1"},
                                       {"Other non-capital losses from other years","Autres pertes autres que des pertes en capital d’autres années","TP_D","Line289_1","Y","-1"},
                                       {"Total", "Total", "TP_D","Line289T","N","-1"}
                                     };

        /// <summary>
        /// Nine TP_D276 parts, Line1 to Line9, plus the "T" row L2761. The total is on TP_D Line276
        /// rather than TP_D276.
        /// </summary>
        static string[,] TPDLine276 ={ {"Adjustment of deductions","Rajustement des déductions","","","$",""},  
                                       {"Repayment of social assistance payments or similar financial assistance","Remboursement de prestations d’assistance sociale ou de toute aide financière semblable","TP_D276","Line1","N","-1"},
                                       {"Repayment of net federal supplements or income replacement indemnities","Remboursement d’un versement net des suppléments fédéraux ou d’indemnités de remplacement du revenu","TP_D276","Line2","N","-1"},
                                       {"Repayment of a scholarship, bursary or similar financial assistance","Remboursement d’une bourse d’études ou de toute aide financière semblable","TP_D276","Line3","N","-1"},
                                       {"Repayment of support","Remboursement d’une pension alimentaire","TP_D276","Line4","N","-1"},
                                       {"Support-payment arrears","Arrérages de pension alimentaire","TP_D276","Line5","Y","-1"},
                                       {"Repayment of an amount included in your income for a previous year and deducted from your taxable income for that year","Remboursement d’une somme incluse dans votre revenu d’une année passée et déduite de votre revenu imposable de cette année passée","TP_D276","Line6","Y","-1"},
                                       {"Recovery of deductions for patronage dividends received from a cooperative","Recouvrement des déductions pour ristournes reçues d’une coopérative","TP_D276","Line7","Y","-1"},
                                       {"Income-averaging measure for owners of woodlots","Mesure d’étalement du revenu pour propriétaires de boisés","TP_D276","Line8","Y","-1"},
                                       {"Adjustment of other investment expenses (Schedule N)","Rajustement des autres frais de placements (annexe N)","TP_D276","Line9","N","-1"},
                                       {"Specify the nature of adjustment of other investment expenses","Précisez la nature du rajustement des autres frais de placements","TP_D276","L2761","T","-1"},
                                       {"Total", "Total", "TP_D","Line276","N","-1"}
                                     };
        /// <summary>
        /// One entered amount, TP_D Line290, then five "T" rows L2901 to L2905 and an empty closer.
        /// There is no total.
        /// </summary>
        static string[,] TPDLine290 ={ {"Net capital losses from other years","Pertes nettes en capital d’autres années","","","$",""},  
                                       {"Total net capital losses from other years","Total des pertes nettes en capital d’autres années","TP_D","Line290","Y","-1"},
                                       {"Enter the first year of the losses","Inscrivez la première année des pertes","TP_D","L2901","T","-1"},
                                       {"Enter the second year of the losses","Inscrivez la deuxième année des pertes","TP_D","L2902","T","-1"},
                                       {"Enter the third year of the losses","Inscrivez la troisième année des pertes","TP_D","L2903","T","-1"},
                                       {"Enter the fourth year of the losses","Inscrivez la quatrième année des pertes","TP_D","L2904","T","-1"},
                                       {"Enter the fifth year of the losses","Inscrivez la cinquième année des pertes","TP_D","L2905","T","-1"},
                                       {"","","","","N","-1"}
                                     };


        /// <summary>
        /// Despite the TPB in the table's name, every field here is on TP_D: Line295_1 to Line295_5
        /// and the Line295 total.
        /// </summary>
        static string[,] TPBLine295 ={ {"Deductions for certain income","Déductions pour certains revenus","","","$",""},  
                                       {"Deduction for certain benefits","Déduction pour certaines prestations","TP_D","Line295_1","N","-1"},
                                       {"Deduction for scholarships, bursaries or similar financial assistance","Déduction pour bourses d’études ou toute aide financière semblable","TP_D","Line295_2","N","-1"},
                                       {"Deduction for assistance received for the payment of tuition fees","Déduction pour aide au paiement de frais de scolarité","TP_D","Line295_3","Y","-1"},
                                       {"Deduction for split income of a child","Déduction pour revenu fractionné d’un enfant","TP_D","Line295_4","N","-1"},
                                       {"Other deductions for certain income","Autres déductions pour certains revenus","TP_D","Line295_5","Y","-1"},
                                       {"Total", "Total", "TP_D","Line295","N","-1"}
                                     };

        /// <summary>
        /// Spans two forms: UserSchedule9 NonElig and TP_D Line393_1, both "Y". There is no total.
        /// </summary>
        static string[,] TP1Line393 ={ {"Adjust the claim of the provincial return","Rajuster le montant demandé de la déclaration provinciale","","","$",""},  
                                       {"Enter the non eligible federal amount","Inscrivez le montant fédéral non admissible","UserSchedule9","NonElig","Y","-1"},
                                       {"Enter the non eligible provincial amount","Inscrivez le montant provincial non admissible","TP_D","Line393_1","Y","-1"},
                                       {"","","","","N","-1"}
                                     };

        /// <summary>
        /// TP_D Line443_1 to Line443_6, the QC_NETFILE "T" row L4431, then the TP_D Line443 total.
        /// Among the parts, only Line443_6 is "N".
        /// </summary>
        static string[,] TPLLine443 ={ {"Special taxes","Impôts spéciaux","","","$",""},  
                                       {"Special tax related to the Québec education savings incentive (QESI)","Impôt spécial relatif à l’Incitatif québécois à l’épargne-études (IQEE)","TP_D","Line443_1","Y","-1"},
                                       {"Special tax related to a registered education savings plan (RESP)","Impôt spécial relatif à un régime enregistré d’épargne-études (REEE)","TP_D","Line443_2","Y","-1"},
                                       {"Special tax related to the non-purchase of replacement shares in a labour-sponsored fund","Impôt spécial relatif au non-achat d’actions de remplacement d’un fonds de travailleurs","TP_D","Line443_3","Y","-1"},
                                       {"Special tax on split income of a child","Impôt spécial sur le revenu fractionné d’un enfant","TP_D","Line443_4","Y","-1"},
                                       {"Special tax on amounts from an income-averaging annuity for artists","Impôt spécial pour rente d’étalement pour artiste","TP_D","Line443_5","Y","-1"},
                                       {"Special Tax Relief Related to the Deferred Taxation of Security Option Benefits (TP-1129-V)","Impôt spécial concernant le report de l’imposition d’un avantage lié à une option d’achat de titres (TP-1129-V)","TP_D","Line443_6","N","-1"},
                                       {"Describe the type of the Special taxes","Décrivez le type d'impôt spécial","QC_NETFILE","L4431","T","-1"},
                                       {"Total", "Total", "TP_D","Line443","N","-1"}
                                     };

        /// <summary>
        /// The prescription-drug label embeds TAX_YEARST when the static fields are initialized.
        /// Rows draw on TP_B L36_2 and TP_K Line98, then TP_B L36_5, L36_3 and L36_4. The last
        /// three are "Y", and there is no total.
        /// </summary>
        static string[,] QCMED ={ {"Québec additional provincial expenses","Dépenses provinciales additionnelles du Québec","","","$",""},  
                                   {"Payments made to an insurer or a group insurance plan (RL-1[box J] or RL-22[box B])","Versements faits à un assureur ou à un régime d’assurance collective (RL-1[case J] ou RL-22[case B])","TP_B","L36_2","N","-1"},
                                   {"Premium payable under the Québec prescription drug insurance plan for " + TaxEngineManager.TAX_YEARST,"Cotisation à payer en vertu du régime d’assurance médicaments du Québec pour " + TaxEngineManager.TAX_YEARST,"TP_K","Line98","N","-1"},
                                   {"Enter the amount already included and related to the housing cost paid for a home and long-term care centre dues to an infirmity","Inscrivez le montant déjà inclus et lié aux frais d’hébergement dans un C.H.S.L.D. en raison d’une invalidité","TP_B","L36_5","Y","-1"},
                                   {"Other eligible medical expenses (see line 381 in the guide)","Autres frais médicaux admissibles (voir la ligne 381 du guide)","TP_B","L36_3","Y","-1"},
                                   {"Less non eligible medical expenses","Moins les frais médicaux non admissibles","TP_B","L36_4","Y","-1"},
                                   {"","","","","N","-1"}
                                 };

        /// <summary>
        /// The closing row has empty labels and an empty form but still names the field Line241.
        /// The middle row is on QC_NETFILE, while the others are on TP_D.
        /// </summary>
        static string[,] TP1Line241 ={ {"Deduction for exploration and development expenses","Déduction pour frais d’exploration et d'aménagement","","","$",""},  
                                       {"Deduction for exploration and development expenses (see the guide)","Déduction pour frais d’exploration et d'aménagement (voir le guide)","TP_D","Line241_1","N","-1"},
                                       {"Less non eligible deductions for Quebec return","Moins les déductions non admissibles pour la declaration du Québec","QC_NETFILE","Line241_3","Y","-1"},
                                       {"Enter any additional provincial deductions related to exploration in Québec","Inscrivez les déductions provinciales supplémentaires liées aux frais d’exploration au Québec","TP_D","Line241_2","Y","-1"},
                                       {"","","","Line241","N","-1"}
                                     };
        
        /// <summary>
        /// Marked "0" in column 5 and sent with a row number by Show_TP128L246. The entered row is
        /// the bare L246 and the total is L246_T, both on TP128.
        /// </summary>
        static string[,] TP128_L246 ={ {"Line 246: Other expenses","Ligne 246 : Autres dépenses","","","$",""},  
                                       {"From T776 (lines 9281, 8810, 9200)","À partir du T776 (lignes 9281, 8810, 9200)","TP128","L246_1","N","0"},
                                       {"Other expenses","Autres dépenses","TP128","L246","Y","0"},
                                       {"Total", "Total", "TP128","L246_T","N","0"}
                                     };

        /// <summary>
        /// Same layout as TP128_L246, using L346_1, L346 and L346_T; sent by Show_TP128L346.
        /// </summary>
        static string[,] TP128_L346 ={ {"Line 346: Other expenses-Personal portion","Ligne 346 : Autres dépenses-Partie personnelle","","","$",""},  
                                       {"From T776 (lines 9281, 8810, 9200)","À partir du T776 (lignes 9281, 8810, 9200)","TP128","L346_1","N","0"},
                                       {"Other personal portion","Autre partie personnelle","TP128","L346","Y","0"},
                                       {"Total", "Total", "TP128","L346_T","N","0"}
                                     };
		#endregion
    }
}
