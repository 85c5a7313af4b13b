using MonoMac.Foundation;

namespace ElbeNor
{
	partial class T1Line115
	{
		[Outlet]
		MonoMac.AppKit.NSTextField fromForeign { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTextField fromOther { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTextField fromT3 { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTextField fromT4RIF { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTextField fromT4Val { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTextField fromT5Val { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTextField fromUsSecurity { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTextField fromUsSecurity50 { get; set; }

		[Outlet]
		MonoMac.AppKit.NSTextField totalVal { get; set; }
		
		void ReleaseDesignerOutlets ()
		{
			if (fromForeign != null) {
				fromForeign.Dispose ();
				fromForeign = null;
			}

			if (fromOther != null) {
				fromOther.Dispose ();
				fromOther = null;
			}

			if (fromT3 != null) {
				fromT3.Dispose ();
				fromT3 = null;
			}

			if (fromT4RIF != null) {
				fromT4RIF.Dispose ();
				fromT4RIF = null;
			}

			if (fromT4Val != null) {
				fromT4Val.Dispose ();
				fromT4Val = null;
			}

			if (fromT5Val != null) {
				fromT5Val.Dispose ();
				fromT5Val = null;
			}

			if (fromUsSecurity != null) {
				fromUsSecurity.Dispose ();
				fromUsSecurity = null;
			}

			if (fromUsSecurity50 != null) {
				fromUsSecurity50.Dispose ();
				fromUsSecurity50 = null;
			}

			if (totalVal != null) {
				totalVal.Dispose ();
				totalVal = null;
			}
		}
	}
}
