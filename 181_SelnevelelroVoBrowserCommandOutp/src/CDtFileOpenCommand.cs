/*
 * Opens one document from a browser view in its editing application, and refreshes the browser
 * once that application exits. Execute hands the work to the base class's background worker, which
 * calls the overridden hooks in this class. PrepareFileOpen settles the target wrapper and the
 * open type: it downgrades to read-only for read-only cabinets, re-reads library items opened from
 * the Search browser, or resolves a location string through address expansion.
 * GetDownloadReturnType checks that the file exists, checks it out and downloads it, and FileOpen
 * then starts the editor with processExitedHandler attached. These steps share m_fileItemWrapper,
 * FileItem, FileItemLocation, FileOpenType and CheckOutMode, so each hook depends on the fields
 * the earlier hooks filled in.
 */
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Threading;

namespace Selnevel.elroVo.Browser.Command.Output
{
    /// <summary>
    /// The attribute marks the type as not CLS-compliant. Callers written in languages that enforce
    /// CLS rules may be unable to use all of its members.
    /// </summary>
    [CLSCompliant(false)]
    public class CDtFileOpenCommand : CDtFileOpenCommandBase
    {
        #region メンバ
        /// <summary>
        /// Wrapper of the file being opened. SetTargetViewItemInfo sets it from ViewItemInfo, and
        /// it is null when that item is not a CDtFileItemWrapper. PrepareFileOpen and
        /// prepareForAddressExpand replace it with a freshly built wrapper. Later hooks and the
        /// exit handler dereference it without a null check.
        /// </summary>
        private CDtFileItemWrapper m_fileItemWrapper = null;
        /// <summary>
        /// Thumbnail request used when re-reading the item and refreshing its check-out status. It
        /// is fixed in the constructor, so every later step uses the request chosen for the browser
        /// type at construction time.
        /// </summary>
        private CDtThumbnailsRequest m_browserThumbnail = null;
        // addressExpand中にキャンセルされたかどうか
        private Boolean m_isCancelAddressExpand = false;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// ブラウザの情報でコマンドを生成する。
        /// </summary>
        /// <param name="i_logicViewModel">CDtLogicViewModelオブジェクト</param>
        /// <param name="i_commandParameter">ブラウザタイプ、クエリパラメータ、スクリーンパラメータ</param>
        /// <param name="i_selectedTreeItem">現在ブラウザ上で選択しているディレクトリ</param>
        /// <param name="i_targetViewItemInfoList">対象となるビューアイテム</param>
        public CDtFileOpenCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_selectedtreeItem, IList<IDtViewItemInfo> i_targetViewItemInfoList)
            : base(i_logicViewModel, i_commandParameter, i_selectedtreeItem, i_targetViewItemInfoList)
        {
            // For the Search browser, a new request is built from the agent. The base request
            // exists only for the library browser when the search named files alone.
            if (DtBrowserType.Search.Equals(this.ExecuteAgent.Browser.Type))
            {
                // ファイルだけを指定して検索を行った場合はThumbnailsRequestをLibraryBrowserだけ作成済みのため、ここでThumbnailsRequestを作成する。
                this.m_browserThumbnail = CDtCabinetActionCommandUtility.SetThumbnailRequestValue(this.LogicViewModel.Agent);
            }
            else
            {
                // Every browser type other than Search shares the base class's ThumbnailsRequest
                // object.
                this.m_browserThumbnail = base.ThumbnailsRequest;
            }
        }

