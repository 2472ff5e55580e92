namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    /// ジョブ完了アイコンの状態
    /// </summary>
    public enum IconStatusType
    {
        /// <summary>表示なし</summary>
        None = 0,

        /// <summary>正常完了</summary>
        Normal,

        /// <summary>不明なエラーで完了</summary>
        ErrorUnknown,
    }
}
