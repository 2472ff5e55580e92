namespace Selnevel.elroVo.Editor.Integrate.CommonUI.StickyNote
{
    /// <summary>
    /// 付箋がページに接している辺。
    /// </summary>
    public enum DtStickyNotePointOfContact
    {
        /// <summary>接していない</summary>
        None,

        /// <summary>左辺</summary>
        Left,

        /// <summary>上辺</summary>
        Top,

        /// <summary>右辺</summary>
        Right,

        /// <summary>下辺</summary>
        Bottom,
    }
}
