/*
 * Command that shows a downloaded file in a preview window. Execute starts the background worker
 * with m_parameter. The worker's result comes back to runWorkerCompletedDownloadFileHandler on
 * completion, and that handler either shows the preview (fax or normal) or cancels it. A result is
 * discarded when the worker was cancelled or Cancel was called; it also leads to cancelling the
 * preview when the selection no longer holds exactly one file or the other window already shows
 * the item. m_parameter is cleared at the end of each completion.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Command.Cabinet;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Configuration.SystemSettingsCommon;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// Info:プレビューウィンドウへダウンロードしたファイルを表示させるコマンドクラス
    /// </summary>
    public partial class CDtPreviewDownloadFileCommand : CDtCabinetActionCommandBase,
        IDtSearchResultActionCommand
    {
        #region Members
        /// <summary>
        /// Set by Cancel only when SupportsCancellation is true; the completion handler then drops
        /// the worker's result.
        /// </summary>
        private bool m_cancel;
        private CDtPreviewDownloadFileParameter m_parameter;
        private static CDtCabinetBusinessWorkerBase s_worker;
        /// <summary>
        /// The pages passed on to Show or ShowFaxView; the single-page constructor stores a
        /// one-element list here.
        /// </summary>
        private IList<int> m_pageList;
        /// <summary>
        /// Passed to every CancelPreview call, and used to choose the opposite window when checking
        /// whether the item is already previewed.
        /// </summary>
        private DtPreviewWindow m_previewWindowType;
        #endregion

        #region Properties

        /// <summary>
        /// 実行するエージェント
        /// </summary>
        public CDtUIAgent ExecuteAgent
        {
            get;
            set;
        }
        /// <summary>
        /// キャンセル可能かどうか
        /// </summary>
        public bool SupportsCancellation
        {
            get;
            set;
        }
        #endregion



        #region Constructors
        /// <summary>
        ///コンストラクタ
        /// </summary>
        /// <param name="i_logicViewModel">ロジック情報(View Model)</param>
        /// <param name="i_commandParameter">コマンドパラーメータ</param>
        /// <param name="i_navigationPaneDirectoryItem">Navigation対象のディレクトリ</param>
        /// <param name="i_item">プレビュー対象のアイテム</param>
        /// <param name="i_page">プレビュー対象のページ</param>
        /// <param name="i_previewWindow">プレビューウィンドウの種別</param>
        /// <param name="i_itemStatus">プレビュー対象のアイテムの状態</param>
        public CDtPreviewDownloadFileCommand(CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_navigationPaneDirectoryItem,
            IDtViewItemInfo i_item, int i_page, DtPreviewWindow i_previewWindow,
            DtPreviewItemStatus i_itemStatus) :
            this(i_logicViewModel, i_commandParameter, i_navigationPaneDirectoryItem, i_item,
                new List<int> { i_page }, i_previewWindow, i_itemStatus)
        {
        }

        /// <summary>
        ///コンストラクタ
        /// </summary>
        /// <param name="i_logicViewModel">ロジック情報(View Model)</param>
        /// <param name="i_commandParameter">コマンドパラーメータ</param>
        /// <param name="i_navigationPaneDirectoryItem">Navigation対象のディレクトリ</param>
        /// <param name="i_item">プレビュー対象のアイテム</param>
        /// <param name="i_pageList">プレビュー対象のページのリスト</param>
        /// <param name="i_previewWindow">プレビューウィンドウの種別</param>
        /// <param name="i_itemStatus">プレビュー対象のアイテムの状態</param>
        public CDtPreviewDownloadFileCommand(CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_navigationPaneDirectoryItem,
            IDtViewItemInfo i_item, IList<int> i_pageList, DtPreviewWindow i_previewWindow,
            DtPreviewItemStatus i_itemStatus) :
            this(i_logicViewModel, i_commandParameter,
                i_navigationPaneDirectoryItem, i_item, i_previewWindow, i_itemStatus)
        {
            // For example, the single-page constructor with page 3 stores the list {3}.
            m_pageList = i_pageList;
        }
        #endregion

        #region Methods
        /// <summary>
        /// コマンドを実行する
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.
                    LogPerformanceStart("PreviewDownloadFileCommand");

                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("Execute"));

                // m_parameter becomes e.Argument for the DoWork handler;
                // doWorkPreviewDownloadFileHandler turns a null or wrongly typed argument into a
                // Cancel result.
                Worker.RunWorkerAsync(m_parameter);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("Execute"));
            }
        }

        /// <summary>
        /// コマンドをキャンセルする（コマンド実行開始前のコマンドキャンセル用）
        /// </summary>
        public override void Cancel()
        {
            // キャンセル不可の場合キャンセル処理を行わない
            if (SupportsCancellation)
            {
                // The flag is set before base.Cancel so the completion handler ignores any result
                // that still arrives.
                m_cancel = true;
                base.Cancel();
            }
        }

        /// <summary>
        /// ファイルのダウンロード完了時呼ばれるイベントハンドラ
        /// </summary>
        /// <param name="sender">イベントセンダ</param>
        /// <param name="e"> ファイルをダウンロード完了時のイベント引数</param>
        private void runWorkerCompletedDownloadFileHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.
                    LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("runWorkerCompletedDownloadFileHandler"));

                // Tested before e.Result is read, because BackgroundWorker throws when Result is
                // read on a cancelled run.
                if (e.Cancelled || m_cancel)
                {
                    return;
                }

                if (ExecuteAgent.Browser == null)
                {
                    return;
                }

                CDtResultData result = e.Result as CDtResultData;
                if (result == null)
                {
                    return;
                }

                // A Cancel result closes the preview. A StorageServerLocked item is cancelled with
                // NoParentData and every other case with None.
                if (DtResultType.Cancel.Equals(result.Result))
                {
                    if (m_parameter != null)
                    {
                        if (DtPreviewItemStatus.StorageServerLocked.Equals(m_parameter.ItemStatus))
                        {
                            CDtPreviewCommon.CancelPreview(LogicViewModel, ExecuteAgent, DtPreviewCancelType.NoParentData, m_previewWindowType);
                        }
                        else
                        {
                            CDtPreviewCommon.CancelPreview(LogicViewModel, ExecuteAgent, DtPreviewCancelType.None, m_previewWindowType);
                        }
                    }
                    else
                    {
                        CDtPreviewCommon.CancelPreview(LogicViewModel, ExecuteAgent, DtPreviewCancelType.None, m_previewWindowType);
                    }
                    return;
                }

                IDtViewItemInfo viewItemInfo = null;
                CDtTreeItemViewModel curentCabinetViewModel = null;
                // Defaults to true and is narrowed only when the root view item is a cabinet, so
                // working folder previews allow upload.
                bool canUpload = true;
                bool isFaxPreview = false;

                if (m_parameter != null)
                {
                    viewItemInfo = m_parameter.ViewItemInfo;
                    curentCabinetViewModel = m_parameter.NavigationPaneDirectoryItem;
                    if (curentCabinetViewModel != null && curentCabinetViewModel.LogicalRootNode != null)
                    {
                        CDtCabinet cab = curentCabinetViewModel.LogicalRootNode.ViewItem as CDtCabinet;
                        if (cab != null)
                        {
                            canUpload = cab.CanUpload;
                        }
                    }
                    isFaxPreview = m_parameter.IsFaxPreview;
                }

                string filePath = null;
                IList<CDtItem> recipientList = null;
                object[] detail = result.DetailData as object[];
                // Expects the two-slot array built by the business worker; any other shape leaves
                // filePath null and the preview is cancelled at the else branch below.
                if (detail != null && detail.Length == 2)
                {
                    filePath = detail[0] as string;
                    recipientList = detail[1] as IList<CDtItem>;
                }

                if (filePath != null)
                {
                    // The selection may have changed while the download ran; anything other than
                    // exactly one selected file cancels the preview.
                    if (ExecuteAgent.Browser.Status.SelectedFileListItems.Count != 1)
                    {
                        CDtPreviewCommon.CancelPreview(LogicViewModel, ExecuteAgent, DtPreviewCancelType.None, m_previewWindowType);
                        return;
                    }
                    // ドラッグ中なら、表示の必要はないのでプレビューを終了する。
                    if (LogicViewModel.ActionCommandInvoker.CursorWaitSetting
                        && CDtDragDropManager.GetInstance().IsDoingDragDrop)
                    {
                        CDtDefines.Logger.LogComment(15U, "Drag And CursorWaitSetting. at {0}", GetType().Name + "." + CIwLogger.GetMethodName("runWorkerCompletedDownloadFileHandler"));
                        return;
                    }
                    // Picks the opposite window: MainWindow checks SearchWindow and SearchWindow
                    // checks MainWindow. Any other value checks None.
                    DtPreviewWindow type = DtPreviewWindow.None;
                    if (DtPreviewWindow.MainWindow.Equals(m_previewWindowType))
                    {
                        type = DtPreviewWindow.SearchWindow;
                    }
                    else if (DtPreviewWindow.SearchWindow.Equals(m_previewWindowType))
                    {
                        type = DtPreviewWindow.MainWindow;
                    }
                    // Browser or Searchのプレビューが表示されているか確認する
                    bool isShow = ExecuteAgent.PreviewHelper.
                        CheckPreview(viewItemInfo, type);

                    // An item already previewed in the other window is not shown a second time
                    // here; the preview is cancelled with NoParentData.
                    if (isShow)
                    {
                        CDtPreviewCommon.CancelPreview(LogicViewModel, ExecuteAgent, DtPreviewCancelType.NoParentData, m_previewWindowType);
                        return;
                    }

                    // Cabinetツリー上にファイルが存在しない、
                    // または権限が無くてアイテムにアクセスできない場合
                    if (curentCabinetViewModel == null || curentCabinetViewModel.LogicalRootNode == null)
                    {
                        return;
                    }

                    // Fax previews also get the recipient list from slot 1 of the result, which
                    // may be null.
                    if (isFaxPreview)
                    {
                        ExecuteAgent.PreviewHelper.
                            ShowFaxView(viewItemInfo, curentCabinetViewModel.LogicalRootNode.ViewItem,
                            filePath, m_pageList, canUpload, recipientList);
                        return;
                    }

                    // プレビューの表示
                    ExecuteAgent.PreviewHelper.
                        Show(viewItemInfo, curentCabinetViewModel.LogicalRootNode.ViewItem,
                        filePath, m_pageList, canUpload);
                }
                else
                {
                    CDtPreviewCommon.CancelPreview(LogicViewModel, ExecuteAgent, DtPreviewCancelType.None, m_previewWindowType);
                }
            }
            finally
            {
                // Runs on every exit, so a later Execute on this instance passes a null argument
                // unless m_parameter is set again.
                m_parameter = null;
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("runWorkerCompletedDownloadFileHandler"));
            }
        }

        /// <summary>
        /// 業務ロジックのBackgroundWorker情報を取得する
        /// </summary>
        /// <returns>処理ごとのBackgroundWorker</returns>
        private static CDtPreviewDownloadFileBusinessWorker getBusinessWorker()
        {
            // A new worker is made on every call; it is never shared.
            return new CDtPreviewDownloadFileBusinessWorker();
        }
        #endregion
    }
}
