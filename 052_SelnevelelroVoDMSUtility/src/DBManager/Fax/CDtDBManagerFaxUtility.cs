/*
 * Sends fire-and-forget database manager requests to the iW.FaxSendLog.JobMonitor process and
 * starts that process on demand. CreateLibrary first calls Execute, which creates the shared
 * requester and launches the process once. Every send then goes through checkExecuted, which
 * relaunches the process when no launch has been recorded, unless the session is ending. The
 * requester is one static instance built lazily under s_lock, and the launch flag is guarded by
 * s_executeLockObj. Request failures are logged and not rethrown to callers.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.Permissions;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Utility.DBManager.ProcessHelper;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DMS.Utility.DBManager.Fax
{
    using Exception = System.Exception;
    public static class CDtDBManagerFaxUtility
    {
        private static CIwLogger s_logger = CIwLogManager.GetLogger("DMS.DBF");
        /// <summary>
        /// Created once by createRequester and reused for every message. It is null until the first
        /// request or Execute.
        /// </summary>
        private static CDtRequester<CDtMessage> s_requester;
        private static CDtHelper<CDtMessage> s_helper = new CDtHelper<CDtMessage>();

        private static object s_lock = new object();

        // コンポーネント実行ファイル名
        private const string EXE_PATH = "iW.FaxSendLog.JobMonitor.exe";

        // コンポーネント起動
        private static bool s_isExecute = false;


        /// <summary>
        /// Returns false only when the current process is the JobMonitor itself, comparing its
        /// process name case-insensitively with the executable name without ".exe". Any other
        /// process, or a logged failure to read the process, yields true.
        /// </summary>
        public static bool NeedRequest()
        {
            bool need = true;

            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);

                Process process = Process.GetCurrentProcess();
                if (process != null && !string.IsNullOrEmpty(process.ProcessName)
                    && process.ProcessName.Equals(Path.GetFileNameWithoutExtension(EXE_PATH), StringComparison.OrdinalIgnoreCase))
                {
                    need = false;
                }
            }
            catch (InvalidOperationException e)
            {
                s_logger.LogErrorException(e);
            }
            catch (NotSupportedException e)
            {
                s_logger.LogErrorException(e);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "need=[{0}]", need);
            }

            return need;
        }
        /// <summary>
        /// Starts the JobMonitor before sending. The other wrappers rely on checkExecuted to start
        /// it if needed. All four wrappers pass library mode 0.
        /// </summary>
        public static void CreateLibrary(string libKey, string libPath, string libType)
        {
            Execute();
            request(libKey, libPath, libType, 0, DtMessageType.CreateLibrary);
        }
        public static void DeleteLibrary(string libKey, string libPath)
        {
            request(libKey, libPath, string.Empty, 0, DtMessageType.DeleteLibrary);
        }

        public static void StartNotificationProviders(string libKey, string libPath)
        {
            request(libKey, libPath, string.Empty, 0, DtMessageType.StartNotificationProviders);
        }

        public static void StartNotificationProvidersByCrawlTargetSetting(string libKey, string libPath)
        {
            request(libKey, libPath, string.Empty, 0, DtMessageType.StartNotificationProvidersByCrawlTargetSetting);
        }
        /// <summary>
        /// Shared path for the four wrappers: confirm the process was launched, build the
        /// requester, then send without awaiting a reply. Any exception, including one from message
        /// creation, is caught and logged with libPath, so callers cannot tell whether the request
        /// went out.
        /// </summary>
        private static void request(string libKey,string libPath, string libType, int libraryMode, DtMessageType msgType)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name,
                    "libKey=[{0}], libPath=[{1}], libType=[{2}], libraryMode=[{3}], msgType=[{4}]",
                    libKey, libPath, libType, libraryMode, msgType.ToString());

                // 起動確認
                checkExecuted();

                // 通信開始準備
                createRequester();

                CDtMessage<CDtItem> requestMessage = CDtDBManagerUtility.CreateDBManagerMessage(libKey, libPath, libType, libraryMode, msgType);

                // リクエスト送信（送りっぱなし。レスポンスを待たない。）
                s_requester.Request(requestMessage);
            }
            catch
            {
                s_logger.LogError("FaxSendLog.JobMonitor Request Error: {0}", libPath);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Public variant that forwards a caller-chosen library mode and an extra item into the
        /// message. Otherwise it follows the same steps and error handling as request.
        /// </summary>
        public static void Request(string libKey, string libPath, string libType, int libraryMode, DtMessageType msgType, CDtItem item)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name,
                    "libKey=[{0}], libPath=[{1}], libType=[{2}], libraryMode=[{3}], msgType=[{4}]",
                    libKey, libPath, libType, libraryMode, msgType.ToString());

                // 起動確認
                checkExecuted();

                // 通信開始準備
                createRequester();

                CDtMessage<CDtItem> requestMessage = CDtDBManagerUtility.CreateDBManagerMessage(libKey, libPath, libType, libraryMode, msgType, item);

                // リクエスト送信（送りっぱなし。レスポンスを待たない。）
                s_requester.Request(requestMessage);
            }
            catch
            {
                s_logger.LogError("FaxSendLog.JobMonitor Request Error: {0}", libPath);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }

            return;
        }

        /// <summary>
        /// Double-checked locking: the outer null test skips the lock after the first creation, and
        /// the inner test stops two threads that both saw null from creating two requesters.
        /// </summary>
        private static void createRequester()
        {
            if (s_requester == null)
            {
                lock (s_lock)
                {
                    if (s_requester == null)
                    {
                        s_logger.LogComment(Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "createRequester.");
                        s_requester = s_helper.CreateRequester();
                    }
                }
            }
        }

        /// <summary>
        /// [FaxAgent]専用：FaxSendLog.JobMonitor起動
        /// </summary>
        [SecurityPermission(SecurityAction.Demand)]
        public static void Execute()
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
            try
            {
                // The flag is set only after ProcessStart returns. A launch that throws leaves it
                // false, so the next request retries through checkExecuted. The requester is
                // created before the process is started.
                if (!s_isExecute)
                {
                    lock (s_executeLockObj)
                    {
                        if (!s_isExecute)
                        {
                            createRequester();
                            s_helper.ProcessStart(EXE_PATH, new EventHandler(exited));
                            s_isExecute = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                s_logger.LogErrorException(e);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Runs before every send. When no successful launch is recorded, it logs an
        /// initial-startup error and tries recoveryExecute, logging rather than rethrowing any
        /// failure.
        /// </summary>
        private static void checkExecuted()
        {
            // 起動ずみでなければ初期起動がなかった。
            // その場合は起動しなおす。
            if (!s_isExecute)
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
                try
                {
                    s_logger.LogComment(Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "Initial Startup Error.");

                    recoveryExecute();
                }
                catch (Exception e)
                {
                    s_logger.LogErrorException(e);
                }
                finally
                {
                    s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
                }
            }
        }

        private static void recoveryExecute()
        {
            // No relaunch is attempted while the session is ending.
            if (s_helper.IsSessionEnding())
            {
                // 再起動なし
                s_logger.LogComment(Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "not restart FaxSendLog.JobMonitor.");
                return;
            }

            // 再起動
            s_logger.LogComment(Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "restart FaxSendLog.JobMonitor.");

            // Waits for any launch already in progress. Clearing the flag afterwards forces
            // Execute past both of its checks, so the relaunch is not skipped.
            s_helper.JoinProcessStarting();
            s_isExecute = false;
            Execute();
        }

        /// <summary>
        /// Guards the launch in Execute. It is separate from s_lock, which guards only requester
        /// creation.
        /// </summary>
        private static object s_executeLockObj = new object();

        /// <summary>
        /// Exit handler passed to ProcessStart. It does nothing, so the process exiting neither
        /// resets s_isExecute nor triggers a relaunch by itself.
        /// </summary>
        private static void exited(object sender, EventArgs e)
        {
            // nop
        }
    }
}
