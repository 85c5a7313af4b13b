/*
 * A modal sheet for entering several employment-income amounts, kept in step with the tax engine.
 * Init fills each field from the engine's "UserT1Line104" values and two "UserT4A" totals, then
 * hooks edits to ComputeClaim. ComputeClaim subtracts each expense from its matching gross amount,
 * floors the result at zero, and adds both nets and every other amount into totalVal. OKClicked
 * recomputes, writes each entered field back under engine processing suspension, then stores the
 * total as "UserIncome" "Line104". ShowModal blocks in a modal loop until OK or Cancel calls
 * StopModal.
 */
using System;

using ZenleRex.TaxEngine;

using MonoMac.AppKit;
using MonoMac.Foundation;

namespace ElbeNor
{
	[Register ("T1Line104")]
	public class T1Line104 : NSWindowController
	{
		public T1Line104 (IntPtr handle) : base (handle)
		{
		}

		public T1Line104 () : base ("T1Line104")
		{
		}
		/// <summary>
		/// Reads the engine manager again on every access instead of caching it, so each call uses
		/// whatever engine is current at that moment.
		/// </summary>
		private TaxEngineManager taxEngine
		{
			get { return ZenleRex.TaxEngine.TaxApplication.CurrentEngineManager; }
		}

		public override void AwakeFromNib()
		{
			base.AwakeFromNib();
			// Init must run here, after the nib has connected the outlets, because it reads and
			// writes the text fields.
			Init();
		}

		public void ShowModal(NSWindow NewParent)
		{
			NSApplication.SharedApplication.BeginSheet(this.Window,NewParent);
			// RunModalForWindow blocks the caller until StopModal is called in CancelClicked or
			// OKClicked.
			NSApplication.SharedApplication.RunModalForWindow(this.Window);
		}

		void Init()
		{
			fromT4Val.StringValue = taxEngine.GetData("UserT1Line104","Line01").ToString();
			fromT4AVal.StringValue = taxEngine.GetData("UserT1Line104","Line02").ToString();
			fromT4ps.StringValue = taxEngine.GetData("UserT1Line104","Line03").ToString();
			fromT5.StringValue = taxEngine.GetData("UserT1Line104","Line04").ToString();
			fromOther.StringValue = taxEngine.GetData("UserT1Line104","Line05").ToString();
			grantExp.StringValue = taxEngine.GetData("UserT1Line104", "GrantExp").ToString();
			wlppExp.StringValue = taxEngine.GetData("UserT1Line104", "WLPPExp").ToString();
			// grant and wlpp come from the T4A multi-values and are only read here; OKClicked
			// never writes them back.
			grant.StringValue = taxEngine.GetMultiValue ("UserT4A", "Line104").ToString();
			wlpp.StringValue = taxEngine.GetMultiValue ("UserT4A", "Line107").ToString();
			ClericAllow.StringValue = taxEngine.GetData("UserT1Line104","Line06").ToString();
			foreign.StringValue = taxEngine.GetData("UserT1Line104","Foreign").ToString();

			grantExp.Changed += (object sender, EventArgs e) => ComputeClaim(grantExp);
			wlppExp.Changed += (object sender, EventArgs e) => ComputeClaim(wlppExp);
			fromT4Val.Changed += (object sender, EventArgs e) => ComputeClaim(fromT4Val);
			fromT4AVal.Changed += (object sender, EventArgs e) => ComputeClaim(fromT4AVal);
			fromT4ps.Changed += (object sender, EventArgs e) => ComputeClaim(fromT4ps);
			fromT5.Changed += (object sender, EventArgs e) => ComputeClaim(fromT5);
		
			ClericAllow.Changed += (object sender, EventArgs e) => ComputeClaim(ClericAllow);
			foreign.Changed += (object sender, EventArgs e) => ComputeClaim(foreign);
			fromOther.Changed	+= (object sender, EventArgs e) => ComputeClaim(fromOther);
			// Computes the nets and total once on open; null means no field is parsed or cleared
			// first.
			ComputeClaim(null);
		}

