namespace Selnevel.elroVo.Binder.Preview
{
    /// <summary>
    /// 用紙の表裏面
    /// </summary>
    public enum DtPaperSide
    {
        /// <summary>
        /// 表裏の区別なし
        /// </summary>
        None,

        /// <summary>
        /// 表面
        /// </summary>
        Front,

        /// <summary>
        /// 裏面
        /// </summary>
        Back,
    }
}
