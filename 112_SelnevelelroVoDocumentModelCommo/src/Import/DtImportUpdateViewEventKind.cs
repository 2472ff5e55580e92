namespace Selnevel.elroVo.DocumentModel.Common.Import
{
    /// <summary>
    /// 取込み中の表示更新イベントの種類
    /// </summary>
    public enum DtImportUpdateViewEventKind
    {
        /// <summary>なし</summary>
        None,

        /// <summary>逐次表示の更新</summary>
        Update,

        /// <summary>表示更新の完了</summary>
        CompleteUpdate,

        /// <summary>取込み表示の更新（情報は CDtViewUpdateInformation）</summary>
        ImportView,

        /// <summary>遅延したページ更新</summary>
        Delayed,

        /// <summary>画像の更新</summary>
        ImageUpdate,

        /// <summary>全ページの追加完了</summary>
        AllPageAdded,
    }
}
