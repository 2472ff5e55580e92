/*
 * Static helpers that copy a directory tree, clear read-only attributes, handle path separators,
 * and create, move or delete files and folders with retries. DirectoryCopy and
 * RemoveReadonlyAttribute walk a tree recursively. DeleteDirectory clears read-only bits before
 * deleting. MoveDirectoryEx wraps MoveDirectory and falls back to DirectoryCopy plus
 * DeleteDirectory when retryByCopyAndDelete sees the two paths on different roots. The move and
 * delete loops run i = 0 through RETRY_COUNT, so 21 tries; MoveDirectory and DeleteDirectory pause
 * WAIT_TIME (50 ms) after each failure. No state is kept between calls.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;

namespace Selnevel.elroVo.Common.SettingImportExportLib.Common
{
    /// <summary>
    /// ファイル操作用クラス(ファイル関連は、CIwFileを使う事)
    /// </summary>
    public static class CDtIOUtility
    {
        /// <summary>リトライ回数</summary>
        internal const int RETRY_COUNT = 20;

        /// <summary>待機時間</summary>
        internal const int WAIT_TIME = 50;

        #region ディレクトリコピー

        /// <summary>
        /// ディレクトリコピーを行う。
        /// </summary>
        /// <param name="i_srcPath">コピー元ディレクトリパス</param>
        /// <param name="i_dstPath">コピー先ディレクトリパス</param>
        public static void DirectoryCopy(string i_srcPath, string i_dstPath)
        {
            // The source must exist, because enumerating a missing directory throws
            // DirectoryNotFoundException and nothing below checks for it first.
            DirectoryInfo di = new DirectoryInfo(i_srcPath);
            DirectoryInfo newDi = new DirectoryInfo(i_dstPath);

            // The destination is created before any copy because FileInfo.CopyTo does not create
            // missing folders; an existing destination is reused, so its contents are merged with
            // the source's.
            if (!newDi.Exists)
            {
                newDi.Create();
            }

            //子ファイルを別ディレクトリにコピー
            foreach (FileInfo fi in di.GetFiles())
            {
                // Overwrite is true, so a file of the same name already in the destination is
                // replaced instead of raising an IOException.
                fi.CopyTo(Path.Combine(newDi.FullName, fi.Name), true);
            }

            //子ディレクトリを別ディレクトリにコピー
            foreach (DirectoryInfo sdi in di.GetDirectories())
            {
                // Recursion goes depth first: src\a\b is copied to dst\a\b, and the nested call
                // creates that folder before copying its own files.
                DirectoryCopy(sdi.FullName, Path.Combine(newDi.FullName, sdi.Name));
            }
        }
        #endregion

        #region リードオンリー排除

        /// <summary>
        /// リードオンリー属性が設定されていたら、除去する
        /// </summary>
        /// <param name="i_di">処理対象ディレクトリ情報</param>
        public static void RemoveReadonlyAttribute(DirectoryInfo i_di)
        {
            // Null input is ignored rather than raising an exception.
            if (i_di == null)
            {
                return;
            }

            // i_di自身のリードオンリーを除去する
            if ((i_di.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                // The AND with the inverted flag clears only the ReadOnly bit and keeps other
                // attributes such as Hidden.
                i_di.Attributes &= ~FileAttributes.ReadOnly;
            }

            // i_di配下のファイルに対してリードオンリーを除去する
            foreach (FileInfo fi in i_di.GetFiles())
            {
                if ((fi.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    // Directory.Delete with recursive set fails on read-only files, which is why
                    // DeleteDirectory calls this method first.
                    fi.Attributes &= ~FileAttributes.ReadOnly;
                }
            }

            // i_diのディレクトリを走査して、配下が消えるまでRemoveReadonlyを再帰的に呼び出し続ける。
            foreach (DirectoryInfo di in i_di.GetDirectories())
            {
                // Each subfolder gets the same treatment, so when the call returns no file or
                // folder in the tree is read-only.
                RemoveReadonlyAttribute(di);
            }
        }
        #endregion

        #region iWDT改定コードフォルダ名取得

        /// <summary>
        /// iWORKS改定コードフォルダ名を取得する
        /// </summary>
        /// <returns>現行Ver(リビジョン情報付き)のフォルダ名</returns>
        /// <remarks>
        /// 例：
        /// iWORKS改定コードフォルダ名 = 8.0.000.8QQQ
        /// フルパス = ~~~~\Local\Selnevel\iWORKSDT\8.0.000.8QQQ ⇒ 戻り値 = 8.0.000.8QQQ
        /// </remarks>
        public static string GetVersionFolderName()
        {
            // 親フォルダのパスを除いたフォルダ名を取得
            string localAppDataPath =
                CIwAppEnvironment.GetAppDataRootPath(AppDataType.Local);

            // The local app-data path must have a parent folder, since Parent is null for a drive
            // root.
            string parentDir =
                new DirectoryInfo(localAppDataPath).Parent.FullName;

            // Removing the parent path plus one separator leaves only the last folder name of the
            // app-data path.
            return
                localAppDataPath.Replace(parentDir + Path.DirectorySeparatorChar, string.Empty);
        }
        #endregion

        #region パス文字列判定

        /// <summary>
        /// パス文字列の末端がセパレータ文字列かをチェックする
        /// </summary>
        /// <param name="i_targetPath">チェック対象とするパス名</param>
        /// <param name="i_separatorChar">セパレータ文字</param>
        /// <returns>
        /// true：末端がセパレータ、
        /// false：末端がセパレータ以外（null、空文字含む）
        /// </returns>
        public static bool EndsWithSeparator(string i_targetPath, string i_separatorChar)
        {
            // Null or empty paths return false before EndsWith runs. The test is ordinal and
            // ignores case, and the separator may be any string; for example, "C:\Temp\" with "\"
            // gives true.
            return !string.IsNullOrEmpty(i_targetPath) &&
                   i_targetPath.EndsWith(i_separatorChar, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>パス文字列の末端にセパレータ文字を結合する</summary>
        /// <param name="i_targetPath">対象とするパス名</param>
        /// <param name="i_separatorChar">セパレータ文字</param>
        /// <returns>セパレータ文字を結合した文字列</returns>
        public static string ConcatSeparator(string i_targetPath, string i_separatorChar)
        {
            // A separator is appended only when it is missing: "C:\Temp" becomes "C:\Temp\", and
            // "C:\Temp\" is returned unchanged. A null or empty path returns the separator alone.
            if (!EndsWithSeparator(i_targetPath, i_separatorChar))
            {
                return i_targetPath + i_separatorChar;
            }
            return i_targetPath;
        }
        #endregion

        #region Create、Move、Delete 

        /// <summary>
        /// 指定されたディレクトリパスに重複しないディレクトリをランダムで作成する
        /// </summary>
        /// <param name="i_directoryPath">ディレクトリパス</param>
        /// <returns>作成したディレクトリのフルパス</returns>
        public static string CreateUniqueDirectory(string i_directoryPath)
        {
            try
            {
                // The end log sits in finally, so it is written both on return and when an
                // exception escapes.
                CDtSettingLibDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                string uniqString = null;
                String createDirPath = null;
                bool createFlag = false;
                // A new time-seeded Random is made on each call, and the loop below keeps drawing
                // until the name is free.
                Random gen = new Random();

                while (!createFlag)
                {
                    // Next(999999999) returns 0 through 999999998, formatted with the invariant
                    // culture, so the folder name is all digits, for example "123456789".
                    uniqString = gen.Next(999999999).ToString(CultureInfo.InvariantCulture);
                    // For example, "C:\Work" with a draw of 42 gives "C:\Work\42".
                    createDirPath = ConcatSeparator(i_directoryPath, Path.DirectorySeparatorChar.ToString(CultureInfo.InvariantCulture)) +  uniqString;
                    // The loop ends at the first candidate that does not exist yet; an existing
                    // folder of that name causes another draw.
                    createFlag = !Directory.Exists(createDirPath);
                }
                // CreateDirectory also creates any missing parents of i_directoryPath.
                Directory.CreateDirectory(createDirPath);
                return createDirPath;
            }
            finally
            {
                CDtSettingLibDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// ディレクトリを移動する
        /// </summary>
        /// <param name="i_sourcePath">移動前フルパス</param>
        /// <param name="i_destPath">移動後フルパス</param>
        /// <param name="i_callingMethod">呼び出し元</param>
        public static void MoveDirectory(string i_sourcePath, string i_destPath, string i_callingMethod)
        {
            try
            {
                CDtSettingLibDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_sourcePath=[{0}], i_destPath=[{1}]", i_sourcePath, i_destPath);
                // 指定サブフォルダが存在する場合
                if(Directory.Exists(i_sourcePath))
                {
                    // Every move of an existing source is logged at warning level together with
                    // i_callingMethod, so each move can be traced to the caller that asked for it.
                    CDtSettingLibDefines.Logger.LogWarning("{0}:source=[{1}] dest=[{2}] at {3}", MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, i_sourcePath, i_destPath, i_callingMethod);

                    // i runs from 0 through RETRY_COUNT inclusive, giving 21 attempts; break
                    // leaves the loop on the first success.
                    for (var i = 0; i <= RETRY_COUNT; i++)
                    {
                        try
                        {
                            Directory.Move(i_sourcePath, i_destPath);
                            break;
                        }
                        catch (Exception e)
                        {
                            // The method waits 50 ms before the next try, so 21 failures add up to
                            // about 1050 ms; the last failure also sleeps before rethrowing.
                            Thread.Sleep(WAIT_TIME);
                            CDtSettingLibDefines.Logger.LogComment(2, "Sleep retry-count={0} : method={1} : ex={2} : message={3}", i, MethodBase.GetCurrentMethod().Name, e.GetType().Name, e.Message);
                            // 20回以上失敗したらエラー
                            if (i == RETRY_COUNT)
                            {
                                // A bare throw keeps the original exception and stack trace;
                                // MoveDirectoryEx and BackupData catch it.
                                throw;
                            }
                        }
                    }
                }
                else
                {
                    // A missing source is logged as an error but not thrown, so the call returns
                    // normally.
                    CDtSettingLibDefines.Logger.LogError("[{0}] not exists. MoveDirectory at {1}", i_sourcePath, i_callingMethod);
                }
            }
            finally
            {
                CDtSettingLibDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// ディレクトリを移動する
        /// </summary>
        /// <param name="i_sourcePath">移動前フルパス</param>
        /// <param name="i_destPath">移動後フルパス</param>
        /// <param name="i_callingMethod">呼び出し元</param>
        public static void MoveDirectoryEx(string i_sourcePath, string i_destPath, string i_callingMethod)
        {
            try
            {
                CDtSettingLibDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_sourcePath=[{0}], i_destPath=[{1}]", i_sourcePath, i_destPath);
                // 指定サブフォルダが存在する場合
                if (Directory.Exists(i_sourcePath))
                {
                    try
                    {
                        // MoveDirectory has already used its own 21 attempts before an IOException
                        // reaches the catch below.
                        MoveDirectory(i_sourcePath, i_destPath, i_callingMethod);
                    }
                    catch (IOException e)
                    {
                        // Only IOException enters this recovery path; any other exception from
                        // MoveDirectory goes straight to the caller.
                        CDtSettingLibDefines.Logger.LogErrorException(e);
                        // Copy and delete is used only when the two paths have different roots,
                        // since Directory.Move cannot move across volumes. On the same root, the
                        // IOException is rethrown.
                        if (retryByCopyAndDelete(i_sourcePath, i_destPath))
                        {
                            CDtSettingLibDefines.Logger.LogError("MoveDirectory failed. retry by copy & delete.");
                            // Copies into i_destPath, creating it if needed and overwriting files
                            // of the same name.
                            DirectoryCopy(i_sourcePath, i_destPath);
                            try
                            {
                                // Deleting the source completes the move. A failure here is only
                                // logged, so the source can remain alongside the copy.
                                DeleteDirectory(i_sourcePath, i_callingMethod);
                            }
                            catch (Exception ex)
                            {
                                CDtSettingLibDefines.Logger.LogErrorException(ex);
                            }
                        }
                        else
                        {
                            // Rethrows the original IOException when both paths share a root.
                            throw;
                        }
                   }
                }
                else
                {
                    // As in MoveDirectory, a missing source is logged rather than thrown.
                    CDtSettingLibDefines.Logger.LogError("[{0}] not exists. MoveDirectory at {1}", i_sourcePath, i_callingMethod);
                }
            }
            finally
            {
                CDtSettingLibDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// コピー＆削除でのリトライが可能か
        /// </summary>
        /// <param name="i_sourcePath">移動元パス</param>
        /// <param name="i_destPath">移動先パス</param>
        /// <returns>リトライ可否</returns>
        private static bool retryByCopyAndDelete(string i_sourcePath, string i_destPath)
        {
            CDtSettingLibDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

            // The default is true, so any exception in the root check below leaves copy-and-delete
            // allowed.
            bool result = true;

            try
            {
                // GetPathRoot gives "C:\" for "C:\Data\A" and an empty string for a relative path,
                // so two relative paths compare equal and give false.
                string rootSource = Path.GetPathRoot(i_sourcePath);
                string rootDest = Path.GetPathRoot(i_destPath);
                CDtSettingLibDefines.Logger.LogComment(2, "rootSource={0} / rootDest={1}", rootSource, rootDest); 
                // Case is ignored, so "C:\" against "c:\" counts as the same drive and gives
                // false, while "C:\" against "D:\" keeps true.
                if (rootSource.Equals(rootDest, StringComparison.OrdinalIgnoreCase))
                {
                    // 移動元と移動先が同一ドライブ名ならば、リトライ不可
                    result = false;
                }
            }
            catch (Exception e)
            {
                // The exception is logged and swallowed, and result stays true. A null source
                // path, whose root is null, also ends here when Equals is called on it.
                CDtSettingLibDefines.Logger.LogErrorException(e);
            }
            CDtSettingLibDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result=[{0}]", result);
            return result;
        }

        /// <summary>
        /// ディレクトリを削除する
        /// </summary>
        /// <param name="i_folderPath">削除対象フルパス</param>
        /// <param name="i_callingMethod">呼び出し元</param>
        public static void DeleteDirectory(string i_folderPath, string i_callingMethod)
        {
            // A missing folder is ignored, with no log and no error.
            if (Directory.Exists(i_folderPath))
            {
                // ReadOnly属性を解除
                RemoveReadonlyAttribute(new DirectoryInfo(i_folderPath));
                // Every deletion of an existing folder is logged at warning level together with
                // the caller name.
                CDtSettingLibDefines.Logger.LogWarning("{0}:{1} at {2}", MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, i_folderPath, i_callingMethod);
                // There are 21 attempts, as in MoveDirectory: continue retries after a failure,
                // and break leaves after the first Delete that does not throw.
                for (var i = 0; i <= RETRY_COUNT; i++)
                {
                    try
                    {
                        // The recursive delete removes all contents; read-only bits were already
                        // cleared above.
                        Directory.Delete(i_folderPath, true);
                    }
                    catch (Exception e)
                    {
                        // Every exception type is retried after a 50 ms pause, and the 21st
                        // failure is rethrown.
                        Thread.Sleep(WAIT_TIME);
                        CDtSettingLibDefines.Logger.LogComment(2, "Sleep retry-count={0} : method={1} : ex={2} : message={3}", i, MethodBase.GetCurrentMethod().Name, e.GetType().Name, e.Message);
                        // 20回以上失敗したらエラー
                        if (i == RETRY_COUNT)
                        {
                            throw;
                        }
                        continue;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// ファイルを削除する
        /// </summary>
        /// <param name="i_filePath">削除対象フルパス</param>
        /// <param name="i_callingMethod">呼び出し元</param>
        public static void DeleteFile(string i_filePath, string i_callingMethod)
        {
            // A missing file is ignored.
            if (File.Exists(i_filePath))
            {
                CDtSettingLibDefines.Logger.LogWarning("{0}:{1} at {2}", MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, i_filePath, i_callingMethod);
                // There are up to 21 attempts, i = 0 through 20, and break ends the loop on
                // success.
                for (int i = 0; i <= RETRY_COUNT; i++)
                {
                    // Only IOException is retried; other exceptions from File.Delete, such as
                    // UnauthorizedAccessException for a read-only file, leave at once.
                    try
                    {
                        File.Delete(i_filePath);
                        break;
                    }
                    catch (IOException e)
                    {
                        // CIwFile.IsFileLocked decides from the attempt number and the exception
                        // whether to retry; false rethrows. This loop does not sleep itself. If
                        // the call still returns true at i = 20, the loop ends and the method
                        // returns without throwing.
                        if(!CIwFile.IsFileLocked(i, e))
                        {
                            throw;
                        }
                        continue;
                    }
                }
            }
        }
        #endregion
    }
}
