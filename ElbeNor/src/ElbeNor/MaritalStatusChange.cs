/*
 * Collects confirmation of a marital-status change for the NETFILE L5522 fields in a modal sheet.
 * Init reads MStatus only once, from AwakeFromNib, so the caller must set it before the window's
 * nib loads. Code 'W' adds widowedView, with a spouse death date and an optional child-care claim
 * box. Any other code adds statusChangeView, and 'M' also hides the breakdown option. okClicked
 * writes the fields for the chosen code, sets L5522_1 from the checkboxes and ends the modal loop
 * started by ShowModal.
 */
using System;
using System.Linq;
using MonoMac.Foundation;
using MonoMac.AppKit;
using ZenleRex.TaxEngine; 


namespace ElbeNor
{
    [Register("MaritalStatusChange")]
    public partial class MaritalStatusChange : MonoMac.AppKit.NSWindowController
    {
        #region Constructors

        // Called when created from unmanaged code
        public MaritalStatusChange (IntPtr handle) : base (handle)
        {
        }
        
        // Call to load from the XIB/NIB file
        public MaritalStatusChange () : base ("MaritalStatusChange")
        {
        }

        #endregion

        #region Tax Engine Manager
        /// <summary>
        /// Fetches the application's current engine manager on each access.
        /// </summary>
        TaxEngineManager taxEngine 
        { 
            get 
            {
                return TaxApplication.CurrentEngineManager; 
            } 
        }
        #endregion

        /// <summary>
        /// The status code that picks the view and the fields. The default '\0' falls into the
        /// branch for codes other than 'W' and 'M'.
        /// </summary>
        char _mStatus;

        public override void AwakeFromNib ()
        {
            base.AwakeFromNib ();
            Init();
        }

        public void ShowModal(MonoMac.AppKit.NSWindow NewParent) 
        { 
            MonoMac.AppKit.NSApplication.SharedApplication.BeginSheet (this.Window, NewParent);
            MonoMac.AppKit.NSApplication.SharedApplication.RunModalForWindow (Window);
            ;
        }

