/*
 * A cell-based form component that adds nothing to TaxFormCells except reporting "TaxFormSIN" from
 * ToString.
 */
using System.Drawing;
using MonoMac.AppKit;
using System.Runtime.CompilerServices;
using System.Drawing.Printing;
using ZenleRex.TaxEngine;

namespace ZenleRex.Graphics
{
	/// <summary>
	/// Summary description for TaxFormSIN.
	/// </summary>
	public class TaxFormSIN: TaxFormCells
	{
		public TaxFormSIN(): base()
		{
		}
				
		public override string ToString()
		{
			return "TaxFormSIN";
		}
	}
}
