namespace Selnevel.elroVo.TaskTray.Utility
{
    /// <summary>
    /// タスクトレイアプリケーションの共通定義
    /// </summary>
    public static class CDtTrayApp
    {
        /// <summary>
        /// 例外に付けるリターンコード
        /// </summary>
        public static class ReturnCode
        {
            #region 監視ファイル一覧XMLの読込み

            /// <summary>監視ファイル一覧XMLの読込み:XMLの形式が不正</summary>
            public const int TSK_E_MON_FILE_XML_READ_import_XMLexception = 183;

            /// <summary>監視ファイル一覧XMLの読込み:パスが長すぎる</summary>
            public const int TSK_E_MON_FILE_XML_READ_import_PathTooLong = 133;

            /// <summary>監視ファイル一覧XMLの読込み:入出力エラー</summary>
            public const int TSK_E_MON_FILE_XML_READ_import_IOexception = 143;

            /// <summary>監視ファイル一覧XMLの読込み:アクセス権がない</summary>
            public const int TSK_E_MON_FILE_XML_READ_UnauthorizedAccessException = 173;

            /// <summary>監視ファイル一覧XMLの読込み:アクセスエラー(引数が不正)</summary>
            public const int TSK_E_MON_FILE_XML_ACCESS_ERROR = 193;

            /// <summary>監視ファイル一覧XMLの読込み:多重アクセス(サポートされない操作)</summary>
            public const int TSK_E_MON_FILE_XML_MULTIPLE_ACCESSING = 203;

            /// <summary>監視ファイル一覧XMLの読込み:その他のエラー</summary>
            public const int TSK_E_MON_FILE_XML_READ_NG = 213;

            #endregion
        }
    }
}
