/*
 * Static file helpers that write start and end log entries around each call. GetFileInfo turns a
 * path into a FileInfo and returns null instead of throwing on a bad path; DeleteFile and
 * IsFileExists both build on it. DeleteFile treats a file that is already missing as success.
 * Otherwise it tries the delete up to three times under a shared lock, pausing 50 ms after each
 * failure. IsFileExists never throws: null, empty and malformed paths all yield false.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Selnevel.elroVo.Writer.Import.InternalClasses.ExternalAccesses;

namespace Selnevel.elroVo.Writer.Import.Common.Utilities
{
    /// <summary>
    /// ファイルユーティリティクラス
    /// </summary>
    public static class CDtFileUtilities
    {
        #region Member

        /// <summary>
        /// ロック用オブジェクト
        /// </summary>
        static Object s_lockObject = new object();
        #endregion

        #region Static Method

        /// <summary>
        /// ファイルを削除する
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <returns>成否</returns>
        public static bool DeleteFile(string i_filePath)
        {
            try
            {
                //開始ログ出力
                CDtLoggerUtilies.s_Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "."
                    + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_filePath);

                //引数チェック
                var fileInfo = GetFileInfo(i_filePath);
                // Null means FileInfo rejected the path (null, empty or malformed), and that is
                // reported as failure.
                if (fileInfo == null)
                {
                    return false;
                }
                // A file that is already absent counts as deleted, so callers may call this
                // without checking first.
                if (!fileInfo.Exists)
                {
                    return true;
                }

                // s_lockObject is static, so concurrent DeleteFile calls in this process run one
                // at a time, including their retry pauses.
                lock (s_lockObject)
                {
                    //リトライ回数
                    for (var i = 0; i < 3; i++)
                    {
                        // Each failed attempt is logged and followed by a 50 ms sleep. A file that
                        // stays locked therefore costs about 150 ms before false is returned after
                        // the lock.
                        try
                        {
                            // FileInfo.Delete does not throw when the file has vanished since the
                            // Exists check, so that race also returns true.
                            fileInfo.Delete();

                            //成功
                            return true;
                        }
                        catch (Exception e)
                        {
                            //例外を出力
                            CDtLoggerUtilies.s_Logger.LogErrorException(e);
                        }
                        //処理を停止
                        Thread.Sleep(50);
                    }
                }
            }
            finally
            {
                //終了ログ出力
                CDtLoggerUtilies.s_Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "."
                    + MethodInfo.GetCurrentMethod().Name);
            }
            //失敗
            return false;
        }

        /// <summary>
        /// ファイル情報を取得する
        /// </summary>
        /// <param name="i_fileName">ファイルパス名</param>
        /// <returns>ファイル情報</returns>
        public static FileInfo GetFileInfo(string i_fileName)
        {
            // The FileInfo constructor throws for null, empty or malformed paths. Any such
            // exception becomes null here, and the finally still logs the exit.
            try
            {
                //開始ログ出力
                CDtLoggerUtilies.s_Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "."
                    + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_fileName);

                //引数チェック
                return new FileInfo(i_fileName);
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                //終了ログ出力
                CDtLoggerUtilies.s_Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "."
                    + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ファイルの存在を判定する
        /// </summary>
        /// <param name="i_filePath">存在を判定するファイルのパス</param>
        /// <returns>ファイルの存在判定</returns>
        public static bool IsFileExists(string i_filePath)
        {
            try
            {
                //開始ログ出力
                CDtLoggerUtilies.s_Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "."
                    + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_filePath);

                //引数チェック
                if (string.IsNullOrEmpty(i_filePath))
                {
                    // The exception is built only to get its message for the log. It is never
                    // thrown, and the caller simply gets false.
                    var argumentException = new ArgumentNullException("i_filePath");
                    CDtLoggerUtilies.s_Logger.LogError("{0}", argumentException.Message);
                    return false;
                }

                //ファイル情報の取得
                var fileInfo = GetFileInfo(i_filePath);
                // A path that passed the empty check can still be malformed, in which case
                // GetFileInfo yields null.
                if (fileInfo == null)
                {
                    return false;
                }

                //ファイルが存在しているかを返す
                return fileInfo.Exists;
            }
            catch (Exception)
            {
                // Any other exception is also reported as false, so callers cannot tell a missing
                // file from an error.
                return false;
            }
            finally
            {
                //終了ログ出力
                CDtLoggerUtilies.s_Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "."
                    + MethodInfo.GetCurrentMethod().Name);
            }
        }
        #endregion
    }
}
