using System;

namespace Selnevel.elroVo.DMS.SMB.FSDItem
{
    /// <summary>
    /// Item data read straight from the file system. Subclasses supply the last-write time in UTC.
    /// </summary>
    abstract class CDtAbstractFSDItemData : CDtAbstractItemData
    {
        /// <summary>
        /// Implements in subclass.
        /// </summary>
        /// <returns></returns>
        protected abstract DateTime GetModifiedUtc();
    }
}
