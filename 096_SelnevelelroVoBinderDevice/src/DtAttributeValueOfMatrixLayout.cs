namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// マトリクスレイアウトのアイテム値。
    /// </summary>
    public enum DtAttributeValueOfMatrixLayout : uint
    {
        /// <summary>
        /// オフ
        /// </summary>
        DtAttributeValueOfMatrixLayoutOff = 0
    }
}
