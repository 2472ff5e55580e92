/*
 * Holds the pack URI strings for every icon image the Binder editor's ribbon, tabs and print
 * settings panel show, as compile-time constants with no code or state. Most values are built by
 * appending a relative file name to one of two base prefixes. The base addresses this assembly's
 * Resources/Images folder or the Integrate editor assembly's Resources/ImageFiles folder. The rest
 * are full literal URIs into the common UI style assembly. Images mostly come in pairs: a name
 * ending in _S holds the small "-s.png" file and _L the large "-l.png" file, though several
 * entries have only the small one. Many entries repeat another entry's exact path instead of
 * referring to it, so changing one image leaves the others unchanged.
 */
namespace Selnevel.elroVo.Editor.Binder.Editor.Resources
{
    /// <summary>
    /// URI source of the image part of Binder editor.</summary>
    /// <remarks>
    /// URI source of the image part of Binder editor.<br />
    /// The relative path of a image becomes the dynamic pack URI by adding the resource path.<br />
    /// Fill the same path as the resource image full path.<br />
    /// The sort order is the source code order on solution explorer.<br />
    /// Unless it is necessary, don't change the sort order.<br />
    /// </remarks>
    internal static class CDtBitmapUriSources
    {
        public const string BINDER_RESOURCE_PATH = "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/";

        /// <summary>
        /// Points into a different assembly, whose folder is ImageFiles rather than Images, so
        /// names appended here must exist in that assembly's resources, not this one's.
        /// </summary>
        public const string INTEGRATE_RESOURCE_PATH = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/";

        /// <summary>
        /// Image for the page tree tab; the result is the base prefix followed directly by the file
        /// name.
        /// </summary>
        public const string TAB_PAGETREE = BINDER_RESOURCE_PATH + "tab_pagetree.png";

        /// <summary>
        /// Image for the original document tab, built the same way as TAB_PAGETREE.
        /// </summary>
        public const string TAB_ORIGINALDOC = BINDER_RESOURCE_PATH + "tab_originaldoc.png";

        /// <summary>
        /// チェックボックス画像（Sサイズ）
        /// </summary>
        internal const string CHECKBOX_IMAGE_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_checkbox-s.png";

        /// <summary>
        /// チェックボックス画像（Lサイズ）
        /// </summary>
        internal const string CHECKBOX_IMAGE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_checkbox-l.png";

        #region ribbon
        #region ribbon group
        /// <summary>
        /// Ribbon group images reuse the same files as the command entries further down; for
        /// example this pair repeats TEMPLATE_S and TEMPLATE_L character for character.
        /// </summary>
        public const string RIBBON_GROUP_TEMPLATE_S = BINDER_RESOURCE_PATH + "template_gallery-s.png";
        public const string RIBBON_GROUP_TEMPLATE_L = BINDER_RESOURCE_PATH + "template_gallery-l.png";
        public const string RIBBON_GROUP_PAPER_S    = BINDER_RESOURCE_PATH + "paper_size-s.png";
        public const string RIBBON_GROUP_PAPER_L    = BINDER_RESOURCE_PATH + "paper_size-l.png";
        /// <summary>
        /// The color group uses the color_auto image, while the ribbon color mode command at
        /// RIBBON_PRINT_SETTINGS_COLORMODE uses color_bw, so the two are separate files.
        /// </summary>
        public const string RIBBON_GROUP_COLOR_S    = BINDER_RESOURCE_PATH + "color_auto-s.png";
        public const string RIBBON_GROUP_COLOR_L    = BINDER_RESOURCE_PATH + "color_auto-l.png";
        public const string RIBBON_GROUP_PRINT_STYLE_S = BINDER_RESOURCE_PATH + "printset_1side-s.png";
        public const string RIBBON_GROUP_PRINT_STYLE_L = BINDER_RESOURCE_PATH + "printset_1side-l.png";
        public const string RIBBON_GROUP_STAPLE_S      = BINDER_RESOURCE_PATH + "staple_notset-s.png";
        public const string RIBBON_GROUP_STAPLE_L      = BINDER_RESOURCE_PATH + "staple_notset-l.png";
        /// <summary>
        /// Unlike its neighbours in this group, the view group takes its image from the Integrate
        /// editor assembly. The same file is used by RIBBON_VIEW_NAVIGATION and VIEW_NAVIGATION.
        /// </summary>
        public const string RIBBON_GROUP_VIEW_S = INTEGRATE_RESOURCE_PATH + "display_navi_pane-s.png";
        public const string RIBBON_GROUP_VIEW_L = INTEGRATE_RESOURCE_PATH + "display_navi_pane-l.png";
        /// <summary>
        /// The print page header/footer group and the page header/footer group below both resolve
        /// to group_head_foot, repeated as literals rather than one referring to the other.
        /// </summary>
        public const string RIBBON_GROUP_PRINTPAGE_HEADER_FOOTER_S = BINDER_RESOURCE_PATH + "group_head_foot-s.png";
        public const string RIBBON_GROUP_PRINTPAGE_HEADER_FOOTER_L = BINDER_RESOURCE_PATH + "group_head_foot-l.png";
        
