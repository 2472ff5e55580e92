/*
 * Reads per-operation timeout values from an XML settings file in the local application data
 * folder and returns them in milliseconds. On its first call, each getter reads one XPath through
 * GetSetting and caches the result in its static field. It does not read that XPath again while
 * the field differs from NOSETTINGS_VALUE. GetSetting falls back to the getter's default when the
 * file is missing, cannot be loaded, lacks the node or holds no integer, and it turns a configured
 * 0 into INFINITE_TIMEOUT. Every getter except the host-resolve one takes the stored value as
 * seconds and multiplies it by 1000, leaving -1 as it is.
 */
using System;
using System.IO;
using System.Xml;
using System.Globalization;

using Selnevel.iW.Common.Library.Data;


namespace Selnevel.elroVo.DMS.NewDM
{
    /// <summary>
    /// タイムアウトリソースを読み取る内部クラスです。
    /// </summary>
    internal static class CDtTimeoutSettingReader
    {
        /// <summary>
        /// Full path of the settings file, built once by the static constructor before any getter
        /// can run; GetSetting checks it on every call.
        /// </summary>
        private static string configFilePath;

        #region HttpWebRequestのメソッド(Timeout)に指定できる値を定義 
       
        /// <summary>
        /// 未設定時に初期値として用いる値。
        /// </summary>
        internal const int NOSETTINGS_VALUE = Int32.MinValue;
        /// <summary>
        /// タイムアウトしない状態を表す値です。
        /// </summary>
        internal const int INFINITE_TIMEOUT = -1;
        /// <summary>
        /// 設定ファイル上、タイムアウトしない状態を表す値です。
        /// </summary>
        private const int SETTINGS_INFINITE_TIMEOUT = 0;

        /// <summary>
        /// These defaults are in seconds; the getters multiply them by 1000 after GetSetting
        /// returns, so 100 becomes 100000 ms.
        /// </summary>
        private const int DEFAULT_TIMEOUT = 100; // 100秒

        /// <summary>
        /// Used when CopyItem/Timeout is absent or invalid: 1800 s, which becomes 1800000 ms.
        /// </summary>
        private const int DEFAULT_COPYITEM_TIMEOUT = 1800; // 1800秒

        /// <summary>
        /// Used when MoveItem/Timeout is absent or invalid: 1800 s, which becomes 1800000 ms.
        /// </summary>
        private const int DEFAULT_MOVEITEM_TIMEOUT = 1800; // 1800秒

        /// <summary>
        /// Used when CheckConnect/Timeout is absent or invalid: 100 s, which becomes 100000 ms.
        /// </summary>
        private const int DEFAULT_CHECKCONNECT_TIMEOUT = 100; // 100秒

        /// <summary>
        /// Used when Upload/Timeout is absent or invalid: 1800 s, which becomes 1800000 ms.
        /// </summary>
        private const int DEFAULT_UPLOAD_TIMEOUT = 1800; // 1800秒

        /// <summary>
        /// Used when Download/Timeout is absent or invalid: 1800 s, which becomes 1800000 ms.
        /// </summary>
        private const int DEFAULT_DOWNLOAD_TIMEOUT = 1800; // 1800秒

        /// <summary>
        /// Unlike the others, this default is already in milliseconds; the other getters also use
        /// this constant as their seconds-to-milliseconds factor of 1000.
        /// </summary>
        private const int DEFAULT_HOST_RESOLVE_TIMEOUT = 1000; // 1000(ms) 名前解決タイムアウト

        /// <summary>
        /// Because this default is -1, the search getter skips the multiplication, so search has no
        /// timeout unless the file sets one.
        /// </summary>
        private const int DEFAULT_SEARCH_TIMEOUT = INFINITE_TIMEOUT; // 無限
        
        #endregion

        #region タイムアウト設定

        /// <summary>
        /// 全般のタイムアウト値をミリ秒で指定します。
        /// </summary>
        private static int s_timeout = NOSETTINGS_VALUE;

