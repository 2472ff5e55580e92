/*
 * Refreshes a cabinet folder's file list in four steps: it fetches the folder's current items from
 * the DMS root node, compares them with the items on display, and hands the differences to the
 * view monitor in batches. UpdateItemList is the entry point, run either as BackgroundWorker work
 * or synchronously through RunWorkerSync. It stores the logic view model, plug-in data manager,
 * root node and thumbnail request on the instance, and the callbacks queued with each monitor
 * request read that shared state later. Each request carries getViewMonitorItemListData, which
 * refetches the list and marks which entries still exist, and updateBrowserWindow, which applies
 * the resulting adds, updates and removals to the selected node on the UI thread. When a folder
 * cannot be listed, pushParentFolder replaces the queue with a request whose callback,
 * moveParentFolder, uses moveParent to climb the tree and disconnects the cabinet if even the root
 * fails.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorFilesManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
	/// <summary>
	/// UpdateItemList操作を行うクラスである。
	/// </summary>
	public class CDtCabinetUpdateItemListBusinessWorker : CDtCabinetBusinessWorkerBase, IDtUpdateItemBusinessWorker
	{
        /// <summary>
        /// アイテムリスト更新のログID
        /// </summary>
        private const uint LogIdUpdateItemList = 15;

        /// <summary>
        /// Thumbnailは初回のみ取得する必要があるので、比較対象から除いておく
        /// </summary>
        private static readonly IList<string> s_nonCheckAllPropertyItemList = new List<string>
        {
            "Selnevel.elroVo.Summary",
            "Selnevel.elroVo.ThumbnailL",
            "Selnevel.elroVo.ThumbnailM",
            "Selnevel.elroVo.ThumbnailS",
            "Selnevel.elroVo.FileLeafName"
        };

        /// <summary>
        /// Thumbnail request passed into every monitor request this worker queues; getItemList
        /// resets it to the "no thumbnail" request before each listing, so queued work does not ask
        /// for thumbnails.
        /// </summary>
        [CLSCompliant(false)]
		public CDtThumbnailsRequest ThumbnailsRequest { get; set; }

        /// <summary>
        /// 新しいインスタンスを初期化します。
        /// </summary>
		public CDtCabinetUpdateItemListBusinessWorker()
		{
			// The command parameter marks this worker as the main browser's item-list update; its
			// BrowserType is later passed to the document monitor window notifications, and
			// getAddressExpandCommand passes the whole parameter on.
			this.CommandParameter = new CDtCommandParameter(DtCommandId.CabinetUpdateItemList, DtBrowserType.MainBrowser, false);
		    // DoWork is wired here, so starting the worker asynchronously runs UpdateItemList on
		    // the BackgroundWorker thread with e.Argument as its input.
		    this.DoWork += this.DoUpdateItemListWorkEventHandler;
		}

        /// <summary>
        /// 同期処理を実行します。
        /// </summary>
        /// <param name="i_argument">引数</param>
        /// <returns>処理の戻り値</returns>
        public object RunWorkerSync(object i_argument)
        {
            // Same work as the DoWork path, but on the caller's thread; the return value is the
            // CDtResultData whose DetailData holds the update dictionary on success.
            return this.UpdateItemList(i_argument);
        }

        /// <summary>
        /// クリアを実行します。
        /// </summary>
        /// <param name="i_directoryItemViewModel">クリア対象のビューモデル</param>
        public void Clear(object i_directoryItemViewModel)
        {
        }

        /// <summary>
        /// ナビゲーションペインのデータを更新します。 
        /// </summary>
        /// <param name="i_window">更新対象のウィンドウ</param>
        /// <param name="i_directoryItemViewModel">更新対象のノードのビューモデル</param>
        public void UpdateNavigationPane(Window i_window, object i_directoryItemViewModel)
        {
        }

        /// <summary>
        /// アイテムリストを更新します。
        /// </summary>
        /// <param name="i_argument">引数</param>
        /// <returns>Resultにアイテムリストの更新有無が格納されたCDtResultData</returns>
        protected virtual CDtResultData UpdateItemList(object i_argument)
        {
            // Result starts as a fresh CDtResultData; every catch block below fills in Result and
            // message data on this same object, so callers always get a non-null result back.
            var result = new CDtResultData();
            CDtTreeItemViewModel directoryItemViewModel = null;

            try
            {
                // The argument must be an object array laid out as [0] logic view model and [1]
                // tree item view model of the folder to refresh; any other shape is reported as
                // Error without touching the DMS.
                var args = i_argument as object[];
                if (args == null)
                {
                    result.Result = DtResultType.Error;
                    CDtDefines.Logger.LogError("UpdateItemList args == null");

                    return result;
                }

                // These assignments set instance state that later callbacks such as
                // updateBrowserWindow and moveParentFolder read, so they must happen before any
                // monitor request is queued.
                this.LogicViewModel = args[0] as CDtLogicViewModel;
                directoryItemViewModel = args[1] as CDtTreeItemViewModel;

                if (this.LogicViewModel == null)
                {
                    result.Result = DtResultType.Error;
                    CDtDefines.Logger.LogError("UpdateItemList BrowserWindow == null");

                    return result;
                }

                // The plug-in data manager is cached on the instance because
                // UpdateTreeViewItemItemsSourceProperty and UpdatePropertyPane return early while
                // it is null.
                this.CabinetPlugInDataManager = this.LogicViewModel.CabinetPlugInDataManager;
                
                // アクセス先からアイテムリストを取得してCDtArrayListに格納
                result = this.getItemList(directoryItemViewModel);
                // Error and FileNotFound from getItemList end the refresh here; in the Error cases
                // getItemList has usually already queued a parent-folder move, so no diff or batch
                // must be pushed on top of it.
                if (DtResultType.Error.Equals(result.Result) || DtResultType.FileNotFound.Equals(result.Result))
                {
                    return result;
                }

                // アクセス先のアイテムリストと保持しているアイテムリストで更新項目を判定
                var updateList = getUpdateItemList(result.DetailData as IList<CDtItem>, directoryItemViewModel);
                // Cancellation is checked only once, after the comparison, so a cancelled worker
                // still pays for the fetch and diff but queues nothing to the monitor.
                if (this.CancellationPending)
                {
                    result.Result = DtResultType.Error;
                    return result;
                }

                // 最大数を超える場合クリア
                int dispMax = 5000;
                // The monitor's acquire manager receives the change batches; each batch is a
                // CDtViewMonitorAcquireData whose DataList holds one simple entry per changed
                // item.
                var monitor = this.LogicViewModel.ViewMonitorManager.ViewMonitorAcquireManager;

                // Changed items are grouped into batches of at most dispMax entries. For example,
                // 12000 changes produce two batches of 5000 pushed inside the loop and a final
                // batch of 2000 pushed after it.
                var dataList = new List<CDtViewMonitorAcquireSimpleData>();
                int cnt = 0;
                // The loop only needs the key for each entry; the looked-up update type is
                // attached only to a full batch, where the item that fills the batch becomes its
                // anchor item and type.
                foreach (var item in updateList.Keys)
                {
                    var type = DtUpdateType.None;
                    updateList.TryGetValue(item, out type);

                    var data = new CDtViewMonitorAcquireSimpleData(item);
                    dataList.Add(data);
                    cnt++;
                    // Once a batch reaches the limit, it is copied into a new request and the
                    // working list is cleared, so no entry is queued twice.
                    if (dataList.Count >= dispMax)
                    {
                        var monitorAcquireData =
                                new CDtViewMonitorAcquireData(directoryItemViewModel,
                                                              getViewMonitorItemListData,
                                                              this.updateBrowserWindow,
                                                              item,
                                                              ThumbnailsRequest,
                                                              type);
                        foreach (var dat in dataList)
                        {
                            monitorAcquireData.DataList.Add(dat);
                        }

                        monitor.PushRequestQueue(monitorAcquireData);
                        dataList.Clear();
                    }
                }

                if (dataList != null && dataList.Count > 0)
                {
                    // The remaining partial batch is anchored on its first entry and tagged Change
                    // whatever the entries' own update types were; getViewMonitorItemListData
                    // later decides per entry whether the item still exists.
                    var monitorAcquireData =
                        new CDtViewMonitorAcquireData(directoryItemViewModel,
                                                      getViewMonitorItemListData,
                                                      this.updateBrowserWindow,
                                                      dataList[0].Item,
                                                      ThumbnailsRequest,
                                                      DtUpdateType.Change);
                    foreach (var dat in dataList)
                    {
                        monitorAcquireData.DataList.Add(dat);
                    }

                    monitor.PushRequestQueue(monitorAcquireData);
                }
                // On success DetailData is replaced with the Dictionary<CDtItem, DtUpdateType>
                // from the comparison, so callers see update types rather than the raw item list
                // fetched by getItemList.
                result.DetailData = updateList;
            }
			catch (InvalidCastException e)
			{
				CDtDefines.Logger.LogErrorException(e);
                result.Result = DtResultType.Error;
				result.ErrorType = DtResultErrorType.Error;
			}
            catch (OutOfMemoryException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // Out-of-memory is turned into the shared out-of-memory message for this folder
                // and view model; Result is left to SetOutOfMemoryMessage to fill in.
                CDtMessageDataCommon.SetOutOfMemoryMessage(result, directoryItemViewModel, LogicViewModel, 3);
            }
            catch (CDtInvalidItemNameException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtResultType.Error;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = e.DisplayMessageData;
            }
            catch (CDtDMSNotFoundException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtResultType.Error;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, "MG_ADR_0004", CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
            }
            catch (CDtUnauthorizedAccessException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtResultType.Error;
                // Unauthorized access, credential, item-not-found and license failures all choose
                // their message id through the same helper, which picks among several address and
                // thread message ids based on the node and exception.
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(directoryItemViewModel, e), CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
            }
            catch (CDtCredentialException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtResultType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(directoryItemViewModel, e), CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
            }
            catch (CDtItemNotFoundException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtResultType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(directoryItemViewModel, e), CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
            }
            catch (CDtArgumentException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtResultType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
            }
            catch (CDtInvalidLicenseException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtResultType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(directoryItemViewModel, e), new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode) });
            }
            catch (CDtResourceThresholdException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtResultType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, "MG_FLV_0230", CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Error;
                // Any exception not matched above falls back to the generic item-list message with
                // a fixed error code looked up from the error code manager.
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
            }

            // This point is reached both on success and after any handled exception; nothing is
            // rethrown from this method.
            return result;
        }
        
        /// <summary>
        /// ナビゲーションペインを更新します。
        /// </summary>
        /// <param name="i_treeItemViewModel">指定したアイテム</param>
        protected void UpdateTreeViewItemItemsSourceProperty(CDtTreeItemViewModel i_treeItemViewModel)
        {
            // Without a tree node or plug-in data manager there is nothing to convert, so the
            // navigation refresh is skipped silently.
            if (i_treeItemViewModel == null || this.CabinetPlugInDataManager == null)
            {
                return;
            }

            // Custom sorting is turned off on the node's child view item list before the
            // navigation node is rebuilt, so the rebuilt children follow the converter's comparer
            // instead of a user-applied order.
            CDtItemSortCommon.DisableCustomSort(this.LogicViewModel.Agent, i_treeItemViewModel, i_treeItemViewModel.ChildNodes.ViewItemInfoList);

            IDtFileListComparer userFileListComparer = null;
            // The update is applied to the currently selected navigation node, not to the
            // argument; the tree converter is given the list view's current sort comparer, and a
            // null user comparer is passed.
            this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode.Update(this.LogicViewModel.Agent.NavigationHelper,
                                        new CDtViewItemInfoToNavigationPaneTreeViewItemConverter(
                                            this.CabinetPlugInDataManager,
                                            this.LogicViewModel.Agent.Browser.Status.FileListData.Sort.ListViewComparer),
                                        new CDtViewItemInfoToFileListViewPaneListViewItemConverter(),
                                        userFileListComparer);
        }

        /// <summary>
        /// プロパティペインを更新します
        /// </summary>
        protected void UpdatePropertyPane()
        {
            // The property pane is only refreshed when something is selected in the file list and
            // the plug-in data manager has been set by UpdateItemList.
            var selectedItems = this.LogicViewModel.Agent.Browser.Status.SelectedFileListItems;

            if (selectedItems == null || selectedItems.Count == 0 || this.CabinetPlugInDataManager == null)
            {
                return;
            }

            // The refresh runs unless the browser status object compares equal to the cabinet tab
            // id.
            if (!this.LogicViewModel.Agent.Browser.Status.Equals(DtTabId.CabinetTab))
            {
                this.CabinetPlugInDataManager.PropertyItemsSelector.UpdatePropertyPaneData();
            }
        }

        /// <summary>
        /// 指定ディレクトリのアイテムリストを取得して結果を返します。
        /// </summary>
        /// <param name="i_directoryItemViewModel">取得するディレクトリ</param>
        /// <returns>結果</returns>
		private CDtResultData getItemList(CDtTreeItemViewModel i_directoryItemViewModel)
		{
			// Returns the fetched items in DetailData; FileNotFound means there is nothing to
			// list, and Error means listing failed and, except when the view model is missing, a
			// parent-folder move may have been queued.
			var resultData = new CDtResultData();

			try
			{
				if (this.LogicViewModel == null)
				{
					resultData.Result = DtResultType.FileNotFound;
					return resultData;
				}

				// The logical root's view item must be a cabinet, since its connection state,
				// extension properties and page size drive the listing below.
				var cabinet = i_directoryItemViewModel.LogicalRootNode.ViewItem as CDtCabinet;
				// キャビネットが無い場合処理なし
				if (cabinet == null)
				{
					resultData.Result = DtResultType.FileNotFound;
					return resultData;
				}

				// A disconnected cabinet is not queried; the view is sent toward the parent folder
				// and the connection state is logged under this worker's log id.
				if (!cabinet.IsConnected)
				{
					this.pushParentFolder(i_directoryItemViewModel);
					resultData.Result = DtResultType.Error;
					CDtDefines.Logger.LogComment(LogIdUpdateItemList,
												 "IsConnected:{0}", cabinet.IsConnected);
					return resultData;
				}

				// RootNode and ThumbnailsRequest are set on the instance here, and moveParent
				// later calls RootNode.GetItem, so a parent move only works after a listing has
				// reached this point.
				var rootNodeItemViewModel = i_directoryItemViewModel.RootNode;
				this.RootNode = rootNodeItemViewModel.ViewItem as IDtRootItemInfo;
				this.ThumbnailsRequest = CDtProtocolHandlerHelper.NoneThumbnailRequest;

				if (this.RootNode == null)
				{
					resultData.Result = DtResultType.FileNotFound;
				    return resultData;
                }

				// maxCount caps the total number of items kept across all pages, independent of
				// the per-page size the cabinet requests.
				bool isMax = false;
				int maxCount = CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount;

				string page = null;
				IList<CDtItem> allItemList = new List<CDtItem>();

				// 管理対象の一つ上に展開されたら管理対象フォルダ取得処理
				if (this.RootNode.IsThereforeLibrary)
				{
                    // Library roots flagged IsThereforeLibrary are listed through category folders
                    // and search shortcuts; any result other than Success is copied into the
                    // returned data and ends the listing.
                    var categoryResultData = getCategoryItemList(i_directoryItemViewModel, this.RootNode, this.LogicViewModel, this.ThumbnailsRequest, allItemList);
                    if (!DtResultType.Success.Equals(categoryResultData.Result))
                    {
                        resultData.SetResultData(categoryResultData);
                        return resultData;
                    }
                }
				else
				{
					// 取得パス
					var folderItemInfo = i_directoryItemViewModel.ViewItem;

					// The location item defaults to an untyped item for the address; folders are
					// typed FOLDER and cabinets LIBRARY so the DMS knows what kind of location it
					// is listing.
					CDtItem location = CDtCommonDataUtility.CreateItem(folderItemInfo.Address);
					if (folderItemInfo is CDtFolderItemWrapper)
					{
						location = CDtCommonDataUtility.CreateItem(folderItemInfo.Address, DtItemType.FOLDER);
					}
					else if (folderItemInfo is CDtCabinet)
					{
						location = CDtCommonDataUtility.CreateItem(folderItemInfo.Address, DtItemType.LIBRARY);
					}

					// 繰り返し処理の中で上限数に達したら処理を抜ける。
					do
					{
						// Only extension properties with a text type are requested; the list is
						// rebuilt for every page from the same cabinet settings.
						IList<CDtItemProperty> propaties = new List<CDtItemProperty>();
						if (cabinet.ExtensionProperties != null)
						{
							foreach (var property in cabinet.ExtensionProperties)
							{
								if (!DtTextType.None.Equals(property.TextType))
								{
									propaties.Add(property);
								}
							}
						}

						IList<CDtItem> allList = new Collection<CDtItem>();
						// GetItemList fills one page of at most ItemListMaxCount items and updates
						// page through ref; a null page after the call means the last page has
						// been read and ends the do-while loop.
						var result = this.RootNode.GetItemList(location,
						                                       propaties,
						                                       CDtProtocolHandlerHelper.NoneThumbnailRequest,
						                                       cabinet.ItemListMaxCount,
						                                       ref page,
						                                       ref allList);

						if (result != null)
						{
							foreach (var item in result)
							{
								// The cap is checked before each add. For example, with a cap of 3
								// and pages of 2, page one adds 2 items, and page two adds 1 and
								// then sets isMax on its second item.
								if (maxCount <= allItemList.Count)
								{
									isMax = true;
									break;
								}

								// Trash entries and the fax configuration file are dropped and do
								// not count toward the cap.
								if (CDtBrowserCheckUtility.IsTrushName(item.FileLeafName) ||
									CDtBrowserCheckUtility.IsSeitonFaxConfigFileName(item.FileLeafName, item.FileType))
								{
									continue;
								}

								allItemList.Add(item);
							}

							// isMax breaks out of the paging loop as well, so no further page is
							// requested once the cap is reached.
							if (isMax)
							{
								break;
							}
						}
					}
					while (page != null);
				}

                // Items are stored in the order the pages returned them; getUpdateItemList sorts
                // its own copy before comparing.
                resultData.DetailData = allItemList;
			}
            catch (CDtLoadSearchCondtionException e)
            {
                // サーチショートカットで条件読み込みに失敗した場合
                this.pushParentFolder(i_directoryItemViewModel);
                // Each of these failures means the current folder cannot be shown, so the view is
                // moved toward its parent and the caller receives Error; other exception types
                // propagate to UpdateItemList's handlers.
                CDtDefines.Logger.LogErrorException(e);
                resultData.Result = DtResultType.Error;
            }
            catch (CDtItemNotFoundException e)
            {
                // DMS側からアイテムが見つからず、エラーが発生した。
                this.pushParentFolder(i_directoryItemViewModel);
                CDtDefines.Logger.LogErrorException(e);
                resultData.Result = DtResultType.Error;
            }
            catch (CDtDMSNotFoundException e)
            {
                // プロトコル時DMSフォルダ無し。
                this.pushParentFolder(i_directoryItemViewModel);
                CDtDefines.Logger.LogErrorException(e);
                resultData.Result = DtResultType.Error;
            }
            catch (WebException e)
            {
                // プロトコルエラー
                CDtDefines.Logger.LogErrorException(e);
                // A protocol-level failure is handled like a missing folder: logged, then a parent
                // move is queued.
                this.pushParentFolder(i_directoryItemViewModel);
                resultData.Result = DtResultType.Error;
            }

			return resultData;
		}

        /// <summary>
        /// ビューモニタに自身の親フォルダをプッシュします。
        /// </summary>
        /// <param name="i_treeItemViewModel">通知元</param>
        private void pushParentFolder(CDtTreeItemViewModel i_treeItemViewModel)
        {
            // No parent move is queued while the main browser is in edit preview, so the displayed
            // folder stays put during editing.
            if (this.LogicViewModel.Agent.Browser.Type == DtBrowserType.MainBrowser && this.LogicViewModel.Agent.Browser.Status.IsEditPreview)
            {
                return;
            }

            var monitor = this.LogicViewModel.ViewMonitorManager.ViewMonitorAcquireManager;

            // Pending batches are discarded first, because list updates for a folder that is being
            // left would be applied to the wrong view.
            monitor.ClearQueue();
            CDtItem item = null;
            // The request carries no item; its fetch step is the shared item-data getter, and its
            // apply step is moveParentFolder, tagged GetItemList.
            var monitorAcquireData = new CDtViewMonitorAcquireData
                (i_treeItemViewModel,
                 CDtCabinetUtility.GetViewMonitorItemData,
                 this.moveParentFolder,
                 item,
                 ThumbnailsRequest,
                 DtUpdateType.GetItemList);
            monitor.PushRequestQueue(monitorAcquireData);
        }

        /// <summary>
        /// 更新項目のリストを返します。
        /// </summary>
        /// <param name="i_directoryItemViewModel">取得したアイテムの格納先ディレクトリ</param>
        /// <param name="i_actualItemList">実体側の格納アイテムリスト</param>
        /// <returns>更新項目のリスト</returns>
        private static Dictionary<CDtItem, DtUpdateType> getUpdateItemList(IList<CDtItem> i_actualItemList, CDtTreeItemViewModel i_directoryItemViewModel)
        {
            // Returns a map from item to Delete, Change or Create. For example, with displayed {A,
            // B} and actual {B', C}, where B' has a newer Modified, A maps to Delete, B' to Change
            // and C to Create.
            var updateItemList = new Dictionary<CDtItem, DtUpdateType>();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(nameof(CDtCabinetUpdateItemListBusinessWorker) + "." + CIwLogger.GetMethodName(nameof(getUpdateItemList)));
                // The displayed side comes from the node's file list items; it is compared against
                // the freshly fetched list in i_actualItemList.
                var viewItemInfoList = i_directoryItemViewModel.FileListItems.ViewItemInfoList;
                IList<CDtItem> viewItemList = new List<CDtItem>();
                var cabinet = i_directoryItemViewModel.LogicalRootNode.ViewItem as CDtCabinet;

                IList<IDtViewItemInfo> viewItemInfoListTemp = null;
                // For library roots the displayed list is built as subfolders followed by files;
                // otherwise the combined subfolder-and-file list is used as is.
                if (cabinet != null && cabinet.IsThereforeLibrary)
                {
                    viewItemInfoListTemp = new List<IDtViewItemInfo>(viewItemInfoList.SubFolderInfos);
                    viewItemInfoListTemp = viewItemInfoListTemp.Concat(viewItemInfoList.FileInfos).ToList();
                }
                else
                {
                    viewItemInfoListTemp = viewItemInfoList.SubFolderFileInfos;
                }

                // タグ表示アイテム情報一覧からDmsItem情報を取得してITEMにAdd
                foreach (IDtViewItemInfo viewItemInfo in viewItemInfoListTemp)
                {
                    // Only file, folder and category-search wrappers contribute their underlying
                    // items; any other view item type is left out of the comparison entirely.
                    var fileWrapper = viewItemInfo as CDtFileItemWrapper;
                    var folderWrapper = viewItemInfo as CDtFolderItemWrapper;
                    var categorySearchWrapper = viewItemInfo as CDtCategorySearchItemWrapper;

                    if (fileWrapper != null)
                    {
                        viewItemList.Add(fileWrapper.FileItem);
                    }
                    else if (folderWrapper != null)
                    {
                        viewItemList.Add(folderWrapper.FolderItem);
                    }
                    else if (categorySearchWrapper != null)
                    {
                        viewItemList.Add(categorySearchWrapper.Item);
                    }
                }

                // 取得したアイテムにソート処理をかける
                var viewItems = new CDtItem[viewItemList.Count];
                // Both sides are copied into arrays and sorted with the same CDtItemComparer,
                // because Array.BinarySearch below needs sorted input under that comparer.
                var actualItems = new CDtItem[i_actualItemList.Count];
                viewItemList.CopyTo(viewItems, 0);
                Array.Sort(viewItems, new CDtItemComparer());
                i_actualItemList.CopyTo(actualItems, 0);
                Array.Sort(actualItems, new CDtItemComparer());

                foreach (var viewItem in viewItems)
                {
                    // A negative index means no fetched item compares equal to the displayed one
                    // under CDtItemComparer.
                    int index = Array.BinarySearch(actualItems, viewItem, new CDtItemComparer());
                    // 現在表示しているアイテムにファイル情報がなかったとき
                    if (index < 0)
                    {
                        // Deleted entries are keyed by the displayed item, since no fetched item
                        // exists for them; Change and Create entries are keyed by the fetched
                        // item.
                        updateItemList.Add(viewItem, DtUpdateType.Delete);
                    }
                    // 現在表示しているアイテムにファイル情報があったとき
                    else
                    {
                        var actualItem = actualItems[index];
                        var actualFileItem = actualItems[index] as CDtFileItem;
                        var viewFileItem = viewItem as CDtFileItem;

                        // For library roots, each match is decided inside this block and ends with
                        // continue, so the modified-time and checkout checks below apply only to
                        // other cabinets.
                        if (cabinet.IsThereforeLibrary)
                        {
                            // Category search entries count as changed only when their names
                            // differ, compared case-insensitively.
                            if (viewItem.FileType.Equals(DtItemType.CATEGORYSEARCH))
                            {
                                if (!viewItem.Name.Equals(actualItem.Name, StringComparison.OrdinalIgnoreCase))
                                {
                                    updateItemList.Add(actualItem, DtUpdateType.Change);
                                }
                            }
                            else
                            {
                                // Other library items are compared by all properties except those
                                // in the exclusion list; only an item whose properties match goes
                                // on to the file cache check.
                                if (!checkAllPropertyValue(viewItem, actualItem))
                                {
                                    updateItemList.Add(actualItem, DtUpdateType.Change);
                                }
                                else
                                {
                                    // The file cache is consulted only when the cabinet does not
                                    // reference files directly or accepts location sharing; a
                                    // cached copy whose modified time or size differs from the
                                    // displayed item marks it changed.
                                    if (cabinet != null && (!cabinet.FileDirectReference || cabinet.AcceptLocationSharing))
                                    {
                                        var filecache = CDtFileCacheManager.GetFileCacheData(viewItem.Location, cabinet.IsThereforeLibrary, cabinet.Address);
                                        if (filecache.IsFileCached && !filecache.EqualModifiedAndSize(viewFileItem))
                                        {
                                            updateItemList.Add(actualItem, DtUpdateType.Change);
                                        }
                                    }
                                }
                            }
                            continue;
                        }

                        // Outside library roots, a difference in either Modified or LastModified
                        // is enough to mark a change, and the remaining checks are skipped.
                        if (!viewItem.Modified.Equals(actualItem.Modified) || !viewItem.LastModified.Equals(actualItem.LastModified))
                        {
                            updateItemList.Add(actualItem, DtUpdateType.Change);
                            continue;
                        }

                        // The checkout state is compared only when both sides are file items;
                        // folders skip this check.
                        if (actualFileItem != null && viewFileItem != null)
                        {
                            // キャビネットの場合はチェックアウト状態もチェックする
                            if (!viewFileItem.IsCheckout.Equals(actualFileItem.IsCheckout))
                            {
                                updateItemList.Add(actualItem, DtUpdateType.Change);
                                continue;
                            }
                        }

                        // The same file cache comparison as in the library branch is applied last,
                        // after the timestamps and checkout state have matched.
                        if (cabinet != null)
                        {
                            if (!cabinet.FileDirectReference || cabinet.AcceptLocationSharing)
                            {
                                var filecache = CDtFileCacheManager.GetFileCacheData(viewItem.Location, cabinet.IsThereforeLibrary, cabinet.Address);
                                if (filecache.IsFileCached && !filecache.EqualModifiedAndSize(viewFileItem))
                                {
                                    updateItemList.Add(actualItem, DtUpdateType.Change);
                                }
                            }
                        }
                    }
                }

                // A second pass searches the displayed array for each fetched item; fetched items
                // not on display are new.
                foreach (var actualItem in actualItems)
                {
                    int index = Array.BinarySearch(viewItems, actualItem, new CDtItemComparer());
                    // 現在表示しているアイテムリストにアイテムがなかったとき
                    if (index < 0)
                    {
                        // Create entries are added after all Delete and Change entries; they use
                        // the same dictionary.
                        updateItemList.Add(actualItem, DtUpdateType.Create);
                    }
                }
            }
            finally
            {
                // Start and end are logged in try/finally, so the end entry is written even when
                // the comparison throws.
                CDtDefines.Logger.LogLocalFunctionEnd(nameof(CDtCabinetUpdateItemListBusinessWorker) + "." + CIwLogger.GetMethodName(nameof(getUpdateItemList)));
            }

            return updateItemList;
        }
        /// <summary>
        /// Hands an address-expand request to the UI dispatcher at Normal priority; nothing happens
        /// without a node or a logic view model.
        /// </summary>
        private void startAddressExpand(CDtTreeItemViewModel i_directoryItemViewModel)
        {
            if (i_directoryItemViewModel == null)
            {
                return;
            }

            // The delegate wraps addressExpand so that Agent.Invoke can run it on the UI side with
            // the node as its argument.
            AddressExpandCommandDelegate delg = this.addressExpand;
            if (this.LogicViewModel != null)
            {
                this.LogicViewModel.Agent.Invoke(DispatcherPriority.Normal, delg, i_directoryItemViewModel);
            }
        }

        private void addressExpand(CDtTreeItemViewModel i_directoryItemViewModel)
        {
            var addressExpandCommand = this.getAddressExpandCommand(i_directoryItemViewModel);
            // Any running list-fetch action commands are cancelled before the expand command is
            // pushed, so an older listing cannot overwrite the folder being expanded.
            this.LogicViewModel.ActionCommandInvoker.CancelExecutingActionCommand(CDtActionCommandInvokerUtility.ListGetActionCommandTypes, null);
            this.LogicViewModel.ActionCommandInvoker.PushActionCommand(addressExpandCommand);
        }

        /// <summary>
        /// Delegate type used to pass addressExpand to Agent.Invoke with a tree item argument.
        /// </summary>
        private delegate void AddressExpandCommandDelegate(CDtTreeItemViewModel i_directoryItemViewModel);

        /// <summary>
        /// Builds an address-expand command for the node's own address, reusing this worker's
        /// command parameter and passing null for the fourth argument.
        /// </summary>
        private CDtAddressExpandCommand getAddressExpandCommand(CDtTreeItemViewModel i_directoryItemViewModel)
        {
            return new CDtAddressExpandCommand(this.LogicViewModel, this.CommandParameter, i_directoryItemViewModel, null, i_directoryItemViewModel.ViewItem.Address);
        }

        /// <summary>
        /// ナビゲーションペインを更新し、ナビゲーションペインとファイルリストペインにアイテムを追加または削除します。
        /// </summary>
        /// <param name="i_data">監視データ</param>
        private void updateBrowserWindow(CDtViewMonitorAcquireData i_data)
        {
            // Applies one monitor batch to the selected folder: classifies each entry, collects
            // add, update and remove lists, applies them on the UI thread in one action, then
            // notifies the document monitor window and clears caches.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(updateBrowserWindow)));

                // isSelectLost, isAddRemove and isUpdate summarise the batch and decide which
                // follow-up UI refreshes the action runs.
                bool isSelectLost = false;
                bool isAddRemove = false;
                bool isUpdate = false;
                // fileAddList, refreshList and packgeAddList collect addresses for the document
                // monitor window as added, updated and deleted entries respectively.
                var fileAddList = new List<string>();
                var packgeAddList = new List<string>();
                var refreshList = new List<string>();
                IList<IDtViewItemInfo> addItemWrapperList = new List<IDtViewItemInfo>();
                IList<IDtViewItemInfo> removeItemWrapperList = new List<IDtViewItemInfo>();
                IList<IDtViewItemInfo> updateItemWrapperList = new List<IDtViewItemInfo>();
                IList<IDtViewItemInfo> updateTargetItemWrapperList = new List<IDtViewItemInfo>();
                IList<IDtViewItemInfo> addFolderItemWrapperList = new List<IDtViewItemInfo>();
                IList<IDtViewItemInfo> removeFolderItemWrapperList = new List<IDtViewItemInfo>();
                IList<IDtViewItemInfo> updateFolderItemWrapperList = new List<IDtViewItemInfo>();

                CDtTreeItemViewModel selectNode = null;
                CDtCabinet cabinet = null;
                bool isFileListViewPaneFocused = false;
                CDtFileItemWrapper previewFileItemWrapper = null;
                IDtViewItemInfo selectItem = null;
                IList<IDtViewItemInfo> subFolderFileInfos = null;
                // The logic view model is set by UpdateItemList; without it there is no browser to
                // update.
                if (this.LogicViewModel == null)
                {
                    CDtDefines.Logger.LogWarning("NoUpdate LogicViewModel == null");
                    return;
                }

                // The selected node, its cabinet, pane focus, displayed items and any single
                // selection are read once before the loop, so every entry is compared against the
                // same view.
                if (this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode != null)
                {
                    selectNode = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                    cabinet = selectNode.LogicalRootNode.ViewItem as CDtCabinet;
                    isFileListViewPaneFocused = DtPaneType.FileList.Equals(this.LogicViewModel.Agent.Browser.Status.CurrentPane);
                    subFolderFileInfos = selectNode.FileListItems.ViewItemInfoList.SubFolderFileInfos;
                    // selectItem is set only when exactly one file list item is selected; it is
                    // used for preview refresh and to detect that the selected item was removed.
                    if (this.LogicViewModel.Agent.Browser.Status.SelectedFileListItems.Count == 1)
                    {
                        selectItem = this.LogicViewModel.Agent.Browser.Status.SelectedFileListItems[0];
                    }
                }

                // Without a selected navigation node the whole UI phase is skipped, but the
                // monitor notifications and cache removal below still run for whatever the lists
                // hold.
                if (selectNode != null)
                {
                    foreach (var datas in i_data.DataList)
                    {
                        try
                        {
                            var item = datas.Item as CDtItem;
                            // A null item ends the whole method from inside the loop, so later
                            // entries and the UI action are not processed.
                            if (item == null)
                            {
                                CDtDefines.Logger.LogComment(LogIdUpdateItemList, "NoUpdate item == null");
                                return;
                            }

                            CDtFileItemWrapper viewFileItemWrapper = null;
                            CDtFolderItemWrapper viewFolderItemWrapper = null;
                            CDtCategorySearchItemWrapper viewSearchShortcutItemWrapper = null;
                            // A new wrapper is built according to the fetched item's type; for
                            // types other than file, folder and category search all three wrappers
                            // stay null.
                            if (DtItemType.FILE.Equals(item.FileType))
                            {
                                viewFileItemWrapper = createFileItemWrapper(selectNode, item, i_data.ThumbnailsRequest);
                            }
                            else if (DtItemType.FOLDER.Equals(item.FileType))
                            {
                                viewFolderItemWrapper = CDtFolderItemWrapper.CreateInstance(item as CDtFolderItem, i_data.ThumbnailsRequest, cabinet);
                                // New folder wrappers receive monitoring, auto-execution and
                                // suspension status looked up by cabinet address and the folder's
                                // monitor location.
                                viewFolderItemWrapper.MonitorTargetType = CDtMoniTargetHandlerManager.Instance.GetMonitorTargetType(cabinet.Address, viewFolderItemWrapper.MonitorTargetLocation);
                                viewFolderItemWrapper.AutoExecutionType = CDtAutoExecutionFolderManager.Instance.GetAutoExecutionType(cabinet.Address, viewFolderItemWrapper.MonitorTargetLocation);
                                viewFolderItemWrapper.IsSuspended = CDtAutoExecutionFolderManager.Instance.GetIsSuspendedStatus(cabinet.Address, viewFolderItemWrapper.MonitorTargetLocation);
                            }
                            else if (DtItemType.CATEGORYSEARCH.Equals(item.FileType))
                            {
                                viewSearchShortcutItemWrapper = CDtCabinetUtility.CreateCategorySearchItemWrapper(cabinet, cabinet.Address, i_data.ThumbnailsRequest, cabinet.LogOnUserName, DtViewItemInfoType.CategoryGlobalSearchItem, item as CDtCategorySearchItem);
                            }

                            // Fetched items that are not direct children of the selected folder
                            // are ignored, so a batch produced for a folder the user has since
                            // left does not alter the current view.
                            if (!isCurrentItem(item, selectNode.ViewItem.Address) && datas.IsGotItem)
                            {
                                CDtDefines.Logger.LogComment(LogIdUpdateItemList, "NoUpdate !isCurrentItem");
                                continue;
                            }

                            bool exist = false;
                            IDtViewItemInfo findItemWrapper = null;
                            // The displayed entry is found by exact, ordinal location match; the
                            // first match wins.
                            foreach (var viewItemInfo in subFolderFileInfos)
                            {
                                if (viewItemInfo.EqualsLocation(item.Location, System.StringComparison.Ordinal))
                                {
                                    exist = true;
                                    findItemWrapper = viewItemInfo;
                                    break;
                                }
                            }

                            // The four combinations of exist and IsGotItem mean update, remove,
                            // add, or nothing; IsGotItem is set by getViewMonitorItemListData when
                            // the item was found in the refetched list.
                            if (exist && datas.IsGotItem)
                            {
                                var targetFileItemWrapper = findItemWrapper as CDtFileItemWrapper;
                                var targetFolderItemWrapper = findItemWrapper as CDtFolderItemWrapper;
                                // Existing entry, file fetched: library items are compared by
                                // properties, other files by timestamps and checkout state, before
                                // deciding whether to refresh it.
                                if (viewFileItemWrapper != null)
                                {
                                    // Property comparison skips summary, thumbnails and leaf name,
                                    // so a change in only those fields leaves the displayed file
                                    // as it is.
                                    if (targetFileItemWrapper.IsThereforeItem)
                                    {
                                        if (checkAllPropertyValue(targetFileItemWrapper.FileItem, viewFileItemWrapper.FileItem))
                                        {
                                            CDtDefines.Logger.LogComment(LogIdUpdateItemList, "NoUpdate targetFileItemWrapper same Property Value: {0}", viewFileItemWrapper.FileItem.ID);
                                        }
                                        else
                                        {
                                            updateItemWrapperList.Add(viewFileItemWrapper);
                                            refreshList.Add(viewFileItemWrapper.Address);
                                            if (viewFileItemWrapper.EqualsItem(findItemWrapper))
                                            {
                                                updateTargetItemWrapperList.Add(findItemWrapper);
                                            }

                                            isUpdate = true;
                                        }
                                    }
                                    else
                                    {
                                        // isSameModified stays false when the displayed entry is
                                        // not a file wrapper, which forces the replace or update
                                        // path below.
                                        bool isSameModified = false;
                                        if (targetFileItemWrapper != null)
                                        {
                                            if (targetFileItemWrapper.FileItem.LastModified.Equals(viewFileItemWrapper.FileItem.LastModified) &&
                                                targetFileItemWrapper.FileItem.Modified.Equals(viewFileItemWrapper.FileItem.Modified))
                                            {
                                                // 両方としての更新日時が同じ場合、CheckoutされているかをCheckする。
                                                if (targetFileItemWrapper.FileItem.IsCheckout.Equals(viewFileItemWrapper.FileItem.IsCheckout))
                                                {
                                                    // 両方共、もしも更新日時が同じ場合、更新しない。
                                                    CDtDefines.Logger.LogComment(LogIdUpdateItemList, "NoUpdate targetFileItemWrapper same Modified: {0}", viewFileItemWrapper.FileItem.FileLeafName);
                                                    isSameModified = true;
                                                }
                                            }
                                        }
                                        
                                        if (!isSameModified)
                                        {
                                            // A folder on display that is now a file is replaced:
                                            // the folder is removed and the file added, which
                                            // counts as a structural change.
                                            if (targetFolderItemWrapper != null)
                                            {
                                                removeFolderItemWrapperList.Add(findItemWrapper);

                                                addItemWrapperList.Add(viewFileItemWrapper);
                                                fileAddList.Add(viewFileItemWrapper.Address);
                                                isAddRemove = true;
                                            }
                                            else
                                            {
                                                updateItemWrapperList.Add(viewFileItemWrapper);
                                                refreshList.Add(viewFileItemWrapper.Address);
                                                if (viewFileItemWrapper.EqualsItem(findItemWrapper))
                                                {
                                                    updateTargetItemWrapperList.Add(findItemWrapper);
                                                }

                                                isUpdate = true;
                                            }
                                        }
                                    }

                                    // When the single selected file is the one just updated and
                                    // the cabinet allows preview download with automatic upload,
                                    // it is remembered so the action can restart its preview.
                                    if (selectItem != null)
                                    {
                                        if (!cabinet.FileDirectReference || cabinet.AcceptLocationSharing)
                                        {
                                            var selectFileItemWrapper = selectItem as CDtFileItemWrapper;
                                            if (selectFileItemWrapper != null && selectFileItemWrapper.FileItem.Location.Equals(viewFileItemWrapper.FileItem.Location, StringComparison.OrdinalIgnoreCase))
                                            {
                                                if (CDtPreviewCommon.CanPreviewDownload(cabinet) && CDtUpdateItemBusinessWorkerCommon.IsPreviewAutoUpload(cabinet, viewFileItemWrapper))
                                                {
                                                    previewFileItemWrapper = viewFileItemWrapper;
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (viewFolderItemWrapper != null)
                                {
                                    // Folders are refreshed only when LastModified or Modified
                                    // differ from the displayed folder.
                                    bool isSameModified = false;
                                    if (targetFolderItemWrapper != null)
                                    {
                                        if (targetFolderItemWrapper.FolderItem.LastModified.Equals(viewFolderItemWrapper.FolderItem.LastModified) &&
                                            targetFolderItemWrapper.FolderItem.Modified.Equals(viewFolderItemWrapper.FolderItem.Modified))
                                        {
                                            CDtDefines.Logger.LogComment(LogIdUpdateItemList, "NoUpdate targetFolderItemWrapper same Modified: {0}", viewFolderItemWrapper.FolderItem.FileLeafName);
                                            isSameModified = true;
                                        }
                                    }
                                    
                                    if (!isSameModified)
                                    {
                                        // A file on display that is now a folder is replaced, and
                                        // the file's address is reported to the document monitor
                                        // window as deleted.
                                        if (targetFileItemWrapper != null)
                                        {
                                            removeItemWrapperList.Add(findItemWrapper);
                                            packgeAddList.Add(findItemWrapper.Address);
                                            addFolderItemWrapperList.Add(viewFolderItemWrapper);
                                            isAddRemove = true;
                                        }
                                        else
                                        {
                                            updateFolderItemWrapperList.Add(viewFolderItemWrapper);
                                            if (viewFolderItemWrapper.EqualsItem(findItemWrapper))
                                            {
                                                updateTargetItemWrapperList.Add(findItemWrapper);
                                            }

                                            isUpdate = true;
                                        }
                                    }
                                }
                                else if (viewSearchShortcutItemWrapper != null)
                                {
                                    updateFolderItemWrapperList.Add(viewSearchShortcutItemWrapper);
                                    if (viewSearchShortcutItemWrapper.EqualsItem(findItemWrapper))
                                    {
                                        updateTargetItemWrapperList.Add(findItemWrapper);
                                    }

                                    isUpdate = true;
                                }
                            }
                            else if (exist && !datas.IsGotItem)
                            {
                                // Removing the selected item sets isSelectLost so that focus can
                                // be returned to the file list after the UI update.
                                if ((selectItem != null) && findItemWrapper.EqualsItem(selectItem))
                                {
                                    isSelectLost = true;
                                }

                                // Removals are routed by the displayed entry's type: files go to
                                // the file list, while folders and categories go to the subfolder
                                // list; only files are reported as deleted to the document monitor
                                // window.
                                if (DtFileType.File.Equals(findItemWrapper.ViewItemType))
                                {
                                    removeItemWrapperList.Add(findItemWrapper);
                                    packgeAddList.Add(findItemWrapper.Address);

                                    isAddRemove = true;
                                }
                                else if (DtFileType.Folder.Equals(findItemWrapper.ViewItemType))
                                {
                                    removeFolderItemWrapperList.Add(findItemWrapper);
                                    isAddRemove = true;
                                }
                                else if (DtFileType.Category.Equals(findItemWrapper.ViewItemType))
                                {
                                    removeFolderItemWrapperList.Add(findItemWrapper);
                                    isAddRemove = true;
                                }
                            }
                            else if (!exist && datas.IsGotItem)
                            {
                                // Items that are new to the view are added only when a wrapper
                                // could be built for their type.
                                if ((viewFileItemWrapper != null) || (viewFolderItemWrapper != null) || (viewSearchShortcutItemWrapper != null))
                                {
                                    if (viewFileItemWrapper != null)
                                    {
                                        addItemWrapperList.Add(viewFileItemWrapper);
                                        fileAddList.Add(viewFileItemWrapper.Address);
                                        isAddRemove = true;
                                    }
                                    else if (viewFolderItemWrapper != null)
                                    {
                                        addFolderItemWrapperList.Add(viewFolderItemWrapper);
                                        isAddRemove = true;
                                    }
                                    else if (viewSearchShortcutItemWrapper != null)
                                    {
                                        addFolderItemWrapperList.Add(viewSearchShortcutItemWrapper);
                                        isAddRemove = true;
                                    }
                                }
                            }
                            else if (!exist && !datas.IsGotItem)
                            {
                                // 更新する必要なない場合は更新しない.
                                CDtDefines.Logger.LogComment(LogIdUpdateItemList, $"NoUpdate no find & no item");
                            }
                        }
                        catch (Exception e)
                        {
                            // A failure on one entry is logged and the loop continues with the
                            // next entry.
                            CDtDefines.Logger.LogErrorException(e);
                        }
                    }

                    // All view changes run inside one action on the UI thread, in the order
                    // removals, updates, folder updates, then additions, followed by tree,
                    // thumbnail, property pane and focus refreshes.
                    Action action = () =>
                                    {
                                        if (removeItemWrapperList.Count > 0)
                                        {
                                            selectNode.CacheItems.RemoveFileInfos(removeItemWrapperList);
                                        }

                                        if (removeFolderItemWrapperList.Count > 0)
                                        {
                                            selectNode.CacheItems.RemoveSubFolderInfos(removeFolderItemWrapperList);
                                        }

                                        // The update block also runs when the request asks to
                                        // force a preview, even if there are no file updates to
                                        // apply.
                                        if (updateItemWrapperList.Count > 0 || i_data.ForcePreview)
                                        {
                                            if (selectNode != null && updateItemWrapperList.Count > 0)
                                            {
                                                selectNode.CacheItems.UpdateFileInfos(updateItemWrapperList);
                                            }

                                            if (previewFileItemWrapper != null)
                                            {
                                                // The preview is cancelled and a download queued
                                                // only in the main browser, and only when the main
                                                // preview window currently shows that same file.
                                                if (DtBrowserType.MainBrowser.Equals(this.LogicViewModel.Agent.Browser.Type))
                                                {
                                                    IDtViewItemInfo previewItem = this.LogicViewModel.Agent.PreviewHelper.GetPreviewItem(DtPreviewWindow.MainWindow, false);

                                                    if (previewFileItemWrapper.EqualsItem(previewItem))
                                                    {
                                                        CDtPreviewCommon.CancelPreview(this.LogicViewModel, this.LogicViewModel.Agent, DtPreviewCancelType.NoOperation, DtPreviewWindow.MainWindow);
                                                        CDtCabinetCommandUtility.PushPreviewDownloadCommand(this.LogicViewModel, this.CommandParameter, DtPreviewWindow.MainWindow);
                                                    }
                                                }
                                            }
                                        }

                                        // Folder and search-shortcut updates go to the subfolder
                                        // list; additions follow afterwards, so an item replaced
                                        // by one of another type is removed before its new form
                                        // appears.
                                        if (updateFolderItemWrapperList.Count > 0)
                                        {
                                            selectNode.CacheItems.UpdateSubFolderInfos(updateFolderItemWrapperList);
                                        }

                                        if (addItemWrapperList.Count > 0)
                                        {
                                            selectNode.CacheItems.AddFileInfos(addItemWrapperList);
                                        }

                                        if (addFolderItemWrapperList.Count > 0)
                                        {
                                            CDtResultData resultData = null;
                                            selectNode.CacheItems.AddSubFolderInfos(addFolderItemWrapperList, resultData);
                                        }

                                        // The navigation tree is rebuilt only when items were
                                        // added or removed, since updates in place do not change
                                        // its structure.
                                        if (isAddRemove)
                                        {
                                            this.UpdateTreeViewItemItemsSourceProperty(selectNode);
                                        }

                                        // Thumbnails are requeued for updated items except in
                                        // search result lists, and the property pane is refreshed
                                        // so that it shows the new values.
                                        if (isUpdate)
                                        {
                                            if (!DtFileListType.SearchResultList.Equals(this.LogicViewModel.Agent.Browser.Status.FileListData.FileListType))
                                            {
                                                foreach (var updateTargetItemWrapper in updateTargetItemWrapperList)
                                                {
                                                    this.LogicViewModel.ThumbnailManager.AddCreateThumbnailQueue(updateTargetItemWrapper, this.LogicViewModel.Agent.Browser.Status.FileListData.ParentNode, this.LogicViewModel.Agent.Browser.Status.FileListData.FileListType);
                                                }
                                            }

                                            this.UpdatePropertyPane();
                                        }

                                        // For the main browser, the search browser agent is looked
                                        // up; focus is restored only when that browser is absent
                                        // or minimized.
                                        CDtUIAgent targetAgent = null;
                                        if (DtBrowserType.MainBrowser.Equals(this.LogicViewModel.Agent.Browser.Type))
                                        {
                                            targetAgent = this.LogicViewModel.GetTargetAgent(DtBrowserType.Search);
                                        }

                                        bool IsNewDocuemntArrivalMinimized = false;
                                        if (targetAgent != null && targetAgent.Browser.WindowState != WindowState.Minimized)
                                        {
                                            IsNewDocuemntArrivalMinimized = true;
                                        }

                                        // Focus returns to the file list only if the selected item
                                        // was removed while the file list pane had focus.
                                        if (isSelectLost && isFileListViewPaneFocused && (!IsNewDocuemntArrivalMinimized))
                                        {
                                            CDtLogicViewModelUtility.SetCurrentPane(this.LogicViewModel.Agent, DtPaneType.FileList);
                                        }
                                    };

                    // Agent.Invoke runs the collected changes on the UI side; the notifications
                    // below are sent after it returns.
                    this.LogicViewModel.Agent.Invoke(action);
                }

                // Deleted, updated and added addresses are sent in that order to the document
                // monitor window, each as a separate call, and only when the list is non-empty.
                if (packgeAddList.Count > 0)
                {
                    CDtMonitorTargetUpdate.UpdateDocumentMonitorWindow(this.LogicViewModel, this.CommandParameter.BrowserType, packgeAddList, DtNewArrivalUpdateDataTypes.Deleted);
                }

                if (refreshList.Count > 0)
                {
                    CDtMonitorTargetUpdate.UpdateDocumentMonitorWindow(this.LogicViewModel, this.CommandParameter.BrowserType, refreshList, DtNewArrivalUpdateDataTypes.Updated);
                }

                if (fileAddList.Count > 0)
                {
                    CDtMonitorTargetUpdate.UpdateDocumentMonitorWindow(this.LogicViewModel, this.CommandParameter.BrowserType, fileAddList, DtNewArrivalUpdateDataTypes.Add);
                }

                // Cached files for removed entries are deleted through the cabinet when one is
                // known, or through the shared cache utility when not.
                if (removeItemWrapperList.Count > 0)
                {
                    if (cabinet == null)
                    {
                        CDtCabinetFileCacheUtility.RemoveCacheFileFolder(removeItemWrapperList);
                    }
                    else
                    {
                        cabinet.RemoveCacheFileFolder(removeItemWrapperList);
                    }
                }

                if (removeFolderItemWrapperList.Count > 0)
                {
                    if (cabinet == null)
                    {
                        CDtCabinetFileCacheUtility.RemoveCacheFileFolder(removeFolderItemWrapperList);
                    }
                    else
                    {
                        cabinet.RemoveCacheFileFolder(removeFolderItemWrapperList);
                    }
                }
            }
            finally
            {
                // The end log records how many entries the batch carried, whether or not they were
                // applied.
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(updateBrowserWindow)), "UpdateNum = {0}", i_data.DataList.Count);
            }
        }

        /// <summary>
        /// 親フォルダに移動します。
        /// </summary>
        /// <param name="i_data">データ</param>
        private void moveParentFolder(CDtViewMonitorAcquireData i_data)
        {
            // Apply step of the parent-folder request queued by pushParentFolder; it acts only if
            // the user is still on the folder that failed.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(moveParentFolder)));

                if (this.LogicViewModel == null || this.CabinetPlugInDataManager == null || this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode == null)
                {
                    CDtDefines.Logger.LogWarning("NoUpdate Address Change LogicViewModel or SelectedNavigationNode is null");
                    return;
                }

                // If the selected node's location no longer matches the request's folder, the user
                // has navigated away and no move is made.
                if (!this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode.ViewItem.EqualsLocation(i_data.SelectedDirectoryItem.ViewItem.Address, StringComparison.OrdinalIgnoreCase))
                {
                    CDtDefines.Logger.LogComment(LogIdUpdateItemList, $"NoUpdate Address Change");
                    return;
                }

                // The first call starts the climb from the failed folder itself; only a
                // FileNotFound result leads to a user message.
                var resultData = moveParent(i_data.SelectedDirectoryItem, true);
                if (DtResultType.FileNotFound.Equals(resultData.Result))
                {
                    // The message box is shown through BeginInvoke, so this callback returns
                    // without waiting for the user to close it.
                    ShowMessageBoxDelegate showMessageBox = CDtBrowserMessageBoxHelper.ShowMessageBox;
                    this.LogicViewModel.Agent.BeginInvoke(showMessageBox, this.LogicViewModel.Agent.OwnerWindow, resultData.ErrorMessageData);
                    return;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(moveParentFolder)), "Result = {0}", i_data.UpdateType);
            }
        }

        /// <summary>
        /// 親フォルダに移動します。
        /// </summary>
        /// <param name="i_directoryItemViewModel">自分自身のCDtTreeItemViewModel</param>
        /// <param name="i_isFirst">最初</param>
        /// <returns>結果</returns>
        private CDtResultData moveParent(CDtTreeItemViewModel i_directoryItemViewModel, bool i_isFirst)
        {
            // Result starts as Error and stays Error when the parent is found and the expand is
            // queued; only the root-level failure cases set FileNotFound.
            var result = new CDtResultData();
            result.Result = DtResultType.Error;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(moveParent)));
                if (i_directoryItemViewModel == null)
                {
                    return result;
                }

                CDtItem selectItem = null;
                // The item to look up depends on the node: a folder's item, a search shortcut's
                // item, or the cabinet's library item; for other view items it stays null.
                var itemWrapper = i_directoryItemViewModel.ViewItem as CDtFolderItemWrapper;
                var categorySearchWrapper = i_directoryItemViewModel.ViewItem as CDtCategorySearchItemWrapper;
                var rootNode = i_directoryItemViewModel.ViewItem as CDtCabinet;
                if (itemWrapper != null)
                {
                    selectItem = itemWrapper.FolderItem;
                }
                else if (categorySearchWrapper != null)
                {
                    selectItem = categorySearchWrapper.Item;
                }
                else if (rootNode != null)
                {
                    selectItem = CDtCabinetGetListCommon.GetLibraryItem(rootNode);
                }

                // GetItem on the root node checks that the item is still reachable; a missing item
                // or server throws, and that selects one of the handlers below.
                var parentItem = this.RootNode.GetItem((IList<CDtItemProperty>)null, null, selectItem);
                if (parentItem != null)
                {
                    // ルートフォルダの場合
                    if (i_directoryItemViewModel.ViewItem.EqualsLocation(i_directoryItemViewModel.RootNode.ViewItem.Address, StringComparison.OrdinalIgnoreCase) &&
                        !this.RootNode.IsThereforeLibrary)
                    {
                        // For the root folder of a non-library cabinet, a one-item listing of the
                        // found item is requested before the expand; its result is not used.
                        string page =null;
                        IList<CDtItem> allItemList = new Collection<CDtItem>();
                        this.RootNode.GetItemList(parentItem, null, null, 1, ref page, ref allItemList);
                    }

                    // The node is re-expanded through the UI dispatcher, which cancels list
                    // fetches and pushes an address-expand command.
                    this.startAddressExpand(i_directoryItemViewModel);
                }
            }
            catch (CDtLoadSearchCondtionException)
            {
                // サーチショートカットで条件読み込みに失敗した場合
                result = this.moveParent(i_directoryItemViewModel.ParentNode, false);
            }
            catch (CDtItemNotFoundException)
            {
                // A missing item at the root means the cabinet cannot be used: its cache is
                // cleared and it is disconnected, and only the first call in the chain reports
                // FileNotFound with a message.
                if (i_directoryItemViewModel.Equals(i_directoryItemViewModel.RootNode))
                {
                    this.clearFileListViewAndDisconnect(i_directoryItemViewModel);
                    if (i_isFirst)
                    {
                        result.Result = DtResultType.FileNotFound;
                        result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, CDtCabinetHelper.GetMessageId_MG_ADR_0003_OR_MG_ADR_0008(i_directoryItemViewModel), new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("011") });
                    }
                    else
                    {
                        result.Result = DtResultType.Error;
                    }

                    return result;
                }

                // Below the root, a missing item moves one level up, with i_isFirst false so that
                // deeper failures do not produce a second message.
                result = this.moveParent(i_directoryItemViewModel.ParentNode, false);                
            }
            catch (CDtDMSNotFoundException)
            {
                // A missing DMS ends the climb at any level, clearing and disconnecting the
                // cabinet; only a root node reports FileNotFound.
                bool isRootNode = i_directoryItemViewModel.Equals(i_directoryItemViewModel.RootNode);
                this.clearFileListViewAndDisconnect(i_directoryItemViewModel);
                if (isRootNode)
                {
                    result.Result = DtResultType.FileNotFound;
                    result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, CDtCabinetHelper.GetMessageId_MG_ADR_0003_OR_MG_ADR_0008(i_directoryItemViewModel), new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("021") });
                }
                else
                {
                    result.Result = DtResultType.Error;
                }

                return result;
            }
            catch (WebException)
            {
                // Protocol errors are handled like a missing DMS, but with a different error code
                // in the message.
                bool isRootNode = i_directoryItemViewModel.Equals(i_directoryItemViewModel.RootNode);
                this.clearFileListViewAndDisconnect(i_directoryItemViewModel);
                if (isRootNode)
                {
                    result.Result = DtResultType.FileNotFound;
                    result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, CDtCabinetHelper.GetMessageId_MG_ADR_0003_OR_MG_ADR_0008(i_directoryItemViewModel), new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("031") });
                }
                else
                {
                    result.Result = DtResultType.Error;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(moveParent)), "Result=[{0}]", result.Result);
            }

            return result;
        }

        /// <summary>
        /// クリアの実行と切断を実行します。
        /// </summary>
        /// <param name="i_directoryItemViewModel">自分自身のCDtTreeItemViewModel</param>
        private void clearFileListViewAndDisconnect(CDtTreeItemViewModel i_directoryItemViewModel)
        {
            // Clears the root's cache, disconnects the cabinet and refreshes the UI; nothing
            // happens when the node or its root is missing.
            if (i_directoryItemViewModel == null || i_directoryItemViewModel.RootNode == null)
            {
                return;
            }

            i_directoryItemViewModel.RootNode.ClearCache();

            var cabinet = i_directoryItemViewModel.RootNode.ViewItem as IDtRootItemInfo;
            if (cabinet != null)
            {
                // The disconnect reason is CanNotConnect, and the search window is told that the
                // cabinet went offline.
                cabinet.Disconnect(DtDisconnectReason.CanNotConnect);
                CDtSearchManagerCommon.UpdateSearchWindowCabinetDisconnect(this.LogicViewModel, true, DtSearchManagerTypes.SearchManager);
            }
            
            // The tree, property pane and view monitor are refreshed for the root on the UI side,
            // after the cabinet has been disconnected.
            Action action = () =>
                            {
                                this.UpdateTreeViewItemItemsSourceProperty(i_directoryItemViewModel.RootNode);
                                this.UpdatePropertyPane();
                                this.LogicViewModel.ViewMonitorManager.Clear(i_directoryItemViewModel);
                            };

            this.LogicViewModel.Agent.Invoke(action);
        }

        /// <summary>
        /// Builds a file wrapper for the folder's cabinet; emphasis is decided only for folders
        /// with monitoring enabled.
        /// </summary>
        private static CDtFileItemWrapper createFileItemWrapper(CDtTreeItemViewModel i_directoryItemViewModel, CDtItem i_item, CDtThumbnailsRequest i_thumbnailsRequest)
        {
            var monitorTarget = i_directoryItemViewModel.ViewItem as IDtMonitorTargetViewItem;
            var cabinet = i_directoryItemViewModel.LogicalRootNode.ViewItem as CDtCabinet;
            bool isEmphasis = false;
            if (monitorTarget != null && monitorTarget.IsEnabledMonitoringFolder)
            {
                // Emphasis defaults to true for monitored folders and is refined by the file name
                // check; if that check throws CIwException, it stays true.
                isEmphasis = true;
                try
                {
                    isEmphasis = CDtMonitorTargetCommon.IsEmphasisFile(monitorTarget.MonitorTargetLocation, i_item.FileLeafName);
                }
                catch (CIwException)
                {
                }
            }
            
            return CDtFileItemWrapper.CreateInstance(i_item as CDtFileItem, i_thumbnailsRequest, cabinet, isEmphasis);
        }

        /// <summary>
        /// True when the item's parent path equals the given folder path, compared
        /// case-insensitively after both have been normalised with a separator.
        /// </summary>
        private static bool isCurrentItem(CDtItem i_item, string i_currentFolderPath)
        {
            bool isEnable = false;

            try
            {
                // A trailing separator is removed first, so a folder location such as "a/b/c/"
                // yields the parent "a/b" rather than "a/b/c".
                string trimFilePath = CDtBrowserPathUtility.RemoveLastSeparator(i_item.Location);
                // A location without "/" gives -1 here, Substring then throws
                // ArgumentOutOfRangeException, and the item is treated as not in the folder.
                var lastIndex = trimFilePath.LastIndexOf("/", StringComparison.OrdinalIgnoreCase);

                string baseFilePath = CDtBrowserPathUtility.ConcatSeparator(trimFilePath.Substring(0, lastIndex));
                string currentFolderPath = CDtBrowserPathUtility.ConcatSeparator(i_currentFolderPath);

                if (baseFilePath.Equals(currentFolderPath, StringComparison.OrdinalIgnoreCase))
                {
                    isEnable = true;
                }
            }
            catch (ArgumentOutOfRangeException e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }

            return isEnable;
        }

        /// <summary>
        /// 監視のアイテムリストデータ取得処理を返します。
        /// </summary>
        /// <param name="i_data">監視データ</param>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <returns>監視のデータ</returns>
        private static object getViewMonitorItemListData(CDtViewMonitorAcquireData i_data , CDtLogicViewModel i_logicViewModel)
        {
            // Fetch step for a monitor batch: waits until updates are allowed, refetches the
            // folder list, and marks each queued entry as found or not; a null return cancels the
            // batch.
            bool checkOut = false;

            // Without request data or a logic view model there is nothing to fetch, so the batch
            // is cancelled.
            if (i_data == null || i_logicViewModel == null)
            {
                return null;
            }

            // Polls CanUpdateOperation every 100 ms until it passes; in the main browser each wait
            // also checks on the UI side whether the monitor is disposing or the application is
            // closing.
            while (!checkOut)
            {
                checkOut = CDtCabinetCheckCommon.CanUpdateOperation(i_logicViewModel);

                if (!checkOut)
                {

                    if (DtBrowserType.MainBrowser.Equals(i_logicViewModel.Agent.Browser.Type))
                    {
                        var isCancel = false;
                        // The disposing and closing checks run inside a UI action, and the
                        // captured isCancel flag carries the answer back to this loop.
                        var action = new Action(() =>
                        {
                            if (i_logicViewModel.ViewMonitorManager.IsDisposing)
                            {
                                isCancel = true;
                                return;
                            }

                            if (DtApplicationStatus.Closed.Equals(i_logicViewModel.Agent.Browser.ApplicationStatus) ||
                                DtApplicationStatus.ClosingForProcessShutdown.Equals(i_logicViewModel.Agent.Browser.ApplicationStatus))
                            {
                                isCancel = true;
                            }
                        });

                        i_logicViewModel.Agent.Invoke(action);
                        if (isCancel)
                        {
                            return null;
                        }
                    }

                    Thread.Sleep(100);
                }
            }

            // ret is the same object as the request, so the entries in DataList are updated in
            // place and returned.
            var ret = i_data;

            try
            {
                var item = i_data.Item as CDtItem;
                if (item != null)
                {
                    var selectItem = i_data.SelectedDirectoryItem;
                    var cabinet = selectItem.LogicalRootNode.ViewItem as CDtCabinet;
                    // The listing uses the root node when it is a root item, and falls back to the
                    // cabinet otherwise.
                    var baseFolder = selectItem.RootNode.ViewItem as IDtRootItemInfo;
                    if(baseFolder == null)
                    {
                        baseFolder = cabinet;
                    }

                    bool isMax = false;
                    int maxCount = CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount;
                    string page = null;
                    IList<CDtItem> allItemList = new List<CDtItem>();

                    var syncFolderItemInfo = i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                    var folderItemInfo = selectItem.ViewItem;

                    if (syncFolderItemInfo != null && folderItemInfo != null)
                    {
                        // If the selected node has changed since the batch was queued, the fetch
                        // is abandoned and nothing is updated.
                        if (!folderItemInfo.EqualsLocation(syncFolderItemInfo.ViewItem.Address, System.StringComparison.OrdinalIgnoreCase))
                        {
                            CDtDefines.Logger.LogComment(LogIdUpdateItemList, $"NoUpdate Address Change");
                            return null;
                        }
                    }

                    // 管理対象の一つ上に展開されたら管理対象フォルダ取得処理
                    if (baseFolder.IsThereforeLibrary)
                    {
                        // Library roots reuse the category listing; a failure clears IsGotItem on
                        // the request itself and returns it.
                        var categoryResultData = getCategoryItemList(selectItem, baseFolder, i_logicViewModel, CDtProtocolHandlerHelper.NoneThumbnailRequest, allItemList);
                        if (!DtResultType.Success.Equals(categoryResultData.Result))
                        {
                            ret.IsGotItem = false;
                            return ret;
                        }
                    }
                    else
                    {
                        // The request item is replaced by a location item typed FOLDER or LIBRARY
                        // for the DMS call; for other view items the request's own item is used.
                        if (folderItemInfo is CDtFolderItemWrapper)
                        {
                            item = CDtCommonDataUtility.CreateItem(folderItemInfo.Address, DtItemType.FOLDER);
                        }
                        else if (folderItemInfo is CDtCabinet)
                        {
                            item = CDtCommonDataUtility.CreateItem(folderItemInfo.Address, DtItemType.LIBRARY);
                        }

                        // 繰り返し処理の中で上限数に達したら処理を抜ける。
                        do
                        {
                            IList<CDtItemProperty> propaties = new List<CDtItemProperty>();
                            if (cabinet.ExtensionProperties != null)
                            {
                                foreach (var property in cabinet.ExtensionProperties)
                                {
                                    if (!DtTextType.None.Equals(property.TextType))
                                    {
                                        propaties.Add(property);
                                    }
                                }
                            }

                            IList<CDtItem> allList = new Collection<CDtItem>();
                            // Paging, the total cap and trash or fax filtering work exactly as in
                            // getItemList, so the item sets compared by both paths match.
                            var result = baseFolder.GetItemList(item,
                                                                   propaties,
                                                                   CDtProtocolHandlerHelper.NoneThumbnailRequest,
                                                                   cabinet.ItemListMaxCount,
                                                                   ref page,
                                                                   ref allList);

                            if (result != null)
                            {
                                foreach (var addItem in result)
                                {
                                    if (maxCount <= allItemList.Count)
                                    {
                                        isMax = true;
                                        break;
                                    }

                                    if (CDtBrowserCheckUtility.IsTrushName(addItem.FileLeafName) ||
                                        CDtBrowserCheckUtility.IsSeitonFaxConfigFileName(addItem.FileLeafName, addItem.FileType))
                                    {
                                        continue;
                                    }

                                    allItemList.Add(addItem);
                                }

                                if (isMax)
                                {
                                    break;
                                }
                            }
                        }
                        while (page != null);
                    }

                    // 取得したアイテムにソート処理をかける
                    var viewItems = new CDtItem[allItemList.Count];
                    // The fetched items are sorted with CDtItemComparer, and their locations are
                    // copied into a parallel array in that same order for the binary search below.
                    allItemList.CopyTo(viewItems, 0);
                    Array.Sort(viewItems, new CDtItemComparer());

                    var locations = new string[allItemList.Count];
                    int locationIndex = 0;
                    foreach (var viewItem in viewItems)
                    {
                        locations[locationIndex] = viewItem.Location;
                        locationIndex++;
                    }

                    if (ret.DataList != null)
                    {
                        foreach (var data in ret.DataList)
                        {
                            // Each queued entry's location is searched with
                            // CDtFileNameStringComparer; the index found points to the same slot
                            // in viewItems.
                            int index = Array.BinarySearch(locations, data.Location, new CDtFileNameStringComparer());
                            // 現在表示しているアイテムにファイル情報があったとき
                            if (index >= 0)
                            {
                                // A found entry gets IsGotItem and the freshly fetched item;
                                // entries not found keep their previous values, and
                                // updateBrowserWindow treats a false IsGotItem on a displayed
                                // entry as a removal.
                                data.IsGotItem = true;
                                data.Item = viewItems[index];
                            }
                        }
                    }
                }
            }
            catch (CDtItemNotFoundException)
            {
                // A missing folder or any CIwException marks the whole request as not found,
                // rather than setting individual entries.
                ret.IsGotItem = false;
            }
            catch (CIwException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                ret.IsGotItem = false;
            }

            return ret;
        }

        /// <summary>
        /// カテゴリのアイテムリストを取得します。
        /// </summary>
        /// <param name="i_directoryItemViewModel">取得するディレクトリ</param>
        /// <param name="i_rootNode">ルートノード</param>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_thumbnailsRequest">サムネイル要求</param>
        /// <param name="allItemList">全部のファイルが格納されたリスト</param>
        /// <returns>結果</returns>
        private static CDtResultData getCategoryItemList(CDtTreeItemViewModel i_directoryItemViewModel, IDtRootItemInfo i_rootNode, CDtLogicViewModel i_logicViewModel, CDtThumbnailsRequest i_thumbnailsRequest, IList<CDtItem> allItemList)
        {
            var resultData = new CDtResultData();

            // The root node is used as a CDtCategory here, and also cast to CDtCabinet for its
            // extension properties.
            var category = i_rootNode as CDtCategory;
            CDtResultData result = new CDtResultData();
            var folderWrapperList = new Collection<IDtViewItemInfo>();
            var searchItemWrapperList = new Collection<IDtViewItemInfo>();
            var targetItem = i_directoryItemViewModel.ViewItem;
            var type = targetItem.ViewItemInfoType;
            // For a category node, the listing is its root folders and search shortcuts plus the
            // files already cached under it.
            if (type.Equals(DtViewItemInfoType.Category))
            {
                // ルートフォルダとサーチショートカットの取得処理

                // ルートフォルダとサーチショートカットの取得
                CDtGetItemListCommon.GetCategoryFolderItemListCore(i_logicViewModel, category, i_thumbnailsRequest, result, i_rootNode.Address, folderWrapperList);

                // サーチショートカットをアイテムリストに追加
                foreach (var item in folderWrapperList)
                {
                    // Only search shortcut wrappers are added to the list; the root folders
                    // fetched alongside them are not included.
                    var categorySearchWrapper = item as CDtCategorySearchItemWrapper;
                    if (categorySearchWrapper != null)
                    {
                        var getItem = categorySearchWrapper.Item;
                        type = categorySearchWrapper.ViewItemInfoType;
                        // Global search items are refreshed from the category; if that fails, the
                        // error is logged and the cached item is added instead.
                        if (type.Equals(DtViewItemInfoType.CategoryGlobalSearchItem))
                        {
                            try
                            {
                                getItem = category.GetCategorySearchItem(getItem);
                            }
                            catch (Exception ex)
                            {
                                CDtDefines.Logger.LogErrorException(ex);
                            }
                        }
                        allItemList.Add(getItem);
                    }
                }

                // 保持してるフォルダ更新
                var viewFileInfos = i_directoryItemViewModel.CacheItems.FileInfos;
                // Each cached file is fetched again with the cabinet's extension properties and
                // the requested thumbnails.
                if ((viewFileInfos != null) && (viewFileInfos.Count > 0))
                {
                    // ファイルリストのファイル情報を最新のものに更新
                    foreach (var viewFileInfo in viewFileInfos)
                    {
                        try
                        {
                            var viewFileWrapper = viewFileInfo as CDtFileItemWrapper;
                            if (viewFileWrapper == null)
                            {
                                continue;
                            }

                            // ステータス取得
                            var fileItem = category.GetItem(((CDtCabinet)category).ExtensionProperties, i_thumbnailsRequest, viewFileWrapper.Item) as CDtFileItem;
                            // Files that cannot be fetched as file items, whose fetch throws, or
                            // whose properties differ from the cached ones are left out, so
                            // getUpdateItemList will see them as deleted.
                            if (fileItem == null)
                            {
                                continue;
                            }

                            if (!checkAllPropertyValue(fileItem, viewFileWrapper.Item))
                            {
                                continue;
                            }

                            allItemList.Add(fileItem);
                        }
                        catch (Exception e)
                        {
                            CDtDefines.Logger.LogErrorException(e);
                        }
                    }
                }
            }
            else if (type.Equals(DtViewItemInfoType.CategoryNewSearchItem) || type.Equals(DtViewItemInfoType.CategoryGlobalSearchItem) || type.Equals(DtViewItemInfoType.CategoryLocalSearchItem))
            {
                var folderItemWrapper = i_directoryItemViewModel.ViewItem as CDtCategorySearchItemWrapper;
                // A search node whose dialog is still open is not refreshed, and the call returns
                // Error.
                if (folderItemWrapper.DialogViewModel != null)
                {
                    if (!folderItemWrapper.DialogViewModel.IsWindowClose)
                    {
                        resultData.Result = DtResultType.Error;
                        CDtDefines.Logger.LogComment(LogIdUpdateItemList, "IsWindowClose:{0}", folderItemWrapper.DialogViewModel.IsWindowClose);
                        return resultData;
                    }
                }

                CDtCategorySearchCondition condition = null;
                type = folderItemWrapper.ViewItemInfoType;
                // A new search takes its condition from the dialog; with no dialog the condition
                // stays null and no search is run.
                if (type.Equals(DtViewItemInfoType.CategoryNewSearchItem))
                {
                    if (folderItemWrapper.DialogViewModel == null)
                    {
                        condition = null;
                    }
                    else
                    {
                        condition = folderItemWrapper.DialogViewModel.SearchCondition;
                    }
                }
                else
                {
                    // Saved searches build their condition from the search item's properties,
                    // after refreshing global ones from the category, unless a dialog supplies its
                    // own condition.
                    var searchItem = folderItemWrapper.Item;
                    type = i_directoryItemViewModel.ViewItem.ViewItemInfoType;
                    if (type.Equals(DtViewItemInfoType.CategoryGlobalSearchItem))
                    {
                        searchItem = category.GetCategorySearchItem(searchItem);
                    }

                    if (folderItemWrapper.DialogViewModel == null)
                    {
                        condition = new CDtCategorySearchCondition();
                        foreach (var conditionProperty in searchItem.SearchItemProperties)
                        {
                            condition.Add(conditionProperty);
                        }
                    }
                    else
                    {
                        condition = folderItemWrapper.DialogViewModel.SearchCondition;
                    }
                }

                if (condition != null)
                {
                    var fullPath = folderItemWrapper.FullLocation;
                    // The search runs with a fresh cancellation token and an empty monitor file
                    // list, filling searchItemWrapperList with the results.
                    CDtGetItemListCommon.GetCategorySearchItemCore(i_logicViewModel , (CDtCabinet)category , i_directoryItemViewModel , new CDtActionCommandCancellationToken() , 
									  condition , i_thumbnailsRequest , result , new List<CDtMonitorFileItem>(),
					                  fullPath , folderWrapperList , searchItemWrapperList);

                    foreach (var item in searchItemWrapperList)
                    {
                        var fileWrapper = item as CDtFileItemWrapper;
                        if (fileWrapper != null)
                        {
                            try
                            {
                                // Each result file is fetched again without thumbnails so that its
                                // summary can be updated before it is added.
                                var previewItem = category.GetItem(((CDtCabinet)category).ExtensionProperties, null, fileWrapper.Item);
                                fileWrapper.UpdateSummary(previewItem);
                                allItemList.Add(fileWrapper.Item);
                            }
                            catch (Exception e)
                            {
                                CDtDefines.Logger.LogErrorException(e);
                            }
                        }
                    }
                }

                // 保持してるフォルダ更新
                var viewFileInfos = i_directoryItemViewModel.CacheItems.FileInfos;
                if ((viewFileInfos != null) && (viewFileInfos.Count > 0))
                {
                    // ファイルリストのファイル情報を最新のものに更新
                    foreach (var tempFileItemInfo in viewFileInfos)
                    {
                        try
                        {
                            // Cached files that are already among the search results are skipped;
                            // the others are rechecked the same way as in the category branch.
                            var searchResultItemInfo = searchItemWrapperList.SingleOrDefault(x => x.EqualsItem(tempFileItemInfo));
                            if (searchResultItemInfo != null)
                            {
                                continue;
                            }

                            var viewFileWrapper = tempFileItemInfo as CDtFileItemWrapper;
                            if (viewFileWrapper == null)
                            {
                                continue;
                            }

                            // ステータス取得
                            var fileItem = category.GetItem(((CDtCabinet)category).ExtensionProperties, i_thumbnailsRequest, viewFileWrapper.Item) as CDtFileItem;
                            if (fileItem == null)
                            {
                                continue;
                            }

                            if (!checkAllPropertyValue(fileItem, viewFileWrapper.Item))
                            {
                                continue;
                            }

                            allItemList.Add(fileItem);
                        }
                        catch (Exception e)
                        {
                            CDtDefines.Logger.LogErrorException(e);
                        }
                    }
                }
            }
            // Only the open-dialog case sets a Result here; the category and search data gathered
            // by the calls above go into the separate result object, not into resultData.
            return resultData;
        }

        /// <summary>
        /// True when both items have the same basic and extended properties with equal values,
        /// ignoring summary, thumbnails and leaf name.
        /// </summary>
        private static bool checkAllPropertyValue(CDtItem i_itemX, CDtItem i_ItemY)
        {
            // Basic and extended properties are merged into one list per item, so a property is
            // matched by its name whichever group it is in.
            var i_ItemXPropList = new List<CDtItemProperty>();
            i_ItemXPropList.AddRange(i_itemX.BasicProperties);
            i_ItemXPropList.AddRange(i_itemX.ExtendProperties);
            var i_ItemYPropList = new List<CDtItemProperty>();
            i_ItemYPropList.AddRange(i_ItemY.BasicProperties);
            i_ItemYPropList.AddRange(i_ItemY.ExtendProperties);
            // Each excluded name is removed from both lists, at most one entry per name and side.
            // For example, X {Name, Size, ThumbnailL} and Y {Name, Size} both end up with 2
            // entries.
            foreach (var nonTargetItemDefine in s_nonCheckAllPropertyItemList)
            {
                var tItemX = i_ItemXPropList.SingleOrDefault(x => x.Item.Equals(nonTargetItemDefine));

                if (tItemX != null)
                {
                    i_ItemXPropList.Remove(tItemX);
                }

                var tItemY = i_ItemYPropList.SingleOrDefault(x => x.Item.Equals(nonTargetItemDefine));

                if (tItemY != null)
                {
                    i_ItemYPropList.Remove(tItemY);
                }
            }

            // Different counts after the exclusions mean one side has a property the other lacks.
            if (i_ItemXPropList.Count != i_ItemYPropList.Count)
            {
                return false;
            }

            foreach (var itemPropertyX in i_ItemXPropList)
            {
                if (itemPropertyX.Item.Equals("Selnevel.elroVo.Summary"))
                {
                    // サマリは調査除外
                    continue;
                }

                // Properties are paired by name; an X property without a partner in Y makes the
                // items differ.
                var itemPropertyY = i_ItemYPropList.SingleOrDefault(x => x.Item.Equals(itemPropertyX.Item));

                if (itemPropertyY == null)
                {
                    return false;
                }

                // Two null values count as equal; one null against a value differs; otherwise
                // Value.Equals decides.
                if (itemPropertyY.Value != null || itemPropertyX.Value != null)
                {
                    if (itemPropertyY.Value == null && itemPropertyX.Value != null)
                    {
                        return false;
                    }

                    if (itemPropertyY.Value != null && itemPropertyX.Value == null)
                    {
                        return false;
                    }

                    if (!itemPropertyY.Value.Equals(itemPropertyX.Value))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// BackgroundWorker DoWork handler; e.Argument carries the same object array that
        /// RunWorkerSync receives.
        /// </summary>
        protected void DoUpdateItemListWorkEventHandler(object sender, DoWorkEventArgs e)
        {
            CDtResultData result = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(DoUpdateItemListWorkEventHandler)));
                if (e != null)
                {
                    // With a null event argument the worker does nothing, and the end log shows
                    // the default result.
                    result = this.UpdateItemList(e.Argument);
                }
            }
            finally
            {
                // The result is assigned in finally, so RunWorkerCompleted receives it even if
                // UpdateItemList throws past its own handlers.
                if (e != null)
                {
                    e.Result = result;
                }

                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(DoUpdateItemListWorkEventHandler)), "Result = {0}", result.Result);
            }
        }
    }
}
