namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// マウスカーソル設定を要求した処理の種別。
    /// </summary>
    public enum DtMouseCursorProcessTypes
    {
        None,
        Unknown,
        Browser,
        Federal,
        SummaryTarget,
        CopyToPrinterMonitor,
        ReplyNumberLibrary,
    }
}
