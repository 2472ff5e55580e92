/*
 * Moves messages, exceptions and DataTables between processes over named pipes, and reads tables
 * from a database file through OLE DB on a dedicated dispatcher thread. For each transfer, one
 * side connects as a pipe client and writes through Send, while the other creates a pipe server of
 * the same name and waits in Receive, so every payload uses its own connection that is closed
 * afterwards. Strings travel as UTF-8 text with message and parameter joined by a separator,
 * exceptions as binary-formatted object graphs, and tables as XML that carries its schema. The
 * connection wrapper runs the OleDbConnection's creation, Open, Close, GetSchema and disposal on
 * one STA thread through its Dispatcher, and limits Open by a configurable wait. The abstract
 * connector uses that wrapper to open a file, cache table names supplied by a subclass, and fill
 * DataTables with a whole-table SELECT.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Pipes;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.Editor.Variable.Common.Exception;

#region DBConnectInfo
namespace Selnevel.elroVo.Editor.Variable.DBConnector
{
    /// <summary>
    /// 変数データベースコネクタ接続情報。
    /// </summary>
    public static class CDtDBConnectPipe
    {
        /// <summary>
        /// プロセスＩＤキー。
        /// </summary>
        public const string ENV_ID_KEY = "SELNEVEL_ELROVO_VARIABLE_DBCONNECTOR_PROCESS_ID";
 
        /// <summary>
        /// パイプ文字列。
        /// </summary>
        public const string VARIABLE_DBCONNECTOR_PIPENAME = "VARIABLE_EDITOR_PIPENAME";
 
        /// <summary>
        /// 送信パイプ名。
        /// </summary>
        public const string PIPENAME_SEND_MSG_TO_CHILD = "SENDMSG_TO_CHILD";
 
        /// <summary>
        /// 子からの送信パイプ名。
        /// </summary>
        public const string PIPENAME_RECEIVE_MSG_FROM_CHILD = "RECEIVEMSG_FROM_CHILD";
 
        /// <summary>
        /// 子からの受信パイプ名。
        /// </summary>
        public const string PIPENAME_RECEIVE_DATA_FROM_CHILD = "RECEIVEDATA_FROM_CHILD";
 
        #region Result
        /// <summary>
        /// 結果成功。
        /// </summary>
        public const string RESULT_SUCCESS = "SUCCESS";
 
        /// <summary>
        /// 結果失敗。
        /// </summary>
        public const string RESULT_FAIL = "FAIL";
        #endregion
        #region Command
        /// <summary>
        /// ファイルオープン。
        /// </summary>
        public const string CMD_OPEN = "OPEN";
 
        /// <summary>
        /// ファイルクローズ。
        /// </summary>
        public const string CMD_CLOSE = "CLOSE";
 
        /// <summary>
        /// テーブル取得。
        /// </summary>
        public const string CMD_GET_TABLE_NAMES = "TABLE_NAMES";
 
        /// <summary>
        /// データテーブル取得。
        /// </summary>
        public const string CMD_GET_DATA_TABLE = "DATA_TABLE";
 
        /// <summary>
        /// 終了。
        /// </summary>
        public const string CMD_EXIT = "EXIT";
        #endregion
        #region Split
        /// <summary>
        /// メッセージ、パラメータ文字列。
        /// </summary>
        public const string SPLIT_STRING_MSGPARAM = ":::";
 
        /// <summary>
        /// テーブル文字列。
        /// </summary>
        public const string SPLIT_STRING_TABLENAME = "///";
        #endregion

        #region SendReceive
        /// <summary>
        /// 送信処理。
        /// </summary>
        /// <param name="i_pipeName">PipeName</param>
        /// <param name="i_Message">Message</param>
        /// <param name="i_Param">Param</param>
        public static void SendMessage(string i_pipeName, string i_Message, string i_Param)
        {
            try
            {
                // Logs entry with all three arguments through the shared logger; the matching end
                // entry sits in finally, so it is written whether or not the send throws.
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_pipeName, i_Message, i_Param);
                // メッセージ、パラメータ分割文字を入れる
                string msgparam = "";
                // Builds "message:::param". For example, "OPEN" with parameter "a.db" gives
                // "OPEN:::a.db". ReceiveMessage splits on the same separator, so both sides must
                // agree on it.
                msgparam += i_Message;
                msgparam += SPLIT_STRING_MSGPARAM;
                msgparam += i_Param;
                // Send blocks until some process has created a pipe server with this name, then
                // writes the combined string as one UTF-8 line.
                Send(i_pipeName, msgparam, SetStringToStream);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 受信処理。
        /// </summary>
        /// <param name="i_pipeName">PipeName</param>
        /// <param name="o_Message">Message</param>
        /// <param name="o_Param">Param</param>
        public static void ReceiveMessage(string i_pipeName, out string o_Message, out string o_Param)
        {
            // Both outputs are assigned before anything can throw because the finally block reads
            // o_Message, and an out parameter must be definitely assigned there.
            o_Message = "";
            o_Param = "";
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_pipeName);
                // メッセージ、パラメータ文字列取得
                string msgparam = (string) Receive(i_pipeName, GetStringFromStream);
                // メッセージ、パラメータ分割。
                string[] splitString = {SPLIT_STRING_MSGPARAM};
                // StringSplitOptions.None keeps empty parts, so "CLOSE:::" splits into "CLOSE" and
                // an empty string and still counts as two parts.
                string[] msgParamArray = msgparam.Split(splitString, StringSplitOptions.None);
                // Any other count leaves both outputs as empty strings instead of throwing. This
                // covers a payload with no separator (one part) and one whose message or parameter
                // itself contains ":::" (three or more parts).
                if (msgParamArray.Length == 2)
                {
                    o_Message = msgParamArray[0];
                    o_Param = msgParamArray[1];
                }
            }
            finally
            {
                // Only the received message is logged on exit; the parameter is not.
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                    + MethodBase.GetCurrentMethod().Name,
                    "Return = {0} : Result1 = {1}", "", o_Message);
            }
        }
        #endregion
        #region StringReadWrite
        /// <summary>
        /// 文字列書込処理。
        /// </summary>
        /// <param name="i_stringObject">文字列オブジェクト</param>
        /// <param name="io_Stream">ストリーム</param>
        private static void SetStringToStream(object i_stringObject, Stream io_Stream)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_stringObject);
 
                // 文字列オブジェクトをキャスト
                string str = (string) i_stringObject;
                // 文字列書込オブジェクト作成
                using (StreamWriter sw = new StreamWriter(io_Stream, Encoding.UTF8))
                {
                    // WriteLine appends a line terminator. Disposing the StreamWriter at the end
                    // of the using block flushes it and also closes the pipe stream it wraps,
                    // before Send's own using block disposes that stream.
                    sw.WriteLine(str);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }
 
        /// <summary>
        /// ストリーム文字列取得。
        /// </summary>
        /// <param name="io_Stream">ストリーム</param>
        /// <returns>文字列</returns>
        private static object GetStringFromStream(Stream io_Stream)
        {
            // Starts as an empty string, so a stream that ends at once yields "" rather than null.
            object str = "";
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
                // ストリーム読込オブジェクト作成
                using (StreamReader sr = new StreamReader(io_Stream, Encoding.UTF8))
                {
                    // 文字列取得分の繰り返し
                    while (sr.Peek() != -1)
                    {
                        // Reads line by line until Peek reports no more characters. ReadLine
                        // strips terminators, so the single line written by SetStringToStream
                        // comes back without its newline, and several lines would be joined with
                        // nothing between them.
                        str += sr.ReadLine();
                    }
                }
                // The result is returned as an object; ReceiveMessage casts it back to string.
                return str;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region ExceptionReadWrite
        /// <summary>
        /// 例外送信処理。
        /// </summary>
        /// <param name="i_pipeName">PipeName</param>
        /// <param name="i_Exception">Exception</param>
        public static void SendException(string i_pipeName, Exception i_Exception)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_pipeName, i_Exception);
                // SetExceptionToStream serializes the exception straight into the pipe once the
                // client has connected.
                Send(i_pipeName, i_Exception, SetExceptionToStream);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 例外受信処理。
        /// </summary>
        /// <param name="i_pipeName">PipeName</param>
        /// <param name="o_Exception">Exception</param>
        public static void ReceiveException(string i_pipeName, out Exception o_Exception)
        {
            // Assigned to null first because the finally block logs o_Exception, so the out
            // parameter must already have a value if Receive throws.
            o_Exception = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_pipeName);
                            // The cast expects the sending side to have used SendException with
                            // the same pipe name; a deserialized object of any other type makes
                            // the cast throw InvalidCastException.
                            o_Exception = (Exception) Receive(i_pipeName, GetExceptionFromStream);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Return = {0} : Result1 = {1}",
                    "", o_Exception);
            }
        }

        /// <summary>
        /// 例外書込処理。
        /// </summary>
        /// <param name="i_exceptionObject">例外オブジェクト</param>
        /// <param name="io_Stream">ストリーム</param>
        private static void SetExceptionToStream(object i_exceptionObject, Stream io_Stream)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_exceptionObject);
                // 例外オブジェクトをキャスト
                Exception ex = (Exception) i_exceptionObject;
                // フォーマッタークラス生成
                BinaryFormatter formatter = new BinaryFormatter();
                // BinaryFormatter writes the whole object graph, including inner exceptions and
                // their data. Serialization only succeeds when every type in that graph is
                // serializable.
                formatter.Serialize(io_Stream, ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ストリーム例外取得。
        /// </summary>
        /// <param name="io_Stream">ストリーム</param>
        /// <returns>例外オブジェクト</returns>
        private static object GetExceptionFromStream(Stream io_Stream)
        {
            object ret = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
                // フォーマッタークラス生成
                BinaryFormatter formatter = new BinaryFormatter();
                // Reads one object graph from the pipe. The type of the result depends entirely on
                // what the sender wrote.
                ret = formatter.Deserialize(io_Stream);
                return ret;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Return = {0}", ret);
            }
        }
        #endregion
 
        #region DataTableReadWrite
        /// <summary>
        /// データテーブル送信処理。
        /// </summary>
        /// <param name="i_pipeName">PipeName</param>
        /// <param name="i_DataTable">DataTable</param>
        public static void SendDataTable(string i_pipeName, DataTable i_DataTable)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_pipeName, i_DataTable);
 
                // The table is written as XML through SetDataTableToStream once the client has
                // connected.
                Send(i_pipeName, i_DataTable, SetDataTableToStream);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// データテーブル受信処理。
        /// </summary>
        /// <param name="i_pipeName">PipeName</param>
        /// <param name="o_DataTable">DataTable</param>
        public static void ReceiveDataTable(string i_pipeName, out DataTable o_DataTable)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_pipeName);
                // o_DataTable is assigned only when Receive succeeds; on failure the exception
                // propagates. Unlike the other receivers, no early assignment is needed, because
                // the finally block does not read the output.
                o_DataTable = (DataTable) Receive(i_pipeName, GetDataTableFromStream);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }
 
        /// <summary>
        /// ストリームデータテーブル書込処理。
        /// </summary>
        /// <param name="i_DataTableObject">DataTableオブジェクト</param>
        /// <param name="io_Stream">ストリーム</param>
        private static void SetDataTableToStream(object i_DataTableObject, Stream io_Stream)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_DataTableObject);
                DataTable dataTable = (DataTable) i_DataTableObject;
                // WriteSchema puts the column definitions ahead of the rows, so the receiving
                // ReadXml can rebuild typed columns into an empty DataTable.
                dataTable.WriteXml(io_Stream, XmlWriteMode.WriteSchema);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ストリームデータテーブル取得処理。
        /// </summary>
        /// <param name="io_Stream">ストリーム</param>
        /// <returns>データテーブルオブジェクト</returns>
        private static object GetDataTableFromStream(Stream io_Stream)
        {
            // The table is created before the try so the finally block and the return both see the
            // same instance.
            DataTable ret = new DataTable();
            // The locale comes from the installed UI culture. It governs culture-sensitive
            // comparison, sorting and filtering on the received table.
            ret.Locale = System.Globalization.CultureInfo.InstalledUICulture;
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
                // ReadXml into a table with no columns relies on the inline schema that
                // SetDataTableToStream writes.
                ret.ReadXml(io_Stream);
                return ret;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region SendReceiveImpl
        /// <summary>
        /// 送信処理実装。
        /// </summary>
        /// <remarks>
        /// 変数エディタからは使用しない。
        /// </remarks>
        /// <param name="i_pipeName">PipeName</param>
        /// <param name="i_data">dataObject</param>
        /// <param name="setStreamFunc">SetFunction</param>
        private static void Send(string i_pipeName, object i_data, Action<object, Stream> setStreamFunc)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_pipeName, i_data);
                // パイプ名で受信用通信パイプストリーム作成
                using (NamedPipeClientStream ns = new NamedPipeClientStream(i_pipeName))
                {
                    // The client is created with only a pipe name, so it targets the local
                    // machine. Connect has no timeout, so it blocks until the receiving side has
                    // created the server and is waiting in Receive.
                    ns.Connect();
                    // ストリームデータをセット
                    setStreamFunc(i_data, ns);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }
 
        /// <summary>
        /// 受信処理実装。
        /// </summary>
        /// <param name="i_pipeName">PipeName</param>
        /// <param name="getStreamFunc">SetFunction</param>
        /// <returns>受信オブジェクト</returns>
        private static object Receive(string i_pipeName, Func<Stream, object> getStreamFunc)
        {
            // Stays null if getStreamFunc throws before assigning.
            object ret = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_pipeName);
                // パイプ名で受信用通信パイプストリーム作成
                using (NamedPipeServerStream ns = new NamedPipeServerStream(i_pipeName))
                {
                    // Blocks the calling thread until a client connects. A new server stream is
                    // created for every call, so each Receive accepts exactly one connection and
                    // reads exactly one payload.
                    ns.WaitForConnection();
                    // ストリームデータを取得
                    ret = getStreamFunc(ns);
                }
                // By this point the using block has disposed the server, so the pipe instance is
                // gone and the next message needs a fresh Receive.
                return ret;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
    }
 
    /// <summary>
    /// 変数データベースコネクタ内部定義。
    /// </summary>
    internal static class CDtDefines
    {
        /// <summary>
        /// モジュールＩＤ。
        /// </summary>
        public const string MODULE_ID = "VDB";
 
        /// <summary>
        /// コンポーネントＩＤ。
        /// </summary>
        public const string COMPONENT_ID = "VariableLib";
 
        /// <summary>
        /// ロガーゲッター。
        /// </summary>
        internal static CIwLogger Logger
        {
            get
            {
                // A logger is looked up from the log manager by module ID on every access. All log
                // calls in this file go through this getter.
                return CIwLogManager.GetLogger(MODULE_ID);
            }
        }
 
        /// <summary>
        /// コメント用個人情報ログを出力します。<br />
        /// </summary>
        /// <param name="i_format">
        ///     書式設定文字列です。<br />
        /// </param>
        /// <param name="i_args">
        ///     取出し対象オブジェクトです。<br />
        /// </param>
        internal static void LogCommentPersonalInfo(string i_format, params object[] i_args)
        {
            // Forwards to LogComment with the fixed first argument shown. It is used here for file
            // paths and table contents, which are logged through this method rather than the plain
            // function logs.
            Logger.LogComment(0x1111, i_format, i_args);
        }
    }
}
#endregion

#region OleDBConnectionWrapper
namespace Selnevel.elroVo.Editor.Variable.DBConnector.OleDB
{
    /// <summary>
    /// OleDbConnection Wrapper Class.
    /// </summary>
    /// <remarks>
    /// For Performance Improvement.
    /// </remarks>
    internal class CDtOleDBConnectionWrapper
    {
        /// <summary>
        /// Default wait for Open in milliseconds, since it is passed to Thread.Join. It applies
        /// when the extended setting is missing, empty or not an integer.
        /// </summary>
        private const int DEFAULT_TIME = 30000;
        /// <summary>
        /// Key looked up through CDtExtendSettingsManager to override DEFAULT_TIME.
        /// </summary>
        private const string EXTEND_SETTINGS_KEY = "OleDbConnectionTimeout";
        /// <summary>
        /// The connection is created, opened, closed, queried for schema and disposed only inside
        /// m_Dispatcher.Invoke. State, ConnectionString and GetInnerInstance read it on the
        /// caller's thread.
        /// </summary>
        private OleDbConnection m_OleDbConnection;
        /// <summary>
        /// Dispatcher of the dedicated connection thread. createThread sets it, and Dispose sets it
        /// back to null.
        /// </summary>
        private Dispatcher m_Dispatcher;
        /// <summary>
        /// Carries an exception from the dispatcher or worker thread back to the calling thread so
        /// it can be rethrown. The constructor, createThread and openWorker each reset it before
        /// use.
        /// </summary>
        private Exception m_Exception;
 
        /// <summary>
        /// ConnectionState getter.
        /// </summary>
        /// <returns>ConnectionState</returns>
        internal ConnectionState State
        {
            // After Dispose has set the connection to null, this getter throws
            // NullReferenceException.
            get { return m_OleDbConnection.State; }
        }
 
        /// <summary>
        /// ConnectionString getter, setter.
        /// </summary>
        /// <returns>ConnectionString</returns>
        internal string ConnectionString
        {
            get { return m_OleDbConnection.ConnectionString; }
            // Set on the caller's thread. OleDbConnection only accepts a new connection string
            // while closed, which is why the connector's Open closes the connection before
            // assigning one.
            set { m_OleDbConnection.ConnectionString = value;}
        }
 
        /// <summary>
        /// Set to false when Open times out. After that, Close and Dispose return at once without
        /// touching the connection or the dispatcher. openWorker reads the flag after
        /// OleDbConnection.Open returns, so it can close a connection that opened too late.
        /// </summary>
        private bool m_CanAccessOleDbConnection = true;
 
        /// <summary>
        /// constructor.
        /// </summary>
        /// <param name="connectionString">string of ConnectionString</param>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "ConnectionString is Db String type.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "To send exception to main thread.")]
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "RequireDX Planning.")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "To send exception to main thread.")]
        internal CDtOleDBConnectionWrapper(string connectionString)
        {
            // The dispatcher thread has to exist first, because the connection is created through
            // m_Dispatcher below.
            createThread();
            m_Exception = null;
            // Invoke is synchronous. The connection is therefore created on the dispatcher thread,
            // and a failure, such as a malformed connection string, is captured and rethrown on
            // the caller's thread.
            m_Dispatcher.Invoke((Action)(() =>
            {
                try
                {
                    m_OleDbConnection = new OleDbConnection(connectionString);
                }
                catch (Exception ex)
                {
                    this.m_Exception = ex;
                }
            }));
            if (m_Exception != null)
            {
                throw m_Exception;
            }
        }
 
        [SuppressMessage("Microsoft.Performance", "CA1806:DoNotIgnoreMethodResults", Justification = "Dispatche.Run() results is no need.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "To send exception to main thread.")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "To send exception to main thread.")]
        private void createThread()
        {
            // Cleared so an exception left from an earlier call cannot end the wait loop below
            // early.
            m_Exception = null;
            Action func = () =>
            {
                try
                {
                    // CurrentDispatcher creates a dispatcher bound to the new thread. Run then
                    // processes queued Invoke calls until Dispose requests shutdown.
                    m_Dispatcher = Dispatcher.CurrentDispatcher;
                    Dispatcher.Run();
                }
                catch (Exception ex)
                {
                    // Logged here and stored so the starting thread can rethrow it after the wait
                    // loop.
                    CDtDefines.Logger.LogErrorException(ex);
                    m_Exception = ex;
                }
            };
 
            Thread thread = new Thread(new ThreadStart(func));
            thread.Name = "OleDBConnectionThread";
            // The thread is marked STA before it starts, so COM objects created on it by the OLE
            // DB provider live in a single-threaded apartment owned by this thread.
            thread.SetApartmentState(ApartmentState.STA);
            // A background thread does not keep the process alive if Dispose is never called.
            thread.IsBackground = true;
            thread.Start();
            // Spins without sleeping until the new thread has published its dispatcher, failed, or
            // ended. Only after m_Dispatcher is set can the constructor and the other members
            // Invoke on it.
            while (thread.IsAlive)
            {
                if (m_Dispatcher != null)
                {
                    break;
                }
                if (m_Exception != null)
                {
                    break;
                }
            }
 
            // A failure to start the dispatcher surfaces as an exception from the constructor.
            if (m_Exception != null)
            {
                throw m_Exception;
            }
        }
 
        /// <summary>
        /// Dispose.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "m_OleDbConnection", Justification = "It dispose.")]
        internal void Dispose()
        {
            // After an Open timeout, Dispose returns here. The connection and the dispatcher
            // thread are left as they are.
            if (!m_CanAccessOleDbConnection)
            {
                return;
            }
            // The connection is disposed on its owning thread. Errors are logged and swallowed so
            // the shutdown below still runs.
            m_Dispatcher.Invoke((Action)(() =>
            {
                try
                {
                    if (m_OleDbConnection != null)
                    {
                        m_OleDbConnection.Dispose();
                        m_OleDbConnection = null;
                    }
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    // 処理を継続させるためＥｘｃｅｐｔｉｏｎを再スローしない。
                }
            }));
            // BeginInvokeShutdown queues the shutdown behind pending work. Dispatcher.Run then
            // returns and the thread ends. With m_Dispatcher set to null, no method that Invokes
            // can be called on this wrapper any more.
            m_Dispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);
            m_Dispatcher = null;
        }
 
        /// <summary>
        /// OleDbConnection Instance Getter
        /// </summary>
        /// <returns>OleDbConnection</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWheAppropriate", Justification = "It is Getter Access.")]
        internal OleDbConnection GetInnerInstance()
        {
            // Returns the raw connection so the connector's OleDbDataAdapter can use it. Commands
            // run through it execute on the caller's thread, not on the dispatcher thread.
            return m_OleDbConnection;
        }
 
        /// <summary>
        /// Open.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It Can't use in this case.")]
        internal void Open()
        {
            // A connection disposed through Dispose, or never created, cannot be opened.
            if (m_OleDbConnection == null)
            {
                throw new InvalidOperationException("OleDbConnection.Open");
            }
            m_Exception = null;
            // The wait is read again from the settings on every Open, so a changed setting takes
            // effect on the next call.
            int waitTime = getWaitTime();
            // A separate worker thread makes the blocking Dispatcher.Invoke inside openWorker, so
            // this thread can wait on it with a time limit while the real Open runs on the
            // dispatcher thread.
            Thread thread = new Thread(new ThreadStart(this.openWorker));
            thread.Start();
            // Join returns true when the worker finished within waitTime. An error it captured in
            // m_Exception is then rethrown here.
            if (thread.Join(waitTime))
            {
                if (m_Exception != null)
                {
                    throw m_Exception;
                }
            }
            else
            {
                // On timeout the wrapper is marked inaccessible, and the dispatcher thread may
                // still be inside OleDbConnection.Open. For example, with the default 30000 ms and
                // a provider that blocks for 40 seconds, TimeoutException is thrown after 30
                // seconds. When the provider's Open finally returns, openWorker sees the flag is
                // false and closes the connection.
                m_CanAccessOleDbConnection = false;
                CDtDefines.Logger.LogError("OleDBConnection.Open is Timeout.");
                throw new TimeoutException("OleDbConnection.Open Timeout");
            }
        }
 
        /// <summary>
        /// Get WaitTime.
        /// </summary>
        /// <returns>int of WaitTime</returns>
        private static int getWaitTime()
        {
            // For example, a setting of "5000" gives 5000 ms, and a missing or empty setting gives
            // 30000. "abc" fails TryParse, which sets waitTime to 0, so it is reset to
            // DEFAULT_TIME. A parsed -1 makes Join wait without limit, and lower negative values
            // make Join throw ArgumentOutOfRangeException.
            int waitTime = DEFAULT_TIME;
            string timeString = CDtExtendSettingsManager.GetValue(EXTEND_SETTINGS_KEY);
            if (!string.IsNullOrEmpty(timeString))
            {
                if (!int.TryParse(timeString, out waitTime))
                {
                    waitTime = DEFAULT_TIME;
                }
            }
            return waitTime;
        }
 
        /// <summary>
        /// OpenWorker.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "OleDbException or Not Found Java Exception, However Conbination.")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "To Call Main Thread.")]
        private void openWorker()
        {
            // Cleared before the open so that Open only rethrows an error from this attempt.
            m_Exception = null;
            m_Dispatcher.Invoke((Action)(() =>
            {
                try
                {
                    // Set to true just before the provider's Open, so a false value afterwards can
                    // only come from Open giving up on the wait during this call.
                    m_CanAccessOleDbConnection = true;
                    m_OleDbConnection.Open();
                    if (!m_CanAccessOleDbConnection) // Timeout
                    {
                        if (m_OleDbConnection.State == ConnectionState.Open)
                        {
                            m_OleDbConnection.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Stored for Open, which rethrows it only if Join finished within the wait.
                    this.m_Exception = ex;
                }
            }));
        }
 
        /// <summary>
        /// Close.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It will be throwed main thread.")]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "It is needless to control type.")]
        internal void Close()
        {
            // After an Open timeout, Close does nothing, so it cannot block behind an Open that is
            // still running on the dispatcher thread.
            if (!m_CanAccessOleDbConnection)
            {
                return;
            }
 
            if (m_OleDbConnection == null)
            {
                throw new InvalidOperationException("OleDbConnection.Close");
            }
 
            // A local variable captured by the lambda carries the error, so m_Exception, which
            // Open uses, is left alone.
            Exception exception = null;
            m_Dispatcher.Invoke((Action)(() =>
            {
                try
                {
                    // Closed on the dispatcher thread that created and opened the connection.
                    m_OleDbConnection.Close();
                }
                catch (Exception ex)
                {
                    exception = ex;
                }
            }));
            if (exception != null)
            {
                throw exception;
            }
        }
 
        /// <summary>
        /// GetSchema.
        /// </summary>
        /// <param name="collectionName">string Name of DB Collection</param>
        /// <returns>DataTable</returns>
        [SuppressMessage("Microsoft.Contracts", "CA3002:ReviewVisibleEventHandlers", Justification = "This is Me Using.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is a major issue in terms of processing.")]
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Always called the connected.")]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Case of Empty.")]
        internal DataTable GetSchema(string collectionName)
        {
            if (m_OleDbConnection == null)
            {
                throw new InvalidOperationException("OleDbConnection.Open");
            }
 
            // Captured by the lambda and returned after Invoke completes. It stays null only if
            // GetSchema throws.
            DataTable schemaTable = null;
            Exception exception = null;
            m_Dispatcher.Invoke((Action)(() =>
            {
                try
                {
                    // Runs OleDbConnection.GetSchema on the dispatcher thread with the collection
                    // name as given. The resulting DataTable is returned to the caller's thread.
                    schemaTable = m_OleDbConnection.GetSchema(collectionName);
                }
                catch (Exception ex)
                {
                    exception = ex;
                }
            }));
            // A provider error from the dispatcher thread is rethrown on the caller's thread.
            if (exception != null)
            {
                throw exception;
            }
 
            return schemaTable;
        }
    }
}
#endregion

#region OleDBConnector
namespace Selnevel.elroVo.Editor.Variable.DBConnector.OleDB
{
    /// <summary>
    /// OleDBコネクタクラス。
    /// </summary>
    /// <remarks>
    /// 処理を汎化するために、あえて定数を使用しています。
    /// OleDBプロパティ仕様。
    /// Provider=Microsoft.ACE.OLEDB.12.0  プロバイダ名。
    /// Data Source=C:/Temp/DB.accdb;   ファイル名
    /// Jet OLEDB:Database Password=        パスワード
    /// OLE DB Services=-1     プール機能有効
    /// Mode=Read              モード（Read:読込専用、Write:書込み専用、Read|Write:読み書き:デフォルト)
    /// </remarks>
    internal abstract class CDtOleDBConnector : IDisposable
    {
        /// <summary>
        /// プロバイダ名。
        /// </summary>
        protected const string DT_OLEDB_PROVIDER_NAME = "Microsoft.ACE.OLEDB.12.0";
        /// <summary>
        /// 読込モード。
        /// </summary>
        protected const string DT_OLEDB_MODE = "Read";
 
 
        /// <summary>
        /// Provider error codes compared as strings against the SQLState of the first OleDbError.
        /// Open and GetDataTable use them to pick the specific exception types named after these
        /// constants.
        /// </summary>
        private const string SQL_Error_TableNotFound = "3011";
        private const string SQL_Error_CannotAccess = "3051";
        private const string SQL_Error_DBFilePasswordLockOrBroken = "3274";
        private const string SQL_Error_OutOfMemory_CannotCalc = "2446";
        private const string SQL_Error_OutOfMemory_CannotControl = "2584";
        /// <summary>
        /// ＯｌｅＤＢコネクション。
        /// </summary>
        protected CDtOleDBConnectionWrapper m_Connection;
 
        /// <summary>
        /// ＯｌｅＤＢ用データテーブルアダプタオブジェクト。
        /// </summary>
        protected OleDbDataAdapter m_Adapter;
 
        /// <summary>
        /// テーブル名文字列コレクション
        /// </summary>
        protected Collection<string> m_TableNameCollection;

        /// <summary>
        ///   デフォルトコンストラクタ（FileType未定）。
        /// </summary>
        internal CDtOleDBConnector()
        {
            try
            {
                // Logs with the runtime type's name, so entries from subclasses show the subclass.
                CDtDefines.Logger.LogFunctionStart(
                    GetType().Name + "." +
                    MethodBase.GetCurrentMethod().Name);
 
                // FileType stays None until a subclass assigns m_FileType.
                m_FileType = DtDBFileType.None;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }
 
        /// <summary>
        ///    ファイナライザ。
        /// </summary>
        ~CDtOleDBConnector()
        {
            // The finalizer only logs. It releases nothing, so the connection and its dispatcher
            // thread are freed only through Dispose.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }
 
        /// <summary>
        /// Dispose。
        /// </summary>
        public virtual void Dispose()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." +
                    MethodBase.GetCurrentMethod().Name);
 
                // Dispose(true) releases the wrapper and the adapter, and SuppressFinalize skips
                // the logging finalizer. An exception from either is logged and not rethrown.
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }
 
        /// <summary>
        /// フラグによるDispose。
        /// </summary>
        /// <param name="disposing">Disposeモード</param>
        private void Dispose(bool disposing)
        {
            try
            {
                // Logged with the local-function variants, unlike the public members.
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                    disposing);
                if (disposing)
                {
                    if (m_Connection != null)
                    {
                        // The wrapper is closed before it is disposed. After an Open timeout, both
                        // calls return without doing anything and the field is still cleared.
                        m_Connection.Close();
                        m_Connection.Dispose();
                        m_Connection = null;
                    }
                    if (m_Adapter != null)
                    {
                        m_Adapter.Dispose();
                        m_Adapter = null;
                    }
 
                    if (m_TableNameCollection != null)
                    {
                        // Dropping the cached names makes GetDataTable refuse every table until a
                        // new Open refills them.
                        m_TableNameCollection = null;
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." +
                                                      MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ファイルが開かれているか。
        /// </summary>
        /// <returns>true：開いている, false：開かれていない</returns>
        public bool IsOpened()
        {
            bool ret = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    GetType().Name + "." +
                    MethodBase.GetCurrentMethod().Name);
                // State is read on the caller's thread. A connection that is connecting, executing
                // or broken counts as not opened.
                if (m_Connection != null && m_Connection.State == ConnectionState.Open)
                {
                    ret = true;
                }
                return ret;   
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." +
                    MethodBase.GetCurrentMethod().Name, 
                    "Return = {0}", ret);
            }
        }

        /// <summary>
        /// ファイルオープン。
        /// </summary>
        /// <param name="i_FilePath">ファイルパス</param>
        public virtual void Open(string i_FilePath)
        {
            try
            {
                // The path is logged as personal information before any check, so a null or empty
                // path is also recorded.
                CDtDefines.LogCommentPersonalInfo("i_FilePath:{0}", i_FilePath);
                
                CDtDefines.Logger.LogFunctionStart(
                    GetType().Name + "." +
                    MethodBase.GetCurrentMethod().Name);
                // ファイルパス共通チェック
                if (string.IsNullOrEmpty(i_FilePath))
                {
                    // Null and empty paths are rejected before a connection string is built or the
                    // file is checked.
                    throw new CDtArgumentException(
                        "FilePath is null", CDtDefines.MODULE_ID,
                        MethodBase.GetCurrentMethod());
                }
                
                // 接続情報設定
                string connectionString = GetConnectionString(i_FilePath);
                
                // ファイルが存在しない場合
                if (!File.Exists(i_FilePath))
                {
                    CDtDefines.LogCommentPersonalInfo("i_FilePath:{0}", i_FilePath);
                    // A missing file is reported before any wrapper or dispatcher thread is
                    // created.
                    throw new CDtFileNotFoundException(
                        "DB File is NotFound", CDtDefines.MODULE_ID,
                        MethodBase.GetCurrentMethod());
                }
 
                // The first Open creates the wrapper, and with it the dispatcher thread. Later
                // Opens reuse that wrapper.
                if (m_Connection == null)
                {
                    m_Connection = new CDtOleDBConnectionWrapper(connectionString);
                }
                // 接続ファイルパスと今回のファイルパスが異なる場合
                else if (m_CurrentFilePath != i_FilePath)
                {
                    // The connection is closed before its connection string is replaced, because
                    // OleDbConnection only allows that while closed. When the same path is opened
                    // again, the string is not reassigned, and an already-open connection skips
                    // the probe and the open below.
                    if (m_Connection.State == ConnectionState.Open)
                    {
                        m_Connection.Close();
                    }
                    m_Connection.ConnectionString = connectionString;
                }
                // クローズ状態の時
                if (m_Connection.State != ConnectionState.Open)
                {
                    // The probe opens the file for reading and allows only other readers. It fails
                    // if another process holds the file open for writing, and any failure here,
                    // including a denied access, is reported as the file being open in another
                    // process.
                    FileStream fileStream = null;
                    try
                    {
                        // Fileの占拠確認
                        fileStream = new FileStream(i_FilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                    }
                    catch (Exception e)
                    {
                        CDtDefines.Logger.LogErrorException(e);
                        throw new CDtAlreadyOpenAnotherProcessException(
                            i_FilePath, CDtDefines.MODULE_ID,
                            MethodBase.GetCurrentMethod());
                    }
                    finally
                    {
                        // The probe stream is closed before the provider opens the file, so the
                        // probe itself does not hold the file.
                        if (fileStream != null)
                        {
                            fileStream.Close();
                        }
                    }
                    try
                    {
                        // ロックされていない
                        m_Connection.Open();
                    }
                    catch (OleDbException oleDbException)
                    {
                        // Logs the provider error before it is classified by the SQLState of its
                        // first error.
                        CDtDefines.Logger.LogErrorException(oleDbException);
                        // コレクションエラー以降だとAccessのコードになり、より詳しい情報が手に入る。
                        string sqlStateErrorCode = oleDbException.Errors[0].SQLState;
                        CDtDefines.Logger.LogError("SQLState_ErrorCode={0}", sqlStateErrorCode);
                        switch (sqlStateErrorCode)
                        {
                            // Exceptions thrown inside this catch block are not caught by the
                            // later catch clauses of the same try. The mapped exceptions and the
                            // bare rethrow therefore leave Open directly.
                            case SQL_Error_DBFilePasswordLockOrBroken:
                                throw new CDtDBFilePasswordLockOrBrokenException(
                                    i_FilePath, CDtDefines.MODULE_ID,
                                    MethodBase.GetCurrentMethod());
                            case SQL_Error_OutOfMemory_CannotCalc:
                            case SQL_Error_OutOfMemory_CannotControl:
                                throw new CDtOutOfMemoryException(
                                    "OledbException OutOfMemory",
                                    oleDbException, CDtDefines.MODULE_ID,
                                    MethodBase.GetCurrentMethod());
                            default:
                                // Unmapped provider errors are rethrown unchanged, with their
                                // original stack.
                                throw;
                        }
                    }
                    catch (TimeoutException)
                    {
                        // ロックされている
                        throw new CDtAlreadyOpenAnotherProcessException(
                            i_FilePath, CDtDefines.MODULE_ID,
                            MethodBase.GetCurrentMethod());
                    }
                    catch (Exception e)
                    {
                        // Any other exception from the wrapper's Open, which is neither an
                        // OleDbException nor a TimeoutException, is reported as the database
                        // engine not being found. m_CurrentFilePath is updated only after a
                        // successful open, so a failed Open leaves the earlier path recorded.
                        CDtDefines.Logger.LogErrorException(e);
                        // ドライバー、エンジンが見つからない
                        throw new CDtAccessDBEngineNotFoundException(
                            CDtDefines.MODULE_ID, MethodBase.GetCurrentMethod());
                    }
                    // 現在のファイルパスを代入
                    m_CurrentFilePath = i_FilePath;
                }
                // アダプタ未生成
                if (m_Adapter == null)
                {
                    // アダプタ生成
                    m_Adapter = new OleDbDataAdapter();
                    // コマンド生成
                    m_Adapter.SelectCommand = new OleDbCommand();
                }
                // セレクトコマンドにコネクションを設定
                m_Adapter.SelectCommand.Connection = m_Connection.GetInnerInstance();
                // テーブル名コレクション設定
                SetTableNames();
            }
            finally
            {
                // When Open succeeds, the adapter, created once with an empty SelectCommand, has
                // by now been rebound to the wrapper's inner connection, and SetTableNames has
                // refreshed the cached names. This happens even when the file was already open.
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ファイルクローズ。
        /// </summary>
        public virtual void Close()
        {
            // Close leaves the wrapper and the adapter in place so the next Open can reuse them.
            // Only the table-name cache is dropped, so GetDataTable refuses every table until that
            // Open.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    GetType().Name + "." +
                    MethodBase.GetCurrentMethod().Name);
                // コネクションがnullでなく、状態が閉じられていない場合
                if (m_Connection != null && m_Connection.State != ConnectionState.Closed)
                {
                    // コネクションクローズ
                    m_Connection.Close();
                }
                // テーブル名コレクションがnullでない場合
                if (m_TableNameCollection != null)
                {
                    // テーブル名コレクションクリア。
                    m_TableNameCollection = null;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// データテーブル取得。
        /// </summary>
        /// <param name="i_TableName">テーブル名</param>
        /// <returns>データテーブル</returns>
        public DataTable GetDataTable(string i_TableName)
        {
            // データテーブル
            DataTable ret = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    GetType().Name + "." +
                    MethodBase.GetCurrentMethod().Name);
                // テーブル名共通チェック
                if (string.IsNullOrEmpty(i_TableName))
                {
                    // Null and empty table names are rejected before the connection state is
                    // checked.
                    throw new CDtArgumentException(
                        "i_TableName null", CDtDefines.MODULE_ID,
                        MethodBase.GetCurrentMethod());
                }
                // コネクションがnullの場合
                if (m_Connection == null)
                {
                    throw new CDtInvalidOperationException(
                        "Need Open", CDtDefines.MODULE_ID,
                        MethodBase.GetCurrentMethod());
                }
                // コネクションの状態が閉じられている場合
                if (m_Connection.State != ConnectionState.Open)
                {
                    // A connection that exists but is closed, for example after Close, is refused
                    // in the same way as a missing one.
                    throw new CDtInvalidOperationException(
                        "Need Open", CDtDefines.MODULE_ID,
                        MethodBase.GetCurrentMethod());
                }
                // テーブル名コレクションがnullの場合
                if (m_TableNameCollection == null)
                {
                    // The name cache must have been filled by SetTableNames during Open. Close
                    // sets it back to null.
                    throw new CDtInvalidOperationException(
                        "SetTableNames", CDtDefines.MODULE_ID,
                        MethodBase.GetCurrentMethod());
                }
                // テーブル名がテーブル名コレクションに格納されていない場合
                if (!m_TableNameCollection.Contains(i_TableName))
                {
                    // Only names in the cache reach the query. Collection<string>.Contains uses
                    // the default string equality, which is ordinal and case-sensitive, so with
                    // "Sheet1" cached, "sheet1" is rejected.
                    throw new CDtTableNotFoundException(
                        i_TableName, "No Exist Table",
                        CDtDefines.MODULE_ID, MethodBase.GetCurrentMethod());
                }
                // データセット(取得用データの箱)生成
                DataSet dataSet = new DataSet();
                // The DataSet locale follows the current culture, while the received-table path
                // uses the installed UI culture.
                dataSet.Locale = System.Globalization.CultureInfo.CurrentCulture;
                
                // The name is wrapped in brackets so names with spaces work. For example, "My
                // Table" gives "SELECT * FROM [My Table]".
                string cmdText = String.Format(System.Globalization.CultureInfo.InvariantCulture, "SELECT * FROM [{0}]", i_TableName);
                m_Adapter.SelectCommand.CommandText = cmdText;
                // データ取得
                try
                {
                    // Fill runs the SELECT on the caller's thread through the wrapper's inner
                    // connection, and names the resulting table after i_TableName in the new
                    // DataSet.
                    m_Adapter.Fill(dataSet, i_TableName);
                }
                catch (OleDbException oleDbException)
                {
                    // The provider error is logged in full before being mapped to one of the
                    // module's exception types.
                    CDtDefines.Logger.LogErrorException(oleDbException);
                    // コレクションエラー以降だとAccessのコードになり、より詳しい情報が手に入る。
                    string sqlStateErrorCode = oleDbException.Errors[0].SQLState;
                    CDtDefines.Logger.LogError("SQLState_ErrorCode={0}", sqlStateErrorCode);
                    switch (sqlStateErrorCode)
                    {
                        case SQL_Error_TableNotFound:
                            throw new CDtTableNotFoundException(
                                m_CurrentFilePath, "SetDataTable",
                                oleDbException, CDtDefines.MODULE_ID,
                                MethodBase.GetCurrentMethod());
                        case SQL_Error_CannotAccess:
                            throw new CDtAlreadyOpenAnotherProcessException(
                                m_CurrentFilePath, "SetDataTable",
                                oleDbException, CDtDefines.MODULE_ID,
                                MethodBase.GetCurrentMethod());
                        case SQL_Error_OutOfMemory_CannotCalc:
                        case SQL_Error_OutOfMemory_CannotControl:
                            throw new CDtOutOfMemoryException(
                                "OledbException OutOfMemory",
                                oleDbException, CDtDefines.MODULE_ID,
                                MethodBase.GetCurrentMethod());
                        default:
                            // Any other provider code is wrapped with both the file path and the
                            // table name, keeping the original exception as inner.
                            throw new CDtTableErrorException(
                                m_CurrentFilePath, i_TableName, "SetDataTable",
                                oleDbException, CDtDefines.MODULE_ID,
                                MethodBase.GetCurrentMethod());
                    }
                }
                // 戻り値にデータテーブルを格納
                ret = dataSet.Tables[0];
                // The DataSet was new before Fill, so the table Fill created is its only one, at
                // index 0.
                return ret;
            }
            finally
            {
                // The table is logged as personal information on both success and failure. It is
                // null when anything above threw.
                CDtDefines.LogCommentPersonalInfo("dataTable:{0}", ret);

                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// テーブル名文字列コレクションの取得。
        /// </summary>
        /// <returns>テーブル名文字列コレクション</returns>
        public Collection<string> GetTableNameCollection()
        {
            // Returns the cached collection itself, not a copy. Changes made by a caller therefore
            // change which names GetDataTable accepts.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    GetType().Name + "." +
                    MethodBase.GetCurrentMethod().Name);
                // テーブル名コレクションがnullの時
                if (m_TableNameCollection == null)
                {
                    // 生成。
                    m_TableNameCollection = new Collection<string>();
                }
                // A fresh empty collection is created when none is cached, so the result is never
                // null. Close later sets the field to null, which detaches a collection obtained
                // earlier from the connector.
                return m_TableNameCollection;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 接続文字列設定。
        /// </summary>
        /// <param name="i_FilePath">i_FilePath</param>
        /// <returns>接続文字列</returns>
        protected abstract string GetConnectionString(string i_FilePath);

        /// <summary>
        /// テーブル名文字列コレクション設定。
        /// </summary>
        protected abstract void SetTableNames();
 
        /// <summary>
        /// データベースファイルタイプゲッター。
        /// </summary>
        internal DtDBFileType FileType
        {
            get
            {
                // Reports whatever a subclass stored in m_FileType, and None until then.
                return m_FileType;
            }
        }
 
        /// <summary>
        /// データベースファイルタイプ。
        /// </summary>
        protected DtDBFileType m_FileType = DtDBFileType.None;
 
        /// <summary>
        /// カレント時のファイルパス。
        /// </summary>
        /// <remarks>
        /// 接続が成功した場合にのみ値設定。
        /// </remarks>
        protected string m_CurrentFilePath = "";
    }
}
#endregion
