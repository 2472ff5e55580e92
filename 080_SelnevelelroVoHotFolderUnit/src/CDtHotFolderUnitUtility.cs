/*
 * Provides path checks and file copy, move and delete operations for the hot folder unit. Copy and
 * move share executeFileOperation, which creates the destination folder, picks a free name with
 * GetNonDuplicateFilePath and reports the outcome in a CDtResult; delete reports the same way.
 * Exceptions that setFileError recognises become an NG result with one error entry, and any other
 * exception is rethrown. The path helpers keep no state and can be called in any order.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.HotFolder.Unit
{
    /// <summary>
    /// HFユニットが共通で使うパスとファイル操作のユーティリティ
    /// </summary>
    /// <remarks>
    /// ファイル操作の結果はCDtResultで返します。失敗時のエラーコードは"0x0000000N"の形で、
    /// 呼出し側がconvertErrorCodeで処理段階と処理ユニットの桁を書き換えます。
    /// </remarks>
    public static class CDtHotFolderUnitUtility
    {
        #region Declarations
        /// <summary> ロガー </summary>
        private static readonly CIwLogger s_logger = CIwLogManager.GetLogger("HFU");

        /// <summary> 引数の不正 </summary>
        private const string ERROR_CODE_ARGUMENT = "0x00000001";

        /// <summary> パスが長すぎる </summary>
        private const string ERROR_CODE_PATH_TOO_LONG = "0x00000002";

        /// <summary> フォルダが見つからない </summary>
        private const string ERROR_CODE_DIRECTORY_NOT_FOUND = "0x00000003";

        /// <summary> ファイルが見つからない </summary>
        private const string ERROR_CODE_FILE_NOT_FOUND = "0x00000004";

        /// <summary> 入出力エラー </summary>
        private const string ERROR_CODE_IO = "0x00000005";

        /// <summary> アクセス権がない </summary>
        private const string ERROR_CODE_UNAUTHORIZED_ACCESS = "0x00000006";

        /// <summary> パスの形式がサポートされない </summary>
        private const string ERROR_CODE_NOT_SUPPORTED = "0x00000008";
        #endregion

        #region Path
        /// <summary>
        /// パスが空でなく、URIではない絶対パスかどうかを調べます。
        /// </summary>
        /// <param name="i_path">パス</param>
        /// <returns>ファイルパスとして使える場合はtrue</returns>
        public static bool ValidatePathAndUriFormat(string i_path)
        {
            if (string.IsNullOrEmpty(i_path))
            {
                return false;
            }

            try
            {
                Uri uri;
                // "http://..."のようなファイル以外のURIは不可
                if (Uri.TryCreate(i_path, UriKind.Absolute, out uri) && !uri.IsFile)
                {
                    return false;
                }

                return Path.IsPathRooted(i_path);
            }
            catch (ArgumentException ex)
            {
                // パスに使えない文字を含む
                s_logger.LogErrorException(ex);
                return false;
            }
        }

        /// <summary>
        /// パスの末尾に区切り文字がなければ付けます。
        /// </summary>
        /// <param name="i_path">パス</param>
        /// <returns>末尾が区切り文字のパス。null または空の場合はそのまま</returns>
        public static string ValidatePathWithEndSeparator(string i_path)
        {
            if (string.IsNullOrEmpty(i_path))
            {
                return i_path;
            }

            // Either separator counts, so "C:/out/" stays as it is and "C:\out" becomes "C:\out\".
            if (i_path[i_path.Length - 1] == Path.DirectorySeparatorChar || i_path[i_path.Length - 1] == Path.AltDirectorySeparatorChar)
            {
                return i_path;
            }

            return i_path + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// 基準フォルダと相対パスから絶対パスを作ります。
        /// </summary>
        /// <param name="i_baseDirectory">基準フォルダ</param>
        /// <param name="i_relativePath">相対パス</param>
        /// <returns>絶対パス</returns>
        public static string MakeAbsolutePath(string i_baseDirectory, string i_relativePath)
        {
            // Path.Combine keeps a rooted second argument unchanged, and GetFullPath resolves
            // dots. ("C:\in", "..\out") gives "C:\out", while ("C:\in", "D:\x") gives "D:\x".
            return Path.GetFullPath(Path.Combine(i_baseDirectory, i_relativePath));
        }

        /// <summary>
        /// 基準パスのフォルダ直下にある、子パスを含むフォルダのパスを返します。
        /// </summary>
        /// <remarks>
        /// 例: 基準"D:\out\a.iwc"、子"D:\out\sub\doc.pdf"なら"D:\out\sub"。
        /// 子が基準と同じフォルダにある、または基準フォルダの下にない場合はnull。
        /// </remarks>
        /// <param name="i_basePath">基準のファイルパス</param>
        /// <param name="i_childPath">子のファイルパス</param>
        /// <returns>フォルダのパス</returns>
        public static string GetRelativeDirectory(string i_basePath, string i_childPath)
        {
            if (string.IsNullOrEmpty(i_basePath) || string.IsNullOrEmpty(i_childPath))
            {
                return null;
            }

            // The trailing separator keeps "D:\output\x.pdf" from matching a base folder "D:\out".
            // A base file at a drive root has no directory name, so baseDirectory is null and the
            // method returns null.
            string baseDirectory = ValidatePathWithEndSeparator(Path.GetDirectoryName(Path.GetFullPath(i_basePath)));
            string childPath = Path.GetFullPath(i_childPath);

            if (baseDirectory == null || !childPath.StartsWith(baseDirectory, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            string rest = childPath.Substring(baseDirectory.Length);
            int separatorIndex = rest.IndexOfAny(new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });
            // -1 means the child sits directly in the base folder, and 0 means an empty folder
            // name; both give null.
            if (separatorIndex <= 0)
            {
                return null;
            }

            // Only the first folder level below the base is kept, so "D:\out\sub\deep\doc.pdf"
            // also yields "D:\out\sub".
            return baseDirectory + rest.Substring(0, separatorIndex);
        }

        /// <summary>
        /// 既存のファイルと重ならないファイルパスを返します。
        /// </summary>
        /// <remarks>
        /// 重なる場合は"name (2).ext"、"name (3).ext"…と番号を付けます。
        /// </remarks>
        /// <param name="i_filePath">希望するファイルパス</param>
        /// <returns>重ならないファイルパス</returns>
        public static string GetNonDuplicateFilePath(string i_filePath)
        {
            // A path that is not taken yet is returned unchanged, and so is null or empty.
            if (string.IsNullOrEmpty(i_filePath) || !File.Exists(i_filePath))
            {
                return i_filePath;
            }

            string directory = Path.GetDirectoryName(i_filePath);
            string fileTitle = Path.GetFileNameWithoutExtension(i_filePath);
            // Only the last extension splits off, so "report.tar.gz" becomes "report.tar (2).gz".
            string fileExt = Path.GetExtension(i_filePath);
            string newPath;
            // Numbering starts at 2 and rises until a name that does not exist is found.
            int copyCount = 2;
            do
            {
                newPath = Path.Combine(directory, string.Format(CultureInfo.InvariantCulture, "{0} ({1}){2}", fileTitle, copyCount, fileExt));
                copyCount++;
            }
            while (File.Exists(newPath));

            return newPath;
        }

        /// <summary>
        /// 親フォルダの下にフォルダを作ります。既にあればそのまま使います。
        /// </summary>
        /// <param name="i_parentFolder">親フォルダ</param>
        /// <param name="i_folderName">フォルダ名</param>
        /// <returns>フォルダのパス</returns>
        public static string CreateFolder(string i_parentFolder, string i_folderName)
        {
            string folderPath = Path.Combine(i_parentFolder, i_folderName);
            if (!Directory.Exists(folderPath))
            {
                // CreateDirectory also creates missing parent folders; errors reach the caller.
                Directory.CreateDirectory(folderPath);
            }

            return folderPath;
        }

        /// <summary>
        /// ファイルが処理対象にできる状態かどうかを調べます。
        /// </summary>
        /// <remarks>
        /// ファイルがあり、隠し・システム・一時ファイルの属性を持たない場合に処理対象とします。
        /// </remarks>
        /// <param name="i_filePath">ファイルパス</param>
        /// <returns>処理対象にできる場合はtrue</returns>
        public static bool IsEnableAttribute(string i_filePath)
        {
            // File.Exists is false for folders, so a folder path is never a target.
            if (string.IsNullOrEmpty(i_filePath) || !File.Exists(i_filePath))
            {
                return false;
            }

            FileAttributes attributes = File.GetAttributes(i_filePath);
            // ReadOnly plus Archive passes, since neither bit is in the mask; Hidden plus Archive
            // fails.
            return (attributes & (FileAttributes.Hidden | FileAttributes.System | FileAttributes.Temporary)) == 0;
        }

        /// <summary>
        /// エラーコードの指定位置の文字を置き換えます。
        /// </summary>
        /// <remarks>
        /// 例: ("0x00000004", 8, '1')は"0x00000014"。コードが短い場合はそのまま返します。
        /// </remarks>
        /// <param name="i_errorCode">エラーコード</param>
        /// <param name="i_index">置き換える位置</param>
        /// <param name="i_prefixCode">置き換える文字</param>
        /// <returns>置き換えたエラーコード</returns>
        public static string convertErrorCode(string i_errorCode, int i_index, char i_prefixCode)
        {
            // The index must fall inside the string. For a 10-character code, index 10 returns the
            // code unchanged.
            if (string.IsNullOrEmpty(i_errorCode) || i_index < 0 || i_index >= i_errorCode.Length)
            {
                return i_errorCode;
            }

            char[] code = i_errorCode.ToCharArray();
            code[i_index] = i_prefixCode;
            return new string(code);
        }
        #endregion

        #region File
        /// <summary>
        /// ファイルを複製します。複製先のフォルダがなければ作ります。
        /// </summary>
        /// <param name="i_sourceFilePath">複製元</param>
        /// <param name="i_destinationFilePath">複製先</param>
        /// <returns>結果。ResultPathは実際の複製先(重なる場合は番号付き)</returns>
        public static CDtResult ExecuteCopyFile(string i_sourceFilePath, string i_destinationFilePath)
        {
            return executeFileOperation(i_sourceFilePath, i_destinationFilePath, false);
        }

        /// <summary>
        /// ファイルを移動します。移動先のフォルダがなければ作ります。
        /// </summary>
        /// <param name="i_sourceFilePath">移動元</param>
        /// <param name="i_destinationFilePath">移動先</param>
        /// <returns>結果。ResultPathは実際の移動先(重なる場合は番号付き)</returns>
        public static CDtResult ExecuteMoveFile(string i_sourceFilePath, string i_destinationFilePath)
        {
            return executeFileOperation(i_sourceFilePath, i_destinationFilePath, true);
        }

        /// <summary>
        /// ファイルを削除します。
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <returns>結果</returns>
        public static CDtResult ExecuteDeleteFile(string i_filePath)
        {
            CDtResult result = new CDtResult();
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "filePath=[{0}]", i_filePath);

                // File.Delete does not throw for a file that is already gone, so that case reports
                // OK.
                File.Delete(i_filePath);
                result.ResultPath = i_filePath;
                result.Result = ResultKinds.OK;
            }
            catch (Exception ex)
            {
                if (!setFileError(result, ex, "Failed deleting a file.  File path:" + i_filePath))
                {
                    // Unrecognised exceptions leave with their original stack trace; the finally
                    // block still logs the result.
                    throw;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result=[{0}]", result.Result);
            }

            return result;
        }

        /// <summary>
        /// フォルダの下にファイルが1つもなければ、フォルダごと削除します。
        /// </summary>
        /// <param name="i_directoryPath">フォルダのパス</param>
        /// <returns>削除した、または元々ない場合はtrue</returns>
        public static bool DeleteDirectoryIfFileNotExist(string i_directoryPath)
        {
            try
            {
                // Directory.Exists is false both for null and for a missing folder, and both count
                // as success.
                if (!Directory.Exists(i_directoryPath))
                {
                    return true;
                }

                // Files in any subfolder count. Empty subfolders do not, and the recursive delete
                // removes them.
                if (Directory.GetFiles(i_directoryPath, "*", SearchOption.AllDirectories).Length > 0)
                {
                    return false;
                }

                Directory.Delete(i_directoryPath, true);
                return true;
            }
            catch (IOException ex)
            {
                s_logger.LogErrorException(ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                s_logger.LogErrorException(ex);
            }
            catch (ArgumentException ex)
            {
                s_logger.LogErrorException(ex);
            }

            // Any of the three caught errors ends here as false after logging; other exceptions
            // reach the caller.
            return false;
        }
        #endregion

        #region Private
        /// <summary>
        /// ファイルの複製または移動を行います。
        /// </summary>
        private static CDtResult executeFileOperation(string i_sourceFilePath, string i_destinationFilePath, bool i_isMove)
        {
            CDtResult result = new CDtResult();
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "src=[{0}] dst=[{1}] move=[{2}]", i_sourceFilePath, i_destinationFilePath, i_isMove);

                // Missing destination folders are created first, so copying into a new subfolder
                // does not fail for lack of a folder.
                string destinationDirectory = Path.GetDirectoryName(i_destinationFilePath);
                if (!string.IsNullOrEmpty(destinationDirectory) && !Directory.Exists(destinationDirectory))
                {
                    Directory.CreateDirectory(destinationDirectory);
                }

                // If the destination name is taken, the file goes under a numbered name, and
                // ResultPath reports that name.
                string destinationFilePath = GetNonDuplicateFilePath(i_destinationFilePath);
                if (i_isMove)
                {
                    File.Move(i_sourceFilePath, destinationFilePath);
                }
                else
                {
                    // false forbids overwriting, so a file that appears at that name after the
                    // check makes the copy fail instead of replacing it.
                    File.Copy(i_sourceFilePath, destinationFilePath, false);
                }

                // ResultPath is set only on success.
                result.ResultPath = destinationFilePath;
                result.Result = ResultKinds.OK;
            }
            catch (Exception ex)
            {
                string message = string.Format(CultureInfo.InvariantCulture, "Failed {0} a file.  Source file path:{1}  Destination file path:{2}", i_isMove ? "moving" : "coping", i_sourceFilePath, i_destinationFilePath);
                if (!setFileError(result, ex, message))
                {
                    throw;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result=[{0}] ResultPath=[{1}]", result.Result, result.ResultPath);
            }

            return result;
        }

        /// <summary>
        /// ファイル操作の例外を結果のエラーにします。
        /// </summary>
        /// <returns>ファイル操作の例外として扱った場合はtrue</returns>
        private static bool setFileError(CDtResult io_result, Exception i_exception, string i_message)
        {
            // Order matters. A FileNotFoundException tested only as IOException would get
            // 0x00000005 instead of 0x00000004. ArgumentNullException falls under
            // ArgumentException and gets 0x00000001.
            string code;
            // 派生クラスを先に判定する
            if (i_exception is PathTooLongException)
            {
                code = ERROR_CODE_PATH_TOO_LONG;
            }
            else if (i_exception is DirectoryNotFoundException)
            {
                code = ERROR_CODE_DIRECTORY_NOT_FOUND;
            }
            else if (i_exception is FileNotFoundException)
            {
                code = ERROR_CODE_FILE_NOT_FOUND;
            }
            else if (i_exception is IOException)
            {
                code = ERROR_CODE_IO;
            }
            else if (i_exception is UnauthorizedAccessException || i_exception is SecurityException)
            {
                code = ERROR_CODE_UNAUTHORIZED_ACCESS;
            }
            else if (i_exception is NotSupportedException)
            {
                code = ERROR_CODE_NOT_SUPPORTED;
            }
            else if (i_exception is ArgumentException)
            {
                code = ERROR_CODE_ARGUMENT;
            }
            else
            {
                // Any other exception type is left for the caller to rethrow, with no log entry
                // here.
                return false;
            }

            s_logger.LogErrorException(i_exception);
            io_result.Result = ResultKinds.NG;
            // The exception text is appended to the message after "  Detail:".
            io_result.AddToErrorInfoCollection(new CDtErrorInfo(code, i_message + "  Detail:" + i_exception.Message, ""));
            return true;
        }
        #endregion
    }
}
