namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    /// プリンタ構成変更通知（DtSS_PRINTER_NOTIFY_DATA.PrinterType）のプリンタ種別
    /// </summary>
    /// <remarks>
    /// The job manager maps 0 and 1 to a printer and 2 to a fax, as the notify data carries them.
    /// </remarks>
    public enum DtSS_PRINTER_TYPE : uint
    {
        /// <summary>不明（プリンタとして扱う）</summary>
        SSPRINTER_TYPE_UNKNOWN = 0,

        /// <summary>プリンタ</summary>
        SSPRINTER_TYPE_NORMAL = 1,

        /// <summary>ファクス</summary>
        SSPRINTER_TYPE_FAX = 2,

        /// <summary>構成の変更のみ（名前は変わらない）</summary>
        SSPRINTER_TYPE_CONFIG_CHANGE_ONLY = 3,
    }
}
