/*
 * Keeps AdditionalInfo entries in a typed list built on CollectionBase, adding through Add and
 * reading back by position with a cast.
 */
using System;
using ZenleRex.TaxEngine;

#pragma warning disable 219

namespace ZenleRex.Forms
{
    /// <summary>
    /// Summary description for AdditionaInfoCollection.
    /// </summary>
    public class AdditionaInfoCollection : System.Collections.CollectionBase
    {
        public AdditionaInfoCollection()
        {
        }

        public virtual void Add(AdditionalInfo info)
        {
            List.Add(info);
        }

        public virtual AdditionalInfo this[int Index]
        {
            // An Index outside 0 to Count-1 throws ArgumentOutOfRangeException from the underlying
            // list.
            get { return (AdditionalInfo) (List[Index]); }
        }
    }
}
