namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// 製本のとじ方向の選択肢。
    /// </summary>
    public enum DtBookletBinding : uint
    {
        /// <summary>
        /// 左右とじ
        /// </summary>
        Off = 0,

        /// <summary>
        /// 上下とじ
        /// </summary>
        On = 1
    }
}