        /// <summary>
        /// コピー処理のタイムアウト値をミリ秒で指定します。
        /// </summary>
        private static int s_copyItemTimeout = NOSETTINGS_VALUE;
        /// <summary>
        /// 移動処理のタイムアウト値をミリ秒で指定します。
        /// </summary>
        private static int s_moveItemTimeout = NOSETTINGS_VALUE;

        /// <summary>
        /// 接続確認処理のタイムアウト値をミリ秒で指定します。
        /// </summary>
        private static int s_checkConnectedTimeout = NOSETTINGS_VALUE;

        /// <summary>
        /// UPLOADのタイムアウト値をミリ秒で指定します。
        /// </summary>
        private static int s_uploadTimeout = NOSETTINGS_VALUE;

        /// <summary>
        /// DOWNLOADのタイムアウト値をミリ秒で指定します。
        /// </summary>
        private static int s_downloadTimeout = NOSETTINGS_VALUE;

        /// <summary>
        /// 文書システムサーバを遅延なく名前解決をしたいため、短い時間を設定する。
        /// </summary>
        private static int s_hostResolveTimeout = NOSETTINGS_VALUE;

        /// <summary>
        /// 検索タイムアウト値をミリ秒で指定します。
        /// </summary>
        private static int s_searchTimeout = NOSETTINGS_VALUE;
        
        /// <summary>
        /// 全般タイムアウト値（ミリ秒）。
        /// 値の範囲としては整数全範囲。但し、INFINITE_TIMEOUTは無限。
        /// </summary>
        /// <returns>全般タイムアウト値（ミリ秒）</returns>
        internal static int GetTimeout()
        {
            // Lazy load: the field starts at NOSETTINGS_VALUE, so the file is read only on the
            // first call and the cached value is returned afterwards.
            if (s_timeout == NOSETTINGS_VALUE)
            {
                // Worked values: with no file, 100 gives 100 * 1000 = 100000 ms; a configured 30
                // gives 30000 ms; a configured 0 comes back from GetSetting as -1 and stays -1.
                s_timeout = GetSetting("/ProtocolHandlerNewDM/Timeout", DEFAULT_TIMEOUT);
                // INFINITE_TIMEOUTを除く
                s_timeout = s_timeout != INFINITE_TIMEOUT ? s_timeout * DEFAULT_HOST_RESOLVE_TIMEOUT : s_timeout;
            }
            return s_timeout;
        }
        /// <summary>
        /// コピー処理のタイムアウト値。
        /// 値の範囲としては整数全範囲。但し、INFINITE_TIMEOUTは無限。
        /// </summary>
        /// <returns>コピー処理のタイムアウト値（ミリ秒）</returns>
        internal static int GetCopyItemTimeout()
        {
            // Read once, then served from the cache.
            if (s_copyItemTimeout == NOSETTINGS_VALUE)
            {
                // A configured 60 gives 60000 ms; a configured 0 gives -1, meaning no timeout.
                s_copyItemTimeout = GetSetting("/ProtocolHandlerNewDM/CopyItem/Timeout", DEFAULT_COPYITEM_TIMEOUT);
                // INFINITE_TIMEOUTを除く
                s_copyItemTimeout = s_copyItemTimeout != INFINITE_TIMEOUT ? s_copyItemTimeout * DEFAULT_HOST_RESOLVE_TIMEOUT : s_copyItemTimeout;
            }
            return s_copyItemTimeout;
        }
        /// <summary>
        /// 移動処理のタイムアウト値。
        /// 値の範囲としては整数全範囲。但し、INFINITE_TIMEOUTは無限。
        /// </summary>
        /// <returns>移動処理のタイムアウト値（ミリ秒）</returns>
        internal static int GetMoveItemTimeout()
        {
            // Read once, then served from the cache.
            if (s_moveItemTimeout == NOSETTINGS_VALUE)
            {
                // Same seconds-to-milliseconds conversion as copy: a configured 600 gives 600000
                // ms.
                s_moveItemTimeout = GetSetting("/ProtocolHandlerNewDM/MoveItem/Timeout", DEFAULT_MOVEITEM_TIMEOUT);
                // INFINITE_TIMEOUTを除く
                s_moveItemTimeout = s_moveItemTimeout != INFINITE_TIMEOUT ? s_moveItemTimeout * DEFAULT_HOST_RESOLVE_TIMEOUT : s_moveItemTimeout;
            }
            return s_moveItemTimeout;
        }

