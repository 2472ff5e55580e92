/*
 * Abstract base for ribbon tab view models. It holds a static catalogue of ribbon control
 * descriptors, per-tab state (view, tab id, visibility and resource dictionary) and the ICommand
 * properties the ribbon binds to. The catalogue is a set of static per-tab lists that
 * RibbonControlDataList merges into one shared list on its first read, adding the fax library
 * entries only when CDtBrowserCheckUtility.IsJapanSpecification() returns true. Every command
 * property lazily creates one CDtRelayCommand whose execute and can-execute methods forward a
 * DtCommandId to OwnerViewModel.CommandPublisher. Subclasses supply RibbonGroupList, and View or
 * SetRibbonTabResource must be set before RibbonTabResource is first read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Collections.ObjectModel;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;
using System.Drawing;
using System.Windows;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.CommonUI.ToolBarDialog;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;

namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>
    /// ViewModel of Ribbon TabContol
    /// </summary>
    public abstract class CDtRibbonTabViewModelBase : CDtUIViewModelBase, IDtRibbonTabViewModel
    {
        /* Member */
        #region メンバー変数

        /// <summary>
        /// ViewModel が担当するViewのインスタンスを格納します。
        /// </summary>
        private System.Windows.Controls.Control m_view;
        /// <summary>
        /// Backing store for RibbonTabID. It starts as null and the class never checks or changes
        /// it, so the property returns whatever a caller last assigned.
        /// </summary>
        private string _ribbonTabID;

        #region リソース

        /// <summary>
        /// Cached resource dictionary returned by RibbonTabResource. SetRibbonTabResource fills it
        /// explicitly. Otherwise the first read fills it from View.Resources while it is still
        /// null. Once it is non-null, it is reused as is.
        /// </summary>
        private System.Windows.ResourceDictionary m_ribbonTabResource;

        #endregion

        #region コントロール

        // Button
        private string m_pdfApplicationOpenMenuItemHeader;
        /// <summary>
        /// Cached button label. Like the menu item header above it, it stays null until its
        /// property is first read, and then holds the string the helper built from two resource
        /// keys.
        /// </summary>
        private string m_pdfApplicationOpenButtonHeader;
        /// <summary>
        /// Cached tooltip title, filled on the first read of PdfApplicationOpenToolTipTitle.
        /// </summary>
        private string m_pdfApplicationOpenToolTipTitle;
        /// <summary>
        /// Cached tooltip description. Null means not yet computed. A non-null result is never
        /// recomputed, so whatever the helper returned on the first read is kept for the life of
        /// this instance, even if a later call would return something else.
        /// </summary>
        private string m_pdfApplicationOpenToolTipDescription;

        #endregion

        #region コマンド

        /// <summary>
        /// Backing fields for the command properties below. Each starts null and is assigned only
        /// by its own property getter, so after the first read every binding receives the same
        /// ICommand instance.
        /// </summary>
        private ICommand m_renameStartCommand;

        /// <summary>
        /// Backing field for SearchCommand, whose handlers forward DtFunc_Search together with the
        /// caller's parameter.
        /// </summary>
        private ICommand m_earchCommand;

        /// <summary>
        /// Backing fields for the two mail commands. Neither handler pair passes the binding
        /// parameter to the publisher.
        /// </summary>
        private ICommand m_itemMailCommand;
        /// <summary>
        /// Kept separate from m_itemMailCommand because the shortcut variant forwards its own
        /// DtFunc_ExecuteMailShortcut id.
        /// </summary>
        private ICommand m_itemMailShortcutCommand;

        /// <summary>
        /// Page-level edit commands for extract, copy and delete, each created lazily by its
        /// matching property.
        /// </summary>
        private ICommand m_pageExtractCommand;
        private ICommand m_pdfCopyCommand;
        private ICommand m_pdfDeleteCommand;
        /// <summary>
        /// Conversion commands for TIFF, JPEG, Word and Excel, followed by three PDF variants. Each
        /// one maps to its own DtFunc_ExecuteConvert id.
        /// </summary>
        private ICommand m_tiffConvertCommand;
        private ICommand m_jpegConvertCommand;
        private ICommand m_wordConvertCommand;
        private ICommand m_excelConvertCommand;
        private ICommand m_highCompressionPdfConvertCommand;
        private ICommand m_searchablePdfConvertCommand;
        private ICommand m_passwordPdfConvertCommand;

        /// <summary>
        /// Rotation commands for the selected pages. The all-pages group below uses separate
        /// DtFunc_AllPagesRotate ids.
        /// </summary>
        private ICommand m_pagesRotateLeftCommand;
        private ICommand m_pagesRotate180Command;
        private ICommand m_pagesRotateRightCommand;

        /// <summary>
        /// Rotation commands for every page, mapped to the DtFunc_AllPagesRotate ids.
        /// </summary>
        private ICommand m_allPagesRotateLeftCommand;
        private ICommand m_allPagesRotate180Command;
        private ICommand m_allPagesRotateRightCommand;

        /// <summary>
        /// Preview edit start and end commands. The end command's handlers build a
        /// CDtPreviewEditArgs from Status instead of forwarding the binding parameter.
        /// </summary>
        private ICommand m_previewEditStartCommand;
        private ICommand m_previewEditCommand;

        /// <summary>
        /// Undo and redo of PDF edits, forwarded as DtFunc_PdfEditUndo and DtFunc_PdfEditRedo.
        /// </summary>
        private ICommand m_pdfEditUndoCommand;
        private ICommand m_pdfEditRedoCommand;

        /// <summary>
        /// Page export and document import commands.
        /// </summary>
        private ICommand m_pagesExportCommand;
        private ICommand m_itemImportCommand;

        /// <summary>
        /// Scan and scan-settings commands. Unlike most commands here, they use the ScanExec and
        /// ScannerSetting ids rather than a DtFunc_ id.
        /// </summary>
        private ICommand m_itemScanCommand;
        private ICommand m_settingScanCommand;

        /// <summary>
        /// Hot folder setting command, forwarded as HotFolderSetting.
        /// </summary>
        private ICommand m_hotFolderSettingCommand;

        /// <summary>
        /// Commands that show the manual and the online manual, forwarded as
        /// DtFunc_ManualPortalShow and DtFunc_OnlineManualPortalShow.
        /// </summary>
        private ICommand m_manualPortalShowCommand;
        private ICommand m_onlineManualPortalShowCommand;

        #endregion

        #endregion

        /* BindProperty */
        #region プロパティ

        public abstract System.Collections.ObjectModel.ObservableCollection<System.Windows.Controls.Ribbon.RibbonGroup> RibbonGroupList { get; }

        #endregion

        /* Static Member */
        #region Static メンバー変数

        private static List<CDtRibbonControlData> s_ribbonControlDataList = null;
        /// <summary>
        /// Home tab entries. Each holds a control id, a label resource key, a pack URI for its
        /// small icon, the control type and the customize type. Buttons here use CustomizeAndQAT and
        /// groups use Customize. Some EDIT_ ids sit in this list as well.
        /// </summary>
        private static readonly List<CDtRibbonControlData> s_ribbonHomeTabControlDataList = new List<CDtRibbonControlData>()
        {
            new CDtRibbonControlData("HOME_RIBBONTAB_PASTE_BUTTON", "GL_RIB_2000_1001", "pack://application:,,,/elroVo.CommonUI.Style;component/Image/paste-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("HOME_RIBBONTAB_COPY_BUTTON", "GL_RIB_2000_1002", "pack://application:,,,/elroVo.CommonUI.Style;component/Image/copy-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("HOME_RIBBONTAB_CUT_BUTTON", "GL_RIB_2000_1003", "pack://application:,,,/elroVo.CommonUI.Style;component/Image/cut-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("HOME_RIBBONTAB_DUPLICATE_BUTTON", "GL_RIB_2000_1004", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/duplicate-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("HOME_RIBBONTAB_CLIPBOARD_GROUP", "GL_RIB_2000_1000", "pack://application:,,,/elroVo.CommonUI.Style;component/Image/paste-s.png", DtControlType.Group, DtCustomizeType.Customize),
            new CDtRibbonControlData("HOME_RIBBONTAB_DELETE_BUTTON", "GL_RIB_2000_1006", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/organize_delete-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("HOME_RIBBONTAB_RENAME_BUTTON", "GL_RIB_2000_1007", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/organize_rename-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("HOME_RIBBONTAB_ORGANIZE_GROUP", "GL_RIB_2000_1005", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/organize-s.png", DtControlType.Group, DtCustomizeType.Customize),
            new CDtRibbonControlData("HOME_RIBBONTAB_OPEN_PRINT_PREVIEW_BUTTON", "GL_RIB_2000_1019", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/open_print_preview-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("HOME_RIBBONTAB_OPEN_ANNOTATION_BUTTON", "GL_RIB_2000_1020", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/open_annotation-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("HOME_RIBBONTAB_OPEN_GROUP", "GL_RIB_2000_1017", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/open_open-s.png", DtControlType.Group, DtCustomizeType.Customize),
            new CDtRibbonControlData("EDIT_RIBBONTAB_PDF_SPLIT_BUTTON", "GL_RIB_2000_1033", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_pdf-s.png",DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("EDIT_RIBBONTAB_PDF_SPLIT_BUTTON_MENUITEM", "GL_RIB_2000_1034", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_pdf-s.png",DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("EDIT_RIBBONTAB_SINGLE_SPLIT_BUTTON_MENUITEM", "GL_RIB_2000_1035", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_single_pdf-s.png",DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("EDIT_RIBBONTAB_SET_DETAILS_SPLIT_BUTTON_MENUITEM", "GL_RIB_2000_1036", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_set_details_pdf-s.png",DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("EDIT_RIBBONTAB_TIFF_BUTTON", "GL_RIB_2000_1037", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_tiff-s.png",DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("HOME_RIBBONTAB_CONVERT_GROUP", "GL_RIB_2000_1032", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_pdf-s.png", DtControlType.Group, DtCustomizeType.Customize),
            new CDtRibbonControlData("EDIT_RIBBONTAB_JPEG_BUTTON", "GL_RIB_2000_1119", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_jpeg-s.png",DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("EDIT_RIBBONTAB_WORD_BUTTON", "GL_RIB_2000_1122", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_word-s.png",DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("EDIT_RIBBONTAB_EXCEL_BUTTON", "GL_RIB_2000_1123", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_excel-s.png",DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("HOME_RIBBONTAB_PURPOSE_GROUP", "GL_RIB_2000_1130", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_purpose_pdf-s.png", DtControlType.Group, DtCustomizeType.Customize),
            new CDtRibbonControlData("HOME_RIBBONTAB_CONVERT_HIGH_COMPRESSION_PDF_BUTTON", "GL_RIB_2000_1129", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_high_compression_pdf-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("HOME_RIBBONTAB_CONVERT_SPDF_BUTTON", "GL_RIB_2000_1127", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_spdf-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("HOME_RIBBONTAB_CONVERT_PASSWORD_PDF_BUTTON", "GL_RIB_2000_1128", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/convert_password_pdf-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("EDIT_RIBBONTAB_SEPARATE_SINGLE_PAGE_MENUITEM", "GL_RIB_2000_1027",  "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/pdf_separate_single_page-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("EDIT_RIBBONTAB_SEPARATE_SELECTED_PAGE_MENUITEM", "GL_RIB_2000_1026", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/pdf_separate_selected_page-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("EDIT_RIBBONTAB_REVERSE_PAGE_ORDER_BUTTON", "GL_RIB_2000_1028", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/pdf_reverse_page_order-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("EDIT_RIBBONTAB_PAGE_EXTRACT_BUTTON", "GL_RIB_2000_1029", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/pdf_page_extract-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("EDIT_RIBBONTAB_PAGE_DUPLICATE_BUTTON", "GL_RIB_2000_1030", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/pdf_page_duplicate-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("EDIT_RIBBONTAB_PAGE_DELETE_BUTTON", "GL_RIB_2000_1031", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/pdf_page_delete-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("EDIT_RIBBONTAB_PAGE_ROTATE_BUTTON", "GL_RIB_2000_1102", "pack://application:,,,/elroVo.CommonUI.Style;component/Image/page_rotate_left-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("EDIT_RIBBONTAB_PAGE_ROTATE_LEFT_BUTTON", "GL_RIB_2000_1103", "pack://application:,,,/elroVo.CommonUI.Style;component/Image/page_rotate_left-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("EDIT_RIBBONTAB_PAGE_ROTATE_180_BUTTON", "GL_RIB_2000_1104", "pack://application:,,,/elroVo.CommonUI.Style;component/Image/page_rotate_180-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("EDIT_RIBBONTAB_PAGE_ROTATE_RIGHT_BUTTON", "GL_RIB_2000_1105", "pack://application:,,,/elroVo.CommonUI.Style;component/Image/page_rotate_right-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("EDIT_RIBBONTAB_ALLPAGE_ROTATE_BUTTON", "GL_RIB_2000_1110", "pack://application:,,,/elroVo.CommonUI.Style;component/Image/page_rotate_left_all-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("EDIT_RIBBONTAB_ALLPAGE_ROTATE_LEFT_BUTTON", "GL_RIB_2000_1111", "pack://application:,,,/elroVo.CommonUI.Style;component/Image/page_rotate_left_all-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("EDIT_RIBBONTAB_ALLPAGE_ROTATE_180_BUTTON", "GL_RIB_2000_1112", "pack://application:,,,/elroVo.CommonUI.Style;component/Image/page_rotate_180_all-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("EDIT_RIBBONTAB_ALLPAGE_ROTATE_RIGHT_BUTTON", "GL_RIB_2000_1113", "pack://application:,,,/elroVo.CommonUI.Style;component/Image/page_rotate_right_all-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("PREVIEW_PAGES_EXPORT_BUTTON", "GL_RIB_2000_1108", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/export_page-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("PREVIEW_EDIT_START_BUTTON", "GL_RIB_2000_1106", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/preview_edit_start-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("HOME_RIBBONTAB_EDIT_GROUP", "GL_RIB_2000_1024", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/pdf-s.png", DtControlType.Group, DtCustomizeType.Customize)
         };
        /// <summary>
        /// Fax tab entries. These groups use None rather than Customize. The folder
        /// monitoring button keeps a HOME_ id although it belongs to this list.
        /// </summary>
        private static readonly List<CDtRibbonControlData> s_ribbonFaxTabControlDataList = new List<CDtRibbonControlData>()
        {
            new CDtRibbonControlData("HOME_RIBBONTAB_SELECT_FOLDER_MONITORING_BUTTON", "GL_RIB_2000_1306", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/monitor_select_folder-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("FAX_RIBBONTAB_RECEIVE_GROUP", "GL_RIB_2000_1325", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/fax_receive-s.png", DtControlType.Group, DtCustomizeType.None),
            new CDtRibbonControlData("FAX_RIBBONTAB_EDIT_GROUP", "GL_RIB_2000_1326", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/fax_edit-s.png", DtControlType.Group, DtCustomizeType.None),
            new CDtRibbonControlData("FAX_RIBBONTAB_TRANSMIT_GROUP", "GL_RIB_2000_1327", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/fax_send-s.png", DtControlType.Group, DtCustomizeType.None)

        };
        /// <summary>
        /// Print document tab entries. The new folder button keeps a HOME_ id, and both groups use
        /// None.
        /// </summary>
        private static readonly List<CDtRibbonControlData> s_ribbonPrintDocumentTabControlDataList = new List<CDtRibbonControlData>()
        {
            new CDtRibbonControlData("HOME_RIBBONTAB_NEW_FOLDER_BUTTON", "GL_RIB_2000_1008", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/organize_new_folder-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("PRINT_DOCUMENT_RIBBONTAB_CREATE_DOCUMENT_GROUP", "GL_RIB_2000_1328", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/transactions_edit-s.png", DtControlType.Group, DtCustomizeType.None),
            new CDtRibbonControlData("PRINT_DOCUMENT_RIBBONTAB_PRINT_GROUP", "GL_RIB_2000_1329", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/transactions_print-s.png", DtControlType.Group, DtCustomizeType.None)

        };
        /// <summary>
        /// Share library tab entries: connection, category search, checkout, manage and folder
        /// groups with their buttons. Only the category search group uses None.
        /// </summary>
        private static readonly List<CDtRibbonControlData> s_ribbonShareLibraryTabControlDataList = new List<CDtRibbonControlData>()
        {
            new CDtRibbonControlData("SHARELIBRARY_RIBBONTAB_LIBRARY_CONNECT_BUTTON", "GL_RIB_2000_1061", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/connection_library_connect-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("SHARELIBRARY_RIBBONTAB_LIBRARY_DISCONNECT_BUTTON", "GL_RIB_2000_1062", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/connection_library_disconnect-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("SHARELIBRARY_RIBBONTAB_CONNECTION_GROUP", "GL_RIB_2000_1060", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/connection_library_connect-s.png", DtControlType.Group, DtCustomizeType.Customize),
            new CDtRibbonControlData("SHARELIBRARY_RIBBONTAB_SHOW_CATEGORY_SEARCH_DIALOG_BUTTON", "GL_RIB_2000_1125", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/show_category_search_dialog-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("SHARELIBRARY_RIBBONTAB_SHOW_CATEGORY_SEARCH_DIALOG_GROUP", "GL_RIB_2000_1126", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/show_category_search_dialog-s.png", DtControlType.Group, DtCustomizeType.None),
            new CDtRibbonControlData("SHARELIBRARY_RIBBONTAB_CHECKOUT_SPLIT_BUTTON", "GL_RIB_2000_1064", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/checkout_checkout-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("SHARELIBRARY_RIBBONTAB_DOCUMENT_CHECKOUT_MENUITEM", "GL_RIB_2000_1065", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/checkout_document_checkout-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("SHARELIBRARY_RIBBONTAB_DOCUMENT_CHECKOUT_CANCEL_MENUITEM", "GL_RIB_2000_1066", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/checkout_document_checkout_cancel-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("SHARELIBRARY_RIBBONTAB_CHECKIN_BUTTON", "GL_RIB_2000_1067", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/checkout_checkin-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("SHARELIBRARY_RIBBONTAB_DOCUMENT_UPLOAD_BUTTON", "GL_RIB_2000_1068", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/checkout_document_upload-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("SHARELIBRARY_RIBBONTAB_CHECKOUT_GROUP", "GL_RIB_2000_1063", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/checkout_checkout-s.png", DtControlType.Group, DtCustomizeType.Customize),
            new CDtRibbonControlData("SHARELIBRARY_RIBBONTAB_VERSION_LIST_BUTTON", "GL_RIB_2000_1070", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/manage_version_list-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("SHARELIBRARY_RIBBONTAB_MANAGE_GROUP", "GL_RIB_2000_1069", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/manage_version_list-s.png", DtControlType.Group, DtCustomizeType.Customize),
            new CDtRibbonControlData("SHARELIBRARY_RIBBONTAB_CHECKOUT_FOLDER_EMPTY_BUTTON", "GL_RIB_2000_1073", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/folder_checkout_folder_empty-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("SHARELIBRARY_RIBBONTAB_FOLDER_GROUP", "GL_RIB_2000_1071", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/folder_checkout_folder_empty-s.png", DtControlType.Group, DtCustomizeType.Customize)

        };
        /// <summary>
        /// Recycle bin tab entries: two CustomizeAndQAT buttons, then the group that holds them,
        /// which uses Customize. As with every list here, the descriptors keep their order when
        /// appended to RibbonControlDataList.
        /// </summary>
        private static readonly List<CDtRibbonControlData> s_ribbonRecycleBinTabControlDataList = new List<CDtRibbonControlData>()
        {
            new CDtRibbonControlData("RECYCLEBIN_RIBBONTAB_EMPTY_BUTTON", "GL_RIB_2000_1058", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/recyclebin_empty-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("RECYCLEBIN_RIBBONTAB_RESTORE_BUTTON", "GL_RIB_2000_1059", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/recyclebin_restore-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("RECYCLEBIN_RIBBONTAB_RECYCLEBIN_GROUP", "GL_RIB_2000_1057", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/recyclebin_empty-s.png", DtControlType.Group, DtCustomizeType.Customize)

        };
        /// <summary>
        /// Category recycle bin tab entries. Both groups use None.
        /// </summary>
        private static readonly List<CDtRibbonControlData> s_ribbonCategoryRecycleBinTabControlDataList = new List<CDtRibbonControlData>()
        {
            new CDtRibbonControlData("CATEGORY_RECYCLEBIN_RIBBONTAB_RECYCLEBIN_GROUP", "GL_RIB_2000_1124", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/category_recyclebin-s.png", DtControlType.Group, DtCustomizeType.None),
            new CDtRibbonControlData("CATEGORY_RECYCLEBIN_RIBBONTAB_FILTER_BUTTON", "GL_RIB_2000_1120", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/recyclebin_filter-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("CATEGORY_RECYCLEBIN_RIBBONTAB_FILTER_GROUP", "GL_RIB_2000_1121", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/recyclebin_filter-s.png", DtControlType.Group, DtCustomizeType.None)
        };
        /// <summary>
        /// Fax library tab entries. Each set of buttons (resend, history, filter, repair) is
        /// followed by its group. This is the only list RibbonControlDataList adds conditionally,
        /// so these ids are missing from the merged list unless IsJapanSpecification() returned
        /// true when that list was built.
        /// </summary>
        private static readonly List<CDtRibbonControlData> s_ribbonFaxLibraryTabControlDataList = new List<CDtRibbonControlData>()
        {
            new CDtRibbonControlData("FAXLIBRARY_RIBBONTAB_RESEND_FAX_BUTTON", "GL_RIB_2000_1075", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/resend_fax-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("FAXLIBRARY_RIBBONTAB_RESEND_GROUP", "GL_RIB_2000_1074", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/resend_fax-s.png", DtControlType.Group, DtCustomizeType.Customize),
            new CDtRibbonControlData("FAXLIBRARY_RIBBONTAB_HISTORY_DESTINATIONLIST_BUTTON", "GL_RIB_2000_1077", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/history_destinationlist-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("FAXLIBRARY_RIBBONTAB_HISTORY_TOTAL_BUTTON", "GL_RIB_2000_1078", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/history_total-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("FAXLIBRARY_RIBBONTAB_HISTORY_GROUP", "GL_RIB_2000_1076", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/history-s.png", DtControlType.Group, DtCustomizeType.Customize),
            new CDtRibbonControlData("FAXLIBRARY_RIBBONTAB_FILTER_ADD_BUTTON", "GL_RIB_2000_1080", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/filter_add-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("FAXLIBRARY_RIBBONTAB_FILTER_EDIT_BUTTON", "GL_RIB_2000_1081", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/filter_edit-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("FAXLIBRARY_RIBBONTAB_FILTER_DELETE_BUTTON", "GL_RIB_2000_1082", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/filter_delete-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("FAXLIBRARY_RIBBONTAB_FILTER_GROUP", "GL_RIB_2000_1079", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/filter-s.png", DtControlType.Group, DtCustomizeType.Customize),
            new CDtRibbonControlData("FAXLIBRARY_RIBBONTAB_REPAIR_BUTTON", "GL_RIB_2000_1089", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/database_crawl-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("FAXLIBRARY_RIBBONTAB_REPAIR_GROUP", "GL_RIB_2000_1088", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/database_crawl-s.png", DtControlType.Group, DtCustomizeType.Customize)

        };
        /// <summary>
        /// My tray tab entries: a single CustomizeAndQAT button and no group descriptor.
        /// </summary>
        private static readonly List<CDtRibbonControlData> s_ribbonMyTrayTabControlDataList = new List<CDtRibbonControlData>()
        {
            new CDtRibbonControlData("MYTRAY_RIBBONTAB_EDIT_COMMENT_BUTTON", "GL_RIB_2000_1084", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/mytray_edit-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT)

        };
        /// <summary>
        /// Search tab entries: one menu button and no group descriptor.
        /// </summary>
        private static readonly List<CDtRibbonControlData> s_ribbonSearchTabControlDataList = new List<CDtRibbonControlData>()
        {
            new CDtRibbonControlData("SEARCH_RIBBONTAB_PROPERTY_MENUBUTTON", "GL_RIB_2000_1118", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/search_property-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT)
        };
        /// <summary>
        /// Controls kept in no single tab list. PREVIEW_EDIT_BUTTON is the only button in any list
        /// that uses None.
        /// </summary>
        private static readonly List<CDtRibbonControlData> s_ribbonOtherControlDataList = new List<CDtRibbonControlData>()
        {
            new CDtRibbonControlData("HOME_RIBBONTAB_FOLDER_COLOR_CHANGE_BUTTON", "GL_RIB_2000_1009", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/organize_folder_color_change-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("HOME_RIBBONTAB_SHORTCUT_BUTTON", "GL_RIB_2000_1010", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/organize_shortcut-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("HOME_RIBBONTAB_PROPERTY_BUTTON", "GL_RIB_2000_1012", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/property_property-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("HOME_RIBBONTAB_PROPERTY_UNDO_BUTTON", "GL_RIB_2000_1013", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/property_undo-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("HOME_RIBBONTAB_MEMO_SPLIT_BUTTON", "GL_RIB_2000_1014", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/property_memo-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("HOME_RIBBONTAB_MEMO_EDIT_MENUITEM", "GL_RIB_2000_1015", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/property_memo_edit-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("HOME_RIBBONTAB_MEMO_DELETE_MENUITEM", "GL_RIB_2000_1016", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/property_memo_delete-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("HOME_RIBBONTAB_OPEN_SPLIT_BUTTON", "GL_RIB_2000_1018", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/open_open-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("HOME_RIBBONTAB_OPEN_MENUITEM", "GL_RIB_2000_1500", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/open_open-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("HOME_RIBBONTAB_READ_ONLY_MENUITEM", "GL_RIB_2000_1501", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/open_read_only-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("HOME_RIBBONTAB_ACROBAT_READER_MENUITEM", string.Empty, "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/open_default_application-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("HOME_RIBBONTAB_SEARCH_BUTTON", "GL_RIB_2000_1022", "pack://application:,,,/elroVo.CommonUI.Style;component/Image/text_do_search-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("HOME_RIBBONTAB_SELECT_ALL_BUTTON", "GL_RIB_2000_1023", "pack://application:,,,/elroVo.CommonUI.Style;component/Image/select_all-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("HOME_RIBBONTAB_SHORTCUT_ATTACH_BUTTON", "GL_RIB_2000_1303", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/export_shortcut_attach-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("HOME_RIBBONTAB_DOCUMENT_PREVIOUS_BUTTON", "GL_RIB_2000_1304", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/select_document_previous-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("HOME_RIBBONTAB_DOCUMENT_NEXT_BUTTON", "GL_RIB_2000_1305", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/select_document_next-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("DISPLAY_RIBBONTAB_NAVIGATION_BUTTON", "GL_RIB_2000_1039", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/layout_navigation-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("DISPLAY_RIBBONTAB_PREVIEW_BUTTON", "GL_RIB_2000_1040", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/layout_preview-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("DISPLAY_RIBBONTAB_PROPERTY_BUTTON", "GL_RIB_2000_1041", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/layout_property-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("DISPLAY_RIBBONTAB_OUTPUT_SPLIT_BUTTON", "GL_RIB_2000_1042", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/layout_output-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("DISPLAY_RIBBONTAB_OUTPUT_LARGE_MENUITEM", "GL_RIB_2000_1085", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/layout_output_large-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("DISPLAY_RIBBONTAB_OUTPUT_SMALL_MENUITEM", "GL_RIB_2000_1086", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/layout_output_small-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("DISPLAY_RIBBONTAB_LAYOUT_GROUP", "GL_RIB_2000_1038", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/layout-s.png", DtControlType.Group, DtCustomizeType.Customize),
            new CDtRibbonControlData("FILELISTTYPE_SPLIT_BUTTON","GL_RIB_2000_1043","pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/view_list-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("DISPLAY_RIBBONTAB_THUMBNAIL_LARGE_BUTTON", "GL_RIB_2000_1044", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/view_thumbnail_large-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("DISPLAY_RIBBONTAB_THUMBNAIL_MEDIUM_BUTTON", "GL_RIB_2000_1045", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/view_thumbnail_medium-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("DISPLAY_RIBBONTAB_THUMBNAIL_SMALL_BUTTON", "GL_RIB_2000_1046", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/view_thumbnail_small-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("DISPLAY_RIBBONTAB_LIST_BUTTON", "GL_RIB_2000_1047", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/view_list-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("DISPLAY_RIBBONTAB_SORT_MENU_BUTTON", "GL_RIB_2000_1049", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/order_sort-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("DISPLAY_RIBBONTAB_CHOOSE_DETAILS_MENUITEM", "GL_RIB_2000_1056", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/order_choose_details-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("OTHERS_RIBBONTAB_READ_BUTTON", "GL_RIB_2000_1320", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/highlight_on-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("OTHERS_RIBBONTAB_UNREAD_BUTTON", "GL_RIB_2000_1321", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/highlight_off-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("OTHERS_RIBBONTAB_CONVERT_ANNOTATIONS_TO_NEW_VERSION_BUTTON", "GL_RIB_2000_1322", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/annotation_renew-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("PREVIEW_EDIT_BUTTON", "GL_RIB_2000_1114", "pack://application:,,,/elroVo.CommonUI.Style;component/Image/modal_close-s.png", DtControlType.Control, DtCustomizeType.None),
            new CDtRibbonControlData("HOME_RIBBONTAB_SETTING_FOLDER_AUTOEXECUTION_BUTTON", "GL_RIB_2000_1307", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/autorun_s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT)
        };
        /// <summary>
        /// Application menu entries. Their label keys use the GL_RAM_ prefix rather than GL_RIB_,
        /// and every entry is a CustomizeAndQAT control. This list is appended last, so its
        /// descriptors end the merged list.
        /// </summary>
        private static readonly List<CDtRibbonControlData> s_ribbonApplicationMenuControlDataList = new List<CDtRibbonControlData>()
        {
            new CDtRibbonControlData("APPLICATION_MENU_IMPORT_BUTTON", "GL_RAM_0000_1101", "pack://application:,,,/elroVo.CommonUI.Style;component/Image/import-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("APPLICATION_MENU_EXPORT_BUTTON", "GL_RAM_0000_1102", "pack://application:,,,/elroVo.CommonUI.Style;component/Image/export-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("APPLICATION_MENU_SCAN_SPRIT_BUTTON", "GL_RAM_0000_1103", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/scan-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("APPLICATION_MENU_SCAN_SCAN_MENUITEM", "GL_RAM_0000_1104", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/scan-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("APPLICATION_MENU_SETTING_SCAN_MENUITEM", "GL_RAM_0000_1105", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/scan_setting_scan-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("APPLICATION_MENU_PRINT_BUTTON", "GL_RAM_0000_1106", "pack://application:,,,/elroVo.CommonUI.Style;component/Image/print-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("APPLICATION_MENU_MANAGE_LIBRARY_BUTTON", "GL_RAM_0000_1107", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/manage_library-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("APPLICATION_MENU_HOT_FOLDER_LIST_BUTTON", "GL_RAM_0000_1134", "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/tool_hot_folder_list-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("APPLICATION_MENU_MANUAL_BUTTON", "GL_RAM_0000_1142", "pack://application:,,,/elroVo.CommonUI.Style;component/Image/manual-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT),
            new CDtRibbonControlData("APPLICATION_MENU_ONLINE_MANUAL_BUTTON", "GL_RAM_0000_1143", "pack://application:,,,/elroVo.CommonUI.Style;component/Image/online_manual-s.png", DtControlType.Control, DtCustomizeType.CustomizeAndQAT)
        };

        #endregion

        /* Static PublicMember */
        #region Static パブリックメンバー変数

        internal static List<CDtRibbonControlData> RibbonControlDataList
        {
            // Builds the merged list once and then returns the same List instance on every read,
            // so a change any caller makes to it is seen by all later readers.
            get
            {
                // Null marks the list as not yet built. After this branch runs once, the field
                // stays non-null, because nothing else in the class assigns it.
                if (s_ribbonControlDataList == null)
                {
                    // A fresh list is created so the static per-tab lists stay unchanged while
                    // their contents are appended here.
                    s_ribbonControlDataList = new List<CDtRibbonControlData>();
                    // Append order sets the order of the merged list. For example,
                    // HOME_RIBBONTAB_PASTE_BUTTON becomes element zero, and the home tab's last
                    // entry, HOME_RIBBONTAB_EDIT_GROUP, is followed directly by
                    // HOME_RIBBONTAB_SELECT_FOLDER_MONITORING_BUTTON from the fax tab list.
                    s_ribbonControlDataList.AddRange(s_ribbonHomeTabControlDataList);
                    // Fax tab descriptors follow the home tab ones, including the folder
                    // monitoring button that carries a HOME_ id.
                    s_ribbonControlDataList.AddRange(s_ribbonFaxTabControlDataList);
                    // Print document entries come next, starting with the new folder button.
                    s_ribbonControlDataList.AddRange(s_ribbonPrintDocumentTabControlDataList);
                    // Share library entries, the longest list after the home tab and the
                    // other-controls list.
                    s_ribbonControlDataList.AddRange(s_ribbonShareLibraryTabControlDataList);
                    // Recycle bin button and group descriptors.
                    s_ribbonControlDataList.AddRange(s_ribbonRecycleBinTabControlDataList);
                    // Category recycle bin entries. In this list the group descriptor precedes its
                    // filter button.
                    s_ribbonControlDataList.AddRange(s_ribbonCategoryRecycleBinTabControlDataList);
                    // Evaluated only while the list is being built, so this result stays fixed for
                    // as long as the static list lives. A later change in what
                    // IsJapanSpecification() returns neither adds nor removes the fax library
                    // entries.
                    if (CDtBrowserCheckUtility.IsJapanSpecification() == true)
                    {
                        // When included, the fax library descriptors sit between the category
                        // recycle bin and my tray entries. When excluded, my tray follows the
                        // category recycle bin entries directly.
                        s_ribbonControlDataList.AddRange(s_ribbonFaxLibraryTabControlDataList);
                    }
                    // My tray and the search tab each contribute one control.
                    s_ribbonControlDataList.AddRange(s_ribbonMyTrayTabControlDataList);
                    // Search tab property menu button.
                    s_ribbonControlDataList.AddRange(s_ribbonSearchTabControlDataList);
                    // Controls from the other-controls list come next, including
                    // PREVIEW_EDIT_BUTTON with DtCustomizeType.None.
                    s_ribbonControlDataList.AddRange(s_ribbonOtherControlDataList);
                    // Application menu entries close the list.
                    s_ribbonControlDataList.AddRange(s_ribbonApplicationMenuControlDataList);
                }
                // Returns the cached live list itself, not a copy.
                return s_ribbonControlDataList;
            }
        }

        #endregion

        /* Constructor */
        #region コンストラクタ

        /// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_ownerViewModel">親 ViewModel</param>
		protected CDtRibbonTabViewModelBase( IDtBrowserInnerViewModel i_ownerViewModel )
			: base( i_ownerViewModel )
        {
            // The try/finally only frames the logging, so the end entry is written even if writing
            // the start entry throws. The body does no other work, because the owner view model
            // has already been handed to the base constructor.
            try
            {
                // The log name uses the runtime type, so constructing a subclass is logged under
                // the subclass name rather than CDtRibbonTabViewModelBase.
                CDtDefines.Logger.LogFunctionStart( GetType().Name + "." + CIwLogger.GetMethodName( ".ctor" ) );
            }
            finally
            {
                // Uses the same name expression as the start entry, so the two log entries pair
                // up.
                CDtDefines.Logger.LogFunctionEnd( GetType().Name + "." + CIwLogger.GetMethodName( ".ctor" ) );
            }
        }

        #endregion

        /* Function */
        #region IDtUIViewModel メンバー

        /// <summary>
        /// ViewModel が担当する UI を取得するプロパティです。
        /// </summary>
        public System.Windows.Controls.Control View
        {
            // Returns whatever was last assigned. This class never creates the view itself.
            get
            {
                // Null until a caller assigns a view. RibbonTabResource depends on this being set
                // when it has no cached dictionary.
                return m_view;
            }
            // Assigning a new view does not reset m_ribbonTabResource, so a dictionary cached from
            // an earlier view stays in use.
            set
            {
                // Stored without validation or change notification.
                m_view = value;
            }
        }

        #endregion

        /* Function */
        #region IDtRibbonTabViewModel メンバー

        /// <summary>
        /// リボンタグのIDを設定します
        /// </summary>
        public string RibbonTabID
        {
            // Plain accessor pair with no checks.
            get 
            { 
                // Null until assigned.
                return _ribbonTabID; 
            }
            // The setter raises no property-change notification of its own, so bindings are not
            // told when the id changes.
            set
            {
                // Any string, including null or empty, is stored as given.
                _ribbonTabID = value;
            }
        }

        /// <summary>リボンメニューの表示状態を取得または設定します。</summary>
        /// <value>リボンメニューを表示する場合は true、それ以外の場合は false。</value>
        private bool _isVisible = true;
        /// <summary>
        /// Visibility of this tab. The getter has a side effect: whenever Status.ModalTabIds holds
        /// any id, it writes false into _isVisible, and that false remains after the modal tabs
        /// close until something calls the setter. Example: the setter stores true, one modal tab
        /// id appears and the getter returns false; when ModalTabIds empties again, the getter
        /// still returns false.
        /// </summary>
        public virtual bool IsVisible
        {
            // Virtual, so a subclass may replace this rule entirely.
            get
            {
                // 0 < Count means at least one modal tab id is registered. With an empty
                // collection, the stored value is returned unchanged.
                if (0 < Status.ModalTabIds.Count)
                {
                    // Overwrites the stored value rather than only returning false.
                    this._isVisible = false;
                }
                // Returns the stored value, which the branch above may just have set to false.
                return this._isVisible;
            }
            // Stores the value directly, but the next read still forces false while any modal tab
            // id is present.
            set
            {
                // No change notification is raised here.
                this._isVisible = value;    
            }
        }

        /// <summary>
        /// リソースのリストを取得します。
        /// </summary>
        public System.Windows.ResourceDictionary RibbonTabResource
        {
            // Lazy fallback. It reads View.Resources only when nothing is cached. If View is still
            // null at that moment, the Resources access throws a NullReferenceException, so View
            // or SetRibbonTabResource must be set before the first read.
            get
            {
                // A cache set by SetRibbonTabResource wins, and View is then not consulted at all.
                if (m_ribbonTabResource == null)
                {
                    // Caches the view's dictionary instance. Later additions to that same
                    // dictionary are visible, but a different dictionary assigned to
                    // View.Resources afterwards is not picked up.
                    m_ribbonTabResource = View.Resources;
                }

                // Returns the cached dictionary, whichever path filled it.
                return m_ribbonTabResource;
            }
        }

        /// <summary>
        /// リソースのリストを設定します。
        /// </summary>
        public void SetRibbonTabResource(System.Windows.ResourceDictionary i_resources)
        {
            // Replaces the cache directly, taking priority over View.Resources. Passing null
            // clears it, so the next read of RibbonTabResource falls back to View.Resources.
            m_ribbonTabResource = i_resources;
        }

        #region コントロール

        /// <summary>
        /// PDFアプリケーション起動メニューヘッダー（プロパティ）を取得する。
        /// </summary>
        public string PdfApplicationOpenMenuItemHeader
        {
            // Computed once by passing two resource keys to
            // CDtUIViewModelUtility.GetPdfApplicationOpenContextMenuHeader, then kept for the life
            // of this view model. Only this header uses GL_BSR_ keys; the other three use GL_RIB_
            // keys.
            get
            {
                // Null marks the value as not yet computed. If the helper itself returned null, it
                // would be called again on the next read.
                if (m_pdfApplicationOpenMenuItemHeader == null)
                {
                    // The helper receives two keys, and its return value becomes the header.
                    m_pdfApplicationOpenMenuItemHeader = CDtUIViewModelUtility.GetPdfApplicationOpenContextMenuHeader("GL_BSR_0002_1183", "GL_BSR_0002_0144");
                }
                // Returns the cached header string.
                return m_pdfApplicationOpenMenuItemHeader;
            }
        }

        /// <summary>
        /// Button label, computed the same way as the menu item header but from a GL_RIB_ key pair.
        /// </summary>
        public string PdfApplicationOpenButtonHeader
        {
            get
            {
                // Same null-as-uncomputed rule as the other three header properties.
                if (m_pdfApplicationOpenButtonHeader == null)
                {
                    // Resource keys passed to the helper for the button label.
                    m_pdfApplicationOpenButtonHeader = CDtUIViewModelUtility.GetPdfApplicationOpenContextMenuHeader("GL_RIB_2000_0503", "GL_RIB_2000_0502");
                }
                return m_pdfApplicationOpenButtonHeader;
            }
        }

        /// <summary>
        /// Tooltip title, computed once on first read from its own key pair.
        /// </summary>
        public string PdfApplicationOpenToolTipTitle
        {
            get
            {
                // Filled only while still null.
                if (m_pdfApplicationOpenToolTipTitle == null)
                {
                    // Key pair for the tooltip title.
                    m_pdfApplicationOpenToolTipTitle = CDtUIViewModelUtility.GetPdfApplicationOpenContextMenuHeader("GL_RIB_2000_1503", "GL_RIB_2000_1502");
                }
                return m_pdfApplicationOpenToolTipTitle;
            }
        }

        /// <summary>
        /// Tooltip description, the last of the four lazily computed strings.
        /// </summary>
        public string PdfApplicationOpenToolTipDescription
        {
            get
            {
                // Filled only while still null.
                if (m_pdfApplicationOpenToolTipDescription == null)
                {
                    // Key pair for the tooltip description.
                    m_pdfApplicationOpenToolTipDescription = CDtUIViewModelUtility.GetPdfApplicationOpenContextMenuHeader("GL_RIB_2000_7503", "GL_RIB_2000_7502");
                }
                return m_pdfApplicationOpenToolTipDescription;
            }
        }

        #endregion

        #region コマンド

        #region 名前の変更開始処理

        /// <summary>
        /// Command for starting a rename. It is created on first read from executeItemRenameStart
        /// and canExecuteItemRenameStart, then reused, so every binding shares one instance.
        /// </summary>
        public ICommand RenameStartCommand
        {
            get
            {
                // The null check makes creation happen once per view model instance.
                if (m_renameStartCommand == null)
                {
                    // Pairs the rename execute and can-execute handlers.
                    m_renameStartCommand = new CDtRelayCommand(executeItemRenameStart, canExecuteItemRenameStart);
                }
                return m_renameStartCommand;
            }
        }

        /// <summary>
        /// One of two handlers that pass the binding parameter through (the other is
        /// executeSearch), so the view's CommandParameter reaches the RenameStart handler.
        /// </summary>
        private void executeItemRenameStart(object param)
        {
            // Forwards RenameStart with the parameter unchanged.
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.RenameStart, param);
        }

        /// <summary>
        /// Uses the same id and parameter as execute, so enablement and execution are asked about
        /// the same input.
        /// </summary>
        private bool canExecuteItemRenameStart(object param)
        {
            // Returns the publisher's answer unchanged.
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.RenameStart, param);
        }

        #endregion

        #region 再検索処理

        /// <summary>再検索処理コマンドを取得します</summary>
        /// <value>再検索処理コマンド</value>
        public ICommand SearchCommand
        {
            // Created lazily like the other commands.
            get
            {
                if (m_earchCommand == null)
                {
                    // Pairs executeSearch with canExecuteSearch. Both pass the parameter to
                    // DtFunc_Search.
                    m_earchCommand = new CDtRelayCommand(executeSearch, canExecuteSearch);
                }
                return m_earchCommand;
            }
        }

        /// <summary>再検索処理を実行します</summary>
        /// <param name="param">パラメータ</param>
        private void executeSearch(object param)
        {
            // The parameter goes through unchanged, matching canExecuteSearch.
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.DtFunc_Search, param);
        }

        /// <summary>再検索処理が実行可能かを判定します</summary>
        /// <param name="param">パラメータ</param>
        /// <returns>実行可能の場合はtrue、それ以外の場合はfalse</returns>
        private bool canExecuteSearch(object param)
        {
            // Same id and parameter as executeSearch.
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.DtFunc_Search, param);
        }

        #endregion

        #region ドキュメントメール送信

        /// <summary>
        /// Document mail command. Its handlers forward only DtFunc_ExecuteMail, so a
        /// CommandParameter set in the view has no effect on it.
        /// </summary>
        public ICommand ItemMailCommand
        {
            get
            {
                if (m_itemMailCommand == null)
                {
                    // Created once on the first read.
                    m_itemMailCommand = new CDtRelayCommand(executeItemMailCommand, canExecuteItemMailCommand);
                }
                return m_itemMailCommand;
            }
        }

        /// <summary>
        /// The param argument is ignored.
        /// </summary>
        private void executeItemMailCommand(object param)
        {
            // Only the id is sent.
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.DtFunc_ExecuteMail);
        }

        /// <summary>
        /// Enablement also ignores the parameter.
        /// </summary>
        private bool canExecuteItemMailCommand(object param)
        {
            // Same id as execute.
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.DtFunc_ExecuteMail);
        }

        #endregion

        #region ドキュメント一時共有

        /// <summary>
        /// Built like ItemMailCommand but with the DtFunc_ExecuteMailShortcut id, so the two
        /// commands enable and run independently.
        /// </summary>
        public ICommand ItemMailShortcutCommand
        {
            get
            {
                if (m_itemMailShortcutCommand == null)
                {
                    // Created once on the first read.
                    m_itemMailShortcutCommand = new CDtRelayCommand(executeItemMailShortcutCommand, canExecuteItemMailShortcutCommand);
                }
                return m_itemMailShortcutCommand;
            }
        }

        /// <summary>
        /// The param argument is ignored.
        /// </summary>
        private void executeItemMailShortcutCommand(object param)
        {
            // Only the shortcut id is sent.
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.DtFunc_ExecuteMailShortcut);
        }

        /// <summary>
        /// Enablement ignores the parameter as well.
        /// </summary>
        private bool canExecuteItemMailShortcutCommand(object param)
        {
            // Same id as execute.
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.DtFunc_ExecuteMailShortcut);
        }

        #endregion

        #region ページの抽出処理

        /// <summary>
        /// Page extract command. Both handlers use DtFunc_PageExtract, and neither passes the
        /// binding parameter.
        /// </summary>
        public ICommand PageExtractCommand
        {
            get
            {
                if (m_pageExtractCommand == null)
                {
                    // Created once on the first read.
                    m_pageExtractCommand = new CDtRelayCommand(executePageExtractCommand, canExecutePageExtractCommand);
                }
                return m_pageExtractCommand;
            }
        }

        /// <summary>
        /// The parameter is dropped, and the publisher receives only the id.
        /// </summary>
        private void executePageExtractCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.DtFunc_PageExtract);
        }

        /// <summary>
        /// Same id as execute, with no parameter.
        /// </summary>
        private bool canExecutePageExtractCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.DtFunc_PageExtract);
        }

        #endregion

        #region ページの複製処理

        /// <summary>
        /// Page duplicate command, forwarded as DtFunc_PdfCopy in both handlers.
        /// </summary>
        public ICommand PdfCopyCommand
        {
            get
            {
                if (m_pdfCopyCommand == null)
                {
                    // Created once on the first read.
                    m_pdfCopyCommand = new CDtRelayCommand(executePdfCopyCommand, canExecutePdfCopyCommand);
                }
                return m_pdfCopyCommand;
            }
        }

        /// <summary>
        /// The parameter is dropped.
        /// </summary>
        private void executePdfCopyCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.DtFunc_PdfCopy);
        }

        /// <summary>
        /// Same id as execute.
        /// </summary>
        private bool canExecutePdfCopyCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.DtFunc_PdfCopy);
        }

        #endregion

        #region ページの削除処理

        /// <summary>
        /// Page delete command, forwarded as DtFunc_PdfDelete.
        /// </summary>
        public ICommand PdfDeleteCommand
        {
            get
            {
                if (m_pdfDeleteCommand == null)
                {
                    // Created once on the first read.
                    m_pdfDeleteCommand = new CDtRelayCommand(executePdfDeleteCommand, canExecutePdfDeleteCommand);
                }
                return m_pdfDeleteCommand;
            }
        }

        /// <summary>
        /// The parameter is dropped.
        /// </summary>
        private void executePdfDeleteCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.DtFunc_PdfDelete);
        }

        /// <summary>
        /// Same id as execute.
        /// </summary>
        private bool canExecutePdfDeleteCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.DtFunc_PdfDelete);
        }

        #endregion

        #region TIFF形式への変換処理

        /// <summary>
        /// TIFF conversion command, forwarded as DtFunc_ExecuteConvertTiff.
        /// </summary>
        public ICommand TiffConvertCommand
        {
            get
            {
                if (m_tiffConvertCommand == null)
                {
                    // Created once on the first read.
                    m_tiffConvertCommand = new CDtRelayCommand(executeTiffConvertCommand, canExecuteTiffConvertCommand);
                }
                return m_tiffConvertCommand;
            }
        }

        /// <summary>
        /// The parameter is dropped.
        /// </summary>
        private void executeTiffConvertCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.DtFunc_ExecuteConvertTiff);
        }

        /// <summary>
        /// Same id as execute.
        /// </summary>
        private bool canExecuteTiffConvertCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.DtFunc_ExecuteConvertTiff);
        }

        #endregion

        #region JPEG形式への変換処理

        /// <summary>
        /// JPEG conversion command, forwarded as DtFunc_ExecuteConvertJpeg.
        /// </summary>
        public ICommand JpegConvertCommand
        {
            get
            {
                if (m_jpegConvertCommand == null)
                {
                    // Created once on the first read.
                    m_jpegConvertCommand = new CDtRelayCommand(executeJpegConvertCommand, canExecuteJpegConvertCommand);
                }
                return m_jpegConvertCommand;
            }
        }

        /// <summary>
        /// The parameter is dropped.
        /// </summary>
        private void executeJpegConvertCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.DtFunc_ExecuteConvertJpeg);
        }

        /// <summary>
        /// Same id as execute.
        /// </summary>
        private bool canExecuteJpegConvertCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.DtFunc_ExecuteConvertJpeg);
        }

        #endregion

        #region Word形式への変換処理

        /// <summary>
        /// Word conversion command, forwarded as DtFunc_ExecuteConvertWord.
        /// </summary>
        public ICommand WordConvertCommand
        {
            get
            {
                if (m_wordConvertCommand == null)
                {
                    // Created once on the first read.
                    m_wordConvertCommand = new CDtRelayCommand(executeWordConvertCommand, canExecuteWordConvertCommand);
                }
                return m_wordConvertCommand;
            }
        }

        /// <summary>
        /// The parameter is dropped.
        /// </summary>
        private void executeWordConvertCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.DtFunc_ExecuteConvertWord);
        }

        /// <summary>
        /// Same id as execute.
        /// </summary>
        private bool canExecuteWordConvertCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.DtFunc_ExecuteConvertWord);
        }

        #endregion

        #region Excel形式への変換処理

        /// <summary>
        /// Excel conversion command, forwarded as DtFunc_ExecuteConvertExcel.
        /// </summary>
        public ICommand ExcelConvertCommand
        {
            get
            {
                if (m_excelConvertCommand == null)
                {
                    // Created once on the first read.
                    m_excelConvertCommand = new CDtRelayCommand(executeExcelConvertCommand, canExecuteExcelConvertCommand);
                }
                return m_excelConvertCommand;
            }
        }

        /// <summary>
        /// The parameter is dropped.
        /// </summary>
        private void executeExcelConvertCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.DtFunc_ExecuteConvertExcel);
        }

        /// <summary>
        /// Same id as execute.
        /// </summary>
        private bool canExecuteExcelConvertCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.DtFunc_ExecuteConvertExcel);
        }

        #endregion

        #region 圧縮PDF形式への変換処理

        /// <summary>
        /// High compression PDF conversion command, forwarded as
        /// DtFunc_ExecuteConvertHighCompressionPdf.
        /// </summary>
        public ICommand HighCompressionPdfConvertCommand
        {
            get
            {
                if (m_highCompressionPdfConvertCommand == null)
                {
                    // Created once on the first read.
                    m_highCompressionPdfConvertCommand = new CDtRelayCommand(executeHighCompressionPdfConvertCommand, canExecuteHighCompressionPdfConvertCommand);
                }
                return m_highCompressionPdfConvertCommand;
            }
        }

        /// <summary>
        /// The parameter is dropped.
        /// </summary>
        private void executeHighCompressionPdfConvertCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.DtFunc_ExecuteConvertHighCompressionPdf);
        }

        /// <summary>
        /// Same id as execute.
        /// </summary>
        private bool canExecuteHighCompressionPdfConvertCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.DtFunc_ExecuteConvertHighCompressionPdf);
        }

        #endregion

        #region 検索可能PDF形式への変換処理

        /// <summary>
        /// Searchable PDF conversion command, forwarded as DtFunc_ExecuteConvertSearchablePdf.
        /// </summary>
        public ICommand SearchablePdfConvertCommand
        {
            get
            {
                if (m_searchablePdfConvertCommand == null)
                {
                    // Created once on the first read.
                    m_searchablePdfConvertCommand = new CDtRelayCommand(executeSearchablePdfConvertCommand, canExecuteSearchablePdfConvertCommand);
                }
                return m_searchablePdfConvertCommand;
            }
        }

        /// <summary>
        /// The parameter is dropped.
        /// </summary>
        private void executeSearchablePdfConvertCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.DtFunc_ExecuteConvertSearchablePdf);
        }

        /// <summary>
        /// Same id as execute.
        /// </summary>
        private bool canExecuteSearchablePdfConvertCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.DtFunc_ExecuteConvertSearchablePdf);
        }

        #endregion

        #region パスワード設定PDFへの変換処理

        /// <summary>
        /// Password PDF conversion command, forwarded as DtFunc_ExecuteConvertPasswordPdf.
        /// </summary>
        public ICommand PasswordPdfConvertCommand
        {
            get
            {
                if (m_passwordPdfConvertCommand == null)
                {
                    // Created once on the first read.
                    m_passwordPdfConvertCommand = new CDtRelayCommand(executePasswordPdfConvertCommand, canExecutePasswordPdfConvertCommand);
                }
                return m_passwordPdfConvertCommand;
            }
        }

        /// <summary>
        /// The parameter is dropped.
        /// </summary>
        private void executePasswordPdfConvertCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.DtFunc_ExecuteConvertPasswordPdf);
        }

        /// <summary>
        /// Same id as execute.
        /// </summary>
        private bool canExecutePasswordPdfConvertCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.DtFunc_ExecuteConvertPasswordPdf);
        }

        #endregion

        #region ページの回転（左に90度回転）処理

        /// <summary>
        /// Rotates the selected pages left via DtFunc_PagesRotateLeft. It is separate from
        /// AllPagesRotateLeftCommand, which uses its own id.
        /// </summary>
        public ICommand PagesRotateLeftCommand
        {
            get
            {
                if (m_pagesRotateLeftCommand == null)
                {
                    // Created once on the first read.
                    m_pagesRotateLeftCommand = new CDtRelayCommand(executePagesRotateLeftCommand, canExecutePagesRotateLeftCommand);
                }
                return m_pagesRotateLeftCommand;
            }
        }

        /// <summary>
        /// The parameter is dropped.
        /// </summary>
        private void executePagesRotateLeftCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.DtFunc_PagesRotateLeft);
        }

        /// <summary>
        /// Same id as execute.
        /// </summary>
        private bool canExecutePagesRotateLeftCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.DtFunc_PagesRotateLeft);
        }

        #endregion

        #region ページの回転（180度回転）処理

        /// <summary>
        /// Rotates the selected pages 180 degrees via DtFunc_PagesRotate180.
        /// </summary>
        public ICommand PagesRotate180Command
        {
            get
            {
                if (m_pagesRotate180Command == null)
                {
                    // Created once on the first read.
                    m_pagesRotate180Command = new CDtRelayCommand(executePagesRotate180Command, canExecutePagesRotate180Command);
                }
                return m_pagesRotate180Command;
            }
        }

        /// <summary>
        /// The parameter is dropped.
        /// </summary>
        private void executePagesRotate180Command(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.DtFunc_PagesRotate180);
        }

        /// <summary>
        /// Same id as execute.
        /// </summary>
        private bool canExecutePagesRotate180Command(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.DtFunc_PagesRotate180);
        }

        #endregion

        #region ページの回転（右に90度回転）処理

        /// <summary>
        /// Rotates the selected pages right via DtFunc_PagesRotateRight.
        /// </summary>
        public ICommand PagesRotateRightCommand
        {
            get
            {
                if (m_pagesRotateRightCommand == null)
                {
                    // Created once on the first read.
                    m_pagesRotateRightCommand = new CDtRelayCommand(executePagesRotateRightCommand, canExecutePagesRotateRightCommand);
                }
                return m_pagesRotateRightCommand;
            }
        }

        /// <summary>
        /// The parameter is dropped.
        /// </summary>
        private void executePagesRotateRightCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.DtFunc_PagesRotateRight);
        }

        /// <summary>
        /// Same id as execute.
        /// </summary>
        private bool canExecutePagesRotateRightCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.DtFunc_PagesRotateRight);
        }

        #endregion

        #region 全ページの回転（左に90度回転）処理

        /// <summary>
        /// Rotates every page left via DtFunc_AllPagesRotateLeft.
        /// </summary>
        public ICommand AllPagesRotateLeftCommand
        {
            get
            {
                if (m_allPagesRotateLeftCommand == null)
                {
                    // Created once on the first read.
                    m_allPagesRotateLeftCommand = new CDtRelayCommand(executeAllPagesRotateLeftCommand, canExecuteAllPagesRotateLeftCommand);
                }
                return m_allPagesRotateLeftCommand;
            }
        }

        /// <summary>
        /// The parameter is dropped.
        /// </summary>
        private void executeAllPagesRotateLeftCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.DtFunc_AllPagesRotateLeft);
        }

        /// <summary>
        /// Same id as execute.
        /// </summary>
        private bool canExecuteAllPagesRotateLeftCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.DtFunc_AllPagesRotateLeft);
        }

        #endregion

        #region 全ページの回転（180度回転）処理

        /// <summary>
        /// Rotates every page 180 degrees via DtFunc_AllPagesRotate180.
        /// </summary>
        public ICommand AllPagesRotate180Command
        {
            get
            {
                if (m_allPagesRotate180Command == null)
                {
                    // Created once on the first read.
                    m_allPagesRotate180Command = new CDtRelayCommand(executeAllPagesRotate180Command, canExecuteAllPagesRotate180Command);
                }
                return m_allPagesRotate180Command;
            }
        }

        /// <summary>
        /// The parameter is dropped.
        /// </summary>
        private void executeAllPagesRotate180Command(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.DtFunc_AllPagesRotate180);
        }

        /// <summary>
        /// Same id as execute.
        /// </summary>
        private bool canExecuteAllPagesRotate180Command(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.DtFunc_AllPagesRotate180);
        }

        #endregion

        #region 全ぺージの回転（右に90度回転）処理

        /// <summary>
        /// Rotates every page right via DtFunc_AllPagesRotateRight.
        /// </summary>
        public ICommand AllPagesRotateRightCommand
        {
            get
            {
                if (m_allPagesRotateRightCommand == null)
                {
                    // Created once on the first read.
                    m_allPagesRotateRightCommand = new CDtRelayCommand(executeAllPagesRotateRightCommand, canExecuteAllPagesRotateRightCommand);
                }
                return m_allPagesRotateRightCommand;
            }
        }

        /// <summary>
        /// The parameter is dropped.
        /// </summary>
        private void executeAllPagesRotateRightCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.DtFunc_AllPagesRotateRight);
        }

        /// <summary>
        /// Same id as execute.
        /// </summary>
        private bool canExecuteAllPagesRotateRightCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.DtFunc_AllPagesRotateRight);
        }

        #endregion

        #region プレビュー編集開始処理

        /// <summary>
        /// Starts preview editing via DtFunc_PreviewEditStart. Ending the edit goes through
        /// PreviewEditCommand, which uses a different id.
        /// </summary>
        public ICommand PreviewEditStartCommand
        {
            get
            {
                if (m_previewEditStartCommand == null)
                {
                    // Created once on the first read.
                    m_previewEditStartCommand = new CDtRelayCommand(executePreviewEditStartCommand, canExecutePreviewEditStartCommand);
                }
                return m_previewEditStartCommand;
            }
        }

        /// <summary>
        /// The parameter is dropped.
        /// </summary>
        private void executePreviewEditStartCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.DtFunc_PreviewEditStart);
        }

        /// <summary>
        /// Same id as execute.
        /// </summary>
        private bool canExecutePreviewEditStartCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.DtFunc_PreviewEditStart);
        }

        #endregion

        #region プレビュー編集終了処理

        /// <summary>
        /// Ends preview editing. Unlike the other commands, its handlers send a CDtPreviewEditArgs
        /// built from Status rather than a bare id.
        /// </summary>
        public ICommand PreviewEditCommand
        {
            get
            {
                if (m_previewEditCommand == null)
                {
                    // Created once on the first read.
                    m_previewEditCommand = new CDtRelayCommand(executePreviewEditCommand, canExecutePreviewEditCommand);
                }
                return m_previewEditCommand;
            }
        }

        /// <summary>
        /// Builds the end-of-edit arguments from Status.IsModifiedPreview and ignores the binding
        /// parameter. Trace: when IsModifiedPreview is true, EditType becomes PreviewEditEnd and
        /// IsConfirmSaveMessage becomes true. When it is false, EditType is PreviewEditEndNotEdit
        /// and IsConfirmSaveMessage is false.
        /// </summary>
        private void executePreviewEditCommand(object param)
        {
            // A new args object is built on each call, so no state carries over between
            // invocations.
            var args = new CDtPreviewEditArgs();

            // Status is read again for IsConfirmSaveMessage. Both reads agree as long as Status
            // does not change in between, which keeps EditType and the confirmation flag
            // consistent.
            if (Status.IsModifiedPreview)
            {
                // 編集有りの終了処理を指定します。
                args.EditType = DtPreviewEditType.PreviewEditEnd;
            }
            else
            {
                // 編集無しの終了処理を指定します。
                args.EditType = DtPreviewEditType.PreviewEditEndNotEdit;
            }

            // 編集ありの場合のみ、保存の確認画面を表示するように指定します。
            args.IsConfirmSaveMessage = this.Status.IsModifiedPreview;

            // プレビュー編集終了処理を起動
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.DtFunc_PreviewEditEnd, true, args);
        }

        /// <summary>
        /// Builds the same arguments as executePreviewEditCommand, so the enable check sees what
        /// execution would send; a change to one method needs the same change in the other. It
        /// calls the two-argument CanExecute, without the true flag that execute passes.
        /// </summary>
        private bool canExecutePreviewEditCommand(object param)
        {
            // A fresh args object is built on each enablement query.
            var args = new CDtPreviewEditArgs();

            // Same branch as in execute, choosing EditType from IsModifiedPreview.
            if (Status.IsModifiedPreview)
            {
                // 編集有りの終了処理を指定します。
                args.EditType = DtPreviewEditType.PreviewEditEnd;
            }
            else
            {
                // 編集無しの終了処理を指定します。
                args.EditType = DtPreviewEditType.PreviewEditEndNotEdit;
            }

            // 編集ありの場合のみ、保存の確認画面を表示するように指定します。
            args.IsConfirmSaveMessage = this.Status.IsModifiedPreview;

            // プレビュー編集終了処理の実行可否を判定
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.DtFunc_PreviewEditEnd, args);
        }

        #endregion

        #region Undo処理

        /// <summary>
        /// Undo of PDF edits, forwarded as DtFunc_PdfEditUndo.
        /// </summary>
        public ICommand PdfEditUndoCommand
        {
            get
            {
                if (m_pdfEditUndoCommand == null)
                {
                    // Created once on the first read.
                    m_pdfEditUndoCommand = new CDtRelayCommand(executePdfEditUndoCommand, canExecutePdfEditUndoCommand);
                }
                return m_pdfEditUndoCommand;
            }
        }

        /// <summary>
        /// The parameter is dropped.
        /// </summary>
        private void executePdfEditUndoCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.DtFunc_PdfEditUndo);
        }

        /// <summary>
        /// Same id as execute.
        /// </summary>
        private bool canExecutePdfEditUndoCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.DtFunc_PdfEditUndo);
        }

        #endregion

        #region Redo処理

        /// <summary>
        /// Redo of PDF edits, forwarded as DtFunc_PdfEditRedo.
        /// </summary>
        public ICommand PdfEditRedoCommand
        {
            get
            {
                if (m_pdfEditRedoCommand == null)
                {
                    // Created once on the first read.
                    m_pdfEditRedoCommand = new CDtRelayCommand(executePdfEditRedoCommand, canExecutePdfEditRedoCommand);
                }
                return m_pdfEditRedoCommand;
            }
        }

        /// <summary>
        /// The parameter is dropped.
        /// </summary>
        private void executePdfEditRedoCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.DtFunc_PdfEditRedo);
        }

        /// <summary>
        /// Same id as execute.
        /// </summary>
        private bool canExecutePdfEditRedoCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.DtFunc_PdfEditRedo);
        }

        #endregion

        #region Export処理

        /// <summary>
        /// Page export command, forwarded as DtFunc_PagesExport.
        /// </summary>
        public ICommand PagesExportCommand
        {
            get
            {
                if (m_pagesExportCommand == null)
                {
                    // Created once on the first read.
                    m_pagesExportCommand = new CDtRelayCommand(executePagesExportCommand, canExecutePagesExportCommand);
                }
                return m_pagesExportCommand;
            }
        }

        /// <summary>
        /// The parameter is dropped.
        /// </summary>
        private void executePagesExportCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.DtFunc_PagesExport);
        }

        /// <summary>
        /// Same id as execute.
        /// </summary>
        private bool canExecutePagesExportCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.DtFunc_PagesExport);
        }

        #endregion

        #region ドキュメントインポート

        /// <summary>
        /// Document import command, forwarded as DtFunc_ExecuteImport.
        /// </summary>
        public ICommand ItemImportCommand
        {
            get
            {
                if (m_itemImportCommand == null)
                {
                    // Created once on the first read.
                    m_itemImportCommand = new CDtRelayCommand(executeItemImportCommand, canExecuteItemImportCommand);
                }
                return m_itemImportCommand;
            }
        }

        /// <summary>
        /// The parameter is dropped.
        /// </summary>
        private void executeItemImportCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.DtFunc_ExecuteImport);
        }

        /// <summary>
        /// Same id as execute.
        /// </summary>
        private bool canExecuteItemImportCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.DtFunc_ExecuteImport);
        }

        #endregion

        #region ドキュメントスキャン

        /// <summary>
        /// Document scan command. Its handlers use the ScanExec id rather than a DtFunc_ id.
        /// </summary>
        public ICommand ItemScanCommand
        {
            // Created on first read and reused. It sends ScanExec.
            get
            {
                if (m_itemScanCommand == null)
                {
                    m_itemScanCommand = new CDtRelayCommand(executeItemScanCommand, canExecuteItemScanCommand);
                }
                return m_itemScanCommand;
            }
        }

        /// <summary>
        /// The parameter is dropped.
        /// </summary>
        private void executeItemScanCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.ScanExec);
        }

        /// <summary>
        /// Same ScanExec id as execute.
        /// </summary>
        private bool canExecuteItemScanCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.ScanExec);
        }

        #endregion

        #region スキャン設定

        /// <summary>
        /// Scan settings command, paired with executeSettingScanCommand and
        /// canExecuteSettingScanCommand.
        /// </summary>
        public ICommand SettingScanCommand
        {
            get
            {
                if (m_settingScanCommand == null)
                {
                    // Created once on the first read.
                    m_settingScanCommand = new CDtRelayCommand(executeSettingScanCommand, canExecuteSettingScanCommand);
                }
                return m_settingScanCommand;
            }
        }

        private void executeSettingScanCommand(object param)
        {
            // Opens the scan settings through ScannerSetting; the parameter is not
            // used.
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.ScannerSetting);
        }

        /// <summary>
        /// Same ScannerSetting id as execute, with no parameter.
        /// </summary>
        private bool canExecuteSettingScanCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.ScannerSetting);
        }

        #endregion

        #region 自動実行フォルダの設定処理

        /// <summary>
        /// Hot folder setting command. Its can-execute method is named canHotFolderSettingCommand
        /// rather than following the canExecute prefix used elsewhere.
        /// </summary>
        public ICommand HotFolderSettingCommand
        {
            get
            {
                if (m_hotFolderSettingCommand == null)
                {
                    // Created once on the first read.
                    m_hotFolderSettingCommand = new CDtRelayCommand(executeHotFolderSettingCommand, canHotFolderSettingCommand);
                }
                return m_hotFolderSettingCommand;
            }
        }

        private void executeHotFolderSettingCommand(object param)
        {
            // The hot folder list (the ribbon twin of the application menu's item) is sent as
            // HotFolderSetting, which the input command manager handles.
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.HotFolderSetting);
        }

        /// <summary>
        /// Checks the same HotFolderSetting id that execute sends.
        /// </summary>
        private bool canHotFolderSettingCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.HotFolderSetting);
        }

        #endregion

        #region マニュアル表示処理

        /// <summary>
        /// Shows the manual via DtFunc_ManualPortalShow.
        /// </summary>
        public ICommand ManualPortalShowCommand
        {
            get
            {
                if (m_manualPortalShowCommand == null)
                {
                    // Created once on the first read.
                    m_manualPortalShowCommand = new CDtRelayCommand(executeManualPortalShowCommand, canExecuteManualPortalShowCommand);
                }
                return m_manualPortalShowCommand;
            }
        }

        /// <summary>
        /// The parameter is dropped.
        /// </summary>
        private void executeManualPortalShowCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.DtFunc_ManualPortalShow);
        }

        /// <summary>
        /// Same id as execute.
        /// </summary>
        private bool canExecuteManualPortalShowCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.DtFunc_ManualPortalShow);
        }

        #endregion

        #region オンラインマニュアル表示処理

        /// <summary>
        /// Shows the online manual via DtFunc_OnlineManualPortalShow, an id separate from the one
        /// used by ManualPortalShowCommand.
        /// </summary>
        public ICommand OnlineManualPortalShowCommand
        {
            get
            {
                if (m_onlineManualPortalShowCommand == null)
                {
                    // Created once on the first read.
                    m_onlineManualPortalShowCommand = new CDtRelayCommand(executeOnlineManualPortalShowCommand, canExecuteOnlineManualPortalShowCommand);
                }
                return m_onlineManualPortalShowCommand;
            }
        }

        /// <summary>
        /// The parameter is dropped.
        /// </summary>
        private void executeOnlineManualPortalShowCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.DtFunc_OnlineManualPortalShow);
        }

        /// <summary>
        /// Same id as execute.
        /// </summary>
        private bool canExecuteOnlineManualPortalShowCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.DtFunc_OnlineManualPortalShow);
        }

        #endregion
        #endregion

        #endregion
    }
}
