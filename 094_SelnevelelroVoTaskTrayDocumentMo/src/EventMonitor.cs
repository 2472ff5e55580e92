/*
 * Turns file-system watching on or off for monitored folders and turns each reported change into a
 * queued new-arrival update. Callers come in through RunWorkerSync, or by running the worker with
 * a bool argument that reaches the DoWork handler. Both paths reach setEvent, which under a static
 * lock either sweeps every monitor target (when no folder path is given) or updates one
 * cabinet/folder pair. For each target it finds the protocol handler wrapper whose CabinetPath
 * matches, reconnecting that wrapper if needed, or it creates and registers a new wrapper. It then
 * adds, removes or clears watchers only when the cabinet capability reports CanFileSystemWatcher,
 * and the watchers call onChanged, which enqueues a CDtNewArrivalUpdateQueueData. All state is
 * static, so Dispose on any instance sets the shared disposing flag and tears down every wrapper
 * in the manager's list, taking s_lockObject before CDtProtocolHandlerManager.LockObject, as
 * setEvent's path does.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionFilesManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.Common;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <summary>
    /// File system event type
    /// </summary>
    public enum DtFileSystemEventType
    {
        /// <summary>
        /// Monitoring folder
        /// </summary>
        MonitoringFolder,

        /// <summary>
        /// Auto execution folder
        /// </summary>
        AutoExecutionFolder
    }

    /// <summary>
    /// Class of CDtUpdateItemEventBusinessWorker
    /// </summary>
    internal class CDtUpdateItemEventBusinessWorker : BackgroundWorker, IDisposable
    {
        #region Member Variables

        /// <summary>
        /// disposing flag
        /// </summary>
        private static bool s_disposing = false;

        /// <summary>
        /// Lock Object
        /// </summary>
        private static object s_lockObject = new object();

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the CDtUpdateItemEventBusinessWorker class.
        /// </summary>
        internal CDtUpdateItemEventBusinessWorker():
            base()
        {
            // The handler is static and the class has no per-instance state, so every instance
            // routes DoWork into the same shared logic and the same lock.
            this.DoWork += doUpdateItemEventWorkEventHandler;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Busy Worker Run
        /// </summary>
        /// <param name="i_argument">thread's setting enable flag</param>
        /// <param name="i_monitorFolderPath">Folder path</param>
        /// <param name="i_cabinetPath">Cabinet path</param>
        public static void RunWorkerSync(bool i_argument, string i_monitorFolderPath, string i_cabinetPath)
        {
            // Runs on the caller's thread, not the worker thread, and returns only after setEvent
            // has taken s_lockObject and finished. A null or empty folder path turns this call
            // into a full start or stop sweep instead of a single-folder update.
            setEvent(i_argument, i_monitorFolderPath, i_cabinetPath);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// DoWork event of Busy Worker
        /// </summary>
        /// <param name="i_sender">Event source</param>
        /// <param name="i_eventArgs">Event data</param>
        private static void doUpdateItemEventWorkEventHandler(object i_sender, DoWorkEventArgs i_eventArgs)
        {
            if (i_eventArgs == null)
            {
                return;
            }

            // The argument must be a boxed bool; any other type or null makes the cast yield null,
            // and the run then does nothing. A bool always means a full sweep because both paths
            // are passed as empty: true starts watchers for every target and false stops them.
            bool? isEnable = i_eventArgs.Argument as bool?;
            if (isEnable != null)
            {
                setEvent(isEnable.Value, string.Empty, string.Empty);
            }
        }

        /// <summary>
        /// for setEvent
        /// </summary>
        /// <param name="i_isEnable">setting flag</param>
        /// <param name="i_monitorFolderPath">Folder path</param>
        /// <param name="i_cabinetPath">Cabinet path</param>
        private static void setEvent(bool i_isEnable, string i_monitorFolderPath, string i_cabinetPath)
        {
            // Serializes every start sweep, stop sweep and single-folder update, and Dispose takes
            // the same lock, so a sweep and the teardown never run at the same time. This lock is
            // always taken before CDtProtocolHandlerManager.LockObject, in the same order Dispose
            // uses.
            lock (s_lockObject)
            {
                // Every exception is logged and swallowed here, so callers never see a failure and
                // the lock is released normally. An exception ends the current sweep at whichever
                // target it reached, and the remaining targets are not processed.
                try
                {
                    // Folder Path指定なしの場合は一斉に配信時の処理とみなす
                    if (string.IsNullOrEmpty(i_monitorFolderPath))
                    {
                        if (i_isEnable)
                        {
                            // All Enable
                            startEventMonitor();
                        }
                        else
                        {
                            // All Disable
                            stopEventMonitor();
                        }
                    }
                    else
                    {
                        // The cabinet path is passed through unchanged and must match a wrapper's
                        // CabinetPath exactly (plain string Equals). Folder paths, by contrast,
                        // are compared case-insensitively elsewhere in this class.
                        updateEventMonitor(i_isEnable, i_monitorFolderPath, i_cabinetPath);
                    }
                }
                catch (InvalidCastException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                }
                catch (OutOfMemoryException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                }
                catch (CDtDMSNotFoundException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                }
                catch (CDtUnauthorizedAccessException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                }
                catch (CDtCredentialException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                }
                catch (CDtItemNotFoundException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                }
                catch (CDtArgumentException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                }
                catch (CDtInvalidLicenseException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                }
                catch (CDtResourceThresholdException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                }
                catch (Exception e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                }
            }
        }

        /// <summary>
        /// Enable All
        /// </summary>
        private static void startEventMonitor()
        {
            // Enable
            foreach (CDtMonitorTarget target in CDtMoniTargetHandlerManager.Instance.TargetList.TargetList)
            {
                // Checked once per target, so when Dispose sets the flag in the middle of a sweep,
                // the loop returns before the next target and releases s_lockObject, which Dispose
                // is waiting to acquire.
                if (s_disposing)
                {
                    return;
                }

                // CabinetPath, FolderPathのうち、必要な情報ではない項目には、nullを設定されている可能性がある
                if (!checkMonitorTargetEventSetting(target))
                {
                    continue;
                }

                // The manager lock is taken per target rather than across the whole sweep, so
                // other holders of that lock can run between targets but not while one target's
                // wrapper is being matched, connected and given a watcher.
                lock (CDtProtocolHandlerManager.LockObject)
                {
                    // Set on any cabinet match, even if the reconnect or the watcher registration
                    // then fails. That stops a second wrapper from being created for a cabinet
                    // that already has one.
                    bool hasSameCabinetProtocolHandlerWrapper = false;

                    // ジョブネットワーカースレッドでProtocolHandlerWrapperのConnectが接続し直されたりするので、処理を抜けるまでにロックしておく
                    foreach (CDtProtocolHandlerWrapper protocolHandlerWrapper in
                        CDtProtocolHandlerManager.GetProtocolHandlerWrapperList())
                    {
                        try
                        {
                            // ソフトウェアアップデート時にはNewDocumentManagerが差し替えられる。
                            // 情報の古いインスタンスが(Disposeされているが)使われている可能性があり、nullの場合がある。
                            if (protocolHandlerWrapper != null && protocolHandlerWrapper.CabinetPath.Equals(target.CabinetPath))
                            {
                                hasSameCabinetProtocolHandlerWrapper = true;

                                // RawリストにCabinetが追加されると、ProtocolHandlerWrapperがコネクションを破棄ｽるので
                                // Rawリスト変更時でも接続状態を維持できるよう、ここで再接続する
                                // NewDocumentManagerに接続されているのはObjectSettingのキャビネットのみで設定変更されるたびに都度登録されるので
                                // Rawの設定はここで再接続する
                                bool reconnected = true;
                                // Connect is tried only when the wrapper reports itself
                                // disconnected, and a null result counts as a failure. Because of
                                // short-circuiting, a wrapper that is already connected is never
                                // reconnected here.
                                if (!protocolHandlerWrapper.Connected && protocolHandlerWrapper.Connect(target.CabinetPath) == null)
                                {
                                    reconnected = false;
                                }
                                // On a failed reconnect nothing is registered, and the scan moves
                                // on to the next wrapper, because this path has no break.
                                if (reconnected)
                                {
                                    // キャビネットの機能がFileSystemWatcherに対応しているか判定する
                                    CDtCabinetCapability cabinetCapability =
                                        protocolHandlerWrapper.GetCabinetCapability(
                                            target.CabinetPath, target.FolderPath);
                                    // A null capability, or one without CanFileSystemWatcher,
                                    // gives this cabinet no watcher through this wrapper. The scan
                                    // then continues with later wrappers, which may also match the
                                    // same cabinet.
                                    if (cabinetCapability != null && cabinetCapability.CanFileSystemWatcher)
                                    {
                                        // すでに同じフォルダ範囲が監視対象になってないか確認する
                                        IList<string> registeredWatcherPathList =
                                            protocolHandlerWrapper.GetFileSystemWatcherPathList();
                                        // Folder paths are matched with OrdinalIgnoreCase, so a
                                        // registered "Docs\In" blocks a target "docs\in". An empty
                                        // list skips the check and goes straight to registration.
                                        if (registeredWatcherPathList.Count > 0)
                                        {
                                            bool alreadyContained = false;
                                            foreach (string registeredWatcherPath in registeredWatcherPathList)
                                            {
                                                if (registeredWatcherPath.Equals(target.FolderPath, StringComparison.OrdinalIgnoreCase))
                                                {
                                                    // 既に登録されているフォルダを含んでいたらスキップ
                                                    alreadyContained = true;
                                                    break;
                                                }
                                            }
                                            if (alreadyContained)
                                            {
                                                // This continue applies to the wrapper loop, not the
                                                // target loop. The next wrapper is therefore
                                                // examined and, if it serves the same cabinet
                                                // without that folder, may still receive the
                                                // watcher.
                                                continue;
                                            }
                                        }

                                        // The static onChanged is passed as the callback, so
                                        // events from this watcher feed the new-arrival queue.
                                        protocolHandlerWrapper.AddFileSystemWatcher(
                                            DtFileSystemEventType.MonitoringFolder, target.FolderPath, onChanged);
                                        break; // 1つのWrapperに登録したら以後は対象外
                                    }
                                }
                            }
                        }
                        catch (CDtArgumentException ae)
                        {
                            // Argument errors and CIw errors from one wrapper are logged, and the
                            // scan continues with the next wrapper. Any other exception type
                            // leaves the whole sweep and is caught by setEvent.
                            CDtDefines.Logger.LogErrorException(ae);
                        }
                        catch (CIwException ie)
                        {
                            CDtDefines.Logger.LogErrorException(ie);
                        }
                    }
                    // ProtocolHandlerManager.GetProtocolHandlerWrapperList()の対象キャビネットが見つけられなかったときは
                    // 監視する先を新規作成して、処理を継続する。
                    if (!hasSameCabinetProtocolHandlerWrapper)
                    {
                        CDtProtocolHandlerWrapper protocolHandlerWrapper = null;
                        try
                        {
                            // getProtocolHandlerWrapper only constructs the wrapper; the Connect
                            // below is what ties it to the target's cabinet.
                            protocolHandlerWrapper = getProtocolHandlerWrapper();
                            {
                                bool reconnected = true;
                                if (!protocolHandlerWrapper.Connected && protocolHandlerWrapper.Connect(target.CabinetPath) == null)
                                {
                                    reconnected = false;
                                }
                                if (reconnected)
                                {
                                    // キャビネットの機能がFileSystemWatcherに対応しているか判定する
                                    CDtCabinetCapability cabinetCapability =
                                        protocolHandlerWrapper.GetCabinetCapability(
                                            target.CabinetPath, target.FolderPath);
                                    if (cabinetCapability != null && cabinetCapability.CanFileSystemWatcher)
                                    {
                                        // すでに同じフォルダ範囲が監視対象になってないか確認する
                                        IList<string> registeredWatcherPathList =
                                            protocolHandlerWrapper.GetFileSystemWatcherPathList();
                                        // This is the same case-insensitive duplicate check, but
                                        // here continue skips to the next target. The new wrapper
                                        // is then neither given a watcher nor added to the list.
                                        if (registeredWatcherPathList.Count > 0)
                                        {
                                            bool alreadyContained = false;
                                            foreach (string registeredWatcherPath in registeredWatcherPathList)
                                            {
                                                if (registeredWatcherPath.Equals(target.FolderPath, StringComparison.OrdinalIgnoreCase))
                                                {
                                                    // 既に登録されているフォルダを含んでいたらスキップ
                                                    alreadyContained = true;
                                                    break;
                                                }
                                            }
                                            if (alreadyContained)
                                            {
                                                continue;
                                            }
                                        }

                                        protocolHandlerWrapper.AddFileSystemWatcher(
                                            DtFileSystemEventType.MonitoringFolder, target.FolderPath, onChanged);
                                    }

                                    // The wrapper is added once it is connected, even when the
                                    // cabinet can't host a watcher, so later scans of that list
                                    // can match it by cabinet path instead of creating another.
                                    // The add happens after the wrapper loop has finished, so that
                                    // enumeration is not changed mid-iteration.
                                    CDtProtocolHandlerManager.GetProtocolHandlerWrapperList().Add(protocolHandlerWrapper);
                                }
                                else
                                {
                                    // A wrapper whose Connect returned null is dropped and not
                                    // added to the list.
                                    protocolHandlerWrapper = null;
                                }
                            }
                            // Moves on to the next target; the logged exceptions below end the
                            // same way, so one failing cabinet does not stop the sweep.
                            continue;
                        }
                        catch (CDtArgumentException ae)
                        {
                            CDtDefines.Logger.LogErrorException(ae);
                            continue;
                        }
                        catch (CIwException ie)
                        {
                            CDtDefines.Logger.LogErrorException(ie);
                            continue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Disabled All
        /// </summary>
        private static void stopEventMonitor()
        {
            // Unlike startEventMonitor, this sweep checks no s_disposing flag and uses only
            // existing wrappers; a cabinet without a wrapper is left alone.
            foreach (CDtMonitorTarget target in CDtMoniTargetHandlerManager.Instance.TargetList.TargetList)
            {
                // CabinetPath, FolderPathのうち、必要な情報ではない項目には、nullを設定されている可能性がある
                if (!checkMonitorTargetEventSetting(target))
                {
                    continue;
                }

                lock (CDtProtocolHandlerManager.LockObject)
                {
                    // ジョブネットワーカースレッドでProtocolHandlerWrapperのConnectが接続し直されたりするので、処理を抜けるまでにロックしておく
                    foreach (CDtProtocolHandlerWrapper protocolHandlerWrapper in
                        CDtProtocolHandlerManager.GetProtocolHandlerWrapperList())
                    {
                        // ソフトウェアアップデート時にはNewDocumentManagerが差し替えられる。
                        // 情報の古いインスタンスが(Disposeされているが)使われている可能性があり、nullの場合がある。
                        if (protocolHandlerWrapper != null && protocolHandlerWrapper.CabinetPath.Equals(target.CabinetPath))
                        {
                            // RawリストにCabinetが追加されると、ProtocolHandlerWrapperがコネクションを破棄ｽるので
                            // Rawリスト変更時でも接続状態を維持できるよう、ここで再接続する
                            //NewDocumentManagerに接続されているのはObjectSettingのキャビネットのみで設定変更されるたびに都度登録されるので
                            // Rawの設定はここで再接続する
                            bool reconnected = true;
                            // This Connect sits outside the try below, so an exception from it
                            // ends the whole stop sweep and reaches setEvent's handlers instead of
                            // being logged per wrapper.
                            if (!protocolHandlerWrapper.Connected && protocolHandlerWrapper.Connect(target.CabinetPath) == null)
                            {
                                reconnected = false;
                            }
                            if (reconnected)
                            {
                                try
                                {
                                    // クライアントオブジェクトでFileSystemWatcherが対応しているか判定する
                                    CDtCabinetCapability cabinetCapability =
                                        protocolHandlerWrapper.GetCabinetCapability(
                                            target.CabinetPath, target.FolderPath);
                                    if (cabinetCapability != null && cabinetCapability.CanFileSystemWatcher)
                                    {
                                        // ClearFileSystemWatcher takes no folder argument, so the
                                        // call is not limited to target.FolderPath. Several
                                        // targets that share this wrapper's cabinet each lead to a
                                        // clear of the same wrapper.
                                        protocolHandlerWrapper.ClearFileSystemWatcher();
                                    }
                                }
                                catch (CIwException ie)
                                {
                                    CDtDefines.Logger.LogErrorException(ie);
                                }
                                // The break happens only after a successful reconnect. If Connect
                                // returned null, the scan keeps looking at further wrappers with
                                // the same cabinet.
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// EventMonitoring on/off
        /// </summary>
        /// <param name="i_isEnable">EventMonitoring enable flag</param>
        /// <param name="i_monitorFolderPath">Registered folder path</param>
        /// <param name="i_cabinetPath">Registered Cabinet path</param>
        private static void updateEventMonitor(bool i_isEnable, string i_monitorFolderPath, string i_cabinetPath)
        {
            // FolderPathは必ず指定されているので、FolderPathが設定されていない可能性があるCabinetPathは指定しない
            // モニター対象が存在しない、またはモニター対象がイベント監視しない対象の場合は処理を終了する
            if (i_isEnable)
            {
                // Only enabling looks the target up and validates it. Disabling goes ahead with
                // the given paths even when no monitor target exists for them, so a watcher can
                // still be removed for a folder whose target is gone.
                CDtMonitorTarget monitorTarget = CDtMoniTargetHandlerManager.Instance.GetMonitorTarget(i_cabinetPath, i_monitorFolderPath);
                if (!checkMonitorTargetEventSetting(monitorTarget))
                {
                    return;
                }
            }

            // Set on the first wrapper whose CabinetPath equals i_cabinetPath, even if
            // reconnecting it fails, which stops a new wrapper from being created for that
            // cabinet.
            bool hasSameCabinetFileSystemWatcher = false;
            lock (CDtProtocolHandlerManager.LockObject)
            {
                // ジョブネットワーカースレッドでProtocolHandlerWrapperのConnectが接続し直されたりするので、処理を抜けるまでにロックしておく
                foreach (CDtProtocolHandlerWrapper protocolHandlerWrapper in
                    CDtProtocolHandlerManager.GetProtocolHandlerWrapperList())
                {
                    try
                    {
                        // ソフトウェアアップデート時にはNewDocumentManagerが差し替えられる。
                        // 情報の古いインスタンスが(Disposeされているが)使われている可能性があり、nullの場合がある。
                        if (protocolHandlerWrapper != null && protocolHandlerWrapper.CabinetPath.Equals(i_cabinetPath))
                        {
                            hasSameCabinetFileSystemWatcher = true;

                            // RawリストにCabinetが追加されると、ProtocolHandlerWrapperがコネクションを破棄ｽるので
                            // Rawリスト変更時でも接続状態を維持できるよう、ここで再接続する
                            //NewDocumentManagerに接続されているのはObjectSettingのキャビネットのみで設定変更されるたびに都度登録されるので
                            // Rawの設定はここで再接続する
                            bool reconnected = true;
                            if (!protocolHandlerWrapper.Connected && protocolHandlerWrapper.Connect(i_cabinetPath) == null)
                            {
                                reconnected = false;
                            }
                            if (reconnected)
                            {
                                // キャビネットの機能がFileSystemWatcherに対応しているか判定する
                                CDtCabinetCapability cabinetCapability =
                                    protocolHandlerWrapper.GetCabinetCapability(i_cabinetPath, i_monitorFolderPath);
                                // Add and remove are both keyed by MonitoringFolder and the exact
                                // folder path. No duplicate check is made before adding, unlike
                                // startEventMonitor and CanEventMonitoring.
                                if (cabinetCapability != null && cabinetCapability.CanFileSystemWatcher)
                                {
                                    if (i_isEnable)
                                    {
                                        protocolHandlerWrapper.AddFileSystemWatcher(
                                            DtFileSystemEventType.MonitoringFolder, i_monitorFolderPath, onChanged);
                                    }
                                    else
                                    {
                                        protocolHandlerWrapper.RemoveFileSystemWatcher(
                                            DtFileSystemEventType.MonitoringFolder,
                                            i_monitorFolderPath);
                                    }
                                }
                            }
                            // The first matching wrapper ends the scan whether or not it
                            // reconnected. A failed reconnect therefore leaves the change
                            // unapplied instead of trying another wrapper.
                            break;
                        }
                    }
                    catch (CDtArgumentException ae)
                    {
                        CDtDefines.Logger.LogErrorException(ae);
                    }
                    catch (CIwException ie)
                    {
                        CDtDefines.Logger.LogErrorException(ie);
                    }
                }
                // ProtocolHandlerManager.GetProtocolHandlerWrapperList()の対象キャビネットが見つけられなかったときは
                // 監視する先を新規作成して、処理を継続する。
                if (!hasSameCabinetFileSystemWatcher)
                {
                    CDtProtocolHandlerWrapper protocolHandlerWrapper = null;
                    try
                    {
                        // With no wrapper for the cabinet, a new one is created even when
                        // disabling; it can only remove a watcher it never had.
                        protocolHandlerWrapper = getProtocolHandlerWrapper();
                        {
                            bool reconnected = true;
                            if (!protocolHandlerWrapper.Connected && protocolHandlerWrapper.Connect(i_cabinetPath) == null)
                            {
                                reconnected = false;
                            }
                            if (reconnected)
                            {
                                // キャビネットの機能がFileSystemWatcherに対応しているか判定する
                                CDtCabinetCapability cabinetCapability =
                                    protocolHandlerWrapper.GetCabinetCapability(i_cabinetPath, i_monitorFolderPath);
                                if (cabinetCapability != null && cabinetCapability.CanFileSystemWatcher)
                                {
                                    if (i_isEnable)
                                    {
                                        protocolHandlerWrapper.AddFileSystemWatcher(
                                            DtFileSystemEventType.MonitoringFolder, i_monitorFolderPath, onChanged);
                                    }
                                    else
                                    {
                                        protocolHandlerWrapper.RemoveFileSystemWatcher(
                                            DtFileSystemEventType.MonitoringFolder,
                                            i_monitorFolderPath);
                                    }
                                }
                                // Added after a successful Connect whatever the capability result,
                                // so the cabinet has a wrapper to match on later calls.
                                CDtProtocolHandlerManager.GetProtocolHandlerWrapperList().Add(protocolHandlerWrapper);
                            }
                            else
                            {
                                // The unconnected wrapper is discarded and not added to the list.
                                protocolHandlerWrapper = null;
                            }
                        }
                    }
                    catch (CDtArgumentException ae)
                    {
                        CDtDefines.Logger.LogErrorException(ae);
                    }
                    catch (CIwException ie)
                    {
                        CDtDefines.Logger.LogErrorException(ie);
                    }
                }
            }
        }

        /// <summary>
        /// eventmonitor functions and System Settings Document
        /// </summary>
        /// <returns>ProtocolHandlerWrapper</returns>
        private static CDtProtocolHandlerWrapper getProtocolHandlerWrapper()
        {
            // NewDocumentManagerで処理させるようにしたので、NewDocumentManagerとの接続モードはしていしなくてよい
            CDtProtocolHandlerWrapper protocolHandlerWrapper = new CDtProtocolHandlerWrapper();
            // Does nothing but construct the wrapper. Connecting it and adding it to the manager's
            // list are left to the caller, as the new-wrapper branches above do.
            return protocolHandlerWrapper;
        }

        /// <summary>
        /// Event monitoring availability check
        /// </summary>
        /// <param name="i_monitorTarget">monitor target</param>
        /// <returns>True:Available, False:Not available</returns>
        public static bool CanEventMonitoring(CDtMonitorTarget i_monitorTarget)
        {
            // Any exception, including ones thrown while the manager lock is held, is logged and
            // turned into false, so an error reads as "not monitorable".
            try
            {
                // The flag is only ever set to true, in Dispose, so after any instance is disposed
                // this returns false for the rest of the process.
                if (s_disposing)
                {
                    return false;
                }

                // The system-wide setting is checked before the target, so turning it off disables
                // event monitoring for every target regardless of the target's own flags.
                if (!CDtUserSettings.SystemSettingXmlDocument.IsEventMonitor)
                {
                    return false;
                }

                // CabinetPath, FolderPathのうち、必要な情報ではない項目には、nullを設定されている可能性がある
                if (!checkMonitorTargetEventSetting(i_monitorTarget))
                {
                    return false;
                }

                // Only existing wrappers are consulted and none is created, so a target whose
                // cabinet has no wrapper yet gets false. As a side effect, a disconnected matching
                // wrapper is reconnected.
                lock (CDtProtocolHandlerManager.LockObject)
                {
                    // ジョブネットワーカースレッドでProtocolHandlerWrapperのConnectが接続し直されたりするので、処理を抜けるまでにロックしておく
                    foreach (CDtProtocolHandlerWrapper protocolHandlerWrapper in
                        CDtProtocolHandlerManager.GetProtocolHandlerWrapperList())
                    {
                        try
                        {
                            // ソフトウェアアップデート時にはNewDocumentManagerが差し替えられる。
                            // 情報の古いインスタンスが(Disposeされているが)使われている可能性があり、nullの場合がある。
                            if (protocolHandlerWrapper != null
                                && protocolHandlerWrapper.CabinetPath.Equals(i_monitorTarget.CabinetPath))
                            {
                                // RawリストにCabinetが追加されると、ProtocolHandlerWrapperがコネクションを破棄ｽるので
                                // Rawリスト変更時でも接続状態を維持できるよう、ここで再接続する
                                // Check EventMonitoring
                                bool connected = true;
                                if (!protocolHandlerWrapper.Connected)
                                {
                                    if (protocolHandlerWrapper.Connect(i_monitorTarget.CabinetPath) == null)
                                    {
                                        connected = false;
                                    }
                                }
                                if (connected)
                                {
                                    // キャビネットの機能がFileSystemWatcherに対応しているか判定する
                                    CDtCabinetCapability cabinetCapability =
                                        protocolHandlerWrapper.GetCabinetCapability(
                                            i_monitorTarget.CabinetPath, i_monitorTarget.FolderPath);
                                    // The answer comes from the first matching wrapper that
                                    // connects and supports watching. A wrapper that fails either
                                    // test is skipped, and the next one is tried.
                                    if (cabinetCapability != null && cabinetCapability.CanFileSystemWatcher)
                                    {
                                        // すでに同じフォルダ範囲が監視対象になってないか確認する
                                        bool alreadyContained = false;
                                        IList<string> registeredWatcherPathList =
                                            protocolHandlerWrapper.GetFileSystemWatcherPathList();
                                        if (registeredWatcherPathList.Count > 0)
                                        {
                                            foreach (string registeredWatcherPath in registeredWatcherPathList)
                                            {
                                                // The comparison ignores case: with "Inbox\Fax"
                                                // already registered, a target folder "inbox\fax"
                                                // sets alreadyContained, and the method returns
                                                // false.
                                                if (registeredWatcherPath.Equals(
                                                    i_monitorTarget.FolderPath, StringComparison.OrdinalIgnoreCase))
                                                {
                                                    // 既に登録されているフォルダを含んでいたらスキップ
                                                    alreadyContained = true;
                                                    break;
                                                }
                                            }
                                        }

                                        // True means no watcher with this folder path is
                                        // registered on the wrapper yet; false means one already
                                        // is.
                                        if (alreadyContained)
                                        {
                                            return false;
                                        }
                                        else
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                        catch (CDtArgumentException ae)
                        {
                            CDtDefines.Logger.LogErrorException(ae);
                        }
                        catch (CIwException ie)
                        {
                            CDtDefines.Logger.LogErrorException(ie);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
            // Reached when no matching wrapper both connected and supported watching, or after a
            // logged exception.
            return false;
        }

        /// <summary>
        /// 処理に進める準備ができたかのチェック
        /// CabinetPath, FolderPathのうち、必要な情報ではない項目には、nullを設定されている可能性がある
        /// </summary>
        /// <param name="i_monitorTarget">対象のモニター対象</param>
        /// <returns>True:条件を満たしている false:条件を満たしていない</returns>
        private static bool checkMonitorTargetEventSetting(CDtMonitorTarget i_monitorTarget)
        {
            // This is the shared gate for every entry point: a null target, one not marked
            // IsMonitoring, or one with IsSeitonFaxSetting set but IsSeitonFaxInitialized still
            // false is excluded.
            if (i_monitorTarget == null)
            {
                return false;
            }
            if (!i_monitorTarget.IsMonitoring)
            {
                return false;
            }
            // A target without IsSeitonFaxSetting passes this test whatever its
            // IsSeitonFaxInitialized value is.
            if (i_monitorTarget.IsSeitonFaxSetting && !i_monitorTarget.IsSeitonFaxInitialized)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// ChangedEventHandler
        /// </summary>
        /// <param name="source">Event Source</param>
        /// <param name="e">File System Event</param>
        private static void onChanged(object source, CDtFileSystemEventArgs e)
        {
            // Takes neither s_lockObject nor the manager lock; it only builds queue data and hands
            // it to CDtNewArrivalDataManager.Instance.
            WatcherChangeTypes type = e.ChangeType;

            CDtNewArrivalUpdateQueueData costomData = null;

            // Every event that reaches here is passed to the logger before filtering, so
            // combinations that are ignored below still produce a log entry.
            CDtDefines.Logger.LogComment(
                15u,
                "DM OnChanged [WatcherChangeTypes:{0}] [Name:{1}] [OldName:{2}]",
                type, e.Name, e.OldName);

            // This single-path list is used by the Add, Updated and Deleted cases; the rename and
            // All cases build their data from other fields.
            List<string> tmpPathList = new List<string>();
            tmpPathList.Add(e.FullPath);
            switch (type)
            {
                // File or Directory create
                case WatcherChangeTypes.Created:
                    {
                        // Created maps to Add, Changed to Updated and Deleted to Deleted, and each
                        // carries e.FullPath.
                        costomData = new CDtNewArrivalUpdateQueueData(DtNewArrivalUpdateDataTypes.Add, tmpPathList);
                        break;
                    }
                // File or Directory update
                case WatcherChangeTypes.Changed:
                    {
                        costomData = new CDtNewArrivalUpdateQueueData(DtNewArrivalUpdateDataTypes.Updated, tmpPathList);
                        break;
                    }
                // File or Directory delete
                case WatcherChangeTypes.Deleted:
                    {
                        costomData = new CDtNewArrivalUpdateQueueData(DtNewArrivalUpdateDataTypes.Deleted, tmpPathList);
                        break;
                    }
                // File or Directory rename
                case WatcherChangeTypes.Renamed:
                    {
                        // フォルダ、ドキュメント名変更要請を登録する
                        costomData = new CDtNewArrivalUpdateQueueData(e.FullPath, e.OldFullPath);
                        // The rename data above uses its own constructor and passes the new full
                        // path first and the old full path second.
                        break;
                    }
                // WatcherChangeTypes.All is Created|Deleted|Changed|Renamed (1+2+4+8 = 15); it
                // queues a Check for e.Directory instead of a single path.
                case WatcherChangeTypes.All:
                    {
                        // file system table flush, dms connect after folder update
                        costomData = new CDtNewArrivalUpdateQueueData(DtNewArrivalUpdateDataTypes.Check, e.Directory);
                        break;
                    }
                // Create|Deleteというときに呼ばれた
                case WatcherChangeTypes.Created | WatcherChangeTypes.Deleted:
                // Created|Deleted (1+2 = 3) and every other combination, such as Created|Changed
                // (5), return without queuing anything.
                default:
                    {
                        return;
                    }
            }

            if (costomData != null)
            {
                // Each case that reaches this point has built data, so each handled event leads to
                // exactly one Enqueue call.
                CDtNewArrivalDataManager.Instance.Enqueue(costomData);
            }
        }
        #endregion

        #region Dispose

        /// <summary>
        /// Dispose
        /// </summary>
        public new void Dispose()
        {
            // The flag is set before the locks are taken, so a startEventMonitor sweep holding
            // s_lockObject sees it at its next target and returns, which lets this method acquire
            // the lock. Because the class re-lists IDisposable, calls through IDisposable (such as
            // using) reach this method, while a call through a Component or BackgroundWorker
            // reference runs only base.Dispose.
            s_disposing = true;
            // The locks are taken in the same order as in setEvent and its sweeps, s_lockObject
            // first and then the manager lock.
            lock (s_lockObject)
            {
                lock (CDtProtocolHandlerManager.LockObject)
                {
                    foreach (CDtProtocolHandlerWrapper protocolHandlerWrapper in CDtProtocolHandlerManager.GetProtocolHandlerWrapperList())
                    {
                        try
                        {
                            // Only wrappers whose ItemType is LIBRARY have their watchers cleared,
                            // and the capability is queried with CabinetPath as both the cabinet
                            // and the folder argument.
                            if (protocolHandlerWrapper.ItemType.Equals(DtItemType.LIBRARY))
                            {
                                CDtCabinetCapability cabinetCapability =
                                    protocolHandlerWrapper.GetCabinetCapability(
                                    protocolHandlerWrapper.CabinetPath, protocolHandlerWrapper.CabinetPath);
                                if (cabinetCapability != null && cabinetCapability.CanFileSystemWatcher)
                                {
                                    protocolHandlerWrapper.ClearFileSystemWatcher();
                                }
                            }
                        }
                        catch (CIwException ie)
                        {
                            CDtDefines.Logger.LogErrorException(ie);
                        }

                        // Every wrapper is disposed, LIBRARY or not, even when clearing threw a
                        // CIwException. An exception of any other type from these calls leaves the
                        // loop and the method.
                        protocolHandlerWrapper.Dispose();
                    }
                }
            }

            // Runs the BackgroundWorker/Component disposal last, and only if no exception escaped
            // the loop above.
            base.Dispose();
        }
        #endregion
    }
}
