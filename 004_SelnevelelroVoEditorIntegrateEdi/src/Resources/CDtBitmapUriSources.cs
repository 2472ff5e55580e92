using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Resources
{
    /// <summary>
    /// BitmapImageのUriSourceプロパティにアサインするURIを定義するクラス
    /// </summary>
    public static class CDtBitmapUriSources
    {
        /// <summary>リソースのパス情報</summary>
        public const string RESOURCE_PATH = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/";

        #region 共通 ============================================
        /// <summary>リボンバー/ドキュメント部表示切替(閉じ状態)</summary>
        public const string RIBBON_CLOSE_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/Ribbon/rbnbar_toggle_close.png";
        /// <summary>リボンバー/ドキュメント表示切替(開き状態)</summary>
        public const string RIBBON_OPEN_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/Ribbon/rbnbar_toggle_open.png";
        /// <summary>リボンバー/ヘルプ</summary>
        public const string RIBBON_HELP = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/Ribbon/rbnbar_help.png";
        /// <summary>リボンバー/ダイアログ起動部分</summary>
        public const string RIBBON_DIALOG_LAUNCH = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/Ribbon/rbnbar_dialog_launch.png";

        #endregion

        #region ツールタブ-スキャングループ ====================

        /// <summary>写本ボタン</summary>
        public const string RIBBON_TOOL_GROUP_MANUSCRIPT_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/manuscript-s.png";
        /// <summary>写本ボタン</summary>
        public const string RIBBON_TOOL_GROUP_MANUSCRIPT_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/manuscript-l.png";
        /// <summary>Batesボタン</summary>
        public const string RIBBON_TOOL_GROUP_BATESNUMBER_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/batesnum_add_s.png";
        /// <summary>Batesボタン</summary>
        public const string RIBBON_TOOL_GROUP_BATESNUMBER_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/batesnum_add_l.png";

        #endregion

        #region ツールタブ-写本ツールコントロール ==========================

        /// <summary>ページデータ編集ボタン-Small</summary>
        public const string RIBBON_TOOL_CONTROL_PAGEDATA_EDIT_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/pagedata_edit-s.png";
        /// <summary>ページデータ編集ボタン-Large</summary>
        public const string RIBBON_TOOL_CONTROL_PAGEDATA_EDIT_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/pagedata_edit-l.png";
        /// <summary>黒塗り編集ボタン-Small</summary>
        public const string RIBBON_TOOL_CONTROL_BLOTOUT_EDIT_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/blotout_edit-s.png";
        /// <summary>黒塗り編集ボタン-Large</summary>
        public const string RIBBON_TOOL_CONTROL_BLOTOUT_EDIT_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/blotout_edit-l.png";
        /// <summary>Bates番号追加/削除ボタン-Small</summary>
        public const string RIBBON_TOOL_CONTROL_BATESNUMBER_ADD_DELETE_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/batesnum_add_s.png";
        /// <summary>Bates番号追加/削除ボタン-Large</summary>
        public const string RIBBON_TOOL_CONTROL_BATESNUMBER_ADD_DELETE_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/batesnum_add_l.png";
        #endregion
        #region ツールタブ-Batesフォルダツールコントロール ==========================

        /// <summary>Bates番号追加ボタン-Small</summary>
        public const string BATESNUMBER_ADD_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/batesnum_add_s.png";
        /// <summary>Bates番号追加ボタン-Large</summary>
        public const string BATESNUMBER_ADD_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/batesnum_add_l.png";
        /// <summary>Bates番号削除ボタン-Small</summary>
        public const string BATESNUMBER_DELETE_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/batesnum_del_s.png";
        /// <summary>Bates番号削除ボタン-Large</summary>
        public const string BATESNUMBER_DELETE_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/batesnum_del_l.png";

        #endregion

        #region ツールタブ-スキャングループ スキャングループ ==========================

        /// <summary>スキャングループ スキャン-Small</summary>
        public const string RIBBON_SCAN_GROUP_SCAN_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/scan-s.png";
        /// <summary>スキャングループ スキャン-Large</summary>
        public const string RIBBON_SCAN_GROUP_SCAN_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/scan-l.png";
        /// <summary>スキャングループ 補正-Small</summary>
        public const string RIBBON_SCAN_GROUP_ADJUST_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/adjust-s.png";
        /// <summary>スキャングループ 補正-Large</summary>
        public const string RIBBON_SCAN_GROUP_ADJUST_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/adjust-l.png";
        #endregion
        #region ツールタブ-スキャングループスキャンコントロール ==========================

        /// <summary>スキャンコントロール スキャン-Small</summary>
        public const string RIBBON_SCAN_CONTROL_SCAN_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/scan-s.png";
        /// <summary>スキャンコントロール スキャン-Large</summary>
        public const string RIBBON_SCAN_CONTROL_SCAN_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/scan-l.png";
        /// <summary>スキャンコントロール スキャン設定-Small</summary>
        public const string RIBBON_SCAN_CONTROL_SCANSETTING_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/scan_setting_scan-s.png";
        /// <summary>スキャンコントロール スキャン設定-Large</summary>
        public const string RIBBON_SCAN_CONTROL_SCANSETTING_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/scan_setting_scan-l.png";
        #endregion
        #region ツールタブ-スキャングループ補正コントロール ==========================

        /// <summary>補正コントロール 傾き補正-Small</summary>
        public const string RIBBON_SCAN_CONTROL_DESKEW_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/deskew-s.png";
        /// <summary>補正コントロール 傾き補正-Large</summary>
        public const string RIBBON_SCAN_CONTROL_DESKEW_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/deskew-l.png";
        /// <summary>補正コントロール 自動回転-Small</summary>
        public const string RIBBON_SCAN_CONTROL_AUTO_ROTATE_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/auto_rotate-s.png";
        /// <summary>補正コントロール 自動回転-Large</summary>
        public const string RIBBON_SCAN_CONTROL_AUTO_ROTATE_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/auto_rotate-l.png";
        /// <summary>補正コントロール スペック軽減-Small</summary>
        public const string RIBBON_SCAN_CONTROL_DESPEKLE_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/despekle-s.png";
        /// <summary>補正コントロール スペック軽減-Large</summary>
        public const string RIBBON_SCAN_CONTROL_DESPEKLE_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/despekle-l.png";
        /// <summary>補正コントロール 黒枠除去-Small</summary>
        public const string RIBBON_SCAN_CONTROL_BLACK_BORDER_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/black_border-s.png";
        /// <summary>補正コントロール 黒枠除去-Large</summary>
        public const string RIBBON_SCAN_CONTROL_BLACK_BORDER_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/black_border-l.png";
        /// <summary>補正コントロール 補正設定-Small</summary>
        public const string RIBBON_SCAN_CONTROL_ADJUST_SETTING_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/adjust_setting-s.png";
        /// <summary>補正コントロール 補正設定-Large</summary>
        public const string RIBBON_SCAN_CONTROL_ADJUST_SETTING_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/adjust_setting-l.png";
        /// <summary>補正コントロール 一括補正-Small</summary>
        public const string RIBBON_SCAN_CONTROL_ADJUST_ALL_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/execute_adjust-s.png";
        /// <summary>補正コントロール 一括補正-Large</summary>
        public const string RIBBON_SCAN_CONTROL_ADJUST_ALL_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/execute_adjust-l.png";
        #endregion

        #region ツールタブ-ツールツールコントロール ========================

        /// <summary>元に戻す-Small</summary>
        public const string RIBBON_TOOL_CONTROL_UNDO_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/undo-s.png";
        /// <summary>元に戻す-Large</summary>
        public const string RIBBON_TOOL_CONTROL_UNDO_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/undo-l.png";
        /// <summary>やり直し-Small</summary>
        public const string RIBBON_TOOL_CONTROL_REDO_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/redo-s.png";
        /// <summary>やり直し-Large</summary>
        public const string RIBBON_TOOL_CONTROL_REDO_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/redo-l.png";
        /// <summary>削除-Small</summary>
        public const string RIBBON_TOOL_CONTROL_DELETE_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/delete-s.png";
        /// <summary>削除-Large</summary>
        public const string RIBBON_TOOL_CONTROL_DELETE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/delete-l.png";
        /// <summary>切り取り-Small</summary>
        public const string RIBBON_TOOL_CONTROL_CUT_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/cut-s.png";
        /// <summary>切り取り-Large</summary>
        public const string RIBBON_TOOL_CONTROL_CUT_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/cut-l.png";
        /// <summary>コピー-Small</summary>
        public const string RIBBON_TOOL_CONTROL_COPY_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/copy-s.png";
        /// <summary>コピー-Large</summary>
        public const string RIBBON_TOOL_CONTROL_COPY_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/copy-l.png";
        /// <summary>貼り付け-Small</summary>
        public const string RIBBON_TOOL_CONTROL_PASTE_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/paste-s.png";
        /// <summary>貼り付け-Large</summary>
        public const string RIBBON_TOOL_CONTROL_PASTE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/paste-l.png";
        /// <summary>印刷-Small</summary>
        public const string RIBBON_TOOL_CONTROL_PRINT_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/print-s.png";
        /// <summary>印刷-Large</summary>
        public const string RIBBON_TOOL_CONTROL_PRINT_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/print-l.png";
        /// <summary>印刷-Small全ページ</summary>
        public const string RIBBON_TOOL_CONTROL_PRINT_ALLPAGE_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/print_allpage-s.png";
        /// <summary>印刷-Large全ページ</summary>
        public const string RIBBON_TOOL_CONTROL_PRINT_ALLPAGE_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/print_allpage-l.png";
        /// <summary>印刷-Small選択ページ</summary>
        public const string RIBBON_TOOL_CONTROL_PRINT_SELECTPAGE_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/print_selectpage-s.png";
        /// <summary>印刷-Large選択ページ</summary>
        public const string RIBBON_TOOL_CONTROL_PRINT_SELECTPAGE_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/print_selectpage-l.png";
        /// <summary>印刷-Small詳細設定</summary>
        public const string RIBBON_TOOL_CONTROL_PRINT_DETAIL_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/print_detail-s.png";
        /// <summary>印刷-Large詳細設定</summary>
        public const string RIBBON_TOOL_CONTROL_PRINT_DETAIL_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/print_detail-l.png";
        /// <summary>印刷-Small可変印刷</summary>
        public const string RIBBON_TOOL_CONTROL_PRINT_VARIABLE_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/print_variable-s.png";
        /// <summary>印刷-Large可変印刷</summary>
        public const string RIBBON_TOOL_CONTROL_PRINT_VARIABLE_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/print_variable-l.png";

        // FAX対応
        /// <summary>FAX-Small</summary>
        public const string RIBBON_TOOL_CONTROL_FAX_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/fax-s.png";
        /// <summary>FAX-Large</summary>
        public const string RIBBON_TOOL_CONTROL_FAX_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/fax-l.png";
        /// <summary>FAX-Small全ページ</summary>
        public const string RIBBON_TOOL_CONTROL_FAX_ALLPAGE_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/fax_allpage-s.png";
        /// <summary>FAX-Large全ページ</summary>
        public const string RIBBON_TOOL_CONTROL_FAX_ALLPAGE_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/fax_allpage-l.png";
        /// <summary>FAX-Small選択ページ</summary>
        public const string RIBBON_TOOL_CONTROL_FAX_SELECTPAGE_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/fax_selectpage-s.png";
        /// <summary>FAX-Large選択ページ</summary>
        public const string RIBBON_TOOL_CONTROL_FAX_SELECTPAGE_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/fax_selectpage-l.png";

        //各帳票共通出力機能専用コントロール
        /// <summary>指定フォルダへ-Small</summary>
        public const string RIBBON_TOOL_CONTROL_SEND_DOC_FOLDER_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/output_moves-s.png";
        /// <summary>指定フォルダへ-Large</summary>
        public const string RIBBON_TOOL_CONTROL_SEND_DOC_FOLDER_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/output_moves-m.png";

        /// <summary>出力ボタン編集-Small</summary>
        public const string RIBBON_TOOL_CONTROL_EDIT_OUTER_OUTPUT_ICON_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/tool_change_output_button-s.png";
        /// <summary>出力ボタン色変更-Small</summary>
        public const string RIBBON_TOOL_CONTROL_EDIT_OUTER_OUTPUT_ICON_COLOR_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/change_button_colors-s.png";

        #endregion

        #region ファイルメニューコントロール ==============================

        /// <summary>新規作成-Small(iwb)</summary>
        public const string RIBBON_APPMENU_CONTROL_NEW_FILE_IWB_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/new_file_iwb-s.png";
        /// <summary>新規作成-Large(iwb)</summary>
        public const string RIBBON_APPMENU_CONTROL_NEW_FILE_IWB_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/new_file_iwb-l.png";
        /// <summary>開く-Large</summary>
        public const string RIBBON_APPMENU_CONTROL_OPEN_FILE_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/open_file-l.png";
        /// <summary>ファイルから開く-Small</summary>
        public const string RIBBON_APPMENU_CONTROL_OPEN_FROM_LIB_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/open_from_lib-s.png";
        /// <summary>ファイルから開く-Large</summary>
        public const string RIBBON_APPMENU_CONTROL_OPEN_FROM_LIB_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/open_from_lib-l.png";
        /// <summary>ファイルから開く-Small from エクスプローラ</summary>
        public const string RIBBON_APPMENU_CONTROL_OPEN_FROM_WIN_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/open_from_win-s.png";
        /// <summary>ファイルから開く-Large from エクスプローラ</summary>
        public const string RIBBON_APPMENU_CONTROL_OPEN_FROM_WIN_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/open_from_win-l.png";

        /// <summary>ピン(留めた状態)</summary>
        public const string RIBBON_APPMENU_PIN_ON = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/recent_pin_on.png";
        /// <summary>ピン(留める前の状態)</summary>
        public const string RIBBON_APPMENU_PIN_OFF = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/recent_pin_off.png";

        /// <summary>保存-Small</summary>
        public const string RIBBON_APPMENU_CONTROL_SAVE_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/save-s.png";
        /// <summary>保存-Large</summary>
        public const string RIBBON_APPMENU_CONTROL_SAVE_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/save-l.png";
        /// <summary>名前を付けて保存-Small</summary>
        public const string RIBBON_APPMENU_CONTROL_SAVE_AS_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/save_as-s.png";
        /// <summary>名前を付けて保存-Large</summary>
        public const string RIBBON_APPMENU_CONTROL_SAVE_AS_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/save_as-l.png";
        /// <summary>名前を付けて保存-Large ファイル選択から</summary>
        public const string RIBBON_APPMENU_CONTROL_SAVE_AS_LIB_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/save_as_lib-l.png";
        /// <summary>名前をつけて保存-Large ダイアログから</summary>
        public const string RIBBON_APPMENU_CONTROL_SAVE_AS_WIN_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/save_as_win-l.png";
        /// <summary>名前を付けて保存-Large T4から出力したデータを保存</summary>
        public const string RIBBON_APPMENU_CONTROL_SAVE_AS_T4_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/save_as_t4-l.png";

        /// <summary>入力-Large</summary>
        public const string RIBBON_APPMENU_CONTROL_IMPORT_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/import-l.png";
        /// <summary>入力(ファイルから)-Small</summary>
        public const string RIBBON_APPMENU_CONTROL_IMPORT_FROM_LIB_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/import_from_lib-s.png";
        /// <summary>入力(ファイルから)-Large</summary>
        public const string RIBBON_APPMENU_CONTROL_IMPORT_FROM_LIB_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/import_from_lib-l.png";
        /// <summary>入力(エクスプローラから)-Small</summary>
        public const string RIBBON_APPMENU_CONTROL_IMPORT_FROM_WIN_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/import_from_win-s.png";
        /// <summary>入力(エクスプローラから)-Large</summary>
        public const string RIBBON_APPMENU_CONTROL_IMPORT_FROM_WIN_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/import_from_win-l.png";
        /// <summary>出力-Large</summary>
        public const string RIBBON_APPMENU_CONTROL_EXPORT_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/export-l.png";
        /// <summary>出力(PDF形式)-Small</summary>
        public const string RIBBON_APPMENU_CONTROL_EXPORT_PDF_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/export_pdf-s.png";
        /// <summary>出力(PDF形式)-Large</summary>
        public const string RIBBON_APPMENU_CONTROL_EXPORT_PDF_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/export_pdf-l.png";
        /// <summary>出力(画像形式)-Small</summary>
        public const string RIBBON_APPMENU_CONTROL_EXPORT_IMAGE_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/export_image-s.png";
        /// <summary>出力(画像形式)-Large</summary>
        public const string RIBBON_APPMENU_CONTROL_EXPORT_IMAGE_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/export_image-l.png";
        //各帳票共通コントロール
        /// <summary>Word形式で保存-Small</summary>
        public const string RIBBON_COMMON_CONTROL_EXPORT_WORD_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/export_word-s.png";
        /// <summary>Word形式で保存-Large</summary>
        public const string RIBBON_COMMON_CONTROL_EXPORT_WORD_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/export_word-l.png";
        /// <summary>Excel形式で保存-Small</summary>
        public const string RIBBON_COMMON_CONTROL_EXPORT_EXCEL_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/export_excel-s.png";
        /// <summary>Excel形式で保存-Large</summary>
        public const string RIBBON_COMMON_CONTROL_EXPORT_EXCEL_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/export_excel-l.png";
        /// <summary>アプリケーション管理-Large</summary>
        public const string RIBBON_APPMENU_CONTROL_APP_MANAGEMENT_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/app_management-l.png";
        /// <summary>オプション-Large</summary>
        public const string RIBBON_APPMENU_CONTROL_OPTION_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/option-l.png";
        /// <summary>リボンのカスタマイズ-Large</summary>
        public const string RIBBON_APPMENU_CONTROL_CUSTOM_RIBBON_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/custom_ribbon-l.png";
        /// <summary>ツールバーのカスタマイズ-Large</summary>
        public const string RIBBON_APPMENU_CONTROL_CUSTOM_TOOLBAR_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/custom_toolbar-l.png";
        /// <summary>システム初期設定-Large</summary>
        public const string RIBBON_APPMENU_CONTROL_SYSTEM_SETTINGS_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/system_settings-l.png";
        /// <summary>ヘルプ-Large</summary>
        public const string RIBBON_APPMENU_CONTROL_HELP_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/help-l.png";
        /// <summary>マニュアル-Small</summary>
        public const string RIBBON_APPMENU_CONTROL_MANUAL_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/manual-s.png";
        /// <summary>マニュアル-Large</summary>
        public const string RIBBON_APPMENU_CONTROL_MANUAL_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/manual-l.png";
        /// <summary>オンラインマニュアル-Small</summary>
        public const string RIBBON_APPMENU_CONTROL_ONLINE_MANUAL_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/online_manual-s.png";
        /// <summary>オンラインマニュアル-Large</summary>
        public const string RIBBON_APPMENU_CONTROL_ONLINE_MANUAL_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/online_manual-l.png";
        /// <summary>はじめに-Small</summary>
        public const string RIBBON_APPMENU_CONTROL_MANUAL_BEGINNERS_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/manual_beginners-s.png";
        /// <summary>はじめに-Large</summary>
        public const string RIBBON_APPMENU_CONTROL_MANUAL_BEGINNERS_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/manual_beginners-l.png";
        /// <summary>送りマニュアル-Small</summary>
        public const string RIBBON_APPMENU_CONTROL_FEEDER_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/feeder-s.png";
        /// <summary>送りマニュアル-Large</summary>
        public const string RIBBON_APPMENU_CONTROL_FEEDER_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/feeder-l.png";
        /// <summary>バージョン情報-Large</summary>
        public const string RIBBON_APPMENU_CONTROL_ABOUT_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/about-l.png";

        // PDFから目次作成
        /// <summary>目次作成-Small</summary>
        public const string RIBBON_APPMENU_CONTROL_MOVES_MAKE_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/moves_make-s.png";
        /// <summary>目次作成-Large</summary>
        public const string RIBBON_APPMENU_CONTROL_MOVES_MAKE_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/moves_make-l.png";
        /// <summary>目次設定-Small</summary>
        public const string RIBBON_APPMENU_CONTROL_MOVES_SETTINGS_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/moves_settings-s.png";
        /// <summary>目次設定-Large</summary>
        public const string RIBBON_APPMENU_CONTROL_MOVES_SETTINGS_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/moves_settings-l.png";

        // PDFからリンク目次作成
        /// <summary>リンク目次作成-Small</summary>
        public const string RIBBON_APPMENU_CONTROL_INDEXS_MAKE_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/indexs_make-s.png";
        /// <summary>リンク目次作成-Large</summary>
        public const string RIBBON_APPMENU_CONTROL_INDEXS_MAKE_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/indexs_make-l.png";
        /// <summary>リンク目次設定-Small</summary>
        public const string RIBBON_APPMENU_CONTROL_INDEXS_SETTINGS_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/indexs_settings-s.png";
        /// <summary>リンク目次設定-Large</summary>
        public const string RIBBON_APPMENU_CONTROL_INDEXS_SETTINGS_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/indexs_settings-l.png";

        /// <summary>アプリケーション終了-Large</summary>
        public const string RIBBON_APPMENU_CONTROL_QUIT_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/quit-l.png";
        /// <summary>モーダルバー閉じる-Small</summary>
        public const string MODAL_CLOSE_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/modal_close-s.png";
        /// <summary>モーダルバー閉じる-Large</summary>
        public const string MODAL_CLOSE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/modal_close-l.png";

        /// <summary>フォントの色-Small</summary>
        public const string FONT_COLOR_ICON_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/textstyle_font_color-s.png";
        /// <summary>フォントの色-Large</summary>
        public const string FONT_COLOR_ICON_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/textstyle_font_color-l.png";

        /// <summary>線の色-Small</summary>
        public const string LINE_COLOR_ICON_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/linestyle_color-s.png";
        /// <summary>線の色-Large</summary>
        public const string LINE_COLOR_ICON_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/linestyle_color-l.png";

        /// <summary>塗りつぶしの色-Small</summary>
        public const string SHAPE_FILL_COLOR_ICON_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/shapestyle_fill_color-s.png";
        /// <summary>塗りつぶしの色-Large</summary>
        public const string SHAPE_FILL_COLOR_ICON_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/shapestyle_fill_color-l.png";

        #endregion

        #region ファイルビューコントロール ==============
        /// <summary>Checkbox選択アイコン-Small</summary>
        public const string FUNCTION_CHECKBOX_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_checkbox-s.png";
        /// <summary>Checkbox選択アイコン-Large</summary>
        public const string FUNCTION_CHECKBOX_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_checkbox-l.png";
        /// <summary>プリセット選択アイコン-Small</summary>
        public const string FUNCTION_CHOICES_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_choices-s.png";
        /// <summary>プリセット選択アイコン-Large</summary>
        public const string FUNCTION_CHOICES_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_choices-l.png";
        /// <summary>機能別の設定アイコン-Small</summary>
        public const string FUNCTION_DETAILSETTING_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_detailsetting-s.png";
        /// <summary>機能別の設定アイコン-Large</summary>
        public const string FUNCTION_DETAILSETTING_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_detailsetting-l.png";
        #endregion

        #region ユーザーコントロール ============================

        /// <summary>左回転</summary>
        public const string TURN_LEFT = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/turn_left.png";
        /// <summary>右回転</summary>
        public const string TURN_RIGHT = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/turn_right.png";
        /// <summary>上へ移動</summary>
        public const string MOVE_UP = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/move_up.png";
        /// <summary>下へ移動</summary>
        public const string MOVE_DOWN = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/move_down.png";
        /// <summary>プルダウン</summary>
        public const string ICON_PULLDOWN = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/icon_pulldown.png";
        /// <summary>Bates番号ダイアログ - 位置上ボタン状態バー</summary>
        public const string BATESNUMBER_POSITION_TOP = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/bates_pos_top.png";
        /// <summary>Bates番号ダイアログ - 位置左ボタン状態バー</summary>
        public const string BATESNUMBER_POSITION_LEFT = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/bates_pos_left.png";
        /// <summary>Bates番号ダイアログ - 位置右ボタン状態バー</summary>
        public const string BATESNUMBER_POSITION_RIGHT = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/bates_pos_right.png";
        /// <summary>Bates番号ダイアログ - 位置下ボタン状態バー</summary>
        public const string BATESNUMBER_POSITION_BOTTOM = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/bates_pos_bottom.png";

        #endregion

        #region 表示タブ-表示グループコントロール ==========================

        /// <summary>ナビゲーションペイン 表示/非表示-Small</summary>
        public const string HIDE_OR_DISPLAY_LEFT_PANE_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/display_navi_pane-s.png";
        /// <summary>ナビゲーションペイン 表示/非表示-Large</summary>
        public const string HIDE_OR_DISPLAY_LEFT_PANE_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/display_navi_pane-l.png";
        /// <summary>設定ペイン 表示/非表示-Small</summary>   
        public const string HIDE_OR_DISPLAY_RIGHT_PANE_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/display_settings_pane-s.png";
        /// <summary>設定ペイン 表示/非表示-Large</summary>   
        public const string HIDE_OR_DISPLAY_RIGHT_PANE_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/display_settings_pane-l.png";
        /// <summary>先頭から-Small</summary>
        public const string SLIDESHOW_BEGINNING_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/slideshow_beginning-s.png";
        /// <summary>先頭から Large</summary>
        public const string SLIDESHOW_BEGINNING_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/slideshow_beginning-l.png";
        /// <summary>現在のページから-Small</summary>
        public const string SLIDESHOW_CURRENT_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/slideshow_current-s.png";
        /// <summary>現在のページから Large</summary>
        public const string SLIDESHOW_CURRENT_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/slideshow_current-l.png";
        /// <summary>すべて選択-Small</summary>
        public const string RIBBON_APPMENU_CONTROL_SELECT_ALL_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/select_all-s.png";
        /// <summary>すべて選択 Large</summary>
        public const string RIBBON_APPMENU_CONTROL_SELECT_ALL_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/select_all-l.png";
        /// <summary>注釈表示 ビューアペインにおける注釈(スクリプト)の表示/非表示が切り替わる Small</summary>
        public const string RIBBON_APPMENU_CONTROL_DISP_ANNOTATION_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/display_annotation-s.png";
        /// <summary>注釈表示 ビューアペインにおける注釈(スクリプト)の表示/非表示が切り替わる Large</summary>
        public const string RIBBON_APPMENU_CONTROL_DISP_ANNOTATION_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/display_annotation-l.png";
        /// <summary>ナビゲーションペイン 表示/非表示-Small</summary>
        public const string RIBBON_APPMENU_CONTROL_DISPLAY_LEFT_PANE_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/display_navi_pane-s.png";
        /// <summary>ナビゲーションペイン 表示/非表示-Large</summary>
        public const string RIBBON_APPMENU_CONTROL_DISPLAY_LEFT_PANE_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/display_navi_pane-l.png";
        /// <summary>設定ペイン 表示/非表示-Small</summary>   
        public const string RIBBON_APPMENU_CONTROL_DISPLAY_RIGHT_PANE_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/display_settings_pane-s.png";
        /// <summary>設定ペイン 表示/非表示-Large</summary>   
        public const string RIBBON_APPMENU_CONTROL_DISPLAY_RIGHT_PANE_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/display_settings_pane-l.png";
        /// <summary>カスタマイズ表示倍率-Small</summary>
        public const string RIBBON_APPMENU_CONTROL_CUSTOMIZE_ZOOM_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/zoom-s.png";
        /// <summary>カスタマイズ表示倍率-Large</summary>
        public const string RIBBON_APPMENU_CONTROL_CUSTOMIZE_ZOOM_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/zoom-l.png";
        /// <summary>ズームイン-Small</summary>
        public const string RIBBON_APPMENU_CONTROL_ZOOM_IN_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/zoom_in-s.png";
        /// <summary>ズームイン-Large</summary>
        public const string RIBBON_APPMENU_CONTROL_ZOOM_IN_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/zoom_in-l.png";
        /// <summary>ズームアウト-Small</summary>
        public const string RIBBON_APPMENU_CONTROL_ZOOM_OUT_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/zoom_out-s.png";
        /// <summary>ズームアウト-Large</summary>
        public const string RIBBON_APPMENU_CONTROL_ZOOM_OUT_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/zoom_out-l.png";
        /// <summary>ページ全体-Small</summary>
        public const string RIBBON_APPMENU_CONTROL_ZOOM_WHOLE_PAGE_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/zoom_whole_page-s.png";
        /// <summary>ページ全体-Large</summary>
        public const string RIBBON_APPMENU_CONTROL_ZOOM_WHOLE_PAGE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/zoom_whole_page-l.png";
        /// <summary>ページ幅-Small</summary>
        public const string RIBBON_APPMENU_CONTROL_ZOOM_PAGE_WIDTH_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/zoom_page_width-s.png";
        /// <summary>ページ幅-Large</summary>
        public const string RIBBON_APPMENU_CONTROL_ZOOM_PAGE_WIDTH_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/zoom_page_width-l.png";
        #endregion

        #region 各帳票共通コントロール ==========================
        /// <summary>ページ追加ボタン-Small</summary>
        public const string RIBBON_COMMON_CONTROL_PAGE_ADD_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/page_add-s.png";
        /// <summary>ページ追加ボタン-Large</summary>
        public const string RIBBON_COMMON_CONTROL_PAGE_ADD_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/page_add-l.png";
        /// <summary>ページ左回転ボタン-Small</summary>
        public const string RIBBON_COMMON_CONTROL_PAGE_ROTATE_LEFT_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/page_rotate_left-s.png";
        /// <summary>ページ左回転ボタン-Large</summary>
        public const string RIBBON_COMMON_CONTROL_PAGE_ROTATE_LEFT_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/page_rotate_left-l.png";
        /// <summary>ページ180回転ボタン</summary>
        public const string RIBBON_COMMON_CONTROL_PAGE_ROTATE_180_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/page_rotate_180-s.png";
        /// <summary>ページ180回転ボタン</summary>
        public const string RIBBON_COMMON_CONTROL_PAGE_ROTATE_180_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/page_rotate_180-l.png";
        /// <summary>ページ右回転ボタン-Small</summary>
        public const string RIBBON_COMMON_CONTROL_PAGE_ROTATE_RIGHT_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/page_rotate_right-s.png";
        /// <summary>ページ右回転ボタン-Large</summary>
        public const string RIBBON_COMMON_CONTROL_PAGE_ROTATE_RIGHT_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/page_rotate_right-l.png";
        /// <summary>ページ編集ボタン-Small</summary>
        public const string RIBBON_COMMON_CONTROL_PAGE_EDIT_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/page_edit-s.png";
        /// <summary>ページ編集ボタン-Large</summary>
        public const string RIBBON_COMMON_CONTROL_PAGE_EDIT_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/page_edit-l.png";
        /// <summary>暗号化解除ボタン-Small</summary>
        public const string RIBBON_COMMON_CONTROL_REMOVE_ENCRYPTION_S = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/remove_encryption-s.png";
        /// <summary>暗号化解除ボタン-Large</summary>
        public const string RIBBON_COMMON_CONTROL_REMOVE_ENCRYPTION_L = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/remove_encryption-l.png";
        #endregion


        #region カーソル ========================================

        /// <summary>ポインター</summary>
        public static Cursor POINTER_CURSOR
        {
            // Returns the cursor cached in s_pointerCursor; no lookup runs in the getter, so every
            // caller receives the same Cursor object. The result is null when the "PointerCursor"
            // resource could not be found from the window used at initialization, or was not a
            // Cursor.
            get { return s_pointerCursor; }
        }

        /// <summary>縦棒I型</summary>
        public static Cursor IBEAM_VERTICAL_CURSOR
        {
            // Returns s_ibeamVerticalCursor, resolved from the "IBeamVerticalCursor" key. The
            // getter does nothing beyond the field read, so repeated calls trigger no further
            // resource searches and always return the same reference.
            get { return s_ibeamVerticalCursor; }
        }

        /// <summary>横棒I型</summary>
        public static Cursor IBEAM_HORIZONTAL_CURSOR
        {
            // Counterpart of IBEAM_VERTICAL_CURSOR, backed by s_ibeamHorizontalCursor and the
            // "IBeamHorizontalCursor" key. The two are resolved by separate lookups, so one can be
            // null while the other was found.
            get { return s_ibeamHorizontalCursor; }
        }

        /// <summary>テキスト選択</summary>
        public static Cursor SELECTION_TEXT_CURSOR
        {
            // Returns s_selectionTextCursor, found under the "SelectionTextCursor" key. The field
            // is filled through an as-cast, so a resource stored under that key with another type
            // yields null here rather than an error; test for null before relying on the value.
            get { return s_selectionTextCursor; }
        }

        /// <summary>十字線</summary>
        public static Cursor CROSS_SHAPE_CURSOR
        {
            // Returns s_crossShapeCursor from the "CrossShapeCursor" key. The object is shared by
            // every reader of this property, and Cursor is IDisposable, so no single user should
            // dispose or otherwise alter it on behalf of the rest.
            get { return s_crossShapeCursor; }
        }

        /// <summary>コピーと移動</summary>
        public static Cursor COPY_MOVE_CURSOR
        {
            // Returns s_copyMoveCursor from the "CopyMoveCursor" key: one cursor whose summary
            // covers both copy and move. The code makes no choice between the two operations;
            // PAGE_MOVE_CURSOR and PAGE_COPY_CURSOR are separate resources with their own keys.
            get { return s_copyMoveCursor; }
        }

        /// <summary>ページペインへのドロップ不可</summary>
        public static Cursor PAGE_NODROP_CURSOR
        {
            // Returns s_pageNodropCursor. Its resource key is cased differently from this property
            // and its field, so look at the initializer's key string when matching it against the
            // XAML entry.
            get { return s_pageNodropCursor; }
        }

        /// <summary>ポイントの移動</summary>
        public static Cursor POINT_MOVE_CURSOR
        {
            // Returns s_pointMoveCursor from the "PointMoveCursor" key. It is a separate resource
            // from PAGE_MOVE_CURSOR even though both summaries speak of moving, so a caller must
            // pick the one whose key holds the intended image.
            get { return s_pointMoveCursor; }
        }

        /// <summary>手のひらカーソル(Off)</summary>
        public static Cursor GRAB_OFF_CURSOR
        {
            // Returns s_grabOffCursor, resolved from "GrabOffCursor": the Off state of the hand
            // cursor whose On state is GRAB_ON_CURSOR.
            get { return s_grabOffCursor; }
        }

        /// <summary>手のひらカーソル(On)</summary>
        public static Cursor GRAB_ON_CURSOR
        {
            // Returns s_grabOnCursor from "GrabOnCursor". The class keeps no record of which hand
            // cursor is active; switching between GRAB_OFF_CURSOR and this one is left to the
            // caller, which only reads the two cached objects.
            get { return s_grabOnCursor; }
        }

        /// <summary>ページの移動</summary>
        public static Cursor PAGE_MOVE_CURSOR
        {
            // Returns s_pageMoveCursor, resolved from "PageMoveCursor". It pairs with
            // PAGE_COPY_CURSOR below; each comes from its own key and lookup.
            get { return s_pageMoveCursor; }
        }

        /// <summary>ページのコピー</summary>
        public static Cursor PAGE_COPY_CURSOR
        {
            // Returns s_pageCopyCursor from "PageCopyCursor". This is the last of the twelve
            // cursor properties, and each maps one-to-one onto a field in the region below. To add
            // a cursor in the same way, add both a property here and a matching initializer with
            // its key there.
            get { return s_pageCopyCursor; }
        }

        #endregion

        #region  カーソルの実体 =================================

        /// <summary>
        /// A static field initializer fills each cursor field. It asks
        /// CDtUIUtility.GetCurrentThreadWindow for a window, calls WPF's
        /// FrameworkElement.TryFindResource on it with a string key, and casts the result with as.
        /// TryFindResource searches the element's own and ancestor resources, then the
        /// application's resources, then theme and system resources, and returns null instead of
        /// throwing when nothing matches. This field therefore holds a Cursor only if
        /// "PointerCursor" is reachable from that window when the class initializes.
        /// </summary>
        static readonly Cursor s_pointerCursor = CDtUIUtility.GetCurrentThreadWindow().TryFindResource("PointerCursor") as Cursor;
        /// <summary>
        /// Static field initializers run in textual order, so this lookup follows s_pointerCursor
        /// and precedes the rest. None of these initializers reads another field, so their order
        /// does not change what any of them finds. Each line calls GetCurrentThreadWindow anew
        /// rather than sharing one window reference.
        /// </summary>
        static readonly Cursor s_ibeamVerticalCursor = CDtUIUtility.GetCurrentThreadWindow().TryFindResource("IBeamVerticalCursor") as Cursor;
        /// <summary>
        /// If GetCurrentThreadWindow returned null here, the member call would throw inside the
        /// type initializer. The runtime would then raise a TypeInitializationException, and every
        /// later use of any static field or cursor property of this class would fail the same way.
        /// The const URIs, being inlined at compile time, would still be readable.
        /// </summary>
        static readonly Cursor s_ibeamHorizontalCursor = CDtUIUtility.GetCurrentThreadWindow().TryFindResource("IBeamHorizontalCursor") as Cursor;
        /// <summary>
        /// No static constructor is declared, so C# may run these initializers at any point before
        /// the first static field access, possibly earlier than the first read of
        /// SELECTION_TEXT_CURSOR. For a non-null result, the window and the resources it can reach
        /// must already exist by that moment.
        /// </summary>
        static readonly Cursor s_selectionTextCursor = CDtUIUtility.GetCurrentThreadWindow().TryFindResource("SelectionTextCursor") as Cursor;
        /// <summary>
        /// Looked up under "CrossShapeCursor". The field is readonly and assigned only here, so a
        /// missing resource is never retried: a dictionary merged after the class has initialized
        /// leaves this field null for the life of the type.
        /// </summary>
        static readonly Cursor s_crossShapeCursor = CDtUIUtility.GetCurrentThreadWindow().TryFindResource("CrossShapeCursor") as Cursor;
        /// <summary>
        /// Resolved under "CopyMoveCursor". These key strings are the only link to the XAML
        /// resource entries, so a renamed entry is not caught at compile time and shows up only as
        /// a null cursor at run time.
        /// </summary>
        static readonly Cursor s_copyMoveCursor = CDtUIUtility.GetCurrentThreadWindow().TryFindResource("CopyMoveCursor") as Cursor;
        /// <summary>
        /// The key is "PageNoDropCursor" with a capital D, unlike the field name. String keys in a
        /// ResourceDictionary must match exactly, including case, so the key must keep the
        /// dictionary's spelling or PAGE_NODROP_CURSOR returns null.
        /// </summary>
        static readonly Cursor s_pageNodropCursor = CDtUIUtility.GetCurrentThreadWindow().TryFindResource("PageNoDropCursor") as Cursor;
        /// <summary>
        /// Key "PointMoveCursor". The code uses as Cursor rather than a direct (Cursor) cast, so a
        /// wrong-typed resource produces null here. A direct cast would throw InvalidCastException,
        /// which would abort the whole type initializer and every other cursor with it.
        /// </summary>
        static readonly Cursor s_pointMoveCursor = CDtUIUtility.GetCurrentThreadWindow().TryFindResource("PointMoveCursor") as Cursor;
        /// <summary>
        /// Key "GrabOffCursor", resolved independently of s_grabOnCursor on the next line. Nothing
        /// checks the pair as a set, so code that toggles between the two hand cursors may get null
        /// for one state while the other was found.
        /// </summary>
        static readonly Cursor s_grabOffCursor = CDtUIUtility.GetCurrentThreadWindow().TryFindResource("GrabOffCursor") as Cursor;
        /// <summary>
        /// Key "GrabOnCursor". The readonly modifier blocks any assignment after initialization, so
        /// neither this class nor outside code can replace the cursor; code that needs a different
        /// hand cursor must keep its own reference.
        /// </summary>
        static readonly Cursor s_grabOnCursor = CDtUIUtility.GetCurrentThreadWindow().TryFindResource("GrabOnCursor") as Cursor;
        /// <summary>
        /// Key "PageMoveCursor", which differs by one word from the "PointMoveCursor" key above.
        /// Each field is read by exactly one property, so this result reaches callers only through
        /// PAGE_MOVE_CURSOR.
        /// </summary>
        static readonly Cursor s_pageMoveCursor = CDtUIUtility.GetCurrentThreadWindow().TryFindResource("PageMoveCursor") as Cursor;
        /// <summary>
        /// Key "PageCopyCursor". This initializer is last in textual order and so runs last. Once
        /// it completes, the type is initialized and each of the twelve fields holds either a
        /// Cursor or null.
        /// </summary>
        static readonly Cursor s_pageCopyCursor = CDtUIUtility.GetCurrentThreadWindow().TryFindResource("PageCopyCursor") as Cursor;

        #endregion
    }
}