		/// <summary>
		/// Recomputes every derived field from the current text, in whatever order the fields were
		/// edited; any exception stops the update partway and is ignored, so later fields keep
		/// their previous text.
		/// </summary>
		void ComputeClaim(NSTextField txt)
		{
			double d = 0;
			try
			{
				// Text in the edited field that does not parse as a double is cleared, so it
				// counts as empty (zero) below; d is reset right afterwards, so only the clearing
				// matters.
				if (txt != null && txt.StringValue.Length != 0)
				{
					d = 0;
					if (!double.TryParse(txt.StringValue, out d)) 
						txt.StringValue = string.Empty;
				}
				d = 0;
				double a = 0, b = 0;

				if (grant.StringValue.Length != 0)
					a = AdditionInfo.ConvertToDouble(grant.StringValue);
				if (grantExp.StringValue.Length != 0)
					b = AdditionInfo.ConvertToDouble(grantExp.StringValue);

				// Net is gross minus expense, floored at zero: grant 1000 with expense 1200 gives
				// -200, shown as 0.
				a = a - b;
				if (a < 0)
					a = 0;
				d += a;
				grantNet2.StringValue = a.ToString();
				// double.ToString drops a zero fraction, so 500 becomes "500" and then "500.0"; a
				// value such as 12.5 is left alone.
				if (grantNet2.StringValue.IndexOf(".") == -1) 
					grantNet2.StringValue += ".0";
				// grantNet and grantNet2 always show the same net text.
				grantNet.StringValue = grantNet2.StringValue;

				a = 0; b = 0; 

				if (wlpp.StringValue.Length != 0)
					a = AdditionInfo.ConvertToDouble(wlpp.StringValue);
				if (wlppExp.StringValue.Length != 0)
					b = AdditionInfo.ConvertToDouble(wlppExp.StringValue);
				a = a - b;
				if (a < 0)
					a = 0;
				d += a;
				wlppNet2.StringValue = a.ToString();
				if (wlppNet2.StringValue.IndexOf(".") == -1) 
					wlppNet2.StringValue += ".0";
				wlppNet.StringValue = wlppNet2.StringValue;
				// The slip, other, clergy and foreign amounts are added without floors, so a
				// negative entry lowers the total.
				if (fromT4Val.StringValue.Length != 0)
				   d += AdditionInfo.ConvertToDouble (fromT4Val.StringValue);
				if (fromT4AVal.StringValue.Length != 0)
					d += AdditionInfo.ConvertToDouble (fromT4AVal.StringValue);
				if (fromT4ps.StringValue.Length != 0)
					d += AdditionInfo.ConvertToDouble (fromT4ps.StringValue);
				if (fromT5.StringValue.Length != 0)
					d += AdditionInfo.ConvertToDouble (fromT5.StringValue);
				if (fromOther.StringValue.Length != 0)
					d += AdditionInfo.ConvertToDouble (fromOther.StringValue);
				if (ClericAllow.StringValue.Length != 0)
					d += AdditionInfo.ConvertToDouble (ClericAllow.StringValue);
				if (foreign.StringValue.Length != 0)
					d += AdditionInfo.ConvertToDouble (foreign.StringValue);
				totalVal.StringValue = d.ToString ();
				if (totalVal.StringValue.IndexOf (".") == -1)
					totalVal.StringValue += ".0";
			}
			catch (Exception ex)
			{
			}

		}

		[Action ("CancelClicked:")]
		void CancelClicked(NSObject sender)
		{
			// StopModal ends the loop started in ShowModal; EndSheet and OrderOut then detach and
			// hide the sheet, and nothing is saved.
			NSApplication.SharedApplication.StopModal();
			NSApplication.SharedApplication.EndSheet(this.Window);
			this.Window.OrderOut(sender);
		}

