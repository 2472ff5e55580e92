/*
 * Queues import files and processes them one at a time on a dedicated worker thread. Each file is
 * first converted to PDF synchronously; reading its page sizes and copying its original file then
 * run as asynchronous delegate calls, and any pages found are passed to a
 * CDtBackgroundPageInserter. Every queued job carries a flag mask of outstanding stages, and each
 * stage clears its bit either by recording a result or by being skipped; a job whose mask reaches
 * None is reported and deleted. The job manager and the events are shared by the caller, the
 * worker, the asynchronous stages and the inserter callback, and every change to the manager apart
 * from the reset in Initialize happens under a lock on m_syncEvents. Callers construct the
 * importer, call Initialize, add files with AddImportData, may stop with CancelProcess, and finish
 * with Dispose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Threading;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.DocumentImport;
using System.Threading.Tasks;

namespace Selnevel.elroVo.Editor.Binder.Editor.Processor.Import
{
    /// <summary>
    /// Owns the worker thread, the cancellation source and the page inserter. The thread is created
    /// once by Initialize and is asked to end by Dispose, while CancelProcess stops the current
    /// work but leaves the thread waiting for more.
    /// </summary>
    public class CDtBackgroundImporter : IDisposable
    {
        #region 定数
        /// <summary>
        /// ログ出力用クラス名
        /// </summary>
        private const String LOG_CLASS_NAME = "CDtBackgroundImporter";
        #endregion
        #region メンバー変数
        /// <summary>
        /// インポート対象のドキュメントモデル
        /// </summary>
        private CDtDesktopDocumentModel m_documentModel;

        /// <summary>
        /// 同期用のイベント格納クラス
        /// </summary>
        private CDtImportThreadEvents m_syncEvents;

        /// <summary>
        /// バックグラウンドインポートスレッド
        /// </summary>
        private Thread m_importThread;

        /// <summary>
        /// インポートジョブ管理クラス
        /// </summary>
        private CDtImportJobManager m_importJobManger;

        /// <summary>
        /// ページ挿入スレッド管理クラス
        /// </summary>
        private CDtBackgroundPageInserter m_backgroundPageInserter;

        /// <summary>
        /// キャンセル通知用クラス
        /// </summary>
        private CancellationTokenSource m_cancellationTokenSource;

        /// <summary>
        /// 例外が発生したか表すフラグ
        /// </summary>
        private Boolean m_isOccurredException;

        /// <summary>
        /// 破棄済みであるかを表すフラグ
        /// </summary>
        private Boolean m_isDisposed;

        /// <summary>
        /// チャプターが作成済みであるかを表すフラグ
        /// </summary>
        private Boolean m_isChapterCreated;

        /// <summary>
        /// 作成アプリケーション名
        /// </summary>
        private String m_authorName;

        /// <summary>
        /// Base folder passed to CDtBaseImportProcessor.CreateFileTemporaryFolder, which the worker
        /// calls once per dequeued file to get that file's own temporary folder.
        /// </summary>
        private String m_temporaryFolder = String.Empty;

        #endregion

        #region デリゲート
        /// <summary>
        /// 原本コピーコールバックメソッドデリゲート
        /// </summary>
        /// <param name="i_importProcessFile"></param>
        /// <param name="i_fileTemporaryFolder"></param>
        private delegate void copyOriginalFileCallback(CDtImportProcessFile i_importProcessFile, String i_fileTemporaryFolder);

        /// <summary>
        /// ページサイズ取得コールバックメソッドデリゲート
        /// </summary>
        /// <param name="i_importProcessFile"></param>
        /// <param name="i_pdfFile"></param>
        /// <param name="i_documentTemporaryFolder"></param>
        private delegate void getPageSizeCallback(CDtImportProcessFile i_importProcessFile, String i_pdfFile, String i_documentTemporaryFolder);
        #endregion

        #region 列挙型
        /// <summary>
        /// ジョブの処理種別
        /// </summary>
        [Flags]
        private enum DtImportJobKind : int
        {
            /// <summary>
            /// None means no stage is left; GetCompletedJobList treats a job whose mask equals None
            /// as finished.
            /// </summary>
            None = 0,
            ConvertPdf = 1,
            GetPageSize = 2,
            InsertPages = 4,
            CopyOriginalFiles = 8,
            /// <summary>
            /// 15 is 1|2|4|8, every stage at once. AddImportFile gives each new job this mask, and
            /// the worker cancels with it to skip all remaining stages of a failed conversion.
            /// </summary>
            AllJob = 15,
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// PDF化での最大画像サイズ
        /// </summary>
        public Nullable<Size> MaxImageSize { get; set; }
        #endregion

        #region イベント
        /// <summary>
        /// 例外発生を通知するイベント
        /// </summary>
        public event EventHandler<CDtImportOccurredExceptionEventArgs> OccurredException;

        /// <summary>
        /// タイムアウト発生を通知するイベント
        /// </summary>
        public event EventHandler<CDtTimeoutEventArgs> TimeoutEventHandler;

        /// <summary>
        /// パスワードを要求するイベント
        /// </summary>
        public event EventHandler<CDtNeedPasswordEventArgs> NeedPasswordEventHandler;

        /// <summary>
        /// バックグラウンドインポーターの処理内容を通知するイベント
        /// </summary>
        public event EventHandler<CDtImporterProcessNotifyEventArgs> ImporterProcessNotifyHandler;
        #endregion

        #region コンストラクタ

        /// <summary>
        /// デフォルトコンストラクタ<br/>
        /// 隠蔽のためprivate宣言
        /// </summary>
        private CDtBackgroundImporter()
        { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_documentModel">取り込み先のドキュメントモデル</param>
        /// <param name="i_temporaryFolder">一時フォルダ</param>
        /// <param name="i_authorName">作成アプリケーション名</param>
        public CDtBackgroundImporter(CDtDesktopDocumentModel i_documentModel,String i_temporaryFolder, String i_authorName)
        {
            // The page inserter is built and subscribed here rather than in Initialize, so
            // repeated Initialize calls re-initialize it without attaching the two handlers again.
            // Its exceptions feed the once-only exception event, and its completion clears the
            // InsertPages bit of the finished job.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_documentModel, i_temporaryFolder, i_authorName);

                m_documentModel = i_documentModel;
                m_temporaryFolder = i_temporaryFolder;
                m_authorName = i_authorName;
                //ページ挿入クラスをここで生成しておく
                m_backgroundPageInserter = new CDtBackgroundPageInserter(m_documentModel);
                m_backgroundPageInserter.OccurredException += occurredExceptionCallbackFromPageInserter;
                m_backgroundPageInserter.InsertpagesCompletedHandler += insertPagesCompletedCallback;

            }
            catch (Exception ex)
            {
                // Construction errors are logged and rethrown unchanged, so no partly built
                // importer reaches the caller.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region メソッド

        /// <summary>
        /// 初期化処理
        /// </summary>
        public void Initialize()
        {
            // Initialize may be called again after a cancel. Existing events are reset and the
            // existing job manager is emptied rather than replaced, so the worker thread started
            // by the first call keeps using the same objects.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBackgroundImporter.Initialize");

                //メンバー変数の初期化
                if (m_syncEvents == null)
                {
                    m_syncEvents = new CDtImportThreadEvents();
                }
                else
                {
                    m_syncEvents.Reset();
                }

                if (m_importJobManger == null)
                {
                    m_importJobManger = new CDtImportJobManager();
                }
                else
                {
                    m_importJobManger.ClearJob();
                }

                // A cancelled CancellationTokenSource cannot be reset, so it is disposed and
                // replaced here. Otherwise every job added after CancelProcess would see
                // cancellation at once and be skipped. A source that is not cancelled is kept as
                // it is.
                if (m_cancellationTokenSource != null && m_cancellationTokenSource.IsCancellationRequested)
                {
                    m_cancellationTokenSource.Dispose();
                    m_cancellationTokenSource = null;
                }

                if (m_cancellationTokenSource == null)
                {
                    m_cancellationTokenSource = new CancellationTokenSource();
                }

                // Re-arms notifyOccurredException so that the first error of the new session is
                // reported even if an error was reported before.
                m_isOccurredException = false;

                //バックグラウンドインポートスレッドの生成
                if (m_importThread == null)
                {
                    // The worker is created and started only on the first call. It is a foreground
                    // thread by default, so it keeps running until Dispose sets the exit event and
                    // it leaves its loops.
                    m_importThread = new Thread(threadProcedure);
                    m_importThread.Name = "Import Main Worker Thread";
                    m_importThread.Start();
                }

                //ページ挿入クラスの初期化
                m_backgroundPageInserter.Initialize();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBackgroundImporter.Initialize");
            }
        }

        /// <summary>
        /// 外部から取り込みデータを一括追加するメソッド
        /// </summary>
        /// <param name="i_importFile">取り込みファイル情報</param>
        public void AddImportData(CDtImportFile i_importFile)
        {

            // Requires Initialize first; without the events or the manager it throws
            // InvalidOperationException. The job is added and RunEvent set under the same lock the
            // worker holds when it dequeues and when it resets RunEvent on an empty queue. A file
            // added while the worker is finishing a pass therefore cannot be left queued with
            // RunEvent cleared by the worker.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_importFile);

                //ジョブ追加の前に排他をとるべきでここで制御
                if (m_syncEvents != null && m_importJobManger != null)
                {
                    lock (m_syncEvents)
                    {
                        //取り込みデータの追加
                        m_importJobManger.AddImportFile(i_importFile);

                        //スレッドの処理開始通知を行う(Setはとりこぼしがない)
                        if (!m_syncEvents.RunEvent.WaitOne(0))
                        {
                            m_syncEvents.RunEvent.Set();
                        }
                    }
                }
                else
                {
                    InvalidOperationException exp = new InvalidOperationException();
                    CDtDefines.Logger.LogError("{0}", exp.Message);
                    throw exp;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 取り込み処理の中止
        /// (バックグラウンドスレッドは破棄しない)
        /// </summary>
        public void CancelProcess()
        {
            // Under the lock it cancels the inserter and the shared token, which the worker,
            // convertImportFile and the asynchronous stages poll. It also clears RunEvent so no
            // further pickups are requested, and sets CheckEvent. The next checkImportJobState run
            // then clears every job, queued ones included, and sends CanceledImportProcess. The
            // thread is kept, and a fresh token source comes only from the next Initialize call.
            // Before Initialize nothing happens, because m_syncEvents is still null.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                if (m_syncEvents != null)
                {
                    lock (m_syncEvents)
                    {
                        //ページ挿入処理のキャンセル通知
                        m_backgroundPageInserter.CancelProcess();
                        //バックグラウンドスレッドにキャンセルを通知
                        m_cancellationTokenSource.Cancel();
                        //バックグラウンドスレッドの待ちを解除する
                        m_syncEvents.RunEvent.Reset();
                        m_syncEvents.CheckEvent.Set();
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #region dispose

        /// <summary>
        /// スレッド破棄処理
        /// </summary>
        public void Dispose()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // リソースの破棄処理を実行
                Dispose(true);
                // ファイナライザの呼び出しを抑止
                GC.SuppressFinalize(this);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// スレッド破棄処理の本体
        /// </summary>
        /// <param name="i_disposing">マネージドオブジェクトの破棄指示</param>
        protected virtual void Dispose(bool i_disposing)
        {
            // Guarded by m_isDisposed, so repeated calls do nothing. Setting ExitThreadEvent and
            // joining blocks the caller until the worker leaves its loops. The worker checks for
            // the event only between files, so Join can wait for a running conversion to end. The
            // join comes before the events are disposed, so the worker has finished with them
            // first.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_disposing);

                if (!m_isDisposed)
                {
                    if (i_disposing)
                    {
                        // マネージド リソースを破棄
                        if (m_syncEvents != null)
                        {
                            if (m_importThread != null)
                            {
                                m_syncEvents.ExitThreadEvent.Set();
                                m_importThread.Join();
                            }

                            // リソースを破棄
                            m_syncEvents.Dispose();
                        }

                        if (m_backgroundPageInserter != null)
                        {
                            // リソースを破棄
                            m_backgroundPageInserter.Dispose();
                            m_syncEvents = null;
                        }

                        if (m_syncEvents != null)
                        {
                            // リソースを破棄
                            m_syncEvents.Dispose();
                            m_syncEvents = null;
                        }

                        if (m_cancellationTokenSource != null)
                        {
                            // リソースを破棄
                            m_cancellationTokenSource.Dispose();
                            m_cancellationTokenSource = null;
                        }
                    }

                    // アンマネージド リソースを破棄
                    // なし
                    m_isDisposed = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region スレッド
        /// <summary>
        /// バックグラウンドインポート用スレッドの処理
        /// </summary>
        /// <remarks>
        /// ジョブを1件ずつPDF化し、ページサイズ取得と原本ファイルコピーを非同期で実行する<br/>
        /// </remarks>
        private void threadProcedure()
        {
            // Worker body. The outer loop lasts until ExitThreadEvent is signalled. The inner loop
            // handles one queued file each time WaitAny returns and leaves when WaitAny returns
            // ExitThreadEventIndex. An exception inside a pass is logged and reported once through
            // OccurredException, and the outer loop then waits again, so one bad file does not
            // stop the thread.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // These async results persist across inner-loop passes. Each new page-size or copy
                // call first waits for the one started for the previous file.
                IAsyncResult ar_getPageSize = null;
                getPageSizeCallback getpagesizeDelegate = null;

                IAsyncResult ar_copyOriginalFile = null;
                copyOriginalFileCallback copyoriginalfileDelegate = null;

                // Pass counter of the outer loop. The check and delegate setup below run only when
                // it is zero, that is on the first pass.
                int i = 0;
                while (!m_syncEvents.ExitThreadEvent.WaitOne(0))
                {
                    try
                    {
                        ar_getPageSize = null;
                        ar_copyOriginalFile = null;

                        // 初回のみ初期化処理を行う
                        if (i == 0)
                        {
                            if (m_importJobManger == null || m_syncEvents == null)
                            {
                                InvalidOperationException exp = new InvalidOperationException();
                                CDtDefines.Logger.LogError("{0}", exp.Message);
                                throw exp;
                            }

                            // initialize delegate
                            if (getpagesizeDelegate == null)
                            {
                                getpagesizeDelegate = new getPageSizeCallback(getPageSizeProcedure);
                            }
                            if (copyoriginalfileDelegate == null)
                            {
                                copyoriginalfileDelegate = new copyOriginalFileCallback(copyOriginalFileCopyProcedure);
                            }
                        }

                        // 終了イベント以外が通知されている間、取り込み処理を行う
                        while (WaitHandle.WaitAny(m_syncEvents.EventArray) != m_syncEvents.ExitThreadEventIndex)
                        {
                            // 取り込むファイルを1つ取り出す
                            String filename = null;
                            Boolean isMore = false;
                            // Placeholder that is replaced by the dequeued job; it is used only
                            // when isMore is true.
                            CDtImportProcessFile importProcessFile = new CDtImportProcessFile();
                            lock (m_syncEvents)
                            {
                                // The check and GetNextJob run under one lock, so no other thread
                                // can change the queue between them.
                                if (m_importJobManger.HasNextImportJobFile)
                                {
                                    importProcessFile = m_importJobManger.GetNextJob();
                                    isMore = true;
                                }
                            }

                            if (isMore)
                            {
                                Boolean nextProc = true;

                                Boolean nextOriginalFile = true;
                                // 取り込みファイルの処理 ここから

                                // 取り込みで使用する一時フォルダ
                                filename = CDtBaseImportProcessor.CreateFileTemporaryFolder(m_temporaryFolder);

                                //PDF化
                                CDtImportProcessFile convertFileResult = convertImportFile(importProcessFile, filename);

                                // キャンセルがかかっていないならば、 PDF化完了報告＋再取得
                                if (!m_cancellationTokenSource.IsCancellationRequested)
                                {
                                    updateImportJob(convertFileResult, DtImportJobKind.ConvertPdf);

                                    DtImportResult convertFileStatus = convertFileResult.ImportFile.Result;

                                    // These five results count as usable, and the converted data
                                    // is kept for the later stages. Any other result has just been
                                    // recorded as a ConvertPdf failure by updateImportJob, so the
                                    // remaining bits are cleared without results. Example:
                                    // WrongPassword clears bit 1 in UpdateJob and bits 2, 4 and 8
                                    // here, leaving None, so the job is reported on the next
                                    // checkImportJobState.
                                    switch (convertFileStatus)
                                    {
                                        case DtImportResult.Success:
                                        case DtImportResult.TimeoutAllow:
                                        case DtImportResult.CannotUseBlockNoTag:
                                        case DtImportResult.UnsupportedVersionIwdFile:
                                        case DtImportResult.WordCommentIsRounded:
                                            // 成功である場合は変換結果を取り込み、PDF化完了を通知する
                                            importProcessFile.ImportFile = convertFileResult.ImportFile.DeepClone();
                                            notifyImporterProcess(DtImporterProcessNotify.EndConvertPdfFile, null);
                                            break;
                                        default:
                                            // 成功でない場合は、ページサイズ取得、PDF挿入は不要なのでスキップ処理を入れる
                                            cancelImportJob(importProcessFile.JobID, DtImportJobKind.AllJob);

                                            nextProc = false;
                                            nextOriginalFile = false;
                                            break;
                                    }
                                }

                                // PDFが作成されていない場合
                                if (nextProc && convertFileResult.ConvertedPdfPath.Length == 0)
                                {
                                    // PDF作成に失敗しているので、ページ挿入は不要なのでスキップ処理を入れる
                                    cancelImportJob(importProcessFile.JobID, DtImportJobKind.GetPageSize | DtImportJobKind.InsertPages);
                                    nextProc = false;
                                }


                                //メモリリーク等を回避するたべ、ここで非同期呼出し確認処理を追加
                                if (ar_getPageSize != null)
                                {
                                    ar_getPageSize.AsyncWaitHandle.WaitOne();
                                    ar_getPageSize = null;
                                }

                                //第1回以降の添付ファイルは、添付ファイルのみを取り込むように処理を調整する
                                if (!importProcessFile.ImportFile.IsAttachedFile)
                                {
                                    this.m_isChapterCreated = false;
                                }

                                // 添付ファイルの場合、前回のチャプター作成ができていないならば IsAttachedFile を false に
                                if (nextProc && !m_cancellationTokenSource.IsCancellationRequested)
                                {
                                    // An attached file whose parent produced no chapter is
                                    // imported as an ordinary file instead. Example: a parent
                                    // whose PDF yielded zero importable pages leaves
                                    // m_isChapterCreated false, so the next attached file gets
                                    // IsAttachedFile false and its page-size stage opens a chapter
                                    // under its own name. The value is read, changed and stored
                                    // back through the ImportFile property.
                                    if (importProcessFile.ImportFile.IsAttachedFile && !m_isChapterCreated)
                                    {
                                        CDtImportFile iportFile = importProcessFile.ImportFile;
                                        iportFile.IsAttachedFile = false;
                                        importProcessFile.ImportFile = iportFile;
                                    }

                                    // ページサイズ取得、非同期でインポートスレッドを起動
                                    ar_getPageSize = getpagesizeDelegate.BeginInvoke(importProcessFile.DeepClone(), convertFileResult.ConvertedPdfPath, filename, null, null);
                                }

                                // 原本ファイル追加しない場合
                                if (nextOriginalFile && !CDtImportFileConverter.IsNecessaryToImportOriginalFile(importProcessFile.ImportFile))
                                {
                                    cancelImportJob(importProcessFile.JobID, DtImportJobKind.CopyOriginalFiles);
                                    nextOriginalFile = false;
                                }

                                //メモリリーク等を回避するため、ここで非同期呼出し確認処理を追加
                                if (ar_copyOriginalFile != null)
                                {
                                    ar_copyOriginalFile.AsyncWaitHandle.WaitOne();
                                    ar_copyOriginalFile = null;
                                }

                                // 原本ファイル追加ジョブがある場合、かつ、キャンセルがかかっていないならば
                                if (nextOriginalFile && !m_cancellationTokenSource.IsCancellationRequested)
                                {
                                    // 原本ファイル取り込み、非同期でインポートスレッドを起動
                                    ar_copyOriginalFile = copyoriginalfileDelegate.BeginInvoke(importProcessFile.DeepClone(), filename, null, null);
                                }
                            }

                            //処理中に取り込みジョブが追加された場合は、ここで終了処理しない
                            lock (m_syncEvents)
                            {
                                if (!m_importJobManger.HasNextImportJobFile)
                                {
                                    // すべてのジョブがない場合は終了処理
                                    m_syncEvents.RunEvent.Reset();
                                }
                            }

                            // On cancel, both in-flight stages are waited for before
                            // checkImportJobState clears the jobs. UpdateJob throws
                            // ArgumentException for an unknown job, so a page-size stage finishing
                            // after the clear would fail its update.
                            if (m_cancellationTokenSource.IsCancellationRequested)
                            {
                                // キャンセルがかかっているならばスレッド完了を待つ
                                if (ar_getPageSize != null)
                                {
                                    ar_getPageSize.AsyncWaitHandle.WaitOne();
                                    ar_getPageSize = null;
                                }
                                if (ar_copyOriginalFile != null)
                                {
                                    ar_copyOriginalFile.AsyncWaitHandle.WaitOne();
                                    ar_copyOriginalFile = null;
                                }
                            }

                            // 完了したジョブがあれば通知を行う
                            checkImportJobState();
                        }
                    }
                    catch (Exception ex)
                    {
                        CDtDefines.Logger.LogErrorException(ex);
                        notifyOccurredException(ex);
                    }
                    finally
                    {
                        // loop counter
                        i++;
                    }
                }

            }
            catch (Exception ex)
            {
                // Reached only when something outside the per-pass try fails, such as a wait on
                // the events; the thread then ends.
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                // If a WPF Dispatcher was created for this thread during the import, its shutdown
                // is queued, and Dispatcher.Run processes the queue up to that shutdown so the
                // dispatcher is released before the thread ends. FromThread returns null when no
                // dispatcher exists, and then nothing is done.
                Dispatcher disp = Dispatcher.FromThread(System.Threading.Thread.CurrentThread);
                if (disp != null)
                {
                    // 該当スレッドのdispatcherをリリース!!
                    disp.BeginInvokeShutdown(DispatcherPriority.Normal);
                    System.Windows.Threading.Dispatcher.Run();
                }

                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region 内部メソッド

        /// <summary>
        /// 取り込み元ファイルに原本ファイルを含める必要があるかを判定する
        /// </summary>
        /// <param name="i_importFile">取り込みファイル情報</param>
        /// <returns>判定結果</returns>
        private Boolean isNecessaryToImportOriginalFile(CDtImportFile i_importFile)
        {
            // Yes always imports the original. expect imports it only for files that GetFileType
            // does not classify as PDF. Any other setting returns false. Example: a PDF set to
            // expect returns false, while a non-PDF file set to expect returns true.
            Boolean retValue = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_importFile);

                // 原本添付を明示的に設定している場合は原本ファイルを取り込む
                if (i_importFile.IsImportOriginalFile == DtIsImportOriginalFile.Yes)
                {
                    retValue = true;
                }
                // 自動判定の場合はPDF以外のファイルの原本ファイルを取り込む
                else if (i_importFile.IsImportOriginalFile == DtIsImportOriginalFile.expect)
                {
                    DtImportFileType orignalFileType = CDtImportFileConverter.GetFileType(i_importFile.FilePath);
                    if (orignalFileType != DtImportFileType.PDF)
                    {
                        retValue = true;
                    }
                }

            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", retValue);
            }
            return retValue;
        }

        /// <summary>
        /// ジョブを更新するメソッド
        /// </summary>
        /// <param name="i_importProcessResult">処理済みのファイル</param>
        /// <param name="i_jobKind">処理種別</param>
        private void updateImportJob(CDtImportProcessFile i_importProcessResult, DtImportJobKind i_jobKind)
        {
            // Called from the worker, the asynchronous stages and the inserter's completion
            // callback, so the manager update is locked. UpdateJob clears the stage bit and
            // records the result, and CheckEvent is set to ask for a completion check. Before
            // Initialize it does nothing.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_importProcessResult, i_jobKind);

                if (m_syncEvents != null && m_importJobManger != null)
                {
                    lock (m_syncEvents)
                    {
                        m_importJobManger.UpdateJob(i_importProcessResult, i_jobKind);
                        //削除のチェック処理をするようにイベント通知
                        m_syncEvents.CheckEvent.Set();
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ジョブをキャンセルするメソッド
        /// </summary>
        /// <param name="i_jobID">取り込みファイルのジョブID</param>
        /// <param name="i_cancelJobKind">ジョブで処理済みとする種別</param>
        private void cancelImportJob(UInt32 i_jobID, DtImportJobKind i_cancelJobKind)
        {
            // Unlike updateImportJob, this only clears the given bits and records no result, so a
            // skipped stage adds nothing to the job's result list.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_jobID, i_cancelJobKind);

                if (m_syncEvents != null && m_importJobManger != null)
                {
                    lock (m_syncEvents)
                    {
                        m_importJobManger.CancelJob(i_jobID, i_cancelJobKind);
                        //削除のチェック処理をするようにイベント通知
                        m_syncEvents.CheckEvent.Set();
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ジョブが完了かをチェックし、完了状態ならば通知を行うメソッド
        /// </summary>
        private void checkImportJobState()
        {
            // Runs only on the worker and holds the lock for the whole check, so event handlers
            // run while the lock is held. When cancelled, it drops every job, queued ones
            // included, and sends CanceledImportProcess on each call made while the token stays
            // cancelled. Otherwise each job with no outstanding bits gets one
            // EndOneFileImportProcess carrying its result list and is then deleted.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                if (m_syncEvents != null && m_importJobManger != null)
                {
                    lock (m_syncEvents)
                    {
                        if (m_cancellationTokenSource.IsCancellationRequested)
                        {
                            // キャンセル通知ならばジョブは削除する
                            m_importJobManger.ClearJob();

                            notifyImporterProcess(DtImporterProcessNotify.CanceledImportProcess, null);
                        }
                        else
                        {
                            // 正常ならば処理済みジョブを通知して削除する
                            List<UInt32> completedJoblist = m_importJobManger.GetCompletedJobList();
                            // GetCompletedJobList returns a separate list, so deleting from the
                            // manager inside this loop does not disturb the iteration.
                            foreach (UInt32 jobID in completedJoblist)
                            {
                                List<CDtBackgroundImportResult> importResultList = m_importJobManger.GetImportResultList(jobID);
                                notifyImporterProcess(DtImporterProcessNotify.EndOneFileImportProcess, importResultList);

                                // ジョブの削除
                                m_importJobManger.DeleteJob(jobID);
                            }
                        }

                        // CheckEvent is cleared after the check so the worker does not wake again
                        // for completions already handled.
                        m_syncEvents.CheckEvent.Reset();
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// インポートファイルのPDF化を行うメソッド
        /// </summary>
        /// <param name="i_importProcessFile">PDF化を行うインポートファイル</param>
        /// <param name="i_fileTemporaryFolder">ファイル単位の一時フォルダ名</param>
        /// <returns>PDF化の結果</returns>
        private CDtImportProcessFile convertImportFile(CDtImportProcessFile i_importProcessFile, String i_fileTemporaryFolder)
        {
            // Starts from a copy of the input job. It returns with ImportFile holding the final
            // outcome: SameDocument, a usable conversion, a password result, CANCELED, another
            // converter result, or ConvertFileError when a non-memory exception was caught.
            CDtImportProcessFile retValue = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_importProcessFile, i_fileTemporaryFolder);

                retValue = new CDtImportProcessFile(i_importProcessFile);

                CDtImportFile importFile = i_importProcessFile.ImportFile;
                // convertImportFile is what each attempt passes to the converter, and it is where
                // a new password is stored between attempts; importFile holds the latest attempt's
                // result.
                CDtImportFile convertImportFile = i_importProcessFile.ImportFile;

                Boolean isDone = false;
                Int32 tryPasswordAttempt = 0;

                String openedDocumentFilePath = String.Empty;
                // The open document's path is read through the model's task scheduler with
                // CDtModelTaskFactory.RunNew and compared right after.
                Action gerFilePathTask = () =>
                {
                    openedDocumentFilePath = m_documentModel.DocumentFilePath;
                };

                CDtModelTaskFactory.RunNew(m_documentModel.TaskScheduler, gerFilePathTask);

                // ドキュメントで開いているファイルの上書きは常に行わないので、エラー扱い
                if (String.Compare(convertImportFile.FilePath, openedDocumentFilePath, true, CultureInfo.CurrentCulture) == 0)
                {
                    importFile.Result = DtImportResult.SameDocument;
                    isDone = true;
                }

                // Repeats only while a password retry is requested; cancellation is checked before
                // every attempt.
                while (!isDone && !m_cancellationTokenSource.IsCancellationRequested)
                {
                    // ファイル変換
                    importFile = CDtImportFileConverter.ConvertImportFile(convertImportFile, i_fileTemporaryFolder, true, m_authorName, this.MaxImageSize, true, importTimeoutCallback);

                    // 変換結果がiwdファイルの場合は内容をチェックする
                    if (importFile.Result == DtImportResult.Success)
                    {
                        CDtIwdFileData iwdFileData = importFile.ConvertData as CDtIwdFileData;

                        if (iwdFileData != null)
                        {
                            // アノテーションが丸められていたら、エラーメッセージを表示するケースに分類
                            if (iwdFileData.IsAnnDataRounded)
                            {
                                importFile.Result = DtImportResult.WordCommentIsRounded;
                            }

                            if (!iwdFileData.IsSupportedVersion)
                            {
                                importFile.Result = DtImportResult.UnsupportedVersionIwdFile;
                            }
                        }
                    }

                    switch (importFile.Result)
                    {
                        // Usable results keep the converted PDF path and data on the result job.
                        // CannotUseBlockNoTag is not in this list, so that converter result ends
                        // the loop through default without these fields being set.
                        case DtImportResult.Success:
                        case DtImportResult.TimeoutAllow:
                        case DtImportResult.UnsupportedVersionIwdFile:
                        case DtImportResult.WordCommentIsRounded:
                            retValue.ConvertedPdfPath = importFile.ConvertData.DocumentFilePath;
                            retValue.ImportFile.ConvertData = importFile.ConvertData;

                            isDone = true;
                            break;
                        // With a subscriber, the handler receives the path, the last password and
                        // the number of retries so far. Try stores the new password and repeats.
                        // Cancel and Fail end with PasswordCancel and PasswordLimitOver, and None
                        // or any other status ends with the converter's result. Example: after an
                        // initial failure and two wrong retries, the handler sees PasswordAttempt
                        // 0, then 1, then 2.
                        case DtImportResult.ERROR_OPENED_BYPASSWARDORDERPINTING:
                        case DtImportResult.WrongPassword:
                            if (NeedPasswordEventHandler != null)
                            {
                                CDtNeedPasswordEventArgs args = new CDtNeedPasswordEventArgs();
                                args.FilePath = convertImportFile.FilePath;
                                args.Password = convertImportFile.Password;
                                args.PasswordAttempt = tryPasswordAttempt;
                                NeedPasswordEventHandler(this, args);

                                switch (args.Status)
                                {
                                    case DtInputPasswordStatus.Try:
                                        convertImportFile.Password = args.Password;
                                        tryPasswordAttempt++;
                                        break;
                                    case DtInputPasswordStatus.Cancel:
                                        importFile.Result = DtImportResult.PasswordCancel;
                                        isDone = true;
                                        break;
                                    case DtInputPasswordStatus.Fail:
                                        importFile.Result = DtImportResult.PasswordLimitOver;
                                        isDone = true;
                                        break;

                                    case DtInputPasswordStatus.None:
                                    default:
                                        isDone = true;
                                        break;
                                }
                            }
                            break;
                        default:
                            // 回復不能のエラーであるので終了
                            isDone = true;
                            // 取り込みは中止とするので大丈夫
                            break;
                    }
                }

                // Cancellation overrides whatever the last attempt produced, SameDocument
                // included.
                if (m_cancellationTokenSource.IsCancellationRequested)
                {
                    importFile.Result = DtImportResult.CANCELED;
                }

                retValue.ImportFile = importFile;
            }
            catch (OutOfMemoryException outOfMmoryException)
            {
                CDtDefines.Logger.LogErrorException(outOfMmoryException);
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                retValue.SetResult(DtImportResult.ConvertFileError, ex);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", retValue);
            }

            return retValue;
        }

        /// <summary>
        /// 例外通知コールバックメソッド<br/>
        /// ページ挿入スレッドからの例外通知用<br/>
        /// </summary>
        /// <param name="i_sender">コールバック元</param>
        /// <param name="i_occurredExceptionEventArgs">通知された例外情報</param>
        private void occurredExceptionCallbackFromPageInserter(Object i_sender, CDtImportOccurredExceptionEventArgs i_occurredExceptionEventArgs)
        {
            // Forwards page-inserter exceptions to the same once-only OccurredException event the
            // worker uses.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sender, i_occurredExceptionEventArgs);
                notifyOccurredException(i_occurredExceptionEventArgs.Exception);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Result1 = {0}", i_occurredExceptionEventArgs);
            }
        }

        /// <summary>
        /// Passed to the converter. With no TimeoutEventHandler subscriber, the timeout is answered
        /// with Cancel; otherwise the subscriber decides by setting TimeoutPostProcessing on the
        /// same arguments object.
        /// </summary>
        private void importTimeoutCallback(CDtTimeoutEventArgs io_eventArgs)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", io_eventArgs);

                if (TimeoutEventHandler != null)
                {
                    TimeoutEventHandler(this, io_eventArgs);
                }
                else
                {
                    io_eventArgs.TimeoutPostProcessing = DtTimeoutPostProcessing.Cancel;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Result1 = {0}", io_eventArgs);
            }
        }

        /// <summary>
        /// ページサイズ取得処理
        /// </summary>
        /// <param name="i_importProcessFile">取り込み情報</param>
        /// <param name="i_pdfFile">取り込み対象のPDF</param>
        /// <param name="i_documentTemporaryFolder">ドキュメント単位の一時フォルダ</param>
        private void getPageSizeProcedure(CDtImportProcessFile i_importProcessFile, String i_pdfFile, String i_documentTemporaryFolder)
        {
            // Runs on a thread-pool thread for one file. It asks for importable page sizes with
            // the shared token, announces the file, hands the PDF to the inserter, reports each
            // page size and closes the file, then records the GetPageSize result. Example: a PDF
            // with three importable sizes and one excluded page gives BeginFile, three AddPage,
            // EndFile and the result OverFullPage carrying the excluded page list.
            CDtImportProcessFile retValue = null;
            Boolean isPostFirstPageInformation = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_importProcessFile, i_documentTemporaryFolder);

                retValue = i_importProcessFile;

                IList<Size> tmpImportablePageList = null;
                IList<Int32> tmpExcludedPageList = null;

                CDtImportablePageSizesResult result = CDtImportFileConverter.GetImportablePageSizes(i_pdfFile, m_cancellationTokenSource.Token);
                tmpImportablePageList = result.ImportablePageList;
                tmpExcludedPageList = result.ExcludedPages;

                // ページサイズ取得成功
                if (0 < tmpImportablePageList.Count && !m_cancellationTokenSource.IsCancellationRequested)
                {
                    String chapterName = "";
                    // Only a non-attached file opens a chapter and names it, preferring
                    // ImportFile.Name and falling back to the file name without extension; an
                    // attached file sends an empty name. It also sets m_isChapterCreated, which
                    // the worker reads for the next attached file.
                    if (!i_importProcessFile.ImportFile.IsAttachedFile)
                    {
                        this.m_isChapterCreated = true;

                        // 完了が通知されると、（添付ファイル)表示で、ファイル名が表示されるので、バインダーファイル側と条件をそろえる。
                        if (i_importProcessFile.ImportFile.Name != null)
                        {
                            chapterName = i_importProcessFile.ImportFile.Name;
                        }
                        else
                        {
                            //ファイル名から表示する名称を決定する
                            chapterName = Path.GetFileNameWithoutExtension(i_importProcessFile.ImportFile.FilePath);
                        }
                    }

                    notifyImporterProcess(DtImporterProcessNotify.BeginFile, chapterName);

                    // ページ挿入処理への追加
                    m_backgroundPageInserter.AddInsertPageData(i_pdfFile, i_importProcessFile.DeepClone(), tmpExcludedPageList, i_documentTemporaryFolder);
                    // From here the inserter owns the InsertPages bit and clears it through
                    // insertPagesCompletedCallback; the catch below clears it only before this
                    // point.
                    isPostFirstPageInformation = true;

                    // ページサイズ取得したページサイズをイベント通知する
                    foreach (Size pageSize in tmpImportablePageList)
                    {
                        // Cancellation stops only the page notifications; EndFile is still sent.
                        if (m_cancellationTokenSource.IsCancellationRequested)
                        {
                            break; // キャンセルを指示された場合に抜ける
                        }

                        notifyImporterProcess(DtImporterProcessNotify.AddPage, pageSize);
                    }

                    notifyImporterProcess(DtImporterProcessNotify.EndFile, null);

                }
                else
                {
                    // ページ挿入は不要なのでスキップ処理を入れる
                    cancelImportJob(i_importProcessFile.JobID, DtImportJobKind.InsertPages);
                }

                // キャンセルがかかっていない場合は、ここで処理結果判定を行う
                if (!m_cancellationTokenSource.IsCancellationRequested)
                {
                    // ページ挿入後の成功判定が行われるから、ここでは挿入できないページの有無のチェックだけでよい
                    if (0 < tmpExcludedPageList.Count)
                    {
                        // 挿入できないページがあった場合
                        retValue.SetResult(DtImportResult.OverFullPage, null, tmpExcludedPageList);
                    }
                    else
                    {
                        // Success here only means no page was excluded; whether the pages were
                        // actually inserted is recorded later from the inserter's result.
                        retValue.SetResult(DtImportResult.Success, null);
                    }
                }
                else
                {
                    // キャンセル
                    retValue.SetResult(DtImportResult.CANCELED, null);
                }

                // 成功ならば完了通知をし、キャンセルならば中止として通知
                updateImportJob(retValue, DtImportJobKind.GetPageSize);
            }
            catch (OutOfMemoryException outOfMmoryException)
            {
                // Out of memory is only reported through the once-only event; no job update is
                // made for it.
                CDtDefines.Logger.LogErrorException(outOfMmoryException);
                notifyOccurredException(outOfMmoryException);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Before the inserter received the file, nothing else will clear InsertPages, so
                // it is cleared here; afterwards it is left to the inserter. The failure is then
                // recorded as ConvertFileError for GetPageSize.
                if (!isPostFirstPageInformation)
                {
                    cancelImportJob(retValue.JobID, DtImportJobKind.InsertPages);
                }
                retValue.SetResult(DtImportResult.ConvertFileError, ex);
                updateImportJob(retValue, DtImportJobKind.GetPageSize);
            }
            finally
            {

                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 原本ファイルコピー処理
        /// </summary>
        /// <param name="i_importProcessFile"></param>
        /// <param name="i_fileTemporaryFolder"></param>
        private void copyOriginalFileCopyProcedure(CDtImportProcessFile i_importProcessFile, String i_fileTemporaryFolder)
        {
            // Runs on a thread-pool thread. The original file is pre-imported into the model
            // through its task scheduler, using a token from a local source that nothing here
            // cancels, so CancelProcess does not interrupt the copy itself. The outcome is read
            // once RunNew returns.
            CDtImportProcessFile retValue = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_importProcessFile, i_fileTemporaryFolder);

                retValue = i_importProcessFile;

                Action task = () =>
                {
                    CancellationTokenSource cancellationTokenSource = null;

                    try
                    {
                        cancellationTokenSource = new CancellationTokenSource();
                        m_documentModel.PreImportOriginalFile(i_importProcessFile.ImportFile, i_fileTemporaryFolder, cancellationTokenSource.Token);
                    }
                    finally
                    {
                        if (cancellationTokenSource != null)
                        {
                            cancellationTokenSource.Dispose();
                            cancellationTokenSource = null;
                        }
                    }
                };

                CDtModelTaskFactory.RunNew(m_documentModel.TaskScheduler, task);

                // キャンセルがかかっていない場合は、ここで処理結果判定を行う
                if (!m_cancellationTokenSource.IsCancellationRequested)
                {
                    if (retValue.ImportFile.Result == DtImportResult.Success)
                    {
                        // コピー成功
                        notifyImporterProcess(DtImporterProcessNotify.AddOriginalFile, i_importProcessFile.ImportFile.FilePath);
                        retValue.SetResult(DtImportResult.Success, null);
                    }
                    else
                    {
                        // コピー失敗
                        retValue.SetResult(retValue.ImportFile.Result, retValue.ImportFile.Exception);
                    }

                    updateImportJob(retValue, DtImportJobKind.CopyOriginalFiles);
                }
                else
                {
                    // キャンセル
                    retValue.SetResult(DtImportResult.CANCELED, null);
                }
            }
            catch (OutOfMemoryException outOfMmoryException)
            {
                CDtDefines.Logger.LogErrorException(outOfMmoryException);
                notifyOccurredException(outOfMmoryException);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                DtImportResult result = DtImportResult.ERROR_FAILURE;
                try
                {
                    if (DtImportFileType.IWD == CDtImportFileConverter.GetFileType(i_importProcessFile.ImportFile.FilePath))
                    {
                        result = DtImportResult.FailureAlreadyOpenedDocFile;
                    }
                }
                catch (Exception)
                {
                }

                retValue.SetResult(result, ex);
                updateImportJob(retValue, DtImportJobKind.CopyOriginalFiles);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ページ挿入終了通知処理
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="i_eventArgs"></param>
        private void insertPagesCompletedCallback(Object i_sender, CDtImportProcessCompletedEventArgs i_eventArgs)
        {
            // Clears the InsertPages bit of the finished job unless cancelled; on cancel the job
            // is dropped by checkImportJobState instead.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sender, i_eventArgs);

                if (!m_cancellationTokenSource.IsCancellationRequested)
                {
                    // 成功ならば完了通知をし、キャンセルならば中止として通知
                    updateImportJob(i_eventArgs.ImportProcessFile, DtImportJobKind.InsertPages);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// GUIに対してバックグラウンドインポート処理の通知を行うメソッド
        /// </summary>
        /// <param name="i_notify">処理種別</param>
        /// <param name="i_object">追加部分を表現するオブジェクト</param>
        private void notifyImporterProcess(DtImporterProcessNotify i_notify, Object i_object)
        {
            // Raises ImporterProcessNotifyHandler synchronously on the calling thread, which is
            // the worker or a stage thread, so subscribers that touch the user interface must
            // marshal themselves. Value is the chapter name for BeginFile, a Size for AddPage, the
            // original path for AddOriginalFile, the result list for EndOneFileImportProcess, and
            // null for the other notifications sent here. Handler exceptions are logged and
            // rethrown to the caller.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_notify, i_object);

                if (ImporterProcessNotifyHandler != null)
                {
                    CDtImporterProcessNotifyEventArgs eventArgs = new CDtImporterProcessNotifyEventArgs();
                    eventArgs.Notify = i_notify;
                    eventArgs.Value = i_object;
                    ImporterProcessNotifyHandler(this, eventArgs);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ページ挿入時の例外通知メソッド<br/>
        /// 入力された通知イベント引数を使用しイベントを通知する<br/>
        /// 例外内容の通知は１度だけ行うようにする
        /// </summary>
        /// <param name="i_exception">発生した例外</param>
        private void notifyOccurredException(Exception i_exception)
        {
            // Reports at most one exception per Initialize session; the flag is checked and set
            // under a lock on the delegate instance. The flag is set only after the handler
            // returns, so if the handler throws, the error is logged and the next exception is
            // reported again.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_exception);

                if (OccurredException != null)
                {
                    lock (OccurredException)
                    {
                        if (!m_isOccurredException)
                        {
                            CDtImportOccurredExceptionEventArgs eventArgs = new CDtImportOccurredExceptionEventArgs(i_exception);
                            OccurredException(this, eventArgs);
                            m_isOccurredException = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
        #endregion

        #region 内部クラス
        /// <summary>
        /// ジョブの制御情報を格納するためのクラス
        /// </summary>
        private class CDtImportJobInfo
        {
            #region プロパティ

            /// <summary>
            /// ジョブの処理種別を表現するプロパティ
            /// </summary>
            public CDtBackgroundImporter.DtImportJobKind JobKind { get; set; }

            /// <summary>
            /// 取り込みファイル情報を持つプロパティ
            /// </summary>
            public CDtImportFile ImportFile { get; set; }

            /// <summary>
            /// ジョブの結果を格納するプロパティ
            /// </summary>
            public List<CDtBackgroundImportResult> ImportResultList { get; private set; }

            #endregion

            #region コンストラクタ

            /// <summary>
            /// デフォルトコンストラクタ
            /// </summary>
            public CDtImportJobInfo()
            {
                // Job record of the manager. JobKind is the mask of stages still outstanding, and
                // ImportResultList collects the recorded results; this parameterless form starts
                // with no stages outstanding.
                try
                {
                    CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                    JobKind = CDtBackgroundImporter.DtImportJobKind.None;
                    ImportResultList = new List<CDtBackgroundImportResult>();
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    throw;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="i_jobKind">処理種別</param>
            /// <param name="i_importFile">取り込みファイル情報</param>
            public CDtImportJobInfo(CDtBackgroundImporter.DtImportJobKind i_jobKind, CDtImportFile i_importFile)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_jobKind, i_importFile);

                    // AddImportFile creates jobs through this form with AllJob, so every stage
                    // starts outstanding.
                    JobKind = i_jobKind;
                    ImportFile = i_importFile;
                    ImportResultList = new List<CDtBackgroundImportResult>();
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    throw;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            }
            #endregion
        }

        /// <summary>
        /// 各ジョブを管理するためのクラス
        /// </summary>
        private class CDtImportJobManager
        {
            #region メンバー変数

            /// <summary>
            /// 次のジョブID
            /// </summary>
            private UInt32 m_nextJobID = UInt32.MinValue;

            /// <summary>
            /// バックグラウンドでインポートするファイルの一時管理ジョブキュー
            /// </summary>
            private Queue<UInt32> m_JobIDQueue = null;

            /// <summary>
            /// IDをキーとしたジョブ情報のリスト
            /// </summary>
            private Dictionary<UInt32, CDtImportJobInfo> m_jobList = null;

            #endregion

            #region プロパティ

            /// <summary>
            /// まだバックグラウンドでインポートしていないファイルがあるか
            /// </summary>
            public Boolean HasNextImportJobFile
            {
                // Counts only the queue, so a job already taken by the worker but still being
                // processed does not count.
                get
                {
                    // バックグラウンドでインポートしていないファイルがあるか
                    if (0 < m_JobIDQueue.Count)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            #endregion

            #region メソッド

            #region コンストラクタ

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public CDtImportJobManager()
            {
                // The manager hands out IDs from 0 upward, keeps a queue of IDs not yet taken by
                // the worker, and holds every job in a dictionary until DeleteJob or ClearJob. It
                // has no locking of its own; the importer calls it under the m_syncEvents lock,
                // apart from ClearJob in Initialize.
                try
                {
                    CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                    m_nextJobID = UInt32.MinValue;
                    m_JobIDQueue = new Queue<UInt32>();
                    m_jobList = new Dictionary<UInt32, CDtImportJobInfo>();
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    throw;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            }
            #endregion
            /// <summary>
            /// ジョブリストに取り込みファイル情報を追加する
            /// </summary>
            /// <param name="i_importFile">取り込みファイル情報</param>
            public void AddImportFile(CDtImportFile i_importFile)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_importFile);

                    // Example: three files added after a reset get IDs 0, 1 and 2 and are queued
                    // in that order. IDs return to 0 when ClearJob runs or when DeleteJob leaves
                    // nothing queued or stored. Dictionary.Add throws for an ID still present,
                    // which is what a counter wrapping from 4294967295 to 0 in the default
                    // unchecked context would produce.
                    CDtImportJobInfo importJobInfo = new CDtImportJobInfo(CDtBackgroundImporter.DtImportJobKind.AllJob, i_importFile);
                    m_jobList.Add(m_nextJobID, importJobInfo);
                    m_JobIDQueue.Enqueue(m_nextJobID);
                    ++m_nextJobID;

                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    throw;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            }

            /// <summary>
            /// 次のジョブを取得するメソッド
            /// </summary>
            /// <returns>次の取り込みジョブ情報(取れなかった場合は空の情報)</returns>
            public CDtImportProcessFile GetNextJob()
            {
                CDtImportProcessFile retValue = null;

                try
                {
                    CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                    // With an empty queue, the fresh, unfilled CDtImportProcessFile is returned;
                    // the worker calls this only after checking HasNextImportJobFile.
                    retValue = new CDtImportProcessFile();

                    //次のジョブがあるならば、ジョブID等に対応したファイルを返却するようにする
                    if (HasNextImportJobFile)
                    {
                        UInt32 jobID = m_JobIDQueue.Peek();
                        CDtImportJobInfo jobInfo = null;

                        // The ID is dequeued only after its job is found, so a missing entry
                        // throws InvalidOperationException and leaves the ID at the head of the
                        // queue.
                        if (m_jobList.TryGetValue(jobID, out jobInfo))
                        {
                            retValue.JobID = jobID;
                            retValue.ImportFile = jobInfo.ImportFile;
                            m_JobIDQueue.Dequeue();
                        }
                        else
                        {
                            InvalidOperationException exp = new InvalidOperationException();
                            CDtDefines.Logger.LogError("{0}", exp.Message);
                            throw exp;
                        }
                    }
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    throw;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", retValue);
                }

                return retValue;
            }

            /// <summary>
            /// ジョブ情報をクリアするメソッド
            /// </summary>
            public void ClearJob()
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                    // Drops queued and stored jobs alike and restarts IDs at 0; any later
                    // UpdateJob or CancelJob for a dropped ID throws ArgumentException.
                    m_JobIDQueue.Clear();
                    m_jobList.Clear();
                    m_nextJobID = UInt32.MinValue;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            }

            /// <summary>
            /// ジョブを更新するメソッド
            /// </summary>
            /// <param name="i_importProcessResult">処理結果</param>
            /// <param name="i_jobKind">ジョブの結果</param>
            public void UpdateJob(CDtImportProcessFile i_importProcessResult, CDtBackgroundImporter.DtImportJobKind i_jobKind)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_importProcessResult, i_jobKind);

                    CDtImportJobInfo jobInfo = null;
                    if (m_jobList.TryGetValue(i_importProcessResult.JobID, out jobInfo))
                    {
                        // ビットマスクを解除する処理
                        jobInfo.JobKind = jobInfo.JobKind & ~i_jobKind;

                        CDtBackgroundImportResult tmpIportResult = null;

                        // A success adds an entry only while the list is still empty, so a job
                        // that succeeds in every stage ends with exactly one success entry.
                        if (i_importProcessResult.ImportFile.Result == DtImportResult.Success)
                        {
                            // 結果情報が未登録の場合のみ成功情報を登録する。途中で失敗した場合は成功情報をクリアする
                            if (jobInfo.ImportResultList.Count == 0)
                            {
                                tmpIportResult = new CDtBackgroundImportResult(DtBackgroundImportProcess.None, i_importProcessResult.ImportFile);
                            }
                        }
                        else
                        {
                            DtBackgroundImportProcess process = DtBackgroundImportProcess.None;
                            // A failure is tagged with the stage it came from. A combined mask
                            // matches no case and throws InvalidOperationException after the bits
                            // were already cleared.
                            switch (i_jobKind)
                            {
                                case CDtBackgroundImporter.DtImportJobKind.ConvertPdf:
                                    process = DtBackgroundImportProcess.ConvertPdf;
                                    break;
                                case CDtBackgroundImporter.DtImportJobKind.GetPageSize:
                                    process = DtBackgroundImportProcess.GetPageSize;
                                    break;
                                case CDtBackgroundImporter.DtImportJobKind.InsertPages:
                                    process = DtBackgroundImportProcess.InsertPages;
                                    break;
                                case CDtBackgroundImporter.DtImportJobKind.CopyOriginalFiles:
                                    process = DtBackgroundImportProcess.CopyOriginalFiles;
                                    break;
                                default:
                                    InvalidOperationException exp = new InvalidOperationException();
                                    CDtDefines.Logger.LogError("{0}", exp.Message);
                                    throw exp;
                            }

                            tmpIportResult = new CDtBackgroundImportResult(process, i_importProcessResult.ImportFile);
                        }
                        if (tmpIportResult != null)
                        {
                            jobInfo.ImportResultList.Add(tmpIportResult);

                            // 失敗の場合は、ここでそれまでの成功情報をクリア
                            if (i_importProcessResult.ImportFile.Result != DtImportResult.Success)
                            {
                                // Any failure removes every success entry, so the list then holds
                                // only failures. Example: a ConvertPdf success gives [S], a
                                // CopyOriginalFiles failure makes it [S, F], and RemoveAll leaves
                                // [F]; a later InsertPages success adds nothing because the list
                                // is not empty.
                                jobInfo.ImportResultList.RemoveAll(isResultSuccess);
                            }
                        }
                    }
                    else
                    {
                        // The job must still exist; an ID removed by DeleteJob or ClearJob throws
                        // ArgumentException.
                        ArgumentException exp = new ArgumentException("i_importProcessResult.JobIDの値が不正です。", "i_importProcessResult");
                        CDtDefines.Logger.LogError("{0}", exp.Message);
                        throw exp;
                    }
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    throw;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            }

            /// <summary>
            /// 取り込み情報結果は成功であるかを判定する
            /// </summary>
            /// <param name="i_importResult">判定対象の情報</param>
            /// <returns>成功であるか(true : 成功, false : 不成功)</returns>
            private Boolean isResultSuccess(CDtBackgroundImportResult i_importResult)
            {
                // Predicate used by RemoveAll in UpdateJob to strip success entries once a failure
                // is recorded.
                return i_importResult.ImportResult.Result == DtImportResult.Success;
            }

            /// <summary>
            /// ジョブをキャンセルとして処理する
            /// </summary>
            /// <param name="i_jobID">取り込みファイルのジョブID</param>
            /// <param name="i_cancelJobKind">ジョブで処理済みとする種別</param>
            public void CancelJob(UInt32 i_jobID, CDtBackgroundImporter.DtImportJobKind i_cancelJobKind)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_jobID, i_cancelJobKind);

                    CDtImportJobInfo jobInfo = null;
                    if (m_jobList.TryGetValue(i_jobID, out jobInfo))
                    {
                        // ビットマスクを解除する処理
                        jobInfo.JobKind = jobInfo.JobKind & ~i_cancelJobKind;
                    }
                    else
                    {
                        ArgumentException exp = new ArgumentException("IDの値が不正です。", "i_jobID");
                        CDtDefines.Logger.LogError("{0}", exp.Message);
                        throw exp;
                    }
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    throw;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            }

            /// <summary>
            /// ジョブを削除する
            /// </summary>
            /// <param name="i_jobID">取り込みファイルのジョブID</param>
            public void DeleteJob(UInt32 i_jobID)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_jobID);

                    // Removing the last job while nothing is queued restarts IDs at 0, so the next
                    // file added gets ID 0.
                    if (m_jobList.ContainsKey(i_jobID))
                    {
                        m_jobList.Remove(i_jobID);
                        if (!HasNextImportJobFile && m_jobList.Count == 0)
                        {
                            // 取り込み待ちジョブ、及び、ストックされているジョブがなくなった場合は初期化する
                            m_nextJobID = UInt32.MinValue;
                        }
                    }
                    else
                    {
                        ArgumentException exp = new ArgumentException("IDの値が不正です。", "i_jobID");
                        CDtDefines.Logger.LogError("{0}", exp.Message);
                        throw exp;
                    }
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    throw;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            }

            /// <summary>
            /// 完了しているジョブのIDリストを取得する
            /// </summary>
            /// <returns>完了しているジョブのIDリスト</returns>
            public List<UInt32> GetCompletedJobList()
            {
                List<UInt32> retValue = null;
                try
                {
                    CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                    retValue = new List<UInt32>();
                    foreach (KeyValuePair<UInt32, CDtImportJobInfo> job in m_jobList)
                    {
                        // Only jobs with every bit cleared count; a job whose page-size, insertion
                        // or copy bit is still set stays stored.
                        if (job.Value.JobKind == CDtBackgroundImporter.DtImportJobKind.None)
                        {
                            retValue.Add(job.Key);
                        }
                    }
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    throw;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", retValue);
                }

                return retValue;
            }

            /// <summary>
            /// ジョブが持つ処理結果情報を取得する
            /// </summary>
            /// <param name="i_jobID">取得対象のジョブID</param>
            /// <returns>ファイル処理情報</returns>
            public List<CDtBackgroundImportResult> GetImportResultList(UInt32 i_jobID)
            {
                List<CDtBackgroundImportResult> retValue = null;
                try
                {
                    CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_jobID);

                    CDtImportJobInfo jobInfo = null;
                    if (m_jobList.TryGetValue(i_jobID, out jobInfo))
                    {
                        // Returns the job's own list instance; after DeleteJob the caller still
                        // holds it, but the manager no longer changes it.
                        retValue = jobInfo.ImportResultList;
                    }
                    else
                    {
                        ArgumentException exp = new ArgumentException("IDの値が不正です。", "i_jobID");
                        CDtDefines.Logger.LogError("{0}", exp.Message);
                        throw exp;
                    }
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    throw;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", retValue);
                }

                return retValue;
            }

            #endregion
        }

        #endregion
    }
}
