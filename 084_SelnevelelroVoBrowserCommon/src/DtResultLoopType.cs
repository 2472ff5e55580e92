namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 項目ごとのループ内で呼ばれる処理の結果。呼び出し元のループがこの値で次の動きを決める。
    /// </summary>
    public enum DtResultLoopType
    {
        /// <summary>
        /// 処理を続行する (この項目の次の処理へ進む)
        /// </summary>
        Proceed,

        /// <summary>
        /// この項目を飛ばして次の項目へ進む
        /// </summary>
        Skip,

        /// <summary>
        /// ループを抜ける (残りの項目は処理しない)
        /// </summary>
        Break,
    }
}
