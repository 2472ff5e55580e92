namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    /// プリンタモニタの画面設定（ログ画面の大きさと各一覧の列幅）
    /// </summary>
    /// <remarks>
    /// CDtUISettingHandler saves it as PrinterMonitorUISetting.xml. Every value starts as NaN (automatic size), which
    /// is what a missing or unreadable file gives.
    /// </remarks>
    public class CDtTaskTrayUISettingInfo
    {
        /// <summary>ログ画面の幅</summary>
        public double HistoryWindowWidth { get; set; } = double.NaN;

        /// <summary>ログ画面の高さ</summary>
        public double HistoryWindowHeight { get; set; } = double.NaN;

        /// <summary>印刷ログの列幅（Icon）</summary>
        public double HistoryPrintColumnIconWidth { get; set; } = double.NaN;

        /// <summary>印刷ログの列幅（Status）</summary>
        public double HistoryPrintColumnStatusWidth { get; set; } = double.NaN;

        /// <summary>印刷ログの列幅（Document）</summary>
        public double HistoryPrintColumnDocumentWidth { get; set; } = double.NaN;

        /// <summary>印刷ログの列幅（Printer）</summary>
        public double HistoryPrintColumnPrinterWidth { get; set; } = double.NaN;

        /// <summary>印刷ログの列幅（Time）</summary>
        public double HistoryPrintColumnTimeWidth { get; set; } = double.NaN;

        /// <summary>ファクス送信ログの列幅（Icon）</summary>
        public double HistoryFaxSendColumnIconWidth { get; set; } = double.NaN;

        /// <summary>ファクス送信ログの列幅（Status）</summary>
        public double HistoryFaxSendColumnStatusWidth { get; set; } = double.NaN;

        /// <summary>ファクス送信ログの列幅（Document）</summary>
        public double HistoryFaxSendColumnDocumentWidth { get; set; } = double.NaN;

        /// <summary>ファクス送信ログの列幅（Dial）</summary>
        public double HistoryFaxSendColumnDialWidth { get; set; } = double.NaN;

        /// <summary>ファクス送信ログの列幅（Printer）</summary>
        public double HiistoryFaxSendColumnPrinterWidth { get; set; } = double.NaN;

        /// <summary>ファクス送信ログの列幅（Time）</summary>
        public double HistoryFaxSendColumnTimeWidth { get; set; } = double.NaN;

        /// <summary>ファクス送信ログの列幅（DestinationName）</summary>
        public double HistoryFaxSendColumnDestinationNameWidth { get; set; } = double.NaN;

        /// <summary>ファクス送信ログの列幅（CompanyName）</summary>
        public double HistoryFaxSendColumnCompanyNameWidth { get; set; } = double.NaN;

        /// <summary>ファクス送信ログの列幅（DepartmentName）</summary>
        public double HistoryFaxSendColumnDepartmentNameWidth { get; set; } = double.NaN;

        /// <summary>ファクス受信ログの列幅（Icon）</summary>
        public double HistoryFaxReceiveColumnIconWidth { get; set; } = double.NaN;

        /// <summary>ファクス受信ログの列幅（Printer）</summary>
        public double HistoryFaxReceiveColumnPrinterWidth { get; set; } = double.NaN;

        /// <summary>ファクス受信ログの列幅（Time）</summary>
        public double HistoryFaxReceiveColumnTimeWidth { get; set; } = double.NaN;
    }
}
