/*
 * Handles queued new-arrival update requests and keeps the FileSystemWatchers on auto-execution
 * folders in step with them. updateForFolder branches first on folder type (monitoring folder, my
 * tray, auto-execution folder) and then on data type. Depending on the case it runs folder checks,
 * saves the monitor-files XML and raises SaveNewArrivalLog, prunes the displayed collections on
 * the UI dispatcher, or checks access to auto-execution folders before monitoring them and adding
 * or removing their watchers. Watcher callbacks do no work themselves: they build new queue items
 * and pass them to Instance.Enqueue, which carries them back toward the same dispatch. Shared
 * instance state touched here includes m_newArrivalCollection, m_comparisonNewArrivalCollection,
 * m_isFolderRemoved, m_isShowXMLWriteAccessFailedMessage and m_isMainIconNotifyMode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionFilesManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorFilesManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <summary>
    /// 新着文書管理用データ管理クラス.<br />
    /// CDtNewArrivalData派生クラスのインスタンスを新着文書データとして格納/管理する.<br />
    /// 新着文書データ公開(公開の際はコピーを公開する)を行う.<br />
    /// </summary>
    internal sealed partial class CDtNewArrivalDataManager : IDisposable
    {
        #region "XML Update"
        /// <summary>
        /// Returns bRet, which stays false unless a monitor call assigns it. Early exits
        /// (monitoring switched off, no cabinet path) return false, and so do the caught XML or
        /// target exceptions. A folder type that matches none of the three branches does nothing
        /// and returns false. In the auto-execution branch, bRet holds only the result of the last
        /// monitor call made.
        /// </summary>
        private bool updateForFolder(CDtNewArrivalUpdateQueueData updateQueueData)
        {
            bool bRet = false;
            if (DtNewArrivalFolderTypes.MonitoringFolder.Equals(updateQueueData.FolderType))
            {
                switch (updateQueueData.DataType)
                {
                    //新着文書機能チェック用.
                    case DtNewArrivalUpdateDataTypes.Check:
                    case DtNewArrivalUpdateDataTypes.CheckSelectedFolderWithDisablePorting:
                        // With the new-arrival setting off, the item is dropped before any lookup
                        // or save. The same guard is repeated on every check-style case, but not
                        // on the unset, clear or position cases, which run whatever the setting
                        // is.
                        if (CDtSettigInfoHandler.TaskTraySetting.IsMonitorNewArrival == false)
                        {
                            return bRet;
                        }
                        string folderPath = updateQueueData.FolderPath;
                        // The cabinet path comes from the registered monitor targets. A folder
                        // that is not registered gives an empty path, and the item then ends with
                        // false: no monitoring, no save, no event.
                        string cabinetPath = getCabinetPathFromMonitorTargetList(folderPath);
                        if (string.IsNullOrEmpty(cabinetPath))
                        {
                            return bRet;
                        }

                        try
                        {
                            bRet = monitorFolder(folderPath, cabinetPath, updateQueueData.DataType);

                            // The save comes after monitorFolder so that the state it produced is
                            // persisted. The message flag is cleared only when the save reports no
                            // write failure; a failed write leaves the flag unchanged.
                            CDtMoniFilesManager.Instance.Save();
                            if (CDtMoniFilesManager.Instance.IsWriteAccessFailed == false)
                            {
                                m_isShowXMLWriteAccessFailedMessage = false;
                            }

                            // The event is raised with a null sender after every save that does
                            // not throw, whether monitorFolder returned true or false.
                            if (SaveNewArrivalLog != null)
                            {
                                var eventArgs = new CDtClearNewArrivalEventArgs();
                                //イベント発火.
                                SaveNewArrivalLog(null, eventArgs);
                            }
                        }
                        catch (CDtXmlLoadFailedException exc)
                        {
                            // Both caught exception types are handled the same way: log, show the
                            // write-failure message with false, and return false. This skips the
                            // SaveNewArrivalLog event. Exceptions of any other type are not caught
                            // in this case.
                            CDtDefines.Logger.LogErrorException(exc);
                            //XMLへの書き込みに失敗したメッセージを表示する
                            showXMLWriteAccessFailedMessage(false);
                            return false;
                        }
                        catch (CDtMonitorTargetException exc)
                        {
                            CDtDefines.Logger.LogErrorException(exc);
                            //XMLへの書き込みに失敗したメッセージを表示する
                            showXMLWriteAccessFailedMessage(false);
                            return false;
                        }
                        break;

                    //新着文書機能チェック(全てのフォルダ)用.
                    case DtNewArrivalUpdateDataTypes.CheckAll:
                    case DtNewArrivalUpdateDataTypes.CheckWithDisablePorting:
                    case DtNewArrivalUpdateDataTypes.CheckWithMonitoringPause:
                    case DtNewArrivalUpdateDataTypes.CheckWithMonitoringPauseAndDisablePorting:
                    case DtNewArrivalUpdateDataTypes.InitializeTaskTray:
                        if (CDtSettigInfoHandler.TaskTraySetting.IsMonitorNewArrival == false)
                        {
                            return bRet;
                        }
                        // The fax pre-pass runs only for CheckAll and CheckWithMonitoringPause,
                        // not for the porting or InitializeTaskTray variants. It walks
                        // SettingList, where the position case below walks TargetList.
                        if (DtNewArrivalUpdateDataTypes.CheckAll.Equals(updateQueueData.DataType)
                            || DtNewArrivalUpdateDataTypes.CheckWithMonitoringPause.Equals(updateQueueData.DataType))
                        {
                            foreach (CDtMonitorTarget target in CDtMoniTargetHandlerManager.Instance.TargetList.SettingList)
                            {
                                //FAX着信転送の監視先が登録されていたら、初期化されているか確認する
                                if (target.IsSeitonFaxSetting)
                                {
                                    // An initialized target is refreshed only when its
                                    // MonitorTargetType is SeitonFax, and it is passed as both
                                    // arguments with true. An uninitialized target is only
                                    // initialized in this pass; updateSeitonFaxSettingFolder is
                                    // not called for it during the same loop.
                                    if (target.IsSeitonFaxInitialized == true)
                                    {
                                        //FAX着信転送設定の監視先が、FAX着信転送用の監視先に存在するか確認する
                                        if (DtMonitorTargetType.SeitonFax.Equals(target.MonitorTargetType))
                                        {
                                            //FAX着信転送の一時保存フォルダ/状態フォルダを監視する
                                            updateSeitonFaxSettingFolder(target, target, true);
                                        }
                                    }
                                    else
                                    {
                                        //FAX着信転送設定の監視先の、一時変数を初期化する
                                        initializeSeitonFaxTarget(target);
                                    }
                                }
                            }
                        }
                        // The data type is forwarded so monitorAllFolders can tell the pause,
                        // porting and initialization variants apart. Unlike the single-folder
                        // case, there is no save, event or exception handling around this call.
                        bRet = monitorAllFolders(updateQueueData.DataType);
                        break;

                    //XML保存処理が行われていない監視対象管理XML情報をLogに出力 .
                    case DtNewArrivalUpdateDataTypes.SaveXmlLog:
                        if (CDtSettigInfoHandler.TaskTraySetting.IsMonitorNewArrival == false)
                        {
                            return bRet;
                        }
                        // SaveXmlLog follows the single-folder check path step for step. It
                        // differs only in the data type given to monitorFolder and in resetting
                        // the icon notify mode once everything succeeds.
                        string folderPath_For_SaveXmlLog = updateQueueData.FolderPath;
                        string cabinetPath_For_SaveXmlLog = getCabinetPathFromMonitorTargetList(folderPath_For_SaveXmlLog);
                        if (string.IsNullOrEmpty(cabinetPath_For_SaveXmlLog))
                        {
                            return bRet;
                        }

                        try
                        {
                            bRet = monitorFolder(folderPath_For_SaveXmlLog, cabinetPath_For_SaveXmlLog, updateQueueData.DataType);

                            CDtMoniFilesManager.Instance.Save();
                            if (CDtMoniFilesManager.Instance.IsWriteAccessFailed == false)
                            {
                                m_isShowXMLWriteAccessFailedMessage = false;
                            }

                            if (SaveNewArrivalLog != null)
                            {
                                var eventArgs = new CDtClearNewArrivalEventArgs();
                                //イベント発火.
                                SaveNewArrivalLog(null, eventArgs);
                            }
                        }
                        catch (CDtXmlLoadFailedException exc)
                        {
                            CDtDefines.Logger.LogErrorException(exc);
                            //XMLへの書き込みに失敗したメッセージを表示する
                            showXMLWriteAccessFailedMessage(false);
                            return false;
                        }
                        catch (CDtMonitorTargetException exc)
                        {
                            CDtDefines.Logger.LogErrorException(exc);
                            //XMLへの書き込みに失敗したメッセージを表示する
                            showXMLWriteAccessFailedMessage(false);
                            return false;
                        }
                        // Reached only when no exception was caught, because both catch blocks
                        // return. A failure therefore leaves m_isMainIconNotifyMode unchanged.
                        m_isMainIconNotifyMode = false;
                        break;

                    //フォルダ監視解除用.
                    case DtNewArrivalUpdateDataTypes.UnsetFolderMonitoring:
                    case DtNewArrivalUpdateDataTypes.UnsetS2fFolderMonitoring:
                        // Both unset variants go to the same method, which receives the whole
                        // queue item.
                        unsetFolderMonitoring(updateQueueData);
                        break;

                    //新着文書表示画面非表示通知に伴うコレクションクリア用.
                    case DtNewArrivalUpdateDataTypes.ClearCollection:
                        try
                        {
                            // Every entry that is not MyTray is collected first and removed
                            // afterwards. Removing inside this foreach would change the collection
                            // while it is being enumerated. If several MyTray entries exist,
                            // firstFolderData ends up as the last one met.
                            List<CDtNewArrivalFolderData> removeFolderDataList = new List<CDtNewArrivalFolderData>();
                            CDtNewArrivalFolderData firstFolderData = null;

                            foreach (CDtNewArrivalFolderData folderData in m_newArrivalCollection)
                            {
                                if (DtNewArrivalFolderTypes.MyTray.Equals(folderData.FolderType))
                                {
                                    firstFolderData = folderData;
                                    continue;
                                }
                                removeFolderDataList.Add(folderData);
                            }
                            Action action = delegate()
                                {
                                    foreach (CDtNewArrivalFolderData folderData in removeFolderDataList)
                                    {
                                        folderData.IsSelected = false;    //文書が未選択の状態にする
                                        m_newArrivalCollection.Remove(folderData);
                                        CDtSettigInfoHandler.TaskTrayUISetting.RemoveExpandedData(folderData.FolderPath);
                                    }
                                };
                            // Invoke runs the removals synchronously on the UI dispatcher. The
                            // collection is therefore already pruned before the comparison
                            // collection is rebuilt below.
                            DocumentMonitorMain.s_dispatcher.Invoke(action);

                            // After this step the comparison collection holds at most the kept
                            // MyTray entry, and m_isFolderRemoved is set even when nothing was
                            // removed. Any exception is logged and the item ends normally.
                            m_comparisonNewArrivalCollection.Clear();
                            m_isFolderRemoved = true;
                            //自分のトレイを求めるため、自分のトレイを含めなくてはならない.
                            if (firstFolderData != null)
                            {
                                m_comparisonNewArrivalCollection = new CDtNewArrivalDataObservableCollection();
                                m_comparisonNewArrivalCollection.Add(firstFolderData);
                            }
                        }
                        catch (Exception exc)
                        {
                            CDtDefines.Logger.LogErrorException(exc);
                        }

                        break;

                    //新着文書表示位置変更用.
                    case DtNewArrivalUpdateDataTypes.ChangeNewArrivalPosition:
                    case DtNewArrivalUpdateDataTypes.ChangeNewArrivalPositionAndCheck:
                        try
                        {
                            // The try wraps the whole loop, so an exception from one target logs
                            // and skips all remaining targets.
                            foreach (CDtMonitorTarget target in CDtMoniTargetHandlerManager.Instance.TargetList.TargetList)
                            {
                                changeNewArrivalPosition(target.FolderPath);
                            }
                        }
                        catch (Exception exc)
                        {
                            CDtDefines.Logger.LogErrorException(exc);
                        }

                        if (DtNewArrivalUpdateDataTypes.ChangeNewArrivalPositionAndCheck.Equals(updateQueueData.DataType))
                        {
                            // The follow-up Check for the same FolderPath is queued rather than
                            // run inline, so it happens only when the queue reaches it, after the
                            // repositioning above has finished.
                            CDtNewArrivalUpdateQueueData newUpdateQueueData
                                = new CDtNewArrivalUpdateQueueData(DtNewArrivalUpdateDataTypes.Check, updateQueueData.FolderPath);
                            Instance.Enqueue(newUpdateQueueData);
                        }
                        break;
                }
            }
            //マイトレイが選択されていたら、マイトレイを取得する
            else if (DtNewArrivalFolderTypes.MyTray.Equals(updateQueueData.FolderType))
            {
                switch (updateQueueData.DataType)
                {
                    //新着文書機能チェック用
                    case DtNewArrivalUpdateDataTypes.Check:
                        // The my-tray check has no IsMonitorNewArrival guard, unlike the
                        // monitoring-folder checks.
                        bRet = monitorMyTray();
                        break;

                    case DtNewArrivalUpdateDataTypes.ClearCollection:
                        try
                        {
                            // Only the entry at index 0 is removed, and only when it is a MyTray
                            // folder; a MyTray entry at any other index stays. The removed entry
                            // is added to the comparison collection, and m_isFolderRemoved is set.
                            if (m_newArrivalCollection.Count > 0)
                            {
                                CDtNewArrivalFolderData firstFolderData = m_newArrivalCollection[0] as CDtNewArrivalFolderData;
                                if (firstFolderData != null)
                                {
                                    if (DtNewArrivalFolderTypes.MyTray.Equals(firstFolderData.FolderType))
                                    {
                                        firstFolderData.IsSelected = false;
                                        Action action = delegate()
                                            {
                                                m_newArrivalCollection.Remove(firstFolderData);
                                            };
                                        // The removal runs synchronously on the dispatcher before
                                        // the expanded-state cleanup and the comparison update
                                        // that follow.
                                        DocumentMonitorMain.s_dispatcher.Invoke(action);

                                        CDtSettigInfoHandler.TaskTrayUISetting.RemoveExpandedData(firstFolderData.FolderPath);

                                        m_comparisonNewArrivalCollection.Add(firstFolderData);
                                        m_isFolderRemoved = true;
                                    }
                                }
                            }
                        }
                        catch (Exception exc)
                        {
                            CDtDefines.Logger.LogErrorException(exc);
                        }
                        break;
                }
            }
            //自動実行フォルダが選択されていたら、自動実行フォルダを取得する
            else if (DtNewArrivalFolderTypes.AutoExecutionFolder.Equals(updateQueueData.FolderType))
            {
                // Whichever case runs, including a data type that matches no case,
                // CDtAutoExecutionFilesManager is saved once after the switch. An exception that
                // escapes a case skips that save.
                switch (updateQueueData.DataType)
                {
                    //自動実行フォルダ機能のユーザー権限チェック用.
                    case DtNewArrivalUpdateDataTypes.CheckAccessAutoExecutionFolder:
                        // A non-empty FolderPath checks that one target. An empty or null path
                        // checks every registered auto-execution target.
                        if (!string.IsNullOrEmpty(updateQueueData.FolderPath))
                        {
                            CDtAutoExecutionTarget target = CDtAutoExecutionFolderManager.Instance.GetAutoExecutionTarget(updateQueueData.FolderPath);

                            // Only an active target that passes the access check is monitored, with
                            // false as the second argument.
                            if (!target.IsSuspended && checkAutoExecutionFolderAccess(target.FolderPath))
                            {
                                bRet = monitorAutoExecutionFolder(target.FolderPath, false);
                            }
                        }
                        else
                        {
                            // Each target has its own try, so one failing folder does not stop the
                            // others. Suspended targets skip monitoring but still reach
                            // addAutoExecutionSystemWatcher.
                            foreach (CDtAutoExecutionTarget target in CDtAutoExecutionFolderManager.Instance.TargetList.TargetList)
                            {
                                try
                                {
                                    //Suspend中は処理しない
                                    if (target.IsSuspended == false)
                                    {
                                        // When the lock cannot be taken, continue skips both the
                                        // monitoring and the watcher refresh for that target in
                                        // this pass.
                                        if (tryLockAutoExecutionFolder(target.FolderPath) == false)
                                        {
                                            //アクセス権限再チェック(SuspendとしてCDtAutoExecutionFolderManager.InitializeCabinetErrorList()に追加) 
                                            checkAutoExecutionFolderAccess(target.FolderPath);
                                            continue;
                                        }
                                        // This loop passes true after taking the lock, while the
                                        // single-target path above and MoveExcludedDocumentAll
                                        // pass false.
                                        bRet = monitorAutoExecutionFolder(target.FolderPath, true);
                                    }
                                    //ルート移動対応のため、Suspendと関係なく常にFileSystemWatcherを更新する
                                    addAutoExecutionSystemWatcher(target.CabinetPath, target.FolderPath);
                                }
                                catch (Exception exc)
                                {
                                    // IsSuspended is read again after the exception. If the
                                    // failing call left the target suspended, no error event is
                                    // raised. Otherwise the event carries AccessFailed, the
                                    // exception, the folder path and empty owner fields, with a
                                    // null sender.
                                    CDtDefines.Logger.LogErrorException(exc);

                                    // イベント発生  ・Suspended状態になった自動実行フォルダ情報をセットして、
                                    //                イベント元にイベントを通知します(新着文書一覧画面)

                                    //自動実行フォルダがSuspend時には通知しない(フォルダをTargetFolderListに追加していない)
                                    if (!target.IsSuspended)
                                    {
                                        var args = new CDtAutoExecutionFolderErrorEventArgs()
                                        {
                                            Error = DtAutoExecutionFolderError.AccessFailed,
                                            Exception = exc
                                        };
                                        if (args != null)
                                        {
                                            args.FolderPath = target.FolderPath;    ///< エラーになった自動実行フォルダのパスをセット
                                            args.OwnerPC = string.Empty;    ///< エラーになった自動実行フォルダの所有者PC名をセット
                                            args.OwnerUser = string.Empty;  ///< エラーになった自動実行フォルダの所所者ユーザーをセット
                                            AutoExecutionFolderErrorEvent?.Invoke(null, args);
                                        }
                                    }
                                }
                            }
                        }
                        break;

                    //自動実行フォルダ機能でサスペンド状態自動氷解用.
                    case DtNewArrivalUpdateDataTypes.CheckAccessAutoExecutionFolderForResume:
                    //新規に追加する
                    case DtNewArrivalUpdateDataTypes.AddAutoExecution:
                        // Resume and AddAutoExecution share this path. A non-suspended target that
                        // fails the access check breaks out at once, which also skips the watcher
                        // addition for AddAutoExecution. A suspended target is not monitored, but
                        // AddAutoExecution still adds its watcher.
                        CDtAutoExecutionTarget target_For_Resume = CDtAutoExecutionFolderManager.Instance.GetAutoExecutionTarget(updateQueueData.FolderPath);
                        if (!target_For_Resume.IsSuspended)
                        {
                            //自動実行フォルダのアクセス権限チェック
                            if (!checkAutoExecutionFolderAccess(target_For_Resume.FolderPath))
                            {
                                break;
                            }
                            bRet = monitorAutoExecutionFolder(target_For_Resume.FolderPath, true);
                        }
                        //ルート移動対応のため、Suspendと関係なく常にFileSystemWatcherを更新する
                        if (updateQueueData.DataType == DtNewArrivalUpdateDataTypes.AddAutoExecution)
                        {
                            // Only AddAutoExecution adds a watcher here; a resume request monitors
                            // the folder but leaves the watchers as they are.
                            addAutoExecutionSystemWatcher(target_For_Resume.CabinetPath, target_For_Resume.FolderPath);
                        }
                        break;


                    //自動実行フォルダのFileSystemWatcher削除用
                    case DtNewArrivalUpdateDataTypes.MoveExcludedDocument:
                        if (updateQueueData.FilePathList?.Count() == 2)
                        {
                            // The list is read as [cabinet path, folder path]. A null list or any
                            // count other than 2 does nothing.
                            removeAutoExecutionSystemWatcher(updateQueueData.FilePathList[0], updateQueueData.FilePathList[1]);
                        }
                        break;

                    //全自動実行フォルダの監視用
                    case DtNewArrivalUpdateDataTypes.MoveExcludedDocumentAll:
                        // Unlike the all-target check above, this loop takes no lock, has no
                        // per-target try and touches no watchers. One exception ends the whole
                        // loop.
                        foreach (CDtAutoExecutionTarget target in CDtAutoExecutionFolderManager.Instance.TargetList.TargetList)
                        {
                            //自動実行フォルダのアクセス権限チェック
                            if (!target.IsSuspended && checkAutoExecutionFolderAccess(target.FolderPath))
                            {
                                bRet = monitorAutoExecutionFolder(target.FolderPath, false);
                            }
                        }
                        break;

                    //自動実行フォルダにファイルが追加された場合
                    case DtNewArrivalUpdateDataTypes.AddFileToAutoExecutionFolder:
                        //自動実行のSuspend時は処理しない
                        CDtAutoExecutionTarget targetAdd = CDtAutoExecutionFolderManager.Instance.GetAutoExecutionTarget(updateQueueData.FolderPath);
                        // Additions are ignored for suspended targets and for targets that fail
                        // the access check. The deletions and renames below are handled regardless
                        // of suspension.
                        if (!targetAdd.IsSuspended && checkAutoExecutionFolderAccess(targetAdd.FolderPath))
                        {
                            addFileToAutoExecutionFolder(updateQueueData.FolderPath, updateQueueData.FilePathList);
                        }
                        break;

                    //自動実行フォルダからファイルが削除された場合
                    case DtNewArrivalUpdateDataTypes.DeleteFileFromAutoExecutionFolder:
                        //自動実行のSuspend時も処理する
                        deleteFileFromAutoExecutionFolder(updateQueueData.FolderPath, updateQueueData.FilePathList);
                        break;

                    //自動実行フォルダ内にて、ファイルのリネームされた場合
                    case DtNewArrivalUpdateDataTypes.RenameFileInAutoExecutionFolder:
                        //自動実行のSuspend時も処理する
                        renameFileInAutoExecutionFolder(updateQueueData.FolderPath, updateQueueData.FilePathList);
                        break;
                }
                //自動実行ファイル管理情報を保存する
                CDtAutoExecutionFilesManager.Instance.Save();
            }

            // For the monitoring-folder and my-tray branches, this is the only exit besides the
            // early returns and caught exceptions.
            return bRet;
        }
        #endregion

        #region "FileSystemWatcher 処理"
        /// <summary>
        /// 自動実行フォルダ内の新規追加・変更があった時のイベントを処理します.
        /// </summary>
        /// <param name="sender">イベント発生元オブジェクト</param>
        /// <param name="e">フォルダの状態変化の情報を含む CDtFileSystemEventArgs オブジェクトがセットされている</param>
        private static void onAutoExecutionFolderFileSystemWatcherChanged(object sender, CDtFileSystemEventArgs e)
        {
            // Created and Changed both become an add request. Deleted becomes a delete request,
            // and Renamed becomes a rename request. The raw path is always placed first in
            // filePathList.
            WatcherChangeTypes changeType = e.ChangeType;

            CDtNewArrivalUpdateQueueData updateQueueData = null;
            List<string> filePathList = new List<string>();
            filePathList.Add(e.FullPath);

            switch (changeType)
            {
                case WatcherChangeTypes.Created:
                case WatcherChangeTypes.Changed:
                    updateQueueData = new CDtNewArrivalUpdateQueueData(DtNewArrivalFolderTypes.AutoExecutionFolder,
                        DtNewArrivalUpdateDataTypes.AddFileToAutoExecutionFolder, filePathList);
                    break;
                case WatcherChangeTypes.Deleted:
                    updateQueueData = new CDtNewArrivalUpdateQueueData(DtNewArrivalFolderTypes.AutoExecutionFolder,
                        DtNewArrivalUpdateDataTypes.DeleteFileFromAutoExecutionFolder, filePathList);
                    break;
                case WatcherChangeTypes.Renamed:
                    // For a rename the list becomes [new full path, old full path], and that order
                    // reaches renameFileInAutoExecutionFolder.
                    filePathList.Add(e.OldFullPath);
                    updateQueueData = new CDtNewArrivalUpdateQueueData(DtNewArrivalFolderTypes.AutoExecutionFolder,
                        DtNewArrivalUpdateDataTypes.RenameFileInAutoExecutionFolder, filePathList);
                    break;
                // A value equal to All is treated as a change to the folder itself. It queues an
                // access check on e.Directory instead of passing a file list.
                case WatcherChangeTypes.All:
                    //フォルダに変更があった場合
                    updateQueueData = new CDtNewArrivalUpdateQueueData(DtNewArrivalFolderTypes.AutoExecutionFolder,
                        DtNewArrivalUpdateDataTypes.CheckAccessAutoExecutionFolder, e.Directory);
                    break;
            }

            // Any other change type, including a combination of flags that is not exactly All,
            // leaves updateQueueData null, and nothing is queued.
            if (updateQueueData != null)
            {
                Instance.Enqueue(updateQueueData);
            }
        }

        #endregion

        #region "FileSystemWatcher Add/Remove 処理"
        //自動実行フォルダ機能でルート移動が行われると、古い情報のFileSystemWatcherを削除する
        //自動実行フォルダ機能にてファイルの移動が行われると、ファイルを移動する前の自動実行フォルダの監視が不要なので削除する
        private static void removeAutoExecutionSystemWatcher(string i_cabinetPath, string i_folderPath)
        {
            // When no protocol handler wrapper exists for the cabinet, the method does nothing.
            CDtProtocolHandlerWrapper protocolHandlerWrapper = getProtocolHandlerWrapper(i_cabinetPath);

            if (protocolHandlerWrapper != null)
            {
                // Removal is attempted only for a folder path that is currently listed as watched,
                // so a path that is not watched returns quietly.
                if (protocolHandlerWrapper.GetFileSystemWatcherPathList().Contains(i_folderPath)
                    == false)
                {
                    return;
                }
                protocolHandlerWrapper.RemoveFileSystemWatcher(DtFileSystemEventType.AutoExecutionFolder, i_folderPath);
            }
        }

        //自動実行フォルダ機能にて新規に追加(ルート移動も含む)されると、自動実行フォルダのFileSystemWatcherを新規に追加する
        private static void addAutoExecutionSystemWatcher(string i_cabinetPath, string i_folderPath)
        {
            // Without a wrapper for the cabinet, no watcher is added.
            CDtProtocolHandlerWrapper protocolHandlerWrapper = getProtocolHandlerWrapper(i_cabinetPath);

            if (protocolHandlerWrapper != null)
            {
                // A capability that is null or reports no FileSystemWatcher support leaves the
                // folder without a watcher. That folder then produces no add, delete or rename
                // items from file changes.
                CDtCabinetCapability capability = protocolHandlerWrapper.GetCabinetCapability(i_cabinetPath, i_folderPath);
                if (capability == null || !capability.CanFileSystemWatcher)
                {
                    return;
                }

                // Every auto-execution folder registers the same static handler, so changes from
                // all of them feed the single queue through Instance.
                protocolHandlerWrapper.AddFileSystemWatcher(DtFileSystemEventType.AutoExecutionFolder, i_folderPath,
                    onAutoExecutionFolderFileSystemWatcherChanged);
            }

        }
        #endregion
    }
}
