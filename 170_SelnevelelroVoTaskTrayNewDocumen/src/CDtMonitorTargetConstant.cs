namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorFilesManager
{
    /// <summary>
    /// 監視ファイル一覧XML(CDtMonitorFolderList が保存するファイル)の要素名
    /// </summary>
    public static class CDtMonitorTargetConstant
    {
        /// <summary>フォルダ要素: フォルダパス</summary>
        public static readonly string s_folderKeyFolderPath = "FolderPath";

        /// <summary>フォルダ要素: 前回の監視日時</summary>
        public static readonly string s_folderKeyMonitorTime = "PreviousMonitorTime";

        /// <summary>フォルダ要素: ファイル一覧</summary>
        public static readonly string s_folderKeyFileList = "FileItemList";

        /// <summary>ファイル要素: ファイル名</summary>
        public static readonly string s_fileKeyFileName = "FileName";

        /// <summary>ファイル要素: 格納場所</summary>
        public static readonly string s_fileKeyLocation = "Location";

        /// <summary>ファイル要素: 作成者</summary>
        public static readonly string s_fileKeyAuthor = "Author";

        /// <summary>ファイル要素: 更新日時</summary>
        public static readonly string s_fileKeyUpdateTime = "UpdateTime";

        /// <summary>ファイル要素: 強調表示</summary>
        public static readonly string s_fileKeyIsEmphasis = "IsEmphasis";

        /// <summary>ファイル要素: 更新済み</summary>
        public static readonly string s_fileKeyIsUpdated = "IsUpdated";
    }
}
