/*
 * Declares eight named field kinds as an enum, with no behavior attached.
 */
using System.Drawing;
using ZenleRex.TaxEngine;

namespace ZenleRex.Graphics
{
    public enum FieldType
    {
        InputOnly,
        OutputOnly,
        NotSupported,
        DontCare,
        Computed,
        Linked,
        InputSptLinked,
        LinkedOnly
    }
}
