namespace Selnevel.elroVo.Editor.Annotation.Editor.Controls
{
    /// <summary>
    /// 注釈共通 UI の定数
    /// </summary>
    internal static class DefAnnoCmnUi
    {
        /// <summary>コンボボックスのテキスト選択開始位置 (先頭)</summary>
        internal const int CONST_COMBO_SELECT_ZERO_POS = 0;
    }
}
