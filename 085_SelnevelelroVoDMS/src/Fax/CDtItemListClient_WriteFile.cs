/*
 * Creates folders and holds helpers shared by the other parts of the class. The helpers resolve an
 * item's direct path, check directory attributes during listing, parse the paging key and log
 * exceptions that are swallowed. CreateFolder refuses any path already taken by a file or a
 * directory before it creates the folder.
 */
using System;

using static System.Reflection.MethodBase;
using System.IO;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility.IwzToolkit.Fax;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DMS.Fax
{
    partial class CDtItemListClient
    {
        #region 新規フォルダ作成
        /// <summary>
        /// 新規フォルダ作成。
        /// </summary>
        /// <param name="i_newItem">作成のもととなるアイテム</param>
        /// <exception cref="CDtBadParameterException">不手際により i_item （id含む)　に変な値をコアから入力で渡した場合</exception>
        /// <exception cref="CDtUnauthorizedAccessException">不手際でアイテムが存在しない。またはアクセス権限がない。ファイルが壊れている場合</exception>
        /// <exception cref="CDtLocalDuplicatedException">すでに存在するディレクトリを再度作ろうとした場合</exception>
        /// <exception cref="CDtLocalUnauthorizedAccessException">ディスク容量とか、どうしようもない種別のエラー</exception>
        internal void CreateFolder(CDtItem i_newItem)
        {
            CDtArgumentValidator.ValidateItemLocation(m_libSetting, i_newItem);
            string destPath = CDtItemTransfer.GetAbsoluteFilePath(i_newItem.Location);

            // Both Directory and File are checked because an existing file with the same name also
            // blocks creation; the check and the creation are separate steps.
            if (Directory.Exists(destPath) || File.Exists(destPath))
            {
                throw CDtLocalDuplicatedException.NewInstance("Destination directory or file already exists. destinationPath=" + destPath, destPath);
            }
            DirectoryCreateDirectoryWrap(destPath);
        }
        #endregion

        #region その他使用インスタンス式
        /// <summary>
        /// プロトコル遷移先でのダイレクトアドレス値指定を取得する。
        ///  取得が必要なケース（空文字を返す可能性があるメソッド）<para />
        ///  1  Coreでプロトコルジョブを作る際に参照/非参照がついてuploadされる場合<para />
        ///  2  Coreがdownload読み込み失敗などの場合<para />
        /// </summary>
        /// <param name="i_item">アイテム</param>
        internal static string GetDirectReferencePath(CDtItem i_item)
        {
            // A stored encoded absolute location is returned as it is. Otherwise the path is
            // rebuilt from Location and its separators are converted by ReplaceEnFromSlash.
            string absLocationBytes = i_item.EncodedAbsLocation;
            if (!string.IsNullOrEmpty(absLocationBytes))
            {
                return absLocationBytes;
            }
            string pathLocation = CDtItemTransfer.GetAbsoluteFilePath(i_item.Location);
            return CDtCommonFunctions.ReplaceEnFromSlash(pathLocation);
        }

        /// <summary>
        /// Used by filterDirectory during listing. It returns false when the attribute check fails
        /// or the path is too long (the latter is logged), and the directory is then left out.
        /// </summary>
        internal static bool EnableDirectory(CDtDirectoryInfo i_dirInfo)
        {
            try
            {
                if (!CDtDirectoryAccessRightsLocal.EnableAttributes(i_dirInfo.FullName))
                {
                    return false;
                }
            }
            catch (PathTooLongException ignore)
            {
                LogIgnoreException(ignore);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Parses the key with the invariant culture. For example, "25" gives 25, while "-3" and
        /// "abc" give 0, and Convert turns null into 0. Text beyond the int range raises
        /// OverflowException, which this catch does not handle.
        /// </summary>
        internal static int GetPagingKey(string i_pagingKey)
        {
            int skipCount = 0;
            try
            {
                skipCount = Convert.ToInt32(i_pagingKey, System.Globalization.CultureInfo.InvariantCulture);
                if (skipCount < 0)
                {
                    skipCount = 0;
                }
            }
            catch (FormatException)
            {
                skipCount = 0;
            }
            return skipCount;
        }

        /// <summary>
        /// 例外無視 Exception のログ取得
        /// </summary>
        /// <param name="i_ignore">無視状態 Exception</param>
        internal static void LogIgnoreException(System.Exception i_ignore)
        {
            // Writes the exception's type name and message. The method name comes from
            // GetCurrentMethod, which names this logging method itself rather than its caller.
            CDtDotNetIoApiWrapper.s_logger.LogComment(2u,
                            "Ignore Exception : method={0} : ex={1} : message={2}",
                            new object[]{
                                GetCurrentMethod().Name,
                                i_ignore.GetType().Name,
                                i_ignore.Message
                            });
        }
        #endregion
    }
}
