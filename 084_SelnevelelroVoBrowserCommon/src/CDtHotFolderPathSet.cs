namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ホットフォルダパスデータ
    /// </summary>
    public class CDtHotFolderPathSet
    {
        /// <summary>
        /// ホットフォルダ入力パス
        /// </summary>
        public string HFSourcePath { get; set; }
        
        /// <summary>
        /// ホットフォルダ出力パス
        /// </summary>
        public string HFDestPath { get; set; }

        /// <summary>
        /// ホットフォルダ監視状態
        /// </summary>
        public string WatchStatus { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtHotFolderPathSet()
        {
            // 何もしない
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_sourcePath">ホットフォルダ入力パス</param>
        /// <param name="i_destPath">ホットフォルダ出力パス</param>
        public CDtHotFolderPathSet(string i_sourcePath, string i_destPath)
        {
            // Only this constructor sets WatchStatus. The parameterless one leaves all three
            // properties null.
            HFSourcePath = i_sourcePath;
            HFDestPath = i_destPath;
            WatchStatus = CDtHotFolderConstants.VALID_WATCH_STATUS;
        }

    }
}
