namespace Selnevel.elroVo.DocumentModel.Common.BatesNumber
{
    /// <summary>
    /// ベイツ付加表示設定 マクロ書式を示します。
    /// </summary>
    public enum DtBatesNumberMacroFormat
    {
        /// <summary>
        ///アルファベット＋数字
        /// </summary>
        BatesNo,

        /// <summary>
        ///ページ番号
        /// </summary>
        PageNo,

        /// <summary>
        ///ハイフンページ番号
        /// </summary>
        PageNoWithHyphen,

        /// <summary>
        ///ページ番号/総ページ数
        /// </summary>
        PageNoAndTotalPages,

        /// <summary>
        ///ファイル名
        /// </summary>
        DocumentName
    }
}
