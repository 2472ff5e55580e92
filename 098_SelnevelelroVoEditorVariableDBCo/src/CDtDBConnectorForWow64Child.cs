/*
 * Runs the child end of a pipe bridge. It builds three named-pipe names from an identifier whose
 * first underscore-separated field is the parent's process ID. It then serves commands from one
 * pipe against a CDtDBConnector until it is told to exit. Each command gets a result string and
 * message on a second pipe, and any DataTable or exception follows on a third. A background thread
 * checks the parent's process ID once per polling period and ends the whole process through
 * Environment.Exit when the parent is gone or when Dispose raises the shared static exit flag. The
 * constructor runs the entire lifetime (initialize, command loop, dispose) before it returns.
 */
using Selnevel.elroVo.Editor.Variable.Common.Exception;
using Selnevel.elroVo.Editor.Variable.DBConnector;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace Selnevel.elroVo.Editor.Variable.DBConnectiorWow64Exe
{
  /// <summary>
  /// DBコネクタWow64子
  /// </summary>
  public class CDtDBConnectorForWow64Child : IDisposable
  {
    #region 定数

    /// <summary>親プロセス名。</summary>
    private const string PARENT_PROCESS_NAME = "BEDummy";

    #endregion

    #region メンバ変数

    /// <summary>DBコネクタ。</summary>
    private CDtDBConnector m_DBConnector = null;

    /// <summary>終了フラグ。</summary>
    private static bool s_ExitFlag = false;

    /// <summary>親プロセス監視スレッド</summary>
    private Thread m_ParentProcessMonitorThread = null;

    #endregion

    #region プロパティ

    /// <summary>親プロセス監視間隔</summary>

    private int MONITOR_POLLING_MSEC
    {
      // Polling period in milliseconds for the parent monitor; it also limits how long Dispose
      // waits in Join, because the exit flag is checked once per cycle.
      get
      {
        return 1000;
      }
    }

    /// <summary>送信メッセージ用パイプ名。</summary>
    private string m_SendMessagePipeName = "";

    /// <summary>受信メッセージ用パイプ名。</summary>
    private string m_ReceiveMessagePipeName = "";

    /// <summary>送信データ用パイプ名。</summary>
    private string m_SendDataPipeName = "";

    #endregion

    #region メソッド
    #region パブリックメソッド

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="i_ID">先頭に親プロセスIDを持つ識別子</param>
    public CDtDBConnectorForWow64Child(string i_ID)
    {
      // The constructor returns only after Cycle leaves its loop, which happens on EXIT or when a
      // pipe call throws; in the throwing case Dispose below is skipped.
      try
      {
        CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_ID);
        Initialize(i_ID);
        Cycle();
        Dispose();
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
      }
    }

    #endregion

    #region プライベートメソッド

    /// <summary>
    /// 初期化処理を行う。
    /// </summary>
    private void Initialize(string i_ID)
    {
      try
      {
        CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_ID);
        // 親のパイプと通信するための名前を取得する
        m_SendMessagePipeName = "VARIABLE_EDITOR_PIPENAME_" + i_ID + "_RECEIVEMSG_FROM_CHILD";
        // The names are seen from the parent's side, so the child sends to the parent's RECEIVE
        // pipes and reads from its SENDMSG pipe; both processes must build identical strings from
        // the same identifier.
        m_ReceiveMessagePipeName = "VARIABLE_EDITOR_PIPENAME_" + i_ID + "_SENDMSG_TO_CHILD";
        m_SendDataPipeName = "VARIABLE_EDITOR_PIPENAME_" + i_ID + "_RECEIVEDATA_FROM_CHILD";

        // 親プロセスを監視するスレッド起動
        int cpid = -1;
        // Only the text before the first underscore must be an integer, e.g. "1234_x" yields 1234.
        // An identifier without a numeric prefix throws here, after the pipe names are set but
        // before the monitor thread or connector exist.
        if (!Int32.TryParse(i_ID.Split('_')[0], out cpid))
        {
          throw new CDtArgumentException("Parse Error", CDtDefines.MODULE_ID, MethodBase.GetCurrentMethod());
        }
        m_ParentProcessMonitorThread = new Thread(new ParameterizedThreadStart(ParentProcessMonitorThread));
        // The PID is boxed because ParameterizedThreadStart takes an object, and the monitor casts
        // it back to int.
        m_ParentProcessMonitorThread.Start((object)cpid);

        // DBコネクタを初期化
        if (m_DBConnector != null)
        {
          m_DBConnector.Dispose();
          m_DBConnector = null;
        }

        // DBコネクタを生成
        m_DBConnector = new CDtDBConnector();
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
      }
    }

    /// <summary>
    /// 子プロセスのメイン処理
    /// </summary>
    private void Cycle()
    {
      try
      {
        CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
        bool bIsExit = false;

        // Pipe receive and send calls sit outside the inner try, so an exception from them leaves
        // this loop and the constructor instead of producing a FAIL reply.
        while (true)
        {
          // 送信されてくるコマンドとデータを受信する
          string command = "";
          string argument = "";
          CDtDBConnectPipe.ReceiveMessage(m_ReceiveMessagePipeName, out command, out argument);

          string result = "FAIL";     // とりあえず失敗に倒しておく
          string sendMessage = "";    // 親へ送るために取得した情報を1つのメッセージにまとめる
          DataTable sendDataTable = null;
          Exception exceptionPtr = null;

          // Every received command, including an unknown one that throws, gets exactly one reply
          // on the message pipe; only the result switches between SUCCESS and FAIL.
          try
          {
            switch (command)
            {
              case "OPEN":
                m_DBConnector.Open(argument);
                break;

              case "CLOSE":
                m_DBConnector.Close();
                break;

              case "TABLE_NAMES":
                Collection<string> tableNames = m_DBConnector.GetTableNames();
                foreach (string name in tableNames)
                {
                  // Each name gets a trailing separator, e.g. tables A and B give "A///B///", and
                  // an empty collection gives an empty message.
                  sendMessage += name + "///";
                }
                break;

              case "DATA_TABLE":
                sendDataTable = m_DBConnector.GetDataTable(argument);
                break;

              case "EXIT":
                bIsExit = true;
                break;

              default:
                throw new CDtArgumentException("Command is none", CDtDefines.MODULE_ID, MethodBase.GetCurrentMethod());
            }
            result = "SUCCESS";
          }
          catch (Exception e)
          {
            CDtDefines.Logger.LogErrorException(e);

            // 深層例外は例外パスを通らずに終了に向かうので例外情報をログに出力しておく
            Selnevel.iW.Common.Library.Log.CIwLogManager.LogFlush();

            // The exception is kept and sent after the reply on the data pipe, so the parent sees
            // FAIL first and can then read the details.
            exceptionPtr = e;
            result = "FAIL";
          }


          // 実行結果をパイプから送信する
          CDtDBConnectPipe.SendMessage(m_SendMessagePipeName, result, sendMessage);

          // 終了要求ならループを抜けて終了する
          if (bIsExit)
          {
            // EXIT returns after its reply and before anything is sent on the data pipe.
            return;
          }

          // データテーブルがあればデータテーブルを送信する
          if (sendDataTable != null)
          {
            // The table is sent only after the message reply, so the parent must read the message
            // pipe before the data pipe. Clearing and disposing it releases the rows before the
            // next command.
            CDtDBConnectPipe.SendDataTable(m_SendDataPipeName, sendDataTable);
            sendDataTable.Clear();
            sendDataTable.Dispose();
            sendDataTable = null;
          }

          // 例外があれば例外を送信する
          if (exceptionPtr != null)
          {
            CDtDBConnectPipe.SendException(m_SendDataPipeName, exceptionPtr);
          }
        }
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
      }
    }

    /// <summary>
    /// 親プロセス監視
    /// </summary>
    /// <param name="pid">親プロセスのpid</param>
    private void ParentProcessMonitorThread(object pid)
    {
      try
      {
        CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", pid);
        while (true)
        {
          try
          {
            // GetProcessById throws ArgumentException once no process with that ID is running,
            // which breaks the loop; the exit flag is checked only while the parent is alive.
            Process.GetProcessById((int)pid);
            if (s_ExitFlag)
            {
              break;
            }
          }
          catch (ArgumentException)
          {
            break;
          }
          // 指定された時間だけわずかに処理を休止
          Thread.Sleep(MONITOR_POLLING_MSEC);
        }
      }
      catch (Exception e)
      {
        // Any other failure, such as a failed cast of pid, is only logged; the finally still ends
        // the process.
        CDtDefines.Logger.LogErrorException(e);
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

        // 親プロセスが異常終了して監視スレッドが終了するとプロセスが終了しないので
        // ここでプロセスを終了させておく必要がある
        ExitProcess();
      }
    }

    /// <summary>
    /// 強制終了用メソッド
    /// </summary>
    static void ExitProcess()
    {
      // フラッシュを待たずに直接終了する
      Environment.Exit(0);
    }

    #endregion

    #endregion

    #region デストラクタ

    /// <summary>
    /// デストラクタ
    /// </summary>
    ~CDtDBConnectorForWow64Child()
    {
      try
      {
        CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
        Dispose();
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
      }
    }

    /// <summary>
    /// リソース開放
    /// </summary>
    public void Dispose()
    {
      try
      {
        CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
        Dispose(true);
        GC.SuppressFinalize(this);
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
      }
    }

    /// <summary>
    /// リソース開放
    /// </summary>
    /// <param name="disposing"></param>
    private void Dispose(bool disposing)
    {
      try
      {
        CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
        if (disposing)
        {
          // リソース開放

          // DBコネクタ開放
          if (m_DBConnector != null)
          {
            // The connector is released before the monitor thread is stopped.
            m_DBConnector.Dispose();
            m_DBConnector = null;
          }

          if (m_ParentProcessMonitorThread != null)
          {
            // プロセスが終了するのを待つ
            s_ExitFlag = true;
            // s_ExitFlag is static, so it applies to every instance's monitor. Once the monitor
            // sees it, the monitor's finally calls Environment.Exit, which ends the process while
            // this thread is still waiting here.
            m_ParentProcessMonitorThread.Join();
          }
        }
      }
      catch (Exception e)
      {
        // Errors during release are logged and swallowed here.
        CDtDefines.Logger.LogErrorException(e);
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
      }
    }

    #endregion
  }
}
