/*
 * Tracks, within one process, the processes listed in the shared ProcessIDManager table, and calls
 * a supplied handler when any of them exits. RegisterProcess reads the shared table, attaches an
 * Exited handler to each process not yet tracked, and records it in a static dictionary keyed by
 * the process ID text. DeregisterProcess removes a process from both that dictionary and the
 * shared table. Instance methods take one lock object before ProcessIDManager's named mutex, while
 * the static GetPipeHandle reads the dictionary without that lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.FaxSendLog.JobMonitor.Utility
{
    /// <summary>
    /// プロセス管理クラス
    /// </summary>
    public class ProcessManager
    {
        /// <summary>
        /// ロガー
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("FSL.UTL");

        /// <summary>
        /// プロセス情報辞書
        /// </summary>
        private static Dictionary<string, ProcessInfo> processDictionary = new Dictionary<string, ProcessInfo>();

        /// <summary>
        /// インスタンス
        /// </summary>
        private static ProcessManager processManager = null;

        /// <summary>
        /// 排他用オブジェクト
        /// </summary>
        private object lockObj = new object();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private ProcessManager()
        {
        }

        /// <summary>
        /// インスタンス取得
        /// </summary>
        /// <returns>ProcessManagerのインスタンス</returns>
        public static ProcessManager GetInstance()
        {
            // Creates the instance lazily on the first call. The dictionary it works on is static,
            // so it is shared regardless of the instance.
            if (processManager == null)
            {
                processManager = new ProcessManager();
            }
            return processManager;
        }

        /// <summary>
        /// プロセス更新処理
        /// </summary>
        /// <param name="action">プロセス終了イベントのハンドラ</param>
        /// <returns>新たに登録したプロセスID辞書</returns>
        public Dictionary<string, string> RegisterProcess(Action<object, EventArgs> action)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
                lock (this.lockObj)
                {
                    // プロセスIDリストを取得する
                    Dictionary<string, string> processIDList = ProcessIDManager.GetInstance().GetProcessIDList();
                    Dictionary<string, string> result = new Dictionary<string, string>();
                    // プロセスIDリストに登録されているプロセスIDが登録プロセスリストに無ければ登録処理
                    foreach (var processIDInfo in processIDList)
                    {
                        string processID = processIDInfo.Key;
                        string pipeHandle = processIDInfo.Value;
                        // Already-tracked IDs are skipped, so each process gets only one Exited
                        // handler however often RegisterProcess runs.
                        if (processDictionary.ContainsKey(processID))
                        {
                            continue;
                        }
                        try
                        {
                            // プロセスを取得する
                            Process process = Process.GetProcessById(int.Parse(processID, CultureInfo.InvariantCulture));
                            // Exited is raised only when EnableRaisingEvents is true. The supplied
                            // action is wrapped as an EventHandler and receives the Process as its
                            // sender.
                            process.EnableRaisingEvents = true;
                            process.Exited += new EventHandler(action.Invoke);

                            ProcessInfo processInfo = new ProcessInfo(process, pipeHandle);
                            // プロセス情報を登録する
                            processDictionary[processID] = processInfo;
                            result[processID] = pipeHandle;
                        }
                        catch (Exception ex)
                        {
                            // プロセスIDリストから削除する
                            ProcessIDManager.GetInstance().DeregisterProcessID(processID);
                            s_logger.LogErrorException(ex);
                        }
                    }
                    // Only IDs added in this call are returned, with their pipe handles, so an
                    // empty dictionary means nothing new was found.
                    return result;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// プロセス削除処理
        /// </summary>
        /// <param name="process">プロセス</param>
        public void DeregisterProcess(Process process)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);

                lock (this.lockObj)
                {
                    if (process != null)
                    {
                        // Formats the Process object's ID with the invariant culture, giving the
                        // decimal text used as the dictionary key.
                        string processID = process.Id.ToString(CultureInfo.InvariantCulture);
                        // パイプのハンドルを取得する
                        string pipeHandle = string.Empty;
                        if (processDictionary.ContainsKey(processID))
                        {
                            pipeHandle = processDictionary[processID].PipeHandle;
                            // プロセス情報から削除する
                            processDictionary.Remove(processID);
                            s_logger.LogComment(2u, "processID=[{0}], pipeHandle=[{1}]", processID, pipeHandle);
                        }
                        // Runs even when this instance was not tracking the process, so the shared
                        // table entry is removed in either case.
                        ProcessIDManager.GetInstance().DeregisterProcessID(processID);
                    }
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 登録されているプロセスが存在するか
        /// </summary>
        /// <returns>存在するならtrue</returns>
        public bool IsExistRegisteredProcess()
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
                lock (this.lockObj)
                {
                    if (processDictionary.Count > 0)
                    {
                        return true;
                    }
                    return false;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// パイプのハンドルを取得
        /// </summary>
        /// <param name="processID">プロセス ID</param>
        /// <returns>パイプのハンドル</returns>
        public static string GetPipeHandle(string processID)
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);

            string pipeHandle = string.Empty;
            try
            {
                // An unknown ID raises KeyNotFoundException, which is caught and logged, so the
                // method returns an empty string instead.
                pipeHandle = processDictionary[processID].PipeHandle;
            }
            catch (Exception ex)
            {
                s_logger.LogErrorException(ex);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
            return pipeHandle;
        }
    }
}
