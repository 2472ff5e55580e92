namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// ローカルスプールのアプリケーション種別のアイテム値。
    /// </summary>
    public enum DtAttributeValueOfDtLocalSpoolAppType : uint
    {
        /// <summary>
        /// FAX
        /// </summary>
        DtAttributeValueOfDtLocalSpoolAppTypeFax = 1
    }
}
