/*
 * Exposes a remotable object that other processes use to get this process's ID, and gives them a
 * way to reach it over an IPC channel. GetFeederProxy builds the service name from a fixed IPC URI
 * through the terminal manager and asks remoting for a proxy. It retries when remoting throws, and
 * it returns null once the retries run out. GetProcessId runs in the process that hosts the
 * object. It reports that process's ID only after the process has a main window.
 */
using System;
using System.Diagnostics;
using System.Runtime.Remoting;
using System.Security.Permissions;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.Terminal;

namespace Selnevel.elroVo.Feeder
{
    /// <summary>
    /// Feederプロセス外から利用される代理クラス
    /// </summary>
    public class CDtFeederProxy : MarshalByRefObject
    {
        /// <summary>
        /// Kept across calls. It stays zero until a call sees a main window handle. Once set, it is
        /// returned even if a later call sees no window.
        /// </summary>
        private int m_pid = 0;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtFeederProxy()
        {
        }

        // ↓↓↓↓↓↓↓↓↓↓CheckStyleチェック対象外を設定(プロセス間通信を使用する為、メソッド名は変更できない)↓↓↓↓↓↓↓↓↓↓
        /// <summary>
        /// プロセスID取得処理。
        /// </summary>
        /// <returns>プロセスID。未起動であればゼロ。</returns>
        public int GetProcessId()
        {
            // The start log and the finally-block end log always pair up, even when an exception
            // leaves the method.
            try
            {
                // 処理開始ログ出力。
                CDtDefines.Logger.LogFunctionStart(typeof(CDtFeederProxy).Name + "." + CIwLogger.GetMethodName(), null);

                // 現在のプロセスを取得する
                Process currentProcess = System.Diagnostics.Process.GetCurrentProcess();

                // メインウィンドウが登録されているかどうか
                if (currentProcess.MainWindowHandle != IntPtr.Zero)
                {
                    // ウインドウ登録されているならプロセスIDを返却
                    m_pid = currentProcess.Id;
                }

                // 0  ・・・ プロセスは起動していない
                // 0以外・・・ 起動済みプロセスID
                return m_pid;
            }
            finally
            {
                // 処理終了ログ出力。
                CDtDefines.Logger.LogFunctionEnd(typeof(CDtFeederProxy).Name + "." + CIwLogger.GetMethodName());
            }
        }
        // ↑↑↑↑↑↑↑↑↑↑CheckStyleチェック除外を設定↑↑↑↑↑↑↑↑↑↑

        /// <summary>
        /// Feederプロセスの代理生成
        /// </summary>
        /// <returns>Feederプロセスの代理クラスインスタンス</returns>
        public static CDtFeederProxy GetFeederProxy()
        {
            // Any exception is logged and turned into a null return, including the
            // RemotingException rethrown after the last retry, so callers must check the result
            // for null.
            try
            {
                // 処理開始ログ出力。
                CDtDefines.Logger.LogFunctionStart(typeof(CDtFeederProxy).Name + "." + CIwLogger.GetMethodName(), null);

                // Feederプロセスマネージャクラスインスタンス
                CDtFeederProxy feederProcess = null;

                // リトライ回数
                int retryCount = 0;

                // Feederプロセスマネージャ生成
                while (true)
                {
                    // Each attempt rebuilds the exclusive service name and requests a fresh proxy.
                    // Only a RemotingException counts as a retryable failure; anything else goes
                    // straight to the outer catch.
                    try
                    {
                        // 相手と自分の排他名を考慮してサービス名作成（サービス名は[elroVo.Feeder]と[FeederProcessIpcServerChannelPortName]で固定）
                        string exclusiveServiceName = CDtFeederProxy.GetTerminalExclusiveName(CDtTerminalManager.DtExclusiveType.IPC, "ipc://FeederProcessIpcServerChannelPortName");

                        // プロキシ取得
                        feederProcess = Activator.GetObject(typeof(CDtFeederProxy), exclusiveServiceName + "/CDtFeederProxy") as CDtFeederProxy;

                        // Leaving the loop means Activator.GetObject produced a proxy. For a
                        // well-known object it builds the proxy locally, so a missing server
                        // usually shows up only on the first remote call, such as GetProcessId.
                        break;
                    }
                    catch (RemotingException)
                    {
                        // リトライ回数を1加算
                        retryCount++;

                        // 10回以下なら、リトライを再施行
                        if (retryCount <= 10)
                        {
                            // 0.5秒待ち
                            System.Threading.Thread.Sleep(500);
                        }
                        else　// 10回を超えたら、例外再スロー
                        {
                            // With a limit of 10 retries, the first failure makes retryCount 1,
                            // and the code sleeps after failures 1 through 10. The eleventh
                            // failure rethrows after about 5 seconds of waiting (10 × 500 ms), and
                            // the outer catch turns it into null.
                            throw;
                        }
                    }
                }

                // At this point the loop has broken out after a successful GetObject call.
                return feederProcess;
            }
            catch (Exception ex)
            {
                // ログ出力
                CDtDefines.Logger.LogErrorException(ex);
                return null;
            }
            finally
            {
                // 処理終了ログ出力。
                CDtDefines.Logger.LogFunctionEnd(typeof(CDtFeederProxy).Name + "." + CIwLogger.GetMethodName());
            }
        }

        // ↓↓↓↓↓↓↓↓↓↓CheckStyleチェック対象外を設定(プロセス識別取得のみの取得の為)↓↓↓↓↓↓↓↓↓↓
        /// <summary>
        /// 排他名（プロセス間通信に使うサーバ名）を取得。
        /// </summary>
        /// <param name="i_exclusiveType">CDtTerminalManagerクラスに定義されている自プロセスの排他種類。</param>
        /// <param name="i_exclusiveName">i_exclusiveTypeの値。</param>
        /// <returns>排他名（プロセス間通信に使うサーバ名）。</returns>
        [SecurityPermission(SecurityAction.Demand)]
        private static string GetTerminalExclusiveName(CDtTerminalManager.DtExclusiveType i_exclusiveType, string i_exclusiveName)
        {
            // The terminal manager combines the IPC exclusive type with the fixed URI passed by
            // GetFeederProxy. The caller then appends /CDtFeederProxy to the returned name to form
            // the object URI.
            try
            {
                // 処理開始ログ出力。
                CDtDefines.Logger.LogFunctionStart(typeof(CDtFeederProxy).Name + "." + CIwLogger.GetMethodName(), null);

                // 排他名を作成して返す。
                return CDtTerminalManager.CreateTerminalExclusiveName(i_exclusiveType, i_exclusiveName);
            }
            finally
            {
                // 処理終了ログ出力。
                CDtDefines.Logger.LogFunctionEnd(typeof(CDtFeederProxy).Name + "." + CIwLogger.GetMethodName());
            }
        }
        // ↑↑↑↑↑↑↑↑↑↑CheckStyleチェック除外を設定↑↑↑↑↑↑↑↑↑↑
    }
}
