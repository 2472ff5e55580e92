/*
 * Checks whether a file can be read or written by actually opening and closing a stream on it, and
 * sorts a failed write into read-only, locked or access-denied exceptions. CanReadFile and
 * CanWriteFile first require that the path exists, then turn the probe into a bool and log access
 * failures through CDtDefines.LOGGER; they treat an IOException differently. CheckFileAccessRights
 * is for use after a write has failed: it tests the read-only attribute, then repeats the write
 * probe, and it ends by throwing on every path. The private helpers keep no state, so the methods
 * do not depend on call order.
 */
using System;
using System.IO;

using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;

// ReSharper disable once CheckNamespace
namespace Selnevel.elroVo.DocumentModel.Common
{
	// ReSharper disable once InconsistentNaming
	/// <summary>
	/// ファイル操作基底クラス
	/// </summary>
    public static class CDtFileUtilityBase
    {
        #region Public methods

        /// <summary>
        /// 指定パスのファイルが読み込み可能かどうかを判定する
        /// </summary>
        /// <param name="i_filePath">使用ファイルパス</param>
        /// <returns>可否(可:true, 不可:false)</returns>
        /// <exception cref="ArgumentException">i_filePathが不正</exception>
        public static bool CanReadFile(string i_filePath)
        {
            bool ret = false;

            try
            {
                // A null, empty or nonexistent path throws ArgumentException. That type is not
                // among the caught ones, so it leaves the method instead of becoming false.
                if (string.IsNullOrEmpty(i_filePath) || !File.Exists(i_filePath))
                {
                    throw new ArgumentException("ファイルパスが不正", "i_filePath");
                }

                checkReadRights(i_filePath);
                ret = true;
            }
            catch (System.IO.IOException)
            {
                // 別プロセスで該当ファイルが使われている
                // 上位の処理で使われていることがわかる例外にしてあるためtrueを返す
                ret = true;
            }
            catch (UnauthorizedAccessException e)
            {
                // Denied access is the only case that yields false here, and it is logged before
                // the method returns.
                CDtDefines.LOGGER.LogErrorException(e);
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// 指定パスのファイルが上書き(書き込み)可能かどうかを判定する
        /// </summary>
        /// <param name="i_filePath">使用ファイルパス</param>
        /// <returns>可否(可:true, 不可:false)</returns>
        /// <exception cref="ArgumentException">i_filePathが不正</exception>
        /// <remarks>
        /// 別プロセスがフォルダを使用中の場合falseを返す。
        /// </remarks>
        public static bool CanWriteFile(string i_filePath)
        {
            bool ret = false;

            try
            {
                // Same path precondition as CanReadFile; the ArgumentException propagates to the
                // caller.
                if (string.IsNullOrEmpty(i_filePath) || !File.Exists(i_filePath))
                {
                    throw new ArgumentException("ファイルパスが不正", "i_filePath");
                }

                // File.OpenWrite opens the existing file for writing without truncating it, and
                // the stream is closed at once, so the probe leaves the contents unchanged.
                checkWriteRights(i_filePath);
                ret = true;
            }
            catch (System.IO.IOException e)
            {
                // Unlike CanReadFile, a sharing violation or any other IOException counts as not
                // writable here: it is logged and ret stays false.
                CDtDefines.LOGGER.LogErrorException(e);
            }
            catch (UnauthorizedAccessException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
            }

            return ret;
        }

        /// <summary>
        /// ファイル書き込み失敗した原因チェック
        /// </summary>
        /// <param name="i_filePath">確認対象ファイルパス</param>
        /// <param name="i_exception">例外情報</param>
        /// <exception cref="CDtFileReadOnlyException">ReadOnlyのため読み書き失敗</exception>
        /// <exception cref="CDtFileLockedException">他プロセスが使用中のため読み書き失敗</exception>
        /// <exception cref="ArgumentNullException">exceptionがnull</exception>
        [CLSCompliant(false)]
        public static void CheckFileAccessRights(string i_filePath, CIwException i_exception)
        {
            #region 引数チェック

            // Only the exception is checked. The path is used as given, and a null or invalid path
            // surfaces from File.GetAttributes and ends in the general catch below.
            if (i_exception == null)
            {
                // ReSharper disable once NotResolvedInText
                throw new ArgumentNullException("i_exception");
            }

            #endregion

            try
            {
                // Read-only is tested before any open attempt, because opening a read-only file
                // for writing would otherwise show up as an access failure from the write probe.
                if (isReadOnly(i_filePath))
                {
                    // The caller's exception becomes the inner exception, and its module id and
                    // return code are carried over, so the original failure stays traceable.
                    throw new CDtFileReadOnlyException("ReadOnlyのため操作に失敗", i_exception, i_exception._ModuleId, i_exception._ReturnCode);
                }
                else
                {
                    // If this open throws, the catch blocks below decide the outcome. If it
                    // succeeds, the lock exception that follows is thrown.
                    checkWriteRights(i_filePath);

                    // 読み書き権限は問題ないが書き出せない
                    // 他プロセスが使用中と思われる
                    throw new CDtFileLockedException("操作失敗の原因は不明", i_exception, i_exception._ModuleId, i_exception._ReturnCode);
                }
            }
            catch (CDtFileReadOnlyException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                // The read-only exception is logged and rethrown as is. This catch must stay ahead
                // of the general Exception handler, which would otherwise rewrap it as a lock.
                throw;
            }
            catch (CDtFileLockedException)
            {
                // Rethrown without logging so that the general handler below does not convert it
                // again.
                throw;
            }
            catch (UnauthorizedAccessException e)
            {
                // checkWriteRightsでスローされた場合、読み書き権限がない
                CDtDefines.LOGGER.LogErrorException(e);
                // The new exception wraps the caller's exception, not e, so the detail from the
                // write probe appears only in the log.
                throw new UnauthorizedAccessException("UnauthorizedAccessException", i_exception);
            }
            catch (FileNotFoundException e)
            {
                // File.GetAttributes()で発生する場合
                CDtDefines.LOGGER.LogErrorException(e);
                throw new UnauthorizedAccessException("UnauthorizedAccessException", i_exception);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                // Any other failure, such as a sharing violation from the write probe or a missing
                // directory from GetAttributes, is reported as a lock and carries that exception's
                // message.
                throw new CDtFileLockedException(e.Message, i_exception, i_exception._ModuleId, i_exception._ReturnCode);
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// 指定ファイルがReadOnlyかどうか判定する
        /// </summary>
        /// <param name="i_filePath">判定対象ファイル</param>
        /// <returns>判定結果</returns>
        private static bool isReadOnly(string i_filePath)
        {
            bool ret = false;

            // File.GetAttributes throws FileNotFoundException for a missing file;
            // CheckFileAccessRights maps that exception to UnauthorizedAccessException.
            FileAttributes attributes = File.GetAttributes(i_filePath);
            if (attributes.HasFlag(FileAttributes.ReadOnly))
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// ファイル読み込み権限チェック
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        private static void checkReadRights(string i_filePath)
        {
#pragma warning disable 168
            using (FileStream fairy = File.OpenRead(i_filePath))
            {
            }
#pragma warning restore 168

            return;
        }

        /// <summary>
        /// ファイル書き込み権限チェック
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        private static void checkWriteRights(string i_filePath)
        {
#pragma warning disable 168
            // Same open-and-dispose probe as checkReadRights, but for write access. Any exception
            // goes straight to the caller's catch blocks.
            using (FileStream fairy = File.OpenWrite(i_filePath))
            {
            }
#pragma warning restore 168

            return;
        }

        #endregion
    }
}
