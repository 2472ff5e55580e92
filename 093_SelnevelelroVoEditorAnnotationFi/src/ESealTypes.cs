namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// 印影形式 (ESealType 要素)。<br/>
    /// The form of an e-seal, written as its ESealType element.
    /// </summary>
    public enum ESealTypes
    {
        /// <summary>テキスト印影</summary>
        TextESeal,

        /// <summary>イメージ印影</summary>
        ImageESeal,

        /// <summary>不明 (プリンタ印鑑情報など、形式を持たない印影)</summary>
        Unknown,
    }
}
