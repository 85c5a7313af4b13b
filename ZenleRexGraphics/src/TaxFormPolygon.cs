/*
 * A polygon form component that holds its own array of points. Draw(ctx) and Print both check the
 * form language and route to Draw(ctx, 0, 0), which checks it again and casts the context to the
 * Mac drawing context inside a try that discards any exception. PrintToPdf does the same cast in
 * the same way.
 */
using System;

using MonoMac.AppKit;
using System.Drawing;
using System.Runtime.CompilerServices;
using ZenleRex.TaxEngine;

namespace ZenleRex.Graphics
{
    /// <summary>
    /// Zusammenfassung für TaxformPolygon.
    /// </summary>
    /// 
    public class TaxFormPolygon : TaxFormBasePolygon
    {

        public TaxFormPolygon()
            : base()
        {

            pointCount = 0;
        }

        /// <summary>
        /// Copies the first pointCount entries into a new array. A pointCount larger than
        /// points.Length throws IndexOutOfRangeException, and a negative one throws
        /// OverflowException.
        /// </summary>
        public TaxFormPolygon(STPointF[] points, int pointCount, string bgrndColor)
        {
            this.pointCount = pointCount;
            this.points = new STPointF[pointCount];
            for (int i = 0; i < pointCount; i++)
            {
                this.points[i] = points[i];
            }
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
			try
			{


                TaxFormMacDrawContext mcCtx = (TaxFormMacDrawContext)ctx;
			}catch(Exception e)
			{
				
			}
        }
			
		
		
		public override void Print(TaxFormDrawContext ctx, int xoff, int yoff)
        {
            if (FormLanguage != TaxFormLanguage.Both && FormLanguage != ctx.drawLg)
                return;

            // The print offsets are not passed on; printing goes through the same path as screen
            // drawing.
            Draw(ctx);
        }
        public override void PrintToPdf(TaxFormDrawContext ctx, int x_off, int y_off)
        {
            if (FormLanguage != TaxFormLanguage.Both && FormLanguage != ctx.drawLg)
                return;

			try
            {
                TaxFormMacDrawContext mcCtx = (TaxFormMacDrawContext)ctx;
            } catch(Exception e){
				
			}
        }

    }
}
