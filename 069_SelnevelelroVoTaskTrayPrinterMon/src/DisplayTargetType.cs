namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    /// ログ画面の表示対象の種別
    /// </summary>
    public enum DisplayTargetType
    {
        /// <summary>すべてのプリンタ（一覧の先頭の項目）</summary>
        All = 0,

        /// <summary>個々のプリンタまたはファクス</summary>
        Printer,
    }
}
