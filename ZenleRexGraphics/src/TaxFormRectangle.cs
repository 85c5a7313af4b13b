/*
 * An outlined rectangle between two corner points, stroked onto the Mac drawing context in the
 * form colour. Draw(ctx) and Print both lead into Draw(ctx, 0, 0). That method skips the shape
 * when its language is neither Both nor the context's drawing language, or when there is no
 * graphics context. The stroke width is _width as stored, not scaled like the corners.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;

using ZenleRex.TaxEngine;
using MonoMac.AppKit;

namespace ZenleRex.Graphics
{
	/// <summary>
	/// Summary description for TaxFormRectangle.
	/// </summary>
	public class TaxFormRectangle: TaxFormBaseRectangle
	{

		public TaxFormRectangle() : base()
		{
			roundCorners = false;
            deltaOff = 30;
            _width = 1;
		}
		
		
		public TaxFormRectangle(STPoint pt1, STPoint pt2,float width) : base()
		{
			roundCorners = false;
			point1 = pt1;
			point2 = pt2;
            deltaOff = 30;
            _width = width;
		}		
		public override void Draw(TaxFormDrawContext ctx)
    	{
            if (FormLanguage != TaxFormLanguage.Both && FormLanguage != ctx.drawLg)
                return;

            Draw(ctx, 0, 0);
		}
		
		public override void Draw(TaxFormDrawContext ctx, int x_off, int y_off)
    	{
			if (FormLanguage!=TaxFormLanguage.Both && FormLanguage!=ctx.drawLg) return;
			TaxFormMacDrawContext mcCtx = (TaxFormMacDrawContext)ctx;

   
            if (mcCtx.context != null)
            {
                // Corners go to view space by flipping Y against WorldHeight and applying the
                // scales.
                PointF ptf1 = new PointF((float)point1.X * mcCtx.xScale, (float)(mcCtx.WorldHeight - point1.Y) * mcCtx.yScale);
                PointF ptf2 = new PointF((float)point2.X * mcCtx.xScale, (float)(mcCtx.WorldHeight - point2.Y) * mcCtx.yScale);
                PointF ptf3 = new PointF(ptf2.X, ptf1.Y);
                PointF ptf4 = new PointF(ptf1.X, ptf2.Y);

                float wlf = Math.Abs(ptf2.X-ptf1.X);
                float hgt = Math.Abs(ptf2.Y-ptf1.Y);

                float wlw = _width;
                // A zero or negative width falls back to 1.
                if (wlw <= 0)
                    wlw = 1;
                
                mcCtx.context.BeginPath();
                // The rectangle runs from ptf1's view Y down by its height and starts two units
                // left of ptf1. With WorldHeight 1000, scales 1, point1 (100,100) and point2
                // (300,200), ptf1 is (100,900) and ptf2 is (300,800), so the rectangle is (98,
                // 800, 200, 100).
                mcCtx.context.AddRect(new RectangleF( ptf1.X-2, ptf1.Y-hgt, wlf, hgt));
                mcCtx.context.SetLineWidth(wlw);
                mcCtx.context.SetStrokeColor(mcCtx.GetGCColor(FormColor));
                mcCtx.context.StrokePath();
            }


		}
		
		public override void Print(TaxFormDrawContext ctx, int xoff, int yoff)
    	{
            if (FormLanguage != TaxFormLanguage.Both && FormLanguage != ctx.drawLg)
                return;

            Draw(ctx);
    	}

        public override void PrintToPdf(TaxFormDrawContext ctx, int x_off, int y_off)
        {
            if (FormLanguage != TaxFormLanguage.Both && FormLanguage != ctx.drawLg)
                return;

			try
            {
                TaxFormMacDrawContext mcCtx = (TaxFormMacDrawContext)ctx;
            } catch(Exception){
				
			}
        }

    }
 
}
