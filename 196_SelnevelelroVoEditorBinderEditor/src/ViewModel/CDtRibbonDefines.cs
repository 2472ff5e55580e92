/*
 * Collects the string keys for the binder-mode ribbon: keys for ribbon groups, for the controls
 * shown on the ribbon, and for the print settings those controls edit. Every public value is built
 * at compile time by appending a suffix to one private prefix, so GROUP_TEMPLATE becomes
 * "BinderModeRibbon" + "_GROUP" + "_TEMPLATE" = "BinderModeRibbon_GROUP_TEMPLATE". Group keys
 * always carry the extra "_GROUP" segment, and no other key's suffix starts with it, so a group
 * key can never equal a control or setting key. Many settings come as a pair, such as
 * "_IN_RIBBON_STAPLE" for the control and "_STAPLE" for the setting.
 */
namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel
{
    /// <summary>
    /// The class is static and holds only const fields, so it has no instances, no mutable state
    /// and no initialization order to track. Each concatenation of constants is itself a constant
    /// expression that the compiler evaluates. Because public const values are copied into the code
    /// that references them, an assembly built against this class keeps the old strings after a
    /// change here until it is recompiled. Constant names do not reliably predict their values:
    /// PRINT_SETTINGS_PAPER_SIZE is "BinderModeRibbon_PAPER_SIZE", but PRINT_SETTINGS_PAGE_HEADER
    /// is "BinderModeRibbon_PRINT_SETTINGS_PAGE_HEADER", and PRINT_SETTINGS_DETAIL_BOOKLET ends in
    /// "_BINDING_DETAIL_BOOKLET", so read the expression rather than the name.
    /// </summary>
    public static class CDtRibbonDefines
    {
        #region リボンの定義
        /// <summary>
        /// Root prefix for every public key in the class. Being private, it cannot be referenced
        /// from outside, yet its text is part of each public value, so renaming it renames every
        /// group, control and setting key at once. Any code that compares against the old strings
        /// would then no longer match them. GROUP below works the same way but only for group keys.
        /// As listed, no two public constants share a value because their suffixes all differ. When
        /// adding a key, check that its whole suffix is new, for instance "_HOLD" and
        /// "_HOLD_PATTERN" differ only by their trailing words.
        /// </summary>
        private const string BINDER_RIBBONTAB_KEY = "BinderModeRibbon";
        /// <summary>グループKeyの定義</summary>
        private const string GROUP = "_GROUP";
        /// <summary>文書テンプレートのグループキー</summary>
        public const string GROUP_TEMPLATE = BINDER_RIBBONTAB_KEY + GROUP + "_TEMPLATE";
        /// <summary>用紙のグループキー</summary>
        public const string GROUP_PAPER = BINDER_RIBBONTAB_KEY + GROUP + "_PAPER";
        /// <summary>カラーモードのグループキー</summary>
        public const string GROUP_COLOR = BINDER_RIBBONTAB_KEY + GROUP + "_COLOR";
        /// <summary>印刷スタイルグループのキー</summary>
        public const string GROUP_PRINT_STYLE = BINDER_RIBBONTAB_KEY + GROUP + "_PRINT_STYLE";
        /// <summary>ステープルグループのキー</summary>
        public const string GROUP_STAPLE = BINDER_RIBBONTAB_KEY + GROUP + "_STAPLE";
        /// <summary>表示グループのキー</summary>
        public const string GROUP_VIEW = BINDER_RIBBONTAB_KEY + GROUP + "_VIEW";

        /// <summary>印刷面単位のヘッダーフッター管理のグループキー</summary>
        public const string GROUP_PRINTPAGE_HEADER_FOOTER = BINDER_RIBBONTAB_KEY + GROUP + "_PRINTPAGE_HEADER_FOOTER";
        /// <summary>ページ単位のヘッダーフッター管理のグループキー</summary>
        public const string GROUP_PAGE_HEADER_FOOTER = BINDER_RIBBONTAB_KEY + GROUP + "_PAGE_HEADER_FOOTER";
        /// <summary>出力方法のグループキー</summary>
        public const string GROUP_OUTPUT_METHOD = BINDER_RIBBONTAB_KEY + GROUP + "_OUTPUT_METHOD";
        /// <summary>裁ち落としのグループキー</summary>
        public const string GROUP_MANUSCRIPT = BINDER_RIBBONTAB_KEY + GROUP + "_MANUSCRIPT";
        /// <summary>章単位の印刷設定グループのキー</summary>
        public const string GROUP_CHAPTER = BINDER_RIBBONTAB_KEY + GROUP + "_CHAPTER";
        /// <summary>目次の編集グループのキー</summary>
        public const string GROUP_CONTENTS = BINDER_RIBBONTAB_KEY + GROUP + "_CONTENTS";
        /// <summary>オプションのグループキー</summary>
        public const string GROUP_OPTION = BINDER_RIBBONTAB_KEY + GROUP + "_OPTION";

        #region "基本設定 ウインドウ"
        /// <summary> 文書テンプレートコンボボックスの定義 </summary>
        public const string IN_RIBBON_TEMPLATE = BINDER_RIBBONTAB_KEY + "_IN_RIBBON_TEMPLATE";
        /// <summary> 文書テンプレートの登録ボタンの定義 </summary>
        public const string REGIST_TEMPLATE_BUTTON = BINDER_RIBBONTAB_KEY + "_REGIST_TEMPLATE_BUTTON";
        /// <summary> 文書テンプレートの管理ボタンの定義 </summary>
        public const string MANAGE_TEMPLATE_BUTTON = BINDER_RIBBONTAB_KEY + "_MANAGE_TEMPLATE_BUTTON";
        /// <summary> 用紙サイズコンボボックスの定義 </summary>
        public const string IN_RIBBON_PAPER_SIZE = BINDER_RIBBONTAB_KEY + "_IN_RIBBON_PAPER_SIZE";
        /// <summary> 用紙サイズのキー名 </summary>
        public const string PRINT_SETTINGS_PAPER_SIZE = BINDER_RIBBONTAB_KEY+"_PAPER_SIZE";
        ///<summary>用紙の向きコンボボックスの定義 </summary>
        public const string IN_RIBBON_PAPER_ORIENT = BINDER_RIBBONTAB_KEY +"_IN_RIBBON_PAPER_ORIENT";
        /// <summary>用紙の向きのキー</summary>
        public const string PRINT_SETTINGS_PAPER_ORIENT = BINDER_RIBBONTAB_KEY +"_PAPER_ORIENT";
        /// <summary> 面付けコンボボックスの定義 </summary>
        public const string IN_RIBBON_PAGE_LAYOUT = BINDER_RIBBONTAB_KEY + "_IN_RIBBON_PAGE_LAYOUT";
        /// <summary> 面付けのキー名 </summary>
        public const string PRINT_SETTINGS_PAGE_LAYOUT = BINDER_RIBBONTAB_KEY + "_PAGE_LAYOUT";
        /// <summary> カラーモードコンボボックスの定義 </summary>
        public const string IN_RIBBON_COLORMODE=BINDER_RIBBONTAB_KEY+"_IN_RIBBON_COLORMODE";
        /// <summary> カラーモードのキー名  </summary>
        public const string PRINT_SETTINGS_COLORMODE = BINDER_RIBBONTAB_KEY + "_COLORMODE";
        ///<summary>印刷スタイルコンボボックスの定義 </summary>
        public const string IN_RIBBON_PRINT_STYLE=BINDER_RIBBONTAB_KEY+"_IN_RIBBON_PRINT_STYLE";
        /// <summary> 印刷スタイルのキー名</summary>
        public const string PRINT_SETTINGS_PRINT_STYLE = BINDER_RIBBONTAB_KEY + "_PRINT_STYLE";
        /// <summary> ステープルコンボボックスの定義 </summary>
        public const string IN_RIBBON_STAPLE=BINDER_RIBBONTAB_KEY+"_IN_RIBBON_STAPLE";
        /// <summary> ステープルのキー名 </summary>
        public const string PRINT_SETTINGS_STAPLE = BINDER_RIBBONTAB_KEY + "_STAPLE";
        /// <summary>ナビゲーションボタンの定義</summary>
        public const string VIEW_NAVIGATION = BINDER_RIBBONTAB_KEY + "_NAVIGATION";
        /// <summary>印刷プレビューボタンの定義</summary>
        public const string VIEW_PRINT_PANEL = BINDER_RIBBONTAB_KEY + "_PRINT_PANEL";
        /// <summary>印刷設定をリセット</summary>
        public const string RESET_PRINTSETTINGS = BINDER_RIBBONTAB_KEY + "_RESET_PRINTSETTINGS";
        #endregion
        #region "特殊設定 ウインドウ"
        #region "頁単位設定グループのキーの定義"
        /// <summary>選択ページ印刷設定グループのキー</summary>
        public const string PAGE_PRINT_SETTINGS = BINDER_RIBBONTAB_KEY + "_PAGE_PRINT_SETTINGS";
        /// <summary> 詳細ボタンの定義 </summary>
        public const string PAGE_PRINT_SETTINGS_BUTTON = BINDER_RIBBONTAB_KEY + "_PAGE_PRINT_SETTINGS_BUTTON";
        /// <summary> 頁単位設定をクリアの定義 </summary>
        public const string CLEAR_PAGE_PRINT_SETTINGS_BUTTON = BINDER_RIBBONTAB_KEY + "_CLEAR_PAGE_PRINT_SETTINGS_BUTTON";
        /// <summary> 裁ち落としボタンの定義 </summary>
        public const string DIVIDE_MANUSCRIPT = BINDER_RIBBONTAB_KEY + "_DIVIDE_MANUSCRIPT";
        #endregion
        #region "章単位設定グループのキーの定義"
        /// <summary>選択ページ印刷設定グループのキー</summary>
        public const string CHAPTER_PRINT_SETTINGS = BINDER_RIBBONTAB_KEY + "_CHAPTER_PRINT_SETTINGS";
        /// <summary> 章ボタンの定義 </summary>
        public const string NEW_CHAPTER = BINDER_RIBBONTAB_KEY + "_NEW_CHAPTER";
        /// <summary> 詳細ボタンの定義 </summary>
        public const string CHAPTER_PRINT_SETTINGS_BUTTON = BINDER_RIBBONTAB_KEY + "_CHAPTER_PRINT_SETTINGS_BUTTON";
        /// <summary> 頁単位設定をクリアの定義 </summary>
        public const string CLEAR_CHAPTER_PRINT_SETTINGS_BUTTON = BINDER_RIBBONTAB_KEY + "_CLEAR_CHAPTER_PRINT_SETTINGS_BUTTON";
        #endregion
        #region "目次の編集グループのキーの定義"
        /// <summary>目次の編集グループのキー</summary>
        public const string CONTENTS = BINDER_RIBBONTAB_KEY + "_CONTENTS";
        /// <summary>目次追加ボタンの定義</summary>
        public const string INSERT_CONTENTS = BINDER_RIBBONTAB_KEY + "_INSERT_CONTENTS";
        /// <summary>目次更新ボタンの定義</summary>
        public const string UPDATE_CONTENTS = BINDER_RIBBONTAB_KEY + "_UPDATE_CONTENTS";
        /// <summary>目次編集ボタンの定義</summary>
        public const string EDIT_CONTENTS = BINDER_RIBBONTAB_KEY + "_EDIT_CONTENTS";
        #endregion
        #region "オプショングループのキーの定義"
        /// <summary>通しページ削除のキー</summary>
        public const string REDUCE_SERIAL = BINDER_RIBBONTAB_KEY + "_REDUCE_SERIAL";
        /// <summary>余白削除のキー</summary>
        public const string REDUCE_WHITESPACE = BINDER_RIBBONTAB_KEY + "_REDUCE_WHITESPACE";
        /// <summary>OriginalDocumentを巻頭に挿入ボタンの定義</summary>
        public const string OUTSIDE_WHITESPACE = BINDER_RIBBONTAB_KEY + "_OUTSIDE_WHITESPACE";
        /// <summary>環境設定ボタンの定義</summary>
        public const string SETTING_VARIABLE = BINDER_RIBBONTAB_KEY + "_SETTING_VARIABLE";
        #endregion
        #endregion
        #region "印刷の設定ウインドウ"
        #region "基本設定グループのキーの定義"

        /// <summary> 面付け順ボタンの定義 </summary>
        public const string IN_RIBBON_PAGE_LAYOUT_ORDER=BINDER_RIBBONTAB_KEY +"_IN_RIBBON_PAGE_LAYOUT_ORDER";

        /// <summary> 面付け順コンボボックスの定義</summary>
        public const string PRINT_SETTINGS_PAGE_LAYOUT_ORDER = BINDER_RIBBONTAB_KEY + "_PAGE_LAYOUT_ORDER";

        /// <summary>印刷可能領域に配置にチェックボックスの定義</summary>
        public const string PRINT_SETTINGS_FITPRINTABLEAREA = BINDER_RIBBONTAB_KEY + "_FITPRINTABLEAREA";

        /// <summary>章末設定コンボボックスの定義</summary>
        public const string IN_RIBBON_CHAPTEREND = BINDER_RIBBONTAB_KEY + "_IN_RIBBON_CHAPTEREND";

        /// <summary>章末設定のキー</summary>
        public const string PRINT_SETTINGS_CHAPTEREND = BINDER_RIBBONTAB_KEY + "_CHAPTEREND";
        /// <summary>cmddatファイルのBINDER項目を出力するかどうかのキー</summary>
        public const string PRINT_SETTINGS_USE_BINDER = BINDER_RIBBONTAB_KEY + "_USE_BINDER";
        /// <summary>二度刷り設定ボタンの定義</summary>
        public const string IN_RIBBON_PRINT_SETTINGS_TWOTONECOLOR = BINDER_RIBBONTAB_KEY + "_IN_RIBBON_TWOTONECOLOR";
        /// <summary>二度刷り設定のキー</summary>
        public const string PRINT_SETTINGS_TWOTONECOLOR = BINDER_RIBBONTAB_KEY + "_TWOTONECOLOR";
        /// <summary>プレビューに反映のキー</summary>
        public const string PRINT_SETTINGS_APPLY_PREVIEW = BINDER_RIBBONTAB_KEY + "_APPLY_PREVIEW";
        #endregion
        #region "ステープルグループのキーの定義"
        /// <summary>綴じ位置ボタンの定義</summary>
        public const string IN_RIBBON_BINDING_LOCATION = BINDER_RIBBONTAB_KEY + "_IN_RIBBON_BINDING_LOCATION";
        /// <summary>綴じ位置の定義名</summary>
        public const string PRINT_SETTINGS_BINDING_LOCATION = BINDER_RIBBONTAB_KEY + "_BINDING_LOCATION";
        /// <summary>綴じ代のキー名</summary>
        public const string PRINT_SETTINGS_BINDING_MARGIN = BINDER_RIBBONTAB_KEY + "_BINDING_MARGIN";
        /// <summary>中綴じボタンの定義</summary>
        public const string IN_RIBBON_SADDLE_STITCH = BINDER_RIBBONTAB_KEY + "_IN_RIBBON_SADDLE_STITCH";
        /// <summary>中綴じのキー</summary>
        public const string PRINT_SETTINGS_SADDLE_STITCH = BINDER_RIBBONTAB_KEY + "_SADDLE_STITCH";
        /// <summary>開き方ボタンの定義</summary>
        public const string IN_RIBBON_BOOK_OPEN = BINDER_RIBBONTAB_KEY + "_IN_RIBBON_BOOK_OPEN";
        /// <summary>開き方のキー</summary>
        public const string PRINT_SETTINGS_BOOK_OPEN = BINDER_RIBBONTAB_KEY + "_BOOK_OPEN";
        /// <summary>詳細ボタンの設定ウィンドウ</summary>
        public const string PRINT_SETTINGS_DETAIL_BOOKLET = BINDER_RIBBONTAB_KEY + "_BINDING_DETAIL_BOOKLET";
        /// <summary>ステープルセットボタンの定義</summary>
        public const string IN_RIBBON_STAPLE_SET = BINDER_RIBBONTAB_KEY + "_IN_RIBBON_STAPLE_SET";
        /// <summary>ステープルセットのキー</summary>
        public const string PRINT_SETTINGS_STAPLE_SET = BINDER_RIBBONTAB_KEY + "_STAPLE_SET";
        /// <summary>穴あけボタンの定義</summary>
        public const string IN_RIBBON_HOLE_PUNCH = BINDER_RIBBONTAB_KEY + "_IN_RIBBON_HOLE_PUNCH";
        /// <summary>穴あけのキー</summary>
        public const string PRINT_SETTINGS_HOLE_PUNCH = BINDER_RIBBONTAB_KEY + "_HOLE_PUNCH";
        /// <summary>穴ボタンの定義</summary>
        public const string IN_RIBBON_HOLD = BINDER_RIBBONTAB_KEY + "_IN_RIBBON_HOLD";
        /// <summary>穴のキー</summary>
        public const string PRINT_SETTINGS_HOLD = BINDER_RIBBONTAB_KEY + "_HOLD";
        /// <summary>穴パターンボタンの定義</summary>
        public const string IN_RIBBON_HOLD_PATTERN = BINDER_RIBBONTAB_KEY + "_IN_RIBBON_HOLD_PATTERN";
        /// <summary>穴パターンのキー</summary>
        public const string PRINT_SETTINGS_HOLD_PATTERN = BINDER_RIBBONTAB_KEY + "_HOLD_PATTERN";
        #endregion
        #region "出力方法グループのキーの定義"
        /// <summary> 出力方法のキー</summary>
        public const string PRINT_SETTINGS_OUTPUT_METHOD = BINDER_RIBBONTAB_KEY + "_OUTPUT_METHOD";
        /// <summary>オフセット機能ボタンの定義</summary>
        public const string PRINT_SETTINGS_OUTPUT_OFFSET = BINDER_RIBBONTAB_KEY + "_OUTPUT_OFFSET";
        /// <summary>90度回転機能ボタンの定義</summary>
        public const string PRINT_SETTINGS_OUTPUT_ROTATE = BINDER_RIBBONTAB_KEY + "_OUTPUT_ROTATE";

        /// <summary>
        /// Setting key with the value "BinderModeRibbon_NUMBEROFCOPIESFOROFFSET". It sits in the
        /// output-method region beside the offset and rotate keys. Unlike several settings in this
        /// class, it has no IN_RIBBON_ partner, so only the setting key exists. Its suffix carries
        /// no "PRINT_SETTINGS" or "BINDING" segment. That matches the plain style of
        /// PRINT_SETTINGS_OUTPUT_OFFSET ("_OUTPUT_OFFSET"), not PRINT_SETTINGS_OUTPUTSETTINGS,
        /// whose value is "BinderModeRibbon_BINDING_OUTPUTSETTINGS" despite its name.
        /// </summary>
        public const string PRINT_SETTINGS_NUMBEROFCOPIESFOROFFSET = BINDER_RIBBONTAB_KEY + "_NUMBEROFCOPIESFOROFFSET";
        /// <summary>出力方法　詳細ボタンの定義</summary>
        public const string PRINT_SETTINGS_OUTPUTSETTINGS = BINDER_RIBBONTAB_KEY + "_BINDING_OUTPUTSETTINGS";
        /// <summary>給紙トレイコンコンボボックスの定義</summary>
        public const string IN_RIBBON_PAPERSOURCE = BINDER_RIBBONTAB_KEY + "_IN_RIBBON_PAPERSOURCE";
        /// <summary>給紙トレイのキー</summary>
        public const string PRINT_SETTINGS_PAPERSOURCE = BINDER_RIBBONTAB_KEY + "_PAPERSOURCE";
        #endregion
        #region "詳細設定グループのキーの定義"

        /// <summary>
        /// This is the only key in the detail-settings region, with the value
        /// "BinderModeRibbon_SETTINGDETAILPAPERSOURCE". It is separate from
        /// PRINT_SETTINGS_PAPERSOURCE ("BinderModeRibbon_PAPERSOURCE") and from
        /// IN_RIBBON_PAPERSOURCE ("BinderModeRibbon_IN_RIBBON_PAPERSOURCE"). Although the names
        /// overlap, the three are different strings, so using one in place of another addresses a
        /// different entry. Like the offset-copies key above, it has no IN_RIBBON_ counterpart.
        /// </summary>
        public const string PRINT_SETTINGS_SETTINGDETAILPAPERSOURCE = BINDER_RIBBONTAB_KEY + "_SETTINGDETAILPAPERSOURCE";
        #endregion
        #region "ヘッダーフッターグループのキーの定義"
        /// <summary>Pdf文書内設定ボタンの定義</summary>
        public const string PRINT_SETTINGS_SECURITY_PRINT=BINDER_RIBBONTAB_KEY+"_BINDING_SECURITY_PRINT";

        #region "印刷面単位の設定（头页眉和页脚）"
        /// <summary>印刷面単位設定グループのキー</summary>
        public const string PRINT_SETTINGS_PRINTPAGE_HEADER_FOOTER = BINDER_RIBBONTAB_KEY + "_PRINT_SETTINGS_PRINTPAGE_HEADER_FOOTER";
        /// <summary>ヘッダーコンボボックスの定義</summary>
        public const string IN_RIBBON_PRINTPAGE_HEADER=BINDER_RIBBONTAB_KEY+"_IN_RIBBON_PRINTPAGE_HEADER";
        /// <summary>ヘッダーコンボボックスの定義</summary>
        public const string PRINT_SETTINGS_PRINTPAGE_HEADER=BINDER_RIBBONTAB_KEY+"_PRINT_SETTINGS_PRINTPAGE_HEADER";
        /// <summary>フッターコンボボックスの定義</summary>
        public const string PRINT_SETTINGS_PRINTPAGE_FOOTER = BINDER_RIBBONTAB_KEY + "_PRINT_SETTINGS_PRINTPAGE_FOOTER";
        /// <summary>印刷面単位のヘッダーフッター詳細設定ボタンの定義</summary>
        public const string PRINT_SETTINGS_DETAIL_PRINTPAGE_HEADERFOOTER = BINDER_RIBBONTAB_KEY + "_PRINT_SETTINGS_DETAIL_PRINTPAGE_HEADERFOOTER";
        #endregion
        #region "頁ヘッダーフッターグループのキーの定義"
        /// <summary>選択ページヘッドフッター設定グループのキー</summary>
        public const string PRINT_SETTINGS_PAGE_HEADER_FOOTER = BINDER_RIBBONTAB_KEY + "_PRINT_SETTINGS_PAGE_HEADER_FOOTER";
        /// <summary>印刷頁ヘッドボタンの定義</summary>
        public const string PRINT_SETTINGS_PAGE_HEADER=BINDER_RIBBONTAB_KEY+"_PRINT_SETTINGS_PAGE_HEADER";
        /// <summary>印刷頁フットボタンの定義</summary>
        public const string IN_RIBBON_PAGE_FOOTER = BINDER_RIBBONTAB_KEY + "_IN_RIBBON_PAGE_FOOTER";
        /// <summary>印刷頁フットボタンの定義</summary>
        public const string PRINT_SETTINGS_PAGE_FOOTER = BINDER_RIBBONTAB_KEY + "_PRINT_SETTINGS_PAGE_FOOTER";
        /// <summary>詳細設定ボタンの定義</summary>
        public const string PRINT_SETTINGS_DETAIL_PAGE_HEADERFOOTER = BINDER_RIBBONTAB_KEY + "_PRINT_SETTINGS_DETAIL_PAGE_HEADERFOOTER";
        #endregion

        #region "部門スタンプグループのキーの定義"
        /// <summary>部門スタンプコンボボックスの定義</summary>
        public const string IN_RIBBON_DETAIL_STAMP = BINDER_RIBBONTAB_KEY + "_IN_RIBBON_DETAIL_STAMP";
        /// <summary>部門スタンプのキー名</summary>
        public const string SETTING_DETAIL_STAMP = BINDER_RIBBONTAB_KEY + "_SETTING_DETAIL_STAMP";
        /// <summary>印刷設定スタンプを追加/削除ボタンの定義</summary>
        public const string ADD_REMOVE_STAMP = BINDER_RIBBONTAB_KEY + "_ADD_REMOVE_STAMP";
        /// <summary>スタンプを管理ボタンの定義</summary>
        public const string MANAGEMENT_STAMP = BINDER_RIBBONTAB_KEY + "_MANAGEMENT_STAMP";
        #endregion

        #region "頁ヘッダー/フッター任意設定グループのキーの定義"
        /// <summary>ヘッダーフッター任意設定のキー</summary>
        public const string PRINT_SETTINGS_HEADERFOOTER_CUSTOM_SETTINGS = BINDER_RIBBONTAB_KEY + "_PRINT_SETTINGS_HEADERFOOTER_CUSTOM_SETTINGS";
        /// <summary>追加ボタンの定義</summary>
        public const string ADD_HEADERFOOTER_CUSTOM_SETTINGS = BINDER_RIBBONTAB_KEY + "_ADD_HEADERFOOTER_CUSTOM_SETTINGS";
        /// <summary> ヘッダーフッター任意設定の管理ボタンの定義 </summary>
        public const string MANAGEMENT_HEADERFOOTER_CUSTOM_SETTINGS = BINDER_RIBBONTAB_KEY + "_MANAGEMENT_HEADERFOOTER_CUSTOM_SETTINGS";

        #endregion
        #endregion
        #region"元文書グループのキーの定義"
        /// <summary> 元文書を書き出しボタンの定義 </summary>
        public const string EXPORT_ORIGINAL_DOCUMENT = BINDER_RIBBONTAB_KEY + "_EXPORT_ORIGINAL_DOCUMENT";
        /// <summary> 元文書を削除ボタンの定義 </summary>
        public const string REMOVE_ORIGINAL_DOCUMENT = BINDER_RIBBONTAB_KEY + "_REMOVE_ORIGINAL_DOCUMENT";
        #endregion
        #region "章グループのキーの定義"
        /// <summary>全章展開ボタンの定義</summary>
        public const string EXPAND_ALL_CHAPTER = BINDER_RIBBONTAB_KEY + "_EXPAND_ALL_CHAPTER";
        /// <summary>全章折畳ボタンの定義</summary>
        public const string UNEXPAND_ALL_CHAPTER = BINDER_RIBBONTAB_KEY + "_UNEXPAND_ALL_CHAPTER";
        /// <summary>章名変更のキー</summary>
        public const string RENAME_CHAPTER = BINDER_RIBBONTAB_KEY + "_RENAME_CHAPTER";
        /// <summary>印刷領域設定のキー</summary>
        public const string PRINT_SETTINGS_PRINTAREA = BINDER_RIBBONTAB_KEY + "_PRINT_SETTINGS_PRINTAREA";
        /// <summary>罫線設定のキー</summary>
        public const string PRINT_SETTINGS_BORDERLINE = BINDER_RIBBONTAB_KEY + "_PRINT_SETTINGS_BORDERLINE";
        /// <summary>" 表/裏両面の１枚目/最終頁設定"ボタンの定義</summary>
        public const string PRINT_SETTINGS_FIRSTPAGE_LASTPAGE = BINDER_RIBBONTAB_KEY + "_PRINT_SETTINGS_FIRSTPAGE_LASTPAGE";
        #endregion
        #endregion
        #endregion
    }
}
