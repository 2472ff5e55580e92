namespace Selnevel.elroVo.Editor.Integrate.Editor
{
    /// <summary>
    /// スキャン画像の取得順序
    /// </summary>
    public enum DtScanImageOrder
    {
        /// <summary>最初のページから</summary>
        FromFirst,

        /// <summary>最後のページから (取り込み時に順序を反転する)</summary>
        FromLast,
    }
}
