/*
 * Collects eight income amounts for the UserT1Line115 lines and totals them into UserIncome
 * Line115. Init loads each field from the engine and hooks Changed handlers so that totalVal is
 * recomputed through ComputeClaim while the user types. OKClicked recomputes first, then writes
 * the eight amounts while engine processing is suspended. It resumes processing before writing the
 * total. An exception during saving shows a message and keeps the sheet open. Cancel closes
 * without writing.
 */
using MonoMac.AppKit;
using MonoMac.Foundation;
using System;
using System.Linq;
using ZenleRex.TaxEngine; 
using static ZenleRex.TaxEngine.TaxDataRep;



namespace ElbeNor
{
	[Register("T1Line115")]
	public partial class T1Line115 : MonoMac.AppKit.NSWindowController
	{
		#region Constructors

		// Called when created from unmanaged code
		public T1Line115 (IntPtr handle) : base (handle)
		{
		}
		
		// Call to load from the XIB/NIB file
		public T1Line115 () : base ("T1Line115")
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
		/// Outlets are connected by the time this runs, so Init can read and wire the text fields.
		/// </summary>
		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();
			Init();
		}
		
		#region - Init
		private void Init()
		{

				// Fields are loaded from the engine in form order; the total is computed once they
				// are all loaded.
				fromT4Val.StringValue = taxEngine.GetData("UserT1Line115", "Line01").ToString();
				fromT4RIF.StringValue = taxEngine.GetData("UserT1Line115", "Line02").ToString();
				fromT5Val.StringValue = taxEngine.GetData("UserT1Line115", "Line03").ToString();
				fromT3.StringValue = taxEngine.GetData("UserT1Line115", "Line04").ToString();
				fromUsSecurity.StringValue = taxEngine.GetData("UserT1Line115", "Line05").ToString();
				fromUsSecurity50.StringValue = taxEngine.GetData("UserT1Line115", "Line05_1").ToString();
				fromForeign.StringValue = taxEngine.GetData("UserT1Line115", "Line07").ToString();
				fromOther.StringValue = taxEngine.GetData("UserT1Line115", "Line06").ToString();

				// Every field recomputes the total as the user types.
				fromUsSecurity50.Changed += (sender, e) => 
				{
					// This field passes itself so ComputeClaim can clear its text when it does not
					// parse. The other fields pass null and get no such check.
					ComputeClaim(fromUsSecurity50);
				};
				foreach (NSTextField f in new NSTextField[] { fromT4Val, fromT4RIF, fromT5Val, fromT3, fromUsSecurity, fromForeign, fromOther })
					f.Changed += (sender, e) => ComputeClaim(null);
				// Computes the total once at load, so totalVal reflects the stored amounts before
				// any edit.
				ComputeClaim(null);
		}
		#endregion

		#region Default implementation

		/// <summary>
		/// Blocks in a modal loop until OKClicked succeeds or CancelClicked calls StopModal.
		/// </summary>
		public void ShowModal(MonoMac.AppKit.NSWindow NewParent) 
		{ 
			MonoMac.AppKit.NSApplication.SharedApplication.BeginSheet (this.Window, NewParent);
			MonoMac.AppKit.NSApplication.SharedApplication.RunModalForWindow (Window);
			;
		}

		/// <summary>
		/// Ends the sheet without saving, so any typed amounts are discarded.
		/// </summary>
		[Action ("CancelClicked:")]
		void CancelClicked (MonoMac.Foundation.NSObject sender)
		{
			MonoMac.AppKit.NSApplication.SharedApplication.StopModal();
			MonoMac.AppKit.NSApplication.SharedApplication.EndSheet (this.Window);
			Window.OrderOut (sender);
		}
		#endregion

