namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    /// プリンタモニタのログ種別（ログ画面のタブ）と、ログの結果による絞り込み
    /// </summary>
    /// <remarks>
    /// Print, FaxSend and FaxReceive name the log (the tab the log window shows); All, Success and Error
    /// are the result filter that CDtLogTypeConverter maps to the filter box index (0, 1, 2).
    /// </remarks>
    public enum DtMonitorLogType
    {
        /// <summary>未選択</summary>
        None = 0,

        /// <summary>印刷ログ</summary>
        Print,

        /// <summary>ファクス送信ログ</summary>
        FaxSend,

        /// <summary>ファクス受信ログ</summary>
        FaxReceive,

        /// <summary>すべての結果</summary>
        All,

        /// <summary>成功した結果のみ</summary>
        Success,

        /// <summary>失敗した結果のみ</summary>
        Error,
    }
}
