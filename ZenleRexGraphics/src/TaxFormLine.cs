/*
 * A straight form line, kept horizontal or vertical, that draws itself onto the Mac drawing
 * context. Each constructor that takes two points snaps the second point onto the first point's
 * row or column, and both Clone methods build through those constructors, so copies are snapped
 * the same way. Draw and Print turn world coordinates into view coordinates by flipping Y against
 * WorldHeight and multiplying by the context scales. Draw strokes in the form colour and Print
 * always in black, and both skip the line when its language is neither Both nor the context's
 * drawing language, or when there is no graphics context.
 */
using System;
using System.Runtime.CompilerServices;
using MonoMac.AppKit;
using System.Drawing;
using ZenleRex.TaxEngine;

namespace ZenleRex.Graphics
{


    public class TaxFormLine: TaxFormBaseLine
    {

        public TaxFormLine()
        {
        }

        /// <summary>
        /// Copies the two points and the width as they are, with no snapping.
        /// </summary>
        public TaxFormLine(TaxFormLine line)
        {
            point1 = line.point1;
            point2 = line.point2;
            lineWidth = line.lineWidth;
        }

        public TaxFormLine(STPoint pt1, STPoint pt2)
        {
            lineWidth = 1.0F;
            point1 = new STPointF(pt1.X, pt1.Y);
            point2 = new STPointF(pt2.X, pt2.Y);

            // Snaps along the longer axis: (0,0)-(10,3) becomes (0,0)-(10,0). A tie such as
            // (0,0)-(5,5) takes the else branch and becomes vertical, (0,0)-(0,5).
            if (Math.Abs(pt2.X - pt1.X) > Math.Abs(pt2.Y - pt1.Y))
                point2.Y = point1.Y;
            else
                point2.X = point1.X;
        }

        public TaxFormLine(STPointF pt1, STPointF pt2)
        {
            lineWidth = 1.0F;
            point1 = pt1;
            point2 = pt2;

            if (Math.Abs(pt2.X - pt1.X) > Math.Abs(pt2.Y - pt1.Y))
                point2.Y = point1.Y;
            else
                point2.X = point1.X;
        }

        /// <summary>
        /// Keeps the line's offset: a line (0,0)-(10,0) cloned at (5,5) runs (5,5)-(15,5). The
        /// constructor sets the width to 1.0.
        /// </summary>
        public override TaxFormComponent Clone(STPointF pt1)
        {
            return new TaxFormLine(pt1, new STPointF(pt1.X + (point2.X - point1.X), pt1.Y + (point2.Y - point1.Y)));
        }

        public override TaxFormComponent Clone()
        {
            return new TaxFormLine(new STPointF(point1.X, point1.Y), new STPointF(point2.X, point2.Y));
        }
        public override void Draw(TaxFormDrawContext ctx)
        {
            if (FormLanguage != TaxFormLanguage.Both && FormLanguage != ctx.drawLg)
                return;

            TaxFormMacDrawContext mcCtx = (TaxFormMacDrawContext)ctx;
            if (mcCtx.context != null)
            {
                // World Y grows downward and view Y upward: with WorldHeight 1000, Y 100 and
                // yScale 0.5, the view Y is 450.
                PointF ptf1 = new PointF((float)point1.X * mcCtx.xScale, (float)(mcCtx.WorldHeight - point1.Y) * mcCtx.yScale);
                PointF ptf2 = new PointF((float)point2.X * mcCtx.xScale, (float)(mcCtx.WorldHeight - point2.Y) * mcCtx.yScale);
                float wlf = lineWidth * mcCtx.yScale;
                // A zero or negative result, from a zero width or scale, falls back to a one-unit
                // stroke.
                if (wlf <= 0)
                    wlf = 1;

                mcCtx.context.BeginPath();
                mcCtx.context.AddLines(new PointF[] { ptf1, ptf2 });
                mcCtx.context.SetLineWidth(wlf);
                mcCtx.context.SetStrokeColor(mcCtx.GetGCColor(FormColor));
                mcCtx.context.StrokePath();
            }
        }

        public override void Print(TaxFormDrawContext ctx, int xoff, int yoff)
        {
            if (FormLanguage != TaxFormLanguage.Both && FormLanguage != ctx.drawLg)
                return;

            TaxFormMacDrawContext mcCtx = (TaxFormMacDrawContext)ctx;
            if (mcCtx.context != null)
            {
                PointF ptf1 = new PointF((float)point1.X * mcCtx.xScale, (float)(mcCtx.WorldHeight - point1.Y) * mcCtx.yScale);
                PointF ptf2 = new PointF((float)point2.X * mcCtx.xScale, (float)(mcCtx.WorldHeight - point2.Y) * mcCtx.yScale);
                float wlf = lineWidth * mcCtx.yScale;
                if (wlf <= 0)
                    wlf = 1;

                mcCtx.context.BeginPath();
                mcCtx.context.AddLines(new PointF[] { ptf1, ptf2 });
                mcCtx.context.SetLineWidth(wlf);
                mcCtx.context.SetStrokeColor(TaxComponentWinCollection.BLACK_cl);
                mcCtx.context.StrokePath();
            }
        }

        public override void PrintToPdf(TaxFormDrawContext ctx, int x_off, int y_off)
        {
        }

    }
}