        /// <summary>
        /// ブラウザの情報でコマンドを生成する。
        /// </summary>
        /// <param name="i_logicViewModel">CDtLogicViewModelオブジェクト</param>
        /// <param name="i_commandParameter">ブラウザタイプ、クエリパラメータ、スクリーンパラメータ</param>
        /// <param name="i_selectedTreeItem">現在ブラウザ上で選択しているディレクトリ</param>
        /// <param name="i_targetViewItemInfoList">対象となるビューアイテム</param>
        /// <param name="i_fileOpenType">ファイルオープン方法</param>
        public CDtFileOpenCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_selectedtreeItem, IList<IDtViewItemInfo> i_targetViewItemInfoList, DtFileOpenType i_fileOpenType)
            : this(i_logicViewModel, i_commandParameter, i_selectedtreeItem, i_targetViewItemInfoList)
        {
            // This runs after the chained constructor has chosen the thumbnail request.
            // PrepareFileOpen may still change the value set here to a read-only variant, or
            // resolve Default to a concrete type.
            this.FileOpenType = i_fileOpenType;
        }

        /// <summary>
        /// ブラウザの情報でコマンドを生成する。
        /// </summary>
        /// <param name="i_logicViewModel">CDtLogicViewModelオブジェクト</param>
        /// <param name="i_commandParameter">ブラウザタイプ、クエリパラメータ、スクリーンパラメータ</param>
        /// <param name="i_selectedTreeItem">現在ブラウザ上で選択しているディレクトリ</param>
        /// <param name="i_location">ファイルのロケーション情報</param>
        /// <param name="i_fileOpenType">ファイルオープン方法</param>
        public CDtFileOpenCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_selectedtreeItem, string i_location, DtFileOpenType i_fileOpenType)
            : this(i_logicViewModel, i_commandParameter, i_selectedtreeItem, (IList<IDtViewItemInfo>)null, i_fileOpenType)
        {
            // A non-empty location makes PrepareFileOpen take the address-expansion path instead
            // of checking ViewItemInfo. The view item list passed down is null, so the item itself
            // is resolved from this location later.
            this.FileItemLocation = i_location;
        }
        #endregion

        #region 実行系メソッド
        /// <summary>
        /// ファイルを開く。ただし、以下の場合は開かない。
        /// ・開くファイルが編集中で編集者がドキュメント管理者自身の場合(AppendixG.5.1)
        /// ・開くファイルがロック中の場合
        /// ・開くファイル/フォルダが存在しない場合
        /// </summary>
        public override void Execute()
        {
            try
            {
                // The matching end log is written in the finally block, so it is recorded even
                // when wiring or starting the worker throws.
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Both handlers are attached before RunWorkerAsync, so the completion handler is
                // in place before the work can finish. Execute returns at once, and the file is
                // opened on the worker.
                this.Worker.RunWorkerCompleted += this.WorkerRunWorkerCompletedEventHandler;
                this.Worker.DoWork += this.DoFileOpenWorkEventHandler;
                this.Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region 前処理
        /// <summary>
        /// ファイル操作
        /// </summary>
        /// <param name="i_viewItemInfo">ビューアイテムInfo</param>
        protected override void SetTargetViewItemInfo(IDtViewItemInfo i_viewItemInfo)
        {
            // These resets clear the previous target's state. A null location routes
            // PrepareFileOpen to CheckFileOpen, and a null TempFileItem makes checkOut refresh
            // FileItem instead of reusing a cached item.
            this.ViewItemInfo = i_viewItemInfo;
            this.FileItemLocation = null;
            this.TempFileItem = null;
            // The as-cast leaves the wrapper null for any view item that is not a file wrapper.
            this.m_fileItemWrapper = this.ViewItemInfo as CDtFileItemWrapper;
        }

        /// <summary>
        /// ファイルを開ける状態かチェックする。
        /// </summary>
        /// <returns>処理の成功失敗</returns>
        protected override CDtResultData PrepareFileOpen()
        {
            CDtResultData resultData = new CDtResultData();

            // A read-only cabinet forces a read-only open type. Emphasis becomes EmphasisReadOnly,
            // and every other type, including Edit and Default, becomes ReadOnly. As a result,
            // checkOut skips the check-out call and uses READ_ONLY mode, and checkFileExist always
            // queries the cabinet.
            if (this.Cabinet != null && this.Cabinet.CabinetCapability != null)
            {
                if (this.Cabinet.CabinetCapability.EditCapability.Equals(DtEditCapability.Readonly))
                {
                    if (DtFileOpenType.Emphasis.Equals(this.FileOpenType))
                    {
                        this.FileOpenType = DtFileOpenType.EmphasisReadOnly;
                    }
                    else
                    {
                        //読み取り専用で開く
                        this.FileOpenType = DtFileOpenType.ReadOnly;
                    }
                }
            }

            // For a library cabinet opened from the Search browser, the item is fetched again by
            // its location. A stale search entry is therefore replaced with the cabinet's current
            // data before any existence check or check-out.
            if (this.Cabinet != null && this.Cabinet.IsThereforeLibrary)
            {
                // 番頭ライブラリ
                if (DtBrowserType.Search.Equals(this.ExecuteAgent.Browser.Type))
                {
                    // LibraryBrowser以外は取得済み
                    CDtItem dtItem = null;
                    try
                    {
                        CDtItem tmpItem = CDtCommonDataUtility.CreateItem(this.ViewItemInfo.Location);
                        dtItem = this.RootNode.GetItem(this.Cabinet.ExtensionProperties, this.ThumbnailsRequest, tmpItem);
                    }
                    catch (CDtItemNotFoundException itemNotFoundException)
                    {
                        // A missing item ends preparation at this point. The result is Failure
                        // with a system error, and the message is built from the exception's
                        // return code.
                        CDtDefines.Logger.LogErrorException(itemNotFoundException);
                        resultData.Result = DtResultType.Failure;
                        resultData.ErrorType = DtResultErrorType.SystemError;
                        resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(itemNotFoundException, CDtCabinetHelper.GetMessageId_MG_FLV_0041_OR_MG_THR_0003(this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(itemNotFoundException._ReturnCode));
                        return resultData;
                    }

                    // The emphasis flag is carried over from the old wrapper. It stays false when
                    // the search entry was not a file wrapper.
                    Boolean isEmphasis = false;
                    CDtFileItemWrapper tmpContainer = this.ViewItemInfo as CDtFileItemWrapper;
                    if (tmpContainer != null)
                    {
                        isEmphasis = tmpContainer.GetEmphasis();
                    }

                    // If the fetched item is not a CDtFileItem, the as-cast passes null to
                    // CreateInstance.
                    CDtFileItemWrapper container = CDtFileItemWrapper.CreateInstance(dtItem as CDtFileItem, this.ThumbnailsRequest, this.Cabinet, isEmphasis);
                    // Setting IsSearchResult means CompFileOpen and processExitedHandler will also
                    // update the search result list. It also makes autoSetUnEmphasisFile take its
                    // monitor-window branch rather than clearing emphasis.
                    container.IsSearchResult = true;

                    this.ViewItemInfo = container;
                    this.m_fileItemWrapper = container;
                }
            }

            // Without an explicit location, the leaf name is checked, and the PDF preview is
            // cancelled only after that check succeeds. Any non-success result from CheckFileOpen
            // is returned unchanged.
            if (string.IsNullOrEmpty(this.FileItemLocation))
            {
                resultData = CheckFileOpen(this.ViewItemInfo.FileLeafName);

                // PDFプレビューを中止
                if (DtResultType.Success.Equals(resultData.Result))
                {
                    resultData = CancelPreview();
                }
            }
            else
            {
                // ロケーションで指定されている場合は、addressExpandするためのチェック。
                resultData = this.prepareForAddressExpand();
            }

            return resultData;
        }
        #endregion

        #region 処理
        /// <summary>
        /// ファイルのSelectedURI、OriginalURIの取得。
        /// 編集中で編集者がドキュメント管理者自身の場合(AppendixG.5.1)の場合はチェック可能な状態かで分岐。
        /// </summary>
        /// <param name="io_resultData">CDtResultData形式のオブジェクト</param>
        /// <returns>DtDownloadData形式のオブジェクト</returns>
        protected override DtDownloadData GetDownloadReturnType(CDtResultData io_resultData)
        {
            // This empty DtDownloadData is what every early exit returns. Callers must rely on
            // io_resultData, not on this object, to see why nothing was downloaded.
            DtDownloadData returnData = new DtDownloadData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // A null argument is passed to ValidateArgument, and its return value replaces the
                // argument before any field of it is written.
                if (io_resultData == null)
                {
                    io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
                }

                // Only the MainBrowser and Search browser types proceed. For example, a Search
                // browser fails the first Equals, passes the second and continues, while any other
                // type sets Cancel and returns empty data.
                DtBrowserType browserChack = DtBrowserType.MainBrowser;
                if (!browserChack.Equals(this.ExecuteAgent.Browser.Type))
                {
                    browserChack = DtBrowserType.Search;
                    if (!browserChack.Equals(this.ExecuteAgent.Browser.Type))
                    {
                        io_resultData.Result = DtResultType.Cancel;

                        return returnData;
                    }
                }

                // FileItem comes from the wrapper settled in SetTargetViewItemInfo or
                // PrepareFileOpen, so those hooks must have left the wrapper non-null.
                this.FileItem = this.m_fileItemWrapper.FileItem;

                // Each flag is computed only while it is still false, so a true value set earlier
                // is never cleared here.
                if (!this.AnnotationEditorOpenable)
                {
                    // 物理Docに付箋を張り付けられるかのフラグ
                    this.AnnotationEditorOpenable = CDtFileOpenCommandBase.CanOpenAnnotationEditor(this.FileOpenType, this.m_fileItemWrapper.Address);
                }

                if (!this.BinderEditorOpenable)
                {
                    // 物理バインダを開けるかのフラグ
                    this.BinderEditorOpenable = CDtFileOpenCommandBase.CanOpenBinderEditor(this.m_fileItemWrapper.Address);
                }

                // FileItemLocation is overwritten with the item's own location. FileOpen passes
                // this value to the editor, and autoSetUnEmphasisFile reports it to the monitor
                // window.
                this.FileItemLocation = this.FileItem.Location;

                // チェックインやチェックアウト前にファイルの存在チェックを行う。
                // エラーだった場合は処理終了するので値代入は行わない
                if (!this.checkFileExist(this.FileItem, io_resultData))
                {
                    return returnData;
                }

                // The emphasis of the wrapper controls how check-out status is refreshed. Any
                // non-success result, including Cancel from the check-out dialog, stops processing
                // with the result already filled in.
                returnData = this.checkOut(this.m_fileItemWrapper.GetEmphasis(), io_resultData);
                if (!DtResultType.Success.Equals(io_resultData.Result))
                {
                    return returnData;
                }

                // A null path is reported with error code "101" and no ErrorType. An empty string
                // is reported separately below with code "002" and a system error, so the two
                // cases stay distinguishable.
                if (returnData.FilePath == null)
                {
                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("101"));
                    return returnData;
                }

                // if文で条件を増やすのは、無駄処理が増えるからParameters.FilePath.Trimではなく下記のようにした
                if (string.IsNullOrEmpty(returnData.FilePath))
                {
                    CDtDefines.Logger.LogError("resultDownLoad.FilePath is Empty");
                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorType = DtResultErrorType.SystemError;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("002"));
                    return returnData;
                }
            }
            finally
            {
                // The final result is logged in every case, including each early return.
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Result = {0}", io_resultData.Result);
            }
            return returnData;
        }

        /// <summary>
        /// ステータス別ファイルOpen
        /// </summary>
        /// <param name="i_downloadReturnType">DownloadReturnType</param>
        /// <returns>CDtResultData形式のオブジェクト</returns>
        protected override CDtResultData FileOpen(DtDownloadData i_downloadReturnType)
        {
            // The monitor data carries everything the editor watcher needs to refresh the view
            // after editing. This includes the check-out mode, the downloaded path, the cabinet,
            // the item and the navigation node, which is passed for both node parameters.
            CDtProcessMonitorData processMonitorData = new CDtProcessMonitorData(this.CheckOutMode, i_downloadReturnType.FilePath, this.RootNode, this.Cabinet, this.FileItem, this.LogicViewModel, new UpdateNavigationFileListViewDelegate(this.UpdateNavigationFileListView), this.NavigationTreeItem, this.NavigationTreeItem, this.ThumbnailsRequest);
            // processExitedHandler is registered to run when the editing application ends. It does
            // the refresh work that has to wait until edits are saved.
            CDtResultData resultData = this.ExecuteEditor(processMonitorData, i_downloadReturnType, this.FileItemLocation, true, this.processExitedHandler);

            //物理Docの編集ドキュメント以外編集しないようにする
            if (DtResultType.Success.Equals(resultData.Result))
            {
                //編集した値が反映されているようにするためイベント内で行う
                this.autoSetUnEmphasisFile(this.Cabinet.Address, this.m_fileItemWrapper);
            }

            return resultData;
        }

        /// <summary>
        /// ファイルOpen後の後始末
        /// </summary>
        protected override void CompFileOpen()
        {
            // This fresh result object is handed to UpdateCheckoutItemStatus, which may fill it.
            // Its final Result is what the finally block logs.
            CDtResultData resultData = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                Boolean isLibbrary = false;
                if (DtBrowserType.Search.Equals(this.CommandParameter.BrowserType))
                {
                    isLibbrary = true;
                }

                // ブラウザによって処理を分ける
                CDtTreeItemViewModel tmpDirectoryItemViewModel = this.getUpdateDirectoryItemViewModel(this.CommandParameter.BrowserType, this.NavigationTreeItem, this.m_fileItemWrapper.Address);

                if (tmpDirectoryItemViewModel != null)
                {
                    // DMSアクション成功時はLeftPaneのチェックインアイコン有無表示更新。
                    if (CDtAutoCheckInUtility.UpdateCheckoutItemStatus(this.Cabinet, tmpDirectoryItemViewModel, this.FileItem, this.m_browserThumbnail, resultData, this.m_fileItemWrapper.GetEmphasis(), isLibbrary) == null)
                    {
                        this.ExecuteAgent.Invoke(new UpdateNavigationFileListViewDelegate(this.UpdateNavigationFileListView), tmpDirectoryItemViewModel, null);
                    }
                }

                SetPropertyPaneItemsControlDelegate deleQuery = new SetPropertyPaneItemsControlDelegate(this.LogicViewModel.CabinetPlugInDataManager.PropertyItemsSelector.SetPropertyPaneItemsControl);
                // The property pane is rebuilt through the agent at Normal dispatcher priority,
                // whether or not a directory was found.
                this.ExecuteAgent.Invoke(deleQuery, DispatcherPriority.Normal);

                // 検索結果から開いた場合は検索結果も更新しておく。
                if (tmpDirectoryItemViewModel != null && this.m_fileItemWrapper.IsSearchResult)
                {
                    CDtCabinetUpdateCommon.UpdateSearchResult(tmpDirectoryItemViewModel.CacheItems.FileInfos, this.m_fileItemWrapper);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Result = {0}", resultData.Result);
            }
        }
        /// <summary>
        /// addressExpandをキャンセルする。
        /// </summary>
        public override void CancelAddressExpand()
        {
            // The flag is only ever set to true in this class, so once cancelled, every later
            // StartAddressExpand call on this instance does nothing.
            this.m_isCancelAddressExpand = true;
        }

        /// <summary>
        /// addressExpandの処理を開始する
        /// </summary>
        protected override void StartAddressExpand()
        {
            if (!m_isCancelAddressExpand)
            {
                base.StartAddressExpand();
            }
        }

        /// <summary>
        /// addressExpandするためのチェック。
        /// </summary>
        /// <returns>CDtResultData</returns>
        private CDtResultData prepareForAddressExpand()
        {
            // addressExpandするためのチェック。
            CDtResultData resultData = new CDtResultData();

            // The root is connected on demand. A failed connect is returned as is, so its error
            // message reaches the caller.
            if (this.RootNode != null && !this.RootNode.IsConnected)
            {
                CDtResultData connectResultData = this.RootNode.Connect(this.OwnerWindowInfo, this.LogicViewModel);
                if (!DtResultType.Success.Equals(connectResultData.Result))
                {
                    resultData = connectResultData;
                    return resultData;
                }
            }

            CDtItem location = CDtCommonDataUtility.CreateItem(this.FileItemLocation);

            CDtItem item = null;
            IList<CDtItemProperty> properties = null;
            if (this.Cabinet != null)
            {
                // When no cabinet is known yet, properties stays null and the item is fetched
                // without extension properties.
                properties = this.Cabinet.ExtensionProperties;
            }

            try
            {
                item = this.RootNode.GetItem(properties, this.ThumbnailsRequest, location);
            }
            catch (CDtDMSArgumentException argumentException)
            {
                // Uploadできないウィンドウから閲覧iwrを取得しようとするとこのエラー、
                // そうでない場合は再スロー
                if (this.Cabinet != null && !this.Cabinet.CanUpload && CDtBrowserCheckUtility.IsIwr(FileItemLocation))
                {
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorType = DtResultErrorType.Error;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(argumentException, "MG_FLV_0332", CDtBrowserErrorCodeManager.Instance.GetProperty("121"));
                    return resultData;
                }

                // それ以外の場合はここでは処理できないので再スロー
                throw;
            }

            // Only FILE items are opened. Any other item type starts address expansion and returns
            // Cancel, so no file is opened.
            if (DtItemType.FILE.Equals(item.FileType))
            {
                // ファイルオープン
                resultData = CheckFileOpen(this.FileItemLocation);
                // Only Failure stops processing here; a Cancel or other result from CheckFileOpen
                // is overwritten by the later steps.
                if (DtResultType.Failure.Equals(resultData.Result))
                {
                    return resultData;
                }

                if (this.Cabinet == null)
                {
                    // The cabinet is resolved from the root address and the file location, because
                    // the later steps dereference Cabinet.
                    resultData = this.SetCabinetData(this.RootNode.Address, FileItemLocation);
                    if (!DtResultType.Success.Equals(resultData.Result))
                    {
                        return resultData;
                    }
                }

                // ファイルオープン
                if (DtFileOpenType.Default.Equals(FileOpenType))
                {
                    // Default is resolved to a concrete type. For example, a cabinet with
                    // FileDirectReference false uses the DoubleClickOpenType system setting, while
                    // a direct-reference cabinet, or a null cabinet, gets Edit.
                    DtFileOpenType fileOpenType = DtFileOpenType.Edit;
                    if (this.Cabinet != null && !this.Cabinet.FileDirectReference)
                    {
                        // キャビネットが参照参照行わない場合はDefaultに設定されているファイルオープン方法で行う
                        fileOpenType = CDtUserSettings.SystemSettingXmlDocument.DoubleClickOpenType;
                    }

                    this.FileOpenType = fileOpenType;
                }

                // The wrapper is emphasized when the file's parent folder is a monitor target in
                // this cabinet.
                Boolean isEmphasis = isEmphasisDirectory(this.Cabinet.Address, this.FileItemLocation);
                CDtFileItemWrapper tmpContainer = CDtFileItemWrapper.CreateInstance(item as CDtFileItem, this.ThumbnailsRequest, this.Cabinet, isEmphasis);
                this.ViewItemInfo = tmpContainer;
                this.m_fileItemWrapper = tmpContainer;

                // A shortcut file starts its own address expansion and returns Cancel, so the
                // shortcut itself is never opened.
                resultData = this.shortCutAddressExpand(tmpContainer);
                if (!DtResultType.Success.Equals(resultData.Result))
                {
                    return resultData;
                }

                // PDFプレビューを中止
                resultData = CancelPreview();
                if (!DtResultType.Success.Equals(resultData.Result))
                {
                    return resultData;
                }

                // The expansion is skipped if CancelAddressExpand has already been called.
                this.StartAddressExpand();
            }
            else
            {
                this.StartAddressExpand();
                resultData.Result = DtResultType.Cancel;
                return resultData;
            }

            // A missing wrapper turns the result into Cancel, so the later hooks never run without
            // a target.
            if (this.m_fileItemWrapper == null)
            {
                resultData.Result = DtResultType.Cancel;
            }

            return resultData;
        }
        #endregion

        #region 後処理
        /// <summary>
        /// 作業対象ファイルの存在チェックを行う
        /// </summary>
        /// <param name="i_fileItem">ファイルのアイテム</param>
        /// <param name="o_resultData">CDtResultData形式のオブジェクト</param>
        /// <returns>処理の成功失敗</returns>
        private bool checkFileExist(CDtFileItem i_fileItem, CDtResultData o_resultData)
        {
            bool isOk = true;
            try
            {
                // The cabinet is queried only for direct-reference cabinets or read-only opens. An
                // edit-open in a cabinet without direct reference skips the lookup and returns
                // true, because that mode does not connect to the cabinet here.
                if (this.Cabinet.FileDirectReference || DtFileOpenType.ReadOnly.Equals(this.FileOpenType) || DtFileOpenType.EmphasisReadOnly.Equals(this.FileOpenType))
                {
                    // 参照参照する設定の場合は、参照参照先のファイル第３者と連動する。
                    // 参照参照しない場合の編集オープンは、キャビネットとは接続できなくなる。
                    // したがって、参照参照しない場合の編集オープンでキャビネット接続を求めるメソッドを呼ばないようにしている
                    this.Cabinet.GetItem((IList<CDtItemProperty>)null, (CDtThumbnailsRequest)null, i_fileItem);
                }
            }
            catch (CDtItemNotFoundException e)
            {
                // チェックイン、ファイルオープン、チェックアウトのどの部分で取得失敗しても同じ処理を行っているので、まとめる
                CDtDefines.Logger.LogErrorException(e);
                // Only a not-found error becomes a Failure with false returned; any other
                // exception from GetItem propagates to the caller.
                o_resultData.Result = DtResultType.Failure;
                o_resultData.ErrorType = DtResultErrorType.SystemError;
                o_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, CDtCabinetHelper.GetMessageId_MG_FLV_0041_OR_MG_THR_0003(this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
                isOk = false;
            }

            return isOk;
        }

        /// <summary>
        /// 編集アプリの終了で呼び出されるイベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベント発生元のオブジェクト</param>
        /// <param name="i_e">イベントデータ</param>
        private void processExitedHandler(object i_sender, EventArgs i_e)
        {
            CDtResultData resultData = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // 表示対象となるフォルダのノードを取得する
                CDtTreeItemViewModel viewModelItem = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                Boolean isLibrary = false;
                // ブラウザによって処理を分ける
                if (DtBrowserType.Search.Equals(this.CommandParameter.BrowserType))
                {
                    isLibrary = true;
                    // For the Search browser, the selected node is used only if it actually lists
                    // the file; otherwise viewModelItem becomes null.
                    viewModelItem = this.getUpdateDirectoryItemViewModel(this.CommandParameter.BrowserType, viewModelItem, this.m_fileItemWrapper.Address);
                }

                if (viewModelItem != null)
                {
                    // The command's list and navigation node are re-pointed at the refreshed
                    // directory. The overflow message below reports against this node.
                    this.ViewItemInfoList = viewModelItem.CacheItems;
                    this.NavigationTreeItem = viewModelItem;

                    // DMSアクション成功時はLeftPaneのチェックインアイコン有無表示更新。
                    if (CDtAutoCheckInUtility.UpdateCheckoutItemStatus(this.Cabinet, this.NavigationTreeItem, this.m_fileItemWrapper.FileItem, this.m_browserThumbnail, resultData, this.m_fileItemWrapper.GetEmphasis(), isLibrary) == null)
                    {
                        this.ExecuteAgent.Invoke(new UpdateNavigationFileListViewDelegate(this.UpdateNavigationFileListView), this.NavigationTreeItem, null);
                    }
                }

                SetPropertyPaneItemsControlDelegate deleQuery = new SetPropertyPaneItemsControlDelegate(this.LogicViewModel.CabinetPlugInDataManager.PropertyItemsSelector.SetPropertyPaneItemsControl);
                this.ExecuteAgent.Invoke(deleQuery, DispatcherPriority.Normal);

                if (this.m_fileItemWrapper.IsSearchResult)
                {
                    if (viewModelItem != null)
                    {
                        // When the directory is known, its file entries feed the search-result
                        // update directly.
                        CDtCabinetUpdateCommon.UpdateSearchResult(this.ViewItemInfoList.FileInfos, this.m_fileItemWrapper);
                    }
                    else
                    {
                        if (this.Cabinet != null && this.Cabinet.ExtensionProperties != null)
                        {
                            if (this.Cabinet.IsConnected)
                            {
                                try
                                {
                                    // Without a directory, the item is re-read from a connected
                                    // cabinet. A not-found error is ignored, and the current
                                    // FileItem is kept.
                                    CDtFileItem itemIwr = this.Cabinet.GetItem(this.Cabinet.ExtensionProperties, this.m_browserThumbnail, this.FileItem) as CDtFileItem;

                                    if (itemIwr != null)
                                    {
                                        this.FileItem = itemIwr;
                                    }
                                }
                                catch (CDtItemNotFoundException)
                                {

                                }
                            }
                        }

                        CDtFileItemWrapper fileItemWrapper = CDtFileItemWrapper.CreateInstance(this.FileItem, this.m_browserThumbnail, this.Cabinet, this.m_fileItemWrapper.GetEmphasis());
                        // The search result is updated from a one-element read-only collection
                        // holding a new wrapper for the item.
                        CDtCabinetUpdateCommon.UpdateSearchResult(new System.Collections.ObjectModel.ReadOnlyCollection<IDtViewItemInfo>(new System.Collections.ObjectModel.Collection<IDtViewItemInfo>() { fileItemWrapper }), this.m_fileItemWrapper);
                    }
                }

                // プロセス上限メッセージを出力する
                CDtMessageDataCommon.ShowFileListViewOverflowMessage(this.LogicViewModel, resultData, this.OwnerWindowInfo, this.NavigationTreeItem);
            }
            catch (WebException webException)
            {
                // Web, IO and CIwException errors are logged and swallowed, so the exit handler
                // returns normally. Other exception types are not caught here.
                CDtDefines.Logger.LogErrorException(webException);
            }
            catch (IOException ioException)
            {
                CDtDefines.Logger.LogErrorException(ioException);
            }
            catch (Selnevel.iW.Common.Exception.CIwException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Result = {0}", resultData.Result);
            }
        }

        /// <summary>
        /// チェックアウト処理を行う
        /// </summary>
        /// <param name="i_isEmphasis">強調するフラグ</param>
        /// <param name="io_resultData">CDtResultData形式のオブジェクト</param>
        /// <returns>DtDownloadData形式のオブジェクト</returns>
        private DtDownloadData checkOut(bool i_isEmphasis, CDtResultData io_resultData)
        {
            DtDownloadData returnData = new DtDownloadData();

            // A cached TempFileItem takes priority over a fresh lookup.
            if (this.TempFileItem == null)
            {
                // 閲覧ブラウザからのファイル操作の場合は当該ビューの表示状況が更新されないので最新情報を改めて取得する。
                if (DtBrowserType.Search.Equals(this.CommandParameter.BrowserType))
                {
                    if (this.Cabinet != null && this.Cabinet.ExtensionProperties != null)
                    {
                        if (this.Cabinet.IsConnected)
                        {
                            try
                            {
                                // The Search browser view is not updated by the operation itself,
                                // so the latest item is fetched when the cabinet is connected. A
                                // not-found error keeps the old item.
                                CDtFileItem itemIwr = this.Cabinet.GetItem(this.Cabinet.ExtensionProperties, this.m_browserThumbnail, this.FileItem) as CDtFileItem;

                                if (itemIwr != null)
                                {
                                    this.FileItem = itemIwr;
                                }
                            }
                            catch (CDtItemNotFoundException)
                            {

                            }
                        }
                    }
                }
                else
                {
                    // Other browsers refresh the check-out status through the navigation node,
                    // with the library flag false. The returned item replaces FileItem.
                    this.FileItem = CDtAutoCheckInUtility.UpdateCheckoutItemStatus(this.Cabinet, this.NavigationTreeItem, this.FileItem, this.m_browserThumbnail, io_resultData, i_isEmphasis, false);
                }
            }
            else
            {
                this.FileItem = this.TempFileItem;
            }

            // Read-only opens never call CheckOutCommon, so no check-in or check-out happens for
            // them.
            if (this.FileOpenType == DtFileOpenType.ReadOnly || this.FileOpenType == DtFileOpenType.EmphasisReadOnly)
            {
                // 閲覧場合はチェックインを行わない
                this.CheckOutMode = DtCheckoutMode.READ_ONLY;
            }
            else
            {
                // チェックインチェックアウト
                CDtResultData tmpResult = CDtAutoCheckInDMS.CheckOutCommon(this.OwnerWindowInfo, this.ExecuteAgent, this.Cabinet, this.FileItem, true, false, true);
                // The check-out result is copied into the caller's result. Cancel returns empty
                // download data.
                io_resultData.SetResultData(tmpResult);
                if (DtResultType.Cancel.Equals(tmpResult.Result))
                {
                    return returnData;
                }

                // The unboxing cast requires DetailData to hold a boxed DtCheckoutMode.
                this.CheckOutMode = (DtCheckoutMode)io_resultData.DetailData;
            }

            if (!this.AnnotationEditorOpenable)
            {
                // 物理Docに付箋を張り付けられるかのフラグ
                this.AnnotationEditorOpenable = CDtFileOpenCommandBase.CanOpenAnnotationEditor(this.FileOpenType, this.m_fileItemWrapper.Address);
            }

            if (!this.BinderEditorOpenable)
            {
                // 物理バインダを開けるかのフラグ
                this.BinderEditorOpenable = CDtFileOpenCommandBase.CanOpenBinderEditor(this.m_fileItemWrapper.Address);
            }

            // This preset path survives only when the download throws an unauthorized-access
            // error; every other path replaces returnData with the download result.
            returnData.FilePath = this.FileItem.Location;

            try
            {
                // 注：featureによってはExecuteAgentが無い
                if (this.AnnotationEditorOpenable || this.BinderEditorOpenable)
                {
                    // The last argument is false when an annotation or binder editor can open the
                    // document, and true otherwise.
                    returnData = CDtAutoCheckInDMS.DownloadDocumentByStatus(this.FileItem, this.RootNode, this.Cabinet, this.CheckOutMode, this.ExecuteAgent, this.OwnerWindowInfo, false);
                }
                else
                {
                    returnData = CDtAutoCheckInDMS.DownloadDocumentByStatus(this.FileItem, this.RootNode, this.Cabinet, this.CheckOutMode, this.ExecuteAgent, this.OwnerWindowInfo, true);
                }
            }
            catch (CDtUnauthorizedAccessException unauthorizedAccessException)
            {
                CDtDefines.Logger.LogErrorException(unauthorizedAccessException);
                // An access denial becomes a system-error Failure; any other exception from the
                // download propagates.
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.SystemError;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(unauthorizedAccessException, CDtCabinetHelper.GetMessageId_MG_FLV_0183_OR_MG_THR_0001(this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(unauthorizedAccessException._ReturnCode));
                return returnData;
            }

            return returnData;
        }

        /// <summary>
        /// 親フォルダがEmphasisの場合は指定されたファイルはEmphasisを解除する
        /// </summary>
        /// <param name="i_cabinetAddress">キャビネットのアドレス</param>
        /// <param name="i_fileItemWrapper">対象ファイルのアイテム</param>
        private void autoSetUnEmphasisFile(string i_cabinetAddress, CDtFileItemWrapper i_fileItemWrapper)
        {
            // Nothing happens unless the file's parent folder is a monitor target.
            if (!isEmphasisDirectory(i_cabinetAddress, i_fileItemWrapper.Address))
            {
                return;
            }

            // With auto-unemphasis enabled for a non-search file, only the MainBrowser clears
            // emphasis, and any other browser type does nothing. When the setting is off or the
            // file came from a search, the file's location is reported to the monitor window as
            // updated instead.
            if (CDtUserSettings.SystemSettingXmlDocument.IsAutoSetUnEmphasis && !i_fileItemWrapper.IsSearchResult)
            {
                // ドキュメント管理ブラウザの場合のみ、親フォルダの強調を解除する。
                // ライブラリブラウザならば物理Docにある現在当該ファイルが表示されているEmphasisを
                // 解除するかどうかに分けなければならないのでライブラリブラウザならばこの分岐処理へ行かない
                if (DtBrowserType.MainBrowser.Equals(this.ExecuteAgent.Browser.Type))
                {
                    // WPFのメインスレッドから編集中にファイル一覧が変わっていればそれに対して強調表示の解除を行う。
                    // しかし、ファイル情報は同値比較しているわけではないのでここで一旦、thisから分離している。
                    // この処理は本処理の一部としてWPFのメインスレッドで実行して編集中にファイル一覧が変わってなければ
                    // 競合は発生しない。
                    CDtTreeItemViewModel directoryItem = null;
                    // The selected node is read on the UI thread through the agent, and the node's
                    // list is then scanned on the current thread.
                    this.LogicViewModel.Agent.Invoke(new Action(() =>
                    {
                        directoryItem = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                    }));

                    // ファイル情報の更新
                    bool isFileInSelectedFolder = false;
                    if (directoryItem != null)
                    {
                        foreach (IDtViewItemInfo viewItemInfo in directoryItem.CacheItems.SubFolderFileInfos)
                        {
                            CDtFileItemWrapper fileItemWrapper = viewItemInfo as CDtFileItemWrapper;
                            // A matching entry must have the same address, compared
                            // case-insensitively, and the same ViewItemType.
                            if (fileItemWrapper != null && fileItemWrapper.Address.Equals(i_fileItemWrapper.Address, StringComparison.OrdinalIgnoreCase))
                            {
                                if (fileItemWrapper.ViewItemType.Equals(i_fileItemWrapper.ViewItemType))
                                {
                                    this.setUnEmphasisFile(fileItemWrapper);
                                    isFileInSelectedFolder = true;

                                    // If the listed entry is the same object, clearing it already
                                    // updated the caller's wrapper. Otherwise its emphasis is
                                    // copied back into the passed wrapper, which then refreshes
                                    // its own data.
                                    if (fileItemWrapper == i_fileItemWrapper)
                                    {
                                        break;
                                    }

                                    // MonitorTargetListUpdateCommand48.cs内のUpdate参照。
                                    bool isEmphasis = fileItemWrapper.GetEmphasis();
                                    i_fileItemWrapper.SetEmphasis(isEmphasis);
                                    i_fileItemWrapper.UpdateData(i_fileItemWrapper);
                                    break;
                                }
                            }
                        }
                    }

                    if (!isFileInSelectedFolder)
                    {
                        // A file not shown in the selected folder has its emphasis cleared
                        // directly.
                        this.setUnEmphasisFile(i_fileItemWrapper);
                    }

                    return;
                }
            }
            else
            {
                List<string> fileLocaionList = new List<string>();
                fileLocaionList.Add(this.FileItemLocation);
                CDtMonitorTargetUpdate.UpdateDocumentMonitorWindow(this.LogicViewModel, this.ExecuteAgent.Browser.Type, fileLocaionList, DtNewArrivalUpdateDataTypes.Updated);
            }
        }

        /// <summary>
        /// 指定されたファイルのEmphasisを解除する
        /// </summary>
        /// <param name="i_fileItemWrapper">ファイルのアイテム</param>
        private void setUnEmphasisFile(CDtFileItemWrapper i_fileItemWrapper)
        {
            IList<object> selectedFileList = new List<object>(1);
            selectedFileList.Add(i_fileItemWrapper);
            // Emphasis is cleared for this single file. Passing false requests that emphasis be
            // removed.
            CDtResultData setEmphasisResult = CDtMonitorTargetUpdate.SetEmphasisFiles(selectedFileList, false, this.ExecuteAgent);
            if (setEmphasisResult != null)
            {
                if (!DtResultType.Success.Equals(setEmphasisResult.Result))
                {
                    if (setEmphasisResult.ErrorMessageData != null)
                    {
                        // 強調表示の解除ができなくてもパンくずリストの遷移は止めないので
                        // エラーダイアログのみ提示しておく。
                        this.ExecuteAgent.Invoke(new ShowMessageBoxOwnerWindowInfoDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox), this.OwnerWindowInfo, setEmphasisResult.ErrorMessageData);
                        // An error with a message only shows a dialog and skips the cleanup below.
                        // A null result, or a failure without a message, falls through to the
                        // DetailData check.
                        return;
                    }
                }
            }

            if (setEmphasisResult != null && setEmphasisResult.DetailData != null)
            {
                // Cleanup of the update record happens only when the emphasis call returned detail
                // data.
                CDtMonitorTargetUpdate.DeleteUpdateDocument(this.LogicViewModel, this.ExecuteAgent.Browser.Type, selectedFileList);
            }
        }

        /// <summary>
        /// 親フォルダが強調表示されているかどうか
        /// </summary>
        /// <param name="i_cabinetAddress">キャビネットのアドレス</param>
        /// <param name="i_fileAddress">ファイルのアドレス</param>
        /// <returns>指定したフォルダが強調表示されOKならばtrue</returns>
        private static bool isEmphasisDirectory(string i_cabinetAddress, string i_fileAddress)
        {
            // The file address is converted to its folder location, and that folder is then
            // checked against the monitor targets.
            string fileFolderLocation = CDtCommonDataUtility.ConvertFileLocationToFolderLocation(i_fileAddress);
            return CDtMoniTargetHandlerManager.Instance.IsMonitorTarget(i_cabinetAddress, fileFolderLocation);
        }

        /// <summary>
        /// ショートカットファイルだった場合は、展開ファイル参照パスに遷移する
        /// </summary>
        /// <param name="i_fileItemWrapper">ファイルのアイテム</param>
        /// <returns>CDtResultData形式のオブジェクト</returns>
        private CDtResultData shortCutAddressExpand(CDtFileItemWrapper i_fileItemWrapper)
        {
            CDtResultData resultData = new CDtResultData();

            if (i_fileItemWrapper.IsShortcutFile)
            {
                this.autoSetUnEmphasisFile(this.Cabinet.Address, i_fileItemWrapper);
                // Emphasis is cleared before expansion, and the shortcut's target addresses are
                // read from the cabinet.
                List<string> folderLocation = i_fileItemWrapper.GetShortcutContentAddress(this.Cabinet, this.OwnerWindowInfo.OwnerWindow, this.LogicViewModel) as List<string>;
                if (folderLocation != null)
                {
                    // Two entries mean a folder plus a file to select after expansion; any other
                    // count expands to the first entry with no file selected.
                    if (folderLocation.Count == 2)
                    {
                        // ファイル指定付き展開で戻り先パスをアドレスバーで手入力した値を設定する
                        this.LogicViewModel.Execute(CDtLogicViewModelUtility.CreateAddressExpandForSystemParameter(this.CommandParameter, true, true, folderLocation[0], folderLocation[1]));
                    }
                    else
                    {
                        this.LogicViewModel.Execute(CDtLogicViewModelUtility.CreateAddressExpandForSystemParameter(this.CommandParameter, true, true, folderLocation[0], string.Empty));
                    }
                }

                // Cancel is returned whether or not target addresses were found, so the caller
                // never opens the shortcut file itself.
                resultData.Result = DtResultType.Cancel;
            }

            return resultData;
        }

        /// <summary>
        /// 当該ファイルの情報更新対象となるディレクトリを返す。
        /// 閲覧ブラウザならば、CDtBrowserStatusの値を返し、
        /// ドキュメントブラウザならば、引数そのまま返す
        /// </summary>
        /// <param name="i_browserType">i_browserType</param>
        /// <param name="i_directoryItemViewModel">ファイル格納ディレクトリ</param>
        /// <param name="i_filePath">ファイルパス</param>
        /// <returns><i_browserType/>の値に依存</returns>
        private CDtTreeItemViewModel getUpdateDirectoryItemViewModel(DtBrowserType i_browserType, CDtTreeItemViewModel i_directoryItemViewModel, string i_filePath)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                CDtTreeItemViewModel viewModelItem = null;

                // 閲覧ブラウザは選択ディレクトリではなくファイル格納ディレクトリの情報を上書き
                if (DtBrowserType.Search.Equals(i_browserType))
                {
                    // The Search browser returns the selected node only when that node lists the
                    // file, and null otherwise.
                    if (isEqualFileLocation(this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode, i_filePath))
                    {
                        viewModelItem = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                    }
                }
                else
                {
                    // ドキュメント管理ブラウザはファイル格納ディレクトリの情報を上書き
                    viewModelItem = i_directoryItemViewModel;

                    // 重要：存在しないファイルロケーションはエラーを吐くので状態切り替え引数をtrueにしています。
                    string filePath = CDtBrowserPathUtility.GetFolderPath(CDtBrowserPathUtility.RemoveLastSeparator(i_filePath), true);
                    // Addresses are compared with a trailing separator added and case ignored. The
                    // folder path was built after the file path's own trailing separator was
                    // removed.
                    if (i_directoryItemViewModel != null && i_directoryItemViewModel.ViewItem != null && i_directoryItemViewModel.ViewItem.Address != null && CDtBrowserPathUtility.ConcatSeparator(i_directoryItemViewModel.ViewItem.Address).Equals(filePath, StringComparison.OrdinalIgnoreCase))
                    {
                        viewModelItem = i_directoryItemViewModel;
                    }
                    else
                    {
                        // The selected node is the fallback match, guarded against a null at every
                        // step of the chain.
                        if (this.LogicViewModel != null && this.LogicViewModel.Agent != null && this.LogicViewModel.Agent.Browser != null && this.LogicViewModel.Agent.Browser.Status != null && this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode != null && this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode.ViewItem != null && this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode.ViewItem.Address != null && CDtBrowserPathUtility.ConcatSeparator(this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode.ViewItem.Address).Equals(filePath, StringComparison.OrdinalIgnoreCase))
                        {
                            viewModelItem = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                        }
                    }
                }

                return viewModelItem;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 指定したファイルロケーションが該当するフォルダ(ファイル)が、指定したディレクトリモデルにあるかを確認する。
        /// </summary>
        /// <param name="i_itemViewModel">ディレクトリノード</param>
        /// <param name="i_filePath">ファイルロケーション</param>
        /// <returns>指定したファイルロケーションのフォルダ(ファイル)が、指定したディレクトリモデルにある場合はTrue, そうでない場合はFalse</returns>
        private static bool isEqualFileLocation(CDtTreeItemViewModel i_itemViewModel, string i_filePath)
        {
            bool retVal = false;
            // The null-conditional chain makes a null node yield false.
            CDtCabinet cabinet = i_itemViewModel?.RootNode?.ViewItem as CDtCabinet;
            if (cabinet != null && cabinet.IsThereforeLibrary)
            {
                // 物理Docの場合
                IDtViewItemInfo tmpViewItemInfo = i_itemViewModel.CacheItems.FileInfos.SingleOrDefault(x => x.EqualsLocation(i_filePath, StringComparison.OrdinalIgnoreCase));
                if (tmpViewItemInfo != null)
                {
                    retVal = true;
                }
            }
            else if (i_itemViewModel != null)
            {
                // RootNode以外では表示アドレスは最後のセパレータ追加
                bool endsWithSeparator = CDtBrowserPathUtility.EndsWithSeparator(i_itemViewModel.ViewItem.Address);
                string filderPath = CDtBrowserPathUtility.GetFolderPath(i_filePath, endsWithSeparator);
                if (i_itemViewModel.ViewItem.EqualsLocation(filderPath, StringComparison.OrdinalIgnoreCase))
                {
                    retVal = true;
                }
            }

            return retVal;
        }
        #endregion
    }
}
