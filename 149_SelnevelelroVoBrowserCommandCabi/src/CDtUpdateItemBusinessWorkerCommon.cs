using System;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
	/// <summary>
	/// Repository express common logically.
	/// </summary>
	public static class CDtUpdateItemBusinessWorkerCommon
	{
		/// <summary>
		/// Indicate whether automatically preview cache.
		/// </summary>
		/// <param name="i_cabinet">target cabinet</param>
		/// <param name="i_viewItemInfo">cache preview target</param>
		/// <returns>"True", if execute auto preview.</returns>
		public static Boolean IsPreviewAutoUpload(
			CDtCabinet i_cabinet, IDtViewItemInfo i_viewItemInfo)
		{
			//---------------------------
			// Validate argument
			//---------------------------
			if (i_cabinet == null ||
				i_viewItemInfo == null)
			{
				return false;
			}

			Boolean result = false;
			CDtFileCacheData cacheData = CDtFileCacheManager.GetFileCacheData(
				i_viewItemInfo.Address,
				i_cabinet.IsThereforeLibrary, i_cabinet.Address);

			// Only file items can qualify; any other view item type returns false.
			CDtFileItemWrapper viewItemInfo = i_viewItemInfo as CDtFileItemWrapper;

			if(i_cabinet.AcceptLocationSharing &&
				viewItemInfo != null)
			{
				// Upload when no cached copy exists, or when the cached copy's modified time or
				// size differs from the file item.
				if (!cacheData.IsFileCached ||
					!cacheData.EqualModifiedAndSize(viewItemInfo.FileItem))
				{
					result = true;
				}
			}
			return result;
		}
	}
}
