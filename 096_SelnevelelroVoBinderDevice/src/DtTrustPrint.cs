namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// トラスト印刷の属性値。
    /// </summary>
    public enum DtTrustPrint
    {
        /// <summary>
        /// トラスト印刷しない
        /// </summary>
        TrustOff = 0,

        /// <summary>
        /// トラスト印刷する
        /// </summary>
        TrustOn = 1
    }
}
