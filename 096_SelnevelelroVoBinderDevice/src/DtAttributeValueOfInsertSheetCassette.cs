namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// 挿入紙の給紙段のアイテム値。
    /// </summary>
    public enum DtAttributeValueOfInsertSheetCassette : uint
    {
        /// <summary>
        /// 用紙節約
        /// </summary>
        DtAttributeValueOfInsertSheetCassettePaperSave = 1
    }
}
