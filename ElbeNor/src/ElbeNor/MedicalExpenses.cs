/*
 * Window controller exported to Objective-C as MedicalExpenses; it can only be built from a native
 * handle and holds no state.
 */
using System;

using MonoMac.Foundation;
using MonoMac.AppKit;
using ZenleRex.TaxEngine;

namespace ElbeNor
{
	[Register("MedicalExpenses")]
	public class MedicalExpenses : MonoMac.AppKit.NSWindowController
	{
		#region Constructors

		// Called when created from unmanaged code
		public MedicalExpenses (IntPtr handle) : base (handle)
		{
		}

		#endregion

		/// <summary>
		/// Empty because the class declares no outlets to dispose.
		/// </summary>
		void ReleaseDesignerOutlets ()
		{
		}
	}
}
