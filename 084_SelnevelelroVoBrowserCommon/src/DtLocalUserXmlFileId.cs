namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ローカルユーザ設定XMLファイルの識別ID。
    /// データフォルダ外のファイル。値は 10000 以上 (CDtXmlFileList.IsUserXmlId)。
    /// </summary>
    public enum DtLocalUserXmlFileId
    {
        /// <summary>
        /// アドレスバー情報
        /// </summary>
        AddressBar = 11001,

        /// <summary>
        /// キャビネット情報
        /// </summary>
        Cabinets = 11101,

        /// <summary>
        /// キャッシュ管理設定
        /// </summary>
        CacheManage = 11201,

        /// <summary>
        /// チェックアウトフォルダ設定
        /// </summary>
        CheckoutFolderMgn = 11301,

        /// <summary>
        /// ホットフォルダ登録情報
        /// </summary>
        HotFolderList = 11401,

        /// <summary>
        /// 入力バー情報
        /// </summary>
        InputBarList = 11402,

        /// <summary>
        /// 作業中フォルダホットフォルダ一覧
        /// </summary>
        WorkingFolderHFList = 11403,

        /// <summary>
        /// メインウィンドウサイズ
        /// </summary>
        MainWindow = 11501,

        /// <summary>
        /// システム設定
        /// </summary>
        SystemSetting = 11502,

        /// <summary>
        /// プレビュー非表示（拡張子）
        /// </summary>
        PreviewNonDisplayExtensionList = 11503,

        /// <summary>
        /// ツールバー登録情報
        /// </summary>
        ToolBarList = 11504,

        /// <summary>
        /// メモダイアログ設定
        /// </summary>
        MemoDialog = 11505,

        /// <summary>
        /// PDF保存設定
        /// </summary>
        PdfSetting = 11506,

        /// <summary>
        /// 高圧縮PDF保存設定
        /// </summary>
        PdfCompressionSetting = 11507,

        /// <summary>
        /// サーチャブルPDF保存設定
        /// </summary>
        SPdfSetting = 11508,

        /// <summary>
        /// パスワード付きPDF保存設定
        /// </summary>
        PdfPasswordSetting = 11509,

        /// <summary>
        /// JPEG保存設定
        /// </summary>
        JpegSetting = 11510,

        /// <summary>
        /// Word保存設定
        /// </summary>
        WordSetting = 11511,

        /// <summary>
        /// Excel保存設定
        /// </summary>
        ExcelSetting = 11512,

        /// <summary>
        /// ファックスライブラリ設定
        /// </summary>
        FaxLibrary = 11513,

        /// <summary>
        /// 宛先一覧ダイアログ設定
        /// </summary>
        RecipientListDialog = 11514,

        /// <summary>
        /// 編集プレビューウィンドウ設定
        /// </summary>
        EditPreviewWindow = 11515,

        /// <summary>
        /// 送信確認ダイアログ設定
        /// </summary>
        FaxSendDialogSetting = 11601,

        /// <summary>
        /// 出力バー情報
        /// </summary>
        UserOutputBarList = 11602,

        /// <summary>
        /// ユーザ出力設定
        /// </summary>
        UserOutputSetting = 11603,

        /// <summary>
        /// WorkIcon情報
        /// </summary>
        WorkIconList = 11604,

        /// <summary>
        /// インテリセンス一覧
        /// </summary>
        IntelliSenseList = 11605,

        /// <summary>
        /// カスタム用語集
        /// </summary>
        CustomGlossary = 11606,

        /// <summary>
        /// メール送信ファイルPDF保存設定
        /// </summary>
        MailPdfSetting = 11607,

        /// <summary>
        /// ファックスライブラリ絞込み条件
        /// </summary>
        FaxLibraryCondition = 11608,

        /// <summary>
        /// ファイル名入力ダイアログ設定
        /// </summary>
        InputFileNameDialog = 11609,

        /// <summary>
        /// スキャン設定
        /// </summary>
        ScanSetting = 11801,

        /// <summary>
        /// 検索ペイン情報
        /// </summary>
        SearchPane = 11901,

        /// <summary>
        /// 検索条件履歴
        /// </summary>
        SearchHistory = 11902,

        /// <summary>
        /// 検索条件
        /// </summary>
        SearchCondition = 11903,

        /// <summary>
        /// プレビューペイン情報
        /// </summary>
        PreviewPane = 12001,

        /// <summary>
        /// ファイル一覧表示列（キャビネット）
        /// </summary>
        FileListViewCabinetColumnInfo = 12101,

        /// <summary>
        /// ファイル一覧表示列（チェックアウトフォルダ）
        /// </summary>
        FileListViewCheckoutFolderColumnInfo = 12102,

        /// <summary>
        /// ファイル一覧表示列（ごみ箱）
        /// </summary>
        FileListViewRecycleBinColumnInfo = 12103,

        /// <summary>
        /// ファイル一覧表示列（サイト）
        /// </summary>
        FileListViewSiteColumnInfo = 12104,

        /// <summary>
        /// ファイル一覧表示列（作業中フォルダ）
        /// </summary>
        FileListViewWorkingFolderColumnInfo = 12105,

        /// <summary>
        /// 一覧にないファイル (ユーザ設定として扱う)
        /// </summary>
        UnKnown = 11000
    }
}
