/*
 * Per-pass drawing state read by each component: X and Y scale for form coordinates and the
 * language being drawn.
 */
using ZenleRex.TaxEngine;

namespace ZenleRex.Graphics
{
    public abstract class TaxFormDrawContext
    {
        #region Fields
        public float xScale;
        public float yScale;
        public TaxFormLanguage drawLg;
        #endregion

        #region Constructors
        protected TaxFormDrawContext()
        {
        }
        #endregion
    }
}
