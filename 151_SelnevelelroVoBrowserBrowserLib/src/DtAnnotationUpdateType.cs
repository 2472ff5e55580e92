namespace Selnevel.elroVo.Browser.BrowserLib
{
    /// <summary>
    /// アノテーション更新の状態区分を表す列挙型を表します。
    /// </summary>
    public enum DtAnnotationUpdateType
    {
        /// <summary>
        /// 何もしていない。
        /// </summary>
        None = 0,

        /// <summary>
        /// 全ページのアノテーションを未抽出状態にする。
        /// </summary>
        NotExtract = 1,

        /// <summary>
        /// 全ページのアノテーションを抽出済み状態にする。
        /// </summary>
        Extract = 2,
    }
}
