using MonoMac.Foundation;

namespace ElbeNor
{
	partial class CPT30Info
	{
		[Outlet]
		MonoMac.AppKit.NSPopUpButton elecDay { get; set; }

		[Outlet]
		MonoMac.AppKit.NSPopUpButton elecMonth { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTextField elecYear { get; set; }

		[Outlet]
		MonoMac.AppKit.NSPopUpButton revocDay { get; set; }

		[Outlet]
		MonoMac.AppKit.NSPopUpButton revocMonth { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTextField revocYear { get; set; }

		[Action ("okClicked:")]
		partial void okClicked (MonoMac.Foundation.NSObject sender);

		[Action ("cancelClicked:")]
		partial void cancelClicked (MonoMac.Foundation.NSObject sender);
		
		void ReleaseDesignerOutlets ()
		{
			if (elecYear != null) {
				elecYear.Dispose ();
				elecYear = null;
			}

			if (revocYear != null) {
				revocYear.Dispose ();
				revocYear = null;
			}

			if (elecMonth != null) {
				elecMonth.Dispose ();
				elecMonth = null;
			}

			if (elecDay != null) {
				elecDay.Dispose ();
				elecDay = null;
			}

			if (revocMonth != null) {
				revocMonth.Dispose ();
				revocMonth = null;
			}

			if (revocDay != null) {
				revocDay.Dispose ();
				revocDay = null;
			}
		}
	}
}
