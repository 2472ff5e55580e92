/*
 * Copies an item into a local counterpart with the same properties, location and type. The runtime
 * type of the input picks a file, folder or generic local item. Null input returns null.
 */
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.DMS.SMB
{
	internal static class CDtItemLocalFactory
	{
		public static CDtItem CreateItemLocal(CDtItem i_item)
		{
			var fileItem = i_item as CDtFileItem;
			if (fileItem != null) {
				return new CDtFileItemLocal(i_item.BasicProperties, i_item.ExtendProperties, i_item.Location, i_item.FileType);
			}

			var folderItem = i_item as CDtFolderItem;
			if (folderItem != null) {
				return new CDtFolderItemLocal(i_item.BasicProperties, i_item.ExtendProperties, i_item.Location, i_item.FileType);
			}

			// Null input fails both casts and skips this branch.
			if(i_item != null)
			{
				return new CDtItemLocal(i_item.BasicProperties, i_item.ExtendProperties, i_item.Location, i_item.FileType);
			}

			return null;
		}
	}
}