		#region - ComputeClaim
		/// <summary>
		/// Adds up every non-empty field through AdditionInfo.ConvertToDouble, with empty fields
		/// contributing nothing. If any conversion throws, the exception is swallowed and totalVal
		/// keeps its previous text.
		/// </summary>
		void ComputeClaim(NSTextField txt)
		{
			double total = 0;
			try
			{
				if (txt != null && txt.StringValue.Length > 0)
				{
					total = 0;
					double value;
					// Text in the passed field that double.TryParse rejects, such as "abc", is
					// cleared, so that field then adds nothing to the total.
					if (!double.TryParse(txt.StringValue, out value))
						txt.StringValue = string.Empty;
				}

				if (fromT4Val.StringValue.Length > 0)
					total += AdditionInfo.ConvertToDouble(fromT4Val.StringValue);

				if (fromT5Val.StringValue.Length > 0)
					total += AdditionInfo.ConvertToDouble(fromT5Val.StringValue);

				if (fromT4RIF.StringValue.Length > 0)
					total += AdditionInfo.ConvertToDouble(fromT4RIF.StringValue);

				if (fromT3.StringValue.Length > 0)
					total += AdditionInfo.ConvertToDouble(fromT3.StringValue);

				if (fromUsSecurity.StringValue.Length > 0)
					total += AdditionInfo.ConvertToDouble(fromUsSecurity.StringValue);

                if (fromUsSecurity50.StringValue.Length > 0)
                    total += AdditionInfo.ConvertToDouble(fromUsSecurity50.StringValue);

				if (fromOther.StringValue.Length > 0)
					total += AdditionInfo.ConvertToDouble(fromOther.StringValue);

				if (fromForeign.StringValue.Length > 0)
					total += AdditionInfo.ConvertToDouble(fromForeign.StringValue);

				// A whole-number total gets ".0" appended. For example, 100 plus 50 shows "150.0",
				// while 12.5 stays "12.5".
				totalVal.StringValue = total.ToString();
				if (totalVal.StringValue.IndexOf(".") == -1)
				 	totalVal.StringValue += ".0";
			}
			catch (Exception)
			{
			}
		}
		#endregion

		#region - OKClicked
		[Action("OKClicked:")]
		void OKClicked (MonoMac.Foundation.NSObject sender) {

			double xval = 0.0;

			try
			{
				// Recomputes first so that the total saved below matches the fields being saved.
				ComputeClaim(null);

				// Engine processing is paused for the eight writes and resumed before the total is
				// written.
				taxEngine.SuspendProcessing(true);
				xval = AdditionInfo.ConvertToDouble(fromT4Val.StringValue);
				// Each amount is written to row 0 of UserT1Line115, and an empty field is
				// converted before writing.
				taxEngine.SetData("UserT1Line115", "Line01", 0, xval);

				xval = AdditionInfo.ConvertToDouble(fromT4RIF.StringValue);
				taxEngine.SetData("UserT1Line115", "Line02", 0, xval);

				xval = AdditionInfo.ConvertToDouble(fromT5Val.StringValue);
				taxEngine.SetData("UserT1Line115", "Line03", 0, xval);

				xval = AdditionInfo.ConvertToDouble(fromT3.StringValue);
				taxEngine.SetData("UserT1Line115", "Line04", 0, xval);

				xval = AdditionInfo.ConvertToDouble(fromUsSecurity.StringValue);
				taxEngine.SetData("UserT1Line115", "Line05", 0,xval);

                xval = AdditionInfo.ConvertToDouble(fromUsSecurity50.StringValue);
                taxEngine.SetData("UserT1Line115", "Line05_1", 0, xval);

				xval = AdditionInfo.ConvertToDouble(fromOther.StringValue);
				taxEngine.SetData("UserT1Line115", "Line06", 0, xval);

				xval = AdditionInfo.ConvertToDouble(fromForeign.StringValue);
				taxEngine.SetData("UserT1Line115", "Line07", 0, xval);

				taxEngine.ResumeProcessing();

				// The total is written only when totalVal has text, using the value ComputeClaim
				// just displayed.
				if (totalVal.StringValue.Length > 0)
				{
					xval = AdditionInfo.ConvertToDouble(totalVal.StringValue);
					taxEngine.SetData("UserIncome", "Line115", 0, xval);
				}
			}
			catch (Exception ex)
			{
				// If any conversion or write throws, processing is resumed so the engine is not
				// left suspended; the user is told and the dialog stays open.
				taxEngine.ResumeProcessing();
				Utilities.ShowMessage(this.Window, ex.Message, this.Window.Title, MessageBoxButtons.Close, MessageBoxIcon.Error);
				return;
			}

			// The sheet closes only after every write has succeeded.
			MonoMac.AppKit.NSApplication.SharedApplication.StopModal();
			MonoMac.AppKit.NSApplication.SharedApplication.EndSheet (this.Window);
			Window.OrderOut (sender);
			return;
		}

		#endregion

	}
}
