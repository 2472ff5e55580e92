namespace Selnevel.elroVo.Editor.Integrate.CommonUI.StickyNote
{
    /// <summary>
    /// 付箋キャッシュのページインデックスの変更（変更前→変更後）。
    /// </summary>
    /// <remarks>
    /// -1 はその側に位置がないことを表す（変更後 -1 は削除、変更前 -1 は追加）。
    /// </remarks>
    public class CDtStickyNoteUpdatePageIndex
    {
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_oldIndex">変更前のページインデックス</param>
        /// <param name="i_newIndex">変更後のページインデックス</param>
        public CDtStickyNoteUpdatePageIndex(int i_oldIndex, int i_newIndex)
        {
            this.OldIndex = i_oldIndex;
            this.NewIndex = i_newIndex;
        }

        /// <summary>
        /// 変更前のページインデックス。
        /// </summary>
        public int OldIndex { get; private set; }

        /// <summary>
        /// 変更後のページインデックス。
        /// </summary>
        public int NewIndex { get; private set; }
    }
}
