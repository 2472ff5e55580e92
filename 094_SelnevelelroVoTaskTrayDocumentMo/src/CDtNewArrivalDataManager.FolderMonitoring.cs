/*
 * Scans monitored folders and auto-execution folders in a document store through a
 * protocol-handler wrapper, and reconciles each listing against saved state. monitorFolder
 * compares the listing with two sources: the in-memory new-arrival collection and the saved
 * monitor-file records. It sorts each document into new, updated or unchanged, then fills the
 * shared insert and remove lists and raises the change and icon-notify flags. Finally it hands the
 * records to setEmphasisFiles and the folder to updateItems. The auto-execution methods take or
 * check folder locks and register newly seen files as not executed. They also drop records for
 * files that have disappeared, turn files left executing into errors at start, and pass pending
 * files to notifyAutoExecutionTaskManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.SystemSettings;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionFilesManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.Common;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorFilesManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;
using Selnevel.elroVo.TaskTray.Utility;
namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <summary>
    /// 新着データの監視管理クラス
    /// </summary>
    internal sealed partial class CDtNewArrivalDataManager : IDisposable
    {
        /// <summary>
        /// 指定したフォルダを監視します。
        /// </summary>
        /// <param name="folderPath">監視対象のフォルダパス。</param>
        /// <param name="cabinetPath">キャビネット名。</param>
        /// <returns>監視に成功したらtrue、失敗したらfalse。</returns>
        /// <exception cref="Selnevel.elroVo.TaskTray.Utility.CDtBaseXmlLoadException">XMLのロードに失敗しました。</exception>
        private bool monitorFolder(
            string folderPath,
            string cabinetPath,
            DtNewArrivalUpdateDataTypes i_newArrivalDataType)
        {
            CDtDefines.Logger.LogFunctionStart(
                $"{this.GetType().Name}.{CIwLogger.GetMethodName()}",
                null);

            // Becomes true only when at least one document is inserted or moved to the top. A scan
            // that finds nothing new still returns false, even though it succeeded.
            bool monitored = false;
            // Set only when the folder has no entry in m_newArrivalCollection. It is passed to
            // updateItems so that the folder entry is handled as new there.
            bool createFolderItemFlag = false;
            // Counts skipped items so that updateItems gets only the supported ones. For example,
            // 10 listed items with 3 unsupported give 10 - 3 = 7.
            int notSupportedItemCount = 0;
            // Filled lazily on the first supported item. An empty or all-unsupported folder
            // therefore never reads the saved monitor records.
            IList<CDtMonitorFileItem> monitorFiles = null;
            CDtMonitorFileItem monitorFile = null;
            // Collects one monitor record for every supported item, whether it changed or not.
            // setEmphasisFiles saves the whole list at the end of the scan.
            List<CDtMonitorFileItem> nowMonitorItemList = new List<CDtMonitorFileItem>();
            // Receives log items only for documents reported as new or updated. Entries that are
            // merely refreshed or recreated add nothing here.
            ArrayList logItemList = new ArrayList();
            // Taken once, so every log item created in this scan carries the same timestamp.
            DateTime now = DateTime.Now;

            // ProtocolHandler 取得
            CDtProtocolHandlerWrapper wrapper =
                getProtocolHandlerWrapper(cabinetPath);

            // Without a wrapper for the cabinet, the folder goes straight to the failed-folder
            // handling in the else branch below.
            if (wrapper != null)
            {
                try
                {
                    // キャビネット未接続の場合は接続
                    if (!wrapper.Connected)
                    {
                        // 接続に失敗したら成功ではない
                        if (wrapper.Connect(cabinetPath) == null)
                        {
                            // The result of setNewFailedFolderList becomes this method's result.
                            // This is the same for every connection or listing failure.
                            return this.setNewFailedFolderList(folderPath, cabinetPath);
                        }
                    }

                    // フォルダの全ファイル取得
                    IList<CDtItem> dmsFileItemList = null;
                    // A null listing counts as a failure of the folder. An empty listing does not:
                    // it flows through and removes every existing entry.
                    dmsFileItemList = wrapper.GetItemList(folderPath);
                    // The sharing flag gates update detection below. Changes to known documents
                    // are only reported as updates on sharing cabinets.
                    bool isSharingCabinet = checkSharingCabinet(wrapper, cabinetPath, folderPath);

                    if (dmsFileItemList == null)
                    {
                        return this.setNewFailedFolderList(folderPath, cabinetPath);
                    }

                    // Errors in this block are only logged. The scan then continues with the
                    // listing already fetched.
                    try
                    {
                        CDtMonitorTarget monitorTarget = CDtMoniTargetHandlerManager.Instance.GetMonitorTarget(
                            cabinetPath, folderPath);
                        // For targets with the fax setting, the scan stops early. If the target is
                        // not initialized, the folder is marked failed. If it is initialized but
                        // not monitoring, the method returns true without touching the collection.
                        if (monitorTarget != null && monitorTarget.IsSeitonFaxSetting)
                        {
                            if (monitorTarget.IsSeitonFaxInitialized == false)
                            {
                                return this.setNewFailedFolderList(
                                    folderPath, cabinetPath);
                            }
                            else if (monitorTarget.IsMonitoring == false)
                            {
                                return true;
                            }
                        }

                        // When the target allows event monitoring, the worker runs synchronously
                        // here. This happens before the listing is compared with the collection.
                        if (CDtUpdateItemEventBusinessWorker.CanEventMonitoring(monitorTarget))
                        {
                            CDtUpdateItemEventBusinessWorker.RunWorkerSync(
                            true, folderPath, cabinetPath);
                        }
                    }
                    catch (Exception ex)
                    {
                        CDtDefines.Logger.LogErrorException(ex);
                    }

                    // コレクションからフォルダを取得（なければ作成）
                    CDtNewArrivalFolderData folderData = null;
                    // The folder lookup ignores case, so a path differing only in letter case
                    // reuses the existing entry.
                    foreach (CDtNewArrivalFolderData data in this.m_newArrivalCollection)
                    {
                        if (folderPath.Equals(
                            data.FolderPath, StringComparison.OrdinalIgnoreCase))
                        {
                            folderData = data;
                            break;
                        }
                    }
                    if (folderData == null)
                    {
                        // A new folder entry is named after the last path segment. It is not added
                        // to the collection here; it is handed to updateItems together with
                        // createFolderItemFlag.
                        folderData = new CDtNewArrivalFolderData(
                            Path.GetFileName(folderPath),
                            DtNewArrivalFolderTypes.MonitoringFolder,
                            folderPath);
                        createFolderItemFlag = true;
                    }

                    // コレクションから不要なファイルリストを生成
                    ArrayList needDeleteList = new ArrayList(folderData.Children);

                    // ファイルリストをクリア
                    this.m_insertItemList = new List<CDtNewArrivalDocumentData>();
                    this.m_removeItemList = new List<CDtNewArrivalDocumentData>();
                    // Only a List<CDtItem> can be sorted in place. Any other IList implementation
                    // ends the scan with false before the shared lists are filled.
                    List<CDtItem> fileItemList = dmsFileItemList as List<CDtItem>;
                    if (fileItemList == null)
                    {
                        return false;
                    }

                    // ファイル一覧を並べ替える。
                    if (wrapper.IsTherefore)
                    {
                        // The sort order depends on the store type. Each hit below is inserted at
                        // index 0, so the insert list ends up in reverse processing order. For
                        // example, items processed as A, B, C leave the list as C, B, A.
                        fileItemList.Sort(categoryFileItemListComparision);
                    }
                    else
                    {
                        fileItemList.Sort(cabinetFileItemListComparision);
                    }

                    foreach (CDtItem item in fileItemList)
                    {
                        // Checked before each item, so disposal stops the scan with false and no
                        // summary is sent to setEmphasisFiles or updateItems.
                        if (this.m_disposing)
                        {
                            return false;
                        }

                        // フォルダとオーディオファイルとドキュメントファイル以外は除外する。
                        if (isNotSupportItem(item))
                        {
                            // Unsupported items get no monitor record and no collection entry.
                            // They are only counted here.
                            notSupportedItemCount++;
                            continue;
                        }
                        // 監視対象ファイルだけ取り出す。
                        else
                        {
                            // 同じデータがあるか判断
                            CDtNewArrivalDocumentData newArrivalData = null;
                            foreach (
                                CDtNewArrivalDocumentData data in folderData.Children)
                            {
                                // The name comparison is case-sensitive, unlike the folder lookup.
                                // An entry whose name differs only in case is treated as a
                                // different document.
                                if (data.Name.Equals(item.FileLeafName))
                                {
                                    newArrivalData = data;
                                    // needDeleteList was built from the folder's children before
                                    // the loop. Removing each match leaves only the entries whose
                                    // documents are no longer listed.
                                    needDeleteList.Remove(newArrivalData);
                                    break;
                                }
                            }

                            if (monitorFiles == null)
                            {
                                // On the event-monitoring thread the saved records are not read.
                                // Every item then has no matching record and takes the "not in
                                // monitor file" branches: known entries rebuild their flags from
                                // DocumentType, and unknown documents are reported as new unread
                                // ones.
                                if (i_newArrivalDataType.Equals(DtNewArrivalUpdateDataTypes.EventMonitoringThread))
                                {
                                    monitorFiles = new List<CDtMonitorFileItem>();
                                }
                                else
                                {
                                    try
                                    {
                                        monitorFiles = this.getAllMonitorFiles(folderPath, folderData);
                                    }
                                    catch (CDtBaseXmlLoadException)
                                    {
                                        // A failed XML load has the same effect as the
                                        // event-monitoring case, because every item is compared
                                        // against an empty record list.
                                        monitorFiles = new List<CDtMonitorFileItem>();
                                    }
                                }
                            }

                            {
                                // The saved record is looked up by the item's leaf name. A null
                                // result means the document has never been recorded for this
                                // folder.
                                CDtMonitorFileItem monitorFileItem =
                                    getHitMonitorFileItem(monitorFiles, item.FileLeafName);

                                // コレクションに既存のファイルがある場合
                                if (newArrivalData != null)
                                {
                                    // Downloadingなどの変更チェック
                                    bool isChangedTotalPages = false;
                                    // Page count and summary are refreshed on the existing entry
                                    // every scan. The two flags decide below whether the entry
                                    // must be re-positioned.
                                    long totalPages = getTotalPages(item);
                                    if (newArrivalData.NumberOfTotalPages != totalPages)
                                    {
                                        newArrivalData.NumberOfTotalPages = totalPages;
                                        isChangedTotalPages = true;
                                    }

                                    bool isChangedSummary = false;
                                    String summary = getSummary(item);
                                    if (newArrivalData.Summary != summary)
                                    {
                                        newArrivalData.Summary = summary;
                                        isChangedSummary = true;
                                    }

                                    // 監視ファイルに存在している場合
                                    if (monitorFileItem != null)
                                    {
                                        // 前回時刻と比較して更新と判定された場合
                                        if (monitorFileItem.UpdateTime < item.LastModified &&
                                            isSharingCabinet == true &&
                                            CDtSettigInfoHandler.TaskTraySetting.IsNotifyNewArrivalDocuments == false)
                                        {
                                            // ファイルを上位に移動(削除して新規に挿入)
                                            // 監視ファイルを更新
                                            monitorFile = getMonitorFileItem(monitorFileItem.FileName, getSummary(item),
                                                monitorFileItem.Location, item.Editor, item.LastModified, monitorFileItem.IsEmphasis, true);
                                            // Reached only when three things hold: the saved time
                                            // is older than the item's LastModified, the cabinet
                                            // is sharing, and IsNotifyNewArrivalDocuments is off.
                                            // The record is rewritten with IsUpdated true and the
                                            // new timestamp, so the same change is not reported
                                            // again.
                                            nowMonitorItemList.Add(monitorFile);
                                            // コレクションを更新
                                            // 強調表示の場合
                                            if (monitorFileItem.IsEmphasis == true)
                                            {
                                                // The saved emphasis decides the type. An entry that
                                                // was still unread becomes UnreadUpdateDocument;
                                                // otherwise it becomes UpdateDocument.
                                                newArrivalData.DocumentType =
                                                    DtNewArrivalDocumentTypes.UnreadUpdateDocument;
                                            }
                                            // 通常の場合
                                            else
                                            {
                                                newArrivalData.DocumentType =
                                                    DtNewArrivalDocumentTypes.UpdateDocument;
                                            }

                                            // Adding the same object to both lists makes the
                                            // consumer take it out of its old position and put it
                                            // back at the top.
                                            this.m_removeItemList.Add(newArrivalData);
                                            // ファイルを先頭に移動(置き換え)
                                            this.m_insertItemList.Insert(0, newArrivalData);

                                            // ログ出力用ファイルアイテム作成
                                            CDtFileItemNewDoc logFileItem =
                                                createLogFileItem(monitorFile, now);
                                            // createLogFileItem can return null, and only non-null
                                            // items are buffered for the log.
                                            if (logFileItem != null)
                                            {
                                                logItemList.Add(logFileItem);
                                            }

                                            // フォルダに変更あり
                                            this.m_isNewArrivalChanged = true;
                                            // 新着データが更新されたので、メインのアイコン通知モードする
                                            this.m_isMainIconNotifyMode = true;

                                            monitored = true;
                                        }
                                        // DataItemChangedイベント購読などで最終データ更新日時のみ書き換え
                                        else
                                        {
                                            // No update is detected here, but the record still
                                            // takes the item's latest LastModified and summary.
                                            // The saved emphasis and updated flags are kept, so
                                            // the next comparison starts from the newest time.
                                            monitorFile = getMonitorFileItem(monitorFileItem.FileName,
                                                getSummary(item),
                                                monitorFileItem.Location, item.Editor, item.LastModified,
                                                monitorFileItem.IsEmphasis, monitorFileItem.IsUpdated);
                                            nowMonitorItemList.Add(monitorFile);
                                            // A page-count or summary change moves the entry to
                                            // the top without changing its DocumentType or writing
                                            // a log item.
                                            if (isChangedTotalPages || isChangedSummary)
                                            {
                                                this.m_removeItemList.Add(newArrivalData);
                                                // ファイルを先頭に移動(置き換え)
                                                this.m_insertItemList.Insert(0, newArrivalData);

                                                // フォルダに変更あり
                                                this.m_isNewArrivalChanged = true;
                                                // 新着データが更新されたので、メインのアイコン通知モードする
                                                this.m_isMainIconNotifyMode = true;

                                                monitored = true;
                                            }
                                        }
                                    }
                                    // 監視ファイルに存在しない場合
                                    else
                                    {
                                        // DataItemChangedイベント購読などで最終データ更新日時のみ書き換え
                                        bool isEmphasis = false;
                                        bool isUpdated = false;
                                        // Without a saved record, the flags are rebuilt from the
                                        // entry's current type. UnreadUpdateDocument on a sharing
                                        // cabinet gives emphasis and updated. UnreadDocument gives
                                        // emphasis only, whatever the cabinet. UpdateDocument on a
                                        // sharing cabinet gives updated only. Anything else leaves
                                        // both false.
                                        if (newArrivalData.DocumentType.Equals(DtNewArrivalDocumentTypes.UnreadUpdateDocument)
                                            && (isSharingCabinet == true))
                                        {
                                            isEmphasis = true;
                                            isUpdated = true;
                                        }
                                        else if (newArrivalData.DocumentType.Equals(DtNewArrivalDocumentTypes.UnreadDocument))
                                        {
                                            isEmphasis = true;
                                            isUpdated = false;
                                        }
                                        else if (newArrivalData.DocumentType.Equals(DtNewArrivalDocumentTypes.UpdateDocument)
                                            && (isSharingCabinet == true))
                                        {
                                            isEmphasis = false;
                                            isUpdated = true;
                                        }

                                        // 監視ファイルを更新
                                        monitorFile = getMonitorFileItem(item.FileLeafName, getSummary(item),
                                            item.Location, item.Editor, item.LastModified, isEmphasis, isUpdated);
                                        // This branch only writes the record. The entry stays in
                                        // place, and monitored is not set.
                                        nowMonitorItemList.Add(monitorFile);
                                    }
                                }
                                // コレクションに既存のファイルがない場合
                                // ※Downloadingなどの変更はDataItemChangedイベント購読で拾うのでここでは通知のみ
                                else
                                {
                                    // 監視ファイルに存在している場合
                                    if (monitorFileItem != null)
                                    {
                                        // 前回時刻と比較して更新と判定された場合
                                        if (monitorFileItem.UpdateTime < item.LastModified
                                            && (isSharingCabinet == true)
                                            && CDtSettigInfoHandler.TaskTraySetting.IsNotifyNewArrivalDocuments == false)
                                        {
                                            // 監視ファイルを更新
                                            monitorFile = getMonitorFileItem(item.FileLeafName,
                                                getSummary(item),
                                                item.Location, item.Editor, item.LastModified,
                                                monitorFileItem.IsEmphasis, true);
                                            // The document is missing from the collection, but its
                                            // saved record is older than the item. It is recreated
                                            // as an update, carrying the saved emphasis, and
                                            // logged.
                                            nowMonitorItemList.Add(monitorFile);
                                            DtNewArrivalDocumentTypes documentType = DtNewArrivalDocumentTypes.None;
                                            if (monitorFileItem.IsEmphasis == true)
                                            {
                                                documentType = DtNewArrivalDocumentTypes.UnreadUpdateDocument;
                                            }
                                            else
                                            {
                                                documentType = DtNewArrivalDocumentTypes.UpdateDocument;
                                            }

                                            // 新規ファイルを作成して
                                            newArrivalData = new CDtNewArrivalDocumentData(
                                                item.FileLeafName, documentType,
                                                item.Location, getTotalPages(item),
                                                getSummary(item));
                                            // The local location is set only when the wrapper
                                            // returns a non-empty direct reference path. Otherwise
                                            // the entry keeps item.Location alone.
                                            var refferingPath = wrapper.GetDirectReferencePath(item);
                                            if (!string.IsNullOrEmpty(refferingPath))
                                            {
                                                newArrivalData.SetLocalLocation(refferingPath);
                                            }

                                            // ログ出力用ファイルアイテム作成
                                            CDtFileItemNewDoc logFileItem =
                                                createLogFileItem(monitorFile, now);
                                            if (logFileItem != null)
                                            {
                                                logItemList.Add(logFileItem);
                                            }

                                            // ファイルを先頭に挿入
                                            this.m_insertItemList.Insert(0, newArrivalData);
                                            // フォルダに変更あり
                                            this.m_isNewArrivalChanged = true;
                                            // 新着データが更新されたので、メインのアイコン通知モードする
                                            this.m_isMainIconNotifyMode = true;

                                            monitored = true;
                                        }
                                        else
                                        {
                                            // With no detected update, the record keeps its saved
                                            // flags and takes the item's current time. An entry is
                                            // recreated only for documents still marked as
                                            // emphasized, or as updated on a sharing cabinet. For
                                            // example, updated-only on a non-sharing cabinet gives
                                            // no entry.
                                            monitorFile = getMonitorFileItem(item.FileLeafName,
                                                getSummary(item),
                                                item.Location, item.Editor, item.LastModified,
                                                monitorFileItem.IsEmphasis, monitorFileItem.IsUpdated);
                                            nowMonitorItemList.Add(monitorFile);

                                            // ファイル一覧が切り替わりで重複して通知する場合にチェックを追加
                                            // ※1度でも開いたドキュメントは状態を維持
                                            if (monitorFileItem.IsEmphasis == true ||
                                                (monitorFileItem.IsUpdated == true && isSharingCabinet == true))
                                            {
                                                DtNewArrivalDocumentTypes documentType = DtNewArrivalDocumentTypes.None;
                                                // The outer condition guarantees that one of these
                                                // three cases matches, so documentType never stays
                                                // None. Recreated entries are not logged again.
                                                if (monitorFileItem.IsEmphasis == true && monitorFileItem.IsUpdated == true)
                                                {
                                                    documentType = DtNewArrivalDocumentTypes.UnreadUpdateDocument;
                                                }
                                                else if (monitorFileItem.IsEmphasis == true)
                                                {
                                                    documentType = DtNewArrivalDocumentTypes.UnreadDocument;
                                                }
                                                else if (monitorFileItem.IsUpdated == true)
                                                {
                                                    documentType = DtNewArrivalDocumentTypes.UpdateDocument;
                                                }

                                                // 新規ファイルを作成して
                                                newArrivalData = new CDtNewArrivalDocumentData(
                                                    item.FileLeafName, documentType,
                                                    item.Location, getTotalPages(item),
                                                    getSummary(item));
                                                var refferingPath = wrapper.GetDirectReferencePath(item);
                                                if (!string.IsNullOrEmpty(refferingPath))
                                                {
                                                    newArrivalData.SetLocalLocation(refferingPath);
                                                }
                                                this.m_insertItemList.Insert(0, newArrivalData);

                                                // フォルダに変更あり
                                                this.m_isNewArrivalChanged = true;
                                                // 新着データが更新されたので、メインのアイコン通知モードする
                                                this.m_isMainIconNotifyMode = true;

                                                monitored = true;
                                            }
                                        }
                                    }
                                    // 監視ファイルに存在しない場合
                                    else
                                    {
                                        // 監視ファイルを更新
                                        monitorFile = getMonitorFileItem(item.FileLeafName, getSummary(item),
                                            item.Location, item.Editor, item.LastModified, true, false);
                                        nowMonitorItemList.Add(monitorFile);

                                        // 新規ファイルを作成して
                                        newArrivalData = new CDtNewArrivalDocumentData(
                                            item.FileLeafName, DtNewArrivalDocumentTypes.UnreadDocument,
                                            item.Location, getTotalPages(item), getSummary(item));
                                        var refferingPath = wrapper.GetDirectReferencePath(item);
                                        if (!string.IsNullOrEmpty(refferingPath))
                                        {
                                            newArrivalData.SetLocalLocation(refferingPath);
                                        }

                                        // ログ出力用ファイルアイテム作成
                                        CDtFileItemNewDoc logFileItem =
                                            createLogFileItem(monitorFile, now);
                                        if (logFileItem != null)
                                        {
                                            logItemList.Add(logFileItem);
                                        }

                                        // ファイルを先頭に挿入
                                        this.m_insertItemList.Insert(0, newArrivalData);
                                        // フォルダに変更あり
                                        this.m_isNewArrivalChanged = true;
                                        // 新着データが更新されたので、メインのアイコン通知モードする
                                        this.m_isMainIconNotifyMode = true;

                                        monitored = true;
                                    }
                                }
                            }
                        }
                    }

                    // 更新したコレクションにない情報は削除する。
                    foreach (CDtNewArrivalDocumentData deleteItemData in needDeleteList)
                    {
                        // Leftover entries belong to documents no longer listed. Their monitor
                        // record is deleted by name, and the entry is queued for removal.
                        if (this.m_disposing)
                        {
                            return false;
                        }
                        CDtMonitorFileItem deleteMonitorFile = new CDtMonitorFileItem();
                        deleteMonitorFile.FileName = deleteItemData.Name;
                        CDtMoniFilesManager.Instance.DeleteFile(
                            folderPath, deleteMonitorFile);
                        // A write that did not fail clears the pending write-failure message flag.
                        // A failed write leaves the flag as it was.
                        if (CDtMoniFilesManager.Instance.IsWriteAccessFailed == false)
                        {
                            this.m_isShowXMLWriteAccessFailedMessage = false;
                        }
                        this.m_removeItemList.Add(deleteItemData);
                    }

                    // All records of this scan are saved together with the buffered log items.
                    // updateItems then receives the folder and the supported-item count derived
                    // from the listing.
                    this.setEmphasisFiles(folderPath, nowMonitorItemList, logItemList, true);

                    // フォルダ監視チェック結果を関連アイテムに反映(非同期)
                    this.updateItems(
                        true, createFolderItemFlag, folderData, dmsFileItemList.Count - notSupportedItemCount);
                    createFolderItemFlag = false;
                }
                catch (CDtXmlLoadFailedException exception)
                {
                    // XML形式異常
                    CDtDefines.Logger.LogErrorException(exception);

                    // 保存先フォルダ監視の必要有無を確認
                    if (!i_newArrivalDataType.Equals(
                        DtNewArrivalUpdateDataTypes.EventMonitoringThread))
                    {
                        // XML形式異常は例外を上げる。
                        this.m_isNewArrivalChanged = false;
                        this.m_isMainIconNotifyMode = false;
                        // The flags are cleared before rethrowing, so the caller sees no pending
                        // change. On the event-monitoring thread the exception is only logged, and
                        // the method falls through to return monitored.
                        throw;
                    }
                }
                catch (CDtMonitorTargetException exception)
                {
                    // 監視対象の情報アクセス失敗
                    CDtDefines.Logger.LogErrorException(exception);

                    // 保存先フォルダ監視の必要有無を確認
                    if (!i_newArrivalDataType.Equals(
                        DtNewArrivalUpdateDataTypes.EventMonitoringThread))
                    {
                        this.m_isNewArrivalChanged = false;
                        this.m_isMainIconNotifyMode = false;
                        // Handled like the XML case: rethrown with cleared flags outside the
                        // event-monitoring thread, otherwise only logged.
                        throw;
                    }
                }
                catch (Exception exception)
                {
                    // Any other failure is logged and reported as false. The change flags keep
                    // whatever the partial scan already set.
                    CDtDefines.Logger.LogErrorException(exception);
                    return false;
                }
            }
            else
            {
                // 監視に失敗
                return this.setNewFailedFolderList(folderPath, cabinetPath);
            }

            CDtDefines.Logger.LogFunctionEnd(
                $"{this.GetType().Name}.{CIwLogger.GetMethodName()}",
                null);

            // Reached only after a full scan, or after a swallowed exception on the
            // event-monitoring thread.
            return monitored;
        }

        /// <summary>
        /// 自動実行フォルダのロック
        /// </summary>
        /// <param name="i_folderPath">自動実行フォルダパス</param>
        /// <returns>true=ロック成功</returns>
        /// <exception cref="System.ArgumentNullException">
        /// <para>i_folderPathがnullです</para>
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// <para>i_folderPathがnullまたは空値です</para>
        /// <para>自動実行フォルダが未登録です</para>
        /// </exception>
        /// <exception cref="CDtAutoExecutionFolderManageXmlLoadException">
        /// 自動実行フォルダ管理XMLのロードに失敗しました。
        /// </exception>
        /// <exception cref="System.UnauthorizedAccessException">
        /// 自動実行フォルダ管理XMLへのアクセス権限がありません
        /// </exception>
        /// <exception cref="System.IO.PathTooLongException">
        /// 自動実行フォルダ管理XMLのパスが長すぎます
        /// </exception>
        private static bool tryLockAutoExecutionFolder(string i_folderPath)
        {
            bool locked = false;

            try
            {
                CDtAutoExecutionFolderManager manager = CDtAutoExecutionFolderManager.Instance;
                // A folder that IsLocked already reports as locked is not locked again, and the
                // method returns false without raising anything.
                if (!manager.IsLocked(i_folderPath))
                {
                    // The lock is taken only when the recorded owner is not Others. An owner of
                    // Others is turned into the already-locked exception, which the catch below
                    // maps to false.
                    if (manager.GetOwnerInfo(i_folderPath).Owner !=
                        DtAutoExecutionFolderOwner.Others)
                    {
                        manager.Lock(i_folderPath);
                        locked = true;
                    }
                    else
                    {
                        throw new CDtAutoExecutionFolderAlreadyLockedException(i_folderPath, null);
                    }
                }
            }
            catch (CDtAutoExecutionFolderAlreadyLockedException)
            {
                // Lock-state, access and missing-directory failures all end as false. Other
                // exceptions, such as argument errors or XML load failures, propagate to the
                // caller.
                locked = false;
            }
            catch (CDtAutoExecutionFolderAccessException)
            {
                locked = false;
            }
            catch (DirectoryNotFoundException)
            {
                // プリンタードライバーの設定が非通知の場合で、監視フォルダキャビネットが未ファイルリングのときに発生
                locked = false;
            }

            return locked;
        }

        /// <summary>
        /// 自動実行フォルダのアクセス確認
        /// </summary>
        /// <param name="i_folderPath">自動実行フォルダパス</param>
        /// <returns>true=アクセスまたはロック成功</returns>
        /// <exception cref="System.ArgumentNullException">
        /// <para>i_folderPathがnullです</para>
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// <para>空値です</para>
        /// <para>自動実行フォルダが未登録です</para>
        /// </exception>
        /// <exception cref="CDtAutoExecutionFolderManageXmlLoadException">
        /// 自動実行フォルダ管理XMLのロードに失敗しました。
        /// </exception>
        private bool checkAutoExecutionFolderAccess(string i_folderPath)
        {
            bool isAlreadyLocked = false;
            CDtAutoExecutionFolderOwnerInfo ownerInfo = null;
            CDtAutoExecutionFolderErrorEventArgs errorEventArgs = null;

            try
            {
                CDtAutoExecutionFolderManager manager = CDtAutoExecutionFolderManager.Instance;
                isAlreadyLocked = manager.IsLocked(i_folderPath);
                if (!isAlreadyLocked)
                {
                    ownerInfo = manager.GetOwnerInfo(i_folderPath);
                    throw new CDtAutoExecutionFolderAlreadyLockedException(i_folderPath, null);
                }
            }
            catch (CDtAutoExecutionFolderAlreadyLockedException exp)
            {
                // Each caught exception is turned into event arguments with a matching error kind:
                // an already-locked lock becomes OtherOwner, and access and missing-directory
                // failures become AccessFailed.
                errorEventArgs = new CDtAutoExecutionFolderErrorEventArgs
                {
                    Error = DtAutoExecutionFolderError.OtherOwner,
                    Exception = exp
                };
            }
            catch (CDtAutoExecutionFolderAccessException exp)
            {
                errorEventArgs = new CDtAutoExecutionFolderErrorEventArgs
                {
                    Error = DtAutoExecutionFolderError.AccessFailed,
                    Exception = exp
                };
            }
            catch (DirectoryNotFoundException exp)
            {
                // プリンタードライバーの設定が非通知の場合で、監視フォルダキャビネットが未ファイルリングのときに発生
                errorEventArgs = new CDtAutoExecutionFolderErrorEventArgs
                {
                    Error = DtAutoExecutionFolderError.AccessFailed,
                    Exception = exp
                };
            }
            finally
            {
                // The event is raised from finally, once per call and only when an error was
                // recorded. The sender is null, and exceptions that are not caught here propagate
                // after the finally block without raising it.
                if (errorEventArgs != null)
                {
                    errorEventArgs.FolderPath = i_folderPath;
                    // Owner details are filled only when GetOwnerInfo ran before the exception.
                    // Otherwise both become empty strings.
                    errorEventArgs.OwnerPC = ownerInfo?.MachineName ?? string.Empty;
                    errorEventArgs.OwnerUser = ownerInfo?.UserName ?? string.Empty;
                    AutoExecutionFolderErrorEvent?.Invoke(null, errorEventArgs);
                }
            }
            // Returns the IsLocked result, or false when IsLocked itself threw one of the caught
            // exceptions.
            return isAlreadyLocked;
        }
        /// <summary>
        /// 指定したフォルダを監視します。
        /// </summary>
        /// <param name="i_folderPath">監視対象のフォルダパス</param>
        /// <param name="i_isStart">true=監視の開始</param>
        /// <returns>監視に成功したらtrue、失敗したらfalse</returns>
        /// <exception cref="SystemException">その他例外発生時</exception>
        private bool monitorAutoExecutionFolder(string i_folderPath, bool i_isStart)
        {
            // Folders without a registered cabinet return false before any listing or status
            // update.
            string cabinetPath = getCabinetPathFromAutoExecutionTargetList(i_folderPath);
            if (string.IsNullOrEmpty(cabinetPath))
            {
                return false;
            }
            List<CDtAutoExecutionFileItem> nowFileItemList = new List<CDtAutoExecutionFileItem>();

            // ProtocolHandler 取得
            CDtProtocolHandlerWrapper wrapper =
                getProtocolHandlerWrapper(cabinetPath);

            if (wrapper != null)
            {
                IList<CDtItem> dmsFileItemList = wrapper.GetItemList(i_folderPath);
                IList<CDtAutoExecutionFileItem> prevFileItemList =
                    CDtAutoExecutionFilesManager.Instance.GetAllFiles(i_folderPath);
                foreach (CDtItem item in dmsFileItemList)
                {
                    // Only non-folder items are considered. A file becomes a NotExecuted item only
                    // when no previous record has the same location, compared ignoring case.
                    if (!item.FileType.Equals(DtItemType.FOLDER))
                    {
                        if (!prevFileItemList.Any(a => a.Location.Equals(item.Location, StringComparison.OrdinalIgnoreCase)))
                        {
                            CDtAutoExecutionFileItem fileItem = getAutoExecutionFileItem(
                                item.FileLeafName, item.Location, DtAutoExecutionTaskStatus.NotExecuted,
                                new CDtAutoExecutionResult());
                            nowFileItemList.Add(fileItem);
                        }
                    }
                }

                // Only the newly seen files are passed to SetAllFiles. Files already recorded keep
                // their existing status.
                CDtAutoExecutionFilesManager.Instance.SetAllFiles(i_folderPath, nowFileItemList);

                CDtAutoExecutionTarget autoExecTarget = CDtAutoExecutionFolderManager.Instance.GetAutoExecutionTarget(i_folderPath);
                // On a normal scan, new files are notified right away if the target exists and is
                // not suspended. A missing target gives null, which does not equal false, so
                // nothing is notified. At start, the NotExecuted pass below notifies them instead.
                if (i_isStart == false && autoExecTarget?.IsSuspended == false)
                {
                    foreach (CDtAutoExecutionFileItem fileItem in nowFileItemList)
                    {
                        this.notifyAutoExecutionTaskManager(fileItem);
                    }
                }

                // Records whose location no longer appears in the listing are deleted. For
                // example, records a and b with a listing of only a leave b in differenceItem.
                IList<CDtAutoExecutionFileItem> differenceItem = prevFileItemList.Where(x => !dmsFileItemList.Any(a => a.Location.Equals(x.Location, StringComparison.OrdinalIgnoreCase))).ToList();
                CDtAutoExecutionFilesManager.Instance.DeleteAllFiles(i_folderPath, differenceItem);
            }

            if (i_isStart)
            {
                // 自動実行状態保存ファイルに保存されているファイルを自動実行エラー状態に遷移させる
                IList<CDtAutoExecutionFileItem> fileItems =
                    CDtAutoExecutionFilesManager.Instance.GetFiles(
                        i_folderPath, DtAutoExecutionTaskStatus.Executing);
                // At start, any file still recorded as Executing is turned into Error. Its detail
                // text is localized, its saved path is empty, and a log entry is buffered and
                // saved for each such file.
                if (fileItems != null && fileItems.Count > 0)
                {
                    foreach (CDtAutoExecutionFileItem fileItem in fileItems)
                    {
                        // 自動実行状態保存ファイルを更新
                        DateTime now = DateTime.Now;
                        CDtAutoExecutionResult result = new CDtAutoExecutionResult
                        {
                            ExecutionTime = now,
                            Detail = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0012_2500"),
                            // 保存先：空値
                            SavedPath = string.Empty
                        };
                        CDtAutoExecutionFilesManager.Instance.SetFileExecutionStatus(
                            i_folderPath, fileItem.Location, DtAutoExecutionTaskStatus.Error, result);

                        // ログ出力用ファイルアイテムを作成してバッファリング
                        this.addAutoExecutionFileItemToLog(
                            i_folderPath, fileItem, DtAutoExecutionTaskStatus.Error, now);
                        this.saveAutoExecutionFileItemToLog();
                    }
                }

                // After the error pass, every NotExecuted file of a folder that is not suspended
                // is notified. This includes files added just above and files left pending
                // earlier.
                if (CDtAutoExecutionFolderManager.Instance.GetAutoExecutionTarget(i_folderPath)?.IsSuspended == false)
                {
                    IList<CDtAutoExecutionFileItem> currentItems =
                        CDtAutoExecutionFilesManager.Instance.GetFiles(i_folderPath, DtAutoExecutionTaskStatus.NotExecuted);
                    if (currentItems != null && currentItems.Count > 0)
                    {
                        foreach (CDtAutoExecutionFileItem fileItem in currentItems)
                        {
                            this.notifyAutoExecutionTaskManager(fileItem);
                        }
                    }
                }
            }

            // Runs on every path past the cabinet check, including when no wrapper was found. The
            // method then reports true.
            updateAutoExecutionFilesStatus(i_folderPath);

            return true;
        }

        /// <summary>
        /// Turns each path into a NotExecuted item named by its file name. Only files whose names
        /// were not recorded before this call are notified, and only when the target is not
        /// suspended.
        /// </summary>
        private void addFileToAutoExecutionFolder(string i_folderPath, IList<string> i_filePathList)
        {
            CDtAutoExecutionFileItem newFileItem = null;
            List<CDtAutoExecutionFileItem> nowFileItemList = new List<CDtAutoExecutionFileItem>();
            foreach (string filePath in i_filePathList)
            {
                newFileItem = getAutoExecutionFileItem(
                    Path.GetFileName(filePath), filePath, DtAutoExecutionTaskStatus.NotExecuted,
                    new CDtAutoExecutionResult());
                nowFileItemList.Add(newFileItem);
            }
            // The previous records are copied into a new list before SetAllFiles runs, so the
            // comparison below sees the state before this call.
            var prevFileItemList = new List<CDtAutoExecutionFileItem>(
                CDtAutoExecutionFilesManager.Instance.GetAllFiles(i_folderPath));
            CDtAutoExecutionFilesManager.Instance.SetAllFiles(i_folderPath, nowFileItemList);

            if (!CDtAutoExecutionFolderManager.Instance.GetAutoExecutionTarget(i_folderPath).IsSuspended)
            {
                foreach (CDtAutoExecutionFileItem fileItem in nowFileItemList)
                {
                    // The name match ignores case. For example, a recorded "a.pdf" means that
                    // adding "A.PDF" sends no notification.
                    if (!prevFileItemList.Any(a => a.FileName.Equals(
                        fileItem.FileName, StringComparison.OrdinalIgnoreCase)))
                    {
                        this.notifyAutoExecutionTaskManager(fileItem);
                    }
                }
            }
        }

        private void deleteFileFromAutoExecutionFolder(string i_folderPath, IList<string> i_filePathList)
        {
            CDtAutoExecutionFileItem fileItem = null;
            List<CDtAutoExecutionFileItem> deleteFileItems = new List<CDtAutoExecutionFileItem>();
            // A path is removed only when its file name no longer appears among the names
            // getFileNameList returns for the folder. A file that is still present keeps its
            // record.
            var fileNames = this.getFileNameList(i_folderPath);
            foreach (string filePath in i_filePathList)
            {
                string fileName = Path.GetFileName(filePath);
                if (!fileNames.Any(a => a.Equals(fileName, StringComparison.OrdinalIgnoreCase)))
                {
                    fileItem = getAutoExecutionFileItem(
                        fileName, filePath, DtAutoExecutionTaskStatus.NotExecuted,
                        new CDtAutoExecutionResult());
                    deleteFileItems.Add(fileItem);
                }
            }
            // Every matching item is passed in one DeleteAllFiles call. An empty list is passed
            // as-is when nothing qualifies.
            CDtAutoExecutionFilesManager.Instance.DeleteAllFiles(i_folderPath, deleteFileItems);
        }

        private void renameFileInAutoExecutionFolder(string i_folderPath, IList<string> i_filePathList)
        {
            // The list must hold exactly two paths, new then old. Any other count is
            // ignored, and renames that differ only in case do nothing.
            if (i_filePathList != null && i_filePathList.Count == 2)
            {
                string newPath = i_filePathList[0];
                string oldPath = i_filePathList[1];
                if (!string.Equals(newPath, oldPath, StringComparison.OrdinalIgnoreCase))
                {
                    // The new path is added first and the old one deleted second. Then the status
                    // is refreshed once for both changes.
                    this.addFileToAutoExecutionFolder(i_folderPath, new List<string> { newPath });
                    this.deleteFileFromAutoExecutionFolder(i_folderPath, new List<string> { oldPath });
                    updateAutoExecutionFilesStatus(i_folderPath);
                }
            }
        }
    }
}
