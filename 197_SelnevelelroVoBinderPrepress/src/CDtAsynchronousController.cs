/*
 * Lets one set of threads hand jobs to a processing side and receive responses back: callers queue
 * CDtAsynchronousJobData items with PushJob, while the processing side blocks in WaitRequest,
 * takes jobs with PopJob and reports through SendResponse, which forwards each response to the
 * callback given at construction. The queue and m_hadJobEvent are always changed together under a
 * lock on the queue, so the event is set exactly while jobs are waiting. Terminate and abort
 * commands are CDtSwitchEvent pairs of manual-reset events; DoTerminate and DoAbort empty the
 * queue, switch the command on and then block until the processing side switches it off, which
 * works as a handshake. After a terminate the switch is left on, so later pushes, aborts and
 * terminates do nothing. Every public method except ToString checks for use after Dispose first.
 */
using Selnevel.iW.Common.Exception;
using System;
using System.Collections.Generic;
using System.Threading;
using Selnevel.elroVo.Binder.Common;
using System.Linq;

namespace Selnevel.elroVo.Binder.Prepress
{
    /// <summary>
    /// One instance owns five wait handles inside two switches and two events, so it must be
    /// disposed; all public methods log their start and end through CDtDefines.LOGGER.
    /// </summary>
    internal class CDtAsynchronousController : IDisposable, IDtAsynchronousController
    {
        #region メンバー変数

        /// <summary>
        /// ログ出力で使用するクラス名。
        /// </summary>
        private const String LOG_CLASS_NAME = "CDtAsynchronousController";

        /// <summary>
        /// 終了命令。
        /// </summary>
        private CDtSwitchEvent _terminateCall;

        /// <summary>
        /// 中止命令。
        /// </summary>
        private CDtSwitchEvent _abortCall;

        /// <summary>
        /// 作業中を通知するイベント。
        /// </summary>
        private ManualResetEvent _workingEvent;

        /// <summary>
        /// ジョブを要求したことを通知するイベント。
        /// このイベントはジョブキューを監視して、その中にジョブが存在するかどうかを見ている。
        /// </summary>
        private ManualResetEvent m_hadJobEvent;

        /// <summary>
        /// ジョブキュー。
        /// </summary>
        /// <remarks>
        /// 追加と削除を同時に行わないこと。
        /// </remarks>
        private Queue<CDtAsynchronousJobData> m_jobQueue;

        /// <summary>
        /// 応答要求を通知するコールバック。
        /// </summary>
        private AsynchronousResponseCallback m_responseCallback;

        /// <summary>
        /// コールバックが持つユーザーデータ。
        /// </summary>
        private object m_callbackUserData;

        /// <summary>
        /// 操作中でこのインスタンスが有効かどうかを判定するメンバー変数。
        /// </summary>
        private Boolean m_disposed = false;

        #endregion

        #region プロパティ

        /// <summary>
        /// 処理スレッドの終了を命令するイベント。
        /// </summary>
        public CDtSwitchEvent TerminateCall
        {
            // This is the switch that DoTerminate turns on and waits on; only an Off call on it
            // releases DoTerminate, and after Dispose the getter returns null.
            get { return _terminateCall; }
        }

        /// <summary>
        /// 処理スレッドの中止を命令するイベント。
        /// </summary>
        public CDtSwitchEvent AbortCall
        {
            // This is the switch that DoAbort turns on and waits on; an Off call on it releases
            // DoAbort, and after Dispose the getter returns null.
            get { return _abortCall; }
        }

