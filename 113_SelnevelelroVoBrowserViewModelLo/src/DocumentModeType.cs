namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// カテゴリ (CDtCategory) が文書の更新・アップロード前に CDtRestrictDataHelper の入力チェックに渡す
    /// 呼出し元Index (エラーコードのクラス番号を取るスタックフレームの位置)。
    /// </summary>
    internal static class DocumentModeType
    {
        /// <summary>
        /// 文書の入力チェック: 0 がエラーコード管理、1 が入力チェック、2 がチェックを呼んだ CDtCategory。
        /// </summary>
        public const int Check = 2;
    }
}
