/*
 * Lets callers test whether an integer SIN already exists, add a return, link one under an
 * existing return name, read the count and select by index.
 */
using ZenleRex.TaxEngine;

namespace ZenleRex
{
    public interface ITaxExplorer
    {
        bool SinExists(int sin);

        void AddReturn(string name, int sin, TaxProcessor processor);

        void LinkReturn(string retname, string name, int sin, TaxProcessor processor);

        int ReturnsCount { get; }

        void Select(int index);
       
    }
}