        /// <summary>
        /// 接続チェック処理のタイムアウト値。
        /// 値の範囲としては整数全範囲。但し、INFINITE_TIMEOUTは無限。
        /// </summary>
        /// <returns>接続チェック処理のタイムアウト値（ミリ秒）</returns>
        internal static int GetCheckConnectTimeout()
        {
            // Read once, then served from the cache.
            if (s_checkConnectedTimeout == NOSETTINGS_VALUE)
            {
                // With the default, 100 gives 100000 ms.
                s_checkConnectedTimeout = GetSetting("/ProtocolHandlerNewDM/CheckConnect/Timeout", DEFAULT_CHECKCONNECT_TIMEOUT);
                // INFINITE_TIMEOUTを除く
                s_checkConnectedTimeout = s_checkConnectedTimeout != INFINITE_TIMEOUT ? s_checkConnectedTimeout * DEFAULT_HOST_RESOLVE_TIMEOUT : s_checkConnectedTimeout;
            }
            return s_checkConnectedTimeout;
        }
        /// <summary>
        /// DOWNLOAD処理のタイムアウト値。
        /// 値の範囲としては整数全範囲。但し、INFINITE_TIMEOUTは無限。
        /// </summary>
        /// <returns>DOWNLOAD処理のタイムアウト値（ミリ秒）</returns>
        internal static int GetDownloadTimeout()
        {
            // Read once, then served from the cache.
            if (s_downloadTimeout == NOSETTINGS_VALUE)
            {
                // With the default, 1800 gives 1800000 ms.
                s_downloadTimeout = GetSetting("/ProtocolHandlerNewDM/Download/Timeout", DEFAULT_DOWNLOAD_TIMEOUT);
                // INFINITE_TIMEOUTを除く
                s_downloadTimeout = s_downloadTimeout != INFINITE_TIMEOUT ? s_downloadTimeout * DEFAULT_HOST_RESOLVE_TIMEOUT : s_downloadTimeout;
            }
            return s_downloadTimeout;
        }
        /// <summary>
        /// UPLOAD処理のタイムアウト値。
        /// 値の範囲としては整数全範囲。但し、INFINITE_TIMEOUTは無限。
        /// </summary>
        /// <returns>UPLOAD処理のタイムアウト値（ミリ秒）</returns>
        internal static int GetUploadTimeout()
        {
            // Read once, then served from the cache.
            if (s_uploadTimeout == NOSETTINGS_VALUE)
            {
                // With the default, 1800 gives 1800000 ms.
                s_uploadTimeout = GetSetting("/ProtocolHandlerNewDM/Upload/Timeout", DEFAULT_UPLOAD_TIMEOUT);
                // INFINITE_TIMEOUTを除く
                s_uploadTimeout = s_uploadTimeout != INFINITE_TIMEOUT ? s_uploadTimeout * DEFAULT_HOST_RESOLVE_TIMEOUT : s_uploadTimeout;
            }
            return s_uploadTimeout;
        }
        /// <summary>
        /// DMSサーバ名前解決処理のタイムアウト値。
        /// 1未満の場合は初期値を用いる。
        /// </summary>
        /// <returns>名前解決処理のタイムアウト値（ミリ秒）</returns>
        internal static int GetHostResolveTimeout()
        {
            // Read once, then served from the cache.
            if (s_hostResolveTimeout == NOSETTINGS_VALUE)
            {
                // This value is used as milliseconds, with no multiplication.
                s_hostResolveTimeout = GetSetting("/ProtocolHandlerNewDM/GetHostData/Timeout", DEFAULT_HOST_RESOLVE_TIMEOUT);
                // Anything below 1 falls back to 1000 ms, including a configured 0, which
                // GetSetting has already turned into -1, so this timeout can never be infinite.
                if (s_hostResolveTimeout < 1)
                {
                    s_hostResolveTimeout = DEFAULT_HOST_RESOLVE_TIMEOUT;
                }
            }
            return s_hostResolveTimeout;
        }

