namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// 回転角度（時計回り、90度単位）。値は角度（度）そのもので、ページ回転の相対角度としても渡される。
    /// </summary>
    public enum DtAngle
    {
        /// <summary>
        /// 回転なし
        /// </summary>
        Angle0 = 0,

        /// <summary>
        /// 時計回りに90度（右回転90度）
        /// </summary>
        Angle90 = 90,

        /// <summary>
        /// 180度
        /// </summary>
        Angle180 = 180,

        /// <summary>
        /// 時計回りに270度（左回転90度）
        /// </summary>
        Angle270 = 270,
    }
}