        /// <summary>
        /// 作業中を通知するイベント。
        /// </summary>
        public EventWaitHandle WorkingEvent
        {
            // It is exposed as an EventWaitHandle so other code can Set and Reset it; nothing in
            // this class signals it, and IsWorking only reads it.
            get { return _workingEvent; }
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        private CDtAsynchronousController()
        {
            // This builds the same handles as the public constructor but stores no callback, so on
            // such an instance SendResponse invokes a null delegate, and the resulting exception
            // is rethrown wrapped.
            try
            {
                // The inner try only logs and rethrows an out-of-memory failure; the outer finally
                // writes the end log on every exit, including that one.
                try
                {
                    CDtDefines.LOGGER.LogLocalFunctionStart("CDtAsynchronousController.CDtAsynchronousController");

                    // Both switches start off (on-handle unset, off-handle set) and both plain
                    // events start unset, so a new controller reports not working and WaitRequest
                    // blocks until something is pushed or commanded.
                    _terminateCall = new CDtSwitchEvent();
                    _abortCall     = new CDtSwitchEvent();
                    _workingEvent  = new ManualResetEvent(false);

                    m_hadJobEvent  = new ManualResetEvent(false);
                    m_jobQueue     = new Queue<CDtAsynchronousJobData>();

                    m_responseCallback = null;
                    m_callbackUserData = null;
                }
                catch (OutOfMemoryException e)
                {
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAsynchronousController.CDtAsynchronousController");
            }
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_callback">応答要求を通知するコールバック。</param>
        /// <param name="i_callbackUserData">コールバックが持たせるユーザーデータ。</param>
        public CDtAsynchronousController(AsynchronousResponseCallback i_callback, object i_callbackUserData)
        {
            // The callback and user data are stored as given; a null callback is accepted here and
            // fails only when SendResponse runs.
            try
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart("CDtAsynchronousController.CDtAsynchronousController", "Argument1 = {0} : Argument2 = {1}", i_callback, i_callbackUserData);

                    _terminateCall = new CDtSwitchEvent();
                    _abortCall     = new CDtSwitchEvent();
                    _workingEvent  = new ManualResetEvent(false);

                    m_hadJobEvent  = new ManualResetEvent(false);
                    m_jobQueue     = new Queue<CDtAsynchronousJobData>();

                    m_responseCallback = i_callback;
                    m_callbackUserData = i_callbackUserData;
                }
                catch (OutOfMemoryException e)
                {
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAsynchronousController.CDtAsynchronousController");
            }
        }

        #endregion

        #region パブリック関数

        /// <summary>
        /// 処理スレッドの作業中かどうかを教えます。
        /// </summary>
        /// <returns>
        /// true  ：作業中
        /// false：待機中
        /// </returns>
        public Boolean IsWorking()
        {
            Boolean result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAsynchronousController.IsWorking");

                // After Dispose this throws ObjectDisposedException, which is not a CIwException,
                // so the last catch below logs it and rethrows it wrapped in
                // CDtPrepressCreationException.
                CheckExceptionDisposed();

                // WaitOne(0) tests the event without blocking: it returns true while the event is
                // set and false otherwise.
                result = _workingEvent.WaitOne(0);
            }
            catch (OutOfMemoryException e)
            {
                // Out-of-memory failures and CIwException pass through unchanged after logging;
                // any other exception is wrapped below with the method name in its message, and
                // every public method here follows the same pattern.
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (CIwException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                CDtPrepressCreationException two = new CDtPrepressCreationException("CDtAsynchronousController.IsWorkingでエラー発生。", e);
                CDtDefines.LOGGER.LogError("{0}", two.Message);
                throw two;
            }
            finally
            {
                // The finally logs the result even when an exception escapes, in which case the
                // logged value is the initial false.
                CDtDefines.LOGGER.LogFunctionEnd("CDtAsynchronousController.IsWorking", "Argument1 = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 通知用のユーザデータを更新します。
        /// </summary>
        /// <param name="i_userData">通知で送りたいユーザデータ。</param>
        public void UpdateCallbackUserData(object i_userData)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAsynchronousController.UpdateCallbackUserData", "Argument1 = {0}", i_userData);

                // Unlike the other public methods, this one has no catch, so the
                // ObjectDisposedException from a disposed instance reaches the caller unwrapped.
                CheckExceptionDisposed();

                if (m_callbackUserData != null)
                {
                    m_callbackUserData = null;
                }
                // The new data is used by every later SendResponse; the field is replaced without
                // any lock, so a SendResponse running at the same moment may pass either the old
                // or the new value.
                m_callbackUserData = i_userData;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAsynchronousController.UpdateCallbackUserData");
            }
        }

        /// <summary>
        /// 処理スレッドの終了を命令します。
        /// </summary>
        public void DoTerminate()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAsynchronousController.DoTerminate");

                CheckExceptionDisposed();

                // Once the terminate switch is on, repeat calls skip everything, so only the first
                // DoTerminate clears the queue and waits.
                if (!_terminateCall.Is())
                {
                    // Jobs queued before this call are dropped, and m_hadJobEvent is reset with
                    // them, so HadJob reports false when the processing side wakes.
                    clearJob();

                    // Setting the on-handle wakes a WaitRequest blocked on TerminateCall.OnHandle.
                    _terminateCall.On();

                    // This blocks, with no timeout, until Off is called on this switch; the
                    // following On turns it back on, so Is() stays true and PushJob, DoAbort and
                    // DoTerminate ignore every later call.
                    _terminateCall.WaitOff();
                    _terminateCall.On();
                }
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (CIwException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                CDtPrepressCreationException two = new CDtPrepressCreationException("CDtAsynchronousController.DoTerminateでエラー発生。", e);
                CDtDefines.LOGGER.LogError("{0}", two.Message);
                throw two;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAsynchronousController.DoTerminate");
            }
        }

        /// <summary>
        /// ジョブを追加します。
        /// </summary>
        /// <param name="i_job">追加するジョブ</param>
        public void PushJob(CDtAsynchronousJobData i_job)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAsynchronousController.PushJob", "Argument1 = {0}", i_job);

                CheckExceptionDisposed();

                // After DoTerminate the job is dropped without any error or log entry.
                if (!_terminateCall.Is())
                {
                    // This takes the same lock as PopJob and clearJob, so the enqueue and the
                    // setting of m_hadJobEvent happen as one step and the event is never left
                    // unset while a job waits.
                    lock (m_jobQueue)
                    {
                        // A null job is queued like any other, but PopJob then returns null for
                        // it, just as it does for an empty queue.
                        m_jobQueue.Enqueue(i_job);
                        if (m_jobQueue.Count > 0)
                        {
                            m_hadJobEvent.Set();
                        }
                    }
                }
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (CIwException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                CDtPrepressCreationException two = new CDtPrepressCreationException("CDtAsynchronousController.PushJobでエラー発生。", e);
                CDtDefines.LOGGER.LogError("{0}", two.Message);
                throw two;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAsynchronousController.PushJob");
            }
        }

        /// <summary>
        /// 処理スレッドの中止を命令します。
        /// </summary>
        public void DoAbort()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAsynchronousController.DoAbort");

                CheckExceptionDisposed();

                // This is ignored after DoTerminate, because the terminate switch stays on from
                // then on.
                if (!_terminateCall.Is())
                {
                    // Pending jobs are dropped before the abort is raised, so the abort also
                    // cancels queued work.
                    clearJob();

        		    _abortCall.On();
		    	    // This blocks with no timeout until Off is called on the abort switch;
		    	    // afterwards the switch is off, so a later DoAbort can raise it again, unlike
		    	    // a terminate.
		    	    _abortCall.WaitOff();
                }
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (CIwException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                CDtPrepressCreationException two = new CDtPrepressCreationException("CDtAsynchronousController.DoAbortでエラー発生。", e);
                CDtDefines.LOGGER.LogError("{0}", two.Message);
                throw two;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAsynchronousController.DoAbort");
            }
        }

