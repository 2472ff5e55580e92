namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// スタンプのフォントスタイル (FontData/FontStyle 要素)。<br/>
    /// The font style of a stamp block.
    /// </summary>
    public enum StampFontStyles
    {
        /// <summary>標準</summary>
        Normal,

        /// <summary>太字</summary>
        Bold,

        /// <summary>斜体</summary>
        Italic,

        /// <summary>太字斜体</summary>
        BoldItalic,
    }
}
