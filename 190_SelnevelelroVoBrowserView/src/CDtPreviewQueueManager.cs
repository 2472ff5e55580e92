/*
 * Holds preview requests in a lock-guarded linked list and hands them to a consumer that blocks on
 * a named manual-reset event. Enqueue coalesces requests: a new redraw-type request drops queued
 * ones of the same five kinds. A cancel-type request clears the queue, unless a queued item is
 * marked IsLast, in which case the cancel itself is dropped. The event is set when an item is
 * added and reset by Dequeue when the queue empties, both under the lock, so its state follows
 * whether items are waiting. Dispose closes the event but leaves the queue's contents as they are.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.Terminal;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// プレビュー画面キュー管理クラス
    /// </summary>
    public class CDtPreviewQueueManager : IDisposable
    {
        /// <summary>ポップアップ要求イベントハンドル</summary>
        private volatile EventWaitHandle m_requestHandle;

        /// <summary>ポップアップ要求管理用キュー</summary>
        private LinkedList<CDtPreviewArgs> m_requestQue = new LinkedList<CDtPreviewArgs>();

        /// <summary>ポップアップ要求管理用キューロック</summary>
        private object m_requestQueLock = new object();

        /// <summary>
        /// Makes Dispose idempotent: a second or later call does nothing.
        /// </summary>
        private bool m_disposed = false;

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~CDtPreviewQueueManager()
        {
            // The finalizer passes false, so it never closes the event handle; it only sets the
            // disposed flag.
            this.Dispose(false);
        }

        #region プレビューウィンドウコンストラクタ

        /// <summary>
        /// プレビュー画面キュー管理クラス
        /// </summary>
        /// <param name="i_previewWindow">プレビューウィンドウ</param>
        public CDtPreviewQueueManager(DtPreviewWindow i_previewWindow)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));

                // The name joins a fixed prefix with the window's ToString text and then passes
                // through GetTerminalExclusiveName. Because the event is named, any handle opened
                // with the final name, in this process or another, shares its signalled state.
                string exclusiveName = String.Format(
                    CultureInfo.CurrentCulture,
                    "SELNEVEL_ELROVO_EVENT_HANDLE_PREVIE_{0}",
                    i_previewWindow.ToString());

                exclusiveName = CDtBrowserUtility.GetTerminalExclusiveName(
                    CDtTerminalManager.DtExclusiveType.Event,
                    exclusiveName);

                // The event starts unsignalled and is manual-reset, so Set wakes waiters and stays
                // set until Dequeue resets it.
                this.m_requestHandle = new EventWaitHandle(
                    false,
                    EventResetMode.ManualReset,
                    exclusiveName);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        #endregion プレビューウィンドウコンストラクタ

        #region 公開メソッド

        /// <summary>
        /// 要求キューを追加する
        /// </summary>
        /// <param name="i_args">要求内容</param>
        public void Enqueue(CDtPreviewArgs i_args)
        {
            // A null request is ignored, and the event is not signalled.
            if (i_args != null)
            {
                lock (this.m_requestQueLock)
                {
                    if (this.m_requestQue.Count > 0)
                    {
                        // A new redraw-type request removes every queued request of these five
                        // kinds, so only the newest of them is processed; other queued requests
                        // keep their order.
                        if (i_args.Request == DtPreviewRequest.DrawControllerSetting ||
                        i_args.Request == DtPreviewRequest.DrawSetExplanation ||
                        i_args.Request == DtPreviewRequest.DrawMarginControl ||
                        i_args.Request == DtPreviewRequest.MovePage ||
                        i_args.Request == DtPreviewRequest.SetTrimSetting)
                        {
                            LinkedListNode<CDtPreviewArgs> first = this.m_requestQue.First;
                            while(first != null)
                            {
                                // The next node is read before removal, so the walk continues
                                // after the current node is unlinked.
                                LinkedListNode<CDtPreviewArgs> next = first.Next;
                                if (first.Value.Request == DtPreviewRequest.DrawControllerSetting ||
                                    first.Value.Request == DtPreviewRequest.DrawSetExplanation ||
                                    first.Value.Request == DtPreviewRequest.DrawMarginControl ||
                                    first.Value.Request == DtPreviewRequest.MovePage ||
                                    first.Value.Request == DtPreviewRequest.SetTrimSetting)
                                {
                                    this.m_requestQue.Remove(first); // 再描画系リクエストは削除する
                                }
                                
                                first = next;
                            }
                        }
                        else if (i_args.Request == DtPreviewRequest.PostPrint ||
                                 i_args.Request == DtPreviewRequest.Cancel ||
                                 i_args.Request == DtPreviewRequest.StageCancel ||
                                 i_args.Request == DtPreviewRequest.ErrorEnd)
                        {
                            // For PostPrint, Cancel, StageCancel or ErrorEnd: if a queued item is
                            // flagged IsLast, the queue is kept and the new request is logged and
                            // discarded. Otherwise everything queued is cleared, leaving the new
                            // request as the only entry.
                            foreach (CDtPreviewArgs item in this.m_requestQue)
                            {
                                if (item.IsLast)
                                {
                                    CDtDefines.Logger.LogWarning("Preview enqueue cancelled. Args:{0}", i_args);
                                    return;
                                }
                            }

                            this.m_requestQue.Clear();
                        }
                    }

                    this.m_requestQue.AddLast(i_args);

                    // Set is called inside the lock, so it cannot interleave with the Reset in
                    // Dequeue.
                    if (this.m_requestQue.Count > 0)
                    {
                        this.m_requestHandle.Set();
                    }
                }
            }
        }

        /// <summary>
        /// キューから要求を取得する。
        /// </summary>
        public CDtPreviewArgs Dequeue()
        {
            // Blocks until the event is set. The first item is then taken under the lock, and the
            // event is reset once the queue is empty, so the next call waits for a new Enqueue.
            this.m_requestHandle.WaitOne();
            CDtPreviewArgs args = null;
            lock (this.m_requestQueLock)
            {
                args = this.m_requestQue.First.Value;
                this.m_requestQue.RemoveFirst();
                if (this.m_requestQue.Count == 0)
                {
                    this.m_requestHandle.Reset();
                }
            }

            return args;
        }

        /// <summary>
        /// キューにキャンセルリクエストが滞留しているかを判断する
        /// </summary>
        public bool CheckExistsCancelQueue()
        {
            lock (this.m_requestQueLock)
            {
                if (this.m_requestQue.Count == 0)
                {
                    return false;
                }
                else
                {
                    // ErrorEnd, which Enqueue handles together with these kinds, is not counted
                    // here.
                    return this.m_requestQue.Any(
                        x => x.Request == DtPreviewRequest.PostPrint ||
                        x.Request == DtPreviewRequest.Cancel ||
                        x.Request == DtPreviewRequest.StageCancel);
                }
            }
        }

        /// <summary>
        /// キューに要求が滞留しているかを判断する
        /// </summary>
        public bool CheckExistsQueue()
        {
            lock (this.m_requestQueLock)
            {
                return this.m_requestQue.Count > 0;
            }
        }

        #endregion 公開メソッド

        #region IDisposable メンバー

        /// <summary>
        /// リソースを開放する
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// リソースを開放する
        /// </summary>
        /// <param name="i_disposing">Disposingフラグ</param>
        private void Dispose(bool i_disposing)
        {
            if (!m_disposed)
            {
                // Only an explicit Dispose closes the handle and sets the field to null.
                if (i_disposing)
                {
                    if (this.m_requestHandle != null)
                    {
                        this.m_requestHandle.Close();
                        this.m_requestHandle = null;
                    }
                }

                this.m_disposed = true;
            }
        }

        #endregion IDisposable メンバー
    }
}