        /// <summary>
        /// キューからジョブを取り出します。
        /// </summary>
        /// <returns>
        /// 取り出したジョブ。キューが空の場合は null。
        /// </returns>
        public CDtAsynchronousJobData PopJob()
        {
            CDtAsynchronousJobData result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAsynchronousController.PopJob", null);

                CheckExceptionDisposed();

                // An empty queue gives null rather than an exception. For example, with two jobs
                // queued, the first call leaves m_hadJobEvent set, the second takes the last job
                // and resets it so WaitRequest blocks again, and a third call returns null.
                lock (m_jobQueue)
                {
                    if (m_jobQueue.Count > 0)
                    {
                        result = m_jobQueue.Dequeue();
                        if (m_jobQueue.Count <= 0)
                        {
                            m_hadJobEvent.Reset();
                        }
                    }
                }
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (CIwException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                CDtPrepressCreationException two = new CDtPrepressCreationException("CDtAsynchronousController.PopJobでエラー発生。", e);
                CDtDefines.LOGGER.LogError("{0}", two.Message);
                throw two;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAsynchronousController.PopJob", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// ジョブがキューにあるかどうかを判定します。
        /// </summary>
        /// <returns>
        /// true  ：キューあり
        /// false : キューなし
        /// </returns>
        public Boolean HadJob()
        {
            Boolean result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAsynchronousController.HadJob", null);

                CheckExceptionDisposed();

                lock (m_jobQueue)
                {
                    // This reads the count instead of m_hadJobEvent; under this lock the two
                    // always agree, but the answer can change as soon as the lock is released.
                    result = m_jobQueue.Count > 0;
                }
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (CIwException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                CDtPrepressCreationException two = new CDtPrepressCreationException("CDtAsynchronousController.HadJobでエラー発生。", e);
                CDtDefines.LOGGER.LogError("{0}", two.Message);
                throw two;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAsynchronousController.HadJob", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// ジョブキューをクリアします。
        /// </summary>
        public void ClearJob()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAsynchronousController.ClearJob");

                CheckExceptionDisposed();

                // The public entry adds the disposed check; DoTerminate and DoAbort call clearJob
                // directly after making that check themselves.
                clearJob();
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (CIwException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                CDtPrepressCreationException two = new CDtPrepressCreationException("CDtAsynchronousController.ClearJobでエラー発生。", e);
                CDtDefines.LOGGER.LogError("{0}", two.Message);
                throw two;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAsynchronousController.ClearJob");
            }
        }

        /// <summary>
        /// 外部からの命令や、ジョブがキューにあることを待ちます。
        /// </summary>
        public void WaitRequest()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAsynchronousController.WaitRequest");

                CheckExceptionDisposed();

                // Any of the three handles wakes the call: a terminate command, an abort command
                // or at least one queued job. All three are manual-reset and stay set, so the call
                // keeps returning at once until that state changes, for instance on every call
                // after DoTerminate.
                WaitHandle[] waitHandles = new WaitHandle[]
                {
                    _terminateCall.OnHandle,
                    _abortCall.OnHandle,
                    m_hadJobEvent
                };
                // The index that WaitAny returns is discarded and no timeout is given, so the
                // caller can tell which condition fired only by checking TerminateCall, AbortCall
                // or HadJob afterwards.
                WaitHandle.WaitAny(waitHandles);
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (CIwException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                CDtPrepressCreationException two = new CDtPrepressCreationException("CDtAsynchronousController.WaitRequestでエラー発生。", e);
                CDtDefines.LOGGER.LogError("{0}", two.Message);
                throw two;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAsynchronousController.WaitRequest");
            }
        }

        /// <summary>
        /// 応答要求を発信。
        /// </summary>
        /// <param name="i_responseData">応答要求。</param>
        public void SendResponse(CDtAsynchronousResponseData i_responseData)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAsynchronousController.SendResponse", "Argument1 = {0}", i_responseData);

                CheckExceptionDisposed();

                // The callback runs synchronously on the calling thread with the current user
                // data; a CIwException thrown by the callback passes through unchanged, while
                // other exceptions, including the one from a null callback, are wrapped.
                m_responseCallback(i_responseData, m_callbackUserData);
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (CIwException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                CDtPrepressCreationException two = new CDtPrepressCreationException("CDtAsynchronousController.SendResponseでエラー発生。", e);
                CDtDefines.LOGGER.LogError("{0}", two.Message);
                throw two;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAsynchronousController.SendResponse");
            }
        }

        /// <summary>
        /// ダンプ用の文字列を生成します。
        /// </summary>
        /// <returns>ダンプ用の文字列。</returns>
        public override string ToString()
        {
            // This shows the two switches through their own ToString; after Dispose both
            // properties are null and format as empty text.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0} Terminate: {1} Abort: {2}", base.ToString(), TerminateCall, AbortCall);
        }

        #endregion

        #region プライベート関数

        /// <summary>
        /// ジョブキューをクリアします。
        /// </summary>
        private void clearJob()
        {
            try
            {
                // There is no disposed check here, so every caller makes it first; after Dispose
                // m_jobQueue is null.
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAsynchronousController.clearJob");

                lock (m_jobQueue)
                {
                    m_jobQueue.Clear();
                    if (!(m_jobQueue.Count > 0))
                    {
                        // The reset happens inside the lock, which keeps m_hadJobEvent in step
                        // with the now empty queue.
                        m_hadJobEvent.Reset();
                    }
                }
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (CIwException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                CDtPrepressCreationException two = new CDtPrepressCreationException("CDtAsynchronousController.clearJobでエラー発生。", e);
                CDtDefines.LOGGER.LogError("{0}", two.Message);
                throw two;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAsynchronousController.clearJob");
            }
        }

        /// <summary>
        /// 操作中でこのインスタンスが有効かどうかを判定します。
        /// </summary>
        protected void CheckExceptionDisposed()
        {
            if (m_disposed)
            {
                // The message is logged here before the throw, and the calling method's catch logs
                // the exception again.
                System.ObjectDisposedException e = new System.ObjectDisposedException("CDtAsynchronousController.CheckExceptionDisposed");
                CDtDefines.LOGGER.LogError("{0}", e.Message);
                throw e;
            }
        }

        #endregion

        #region IDisposable メンバー

        /// <summary>
        /// オブジェクトによって使用されているすべてのリソース (マネージ リソースとアンマネージ リソースの両方) を解放します。
        /// </summary>
        public void Dispose()
        {
            CDtDefines.LOGGER.LogFunctionStart("CDtAsynchronousController.Dispose");
            // A second call finds m_disposed set and releases nothing.
            Dispose(true);
            GC.SuppressFinalize(this);
            CDtDefines.LOGGER.LogFunctionEnd("CDtAsynchronousController.Dispose");
        }

        /// <summary>
        /// オブジェクトによって使用されているリソースを解放します (マネージ リソースとアンマネージ リソースの両方)。
        /// </summary>
        /// <param name="i_disposing">
        /// true の場合、マネージ リソースとアンマネージ リソースの両方を破棄なら、
        /// false の場合はアンマネージ リソースのみを解放。
        /// </param>
        protected virtual void Dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAsynchronousController.Dispose", "Argument1 = {0}", i_disposing);

                // メソッドが二度呼び出されても大丈夫なように。
                if (!m_disposed)
                {
                    // With i_disposing false nothing is released, yet the finally below still
                    // marks the instance disposed.
                    if (i_disposing)
                    {
                        // ここでマネージ リソースを破棄します。
                        if (_terminateCall != null)
                        {
                            // Each switch and event is closed and its field cleared, after which
                            // the property getters return null.
                            _terminateCall.Dispose();
                            _terminateCall = null;
                        }
                        if (_abortCall != null)
                        {
                            _abortCall.Dispose();
                            _abortCall = null;
                        }
                        if (_workingEvent != null)
                        {
                            _workingEvent.Close();
                            _workingEvent = null;
                        }
                        if (m_hadJobEvent != null)
                        {
                            m_hadJobEvent.Close();
                            m_hadJobEvent = null;
                        }
                        if (m_jobQueue != null)
                        {
                            // The queue is locked before clearing, so a PushJob, PopJob or
                            // clearJob already inside its lock finishes first; the field is
                            // cleared while the lock is still held.
                            lock (m_jobQueue)
                            {
                                m_jobQueue.Clear();
                                m_jobQueue = null;
                            }
                        }
                        if (m_responseCallback != null)
                        {
                            m_responseCallback = null;
                        }
                        if (m_callbackUserData != null)
                        {
                            m_callbackUserData = null;
                        }
                    }
                }
            }
            finally
            {
                // This is set in finally, so the instance counts as disposed even if closing a
                // handle throws, and later calls then fail in CheckExceptionDisposed.
                m_disposed = true;
                CDtDefines.LOGGER.LogFunctionEnd("CDtAsynchronousController.Dispose");
            }
        }