        public const string RIBBON_GROUP_PAGE_HEADER_FOOTER_S = BINDER_RESOURCE_PATH + "group_head_foot-s.png";
        public const string RIBBON_GROUP_PAGE_HEADER_FOOTER_L = BINDER_RESOURCE_PATH + "group_head_foot-l.png";
        /// <summary>
        /// The sort finishing image also serves PRINT_SETTINGS_OUTPUT_METHOD_S in the panel
        /// section.
        /// </summary>
        public const string RIBBON_GROUP_OUTPUT_METHOD_S = BINDER_RESOURCE_PATH + "finishing_sort-s.png";
        public const string RIBBON_GROUP_OUTPUT_METHOD_L = BINDER_RESOURCE_PATH + "finishing_sort-l.png";
        /// <summary>
        /// page_settings is shared with RIBBON_PAGE_PRINT_SETTINGS and PRINT_SETTINGS_PAGE, each
        /// spelling out the path on its own.
        /// </summary>
        public const string RIBBON_GROUP_MANUSCRIPT_S = BINDER_RESOURCE_PATH + "page_settings-s.png";
        public const string RIBBON_GROUP_MANUSCRIPT_L = BINDER_RESOURCE_PATH + "page_settings-l.png";
        public const string RIBBON_GROUP_CHAPTER_S    = BINDER_RESOURCE_PATH + "chapter_settings-s.png";
        public const string RIBBON_GROUP_CHAPTER_L    = BINDER_RESOURCE_PATH + "chapter_settings-l.png";
        /// <summary>
        /// contents_add is shared with RIBBON_INSERT_CONTENTS_S and CONTENTS_ADD, not with
        /// CONTENTS, which uses contents_settings.
        /// </summary>
        public const string RIBBON_GROUP_CONTENTS_S   = BINDER_RESOURCE_PATH + "contents_add-s.png";
        public const string RIBBON_GROUP_CONTENTS_L   = BINDER_RESOURCE_PATH + "contents_add-l.png";
        /// <summary>
        /// The option group shows whitespace_reduce, which differs from the
        /// whitespace_reduce_serial file used by WHITESPACE_REDUCE further down.
        /// </summary>
        public const string RIBBON_GROUP_OPTION_S     = BINDER_RESOURCE_PATH + "whitespace_reduce-s.png";
        public const string RIBBON_GROUP_OPTION_L     = BINDER_RESOURCE_PATH + "whitespace_reduce-l.png";
        #endregion
        #region Template
        /// <summary>
        /// Template command images; TEMPLATE_S/L equal RIBBON_GROUP_TEMPLATE_S/L, and the register
        /// and manage pairs point to their own files.
        /// </summary>
        public const string TEMPLATE_S            = BINDER_RESOURCE_PATH + "template_gallery-s.png";
        public const string TEMPLATE_L            = BINDER_RESOURCE_PATH + "template_gallery-l.png";
        public const string REGIST_TEMPLATE_S    = BINDER_RESOURCE_PATH + "template_regist-s.png";
        public const string REGIST_TEMPLATE_L    = BINDER_RESOURCE_PATH + "template_regist-l.png";
        public const string MANAGE_TEMPLATE_S    = BINDER_RESOURCE_PATH + "manage_template-s.png";
        public const string MANAGE_TEMPLATE_L    = BINDER_RESOURCE_PATH + "manage_template-l.png"; 

