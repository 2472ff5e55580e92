namespace Selnevel.elroVo.Editor.Annotation.Editor.Controls
{
    /// <summary>
    /// 編集ウィンドウのコントロールで使う定数
    /// </summary>
    internal static class DefEditorWindow
    {
        /// <summary>コンボボックスの未選択インデックス (Selector.SelectedIndex の未選択値)</summary>
        internal const int CONST_SELECTED_INDEX_UNSELECTED = -1;
    }
}
