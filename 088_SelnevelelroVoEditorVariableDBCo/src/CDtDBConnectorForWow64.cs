/*
 * Offers the same IDtDBConnector calls as the in-process connector, but runs them in a child
 * executable from the install folder's x86 subfolder and talks to it over three named pipes. The
 * first Open calls Initialize, which builds the pipe names from the current process id and a new
 * GUID, hands that id string to the child and starts it. Every later call goes through
 * SendMessage, which checks that the child is still running, writes the command to the send pipe
 * and reads a result from the receive-message pipe. A failure result makes ReceiveResult read an
 * exception from the data pipe and throw it. After a successful result, GetDataTable reads its
 * table from that same data pipe. Dispose sends the exit command and closes the process handle.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Selnevel.elroVo.Editor.Variable.Common.Exception;
using System.Security.Permissions;
using Selnevel.iW.Common.Library.Data;
using System.Globalization;
using Selnevel.elroVo.Editor.Variable.Common;

namespace Selnevel.elroVo.Editor.Variable.DBConnector
{
    //========================================================================
    // 概要 : DBAccesser クラス
    //
    //------------------------------------------------------------------------
    public class CDtDBConnectorForWow64 : IDtDBConnector, IDisposable
    {
        // =============================================================================
        // Constants
        // =============================================================================
        private const string DBCONNECTOR_WOW64_EXE = @"x86\elroVo.Editor.Variable.DBConnectorWow64.exe";
        private const string VE_LOCALE_STRING = @"SELNEVEL_ELROVO_VARIABLE_EDITOR_LOCALESTRING";
        
        // =============================================================================
        // Variables
        // =============================================================================
        private Process m_ChildProcess = null;
        /// <summary>
        /// Set only after Initialize returns, so if starting the child throws, the next Open tries
        /// again. Close sends nothing while this is false.
        /// </summary>
        private bool m_Initialized = false;
        /// <summary>
        /// The three pipe names stay empty until Initialize fills them. They stay fixed once
        /// Initialize has succeeded, because Open does not call it again after that.
        /// </summary>
        private string m_SendMessagePipeName = "";
        private string m_ReceiveMessagePipeName = "";
        private string m_ReceiveDataPipeName = "";

        // =============================================================================
        // OutLine: Constructor
        //
        // Arguments: なし
        // Returns:   なし
        // =============================================================================
        //------------------------------------------------------------------------
        /// <summary>コンストラクタ</summary>
        //------------------------------------------------------------------------
        public CDtDBConnectorForWow64()
        {
            // The constructor only logs. No child process exists until the first Open.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name);
            }
        }

        //------------------------------------------------------------------------
        /// <summary>デストラクタ</summary>
        //------------------------------------------------------------------------
        ~CDtDBConnectorForWow64()
        {
            // The finalizer only logs. The exit command for the child is sent only from Dispose.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name);
            }
        }
        // =============================================================================
        // OutLine: 初期化
        //
        // Arguments: なし
        // Returns: なし
        // =============================================================================
        [EnvironmentPermissionAttribute(SecurityAction.Demand, Unrestricted = true)]
        private void Initialize()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name);
                //---------------------------
                // PipeName作成
                //---------------------------
                string idStr = Process.GetCurrentProcess().Id.ToString(CultureInfo.CurrentCulture) + "_" + Guid.NewGuid().ToString();
                // For process 1234 the id string is "1234_" followed by a fresh GUID, so the names
                // differ for every instance, even when several instances live in one process. The
                // child is handed only this id string, as its argument and as an environment
                // variable.
                m_SendMessagePipeName = "VARIABLE_EDITOR_PIPENAME_" + idStr + "_SENDMSG_TO_CHILD";
                m_ReceiveMessagePipeName = "VARIABLE_EDITOR_PIPENAME_" + idStr + "_RECEIVEMSG_FROM_CHILD";
                m_ReceiveDataPipeName = "VARIABLE_EDITOR_PIPENAME_" + idStr + "_RECEIVEDATA_FROM_CHILD";

                // The child executable is found relative to the application's install path, and it
                // runs with that path as its working directory.
                string workPath = CIwAppEnvironment.GetInstallPath();
                string childExe = Path.Combine(workPath, DBCONNECTOR_WOW64_EXE);
                ProcessStartInfo startInfo = new ProcessStartInfo(childExe);
                startInfo.WorkingDirectory = workPath;
                startInfo.Arguments = idStr;
                // Pipeの名前を渡さなければならない
                startInfo.EnvironmentVariables.Add("SELNEVEL_ELROVO_VARIABLE_DBCONNECTOR_PROCESS_ID", idStr);

                //子プロセスを起動
                startInfo.CreateNoWindow = true;
                // Excelとの連携があるので必ずfalse
                startInfo.UseShellExecute = false;
                if (m_ChildProcess == null)
                {
                    // 作りかえているわけではないので同一プロセスのため、2回目以降は作成しない
                    m_ChildProcess = new Process();
                }
                m_ChildProcess.StartInfo = startInfo;
                // UseShellExecute set to false also lets the added environment variable take
                // effect; with shell execution, Start rejects a modified environment. If Start
                // throws, the exception leaves Open and m_Initialized stays false.
                m_ChildProcess.Start();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name);
            }
        }


        // =============================================================================
        // OutLine: オブジェクトの解放処理
        //
        // Arguments: なし
        // Returns:   なし
        // =============================================================================
        public void Dispose()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name);

                // The exit command goes to the child before the process handle is closed. The
                // empty catch below swallows any exception from these steps, for example when no
                // child was ever started, so Dispose does not throw to its caller.
                SendMessage(CDtDBConnectPipe.CMD_EXIT, "");

                // ファイナライザ処理
                Dispose(true);

                //このインスタンスのファイナライズが、実行されないようする
                GC.SuppressFinalize(this);
            }
            catch (Exception)
            {
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name);
            }
        }

        private void Dispose(bool disposing)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name);

                if (disposing)
                {
                    if (m_ChildProcess != null)
                    {
                        // Close releases this object's resources for the process. Ending the child
                        // is left to the exit command sent earlier.
                        m_ChildProcess.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name);
            }
        }

        // =============================================================================
        // Outline : DBファイルOPEN
        //
        // Arguments : i_FilePath ファイルパス
        // Returns: なし
        // =============================================================================
        public void Open(string i_FilePath)
        {
            try
            {
                CDtDefines.LogCommentPersonalInfo("filePath:{0}", i_FilePath);
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name);

                // The child is started lazily on the first Open. Later calls reuse it and only
                // send CMD_OPEN with the new path.
                if (!m_Initialized)
                {
                    this.Initialize();
                    m_Initialized = true;
                }
                SendMessage(CDtDBConnectPipe.CMD_OPEN, i_FilePath);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name);
            }
        }

        // =============================================================================
        // Outline : DBファイルClose
        //
        // Arguments : なし
        // Returns : なし
        // =============================================================================
        public void Close()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name);

                if (m_Initialized)
                {
                    // Before the first Open there is no child, so nothing is sent. Only the
                    // missing-executable exception is swallowed here; other failures, such as a
                    // failure result from the child, reach the caller.
                    SendMessage(CDtDBConnectPipe.CMD_CLOSE, "");
                }
            }
            catch (CDtWow64ExeNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name);
            }
        }

        // =============================================================================
        // Outline : 全テーブル名取得
        //
        // Arguments : なし
        // Returns : 全テーブル名コレクション
        // =============================================================================
        public Collection<string> GetTableNames()
        {
            Collection<string> retTableNames = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name);

                // The child answers with all names in one string joined by "///". For example,
                // "A///B" becomes two entries and "" becomes an empty collection, because empty
                // entries are dropped. A name that itself contains "///" would be split apart.
                string joinTableNames = SendMessage(CDtDBConnectPipe.CMD_GET_TABLE_NAMES, "");

                string[] separator = new string[] { "///" };
                string[] tableNames = joinTableNames.Split(separator, StringSplitOptions.RemoveEmptyEntries);

                if (tableNames != null)
                {
                    retTableNames = new Collection<string>(tableNames);
                }
                else
                {
                    retTableNames = new Collection<string>();
                }

                return retTableNames;
            }
            finally
            {
                CDtDefines.LogCommentPersonalInfo("retTableNames:{0}", retTableNames);
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name);
            }
        }

        // =============================================================================
        // Outline : 指定したテーブルの内容をDataTableとして取得する
        //
        // Arguments : i_TableName テーブル名
        // Returns : DataTable
        // =============================================================================
        public DataTable GetDataTable(string i_TableName)
        {
            DataTable retDataTable = null;

            try
            {
                CDtDefines.LogCommentPersonalInfo("i_TableName:{0}", i_TableName);
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name);
                // The reply to CMD_GET_DATA_TABLE only signals the outcome on the message pipe,
                // and the table itself is read afterwards from the data pipe. If the child reports
                // failure, ReceiveResult throws first and reads an exception from the data pipe
                // instead of a table.
                SendMessage(CDtDBConnectPipe.CMD_GET_DATA_TABLE, i_TableName);
                retDataTable = this.ReceiveDataTable();
                return retDataTable;
            }
            finally
            {
                CDtDefines.LogCommentPersonalInfo("retDataTable:{0}", retDataTable);
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name);
            }
        }

        // =============================================================================
        // Outline : メッセージ送信
        //
        // Arguments : i_Command コマンド
        //             i_Data    データ
        // Returns : 受信データ
        // =============================================================================
        private string SendMessage(string i_Command, string i_Data)
        {
            string retResult = "";

            try
            {
                CDtDefines.LogCommentPersonalInfo("i_Data:{0}", i_Data);
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_Command);
                // Processが生成されていないか突然落ちていたら実行しません
                if (m_ChildProcess == null)
                {
                    // A missing child occurs when any command other than Open comes before the
                    // first successful Open. A missing child and one that has exited are both
                    // reported as CDtModelRestoreFailedException.
                    throw new CDtModelRestoreFailedException("VDB", MethodBase.GetCurrentMethod());
                }
                if (m_ChildProcess.HasExited)
                {
                    throw new CDtModelRestoreFailedException("VDB", MethodBase.GetCurrentMethod());
                }
                try
                {
                    // GetProcessById throws ArgumentException when no process with that id is
                    // running. That exception is turned into CDtWow64ExeNotFoundException, the one
                    // type that Close catches.
                    Process.GetProcessById(m_ChildProcess.Id);
                }
                catch (ArgumentException)
                {
                    // Wow64 が存在しないため、作れなかった場合に入る。
                    throw new CDtWow64ExeNotFoundException("VDB", MethodBase.GetCurrentMethod());
                }

                // Request and reply are paired: the command is written to the send pipe, then one
                // result is read from the receive pipe before the method returns.
                this.SendCommand(i_Command, i_Data);
                retResult = this.ReceiveResult(i_Command);
                return retResult;
            }
            finally
            {
                CDtDefines.LogCommentPersonalInfo("retResult:{0}", retResult);
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name);
            }
        }

        // =============================================================================
        // Outline : コマンド送信
        //
        // Arguments : i_Command コマンド
        //             i_Data    データ
        // Returns   : なし
        // =============================================================================
        private void SendCommand(string i_Command, string i_Data)
        {
            try
            {
                CDtDefines.LogCommentPersonalInfo("i_Data:{0}", i_Data);
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_Command);

                // Commands travel to the child only on the send-message pipe. The two reply pipes
                // are read in ReceiveResult, ReceiveException and ReceiveDataTable.
                CDtDBConnectPipe.SendMessage(m_SendMessagePipeName, i_Command.ToString(), i_Data);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name+"."+MethodBase.GetCurrentMethod().Name);
            }
        }

        // =============================================================================
        // Outline : 結果受信
        //
        // Arguments : i_Command コマンド
        // Returns : 受信データ
        // =============================================================================
        private string ReceiveResult(string i_Command)
        {
            string retDataStr = "";
            string result = "";
            
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_Command);

                CDtDBConnectPipe.ReceiveMessage(m_ReceiveMessagePipeName, out result, out retDataStr);
                // Only RESULT_FAIL is treated as an error. Any other result returns the data
                // string, which for CMD_GET_TABLE_NAMES holds the joined names.
                if (result == CDtDBConnectPipe.RESULT_FAIL)
                {
                    // The exception object read from the data pipe is thrown in this process, so
                    // callers see the child's failure as an ordinary exception.
                    throw this.ReceiveException();
                }
                return retDataStr;
            }
            finally
            {
                CDtDefines.LogCommentPersonalInfo("retDataStr:{0}", retDataStr);
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name+"."+MethodBase.GetCurrentMethod().Name, "result={0}", result);
            }
        }

        // =============================================================================
        // Outline : 例外受信
        //
        // Arguments : なし
        // Returns : 受信例外
        // =============================================================================
        private Exception ReceiveException()
        {
            Exception retExc = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name);
                try
                {
                    // If reading the child's exception fails, the reading error itself is
                    // returned. ReceiveResult then throws that error, so the failure still
                    // surfaces.
                    CDtDBConnectPipe.ReceiveException(m_ReceiveDataPipeName, out retExc);
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    retExc = ex;
                }
                return retExc;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name, "Return = {0}", retExc);
            }
        }

        // =============================================================================
        // Outline : テーブル受信
        //
        // Arguments : なし
        // Returns   : テーブル
        // =============================================================================
        private DataTable ReceiveDataTable()
        {
            DataTable retDataTable = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name);
                // Called only after a non-failure result for CMD_GET_DATA_TABLE, so the data pipe
                // is read for a table and not for an exception.
                CDtDBConnectPipe.ReceiveDataTable(m_ReceiveDataPipeName, out retDataTable);
                return retDataTable;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
