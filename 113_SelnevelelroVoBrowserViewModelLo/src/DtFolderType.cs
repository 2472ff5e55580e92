namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// 監視するフォルダの種類
    /// </summary>
    public enum DtFolderType
    {
        /// <summary>
        /// 未設定
        /// </summary>
        Empty,

        /// <summary>
        /// 作業フォルダ
        /// </summary>
        WorkingFolder,

        /// <summary>
        /// お知らせフォルダ
        /// </summary>
        InforationFolder,

        /// <summary>
        /// 作業領域
        /// </summary>
        WKArea,

        /// <summary>
        /// FAX ライブラリのルートフォルダ
        /// </summary>
        FaxLibraryRootFolder,

        /// <summary>
        /// FAX ライブラリのフォルダ
        /// </summary>
        FaxLibraryFolder,
    }
}
