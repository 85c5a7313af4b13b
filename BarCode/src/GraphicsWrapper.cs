/*
 * Declares a drawing surface that can be cleared and have straight lines drawn on it.
 */
using System.Drawing;

namespace BarCode {
    public interface GraphicsWrapper {
        void Clear();
        void DrawLine(Pen pen, PointF point1, PointF point2);
    }
}
