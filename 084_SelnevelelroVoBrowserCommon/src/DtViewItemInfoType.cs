namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ブラウザに表示するアイテムの種類 (<see cref="IDtViewItemInfo.ViewItemInfoType"/>)。
    /// </summary>
    public enum DtViewItemInfoType
    {
        /// <summary>
        /// 指定なし
        /// </summary>
        None,

        /// <summary>
        /// ファイル
        /// </summary>
        File,

        /// <summary>
        /// カテゴリ
        /// </summary>
        Category,

        /// <summary>
        /// ローカル検索条件のアイテム
        /// </summary>
        CategoryLocalSearchItem,

        /// <summary>
        /// グローバル検索条件のアイテム
        /// </summary>
        CategoryGlobalSearchItem,

        /// <summary>
        /// 最新掲示板の検索条件のアイテム
        /// </summary>
        CategoryNewSearchItem,

        /// <summary>
        /// 検索条件
        /// </summary>
        SearchCondition,

        /// <summary>
        /// キャビネット
        /// </summary>
        Cabinet,

        /// <summary>
        /// FAXライブラリ
        /// </summary>
        FaxLibrary,

        /// <summary>
        /// サイト
        /// </summary>
        Site,

        /// <summary>
        /// 最近使ったサイト
        /// </summary>
        RecentSite,

        /// <summary>
        /// フォルダ
        /// </summary>
        Folder,

        /// <summary>
        /// 作業フォルダ
        /// </summary>
        WorkingFolder,

        /// <summary>
        /// サブボリューム
        /// </summary>
        SubVolume,

        /// <summary>
        /// 処理フォルダ
        /// </summary>
        ProcessFolder,

        /// <summary>
        /// ごみ箱
        /// </summary>
        RecycleBin,

        /// <summary>
        /// ごみ箱のアイテム
        /// </summary>
        RecycleBinItem,

        /// <summary>
        /// カテゴリのごみ箱
        /// </summary>
        CategoryRecycleBin,

        /// <summary>
        /// カテゴリのごみ箱のアイテム
        /// </summary>
        CategoryRecycleBinItem,

        /// <summary>
        /// チェックアウトフォルダ
        /// </summary>
        CheckoutFolder,

        /// <summary>
        /// チェックアウトフォルダのファイル
        /// </summary>
        CheckoutFolderFile,

        /// <summary>
        /// チェックアウトフォルダのチェックイン管理ファイル (既定)
        /// </summary>
        CheckoutFolderCheckinManagementFileDefault,

        /// <summary>
        /// チェックアウトフォルダのチェックイン管理ファイル (チェックアウト中)
        /// </summary>
        CheckoutFolderCheckinManagementFileCheckout,

        /// <summary>
        /// ライブラリに取り込まないチェックアウトフォルダのファイル
        /// </summary>
        CheckoutFolderFileWithImportNoLib,

        /// <summary>
        /// チェックアウトキャビネット
        /// </summary>
        CheckoutCabinet,

        /// <summary>
        /// メール混在のチェックアウトフォルダ
        /// </summary>
        MailMixtureCheckoutFolder,

        /// <summary>
        /// チェックアウトツリー
        /// </summary>
        CheckoutTree,

        /// <summary>
        /// チェックアウトツリーの最上位ディレクトリ
        /// </summary>
        CheckoutTreeTopDirectory,

        /// <summary>
        /// チェックアウトツリーのディレクトリ
        /// </summary>
        CheckoutTreeDirectory,

        /// <summary>
        /// 未確定のルートアイテム
        /// </summary>
        UnConfirmedRootItem,

        /// <summary>
        /// ルート
        /// </summary>
        Root,

        /// <summary>
        /// ワークスペース
        /// </summary>
        Workspace,

        /// <summary>
        /// カテゴリ型フォルダ項目 (カテゴリの検索条件一覧に並ぶフォルダ)
        /// </summary>
        CategorySearchItemTypeDirectory,

        /// <summary>
        /// カテゴリ検索結果のフォルダ
        /// </summary>
        CategorySearchFolder,

        /// <summary>
        /// カテゴリ検索結果の文書
        /// </summary>
        CategorySearchDocument,

        /// <summary>
        /// カテゴリ検索結果の文書グループ
        /// </summary>
        CategorySearchDocumentGroup,

        /// <summary>
        /// カテゴリのサブアイテム
        /// </summary>
        CategorySubItem,

        /// <summary>
        /// カテゴリのサブアイテム (テキスト)
        /// </summary>
        CategorySubItemText,

        /// <summary>
        /// カテゴリのサブアイテム情報
        /// </summary>
        CategorySubItemsInfo,

        /// <summary>
        /// フォルダを含むカテゴリのサブアイテム情報
        /// </summary>
        CategorySubItemsInfoWithFolders,

        /// <summary>
        /// 監視対象 (フォルダ、製本FAX、Sprocket、Scas) のファイル
        /// </summary>
        CategoryTargetFile,

        /// <summary>
        /// タグカテゴリ (すべて)
        /// </summary>
        TagAllCategory,

        /// <summary>
        /// タグカテゴリ (年)
        /// </summary>
        TagYearCategory,

        /// <summary>
        /// タグカテゴリ (月)
        /// </summary>
        TagMonthCategory,

        /// <summary>
        /// タグカテゴリ (日)
        /// </summary>
        TagDayCategory,

        /// <summary>
        /// 共有タグカテゴリのルート
        /// </summary>
        TagShareRootCategory,

        /// <summary>
        /// フィルタ条件
        /// </summary>
        FilterCondition,

        /// <summary>
        /// フィルタグループ
        /// </summary>
        FilterGroup,

        /// <summary>
        /// 検索結果
        /// </summary>
        SearchResult,

        /// <summary>
        /// 検索の特殊設定
        /// </summary>
        SearchSpecialSetting,

        /// <summary>
        /// ビュー
        /// </summary>
        Views,

        /// <summary>
        /// ビューとファイル
        /// </summary>
        ViewsFiles,

        /// <summary>
        /// DriveIce
        /// </summary>
        DriveIce,

        /// <summary>
        /// FAXライブラリのフォルダ
        /// </summary>
        FaxLibraryFolder,

        /// <summary>
        /// FAXライブラリの一時フォルダ
        /// </summary>
        FaxLibraryTemp,

        /// <summary>
        /// FAXの部門
        /// </summary>
        FaxDept,

        /// <summary>
        /// FAX受信中
        /// </summary>
        FaxInReception,

        /// <summary>
        /// FAXジョブフォルダ
        /// </summary>
        FaxJobFolder,

        /// <summary>
        /// FAXのアイテム
        /// </summary>
        FaxItem,

        /// <summary>
        /// 所有システムFAXの照会結果
        /// </summary>
        OwnedSystemFaxQueryResults,

        /// <summary>
        /// 所有FAX結果のルート
        /// </summary>
        OwnedFaxResultRoot,

        /// <summary>
        /// 検索結果レポート表示
        /// </summary>
        SearchResultReportDisplay,

        /// <summary>
        /// 注釈表示
        /// </summary>
        AnnotationDisplay,

        /// <summary>
        /// 履歴のルート
        /// </summary>
        HistoryRoot,

        /// <summary>
        /// エントランスフォルダ
        /// </summary>
        EntranceFolder,

        /// <summary>
        /// スキャンルート
        /// </summary>
        ScanRoute,

        /// <summary>
        /// 個人フォルダ
        /// </summary>
        PersonalFolder,

        /// <summary>
        /// メールボックス
        /// </summary>
        Mailbox,

        /// <summary>
        /// メール収集フォルダ
        /// </summary>
        MailCollectionFolder,

        /// <summary>
        /// クイックアクセス
        /// </summary>
        QuickAccess,

        /// <summary>
        /// CA作業フォルダ
        /// </summary>
        CAWorkFolder,

        /// <summary>
        /// CAチェックアウトフォルダ
        /// </summary>
        CACheckoutFolder,

        /// <summary>
        /// 完了ボックスフォルダ
        /// </summary>
        CompleteBoxFolder,

        /// <summary>
        /// ログエラーファイルフォルダ
        /// </summary>
        LogErrorFileFolder,

        /// <summary>
        /// ネットワークフォルダのファイル
        /// </summary>
        NetworkFolderFile,

        /// <summary>
        /// 受信文書ボックス
        /// </summary>
        ReceivedDocumentBox,

        /// <summary>
        /// 共有受信文書ボックス
        /// </summary>
        SharedReceivedDocumentBox,

        /// <summary>
        /// 個別受信文書ボックス
        /// </summary>
        ParticularReceivedDocumentBox,

        /// <summary>
        /// ショートカット用の受信トレイ
        /// </summary>
        InboxForShortcut,

        /// <summary>
        /// ショートカット用のキャビネット一覧
        /// </summary>
        CabinetListForShortcut,

        /// <summary>
        /// エディタフォルダ
        /// </summary>
        EditorFolder,

        /// <summary>
        /// プリンタ
        /// </summary>
        Printer,

        /// <summary>
        /// プリンタグループ
        /// </summary>
        PrinterGroup,

        /// <summary>
        /// ライブラリのファイル情報
        /// </summary>
        LibraryFileInfo,
    }
}
