/*
 * Runs on a background worker to fetch the large thumbnail image for one selected item. The caller
 * passes an object array holding the item info and its tree directory item. getThumbnail asks for
 * item properties with the large-thumbnail request, from either the working-folder helper or the
 * cabinet at the directory's logical root. It then picks the matching thumbnail property. The
 * image returns as DetailData of a CDtResultData placed in e.Result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Media;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
	public class CDtPreviewGetThumbnailBusinessWorker : CDtCabinetBusinessWorkerBase
	{
		public CDtPreviewGetThumbnailBusinessWorker()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
				this.DoWork += doWorkPreviewGetThumbnailHandler;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}
		
		private void doWorkPreviewGetThumbnailHandler(object sender, DoWorkEventArgs e)
		{
			CDtResultData resultData = null;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
				resultData = new CDtResultData();
				ImageSource thumbnailImage = null;
				
				object[] args = e.Argument as object[];
				// Any other argument shape leaves DetailData unset; a two-element array with a
				// null or wrong-typed element yields a null DetailData.
				if (null != args && 2 == args.Length)
				{
					IDtViewItemInfo info = args[0] as IDtViewItemInfo;
					CDtTreeItemViewModel directoryItem = args[1] as CDtTreeItemViewModel;
					if (null != info &&
						null != directoryItem)
					{
						thumbnailImage = getThumbnail(info, directoryItem);
					}
					resultData.DetailData = thumbnailImage;
				}
				
				BackgroundWorker worker = sender as BackgroundWorker;
				// Cancellation is checked only after the fetch, so it marks the run cancelled but
				// does not cut the property lookup short.
				if (null != worker && worker.CancellationPending)
				{
					e.Cancel = true;
				}
			}
			catch (Exception exception)
			{
				CDtDefines.Logger.LogErrorException(exception);
				// e.Result is still assigned in finally, so the caller receives the result object
				// marked as a failure.
				resultData.Result = DtResultType.Failure;
			}
			finally
			{
				e.Result = resultData;
				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", resultData.Result);
			}
		}
		
		private static ImageSource getThumbnail(IDtViewItemInfo i_selectedItem, CDtTreeItemViewModel i_directoryItem)
		{
			ImageSource thumbnailImage = null;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
				
				IList<CDtItemProperty> detailItemProperties = new Collection<CDtItemProperty>();
				
				CDtWorkingFolderItem isWorkFolderItem = i_selectedItem as CDtWorkingFolderItem;
				if (null == isWorkFolderItem)
				{
					// Non-working-folder items are read through the root cabinet via the wrapped
					// item; a different item or root type throws, and the catch below turns that
					// into a null image.
					detailItemProperties = (i_directoryItem.LogicalRootNode.ViewItem as CDtCabinet).GetItemProperties((IList<CDtItemProperty>)null, CDtProtocolHandlerHelper.LargeThumbnailRequest,
						(i_selectedItem as CDtFileItemWrapper).Item);
				}
				else
				{
					detailItemProperties = CDtWorkingFolderIOHelper.GetItemProperties(isWorkFolderItem,
						CDtProtocolHandlerHelper.LargeThumbnailRequest);
				}
				
				string protocolDefineThumbnailL = "Selnevel.elroVo.ThumbnailL";
				// Only the first property whose name matches the large-thumbnail key, ignoring
				// case, and whose value is a CDtThumbnail is used; with no match the result is
				// null.
				foreach (CDtItemProperty property in detailItemProperties)
				{
					if (null != property.Value)
					{
						CDtThumbnail thumbnail = property.Value as CDtThumbnail;
						if (null != thumbnail &&
							property.Item.Equals(protocolDefineThumbnailL, StringComparison.OrdinalIgnoreCase))
						{
							thumbnailImage = thumbnail.Thumbnail;
							break;
						}
					}
				}
				return thumbnailImage;
			}
			catch (Exception exception)
			{
				CDtDefines.Logger.LogErrorException(exception);
				// Errors are logged and swallowed, so callers get no image instead of an
				// exception.
				return thumbnailImage;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}
	}
}
