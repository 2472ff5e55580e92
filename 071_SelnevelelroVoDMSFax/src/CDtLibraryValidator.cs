namespace Selnevel.elroVo.DMS.Fax
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Runtime.Versioning;
    using System.Security;
    using System.Security.Permissions;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Interop;
    using Selnevel.elroVo.Common.Data;
    using Selnevel.elroVo.DMS.Exception;
    using Selnevel.elroVo.DMS.Fax.IwzToolkit;
    using Selnevel.elroVo.DMS.Utility;
    using Selnevel.elroVo.Library.UI;

    /// <summary>
    /// Validates fax document library path.
    /// </summary>
    public class CDtLibraryValidator
    {
        #region constants
        /// <summary>
        /// This is the maximum character count of the path part left after the "file:" prefix is
        /// stripped from the cabinet ID.
        /// </summary>
        private const int MAX_LIBRARY_PATH = 170;
        #endregion

        #region property
        /// <summary>
        /// Gets or sets name restrict.
        /// </summary>
        /// <value>
        /// name restrict
        /// </value>
        internal IList<string> NameRestrict { get; set; }
        #endregion

        /// <summary>
        /// Determines whether [is valid library path] [the specified target].
        /// </summary>
        /// <param name="target">The target.</param>
        /// <returns>
        ///   <c>true</c> if [is valid library path] [the specified target]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsValidLibraryPath(string target)
        {
            // 新規作成不可の場合はDAO側でエラーを出してくれる
            // エラーメッセージに出力対象のパスを出力しておくだけでOK
            if (!IsValidLibraryLocation(target))
            {
                return false;
            }

            // フォルダパス毎のチェック処理
            if (!isValidFolderPath(target, null))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Determines whether [is valid library path] [the specified target].
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="windowObject">The window object.</param>
        /// <returns>
        ///   <c>true</c> if [is valid library path] [the specified target]; otherwise, <c>false</c>.
        /// </returns>
        internal static bool IsValidLibraryPath(string target, Window windowObject)
        {
            // 新規作成不可の場合はDAO側でエラーを出してくれる
            // エラーメッセージに出力対象のパスを出力しておくだけでOK
            if (!IsValidLibraryLocation(target))
            {
                return false;
            }

            // フォルダパス毎のチェック処理
            if (!isValidFolderPath(target, windowObject))
            {
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// Determines whether [is valid library location] [the specified library name].
        /// </summary>
        /// <param name="libraryName">Name of the library.</param>
        /// <returns>
        ///   <c>true</c> if [is valid library location] [the specified library name]; otherwise, <c>false</c>.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Ignore messege by validation")]
        private static bool IsValidLibraryLocation(string libraryName)
        {
            // 「新規作成不可」(ファイルが存在しない場合)はDAOで生成させる
            // それ以外はエクセプションきるのでここでチェック
            Uri result = null;
            // Only absolute URIs pass, so empty strings and relative paths fail here. "C:\Lib" and
            // "\\server\share\Lib" both parse.
            if (!Uri.TryCreate(libraryName, UriKind.Absolute, out result))
            {
                // パスに使用できない文字または空である場合
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FHL_0004", libraryName, "DMF070030");
                return false;
            }

            try
            {
                // Constructing DirectoryInfo only validates the path string and does not touch the
                // disk, so the folder need not exist yet.
                DirectoryInfo dirInfo = new DirectoryInfo(libraryName);

                // This is always true once construction succeeds.
                return dirInfo != null;
            }
            catch (ArgumentException)
            {
                // パスに使用できない文字または空である場合
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FHL_0004", libraryName, "DMF070031");
                return false;
            }
            catch (SecurityException)
            {
                // パスをセキュリティで保護できない
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FHL_0004", libraryName, "DMF070031");
                return false;
            }
            catch (PathTooLongException)
            {
                // パスが1 文字以上の文字列であるが、システム定義最大長を超えている
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FHL_0004", libraryName, "DMF070031");
                return false;
            }
            catch (NotSupportedException)
            {
                // path に、コロンがパスの先頭にないか、またはドライブ区切り記号 ":" が文字列内の不適切な位置にある
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FHL_0004", libraryName, "DMF070031");
                return false;
            }
        }

        /// <summary>
        /// Determines whether [is valid folder path] [the specified target path].
        /// </summary>
        /// <param name="targetPath">The target path.</param>
        /// <param name="windowObject">The window object.</param>
        /// <returns>
        ///   <c>true</c> if [is valid folder path] [the specified target path]; otherwise, <c>false</c>.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Ignore messege by validation")]
        private static bool isValidFolderPath(string targetPath, Window windowObject)
        {
            // GetDirectoryName gives the parent, so the checks below test the folder that will
            // contain the library. A drive root such as "C:\" or a share root gives null and is
            // rejected.
            string rootPath = System.IO.Path.GetDirectoryName(targetPath);
            if (string.IsNullOrEmpty(rootPath))
            {
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FHL_0004", targetPath, "DMF070024");
                return false;
            }

            // ネットワークフォルダ
            try
            {
                // A connection is attempted only for network paths. The WPF window's handle is
                // used when a window is given, otherwise the process main window handle. A user
                // cancel returns false without a message.
                if (CDtWNetFunctions.IsNetworkDrive(rootPath) && 
                    (windowObject != null ? !ConnectByWNet(rootPath, windowObject) : !ConnectByWNet(rootPath)))
                {
                    return false;
                }
            }
            catch (CDtNetworkFolderUnReadyException ex)
            {
                // 詳細はこちら
                // http://msdn.microsoft.com/ja-jp/library/windows/desktop/cc231200.aspx
                // http://msdn.microsoft.com/en-us/library/windows/desktop/aa385413(v=vs.85).aspx
                CDtLogging.LogErrorException(ex);

                // 一応ライブラリパス・エラーコードだけ記録しておく。
                var win32ex = ex.InnerException as Win32Exception;
                if (win32ex == null)
                {
                    CDtMessageBoxHelper.ShowMessageBox(false, "MG_FHL_0004", targetPath, "DMF070007");
                }
                else
                {
                    // The native code is appended as four hex digits; for example, code 53 gives
                    // "DMF070007_0035".
                    CDtMessageBoxHelper.ShowMessageBox(false, "MG_FHL_0004", targetPath, "DMF070007" + string.Format(CultureInfo.InvariantCulture, "_{0:X4}", win32ex.NativeErrorCode));
                }

                return false;
            }

            // 接続状況確認
            if (!isValidDrive(targetPath))
            {
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FHL_0007", "DMF070021");
                return false;
            }

            // フォルダパスチェック
            // 文字数が条件を満たしているかどうか
            if (!isValidatePathLength(targetPath))
            {
                // The message shows the usable length 170 - (3 + 1) = 166.
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FHL_0005", MAX_LIBRARY_PATH - ("Fax".Length + 1), "DMF070008");
                return false;
            }

            // システムフォルダチェック
            if (isSystemRootFolder(targetPath))
            {
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FHL_0007", "DMF070022");
                return false;
            }

            // フォルダ存在チェック
            // これ必要かなとは思ってるんだけど現行踏襲で入れておく
            if (!Directory.Exists(rootPath))
            {
                // The parent folder must already exist. The library folder itself is not checked
                // here.
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FHL_0004", targetPath, "DMF070007");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Connects the by W net.
        /// </summary>
        /// <param name="targetPath">The target path.</param>
        /// <returns>True when connect</returns>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        [ResourceExposure(ResourceScope.AppDomain)]
        internal static bool ConnectByWNet(string targetPath)
        {
            // 思ったよりエクセプションなげない。0で戻ったらOK
            int returnCode = CDtWNetFunctions.AddConnection(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, targetPath);
            // The code is logged with its Win32 text before it is interpreted, so cancels and
            // failures both appear in the log.
            CDtLogging.LogComment(
                "WNetConnect was tried. : LibraryPath = {0},  returnCode = {1}, returnMessage = {2}",
                targetPath,
                returnCode.ToString(CultureInfo.InvariantCulture),
                new Win32Exception(returnCode).Message);

            // ERROR_CANCELLED
            if (returnCode.Equals(1223))
            {
                return false;
            }

            // Any nonzero code other than 1223 becomes CDtNetworkFolderUnReadyException carrying
            // the Win32 code, and isValidFolderPath turns that into a message.
            if (!returnCode.Equals(0))
            {
                throw CDtNetworkFolderUnReadyException.NewInstance("couldn't connect this library.", new Win32Exception(returnCode));
            }

            return true;
        }

        /// <summary>
        /// Connects the by wnet.
        /// </summary>
        /// <param name="targetPath">The target path.</param>
        /// <param name="windowObject">The window object.</param>
        /// <returns>True when connect</returns>
        private static bool ConnectByWNet(string targetPath, Window windowObject)
        {
            // 思ったよりエクセプションなげない。0で戻ったらOK
            int returnCode = CDtWNetFunctions.AddConnection(new WindowInteropHelper(windowObject).Handle, targetPath);
            // This has the same return-code handling as the overload above, but the WPF window's
            // handle is passed.
            CDtLogging.LogComment(
                "WNetConnect was tried. : LibraryPath = {0},  returnCode = {1}, returnMessage = {2}",
                targetPath,
                returnCode.ToString(CultureInfo.InvariantCulture),
                new Win32Exception(returnCode).Message);

            // ERROR_CANCELLED
            if (returnCode.Equals(1223))
            {
                return false;
            }

            if (!returnCode.Equals(0))
            {
                throw CDtNetworkFolderUnReadyException.NewInstance("couldn't connect this library.", new Win32Exception(returnCode));
            }

            return true;
        }

        /// <summary>
        /// Determines whether [is valid drive] [the specified target].
        /// </summary>
        /// <param name="target">The target.</param>
        /// <returns>
        ///   <c>true</c> if [is valid drive] [the specified target]; otherwise, <c>false</c>.
        /// </returns>
        private static bool isValidDrive(string target)
        {
            // ネットワークドライブの場合はNetDriveの時点で弾けるので、ここではローカルかどうかのチェックのみ
            // マップドライブは ドライブレターが付与されているのでマップドライブが優先されます。
            if (!target.StartsWith(@"\\", StringComparison.OrdinalIgnoreCase) && !target.StartsWith(@"//", StringComparison.OrdinalIgnoreCase))
            {
                // UNC paths skip this test. A mapped drive letter reports Network and passes,
                // while removable, CD-ROM and RAM drives are rejected.
                DriveInfo driveInfo = new DriveInfo(Directory.GetDirectoryRoot(target));
                if ((driveInfo.DriveType != DriveType.Fixed) && (driveInfo.DriveType != DriveType.Network))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Determines whether [is system root folder] [the specified target].
        /// </summary>
        /// <param name="target">The target.</param>
        /// <returns>
        ///   <c>true</c> if [is system root folder] [the specified target]; otherwise, <c>false</c>.
        /// </returns>
        private static bool isSystemRootFolder(string target)
        {
            // 大文字小文字無視
            target = CDtCommonFunctions.ReplaceSlashFromEn(target);
            string systemRoot = CDtCommonFunctions.ReplaceSlashFromEn(Environment.GetEnvironmentVariable("SystemRoot"));

            // This is a plain prefix match, so "C:\Windows\Temp" is rejected, and so is
            // "C:\WindowsData", because no separator is required after the prefix.
            if (target.StartsWith(systemRoot, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// フォルダパスの文字数の判定を行います。
        /// </summary>
        /// <param name="i_path">チェック対象文字列</param>
        /// <returns>true:文字数条件を満たす　false:文字数条件を満たさない</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is current problem at first from before.")]
        private static bool isValidatePathLength(string i_path)
        {
            string matchRegex;
            if (i_path.StartsWith(@"\\", StringComparison.OrdinalIgnoreCase) || i_path.StartsWith(@"//", StringComparison.OrdinalIgnoreCase))
            {
                matchRegex = "^file:(.*)";
            }
            else
            {
                matchRegex = "^file:///(.*)";
            }

            return Regex.Match(
                CDtCommonFunctions.ConvertFromLocalPathToCabinetId(i_path),
                matchRegex,
                RegexOptions.IgnoreCase).Result("$1").Length <= MAX_LIBRARY_PATH;
        }

        /// <summary>
        /// Determines whether the specified target has authorization.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <returns>True when there is authorization</returns>
        internal static bool HasAuthorization(string target)
        {
            return CDtDirectoryAccessRights.EnableACL(target);
        }
    }
}
