/*
 * Builds sticky-note images on a background task, keeping at most one creation task in its list at
 * any time. The expected order is: construct with a document model, call Initialize to create the
 * image creator, then request images, read page data or subscribe to ImageChanged, and finally
 * call Terminate. While the creator field is null, these calls do nothing or return null. A new
 * request at the same zoom as the running task is ignored, while a request at a different zoom
 * cancels and waits for the running task before starting a new one. A static lock guards the task
 * list, so it is shared by every instance of this class.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Editor.Integrate.CommonUI.StickyNote;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Selnevel.elroVo.Editor.Integrate.Preview
{
    /// <summary>
    /// 付箋画像の作成タスク管理クラス
    /// </summary>
    internal class CDtStickyNoteImageTaskManager
    {
        #region メンバ変数

        private const string CLASS_NAME = "CDtStickyNoteImageTaskManager.";

        /// <summary>
        /// Detail level passed to every LogComment call in this class.
        /// </summary>
        private const int LOG_LEVEL = 2;

        /// <summary>
        /// Only used when Initialize creates the image creator.
        /// </summary>
        private Selnevel.elroVo.DocumentModel.DesktopDocumentModel.CDtDesktopDocumentModel m_modelInstance;
        /// <summary>
        /// Null before Initialize and after Terminate; every public method checks it before doing
        /// work.
        /// </summary>
        private Selnevel.elroVo.Editor.Integrate.CommonUI.StickyNote.CDtStickyNoteImageCreator m_imageCreator;


        /// <summary>
        /// 実行中の付箋画像作成タスク
        /// </summary>
        private List<CDtExecuteImageTask> m_imageTask;

        /// <summary>
        /// タスク用ロックオブジェクト
        /// </summary>
        private static object s_taskLockObject = new object();

        #endregion メンバ変数

        #region Event

        /// <summary>
        /// 付箋画像の作成成功時に発生するイベント
        /// </summary>
        public event EventHandler<CDtStickyNoteImageChangedEventArgs> ImageChanged
        {
            add
            {
                // Handlers added before Initialize are dropped without error and are not attached
                // later.
                if (null != m_imageCreator)
                {
                    m_imageCreator.ImageChanged += value;
                }
            }
            remove
            {
                if (null != m_imageCreator)
                {
                    m_imageCreator.ImageChanged -= value;
                }
            }
        }

        #endregion Event

        #region コンストラクタ・デストラクタ

        /// <summary>
        /// 初期化しないデフォルトコンストラクタを禁止する
        /// </summary>
        private CDtStickyNoteImageTaskManager()
        {
            // Runs for the public constructor too through the chained call, so the list is never
            // null.
            this.m_imageTask = new List<CDtExecuteImageTask>();
        }

        /// <summary>
        /// 初期化を行うコンストラクタ
        /// </summary>
        /// <param name="i_modelInstance">モデルインスタンス</param>
        public CDtStickyNoteImageTaskManager(CDtDesktopDocumentModel i_modelInstance)
            : this()
        {
            this.m_modelInstance = i_modelInstance;
        }

        #endregion コンストラクタ・デストラクタ

        #region Public Method

        /// <summary>
        /// 初期化処理
        /// </summary>
        public void Initialize()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(CLASS_NAME + CIwLogger.GetMethodName(nameof(Initialize)));

                // Calling Initialize again while a creator exists keeps the existing creator and
                // its cache.
                if (null == m_imageCreator)
                {
                    var tempDirectoryPath = CIwAppEnvironment.GetLocalTempPath("IntegratePreview");
                    m_imageCreator = new CDtStickyNoteImageCreator(this.m_modelInstance, tempDirectoryPath);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(CLASS_NAME + CIwLogger.GetMethodName(nameof(Initialize)));
            }
        }

        /// <summary>
        /// 後処理
        /// </summary>
        public void Terminate()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(CLASS_NAME + CIwLogger.GetMethodName(nameof(Terminate)));

                if (null != m_imageCreator)
                {
                    // Running tasks are cancelled and waited for before CleanUp, so they finish
                    // before the creator's resources are released.
                    CancelImageTask();
                    this.m_imageCreator.CleanUp();
                    this.m_imageCreator = null;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(CLASS_NAME + CIwLogger.GetMethodName(nameof(Terminate)));
            }
        }

        /// <summary>
        /// 付箋画像の作成（非同期）
        /// </summary>
        /// <param name="i_pageZoom">拡大率(0～1000)%</param>
        public void CreateImageAsync(int i_pageZoom)
        {
            // Requests made before Initialize or after Terminate are ignored.
            if (m_imageCreator != null)
            {
                // タスク用ロックオブジェクトロック
                lock (s_taskLockObject)
                {
                    // If the running task already uses this zoom, nothing new starts. For example,
                    // with a task at 100, a request for 100 does nothing, but a request for 150
                    // cancels it and starts a new one.
                    if (0 < this.m_imageTask.Count)
                    {
                        // 拡大率が異なる場合は作成中のタスクをキャンセルする
                        var task = from item in this.m_imageTask
                                   where item.PageZoom == i_pageZoom select item;
                        if (!task.Any())
                        {
                            CDtDefines.Logger.LogComment(LOG_LEVEL, "request other scale page image. cancel image task. (zoom:{0})", i_pageZoom);
                            this.CancelImageTask();
                        }
                    }

                    if (this.m_imageTask.Count == 0)
                    {
                        // タスク作成
                        CDtCreateStickyNoteImageParameter parameter = new CDtCreateStickyNoteImageParameter();
                        // The percentage becomes a scale factor, for example 150 becomes 1.5.
                        // CDtExecuteImageTask turns it back into 150 to compare zooms.
                        parameter.PageScale = (double)i_pageZoom * 0.01;
                        parameter.TokenSource = new CancellationTokenSource();
                        Action<object> updateAct = (param) =>
                        {
                            CDtDefines.Logger.LogComment(LOG_LEVEL, "start create image task. (page scale:{0})", parameter.PageScale);
                            m_imageCreator.UpdateImage(param);
                        };
                        // The parameter is passed as the task state so CDtExecuteImageTask can
                        // read it through AsyncState. Passing the token means a task cancelled
                        // before it starts never runs the action.
                        Task renderTask = new Task(updateAct, parameter, parameter.TokenSource.Token, TaskCreationOptions.LongRunning);
                        // The entry is added only after Start, but the continuation needs the lock
                        // held here, so it cannot remove the entry before it is added.
                        var imageTask = new CDtExecuteImageTask(renderTask);
                        // Runs whenever the task ends, whether completed, cancelled or faulted. It
                        // disposes the task and removes its entry under the same lock.
                        renderTask.ContinueWith((t) =>
                        {
                            lock (s_taskLockObject)
                            {
                                if (null != renderTask)
                                {
                                    CDtDefines.Logger.LogComment(LOG_LEVEL, "create 付箋 image task Dispose.");
                                    renderTask.Dispose();
                                    this.m_imageTask.Remove(imageTask);
                                    // Clearing the captured variable makes the null check skip
                                    // disposal if this block is reached again.
                                    renderTask = null;
                                }
                            }
                        });
                        // タスク実行
                        renderTask.Start();
                        // タスクリストに追加
                        this.m_imageTask.Add(imageTask);
                    }
                }
            }
        }

        /// <summary>
        /// 付箋キャッシュの初期化
        /// </summary>
        public void InitializeCache()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(CLASS_NAME + CIwLogger.GetMethodName(nameof(InitializeCache)));
                CDtDefines.Logger.LogComment(LOG_LEVEL, "clear 付箋 image cache.");
                // Does nothing if the creator has not been created.
                this.m_imageCreator?.InitializeCache();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(CLASS_NAME + CIwLogger.GetMethodName(nameof(InitializeCache)));
            }
        }

        /// <summary>
        /// 付箋画像データ情報を取得する
        /// </summary>
        /// <param name="i_pageIndex">ページ番号</param>
        /// <param name="i_pageZoom">拡大率</param>
        /// <returns>付箋画像データ情報</returns>
        public CDtStickyNotePageData GetPageData(int i_pageIndex, int i_pageZoom)
        {
            var page_scale = (double)i_pageZoom * 0.01;
            // Returns null when the manager is not initialized.
            return m_imageCreator?.GetPageData(i_pageIndex, page_scale);
        }

        /// <summary>
        /// 付箋画像の作成を中止（キャンセル）する
        /// </summary>
        /// <remarks>現在実行中のタスクをキャンセルし、付箋画像の作成が完了し
        /// ていないタスクに対し完了状態をキャンセルへ変更する</remarks>
        public void CancelImageTask()
        {
            // タスク用ロックオブジェクトロック
            lock (s_taskLockObject)
            {
                try
                {
                    foreach (CDtExecuteImageTask item in this.m_imageTask)
                    {
                        if (item != null)
                        {
                            var parameter = item.Parameter;
                            // Skips tasks that are already cancelled, have no parameter, or have
                            // had cancellation requested, so each task is cancelled and waited on
                            // at most once.
                            if ((item.ExecuteTask.Status != TaskStatus.Canceled)
                                && (parameter != null) && (!parameter.TokenSource.IsCancellationRequested))
                            {
                                CDtDefines.Logger.LogComment(LOG_LEVEL, "cancel start create 付箋 image task.");
                                parameter.TokenSource.Cancel();
                                try
                                {
                                    // This blocks while holding the lock, but it waits on the
                                    // render task itself, not on the continuation that needs the
                                    // lock.
                                    item.ExecuteTask.Wait();
                                }
                                catch (AggregateException ae)
                                {
                                    // The task has ended (cancelled or faulted); continue with the rest.
                                    CDtDefines.Logger.LogComment(LOG_LEVEL, "create 付箋 image task ended with exception. ({0})", ae.InnerException?.Message);
                                }

                                CDtDefines.Logger.LogComment(LOG_LEVEL, "cancel end create 付箋 image task.");
                            }
                        }
                    }
                    // The list is emptied even if a task could not be cancelled. A later
                    // continuation's Remove then finds no entry and leaves the list unchanged.
                    this.m_imageTask.Clear();
                }
                catch (ObjectDisposedException)
                {
                    //リソース解放完了しているなら、なにもしない。
                }
                catch (Exception e)
                {
                    // Other exceptions are logged and swallowed, except OutOfMemoryException,
                    // which is rethrown.
                    CDtDefines.Logger.LogErrorException(e);
                    if (e is OutOfMemoryException)
                    {
                        throw;
                    }
                }
            }
        }

        #endregion Public Method

        #region Inner Class

        /// <summary>
        /// 実行中の付箋画像作成タスク情報
        /// </summary>
        private class CDtExecuteImageTask
        {
            /// <summary>
            /// 実行タスク
            /// </summary>
            public Task ExecuteTask { get; set; }

            /// <summary>
            /// 付箋画像作成パラメータ
            /// </summary>
            public CDtCreateStickyNoteImageParameter Parameter { get; private set; }

            /// <summary>
            /// 拡大率(%)
            /// </summary>
            public int PageZoom { get; private set; }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="i_task">実行タスク</param>
            public CDtExecuteImageTask(Task i_task)
            {
                this.ExecuteTask = i_task;
                // Null when the task is null or its state is not a parameter object; PageZoom then
                // stays 0.
                this.Parameter = i_task?.AsyncState as CDtCreateStickyNoteImageParameter;
                if (this.Parameter != null)
                {
                    // Rounds the scale back to a percentage, for example 1.5 becomes 150, so it
                    // compares as an integer with the requested zoom.
                    this.PageZoom = (int)Math.Round(this.Parameter.PageScale * 100);
                }
            }
        }

        #endregion Inner Class
	}
}
