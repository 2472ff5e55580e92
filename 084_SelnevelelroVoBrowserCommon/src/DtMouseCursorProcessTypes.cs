namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// マウスカーソル設定を要求した処理の種別。ドラッグ中に |= で重ね、&amp; で調べるフラグ。
    /// </summary>
    [System.Flags]
    public enum DtMouseCursorProcessTypes
    {
        None = 0,
        Unknown = 0x01,
        Browser = 0x02,
        Federal = 0x04,
        SummaryTarget = 0x08,
        CopyToPrinterMonitor = 0x10,
        ReplyNumberLibrary = 0x20,
        /// <summary>
        /// Office のローカル変換 (出力バーのアイコン実行)
        /// </summary>
        OfficeLocalConvert = 0x40,
    }
}
