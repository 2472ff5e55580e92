namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// 表紙の属性値。
    /// </summary>
    public enum DtCover
    {
        /// <summary>
        /// 表紙なし
        /// </summary>
        No = 0,

        /// <summary>
        /// 表紙
        /// </summary>
        cover = 1,

        /// <summary>
        /// 部ごとの中表紙
        /// </summary>
        internalOfCopy = 2,

        /// <summary>
        /// 用紙ごとの外表紙
        /// </summary>
        externalOfSheet = 3
    }
}
