/*
 * Checks and performs copies between outside paths and fax file items. UploadCheck rejects the
 * upload when the destination is not a file item in the library, when the source is a folder, when
 * source and destination are the same path, or when the target exists without force. It also
 * rejects it when an A-Box destination holds the maximum number of jobs. Upload and Download copy
 * through documentTransferTransaction. Both convert UnauthorizedAccessException into
 * CDtUnauthorizedAccessException naming both locations, and Upload performs none of UploadCheck's
 * checks itself.
 */
using System;

using System.IO;

using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Utility.IwzToolkit.Fax;

using static System.Reflection.MethodBase;

namespace Selnevel.elroVo.DMS.Fax
{
    partial class CDtItemListClient
    {
        #region アップロード
        /// <summary>
        /// アップロード前のパラメータチェック。
        /// UPLOAD JOB が -f オプションなしでジョブが存在した場合のエラーチェック<para />
        ///  ABOXの MAX ジョブ数チェック
        /// </summary>
        /// <param name="i_sourcePath">登録元となるファイルパス</param>
        /// <param name="i_destItem">i_sourcePath をコピーして登録する先のアイテム</param>
        /// <param name="i_force">強制上書きオプション。trueなら同名ファイルがあっても例外出さない。</param>
        /// <exception cref="CDtBadParameterException">i_destItem が Null の場合</exception>
        /// <exception cref="CDtBadParameterException">i_destItem がジョブではない（プロトコル違反の場合）</exception>
        /// <exception cref="CDtBadParameterException">フォルダが i_sourcePath に指定された場合</exception>
        /// <exception cref="CDtBadParameterException">指定アイテムが存在しない場合（引数エラー）</exception>
        /// <exception cref="CDtDMSArgumentException">指定アイテムが存在不正値の場合（i_destItem.Location のＩＤ部(Null/Empty）　</exception>
        /// <exception cref="CDtCannotChangeItemFormatException">変更不可のアイテムの場合（JOB直打ち取得時、要素がなくても取得可能とする、@参照を含まない）</exception>
        /// <exception cref="CDtLocalDuplicatedException">重複するアイテムが存在する。ローカルアイテムの重複ならこっちが先に機能しなければならない</exception>
        /// <exception cref="CDtDuplicatedException">重複するアイテムが存在する場合</exception>
        /// <exception cref="CDtNoSpaceException">ハードディスクの容量不足</exception>
        /// <exception cref="CDtUnauthorizedAccessException">不手際でアイテムが存在しない。またはアクセス権限がない。壊れている等エラー時に発生する。</exception>
        /// <exception cref="CDtLocalUnauthorizedAccessException">ＯＳの権限エラーで登録不能な場合</exception>
        /// <exception cref="CDtDirectoryPostableException">ディレクトリにある IFW　要素が ABOX パスの最大値を超える場合（JOBによる登録）</exception>
        internal void UploadCheck(string i_sourcePath, CDtItem i_destItem, bool i_force)
        {
            // Only FILE items inside the library pass, so a folder or UNKNOWN destination is
            // rejected before the disk is examined.
            checkParameterUploadDownload(i_destItem);
            if (Directory.Exists(i_sourcePath))
            {
                throw CDtArgumentException.NewInstance("Folder has specified as i_sourcePath.");
            }
            string destPath = CDtItemTransfer.GetAbsoluteFilePath(i_destItem.Location);
            // PathEquals stops a file from being copied onto itself; this applies even when
            // i_force is true.
            if (CDtItemFax.PathEquals(i_sourcePath, destPath))
            {
                throw CDtArgumentException.NewInstance("Upload source path was equal to destination path. i_sourcePath=" + i_sourcePath + ", i_destItem.Location=" + i_destItem.Location);
            }
            // Force skips only the existence test; the A-Box job count below is still enforced.
            if (!i_force)
            {
                if (FileExists(destPath))
                {
                    throw CDtLocalDuplicatedException.NewInstance("Upload target path already exists. i_sourcePath=" + i_sourcePath + ", i_destItem.Location=" + i_destItem.Location, destPath);
                }
            }
            //A-Box のジョブ登録数のエラーチェック
            if (m_libSetting.IsABox)
            {
                // The check throws as soon as the count from GetDestItemCount reaches
                // ABOX_FAX_ITEM_MAX_COUNT, not only when it exceeds it, so an upload into a
                // destination already at the limit is refused.
                int jobCount = CDtDotNetIoApiWrapper.GetDestItemCount(destPath);
                if (jobCount >= CDtLibrarySettings.ABOX_FAX_ITEM_MAX_COUNT)
                {
                    throw CDtLocalUnauthorizedAccessException.NewInstance("FaxItem max count over on ABOX.", null, jobCount);
                }
            }
        }