        /// <summary>
        /// スイッチ用クラス。
        /// </summary>
        public class CDtSwitchEvent : IDisposable
        {
            /// <summary>
            /// ログ出力で使用するクラス名。
            /// </summary>
            private const String LOG_CLASS_NAME = "CDtSwitchEvent";

            /// <summary>
            /// スイッチオン。
            /// </summary>
            private ManualResetEvent _onEvent;

            /// <summary>
            /// スイッチオフ。
            /// </summary>
            private ManualResetEvent _offEvent;

            /// <summary>
            /// This lock serializes On and Off, so the two events always change as a pair; Is,
            /// WaitOn and WaitOff read the events without it.
            /// </summary>
            private object m_object4Lock = new object();

            /// <summary>
            /// 操作中でこのインスタンスが有効かどうかを判定するメンバー変数。
            /// </summary>
            private Boolean m_disposed = false;

            /// <summary>
            /// コンストラクタ。
            /// </summary>
            public CDtSwitchEvent()
            {
                // The switch starts off: Is returns false and WaitOff returns at once on a new
                // switch.
                _onEvent  = new ManualResetEvent(false);
                _offEvent = new ManualResetEvent(true);
            }

            /// <summary>
            /// スイッチをONにします。
            /// </summary>
            public void On()
            {
                CheckExceptionDisposed();

                lock (m_object4Lock)
                {
                    // On and Off each clear one handle before setting the other, so there is a
                    // brief moment when neither is set but never one when both are.
                    _offEvent.Reset();
                    _onEvent.Set();
                }
            }

