namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    /// ジョブ完了アイコンが示すジョブの種別（ログを開くときのタブを決める）
    /// </summary>
    public enum IconJobType
    {
        /// <summary>なし</summary>
        None = 0,

        /// <summary>印刷</summary>
        Print,

        /// <summary>ファクス送信</summary>
        Fax,
    }
}