        /// <summary>
        /// アップロードを行う。
        /// </summary>
        /// <param name="i_sourcePath">送信元</param>
        /// <param name="i_destItem">送信先のアイテム</param>
        /// <param name="i_force">強制上書きオプション。trueなら同名ファイルがあっても例外出さない。</param>
        /// <exception cref="CDtUnauthorizedAccessException">不手際でアイテムが存在しない。またはアクセス権限がない。壊れている等エラー時に発生する。</exception>
        internal void Upload(string i_sourcePath, CDtItem i_destItem, bool i_force)
        {
            string destPath = CDtItemTransfer.GetAbsoluteFilePath(i_destItem.Location);
            // Only UnauthorizedAccessException is wrapped; other exceptions from the transfer
            // propagate unchanged.
            try
            {
                documentTransferTransaction(i_sourcePath, destPath, i_force, true);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw CDtUnauthorizedAccessException.NewInstance("It failed in the filesystem operation due to the problem of the access authority. i_destItem.Location=" + i_destItem.Location + ", i_sourcePath=" + i_sourcePath, ex);
            }
        }
        #endregion
        #region ダウンロード
        /// <summary>
        /// Upload / Download のパラメータチェック。
        /// </summary>
        /// <param name="i_Item">チェック対象のアイテム</param>
        /// <exception cref="CDtArgumentException">アイテムがファイルではない場合</exception>
        private void checkParameterUploadDownload(CDtItem i_Item)
        {
            // Location validation runs before the type test, so a bad location is reported ahead
            // of a wrong type.
            CDtArgumentValidator.ValidateItemLocation(m_libSetting, i_Item);
            if (i_Item.FileType != DtItemType.FILE)
            {
                throw CDtArgumentException.NewInstance("Method parameter is illegal. i_Item.FileType=" + i_Item.FileType);
            }
        }

        /// <summary>
        /// ダウンロードのプロトコル遷移先の実装。
        /// </summary>
        internal void Download(CDtItem i_sourceItem, string i_destPath, bool i_force)
        {
            checkParameterUploadDownload(i_sourceItem);
            string sourcePath = CDtItemTransfer.GetAbsoluteFilePath(i_sourceItem.Location);
            // Unlike UploadCheck, a folder at the source raises CDtUnauthorizedAccessException
            // here. Equal source and destination paths are refused only when i_force is false.
            if (Directory.Exists(sourcePath))
            {
                throw CDtUnauthorizedAccessException.NewInstance("Folder has specified as i_sourceItem.");
            }
            if (CDtItemFax.PathEquals(sourcePath, i_destPath) && !i_force)
            {
                throw CDtDuplicatedException.NewInstance("Download source path was equal to destination path. i_destPath=" + i_destPath + ", i_sourceItem.Location=" + i_sourceItem.Location);
            }
            try
            {
                documentTransferTransaction(sourcePath, i_destPath, i_force, true);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw CDtUnauthorizedAccessException.NewInstance("It failed in the filesystem operation due to the problem of the access authority. i_sourceItem.Location=" + i_sourceItem.Location + ", i_destPath=" + i_destPath, ex);
            }
        }
        #endregion
    }
}
