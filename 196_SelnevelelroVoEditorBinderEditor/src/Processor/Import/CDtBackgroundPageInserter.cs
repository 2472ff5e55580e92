/*
 * Runs page insertion for imported files on one dedicated worker thread that is fed through a
 * queue. Initialize prepares the shared queue, thread events and cancellation source, and starts
 * the thread on the first call. AddInsertPageData enqueues work and signals the run event. The
 * worker peeks each entry, runs the document model's Import on the model's task scheduler, stores
 * the outcome on the entry's import process file, raises a completion event and then dequeues the
 * entry. Every queue access locks the thread events object. CancelProcess drops pending work, and
 * Dispose signals the exit event and joins the thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using System.Windows.Threading;

namespace Selnevel.elroVo.Editor.Binder.Editor.Processor.Import
{
    /// <summary>
    /// 文書に載せ替えページ挿入クラス
    /// </summary>
    internal class CDtBackgroundPageInserter : IDisposable
    {
        /// <summary>ログ用クラス名の定数</summary>
        private const string LOG_CLASS_NAME = "CDtBackgroundPageInserter";

        /// <summary>文書取り込みモデルクラス</summary>
        private CDtDesktopDocumentModel m_documentModel;

        /// <summary>ページ挿入のデータキュー</summary>
        private Queue<CDtPageInserterQueueData> m_insertPagesDataQueue;

        /// <summary>スレッド制御同期クラス</summary>
        private CDtImportThreadEvents m_syncEvents;

        /// <summary>ページ挿入スレッド</summary>
        private Thread m_insertPagesThread;

        /// <summary>
        /// スレッドの終了イベントを投げるために利用するCancellationTokenSource
        /// </summary>
        private CancellationTokenSource m_cancellationTokenSource;

        /// <summary>例外の通知をしたかどうか</summary>
        private bool m_isOccurredException = false;

        /// <summary>解放が行われたかどうか</summary>
        private bool m_isDisposed = false;

        #region イベントハンドラ定義

        /// <summary>ページ挿入が完了したイベントハンドラ</summary>
        public event EventHandler<CDtImportProcessCompletedEventArgs> InsertpagesCompletedHandler;

        /// <summary>例外が発生したイベントハンドラ</summary>
        public event EventHandler<CDtImportOccurredExceptionEventArgs> OccurredException;

        #endregion イベントハンドラ定義

        #region コンストラクター

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtBackgroundPageInserter()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_documentModel">文書取り込みモデルクラス</param>
        public CDtBackgroundPageInserter(CDtDesktopDocumentModel i_documentModel)
        {
            CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_documentModel);
            try
            {
                // The worker thread later uses this model for Import and for its TaskScheduler; it
                // is not checked for null here.
                this.m_documentModel = i_documentModel;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        #endregion コンストラクター

        #region メソッド

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
            CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + "Initialize");
            try
            {
                // Initialize may be called again for a new run: the existing events and queue are
                // reset and emptied rather than recreated, so the running worker keeps using the
                // same objects.
                if (this.m_syncEvents == null)
                {
                    this.m_syncEvents = new CDtImportThreadEvents();
                }
                else
                {
                    this.m_syncEvents.Reset();
                }

                if (this.m_insertPagesDataQueue == null)
                {
                    this.m_insertPagesDataQueue = new Queue<CDtPageInserterQueueData>();
                }
                else
                {
                    this.m_insertPagesDataQueue.Clear();
                }

                // A source cancelled by CancelProcess stays cancelled, so it is replaced here.
                // Otherwise the worker would clear every entry queued afterwards without importing
                // it.
                if (this.m_cancellationTokenSource != null && this.m_cancellationTokenSource.IsCancellationRequested == true)
                {
                    this.m_cancellationTokenSource.Dispose();
                    this.m_cancellationTokenSource = null;
                }
                if (this.m_cancellationTokenSource == null)
                {
                    this.m_cancellationTokenSource = new CancellationTokenSource();
                }

                // Re-arms exception notification, which reports only the first worker exception
                // until this flag is cleared again.
                this.m_isOccurredException = false;

                // スレッドの生成およびスレッド起動
                if (this.m_insertPagesThread == null)
                {
                    // The thread is created and started only on the first call. Later calls reuse
                    // it, because it keeps looping until the exit event is set.
                    this.m_insertPagesThread = new Thread(threadProcedure);
                    this.m_insertPagesThread.Name = "Import Page Worker Thread";
                    this.m_insertPagesThread.Start();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + "Initialize");
            }
        }

        /// <summary>
        /// ページ挿入のキューにデータを追加する
        /// </summary>
        /// <param name="i_pdfPath">変換PDFパス</param>
        /// <param name="i_excludedPages">除外するページ群</param>
        /// <param name="i_importProcessFile">処理を行うファイル格納クラス</param>
        /// <param name="i_documentTemporaryFolder">文書テンポラリフォルダパス</param>
        public void AddInsertPageData(string i_pdfPath, CDtImportProcessFile i_importProcessFile, IList<int> i_excludedPages, string i_documentTemporaryFolder)
        {
            CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pdfPath, i_importProcessFile, i_documentTemporaryFolder);
            try
            {
                // Both objects exist only after Initialize, so calling this method before
                // Initialize throws InvalidOperationException.
                if ((this.m_insertPagesDataQueue != null)
                    && (m_syncEvents != null))
                {
                    CDtPageInserterQueueData queueData = new CDtPageInserterQueueData();
                    queueData.PDFPath = i_pdfPath;
                    queueData.ImportProcessFile = i_importProcessFile;
                    queueData.DocumentTemporaryFolder = i_documentTemporaryFolder;
                    queueData.ExcludedPages = i_excludedPages;

                    // The worker takes this same lock before it peeks, dequeues or clears, so an
                    // enqueue never overlaps those queue updates.
                    lock (m_syncEvents)
                    {
                        this.m_insertPagesDataQueue.Enqueue(queueData);
                        // WaitOne(0) tests whether the run event is already signalled without
                        // blocking. The event is set only when it is unsignalled, and setting it
                        // wakes the worker from WaitAny.
                        if (this.m_syncEvents.RunEvent.WaitOne(0) == false)
                        {
                            this.m_syncEvents.RunEvent.Set();
                        }
                    }
                }
                else
                {
                    InvalidOperationException exception = new InvalidOperationException();
                    CDtDefines.Logger.LogError("{0}", exception.Message);
                    throw exception;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ページ挿入処理のキャンセル
        /// </summary>
        public void CancelProcess()
        {
            CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            try
            {
                if (this.m_syncEvents != null)
                {
                    // This is the lock the worker holds while it checks for cancellation, so the
                    // cancel lands either wholly before or wholly after its choice between
                    // dequeuing one entry and clearing the whole queue.
                    lock (this.m_syncEvents)
                    {
                        this.m_syncEvents.RunEvent.Reset();

                        // Import receives this source's token, so an import in progress can
                        // observe the cancellation. The token stays cancelled until Initialize
                        // replaces the source.
                        this.m_cancellationTokenSource.Cancel();
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// Follows the standard dispose pattern: all cleanup is done by Dispose(true), and
        /// GC.SuppressFinalize is called afterwards.
        /// </summary>
        public void Dispose()
        {
            CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            try
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        protected virtual void Dispose(bool i_disposing)
        {
            CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_disposing);
            try
            {
                // The flag makes every Dispose call after the first do nothing.
                if (this.m_isDisposed == false)
                {
                    if (i_disposing == true)
                    {
                        if (this.m_syncEvents != null)
                        {
                            if (this.m_insertPagesThread != null)
                            {
                                // Setting the exit event ends both the WaitAny loop in insertPages
                                // and the outer loop in threadProcedure. Join then blocks until
                                // the worker has finished its current entry, so the events are not
                                // disposed while it still waits on them.
                                this.m_syncEvents.ExitThreadEvent.Set();
                                this.m_insertPagesThread.Join();
                            }
                            this.m_syncEvents.Dispose();
                        }

                        // The source is disposed only after the join, because the worker reads its
                        // token during Import.
                        if (this.m_cancellationTokenSource != null)
                        {
                            this.m_cancellationTokenSource.Dispose();
                            this.m_cancellationTokenSource = null;
                        }
                    }
                    this.m_isDisposed = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        #endregion メソッド

        #region 処理を行うスレッド

        /// <summary>スレッドの実行を行う関数</summary>
        private void threadProcedure()
        {
            CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            try
            {
                // キューのチェックは繰り返し行い、
                // 終了イベントが発生したときは終了する
                bool isFirstWork = true;
                // WaitOne(0) polls the exit event without blocking. The loop calls insertPages
                // again after any exception it throws, so one failure does not stop the worker. An
                // entry whose processing throws before its dequeue stays at the head of the queue
                // and is picked up again.
                while (this.m_syncEvents.ExitThreadEvent.WaitOne(0) == false)
                {
                    try
                    {
                        // The null check runs only on the first pass, because Initialize creates
                        // the queue and events before it starts the thread.
                        if (isFirstWork == true)
                        {
                            if ((this.m_insertPagesDataQueue == null)
                                || (this.m_syncEvents == null))
                            {
                                InvalidOperationException exception = new InvalidOperationException();
                                CDtDefines.Logger.LogError("{0}", exception.Message);
                                throw exception;
                            }
                        }

                        // ページ挿入処理
                        insertPages();
                    }
                    catch (Exception exception)
                    {
                        // Every failure is logged here, but the event is raised only for the first
                        // failure of a run.
                        CDtDefines.Logger.LogErrorException(exception);
                        notifyOccurredException(exception);
                    }
                    finally
                    {
                        isFirstWork = false;
                    }
                }
            }
            catch (Exception exception)
            {
                // Reached only when something outside the per-pass handling throws, such as the
                // loop condition. If a WPF dispatcher exists for this thread, a shutdown is
                // queued, and Dispatcher.Run processes it so that the dispatcher stops before the
                // thread ends.
                Dispatcher disp = Dispatcher.FromThread(Thread.CurrentThread);
                if (disp != null)
                {
                    // ディスパッチャの停止要求。
                    disp.BeginInvokeShutdown(DispatcherPriority.Normal);

                    // ディスパッチャ動作の開始。
                    Dispatcher.Run();
                }
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ページ挿入処理
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "対象処理の例外すべてに対してユーザに通知することが目的")]
        private void insertPages()
        {
            // WaitAny blocks until an event in the array is signalled and returns its index. The
            // method returns only when that index is the exit event's; any other signal means the
            // queue should be checked.
            while (WaitHandle.WaitAny(this.m_syncEvents.EventArray) != this.m_syncEvents.ExitThreadEventIndex)
            {
                CDtPageInserterQueueData progressInfo = null;
                // The entry is peeked, not dequeued, so it stays in the queue while it is imported
                // and is removed only in the completion step below.
                lock (this.m_syncEvents)
                {
                    if (0 < this.m_insertPagesDataQueue.Count)
                    {
                        progressInfo = this.m_insertPagesDataQueue.Peek();
                    }
                }

                // When the queue is empty, the loop goes straight back to WaitAny.
                if (progressInfo != null)
                {
                    // PDF署名有無を取得する
                    bool isPDFSignature = false;
                    // The signature flag comes from the convert data only for the PDF and Binder
                    // kinds. Any other kind, or a null import file, leaves it false.
                    if (progressInfo.ImportProcessFile.ImportFile != null)
                    {
                        if (progressInfo.ImportProcessFile.ImportFile.ConvertData.Kind == ConvertFileKind.PDF)
                        {
                            CDtPDFFileData convertData = progressInfo.ImportProcessFile.ImportFile.ConvertData as CDtPDFFileData;
                            if (convertData != null)
                            {
                                isPDFSignature = convertData.IsSignature;
                            }
                        }
                        if (progressInfo.ImportProcessFile.ImportFile.ConvertData.Kind == ConvertFileKind.Binder)
                        {
                            CDtBinderFileData convertData = progressInfo.ImportProcessFile.ImportFile.ConvertData as CDtBinderFileData;
                            if (convertData != null)
                            {
                                isPDFSignature = convertData.IsSignature;
                            }
                        }
                    }
                    // 処理前にオリジナルファイルを生成するかどうか
                    // 画像、ドキュメントの取り込みならば、生成する
                    // バインダーならば、元ファイルのラスタ化をしたか(追加データ)
                    bool isOriginalFile = true;
                    // For example, a Binder import for which IsNecessaryToImportOriginalFile
                    // returns true gives false. An image or document import, or a Binder for which
                    // it returns false, gives true.
                    if ((progressInfo.ImportProcessFile.ImportFile.ConvertData.Kind == ConvertFileKind.Binder) && CDtImportFileConverter.IsNecessaryToImportOriginalFile(progressInfo.ImportProcessFile.ImportFile))
                    {
                        isOriginalFile = false;
                    }

                    //  ページ挿入のパラメータ
                    CDtInsertPagesParam importPageParam =
                                new CDtInsertPagesParam(
                                        progressInfo.ImportProcessFile.ImportFile.FilePath,
                                        progressInfo.PDFPath,
                                        isPDFSignature,
                                        progressInfo.ExcludedPages,
                                        progressInfo.DocumentTemporaryFolder,
                                        DtImportResult.None,
                                        null,
                                        isOriginalFile);

                    // ページ挿入
                    Action action = () =>
                    {
                        this.m_documentModel.Import(importPageParam, this.m_cancellationTokenSource.Token);
                    };
                    // The action is handed to the document model's own task scheduler instead of
                    // being run directly on this worker thread. The next line reads the outcome
                    // from the parameter object right after this call.
                    CDtModelTaskFactory.RunNew(this.m_documentModel.TaskScheduler, action);

                    // Result and Exception are read from the parameter object used by Import. They
                    // are stored on the entry's import process file before any completion handler
                    // sees it.
                    progressInfo.ImportProcessFile.SetResult(importPageParam.Result, importPageParam.Exception);

                    // Completion handlers run here on the worker thread while the lock is held, so
                    // AddInsertPageData and CancelProcess calls on other threads wait until the
                    // handlers return.
                    lock (m_syncEvents)
                    {
                        if (this.m_cancellationTokenSource.IsCancellationRequested == false)
                        {
                            if (this.InsertpagesCompletedHandler != null)
                            {
                                CDtImportProcessCompletedEventArgs eventArgs = new CDtImportProcessCompletedEventArgs();
                                eventArgs.ImportProcessFile = progressInfo.ImportProcessFile;
                                this.InsertpagesCompletedHandler.Invoke(this, eventArgs);
                            }
                            this.m_insertPagesDataQueue.Dequeue();

                            // Resetting the run event once the queue is empty makes WaitAny block
                            // until the next AddInsertPageData. While entries remain, the event
                            // stays signalled and the next entry is taken at once.
                            if (this.m_insertPagesDataQueue.Count == 0)
                            {
                                this.m_syncEvents.RunEvent.Reset();
                            }
                        }
                        else
                        {
                            // After a cancellation, the current entry raises no completion event
                            // and every pending entry is dropped. This includes entries enqueued
                            // after the cancel, until Initialize runs again.
                            this.m_insertPagesDataQueue.Clear();
                            this.m_syncEvents.RunEvent.Reset();
                        }
                    }
                }
            }
        }

        #endregion 処理を行うスレッド

        #region その他のメソッド

        /// <summary>
        /// 処理における例外発生時のイベント生成処理
        /// </summary>
        /// <param name="i_exception">例外</param>
        private void notifyOccurredException(Exception i_exception)
        {
            CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_exception);
            try
            {
                if (OccurredException != null)
                {
                    // The lock is taken on the delegate instance itself, and this point is reached
                    // only when a handler is attached.
                    lock (OccurredException)
                    {
                        if (this.m_isOccurredException == false)
                        {
                            CDtImportOccurredExceptionEventArgs args = new CDtImportOccurredExceptionEventArgs(i_exception);
                            OccurredException.Invoke(this, args);
                            this.m_isOccurredException = true;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // An exception thrown by a handler is only logged, so the worker loop keeps
                // running.
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        #endregion その他のメソッド

        #region 内部クラス

        /// <summary>
        /// キュー内のデータアクセサ
        /// </summary>
        private class CDtPageInserterQueueData
        {
            /// <summary>処理プロセスクラス</summary>
            public CDtImportProcessFile ImportProcessFile
            {
                // SetResult records the import outcome on this object, and the same object is
                // passed to the completion handlers.
                get;
                set;
            }

            /// <summary>PDFファイルのパス</summary>
            public string PDFPath
            {
                get;
                set;
            }

            /// <summary>文書テンポラリフォルダのパス</summary>
            public string DocumentTemporaryFolder
            {
                get;
                set;
            }

            /// <summary>除外するページ群（1 Origin）</summary>
            public IList<int> ExcludedPages
            {
                get;
                set;
            }
        }

        #endregion 内部クラス
    }
}
