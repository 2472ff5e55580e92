/*
 * Builds display data for print-settings controls (print mode, color preview, alternative lists,
 * values, enabled and visible states, detail-panel visibility) from the facade access agent held
 * by the binder status view model. RunAsync runs doWork on a BackgroundWorker, which prepares the
 * printer on the UI thread, then reuses a cached result file or runs conflict-resolution
 * initialization and createAllData; completed hands the result to the caller's delegate, deferring
 * it while model access is disabled. The RunSync overloads compute on the calling thread. Cancel
 * flags the worker and current token source, then blocks until doWork signals m_cancelWaitHandle;
 * checkCancel, reached through FacadeAgent and every wait loop, throws the cancel exception.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Threading;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Common.PrintSettings;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent.Facade.Utility;
using Selnevel.elroVo.Editor.Integrate.Editor.Exceptions;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Handler.Conflict;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility
{
    /// <summary>
    /// 印刷設定コントロール表示データ作成クラス
    /// </summary>
    internal class CDtPrintSettingsControlDataCreator : IDisposable
    {
        #region Constant

        /// <summary>
        /// クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPrintSettingsControlDataCreator";

        #endregion

        #region Private Member

        /// <summary>
        /// 廃棄済みフラグ
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// バインダーステータスビューモデル
        /// </summary>
        private CDtBinderStatusViewModel m_binderStatusViewModel;

        /// <summary>
        /// 競合解決初期化完了イベント
        /// </summary>
        private InitializeResolveConflictCompletedDelegate m_initializeResolveConflictCompletedEvent;

        /// <summary>
        /// 完了イベント
        /// </summary>
        private CreateCompletedDelegate m_completedEvent;

        /// <summary>
        /// 非同期更新オブジェクト
        /// </summary>
        private BackgroundWorker m_runAsyncWorker;

        /// <summary>
        /// キャンセルトークンソース
        /// </summary>
        private CancellationTokenSource m_cancellationTokenSource;

        /// <summary>
        /// キャンセル同期ハンドル
        /// </summary>
        private EventWaitHandle m_cancelWaitHandle;

        /// <summary>
        /// 作成結果キャッシュ
        /// </summary>
        private CDtPrintSettingsControlDataCreationResult m_creationResultCache;

        /// <summary>
        /// 作成対象属性リスト
        /// </summary>
        private IList<DtAttribute> m_targetAttributeList;

        /// <summary>
        /// 作成対象代替リスト
        /// </summary>
        private IList<DtAlternativeKind> m_targetAlternativeKindList;

        /// <summary>
        /// 表示制御情報リスト
        /// </summary>
        /// <remarks>
        /// 必要時のみ生成するため、フィールドで保持する
        /// </remarks>
        private IList<CDtVisibilityControlData> m_visibilityControlDataList;

        /// <summary>
        /// コントロール表示データクリエイターが初期化済みであるか
        /// </summary>
        private bool m_isInitializedPrintSettingsControlData;

        #endregion

        #region Private Methods

        /// <summary>
        /// ファサードアクセスエージェント
        /// </summary>
        private CDtFacadeAccessAgent FacadeAgent
        {
            // Every read of this property first checks for cancellation and then blocks until
            // document model access is enabled. As a result, each facade call made from the worker
            // can throw the cancel exception, and none starts while inconsistency suppression is
            // active. On the synchronous path with no worker and no token source, the cancellation
            // check never throws, but the access wait still applies.
            get
            {
                this.checkCancel();
                // Polls in short slices and calls checkCancel between them, so a cancel request
                // ends the wait with the cancel exception rather than leaving the worker blocked.
                this.waitModelAccessEnabled();
                return this.m_binderStatusViewModel.GetFacadeAccessAgent();
            }
        }

        #endregion

        #region Delegate

        /// <summary>
        /// 作成完了デリゲート
        /// </summary>
        /// <param name="i_result">結果</param>
        internal delegate void CreateCompletedDelegate(CDtPrintSettingsControlDataCreationResult i_result);

        /// <summary>
        /// 競合解決初期化完了デリゲート
        /// </summary>
        internal delegate void InitializeResolveConflictCompletedDelegate();

        #endregion

        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_binderStatusViewModel">バインダーステータスビューモデル</param>
        /// <param name="i_targetAttributeList">作成対象属性リスト</param>
        public CDtPrintSettingsControlDataCreator(CDtBinderStatusViewModel i_binderStatusViewModel, ICollection<DtAttribute> i_targetAttributeList)
        {
            // The constructor only stores inputs and resets state; no worker, handle or token
            // source exists until RunAsync or a run that needs one creates it.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    $"{LOG_CLASS_NAME}.{nameof(CDtPrintSettingsControlDataCreator)}",
                    $"Argument1 = {i_binderStatusViewModel} : Argument2 = {i_targetAttributeList}");

                this.m_binderStatusViewModel = i_binderStatusViewModel;
                // The attribute collection is copied into a new List, so later changes to the
                // caller's collection do not affect which attributes createAllData rebuilds; a
                // null collection makes the List constructor throw ArgumentNullException.
                this.m_targetAttributeList = new List<DtAttribute>(i_targetAttributeList);

                this.m_disposed = false;
                this.m_initializeResolveConflictCompletedEvent = null;
                this.m_completedEvent = null;
                this.m_runAsyncWorker = null;
                this.m_cancellationTokenSource = null;
                this.m_cancelWaitHandle = null;
                this.m_creationResultCache = null;

                // Left null so createAllData derives the alternative kinds from
                // m_targetAttributeList on its first call and reuses that list afterwards.
                this.m_targetAlternativeKindList = null;
                // Left null so createPrintSettingsVisibility builds its fixed visibility table
                // only when it is first needed.
                this.m_visibilityControlDataList = null;

                // False until the first doWork run finishes, whether it succeeds, fails or is
                // canceled; only while it is false does doWork try to load or save the cache file.
                this.m_isInitializedPrintSettingsControlData = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    $"{LOG_CLASS_NAME}.{nameof(CDtPrintSettingsControlDataCreator)}");
            }
        }

        #endregion

        #region Public Method

        /// <summary>
        /// リソース解放処理(IDisposable用関数)
        /// </summary>
        public void Dispose()
        {
            // Dispose(bool)を実行
            this.Dispose(true);

            // Finalize呼び出し不要
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// リソース解放処理
        /// </summary>
        /// <param name="i_disposing">ユーザー処理で発生させたか</param>
        protected virtual void Dispose(bool i_disposing)
        {
            // Resources are released only when called with true, but the disposed flag is set in
            // both cases, so a second call does nothing. Dispose does not cancel or wait for a
            // running worker; instead completed checks m_disposed and reports a successful result
            // that arrives afterwards as canceled.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    $"{LOG_CLASS_NAME}.{nameof(Dispose)}",
                    $"Argument1 = {i_disposing}");

                // 解放されていない場合のみ処理が動作する
                if (this.m_disposed == false)
                {
                    // ユーザー処理で発生させている場合のみ処理が動作する
                    if (i_disposing == true)
                    {
                        // Disposing the worker here also means a later completed call for it finds
                        // m_runAsyncWorker null and no stored completion delegate, so nothing is
                        // delivered.
                        if (this.m_runAsyncWorker != null)
                        {
                            this.m_runAsyncWorker.Dispose();
                            this.m_runAsyncWorker = null;
                        }

                        // Closing the cancel handle sets the field to null, and doWork's finally
                        // checks for null before signalling it.
                        if (this.m_cancelWaitHandle != null)
                        {
                            this.m_cancelWaitHandle.Close();
                            this.m_cancelWaitHandle = null;
                        }

                        // Dropping both delegates stops completed and the conflict-initialization
                        // path from calling back into a disposed owner.
                        this.m_initializeResolveConflictCompletedEvent = null;
                        this.m_completedEvent = null;
                    }

                    // 廃棄済みとする
                    this.m_disposed = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    $"{LOG_CLASS_NAME}.{nameof(Dispose)}");
            }
        }

        /// <summary>
        /// 作成処理実行(非同期実行)
        /// </summary>
        public void RunAsync(InitializeResolveConflictCompletedDelegate i_initializeResolveConflictCompletedDelegate, CreateCompletedDelegate i_completedDelegate)
        {
            // Starting a new run first cancels any busy worker, which blocks until that worker's
            // doWork has finished. It then replaces the delegates and creates a fresh wait handle
            // and worker. Because the earlier worker is replaced, its late RunWorkerCompleted is
            // recognised in completed by reference comparison and ignored.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    $"{LOG_CLASS_NAME}.{nameof(RunAsync)}",
                    $"Argument1 = {i_initializeResolveConflictCompletedDelegate} : Argument2 = {i_completedDelegate}");

                // 実行中の非同期処理がある場合は終了させる
                if (this.m_runAsyncWorker != null &&
                    this.m_runAsyncWorker.IsBusy == true)
                {
                    // Cancel waits for the running doWork to signal and then disposes the worker
                    // and closes the handle, so both fields are null once it returns.
                    this.Cancel();
                }

                // リソースの存在チェック
                if (this.m_runAsyncWorker != null)
                {
                    this.m_runAsyncWorker.Dispose();
                    this.m_runAsyncWorker = null;
                }

                this.m_initializeResolveConflictCompletedEvent = i_initializeResolveConflictCompletedDelegate;
                this.m_completedEvent = i_completedDelegate;

                // 各種リソースの作成及び非同期処理のキャンセルハンドリング設定を行う
                this.m_cancelWaitHandle = new EventWaitHandle(false, EventResetMode.AutoReset);
                this.m_cancelWaitHandle.Reset();
                // WorkerSupportsCancellation must be true for CancelAsync in Cancel to be allowed.
                // doWork runs on a thread-pool thread, and completed is raised through the
                // synchronization context captured when RunWorkerAsync is called.
                this.m_runAsyncWorker = new BackgroundWorker();
                this.m_runAsyncWorker.WorkerSupportsCancellation = true;
                this.m_runAsyncWorker.DoWork += this.doWork;
                this.m_runAsyncWorker.RunWorkerCompleted += this.completed;

                // 非同期処理開始
                this.m_runAsyncWorker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    $"{LOG_CLASS_NAME}.{nameof(RunAsync)}");
            }
        }

        /// <summary>
        /// 作成処理実行(同期実行)
        /// </summary>
        public CDtPrintSettingsControlDataCreationResult RunSync()
        {
            // Builds every item on the calling thread with the full target attribute list. It
            // throws InvalidOperationException instead of running while a worker is busy.
            // Exceptions from createAllData propagate to the caller rather than being stored in
            // the result.
            CDtPrintSettingsControlDataCreationResult result = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    $"{LOG_CLASS_NAME}.{nameof(RunSync)}");

                // 非同期実行中は同期実行処理を行えないようにする
                if (this.m_runAsyncWorker != null &&
                    this.m_runAsyncWorker.IsBusy == true)
                {
                    throw new InvalidOperationException("印刷設定パネルの非同期更新処理が実行中です");
                }

                // A new result object is used for each call; createAllData fills it through its
                // ref parameter and does not replace it.
                result = new CDtPrintSettingsControlDataCreationResult();
                this.createAllData(ref result);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    $"{LOG_CLASS_NAME}.{nameof(RunSync)}",
                    $"Return = {result}");
            }

            return result;
        }

        /// <summary>
        /// 作成処理実行(同期実行)
        /// </summary>
        /// <param name="i_isChangedPrintMode">変更された印刷モードか</param>
        /// <param name="i_isDeviceSettingsChange">デバイス設定変更したか</param>
        /// <param name="i_changedAttributeList">変更があった属性リスト</param>
        /// <param name="i_validAttributeList">有効な属性リスト</param>
        /// <param name="i_updateAlternativeList">更新された代替情報リスト</param>
        public CDtPrintSettingsControlDataCreationResult RunSync(
            bool i_isChangedPrintMode,
            bool i_isDeviceSettingsChange,
            IList<DtAttribute> i_changedAttributeList,
            IDictionary<DtAttribute, bool> i_validAttributeList,
            IList<DtAlternativeKind> i_updateAlternativeList)
        {
            // Incremental variant of the synchronous build: the caller passes which attributes
            // changed, their validity and which alternative lists to refresh. Like the other
            // overload, it throws InvalidOperationException while a worker is busy, and exceptions
            // from the build reach the caller.
            CDtPrintSettingsControlDataCreationResult result = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    $"{LOG_CLASS_NAME}.{nameof(RunSync)}",
                    $"Argument1 = {i_isChangedPrintMode} : Argument2 = {i_isDeviceSettingsChange} : Argument3 = {nameof(i_changedAttributeList)} : Argument4 = {nameof(i_validAttributeList)} : Argument5 = {nameof(i_updateAlternativeList)}");

                // 非同期実行中は同期実行処理を行えないようにする
                if (this.m_runAsyncWorker != null &&
                    this.m_runAsyncWorker.IsBusy == true)
                {
                    throw new InvalidOperationException("印刷設定パネルの非同期更新処理が実行中です");
                }

                result = new CDtPrintSettingsControlDataCreationResult();

                // A device-settings change ignores the passed lists and rebuilds everything
                // through createAllData with print mode treated as changed. Otherwise only the
                // passed changes are applied, so items not named in them keep the defaults of the
                // fresh result object.
                if (i_isDeviceSettingsChange == true)
                {
                    this.createAllData(ref result);
                }
                else
                {
                    this.createData(
                        i_isChangedPrintMode,
                        i_changedAttributeList,
                        i_validAttributeList,
                        i_updateAlternativeList,
                        ref result);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    $"{LOG_CLASS_NAME}.{nameof(RunSync)}",
                    $"Return = {result}");
            }

            return result;
        }

        /// <summary>
        /// キャンセル処理
        /// </summary>
        public void Cancel()
        {
            // Acts only while a worker exists. CancelAsync only marks the worker as
            // cancellation-pending, and the token source is non-null only while preparePrinter or
            // conflict initialization is in progress. The call then blocks the caller until
            // doWork's finally sets the cancel handle, which relies on doWork reaching a
            // checkCancel call or finishing. doWork stores the resulting cancel exception in its
            // result, so completed reports the run as canceled instead of as an error.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    $"{LOG_CLASS_NAME}.{nameof(Cancel)}");

                // 非同期で処理を行っている場合のみキャンセル処理が動作する
                if (this.m_runAsyncWorker != null)
                {
                    // BackGroundWorkerのキャンセル処理を始める
                    // BackGroundWorkerに対するキャンセル要求の記録のみになる
                    // ワーカースレッドの処理はキャンセル要求を確認するまで停止しない
                    this.m_runAsyncWorker.CancelAsync();

                    // トークンによるキャンセル処理の開始
                    if (this.m_cancellationTokenSource != null &&
                        this.m_cancellationTokenSource.IsCancellationRequested == false)
                    {
                        // Cancelling the token reaches code that only watches the token, such as
                        // the facade's asynchronous conflict initialization, which receives it
                        // through its arguments.
                        this.m_cancellationTokenSource.Cancel();
                    }

                    // ワーカースレッドの終了待ち合わせ
                    this.m_cancelWaitHandle.WaitOne();

                    // ワーカースレッドの終了が終わったので、不要なハンドルの破棄
                    if (this.m_runAsyncWorker != null)
                    {
                        // The worker is disposed and set to null here, after the wait, so when
                        // completed later runs for it, the reference check does not discard the
                        // result and the canceled result can still reach the completion delegate.
                        this.m_runAsyncWorker.Dispose();
                        this.m_runAsyncWorker = null;
                    }

                    if (this.m_cancelWaitHandle != null)
                    {
                        this.m_cancelWaitHandle.Close();
                        this.m_cancelWaitHandle = null;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    $"{LOG_CLASS_NAME}.{nameof(Cancel)}");
            }
        }

        /// <summary>
        /// 文字列変換処理
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // 処理なし
            return base.ToString();
        }

        #endregion

        #region Private Method

        /// <summary>
        /// 作成スレッド用メソッド
        /// </summary>
        /// <param name="i_sender">送信元オブジェクト</param>
        /// <param name="i_eventArgs">送信イベント引数</param>
        private void doWork(object i_sender, DoWorkEventArgs i_eventArgs)
        {
            // Runs on the worker thread and never lets an exception escape: every failure is
            // stored in result.Result. Because of this, RunWorkerCompletedEventArgs.Error stays
            // empty and completed can read Result without it throwing.
            CDtPrintSettingsControlDataCreationResult result = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    $"{LOG_CLASS_NAME}.{nameof(this.doWork)}",
                    $"Argument1 = {i_sender} : Argument2 = {i_eventArgs}");

                // The result is created before any waiting, so every catch block has an object to
                // attach its exception to. The thread then waits for the conflict-initialization
                // start event in 100 ms slices, checking for cancellation between slices, and
                // calls preparePrinter, which runs on the UI thread.
                result = new CDtPrintSettingsControlDataCreationResult();

                // 競合解決初期化開始イベントを待つ
                while (this.m_binderStatusViewModel.InitializeConflictStartEvent.WaitOne(100) == false)
                {
                    // 長い時間待つ可能性があるためキャンセルを確認する
                    this.checkCancel();
                }

                // サブスレッド処理再開ログ出力
                CDtDefines.Logger.LogPerformance("Conflict_SubThread_ReStart");

                // 印刷前の準備
                this.preparePrinter();

                // Both values are read through FacadeAgent, so each read can throw the cancel
                // exception. The cache file is tried only when this instance has not finished a
                // run yet, no template is being applied at startup, the document type is Iwb or
                // Iwd, and the device cache is loaded. The conflict cache load runs only after
                // that check passes, because && short-circuits, and it must also succeed.
                string l_printerName = FacadeAgent.GetPrinterName();
                // Stays false unless a cache file was read successfully; it decides whether
                // conflict initialization and createAllData still have to run.
                bool l_isLoadedCache = false;
                DtDocumentType l_documentType = FacadeAgent.DocumentType;

                // 印刷設定コントロール表示データが未初期化で、起動時のテンプレート適用でない場合
                if (!m_isInitializedPrintSettingsControlData && !m_binderStatusViewModel.IsApplyTemplateAtStartup)
                {
                    // 文書種別がキャッシュ対象の場合
                    if (l_documentType == DtDocumentType.Iwb
                        || l_documentType == DtDocumentType.Iwd)
                    {
                        // デバイスキャッシュがロード済み　且　競合キャッシュロード完了
                        if (FacadeAgent.IsLoadedDeviceCache(l_printerName) &&
                            FacadeAgent.LoadPrintSettingsConflictCache(l_printerName))
                        {
                            // 印刷設定コントロール表示データのキャッシュファイルをロード
                            CDtPrintSettingsControlDataCreationResult l_cache =
                                CDtPrintSettingsControlDataCacheUtility.LoadPrintSettingsControlDataCreationResultFile(
                                    l_printerName, FacadeAgent);

                            // キャッシュファイルの読み込みに成功した場合
                            if (l_cache != null)
                            {
                                // キャッシュを結果とする
                                result = l_cache;

                                // 印刷設定データリストの更新
                                this.updatePrintSettingsDataList(ref l_cache);

                                // キャッシュを用いた場合も競合解決初期化完了を通知する
                                if (this.m_initializeResolveConflictCompletedEvent != null)
                                {
                                    // invokeUIThread内で同期呼び出し
                                    this.invokeUIThread(() =>
                                    {
                                        // invokeUIThread blocks the worker until this callback has
                                        // run on the UI thread, so callers get the same
                                        // conflict-initialization notification on the cache path
                                        // as after a real initialization.
                                        this.m_initializeResolveConflictCompletedEvent();
                                    });
                                }

                                // キャッシュを用いたため、競合解決初期化と作成は行わない
                                l_isLoadedCache = true;
                            }
                        }
                    }
                }
                // キャッシュファイルが読み込まれていない場合
                if (l_isLoadedCache == false)
                {
                    // 競合解決初期化処理
                    this.initializeResolveConflictAsync(ref result);

                    // 各種印刷設定の作成
                    this.createAllData(ref result);

                    // 未初期化で、起動時のテンプレート適用でない場合はキャッシュファイルを保存する
                    if (!m_isInitializedPrintSettingsControlData && !m_binderStatusViewModel.IsApplyTemplateAtStartup)
                    {
                        // The cache file is written only on the non-cached path under the same
                        // first-run and no-template-at-startup conditions and the Iwb or Iwd
                        // document type. It is also skipped when a device setting change has been
                        // executed or the printer name is empty, so an empty name is never used to
                        // store a file.
                        if (l_documentType == DtDocumentType.Iwb
                            || l_documentType == DtDocumentType.Iwd)
                        {
                            // デバイス設定変更を実行していないことおよびプリンター名が空でない場合のみ
                            if (!m_binderStatusViewModel.CommonStatusViewModel.IsExecutDeviceSettingChange && !string.IsNullOrEmpty(l_printerName))
                            {
                                // The printer name passed here is the same value used to look the
                                // cache file up on a later first run.
                                CDtPrintSettingsControlDataCacheUtility.SavePrintSettingsControlDataCreationResultFile(l_printerName, FacadeAgent, result);
                            }
                        }
                    }
                }

                // On success the completed handler receives this object through
                // RunWorkerCompletedEventArgs.Result.
                i_eventArgs.Result = result;
            }
            catch (CDtPrintSettingsControlDataCreationCancelException cancelException)
            {
                // Cancellation is not logged as an error; storing the cancel exception lets
                // completed set IsCanceled on the result.
                result.Result = cancelException;
                i_eventArgs.Result = result;
            }
            catch (OutOfMemoryException outOfMemoryException)
            {
                // Every remaining catch logs the exception and stores it in the same way, so the
                // caller tells a failure apart from success only by a non-null result.Result; none
                // of them rethrows.
                CDtDefines.Logger.LogErrorException(outOfMemoryException);
                result.Result = outOfMemoryException;
                i_eventArgs.Result = result;
            }
            catch (CDtRestoreImpossibleException restoreImpossibleException)
            {
                CDtDefines.Logger.LogErrorException(restoreImpossibleException);
                result.Result = restoreImpossibleException;
                i_eventArgs.Result = result;
            }
            catch (CDtStatusInconsistentException statusInconsistentException)
            {
                CDtDefines.Logger.LogErrorException(statusInconsistentException);
                result.Result = statusInconsistentException;
                i_eventArgs.Result = result;
            }
            catch (CIwException codeIndicatedException)
            {
                CDtDefines.Logger.LogErrorException(codeIndicatedException);
                result.Result = codeIndicatedException;
                i_eventArgs.Result = result;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                result.Result = e;
                i_eventArgs.Result = result;
            }
            finally
            {
                // The cancel handle is set on every exit so a Cancel call waiting in WaitOne is
                // released even after a failure. The initialized flag is then set in any case, so
                // later runs of this instance neither load nor save the cache file, even if this
                // run failed or was canceled.
                if (this.m_cancelWaitHandle != null)
                {
                    this.m_cancelWaitHandle.Set();
                }

                // 初期化済みとする
                m_isInitializedPrintSettingsControlData = true;

                CDtDefines.Logger.LogLocalFunctionEnd(
                    $"{LOG_CLASS_NAME}.{nameof(this.doWork)}");
            }
        }


        /// <summary>
        /// 作成完了を通知するメソッド
        /// </summary>
        /// <param name="i_sender">送信元オブジェクト</param>
        /// <param name="i_completed">送信完了イベント引数</param>
        private void completed(object i_sender, RunWorkerCompletedEventArgs i_completed)
        {
            // Runs through the context captured at RunWorkerAsync. l_isCanceled also decides
            // whether the finally disposes the worker and handle: canceled and stale completions
            // leave them alone, because those fields then belong to Cancel, Dispose or a newer
            // run.
            Boolean l_isCanceled = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    $"{LOG_CLASS_NAME}.{nameof(this.completed)}",
                    $"Argument1 = {i_sender} : Argument2 = {i_completed}");

                // 以前の実行の完了通知は現在の実行に影響させない
                if (this.m_runAsyncWorker != null &&
                    !ReferenceEquals(i_sender, this.m_runAsyncWorker))
                {
                    // A non-null worker different from the sender means RunAsync has already
                    // started a newer run; returning with l_isCanceled set keeps this stale
                    // completion from reaching the delegate or disposing the newer run's
                    // resources.
                    l_isCanceled = true;
                    return;
                }

                // Cancellation normally shows up here as a cancel exception inside the result
                // rather than through the Cancelled flag, because doWork catches the exception and
                // returns normally.
                if (i_completed.Cancelled == false)
                {
                    // 完了通知分
                    if (this.m_completedEvent != null)
                    {
                        // doWork stores a CDtPrintSettingsControlDataCreationResult on each of its
                        // exits, and the only exceptions it lets out come from its logging calls.
                        CDtPrintSettingsControlDataCreationResult l_result =
                        i_completed.Result as CDtPrintSettingsControlDataCreationResult;

                        // 結果にエラーがなく、廃棄済みの場合はキャンセル扱いとする
                        if (l_result.Result == null && m_disposed)
                        {
                            // When the run succeeded but Dispose was called meanwhile, the result
                            // is replaced by a cancel exception. The next check then flags it as
                            // canceled, and it is still handed to the delegate, which Dispose
                            // normally cleared.
                            l_result.Result = new CDtPrintSettingsControlDataCreationCancelException();
                        }

                        // キャンセル例外の場合はキャンセル扱いとする
                        if (l_result.Result is CDtPrintSettingsControlDataCreationCancelException)
                        {
                            l_isCanceled = true;
                        }
                        // IsCanceled tells the receiver to ignore the data in this result.
                        l_result.IsCanceled = l_isCanceled;

                        // キャンセルの場合またはモデルアクセス可能な場合は即時に完了を通知する
                        if (l_result.IsCanceled || m_binderStatusViewModel.DocumentModelAccessAwait.IsEnableAccess)
                        {
                            // Canceled results and results computed while model access is enabled
                            // are delivered at once. Otherwise the result is stored in
                            // m_creationResultCache and delivered by
                            // modelAccessPropertyChangedEventHandler when access becomes enabled
                            // again; a later deferred result overwrites an undelivered earlier
                            // one.
                            m_completedEvent(l_result);
                        }
                        else
                        {
                            // 今の段階で不整合抑止中の場合は　抑止解除をコールバックで監視する
                            m_binderStatusViewModel.DocumentModelAccessAwait.PropertyChanged -= modelAccessPropertyChangedEventHandler;
                            // Removing the handler before adding it keeps at most one
                            // subscription, so repeated deferrals do not deliver the cached result
                            // more than once.
                            m_binderStatusViewModel.DocumentModelAccessAwait.PropertyChanged += modelAccessPropertyChangedEventHandler;
                            // 抑止が解除された時の通知用に計算済みの結果をキャッシュする
                            m_creationResultCache = l_result;
                        }
                    }
                }
                else
                {
                    l_isCanceled = true;
                }
            }
            finally
            {
                // キャンセルが発生しなかった場合は実施
                if (l_isCanceled == false)
                {
                    // Only completed, non-canceled runs release the worker and wait handle here,
                    // and only after the delegate has run or the result has been cached.
                    if (this.m_runAsyncWorker != null)
                    {
                        this.m_runAsyncWorker.Dispose();
                        this.m_runAsyncWorker = null;
                    }

                    if (this.m_cancelWaitHandle != null)
                    {
                        this.m_cancelWaitHandle.Close();
                        this.m_cancelWaitHandle = null;
                    }
                }
                CDtDefines.Logger.LogLocalFunctionEnd(
                    $"{LOG_CLASS_NAME}.{nameof(this.completed)}");
            }
        }

        /// <summary>
        /// キャンセル処理を行う
        /// </summary>
        private void checkCancel()
        {
            // Two sources can request cancellation: the token source, which is non-null only
            // during preparePrinter and conflict initialization, and the worker's
            // CancellationPending flag set by CancelAsync. Either one raises the cancel exception;
            // when neither field is set, for example on the synchronous path, the method never
            // throws.
            if (this.m_cancellationTokenSource != null &&
                this.m_cancellationTokenSource.IsCancellationRequested == true)
            {
                throw new CDtPrintSettingsControlDataCreationCancelException();
            }

            if (this.m_runAsyncWorker != null &&
                this.m_runAsyncWorker.CancellationPending == true)
            {
                throw new CDtPrintSettingsControlDataCreationCancelException();
            }
        }

        /// <summary>
        /// UIスレッドで処理実行する
        /// </summary>
        /// <param name="i_invokeAction">実行処理</param>
        private void invokeUIThread(Action i_invokeAction)
        {
            // Runs an action on the view model's dispatcher and blocks the calling thread until it
            // has run. It re-posts the action whenever it reached the UI thread while model access
            // was disabled. A null action, or a missing view model or dispatcher, returns without
            // running anything. An exception thrown by the action is captured on the UI thread and
            // rethrown on the calling thread.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    $"{LOG_CLASS_NAME}.{nameof(this.invokeUIThread)}",
                    $"Argument1 = {nameof(i_invokeAction)}");

                // 実行処理チェック
                if (i_invokeAction != null)
                {
                    // The lock object guards the captured waitHandle variable: the UI-thread
                    // lambda sets the handle and the finally below closes it, and the lock keeps
                    // the lambda from signalling a handle that has already been closed.
                    object waitHandleLockObject = new object();
                    EventWaitHandle waitHandle = null;
                    DispatcherOperation l_seOperation = null;
                    try
                    {
                        // キャンセルチェック
                        this.checkCancel();

                        // Auto-reset means each Set from one posted lambda releases exactly one
                        // wait, so a signal from one loop iteration does not satisfy the wait of
                        // the next.
                        waitHandle = new EventWaitHandle(false, EventResetMode.AutoReset);
                        waitHandle.Reset();

                        // Written on the UI thread and read by the waiting thread only after
                        // waitHandle has been signalled for that post.
                        Exception invokeException = null;
                        if (this.m_binderStatusViewModel != null &&
                            this.m_binderStatusViewModel.Dispatcher != null)
                        {
                            // isDoAction stays false when the dispatcher ran the lambda while
                            // access was disabled; for example, if access is disabled between
                            // waitModelAccessEnabled and the dispatcher running the lambda, the
                            // lambda only signals, and the loop waits for access again and
                            // re-posts.
                            bool isDoAction = false;
                            while (!isDoAction)
                            {
                                // 不整合抑止が解除されるまで待つ
                                waitModelAccessEnabled();
                                // キャンセルチェック
                                checkCancel();
                                // UIスレッドに処理を依頼する
                                l_seOperation = this.m_binderStatusViewModel.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    // Cancellation is checked again on the UI thread, because the
                                    // request may arrive while the operation sits in the
                                    // dispatcher queue; the resulting exception is captured and
                                    // rethrown on the waiting thread.
                                    try
                                    {
                                        // キャンセルチェック
                                        this.checkCancel();

                                        // モデルアクセス可能な場合のみ処理を実行する
                                        if (m_binderStatusViewModel.DocumentModelAccessAwait.IsEnableAccess)
                                        {
                                            isDoAction = true;
                                            i_invokeAction();
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        invokeException = e;
                                    }
                                    finally
                                    {
                                        // The finally always signals, even when the action was
                                        // skipped or threw, so the waiting loop wakes up in every
                                        // case unless the handle has already been closed and set
                                        // to null.
                                        lock (waitHandleLockObject)
                                        {
                                            if (waitHandle != null)
                                            {
                                                waitHandle.Set();
                                            }
                                        }
                                    }
                                }));

                                // 100ms毎にキャンセルを確認しながら処理の完了を待つ
                                while (waitHandle.WaitOne(100) == false)
                                {
                                    // The wait wakes every 100 ms to check for cancellation. On
                                    // cancel, a still-pending operation is aborted, and a
                                    // successful Abort guarantees the action never runs. Otherwise
                                    // an operation that is executing is waited for until its
                                    // finally signals, so the action has finished before the
                                    // cancel exception is rethrown to the caller.
                                    try
                                    {
                                        checkCancel();
                                    }
                                    catch (CDtPrintSettingsControlDataCreationCancelException)
                                    {
                                        if (l_seOperation != null)
                                        {
                                            bool isExec = true;// 処理の完了を待つ必要があるか
                                            // キャンセル前に依頼した処理が実行されていない場合は中断
                                            if (l_seOperation.Status == DispatcherOperationStatus.Pending)
                                            {
                                                // 中断できた場合は処理が実行されないことが確定する
                                                if (l_seOperation.Abort())
                                                {
                                                    isExec = false;
                                                }
                                            }
                                            if (isExec)
                                            {
                                                // 実行中の場合
                                                if (l_seOperation.Status == DispatcherOperationStatus.Executing)
                                                {
                                                    // 実行中の処理の完了を待つ
                                                    waitHandle.WaitOne();
                                                }
                                            }
                                        }
                                        throw;
                                    }
                                }

                                // A captured exception, including a cancel exception raised inside
                                // the lambda, ends the loop and is rethrown on this thread.
                                if (invokeException != null)
                                {
                                    throw invokeException;
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Because waitHandle is a captured variable, setting it to null under the
                        // lock is seen by a lambda that runs later, which then skips Set instead
                        // of touching a closed handle.
                        lock (waitHandleLockObject)
                        {
                            if (waitHandle != null)
                            {
                                waitHandle.Close();
                                waitHandle = null;
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    $"{LOG_CLASS_NAME}.{nameof(this.invokeUIThread)}");
            }
        }

        /// <summary>
        /// 不整合抑止プロパティ変更発生時のハンドラー
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_args">引数</param>
        private void modelAccessPropertyChangedEventHandler(object i_sender, System.ComponentModel.PropertyChangedEventArgs i_args)
        {
            // Delivers a result that completed deferred. It reacts only to the IsEnableAccess
            // property (nameof yields just that final name) and only when access is now enabled
            // and both the delegate and the cached result exist. It then calls the delegate once,
            // clears the cache and unsubscribes, all on the thread that raised PropertyChanged.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    $"{LOG_CLASS_NAME}.{nameof(this.modelAccessPropertyChangedEventHandler)}",
                    $"Argument1 = {i_sender} : Argument2 = {i_args}");

                // 変更のあったプロパティ判定
                string resourceName = i_args.PropertyName;
                // Other property names are ignored, so the handler stays subscribed until an
                // IsEnableAccess change finds access enabled.
                if (resourceName == nameof(this.m_binderStatusViewModel.DocumentModelAccessAwait.IsEnableAccess))
                {
                    // 不整合抑止が解除され　且つ　完了通知先と完了結果情報が存在する場合のみ　コールバック実行
                    if (m_binderStatusViewModel.DocumentModelAccessAwait.IsEnableAccess
                        && this.m_completedEvent != null
                        && this.m_creationResultCache != null)
                    {
                        this.m_completedEvent(m_creationResultCache);
                        // 結果情報を実行済みにしておく
                        this.m_creationResultCache = null;
                        // このコールバックはもう利用しないのでデリゲートからは外す
                        this.m_binderStatusViewModel.DocumentModelAccessAwait.PropertyChanged -= modelAccessPropertyChangedEventHandler;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    $"{LOG_CLASS_NAME}.{nameof(this.modelAccessPropertyChangedEventHandler)}");
            }
        }

        /// <summary>
        /// モデルアクセス可能になるまで待つ（画面描画を伴う処理中は不整合抑止状態となる)
        /// </summary>
        private void waitModelAccessEnabled()
        {
            // Calls WaitAccess(10) until it returns true; each false return gives checkCancel a
            // chance to abort the wait with the cancel exception.
            while (this.m_binderStatusViewModel.DocumentModelAccessAwait.WaitAccess(10) == false)
            {
                checkCancel();
            }
        }

        /// <summary>
        /// 印刷前の準備
        /// </summary>
        private void preparePrinter()
        {
            // A token source is published in m_cancellationTokenSource only for the duration of
            // this call, so Cancel can cancel it, and the field is cleared in finally on every
            // exit. The UI-thread action casts the document view model to
            // CDtOutputDocumentViewModel; any other type throws InvalidCastException, which doWork
            // stores as an error.
            try
            {
                // The using disposes the token source when the block ends, and the field that
                // shares it is cleared in the finally that follows.
                using (CancellationTokenSource cancellationTokenSource = m_cancellationTokenSource = new CancellationTokenSource())
                {
                    this.invokeUIThread(() =>
                    {
                        CDtOutputDocumentViewModel outputDocumentVM = (CDtOutputDocumentViewModel)m_binderStatusViewModel.CommonStatusViewModel.DocumentViewModel;
                        outputDocumentVM.PreparePrinter();
                    });
                }
            }
            finally
            {
                // Clearing the field makes checkCancel ignore this token afterwards; later
                // cancellation then comes only from the worker flag or a newer token source.
                this.m_cancellationTokenSource = null;
            }
        }

        /// <summary>
        /// 競合解決初期化処理（非同期実行）
        /// </summary>
        /// <param name="io_result">結果情報</param>
        private void initializeResolveConflictAsync(ref CDtPrintSettingsControlDataCreationResult io_result)
        {
            // Runs only when the facade reports that conflict resolution has not been executed
            // yet. It starts the facade's asynchronous initialization with a wait handle, a
            // cancellation token and the import-launch flag, waits for the handle, rethrows any
            // stored exception, and then runs the returned apply delegate on the UI thread. In
            // every case the finally raises the conflict-initialization-completed callback.
            try
            {
                // 競合解決初期化が未実行の場合
                if (this.FacadeAgent.IsExecutedResolveConflict() == false)
                {
                    using (EventWaitHandle waitHandle = new EventWaitHandle(false, EventResetMode.AutoReset))
                    {
                        try
                        {
                            using (CancellationTokenSource cancellationTokenSource = m_cancellationTokenSource = new CancellationTokenSource())
                            {
                                // 非同期処理を行う
                                waitHandle.Reset();
                                // The arguments carry the handle that the facade sets when it is
                                // done and the token that Cancel triggers through
                                // m_cancellationTokenSource.
                                CDtConflictAsyncArgs l_args
                                    = new CDtConflictAsyncArgs(waitHandle, cancellationTokenSource.Token, m_binderStatusViewModel.IsImportLaunch);
                                // The returned delegate is applied later on the UI thread; until
                                // then the background work must not change the model directly.
                                var applyDelegate = this.FacadeAgent.InitializeResolveConflictAsync(l_args);

                                // 完了を待つ
                                while (waitHandle.WaitOne(10) == false)
                                {
                                    // インポート起動時
                                    if (m_binderStatusViewModel.IsImportLaunch)
                                    {
                                        // インポートがキャンセルされた場合は追加ページの待ちを解除する
                                        if (m_binderStatusViewModel.IsCanceledImportLaunch == true)
                                        {
                                            // During an import launch that has been canceled,
                                            // clearing this flag releases the background
                                            // initialization from waiting for imported pages. The
                                            // surrounding loop itself does not call checkCancel
                                            // and ends only when the facade sets the handle.
                                            l_args.IsWaitAddedImportPage = false;
                                        }
                                    }
                                }

                                // 失敗している場合は例外を外部に伝える
                                if (l_args.Exception != null)
                                {
                                    // An exception recorded by the background initialization is
                                    // rethrown on the worker thread, so doWork stores it in the
                                    // result.
                                    throw l_args.Exception;
                                }

                                // The apply step runs through invokeUIThread, so it waits for
                                // model access, can be canceled before it starts, and its
                                // exceptions are rethrown here.
                                try
                                {
                                    // メインスレッドで実行
                                    this.invokeUIThread(() =>
                                    {
                                        // 競合解決初期化を適用する
                                        applyDelegate();
                                        // The apply delegate can itself record an exception in the
                                        // same arguments, so the field is checked a second time
                                        // after it runs.
                                        if (l_args.Exception != null)
                                        {
                                            // 失敗している場合は例外を外部に伝える
                                            throw l_args.Exception;
                                        }

                                        // 変更通知コマンドを発行する
                                        m_binderStatusViewModel.TriggerNotifyChangeCommand();
                                    });
                                }
                                catch (CDtPrintSettingsControlDataCreationCancelException)
                                {
                                    // キャンセルされた場合は全ての印刷設定処理をキャンセルする
                                    if(m_binderStatusViewModel != null && m_binderStatusViewModel.CanGetFacadeAccessAgent())
                                    {
                                        // The agent is fetched straight from the view model,
                                        // because the FacadeAgent property would throw the cancel
                                        // exception again at this point; CancelAllPrintSettings is
                                        // called only when an agent can be obtained.
                                        m_binderStatusViewModel.GetFacadeAccessAgent().CancelAllPrintSettings();
                                    }
                                    // The cancel exception is rethrown unchanged so doWork reports
                                    // the run as canceled.
                                    throw;
                                }
                            }
                        }
                        finally
                        {
                            // Cleared in finally so checkCancel stops looking at this token
                            // source, which the using block disposes.
                            m_cancellationTokenSource = null;
                        }
                    }
                }
            }
            finally
            {
                // The callback is raised even when initialization was skipped or failed. Because
                // invokeUIThread checks cancellation first, a pending cancel makes this finally
                // throw the cancel exception, which replaces any exception that was already in
                // flight.
                if (this.m_initializeResolveConflictCompletedEvent != null)
                {
                    // メインスレッドで実行
                    this.invokeUIThread(() =>
                    {
                        // Runs on the UI thread, and the worker waits until it returns.
                        this.m_initializeResolveConflictCompletedEvent();
                    });
                }
            }
        }

        /// <summary>
        /// 各種印刷設定の作成
        /// </summary>
        /// <param name="io_result">結果情報</param>
        private void createAllData(ref CDtPrintSettingsControlDataCreationResult io_result)
        {
            // ビューモデルで保持している印刷設定の再作成
            IList<DtAttribute> l_attributeList = this.m_targetAttributeList;
            // Treats every target attribute as changed, takes validity from the facade's
            // usable-document-attributes map, and passes true for the print-mode flag, so all
            // print-mode-dependent visibility and detail panels are recomputed. The validity map
            // is fetched on every call, while the alternative kinds are derived only once.
            IDictionary<DtAttribute, bool> l_validAttributeList = this.FacadeAgent.GetUsableDocumentAttributes();
            IList<DtAlternativeKind> l_alternativeList = null;
            // The alternative kinds are derived once from the target attributes that can be
            // converted, and cached; for example, a target list of three attributes where only two
            // convert yields a two-item list, and unconvertible attributes are skipped.
            if (this.m_targetAlternativeKindList == null)
            {
                this.m_targetAlternativeKindList = new List<DtAlternativeKind>();
                foreach (DtAttribute l_id in l_attributeList)
                {
                    if (CDtPrintSettingsUtility.CanConvertToAlternativeKindFromAttributeID(l_id) == true)
                    {
                        this.m_targetAlternativeKindList.Add(CDtPrintSettingsUtility.ConvertToAlternativeKindFromAttributeID(l_id));
                    }
                }
            }
            // Later calls reuse the same list instance without re-deriving it.
            l_alternativeList = this.m_targetAlternativeKindList;

            this.createData(true, l_attributeList, l_validAttributeList, l_alternativeList, ref io_result);
        }

        /// <summary>
        /// 印刷設定の作成
        /// </summary>
        /// <param name="i_isChangedPrintMode">変更された印刷モードか</param>
        /// <param name="i_changedAttributeList">変更があった属性リスト</param>
        /// <param name="i_validAttributeList">有効な属性リスト</param>
        /// <param name="i_updateAlternativeList">更新された代替情報リスト</param>
        /// <param name="io_result">結果情報</param>
        private void createData(bool i_isChangedPrintMode, IList<DtAttribute> i_changedAttributeList, IDictionary<DtAttribute, bool> i_validAttributeList, IList<DtAlternativeKind> i_updateAlternativeList, ref CDtPrintSettingsControlDataCreationResult io_result)
        {
            // The result is filled in place and must be non-null; null throws
            // ArgumentNullException.
            if (io_result == null)
            {
                throw new ArgumentNullException(nameof(io_result));
            }

            // The caller's list is copied so the paper-size addition below does not change it. A
            // null update list throws from the List constructor, and the Contains calls below need
            // a non-null changed list whenever PaperSizeDefinition is not already requested.
            IList<DtAlternativeKind> l_updateAlternativeList = new List<DtAlternativeKind>(i_updateAlternativeList);
            // A change to paper height, width or orientation also refreshes the paper-size
            // alternatives, e.g. changed {PaperWidth} with update {} becomes update
            // {PaperSizeDefinition}.
            if (!i_updateAlternativeList.Contains(DtAlternativeKind.PaperSizeDefinition))
            {
                if (i_changedAttributeList.Contains(DtAttribute.PaperHeight) ||
                    i_changedAttributeList.Contains(DtAttribute.PaperWidth) ||
                    i_changedAttributeList.Contains(DtAttribute.PaperOrient))
                {
                    // Added at most once, because this branch runs only when PaperSizeDefinition
                    // is not already in the caller's list.
                    l_updateAlternativeList.Add(DtAlternativeKind.PaperSizeDefinition);
                }
            }

            // 以下の順で作成する

            // 印刷モード
            this.createPrintMode(ref io_result);
            // フルカラーモード印刷プレビュー
            this.createPreviewWithColorMode(ref io_result);
            // 代替リスト
            this.createPrintSettingsAlternativeList(l_updateAlternativeList, ref io_result);
            // 選択状態
            this.createPrintSettingsSelection(i_changedAttributeList, ref io_result);
            // 有効状態
            this.createPrintSettingsState(i_validAttributeList, ref io_result);
            // 表示状態
            this.createPrintSettingsVisibility(i_isChangedPrintMode, i_changedAttributeList, i_validAttributeList, ref io_result);
        }

        /// <summary>
        /// 印刷モードの作成を行う
        /// </summary>
        /// <param name="io_result">結果情報</param>
        private void createPrintMode(ref CDtPrintSettingsControlDataCreationResult io_result)
        {
            // Three cases: with no printer name the control is hidden, disabled and set to
            // ApplicationMode; with a PDL driver it is visible, enabled unless ProtectionMode is
            // on, and takes the facade's print mode; any other driver type gets the same hidden
            // ApplicationMode state as no printer. Each facade call here goes through FacadeAgent,
            // so each checks cancellation and model access.
            if (string.IsNullOrEmpty(this.FacadeAgent.GetPrinterName()))
            {
                // プリンタ未選択の場合は非表示
                io_result.PrintModeData.IsVisible = false;
                io_result.PrintModeData.IsEnable = false;
                // デフォルト印刷モードを設定
                io_result.PrintModeData.Value = DtPrintMode.ApplicationMode;
            }
            // ドライバ種別が対象の場合
            else if (DtDeviceDriverType.Pdl.Equals(this.FacadeAgent.GetDriverType()))
            {
                // The mode is read only for PDL drivers; for any other driver type the control
                // stays at ApplicationMode.
                DtPrintMode printMode = this.FacadeAgent.GetPrintMode();

                io_result.PrintModeData.IsVisible = true;

                // Protection mode keeps the value and visibility but always disables the control.
                if (!m_binderStatusViewModel.ProtectionMode)
                {
                    io_result.PrintModeData.IsEnable = true;
                }
                else
                {
                    io_result.PrintModeData.IsEnable = false;
                }

                // 取得した印刷モードを設定
                io_result.PrintModeData.Value = printMode;
            }
            else
            {
                io_result.PrintModeData.IsVisible = false;
                io_result.PrintModeData.IsEnable = false;
                io_result.PrintModeData.Value = DtPrintMode.ApplicationMode;
            }
        }

        /// <summary>
        /// フルカラーモード印刷プレビューを取得する
        /// </summary>
        /// <param name="io_result">結果情報</param>
        private void createPreviewWithColorMode(ref CDtPrintSettingsControlDataCreationResult io_result)
        {
            // Depends on createPrintMode having run first, because it reads PrintModeData.Value;
            // e.g. with no printer selected the mode is ApplicationMode, so the preview option is
            // visible and enabled unless ProtectionMode is on. In any other mode it is hidden and
            // disabled, while its value still mirrors the settings manager.
            io_result.PreviewWithColorMode.Value = m_binderStatusViewModel.SettingsManager.IsPreviewWithColorMode;

            // 印刷モードがネイティブモード時のみ使用可
            if ((DtPrintMode)io_result.PrintModeData.Value == DtPrintMode.ApplicationMode)
            {
                if (!m_binderStatusViewModel.ProtectionMode)
                {
                    io_result.PreviewWithColorMode.IsEnable = true;
                }
                else
                {
                    io_result.PreviewWithColorMode.IsEnable = false;
                }

                io_result.PreviewWithColorMode.IsVisible = true;
            }
            else
            {
                io_result.PreviewWithColorMode.IsEnable = false;
                io_result.PreviewWithColorMode.IsVisible = false;
            }
        }

        /// <summary>
        /// 代替リストの作成を行う
        /// </summary>
        /// <param name="i_updateAlternativeList">更新された代替情報リスト</param>
        /// <param name="io_result">結果情報</param>
        private void createPrintSettingsAlternativeList(
            IList<DtAlternativeKind> i_updateAlternativeList,
            ref CDtPrintSettingsControlDataCreationResult io_result)
        {
            // 更新する代替リストが指定されているかどうか
            if (i_updateAlternativeList != null)
            {
                // A null or empty list leaves all alternatives unchanged. Kinds that do not
                // convert to an attribute ID are skipped silently; for the rest, the matching
                // control data is updated in place.
                if (i_updateAlternativeList.Count > 0)
                {
                    foreach (DtAlternativeKind l_alternativeKind in i_updateAlternativeList)
                    {
                        if (CDtPrintSettingsUtility.CanCanvertToAttributeIDFromAlternativeKind(l_alternativeKind) == true)
                        {
                            DtAttribute l_attribute =
                                CDtPrintSettingsUtility.ConvertToAttributeIDFromAlternativeKind(l_alternativeKind);

                            CDtPrintSettingsControlData l_printSettingsControlData =
                                io_result.GetPrintSettingsControlData(l_attribute);

                            // The offset copy-count kind sets a numeric upper bound on the control
                            // instead of a list of choices.
                            if (DtAlternativeKind.MAX_NUM_OF_COPY_FOR_OFFSET.Equals(l_alternativeKind))
                            {
                                // オフセットの最大部数
                                int maxNumberOfCopies =
                                    this.FacadeAgent.GetMaxNumberOfCopiesForOffset();
                                l_printSettingsControlData.MaxValue = maxNumberOfCopies;
                            }
                            else
                            {
                                // Every other kind replaces the control's choices with the
                                // facade's current alternatives.
                                l_printSettingsControlData.Items =
                                    this.FacadeAgent.GetPrintSettingsAlternative(l_alternativeKind);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 選択状態の作成を行う
        /// </summary>
        /// <param name="i_changedAttributeList">変更があった属性リスト</param>
        /// <param name="io_result">結果情報</param>
        private void createPrintSettingsSelection(
            IList<DtAttribute> i_changedAttributeList,
            ref CDtPrintSettingsControlDataCreationResult io_result)
        {
            // 変更属性リストが指定されているかどうか
            if (i_changedAttributeList != null)
            {
                // Each changed attribute gets its current document value from the facade. A null
                // value throws InvalidOperationException, stopping at that attribute, while values
                // already written to the result stay in place.
                if (i_changedAttributeList.Count > 0)
                {
                    foreach (DtAttribute l_attribute in i_changedAttributeList)
                    {
                        // 指定されている変更属性リストを元に印刷設定の取得を行う
                        CDtPrintSettingsControlData l_printSettingsControlData =
                            io_result.GetPrintSettingsControlData(l_attribute);
                        l_printSettingsControlData.Value = this.FacadeAgent.GetDocumentValue(l_attribute);
                        // 値が取得できない場合は例外とする
                        if (l_printSettingsControlData.Value == null)
                        {
                            throw new InvalidOperationException($"印刷設定に{l_attribute}が存在しません。");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 有効状態の作成を行う
        /// </summary>
        /// <param name="i_validAttributeList">有効な属性リスト</param>
        /// <param name="io_result">結果情報</param>
        private void createPrintSettingsState(
            IDictionary<DtAttribute, bool> i_validAttributeList,
            ref CDtPrintSettingsControlDataCreationResult io_result)
        {
            // 有効な属性リストが指定されているかどうか
            if (i_validAttributeList != null)
            {
                // Enabled state follows the validity map, except that ProtectionMode disables
                // every listed attribute; attributes not in the map keep their previous enabled
                // state.
                if (i_validAttributeList.Count > 0)
                {
                    foreach (KeyValuePair<DtAttribute, bool> l_attribute in i_validAttributeList)
                    {
                        // 指定されている有効な属性リストを元に有効状態の設定を行う
                        CDtPrintSettingsControlData l_printSettingsControlData =
                            io_result.GetPrintSettingsControlData(l_attribute.Key);

                        if (!m_binderStatusViewModel.ProtectionMode)
                        {
                            l_printSettingsControlData.IsEnable = l_attribute.Value;
                        }
                        else
                        {
                            l_printSettingsControlData.IsEnable = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 表示状態の作成を行う
        /// </summary>
        /// <param name="i_isChangedPrintMode">変更された印刷モードか</param>
        /// <param name="i_changedAttributeList">変更があった属性リスト</param>
        /// <param name="i_validAttributeList">有効な属性リスト</param>
        /// <param name="io_result">結果情報</param>
        private void createPrintSettingsVisibility(
            bool i_isChangedPrintMode,
            IList<DtAttribute> i_changedAttributeList,
            IDictionary<DtAttribute, bool> i_validAttributeList,
            ref CDtPrintSettingsControlDataCreationResult io_result)
        {
            // 表示制御情報リストが未生成の場合
            if (this.m_visibilityControlDataList == null)
            {
                // 表示制御情報リストの生成を行う
                this.m_visibilityControlDataList = new List<CDtVisibilityControlData>()
                {
                    // 各要素の引数は以下の通り
                    //     属性ID,
                    //     関係がある属性IDリスト,
                    //     印刷モード変更の影響を受けるか,
                    //     無効な場合は
                    //         CDtVisibilityControlData.DtInvalidShowing.Disable=非活性
                    //         CDtVisibilityControlData.DtInvalidShowing.Collapsed=折りたたみ
                    //         CDtVisibilityControlData.DtInvalidShowing.Individual=個別設定
                    new CDtVisibilityControlData(
                        DtAttribute.ManuscriptScaleRate,
                        new List<DtAttribute>() { DtAttribute.PageLayout },
                        false,
                        CDtVisibilityControlData.DtInvalidShowing.Collapsed),
                    new CDtVisibilityControlData(
                        DtAttribute.FrontCoverSource,
                        null,
                        true,
                        CDtVisibilityControlData.DtInvalidShowing.Disable),
                    new CDtVisibilityControlData(
                        DtAttribute.CoverPageNum,
                        new List<DtAttribute>() { DtAttribute.FrontCoverSource },
                        true,
                        CDtVisibilityControlData.DtInvalidShowing.Collapsed),
                    new CDtVisibilityControlData(
                        DtAttribute.PrintStyle,
                        null,
                        false,
                        CDtVisibilityControlData.DtInvalidShowing.Disable),
                    new CDtVisibilityControlData(
                        DtAttribute.Duplex,
                        new List<DtAttribute> { DtAttribute.MergeOutputPaper, DtAttribute.PrintStyle },
                        false,
                        CDtVisibilityControlData.DtInvalidShowing.Individual),
                    new CDtVisibilityControlData(
                        DtAttribute.BindingLocation,
                        new List<DtAttribute>() { DtAttribute.PrintStyle },
                        true,
                        CDtVisibilityControlData.DtInvalidShowing.Collapsed),
                    new CDtVisibilityControlData(
                        DtAttribute.BindingMarginWidth,
                        new List<DtAttribute>() { DtAttribute.PrintStyle, DtAttribute.BindingLocation },
                        true,
                        CDtVisibilityControlData.DtInvalidShowing.Collapsed),
                    new CDtVisibilityControlData(
                        DtAttribute.BookletBindMargin,
                        new List<DtAttribute> { DtAttribute.PrintStyle },
                        true,
                        CDtVisibilityControlData.DtInvalidShowing.Collapsed),
                    new CDtVisibilityControlData(
                        DtAttribute.BookOpening,
                        new List<DtAttribute> { DtAttribute.PrintStyle, DtAttribute.BookletBindMargin },
                        true,
                        CDtVisibilityControlData.DtInvalidShowing.Collapsed),
                    new CDtVisibilityControlData(
                        DtAttribute.Folding,
                        new List<DtAttribute>() { DtAttribute.PrintStyle },
                        true,
                        CDtVisibilityControlData.DtInvalidShowing.Collapsed),
                    new CDtVisibilityControlData(
                        DtAttribute.Cover,
                        new List<DtAttribute>() { DtAttribute.PrintStyle },
                        true,
                        CDtVisibilityControlData.DtInvalidShowing.Collapsed),
                    new CDtVisibilityControlData(
                        DtAttribute.StaplePosition,
                        new List<DtAttribute>() { DtAttribute.PrintStyle },
                        true,
                        CDtVisibilityControlData.DtInvalidShowing.Collapsed),
                    new CDtVisibilityControlData(
                        DtAttribute.PaperHeight,
                        new List<DtAttribute>() { DtAttribute.PrintStyle, DtAttribute.Cover },
                        true,
                        CDtVisibilityControlData.DtInvalidShowing.Individual),
                    new CDtVisibilityControlData(
                        DtAttribute.PaperWidth,
                        new List<DtAttribute> { DtAttribute.PrintStyle, DtAttribute.Cover },
                        true,
                        CDtVisibilityControlData.DtInvalidShowing.Individual),
                    new CDtVisibilityControlData(
                        DtAttribute.PaperOrient,
                        new List<DtAttribute> { DtAttribute.PrintStyle, DtAttribute.Cover },
                        true,
                        CDtVisibilityControlData.DtInvalidShowing.Individual),
                    new CDtVisibilityControlData(
                        DtAttribute.PaperSizeUnit,
                        new List<DtAttribute> { DtAttribute.PrintStyle, DtAttribute.Cover },
                        true,
                        CDtVisibilityControlData.DtInvalidShowing.Individual),
                    new CDtVisibilityControlData(
                        DtAttribute.SpecifyBookletSheetNumberMin,
                        null,
                        true,
                        CDtVisibilityControlData.DtInvalidShowing.Disable),
                    new CDtVisibilityControlData(
                        DtAttribute.SpecifyBookletSheetNumberMax,
                        null,
                        true,
                        CDtVisibilityControlData.DtInvalidShowing.Disable),
                    new CDtVisibilityControlData(
                        DtAttribute.SpecifyBookletSheetNumberOffset,
                        null,
                        true,
                        CDtVisibilityControlData.DtInvalidShowing.Disable),
                    new CDtVisibilityControlData(
                        DtAttribute.SpecifyBookletSheetNumberPagesPerSheet,
                        null,
                        true,
                        CDtVisibilityControlData.DtInvalidShowing.Disable),
                    new CDtVisibilityControlData(
                        DtAttribute.PageLayoutOrder,
                        null,
                        true,
                        CDtVisibilityControlData.DtInvalidShowing.Disable),
                    new CDtVisibilityControlData(
                        DtAttribute.MarginArea,
                        null,
                        true,
                        CDtVisibilityControlData.DtInvalidShowing.Disable),
                    new CDtVisibilityControlData(
                        DtAttribute.PrintPageNumberList_Displayed_PrintSetting,
                        new List<DtAttribute> { DtAttribute.PageLayout },
                        false,
                        CDtVisibilityControlData.DtInvalidShowing.Collapsed),
                };
            }

            // 有効な属性リストがあるかどうか
            if (i_validAttributeList != null)
            {
                // Runs only for a non-empty validity map. Table entries whose attribute is missing
                // from the map keep their previous IsVisible, as do entries for which
                // checkNeedUpdateVisibility says no update is needed. The detail-panel step below
                // runs in every case, and it needs a non-null changed list and validity map
                // whenever print mode has not changed in ApplicationMode.
                if (i_validAttributeList.Count > 0)
                {
                    // 表示制御情報リストを走査する
                    foreach (CDtVisibilityControlData l_visibilityControlControlData in this.m_visibilityControlDataList)
                    {
                        // 有効な属性リストから属性の有効状態を取得
                        bool isValidAttribute = false;
                        // isValidAttribute holds the map's validity for this entry; it matters
                        // only for Collapsed entries, since Disable and Individual entries are
                        // decided without it.
                        if (i_validAttributeList.TryGetValue(
                            l_visibilityControlControlData.Attribute,
                            out isValidAttribute))
                        {
                            // The control data is fetched before deciding whether to update, but
                            // it is changed only when the check below passes.
                            CDtPrintSettingsControlData l_printSettingsControlData = io_result.GetPrintSettingsControlData(l_visibilityControlControlData.Attribute);

                            // 表示状態の更新が必要かチェックする
                            if (checkNeedUpdateVisibility(
                                    l_visibilityControlControlData,
                                    i_isChangedPrintMode,
                                    i_changedAttributeList,
                                    i_validAttributeList) == true)
                            {
                                // 表示制御情報から表示状態の作成
                                bool status = this.analyzeVisibilityStatus(l_visibilityControlControlData, isValidAttribute);
                                // 算出した表示状態を結果情報に格納する
                                l_printSettingsControlData.IsVisible = status;
                            }
                        }
                    }
                }
            }
            // 詳細設定パネルの表示状態を作成する
            this.createDetailSettingsVisibility(i_isChangedPrintMode, i_changedAttributeList, i_validAttributeList, ref io_result);
        }

        /// <summary>
        /// 詳細設定パネル表示状態の作成
        /// </summary>
        /// <param name="i_isChangedPrintMode">変更された印刷モードか</param>
        /// <param name="i_changedAttributeList">変更があった属性リスト</param>
        /// <param name="i_validAttributeList">有効な属性リスト</param>
        /// <param name="io_result">結果情報</param>
        private void createDetailSettingsVisibility(
            bool i_isChangedPrintMode,
            IList<DtAttribute> i_changedAttributeList,
            IDictionary<DtAttribute, bool> i_validAttributeList,
            ref CDtPrintSettingsControlDataCreationResult io_result)
        {
            // The list is cleared on every call, so it holds only the panels this call decided on,
            // and any panel not listed keeps whatever state the receiver already has. The print
            // mode is read from the facade, not from the result. In a mode other than
            // ApplicationMode, entries are produced only when print mode changed; in
            // ApplicationMode each group is added only when its own trigger is present.
            io_result.DetailPrintSettingsVisibilityList.Clear();

            // 印刷モードを取得
            DtPrintMode l_PrintMode =
                this.FacadeAgent.GetPrintMode();

            // ネイティブモード以外
            if (!DtPrintMode.ApplicationMode.Equals(l_PrintMode))
            {
                // 印刷モードが変更されている場合
                if (i_isChangedPrintMode)
                {
                    // Fixed layout for a mode other than ApplicationMode: binding margin and print
                    // area shown, booklet, output, decoration and first/last page hidden.
                    io_result.DetailPrintSettingsVisibilityList.Add(
                        new KeyValuePair<DtDetailPrintSettings, bool>(
                            DtDetailPrintSettings.BindingMarginSettings,
                            true));

                    io_result.DetailPrintSettingsVisibilityList.Add(
                            new KeyValuePair<DtDetailPrintSettings, bool>(
                                DtDetailPrintSettings.BookletDetailSettings,
                                false));
                    io_result.DetailPrintSettingsVisibilityList.Add(
                        new KeyValuePair<DtDetailPrintSettings, bool>(
                            DtDetailPrintSettings.OutputSettings,
                            false));

                    io_result.DetailPrintSettingsVisibilityList.Add(
                        new KeyValuePair<DtDetailPrintSettings, bool>(
                            DtDetailPrintSettings.DecorationSettings,
                            false));

                    io_result.DetailPrintSettingsVisibilityList.Add(
                        new KeyValuePair<DtDetailPrintSettings, bool>(
                            DtDetailPrintSettings.PrintAreaSetting,
                            true));

                    io_result.DetailPrintSettingsVisibilityList.Add(
                        new KeyValuePair<DtDetailPrintSettings, bool>(
                            DtDetailPrintSettings.FirstPageLastPageSettings,
                            false));

                }
            }

            else
            {
                // 製本余白設定・冊子詳細設定パネル表示状態の作成を行う
                // 印刷モードが変更されている場合或いは印刷方法が変更されている場合
                if ((i_isChangedPrintMode) || (i_changedAttributeList.Contains(DtAttribute.PrintStyle)))
                {
                    // 冊子詳細設定
                    bool isVisibleBookletSetting = false;
                    // 製本余白設定
                    bool isVisibleBindingSetting = false;

                    // Perfect binding shows the booklet detail panel and hides the binding margin
                    // panel; any other print style does the reverse. For example, changed
                    // {PrintStyle} with PerfectBinding yields BindingMarginSettings false and
                    // BookletDetailSettings true.
                    if ((int)FacadeAgent.GetDocumentValue(DtAttribute.PrintStyle) != (int)DtPrintStyle.PerfectBinding)
                    {
                        // 製本余白設定を表示
                        isVisibleBindingSetting = true;
                    }
                    else
                    {
                        // 冊子詳細設定を表示
                        isVisibleBookletSetting = true;
                    }

                    // 製本余白設定表示状態を結果情報に格納する
                    io_result.DetailPrintSettingsVisibilityList.Add(
                        new KeyValuePair<DtDetailPrintSettings, bool>(
                            DtDetailPrintSettings.BindingMarginSettings,
                            isVisibleBindingSetting));
                    // 冊子詳細設定表示状態を結果情報に格納する
                    io_result.DetailPrintSettingsVisibilityList.Add(
                        new KeyValuePair<DtDetailPrintSettings, bool>(
                            DtDetailPrintSettings.BookletDetailSettings,
                            isVisibleBookletSetting));
                }

                // 出力設定パネル表示状態の作成を行う
                if (i_isChangedPrintMode || i_validAttributeList.ContainsKey(DtAttribute.PrintableArea) ||
                    i_validAttributeList.ContainsKey(DtAttribute.PrintAreaType))
                {
                    // The output panel stays hidden unless at least one of the two area attributes
                    // is usable and at least one of the two free-space alternatives is available.
                    bool isVisibilityMediaProperty = false;

                    // Validity comes from the map when it has the attribute, and otherwise is
                    // asked of the facade, so a map containing only PrintAreaType still yields a
                    // value for PrintableArea.
                    bool l_isValidFrame;
                    if (!i_validAttributeList.TryGetValue(DtAttribute.PrintableArea,
                            out l_isValidFrame))
                    {
                        l_isValidFrame = this.FacadeAgent.IsUsableDocumentAttribute(DtAttribute.PrintableArea);
                    }
                    // Same fallback for PrintAreaType.
                    bool l_isValidJpegTiff;
                    if (!i_validAttributeList.TryGetValue(DtAttribute.PrintAreaType,
                            out l_isValidJpegTiff))
                    {
                        l_isValidJpegTiff =
                            this.FacadeAgent.IsUsableDocumentAttribute(DtAttribute.PrintAreaType);
                    }

                    // いずれかの属性が有効な場合
                    if (l_isValidFrame || l_isValidJpegTiff)
                    {

                        // Both availability checks run only when one of the two area attributes is
                        // usable.
                        bool l_isFreeSpace =
                            this.FacadeAgent.IsAvailableSetting(
                                DtAlternativeKind.FreeSpaceUnitInchInitialValueLongEdge);
                        bool l_isRotationReceive =
                            this.FacadeAgent.IsAvailableSetting(
                                DtAlternativeKind.FreeSpaceUnitInchInitialValueShortEdge);

                        // いずれかの設定が利用可能であれば出力設定を表示する
                        if (l_isFreeSpace || l_isRotationReceive)
                        {
                            isVisibilityMediaProperty = true;
                        }

                    }

                    // 出力設定表示状態を結果情報に格納する
                    io_result.DetailPrintSettingsVisibilityList.Add(
                        new KeyValuePair<DtDetailPrintSettings, bool>(
                            DtDetailPrintSettings.OutputSettings,
                            isVisibilityMediaProperty));
                }

                // 印刷モードが変更されている場合は装飾パネル等の表示状態の作成を行う
                if (i_isChangedPrintMode)
                {
                    // 装飾等パラメータを結果情報に格納する
                    io_result.DetailPrintSettingsVisibilityList.Add(
                        new KeyValuePair<DtDetailPrintSettings, bool>(
                            DtDetailPrintSettings.DecorationSettings,
                            true));

                    // 印刷領域パラメータを結果情報に格納する
                    io_result.DetailPrintSettingsVisibilityList.Add(
                        new KeyValuePair<DtDetailPrintSettings, bool>(
                            DtDetailPrintSettings.PrintAreaSetting,
                            true));

                    // 最終ページパラメータを結果情報に格納する
                    io_result.DetailPrintSettingsVisibilityList.Add(
                        new KeyValuePair<DtDetailPrintSettings, bool>(
                            DtDetailPrintSettings.FirstPageLastPageSettings,
                            true));
                }
            }
        }

        /// <summary>
        /// 表示状態を更新する必要があるかチェックする
        /// </summary>
        /// <param name="i_visibilityControlData">表示制御情報</param>
        /// <param name="i_isChangedPrintMode">変更された印刷モードか</param>
        /// <param name="i_changedAttributeList">変更があった属性リスト</param>
        /// <param name="i_validAttributeList">有効な属性リスト</param>
        /// <returns>true:表示状態を更新する必要あり, false:表示状態を更新しない</returns>
        private static bool checkNeedUpdateVisibility(
            CDtVisibilityControlData i_visibilityControlData,
            bool i_isChangedPrintMode,
            IList<DtAttribute> i_changedAttributeList,
            IDictionary<DtAttribute, bool> i_validAttributeList)
        {
            // Returns true when print mode changed and the entry depends on print mode. Otherwise
            // it needs a non-empty validity map that contains the entry's attribute, a non-empty
            // related list and a non-empty changed list sharing at least one attribute with it.
            // For example, BindingMarginWidth, with PrintStyle and BindingLocation related,
            // updates when only BindingLocation changed; entries with no related list update only
            // on a print-mode change.
            bool l_isNeedUpdate = false;

            // 印刷モードが変更対象であり、更新対象である場合
            if (i_isChangedPrintMode == true &&
                i_visibilityControlData.AffectByPrintMode == true)
            {
                // 更新が必要を返す
                l_isNeedUpdate = true;
            }
            else
            {
                // 関係がある属性リスト
                IList<DtAttribute> l_relativeAttributeListSearch = i_visibilityControlData.RelativeAttributeList;

                // 有効な属性リストが指定されているかどうか
                if (i_validAttributeList != null)
                {
                    // 関連する属性が指定されているかどうか
                    if (i_validAttributeList.Count > 0 && l_relativeAttributeListSearch != null &&
                        l_relativeAttributeListSearch.Count > 0)
                    {
                        // 変更属性リストが指定されているかどうか
                        if (i_changedAttributeList != null)
                        {
                            if (i_changedAttributeList.Count > 0)
                            {
                                // The entry's own attribute must be in the validity map; callers
                                // have already checked this, which keeps the method consistent
                                // when it is used alone.
                                if (i_validAttributeList.ContainsKey(i_visibilityControlData.Attribute))
                                {
                                    // 関係がある属性リストに変更属性リストのいずれかの属性がある場合
                                    foreach (DtAttribute l_relativeAttribute in l_relativeAttributeListSearch)
                                    {
                                        // Stops at the first related attribute that changed, since
                                        // one match is enough.
                                        if (i_changedAttributeList.Contains(l_relativeAttribute))
                                        {
                                            // 更新が必要を返す
                                            l_isNeedUpdate = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // False also covers null or empty inputs, so those entries keep their previous
            // visibility.
            return l_isNeedUpdate;
        }

        /// <summary>
        /// 表示制御情報から表示状態を分析する
        /// </summary>
        /// <param name="i_visibilityControlData">表示制御情報</param>
        /// <param name="i_isValidAttribute">有効な属性である場合はtrue</param>
        /// <returns>true:表示状態, false:非表示</returns>
        private bool analyzeVisibilityStatus(CDtVisibilityControlData i_visibilityControlData, bool i_isValidAttribute)
        {
            // In a mode other than ApplicationMode, entries that depend on print mode are hidden
            // outright. Otherwise Disable entries are always visible, so their validity shows only
            // through IsEnable set in createPrintSettingsState, and Collapsed entries are visible
            // exactly when valid. For Individual entries, Duplex is hidden only for
            // PerfectBinding, and entries related to Cover are visible only when Cover is
            // DtCover.No; any other Individual entry, and any unmatched case, yields false.
            bool l_isVisibility = false;

            // 印刷モードを取得
            DtPrintMode l_PrintMode =
                this.FacadeAgent.GetPrintMode();

            // ネイティブモードではなく、印刷モードの影響を受ける場合
            if (!DtPrintMode.ApplicationMode.Equals(l_PrintMode) && i_visibilityControlData.AffectByPrintMode == true)
            {
                l_isVisibility = false;
            }
            // 上記以外
            else
            {
                // 有効な属性以外になった場合の処理内容の取得を行う
                switch (i_visibilityControlData.InvalidShowing)
                {
                    // 非活性
                    case CDtVisibilityControlData.DtInvalidShowing.Disable:
                        // Disable entries stay visible whether or not the attribute is valid.
                        l_isVisibility = true;
                        break;
                    // 折りたたみ
                    case CDtVisibilityControlData.DtInvalidShowing.Collapsed:
                        // Collapsed entries follow the validity value taken from the map.
                        l_isVisibility = i_isValidAttribute;
                        break;
                    // 個別設定
                    case CDtVisibilityControlData.DtInvalidShowing.Individual:
                        // 両面設定の場合は印刷方法の値を見る
                        if (DtAttribute.Duplex.Equals(i_visibilityControlData.Attribute))
                        {
                            // 印刷方法が冊子でない場合
                            if ((int)this.FacadeAgent.GetDocumentValue(DtAttribute.PrintStyle)
                                != (int)DtPrintStyle.PerfectBinding)
                            {
                                // Duplex ignores the validity value and follows only the print
                                // style.
                                l_isVisibility = true;
                            }
                            else
                            {
                                // 冊子のみ
                                l_isVisibility = false;
                            }
                        }
                        else if (i_visibilityControlData.RelativeAttributeList.Contains(DtAttribute.Cover))
                        {
                            // For the paper-size entries, e.g. PaperWidth in ApplicationMode, any
                            // Cover value other than DtCover.No hides the field.
                            if ((int)this.FacadeAgent.GetDocumentValue(DtAttribute.Cover) == (int)DtCover.No)
                            {
                                l_isVisibility = true;
                            }
                            else
                            {
                                l_isVisibility = false;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }

            // Starts as false, so an Individual entry matching neither the Duplex nor the Cover
            // rule is hidden.
            return l_isVisibility;
        }

        /// <summary>
        /// 印刷設定対象データリストの更新処理
        /// </summary>
        /// <param name="io_result">結果情報</param>
        private void updatePrintSettingsDataList(ref CDtPrintSettingsControlDataCreationResult io_result)
        {
            // Used only on the cache path to rebuild each control's choice items from its stored
            // XmlItems and to reattach icons from the facade. Each XmlItems element must be a
            // CDtStandardAlternativeItem, because foreach casts every element to that type.
            foreach (DtAttribute attribute in io_result.PrintSettingsDataList.Keys)
            {
                CDtPrintSettingsControlData l_controlData = null;

                // The value fetched here is updated in place, and only its Items are replaced at
                // the end.
                if (io_result.PrintSettingsDataList.TryGetValue(attribute, out l_controlData))
                {
                    // Two parallel lists are built: the original items, which receive the icons,
                    // and name-and-ID copies passed to the facade as the query.
                    List<CDtAlternativeItem> l_alternativeItemList = new List<CDtAlternativeItem>();
                    List<IDtAlternativeItem> l_controlItemList = new List<IDtAlternativeItem>();

                    // Order is preserved, so position k in both lists refers to the same choice.
                    foreach (CDtStandardAlternativeItem standardAlternativeItem in l_controlData.XmlItems)
                    {
                        l_controlItemList.Add(standardAlternativeItem);

                        // 代替項目の複製を作成する
                        CDtAlternativeItem l_item = new CDtAlternativeItem();
                        l_item.Name = standardAlternativeItem.Name;
                        l_item.ID = standardAlternativeItem.ID;
                        l_alternativeItemList.Add(l_item);
                    }

                    // アイコン取得用の代替種別
                    DtAlternativeKind l_alternorive = DtAlternativeKind.Undefined;

                    // Attributes without an alternative kind keep their items but get no icons.
                    if (CDtPrintSettingsUtility.CanConvertToAlternativeKindFromAttributeID(attribute))
                    {
                        l_alternorive = CDtPrintSettingsUtility.ConvertToAlternativeKindFromAttributeID(attribute);
                        if (io_result.PrintSettingsDataList.ContainsKey(attribute))
                        {
                            // Without cached PageLayout or PaperOrient values, the icon condition
                            // falls back to OneUp and Portrait.
                            CDtAlternativeResourceConvertCondition l_itemIconSrcCondition = new CDtAlternativeResourceConvertCondition();
                            DtPaperOrient l_paperOrientSRC = DtPaperOrient.Portrait;
                            DtPageLayout l_pageLayoutSRC = DtPageLayout.OneUp;

                            // アイコン取得条件となる値を取得する
                            if (io_result.PrintSettingsDataList.ContainsKey(DtAttribute.PageLayout))
                            {
                                l_pageLayoutSRC = (DtPageLayout)io_result.PrintSettingsDataList[DtAttribute.PageLayout].Value;
                            }
                            if (io_result.PrintSettingsDataList.ContainsKey(DtAttribute.PaperOrient))
                            {
                                l_paperOrientSRC = (DtPaperOrient)io_result.PrintSettingsDataList[DtAttribute.PaperOrient].Value;
                            }

                            // Only these four attributes add layout or orientation to the icon
                            // condition; the others query with an empty condition.
                            switch (attribute)
                            {
                                // 用紙方向とページレイアウトの影響を受ける場合
                                case DtAttribute.PageLayout:
                                    l_itemIconSrcCondition.PaperOrient = l_paperOrientSRC;
                                    l_itemIconSrcCondition.PageLayout = l_pageLayoutSRC;
                                    break;
                                // ページレイアウトの影響を受ける場合
                                case DtAttribute.ManuscriptScaleRate:
                                    l_itemIconSrcCondition.PageLayout = l_pageLayoutSRC;
                                    break;
                                // 用紙方向の影響を受ける場合
                                case DtAttribute.Duplex:
                                    l_itemIconSrcCondition.PaperOrient = l_paperOrientSRC;
                                    break;
                                // ページレイアウトの影響を受ける場合
                                case DtAttribute.PrintPageNumberList_Displayed_PrintSetting:
                                    l_itemIconSrcCondition.PageLayout = l_pageLayoutSRC;
                                    break;
                                default:
                                    break;
                            }
                            // Icons are always requested for ApplicationMode, whatever print mode
                            // the cached data holds.
                            var l_itemIconSrcs =
                                    FacadeAgent.GetPrintSettingsAlternative(l_alternorive,
                                        DtPrintMode.ApplicationMode, l_alternativeItemList, l_itemIconSrcCondition);
                            // Icons are copied by index, so the facade must return at least as
                            // many items as the control list has, in the same order, or the
                            // indexer throws.
                            for (int k = 0; k < l_controlItemList.Count; k++)
                            {
                                l_controlItemList[k].IconSource = l_itemIconSrcs[k].IconSource;
                                l_controlItemList[k].IconSource16 = l_itemIconSrcs[k].IconSource16;
                                l_controlItemList[k].IconSource32 = l_itemIconSrcs[k].IconSource32;
                            }
                        }
                    }
                    // Items is replaced by the original item objects, which now carry the icon
                    // sources.
                    io_result.PrintSettingsDataList[attribute].Items = l_controlItemList;
                }
            }
        }

        #endregion

        #region CDtVisibilityControlData

        /// <summary>
        /// 表示制御情報
        /// </summary>
        private class CDtVisibilityControlData
        {
            #region Enum

            /// <summary>
            /// 無効な属性の場合の処理
            /// </summary>
            public enum DtInvalidShowing
            {
                /// <summary>
                /// 非活性
                /// </summary>
                Disable = 1,

                /// <summary>
                /// 折りたたみ
                /// </summary>
                Collapsed = 2,

                /// <summary>
                /// 個別設定
                /// </summary>
                Individual = 3,
            }

            #endregion

            #region Property

            /// <summary>
            /// 属性ID
            /// </summary>
            public DtAttribute Attribute { get; private set; }

            /// <summary>
            /// 関係がある属性IDパターンリスト
            /// </summary>
            public IList<DtAttribute> RelativeAttributeList { get; private set; }

            /// <summary>
            /// 印刷モードの影響を受けるか
            /// true:印刷モードの影響を受ける, false:印刷モードの影響を受けない
            /// </summary>
            public bool AffectByPrintMode { get; private set; }

            /// <summary>
            /// 無効な属性の場合の処理
            /// </summary>
            public DtInvalidShowing InvalidShowing { get; private set; }

            #endregion

            #region Constructor

            /// <summary>
            /// 内容なしコンストラクタ
            /// </summary>
            private CDtVisibilityControlData()
            {
                // 処理なし
            }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="i_attribute">属性ID</param>
            /// <param name="i_relativeAttributeList">関係がある属性IDパターンリスト</param>
            /// <param name="i_affectByPrintMode">印刷モードの影響を受けるか
            ///                               true:印刷モードの影響を受ける, false:印刷モードの影響を受けない</param>
            /// <param name="i_invalidShowing">無効な属性の場合の処理</param>
            public CDtVisibilityControlData(
                DtAttribute i_attribute,
                IList<DtAttribute> i_relativeAttributeList,
                bool i_affectByPrintMode,
                DtInvalidShowing i_invalidShowing)
            {
                // Only stores the four values. A null related list is allowed;
                // checkNeedUpdateVisibility then treats the entry as updating only when print mode
                // changes. Individual entries need a non-null list because analyzeVisibilityStatus
                // calls Contains on it.
                try
                {
                    CDtDefines.Logger.LogFunctionStart(
                        $"{LOG_CLASS_NAME}.{nameof(CDtVisibilityControlData)}",
                        $"Argument1 = {i_attribute} : Argument2 = {i_relativeAttributeList} : Argument3 = {i_affectByPrintMode} : Argument4 = {i_invalidShowing}");

                    this.Attribute = i_attribute;
                    this.RelativeAttributeList = i_relativeAttributeList;
                    this.AffectByPrintMode = i_affectByPrintMode;
                    this.InvalidShowing = i_invalidShowing;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(
                        $"{LOG_CLASS_NAME}.{nameof(CDtVisibilityControlData)}");
                }
            }

            #endregion
        }

        #endregion
    }
}
