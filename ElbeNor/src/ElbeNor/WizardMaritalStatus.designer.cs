using MonoMac.Foundation;
using MonoMac.AppKit;

namespace ElbeNor
{
	[Register ("WizardMaritalStatus")]
	public partial class WizardMaritalStatus : NSViewController
	{
		[Outlet]
		NSTextField _colorInstLbl { get; set; }
		
		[Outlet]
		NSButton _colorMine { get; set; }
		
		[Outlet]
		NSTextField _colorModSpouseLbl { get; set; }
		
		[Outlet]
		NSTextField _colorModYoursLbl { get; set; }
		
		[Outlet]
		NSButton _colorSpouse { get; set; }
		
		[Outlet]
		NSBox _colorThemeBox { get; set; }
		
		[Outlet]
		NSButton _createLinkedReturn { get; set; }
		
		[Outlet]
		NSTextField _dayLbl { get; set; }
		
		[Outlet]
		NSPopUpButton _dayList { get; set; }
		
		[Outlet]
		NSBox _dobBox { get; set; }
		
		[Outlet]
		NSTextField _firstNameLbl { get; set; }
		
		[Outlet]
		NSTextField _firstNameTxt { get; set; }
		
		[Outlet]
		NSTextField _lastNameLbl { get; set; }
		
		[Outlet]
		NSTextField _lastNameTxt { get; set; }
		
		[Outlet]
		NSBox _maritalStatusBox { get; set; }
		
		[Outlet]
		NSButton _maritalStatusChange { get; set; }
		
		[Outlet]
		NSPopUpButton _maritalStatusList { get; set; }
		
		[Outlet]
		NSTextField _monthLbl { get; set; }
		
		[Outlet]
		NSPopUpButton _monthList { get; set; }
		
		[Outlet]
		NSTextField _SelectMaritalStatusLbl { get; set; }
		
		[Outlet]
		NSTextField _sin1Txt { get; set; }
		
		[Outlet]
		NSTextField _sin2Txt { get; set; }
		
		[Outlet]
		NSTextField _sin3Txt { get; set; }
		
		[Outlet]
		NSTextField _SINLbl { get; set; }
		
		[Outlet]
		NSBox _spouseInfoBox { get; set; }
		
		[Outlet]
		NSButton _spouseNonRes { get; set; }
		
		[Outlet]
		NSTextField _yearLbl { get; set; }
		
		[Outlet]
		NSTextField _yearTxt { get; set; }
		
		void ReleaseDesignerOutlets ()
		{
			if (_colorInstLbl != null) {
				_colorInstLbl.Dispose ();
				_colorInstLbl = null;
			}
			if (_colorModSpouseLbl != null) {
				_colorModSpouseLbl.Dispose ();
				_colorModSpouseLbl = null;
			}
			if (_colorModYoursLbl != null) {
				_colorModYoursLbl.Dispose ();
				_colorModYoursLbl = null;
			}
			if (_colorThemeBox != null) {
				_colorThemeBox.Dispose ();
				_colorThemeBox = null;
			}
			if (_createLinkedReturn != null) {
				_createLinkedReturn.Dispose ();
				_createLinkedReturn = null;
			}
			if (_dayLbl != null) {
				_dayLbl.Dispose ();
				_dayLbl = null;
			}
			if (_dayList != null) {
				_dayList.Dispose ();
				_dayList = null;
			}
			if (_dobBox != null) {
				_dobBox.Dispose ();
				_dobBox = null;
			}
			if (_firstNameLbl != null) {
				_firstNameLbl.Dispose ();
				_firstNameLbl = null;
			}
			if (_firstNameTxt != null) {
				_firstNameTxt.Dispose ();
				_firstNameTxt = null;
			}
			if (_lastNameLbl != null) {
				_lastNameLbl.Dispose ();
				_lastNameLbl = null;
			}
			if (_lastNameTxt != null) {
				_lastNameTxt.Dispose ();
				_lastNameTxt = null;
			}
			if (_maritalStatusBox != null) {
				_maritalStatusBox.Dispose ();
				_maritalStatusBox = null;
			}
			if (_maritalStatusChange != null) {
				_maritalStatusChange.Dispose ();
				_maritalStatusChange = null;
			}
			if (_maritalStatusList != null) {
				_maritalStatusList.Dispose ();
				_maritalStatusList = null;
			}
			if (_monthLbl != null) {
				_monthLbl.Dispose ();
				_monthLbl = null;
			}
			if (_monthList != null) {
				_monthList.Dispose ();
				_monthList = null;
			}
			if (_SelectMaritalStatusLbl != null) {
				_SelectMaritalStatusLbl.Dispose ();
				_SelectMaritalStatusLbl = null;
			}
			if (_sin1Txt != null) {
				_sin1Txt.Dispose ();
				_sin1Txt = null;
			}
			if (_sin2Txt != null) {
				_sin2Txt.Dispose ();
				_sin2Txt = null;
			}
			if (_sin3Txt != null) {
				_sin3Txt.Dispose ();
				_sin3Txt = null;
			}
			if (_SINLbl != null) {
				_SINLbl.Dispose ();
				_SINLbl = null;
			}
			if (_spouseInfoBox != null) {
				_spouseInfoBox.Dispose ();
				_spouseInfoBox = null;
			}
			if (_spouseNonRes != null) {
				_spouseNonRes.Dispose ();
				_spouseNonRes = null;
			}
			if (_yearLbl != null) {
				_yearLbl.Dispose ();
				_yearLbl = null;
			}
			if (_yearTxt != null) {
				_yearTxt.Dispose ();
				_yearTxt = null;
			}
			
			if (_colorMine != null) {
				_colorMine.Dispose ();
				_colorMine = null;
			}

			if (_colorSpouse != null) {
				_colorSpouse.Dispose ();
				_colorSpouse = null;
			}
		}
	}
}
