namespace Selnevel.elroVo.Editor.Annotation.FileControl.Common
{
    /// <summary>
    /// お気に入り注釈を挿入したあとのテキスト編集の開始位置。<br/>
    /// Where text editing starts once a favourite annotation has been inserted.
    /// </summary>
    public enum CaretMode
    {
        /// <summary>編集状態を変えない</summary>
        KeepEditorState,

        /// <summary>先頭にキャレットを置く</summary>
        Caret,

        /// <summary>先頭から選択する</summary>
        SelectionStart,
    }
}
