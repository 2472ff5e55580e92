namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// プリンタの状態値 (Win32 PRINTER_INFO_2 の Status)。CDtPrinterUtility.GetPrinterInformation が
    /// 状態コードの文字列として返し、呼出し側は数値に戻して getPrinterStateId で表示文字列IDに変換する。
    /// </summary>
    internal static class PrinterState
    {
        /// <summary>
        /// オフライン (PRINTER_STATUS_OFFLINE)
        /// </summary>
        internal const uint PRINTER_STATUS_OFFLINE = 0x00000080;
    }
}
