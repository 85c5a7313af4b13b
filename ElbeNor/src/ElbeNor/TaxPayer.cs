/*
 * Holds a taxpayer's first and last names, SIN and the tax processor for their return, with a list
 * of child TaxPayer entries that the constructor starts empty rather than null.
 */
using System.Collections.Generic;
using MonoMac.Foundation;
using ZenleRex.TaxEngine;

namespace ElbeNor
{
	public class TaxPayer: NSObject
	{
		public TaxPayer (string fname, string lname, int sin, TaxProcessor proccesor)
		{
			FirstName = fname;
			LastName = lname;
			SIN = sin;
			Processor = proccesor;
			Children = new List<TaxPayer>();
		}
		
		public string FirstName { get; set; }
		
		public string LastName { get; set; }
		
		public int SIN { get; set; }

		public TaxProcessor Processor { get; set; }

		public List<TaxPayer> Children { get; set; }

	}
}
