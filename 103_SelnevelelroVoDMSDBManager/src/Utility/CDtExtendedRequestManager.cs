/*
 * Front end for two background pollers, one fetching annotation information and one fetching Iwz
 * information, each a CDtPoolingExtendedGetter of CDtExtendedInfoContainer held in a static field.
 * GetAnnotationExtended, GetIwzExtended and SetAnnotationExtended hand a container to the matching
 * poller and return the ExtendedInfo of the container it gives back, logging entry and exit around
 * the call. The pollers' getExtendedCore overrides do the actual fetch and store the result in the
 * container. Start, Stopping and Stop drive both pollers, annotation first. SetCrawState works
 * without the pollers, adding or removing an exclude.iwu marker file in each listed folder.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DMS.DBManager.Utility.Ipc;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.DBManager.Utility
{
    /// <summary>
    /// 拡張情報をロングポーリングするマネージャ系クラス。
    /// </summary>
    public static class CDtExtendedRequestManager
    {
        #region メンバ変数

        // アノテーション用のポーリング名
        private const String ANNOTATION_THREAD_NAME = "annotation polling";
        // Iwz用のポーリング名
        private const String IWZ_THREAD_NAME = "iwz polling";

        // アノテーション情報要求用のスレッド
        private static CDtAnnotationRequestManager s_annotationManager = new CDtAnnotationRequestManager(ANNOTATION_THREAD_NAME);

        // Iwz情報要求用のスレッド
        private static CDtIwzRequestManager s_iwzManager = new CDtIwzRequestManager(IWZ_THREAD_NAME);

        // ロガー
        private static CIwLogger s_logger = CIwLogManager.GetLogger("DMS.DBM");
        
        #endregion メンバ変数

        #region メソッド

        #region public メソッド

        /// <summary>
        /// アノテーション拡張情報を取得する
        /// </summary>
        /// <param name="i_arg">取得対象拡張情報のコンテナ。</param>
        /// <returns>アノテーション拡張情報。</returns>
        public static CDtExtendedInfo GetAnnotationExtended(CDtExtendedInfoContainer i_arg)
        {
            // The container is logged via its ToString, which lists path, timestamps and priority.
            CDtDbmLogging.LogFunctionStart("ExtendedInfoContainerEx={0}", i_arg);
            CDtExtendedInfo extended = null;

            try
            {
                // The poller decides when the fetch runs; a null return becomes a null result.
                CDtExtendedInfoContainer container = s_annotationManager.GetExtended(i_arg);
                if (container == null)
                {
                    return null;
                }

                // extended is assigned before returning so the finally block logs the value
                // actually returned; on a null container or an exception it logs null.
                extended = container.ExtendedInfo;
                return extended;
            }
            finally
            {
                // デバックログを出力
                CDtDbmLogging.LogFunctionEnd("ExtendedInfo={0}", extended);
            }
        }

        /// <summary>
        /// Iwz拡張情報を取得する。
        /// </summary>
        /// <param name="i_arg">取得対象拡張情報のコンテナ。</param>
        /// <returns>Iwz拡張情報。</returns>
        public static CDtExtendedInfo GetIwzExtended(CDtExtendedInfoContainer i_arg)
        {
            CDtDbmLogging.LogFunctionStart("ExtendedInfoContainerEx={0}", i_arg);
            CDtExtendedInfo extended = null;

            try
            {
                // Same flow as the annotation getter, against the Iwz poller.
                CDtExtendedInfoContainer container = s_iwzManager.GetExtended(i_arg);
                if (container == null)
                {
                    return null;
                }

                extended = container.ExtendedInfo;
                return extended;
            }
            finally
            {
                // デバックログを出力
                CDtDbmLogging.LogFunctionEnd("ExtendedInfo={0}", extended);
            }
        }

        /// <summary>
        /// アノテーション拡張情報を設定する
        /// </summary>
        /// <param name="i_arg">設定する拡張情報のコンテナ。</param>
        /// <returns>設定した拡張情報。</returns>
        public static CDtExtendedInfo SetAnnotationExtended(CDtExtendedInfoContainer i_arg)
        {
            CDtDbmLogging.LogFunctionStart("ExtendedInfoContainerEx={0}", i_arg);
            CDtExtendedInfo extended = null;
            try
            {
                // Setting also goes through the annotation poller and returns the ExtendedInfo of
                // the container it yields.
                CDtExtendedInfoContainer container = s_annotationManager.SetExtended(i_arg);
                if (container == null)
                {
                    return null;
                }

                extended = container.ExtendedInfo;
                return extended;
            }
            finally
            {
                // デバックログを出力
                CDtDbmLogging.LogFunctionEnd("ExtendedInfo={0}", extended);
            }
        }

        // ElroVo02218↓
        /// <summary>
        /// クロール状態を設定する
        /// </summary>
        /// <param name="i_arg">設定するクロール状態のコンテナ。</param>
        /// <returns>設定したクロール状態</returns>
        public static CDtExtendedInfo SetCrawState(CDtExtendedInfoContainer i_arg)
        {
            CDtDbmLogging.LogFunctionStart("ExtendedInfoContainerEx={0}", i_arg);
            // The result is a new, empty CDtExtendedInfo. SetCrawState signals success by
            // returning it and failure by throwing.
            CDtExtendedInfo extended = new CDtExtendedInfo();

            System.Exception ex = null;
            if (i_arg == null)
            {
                // A null argument returns before the try, so no end log is written for it.
                return extended;
            }

            try
            {
                // クロール対象
                foreach (string location in i_arg.CrawlTargetList)
                {
                    // Each location has its own try, so one bad location does not stop the rest. A
                    // null list makes the foreach itself throw, outside these inner blocks.
                    try
                    {
                        // Locations are cabinet ids converted to local folder paths. A missing
                        // folder becomes CDtItemNotFoundException and is caught below like any
                        // other error.
                        string url = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(location);
                        if (!Directory.Exists(url))
                        {
                            throw CDtItemNotFoundException.NewInstance(
                                "Couldn't find target folder. Location=" + location);
                        }

                        string path = Path.Combine(url, "exclude.iwu");
                        if (File.Exists(path))
                        {
                            // For a crawl target, the exclude.iwu marker is removed; if no marker
                            // exists, nothing is done.
                            File.Delete(path);
                        }
                    }
                    catch (System.Exception tmpEx)
                    {
                        if (ex == null)
                        {
                            // Only the first failure is kept; later failures are dropped.
                            ex = tmpEx;
                        }
                    }
                }
                
                // 対象外
                foreach (string location in i_arg.NonCrawlTargetList)
                {
                    try
                    {
                        string url = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(location);
                        if (!Directory.Exists(url))
                        {
                            throw CDtItemNotFoundException.NewInstance(
                                "Couldn't find target folder. Location=" + location);
                        }

                        string path = Path.Combine(url, "exclude.iwu");
                        // For a non-crawl target, the marker is created only when absent, so an
                        // existing marker is left untouched.
                        if (!File.Exists(path))
                        {
                            // ファイル作成
                            win32FileCreate(path);
                        }
                    }
                    catch (System.Exception tmpEx)
                    {
                        if (ex == null)
                        {
                            ex = tmpEx;
                        }
                    }
                }

                if (ex != null)
                {
                    // Every location is attempted before the first stored failure is rethrown.
                    // throw ex restarts that exception's stack trace at this line.
                    throw ex;
                }

                return extended;
            }
            finally
            {
                // デバックログを出力
                CDtDbmLogging.LogFunctionEnd("ExtendedInfo={0}", extended);
            }
        }
        // ElroVo02218↑

        /// <summary>
        /// アノテーション・Iwz情報取得のポーリングを開始する
        /// </summary>
        public static void Start()
        {
            // Starts the annotation poller, then the Iwz poller; Stop and Stopping use the same
            // order.
            s_annotationManager.Start();
            s_iwzManager.Start();
        }

        /// <summary>
        /// アノテーション・Iwz情報取得のポーリングを停止する
        /// </summary>
        public static void Stop()
        {
            s_annotationManager.Stop();
            s_iwzManager.Stop();
        }

        /// <summary>
        /// アノテーション・Iwz情報取得のポーリングを停止の準備をする
        /// </summary>
        public static void Stopping()
        {
            s_annotationManager.Stopping();
            s_iwzManager.Stopping();
        }

        /// <summary>
        /// リングディクショナリを取得する。
        /// </summary>
        public static CDtRingDictionary<string, CDtExtendedInfoContainer> GetRingDictionary()
        {
            // Only the annotation poller's dictionary is exposed.
            return s_annotationManager.GetRingDictionary();
        }
        #endregion

        #region Private メソッド
        /// <summary>
        /// win32API版のFileCreate
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        private static void win32FileCreate(string i_filePath)
        {
            // 引数チェック
            if (String.IsNullOrEmpty(i_filePath))
            {
                // Null or empty paths are rejected before any file call.
                throw CDtArgumentException.NewInstance("Argument is null or empty");
            }

            FileStream fs = null;
            try
            {
                // CreateHiddenFile opens the file with no sharing and FileMode.Create. Its failure
                // exception carries the Win32 last-error code that is mapped below.
                try
                {
                    // ファイル作成
                    fs = CIwFile.CreateHiddenFile(
                            // ファイルパス
                            i_filePath,
                            // ファイルアクセス
                            FileAccess.ReadWrite,
                            // ファイル共有
                            FileShare.None,
                            // ファイル作成モード
                            FileMode.Create);
                }
                catch (CIwHiddenFileCreateFailedException ex)
                {
                    // These named Win32 error codes select the DMS exception type. For example,
                    // LastError 32 or 33 becomes CDtItemLockedException, while 53 or 64 becomes
                    // CDtItemNotFoundException, the same as a missing path (3).
                    const int ERROR_PATH_NOT_FOUND = 3;
                    const int ERROR_ACCESS_DENIED = 5;
                    const int ERROR_SHARING_VIOLATION = 32;
                    const int ERROR_LOCK_VIOLATION = 33;
                    const int ERROR_BAD_NETPATH = 53;
                    const int ERROR_NETNAME_DELETED = 64;

                    // FileNorFoundExceptionに相当する実装
                    if (ex.LastError == ERROR_PATH_NOT_FOUND)
                    {
                        throw CDtItemNotFoundException.NewInstance(
                            String.Format(CultureInfo.InvariantCulture,
                            "Failed CreateFile. path={0}, lastError={1}",
                            i_filePath, ex.LastError));
                    }
                    // UnauthorizedAccessExceptionに相当する実装
                    else if (ex.LastError == ERROR_ACCESS_DENIED)
                    {
                        throw CDtUnauthorizedAccessException.NewInstance(
                            String.Format(CultureInfo.InvariantCulture,
                            "Failed CreateFile. path={0}, lastError={1}",
                            i_filePath, ex.LastError));
                    }
                    // IOExceptionに相当する実装
                    else if (ex.LastError == ERROR_SHARING_VIOLATION ||
                             ex.LastError == ERROR_LOCK_VIOLATION)
                    {
                        throw CDtItemLockedException.NewInstance(
                            String.Format(CultureInfo.InvariantCulture,
                            "Failed CreateFile. path={0}, lastError={1}",
                            i_filePath, ex.LastError));
                    }
                    // ネットワーク系のエラー。LIBへのネットワークパスが切れている場合と同等の例外を上げる。
                    else if (ex.LastError == ERROR_BAD_NETPATH ||
                             ex.LastError == ERROR_NETNAME_DELETED)
                    {
                        throw CDtItemNotFoundException.NewInstance(
                            String.Format(CultureInfo.InvariantCulture,
                            "Failed CreateFile. path={0}, lastError={1}",
                            i_filePath, ex.LastError));
                    }
                    // その他アクセス失敗の場合
                    else
                    {
                        // Any other code falls back to CDtArgumentException; every message carries
                        // the path and the code.
                        throw CDtArgumentException.NewInstance(
                            String.Format(CultureInfo.InvariantCulture,
                            "Failed CreateFile. path={0}, lastError={1}",
                            i_filePath, ex.LastError));
                    }
                }
            }
            catch (System.Security.SecurityException ex)
            {
                // SecurityException is logged and rethrown as CDtUnauthorizedAccessException, with
                // the original as the inner exception.
                s_logger.LogErrorException(ex);
                throw CDtUnauthorizedAccessException.NewInstance(
                    String.Format(CultureInfo.InvariantCulture, "Failed CreateFile. path={0}", i_filePath), ex);
            }
            catch (System.Exception ex)
            {
                // The DMS exceptions thrown from the inner catch also reach these outer catch
                // clauses, so they are logged before propagating.
                s_logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                if (fs != null)
                {

                    // The handle is closed at once, because only the file's existence is used.
                    fs.Close();
                    fs = null;
                }
            }
        }

        #endregion

        #region private メソッド

        /// <summary>
        /// アノテーション情報を取得するポーリング系処理
        /// </summary>
        private class CDtAnnotationRequestManager : CDtPoolingExtendedGetter<CDtExtendedInfoContainer>
        {
            /// <summary>
            /// コンストラクタ。
            /// </summary>
            /// <param name="i_name">クラス名</param>
            public CDtAnnotationRequestManager(string i_name) : base(i_name) { }

            /// <summary>
            /// アノテーション情報を取得する
            /// </summary>
            /// <param name="container">取得対象情報</param>
            protected override void getExtendedCore(CDtExtendedInfoContainer container)
            {
                // A null container is skipped, and nothing is stored.
                if (container == null)
                {
                    return;
                }

                // 優先度が低い場合は少し待機
                if (!container.IsFirstPriority)
                {
                    // Low-priority items add a 100 ms pause on the poller's thread before each
                    // fetch; first-priority items are fetched at once.
                    Thread.Sleep(100);
                }

                CDtExtendedInfo extended = null;
                // IsThumbnailCache decides the overload: with a value, it is passed on; with null,
                // the single-argument GetExtended is used.
                if (container.IsThumbnailCache.HasValue)
                {
                    extended = CDtAnnotationUtility.GetExtended(container.Path, container.IsThumbnailCache.Value);
                }
                else
                {
                    extended = CDtAnnotationUtility.GetExtended(container.Path);
                }

                // The result, possibly null, is stored on the container for the caller to read.
                container.ExtendedInfo = extended;
            }
        }

        /// <summary>
        /// Iwz情報を取得するポーリング系処理
        /// </summary>
        private class CDtIwzRequestManager : CDtPoolingExtendedGetter<CDtExtendedInfoContainer>
        {
            /// <summary>
            /// コンストラクタ。
            /// </summary>
            /// <param name="i_name">クラス名</param>
            public CDtIwzRequestManager(string i_name) : base(i_name) { }

            /// <summary>
            /// Iwz情報を取得する。
            /// </summary>
            /// <param name="container">取得対象情報</param>
            protected override void getExtendedCore(CDtExtendedInfoContainer container)
            {
                if (container == null)
                {
                    // A null container is skipped, and nothing is stored.
                    return;
                }

                // 優先度が低い場合は少し待機
                if (!container.IsFirstPriority)
                {
                    Thread.Sleep(100);
                }

                // The Iwz fetch takes the whole container rather than only its path, and the
                // result is stored back on it.
                CDtExtendedInfo extended = CDtIwzUtility.GetExtended(container);
                container.ExtendedInfo = extended;
            }
        }

        #endregion プライベートメソッド

        #endregion メソッド
    }
}
