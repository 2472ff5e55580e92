namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 新着監視の更新要求の種別（新着データ更新キューに積まれる要求、ブラウザからドキュメントモニタへの通知）
    /// </summary>
    public enum DtNewArrivalUpdateDataTypes
    {
        /// <summary>None</summary>
        None = 0,

        /// <summary>文書の追加</summary>
        Add,

        /// <summary>ADD_CHILD_DOCUMENT</summary>
        ADD_CHILD_DOCUMENT,

        /// <summary>ADD_CHILD_FOLDER</summary>
        ADD_CHILD_FOLDER,

        /// <summary>ADD_CHILD_FOLDER_DOCUMENT</summary>
        ADD_CHILD_FOLDER_DOCUMENT,

        /// <summary>ADD_DOCUMENT_MY_TRAY</summary>
        ADD_DOCUMENT_MY_TRAY,

        /// <summary>ADD_MONITORING_FOLDER</summary>
        ADD_MONITORING_FOLDER,

        /// <summary>ADD_MY_TRAY_FOLDER</summary>
        ADD_MY_TRAY_FOLDER,

        /// <summary>AddAutoExecution</summary>
        AddAutoExecution,

        /// <summary>AddFile</summary>
        AddFile,

        /// <summary>AddFileToAutoExecutionFolder</summary>
        AddFileToAutoExecutionFolder,

        /// <summary>AddFolder</summary>
        AddFolder,

        /// <summary>All</summary>
        All,

        /// <summary>All_Mark_Read</summary>
        All_Mark_Read,

        /// <summary>AnalysisAndExecute</summary>
        AnalysisAndExecute,

        /// <summary>Archived</summary>
        Archived,

        /// <summary>AutoExecute</summary>
        AutoExecute,

        /// <summary>AutoExecuteNew</summary>
        AutoExecuteNew,

        /// <summary>AutoExecuteRename</summary>
        AutoExecuteRename,

        /// <summary>AutoExecuteUpdate</summary>
        AutoExecuteUpdate,

        /// <summary>AutoExecution</summary>
        AutoExecution,

        /// <summary>AutoExecutionConfirm</summary>
        AutoExecutionConfirm,

        /// <summary>AutoExecutionFileUpdate</summary>
        AutoExecutionFileUpdate,

        /// <summary>AutoExecutionFileUpdateAndFileDeletion</summary>
        AutoExecutionFileUpdateAndFileDeletion,

        /// <summary>AutoExecutionFileUpdateAndReExecute</summary>
        AutoExecutionFileUpdateAndReExecute,

        /// <summary>AutoExecutionFolderArrival</summary>
        AutoExecutionFolderArrival,

        /// <summary>AutoExecutionFolderDeparture</summary>
        AutoExecutionFolderDeparture,

        /// <summary>AutoExecutionFolderError</summary>
        AutoExecutionFolderError,

        /// <summary>AutoExecutionMonitorTargetViewCacheClear</summary>
        AutoExecutionMonitorTargetViewCacheClear,

        /// <summary>AutoExecutionQueueClear</summary>
        AutoExecutionQueueClear,

        /// <summary>AutoExecutionReExecute</summary>
        AutoExecutionReExecute,

        /// <summary>AutoExecutionRemove</summary>
        AutoExecutionRemove,

        /// <summary>AutoExecutionResult</summary>
        AutoExecutionResult,

        /// <summary>AutoExecutionTargetFolderViewCacheReload</summary>
        AutoExecutionTargetFolderViewCacheReload,

        /// <summary>AutoExecutionTaskComplete</summary>
        AutoExecutionTaskComplete,

        /// <summary>AutoFileGeneratingAndAutoExecutionProcess</summary>
        AutoFileGeneratingAndAutoExecutionProcess,

        /// <summary>BasedPath</summary>
        BasedPath,

        /// <summary>CHANGE_ADD_CHANGE_CHILD_DOCUMENT_FOR_MY_TRAY</summary>
        CHANGE_ADD_CHANGE_CHILD_DOCUMENT_FOR_MY_TRAY,

        /// <summary>CHANGE_CHILD_DOCUMENT</summary>
        CHANGE_CHILD_DOCUMENT,

        /// <summary>CHANGE_CHILD_DOCUMENT_FOR_MY_TRAY</summary>
        CHANGE_CHILD_DOCUMENT_FOR_MY_TRAY,

        /// <summary>CHANGE_CHILD_FOLDER</summary>
        CHANGE_CHILD_FOLDER,

        /// <summary>CHANGE_DOCUMENT_INFO</summary>
        CHANGE_DOCUMENT_INFO,

        /// <summary>CHANGE_DOCUMENT_MY_TRAY</summary>
        CHANGE_DOCUMENT_MY_TRAY,

        /// <summary>CHANGE_FOLDER_LOCK_STATUS</summary>
        CHANGE_FOLDER_LOCK_STATUS,

        /// <summary>CHANGE_FOLDER_OTHER_INFO</summary>
        CHANGE_FOLDER_OTHER_INFO,

        /// <summary>CHANGE_HOT_FOLDER</summary>
        CHANGE_HOT_FOLDER,

        /// <summary>CHANGE_INFORMATION</summary>
        CHANGE_INFORMATION,

        /// <summary>CHANGE_MONITORING_FOLDER</summary>
        CHANGE_MONITORING_FOLDER,

        /// <summary>CHANGE_MY_PAGE</summary>
        CHANGE_MY_PAGE,

        /// <summary>CHANGE_MY_TRAY</summary>
        CHANGE_MY_TRAY,

        /// <summary>CHANGE_MY_TRAY_FOLDER</summary>
        CHANGE_MY_TRAY_FOLDER,

        /// <summary>CHANGE_PIN_LIST</summary>
        CHANGE_PIN_LIST,

        /// <summary>CHANGE_RESOURCEID</summary>
        CHANGE_RESOURCEID,

        /// <summary>ChangeAutoExecuteTaskStatus</summary>
        ChangeAutoExecuteTaskStatus,

        /// <summary>ChangeAutoExecutionQueueMenuItemStates</summary>
        ChangeAutoExecutionQueueMenuItemStates,

        /// <summary>ChangeCreatingStatusUpdate</summary>
        ChangeCreatingStatusUpdate,

        /// <summary>ChangeNewArrivalPosition</summary>
        ChangeNewArrivalPosition,

        /// <summary>ChangeNewArrivalPositionAndCheck</summary>
        ChangeNewArrivalPositionAndCheck,

        /// <summary>Check</summary>
        Check,

        /// <summary>CheckAccessAutoExecutionFolder</summary>
        CheckAccessAutoExecutionFolder,

        /// <summary>CheckAccessAutoExecutionFolderForResume</summary>
        CheckAccessAutoExecutionFolderForResume,

        /// <summary>CheckAll</summary>
        CheckAll,

        /// <summary>CheckSelectedFolderWithDisablePorting</summary>
        CheckSelectedFolderWithDisablePorting,

        /// <summary>CheckWithDisablePorting</summary>
        CheckWithDisablePorting,

        /// <summary>CheckWithMonitoringPause</summary>
        CheckWithMonitoringPause,

        /// <summary>CheckWithMonitoringPauseAndDisablePorting</summary>
        CheckWithMonitoringPauseAndDisablePorting,

        /// <summary>ClearCollection</summary>
        ClearCollection,

        /// <summary>ClearEmphasisOK</summary>
        ClearEmphasisOK,

        /// <summary>CONFIRM_INCOMING_DOCUMENT</summary>
        CONFIRM_INCOMING_DOCUMENT,

        /// <summary>ConfirmedFileAddition</summary>
        ConfirmedFileAddition,

        /// <summary>COUNT_UP_PAGE</summary>
        COUNT_UP_PAGE,

        /// <summary>Current</summary>
        Current,

        /// <summary>DELETE_ALL</summary>
        DELETE_ALL,

        /// <summary>DeleteComment</summary>
        DeleteComment,

        /// <summary>文書の削除</summary>
        Deleted,

        /// <summary>DeletedExisting</summary>
        DeletedExisting,

        /// <summary>DeleteFileFromAutoExecutionFolder</summary>
        DeleteFileFromAutoExecutionFolder,

        /// <summary>DeleteItem</summary>
        DeleteItem,

        /// <summary>DeleteUpdateTarget</summary>
        DeleteUpdateTarget,

        /// <summary>DisableAutoExecutionMenuItemStates</summary>
        DisableAutoExecutionMenuItemStates,

        /// <summary>DisableAutoExecutionQueueMenuItemStates</summary>
        DisableAutoExecutionQueueMenuItemStates,

        /// <summary>DISCONNECT_PINCODE</summary>
        DISCONNECT_PINCODE,

        /// <summary>DocumentList</summary>
        DocumentList,

        /// <summary>EmphasisUpdateOK</summary>
        EmphasisUpdateOK,

        /// <summary>EnableAutoExecutionMenuItemStates</summary>
        EnableAutoExecutionMenuItemStates,

        /// <summary>EnableAutoExecutionQueueMenuItemStates</summary>
        EnableAutoExecutionQueueMenuItemStates,

        /// <summary>Errored</summary>
        Errored,

        /// <summary>EventMonitoringThread</summary>
        EventMonitoringThread,

        /// <summary>ExecuteFailed</summary>
        ExecuteFailed,

        /// <summary>ExecuteRefreshTargetNodeUpdate</summary>
        ExecuteRefreshTargetNodeUpdate,

        /// <summary>FailFileOccuredConfirmation</summary>
        FailFileOccuredConfirmation,

        /// <summary>FileAdd</summary>
        FileAdd,

        /// <summary>FileConfirmationPendingReductionChecked</summary>
        FileConfirmationPendingReductionChecked,

        /// <summary>FileLeafName</summary>
        FileLeafName,

        /// <summary>FileOpen</summary>
        FileOpen,

        /// <summary>FileOperationLockTimeout</summary>
        FileOperationLockTimeout,

        /// <summary>FolderRemoved</summary>
        FolderRemoved,

        /// <summary>Import</summary>
        Import,

        /// <summary>InitializeAutoExecutionQueueAndFolder</summary>
        InitializeAutoExecutionQueueAndFolder,

        /// <summary>InitializeTaskTray</summary>
        InitializeTaskTray,

        /// <summary>ItemMove</summary>
        ItemMove,

        /// <summary>LocationDisable</summary>
        LocationDisable,

        /// <summary>LOG_IN_SUCCESS</summary>
        LOG_IN_SUCCESS,

        /// <summary>MonitorFolderFileAddition</summary>
        MonitorFolderFileAddition,

        /// <summary>MonitorFolderFileDeletion</summary>
        MonitorFolderFileDeletion,

        /// <summary>MonitoringAutoExecutionFolders</summary>
        MonitoringAutoExecutionFolders,

        /// <summary>MonitoringFolder</summary>
        MonitoringFolder,

        /// <summary>MonitoringSubAutoExecutionFolders</summary>
        MonitoringSubAutoExecutionFolders,

        /// <summary>MonitorItemDeletion</summary>
        MonitorItemDeletion,

        /// <summary>MonitorItemUpdateEventRun</summary>
        MonitorItemUpdateEventRun,

        /// <summary>MonitorItemUpdateEventRunAndDeleteFile</summary>
        MonitorItemUpdateEventRunAndDeleteFile,

        /// <summary>MonitorTargetFileCacheClear</summary>
        MonitorTargetFileCacheClear,

        /// <summary>MonitorTargetViewCacheClear</summary>
        MonitorTargetViewCacheClear,

        /// <summary>Move</summary>
        Move,

        /// <summary>MoveExcludedDocument</summary>
        MoveExcludedDocument,

        /// <summary>MoveExcludedDocumentAll</summary>
        MoveExcludedDocumentAll,

        /// <summary>MyworkingFolder</summary>
        MyworkingFolder,

        /// <summary>NewArrivalViewCacheReload</summary>
        NewArrivalViewCacheReload,

        /// <summary>NEWCOMING_FILE</summary>
        NEWCOMING_FILE,

        /// <summary>NewComment</summary>
        NewComment,

        /// <summary>NotificationWindowFailedFileArrivalUpdate</summary>
        NotificationWindowFailedFileArrivalUpdate,

        /// <summary>NotificationWindowFolderErrorUpdate</summary>
        NotificationWindowFolderErrorUpdate,

        /// <summary>NotificationWindowForegroundWindowUpdate</summary>
        NotificationWindowForegroundWindowUpdate,

        /// <summary>NotificationWindowReducedFilesUpdate</summary>
        NotificationWindowReducedFilesUpdate,

        /// <summary>OTHER_DOCUMENT_INFO</summary>
        OTHER_DOCUMENT_INFO,

        /// <summary>Overwrite</summary>
        Overwrite,

        /// <summary>PackageRemove</summary>
        PackageRemove,

        /// <summary>PackageUpdate</summary>
        PackageUpdate,

        /// <summary>Read</summary>
        Read,

        /// <summary>ReadAll</summary>
        ReadAll,

        /// <summary>ReadDocument</summary>
        ReadDocument,

        /// <summary>RecoverTaskMenuStates</summary>
        RecoverTaskMenuStates,

        /// <summary>RELOAD_MONITORING_FOLDER</summary>
        RELOAD_MONITORING_FOLDER,

        /// <summary>Remove</summary>
        Remove,

        /// <summary>REMOVE_CHILD_DOCUMENT</summary>
        REMOVE_CHILD_DOCUMENT,

        /// <summary>REMOVE_CHILD_FOLDER</summary>
        REMOVE_CHILD_FOLDER,

        /// <summary>REMOVE_DOCUMENT_MY_TRAY</summary>
        REMOVE_DOCUMENT_MY_TRAY,

        /// <summary>REMOVED_FILE</summary>
        REMOVED_FILE,

        /// <summary>RemoveFromFailed</summary>
        RemoveFromFailed,

        /// <summary>RemoveMonitoringFolder</summary>
        RemoveMonitoringFolder,

        /// <summary>Rename</summary>
        Rename,

        /// <summary>RenameData</summary>
        RenameData,

        /// <summary>RenameFileInAutoExecutionFolder</summary>
        RenameFileInAutoExecutionFolder,

        /// <summary>RenameFilePath</summary>
        RenameFilePath,

        /// <summary>SaveSettingFile</summary>
        SaveSettingFile,

        /// <summary>SaveXmlLog</summary>
        SaveXmlLog,

        /// <summary>SeitonFaxMonitorFolderUpdate</summary>
        SeitonFaxMonitorFolderUpdate,

        /// <summary>SeitonFolderAdd</summary>
        SeitonFolderAdd,

        /// <summary>SettingResetType</summary>
        SettingResetType,

        /// <summary>SetViewAutoExecutionStatus</summary>
        SetViewAutoExecutionStatus,

        /// <summary>SetViewFolderIcon</summary>
        SetViewFolderIcon,

        /// <summary>SortDocuments</summary>
        SortDocuments,

        /// <summary>SortNotInformationCollection</summary>
        SortNotInformationCollection,

        /// <summary>SoundStop</summary>
        SoundStop,

        /// <summary>Summary</summary>
        Summary,

        /// <summary>TargetItems</summary>
        TargetItems,

        /// <summary>TargetListInformation</summary>
        TargetListInformation,

        /// <summary>TargetUploded</summary>
        TargetUploded,

        /// <summary>UnRead</summary>
        UnRead,

        /// <summary>UnsetFolderMonitoring</summary>
        UnsetFolderMonitoring,

        /// <summary>UnsetS2fFolderMonitoring</summary>
        UnsetS2fFolderMonitoring,

        /// <summary>UpdateAll</summary>
        UpdateAll,

        /// <summary>UpdateBrowserShowNewArrivalWindow</summary>
        UpdateBrowserShowNewArrivalWindow,

        /// <summary>UpdateComment</summary>
        UpdateComment,

        /// <summary>文書の更新</summary>
        Updated,

        /// <summary>UPDATED_FILE_PROPERTY</summary>
        UPDATED_FILE_PROPERTY,

        /// <summary>文書名の変更</summary>
        UpdateDocumentName,

        /// <summary>UpdateFile</summary>
        UpdateFile,

        /// <summary>UpdateFolder</summary>
        UpdateFolder,

        /// <summary>UpdateItem</summary>
        UpdateItem,

        /// <summary>UpdateListDeleteMonitorisTargetNotFound</summary>
        UpdateListDeleteMonitorisTargetNotFound,

        /// <summary>UpdateNewArrivalIndicationTimer</summary>
        UpdateNewArrivalIndicationTimer,

        /// <summary>UpdateNotificationIcon</summary>
        UpdateNotificationIcon,

        /// <summary>UpdateProcessingStatusDataGrid</summary>
        UpdateProcessingStatusDataGrid,

        /// <summary>UpdateRate</summary>
        UpdateRate,

        /// <summary>UpdateReceiveData</summary>
        UpdateReceiveData,

        /// <summary>UpdateRemarks</summary>
        UpdateRemarks,

        /// <summary>UpdateTargetDataOnly</summary>
        UpdateTargetDataOnly,

        /// <summary>UpdateTargetTree</summary>
        UpdateTargetTree,

        /// <summary>ViewAutoExecutionFolder</summary>
        ViewAutoExecutionFolder,

        /// <summary>ViewNothing</summary>
        ViewNothing,

        /// <summary>WorkingFolder</summary>
        WorkingFolder,

        /// <summary>WorkingFolderAdd</summary>
        WorkingFolderAdd,

        /// <summary>WorkingFolderDelete</summary>
        WorkingFolderDelete,
    }
}
