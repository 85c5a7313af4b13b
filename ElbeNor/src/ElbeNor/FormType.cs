/*
 * Three form kinds pinned to the values 0 to 2: FEDERAL, PROVINCIAL and TSLIP.
 */
namespace ElbeNor
{
    public enum FormType
    {
        FEDERAL = 0,
        PROVINCIAL = 1,
        TSLIP = 2
        
    }
}
