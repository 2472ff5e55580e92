using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorFilesManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
	/// <summary>
	/// The class handling the process of obtaining items.
	/// </summary>
	public static class CDtGetItemListCommon
	{
		/// <summary>
		/// Out of memory exception has occurred of the GetItemList.
		/// When a key including this character string because it has become the replacement of the next item , the source location or
		///  the destination location, reappliance from the first part acquisition of data will be repeated.
		/// </summary>
		internal const string OUT_OF_MEMORY_EXCEPTION_THROWN_PAGING_KEY = "The OutOfMemoryException thrown from GetItemList.";

		#region DocuWork Folder

		/// <summary>
		/// Obtain item list.
		/// </summary>
		/// <param name="i_logicViewModel">is a loginc view model.</param>
		/// <param name="i_cabinet">is a adapted cabinet.</param>
		/// <param name="i_navigationTreeItem">is a tree viem model that corresponds to selected cabinet.</param>
		/// <param name="i_worker">is a Background processing worker that will be executed.</param>
		/// <param name="i_thumbnailsRequest">is a address of Thumbnails Request.</param>
		/// <param name="io_resultData">is a result data on browser.</param>
		/// <param name="i_location">is a adapted location.</param>
		/// <param name="i_hasGotAllProperties"> The flag whether the property within an item has been obtained.</param>
		/// <param name="i_targetProperties">is a item properties.</param>
		[CLSCompliant(false)]
		public static void GetItemList(
			CDtLogicViewModel i_logicViewModel,
			CDtCabinet i_cabinet,
			CDtTreeItemViewModel i_navigationTreeItem,
			BackgroundWorker i_worker,
			CDtThumbnailsRequest i_thumbnailsRequest,
			CDtResultData io_resultData,
			string i_location,
			bool i_hasGotAllProperties,
			IList<CDtItemProperty> i_targetProperties)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtGetItemListCommon." + CIwLogger.GetMethodName());
				#region Validate argument
				if (i_logicViewModel == null)
				{
					i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");	// NOTEST
				}
				if (i_cabinet == null)
				{
					i_cabinet = CDtBrowserUtility.ValidateArgument<CDtCabinet>(i_cabinet, "i_cabinet");	// NOTEST
				}
				if (i_navigationTreeItem == null)
				{
					i_navigationTreeItem = CDtBrowserUtility.ValidateArgument<CDtTreeItemViewModel>(i_navigationTreeItem, "i_navigationTreeItem");	// NOTEST
				}
				if (i_worker == null)
				{
					i_worker = CDtBrowserUtility.ValidateArgument<BackgroundWorker>(i_worker, "i_worker");	// NOTEST
				}
				if (io_resultData == null)
				{
					io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");	// NOTEST
				}
				#endregion

				// If the GetItemList was canceled in the process the loop.
				if (i_worker.CancellationPending)
				{
					return;
				}
				var cancellationToken = new CDtActionCommandCancellationToken(i_worker);

				// Library cabinets are listed through the category path. Its command parameter is
				// null, so the registered-search dialog check there is not applied.
				if (i_cabinet.IsThereforeLibrary)
				{
					// LibraryData != null
					GetCategoryItemList(
						i_logicViewModel,
						i_cabinet,
						i_navigationTreeItem,
						cancellationToken,
						i_thumbnailsRequest,
						io_resultData,
						i_location,
						null);
					return;
				}

				var folderViewItemInfoCollection = new Collection<IDtViewItemInfo>();
				var fileViewItemInfoCollection = new Collection<IDtViewItemInfo>();
				var browserType = i_logicViewModel.Agent.Browser.Type;

				// A library-select folder browser lists nothing below a cabinet, and the result
				// data is left as it was.
				if (DtBrowserType.FolderBrowserLibraryOnlyDialog.Equals(browserType))
				{
					CDtDefines.Logger.LogComment(15u,
						"The GetItemList was canceled because DtFolderBrowserSelectionMode is selected Library.: at {0}",
						"CDtGetItemListCommon." + CIwLogger.GetMethodName());
					return;
				}

				// Only the cabinet root in the viewer shows a recycle bin, and the location is
				// compared case-insensitively. The bin is added before paging, so it counts
				// towards totalMaxCount.
				if (i_cabinet.CabinetID.Equals(i_location, StringComparison.OrdinalIgnoreCase))
				{
					if (DtBrowserType.MainBrowser.Equals(browserType))
					{
						if (i_cabinet.RecycleBinManagement)
						{
							setRecycleBin(folderViewItemInfoCollection, i_cabinet, i_thumbnailsRequest);
						}
					}
				}

				CDtItem item;
				var cabinet = i_navigationTreeItem.ViewItem as CDtCabinet;
				var searchItemWrapper = i_navigationTreeItem.ViewItem as CDtSearchItemWrapper;
				if (cabinet != null)
				{
					// When the tree item is a cabinet, a cabinet with library data is listed as a
					// Folder and one without as a Library. A search wrapper uses its own search
					// item.
					if (cabinet.LibraryData != null)
					{
						item = CDtCommonDataUtility.CreateItem(i_location, DtItemType.FOLDER);
					}
					else
					{
						item = CDtCommonDataUtility.CreateItem(i_location, DtItemType.LIBRARY);
					}
				}
				else if (searchItemWrapper != null)
				{
					item = searchItemWrapper.SearchItem;
				}
				else
				{
					item = CDtCommonDataUtility.CreateItem(i_location, DtItemType.FOLDER);
				}

				IList<CDtItemProperty> extensionProperties = null;
				// Extension properties stay null unless all properties are wanted. A non-empty
				// caller list then takes precedence over the cabinet's
				// DisableAnnotationProperties.
				if (i_hasGotAllProperties)
				{
					if ((i_targetProperties != null) && (i_targetProperties.Count != 0))
					{
						extensionProperties = i_targetProperties;
					}
					else
					{
						extensionProperties = i_cabinet.DisableAnnotationProperties;
					}
				}

				int gotItemCount = 0;
				// Folder browser dialogs count only folders because files are never collected for
				// them. Search items count only files, and other views count both. At this point
				// only the recycle bin can be present.
				if (CDtBrowserCheckUtility.IsFolderBrowserDialog(browserType))
				{
					gotItemCount = folderViewItemInfoCollection.Count;
				}
				else if (searchItemWrapper != null)
				{
					gotItemCount = fileViewItemInfoCollection.Count;
				}
				else
				{
					gotItemCount = folderViewItemInfoCollection.Count + fileViewItemInfoCollection.Count;
				}

				IList<CDtMonitorFileItem> unEmphasisFileList;
				// No emphasis list is used when the tree item is a cabinet. With a null list every
				// file gets the same flag in getFileItemWrapper.
				if (cabinet != null)
				{
					unEmphasisFileList = null;
				}
				else
				{
					unEmphasisFileList = CDtMonitorTargetCommon.GetUnEmphasisFileList(i_logicViewModel, i_navigationTreeItem, io_resultData, i_location);
				}

				// False means an error was already set or the work was cancelled, so the tree
				// cache is not touched.
				if (getItemListCore(
					i_logicViewModel,
					i_cabinet,
					i_navigationTreeItem,
					cancellationToken,
					i_thumbnailsRequest,
					io_resultData,
					i_hasGotAllProperties,
					browserType,
					folderViewItemInfoCollection,
					fileViewItemInfoCollection,
					item,
					gotItemCount,
					extensionProperties,
					unEmphasisFileList,
					searchItemWrapper) == false)
				{
					return;
				}

				updateSubFolderFileInfos(
					i_cabinet,
					i_navigationTreeItem,
					cancellationToken,
					io_resultData,
					i_location,
					browserType,
					folderViewItemInfoCollection,
					fileViewItemInfoCollection);
			}
			catch (Exception e)
			{
				// Every failure goes through setGetItemListErrorData. Types it does not map are
				// rethrown from there, and the finally still logs the function end.
				setGetItemListErrorData(e, io_resultData, i_cabinet);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtGetItemListCommon." + CIwLogger.GetMethodName());
			}
		}

		private static bool getItemListCore(
			CDtLogicViewModel i_logicViewModel,
			CDtCabinet i_cabinet,
			CDtTreeItemViewModel i_navigationTreeItem,
			CDtActionCommandCancellationToken i_actionCommandCancellationToken,
			CDtThumbnailsRequest i_thumbnailsRequest,
			CDtResultData io_resultData,
			bool i_hasGotAllProperties,
			DtBrowserType i_browserType,
			Collection<IDtViewItemInfo> i_folderViewItemInfoCollection,
			Collection<IDtViewItemInfo> i_fileViewItemInfoCollection,
			CDtItem i_item,
			int i_gotItemCount,
			IList<CDtItemProperty> i_extensionProperties,
			IList<CDtMonitorFileItem> i_monitorFileItemList,
			CDtSearchItemWrapper i_searchItemWrapper)
		{
			#region initialization processing of ItemList up to the defined maximum number of items.
			// Does it go on the processing of GetItemList?
			bool isContinue = true;

			// Maximum number of files of subfolder on tree view
			int totalMaxCount = CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount;

			// Maximum number of files acquired from a considerable protocol handler
			int itemListMaxCount = GetMaxCount(i_cabinet.ItemListMaxCount, totalMaxCount);

			// In order to avoid the retry count exceeded in case of out of memory
			bool hasRetried = false;

			// Pagination key to be acquired from ProtocolHandler
			string pagingKey = null;

			// Whether it is the last Item Name or not
			bool isLastItemName = true;

			// Removed items because of exceeding location
			IList<CDtItem> removeExceededLocationLengthItems = new Collection<CDtItem>();

			#endregion

			do
			{
				try
				{
					// If the count passed in already reaches the limit, no page is requested.
					// pagingKey is still null, so the loop ends and no page-based overflow is
					// reported.
					if (totalMaxCount <= i_gotItemCount)
					{
						break;
					}

					// If it is acquired by the paging processing, it is necessary to execute without maintaining paging key.
					if (OUT_OF_MEMORY_EXCEPTION_THROWN_PAGING_KEY.Equals(pagingKey, StringComparison.OrdinalIgnoreCase))
					{
						// Only the sentinel set by the OutOfMemoryException handler is reset here.
						// A key returned by the protocol handler is kept, so the next call
						// continues from that page.
						pagingKey = null;
					}

					if (DtBrowserType.MainBrowser.Equals(i_browserType))
					{
						// In the viewer the page size shrinks to what is still allowed. For
						// example, with totalMaxCount 1000, 950 items collected and
						// itemListMaxCount 200, the next page asks for 50. It is only ever lowered
						// here; the retry path recomputes it with GetMaxCount.
						int restMaxCount = totalMaxCount - i_gotItemCount;
						if (restMaxCount < itemListMaxCount)
						{
							itemListMaxCount = restMaxCount;
						}
					}

					// pagingKey is in and out: null asks for the first page, and a non-null value
					// on return drives the do/while into the next page. The removed-items list is
					// passed by reference on every page and is emptied only on retry.
					IList<CDtItem> itemList = i_cabinet.GetItemList(i_item, i_extensionProperties, null, itemListMaxCount, ref pagingKey, ref removeExceededLocationLengthItems);
					CDtMessageInformation messageInfo = null;
					// Each page overwrites isLastItemName, so only the last converted page
					// decides. False means the converter stopped at totalMaxCount with items left
					// over.
					isLastItemName = convertToItemWrapper(
						itemList,
						i_folderViewItemInfoCollection,
						i_fileViewItemInfoCollection,
						i_logicViewModel,
						i_navigationTreeItem,
						i_cabinet,
						i_thumbnailsRequest,
						totalMaxCount,
						i_monitorFileItemList,
						ref messageInfo,
						i_hasGotAllProperties);

					if (messageInfo != null)
					{
						io_resultData.AddMessageInformationList(messageInfo);
					}

					i_gotItemCount = i_folderViewItemInfoCollection.Count + i_fileViewItemInfoCollection.Count;	//Here, both files and folders must be counted.

					if (DtBrowserType.FolderBrowserFileSelect.Equals(i_browserType))
					{
						// File select dialog.
						try
						{
							// In the file select dialog, after each page every folder collected so
							// far, including folders from earlier pages, has its document count
							// read again.
							foreach (IDtViewItemInfo itemInfo in i_folderViewItemInfoCollection)
							{
								var folderItemWrapper = itemInfo as CDtFolderItemWrapper;
								if (folderItemWrapper != null)
								{
									itemInfo.ItemCount = CDtDBAccessHelper.GetDocumentCount(i_cabinet, folderItemWrapper.Item);
								}

								if (i_actionCommandCancellationToken.IsCancellationRequested)
								{
									break;
								}
							}
						}
						catch (Exception e)
						{
							// It has failed in getting of the document quantity.
							// For this reason, the quantity display of the document becomes a blank.
							io_resultData.Result = DtResultType.Error;
							io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
								e,
								"MG_FLV_0019",
								CDtBrowserErrorCodeManager.Instance.GetProperty("211"));
							// Returning false makes GetItemList skip the cache update, so the tree
							// keeps its previous sub folder and file data. The overflow and
							// over-long path messages are not set on this path.
							isContinue = false;
							return isContinue;
						}
					}

					if (i_actionCommandCancellationToken.IsCancellationRequested)
					{
						// A cancellation also returns false, so nothing is written to the tree
						// cache.
						isContinue = false;
						return isContinue;
					}
				}
				catch (OutOfMemoryException)
				{
					// There is one retry per call. hasRetried is never reset, so a second
					// OutOfMemoryException, even on a later page, propagates.
					// setGetItemListErrorData matches none of its types for it and rethrows it.
					if (hasRetried)
					{
						// I stop the process of acquisition of after Enume without trying reapplying it because application of retry count is used up.
						throw;
					}

					// Memory release and metadata clear cache, then retry from the first part.
					CDtLogicViewModelUtility.CollectGarbageCollection();
					CDtLogicViewModelUtility.Execute(i_logicViewModel, i_navigationTreeItem);

					hasRetried = true;
					// Everything collected so far is discarded and the counters are set as for a
					// fresh start, because the listing restarts from the first page. Keeping
					// earlier items would list them twice.
					i_folderViewItemInfoCollection.Clear();
					i_fileViewItemInfoCollection.Clear();
					removeExceededLocationLengthItems.Clear();
					itemListMaxCount = GetMaxCount(i_cabinet.ItemListMaxCount, totalMaxCount);
					// Setting the sentinel key keeps the loop condition true, so the loop runs
					// again. At the top of the loop the sentinel is turned back into null, so the
					// protocol handler is asked again from the first page rather than from where
					// the failed page stopped. The sentinel itself is never passed to GetItemList.
					pagingKey = OUT_OF_MEMORY_EXCEPTION_THROWN_PAGING_KEY;
					i_gotItemCount = 0;
					isLastItemName = true;
				}
			}
			while ((pagingKey != null) && (i_gotItemCount < totalMaxCount));
			if (i_searchItemWrapper == null)
			{
				// Overflow is reported when more pages remain, the count passed the limit, or the
				// converter stopped early. Search item listings never get this message.
				if (pagingKey != null || totalMaxCount < i_gotItemCount || isLastItemName == false)
				{
					CDtBrowserUtility.SetFileListViewOverflowMessage(
						i_browserType,
						false,
						i_cabinet.IsThereforeLibrary,
						totalMaxCount,
						io_resultData);
				}
			}
			// Over-long locations are reported even when the list also overflowed.
			if (removeExceededLocationLengthItems != null && removeExceededLocationLengthItems.Count > 0)
			{
				setExceededLocationLengthItemMessage(i_browserType, removeExceededLocationLengthItems, io_resultData);
			}

			return isContinue;
		}

		private static void updateSubFolderFileInfos(
			CDtCabinet i_cabinet,
			CDtTreeItemViewModel i_navigationTreeItem,
			CDtActionCommandCancellationToken i_actionCommandCancellationToken,
			CDtResultData io_resultData,
			string i_location,
			DtBrowserType i_browserType,
			Collection<IDtViewItemInfo> i_folderViewItemInfoCollection,
			Collection<IDtViewItemInfo> i_fileViewItemInfoCollection)
		{
			if (i_actionCommandCancellationToken.IsCancellationRequested == false)
			{
				try
				{
					// Document counts are read only for SMB libraries in LibraryMode 1.
					if ((i_cabinet.LibraryData != null)
						&& CDtCommonFunctions.IsSMBLibrary(i_cabinet.LibraryData.ProtoclolHandlerAssemblyFile)
						&& (i_cabinet.LibraryData.LibraryMode == 1))
					{
						if (i_cabinet.CabinetID.Equals(i_location, StringComparison.OrdinalIgnoreCase))
						{
							// At the root the file select dialog gets the library count without a
							// limit argument. Other types pass one more than
							// DBManagerQualityGuaranteeDocumentCount.
							if (DtBrowserType.FolderBrowserFileSelect.Equals(i_browserType))
							{
								i_cabinet.ItemCount = CDtDBAccessHelper.GetLibDocumentCount(i_cabinet);
							}
							else
							{
								i_cabinet.ItemCount = CDtDBAccessHelper.GetLibDocumentCount(i_cabinet, CDtProtocolHandlerHelper.DBManagerQualityGuaranteeDocumentCount + 1);
							}
						}
						// Below the root only the file select dialog updates the tree item's
						// count.
						if (DtBrowserType.FolderBrowserFileSelect.Equals(i_browserType) && (i_cabinet.CabinetID.Equals(i_location, StringComparison.OrdinalIgnoreCase) == false))
						{
							CDtItem targetItem = CDtCommonDataUtility.CreateItem(i_location, DtItemType.FOLDER);
							i_navigationTreeItem.ViewItem.ItemCount = CDtDBAccessHelper.GetDocumentCount(i_cabinet, targetItem);
						}
					}
				}
				catch (Exception e)
				{
					// It has failed in getting of the document quantity.
					// For this reason, the quantity display of the document becomes a blank.
					io_resultData.Result = DtResultType.Error;
					io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
						e,
						"MG_FLV_0019",
						CDtBrowserErrorCodeManager.Instance.GetProperty("221"));
					// Returning here skips the cache update.
					return;
				}
			}

			//Updating subfolder data if it is not skipped
			if (i_actionCommandCancellationToken.IsCancellationRequested == false)
			{
				// Counts are taken before the cache update and used only for the log line.
				int fileListCount = i_fileViewItemInfoCollection.Count;
				int folderListCount = i_folderViewItemInfoCollection.Count;

				//Initialize subfolder, file cache data to be shown in tree
				if (i_navigationTreeItem.ViewItem is CDtSearchItemWrapper)
				{
					//Search item tree view should not cache file and sub folder in parent
					i_navigationTreeItem.CacheItems.UpdateSubFolderFileInfos(null, i_fileViewItemInfoCollection, true, true, io_resultData);
				}
				else
				{
					i_navigationTreeItem.CacheItems.UpdateSubFolderFileInfos(i_folderViewItemInfoCollection, i_fileViewItemInfoCollection, io_resultData);
				}
				CDtDefines.Logger.LogComment(15u, "GetItemList:{0} FolderCount={1} FileCount={2} at {3}",
					i_location, folderListCount.ToString(), fileListCount.ToString(), "CDtGetItemListCommon." + CIwLogger.GetMethodName());
			}
			return;
		}

		internal static void setGetItemListErrorData(Exception ex, CDtResultData io_resultData, CDtCabinet i_cabinet)
		{
			CDtDefines.Logger.LogErrorException(ex);

			// Unexpected error has occurred. try to convert to CIwException class.
			var iwe = ex as CIwException;

			// Branch order matters. The specific types are tested before the CIwException branch,
			// so any of them that is also a CIwException gets its own message id instead of the
			// common scenario message.
			var invalidItemNameException = ex as CDtInvalidItemNameException;
			if (invalidItemNameException != null)
			{
				io_resultData.Result = DtResultType.Error;
				// An invalid item name is reported as an exclusion with the message carried by the
				// exception itself.
				io_resultData.ErrorType = DtResultErrorType.Error;
				io_resultData.ErrorMessageData = invalidItemNameException.DisplayMessageData;
			}
			else if (ex is CDtItemNotFoundException)
			{
				io_resultData.Result = DtResultType.Error;
				io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
					ex,
					CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(i_cabinet, ex),
					CDtBrowserErrorCodeManager.Instance.GetProperty(iwe._ReturnCode));
			}
			else if (ex is CDtUnauthorizedAccessException)
			{
				io_resultData.Result = DtResultType.Error;
				io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
						ex,
						CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(i_cabinet, ex),
						CDtBrowserErrorCodeManager.Instance.GetProperty(iwe._ReturnCode));
			}
			else if (ex is CDtCredentialException)
			{
				io_resultData.Result = DtResultType.Error;
				io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
						ex,
						CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(i_cabinet, ex),
						CDtBrowserErrorCodeManager.Instance.GetProperty(iwe._ReturnCode));
			}
			else if (ex is CDtLoadSearchCondtionException)
			{
				io_resultData.Result = DtResultType.Error;
				io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
						ex,
						(i_cabinet != null && i_cabinet.IsThereforeLibrary) ? "MG_THR_0010" : "MG_ADR_0001",
						CDtBrowserErrorCodeManager.Instance.GetProperty(iwe._ReturnCode));
			}
			else if (ex is CDtOperationTimeoutException)
			{
				io_resultData.Result = DtResultType.Error;
				io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
						ex,
						"MG_THR_0006",
						CDtBrowserErrorCodeManager.Instance.GetProperty(iwe._ReturnCode));
			}
			else if (ex is CDtIndexNotFoundException)
			{
				io_resultData.Result = DtResultType.Error;
				io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
						ex,
						"MG_THR_0007",
						CDtBrowserErrorCodeManager.Instance.GetProperty(iwe._ReturnCode));
			}
			else if (ex is CDtInvalidKeywordException)
			{
				io_resultData.Result = DtResultType.Error;
				io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
						ex,
						"MG_THR_0008",
						CDtBrowserErrorCodeManager.Instance.GetProperty(iwe._ReturnCode));
			}
			else if (iwe != null)
			{
				io_resultData.Result = DtResultType.Error;

				//  When the error code is set for the value setting of argument Result of CDtInvokeResultData class, the CIwRecordException class converts ErrorMessage and set it. 
				CDtMessageDataCommon.SetScenarioCommonErrorMessage(iwe, io_resultData, i_cabinet);
			}
			else if (ex is IOException)
			{
				io_resultData.Result = DtResultType.Error;
				io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
					ex,
					"MG_FLV_0045",
					CDtBrowserErrorCodeManager.Instance.GetProperty("171"));
			}
			else
			{
				// Exceptions that none of the branches map are not turned into result data.
				throw ex;
			}
		}

		#endregion

		#region Site
		/// <summary>
		/// Obtain item list.
		/// </summary>
		/// <param name="i_logicViewModel">is a loginc view model.</param>
		/// <param name="i_site">is a adapted site.</param>
		/// <param name="i_navigationTreeItem">is a tree viem model that corresponds to selected cabinet.</param>
		/// <param name="i_worker">is a Background processing worker that will be executed.</param>
		/// <param name="i_thumbnailsRequest">is a address of Thumbnails Request.</param>
		/// <param name="io_resultData">is a result data on browser.</param>
		/// <param name="i_location">is a adapted location.</param>
		[CLSCompliant(false)]
		public static void GetSiteItemList(
			CDtLogicViewModel i_logicViewModel,
			CDtSite i_site,
			CDtTreeItemViewModel i_navigationTreeItem,
			CDtCabinetBusinessWorkerBase i_worker,
			CDtThumbnailsRequest i_thumbnailsRequest,
			CDtResultData io_resultData,
			string i_location)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtGetItemListCommon." + CIwLogger.GetMethodName(), "Location={0}", i_location);
				#region Validate argument
				if (i_logicViewModel == null)
				{
					i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
				}
				if (i_navigationTreeItem == null)
				{
					i_navigationTreeItem = CDtBrowserUtility.ValidateArgument<CDtTreeItemViewModel>(i_navigationTreeItem, "i_navigationTreeItem");
				}
				if (i_worker == null)
				{
					i_worker = CDtBrowserUtility.ValidateArgument<CDtCabinetBusinessWorkerBase>(i_worker, "i_worker");
				}
				if (io_resultData == null)
				{
					io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
				}
				#endregion

				// If the GetItemList was canceled in the process the loop.
				if (i_worker.CancellationPending)
				{
					return;
				}

				var siteAndLibraryItemCollection = new Collection<IDtViewItemInfo>();
				var browserType = i_logicViewModel.Agent.Browser.Type;
				var item = CDtCommonDataUtility.CreateItem(i_location, DtItemType.SITE);

				// Site listing asks for the whole limit in one call, so the page size equals the
				// total.
				int totalMaxCount = CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount;
				int itemListMaxCount = CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount;
				string pagingKey = null;
				int gotItemCount = siteAndLibraryItemCollection.Count;

				// Removed items because of exceeding location
				IList<CDtItem> removeExceededLocationLengthItems = new Collection<CDtItem>();

				IList<CDtItem> itemList;
				bool isLastItemName = true;

				// A site is listed with a single call of up to totalMaxCount items. A non-null
				// pagingKey afterwards is not followed and only triggers the overflow message.
				itemList = getSiteItemList(
					i_logicViewModel,
					i_site,
					i_navigationTreeItem,
					item,
					itemListMaxCount,
					ref pagingKey,
					ref removeExceededLocationLengthItems);

				isLastItemName = convertToSiteAndLibraryItem(
						itemList,
						siteAndLibraryItemCollection,
						i_site,
						i_thumbnailsRequest,
						totalMaxCount,
						i_worker);

				gotItemCount = siteAndLibraryItemCollection.Count;

				// Terminate the process if the process is cancelled during loop processing.
				if (i_worker.CancellationPending)
				{
					return;
				}
				if ((pagingKey != null) || (totalMaxCount < gotItemCount) || (isLastItemName == false))
				{
					CDtBrowserUtility.SetFileListViewOverflowMessage(
						browserType,
						false,
						i_site.IsThereforeLibrary,
						totalMaxCount,
						io_resultData);
				}

				if (removeExceededLocationLengthItems != null && removeExceededLocationLengthItems.Count > 0)
				{
					setExceededLocationLengthItemMessage(browserType, removeExceededLocationLengthItems, io_resultData);
				}

				//Updating subfolder data if it is not canceled
				if (!i_worker.CancellationPending)
				{
					int siteAndLibraryListCount = siteAndLibraryItemCollection.Count;

					//Initialize subfolder, file cache data to be shown in tree
					i_navigationTreeItem.CacheItems.UpdateSubSiteLibraryInfos(siteAndLibraryItemCollection, io_resultData);

					CDtDefines.Logger.LogComment(15u, "GetItemList:{0} SiteAndLibraryCount={1} at {2}",
						i_location, siteAndLibraryListCount.ToString(), "CDtGetItemListCommon." + CIwLogger.GetMethodName());
				}
				return;
			}
			catch (CDtInvalidItemNameException e)
			{
				CDtDefines.Logger.LogErrorException(e);
				io_resultData.Result = DtResultType.Error;
				io_resultData.ErrorType = DtResultErrorType.Error;
				io_resultData.ErrorMessageData = e.DisplayMessageData;
			}
			catch (CDtItemNotFoundException e)
			{
				CDtDefines.Logger.LogErrorException(e);
				io_resultData.Result = DtResultType.Error;
				io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
					e,
					CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(i_site, e),
					CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
			}
			catch (CDtUnauthorizedAccessException e)
			{
				CDtDefines.Logger.LogErrorException(e);
				io_resultData.Result = DtResultType.Error;
				io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
					e,
					CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(i_site, e),
					CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
			}
			catch (CDtCredentialException e)
			{
				CDtDefines.Logger.LogErrorException(e);
				io_resultData.Result = DtResultType.Error;
				io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
					e,
					CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(i_site, e),
					CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
			}
			catch (CIwException e)
			{
				CDtDefines.Logger.LogErrorException(e);
				io_resultData.Result = DtResultType.Error;

				//  When the error code is set for the value setting of argument Result of CDtInvokeResultData class, the CIwRecordException class converts ErrorMessage and set it. 
				CDtMessageDataCommon.SetScenarioCommonErrorMessage(e, io_resultData, i_site);
			}
			catch (IOException e)
			{
				CDtDefines.Logger.LogErrorException(e);
				io_resultData.Result = DtResultType.Error;
				io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
					e,
					"MG_FLV_0045",
					CDtBrowserErrorCodeManager.Instance.GetProperty("181"));
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtGetItemListCommon." + CIwLogger.GetMethodName());
			}
		}

		private static IList<CDtItem> getSiteItemList(
			CDtLogicViewModel i_logicViewModel,
			CDtSite i_site,
			CDtTreeItemViewModel i_navigationTreeItem,
			CDtItem i_item,
			int i_maxCount,
			ref string i_pagingKey,
			ref IList<CDtItem> i_removedExceededLocationLengthItems)
		{
			try
			{
				// One retry per call. The retry clears the removed list and starts again without a
				// paging key. A second OutOfMemoryException propagates, and none of
				// GetSiteItemList's catch clauses covers it.
				return i_site.GetItemList(i_item, null, null, i_maxCount, ref i_pagingKey, ref i_removedExceededLocationLengthItems);
			}
			catch (OutOfMemoryException)
			{
				// Memory release, metadata clear cache and retry.
				CDtLogicViewModelUtility.CollectGarbageCollection();
				CDtLogicViewModelUtility.Execute(i_logicViewModel, i_navigationTreeItem);

				i_removedExceededLocationLengthItems.Clear();
				i_pagingKey = null;
				return i_site.GetItemList(i_item, null, null, i_maxCount, ref i_pagingKey, ref i_removedExceededLocationLengthItems);
			}
		}

		#endregion

		#region Category

		#region ItemExecutor

		/// <summary>
		/// Obtain item list.
		/// </summary>
		/// <param name="i_logicViewModel">is a loginc view model.</param>
		/// <param name="i_cabinet">is a adapted cabinet.</param>
		/// <param name="i_navigationTreeItem">is a tree viem model that corresponds to selected cabinet.</param>
		/// <param name="i_actionCommandCancellationToken">is the CDt action command cancellation token.</param>
		/// <param name="i_thumbnailsRequest">is a address of Thumbnails Request.</param>
		/// <param name="io_resultData">is a result data on browser.</param>
		/// <param name="i_location">is a adapted location.</param>
		/// <param name="i_commandParameter">is a Command Parameter.</param>
		[CLSCompliant(false)]
		public static void GetCategoryItemList(
			CDtLogicViewModel i_logicViewModel,
			CDtCabinet i_cabinet,
			CDtTreeItemViewModel i_navigationTreeItem,
			CDtActionCommandCancellationToken i_actionCommandCancellationToken,
			CDtThumbnailsRequest i_thumbnailsRequest,
			CDtResultData io_resultData,
			string i_location,
			CDtCommandParameter i_commandParameter)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtGetItemListCommon." + CIwLogger.GetMethodName());

				#region Validate argument
				if (i_logicViewModel == null)
				{
					i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");	// NOTEST
				}
				if (i_cabinet == null)
				{
					i_cabinet = CDtBrowserUtility.ValidateArgument<CDtCabinet>(i_cabinet, "i_cabinet");	// NOTEST
				}
				if (i_navigationTreeItem == null)
				{
					i_navigationTreeItem = CDtBrowserUtility.ValidateArgument<CDtTreeItemViewModel>(i_navigationTreeItem, "i_navigationTreeItem");	// NOTEST
				}
				if (i_actionCommandCancellationToken == null)
				{
					i_actionCommandCancellationToken = CDtBrowserUtility.ValidateArgument<CDtActionCommandCancellationToken>(i_actionCommandCancellationToken, "i_actionCommandCancellationToken");	// NOTEST
				}
				if (io_resultData == null)
				{
					io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");	// NOTEST
				}

				#endregion

				var category = i_cabinet as CDtCategory;
				if (category == null)
				{
					CDtDefines.Logger.LogComment(15u,
						"i_cabinet is not CDtCategory.: at {0}",
						"CDtGetItemListCommon." + CIwLogger.GetMethodName());
					return;
				}

				if (i_actionCommandCancellationToken.IsCancellationRequested)
				{
					return;
				}

				if (DtBrowserType.FolderBrowserLibraryOnlyDialog.Equals(i_logicViewModel.Agent.Browser.Type))
				{
					CDtDefines.Logger.LogComment(15u,
						"The GetItemList was canceled because DtFolderBrowserSelectionMode is selected Library.: at {0}",
						"CDtGetItemListCommon." + CIwLogger.GetMethodName());
					return;
				}

				var viewItemType = i_navigationTreeItem.ViewItem.GetType();
				// This is an exact type comparison: only a plain CDtCategory view item lists
				// category folders. A derived type goes to the search branch and must be a
				// CDtCategorySearchItemWrapper, or nothing is listed.
				if (typeof(CDtCategory).Equals(viewItemType))
				{
					getCategoryFolderItemList(
						i_logicViewModel,
						category,
						i_navigationTreeItem,
						i_actionCommandCancellationToken,
						i_thumbnailsRequest,
						io_resultData,
						i_location);
				}
				else
				{
					var searchItemWrapper = i_navigationTreeItem.ViewItem as CDtCategorySearchItemWrapper;
					if (searchItemWrapper == null)
					{
						return;
					}

					CDtCategorySearchCondition searchCondition;
					// A temporary search item is rebuilt from the category's current data before
					// its condition is read.
					if (searchItemWrapper.ViewItemInfoType.Equals(DtViewItemInfoType.CategoryGlobalSearchItem))
					{
						CDtCategorySearchItem categorySearchItem = category.GetCategorySearchItem(searchItemWrapper.Item);
						var newItemsSearchItemWrapper = CDtCabinetUtility.CreateCategorySearchItemWrapper(
							category,
							category.Address,
							searchItemWrapper.ThumbnailsRequest,
							category.LogOnUserName,
							DtViewItemInfoType.CategoryGlobalSearchItem,
							categorySearchItem);
						searchItemWrapper.UpdateData(newItemsSearchItemWrapper);
					}

					searchCondition = null;
					// Registered searches take their condition from the open dialog. Without a
					// dialog view model, or with a closed one when invoked by the properties
					// registered search command, nothing is listed.
					if (searchItemWrapper.ViewItemInfoType.Equals(DtViewItemInfoType.CategoryNewSearchItem))
					{
						if (i_commandParameter != null)
						{
							if (i_commandParameter.Id.Equals(DtCommandId.PropertiesRegisteredSearchOnFolderBrowser))
							{
								if ((searchItemWrapper.DialogViewModel == null) || (searchItemWrapper.DialogViewModel.IsWindowClose))
								{
									return;
								}
							}
						}

						if (searchItemWrapper.DialogViewModel == null)
						{
							return;
						}

						searchCondition = searchItemWrapper.DialogViewModel.SearchCondition;
					}
					else
					{
						// Other search items need stored properties. Without a dialog the
						// condition is rebuilt from them; with a dialog, the dialog's condition is
						// used.
						if ((searchItemWrapper.Item == null) || (searchItemWrapper.Item.SearchItemProperties == null))
						{
							return;
						}

						if (searchItemWrapper.DialogViewModel == null)
						{
							searchCondition = new CDtCategorySearchCondition();
							foreach (CDtItemProperty property in searchItemWrapper.Item.SearchItemProperties)
							{
								searchCondition.Add(property);
							}
						}
						else
						{
							searchCondition = searchItemWrapper.DialogViewModel.SearchCondition;
						}
					}

					// The merge file select and folder browser dialogs list no search results; the
					// condition prepared above is not used for them.
					if ((DtBrowserType.MergeFileSelect.Equals(i_logicViewModel.Agent.Browser.Type))
						|| (CDtBrowserCheckUtility.IsFolderBrowserDialog(i_logicViewModel.Agent.Browser.Type)))
					{
						return;
					}

					string monitorTargetLocation = searchItemWrapper.MonitorTargetLocation;
					string fullLocation = searchItemWrapper.FullLocation;
					getCategorySearchItem(
						i_logicViewModel,
						i_cabinet,
						i_navigationTreeItem,
						i_actionCommandCancellationToken,
						searchCondition,
						i_thumbnailsRequest,
						io_resultData,
						monitorTargetLocation,
						fullLocation);
				}
				return;
			}
			catch (Exception e)
			{
				setGetItemListErrorData(e, io_resultData, i_cabinet);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtGetItemListCommon." + CIwLogger.GetMethodName());
			}
		}

		private static void getCategoryFolderItemList(
			CDtLogicViewModel i_logicViewModel,
			CDtCategory i_category,
			CDtTreeItemViewModel i_navigationTreeItem,
			CDtActionCommandCancellationToken i_actionCommandCancellationToken,
			CDtThumbnailsRequest i_thumbnailsRequest,
			CDtResultData io_resultData,
			string i_location)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtGetItemListCommon." + CIwLogger.GetMethodName());

				// The file collection stays empty for category folders, so the cache update
				// receives an empty file list.
				var folderViewItemInfoCollection = new Collection<IDtViewItemInfo>();
				var fileViewItemInfoCollection = new Collection<IDtViewItemInfo>();

				// get category folder item list
				GetCategoryFolderItemListCore(
					i_logicViewModel,
					i_category,
					i_thumbnailsRequest,
					io_resultData,
					i_location,
					folderViewItemInfoCollection);

				CDtMessageInformation messageInfo = null;
				// Only items accepted by CheckMonitorFolderTargetItem get their monitoring icon
				// updated, and only the first message produced is kept.
				foreach (IDtViewItemInfo info in folderViewItemInfoCollection)
				{
					if (CDtFolderMonitorExecutor.CheckMonitorFolderTargetItem(info) == false)
					{
						continue;
					}

					var monitorTargetViewItem = info as IDtMonitorTargetViewItem;
					setMessageInfo(i_category, ref messageInfo, monitorTargetViewItem);
				}

				if (messageInfo != null)
				{
					io_resultData.AddMessageInformationList(messageInfo);
				}

				// update category sub folder file infos
				updateSubFolderFileInfos(
					i_category,
					i_navigationTreeItem,
					i_actionCommandCancellationToken,
					io_resultData,
					i_location,
					i_logicViewModel.Agent.Browser.Type,
					folderViewItemInfoCollection,
					fileViewItemInfoCollection);
			}
			catch (Exception e)
			{
				setGetItemListErrorData(e, io_resultData, i_category);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtGetItemListCommon." + CIwLogger.GetMethodName());
			}
		}

		#endregion

		/// <summary>
		/// Get category folder item list
		/// </summary>
		/// <param name="i_logicViewModel">is a loginc view model.</param>
		/// <param name="i_category">is a adapted category.</param>
		/// <param name="i_thumbnailsRequest">is a address of Thumbnails Request.</param>
		/// <param name="io_resultData">is a result data on browser.</param>
		/// <param name="i_location">is a adapted location.</param>
		/// <param name="o_folderViewItemInfoCollection">is the output folder view item info.</param>
		[CLSCompliant(false)]
		public static void GetCategoryFolderItemListCore(
			CDtLogicViewModel i_logicViewModel,
			CDtCategory i_category,
			CDtThumbnailsRequest i_thumbnailsRequest,
			CDtResultData io_resultData,
			string i_location,
			Collection<IDtViewItemInfo> o_folderViewItemInfoCollection)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtGetItemListCommon." + CIwLogger.GetMethodName());

				#region Validate argument
				if (i_logicViewModel == null)
				{
					i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");	// NOTEST
				}
				if (i_category == null)
				{
					i_category = CDtBrowserUtility.ValidateArgument<CDtCategory>(i_category, "i_category");	// NOTEST
				}
				if (o_folderViewItemInfoCollection == null)
				{
					o_folderViewItemInfoCollection = CDtBrowserUtility.ValidateArgument<Collection<IDtViewItemInfo>>(o_folderViewItemInfoCollection, "o_folderViewItemInfoCollection");	// NOTEST
				}
				#endregion

				DtBrowserType browserType = i_logicViewModel.Agent.Browser.Type;
				// This limit applies to registered searches only when the container has set a
				// Warning result. It is also the count named in the overflow message.
				int maxCount = 5000;

				// Entries exist only at the category root; elsewhere the output collection is left
				// unchanged.
				if (i_category.CabinetID.Equals(i_location, StringComparison.OrdinalIgnoreCase))
				{
					CDtCategorySearchItem newItemsCatSI
						= CDtCommonDataUtility.CreateCategorySearchItem(i_category.Address, "New00000000", CDtCategorySearchItemWrapper.CATEGORY_NEW_SEARCH_ITEM_NAME, null);

					CDtCategorySearchItemWrapper newItemsSearchItemWrapper = CDtCabinetUtility.CreateCategorySearchItemWrapper(
						i_category,
						i_category.Address,
						i_thumbnailsRequest,
						i_category.LogOnUserName,
						DtViewItemInfoType.CategoryNewSearchItem,
						newItemsCatSI);
					newItemsSearchItemWrapper.UpdateData(newItemsSearchItemWrapper);

					// Entry order: the new-items search first, then the recycle bin, then the
					// registered searches.
					o_folderViewItemInfoCollection.Add(newItemsSearchItemWrapper);

					// If it is DocuWork, it displays Trash can.
					if (DtBrowserType.MainBrowser.Equals(i_logicViewModel.Agent.Browser.Type))
					{
						if (i_category.RecycleBinManagement)
						{
							setRecycleBin(o_folderViewItemInfoCollection, i_category, i_thumbnailsRequest);
						}
					}

					IList<CDtCategorySearchItemWrapper> searchConditionList = CDtCategorySearchConditionContainer.GetInstance().GetSearchConditionList(
						i_category,
						i_thumbnailsRequest,
						io_resultData);

					int searchConditionListSize = searchConditionList.Count;

					// Without result data the full list is added without any limit.
					if (io_resultData != null)
					{
						if (io_resultData.Result == DtResultType.Warning)
						{
							CDtBrowserUtility.SetFileListViewOverflowMessage(
								browserType,
								false,
								i_category.IsThereforeLibrary,
								maxCount,
								io_resultData);
							searchConditionListSize = Math.Min(searchConditionListSize, maxCount);
						}
					}

					for (int i = 0; i < searchConditionListSize; i++)
					{
						CDtCategorySearchItemWrapper registeredSearchItemWrapper = searchConditionList[i];
						registeredSearchItemWrapper.UpdateData(registeredSearchItemWrapper);
						o_folderViewItemInfoCollection.Add(registeredSearchItemWrapper);
					}
				}
			}
			finally
			{
				// This method has no catch, so exceptions reach the caller after the end is
				// logged.
				CDtDefines.Logger.LogFunctionEnd("CDtGetItemListCommon." + CIwLogger.GetMethodName());
			}
		}

		/// <summary>
		/// Get Category Search Item
		/// </summary>
		/// <param name="i_logicViewModel">logic view model</param>
		/// <param name="i_cabinet">cabinet</param>
		/// <param name="i_navigationTreeItem">navigation tree item</param>
		/// <param name="i_actionCommandCancellationToken">action command cancellation token</param>
		/// <param name="i_searchCondition">search condition</param>
		/// <param name="i_thumbnailsRequest">thumbnails request</param>
		/// <param name="io_resultData">result data</param>
		/// <param name="i_monitorTargetLocation">monitor target location</param>
		/// <param name="i_fullLocation">full location</param>
		private static void getCategorySearchItem(
			CDtLogicViewModel i_logicViewModel,
			CDtCabinet i_cabinet,
			CDtTreeItemViewModel i_navigationTreeItem,
			CDtActionCommandCancellationToken i_actionCommandCancellationToken,
			CDtCategorySearchCondition i_searchCondition,
			CDtThumbnailsRequest i_thumbnailsRequest,
			CDtResultData io_resultData,
			string i_monitorTargetLocation,
			string i_fullLocation)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtGetItemListCommon." + CIwLogger.GetMethodName());

				var folderViewItemInfoCollection = new Collection<IDtViewItemInfo>();
				var fileViewItemInfoCollection = new Collection<IDtViewItemInfo>();
				IList<CDtMonitorFileItem> unEmphasisFileList = CDtMonitorTargetCommon.GetUnEmphasisFileList(i_logicViewModel, i_navigationTreeItem, io_resultData, i_monitorTargetLocation);
				DtBrowserType browserType = GetCategorySearchItemCore(
					i_logicViewModel,
					i_cabinet,
					i_navigationTreeItem,
					i_actionCommandCancellationToken,
					i_searchCondition,
					i_thumbnailsRequest,
					io_resultData,
					unEmphasisFileList,
					i_fullLocation,
					folderViewItemInfoCollection,
					fileViewItemInfoCollection);

				//Terminate the getting folder and file list if the process is canceled during loop processing.
				if (i_actionCommandCancellationToken.IsCancellationRequested)
				{
					return;
				}
				updateSubFolderFileInfos(
					i_cabinet,
					i_navigationTreeItem,
					i_actionCommandCancellationToken,
					io_resultData,
					i_fullLocation,
					browserType,
					folderViewItemInfoCollection,
					fileViewItemInfoCollection);
			}
			catch (Exception e)
			{
				setGetItemListErrorData(e, io_resultData, i_cabinet);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtGetItemListCommon." + CIwLogger.GetMethodName());
			}
		}

		/// <summary>
		/// Execute the category attribute search and convert the result into view items.
		/// </summary>
		/// <param name="i_logicViewModel">logic view model</param>
		/// <param name="i_cabinet">cabinet</param>
		/// <param name="i_navigationTreeItem">navigation tree item</param>
		/// <param name="i_actionCommandCancellationToken">action command cancellation token</param>
		/// <param name="i_searchCondition">search condition</param>
		/// <param name="i_thumbnailsRequest">thumbnails request</param>
		/// <param name="io_resultData">result data</param>
		/// <param name="i_monitorFileItemList">monitor file item list</param>
		/// <param name="i_fullLocation">full location</param>
		/// <param name="o_folderViewItemInfoCollection">output folder view items</param>
		/// <param name="o_fileViewItemInfoCollection">output file view items</param>
		/// <returns>The browser type.</returns>
		[CLSCompliant(false)]
		public static DtBrowserType GetCategorySearchItemCore(
			CDtLogicViewModel i_logicViewModel,
			CDtCabinet i_cabinet,
			CDtTreeItemViewModel i_navigationTreeItem,
			CDtActionCommandCancellationToken i_actionCommandCancellationToken,
			CDtCategorySearchCondition i_searchCondition,
			CDtThumbnailsRequest i_thumbnailsRequest,
			CDtResultData io_resultData,
			IList<CDtMonitorFileItem> i_monitorFileItemList,
			string i_fullLocation,
			Collection<IDtViewItemInfo> o_folderViewItemInfoCollection,
			Collection<IDtViewItemInfo> o_fileViewItemInfoCollection)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtGetItemListCommon." + CIwLogger.GetMethodName());

				#region Validate argument
				if (i_logicViewModel == null)
				{
					i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");	// NOTEST
				}
				if (i_cabinet == null)
				{
					i_cabinet = CDtBrowserUtility.ValidateArgument<CDtCabinet>(i_cabinet, "i_cabinet");	// NOTEST
				}
				if (i_actionCommandCancellationToken == null)
				{
					i_actionCommandCancellationToken = CDtBrowserUtility.ValidateArgument<CDtActionCommandCancellationToken>(i_actionCommandCancellationToken, "i_actionCommandCancellationToken");	// NOTEST
				}
				if (i_searchCondition == null)
				{
					i_searchCondition = CDtBrowserUtility.ValidateArgument<CDtCategorySearchCondition>(i_searchCondition, "i_searchCondition");	// NOTEST
				}
				if (io_resultData == null)
				{
					io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");	// NOTEST
				}
				if (o_folderViewItemInfoCollection == null)
				{
					o_folderViewItemInfoCollection = CDtBrowserUtility.ValidateArgument<Collection<IDtViewItemInfo>>(o_folderViewItemInfoCollection, "o_folderViewItemInfoCollection");	// NOTEST
				}
				if (o_fileViewItemInfoCollection == null)
				{
					o_fileViewItemInfoCollection = CDtBrowserUtility.ValidateArgument<Collection<IDtViewItemInfo>>(o_fileViewItemInfoCollection, "o_fileViewItemInfoCollection");	// NOTEST
				}
				#endregion

				DtBrowserType browserType = i_logicViewModel.Agent.Browser.Type;

				// Maximum number of items to be shown
				int totalMaxCount = CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount;

				// Maximum number of items acquired at once from the protocol handler
				int itemListMaxCount = GetMaxCount(i_cabinet.ItemListMaxCount, totalMaxCount);

				// In order to avoid the retry count exceeded in case of out of memory
				bool hasRetried = false;

				// Pagination key to be acquired from ProtocolHandler
				string pagingKey = null;

				// Whether the search session is to be terminated
				bool isTerminateSearch = false;

				int gotItemCount = 0;
				CDtItem item = CDtCommonDataUtility.CreateItem(i_fullLocation);
				// The condition carries the total limit alongside the per-call page size.
				i_searchCondition.TotalMaxCount = totalMaxCount;

				// Metadata to be acquired from ProtocolHandler
				var targetProperties = new List<CDtItemProperty>();
				// Extension properties are added before basic properties.
				targetProperties.AddRange(i_cabinet.ExtensionProperties);
				targetProperties.AddRange(i_cabinet.BasicProperties);

				// Whether it is the last Item Name or not
				bool isLastItemName = true;

				do
				{
					try
					{
						if (totalMaxCount <= gotItemCount)
						{
							break;
						}

						// If it is acquired by the paging processing, it is necessary to execute without maintaining paging key.
						if (OUT_OF_MEMORY_EXCEPTION_THROWN_PAGING_KEY.Equals(pagingKey, StringComparison.OrdinalIgnoreCase))
						{
							pagingKey = null;
						}

						if (DtBrowserType.MainBrowser.Equals(browserType))
						{
							int restMaxCount = totalMaxCount - gotItemCount;
							if (restMaxCount < itemListMaxCount)
							{
								itemListMaxCount = restMaxCount;
							}
						}

						IList<CDtItem> itemList = i_cabinet.AttributeSearch(i_searchCondition, item, targetProperties, i_thumbnailsRequest, itemListMaxCount, ref pagingKey, ref isTerminateSearch, false);
						CDtMessageInformation messageInfo = null;
						isLastItemName = convertToItemWrapper(
							itemList,
							o_folderViewItemInfoCollection,
							o_fileViewItemInfoCollection,
							i_logicViewModel,
							i_navigationTreeItem,
							i_cabinet,
							i_thumbnailsRequest,
							totalMaxCount,
							i_monitorFileItemList,
							ref messageInfo,
							true);

						if (messageInfo != null)
						{
							io_resultData.AddMessageInformationList(messageInfo);
						}

						gotItemCount = o_folderViewItemInfoCollection.Count + o_fileViewItemInfoCollection.Count;

						// A cancellation breaks the loop but leaves pagingKey as it is, so an open
						// search session is still terminated below.
						if (i_actionCommandCancellationToken.IsCancellationRequested)
						{
							break;
						}
					}
					catch (OutOfMemoryException)
					{
						if (hasRetried)
						{
							throw;
						}

						// Memory release, metadata clear cache and retry from the first part.
						CDtLogicViewModelUtility.CollectGarbageCollection();
						CDtLogicViewModelUtility.Execute(i_logicViewModel, i_navigationTreeItem);

						hasRetried = true;
						o_folderViewItemInfoCollection.Clear();
						o_fileViewItemInfoCollection.Clear();
						itemListMaxCount = GetMaxCount(i_cabinet.ItemListMaxCount, totalMaxCount);
						// As in getItemListCore, the sentinel keeps the loop running and is
						// replaced by null at its top, so AttributeSearch starts again from the
						// first page.
						pagingKey = OUT_OF_MEMORY_EXCEPTION_THROWN_PAGING_KEY;
						gotItemCount = 0;
						isLastItemName = true;
					}
				}
				while ((pagingKey != null) && (gotItemCount < totalMaxCount));

				// No overflow message is set after a cancellation.
				if (i_actionCommandCancellationToken.IsCancellationRequested == false)
				{
					if (pagingKey != null || totalMaxCount < gotItemCount || isLastItemName == false)
					{
						CDtBrowserUtility.SetFileListViewOverflowMessage(
							browserType,
							false,
							i_cabinet.IsThereforeLibrary,
							totalMaxCount,
							io_resultData);
					}
				}

				// Terminate the search session that is still open.
				if (pagingKey != null)
				{
					// The list returned by the terminating call is discarded, and pagingKey is not
					// read after it.
					isTerminateSearch = true;
					i_cabinet.AttributeSearch(i_searchCondition, item, targetProperties, i_thumbnailsRequest, itemListMaxCount, ref pagingKey, ref isTerminateSearch, false);
				}

				return browserType;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtGetItemListCommon." + CIwLogger.GetMethodName());
			}
		}

		#region helper
		/// <summary>
		/// Category Latest Items Search Expand.
		/// </summary>
		/// <param name="i_logicViewModel">is a loginc view model.</param>
		/// <param name="i_cabinet">is a adapted cabinet.</param>
		/// <param name="i_navigationTreeItem">is a tree viem model that corresponds to selected cabinet.</param>
		/// <param name="i_fileItemInfoList">It is File list of Category New search.</param>
		/// <param name="i_worker">is a Background processing worker that will be executed.</param>
		/// <param name="i_thumbnailsRequest">is a address of Thumbnails Request.</param>
		/// <param name="i_isContinue">It is a flag whether to continue even if error occurs.</param>
		/// <param name="io_resultData">is a result data on browser.</param>
		[CLSCompliant(false)]
		public static void GetCategoryLatestItemList(
			CDtLogicViewModel i_logicViewModel,
			CDtCabinet i_cabinet,
			CDtTreeItemViewModel i_navigationTreeItem,
			IList<IDtViewItemInfo> i_fileItemInfoList,
			BackgroundWorker i_worker,
			CDtThumbnailsRequest i_thumbnailsRequest,
			bool i_isContinue,
			CDtResultData io_resultData)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtGetItemListCommon." + CIwLogger.GetMethodName());

				#region Validate argument
				if (i_logicViewModel == null)
				{
					i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
				}
				if (i_cabinet == null)
				{
					i_cabinet = CDtBrowserUtility.ValidateArgument<CDtCabinet>(i_cabinet, "i_cabinet");
				}
				if (i_navigationTreeItem == null)
				{
					i_navigationTreeItem = CDtBrowserUtility.ValidateArgument<CDtTreeItemViewModel>(i_navigationTreeItem, "i_navigationTreeItem");
				}
				if (i_fileItemInfoList == null)
				{
					i_fileItemInfoList = CDtBrowserUtility.ValidateArgument<IList<IDtViewItemInfo>>(i_fileItemInfoList, "i_searchResultItemInfo");
				}
				if (i_worker == null)
				{
					i_worker = CDtBrowserUtility.ValidateArgument<CDtCabinetBusinessWorkerBase>(i_worker, "i_worker");
				}
				if (io_resultData == null)
				{
					io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
				}
				#endregion

				var category = i_cabinet as CDtCategory;
				if (category == null)
				{
					CDtDefines.Logger.LogComment(15u,
						"i_cabinet is not CDtCategory.: at {0}",
						"CDtGetItemListCommon." + CIwLogger.GetMethodName());
					return;
				}

				// If the GetItemList was canceled in the process the loop.
				if (i_worker.CancellationPending)
				{
					return;
				}

				// Only the viewer refreshes latest items; other browser types return without a
				// result.
				if (DtBrowserType.MainBrowser.Equals(i_logicViewModel.Agent.Browser.Type) == false)
				{
					return;
				}

				// maximum count acquired from a considerable protocol handler
				int totalMaxCount = CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount;
				// If more files are given than totalMaxCount, nothing is refreshed and no message
				// is set.
				if (i_fileItemInfoList.Count > totalMaxCount)
				{
					return;
				}

				var searchResultFileWrapperCollection = new Collection<IDtViewItemInfo>();
				var searchResultFolderWrapperCollection = new Collection<IDtViewItemInfo>();

				// In order to avoid the retry count exceeded in case of out of memory
				bool hasRetried = false;

				// Metadata to be acquired from ProtocolHandler
				var targetProperties = new List<CDtItemProperty>();
				targetProperties.AddRange(i_cabinet.ExtensionProperties);
				targetProperties.AddRange(i_cabinet.BasicProperties);

				// Convert File item of argument into CDtItem
				IList<CDtItem> fileItemList = new List<CDtItem>();
				foreach (IDtViewItemInfo itemInfo in i_fileItemInfoList)
				{
					var fileItemWrapper = itemInfo as CDtFileItemWrapper;
					if (fileItemWrapper != null)
					{
						try
						{
							CDtItem fileItem = category.GetItem(targetProperties, i_thumbnailsRequest, fileItemWrapper.Item);
							fileItemList.Add(fileItem);
						}
						catch (Exception e)
						{
							// With i_isContinue a failing file is skipped without logging.
							// Otherwise the error is recorded and nothing is refreshed.
							if (!i_isContinue)
							{
								setGetItemListErrorData(e, io_resultData, i_cabinet);
								return;
							}
						}
					}
				}

				// Wrap CDtItem into View Item
				try
				{
					CDtMessageInformation messageInfo = null;
					convertToItemWrapper(
						fileItemList,
						searchResultFolderWrapperCollection,
						searchResultFileWrapperCollection,
						i_logicViewModel,
						i_navigationTreeItem,
						i_cabinet,
						i_thumbnailsRequest,
						totalMaxCount,
						null,
						ref messageInfo,
						true);

					if (messageInfo != null)
					{
						io_resultData.AddMessageInformationList(messageInfo);
					}
				}
				catch (OutOfMemoryException)
				{
					if (hasRetried)
					{
						// I stop the process of acquisition of after Enume without trying reapplying it because application of retry count is used up.
						throw;
					}

					// Memory release and metadata clear cache.
					CDtLogicViewModelUtility.CollectGarbageCollection();
					CDtLogicViewModelUtility.Execute(i_logicViewModel, i_navigationTreeItem);

					// After the first OutOfMemoryException the collections are emptied and
					// conversion is not repeated, so the update loop below finds nothing.
					hasRetried = true;
					searchResultFolderWrapperCollection.Clear();
					searchResultFileWrapperCollection.Clear();
				}

				// Update search results file info
				foreach (IDtViewItemInfo fileItemInfo in searchResultFileWrapperCollection)
				{
					if (i_worker.CancellationPending)
					{
						break;
					}
					// Uses an is test, so derived category types are updated too, unlike the exact
					// type check in GetCategoryItemList.
					if (i_navigationTreeItem.ViewItem is CDtCategory)
					{
						i_navigationTreeItem.CacheItems.UpdateFileInfo(fileItemInfo, io_resultData);
					}
				}
				return;
			}
			catch (Exception e)
			{
				setGetItemListErrorData(e, io_resultData, i_cabinet);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtGetItemListCommon." + CIwLogger.GetMethodName());
			}
		}

		/// <summary>
		/// Converts the list of CDtItem into view items wrapping them.
		/// </summary>
		/// <param name="i_itemList">
		/// The list of CDtItem whose type is CDtFolderItem or CDtFileItem.
		/// </param>
		/// <param name="io_folderItemWrapperCollection">result of conversion</param>
		/// <param name="io_fileItemWrapperCollection">result of conversion</param>
		/// <param name="i_logicViewModel">is a loginc view model.</param>
		/// <param name="i_parentTreeItem">navigation tree item</param>
		/// <param name="i_cabinet">is a adapted cabinet.</param>
		/// <param name="i_thumbnailsRequest">is a address of Thumbnails Request.</param>
		/// <param name="i_totalMaxCount">total max count</param>
		/// <param name="i_monitorFilesList">monitor files list</param>
		/// <param name="o_messageInfo">output message info</param>
		/// <param name="i_hasGotAllProperties">whether all properties are got</param>
		/// <returns>Whether all items were converted without reaching the maximum number of items.</returns>
		internal static bool convertToItemWrapper(
		  IList<CDtItem> i_itemList,
		  Collection<IDtViewItemInfo> io_folderItemWrapperCollection,
		  Collection<IDtViewItemInfo> io_fileItemWrapperCollection,
		  CDtLogicViewModel i_logicViewModel,
		  CDtTreeItemViewModel i_parentTreeItem,
		  CDtCabinet i_cabinet,
		  CDtThumbnailsRequest i_thumbnailsRequest,
		  int i_totalMaxCount,
		  IList<CDtMonitorFileItem> i_monitorFilesList,
		  ref CDtMessageInformation o_messageInfo,
		  bool i_hasGotAllProperties)
		{
			bool isLastItemName = true;
			IList<string> browserFilterList = i_logicViewModel.Agent.Browser.FilterList;
			bool isParentFolderDirectReferencePathInitialized = false;
			string parentFolderDirectReferencePath = null;

			IList<IDtViewItemInfo> fileItemWrapperList = new Collection<IDtViewItemInfo>();
			// These are copies of the parent's current lists, so matches can be removed during
			// conversion without changing the tree item's own lists. Each cached item is reused
			// for at most one new item.
			foreach (IDtViewItemInfo itemInfo in i_parentTreeItem.FileListItems.ViewItemInfoList.FileInfos)
			{
				fileItemWrapperList.Add(itemInfo);
			}

			IList<IDtViewItemInfo> folderItemWrapperList = new Collection<IDtViewItemInfo>();
			foreach (IDtViewItemInfo itemInfo in i_parentTreeItem.FileListItems.ViewItemInfoList.SubFolderInfos)
			{
				folderItemWrapperList.Add(itemInfo);
			}

			foreach (CDtItem item in i_itemList)
			{
				// Number of file management of protocol handler to be acquired and number of file objects that can be managed by item list
				int itemCount = io_folderItemWrapperCollection.Count + io_fileItemWrapperCollection.Count;
				if (i_totalMaxCount <= itemCount)
				{
					isLastItemName = false;
					break;
				}

				// True means the item was either added or deliberately skipped; only false leads
				// to file handling.
				if (convertOtherFileItem(
					io_folderItemWrapperCollection,
					io_fileItemWrapperCollection,
					i_parentTreeItem,
					i_cabinet,
					i_thumbnailsRequest,
					ref o_messageInfo,
					i_hasGotAllProperties,
					folderItemWrapperList,
					item) == false)
				{
					var fileItem = item as CDtFileItem;
					if (fileItem == null)
					{
						// setGetItemListErrorData does not map this exception, so it is rethrown
						// to the caller.
						throw new InvalidDataException("item in i_itemList is neither CDtFolderItem nor CDtFileItem.");
					}

					// When only the metadata of the file is obtained, reuse the view item already known.
					IDtViewItemInfo originalItemInfo = null;
					// A cached view item is reused only when not all properties were fetched, so
					// it can supply what is missing.
					if ((i_hasGotAllProperties == false) && (i_parentTreeItem != null))
					{
						originalItemInfo = getViewItemInfoListData(fileItem, fileItemWrapperList);
					}

					// Folder browser dialogs never get file entries, but a cached match found
					// above has already been taken from the copy.
					if (CDtBrowserCheckUtility.IsFolderBrowserDialog(i_logicViewModel.Agent.Browser.Type) == false)
					{
						// Branch it when it has filter in Folder tree view and file list view.
						if (browserFilterList == null || browserFilterList.Count <= 0
							|| CDtBrowserUtility.CheckSelectedFileType(fileItem.Location, browserFilterList))
						{
							// The parent path is resolved once per call, from the first file that
							// reaches this point, and reused for the rest.
							string fileItemDirectReferencePath
									= getFileItemDirectReferencePath(
										i_cabinet,
										ref isParentFolderDirectReferencePathInitialized,
										ref parentFolderDirectReferencePath,
										fileItem);

							CDtFileItemWrapper fileItemWrapper = getFileItemWrapper(
								i_cabinet,
								i_thumbnailsRequest,
								i_monitorFilesList,
								i_hasGotAllProperties,
								fileItem,
								originalItemInfo,
								fileItemDirectReferencePath);

							io_fileItemWrapperCollection.Add(fileItemWrapper);
						}
					}
				}
			}
			return isLastItemName;
		}

		private static bool convertOtherFileItem(
			Collection<IDtViewItemInfo> io_folderItemWrapperCollection,
			Collection<IDtViewItemInfo> io_fileItemWrapperCollection,
			CDtTreeItemViewModel i_parentTreeItem,
			CDtCabinet i_cabinet,
			CDtThumbnailsRequest i_thumbnailsRequest,
			ref CDtMessageInformation o_messageInfo,
			bool i_hasGotAllProperties,
			IList<IDtViewItemInfo> i_folderItemWrapperList,
			CDtItem i_item)
		{
			// Trash and fax config names are reported as handled, so they are neither shown nor
			// counted.
			if (CDtBrowserCheckUtility.IsTrushName(i_item.FileLeafName))
			{
				return true;
			}
			if (CDtBrowserCheckUtility.IsSeitonFaxConfigFileName(i_item.FileLeafName, i_item.FileType))
			{
				return true;
			}

			// In case of Item of Search Folder
			var serachItem = i_item as CDtSearchItem;
			if (serachItem != null)
			{
				// Search items go into the folder collection.
				CDtSearchItemWrapper serachItemWrapper = CDtSearchItemWrapper.CreateInstance(
					serachItem,
					i_cabinet,
					null);

				io_folderItemWrapperCollection.Add(serachItemWrapper);
				return true;
			}

			var folderItem = i_item as CDtFolderItem;
			if (folderItem != null)
			{
				// In case of Folder
				CDtFolderItemWrapper folderItemWrapper
					= getFolderItemWrapper(
						i_parentTreeItem,
						i_cabinet,
						i_thumbnailsRequest,
						i_hasGotAllProperties,
						i_folderItemWrapperList,
						folderItem);

				// The monitoring icon is updated for every folder; only the first message produced
				// is kept.
				setMessageInfo(i_cabinet, ref o_messageInfo, folderItemWrapper);

				io_folderItemWrapperCollection.Add(folderItemWrapper);
				return true;
			}

			var fax = i_item as CDtFaxItem;
			if (fax != null)
			{
				// In case of Fax Folder
				CDtFaxItemWrapper faxItemWrapper = CDtFaxItemWrapper.CreateInstance(fax);
				// Fax items go into the file collection without the file type filter or the folder
				// browser dialog check that applies to files.
				io_fileItemWrapperCollection.Add(faxItemWrapper);
				return true;
			}
			return false;
		}

		private static CDtFolderItemWrapper getFolderItemWrapper(
			CDtTreeItemViewModel i_parentTreeItem,
			CDtCabinet i_cabinet,
			CDtThumbnailsRequest i_thumbnailsRequest,
			bool i_hasGotAllProperties,
			IList<IDtViewItemInfo> i_folderItemWrapperList,
			CDtFolderItem i_folderItem)
		{
			CDtFolderItemWrapper folderItemWrapper;
			// With all properties fetched the wrapper is built fresh and marked complete.
			// Otherwise a cached wrapper with the same location, if any, supplies the rest.
			if (i_hasGotAllProperties)
			{
				folderItemWrapper = CDtFolderItemWrapper.CreateInstance(i_folderItem, i_thumbnailsRequest, i_cabinet);
				folderItemWrapper.IsExtensionPropertyCompletedAcquisition = true;
			}
			else
			{
				IDtViewItemInfo originalItemInfo = null;
				if (i_parentTreeItem != null)
				{
					originalItemInfo = getViewItemInfoListData(i_folderItem, i_folderItemWrapperList);
				}
				folderItemWrapper = CDtFolderItemWrapper.CreateInstance(i_folderItem, i_thumbnailsRequest, i_cabinet, originalItemInfo);
			}
			return folderItemWrapper;
		}

		private static CDtFileItemWrapper getFileItemWrapper(
			CDtCabinet i_cabinet,
			CDtThumbnailsRequest i_thumbnailsRequest,
			IList<CDtMonitorFileItem> i_monitorFilesList,
			bool i_hasGotAllProperties,
			CDtFileItem i_fileItem,
			IDtViewItemInfo i_originalItemInfo,
			string i_fileItemDirectReferencePath)
		{
			CDtFileItemWrapper fileItemWrapper = null;
			if (i_monitorFilesList != null)
			{
				// Files named in the list (exact, case-sensitive match on the leaf name) are
				// created with false, and others with true. Without a list every file gets false.
				foreach (CDtMonitorFileItem monitorFile in i_monitorFilesList)
				{
					if (monitorFile.FileName.Equals(i_fileItem.FileLeafName))
					{
						if (i_hasGotAllProperties)
						{
							// Geting all properties
							fileItemWrapper = CDtFileItemWrapper.CreateInstance(
							i_fileItem,
							i_thumbnailsRequest,
							i_cabinet,
							false,
							i_fileItemDirectReferencePath);
							fileItemWrapper.IsExtensionPropertyCompletedAcquisition = true;
						}
						else
						{
							fileItemWrapper = CDtFileItemWrapper.CreateInstance(
							i_fileItem,
							i_thumbnailsRequest,
							i_cabinet,
							false,
							i_fileItemDirectReferencePath,
							i_originalItemInfo);
						}

						break;
					}
				}

				if (fileItemWrapper == null)
				{
					if (i_hasGotAllProperties)
					{
						// Geting all properties
						fileItemWrapper = CDtFileItemWrapper.CreateInstance(
						i_fileItem,
						i_thumbnailsRequest,
						i_cabinet,
						true,
						i_fileItemDirectReferencePath);
						fileItemWrapper.IsExtensionPropertyCompletedAcquisition = true;
					}
					else
					{
						fileItemWrapper = CDtFileItemWrapper.CreateInstance(
						i_fileItem,
						i_thumbnailsRequest,
						i_cabinet,
						true,
						i_fileItemDirectReferencePath,
						i_originalItemInfo);
					}
				}
			}
			else
			{
				if (i_hasGotAllProperties)
				{
					// Geting all properties
					fileItemWrapper = CDtFileItemWrapper.CreateInstance(i_fileItem, i_thumbnailsRequest, i_cabinet, false, i_fileItemDirectReferencePath);
					fileItemWrapper.IsExtensionPropertyCompletedAcquisition = true;
				}
				else
				{
					fileItemWrapper = CDtFileItemWrapper.CreateInstance(i_fileItem, i_thumbnailsRequest, i_cabinet, false, i_fileItemDirectReferencePath, i_originalItemInfo);
				}
			}
			return fileItemWrapper;
		}

		private static void setMessageInfo(CDtCabinet i_cabinet, ref CDtMessageInformation o_messageInfo, IDtMonitorTargetViewItem i_monitorTargetViewItem)
		{
			try
			{
				CDtMessageInformation monitorFolderMessageInfo = CDtMonitorTargetUpdate.UpdateMonitoringFolderIcon(
					i_cabinet.ProtocolHandler.CabinetPath,
					i_monitorTargetViewItem);

				// The first non-null message is kept and later ones are dropped.
				if ((o_messageInfo == null) && (monitorFolderMessageInfo != null))
				{
					o_messageInfo = monitorFolderMessageInfo;
				}
			}
			catch (FileNotFoundException e)
			{
				CDtDefines.Logger.LogErrorException(e);
			}
			catch (IOException e)
			{
				CDtDefines.Logger.LogErrorException(e);
			}
			catch (CDtMonitorTargetSettingException e)
			{
				CDtDefines.Logger.LogErrorException(e);
			}
		}

		private static string getFileItemDirectReferencePath
			(
				CDtCabinet i_cabinet,
				ref bool i_isParentFolderDirectReferencePathInitialized,
				ref string i_parentFolderDirectReferencePath,
				CDtFileItem i_fileItem
			)
		{
			if (!i_isParentFolderDirectReferencePathInitialized)
			{
				// The flag is set before the attempt, so a failure for the first file is not
				// repeated, and every file in the batch then gets a null path.
				i_isParentFolderDirectReferencePathInitialized = true;
				if (i_cabinet.FileDirectReference)
				{
					try
					{
						string path = i_cabinet.GetDirectReferencePath(i_fileItem);
						string fileName = i_fileItem.FileLeafName;
						// Cutting at the last case-insensitive occurrence of the leaf name leaves
						// the parent part. For example, "root\sub\a.pdf" with leaf "a.pdf" gives
						// "root\sub\", and "b.pdf" then becomes "root\sub\b.pdf". If the name is
						// not found, Remove(-1) throws ArgumentOutOfRangeException, which this
						// catch does not handle.
						int p = path.LastIndexOf(fileName, StringComparison.OrdinalIgnoreCase);
						i_parentFolderDirectReferencePath = path.Remove(p);
					}
					catch (CIwException e)
					{
						CDtDefines.Logger.LogErrorException(e);
						i_parentFolderDirectReferencePath = null;
					}
				}
			}

			string fileItemDirectReferencePath = null;
			// The path is null when direct reference is off or the lookup failed.
			if (i_parentFolderDirectReferencePath != null)
			{
				fileItemDirectReferencePath = (i_parentFolderDirectReferencePath
							  + i_fileItem.FileLeafName);
			}
			return fileItemDirectReferencePath;
		}

		private static IDtViewItemInfo getViewItemInfoListData(CDtItem i_Item, IList<IDtViewItemInfo> io_fileItemWrapperList)
		{
			IDtViewItemInfo originalItemInfo = null;

			foreach (IDtViewItemInfo info in io_fileItemWrapperList)
			{
				// Locations are compared case-insensitively. The match is removed so a second item
				// with the same location cannot get the same original, and the loop breaks before
				// the enumerator sees the change.
				if (info.EqualsLocation(i_Item.Location, StringComparison.OrdinalIgnoreCase))
				{
					originalItemInfo = info;
					io_fileItemWrapperList.Remove(info);
					break;
				}
			}
			return originalItemInfo;
		}

		private static bool convertToSiteAndLibraryItem(
			IList<CDtItem> i_itemList,
			Collection<IDtViewItemInfo> io_siteAndLibraryItemCollection,
			CDtSite i_site,
			CDtThumbnailsRequest i_thumbnailsRequest,
			int i_totalMaxCount,
			CDtCabinetBusinessWorkerBase i_worker)
		{
			bool isLastItemName = true;

			foreach (CDtItem item in i_itemList)
			{
				// Stopping here leaves isLastItemName true. GetSiteItemList checks cancellation
				// right after the conversion and returns before anything is cached.
				if (i_worker.CancellationPending)
				{
					break;
				}

				int itemCount = io_siteAndLibraryItemCollection.Count;
				if (i_totalMaxCount <= itemCount)
				{
					isLastItemName = false;
					break;
				}

				// Skip displaying of a trash management name.
				if (CDtBrowserCheckUtility.IsTrushName(item.FileLeafName))
				{
					continue;
				}

				// Skip displaying of Seiton-Faxer setting file.
				if (CDtBrowserCheckUtility.IsSeitonFaxConfigFileName(item.FileLeafName, item.FileType))
				{
					continue;
				}

				var siteItem = item as CDtSiteItem;
				if (siteItem != null)
				{
					CDtSite site = CDtSite.CreateInstance(siteItem, i_site.ProtocolHandler, i_site.ConnectionManager, i_thumbnailsRequest, i_site.RootNodePath);
					site.IsExtensionPropertyCompletedAcquisition = true;
					io_siteAndLibraryItemCollection.Add(site);
				}
				else
				{
					var libraryItem = item as CDtLibraryItem;
					if (libraryItem != null)
					{
						CDtCabinet library = CDtCabinet.CreateInstance(libraryItem, i_site.ProtocolHandler, i_site.ConnectionManager, i_thumbnailsRequest, i_site.RootNodePath);
						library.IsExtensionPropertyCompletedAcquisition = true;
						io_siteAndLibraryItemCollection.Add(library);
					}
					else
					{
						// Any other item type aborts the whole site listing.
						throw new InvalidDataException("item in i_itemList is neither CDtSiteItem nor CDtLibraryItem.");
					}
				}
			}
			return isLastItemName;
		}
		#endregion

		/// <summary>
		/// Set message for removed items because of exceeding location
		/// </summary>
		/// <param name="i_browserType">Browser type</param>
		/// <param name="i_removeExceededLocationLengthItems">Removed items that location is exceeded</param>
		/// <param name="io_resultData">Result data</param>
		internal static void setExceededLocationLengthItemMessage(DtBrowserType i_browserType, IList<CDtItem> i_removeExceededLocationLengthItems, CDtResultData io_resultData)
		{
			if ((io_resultData == null) || (i_removeExceededLocationLengthItems == null) || (i_removeExceededLocationLengthItems.Count < 1))
			{
				return;
			}

			bool isRequiredMessage = false;
			// In folder browser dialogs the message is needed only when a removed item is a
			// folder; elsewhere any removed item needs it.
			if (CDtBrowserCheckUtility.IsFolderBrowserDialog(i_browserType))
			{
				foreach (CDtItem item in i_removeExceededLocationLengthItems)
				{
					if (DtItemType.FOLDER.Equals(item.FileType))
					{
						isRequiredMessage = true;
						break;
					}
				}
			}
			else
			{
				isRequiredMessage = true;
			}

			if (isRequiredMessage)
			{
				// A separate result at information level carries the message, so the main Result
				// is not changed.
				CDtResultData exceededLocationLengthResultData = new CDtResultData();
				exceededLocationLengthResultData.Result = DtResultType.Information;
				exceededLocationLengthResultData.ErrorType = DtResultErrorType.Error;
				exceededLocationLengthResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0134", CDtBrowserErrorCodeManager.Instance.GetProperty("012"));

				// To manage different information of same detail data, Use key and its value in DetailData which should be IEnumerable.
				// Put this result data into result data.
				exceededLocationLengthResultData.DetailData = "MG_FLV_0134";
				// DetailData is reused only if it already is this dictionary type; any other value
				// is replaced.
				var detailData = io_resultData.DetailData as Dictionary<string, CDtResultData>;
				if (detailData == null)
				{
					detailData = new Dictionary<string, CDtResultData>();
					detailData.Add("MG_FLV_0134", exceededLocationLengthResultData);
					io_resultData.DetailData = detailData;
					return;
				}

				// Add requires that this key is not yet in the dictionary.
				detailData.Add("MG_FLV_0134", exceededLocationLengthResultData);
				io_resultData.DetailData = detailData;
			}
		}

		#endregion

		#region Helper

		/// <summary>
		/// Acquiring a maximum count of Item List
		/// </summary>
		/// <param name="i_itemListMaxCount">The maximum number of items which protocol handler is possible to acquire.</param>
		/// <param name="i_totalMaxCount">Maximum number of items to acquire.</param>
		/// <returns>The number of item lists that can be acquired.</returns>
		public static int GetMaxCount(int i_itemListMaxCount, int i_totalMaxCount)
		{
			// Returns the smaller value. For example, (500, 1000) gives 500 and (2000, 1000) gives
			// 1000.
			int maxCount = i_itemListMaxCount;
			if (i_totalMaxCount < i_itemListMaxCount)
			{
				maxCount = i_totalMaxCount;
			}
			return maxCount;
		}

		private static void setRecycleBin(Collection<IDtViewItemInfo> o_folderItemWrapperCollection, CDtCabinet i_cabinet, CDtThumbnailsRequest i_thumbnailsRequest)
		{
			CDtRecycleBin recycleBin = null;
			// Library cabinets get the bin from the category object; others get it by cabinet id.
			if (i_cabinet.IsThereforeLibrary)
			{
				recycleBin = (i_cabinet as CDtCategory).GetRecycleBinViewItemInfo(i_thumbnailsRequest);
			}
			else
			{
				recycleBin = i_cabinet.GetRecycleBinViewItemInfo(
				i_cabinet.CabinetID, i_thumbnailsRequest);
			}

			o_folderItemWrapperCollection.Add(recycleBin);

		}

		#endregion
	}
}
