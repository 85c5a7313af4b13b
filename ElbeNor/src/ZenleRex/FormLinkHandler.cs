/*
 * Routes link clicks from tax forms to the action each link name asks for, and copies Schedule 12
 * data to a spouse's return. GotoForm takes a link name and a sender, usually the form component
 * that was clicked, and switches on the name. Most names call one method on the IFormLinkDriver or
 * on T1AdditionalInputManager, while a few read or write data through the current engine manager.
 * A name not matched by any case is offered to T1AdditionalInputManager.ShowAdditionalInfo and, if
 * that declines it, is added as a new form. The engine manager is fetched from TaxApplication on
 * every use through the taxEngine property, so the class keeps no engine reference of its own.
 * CopyFS12ToSpouceReturn is reached from the FS12CP link and moves Schedule 12 attachment rows and
 * two summary lines into the linked spouse return.
 */
namespace ZenleRex
{
    using ZenleRex.TaxEngine;

    /// <summary>
    /// This is the funnel through which all forms will funnel their LinkEvents.
    /// </summary>
    public class FormLinkHandler
    {
        #region Class Variables
        /// <summary>
        /// Form name lookup table.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, int> formLookup;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="FormLinkHandler"/> class.
        /// </summary>
        public FormLinkHandler() 
        {
        }
        #region Instance Properties


        /// <summary>
        /// taxEngine - this is a special name in the C# code which is not defined within the
        /// class. Therefore, it is the engineMgr that is being used by the active form.
        /// </summary>
        /// <value>The engine mgr.</value>
        private static TaxEngineManager taxEngine
        {
            get 
            { 
                // The manager is read on every access rather than stored. Each case below
                // therefore acts on whichever return is current when the link is clicked, and a
                // switch of the active return between two clicks is picked up with no reset here.
                return TaxApplication.CurrentEngineManager; 
            }
        }
        #endregion
        #region Support Functions

        /// <summary>
        /// Determines whether the specified value is zero within tolerance.
        /// </summary>
        /// <param name="val">The val.</param>
        /// <returns><c>true</c> if the value is within tolerance of zero, <c>false</c> otherwise.</returns>
        private static bool Zero(double val)
        {
            // Both bounds are exclusive at one millionth: 0.0000005 and -0.0000009 count as zero,
            // while exactly 0.000001 does not. The SpsInc case uses this so that a net income
            // stored as a tiny rounding residue is still treated as not entered.
            return (val > -1e-06) && (val < 1e-06);
        }

        #endregion
        #region Form Support Functions

