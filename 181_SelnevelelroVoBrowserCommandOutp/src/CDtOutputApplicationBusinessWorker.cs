/*
 * Opens the items selected in the browser with an external application, running the work on the
 * base worker's DoWork event and reporting the outcome through RunWorkerCompleted.
 * doWorkOutputApplicationHandler first calls getArguments, which fills the fields every later step
 * reads, so it must run before anything else. It then either opens items one by one through the
 * three runApplication overloads, or starts a single process whose command line
 * checkProcessArguments builds from quoted paths. For single files, startProcessMonitor watches
 * the launched process, and processExitedHandler later refreshes checkout status, search results
 * and the property pane. The completion handler may push a preview download again when a preview
 * was cancelled only temporarily.
 */
using Selnevel.iW.Common.Exception;
using System;
using System.Net;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Threading;
using System.Windows;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Browser.Dialog;

namespace Selnevel.elroVo.Browser.Command.Output
{
    /// <summary>
    /// OutputApplicationのワーカークラスです
    /// </summary>
    public class CDtOutputApplicationBusinessWorker : CDtOuterCabinetBusinessWorkerBase
    {

        /// <summary>
        /// Wraps getPreviewFileItemWrapper so the preview lookup can be passed to
        /// LogicViewModel.Agent.Invoke instead of being called directly from the worker thread.
        /// </summary>
        private delegate CDtFileItemWrapper getSelectedFileItemWrapperDelegate(DtPreviewWindow i_previewWindow);

        /// <summary>
        /// Parameterless shape for the property pane's SetPropertyPaneItemsControl, so it can be
        /// handed to Agent.Invoke with or without a DispatcherPriority.
        /// </summary>
        private delegate void setPropertyPaneItemsControlDelegate();

        #region フィールド
        /// <summary>
        /// Comes from argument index 2 in getArguments. The DoWork loop, checkProcessArguments and
        /// processExitedHandler each iterate it. startProcessMonitor and cancelPreviewHandler look
        /// only at element 0.
        /// </summary>
        private IList<IDtViewItemInfo> m_selectedItems;
        /// <summary>
        /// Chosen in getArguments from the file list view mode (large, middle or small icons,
        /// otherwise none). It is passed to every status update and wrapper creation so refreshed
        /// items keep the same thumbnail size.
        /// </summary>
        private CDtThumbnailsRequest m_thumbnailsRequest;
        /// <summary>
        /// Holds the boolean returned by cancelPreviewHandler in DoWork. When it is true,
        /// startProcessMonitor runs CheckFileOpenable on the downloaded path before monitoring.
        /// </summary>
        private bool m_isPreviewCancel;
        /// <summary>
        /// Set only on the temporary-cancel branch, copied from the cancel result.
        /// workerCompletedOutputApplicationHandler reads it to decide whether to request the
        /// preview download again.
        /// </summary>
        private bool m_isNeedPreviewDownload;
        /// <summary>
        /// Executable path from argument index 1. Its suffix decides whether editor-specific
        /// command-line arguments are built in startProcessMonitor.
        /// </summary>
        private string m_applicationPath;
        /// <summary>
        /// Argument index 4. When it is true, getArguments reads the view mode and parent node from
        /// the main browser's agent, and single-process mode is refused with a warning.
        /// </summary>
        private bool m_isSearchWindow;
        /// <summary>
        /// Command line for single-process mode, built by checkProcessArguments as space-separated,
        /// double-quoted paths. It is reset to null whenever that check fails.
        /// </summary>
        private string m_arguments;
        /// <summary>
        /// Static prefix for folder items in caches without direct reference. It is built once by
        /// the static constructor.
        /// </summary>
        private static string s_cacheFolderPath;
        /// <summary>
        /// checkProcessArguments compares m_arguments against this limit after each item is
        /// appended. Exceeding it fails the whole run with a warning.
        /// </summary>
        private const int ARGUMENTS_MAX_LENGTH = 2080;
        /// <summary>
        /// Records which preview (main or zoom) showed the matching item. getPreviewFileItemWrapper
        /// sets it on a hit, GetPreviewFileItemFromSelectedItem resets it to None on no match, and
        /// the working-folder overload forces MainWindow. CancelPreview and the completion handler
        /// both read it.
        /// </summary>
        private DtPreviewWindow m_previewWindowType = DtPreviewWindow.None;
        /// <summary>
        /// Argument index 3. It stays true only until getArguments overwrites it. When it is false
        /// and several items are selected, all of them go to one process.
        /// </summary>
        private bool m_isMultiProcess = true;
        #endregion

        #region プロパティ
        /// <summary>
        /// ファイルリストビュー更新デリゲート
        /// </summary>
        public UpdateNavigationFileListViewDelegate UpdateNavigationFileListView
        {
            // Assigned in getArguments when the selection is non-empty. It is given to each
            // CDtProcessMonitorData and invoked from processExitedHandler when the status update
            // returns null.
            get;
            set;
        }

        /// <summary>
        /// ナビゲーションペインのディレクトリアイテム
        /// </summary>
        public CDtTreeItemViewModel NavigationPaneDirectoryItem
        {
            // Starts as the file list's parent node taken in getArguments. processExitedHandler
            // overwrites it with the directory that holds the file whose process exited, so later
            // readers see the latest one.
            get;
            set;
        }

        /// <summary>
        /// 作業フォルダ
        /// </summary>
        public CDtWorkingFolder WorkingFolder
        {
            // Set only when argument 0 is a CDtWorkingFolder. A non-null value blocks
            // single-process mode in DoWork.
            get;
            set;
        }

