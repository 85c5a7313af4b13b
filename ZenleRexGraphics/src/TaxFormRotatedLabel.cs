/*
 * A form label that also stores a rotation angle, 270 unless read otherwise, and saves it with the
 * other label fields. Draw and Print keep the label's language filter. Draw casts the context to
 * the Mac drawing context, which throws InvalidCastException for any other kind.
 */
using System.Drawing;
using MonoMac.AppKit;
using System.Runtime.CompilerServices;
using System.Drawing.Printing;

using ZenleRex.TaxEngine;

namespace ZenleRex.Graphics
{
    /// <summary>
    /// Summary description for RotatedLabel.
    /// </summary>
    public class TaxFormRotatedLabel : TaxFormLabel
    {
        private static STPointF orig = new STPointF(0, 0);

        private float angle = 270;

        public TaxFormRotatedLabel()
            : base()
        {
        }

        public TaxFormRotatedLabel(STPointF p1, string lbl, float size, bool bld, string fnt, TaxFormLanguage lg)
            : base(p1, lbl, size, bld, fnt, lg)
        {
        }

        public TaxFormRotatedLabel(STPointF p1, string lbl, bool bld, TaxFormLanguage lg)
            : base(p1, lbl, bld, lg)
        {
        }

        public override string ToString()
        {
            return "TaxFormRotatedLabel";
        }

        public override void Write(TaxFormWriterReader outFile)
        {
            // Angle is written before the base fields, and Read takes it first in the same order;
            // the two must stay in step for saved forms to read back.
            outFile.Write("Angle", angle);
            base.Write(outFile);
        }

        public override void Read(TaxFormWriterReader inFile)
        {
            angle = inFile.ReadFloat("Angle");
            base.Read(inFile);
        }

        public override void Draw(TaxFormDrawContext ctx)
        {
            if (FormLanguage != TaxFormLanguage.Both && FormLanguage != ctx.drawLg)
                return;

            TaxFormMacDrawContext mcCtx = (TaxFormMacDrawContext)ctx;
        }

        public override void Print(TaxFormDrawContext ctx, int xoff, int yoff)
        {
            if (FormLanguage != TaxFormLanguage.Both && FormLanguage != ctx.drawLg)
                return;

            Draw(ctx);
        }
    }
}
