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
    }
}
