namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// 個人文書分類のプロパティ入力ダイアログのモード
    /// </summary>
    public enum DtCategoryPropertyInputDialogMode
    {
        /// <summary>
        /// 通常 (取り込み)
        /// </summary>
        Normal,

        /// <summary>
        /// 編集
        /// </summary>
        Edit,

        /// <summary>
        /// 変更
        /// </summary>
        Modify,

        /// <summary>
        /// チェックイン・チェックアウト
        /// </summary>
        CheckInOut,
    }
}
