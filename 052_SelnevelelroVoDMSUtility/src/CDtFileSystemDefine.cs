namespace Selnevel.elroVo.DMS.Utility
{
    /// <summary>
    /// ファイル操作に使用する定数。
    /// </summary>
    public static class CDtFileSystemDefine
    {
        /// <summary>iWZファイルの拡張子。</summary>
        public const string IWZ_FILE_EXTENSION = ".iwx";
        /// <summary>iWZフォルダファイルの拡張子。</summary>
        public const string IWZF_FILE_EXTENSION = ".iwn";
        /// <summary>iWZCファイルの拡張子。</summary>
        public const string IWZC_FILE_EXTENSION = ".iwu";
        /// <summary>IWZFファイルのファイル名。</summary>
        public const string IWZF_FILE_NAME = "dt.iwn";
        /// <summary>IWZCファイルのファイル名。</summary>
        public const string IWZC_FILE_NAME = "dt.iwu";
        /// <summary>変換エラー専用IWUファイルのファイル名</summary>
        public const string CONVERTER_IWU_FILE_NAME = "dtConverter.iwu";
        /// <summary>FAXIN専用IWUファイルのファイル名</summary>
        public const string FAX_IWU_FILE_NAME = "dtFax.iwu";
        /// <summary>テンポラリファイルの拡張子。
        /// ディスク上に一時的に生成するiWZファイル等に使用。
        /// </summary>
        public const string TMP_FILE_EXTENSION = ".tmp";

        /// <summary>ロックファイルの拡張子。</summary>
        public const string LOCK_FILE_EXTENSION = ".~lock";

        /// <summary>AEFOファイル拡張子</summary>
        public const string AEFO_FILE_EXTENSION = ".iwaefo";

        /// <summary>サムネイル格納用ファイル名</summary>
        public const string THUMBSDB_FILE_NAME = "Thumbs.db";

        /// <summary>iWR変換エラー専用IWRファイル拡張子</summary>
        public const string LIBRARY_REGIST_SHORTCUT_FILE_EXTENSION = ".iwr";

        /// <summary>iWR変換エラー専用IWRファイルのファイル名</summary>
        public const string LIBRARY_REGIST_SHORTCUT_FILE_NAME = "dtConverter.iwr"; 
    }
}
