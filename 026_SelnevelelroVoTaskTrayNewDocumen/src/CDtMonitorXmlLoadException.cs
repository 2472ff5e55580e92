/*
 * Wraps XML load failures for the monitor target module and tags them with the module id
 * MonitorTargetManager when they are built from a message, an inner exception and a return code.
 */
using System;

using Selnevel.elroVo.TaskTray.Utility;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager
{
    /// <summary>
    /// CDtBaseXmlLoadException を継承したCDtMonitorXmlLoadExceptionクラス
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtMonitorXmlLoadException : CDtBaseXmlLoadException
    {

        /// <summary>
        /// 指定されたメッセージで<see cref="CDtMonitorXmlLoadException"/>オブジェクトを初期化する。
        /// </summary>
        /// <param name="i_message">メッセージ</param>
        /// <param name="i_innerException">内部例外</param>
        /// <param name="i_returnCode">リターンコード</param>
        public CDtMonitorXmlLoadException(string i_message, Exception i_innerException, int i_returnCode)
            : base(i_message, i_innerException, "MonitorTargetManager", i_returnCode)
        {
        }

        /// <summary>
        /// 指定されたメッセージで<see cref="CDtMonitorXmlLoadException"/>オブジェクトを初期化する。
        /// </summary>
        /// <param name="i_message">メッセージ</param>
        /// <param name="i_moduleId">モジュールID</param>
        public CDtMonitorXmlLoadException(string i_message, string i_moduleId)
            : base(i_message, i_moduleId)
        {
        }

        /// <summary>
        /// Converts any CDtBaseXmlLoadException into this type by copying its message, inner
        /// exception and _ReturnCode, so callers can catch one module-specific type. A null
        /// argument yields an Unknown Error exception through the two-string constructor, carrying
        /// the same module id.
        /// </summary>
        public static CDtMonitorXmlLoadException NewInstance(CDtBaseXmlLoadException ex)
        {
            if (ex != null)
            {
                return new CDtMonitorXmlLoadException(ex.Message, ex.InnerException, ex._ReturnCode);
            }
            else
            {
                return new CDtMonitorXmlLoadException("Unknown Error", "MonitorTargetManager");
            }
        }
    }
}