            /// <summary>
            /// スイッチをOFFにします。
            /// </summary>
            public void Off()
            {
                CheckExceptionDisposed();

                lock (m_object4Lock)
                {
                    _onEvent.Reset();
                    _offEvent.Set();
                }
            }

            /// <summary>
            /// スイッチがONかどうかを判定します。
            /// </summary>
            /// <returns>
            /// true  :ON
            /// false :OFF
            /// </returns>
            public Boolean Is()
            {
                CheckExceptionDisposed();

                // This polls the on-handle without blocking.
                return _onEvent.WaitOne(0);
            }

            /// <summary>
            /// スイッチがONになるまで待ちます。
            /// </summary>
            public void WaitOn()
            {
                // This waits with no timeout and has no disposed check; after Dispose the field is
                // null and the call throws NullReferenceException.
                _onEvent.WaitOne();
            }

            /// <summary>
            /// スイッチがOFFになるまで待ちます。
            /// </summary>
            public void WaitOff()
            {
                // This waits with no timeout and returns at once while the switch is off, which
                // includes a switch that was never turned on.
                _offEvent.WaitOne();
            }

            /// <summary>
            /// ダンプ用の文字列を生成します。
            /// </summary>
            /// <returns>ダンプ用の文字列。</returns>
            public override string ToString()
            {
                // The output shows the two WaitHandle objects, not whether they are signalled.
                return string.Format(System.Globalization.CultureInfo.CurrentCulture, "OnEvent: {0} OffEvent: {1}", OnHandle, OffHandle);
            }

