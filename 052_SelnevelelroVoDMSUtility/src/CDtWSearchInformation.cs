/*
 * Checks whether the Windows Search service and its index can answer this product's queries for a
 * folder. Service presence and state come from ServiceController, and the indexer version comes
 * from the COM search manager. Column availability is tested by running a query through the OLE DB
 * search provider. IsWDSSearchError runs these checks in order and reports an error only when
 * every prerequisite holds but the query on the product's own column fails. Paths pass through
 * CDtWNetFunctions, both to skip network folders and to find the host for a remote index.
 */
using System;
using Selnevel.elroVo.Utility;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DMS;
using System.ServiceProcess;
using System.Data.OleDb;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Selnevel.elroVo.DMS.Utility
{
    /// <summary>
    /// CDtWSearchInformation
    /// </summary>
    public sealed class CDtWSearchInformation
    {
        /// <summary>elroVo.Loggerマネージャ</summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("Selnevel.elroVo.DMS");
        /// <summary>WSearchサービス名</summary>
        private const string SERVICENAME_WDS = "WSearch";
        /// <summary>WSearchサービス接続文字列</summary>
        private const string CONNECTIONSTRING_WDS = "Provider=Search.CollatorDSO;Extended Properties='Application=Windows';";
        /// <summary>WSearchサービス問い合わせ文字列(標準列)</summary>
        private const string QUERYSTRING_STANDARDCOLUMN = "SELECT System.ItemUrl FROM {0}systemindex WHERE SCOPE='file:{1}'";
        /// <summary>WSearchサービス問い合わせ文字列(iWDT列)</summary>
        private const string QUERYSTRING_DTCOLUMN = "SELECT Selnevel.elroVo.HasAnnotation FROM {0}systemindex WHERE SCOPE='file:{1}'";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtWSearchInformation()
        {
        }

        /// <summary>
        /// iW-WDS種別プロパティ
        /// </summary>
        public static bool IsWSearchInstalled()
        {
            // True whenever the service can be looked up, whatever its current state.
            return isWSearchInstalledCore();
        }

        /// <summary>
        /// iW-WDS動作状態プロパティ
        /// </summary>
        public static bool IsWSearchRunning()
        {
            // True only when the status is exactly Running; stopped, paused and pending states
            // give false.
            return isWSearchRunningCore();
        }

        /// <summary>
        /// iW-WDSバージョンプロパティ
        /// </summary>
        /// <returns>true:サポートバージョンの場合</returns>
        public static bool IsWSearchSupportVersion()
        {
            // Exception types not caught below propagate to the caller.
            try
            {
                // Creates the search manager out of process. Caught exceptions from creation or
                // from the version call make the check return false.
                CDtSearchManagerClass searchManager = new CDtSearchManagerClass();
                uint iWDSVersion = searchManager.GetIndexerVersion();

                s_logger.LogComment(
                   2,
                   "searchManager.GetIndexerVersionStr() = {0} ",
                   iWDSVersion);

                // iW-WDSのバージョンが3か4かを判別する
                // （ソース上のCOM仕様と合致している時点で3はありえないが、保険として実装しておく）
                if (iWDSVersion < 4)
                {
                    // Only the major version is compared: 4 or higher passes, and a major version
                    // of 3 returns false.
                    return false;
                }

            }
            catch (ArgumentNullException ex)
            {
                s_logger.LogErrorException(ex);
                return false;
            }
            catch (ArgumentException ex)
            {
                s_logger.LogErrorException(ex);
                return false;
            }
            catch (NullReferenceException ex)
            {
                s_logger.LogErrorException(ex);
                return false;
            }
            catch (InvalidOperationException ex)
            {
                s_logger.LogErrorException(ex);
                return false;
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                s_logger.LogErrorException(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 問い合わせ文字列(標準列)の発行可能性プロパティ
        /// </summary>
        public static bool IsStandardColumnAvailable(string i_folderFullPath)
        {
            // The single-argument overloads query the local index.
            return IsStandardColumnAvailableCore(i_folderFullPath, false);
        }

        /// <summary>
        /// 問い合わせ文字列(標準列)の発行可能性プロパティ
        /// </summary>
        public static bool IsStandardColumnAvailable(string i_folderFullPath, bool i_useRemoteIndex)
        {
            return IsStandardColumnAvailableCore(i_folderFullPath, i_useRemoteIndex);
        }

        /// <summary>
        /// 問い合わせ文字列(iWDT列)の発行可能性プロパティ
        /// </summary>
        public static bool IsDTColumnAvailable(string i_folderFullPath)
        {
            return IsDTColumnAvailableCore(i_folderFullPath, false);
        }

        /// <summary>
        /// 問い合わせ文字列(iWDT列)の発行可能性プロパティ
        /// </summary>
        public static bool IsDTColumnAvailable(string i_folderFullPath, bool i_useRemoteIndex)
        {
            return IsDTColumnAvailableCore(i_folderFullPath, i_useRemoteIndex);
        }

        /// <summary>
        /// 詳細検索ボタンの有効チェック
        /// iWDS-Filterの更新状況を詳細検索画面で検知
        /// </summary>
        /// <param name="i_cabinetpath">対象キャビネットパス</param>
        /// <param name="i_canAttributeSearch">属性検索可能</param>
        /// <param name="i_canFullTextSearch">全文検索可能</param>
        /// <returns>True:WDSエラー, False:WDS正常</returns>
        public static bool IsWDSSearchError(string i_cabinetpath, bool i_canAttributeSearch, bool i_canFullTextSearch)
        {

            // An empty path and a network folder both report no error without contacting the
            // service.
            if (string.IsNullOrEmpty(i_cabinetpath))
            {
                return false;
            }

            // ローカルフォルダでない場合はスキップ（ネットワーク検索の場合）
            if (CDtWNetFunctions.IsNetworkDrive(i_cabinetpath))
            {
                // IsNetworkDrive also answers true for paths it cannot parse as URIs, so those
                // paths are skipped here too.
                return false;
            }

            //画面にてOKボタンが押下可能となった場合に詳細条件GUIを操作するため(属性+テキスト検索が対象)
            //検索影響回避の場合はWindowsローカル検索、メタデータ独自検索の影響が無いため
            //チェックを行わない(=GUIを操作しない)
            if (i_canAttributeSearch || i_canFullTextSearch)
            {
                // 問い合わせ文字列（標準列）の前提条件を確認する

                // iW-WDSのバージョンが3か4かを判別する
                if (!IsWSearchSupportVersion())
                {
                    // Each missing prerequisite returns false, not true. True is returned only
                    // when the standard-column query works but the elroVo-column query fails.
                    return false;
                }

                // iW-WDSの種別を確認する
                if (!IsWSearchInstalled())
                {
                    // The version check runs first, so the COM search manager is created before
                    // the service's presence is checked.
                    return false;
                }

                // iW-WDS動作状態を確認する
                if (!IsWSearchRunning())
                {
                    return false;
                }

                // 標準列の存在チェックを行う
                if (!IsStandardColumnAvailable(i_cabinetpath))
                {
                    return false;
                }

                // 問い合わせ文字列（iWDT列）の発行可能性プロパティを確認する
                if (!IsDTColumnAvailable(i_cabinetpath))
                {
                    return true;
                }
            }
            // With neither search type enabled, or when the product column query succeeds, no
            // error is reported.
            return false;
        }
        #region privateメソッド
        /// <summary>
        /// iW-WDS種別の取得処理
        /// </summary>
        private static bool isWSearchInstalledCore()
        {
            // getWSearchStatus throws InvalidOperationException when no service by that name
            // exists, so reaching the next line means the service is installed.
            try
            {
                // ServiceControllerクラスを操作
                getWSearchStatus();
                return true;
            }
            catch (InvalidOperationException ex)
            {
                // サービス登録がされていないため、ServiceControllerクラスを操作でInvalidOperationExceptionが返却されることを確認済み
                s_logger.LogErrorException(ex);
                return false;
            }
        }

        /// <summary>
        /// iW-WDS動作状態の取得処理
        /// </summary>
        /// <returns>true:WSearch実行中</returns>
        private static bool isWSearchRunningCore()
        {
            try
            {
                // WSearch実行中はtrueを返す
                // それ以外はfalseを返す
                return getWSearchStatus() == ServiceControllerStatus.Running;
            }
            catch (InvalidOperationException ex)
            {
                // サービス登録がされていないため、ServiceControllerクラスを操作でInvalidOperationExceptionが返却されることを確認済み
                s_logger.LogErrorException(ex);
                return false;
            }
        }

        /// <summary>
        /// iW-WDSステータスの取得処理
        /// </summary>
        /// <returns>ステータス列挙型</returns>
		private static ServiceControllerStatus getWSearchStatus()
        {
            // The controller is disposed after one status read, so each call queries the current
            // status again.
            using (ServiceController searchService = new ServiceController(SERVICENAME_WDS))
            {
                return searchService.Status;
            }
        }

        #region 検索問い合わせ文字列の判定
        /// <summary>
        /// 標準列の検索問い合わせ文字列判定処理
        /// </summary>
        /// <param name="path">フォルダフルパス文字列</param>
        /// <param name="useRemoteIndex">リモートインデックスを使用するかどうか</param>
        /// <returns>問い合わせ対象カラム存在可能判定</returns>
        private static bool IsStandardColumnAvailableCore(string path, bool useRemoteIndex)
        {
            // The standard query selects System.ItemUrl, a column the index is expected to have.
            return canExecuteQuery(QUERYSTRING_STANDARDCOLUMN, path, useRemoteIndex);
        }

        /// <summary>
        /// iWDT列の検索問い合わせ文字列判定処理
        /// </summary>
        /// <param name="path">フォルダフルパス文字列</param>
        /// <param name="useRemoteIndex">リモートインデックスを使用するかどうか</param>
        /// <returns>問い合わせ対象カラム存在可能判定</returns>
        private static bool IsDTColumnAvailableCore(string path, bool useRemoteIndex)
        {
            // This query selects Selnevel.elroVo.HasAnnotation, so it fails where the index does
            // not know that property.
            return canExecuteQuery(QUERYSTRING_DTCOLUMN, path, useRemoteIndex);
        }

        /// <summary>
        /// 検索問い合わせを実行できるかどうかをチェックします。
        /// </summary>
        /// <param name="query">問い合わせ文字列</param>
        /// <param name="path">フォルダフルパス文字列</param>
        /// <param name="useRemoteIndex">リモートインデックスを使用するかどうか</param>
        /// <returns>true:実行可能</returns>
        private static bool canExecuteQuery(string query, string path, bool useRemoteIndex)
        {
            // Returns true when the query opens, executes and reads one row without an
            // InvalidOperationException or OleDbException; whether a row is found does not matter.
            // Other exception types propagate, and the using block still disposes the connection.
            using (OleDbConnection connection = new OleDbConnection(CONNECTIONSTRING_WDS))
            {
                try
                {
                    string remoteIndex = null;

                    if (useRemoteIndex)
                    {
                        // ホスト名はDoubleQuotation( " )で囲む必要がある。
                        remoteIndex = GetHostName(path);
                        // The host is wrapped in double quotes and followed by a dot, so the query
                        // reads FROM "srv".systemindex. Without a remote index the {0} argument is
                        // null, which string.Format writes as nothing, giving FROM systemindex.
                        remoteIndex = "\"" + remoteIndex + "\".";
                    }


                    // C:\TestData のような「\」区切りの物理パス表記は、
                    // OLEDB Netプロバイダで「file://」のように「/」で
                    // スタートするスキーマを検索する場合はそのままでは
                    // フォルダ存在エラーになるので、変換する必要がある。
                    string targetPath = getAbsoluteFilePath(path);

                    Regex regex = new Regex("'", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                    // Single quotes are doubled so the path cannot close the SCOPE literal early;
                    // for example, C:\Bob's becomes C:\Bob''s.
                    targetPath = regex.Replace(targetPath, "''");

                    // Opened inside the try, so an open failure of a caught type also yields
                    // false.
                    connection.Open();

                    using (OleDbCommand wdsQuery = new OleDbCommand(
                                        string.Format(CultureInfo.CurrentCulture, query, remoteIndex, targetPath), connection))
                    {
                        OleDbDataReader result = null;
                        try
                        {
                            // Reading one row forces the provider to evaluate the query, so an
                            // unknown column or scope surfaces as an exception here.
                            result = wdsQuery.ExecuteReader();

                            // ここで実際にDBオープンを試みるのでSQLExceptionが
                            // 発生する対応実施
                            result.Read();
                        }
                        finally
                        {
                            // 2014/02/21 OleDbException Connection must be valid and open.
                            // 上記例外エラーが発生しているが、実際試すとSQLExeptionが
                            // 出なかった。ExecuteReaderは非同期で終わらないとみているが。
                            // 念のため、finallyブロックで閉じる暗に実装を追加しておく。
                            if (result != null && !result.IsClosed)
                            {
                                // Closed in finally so the reader is not left open after a failed
                                // Read.
                                result.Close();
                            }
                        }
                    }
                }
                catch (InvalidOperationException ex)
                {
                    s_logger.LogErrorException(ex);
                    return false;
                }
                catch (OleDbException ex)
                {
                    // Check Reseone:iWDS-Filter No.7430
                    // 
                    // iWDS-Filterの「ファイルの内容も検索」にチェックが入って「いない」場合
                    // レジストリ「DisableContentIndexing」のデータ値に1が設定されている場合
                    // SELECT文を発行するとOleDbException[0x80041201]が発生する。
                    // この事象が発生する場合はWindows標準の動作であり、サポート外とするので
                    // このチェックに通らないようにログにエラーを記録した上でfalseを戻り値にして
                    // Catch(OleDb)の条件に記載
                    // 無効なプロパティ IsStandardColumnAvailable.
                    // エラーの原因：「Windows Search」からコンテンツインデックスが無効にされているディレクトリです。
                    // 再度コンテンツインデックスの有効化の操作を行って頂きますようお願いします。
                    s_logger.LogErrorException(ex);
                    return false;
                }
            }
            // Reached only when both execution and the read succeeded.
            return true;
        }

        /// <summary>
        /// リモートストレージのホスト名取得
        /// </summary>
        /// <param name="path">対象パス</param>
        /// <returns>ホスト名（取得できない場合はnull）</returns>
        public static string GetHostName(string path)
        {
            // 呼び出し元でUriクラスで利用を試みているので
            // nullをNAME解決失敗相当の戻り値として扱う
            try
            {
                // CDtWNetFunctionsで実施するアドレス解決を利用して
                // ネットワークドライブ(UNCパス)周辺でのみ適用されるように調整する。
                Uri remoteUri = new Uri(CDtWNetFunctions.ToRemoteCabinet(new Uri(path)).RemoteName);

                // A path whose remote name fell back to a local path gives a loopback URI, so no
                // host is returned. Z:\docs on a drive mapped to \\srv\share yields host "srv".
                if (remoteUri.IsLoopback)
                {
                    return null;
                }

                // Windows Searchの場合、ホスト部分にユーザー名を含めないので
                // 単にホスト部分を返す
                return remoteUri.Host;
            }
            catch (ArgumentException)
            {
                // Input or a remote name that cannot be parsed, including null, comes back as
                // null.
                return null;
            }
            catch (UriFormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// 出力選択領域用パス取得
        /// </summary>
        /// <param name="path">対象パス</param>
        /// <returns>ローカルパス文字列</returns>
        private static string getAbsoluteFilePath(string path)
        {
            // Absolute input is converted with GetLocalUriString. Relative text that Uri cannot
            // parse is returned as given, and null input yields null.
            Uri targetUri = null;

            try
            {
                targetUri = new Uri(path);
            }
            catch (ArgumentException)
            {
                return null;
            }
            catch (UriFormatException)
            {
                return path;
            }

            return CDtCommonFunctions.GetLocalUriString(targetUri);
        }

        #endregion
        #endregion
    }
}
