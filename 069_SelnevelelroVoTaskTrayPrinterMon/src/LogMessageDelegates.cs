namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    /// ログの読み込みに失敗したことを利用者に伝えるデリゲート（ログ画面が渡す）
    /// </summary>
    /// <param name="i_logType">読めなかったログの種別</param>
    public delegate void MessageFailedReadDelegate(DtMonitorLogType i_logType);

    /// <summary>
    /// ログを消去してよいかを利用者に確認するデリゲート（ログ画面が渡す）
    /// </summary>
    /// <param name="i_logType">消去するログの種別</param>
    /// <param name="i_targetName">消去する対象のプリンタ名（すべての場合は null）</param>
    /// <param name="i_targetType">消去する対象の種別</param>
    /// <returns>消去してよい場合 true</returns>
    public delegate bool MessageClearLogDelegate(DtMonitorLogType i_logType, string i_targetName, DisplayTargetType i_targetType);
}
