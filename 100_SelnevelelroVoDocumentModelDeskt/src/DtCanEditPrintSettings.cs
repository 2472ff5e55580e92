namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler
{
    /// <summary>
    /// 印刷設定情報が編集可能かどうかを表す列挙型
    /// </summary>
    /// <remarks>
    /// この値は，印刷設定プレビュー関連の情報取得で用いる
    /// </remarks>
    public enum DtCanEditPrintSettings
    {
        /// <summary>
        /// 編集可能
        /// </summary>
        CanEdit = 0,

        /// <summary>
        /// 編集不可能
        /// </summary>
        CannotEdit = 1
    }
}
