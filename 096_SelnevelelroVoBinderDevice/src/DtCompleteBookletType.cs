namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// 製本印刷方法の属性値。
    /// </summary>
    public enum DtCompleteBookletType
    {
        /// <summary>
        /// 無線とじ
        /// </summary>
        Perfect = 0,

        /// <summary>
        /// 中とじ
        /// </summary>
        Stitch = 1
    }
}
