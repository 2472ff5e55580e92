namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// ページ編集可能性の設定
    /// </summary>
    public enum DtCanEditSettings
    {
        /// <summary>
        ///  編集可能
        /// </summary>
        CanEdit = 0,

        /// <summary>
        /// 編集不可能
        /// </summary>
        CannotEdit
    }
}
