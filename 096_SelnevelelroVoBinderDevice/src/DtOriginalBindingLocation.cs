namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// 原稿のとじ位置。
    /// </summary>
    public enum DtOriginalBindingLocation
    {
        /// <summary>
        /// 右とじ
        /// </summary>
        RightBinding = 2
    }
}
