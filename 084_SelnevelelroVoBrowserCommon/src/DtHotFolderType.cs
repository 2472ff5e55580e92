namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ホットフォルダの種類 (CDtHotFolderConstants.ChangeHotFolderIcon、CDtHotFolderConstants.PresetHotFolder)。
    /// </summary>
    public enum DtHotFolderType
    {
        /// <summary>
        /// 種類なし
        /// </summary>
        None,

        /// <summary>
        /// ホットフォルダ
        /// </summary>
        HotFolder,

        /// <summary>
        /// 送信ホットフォルダ
        /// </summary>
        Send,

        /// <summary>
        /// 作業フォルダのホットフォルダ
        /// </summary>
        WorkingFolder,
    }
}
