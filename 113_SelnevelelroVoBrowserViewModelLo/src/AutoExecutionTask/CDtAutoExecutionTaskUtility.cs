/*
 * Path helpers for auto-execution tasks. They combine a folder and a file name in either
 * local-path or url(local) form, check a full path against a cabinet's naming restrictions, and
 * pick an output file name that does not collide with an existing file.
 */
using System;
using System.Globalization;
using System.IO;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Utility;

namespace Selnevel.elroVo.Browser.ViewModel.Logic.AutoExecutionTask
{
    using CDtTextMaxLengthOverException = Selnevel.elroVo.Browser.Common.CDtTextMaxLengthOverException;
    using CDtAddressMaxLengthOverException = Selnevel.elroVo.Browser.Common.CDtAddressMaxLengthOverException;
    /// <summary>
    /// 自動実行処理ユーティリティ
    /// </summary>
    public static class CDtAutoExecutionTaskUtility
    {
        /// <summary>
        /// パスの結合
        /// </summary>
        /// <param name="i_folderPath">フォルダパス(url(local)形式)</param>
        /// <param name="i_fileName">ファイル名</param>
        /// <returns>結合したパス</returns>
        public static string CombinePath(string i_folderPath, string i_fileName)
        {
            string combinePath = Path.Combine(i_folderPath, i_fileName);
            // A folder given as a well-formed URI string is converted to a local path, combined,
            // and converted back to a location. Any other input is combined with plain
            // Path.Combine.
            if(Uri.IsWellFormedUriString(i_folderPath, UriKind.RelativeOrAbsolute))
            {
                combinePath = CDtAbstractItemWrapperHelper.ConvertToLocation(Path.Combine(CDtAbstractItemWrapperHelper.ConvertToLocalPath(i_folderPath), i_fileName));
            }

            return combinePath;
        }

        /// <summary>
        /// パスのバリデーション
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_fullPath">パス</param>
        /// <returns>制限内パスならTrue、制限外ならFalse</returns>
        public static bool ValidateFilePath(CDtCabinet i_cabinet, string i_fullPath)
        {
            string folderPath = Path.GetDirectoryName(i_fullPath);
            // The full path is split into folder and name, so that the overload below can check
            // the name on its own.
            string fileName = Path.GetFileName(i_fullPath);

            return ValidateFilePath(i_cabinet, folderPath, fileName);
        }

        /// <summary>
        /// パスのバリデーション
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_folderPath">パス</param>
        /// <param name="i_fileName">ファイル名</param>
        /// <returns>制限内パスならTrue、制限外ならFalse</returns>
        public static bool ValidateFilePath(CDtCabinet i_cabinet, string i_folderPath, string i_fileName)
        {
            bool isValide = true;

            try
            {
                string fullPath = CDtAutoExecutionTaskUtility.CombinePath(i_folderPath, i_fileName);
                // A null cabinet passes null restriction data. Each of the three caught exceptions
                // turns into false, and any other exception propagates to the caller.
                CDtRestrictDataHelper.FileNameCheck(i_cabinet?.RestrictData, i_fileName, fullPath);
            }
            catch (CDtInvalidItemNameException) 
            {
                isValide = false;
            }
            catch (CDtTextMaxLengthOverException)
            {
                isValide = false;
            }
            catch (CDtAddressMaxLengthOverException)
            {
                isValide = false;
            }

            return isValide;
        }

        /// <summary>
        /// ローカルファイルの保存時、ファイル名が被らないようにパスの変更
        /// </summary>
        /// <para>
        /// 存在しないファイルに関してはパスの変更は無し
        /// </para>
        /// <param name="i_filePath">ファイルパス</param>
        /// <returns>変更後のファイルパス</returns>
        public static string FixOutputLocalFilePath(string i_filePath)
        {
            string fixedPath = i_filePath;
            // A path that does not exist is returned unchanged.
            if (File.Exists(i_filePath))
            {
                string fileExtension = Path.GetExtension(i_filePath);
                string fileNameWithoutExtension = Path.Combine(Path.GetDirectoryName(i_filePath), Path.GetFileNameWithoutExtension(i_filePath));
                // The counter is incremented before the first candidate name is formatted, so the
                // first alternative is " (2)". For example, if "out\scan.pdf" exists, "out\scan
                // (2).pdf" is tried next, then "(3)", and so on until a free name is found.
                int count = 1;
                while (File.Exists(fixedPath))
                {
                    count++;
                    fixedPath = string.Format(CultureInfo.CurrentCulture, "{0} ({1}){2}", fileNameWithoutExtension, count, fileExtension);
                }
            }

            return fixedPath;
        }
    }
}
