/*
 * Four text formatter kinds, INT_ONLY, AMOUNT, PC1 and PC2, pinned to 0 to 3.
 */
using MonoMac.AppKit;
using MonoMac.Foundation;

namespace ElbeNor
{
    public enum StudioTaxTextFormaterType
    { INT_ONLY = 0, AMOUNT = 1, PC1 = 2, PC2 = 3 }

    
  
}
