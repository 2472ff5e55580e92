/*
 * Defines the string identifiers that the ribbon UI uses to name its application menu entries,
 * tabs, groups, buttons, split buttons and menu items. There are no methods or mutable state, so
 * callers simply read these public const strings. C# copies const values into each assembly that
 * uses them, so a changed value reaches callers only after those callers are rebuilt. Most values
 * repeat their own field name as text, but the tab keys, such as HOME_TAB_KEY =
 * "RibbonHomeTabKey", use a different form. Code that matches on strings must therefore compare
 * against the value, not the field name.
 */
namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// RibbonUIで使用するコントロールの名前、ヘッダテキスト、画像定数を格納しています。
    /// </summary>
    public static partial class CDtRibbonConstants
    {
        /// <summary>
        /// アプリケーションメニューの「インプットデータ取り込み」の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_IMPORT = "APPLICATION_MENU_IMPORT";

        /// <summary>
        /// アプリケーションメニューの「出力」の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_EXPORT = "APPLICATION_MENU_EXPORT";

        /// <summary>
        /// アプリケーションメニューの「スキャン」の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_SCAN = "APPLICATION_MENU_SCAN";

        /// <summary>
        /// アプリケーションメニューの「スキャン」の[スキャン]メニューアイテムの名前を定義
        /// </summary>
        public const string APPLICATION_MENU_SCAN_SCAN = "APPLICATION_MENU_SCAN_SCAN";

        /// <summary>
        /// アプリケーションメニューの「スキャン」の[スキャナの設定]メニューアイテムの名前を定義
        /// </summary>
        public const string APPLICATION_MENU_SETTING_SCAN = "APPLICATION_MENU_SETTING_SCAN";

        /// <summary>
        /// アプリケーションメニューの「印刷」の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_PRINT = "APPLICATION_MENU_PRINT";

        /// <summary>
        /// アプリケーションメニューの「ライブラリ管理」の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_MANAGE_LIBRARY = "APPLICATION_MENU_MANAGE_LIBRARY";

        /// <summary>
        /// アプリケーションメニューの「ツール」の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_TOOL = "APPLICATION_MENU_TOOL";

        /// <summary>
        /// アプリケーションメニューの「インプットの設定」の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_SETTING_INPUT = "APPLICATION_MENU_SETTING_INPUT";

        /// <summary>
        /// アプリケーションメニューの「マイボタン作成」の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_CREATE_MYBUTTON = "APPLICATION_MENU_CREATE_MYBUTTON";

        /// <summary>
        /// アプリケーションメニューの「マイボタン設定」の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_SETTING_MYBUTTON = "APPLICATION_MENU_SETTING_MYBUTTON";

        /// <summary>
        /// アプリケーションメニューの「アウトプットの作成」「アウトプットの設定」の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_SETTING_OUTPUT = "APPLICATION_MENU_SETTING_OUTPUT";

        /// <summary>
        /// アプリケーションメニューの「アウトプットの設定」「アウトプットの作成」「アウトプットボタンの設定」の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_SETTING_OUTPUT_SETTING = "APPLICATION_MENU_SETTING_OUTPUT_SETTING";

        /// <summary>
        /// アプリケーションメニューの「アウトプットの作成」「アウトプットの設定」「アウトプットの作成」の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_CREATE_OUTPUT = "APPLICATION_MENU_CREATE_OUTPUT";

        /// <summary>
        /// アプリケーションメニューの「アウトプットの設定」「アウトプットの作成」「バインダ/エディタ」の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_CREATE_OUTPUT_BINDER_EDITOR = "APPLICATION_MENU_CREATE_OUTPUT_BINDER_EDITOR";

        /// <summary>
        /// アプリケーションメニューの「アウトプットの設定」「アウトプットの作成」「電子メール」の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_CREATE_OUTPUT_MAIL = "APPLICATION_MENU_CREATE_OUTPUT_MAIL";

        /// <summary>
        /// アプリケーションメニューの「アウトプットの設定」「アウトプットの作成」「プリンタ」の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_CREATE_OUTPUT_PRINTER = "APPLICATION_MENU_CREATE_OUTPUT_PRINTER";

        /// <summary>
        /// アプリケーションメニューの「アウトプットの設定」「アウトプットの作成」「ファックス」の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_CREATE_OUTPUT_FAX = "APPLICATION_MENU_CREATE_OUTPUT_FAX";

        /// <summary>
        /// アウトプットの設定「アウトプットの作成」「アプリケーション」の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_CREATE_OUTPUT_APPLICATION = "APPLICATION_MENU_CREATE_OUTPUT_APPLICATION";

        /// <summary>
        /// アプリケーションメニューの「アウトプットの設定」「アウトプットの作成」「フォルダ」の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_CREATE_OUTPUT_FOLDER = "APPLICATION_MENU_CREATE_OUTPUT_FOLDER";

        /// <summary>
        /// アプリケーションメニューの「アウトプットの設定」「アウトプットの作成」「送り先マイトレー」の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_CREATE_OUTPUT_DESTINATION_TRAY = "APPLICATION_MENU_CREATE_OUTPUT_DESTINATION_TRAY";

        /// <summary>
        /// アプリケーションメニューの「アウトプットの設定」「アウトプットの作成」「マイトレーで設定された出力」の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_CREATE_OUTPUT_SETTING_ALL_DESTINATION_TRAY = "APPLICATION_MENU_CREATE_OUTPUT_SETTING_ALL_DESTINATION_TRAY";

        /// <summary>
        /// アプリケーションメニューの「アウトプットの設定」「マイトレー設定」の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_SETTING_MYTRAY = "APPLICATION_MENU_SETTING_MYTRAY";

        /// <summary>
        /// アプリケーションメニューの「アウトプットの設定」「マイトレー設定の削除」の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_DELETE_SETTING_MYTRAY = "APPLICATION_MENU_DELETE_SETTING_MYTRAY";

        /// <summary>
        /// アプリケーションメニューの「フォルダ監視の設定」の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_SELECT_FOLDER_MONITORING = "APPLICATION_MENU_SELECT_FOLDER_MONITORING";

        /// <summary>
        /// アプリケーションメニューの「フォルダ監視の設定」「ホットフォルダ一覧」の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_HOT_FOLDER_LIST = "APPLICATION_MENU_HOT_FOLDER_LIST";

        /// <summary>
        /// アプリケーションメニューの「フォルダ監視の設定」「ホットフォルダ一覧」の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_MONITOR_FOLDER_LIST = "APPLICATION_MENU_MONITOR_FOLDER_LIST";

        /// <summary>
        /// アプリケーションメニューの「オプション」の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_OPTION = "APPLICATION_MENU_OPTION";

        /// <summary>
        /// アプリケーションメニューの「オプション」(日本以外)の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_OPTION_NOT_JAPAN = "APPLICATION_MENU_OPTION_JAPAN";

        /// <summary>
        /// アプリケーションメニューの「送り先ボックス設定」の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_SETTING_FAX_DESTINATION_BOX = "APPLICATION_MENU_SETTING_FAX_DESTINATION_BOX";

        /// <summary>
        /// アプリケーションメニューの「送り先ボックス削除」の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_DELETE_FAX_DESTINATION_BOX = "APPLICATION_MENU_DELETE_FAX_DESTINATION_BOX";

        /// <summary>
        /// アプリケーションメニューの「認証失敗時の送り先ボックスを設定」の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_AUTHENTICATION_FAILED_SETTING_FAX_DESTINATION_BOX = "APPLICATION_MENU_AUTHENTICATION_FAILED_SETTING_FAX_DESTINATION_BOX";

        /// <summary>
        /// アプリケーションメニューの「環境設定」の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_SETTING_RIBBON = "APPLICATION_MENU_SETTING_RIBBON";
        /// <summary>
        /// Names the application menu entry for tool bar settings, and its value is identical to
        /// the field name. It pairs with APPLICATION_MENU_SETTING_TOOL_BAR_IMAGE_L, which this
        /// partial class declares alongside its other pack URI images. The constant sits directly
        /// after APPLICATION_MENU_SETTING_RIBBON, whose image constant is declared next to that
        /// same tool bar image constant.
        /// </summary>
        public const string APPLICATION_MENU_SETTING_TOOL_BAR = "APPLICATION_MENU_SETTING_TOOL_BAR";

        /// <summary>
        /// アプリケーションメニューの「DBクロールの設定」の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_SETTING_DB_CRAWL = "APPLICATION_MENU_SETTING_DB_CRAWL";

        /// <summary>
        /// アプリケーションメニューの「システム設定」の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_SETTING_SYSTEM = "APPLICATION_MENU_SETTING_SYSTEM";

        /// <summary>
        /// アプリケーションメニューの「ヘルプ」の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_HELP = "APPLICATION_MENU_HELP";

        /// <summary>
        /// アプリケーションメニューの「ヘルプ」「オンラインマニュアル」の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_ONLINE_MANUAL = "APPLICATION_MENU_ONLINE_MANUAL";

        /// <summary>
        /// アプリケーションメニューの「ヘルプ」「マニュアル」の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_MANUAL = "APPLICATION_MENU_MANUAL";

        /// <summary>
        /// アプリケーションメニューの「ヘルプ」「ホームページ」の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_HOME_PAGE = "APPLICATION_MENU_HOME_PAGE";

        /// <summary>
        /// アプリケーションメニューの「ヘルプ」「バージョン情報」の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_VERSION_INFO = "APPLICATION_MENU_VERSION_INFO";

        /// <summary>
        /// アプリケーションメニューの「終了」の名前を定義
        /// </summary>
        public const string APPLICATION_MENU_CLOSE = "APPLICATION_MENU_CLOSE";

        /// <summary>
        /// アプリケーションメニューの「インプットデータ取り込み」ボタンの名前を定義
        /// </summary>
        public const string APPLICATION_MENU_IMPORT_BUTTON = "APPLICATION_MENU_IMPORT_BUTTON";

        /// <summary>
        /// アプリケーションメニューの「出力」ボタンの名前を定義
        /// </summary>
        public const string APPLICATION_MENU_EXPORT_BUTTON = "APPLICATION_MENU_EXPORT_BUTTON";

        /// <summary>
        /// アプリケーションメニューの「スキャン」ボタンの名前を定義
        /// </summary>
        public const string APPLICATION_MENU_SCAN_SPRIT_BUTTON = "APPLICATION_MENU_SCAN_SPRIT_BUTTON";

        /// <summary>
        /// アプリケーションメニューの「スキャン」の[スキャン]メニューアイテムの名前を定義
        /// </summary>
        public const string APPLICATION_MENU_SCAN_SCAN_MENUITEM = "APPLICATION_MENU_SCAN_SCAN_MENUITEM";

        /// <summary>
        /// アプリケーションメニューの「スキャン」の[スキャナの設定]メニューアイテムの名前を定義
        /// </summary>
        public const string APPLICATION_MENU_SETTING_SCAN_MENUITEM = "APPLICATION_MENU_SETTING_SCAN_MENUITEM";

        /// <summary>
        /// アプリケーションメニューの「印刷」ボタンの名前を定義
        /// </summary>
        public const string APPLICATION_MENU_PRINT_BUTTON = "APPLICATION_MENU_PRINT_BUTTON";

        /// <summary>
        /// アプリケーションメニューの「ライブラリ管理」ボタンの名前を定義
        /// </summary>
        public const string APPLICATION_MENU_MANAGE_LIBRARY_BUTTON = "APPLICATION_MENU_MANAGE_LIBRARY_BUTTON";

        /// <summary>
        /// アプリケーションメニューの「アウトプットの設定」「アウトプットの作成」ボタンの名前を定義
        /// </summary>
        public const string APPLICATION_MENU_CREATE_OUTPUT_MENU_BUTTON = "APPLICATION_MENU_CREATE_OUTPUT_MENU_BUTTON";

        /// <summary>
        /// アプリケーションメニューの「アウトプットの設定」「アウトプットの作成」「バインダ/エディタ」メニューアイテムの名前を定義
        /// </summary>
        public const string APPLICATION_MENU_CREATE_OUTPUT_BINDER_EDITOR_MENUITEM = "APPLICATION_MENU_CREATE_OUTPUT_BINDER_EDITOR_MENUITEM";

        /// <summary>
        /// アプリケーションメニューの「アウトプットの設定」「アウトプットの作成」「電子メール」メニューアイテムの名前を定義
        /// </summary>
        public const string APPLICATION_MENU_CREATE_OUTPUT_MAIL_MENUITEM = "APPLICATION_MENU_CREATE_OUTPUT_MAIL_MENUITEM";

        /// <summary>
        /// アプリケーションメニューの「アウトプットの設定」「アウトプットの作成」「プリンタ」メニューアイテムの名前を定義
        /// </summary>
        public const string APPLICATION_MENU_CREATE_OUTPUT_PRINTER_MENUITEM = "APPLICATION_MENU_CREATE_OUTPUT_PRINTER_MENUITEM";

        /// <summary>
        /// アプリケーションメニューの「アウトプットの設定」「アウトプットの作成」「ファクス」メニューアイテムの名前を定義
        /// </summary>
        public const string APPLICATION_MENU_CREATE_OUTPUT_FAX_MENUITEM = "APPLICATION_MENU_CREATE_OUTPUT_FAX_MENUITEM";

        /// <summary>
        /// アプリケーションメニューの「アウトプットの設定」「アウトプットの作成」「アプリケーション」メニューアイテムの名前を定義
        /// </summary>
        public const string APPLICATION_MENU_CREATE_OUTPUT_APPLICATION_MENUITEM = "APPLICATION_MENU_CREATE_OUTPUT_APPLICATION_MENUITEM";

        /// <summary>
        /// アプリケーションメニューの「アウトプットの設定」「アウトプットの作成」「フォルダ」メニューアイテムの名前を定義
        /// </summary>
        public const string APPLICATION_MENU_CREATE_OUTPUT_FOLDER_MENUITEM = "APPLICATION_MENU_CREATE_OUTPUT_FOLDER_MENUITEM";

        /// <summary>
        /// アプリケーションメニューの「アウトプットの設定」「アウトプットの作成」「送り先マイトレー」メニューアイテムの名前を定義
        /// </summary>
        public const string APPLICATION_MENU_CREATE_OUTPUT_DESTINATION_TRAY_MENUITEM = "APPLICATION_MENU_CREATE_OUTPUT_DESTINATION_TRAY_MENUITEM";

        /// <summary>
        /// アプリケーションメニューの「アウトプットの設定」「アウトプットの作成」「マイトレーで設定された出力」メニューアイテムの名前を定義
        /// </summary>
        public const string APPLICATION_MENU_CREATE_OUTPUT_SETTING_ALL_DESTINATION_TRAY_MENUITEM = "APPLICATION_MENU_CREATE_OUTPUT_SETTING_ALL_DESTINATION_TRAY_MENUITEM";

        /// <summary>
        /// アプリケーションメニューの「アウトプットの設定」「アウトプット設定」ボタンの名前を定義
        /// </summary>
        public const string APPLICATION_MENU_SETTING_OUTPUT_SETTING_MENU_BUTTON = "APPLICATION_MENU_SETTING_OUTPUT_SETTING_MENU_BUTTON";

        /// <summary>
        /// アプリケーションメニューの「フォルダ監視の設定」「ホットフォルダ一覧」ボタンの名前を定義
        /// </summary>
        public const string APPLICATION_MENU_HOT_FOLDER_LIST_BUTTON = "APPLICATION_MENU_HOT_FOLDER_LIST_BUTTON";

        /// <summary>
        /// アプリケーションメニューの「ヘルプ」「マニュアル」ボタンの名前を定義
        /// </summary>
        public const string APPLICATION_MENU_MANUAL_BUTTON = "APPLICATION_MENU_MANUAL_BUTTON";

        /// <summary>
        /// アプリケーションメニューの「ヘルプ」「オンラインマニュアル」ボタンの名前を定義
        /// </summary>
        public const string APPLICATION_MENU_ONLINE_MANUAL_BUTTON = "APPLICATION_MENU_ONLINE_MANUAL_BUTTON";

        /// <summary>
        /// [ホーム]タブの名前を定義
        /// </summary>
        public const string HOME_TAB_KEY = "RibbonHomeTabKey";

        /// <summary>
        /// [貼り付け]ボタンの名前を定義
        /// </summary>
        public const string HOME_RIBBONTAB_PASTE_BUTTON = "HOME_RIBBONTAB_PASTE_BUTTON";

        /// <summary>
        /// [コピー]ボタンの名前を定義
        /// </summary>
        public const string HOME_RIBBONTAB_COPY_BUTTON = "HOME_RIBBONTAB_COPY_BUTTON";

        /// <summary>
        /// [切り取り]ボタンの名前を定義
        /// </summary>
        public const string HOME_RIBBONTAB_CUT_BUTTON = "HOME_RIBBONTAB_CUT_BUTTON";

        /// <summary>
        /// [重複]ボタンの名前を定義
        /// </summary>
        public const string HOME_RIBBONTAB_DUPLICATE_BUTTON = "HOME_RIBBONTAB_DUPLICATE_BUTTON";

        /// <summary>
        /// [クリップボード]グループの名前を定義
        /// </summary>
        public const string HOME_RIBBONTAB_CLIPBOARD_GROUP = "HOME_RIBBONTAB_CLIPBOARD_GROUP";

        /// <summary>
        /// [削除]ボタンの名前を定義
        /// </summary>
        public const string HOME_RIBBONTAB_DELETE_BUTTON = "HOME_RIBBONTAB_DELETE_BUTTON";

        /// <summary>
        /// [名前の変更]ボタンの名前を定義
        /// </summary>
        public const string HOME_RIBBONTAB_RENAME_BUTTON = "HOME_RIBBONTAB_RENAME_BUTTON";

        /// <summary>
        /// [新規作成]ボタンの名前を定義
        /// </summary>
        public const string HOME_RIBBONTAB_NEW_FOLDER_BUTTON = "HOME_RIBBONTAB_NEW_FOLDER_BUTTON";

        /// <summary>
        /// [フォルダー色の変更]ボタンの名前を定義
        /// </summary>
        public const string HOME_RIBBONTAB_FOLDER_COLOR_CHANGE_BUTTON = "HOME_RIBBONTAB_FOLDER_COLOR_CHANGE_BUTTON";

        /// <summary>
        /// [ショートカット作成]ボタンの名前を定義
        /// </summary>
        public const string HOME_RIBBONTAB_SHORTCUT_BUTTON = "HOME_RIBBONTAB_SHORTCUT_BUTTON";

        /// <summary>
        /// [整理]グループの名前を定義
        /// </summary>

        public const string HOME_RIBBONTAB_ORGANIZE_GROUP = "HOME_RIBBONTAB_ORGANIZE_GROUP";

        /// <summary>
        /// [プロパティ]ボタンの名前を定義
        /// </summary>
        public const string HOME_RIBBONTAB_PROPERTY_BUTTON = "HOME_RIBBONTAB_PROPERTY_BUTTON";

        /// <summary>
        /// [プロパティのやり直し]ボタンの名前を定義
        /// </summary>
        public const string HOME_RIBBONTAB_PROPERTY_UNDO_BUTTON = "HOME_RIBBONTAB_PROPERTY_UNDO_BUTTON";

        /// <summary>
        /// [メモ]ボタンの名前を定義
        /// </summary>
        public const string HOME_RIBBONTAB_MEMO_SPLIT_BUTTON = "HOME_RIBBONTAB_MEMO_SPLIT_BUTTON";

        /// <summary>
        /// [メモ]ボタンの[メモの編集]メニューアイテムの名前を定義
        /// </summary>
        public const string HOME_RIBBONTAB_MEMO_EDIT_MENUITEM = "HOME_RIBBONTAB_MEMO_EDIT_MENUITEM";

        /// <summary>
        /// [メモ]ボタンの[メモの削除]メニューアイテムの名前を定義
        /// </summary>
        public const string HOME_RIBBONTAB_MEMO_DELETE_MENUITEM = "HOME_RIBBONTAB_MEMO_DELETE_MENUITEM";

        /// <summary>
        /// [プロパティ]グループの名前を定義
        /// </summary>
        public const string HOME_RIBBONTAB_PROPERTY_GROUP = "HOME_RIBBONTAB_PROPERTY_GROUP";

        /// <summary>
        /// [開く]ボタンの名前を定義
        /// </summary>
        public const string HOME_RIBBONTAB_OPEN_SPLIT_BUTTON = "HOME_RIBBONTAB_OPEN_SPLIT_BUTTON";

        /// <summary>
        /// [開く]ボタンの[開く]メニューアイテムの名前を定義
        /// </summary>
        public const string HOME_RIBBONTAB_OPEN_MENUITEM = "HOME_RIBBONTAB_OPEN_MENUITEM";

        /// <summary>
        /// [開く]ボタンの[読み取り専用で開く]メニューアイテムの名前を定義
        /// </summary>
        public const string HOME_RIBBONTAB_READ_ONLY_MENUITEM = "HOME_RIBBONTAB_READ_ONLY_MENUITEM";

        /// <summary>
        /// [開く]ボタンの[Acrobat Readerで開く]メニューアイテムの名前を定義
        /// </summary>
        public const string HOME_RIBBONTAB_ACROBAT_READER_MENUITEM = "HOME_RIBBONTAB_ACROBAT_READER_MENUITEM";

        /// <summary>
        /// [プレビューで開く]ボタンの名前を定義
        /// </summary>
        public const string HOME_RIBBONTAB_OPEN_PRINT_PREVIEW_BUTTON = "HOME_RIBBONTAB_OPEN_PRINT_PREVIEW_BUTTON";

        /// <summary>
        /// [アノテーションで開く]ボタンの名前を定義
        /// </summary>
        public const string HOME_RIBBONTAB_OPEN_ANNOTATION_BUTTON = "HOME_RIBBONTAB_OPEN_ANNOTATION_BUTTON";

        /// <summary>
        /// [開く]グループの名前を定義
        /// </summary>
        public const string HOME_RIBBONTAB_OPEN_GROUP = "HOME_RIBBONTAB_OPEN_GROUP";

        /// <summary>
        /// [目的別PDF]グループの名前を定義
        /// </summary>
        public const string HOME_RIBBONTAB_PURPOSE_GROUP = "HOME_RIBBONTAB_PURPOSE_GROUP";

        /// <summary>
        /// [高圧縮PDF]PDF]ボタンの名前を定義
        /// </summary>
        public const string HOME_RIBBONTAB_CONVERT_HIGH_COMPRESSION_PDF_BUTTON = "HOME_RIBBONTAB_CONVERT_HIGH_COMPRESSION_PDF_BUTTON";

        /// <summary>
        /// [SPDF]ボタンの名前を定義
        /// </summary>
        public const string HOME_RIBBONTAB_CONVERT_SPDF_BUTTON = "HOME_RIBBONTAB_CONVERT_SPDF_BUTTON";

        /// <summary>
        /// [パスワードつきPDF]ボタンの名前を定義
        /// </summary>
        public const string HOME_RIBBONTAB_CONVERT_PASSWORD_PDF_BUTTON = "HOME_RIBBONTAB_CONVERT_PASSWORD_PDF_BUTTON";

        /// <summary>
        /// [フォルダー監」ボタンの名前を定義
        /// </summary>
        public const string HOME_RIBBONTAB_SELECT_FOLDER_MONITORING_BUTTON = "HOME_RIBBONTAB_SELECT_FOLDER_MONITORING_BUTTON";

        /// <summary>
        /// [フォルダー 自動実行」ボタンの名前を定義
        /// </summary>
        public const string HOME_RIBBONTAB_SETTING_FOLDER_AUTOEXECUTION_BUTTON = "HOME_RIBBONTAB_SETTING_FOLDER_AUTOEXECUTION_BUTTON";

        /// <summary>
        /// [変換]グループの名前を定義
        /// </summary>
        public const string HOME_RIBBONTAB_CONVERT_GROUP = "HOME_RIBBONTAB_CONVERT_GROUP";

        /// <summary>
        /// [検索]ボタンの名前を定義
        /// </summary>
        public const string HOME_RIBBONTAB_SEARCH_BUTTON = "HOME_RIBBONTAB_SEARCH_BUTTON";

        /// <summary>
        /// [すべてを選択]ボタンの名前を定義
        /// </summary>
        public const string HOME_RIBBONTAB_SELECT_ALL_BUTTON = "HOME_RIBBONTAB_SELECT_ALL_BUTTON";

        /// <summary>
        /// [文書の編集]グループの名前を定義
        /// </summary>
        public const string HOME_RIBBONTAB_EDIT_GROUP = "HOME_RIBBONTAB_EDIT_GROUP";

        /// <summary>
        /// [ショートカット添付」ボタンの名前を定義
        /// </summary>
        public const string HOME_RIBBONTAB_SHORTCUT_ATTACH_BUTTON = "HOME_RIBBONTAB_SHORTCUT_ATTACH_BUTTON";

        /// <summary>
        /// [文書前へ」ボタンの名前を定義
        /// </summary>
        public const string HOME_RIBBONTAB_DOCUMENT_PREVIOUS_BUTTON = "HOME_RIBBONTAB_DOCUMENT_PREVIOUS_BUTTON";

        /// <summary>
        /// [文書次へ」ボタンの名前を定義
        /// </summary>
        public const string HOME_RIBBONTAB_DOCUMENT_NEXT_BUTTON = "HOME_RIBBONTAB_DOCUMENT_NEXT_BUTTON";

        /// <summary>
        /// [編集]タブの名前を定義
        /// </summary>
        public const string EDIT_TAB_KEY = "RibbonEditTabKey";

        /// <summary>
        /// [ページを分割]ボタンの名前を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_SEPARATE_MENU_BUTTON = "EDIT_RIBBONTAB_SEPARATE_MENU_BUTTON";

        /// <summary>
        /// [ページを分割]ボタンの[現在のページ以降]メニューアイテムの名前を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_SEPARATE_SELECTED_PAGE_MENUITEM = "EDIT_RIBBONTAB_SEPARATE_SELECTED_PAGE_MENUITEM";

        /// <summary>
        /// [ページを分割]ボタンの[単一ページ]メニューアイテムの名前を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_SEPARATE_SINGLE_PAGE_MENUITEM = "EDIT_RIBBONTAB_SEPARATE_SINGLE_PAGE_MENUITEM";

        /// <summary>
        /// [逆順に並べる]ボタンの名前を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_REVERSE_PAGE_ORDER_BUTTON = "EDIT_RIBBONTAB_REVERSE_PAGE_ORDER_BUTTON";

        /// <summary>
        /// [ページを抽出]ボタンの名前を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_PAGE_EXTRACT_BUTTON = "EDIT_RIBBONTAB_PAGE_EXTRACT_BUTTON";

        /// <summary>
        /// [ページを複製]ボタンの名前を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_PAGE_DUPLICATE_BUTTON = "EDIT_RIBBONTAB_PAGE_DUPLICATE_BUTTON";

        /// <summary>
        /// [ページを削除]ボタンの名前を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_PAGE_DELETE_BUTTON = "EDIT_RIBBONTAB_PAGE_DELETE_BUTTON";

        /// <summary>
        /// [回転]ボタンの名前を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_PAGE_ROTATE_BUTTON = "EDIT_RIBBONTAB_PAGE_ROTATE_BUTTON";

        /// <summary>
        /// [左回転]ボタンの名前を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_PAGE_ROTATE_LEFT_BUTTON = "EDIT_RIBBONTAB_PAGE_ROTATE_LEFT_BUTTON";

        /// <summary>
        /// [180度回転]ボタンの名前を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_PAGE_ROTATE_180_BUTTON = "EDIT_RIBBONTAB_PAGE_ROTATE_180_BUTTON";

        /// <summary>
        /// [右回転]ボタンの名前を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_PAGE_ROTATE_RIGHT_BUTTON = "EDIT_RIBBONTAB_PAGE_ROTATE_RIGHT_BUTTON";

        /// <summary>
        /// [すべてのページを回転]ボタンの名前を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_ALLPAGE_ROTATE_BUTTON = "EDIT_RIBBONTAB_ALLPAGE_ROTATE_BUTTON";

        /// <summary>
        /// [左回転]ボタンの名前を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_ALLPAGE_ROTATE_LEFT_BUTTON = "EDIT_RIBBONTAB_ALLPAGE_ROTATE_LEFT_BUTTON";

        /// <summary>
        /// [180度回転]ボタンの名前を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_ALLPAGE_ROTATE_180_BUTTON = "EDIT_RIBBONTAB_ALLPAGE_ROTATE_180_BUTTON";

        /// <summary>
        /// [右回転]ボタンの名前を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_ALLPAGE_ROTATE_RIGHT_BUTTON = "EDIT_RIBBONTAB_ALLPAGE_ROTATE_RIGHT_BUTTON";

        /// <summary>
        /// [PDF編集]グループの名前を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_PDF_GROUP = "EDIT_RIBBONTAB_PDF_GROUP";

        /// <summary>
        /// [PDF変換]ボタンの名前を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_PDF_SPLIT_BUTTON = "EDIT_RIBBONTAB_PDF_SPLIT_BUTTON";

        /// <summary>
        /// [PDF変換]ボタンの[PDF]メニューアイテムの名前を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_PDF_SPLIT_BUTTON_MENUITEM = "EDIT_RIBBONTAB_PDF_SPLIT_BUTTON_MENUITEM";

        /// <summary>
        /// [PDF変換]ボタンの[SinglePDF]メニューアイテムの名前を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_SINGLE_SPLIT_BUTTON_MENUITEM = "EDIT_RIBBONTAB_SINGLE_SPLIT_BUTTON_MENUITEM";

        /// <summary>
        /// [PDF変換]ボタンの[設定PDFを作成]メニューアイテムの名前を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_SET_DETAILS_SPLIT_BUTTON_MENUITEM = "EDIT_RIBBONTAB_SET_DETAILS_SPLIT_BUTTON_MENUITEM";

        /// <summary>
        /// [TIFF変換]ボタンの名前を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_TIFF_BUTTON = "EDIT_RIBBONTAB_TIFF_BUTTON";

        /// <summary>
        /// [JPEG変換]ボタンの名前を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_JPEG_BUTTON = "EDIT_RIBBONTAB_JPEG_BUTTON";

        /// <summary>
        /// [Word変換]ボタンの名前を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_WORD_BUTTON = "EDIT_RIBBONTAB_WORD_BUTTON";

        /// <summary>
        /// [Excel変換]ボタンの名前を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_EXCEL_BUTTON = "EDIT_RIBBONTAB_EXCEL_BUTTON";

        /// <summary>
        /// [表示]タブの名前を定義
        /// </summary>
        public const string DISPLAY_TAB_KEY = "RibbonDisplayTabKey";

        /// <summary>
        /// [ナビゲーションウィンドウ]ボタンの名前を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_NAVIGATION_BUTTON = "DISPLAY_RIBBONTAB_NAVIGATION_BUTTON";

        /// <summary>
        /// [プレビュー]ボタンの名前を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_PREVIEW_BUTTON = "DISPLAY_RIBBONTAB_PREVIEW_BUTTON";

        /// <summary>
        /// [プロパティ]ボタンの名前を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_PROPERTY_BUTTON = "DISPLAY_RIBBONTAB_PROPERTY_BUTTON";

        /// <summary>
        /// [出力]ボタンの名前を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_OUTPUT_BUTTON = "DISPLAY_RIBBONTAB_OUTPUT_BUTTON";

        /// <summary>
        /// [出力]ボタンの名前を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_OUTPUT_SPLIT_BUTTON = "DISPLAY_RIBBONTAB_OUTPUT_SPLIT_BUTTON";

        /// <summary>
        /// [出力]ボタンのグリッド[注釈]メニューアイテムの名前を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_OUTPUT_LARGE_MENUITEM = "DISPLAY_RIBBONTAB_OUTPUT_LARGE_MENUITEM";

        /// <summary>
        /// [出力]ボタンのグリッド[注釈]メニューアイテムの名前を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_OUTPUT_SMALL_MENUITEM = "DISPLAY_RIBBONTAB_OUTPUT_SMALL_MENUITEM";

        /// <summary>
        /// [出力]ボタンのグリッド[非表示]メニューアイテムの名前を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_OUTPUT_HIDE_MENUITEM = "DISPLAY_RIBBONTAB_OUTPUT_HIDE_MENUITEM";

        /// <summary>
        /// [レイアウト]グループの名前を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_LAYOUT_GROUP = "DISPLAY_RIBBONTAB_LAYOUT_GROUP";

        /// <summary>
        /// [サムネイル：大]ボタンの名前を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_THUMBNAIL_LARGE_BUTTON = "DISPLAY_RIBBONTAB_THUMBNAIL_LARGE_BUTTON";

        /// <summary>
        /// [サムネイル：中]ボタンの名前を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_THUMBNAIL_MEDIUM_BUTTON = "DISPLAY_RIBBONTAB_THUMBNAIL_MEDIUM_BUTTON";

        /// <summary>
        /// [サムネイル：小]ボタンの名前を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_THUMBNAIL_SMALL_BUTTON = "DISPLAY_RIBBONTAB_THUMBNAIL_SMALL_BUTTON";

        /// <summary>
        /// [リスト]ボタンの名前を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_LIST_BUTTON = "DISPLAY_RIBBONTAB_LIST_BUTTON";

        /// <summary>
        /// [リスト]ボタンのメニューの[サムネイル：大]メニューアイテムの名前を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_THUMBNAIL_LARGE_MENUITEM = "DISPLAY_RIBBONTAB_THUMBNAIL_LARGE_MENUITEM";

        /// <summary>
        /// [リスト]ボタンのメニューの[サムネイル：中]メニューアイテムの名前を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_THUMBNAIL_MEDIUM_MENUITEM = "DISPLAY_RIBBONTAB_THUMBNAIL_MEDIUM_MENUITEM";

        /// <summary>
        /// [リスト]ボタンのメニューの[サムネイル：小]メニューアイテムの名前を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_THUMBNAIL_SMALL_MENUITEM = "DISPLAY_RIBBONTAB_THUMBNAIL_SMALL_MENUITEM";

        /// <summary>
        /// [リスト]ボタンのメニューの[リスト]メニューアイテムの名前を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_LIST_MENUITEM = "DISPLAY_RIBBONTAB_LIST_MENUITEM";

        /// <summary>
        /// [リスト]ボタンのメニューの名前を定義
        /// </summary>
        public const string FILELISTTYPE_SPLIT_BUTTON = "FILELISTTYPE_SPLIT_BUTTON";

        /// <summary>
        /// [表示]グループの名前を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_VIEW_GROUP = "DISPLAY_RIBBONTAB_VIEW_GROUP";

        /// <summary>
        /// [並べ替え]ボタンの名前を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_SORT_MENU_BUTTON = "DISPLAY_RIBBONTAB_SORT_MENU_BUTTON";

        /// <summary>
        /// [並べ替え]ボタンのメニューの[名前]メニューアイテムの名前を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_SORT_NAME_MENUITEM = "DISPLAY_RIBBONTAB_SORT_NAME_MENUITEM";

        /// <summary>
        /// [並べ替え]ボタンのメニューの[更新日時]メニューアイテムの名前を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_SORT_DATAMODIFIED_MENUITEM = "DISPLAY_RIBBONTAB_SORT_DATAMODIFIED_MENUITEM";

        /// <summary>
        /// [並べ替え]ボタンのメニューの[種類]メニューアイテムの名前を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_SORT_TYPE_MENUITEM = "DISPLAY_RIBBONTAB_SORT_TYPE_MENUITEM";

        /// <summary>
        /// [並べ替え]ボタンのメニューの[サイズ]メニューアイテムの名前を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_SORT_SIZE_MENUITEM = "DISPLAY_RIBBONTAB_SORT_SIZE_MENUITEM";

        /// <summary>
        /// [並べ替え]ボタンのメニューの[昇順]メニューアイテムの名前を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_SORT_ASC_MENUITEM = "DISPLAY_RIBBONTAB_SORT_ASC_MENUITEM";

        /// <summary>
        /// [並べ替え]ボタンのメニューの[降順]メニューアイテムの名前を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_SORT_DESC_MENUITEM = "DISPLAY_RIBBONTAB_SORT_DESC_MENUITEM";

        /// <summary>
        /// [並べ替え]ボタンのメニューの[詳細を選択]メニューアイテムの名前を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_CHOOSE_DETAILS_MENUITEM = "DISPLAY_RIBBONTAB_CHOOSE_DETAILS_MENUITEM";

        /// <summary>
        /// [並べ替え]グループの名前を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_ORDER_GROUP = "DISPLAY_RIBBONTAB_ORDER_GROUP";

        /// <summary>
        /// [文書FAX]タブの名前を定義
        /// </summary>
        public const string FAX_TAB_KEY = "RibbonFaxTabKey";

        /// <summary>
        /// [受信FAX]グループの名前を定義
        /// </summary>
        public const string FAX_RIBBONTAB_RECEIVE_GROUP = "FAX_RIBBONTAB_RECEIVE_GROUP";

        /// <summary>
        /// [回線モードに移す]ボタンの名前を定義
        /// </summary>
        public const string FAX_RIBBONTAB_MOVE_CHARGE_BUTTON = "FAX_RIBBONTAB_MOVE_CHARGE_BUTTON";

        /// <summary>
        /// [文書の編集]グループの名前を定義
        /// </summary>
        public const string FAX_RIBBONTAB_EDIT_GROUP = "FAX_RIBBONTAB_EDIT_GROUP";

        /// <summary>
        /// [文書送信]グループの名前を定義
        /// </summary>
        public const string FAX_RIBBONTAB_TRANSMIT_GROUP = "FAX_RIBBONTAB_TRANSMIT_GROUP";

        /// <summary>
        /// [送信済に移す]ボタンの名前を定義
        /// </summary>
        public const string FAX_RIBBONTAB_FAX_BUTTON = "FAX_RIBBONTAB_FAX_BUTTON";

        /// <summary>
        /// [送信済に移す]ボタンの名前を定義
        /// </summary>
        public const string FAX_RIBBONTAB_MAIL_BUTTON = "FAX_RIBBONTAB_MAIL_BUTTON";

        /// <summary>
        /// [送信済に移す]ボタンの名前を定義
        /// </summary>
        public const string FAX_RIBBONTAB_MOVE_PROCESSED_BUTTON = "FAX_RIBBONTAB_MOVE_PROCESSED_BUTTON";

        /// <summary>
        /// [帳票作成]タブの名前を定義
        /// </summary>
        public const string PRINT_DOCUMENT_TAB_KEY = "RibbonPrintDocumentTabKey";

        /// <summary>
        /// [帳票作成]グループの名前を定義
        /// </summary>
        public const string PRINT_DOCUMENT_RIBBONTAB_CREATE_DOCUMENT_GROUP = "PRINT_DOCUMENT_RIBBONTAB_CREATE_DOCUMENT_GROUP";

        /// <summary>
        /// [帳票印刷]グループの名前を定義
        /// </summary>
        public const string PRINT_DOCUMENT_RIBBONTAB_PRINT_GROUP = "PRINT_DOCUMENT_RIBBONTAB_PRINT_GROUP";

        /// <summary>
        /// [プリンタ]ボタンの名前を定義
        /// </summary>
        public const string PRINT_DOCUMENT_RIBBONTAB_PRINTER_BUTTON = "PRINT_DOCUMENT_RIBBONTAB_PRINTER_BUTTON";

        /// <summary>
        /// [ごみ箱]タブの名前を定義
        /// </summary>
        public const string RECYCLE_BIN_TAB_KEY = "RibbonRecycleBinTabKey";

        /// <summary>
        /// [空にする]ボタンの名前を定義
        /// </summary>
        public const string RECYCLEBIN_RIBBONTAB_EMPTY_BUTTON = "RECYCLEBIN_RIBBONTAB_EMPTY_BUTTON";

        /// <summary>
        /// [復元]ボタンの名前を定義
        /// </summary>
        public const string RECYCLEBIN_RIBBONTAB_RESTORE_BUTTON = "RECYCLEBIN_RIBBONTAB_RESTORE_BUTTON";

        /// <summary>
        /// [ごみ箱]グループの名前を定義
        /// </summary>
        public const string RECYCLEBIN_RIBBONTAB_RECYCLEBIN_GROUP = "RECYCLEBIN_RIBBONTAB_RECYCLEBIN_GROUP";

        /// <summary>
        /// カテゴリ別のごみ箱タブの名前を定義
        /// </summary>
        public const string CATEGORY_RECYCLE_BIN_TAB_KEY = "RibbonCategoryRecycleBinTabKey";

        /// <summary>
        /// カテゴリ別のごみ箱タブ（[ごみ箱]グループ）の名前を定義
        /// </summary>
        public const string CATEGORY_RECYCLEBIN_RIBBONTAB_RECYCLEBIN_GROUP = "CATEGORY_RECYCLEBIN_RIBBONTAB_RECYCLEBIN_GROUP";

        /// <summary>
        /// カテゴリ別のごみ箱タブ（絞込）ボタンの名前を定義
        /// </summary>
        public const string CATEGORY_RECYCLEBIN_RIBBONTAB_FILTER_BUTTON = "CATEGORY_RECYCLEBIN_RIBBONTAB_FILTER_BUTTON";

        /// <summary>
        /// カテゴリ別のごみ箱タブ（[絞込]グループ）の名前を定義
        /// </summary>
        public const string CATEGORY_RECYCLEBIN_RIBBONTAB_FILTER_GROUP = "CATEGORY_RECYCLEBIN_RIBBONTAB_FILTER_GROUP";

        /// <summary>
        /// [ライブラリ]タブの名前を定義
        /// </summary>
        public const string SHARE_LIBRARY_TAB_KEY = "RibbonShareLibraryTabKey";

        /// <summary>
        /// [ライブラリ接続]ボタンの名前を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_LIBRARY_CONNECT_BUTTON = "SHARELIBRARY_RIBBONTAB_LIBRARY_CONNECT_BUTTON";
        /// <summary>
        /// [ライブラリ切断]ボタンの名前を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_LIBRARY_DISCONNECT_BUTTON = "SHARELIBRARY_RIBBONTAB_LIBRARY_DISCONNECT_BUTTON";

        /// <summary>
        /// [ライブラリ]グループの名前を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_CONNECTION_GROUP = "SHARELIBRARY_RIBBONTAB_CONNECTION_GROUP";

        /// <summary>
        /// [分類検索]ボタンの名前を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_SHOW_CATEGORY_SEARCH_DIALOG_BUTTON = "SHARELIBRARY_RIBBONTAB_SHOW_CATEGORY_SEARCH_DIALOG_BUTTON";

        /// <summary>
        /// [分類検索]グループの名前を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_SHOW_CATEGORY_SEARCH_DIALOG_GROUP = "SHARELIBRARY_RIBBONTAB_SHOW_CATEGORY_SEARCH_DIALOG_GROUP";

        /// <summary>
        /// [チェックアウト]ボタンの名前を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_CHECKOUT_SPLIT_BUTTON = "SHARELIBRARY_RIBBONTAB_CHECKOUT_SPLIT_BUTTON";

        /// <summary>
        /// [チェックアウト]ボタンの[文書チェックアウト]メニューアイテムの名前を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_DOCUMENT_CHECKOUT_MENUITEM = "SHARELIBRARY_RIBBONTAB_DOCUMENT_CHECKOUT_MENUITEM";

        /// <summary>
        /// [チェックアウト]ボタンの[文書チェックアウトキャンセル]メニューアイテムの名前を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_DOCUMENT_CHECKOUT_CANCEL_MENUITEM = "SHARELIBRARY_RIBBONTAB_DOCUMENT_CHECKOUT_CANCEL_MENUITEM";

        /// <summary>
        /// [チェックイン]ボタンの名前を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_CHECKIN_BUTTON = "SHARELIBRARY_RIBBONTAB_CHECKIN_BUTTON";

        /// <summary>
        /// [文書アップロード]ボタンの名前を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_DOCUMENT_UPLOAD_BUTTON = "SHARELIBRARY_RIBBONTAB_DOCUMENT_UPLOAD_BUTTON";

        /// <summary>
        /// [ライブラリの操作]グループの名前を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_CHECKOUT_GROUP = "SHARELIBRARY_RIBBONTAB_CHECKOUT_GROUP";

        /// <summary>
        /// [履歴表示]ボタンの名前を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_VERSION_LIST_BUTTON = "SHARELIBRARY_RIBBONTAB_VERSION_LIST_BUTTON";

        /// <summary>
        /// [管理]グループの名前を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_MANAGE_GROUP = "SHARELIBRARY_RIBBONTAB_MANAGE_GROUP";

        /// <summary>
        /// [チェックアウト空フォルダ]ボタンの名前を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_CHECKOUT_FOLDER_EMPTY_BUTTON = "SHARELIBRARY_RIBBONTAB_CHECKOUT_FOLDER_EMPTY_BUTTON";

        /// <summary>
        /// [フォルダ]グループの名前を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_FOLDER_GROUP = "SHARELIBRARY_RIBBONTAB_FOLDER_GROUP";

        /// <summary>
        /// [ファックスライブラリ]タブの名前を定義
        /// </summary>
        public const string FAX_LIBRARY_TAB_KEY = "RibbonFaxLibraryTabKey";

        /// <summary>
        /// [FAX再送]ボタンの名前を定義
        /// </summary>
        public const string FAXLIBRARY_RIBBONTAB_RESEND_FAX_BUTTON = "FAXLIBRARY_RIBBONTAB_RESEND_FAX_BUTTON";

        /// <summary>
        /// [ファックス]グループの名前を定義
        /// </summary>
        public const string FAXLIBRARY_RIBBONTAB_RESEND_GROUP = "FAXLIBRARY_RIBBONTAB_RESEND_GROUP";

        /// <summary>
        /// [送り先一覧]ボタンの名前を定義
        /// </summary>
        public const string FAXLIBRARY_RIBBONTAB_HISTORY_DESTINATIONLIST_BUTTON = "FAXLIBRARY_RIBBONTAB_HISTORY_DESTINATIONLIST_BUTTON";

        /// <summary>
        /// [通信管理表]ボタンの名前を定義
        /// </summary>
        public const string FAXLIBRARY_RIBBONTAB_HISTORY_TOTAL_BUTTON = "FAXLIBRARY_RIBBONTAB_HISTORY_TOTAL_BUTTON";

        /// <summary>
        /// [履歴]グループの名前を定義
        /// </summary>
        public const string FAXLIBRARY_RIBBONTAB_HISTORY_GROUP = "FAXLIBRARY_RIBBONTAB_HISTORY_GROUP";

        /// <summary>
        /// [登録]ボタンの名前を定義
        /// </summary>
        public const string FAXLIBRARY_RIBBONTAB_FILTER_ADD_BUTTON = "FAXLIBRARY_RIBBONTAB_FILTER_ADD_BUTTON";

        /// <summary>
        /// [編集]ボタンの名前を定義
        /// </summary>
        public const string FAXLIBRARY_RIBBONTAB_FILTER_EDIT_BUTTON = "FAXLIBRARY_RIBBONTAB_FILTER_EDIT_BUTTON";

        /// <summary>
        /// [削除]ボタンの名前を定義
        /// </summary>
        public const string FAXLIBRARY_RIBBONTAB_FILTER_DELETE_BUTTON = "FAXLIBRARY_RIBBONTAB_FILTER_DELETE_BUTTON";

        /// <summary>
        /// [絞込]グループの名前を定義
        /// </summary>
        public const string FAXLIBRARY_RIBBONTAB_FILTER_GROUP = "FAXLIBRARY_RIBBONTAB_FILTER_GROUP";

        /// <summary>
        /// [リペア]ボタンの名前を定義
        /// </summary>
        public const string FAXLIBRARY_RIBBONTAB_REPAIR_BUTTON = "FAXLIBRARY_RIBBONTAB_REPAIR_BUTTON";

        /// <summary>
        /// [ファックスライブラリ]グループの名前を定義
        /// </summary>
        public const string FAXLIBRARY_RIBBONTAB_REPAIR_GROUP = "FAXLIBRARY_RIBBONTAB_REPAIR_GROUP";

        /// <summary>
        /// [マイトレー]タブの名前を定義
        /// </summary>
        public const string MY_TRAY_TAB_KEY = "RibbonMyTrayTabKey";

        /// <summary>
        /// [取消データ修正]ボタンの名前を定義
        /// </summary>
        public const string MYTRAY_RIBBONTAB_EDIT_COMMENT_BUTTON = "MYTRAY_RIBBONTAB_EDIT_COMMENT_BUTTON";

        /// <summary>
        /// [編集]グループの名前を定義
        /// </summary>
        public const string MYTRAY_RIBBONTAB_EDIT_GROUP = "MYTRAY_RIBBONTAB_EDIT_GROUP";

        /// <summary>
        /// [ナビゲーションメニュー]ボタンの名前を定義
        /// </summary>
        public const string OTHERS_RIBBONTAB_NAVIGATION_MENU_BUTTON = "OTHERS_RIBBONTAB_NAVIGATION_MENU_BUTTON";

        /// <summary>
        /// [ライブラリ一覧]ボタンの名前を定義
        /// </summary>
        public const string OTHERS_RIBBONTAB_LAYOUT_LIBRARY_BUTTON = "OTHERS_RIBBONTAB_LAYOUT_LIBRARY_BUTTON";

        /// <summary>
        /// [検索条件表示]ボタンの名前を定義
        /// </summary>
        public const string OTHERS_RIBBONTAB_LAYOUT_SEARCH_CONDITIONS_BUTTON = "OTHERS_RIBBONTAB_LAYOUT_SEARCH_CONDITIONS_BUTTON";

        /// <summary>
        /// [通信管理一覧]ボタンの名前を定義
        /// </summary>
        public const string OTHERS_RIBBONTAB_LAYOUT_FAX_TRANSMISSION_HISTORY_BUTTON = "OTHERS_RIBBONTAB_LAYOUT_FAX_TRANSMISSION_HISTORY_BUTTON";

        /// <summary>
        /// [ハイライト]ボタンの名前を定義
        /// </summary>
        public const string OTHERS_RIBBONTAB_READ_BUTTON = "OTHERS_RIBBONTAB_READ_BUTTON";

        /// <summary>
        /// [ハイライト]ボタンの名前を定義
        /// </summary>
        public const string OTHERS_RIBBONTAB_UNREAD_BUTTON = "OTHERS_RIBBONTAB_UNREAD_BUTTON";

        /// <summary>
        ///  [アノテーション最新化] ボタンの名前を定義
        /// </summary>
        public const string OTHERS_RIBBONTAB_CONVERT_ANNOTATIONS_TO_NEW_VERSION_BUTTON = "OTHERS_RIBBONTAB_CONVERT_ANNOTATIONS_TO_NEW_VERSION_BUTTON";

        /// <summary>
        /// 検索タブの名前を定義
        /// </summary>
        public const string SEARCH_TAB_KEY = "RibbonSearchTabKey";

        /// <summary>
        /// 検索表示グループの名前を定義
        /// </summary>
        public const string SEARCH_RIBBONTAB_SEARCH_DISPLAY_GROUP = "SEARCH_RIBBONTAB_SEARCH_DISPLAY_GROUP";

        /// <summary>
        /// 検索グループの名前を定義
        /// </summary>
        public const string SEARCH_RIBBONTAB_SEARCH_GROUP = "SEARCH_RIBBONTAB_SEARCH_GROUP";

        /// <summary>
        /// メニューボタン[プロパティ]の名前を定義
        /// </summary>
        public const string SEARCH_RIBBONTAB_PROPERTY_MENUBUTTON = "SEARCH_RIBBONTAB_PROPERTY_MENUBUTTON";

        #region フィールド(プレビュー)

        /// <summary>
        /// プレビュータブの名前を定義
        /// </summary>
        public const string PREVIEW_TAB_KEY = "RibbonPreviewTabKey";

        /// <summary>
        /// 元に戻すボタンの名前を定義
        /// </summary>
        public const string PREVIEW_EDIT_UNDO_BUTTON = "PREVIEW_EDIT_UNDO_BUTTON";

        /// <summary>
        /// やり直しボタンの名前を定義
        /// </summary>
        public const string PREVIEW_EDIT_REDO_BUTTON = "PREVIEW_EDIT_REDO_BUTTON";

        /// <summary>
        /// アノテーション編集開始ボタンの名前を定義
        /// </summary>
        public const string PREVIEW_EDIT_START_BUTTON = "PREVIEW_EDIT_START_BUTTON";

        /// <summary>
        /// 編集終了ボタンの名前を定義
        /// </summary>
        public const string PREVIEW_EDIT_BUTTON = "PREVIEW_EDIT_BUTTON";

        /// <summary>
        /// ページ書き出しボタンの名前を定義
        /// </summary>
        public const string PREVIEW_PAGES_EXPORT_BUTTON = "PREVIEW_PAGES_EXPORT_BUTTON";

        /// <summary>
        /// [編集]グループの名前を定義
        /// </summary>
        public const string PREVIEW_RIBBONTAB_EDIT_UNDOREDO_GROUP = "PREVIEW_RIBBONTAB_EDIT_UNDOREDO_GROUP";

        /// <summary>
        /// [編集]グループの名前を定義
        /// </summary>
        public const string PREVIEW_RIBBONTAB_EDIT_POLICE_GROUP = "PREVIEW_RIBBONTAB_EDIT_POLICE_GROUP";

        /// <summary>
        /// [編集]グループの名前を定義
        /// </summary>
        public const string PREVIEW_RIBBONTAB_EDIT_GROUP = "PREVIEW_RIBBONTAB_EDIT_GROUP";

        /// <summary>
        /// [編集終了グループ]グループの名前を定義
        /// </summary>
        public const string PREVIEW_RIBBONTAB_EDIT_CLOSE_GROUP = "PREVIEW_RIBBONTAB_EDIT_CLOSE_GROUP";

        #endregion

        #region フィールド(出力ボタンで出力先のメニュー表示)
        /// <summary>
        /// アウトプット一覧メニューの区切りの名前を定義
        /// </summary>
        public const string OUTPUT_RIBBONTAB_MENU_SEPARATOR = "OUTPUT_RIBBONTAB_MENU_SEPARATOR";
        /// <summary>
        /// アウトプット編集メニューの名前を定義
        /// </summary>
        public const string OUTPUT_RIBBONTAB_MENU_EDIT = "OUTPUT_RIBBONTAB_MENU_EDIT";
        /// <summary>
        /// アウトプットRemoteUIメニューの名前を定義
        /// </summary>
        public const string OUTPUT_RIBBONTAB_MENU_REMOTEUI = "OUTPUT_RIBBONTAB_MENU_REMOTEUI";
        /// <summary>
        /// アウトプットフォルダーを開くメニューの名前を定義
        /// </summary>
        public const string OUTPUT_RIBBONTAB_MENU_OPENFOLDER = "OUTPUT_RIBBONTAB_MENU_OPENFOLDER";
        /// <summary>
        /// アウトプットボタン変更メニューの名前を定義
        /// </summary>
        public const string OUTPUT_RIBBONTAB_MENU_COLOREDIT = "OUTPUT_RIBBONTAB_MENU_COLOREDIT";
        #endregion
    }
}
