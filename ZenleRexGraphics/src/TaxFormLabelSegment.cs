/*
 * Declares a one-method contract that returns a float position from a draw context, offsets and a
 * print flag.
 */
using System.Drawing;
using ZenleRex.TaxEngine;

namespace ZenleRex.Graphics
{
    public interface TaxFormLabelSegment
    {
        float NextPosition(TaxFormDrawContext ctx, int x_off, int y_off, bool forPrint);
    }
}