        #endregion
        #region Print Settings
        /// <summary>
        /// Both this pair and the RIBBON_ pair below resolve to the same paper_size files as
        /// RIBBON_GROUP_PAPER.
        /// </summary>
        public const string PRINT_SETTINGS_PAPER_SIZE_S = BINDER_RESOURCE_PATH + "paper_size-s.png";
        public const string PRINT_SETTINGS_PAPER_SIZE_L = BINDER_RESOURCE_PATH + "paper_size-l.png";
        public const string RIBBON_PRINT_SETTINGS_PAPER_SIZE_S = BINDER_RESOURCE_PATH + "paper_size-s.png";
        public const string RIBBON_PRINT_SETTINGS_PAPER_SIZE_L = BINDER_RESOURCE_PATH + "paper_size-l.png";
        /// <summary>
        /// Portrait is the orientation image used for the command; any other orientation would need
        /// its own entry here.
        /// </summary>
        public const string RIBBON_PRINT_SETTINGS_PAPER_ORIENT_S = BINDER_RESOURCE_PATH + "paper_portrait-s.png";
        public const string RIBBON_PRINT_SETTINGS_PAPER_ORIENT_L = BINDER_RESOURCE_PATH + "paper_portrait-l.png";
        /// <summary>
        /// Page layout command image, using the file for the one-up 1x1 layout.
        /// </summary>
        public const string RIBBON_PRINT_SETTINGS_PAGE_LAYOUT_S = BINDER_RESOURCE_PATH + "lay_1up_1x1-s.png";
        public const string RIBBON_PRINT_SETTINGS_PAGE_LAYOUT_L = BINDER_RESOURCE_PATH + "lay_1up_1x1-l.png";
        public const string RIBBON_PRINT_SETTINGS_COLORMODE_S = BINDER_RESOURCE_PATH + "color_bw-s.png";
        public const string RIBBON_PRINT_SETTINGS_COLORMODE_L = BINDER_RESOURCE_PATH + "color_bw-l.png";
        /// <summary>
        /// Print style and staple command images match RIBBON_GROUP_PRINT_STYLE and
        /// RIBBON_GROUP_STAPLE exactly.
        /// </summary>
        public const string RIBBON_PRINT_SETTINGS_PRINT_STYLE_S = BINDER_RESOURCE_PATH + "printset_1side-s.png";
        public const string RIBBON_PRINT_SETTINGS_PRINT_STYLE_L = BINDER_RESOURCE_PATH + "printset_1side-l.png";
        public const string RIBBON_PRINT_SETTINGS_STAPLE_S = BINDER_RESOURCE_PATH + "staple_notset-s.png";
        public const string RIBBON_PRINT_SETTINGS_STAPLE_L = BINDER_RESOURCE_PATH + "staple_notset-l.png";

        #endregion
        #region connect
        #region 表示タブ
        /// <summary>
        /// Same Integrate assembly file as RIBBON_GROUP_VIEW and VIEW_NAVIGATION.
        /// </summary>
        public const string RIBBON_VIEW_NAVIGATION_S = INTEGRATE_RESOURCE_PATH + "display_navi_pane-s.png";
        public const string RIBBON_VIEW_NAVIGATION_L = INTEGRATE_RESOURCE_PATH + "display_navi_pane-l.png";
        /// <summary>
        /// Only a small size is defined here; the same file with a large counterpart is available
        /// as VIEW_PRINT_PANEL_S/L.
        /// </summary>
        public const string RIBBON_VIEW_PRINTSETTINGS_S = INTEGRATE_RESOURCE_PATH + "display_settings_pane-s.png";
        #endregion
        #region ページタブ
        /// <summary>
        /// Page tab image, sharing page_settings with the page group entries.
        /// </summary>
        public const string RIBBON_PAGE_PRINT_SETTINGS_S = BINDER_RESOURCE_PATH + "page_settings-s.png";
        public const string RIBBON_PAGE_PRINT_SETTINGS_L = BINDER_RESOURCE_PATH + "page_settings-l.png";
        #endregion
        #region 章タブ
        /// <summary>
        /// Chapter tab image, sharing chapter_settings with RIBBON_GROUP_CHAPTER and
        /// CHAPTER_SETTINGS.
        /// </summary>
        public const string RIBBON_CHAPTER_PRINT_SETTINGS_S = BINDER_RESOURCE_PATH + "chapter_settings-s.png";
        public const string RIBBON_CHAPTER_PRINT_SETTINGS_L = BINDER_RESOURCE_PATH + "chapter_settings-l.png";
        #endregion
        #region 原稿タブ
        /// <summary>
        /// Only the small image is defined under this name; PAGE_SEPARATE_L further down refers to
        /// the large file for the same image.
        /// </summary>
        public const string RIBBON_DIVIDE_MANUSCRIPT_S = BINDER_RESOURCE_PATH + "page_separate-s.png";
        //Lサイズアイコンなし
        #endregion
        #region 章グループ
        public const string RIBBON_NEW_CHAPTER_S       = BINDER_RESOURCE_PATH + "chapter_add-s.png";
        //Lサイズアイコンなし
        #endregion
        #region 目次グループ
        public const string RIBBON_INSERT_CONTENTS_S = BINDER_RESOURCE_PATH + "contents_add-s.png";
        //Lサイズアイコンなし
        #endregion
        #region オプショングループ
        public const string RIBBON_REDUCE_SERIAL_S = BINDER_RESOURCE_PATH + "whitespace_reduce-s.png";
        /// <summary>
        /// Pairs with RIBBON_REDUCE_SERIAL_S on the whitespace_reduce files, not the
        /// whitespace_reduce_serial files its name might suggest.
        /// </summary>
        public const string RIBBON_REDUCE_SERIAL_L = BINDER_RESOURCE_PATH + "whitespace_reduce-l.png";
        /// <summary>
        /// Small only under this name, while VARIABLE_DO_L below gives the large variable_do file.
        /// </summary>
        public const string RIBBON_SETTING_VARIABLE_S = BINDER_RESOURCE_PATH + "variable_do-s.png";
        //Lサイズアイコンなし
        #endregion
        public const string RIBBON_RESET_PRINT_SETTING_S = BINDER_RESOURCE_PATH + "printsettings_allreset-s.png";
        /// <summary>
        /// Reset-all print settings image, identical in path to PRINT_SETTINGS_RESET_S/L.
        /// </summary>
        public const string RIBBON_RESET_PRINT_SETTING_L = BINDER_RESOURCE_PATH + "printsettings_allreset-l.png";
       #endregion 
        #endregion

