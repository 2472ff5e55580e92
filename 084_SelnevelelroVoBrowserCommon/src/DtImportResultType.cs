namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// インポート処理結果の種類 (<see cref="CDtImportResultData.Result"/>)。
    /// </summary>
    public enum DtImportResultType
    {
        /// <summary>
        /// 結果なし
        /// </summary>
        None,

        /// <summary>
        /// 成功 (新しい <see cref="CDtImportResultData"/> の初期値)
        /// </summary>
        Success,

        /// <summary>
        /// 失敗 (メッセージは表示せずに終了する)
        /// </summary>
        Failure,

        /// <summary>
        /// 警告またはエラー (メッセージを表示して、保存先の選択からやり直す)
        /// </summary>
        WarningOrError,

        /// <summary>
        /// キャンセル
        /// </summary>
        Cancel,
    }
}
