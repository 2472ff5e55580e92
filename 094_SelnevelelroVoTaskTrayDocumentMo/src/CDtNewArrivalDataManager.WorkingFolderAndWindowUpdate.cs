/*
 * Keeps the new-arrival tree (m_newArrivalCollection: folder nodes whose Children are document
 * nodes) in step with the working folder and the monitored folders. Queue entries reach
 * updateWindowItemsForWorkingFolder or renameWindowItemForWorkingFolder, which read each metadata
 * file through CDtWorkingFolderIOHelper.GetItem on the calling thread. They work out which nodes
 * to remove or insert and apply the changes in one synchronous call on
 * DocumentMonitorMain.s_dispatcher, with the folder's children collection-changed handler switched
 * off meanwhile. updateItems refreshes m_comparisonNewArrivalCollection, then updateWindow applies
 * the shared m_insertItemList and m_removeItemList, so those lists must be filled first. The
 * remaining helpers read page counts and summaries from item properties, show XML access error
 * messages behind repeat-suppressing flags, and build a monitor target from a configuration file
 * through a protocol handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    sealed partial class CDtNewArrivalDataManager : IDisposable
    {
        /// <summary>
        /// 作業フォルダの状態に従って新着ウィンドウの表示を更新する
        /// </summary>
        /// <param name="i_updateQueueData">更新予約データ</param>
        /// <returns>新着ウィンドウが更新されたかどうかの値</returns>
        private bool updateWindowItemsForWorkingFolder(CDtNewArrivalUpdateQueueData i_updateQueueData)
        {
            CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null, null);

            // Becomes true only when a document is inserted or refreshed; entries that are only
            // removed leave it false.
            bool result = false;
            // Both lists collect results across every key of the queue entry and are applied
            // together in one dispatcher call after the loop.
            List<CDtNewArrivalDocumentData> insertDataList = new List<CDtNewArrivalDocumentData>();
            List<CDtNewArrivalDocumentData> removeDataList = new List<CDtNewArrivalDocumentData>();
            // Declared outside the loop so that, once a folder node is found or created for one
            // key, later keys and the final apply step use the same node.
            CDtNewArrivalFolderData hitFolderData = null;

            //あるべきファイルのリストを作る
            foreach (string metaPath in i_updateQueueData.FileItemDictionary.Keys)
            {
                // Checked before each key so disposal stops the work part-way; it returns before
                // the collected lists are applied and before the end of the function is logged.
                if (this.m_disposing == true)
                {
                    //破棄される場合はそのまま止める
                    return false;
                }
                // A failure on one key is logged by the catch below and the loop moves on to the
                // next key, so one bad file does not stop the rest.
                try
                {
                    CDtNewArrivalDocumentData foundData = null;
                    // Read again for every key. When it is empty, no folder node is searched for
                    // or created, and foundData stays null.
                    string workingFolderPath = CDtWorkingFolderConstants.GetWorkingFolderPath();
                    if (string.IsNullOrEmpty(workingFolderPath) == false)
                    {
                        foreach (CDtNewArrivalFolderData folderData in m_newArrivalCollection)
                        {
                            // Folder paths match ordinally and ignore case, while document
                            // metadata paths below use the default Equals, which is ordinal and
                            // case-sensitive.
                            if (workingFolderPath.Equals(folderData.FolderPath, StringComparison.OrdinalIgnoreCase))
                            {
                                hitFolderData = folderData;
                                foreach (CDtNewArrivalDocumentData documentData in folderData.Children)
                                {
                                    if (documentData.MetaDataPath.Equals(metaPath))
                                    {
                                        foundData = documentData;
                                        break;
                                    }
                                }
                                // Stops at the first matching folder whether or not the document
                                // was found in it.
                                break;
                            }
                        }
                    }
                    // No matching folder exists, so a working-folder node of type MyTray is
                    // created with a label from an application resource. The node is inserted at
                    // the top of the tree.
                    if (hitFolderData == null && string.IsNullOrEmpty(workingFolderPath) == false)
                    {
                        hitFolderData = new CDtNewArrivalFolderData(
                            (string)Application.Current.FindResource("GL_TDM_0006_0007"),
                            DtNewArrivalFolderTypes.MyTray,
                            workingFolderPath);
                        Action addMyTray = delegate ()
                        {
                            m_newArrivalCollection.Insert(0, hitFolderData);
                        };
                        // Invoke is synchronous, so the node is already in the collection before
                        // the next key runs, and that key's search finds it instead of creating a
                        // second one.
                        DocumentMonitorMain.s_dispatcher.Invoke(addMyTray);
                    }
                    CDtWorkingFolderItem item = null;
                    try
                    {
                        // Only the metadata path is given; GetItem fills the item from disk and is
                        // passed a thumbnail request with all three flags false.
                        item = new CDtWorkingFolderItem(metaPath, null, null, null, DtTransferType.None, "CabinetPlugIn", string.Empty);
                        item = CDtWorkingFolderIOHelper.GetItem(item, new CDtThumbnailsRequest(false, false, false), false);
                    }
                    catch (ArgumentException)
                    {
                        item = null;
                    }
                    catch (UnauthorizedAccessException)
                    {
                        item = null;
                    }
                    catch (IOException)
                    {
                        item = null;
                    }
                    catch (CDtMetaDataSyntaxErrorException)
                    {
                        item = null;
                    }
                    catch (CDtMetaDataSchemaValidationException)
                    {
                        item = null;
                    }
                    // The outcome depends on what is on disk and what is listed. Both present:
                    // refresh, but only for Updated. Listed but unreadable or gone: remove.
                    // Readable but not listed: add, unless the request is Deleted. Neither
                    // present: nothing.
                    if (item != null && foundData != null)
                    {
                        // A refresh happens only for Updated requests; with any other request
                        // type, a document that is both on disk and listed is left as it is.
                        if (i_updateQueueData.DataType.Equals(DtNewArrivalUpdateDataTypes.Updated))
                        {
                            // Page count and summary are written into the existing node object, so
                            // no new node is created for a refresh.
                            foundData.NumberOfTotalPages = getTotalPages(item);
                            foundData.Summary = getSummary(item);
                            //更新
                            removeDataList.Add(foundData);
                            // The node's Comment is set from the item's CircularComment.
                            foundData.Comment = item.CircularComment;//コメント文だけは更新
                            insertDataList.Add(foundData);
                            addImportLog(item);
                            m_isMainIconNotifyMode = true;
                            result = true;
                        }
                    }
                    else if (item == null && foundData != null)
                    {
                        //削除
                        removeDataList.Add(foundData);
                    }
                    else if (item != null && foundData == null)
                    {
                        if (i_updateQueueData.DataType.Equals(DtNewArrivalUpdateDataTypes.Deleted))
                        {
                            //削除対象のため何もしない
                        }
                        else
                        {
                            //追加
                            foundData = new CDtNewArrivalDocumentData(i_updateQueueData.FileItemDictionary[metaPath], item.CircularComment, metaPath, item.DocumentFilePath, getTotalPages(item));
                            insertDataList.Add(foundData);
                            m_isMainIconNotifyMode = true;
                            result = true;
                        }
                    }
                }
                catch (Exception e)
                {
                    // Logged and then skipped; changes already collected for earlier keys are
                    // still applied after the loop.
                    CDtDefines.Logger.LogErrorException(e);
                }
            }

            // コレクションイベントをOFFにする
            try
            {
                if (hitFolderData != null)
                {
                    // The handler is detached before the batch and reattached in the finally
                    // block, so it sees none of the single Remove and Insert calls. It is
                    // reattached even if the dispatcher call throws. This also runs when there is
                    // nothing to apply.
                    hitFolderData.UnsetChildrenCollectionChangedEventHandler();
                }
                // The dispatcher is called only when a folder node exists and at least one change
                // was collected.
                if (hitFolderData != null && (removeDataList.Count > 0 || insertDataList.Count > 0))
                {
                    if (insertDataList.Count > 0)
                    {
                        //ソート
                        insertDataList.Sort(newArrivalDocumentDataListComparision);
                    }
                    Action addItemsAction = delegate ()
                    {
                        foreach (CDtNewArrivalDocumentData removeData in removeDataList)
                        {
                            // Selection is cleared before removal so that no removed node stays
                            // selected.
                            removeData.IsSelected = false;
                            hitFolderData.Children.Remove(removeData);
                        }
                        foreach (CDtNewArrivalDocumentData insertData in insertDataList)
                        {
                            hitFolderData.Children.Insert(0, insertData);
                        }
                        // The total is recounted from Children after the batch rather than
                        // adjusted by the number of changes.
                        hitFolderData.NumberOfTotalDocuments = hitFolderData.Children.Count;

                        // An emptied folder is always collapsed. It is removed from the tree, with
                        // its saved expanded state, only when folders are not set to be always
                        // displayed, and m_isFolderRemoved records that removal.
                        if (hitFolderData.Children.Count == 0)
                        {
                            //要素数が0の場合は折りたたみ状態にする
                            hitFolderData.IsExpanded = false;
                            if (CDtSettigInfoHandler.TaskTraySetting.IsFolderAlwaysDisplayed == false)
                            {
                                hitFolderData.IsSelected = false;
                                m_newArrivalCollection.Remove(hitFolderData);
                                CDtSettigInfoHandler.TaskTrayUISetting.RemoveExpandedData(hitFolderData.FolderPath);
                                m_isFolderRemoved = true;
                            }
                        }
                    };
                    DocumentMonitorMain.s_dispatcher.Invoke(addItemsAction);
                }
            }
            finally
            {
                if (hitFolderData != null)
                {
                    //コレクションイベントをONにする
                    hitFolderData.SetChildrenCollectionChangedEventHandler();
                }
            }

            CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "result = {0}", new object[] { result });
            return result;
        }
        /// <summary>
        /// 作業フォルダの状態に従って新着ウィンドウの表示を名称変更する
        /// </summary>
        /// <param name="i_updateQueueData">更新予約データ</param>
        /// <returns>新着ウィンドウが更新されたかどうかの値</returns>
        private bool renameWindowItemForWorkingFolder(CDtNewArrivalUpdateQueueData i_updateQueueData)
        {
            // Set to true only when an item could be read; if the file cannot be read, the tree is
            // left unchanged, even for a listed document.
            bool result = false;

            // Only the first entry of FilePathList is used as the metadata path. DocumentName
            // supplies the new display name.
            string metaDataPath = i_updateQueueData.FilePathList[0];
            string documentFileFullPath = i_updateQueueData.DocumentName;
            CDtNewArrivalFolderData hitFolderData = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
                CDtNewArrivalDocumentData hitDocumentData = null;
                foreach (CDtNewArrivalFolderData folderData in m_newArrivalCollection)
                {
                    // The working-folder node is found through IsWorkingFolderPath rather than by
                    // comparing with GetWorkingFolderPath as the update method does.
                    if (CDtWorkingFolderConstants.IsWorkingFolderPath(
                                folderData.FolderPath, true))
                    {
                        // 作業フォルダ検出した
                        hitFolderData = folderData;
                        foreach (CDtNewArrivalDocumentData documentData in folderData.Children)
                        {
                            if (documentData.MetaDataPath.Equals(metaDataPath))
                            {
                                hitDocumentData = documentData;
                                break;
                            }
                        }
                        // Stops at the first working-folder node whether or not the document was
                        // found among its children.
                        break;
                    }
                }
                // When no working-folder node exists, one is created and inserted at the top
                // through the dispatcher, as in the update method.
                if (hitFolderData == null)
                {
                    hitFolderData = new CDtNewArrivalFolderData(
                            (string)Application.Current.FindResource("GL_TDM_0006_0007"),
                            DtNewArrivalFolderTypes.MyTray,
                            CDtWorkingFolderConstants.GetWorkingFolderPath());
                    Action addMyTray = delegate ()
                    {
                        m_newArrivalCollection.Insert(0, hitFolderData);
                    };
                    DocumentMonitorMain.s_dispatcher.Invoke(addMyTray);
                }
                // Same read as in the update method: the listed exceptions turn into a null item,
                // and any other exception goes to the outer catch.
                CDtWorkingFolderItem item = null;
                try
                {
                    item = new CDtWorkingFolderItem(metaDataPath, null, null, null, DtTransferType.None, "CabinetPlugIn", string.Empty);
                    item = CDtWorkingFolderIOHelper.GetItem(item, new CDtThumbnailsRequest(false, false, false), false);
                }
                catch (ArgumentException)
                {
                    item = null;
                }
                catch (UnauthorizedAccessException)
                {
                    item = null;
                }
                catch (IOException)
                {
                    item = null;
                }
                catch (CDtMetaDataSyntaxErrorException)
                {
                    item = null;
                }
                catch (CDtMetaDataSchemaValidationException)
                {
                    item = null;
                }
                // Detached here and reattached in the finally block, so the handler sees none of
                // the replacement steps, even on an exception.
                hitFolderData.UnsetChildrenCollectionChangedEventHandler();//コレクションイベントをOFFにする
                // The document is on disk and listed: the old node is replaced by a new one that
                // carries the new name, because the name is passed in through the constructor.
                if (item != null && hitDocumentData != null)
                {
                    CDtNewArrivalDocumentData oldDocumentData = hitDocumentData;
                    hitDocumentData = new CDtNewArrivalDocumentData(documentFileFullPath, item.CircularComment, metaDataPath, item.DocumentFilePath, getTotalPages(item));
                    if (oldDocumentData != null && hitDocumentData != null)
                    {
                        // The old node is deselected, removed, and the new node inserted at the
                        // top in one synchronous dispatcher call. The count of children does not
                        // change, so NumberOfTotalDocuments is left alone.
                        Action addActtion = delegate ()
                        {
                            oldDocumentData.IsSelected = false;
                            hitFolderData.Children.Remove(oldDocumentData);
                            hitFolderData.Children.Insert(0, hitDocumentData);
                        };
                        DocumentMonitorMain.s_dispatcher.Invoke(addActtion);
                    }

                    addImportLog(item);
                    m_isMainIconNotifyMode = true;
                    result = true;
                }
                else if (item != null && hitDocumentData == null)
                {
                    hitDocumentData = new CDtNewArrivalDocumentData(documentFileFullPath, item.CircularComment, metaDataPath, item.DocumentFilePath, getTotalPages(item));
                    Action addActtion = delegate ()
                    {
                        hitFolderData.Children.Insert(0, hitDocumentData);
                    };
                    DocumentMonitorMain.s_dispatcher.Invoke(addActtion);
                    hitFolderData.NumberOfTotalDocuments++;
                    addImportLog(item);
                    m_isMainIconNotifyMode = true;
                    result = true;
                }
            }
            catch (Exception e)
            {
                // Any other exception is logged here and result stays false, so the caller sees
                // the tree as unchanged.
                CDtDefines.Logger.LogErrorException(e);
            }
            finally
            {
                if (hitFolderData != null)
                {
                    hitFolderData.SetChildrenCollectionChangedEventHandler();//コレクションイベントをONにする
                }
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "result = {0}", new object[] { result });
            }
            return result;
        }
        /// <summary>
        /// 引数を見てオブジェクトを更新する
        /// </summary>
        /// <param name="i_isAllUpdate">通知情報ファイルの全体更新かどうか</param>
        /// <param name="i_isNewFolder">対象フォルダのファイルが増加していたどうか</param>
        /// <param name="i_folderData">対象データ</param>
        /// <param name="i_numberOfTotalDocuments">文書全体数</param>
        private void updateItems(bool i_isAllUpdate, bool i_isNewFolder, CDtNewArrivalFolderData i_folderData, int i_numberOfTotalDocuments)
        {
            // 通知情報ファイルの全体更新、又は対象フォルダのファイルが増加時
            if (i_isAllUpdate || i_isNewFolder)
            {
                //比較データを更新
                updateComparisonNewArrivalCollection(i_folderData, i_numberOfTotalDocuments);

                //画面イベントで使用するスケジューラを呼び出すために、別メソッドにしている。
                updateWindow(i_isNewFolder, i_folderData, i_numberOfTotalDocuments);
            }
        }

        /// <summary>
        /// 比較用の新着情報を更新する
        /// </summary>
        /// <param name="i_folderData">更新対象</param>
        /// <param name="i_numberOfTotalDocuments">文書全体数</param>
        private void updateComparisonNewArrivalCollection(CDtNewArrivalFolderData i_folderData, int i_numberOfTotalDocuments)
        {
            // Entries are matched by an ordinal, case-sensitive FolderPath comparison.
            bool found = false;
            foreach (CDtNewArrivalFolderData folderData in m_comparisonNewArrivalCollection)
            {
                if (folderData.FolderPath.Equals(i_folderData.FolderPath))
                {
                    // The loop breaks right after removing from the collection it is walking, so
                    // the enumerator is never advanced over the changed collection. The matching
                    // entry is replaced by i_folderData and moves to the end.
                    m_comparisonNewArrivalCollection.Remove(folderData);
                    // A negative count keeps the node's current NumberOfTotalDocuments: with -1
                    // the stored value is left unchanged, while with 5 it becomes 5.
                    if (i_numberOfTotalDocuments >= 0)
                    {
                        i_folderData.NumberOfTotalDocuments = i_numberOfTotalDocuments;
                    }
                    m_comparisonNewArrivalCollection.Add(i_folderData);
                    found = true;
                    break;
                }
            }
            // No entry has this path, so the node is appended, after the same count rule as above.
            if (found == false)
            {
                if (i_numberOfTotalDocuments >= 0)
                {
                    i_folderData.NumberOfTotalDocuments = i_numberOfTotalDocuments;
                }
                m_comparisonNewArrivalCollection.Add(i_folderData);
            }
        }

        /// <summary>
        /// 新着情報ウィンドウを更新
        /// </summary>
        /// <param name="i_isNewFolder">新フォルダかどうかの値</param>
        /// <param name="i_folderData">更新対象</param>
        /// <param name="i_numberOfTotalDocuments">文書全体数</param>
        private void updateWindow(bool i_isNewFolder, CDtNewArrivalFolderData i_folderData, int i_numberOfTotalDocuments)
        {
            // With a null folder nothing runs, and the shared insert and remove lists are not
            // cleared.
            if (i_folderData != null)
            {
                //新フォルダの場合は一覧に追加する。
                if (i_isNewFolder)
                {
                    Action addAction = delegate ()
                    {
                        int index = -1;
                        // getAddFolderPosition picks the index; when it returns false, the folder
                        // is appended at the end of the tree.
                        if (getAddFolderPosition(i_folderData, ref index))
                        {
                            m_newArrivalCollection.Insert(index, i_folderData);
                        }
                        else
                        {
                            m_newArrivalCollection.Add(i_folderData);
                        }
                    };
                    DocumentMonitorMain.s_dispatcher.Invoke(addAction);
                }

                Action addItemsAction = delegate ()
                {
                    //各変数の値を退避
                    bool isExpanded = false;
                    // The expanded state is saved before the children change, so it can be
                    // restored afterwards if the folder still has children.
                    if (i_folderData.IsExpanded)
                    {
                        isExpanded = true;
                    }
                    // Applies the shared lists that were filled before this call. Removals go
                    // first, then each insertion goes to index 0, so the last entry of
                    // m_insertItemList ends at the top.
                    foreach (CDtNewArrivalDocumentData removeData in m_removeItemList)
                    {
                        removeData.IsSelected = false;
                        i_folderData.Children.Remove(removeData);
                    }
                    foreach (CDtNewArrivalDocumentData insertData in m_insertItemList)
                    {
                        i_folderData.Children.Insert(0, insertData);
                    }
                    //各変数の値を元に戻す
                    if (i_numberOfTotalDocuments >= 0)
                    {
                        i_folderData.NumberOfTotalDocuments = i_numberOfTotalDocuments;
                    }
                    //通知文書数再保持
                    i_folderData.NumberOfNotificationDocuments = i_folderData.Children.Count;

                    // An emptied folder collapses. A folder that still has children gets back the
                    // expanded state it had before the changes.
                    if (i_folderData.Children.Count == 0)
                    {
                        //要素数が0の場合は折りたたみ状態にする
                        i_folderData.IsExpanded = false;
                    }
                    else if (isExpanded)
                    {
                        //要素数が変更前と後で0以上なら展開状態を戻す
                        i_folderData.IsExpanded = isExpanded;
                    }

                    // An emptied folder leaves the tree, along with its saved expanded state,
                    // unless folders are set to be always displayed.
                    if (i_folderData.Children.Count == 0
                            && CDtSettigInfoHandler.TaskTraySetting.IsFolderAlwaysDisplayed == false)
                    {
                        i_folderData.IsSelected = false;
                        m_newArrivalCollection.Remove(i_folderData);
                        CDtSettigInfoHandler.TaskTrayUISetting.RemoveExpandedData(i_folderData.FolderPath);
                        m_isFolderRemoved = true;
                    }
                };
                DocumentMonitorMain.s_dispatcher.Invoke(addItemsAction);

                // Cleared only after Invoke returns; Invoke is synchronous, so the delegate has
                // finished reading both lists by then.
                m_insertItemList.Clear();
                m_removeItemList.Clear();
            }
        }

        /// <summary>
        /// 集積フォルダに使われているかどうかの判定
        /// </summary>
        /// <param name="i_protocolHandler">プロトコルハンドラー</param>
        /// <param name="i_cabinetPath">キャビネットパス</param>
        /// <param name="i_folderPath">判定対象フォルダパス</param>
        /// <returns>集積フォルダに使われているかどうかの判定値</returns>
        private static bool checkSharingCabinet(CDtProtocolHandlerWrapper i_protocolHandler,string i_cabinetPath, string i_folderPath)
        {
            // Returns true for a site folder; otherwise it returns the cabinet's
            // AcceptLocationSharing flag. It returns false when no capability is returned.
            bool result = false;
            //文書登録のフォルダの場合は、集積キャビネットである
            if (i_protocolHandler.CheckIsSite(i_folderPath))
            {
                result = true;
            }
            else
            {
                // Bug 12040:文書登録フォルダに文書が格納されていない場合、以後の通知が行われない対策
                CDtCabinetCapability cabinetCap = i_protocolHandler.GetCabinetCapability(i_cabinetPath, i_folderPath);
                if (cabinetCap != null)
                {
                    result = cabinetCap.AcceptLocationSharing;
                }
                //end Bug 12040
            }
            return result;
        }

        /// <summary>
        /// 「簡易文書整理」が非サポートのアイテムであるかどうかを判定する
        /// </summary>
        /// <param name="i_item">判定対象のアイテム</param>
        /// <returns>非サポートアイテムの場合はtrue</returns>
        private static bool isNotSupportItem(CDtItem i_item)
        {
            // A null item is treated as supported and gives false.
            if (i_item != null)
            {
                // Any one condition is enough for true: the item is not of type FILE, its leaf
                // name is a trash name, or it is a configuration file name recognised by
                // CDtBrowserCheckUtility.
                if (i_item.FileType.Equals(DtItemType.FILE) == false
                        || CDtBrowserCheckUtility.IsTrushName(i_item.FileLeafName)
                        || CDtBrowserCheckUtility.IsSeitonFaxConfigFileName(i_item.FileLeafName, i_item.FileType))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// XML書き込みエラーのメッセージを表示する
        /// </summary>
        /// <param name="i_isMonitorFolder">監視対象フォルダかどうか</param>
        private void showXMLWriteAccessFailedMessage(bool i_isMonitorFolder)
        {
            // After the first call the flag suppresses every later write-error message.
            if (m_isShowXMLWriteAccessFailedMessage)
            {
                return;
            }
            Dispatcher dispatcher = DocumentMonitorMain.s_dispatcher;
            if (m_disposing == false)
            {
                // The message delegate is always called with true first; the read-error method
                // passes false. The second argument tells whether the folder is a monitored
                // folder.
                if (i_isMonitorFolder)
                {
                    dispatcher.Invoke(
                        DocumentMonitorMain.ShowXMLAccessFailedMessageDeleagte, true, true);
                }
                else
                {
                    dispatcher.Invoke(
                        DocumentMonitorMain.ShowXMLAccessFailedMessageDeleagte, true, false);
                }
            }
            // Set even while disposing, so a call made during disposal also suppresses any later
            // message.
            m_isShowXMLWriteAccessFailedMessage = true;
        }

        /// <summary>
        /// XML読み取りエラーのメッセージを表示する
        /// </summary>
        /// <param name="i_hitFolderData">該当するフォルダデータ</param>
        private void showXMLReadAccessFailedMessage(CDtNewArrivalFolderData i_hitFolderData)
        {
            if (m_isShowXMLReadAccessFailedMessage)
            {
                return;
            }
            // Unlike the write-error method, the flag is set only when the message is actually
            // shown, so a call during disposal does not suppress a later one.
            if (m_disposing == false)
            {
                DocumentMonitorMain.s_dispatcher.Invoke(
                    DocumentMonitorMain.ShowXMLAccessFailedMessageDeleagte, false, false);
                m_isShowXMLReadAccessFailedMessage = true;
            }

            // The folder cleanup runs even when the message was suppressed by the flag.
            if (i_hitFolderData != null)
            {
                // With folders always displayed, the node stays in the tree with its children
                // cleared. Otherwise the node is removed and m_isFolderRemoved is set. Both paths
                // drop the saved expanded state and the comparison entry.
                if (CDtSettigInfoHandler.TaskTraySetting.IsFolderAlwaysDisplayed)
                {
                    Action clearChildren = delegate ()
                    {
                        i_hitFolderData.Children.Clear();
                    };
                    DocumentMonitorMain.s_dispatcher.Invoke(clearChildren);
                    CDtSettigInfoHandler.TaskTrayUISetting.RemoveExpandedData(i_hitFolderData.FolderPath);
                    m_comparisonNewArrivalCollection.Remove(i_hitFolderData);
                }
                else
                {
                    // Deselected on the calling thread, before the removal is sent to the
                    // dispatcher.
                    i_hitFolderData.IsSelected = false;
                    Action removeFolder = delegate ()
                    {
                        m_newArrivalCollection.Remove(i_hitFolderData);
                    };
                    DocumentMonitorMain.s_dispatcher.Invoke(removeFolder);
                    CDtSettigInfoHandler.TaskTrayUISetting.RemoveExpandedData(i_hitFolderData.FolderPath);
                    m_comparisonNewArrivalCollection.Remove(i_hitFolderData);
                    m_isFolderRemoved = true;
                }
            }
        }

        /// <summary>
        /// 文書の総ページ数を取得する
        /// </summary>
        /// <param name="i_data">文書データ</param>
        /// <returns>文書の総ページ数</returns>
        private static long getTotalPages(object i_data)
        {
            // -1 means no usable page count; each path below returns a positive value or -1.
            long totalPages = -1;
            CDtItemProperty itemProperty = null;

            try
            {
                // A CDtItem is tested first, so an object of that type never reaches the
                // CDtWorkingFolderItem branch.
                CDtItem item = i_data as CDtItem;
                if (item != null)
                {
                    if (item.ExtendProperties == null || item.ExtendProperties.Count == 0)
                    {
                        return -1;
                    }
                    // SingleOrDefault throws InvalidOperationException when more than one property
                    // has this name; the catch at the end turns that into -1.
                    itemProperty = item.ExtendProperties.SingleOrDefault((x) => { return x.Item == "Selnevel.elroVo.TotalPages"; });

                    //対象の項目が存在する場合
                    if ((itemProperty != null) && (itemProperty.Value != null))
                    {
                        //対象の項目が数値変換できる場合
                        if (long.TryParse(itemProperty.Value.ToString(), out totalPages) && (totalPages > 0))
                        {
                            return totalPages;
                        }
                        else
                        {
                            return -1;
                        }
                    }
                }
                else
                {
                    // The same property lookup as above, but it goes straight to ExtendProperties
                    // without the null or empty check.
                    CDtWorkingFolderItem workingFolderItem = i_data as CDtWorkingFolderItem;
                    if (workingFolderItem != null)
                    {
                        // Bug 11965 対応 ADD start
                        itemProperty = workingFolderItem.ExtendProperties.SingleOrDefault((x) => { return x.Item == "Selnevel.elroVo.TotalPages"; });

                        //対象の項目が存在する場合
                        if ((itemProperty != null) && (itemProperty.Value != null))
                        {
                            //対象の項目が数値変換できる場合
                            if (long.TryParse(itemProperty.Value.ToString(), out totalPages) && (totalPages > 0))
                            {
                                return totalPages;
                            }
                            else
                            {
                                return -1;
                            }
                        }
                        // Bug 11965 対応 ADD end
                    }
                }
            }
            catch (InvalidOperationException)
            {
            }
            // Reached when the object is neither type, when the property is missing or null, or
            // after the caught exception.
            return -1;
        }

        /// <summary>
        /// 要約を取得する
        /// </summary>
        /// <param name="i_data">格納場所</param>
        /// <returns>読み取った結果</returns>
        private static string getSummary(object i_data)
        {
            try
            {
                // Bug 12099 戻り値を確実に設定するためリファクタリング対応 MODIFY start
                CDtItem item = i_data as CDtItem;
                // Only a CDtItem can give a summary; any other object, null included, gives an
                // empty string.
                if (item == null)
                {
                    return string.Empty;
                }
                if (item.BasicProperties == null || item.BasicProperties.Count == 0)
                {
                    // Bug 12099 BasicPropertiesにnullやカウントが0の場合の判定を追加
                    return string.Empty;
                }
                // A missing Summary property gives an empty string. A present one with a null or
                // empty value falls back to item.ID, and any other value is returned as text.
                CDtItemProperty itemProperty = item.BasicProperties.SingleOrDefault((x) => { return x.Item == "Selnevel.elroVo.Summary"; });
                if (itemProperty == null)
                {
                    return string.Empty;
                }
                else
                {
                    if (itemProperty.Value == null)
                    {
                        return item.ID;
                    }
                    else
                    {
                        string result = itemProperty.Value.ToString();
                        if (string.IsNullOrEmpty(result))
                        {
                            return item.ID;
                        }
                        else
                        {
                            return result;
                        }
                    }
                }
                // Bug 12099 戻り値を確実に設定するためリファクタリング対応 MODIFY end
            }
            catch (Exception)
            {
                //要約が取得できない場合は、空白で返す
            }
            return string.Empty;
        }

        #region シチネファックス設定
        /// <summary>
        /// シチネファックス設定ファイル初期化
        /// </summary>
        /// <param name="io_monitorTarget">変更対象の監視対象</param>
        /// <returns>なし</returns>
        private void initializeSeitonFaxTarget(CDtMonitorTarget io_monitorTarget)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null, null);

                // Both argument checks throw into this method's own catch, so a bad target is only
                // logged and the caller sees no exception.
                if (io_monitorTarget == null)
                {
                    throw new ArgumentException("io_monitorTarget is null.", "io_monitorTarget");
                }
                if (io_monitorTarget.IsSeitonFaxSetting == false)
                {
                    throw new ArgumentException("io_monitorTarget is not IsSeitonFaxSettingFolder.", "io_monitorTarget");
                }
                string cabinetPath = io_monitorTarget.CabinetPath;
                string folderPath = io_monitorTarget.FolderPath;

                // プロトコルハンドラ作成
                CDtGetProtocolHandlerResultData result = getProtocolHandler(
                        cabinetPath, folderPath, null);
                IDtProtocolHandler protocolHandler = result.ProtocolHandler;
                CDtCabinetCapability cabinetCapability = result.CabinetCapability;
                if (result.ResultData.Result == DtResultType.Failure)
                {
                    return;
                }

                // フォルダ情報作成
                CDtFolderItem folderItem = CDtCommonDataUtility.CreateFolderItem(folderPath);
                CDtFolderItemWrapper folderItemWrapper
                    = CDtFolderItemWrapper.CreateInstance(folderItem, null);

                // 監視対象フォルダの親フォルダに対して共通処理チェック
                CDtResultData checkFolderResult = CDtFolderMonitorExecutor.CheckMonitorTargetFolder(
                    protocolHandler, 
                    cabinetCapability,
                    folderItemWrapper, 
                    DtFolderMonitorExecutorSettingType.ApplyCheck, 
                    false);
                if (checkFolderResult.Result == DtResultType.Failure)
                {
                    return;
                }

                // 設備設定ファイル読み込み
                CDtSeitonConfigData seitonConfigData
                    = CDtFolderMonitorExecutor.CheckSeitonFaxConfigFile(
                            protocolHandler,
                            cabinetCapability,
                            folderPath);
                if (seitonConfigData == null)
                {
                    return;
                }

                CDtMonitorTarget newMonitorTarget = null;
                // Without a changed path, the new target keeps the original cabinet and folder
                // paths and takes its type and watch list from the configuration data.
                if (seitonConfigData.ChangedPath == null)
                {
                    // サブフォルダが存在しない場合、監視対象リスト生成
                    ArrayList monitorTargetList
                        = seitonConfigData.CreateMonitorTargetList(folderPath);

                    // 監視対象データ生成
                    newMonitorTarget = new CDtMonitorTarget(
                            io_monitorTarget.CabinetPath,
                            io_monitorTarget.FolderPath,
                            // Bug 10869:自動詳細表示の機能追加
                            seitonConfigData.MonitorTargetType,
                            monitorTargetList,
                            seitonConfigData);
                }
                else
                {
                    // サブフォルダが存在する場合はパス変更
                    IList<string> fileList = new List<string>();
                    fileList.Add(seitonConfigData.ChangedPath);

                    CDtFolderMonitorExecutorMessageBoxData messageBoxData = new CDtFolderMonitorExecutorMessageBoxData();
                    GetProtocolHandlerDelegate callback = getProtocolHandler;
                    newMonitorTarget = CDtFolderMonitorExecutor.CheckChangedPath(
                            folderPath,
                            seitonConfigData,
                            fileList,
                            // Bug 12740:タスクトレイの自動詳細表示が認証を促さない場合がある
                            DtFolderMonitorExecutorSettingType.ApplyCheck,
                            messageBoxData,
                            callback);
                    if (newMonitorTarget == null)
                    {
                        return;
                    }

                    // 監視対象の設定可能チェック
                    CDtResultData canAddResult = CDtFolderMonitorExecutor.CanAddMonitorTarget(
                        newMonitorTarget.CabinetPath,
                        newMonitorTarget.FolderPath);
                    if (canAddResult.Result == DtResultType.Failure)
                    {
                        return;
                    }
                }
                // シチネファックス設定フォルダの設定を設定ファイルの内容に更新
                updateSeitonFaxSettingFolder(io_monitorTarget, newMonitorTarget, false);
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            }
        }
        #endregion 

        #region シチネファックス設定
        /// <summary>
        /// プロトコルハンドラ取得
        /// </summary>
        /// <param name="i_cabinetPath">キャビネットパス</param>
        /// <param name="i_folderPath">フォルダパス</param>
        /// <param name="i_folderMonitorExecutorMessageBoxData">文書監視exe用防止ダイアログ表示データ</param>
        /// <returns>取得した結果</returns>
        private static CDtGetProtocolHandlerResultData getProtocolHandler(string i_cabinetPath, string i_folderPath,
            CDtFolderMonitorExecutorMessageBoxData i_folderMonitorExecutorMessageBoxData)
        {
            // ResultData is created up front so callers can read Result on every return path;
            // Failure is set only on the two early returns below.
            CDtGetProtocolHandlerResultData result = new CDtGetProtocolHandlerResultData();

            result.ResultData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtNewArrivalDataManager." + CIwLogger.GetMethodName(), null, null);

                // プロトコルハンドララッパー取得
                CDtProtocolHandlerWrapper protocolHandlerWrapper = getProtocolHandlerWrapper(i_cabinetPath);
                if (protocolHandlerWrapper == null)
                {
                    result.ResultData.Result = DtResultType.Failure;
                    return result;
                }

                // Connect is called only when the wrapper is not already connected; a null return
                // from Connect counts as failure.
                if (!protocolHandlerWrapper.Connected)
                {
                    // プロトコルハンドラとの接続
                    if (protocolHandlerWrapper.Connect(i_cabinetPath) == null)
                    {
                        result.ResultData.Result = DtResultType.Failure;
                        return result;
                    }
                }
                result.ProtocolHandler = protocolHandlerWrapper.ProtocolHandler;

                // The capability is looked up for the given folder; this value is what
                // CDtFolderMonitorExecutor receives in initializeSeitonFaxTarget.
                result.CabinetCapability = protocolHandlerWrapper.GetCabinetCapability(
                        i_cabinetPath, i_folderPath);
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                result.ProtocolHandler = null;
                result.CabinetCapability = null;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtNewArrivalDataManager." + CIwLogger.GetMethodName(), "Result = {0}", new object[] { result.ResultData.Result });
            }

            return result;
        }
#endregion 
    }
}
