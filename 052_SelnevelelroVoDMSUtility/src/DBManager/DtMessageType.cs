namespace Selnevel.elroVo.DMS.Utility.DBManager
{
    /// <summary>
    /// DBマネージャへのメッセージ種別 (CDtMessage.MessageType)
    /// </summary>
    /// <remarks>
    /// The library messages are sent by CDtDBManagerUtility / CDtDBManagerFaxUtility and handled by
    /// CDtDBManager. The document messages reach CDtLifeCycleManager.Update, where the library
    /// type's DAO command creater turns each into its own command. The job monitor messages are
    /// handled by the fax send log job monitor.
    /// </remarks>
    public enum DtMessageType
    {
        #region ライブラリ

        /// <summary>ライブラリのインスタンスを新規作成</summary>
        NewInstance,

        /// <summary>ライブラリのインスタンスを破棄</summary>
        DisponseInstance,

        /// <summary>ライブラリを作成 (キャビネット追加)</summary>
        CreateLibrary,

        /// <summary>ライブラリのモードを変更 (キャビネット変更)</summary>
        ChangeLibrary,

        /// <summary>ライブラリを削除 (キャビネット削除)</summary>
        DeleteLibrary,

        /// <summary>通知プロバイダを常に新規に起動 (外部プロセスのキャビネット監視開始)</summary>
        NewLibraryWatcherStart,

        /// <summary>通知プロバイダを起動 (キャビネット監視開始)</summary>
        StartNotificationProviders,

        /// <summary>クロール許可設定に基づいて通知プロバイダを起動</summary>
        StartNotificationProvidersByCrawlTargetSetting,

        /// <summary>通知プロバイダを停止 (キャビネット監視終了)</summary>
        LibraryWatcherStop,

        /// <summary>ライブラリのテーブルを初期化</summary>
        InitializeLibrary,

        /// <summary>サムネイルキャッシュの有効無効を切り替え</summary>
        ChangeThumbnailCacheValidation,

        /// <summary>データベース運用(ポーリング)間隔を変更</summary>
        ChangePoolingInterval,

        /// <summary>DBマネージャを停止</summary>
        Shutdown,

        #endregion

        #region ドキュメント

        /// <summary>ドキュメントが追加された (FAX: ジョブの取込み)</summary>
        AddDocument,

        /// <summary>ドキュメントが更新された (FAX: ジョブ状態の編集、アイテムプロパティの更新)</summary>
        UpdateDocument,

        /// <summary>ドキュメントが削除された</summary>
        DeleteDocument,

        /// <summary>ドキュメント情報の補完更新</summary>
        CompUpdate,

        /// <summary>通知によるドキュメントの追加</summary>
        NotifyAddDocument,

        /// <summary>ドキュメントの名前が変更された</summary>
        RenameDocument,

        /// <summary>クロールが中断された</summary>
        Aborted,

        /// <summary>クロールが終了した</summary>
        CrawlerEnd,

        /// <summary>ドキュメントがごみ箱へ削除された</summary>
        Deleted_RecycleBin,

        /// <summary>ドキュメントがごみ箱から復元された</summary>
        Restored_RecycleBin,

        #endregion

        #region ジョブモニタ

        /// <summary>ジョブモニタを終了</summary>
        CommonQuit,

        /// <summary>送信履歴の取込みを開始</summary>
        HistoryStart,

        /// <summary>送信履歴の取込みを停止</summary>
        HistoryStop,

        #endregion
    }
}