		[Action ("OKClicked:")]
		void OKClicked(NSObject sender)
		{
			double a = 0;
			try 
			{
				// Recomputing first makes totalVal match the fields as they stand, since it is the
				// value saved last.
				ComputeClaim(null);
				// Writes are batched while engine processing is suspended; an empty field is
				// stored as 0.0 so a cleared entry overwrites an older value.
				taxEngine.SuspendProcessing(true);
				if (fromT4Val.StringValue.Length != 0)
				{
					a = AdditionInfo.ConvertToDouble(fromT4Val.StringValue);
					taxEngine.SetData("UserT1Line104","Line01", 0, a);
				}
				else taxEngine.SetData("UserT1Line104","Line01", 0, 0.0);
				if (fromT4AVal.StringValue.Length != 0)
				{
					a = AdditionInfo.ConvertToDouble(fromT4AVal.StringValue);
					taxEngine.SetData("UserT1Line104","Line02", 0, a);
				}
				else taxEngine.SetData("UserT1Line104","Line02", 0, 0.0);
				if (fromT4ps.StringValue.Length != 0)
				{
					a = AdditionInfo.ConvertToDouble(fromT4ps.StringValue);
					taxEngine.SetData("UserT1Line104","Line03", 0, a);
				}
				else taxEngine.SetData("UserT1Line104","Line03", 0, 0.0);
				if (fromT5.StringValue.Length != 0)
				{
					a = AdditionInfo.ConvertToDouble(fromT5.StringValue);
					taxEngine.SetData("UserT1Line104","Line04", 0, a);
				}
				else taxEngine.SetData("UserT1Line104","Line04", 0, 0.0);
				if (fromOther.StringValue.Length != 0)
				{
					a = AdditionInfo.ConvertToDouble(fromOther.StringValue);
					taxEngine.SetData("UserT1Line104","Line05", 0, a);
				}
				else taxEngine.SetData("UserT1Line104","Line05", 0, 0.0);
				if (ClericAllow.StringValue.Length != 0)
				{
					a = AdditionInfo.ConvertToDouble(ClericAllow.StringValue);
					taxEngine.SetData("UserT1Line104","Line06", 0, a);
				}
				else taxEngine.SetData("UserT1Line104","Line06", 0, 0.0);
				if (grantExp.StringValue.Length != 0)
				{
					a = AdditionInfo.ConvertToDouble(grantExp.StringValue);
					taxEngine.SetData("UserT1Line104","GrantExp", 0, a);
				}
				else taxEngine.SetData("UserT1Line104","GrantExp", 0, 0.0);
				if (wlppExp.StringValue.Length != 0)
				{
					a = AdditionInfo.ConvertToDouble(wlppExp.StringValue);
					taxEngine.SetData("UserT1Line104","WLPPExp", 0, a);
				}
				else taxEngine.SetData("UserT1Line104","WLPPExp", 0, 0.0);

 				if (foreign.StringValue.Length != 0)
				{
					a = AdditionInfo.ConvertToDouble(foreign.StringValue);
					taxEngine.SetData("UserT1Line104","Foreign", 0, a);
				}
				else taxEngine.SetData("UserT1Line104","Foreign", 0, 0.0);
			    // Processing resumes before the total is written, so that last write goes through
			    // the engine's normal handling.
			    taxEngine.ResumeProcessing();
				if (totalVal.StringValue.Length != 0)
				{
					a = AdditionInfo.ConvertToDouble(totalVal.StringValue);
					taxEngine.SetData("UserIncome", "Line104", 0, a);
				}
			} 
			catch (Exception ex)
			{
				// Resumes processing if any conversion or write throws, so the engine is not left
				// suspended; the dialog still closes below, and values written before the failure
				// stay written.
				taxEngine.ResumeProcessing();
			}
			NSApplication.SharedApplication.StopModal();
			NSApplication.SharedApplication.EndSheet(this.Window);
			this.Window.OrderOut(sender);
		}

		[Outlet]
		NSTextField ClericAllow { get; set; }

		[Outlet]
		NSTextField foreign { get; set; }

		[Outlet]
		NSTextField fromOther { get; set; }

		[Outlet]
		NSTextField fromT4AVal { get; set; }

		[Outlet]
		NSTextField fromT4ps { get; set; }

		[Outlet]
		NSTextField fromT4Val { get; set; }

		[Outlet]
		NSTextField fromT5 { get; set; }

		[Outlet]
		NSTextField grant { get; set; }

		[Outlet]
		NSTextField grantExp { get; set; }

		[Outlet]
		NSTextField grantNet { get; set; }

		[Outlet]
		NSTextField grantNet2 { get; set; }

		[Outlet]
		NSTextField totalVal { get; set; }

		[Outlet]
		NSTextField wlpp { get; set; }

		[Outlet]
		NSTextField wlppExp { get; set; }

		[Outlet]
		NSTextField wlppNet { get; set; }

		[Outlet]
		NSTextField wlppNet2 { get; set; }

		/// <summary>
		/// Disposes each outlet that is set and nulls its reference, so a second call skips it.
		/// </summary>
		void ReleaseDesignerOutlets ()
		{
			if (grant != null) {
				grant.Dispose ();
				grant = null;
			}

			if (grantExp != null) {
				grantExp.Dispose ();
				grantExp = null;
			}

			if (grantNet != null) {
				grantNet.Dispose ();
				grantNet = null;
			}

			if (grantNet2 != null) {
				grantNet2.Dispose ();
				grantNet2 = null;
			}

			if (wlpp != null) {
				wlpp.Dispose ();
				wlpp = null;
			}

			if (wlppExp != null) {
				wlppExp.Dispose ();
				wlppExp = null;
			}

			if (wlppNet != null) {
				wlppNet.Dispose ();
				wlppNet = null;
			}

			if (wlppNet2 != null) {
				wlppNet2.Dispose ();
				wlppNet2 = null;
			}

			if (fromT4AVal != null) {
				fromT4AVal.Dispose ();
				fromT4AVal = null;
			}

			if (fromT4Val != null) {
				fromT4Val.Dispose ();
				fromT4Val = null;
			}

			if (fromT4ps != null) {
				fromT4ps.Dispose ();
				fromT4ps = null;
			}

			if (fromT5 != null) {
				fromT5.Dispose ();
				fromT5 = null;
			}

			if (ClericAllow != null) {
				ClericAllow.Dispose ();
				ClericAllow = null;
			}

			if (foreign != null) {
				foreign.Dispose ();
				foreign = null;
			}

			if (fromOther != null) {
				fromOther.Dispose ();
				fromOther = null;
			}

			if (totalVal != null) {
				totalVal.Dispose ();
				totalVal = null;
			}
		}
	}
}
