/*
 * A modal sheet for pension-type income amounts that splits one entered amount into two parts and
 * totals everything into "UserIncome" "Line130". Init loads the fields from "UserT1Line130" and
 * wires only textBoxL105_2 to ComputeClaim, so the split and total are first recomputed on an edit
 * of that field or on OK. OKClicked recomputes and rejects the entry when the two loss amounts
 * exceed the total. Otherwise it saves the entries and the total. OtherIncomeClicked opens a list
 * editor whose total replaces the "other" amount.
 */
using System;
using ZenleRex.TaxEngine;

using MonoMac.AppKit;
using MonoMac.Foundation;

namespace ElbeNor
{
	[Register ("T1Line130")]
	public class T1Line130 : NSWindowController
	{
		public T1Line130 (IntPtr handle) : base (handle)
		{
		}

		public T1Line130 () : base ("T1Line130")
		{
		}
		private TaxEngineManager taxEngine
		{
			get { return ZenleRex.TaxEngine.TaxApplication.CurrentEngineManager; }
		}

		public override void AwakeFromNib()
		{
			base.AwakeFromNib();
			Init();
		}
		void Init()
		{
			Int32 t11 = taxEngine.GetInt("UserSchedule11", "Line6_1");
			Int32 t9 = taxEngine.GetInt("UserSchedule11", "Line3_1");
			if (t11 == 0 && t9 == 0)
				textBoxL105_2.StringValue = string.Empty;

			// The shown T4A amount excludes the stored L105_T part; ComputeClaim adds the
			// recomputed part back into the total.
			fromT4AVal.StringValue = AdditionInfo.AmountToString(taxEngine.GetValue("UserT1Line130", "Line01") - taxEngine.GetValue("UserT1Line130", "L105_T"));
			fromT3Val.StringValue = taxEngine.GetData("UserT1Line130","Line02").ToString();
			fromT4RIF.StringValue = taxEngine.GetData("UserT1Line130","Line03").ToString();
			fromRecovery.StringValue = taxEngine.GetData("UserT1Line130","L6811").ToString();
			fromOtherProp.StringValue = taxEngine.GetData("UserT1Line130","L6810").ToString();
			fromOther.StringValue  = taxEngine.GetData("UserT1Line130","Line04").ToString();
			textBoxL105.StringValue = taxEngine.GetData("UserT1Line130","L105").ToString();
			textBoxL105_1.StringValue = taxEngine.GetData("UserT1Line130","L105_1").ToString();
			textBoxL105_2.StringValue = taxEngine.GetData("UserT1Line130","L105_2").ToString();
			textBoxL205T.StringValue = taxEngine.GetData("UserT1Line130","L105_T").ToString();

			textBoxL105_2.Changed += (object sender, EventArgs e) => ComputeClaim(textBoxL105_2);
		}
		public void ShowModal(NSWindow NewParent)
		{
			NSApplication.SharedApplication.BeginSheet(this.Window,NewParent);
			NSApplication.SharedApplication.RunModalForWindow(this.Window);
		}
		[Action ("CancelClicked:")]
		void CancelClicked(NSObject sender)
		{
			NSApplication.SharedApplication.StopModal();
			NSApplication.SharedApplication.EndSheet(this.Window);
			this.Window.OrderOut(sender);
		}

