namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// 印影の種別 (ESeal要素の ESeals 属性)。<br/>
    /// The kind of an e-seal, written as the ESeals attribute of its ESeal element.
    /// </summary>
    public enum ESeals
    {
        /// <summary>既定の印影 (DefaultESeal.xml から)</summary>
        Default,

        /// <summary>ユーザー登録の印影</summary>
        User,

        /// <summary>捺印した印影 (ESealImpression.xml に保存)</summary>
        Impression,

        /// <summary>文書印 (3.x の印影)</summary>
        Document,
    }
}
