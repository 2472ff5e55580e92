/*
 * Keeps a per-printer cache of installed printer details and status monitors, and runs every
 * native query and monitor call on one background thread that runs a WPF Dispatcher loop. A single
 * shared instance is created through GetInstance or GetInstanceAsync. Its constructor starts the
 * thread, which stores its Dispatcher and then fills the cache by listing installed printers and
 * querying each one in full through DtTU_GetPrinterInfo. Public calls first pass
 * checkCommunicateThread, which restarts a dead thread and waits for its Dispatcher, and then run
 * their work on that thread with Invoke or BeginInvoke; m_printerDataTableLockObject guards the
 * cache itself. The volatile flags m_isInitializing, m_isInitialized and m_isDisposing coordinate
 * construction, Suspend/Resume and Dispose across threads. Suspend and Dispose both stop all
 * monitors and empty the cache, but only Dispose aborts the thread.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security.Permissions;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.JobManager.Trace;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    using NativeMethods = Selnevel.elroVo.JobManager.Trace.NativeMethods;
    /// <summary>
    /// 出力装置管理クラス
    /// </summary>
    public class CDtOutputDeviceManager : IDisposable
    {
        #region ■定数・イベント定義

        #region □DllImport

        /// <summary>
        /// DtTU_GetPrinterInfoモード
        /// </summary>
        private enum DTSU_MODE
        {
            /// <summary>
            /// IPアドレス取得のみ
            /// </summary>
            DTSU_GET_IPADDRESSONLY,
            /// <summary>
            /// 全情報取得
            /// </summary>
            DTSU_GET_FULL
        }

        #endregion

        #endregion

        #region ■変数定義

        #region □スレッド連携用変数

        /// <summary>
        /// Device情報テーブル
        /// </summary>
        private System.Collections.Generic.IDictionary<string, CDtPrinterData> m_printerDataTable;
        /// <summary>
        /// スタティックインスタンス
        /// </summary>
        private static CDtOutputDeviceManager s_outputDeviceManager = null;
        /// <summary>
        /// スタティックインスタンス用ロックオブジェクト
        /// </summary>
        private static object s_deviceManagerLockObject = new object();
        /// <summary>
        /// プリンタ情報テーブル用ロックオブジェクト
        /// </summary>
        private object m_printerDataTableLockObject = new object();
        /// <summary>
        /// 通信スレッドオブジェクト
        /// </summary>
        private Thread m_communicateThread;
        /// <summary>
        /// 通信スレッドディスパッチャオブジェクト
        /// </summary>
        private Dispatcher m_threadDispatcher;
        /// <summary>
        /// 初期化中フラグ
        /// </summary>
        private volatile bool m_isInitializing;
        /// <summary>
        /// 初期化済みフラグ
        /// </summary>
        private volatile bool m_isInitialized;
        /// <summary>
        /// 破棄済みフラグ
        /// </summary>
        private volatile bool m_isDisposing;

        #endregion

        #endregion

        #region ■プロパティ

        /// <summary>
        /// 初期化済みフラグ
        /// </summary>
        public bool IsInitialized
        {
            // Becomes true when initialize finishes, even if listing printers failed, and goes
            // back to false in finishManager. After GetInstanceAsync or Suspend, callers can poll
            // it before relying on the cache.
            get { return this.m_isInitialized; }
        }

        /// <summary>
        /// インスタンス存在フラグ
        /// </summary>
        public static bool ExistsInstance
        {
            get
            {
                // True once either factory has created the instance; the field is assigned only
                // inside the lock in GetInstance and GetInstanceAsync.
                return s_outputDeviceManager != null;
            }
        }

        #endregion

        #region ■ConstructorのDestructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_isSync">同期フラグ(true:同期処理,false:非同期処理)</param>
        private CDtOutputDeviceManager(bool i_isSync)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // The table must exist before startCommunicateThread, because the new thread
                // begins filling it at once.
                this.m_printerDataTable = new Dictionary<string, CDtPrinterData>();

                //通信スレッドの開始
                this.startCommunicateThread();

                // In synchronous mode the caller spins until the thread's initialize sets
                // m_isInitialized, which happens even when listing printers throws. If
                // finishManager sets m_isDisposing meanwhile, the wait ends early and the instance
                // is left uninitialized.
                if (i_isSync == true)
                {
                    //初期化完了まで待機
                    while (this.m_isInitialized == false)
                    {
                        //破棄中だったら初期化完了を待たずに終了
                        if (this.m_isDisposing == true)
                        {
                            return;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        ///　インスタンスを取得
        /// </summary>
        /// <returns>CDtOutputDeviceManager</returns>
        public static CDtOutputDeviceManager GetInstance()
        {
            // The first call of either factory fixes the mode: a later GetInstanceAsync returns
            // the instance that a blocking GetInstance made, and the reverse. Construction runs
            // under the lock, so other callers of either factory wait while a synchronous
            // constructor waits for initialization.
            lock (s_deviceManagerLockObject)
            {
                if (s_outputDeviceManager == null)
                {
                    s_outputDeviceManager = new CDtOutputDeviceManager(true);
                }
            }
            return s_outputDeviceManager;
        }

        /// <summary>
        ///　インスタンスを取得（非同期処理）
        /// </summary>
        /// <returns>CDtOutputDeviceManager</returns>
        /// <remarks>
        /// 起動を高速化する場合に使用する
        /// 停止する場合は初期化状態をチェック
        /// </remarks>
        public static CDtOutputDeviceManager GetInstanceAsync()
        {
            // Returns as soon as the thread is started. The cache may still be empty, so
            // IsTargetDevice can answer false and the monitor methods can find no entry until
            // IsInitialized turns true.
            lock (s_deviceManagerLockObject)
            {
                if (s_outputDeviceManager == null)
                {
                    s_outputDeviceManager = new CDtOutputDeviceManager(false);
                }
            }
            return s_outputDeviceManager;
        }

        /// <summary>
        ///　デバイスが2値・多値デバイスかどうか
        /// </summary>
        /// <param name="i_deviceName">プリンタ名</param>
        /// <returns>指定したデバイスは2値・多値デバイスかを判別</returns>
        public bool IsTargetDevice(string i_deviceName)
        {
            bool isBinaryDevice = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name
                                    , "Target={0}", i_deviceName);
                // Reads only the cached table and never calls the communication thread. An unknown
                // name, an entry whose Info is null, or any model other than DesktopDevice and
                // StandardMIBDevice gives false. A null name throws from ContainsKey.
                lock (m_printerDataTableLockObject)
                {
                    if (m_printerDataTable.ContainsKey(i_deviceName))
                    {
                        CDtPrinterData printerData = m_printerDataTable[i_deviceName];
                        if (printerData.Info != null)
                        {
                            if ((printerData.Info.DeviceModel == DtDeviceModel.DesktopDevice)
                                || (printerData.Info.DeviceModel == DtDeviceModel.StandardMIBDevice))
                            {
                                isBinaryDevice = true;
                                return isBinaryDevice;
                            }
                        }
                    }
                    return isBinaryDevice;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name
                                    , "Result={0}", isBinaryDevice);
            }
        }

        /// <summary>
        ///　プリンタアドレスを取得
        /// </summary>
        /// <param name="i_deviceName">プリンタ名</param>
        /// <returns>指定したデバイスの名称をアドレス</returns>
        public string GetTargetDeviceAddress(string i_deviceName)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name
                                    , "Target={0}", i_deviceName);
                // Returns an empty string while suspended or disposing, since both set
                // m_isDisposing, and never reads or changes the cache.
                if (!this.checkCommunicateThread())
                {
                    return string.Empty;
                }

                // Builds a fresh info object and asks only for the IP address. If the native call
                // fails the address is empty; if getPrinterInfo catches an exception, the address
                // stays null.
                Func<string> action = () =>
                {
                    CDtOutputDevicePrinterInfo printerInfo = new CDtOutputDevicePrinterInfo();
                    printerInfo.PrinterName = i_deviceName;
                    getPrinterInfo(DTSU_MODE.DTSU_GET_IPADDRESSONLY, ref printerInfo);
                    return printerInfo.IpAddress;
                };

                // Invoke blocks the caller until the query has finished on the communication
                // thread, so each native call is made from that one thread.
                return this.m_threadDispatcher.Invoke(action);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        ///　プリンタ情報を取得
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>指定したデバイスのプリンタ情報</returns>
        public CDtOutputDevicePrinterInfo GetTargetPrinterInfo(string i_printerName)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // When the thread is unavailable, or the name is null or empty, the caller gets
                // this default object with every field null or zero.
                CDtOutputDevicePrinterInfo printerInfo = new CDtOutputDevicePrinterInfo();
                if (!this.checkCommunicateThread())
                {
                    return printerInfo;
                }

                Func<CDtOutputDevicePrinterInfo> action = () =>
                {
                    if (!string.IsNullOrEmpty(i_printerName))
                    {
                        printerInfo.PrinterName = i_printerName;
                        // A full query fills IP, model, completion mode, community and index, and
                        // the result then replaces Info of an existing cache entry. During
                        // initialization the entry does not exist yet, so setPrinterDataTable does
                        // nothing and addPrinterDataTable stores the returned object itself.
                        getPrinterInfo(DTSU_MODE.DTSU_GET_FULL, ref printerInfo);
                        this.setPrinterDataTable(printerInfo);
                    }
                    return printerInfo;
                };

                // When this is called from the communication thread itself, as during
                // initialization, Invoke runs the lambda at once instead of queuing it, so the
                // thread does not wait on itself.
                return this.m_threadDispatcher.Invoke(action);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 指定したデバイスの監視を開始する
        /// </summary>
        /// <param name="i_deviceName">プリンタ名</param>
        /// <param name="i_statusEvent">監視ハンドラ</param>
        /// <param name="i_printerKey">プリンタ監視をユニークに識別するキー</param>
        [CLSCompliant(false)]
        public bool StartTargetDeviceMonitor(string i_deviceName, System.EventHandler<CDtDeviceStatusEventArgs> i_statusEvent, object i_printerKey)
        {
            string classMethodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;

            try
            {
                CDtDefines.Logger.LogFunctionStart(classMethodName, "Target={0}", i_deviceName);
                if (!this.checkCommunicateThread())
                {
                    return false;
                }

                // The cache is checked under the lock on the caller's thread. An unknown device
                // returns false at once, while a known one only queues the work, so true means the
                // start was scheduled, not that the monitor is running.
                lock (m_printerDataTableLockObject)
                {
                    if (this.m_printerDataTable.ContainsKey(i_deviceName))
                    {
                        Action action = () =>
                        {
                            // Runs later on the communication thread and looks the entry up again.
                            CDtPrinterData printerData = this.m_printerDataTable[i_deviceName];
                            // One CDtDeviceMonitor is kept per printer key. Repeated starts with
                            // the same key reuse it and only add another subscription of
                            // i_statusEvent.
                            if (!printerData.ContainsStatusDeviceMonitor(i_printerKey))
                            {
                                try
                                {
                                    CDtDeviceMonitor statusHandler = new CDtDeviceMonitor(i_deviceName);
                                    printerData.SetStatusDeviceMonitor(i_printerKey, statusHandler);
                                }
                                catch (Exception ex)
                                {
                                    // A failure here is only logged; GetStatusDeviceMonitor below
                                    // then returns null for this key.
                                    CDtDefines.Logger.LogErrorException(ex);
                                }
                            }
                            CDtDeviceMonitor monitorHandler = printerData.GetStatusDeviceMonitor(i_printerKey);
                            try
                            {
                                monitorHandler.DeviceStatusEvent += i_statusEvent;
                                CDtDefines.Logger.LogComment(15u, "CDtDeviceMonitor:Start Device={0} at {1}", i_deviceName, classMethodName);
                                monitorHandler.Start();
                                // The request flag is set only after Start returns without error,
                                // and StopTargetDeviceMonitor calls Stop only when this flag is
                                // set.
                                printerData.SetRequestStatusEvent(i_printerKey, true);
                            }
                            catch (Exception ex)
                            {
                                CDtDefines.Logger.LogErrorException(ex);
                                // The handler is unsubscribed again, so a failed start leaves no
                                // subscription from this call.
                                monitorHandler.DeviceStatusEvent -= i_statusEvent;
                            }
                        };
                        this.m_threadDispatcher.BeginInvoke(action);
                        return true;
                    } 
                    return false;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(classMethodName);
            }
        }

        /// <summary>
        /// 指定したデバイスの監視を停止する
        /// </summary>
        /// <param name="i_deviceName">プリンタ名</param>
        /// <param name="i_statusEvent">監視ハンドラ</param>
        /// <param name="i_printerKey">プリンタ監視をユニークに識別するキー</param>
        [CLSCompliant(false)]
        public void StopTargetDeviceMonitor(string i_deviceName, System.EventHandler<CDtDeviceStatusEventArgs> i_statusEvent, object i_printerKey)
        {
            string classMethodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
            try
            {
                CDtDefines.Logger.LogFunctionStart(classMethodName, "Target={0}", i_deviceName);
                if (!this.checkCommunicateThread())
                {
                    return;
                }

                // As with starting, only a known device queues work, and the method returns before
                // the monitor has been stopped.
                lock (m_printerDataTableLockObject)
                {
                    if (this.m_printerDataTable.ContainsKey(i_deviceName))
                    {
                        Action action = () =>
                        {
                            CDtPrinterData printerData = this.m_printerDataTable[i_deviceName];
                            // A key that was never started is ignored.
                            if (printerData.ContainsStatusDeviceMonitor(i_printerKey))
                            {
                                CDtDeviceMonitor monitorHandler = printerData.GetStatusDeviceMonitor(i_printerKey);
                                try
                                {
                                    // Stop is skipped when the last start failed or the monitor
                                    // was already stopped, because the flag is false in both
                                    // cases.
                                    if (printerData.IsStatusEventRequest(i_printerKey))
                                    {
                                        CDtDefines.Logger.LogComment(15u, "CDtDeviceMonitor:Stop Device={0} at {1}", i_deviceName, classMethodName);
                                        monitorHandler.Stop();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    CDtDefines.Logger.LogErrorException(ex);
                                }
                                finally
                                {
                                    // Runs even when Stop throws: the flag is cleared and the
                                    // handler detached, but the monitor stays stored under the
                                    // key, so a later start reuses it.
                                    printerData.SetRequestStatusEvent(i_printerKey, false);
                                    monitorHandler.DeviceStatusEvent -= i_statusEvent;
                                }
                            }

                        };
                        this.m_threadDispatcher.BeginInvoke(action);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(classMethodName);
            }
        }

        /// <summary>
        /// ModelSpace RemoteUIを起動する
        /// </summary>
        /// <param name="i_path">アプリケーションパス</param>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static void ShowRemoteUI(string i_path)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // RemoteUIプロセス起動
                CDtDefines.Logger.LogWarning("StartProcess:{0} at {1}", i_path, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Every failure except the cancel case handled below becomes a
                // CDtOutputBarException with message MG_OTB_0069. The code depends on the
                // exception type: 001 for Win32Exception, 002 for InvalidOperationException and
                // 003 for FileNotFoundException.
                System.Diagnostics.Process.Start(i_path);
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                CDtDefines.Logger.LogError("Win32Exception:Message = {0}, ErrorCode = {1}", ex.Message, ex.ErrorCode);
                // ユーザが権限許可ダイアログ[いいえ]ボタン押下した場合はエラーにしない。
                if (ex.NativeErrorCode == 1223)
                {
                    return;
                }

                string errorCode = CDtOutputBarException.GetErrorCode("001");
                throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0069", errorCode), errorCode);
            }
            catch (System.InvalidOperationException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                string errorCode = CDtOutputBarException.GetErrorCode("002");
                throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0069", errorCode), errorCode);
            }
            catch (System.IO.FileNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                string errorCode = CDtOutputBarException.GetErrorCode("003");
                throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0069", errorCode), errorCode);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 一時中断
        /// </summary>
        public void Suspend()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Stops every monitor and empties the cache on the communication thread but keeps
                // the thread and its Dispatcher alive for Resume. Because m_isDisposing stays
                // true, every call that goes through checkCommunicateThread returns early until
                // Resume.
                this.finishManager(isSuspend: true);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 再開
        /// </summary>
        public void Resume()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Clearing m_isDisposing first reopens checkCommunicateThread and lets the queued
                // initialize get past its disposing check. If the Dispatcher is null, as after
                // Dispose, nothing is queued here; a later public call then restarts the thread
                // through checkCommunicateThread, and the new thread runs initialize because
                // m_isInitialized is false.
                this.m_isDisposing = false;
                if (this.m_threadDispatcher != null)
                {
                    Action action = () =>
                    {
                        initialize();
                    };
                    // BeginInvoke returns at once, so the cache is refilled asynchronously, and
                    // IsInitialized turns true when that run completes.
                    this.m_threadDispatcher.BeginInvoke(action);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 通信スレッドの開始
        /// </summary>
        private void startCommunicateThread()
        {
            this.m_communicateThread = new Thread(this.communicate);
            // The thread uses the STA apartment and is a background thread, so it does not keep
            // the process alive on exit.
            this.m_communicateThread.SetApartmentState(ApartmentState.STA);
            this.m_communicateThread.IsBackground = true;
            // The thread's Dispatcher is available only after communicate has stored it, which is
            // why callers wait on m_threadDispatcher.
            this.m_communicateThread.Start();
        }

        /// <summary>
        /// 通信処理
        /// </summary>
        private void communicate()
        {
            try
            {
                //本スレッド(バックグラウンド実行)
                this.m_threadDispatcher = Dispatcher.CurrentDispatcher;

                // The Dispatcher is stored first, so initialize's calls to GetTargetPrinterInfo
                // pass checkCommunicateThread and their Invoke runs inline. Initialize runs only
                // while m_isInitialized is false, so a thread restarted after an unexpected exit
                // keeps the existing cache.
                if (this.m_isInitialized == false)
                {
                    this.initialize();
                }
                Dispatcher.Run();   //中断時は、通信メソッドで実行されているThread.Abort()にて処理が終了する
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogError("CommunicateThread finished by illegal error at {0}.", MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                // Clearing the Dispatcher on every exit path lets checkCommunicateThread see the
                // thread as gone and start a new one.
                this.m_threadDispatcher = null;
            }
        }

        /// <summary>
        /// 通信スレッドの確認
        /// </summary>
        /// <returns>実行可能状態か</returns>
        private bool checkCommunicateThread()
        {
            // Returns false while Suspend or Dispose is in effect, so public calls do nothing
            // instead of using an emptied cache.
            if (this.m_isDisposing)
            {
                return false;
            }

            //参照エラー発生時は再度起動
            if ((this.m_communicateThread == null) || (!this.m_communicateThread.IsAlive) || (this.m_threadDispatcher == null))
            {
                // A missing or dead thread is replaced. A live thread with no Dispatcher yet is
                // still starting and is only waited for.
                if ((this.m_communicateThread == null) || (!this.m_communicateThread.IsAlive))
                {
                    this.m_communicateThread = null;
                    this.m_threadDispatcher = null;
                    CDtDefines.Logger.LogWarning("Restart CommunicateThread at {0}.", MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                    this.startCommunicateThread();
                }

                //初期化完了まで待機
                while (this.m_threadDispatcher == null)
                {
                    //破棄中だったら初期化終了を待たずに終了
                    if (this.m_isDisposing == true)
                    {
                        return false;
                    }
                    // The loop spins until the thread publishes its Dispatcher. If that thread
                    // dies first, another is started; if the disposing flag is set meanwhile, the
                    // wait ends with false.
                    Thread thread = this.m_communicateThread;
                    if ((thread == null) || (!thread.IsAlive))
                    {
                        CDtDefines.Logger.LogWarning("Restart CommunicateThread at {0}.", MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                        this.startCommunicateThread();
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        private void initialize()
        {
            string classMethodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(classMethodName);
                // m_isInitializing is raised before the disposing check, so finishManager, which
                // waits on it, cannot run finish in the middle of a load.
                this.m_isInitializing = true;

                if (this.m_isDisposing)
                {
                    return;
                }

                this.getInstalledPrinters();
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                // Set in finally, so the synchronous constructor's wait ends even when loading
                // fails or is skipped because of disposal.
                this.m_isInitialized = true;
                this.m_isInitializing = false;
                CDtDefines.Logger.LogLocalFunctionEnd(classMethodName);
            }
        }

        /// <summary>
        /// 終了処理(通信スレッドから実行)
        /// </summary>
        private void finish()
        {
            string classMethodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(classMethodName);
                // Runs on the communication thread through finishManager's Invoke, the same thread
                // on which the monitors were started.
                this.clearPrinterDataTable();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(classMethodName);
            }
        }

        /// <summary>
        /// プリンタ情報テーブルにプリンタ情報を追加する
        /// </summary>
        /// <param name="i_printerInfo">プリンタ情報</param>
        private void addPrinterDataTable(CDtOutputDevicePrinterInfo i_printerInfo)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                lock (m_printerDataTableLockObject)
                {
                    // Duplicate names are skipped. The lock is held while GetTargetPrinterInfo
                    // runs on the communication thread; its Invoke runs inline there, and the
                    // nested lock in setPrinterDataTable is re-entered by the same thread.
                    if (!this.m_printerDataTable.ContainsKey(i_printerInfo.PrinterName))
                    {
                        try
                        {
                            CDtOutputDevicePrinterInfo info = this.GetTargetPrinterInfo(i_printerInfo.PrinterName);
                            CDtPrinterData printerData = new CDtPrinterData(info);
                            // The entry is keyed by the name in the returned info. An empty name
                            // comes back with a null PrinterName, so Add throws and the catch only
                            // logs it.
                            this.m_printerDataTable.Add(info.PrinterName, printerData);
                            return;
                        }
                        catch (Exception ex)
                        {
                            CDtDefines.Logger.LogErrorException(ex);
                            return;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// プリンタ情報テーブルにプリンタ情報を設定する
        /// </summary>
        /// <param name="i_printerInfo">プリンタ情報</param>
        private void setPrinterDataTable(CDtOutputDevicePrinterInfo i_printerInfo)
        {
            lock (m_printerDataTableLockObject)
            {
                // Only an existing entry's Info is replaced, and its monitors are kept; a name not
                // yet in the table is ignored.
                if (this.m_printerDataTable.ContainsKey(i_printerInfo.PrinterName))
                {
                    this.m_printerDataTable[i_printerInfo.PrinterName].Info = i_printerInfo;
                }
            }
        }

        /// <summary>
        /// プリンタ情報テーブルをクリアする
        /// </summary>
        private void clearPrinterDataTable()
        {
            lock (m_printerDataTableLockObject)
            {
                // Every entry's monitors are stopped before the table is emptied. After that,
                // monitor calls for any device return false or do nothing until initialize refills
                // the table.
                foreach (string printerName in this.m_printerDataTable.Keys)
                {
                    CDtPrinterData printerData = this.m_printerDataTable[printerName];
                    finishPrinterData(printerName, printerData);
                }
                this.m_printerDataTable.Clear();
            }
        }

        /// <summary>
        /// プリンタ終了処理
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <param name="i_printerData">プリンタ情報</param>
        private static void finishPrinterData(string i_printerName, CDtPrinterData i_printerData)
        {
            if (i_printerData == null)
            {
                return;
            }

            string classMethodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;

            // Every stored monitor is stopped whatever its request flag. A monitor that throws is
            // logged and skipped, so the rest are still stopped.
            if (i_printerData.HasStatusEvents == true)
            {
                foreach (CDtDeviceMonitor statusHandler in i_printerData.GetStatusDeviceMonitors())
                {
                    try
                    {
                        CDtDefines.Logger.LogComment(15u, "CDtDeviceManager(ForStatus):Stop Device={0} at {1}", i_printerName, classMethodName);
                        statusHandler.Stop();
                    }
                    catch (Exception ex)
                    {
                        CDtDefines.Logger.LogErrorException(ex);
                    }
                }
            }
        }

        /// <summary>
        /// 導入済みプリンタ情報を取得する
        /// </summary>
        private void getInstalledPrinters()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                IList<string> printerList = CDtPrinterUtility.GetInstalledPrinters();
                // A null list leaves the table empty; each name goes through addPrinterDataTable,
                // which queries it in full.
                if (printerList != null)
                {
                    foreach (string printerName in printerList)
                    {
                        CDtOutputDevicePrinterInfo printerInfo = new CDtOutputDevicePrinterInfo();
                        printerInfo.PrinterName = printerName;
                        this.addPrinterDataTable(printerInfo);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// プリンタ情報取得処理
        /// </summary>
        /// <param name="i_mode">取得モード</param>
        /// <param name="o_printerInfo">プリンタ情報</param>
        private static void getPrinterInfo(DTSU_MODE i_mode, ref CDtOutputDevicePrinterInfo o_printerInfo)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                uint mode;
                // The enum is mapped to the native mode value: IP-only becomes 0 and full becomes
                // 1.
                if (i_mode == DTSU_MODE.DTSU_GET_IPADDRESSONLY)
                {
                    mode = 0;
                }
                else 
                {
                    mode = 1;
                }

                // Each output buffer is allocated with a capacity of 256 characters for the native
                // call to write into.
                StringBuilder boutputIp = new StringBuilder(256);
                StringBuilder boutputItemName = new StringBuilder(256);
                StringBuilder boutputCompleteFlg = new StringBuilder(256);
                StringBuilder boutputCommunity = new StringBuilder(256);
                StringBuilder boutputIfIndex = new StringBuilder(256);

                bool isSuccess = NativeMethods.DtTU_GetPrinterInfo(o_printerInfo.PrinterName, mode,
                    boutputIp, boutputItemName, boutputCompleteFlg, boutputCommunity, boutputIfIndex);
                CDtDefines.Logger.LogComment(15u, "PrinterNativeMethods:DtTU_GetPrinterInfo DTSU_MODE={0}, isSuccess={1} at {2}", i_mode, isSuccess, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                if (isSuccess == true)
                {
                    // In IP-only mode only IpAddress is written; the object is passed by ref, so
                    // its other fields keep their earlier values.
                    if (i_mode.Equals(DTSU_MODE.DTSU_GET_IPADDRESSONLY))
                    {
                        o_printerInfo.IpAddress = boutputIp.ToString();
                    }
                    else 
                    {
                        o_printerInfo.IpAddress = boutputIp.ToString();
                        // Exact, case-sensitive matches. Any other name from a successful call
                        // becomes OtherDevice, which IsTargetDevice rejects.
                        if (boutputItemName.ToString() == "DeskTopDevice")
                        {
                            o_printerInfo.DeviceModel = DtDeviceModel.DesktopDevice;
                        }
                        else if (boutputItemName.ToString() == "LPR Printer(StandardMIB)")
                        {
                            o_printerInfo.DeviceModel = DtDeviceModel.StandardMIBDevice;
                        }
                        else 
                        {
                            o_printerInfo.DeviceModel = DtDeviceModel.OtherDevice;
                        }

                        // The numeric outputs are parsed with invariant culture only when they are
                        // non-empty. Text "2" gives 2, and empty text leaves CompleteMode or
                        // DeviceIndex unchanged. Non-numeric text throws FormatException, which
                        // the outer catch logs, keeping the fields already set.
                        if (boutputCompleteFlg.Length != 0)
                        {
                            o_printerInfo.CompleteMode = Int32.Parse(boutputCompleteFlg.ToString(), CultureInfo.InvariantCulture);
                        }
                        o_printerInfo.CommunityName = boutputCommunity.ToString();
                        if (boutputIfIndex.Length != 0)
                        {
                            o_printerInfo.DeviceIndex = Int32.Parse(boutputIfIndex.ToString(), CultureInfo.InvariantCulture);
                        }
                    }
                }
                else
                {
                    // A failed call resets every field. None keeps a failure distinct
                    // from an unrecognised model.
                    o_printerInfo.IpAddress = string.Empty;
                    o_printerInfo.DeviceModel = DtDeviceModel.None;
                    o_printerInfo.CompleteMode = 0;
                    o_printerInfo.CommunityName = string.Empty;
                    o_printerInfo.DeviceIndex = 0;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region ■IDisposeのDispose

        /// <summary>
        /// 破棄処理
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) runs finishManager without suspending, so the thread is aborted after
            // its cache is cleared.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 破棄
        /// </summary>
        /// <param name="i_disposing">破棄フラグ</param>
        private void Dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // With false nothing is released; only the explicit path cleans up.
                if (i_disposing == true)
                {
                    this.finishManager(isSuspend: false);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// マネージャ終了処理
        /// </summary>
        /// <param name="isSuspend">一時中断フラグ</param>
        private void finishManager(bool isSuspend)
        {
            // Set first, so checkCommunicateThread rejects new calls and a constructor still
            // waiting for initialization gives up.
            this.m_isDisposing = true;
            if (this.m_communicateThread != null)
            {
                // With no Dispatcher, the thread has not started its loop or has already ended,
                // and finish is skipped.
                if (this.m_threadDispatcher != null)
                {
                    //初期化完了まで待機
                    while (this.m_isInitializing == true)
                    {
                        // Pumps the calling thread's messages while a running initialize
                        // completes, so finish is never requested during a load.
                        CDtOutputBarCommon.DoEvents();  //FormのSuspendで初期化再開されないように
                    }
                    Action action = () =>
                    {
                        finish();
                    };
                    // Invoke blocks until all monitors are stopped and the table is empty on the
                    // communication thread.
                    this.m_threadDispatcher.Invoke(action);
                }
                if (isSuspend == false)
                {
                    // Abort raises ThreadAbortException in communicate, whose finally clears the
                    // Dispatcher. Suspend skips this step so that Resume can queue initialize on
                    // the same thread.
                    this.m_communicateThread.Abort();
                    this.m_communicateThread = null;
                }
            }
            // Cleared last, so IsInitialized reports false after both Suspend and Dispose.
            this.m_isInitialized = false;
        }

        #endregion
    }
}
