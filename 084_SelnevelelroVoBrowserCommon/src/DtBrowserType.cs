namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ブラウザ画面の種類 (<see cref="IDtBrowserWindow.Type"/>)。
    /// </summary>
    public enum DtBrowserType
    {
        /// <summary>
        /// メインブラウザ
        /// </summary>
        MainBrowser,

        /// <summary>
        /// 検索結果ウィンドウ
        /// </summary>
        Search,

        /// <summary>
        /// フォルダ参照ダイアログ
        /// </summary>
        FolderBrowserDialog,

        /// <summary>
        /// フォルダ参照ダイアログ (ライブラリのみ)
        /// </summary>
        FolderBrowserLibraryOnlyDialog,

        /// <summary>
        /// フォルダ参照ダイアログ (DBマネージャのクロール範囲設定)
        /// </summary>
        FolderBrowserDBManagerCrawlScopeSetDialog,

        /// <summary>
        /// 未指定 (ブラウザ画面なし)
        /// </summary>
        None,

        /// <summary>
        /// ダミー (共通ダイアログを静的に起動する時のダミーウィンドウ。ロジックの初期化を行わない)
        /// </summary>
        Invalid,

        /// <summary>
        /// 検索場所の参照元一覧ダイアログ (ライブラリ情報を取得する)
        /// </summary>
        SourceListDialog,

        /// <summary>
        /// 検索条件ダイアログ (参照元一覧ダイアログの関連ウィンドウ)
        /// </summary>
        TargetSearchCondtionDialog,

        /// <summary>
        /// ポータルサイトブラウザ
        /// </summary>
        MyPortalSite,

        /// <summary>
        /// 内部エディタ (ブラウザのViewModelが登録されていない)
        /// </summary>
        InternalEditor,

        /// <summary>
        /// 結合ファイル選択ダイアログ
        /// </summary>
        MergeFileSelect,

        /// <summary>
        /// ファイル選択ダイアログ
        /// </summary>
        FolderBrowserFileSelect,

        /// <summary>
        /// アイテム保存ダイアログ
        /// </summary>
        ItemSaveDialog,

        /// <summary>
        /// 文書取り込みダイアログ
        /// </summary>
        DocumentImportDialog,

        /// <summary>
        /// ファクスライブラリブラウザ
        /// </summary>
        FaxLibraryBrowser,

        /// <summary>
        /// ファイルを開くダイアログ
        /// </summary>
        CommonDialogOpen,

        /// <summary>
        /// 名前を付けて保存ダイアログ
        /// </summary>
        CommonDialogSave,

        /// <summary>
        /// ジョブ管理ブラウザ (ファイル一覧がナビゲーションの選択ノードに従う)
        /// </summary>
        JobManagement,

        /// <summary>
        /// ヘルプブラウザ (ファイル一覧がナビゲーションの選択ノードに従う)
        /// </summary>
        Help,

        /// <summary>
        /// プレビューウィンドウ (選択中の文書をプレビューペインとは別のウィンドウで表示・編集する)
        /// </summary>
        PreviewWindow,

        /// <summary>
        /// 整理 (メインブラウザと同じくメモを編集できるブラウザ)
        /// </summary>
        Arrange,

        /// <summary>
        /// ファイルダイアログのウィンドウ (FileDialog)
        /// </summary>
        File,

        /// <summary>
        /// 共通ダイアログ (ファイルダイアログの ViewModel の既定の種類)
        /// </summary>
        CommonDialog,

        /// <summary>
        /// エクスポート (ファイル取り出しのために一時的に作るツリーアイテム)
        /// </summary>
        Export,

        /// <summary>
        /// 外部出力アイコン (エディタの外部出力アイコンを実行するためのウィンドウ)
        /// </summary>
        OuterOutputIcon,

        /// <summary>
        /// フォルダ参照ダイアログ (フォルダを選択する操作とファイル表示の操作を Space キー 1 つにまとめる)
        /// </summary>
        FolderBrowserAndFlavorFileCheck,

        /// <summary>
        /// クロール範囲のフォルダを取得するフォルダ参照ダイアログ (新しいフォルダを作れない)
        /// </summary>
        GetCrawlScopeFolderDialog,

        /// <summary>
        /// DBマネージャのデータベース接続の管理から開くファイルダイアログ
        /// </summary>
        DataBaseConnectionManager,

        /// <summary>
        /// DBマネージャのクロール範囲の設定から開くファイルダイアログ
        /// </summary>
        CrawlScopeSetting,

        /// <summary>
        /// キャビネット (キャビネットの表示設定・宛先一覧・フォルダ参照ダイアログ)
        /// </summary>
        Cabinet,

        /// <summary>
        /// 新着文書 (監視フォルダの一覧)
        /// </summary>
        NewDocumentArrival,

        /// <summary>
        /// 抽出設定の保存先を選ぶフォルダ参照ダイアログ
        /// </summary>
        Extraction,

        /// <summary>
        /// デザインサーバ環境のブラウザ
        /// </summary>
        DesignServer,
    }
}
