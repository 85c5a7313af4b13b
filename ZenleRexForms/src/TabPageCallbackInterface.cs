namespace ZenleRex.Forms
{
    // This interace defines the SERVICES that the TabPageColinterface expects from its PARENT.
    public interface TabPageCallbackInterface
    {
        /// <summary>
        /// Raised by a page when it is entered; sender is the page raising it, so one parent can
        /// serve every page.
        /// </summary>
        void OnEnter(object sender);
        void OnGotFocus(object sender);
        void OnRepaint(object sender);
    }

}