        /// <summary>
        /// 検索処理のタイムアウト値。
        /// 値の範囲としては整数全範囲。但し、INFINITE_TIMEOUTは無限。
        /// </summary>
        /// <returns>検索処理のタイムアウト値（ミリ秒）</returns>
        internal static int GetSearchTimeout()
        {
            // Read once, then served from the cache.
            if (s_searchTimeout == NOSETTINGS_VALUE)
            {
                // Default -1 is returned unchanged; a configured 20 gives 20000 ms.
                s_searchTimeout = GetSetting("/ProtocolHandlerNewDM/Search/Timeout", DEFAULT_SEARCH_TIMEOUT);
                // INFINITE_TIMEOUTを除く
                s_searchTimeout = s_searchTimeout != INFINITE_TIMEOUT ? s_searchTimeout * DEFAULT_HOST_RESOLVE_TIMEOUT : s_searchTimeout;
            }
            return s_searchTimeout;
        }
        #endregion

        #region 非公開メソッド

        /// <summary>
        /// Returns the integer text of the first child of the node at xPath, or defaultValue on any
        /// of the handled failures; it reloads the whole file on every call.
        /// </summary>
        private static int GetSetting(string xPath, int defaultValue)
        {
            // With no settings file, every getter uses its default.
            if ( ! File.Exists(configFilePath) )
            {
                return defaultValue;
            }
            
            // Each failure to load the file falls back to the default instead of throwing, so a
            // broken file behaves like a missing one.
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(configFilePath);
            }
            // ファイルの形式が正しくない場合
            catch (ArgumentException)
            {
                return defaultValue;
            }
            catch (XmlException)
            {
                return defaultValue;
            }
            // ファイルのパスが正しくなかったなど
            catch (IOException)
            {
                return defaultValue;
            }
            catch (UnauthorizedAccessException)
            {
                return defaultValue;
            }
            catch (NotSupportedException)
            {
                return defaultValue;
            }
            catch (System.Security.SecurityException)
            {
                return defaultValue;
            }

            
            // The namespace manager is empty, so the XPath can only match elements with no
            // namespace.
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
            XmlNode node = doc.SelectSingleNode(xPath, nsmgr);
            // A missing element, or an empty one such as <Timeout/>, falls back to the default.
            if (node == null || node.FirstChild == null)
            {
                return defaultValue;
            }
            
            // Only the first child's value is read, normally the element's text node.
            String valueStr = node.FirstChild.Value;
            try
            {
                int value;
                // NumberStyles.Any with the invariant culture accepts surrounding white space, a
                // sign, thousands separators and similar forms; text that is not an integer, or
                // one out of Int32 range, yields the default.
                if (!Int32.TryParse(valueStr, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
                {
                    return defaultValue;
                }

                // 設定ファイルの0を無限(INFINITE_TIMEOUT)にマッピング
                return (value == SETTINGS_INFINITE_TIMEOUT) ? INFINITE_TIMEOUT : value;

            }
            catch (ArgumentException)
            {
                return defaultValue;
            }

        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// Runs once, before the first use of the class, so configFilePath is set before any getter
        /// calls GetSetting.
        /// </summary>
        static CDtTimeoutSettingReader()
        {
            string appdata_dir = CIwAppEnvironment.GetLocalAppDataPath("DMS", LocaleType.Neutral); 
            // The file name is joined to the DMS local application data folder with the platform's
            // directory separator.
            configFilePath = appdata_dir + Path.DirectorySeparatorChar + 
                "elroVo.DMS.NewDM.Config.xml";
        }   
        #endregion
    }
}
