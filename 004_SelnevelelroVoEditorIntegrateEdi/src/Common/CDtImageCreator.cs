/*
 * Renders page images for the editor and also drives sticky-note annotation preview images. An
 * async request is a CDtCreateImageArgs: CreateAsync wraps it in a task that runs createImageTask,
 * which hands getImage to the document model's own scheduler and then passes a CDtImageCreateData
 * copy of the result to the request's completion delegate. Each queued task is tracked in
 * m_taskQueList and m_taskInfoList under m_taskQueRockObject until completeCreateImageTask
 * disposes it and its token source and raises NotifyCompleteCreatePageImage. Sticky-note work is
 * delegated to CDtStickyNoteImageCreator; its update tasks share the same scheduler, are tracked
 * in m_stickyNoteTaskList, and its ImageChanged event is re-raised as StickyNoteImageChanged.
 * CleanUp cancels and waits for the sticky-note tasks before releasing that creator.
 */
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.CommonUI.StickyNote;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    /// <summary>
    /// イメージ作成クラス
    /// </summary>
    /// <remarks>
    /// Asyncメソッドではページイメージ作成タスクのキャンセル機能はあるが、作成完了を待つメソッドを備えていない。
    /// </remarks>
    public class CDtImageCreator
    {
        /// <summary>
        /// クラス名
        /// </summary>
        private const string CLASS_NAME = "CDtImageCreator";

        /// <summary>
        /// 制限付き同時実行レベル
        /// </summary>
        private const Int32 LIMITED_CONCURRENCY_LEVEL = 1;

        /// <summary>
        /// ページイメージ作成時のスケジューラ
        /// </summary>
        private CDtLimitedConcurrencyLevelTaskScheduler m_createScheduler;

        /// <summary>
        /// ページイメージ作成用のタスクを扱うオブジェクト用の排他オブジェクト
        /// </summary>
        private Object m_taskQueRockObject = new object();

        /// <summary>
        /// ページイメージ作成用のタスクを扱うオブジェクト
        /// </summary>
        private List<Task> m_taskQueList = new List<Task>();

        /// <summary>
        /// タスク情報を扱うオブジェクト
        /// </summary>
        private Dictionary<Task, CDtCreateImageArgs> m_taskInfoList = new Dictionary<Task, CDtCreateImageArgs>();

        /// <summary>
        /// CommonStatusViewModel
        /// </summary>
        CDtCommonStatusViewModel m_commonStatusViewModel;

        /// <summary>
        /// 付箋イメージ作成クラス
        /// </summary>
        private CDtStickyNoteImageCreator m_stickyNoteImageCreator;

        /// <summary>
        /// 付箋イメージ作成タスク用ロックオブジェクト
        /// </summary>
        private object m_stickyNoteTaskLockObject = new object();

        /// <summary>
        /// 付箋イメージ作成タスクリスト
        /// </summary>
        private List<Task> m_stickyNoteTaskList = new List<Task>();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtImageCreator()
        {
            // This constructor only writes start and end log entries; the public constructor
            // chains to it first, so each instance logs construction twice.
            try
            {
                // メソッド開始ログ出力
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                // メソッド終了ログ出力
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_commonStatusViewModel">CommonStatusViewModel</param>
        public CDtImageCreator(CDtCommonStatusViewModel i_commonStatusViewModel) : this()
        {
            // メソッド開始ログ出力
            CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // The scheduler gets LIMITED_CONCURRENCY_LEVEL (1), and both page image tasks and
            // sticky-note tasks are started on this one scheduler. The sticky-note creator is
            // bound to the document model the view model holds at this moment and gets a local
            // temp path under "IntegrateEditor", so the sticky-note methods work right after
            // construction.
            try
            {
                // スケジューラを作成
                m_createScheduler = new CDtLimitedConcurrencyLevelTaskScheduler(LIMITED_CONCURRENCY_LEVEL);

                // パラメータを設定
                m_commonStatusViewModel = i_commonStatusViewModel;

                // テンポラリフォルダパス作成
                // NOTE:インスタンス生成後に使用可能となるようにするため、ここで作成する。
                string base_tempFolderPath = CIwAppEnvironment.GetLocalTempPath("IntegrateEditor");

                // 付箋イメージ作成クラス生成
                m_stickyNoteImageCreator = new CDtStickyNoteImageCreator(m_commonStatusViewModel.DocumentViewModel.DocumentModel, base_tempFolderPath);
                // CleanUp removes this handler again before cleaning up the sticky-note creator,
                // so no notification is forwarded during teardown.
                m_stickyNoteImageCreator.ImageChanged += stickyNoteImageChanged;
            }
            finally
            {
                // メソッド終了ログ出力
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 付箋アノテーションイメージ更新通知イベント
        /// </summary>
        public event EventHandler<CDtStickyNoteImageChangedEventArgs> StickyNoteImageChanged;

        /// <summary>
        /// ページイメージ作成完了通知イベント
        /// </summary>
        public event EventHandler<EventArgs> NotifyCompleteCreatePageImage;

        /// <summary>
        /// 同期処理でページイメージを作成します。
        /// </summary>
        /// <param name="i_documentModel">ドキュメントモデル</param>
        /// <param name="i_createImageArgs">イメージ作成情報</param>
        /// <returns>作成したイメージ情報</returns>
        /// <exception cref="ArgumentNullException">引数がnull。</exception>
        public CDtImageCreateData CreateSynchronously(CDtDesktopDocumentModel i_documentModel, CDtCreateImageArgs i_createImageArgs)
        {
            // The synchronous path renders on the caller's thread of control, skips the task
            // tracking and the completion delegate, and returns the copied result directly.
            CDtImageCreateData imageCreateData = null;
            try
            {
                // メソッド開始ログ出力
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // Both arguments are checked before any work; the args' own DocumentModel property
                // is not consulted here, only i_documentModel's scheduler.
                if (i_documentModel == null)
                {
                    throw new ArgumentNullException("i_documentModel");
                }
                if (i_createImageArgs == null)
                {
                    throw new ArgumentNullException("i_createImageArgs");
                }

                CDtCreateImageArgs createImageArgs = i_createImageArgs;
                if (createImageArgs != null)
                {
                    // getImage runs on the document model's scheduler with no token source, so
                    // inside getImage the token is CancellationToken.None and this request cannot
                    // be canceled; getImage also reads the document from the view model, not from
                    // i_documentModel.
                    CDtModelTaskFactory.RunNew(i_documentModel.TaskScheduler, getImage, createImageArgs);

                    // 作成データを設定する
                    // NOTE:createImageData.Imageに対して対象処理を実行すると、App.xamlでUIスレッドで発生した例外をハンドルできない問題が発生したので、
                    //      イメージ設定用のクラスを生成して回避している。
                    imageCreateData = new CDtImageCreateData();
                    // These values are the ones getImage wrote into the same args object; when the
                    // page index is out of range they keep whatever the caller had set.
                    imageCreateData.Image = createImageArgs.Image;
                    imageCreateData.Warning = createImageArgs.Warning;
                    imageCreateData.Scale = createImageArgs.Scale;
                    imageCreateData.StickyNotePageImageData = createImageArgs.StickyNotePageImageData;
                    imageCreateData.IsScrolled = createImageArgs.IsScrolled;

                    // 完了通知用ファンクションを実行
                    if (NotifyCompleteCreatePageImage != null)
                    {
                        // Here the completion event is raised on the calling thread, whereas the
                        // async path raises it from the task continuation.
                        NotifyCompleteCreatePageImage(this, new EventArgs());
                    }
                }
            }
            finally
            {
                // メソッド終了ログ出力
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            // When the method returns normally this is always a new CDtImageCreateData, even if
            // its Image is null.
            return imageCreateData;
        }

        /// <summary>
        /// 非同期処理でページイメージを作成します。
        /// </summary>
        /// <param name="i_createImageArgs">イメージ作成情報</param>
        /// <returns>実行したタスク</returns>
        /// <exception cref="ArgumentNullException">引数がnull。</exception>
        public Task CreateAsync(CDtCreateImageArgs i_createImageArgs)
        {
            Task task = null;
            try
            {
                // メソッド開始ログ出力
                CDtDefines.Logger.LogFunctionStart(CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_createImageArgs);

                // Argument checks happen before any token or task exists, so a rejected request
                // leaves the tracking collections untouched.
                if (i_createImageArgs == null)
                {
                    throw new ArgumentNullException("i_createImageArgs");
                }

                // DocumentModel is required because createImageTask runs getImage on that model's
                // TaskScheduler.
                if (i_createImageArgs.DocumentModel == null)
                {
                    throw new InvalidOperationException("DocumentModelが未設定");
                }

                CDtCreateImageArgs createImageArgs = i_createImageArgs;
                // Clearing Image first means a canceled or failed request ends with null rather
                // than an image left from earlier use of the same args. A fresh token source is
                // made per call; its token is also given to the Task, so canceling before the task
                // starts moves it straight to Canceled without running createImageTask.
                createImageArgs.Image = null;

                // キャンセルトークンを作成
                createImageArgs.CancellationTokenSource = new CancellationTokenSource();

                // タスクを生成
                task = new Task(createImageTask, createImageArgs, createImageArgs.CancellationTokenSource.Token, TaskCreationOptions.LongRunning);
                // 完了処理を登録
                task.ContinueWith(completeCreateImageTask, TaskContinuationOptions.None);

                // タスクのキューを追加
                lock (m_taskQueRockObject)
                {
                    // The task is registered before Start so that completeCreateImageTask, which
                    // takes this same lock, always finds it in both collections, even if the task
                    // finishes at once.
                    m_taskInfoList.Add(task, createImageArgs);
                    m_taskQueList.Add(task);
                }
                // タスクの実行開始
                task.Start(m_createScheduler);
            }
            finally
            {
                // メソッド終了ログ出力
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }

            // The returned task is the key Cancel(Task) looks up; it stays findable only until its
            // continuation removes it.
            return task;
        }

        /// <summary>
        /// 非同期処理でページイメージを作成します。
        /// </summary>
        /// <param name="i_createImageList">イメージ作成情報のリスト</param>
        /// <returns>null</returns>
        /// <exception cref="ArgumentNullException">引数がnull。</exception>
        public Task CreateAsync(IList<CDtCreateImageArgs> i_createImageList)
        {
            Task task = null;
            try
            {
                // メソッド開始ログ出力
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                if (i_createImageList == null)
                {
                    throw new ArgumentNullException("i_createImageList");
                }
                // Entries are queued one by one in list order; if one fails validation, the
                // exception ends the loop and the earlier entries stay queued and running.
                foreach (CDtCreateImageArgs createInfo in i_createImageList)
                {
                    this.CreateAsync(createInfo);
                }
            }
            finally
            {
                // メソッド終了ログ出力
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            // task is never assigned, so this overload always returns null and the individual
            // tasks are not handed back.
            return task;
        }

        /// <summary>
        /// ページイメージ作成処理をすべてキャンセルします。
        /// </summary>
        /// <returns>キャンセルしたページイメージ作成情報のリスト</returns>
        public IList<CDtCreateImageArgs> CancelToAsyncTaskAll()
        {
            IList<CDtCreateImageArgs> cancelWorkItem = new List<CDtCreateImageArgs>();
            lock (m_taskQueRockObject)
            {
                // The walk runs under the queue lock, so completions cannot remove entries
                // mid-loop; it only requests cancellation and does not wait for the tasks.
                foreach (Task task in m_taskQueList)
                {
                    CDtCreateImageArgs createImageArgs = m_taskInfoList[task];
                    bool isAlreadyCanceled = false;

                    if (createImageArgs.CancellationTokenSource != null)
                    {
                        try
                        {
                            // A token already canceled, or a source already disposed, counts as
                            // already canceled and is left out of the result; args with no token
                            // source are still reported.
                            if (!createImageArgs.CancellationTokenSource.IsCancellationRequested)
                            {
                                createImageArgs.CancellationTokenSource.Cancel();
                            }
                            else
                            {
                                isAlreadyCanceled = true;
                            }
                        }
                        catch (ObjectDisposedException)
                        {
                            isAlreadyCanceled = true;
                        }
                    }
                    if (!isAlreadyCanceled)
                    {
                        // The result lists only requests whose cancellation was newly requested by
                        // this call, in queue order.
                        cancelWorkItem.Add(createImageArgs);
                    }
                }
            }
            // 付箋イメージタスクキャンセル
            m_commonStatusViewModel.ImageCreator.CancelStickyNoteImageTask();

            // Before returning, sticky-note tasks are canceled through the view model's
            // ImageCreator, which blocks until those tasks finish; page image tasks are not
            // awaited.
            return cancelWorkItem;
        }

        /// <summary>
        /// 指定したタスクをキャンセルします。
        /// </summary>
        /// <param name="i_task">キャンセルするタスク</param>
        public void Cancel(Task i_task)
        {
            lock (m_taskQueRockObject)
            {
                // A task not in the dictionary, because it already completed and was removed or
                // was never queued here, is ignored.
                bool result = m_taskInfoList.ContainsKey(i_task);
                if (result)
                {
                    try
                    {
                        CDtCreateImageArgs createImageArgs = m_taskInfoList[i_task];
                        // Completion removes the entry and disposes its source under this same
                        // lock, so a tracked entry still holds its source; ObjectDisposedException
                        // is swallowed regardless.
                        createImageArgs.CancellationTokenSource.Cancel();
                    }
                    catch (ObjectDisposedException)
                    {
                        // Do nothing.
                    }
                }
            }
        }

        /// <summary>
        /// 現在のオブジェクトの情報を表す文字列を取得します。
        /// </summary>
        /// <returns>現在のオブジェクトの情報を表す文字列</returns>
        public override string ToString()
        {
            // Only wraps the base ToString; no request state is included.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} ", base.ToString());
        }

        /// <summary>
        /// 付箋アノテーションページイメージキャッシュデータ初期化処理
        /// </summary>
        internal void InitializeStickyNoteImageCache()
        {
            // Forwards to the sticky-note creator; no task tracking is involved in this or the
            // following cache helpers.
            m_stickyNoteImageCreator.InitializeCache();
        }

        /// <summary>
        /// 付箋アノテーションページイメージキャッシュデータ削除処理
        /// </summary>
        internal void RemoveStickyNoteImageCache(IList<int> i_removePageIndexes)
        {
            // The page index list is passed through unchanged to the sticky-note creator.
            m_stickyNoteImageCreator.RemoveCache(i_removePageIndexes);
        }

        /// <summary>
        /// ドキュメント外付箋存在確認処理
        /// </summary>
        /// <returns>存在判定</returns>
        /// <remarks>大量ページに存在しているかどうかの確認APIの利用を避けるため、呼び出し処理外に配置しています。</remarks>
        internal bool ExistOutsideStickyNoteInDocument()
        {
            // Answers from the sticky-note creator rather than querying each page of the document.
            return m_stickyNoteImageCreator.ExistOutsideStickyNoteInDocument();
        }

        /// <summary>
        /// 指定したページサイズで作成済みの付箋アノテーションページイメージリストを取得します。
        /// </summary>
        /// <param name="i_pageScale">取得対象の拡大率</param>
        /// <returns>取得したページインデックスリスト</returns>
        internal IEnumerable<int> GetCachedStickyNotePageIndex(double i_pageScale)
        {
            // Only pages cached at the given scale are returned, as decided by the sticky-note
            // creator.
            return m_stickyNoteImageCreator.GetCachedPageIndex(i_pageScale);
        }

        /// <summary>
        /// 付箋アノテーションページ情報取得処理
        /// </summary>
        /// <param name="i_pageIndex">取得対象のページインデックス</param>
        /// <param name="i_pageScale">イメージ要求拡大率</param>
        /// <returns>取得したページデータ</returns>
        internal CDtStickyNotePageData GetStickyNotePageData(int i_pageIndex, double i_pageScale)
        {
            // Looks up one page's sticky-note data for the given index and scale in the
            // sticky-note creator.
            return m_stickyNoteImageCreator.GetPageData(i_pageIndex, i_pageScale);
        }

        /// <summary>
        /// 付箋アノテーションページイメージキャッシュを追加する処理
        /// </summary>
        /// <param name="i_addPageIndexes">追加対象のページインデックスリスト</param>
        internal void AddPageIndex(IList<int> i_addPageIndexes)
        {
            // Keeps the sticky-note cache's page numbering in step with pages added to the
            // document.
            m_stickyNoteImageCreator.AddPageIndex(i_addPageIndexes);
        }

        /// <summary>
        /// 付箋アノテーションページイメージキャッシュを削除する処理
        /// </summary>
        /// <param name="i_removePageIndexes">削除対象のページインデックスリスト</param>
        internal void RemovePageIndex(IList<int> i_removePageIndexes)
        {
            // Keeps the sticky-note cache's page numbering in step with pages removed from the
            // document.
            m_stickyNoteImageCreator.RemovePageIndex(i_removePageIndexes);
        }

        /// <summary>
        /// 付箋アノテーションページイメージキャッシュを移動する処理
        /// </summary>
        /// <param name="i_oldPageIndexes">移動前ページインデックスリスト</param>
        /// <param name="i_newPageIndexes">移動後ページインデックスリスト</param>
        internal void MovePageIndex(IList<int> i_oldPageIndexes, IList<int> i_newPageIndexes)
        {
            // The two lists are passed as given; pairing old and new indexes is left to the
            // sticky-note creator.
            m_stickyNoteImageCreator.MovePageIndex(i_oldPageIndexes, i_newPageIndexes);
        }

        /// <summary>
        /// 付箋アノテーションキャッシュページ存在確認処理
        /// </summary>
        /// <returns>true:ページ存在予定　false:ページ存在なし予定</returns>
        public bool CheckStickyNoteImageCache()
        {
            // Delegates the cache check; the result tells whether sticky-note pages are expected.
            return m_stickyNoteImageCreator.CheckCache();
        }

        /// <summary>
        /// 付箋イメージ作成処理
        /// </summary>
        /// <param name="i_parameter">付箋イメージ作成パラメータ</param>
        internal void CreateStickyNoteImageAsync(CDtCreateStickyNoteImageParameter i_parameter)
        {
            // The parameter object receives a new token source each call, and it is also the
            // task's AsyncState, which CancelStickyNoteImageTask reads back to reach that source.
            try
            {
                CDtDefines.Logger.LogFunctionStart(CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_parameter);

                // タスクアクション作成
                Action<object> action = m_stickyNoteImageCreator.UpdateImage;

                // キャンセルトークン作成
                i_parameter.TokenSource = new CancellationTokenSource();

                // タスク生成
                Task task = new Task(action, i_parameter, i_parameter.TokenSource.Token, TaskCreationOptions.LongRunning);

                // 完了処理を登録
                task.ContinueWith(completeStickyNoteTask, TaskContinuationOptions.None);

                // タスクのキューを追加
                lock (m_stickyNoteTaskLockObject){
                    // Add and Start both happen inside the lock, so completeStickyNoteTask, which
                    // needs the lock, cannot remove the task before it is listed, and
                    // CancelStickyNoteImageTask never sees a listed task that has not been
                    // started.
                    m_stickyNoteTaskList.Add(task);
                    // タスク実行開始
                    task.Start(m_createScheduler);
                }
            }
            catch(OperationCanceledException)
            {
                //OperationCanceledExceptionは警告ログにしています。
                CDtDefines.Logger.LogWarning("付箋イメージ作成Taskがキャンセルされた");
                //スルー
            }
            finally
            {
                // OperationCanceledException from setup is only logged as a warning; other
                // exceptions propagate after this end log.
                CDtDefines.Logger.LogFunctionEnd(CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 付箋イメージ作成タスクキャンセル処理
        /// </summary>
        /// <returns>true:キャンセル完了 false:キャンセルなし</returns>
        internal bool CancelStickyNoteImageTask()
        {
            // Becomes true as soon as one task gets a new cancellation request.
            bool result = false;

            // 処理対象タスクリスト
            List<Task> targetList = new List<Task>();

            // タスクリストを走査
            lock (m_stickyNoteTaskLockObject)
            {
                // Each task whose state is a CDtCreateStickyNoteImageParameter, whose status is
                // not Canceled and whose token has no prior request is canceled and kept for
                // waiting; a task that already ran to completion but is still listed also passes
                // this test and is waited on harmlessly.
                foreach (Task task in m_stickyNoteTaskList){
                    try
                    {
                        // トークンを取得
                        var token = task.AsyncState as CDtCreateStickyNoteImageParameter;

                        // キャンセル済み、タスク情報null、キャンセル要求済みのいずれかが成立していたらskip
                        if (task.Status != TaskStatus.Canceled 
                            && null != token 
                            && !token.TokenSource.IsCancellationRequested)
                        {
                            // Any single newly canceled task makes the method report true.
                            result = true;

                            // 付箋イメージ作成中断
                            token.TokenSource.Cancel();

                            // Waiting is deferred until the lock is released, see below.
                            targetList.Add(task);
                        }
                    }
                    catch (ObjectDisposedException)
                    {
                        // Do nothing.
                    }
                    catch (AggregateException e)
                    {
                        // NOTE : OperationCanceledException 以外が発生した場合はログ出力
                        if (e.InnerException != null && !(e.InnerException is OperationCanceledException))
                        {
                            // Only the first inner exception is checked, and cancellation-type
                            // exceptions are not logged.
                            CDtDefines.Logger.LogErrorException(e.InnerException);
                        }
                    }
                    catch (Exception e)
                    {
                        // Other errors are logged and the loop moves to the next task;
                        // OutOfMemoryException alone is rethrown.
                        CDtDefines.Logger.LogErrorException(e);
                        if(e is OutOfMemoryException)
                        {
                            throw;
                        }
                    }
                }
            }

            // タスク完了待ち
            if (0 < targetList.Count)
            {
                // Waiting happens outside the lock, so completeStickyNoteTask can take the lock
                // and remove finished tasks while this thread waits.
                try
                {
                    // A canceled task makes WaitAll throw an AggregateException whose inner
                    // exception is a TaskCanceledException, a subclass of
                    // OperationCanceledException, so ordinary cancellation is not logged below.
                    Task.WaitAll(targetList.ToArray());
                }
                catch (AggregateException e)
                {
                    // NOTE : OperationCanceledException 以外が発生した場合はログ出力
                    if (e.InnerException != null && !(e.InnerException is OperationCanceledException))
                    {
                        // Only the first inner exception of the wait is examined.
                        CDtDefines.Logger.LogErrorException(e.InnerException);
                    }
                }
                catch (Exception e)
                {
                    // Errors other than AggregateException are logged; OutOfMemoryException is
                    // rethrown to the caller.
                    CDtDefines.Logger.LogErrorException(e);
                    if (e is OutOfMemoryException)
                    {
                        throw;
                    }
                }
            }

            // false means no sticky-note task needed canceling; the method has waited for every
            // task it did cancel.
            return result;
        }

        /// <summary>
        /// ページイメージ作成に必要なオブジェクトなどをクリーンアップする。
        /// </summary>
        internal void CleanUp()
        {
            //付箋イメージ非同期作成タスク終了
            try
            {
                // 付箋作成タスクキャンセル処理
                CancelStickyNoteImageTask();

                // Task変数の解放
                lock (this.m_stickyNoteTaskLockObject)
                {
                    // Tasks are disposed only after the cancel-and-wait, because Task.Dispose is
                    // only valid on a finished task; any left in the list are disposed and the
                    // list emptied. Page image tasks are not canceled here.
                    foreach (Task task in this.m_stickyNoteTaskList)
                    {
                        task.Dispose();
                    }

                    this.m_stickyNoteTaskList.Clear();
                }
            }
            catch (Exception e)
            {
                // A failure while stopping tasks is logged and teardown continues; only
                // OutOfMemoryException aborts it.
                CDtDefines.Logger.LogErrorException(e);
                if (e is OutOfMemoryException)
                {
                    throw;
                }
            }
            // 付箋イメージ作成クラス解放
            m_stickyNoteImageCreator.ImageChanged -= stickyNoteImageChanged;
            // The handler is removed first so no ImageChanged is forwarded while the sticky-note
            // creator cleans up.
            m_stickyNoteImageCreator.CleanUp();
        }

        /// <summary>
        /// 別スレッドで実行されるタスクアクションです。
        /// ページイメージを作成します。
        /// </summary>
        /// <param name="obj">CDtCreateImageArgsインスタンス</param>
        private void createImageTask(object obj)
        {
            // Runs on the limited scheduler; its outcome (ran, canceled or faulted) decides what
            // completeCreateImageTask logs.
            try
            {
                // メソッド開始ログ出力
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", obj);

                // Anything other than CDtCreateImageArgs leaves createImageInfo null.
                CDtCreateImageArgs createImageInfo = obj as CDtCreateImageArgs;
                // A request canceled while queued ends here without touching the document.
                // Rendering is then handed to the document model's scheduler with the request's
                // token source; any exception there, including a disposed source, sets Image to
                // null so no stale image is passed on.
                if (createImageInfo != null)
                {
                    // キャンセルされていたら、処理を終了
                    createImageInfo.CancellationTokenSource.Token.ThrowIfCancellationRequested();

                    // ドキュメントモデルのスケジューラでイメージを作成する。
                    try
                    {
                        // イメージ作成前にCancelToAsyncTaskAllメソッドが呼ばれた場合にObjectDisposedExceptionが発生する可能性があるので
                        // tryしている。
                        CDtModelTaskFactory.RunNew(createImageInfo.DocumentModel.TaskScheduler, getImage, createImageInfo, createImageInfo.CancellationTokenSource);
                    }
                    catch (Exception)
                    {
                        // 前回のイメージが表示されないように、Imageをnullにする。
                        createImageInfo.Image = null;
                    }
                }
                // This second cancellation check means a request canceled during rendering never
                // reaches its delegate; getImage swallows its own cancellation, so this is where
                // such a cancel turns the task into Canceled.
                if (createImageInfo.CompleteCreateImageAction != null)
                {
                    // キャンセルされていたら、処理を終了
                    createImageInfo.CancellationTokenSource.Token.ThrowIfCancellationRequested();
                    // The delegate gets a separate copy, including the token source and the scroll
                    // flag, and is called on this worker thread rather than the UI thread.
                    CDtImageCreateData createImageData = new CDtImageCreateData();
                    createImageData.Image = createImageInfo.Image;
                    createImageData.Warning = createImageInfo.Warning;
                    createImageData.CancellationTokenSource = createImageInfo.CancellationTokenSource;
                    createImageData.Scale = createImageInfo.Scale;
                    createImageData.StickyNotePageImageData = createImageInfo.StickyNotePageImageData;
                    createImageData.IsScrolled = createImageInfo.IsScrolled;
                    //それぞれのイメージを返却する。
                    createImageInfo.CompleteCreateImageAction(createImageData);
                }
            }
            catch (OperationCanceledException)
            {
                // ここで、OperationCanceledException例外のスローはスレッド終了にとって必須。
                // TaskClass.Statusの状態はTaskStatus.Canceledになり、Exception にセットされる。
                throw;
            }
            catch (Exception e)
            {
                // Cancellation is rethrown unlogged so the task ends Canceled; other exceptions
                // are logged and rethrown, leaving the task Faulted for the continuation to log.
                CDtDefines.Logger.LogErrorException(e);
                // 戻り先が無いのでスローする
                throw;
            }
            finally
            {
                // メソッド終了ログ出力
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 制御がタスクに返された際に呼び出されます。
        /// 例外が発生していた場合、処理の終了したタスクの収集を行います。
        /// </summary>
        /// <param name="i_task">制御が返されたタスク</param>
        private void completeCreateImageTask(Task i_task)
        {
            // Registered with TaskContinuationOptions.None, so it runs for every outcome of the
            // page image task.
            try
            {
                // メソッド開始ログ出力
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_task);

                Task taskInfo = i_task;
                // Cancellation and faults are recorded in target so they are logged once below.
                if (taskInfo != null)
                {
                    Task target = null;

                    // まだ完了していなかったらWaitして、終了を待つ
                    if (!taskInfo.IsCompleted)
                    {
                        // このWaitメソッドによりOperationCanceledExceptionの例外にもなりうる。
                        taskInfo.Wait();
                    }
                    // ActionFuncを実行中にThrowIfCancellationRequested()が実行されると例外が起こる。
                    if (taskInfo.IsCanceled)
                    {
                        // A task canceled by its token, whether before start or by
                        // ThrowIfCancellationRequested, is logged here.
                        target = taskInfo;
                    }

                    // 例外が起こっていた場合
                    if (taskInfo.IsFaulted)
                    {
                        // A faulted task carries the rethrown exception from createImageTask.
                        target = taskInfo;
                    }

                    if (target != null)
                    {
                        // The logged value is the task's Exception property.
                        CDtDefines.Logger.LogErrorException(target.Exception);
                    }

                    // タスク情報を、処理終了タスクとして格納
                    lock (m_taskQueRockObject)
                    {
                        // Task変数の解放
                        taskInfo.Dispose();

                        // Disposing is valid because the task has finished; removal is guarded by
                        // Contains so the dictionary is only read for tracked tasks.
                        bool result = m_taskQueList.Contains(taskInfo);
                        if (result)
                        {
                            // Once removed, the task no longer appears in CancelToAsyncTaskAll's
                            // walk.
                            m_taskQueList.Remove(taskInfo);

                            // 終了したタスクのタスク情報をロック領域内で取得して削除する
                            CDtCreateImageArgs createInfo = m_taskInfoList[taskInfo];
                            // After this, Cancel with this task finds no entry and does nothing.
                            m_taskInfoList.Remove(taskInfo);
                            // キャンセルトークン解放
                            if (createInfo != null)
                            {
                                // Disposing and nulling the source inside the lock keeps Cancel
                                // and CancelToAsyncTaskAll from seeing a tracked entry with a
                                // disposed source; reusing the args requires CreateAsync, which
                                // makes a new one.
                                createInfo.CancellationTokenSource.Dispose();
                                createInfo.CancellationTokenSource = null;
                            }
                        }
                    }
                }

                // 完了通知用ファンクションを実行
                if (NotifyCompleteCreatePageImage != null)
                {
                    // Raised once per finished task, whatever its outcome, on the continuation's
                    // thread.
                    NotifyCompleteCreatePageImage(this, new EventArgs());
                }
            }
            finally
            {
                // メソッド終了ログ出力
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ドキュメントモデルのスケジューラで実行されるアクションです。
        /// ページイメージを取得します。
        /// </summary>
        /// <param name="i_args">イメージ作成に必要な引数が格納された、CDtCreateImageArgsクラスインスタンス</param>
        private void getImage(object i_args)
        {
            // Also used by the synchronous path, where args has no token source.
            try
            {
                CDtCreateImageArgs args = i_args as CDtCreateImageArgs;
                // The document comes from the view model, not from args.DocumentModel.
                CDtDesktopDocumentModel documentModel = m_commonStatusViewModel.DocumentViewModel.DocumentModel;

                // With pagecount 5, Index 0 to 4 are rendered; Index 5 skips all work and leaves
                // args.Image as it was, which is null on the async path.
                int pagecount = documentModel.GetPageCount();

                // ページ数が0でない、且つ、指定ページインデックスがページ範囲内だったら
                if (pagecount > 0 && args.Index < pagecount)
                {
                    CancellationToken token = CancellationToken.None;
                    // With no token source the token stays CancellationToken.None and rendering
                    // cannot be canceled.
                    if (args.CancellationTokenSource != null)
                    {
                        token = args.CancellationTokenSource.Token;
                        token.ThrowIfCancellationRequested();
                    }

                    ImageSource retImage = null;
                    // The same request object, with index, scale, annotation and variable flags
                    // and token, is used for both the sticky-note preview and the plain page
                    // image.
                    var arg = new CDtGetPageImageArgs(args.Index, args.Scale, args.IsOutputAnnotation, args.IsOutputVariable, token);

                    // アノテーションとドキュメント外付箋アノテーションを重畳する場合は
                    // 付箋アノテーションページイメージ取得要求API
                    if (args.IsOutputAnnotation && args.IsOutputOutsideStickyNote)
                    {
                        // 付箋アノテーションページ画像生成対象判定
                        bool possible = documentModel.IsPossibleOutsideStickyNotePagePreview(arg.PageIndex);

                        // The preview is tried only when annotations and outside sticky notes are
                        // both requested and the document allows it for this page.
                        if (possible)
                        {
                            // ページプレビューイメージ取得
                            try
                            {
                                // If the preview call throws, the error is logged and the plain
                                // page image is used instead.
                                CDtStickyNotePagePreviewImageData previewdata = documentModel.GetStickyNotePageImage(arg);

                                if (null != previewdata)
                                {
                                    // A Crash flag in the preview warning adds
                                    // ManuscriptInvalidData; the OR keeps flags already set.
                                    if (previewdata.ImageWaring.HasFlag(DtPageImageWarning.Crash))
                                    {
                                        args.Warning |= DtImageWarning.ManuscriptInvalidData;
                                    }

                                    // StickyNotePageImageData is set only when the preview has an
                                    // image; otherwise the plain page path below runs.
                                    if (null != previewdata.Image)
                                    {
                                        args.StickyNotePageImageData = previewdata;

                                        retImage = previewdata.Image;
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                // NOTE 付箋アノテーションページ取得処理失敗原因が対象ページ取得処理にないため、
                                // 例外時のログ出力のみ行い、通常のページイメージ取得処理へ継続する
                                CDtDefines.Logger.LogErrorException(e);
                            }
                        }
                    }

                    // This local warning is filled only by GetPageImage; preview warnings were
                    // already written into args.Warning.
                    DtPageImageWarning warning = DtPageImageWarning.None;
                    {
                        // A preview image is used as returned; only the plain page image is frozen
                        // here.
                        if (retImage == null)
                        {
                            // Freezing makes the image readable from threads other than this one,
                            // such as the UI thread.
                            retImage = documentModel.GetPageImage(arg, ref warning);
                            // 生成したページイメージをフリーズさせている。注）このフリーズはデッドロック防止。
                            if (retImage != null) retImage.Freeze();
                        }
                    }

                    // Assigned even when null, so a failed render clears any previous image.
                    args.Image = retImage;
                    // Crash from the plain page path adds ManuscriptInvalidData to whatever the
                    // preview path set.
                    if (warning.HasFlag(DtPageImageWarning.Crash))
                    {
                        args.Warning |= DtImageWarning.ManuscriptInvalidData;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // NOTE 何もしない。
            }
            catch (CDtCancelDrawToMemoryException)
            {
                // NOTE 何もしない。
            }
            catch (Exception e)
            {
                // OperationCanceledException and CDtCancelDrawToMemoryException end rendering
                // silently; other errors are logged and swallowed, so in either case args.Image
                // keeps its prior value.
                CDtDefines.LogErrorException(e);
            }
        }

        /// <summary>
        /// 付箋イメージ作成タスク完了処理
        /// </summary>
        /// <param name="i_task">対象タスク</param>
        private void completeStickyNoteTask(Task i_task)
        {
            // タスクリストから削除
            lock (m_stickyNoteTaskLockObject)
            {
                // Task変数の解放
                i_task.Dispose();

                // The task is disposed first, which is valid because continuations run only after
                // it has finished, then removed only if still listed.
                if (m_stickyNoteTaskList.Contains(i_task))
                {
                    m_stickyNoteTaskList.Remove(i_task);
                }

            }

        }

        /// <summary>
        /// 付箋イメージ更新処理通知ハンドラ
        /// </summary>
        /// <param name="sender">呼び出し元</param>
        /// <param name="e">通知引数</param>
        private void stickyNoteImageChanged(object sender, CDtStickyNoteImageChangedEventArgs e)
        {
            // 通知
            if (StickyNoteImageChanged != null)
            {
                // The original sender and arguments are forwarded unchanged.
                StickyNoteImageChanged(sender, e);
            }
        }
    }
}