            /// <summary>
            /// ONを待っているハンドル。
            /// </summary>
            public WaitHandle OnHandle
            {
                get { return _onEvent; }
            }

            /// <summary>
            /// OFFを待っているハンドル。
            /// </summary>
            public WaitHandle OffHandle
            {
                get { return _offEvent; }
            }

            /// <summary>
            /// ディスポーズ後にメンバー関数が呼ばれた場合に例外を発行します。
            /// </summary>
            protected void CheckExceptionDisposed()
            {
                // This throws without logging, unlike the outer class's check.
                if (m_disposed)
                {
                    System.ObjectDisposedException e = new System.ObjectDisposedException("CDtSwitchEvent.CheckExceptionDisposed");
                    throw e;
                }
            }

            /// <summary>
            /// オブジェクトによって使用されているすべてのリソースを解放します。
            /// </summary>
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// オブジェクトによって使用されているリソースを解放します。
            /// </summary>
            /// <param name="i_disposing">
            /// true の場合、マネージ リソースとアンマネージ リソースの両方を破棄なら、
            /// false の場合はアンマネージ リソースのみを解放。
            /// </param>
            protected virtual void Dispose(bool i_disposing)
            {
                try
                {
                    // メソッドが二度呼び出されても大丈夫なように。
                    if (!m_disposed)
                    {
                        if (i_disposing)
                        {
                            // ここでマネージ リソースを破棄します。
                            if (_onEvent != null)
                            {
                                // Both handles are closed and cleared only on the first call with
                                // i_disposing true; the finally marks the switch disposed in every
                                // case.
                                _onEvent.Close();
                                _onEvent = null;
                            }
                            if (_offEvent != null)
                            {
                                _offEvent.Close();
                                _offEvent = null;
                            }
                        }
                    }
                }
                finally
                {
                    m_disposed = true;
                }
            }
        }

        #endregion
    }
}
