using System.CodeDom.Compiler;
using MonoMac.Foundation;

namespace ElbeNor
{
	[Register ("WizardMoreInfo")]
	partial class WizardMoreInfo
	{
		[Outlet]
		MonoMac.AppKit.NSDatePicker _bankrupcyDate { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTextField _bankrupsyDateLbl { get; set; }

		[Outlet]
		MonoMac.AppKit.NSBox _deceasedBox { get; set; }

		[Outlet]
		MonoMac.AppKit.NSButton _deceasedCheck { get; set; }

		[Outlet]
		MonoMac.AppKit.NSDatePicker _deceasedDate { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTextField _deceasedDateLbl { get; set; }

		[Outlet]
		MonoMac.AppKit.NSDatePicker _departureDate { get; set; }

		[Outlet]
		MonoMac.AppKit.NSButton _departureDateCheck { get; set; }

		[Outlet]
		MonoMac.AppKit.NSDatePicker _entryDate { get; set; }

		[Outlet]
		MonoMac.AppKit.NSButton _entryDateCheck { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTextField _L5263 { get; set; }

		[Outlet]
		MonoMac.AppKit.NSButton _L5263NilCheck { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTextField _L5267 { get; set; }

		[Outlet]
		MonoMac.AppKit.NSButtonCell _L5267NilCheck { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTextField _L5292 { get; set; }

		[Outlet]
		MonoMac.AppKit.NSButton _L5292NilCheck { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTextField _L5293 { get; set; }

		[Outlet]
		MonoMac.AppKit.NSButton _L5293NilCheck { get; set; }

		[Outlet]
		MonoMac.AppKit.NSBox _nonResBox { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTextField _nonResLbl { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTextField _postBankrupcyIncLbl { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTextField _postBankrupcyIncTxt { get; set; }

		[Outlet]
		MonoMac.AppKit.NSBox _prebankruptBox { get; set; }

		[Outlet]
		MonoMac.AppKit.NSButton _prebankruptCheck { get; set; }

		[Outlet]
		MonoMac.AppKit.NSButton _rule90perCheck { get; set; }

		[Outlet]
		MonoMac.AppKit.NSBox _spouseIncBox { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTextField _T4055Link { get; set; }

		[Outlet]
		MonoMac.AppKit.NSBox _worldIncomeBox { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTextField Rule90PerLinkTxt { get; set; }

		[Action ("BankrupcyDateChange:")]
		partial void BankrupcyDateChange (MonoMac.Foundation.NSObject sender);

		[Action ("DeceasedCheck:")]
		partial void DeceasedCheck (MonoMac.Foundation.NSObject sender);

		[Action ("DeceasedDateChange:")]
		partial void DeceasedDateChange (MonoMac.Foundation.NSObject sender);

		[Action ("DepartureDateCheck:")]
		partial void DepartureDateCheck (MonoMac.Foundation.NSObject sender);

		[Action ("EntryDateCheck:")]
		partial void EntryDateCheck (MonoMac.Foundation.NSObject sender);

		[Action ("L5263Check:")]
		partial void L5263Check (MonoMac.Foundation.NSObject sender);

		[Action ("L5267Check:")]
		partial void L5267Check (MonoMac.Foundation.NSObject sender);

		[Action ("L5292Check:")]
		partial void L5292Check (MonoMac.Foundation.NSObject sender);

		[Action ("L5293Check:")]
		partial void L5293Check (MonoMac.Foundation.NSObject sender);

		[Action ("PostBankrupcyIncChanged:")]
		partial void PostBankrupcyIncChanged (MonoMac.Foundation.NSObject sender);

		[Action ("PreBankruptCheck:")]
		partial void PreBankruptCheck (MonoMac.Foundation.NSObject sender);

		[Action ("ValidateInc:")]
		partial void ValidateInc (MonoMac.Foundation.NSObject sender);
		
		void ReleaseDesignerOutlets ()
		{
			if (_bankrupcyDate != null) {
				_bankrupcyDate.Dispose ();
				_bankrupcyDate = null;
			}

			if (_bankrupsyDateLbl != null) {
				_bankrupsyDateLbl.Dispose ();
				_bankrupsyDateLbl = null;
			}

			if (_deceasedBox != null) {
				_deceasedBox.Dispose ();
				_deceasedBox = null;
			}

			if (_deceasedCheck != null) {
				_deceasedCheck.Dispose ();
				_deceasedCheck = null;
			}

			if (_deceasedDate != null) {
				_deceasedDate.Dispose ();
				_deceasedDate = null;
			}

			if (_deceasedDateLbl != null) {
				_deceasedDateLbl.Dispose ();
				_deceasedDateLbl = null;
			}

			if (_departureDate != null) {
				_departureDate.Dispose ();
				_departureDate = null;
			}

			if (_departureDateCheck != null) {
				_departureDateCheck.Dispose ();
				_departureDateCheck = null;
			}

			if (_entryDate != null) {
				_entryDate.Dispose ();
				_entryDate = null;
			}

			if (_entryDateCheck != null) {
				_entryDateCheck.Dispose ();
				_entryDateCheck = null;
			}

			if (_L5263 != null) {
				_L5263.Dispose ();
				_L5263 = null;
			}

			if (_L5267 != null) {
				_L5267.Dispose ();
				_L5267 = null;
			}

			if (_L5292 != null) {
				_L5292.Dispose ();
				_L5292 = null;
			}

			if (_L5293 != null) {
				_L5293.Dispose ();
				_L5293 = null;
			}

			if (_nonResBox != null) {
				_nonResBox.Dispose ();
				_nonResBox = null;
			}

			if (_nonResLbl != null) {
				_nonResLbl.Dispose ();
				_nonResLbl = null;
			}

			if (_postBankrupcyIncLbl != null) {
				_postBankrupcyIncLbl.Dispose ();
				_postBankrupcyIncLbl = null;
			}

			if (_postBankrupcyIncTxt != null) {
				_postBankrupcyIncTxt.Dispose ();
				_postBankrupcyIncTxt = null;
			}

			if (_prebankruptBox != null) {
				_prebankruptBox.Dispose ();
				_prebankruptBox = null;
			}

			if (_prebankruptCheck != null) {
				_prebankruptCheck.Dispose ();
				_prebankruptCheck = null;
			}

			if (_rule90perCheck != null) {
				_rule90perCheck.Dispose ();
				_rule90perCheck = null;
			}

			if (_spouseIncBox != null) {
				_spouseIncBox.Dispose ();
				_spouseIncBox = null;
			}

			if (_T4055Link != null) {
				_T4055Link.Dispose ();
				_T4055Link = null;
			}

			if (_worldIncomeBox != null) {
				_worldIncomeBox.Dispose ();
				_worldIncomeBox = null;
			}

			if (Rule90PerLinkTxt != null) {
				Rule90PerLinkTxt.Dispose ();
				Rule90PerLinkTxt = null;
			}

			if (_L5292NilCheck != null) {
				_L5292NilCheck.Dispose ();
				_L5292NilCheck = null;
			}

			if (_L5293NilCheck != null) {
				_L5293NilCheck.Dispose ();
				_L5293NilCheck = null;
			}

			if (_L5263NilCheck != null) {
				_L5263NilCheck.Dispose ();
				_L5263NilCheck = null;
			}

			if (_L5267NilCheck != null) {
				_L5267NilCheck.Dispose ();
				_L5267NilCheck = null;
			}
		}
	}
}
