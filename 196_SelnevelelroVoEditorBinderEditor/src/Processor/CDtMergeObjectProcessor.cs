/*
 * Runs a page layout change on a list of pages in the background while a modal progress dialog is
 * shown, then reports the result. Callers first narrow the selection with the two static helpers:
 * one caps the pages at 100 after asking the user, the other lists pages that lack the Decompose
 * edit flag so they are skipped. MergeObjectLayout then builds the command and cancellation source
 * and stores the page count, skip list, prior selection and notification suppressor in fields. It
 * blocks view updates, starts a BackgroundWorker and shows the dialog; the worker handlers run the
 * command, feed progress into the dialog and, on completion, close it, hand the command on for
 * undo/redo, call the completion callback and show a summary. When the completion handler closes
 * the dialog, ChangedState listeners see Preparing, Runing, Exited (unless the worker failed),
 * Completed and then Finished.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Windows.Input;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.Editor.Binder.Editor.AgentClient.DocumentEdit;
using Selnevel.elroVo.Editor.Binder.Editor.Dialog.MergeObjectLayout;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;
using Selnevel.elroVo.Editor.Binder.Editor.Resources;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Selection;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Exceptions;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Binder.Editor.Processor
{
    /// <summary>
    /// JPEGページレイアウト変更処理管理クラスです。
    /// </summary>
    internal class CDtMergeObjectProcessor : IDisposable
    {
        /// <summary>
        /// JPEGページレイアウト変更状態通知デリゲート型
        /// </summary>
        /// <param name="i_state">JPEGページレイアウト変更状態</param>
        internal delegate void ChangedStateDelegate(DtMergeObjectLayoutState i_state);

        /// <summary>
        /// JPEGページレイアウト変更状態クラス
        /// </summary>
        public enum DtMergeObjectLayoutState
        {
            /// <summary>
            /// なし
            /// </summary>
            None, 

            /// <summary>
            /// 準備中
            /// </summary>
            Preparing, 

            /// <summary>
            /// 処理中
            /// </summary>
            Runing, 

            /// <summary>
            /// 終了開始しました
            /// </summary>
            Exited, 

            /// <summary>
            /// 終了処理完了後
            /// </summary>
            Completed, 

            /// <summary>
            /// メッセージ表示完了後
            /// </summary>
            Finished
        }

        /// <summary>
        /// JPEGページレイアウト変更状態通知デリゲート
        /// </summary>
        internal ChangedStateDelegate ChangedState;

        /// <summary>
        /// ログに出力するソース名称
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtMergeObjectProcessor";

        /// <summary>JPEGページレイアウト変更処理可能な上限ページ数</summary>
        private const int mergeObjectLayoutLimitPageCount = 100;

        /// <summary>リソースの開放が終了したかを表すフラグ</summary>
        private bool m_disposed;

        /// <summary>ファサード呼び出しアクセスエージェント</summary>
        private CDtFacadeAccessAgent m_facadeAccessAgent;

        /// <summary>ドキュメントに変更があったことを通知するためのデリゲート</summary>
        private NotifyChangeCommandCallback m_notifyChangeCommand;

        /// <summary>
        /// 編集制御の可否を変更する前に更新情報を保存するかを通知するデリゲート
        /// </summary>
        private ChangeCanUpdateViewCallBack m_changeCanUpdateView;

        /// <summary>ドキュメントViewModel</summary>
        private CDtDocumentViewModel m_documentViewModel;

        /// <summary>ページレイアウト変更処理進捗状況表示ダイアログ</summary>
        private CDtMergeObjectProgressDialog m_mergeObjectProgressDialog;

        /// <summary>ページデータの更新処理コマンド</summary>
        private CDtMergeObjectLayoutCommand m_mergeObjectCommand;

        /// <summary>操作中止を非同期処理へ通知するCancellationTokenSource</summary>
        private CancellationTokenSource m_cancellationTokenSource;

        /// <summary>jpegページレイアウト変更完了時の処理を追加するデリゲート</summary>
        private System.Action<CDtSelectionCompositionSet, CDtBinderUndoRedoEditResult>
            m_mergeObjectLayoutCompletedCallback;

        /// <summary>
        /// リソースマネージャーオブジェクト
        /// </summary>
        private CDtResourceManager m_resourceManager;

        /// <summary>実行前の対象ページ数</summary>
        private int m_targetPageCount;

        /// <summary>スキップするページのリスト。</summary>
        private IList<int> m_skipPageIndexList;

        /// <summary>実行前 ページ選択状態</summary>
        private CDtSelectionCompositionSet m_previousSelectionSet;

        /// <summary>
        /// プロパティ変更通知抑制オブジェクト
        /// JPEGレイアウト変更履歴設定が完了するまで、ページプロパティ情報に対する各要素の変更通知を抑制
        /// </summary>
        internal CDtPagePropertyChangedDisabled m_pagePropertyChangedDisabled;

        #region Constructor/Destructor
        /// <summary>
        /// デフォルトコンストラクタです
        /// </summary>
        private CDtMergeObjectProcessor()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// 引数がnullの場合に発生する
        /// </exception> 
        public CDtMergeObjectProcessor(
            CDtFacadeAccessAgent i_facadeAccessAgent,
            NotifyChangeCommandCallback i_notifyChangeCommand,
            ChangeCanUpdateViewCallBack i_changeCanUpdateView,
            CDtDocumentViewModel i_documentViewModel,
            System.Action<CDtSelectionCompositionSet, CDtBinderUndoRedoEditResult> i_mergeObjectLayoutCompletedCallback,
            CDtResourceManager i_resourceManager)
        {
            // The try/finally makes the end-of-function log entry appear even when an argument
            // check below throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtMergeObjectProcessor.CDtMergeObjectProcessor", 
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}",
                    i_facadeAccessAgent, i_notifyChangeCommand, i_changeCanUpdateView, i_documentViewModel, i_mergeObjectLayoutCompletedCallback, i_resourceManager);

                #region 引数チェック
                // Every required argument is checked before any field is assigned, so a failed
                // check leaves no half-built instance. Each failure is logged and then rethrown as
                // ArgumentNullException. i_changeCanUpdateView is not checked and may be null;
                // callChangeCanUpdateView guards against that.
                if (i_facadeAccessAgent == null)
                {
                    ArgumentNullException argumentError =
                        new ArgumentNullException("i_facadeAccessAgent");

                    CDtDefines.Logger.LogError(
                        "{0}", argumentError.Message);

                    throw argumentError;
                }

                if (i_notifyChangeCommand == null)
                {
                    ArgumentNullException argumentError =
                        new ArgumentNullException("i_notifyChangeCommand");

                    CDtDefines.Logger.LogError(
                        "{0}", argumentError.Message);

                    throw argumentError;
                }

                if (i_documentViewModel == null)
                {
                    ArgumentNullException argumentError =
                        new ArgumentNullException("i_documentViewModel");

                    CDtDefines.Logger.LogError(
                        "{0}", argumentError.Message);

                    throw argumentError;
                }

                if (i_mergeObjectLayoutCompletedCallback == null)
                {
                    ArgumentNullException argumentError =
                        new ArgumentNullException("i_mergeObjectLayoutCompletedCallback");

                    CDtDefines.Logger.LogError(
                        "{0}", argumentError.Message);

                    throw argumentError;
                }

                if (i_resourceManager == null)
                {
                    ArgumentNullException argumentError =
                        new ArgumentNullException("i_resourceManager");

                    CDtDefines.Logger.LogError(
                        "{0}", argumentError.Message);

                    throw argumentError;
                }
                #endregion

                // These fields are shared by MergeObjectLayout and the worker handlers, which run
                // later and reach the collaborators only through them.
                m_facadeAccessAgent = i_facadeAccessAgent;
                m_notifyChangeCommand = i_notifyChangeCommand;
                m_changeCanUpdateView = i_changeCanUpdateView;
                m_documentViewModel = i_documentViewModel;
                m_mergeObjectLayoutCompletedCallback = i_mergeObjectLayoutCompletedCallback;
                m_resourceManager = i_resourceManager;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtMergeObjectProcessor.CDtMergeObjectProcessor", null);
            }
        }
        #endregion

        #region Dispose
        /// <summary>
        /// 解放処理
        /// </summary>
        public void Dispose()
        {
            // Passing true also releases the managed cancellation source; the finalizer call is
            // suppressed afterwards because nothing is left for it to do.
            Dispose(true);

            // ファイナライザを呼ばす
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 解放処理
        /// </summary>
        /// <param name="i_isDisposing">
        /// マネージ(自身が作成したオブジェクト)も開放するかどうか
        /// </param>
        protected virtual void Dispose(bool i_isDisposing)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtMergeObjectProcessor.Dispose", "Argument1 = {0}", i_isDisposing);

                // m_disposed turns a second Dispose call into a no-op.
                if (!m_disposed)
                {
                    if (i_isDisposing)
                    {
                        // Only the cancellation source is released here. Setting the field to null
                        // keeps later checks from touching a disposed instance.
                        if (m_cancellationTokenSource != null)
                        {
                            m_cancellationTokenSource.Dispose();
                            m_cancellationTokenSource = null;
                        }
                    }

                    // The flag is set whether or not i_isDisposing is true, so a finalizer-path
                    // call also counts as disposal.
                    m_disposed = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtMergeObjectProcessor.Dispose");
            }
        }
        #endregion Dispose

        #region JPEGページレイアウト変更処理可能ページ数取得
        /// <summary>
        /// JPEGページレイアウト変更処理可能ページ数取得処理
        /// <para>
        /// 指定する選択ページ数が100ページを超える場合の処理を定義する。
        /// </para>
        /// <para>
        /// 指定する選択ページ数が
        /// </para>
        /// <para>
        /// ・1ページ以下の場合
        /// </para>
        /// <para>
        /// 全ページを対象とするかの確認メッセージを表示する。
        /// </para>
        /// <para>
        /// YESが選択された場合
        /// </para>
        /// <para>
        /// 全ページを対象とし、NOならば中止する。
        /// </para>
        /// <para>
        ///  ・100ページ以下の場合
        ///  そのまま処理を実行する。
        /// </para>
        /// <para>
        ///  ・100ページを越える場合
        /// </para>
        ///  確認メッセージを表示する。
        /// <para>
        /// YESが選択された場合
        /// </para>
        /// <para>
        /// 100ページ分まで、JPEGページレイアウト変更処理を実行する。
        /// ページ番号の小さい順に100ページ分
        /// </para>
        ///  <para>
        /// NOの場合はJPEGページレイアウト変更を中止する
        ///  </para>
        /// </summary>
        /// <param name="i_taregetPageIndexList">選択ページリスト</param>
        /// <param name="i_pageCount">全ページ数</param>
        /// <returns>JPEGページレイアウト変更処理可能ページ数リスト</returns>
        internal static IList<int> RoundsMergeObjectLayoutPossiblePageList(IList<int> i_taregetPageIndexList, int i_pageCount)
        {
            // Stays null when the user answers No to either confirmation. A null return therefore
            // means cancel, and a non-null list means the pages to process.
            IList<int> roundsPageIndexList = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtMergeObjectProcessor.RoundsMergeObjectLayoutPossiblePageList",
                                                   "Argument1 = {0} : Argument2 = {1}",
                                                   i_taregetPageIndexList,
                                                   i_pageCount);

                // Starts as Yes so that a selection of two to 100 pages skips both prompts and is
                // returned unchanged.
                DtMessageResult confirmationResult = DtMessageResult.Yes;

                // 引数の選択ページ
                List<int> selectPageList = new List<int>(i_taregetPageIndexList);

                // Zero or one selected page is not used as is. The user is asked (MG_BND_0135)
                // whether to take the whole document instead.
                if (selectPageList.Count <= 1)
                {
                    // JPEGページレイアウト変更
                    confirmationResult = CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0135", string.Empty);

                    // On Yes the selection is replaced by page indexes 0, 1, 2 … up to i_pageCount
                    // - 1.
                    if (confirmationResult == DtMessageResult.Yes)
                    {
                        // ページ数が1以下の場合は全ページ対象にする
                        selectPageList.Clear();
                        // The loop stops at 101 entries rather than 100. One page past the limit
                        // is enough to trigger the over-limit prompt below without filling a list
                        // with every page; for example, i_pageCount = 250 yields indexes 0–100.
                        for (int index = 0; index < i_pageCount; index++)
                        {
                            selectPageList.Add(index);

                            // Checked after Add, so the list ends at 101 entries whenever the
                            // document has more than 100 pages.
                            if (selectPageList.Count > mergeObjectLayoutLimitPageCount)
                            {
                                break;
                            }
                        }
                    }
                }

                // Reached with Yes either from the initial value or from the all-pages prompt; a
                // No there ends the method with a null result.
                if (confirmationResult == DtMessageResult.Yes)
                {
                    // 100ページより大きいか
                    if (selectPageList.Count > mergeObjectLayoutLimitPageCount)
                    {
                        // The prompt text receives 101 and 100, built from the limit constant so
                        // the message follows any change to it.
                        string totalPageStr = (mergeObjectLayoutLimitPageCount + 1).ToString(CultureInfo.CurrentCulture);
                        string changePageStr = mergeObjectLayoutLimitPageCount.ToString(CultureInfo.CurrentCulture);

                        // Shown only when more than 100 pages remain, whether they were selected
                        // directly or produced by the all-pages branch.
                        confirmationResult = CDtMessageBox.ShowMessageBox(
                            CDtUIUtility.GetCurrentThreadWindow(),
                            "MG_BND_0133",
                            totalPageStr,
                            changePageStr);

                        // はい(Yes)は100ページまで、いいえ（No)は処理を中止
                        if (confirmationResult == DtMessageResult.Yes)
                        {
                            // Sorting first makes the cut keep the lowest page indexes. For
                            // example, a selection of {150, 3, 99, …} with 120 entries keeps the
                            // 100 smallest indexes in ascending order.
                            selectPageList.Sort();
                            IList<int> sortList = new List<int>(selectPageList);
                            selectPageList.Clear();

                            // Safe to index up to 99 because this branch runs only when the list
                            // holds more than 100 entries.
                            for (int index = 0; index < mergeObjectLayoutLimitPageCount; index++)
                            {
                                selectPageList.Add(sortList[index]);
                            }

                            // A fresh copy is returned, so the caller's list is never the one that
                            // was sorted or trimmed.
                            roundsPageIndexList = new List<int>(selectPageList);
                        }
                    }
                    else
                    {
                        // Two to 100 pages, or an all-pages list of at most 100, pass through in
                        // their original order without sorting.
                        roundsPageIndexList = new List<int>(selectPageList);
                    }
                } 
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtMergeObjectProcessor.RoundsMergeObjectLayoutPossiblePageList",
                                                 "Return = {0}",
                                                 roundsPageIndexList);
            }

            // Returned after the finally block has logged it, so the log shows the same list, or
            // null, that the caller receives.
            return roundsPageIndexList;
        }
        #endregion

        #region JPEGページレイアウト変更対象外ページリストの作成
        /// <summary>
        /// JPEGページレイアウト変更対象外ページリストの作成
        /// JPEGページレイアウト変更ができないページを対象外とします。
        /// </summary>
        /// <param name="i_cacheManager">ビンダーキャッシュデータ</param>
        /// <param name="i_targetPageIndexList">JPEGページレイアウト変更対象ページ</param>
        /// <returns>JPEGページレイアウト変更対象外ページリスト</returns>
        internal static IList<int> GetSkipMergeObjectLayoutPageIndexList(CDtBinderCacheDataManager i_cacheManager, IList<int> i_targetPageIndexList)
        {
            // Stays null only if the loop throws; otherwise the caller always gets a list, empty
            // when no page is skipped.
            IList<int> skipPageIndexList = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtMergeObjectProcessor.GetSkipMergeObjectLayoutPageIndexList",
                                                   "Argument1 = {0} : Argument2 = {1}",
                                                   i_cacheManager,
                                                   i_targetPageIndexList);

                // Every target page is tested and the result keeps the caller's order; target
                // pages that appear twice are tested and listed twice.
                skipPageIndexList = new List<int>();

                foreach (int index in i_targetPageIndexList)
                {
                    // The edit-permission value is treated as bit flags. A page is skipped unless
                    // the Decompose bit is set, whatever other bits it has; a page whose value has
                    // Decompose plus other bits is kept, and one without Decompose is listed.
                    if ((i_cacheManager.GetPagePossibleEdit(index) & 
                        Selnevel.elroVo.DocumentModel.DesktopDocumentModel.DtPagePossibleEdit.Decompose) != Selnevel.elroVo.DocumentModel.DesktopDocumentModel.DtPagePossibleEdit.Decompose)
                    {
                        skipPageIndexList.Add(index);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtMergeObjectProcessor.GetSkipMergeObjectLayoutPageIndexList",
                                                 "Return = {0}",
                                                 skipPageIndexList);
            }

            return skipPageIndexList;
        }
        #endregion

        #region JPEGページレイアウト変更処理
        /// <summary>
        /// JPEGページレイアウト変更処理を実行します。
        /// </summary>
        /// <param name="i_targetPageIndexList">JPEGページレイアウト変更対象ページリスト</param>
        /// <param name="i_skipPageIndexList">JPEGページレイアウト変更スキップ対象ページリスト</param>
        /// <param name="i_cacheManager">ビンダーキャッシュデータ</param>
        /// <param name="io_propertyChangedDisabledObject">プロパティ変更通知抑制オブジェクト</param>
        internal void MergeObjectLayout(IList<int> i_targetPageIndexList, IList<int> i_skipPageIndexList, CDtBinderCacheDataManager i_cacheManager, CDtPagePropertyChangedDisabled io_propertyChangedDisabledObject)
        {
            // Set to true only after view updates have been turned off, so the finally block
            // re-enables them only if this method disabled them.
            bool isHandledSetUnSetCanUpdateView = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtMergeObjectProcessor.MergeObjectLayout",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_targetPageIndexList, i_skipPageIndexList, i_cacheManager, io_propertyChangedDisabledObject);

                #region 引数チェック
                // The list must be non-null and non-empty, because its first entry becomes the
                // focus item of the saved selection below.
                if (i_targetPageIndexList == null)
                {
                    throw new ArgumentNullException("i_targetPageIndexList");
                }

                if (i_targetPageIndexList.Count == 0)
                {
                    throw new ArgumentException("i_targetPageIndexListのCountが0です");
                }

                if (i_cacheManager == null)
                {
                    throw new ArgumentNullException("i_cacheManager");
                }
                #endregion

                // ページ編集状態変更状態通知
                // 準備中通知
                if (ChangedState != null)
                {
                    // Listeners are told before any object is created, so they can react even if a
                    // later step throws.
                    ChangedState(DtMergeObjectLayoutState.Preparing);
                }

                // ProgressDialog表示前に背景でProcessing処理を実行
                using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                {
                    // Handlers are attached before RunWorkerAsync. DoWork runs on a pool thread;
                    // ProgressChanged and RunWorkerCompleted are raised through the
                    // synchronization context captured when the worker starts, normally the UI
                    // thread.
                    backgroundWorker.DoWork += mergeObjectLayoutDoWorkEventHandler;
                    backgroundWorker.ProgressChanged += mergeObjectLayoutProgressChangedEventHandler;
                    backgroundWorker.RunWorkerCompleted += mergeObjectLayoutRunWorkCompletedEventHandler;
                    // Actual stopping is signalled through the CancellationTokenSource handed to
                    // both the command and the dialog; DoWork itself only reads the dialog's
                    // IsCanceled flag.
                    backgroundWorker.WorkerSupportsCancellation = true;
                    // Required for ReportProgress, which mergeObjectLayoutProgressChanged calls;
                    // without it, BackgroundWorker throws InvalidOperationException.
                    backgroundWorker.WorkerReportsProgress = true;

                    // JPEGページレイアウト変更情報の作成
                    CDtMergeObjectLayoutInfo mergeObjectLayoutInfo =
                        new CDtMergeObjectLayoutInfo(
                            mergeObjectLayoutProgressChanged,
                            i_targetPageIndexList,
                            i_skipPageIndexList);

                    // A new source is created for each run and disposed in this method's finally
                    // block, so a token is never reused across runs.
                    m_cancellationTokenSource = new CancellationTokenSource();

                    // JPEGページレイアウト変更コマンドを生成
                    m_mergeObjectCommand = new CDtMergeObjectLayoutCommand(
                        m_documentViewModel,
                        m_facadeAccessAgent,
                        mergeObjectLayoutInfo,
                        m_cancellationTokenSource.Token);

                    // 実行前の対象ページ数を保持
                    m_targetPageCount = i_targetPageIndexList.Count;

                    // スキップしたページを保持
                    m_skipPageIndexList = i_skipPageIndexList;

                    // 実行前の選択状態を取得
                    m_previousSelectionSet =
                        CDtSelectionCompositionSet.Create(DtItemType.Page,
                                                          new List<int>(i_targetPageIndexList),
                                                          i_cacheManager.GetChapterPageCountList(),
                                                          new CDtItemTypeIndexPair(DtItemType.Page, i_targetPageIndexList[0]));

                    // The suppression object is kept so that showDeletePageMessage can dispose it
                    // once the result has been applied, letting property notifications resume.
                    m_pagePropertyChangedDisabled = io_propertyChangedDisabledObject;

                    // Must run after m_targetPageCount and m_cancellationTokenSource are set,
                    // since the dialog reads both for its progress maximum and its cancel button.
                    createMergeObjectProgressDialog(backgroundWorker);

                    // View updates stay off for the whole run. The completion handler turns them
                    // back on, and the finally block below does so again.
                    callChangeCanUpdateView(false);

                    // Set only after the disable call returns, so an exception before or inside it
                    // does not trigger a re-enable the method never needed.
                    isHandledSetUnSetCanUpdateView = true;

                    // ページ編集状態変更状態通知
                    // 処理中通知
                    if (ChangedState != null)
                    {
                        // Runing is sent just before the worker starts; Preparing covered the
                        // setup above.
                        ChangedState(DtMergeObjectLayoutState.Runing);
                    }

                    // The worker starts before ShowDialog. The modal dialog's message loop then
                    // delivers the progress and completion events, and the completion handler's
                    // Close is what lets ShowDialog return.
                    backgroundWorker.RunWorkerAsync();
                    // Blocks until the dialog is closed. The using block then disposes the worker,
                    // and the finally block runs after the completion handler has finished.
                    m_mergeObjectProgressDialog.ShowDialog();
                }
            }
            catch(Exception error)
            {
                // 予想外のエラーが発生した場合
                // 処理経過画面を閉じる。
                // エラーに対しての対応は呼び出し元で行います。
                if (m_mergeObjectProgressDialog != null)
                {
                    // Closes the dialog if it was already created, so a failure does not leave it
                    // open; the exception is then logged and rethrown to the caller.
                    m_mergeObjectProgressDialog.Close();
                }

                CDtDefines.Logger.LogErrorException(error);
                // A bare throw keeps the original stack trace for the caller that handles the
                // error.
                throw;
            }
            finally
            {
                // Disposed on every path, including failure. The field itself is not cleared here.
                if (m_cancellationTokenSource != null)
                {
                    m_cancellationTokenSource.Dispose();
                }

                // Re-enables view updates if this method disabled them, even when the run threw.
                if (isHandledSetUnSetCanUpdateView)
                {
                    callChangeCanUpdateView(true);
                }

                // ページ編集状態変更状態通知
                // 終了後通知
                if (ChangedState != null)
                {
                    // Finished is always the last state this method sends, after the completion
                    // handler's Exited and Completed.
                    ChangedState(DtMergeObjectLayoutState.Finished);
                }

                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtMergeObjectProcessor.MergeObjectLayout");
            }
        }
        #endregion

        #region JPEGページレイアウト変更処理用ハンドラ

        /// <summary>
        /// JPEGページレイアウト変更処理DoWorkEventHandler処理
        /// </summary>
        /// <exception cref="CDtFacadeUpdateException">
        /// 編集処理に失敗した場合に発生する
        /// </exception>
        private void mergeObjectLayoutDoWorkEventHandler(object i_sender, DoWorkEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtMergeObjectProcessor.mergeObjectLayoutDoWorkEventHandler",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_sender, i_args);

                // JPEGページレイアウト変更コマンドを実行する
                i_args.Result = CDtExecutor.Execute(m_mergeObjectCommand);

                // JPEGページレイアウト変更処理中止
                if (m_mergeObjectProgressDialog.Data.IsCanceled)
                {
                    // Setting Cancel makes the completion event report Cancelled = true. The
                    // completion handler must then avoid reading Result, because
                    // RunWorkerCompletedEventArgs.Result throws in that case.
                    i_args.Cancel = true;
                }
            }
            catch (Exception error)
            {
                CDtDefines.Logger.LogErrorException(error);
                // Rethrown so that BackgroundWorker captures the exception and passes it to the
                // completion handler as i_args.Error.
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtMergeObjectProcessor.mergeObjectLayoutDoWorkEventHandler");
            }
        }

        /// <summary>
        /// JPEGページレイアウト変更処理により処理結果が変更されたタイミングで通知されるデリゲートメソッドです。
        /// </summary>
        /// <param name="i_progress">進捗状況を示すパーセンテージ</param>
        /// <param name="i_canCancel">中止ボタンが押下可能かどうか</param>
        private void mergeObjectLayoutProgressChanged(int i_progress, bool i_canCancel)
        {
            // Called by the command through CDtMergeObjectLayoutInfo. ReportProgress moves the
            // value and the cancel flag to the ProgressChanged handler, which updates the dialog
            // on the context the worker captured.
            m_mergeObjectProgressDialog.Data.BackgroundWorker.ReportProgress(i_progress, i_canCancel);
        }

        /// <summary>
        /// JPEGページレイアウト変更処理ProgressChangedEventHandler処理
        /// </summary>
        private void mergeObjectLayoutProgressChangedEventHandler(object i_sender, ProgressChangedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtMergeObjectProcessor.mergeObjectLayoutProgressChangedEventHandler",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_sender, i_args);

                // キャンセル可否の設定
                if (i_args.UserState.GetType().Equals(typeof(bool)))
                {
                    // The user state carries the command's can-cancel flag from
                    // mergeObjectLayoutProgressChanged; when it is not a bool, the cancel button
                    // keeps its current state.
                    bool userState = (bool)i_args.UserState;

                    // JPEGページレイアウト変更操作中止可否状態を設定
                    m_mergeObjectProgressDialog.Data.IsCancelPossible = userState;
                }

                // 進捗値を設定
                m_mergeObjectProgressDialog.Data.ProgressBar.Value = i_args.ProgressPercentage;

                // The progress bar's maximum is the target page count set when the dialog was
                // created. The text shows the value against that maximum, e.g. 30 and 120 for the
                // 30th of 120 pages.
                string resourceMessage = m_resourceManager.FindResource("MERGE_OBJECT_PROGRESS_DLG_PROGRESS") as string;

                if (resourceMessage != null)
                {
                    // If the resource is missing, the message is left as it was and only the bar
                    // moves.
                    m_mergeObjectProgressDialog.Data.ProgressMessage =
                        string.Format(
                            CultureInfo.CurrentCulture,
                            resourceMessage,
                            m_mergeObjectProgressDialog.Data.ProgressBar.Value,
                            m_mergeObjectProgressDialog.Data.ProgressBar.Maximum);
                }
            }
            catch (Exception error)
            {
                CDtDefines.Logger.LogErrorException(error);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtMergeObjectProcessor.mergeObjectLayoutProgressChangedEventHandler");
            }
        }

        /// <summary>
        /// JPEGページレイアウト変更処理RunWorkerCompletedEventHandler処理
        /// </summary>
        private void mergeObjectLayoutRunWorkCompletedEventHandler(object i_sender, RunWorkerCompletedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtMergeObjectProcessor.mergeObjectLayoutRunWorkCompletedEventHandler",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_sender, i_args);

                // 非同期処理でエラーが発生した場合は例外を送出する
                if (i_args.Error != null)
                {
                    // A worker failure is rethrown inside this handler so that the catch blocks
                    // below decide whether to rethrow it or show an error message.
                    throw i_args.Error;
                }

                // ページ編集状態変更状態通知
                // 終了開始通知
                if (ChangedState != null)
                {
                    // Exited is sent only when the worker did not fail, and before the dialog is
                    // closed and the result applied.
                    ChangedState(DtMergeObjectLayoutState.Exited);
                }

                // The dialog is closed and the field cleared here, so the finally block's second
                // check does nothing on this path.
                if (m_mergeObjectProgressDialog != null)
                {
                    m_mergeObjectProgressDialog.Close();
                    m_mergeObjectProgressDialog = null;
                }

                // 取り消し・やり直しで使用するコマンド情報を生成
                // 中止した場合は、編集結果がnullのためコマンド情報もnullのままとなる。
                CDtUndoRedoCommand undoRedoCommand = null;

                // 処理結果を格納
                CDtBinderUndoRedoEditResult undoRedoEditResult = null;
                // Stays null on cancel, so no result message is shown for a cancelled run.
                CDtChangeEventArgs changedEventArgs = null;

                // 処理が中断せず、終了した場合
                if (!i_args.Cancelled)
                {
                    // 処理結果を格納
                    undoRedoEditResult = i_args.Result as CDtBinderUndoRedoEditResult;
                    // Read only when the run was not cancelled, because Result throws on a
                    // cancelled run.
                    changedEventArgs = undoRedoEditResult.ChangeEventArgs;
                    undoRedoCommand = m_mergeObjectCommand;
                }

                // ドキュメント情報に変更有りを通知するために編集コマンドを引き渡す
                // 中止の場合は編集処理は行われていないので、undoRedoCommandはnullのまま呼び出す
                callNotifyChangeCommand(undoRedoCommand);

                // JPEGページレイアウト変更操作が完了したので、UI操作を可能です
                callChangeCanUpdateView(true);

                // The completion callback gets the selection from before the run and the edit
                // result; it is skipped when the run was cancelled.
                if (undoRedoEditResult != null)
                {
                    // Runs before showDeletePageMessage, so the result is applied while property
                    // notifications are still suppressed.
                    m_mergeObjectLayoutCompletedCallback(m_previousSelectionSet, undoRedoEditResult);
                }

                // 中止せずに終了した場合は結果メッセージを表示する
                if (!i_args.Cancelled && changedEventArgs != null)
                {
                    // Also releases the property-change suppression before any message box is
                    // shown.
                    showDeletePageMessage(changedEventArgs);
                }
            }
            catch (OutOfMemoryException error)
            {
                // These three exception types, together with OutOfMemoryException, are logged and
                // rethrown rather than shown as the generic failure message.
                CDtDefines.Logger.LogErrorException(error);
                throw;
            }
            catch (CDtRestoreImpossibleException error)
            {
                CDtDefines.Logger.LogErrorException(error);
                throw;
            }
            catch (CDtStatusInconsistentException error)
            {
                CDtDefines.Logger.LogErrorException(error);
                throw;
            }
            catch (Exception error)
            {
                // Any other failure is logged, view updates are re-enabled, and a generic error
                // message with a formatted error code is shown instead of letting the exception
                // propagate.
                CDtDefines.Logger.LogErrorException(error);

                // JPEGページレイアウト変更処理を失敗
                // エラーメッセージを表示
                callChangeCanUpdateView(true);
                // The code passed to the message is built by CDtMessageBox.FormatErrorCode from
                // the "BND" prefix and a fixed number.
                string errMsgNo = CDtMessageBox.FormatErrorCode("BND", 0x31);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0134", errMsgNo);
            }
            finally
            {
                // Clearing the command here keeps one run's command from being used by a later
                // run.
                if (m_mergeObjectCommand != null)
                {
                    m_mergeObjectCommand = null;
                }

                // Closes the dialog on paths where it is still open, such as after an exception
                // from the worker.
                if (m_mergeObjectProgressDialog != null)
                {
                    m_mergeObjectProgressDialog.Close();
                    m_mergeObjectProgressDialog = null;
                }

                // マウスカーソルのオーバーライドを解除
                Mouse.OverrideCursor = null;

                // ページ編集状態変更状態通知
                // 終了後通知
                if (ChangedState != null)
                {
                    // Completed is sent on every path through this handler, including failure, so
                    // listeners always see the run end.
                    ChangedState(DtMergeObjectLayoutState.Completed);
                }

                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtMergeObjectProcessor.mergeObjectLayoutRunWorkCompletedEventHandler");
            }
        }
        #endregion JPEGページレイアウト変更処理用ハンドラ

        #region 結果メッセージ表示
        /// <summary>
        /// JPEGページレイアウト変更処理の結果メッセージを表示する
        /// </summary>
        /// <param name="i_changedEventArgs">変更情報</param>
        private void showDeletePageMessage(CDtChangeEventArgs i_changedEventArgs)
        {
            // Counts page settings of kind Update; these are the pages reported as changed.
            int jpegLayoutPageCount = 0;

            bool pdfPageLayoutChanged = false;

            // Each change entry is classified once: Update increments the count, CustomPageLayout
            // only sets the flag, and other kinds are ignored.
            foreach (CDtPageChangeSettings pageChangeSetting in i_changedEventArgs.PageSettingsList)
            {
                if (pageChangeSetting.Kind == CDtPageChangeSettings.DtKind.Update)
                {
                    jpegLayoutPageCount++;
                }
                else if (pageChangeSetting.Kind == CDtPageChangeSettings.DtKind.CustomPageLayout)
                {
                    pdfPageLayoutChanged = true;
                }
            }

            // プロパティ変更通知が抑制されていた場合、抑制を解除する。
            if (m_pagePropertyChangedDisabled != null)
            {
                // Disposing the suppression object ends the hold on property notifications.
                // Clearing the field keeps a second dispose from happening on a later call.
                m_pagePropertyChangedDisabled.Dispose();
                m_pagePropertyChangedDisabled = null;
            }

            // Logged after the suppression is released and before any message box is shown.
            CDtDefines.Logger.LogPerformance("#MeasuringPoint_ShowDeletePageMessage");

            // When any page was updated, a message with the count is shown. MG_BND_0191 is used if
            // some target pages were skipped, MG_BND_0132 if none were; e.g. 40 targets with 5
            // skipped and 35 updated shows MG_BND_0191 with "35".
            if (0 < jpegLayoutPageCount)
            {
                string strJpegLayoutPageCount = jpegLayoutPageCount.ToString(CultureInfo.CurrentCulture);

                // m_skipPageIndexList is the list passed to MergeObjectLayout for this run.
                if (0 < m_skipPageIndexList.Count)
                {
                    CDtMessageBox.ShowMessageBox(
                        CDtUIUtility.GetCurrentThreadWindow(),
                        "MG_BND_0191",
                        strJpegLayoutPageCount);
                }
                else
                {
                    CDtMessageBox.ShowMessageBox(
                        CDtUIUtility.GetCurrentThreadWindow(),
                        "MG_BND_0132",
                        strJpegLayoutPageCount);
                }
            }
            else if (pdfPageLayoutChanged)
            {
                // With no updated pages but a custom layout change, a message appears only when
                // pages were skipped; otherwise nothing is shown.
                if (0 < m_skipPageIndexList.Count)
                {
                    CDtMessageBox.ShowMessageBox(
                        CDtUIUtility.GetCurrentThreadWindow(),
                        "MG_BND_0192");
                }
            }
            else
            {
                // No updated pages and no custom layout change shows MG_BND_0234.
                CDtMessageBox.ShowMessageBox(
                    CDtUIUtility.GetCurrentThreadWindow(),
                    "MG_BND_0234");
            }
        }
        #endregion 結果メッセージ表示

        #region コールバック呼び出し
        /// <summary>
        /// 文書に編集などの変更があったことを通知する
        /// </summary>
        /// <param name="i_undoRedoCommand">文書編集の際に使用されたコマンド情報</param>
        private void callNotifyChangeCommand(CDtUndoRedoCommand i_undoRedoCommand)
        {
            // The callback is always non-null after construction; the check only guards direct
            // use. A null command argument means nothing was edited.
            if (m_notifyChangeCommand != null)
            {
                m_notifyChangeCommand(i_undoRedoCommand);
            }
        }

        /// <summary>
        /// 編集制御の可否を変更する通知を行います
        /// </summary>
        /// <param name="i_canUpdateView">可能かどうか</param>
        private void callChangeCanUpdateView(bool i_canUpdateView)
        {
            // The null check is needed because the constructor accepts a null
            // i_changeCanUpdateView.
            if (m_changeCanUpdateView != null)
            {
                m_changeCanUpdateView(i_canUpdateView);
            }
        }
        #endregion コールバック呼び出し

        #region Dialog作成

        /// <summary>
        /// JPEGページレイアウト変更に使用するプログレスダイアログを作成します。
        /// </summary>
        /// <param name="i_backgroundWorker">処理を実行するBackgroundWorker</param>
        private void createMergeObjectProgressDialog(BackgroundWorker i_backgroundWorker)
        {
            // ダイアログ生成
            m_mergeObjectProgressDialog = new CDtMergeObjectProgressDialog();

            // 親ウインドウの設定
            m_mergeObjectProgressDialog.Owner = CDtUIUtility.GetCurrentThreadWindow();

            // BackgroundWorkerを指定する
            m_mergeObjectProgressDialog.Data.BackgroundWorker = i_backgroundWorker;

            // プログレスバーの最大値を指定する
            m_mergeObjectProgressDialog.Data.ProgressBar.Maximum = m_targetPageCount;

            // 中止ボタン可否状態を許可
            m_mergeObjectProgressDialog.Data.IsCancelPossible = true;

            // 操作中止を非同期処理へ通知するCancellationTokenSourceをセットする
            m_mergeObjectProgressDialog.Data.CancellationTokenSource = m_cancellationTokenSource;

            // 処理経過ダイアログのプログレスメッセージを「準備中」にする
            string resourceMessage = m_resourceManager.FindResource("MERGE_OBJECT_PROGRESS_DLG_PROGRESS_PREPARING") as string;

            // A missing resource leaves the dialog's default message in place; the ProgressChanged
            // handler replaces this text with the first progress report.
            if (resourceMessage != null)
            {
                m_mergeObjectProgressDialog.Data.ProgressMessage = resourceMessage;
            }
        }
        #endregion Dialog作成
    }
}
