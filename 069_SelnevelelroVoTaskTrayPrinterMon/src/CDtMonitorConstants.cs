/*
 * Holds fixed values shared by the job monitoring code: the exit event name, the printer
 * information mode, two device model names compared against printer information, and a single
 * logger for module ID "TPM".
 */
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    /// プリンタモニタのジョブ監視で共通に使う定数
    /// </summary>
    internal static class CDtMonitorConstants
    {
        /// <summary>モジュールID</summary>
        private const string s_moduleId = "TPM";

        /// <summary>ロガー</summary>
        private static readonly CIwLogger s_logger = CIwLogManager.GetLogger(s_moduleId);

        /// <summary>終了要求イベント名（プログラムのアセンブリ名）</summary>
        public const string EXIT_EVENT_NAME = "elroVo.TaskTray.PrinterMonitor";

        /// <summary>プリンタ情報取得モード（全情報取得）</summary>
        public const uint PRINTER_INFO_MODE = 1u;

        /// <summary>プリンタ情報のデバイスモデル名（デスクトップデバイス）</summary>
        public const string DEVICE_MODEL_DESKTOP = "DeskTopDevice";

        /// <summary>プリンタ情報のデバイスモデル名（StandardMIB デバイス）</summary>
        public const string DEVICE_MODEL_STANDARD_MIB = "LPR Printer(StandardMIB)";

        /// <summary>
        /// ジョブ監視のロガー（モジュールID: TPM）
        /// </summary>
        public static CIwLogger Logger
        {
            // Every call returns the same instance, created the first time the class is used.
            get { return s_logger; }
        }
    }
}
