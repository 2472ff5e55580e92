namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// プロパティ領域への要求の種類 (<see cref="CDtPropertyArgs.PropertyRequestType"/>)
    /// </summary>
    public enum DtPropertyRequestType
    {
        /// <summary>
        /// PropertyId の入力コントロールに Value を表示する
        /// </summary>
        UpdateControlValueRequest,

        /// <summary>
        /// PropertyId の入力コントロールの値を PropertyPaneData の編集値に移す
        /// </summary>
        UpdateEditValueRequest,
    }
}
