namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// 綴じ位置
    /// </summary>
    public enum DtBindingLocation
    {
        /// <summary>
        /// 左綴じ
        /// </summary>
        Left = 1,

        /// <summary>
        /// 右綴じ
        /// </summary>
        Right = 2,

        /// <summary>
        /// 上綴じ
        /// </summary>
        Up = 3,

        /// <summary>
        /// 下綴じ
        /// </summary>
        Down = 4
    }
}
