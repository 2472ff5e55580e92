using System.Diagnostics;

namespace Selnevel.iW.FaxSendLog.JobMonitor.Utility
{
    /// <summary>
    /// プロセス情報クラス
    /// </summary>
    public class ProcessInfo
    {
        /// <summary>
        /// プロセスプロパティ
        /// </summary>
        public Process Process { get; private set; }

        /// <summary>
        /// パイプのハンドルプロパティ
        /// </summary>
        public string PipeHandle { get; private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="process">プロセス</param>
        /// <param name="pipeHandle">パイプのハンドル</param>
        public ProcessInfo(Process process, string pipeHandle)
        {
            // The process and handle are set once here; other classes can only read them.
            this.Process = process;
            this.PipeHandle = pipeHandle;
        }
    }
}
