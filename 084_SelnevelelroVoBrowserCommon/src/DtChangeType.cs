namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ホットフォルダ設定の変更種別 (CDtHotFolderConstants.CanChangeHotFolderIcon)。
    /// </summary>
    public enum DtChangeType
    {
        /// <summary>
        /// 新規作成
        /// </summary>
        Create,

        /// <summary>
        /// 編集
        /// </summary>
        Edit,

        /// <summary>
        /// 変更種別なし (他の利用者のフォルダでも確認しない)
        /// </summary>
        None,
    }
}
