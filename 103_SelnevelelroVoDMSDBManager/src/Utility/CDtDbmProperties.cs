using System;

using System.Diagnostics;
using System.IO;
using System.Reflection;

using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.DMS.DBManager.Utility
{
    /// <summary>
    /// DMS開発支援プロパティ・外部ファイル
    /// </summary>
    public static class CDtDbmProperties
    {
        #region フィールド
        /// <summary>
        /// ミューテックス名
        /// </summary>
        public const string MUTEX_NAME = @"Mutex@elroVo.DMS.DBManager.exe";

        /// <summary>
        /// 正常終了以外のExitコード: セッションが終了中（ログオフ中、シャットダウン中）
        /// </summary>
        public const int EXIT_CODE_SESSION_ENDING = -805306054;

        /// <summary>
        /// 正常終了以外のExitコード: Ctrl + C による操作
        /// </summary>
        public const int STATUS_CONTROL_C_EXIT = -1073741510;

        /// <summary>
        /// 正常終了以外のExitコード: TerminateProcess
        /// </summary>
        public const int DBG_TERMINATE_PROCESS = 1073807364;

        /// <summary>
        /// Fax・ワークフローの定義ファイル名
        /// </summary>
        public const string FAX_LIBRARIES_SETTINGS_FILE_NAME = "DBMgrFaxLibraries.xml";

        /// <summary>
        /// MESSAGE スレッド名
        /// </summary>
        public const string DB_MANAGER_THREAD_NAME = "Message";

        /// <summary>
        /// Updater スレッド名
        /// </summary>
        public const string UPDATER_THREAD_NAME = "Updater";

        /// <summary>
        /// Updater timeout
        /// </summary>
        public const int UPDATER_TIMEOUT = 60 * 1000 * 3;

        /// <summary>
        /// ExtCrawler スレッド名
        /// </summary>
        public const string EXT_CRAWLER_THREAD_NAME = "ExtCrawler";

        /// <summary>
        /// ExtCrawler Timeout
        /// </summary>
        public const int EXT_CRAWLER_TIMEOUT = -1;

        /// <summary>
        /// CRAWLER スレッド名
        /// </summary>
        public const string CRAWLER_THREAD_NAME = "Crawler";

        /// <summary>
        /// CRAWLER Timeout
        /// </summary>
        public const int CRAWLER_TIMEOUT = -1;

        /// <summary>
        /// REFREASH スレッド名
        /// </summary>
        public const string REFRESH_THREAD_NAME = "RefreshDb";

        /// <summary>
        /// クローラー:この数フォルダ処理する毎に、DB容量チェック処理が走ります
        /// </summary>
        public const Int32 CRAWLER_INTERVAL_DB_SIZE_CHECK = 50;

        /// <summary>
        /// DBのデフォルトのサイズ上限値(500MB)
        /// </summary>
        public const Int32 DB_FILE_SIZE_LIMIT = 500 * 1024 * 1024;

        /// <summary>
        /// DBのデフォルトのサイズ上限が超えたときに一般文書情報の削除する割合[10%]
        /// </summary>
        public const Double DB_FILE_SIZE_LIMIT_DELETE_RATIO = 0.1;

        /// <summary>
        /// DBリフレッシュ処理ルール: DBサイズが、DB_FILE_SIZE_LIMIT に、DB_FILE_REFRESH_RATIO掛けた値を超えてたら実行
        /// </summary>
        public const Double DB_FILE_REFRESH_RATIO = 0.3;

        /// <summary>
        /// DbManager Exit code         : 異常終了（通常、致命的）
        /// </summary>
        public const Int32 EXIT_CODE_ERROR = 1;

        #endregion

        /// <summary>
        /// DBManagerのアプリケーションデータ格納先
        /// </summary>
        public static readonly string APP_DATA_PATH_LOCAL = CIwAppEnvironment.GetLocalAppDataPath("DBManager", LocaleType.Neutral);

        /// <summary>
        /// 共用の格納先を取得します。
        /// </summary>
        public static readonly string APP_DATA_PATH_COMMON = CIwAppEnvironment.GetCommonAppDataPath("DBManager", LocaleType.Neutral);

        /// <summary>
        /// Cabinets.xmlのパスを取得します
        /// </summary>
        public static readonly string CABINETS_PATH = Path.Combine(CIwAppEnvironment.GetLocalAppDataPath("DMS", LocaleType.Neutral), "Cabinets", "Cabinets.xml");

        /// <summary>
        /// DbMgr：UIアプリ本体用にデータ格納先
        /// </summary>
        public static readonly string SETTINGS_FILE_PATH = Path.Combine(APP_DATA_PATH_COMMON, "DBMgrSetting.xml");

        /// <summary>
        /// DBManagerから参照される、キャビネットライブラリ格納先
        /// </summary>
        public static readonly string LIBRARIES_SETTINGS_FILE_PATH = Path.Combine(APP_DATA_PATH_LOCAL, "DBMgrLibraries.xml");

        /// <summary>
        /// 監視ルール定義ファイル
        /// </summary>
        public static readonly string WATCHER_RULE_FILE = Path.Combine(APP_DATA_PATH_COMMON, "SMBEventSetting.xml");

        /// <summary>
        /// Fax・ワークフロー用キャビネットファイルの格納先
        /// </summary>
        public static readonly string FAX_CABINETS_PATH = Path.Combine(CIwAppEnvironment.GetLocalAppDataPath("DMS", LocaleType.Neutral), "Cabinets", "FaxCabinets.xml");

        /// <summary>
        ///  Fax・ワークフロー用のライブラリ格納先
        /// </summary>
        public static readonly string FAX_LIBRARIES_SETTINGS_FILE_PATH = Path.Combine(APP_DATA_PATH_LOCAL, "DBMgrFaxLibraries.xml");

        /// <summary>
        /// バージョン
        /// </summary>
        public static readonly string Version = getVersion();

        #region メソッド
        /// <summary>
        /// バージョン名を取得する
        /// </summary>
        /// <returns>バージョン</returns>
        private static string getVersion()
        {
            // アセンブリからバージョン情報を得る
            Assembly asm = Assembly.GetExecutingAssembly();

            // This runs once, when Version is initialized. Location is empty for an assembly
            // loaded from bytes, and then an empty string is returned.
            if (null != asm && !string.IsNullOrEmpty(asm.Location))
            {
                // Reads the file version resource of the assembly file, not the assembly version
                // attribute.
                FileVersionInfo ver = FileVersionInfo.GetVersionInfo(asm.Location);

                if (null != ver)
                {
                    // FileVersion can be null if the version resource has no file version string.
                    return ver.FileVersion;
                }
            }

            return string.Empty;
        }
        #endregion
    }
}
