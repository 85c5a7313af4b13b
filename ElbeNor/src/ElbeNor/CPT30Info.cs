/*
 * Edits two dates stored in the tax engine's "FS8" table, columns "CPT30dt1" and "CPT30dt2", each
 * kept as an eight-character string of four year digits, two month digits and two day digits.
 * AwakeFromNib calls Init, which fills the month pop-ups in the current form language and the day
 * pop-ups with a blank entry followed by 1 to 31. Init then splits each stored value into the year
 * field and the two pop-up selections. okClicked rebuilds both strings from the controls and
 * writes them back, and both buttons end the modal session that ShowModal starts.
 */
using System;

using MonoMac.Foundation;
using MonoMac.AppKit;
using ZenleRex.TaxEngine;

namespace ElbeNor
{
	[Register ("CPT30Info")]
	public partial class CPT30Info : NSWindowController
	{
		#region Constructors
		public CPT30Info (IntPtr handle) 
            : base (handle) { }
		public CPT30Info () : base ("CPT30Info") { }
		#endregion
        /// <summary>
        /// Read from TaxApplication.CurrentEngineManager on every access rather than cached, so the
        /// window always works on whichever engine is current when it runs.
        /// </summary>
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

        /// <summary>
        /// RunModalForWindow blocks here until okClicked or cancelClicked calls StopModal.
        /// </summary>
        public void ShowModal(NSWindow NewParent)
        {   
            NSApplication.SharedApplication.BeginSheet(this.Window, NewParent);
            NSApplication.SharedApplication.RunModalForWindow(this.Window);
        }

        private void Init()
        {
            if(TaxApplication.taxFormLanguage == TaxFormLanguage.English)
            {
                elecMonth.RemoveAllItems();
                elecMonth.AddItems(WizardController.months);
                revocMonth.RemoveAllItems();
                revocMonth.AddItems(WizardController.months);
            }
            else
            {
                elecMonth.RemoveAllItems();
                elecMonth.AddItems(WizardController.mois);
                revocMonth.RemoveAllItems();
                revocMonth.AddItems(WizardController.mois);
            }

            elecDay.RemoveAllItems();
            revocDay.RemoveAllItems();

            // The blank first entry makes a day's index equal its number, so index 7 is day 7;
            // okClicked treats index 0 as no day chosen.
            elecDay.AddItem(" ");
            revocDay.AddItem(" ");
            for (int dtParam = 1; dtParam <= 31; dtParam++)	//set the days for valid selections in the popupbutton list
            {
                elecDay.AddItem(Convert.ToString(dtParam));
                revocDay.AddItem(Convert.ToString(dtParam));
            }

            string elecParam = taxEngine.GetString("FS8", "CPT30dt1");
            // Only an exact eight-character value is parsed, so an empty or other-length value
            // leaves the controls at their defaults; "20150407" gives year "2015", month index 3
            // and day index 7.
            if(elecParam.Length == 8)
            {
                elecYear.StringValue = elecParam.Substring(0, 4);
                // The month list has no blank entry, so stored month 04 becomes index 3.
                elecMonth.SelectItem(Convert.ToInt32(elecParam.Substring(4, 2)) - 1);
                elecDay.SelectItem(Convert.ToInt32(elecParam.Substring(6,2)));
            }

            string revocParam = taxEngine.GetString("FS8", "CPT30dt2");
            if (revocParam.Length == 8)
            {
                revocYear.StringValue = revocParam.Substring(0, 4);
                revocMonth.SelectItem(Convert.ToInt32(revocParam.Substring(4, 2)) - 1);
                revocDay.SelectItem(Convert.ToInt32(revocParam.Substring(6, 2)));
            }

        }

		#endregion

        partial void okClicked (NSObject sender)
        {
            string str = string.Empty;
            // A date is saved only when the year is exactly four characters, a month is selected and
            // the day is not the blank first entry; otherwise an empty string is written, clearing
            // the stored date.
            if( elecYear.StringValue.Length == 4 &&
                elecMonth.IndexOfSelectedItem != -1 && elecDay.IndexOfSelectedItem > 0 ) 
            {   //** convert index to month char[2], 04 = April, 11 = November
                // Index 3 gives "04" and index 10 gives "11"; only indexes 0 to 8 need the leading
                // zero.
                string result =  (elecMonth.IndexOfSelectedItem < 9 ? "0" : string.Empty) +
                                      Convert.ToString(elecMonth.IndexOfSelectedItem + 1);
                // then convert selected index to day of month char[2], example:  04 = 4th day       
                string result2 = ((elecDay.IndexOfSelectedItem < 10) ? "0" : string.Empty) +
                                      Convert.ToString(elecDay.IndexOfSelectedItem);
                // Year "2015", month index 3 and day index 7 give "20150407", the same layout Init
                // parses.
                str = elecYear.StringValue + result + result2;
            }

            taxEngine.SetData("FS8", "CPT30dt1", 0, str);

            str = string.Empty;
            // Same rule and conversion as above for the second date.
            if( revocYear.StringValue.Length == 4 &&
                revocMonth.IndexOfSelectedItem != -1 && revocDay.IndexOfSelectedItem > 0 ) 
            {   //** convert index to month char[2], 04 = April, 11 = November
                string result =  (revocMonth.IndexOfSelectedItem < 9 ? "0" : string.Empty) +
                                      Convert.ToString(revocMonth.IndexOfSelectedItem + 1);
                // then convert selected index to day of month char[2], example:  04 = 4th day       
                string result2 = ((revocDay.IndexOfSelectedItem < 10) ? "0" : string.Empty) +
                                      Convert.ToString(revocDay.IndexOfSelectedItem);
                str = revocYear.StringValue + result + result2;
            }

            taxEngine.SetData("FS8", "CPT30dt2", 0, str);

            // StopModal ends the loop in ShowModal, EndSheet detaches the sheet, and OrderOut
            // hides it.
            NSApplication.SharedApplication.StopModal();
            NSApplication.SharedApplication.EndSheet(this.Window);
            Window.OrderOut(sender);
        }

        /// <summary>
        /// Leaves both stored dates unchanged.
        /// </summary>
        partial void cancelClicked (NSObject sender)
        {
            NSApplication.SharedApplication.StopModal();
            NSApplication.SharedApplication.EndSheet(this.Window);
            Window.OrderOut(sender);
        }
	}
}
