namespace Selnevel.elroVo.Editor.Integrate.Editor
{
    /// <summary>
    /// 作業ウィンドウのスタイル
    /// </summary>
    public enum DtWorkPaneStyle
    {
        /// <summary>原稿 (共通の原稿作業ウィンドウを使う)</summary>
        Manuscript,

        /// <summary>スクロール</summary>
        Scroll,

        /// <summary>キャンバス</summary>
        Canvas,

        /// <summary>編集モード独自</summary>
        Individual,
    }
}
