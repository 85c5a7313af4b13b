/*
 * Contract for a wizard page. The page raises events to ask its host to toggle Next or Finish, to
 * refresh, or to report a tax engine message. The host sets flags and calls Initialize, PageEnter
 * and PageLeave.
 */
namespace ElbeNor
{
    public delegate void ProcessEnableFinish(object sender, bool enable);
    public delegate void ProcessEnableNext(object sender, bool enable);
    public delegate void ProcessReportError(object sender, ZenleRex.TaxEngine.TaxEngineSeverity sev, ZenleRex.TaxEngine.MSGID msgId);
    /// <summary>
    /// Same shape as ProcessReportError but with an extra info string.
    /// </summary>
    public delegate void ProcessReportError1(object sender, ZenleRex.TaxEngine.TaxEngineSeverity sev, ZenleRex.TaxEngine.MSGID msgId, string info);
    public delegate void ProcessRequireRefresh(object sender);

    public interface WizardPageInterface
    {
        event ProcessEnableNext EnableNext;
        event ProcessEnableFinish EnableFinish;
        event ProcessRequireRefresh RequireRefresh;

        event ProcessReportError ReportError;
        event ProcessReportError1 ReportError1;

        string SubTitle { get; }
        /// <summary>
        /// Write-only, so holders of the interface can set this flag but never read it back.
        /// </summary>
        bool IsNewReturn { set; }
        void Initialize();
        bool ProcessingSpouseReturn { set; }
        void PageEnter();
        void PageLeave();//feed data into tc

    }
}
