// --- CLASS PROLOG ------------------------------------------------------------
//pp NAMESPACE: Style
//pp CLASS:     CDtCommonImageConstants
// <summary>
/// 共有画像リソースファイル名を保持するクラスです。
/// </summary>
// -----------------------------------------------------------------------------
namespace Selnevel.elroVo.CommonUI.Style
{
    public static class CDtCommonImageConstants
    {
        /// <summary>
        /// 共有画像リソースパスのルートを表すURIです。
        /// </summary>
        public const string RESOURCE_PATH = @"pack://application:,,,/elroVo.CommonUI.Style;component/Image/";

        /// <summary>
        /// アプリケーションのリボンで利用する共有画像リソースのフォルダパスです。
        /// </summary>
        public const string RIBBONBAR_FOLDER_PATH = @"Ribbon/";

        /// <summary>
        /// リボンに出力する画像リソースファイル名　ダイアログ起動：薄色
        /// </summary>
        public const string RIBBON_DIALOG_LAUNCH = RESOURCE_PATH + RIBBONBAR_FOLDER_PATH + "rbnbar_dialog_launch.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名　ヘルプ：薄色
        /// </summary>
        public const string RIBBON_HELP = RESOURCE_PATH + RIBBONBAR_FOLDER_PATH + "rbnbar_help.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名　トグル（閉じる）：薄色
        /// </summary>
        public const string RIBBON_TOGGLE_CLOSE = RESOURCE_PATH + RIBBONBAR_FOLDER_PATH + "rbnbar_toggle_close.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名　トグル（開く）：薄色
        /// </summary>
        public const string RIBBON_TOGGLE_OPEN = RESOURCE_PATH + RIBBONBAR_FOLDER_PATH + "rbnbar_toggle_open.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名　ヘルプ：濃色
        /// </summary>
        public const string RIBBON_HELP_LIGHT = RESOURCE_PATH + RIBBONBAR_FOLDER_PATH + "rbnbar_help_light.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名　トグル（閉じる）：濃色
        /// </summary>
        public const string RIBBON_TOGGLE_CLOSE_LIGHT = RESOURCE_PATH + RIBBONBAR_FOLDER_PATH + "rbnbar_toggle_close_light.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名　トグル（開く）：濃色
        /// </summary>
        public const string RIBBON_TOGGLE_OPEN_LIGHT = RESOURCE_PATH + RIBBONBAR_FOLDER_PATH + "rbnbar_toggle_open_light.png";

        /// <summary>
        /// ステータスバーに出力する画像リソースファイル名　拡大：薄色
        /// </summary>
        public const string SBAR_ZOOM_IN = RESOURCE_PATH + "sbar_zoom_in.png";

        /// <summary>
        /// ステータスバーに出力する画像リソースファイル名　拡大： 濃色
        /// </summary>
        public const string SBAR_ZOOM_IN_LIGHT = RESOURCE_PATH + "sbar_zoom_in_light.png";

        /// <summary>
        /// ステータスバーに出力する画像リソースファイル名　縮小：薄色
        /// </summary>
        public const string SBAR_ZOOM_OUT = RESOURCE_PATH + "sbar_zoom_out.png";

