/*
 * Coordinates conflict resolution between the document model's print settings and the Binder
 * library. Each request is routed through one lock to a long-lived CDtConflictWorker, which is
 * reinitialized before each call, and resolution calls then mark IsExecutedResolveConflict. Two
 * kinds of work run on their own MTA threads. An initialization thread may wait on import events
 * before it resolves all settings and paper orientation. A print-template thread uses a fresh
 * worker and a result cache keyed by printer and template name. Three ManualResetEvents tie these
 * paths to ApplyConflictResolutionResult, CancelAllPrintSettings and Dispose, which the owner
 * calls to commit, discard or tear down.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Conflict;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Handler.Conflict;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Handler
{
    /// <summary>
    /// 文書モデル-Binderライブラリ間のコンフリクトを解消するクラス.
    /// 文書モデルで定義されているコンフリクト情報を、BinderLibraryで定義されているコンフリクト定義情報に変換して
    /// Binderライブラリへコンフリクトの解消命令を行う。
    /// Binderライブラリでコンフリクトが解消された結果を文書モデル上で定義されているコンフリクト情報として変換する。
    /// </summary>
    internal class CDtConflictHandler : IDisposable
    {
        #region 定数

        /// <summary>ログを記述する時のクラス名</summary>
        private const string LOG_CLASS_NAME = "CDtConflictHandler";

        #endregion

        #region メンバ変数／プロパティ
        /// <summary>
        /// コンフリクト解消実行済みのフラグ
        /// </summary>
        /// <value>コンフリクト解消処理が実行済みならtrue、実行されていなければfalse</value>
        public bool IsExecutedResolveConflict
        {
            // Set to true after most resolve calls and by a cache hit in
            // LoadPrintSettingsConflictCache. Set back to false only when the initialization
            // thread fails with an exception other than a cancellation.
            // ApplyConflictResolutionResult and SetPrintSettingsControlDataCreationResult read it
            // to decide whether to signal PrintSettingsOptimizedCompletedEvent.
            get;
            private set;
        }

        /// <summary>
        /// コンフリクト解消処理の排他制御に使うオブジェクト
        /// </summary>
        /// <exception cref="ObjectDisposedException">既にこのインスタンスはdisposeされています</exception>
        internal object ResolveConflictLockObject
        {
            // Every method that locks through this property throws ObjectDisposedException after
            // Dispose, including RequestPaperOrientOptimization, which has no check of its own.
            // This keeps callers from entering the lock once the worker has been set to null.
            get
            {
                CheckExceptionDisposed();
                return m_lockObjectExecutingResolveConflict;
            }
        }

        /// <summary>
        /// 印刷設定のコンフリクト解消完了を通知するイベント
        /// </summary>
        /// <exception cref="ObjectDisposedException">既にこのインスタンスはdisposeされています</exception>
        internal ManualResetEvent PrintSettingsOptimizedCompletedEvent
        {
            get
            {
                // The event starts unsignaled. It is set by ApplyConflictResolutionResult or
                // SetPrintSettingsControlDataCreationResult once a resolution has run. Nothing in
                // this class resets it, so once set it stays set until Dispose closes it.
                CheckExceptionDisposed();
                return m_printSettingsOptimizedCompletedEvent;
            }
        }
        #endregion

        #region メンバ変数
        /// <summary>コンフリクト解消処理に使うオブジェクト</summary>
        private object m_lockObjectExecutingResolveConflict = new object();

        /// <summary>コンフリクト解消命令を行うクラスのインスタンス</summary>
        private CDtConflictWorker m_conflictWorker;
        /// <summary>コンフリクト解消を行っているかを制御するイベント</summary>
        private ManualResetEvent m_printSettingsOptimizedCompletedEvent;

        /// <summary>プリントテンプレートの設定適用を行っているかを制御するイベント</summary>
        private ManualResetEvent m_importPrintTemplateApplyEvent;

        /// <summary>プリントテンプレートインポートによるコンフリクト解消実行済みのフラグ(ユーザーがキャンセルを行うのでリセットも行う)</summary>
        private bool m_isExecutedResolveConflictPrintTemplateByImport;

        /// <summary>プリントテンプレートの自動用紙方向補正の有無</summary>
        private bool? m_isAutoPaperOrientPrintTemplate;

        /// <summary>用紙方向自動コンフリクト解消実行中かどうかのフラグ</summary>
        private bool m_isReceivedPaperOrientOptimization;

        /// <summary>プリントテンプレート自動コンフリクト解消終了制御用CDtManualEvent</summary>
        private ManualResetEvent m_resolveConflictPrintTemplateExitEvent;
        /// <summary>印刷設定アクセススレッドの排他制御をするクラス</summary>
        private CDtPrintSettingsHandler m_printSettingsHandler;
        /// <summary>Binderライブラリの環境設定</summary>
        private CDtBinderLibrarySettings m_binderLibrarySettings;
        /// <summary>既定ジョブテンプレートでの設定値</summary>
        private CDtPrintSettings m_defaultPrintSettings;
        /// <summary>環境設定の既定値</summary>
        private CDtDefaultSettings m_defaultSettings;
        /// <summary>CIwBinderFileクラスのインスタンス</summary>
        private CDtBinderFile m_binderFile;
        /// <summary>Disposeパターンの呼び出し状態を表す変数</summary>
        private bool m_disposed = false;
        /// <summary>限定解除属性</summary>
        private DtCustomUnmaskAttributes m_unmaskAttributes = 0;
        /// <summary>イベントハンドラー</summary>
        private CDtAlternativeHandler m_alternativeHandler;
        #endregion


        #region コンストラクタ
        /// <summary>
        /// 初期化を行うコンストラクタ
        /// </summary>
        /// <param name="i_binderFile">文書ファイルを読み込ませたCIwBinderFileのインスタンス</param>
        /// <param name="i_binderLibrarySettings">Binderライブラリの環境設定</param> 
        /// <param name="i_defaultPrintSettings">既定ジョブテンプレートでの設定値</param>
        /// <param name="i_defaultSettings">環境設定の既定値</param>
        /// <param name="i_alternativeHandler">イベントハンドラー</param>
        /// <param name="io_printSettingsHandler">印刷設定アクセス同期クラスの参照</param>
        /// <exception cref="ArgumentNullException">
        /// i_binderFileがnullです<br/>
        /// i_binderLibrarySettingsがnullです<br/>
        /// i_defaultPrintSettingsがnullです<br/>
        /// i_defaultSettingsがnullです<br/>
        /// i_alternativeHandlerがnullです<br/>
        /// io_printSettingsHandlerがnullです<br/>
        /// </exception>
        public CDtConflictHandler(CDtBinderFile i_binderFile, CDtBinderLibrarySettings i_binderLibrarySettings, CDtPrintSettings i_defaultPrintSettings, CDtDefaultSettings i_defaultSettings, CDtAlternativeHandler i_alternativeHandler, CDtPrintSettingsHandler io_printSettingsHandler)
        {
            // All six arguments are checked before any field is assigned, so a failed check leaves
            // no worker or wait handle created.
            if (i_binderFile == null)
            {
                throw new ArgumentNullException("i_binderFile");
            }
            if (i_binderLibrarySettings == null)
            {
                throw new ArgumentNullException("i_binderLibrarySettings");
            }
            if (i_defaultPrintSettings == null)
            {
                throw new ArgumentNullException("i_defaultPrintSettings");
            }
            if (i_defaultSettings == null)
            {
                throw new ArgumentNullException("i_defaultSettings");
            }
            if (i_alternativeHandler == null)
            {
                throw new ArgumentNullException("i_alternativeHandler");
            }
            if (io_printSettingsHandler == null)
            {
                throw new ArgumentNullException("io_printSettingsHandler");
            }

            m_binderLibrarySettings = i_binderLibrarySettings;
            m_printSettingsHandler = io_printSettingsHandler;
            m_defaultPrintSettings = i_defaultPrintSettings;
            m_defaultSettings = i_defaultSettings;
            m_binderFile = i_binderFile;
            m_alternativeHandler = i_alternativeHandler;
            // The unmask attributes stay None for the life of the instance. The same value is
            // passed to the main worker and to every worker the print-template thread creates.
            m_unmaskAttributes = DtCustomUnmaskAttributes.None;

            // This worker serves every synchronous call and the initialization thread. The
            // print-template thread builds its own worker from the same references instead.
            m_conflictWorker = new CDtConflictWorker(i_binderFile, i_binderLibrarySettings, i_defaultPrintSettings, i_defaultSettings, io_printSettingsHandler, m_alternativeHandler, m_unmaskAttributes);
            // The event starts signaled, which means no print-template thread is running.
            // ResolveConflictPrintTemplateAsync resets it and the thread sets it again when it
            // finishes. Dispose blocks on it, so starting signaled lets Dispose proceed when no
            // thread was ever started.
            m_resolveConflictPrintTemplateExitEvent = new ManualResetEvent(true);
            m_printSettingsOptimizedCompletedEvent = new ManualResetEvent(false);
            // The event starts unsignaled. An initialization thread waiting for an imported
            // template therefore stays in its first loop until Apply or Cancel sets the event, its
            // arguments stop asking it to wait, or a page is added.
            m_importPrintTemplateApplyEvent = new ManualResetEvent(false);
            // Null means the template gave no orientation preference. In that case the
            // initialization thread does a full device reload and resolve, and it always restores
            // null when it exits.
            m_isAutoPaperOrientPrintTemplate = null;
            m_isReceivedPaperOrientOptimization = false;
            IsExecutedResolveConflict = false;

            m_disposed = false;

        }
        #endregion

        /// <summary>
        /// OpenDocument時のコンフリクト解消
        /// </summary>
        /// <returns>kONoneKeep以外の解消結果が一つでもあればtrue</returns> 
        /// <exception cref="ObjectDisposedException">既にこのインスタンスはdisposeされています</exception>
        public bool ResolveConflictAllSettings()
        {
            // If the worker throws, retFlag stays false, and the end-of-function log shows that
            // value while the exception propagates.
            bool retFlag = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ResolveConflictAllSettings", null);

                CheckExceptionDisposed();
                // The lock keeps another synchronous call, or an asynchronous thread, from
                // reinitializing the shared worker in the middle of this resolution.
                lock (ResolveConflictLockObject)
                {
                    // Synchronous calls always initialize with CancellationToken.None. Only the
                    // two thread methods pass a token that can actually cancel.
                    m_conflictWorker.InitializeSettings(CancellationToken.None);
                    retFlag = m_conflictWorker.ResolveConflictAllSettings();
                    // The flag is set only after the worker returns. If the worker throws, the
                    // flag keeps whatever value it had before.
                    IsExecutedResolveConflict = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ResolveConflictAllSettings", "Return = {0}", retFlag);
            }
            return retFlag;
        }

        /// <summary>
        /// IWD読み込み時のコンフリクト解消
        /// </summary>
        /// <param name="i_alternativeHandler">イベントのコールバック関数群</param>
        /// <returns>コンフリクト解消結果があるか</returns>
        /// <exception cref="ObjectDisposedException">既にこのインスタンスがdisposeされている場合</exception>
        public bool ResolveConflictIwdAllSettings(CDtAlternativeHandler i_alternativeHandler)
        {
            bool retFlag = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ResolveConflictIwdAllSettings", "Argument1 = {0}", "CDtAlternativeAccessor");

                CheckExceptionDisposed();
                lock (ResolveConflictLockObject)
                {
                    m_conflictWorker.InitializeSettings(CancellationToken.None);
                    // The handler passed in here goes to the worker instead of the one stored by
                    // the constructor. The stored handler is still what the worker was built with.
                    retFlag = m_conflictWorker.ResolveConflictIwdAllSettings(i_alternativeHandler);
                    IsExecutedResolveConflict = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ResolveConflictIwdAllSettings", "Return = {0}", retFlag);
            }
            return retFlag;
        }

        /// <summary>
        /// ResetCollateコマンド時のコンフリクト解消
        /// </summary>
        /// <returns>kONoneKeep以外の解消結果が一つでもあればtrue</returns> 
        /// <exception cref="ObjectDisposedException">既にこのインスタンスはdisposeされています</exception>
        public bool ResolveConflictResetAllSettings()
        {
            bool retFlag = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ResolveConflictResetAllSettings", null);

                CheckExceptionDisposed();
                lock (ResolveConflictLockObject)
                {
                    m_conflictWorker.InitializeSettings(CancellationToken.None);
                    // Same sequence as the other whole-document resolutions: initialize, resolve,
                    // then mark as executed, all under the lock.
                    retFlag = m_conflictWorker.ResolveConflictResetAllSettings();
                    IsExecutedResolveConflict = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ResolveConflictResetAllSettings", "Return = {0}", retFlag);
            }
            return retFlag;
        }

        /// <summary>
        /// 出力/印刷時のコンフリクト解消
        /// </summary>
        /// <returns>CDtConflictResultSetクラスのインスタンス</returns>
        /// <exception cref="ObjectDisposedException">既にこのインスタンスはdisposeされています</exception>
        public CDtConflictResultSet ResolveConflictOutputPrint()
        {
            // The result stays null when the worker throws, so the end log records null.
            CDtConflictResultSet resultSet = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ResolveConflictOutputPrint", null);

                CheckExceptionDisposed();
                lock (ResolveConflictLockObject)
                {
                    m_conflictWorker.InitializeSettings(CancellationToken.None);
                    // Unlike the boolean variants, the full result set is handed back for the
                    // caller to inspect.
                    resultSet = m_conflictWorker.ResolveConflictOutputPrint();
                    IsExecutedResolveConflict = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ResolveConflictOutputPrint", "Return = {0}", resultSet);
            }

            return resultSet;
        }

        /// <summary>
        /// 文書/印刷で用紙サイズ/排紙トレイ/ステープル位置が変更された時のコンフリクト解消
        /// </summary>
        /// <returns>kONoneKeep以外の解消結果が一つでもあればtrue</returns> 
        /// <exception cref="ObjectDisposedException">既にこのインスタンスはdisposeされています</exception>
        public bool ResolveConflictOnlyChangedSettings()
        {
            bool retFlag = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ResolveConflictOnlyChangedSettings", null);

                CheckExceptionDisposed();
                lock (ResolveConflictLockObject)
                {
                    m_conflictWorker.InitializeSettings(CancellationToken.None);
                    retFlag = m_conflictWorker.ResolveConflictOnlyChangedSettings();
                    IsExecutedResolveConflict = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ResolveConflictOnlyChangedSettings", "Return = {0}", retFlag);
            }
            return retFlag;
        }



        /// <summary>
        /// 文書モデルの指定章位置で用紙サイズ/排紙トレイ/ステープル位置が変更された時のコンフリクト解消.
        /// </summary>
        /// <param name="i_chapterIndex">コンフリクトを解消する章の章インデックス.</param>
        /// <returns>用紙サイズ/排紙トレイ/ステープル位置/mass解消結果</returns> 
        /// <exception cref="ArgumentOutOfRangeException">
        /// i_chapterIndexが0未満です<br/>
        /// </exception>    
        /// <exception cref="ObjectDisposedException">既にこのインスタンスはdisposeされています</exception>
        public CDtConflictResultSet.CDtPrintSettingsConflictResult ResolveConflictInChapterOnlyChangedSettings(int i_chapterIndex)
        {
            // The result starts as an empty result object rather than null, so the end log shows
            // an empty object if anything before the worker call throws.
            CDtConflictResultSet.CDtPrintSettingsConflictResult result = new CDtConflictResultSet.CDtPrintSettingsConflictResult();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ResolveConflictInChapterOnlyChangedSettings", "Return = {0}", i_chapterIndex);

                // Only a negative index is rejected; no upper bound is checked here. The argument
                // check comes before the disposal check, so a negative index on a disposed
                // instance reports ArgumentOutOfRangeException.
                if (0 > i_chapterIndex)
                {
                    throw new ArgumentOutOfRangeException("i_chapterIndex");
                }

                CheckExceptionDisposed();
                lock (ResolveConflictLockObject)
                {
                    m_conflictWorker.InitializeSettings(CancellationToken.None);
                    result = m_conflictWorker.ResolveConflictInChapterOnlyChangedSettings(i_chapterIndex);
                    IsExecutedResolveConflict = true;
                }


            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ResolveConflictInChapterOnlyChangedSettings", "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// 文書モデルの指定ページ位置で用紙サイズ/排紙トレイ/ステープル位置が変更された時のコンフリクト解消.
        /// </summary>
        /// <param name="i_pageIndex">コンフリクトを解消するページの絶対ページインデックス.</param>
        /// <returns>用紙サイズ/排紙トレイ/ステープル位置/mass解消結果</returns> 
        /// <exception cref="ArgumentOutOfRangeException">
        /// i_pageIndexが0未満です<br/>
        /// </exception>    
        /// <exception cref="ObjectDisposedException">既にこのインスタンスはdisposeされています</exception>
        public CDtConflictResultSet.CDtPrintSettingsConflictResult ResolveConflictInPageOnlyChangedSettings(int i_pageIndex)
        {
            CDtConflictResultSet.CDtPrintSettingsConflictResult result = new CDtConflictResultSet.CDtPrintSettingsConflictResult();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ResolveConflictInChapterOnlyChangedSettings", "Return = {0}", i_pageIndex);

                // The index is an absolute page index across the document. As with the chapter
                // variant, only negatives are rejected, and that check runs before the disposal
                // check.
                if (0 > i_pageIndex)
                {
                    throw new ArgumentOutOfRangeException("i_pageIndex");
                }

                CheckExceptionDisposed();
                lock (ResolveConflictLockObject)
                {
                    m_conflictWorker.InitializeSettings(CancellationToken.None);
                    result = m_conflictWorker.ResolveConflictInPageOnlyChangedSettings(i_pageIndex);
                    IsExecutedResolveConflict = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ResolveConflictInChapterOnlyChangedSettings", "Return = {0}", result);
            }
            return result;
        }



        /// <summary>
        /// プリントテンプレートを文書モデル-Bunderライブラリ間のコンフリクトを解消するメソッド(非同期版)
        /// </summary>
        /// <param name="i_conflictAsyncArgs">コンフリクト情報</param>
        /// <exception cref="ArgumentNullException">i_conflictAsyncArgsがnullです</exception>
        /// <exception cref="InvalidOperationException">ResolveConflictPrintTemplateAsyncメソッドが実行中です.</exception>
        /// <exception cref="ObjectDisposedException">既にこのインスタンスはdisposeされています</exception>
        public void ResolveConflictPrintTemplateAsync(CDtConflictAsyncPrintTemplateArgs i_conflictAsyncArgs)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ResolveConflictPrintTemplateAsync", "Argument1 = {0}", "CDtConflictAsyncPrintTemplateArgs");
                if (i_conflictAsyncArgs == null)
                {
                    throw new ArgumentNullException("i_conflictAsyncArgs");
                }

                CheckExceptionDisposed();


                // WaitOne(0) tests the event without blocking. The event is unsignaled only while
                // a print-template thread is in flight, so a second request is refused instead of
                // queued.
                if (!m_resolveConflictPrintTemplateExitEvent.WaitOne(0))
                {
                    throw new InvalidOperationException("ResolveConflictPrintTemplateAsyncメソッドが実行中です.");
                }

                // Resetting on the calling thread, before Start, means the event already reports
                // busy by the time this method returns.
                m_resolveConflictPrintTemplateExitEvent.Reset();

                // The thread hands back its results through the arguments object: ConflictResult
                // or Exception, followed by a signal on ExitWaitHandle.
                Thread thread = new Thread(new ParameterizedThreadStart(resolveConflictPrintTemplateThread));

                // 現在のスレッドのアパートメント状態を設定する
                thread.SetApartmentState(ApartmentState.MTA);

                thread.Name = "Resolve Conflict PrintTemplate Thread";
                // The arguments travel as object and are cast back to
                // CDtConflictAsyncPrintTemplateArgs in resolveConflictPrintTemplateThread.
                thread.Start(i_conflictAsyncArgs);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ResolveConflictPrintTemplateAsync", null);
            }

        }

        /// <summary>
        /// プリントテンプレートを文書モデル-Binderライブラリ間のコンフリクトを解消する
        /// </summary>
        /// <param name="i_isPresetTemplate">インポートにより読み込んだテンプレートがプリセットテンプレートか</param>
        /// <returns>CDtConflictResultSetクラスのインスタンス</returns>
        /// <exception cref="ObjectDisposedException">既にこのインスタンスはdisposeされています</exception>
        public CDtConflictResultSet ResolveConflictPrintTemplateByImport(bool i_isPresetTemplate)
        {
            CDtConflictResultSet resultSet = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ResolveConflictPrintTemplateByImport", "Argument1 = {0}", i_isPresetTemplate);

                CheckExceptionDisposed();

                lock (ResolveConflictLockObject)
                {
                    // The worker's settings are reinitialized before the import resolution, as in
                    // every other worker call made under this lock.
                    m_conflictWorker.InitializeSettings(CancellationToken.None);
                    resultSet = m_conflictWorker.ResolveConflictPrintTemplateByImport(i_isPresetTemplate);
                    // This path sets the import flag instead of IsExecutedResolveConflict. The
                    // flag makes the next Apply or Cancel release the import-apply event rather
                    // than the optimized-completed event.
                    m_isExecutedResolveConflictPrintTemplateByImport = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ResolveConflictPrintTemplateByImport", "Return = {0}", resultSet);
            }

            return resultSet;
        }

        /// <summary>
        /// 文書モデル-Binderライブラリ間のコンフリクトを自動用紙方向補正で解消するメソッド
        /// </summary>
        /// <exception cref="ObjectDisposedException">既にこのインスタンスはdisposeされています</exception>
        public void ResolveConflictPaperOrientOptimization()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ResolveConflictPaperOrientOptimization", null);

                CheckExceptionDisposed();

                lock (ResolveConflictLockObject)
                {
                    // The worker's settings are reinitialized before the orientation step, as in
                    // the other worker calls made under this lock.
                    m_conflictWorker.InitializeSettings(CancellationToken.None);
                    m_conflictWorker.ResolveConflictPaperOrientOptimization();
                    // This synchronous path does not read or change the paper-orientation request
                    // flag. That flag gates the same worker step only in the initialization
                    // thread.
                    IsExecutedResolveConflict = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ResolveConflictPaperOrientOptimization", null);
            }
        }

        /// <summary>
        /// 文書モデルで使用出来る文書属性を取得する
        /// </summary>
        /// <returns>使用出来る状態かのDictionary</returns> 
        /// <exception cref="ObjectDisposedException">既にこのインスタンスはdisposeされています</exception>
        public IDictionary<DtAttribute, bool> GetUsableDocumentAttributes()
        {
            IDictionary<DtAttribute, bool> filter = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetUsableDocumentAttributes", null);

                CheckExceptionDisposed();

                lock (ResolveConflictLockObject)
                {
                    // The attribute queries reinitialize the worker but never change
                    // IsExecutedResolveConflict, because they resolve nothing.
                    m_conflictWorker.InitializeSettings(CancellationToken.None);
                    filter = m_conflictWorker.GetUsableDocumentAttributes();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetUsableDocumentAttributes", "Return = {0}", "Dictionary<DtAttribute, Boolean>");
            }

            return filter;
        }

        /// <summary>
        /// 文書モデルで使用出来る章属性を取得する
        /// </summary>
        /// <param name="i_chapterIndex">章インデックス</param>
        /// <returns>使用出来る状態かのDictionary</returns> 
        /// <exception cref="ObjectDisposedException">既にこのインスタンスはdisposeされています</exception>
        public IDictionary<DtAttribute, bool> GetUsableChapterAttributes(int i_chapterIndex)
        {
            IDictionary<DtAttribute, bool> filter = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetUsableChapterAttributes", "Argument1 = {0}", i_chapterIndex);

                CheckExceptionDisposed();

                lock (ResolveConflictLockObject)
                {
                    m_conflictWorker.InitializeSettings(CancellationToken.None);
                    // The chapter index is passed through unchecked, unlike
                    // ResolveConflictInChapterOnlyChangedSettings.
                    filter = m_conflictWorker.GetUsableChapterAttributes(i_chapterIndex);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetUsableChapterAttributes", "Return = {0}", "Dictionary<DtAttribute, Boolean>");
            }

            return filter;
        }

        /// <summary>
        /// 文書モデルで使用出来るページ属性を取得する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>使用出来る状態かのDictionary</returns> 
        /// <exception cref="ObjectDisposedException">既にこのインスタンスはdisposeされています</exception>
        public IDictionary<DtAttribute, bool> GetUsablePageAttributes(int i_pageIndex)
        {
            IDictionary<DtAttribute, bool> filter = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetUsablePageAttributes", "Argument1 = {0}", i_pageIndex);

                CheckExceptionDisposed();

                lock (ResolveConflictLockObject)
                {
                    m_conflictWorker.InitializeSettings(CancellationToken.None);
                    // The page index is passed through unchecked, unlike
                    // ResolveConflictInPageOnlyChangedSettings.
                    filter = m_conflictWorker.GetUsablePageAttributes(i_pageIndex);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetUsablePageAttributes", "Return = {0}", "Dictionary<DtAttribute, Boolean>");
            }

            return filter;
        }

        /// <summary>
        /// 指定された用紙サイズが長尺紙であるかどうか
        /// </summary>
        /// <param name="i_paperSize">用紙サイズ</param>
        /// <returns>trueなら長尺紙</returns> 
        public bool IsLongPaperSize(int i_paperSize)
        {
            // This initial true is seen only in the end log, when the utility call throws.
            bool ret = true;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".IsLongPaperSize", "Argument1 = {0}", i_paperSize);

                // The lookup takes no lock and does no disposal check. It reads the binder file's
                // current device directly.
                ret = CDtConflictUtility.IsLongPaperSize(m_binderFile.CurrentDevice, i_paperSize);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".IsLongPaperSize", "Return = {0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// コンフリクト解消でした印刷設定を全て中断する
        /// </summary>
        public void CancelAllPrintSettings()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CancelAllPrintSettings", null);

                CheckExceptionDisposed();

                lock (ResolveConflictLockObject)
                {
                    // The worker discards its pending changes first. The event handling below only
                    // releases threads waiting on the import.
                    m_conflictWorker.CancelAllPrintSettings();
                    if (m_isExecutedResolveConflictPrintTemplateByImport)
                    {
                        // The event is set even though the template's settings were discarded.
                        // Because a ManualResetEvent stays signaled, a waiting initialization
                        // thread is released and every later wait on it returns at once.
                        if (!m_importPrintTemplateApplyEvent.WaitOne(0))
                        {
                            m_importPrintTemplateApplyEvent.Set();
                        }
                        //コンフリクト解消で変更させられた設定を破棄するのでフラグは下げる
                        m_isExecutedResolveConflictPrintTemplateByImport = false;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CancelAllPrintSettings", null);
            }
        }

        /// <summary>
        /// コンフリクト解消結果を適用する
        /// </summary>
        /// <returns>コンフリクト解消により設定が変更された事を示すCDtChangeIwbEventArgs</returns>
        /// <exception cref="ObjectDisposedException">既にこのインスタンスはdisposeされています</exception>
        public CDtChangeIwbEventArgs ApplyConflictResolutionResult()
        {
            CDtChangeIwbEventArgs args = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ApplyConflictResolutionResult ", null);

                CheckExceptionDisposed();

                lock (ResolveConflictLockObject)
                {
                    // The worker produces the change arguments. The branch below only decides
                    // which waiting party to release.
                    args = m_conflictWorker.ApplyConflictResolutionResult();
                    // The import branch takes priority. For example, Apply after
                    // ResolveConflictPrintTemplateByImport sets only the import event and clears
                    // the flag. A second Apply then falls through to the else branch and, if
                    // IsExecutedResolveConflict is true, sets the optimized-completed event.
                    if (m_isExecutedResolveConflictPrintTemplateByImport)
                    {
                        //イベントをセットしてフラグを下げる
                        if (!m_importPrintTemplateApplyEvent.WaitOne(0))
                        {
                            m_importPrintTemplateApplyEvent.Set();
                        }
                        m_isExecutedResolveConflictPrintTemplateByImport = false;
                    }
                    else
                    {
                        // If no resolution has run, Apply commits the worker's state but leaves
                        // the optimized-completed event unsignaled.
                        if (IsExecutedResolveConflict)
                        {
                            if (!m_printSettingsOptimizedCompletedEvent.WaitOne(0))
                            {
                                m_printSettingsOptimizedCompletedEvent.Set();
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ApplyConflictResolutionResult ", "Return = {0}", args);
            }
            return args;
        }


        /// <summary>
        /// Binderライブラリに用紙情報の再読込を命令する
        /// </summary>
        /// <exception cref="ObjectDisposedException">既にこのインスタンスはdisposeされています</exception>
        public void ReflectDeviceSettings()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ReflectDeviceSettings", null);

                CheckExceptionDisposed();

                // Only the CNMDriver type triggers a reload. For any other driver this method does
                // nothing and IsExecutedResolveConflict is untouched.
                if (m_binderFile.GetDriverType() == DtDeviceDriverType.CNMDriver)
                {
                    lock (ResolveConflictLockObject)
                    {
                        m_conflictWorker.InitializeSettings(CancellationToken.None);
                        // The device reload must come before the full resolve so that resolution
                        // sees the refreshed paper information. The boolean result of the resolve
                        // is discarded.
                        m_conflictWorker.ReflectDeviceSettings();
                        m_conflictWorker.ResolveConflictAllSettings();
                        IsExecutedResolveConflict = true;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ReflectDeviceSettings", null);
            }
        }


        /// <summary>
        /// 文書モデル-Binderライブラリ間のコンフリクトを解消するメソッド(非同期版)
        /// </summary>
        /// <param name="i_conflictAsyncArgs">コンフリクト情報</param>
        /// <exception cref="ArgumentNullException">i_conflictAsyncArgsがnullです</exception>
        /// <exception cref="ObjectDisposedException">既にこのインスタンスはdisposeされています</exception>
        public void InitializeResolveConflictAsync(CDtConflictAsyncArgs i_conflictAsyncArgs)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".InitializeResolveConflictAsync", null);
                if (i_conflictAsyncArgs == null)
                {
                    throw new ArgumentNullException("i_conflictAsyncArgs");
                }

                CheckExceptionDisposed();

                // There is no busy check here, unlike the print-template request. Several
                // initialization threads can run at once and are serialized only where they take
                // the lock.
                Thread thread = new Thread(new ParameterizedThreadStart(initializeResolveConflictThread));

                // 現在のスレッドのアパートメント状態を設定する
                thread.SetApartmentState(ApartmentState.MTA);

                thread.Name = "Initialize Resolve Conflict Thread";
                // The caller learns of completion through ExitWaitHandle and of failure through
                // the Exception property on the same arguments.
                thread.Start(i_conflictAsyncArgs);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".InitializeResolveConflictAsync", null);
            }
        }

        /// <summary>
        /// 用紙方向自動補正の開始を通知する命令
        /// </summary>
        public void RequestPaperOrientOptimization()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".RequestPaperOrientOptimization", null);

                lock (ResolveConflictLockObject)
                {
                    // The flag is written under the lock because the initialization thread reads
                    // it under the lock before its orientation step.
                    m_isReceivedPaperOrientOptimization = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".RequestPaperOrientOptimization", null);
            }
        }

        /// <summary>
        /// プリントテンプレートの自動用紙方向補正の有無の設定
        /// </summary>
        /// <param name="i_isAutoPaperOrint">自動用紙方向補正の有無(nullは無し)</param>
        public void SetIsAutoPaperOrintPrintTemplateByImport(bool? i_isAutoPaperOrint)
        {
            // The value is written without a lock or disposal check. The next initialization
            // thread consumes it and resets it to null in its finally block, so it applies to one
            // run only.
            m_isAutoPaperOrientPrintTemplate = i_isAutoPaperOrint;
        }

        /// <summary>
        /// プリンタフォルダのパスを取得する
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>プリンタフォルダのパス</returns>
        public static string GetPrinterDirectoryPath(string i_printerName)
        {
            // Static pass-through to the worker; it touches no instance state.
            return CDtConflictWorker.GetPrinterDirectoryPath(i_printerName);
        }

        /// <summary>
        /// 指定のプリンタの用紙情報・霧モード情報でのコンフリクト解消キャッシュが登録されているか
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        public static bool IsLoadedDeviceCache(string i_printerName)
        {
            // Static pass-through to the worker; it touches no instance state.
            return CDtConflictWorker.IsLoadedDeviceCache(i_printerName);
        }

        /// <summary>
        /// 印刷設定コンフリクト解消コンフリクト解消結果のキャッシュファイルを読み込む
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        public bool LoadPrintSettingsConflictCache(string i_printerName)
        {
            bool isHit = false;
            // The worker call runs outside the lock. Only the update of the executed flag below is
            // locked.
            isHit = m_conflictWorker.LoadPrintSettingsConflictCache(i_printerName);
            if(isHit)
            {
                lock (ResolveConflictLockObject)
                {
                // A cache hit counts as an executed resolution. Later Apply or
                // SetPrintSettingsControlDataCreationResult calls can then signal the
                // optimized-completed event.
                IsExecutedResolveConflict = true;
                }
            }
            
            return isHit;
        }

        /// <summary>
        /// 印刷設定コンフリクトコントロールデータの生成結果を取得する処理
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        public static string GetPrintSettingsControlDataCreationResult(string i_printerName)
        {
            // The method name is built once and reused for the start and end log entries.
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("GetPrintSettingsControlDataCreationResult");
            string retResult = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0}", i_printerName);

                retResult = CDtConflictWorker.GetPrintSettingsControlDataCreationResult(i_printerName);
            }
            finally
            {
                // The actual string is logged as information because the end entry records only
                // the type name.
                CDtDefines.LOGGER.LogInformation(methodName + " : Return = {0}", retResult);
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", "String");
            }
            return retResult;
        }

        /// <summary>
        /// 印刷設定コンフリクトコントロールデータの生成結果を設定する処理
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <param name="i_printSettingsControlDataCreationResult">印刷設定コンフリクトコントロールデータの生成結果</param>
        public void SetPrintSettingsControlDataCreationResult(string i_printerName, string i_printSettingsControlDataCreationResult)
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("SetPrintSettingsControlDataCreationResult");
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1}", i_printerName, i_printSettingsControlDataCreationResult);

                // The result is stored through the worker's static method first. The event is
                // signaled afterwards, and only if a resolution has already run.
                CDtConflictWorker.SetPrintSettingsControlDataCreationResult(i_printerName, i_printSettingsControlDataCreationResult);

                lock(ResolveConflictLockObject)
                {
                    if(IsExecutedResolveConflict)
                    {
                        if(!m_printSettingsOptimizedCompletedEvent.WaitOne(0))
                        {
                            m_printSettingsOptimizedCompletedEvent.Set();
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, null);
            }
        }

        /// <summary>
        /// コンフリクト解消結果を印刷設定ハンドラーに設定する
        /// </summary>
        public void SetPrintSettingsConflictResult()
        {
            // The handler's current document print settings are recorded against the device name.
            // Nothing is recorded when there are no settings, no current device, or a device with
            // an empty name.
            CDtPrintSettings printSettings = m_printSettingsHandler.GetDocumentPrintSettings();
            if (printSettings != null && m_binderFile.CurrentDevice != null && !string.IsNullOrEmpty(m_binderFile.CurrentDevice.Name))
            {
                CDtResolveConflictAccessor.SetPrintSettingsConflictResult(m_binderFile.CurrentDevice.Name, printSettings);
            }
        }
        /// <summary>
        /// この型のインスタンスを表す文字列を返します。
        /// </summary>
        /// <returns>この型のインスタンスを表す文字列。</returns>
        public override string ToString()
        {
            // The output is only the base type's string with a prefix. No conflict state is
            // included.
            return string.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                "Base: {0}",
                base.ToString());
        }
        /// <summary>
        /// リソースをすべて解放する
        /// </summary>
        public void Dispose()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPrintSettingsHandler.Dispose ", null);

                // All cleanup happens in the virtual overload with disposing set to true.
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPrintSettingsHandler.Dispose ", null);
            }
        }

        /// <summary>
        /// アプリケーション終了時処理
        /// </summary>
        internal static void PrepareTerminate()
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("PrepareTerminate");
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, null);
                // Static and instance-free, so it can be called without any handler instance.
                CDtResolveConflictAccessor.PrepareTerminate();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, null);
            }
        }


        /// <summary>
        /// リソースをすべて解放する
        /// </summary>
        /// <param name="i_disposing">Disposeメソッド呼び出し状態を表すフラグ</param>
        protected virtual void Dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtPrintSettingsHandler.Dispose ", "Argument1 = {0}", i_disposing);

                // A second Dispose does nothing because m_disposed is already true.
                if (!m_disposed)
                {
                    if (i_disposing)
                    {
                        // Disposing under the lock waits for any synchronous call or
                        // initialization step that currently holds it. Afterwards the worker is
                        // null, so later code that reaches it must check for null.
                        lock (m_lockObjectExecutingResolveConflict)
                        {
                            if (m_conflictWorker != null)
                            {
                                m_conflictWorker.Dispose();
                                m_conflictWorker = null;
                            }
                        }
                        if (m_resolveConflictPrintTemplateExitEvent != null)
                        {
                            // This waits without a timeout for a running print-template thread.
                            // The thread sets this event before the field becomes null here, so
                            // its null check in finally still finds the event.
                            m_resolveConflictPrintTemplateExitEvent.WaitOne(); // 非同期処理が終了するのを待つ。

                            m_resolveConflictPrintTemplateExitEvent.Dispose();
                            m_resolveConflictPrintTemplateExitEvent = null;
                        }
                        if (m_printSettingsOptimizedCompletedEvent != null)
                        {
                            m_printSettingsOptimizedCompletedEvent.Close();
                            m_printSettingsOptimizedCompletedEvent = null;
                        }
                        if (m_importPrintTemplateApplyEvent != null)
                        {
                            m_importPrintTemplateApplyEvent.Close();
                            m_importPrintTemplateApplyEvent = null;
                        }
                    }
                    // The flag is set even when disposing is false, so CheckExceptionDisposed
                    // rejects further calls either way.
                    m_disposed = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPrintSettingsHandler.Dispose ", null);
            }
        }

        /// <summary>
        /// 既にオブジェクトがdisposeされていないか
        /// </summary>
        /// <exception cref="ObjectDisposedException">既にこのインスタンスがdisposeされている場合</exception>
        protected void CheckExceptionDisposed()
        {
            // Every public method that touches the worker calls this first, so use after Dispose
            // fails with ObjectDisposedException.
            if (m_disposed)
            {
                throw new ObjectDisposedException("CDtConflictHandler.CheckExceptionDisposed");
            }
        }

        /// <summary>
        /// 文書モデル-Bunderライブラリ間のコンフリクトを解消するスレッドメソッド(非同期版)
        /// </summary>
        /// <param name="i_conflictAsyncArgs">スレッド起動時のパラメータ</param>
        private void initializeResolveConflictThread(object i_conflictAsyncArgs)
        {
            // The cast yields null if the argument is of another type. The later steps use
            // asyncArgs without checking for that.
            CDtConflictAsyncArgs asyncArgs = i_conflictAsyncArgs as CDtConflictAsyncArgs;

            try
            {
                // First phase, only when the arguments ask to wait for added import pages: block
                // until an imported template is applied or cancelled, then decide whether the
                // orientation step will run.
                CDtDefines.LOGGER.LogPerformanceStart("CDtPrintSettingsHandler.initializeResolveConflictThread");

                //
                //非同期解消でしかやらないことを行う
                //
                if (asyncArgs.IsWaitAddedImportPage)
                {
                    //追加のインポートが来た場合は既存テンプレートの適用を待つ
                    while (!m_importPrintTemplateApplyEvent.WaitOne(10))
                    {
                        // The loop polls the import-apply event in 10 ms waits. A cancellation
                        // request throws CDtCancelConflictException, which the first catch below
                        // turns into a worker cancel.
                        if (asyncArgs.CancelToken.IsCancellationRequested)
                        {
                            throw new CDtCancelConflictException("コンフリクト解消処理のキャンセルが呼び出されました");
                        }
                        // The caller can clear IsWaitAddedImportPage while the loop runs, which
                        // ends the wait without the template having been applied.
                        if (!asyncArgs.IsWaitAddedImportPage)
                        {
                            //イベントが下がらないままコンフリクトをキャンセル
                            break;
                        }
                        // Each pass also waits up to 10 ms on ImportFirstPageAddEvent, so an idle
                        // pass takes about 20 ms. Once that event is set, the loop stops waiting
                        // for the template.
                        if (asyncArgs.ImportFirstPageAddEvent.WaitOne(10))
                        {
                            //追加のページが無い状況になった場合
                            break;
                        }
                    }

                    // This decides whether the orientation step at the end of this thread runs. An
                    // explicit false from the template allows it only while the document's paper orientation is None, while
                    // true or no value always allows it.
                    if (m_isAutoPaperOrientPrintTemplate.HasValue && m_isAutoPaperOrientPrintTemplate == false)
                    {
                        // 自動用紙方向補正なしの場合は「原稿タイプ=テキスト」のときだけ通知を受け付ける
                        if ((int)m_printSettingsHandler.GetDocumentValue(DtAttribute.PaperOrient) == (int)DtPaperOrient.None)
                        {
                            // With the flag false and PaperOrient None, the request is enabled.
                            // With any other orientation the flag is left as it was, which may
                            // already be true from RequestPaperOrientOptimization. Nothing in this
                            // class sets it back to false.
                            m_isReceivedPaperOrientOptimization = true;
                        }
                    }
                    else
                    {
                        //指定された場合、または指定が無い場合は通知を受け付ける
                        m_isReceivedPaperOrientOptimization = true;
                    }
                }

                // The full reload and resolve depends only on whether a template preference was
                // recorded, not on the wait above. For example, after
                // SetIsAutoPaperOrintPrintTemplateByImport(true) this block is skipped, but the
                // orientation step is still enabled.
                if (!m_isAutoPaperOrientPrintTemplate.HasValue)
                {
                    // The lock is taken through the property. If the instance has been disposed
                    // meanwhile, that throws ObjectDisposedException, which the general catch
                    // below records in the arguments.
                    lock (ResolveConflictLockObject)
                    {
                        // The caller's token is passed here so the worker can observe a
                        // cancellation during initialization.
                        m_conflictWorker.InitializeSettings(asyncArgs.CancelToken);
                        //用紙情報の再読込
                        m_conflictWorker.ReflectDeviceSettings();
                        // The device reload comes before the full resolve so resolution uses the
                        // refreshed paper information.
                        m_conflictWorker.ResolveConflictAllSettings();
                    }
                }

                // Second wait: it ends only when the first imported page has been added, waiting
                // is turned off, or cancellation is requested.
                if (asyncArgs.IsWaitAddedImportPage)
                {
                    //インポート通知が終わるのを待つ(ページ追加後も置く)
                    while (!asyncArgs.ImportFirstPageAddEvent.WaitOne(10))
                    {
                        if (!asyncArgs.IsWaitAddedImportPage)
                        {
                            //イベントが下がらないままコンフリクトをキャンセル
                            break;
                        }
                        // Cancellation is checked after the waiting flag, so clearing
                        // IsWaitAddedImportPage ends the loop normally even if a cancellation is
                        // also pending.
                        if (asyncArgs.CancelToken.IsCancellationRequested)
                        {
                            throw new CDtCancelConflictException("コンフリクト解消処理のキャンセルが呼び出されました");
                        }
                    }
                }

                lock (ResolveConflictLockObject)
                {
                    // The orientation step runs only if the request flag was set, either by
                    // RequestPaperOrientOptimization or by the decision in the first phase.
                    if (m_isReceivedPaperOrientOptimization)
                    {
                        m_conflictWorker.ResolveConflictPaperOrientOptimization();
                    }
                    // The flag is marked as executed even when the orientation step was skipped.
                    IsExecutedResolveConflict = true;
                }

            }
            catch (CDtCancelConflictException)
            {
                // On cancellation, the worker's pending settings are discarded. The lock is taken
                // through the field, not the property, so this still works after disposal; the
                // null check covers a worker that Dispose already released.
                lock (m_lockObjectExecutingResolveConflict)
                {
                    if (m_conflictWorker != null)
                    {
                        // IsExecutedResolveConflict and the arguments' Exception are left
                        // unchanged on cancellation.
                        m_conflictWorker.CancelAllPrintSettings();
                    }
                }
            }
            catch (Exception e)
            {
                // For any other failure the pending settings are discarded the same way before the
                // error is reported.
                lock (m_lockObjectExecutingResolveConflict)
                {
                    if (m_conflictWorker != null)
                    {
                        m_conflictWorker.CancelAllPrintSettings();
                    }
                }

                // The exception is logged and handed to the caller through the arguments, not
                // rethrown, because nothing above this thread method could catch it.
                if (asyncArgs != null)
                {
                    CDtDefines.LOGGER.LogErrorException(e);
                    asyncArgs.Exception = e;
                }
                // The flag is cleared so a later Apply or
                // SetPrintSettingsControlDataCreationResult does not signal the
                // optimized-completed event.
                IsExecutedResolveConflict = false;
            }
            finally
            {
                // The template preference is one-shot: it is reset to null on every exit path,
                // success or failure.
                m_isAutoPaperOrientPrintTemplate = null;
                // The caller's wait handle is always signaled, whether the thread succeeded, was
                // cancelled or failed.
                asyncArgs.ExitWaitHandle.Set();
                CDtDefines.LOGGER.LogPerformanceEnd("CDtPrintSettingsHandler.initializeResolveConflictThread");
            }
        }

        /// <summary>
        /// プリントテンプレートを文書モデル-Bunderライブラリ間のコンフリクトを解消するスレッド用メソッド
        /// </summary>
        /// <param name="i_conflictAsyncArgs">プリントテンプレート出力コマンド実行を行う為の情報</param>
        private void resolveConflictPrintTemplateThread(object i_conflictAsyncArgs)
        {
            CDtConflictAsyncPrintTemplateArgs args = null;
            try
            {
                // If the argument is not CDtConflictAsyncPrintTemplateArgs, nothing is resolved,
                // but the exit event is still set in finally.
                args = i_conflictAsyncArgs as CDtConflictAsyncPrintTemplateArgs;
                if (args != null)
                {
                    // The main lock is held even though a separate worker is used, so template
                    // resolution never overlaps the synchronous calls or the initialization
                    // thread.
                    lock (ResolveConflictLockObject)
                    {
                        // A fresh worker keeps the main worker's pending changes untouched. The
                        // using block disposes it when the resolution is finished.
                        using (CDtConflictWorker worker = new CDtConflictWorker(m_binderFile, m_binderLibrarySettings, m_defaultPrintSettings, m_defaultSettings, m_printSettingsHandler, m_alternativeHandler, m_unmaskAttributes))
                        {
                            worker.InitializeSettings(args.CancelToken);
                            CDtConflictResultSet.CDtPrintSettingsConflictResult result = null;
                            if (m_binderFile.CurrentDevice != null && !string.IsNullOrEmpty(m_binderFile.CurrentDevice.Name))
                            {
                                // The cache is keyed by device name and template name. Without a
                                // named current device there is no lookup, and the template is
                                // always resolved.
                                result = CDtConflictWorker.GetPrintTemplateCache(m_binderFile.CurrentDevice.Name, args.Name);
                            }
                            if (result != null)
                            {
                                // On a cache hit the worker is initialized but does no resolution.
                                args.ConflictResult = result;

                            }
                            else
                            {
                                // On a miss the template is resolved, and the result is cached for
                                // this device and template when the device has a name.
                                args.ConflictResult = worker.ResolveConflictPrintTemplate(args.PrintSettings, args.IsPresetTemplate);

                                if (m_binderFile.CurrentDevice != null && !string.IsNullOrEmpty(m_binderFile.CurrentDevice.Name))
                                {
                                    CDtConflictWorker.SetPrintTemplateCache(m_binderFile.CurrentDevice.Name, args.Name, args.ConflictResult);
                                }
                            }
                        }
                    }
                }
            }
            catch (CDtCancelConflictException)
            {
            }
            catch (Exception e)
            {
                // On cancellation neither ConflictResult nor Exception is set. On failure the
                // exception is logged and stored for the caller.
                if (args != null)
                {
                    CDtDefines.LOGGER.LogErrorException(e);
                    args.Exception = e;
                }
            }
            finally
            {
                //待っているイベントを上げる
                if (m_resolveConflictPrintTemplateExitEvent != null)
                {
                    // Setting the exit event lets the next ResolveConflictPrintTemplateAsync call
                    // proceed and unblocks a waiting Dispose.
                    m_resolveConflictPrintTemplateExitEvent.Set();
                }
                if (args != null && args.ExitWaitHandle != null)
                {
                    // The caller's handle is signaled last, after the exit event, so a caller
                    // woken here can start another template request straight away.
                    args.ExitWaitHandle.Set();
                }
            }
        }
    }
}
