namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// 印影のフォントスタイル (FontStyle 要素)。<br/>
    /// The font style of an e-seal.
    /// </summary>
    public enum ESealFontStyles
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
