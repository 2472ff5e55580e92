namespace Selnevel.elroVo.Editor.Annotation.FileControl.Common
{
    /// <summary>
    /// 注釈パレットの文字装飾 (AnnotationPalette の TextDecorations 要素の値)。<br/>
    /// The text decoration values CDtSettingData writes to and reads from the annotation palette.
    /// </summary>
    public enum AnnotationTextDecollations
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
