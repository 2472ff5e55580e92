using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 定数定義クラスです。
    /// </summary>
    public static class CDtBrowserDataFileConstants
    {
        /// <summary>
        /// スタートアップファイル名
        /// </summary>
        public const string BROWSER_STARTUP_XML = "BrowserStartUp.xml";

        /// <summary>
        /// スタートアップファイル名(遅延起動)
        /// </summary>
        public const string BROWSER_DELAY_STARTUP_XML = "BrowserDelayStartUp.xml";

        /// <summary>
        /// 共通コンポーネント定義ファイル
        /// </summary>
        public const string BROWSER_COMMON_XML = "BrowserCommon.xml";

        /// <summary>
        /// コンポーネント定義ファイル
        /// </summary>
        public const string BROWSER_XML = "Browser.xml";

        /// <summary>
        /// マルチ言語対応定義ファイル
        /// </summary>
        public const string MS_ELROVO_BROWSER_XML = "ms_elrovo_browser.xml";

        /// <summary>
        /// 基本データ格納フォルダのパス
        /// </summary>
        public static readonly string LOCALIZE_XML_DATA_FOLDER_PATH =
            CIwAppEnvironment.GetCommonAppDataPath("Browser", LocaleType.Current) + System.IO.Path.DirectorySeparatorChar;

        public static readonly string NEUTRAL_XML_DATA_FOLDER_PATH =
            CIwAppEnvironment.GetCommonAppDataPath("Browser", LocaleType.Neutral) + System.IO.Path.DirectorySeparatorChar;

        /// <summary>
        /// The same GetCommonAppDataPath call as the Browser paths above, but for the "Common"
        /// component with LocaleType.Current. Files read from here come from a different folder
        /// than the Browser ones, even when the file name is the same. This path also ends in a
        /// separator so that file names can be appended directly. Like the other static readonly
        /// paths, it is fixed for the life of the process once the class is initialized.
        /// </summary>
        public static readonly string COMMON_LOCALIZE_XML_DATA_FOLDER_PATH =
            CIwAppEnvironment.GetCommonAppDataPath("Common", LocaleType.Current) + System.IO.Path.DirectorySeparatorChar;

        /// <summary>
        /// The "Common" component with LocaleType.Neutral; it pairs with the Current path
        /// just above in the same way the two Browser paths pair. A failure in GetCommonAppDataPath
        /// here stops the type initializer in the same way as for the Browser paths. It also ends
        /// in a separator so that file names can be appended directly.
        /// </summary>
        public static readonly string COMMON_NEUTRAL_XML_DATA_FOLDER_PATH =
            CIwAppEnvironment.GetCommonAppDataPath("Common", LocaleType.Neutral) + System.IO.Path.DirectorySeparatorChar;

        #region インプット/コマンドバインディング定義ファイル

        /// <summary>
        /// コマンドバインディング定義ファイル
        /// </summary>
        public const string COMMAND_BINDING_LIST_XML_FILE_NAME = "CommandBindingList.xml";

        /// <summary>
        /// インプットバインディング定義ファイル
        /// </summary>
        public const string INPUT_BINDING_LIST_XML_FILE_NAME = "InputBindingList.xml";

        /// <summary>
        /// 検索ウィンドウ用インプットバインディング定義ファイル
        /// </summary>
        public const string SEARCH_WINDOW_INPUT_BINDING_LIST_XML_FILE_NAME = "SearchWindowInputBindingList.xml";

        /// <summary>
        /// プラグインデータセットファイル
        /// </summary>
        public const string PLUGIN_DATASET_XML_FILE_NAME = "PlugInDataSet.xml";

        /// <summary>
        /// 文書ロック時リトライ設定ファイル
        /// </summary>
        public const string RETRY_SETTING_XML_FILE_NAME = "ItemLockedRetrySetting.xml";

        /// <summary>
        /// ブラウザアップデートファイル
        /// </summary>
        public const string BROWSER_CHECK_UPGRADE_PROCESS = "BrowserCheckUpgradeProcess.xml";

        #endregion インプット/コマンドバインディング定義ファイル

        #region 環境設定
        /// <summary>
        /// システム設定ファイル
        /// </summary>
        public const string SYSTEM_SETTING_XML_NAME = "SystemSetting.xml";

        /// <summary>
        /// デフォルトシステム設定ファイル
        /// </summary>
        public const string DEFAULT_SYSTEM_SETTING_XML_NAME = "DefaultSystemSetting.xml";

        /// <summary>
        /// プレビュー非表示ファイル
        /// </summary>
        public const string PREVIEW_NON_DISPLAY_XML_NAME = "PreviewNonDisplayExtensionList.xml";

        /// <summary>
        /// プレビュー非表示デフォルトファイル
        /// </summary>
        public const string DEFAULT_PREVIEW_NON_DISPLAY_XML_NAME = "DefaultPreviewNonDisplayExtensionList.xml";
        #endregion 環境設定

        #region 検索ウインドウ表示タブリスト定義ファイル名

        /// <summary>
        /// 検索ウインドウ表示タブリスト定義ファイル名
        /// </summary>
        public const string BROWSER_NAVIGATION_TAB_ITEM_XML_FILE_NAME = "BrowserNavigationTabItem.xml";
        #endregion

        #region プレビュー領域のタブ項目定義ファイル名

        /// <summary>
        /// プレビュー領域のタブ項目定義ファイル名
        /// </summary>
        public const string BROWSER_PREVIEW_ITEM_XML_FILE_NAME = "BrowserPreviewItem.xml";
        #endregion

        #region アウトプットバー関連定義
        /// <summary>
        /// アウトプットバー設定ファイル
        /// </summary>
        public const string OUTPUT_BAR_XML_FILE_NAME = "OutputBar.xml";

        /// <summary>
        /// アウトプットバーローカライズファイル
        /// </summary>
        public const string OUTPUT_BAR_LOCALIZE_XML_FILE_NAME = "OutputBarLocalizeData.xml";

        /// <summary>
        /// アウトプットバーリストファイル
        /// </summary>
        public const string OUTPUT_BAR_LIST_XML_FILE_NAME = "OutputBarIconList.xml";

        /// <summary>
        /// アウトプットバーデフォルトリスト
        /// </summary>
        public const string OUTPUT_BAR_DEFAULT_LIST_XML_FILE_NAME = "DefaultOutputBarList.xml";

        /// <summary>
        /// アウトプットバーユーザーリスト
        /// </summary>
        public const string OUTPUT_BAR_USER_LIST_XML_FILE_NAME = "UserOutputBarList.xml";

        /// <summary>
        /// ワークアイコンリスト
        /// </summary>
        public const string OUTPUT_WORK_ICON_LIST_XML_FILE_NAME = "WorkIconList.xml";

        /// <summary>
        /// ワークアイコンデフォルトリスト
        /// </summary>
        public const string OUTPUT_DEFAULT_WORK_ICON_LIST_XML_FILE_NAME = "DefaultWorkIconList.xml";

        /// <summary>
        /// 出力ユーザー定義ファイル
        /// </summary>
        public const string OUTPUT_USER_SETTING_XML_FILE_NAME = "UserOutputSetting.xml";

        #endregion アウトプットバー関連定義


        #region インプットバー関連定義

        /// <summary>
        /// インプットバーリストファイル
        /// </summary>
        public const string INPUT_BAR_LIST_XML_FILE_NAME = "InputBarList.xml";

        /// <summary>
        /// ホットフォルダーアイテムリストファイル
        /// </summary>
        public const string HOTFOLDER_LIST_XML_FILE_NAME = "HotFolderList.xml";

        /// <summary>
        /// ワーキングフォルダーホットフォルダーアイテムリストファイル
        /// </summary>
        public const string WORKINGFOLDER_HF_LIST_XML_FILE_NAME = "WorkingFolderHFList.xml";

        #endregion インプットバー関連定義

        #region ! 続行 と ! はじめにお読みください の Guard ini ファイル名
        /// <summary>
        /// 完了とはじめにお読みくださいが完了した場合に作成するiniファイル名
        /// </summary>
        public const string COMPLETE_OPEN_BEGINNERS_MANUAL_INI_FILE_NAME = "CompleteOpenBeginnersManual.ini";

        /// <summary>
        /// 完了とはじめにお読みくださいが完了した場合に作成するiniファイルパス
        /// </summary>
        public static readonly string COMPLETE_OPEN_BEGINNERS_MANUAL_INI_FILE_PATH = "MainWindow" + System.IO.Path.DirectorySeparatorChar + COMPLETE_OPEN_BEGINNERS_MANUAL_INI_FILE_NAME;

        #endregion "! 続行"と"! はじめにお読みください"のGuard iniファイル名

        #region ユーザ環境設定
        /// <summary>
        /// 環境設定既定値ファイル名、ユーザ環境設定ファイル名とは異なり
        /// こちらにはフレームワーク内にデフォルトとして定義する項目のみ記載
        /// する
        /// </summary>
        public const string DEFAULT_MAIN_WINDOW_XML_FILE_NAME = "DefaultMainWindow.xml";

        /// <summary>
        /// ユーザ設定ファイル:MainWindow
        /// </summary>
        public static readonly string USER_SETTINGS_MAIN_WINDIOW_XML_FILE_PATH = "MainWindow" + System.IO.Path.DirectorySeparatorChar + "MainWindow.xml";

        /// <summary>
        /// ユーザ設定ファイル:Memo
        /// </summary>
        public static readonly string USER_SETTINGS_MEMO_DIALOG_XML_FILE_PATH = "MainWindow" + System.IO.Path.DirectorySeparatorChar + "MemoDialog.xml";

        #region ファイルダイアログ
        /// <summary>
        /// ファイルダイアログ:既定ファイル名
        /// </summary>
        public const string DEFAULT_FILE_DIALOG_XML_FILE_NAME = "DefaultFileDialog.xml";
        #endregion

        #region ファイルネーム入力ダイアログ
        /// <summary>
        /// ファイルネーム入力ダイアログ:既定ファイル名
        /// </summary>
        public const string DEFAULT_INPUT_FILE_NAME_DIALOG_XML_FILE_NAME = "DefaultInputFileNameDialog.xml";
        #endregion

        #region ユーザビルダー
        /// <summary>
        /// ユーザ設定ファイル:アドレスバー
        /// </summary>
        public const string DEFAULT_ADDRESSBAR_XML_FILE_NAME = "DefaultAddressBar.xml";
        /// <summary>
        /// ユーザ設定ファイル:アドレスバー
        /// </summary>
        public static readonly string USER_SETTINGS_ADDRESSBAR_XML_FILE_PATH = "AddressBar" + System.IO.Path.DirectorySeparatorChar + "AddressBar.xml";
        /// <summary>
        /// ユーザ設定ファイル:検索プレビュー
        /// </summary>
        public const string DEFAULT_SEARCHPANE_XML_FILE_NAME = "DefaultSearchPane.xml";
        /// <summary>
        /// ユーザ設定ファイル:検索プレビュー
        /// </summary>
        public static readonly string USER_SETTINGS_SEARCHPANE_XML_FILE_PATH = "SearchFolder" + System.IO.Path.DirectorySeparatorChar + "SearchPane.xml";

        #region プレビューウィンドウ
        /// <summary>
        /// ユーザ設定ファイル:プレビュー
        /// </summary>
        public const string DEFAULT_PREVIEWPANE_XML_FILE_NAME = "DefaultPreviewPane.xml";
        /// <summary>
        /// ユーザ設定ファイル:プレビュー
        /// </summary>
        public static readonly string USER_SETTINGS_PREVIEWPANE_XML_FILE_PATH = "PreviewPane" + System.IO.Path.DirectorySeparatorChar + "PreviewPane.xml";
        /// <summary>
        /// ユーザ設定ファイル:プレビュー非表示ファイルリスト
        /// </summary>
        public static readonly string USER_SETTINGS_PREVIEW_NON_DISPLAY_EXTLIST_XML_FILE_PATH = "MainWindow" + System.IO.Path.DirectorySeparatorChar + PREVIEW_NON_DISPLAY_XML_NAME;
        /// <summary>
        /// デフォルトプレビュー非表示ファイルリスト
        /// </summary>
        public const string DEFAULT_PREVIEW_NON_DISPLAY_EXTLIST_XML_FILE_NAME = "DefaultPreviewNonDisplayExtensionList.xml";
        /// <summary>
        /// デフォルトウェブブラウザプレビュー対象ファイルリスト
        /// </summary>
        public const string DEFAULT_PREVIEW_WEB_BROWSER_EXTLIST_XML_FILE_NAME = "DefaultPreviewWebBrowserExtensionList.xml";
        /// <summary>
        /// デフォルトウェブブラウザプレビュー対象ファイルリスト64bit用
        /// </summary>
        public const string DEFAULT_PREVIEW_WEB_BROWSER_EXTLIST_XML_FILE_NAME_64 = "DefaultPreviewWebBrowserExtensionList64.xml";
        #endregion
        /// <summary>
        /// プレビュー拡張対象ファイル定義ファイル
        /// </summary>
        public const string PREVIEW_CUSTOMIZE_XML_FILE_NAME = "PreviewCustomize.xml";
        #endregion

        #region ツールバー
        /// <summary>
        /// ツールバー設定ファイル名
        /// </summary>
        public const string DEFAULT_TOOLBAR_XML_FILE_NAME = "DefaultToolBarList.xml";
        /// <summary>
        /// ツールバー設定ファイルパス
        /// </summary>
        public static readonly string USER_SETTINGS_TOOLBAR_XML_FILE_PATH = "Ribbon" + System.IO.Path.DirectorySeparatorChar + "ToolBarList.xml";
        #endregion

        #region PDF保存設定
        /// <summary>
        /// 既定PDFファイル保存設定ファイル名
        /// </summary>
        public const string DEFAULT_PDF_XML_FILE_NAME = "DefaultPdfSetting.xml";
        /// <summary>
        /// PDFファイル保存設定
        /// </summary>
        public static readonly string USER_SETTINGS_PDF_XML_FILE_PATH = "MainWindow" + System.IO.Path.DirectorySeparatorChar + "PdfSetting.xml";
        /// <summary>
        /// 高圧縮PDFファイル保存設定
        /// </summary>
        public static readonly string USER_SETTINGS_HIGH_COMPRESSION_PDF_XML_FILE_PATH = "MainWindow" + System.IO.Path.DirectorySeparatorChar + "PdfCompressionSetting.xml";
        /// <summary>
        /// 検索可能PDFファイル保存設定
        /// </summary>
        public static readonly string USER_SETTINGS_SEARCHABLE_PDF_XML_FILE_PATH = "MainWindow" + System.IO.Path.DirectorySeparatorChar + "SPdfSetting.xml";
        /// <summary>
        /// パスワード付きPDFファイル保存設定
        /// </summary>
        public static readonly string USER_SETTINGS_PASSWORD_PDF_XML_FILE_PATH = "MainWindow" + System.IO.Path.DirectorySeparatorChar + "PdfPasswordSetting.xml";
        #endregion PDF保存設定

        #region JPEG保存設定
        /// <summary>
        /// 既定JPEGファイル保存設定ファイル名
        /// </summary>
        public const string DEFAULT_JPEG_XML_FILE_NAME = "DefaultJpegSetting.xml";
        /// <summary>
        /// JPEGファイル保存設定
        /// </summary>
        public static readonly string USER_SETTINGS_JPEG_XML_FILE_PATH = "MainWindow" + System.IO.Path.DirectorySeparatorChar + "JpegSetting.xml";
        #endregion JPEG保存設定

        #region WORD保存設定
        /// <summary>
        /// 既定WORD変換ファイル設定ファイル名
        /// </summary>
        public const string DEFAULT_WORD_XML_FILE_NAME = "DefaultWordSetting.xml";
        /// <summary>
        /// WORD変換ファイル設定
        /// </summary>
        public static readonly string USER_SETTINGS_WORD_XML_FILE_PATH = "MainWindow" + System.IO.Path.DirectorySeparatorChar + "WordSetting.xml";
        #endregion WORD保存設定

        #region EXCEL保存設定
        /// <summary>
        /// 既定EXCEL変換ファイル設定ファイル名
        /// </summary>
        public const string DEFAULT_EXCEL_XML_FILE_NAME = "DefaultExcelSetting.xml";
        /// <summary>
        /// EXCEL変換ファイル設定
        /// </summary>
        public static readonly string USER_SETTINGS_EXCEL_XML_FILE_PATH = "MainWindow" + System.IO.Path.DirectorySeparatorChar + "ExcelSetting.xml";
        #endregion EXCEL保存設定

        #region インテリセンスリスト
        /// <summary>
        /// インテリセンスリスト設定ファイル
        /// </summary>
        public static readonly string USER_SETTINGS_INTELLISENSELIST_XML_FILE_PATH = "OutputBar" + System.IO.Path.DirectorySeparatorChar + "IntelliSenseList.xml";
        #endregion インテリセンスリスト

        #region FaxLibrary関連定義
        /// <summary>
        /// FaxLibrary設定ファイル
        /// </summary>
        public const string DEFAULT_FAXLIBRARY_XML_FILE_NAME = "DefaultFaxLibrary.xml";

        /// <summary>
        /// FaxLibraryユーザ設定ファイルパス
        /// </summary>
        public static readonly string USER_SETTINGS_FAXLIBRARY_XML_FILE_PATH = "MainWindow" + System.IO.Path.DirectorySeparatorChar + "FaxLibrary.xml";
        #endregion

        #region 送信先リストダイアログ関連定義
        /// <summary>
        /// 送信先リストダイアログユーザ設定ファイルパス
        /// </summary>
        public static readonly string USER_SETTINGS_RECIPIENT_LIST_DIALOG_XML_FILE_PATH = "MainWindow" + System.IO.Path.DirectorySeparatorChar + "RecipientListDialog.xml";
        #endregion

        #region カスタム用語集関連定義
        /// <summary>
        /// カスタム用語集ファイル
        /// </summary>
        public const string DEFAULT_CUSTOM_GLOSSARY_XML_FILE_NAME = "DefaultCustomGlossary.xml";

        /// <summary>
        /// カスタム用語集ファイル名
        /// </summary>
        public static readonly string USER_SETTINGS_CUSTOM_GLOSSARY_XML_FILE_NAME = "CustomGlossary.xml";

        /// <summary>
        /// カスタム用語集ファイルパス
        /// </summary>
        public static readonly string USER_SETTINGS_CUSTOM_GLOSSARY_XML_FILE_PATH = "OutputBar" + System.IO.Path.DirectorySeparatorChar + USER_SETTINGS_CUSTOM_GLOSSARY_XML_FILE_NAME;
        #endregion カスタム用語集関連定義

        #region メール送信ファイル保存設定
        /// <summary>
        /// ローカル保存ファイルPDF保存設定ファイル名 PDF
        /// </summary>
        public static readonly string USER_SETTINGS_MAIL_PDF_XML_FILE_NAME = "MailPdfSetting.xml";

        /// <summary>
        /// ローカル保存ファイルPDF保存設定ファイルパス
        /// </summary>
        public static readonly string USER_SETTINGS_MAIL_PDF_XML_FILE_PATH = "OutputBar" + System.IO.Path.DirectorySeparatorChar + USER_SETTINGS_MAIL_PDF_XML_FILE_NAME;
        #endregion メール送信ファイル保存設定

        #region ファックスライブラリ条件
        /// <summary>
        /// ファックスライブラリ条件ファイル
        /// </summary>
        public static readonly string USER_SETTINGS_FAX_LIBRARY_CONDITION_XML_FILE_PATH = "OutputBar" + System.IO.Path.DirectorySeparatorChar + "FaxLibraryCondition.xml";

        #endregion ファックスライブラリ

        #region ファイル入力ダイアログ
        /// <summary>
        /// ファイル名入力ダイアログ設定ファイル
        /// </summary>
        public static readonly string USER_SETTINGS_INPUT_FILENAME_DIALOG_XML_FILE_PATH = "OutputBar" + System.IO.Path.DirectorySeparatorChar + "InputFileNameDialog.xml";
        #endregion ファイル入力ダイアログ

        #region 編集プレビューウィンドウ
        /// <summary>
        /// 既定編集プレビューウィンドウ設定ファイル名
        /// </summary>
        public const string DEFAULT_EDIT_PREVIWE_WINDOW_XML_FILE_PATH = "DefaultEditPreviewWindow.xml";
        /// <summary>
        /// 編集プレビューウィンドウ設定ファイルパス
        /// </summary>
        public static readonly string USER_SETTINGS_EDIT_PREVIWE_WINDOW_XML_FILE_PATH = "MainWindow" + System.IO.Path.DirectorySeparatorChar + "EditPreviewWindow.xml";
        #endregion
        #endregion

        #region データ
        #region ユーザinifile格納フォルダ
        /// <summary>
        /// リストビューの列情報格納フォルダ名
        /// </summary>
        public static readonly string FILELISTVIEW_FOLDER_NAME = "FileListView" + System.IO.Path.DirectorySeparatorChar;
        #endregion

        #region キャッシュ情報
        /// <summary>
        /// キャッシュ管理定義ファイル名
        /// </summary>
        public const string CACHE_MANAGE_XML_FILE_NAME = "CacheManage.xml";

        /// <summary>
        /// キャッシュ動作設定ファイル名
        /// </summary>
        public const string CACHE_SETTING_XML_FILE_NAME = "CacheSetting.xml";
        #endregion

        #region スキャン情報
        /// <summary>
        /// デバイス設定ファイル
        /// </summary>
        public const string DEVICE_SETTING_XML_FILE_NAME = "DeviceSetting.xml";
        /// <summary>
        /// UniFLOW設定ファイル
        /// </summary>
        public const string UNIFLOW_SETTING_XML_FILE_NAME = "UniFlowSetting.xml";
        #endregion
        #endregion

        #region イメージ
        /// <summary>
        /// 共通ダイアログツールバー定義ファイル名
        /// </summary>
        public const string COMMON_DIALOG_TOOL_BAR_LIST_XML_FILE_NAME = "CommonDialogToolBarList.xml";

        /// <summary>
        /// 共通ダイアログ固定ツールバー定義ファイル名
        /// </summary>
        public const string COMMON_DIALOG_STATIC_TOOL_BAR_LIST_XML_FILE_NAME = "CommonDialogStaticToolBarList.xml";

        #region 共通ダイアログナビゲーションタブ定義ファイル名
        /// <summary>
        /// 共通ダイアログナビゲーションタブ定義ファイル名
        /// </summary>
        public const string COMMON_DIALOG_NAVIGATION_TAB_ITEM_XML_FILE_NAME = "CommonDialogNavigationTabItem.xml";
        #endregion

        #region 検索ウインドウの検索ツールバー定義ファイル名
        /// <summary>
        /// 検索ウインドウの検索ツールバー定義ファイル名
        /// </summary>
        public const string SEARCH_WINDOW_SEARCH_TOOL_BAR_LIST_XML_FILE_NAME = "DefaultSearchWindowToolBarInfo.xml";
        #endregion

        #region 検索ウインドウ表示切替ツールバー定義ファイル名
        /// <summary>
        /// 検索ウインドウ表示切替ツールバー定義ファイル名
        /// </summary>
        public const string SEARCH_WINDOW_SWITCH_DISPLAY_TOOL_BAR_LIST_XML_FILE_NAME = "DefaultSearchWindowSwitchDisplayToolBar.xml";
        #endregion

        #region プロセス監視設定ファイル
        /// <summary>
        /// プロセス監視設定ファイル
        /// </summary>
        public const string PROCESS_CONTROL_XML_FILE_NAME = "ProcessControlSetting.xml";
        #endregion

        #region チェックアウトフォルダ管理定義
        /// <summary>
        /// チェックアウトフォルダ管理定義ファイル名
        /// </summary>
        public const string CHECKOUT_FOLDER_MGN_XML_FILE_NAME = "CheckoutFolderMgn.xml";
        #endregion

        #region インポート/エクスポートツール
        /// <summary>
        /// 多言語化ファイル名
        /// </summary>
        public const string MS_SIELIB_XML = "ms_elrovo_import_export_tool.xml";
        #endregion

        #region アイコンイメージ
        /// <summary>
        /// 基本イメージ格納フォルダのパス
        /// </summary>
        public static readonly string IMAGE_DATA_FOLDER_PATH = CIwAppEnvironment.GetCommonAppDataPath("Browser", LocaleType.Neutral) + "\\Image\\";
        /// <summary>
        /// ウィンドウアイコンファイル名
        /// </summary>
        public const string WINDOW_ICON_FILE_NAME = "dt_browser.ico";
        /// <summary>
        /// 検索ウィンドウアイコンファイル名
        /// </summary>
        public const string SEARCHUI_ICON_FILE_NAME = "dt_searchwindow.ico";
        /// <summary>
        /// ホットフォルダアイコン名
        /// </summary>
        public const string HOT_FOLDER_ICON_FILE_NAME = "hotfolder.ico";
        /// <summary>
        /// ライブラリ未選択アイコン名
        /// </summary>
        public const string UNDEFINED_LIBRARY_ICON_NAME = "ico_library_undefined.png";
        /// <summary>
        /// ペインのクローズボタンアイコン名
        /// </summary>
        public const string PANE_CLOSE_BUTTON_ICON = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/pane_close.png";
        /// <summary>
        /// ページ結合時のカーソル名
        /// </summary>
        public const string PAGE_COMBINE_CURSOR_NAME = "page_combine.cur";
        /// <summary>
        /// ページ移動、コピー時のカーソル名
        /// </summary>
        public const string PAGE_COPY_CURSOR_NAME = "page_copy.cur";
        /// <summary>
        /// ページ抽出時のカーソル名
        /// </summary>
        public const string PAGE_EXTRACT_CURSOR_NAME = "page_extract.cur";
        #region PDF編集関連
        /// <summary>
        /// PDF編集処理中ダイアログのProgressのIcon名
        /// </summary>
        public const string PAGE_ROTATE_LEFT_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/page_rotate_left-s.png";
        /// <summary>
        /// PDF編集処理中ダイアログのProgressのIcon名
        /// </summary>
        public const string PAGE_ROTATE_RIGHT_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/page_rotate_right-s.png";
        /// <summary>
        /// PDF編集処理中ダイアログのProgressのIcon名
        /// </summary>
        public const string ZOOM_PAGE_WIDTH_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/zoom_page_width-s.png";
        /// <summary>
        /// PDF編集処理中ダイアログのProgressのIcon名
        /// </summary>
        public const string ZOOM_WHOLE_PAGE_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/zoom_whole_page-s.png";
        /// <summary>
        /// PDF編集処理中ダイアログのProgressのIcon名
        /// </summary>
        public const string ZOOM_IN = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/zoom_in-s.png";
        /// <summary>
        /// PDF編集処理中ダイアログのProgressのIcon名
        /// </summary>
        public const string ZOOM_OUT = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/zoom_out-s.png";
        #endregion PDF編集関連

        #region フォルダアイコン
        /// <summary>
        /// 未知のフォルダの開いているアイコン名
        /// </summary>
        public const string UNKNOWN_FOLDER_OPEND_ICON_NAME = "ico_folder_unknown_opened.png";
        /// <summary>
        /// 未知のフォルダの小さいアイコン名
        /// </summary>
        public const string UNKNOWN_FOLDER_SICON_NAME = "ico_folder_unknown.png";
        /// <summary>
        /// 未知のフォルダの中サイズのアイコン名
        /// </summary>
        public const string UNKNOWN_FOLDER_MICON_NAME = "ico_folder_unknown_m.png";
        /// <summary>
        /// 未知のフォルダの大きいアイコン名
        /// </summary>
        public const string UNKNOWN_FOLDER_LICON_NAME = "ico_folder_unknown_l.png";
        /// <summary>
        /// 未知のフォルダの特大サイズのアイコン名
        /// </summary>
        public const string UNKNOWN_FOLDER_XLICON_NAME = "ico_folder_unknown_xl.png";
        /// <summary>
        /// small icon size for browser.(16pixel)
        /// </summary>
        public const double SMALL_ICON_SIZE = 16;
        /// <summary>
        /// Middle icon size for browser.(48pixel)
        /// </summary>
        public const double MIDDLE_ICON_SIZE = 48;
        /// <summary>
        /// Large icon size for browser.(96pixel)
        /// </summary>
        public const double LARGE_ICON_SIZE = 96;
        #endregion フォルダアイコン

        #region ファイルアイコン
        /// <summary>
        /// 新規ファイルとして上書きした時ボタン画像
        /// </summary>
        public const string OVERWRITE_CONFIRM_IMAGE_NAME = "symbol_checkout.png";
        #endregion
        #endregion
        #endregion

        #region 一時フォルダ
        /// <summary>
        /// ローカルにダウンロードしたチェックアウトファイルを配置するフォルダ名
        /// </summary>
        public static readonly string DOWNLOAD_CHECKOUT_FOLDERNAME = "CheckoutFolder";

        /// <summary>
        /// フィルタ選択ボタンの選択中の状態で幅を広げた際のローカルにダウンロードしたテンプレート画像を配置するフォルダ名
        /// </summary>
        public static readonly string TEMPLATE_IMAGEFILE_LOCAL_FOLDER_NAME = "Template";

        /// <summary>
        /// ローカルにダウンロードした参照のみ状態のチェックアウトファイルを配置するフォルダ名
        /// </summary>
        public static readonly string DOWNLOAD_CHECKOUT_READONLY_FOLDERNAME = "readonly";

        /// <summary>
        /// 出力文書、一時利用ファイル格納用フォルダ
        /// </summary>
        public static readonly string LOCAL_TEMPORARY_FOLDER_PATH = CDtBrowserApplicationPathManager.TemporaryPath + System.IO.Path.DirectorySeparatorChar;

        /// <summary>
        /// エディタ用ドキュメントモデル格納用フォルダ
        /// </summary>
        public const string LOCAL_TEMPORARY_BINDER_EDITOR_FOLDER_NAME = "BinderEditor";

        /// <summary>
        /// メールビュー作成用フォルダ
        /// </summary>
        public const string LOCAL_TEMPORARY_MAIL_FOLDER_NAME = "Mail";

        /// <summary>
        /// 出力文書格納フォルダ
        /// </summary>
        public const string LOCAL_TEMPORARY_OUTPUT_FOLDER_NAME = "Output";

        /// <summary>
        /// DriagDrop用フォルダ
        /// </summary>
        public const string LOCAL_TEMPORARY_DRAGDROP_FOLDER_NAME = "DragDrop";

        /// <summary>
        /// インポート一時退避用フォルダ
        /// </summary>
        public static readonly string LOCAL_TEMPORARY_IMPORT_FOLDER_NAME = "Import";

        /// <summary>
        ///  注釈ファイル一時退避用フォルダ
        /// </summary>
        public const string LOCAL_TEMPORARY_ANNOTATION_FOLDER_NAME = "Annotation";

        /// <summary>
        /// キャッシュフォルダ名
        /// </summary>
        public const string LOCAL_TEMPORARY_CACHE_FOLDER_NAME = "cache";

        /// <summary>
        /// メールビュー、FAX送信ファイル一時作成用フォルダ
        /// </summary>
        public static readonly string DOWNLOAD_TEMP_PDF_FOLDERNAME = "TransPDF";

        /// <summary>
        /// EditPreviewドキュメントを開く時に一時作成するフォルダ
        /// </summary>
        public static readonly string IWE_PDF_TEMP_FOLDERNAME = "IwePDF";

        /// <summary>
        /// FaxLib選択状態変換PDF一時作成用フォルダ
        /// </summary>
        public static readonly string FAXLIB_PDF_TEMP_FOLDERNAME = "FaxLibPDF";

        /// <summary>
        /// A bare folder name for temporary document-writer files. Like the other names in this
        /// region, it has no leading or trailing separator. LOCAL_TEMPORARY_FOLDER_PATH above
        /// already ends in one, so appending this name to it gives a path with exactly one
        /// separator between them. This is static readonly rather than const, so other assemblies
        /// read the value at run time. A change here takes effect without rebuilding them, whereas
        /// a change to a const only reaches callers once they are recompiled.
        /// LOCAL_TEMPORARY_FOLDER_PATH in this region reads
        /// CDtBrowserApplicationPathManager.TemporaryPath during type initialization. A failure
        /// there therefore breaks every static readonly field of this class, not only the
        /// temporary-folder names.
        /// </summary>
        public static readonly string DOCUMENT_WRITER_TEMP_FOLDERNAME = "Writer";

        #endregion

        #region 検索履歴
        /// <summary>
        /// 検索結果格納フォルダ
        /// </summary>
        public static readonly string SEARCH_FOLDER = "SearchFolder";

        /// <summary>
        /// 検索履歴ファイル名
        /// </summary>
        public static readonly string SEARCH_HISTORY_FILE_NAME = "SearchHistory.xml";

        /// <summary>
        /// 検索条件保存ファイル名
        /// </summary>
        public static readonly string SEARCH_CONDITION_FILE_NAME = "SearchCondition.xml";

        /// <summary>
        /// 検索条件固定フォルダ情報ファイル名
        /// </summary>
        public static readonly string SEARCH_CONFIG_FILE_NAME = "SearchConfig.xml";

        /// <summary>
        /// インプットバー情報ファイル名
        /// </summary>
        public static readonly string INPUT_BAR_CONFIG_FILE_NAME = "InputBarConfigList.xml";

        /// <summary>
        /// 送信先ボタン右クリック時は項目ファイル名
        /// </summary>
        public static readonly string SEND_CONTEXT_MENU_FILE_NAME = "SendButtonContextMenuList.xml";

        /// <summary>
        /// インプットバー情報を格納するフォルダ名
        /// </summary>
        public static readonly string INPUT_BAR_XML_FOLDER_NAME = "InputBar";
        #endregion

        #region インプットバー

        /// <summary>
        /// Desktop.iniファイル名
        /// </summary>
        public static readonly string DESKTOP_INI_NAME = "Desktop.ini";

        /// <summary>
        /// デバイスフォルダ名の頭文字
        /// </summary>
        public static readonly string DEVICE_FOLDER_NAME_HEADER = "iWDTHF_";

        /// <summary>
        /// エラー時の移動フォルダ名
        /// </summary>
        public static readonly string ERROR_FOLDER_NAME = "Error";

        /// <summary>
        /// ワーキングフォルダへの移動時の移動フォルダ名
        /// </summary>
        public static readonly string MOVE_FOLDER_NAME = "Move";

        /// <summary>
        /// デバイス機能毎対応文字コードリスト
        /// </summary>
        public static readonly string DEVICE_ENCODIING_FILE_NAME = "DeviceEncodingList.xml";

        /// <summary>
        /// デバイストスキャン設定情報定義ファイル名
        /// </summary>
        public static readonly string SCAN_SETTING_XML_FILE_NAME = "ScanSetting.xml";

        /// <summary>
        /// デバイストスキャン時ファイル名制限情報定義ファイル名
        /// </summary>
        public static readonly string SCAN_FILE_RESTRICT_XML_FILE_NAME = "ScanNameRestrict.xml";

        /// <summary>
        /// デバイストスキャン設定情報定義ファイル名格納フォルダ名
        /// </summary>
        public static readonly string SCAN_SETTING_XML_FOLDER_NAME = "ScanSetting";

        /// <summary>
        /// スキャン文書の一時保存先フォルダ名
        /// </summary>
        public static readonly string SCAN_TEMPORARY_SAVE_FOLDER_NAME = "Scan";

        /// <summary>
        /// スキャン直接送信オブジェクト.xmlの送信先フォルダ名
        /// </summary>
        public static readonly string SCAN_SEND_FOLDER_NAME = "Scan";

        #endregion

        #region 回転イメージ
        /// <summary>
        /// +90度回転イメージ
        /// </summary>
        public const string Image_Rotate_Plus90 = "pack://application:,,,/elroVo.Browser.Common;component/Image/rotate_plus90.png";
        /// <summary>
        /// -90度回転イメージ
        /// </summary>
        public const string Image_Rotate_Minus90 = "pack://application:,,,/elroVo.Browser.Common;component/Image/rotate_minus90.png";
        /// <summary>
        /// +180度回転イメージ
        /// </summary>
        public const string Image_Rotate_Plus180 = "pack://application:,,,/elroVo.Browser.Common;component/Image/rotate_plus180.png";
        #endregion

        #region バリデーション
        /// <summary>
        /// エラーキーワード：0
        /// </summary>
        public static readonly string ERROR_KEYWORD_ZERO = "〇";

        /// <summary>
        /// 最大文字数
        /// </summary>
        public static readonly int ADDRESS_MAX_LENGTH = 2100;

        /// <summary>
        /// 検索キーワードの最大文字数
        /// </summary>
        public static readonly int SEARCH_KEYWORD_MAX_LENGTH = 255;

        /// <summary>
        /// 共通最大値：文字
        /// </summary>
        public static readonly int COMMON_MAX_LENGTH = 2100;

        #endregion
        #region カラーフォルダアイコン
        /// <summary>
        /// 黄土色フォルダの小さいアイコン名
        /// </summary>
        public static readonly string FOLDER_FFCCCC_SICON_NAME = "ico_folder_FFCCCC.png";
        /// <summary>
        /// 黄土色フォルダの中サイズのアイコン名
        /// </summary>
        public static readonly string FOLDER_FFCCCC_MICON_NAME = "ico_folder_FFCCCC_m.png";
        /// <summary>
        /// 黄土色フォルダの大きいアイコン名
        /// </summary>
        public static readonly string FOLDER_FFCCCC_LICON_NAME = "ico_folder_FFCCCC_l.png";
        /// <summary>
        /// 黄土色フォルダの特大サイズのアイコン名
        /// </summary>
        public static readonly string FOLDER_FFCCCC_XLICON_NAME = "ico_folder_FFCCCC_xl.png";
        /// <summary>
        /// 黄土色フォルダの開いているアイコン名
        /// </summary>
        public static readonly string FOLDER_FFCCCC_OPEND_ICON_NAME = "ico_folder_FFCCCC_opened.png";
        /// <summary>
        /// 黄土色フォルダの選択時アイコン名
        /// </summary>	
        public static readonly string FOLDER_FFCCCC_SELECT_ICON_NAME = "ico_folder_FFCCCC_s.png";

        /// <summary>
        /// ライトブルーフォルダの小さいアイコン名
        /// </summary>
        public static readonly string FOLDER_FFFF99_SICON_NAME = "ico_folder_FFFF99.png";
        /// <summary>
        /// ライトブルーフォルダの中サイズのアイコン名
        /// </summary>
        public static readonly string FOLDER_FFFF99_MICON_NAME = "ico_folder_FFFF99_m.png";
        /// <summary>
        /// ライトブルーフォルダの大きいアイコン名
        /// </summary>
        public static readonly string FOLDER_FFFF99_LICON_NAME = "ico_folder_FFFF99_l.png";
        /// <summary>
        /// ライトブルーフォルダの特大サイズのアイコン名
        /// </summary>
        public static readonly string FOLDER_FFFF99_XLICON_NAME = "ico_folder_FFFF99_xl.png";
        /// <summary>
        /// ライトブルーフォルダの開いているアイコン名
        /// </summary>
        public static readonly string FOLDER_FFFF99_OPEND_ICON_NAME = "ico_folder_FFFF99_opened.png";
        /// <summary>
        /// ライトブルーフォルダの選択時アイコン名
        /// </summary>	
        public static readonly string FOLDER_FFFF99_SELECT_ICON_NAME = "ico_folder_FFFF99_s.png";


        /// <summary>
        /// 緑フォルダの小さいアイコン名
        /// </summary>
        public static readonly string FOLDER_CCFFCC_SICON_NAME = "ico_folder_CCFFCC.png";
        /// <summary>
        /// 緑フォルダの中サイズのアイコン名
        /// </summary>
        public static readonly string FOLDER_CCFFCC_MICON_NAME = "ico_folder_CCFFCC_m.png";
        /// <summary>
        /// 緑フォルダの大きいアイコン名
        /// </summary>
        public static readonly string FOLDER_CCFFCC_LICON_NAME = "ico_folder_CCFFCC_l.png";
        /// <summary>
        /// 緑フォルダの特大サイズのアイコン名
        /// </summary>
        public static readonly string FOLDER_CCFFCC_XLICON_NAME = "ico_folder_CCFFCC_xl.png";
        /// <summary>
        /// 緑フォルダの開いているアイコン名
        /// </summary>
        public static readonly string FOLDER_CCFFCC_OPEND_ICON_NAME = "ico_folder_CCFFCC_opened.png";
        /// <summary>
        /// 緑フォルダの選択時アイコン名
        /// </summary>	
        public static readonly string FOLDER_CCFFCC_SELECT_ICON_NAME = "ico_folder_CCFFCC_s.png";


        /// <summary>
        /// 黄フォルダの小さいアイコン名
        /// </summary>
        public static readonly string FOLDER_CCFFFF_SICON_NAME = "ico_folder_CCFFFF.png";
        /// <summary>
        /// 黄フォルダの中サイズのアイコン名
        /// </summary>
        public static readonly string FOLDER_CCFFFF_MICON_NAME = "ico_folder_CCFFFF_m.png";
        /// <summary>
        /// 黄フォルダの大きいアイコン名
        /// </summary>
        public static readonly string FOLDER_CCFFFF_LICON_NAME = "ico_folder_CCFFFF_l.png";
        /// <summary>
        /// 黄フォルダの特大サイズのアイコン名
        /// </summary>
        public static readonly string FOLDER_CCFFFF_XLICON_NAME = "ico_folder_CCFFFF_xl.png";
        /// <summary>
        /// 黄フォルダの開いているアイコン名
        /// </summary>
        public static readonly string FOLDER_CCFFFF_OPEND_ICON_NAME = "ico_folder_CCFFFF_opened.png";
        /// <summary>
        /// 黄フォルダの選択時アイコン名
        /// </summary>	
        public static readonly string FOLDER_CCFFFF_SELECT_ICON_NAME = "ico_folder_CCFFFF_s.png";


        /// <summary>
        /// クリーム色フォルダの小さいアイコン名
        /// </summary>
        public static readonly string FOLDER_CCCCFF_SICON_NAME = "ico_folder_CCCCFF.png";
        /// <summary>
        /// クリーム色フォルダの中サイズのアイコン名
        /// </summary>
        public static readonly string FOLDER_CCCCFF_MICON_NAME = "ico_folder_CCCCFF_m.png";
        /// <summary>
        /// クリーム色フォルダの大きいアイコン名
        /// </summary>
        public static readonly string FOLDER_CCCCFF_LICON_NAME = "ico_folder_CCCCFF_l.png";
        /// <summary>
        /// クリーム色フォルダの特大サイズのアイコン名
        /// </summary>
        public static readonly string FOLDER_CCCCFF_XLICON_NAME = "ico_folder_CCCCFF_xl.png";
        /// <summary>
        /// クリーム色フォルダの開いているアイコン名
        /// </summary>
        public static readonly string FOLDER_CCCCFF_OPEND_ICON_NAME = "ico_folder_CCCCFF_opened.png";
        /// <summary>
        /// クリーム色フォルダの選択時アイコン名
        /// </summary>	
        public static readonly string FOLDER_CCCCFF_SELECT_ICON_NAME = "ico_folder_CCCCFF_s.png";


        /// <summary>
        /// ピンクフォルダの小さいアイコン名
        /// </summary>
        public static readonly string FOLDER_FFCCFF_SICON_NAME = "ico_folder_FFCCFF.png";
        /// <summary>
        /// ピンクフォルダの中サイズのアイコン名
        /// </summary>
        public static readonly string FOLDER_FFCCFF_MICON_NAME = "ico_folder_FFCCFF_m.png";
        /// <summary>
        /// ピンクフォルダの大きいアイコン名
        /// </summary>
        public static readonly string FOLDER_FFCCFF_LICON_NAME = "ico_folder_FFCCFF_l.png";
        /// <summary>
        /// ピンクフォルダの特大サイズのアイコン名
        /// </summary>
        public static readonly string FOLDER_FFCCFF_XLICON_NAME = "ico_folder_FFCCFF_xl.png";
        /// <summary>
        /// ピンクフォルダの開いているアイコン名
        /// </summary>
        public static readonly string FOLDER_FFCCFF_OPEND_ICON_NAME = "ico_folder_FFCCFF_opened.png";
        /// <summary>
        /// ピンクフォルダの選択時アイコン名
        /// </summary>	
        public static readonly string FOLDER_FFCCFF_SELECT_ICON_NAME = "ico_folder_FFCCFF_s.png";


        /// <summary>
        /// 白いフォルダの小さいアイコン名
        /// </summary>
        public static readonly string FOLDER_FFFFFF_SICON_NAME = "ico_folder_FFFFFF.png";
        /// <summary>
        /// 白いフォルダの中サイズのアイコン名
        /// </summary>
        public static readonly string FOLDER_FFFFFF_MICON_NAME = "ico_folder_FFFFFF_m.png";
        /// <summary>
        /// 白いフォルダの大きいアイコン名
        /// </summary>
        public static readonly string FOLDER_FFFFFF_LICON_NAME = "ico_folder_FFFFFF_l.png";
        /// <summary>
        /// 白いフォルダの特大サイズのアイコン名
        /// </summary>
        public static readonly string FOLDER_FFFFFF_XLICON_NAME = "ico_folder_FFFFFF_xl.png";
        /// <summary>
        /// 白いフォルダの開いているアイコン名
        /// </summary>
        public static readonly string FOLDER_FFFFFF_OPEND_ICON_NAME = "ico_folder_FFFFFF_opened.png";
        /// <summary>
        /// 白いフォルダの選択時アイコン名
        /// </summary>	
        public static readonly string FOLDER_FFFFFF_SELECT_ICON_NAME = "ico_folder_FFFFFF_s.png";


        /// <summary>
        /// グレーフォルダの小さいアイコン名
        /// </summary>
        public static readonly string FOLDER_CCCCCC_SICON_NAME = "ico_folder_CCCCCC.png";
        /// <summary>
        /// グレーフォルダの中サイズのアイコン名
        /// </summary>
        public static readonly string FOLDER_CCCCCC_MICON_NAME = "ico_folder_CCCCCC_m.png";
        /// <summary>
        /// グレーフォルダの大きいアイコン名
        /// </summary>
        public static readonly string FOLDER_CCCCCC_LICON_NAME = "ico_folder_CCCCCC_l.png";
        /// <summary>
        /// グレーフォルダの特大サイズのアイコン名
        /// </summary>
        public static readonly string FOLDER_CCCCCC_XLICON_NAME = "ico_folder_CCCCCC_xl.png";
        /// <summary>
        /// グレーフォルダの開いているアイコン名
        /// </summary>
        public static readonly string FOLDER_CCCCCC_OPEND_ICON_NAME = "ico_folder_CCCCCC_opened.png";
        /// <summary>
        /// グレーフォルダの選択時アイコン名
        /// </summary>	
        public static readonly string FOLDER_CCCCCC_SELECT_ICON_NAME = "ico_folder_CCCCCC_s.png";

        #endregion カラーフォルダアイコン

        #region フォルダアイコン
        /// <summary>
        /// ごみ箱アイコン（小さい）名
        /// </summary>
        public const string RECYCLEBIN_FULL_SICON_NAME = "ico_recyclebin_full.png";
        /// <summary>
        /// ごみ箱アイコン（中くらい）名
        /// </summary>
        public const string RECYCLEBIN_FULL_MICON_NAME = "ico_recyclebin_full_m.png";
        /// <summary>
        /// ごみ箱アイコン（大きい）名
        /// </summary>
        public const string RECYCLEBIN_FULL_LICON_NAME = "ico_recyclebin_full_l.png";
        /// <summary>
        /// ごみ箱アイコン（特大）名
        /// </summary>
        public const string RECYCLEBIN_FULL_XLICON_NAME = "ico_recyclebin_full_xl.png";
        /// <summary>
        /// チェックアウトフォルダアイコン名
        /// </summary>
        public const string CHECKOUT_FOLDER_ICON_NAME = "ico_checkout_folder.png";
        /// <summary>
        /// ワーキングフォルダに移動 or モニタリング中のフォルダ or ドキュメントアイコン名
        /// </summary>
        public const string MONITORING_ICON_NAME = "status_monitoring_s.png";
        /// <summary>
        /// ワーキングフォルダに移動 or モニタリング中のフォルダ or ドキュメントのサムネイルアイコン名
        /// </summary>
        public const string MONITORING_THUMBNAIL_ICON_NAME = "monitoring.png";
        /// <summary>
        /// 未観覧アイコン名
        /// </summary>
        public const string UNREAD_STATUS_ICON_NAME = "status_doc_new.png";
        /// <summary>
        /// 完了アイコン名
        /// </summary>
        public const string AUTOEXECUTION_STATUS_COMPLETED_ICON = "status_ok.png";
        /// <summary>
        /// エラーアイコン名
        /// </summary>
        public const string AUTOEXECUTION_STATUS_ERROR_ICON = "status_ng.png";

        /// <summary>
        /// 対象外アイコン名
        /// </summary>
        public const string AUTOEXECUTION_STATUS_NOTTARGET_ICON = "status_impracticable.png";

        /// <summary>
        /// 自動実行設定フォルダアイコン名
        /// </summary>
        public const string AUTOEXECUTION_FOLDER_ICON_S = "autorun_s.png";
        /// <summary>
        /// 自動実行設定+モニタリングフォルダアイコン名
        /// </summary>
        public const string AUTOEXECUTION_MONITORING_FOLDER_ICON_S = "autorun+monitor_s.png";
        /// <summary>
        /// 自動実行設定フォルダアイコンサムネイル
        /// </summary>
        public const string AUTOEXECUTION_FOLDER_THUMBNAIL = "autorun.png";

        #region フォルダショートカット（ユーザリンク）アイコン
        /// <summary>
        /// フォルダショートカットの小さいアイコン名
        /// </summary>
        public const string FOLDER_SHORTCUT_SICON_NAME = "ico_folder_shortcut.png";
        /// <summary>
        /// フォルダショートカットの中サイズのアイコン名
        /// </summary>
        public const string FOLDER_SHORTCUT_MICON_NAME = "ico_folder_shortcut_m.png";
        /// <summary>
        /// フォルダショートカットの大きいアイコン名
        /// </summary>
        public const string FOLDER_SHORTCUT_LICON_NAME = "ico_folder_shortcut_l.png";
        /// <summary>
        /// フォルダショートカットの特大サイズのアイコン名
        /// </summary>
        public const string FOLDER_SHORTCUT_XLICON_NAME = "ico_folder_shortcut_xl.png";
        #endregion フォルダショートカット（ユーザリンク）アイコン

        #region セイトンフォルダアイコン
        /// <summary>
        /// セイトンフォルダリンク　小さいアイコン名
        /// </summary>
        public const string SEITON_FOLDER_SICON_NAME = "ico_folder_seiton_root.png";
        /// <summary>
        /// セイトンフォルダ　小さいアイコン名
        /// </summary>
        public const string SEITON_SUB_FOLDER_SICON_NAME = "ico_folder_seitonfax.png";
        /// <summary>
        /// セイトンフォルダの中サイズのアイコン名
        /// </summary>
        public const string SEITON_FOLDER_MICON_NAME = "ico_folder_seitonfax-m.png";
        /// <summary>
        /// セイトンフォルダの大きいアイコン名
        /// </summary>
        public const string SEITON_FOLDER_LICON_NAME = "ico_folder_seitonfax-l.png";
        /// <summary>
        /// セイトンフォルダの特大サイズのアイコン名
        /// </summary>
        public const string SEITON_FOLDER_XLICON_NAME = "ico_folder_seitonfax-xl.png";
        #endregion
        #endregion

        #region クライアントFax情報関連定義
        /// <summary>
        /// FAX送信結果成功時アイコン
        /// </summary>
        public const string FAX_STATUS_OK_ICON_NAME = "fax_send_status_ok.png";

        /// <summary>
        /// FAX送信結果失敗時アイコン
        /// </summary>
        public const string FAX_STATUS_NG_ICON_NAME = "fax_send_status_ng.png";

        /// <summary>
        /// FAX送信結果取り消し時アイコン
        /// </summary>
        public const string FAX_STATUS_CANCEL_ICON_NAME = "fax_send_status_cancel.png";

        /// <summary>
        /// FAX送信結果処理中時アイコン
        /// </summary>
        public const string FAX_STATUS_PROCESSING_ICON_NAME = "fax_send_status_processing.png";

        /// <summary>
        /// FAX送信結果不明時アイコン
        /// </summary>
        public const string FAX_STATUS_UNKNOWN_ICON_NAME = "fax_send_status_unknown.png";

        /// <summary>
        /// FAX送信結果未送信上時アイコン
        /// </summary>
        public const string FAX_STATUS_NORESULT_ICON_NAME = "fax_send_status_exclude.png";

        /// <summary>
        /// FAX再送信ボタンアイコン
        /// </summary>
        public const string FAX_RESEND_ICON_NAME = "fax_resend.png";

        /// <summary>
        /// FAXライブラリルートアイテム・小アイコン
        /// </summary>
        public const string FAX_LIBRARY_ROOT_ICON_NAME = "ico_fax_filter_root.png";

        /// <summary>
        /// FAXライブラリルートアイテム（開いている時）・小アイコン
        /// </summary>
        public const string FAX_LIBRARY_ROOT_OPEN_ICON_NAME = "ico_fax_filter_root_open.png";

        /// <summary>
        /// FAXライブラリ条件アイテム・小アイコン
        /// </summary>
        public const string FAX_LIBRARY_CONDITION_ICON_NAME = "ico_fax_filter_condition.png";

        /// <summary>
        /// FAXライブラリ条件アイテム（開いている時）・小アイコン
        /// </summary>
        public const string FAX_LIBRARY_CONDITION_OPEN_ICON_NAME = "ico_fax_filter_condition_open.png";

        /// <summary>
        /// FAXライブラリグループアイテム・小アイコン
        /// </summary>
        public const string FAX_LIBRARY_GROUP_ICON_NAME = "ico_fax_filter_group.png";

        /// <summary>
        /// FAXライブラリグループアイテム（開いている時）・小アイコン
        /// </summary>
        public const string FAX_LIBRARY_GROUP_OPEN_ICON_NAME = "ico_fax_filter_group_open.png";

        /// <summary>
        /// FAXライブラリクローリングアイコン・小アイコン
        /// </summary>
        public const string FAX_LIBRARY_CRAWLING_ICON_NAME = "ico_fax_library_crawling.png";

        #endregion

        #region カテゴライズ検索情報関連定義

        #region カテゴライズ検索結果ファイル定義
        /// <summary>
        /// カテゴライズ検索の検索条件を保存するファイル名
        /// </summary>
        public const string CATEGORY_SEARCH_CONDITION_FILE_NAME = "CategorySearchCondition.xml";

        /// <summary>
        /// カテゴライズ検索の最終検索条件を保存するファイル名
        /// </summary>
        public const string CATEGORY_LAST_SEARCH_CONDITION_FILE_NAME = "CategoryLastSearchCondition.xml";
        #endregion

        #region カテゴライズ検索アイコン名
        /// <summary>
        /// ドキュメント（新規検索アイテム）アイコン名
        /// </summary>
        public static readonly string CATEGORY_NEW_SEARCH_ITEM_ICON_NAME = "ico_therefore_search_new.png";
        /// <summary>
        /// FilingCabinsetのCategorySearchアイコン名
        /// </summary>
        public static readonly string CATEGORY_GLOBAL_SEARCH_ITEM_ICON_NAME = "search_therefore_category_global.png";
        /// <summary>
        /// LocalCategorySearchアイコン名
        /// </summary>
        public static readonly string CATEGORY_LOCAL_SEARCH_ITEM_ICON_NAME = "search_therefore_category_local.png";
        /// <summary>
        /// FilingCabinsetのCategoryのモニタリングアイコン名
        /// </summary>
        public static readonly string CATEGORY_GLOBAL_SEARCH_ITEM_MONITORING_ICON_NAME = "ico_therefore_globalmonitoring.png";
        /// <summary>
        /// CategoryのローカルモニタリングアイコンON状態アイコン名
        /// </summary>
        public static readonly string CATEGORY_LOCAL_SEARCH_ITEM_MONITORING_ICON_NAME = "ico_therefore_local_monitoring.png";
        #endregion
        #endregion

        #region 拡張子
        /// <summary>
        /// 拡張子
        /// </summary>
        public const string PDF_EXTENSION = ".pdf";
        /// <summary>
        /// 拡張子
        /// </summary>
        public const string IWB_EXTENSION = ".iwb";
        /// <summary>
        /// 拡張子
        /// </summary>
        public const string IWD_EXTENSION = ".iwd";
        /// <summary>
        /// 拡張子
        /// </summary>
        public const string IWL_EXTENSION = ".iwl";
        /// <summary>
        /// 拡張子
        /// </summary>
        public const string IWLF_EXTENSION = ".iwlf";
        /// <summary>
        /// 拡張子
        /// </summary>
        public const string LNK_EXTENSION = ".lnk";
        /// <summary>
        /// 拡張子
        /// </summary>
        public const string EXE_EXTENSION = ".exe";
        /// <summary>
        /// 拡張子
        /// </summary>
        public const string IWX_EXTENSION = ".iwx";
        /// <summary>
        /// 拡張子
        /// </summary>
        public const string ABK_EXTENSION = ".abk";
        /// <summary>
        /// 拡張子
        /// </summary>
        public const string MSG_EXTENSION = ".msg";
        /// <summary>
        /// 拡張子
        /// </summary>
        public const string TIFF_EXTENSION = ".tiff";
        /// <summary>
        /// 拡張子
        /// </summary>
        public const string LOCK_EXTENSION = ".~lock";
        /// <summary>
        /// 拡張子
        /// </summary>
        public const string AEFO_EXTENSION = ".iwaefo";
        /// <summary>
        /// 拡張子
        /// </summary>
        public const string TMP_EXTENSION = ".tmp";
        /// <summary>
        /// 拡張子
        /// </summary>
        public const string IWE_EXTENSION = ".iwe";
        /// <summary>
        /// 拡張子
        /// </summary>
        public const string IWR_EXTENSION = ".iwr";
        /// <summary>
        /// 拡張子
        /// </summary>
        public const string WILDCARD_EXTENSION = ".*";
        /// <summary>
        /// 拡張子
        /// </summary>
        public const string WORD_EXTENSION = ".docx";
        /// <summary>
        /// 拡張子
        /// </summary>
        public const string EXCEL_EXTENSION = ".xlsx";
        /// <summary>
        /// 拡張子
        /// </summary>
        public const string JPG_EXTENSION = ".jpg";
        /// <summary>
        /// 拡張子
        /// </summary>
        public const string JPEG_EXTENSION = ".jpeg";
        #endregion

        #region processName
        /// <summary>
        /// The editor helper process name without an extension. System.Diagnostics.Process reports
        /// ProcessName in this form and Process.GetProcessesByName expects it, so a lookup with the
        /// ".exe" form finds nothing. It is a const, so its value is compiled into every assembly
        /// that uses it. Renaming the process means rebuilding those assemblies as well as this
        /// one.
        /// </summary>
        public const string EDITOR_PROCESS = "elroVo.Editor.Integrate.EditorProcess";
        /// <summary>
        /// The file name of the same editor process. It must stay exactly EDITOR_PROCESS followed
        /// by ".exe". If the two drift apart, code that starts the process by file name and code
        /// that finds it by process name would refer to different executables. As a const, its
        /// value is compiled into every assembly that uses it.
        /// </summary>
        public const string EDITOR_PROCESS_NAME = "elroVo.Editor.Integrate.EditorProcess.exe";
        /// <summary>
        /// The web-browser preview helper process name, in the extension-less form that
        /// Process.ProcessName and Process.GetProcessesByName use. It is kept next to its ".exe"
        /// form below, and the two must name the same executable.
        /// </summary>
        public const string WEBBROWSER_PREVIEW_PROCESS = "elroVo.Browser.WebBrowserPreview";
        /// <summary>
        /// The file name of the web-browser preview process. It must equal
        /// WEBBROWSER_PREVIEW_PROCESS followed by ".exe". As a const, any change only reaches other
        /// assemblies once they are recompiled.
        /// </summary>
        public const string WEBBROWSER_PREVIEW_PROCESS_NAME = "elroVo.Browser.WebBrowserPreview.exe";

        #endregion

        #region plugin
        /// <summary>
        /// A const name, so the string "CabinetPlugIn" is compiled into every assembly that
        /// references it. Changing it here does not change those assemblies until they are rebuilt,
        /// and a partial rebuild would leave old and new names in use side by side. String
        /// comparison in .NET is ordinal and case-sensitive by default, so the exact casing
        /// "PlugIn" counts wherever the value is compared that way.
        /// </summary>
        public const string CABINET_PLUGIN = "CabinetPlugIn";
        #endregion
    }
}
