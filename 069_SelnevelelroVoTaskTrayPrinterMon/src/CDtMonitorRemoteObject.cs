using System;
using System.Reflection;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    /// 二重起動されたプリンタモニタから、常駐しているプリンタモニタを呼び出すためのリモートオブジェクト
    /// </summary>
    /// <remarks>
    /// The running instance publishes this object over an IPC channel (CDtMonitorRemoteObjectManager.Register);
    /// a second start with "/i" gets a proxy to it and calls Execute, which runs the action the running
    /// instance registered (showing the gadget printer list).
    /// </remarks>
    public class CDtMonitorRemoteObject : MarshalByRefObject
    {
        /// <summary>ロガー</summary>
        private static readonly CIwLogger s_logger = CIwLogManager.GetLogger("TPM");

        /// <summary>呼び出されたときに実行する処理（常駐側で登録する）</summary>
        private static Action s_executeAction;

        /// <summary>
        /// 呼び出されたときに実行する処理を設定する（null で解除）
        /// </summary>
        /// <param name="i_action">処理</param>
        internal static void SetExecuteAction(Action i_action)
        {
            s_executeAction = i_action;
        }

        /// <summary>
        /// 常駐しているプリンタモニタに登録された処理を実行する
        /// </summary>
        public void Execute()
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            try
            {
                Action action = s_executeAction;
                if (action != null)
                {
                    action();
                }
                else
                {
                    s_logger.LogWarning("no action is registered.");
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// リースを無期限にする（プロセスが終わるまで参照できるようにする）
        /// </summary>
        /// <returns>null</returns>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
