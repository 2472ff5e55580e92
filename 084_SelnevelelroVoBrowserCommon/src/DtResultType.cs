namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 処理結果の種類 (<see cref="CDtResultData.Result"/>)。
    /// </summary>
    public enum DtResultType
    {
        /// <summary>
        /// 成功
        /// </summary>
        Success,

        /// <summary>
        /// 失敗
        /// </summary>
        Failure,

        /// <summary>
        /// キャンセル
        /// </summary>
        Cancel,

        /// <summary>
        /// 結果なし
        /// </summary>
        None,

        /// <summary>
        /// 対象のファイルがない
        /// </summary>
        FileNotFound,

        /// <summary>
        /// 情報 (処理は続けてメッセージを表示する)
        /// </summary>
        Information,
    }
}
