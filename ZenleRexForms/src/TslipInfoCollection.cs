using System;
#pragma warning disable 219

namespace ZenleRex.Forms
{
    /// <summary>
    /// Summary description for TslipInfoCollection.
    /// </summary>
    public class TslipInfoCollection : System.Collections.CollectionBase
    {
        #region Constructors
        public TslipInfoCollection()
        {
        }
        #endregion

        #region Accessors
        /// <summary>
        /// Adds a TslipInfo instance to the TslipInfoCollection.
        /// </summary>
        public virtual void Add(TslipInfo info)
        {
            List.Add(info);
        }
        /// <summary>
        /// Gets the TslipInfo at the given index.
        /// </summary>
        public virtual TslipInfo this[int Index]
        {
            get { return (TslipInfo) (List[Index]); }
        }
        #endregion

    }
}
