/*
 * Edits seven amounts in the engine's "T1032" table: "L6802" and "L6802_1" through "L6802_6".
 * AwakeFromNib runs Init, which does nothing unless "LSplit" is checked. Otherwise Init makes the
 * fields read-only in linked returns or when "LSp" is unchecked, then loads them from the engine.
 * okClicked converts each field with AdditionInfo.ConvertToDouble and writes it to row 0 while
 * processing is suspended. It then resumes processing and refreshes the table.
 */
using System;
using MonoMac.Foundation;
using MonoMac.AppKit;
using ZenleRex.TaxEngine;

namespace ElbeNor
{
    [Register("T1Lin6802")]
    public partial class T1Lin6802 : NSWindowController
    {
        #region Constructors
        public T1Lin6802 (IntPtr handle) : base (handle) { }
        public T1Lin6802() : base ("T1Lin6802") { }
        #endregion

        private TaxEngineManager taxEngine
        {
            get
            {
                return TaxApplication.CurrentEngineManager;
            }
        }

        #region Methods

        public override void AwakeFromNib()
        {
            base.AwakeFromNib ();
			Init();
        }

        public void ShowModal(NSWindow NewParent)
        {   
            NSApplication.SharedApplication.BeginSheet(this.Window, NewParent);
            NSApplication.SharedApplication.RunModalForWindow(this.Window);           
        }

        private void Init()
        {
            // Returning here leaves every field empty and editable.
            if(!TaxApplication.CurrentEngineManager.IsChecked("T1032", "LSplit"))
                return;
            // With linked returns or "LSp" unchecked the amounts are shown read-only.
            if(taxEngine.IsLinkedReturns || !TaxApplication.CurrentEngineManager.IsChecked("T1032", "LSp"))
            {
                line6802.Editable = false;
                textT4RIF.Editable = false;
                textT4A.Editable = false;
                textT4A28.Editable = false;
                textT4RSP.Editable = false;
                textT5.Editable = false;
                textOther.Editable = false;
            }
            // The columns are not in field order, since textT4RSP maps to "_2" and textT4A to
            // "_3"; okClicked must use the same pairing.
            line6802.StringValue = taxEngine.GetData("T1032", "L6802").ToString();
            textT4RIF.StringValue = taxEngine.GetData("T1032", "L6802_1").ToString();
            textT4RSP.StringValue = taxEngine.GetData("T1032", "L6802_2").ToString();
            textT4A.StringValue = taxEngine.GetData("T1032", "L6802_3").ToString();
            textT4A28.StringValue = taxEngine.GetData("T1032", "L6802_4").ToString();
            textT5.StringValue = taxEngine.GetData("T1032", "L6802_5").ToString();
            textOther.StringValue = taxEngine.GetData("T1032", "L6802_6").ToString();

        }

        #endregion

        /// <summary>
        /// Closes without writing anything.
        /// </summary>
        partial void cancelCliked(NSObject sender)
        {
            NSApplication.SharedApplication.StopModal();
            NSApplication.SharedApplication.EndSheet(this.Window);
            Window.OrderOut(sender);
        }

        partial void okClicked (NSObject sender)
        {
            try
            {
                // Processing stays suspended across all seven writes and resumes once after them.
                taxEngine.SuspendProcessing(true);

                taxEngine.SetData("T1032", "L6802", 0, AdditionInfo.ConvertToDouble(line6802.StringValue));
                taxEngine.SetData("T1032", "L6802_1", 0, AdditionInfo.ConvertToDouble(textT4RIF.StringValue));
                taxEngine.SetData("T1032", "L6802_2", 0, AdditionInfo.ConvertToDouble(textT4RSP.StringValue));
                taxEngine.SetData("T1032", "L6802_3", 0, AdditionInfo.ConvertToDouble(textT4A.StringValue));
                taxEngine.SetData("T1032", "L6802_4", 0, AdditionInfo.ConvertToDouble(textT4A28.StringValue));
                taxEngine.SetData("T1032", "L6802_5", 0, AdditionInfo.ConvertToDouble(textT5.StringValue));
                taxEngine.SetData("T1032", "L6802_6", 0, AdditionInfo.ConvertToDouble(textOther.StringValue));

                // ResumeProcessing is also called in the catch, so a failed conversion or SetData
                // never leaves the engine suspended; the error is shown and the sheet stays open.
                taxEngine.ResumeProcessing();
                // Refreshes T1032 after processing has resumed.
                taxEngine.RefreshTable("T1032");
            }
            catch(Exception ex)
            {
                taxEngine.ResumeProcessing();
                taxEngine.RefreshTable("T1032");
                // The dialog uses the window title as its caption; any values written before the
                // failing one are not undone here.
                Utilities.ShowMessage(this.Window, ex.Message, this.Window.Title, MessageBoxButtons.Close, MessageBoxIcon.Error);
                return;
            }
            
            NSApplication.SharedApplication.StopModal();
            NSApplication.SharedApplication.EndSheet(this.Window);
            Window.OrderOut(sender);
        }
}
}
