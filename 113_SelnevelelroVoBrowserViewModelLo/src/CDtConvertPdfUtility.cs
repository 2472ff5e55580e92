/*
 * Creates uniquely named working folders under a given base folder and removes them again.
 * GetUniqueFolderPath first makes sure the base folder exists. It then keeps drawing random
 * numeric names until one is not yet a directory, and creates that folder. DeleteSubFolder clears
 * every immediate subfolder of a base folder, while DeleteSpecifiedFolder clears only the
 * subfolders that contain one of the listed paths; both hand each subfolder to
 * CDtBrowserUtility.DeleteTempFolder. FILE_PATH_MAX_LENGTH is passed as the path length limit by
 * callers that build a file path inside such a folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Globalization;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// Pdf変換全般の中で静的な変数や関数を持つクラス
    /// </summary>
    public static class CDtConvertPdfUtility
    {

        /// <summary>
        /// ディレクトリのフルパスの最大値
        /// </summary>
        public static readonly int FILE_PATH_MAX_LENGTH = 258;

        /// <summary>
        /// 一時ファイルを生成する.
        /// </summary>
        /// <param name="i_tempFolderPath">一時ファイル作成用の位置（フォルダ)</param>
        /// <returns>ユニークなフォルダパス</returns>
        public static string GetUniqueFolderPath( string i_tempFolderPath )
        {
            // The base folder is created before the name search so that the new subfolder can be
            // created directly inside it.
            return createUniqueFolder( getTempFolderPath( i_tempFolderPath ) );
        }

        /// <summary>
        /// 一時ファイルを削除する.
        /// </summary>
        /// <param name="i_deleteFile">削除対象ファイル</param>
        public static void DeleteTempFile( string i_deleteFile )
        {
            try
            {
                File.Delete( i_deleteFile );
            }
            catch ( Exception ex )
            {
                // Failures are only logged, so a file that cannot be deleted stays in place and
                // the caller carries on without an error.
                CDtDefines.Logger.LogErrorException( ex );
            }
        }

        /// <summary>
        /// 一時ファイル用サブフォルダを削除する
        /// </summary>
        /// <param name="i_folderPath">一時ファイルフォルダ</param>
        public static void DeleteSubFolder( string i_folderPath )
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );

                // A missing base folder means there is nothing to clear, so the method returns
                // without error.
                if ( ( Directory.Exists( i_folderPath ) == false ) )
                {
                    return;
                }

                // Only directories are listed, so files lying directly in the base folder are left
                // untouched. Exceptions from listing or deleting are not caught here and reach the
                // caller after the end log is written.
                string[] subFolderArray = Directory.GetDirectories( i_folderPath );

                foreach ( string subFolder in subFolderArray )
                {
                    CDtBrowserUtility.DeleteTempFolder( subFolder );
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
            }
        }

        /// <summary>
        /// 指定パスのファイルフォルダを削除する
        /// </summary>
        /// <param name="i_folderPath">一時ファイルフォルダ</param>
        /// <param name="i_deleteFileList">削除対象ファイルのパス</param>
        public static void DeleteSpecifiedFolder( string i_folderPath, IList<string> i_deleteFileList )
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );

                // A missing folder or a null list both end the call with nothing deleted.
                if ( ( Directory.Exists( i_folderPath ) == false ) || ( i_deleteFileList == null ) )
                {
                    return;
                }

                string[] subFolderArray = Directory.GetDirectories( i_folderPath );

                foreach ( string subFolder in i_deleteFileList )
                {
                    foreach ( string folderName in subFolderArray )
                    {
                        // A listed path selects the first subfolder whose full path is a
                        // case-insensitive prefix of it; e.g. an entry "...\T\123\a.pdf" with
                        // subfolder "...\T\123" deletes "...\T\123".
                        if ( subFolder.StartsWith( folderName, StringComparison.OrdinalIgnoreCase ) == true )
                        {
                            CDtBrowserUtility.DeleteTempFolder( folderName );
                            // Stopping the inner loop here means at most one subfolder is deleted
                            // per listed path.
                            break;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
            }
        }

        #region private

        /// <summary>
        /// TEMPパスを取得
        /// </summary>
        /// <param name="i_tempFolderPath">一時ファイル作成用の位置（フォルダ)</param>
        /// <returns>パス</returns>
        private static string getTempFolderPath( string i_tempFolderPath )
        {
            if ( !Directory.Exists( i_tempFolderPath ) )
            {
                CDtDefines.Logger.LogComment( 15U, "CreateDirectory:{0} at {1}", i_tempFolderPath, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
                Directory.CreateDirectory( i_tempFolderPath );
            }
            return i_tempFolderPath;
        }

        /// <summary>
        /// 重複しない一時ファイル名を生成する.
        /// </summary>
        /// <param name="i_folderPath">フォルダのパス</param>
        /// <returns>重複排除ファイル名</returns>
        private static string createUniqueFolder( string i_folderPath )
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
                string subFolder = null;
                string uniqueFolderPath = null;
                bool exists = false;
                var rand = new Random();
                while ( !exists )
                {
                    // Next(999999999) yields 0 to 999999998, formatted with the invariant culture
                    // so the name is plain digits; e.g. 48213 becomes folder "48213".
                    subFolder = rand.Next( 999999999 ).ToString( CultureInfo.InvariantCulture );
                    uniqueFolderPath = i_folderPath + Path.DirectorySeparatorChar + subFolder;
                    // The flag is true once the candidate path is free, which ends the loop; there
                    // is no limit on the number of attempts.
                    exists = ( !Directory.Exists( uniqueFolderPath ) );
                }

                // The directory is created only if it is still absent at this point.
                if ( ( Directory.Exists( uniqueFolderPath ) == false ) )
                {
                    //  一時作業用フォルダ作成
                    CDtDefines.Logger.LogComment( 15U, "CreateDirectory:{0} at {1}", uniqueFolderPath, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
                    Directory.CreateDirectory( uniqueFolderPath );
                }

                // The returned path is base folder, separator and digits, with no trailing
                // separator.
                return uniqueFolderPath;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
            }
        }

        #endregion
    }
}