		/// <summary>
		/// Works out the two parts of textBoxL105 from textBoxL105_2, then sums the part shown in
		/// textBoxL205T with the slip and other amounts into totalVal; any exception stops the
		/// update and is ignored.
		/// </summary>
		void ComputeClaim(NSTextField txt)
		{
			double d = 0, t105_1 = 0, t105_2 = 0;
			try
			{
				if (txt != null && txt.StringValue.Length != 0)
				{
					d = 0;
					if (!double.TryParse(txt.StringValue, out d)) 
						txt.StringValue = string.Empty;
				}
				if (textBoxL105.StringValue.Length != 0)
					d = AdditionInfo.ConvertToDouble(textBoxL105.StringValue);
				if (textBoxL105_1.StringValue.Length != 0)
					t105_1 = AdditionInfo.ConvertToDouble(textBoxL105_1.StringValue);
				if (textBoxL105_2.StringValue.Length != 0)
					t105_2 = AdditionInfo.ConvertToDouble(textBoxL105_2.StringValue);

				// The first part is what exceeds textBoxL105_2, floored at zero: L105 800 and
				// L105_2 300 give 500.
				t105_1 = (double)d - t105_2;
				if (t105_1 < 0)
					t105_1 = 0;
 				textBoxL105_1.StringValue = AdditionInfo.AmountToString(t105_1);

				// The remainder is min(L105, L105_2) when both are non-negative: 800 - 500 = 300;
				// with L105 200 and L105_2 300 the first part is 0 and the remainder stays 200.
				d -= t105_1;
				if (d < 0)
					d = 0;
				t105_1 = 0;
				textBoxL205T.StringValue = AdditionInfo.AmountToString(d);
				if (fromT4AVal.StringValue.Length != 0)
					d += AdditionInfo.ConvertToDouble(fromT4AVal.StringValue);
				if (fromT3Val.StringValue.Length != 0)
					d += AdditionInfo.ConvertToDouble(fromT3Val.StringValue);
				if (fromT4RIF.StringValue.Length != 0)
					d += AdditionInfo.ConvertToDouble(fromT4RIF.StringValue);
				if (fromOther.StringValue.Length != 0)
				{
					// t105_1 is reused here to hold the "other" amount; its split value was
					// already shown and cleared.
					t105_1 = AdditionInfo.ConvertToDouble(fromOther.StringValue);
					d += t105_1;
				}
				// A whole number gets ".0" appended, so 1500 shows as "1500.0".
				totalVal.StringValue = d.ToString();
				if (totalVal.StringValue.IndexOf(".") == -1)
					totalVal.StringValue += ".0";

			}
			catch (Exception ex)
			{
			}
		}

