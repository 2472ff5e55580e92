namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// ベイツ付加表示設定 ヘッダフッタページ番号表示設定 ページ番号の書式設定を示します。
    /// </summary>
    public enum DtBatesNumberHeaderFooterNumberFormat
    {
        /// <summary>
        /// ページ番号の書式設定なし
        /// </summary>
        None = 0,

        /// <summary>
        /// 1/5
        /// </summary>
        NumberSlashTotalPages,

        /// <summary>
        /// 1/5 ページ
        /// </summary>
        NumberSlashTotalPagesWithPage,

        /// <summary>
        /// Page: 1/5
        /// </summary>
        PageNumberSlashTotalPages,

        /// <summary>
        /// ページ： 1/5
        /// </summary>
        PageNumberSlashTotalPagesWithPage,

        /// <summary>
        /// 1
        /// </summary>
        NumberOnly,

        /// <summary>
        /// ページ1
        /// </summary>
        NumberOnlyWithPage,

        /// <summary>
        /// Page: 1
        /// </summary>
        PageNumberOnly,

        /// <summary>
        /// ページ: 1
        /// </summary>
        PageNumberOnlyWithPage,

        /// <summary>
        /// i, ii, iii (outside 1 to 99, which readers take as a zero-padding width)
        /// </summary>
        RomanNumberLower = 100,

        /// <summary>
        /// I, II, III
        /// </summary>
        RomanNumberUpper = 101
    }
}
