namespace Selnevel.elroVo.Binder.Prepress
{
    /// <summary>
    /// ヘッダー、フッター設定対象単位
    /// </summary>
    public enum DtHeaderFooterPageType
    {
        /// <summary>
        /// 章（ドキュメントページ）単位
        /// </summary>
        Chapter = 0,

        /// <summary>
        /// 印刷用原稿（レイアウトページ）単位
        /// </summary>
        Prepress,
    }
}
