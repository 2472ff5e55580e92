/*
 * Renders preview page images on a dedicated worker thread. Callers enqueue CDtCreateImageData
 * with AddCreatePageQueue and then call StartCreatingImage, which sets the run event only when the
 * queue holds work. The worker takes the head item under a lock on m_syncEvents, skips pages
 * outside the preview area, asks the model wrapper manager for the image at the current zoom, and
 * raises CreateImageCompletedHandler on the worker thread. StopCreatingImage clears the run event
 * and flags a cancel, so the current head stays queued for a later run. Dispose stops the work,
 * signals exit, joins the thread and releases the handles.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Security.Permissions;
using Selnevel.elroVo.Editor.Integrate.DocumentModel;
using Selnevel.elroVo.Browser.View;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer
{
  /// <summary>
  /// プレビュー用イメージ作成クラス
  /// </summary>
  public class CDtPreviewImageCreator : IDisposable
  {
    #region 定数
    /// <summary>
    /// イベント名前
    /// </summary>
    private static readonly string CREATE_IMAGE_CANCEL_EVENT_NAME = "CreateImageCancelEvent" + Process.GetCurrentProcess().Id;

    /// <summary>
    /// スレッドを休ませる時間
    /// </summary>
    private const int INSERT_PAGES_WAIT_TIME = 100;
    #endregion

    #region メンバ変数

    /// <summary>
    /// Set in Dispose's finally block, so a second Dispose call skips cleanup.
    /// </summary>
    private bool m_isDisposed;

    /// <summary>
    /// 作成するイメージのキュー
    /// </summary>
    private Queue<CDtCreateImageData> m_createImageQueue;

    /// <summary>
    /// 別スレッドでサムネイル画像の作成を行う
    /// </summary>
    private Thread m_createThread;
    /// <summary>
    /// キャンセルイベント
    /// </summary>
    private EventWaitHandle m_cancelEvent;

    /// <summary>
    /// キャンセルフラグ
    /// </summary>
    private bool m_isCanceled;

    /// <summary>
    /// 同期イベント
    /// </summary>
    private CDtSynchronousEvents m_syncEvents;

    /// <summary>
    /// True from StopCreatingImage until the next StartCreatingImage; it is read through IsStopped
    /// under the same lock.
    /// </summary>
    private bool _isStopped;

    /// <summary>
    /// プレビューコンテナ管理クラス
    /// </summary>
    private CDtDesktopDocumentModelWrapperManager m_modelWrapperManager;

    /// <summary>
    /// Supplies the model wrapper manager and TempThumbnailViewer, whose ShowPreviewData and zoom
    /// the worker reads for each page.
    /// </summary>
    private CDtEditorPreviewManager m_editorPreviewManager;

    #endregion

    /// <summary>
    /// サムネイル画像作成
    /// </summary>
    public event EventHandler<CDtCreateImageCompletedEventArgs> CreateImageCompletedHandler;

    #region コンストラクタ

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="i_editorPreviewManager">エディタプレビューマネージャー</param>
    /// <exception cref="">Event名を作成する際の文字列が不正</exception>
    public CDtPreviewImageCreator(CDtEditorPreviewManager i_editorPreviewManager)
    {
      // The handle name includes the process id, so creators in one process open the same named
      // event while other processes get their own.
      m_cancelEvent = new EventWaitHandle(false, EventResetMode.ManualReset, CREATE_IMAGE_CANCEL_EVENT_NAME);
      m_createImageQueue = new Queue<CDtCreateImageData>();
      m_syncEvents = new CDtSynchronousEvents();
      m_createThread = new Thread(threadProcedure);
      m_createThread.Start();

      // A null manager is accepted and leaves both manager fields unset.
      if (i_editorPreviewManager != null)
      {
        m_editorPreviewManager = i_editorPreviewManager;
        m_modelWrapperManager = m_editorPreviewManager.ModelWrapperManager;
      }
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="i_wrapper">プレビュー情報を取得するためのドキュメントラッパー</param>
    /// <param name="i_editorPreviewManager">エディタプレビューマネージャのインスタンス</param>
    [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
    public CDtPreviewImageCreator(CDtDesktopDocumentModelWrapper i_wrapper, CDtEditorPreviewManager i_editorPreviewManager)
    {
      try
      {
        CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
        // A null i_wrapper throws ArgumentNullException before any handle or thread is created;
        // otherwise setup matches the other constructor, and the wrapper itself is not stored.
        if (i_wrapper != null)
        {
          m_cancelEvent = new EventWaitHandle(false, EventResetMode.ManualReset, CREATE_IMAGE_CANCEL_EVENT_NAME);
          m_createImageQueue = new Queue<CDtCreateImageData>();
          m_syncEvents = new CDtSynchronousEvents();
          m_createThread = new Thread(threadProcedure);
          m_createThread.Start();

          if (i_editorPreviewManager != null)
          {
            m_editorPreviewManager = i_editorPreviewManager;
            m_modelWrapperManager = m_editorPreviewManager.ModelWrapperManager;
          }
        }
        else
        {
          ArgumentNullException exception = new ArgumentNullException("i_wrapper");
          //引数がnullエラー
          CDtDefines.Logger.LogError("{0}", exception.Message);
          throw exception;
        }
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
      }
    }
    #endregion

    #region IDisposable メンバ

    /// <summary>
    /// リソース解放
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
    #endregion

    #region メソッド

    /// <summary>
    /// 作成するイメージをキューに登録
    /// リトライはこのメソッドを使用して登録する。
    /// </summary>
    /// <param name="i_createPage">作成するイメージの情報</param>
    /// <exception cref="System.Threading.AbandonedMutexException">作成したスレッドを正しく破棄しなかった</exception>
    /// <exception cref="System.Threading.WaitHandleCannotBeOpenedException"></exception>
    public void AddCreatePageQueue(CDtCreateImageData i_createPage)
    {
      try
      {
        CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "Argument1 = {0}", i_createPage);
        // RunEvent must already exist; this method does not set it, so queued work starts only
        // after StartCreatingImage.
        if (m_createImageQueue != null && m_syncEvents != null && m_syncEvents.RunEvent != null)
        {
          //複数のスレッドから操作されるためロックをかける
          lock (m_syncEvents)
          {
            // Items already in the queue, as judged by CDtCreateImageData.Equals, are not added
            // again; for example, adding A to [A] leaves [A].
            bool isExist = !m_createImageQueue.Contains(i_createPage);
            if (isExist)
            {
              m_createImageQueue.Enqueue(i_createPage);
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
        CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
      }
    }

    /// <summary>
    /// 作成するイメージのキューを取得
    /// </summary>
    /// <returns>イメージのキュー情報</returns>
    /// <exception cref="System.Threading.AbandonedMutexException"></exception>
    /// <exception cref="System.Threading.WaitHandleCannotBeOpenedException"></exception>
    public CDtCreateImageData[] GetCreatePageQueue()
    {
      CDtCreateImageData[] createImageDatas = null;
      try
      {
        CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
        if (m_createImageQueue != null && m_syncEvents != null)
        {
          //複数のスレッドから操作されるためロックをかける
          lock (m_syncEvents)
          {
            // Takes a snapshot in queue order, head first; later queue changes do not affect the
            // returned array, and an empty queue gives an empty array.
            createImageDatas = new CDtCreateImageData[m_createImageQueue.Count];
            m_createImageQueue.CopyTo(createImageDatas, 0);
          }
        }
        else
        {
          InvalidOperationException exception = new InvalidOperationException("インスタンスの状態が不正です");
          CDtDefines.Logger.LogError("{0}", exception.Message);
          throw exception;
        }
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
      }
      return createImageDatas;
    }

    /// <summary>
    /// 作成するイメージのキューをクリア
    /// </summary>
    /// <exception cref="System.Threading.AbandonedMutexException"></exception>
    /// <exception cref="System.Threading.WaitHandleCannotBeOpenedException"></exception>
    public void ClearCreatePageQueue()
    {
      try
      {
        CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
        if (m_createImageQueue != null && m_syncEvents != null)
        {
          //複数のスレッドから操作されるためロックをかける。
          lock (m_syncEvents)
          {
            m_createImageQueue.Clear();
            // The count is always 0 right after Clear, so the run event is reset whenever it
            // exists.
            if (m_createImageQueue.Count <= 0 && m_syncEvents.RunEvent != null)
            {
              m_syncEvents.RunEvent.Reset();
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
        CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
      }
    }

    /// <summary>
    /// 画像作成を中止する。
    /// </summary>
    /// <param name="i_waitStop">真：画像作成の中断完了を待機する。偽：画像作成の中止を要求するのみ。</param>
    /// <exception cref="System.Threading.AbandonedMutexException"></exception> 
    /// <exception cref="System.Threading.WaitHandleCannotBeOpenedException"></exception>
    public void StopCreatingImage(bool i_waitStop)
    {
      try
      {
        CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "Argument1 = {0}", i_waitStop);
        if (m_syncEvents != null && m_syncEvents.RunEvent != null && m_createImageQueue != null && m_cancelEvent != null)
        {
          //複数のスレッドから操作されるためロックをかける
          lock (m_syncEvents)
          {
            // The run event is reset while the lock is held, so this cannot interleave with the
            // worker's own reset and set decisions, which are also made under this lock.
            m_syncEvents.RunEvent.Reset();
            _isStopped = true;
            // The cancel flag is raised only when work is pending. The worker then leaves its
            // current head queued, marks its event args IsCanceled, and clears the flag again
            // afterwards.
            if (m_createImageQueue.Count > 0)
            {
              m_cancelEvent.Set();
              m_isCanceled = true;
            }
          }
          // DeadStop runs after the lock is released; the worker takes the same lock while
          // finishing its item.
          if (i_waitStop)
          {
            m_syncEvents.DeadStop();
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
        CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
      }
    }

    /// <summary>
    /// 画像作成を開始する。
    /// </summary>
    /// <exception cref="System.Threading.AbandonedMutexException"></exception> 
    /// <exception cref="System.Threading.WaitHandleCannotBeOpenedException"></exception>
    public void StartCreatingImage()
    {
      try
      {
        CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
        //スレッドが画像生成を中止してしまうとインスタンスが解放できないため
        if (m_syncEvents != null && m_syncEvents.RunEvent != null && m_createImageQueue != null && m_cancelEvent != null)
        {
          // A worker that has exited, for example after an exception escaped its outer loop, is
          // replaced with a new thread; a live one is reused.
          if (m_createThread != null && !m_createThread.IsAlive)
          {
            m_createThread = null;
            m_createThread = new Thread(threadProcedure);
            m_createThread.Start();
          }
          //複数のスレッドから操作されるためロックをかける
          lock (m_syncEvents)
          {
            // An empty queue leaves the run event unset, so calling Start before any Add leaves
            // the worker idle; _isStopped is cleared either way.
            if (m_createImageQueue.Count > 0)
            {
              m_syncEvents.RunEvent.Set();
            }
            _isStopped = false;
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
        CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
      }
    }

    #endregion

    #region プロパティ
    /// <summary>
    /// IsStopped プロパティ
    /// </summary>
    /// <value></value>
    public bool IsStopped
    {
      get
      {
        //複数のスレッドから操作されるためロックをかける
        lock (m_syncEvents)
        {
          // Read under the same lock that Start and Stop use when writing it.
          return _isStopped;
        }
      }
    }
    #endregion

    #region 内部処理

    /// <summary>
    /// [リソース解放処理]
    /// </summary>
    /// <param name="i_disposing"></param>
    /// <exception cref="System.Threading.AbandonedMutexException"></exception> 
    /// <exception cref="System.Threading.WaitHandleCannotBeOpenedException"></exception>
    protected virtual void Dispose(bool i_disposing)
    {

      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
        // Only an explicit Dispose does work; the false path reaches the finally block and only
        // marks the object disposed.
        if (i_disposing == true) //true：Dispose()  false：デストラクタによるDisposeメソッドの呼び出し
        {
          if (false == m_isDisposed)
          {
            if (m_createThread != null && m_syncEvents != null && m_syncEvents.ExitThreadEvent != null && m_cancelEvent != null)
            {
              // Passes true, so StopCreatingImage calls DeadStop before the exit event is
              // signalled.
              StopCreatingImage(true);

              //複数のスレッドから操作されるためロックをかける
              lock (m_syncEvents)
              {
                m_syncEvents.ExitThreadEvent.Set();
              }

              // Join comes before disposing m_syncEvents and closing m_cancelEvent, because the
              // worker locks and uses these objects until its loop ends.
              m_createThread.Join();

              //複数のスレッドから操作されるためロックをかける
              lock (m_syncEvents)
              {
                m_syncEvents.Dispose();
                m_cancelEvent.Close();
              }
            }
          }
        }
      }
      finally
      {
        // Set in the finally block, so even a failed cleanup is not retried by a later Dispose.
        m_isDisposed = true;
        CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
      }
    }

    [SuppressMessage("Microsoft.Reliability", "CA2000:RemoveCallsToDisposeOnLocalsOfDisposableTypes")]
    private void threadProcedure()
    {
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
        // This exception is caught by the outer catch below, so the thread logs it and ends;
        // StartCreatingImage can start a new one.
        if (m_syncEvents == null)
        {
          InvalidOperationException exception = new InvalidOperationException();
          CDtDefines.Logger.LogError("{0}", exception.Message);
          throw exception;
        }
        // Each pass handles at most the head item; the loop continues while WaitRun returns true.
        while (m_syncEvents.WaitRun())
        {
          //次行で例外が発生しても画像生成終了イベントが発生するように。
          CDtCreateImageCompletedEventArgs eventArgs = null;
          try
          {
            bool isExistQueue = false;
            CDtCreateImageData createPage = null;
            int pageIndex = 0;
            if (m_createImageQueue != null)
            {
              //複数のスレッドから操作されるためロックをかける
              lock (m_syncEvents)
              {
                if (m_createImageQueue.Count > 0)
                {
                  // Peek, not Dequeue: the item stays at the head while it renders, so a cancel or
                  // queue change made in the meantime can be detected afterwards.
                  createPage = m_createImageQueue.Peek();
                  //ここで取得したインデックスは
                  //全て取得した後にキューのループで挿入、削除完了時に利用される。
                  pageIndex = createPage.ImageIndex;
                  //プレビューページを示す情報を使って画像生成をスキップするか調べます。
                  createPage.IsCreateSkip = !(createPage.PreviewItemData.IsWithinPreviewArea);
                  // Pages outside the preview area get no image and no event args, and are later
                  // dequeued like rendered ones.
                  isExistQueue = !(createPage.IsCreateSkip);
                }
              }
              bool isDequeue = true;
              if (isExistQueue)
              {
                bool isFailed = false;
                //表示していないページ(表示しないページ)であれば画像生成せず境界外と表現
                if (!(0 > pageIndex))
                {
                  Exception ex = null;
                  try
                  {
                    eventArgs = new CDtCreateImageCompletedEventArgs();
                    eventArgs.PageIndex = pageIndex;
                    eventArgs.PreviewItemData = createPage.PreviewItemData;
                    //プレビュー本体画面のコンテナ管理オブジェクトを取得する。
                    CDtMainWindow originalViewer = m_editorPreviewManager.TempThumbnailViewer;
                    CDtShowPreviewData showPreviewData = null;
                    CDtZoomSliderData zoomSliderData = null;
                    //プレビュー本体画面情報があるならば、画像生成に必要な情報を取得する。
                    if (originalViewer != null)
                    {
                      showPreviewData = originalViewer.ShowPreviewData;
                      zoomSliderData = originalViewer.m_controlToolBar.ZoomSliderData;
                    }
                    if (showPreviewData != null && zoomSliderData != null)
                    {
                      if (showPreviewData.IsSupportablePageSize(pageIndex - 1))
                      {
                        DtPageImageWarning pageImageWarning = DtPageImageWarning.None;
                        // Renders at the zoom slider's current value and passes the preview cancel
                        // request along.
                        eventArgs.Image = m_modelWrapperManager.GetPageImage(showPreviewData.Wrapper, DtDocumentUsageMode.Preview,
                          pageIndex, zoomSliderData.Zoom,
                          ref pageImageWarning, showPreviewData.PreviewCancelRequest);
                        // The out-of-memory warning shows a message box only when the wrapper
                        // reports it as the first such warning, not once for every page.
                        if (pageImageWarning == DtPageImageWarning.NotSufficientMemoryStop && showPreviewData.Wrapper.IsFirstImageWarning(pageImageWarning))
                        {
                          CDtBrowserProcessManager.ShowMessageBox(showPreviewData.LibraryFilePath,
                            showPreviewData.PreviewWindowType, "MG_FLV_0319");
                        }
                      }
                      else
                      {
                        isFailed = true;
                      }
                    }
                  }
                  catch (Exception exception)
                  {
                    // Any rendering exception becomes IsFailed on the event args, and the loop
                    // continues with the next pass.
                    CDtDefines.Logger.LogErrorException(exception);
                    isFailed = true;
                  }
                  if (eventArgs != null)
                  {
                    eventArgs.IsFailed = isFailed;
                    eventArgs.Exception = ex;
                  }
                }
              }
              //複数のスレッドから操作されるためロックをかける
              lock (m_syncEvents)
              {
                // The result is marked canceled when StopCreatingImage ran during rendering, so
                // handlers can ignore output from a cancelled run.
                if (eventArgs != null && m_isCanceled)
                {
                  eventArgs.IsCanceled = true;
                }
              }
              //画像の作成が終了した時に発生させるイベントを呼び出し
              if (CreateImageCompletedHandler != null && eventArgs != null)
              {
                // Raised on this worker thread, outside the lock, so handlers must not assume they
                // run on the UI thread and can call the queue methods without blocking on this
                // lock.
                CreateImageCompletedHandler(this, eventArgs);
              }
              bool isRetry = false;

              //削除操作されていなければキューから削除する。
              //複数のスレッドから操作されるためロックをかける
              lock (m_syncEvents)
              {
                if (m_createImageQueue.Count > 0)
                {
                  CDtCreateImageData dequeued = m_createImageQueue.Peek();
                  // Dequeues only if the head is still the rendered item and no cancel arrived.
                  // For example, if A was rendered from [A,B] but a Clear and then Add C happened
                  // during rendering, the head is C, which is left for the next pass.
                  if (dequeued.Equals(createPage) && !m_isCanceled)
                  {
                    if (!isDequeue)
                    {
                      isRetry = true;
                    }
                    else
                    {
                      m_createImageQueue.Dequeue();
                    }
                  }
                  //スキップじゃなくても、失敗例外がオーバーフローメモリーだった場合は
                  //何回再起的に処理しても失敗なので、デキューしてキューの処理がビジーすることを回避する。
                  else if (isExistQueue && eventArgs.Exception != null)
                  {
                    if (dequeued.Equals(createPage))
                    {
                      if (eventArgs.Exception.GetType().Equals(typeof(OutOfMemoryException))
                        && !(eventArgs.IsRetrying))
                      {
                        m_createImageQueue.Dequeue();
                      }
                    }
                  }
                }
                // Resets the run event once the queue is empty, so the worker goes idle until
                // StartCreatingImage sets it again.
                if (m_createImageQueue.Count <= 0 && !isRetry)
                {
                  m_syncEvents.RunEvent.Reset();
                }
              }
              //スキップフラグが経っていたら次行で例外が出ないように少し待ちます。
              if (isRetry)
              {
                Thread.Sleep(INSERT_PAGES_WAIT_TIME);
              }
            }
            //复数スレッドから操作されるためロックをかける
            lock (m_syncEvents)
            {
              // Clears the cancel flag and event after each item, so the next run after
              // StartCreatingImage is not reported as canceled.
              if (m_isCanceled)
              {
                m_cancelEvent.Reset();
                m_isCanceled = false;
              }
            }
          }
          catch (Exception exception)
          {
            // An exception in a pass is logged, marks any event args as failed and canceled, and
            // the handler is raised; the while loop then continues.
            CDtDefines.Logger.LogErrorException(exception);
            if (eventArgs != null)
            {
              eventArgs.IsFailed = true;
              eventArgs.IsCanceled = true;
              eventArgs.Exception = exception;
            }
            CreateImageCompletedHandler(this, eventArgs);
          }
        }
      }
      catch (Exception exception)
      {
        // Exceptions that reach here end the worker thread after being logged.
        CDtDefines.Logger.LogErrorException(exception);
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
      }
    }
    #endregion
  }
}
