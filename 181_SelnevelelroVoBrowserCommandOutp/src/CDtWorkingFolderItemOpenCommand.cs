/*
 * Opens a working folder item read-only in an editor, either the item chosen in the view or one
 * looked up from a location string. Execute attaches the file-open work and completion handlers to
 * the inherited Worker and starts it in the background. The overrides share state through
 * ViewItemInfo, FileItemLocation, FileItem and m_workingFolderItem. PrepareFileOpen fixes the
 * target item, GetDownloadReturnType builds FileItem and takes the item's own file on disk as the
 * path to open, and FileOpen reads that FileItem. GetDownloadReturnType must therefore run before
 * FileOpen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Threading;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.iW.Common.Library.IO;

namespace Selnevel.elroVo.Browser.Command.Output
{
    /// <summary>
    /// ワーキングフォルダアイテムを開くコマンドクラスです。
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtWorkingFolderItemOpenCommand : CDtFileOpenCommandBase
    {
        #region Public Constructors
        /// <summary>
        /// Both other constructors chain into this one, so every instance uses
        /// DtCheckoutMode.READ_ONLY. The logging sits in try/finally, so the end entry is written
        /// even if setting the mode throws.
        /// </summary>
        public CDtWorkingFolderItemOpenCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_navigationPaneTreeItemViewModel, IList<IDtViewItemInfo> i_targetViewItemInfoList)
            : base(i_logicViewModel, i_commandParameter, i_navigationPaneTreeItemViewModel, i_targetViewItemInfoList)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                CheckOutMode = DtCheckoutMode.READ_ONLY;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Adds the open type to the basic constructor. FileOpenType later feeds
        /// CanOpenAnnotationEditor in FileOpen and CancelPreview.
        /// </summary>
        public CDtWorkingFolderItemOpenCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_navigationPaneTreeItemViewModel, IList<IDtViewItemInfo> i_targetViewItemInfoList, DtFileOpenType i_fileOpenType)
            : this(i_logicViewModel, i_commandParameter, i_navigationPaneTreeItemViewModel, i_targetViewItemInfoList)
        {
            FileOpenType = i_fileOpenType;
        }

        /// <summary>
        /// The null item list is cast to IList so the call picks the list overload and not this
        /// string one, which would be ambiguous with a bare null. Keeping only FileItemLocation
        /// sends PrepareFileOpen down its lookup path instead of using a selected item.
        /// </summary>
        public CDtWorkingFolderItemOpenCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_navigationPaneTreeItemViewModel, String i_location, DtFileOpenType i_fileOpenType)
            : this(i_logicViewModel, i_commandParameter, i_navigationPaneTreeItemViewModel, (IList<IDtViewItemInfo>)null, i_fileOpenType)
        {
            FileItemLocation = i_location;
        }
        #endregion //Public Constructors

        #region public Method
        /// <summary>
        /// コマンド実行
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Both handlers are attached before RunWorkerAsync, so neither the work nor the
                // completion event can be missed.
                Worker.RunWorkerCompleted += WorkerRunWorkerCompletedEventHandler;
                Worker.DoWork += DoFileOpenWorkEventHandler;
                Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion //public Method

        #region protected Property
        /// <summary>
        /// GetWorkingFolderItem
        /// </summary>
        protected CDtWorkingFolderItem WorkingFolderItem
        {
            get { return m_workingFolderItem; }
        }

        /// <summary>
        /// ワーキングフォルダアイテム
        /// </summary>
        private CDtWorkingFolderItem m_workingFolderItem = null;
        #endregion //protected Property

        #region protected Method
        /// <summary>
        /// ターゲットのIDtViewItemInfoをセットする
        /// </summary>
        /// <param name="i_viewItemInfo">ビューアイテム情報</param>
        protected override void SetTargetViewItemInfo(IDtViewItemInfo i_viewItemInfo)
        {
            // Clearing FileItemLocation and TempFileItem drops any earlier location lookup, so
            // PrepareFileOpen takes its selected-item path. m_workingFolderItem becomes null when
            // the item is not a CDtWorkingFolderItem.
            ViewItemInfo = i_viewItemInfo;
            FileItemLocation = null;
            TempFileItem = null;
            m_workingFolderItem = ViewItemInfo as CDtWorkingFolderItem;
        }

        /// <summary>
        /// ファイルを開くの準備
        /// </summary>
        protected override CDtResultData PrepareFileOpen()
        {
            CDtResultData resultData = new CDtResultData();
            // The preview is cancelled on both paths, once the target item is known.
            // A null or empty location means the selected item is opened as it is.
            if (String.IsNullOrEmpty(FileItemLocation))
            {
                CancelPreview();
                // Thumbnail creation is queued only when every link from LogicViewModel down to
                // FileListData is present and the target is a working folder item. A null anywhere
                // in that chain just skips the queueing.
                if (LogicViewModel != null && LogicViewModel.Agent != null && LogicViewModel.Agent.Browser != null && LogicViewModel.Agent.Browser.Status != null && LogicViewModel.Agent.Browser.Status.FileListData != null && m_workingFolderItem != null)
                {
                    LogicViewModel.ThumbnailManager.AddCreateThumbnailQueue(m_workingFolderItem, LogicViewModel.Agent.Browser.Status.SelectedNavigationNode, LogicViewModel.Agent.Browser.Status.FileListData.FileListType);
                }

                // The open check is made on the item's leaf name, and its result is returned
                // unchanged.
                resultData = CheckFileOpen(ViewItemInfo.FileLeafName);
                return resultData;
            }

            // Only locations that CDtBrowserCheckUtility.IsIwc accepts are looked up. Any other
            // location returns NonSupport without touching the preview or the item fields.
            if (!CDtBrowserCheckUtility.IsIwc(FileItemLocation))
            {
                resultData.Result = DtResultType.NonSupport;
                return resultData;
            }

            //Ver.1.3-S
            CDtWorkingFolderItem locationWorkingFolderItem = new CDtWorkingFolderItem(FileItemLocation, null, null, null, DtTransferType.None, "CabinetPlugIn", null);
            // A bare item built from the location alone, with transfer type None and plug-in name
            // "CabinetPlugIn", is passed to CDtWorkingFolderIOHelper.GetItem. Its result replaces
            // both ViewItemInfo and m_workingFolderItem, so later steps see the looked-up item.
            CDtWorkingFolderItem targerWorkingFolderItem = CDtWorkingFolderIOHelper.GetItem(locationWorkingFolderItem, locationWorkingFolderItem.ThumbnailsRequest, false);
            ViewItemInfo = targerWorkingFolderItem;
            m_workingFolderItem = targerWorkingFolderItem;
            // CancelPreview runs only after ViewItemInfo is replaced, because it takes the preview
            // address from ViewItemInfo.
            CancelPreview();

            resultData = CheckFileOpen(ViewItemInfo.FileLeafName);
            // Address expansion starts only when the open check returns Success, and only on this
            // lookup path. The selected-item path never starts it.
            if (DtResultType.Success.Equals(resultData.Result))
            {
                StartAddressExpand();
            }

            return resultData;            
            //Ver.1.3-E
        }

        /// <summary>
        /// ダウンロード後のファイルパス等の処理
        /// (FileOpen時と関数を分けるためにPrivateからProtectedに変更した)
        /// </summary>
        protected override DtDownloadData GetDownloadReturnType(CDtResultData io_resultData)
        {
            DtDownloadData downloadReturnType = new DtDownloadData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                if (io_resultData == null)
                {
                    io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
                }

                // Only the main browser opens working folder items this way. Other browser types
                // get NonSupport and a DtDownloadData whose FilePath and IsExist were never set.
                if (!DtBrowserType.MainBrowser.Equals(LogicViewModel.Agent.Browser.Type))
                {
                    io_resultData.Result = DtResultType.NonSupport;
                    return downloadReturnType;
                }
                //ワーキングフォルダ内のファイルパスとアイテム情報取得
                String targetLocation = CDtAbstractItemWrapperHelper.ConvertToLocation(m_workingFolderItem.DocumentFilePath);
                FileItem = CDtCommonDataUtility.CreateFileItem(targetLocation);
                FileItem.FileSize = m_workingFolderItem.FileSize;
                FileItem.Modified = m_workingFolderItem.Modified;

                //戻り値設定
                downloadReturnType.FilePath = m_workingFolderItem.DocumentFilePath;
                // The working folder file is opened in place, with no copy made. If it is missing
                // from disk, the result becomes Error with message MG_FLV_0041 and error property
                // 101, and IsExist stays unset.
                if (!File.Exists(downloadReturnType.FilePath))
                {
                    CDtDefines.Logger.LogError("resultDownload.FilePath is not Found");
                    io_resultData.Result = DtResultType.Error;  //SystemError
                    io_resultData.ErrorType = DtResultErrorType.Error;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0041", CDtBrowserErrorCodeManager.Instance.GetProperty("101"));
                    return downloadReturnType;
                }
                downloadReturnType.IsExist = true;
            }
            finally
            {
                // The final result is logged in finally, so early returns are recorded too.
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", io_resultData.Result);
            }
            return downloadReturnType;
        }

        /// <summary>
        /// FileItemを開く
        /// </summary>
        protected override CDtResultData FileOpen(DtDownloadData i_downloadReturnType)
        {
            //Ver.3.0-S
            //抗弁機能のアイコンが表示されない処理への対応
            AnnotationEditorOpenable = CanOpenAnnotationEditor(FileOpenType, FileItem.Location);
            // Both flags are stored on the command, so a later CancelPreview call sees them and
            // keeps the preview.
            BinderEditorOpenable = CanOpenBinderEditor(FileItem.Location);
            //Ver.3.0-E

            CDtProcessMonitorData monitorData = new CDtProcessMonitorData(CheckOutMode, i_downloadReturnType.FilePath, RootNode, Cabinet, FileItem, LogicViewModel, new UpdateNavigationFileListViewDelegate(UpdateNavigationFileListView), NavigationTreeItem, NavigationTreeItem, ThumbnailsRequest);
            // ExecuteEditor opens the file at the item's address under the read-only mode set in
            // the constructor. The monitor data carries the tree, cabinet, FileItem and the
            // UpdateNavigationFileListView callback.
            return ExecuteEditor(monitorData, i_downloadReturnType, m_workingFolderItem.Address, false, null);
        }

        /// <summary>
        /// ファイルを開く完了後の処理
        /// </summary>
        protected override void CompFileOpen()
        {
            //ファイル開く後処理はオーバライドしない
            return;            
        }

        /// <summary>
        /// プレビューキャンセル
        /// </summary>
        protected override CDtResultData CancelPreview()
        {
            CDtWorkingFolderItem workingFolderItem = ViewItemInfo as CDtWorkingFolderItem;
            // Nothing is cancelled unless ViewItemInfo is a CDtWorkingFolderItem; otherwise an
            // empty result is returned.
            if (workingFolderItem != null && ViewItemInfo != null)
            {
                //Ver.3.0-S
                //抗弁機能のアイコンが表示されない処理への対応
                if (CDtBrowserCheckUtility.IsPdf(workingFolderItem.DocumentFilePath) || CDtBrowserCheckUtility.IsIwb(workingFolderItem.DocumentFilePath))
                {
                    // For documents that IsPdf or IsIwb accepts, the preview is left alone if
                    // either editor flag is already set or either editor can open the document
                    // path.
                    if (AnnotationEditorOpenable || BinderEditorOpenable || CanOpenAnnotationEditor(FileOpenType, workingFolderItem.DocumentFilePath) || CanOpenBinderEditor(workingFolderItem.DocumentFilePath))
                    {
                        return new CDtResultData();
                    }
                }
                //Ver.3.0-E

                //Ver.1.3-S
                CancelPreviewDelegate cancelPreviewDelegate = new CancelPreviewDelegate(cancelPreview);
                // The cancel is passed to Agent.Invoke at Normal priority, so it runs through the
                // agent's dispatcher, and its Boolean result is stored in IsPreviewCancel.
                IsPreviewCancel = (Boolean)LogicViewModel.Agent.Invoke(DispatcherPriority.Normal, cancelPreviewDelegate, ViewItemInfo.Address);
                //Ver.1.3-E
            }

            return new CDtResultData();
        }

        /// <summary>
        /// When the address is shown in the main preview window, any preview still loading there is
        /// cancelled first. A failure in that step is only logged, so the general FileOpen-type
        /// cancel below still runs and its result is returned.
        /// </summary>
        private Boolean cancelPreview(String i_address)
        {
            //Ver2.2-S
            if (DtPreviewWindow.MainWindow == ExecuteAgent.PreviewHelper.GetPreviewWindowType(i_address))
            {
                try
                {
                    CDtOutputCommandUtility.CancelPreviewForPreviewLoading(LogicViewModel, i_address);
                }
                catch (Exception e)
                {
                    CDtDefines.Logger.LogError("cancelPreview failed:{0} message={1}", MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, e.Message);
                }
            }
            //Ver2.2-E
            return CDtPreviewCommon.CancelPreview(LogicViewModel, LogicViewModel.Agent, DtPreviewCancelType.FileOpen, i_address);
        }
        #endregion protected Method
    }
}
