/*
 * Validates a folder chosen as a library location, showing a message box for the first failed
 * check and returning false. IsValidLibraryPath runs, in order, the drive type, converted path
 * length, existence, forbidden folder name, system folder and ACL checks.
 * IsValidLibraryPathForRegist runs only existence, forbidden names and ACL, and reports through
 * CDtAccessInfoUtility with a given owner window. Both path methods read the NameRestrict list,
 * which must be assigned before either is called; IsValidLibraryName is static and checks only for
 * null or empty text.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.SampleLibrary
{
    /// <summary>
    /// ライブラリパス、ライブラリ名のバリデートをするクラス。
    /// </summary>
    public class CDtLibraryValidator
    {
        /// <summary>
        /// ライブラリパスの最大文字数(224(DMS本体制約値)-4(固定長)
        /// </summary>
        private const Int32 MAX_LIBRARY_PATH = 220;

        /// <summary>
        /// Folder names that may not appear as a path segment; a null list makes the folder-name
        /// checks throw when they enumerate it.
        /// </summary>
        internal IList<string> NameRestrict { get; set; }

        /// <summary>
        ///  ライブラリ名がnullでないか判定する
        /// </summary>
        /// <param name="libraryName"></param>
        /// <returns>正しい場合はTrue</returns>
        internal static bool IsValidLibraryName(string libraryName)
        {
            // Only null and empty fail; a name made of spaces is accepted.
            if (string.IsNullOrEmpty(libraryName))
            {
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0025", "EDMS070019");
                return false;
            }
            return true;
        }

        /// <summary>
        /// ライブラリパスのバリデートを行う
        /// </summary>
        /// <param name="libraryPath">バリデートするパス</param>
        /// <returns>正しい場合はTrue</returns>
        internal bool IsValidLibraryPath(string libraryPath)
        {
            // Order matters: isSystemFolder reads file attributes, which needs an existing path,
            // so it runs only after Directory.Exists has passed.
            if (!isValidDrive(libraryPath))
            {
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0027", "EDMS070021");
                return false;
            }
            if (!isValidatePathLength(libraryPath))                     //ファイルパスの文字数チェック
            {
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0235", MAX_LIBRARY_PATH, "EDMS070026");
                return false;
            }
            if (!Directory.Exists(libraryPath))
            {
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0224", libraryPath, "EDMS070007");
                return false;
            }
            // isValidFolderName shows its own message naming the matched folder, so no box is
            // shown here.
            if (!isValidFolderName(libraryPath))
            {
                return false;
            }
            if (isSystemFolder(libraryPath))
            {
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0027", "EDMS070022");
                return false;
            }
            if (!hasAuthorization(libraryPath))
            {
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0028", libraryPath, "EDMS070023");
                return false;
            }
            return true;
        }
        /// <summary>
        /// アクセス情報登録用ライブラリパスのバリデートを行う
        /// </summary>
        /// <param name="libraryPath">バリデートするパス</param>
        /// <param name="i_owner">MessageBoxのオーナー</param>
        /// <returns>正しい場合はTrue</returns>
        internal bool IsValidLibraryPathForRegist(Object i_owner, string libraryPath)
        {
            // Registration skips the drive type, length and system-folder checks that
            // IsValidLibraryPath performs.
            if (!Directory.Exists(libraryPath))
            {
                CDtAccessInfoUtility.ShowMessageBox(i_owner, "MG_FLV_0238", libraryPath, "EDMS070036");
                return false;
            }
            if (!isValidFolderNameForRegist(i_owner, libraryPath))
            {
                return false;
            }
            if (!hasAuthorization(libraryPath))
            {
                CDtAccessInfoUtility.ShowMessageBox(i_owner, "MG_FLV_0239", libraryPath, "EDMS070038");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 物理ドライブの検証を行う
        /// </summary>
        /// <param name="target">検証する文字列</param>
        /// <returns>検証OKの場合True、そうでない場合False</returns>
        private static bool isValidDrive(string target)
        {
            // UNC paths starting with two backslashes skip the drive test; a local path passes
            // only if its root drive is fixed or network, so a removable drive or CD-ROM fails.
            if (!target.StartsWith(@"\\", StringComparison.OrdinalIgnoreCase))
            {
                if (!((new DriveInfo(Directory.GetDirectoryRoot(target))).DriveType == DriveType.Fixed
                    || (new DriveInfo(Directory.GetDirectoryRoot(target))).DriveType == DriveType.Network))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 禁止文字列が対象項目に含まれていないかどうかのチェック
        /// </summary>
        /// <param name="targetItem">対象項目</param>
        /// <returns>OKの場合True、そうでない場合False</returns>
        private bool isValidFolderName(string targetPath)
        {
            string yen = @"\";

            foreach (string name in NameRestrict)
            {
                // A name matches only as a whole segment, in any case. With "bin", "C:\data\bin\x"
                // fails the first test, "C:\data\bin" fails the EndsWith test, and
                // "C:\data\binary" passes.
                string frontSlashDstPath = yen + name + yen;
                string endSlashDstPath = yen + name;
                if (targetPath.IndexOf(frontSlashDstPath, System.StringComparison.OrdinalIgnoreCase) >= 0 ||
                    targetPath.EndsWith(endSlashDstPath, System.StringComparison.OrdinalIgnoreCase))
                {
                    CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0109", name, "EDMS070024");
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// アクセス情報登録用禁止文字列が対象項目に含まれていないかどうかのチェック
        /// </summary>
        /// <param name="targetItem">対象項目</param>
        /// <param name="i_owner">MessageBoxのオーナー</param>
        /// <returns>OKの場合True、そうでない場合False</returns>
        private bool isValidFolderNameForRegist(Object i_owner, string targetPath)
        {
            string yen = @"\";

            foreach (string name in NameRestrict)
            {
                string frontSlashDstPath = yen + name + yen;
                string endSlashDstPath = yen + name;
                if (targetPath.IndexOf(frontSlashDstPath, System.StringComparison.OrdinalIgnoreCase) >= 0 ||
                    targetPath.EndsWith(endSlashDstPath, System.StringComparison.OrdinalIgnoreCase))
                {
                    // Same segment rule as isValidFolderName; only the message id and owner
                    // differ.
                    CDtAccessInfoUtility.ShowMessageBox(i_owner, "MG_FLV_0240", name, "EDMS070037");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// システムフォルダの検証を行う
        /// </summary>
        /// <param name="target">検証するパス</param>
        /// <returns>システムフォルダの場合True、そうでない場合False</returns>
        private static bool isSystemFolder(string target)
        {
            string systemRoot = System.Environment.GetEnvironmentVariable("SystemRoot");

            // The SystemRoot test is a plain prefix match, so a sibling such as "C:\WindowsData"
            // next to "C:\Windows" is also treated as a system folder.
            if (target.StartsWith(systemRoot, System.StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            // Otherwise the folder counts only if its own System attribute bit is set; parent
            // folders are not checked.
            if ((File.GetAttributes(target) & FileAttributes.System) == FileAttributes.System)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// ファイルパスの長さのチェック
        /// </summary>
        /// <param name="strFilePath">パスの長さを検査する文字列</param>
        /// <returns>チェック結果</returns>
        private static bool isValidatePathLength(string i_path)
        {

            string regex = string.Empty;
            if (i_path.StartsWith(@"\\", StringComparison.OrdinalIgnoreCase) ||
                i_path.StartsWith(@"//", StringComparison.OrdinalIgnoreCase))
            {
                regex = "^file:(.*)";
            }
            else
            {
                regex = "^file:///(.*)";
            }
            int length = Regex.Match(CDtCommonFunctions.ConvertFromLocalPathToCabinetId(i_path), regex, System.Text.RegularExpressions.RegexOptions.IgnoreCase).Result("$1").Length;

            // Exactly 220 characters is still accepted; 221 fails.
            if (length > MAX_LIBRARY_PATH)
            {
                // パス文字列長が最大値を超えている
                return false;
            }

            return true;
        }

        /// <summary>
        /// セキュア機能が有効か調べる
        /// </summary>
        /// <param name="target">調べるパス文字列</param>
        /// <returns>セキュアな場合True、それ以外はFalse</returns>
        private static bool hasAuthorization(string target)
        {
            // ACLが有効か調べる
            // 参照系のチェックはDMSのオブジェクトブラウザ同様にチェックしない
            return CDtDirectoryAccessRights.EnableACL(target);
        }
    }
}
