namespace Selnevel.elroVo.Editor.Integrate.CommonUI.StickyNote
{
    /// <summary>
    /// ページごとの付箋イメージキャッシュの状態。
    /// </summary>
    public enum DtStickyNoteImageCache
    {
        /// <summary>未作成</summary>
        None,

        /// <summary>付箋イメージあり</summary>
        ExistData,

        /// <summary>付箋イメージなし</summary>
        NotExistData,
    }
}
