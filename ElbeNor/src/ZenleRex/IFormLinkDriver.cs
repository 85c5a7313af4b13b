/*
 * Callbacks through which form logic asks its host UI to act. Through them it can switch the busy
 * cursor, jump to slips or pages, open worksheets and dialogs, add forms, pick a date, dependant
 * or list entry, and show errors. The host supplies every behaviour, since only signatures are
 * declared.
 */
using System;
using System.Linq;
using ZenleRex.TaxEngine;

namespace ZenleRex
{
    public interface IFormLinkDriver
    {
        void SetCursor(bool busy);

        void gotoTSlip(int indx);

        void gotoRL(int indx);

        void T1Page(int index);

        /// <summary>
        /// The only bool-returning member, so the caller gets the host's answer back directly.
        /// </summary>
        bool ConfirmCopy(string from);

        void ShowFS12Att();

        void ShowFS3Att();

        void ShowDetailedAmount(string table, string msgE, string msgF);

        void StartWizard();

        void ShowT1Line104();

        void ShowTslipForm(string form);

        void ShowT1Line130();

        void ShowT1Line115();

        void AddTaxForm(string toForm);

        void ShowT1Line6802();

        void ShowFormHelp(string tab, string col);

        /// <summary>
        /// Gives back a date and also sets isClear through an out parameter, so a caller must read
        /// both to know the outcome.
        /// </summary>
        DateTime PickDate(DateTime maxDate, DateTime dateVal, out bool isClear);

        void ShowT1Line207();

        void ShowT1Line256();

        void ShowMedicaExp();

        void ShowRRSP();

        void ShowDEPS();

        void ShowMovingExpenses();

        void ShowFT777();

        void ShowFT776();

        void ShowTP128();

        void ShowFT2042();

        void ShowFT2124(int type);

        /// <summary>
        /// Returns an int id picked by the host, unlike most members here, which return nothing.
        /// </summary>
        int PickDependantId();

        void ShowDonations();

        void ListSelection(ListSelectionType type, string tab, string col, int row);

        void MaritalStatusChange();

        void ShowError(string error);

        /// <summary>
        /// Overload taking separate English and French texts plus a severity, where the overload
        /// above takes one string.
        /// </summary>
        void ShowError(string enMsg, string frMsg, TaxEngineSeverity sev);

        void ShowNLInsert();

        void ShowLogging();

        void ShowMBL6130();

        void ShowTP1Line128();

        void FileT1013();

        void ShowOntarioONBENHelp(); 

        void ShowCPT30();

        void HandleTSLIPButton(object sender);

    }


    /// <summary>
    /// Selector passed as the first argument of ListSelection, fixed at 0 and 1.
    /// </summary>
    public enum ListSelectionType
    { TPS = 0, NAICS = 1 }
}
