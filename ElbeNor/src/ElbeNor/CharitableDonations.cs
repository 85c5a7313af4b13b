/*
 * Shows and edits donation amounts for a schedule kept in the engine's "UserSchedule9" table. Init
 * loads the engine values into text fields and subscribes Calculate to edits of the carry-forward
 * and spouse fields. Calculate recomputes the total available and the amount left to claim. The
 * "other" donations are summed from "S9Details" rows, which are edited through a nested
 * EditAmountList that OtherDonations opens. okClicked commits that list and writes the
 * carry-forward and spouse amounts back inside an engine transaction.
 */
using System;

using MonoMac.Foundation;
using MonoMac.AppKit;
using ZenleRex.TaxEngine;

namespace ElbeNor
{
	[Register ("CharitableDonations")]
	public partial class CharitableDonations : NSWindowController
	{
        #region Private Variables
        /// <summary>
        /// Created in Init and used again by OtherDonations, which shows it and reads Total, and by
        /// okClicked, which commits it.
        /// </summary>
        private EditAmountList detail;
        #endregion

        #region Properties

        private TaxEngineManager engMgr
        {
            get
            {
                return TaxApplication.CurrentEngineManager;
            }
        }
        #endregion

        #region Constructors

        public CharitableDonations (IntPtr handle) : base (handle)
        {
        }
        public CharitableDonations() : base("CharitableDonations")
        {
        }

        #endregion

        #region Override Methods
        public override void AwakeFromNib()
        {
            base.AwakeFromNib ();
            Init();
        }
        #endregion
        
        #region Methods

		public void ShowModal(NSWindow NewParent)
		{   
			NSApplication.SharedApplication.BeginSheet(this.Window, NewParent);
			NSApplication.SharedApplication.RunModalForWindow(this.Window);
		}

        private void Init()
        {
            detail = new EditAmountList("S9Details", false);
            detail.Window.Title = "Other charitable donations";
			// Slip amounts are summed from three tables; this sum is only displayed and is not
			// read by Calculate.
			double other = engMgr.GetMultiValue("T4", "Line46")+
				engMgr.GetMultiValue("UserT4A", "Line46")+
				engMgr.GetMultiValue("T5013", "Line103");
            // The "#.##" format shows at most two decimals and renders zero as an empty string, so
            // 12.5 shows "12.5" and 0 shows "".
            fromTslips.StringValue = string.Format("{0:#.##}", other);
            if(engMgr.IsLinkedReturns)
            {
                other = engMgr.GetValue("UserSchedule9", "FromSp");
                textFromSpouse.StringValue = string.Format("{0:#.##}", other);
                double toSp = engMgr.GetValue("UserSchedule9", "ToSp");
                textToSpouse.StringValue = string.Format("{0:#.##}", toSp);
            }
            else
            {
                textFromSpouse.Hidden = true;
                labelFromSp.Hidden = true;
                lineFromSp.Hidden = true;

                // The hidden fields are set to "0.0" so that Calculate parses them as zero.
                textFromSpouse.StringValue = "0.0";
                textToSpouse.StringValue = "0.0";
                textToSpouse.Hidden = true;
                labelToSpouse.Hidden = true;
                lineToSpouse.Hidden = true;
            }

            other = engMgr.GetValue("UserSchedule9", "FromLastY");
            textCarryForward.StringValue = string.Format("{0:#.##}", other);
            double toClaim = engMgr.GetValue("UserSchedule9", "Claim");
            textTOClaim.StringValue = string.Format("{0:#.##}", toClaim);
            double toCF = engMgr.GetValue("UserSchedule9", "ToNextY");
            textToCarryForward.StringValue = string.Format("{0:#.##}", toCF);
            
            string tableName = "S9Details";
            double otherDonations = 0;
            // Rows whose amount lies within 0.0001 of zero are left out of the sum.
            for (int i = 0; i < engMgr.RowCount(tableName); i++)
            {
                double amount = engMgr.GetValue(tableName, "Amount", i);
                if(amount >= .0001 || amount <= -.0001 ) otherDonations += amount;

            }
            
            textOther.StringValue = AdditionInfo.AmountToString(otherDonations);

            // textOther is not subscribed because it is only set in code; OtherDonations calls
            // Calculate itself after changing it.
            textCarryForward.Changed += (sender, e) =>{Calculate();};
            textFromSpouse.Changed += (sender, e) =>{Calculate();};
            textToCarryForward.Changed += (sender, e) =>{Calculate();};
            textToSpouse.Changed += (sender, e) =>{Calculate();};
            Calculate();

        }

