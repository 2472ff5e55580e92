using System;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.SMB.FSDItem
{
    /// <summary>
    /// Class which treats information about each file or directory.
    /// </summary>
    abstract class CDtAbstractFSDItemData : CDtAbstractItemData
    {
        #region functions

        /// <summary>Get the modified(of the timestamp duble) date and time of the item last written(of UTC).</summary>
        /// <returns>The modified date and time of this item last written(of UTC).</returns>
        protected abstract DateTime GetModifiedUtc();
        #endregion
    }
}
