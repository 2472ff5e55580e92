namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// パンチのアイテム値(CCDSDKのパンチの選択肢)のうち、穴の種類によらない値。
    /// </summary>
    public enum eHolePunchSetting : uint
    {
        /// <summary>
        /// パンチなし(穴の種類が使わない値)
        /// </summary>
        None = 4
    }
}
