using System.Globalization;
using Selnevel.elroVo.TaskTray.Gadget;

namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    /// プリンタモニタの利用者設定（PrinterMonitorSetting.xml）
    /// </summary>
    /// <remarks>
    /// Saved by CDtSettingInfoHandler as an element per property under a CDtTaskTraySettingInfo root, the
    /// layout the upgrade (039) reads from the older TaskTraySetting.xml. PrinterMonitorInfo is carried only by
    /// settings converted from an older version; the tray moves it into the gadget system settings at start.
    /// </remarks>
    public class CDtTaskTraySettingInfo
    {
        /// <summary>
        /// コンストラクタ（既定値で初期化）
        /// </summary>
        public CDtTaskTraySettingInfo()
        {
            IsMonitorDefaultPrinter = true;
            MonitorPrinterName = null;
            IsDisplayFaxAddress = false;
            PrinterMonitorInfo = null;
        }

        /// <summary>既定のプリンタのデバイス状態を監視するか</summary>
        public bool IsMonitorDefaultPrinter { get; set; }

        /// <summary>デバイス状態を監視するプリンタ名（未設定は既定のプリンタ）</summary>
        public string MonitorPrinterName { get; set; }

        /// <summary>ファクス送信ログに宛先を表示するか</summary>
        public bool IsDisplayFaxAddress { get; set; }

        /// <summary>旧バージョンから引き継いだプリンタモニタの設定（なしは null）</summary>
        public CDtPrinterMonitorInfo PrinterMonitorInfo { get; set; }

        /// <summary>
        /// ログ出力用の文字列
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture,
                "IsMonitorDefaultPrinter=[{0}], MonitorPrinterName=[{1}], IsDisplayFaxAddress=[{2}], PrinterMonitorInfo=[{3}]",
                IsMonitorDefaultPrinter, MonitorPrinterName, IsDisplayFaxAddress, PrinterMonitorInfo != null ? "set" : "null");
        }
    }
}
