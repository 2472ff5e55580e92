/*
 * Runs on a background thread and produces the local file path a preview window should show. The
 * constructor hooks the DoWork handler. That handler waits a configurable delay, polling for
 * cancellation, then calls fileDownload. fileDownload branches on the kind of root node: a cabinet
 * root yields either a direct reference path or a cache file, and a working folder root yields the
 * item's own document path. For the search window, getFilePathForSearchWindow first compares
 * cached metadata with the server item. The outcome goes back as a CDtResultData whose DetailData
 * is a two-slot array of path and fax recipient list, and every failure is reported as a Cancel
 * result rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;

using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Browser.ViewModel.Common;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// プレビュー用のファイルダウンロード処理のバックグランドワーカ
    /// </summary> 
    public class CDtPreviewDownloadFileBusinessWorker : CDtCabinetBusinessWorkerBase
    {
        #region Properties
        /// <summary>
        /// プレビュー対象のアイテム情報
        /// </summary>
        public IDtViewItemInfo ViewItemInfo
        {
            // Settable here but not read in the shown code; the DoWork handler takes its item from
            // the parameter passed as e.Argument instead.
            get;
            set;
        }

        /// <summary>
        /// プレビューウィンドウの種別
        /// </summary>
        public DtPreviewWindow PreviewWindowType
        {
            // Read by fileDownload to decide whether the cache file is built through
            // getFilePathForSearchWindow or through GetNewCacheFile.
            get;
            set;
        }
        #endregion

        #region Constructors
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtPreviewDownloadFileBusinessWorker()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));

                // The handler is attached once, here, so each instance runs the preview download
                // whenever RunWorkerAsync is called on it.
                DoWork += new DoWorkEventHandler(doWorkPreviewDownloadFileHandler);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// プレビュー用のファイルダウンロード処理
        /// </summary>
        /// <param name="sender">イベントセンダ</param>
        /// <param name="e">ダウンロードファイルイベント引数</param>
        private void doWorkPreviewDownloadFileHandler(object sender, DoWorkEventArgs e)
        {
            // Declared outside the try so the catch blocks and the finally can all reach the same
            // result object.
            CDtResultData resultData = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("doWorkPreviewDownloadFileHandler"));

                resultData = new CDtResultData();

                string filePath = null;

                // A cancel requested before the work starts ends it at once; the finally then sets
                // e.Cancel again from CancellationPending.
                if (CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                CDtPreviewDownloadFileParameter parameter
                    = e.Argument as CDtPreviewDownloadFileParameter;

                // An argument of any other type, or none, is reported as a Cancel result instead
                // of throwing.
                if (parameter == null)
                {
                    resultData.Result = DtResultType.Cancel;
                    return;
                }

                // The delay defaults to the preview pane wait time. It switches to the preview
                // handler wait time only when the system setting allows preview handlers and the
                // helper reports that the item's address would use one.
                int waitTarget = CDtUserSettings.PreviewPaneXmlDocument.PreviewPaneWaitTime;

                if (CDtUserSettings.SystemSettingXmlDocument.IsValidForPreviewHandler &&
                    LogicViewModel.Agent.PreviewHelper.
                    CheckUsePreviewHandler(parameter.ViewItemInfo.Address))
                {
                    waitTarget = CDtUserSettings.PreviewPaneXmlDocument.
                        PreviewHandlerWaitTime;
                }

                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();

                // Polls every 10 ms, so a cancel during the wait is noticed within about 10 ms.
                // For example, a 500 ms wait takes roughly 50 iterations, and cancelling after 200
                // ms returns before any download starts.
                while (stopWatch.ElapsedMilliseconds < waitTarget)
                {
                    if (CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }

                    Thread.Sleep(10);
                }

                stopWatch.Stop();

                // Checked once more because a cancel can arrive between the last poll and the end
                // of the loop.
                if (CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                if (parameter != null)
                {
                    // Only the PreviewDownload status triggers a download. Any other status leaves
                    // filePath null, which becomes a Cancel result just below.
                    if (DtPreviewItemStatus.PreviewDownload.Equals(parameter.ItemStatus))
                    {
                        filePath = fileDownload(parameter);
                    }
                }

                if (filePath == null)
                {
                    resultData.Result = DtResultType.Cancel;
                    return;
                }

                // The completion handler in CDtPreviewDownloadFileCommand reads this array only
                // when its length is 2: slot 0 holds the path and slot 1 holds the recipient list,
                // which stays null for anything but a fax preview.
                resultData.DetailData = new object[2] { filePath, null };
                // Every link from the parameter to the root view item is checked for null before
                // the recipient list is asked for; if any link is null, slot 1 stays null.
                if (parameter != null && parameter.IsFaxPreview && parameter.ViewItemInfo != null &&
                    parameter.NavigationPaneDirectoryItem != null && parameter.NavigationPaneDirectoryItem.LogicalRootNode != null &&
                    parameter.NavigationPaneDirectoryItem.LogicalRootNode.ViewItem != null)
                {
                    CDtFaxItemWrapper faxItemWrapper = parameter.ViewItemInfo as CDtFaxItemWrapper;
                    IList<CDtItem> receiverList = ((IDtRootItemInfo)parameter.NavigationPaneDirectoryItem.LogicalRootNode.ViewItem).
                        GetRecipientList(faxItemWrapper.FaxItem);

                    ((object[])resultData.DetailData)[1] = receiverList;
                }
                // When there is no item, the address is logged as an empty string.
                CDtDefines.Logger.LogComment(15U, "PreviewDownloadFile:{0} {1} at {2}", parameter.ViewItemInfo != null ? parameter.ViewItemInfo.Address : String.Empty, filePath,
                    GetType().Name + "." + CIwLogger.GetMethodName("doWorkPreviewDownloadFileHandler"));
                return;
            }
            catch (WebException exceptionWeb)
            {
                // Web errors are logged and turned into a Cancel result, so the completion side
                // sees a normal result instead of RunWorkerCompletedEventArgs.Error.
                CDtDefines.Logger.LogErrorException(exceptionWeb);

                resultData.Result = DtResultType.Cancel;
                return;
            }
            catch (Exception exception)
            {
                // Any other exception is treated the same way: logged and reported as Cancel.
                CDtDefines.Logger.LogErrorException(exception);

                resultData.Result = DtResultType.Cancel;
                return;
            }
            finally
            {
                // Every exit path runs this, including the early returns. If cancellation is
                // pending, only e.Cancel is set and no result is stored; otherwise resultData is
                // stored, whether it holds Success or Cancel.
                if (CancellationPending)
                {
                    e.Cancel = true;
                }
                else
                {
                    e.Result = resultData;
                }
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("doWorkPreviewDownloadFileHandler"), "Result = {0}", resultData.Result);
            }
        }

        /// <summary>
        /// ファイルダウンロード
        /// </summary>
        /// <param name="i_parameter">ファイルダウンロードイベント引数</param>
        /// <returns>ダウンロードして取得したファイルへのパス</returns>
        private string fileDownload(CDtPreviewDownloadFileParameter i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("fileDownload"));

                IDtViewItemInfo viewItemInfo = i_parameter.ViewItemInfo;
                CDtTreeItemViewModel curentCabinetViewModel = i_parameter.NavigationPaneDirectoryItem;

                // The root node's view item picks the branch: a cabinet takes the cabinet paths, a
                // working folder uses the item's own file, and anything else returns null.
                CDtCabinet cabinet = curentCabinetViewModel.LogicalRootNode.ViewItem as CDtCabinet;
                string path = null;
                // Cabinetタブのとき
                if (cabinet != null)
                {
                    CDtAbstractItemWrapper fileViewItem
                        = viewItemInfo as CDtAbstractItemWrapper;

                    // When the cabinet does not preview this file name through its cache, only
                    // file and fax wrappers with an underlying item get a direct reference path.
                    // Every other case returns null.
                    if (!cabinet.IsPreviewWithCache(viewItemInfo.FileLeafName))
                    {
                        if (fileViewItem != null && fileViewItem.Item != null)
                        {
                            if ((viewItemInfo is CDtFileItemWrapper || viewItemInfo is CDtFaxItemWrapper))
                            {
                                try
                                {
                                    // Access, credential and not-found errors are logged and
                                    // swallowed, so the method returns null and the caller reports
                                    // Cancel.
                                    path = cabinet.GetDirectReferencePath(fileViewItem.Item);
                                }
                                catch (CDtUnauthorizedAccessException exceptionUnauthorizedAccess)
                                {
                                    CDtDefines.Logger.LogErrorException(exceptionUnauthorizedAccess);
                                }
                                catch (CDtCredentialException exceptionCredential)
                                {
                                    CDtDefines.Logger.LogErrorException(exceptionCredential);
                                }
                                catch (CDtItemNotFoundException exceptionItemNotFound)
                                {
                                    CDtDefines.Logger.LogErrorException(exceptionItemNotFound);
                                }
                                catch (UnauthorizedAccessException exceptionUnauthorizedAccessDount)
                                {
                                    CDtDefines.Logger.LogErrorException(exceptionUnauthorizedAccessDount);
                                }
                            }
                        }

                        return path;
                    }
                    try
                    {
                        // Searchウィンドウのプレビューの場合、
                        // cabinetの更新日時をチェックした後にキャッシュを取得する必要がある為、
                        // cabinetのgetDocumentCacheの流れに合わせる
                        if (PreviewWindowType.Equals(DtPreviewWindow.SearchWindow))
                        {
                            path = getFilePathForSearchWindow(viewItemInfo, cabinet);
                        }
                        else
                        {
                            // Non-search windows take a new cache file straight from the cabinet.
                            path = cabinet.GetNewCacheFile(fileViewItem as CDtFileItemWrapper, false);
                        }

                        // For extensions listed for the web browser preview or its process, the
                        // cache file is marked read-only. The OR keeps every other attribute; for
                        // example, an Archive-only file becomes Archive plus ReadOnly.
                        if (CDtUserSettings.PreviewWebBrowserExtensionListXmlDocument.IsWebBrowser(path)
                            || CDtUserSettings.PreviewWebBrowserExtensionListXmlDocument.IsWebBrowserProcess(path))
                        {
                            FileAttributes filAttribute = File.GetAttributes(path);

                            if ((filAttribute & FileAttributes.ReadOnly) != FileAttributes.ReadOnly)
                            {
                                filAttribute |= FileAttributes.ReadOnly;
                                File.SetAttributes(path, filAttribute);
                            }
                        }
                    }
                    catch (CIwException exceptionIw)
                    {
                        // キャンセルされた場合は特に処理を行わない
                        CDtDefines.Logger.LogErrorException(exceptionIw);
                    }
                    catch (IOException exceptionIO)
                    {
                        // An IO or access error raised while reading or setting attributes leaves
                        // path already assigned, so the cache path is still returned.
                        CDtDefines.Logger.LogErrorException(exceptionIO);
                    }
                    catch (UnauthorizedAccessException exceptionUnauthorizedAccess)
                    {
                        CDtDefines.Logger.LogErrorException(exceptionUnauthorizedAccess);
                    }

                    return path;
                }
                else if (curentCabinetViewModel.LogicalRootNode.ViewItem is CDtWorkingFolder)
                {
                    CDtWorkingFolderItem item = viewItemInfo as CDtWorkingFolderItem;

                    if (item != null)
                    {
                        // Working folder items already sit on local disk, so their document path
                        // is used as is, with no download.
                        path = item.DocumentFilePath;
                    }
                }

                return path;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("fileDownload"));
            }
        }

        /// <summary>
        /// プレビュー用のドキュメントキャッシュを作成する
        /// </summary>
        /// <param name="i_fileViewItem">ファイルアイテム</param>
        /// <param name="i_cabinet">検索をするキャビネット</param>
        /// <returns>プレビュー用のドキュメントキャッシュ</returns>
        private static string getFilePathForSearchWindow(IDtViewItemInfo i_fileViewItem,
            CDtCabinet i_cabinet)
        {
            // Anything that is not a CDtFileItemWrapper returns null.
            string path = null;
            CDtFileItemWrapper fileItem = i_fileViewItem as CDtFileItemWrapper;
            if (fileItem != null)
            {
                string cacheFolder = string.Empty;
                // IsThereforeLibrary cabinets keep their cache under a category-based folder;
                // other cabinets use the cabinet file cache folder for the item.
                if (i_cabinet.IsThereforeLibrary)
                {
                    cacheFolder = CDtCategoryFileCacheUtility.
                        GetFolderPath(i_cabinet,
                        fileItem);
                }
                else
                {
                    cacheFolder = CDtCabinetFileCacheUtility.
                        GetFolderPath(fileItem);
                }

                CDtFileCacheData cacheItem = CDtFileCacheManager.
                    GetFileCacheData(cacheFolder,
                    fileItem.FileLeafName,
                    i_cabinet.IsThereforeLibrary);

                // The item is fetched again from the cabinet. If the cached metadata differs from
                // either the server copy or the search result's copy, the cache is rebuilt from a
                // wrapper around the server copy.
                CDtFileItem curItem = i_cabinet.GetItem(null, null, fileItem.Item) as CDtFileItem;
                if (!cacheItem.EqualModifiedAndSize(curItem) ||
                    !cacheItem.EqualModifiedAndSize(fileItem.FileItem))
                {
                    if (curItem != null)
                    {
                        CDtFileItemWrapper currentFileItem = CDtFileItemWrapper.CreateInstance(curItem, i_cabinet);
                        path = i_cabinet.GetFileCache(currentFileItem, false);
                    }
                }

                // Falls back to the search result's own item when no refresh happened, either
                // because both copies matched the cache or because the server lookup returned no
                // file item.
                if (path == null)
                {
                    path = i_cabinet.GetFileCache(fileItem, false);
                }
            }

            return path;
        }
        #endregion
    }
}
