namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// ドキュメント構成の単位（文書・章・ページ）の種別。
    /// </summary>
    public enum DtCompositionKind
    {
        /// <summary>指定なし</summary>
        None = 0,

        /// <summary>文書全体</summary>
        Document,

        /// <summary>章</summary>
        Chapter,

        /// <summary>ページ</summary>
        Page,
    }
}