        /// <summary>
        /// サイト情報
        /// </summary>
        public CDtSite SiteInfo
        {
            // Set only when argument 0 is a CDtSite. DoWork then takes the direct-reference flag
            // from the first selected item, provided that item is a cabinet.
            get;
            set;
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// 静的コンストラクタ
        /// </summary>
        static CDtOutputApplicationBusinessWorker()
        {
            // The temporary-folder constant is joined directly to "cache" with no separator added
            // between them. The result ends with a separator, so checkProcessArguments can append
            // a leaf name straight away.
            s_cacheFolderPath = string.Concat(
                CDtBrowserDataFileConstants.LOCAL_TEMPORARY_FOLDER_PATH,
                "cache",
                Path.DirectorySeparatorChar.ToString(),
                "999999999",
                Path.DirectorySeparatorChar.ToString());
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtOutputApplicationBusinessWorker()
        {
            // Subscribing here means both handlers are attached before the worker can be started.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // DoWork runs the launch logic. RunWorkerCompleted receives the CDtResultData that
                // the DoWork finally block stores in i_e.Result.
                this.DoWork += new DoWorkEventHandler(doWorkOutputApplicationHandler);
                this.RunWorkerCompleted += new RunWorkerCompletedEventHandler(workerCompletedOutputApplicationHandler);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 表示プロセス開始
        /// </summary>
        /// <param name="i_sender">送信元オブジェクト</param>
        /// <param name="i_e">引数</param>
        private void doWorkOutputApplicationHandler(Object i_sender, DoWorkEventArgs i_e)
        {
            CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // Created before the try block so the finally block always has a result to store, even
            // if getArguments throws.
            CDtResultData resultData = new CDtResultData();

            try
            {
                // getArguments both validates the argument array and fills the shared fields. On
                // failure the early return still goes through finally, which publishes the failure
                // result.
                resultData = getArguments(i_e);
                if (DtResultType.Success.Equals(resultData.Result) == false)
                {
                    return;
                }

                // Stays false for working folders. With a site, it is taken from the first
                // selected item only if that item is itself a cabinet.
                bool isDirectReference = false;

                if (this.Cabinet != null)
                {
                    isDirectReference = this.Cabinet.FileDirectReference;
                }
                else if (this.SiteInfo != null)
                {
                    if (m_selectedItems.Count > 0)
                    {
                        CDtCabinet selectItemCabinet = m_selectedItems[0] as CDtCabinet;
                        if (selectItemCabinet != null)
                        {
                            isDirectReference = selectItemCabinet.FileDirectReference;
                        }
                    }
                }

                // Single-process mode is allowed only outside the search window, without a working
                // folder, and for a direct-reference source. Any other combination fails as a
                // Warning with MG_OTB_0130 and error code "005".
                if (m_isMultiProcess == false)
                {
                    if (m_isSearchWindow == true ||
                        this.WorkingFolder != null ||
                        isDirectReference == false)
                    {
                        resultData.Result = DtResultType.Failure;
                        resultData.ErrorType = DtResultErrorType.Warning;
                        resultData.ErrorMessageData =
                            CDtMessageBoxHelper.GetMessageData("MG_OTB_0130", CDtBrowserErrorCodeManager.Instance.GetProperty("005"));
                        resultData.DetailData = new CIwException(string.Empty, CDtBrowserModuleIDManager.Instance.GetProperty(MethodBase.GetCurrentMethod().Name), Convert.ToInt32(CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("005"), Thread.CurrentThread.CurrentCulture));
                        return;
                    }
                }

                // Finds the selected item shown in the main or zoom preview. As a side effect this
                // sets or clears m_previewWindowType, which the cancel calls below rely on.
                CDtFileItemWrapper previewItemWrapper =
                    GetPreviewFileItemFromSelectedItem();

                // Both checks use the navigation node's logical root cast to a cabinet. The cast
                // yields null when the node, its root, or a non-cabinet root is involved.
                bool isNeedCheckout = CDtPreviewCommon.CanPreviewDownload(NavigationPaneDirectoryItem?.LogicalRootNode?.ViewItem as CDtCabinet);

                bool isNeedTemporaryPreviewCancel = CDtFileOpenCommandBase.IsNeedTemporaryPreviewCancel(NavigationPaneDirectoryItem?.LogicalRootNode?.ViewItem as CDtCabinet, previewItemWrapper);

                // When no checkout is needed, the preview is cancelled outright. Otherwise it is
                // cancelled only when a temporary cancel is needed, and the outcome is remembered
                // so the completion handler can restore the preview. previewItemWrapper may be
                // null, in which case cancelPreviewHandler falls back to the single selected item.
                if (isNeedCheckout == false)
                {
                    CancelPreviewDelegate cancelPreviewHd = new CancelPreviewDelegate(cancelPreviewHandler);
                    // Agent.Invoke returns object, so the handler's bool is unboxed here.
                    // m_isPreviewCancel later gates CheckFileOpenable.
                    m_isPreviewCancel = (bool)LogicViewModel.Agent.Invoke(cancelPreviewHd, new object[] {
                        LogicViewModel, previewItemWrapper
                    });
                }
                else if (isNeedTemporaryPreviewCancel)
                {
                    CancelPreviewDelegate cancelPreviewHd = new CancelPreviewDelegate(cancelPreviewHandler);
                    m_isPreviewCancel = (bool)LogicViewModel.Agent.Invoke(cancelPreviewHd, new object[] {
                        LogicViewModel, previewItemWrapper
                    });
                    m_isNeedPreviewDownload = m_isPreviewCancel;
                }

                // Items are opened one at a time in multi-process mode, and also in single-process
                // mode when exactly one item is selected. Only a multi-item selection in
                // single-process mode reaches the one-process branch.
                if (m_isMultiProcess == true || m_selectedItems.Count == 1)
                {

                    foreach (IDtViewItemInfo viewItemInfo in m_selectedItems)
                    {
                        // Cancellation is checked before each item. Applications already started
                        // for earlier items keep running.
                        if (this.CancellationPending == true)
                        {
                            resultData.Result = DtResultType.Cancel;
                            break;
                        }

                        CDtFileItemWrapper itemWrapper = viewItemInfo as CDtFileItemWrapper;
                        if (itemWrapper != null)
                        {
                            // The overload replaces resultData. Only Failure ends the loop; a
                            // Cancel from the checkout dialog lets the next item proceed. For
                            // example, with three files where the second is cancelled, the first
                            // and third are still opened, and the stored result is that of the
                            // third.
                            resultData = runApplication(
                                resultData,
                                itemWrapper,
                                m_applicationPath);
                            if (DtResultType.Failure.Equals(resultData.Result))
                            {
                                break;
                            }

                            // Logged only after a non-failing run, so cancelled items are logged
                            // too.
                            CDtDefines.Logger.LogComment(15, "OutputApplication:{0} at {1}",
                                itemWrapper.Address, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                        }
                        else
                        {
                            CDtWorkingFolderItem workingItem = viewItemInfo as CDtWorkingFolderItem;
                            if (workingItem != null)
                            {
                                resultData = runApplication(
                                    resultData,
                                    workingItem,
                                    m_applicationPath);
                                if (DtResultType.Failure.Equals(resultData.Result))
                                {
                                    break;
                                }

                                CDtDefines.Logger.LogComment(15, "OutputApplication:{0} at {1}",
                                     workingItem.Address, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                            }
                            else
                            {
                                // Folders and cabinets share the list-based overload. Any other
                                // item type is skipped silently.
                                CDtFolderItemWrapper folderItemWrapper = viewItemInfo as CDtFolderItemWrapper;// フォルダ
                                CDtCabinet cabinet = viewItemInfo as CDtCabinet;   // キャビネット
                                if (folderItemWrapper != null ||
                                    cabinet != null)
                                {
                                    // Wraps the single item in a list because that overload takes
                                    // a list and asks the cache manager for paths.
                                    List<IDtViewItemInfo> selectedItems = new List<IDtViewItemInfo>();
                                    selectedItems.Add(viewItemInfo);

                                    resultData = runApplication(
                                        resultData,
                                        selectedItems,
                                        m_applicationPath);
                                    if (DtResultType.Failure.Equals(resultData.Result))
                                    {
                                        break;
                                    }

                                    if (folderItemWrapper != null)
                                    {
                                        CDtDefines.Logger.LogComment(15, "OutputApplication:{0} at {1}",
                                             folderItemWrapper.Address, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                                    }
                                    else
                                    {
                                        CDtDefines.Logger.LogComment(15, "OutputApplication:{0} at {1}",
                                            cabinet.Address, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                                    }
                                }
                            }
                        }
                    }
                    // Returning inside try still runs finally, which stores whatever result the
                    // last processed item produced.
                    return;
                }
                else
                {
                    // Builds m_arguments from every selected item. A failure, such as exceeding
                    // the length limit or a missing checkout temp folder, already carries a
                    // Warning message.
                    resultData = checkProcessArguments();
                    if (DtResultType.Success.Equals(resultData.Result) == false)
                    {
                        return;
                    }

                    // One process receives all quoted paths. No monitor is attached, so
                    // processExitedHandler never runs for this branch.
                    var si = new ProcessStartInfo
                    {
                        FileName = m_applicationPath,
                        Arguments = m_arguments,
                    };

                    Process.Start(si);
                }
                return;
            }
            catch (Win32Exception i_ex)
            {
                // Can come from Process.Start here or from launches inside runApplication and the
                // monitor.
                CDtDefines.Logger.LogError("Win32Exception:Message = {0}, ErrorCode = {1}", i_ex.Message, i_ex.ErrorCode);
                // This native code returns Cancel with no ErrorType, message or DetailData set,
                // unlike the generic Win32 failure below.
                if (i_ex.NativeErrorCode == 1223)
                {
                    resultData.Result = DtResultType.Cancel; // ExitCode=1223 キャンセルと判定
                    return;
                }
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.DetailData = i_ex;
                return;
            }
            catch (PathTooLongException i_ex)
            {
                // PathTooLongException and FileNotFoundException are caught before IOException
                // because both derive from it.
                CDtDefines.Logger.LogErrorException(i_ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                // The same code "003" drives both the message lookup and the lower number of the
                // CDtOutputBarException built for DetailData.
                string number = "003";
                resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(
                        i_ex,
                        "MG_FLV_0093",
                        CDtBrowserErrorCodeManager.Instance.GetProperty(number));
                resultData.DetailData = createOutputBarException(i_ex, number);
                return;
            }
            catch (FileNotFoundException i_ex)
            {
                CDtDefines.Logger.LogErrorException(i_ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                string number = "011";
                resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(
                        i_ex,
                        "MG_FLV_0041",
                        CDtBrowserErrorCodeManager.Instance.GetProperty(number));
                resultData.DetailData = createOutputBarException(i_ex, number);
                return;
            }
            catch (IOException i_ex)
            {
                // Reached only for IOExceptions other than the two derived types above, because
                // the first matching catch wins.
                CDtDefines.Logger.LogErrorException(i_ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                string number = "001";
                resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(
                        i_ex,
                        "MG_FLV_0099",
                        CDtBrowserErrorCodeManager.Instance.GetProperty(number));
                resultData.DetailData = createOutputBarException(i_ex, number);
                return;
            }
            catch (UnauthorizedAccessException i_ex)
            {
                CDtDefines.Logger.LogErrorException(i_ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                string number = "002";
                resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(
                        i_ex,
                        "MG_FLV_0010",
                        CDtBrowserErrorCodeManager.Instance.GetProperty(number));
                resultData.DetailData = createOutputBarException(i_ex, number);
                return;
            }
            catch (CDtAccessDeniedException i_ex)
            {
                // The DMS exceptions supply their own _ReturnCode for the message lookup instead
                // of a fixed code, and they are stored unchanged as DetailData.
                CDtDefines.Logger.LogErrorException(i_ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(
                        i_ex,
                        "MG_FLV_0019",
                        CDtBrowserErrorCodeManager.Instance.GetProperty(i_ex._ReturnCode));
                resultData.DetailData = i_ex;
                return;
            }
            catch (CDtDMSArgumentException i_ex)
            {
                CDtDefines.Logger.LogErrorException(i_ex);
                resultData.Result = DtResultType.Failure;
                // Argument errors are the only DMS exception reported as a Warning rather than an
                // Error.
                resultData.ErrorType = DtResultErrorType.Warning;
                resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(
                        i_ex,
                        "MG_FLV_0020",
                        CDtBrowserErrorCodeManager.Instance.GetProperty(i_ex._ReturnCode));
                resultData.DetailData = i_ex;
                return;
            }
            catch (CDtAddressMaxLengthOverException i_ex)
            {
                CDtDefines.Logger.LogErrorException(i_ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                // Looks up the message by the exception's hexadecimal code rather than its
                // _ReturnCode.
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                        i_ex
                        , "MG_FLV_0093"
                        , CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(i_ex.HexadecimalErrorCode));
                resultData.DetailData = i_ex;
                return;
            }
            catch (CDtDBLockedException i_ex)
            {
                // DetailData is left unset for a locked database; only the message is filled.
                CDtDefines.Logger.LogErrorException(i_ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(
                        i_ex, "MG_FLV_0185", CDtBrowserErrorCodeManager.Instance.GetProperty(i_ex._ReturnCode));
                return;
            }
            catch (CIwException i_ex)
            {
                CDtDefines.Logger.LogErrorException(i_ex);
                resultData.Result = DtResultType.Failure;
                // The common helper chooses the error message from the exception and the current
                // Cabinet, which is null for site and working-folder runs.
                CDtMessageDataCommon.SetScenarioCommonErrorMessage(i_ex, resultData, Cabinet);
                resultData.DetailData = i_ex;
                return;
            }
            catch (WebException i_ex)
            {
                CDtDefines.Logger.LogErrorException(i_ex);
                // The helper writes the result fields for web errors itself, so no Result is set
                // here.
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(i_ex, resultData);
                return;
            }
            catch (Exception i_ex)
            {
                CDtDefines.Logger.LogErrorException(i_ex);
                resultData.Result = DtResultType.Failure;
                resultData.DetailData = i_ex;
                return;
            }
            finally
            {
                // Runs on every exit path, including early returns and caught exceptions. The
                // completion event therefore always receives a CDtResultData.
                i_e.Result = resultData;
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}", resultData.Result);
            }
        }

        /// <summary>
        /// 表示プロセス終了時処理
        /// </summary>
        /// <param name="i_o">送信元オブジェクト</param>
        /// <param name="i_e">引数</param>
        private void workerCompletedOutputApplicationHandler(Object i_o, RunWorkerCompletedEventArgs i_e)
        {
            // Ignores i_e.Result, so the preview push happens whether or not the launch succeeded.
            // It requires the main browser, a cabinet that is either not direct-reference or
            // accepts location sharing, the temporary-cancel flag, and a registered push delegate.
            if (DtBrowserType.MainBrowser.Equals(LogicViewModel.Agent.Browser.Type) &&
                this.Cabinet != null)
            {
                if (this.Cabinet.FileDirectReference == false || this.Cabinet.AcceptLocationSharing == true)
                {
                    if (m_isNeedPreviewDownload == true &&
                                LogicViewModel.PushPreviewDownloadCommandDelegate != null)
                    {
                        // Requests the preview download for item index 0 in the preview window
                        // recorded during DoWork.
                        LogicViewModel.PushPreviewDownloadCommandDelegate(LogicViewModel,
                            CommandParameter, m_previewWindowType, new List<int> { 0 });
                    }
                }
            }
        }

        #region ヘルパメソッド

        /// <summary>
        /// チェックアウトフォルダの一時パスを取得する
        /// </summary>
        /// <returns>一時パス(取得できない場合はnull)</returns>
        private static string getCheckoutFolderTempPath()
        {
            // With a checkout folder "C:\co", the result is "C:\co", a separator, "999999999",
            // then a separator. It returns null when no folder is configured, and
            // checkProcessArguments turns that null into a failure.
            string checkoutFolderPath = CDtCheckoutFolderConstants.GetCheckoutFolderPath();
            if (string.IsNullOrEmpty(checkoutFolderPath) == false)
            {
                return string.Concat(
                    checkoutFolderPath,
                    Path.DirectorySeparatorChar.ToString(),
                    "999999999",
                    Path.DirectorySeparatorChar.ToString());
            }
            return null;
        }

        /// <summary>
        /// 引数を取得する
        /// </summary>
        /// <param name="i_e">引数</param>
        /// <returns>CDtResultData</returns>
        private CDtResultData getArguments(DoWorkEventArgs i_e)
        {
            CDtResultData resultData = new CDtResultData();
            // A null event argument fails without a message, so the UI reports a bare Failure.
            if (i_e == null)
            {
                resultData.Result = DtResultType.Failure;
                return resultData;
            }

            // Expected layout: [0] source item, [1] application path, [2] selected items, [3]
            // multi-process flag, [4] search-window flag. A null entry fails the type checks too,
            // because the is operator is false for null.
            object[] arguments = i_e.Argument as object[];
            if (arguments == null ||
                arguments.Length != 5 ||
                !(arguments[0] is IDtViewItemInfo) ||
                !(arguments[1] is string) ||
                !(arguments[2] is IList<IDtViewItemInfo>) ||
                !(arguments[3] is bool) ||
                !(arguments[4] is bool))
            {
                resultData.Result = DtResultType.Failure;
                return resultData;
            }

            // Only cabinets, working folders and sites are accepted as the source. Any other view
            // item fails before any field below is assigned.
            if (arguments[0] is CDtCabinet)
            {
                Cabinet = arguments[0] as CDtCabinet;
            }
            else if (arguments[0] is CDtWorkingFolder)
            {
                WorkingFolder = arguments[0] as CDtWorkingFolder;
            }
            else if (arguments[0] is CDtSite)
            {
                SiteInfo = arguments[0] as CDtSite;
            }
            else
            {
                resultData.Result = DtResultType.Failure;
                return resultData;
            }

            m_applicationPath = arguments[1] as string;
            m_selectedItems = arguments[2] as IList<IDtViewItemInfo>;
            OwnerWindowInfo = new CDtBrowserDialogOwnerWindowInfo(LogicViewModel.Agent.OwnerWindow);
            m_isMultiProcess = (bool)arguments[3];
            m_isSearchWindow = (bool)arguments[4];

            // The search window has no file list of its own that matters here, so the main
            // browser's agent supplies the view mode and parent node.
            CDtUIAgent agent = LogicViewModel.Agent;
            if (m_isSearchWindow == true)
            {
                agent = LogicViewModel.GetTargetAgent(DtBrowserType.MainBrowser);
            }

            // Defaults to no thumbnails, which covers every view mode other than the three icon
            // sizes.
            m_thumbnailsRequest = CDtProtocolHandlerHelper.NoneThumbnailRequest;
            if (agent.Browser.Status.FileListData.FileListType == DtFileListType.LargeIcon)
            {
                m_thumbnailsRequest = CDtProtocolHandlerHelper.LargeThumbnailRequest;
            }
            else if (agent.Browser.Status.FileListData.FileListType == DtFileListType.MiddleIcon)
            {
                m_thumbnailsRequest = CDtProtocolHandlerHelper.MiddleThumbnailRequest;
            }
            else if (agent.Browser.Status.FileListData.FileListType == DtFileListType.SmallIcon)
            {
                m_thumbnailsRequest = CDtProtocolHandlerHelper.SmallThumbnailRequest;
            }

            // An empty selection fails here, after the application path, flags and thumbnail
            // request have already been stored.
            if (m_selectedItems.Count != 0)
            {
                NavigationPaneDirectoryItem = agent.Browser.Status.FileListData.ParentNode;
                UpdateNavigationFileListView = new UpdateNavigationFileListViewDelegate(updateNavigationFileListView);
                if (NavigationPaneDirectoryItem != null)
                {
                    // ViewItemInfoList and RootNode keep their previous values when the list has
                    // no parent node. RootNode is what DownloadDocumentByStatus and the monitor
                    // data receive.
                    ViewItemInfoList = NavigationPaneDirectoryItem.FileListItems.ViewItemInfoList;
                    RootNode = NavigationPaneDirectoryItem.RootNode.ViewItem as IDtRootItemInfo;
                }
            }
            else
            {
                resultData.Result = DtResultType.Failure;
                return resultData;
            }
            return resultData;
        }

        /// <summary>
        /// ファイルをアプリケーションで開く
        /// </summary>
        /// <param name="resultData">結果データ</param>
        /// <param name="itemWrapper">ファイルアイテムラッパ</param>
        /// <param name="applicationPath">アプリケーションパス</param>
        /// <returns>CDtResultData</returns>
        private CDtResultData runApplication(
            CDtResultData resultData,
            CDtFileItemWrapper itemWrapper,
            string applicationPath)
        {
            CDtFileItem fileItem = itemWrapper.FileItem;
            CDtTreeItemViewModel directoryItem = NavigationPaneDirectoryItem;
            // A search-result file may not belong to the current list. Its directory is the
            // selected navigation node only if the file sits in it, otherwise null, and the item
            // is re-read from the cabinet. Ordinary items get their checkout status refreshed in
            // the current directory first, with the search flag false.
            if (itemWrapper.IsSearchResult == true)
            {
                directoryItem = getUpdateDirectoryItemViewModel(itemWrapper);
                fileItem = getItemFromCabinet(fileItem);
            }
            else
            {
                fileItem = CDtAutoCheckInUtility.UpdateCheckoutItemStatus(
                    Cabinet,
                    directoryItem,
                    fileItem,
                    m_thumbnailsRequest,
                    resultData,
                    itemWrapper.GetEmphasis(),
                    false);
            }

            CDtBrowserDialogOwnerWindowInfo ownerWindowInfo = new CDtBrowserDialogOwnerWindowInfo(LogicViewModel.Agent.OwnerWindow);
            // Only Cancel stops here. For every other result, DetailData is read as the checkout
            // mode on the next line.
            resultData = CDtAutoCheckInDMS.CheckOutCommon(ownerWindowInfo, LogicViewModel.Agent, Cabinet, fileItem, true, false, true);
            if (DtResultType.Cancel.Equals(resultData.Result))
            {
                return resultData;
            }

            DtCheckoutMode checkoutMode = (DtCheckoutMode)resultData.DetailData;
            setPropertyPaneItemsControlDelegate delg = new setPropertyPaneItemsControlDelegate(CabinetPlugInDataManager.PropertyItemsSelector.SetPropertyPaneItemsControl);
            CancelPreviewDelegate cancelPreviewHd = null;

            CDtFileItemWrapper selectedItemWrapper = null;
            // The preview check below applies only when exactly one file wrapper is selected, its
            // location differs from the item being opened, and a cabinet is set.
            if (m_selectedItems.Count == 1)
            {
                selectedItemWrapper = m_selectedItems[0] as CDtFileItemWrapper;
            }

            if (selectedItemWrapper != null &&
                selectedItemWrapper.EqualsLocation(itemWrapper.Address, StringComparison.OrdinalIgnoreCase) == false &&
                Cabinet != null)
            {
                // Equivalent to "not both direct reference and location sharing". A
                // direct-reference cabinet that accepts sharing skips the preview cancel.
                if ((Cabinet.FileDirectReference == true && Cabinet.AcceptLocationSharing == false) ||
                    Cabinet.FileDirectReference == false)
                {
                    getSelectedFileItemWrapperDelegate getPreviewHd = new getSelectedFileItemWrapperDelegate(getPreviewFileItemWrapper);
                    // The main preview is tried first and the zoom preview only if the main one
                    // does not show this file. Each successful lookup also records the window in
                    // m_previewWindowType.
                    CDtFileItemWrapper previewWrapper = (CDtFileItemWrapper)LogicViewModel.Agent.Invoke(getPreviewHd, new object[] { DtPreviewWindow.MainWindow });
                    if (previewWrapper != null &&
                        previewWrapper.EqualsLocation(itemWrapper.Address, StringComparison.OrdinalIgnoreCase))
                    {
                        cancelPreviewHd = new CancelPreviewDelegate(cancelPreviewHandler);
                    }
                    else
                    {
                        previewWrapper = (CDtFileItemWrapper)LogicViewModel.Agent.Invoke(getPreviewHd, new object[] { DtPreviewWindow.Zoom });
                        if (previewWrapper != null &&
                            previewWrapper.EqualsLocation(itemWrapper.Address, StringComparison.OrdinalIgnoreCase))
                        {
                            cancelPreviewHd = new CancelPreviewDelegate(cancelPreviewHandler);
                        }
                    }
                }
            }

            // Download behaviour follows the checkout mode. A null file path is treated as failure
            // without a message.
            DtDownloadData downloadData = CDtAutoCheckInDMS.DownloadDocumentByStatus(
                fileItem,
                RootNode,
                Cabinet,
                checkoutMode,
                LogicViewModel.Agent,
                ownerWindowInfo,
                true);
            if (downloadData.FilePath == null)
            {
                resultData.Result = DtResultType.Failure;
                return resultData;
            }

            string fullPath = Path.GetFullPath(downloadData.FilePath);
            // The preview is cancelled only after the download has produced a path and before the
            // monitor launches the application.
            if (cancelPreviewHd != null)
            {
                LogicViewModel.Agent.Invoke(cancelPreviewHd, new object[] { LogicViewModel, itemWrapper });
            }

            // A Failure returns before any status, emphasis or search-result update, leaving the
            // list as the first status update left it.
            resultData = startProcessMonitor(checkoutMode, fullPath, fileItem, applicationPath, downloadData);
            if (DtResultType.Failure.Equals(resultData.Result))
            {
                return resultData;
            }

            // For search results the emphasis state is recomputed from the cabinet address and the
            // file address, and written back only when it differs.
            if (itemWrapper.IsSearchResult == true)
            {
                // 重要
                string fileAddress = CDtMonitorTargetCommon.GetFileAddressForIsEmphasisFile(itemWrapper, LogicViewModel);

                bool isEmphasisFile = CDtMonitorTargetCommon.IsEmphasisFile(Cabinet.Address, fileAddress, itemWrapper.FileLeafName, itemWrapper.IsThereforeItem);
                if (isEmphasisFile.Equals(itemWrapper.GetEmphasis()) == false)
                {
                    itemWrapper.SetEmphasis(isEmphasisFile);
                }
            }

            if (directoryItem != null)
            {
                // Second status refresh, after launch. Unlike the first one, it passes the real
                // search flag.
                fileItem = CDtAutoCheckInUtility.UpdateCheckoutItemStatus(
                    Cabinet,
                    directoryItem,
                    fileItem,
                    m_thumbnailsRequest,
                    resultData,
                    itemWrapper.GetEmphasis(),
                    itemWrapper.IsSearchResult);
            }

            LogicViewModel.Agent.Invoke(delg);

            // With a known directory, the search result is refreshed from that directory's cached
            // file infos. Otherwise the item is fetched from the cabinet again and wrapped alone
            // in a one-item read-only collection.
            if (itemWrapper.IsSearchResult == true)
            {
                if (directoryItem != null)
                {
                    CDtCabinetUpdateCommon.UpdateSearchResult(
                        directoryItem.CacheItems.FileInfos, itemWrapper);
                }
                else
                {
                    fileItem = getItemFromCabinet(fileItem);

                    CDtFileItemWrapper wrapper =
                        CDtFileItemWrapper.CreateInstance(
                            fileItem
                            , m_thumbnailsRequest
                            , this.Cabinet
                            , itemWrapper.GetEmphasis());
                    CDtCabinetUpdateCommon.UpdateSearchResult(
                                new ReadOnlyCollection<IDtViewItemInfo>(
                                    new Collection<IDtViewItemInfo>() { wrapper }),
                                itemWrapper);
                }
            }
            return resultData;
        }

        /// <summary>
        /// 作業フォルダアイテムをアプリケーションで開く
        /// </summary>
        /// <param name="resultData">結果データ</param>
        /// <param name="workingItem">作業フォルダアイテム</param>
        /// <param name="applicationPath">アプリケーションパス</param>
        /// <returns>CDtResultData</returns>
        private CDtResultData runApplication(
            CDtResultData resultData,
            CDtWorkingFolderItem workingItem,
            string applicationPath)
        {
            // Working-folder items without a document path fail with no message.
            if (string.IsNullOrEmpty(workingItem.DocumentFilePath) == true)
            {
                resultData.Result = DtResultType.Failure;
                return resultData;
            }

            // The preview is kept for a PDF opened in the editor executable and for IWB files. For
            // every other case the main preview is cancelled and m_previewWindowType is forced to
            // MainWindow.
            bool isPdfOnEditor =
                CDtBrowserCheckUtility.IsPdf(workingItem.DocumentFilePath) &&
                applicationPath.EndsWith("elroVo.Editor.Integrate.EditorProcess.exe", StringComparison.OrdinalIgnoreCase);
            if (isPdfOnEditor == false &&
                CDtBrowserCheckUtility.IsIwb(workingItem.DocumentFilePath) == false)
            {
                m_previewWindowType = DtPreviewWindow.MainWindow;
                CancelPreviewDelegate cancelPreviewHd = new CancelPreviewDelegate(cancelPreviewHandler);
                LogicViewModel.Agent.Invoke(cancelPreviewHd, new object[] { LogicViewModel, workingItem });
            }

            // The local document path is used as-is, with no checkout or download step.
            DtDownloadData downloadData = new DtDownloadData(workingItem.DocumentFilePath, false);
            // Local items are always monitored in LOCAL_DIRECTEDIT mode, with a file item built
            // from the path.
            resultData = startProcessMonitor(
                DtCheckoutMode.LOCAL_DIRECTEDIT,
                workingItem.DocumentFilePath,
                CDtCommonDataUtility.CreateFileItem(workingItem.DocumentFilePath),
                applicationPath,
                downloadData);
            if (DtResultType.Failure.Equals(resultData.Result))
            {
                return resultData;
            }

            setPropertyPaneItemsControlDelegate delg = new setPropertyPaneItemsControlDelegate(CabinetPlugInDataManager.PropertyItemsSelector.SetPropertyPaneItemsControl);
            LogicViewModel.Agent.Invoke(delg, DispatcherPriority.Normal);
            return resultData;
        }

        /// <summary>
        /// フォルダ・キャビネットをアプリケーションで開く
        /// </summary>
        /// <param name="i_resultData">結果データ</param>
        /// <param name="i_selectedItems">選択アイテム</param>
        /// <param name="i_applicationPath">アプリケーションパス</param>
        /// <returns>CDtResultData</returns>
        private CDtResultData runApplication(
            CDtResultData i_resultData,
            IList<IDtViewItemInfo> i_selectedItems,
            string i_applicationPath)
        {
            setPropertyPaneItemsControlDelegate delg = new setPropertyPaneItemsControlDelegate(CabinetPlugInDataManager.PropertyItemsSelector.SetPropertyPaneItemsControl);
            // Paths are requested before SetTemporaryFile prepares the temporary copies. Both
            // calls receive the same list and navigation node.
            StringCollection filePaths = CDtCabinetFileCacheManager.GetFileFolderPath(i_selectedItems, NavigationPaneDirectoryItem, false);

            i_resultData = CDtCabinetFileCacheManager.SetTemporaryFile(i_selectedItems, NavigationPaneDirectoryItem, false, true, false, false, LogicViewModel);
            if (DtResultType.Success.Equals(i_resultData.Result) == false)
            {
                return i_resultData;
            }

            // Only the first path is used, which matches the one-element list passed from DoWork.
            // An empty or null collection fails without a message.
            if (filePaths != null && filePaths.Count > 0)
            {
                string filePath = filePaths[0];
                var si = new ProcessStartInfo
                {
                    FileName = i_applicationPath,
                    Arguments = @"""" + filePath + @"""",
                };
                // The process is started without a monitor, so its exit triggers no refresh. The
                // property pane is updated right after the start.
                Process.Start(si);

                LogicViewModel.Agent.Invoke(delg, DispatcherPriority.Normal);
            }
            else
            {
                i_resultData.Result = DtResultType.Failure;
                return i_resultData;
            }
            return i_resultData;
        }

        /// <summary>
        /// キャビネットに反映する
        /// </summary>
        /// <param name="i_fileItem">ファイルアイテム</param>
        /// <returns>キャビネットのファイルアイテム</returns>
        private CDtFileItem getItemFromCabinet(CDtFileItem i_fileItem)
        {
            // Falls back to the given item when there is no connected cabinet with extension
            // properties, when the cabinet reports the item missing, or when GetItem returns
            // something other than a file item. Other exceptions propagate to the caller.
            CDtFileItem returnItem = i_fileItem;

            if (Cabinet != null &&
    Cabinet.ExtensionProperties != null &&
    Cabinet.IsConnected == true)
            {
                try
                {
                    if (Cabinet.GetItem(
                        Cabinet.ExtensionProperties,
                        m_thumbnailsRequest,
                        i_fileItem) is CDtFileItem cabinetItem)
                    {
                        returnItem = cabinetItem;
                    }
                }
                catch (CDtItemNotFoundException)
                {
                    //NOP
                }
            }
            return returnItem;
        }

        /// <summary>
        /// 引数指定された情報より、OutputBarExceptionを作成する
        /// </summary>
        /// <param name="i_innerException">実例外</param>
        /// <param name="i_lowerData">引数指定された情報</param>
        /// <returns>OutputBarException</returns>
        private static CDtOutputBarException createOutputBarException(Exception i_innerException, string i_lowerData)
        {
            // The upper number is keyed by this class's namespace. The lower number is the code
            // string passed in, such as "003", converted by the error-code manager.
            string upperNumber = CDtBrowserModuleIDManager.Instance.GetProperty(MethodBase.GetCurrentMethod().DeclaringType.Namespace);
            string lowerNumber = CDtBrowserErrorCodeManager.Instance.GetPropertyNumber(i_lowerData);
            return new CDtOutputBarException(i_innerException.Message, i_innerException, upperNumber, lowerNumber);
        }

        /// <summary>
        /// プロセスのモニタの開始。
        /// </summary>
        /// <param name="checkoutMode">チェックアウトモード</param>
        /// <param name="fullPath">ファイルのフルパス</param>
        /// <param name="fileItem">ファイルアイテム</param>
        /// <param name="applicationPath">アプリケーションパス</param>
        /// <param name="resultDownload">ダウンロード結果</param>
        /// <returns>CDtResultData</returns>
        private CDtResultData startProcessMonitor(
            DtCheckoutMode checkoutMode,
            string fullPath,
            CDtFileItem fileItem,
            string applicationPath,
            DtDownloadData resultDownload)
        {
            bool isDocumentManager = applicationPath.EndsWith(
                "elroVo.Editor.Integrate.EditorProcess.exe",
                StringComparison.OrdinalIgnoreCase);
            bool isEditor = applicationPath.EndsWith(
                "elroVo.Editor.Integrate.EditorProcess.exe",
                StringComparison.OrdinalIgnoreCase);

            CDtProcessMonitorData processData = null;
            CDtProcessMonitor monitor = null;
            // Editor launches carry extra command-line arguments and the reply-number XML. Every
            // other application gets monitor data without them.
            if (isDocumentManager || isEditor)
            {
                string arguments = null;
                // CreateReplyNumberXml takes a list, so the single file is wrapped alone.
                IList<IDtViewItemInfo> itemWrapperList = new Collection<IDtViewItemInfo>();
                itemWrapperList.Add(
                    CDtFileItemWrapper.CreateInstance(
                        fileItem,
                        Cabinet));

                // 返信先情報作成
                string faxAddress = CDtReplyNumberCommon.CreateReplyNumberXml(
                    Cabinet,
                    CabinetPlugInDataManager,
                    itemWrapperList,
                    LogicViewModel,
                    string.Empty,
                    false,
                    false,
                    null);

                // Only element 0 of the selection is inspected. A working-folder item gets its own
                // address as the library path and no fax address.
                if (m_selectedItems[0] is CDtWorkingFolderItem)
                {
                    CDtWorkingFolderItem workingFolderItem = m_selectedItems[0] as CDtWorkingFolderItem;
                    arguments = @" /librarypath """ + workingFolderItem.Address + @"""";
                }
                else
                {
                    if (string.IsNullOrEmpty(faxAddress) == false)
                    {
                        // When faxAddress is empty, arguments is still null. Concatenating null
                        // yields an empty string, so the result starts with a space, for example `
                        // /librarypath "<location>"`. With a fax address it becomes `/faxaddress
                        // "<xml>" /librarypath "<location>"`.
                        arguments = @"/faxaddress """ + faxAddress + @"""";
                    }
                    arguments = arguments + @" /librarypath """ + fileItem.Location + @"""";
                }

                CDtDefines.Logger.LogWarning("StartProcessArgument:{0} at {1}",
                    arguments, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // NavigationPaneDirectoryItem fills two parameters of the monitor data.
                processData = new CDtProcessMonitorData(
                    checkoutMode,
                    fullPath,
                    RootNode,
                    Cabinet,
                    fileItem,
                    LogicViewModel,
                    UpdateNavigationFileListView,
                    NavigationPaneDirectoryItem,
                    NavigationPaneDirectoryItem,
                    m_thumbnailsRequest,
                    arguments);

                // The XML is stored separately as well as being embedded in the argument string.
                processData.FaxAddress = faxAddress;

                monitor = new CDtProcessMonitor(LogicViewModel, processData);
            }
            else
            {
                processData = new CDtProcessMonitorData(
                    checkoutMode,
                    fullPath,
                    RootNode,
                    Cabinet,
                    fileItem,
                    LogicViewModel,
                    UpdateNavigationFileListView,
                    NavigationPaneDirectoryItem,
                    NavigationPaneDirectoryItem,
                    m_thumbnailsRequest);

                monitor = new CDtProcessMonitor(LogicViewModel, processData);
            }

            // Runs only when the earlier preview cancel reported success. Any exception it throws
            // reaches the DoWork catch blocks.
            if (m_isPreviewCancel == true)
            {
                CDtCabinetCheckCommon.CheckFileOpenable(fullPath, Cabinet);
            }

            // Subscribed before StartMonitor so the handler is in place once monitoring begins.
            monitor.ProcessExited += new EventHandler(processExitedHandler);
            // The monitor's result becomes runApplication's result. Whether the download already
            // existed is taken from the download data.
            return monitor.StartMonitor(applicationPath, resultDownload.IsExist, false);
        }

        /// <summary>
        /// 表示プロセス完了
        /// </summary>
        /// <param name="i_sender">送信元オブジェクト</param>
        /// <param name="i_e">引数</param>
        private void processExitedHandler(Object i_sender, EventArgs i_e)
        {
            // Its Result is only logged here, but the status update and the overflow message below
            // share this instance.
            CDtResultData resultData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                CDtProcessMonitor monitor = i_sender as CDtProcessMonitor;

                if (monitor != null)
                {
                    // Matches the first selected file wrapper whose item location equals the
                    // monitored file's location, ignoring case. Every branch below breaks after
                    // that first match.
                    foreach (IDtViewItemInfo selectedItem in m_selectedItems)
                    {
                        CDtFileItemWrapper itemWrapper = selectedItem as CDtFileItemWrapper;
                        if (itemWrapper != null &&
                            itemWrapper.Item.Location.Equals(monitor.FileItem.Location, StringComparison.OrdinalIgnoreCase) == true)
                        {
                            // Defaults to the currently selected navigation node. Search results
                            // replace it with the node that contains the file, or with null.
                            CDtTreeItemViewModel directoryItem = LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                            if (itemWrapper.IsSearchResult == true)
                            {
                                // 重要
                                string fileAddress = CDtMonitorTargetCommon.GetFileAddressForIsEmphasisFile(itemWrapper, LogicViewModel);

                                bool isEmphasisFile = CDtMonitorTargetCommon.IsEmphasisFile(Cabinet.Address, fileAddress, itemWrapper.FileLeafName, itemWrapper.IsThereforeItem);
                                if (isEmphasisFile.Equals(itemWrapper.GetEmphasis()) == false)
                                {
                                    itemWrapper.SetEmphasis(isEmphasisFile);
                                }

                                directoryItem = getUpdateDirectoryItemViewModel(itemWrapper);
                            }

                            if (directoryItem != null)
                            {
                                // Overwrites the shared list and directory fields, so later
                                // readers, including the overflow message, see this directory.
                                ViewItemInfoList = directoryItem.CacheItems;
                                NavigationPaneDirectoryItem = directoryItem;

                                // A null return from the status update causes a full list refresh
                                // through the stored delegate, with no selection change because
                                // i_isSelect is null.
                                if (CDtAutoCheckInUtility.UpdateCheckoutItemStatus(
                                    Cabinet,
                                    NavigationPaneDirectoryItem,
                                    monitor.FileItem,
                                    m_thumbnailsRequest,
                                    resultData,
                                    itemWrapper.GetEmphasis(),
                                    itemWrapper.IsSearchResult) != null)
                                {
                                    // NOP
                                }
                                else
                                {
                                    LogicViewModel.Agent.Invoke(
                                    (UpdateNavigationFileListViewDelegate)this.UpdateNavigationFileListView,
                                    NavigationPaneDirectoryItem,
                                    null);
                                }

                                if (itemWrapper.IsSearchResult == true)
                                {
                                    CDtCabinetUpdateCommon.UpdateSearchResult(
                                        ViewItemInfoList.FileInfos, itemWrapper);
                                }

                                break;
                            }
                            else if (itemWrapper.IsSearchResult == true)
                            {
                                // No containing directory for a search result, so the item is
                                // re-read from the cabinet and only the search result entry is
                                // refreshed.
                                CDtFileItem cabinetItem = getItemFromCabinet(monitor.FileItem);

                                CDtFileItemWrapper wrapper =
                                    CDtFileItemWrapper.CreateInstance(
                                        cabinetItem
                                        , m_thumbnailsRequest
                                        , this.Cabinet
                                        , itemWrapper.GetEmphasis());
                                CDtCabinetUpdateCommon.UpdateSearchResult(
                                            new System.Collections.ObjectModel.ReadOnlyCollection<IDtViewItemInfo>(
                                                new System.Collections.ObjectModel.Collection<IDtViewItemInfo>() { wrapper }),
                                            itemWrapper);
                                break;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }

                    // The property pane refresh and overflow message run whenever the sender is a
                    // monitor, even when no selected item matched.
                    setPropertyPaneItemsControlDelegate delg = new setPropertyPaneItemsControlDelegate(CabinetPlugInDataManager.PropertyItemsSelector.SetPropertyPaneItemsControl);
                    LogicViewModel.Agent.Invoke(delg, DispatcherPriority.Normal);

                    CDtMessageDataCommon.ShowFileListViewOverflowMessage(
                        LogicViewModel,
                        resultData,
                        new CDtBrowserDialogOwnerWindowInfo(LogicViewModel.Agent.OwnerWindow),
                        NavigationPaneDirectoryItem);
                }
                return;
            }
            catch (WebException i_ex)
            {
                // Exceptions after the process exits are only logged; nothing is reported to the
                // user.
                CDtDefines.Logger.LogErrorException(i_ex);
                return;
            }
            catch (IOException i_ex)
            {
                CDtDefines.Logger.LogErrorException(i_ex);
                return;
            }
            catch (CIwException i_ex)
            {
                CDtDefines.Logger.LogErrorException(i_ex);
                return;
            }
            catch (Exception i_ex)
            {
                CDtDefines.Logger.LogErrorException(i_ex);
                return;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result = {0}", resultData.Result);
            }
        }

        /// <summary>
        /// ファイルリストビューを更新
        /// </summary>
        /// <param name="i_navigationPaneDirectoryItem">更新ナビリストボックス情報</param>
        /// <param name="i_isSelect">選択有無</param>
        private void updateNavigationFileListView(
            CDtTreeItemViewModel i_navigationPaneDirectoryItem,
            bool? i_isSelect)
        {
            // Refreshes the node's tree and list with the current sort comparer. This only happens
            // when plug-in data is available.
            if (i_navigationPaneDirectoryItem != null)
            {
                // 全体更新
                if (i_navigationPaneDirectoryItem != null &&
                    CabinetPlugInDataManager != null)
                {
                    CDtTreeItemViewModelExtension.Update(
                        i_navigationPaneDirectoryItem,
                        LogicViewModel.Agent.NavigationHelper,
                        new CDtViewItemInfoToNavigationPaneTreeViewItemConverter(
                            CabinetPlugInDataManager,
                            LogicViewModel.Agent.Browser.Status.FileListData.Sort.ListViewComparer),
                        new CDtViewItemInfoToFileListViewPaneListViewItemConverter(),
                        LogicViewModel.Agent.Browser.Status.FileListData.Sort.ListViewComparer);
                }
                // A non-null flag expands the parent and sets the node's selection.
                // processExitedHandler passes null, so selection is left alone there.
                if (i_isSelect != null)
                {
                    CDtTreeItemViewModel parentNode = i_navigationPaneDirectoryItem.ParentNode;
                    if (parentNode != null)
                    {
                        parentNode.IsExpanded = true;
                    }
                    i_navigationPaneDirectoryItem.IsSelected = (bool)i_isSelect;
                }
            }
        }

        /// <summary>
        /// プレビューアイテムを取得する
        /// <para>※必ずパスワードチェック、ダウンロード済みを確認したものを返す</para>
        /// </summary>
        /// <param name="i_previewWindow">1.通常プレビュー 2.拡大プレビュー</param>
        /// <returns>取得したアイテム</returns>
        private CDtFileItemWrapper getPreviewFileItemWrapper(DtPreviewWindow i_previewWindow)
        {
            CDtFileItemWrapper wrapper = null;
            // Reads the main browser's preview item for MainWindow, or the preview-window agent's
            // item for Zoom. On a miss m_previewWindowType is left unchanged.
            if (DtPreviewWindow.MainWindow.Equals(i_previewWindow))
            {
                wrapper = LogicViewModel.Agent.Browser.Status.PreviewItem.ItemInfo as CDtFileItemWrapper;
                if (wrapper != null)
                {
                    m_previewWindowType = DtPreviewWindow.MainWindow;
                    return wrapper;
                }
            }
            else if (DtPreviewWindow.Zoom.Equals(i_previewWindow))
            {
                CDtUIAgent previewZoomAgent = LogicViewModel.GetTargetAgent(DtBrowserType.PreviewWindow);
                if (previewZoomAgent != null)
                {
                    wrapper = previewZoomAgent.Browser.Status.PreviewItem.ItemInfo as CDtFileItemWrapper;
                    if (wrapper != null)
                    {
                        m_previewWindowType = DtPreviewWindow.Zoom;
                        return wrapper;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// ファイルリストビュープレビューキャンセル
        /// </summary>
        /// <param name="i_logicViewModel">論理ビューモデル</param>
        /// <param name="i_viewItemInfo">ビューアイテム情報</param>
        private bool cancelPreviewHandler(CDtLogicViewModel i_logicViewModel, IDtViewItemInfo i_viewItemInfo)
        {
            if (i_logicViewModel != null)
            {
                // A null item means the preview is still loading. In that case the single selected
                // item's address is used to cancel the loading, and errors are only logged.
                if (i_viewItemInfo == null)
                {
                    // プレビュー読み込み中キャンセルの場合は、キャンセルするアイテムの情報を持っていないので、設定する。
                    try
                    {
                        if (this.m_selectedItems != null &&
                            this.m_selectedItems.Count == 1)
                        {
                            IDtViewItemInfo selectedItem = this.m_selectedItems[0];
                            CDtOutputCommandUtility.CancelPreviewForPreviewLoading(i_logicViewModel, selectedItem.Address);
                        }
                    }
                    catch (Exception ex)
                    {
                        CDtDefines.Logger.LogError("cancelPreviewHandler failed:{0} message={1}",
                            MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                            ex.Message);
                    }
                }
                // Cancels with the Touch type in the window recorded in m_previewWindowType,
                // returning the helper's result. A null view model returns false without
                // cancelling anything.
                return CDtPreviewCommon.CancelPreview(i_logicViewModel, i_logicViewModel.Agent, DtPreviewCancelType.Touch, m_previewWindowType);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// OutputApplication引数チェックする
        /// </summary>
        /// <returns>true=OK</returns>
        private CDtResultData checkProcessArguments()
        {
            CDtResultData resultData = new CDtResultData();
            if (m_selectedItems == null)
            {
                resultData.Result = DtResultType.Failure;
                return resultData;
            }

            bool isCheckoutTemporaryFolder = false;
            m_arguments = null;
            // For two direct-reference files, the result is `"p1" "p2"`. A space is added before
            // every item after the first, even one whose type matches none of the branches.
            foreach (IDtViewItemInfo viewItemInfo in m_selectedItems)
            {
                if (this.CancellationPending == true)
                {
                    resultData.Result = DtResultType.Cancel;
                    return resultData;
                }

                // continue inside try still runs the finally block, so the length and temp-folder
                // checks happen after every appended item.
                try
                {
                    if (string.IsNullOrEmpty(m_arguments) == false)
                    {
                        m_arguments = m_arguments + @" ";
                    }

                    CDtFileItemWrapper itemWrapper = viewItemInfo as CDtFileItemWrapper;
                    if (itemWrapper != null)
                    {
                        if (Cabinet.FileDirectReference)
                        {
                            string filePath = Cabinet.GetDirectReferencePath(itemWrapper.FileItem);
                            m_arguments = m_arguments + @"""" + filePath + @"""";
                            continue;
                        }
                        else
                        {
                            isCheckoutTemporaryFolder = true;
                            // A null temp path leaves only the leaf name here. The finally block
                            // then sees the missing folder and fails the run.
                            string filePath = getCheckoutFolderTempPath() + itemWrapper.FileLeafName;
                            m_arguments = m_arguments + @"""" + filePath + @"""";
                            continue;
                        }
                    }

                    CDtFolderItemWrapper itemFolderWrapper = viewItemInfo as CDtFolderItemWrapper;
                    if (itemFolderWrapper != null)
                    {
                        if (Cabinet.FileDirectReference)
                        {
                            string filePath = Cabinet.GetDirectReferencePath(itemFolderWrapper.FolderItem);
                            m_arguments = m_arguments + @"""" + filePath + @"""";
                            continue;
                        }
                        else
                        {
                            // Non-direct folders point into the shared cache folder built by the
                            // static constructor.
                            string filePath = s_cacheFolderPath + itemFolderWrapper.FileLeafName;
                            m_arguments = m_arguments + @"""" + filePath + @"""";
                            continue;
                        }
                    }

                    CDtWorkingFolderItem workingFolderItem = viewItemInfo as CDtWorkingFolderItem;
                    if (workingFolderItem != null)
                    {
                        // Working-folder items always use their local document path, whatever the
                        // cabinet setting.
                        m_arguments = m_arguments + @"""" + workingFolderItem.DocumentFilePath + @"""";
                        continue;
                    }
                }
                finally
                {
                    // The length check takes precedence over the temp-folder check. Both clear
                    // m_arguments and set a Warning, and the Failure then breaks the loop.
                    if ((m_arguments?.Length ?? 0) > ARGUMENTS_MAX_LENGTH)
                    {
                        m_arguments = null;
                        resultData.Result = DtResultType.Failure;
                        resultData.ErrorType = DtResultErrorType.Warning;
                        resultData.ErrorMessageData =
                        CDtBrowserMessageBoxHelper.GetMessageData(
                            "MG_OTB_0126",
                            CDtBrowserErrorCodeManager.Instance.GetProperty("004"));
                        resultData.DetailData = new CIwException(
                            string.Empty,
                            CDtBrowserModuleIDManager.Instance.GetProperty(MethodBase.GetCurrentMethod().Name),
                            Convert.ToInt32(CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("004"), Thread.CurrentThread.CurrentCulture));
                    }
                    else if (
                        isCheckoutTemporaryFolder == true &&
                        string.IsNullOrEmpty(getCheckoutFolderTempPath()) == true)
                    {
                        m_arguments = null;
                        resultData.Result = DtResultType.Failure;
                        resultData.ErrorType = DtResultErrorType.Warning;
                        resultData.ErrorMessageData =
                        CDtBrowserMessageBoxHelper.GetMessageData(
                            "MG_FLV_0019",
                            CDtBrowserErrorCodeManager.Instance.GetProperty("014"));
                        resultData.DetailData = new CIwException(
                            string.Empty,
                            CDtBrowserModuleIDManager.Instance.GetProperty(MethodBase.GetCurrentMethod().Name),
                            Convert.ToInt32(CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("014"), Thread.CurrentThread.CurrentCulture));
                    }
                    else
                    {
                        // NOP
                    }
                }
                if (DtResultType.Failure.Equals(resultData.Result))
                {
                    break;
                }
            }
            return resultData;
        }

        /// <summary>
        /// 選択アイテムの中からプレビュー中のファイルアイテムを取得する
        /// </summary>
        /// <returns>プレビュー中のファイルアイテム(該当なしの場合はnull)</returns>
        private CDtFileItemWrapper GetPreviewFileItemFromSelectedItem()
        {
            // The main preview is checked before the zoom preview. A match returns the selected
            // item itself, or null if that item is not a file wrapper.
            getSelectedFileItemWrapperDelegate getPreviewHd = new getSelectedFileItemWrapperDelegate(getPreviewFileItemWrapper);

            CDtFileItemWrapper previewWrapper = LogicViewModel.Agent.Invoke(getPreviewHd, new object[] { DtPreviewWindow.MainWindow }) as CDtFileItemWrapper;
            if (previewWrapper != null && m_selectedItems != null)
            {
                foreach (IDtViewItemInfo selectedItem in m_selectedItems)
                {
                    if (selectedItem.EqualsLocation(previewWrapper.Address, StringComparison.OrdinalIgnoreCase))
                    {
                        return selectedItem as CDtFileItemWrapper;
                    }
                }
            }

            previewWrapper = LogicViewModel.Agent.Invoke(getPreviewHd, new object[] { DtPreviewWindow.Zoom }) as CDtFileItemWrapper;
            if (previewWrapper != null && m_selectedItems != null)
            {
                foreach (IDtViewItemInfo selectedItem in m_selectedItems)
                {
                    if (selectedItem.EqualsLocation(previewWrapper.Address, StringComparison.OrdinalIgnoreCase))
                    {
                        return selectedItem as CDtFileItemWrapper;
                    }
                }
            }

            // m_previewWindowType is cleared only when neither preview matches a selected item. A
            // lookup hit that matches nothing would otherwise leave it set.
            m_previewWindowType = DtPreviewWindow.None;
            return null;
        }

        /// <summary>
        /// 更新対象のディレクトリアイテムを取得する
        /// </summary>
        /// <param name="i_fileItemWrapper">ファイルアイテムラッパ</param>
        /// <returns>更新対象のディレクトリアイテム(該当なしの場合はnull)</returns>
        private CDtTreeItemViewModel getUpdateDirectoryItemViewModel(CDtFileItemWrapper i_fileItemWrapper)
        {
            // Returns the selected navigation node only when the file belongs to it. Callers treat
            // null as "fetch from the cabinet instead".
            if (i_fileItemWrapper == null)
            {
                i_fileItemWrapper = CDtBrowserUtility.ValidateArgument<CDtFileItemWrapper>(i_fileItemWrapper, "i_fileItemWrapper");
            }

            CDtTreeItemViewModel directoryItem = null;
            if (isEqualFileLocation(LogicViewModel.Agent.Browser.Status.SelectedNavigationNode, i_fileItemWrapper.Address))
            {
                directoryItem = LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;
            }
            return directoryItem;
        }

        /// <summary>
        /// ファイルがディレクトリアイテムの配下にあるか判定する
        /// </summary>
        /// <param name="i_itemViewModel">ディレクトリアイテム</param>
        /// <param name="i_filePath">ファイルパス</param>
        /// <returns>true=配下にある</returns>
        private static bool isEqualFileLocation(CDtTreeItemViewModel i_itemViewModel, string i_filePath)
        {
            bool isEqual = false;
            // Library-type cabinets are checked by membership in the node's cached file infos.
            // SingleOrDefault throws if more than one entry matches the path.
            CDtCabinet cabinet = i_itemViewModel?.RootNode?.ViewItem as CDtCabinet;
            if (cabinet != null && cabinet.IsThereforeLibrary)
            {
                if (i_itemViewModel.CacheItems.FileInfos.SingleOrDefault(
                    item => item.EqualsLocation(i_filePath, StringComparison.OrdinalIgnoreCase)) != null)
                {
                    isEqual = true;
                }
            }
            else if (i_itemViewModel != null)
            {
                // Other nodes compare the file's folder part, ending with a separator only when
                // the node's address does, against the node address, ignoring case. A null node
                // returns false.
                bool isEndsWithSeparator = CDtBrowserPathUtility.EndsWithSeparator(i_itemViewModel.ViewItem.Address);
                string folderPath = CDtBrowserPathUtility.GetFolderPath(i_filePath, isEndsWithSeparator);
                if (i_itemViewModel.ViewItem.EqualsLocation(folderPath, StringComparison.OrdinalIgnoreCase))
                {
                    isEqual = true;
                }
            }
            return isEqual;
        }

        #endregion
        #endregion
    }
}
