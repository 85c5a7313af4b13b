/*
 * Groups a selection of form components into one element. The selection-set constructor keeps
 * every component except clear areas whose FormColor is exactly "White", marks each kept one as
 * having a parent and stores it in _elements. Clone copies the table name, column name and
 * options, then clones each component in CompList and marks each copy as parented too. Draw and
 * Print do nothing here.
 */
using System;
using System.Collections;
using System.Drawing;


using MonoMac.AppKit;
using MonoMac.CoreGraphics;

using ZenleRex.TaxEngine;
namespace ZenleRex.Graphics
{
	/// <seealso cref="TaxFormBaseCRAPrintElm"/>
	public class TaxFormCRAPrintElm : TaxFormBaseCRAPrintElm

	{
        #region Constructors

		public TaxFormCRAPrintElm()
		{
			_tableName   = _colName   = string.Empty;
			_options    = 0;
			_elements   = new ArrayList();
			
		}

        /// <summary>
		/// Constructor for TaxFormCRAPrintElm
		/// </summary>
		public TaxFormCRAPrintElm(TaxComponentCollection selectionSet)
		{
			_tableName   = _colName   = string.Empty;
			_options    = 0;

			// We test for CRAElement : designer and print use lot of them
			_elements   = new ArrayList();
			foreach (TaxFormComponent Comp in selectionSet)
			{
				if (Comp is TaxFormClearArea)
				{
					TaxFormClearArea fld    = Comp as TaxFormClearArea;
					
					// string.Equals is an ordinal, case-sensitive comparison, so a clear area
					// stays in the group unless its colour is spelled exactly "White".
					if (fld.FormColor.Equals("White" )) continue;

				}

				Comp.HasParent = true;
				_elements.Add(Comp);
			}



		}

		#endregion

		#region Clone method
		public override TaxFormComponent Clone()
		{
			// The parameterless constructor gives the copy a new empty list, so only the cloned
			// components below end up in it.
			TaxFormCRAPrintElm c = new TaxFormCRAPrintElm();
			
			// clone CRAElement
			c._colName = _colName;
			c._tableName   = _tableName;
			c._options     = _options;
			
			// Copy objects inside CRAElement
			foreach (TaxFormComponent FormComp in CompList ) {
				TaxFormComponent comp = FormComp.Clone();
				comp.HasParent = true;
				c._elements.Add(comp);
			}
			
			return c;
		}
		#endregion

		#region IDrawPrint members
		#region IDraw members
		public override void Draw(TaxFormDrawContext ctx)
		{
		}

        public override void Draw(TaxFormDrawContext ctx, int x_off, int y_off)
        {
        }
		#endregion
		#region Printing methods
		public override void Print(TaxFormDrawContext ctx, int xoff, int yoff)
		{
		}
		#endregion		
		#endregion
	}
}
