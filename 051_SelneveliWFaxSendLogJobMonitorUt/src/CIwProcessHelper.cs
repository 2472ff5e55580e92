/*
 * Wraps the fax database-manager library behind static methods that log their entry and exit under
 * one shared logger. Start and Stop bracket the monitor's lifetime: Start calls
 * CDtDBManagerFaxUtility.Execute, and Stop sends it a CommonQuit request. GetFaxLibraryPath,
 * GetFaxLibraryKey and GetFaxLibraryType catch failures and return null. GetFaxLibraryKey skips
 * its lookup when the path is null, so a failed path lookup becomes a null key without a second
 * exception. CreateLibrary, the two StartNotificationProviders methods and Request let exceptions
 * reach the caller. CreateDBMessage only builds a message and does not send it.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Security.Permissions;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Utility.DBManager.Fax;
using Selnevel.elroVo.DMS.DBManager;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Utility.IwzToolkit.Fax;
using Selnevel.elroVo.DMS.Utility.DBManager;

namespace Selnevel.iW.FaxSendLog.JobMonitor.Utility
{
    /// <summary>
    /// DMSプロセスヘルパー
    /// </summary>
    public static class CIwProcessHelper
    {
        /// <summary>
        /// ロガー
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("FSL.UTL");

        /// <summary>
        /// DBMonitorを起動する
        /// </summary>
        [SecurityPermission(SecurityAction.Demand)]
        public static void Start()
        {
            // Every exception from starting is caught and only logged, so a caller cannot tell
            // from this method whether the start succeeded.
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);

                // DBMonitorを起動する
                CDtDBManagerFaxUtility.Execute();
            }
            catch (Exception ex)
            {
                s_logger.LogErrorException(ex);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// DBMonitorを終了させる
        /// </summary>
        public static void Stop()
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);

                // The quit request carries no library data: key, path and type are empty, the mode
                // is 0 and the item is null, so CommonQuit is the only meaningful argument. As in
                // Start, any failure is only logged.
                CDtDBManagerFaxUtility.Request(string.Empty, string.Empty, string.Empty, 0, DtMessageType.CommonQuit, null);
            }
            catch (Exception ex)
            {
                s_logger.LogErrorException(ex);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 画像一時フォルダのパスを取得する
        /// </summary>
        /// <returns>
        /// 非NULL:画像一時フォルダのパス
        /// NULL:エラー
        /// </returns>
        public static string GetFaxLibraryPath()
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);

            // Stays null if the lookup throws, which is the documented error result, so callers
            // must check for null before using it as a path.
            string libraryPath = null;
            try
            {
                // 画像一時フォルダのパスを取得する
                libraryPath = CDtDBManager.GetFaxLibraryPath();
            }
            catch (Exception ex)
            {
                s_logger.LogErrorException(ex);
            }
            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "libraryPath=[{0}]", libraryPath);
            return libraryPath;
        }

        /// <summary>
        /// ライブラリキーを取得する
        /// </summary>
        /// <param name="i_libraryPath">画像一時フォルダのパス</param>
        /// <returns>
        /// 非NULL:ライブラリキー
        /// NULL:エラー
        /// </returns>
        public static string GetFaxLibraryKey(string i_libraryPath)
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "i_libraryPath=[{0}]", i_libraryPath);
            // A null path skips the lookup and returns null without logging an error. A non-null
            // path whose lookup throws also returns null, so the caller sees the same result in
            // both cases.
            string libraryKey = null;
            // ライブラリパスが指定されている場合のみ取得する
            if (i_libraryPath != null)
            {
                try
                {
                    // ライブラリキーを取得する
                    libraryKey = CDtCabinetIwz.GetLibraryIdSetting(i_libraryPath, null);
                }
                catch (Exception ex)
                {
                    s_logger.LogErrorException(ex);
                }
            }
            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "libraryKey=[{0}]", libraryKey);
            return libraryKey;
        }

        /// <summary>
        /// ライブラリタイプを取得する
        /// </summary>
        /// <returns>ライブラリタイプ</returns>
        public static string GetFaxLibraryType()
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);

            // The DLL file name is passed to GetLibType unchanged, and the result stays null when
            // that call throws.
            string libraryType = null;
            try
            {
                // ライブラリタイプの取得
                libraryType = CDtDBManagerUtility.GetLibType("elroVo.DMS.ProtocolHandlerFax.dll");
            }
            catch (Exception ex)
            {
                s_logger.LogErrorException(ex);
            }
            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "libraryType=[{0}]", libraryType);
            return libraryType;
        }

        /// <summary>
        /// ライブラリを生成する
        /// </summary>
        /// <param name="i_libraryKey">ライブラリキー</param>
        /// <param name="i_libraryPath">画像一時フォルダのパス</param>
        /// <param name="i_libraryType">ライブラリタイプ</param>
        public static void CreateLibrary(string i_libraryKey, string i_libraryPath, string i_libraryType)
        {
            // Unlike the getters above, there is no try block here. An exception from
            // CDtDBManagerFaxUtility.CreateLibrary reaches the caller, and the exit log entry is
            // not written.
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "i_libraryKey=[{0}], i_libraryPath=[{1}], i_libraryType=[{2}]", i_libraryKey, i_libraryPath, i_libraryType);

            CDtDBManagerFaxUtility.CreateLibrary(i_libraryKey, i_libraryPath, i_libraryType);

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// ライブラリのウォッチャーを起動する
        /// </summary>
        /// <param name="i_libraryKey">ライブラリキー</param>
        /// <param name="i_libraryPath">画像一時フォルダのパス</param>
        public static void StartNotificationProviders(string i_libraryKey, string i_libraryPath)
        {
            // Follows the same pass-through pattern as CreateLibrary, so exceptions propagate and
            // skip the exit log. Key and path are logged before the call for tracing.
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "i_libraryKey=[{0}], i_libraryPath=[{1}]", i_libraryKey, i_libraryPath);

            CDtDBManagerFaxUtility.StartNotificationProviders(i_libraryKey, i_libraryPath);

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// iwzファイルの「CrawlSetting」に記載されているCrawl対象情報をもとにwatcherを起動する
        /// </summary>
        /// <param name="i_libraryKey">ライブラリキー</param>
        /// <param name="i_libraryPath">画像一時フォルダのパス</param>
        public static void StartNotificationProvidersByCrawlTargetSetting(string i_libraryKey, string i_libraryPath)
        {
            // Differs from StartNotificationProviders only in the library method it calls, and
            // errors propagate the same way.
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "i_libraryKey=[{0}], i_libraryPath=[{1}]", i_libraryKey, i_libraryPath);

            CDtDBManagerFaxUtility.StartNotificationProvidersByCrawlTargetSetting(i_libraryKey, i_libraryPath);

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// DBMonitorにメッセージを送信する。
        /// </summary>
        /// <param name="i_libraryKey">ライブラリキー</param>
        /// <param name="i_libraryPath">画像一時フォルダパス</param>
        /// <param name="i_libraryType">ライブラリタイプ</param>
        /// <param name="i_libraryMode">ライブラリの動作モード</param>
        /// <param name="i_messageType">メッセージタイプ</param>
        /// <param name="i_item">アイテム</param>
        public static void Request(string i_libraryKey, string i_libraryPath, string i_libraryType, int i_libraryMode, DtMessageType i_messageType, CDtItem i_item)
        {
            // A null item is logged as the text "null" instead of calling ToString on it. The mode
            // is formatted with the invariant culture, so the log text does not depend on the
            // machine's locale.
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "i_libraryKey=[{0}], i_libraryPath=[{1}], i_libraryType=[{2}], i_libraryMode=[{3}], i_messageType=[{4}], i_item=[{5}],", i_libraryKey, i_libraryPath, i_libraryType, i_libraryMode.ToString(CultureInfo.InvariantCulture), i_messageType.ToString(), i_item == null ? "null" : i_item.ToString());

            // DBMonitorにメッセージを送信
            CDtDBManagerFaxUtility.Request(i_libraryKey, i_libraryPath, i_libraryType, i_libraryMode, i_messageType, i_item);

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// DBMonitor用のメッセージを作成する。
        /// </summary>
        /// <param name="i_libraryKey">ライブラリキー</param>
        /// <param name="i_libraryPath">画像一時フォルダパス</param>
        /// <param name="i_libraryType">ライブラリタイプ</param>
        /// <param name="i_libraryMode">ライブラリの動作モード</param>
        /// <param name="i_messageType">メッセージタイプ</param>
        /// <param name="i_item">アイテム</param>
        /// <returns>DBMonitor用のメッセージ</returns>
        public static CDtMessage CreateDBMessage(string i_libraryKey, string i_libraryPath, string i_libraryType, int i_libraryMode, DtMessageType i_messageType, CDtItem i_item)
        {
            // Builds the message through CDtDBManagerUtility.CreateDBManagerMessage and returns it
            // without sending or logging it. To deliver a message, use Request, which passes the
            // same arguments to CDtDBManagerFaxUtility.Request.
            return CDtDBManagerUtility.CreateDBManagerMessage(i_libraryKey, i_libraryPath, i_libraryType, i_libraryMode, i_messageType, i_item);
        }
    }
}
