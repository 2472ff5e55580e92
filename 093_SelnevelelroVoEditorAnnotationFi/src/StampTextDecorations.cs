namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// スタンプの文字装飾 (FontData/TextDecoration 要素)。<br/>
    /// The text decoration of a stamp block.
    /// </summary>
    public enum StampTextDecorations
    {
        /// <summary>なし</summary>
        None,

        /// <summary>下線</summary>
        Underline,

        /// <summary>取り消し線</summary>
        Strikethrough,

        /// <summary>取り消し線と下線</summary>
        StrikethroughAndUnderline,
    }
}
