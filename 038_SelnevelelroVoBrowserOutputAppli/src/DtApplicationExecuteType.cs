using System;

namespace Selnevel.elroVo.Browser.Output.Application
{
    /// <summary>
    /// hDiアプリケーションの起動方法
    /// </summary>
    public enum DtApplicationExecuteType
    {
        /// <summary>
        /// 未指定
        /// </summary>
        None = 0,

        /// <summary>
        /// マルチ プロセス
        /// </summary>
        Multi = 1,

        /// <summary>
        /// シングル プロセス
        /// </summary>
        Single = 2
    }
}
