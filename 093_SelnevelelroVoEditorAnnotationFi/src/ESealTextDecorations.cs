namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// 印影の文字装飾 (TextDecoration 要素)。<br/>
    /// The text decoration of an e-seal.
    /// </summary>
    public enum ESealTextDecorations
    {
        /// <summary>なし</summary>
        None,

        /// <summary>下線</summary>
        Underline,

        /// <summary>取り消し線</summary>
        Strikethrough,

        /// <summary>下線と取り消し線</summary>
        UnderlineStrikethrough,
    }
}