        /// <summary>
        /// Copies the FS12 to spouce return.
        /// </summary>
        /// <param name="engineMgr">The engine mgr.</param>
        public static void CopyFS12ToSpouceReturn(TaxEngineManager  engineMgr)
        {
            // The attachment rows are copied cell by cell through the spouse manager first, and
            // two Schedule 12 lines are set on the spouse's row afterwards. If a write fails
            // partway, the spouse return keeps whatever attachment cells were already set.
            try 
            {
                // Throws when no spouse engine is linked; the catch below passes it on to the
                // caller, so a copy without a linked return is reported.
                TaxEngineManager spMgr = engineMgr.SpouseEngineMgr;

                // FS12 60 Family Members
                TaxDataRep.FS12Row fs12Amt = engineMgr.DataCache.FS12.Rows[0] as TaxDataRep.FS12Row;
                // Both returns are read at row 0, so each must already hold an FS12 row; an empty
                // table throws and the catch below passes it on to the caller.
                TaxDataRep.FS12Row fs12SpAmt = spMgr.DataCache.FS12.Rows[0] as TaxDataRep.FS12Row;

                // Each spouse-side row is addressed by passing this row's Seq value to SetData,
                // not by the row's position in this table.
                foreach (TaxDataRep.FS12AttRow fs12AttRow in engineMgr.DataCache.FS12Att.Rows)
                {
                    int seq = -1;

                    // A row with no Seq has no key to address it on the spouse return, so the
                    // whole row is skipped and none of its cells are copied.
                    if (fs12AttRow.IsSeqNull())
                    {
                        continue;
                    }

                    seq = fs12AttRow.Seq;

                    foreach (System.Data.DataColumn col in engineMgr.DataCache.FS12Att.Columns)
                    {
                        // Seq is already carried as the row argument of SetData, and SIN is left
                        // out, so this copy never writes the SIN column on the spouse side.
                        if (col.ColumnName.Equals("Seq") || col.ColumnName.Equals("SIN"))
                        {
                            continue;
                        }

                        // Null cells are not sent, so a blank cell here leaves the spouse's
                        // existing value in place instead of clearing it.
                        if (!fs12AttRow.IsNull(col))
                        {
                            spMgr.SetData("FS12Att", col.ColumnName, seq, fs12AttRow[col]);
                        }
                    }
                }

                // The two summary lines are assigned straight onto the spouse's typed FS12 row
                // read above, not through SetData like the attachment cells.
                fs12SpAmt.Line2 = fs12Amt.Line2;
                fs12SpAmt.Line4 = fs12Amt.Line5;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        #endregion

        /// <summary>
        /// GotoForms the specified _driver.
        /// </summary>
        /// <param name="_driver">The _driver.</param>
        /// <param name="sender">The sender.</param>
        /// <param name="toForm">To form.</param>
        public static void GotoForm(IFormLinkDriver _driver, object sender, string toForm)
        {
            // Link names are matched exactly, including case. For example, 'naics' is lower case
            // while 'TPS' is upper case, and a name that differs only in case falls through to the
            // default branch.
            switch (toForm)
            {
                case "T1P1":
                    {
                        // The four T1 page links map to zero-based page indexes, so T1P1 opens
                        // page index 0 and T1P4 opens index 3.
                        _driver.T1Page(0);
                        break;
                    }

                case "T1P2":
                    {
                        _driver.T1Page(1);
                        break;
                    }

                case "T1P3":
                    {
                        _driver.T1Page(2);
                        break;
                    }

                case "T1P4":
                    {
                        _driver.T1Page(3);
                        break;
                    }

                case "T776Copy":
                    {
                        try
                        {
                            // The busy cursor is set before the prompt and cleared in the finally
                            // block, so it is reset whether the user declines, the copy runs or
                            // the copy throws. There is no catch here, so an exception from the
                            // copy still reaches the caller after the cursor is restored.
                            _driver.SetCursor(true);

                            // Only a clicked form component carries the T776 row. With any other
                            // sender, nothing is asked and nothing is copied.
                            Graphics.TaxFormWinFormComponent comp = sender as Graphics.TaxFormWinFormComponent;

                            if (comp != null)
                            {
                                // The row is zero-based but the prompt shows it one-based: row 0
                                // is confirmed as 'T776(1)' and row 2 as 'T776(3)'.
                                int row = comp.Row;

                                // ask the user first
                                if (_driver.ConfirmCopy("T776(" + (row + 1) + ")"))
                                {
                                    // The zero-based row is passed here, not the number shown in
                                    // the prompt.
                                    TaxFormT776Processor.CopyToSpouceReturn(FormLinkHandler.taxEngine, row);
                                }
                            }
                        }
                        finally
                        {
                            _driver.SetCursor(false);
                        }

                        break;
                    }

                case "FS12CP":
                    {
                        try
                        {
                            _driver.SetCursor(true);

                            // The French title is the default and only an English form language
                            // switches it, so any other language value prompts with 'Annexe 12'.
                            string tName = "Annexe 12";
                            if (TaxApplication.taxFormLanguage == TaxFormLanguage.English)
                            {
                                tName = "Schedule 12";
                            }

                            // Declining the prompt leaves both returns untouched, and the cursor
                            // is still reset in the finally block.
                            if (_driver.ConfirmCopy(tName))
                            {
                                FormLinkHandler.CopyFS12ToSpouceReturn(FormLinkHandler.taxEngine);
                            }
                        }
                        catch (System.Exception)
                        {
                            // Any exception raised by the copy is reported as this one bilingual
                            // message and is not rethrown. Cells already written to the spouse
                            // return before the failure stay written.
                            _driver.ShowError("Unable to copy Schedule 12 to the spouse's return.", "Impossible de copier l'annexe 12 dans la déclaration du conjoint.", TaxEngineSeverity.Ok);
                        }
                        finally
                        {
                            _driver.SetCursor(false);
                        }

                        break;
                    }

                case "FS12Att":
                    {
                        // The Schedule 12 and Schedule 3 attachment viewers are opened with
                        // nothing taken from the sender.
                        _driver.ShowFS12Att();
                        break;
                    }

                case "FS3Attach":
                    {
                        _driver.ShowFS3Att();
                        break;
                    }

                case "L476":
                    {
                        // The first argument names the detail table, followed by the English and
                        // French titles; the L221_2 case uses the same order.
                        _driver.ShowDetailedAmount("L476Details", "Tax paid by instalments", "Impôt payé par acomptes provisionnels");

                        break;
                    }

                case "L221_2":
                    {
                        _driver.ShowDetailedAmount("L221_2Details", "Interest expenses", "Frais d'intérêt");

                        break;
                    }

                case "T4":
                    {
                        // The slip links pass a fixed index to gotoTSlip in the order listed here,
                        // from T4 as 0 through T2202 as 18. The index follows this list and not
                        // the slip number, so T5 is 11 and T3 is 15.
                        _driver.gotoTSlip(0);
                        break;
                    }

                case "RC62":
                    {
                        _driver.gotoTSlip(1);
                        break;
                    }

                case "T4A":
                    {
                        _driver.gotoTSlip(2);
                        break;
                    }

                case "T4E":
                    {
                        _driver.gotoTSlip(3);
                        break;
                    }

                case "T4F":
                    {
                        _driver.gotoTSlip(4);
                        break;
                    }

                case "T4RSP":
                    {
                        _driver.gotoTSlip(5);

                        break;
                    }

                case "T4RIF":
                    {
                        _driver.gotoTSlip(6);

                        break;
                    }

                case "T4PS":
                    {
                        _driver.gotoTSlip(7);
                        break;
                    }

                case "T4A(OAS)":
                    {
                        _driver.gotoTSlip(8);
                        break;
                    }

                case "T4A(P)":
                    {
                        _driver.gotoTSlip(9);
                        break;
                    }

                case "T4A-RCA":
                    {
                        _driver.gotoTSlip(10);
                        break;
                    }

                case "T5":
                    {
                        _driver.gotoTSlip(11);
                        break;
                    }

                case "T5006":
                    {
                        _driver.gotoTSlip(12);
                        break;
                    }

                case "T5007":
                    {
                        _driver.gotoTSlip(13);
                        break;
                    }

                case "T5008":
                    {
                        _driver.gotoTSlip(14);
                        break;
                    }

                case "T3":
                    {
                        _driver.gotoTSlip(15);
                        break;
                    }

                case "T5013":
                    {
                        _driver.gotoTSlip(16);
                        break;
                    }

                case "T10":
                    {
                        _driver.gotoTSlip(17);
                        break;
                    }

                case "T2202":
                    {
                        _driver.gotoTSlip(18);
                        break;
                    }

                case "RL1":
                    {
                        // Relevé links use their own index sequence for gotoRL, starting again at
                        // 0. The index skips the relevé numbers that have no case, so RL10 is 8
                        // rather than 9 and RL26 is 16.
                        _driver.gotoRL(0);
                        break;
                    }

                case "RL2":
                    {
                        _driver.gotoRL(1);
                        break;
                    }

                case "RL3":
                    {
                        _driver.gotoRL(2);
                        break;
                    }

                case "RL4":
                    {
                        _driver.gotoRL(3);
                        break;
                    }

                case "RL5":
                    {
                        _driver.gotoRL(4);
                        break;
                    }

                case "RL6":
                    {
                        _driver.gotoRL(5);
                        break;
                    }

                case "RL7":
                    {
                        _driver.gotoRL(6);
                        break;
                    }

                case "RL8":
                    {
                        _driver.gotoRL(7);
                        break;
                    }

                case "RL10":
                    {
                        _driver.gotoRL(8);
                        break;
                    }

                case "RL15":
                    {
                        _driver.gotoRL(9);
                        break;
                    }

                case "RL16":
                    {
                        _driver.gotoRL(10);
                        break;
                    }

                case "RL18":
                    {
                        _driver.gotoRL(11);
                        break;
                    }

                case "RL19":
                    {
                        _driver.gotoRL(12);
                        break;
                    }

                case "RL20":
                    {
                        _driver.gotoRL(13);
                        break;
                    }

                case "RL22":
                    {
                        _driver.gotoRL(14);
                        break;
                    }

                case "RL25":
                    {
                        _driver.gotoRL(15);
                        break;
                    }

                case "RL26":
                    {
                        _driver.gotoRL(16);
                        break;
                    }

                case "T1GEN":
                    {
                        // T1GEN starts the wizard instead of opening a form.
                        _driver.StartWizard();
                        break;
                    }

                case "T1Line104":
                    {
                        _driver.ShowT1Line104();
                        break;
                    }

                case "Alimony":
                    {
                        // Alimony is passed to ShowTslipForm under its own name, unlike the
                        // numbered slips above, which go through gotoTSlip by index.
                        _driver.ShowTslipForm("Alimony");
                        break;
                    }

                case "T1Line130":
                    {
                        _driver.ShowT1Line130();
                        break;
                    }

                case "T1Line115":
                    {
                        _driver.ShowT1Line115();
                        break;
                    }

                // With the pensioner box (LSp) on T1032 checked, the line's own input opens; otherwise
                // linked returns get help for the line and an unlinked return gets the FWK form
                // added.
                case "L6802":
                    {
                        if (FormLinkHandler.taxEngine.IsChecked("T1032", "LSp"))
                        {
                            _driver.ShowT1Line6802();
                        }
                        else
                        {
                            if (FormLinkHandler.taxEngine.IsLinkedReturns)
                            {
                                _driver.ShowFormHelp("T1032", "L6802");
                            }
                            else
                            {
                                _driver.AddTaxForm("FWK");
                            }
                        }
                        break;
                    }

                case "T1163L9896":
                    {
                        // This case and many below call T1AdditionalInputManager directly and
                        // never touch the driver passed in.
                        T1AdditionalInputManager.Show_T1163_L9896();                        
                        break;
                    }

                case "CPT30":
                    {
                        _driver.ShowCPT30();
                        break;
                    }

                case "L6804":
                    {
                        T1AdditionalInputManager.Show_T1032LineM();
                        break;
                    }

                case "T777L25":
                    {
                        T1AdditionalInputManager.Show_T777_Line25();

                        break;
                    }

                case "T2209":
                    {
                        // T2209 and the ForInc link below both open the same foreign income input.
                        T1AdditionalInputManager.Show_ForeignInc();

                        break;
                    }

                case "T1Line207":
                    {
                        _driver.ShowT1Line207();
                        break;
                    }

                case "T1Line256":
                    {
                        _driver.ShowT1Line256();

                        break;
                    }

                case "MED":
                    {
                        _driver.ShowMedicaExp();
                        break;
                    }

                case "RRSP":
                    {
                        _driver.ShowRRSP();
                        break;
                    }

                case "L252":
                    {
                        // show T1 Adj  
                        // or
                        // show available income
                        T1AdditionalInputManager.Show_Line252();

                        break;
                    }

                case "DEPS":
                    {
                        _driver.ShowDEPS();
                        break;
                    }

                case "FT1M":
                    {
                        _driver.ShowMovingExpenses();

                        break;
                    }

                case "FT777":
                    {
                        _driver.ShowFT777();
                        break;
                    }

                case "FT776":
                    {
                        _driver.ShowFT776();
                        break;
                    }

                case "TP128":
                    {
                        _driver.ShowTP128();
                        break;
                    }

                case "FT2042":
                    {
                        _driver.ShowFT2042();
                        break;
                    }

                case "FT2124":    // FWK Employemnet Expenses
                    {
                        // Four link names share ShowFT2124 and differ only in the integer passed:
                        // FT2124 sends 0, FT2124C sends 6, FT2032 sends 12 and FT2121 sends 18.
                        _driver.ShowFT2124(0);
                        break;
                    }

                case "FT2124C":  // FWK Clergy T1 L5
                    {
                        _driver.ShowFT2124(6);

                        break;
                    }

                case "FT2032":    // FWK factor 2
                    {
                        _driver.ShowFT2124(12);
                        break;
                    }

                case "FT2121":   // Employee plan 
                    {
                        _driver.ShowFT2124(18);
                        break;
                    }

                case "PKDEP":
                    {
                        // A negative id from the picker means nothing was chosen, so the case ends
                        // with no change and no message.
                        int item = _driver.PickDependantId();

                        if (item < 0)
                        {
                            break;
                        }

                        Graphics.TaxFormWinFormComponent comp = sender as Graphics.TaxFormWinFormComponent;

                        // Without a component there is no field to write the dependant into, so an
                        // error is shown and the method returns. Returning here has the same
                        // effect as breaking, since nothing follows the switch.
                        if (comp == null)
                        {
                            _driver.ShowError("Unexpected error. Cannot set the dependent.", "Erreur inattendue.", TaxEngineSeverity.Ok);
                            return;
                        }

                        PickNameHandler.HandlePickRequest(comp, item);

                        break;
                    }

                case "RMDEP":
                    {
                        // Clearing is silent: a sender that is not a form component ends the case
                        // with nothing cleared and no message.
                        Graphics.TaxFormWinFormComponent comp = sender as Graphics.TaxFormWinFormComponent;

                        if (comp != null)
                        {
                            PickNameHandler.HandleClearRequest(comp);
                        }

                        break;
                    }

                case "T778EI":
                    {
                        T1AdditionalInputManager.Show_T778EarnedIncome();
                        break;
                    }

                case "T1Line232":
                    {
                        // show T1 Adj 
                        // or 
                        // available deductions
                        T1AdditionalInputManager.Show_Line232();

                        break;
                    }

                case "T1Line251":
                    {
                        T1AdditionalInputManager.Show_Line251();

                        break;
                    }

                case "T1Line129":
                    {
                        T1AdditionalInputManager.Show_Line129();

                        break;
                    }

                case "S9Line1":
                    {
                        _driver.ShowDonations();
                        break;
                    }

                case "TPS":
                    {
                        Graphics.TaxFormWinFormComponent comp = sender as Graphics.TaxFormWinFormComponent;
                        // The TPS list is given the component's RowId, while the NAICS list below
                        // is given its Row.
                        _driver.ListSelection(ListSelectionType.TPS, comp.TableName, comp.ColumnName, comp.RowId);
                        break;
                    }

                case "naics":
                    {
                        Graphics.TaxFormWinFormComponent comp = sender as Graphics.TaxFormWinFormComponent;
                        _driver.ListSelection(ListSelectionType.NAICS, comp.TableName, comp.ColumnName, comp.Row);
                        break;
                    }

                case "ForInc":
                    {
                        T1AdditionalInputManager.Show_ForeignInc();
                        break;
                    }

                case "ForBInc":
                    {
                        T1AdditionalInputManager.Show_ForeignBInc();
                        break;
                    }

                case "LogInc":
                    {
                        _driver.ShowLogging();

                        break;
                    }

                case "PrYeCG":
                    {
                        T1AdditionalInputManager.Show_PiorCapitalGains();
                       
                        break;
                    }

                case "BusInc":
                    {
                        // This case and the three after it pass the clicked component's Row to
                        // their input screen. Each does nothing when the sender is not a form
                        // component.
                        Graphics.TaxFormWinFormComponent comp = sender as Graphics.TaxFormWinFormComponent;

                        if (comp == null)
                        {
                            break;
                        }

                        T1AdditionalInputManager.Show_BusInc(comp.Row);
                        break;
                    }

                case "L8230":
                    {
                        Graphics.TaxFormWinFormComponent comp = sender as Graphics.TaxFormWinFormComponent;

                        if (comp == null)
                        {
                            break;
                        }

                        T1AdditionalInputManager.Show_L8230(comp.Row);
                        break;
                    }

                case "TP128L246":
                    {
                        Graphics.TaxFormWinFormComponent comp = sender as Graphics.TaxFormWinFormComponent;

                        if (comp == null)
                        {
                            break;
                        }

                        T1AdditionalInputManager.Show_TP128L246(comp.Row);
                        break;
                    }

                case "TP128L346":
                    {
                        Graphics.TaxFormWinFormComponent comp = sender as Graphics.TaxFormWinFormComponent;

                        if (comp == null)
                        {
                            break;
                        }

                        T1AdditionalInputManager.Show_TP128L346(comp.Row);

                        break;
                    }

                case "L212":
                    {
                        T1AdditionalInputManager.Show_Line212();

                        break;
                    }

                case "L249":    // EMP: T1 L26
                    {
                        T1AdditionalInputManager.Show_Line249();

                        break;
                    }
                    

                case "T936Line11":
                    {
                        T1AdditionalInputManager.Show_T936Line11();
                        break;
                    }

                case "T936Line12":
                    {
                        T1AdditionalInputManager.Show_T936Line12();
                        break;
                    }

                case "NLInsert":
                    {
                        _driver.ShowNLInsert();
                        break;
                    }

                case "StChg":
                    {
                        _driver.MaritalStatusChange();
                        break;
                    }

                case "SpsInc":
                    {
                        // The spouse income screen is held back when MaritalStatus is stored as
                        // '1' or '2'; any other stored value leaves it allowed.
                        bool show = true;
                        // GetData's result is turned into text, so the comparisons below are
                        // against string forms, not numbers.
                        string maritalStatus = FormLinkHandler.taxEngine.GetData("UserInfo", "MaritalStatus").ToString();

                        if (maritalStatus.Equals("1") || maritalStatus.Equals("2"))
                        {
                            show = false;
                        }

                        // The same local is reused to hold the NETFILE L5522_1 answer, and only
                        // the exact text 'Yes' opens the screen.
                        maritalStatus = FormLinkHandler.taxEngine.GetData("NETFILE", "L5522_1").ToString();

                        if (maritalStatus.Equals("Yes") && show)
                        {
                            T1AdditionalInputManager.Show_SpouceInc();

                            // The screen is shown again, after an error each time, for as long as
                            // spouse net income is within one millionth of zero and SpouseNoInc is
                            // not 'Yes'. The loop ends only once the user enters a non-zero income
                            // or marks the spouse as having none. For example, a first entry of 0
                            // with the box unmarked gives one error and a second showing, and
                            // entering 25000 then ends the loop.
                            while (FormLinkHandler.Zero(FormLinkHandler.taxEngine.GetValue("UserInfo", "SpouceNetIncome"))
                                && !FormLinkHandler.taxEngine.GetData("UserInfo", "SpouseNoInc").ToString().Equals("Yes"))
                            {
                                _driver.ShowError(TaxEngineNLS.ErrorMessage(MSGID.MsgZeroSpouceInc));
                                T1AdditionalInputManager.Show_SpouceInc();
                            }
                        }

                        // FS5 is refreshed whenever the marital status allowed the screen, even
                        // when the NETFILE answer kept the screen closed.
                        if (show)
                        {
                            FormLinkHandler.taxEngine.RefreshTable("FS5");
                        }

                        break;
                    }

                case "MBL6130":
                    {
                        _driver.ShowMBL6130();
                        break;
                    }

                case "TP1Line128":
                    {
                        _driver.ShowTP1Line128();

                        break;
                    }

                case "Netfile5347":
                    {
                        T1AdditionalInputManager.Show_Netfile5347();
                        break;
                    }

                case "HELP":
                    {
                        Graphics.TaxFormWinFormComponent comp = sender as Graphics.TaxFormWinFormComponent;

                        if (comp != null)
                        {
                            // Help is looked up by the clicked field's table and column, so this
                            // one link name serves every field that uses it.
                            _driver.ShowFormHelp(comp.TableName, comp.ColumnName);
                        }

                        break;
                    }

                case "FS10Line1":
                    {
                        T1AdditionalInputManager.Show_FS10Line1();

                        break;
                    }

                case "FS10Line3":
                    {
                        T1AdditionalInputManager.Show_FS10Line3();

                        break;
                    }

                case "FS10Line9":
                    {
                        T1AdditionalInputManager.Show_FS10Line9();

                        break;
                    }

                case "FS10_379":
                    {
                        T1AdditionalInputManager.Show_FS10Line379();
                        break;
                    }

                case "Line364":
                    {
                        T1AdditionalInputManager.Show_Line364();

                        break;
                    }

                case "SK_SPP":
                    {
                        T1AdditionalInputManager.Show_SK_SPP();
                        break;
                    }

                case "F6835":
                    {
                        T1AdditionalInputManager.Show_L6835();
                        break;
                    }

                case "T1013":
                    {
                        Graphics.TaxFormWinFormComponent comp = sender as Graphics.TaxFormWinFormComponent;

                        if (comp != null)
                        {
                            // The action depends on which field was clicked: P1Fname fills in the
                            // taxpayer's own details, P2Rep loads stored representative defaults
                            // and SIN files the form. Clicks on any other column do nothing.
                            if (comp.ColumnName.Equals("P1Fname"))
                            {
                                // Each of the five values is copied from UserInfo as it stands,
                                // overwriting whatever the T1013 fields held.
                                FormLinkHandler.taxEngine.SetData("T1013", "P1Fname", FormLinkHandler.taxEngine.GetData("UserInfo", "FirstName"));
                                FormLinkHandler.taxEngine.SetData("T1013", "P1Lname", FormLinkHandler.taxEngine.GetData("UserInfo", "LastName"));
                                FormLinkHandler.taxEngine.SetData("T1013", "P1PhH", FormLinkHandler.taxEngine.GetData("UserInfo", "PhoneHome"));
                                FormLinkHandler.taxEngine.SetData("T1013", "P1PhW", FormLinkHandler.taxEngine.GetData("UserInfo", "PhoneWork"));
                                FormLinkHandler.taxEngine.SetData("T1013", "P1Sin", FormLinkHandler.taxEngine.GetData("UserInfo", "SIN"));
                            }
                            else if (comp.ColumnName.Equals("P2Rep"))
                            {

                                // non-standard, there is special config file if there is any.
                                try 
                                {

                                    // The file name is appended directly to TaxFileSaveDir. When
                                    // no file exists at that path, this branch changes nothing.
                                    string path = TaxEngine.ApplicationStorage.TaxFileSaveDir + "T1013DefaultConfig.xml";

                                    if (System.IO.File.Exists(path))
                                    {
                                        // Clone copies the T1013 schema without its rows, so
                                        // ReadXml loads the file into a table with matching
                                        // columns and leaves the live T1013 data alone until
                                        // values are applied below.
                                        System.Data.DataTable dt = FormLinkHandler.taxEngine.DataCache.T1013.Clone();

                                        System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
                                        // DTDs are ignored and no XML resolver is set, so reading
                                        // the file does not pull in any external resource the file
                                        // refers to.
                                        settings.DtdProcessing = System.Xml.DtdProcessing.Ignore;
                                        settings.XmlResolver = null;

                                        using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(path, settings))
                                        {
                                            dt.ReadXml(reader);
                                        }

                                        foreach (System.Data.DataColumn col in dt.Columns)
                                        {
                                            // The taxpayer's own identity columns are skipped, so
                                            // a defaults file never overwrites the name, phone
                                            // numbers or SIN that the P1Fname branch fills from
                                            // UserInfo.
                                            if (col.ColumnName.Equals("SIN") || col.ColumnName.Equals("P1Fname") || col.ColumnName.Equals("P1Lname")
                                                || col.ColumnName.Equals("P1PhH") || col.ColumnName.Equals("P1PhW") || col.ColumnName.Equals("P1Sin"))
                                            {
                                                continue;
                                            }

                                            // Only the first row of the file is used, and only its
                                            // non-null cells, so a column left empty in the file
                                            // keeps its current T1013 value. If the file holds no
                                            // rows, Rows[0] throws and the catch below ends the
                                            // branch with nothing applied.
                                            if (!dt.Rows[0].IsNull(col.ColumnName))
                                            {
                                                // Values are applied one at a time. If a read or a
                                                // SetData call throws, the catch below ends the
                                                // branch quietly, and any columns already set stay
                                                // set.
                                                FormLinkHandler.taxEngine.SetData("T1013", col.ColumnName, dt.Rows[0][col.ColumnName]);
                                            }
                                        }
                                    }
                                }
                                catch (System.Exception)
                                {
                                }
                            }
                            else if (comp.ColumnName.Equals("SIN"))
                            {
                                // Clicking the SIN field files the T1013 through the driver
                                // instead of editing data.
                                _driver.FileT1013();
                            }
                        }

                        break;
                    }

                case "ON479":
                    {
                        _driver.ShowOntarioONBENHelp();

                        break;
                    }

                case "TSLIP":
                    {
                        // The sender is handed on as it is, so the driver works out from it which
                        // slip button was pressed.
                        _driver.HandleTSLIPButton(sender);
                        break;
                    }

                default:
                    {
                        // Any name not matched above is first offered to ShowAdditionalInfo. Only
                        // when that returns false is the name treated as a form name and added to
                        // the return, so an unknown link name ends up as an AddTaxForm request.
                        if (!T1AdditionalInputManager.ShowAdditionalInfo(toForm))
                        {
                            _driver.AddTaxForm(toForm);
                        }

                        break;
                    }
            }
        }

        // end of GotoForm
    }

    // end of class
}