        /// <summary>
        /// Total available is the sum of the from-spouse, other and carry-forward fields plus the
        /// engine's "Line1_1"; fields that fail to parse, including empty ones, add nothing. The
        /// amounts given to the spouse and carried forward are then subtracted in that order, each
        /// capped at what remains. For example, 500 available with 100 to spouse and 150 carried
        /// forward leaves 250 to claim.
        /// </summary>
        private void Calculate()
        {
            double value = 0;
            double total = 0;
            if(double.TryParse(textFromSpouse.StringValue, out value))
                total += value;

            if(double.TryParse(textOther.StringValue, out value))
                total += value;

            if(double.TryParse(textCarryForward.StringValue, out value))
                total += value;

            total += engMgr.GetValue("UserSchedule9", "Line1_1");

            // Shown before the transfers are subtracted.
            textTotalAvailable.StringValue = string.Format("{0:#.##}", total);

            if(double.TryParse(textToSpouse.StringValue, out value))
            {
                if(value < total)
                    total -= value;
                else
                {
                    // A transfer at or above the remaining total is reduced to it: with 500
                    // available and 600 to spouse, the field becomes "500" and the claim becomes
                    // 0, shown as "".
                    value = total;
                    total = 0.0;
                    textToSpouse.StringValue = string.Format("{0:#.##}", value);
                }
            }

            if(double.TryParse(textToCarryForward.StringValue, out value))
            {
                if(value < total)
                    total -= value;
                else
                {
                    value = total;
                    total = 0.0;
                    textToCarryForward.StringValue = string.Format("{0:#.##}", value);
                }

            }

            textTOClaim.StringValue = string.Format("{0:#.##}", total);
        }
        #endregion


        #region Actions
        partial void cancelClicked(NSObject sender)
        {
            NSApplication.SharedApplication.StopModal();
            NSApplication.SharedApplication.EndSheet(this.Window);
            Window.OrderOut(sender);
        }

        /// <summary>
        /// Any exception inside the try is caught and ignored, and CommitTransaction still runs in
        /// finally, so writes made before a failure are committed.
        /// </summary>
        partial void okClicked(NSObject sender)
        {
            // UserSchedule9 data update
            try
            {
                engMgr.StartTransaction();
                double value = 0;
                detail.Commit();
                if(double.TryParse(textCarryForward.StringValue, out value))
                {
                    engMgr.SetData("UserSchedule9", "FromLastY", value);
                }
                else   
                    engMgr.SetData("UserSchedule9", "FromLastY", 0d);

                if(double.TryParse(textToSpouse.StringValue, out value))
                {
                    // In linked returns, the amount given to the spouse is also written as the
                    // spouse return's "FromSp".
                    if(engMgr.IsLinkedReturns)
                        engMgr.SetData(engMgr.SpouseReturnId, "UserSchedule9", "FromSp", value);
                    engMgr.SetData("UserSchedule9", "ToSp", value);
                }
                else
                {
                    if(engMgr.IsLinkedReturns)
                        engMgr.SetData(engMgr.SpouseReturnId, "UserSchedule9", "FromSp", 0d);
                    engMgr.SetData("UserSchedule9", "ToSp", 0d);
                }

                if(double.TryParse(textToCarryForward.StringValue, out value))
                    engMgr.SetData("UserSchedule9", "ToNextY", value);
                else
                    engMgr.SetData("UserSchedule9", "ToNextY", 0d);
            }
            catch(Exception){}
            finally
            {
                engMgr.CommitTransaction();
            }
            
            NSApplication.SharedApplication.StopModal();
            NSApplication.SharedApplication.EndSheet(this.Window);
            Window.OrderOut(sender);
        }

		partial void OtherDonations(NSObject sender)
		{
			// The displayed total and the claim change only when the nested window's ShowModal
			// returns true.
			if(detail.ShowModal(this.Window))
			{
				textOther.StringValue = AdditionInfo.AmountToString(detail.Total);
				Calculate();
			}
		}
        #endregion
}
}
