/*
 * Edits a fraction between 0 and 1 for P479 Line40MB0, together with a choice code in Line40MB1
 * and a flag in Line40MBS. The notMb radio stands for code "1" with fraction 1.0, and mbFullYear
 * stands for code "2" with 0.0. Any other fraction is typed into percText. Init loads the stored
 * state into the controls on nib load. Clicking a radio fills the text with its matching value,
 * and typing other text unchecks both radios. okClicked checks the range, writes the three values
 * and closes the sheet that ShowModal opened.
 */
using MonoMac.AppKit;
using MonoMac.Foundation;
using System;
using System.Linq;
using ZenleRex.TaxEngine; 
using static ZenleRex.TaxEngine.TaxDataRep;


namespace ElbeNor
{
    [Register("MBL6130Info")]
    public partial class MBL6130Info : MonoMac.AppKit.NSWindowController
    {
        #region Constructors

        // Called when created from unmanaged code
        public MBL6130Info (IntPtr handle) : base (handle)
        {
        }
        
        // Call to load from the XIB/NIB file
        public MBL6130Info () : base ("MBL6130Info")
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
        /// Outlets are connected by the time this runs, so Init can set the radios and text field.
        /// </summary>
        public override void AwakeFromNib ()
        {
            base.AwakeFromNib ();
            Init();
        }

        /// <summary>
        /// Blocks in a modal loop until okClicked or cancelClicked calls StopModal.
        /// </summary>
        public void ShowModal(MonoMac.AppKit.NSWindow NewParent) 
        { 
            MonoMac.AppKit.NSApplication.SharedApplication.BeginSheet (this.Window, NewParent);
            MonoMac.AppKit.NSApplication.SharedApplication.RunModalForWindow (Window);
            ;
        }

        #region - Init
        private void Init()
        {
            // Both values are compared as strings, so the code must be exactly "1" or "2", and a
            // fraction of 1 may appear as "1" or "1.0".
            string mbValue = taxEngine.GetData("P479", "Line40MB1").ToString();
            string percValue = taxEngine.GetData("P479", "Line40MB0").ToString();

            percText.StringValue = string.Empty;
            if (mbValue.Equals("1"))
            {
                notMb.State = NSCellStateValue.On;
            }
            else if  (mbValue.Equals("2"))
            {
                mbFullYear.State = NSCellStateValue.On;
            }
            else if (!percValue.Equals("1.0") && !percValue.Equals("1"))
            {
                percText.StringValue = percValue;
            }

            // User text other than exactly "1.0" or "0.0" unchecks both radios. For example,
            // "0.75" or "1" clears them, while "0.0" leaves them as they are.
            percText.Changed += (sender, e) => 
            {
                if (!percText.StringValue.Equals("1.0") && !percText.StringValue.Equals("0.0"))
                {
                    notMb.State = NSCellStateValue.Off;
                    mbFullYear.State = NSCellStateValue.Off;
                }
            };
        }
        #endregion

        /// <summary>
        /// Closes without writing anything to the engine.
        /// </summary>
        [Action("cancelClicked:")]
        void cancelClicked(MonoMac.Foundation.NSObject sender) 
        {
            MonoMac.AppKit.NSApplication.SharedApplication.StopModal();
            MonoMac.AppKit.NSApplication.SharedApplication.EndSheet (this.Window);
            Window.OrderOut (sender);
        }

        [Action("okClicked:")]
        void okClicked(MonoMac.Foundation.NSObject sender) 
        {
            // The range check runs only for non-empty text. A value such as 1.5 shows an error and
            // returns, so nothing is written and the sheet stays open.
            if (percText.StringValue.Length > 0)
            {
                double value = AdditionInfo.ConvertToDouble(percText.StringValue);
                if (value < 0 || value > 1)
                {
                    Utilities.ShowMessage(Window, TaxEngineNLS.ErrorMessage2(MSGID.ID0301, "0", "1.0"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            // The flag is set to "Y" first and cleared only in the final branch, when no radio is
            // on and the text is empty.
            taxEngine.SetData("P479", "Line40MBS", "Y");
            // A checked radio takes priority over the text, so its fixed code and fraction are
            // saved whatever was typed.
            if (notMb.State == NSCellStateValue.On)
            {
                taxEngine.SetData("P479", "Line40MB1", "1");
                taxEngine.SetData("P479", "Line40MB0", 1.0);
            }
            else if (mbFullYear.State == NSCellStateValue.On)
            {
                taxEngine.SetData("P479", "Line40MB1", "2");
                taxEngine.SetData("P479", "Line40MB0", 0.0);
            }
            else if (percText.StringValue.Length > 0)
            {
                // A typed fraction is saved with an empty code, which is the state Init reads back
                // into the text field.
                taxEngine.SetData("P479", "Line40MB1", string.Empty);
                taxEngine.SetData("P479", "Line40MB0", AdditionInfo.ConvertToDouble(percText.StringValue));
            }
            else
            {
                // With no choice at all, the code, fraction and flag return to their defaults:
                // empty, 1.0 and empty.
                taxEngine.SetData("P479", "Line40MB1", string.Empty);
                taxEngine.SetData("P479", "Line40MB0", 1.0);
                taxEngine.SetData("P479", "Line40MBS", string.Empty);
            }

            MonoMac.AppKit.NSApplication.SharedApplication.StopModal();
            MonoMac.AppKit.NSApplication.SharedApplication.EndSheet (this.Window);
            Window.OrderOut (sender);
            return;
        }
    
        /// <summary>
        /// Writes the same "1.0" that okClicked saves for this radio, so the text matches the
        /// stored fraction.
        /// </summary>
        [Action ("radioChanged:")]
            void radioChanged (MonoMac.Foundation.NSObject sender)
            {
                if (notMb.State == NSCellStateValue.On)
                {
                    percText.StringValue = "1.0";
                }
            }


        /// <summary>
        /// Writes the same "0.0" that okClicked saves for a full-year choice.
        /// </summary>
        [Action ("radioFullChanged:")]
            void radioFullChanged (MonoMac.Foundation.NSObject sender)
            {
                if (mbFullYear.State == NSCellStateValue.On)
                {
                    percText.StringValue = "0.0";
                }
            }

    }
}
