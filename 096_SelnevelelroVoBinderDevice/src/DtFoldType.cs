namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// 折りのアイテム値(CCDSDKの折りの選択肢)。
    /// </summary>
    public enum DtFoldType : uint
    {
        /// <summary>
        /// 二つ折り
        /// </summary>
        TwoFold = 0,

        /// <summary>
        /// C折り
        /// </summary>
        HalfCentreFold = 1,

        /// <summary>
        /// Z折り
        /// </summary>
        ZFold = 2,

        /// <summary>
        /// 折りなし(折りの種類が使わない値)
        /// </summary>
        None = 3,

        /// <summary>
        /// 四つ折り
        /// </summary>
        FourFold = 4,

        /// <summary>
        /// 外三つ折り
        /// </summary>
        OuterThreeFold = 6
    }
}