        #region print page panel
        #region ページ設定グループ
        #region 紙サイズ
        /// <summary>
        /// Page layout order image for the left-to-right order file.
        /// </summary>
        public const string PRINT_SETTINGS_PAGE_LAYOUT_ORDER_S = BINDER_RESOURCE_PATH + "odr_L_R-s.png";
        public const string PRINT_SETTINGS_PAGE_LAYOUT_ORDER_L = BINDER_RESOURCE_PATH + "odr_L_R-l.png";
        /// <summary>
        /// Reuses the shared checkbox constant; because both are const, the value is fixed when
        /// this assembly compiles, and a change to CHECKBOX_IMAGE_S flows into every alias on the
        /// next build.
        /// </summary>
        public const string PRINT_SETTINGS_FITPRINTABLEAREA_S = CHECKBOX_IMAGE_S;
        public const string PRINT_SETTINGS_FITPRINTABLEAREA_L = CHECKBOX_IMAGE_L;
        /// <summary>
        /// Chapter end image, using the file for the continue-to-next-chapter state.
        /// </summary>
        public const string PRINT_SETTINGS_CHAPTEREND_S = BINDER_RESOURCE_PATH + "next_chapter_continue-s.png";
        public const string PRINT_SETTINGS_CHAPTEREND_L = BINDER_RESOURCE_PATH + "next_chapter_continue-l.png";
        #endregion
        #region カラー
        /// <summary>
        /// Two-tone color image, using the red variant file.
        /// </summary>
        public const string PRINT_SETTINGS_TWOTONECOLOR_S = BINDER_RESOURCE_PATH + "2color_red-s.png";
        public const string PRINT_SETTINGS_TWOTONECOLOR_L = BINDER_RESOURCE_PATH + "2color_red-l.png";
        /// <summary>
        /// Apply-to-preview is a checkbox setting and so takes the shared checkbox images.
        /// </summary>
        public const string PRINT_SETTINGS_APPLY_PREVIEW_S = CHECKBOX_IMAGE_S;
        public const string PRINT_SETTINGS_APPLY_PREVIEW_L = CHECKBOX_IMAGE_L;
        #endregion
        #region 印刷スタイル
        /// <summary>
        /// Use-binder is likewise a checkbox option, aliasing the shared checkbox images.
        /// </summary>
        public const string PRINT_SETTINGS_USE_BINDER_S = CHECKBOX_IMAGE_S;
        public const string PRINT_SETTINGS_USE_BINDER_L = CHECKBOX_IMAGE_L;
        /// <summary>
        /// Binding location image, using the long-edge left file; the file name is spelled
        /// "longegde" and must match the resource as written.
        /// </summary>
        public const string PRINT_SETTINGS_BINDING_LOCATION_S = BINDER_RESOURCE_PATH + "bind_longegde_left-s.png";
        public const string PRINT_SETTINGS_BINDING_LOCATION_L = BINDER_RESOURCE_PATH + "bind_longegde_left-l.png";
        /// <summary>
        /// Full literal URI to the common style detail-setting image; the same literal is repeated
        /// in several other entries, so each must be edited on its own if the file moves.
        /// </summary>
        public const string PRINT_SETTINGS_BINDING_MARGIN_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_detailsetting-s.png";
        public const string PRINT_SETTINGS_BINDING_MARGIN_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_detailsetting-l.png";
        /// <summary>
        /// Saddle stitch image using the none state, and the book open image below uses the
        /// top-opening file.
        /// </summary>
        public const string PRINT_SETTINGS_SADDLE_STITCH_S = BINDER_RESOURCE_PATH + "saddle_stitch_none-s.png";
        public const string PRINT_SETTINGS_SADDLE_STITCH_L = BINDER_RESOURCE_PATH + "saddle_stitch_none-l.png";
        public const string PRINT_SETTINGS_BOOK_OPEN_S = BINDER_RESOURCE_PATH + "book_open_top-s.png";
        public const string PRINT_SETTINGS_BOOK_OPEN_L = BINDER_RESOURCE_PATH + "book_open_top-l.png";
        /// <summary>
        /// Detail booklet button shares the common detail-setting image with binding margin and
        /// other detail entries.
        /// </summary>
        public const string PRINT_SETTINGS_DETAIL_BOOKLET_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_detailsetting-s.png";
        public const string PRINT_SETTINGS_DETAIL_BOOKLET_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_detailsetting-l.png";
        #endregion
        #region 仕上げ
        /// <summary>
        /// Staple set image, using the LT1 file.
        /// </summary>
        public const string PRINT_SETTINGS_STAPLE_SET_S = BINDER_RESOURCE_PATH + "staple_set_LT1-s.png";
        public const string PRINT_SETTINGS_STAPLE_SET_L = BINDER_RESOURCE_PATH + "staple_set_LT1-l.png";
        /// <summary>
        /// Hole punch image, using the on state.
        /// </summary>
        public const string PRINT_SETTINGS_HOLE_PUNCH_S = BINDER_RESOURCE_PATH + "hole_punch_on-s.png";
        public const string PRINT_SETTINGS_HOLE_PUNCH_L = BINDER_RESOURCE_PATH + "hole_punch_on-l.png";
        /// <summary>
        /// Hold and hold pattern both point at the common style choices image as separate literals.
        /// </summary>
        public const string PRINT_SETTINGS_HOLD_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_choices-s.png";
        public const string PRINT_SETTINGS_HOLD_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_choices-l.png";
        public const string PRINT_SETTINGS_HOLD_PATTERN_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_choices-s.png";
        public const string PRINT_SETTINGS_HOLD_PATTERN_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_choices-l.png";
        #endregion
        #region 出力方法
        /// <summary>
        /// Output method has a small image only, the same sort finishing file as
        /// RIBBON_GROUP_OUTPUT_METHOD_S.
        /// </summary>
        public const string PRINT_SETTINGS_OUTPUT_METHOD_S = BINDER_RESOURCE_PATH + "finishing_sort-s.png";
        /// <summary>
        /// Both sizes are null rather than a URI, so this setting carries no image path at all,
        /// unlike its neighbours.
        /// </summary>
        public const string PRINT_SETTINGS_NUMBEROFCOPIESFOROFFSET_S = null;
        public const string PRINT_SETTINGS_NUMBEROFCOPIESFOROFFSET_L = null;
        #endregion
        #region 給紙段
        /// <summary>
        /// Paper source image pair.
        /// </summary>
        public const string PRINT_SETTINGS_PAPERSOURCE_S = BINDER_RESOURCE_PATH + "paper_source-s.png";
        public const string PRINT_SETTINGS_PAPERSOURCE_L = BINDER_RESOURCE_PATH + "paper_source-l.png";
        /// <summary>
        /// The detail paper source setting uses the insert_paper files rather than the paper_source
        /// ones.
        /// </summary>
        public const string PRINT_SETTINGS_SETTINGDETAILPAPERSOURCE_S = BINDER_RESOURCE_PATH + "insert_paper-s.png";
        public const string PRINT_SETTINGS_SETTINGDETAILPAPERSOURCE_L = BINDER_RESOURCE_PATH + "insert_paper-l.png";
        #endregion
        #region ページ詳細設定
        #region 目次の設定
        /// <summary>
        /// Index sheet custom settings management image pair.
        /// </summary>
        public const string MANAGEMENT_INDEXSHEET_CUSTOM_SETTINGS_S = BINDER_RESOURCE_PATH + "manage_indexsheet-s.png";
        public const string MANAGEMENT_INDEXSHEET_CUSTOM_SETTINGS_L = BINDER_RESOURCE_PATH + "manage_indexsheet-l.png";
        /// <summary>
        /// Security print is a checkbox option placed in the contents settings region and uses the
        /// shared checkbox images.
        /// </summary>
        public const string PRINT_SETTINGS_SECURITY_PRINT_S = CHECKBOX_IMAGE_S;
        public const string PRINT_SETTINGS_SECURITY_PRINT_L = CHECKBOX_IMAGE_L;
        #endregion
        #region ヘッダー/フッターの設定
        /// <summary>
        /// Header/footer favourite image; the create and manage entries below use their own
        /// hf_favorite_create and manage_hf files.
        /// </summary>
        public const string PRINT_SETTINGS_HEADER_FOOTER_CUSTOM_SETTINGS_S = BINDER_RESOURCE_PATH + "hf_favorite-s.png";
        public const string PRINT_SETTINGS_HEADER_FOOTER_CUSTOM_SETTINGS_L = BINDER_RESOURCE_PATH + "hf_favorite-l.png";
        public const string ADD_HEADER_FOOTER_CUSTOM_SETTINGS_S = BINDER_RESOURCE_PATH + "hf_favorite_create-s.png";
        public const string ADD_HEADER_FOOTER_CUSTOM_SETTINGS_L = BINDER_RESOURCE_PATH + "hf_favorite_create-l.png";
        public const string MANAGEMENT_HEADER_FOOTER_CUSTOM_SETTINGS_S = BINDER_RESOURCE_PATH + "manage_hf-s.png";
        public const string MANAGEMENT_HEADER_FOOTER_CUSTOM_SETTINGS_L = BINDER_RESOURCE_PATH + "manage_hf-l.png";
        /// <summary>
        /// Print page header and footer images exist in small size only.
        /// </summary>
        public const string PRINT_SETTINGS_PRINTPAGE_HEADER_S = BINDER_RESOURCE_PATH + "header_on_for_print-s.png";
        public const string PRINT_SETTINGS_PRINTPAGE_FOOTER_S = BINDER_RESOURCE_PATH + "footer_on_for_print-s.png";
        /// <summary>
        /// Both detail header/footer pairs, print page and page, resolve to the same common
        /// detail-setting files.
        /// </summary>
        public const string PRINT_SETTINGS_DETAIL_PRINTPAGE_HEADERFOOTER_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_detailsetting-s.png";
        public const string PRINT_SETTINGS_DETAIL_PRINTPAGE_HEADERFOOTER_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_detailsetting-l.png";
        public const string PRINT_SETTINGS_DETAIL_PAGE_HEADERFOOTER_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_detailsetting-s.png";
        public const string PRINT_SETTINGS_DETAIL_PAGE_HEADERFOOTER_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_detailsetting-l.png";
        #endregion
        #region 透かしの設定
        /// <summary>
        /// Watermark images back the stamp entries: on state for detail, edit for add/remove, and
        /// the manage file for management.
        /// </summary>
        public const string SETTING_DETAIL_STAMP_S = BINDER_RESOURCE_PATH + "watermark_on-s.png";
        public const string SETTING_DETAIL_STAMP_L = BINDER_RESOURCE_PATH + "watermark_on-l.png";
        public const string ADD_REMOVE_STAMP_S = BINDER_RESOURCE_PATH + "watermark_edit-s.png";
        public const string ADD_REMOVE_STAMP_L = BINDER_RESOURCE_PATH + "watermark_edit-l.png";
        public const string MANAGEMENT_STAMP_S = BINDER_RESOURCE_PATH + "manage_watermark-s.png";
        public const string MANAGEMENT_STAMP_L = BINDER_RESOURCE_PATH + "manage_watermark-l.png";
        #endregion
        #region 原稿文書
        /// <summary>
        /// Original document export and delete image pairs.
        /// </summary>
        public const string EXPORT_ORIGINAL_DOCUMENT_S = BINDER_RESOURCE_PATH + "origin_doc_export-s.png";
        public const string EXPORT_ORIGINAL_DOCUMENT_L = BINDER_RESOURCE_PATH + "origin_doc_export-l.png";
        public const string REMOVE_ORIGINAL_DOCUMENT_S = BINDER_RESOURCE_PATH + "origin_doc_delete-s.png";
        public const string REMOVE_ORIGINAL_DOCUMENT_L = BINDER_RESOURCE_PATH + "origin_doc_delete-l.png";
        #endregion
        #region 章設定
        /// <summary>
        /// Chapter expand-all and collapse-all images use chapter_open_all and chapter_close_all,
        /// followed by the rename pair.
        /// </summary>
        public const string EXPAND_ALL_CHAPTER_S = BINDER_RESOURCE_PATH + "chapter_open_all-s.png";
        public const string EXPAND_ALL_CHAPTER_L = BINDER_RESOURCE_PATH + "chapter_open_all-l.png";
        public const string UNEXPAND_ALL_CHAPTER_S = BINDER_RESOURCE_PATH + "chapter_close_all-s.png";
        public const string UNEXPAND_ALL_CHAPTER_L = BINDER_RESOURCE_PATH + "chapter_close_all-l.png";
        public const string RENAME_CHAPTER_S = BINDER_RESOURCE_PATH + "chapter_rename-s.png";
        public const string RENAME_CHAPTER_L = BINDER_RESOURCE_PATH + "chapter_rename-l.png";
        #endregion
        #endregion
        #endregion
        #region 表示タブのリボン
        /// <summary>
        /// View tab ribbon images from the Integrate assembly; VIEW_PRINT_PANEL adds the large
        /// display_settings_pane file that RIBBON_VIEW_PRINTSETTINGS lacks.
        /// </summary>
        public const string VIEW_NAVIGATION_S = INTEGRATE_RESOURCE_PATH + "display_navi_pane-s.png";
        public const string VIEW_NAVIGATION_L = INTEGRATE_RESOURCE_PATH + "display_navi_pane-l.png";
        public const string VIEW_PRINT_PANEL_S = INTEGRATE_RESOURCE_PATH + "display_settings_pane-s.png";
        public const string VIEW_PRINT_PANEL_L = INTEGRATE_RESOURCE_PATH + "display_settings_pane-l.png";
        #endregion
        #endregion
        #region ページ設定リボン
        /// <summary>
        /// Print settings reset image, the same printsettings_allreset file as
        /// RIBBON_RESET_PRINT_SETTING.
        /// </summary>
        public const string PRINT_SETTINGS_RESET_S = BINDER_RESOURCE_PATH + "printsettings_allreset-s.png";
        public const string PRINT_SETTINGS_RESET_L = BINDER_RESOURCE_PATH + "printsettings_allreset-l.png";
        #endregion
        #region ページグループリボン
        #region ページ設定
        /// <summary>
        /// Page settings command image, again the page_settings files.
        /// </summary>
        public const string PRINT_SETTINGS_PAGE_S     = BINDER_RESOURCE_PATH + "page_settings-s.png";
        public const string PRINT_SETTINGS_PAGE_L     = BINDER_RESOURCE_PATH + "page_settings-l.png";
        #endregion
        #region 設定初期化
        /// <summary>
        /// Page reset image uses page_allreset, distinct from the print settings allreset file.
        /// </summary>
        public const string PAGE_ALLRESET_S = BINDER_RESOURCE_PATH + "page_allreset-s.png";
        public const string PAGE_ALLRESET_L = BINDER_RESOURCE_PATH + "page_allreset-l.png";
        #endregion
        #endregion
        #region 章グループリボン
        #region 章設定
        /// <summary>
        /// Chapter settings image, shared with the chapter tab entries.
        /// </summary>
        public const string CHAPTER_SETTINGS_S = BINDER_RESOURCE_PATH + "chapter_settings-s.png";
        public const string CHAPTER_SETTINGS_L = BINDER_RESOURCE_PATH + "chapter_settings-l.png";
        #endregion
        #region 設定初期化
        /// <summary>
        /// Chapter reset image uses its own chapter_allreset files.
        /// </summary>
        public const string CHAPTER_ALLRESET_S = BINDER_RESOURCE_PATH + "chapter_allreset-s.png";
        public const string CHAPTER_ALLRESET_L = BINDER_RESOURCE_PATH + "chapter_allreset-l.png";
        #endregion
        #endregion
        #region 原稿グループリボン
        #region 原稿割
        /// <summary>
        /// Full small and large pair for the page separate image that RIBBON_DIVIDE_MANUSCRIPT_S
        /// uses in small size only.
        /// </summary>
        public const string PAGE_SEPARATE_S = BINDER_RESOURCE_PATH + "page_separate-s.png";
        public const string PAGE_SEPARATE_L = BINDER_RESOURCE_PATH + "page_separate-l.png";
        #endregion
        #endregion
        #region 章グループリボン
        #region 新章作成
        /// <summary>
        /// New chapter image pair; RIBBON_NEW_CHAPTER_S gives only the small file.
        /// </summary>
        public const string CHAPTER_ADD_S = BINDER_RESOURCE_PATH + "chapter_add-s.png";
        public const string CHAPTER_ADD_L = BINDER_RESOURCE_PATH + "chapter_add-l.png";
        #endregion
        #endregion
        #region 目次グループリボン
        #region 目次の設定
        /// <summary>
        /// Contents settings uses contents_settings, not the contents_add file used by the contents
        /// ribbon group.
        /// </summary>
        public const string CONTENTS_S      = BINDER_RESOURCE_PATH + "contents_settings-s.png";
        public const string CONTENTS_L      = BINDER_RESOURCE_PATH + "contents_settings-l.png";
        #endregion
        #region 目次を入れる
        /// <summary>
        /// Insert contents image pair, the same files as RIBBON_GROUP_CONTENTS.
        /// </summary>
        public const string CONTENTS_ADD_S  = BINDER_RESOURCE_PATH + "contents_add-s.png";
        public const string CONTENTS_ADD_L  = BINDER_RESOURCE_PATH + "contents_add-l.png";
        #endregion
        #region 目次更新
        /// <summary>
        /// Contents update image pair.
        /// </summary>
        public const string CONTENTS_UPDATE_S = BINDER_RESOURCE_PATH + "contents_update-s.png";
        public const string CONTENTS_UPDATE_L = BINDER_RESOURCE_PATH + "contents_update-l.png";
        #endregion
        #region 目次編集
        /// <summary>
        /// Contents edit image pair.
        /// </summary>
        public const string CONTENTS_EDIT_S = BINDER_RESOURCE_PATH + "contents_edit-s.png";
        public const string CONTENTS_EDIT_L = BINDER_RESOURCE_PATH + "contents_edit-l.png";
        #endregion
        #endregion
        #region オプショングループリボン
        #region マージン削減
        /// <summary>
        /// Margin reduction command uses the whitespace_reduce_serial files, which differ from the
        /// whitespace_reduce files of the option group and RIBBON_REDUCE_SERIAL.
        /// </summary>
        public const string WHITESPACE_REDUCE_S = BINDER_RESOURCE_PATH + "whitespace_reduce_serial-s.png";
        public const string WHITESPACE_REDUCE_L = BINDER_RESOURCE_PATH + "whitespace_reduce_serial-l.png";
        #endregion
        #region 四辺余白
        /// <summary>
        /// Four-side margin image pair.
        /// </summary>
        public const string WHITESPACE_OUTSIDE_S = BINDER_RESOURCE_PATH + "whitespace_outside-s.png";
        public const string WHITESPACE_OUTSIDE_L = BINDER_RESOURCE_PATH + "whitespace_outside-l.png";
        #endregion
        #region 変数処理
        /// <summary>
        /// Variable processing image pair, the large half of which has no RIBBON_ counterpart.
        /// </summary>
        public const string VARIABLE_DO_S = BINDER_RESOURCE_PATH + "variable_do-s.png";
        public const string VARIABLE_DO_L = BINDER_RESOURCE_PATH + "variable_do-l.png";
        #endregion
        #endregion

