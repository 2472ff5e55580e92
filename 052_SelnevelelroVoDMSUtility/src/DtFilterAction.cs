namespace Selnevel.elroVo.DMS.Utility
{
    /// <summary>
    /// プロパティフィルタの戻り値。
    /// </summary>
    public enum DtFilterAction
    {
        /// <summary>未定義。</summary>
        None = 0x0,
        /// <summary>受入。</summary>
        Accept = 0x1,
        /// <summary>拒否。ハンドラはファイルにプロパティを設定する。</summary>
        Reject = 0x2,
        /// <summary>変更。応答にあるファイルは異なるプロパティを返却。</summary>
        Change = 0x3,
        /// <summary>結合。プロパティ値は、プロパティの全ての値を含む配列。</summary>
        Merge = 0x4
    }
}
