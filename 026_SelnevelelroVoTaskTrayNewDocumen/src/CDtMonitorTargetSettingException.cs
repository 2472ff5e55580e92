using System;
using System.Security.Permissions;

using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager
{
    /// <summary>
    /// 監視対象エラー処理用例外クラス
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtMonitorTargetSettingException : CIwException
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtMonitorTargetSettingException() : base() { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="message"></param>
        public CDtMonitorTargetSettingException(string message) : base(message) { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        public CDtMonitorTargetSettingException(string message, Exception innerException) : base(message, innerException) { }

    }
}
