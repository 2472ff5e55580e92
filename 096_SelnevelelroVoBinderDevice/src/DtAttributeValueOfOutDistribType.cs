namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// 出力先の配布種別のアイテム値。
    /// </summary>
    public enum DtAttributeValueOfOutDistribType : uint
    {
        /// <summary>
        /// すべて同じ出力先
        /// </summary>
        DtAttributeValueOfOutDistribTypeSame = 0
    }
}
