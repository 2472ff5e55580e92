/*
 * Edits a single working folder PDF through the CDtPdfDeleteCommand flow and writes the result
 * back into the item's own document file. Execute chooses a path from the browser's edit-preview
 * status. Without edit preview, it shows a progress dialog and runs the page-control work; with
 * edit preview, it runs the edit work under its own completion handler. The overrides all act on
 * TargetViewItemInfoList[0]: PrepareControlPdf readies it and makes a temp folder, UploadPdf
 * copies flagged result files over it and refreshes its info and thumbnail, and
 * UpdateDocumentMonitor reports it as updated.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Command.Output
{
    /// <summary>
    /// 選択中ワーキングフォルダPDFに対するページ削除、ページ挿入、ページ保存を実行するクラスです。
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtWorkingFolderItemPdfDeleteCommand : CDtPdfDeleteCommand
    {
        #region Constructor
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_parentNavigationTreeItem">親ナビゲーションツリーアイテム</param>
        /// <param name="i_workingFolderItem">ワーキングフォルダアイテム</param>
        public CDtWorkingFolderItemPdfDeleteCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationTreeItem, CDtWorkingFolderItem i_workingFolderItem)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                // The later overrides read index 0 of this list, so this item becomes the
                // command's single target.
                TargetViewItemInfoList.Add(i_workingFolderItem);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        #endregion Constructor

        #region Protected Property
        /// <summary>
        /// ポーリングによるファイル操作状態の確認を行うかを設定します。
        /// </summary>
        protected override bool IsCheckoutError
        {
            get
            {
                // Fixed at false for working folder items, whatever the base class would report.
                return false;
            }
        }
        #endregion

        #region Public Method
        /// <summary>
        /// コマンドを非同期で実行するメソッドです。
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                // The edit-preview flag is read once and kept in IsEditPreview, so a status change
                // during the run doesn't switch paths.
                IsEditPreview = LogicViewModel.Agent.Browser.Status.IsEditPreview;
                if (!IsEditPreview)
                {
                    Object[] argument = new Object[]
                    {
                        null
                        , null
                        , new RoutedEventHandler(CopyDialogCancelButtonClickEventHandler)
                        , Worker
                        , CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0027")
                    };
                    CDtDialogData dialogData = new CDtDialogData(OwnerWindowInfo.OwnerWindow
                        , CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0026")
                        , null
                        , argument);
                    // The dialog exists before the worker starts, so progress events have a
                    // ProgressDialog to refer to.
                    ProgressDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(Dialog.CDtCopyDialog), dialogData);

                    Worker.ProgressChanged += ProgressChangedEventHandler;
                    Worker.RunWorkerCompleted += CompletedEventHandler;
                    Worker.DoWork += DoControlPdfWorkEventHandler;
                }
                else
                {
                    // In edit-preview mode, no progress dialog is made and no progress handler is
                    // attached.
                    Worker.RunWorkerCompleted += EditPdfCompletedEventHandler;
                    Worker.DoWork += DoEditPdfWorkEventHandler;
                }
                // Both paths start the same Worker only after their handlers are attached.
                Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        #endregion //Public Method

        #region Overridden Method
        /// <summary>
        /// ページ操作の対象となるPDFを作成します
        /// </summary>
        /// <returns>処理結果</returns>
        protected override CDtResultData PrepareControlPdf()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                // ClearQueueAndGetItem runs for the single target before the temp folder is made.
                // CreateTempFolder's result is returned as the outcome of preparation.
                CDtPdfDivideCommand.ClearQueueAndGetItem(LogicViewModel, NavigationTreeItem, Cabinet, TargetViewItemInfoList[0], LogicViewModel.CabinetPlugInDataManager);
                return CreateTempFolder();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// doUploadPdf
        /// </summary>
        protected override DtResultLoopType UploadPdf(IDtViewItemInfo i_viewItemInfo, CDtResultData io_resultData)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                if (io_resultData == null)
                {
                    io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
                }

                // BeginInvoke queues the dialog at Send priority without waiting, so the loop
                // below goes on at once.
                LogicViewModel.Agent.BeginInvoke(new ShowBrowserDialogDelegate(ShowCopyDialog), DispatcherPriority.Send);

                // TargetFilePathList and TargetFileForceList are read by the same index, so the
                // flag list must be at least as long as the path list. For example, with paths [a,
                // b] and flags [false, true], only b is copied.
                for (int i = 0; i < TargetFilePathList.Count; i++)
                {
                    String item = TargetFilePathList[i];

                    if (TargetFileForceList[i])
                    {
                        CDtWorkingFolderItem newItem = TargetViewItemInfoList[0] as CDtWorkingFolderItem;

                        // Progress is reported as 40 along with the item's leaf name.
                        Worker.ReportProgress(40, newItem.FileLeafName);

                        //Ver.1.3-S
                        CIwFile.Copy(item, newItem.DocumentFilePath, true);
                        // After the copy overwrites DocumentFilePath, the item is read again so
                        // its details match the new file. It then gets a thumbnail request value
                        // and replaces the old entry in ViewItemInfoList before its thumbnail is
                        // set. Each flagged path targets the same file, so the last one copied
                        // remains.
                        newItem = CDtWorkingFolderIOHelper.GetItem(newItem, newItem.ThumbnailsRequest, true) as CDtWorkingFolderItem;
                        newItem.ThumbnailsRequest = CDtCabinetActionCommandUtility.SetThumbnailRequestValue(LogicViewModel.Agent);
                        ViewItemInfoList.UpdateFileInfo(newItem);
                        setThumbnail(newItem);
                        //Ver.1.3-E
                    }
                }

                CDtDefines.Logger.LogComment(15u, "PdfDelete:{0} at {1}", TargetViewItemInfoList[0].Address, this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
            finally
            {
                // io_resultData is logged as it stands. This method never changes its Result.
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Result = {0}", io_resultData.Result);
            }

            // Always Proceed, whatever the loop did.
            return DtResultLoopType.Proceed;
        }

        /// <summary>
        /// UpdateDocumentMonitor
        /// </summary>
        protected override void UpdateDocumentMonitor()
        {
            // The base update runs first. The working folder item is then reported to the monitor
            // window as Updated, keyed by its MetaDataFilePath with its leaf name as the value.
            base.UpdateDocumentMonitor();
            CDtWorkingFolderItem workingFolderItem = TargetViewItemInfoList[0] as CDtWorkingFolderItem;
            // If the first target is not a working folder item, only the base update happens.
            if (workingFolderItem != null)
            {
                System.Collections.Generic.Dictionary<String, String> locationNamePairList = new System.Collections.Generic.Dictionary<string, string>();
                locationNamePairList.Add(workingFolderItem.MetaDataFilePath, workingFolderItem.FileLeafName);

                CDtMonitorTargetUpdate.UpdateMonitorWindowForWorkingFolder(LogicViewModel, locationNamePairList, DtNewArrivalUpdateDataTypes.Updated);
            }
        }
        #endregion //Overridden Method
    }
}
