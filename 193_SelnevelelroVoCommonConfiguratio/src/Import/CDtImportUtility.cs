/*
 * Decides whether a settings import may go ahead by looking for other running instances of a fixed
 * list of applications in the caller's own session. If one is found, it shows the "running"
 * message before returning. The single static method walks the process names in order and stops at
 * the first name that has a match. The shared logger records the start of the call, each match,
 * and the result. The message goes to the owner window's UI thread when an owner is given, and
 * otherwise appears on the calling thread.
 */
namespace Selnevel.elroVo.Common.Configuration.Import
{
    using System;
    using System.Diagnostics;
    using System.Reflection;
    using System.Windows;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Library.UI;

    /// <summary>
    /// 設定インポートの共通処理
    /// </summary>
    public static class CDtImportUtility
    {
        /// <summary>
        /// Logger
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger(CDtImportDefines.MODULE_ID_SETTING_IMPORT_EXPORT);

        /// <summary>
        /// インポート前に終了していなければならないDTアプリケーションのプロセス名（拡張子なし）
        /// </summary>
        private static readonly string[] DT_APPLICATION_PROCESS_NAMES = new string[] {
            "elroVo.Browser.MainBrowser",
            "elroVo.Editor.Integrate.EditorProcess",
            "elroVo.Feeder",
            "elroVo.Writer.Import",
            "elroVo.DMS.DBManager",
        };

        /// <summary>
        /// DTアプリケーション起動中メッセージ
        /// </summary>
        private const string MESSAGE_ID_DT_APPLICATION_RUNNING = "MG_SIE_0005";

        /// <summary>
        /// 呼出し元以外のDTアプリケーションが同じセッションで起動中かを調べ、起動中ならその旨を表示する。
        /// </summary>
        /// <param name="i_ownerWindow">メッセージのオーナーウィンドウ(nullの場合は呼出しスレッドで表示)</param>
        /// <returns>true:起動中（インポート不可） / false:起動していない</returns>
        public static bool CheckIsRunningDTApplication(Window i_ownerWindow)
        {
            // Starts as false so the finally block can log a defined result even if the process
            // scan throws.
            bool isRunning = false;
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The caller's own process Id and SessionId are the reference. One of the listed
                // applications calling this is therefore not counted against itself, and copies
                // running in other Windows sessions are ignored.
                using (Process currentProcess = Process.GetCurrentProcess())
                {
                    foreach (string processName in DT_APPLICATION_PROCESS_NAMES)
                    {
                        // The inner loop does not break on a match, so every returned Process
                        // object is still visited and disposed by the using block below.
                        foreach (Process process in Process.GetProcessesByName(processName))
                        {
                            using (process)
                            {
                                if (process.Id != currentProcess.Id && process.SessionId == currentProcess.SessionId)
                                {
                                    s_logger.LogComment(2u, "running DT application:[{0}]", processName);
                                    isRunning = true;
                                }
                            }
                        }
                        // Stops after the first name that had a match, so later names in the list
                        // are not queried.
                        if (isRunning)
                        {
                            break;
                        }
                    }
                }

                if (isRunning)
                {
                    // A Window belongs to the thread that created it, so the message is sent
                    // through that window's dispatcher. Invoke waits until the call returns.
                    if (i_ownerWindow != null)
                    {
                        Action showMessageAction = () => CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, false, MESSAGE_ID_DT_APPLICATION_RUNNING,
                                                                                             CDtImportHandler.GetMessageID(MESSAGE_ID_DT_APPLICATION_RUNNING));
                        i_ownerWindow.Dispatcher.Invoke(showMessageAction);
                    }
                    else
                    {
                        CDtMessageBoxHelper.ShowMessageBox(false, MESSAGE_ID_DT_APPLICATION_RUNNING, CDtImportHandler.GetMessageID(MESSAGE_ID_DT_APPLICATION_RUNNING));
                    }
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "isRunning=[{0}]", isRunning);
            }

            return isRunning;
        }
    }
}
