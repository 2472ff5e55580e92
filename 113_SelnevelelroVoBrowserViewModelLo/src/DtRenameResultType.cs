namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// 名前の変更・登録の結果の詳細 (CDtResultData.DetailData に入れて返す)
    /// </summary>
    public enum DtRenameResultType
    {
        /// <summary>
        /// 入力がキャンセルされた (名前なし)
        /// </summary>
        Cancel,

        /// <summary>
        /// 名前をもう一度入力させる (禁止文字・同名・長さ超過)
        /// </summary>
        Retry,

        /// <summary>
        /// 変更を実行しなかった
        /// </summary>
        Failed,

        /// <summary>
        /// 名前の長さが制限を超えた
        /// </summary>
        Length,

        /// <summary>
        /// 名前を変更できる (入力の確認を通った)
        /// </summary>
        Success,

        /// <summary>
        /// 拡張子だけが変更された
        /// </summary>
        OnlyExtension,
    }
}
