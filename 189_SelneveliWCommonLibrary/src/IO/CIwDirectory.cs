/*
 * Deletes a directory tree only when its full path lies inside a known root, either the local
 * AppData root or the local temp folder. Each public method checks that the directory exists, gets
 * its root from CIwAppEnvironment and passes both to deleteDirectoryCore. deleteDirectoryCore
 * normalizes the paths, rejects anything outside the root with ArgumentException, clears the
 * read-only attribute on files below the target and then deletes recursively. A missing directory
 * or root returns false, while path rejections and delete errors propagate to the caller after the
 * end of the call is logged.
 */
using System;
using System.IO;

using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Common.Library.IO
{
    /// <summary>
    /// ディレクトリ情報
    /// </summary>
    public static class CIwDirectory
    {
        /// <summary>
        /// Reuses the logger held by CIwFile, so directory and file operations write to the same
        /// log.
        /// </summary>
        private static CIwLogger s_logger = CIwFile.s_logger;

        /// <summary>
        /// AppData配下(Local/LocalLow)を削除する。
        /// </summary>
        /// <param name="i_path">削除対象パス</param>
        /// <returns>削除成否 成功：true、失敗：false</returns>
        /// <remarks>3階層目より下は削除できません。</remarks>
        public static bool DeleteLocalAppData(string i_path)
        {
            // Set inside each return expression so the finally block logs the value actually
            // returned; if an exception escapes, it is still false and the log shows False.
            bool b_result = false;
            try
            {
                s_logger.LogFunctionStart( "CIwDirectory." + CIwLogger.GetMethodName("DeleteLocalAppData") );

                // 引数チェック
                if (!Directory.Exists(i_path))
                {
                    s_logger.LogComment(CIwLogger.LogLevel.Debug, "Directory not exists. value={0}", i_path);
                    return b_result = false;
                }

                // プレフィックス生成
                string apppath = CIwAppEnvironment.GetAppDataRootPath(AppDataType.Local);
                // Without a root the prefix check in deleteDirectoryCore has nothing to compare
                // against, so the call stops here.
                if (string.IsNullOrEmpty(apppath))
                {
                    s_logger.LogError("LocalAppDataRootPath get failed.");
                    return b_result = false;
                }

                // 削除メイン処理の呼び出し
                return b_result = deleteDirectoryCore(i_path, apppath);
            }
            finally
            {
                s_logger.LogFunctionEnd("CIwDirectory." + CIwLogger.GetMethodName("DeleteLocalAppData"), "Return = {0}", b_result);
            }
        }

        /// <summary>
        /// LocalTemp配下を削除する。
        /// </summary>
        /// <param name="i_path">削除対象パス</param>
        /// <returns>削除成否 成功：true、失敗：false</returns>
        /// <remarks>引数では、3階層目以降が指定できますが、同時に4階層目以下は削除できません。</remarks>
        public static bool DeleteLocalTempData(string i_path)
        {
            bool b_result = false;
            try
            {
                s_logger.LogFunctionStart("CIwDirectory." + CIwLogger.GetMethodName("DeleteLocalTempData"));

                // 引数チェック
                if (!Directory.Exists(i_path))
                {
                    s_logger.LogComment(CIwLogger.LogLevel.Debug, "Directory not exists. value={0}", i_path);
                    return b_result = false;
                }

                // プレフィックス生成
                string localpath = CIwAppEnvironment.GetLocalTempPath();
                // Same guard as for the AppData root: an empty temp path leaves no prefix to check
                // the target against.
                if (string.IsNullOrEmpty(localpath))
                {
                    s_logger.LogError("LocalTempPath get failed.");
                    return b_result = false;
                }

                // 削除メイン処理の呼び出し
                return b_result = deleteDirectoryCore(i_path, localpath);
            }
            finally
            {
                s_logger.LogFunctionEnd("CIwDirectory." + CIwLogger.GetMethodName("DeleteLocalTempData"), "Return = {0}", b_result);
            }
        }



        /// <summary>
        /// 指定したディレクトリを削除する
        /// </summary>
        /// <param name="i_path">削除対象パス</param>
        /// <param name="i_prefixPath">削除OKのパスかを照合するためのプレフィックス</param>
        /// <returns>削除成否 成功：true</returns>
        /// <exception cref="ArgumentException">
        /// 「i_path」に不正な値が入った場合。
        /// 擬似システム作業用ディレクトリ直下の場合に発生します。
        /// </exception>
        private static bool deleteDirectoryCore(string i_path, string i_prefixPath)
        {
            //パスを正規化とプレフィックスに末尾にセパレータを補充
            string normalpath = Path.GetFullPath(i_path);
            // GetFullPath resolves relative segments such as "..", so the prefix test sees where
            // the target really lies rather than the text it was given.
            string prefixpath = Path.GetFullPath(i_prefixPath);
            // The trailing separator makes the test match whole folder names: with root C:\R the
            // prefix becomes C:\R\, so a sibling C:\R2\x fails, and so does C:\R itself, whose
            // full path has no trailing separator.
            if (!prefixpath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                prefixpath += Path.DirectorySeparatorChar;
            }

            if (string.IsNullOrEmpty(normalpath) || !normalpath.StartsWith(prefixpath, StringComparison.OrdinalIgnoreCase))
            {
                s_logger.LogError("DeleteDirectory failed. Path={0}", i_path);
                // The public callers do not catch this, so it reaches whoever called
                // DeleteLocalAppData or DeleteLocalTempData.
                throw new ArgumentException("DeleteDirectory path is illegal.", "i_path");
            }

            // Runs before the recursive delete because read-only files can make Directory.Delete
            // fail; errors here are only logged, so the delete is still attempted.
            tryRemoveFileAttributes(i_path, FileAttributes.ReadOnly);

            //削除実行
            s_logger.LogComment(CIwLogger.LogLevel.Debug, "DeleteDirectory:{0} at {1}", i_path, "CIwDirectory." + CIwLogger.GetMethodName("deleteDirectoryCore"));
            // Recursive mode removes all subdirectories and files; an IOException or
            // UnauthorizedAccessException from here goes to the caller.
            Directory.Delete(i_path, true);
            return true;
        }

        #region 属性の補助
        /// ************************ 旧FW対応 ****************************************************
        /// ここでしか、利用していない点に注意！
        /// <summary>
        /// 目的のディレクトリパス配下のすべてのファイルから属性を取り除く。
        /// </summary>
        /// <param name="i_path">対象ディレクトリ</param>
        /// <param name="i_removeAttributes">除去する属性</param>
        /// <remarks>
        /// 各ファイルは単体の属性が取得できないそうなので、ファイル単位で処理が必要なためこのようなメソッドです。
        /// </remarks>
        private static void tryRemoveFileAttributes(string i_path, FileAttributes i_removeAttributes)
        {
            try
            {
                // Only files are enumerated, across all subdirectories; the attributes of the
                // directories themselves are left as they are.
                foreach (var file in Directory.GetFiles(i_path, "*", SearchOption.AllDirectories))
                {
                    CIwFile.TryRemoveAttributes(file, i_removeAttributes);
                }
            }
            catch (ArgumentException exc)
            {
                // An error stops the loop, so files not yet reached keep their attributes, and the
                // method returns normally.
                s_logger.LogErrorException(exc);
            }
            catch (UnauthorizedAccessException exc)
            {
                s_logger.LogErrorException(exc);
            }
            catch (IOException exc)
            {
                s_logger.LogErrorException(exc);
            }
        }
        #endregion
    }
}
