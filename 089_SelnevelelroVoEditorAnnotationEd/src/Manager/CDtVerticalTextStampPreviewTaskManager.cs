/*
 * Renders a vertical text stamp preview image on a thread-pool task and hands the resulting UI
 * element to a callback on the UI dispatcher. Only one render runs at a time. While m_currentArgs
 * is set, new requests are dropped, not queued. Cancel clears the pending arguments, waits for and
 * disposes the running task, and sets m_isCancel so the completion step skips the preview update.
 * The next run clears that flag again. Dispose calls Cancel once under a lock.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Manager
{
    /// <summary>
    /// 縦書きスタンププレビュー取得タスク管理クラス(v103以降)
    /// </summary>
    internal class CDtVerticalTextStampPreviewTaskManager : IDisposable
    {
        #region " メンバ変数 "
        /// <summary>
        /// Disposeメソッド呼び出しフラグ
        /// </summary>
        private bool m_disposed = false;
        /// <summary>
        /// UI実行オブジェクト
        /// </summary>
        private readonly System.Windows.Threading.Dispatcher m_uiDispatcher;
        /// <summary>
        /// ビューモデル
        /// </summary>
        private readonly CDtAnnotationStatusViewModel m_annotationStatusViewModel;
        /// <summary>
        /// プレビュー更新コールバック
        /// </summary>
        private readonly Action<System.Windows.UIElement> m_updateVerticalStampPreviewCallback;
        /// <summary>
        /// 実行中パラメータ
        /// </summary>
        private CDtVerticalTextStampAnnotationDrawArgs m_currentArgs;
        /// <summary>
        /// 実行中タスク
        /// </summary>
        private Task<BitmapImage> m_currentTask;
        /// <summary>
        /// 中断獲得フラグ
        /// </summary>
        private bool m_isCancel = false;
        #endregion
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtVerticalTextStampPreviewTaskManager()
        {
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_uiDispatcher">UI実行オブジェクト</param>
        /// <param name="i_callback">プレビュー更新コールバック</param>
        /// <param name="i_annotationStatusViewModel">ビューモデル</param>
        internal CDtVerticalTextStampPreviewTaskManager(System.Windows.Threading.Dispatcher i_uiDispatcher, Action<System.Windows.UIElement> i_callback, CDtAnnotationStatusViewModel i_annotationStatusViewModel)
        {
            this.m_uiDispatcher = i_uiDispatcher;
            this.m_updateVerticalStampPreviewCallback = i_callback;
            this.m_annotationStatusViewModel = i_annotationStatusViewModel;
        }

        #region IDisposable

        /// <summary>
        /// 破棄
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// バックグラウンドでプレビュー更新タスクを実行する
        /// </summary>
        /// <param name="i_args">縦書きスタンプ描画引数</param>
        internal void RunUpdateVerticalStampPreviewAsync(CDtVerticalTextStampAnnotationDrawArgs i_args)
        {
            // A null request is ignored and nothing is started.
            if (i_args == null)
            {
                return;
            }

            // A request that arrives while a render is running is discarded, so after two quick
            // calls only the first call's arguments get rendered.
            if (this.m_currentArgs == null)
            {
                this.m_currentArgs = i_args;
                // Fire-and-forget async void call: control returns here at its first await, and
                // errors inside it never reach this caller.
                updateVerticalStampPreviewAsync(this.m_currentArgs);
            }
        }

        /// <summary>
        /// 処理中止
        /// </summary>
        internal void Cancel()
        {
            // Clearing the arguments first allows a new run to start once Cancel returns.
            this.m_currentArgs = null;

            if (this.m_currentTask != null)
            {
                try
                {
                    // Blocks the calling thread until rendering ends; a faulted task surfaces as
                    // AggregateException, which is ignored.
                    this.m_currentTask.Wait();
                }
                catch (AggregateException)
                {
                    /* タスクが例外終了しても中止処理を続ける */
                }
                this.m_currentTask.Dispose();
                // Nulling this makes the running method's finally block see a different task and
                // mark itself cancelled.
                this.m_currentTask = null;
            }

            // Set after the wait so the UI step, which runs later, still sees it and skips the
            // update.
            this.m_isCancel = true;
        }

        #region IDisposable members

        /// <summary>
        /// 破棄
        /// </summary>
        /// <param name="i_disposing">Disposeメソッド呼び出しフラグ</param>
        protected virtual void Dispose(bool i_disposing)
        {
            // The lock together with m_disposed makes sure Cancel runs at most once even if
            // Dispose is called concurrently or repeatedly.
            lock (this)
            {
                if (this.m_disposed)
                {
                    return;
                }

                if (i_disposing)
                {
                    // 処理中止
                    Cancel();
                }

                // Mark as disposed.
                this.m_disposed = true;
            }
        }

        #endregion

        /// <summary>
        /// バックグラウンドでプレビュー更新タスクを実行する
        /// </summary>
        /// <param name="i_args">縦書きスタンプ描画引数</param>
        private async void updateVerticalStampPreviewAsync(CDtVerticalTextStampAnnotationDrawArgs i_args)
        {
            // Resetting the flag at the start of each run stops an earlier Cancel from suppressing
            // this new render.
            this.m_isCancel = false;
            BitmapImage result = null;
            Task<BitmapImage> task = null;
            bool cancelled = false;

            try
            {
                // The image is rendered by the view model on a thread-pool thread so the UI thread
                // stays free.
                task = Task.Run(() => this.m_annotationStatusViewModel.GetVerticalTextStampImage(i_args));
                // Stored so Cancel can wait for and dispose this task.
                this.m_currentTask = task;

                try
                {
                    // Any rendering exception is swallowed; result stays null and the UI step then
                    // does nothing.
                    result = await task;
                }
                catch (Exception)
                {
                    /* タスクが中断または例外発生しても終了処理へ*/
                }
            }
            finally
            {
                // This differs from task when Cancel has already waited on and disposed the task,
                // or a newer run has stored its own task.
                if (this.m_currentTask == task)
                {
                    // The task was awaited above, so it has completed and needs no wait here.
                    if (task != null)
                    {
                        task.Dispose();
                    }
                    this.m_currentTask = null;

                    // Clearing the arguments lets RunUpdateVerticalStampPreviewAsync accept the
                    // next request.
                    this.m_currentArgs = null;
                }
                else
                {
                    // Cancel or a newer run owns the task state now, so this run leaves
                    // m_currentTask and m_currentArgs alone.
                    cancelled = true;
                }
            }

            // Invoke runs the update synchronously on the dispatcher thread, because the WPF
            // element must be created and used on that thread.
            this.m_uiDispatcher.Invoke(new Action(() =>
            {
                // 中断要求または取得結果がnullなら、プレビュー更新しない
                if (cancelled || this.m_isCancel || result == null)
                {
                    return;
                }

                // Builds the preview element from the original arguments plus the rendered bitmap,
                // then passes it to the owner's callback.
                var uiElement = CDtAnnotationDrawer.GetVerticalTextStampAnnotationUIElement(i_args, result);
                this.m_updateVerticalStampPreviewCallback(uiElement);
            }));
        }
    }
}
