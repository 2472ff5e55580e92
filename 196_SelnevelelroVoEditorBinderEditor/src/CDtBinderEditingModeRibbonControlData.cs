namespace Selnevel.elroVo.Editor.Binder.Editor
{
    using System.Collections.Generic;
    using Selnevel.elroVo.CommonUI.Controls.Ribbon;
    using Selnevel.elroVo.CommonUI.ToolBarDialog;

    /// <summary>
    ///  製本編集モードで扱うリボンコントロールのデータを管理するクラスです。
    /// </summary>
    internal static class CDtBinderEditingModeRibbonControlData
    {
        /// <summary>コントロールのカスタマイズ方法</summary>
        private static DtCustomizeType s_customizeAndQat = DtCustomizeType.CustomizeAndQAT;

        /// <summary>表示クラスの種類</summary>
        private static readonly List<string> s_modeKeyList = new List<string>() { "Binder" };

        /// <summary>テンプレート登録ボタンのリボンコントロール情報</summary>
        private static CDtRibbonControlData RegistTemplateButton = new CDtRibbonControlData("BinderModeRibbon_REGIST_TEMPLATE_BUTTON", "GL_BND_2000_1006", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/template_regist-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>テンプレート管理ボタンのリボンコントロール情報</summary>
        private static CDtRibbonControlData ManageTemplateButton = new CDtRibbonControlData("BinderModeRibbon_MANAGE_TEMPLATE_BUTTON", "GL_BND_2000_1007", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/manage_template-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>テンプレートのリボンコントロール情報</summary>
        private static CDtRibbonControlData RibbonTemplate = new CDtRibbonControlData("BinderModeRibbon_IN_RIBBON_TEMPLATE", "GL_BND_2000_1002", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/template_gallery-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>用紙サイズのリボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsPaperSize = new CDtRibbonControlData("BinderModeRibbon_PAPER_SIZE", "PRINT_SETTINGS_PANE_OUTPUT_SIZE", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/paper_size-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>用紙向きのリボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsPaperOrient = new CDtRibbonControlData("BinderModeRibbon_PAPER_ORIENT", "PRINT_SETTINGS_PANE_OUTPUT_PAPER_ORIENTATION", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/paper_portrait-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>面付けのリボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsPageLayout = new CDtRibbonControlData("BinderModeRibbon_PAGE_LAYOUT", "GL_BND_0008_0211", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/lay_1up_1x1-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>カラーモードのリボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsColorMode = new CDtRibbonControlData("BinderModeRibbon_COLORMODE", "PRINT_SETTINGS_PANE_COLOR_MODE", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/color_bw-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>印刷スタイルのリボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsPrintStyle = new CDtRibbonControlData("BinderModeRibbon_PRINT_STYLE", "PRINT_SETTINGS_PANE_PRINT_STYLE", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/printset_1side-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>ステープルのリボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsStaple = new CDtRibbonControlData("BinderModeRibbon_STAPLE", "GL_BND_0008_0053", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/staple_notset-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>目次ナビゲーションウィンドウ表示切替ボタンのリボンコントロール情報</summary>
        private static CDtRibbonControlData ViewNavigation = new CDtRibbonControlData("BinderModeRibbon_NAVIGATION", "GL_BND_2000_1044", "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/display_navi_pane-s.png", DtControlType.Control, DtCustomizeType.None, s_modeKeyList);
        /// <summary>プレビュー設定パネル表示切替ボタンのリボンコントロール情報</summary>
        private static CDtRibbonControlData ViewPrintPanel = new CDtRibbonControlData("BinderModeRibbon_PRINT_PANEL", "GL_BND_2000_1045", "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/display_settings_pane-s.png", DtControlType.Control, DtCustomizeType.None, s_modeKeyList);
        /// <summary>ページ単位の印刷設定のリボンコントロール情報</summary>
        private static CDtRibbonControlData PagePrintSettings = new CDtRibbonControlData("BinderModeRibbon_PAGE_PRINT_SETTINGS", "GL_BND_2000_1058", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/page_settings-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>ページ単位の印刷設定ボタンのリボンコントロール情報</summary>
        private static CDtRibbonControlData PagePrintSettingsButton = new CDtRibbonControlData("BinderModeRibbon_PAGE_PRINT_SETTINGS_BUTTON", "GL_BND_2000_1059", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/page_settings-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>ページ単位の印刷設定クリアボタンのリボンコントロール情報</summary>
        private static CDtRibbonControlData ClearPageSettingsButton = new CDtRibbonControlData("BinderModeRibbon_CLEAR_PAGE_PRINT_SETTINGS_BUTTON", "GL_BND_2000_1060", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/page_allreset-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>章単位の印刷設定のリボンコントロール情報</summary>
        private static CDtRibbonControlData ChapterPrintSettings = new CDtRibbonControlData("BinderModeRibbon_CHAPTER_PRINT_SETTINGS", "GL_BND_2000_1048", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/chapter_settings-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>章単位の印刷設定ボタンのリボンコントロール情報</summary>
        private static CDtRibbonControlData ChapterPrintSettingsButton = new CDtRibbonControlData("BinderModeRibbon_CHAPTER_PRINT_SETTINGS_BUTTON", "GL_BND_2000_1049", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/chapter_settings-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>章単位の印刷設定クリアボタンのリボンコントロール情報</summary>
        private static CDtRibbonControlData ClearChapterPrintSettingsButton = new CDtRibbonControlData("BinderModeRibbon_CLEAR_CHAPTER_PRINT_SETTINGS_BUTTON", "GL_BND_2000_1050", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/chapter_allreset-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>原稿単位を2に分割のリボンコントロール情報</summary>
        private static CDtRibbonControlData DivideManuscript = new CDtRibbonControlData("BinderModeRibbon_DIVIDE_MANUSCRIPT", "GL_BND_2000_1057", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/page_separate-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>章追加のリボンコントロール情報</summary>
        private static CDtRibbonControlData NewChapter = new CDtRibbonControlData("BinderModeRibbon_NEW_CHAPTER", "GL_BND_2000_1047", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/chapter_add-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>目次のリボンコントロール情報</summary>
        private static CDtRibbonControlData Contents = new CDtRibbonControlData("BinderModeRibbon_CONTENTS", "GL_BND_2000_1062", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/contents_add-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>目次挿入ボタンのリボンコントロール情報</summary>
        private static CDtRibbonControlData InsertContents = new CDtRibbonControlData("BinderModeRibbon_INSERT_CONTENTS", "GL_BND_2000_1063", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/contents_add-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>目次更新ボタンのリボンコントロール情報</summary>
        private static CDtRibbonControlData UpdateContents = new CDtRibbonControlData("BinderModeRibbon_UPDATE_CONTENTS", "GL_BND_2000_1064", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/contents_update-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>目次編集ボタンのリボンコントロール情報</summary>
        private static CDtRibbonControlData EditContents = new CDtRibbonControlData("BinderModeRibbon_EDIT_CONTENTS", "GL_BND_2000_1065", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/contents_edit-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>通し番号の除去のリボンコントロール情報</summary>
        private static CDtRibbonControlData ReduceSerial = new CDtRibbonControlData("BinderModeRibbon_REDUCE_SERIAL", "GL_BND_2000_1067", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/whitespace_reduce-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>空白ページの除去のリボンコントロール情報</summary>
        private static CDtRibbonControlData ReduceWhiteSpace = new CDtRibbonControlData("BinderModeRibbon_REDUCE_WHITESPACE", "GL_BND_2000_1069", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/whitespace_reduce_serial-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>外部の空白ページの除去のリボンコントロール情報</summary>
        private static CDtRibbonControlData OutsideWhiteSpace = new CDtRibbonControlData("BinderModeRibbon_OUTSIDE_WHITESPACE", "GL_BND_2000_1070", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/whitespace_outside-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>変数結合のリボンコントロール情報</summary>
        private static CDtRibbonControlData SettingVariable = new CDtRibbonControlData("BinderModeRibbon_SETTING_VARIABLE", "GL_BND_2000_1071", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/variable_do-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>印刷設定のリセットボタンのリボンコントロール情報</summary>
        private static CDtRibbonControlData ResetPrintSettings = new CDtRibbonControlData("BinderModeRibbon_RESET_PRINTSETTINGS", "GL_BND_2000_1188", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/printsettings_allreset-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>面付け順のリボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsPageLayoutOrder = new CDtRibbonControlData("BinderModeRibbon_PAGE_LAYOUT_ORDER", "GL_BND_0008_0219", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/odr_L_R-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>章終了時の処理のリボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsChapterEnd = new CDtRibbonControlData("BinderModeRibbon_CHAPTEREND", "PRINT_SETTINGS_PANE_CHAPTER_END", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/next_chapter_continue-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>2色印刷のリボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsTwoToneColor = new CDtRibbonControlData("BinderModeRibbon_TWOTONECOLOR", "GL_BND_0008_0233", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/2color_red-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>ユーザ指定ページ範囲のリボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsApplyPreview = new CDtRibbonControlData("BinderModeRibbon_APPLY_PREVIEW", "GL_BND_2000_1099", "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_checkbox-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>ページ設定を用いて印刷するのリボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsUseBinder = new CDtRibbonControlData("BinderModeRibbon_USE_BINDER", "GL_BND_2000_1090", "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_checkbox-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>とじ位置のリボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsBindingLocation = new CDtRibbonControlData("BinderModeRibbon_BINDING_LOCATION", "PRINT_SETTINGS_PANE_BINDING_LOCATION", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/bind_longegde_left-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>とじ余白のリボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsBindingMargin = new CDtRibbonControlData("BinderModeRibbon_BINDING_MARGIN", "PRINT_SETTINGS_PANE_BOTTAN_BINDING_MARGIN_SETTINGS", "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_detailsetting-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>中とじのリボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsSaddleStich = new CDtRibbonControlData("BinderModeRibbon_SADDLE_STITCH", "PRINT_SETTINGS_PANE_BOOKLET_TYPE", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/saddle_stitch_none-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>本の開きのリボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsBookOpen = new CDtRibbonControlData("BinderModeRibbon_BOOK_OPEN", "PRINT_SETTINGS_PANE_BOOK_OPENING", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/book_open_top-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>とじ詳細設定のリボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsDetaleBooklet = new CDtRibbonControlData("BinderModeRibbon_BINDING_DETAIL_BOOKLET", "PRINT_SETTINGS_PANE_BOTTAN_BINDING_SETTING", "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_detailsetting-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>ステープル位置のリボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsStapleSet = new CDtRibbonControlData("BinderModeRibbon_STAPLE_SET", "PRINT_SETTINGS_PANE_STAPLE_POSITION", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/staple_set_LT1-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>穴あけのリボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsHolePunch = new CDtRibbonControlData("BinderModeRibbon_HOLE_PUNCH", "PRINT_SETTINGS_PANE_HOLE_PUNCH", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/hole_punch_on-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>折りのリボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsHold = new CDtRibbonControlData("BinderModeRibbon_HOLD", "GL_BND_0008_0204", "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_choices-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>Z折りのリボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsHoldPattern = new CDtRibbonControlData("BinderModeRibbon_HOLD_PATTERN", "GL_BND_0008_0205", "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_choices-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>排紙方法楊リボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsOutputMethod = new CDtRibbonControlData("BinderModeRibbon_OUTPUT_METHOD", "GL_BND_0008_0242", null, DtControlType.Control, DtCustomizeType.None, s_modeKeyList);
        /// <summary>オフセット排紙設定のリボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsOutputOffset = new CDtRibbonControlData("BinderModeRibbon_OUTPUT_OFFSET", "GL_BND_2000_1143", null, DtControlType.Control, DtCustomizeType.None, s_modeKeyList);
        /// <summary>オフセット回転排紙のリボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsOutputRotate = new CDtRibbonControlData("BinderModeRibbon_OUTPUT_ROTATE", "GL_BND_2000_1144", null, DtControlType.Control, DtCustomizeType.None, s_modeKeyList);
        /// <summary>オフセット時の部数固定排紙のリボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsNumberOfCopiesForOffset = new CDtRibbonControlData("BinderModeRibbon_NUMBEROFCOPIESFOROFFSET", "GL_BND_0008_0245", null, DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>排紙設定のリボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsOutputSetting = new CDtRibbonControlData("BinderModeRibbon_BINDING_OUTPUTSETTINGS", "GL_BND_0008_0246", "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_detailsetting-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>給紙ビンのリボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsPaperSource = new CDtRibbonControlData("BinderModeRibbon_PAPERSOURCE", "PRINT_SETTINGS_PANE_LABEL_REGULAR_TEXT_SOURCE", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/paper_source-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>挿入シート設定のリボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsSettingDetailePaperSource = new CDtRibbonControlData("BinderModeRibbon_SETTINGDETAILPAPERSOURCE", "PRINT_SETTINGS_PANE_LABEL_INSERT_SHEET_SETTINGS", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/insert_paper-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>ユーザー認証印刷のリボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsSecurityPrint = new CDtRibbonControlData("BinderModeRibbon_BINDING_SECURITY_PRINT", "GL_BND_2000_1157", "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_checkbox-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>出力設定ヘッダー/フッターカスタム設定リボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsHeaderFooterCustomSettings = new CDtRibbonControlData("BinderModeRibbon_PRINT_SETTINGS_HEADERFOOTER_CUSTOM_SETTINGS", "GL_BND_0055_0058", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/hf_favorite-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>新規作成ボタンのリボンコントロール情報</summary>
        private static CDtRibbonControlData AddHeaderFooterCustomSettings = new CDtRibbonControlData("BinderModeRibbon_ADD_HEADERFOOTER_CUSTOM_SETTINGS", "GL_BND_0055_0061", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/hf_favorite_create-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>管理ボタンのリボンコントロール情報</summary>
        private static CDtRibbonControlData ManageHeaderFooterCustomSettings = new CDtRibbonControlData("BinderModeRibbon_MANAGEMENT_HEADERFOOTER_CUSTOM_SETTINGS", "GL_BND_0055_0062", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/manage_hf-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>[出力設定]⊃[ページレイアウト単位に設定する]リボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsPrintPageHeaderFooter = new CDtRibbonControlData("BinderModeRibbon_PRINT_SETTINGS_PRINTPAGE_HEADER_FOOTER", "PRINT_SETTINGS_PANEL_CHECKBOX_LAYOUTED_PAGE_HEADER_FOOTER_ATTACH", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/header_on_for_print-s.png", DtControlType.Control, DtCustomizeType.None, s_modeKeyList);
        /// <summary>[出力設定]⊃[ページレイアウト単位に設定する]⊃[ページヘッダー]リボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsPrintPageHeader = new CDtRibbonControlData("BinderModeRibbon_PRINT_SETTINGS_PRINTPAGE_HEADER", "PRINT_SETTINGS_PANEL_LABEL_LAYOUTED_PAGE_HEADER", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/header_on_for_print-s.png", DtControlType.Control, DtCustomizeType.None, s_modeKeyList);
        /// <summary>[出力設定]⊃[ページレイアウト単位に設定する]⊃[ページフッター]リボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsPrintPageFooter = new CDtRibbonControlData("BinderModeRibbon_PRINT_SETTINGS_PRINTPAGE_FOOTER", "PRINT_SETTINGS_PANEL_LABEL_LAYOUTED_PAGE_FOOTER", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/footer_on_for_print-s.png", DtControlType.Control, DtCustomizeType.None, s_modeKeyList);
        /// <summary>[出力設定]⊃[ページ単位に設定する]リボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsPageHeaderFooter = new CDtRibbonControlData("BinderModeRibbon_PRINT_SETTINGS_PAGE_HEADER_FOOTER", "PRINT_SETTINGS_PANEL_CHECKBOX_DOCUMENT_PAGE_HEADER_FOOTER_ATTACH", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/header_on_for_print-s.png", DtControlType.Control, DtCustomizeType.None, s_modeKeyList);
        /// <summary>[出力設定]⊃[ページ単位に設定する]⊃[ページヘッダー]リボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsPageHeader = new CDtRibbonControlData("BinderModeRibbon_PRINT_SETTINGS_PAGE_HEADER", "PRINT_SETTINGS_PANEL_LABEL_DOCUMENT_PAGE_HEADER", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/header_on_for_print-s.png", DtControlType.Control, DtCustomizeType.None, s_modeKeyList);
        /// <summary>[出力設定]⊃[ページ単位に設定する]⊃[ページフッター]リボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsPageFooter = new CDtRibbonControlData("BinderModeRibbon_PRINT_SETTINGS_PAGE_FOOTER", "PRINT_SETTINGS_PANEL_LABEL_DOCUMENT_PAGE_FOOTER", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/footer_on_for_print-s.png", DtControlType.Control, DtCustomizeType.None, s_modeKeyList);
        /// <summary>[出力設定]⊃[詳細設定ボタン](印刷エリア)リボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsDetailePrintPageHeaderFooter = new CDtRibbonControlData("BinderModeRibbon_PRINT_SETTINGS_DETAIL_PRINTPAGE_HEADERFOOTER", "GL_BND_2000_0168", "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_detailsetting-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>[出力設定]⊃[詳細設定ボタン](クリップエリア)リボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsDetailPageHeaderFooter = new CDtRibbonControlData("BinderModeRibbon_PRINT_SETTINGS_DETAIL_PAGE_HEADERFOOTER", "GL_BND_2000_0172", "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_detailsetting-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>電子すかしのリボンコントロール情報</summary>
        private static CDtRibbonControlData SettingDetaileStamp = new CDtRibbonControlData("BinderModeRibbon_SETTING_DETAIL_STAMP", "STAMP_PANEL_PRINT_WATERMARK_LABEL", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/watermark_on-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>すかし項目の追加/削除/解除ボタンのリボンコントロール情報</summary>
        private static CDtRibbonControlData AddRemoveStamp = new CDtRibbonControlData("BinderModeRibbon_ADD_REMOVE_STAMP", "STAMP_PANEL_PRINT_WATERMARK_STAMP_DETAIL", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/watermark_edit-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>管理ボタンのリボンコントロール情報</summary>
        private static CDtRibbonControlData ManagementStamp = new CDtRibbonControlData("BinderModeRibbon_MANAGEMENT_STAMP", "GL_BND_0055_0055", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/manage_watermark-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>原稿エクスポートのリボンコントロール情報</summary>
        private static CDtRibbonControlData ExportOriginalDocument = new CDtRibbonControlData("BinderModeRibbon_EXPORT_ORIGINAL_DOCUMENT", "GL_BND_2000_1180", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/origin_doc_export-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>原稿削除のリボンコントロール情報</summary>
        private static CDtRibbonControlData RemoveOrijginalDocument = new CDtRibbonControlData("BinderModeRibbon_REMOVE_ORIGINAL_DOCUMENT", "GL_BND_2000_1181", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/origin_doc_delete-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>全て開くのリボンコントロール情報</summary>
        private static CDtRibbonControlData ExpandAllChapter = new CDtRibbonControlData("BinderModeRibbon_EXPAND_ALL_CHAPTER", "GL_BND_2000_1183", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/chapter_open_all-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>全て閉じるのリボンコントロール情報</summary>
        private static CDtRibbonControlData UnexpandAllChapter = new CDtRibbonControlData("BinderModeRibbon_UNEXPAND_ALL_CHAPTER", "GL_BND_2000_1184", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/chapter_close_all-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>名前の変更のリボンコントロール情報</summary>
        private static CDtRibbonControlData RenameChapter = new CDtRibbonControlData("BinderModeRibbon_RENAME_CHAPTER", "GL_BND_2000_1187", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/chapter_rename-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>印刷エリア印刷時のリボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsScaleAccordingPrintArea = new CDtRibbonControlData("BinderModeRibbon_FITPRINTABLEAREA", "GL_BND_0008_0273", "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_checkbox-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>印刷エリア設定のリボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsPrintArea = new CDtRibbonControlData("BinderModeRibbon_PRINT_SETTINGS_PRINTAREA", "GL_BND_0008_0274", "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_detailsetting-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>境界線設定のリボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsBorderline = new CDtRibbonControlData("BinderModeRibbon_PRINT_SETTINGS_BORDERLINE", "GL_BND_0008_0263", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/linetype/linetype_solidfine_s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);
        /// <summary>先頭/最終ページ詳細設定のリボンコントロール情報</summary>
        private static CDtRibbonControlData PrintSettingsFirstPageLastPage = new CDtRibbonControlData("BinderModeRibbon_PRINT_SETTINGS_FIRSTPAGE_LASTPAGE", "GL_BND_0008_0275", "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_detailsetting-s.png", DtControlType.Control, s_customizeAndQat, s_modeKeyList);

        /// <summary>出力設定[ページレイアウト単位に設定する]に含まれるリボンコントロールの情報</summary>
        private static IList<CDtRibbonControlData> printPageHeaderFooterChild = new List<CDtRibbonControlData>()
        {
            PrintSettingsPrintPageHeaderFooter,
            PrintSettingsPrintPageHeader,
            PrintSettingsPrintPageFooter
        };

        /// <summary>出力設定[ページ単位に設定する]に含まれるリボンコントロールの情報</summary>
        private static IList<CDtRibbonControlData> pageHeaderFooterChild = new List<CDtRibbonControlData>()
        {
            PrintSettingsPageHeaderFooter,
            PrintSettingsPageHeader,
            PrintSettingsPageFooter
        };

        /// <summary>排紙方法に含まれるリボンコントロールの情報</summary>
        private static IList<CDtRibbonControlData> outputMethodChild = new List<CDtRibbonControlData>()
        {
            PrintSettingsOutputMethod,
            PrintSettingsOutputOffset,
            PrintSettingsOutputRotate
        };

        /// <summary>テンプレートグループのリボンコントロール情報</summary>
        private static CDtRibbonControlData GroupTemplate = new CDtRibbonControlData("BinderModeRibbon_GROUP_TEMPLATE", "GL_BND_2000_1001", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/template_gallery-s.png", DtControlType.Group, DtCustomizeType.QAT, s_modeKeyList);
        /// <summary>用紙グループのリボンコントロール情報</summary>
        private static CDtRibbonControlData GroupPaper = new CDtRibbonControlData("BinderModeRibbon_GROUP_PAPER", "GL_BND_2000_1008", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/paper_size-s.png", DtControlType.Group, s_customizeAndQat, s_modeKeyList);
        /// <summary>カラーグループのリボンコントロール情報</summary>
        private static CDtRibbonControlData GroupColor = new CDtRibbonControlData("BinderModeRibbon_GROUP_COLOR", "GL_BND_2000_1026", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/color_auto-s.png", DtControlType.Group, s_customizeAndQat, s_modeKeyList);
        /// <summary>印刷スタイルグループのリボンコントロール情報</summary>
        private static CDtRibbonControlData GroupPrintStyle = new CDtRibbonControlData("BinderModeRibbon_GROUP_PRINT_STYLE", "GL_BND_2000_1032", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/printset_1side-s.png", DtControlType.Group, s_customizeAndQat, s_modeKeyList);
        /// <summary>ステープルグループのリボンコントロール情報</summary>
        private static CDtRibbonControlData GroupStaple = new CDtRibbonControlData("BinderModeRibbon_GROUP_STAPLE", "GL_BND_2000_1037", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/staple_notset-s.png", DtControlType.Group, s_customizeAndQat, s_modeKeyList);
        /// <summary>表示グループのリボンコントロール情報</summary>
        private static CDtRibbonControlData GroupView = new CDtRibbonControlData("BinderModeRibbon_GROUP_VIEW", "GL_BND_2000_1043", "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/display_navi_pane-s.png", DtControlType.Group, DtCustomizeType.None, s_modeKeyList);
        /// <summary>製本出力設定ヘッダー/フッター詳細設定のリボンコントロール情報</summary>
        private static CDtRibbonControlData GroupPrintPageHeaderFooter = new CDtRibbonControlData("BinderModeRibbon_GROUP_PRINTPAGE_HEADER_FOOTER", "GL_BND_2000_1189", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/group_head_foot-s.png", DtControlType.Group, s_customizeAndQat, s_modeKeyList, printPageHeaderFooterChild);
        /// <summary>ページ属性文字出力設定ヘッダー/フッター詳細設定のリボンコントロール情報</summary>
        private static CDtRibbonControlData GroupPageHeaderFooter = new CDtRibbonControlData("BinderModeRibbon_GROUP_PAGE_HEADER_FOOTER", "GL_BND_2000_1190", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/group_head_foot-s.png", DtControlType.Group, s_customizeAndQat, s_modeKeyList, pageHeaderFooterChild);
        /// <summary>排紙方法グループのリボンコントロール情報</summary>
        private static CDtRibbonControlData GroupOutputMethod = new CDtRibbonControlData("BinderModeRibbon_GROUP_OUTPUT_METHOD", "GL_BND_2000_1191", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/finishing_sort-s.png", DtControlType.Group, s_customizeAndQat, s_modeKeyList, outputMethodChild);
        /// <summary>原稿グループのリボンコントロール情報</summary>
        private static CDtRibbonControlData GroupManuscript = new CDtRibbonControlData("BinderModeRibbon_GROUP_MANUSCRIPT", "GL_BND_2000_1051", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/page_settings-s.png", DtControlType.Group, s_customizeAndQat, s_modeKeyList);
        /// <summary>章グループのリボンコントロール情報</summary>
        private static CDtRibbonControlData GroupChapter = new CDtRibbonControlData("BinderModeRibbon_GROUP_CHAPTER", "GL_BND_2000_1046", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/chapter_settings-s.png", DtControlType.Group, s_customizeAndQat, s_modeKeyList);
        /// <summary>目次グループのリボンコントロール情報</summary>
        private static CDtRibbonControlData GroupContents = new CDtRibbonControlData("BinderModeRibbon_GROUP_CONTENTS", "GL_BND_2000_1061", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/contents_add-s.png", DtControlType.Group, s_customizeAndQat, s_modeKeyList);
        /// <summary>オプショングループのリボンコントロール情報</summary>
        private static CDtRibbonControlData GroupOption = new CDtRibbonControlData("BinderModeRibbon_GROUP_OPTION", "GL_BND_2000_1066", "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/whitespace_reduce-s.png", DtControlType.Group, s_customizeAndQat, s_modeKeyList);

        /// <summary>製本編集モードのリボンコントロールのデータリスト</summary>
        internal static List<CDtRibbonControlData> RibbonControlList = new List<CDtRibbonControlData>()
        {
            // グループ情報
            GroupTemplate,
            GroupPaper,
            GroupColor,
            GroupPrintStyle,
            GroupStaple,
            GroupView,
            GroupPrintPageHeaderFooter,
            GroupPageHeaderFooter,
            GroupOutputMethod,
            GroupManuscript,
            GroupChapter,
            GroupContents,
            GroupOption,

            // ボタン情報
            RegistTemplateButton,
            ManageTemplateButton,

            // テンプレート情報
            RibbonTemplate,

            // 原稿情報用
            PrintSettingsPaperSize,
            PrintSettingsPaperOrient,
            PrintSettingsPageLayout,
            PrintSettingsColorMode,
            PrintSettingsPrintStyle,
            PrintSettingsStaple,

            // 目次一覧表示情報用
            ViewNavigation,
            ViewPrintPanel,

            // ページ単位印刷設定情報用
            PagePrintSettings,
            PagePrintSettingsButton,
            ClearPageSettingsButton,

            // 章単位印刷設定情報用
            ChapterPrintSettings,
            ChapterPrintSettingsButton,
            ClearChapterPrintSettingsButton,
            DivideManuscript,
            NewChapter,

            // 目次情報用
            Contents,
            InsertContents,
            UpdateContents,
            EditContents,

            // オプション用
            ReduceSerial,
            ReduceWhiteSpace,
            OutsideWhiteSpace,
            SettingVariable,
            ResetPrintSettings,

            // 出力設定用
            PrintSettingsPageLayoutOrder,
            PrintSettingsChapterEnd,
            PrintSettingsTwoToneColor,
            PrintSettingsApplyPreview,
            PrintSettingsUseBinder,
            PrintSettingsBindingLocation,
            PrintSettingsBindingMargin,
            PrintSettingsSaddleStich,
            PrintSettingsBookOpen,
            PrintSettingsDetaleBooklet,
            PrintSettingsStapleSet,
            PrintSettingsHolePunch,
            PrintSettingsHold,
            PrintSettingsHoldPattern,
            PrintSettingsOutputMethod,
            PrintSettingsOutputOffset,
            PrintSettingsOutputRotate,
            PrintSettingsNumberOfCopiesForOffset,
            PrintSettingsOutputSetting,
            PrintSettingsPaperSource,
            PrintSettingsSettingDetailePaperSource,
            PrintSettingsSecurityPrint,
            PrintSettingsHeaderFooterCustomSettings,
            AddHeaderFooterCustomSettings,
            ManageHeaderFooterCustomSettings,
            PrintSettingsPrintPageHeaderFooter,
            PrintSettingsPrintPageHeader,
            PrintSettingsPrintPageFooter,
            PrintSettingsPageHeaderFooter,
            PrintSettingsPageHeader,
            PrintSettingsPageFooter,
            PrintSettingsDetailePrintPageHeaderFooter,
            PrintSettingsDetailPageHeaderFooter,
            SettingDetaileStamp,
            AddRemoveStamp,
            ManagementStamp,
            ExportOriginalDocument,
            RemoveOrijginalDocument,
            ExpandAllChapter,
            UnexpandAllChapter,
            RenameChapter,
            PrintSettingsScaleAccordingPrintArea,
            PrintSettingsPrintArea,
            PrintSettingsBorderline,
            PrintSettingsFirstPageLastPage
        };
    }
}
