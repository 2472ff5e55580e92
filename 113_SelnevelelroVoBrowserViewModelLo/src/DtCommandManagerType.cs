namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// コマンド管理装置の種類
    /// </summary>
    public enum DtCommandManagerType
    {
        /// <summary>
        /// アプリケーション
        /// </summary>
        ApplicationCommandManager,

        /// <summary>
        /// キャビネット
        /// </summary>
        CabinetCommandManager,

        /// <summary>
        /// 出力
        /// </summary>
        OutputCommandManager,

        /// <summary>
        /// 入力
        /// </summary>
        InputCommandManager,

        /// <summary>
        /// 外部プロセス (外部出力アイコン)
        /// </summary>
        OuterProcess,

        /// <summary>
        /// 初期設定
        /// </summary>
        SettingCommandManager,

        /// <summary>
        /// ヘルプ
        /// </summary>
        HelpCommandManager,

        /// <summary>
        /// プレビュー
        /// </summary>
        PreviewCommandManager,

        /// <summary>
        /// キャビネット操作
        /// </summary>
        CabinetOperationCommandManager,

        /// <summary>
        /// ごみ箱
        /// </summary>
        RecycleBinCommandManager,

        /// <summary>
        /// 作業フォルダ
        /// </summary>
        WorkingFolderCommandManager,

        /// <summary>
        /// FAX ライブラリ
        /// </summary>
        FaxLibraryCommandManager,

        /// <summary>
        /// プロパティ
        /// </summary>
        PropertyCommandManager,

        /// <summary>
        /// 検索
        /// </summary>
        SearchCommandManager,

        /// <summary>
        /// 検索条件
        /// </summary>
        SearchConditionCommandManager,

        /// <summary>
        /// 名前の変更
        /// </summary>
        RenameCommandManager,

        /// <summary>
        /// その他
        /// </summary>
        OtherCommandManager,

        /// <summary>
        /// 文書モニター
        /// </summary>
        DocumentMonitorCommandManager,

        /// <summary>
        /// 共通ダイアログ
        /// </summary>
        CommonDialogCommandManager,

        /// <summary>
        /// 表示フォルダの選択
        /// </summary>
        DisplayFolderSelectCommandManager,

        /// <summary>
        /// ファイル・フォルダの表示方法
        /// </summary>
        FileFolderDisplayMethodCommandManager,

        /// <summary>
        /// その他の表示切替
        /// </summary>
        DisplayChangeOtherCommandManager,

        /// <summary>
        /// ファイル・フォルダの編集
        /// </summary>
        FileFolderEditCommandManager,

        /// <summary>
        /// ファイル・フォルダの操作
        /// </summary>
        FileFolderOperationCommandManager,

        /// <summary>
        /// ファイル管理
        /// </summary>
        FileManagementCommandManager,

        /// <summary>
        /// ドラッグ＆ドロップ
        /// </summary>
        DragAndDropCommandManager,
    }
}
