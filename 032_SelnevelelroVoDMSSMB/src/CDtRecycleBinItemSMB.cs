/*
 * Builds a serializable SMB recycle-bin record from a deleted item, splitting its location into
 * original folder and leaf name and stamping local clock time as the delete time.
 */
using System;

namespace Selnevel.elroVo.DMS.SMB
{
    using Selnevel.elroVo.Common.Data;
    using Selnevel.elroVo.DMS.Utility;

    [Serializable]
    public class CDtRecycleBinItemSMB : CDtRecycleBinItem
    {
        internal static CDtRecycleBinItem NewInstance(CDtItem item, string newId)
        {
            return new CDtRecycleBinItemSMB { DeleteTime = DateTime.Now, FileSize = item.FileSize, OriginalLocation = CDtFileSystemUtility.GetDirectoryName(item.Location), Author = item.Author, FileLeafName = CDtFileSystemUtility.GetFileName(item.Location), ID = newId, ItemType = item.FileType };
        }
    }
}
