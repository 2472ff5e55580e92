namespace Selnevel.elroVo.Common.EditorSystemSettingsPlugin.Properties {
    using System;
    
    
    /// <summary>
    ///   強く型指定された設定クラス。
    ///   設定ごとにキー名を指定して設定の値を取得することができます。
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    [global::System.Configuration.SettingsProviderAttribute(typeof(CDtBinderEditorSettingsProvider))]
    public sealed class BinderEditorSettings : global::System.Configuration.ApplicationSettingsBase
    {
        private const string PROPERTY_NAME_ZOOM = "Zoom";
        private const string PROPERTY_NAME_ZOOM_MODE = "ZoomMode";
        private const string PROPERTY_NAME_PAGE_LIST_PANEL_VISIBILITY = "PageListPanelVisiblity";
        private const string PROPERTY_NAME_IS_SELECTED_PAGE_TREE = "IsSelectedPageTree";
        private const string PROPERTY_NAME_IS_SELECTED_ORIGINAL_DOCUMENT_LIST = "IsSelectedOriginalDocumentList";
        private const string DEFAULT_VALUE_PAGE_LIST_PANEL_WIDTH = "183";
        private const string PROPERTY_NAME_PAGE_LIST_PANEL_WIDTH = "PageListPanelWidth";
        private const string PROPERTY_NAME_IS_CENTER_IMPOSE = "IsCenterImpose";
        private const string PROPERTY_NAME_IS_SMOOTH_OF_TEXT = "IsSmoothOfText";
        private const string PROPERTY_NAME_IS_SMOOTH_OF_IMAGE = "IsSmoothOfImage";
        private const string PROPERTY_NAME_IS_SMOOTH_OF_GRAPHICS = "IsSmoothOfGraphics";
        private const string PROPERTY_NAME_IS_CLIP_BY_PRINTABLEAREA = "IsClipByPrintableArea";
        private const string PROPERTY_NAME_IS_PREVIEW_WITH_COLOR_MODE = "IsPreviewWithColorMode";
        private const string PROPERTY_NAME_IS_CONFIRM_PRINT_SETTINGS_RESET = "IsConfirmPrintSettingsReset";
        private const string PROPERTY_NAME_IS_SHOW_ECO_STAPLE_MAXIMUM_OVER_SIDE_MESSAGE = "IsShowEcoStapleMaximumOverSideMessage";
        private const string PROPERTY_NAME_IS_NOTIFY_LAYOUTED_PRINT = "IsNotifyLayoutedPrint";
        private const string PROPERTY_NAME_IS_CONFIRM_EXPORT_PDFA = "IsConfirmExportPdfA";
        private const string DEFAULT_VALUE_PREVIEW_CACHE_THRESHOLD = "500";
        private const string PROPERTY_NAME_PREVIEW_CACHE_THRESHOLD = "PreviewCacheThreshold";
        private const string DEFAULT_VALUE_CUSTOM_PAPER_MODE = "NotUse";
        private const string PROPERTY_NAME_CUSTOM_PAPER_MODE = "CustomPaperMode";
        private const string PROPERTY_NAME_IS_IMPORT_ORIGINAL_DOCUMENT = "IsImportOriginalDocument";
        private const string PROPERTY_NAME_IS_SHOW_IMPORT_DIALOG = "IsShowImportDialog";
        private const string PROPERTY_NAME_PRINT_SETTINGS_PANEL_VISIBILITY = "PrintSettingsPanelVisiblity";

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.25")]
        public double Zoom {
            get {
                return ((double)(this[PROPERTY_NAME_ZOOM]));
            }
            set {
                this[PROPERTY_NAME_ZOOM] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ZoomMode {
            get {
                return ((string)(this[PROPERTY_NAME_ZOOM_MODE]));
            }
            set {
                this[PROPERTY_NAME_ZOOM_MODE] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Collapsed")]
        public global::System.Windows.Visibility PageListPanelVisiblity {
            get {
                return ((global::System.Windows.Visibility)(this[PROPERTY_NAME_PAGE_LIST_PANEL_VISIBILITY]));
            }
            set {
                this[PROPERTY_NAME_PAGE_LIST_PANEL_VISIBILITY] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("true")]
        public bool IsSelectedPageTree {
            get {
                return ((bool)(this[PROPERTY_NAME_IS_SELECTED_PAGE_TREE]));
            }
            set {
                this[PROPERTY_NAME_IS_SELECTED_PAGE_TREE] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("false")]
        public bool IsSelectedOriginalDocumentList
        {
            get
            {
                return ((bool)(this[PROPERTY_NAME_IS_SELECTED_ORIGINAL_DOCUMENT_LIST]));
            }
            set
            {
                this[PROPERTY_NAME_IS_SELECTED_ORIGINAL_DOCUMENT_LIST] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(DEFAULT_VALUE_PAGE_LIST_PANEL_WIDTH)]
        public double PageListPanelWidth {
            get {
                return ((double)(this[PROPERTY_NAME_PAGE_LIST_PANEL_WIDTH]));
            }
            set {
                this[PROPERTY_NAME_PAGE_LIST_PANEL_WIDTH] = value;
            }
        }

        public double DefaultPageListPanelWidth {
            get {
                return ((double)System.ComponentModel.TypeDescriptor.GetConverter(typeof(double)).ConvertFromString(DEFAULT_VALUE_PAGE_LIST_PANEL_WIDTH));
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("false")]
        public bool IsCenterImpose {
            get {
                return ((bool)(this[PROPERTY_NAME_IS_CENTER_IMPOSE]));
            }
            set {
                this[PROPERTY_NAME_IS_CENTER_IMPOSE] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("true")]
        public bool IsSmoothOfText {
            get {
                return ((bool)(this[PROPERTY_NAME_IS_SMOOTH_OF_TEXT]));
            }
            set {
                this[PROPERTY_NAME_IS_SMOOTH_OF_TEXT] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("true")]
        public bool IsSmoothOfImage {
            get {
                return ((bool)(this[PROPERTY_NAME_IS_SMOOTH_OF_IMAGE]));
            }
            set {
                this[PROPERTY_NAME_IS_SMOOTH_OF_IMAGE] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("true")]
        public bool IsSmoothOfGraphics {
            get {
                return ((bool)(this[PROPERTY_NAME_IS_SMOOTH_OF_GRAPHICS]));
            }
            set {
                this[PROPERTY_NAME_IS_SMOOTH_OF_GRAPHICS] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("true")]
        public bool IsClipByPrintableArea {
            get {
                return ((bool)(this[PROPERTY_NAME_IS_CLIP_BY_PRINTABLEAREA]));
            }
            set {
                this[PROPERTY_NAME_IS_CLIP_BY_PRINTABLEAREA] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("true")]
        public bool IsPreviewWithColorMode
        {
            get
            {
                return ((bool)(this[PROPERTY_NAME_IS_PREVIEW_WITH_COLOR_MODE]));
            }
            set
            {
                this[PROPERTY_NAME_IS_PREVIEW_WITH_COLOR_MODE] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("true")]
        public bool IsConfirmPrintSettingsReset {
            get {
                return ((bool)(this[PROPERTY_NAME_IS_CONFIRM_PRINT_SETTINGS_RESET]));
            }
            set {
                this[PROPERTY_NAME_IS_CONFIRM_PRINT_SETTINGS_RESET] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("true")]
        public bool IsShowEcoStapleMaximumOverSideMessage
        {
            get
            {
                return ((bool)(this[PROPERTY_NAME_IS_SHOW_ECO_STAPLE_MAXIMUM_OVER_SIDE_MESSAGE]));
            }
            set
            {
                this[PROPERTY_NAME_IS_SHOW_ECO_STAPLE_MAXIMUM_OVER_SIDE_MESSAGE] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("true")]
        public bool IsNotifyLayoutedPrint {
            get {
                return ((bool)(this[PROPERTY_NAME_IS_NOTIFY_LAYOUTED_PRINT]));
            }
            set {
                this[PROPERTY_NAME_IS_NOTIFY_LAYOUTED_PRINT] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("true")]
        public bool IsConfirmExportPdfA {
            get {
                return ((bool)(this[PROPERTY_NAME_IS_CONFIRM_EXPORT_PDFA]));
            }
            set {
                this[PROPERTY_NAME_IS_CONFIRM_EXPORT_PDFA] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(DEFAULT_VALUE_PREVIEW_CACHE_THRESHOLD)]
        public int PreviewCacheThreshold {
            get {
                return ((int)(this[PROPERTY_NAME_PREVIEW_CACHE_THRESHOLD]));
            }
            set {
                this[PROPERTY_NAME_PREVIEW_CACHE_THRESHOLD] = value;
            }
        }

        public int DefaultPreviewCacheThreshold {
            get {
                return ((int)System.ComponentModel.TypeDescriptor.GetConverter(typeof(int)).ConvertFromString(DEFAULT_VALUE_PREVIEW_CACHE_THRESHOLD));
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(DEFAULT_VALUE_CUSTOM_PAPER_MODE)]
        [global::System.CLSCompliant(false)]
        public global::Selnevel.elroVo.Common.PaperUtility.DtCustomPaperMode CustomPaperMode 
        {
            get {
                return ((global::Selnevel.elroVo.Common.PaperUtility.DtCustomPaperMode)(this[PROPERTY_NAME_CUSTOM_PAPER_MODE]));
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("false")]
        public bool IsImportOriginalDocument
        {
            get {
                return ((bool)(this[PROPERTY_NAME_IS_IMPORT_ORIGINAL_DOCUMENT]));
            }
            set {
                this[PROPERTY_NAME_IS_IMPORT_ORIGINAL_DOCUMENT] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("false")]
        public bool IsShowImportDialog
        {
            get {
                return ((bool)(this[PROPERTY_NAME_IS_SHOW_IMPORT_DIALOG]));
            }
            set {
                this[PROPERTY_NAME_IS_SHOW_IMPORT_DIALOG] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Visible")]
        public global::System.Windows.Visibility PrintSettingsPanelVisiblity {
            get {
                return ((global::System.Windows.Visibility)(this[PROPERTY_NAME_PRINT_SETTINGS_PANEL_VISIBILITY]));
            }
            set {
                this[PROPERTY_NAME_PRINT_SETTINGS_PANEL_VISIBILITY] = value;
            }
        }
    }
}
