namespace Selnevel.elroVo.DocumentModel.ImageModel
{
    /// <summary>
    /// 画像補正結果
    /// </summary>
    public enum DtCorrectImageResult : int
    {
        /// <summary>
        /// なし
        /// </summary>
        None = 0,

        /// <summary>
        /// 成功
        /// </summary>
        Success = 1,

        /// <summary>
        /// キャンセル
        /// </summary>
        Cancel = 2,

        /// <summary>
        /// 画像処理エラー
        /// </summary>
        SwatError = 3,

        /// <summary>
        /// 画像処理のメモリエラー
        /// </summary>
        SwatMemoryError = 4,

        /// <summary>
        /// PDF処理のメモリエラー
        /// </summary>
        CPDFLMemoryError = 5,

        /// <summary>
        /// その他のメモリエラー
        /// </summary>
        OtherMemoryError = 6,

        /// <summary>
        /// ディスク容量不足
        /// </summary>
        DiskFullError = 7,

        /// <summary>
        /// 不明なエラー
        /// </summary>
        UnknownError = 9999,

        /// <summary>
        /// 例外発生
        /// </summary>
        ThrowException = -1,

        /// <summary>
        /// 問題なく処理した (補正できないページは飛ばした)
        /// </summary>
        DoWithoutProblem = 10,

        /// <summary>
        /// 有効な補正効果がない
        /// </summary>
        NotExistAnyEffect = 11,

        /// <summary>
        /// 全ページにノイズ除去が適用済み
        /// </summary>
        AllPageAppliedDespeckle = 12,

        /// <summary>
        /// 全ページにガンマ補正が適用済み
        /// </summary>
        AllPageAppliedGamma = 13,

        /// <summary>
        /// 全ページに影除去が適用済み
        /// </summary>
        AllPageAppliedShadowRemoval = 14,
    }
}
