/*
 * Host services for a returns manager. It exposes the explorer and two feature flags and sets the
 * cursor and title. It reports errors with two texts and a severity, prompts for passwords and
 * gets notified when a return loads or is selected.
 */
using ZenleRex.TaxEngine;

namespace ZenleRex
{
    public interface ITaxReturnsMgr
    {
        ITaxExplorer TaxFileExplorer { get; }

        bool Enterprise { get; }

        bool DBServicesEnabled { get; }

        void SetCursor(bool busy);

        void ReportError(string msgE, string msgF, TaxEngineSeverity sev);

        bool ShowMessage(string title, string message);

        /// <summary>
        /// Returns a string and also hands back an int code through ret.
        /// </summary>
        string GetPassword(string errMsg, string backupLink, out int ret);

        void CreateReturnUI();

        void SetTitle(string title);

        void ReturnLoaded(bool isNewRet);

        void ReturnSelected(int sin, TaxProcessor proc);

        void InitT183();
       
    }
}
