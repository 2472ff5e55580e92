/*
 * Wraps an existing item in its local counterpart, choosing by runtime type. File items become
 * CDtFileItemLocal, folder items become CDtFolderItemLocal, and any other item becomes
 * CDtItemLocal. Each wrapper is built from the source's property lists, location and type. A null
 * item returns null.
 */
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.Local
{
    internal static class CDtItemLocalFactory
    {
        public static CDtItem CreateItemLocal(CDtItem i_item)
        {
            // File and folder are tested before the general case so the more specific wrapper is
            // chosen. The null check comes last because "is" already yields false for null.
            if (i_item is CDtFileItem)
            {
                return new CDtFileItemLocal(
                    i_item.BasicProperties, i_item.ExtendProperties,
                    i_item.Location, i_item.FileType);
            }
            else if (i_item is CDtFolderItem)
            {
                return new CDtFolderItemLocal(
                    i_item.BasicProperties, i_item.ExtendProperties,
                    i_item.Location, i_item.FileType);
            }
            else if (i_item != null)
            {
                return new CDtItemLocal(
                    i_item.BasicProperties, i_item.ExtendProperties,
                    i_item.Location, i_item.FileType);
            }
            return null;
        }
    }
}
