/*
 * Runs preview work for one preview pane on a single background worker thread in single-threaded
 * apartment (STA) mode. Callers queue requests through Enqueue, which holds m_threadLock while it
 * starts a worker if none is running or the last one has ended, and then adds the request to the
 * pane's queue manager. The worker's requestLoop takes requests one at a time. It handles each
 * according to its request kind until it has handled one marked IsLast. endRequestLoop then
 * records the end and starts a new worker if requests are still waiting. RequestPreview decides
 * TurnPage and posts a cancel before the preview, and initializePreview resets the pane's
 * controls, sending the reset to the window's dispatcher when it is called from the worker.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.iW.Common.Library.Log;
using System.Windows;
using System.IO;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    ///     プレビュー要求マネージャクラス
    /// </summary>
    /// <remarks>
    /// <para>
    /// プレビュー要求を管理する。
    /// </para>
    /// </remarks>
    public class CDtPreviewRequestManager
    {
        #region variable

        /// <summary>
        /// プレビュー要求を実行するスレッド
        /// </summary>
        private volatile Thread m_previewThread;

        /// <summary>
        /// プレビューペイン
        /// </summary>
        private CDtPreviewPane m_previewPane;

        /// <summary>
        /// コントロールマネージャ
        /// </summary>
        private CDtPreviewControlManager m_previewControlManager;

        /// <summary>
        /// Guards thread start and the loop's decision to end.
        /// </summary>
        private readonly object m_threadLock = new object();

        /// <summary>
        /// True once the current loop has decided to end.
        /// </summary>
        private bool m_isLoopEnded;

        #endregion

        #region Property

        /// <summary>
        /// プレビュースレッドを取得します。
        /// </summary>
        /// <value>プレビュースレッド</value>
        public Thread PreviewThread
        {
            get
            {
                // The thread may already have finished; the next Enqueue replaces it through
                // startRequestThread.
                return m_previewThread;
            }
        }

        /// <summary>
        /// コントロールマネージャを取得します。
        /// </summary>
        /// <value>コントロールマネージャ</value>
        public CDtPreviewControlManager ControlManager
        {
            get
            {
                return m_previewControlManager;
            }
        }

        #endregion

        #region constructor
        /// <summary>
        ///     CDtPreviewRequestのコンストラクタです。
        /// </summary>
        /// <param name="i_previewPane">プレビューペイン</param>
        public CDtPreviewRequestManager(CDtPreviewPane i_previewPane)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
                // The control manager created below is given this same pane, so both objects work
                // on the pane's queue, preview info and control data.
                if (null == i_previewPane)
                {
                    i_previewPane = CDtBrowserUtility.ValidateArgument<CDtPreviewPane>(i_previewPane, "i_previewPane");
                }
                // プレビューペイン
                this.m_previewPane = i_previewPane;
                // プレビューファクトリクラス
                this.m_previewControlManager = new CDtPreviewControlManager(this.m_previewPane);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }
        #endregion

        #region method


        /// <summary>
        /// スレッドにプレビュー要求を設定する。
        /// </summary>
        /// <param name="i_args">プレビュー要求</param>
        public void Enqueue(CDtPreviewArgs i_args)
        {
            // Starting the worker and queuing the request share one lock with endRequestLoop. A
            // request queued after IsLast is therefore still picked up. Example: the loop has
            // handled IsLast but has not reached endRequestLoop yet. Enqueue sees a live thread
            // whose loop has not ended, so it starts nothing and only queues. endRequestLoop then
            // finds the queue non-empty and starts a new worker.
            lock (this.m_threadLock)
            {
                // スレッドの作成
                this.startRequestThread();

                // The request goes into the queue that the pane owns, which is the queue
                // requestLoop reads through Dequeue.
                this.m_previewPane.QueueManager.Enqueue(i_args);
            }

        }

        /// <summary>
        /// プレビュー要求を実行するスレッドを開始します
        /// </summary>
        private void startRequestThread()
        {
            // Enqueue and endRequestLoop are the only callers, and both hold m_threadLock. A new
            // worker is created when there is no thread yet, when the old thread has exited, or
            // when its loop has already decided to end while the thread is still running its
            // finally block.
            if (this.m_previewThread == null || this.m_previewThread.IsAlive == false || this.m_isLoopEnded)
            {
                this.m_previewThread = null;
                this.m_isLoopEnded = false;

                this.m_previewThread = new Thread(new ParameterizedThreadStart(requestLoop));

                // The worker runs in a single-threaded apartment and as a background thread, so it
                // does not keep the process running once the foreground threads end.
                this.m_previewThread.SetApartmentState(ApartmentState.STA);
                this.m_previewThread.IsBackground = true;
                this.m_previewThread.Start();

                // The flags are cleared after Start, so each new worker begins with the pane's
                // cancelling and busy state reset, whatever the previous loop left behind.
                this.m_previewPane.PreviewInfo.IsCanceling = false;
                this.m_previewPane.PreviewInfo.IsBusy = false;
            }
        }

        /// <summary>
        /// スレッドで実行されるプレビューメソッドです。
        /// </summary>
        /// <param name="i_parameter">実行するプレビュー種別</param>
        private void requestLoop(object i_parameter)
        {
            // This is set only when the do-while exits normally. It tells endRequestLoop whether
            // it may start a new worker for requests that are still waiting.
            bool isLastHandled = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("requestLoop"));
                // True only while the previous request handled was a Preview, because every other
                // branch clears it. Example: for Preview then Preview, the second runs
                // initializePreview and CancelPreview before ShowPreview. For Preview, Zoom,
                // Preview, the second Preview is shown without them.
                bool isInitialized = false;

                CDtPreviewArgs request;

                // The loop ends only after it handles a request with IsLast set, or when an
                // exception escapes. In both cases the next Enqueue starts a new thread; after
                // IsLast, a request queued meanwhile gets one at once.
                do
                {
                    // Requests are handled strictly in queue order, one after another, on this
                    // worker thread.
                    request = this.m_previewPane.QueueManager.Dequeue();
                    // The request kinds are tested in turn. Every branch except Preview ends with
                    // isInitialized set to false.
                    if (request.Request.Equals(DtPreviewRequest.Preview))
                    {
                        // プレビューを実行する
                        // 初期化実行済みならキャンセル処理を追加する
                        if (isInitialized)
                        {
                            // The earlier preview is cleared before the new one. initializePreview
                            // called with Preview sends the UI reset to the window's dispatcher
                            // and waits for it. The control manager then cancels the running
                            // preview using this same request.
                            this.initializePreview(request.Request);
                            ControlManager.CancelPreview(request);
                        }
                        // The flag is raised after ShowPreview returns, so it is set even when
                        // this is the first Preview of the loop.
                        this.ControlManager.ShowPreview(request);

                        // 初期化済みフラグを立てる
                        isInitialized = true;
                    }
                    else if (request.Request.Equals(DtPreviewRequest.Zoom))
                    {
                        // ズーム処理を実行する
                        this.ControlManager.ExecuteZoom(request);
						// 初期化済みフラグを落とす
						isInitialized = false;
                    }
                    else if (request.Request.Equals(DtPreviewRequest.Rotate))
                    {
                        // 回転値を保存して以下が呼ばれているためフィールドに設定
                        this.m_previewPane.ControlData.RotateAngle = request.Rotate;
                        // ズームコントロールに回転値を渡し画像を回転させる
                        this.ControlManager.ExecuteZoom(request);
                        // 初期化済みフラグを落とす
                        isInitialized = false;
                    }
                    else if (request.Request.Equals(DtPreviewRequest.Cancel))
                    {
                        // プレビューをキャンセルする（初期化は要求時に実行済み）
                        this.ControlManager.CancelPreview(request);

                        // 初期化済みフラグを落とす
                        isInitialized = false;
                    }
                    else if (request.Request.Equals(DtPreviewRequest.LoadingPreCancel) ||
                        request.Request.Equals(DtPreviewRequest.RequestCancel))
                    {
                        // プレビューをキャンセルする
                        this.initializePreview(request.Request);
                        // Unlike Cancel, these kinds are not reset by requestPreviewCancelCore
                        // before they are queued. The reset therefore happens here, through the
                        // dispatcher, before CancelPreview. A plain Cancel was already reset on
                        // the caller's thread.
                        this.ControlManager.CancelPreview(request);

                        // 初期化済みフラグを落とす
                        isInitialized = false;
                    }
                    else if (request.Request.Equals(DtPreviewRequest.Thumbnail))
                    {
                        var param = request.GetArgs();
                        // The thumbnail is applied only when exactly one argument is present. A
                        // value that is not an ImageSource reaches SetThumbnail as null because of
                        // the as cast.
                        if (null != param && 1 == param.Length)
                        {
                            // サムネイルを設定する
                            this.ControlManager.SetThumbnail(param[0] as System.Windows.Media.ImageSource);
                        }
                        // 初期化済みフラグを落とす
                        isInitialized = false;
                    }
                    else if (request.Request.Equals(DtPreviewRequest.Message))
                    {
                        var param = request.GetArgs();
                        // With exactly one argument, that argument is passed as message data,
                        // which is null if it is not a CDtMessageData. With no arguments or
                        // several, the message is shown from the display type and file path alone.
                        if (null != param && 1 == param.Length)
                        {
                            // エラーメッセージを表示する。
                            this.ControlManager.DisplayMessage(request.DisplayType, request.FilePath, param[0] as CDtMessageData);
                        }
                        else
                        {
                            // エラーメッセージを表示する。
                            this.ControlManager.DisplayMessage(request.DisplayType, request.FilePath);
                        }

                        // 初期化済みフラグを落とす
                        isInitialized = false;
                    }
                    else if (request.Request.Equals(DtPreviewRequest.ChangeEditMode))
                    {
                        // プレビューの編集モードを変更する
                        this.m_previewPane.PreviewCommon.SetIsEditPreview(request);
                        // 初期化済みフラグを落とす
                        isInitialized = false;
                    }
                    else
                    {
                        // Unknown kinds are logged and skipped. The loop goes on unless this
                        // request is marked IsLast.
                        CDtDefines.Logger.LogError("Invalid preview request. Type={0}", request.Request);
                        // 初期化済みフラグを落とす
                        isInitialized = false;
                    }
                }
                while (!request.IsLast);
                isLastHandled = true;
            }
            catch (Exception ex)
            {
                // An exception from any handler ends both the loop and the thread. Requests still
                // in the queue wait for the next Enqueue, which sees m_isLoopEnded and starts a
                // new worker.
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
				// This runs on every exit from the loop, normal or by exception, before the end is
				// recorded under the lock.
				this.m_previewPane.PreviewCommon.InitializePluginInformation();
                this.endRequestLoop(isLastHandled);
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("requestLoop"));
            }
        }

        /// <summary>
        /// Marks the request loop as ended under the lock. After IsLast, a request queued while
        /// the loop was ending gets a new thread here; a later Enqueue starts one itself.
        /// </summary>
        /// <param name="i_isLastHandled">whether the loop ended on a request with IsLast</param>
        private void endRequestLoop(bool i_isLastHandled)
        {
            lock (this.m_threadLock)
            {
                // Once this is set, the next startRequestThread creates a new thread even though
                // this one is still alive, finishing its finally block.
                this.m_isLoopEnded = true;
                // A new worker is started here only after a normal IsLast exit. After an
                // exception, the waiting requests are left for the next Enqueue. The new thread is
                // started while this thread still holds the lock.
                if (i_isLastHandled && this.m_previewPane.QueueManager.CheckExistsQueue())
                {
                    this.startRequestThread();
                }
            }
        }

        /// <summary>
        /// プレビューリクエストを呼び出します。
        /// </summary>
        /// <param name="i_previewCancelType">プレビューキャンセル種別</param>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_pageNum">ページ番号</param>
        /// <param name="i_magnification">倍率指定</param>
        /// <param name="i_zoom">倍率指定の倍率</param>
        /// <param name="i_targetItem">対象ビューアイテム</param>
        /// <param name="i_rootItem">対象ビューアイテムのルート</param>
        /// <param name="i_isFocus">フォーカスされているアイテムかどうか</param>
        /// <param name="i_canUpload">利用者情報シート印刷実行可否をあらわすフラグ</param>
        public void RequestPreview(DtPreviewCancelType i_previewCancelType, string i_filePath, int i_pageNum,
            DtZoomSettingType i_magnification, int i_zoom, IDtViewItemInfo i_targetItem, IDtViewItemInfo i_rootItem,
            bool i_isFocus, bool i_canUpload,bool isGrouping)
        {
            CDtPreviewArgs args = null;
            if (isGrouping)
            {
                // A grouping request uses CDtGroupingPreviewArgs. Both argument types receive the
                // same fields set below.
                args = new CDtGroupingPreviewArgs(DtPreviewRequest.Preview, this.m_previewPane.WindowKind);
            }
            else
            {
                args = new CDtPreviewArgs(DtPreviewRequest.Preview, this.m_previewPane.WindowKind);
            }

            args.PreviewCancelType = i_previewCancelType;
            args.FilePath = i_filePath;
            // The request carries a one-element page list. A page of 0 is accepted here and
            // normalised in RequestPreview(CDtPreviewArgs).
            args.SetPageNumberList(new List<int> { i_pageNum });
            args.ZoomType = i_magnification;
            args.Zoom = i_zoom;
            args.TargetItem = i_targetItem;
            args.RootItem = i_rootItem;
            args.IsFocus = i_isFocus;
            args.CanUpload = i_canUpload;
            // The Preview request is not queued directly: it goes through the overload below,
            // which may cancel instead of queuing.
            this.RequestPreview(args);
        }

        /// <summary>
        /// プレビューリクエストを呼び出します。
        /// </summary>
        /// <param name="i_args">プレビュー引数情報</param>
        public void RequestPreview(CDtPreviewArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("RequestPreview"));

                if (null == i_args)
                {
                    i_args = CDtBrowserUtility.ValidateArgument<CDtPreviewArgs>(i_args, "i_args");
                }

                // プレビューの編集モードを判定する。
                IDtBrowserWindow browserWindow = this.m_previewPane.ControlData.Window as IDtBrowserWindow;
                // If the browser window is in edit mode, and the file is not recognised by
                // CheckPreivewPlugin but has preview handler information, nothing is queued for
                // this preview. A Cancel with ViewItemMenu is posted instead and the method
                // returns.
                if (null != browserWindow)
                {
                    // プレビューの編集モードの場合
                    CDtEditBox editBoxControl = browserWindow.EditBoxControl as CDtEditBox;
                    if (null != editBoxControl)
                    {
                        if (editBoxControl.IsInEditMode)
                        {
                            // プラグインから取得した一時ファイルパスでなければ、編集モードを終了する
                            if (!this.m_previewPane.ControlData.PreviewItemManager.CheckPreivewPlugin(i_args.FilePath, this.m_previewPane.ControlData.PlugInManager))
                            {
                                // プレビューハンドラの情報がある場合
                                if (CDtPreviewItemManager.ExistPreviewHandlerKey(i_args.FilePath))
                                {
                                    // プレビューをキャンセルする
                                    this.RequestPreviewCancel(DtPreviewCancelType.ViewItemMenu, string.Empty);
                                    return;
                                }
                            }
                        }
                    }
                }

                // Page 0 means no page was given. Only PDF files keep 0; every other file becomes
                // page 1. Indexing [0] needs at least one entry in PageNumberList.
                if (i_args.PageNumberList[0] == 0 && !CDtBrowserCheckUtility.IsPdf(Path.GetExtension(i_args.FilePath)))
                {
                    // PDFファイル以外の場合、ページ番号はデフォルト値(１）で設定する
                    i_args.SetPageNumberList(new List<int> { 1 });
                }
                // TurnPage records whether this request only changes the page of the file already
                // shown. It decides whether a RequestCancel is queued and how
                // initializePluginPreview resets the pane. Example: while a.pdf is shown, A.PDF
                // page 1 gives true because the comparison ignores case. b.docx page 0 becomes
                // page 1 and gives false. Any page of 2 or more gives true.
                if (i_args.PageNumberList[0] == 0 || i_args.PageNumberList[0] == 1)
                {
                    // ページ番号指定なし（複数選択時は対象外）の場合
                    // 又はページ番号１ページめの場合
                    // 現在プレビューファイルがある場合
                    if (this.m_previewPane.PreviewInfo.Exists)
                    {
                        // プレビューファイルのパスを比較する。
                        // 大文字小文字は区別しない
                        this.m_previewPane.ControlData.TurnPage = i_args.FilePath.Equals(
                            this.m_previewPane.PreviewInfo.FilePath, StringComparison.OrdinalIgnoreCase);
                    }
                    // 現在プレビューファイルがない場合
                    else
                    {
                        // リロードの判断を行わない
                        this.m_previewPane.ControlData.TurnPage = false;

                    }
                }
                else
                {
                    // ページ番号が2ページ以上の場合は
                    // ページめくりとみなす
                    // PDF in PDFの場合に条件を満たす
                    this.m_previewPane.ControlData.TurnPage = true;

                }

                // IsFocus is stored before the cancel, because initializePluginPreview reads it on
                // a page turn to decide whether to save the focused control. A RequestCancel is
                // then posted, and the Preview itself is queued only when PreviewCancelType is
                // None.
                this.m_previewPane.ControlData.IsFocus = i_args.IsFocus;

                // プレビュー要求をスレッドにキューイングする前に、スレッドで実行中の処理
                // があればキャンセルを行う（プレビュー要求はキャンセルしない）
                this.requestPreviewCancelCore(i_args.PreviewCancelType, i_args.FilePath, false, DtPreviewRequest.RequestCancel);

                // キャンセル種別が指定されていない場合
                if (i_args.PreviewCancelType == DtPreviewCancelType.None)
                {
                    // プレビュー要求をスレッドにキューイングする
                    this.Enqueue(i_args);
                }
            }
            catch (System.Threading.AbandonedMutexException exception)
			{
				// The exception is logged and reported to the user through the pane's error
				// display instead of leaving the method.
				CDtDefines.Logger.LogErrorException(exception);
				var msgData = CDtBrowserMessageBoxHelper.GetMessageData(
					"MG_FLV_0019",
					CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
				this.m_previewPane.PreviewCommon.ErrorMessageDisplay(msgData);
			}
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("RequestPreview"));
            }
        }

        /// <summary>
        /// プレビューキャンセルを行います。
        /// </summary>
        /// <param name="i_previewCancelType">プレビューキャンセル種別</param>
        /// <param name="i_filePath">ファイルパス</param>
        internal void RequestPreviewCancel(DtPreviewCancelType i_previewCancelType, string i_filePath)
        {
            // This queues a Cancel that is not the last request. Before queuing,
            // requestPreviewCancelCore resets the pane on this thread.
            this.requestPreviewCancelCore(i_previewCancelType, i_filePath, false, DtPreviewRequest.Cancel);
        }

        /// <summary>
        /// プレビューキャンセルを最後に行い、プレビューキューの終了をしたいときに呼び出します。
        /// </summary>
        /// <param name="i_previewCancelType">プレビューキャンセル種別</param>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_lastRequest">最後に行うビューアイテムの為のリクエストフラグ</param>
        internal void RequestPreviewCancel(DtPreviewCancelType i_previewCancelType, string i_filePath, bool i_lastRequest)
        {
            // When i_lastRequest is true, the queued Cancel is marked IsLast, so the worker loop
            // ends after handling it. It is queued whatever the cancel condition for its kind
            // would be.
            this.requestPreviewCancelCore(i_previewCancelType, i_filePath, i_lastRequest, DtPreviewRequest.Cancel);
        }

        /// <summary>
        /// プレビューをキャンセルする処理をスレッドに投げる
        /// </summary>
        /// <param name="i_previewCancelType">プレビューキャンセル種別</param>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_lastRequest">最後のリクエストかどうか</param>
        /// <param name="i_request">リクエストの種別</param>
        private void requestPreviewCancelCore(DtPreviewCancelType i_previewCancelType, string i_filePath, bool i_lastRequest, DtPreviewRequest i_request)
        {
            try
            {
                // IsCanceling is raised only while a preview is busy and the request really
                // cancels: Cancel, LoadingPreCancel, a RequestCancel that is not a page turn, or
                // any last request. Example: a RequestCancel during a busy page turn leaves
                // IsCanceling unchanged and queues nothing.
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("requestPreviewCancelCore"),
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_previewCancelType, i_filePath, i_lastRequest, i_request);

                // キャンセル要求か、ページめくりでないリロード要求か、
                // 最終リクエストにフラグが立っている場合でプレビューを実行中の場合の時 処理をキャンセルする。
                if ((i_request == DtPreviewRequest.Cancel || i_request == DtPreviewRequest.LoadingPreCancel ||
                    (i_request == DtPreviewRequest.RequestCancel && !this.m_previewPane.ControlData.TurnPage) ||
                    i_lastRequest) && this.m_previewPane.PreviewInfo.IsBusy)
                {
                    // IsCanceling is written under CancelRequestMutex. WaitOne throws
                    // AbandonedMutexException if a previous owner ended without releasing the
                    // mutex; the mutex is then held by this thread, so the error is reported and
                    // the cancel continues.
                    try
                    {
                        this.m_previewPane.ControlData.CancelRequestMutex.WaitOne();
                    }
                    catch (System.Threading.AbandonedMutexException exception)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                        var abandonedMsgData = CDtBrowserMessageBoxHelper.GetMessageData(
                            "MG_FLV_0019",
                            CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
                        // The message is shown, and the code then goes on to set IsCanceling.
                        this.m_previewPane.PreviewCommon.ErrorMessageDisplay(abandonedMsgData);
                    }

                    // キャンセル中フラグを立てる
                    this.m_previewPane.PreviewInfo.IsCanceling = true;

                    // This is paired with the WaitOne above on both of its outcomes, normal return
                    // or AbandonedMutexException.
                    this.m_previewPane.ControlData.CancelRequestMutex.ReleaseMutex();
                }

                // Only a Cancel resets the pane here, on the calling thread and without the
                // dispatcher. For the other kinds, the worker loop does the reset.
                if (i_request == DtPreviewRequest.Cancel)
                {
                    // キャンセル要求の場合、プレビューを初期化する
                    this.initializePreview(i_request);
                }

                // This is the same condition as above but without IsBusy. The cancel request is
                // queued even when nothing is running, so it takes its place in order among the
                // queued requests.
                if (i_request == DtPreviewRequest.Cancel || i_request == DtPreviewRequest.LoadingPreCancel ||
                    (i_request == DtPreviewRequest.RequestCancel && !this.m_previewPane.ControlData.TurnPage) ||
                    i_lastRequest)
                {
                    CDtPreviewArgs previewArgs = new CDtPreviewArgs(i_request, this.m_previewPane.WindowKind);
                    previewArgs.PreviewCancelType = i_previewCancelType;
                    previewArgs.FilePath = i_filePath;
                    // IsLast makes requestLoop stop after it handles this request.
                    previewArgs.IsLast = i_lastRequest;

                    this.Enqueue(previewArgs);
                }
            }
            catch (System.Threading.AbandonedMutexException exception)
			{
				// An AbandonedMutexException that escapes the inner handler is logged and reported
				// in the same way.
				CDtDefines.Logger.LogErrorException(exception);
				var msgData = CDtBrowserMessageBoxHelper.GetMessageData(
					"MG_FLV_0019",
					CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
				this.m_previewPane.PreviewCommon.ErrorMessageDisplay(msgData);
			}
            finally
            {
                // The end log records TurnPage, which decided whether a RequestCancel was queued.
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("requestPreviewCancelCore"),
                    "Result1 = {0}", this.m_previewPane.ControlData.TurnPage);
            }
        }

        /// <summary>
        /// プレビューを初期化します。
        /// </summary>
        /// <param name="i_previewRequest">プレビュー要求種別</param>
        private void initializePreview(DtPreviewRequest i_previewRequest)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("initializePreview"));
                // プレビュー中のファイルがある場合
                if (this.m_previewPane.PreviewInfo.Exists)
                {
                    // Cancel comes only from requestPreviewCancelCore on the calling thread, so
                    // the reset runs directly. Preview, LoadingPreCancel and RequestCancel come
                    // only from the worker loop, so the reset is sent to the window's dispatcher
                    // with Invoke, which waits until it finishes.
                    if (DtPreviewRequest.Cancel.Equals(i_previewRequest))
                    {
                        // プラグインとWebブラウザのキャンセル処理を実行する
                        this.initializePluginAndWebBrowserPreview();
                    }
                    else
                    {
                        // プラグインとWebブラウザのキャンセル処理を実行する
                        InitializePluginAndWebBrowserPreviewDelegate initializePluginandWebBrowserPreview = new InitializePluginAndWebBrowserPreviewDelegate(this.initializePluginAndWebBrowserPreview);
                        // After the dispatched reset completes, the three handler cancels below
                        // run on the current thread, not through the dispatcher.
                        this.m_previewPane.ControlData.Window.Dispatcher.Invoke(initializePluginandWebBrowserPreview);
                    }

                    // プレビューハンドラキャンセル処理を実行する
                    this.initializeHandlerPreview();
                    // プレビューハンドラ(エディタプロセス版)キャンセル処理を実行する
                    this.initializeHandlerEditorProcess();
                    // プレビューハンドラ(WebBrowser版)キャンセル処理を実行する
                    this.initializeHandlerWebBrowserPreviewProcess();
                }

                // プレビュー中のファイルがない場合
                else
                {
                    // With no file being previewed, only the plugin controls are reset. The web
                    // browser and the handler hosts are left as they are.
                    if (DtPreviewRequest.Cancel.Equals(i_previewRequest))
                    {
                        // プラグインのキャンセル処理を実行する
                        this.initializePluginPreview();
                    }
                    else
                    {
                        // プラグインのキャンセル処理を実行する
                        InitializePluginPreviewDelegate initializePluginPreview = new InitializePluginPreviewDelegate(this.initializePluginPreview);
                        this.m_previewPane.ControlData.Window.Dispatcher.Invoke(initializePluginPreview);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("initializePreview"));
            }
        }

        /// <summary>
        /// プラグイン、Webブラウザ関連の初期化
        /// </summary>
        private void initializePluginAndWebBrowserPreview()
        {
            // The plugin controls are reset before the web browser is released.
            this.initializePluginPreview();
            this.initializeWebBrowserPreview();
        }

        /// <summary>
        /// プラグイン関連の初期化
        /// </summary>
        /// <remarks>
        /// このメソッドは別スレッドから呼ばれます。
        /// </remarks>
        private void initializePluginPreview()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("initializePluginPreview"));

                // TurnPage splits this reset in two. For a new file, the popup is closed, the
                // image viewer hidden, and layout and focus reset. A page turn keeps these and
                // only disables the controls after noting focus.
                if (!this.m_previewPane.ControlData.TurnPage)
                {
                    // ページめくり中でない場合、ポップアップを閉じる
                    CDtPreviewUtility.ClosePreviewPanePopup(this.m_previewPane);
                }
                this.m_previewPane.m_previewImage.Source = null;
                this.m_previewPane.m_previewImage.Visibility = Visibility.Collapsed;
                this.m_previewPane.m_innerPanel.Visibility = Visibility.Collapsed;
                if (!this.m_previewPane.ControlData.TurnPage)
                {
                    // プレビューへポップアップを貼り付けた際（新規プレビュー作成また
                    // は別ファイルプレビュー時）はスライダーバーは非表示にする。
                    // 別ページプレビュー時
                    this.m_previewPane.m_imageViewer.Visibility = Visibility.Collapsed;
                }
                this.m_previewPane.m_loading.Visibility = Visibility.Collapsed;
                this.m_previewPane.m_thumbnailImage.Source = null;
                // A zero size, together with the cleared source and collapsed border, makes the
                // thumbnail take no space.
                this.m_previewPane.m_thumbnailImage.Height = 0;
                this.m_previewPane.m_thumbnailImage.Width = 0;
                this.m_previewPane.m_thumbnailBorder.Visibility = Visibility.Collapsed;
                // Each host is touched only when the pane reports that it exists.
                if (this.m_previewPane.ExistsPreviewHost)
                {
                    this.m_previewPane.PreviewHost.Visibility = Visibility.Collapsed;
                }
                this.m_previewPane.WebBrowser.Visibility = Visibility.Collapsed;
                if (this.m_previewPane.ExistsWebBrowserPreviewHost)
                {
                    this.m_previewPane.WebBrowserPreviewHost.ReleasePreview(m_previewPane.WebBrowserPreviewHostBorder);
                }
                if (this.m_previewPane.ExistsEditorProcessHost)
                {
                    this.m_previewPane.EditorProcessHost.ReleasePreview(this.m_previewPane.EditorProcessHostBorder);
                }

                // ページめくりでないフラグが立っている場合の処理
                if (!this.m_previewPane.ControlData.TurnPage)
                {
                    // グループ種別がグループ印刷の場合
                    if (this.m_previewPane.ControlData.GroupingPreviewHelper != null)
                    {
                        // Initialize runs with the selection-changed handler detached, and the
                        // handler is then attached again once.
                        this.m_previewPane.ControlData.GroupingPreviewHelper.DeleteSelectionChangedEventHandler();
                        this.m_previewPane.ControlData.GroupingPreviewHelper.Initialize();
                        this.m_previewPane.ControlData.GroupingPreviewHelper.AddSelectionChangedEventHandler();
                    }

                    // プレビューの初期化処理
                    this.m_previewPane.SetControlVisibility(System.Windows.Visibility.Hidden);
                    // Stretch goes back to Uniform, and an empty TransformGroup replaces any
                    // earlier layout transform on the preview image.
                    this.m_previewPane.m_previewImage.Stretch =
                        System.Windows.Media.Stretch.Uniform;
                    var transform = new System.Windows.Media.TransformGroup();
                    this.m_previewPane.m_previewImage.LayoutTransform = transform;
                    // A value of -1 means no control focus is saved.
                    this.m_previewPane.ControlData.FocusControl = -1;
                }

                // ページめくりの場合
                else
                {
                    // On a page turn with focus, every control from GetControl is disabled. The
                    // position of a control in that sequence is saved in FocusControl if it has
                    // focus. Position 8 also counts when keyboard focus is inside it. If several
                    // controls match, the last one wins.
                    if (this.m_previewPane.ControlData.IsFocus)
                    {
                        int count = 0;
                        foreach (System.Windows.Controls.Control ctrl in this.m_previewPane.ControlData.GetControl())
                        {
                            if (ctrl.IsFocused)
                            {
                                // ペイン側のフォーカスを保存する。
                                this.m_previewPane.ControlData.FocusControl = count;
                            }
                            // フォーカススキップ対応
                            else if (count == 8 && ctrl.IsKeyboardFocusWithin)
                            {
                                this.m_previewPane.ControlData.FocusControl = count;
                            }
                            // 一旦すべてのコントロールを使用不可にする。
                            ctrl.IsEnabled = false;
                            // count follows the position in the GetControl sequence, which
                            // FocusControl stores.
                            count++;
                        }
                    }
                    else
                    {
                        // フォーカスの保存情報を初期化する。
                        this.m_previewPane.ControlData.FocusControl = -1;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("initializePluginPreview"));
            }
        }

        /// <summary>
        /// WebBrowser関連の初期化
        /// </summary>
        /// <remarks>
        /// このメソッドは別スレッドから呼ばれます。
        /// </remarks>
        private void initializeWebBrowserPreview()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("initializeWebBrowserPreview"));
                this.m_previewPane.PreviewCommon.ReleaseWebBrowser();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("initializeWebBrowserPreview"));
            }
        }

        /// <summary>
        /// プレビューハンドラの表示キャンセル処理を実行します。
        /// </summary>
        /// <remarks>
        /// プレビューハンドラの種別に関係なく実行されるため,プレビューハンドラの情報が無い場合を考慮します。
        /// </remarks>
        private void initializeHandlerPreview()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("initializeHandlerPreview"));
                if (this.m_previewPane.ExistsPreviewHost)
                {
                    this.m_previewPane.PreviewHost.ReleasePreview();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("initializeHandlerPreview"));
            }
        }

        /// <summary>
        /// プレビューハンドラ(エディタプロセス版)の表示キャンセル処理を実行します。
        /// </summary>
        /// <remarks>
        /// プレビューハンドラの種別に関係なく実行されるため,プレビューハンドラの情報が無い場合を考慮します。
        /// </remarks>
        private void initializeHandlerEditorProcess()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("initializeHandlerEditorProcess"));

                if (this.m_previewPane.ExistsEditorProcessHost)
                {
                    // The editor process manager cancels by the pane's WindowKind, only after the
                    // host has been confirmed to exist.
                    this.m_previewPane.ControlData.EditorProcessManager.CancelPreview(this.m_previewPane.WindowKind);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("initializeHandlerEditorProcess"));
            }
        }

        /// <summary>
        /// Webブラウザプレビューハンドラのキャンセル処理
        /// </summary>
        private void initializeHandlerWebBrowserPreviewProcess()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("initializeHandlerWebBrowserPreviewProcess"));
                if (this.m_previewPane.ExistsWebBrowserPreviewHost)
                {
                    // The web browser preview manager likewise cancels by WindowKind, only when
                    // its host exists.
                    this.m_previewPane.ControlData.WebBrowserPreviewManager.CancelPreview(this.m_previewPane.WindowKind);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("initializeHandlerWebBrowserPreviewProcess"));
            }
        }
        #endregion


    }
}