        /// <summary>
        /// ステータスバーに出力する画像リソースファイル名　縮小：濃色
        /// </summary>
        public const string SBAR_ZOOM_OUT_LIGHT = RESOURCE_PATH + "sbar_zoom_out_light.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 ヘルプ
        /// </summary>
        public const string HELP_S = RESOURCE_PATH + "help-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 ヘルプ 拡大表示
        /// </summary>
        public const string HELP_L = RESOURCE_PATH + "help-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 オンラインマニュアル
        /// </summary>
        public const string ONLINE_MANUAL_S = RESOURCE_PATH + "online_manual-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 オンラインマニュアル 拡大表示
        /// </summary>
        public const string ONLINE_MANUAL_L = RESOURCE_PATH + "online_manual-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 マニュアル
        /// </summary>
        public const string MANUAL_S = RESOURCE_PATH + "manual-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 マニュアル 拡大表示
        /// </summary>
        public const string MANUAL_L = RESOURCE_PATH + "manual-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 はじめにお読みください。
        /// </summary>
        public const string MANUAL_BEGINNERS_S = RESOURCE_PATH + "manual_beginners-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 はじめにお読みください。 拡大表示
        /// </summary>
        public const string MANUAL_BEGINNERS_L = RESOURCE_PATH + "manual_beginners-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 ヘルプ
        /// </summary>
        public const string HELP_HOME_PAGE_S = RESOURCE_PATH + "help_home_page-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 ヘルプ 拡大表示
        /// </summary>
        public const string HELP_HOME_PAGE_L = RESOURCE_PATH + "help_home_page-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 バージョン情報
        /// </summary>
        public const string ABOUT_S = RESOURCE_PATH + "about-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 バージョン情報 拡大表示
        /// </summary>
        public const string ABOUT_L = RESOURCE_PATH + "about-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 フィーダー
        /// </summary>
        public const string FEEDER_S = RESOURCE_PATH + "feeder-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 フィーダー 拡大表示
        /// </summary>
        public const string FEEDER_L = RESOURCE_PATH + "feeder-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 オプション
        /// </summary>
        public const string OPTION_S = RESOURCE_PATH + "option-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 オプション 拡大表示
        /// </summary>
        public const string OPTION_L = RESOURCE_PATH + "option-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 アプリケーション管理
        /// </summary>
        public const string APP_MANAGEMENT_S = RESOURCE_PATH + "app_management-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 アプリケーション管理 拡大表示
        /// </summary>
        public const string APP_MANAGEMENT_L = RESOURCE_PATH + "app_management-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 リボンカスタマイズ
        /// </summary>
        public const string CUSTOM_RIBBON_S = RESOURCE_PATH + "custom_ribbon-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 リボンカスタマイズ 拡大表示
        /// </summary>
        public const string CUSTOM_RIBBON_L = RESOURCE_PATH + "custom_ribbon-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 ツールバーカスタマイズ
        /// </summary>
        public const string CUSTOM_TOOLBAR_S = RESOURCE_PATH + "custom_toolbar-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 ツールバーカスタマイズ 拡大表示
        /// </summary>
        public const string CUSTOM_TOOLBAR_L = RESOURCE_PATH + "custom_toolbar-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 システム設定
        /// </summary>
        public const string SYSTEM_SETTINGS_S = RESOURCE_PATH + "system_settings-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 システム設定 拡大表示
        /// </summary>
        public const string SYSTEM_SETTINGS_L = RESOURCE_PATH + "system_settings-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 コピー
        /// </summary>
        public const string COPY_S = RESOURCE_PATH + "copy-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 コピー 拡大表示
        /// </summary>
        public const string COPY_L = RESOURCE_PATH + "copy-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 切り取り
        /// </summary>
        public const string CUT_S = RESOURCE_PATH + "cut-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 切り取り 拡大表示
        /// </summary>
        public const string CUT_L = RESOURCE_PATH + "cut-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 削除
        /// </summary>
        public const string DELETE_S = RESOURCE_PATH + "delete-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 削除 拡大表示
        /// </summary>
        public const string DELETE_L = RESOURCE_PATH + "delete-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 貼り付け
        /// </summary>
        public const string PASTE_S = RESOURCE_PATH + "paste-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 貼り付け 拡大表示
        /// </summary>
        public const string PASTE_L = RESOURCE_PATH + "paste-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 印刷
        /// </summary>
        public const string PRINT_S = RESOURCE_PATH + "print-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 印刷 拡大表示
        /// </summary>
        public const string PRINT_L = RESOURCE_PATH + "print-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 FAX送信
        /// </summary>
        public const string FAX_S = RESOURCE_PATH + "fax-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 FAX送信 拡大表示
        /// </summary>
        public const string FAX_L = RESOURCE_PATH + "fax-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 クリップボードからの取り込み
        /// </summary>
        public const string IMPORT_S = RESOURCE_PATH + "import-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 クリップボードからの取り込み 拡大表示
        /// </summary>
        public const string IMPORT_L = RESOURCE_PATH + "import-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 クリップボードへ出力
        /// </summary>
        public const string EXPORT_S = RESOURCE_PATH + "export-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 クリップボードへ出力 拡大表示
        /// </summary>
        public const string EXPORT_L = RESOURCE_PATH + "export-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 回転（左90°）
        /// </summary>
        public const string PAGE_ROTATE_LEFT_S = RESOURCE_PATH + "page_rotate_left-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 回転（左90°) 拡大表示
        /// </summary>
        public const string PAGE_ROTATE_LEFT_L = RESOURCE_PATH + "page_rotate_left-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 回転（180°）
        /// </summary>
        public const string PAGE_ROTATE_180_S = RESOURCE_PATH + "page_rotate_180-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 回転（180°) 拡大表示
        /// </summary>
        public const string PAGE_ROTATE_180_L = RESOURCE_PATH + "page_rotate_180-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 回転（右90°）
        /// </summary>
        public const string PAGE_ROTATE_RIGHT_S = RESOURCE_PATH + "page_rotate_right-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 回転（右90°) 拡大表示
        /// </summary>
        public const string PAGE_ROTATE_RIGHT_L = RESOURCE_PATH + "page_rotate_right-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 一括回転（左90°）
        /// </summary>
        public const string PAGE_ROTATE_LEFT_ALL_S = RESOURCE_PATH + "page_rotate_left_all-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 一括回転（左90°) 拡大表示
        /// </summary>
        public const string PAGE_ROTATE_LEFT_ALL_L = RESOURCE_PATH + "page_rotate_left_all-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 一括回転（180°）
        /// </summary>
        public const string PAGE_ROTATE_180_ALL_S = RESOURCE_PATH + "page_rotate_180_all-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 一括回転（180°) 拡大表示
        /// </summary>
        public const string PAGE_ROTATE_180_ALL_L = RESOURCE_PATH + "page_rotate_180_all-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 一括回転（右90°）
        /// </summary>
        public const string PAGE_ROTATE_RIGHT_ALL_S = RESOURCE_PATH + "page_rotate_right_all-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 一括回転（右90°) 拡大表示
        /// </summary>
        public const string PAGE_ROTATE_RIGHT_ALL_L = RESOURCE_PATH + "page_rotate_right_all-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 元に戻す
        /// </summary>
        public const string UNDO_S = RESOURCE_PATH + "undo-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 元に戻す 拡大表示
        /// </summary>
        public const string UNDO_L = RESOURCE_PATH + "undo-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 やり直し
        /// </summary>
        public const string REDO_S = RESOURCE_PATH + "redo-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 やり直し 拡大表示
        /// </summary>
        public const string REDO_L = RESOURCE_PATH + "redo-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 検索
        /// </summary>
        public const string TEXT_DO_SEARCH_S = RESOURCE_PATH + "text_do_search-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 検索 拡大表示
        /// </summary>
        public const string TEXT_DO_SEARCH_L = RESOURCE_PATH + "text_do_search-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 拡大縮小
        /// </summary>
        public const string ZOOM_S = RESOURCE_PATH + "zoom-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 拡大縮小 拡大表示
        /// </summary>
        public const string ZOOM_L = RESOURCE_PATH + "zoom-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 拡大
        /// </summary>
        public const string ZOOM_IN_S = RESOURCE_PATH + "zoom_in-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 拡大 拡大表示
        /// </summary>
        public const string ZOOM_IN_L = RESOURCE_PATH + "zoom_in-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 縮小
        /// </summary>
        public const string ZOOM_OUT_S = RESOURCE_PATH + "zoom_out-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 縮小 拡大表示
        /// </summary>
        public const string ZOOM_OUT_L = RESOURCE_PATH + "zoom_out-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 ページ全体
        /// </summary>
        public const string ZOOM_WHOLE_PAGE_S = RESOURCE_PATH + "zoom_whole_page-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 ページ全体 拡大表示
        /// </summary>
        public const string ZOOM_WHOLE_PAGE_L = RESOURCE_PATH + "zoom_whole_page-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 ページ幅
        /// </summary>
        public const string ZOOM_PAGE_WIDTH_S = RESOURCE_PATH + "zoom_page_width-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 ページ幅 拡大表示
        /// </summary>
        public const string ZOOM_PAGE_WIDTH_L = RESOURCE_PATH + "zoom_page_width-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 終了
        /// </summary>
        public const string QUIT_S = RESOURCE_PATH + "quit-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 終了 拡大表示
        /// </summary>
        public const string QUIT_L = RESOURCE_PATH + "quit-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 すべて選択
        /// </summary>
        public const string SELECT_ALL_S = RESOURCE_PATH + "select_all-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 すべて選択 拡大表示
        /// </summary>
        public const string SELECT_ALL_L = RESOURCE_PATH + "select_all-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 ペイン閉じる
        /// </summary>
        public const string PANE_CLOSE = RESOURCE_PATH + "pane_close.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 ポップアップ閉じる
        /// </summary>
        public const string POPUP_CLOSE = RESOURCE_PATH + "popup_close.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 ウィンドウ閉じる
        /// </summary>
        public const string MODAL_CLOSE_S = RESOURCE_PATH + "modal_close-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 ウィンドウ閉じる 拡大表示
        /// </summary>
        public const string MODAL_CLOSE_L = RESOURCE_PATH + "modal_close-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 共通
        /// </summary>
        public const string RIBBON_GROUP_COMMON_S = RESOURCE_PATH + "group_common-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 共通 拡大表示
        /// </summary>
        public const string RIBBON_GROUP_COMMON_L = RESOURCE_PATH + "group_common-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 概要（チェックボックス型）小
        /// </summary>
        public const string FUNCTION_CHECKBOX_S = RESOURCE_PATH + "function_checkbox-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 概要（チェックボックス型）大
        /// </summary>
        public const string FUNCTION_CHECKBOX_L = RESOURCE_PATH + "function_checkbox-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 概要（選択型）小
        /// </summary>
        public const string FUNCTION_CHOICES_S = RESOURCE_PATH + "function_choices-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 概要（選択型）大
        /// </summary>
        public const string FUNCTION_CHOICES_L = RESOURCE_PATH + "function_choices-l.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 細部設定小
        /// </summary>
        public const string FUNCTION_DETAILSETTING_S = RESOURCE_PATH + "function_detailsetting-s.png";

        /// <summary>
        /// リボンに出力する画像リソースファイル名 細部設定大
        /// </summary>
        public const string FUNCTION_DETAILSETTING_L = RESOURCE_PATH + "function_detailsetting-l.png";
    }
}
