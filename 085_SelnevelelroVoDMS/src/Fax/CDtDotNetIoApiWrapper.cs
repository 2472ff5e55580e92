/*
 * Wraps static .NET file and directory calls and turns the framework I/O exceptions they raise
 * into the library's domain exceptions, but only when the failing path lies inside the configured
 * cabinet. Paths outside it get the original exception rethrown. Most wrappers pass a type, a
 * method name and arguments to ExecuteSingleArgumentApi or ExecuteTwinArgumentApi, which call the
 * API through reflection via ExecuteStaticApi and handle the shared argument, permission and
 * HRESULT cases. The public wrappers then catch what is left and map not-found, duplicate and
 * format errors for their own operation. Each instance shares one settings object, and every
 * cabinet check reads it.
 */
using System;
using System.IO;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Globalization;

using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DMS.Fax
{
    /// <summary>
    /// .NET標準I/Oをラップするクラス。
    /// このクラスはI/O例外からドメイン例外へと変換します。
    /// </summary>
    class CDtDotNetIoApiWrapper {

        protected static CIwLogger s_logger = CIwLogManager.GetLogger("Selnevel.elroVo.DMS");
        #region member variables
        /// <summary>
        /// Set once by the constructor and never replaced. Every IsInnerCabinetPath, isCabinetItem
        /// and CabinetPath check reads it, so it decides which failures become domain exceptions.
        /// </summary>
        protected CDtLibrarySettings m_libSetting;    //!< ライブラリの設定クラス
        #endregion

        #region public / internal methods

        /// <summary>
        /// ファイルシステムのファイルをコピーします。
        /// </summary>
        /// <param name="i_fileSystemSourcePath">ファイルシステムのコピー元ファイルパス。</param>
        /// <param name="i_fileSystemDestinationPath">ファイルシステムのコピー先ファイルパス。</param>
        /// <param name="i_bForce">コピー先に同じFileがあった場合に上書きするのか</param>
        internal void FileCopyWrap(string i_fileSystemSourcePath, string i_fileSystemDestinationPath, bool i_bForce)
        {
            // Runs File.Copy(string, string, bool) through reflection. Argument, permission and
            // access-denied or in-use HRESULT cases are already converted inside
            // ExecuteTwinArgumentApi, so only the remaining exceptions reach the handlers below.
            try
            {
                this.ExecuteTwinArgumentApi(typeof(System.IO.File), "Copy", i_fileSystemSourcePath, i_fileSystemDestinationPath, i_bForce);
            }
            catch (System.IO.DirectoryNotFoundException e)
            {
                // throwDirectoryNotFoundException always throws, either a domain exception or the
                // original, so control never leaves this catch normally.
                this.throwDirectoryNotFoundException(i_fileSystemSourcePath, i_fileSystemDestinationPath, e);
            }
            catch (System.IO.FileNotFoundException e)
            {
                // FileNotFoundException derives from IOException, so this handler must stay above
                // the IOException one. Only a missing source inside the cabinet becomes
                // CDtItemNotFoundException.
                if (CDtItemTransfer.IsInnerCabinetPath(i_fileSystemSourcePath, this.m_libSetting)) {
                    throw CDtItemNotFoundException.NewInstance("It failed in the copy of the file because the i_fileSystemSourcePath file didn't exist. i_fileSystemSourcePath=" + i_fileSystemSourcePath
                        + ", i_fileSystemDestinationPath=" + i_fileSystemDestinationPath, e);
                }
                throw;
            }
            catch (System.IO.IOException e)
            {
                // The destination is checked only after the copy has failed, to tell an existing
                // target apart from other I/O failures.
                bool existsDirectory = System.IO.Directory.Exists(i_fileSystemDestinationPath);
                bool existsFile = System.IO.File.Exists(i_fileSystemDestinationPath);
                // && binds tighter than ||, so this is true when the destination is a directory,
                // or when it is a file and overwrite is off. Existing file with i_bForce true:
                // false || (true && false) = false, so the exception is rethrown.
                if (existsDirectory || existsFile && !i_bForce)
                {
                    if (CDtItemTransfer.IsInnerCabinetPath(i_fileSystemDestinationPath, this.m_libSetting))
                    {
                        throw CDtLocalDuplicatedException.NewInstance("It failed in the copy of the file because the destination file or directory has already existed. i_fileSystemSourcePath=" + i_fileSystemSourcePath
                            + ", i_fileSystemDestinationPath=" + i_fileSystemDestinationPath, i_fileSystemDestinationPath, e);
                    }
                    // A clash outside the cabinet, and every other IOException in the else branch,
                    // keeps the framework exception.
                    throw;
                }
                else
                {
                    throw;
                }
            }
            catch (System.NotSupportedException e)
            {
                // NotSupportedException is raised for a path format the API rejects, so it is
                // reported as an argument error.
                throw CDtDMSArgumentException.NewInstance("Argument is illegal. i_fileSystemSourcePath=" + i_fileSystemSourcePath + ", i_fileSystemDestinationPath=" + i_fileSystemDestinationPath, e);
            }
        }


        /// <summary>
        /// ファイルシステムのディレクトリを作成します。
        /// </summary>
        /// <param name="i_fileSystemPath">ディレクトリパス。</param>
        internal void DirectoryCreateDirectoryWrap(string i_fileSystemPath)
        {
            try
            {
                // Directory.CreateDirectory succeeds when the directory already exists, so only
                // real failures reach the handlers.
                this.ExecuteSingleArgumentApi(typeof(System.IO.Directory), "CreateDirectory", i_fileSystemPath);
            }
            catch (System.IO.DirectoryNotFoundException e)
            {
                // DirectoryNotFoundException derives from IOException and is caught first. A
                // missing root of the path is treated as a bad argument here rather than as a
                // missing item.
                throw CDtDMSArgumentException.NewInstance("Argument is illegal. i_fileSystemPath=" + i_fileSystemPath, e);
            }
            catch (System.IO.IOException e)
            {
                // Inside the cabinet, an IOException not caused by a full disk is reported as
                // access denied. A disk-full IOException, or any path outside the cabinet, is
                // rethrown unchanged.
                if (CDtItemTransfer.IsInnerCabinetPath(i_fileSystemPath, this.m_libSetting) && !CDtCommonFunctions.IsDiskFullCause(e))
                {
                    throw CDtAccessDeniedException.NewInstance("It failed in the creation of the directory because the destination directory was using. i_fileSystemPath=" + i_fileSystemPath, e);
                }
                throw;
            }
            catch (System.NotSupportedException e)
            {
                throw CDtDMSArgumentException.NewInstance("Argument is illegal. i_fileSystemPath=" + i_fileSystemPath, e);
            }
        }

        /// <summary>
        /// ファイルの有無を確認します。
        /// </summary>
        /// <param name="i_path">確認対象ファイルパス。</param>
        /// <returns>ファイルが存在すれば<c>true</c>、しなければ<c>false</c>。</returns>
        protected static bool FileExistsWrap(string i_path)
        {
            return System.IO.File.Exists(i_path);
        }

        /// <summary>
        /// ファイルがオープンできるか確認します。
        /// 確認後、<c>true</c>を返します。
        /// </summary>
        /// <param name="i_path">確認対象ファイルパス</param>
        /// <param name="i_access">ファイルにアクセスする方法を定義します。</param>
        /// <param name="i_share">ファイルの共有アクセスを指定します。</param>
        internal Boolean FileOpenWrapCheck(string i_path, FileAccess i_access, FileShare i_share)
        {
            // Stays null if File.Open throws, so the finally block only closes a stream that was
            // actually opened.
            FileStream stream = null;

            try
            {
                // Resolves to File.Open(string, FileMode, FileAccess, FileShare).
                // FileNotFoundException is an IOException, so it first passes through
                // ExecuteSingleArgumentApi's IOException handler, which rethrows it unless
                // basicConvertIOException maps its HRESULT.
                stream = (FileStream)this.ExecuteSingleArgumentApi(typeof(System.IO.File), "Open", i_path, FileMode.Open, i_access, i_share);
            }
            catch (System.IO.FileNotFoundException)
            {
                //ファイルの存在を確認するチェックなので、存在しない場合は例外を投げない
            }
            catch (System.IO.DirectoryNotFoundException)
            {
                // ディレクトリの存在を確認するチェックなので、存在しない場合は例外を投げない
            }
            catch (System.NotSupportedException e)
            {
                throw CDtDMSArgumentException.NewInstance("Argument is illegal. i_path=" + i_path, e);
            }
            finally
            {
                // Close and Dispose both release the handle. The stream is only used to prove the
                // open succeeds, so it is never read.
                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                }
            }

            // Reached when the open succeeded or the file or directory was missing. Every other
            // failure leaves as an exception, so callers never see false.
            return true;
            
        }

        /// <summary>
        /// ディレクトリ配下のファイル情報を取得する｡
        /// </summary>
        /// <param name="i_target">ディレクトリ情報取得対象のデータベース上の構成アイテム</param>
        /// <returns>ファイル情報<c>CDtFileInfo[]</c>の配列。</returns>
        internal CDtFileInfo[] DirectoryInfoGetFilesWrap(CDtDirectoryInfo i_target)
        {
            try
            {
                // Called directly instead of through reflection, so this method needs its own
                // handlers for the cases ExecuteSingleArgumentApi would otherwise cover.
                return i_target.GetFiles();
            }
            catch (System.IO.DirectoryNotFoundException e)
            {
                if (CDtItemTransfer.IsInnerCabinetPath(i_target.FullName, this.m_libSetting))
                {
                    throw CDtItemNotFoundException.NewInstance("It failed in the enumeration of the file because the directory didn't exist. i_directoryPath=" + i_target.FullName, e);
                }
                throw;
            }
            catch (System.IO.IOException e)
            {
                // Maps access-denied and in-use HRESULTs for cabinet paths. A null result means no
                // mapping applies, and the original exception is rethrown.
                CDtDMSException newException = this.basicConvertIOException(e, i_target.FullName);
                if (newException != null)
                {
                    throw newException;
                }

                throw;
            }
            catch (System.UnauthorizedAccessException)
            {
                // UnauthorizedAccessException is not an IOException, so it needs this separate
                // handler. Only cabinet paths are converted.
                if (CDtItemTransfer.IsInnerCabinetPath(i_target.FullName, this.m_libSetting))
                {
                    throw CDtUnauthorizedAccessException.NewInstance("UnauthorizedAccessException occured. i_cause=" + i_target.FullName);
                }
                throw;
            }
        }

        /// <summary>
        /// ディレクトリの配下にあるディレクトリ情報を取得する。
        /// </summary>
        /// <param name="i_target">ディレクトリ情報取得対象のデータベース上の構成アイテム</param>
        /// <returns>ディレクトリ情報<c>CDtDirectoryInfo[]</c>の配列。</returns>
        internal CDtDirectoryInfo[] DirectoryInfoGetDirectoriesWrap(CDtDirectoryInfo i_target)
        {
            try
            {
                // Same handling as DirectoryInfoGetFilesWrap, applied to the subdirectory listing.
                return i_target.GetDirectories();
            }
            catch (System.IO.DirectoryNotFoundException e)
            {
                if (CDtItemTransfer.IsInnerCabinetPath(i_target.FullName, this.m_libSetting))
                {
                    throw CDtItemNotFoundException.NewInstance("It failed in the enumeration of the file because the directory didn't exist. i_directoryPath=" + i_target.FullName, e);
                }
                throw;
            }
            catch (System.IO.IOException e)
            {
                CDtDMSException newException = this.basicConvertIOException(e, i_target.FullName);
                if (newException != null)
                {
                    throw newException;
                }

                throw;
            }
            catch (System.UnauthorizedAccessException)
            {
                if (CDtItemTransfer.IsInnerCabinetPath(i_target.FullName, this.m_libSetting))
                {
                    throw CDtUnauthorizedAccessException.NewInstance("UnauthorizedAccessException occured. i_cause=" + i_target.FullName);
                }
                throw;
            }
        }


        /// <summary>
        /// ファイルシステムのファイルを移動します。
        /// </summary>
        /// <param name="i_fileSystemSourcePath">ファイルシステムの移動元ファイルパス。</param>
        /// <param name="i_fileSystemDestinationPath">ファイルシステムの移動先ファイルパス。</param>
        internal void FileMoveExWrap(string i_fileSystemSourcePath, string i_fileSystemDestinationPath, bool i_force)
        {
            try
            {
                // CDtFile.MoveEx is called through reflection like the System.IO calls. i_force is
                // passed through unchanged as its third argument.
                this.ExecuteTwinArgumentApi(typeof(CDtFile), "MoveEx", i_fileSystemSourcePath, i_fileSystemDestinationPath, i_force);
            }
            catch (System.IO.FileNotFoundException e)
            {
                // This method checks cabinet membership with CDtFileSystemUtility against the bare
                // CabinetPath string, unlike the CDtItemTransfer checks used elsewhere in this
                // class.
                if (CDtFileSystemUtility.IsInnerCabinetPath(i_fileSystemSourcePath, this.m_libSetting.CabinetPath))
                {
                    throw CDtItemNotFoundException.NewInstance("It failed in the movement of the file because the i_fileSystemSourcePath file didn't exist. i_fileSystemSourcePath=" + i_fileSystemSourcePath + ", i_fileSystemDestinationPath=" + i_fileSystemDestinationPath, e);
                }
                throw;
            }
            catch (System.IO.DirectoryNotFoundException e)
            {
                this.throwDirectoryNotFoundException(i_fileSystemSourcePath, i_fileSystemDestinationPath, e);
            }
            catch (System.IO.IOException e)
            {
                // The duplicate case needs both conditions: the destination is inside the cabinet
                // and something already exists there, whether a file or a directory. Every other
                // IOException is rethrown.
                if (CDtFileSystemUtility.IsInnerCabinetPath(i_fileSystemDestinationPath, this.m_libSetting.CabinetPath)
                    && (System.IO.File.Exists(i_fileSystemDestinationPath) || System.IO.Directory.Exists(i_fileSystemDestinationPath)))
                {
                    throw CDtLocalDuplicatedException.NewInstance("It failed in the movement of the file because the destination file or directory has already existed. i_fileSystemSourcePath=" + i_fileSystemSourcePath + ", i_fileSystemDestinationPath=" + i_fileSystemDestinationPath, i_fileSystemDestinationPath, e);
                }
                throw;
            }
            catch (System.NotSupportedException e)
            {
                throw CDtDMSArgumentException.NewInstance("Argument was illegal. i_fileSystemSourcePath=" + i_fileSystemSourcePath + ", i_fileSystemDestinationPath=" + i_fileSystemDestinationPath, e);
            }
        }

        /// <summary>
        /// ファイルシステムのファイルを削除します。
        /// </summary>
        /// <param name="i_fileSystemPath">ファイルシステムのファイルパス。</param>
        internal void FileDeleteWrap(string i_fileSystemPath)
        {
            try
            {
                // File.Delete fails on a read-only file, so the flag is cleared first. A missing
                // file already fails in the GetAttributes call here, before Delete runs.
                this.RemoveReadonlyAttribute(i_fileSystemPath);
                this.ExecuteSingleArgumentApiItemNotFoundExceptionThrown(typeof(System.IO.File), "Delete", i_fileSystemPath);
            }
            catch (System.NotSupportedException e)
            {
                throw CDtDMSArgumentException.NewInstance("i_fileSystemPath argument was illegal. i_fileSystemPath=" + i_fileSystemPath, e);
            }
            //ファイルが存在しないなどの処理はメソッド内で行われるので、ここではしない
        }

        /// <summary>
        /// Fileのアトリビュートを取得し、
        /// Readonlyであれば取り除く
        /// </summary>
        /// <param name="destinationPath">処理対象のファイルパス</param>
        internal void RemoveReadonlyAttribute(string destinationPath)
        {

            // Passes through the item-not-found wrapper, so a missing parent directory inside the
            // cabinet surfaces as CDtItemNotFoundException.
            FileAttributes orgAttributes = (FileAttributes)this.ExecuteSingleArgumentApiItemNotFoundExceptionThrown(typeof(System.IO.File), "GetAttributes", destinationPath);
            FileAttributes newAttribute = orgAttributes;
            // Clears only the ReadOnly bit. Example: ReadOnly|Archive (1|32 = 33): 33 & 1 = 1, 33
            // ^ 1 = 32, leaving Archive. For Archive alone (32): 32 & 1 = 0, so the value stays
            // 32.
            newAttribute = newAttribute ^ (FileAttributes)((int)orgAttributes & (int)(FileAttributes.ReadOnly));
            //読み取り専用ではない場合は set は下でしない
            if (!newAttribute.Equals(orgAttributes))
            {
                // Resolves to File.SetAttributes(string, FileAttributes) and writes back all other
                // attribute bits as they were read.
                this.ExecuteSingleArgumentApiItemNotFoundExceptionThrown(typeof(System.IO.File), "SetAttributes", destinationPath, newAttribute);
            }

        }

        /// <summary>
        /// ファイルシステムのディレクトリを削除します。
        /// </summary>
        /// <param name="i_fileSystemPath">ファイルシステムのディレクトリパス。</param>
        /// <param name="i_recursive">再帰的に削除するかどうかを示す<c>bool</c>値。</param>
        [SecurityPermissionAttribute(SecurityAction.Demand, UnmanagedCode = true)]
        internal void DirectoryDeleteWrap(string i_fileSystemPath, bool i_recursive)
        {
            try
            {
                // Recursive deletion goes through deleteDirectory so that read-only files are
                // cleared and reparse points are unlinked one by one, rather than through
                // Directory.Delete(path, true).
                if (i_recursive)
                {
                    this.deleteDirectory(i_fileSystemPath);
                }
                else
                {
                    // Resolves to Directory.Delete(string, bool) with false, which fails when the
                    // directory is not empty.
                    this.ExecuteSingleArgumentApiItemNotFoundExceptionThrown(typeof(System.IO.Directory), "Delete", i_fileSystemPath, i_recursive);
                }
            }
            catch (System.IO.IOException e)
            {
                CDtDMSException newException = null;
                // The HRESULT, not the exception type, decides the first mapping.
                int hresult = Marshal.GetHRForException(e);
                // Only the one HRESULT compared here, for a cabinet path, becomes
                // CDtUnauthorizedAccessException.
                if (hresult == unchecked((int)0x80131620) && CDtItemTransfer.IsInnerCabinetPath(i_fileSystemPath, this.m_libSetting))
                {
                    newException = CDtUnauthorizedAccessException.NewInstance("It failed in the filesystem operation because of access denied error. i_path=" + i_fileSystemPath, e);
                }
                if (newException != null)
                {
                    throw newException;
                }
                // Any other IOException on a cabinet path, such as a non-empty directory or a
                // handle still open, is reported as locked. Outside the cabinet the original is
                // rethrown.
                if (CDtItemTransfer.IsInnerCabinetPath(i_fileSystemPath, this.m_libSetting))
                {
                    throw CDtItemLockedException.NewInstance("It failed in the deletion of the directory because the file was using. i_fileSystemPath=" + i_fileSystemPath, e);
                }
                throw;
            }
        }

        /// <summary>
        /// ディレクトリを削除する。
        /// </summary>
        /// <param name="directoryPath">削除対象のディレクトリパス</param>
        internal void deleteDirectory(String directoryPath)
        {
            // Depth-first order: subdirectories first, then files, then the directory itself. The
            // final non-recursive Delete only succeeds on an empty directory.
            String[] subdir = (String[])this.ExecuteSingleArgumentApiItemNotFoundExceptionThrown(typeof(System.IO.Directory), "GetDirectories", directoryPath);
            foreach (String _subdir in subdir) {
                // A junction or symbolic link is removed as a link only; its target is not entered.
                FileAttributes subdirAttributes = (FileAttributes)this.ExecuteSingleArgumentApiItemNotFoundExceptionThrown(typeof(System.IO.File), "GetAttributes", _subdir);
                // The ReparsePoint bit is tested with a mask because other attribute bits such as
                // Directory are set as well.
                if ((subdirAttributes & FileAttributes.ReparsePoint) == FileAttributes.ReparsePoint) {
                    this.ExecuteSingleArgumentApiItemNotFoundExceptionThrown(typeof(System.IO.Directory), "Delete", _subdir);
                    continue;
                }
                this.deleteDirectory(_subdir);
            }

            // Listed only after the subdirectories are gone. Each file goes through
            // FileDeleteWrap, so read-only files are deleted too.
            String[] files = (String[])this.ExecuteSingleArgumentApiItemNotFoundExceptionThrown(typeof(System.IO.Directory), "GetFiles", directoryPath);
            foreach (String _file in files) {
                this.FileDeleteWrap(_file);
            }

            // By now the directory should be empty. A file added concurrently would make this call
            // fail with an IOException.
            this.ExecuteSingleArgumentApiItemNotFoundExceptionThrown(typeof(System.IO.Directory), "Delete", directoryPath);
        }

        #endregion

        #region protected methods
        /// <summary>
        ///  静的APIを実行する。
        ///  ディレクトリが見つからない場合は、例外をスローする。
        /// </summary>
        /// <param name="i_type">処理対象となるwindow api型</param>
        /// <param name="i_method">実行するAPIメソッド</param>
        /// <param name="i_args">可変引数</param>
        /// <returns>object型の結果平</returns>
        protected Object ExecuteSingleArgumentApiItemNotFoundExceptionThrown(Type i_type, string i_method, params object[] i_args)
        {
            try
            {
                // Adds one extra mapping on top of ExecuteSingleArgumentApi: a missing directory
                // inside the cabinet becomes CDtItemNotFoundException.
                return this.ExecuteSingleArgumentApi(i_type, i_method, i_args);
            }
            catch (System.IO.DirectoryNotFoundException e)
            {   // i_fileSystemPathが格納先にあった時。
                // Assumes the first argument is the path string. Every caller in this class passes
                // the path first.
                if (CDtItemTransfer.IsInnerCabinetPath((string)i_args[0], this.m_libSetting))
                {
                    throw CDtItemNotFoundException.NewInstance("It failed in the enumeration of the directory because the directory didn't exist. i_directoryPath=" + (string)i_args[0], e);
                }
                throw;
            }
        }

        /// <summary>
        /// 静的APIを実行する。
        /// </summary>
        /// <param name="i_type">処理対象となるwindow api型</param>
        /// <param name="i_method">実行するAPIメソッド</param>
        /// <param name="i_args">可変引数</param>
        /// <returns>object型の結果平</returns>
        private object ExecuteSingleArgumentApi(Type i_type, string i_method, params object[] i_args)
        {
            try
            {
                // A missing method name or an argument-type mismatch surfaces from InvokeMember as
                // a reflection exception, not as one of the handled types.
                return ExecuteStaticApi(i_type, i_method, i_args);
            }
            catch (System.UnauthorizedAccessException e)
            {
                // Only a cabinet path is converted. The count of items beside the path is
                // attached, or -1 if it cannot be read.
                if (CDtItemTransfer.IsInnerCabinetPath((string)i_args[0], this.m_libSetting))
                {
                    throw CDtLocalUnauthorizedAccessException.NewInstance("failed due to the problem of access authority. i_Path=" + (string)i_args[0], e, GetDestItemCount((string)i_args[0]));
                }
                throw;
            }
            catch (System.ArgumentNullException e)
            {
                // ArgumentNullException and PathTooLongException are more specific than
                // ArgumentException and IOException, so their handlers must stay above those base
                // handlers.
                throw CDtDMSArgumentException.NewInstance("Argument is illegal. i_Path=" + (string)i_args[0], e);
            }
            catch (System.IO.PathTooLongException e)
            {
                throw CDtDMSArgumentException.NewInstance("Argument is illegal. i_Path=" + (string)i_args[0], e);
            }
            catch (System.ArgumentException e)
            {
                throw CDtDMSArgumentException.NewInstance("Argument is illegal. i_Path=" + (string)i_args[0], e);
            }
            catch (System.IO.IOException e)
            {
                // Only access-denied and in-use HRESULTs on cabinet paths are mapped. Every other
                // IOException, including not-found, goes up to the caller's own handlers.
                CDtDMSException newException = this.basicConvertIOException(e, (string)i_args[0]);
                if (newException != null)
                {
                    throw newException;
                }

                throw;
            }
        }

        /// <summary>
        /// wndows APIの引数が２つある場合のハンドリングを行う
        /// </summary>
        /// <param name="i_type">処理対象となるwindow api型</param>
        /// <param name="i_method">実行するAPIメソッド</param>
        /// <param name="i_args">可変引数</param>
        /// <returns>object型の結果平</returns>
        protected Object ExecuteTwinArgumentApi(Type i_type, string i_method, params object[] i_args)
        {
            try
            {
                // Unlike the single-argument version, this has no cabinet check for argument
                // errors: both paths go into the message of an argument exception.
                return ExecuteStaticApi(i_type, i_method, i_args);
            }
            catch (System.ArgumentNullException e)
            {
                // i_args[0] and i_args[1] are taken as the source and destination paths in that
                // order.
                throw CDtDMSArgumentException.NewInstance("Argument is null. i_fileSystemSourcePath=" + i_args[0] + ", i_fileSystemDestinationPath=" + i_args[1], e);
            }
            catch (System.ArgumentException e)
            {
                throw CDtDMSArgumentException.NewInstance("Argument is illegal. i_fileSystemSourcePath=" + i_args[0] + ", i_fileSystemDestinationPath=" + i_args[1], e);
            }
            catch (System.UnauthorizedAccessException e)
            {
                // throwUnauthorizedAccessException throws only when a cabinet path is involved.
                // When it returns, the bare throw rethrows the original exception.
                this.throwUnauthorizedAccessException((string)i_args[0], (string)i_args[1], e);
                throw;
            }
            catch (System.IO.PathTooLongException e)
            {
                throw CDtDMSArgumentException.NewInstance("Argument is illegal. i_fileSystemSourcePath=" + i_args[0] + ", i_fileSystemDestinationPath=" + i_args[1], e);
            }
            catch (System.IO.IOException e)
            {
                // The framework message names the offending path. If it contains the source, the
                // source is blamed, otherwise the destination. Example: a sharing violation naming
                // the source file blames the source.
                string causeFile = string.Empty;
                //お作法的にやめなければならないが、標準のシステムコールを使い回しているため、メッセージの識別子から判別している。
                if (hasPathString(e.Message, (string)i_args[0]))
                {
                    causeFile = (string)i_args[0];
                }
                else
                {
                    causeFile = (string)i_args[1];
                }
                // The destination is passed separately so an access-denied exception can carry the
                // item count of the destination's parent.
                CDtDMSException newException = this.basicConvertIOExceptionForTwinArgument(e, causeFile, (string)i_args[1]);
                if (newException != null)
                {
                    throw newException;
                }

                throw;
            }
        }

        /// <summary>
        /// 標準API実行用の汎用関数を提供する。
        /// 引数がないときは new object[0] を格納する。
        /// <c>System.Reflection.BindingFlags.InvokeMethod</c>、<c>null</c>、<c>null</c>、<c>null</c>
        /// 、i_argsのオブジェクト配列、<c>System.Globalization.CultureInfo.InvariantCulture</c>を指定したものと実質的に同様の処理を実行する。
        /// </summary>
        /// <param name="i_type">関数を実行する型</param>
        /// <param name="i_method">関数を実行する名前</param>
        /// <param name="i_args">関数を実行する引数配列</param>
        /// <returns>関数の実行結果</returns>
        private static Object ExecuteStaticApi(Type i_type, string i_method, params Object[] i_args)
        {
            try
            {
                // With a null target the call binds to a static method, and the overload is picked
                // from the runtime types of i_args. For example, (string, string, bool) selects
                // File.Copy with overwrite.
                return i_type.InvokeMember(i_method, BindingFlags.InvokeMethod, null, null, i_args, CultureInfo.InvariantCulture);
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                // Reflection wraps whatever the invoked method throws. Rethrowing the inner
                // exception lets the callers' typed catch clauses see the real I/O exception.
                throw e.InnerException;
            }
        }

        /// <summary>
        /// I/Oストリームの属性を取得し返す。
        /// </summary>
        /// <param name="i_targetPath">I/Oストリームのファイルパス。</param>
        internal FileAttributes GetAttributesWrap(string i_targetPath)
        {
            try
            {
                // Goes straight to ExecuteSingleArgumentApi, so missing files and directories are
                // handled by the two handlers below instead of the item-not-found wrapper.
                return (FileAttributes)ExecuteSingleArgumentApi(typeof(System.IO.File), "GetAttributes", i_targetPath);
            }
            catch (System.IO.FileNotFoundException e)
            {
                if (CDtItemTransfer.IsInnerCabinetPath(i_targetPath, this.m_libSetting))
                {
                    throw CDtItemNotFoundException.NewInstance("It failed in the GetAttributes of the file because the i_targetPath file didn't exist. i_targetPath=" + i_targetPath, e);
                }
                throw;
            }
            catch (System.IO.DirectoryNotFoundException e)
            {
                if (CDtItemTransfer.IsInnerCabinetPath(i_targetPath, this.m_libSetting))
                {
                    throw CDtItemNotFoundException.NewInstance("It failed in the GetAttributes of the file because the i_targetPath file didn't exist. i_targetPath=" + i_targetPath, e);
                }
                throw;
            }
            catch (System.NotSupportedException e)
            {
                throw CDtDMSArgumentException.NewInstance("Argument was illegal. i_targetPath=" + i_targetPath, e);
            }
        }

        /// <summary>
        /// I/Oストリームの属性を設定する。
        /// </summary>
        /// <param name="i_targetPath">I/Oストリームのファイルパス。</param>
        /// <param name="i_fileAttributes">I/Oストリームのattribute情報。</param>
        internal void SetAttributesWrap(string i_targetPath, FileAttributes i_fileAttributes)
        {
            try
            {
                // The attributes are boxed into the argument array, so reflection resolves
                // File.SetAttributes(string, FileAttributes).
                ExecuteSingleArgumentApi(typeof(System.IO.File), "SetAttributes", i_targetPath, i_fileAttributes);
            }
            catch (System.IO.FileNotFoundException e)
            {
                if (CDtItemTransfer.IsInnerCabinetPath(i_targetPath, this.m_libSetting))
                {
                    throw CDtItemNotFoundException.NewInstance("It failed in the SetAttribute of the file because the i_targetPath file didn't exist. i_targetPath=" + i_targetPath + ", i_fileAttributes=" + i_fileAttributes, e);
                }
                throw;
            }
            catch (System.IO.DirectoryNotFoundException e)
            {
                if (CDtItemTransfer.IsInnerCabinetPath(i_targetPath, this.m_libSetting))
                {
                    throw CDtItemNotFoundException.NewInstance("It failed in the SetAttributes of the file because the i_targetPath file didn't exist. i_targetPath=" + i_targetPath + ", i_fileAttributes=" + i_fileAttributes, e);
                }
                throw;
            }
            catch (System.NotSupportedException e)
            {
                throw CDtDMSArgumentException.NewInstance("Argument was illegal. i_targetPath=" + i_targetPath + ", i_fileAttributes=" + i_fileAttributes, e);
            }
        }

        /// <summary>
        /// ファイルシステムのファイルをコピー元ファイル名のストリーム分コピーします。
        /// </summary>
        /// <param name="i_fileSystemSourcePath">ファイルシステムのコピー元ファイルパス。</param>
        /// <param name="i_fileSystemDestinationPath">ファイルシステムのコピー先ファイルパス。</param>
        /// <param name="i_destFileStream">コピー先のファイルストリーム。</param>
        internal Boolean StreamCopyWrap(string i_fileSystemSourcePath, string i_fileSystemDestinationPath, FileStream i_destFileStream)
        {
            bool bCabCopy = false;
            try {
                // Free space is checked before anything is opened or deleted, so a copy that
                // cannot fit fails before the destination is touched.
                CDtCommonFunctions.CheckDiskFreeSpace(new FileInfo(i_fileSystemSourcePath), i_fileSystemDestinationPath);
                // Returns the first share mode, Read then ReadWrite, under which the source could
                // be opened for reading, or None if neither worked.
                FileShare tryOpenFileResult = tryOpenReadFile(i_fileSystemSourcePath);
                // When the source cannot be opened for reading, File.Copy is used instead of the
                // buffer loop, and the method returns false.
                if (tryOpenFileResult == FileShare.None) { //ファイルがReadOnlyで開くことができない時は、try-cacth-finallyで WriteBytes をしようとすると Access Denied になる
                    // The caller's stream holds the destination open, so it is released before
                    // the destination is deleted and copied over.
                    if (i_destFileStream != null) {
                        i_destFileStream.Dispose();
                    }
                    try {
                        // A failed delete is ignored, for example when the destination does not
                        // exist yet. The copy below overwrites anyway.
                        FileDeleteWrap(i_fileSystemDestinationPath);
                    } catch (System.Exception) {
                        //存在しないなどの理由で sql 状態不明にしない
                    }

                    // true lets File.Copy overwrite a destination that survived the delete
                    // attempt.
                    FileCopyWrap(i_fileSystemSourcePath, i_fileSystemDestinationPath, true);
                }
                else {
                    // The source is opened with the share mode that tryOpenReadFile just proved to
                    // work. The file can still change between that probe and this open.
                    using (FileStream srcFs = System.IO.File.Open(i_fileSystemSourcePath, FileMode.Open, FileAccess.Read, tryOpenFileResult))//コピー元ファイルのstreamを読み込み用で開く
                    using (FileStream destFs = i_destFileStream) {
                        // Example: a 70000-byte source is copied in reads of 32768, 32768, 4464
                        // and 0 bytes.
                        byte[] bufSrc = new byte[32768];
                        int readLen = 0;
                        // The last pass reads 0 bytes and writes nothing, since Write with a count
                        // of 0 does nothing, and the loop then ends.
                        do {
                            readLen = srcFs.Read(bufSrc, 0, bufSrc.Length);//コピー元ファイルをバッファ単位でread
                            destFs.Write(bufSrc, 0, readLen);
                        }
                        while (readLen > 0);
                    }
                    //コピー元ファイルのタイムスタンプ情報をコピー先ファイルのタイムスタンプにコピーする
                    System.IO.File.SetLastWriteTime(i_fileSystemDestinationPath, System.IO.File.GetLastWriteTime(i_fileSystemSourcePath));

                    // true only on the stream path. The File.Copy fallback leaves it false.
                    bCabCopy = true;
                }
            }
            catch (System.ArgumentNullException e) {
                throw CDtDMSArgumentException.NewInstance("Argument is null. i_fileSystemSourcePath=" + i_fileSystemSourcePath
                    + ", i_fileSystemDestinationPath=" + i_fileSystemDestinationPath, e);
            }
            catch (System.ArgumentException e) {
                throw CDtDMSArgumentException.NewInstance("Argument is illegal. i_fileSystemSourcePath=" + i_fileSystemSourcePath
                    + ", i_fileSystemDestinationPath=" + i_fileSystemDestinationPath, e);
            }
            catch (System.UnauthorizedAccessException e) {
                // The permission mapping is the same as ExecuteTwinArgumentApi's. If no cabinet
                // path matches, the original is rethrown.
                this.throwUnauthorizedAccessException(i_fileSystemSourcePath, i_fileSystemDestinationPath, e);
                throw;
            }
            catch (System.IO.PathTooLongException e) {
                throw CDtDMSArgumentException.NewInstance("Argument is illegal. i_fileSystemSourcePath=" + i_fileSystemSourcePath
                    + ", i_fileSystemDestinationPath=" + i_fileSystemDestinationPath, e);
            }
            catch (System.IO.DirectoryNotFoundException e) {
                // Always throws, so the method never reaches the return after this handler.
                this.throwDirectoryNotFoundException(i_fileSystemSourcePath, i_fileSystemDestinationPath, e);
            }
            catch (System.IO.FileNotFoundException e) {
                if (CDtItemTransfer.IsInnerCabinetPath(i_fileSystemSourcePath, this.m_libSetting)) {
                    throw CDtItemNotFoundException.NewInstance("It failed in the copy of the file because the i_fileSystemSourcePath file didn't exist. i_fileSystemSourcePath=" + i_fileSystemSourcePath
                        + ", i_fileSystemDestinationPath=" + i_fileSystemDestinationPath, e);
                }
                throw;
            }
            catch (System.IO.IOException e) {
                // This copy runs directly rather than through ExecuteTwinArgumentApi, so the path
                // attribution is repeated here. basicConvertIOException is used without the
                // destination item count.
                string causeFile = string.Empty;
                //お作法的にやめなければならないが、標準のシステムコールを使い回しているため、メッセージの識別子から判別している。
                if (hasPathString(e.Message, i_fileSystemSourcePath)) {
                    causeFile = i_fileSystemSourcePath;
                }
                else {
                    causeFile = i_fileSystemDestinationPath;
                }
                CDtDMSException newException = this.basicConvertIOException(e, causeFile);
                if (newException != null) {
                    throw newException;
                }
                throw;
            }
            catch (System.NotSupportedException e) {
                throw CDtDMSArgumentException.NewInstance("Argument is illegal. i_fileSystemSourcePath=" + i_fileSystemSourcePath
                    + ", i_fileSystemDestinationPath=" + i_fileSystemDestinationPath, e);
            }
            // Reached only when no exception escaped: true after a stream copy, false after the
            // File.Copy fallback.
            return bCabCopy;
        }
        
        /// <summary>
        /// ファイルを読み込みモードで開いてみる。
        /// 共有モードをRead、ReadWriteの順で試し、開けた共有モードを返す。
        /// </summary>
        /// <param name="i_openFilePath">開くファイルのパス</param>
        /// <returns>開けた共有モード。開けなかった場合は<c>FileShare.None</c></returns>
        private static FileShare tryOpenReadFile(string i_openFilePath) {
            // Each attempt opens and closes the file at once. Only SecurityException and
            // IOException are absorbed; any other exception, such as UnauthorizedAccessException,
            // propagates.
            FileShare itemOpenMode = FileShare.None;
            try {
                itemOpenMode = FileShare.Read;
                using (new FileStream(i_openFilePath, FileMode.Open, FileAccess.Read, itemOpenMode)) {
                }
                return itemOpenMode;
            }
            catch (System.Security.SecurityException) { //SecurityException :アクセス許可要求でエラーが発生しました。
            }
            catch (System.IO.IOException) {
            }
            // ReadWrite also allows opening a source that another process is writing to.
            try {
                itemOpenMode = FileShare.ReadWrite;
                using (new FileStream(i_openFilePath, FileMode.Open, FileAccess.Read, itemOpenMode)) {
                }
                return itemOpenMode;
            }
            catch (System.Security.SecurityException) { //SecurityException :アクセス許可要求でエラーが発生しました。
            }
            catch (System.IO.IOException) {
            }

            // None serves as the failure value because neither probe ever tries it.
            return FileShare.None;
        }

        /// <summary>
        /// Throws CDtLocalUnauthorizedAccessException only when a cabinet path is involved.
        /// Otherwise it returns normally, and the caller must rethrow.
        /// </summary>
        private void throwUnauthorizedAccessException(string srcPath, string destPath, System.UnauthorizedAccessException i_uaex) {
            /*
             * 対象がキャビネットアイテムのときのみwindows標準のExceptionをハンドリングして例外を投げる。
             * （ローカルUnauthorizedAccessException）
             * ローカルでない時は標準の例外を投げる。
             */
            bool isSrcCabinetPath = m_libSetting.isCabinetItem(srcPath);
            bool isDestCabinetPath = this.m_libSetting.isCabinetItem(destPath);
            // With both paths in the cabinet the message is not inspected: either one could be the
            // cause.
            if (isSrcCabinetPath && isDestCabinetPath) {
                throw CDtLocalUnauthorizedAccessException.NewInstance("It failed at filesystem operation due to the problem of the access authority. i_fileSystemSourcePath=" + srcPath + ", i_fileSystemDestinationPath=" + destPath, i_uaex, GetDestItemCount(destPath));
            }
            else if (isSrcCabinetPath || isDestCabinetPath) {
                // With one side in the cabinet, the exception is converted only if its message
                // names that side. A message naming only the outside path falls through and the
                // method returns.
                if (hasPathString(i_uaex.Message, srcPath) && isSrcCabinetPath) {
                    throw CDtLocalUnauthorizedAccessException.NewInstance(
                        "It failed at filesystem operation due to the problem of the access authority. i_fileSystemSourcePath=" + srcPath + ", i_fileSystemDestinationPath=" + destPath, i_uaex, GetDestItemCount(destPath));
                }
                else if (hasPathString(i_uaex.Message, destPath) && isDestCabinetPath) {
                    throw CDtLocalUnauthorizedAccessException.NewInstance(
                        "It failed at filesystem operation due to the problem of the access authority. i_fileSystemSourcePath=" + srcPath + ", i_fileSystemDestinationPath=" + destPath, i_uaex, GetDestItemCount(destPath));
                }
                //どちらでもないときは標準の例外にする
            }
        }

        /// <summary>
        /// Counts the entries in the parent directory of i_destPath. Any failure, including a
        /// missing parent, gives -1, so exception construction never fails because of this count.
        /// </summary>
        protected static int GetDestItemCount(string i_destPath) {
            int destItemCount = -1;
            try {
                CDtDirectoryInfo destParent = new CDtDirectoryInfo(i_destPath);
                CDtFileInfo[] fileInfos = destParent.Parent.GetFiles();
                CDtDirectoryInfo[] directoryInfos = destParent.Parent.GetDirectories();
                // Example: a parent holding 3 files and 2 subdirectories gives 5.
                destItemCount = fileInfos.Length + directoryInfos.Length;
            }
            catch(System.Exception) {
                //取得しなくてもなにも起こらないようにしておく。
            }

            return destItemCount;
        }

        /// <summary>
        /// exceptionMessageの中にtargetPathStringの文字が含まれているか
        /// 環境によって\が\でなかったりするので吸収している
        /// </summary>
        /// <param name="exceptionMessage">Exception</param>
        /// <param name="targetPathString">含まれているかチェックしている文字列</param>
        /// <returns>true:含まれている</returns>
        private static bool hasPathString(string exceptionMessage, string targetPathString) {
            // Both strings go through the same normalization before a case-insensitive ordinal
            // search, so slash style and letter case do not prevent a match.
            string replaceChara = CDtCommonFunctions.ReplaceSlashFromEn(targetPathString);
            return !(CDtCommonFunctions.ReplaceSlashFromEn(exceptionMessage).IndexOf(replaceChara, StringComparison.OrdinalIgnoreCase) == -1);
        }

        /// <summary>
        /// Same decision shape as throwUnauthorizedAccessException, but it always throws. When no
        /// cabinet path matches, the original DirectoryNotFoundException is thrown at the end.
        /// </summary>
        private void throwDirectoryNotFoundException(string srcPath, string destPath, System.IO.DirectoryNotFoundException i_dnfex) {
            /* 
             * 対象がキャビネットアイテムのときのみwindows標準のExceptionをハンドリングして例外を投げる。
             * キャビネットアイテムでないときは標準の例外を投げる。
             */
            bool isSrcCabinetPath = this.m_libSetting.isCabinetItem(srcPath);
            bool isDestCabinetPath = this.m_libSetting.isCabinetItem(destPath);
            // Both paths in the cabinet: the exception is converted without looking at which path
            // the message names.
            if (isSrcCabinetPath && isDestCabinetPath){
                throw CDtItemNotFoundException.NewInstance("It failed at file io logics because the arguments were illegal. i_fileSystemSourcePath="
                    + srcPath + ", i_fileSystemDestinationPath=" + destPath, i_dnfex);
            }
            else if(isSrcCabinetPath || isDestCabinetPath){
                // One path in the cabinet: the exception is converted only when the message names
                // that path. Otherwise control falls through to rethrow the original.
                if (hasPathString(i_dnfex.Message, srcPath) && isSrcCabinetPath){
                    throw CDtItemNotFoundException.NewInstance(
                        "It failed at file io logics because the arguments were illegal. i_fileSystemSourcePath=" + srcPath + ", i_fileSystemDestinationPath=" + destPath, i_dnfex);
                }
                else if (hasPathString(i_dnfex.Message, destPath) && isDestCabinetPath){
                    throw CDtItemNotFoundException.NewInstance(
                        "It failed at file io logics because the arguments were illegal. i_fileSystemSourcePath=" + srcPath + ", i_fileSystemDestinationPath=" + destPath, i_dnfex);
                }
            }
            //どれでもないときは標準の例外にする。
            throw i_dnfex;
        }

        /// <summary>
        /// IO例外の基本的な解釈処理を実行し、ドメイン例外オブジェクトを返します。
        /// 解釈できない場合は<c>null</c>を返します。
        /// </summary>
        /// <param name="i_ioex">解釈処理対象例外。</param>
        /// <param name="i_causePath">解釈を行なったI/O操作が対象とした構成アイテムの格納先上のファイルパス。</param>
        [SecurityPermissionAttribute(SecurityAction.Demand, UnmanagedCode = true)]
        protected CDtDMSException basicConvertIOException(System.IO.IOException i_ioex, string i_causePath)
        {
            // Stays null for any HRESULT not listed, or for a path outside the cabinet. Callers
            // treat null as "rethrow the original".
            CDtDMSException newException = null;

            // The HRESULT comes from the exception object itself, so the same mapping works for
            // every IOException subtype.
            int hresult = Marshal.GetHRForException(i_ioex);
            
            // Only the two HRESULTs below are mapped. A full disk, a missing file and all others
            // return null.
            switch (hresult)
            {
                case unchecked((int)0x80070005):   // アクセス拒否
                    /*
                     *  ＜対策＞ 格納先に問題がある場合はローカルの例外に変換する。
                     */
                    if (CDtItemTransfer.IsInnerCabinetPath(i_causePath, this.m_libSetting))
                    {
                        newException = CDtUnauthorizedAccessException.NewInstance("It failed in the filesystem operation because of access denied error. i_path=" + i_causePath, i_ioex);
                    }
                    break;

                case unchecked((int)0x80070020):   // 使用中
                    /*
                     *  ＜対策＞ 格納先に問題がある場合はローカルの例外に変換する。
                     */
                    if (CDtItemTransfer.IsInnerCabinetPath(i_causePath, this.m_libSetting))
                    {
                        newException = CDtItemLockedException.NewInstance("It failed in the filesystem operation because the source file had been used by another process. i_path=" + i_causePath, i_ioex);
                    }
                    break;
            }
            // The exception is only built here, not thrown. Each caller throws it, so the stack
            // trace starts at the caller's throw.
            return newException;
        }

        /// <summary>
        /// 引数が2つある場合のIO例外の変換を行い返します。
        /// 解釈できない場合は<c>null</c>を返します。
        /// </summary>
        /// <param name="i_ioex">変換対象例外。</param>
        /// <param name="i_causePath">例外の原因となったパス。</param>
        /// <param name="i_destPath">例外が起きた時のコピー先のパス。</param>
        [SecurityPermissionAttribute(SecurityAction.Demand, UnmanagedCode = true)]
        private CDtDMSException basicConvertIOExceptionForTwinArgument(System.IO.IOException i_ioex, string i_causePath, string i_destPath)
        {
            // Differs from basicConvertIOException only in the access-denied case, which builds
            // the local variant with the destination's item count.
            CDtDMSException newException = null;

            int hresult = Marshal.GetHRForException(i_ioex);
            switch (hresult)
            {
                case unchecked((int)0x80070005):   // アクセス拒否
                    /*
                     *  ＜対策＞ 格納先に問題がある場合はローカルの例外に変換する。
                     *  ＜変更＞ 格納先の空き容量を確認し、例外の設定を行います。
                     */
                    if (CDtItemTransfer.IsInnerCabinetPath(i_causePath, this.m_libSetting))
                    {
                        // The cause path decides cabinet membership, but the item count is always
                        // taken from the destination's parent, even when the source was blamed.
                        newException = CDtLocalUnauthorizedAccessException.NewInstance("It failed in the filesystem operation because of access denied error. i_path=" +
                            i_causePath, i_ioex, GetDestItemCount(i_destPath));
                    }

                    break;

                case unchecked((int)0x80070020):   // 使用中
                    /*
                     *  ＜対策＞ 格納先に問題がある場合はローカルの例外に変換する。
                     */
                    if (CDtItemTransfer.IsInnerCabinetPath(i_causePath, this.m_libSetting))
                    {
                        newException = CDtItemLockedException.NewInstance("It failed in the filesystem operation because the source file had been used by another process. i_path=" + i_causePath, i_ioex);
                    }

                    break;
            }
            return newException;
        }
        #endregion

        #region constructor / destructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_cabinetEnvironment">環境設定。</param>
        internal CDtDotNetIoApiWrapper(CDtLibrarySettings i_cabinetEnvironment)
        {
            // A null settings object fails here on the property access itself, before the
            // CabinetPath check can run.
            if (i_cabinetEnvironment.CabinetPath == null) {
                throw CDtDMSNotFoundException.NewInstance("illegal argument cabinet root path:=" + i_cabinetEnvironment.CabinetPath);
            }
            this.m_libSetting = i_cabinetEnvironment;  
        }        
        #endregion

    }
}
