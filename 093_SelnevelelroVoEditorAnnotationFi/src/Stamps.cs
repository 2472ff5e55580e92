namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// スタンプの種別 (Stamp要素の Stamps 属性)。<br/>
    /// The kind of a stamp, written as the Stamps attribute of its Stamp element.
    /// </summary>
    public enum Stamps
    {
        /// <summary>既定のスタンプ (DefaultStamp.xml から)</summary>
        Default,

        /// <summary>ユーザー登録のスタンプ</summary>
        User,

        /// <summary>捺印したスタンプ (StampImpression.xml に保存)</summary>
        Impression,

        /// <summary>文書印 (3.x の印影から変換したスタンプ)</summary>
        Document,
    }
}
