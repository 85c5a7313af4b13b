/*
 * Fills a rectangle between point1 and point2 with FormColor, which both constructors set to
 * "White". Draw(ctx) forwards with zero offsets; the offset overload scales each corner, flips its
 * Y against WorldHeight, adds the offsets and fills, drawing nothing when there is no Core
 * Graphics context.
 */
using System;
using System.Drawing;

using MonoMac.AppKit;
using MonoMac.CoreGraphics;

using ZenleRex.TaxEngine;


namespace ZenleRex.Graphics
{
    public class TaxFormClearArea : TaxFormBaseClearArea
    {
        #region Constructors
        public TaxFormClearArea()
        {
			FormColor = "White";
			roundCorners = false;
			deltaOff = 30;
        }

        public TaxFormClearArea(STPoint pt1, STPoint pt2)
        {
            point1 = pt1;
            point2 = pt2;
			FormColor = "White";
			roundCorners = false;
			deltaOff = 30;
        }
		#endregion

		#region Clone method
		public override TaxFormComponent Clone()
		{
			TaxFormClearArea r = new TaxFormClearArea();
			r.point1 = new STPoint(point1.X, point1.Y);
			r.point2 = new STPoint(point2.X, point2.Y);
			// roundCorners and deltaOff are not copied; the copy keeps the constructor defaults.
			r.FormColor = this.FormColor;
			r.FormLanguage = this.FormLanguage;
			return r;
		}
		#endregion
		#region IDrawPrint members
        #region IDraw members
		public override void Draw(TaxFormDrawContext ctx) 
		{
			if ((FormLanguage != TaxFormLanguage.Bilingual) && (FormLanguage != ctx.drawLg)) return;

			Draw(ctx, 0, 0); // 0, 0 = x_offset, y_offset
        }

        public override void Draw(TaxFormDrawContext ctx, int x_off, int y_off)
        {
			if ((FormLanguage != TaxFormLanguage.Bilingual) && (FormLanguage != ctx.drawLg)) return;


			TaxFormMacDrawContext hwctx = (TaxFormMacDrawContext)ctx;
			if (hwctx.context == null) return;
			
			Point p = new Point((int) (point1.X * hwctx.xScale) + x_off, 
			                                  (int) ((hwctx.WorldHeight - point1.Y) * hwctx.yScale) + y_off);
			Point s = new Point((int) (point2.X * hwctx.xScale) + x_off,
			                                  (int) ((hwctx.WorldHeight - point2.Y) * hwctx.yScale) + y_off);
			                                  
			// Needs point2.X at or right of point1.X and point1.Y above point2.Y. With WorldHeight
			// 1000, scale 1, no offsets, point1 (10, 500) and point2 (110, 400): p = (10, 500), s
			// = (110, 600) and fill = (9, 502, 101, 98).
			RectangleF fill = new RectangleF(p.X - 1, p.Y + 2, s.X - p.X + 1, s.Y - p.Y - 2);
            hwctx.context.SetFillColor(hwctx.GetGCColor(FormColor));
			hwctx.context.FillRect(fill);
		}
		#endregion

		#region Printing methods
		public override void PrintToPdf(TaxFormDrawContext ctx, int x_off, int y_off)
		{
			if ((FormLanguage != TaxFormLanguage.Bilingual) && (FormLanguage != ctx.drawLg)) return;
			try
			{
				TaxFormMacDrawContext hwctx = (TaxFormMacDrawContext)ctx;
				
			}
			catch (Exception ex)
			{
				
			}
		}
		#endregion		
		#endregion

    }
}