        #region print page settings
        #region print option
        /// <summary>
        /// Output settings detail button, using the common detail-setting literal URIs.
        /// </summary>
        public const string PRINT_SETTINGS_OUTPUTSETTINGS_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_detailsetting-s.png";
        public const string PRINT_SETTINGS_OUTPUTSETTINGS_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_detailsetting-l.png";
        #endregion

        #region page setting
        #region printer setting
        /// <summary>
        /// Scale-to-print-area is a checkbox option aliasing the shared checkbox images.
        /// </summary>
        public const string PRINT_SETTINGS_SCALE_ACCORDING_PRINTAREA_S = CHECKBOX_IMAGE_S;
        public const string PRINT_SETTINGS_SCALE_ACCORDING_PRINTAREA_L = CHECKBOX_IMAGE_L;
        /// <summary>
        /// Print area detail button, again the common detail-setting files.
        /// </summary>
        public const string PRINT_SETTINGS_PRINTAREA_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_detailsetting-s.png";
        public const string PRINT_SETTINGS_PRINTAREA_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_detailsetting-l.png";
        /// <summary>
        /// Border line image in the linetype subfolder. Its file name ends in "_s" rather than the
        /// "-s" used elsewhere and must be written exactly as the resource is named; only a small
        /// entry exists.
        /// </summary>
        public const string PRINT_SETTINGS_BORDERLINE_S = BINDER_RESOURCE_PATH + "linetype/linetype_solidfine_s.png";
        #endregion
        #region header/footer setting
        /// <summary>
        /// First page/last page detail button, using the same common detail-setting files.
        /// </summary>
        public const string PRINT_SETTINGS_FIRSTPAGE_LASTPAGE_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_detailsetting-s.png";
        public const string PRINT_SETTINGS_FIRSTPAGE_LASTPAGE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_detailsetting-l.png";
        #endregion
        #endregion
        #region template warning image
        /// <summary>
        /// テンプレートワーニング画像（利用非推奨）
        /// </summary>
        public const string TEMPLATE_DONOT_USE = BINDER_RESOURCE_PATH + "other/template_donot_use.png";

        /// <summary>
        /// テンプレートワーニング画像（要警告）
        /// </summary>
        public const string TEMPLATE_WARNING = BINDER_RESOURCE_PATH + "other/template_warning.png";
        #endregion
        #endregion
    }
}