		[Action ("OKClicked:")]
		void OKClicked(NSObject sender)
		{
			double t = 0;
			try 
			{
				// Recomputes so the loss check and the saved total both use the current field
				// text.
				ComputeClaim(null);
				// A nonzero sum of the two loss amounts larger than the total shows an error and
				// returns, leaving the dialog open, before any value is saved.
				t = AdditionInfo.ConvertToDouble(totalVal.StringValue);
				// With a total of 1000, a recovery amount of 600 plus another of 500 gives 1100,
				// which is over the limit; 0 from both is always allowed.
				double PLTotal = AdditionInfo.ConvertToDouble(fromRecovery.StringValue) + AdditionInfo.ConvertToDouble(fromOtherProp.StringValue);
				if (PLTotal != 0 && PLTotal > t)
				{
					ElbeNor.Utilities.ShowMessage(this.Window, ZenleRex.TaxEngine.TaxEngineNLS.ErrorMessage1(ZenleRex.TaxEngine.MSGID.PreviousUsedLossesMax, Convert.ToString(t)), "StudioTax " + ZenleRex.TaxEngine.TaxEngineManager.TAX_YEARST , MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				// here save all items

				t = 0;
				// The three slip amounts are written as a batch with processing suspended, an
				// empty field saved as 0.0.
				taxEngine.SuspendProcessing(true);
				if (fromT4AVal.StringValue.Length != 0)
				{
					t = AdditionInfo.ConvertToDouble(fromT4AVal.StringValue);
					taxEngine.SetData("UserT1Line130","Line01", 0, t);
				}
				else taxEngine.SetData("UserT1Line130","Line01", 0, 0.0);
				if (fromT3Val.StringValue.Length != 0)
				{
					t = AdditionInfo.ConvertToDouble(fromT3Val.StringValue);
					taxEngine.SetData("UserT1Line130","Line02", 0, t);

				}
				else taxEngine.SetData("UserT1Line130","Line02", 0, 0.0);
				if (fromT4RIF.StringValue.Length != 0)
				{
					t = AdditionInfo.ConvertToDouble(fromT4RIF.StringValue);
					taxEngine.SetData("UserT1Line130","Line03", 0, t);
				}
				else taxEngine.SetData("UserT1Line130","Line03", 0, 0.0);
				// The remaining values, including the split amount, the other amount, the two
				// losses and the total, are written with processing active.
				taxEngine.ResumeProcessing();

				t = 0;
				if (textBoxL105_2.StringValue.Length != 0)
				{
					t = AdditionInfo.ConvertToDouble(textBoxL105_2.StringValue);
				}
				// Written even when empty, as zero, as the slip amounts are.
				taxEngine.SetData("UserT1Line130","L105_2", 0, t);
				taxEngine.SetData("UserT1Line130","Line04", 0, AdditionInfo.ConvertToDouble(fromOther.StringValue));

				t = 0;
				if (fromRecovery.StringValue.Length != 0)
				{
					t = AdditionInfo.ConvertToDouble(fromRecovery.StringValue);
				}
				taxEngine.SetData("UserT1Line130","L6811", 0, t);

				t = 0;
				if (fromOtherProp.StringValue.Length != 0)
				{
					t = AdditionInfo.ConvertToDouble(fromOtherProp.StringValue);
				}
				taxEngine.SetData("UserT1Line130","L6810", 0, t);
	
				if (totalVal.StringValue.Length != 0)
				{		
					t = AdditionInfo.ConvertToDouble(totalVal.StringValue);
					taxEngine.SetData("UserIncome","Line130", 0, t);
				}


			} 
			catch (Exception ex)
			{
				// Resumes processing if a step throws so the engine is not left suspended; the
				// dialog then closes with whatever was already written.
				taxEngine.ResumeProcessing();
			}


			NSApplication.SharedApplication.StopModal();
			NSApplication.SharedApplication.EndSheet(this.Window);
			this.Window.OrderOut(sender);
		}

		[Action ("OtherIncomeClicked:")]
		void OtherIncomeClicked(NSObject sender)
		{
			EditAmountList ds = new EditAmountList("L130Details",true);
			ds.Window.Title = "Other income";
			// The "other" field is replaced only when the list editor's ShowModal returns true;
			// the total is recomputed later by OKClicked.
			if (ds.ShowModal(this.Window))
			{
				fromOther.StringValue  = AdditionInfo.AmountToString(ds.Total);
			}
		}

		[Outlet]
		NSTextField fromOther { get; set; }

		[Outlet]
		NSTextField fromOtherProp { get; set; }

		[Outlet]
		NSTextField fromRecovery { get; set; }

		[Outlet]
		NSTextField fromT3Val { get; set; }

		[Outlet]
		NSTextField fromT4AVal { get; set; }

		[Outlet]
		NSTextField fromT4RIF { get; set; }

		[Outlet]
		NSTextField textBoxL105 { get; set; }

		[Outlet]
		NSTextField textBoxL105_1 { get; set; }

		[Outlet]
		NSTextField textBoxL105_2 { get; set; }

		[Outlet]
		NSTextField textBoxL205T { get; set; }

		[Outlet]
		NSTextField totalVal { get; set; }

		/// <summary>
		/// Disposes each outlet that is set and nulls its reference, so a repeated call does
		/// nothing for that outlet.
		/// </summary>
		void ReleaseDesignerOutlets ()
		{
			if (textBoxL105 != null) {
				textBoxL105.Dispose ();
				textBoxL105 = null;
			}

			if (textBoxL105_2 != null) {
				textBoxL105_2.Dispose ();
				textBoxL105_2 = null;
			}

			if (textBoxL105_1 != null) {
				textBoxL105_1.Dispose ();
				textBoxL105_1 = null;
			}

			if (textBoxL205T != null) {
				textBoxL205T.Dispose ();
				textBoxL205T = null;
			}

			if (fromT4AVal != null) {
				fromT4AVal.Dispose ();
				fromT4AVal = null;
			}

			if (fromT3Val != null) {
				fromT3Val.Dispose ();
				fromT3Val = null;
			}

			if (fromT4RIF != null) {
				fromT4RIF.Dispose ();
				fromT4RIF = null;
			}

			if (fromOther != null) {
				fromOther.Dispose ();
				fromOther = null;
			}

			if (fromRecovery != null) {
				fromRecovery.Dispose ();
				fromRecovery = null;
			}

			if (fromOtherProp != null) {
				fromOtherProp.Dispose ();
				fromOtherProp = null;
			}

			if (totalVal != null) {
				totalVal.Dispose ();
				totalVal = null;
			}
		}
	}
}
