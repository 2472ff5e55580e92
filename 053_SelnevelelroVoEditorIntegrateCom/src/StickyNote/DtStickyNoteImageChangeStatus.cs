namespace Selnevel.elroVo.Editor.Integrate.CommonUI.StickyNote
{
    /// <summary>
    /// 付箋注釈イメージの変更通知の種別（CDtStickyNoteImageCreator が通知する）。
    /// </summary>
    public enum DtStickyNoteImageChangeStatus
    {
        /// <summary>付箋イメージを作成したページがある（AddPageIndexes）。</summary>
        UpdatePage,

        /// <summary>ページの追加・削除・移動でキャッシュのページインデックスが変わった（AddPageIndexes / RemovePageIndexes）。</summary>
        ChangedPageIndex,

        /// <summary>全ページの作成が完了した。</summary>
        CompleteAll,

        /// <summary>作成が取り消された。</summary>
        Cancel,

        /// <summary>作成中にエラーが発生した。</summary>
        Error,
    }
}
