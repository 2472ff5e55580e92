/*
 * Writes property updates for a fax file into its side files. updateIwzFile picks which side files
 * to touch. Outside an upload, when the update side file already exists, only that file is opened,
 * after it is copied to a backup stream. Otherwise all three side files are opened and saved with
 * the create flag set. updateIwzFileEngine routes each property to one side file and saves every
 * file that was opened. On failure the backup is moved back over the update file, and on success
 * the backup is removed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Utility.IwzToolkit.Fax;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.DMS.Fax
{
    partial class CDtItemListClient
    {
        #region Ⅰ／Ｏ依存しない子メソッド群
        /// <summary>
        /// UpdateItemProperties用：必要に応じて打てる子メソッド。
        /// </summary>
        /// <param name="i_item">アイテム</param>
        /// <exception cref="CDtDMSArgumentException">不手際により i_item （id含む)　 or i_properties に変な値をコアから入力で渡した場合</exception>
        /// <exception cref="CDtUnauthorizedAccessException">不手際でアイテムが存在しない。またはアクセス権限がない。IWVファイルが壊れている場合</exception>
        /// <exception cref="CDtNoSpaceException">ハードディスクの容量不足</exception>
        /// <exception cref="CDtDirectoryPostableException">ディレクトリにある IWF　要素が ABOX パスの最大値を超える場合（JOBによる登録）</exception>
        private void updateIwzFile(CDtItem i_item, CDtItem i_targetItem, IList<CDtItemProperty> i_properties, bool i_isUpload)
        {
            // getItemTypeIfUnknown probes the disk only for UNKNOWN and otherwise returns the set
            // type. Folders, libraries and missing paths therefore return here with nothing
            // written.
            if (getItemTypeIfUnknown(i_item) != DtItemType.FILE)
            {
                return;
            }
            if (i_properties == null || i_properties.Count == 0)
            {
                return;
            }

            // The three side-file paths are all derived from the main file's absolute path by the
            // toolkit classes.
            string targetFile = CDtItemTransfer.GetAbsoluteFilePath(i_targetItem.Location);
            string targetIwzFile = CDtFaxIwz.MakeIwzPathString(targetFile);
            string targetIwzlFile = CDtFaxListIwz.MakeIwzPathString(targetFile);
            string targetIwzuFile = CDtFaxUpdateIwz.MakeIwzPathString(targetFile);

            // backupFile stays empty unless the update-only branch runs; the restore step below is
            // skipped when it is empty.
            string backupFile = string.Empty;

            CDtFaxIwz targetIwzInfo = null;
            CDtFaxListIwz targetIwzlInfo = null;
            CDtFaxUpdateIwz targetIwzuInfo = null;

            bool iwzOriginal = false;
            bool iwzu = FileExists(targetIwzuFile);

            // The single & evaluates both operands, but iwzu is already computed, so this acts as
            // a plain AND. In this branch iwzOriginal stays false, so the engine receives null for
            // the main and list files and saves without the create flag.
            if (!i_isUpload & iwzu)
            {
                try
                {
                    // The current update file is copied into a stream obtained from
                    // GetRandomFileStream, and that stream's name is kept as the backup path. The
                    // copy is taken before the file is opened for writing so it can be restored if
                    // saving fails.
                    CIwFileStreamData readStream = GetRandomFileStream(targetIwzuFile);
                    backupFile = readStream.Name;
                    if (!StreamCopyWrap(targetIwzuFile, backupFile, readStream.FileStream) && readStream != null)
                    {
                        readStream.FileStream.Dispose();
                    }
                    targetIwzuInfo = new CDtFaxUpdateIwz(targetIwzuFile, GetType());
                }
                catch (System.Exception)
                {
                    // If taking the backup or opening the file fails, the partial backup is
                    // deleted. Errors from that delete are logged, and the original exception is
                    // rethrown unchanged.
                    try
                    {
                        FileDeleteIgnoreException(backupFile);
                    }
                    catch (System.Exception ignoreE)
                    {
                        LogIgnoreException(ignoreE);
                    }
                    throw;
                }
            }
            else
            {
                // For uploads, or when no update file exists yet, all three side files are opened
                // and saved with the create flag set, and no backup is taken.
                iwzOriginal = true;
                targetIwzInfo = new CDtFaxIwz(targetIwzFile, GetType());
                targetIwzlInfo = new CDtFaxListIwz(targetIwzlFile, GetType());
                targetIwzuInfo = new CDtFaxUpdateIwz(targetIwzuFile, GetType());
            }
            try
            {
                updateIwzFileEngine(i_properties, targetIwzInfo, targetIwzlInfo, targetIwzuInfo, iwzOriginal);
            }
            catch (System.Exception)
            {
                // On a failed save, the backup, if any, is moved back over the update file. Only
                // DMS exceptions from that restore are logged and swallowed, and the original
                // exception is then rethrown.
                try
                {
                    if (!string.IsNullOrEmpty(backupFile))
                    {
                        FileRepairMoveIgnoreException(backupFile, targetIwzuFile, true);
                    }
                }
                catch (CDtDMSException ignoreE)
                {
                    LogIgnoreException(ignoreE);
                }
                throw;
            }
            try
            {
                // After a successful save the backup is deleted. A failure there is logged rather
                // than raised because the update itself has already succeeded.
                FileDeleteIgnoreException(backupFile);
            }
            catch (System.Exception ignoreE)
            {
                LogIgnoreException(ignoreE);
            }
        }

        /// <summary>
        /// 差分情報ファイルを使用して、ジョブに対してプロパティを差し替える。 
        /// </summary>
        /// <param name="i_properties">セットされるプロパティリスト</param>
        /// <param name="i_targetIwzFile">規約上の ＩＷＰファイル</param>
        /// <param name="i_targetIwzlFile">規約上の ＩＷＰｌファイル</param>
        /// <param name="i_targetIwzuFile">規約上の ＩＷＰｕファイル</param>
        /// <param name="i_isCreate">作成要求か（通常は UPLOAD = create）</param>
        /// <exception cref="CDtBadParameterException">不手際により プロパティリストに変な値をコアから入力で渡した場合</exception>
        /// <exception cref="CDtUnauthorizedAccessException">ファイルが壊れている場合</exception>
        /// <exception cref="CDtDirectoryPostableException">ジョブにある IWF 要素が ABOX パスの最大値を超える場合</exception>
        private static void updateIwzFileEngine(
            IList<CDtItemProperty> i_properties, CDtFaxIwz i_targetIwzFile, CDtFaxListIwz i_targetIwzlFile, CDtFaxUpdateIwz i_targetIwzuFile, bool i_isCreate)
        {
            // A bucket list is created only for a side file that was opened. Properties routed to
            // an absent file are therefore silently dropped.
            IList<CDtItemProperty> iwzColl = null;
            IList<CDtItemProperty> iwzlColl = null;
            IList<CDtItemProperty> iwzuColl = null;
            if (i_targetIwzFile != null)
            {
                iwzColl = new Collection<CDtItemProperty>();
            }
            if (i_targetIwzlFile != null)
            {
                iwzlColl = new Collection<CDtItemProperty>();
            }
            if (i_targetIwzuFile != null)
            {
                iwzuColl = new Collection<CDtItemProperty>();
            }
            // Routing order: name and leaf-name are skipped. Next comes the update-file test,
            // whose second argument is true when no main file was opened. Then the list-file test
            // runs on the property format, and everything else goes to the main file. The first
            // match wins, so each property lands in at most one file.
            foreach (CDtItemProperty prop in i_properties)
            {
                if (prop.Item == "Selnevel.elroVo.Name" || prop.Item == "Selnevel.elroVo.FileLeafName")
                {
                    continue;
                }
                else if (CDtFaxUpdateIwz.IsTargetProperty(prop.Item, i_targetIwzFile == null))
                {
                    if (iwzuColl != null)
                    {
                        iwzuColl.Add(prop);
                    }
                }
                else if (CDtFaxListIwz.IsTargetProperty(prop.Format))
                {
                    if (iwzlColl != null)
                    {
                        iwzlColl.Add(prop);
                    }
                }
                else
                {
                    if (iwzColl != null)
                    {
                        iwzColl.Add(prop);
                    }
                }
            }
            // Files are saved in the order main, list, update. A failure stops the later saves and
            // propagates, leaving earlier saves as written.
            if (i_targetIwzFile != null)
            {
                try
                {
                    i_targetIwzFile.Save(iwzColl, i_isCreate);
                }
                catch (System.Exception)
                {
                    throw;
                }
            }
            if (i_targetIwzlFile != null)
            {
                try
                {
                    i_targetIwzlFile.Save(iwzlColl, i_isCreate);
                }
                catch (System.Exception)
                {
                    throw;
                }
            }
            if (i_targetIwzuFile != null)
            {
                try
                {
                    i_targetIwzuFile.Save(iwzuColl, i_isCreate);
                }
                catch (System.Exception)
                {
                    throw;
                }
            }

        }
        #endregion
    }
}