        #region - HasChildCareExp
        /// <summary>
        /// Returns true at the first DependExp row whose exp is non-null and greater than zero. An
        /// empty table gives false. Each row must be a DependExpRow, because the cast result is
        /// used without a null check.
        /// </summary>
        private bool HasChildCareExp
        {
            get    
            {
                TaxEngineManager engine = TaxApplication.CurrentEngineManager;
                foreach (System.Data.DataRow r in engine.DataCache.DependExp.Rows)
                {
                    TaxDataRep.DependExpRow row = r as TaxDataRep.DependExpRow;
                    if (!row.IsexpNull() && row.exp > 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        #endregion

        #region - MStatus
        public char MStatus
        {
            set { _mStatus = value; }
            get { return _mStatus; }
        }
        #endregion

        #region - Init
        private void Init()
        {
            TaxEngineManager engine = TaxApplication.CurrentEngineManager;
            if (_mStatus == 'W')
            {
                // Only one of the two views is added to contentView, so the controls in the other
                // view stay off screen.
                this.contentView.AddSubview(widowedView);
                this.checkBoxWidow.State = engine.IsChecked("NETFILE", "L5522_2") ? NSCellStateValue.On : NSCellStateValue.Off;
                if (this.checkBoxWidow.State == NSCellStateValue.On)
                {
                    // SpouseDOD is read as year, month and day digits. For example, "19991231"
                    // gives year 1999, month 12 and day 31. Any length other than 8 skips parsing
                    // and leaves the picker and the child-care box as they were.
                    string date = engine.GetData("UserInfo", "SpouseDOD").ToString();
                    //"20130202"
                    if (date.Length == 8)
                    {
                        int month = Convert.ToInt32(date.Substring(4, 2));
                        int day = Convert.ToInt32(date.Substring(6, 2));
                        int year = Convert.ToInt32(date.Substring(0, 4));

                        dateOfDeath.DateValue = (NSDate)new DateTime(year, month, day);

                        // The child-care claim box is shown only when some dependant expense
                        // exists, and its state comes from UserT778 WdwClm.
                        if (HasChildCareExp)
                        {
                            this.checkClaimChildExp.Hidden = false;
                            this.checkClaimChildExp.State = engine.IsChecked("UserT778", "WdwClm") ? NSCellStateValue.On : NSCellStateValue.Off;
                        }
                        else
                        {
                            this.checkClaimChildExp.Hidden = true;
                            this.checkClaimChildExp.State = NSCellStateValue.Off;
                        }
                    }
                }
                // The date can be edited only while the widowed box is checked. CheckWidowed
                // repeats this rule on every toggle.
                this.dateOfDeath.Enabled = this.checkBoxWidow.State == NSCellStateValue.On;
            }
            else
            {
                contentView.AddSubview(statusChangeView);
                // 'M' uses L5522_4 with no breakdown choice. Other codes use L5522_5 and L5522_b.
                if (_mStatus == 'M')
                {
                    this.labelBreakdown.Hidden = true;
                    this.checkBoxBreakDown.Hidden = true;
                    this.checkBoxConfirm.State = engine.IsChecked("NETFILE", "L5522_4") ? NSCellStateValue.On : NSCellStateValue.Off;
                }
                else
                {
                    this.checkBoxConfirm.State = engine.IsChecked("NETFILE", "L5522_5") ? NSCellStateValue.On : NSCellStateValue.Off;
                    this.checkBoxBreakDown.State = engine.IsChecked("NETFILE", "L5522_b") ? NSCellStateValue.On : NSCellStateValue.Off;
                }
            }
        }
        #endregion

        /// <summary>
        /// Closes without writing the checkbox fields. Anything childCareClaim already wrote stays
        /// in the engine.
        /// </summary>
        [Action("cancelClicked:")]
        void cancelClicked(MonoMac.Foundation.NSObject sender) 
        {
            MonoMac.AppKit.NSApplication.SharedApplication.StopModal();
            MonoMac.AppKit.NSApplication.SharedApplication.EndSheet (this.Window);
            Window.OrderOut (sender);
        }

        /// <summary>
        /// Repeats Init's visibility rule when the widowed box is toggled. Unchecking it, or having
        /// no child-care expenses, hides the claim box and turns it off on screen.
        /// </summary>
        [Action("CheckWidowed:")]
        void CheckWidowed(MonoMac.Foundation.NSObject sender) 
        {
            this.dateOfDeath.Enabled = this.checkBoxWidow.State == NSCellStateValue.On;
            if (this.checkBoxWidow.State == NSCellStateValue.On && HasChildCareExp)
            {
                this.checkClaimChildExp.Hidden = false;
            }
            else
            {
                this.checkClaimChildExp.Hidden = true;
                this.checkClaimChildExp.State = NSCellStateValue.Off;
            }
        }

        [Action ("childCareClaim:")]
            void childCareClaim (MonoMac.Foundation.NSObject sender)
            {
				// Writes WdwClm to the engine at the moment of the click, before OK. Cancel
				// therefore does not undo it, and hiding the box in CheckWidowed does not rewrite
				// it.
				TaxApplication.CurrentEngineManager.SetData("UserT778", "WdwClm", checkClaimChildExp.State == NSCellStateValue.On || checkClaimChildExp.State == NSCellStateValue.On ? "Yes" : "No");
            }

        [Action("okClicked:")]
        void okClicked(MonoMac.Foundation.NSObject sender) 
        {
            TaxEngineManager engine = TaxApplication.CurrentEngineManager;
            // The widowed case always clears the breakdown field and records the widowed box.
            if (_mStatus == 'W')
            {
                engine.SetData("NETFILE", "L5522_b", "No");
                engine.SetData("NETFILE", "L5522_2", checkBoxWidow.State == NSCellStateValue.On ? "Yes" : "No");
                if (checkBoxWidow.State == NSCellStateValue.On)
                {
                    // The picker value is taken in local time and the kind set to Unspecified, so
                    // the year, month and day written are those the user picked.
                    DateTime date = DateTime.SpecifyKind(((DateTime)dateOfDeath.DateValue).ToLocalTime(), DateTimeKind.Unspecified);
                    // L5522_3 is "Yes" when the date falls after June 30 of TAX_YEAR. For example,
                    // a date in July of that year gives "Yes" and one in March gives "No".
                    engine.SetData("NETFILE", "L5522_3", (date > new DateTime(TaxEngineManager.TAX_YEAR, 6, 30)) ? "Yes" : "No");                    
                    // Builds an 8-digit string by zero-padding month and day, so 4 July 2013
                    // becomes "20130704". That is the form Init parses back.
                    string strDate = Convert.ToString(date.Year) + (date.Month < 10 ? "0" : string.Empty) + Convert.ToString(
                        date.Month) + (date.Day < 10 ? "0" : string.Empty) + Convert.ToString(date.Day);
                    engine.SetData("UserInfo", "SpouseDOD", 0, strDate);
                }
                else
                {
                    // Unchecking widowed clears both the after-June flag and the stored date.
                    engine.SetData("NETFILE", "L5522_3", "No");
                    engine.SetData("UserInfo", "SpouseDOD", 0, string.Empty);
                }
            }
            else if (_mStatus == 'M')
            {
                engine.SetData("NETFILE", "L5522_b", "No");
                engine.SetData("NETFILE", "L5522_4", checkBoxConfirm.State == NSCellStateValue.On ? "Yes" : "No");
            }
            else
            {
                engine.SetData("NETFILE", "L5522_5", checkBoxConfirm.State == NSCellStateValue.On ? "Yes" : "No");
                engine.SetData("NETFILE", "L5522_b", checkBoxBreakDown.State == NSCellStateValue.On ? "Yes" : "No");
            }

            // Both checkboxes are read in every mode, including the box in the view that was not
            // added, so L5522_1 is "Yes" if either is checked.
            engine.SetData("NETFILE", "L5522_1", (checkBoxWidow.State == NSCellStateValue.On || checkBoxConfirm.State == NSCellStateValue.On) ? "Yes" : "No");

            MonoMac.AppKit.NSApplication.SharedApplication.StopModal();
            MonoMac.AppKit.NSApplication.SharedApplication.EndSheet (this.Window);
            Window.OrderOut (sender);
            return;
        }

    }
}
