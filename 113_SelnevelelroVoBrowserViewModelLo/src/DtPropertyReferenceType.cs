namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// プロパティ参照情報の種類 (表示先ごと)
    /// </summary>
    public enum DtPropertyReferenceType
    {
        /// <summary>
        /// 既定
        /// </summary>
        None,

        /// <summary>
        /// ライブラリ
        /// </summary>
        Library,

        /// <summary>
        /// 個人文書分類
        /// </summary>
        Category,

        /// <summary>
        /// チェックアウトフォルダ
        /// </summary>
        CheckoutFolder,

        /// <summary>
        /// ごみ箱
        /// </summary>
        RecycleBin,

        /// <summary>
        /// 作業フォルダ
        /// </summary>
        WorkingFolder,

        /// <summary>
        /// サイト
        /// </summary>
        Site,

        /// <summary>
        /// 個人文書分類のごみ箱
        /// </summary>
        CategoryRecycleBin,

        /// <summary>
        /// FAX ライブラリ
        /// </summary>
        FAX,
    }
}
