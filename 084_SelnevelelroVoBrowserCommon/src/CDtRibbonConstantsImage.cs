namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// RibbonUIで使用するコントロールの名前、ヘッダテキスト、画像定数を格納しています。
    /// </summary>
    public static partial class CDtRibbonConstants
    {
        /// <summary>
        /// Ribbon画像のフォルダパスを定義
        /// </summary>
        public const string RIBBON_IMAGE_FOLDER_PATH = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/";
        #region 画像定数

        /// <summary>
        /// アプリケーションメニュー「インプットデータ取り込み」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_IMPORT_IMAGE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/import-l.png";

        /// <summary>
        /// アプリケーションメニュー「インプットデータ取り込み」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_IMPORT_IMAGE_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/import-s.png";

        /// <summary>
        /// アプリケーションメニュー「出力」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_EXPORT_IMAGE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/export-l.png";

        /// <summary>
        /// アプリケーションメニュー「出力」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_EXPORT_IMAGE_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/export-s.png";

        /// <summary>
        /// アプリケーションメニュー「スキャン」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_SCAN_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/scan-l.png";

        /// <summary>
        /// アプリケーションメニュー「スキャン」ボタンの「スキャン」メニューアイテムの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_SCAN_SCAN_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/scan-l.png";

        /// <summary>
        /// アプリケーションメニュー「スキャン」ボタンの「スキャナの設定」メニューアイテムの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_SETTING_SCAN_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/scan_setting_scan-l.png";

        /// <summary>
        /// アプリケーションメニュー「スキャン」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_SCAN_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/scan-s.png";

        /// <summary>
        /// アプリケーションメニュー「スキャン」ボタンの「スキャン」メニューアイテムの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_SCAN_SCAN_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/scan-s.png";

        /// <summary>
        /// アプリケーションメニュー「スキャン」ボタンの「スキャナの設定」メニューアイテムの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_SETTING_SCAN_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/scan_setting_scan-s.png";
    
        /// <summary>
        /// アプリケーションメニュー「印刷」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_PRINT_IMAGE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/print-l.png";

        /// <summary>
        /// アプリケーションメニュー「印刷」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_PRINT_IMAGE_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/print-s.png";

        /// <summary>
        /// アプリケーションメニュー「ライブラリ管理」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_MANAGE_LIBRARY_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/manage_library-l.png";

        /// <summary>
        /// アプリケーションメニュー「ライブラリ管理」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_MANAGE_LIBRARY_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/manage_library-s.png";

        /// <summary>
        /// アプリケーションメニュー「ツール」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_TOOL_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/tool-l.png";

        /// <summary>
        /// アプリケーションメニュー「インプットの設定」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_SETTING_INPUT_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/tool_setting_input-l.png";

        /// <summary>
        /// アプリケーションメニュー「アウトプットの設定」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_SETTING_OUTPUT_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/tool_setting_output-l.png";

        /// <summary>
        /// アプリケーションメニュー「アウトプットの設定」「アウトプット作成」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_CREATE_OUTPUT_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/tool_create_output-l.png";

        /// <summary>
        /// アプリケーションメニュー「アウトプットの設定」「エージェント」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_OUTPUT_EXPORT_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/tool_output_export-l.png";

        /// <summary>
        /// アプリケーションメニュー「アウトプットの設定」「マイトレー設定」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_SETTING_MYTRAY_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/tool_setting_my_tray-l.png";

        /// <summary>
        /// アプリケーションメニュー「ホットフォルダ一覧」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_HOT_FOLDER_LIST_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/tool_hot_folder_list-l.png";

        /// <summary>
        /// アプリケーションメニュー「ホットフォルダ一覧」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_MONITOR_FOLDER_LIST_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/tool_monitor_folder_list-l.png";

        /// <summary>
        /// アプリケーションメニュー「注釈一覧」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_EXTRACT_LIST_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/tool_annotation_list-l.png";

        /// <summary>
        /// アプリケーションメニュー「ホットフォルダ一覧」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_AUTOEXECUTION_FOLDER_LIST_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/autorun_l.png";

        /// <summary>
        /// アプリケーションメニュー「アウトプットの設定」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_SETTING_OUTPUT_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/tool_setting_output-s.png";

        /// <summary>
        /// アプリケーションメニュー「アウトプットの設定」「アウトプット作成」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_CREATE_OUTPUT_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/tool_create_output-s.png";

        /// <summary>
        /// アプリケーションメニュー「ホットフォルダ一覧」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_HOT_FOLDER_LIST_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/tool_hot_folder_list-s.png";

        /// <summary>
        /// アプリケーションメニュー「ホットフォルダ一覧」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_MONITOR_FOLDER_LIST_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/tool_monitor_folder_list-s.png";

        /// <summary>
        /// アプリケーションメニュー「ホットフォルダ一覧」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_AUTOEXECUTION_FOLDER_LIST_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/autorun_s.png";

        /// <summary>
        /// アプリケーションメニュー「オプション」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_OPTION_IMAGE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/option-l.png";

        /// <summary>
        /// アプリケーションメニュー「送り先ボックス設定」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_SETTING_FAX_DESTINATION_BOX_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/option_setting_fax_destination_box-l.png";

        /// <summary>
        /// アプリケーションメニュー「送り先ボックス削除ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_DELETE_FAX_DESTINATION_BOX_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/option_delete_fax_destination_box-l.png";

        /// <summary>
        /// アプリケーションメニュー「認証失敗時の送り先ボックスを設定」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_AUTHENTICATION_FAILED_SETTING_FAX_DESTINATION_BOX_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/option_authentication_failed_setting_fax_destination_box-l.png";
    
        /// <summary>
        /// アプリケーションメニュー「カスタマイズ」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_SETTING_RIBBON_IMAGE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/custom_ribbon-l.png";

        /// <summary>
        /// アプリケーションメニュー「カスタマイズ」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_SETTING_TOOL_BAR_IMAGE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/custom_toolbar-l.png";

        /// <summary>
        /// アプリケーションメニュー「DBクロールの設定」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_SETTING_DB_CRAWL_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/option_database_settings-l.png";

        /// <summary>
        /// アプリケーションメニュー「システム設定」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_SETTING_SYSTEM_IMAGE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/system_settings-l.png";

        /// <summary>
        /// アプリケーションメニュー「ヘルプ」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_HELP_IMAGE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/help-l.png";

        /// <summary>
        /// アプリケーションメニュー「ヘルプ」「オンラインマニュアル」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_ONLINE_MANUAL_IMAGE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/online_manual-l.png";

        /// <summary>
        /// アプリケーションメニュー「ヘルプ」「マニュアル」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_MANUAL_IMAGE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/manual-l.png";

        /// <summary>
        /// アプリケーションメニュー「ヘルプ」「ホームページ」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_HOME_PAGE_IMAGE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/help_home_page-l.png";

        /// <summary>
        /// アプリケーションメニュー「ヘルプ」「バージョン情報」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_VERSION_INFO_IMAGE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/about-l.png";
        /// <summary>
        /// アプリケーションメニュー「給紙トレイ情報」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_FEEDER_INFO_IMAGE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/feeder-l.png";

        /// <summary>
        /// アプリケーションメニュー「ヘルプ」「オンラインマニュアル」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_ONLINE_MANUAL_IMAGE_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/online_manual-s.png";

        /// <summary>
        /// アプリケーションメニュー「ヘルプ」「マニュアル」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_MANUAL_IMAGE_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/manual-s.png";

        /// <summary>
        /// アプリケーションメニュー「終了」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_CLOSE_IMAGE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/quit-l.png";

        /// <summary>
        /// ホームタブ「貼り付け」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_PASTE_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/paste-l.png";

        /// <summary>
        /// ホームタブ「コピー」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_COPY_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/copy-l.png";

        /// <summary>
        /// ホームタブ「切り取り」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_CUT_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/cut-l.png";

        /// <summary>
        /// ホームタブ「重複」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_DUPLICATE_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/duplicate-l.png";

        /// <summary>
        /// ホームタブ「クリップボード」グループの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_CLIPBOARD_GROUP_IMAGE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/paste-l.png";

        /// <summary>
        /// ホームタブ「貼り付け」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_PASTE_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/paste-s.png";

        /// <summary>
        /// ホームタブ「コピー」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_COPY_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/copy-s.png";

        /// <summary>
        /// ホームタブ「切り取り」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_CUT_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/cut-s.png";

        /// <summary>
        /// ホームタブ「重複」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_DUPLICATE_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/duplicate-s.png";

        /// <summary>
        /// ホームタブ「クリップボード」グループの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_CLIPBOARD_GROUP_IMAGE_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/paste-s.png";

        /// <summary>
        /// ホームタブ「削除」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_DELETE_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/organize_delete-l.png";

        /// <summary>
        /// ホームタブ「名前の変更」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_RENAME_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/organize_rename-l.png";

        /// <summary>
        /// ホームタブ「新規作成」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_NEW_FOLDER_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/organize_new_folder-l.png";

        /// <summary>
        /// ホームタブ「フォルダー色の変更」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_FOLDER_COLOR_CHANGE_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/organize_folder_color_change-l.png";

        /// <summary>
        /// ホームタブ「ショートカット作成」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_SHORTCUT_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/organize_shortcut-l.png";

        /// <summary>
        /// ホームタブ「整理」グループの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_ORGANIZE_GROUP_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/organize-l.png";

        /// <summary>
        /// ホームタブ「削除」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_DELETE_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/organize_delete-s.png";

        /// <summary>
        /// ホームタブ「名前の変更」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_RENAME_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/organize_rename-s.png";

        /// <summary>
        /// ホームタブ「新規作成」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_NEW_FOLDER_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/organize_new_folder-s.png";

        /// <summary>
        /// ホームタブ「フォルダー色の変更」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_FOLDER_COLOR_CHANGE_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/organize_folder_color_change-s.png";

        /// <summary>
        /// ホームタブ「ショートカット作成」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_SHORTCUT_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/organize_shortcut-s.png";

        /// <summary>
        /// ホームタブ「整理」グループの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_ORGANIZE_GROUP_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/organize-s.png";

        /// <summary>
        /// ホームタブ「プロパティ」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_PROPERTY_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/property_property-s.png";

        /// <summary>
        /// ホームタブ「プロパティのやり直し」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_PROPERTY_UNDO_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/property_undo-s.png";

        /// <summary>
        /// ホームタブ「メモ」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_MEMO_SPLIT_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/property_memo-s.png";

        /// <summary>
        /// ホームタブ「メモ」ボタンの[メモの編集]メニューアイテムの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_MEMO_EDIT_MENUITEM_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/property_memo_edit-s.png";

        /// <summary>
        /// ホームタブ「メモ」ボタンの[メモの削除]メニューアイテムの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_MEMO_DELETE_MENUITEM_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/property_memo_delete-s.png";

        /// <summary>
        /// ホームタブ「プロパティ」グループの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_PROPERTY_GROUP_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/property_property-s.png";

        /// <summary>
        /// ホームタブ「プロパティ」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_PROPERTY_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/property_property-l.png";

        /// <summary>
        /// ホームタブ「プロパティのやり直し」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_PROPERTY_UNDO_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/property_undo-l.png";

        /// <summary>
        /// ホームタブ「メモ」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_MEMO_SPLIT_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/property_memo-l.png";

        /// <summary>
        /// ホームタブ「メモ」ボタンの[メモの編集]メニューアイテムの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_MEMO_EDIT_MENUITEM_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/property_memo_edit-l.png";

        /// <summary>
        /// ホームタブ「メモ」ボタンの[メモの削除]メニューアイテムの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_MEMO_DELETE_MENUITEM_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/property_memo_delete-l.png";

        /// <summary>
        /// ホームタブ「プロパティ」グループの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_PROPERTY_GROUP_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/property_property-l.png";

        /// <summary>
        /// ホームタブ「開く」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_OPEN_SPLIT_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/open_open-l.png";
    
        /// <summary>
        /// ホームタブ「開く」ボタンの[開く]メニューアイテムの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_OPEN_MENUITEM_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/open_open-l.png";

        /// <summary>
        /// ホームタブ「開く」ボタンの[読み取り専用で開く]メニューアイテムの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_READ_ONLY_MENUITEM_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/open_read_only-l.png";

        /// <summary>
        /// ホームタブ「開く」ボタンの[Acrobat Readerで開く]メニューアイテムの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_ACROBAT_READER_MENUITEM_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/open_default_application-l.png";

        /// <summary>
        /// ホームタブ「プレビュー」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_OPEN_PRINT_PREVIEW_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/open_print_preview-l.png";

        /// <summary>
        /// ホームタブ「アノテーション」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_OPEN_ANNOTATION_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/open_annotation-l.png";

        /// <summary>
        /// ホームタブ「開く」グループの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_OPEN_GROUP_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/open_open-l.png";

        /// <summary>
        /// ホームタブ「開く」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_OPEN_SPLIT_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/open_open-s.png";

        /// <summary>
        /// ホームタブ「開く」ボタンの[開く]メニューアイテムの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_OPEN_MENUITEM_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/open_open-s.png";

        /// <summary>
        /// ホームタブ「開く」ボタンの[読み取り専用で開く]メニューアイテムの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_READ_ONLY_MENUITEM_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/open_read_only-s.png";

        /// <summary>
        /// ホームタブ「開く」ボタンの[Acrobat Readerで開く]メニューアイテムの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_ACROBAT_READER_MENUITEM_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/open_default_application-s.png";

        /// <summary>
        /// ホームタブ「プレビュー」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_OPEN_PRINT_PREVIEW_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/open_print_preview-s.png";

        /// <summary>
        /// ホームタブ「アノテーション」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_OPEN_ANNOTATION_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/open_annotation-s.png";

        /// <summary>
        /// ホームタブ「開く」グループの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_OPEN_GROUP_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/open_open-s.png";
    
        /// <summary>
        /// ホームタブ「フォルダー監」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_SELECT_FOLDER_MONITORING_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/monitor_select_folder-l.png";

        /// <summary>
        /// ホームタブ「変換」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_CONVERT_GROUP_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_pdf-l.png";

        /// <summary>
        /// ホームタブ「フォルダー監」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_SELECT_FOLDER_MONITORING_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/monitor_select_folder-s.png";

        /// <summary>
        /// ホームタブ「変換」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_CONVERT_GROUP_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_pdf-s.png";

        /// <summary>
        /// ホームタブ「変換」グループの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_CONVERT_HIGH_COMPRESSION_PDF_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_high_compression_pdf-l.png";

        /// <summary>
        /// ホームタブ「変換」グループの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_CONVERT_SPDF_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_spdf-l.png";

        /// <summary>
        /// ホームタブ「変換」グループの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_CONVERT_PASSWORD_PDF_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_password_pdf-l.png";

        /// <summary>
        /// ホームタブ「変換」グループの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_PURPOSE_GROUP_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_purpose_pdf-l.png";
        /// <summary>
        /// ホームタブ「変換」グループの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_CONVERT_HIGH_COMPRESSION_PDF_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_high_compression_pdf-s.png";

        /// <summary>
        /// ホームタブ「変換」グループの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_CONVERT_SPDF_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_spdf-s.png";

        /// <summary>
        /// ホームタブ「変換」グループの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_CONVERT_PASSWORD_PDF_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_password_pdf-s.png";

        /// <summary>
        /// ホームタブ「変換」グループの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_PURPOSE_GROUP_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_purpose_pdf-s.png";

        /// <summary>
        /// ホームタブ「検索」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_SEARCH_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/text_do_search-l.png";

        /// <summary>
        /// ホームタブ「すべてを選択」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_SELECT_ALL_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/select_all-l.png";

        /// <summary>
        /// ホームタブ「文書の編集」グループの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_EDIT_GROUP_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/pdf-l.png";

        /// <summary>
        /// ホームタブ「検索」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_SEARCH_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/text_do_search-s.png";

        /// <summary>
        /// ホームタブ「すべてを選択」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_SELECT_ALL_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/select_all-s.png";

        /// <summary>
        /// ホームタブ「文書の編集」グループの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_EDIT_GROUP_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/pdf-s.png";

        /// <summary>
        /// ホームタブ「ショートカット添付」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_SHORTCUT_ATTACH_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/export_shortcut_attach-l.png";

        /// <summary>
        /// ホームタブ「文書前へ」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_DOCUMENT_PREVIOUS_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/select_document_previous-l.png";

        /// <summary>
        /// ホームタブ「文書次へ」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_DOCUMENT_NEXT_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/select_document_next-l.png";

        /// <summary>
        /// ホームタブ「自動実行」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_SELECT_FOLDER_AUTOEXECUTION_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/autorun_l.png";

        /// <summary>
        /// ホームタブ「ショートカット添付」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_SHORTCUT_ATTACH_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/export_shortcut_attach-s.png";

        /// <summary>
        /// ホームタブ「文書前へ」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_DOCUMENT_PREVIOUS_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/select_document_previous-s.png";

        /// <summary>
        /// ホームタブ「文書次へ」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string HOME_RIBBONTAB_DOCUMENT_NEXT_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/select_document_next-s.png";

        /// <summary>
        /// ホームタブ「自動実行」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string APPLICATION_MENU_SELECT_FOLDER_AUTOEXECUTION_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/autorun_s.png";

        /// <summary>
        /// 編集タブ「ページを分割」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_SEPARATE_MENU_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/pdf_separate-l.png";

        /// <summary>
        /// 編集タブ「ページを分割」ボタンの「現在のページ以降」メニューアイテムの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_SEPARATE_SELECTED_PAGE_MENUITEM_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/pdf_separate_selected_page-l.png";

        /// <summary>
        /// 編集タブ「ページを分割」ボタンの「単一ページ」メニューアイテムの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_SEPARATE_SINGLE_PAGE_MENUITEM_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/pdf_separate_single_page-l.png";

        /// <summary>
        /// 編集タブ「逆順に並べる」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_REVERSE_PAGE_ORDER_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/pdf_reverse_page_order-l.png";

        /// <summary>
        /// 編集タブ「ページを抽出」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_PAGE_EXTRACT_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/pdf_page_extract-l.png";

        /// <summary>
        /// 編集タブ「ページを複製」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_PAGE_DUPLICATE_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/pdf_page_duplicate-l.png";

        /// <summary>
        /// 編集タブ「ページを削除」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_PAGE_DELETE_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/pdf_page_delete-l.png";

        /// <summary>
        /// 編集タブ「回転」ボタンの「左回転」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_PAGE_ROTATE_LEFT_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/page_rotate_left-l.png";

        /// <summary>
        /// 編集タブ「回転」ボタンの「180度回転」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_PAGE_ROTATE_180_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/page_rotate_180-l.png";

        /// <summary>
        /// 編集タブ「回転」ボタンの「右回転」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_PAGE_ROTATE_RIGHT_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/page_rotate_right-l.png";

        /// <summary>
        /// 編集タブ「すべてのページを回転」ボタンの「左回転」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_ALLPAGE_ROTATE_LEFT_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/page_rotate_left_all-l.png";

        /// <summary>
        /// 編集タブ「すべてのページを回転」ボタンの「180度回転」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_ALLPAGE_ROTATE_180_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/page_rotate_180_all-l.png";

        /// <summary>
        /// 編集タブ「すべてのページを回転」ボタンの「右回転」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_ALLPAGE_ROTATE_RIGHT_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/page_rotate_right_all-l.png";

        /// <summary>
        /// 編集タブ「PDF編集」グループの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_PDF_GROUP_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/pdf_separate-l.png";

        /// <summary>
        /// 編集タブ「ページを分割」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_SEPARATE_MENU_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/pdf_separate-s.png";

        /// <summary>
        /// 編集タブ「ページを分割」ボタンの「現在のページ以降」メニューアイテムの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_SEPARATE_SELECTED_PAGE_MENUITEM_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/pdf_separate_selected_page-s.png";

        /// <summary>
        /// 編集タブ「ページを分割」ボタンの「単一ページ」メニューアイテムの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_SEPARATE_SINGLE_PAGE_MENUITEM_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/pdf_separate_single_page-s.png";

        /// <summary>
        /// 編集タブ「逆順に並べる」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_REVERSE_PAGE_ORDER_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/pdf_reverse_page_order-s.png";

        /// <summary>
        /// 編集タブ「ページを抽出」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_PAGE_EXTRACT_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/pdf_page_extract-s.png";

        /// <summary>
        /// 編集タブ「ページを複製」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_PAGE_DUPLICATE_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/pdf_page_duplicate-s.png";

        /// <summary>
        /// 編集タブ「ページを削除」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_PAGE_DELETE_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/pdf_page_delete-s.png";

        /// <summary>
        /// 編集タブ「回転」ボタンの「左回転」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_PAGE_ROTATE_LEFT_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/page_rotate_left-s.png";

        /// <summary>
        /// 編集タブ「回転」ボタンの「180度回転」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_PAGE_ROTATE_180_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/page_rotate_180-s.png";

        /// <summary>
        /// 編集タブ「回転」ボタンの「右回転」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_PAGE_ROTATE_RIGHT_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/page_rotate_right-s.png";

        /// <summary>
        /// 編集タブ「すべてのページを回転」ボタンの「左回転」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_ALLPAGE_ROTATE_LEFT_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/page_rotate_left_all-s.png";

        /// <summary>
        /// 編集タブ「すべてのページを回転」ボタンの「180度回転」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_ALLPAGE_ROTATE_180_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/page_rotate_180_all-s.png";

        /// <summary>
        /// 編集タブ「すべてのページを回転」ボタンの「右回転」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_ALLPAGE_ROTATE_RIGHT_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/page_rotate_right_all-s.png";

        /// <summary>
        /// 編集タブ「PDF編集」グループの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_PDF_GROUP_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/pdf_separate-s.png";

        /// <summary>
        /// 編集タブ「PDF変換」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_PDF_SPLIT_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_pdf-l.png";

        /// <summary>
        /// 編集タブ「PDF変換」ボタンの「PDF」メニューアイテムの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_PDF_SPLIT_BUTTON_MENUITEM_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_pdf-l.png";

        /// <summary>
        /// 編集タブ「PDF変換」ボタンの「SinglePDF」メニューアイテムの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_SINGLE_SPLIT_BUTTON_MENUITEM_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_single_pdf-l.png";

        /// <summary>
        /// 編集タブ「PDF変換」ボタンの「SPDF」メニューアイテムの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_SET_DETAILS_SPLIT_BUTTON_MENUITEM_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_set_details_pdf-l.png";

        /// <summary>
        /// 編集タブ「TIFF変換」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_TIFF_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_tiff-l.png";

        /// <summary>
        /// 編集タブ「PDF編集」グループの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_CONVERT_GROUP_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_pdf-l.png";
    
        /// <summary>
        /// 編集タブ「JPEG変換」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_JPEG_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_jpeg-l.png";

        /// <summary>
        /// 編集タブ「Word変換」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_WORD_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_word-l.png";

        /// <summary>
        /// 編集タブ「Excel変換」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_EXCEL_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_excel-l.png";

        /// <summary>
        /// 編集タブ「PDF変換」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_PDF_SPLIT_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_pdf-s.png";

        /// <summary>
        /// 編集タブ「PDF変換」ボタンの「PDF」メニューアイテムの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_PDF_SPLIT_BUTTON_MENUITEM_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_pdf-s.png";

        /// <summary>
        /// 編集タブ「PDF変換」ボタンの「SinglePDF」メニューアイテムの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_SINGLE_SPLIT_BUTTON_MENUITEM_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_single_pdf-s.png";

        /// <summary>
        /// 編集タブ「PDF変換」ボタンの「設定PDFを作成」メニューアイテムの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_SET_DETAILS_SPLIT_BUTTON_MENUITEM_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_set_details_pdf-s.png";

        /// <summary>
        /// 編集タブ「TIFF変換」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_TIFF_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_tiff-s.png";

        /// <summary>
        /// 編集タブ「PDF編集」グループの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_CONVERT_GROUP_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_pdf-s.png";

        /// <summary>
        /// 編集タブ「JPEG変換」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_JPEG_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_jpeg-s.png";

        /// <summary>
        /// 編集タブ「Word変換」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_WORD_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_word-s.png";

        /// <summary>
        /// 編集タブ「Excel変換」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string EDIT_RIBBONTAB_EXCEL_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_excel-s.png";

        /// <summary>
        /// 文書の表示タブ「ナビゲーションウィンドウ」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_NAVIGATION_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/layout_navigation-l.png";

        /// <summary>
        /// 文書の表示タブ「プレビュー」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_PREVIEW_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/layout_preview-l.png";

        /// <summary>
        /// 文書の表示タブ「プロパティ」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_PROPERTY_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/layout_property-l.png";

        /// <summary>
        /// 文書の表示タブ「出力」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_OUTPUT_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/layout_output-l.png";

        /// <summary>
        /// 文書の表示タブ「出力」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_OUTPUT_LARGE_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/layout_output_large-l.png";

        /// <summary>
        /// 文書の表示タブ「出力」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_OUTPUT_SMALL_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/layout_output_small-l.png";

        /// <summary>
        /// 文書の表示タブ「レイアウト」グループの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_LAYOUT_GROUP_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/layout-l.png";

        /// <summary>
        /// 文書の表示タブ「ナビゲーションウィンドウ」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_NAVIGATION_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/layout_navigation-s.png";

        /// <summary>
        /// 文書の表示タブ「プレビュー」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_PREVIEW_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/layout_preview-s.png";

        /// <summary>
        /// 文書の表示タブ「プロパティ」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_PROPERTY_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/layout_property-s.png";

        /// <summary>
        /// 文書の表示タブ「出力」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_OUTPUT_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/layout_output-s.png";

        /// <summary>
        /// 文書の表示タブ「出力」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_OUTPUT_LARGE_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/layout_output_large-s.png";

        /// <summary>
        /// 文書の表示タブ「出力」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_OUTPUT_SMALL_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/layout_output_small-s.png";

        /// <summary>
        /// 文書の表示タブ「レイアウト」グループの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_LAYOUT_GROUP_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/layout-s.png";

        /// <summary>
        /// 文書の表示タブ「サムネイル：大」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_THUMBNAIL_LARGE_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/view_thumbnail_large-l.png";

        /// <summary>
        /// 文書の表示タブ「サムネイル：中」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_THUMBNAIL_MEDIUM_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/view_thumbnail_medium-l.png";

        /// <summary>
        /// 文書の表示タブ「サムネイル：小」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_THUMBNAIL_SMALL_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/view_thumbnail_small-l.png";

        /// <summary>
        /// 文書の表示タブ「リスト」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_LIST_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/view_list-l.png";

        /// <summary>
        /// 文書の表示タブ「表示」グループの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_VIEW_GROUP_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/view_thumbnail_large-l.png";

        /// <summary>
        /// 文書の表示タブ「サムネイル：大」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_THUMBNAIL_LARGE_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/view_thumbnail_large-s.png";

        /// <summary>
        /// 文書の表示タブ「サムネイル：中」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_THUMBNAIL_MEDIUM_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/view_thumbnail_medium-s.png";

        /// <summary>
        /// 文書の表示タブ「サムネイル：小」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_THUMBNAIL_SMALL_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/view_thumbnail_small-s.png";

        /// <summary>
        /// 文書の表示タブ「リスト」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_LIST_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/view_list-s.png";

        /// <summary>
        /// 文書の表示タブ「表示」グループの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_VIEW_GROUP_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/view_thumbnail_large-s.png";

        /// <summary>
        /// 文書の表示タブ「並び替え」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_SORT_MENU_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/order_sort-l.png";

        /// <summary>
        /// 文書の表示タブ「並び替え」ボタンのメニューの[名前]メニューアイテムの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_SORT_NAME_MENUITEM_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/order_sort_name-l.png";

        /// <summary>
        /// 文書の表示タブ「並び替え」ボタンのメニューの[更新日時]メニューアイテムの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_SORT_DATAMODIFIED_MENUITEM_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/order_sort_date_modified-l.png";

        /// <summary>
        /// 文書の表示タブ「並び替え」ボタンのメニューの[種類]メニューアイテムの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_SORT_TYPE_MENUITEM_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/order_sort_type-l.png";

        /// <summary>
        /// 文書の表示タブ「並び替え」ボタンのメニューの[サイズ]メニューアイテムの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_SORT_SIZE_MENUITEM_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/order_sort_size-l.png";

        /// <summary>
        /// 文書の表示タブ「並び替え」ボタンのメニューの[昇順]メニューアイテムの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_SORT_ASC_MENUITEM_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/order_sort_asc-l.png";

        /// <summary>
        /// 文書の表示タブ「並び替え」ボタンのメニューの[降順]メニューアイテムの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_SORT_DESC_MENUITEM_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/order_sort_desc-l.png";

        /// <summary>
        /// 文書の表示タブ「並び替え」ボタンのメニューの[詳細を選択]メニューアイテムの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_CHOOSE_DETAILS_MENUITEM_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/order_choose_details-l.png";

        /// <summary>
        /// 文書の表示タブ「並び替え」グループの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_ORDER_GROUP_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/order_sort-l.png";

        /// <summary>
        /// 文書の表示タブ「並び替え」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_SORT_MENU_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/order_sort-s.png";

        /// <summary>
        /// 文書の表示タブ「並び替え」ボタンのメニューの[名前]メニューアイテムの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_SORT_NAME_MENUITEM_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/order_sort_name-s.png";

        /// <summary>
        /// 文書の表示タブ「並び替え」ボタンのメニューの[更新日時]メニューアイテムの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_SORT_DATAMODIFIED_MENUITEM_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/order_sort_date_modified-s.png";

        /// <summary>
        /// 文書の表示タブ「並び替え」ボタンのメニューの[種類]メニューアイテムの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_SORT_TYPE_MENUITEM_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/order_sort_type-s.png";

        /// <summary>
        /// 文書の表示タブ「並び替え」ボタンのメニューの[サイズ]メニューアイテムの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_SORT_SIZE_MENUITEM_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/order_sort_size-s.png";

        /// <summary>
        /// 文書の表示タブ「並び替え」ボタンのメニューの[昇順]メニューアイテムの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_SORT_ASC_MENUITEM_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/order_sort_asc-s.png";

        /// <summary>
        /// 文書の表示タブ「並び替え」ボタンのメニューの[降順]メニューアイテムの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_SORT_DESC_MENUITEM_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/order_sort_desc-s.png";

        /// <summary>
        /// 文書の表示タブ「並び替え」ボタンのメニューの[詳細を選択]メニューアイテムの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_CHOOSE_DETAILS_MENUITEM_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/order_choose_details-s.png";

        /// <summary>
        /// 文書の表示タブ「並び替え」グループの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string DISPLAY_RIBBONTAB_ORDER_GROUP_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/order_sort-s.png";

        /// <summary>
        /// ライブラリタブ「ライブラリ接続」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_LIBRARY_CONNECT_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/connection_library_connect-l.png";

        /// <summary>
        /// ライブラリタブ「ライブラリ切断」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_LIBRARY_DISCONNECT_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/connection_library_disconnect-l.png";

        /// <summary>
        /// ライブラリタブ「ライブラリ」グループの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_CONNECTION_GROUP_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/connection_library_connect-l.png";

        /// <summary>
        /// ライブラリタブ「ライブラリ接続」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_LIBRARY_CONNECT_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/connection_library_connect-s.png";

        /// <summary>
        /// ライブラリタブ「ライブラリ切断」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_LIBRARY_DISCONNECT_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/connection_library_disconnect-s.png";

        /// <summary>
        /// ライブラリタブ「ライブラリ」グループの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_CONNECTION_GROUP_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/connection_library_connect-s.png";

        /// <summary>
        /// ライブラリタブ「分類検索」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_SHOW_CATEGORY_SEARCH_DIALOG_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/show_category_search_dialog-l.png";

        /// <summary>
        /// ライブラリタブ「分類検索」グループの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_SHOW_CATEGORY_SEARCH_DIALOG_GROUP_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/show_category_search_dialog-l.png";

        /// <summary>
        /// ライブラリタブ「分類検索」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_SHOW_CATEGORY_SEARCH_DIALOG_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/show_category_search_dialog-s.png";

        /// <summary>
        /// ライブラリタブ「分類検索」グループの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_SHOW_CATEGORY_SEARCH_DIALOG_GROUP_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/show_category_search_dialog-s.png";

        /// <summary>
        /// ライブラリタブ「チェックアウト」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_CHECKOUT_SPLIT_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/checkout_checkout-l.png";

        /// <summary>
        /// ライブラリタブ「チェックアウト」ボタンの[文書チェックアウト]メニューアイテムの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_DOCUMENT_CHECKOUT_MENUITEM_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/checkout_document_checkout-l.png";

        /// <summary>
        /// ライブラリタブ「チェックアウト」ボタンの[文書チェックアウトキャンセル]メニューアイテムの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_DOCUMENT_CHECKOUT_CANCEL_MENUITEM_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/checkout_document_checkout_cancel-l.png";

        /// <summary>
        /// ライブラリタブ「チェックイン」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_CHECKIN_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/checkout_checkin-l.png";

        /// <summary>
        /// ライブラリタブ「文書アップロード」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_DOCUMENT_UPLOAD_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/checkout_document_upload-l.png";

        /// <summary>
        /// ライブラリタブ「ライブラリの操作」グループの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_CHECKOUT_GROUP_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/checkout_checkout-l.png";

        /// <summary>
        /// ライブラリタブ「ライブラリの操作」グループの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_CHECKOUT_SPLIT_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/checkout_checkout-s.png";

        /// <summary>
        /// ライブラリタブ「チェックアウト」ボタンの[文書チェックアウト]メニューアイテムの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_DOCUMENT_CHECKOUT_MENUITEM_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/checkout_document_checkout-s.png";

        /// <summary>
        /// ライブラリタブ「チェックアウト」ボタンの[文書チェックアウトキャンセル]メニューアイテムの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_DOCUMENT_CHECKOUT_CANCEL_MENUITEM_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/checkout_document_checkout_cancel-s.png";

        /// <summary>
        /// ライブラリタブ「チェックイン」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_CHECKIN_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/checkout_checkin-s.png";

        /// <summary>
        /// ライブラリタブ「文書アップロード」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_DOCUMENT_UPLOAD_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/checkout_document_upload-s.png";

        /// <summary>
        /// ライブラリタブ「ライブラリの操作」グループの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_CHECKOUT_GROUP_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/checkout_checkout-s.png";

        /// <summary>
        /// ライブラリタブ「履歴表示」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_VERSION_LIST_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/manage_version_list-l.png";

        /// <summary>
        /// ライブラリタブ「ライブラリの操作」グループの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_MANAGE_GROUP_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/manage_version_list-l.png";

        /// <summary>
        /// ライブラリタブ「履歴表示」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_VERSION_LIST_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/manage_version_list-s.png";

        /// <summary>
        /// ライブラリタブ「ライブラリの操作」グループの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_MANAGE_GROUP_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/manage_version_list-s.png";

        /// <summary>
        /// ライブラリタブ「チェックアウト空フォルダ」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_CHECKOUT_FOLDER_EMPTY_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/folder_checkout_folder_empty-l.png";

        /// <summary>
        /// ライブラリタブ「フォルダ」グループの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_FOLDER_GROUP_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/folder_checkout_folder_empty-l.png";

        /// <summary>
        /// ライブラリタブ「チェックアウト空フォルダ」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_CHECKOUT_FOLDER_EMPTY_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/folder_checkout_folder_empty-s.png";

        /// <summary>
        /// ライブラリタブ「フォルダ」グループの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string SHARELIBRARY_RIBBONTAB_FOLDER_GROUP_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/folder_checkout_folder_empty-s.png";

        /// <summary>
        /// ごみ箱タブ「空にする」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string RECYCLEBIN_RIBBONTAB_EMPTY_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/recyclebin_empty-l.png";

        /// <summary>
        /// ごみ箱タブ「復元」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string RECYCLEBIN_RIBBONTAB_RESTORE_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/recyclebin_restore-l.png";

        /// <summary>
        /// ごみ箱タブ「ごみ箱」グループの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string RECYCLEBIN_RIBBONTAB_RECYCLEBIN_GROUP_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/recyclebin_empty-l.png";

        /// <summary>
        /// ごみ箱タブ「空にする」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string RECYCLEBIN_RIBBONTAB_EMPTY_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/recyclebin_empty-s.png";

        /// <summary>
        /// ごみ箱タブ「復元」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string RECYCLEBIN_RIBBONTAB_RESTORE_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/recyclebin_restore-s.png";

        /// <summary>
        /// ごみ箱タブ「ごみ箱」グループの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string RECYCLEBIN_RIBBONTAB_RECYCLEBIN_GROUP_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/recyclebin_empty-s.png";

        // CATEGORY_RECYCLE_BIN_TAB_KEY

        /// <summary>
        /// カテゴリ別のごみ箱タブ「ごみ箱」グループの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string CATEGORY_RECYCLEBIN_RIBBONTAB_RECYCLEBIN_GROUP_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/category_recyclebin-l.png";

        /// <summary>
        /// カテゴリ別のごみ箱タブ「ごみ箱」グループの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string CATEGORY_RECYCLEBIN_RIBBONTAB_RECYCLEBIN_GROUP_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/category_recyclebin-s.png";

        /// <summary>
        /// カテゴリ別のごみ箱タブ「絞込」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string CATEGORY_RECYCLEBIN_RIBBONTAB_FILTER_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/recyclebin_filter-l.png";

        /// <summary>
        /// カテゴリ別のごみ箱タブ「絞込」グループの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string CATEGORY_RECYCLEBIN_RIBBONTAB_FILTER_GROUP_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/recyclebin_filter-l.png";

        /// <summary>
        /// カテゴリ別のごみ箱タブ「絞込」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string CATEGORY_RECYCLEBIN_RIBBONTAB_FILTER_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/recyclebin_filter-s.png";

        /// <summary>
        /// カテゴリ別のごみ箱タブ「絞込」グループの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string CATEGORY_RECYCLEBIN_RIBBONTAB_FILTER_GROUP_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/recyclebin_filter-s.png";

        /// <summary>
        /// ファックスライブラリタブ「FAX再送」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string FAXLIBRARY_RIBBONTAB_RESEND_FAX_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/resend_fax-l.png";

        /// <summary>
        /// ファックスライブラリタブ「ファックス」グループの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string FAXLIBRARY_RIBBONTAB_RESEND_GROUP_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/resend_fax-l.png";

        /// <summary>
        /// ファックスライブラリタブ「FAX再送」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string FAXLIBRARY_RIBBONTAB_RESEND_FAX_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/resend_fax-s.png";

        /// <summary>
        /// ファックスライブラリタブ「ファックス」グループの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string FAXLIBRARY_RIBBONTAB_RESEND_GROUP_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/resend_fax-s.png";

        /// <summary>
        /// ファックスライブラリタブ「送り先一覧」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string FAXLIBRARY_RIBBONTAB_HISTORY_DESTINATIONLIST_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/history_destinationlist-l.png";

        /// <summary>
        /// ファックスライブラリタブ「履歴」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string FAXLIBRARY_RIBBONTAB_HISTORY_TOTAL_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/history_total-l.png";

        /// <summary>
        /// ファックスライブラリタブ「履歴」グループの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string FAXLIBRARY_RIBBONTAB_HISTORY_GROUP_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/history-l.png";

        /// <summary>
        /// ファックスライブラリタブ「送り先一覧」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string FAXLIBRARY_RIBBONTAB_HISTORY_DESTINATIONLIST_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/history_destinationlist-s.png";

        /// <summary>
        /// ファックスライブラリタブ「履歴」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string FAXLIBRARY_RIBBONTAB_HISTORY_TOTAL_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/history_total-s.png";

        /// <summary>
        /// ファックスライブラリタブ「履歴」グループの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string FAXLIBRARY_RIBBONTAB_HISTORY_GROUP_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/history-s.png";

        /// <summary>
        /// ファックスライブラリタブ「登録」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string FAXLIBRARY_RIBBONTAB_FILTER_ADD_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/filter_add-l.png";

        /// <summary>
        /// ファックスライブラリタブ「編集」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string FAXLIBRARY_RIBBONTAB_FILTER_EDIT_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/filter_edit-l.png";

        /// <summary>
        /// ファックスライブラリタブ「削除」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string FAXLIBRARY_RIBBONTAB_FILTER_DELETE_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/filter_delete-l.png";

        /// <summary>
        /// ファックスライブラリタブ「絞込」グループの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string FAXLIBRARY_RIBBONTAB_FILTER_GROUP_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/filter-l.png";

        /// <summary>
        /// ファックスライブラリタブ「登録」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string FAXLIBRARY_RIBBONTAB_FILTER_ADD_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/filter_add-s.png";

        /// <summary>
        /// ファックスライブラリタブ「編集」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string FAXLIBRARY_RIBBONTAB_FILTER_EDIT_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/filter_edit-s.png";

        /// <summary>
        /// ファックスライブラリタブ「削除」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string FAXLIBRARY_RIBBONTAB_FILTER_DELETE_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/filter_delete-s.png";

        /// <summary>
        /// ファックスライブラリタブ「絞込」グループの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string FAXLIBRARY_RIBBONTAB_FILTER_GROUP_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/filter-s.png";

        /// <summary>
        /// ファックスライブラリタブ「リペア」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string FAXLIBRARY_RIBBONTAB_REPAIR_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/database_crawl-l.png";

        /// <summary>
        /// ファックスライブラリタブ「ファックスライブラリ」グループの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string FAXLIBRARY_RIBBONTAB_REPAIR_GROUP_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/database_crawl-l.png";

        /// <summary>
        /// ファックスライブラリタブ「リペア」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string FAXLIBRARY_RIBBONTAB_REPAIR_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/database_crawl-s.png";

        /// <summary>
        /// ファックスライブラリタブ「ファックスライブラリ」グループの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string FAXLIBRARY_RIBBONTAB_REPAIR_GROUP_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/database_crawl-s.png";

        /// <summary>
        /// マイトレータブ「取消データ修正」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string MYTRAY_RIBBONTAB_EDIT_COMMENT_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/mytray_edit-l.png";

        /// <summary>
        /// マイトレータブ「編集」グループの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string MYTRAY_RIBBONTAB_EDIT_GROUP_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/mytray-l.png";

        /// <summary>
        /// マイトレータブ「取消データ修正」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string MYTRAY_RIBBONTAB_EDIT_COMMENT_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/mytray_edit-s.png";

        /// <summary>
        /// マイトレータブ「編集」グループの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string MYTRAY_RIBBONTAB_EDIT_GROUP_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/mytray-s.png";

        /// <summary>
        /// その他タブ「ハイライト」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string OTHERS_RIBBONTAB_READ_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/highlight_on-l.png";

        /// <summary>
        /// その他タブ「ハイライト」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string OTHERS_RIBBONTAB_UNREAD_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/highlight_off-l.png";

        /// <summary>
        /// その他タブ「アノテーション最新化」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string OTHERS_RIBBONTAB_CONVERT_ANNOTATIONS_TO_NEW_VERSION_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/annotation_renew-l.png";

        /// <summary>
        /// その他タブ「ハイライト」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string OTHERS_RIBBONTAB_READ_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/highlight_on-s.png";

        /// <summary>
        /// その他タブ「ハイライト」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string OTHERS_RIBBONTAB_UNREAD_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/highlight_off-s.png";

        /// <summary>
        /// その他タブ「アノテーション最新化」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string OTHERS_RIBBONTAB_CONVERT_ANNOTATIONS_TO_NEW_VERSION_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/annotation_renew-s.png";


        /// <summary>
        /// ファクスタブ「受信FAX」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string FAX_RIBBONTAB_RECEIVE_GROUP_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/fax_receive-l.png";

        /// <summary>
        /// ファクスタブ「編集」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string FAX_RIBBONTAB_EDIT_GROUP_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/fax_edit-l.png";

        /// <summary>
        /// ファクスタブ「送信」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string FAX_RIBBONTAB_SEND_GROUP_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/fax_send-l.png";

        /// <summary>
        /// ファックスタブ「受信FAX」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string FAX_RIBBONTAB_RECEIVE_GROUP_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/fax_receive-s.png";

        /// <summary>
        /// ファックスタブ「編集」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string FAX_RIBBONTAB_EDIT_GROUP_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/fax_edit-s.png";

        /// <summary>
        /// ファックスタブ「送信」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string FAX_RIBBONTAB_SEND_GROUP_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/fax_send-s.png";

        /// <summary>
        /// 帳票作成タブ「作成」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string PRINTDOCUMENT_RIBBONTAB_EDIT_GROUP_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/transactions_edit-l.png";

        /// <summary>
        /// 帳票作成タブ「印刷」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string PRINTDOCUMENT_RIBBONTAB_PRINT_GROUP_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/transactions_print-l.png";

        /// <summary>
        /// 帳票作成タブ「作成」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>   
        public const string PRINTDOCUMENT_RIBBONTAB_EDIT_GROUP_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/transactions_edit-s.png";

        /// <summary>
        /// 帳票作成タブ「印刷」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary> 
        public const string PRINTDOCUMENT_RIBBONTAB_PRINT_GROUP_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/transactions_print-s.png";

        /// <summary>
        /// プレビュータブ「編集」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string PREVIEW_EDIT_UNDO_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/undo-l.png";

        /// <summary>
        /// プレビュータブ「元に戻す」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string PREVIEW_EDIT_UNDO_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/undo-s.png";

        /// <summary>
        /// プレビュータブ「やり直し」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string PREVIEW_EDIT_REDO_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/redo-l.png";

        /// <summary>
        /// プレビュータブ「やり直し」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string PREVIEW_EDIT_REDO_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/redo-s.png";

        /// <summary>
        /// プレビュータブ「編集」グループの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string PREVIEW_RIBBONTAB_EDIT_UNDOREDO_GROUP_IMAGE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/undo-l.png";

        /// <summary>
        /// プレビュータブ「アノテーション編集」グループの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string PREVIEW_RIBBONTAB_EDIT_UNDOREDO_GROUP_IMAGE_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/undo-s.png";

        /// <summary>
        /// プレビュータブ「ページ書き出し」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string PREVIEW_PAGES_EXPORT_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/export_page-l.png";

        /// <summary>
        /// プレビュータブ「ページ書き出し」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string PREVIEW_PAGES_EXPORT_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/export_page-s.png";

        /// <summary>
        /// プレビュータブ「アノテーション編集開始」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string PREVIEW_EDIT_START_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/preview_edit_start-l.png";

        /// <summary>
        /// プレビュータブ「アノテーション編集開始」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string PREVIEW_EDIT_START_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/preview_edit_start-s.png";

        /// <summary>
        /// プレビュータブ「アノテーション編集開始」グループの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string PREVIEW_RIBBONTAB_EDIT_GROUP_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/preview_edit_start-l.png";

        /// <summary>
        /// プレビュータブ「アノテーション編集開始」グループの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string PREVIEW_RIBBONTAB_EDIT_GROUP_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/preview_edit_start-s.png";

        /// <summary>
        /// プレビュータブ「編集終了」ボタンの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string PREVIEW_EDIT_BUTTON_IMAGE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/modal_close-l.png";

        /// <summary>
        /// プレビュータブ「編集終了」ボタンの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string PREVIEW_EDIT_BUTTON_IMAGE_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/modal_close-s.png";

        /// <summary>
        /// プレビュータブ「アノテーション編集」グループの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string PREVIEW_RIBBONTAB_EDIT_CLOSE_GROUP_IMAGE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/modal_close-l.png";

        /// <summary>
        /// プレビュータブ「アノテーション編集」グループの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string PREVIEW_RIBBONTAB_EDIT_CLOSE_GROUP_IMAGE_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/modal_close-s.png";

        /// <summary>
        /// プレビュータブ「編集」グループの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string PREVIEW_RIBBONTAB_EDIT_POLICE_GROUP_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/pdf_reverse_page_order-l.png";

        /// <summary>
        /// プレビュータブ「アノテーション編集」グループの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string PREVIEW_RIBBONTAB_EDIT_POLICE_GROUP_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/pdf_reverse_page_order-s.png";

        /// <summary>
        /// 検索タブ「検索」グループの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string SEARCH_RIBBONTAB_SEARCH_DISPLAY_GROUP_IMAGE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/text_do_search-l.png";

        /// <summary>
        /// 検索タブ「検索」グループの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string SEARCH_RIBBONTAB_SEARCH_DISPLAY_GROUP_IMAGE_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/text_do_search-s.png";

        /// <summary>
        /// 検索タブ「検索条件」グループの通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string SEARCH_RIBBONTAB_SEARCH_GROUP_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/search_property-l.png";

        /// <summary>
        /// 検索タブ「検索条件」グループの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string SEARCH_RIBBONTAB_SEARCH_GROUP_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/search_property-s.png";

        /// <summary>
        /// 検索タブ「メニューボタン [プロパティ]」の通常時の大アイコン画像の定数を定義
        /// </summary>
        public const string SEARCH_RIBBONTAB_PROPERTY_MENUBUTTON_IMAGE_L = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/search_property-l.png";

        /// <summary>
        /// 検索タブ「メニューボタン [プロパティ]」の通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string SEARCH_RIBBONTAB_PROPERTY_MENUBUTTON_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/search_property-s.png";

        /// <summary>
        /// 「出力」ボタンの「出力カラー変更」メニューの通常時のアイコン画像の定数を定義
        /// </summary>
        public const string OUTPUT_CHANGE_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/tool_change_output_button-s.png";

        /// <summary>
        /// 「出力」ボタンの「出力カラー変更」メニューの通常時の小アイコン画像の定数を定義
        /// </summary>
        public const string OUTPUT_CHANGE_COLOR_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/change_button_colors-s.png";

        /// <summary>
        /// 「出力」ボタンの「Remote UI」メニューの通常時のアイコン画像の定数を定義
        /// </summary>
        public const string OUTPUT_REMOTE_UI_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/tool_remote_ui-s.png";
    
        /// <summary>
        /// 「出力」ボタンの「出力フォルダを開く」メニューの通常時のアイコン画像の定数を定義
        /// </summary>
        public const string OUTPUT_OPEN_FOLDER_IMAGE_S = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/tool_open_folder-s.png";
        #endregion
    }
}
