namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    /// <summary>
    /// 編集コマンドの編集対象
    /// </summary>
    public enum DtEditSubject
    {
        /// <summary>ページ</summary>
        Page,

        /// <summary>ドキュメント全体</summary>
        Document,

        /// <summary>注釈</summary>
        Annotation,

        /// <summary>プロパティ</summary>
        Property,
    }
}
