/*
 * Presents browser settings as typed properties over one dictionary that maps each
 * DtBrowserSettingsKind to a boxed value. Each getter looks up its kind and falls back to a fixed
 * default when the key is absent. Each setter writes only when the visible value differs from the
 * current one, then passes the matching name constant to the base class's NotifyPropertyChanged.
 * Several boolean properties store the negation of what they expose, and DoubleClickFileOpenType
 * maps a bool onto DtFileOpenType, so raw dictionary values do not always equal property values.
 * The dictionary comes from the constructor or is refilled in bulk by SetSettingsDictionary, which
 * raises no notifications; Update then announces every property at once.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
    /// <summary>
    /// ブラウザシステム設定モデルClass
    /// </summary>
    public class CDtBrowserSystemSettingsModel : CDtSystemSettingsModelBase
    {
        /// <summary>
        /// プロパティ名：IsAutoSetUnEmphasisFileChecked
        /// </summary>
        public const string PROPERTY_NAME_IS_AUTO_SET_UNEMPASIS_FILE = "IsAutoSetUnEmphasisFileChecked";

        /// <summary>
        /// プロパティ名：HasRememberedPassword
        /// </summary>
        public const string PROPERTY_NAME_HAS_REMEMBERED_PASSWORD = "HasRememberedPassword";

        /// <summary>
        /// プロパティ名：IsWdsNotSettingMessageChecked
        /// </summary>
        public const string PROPERTY_NAME_IS_WDS_NOT_SETTING_MESSAGE = "IsWdsNotSettingMessageChecked";

        /// <summary>
        /// プロパティ名：ShowWorkingFolderChecked
        /// </summary>
        public const string PROPERTY_NAME_SHOW_WORKING_FOLDER_CHECKED = "ShowWorkingFolderChecked";

        /// <summary>
        /// プロパティ名：ShowWorkingFolderEnabled
        /// </summary>
        public const string PROPERTY_NAME_SHOW_WORKING_FOLDER_ENABLED = "ShowWorkingFolderEnabled";

        /// <summary>
        /// プロパティ名：IsEventMonitor
        /// </summary>
        public const string PROPERTY_NAME_IS_EVENT_MONITOR = "IsEventMonitorEnabled";

        /// <summary>
        /// プロパティ名：IsPollingMonitor
        /// </summary>
        public const string PROPERTY_NAME_IS_POLLING_MONITOR = "IsPollingMonitorEnabled";

        /// <summary>
        /// プロパティ名：PollingInterval
        /// </summary>
        public const string PROPERTY_NAME_POLLING_INTERVAL = "PollingInterval";

        /// <summary>
        /// プロパティ名：IsValidForPreviewHandlerChecked
        /// </summary>
        public const string PROPERTY_NAME_IS_VALID_FOR_PREVIEW_HANDLER = "IsValidForPreviewHandlerChecked";

        /// <summary>
        /// プロパティ名：IsPreviewUnusedExtensionChecked
        /// </summary>
        public const string PROPERTY_NAME_IS_PREVIEW_UNUSED_EXTENSION = "IsPreviewUnusedExtensionChecked";

        /// <summary>
        /// プロパティ名：PreviewUnusedExtensionsWords
        /// </summary>
        public const string PROPERTY_NAME_PREVIEW_UNUSED_EXTENSION_WORDS = "PreviewUnusedExtensionsWords";

        /// <summary>
        /// プロパティ名：IsCheckOutDialogChecked
        /// </summary>
        public const string PROPERTY_NAME_IS_CHECKOUT_DIALOG = "IsCheckOutDialogChecked";

        /// <summary>
        /// プロパティ名：IsAutoCheckInChecked
        /// </summary>
        public const string PROPERTY_NAME_IS_AUTO_CHECKIN = "IsAutoCheckInChecked";

        /// <summary>
        /// プロパティ名：IsCheckInDialogChecked
        /// </summary>
        public const string PROPERTY_NAME_IS_CHECKIN_DIALOG = "IsCheckInDialogChecked";

        /// <summary>
        /// プロパティ名：IsCheckInCommentDialogChecked
        /// </summary>
        public const string PROPERTY_NAME_IS_CHECKIN_COMMENT_DIALOG = "IsCheckInCommentDialogChecked";

        /// <summary>
        /// プロパティ名：DoubleClickFileOpenType
        /// </summary>
        public const string PROPERTY_NAME_DOUBLE_CLICK_FILE_OPEN_TYPE = "DoubleClickFileOpenType";

        /// <summary>
        /// プロパティ名：IsOnePageUnitDivideMessageChecked
        /// </summary>
        public const string PROPERTY_NAME_IS_ONE_PAGE_UNIT_DIVIDEE_MESSAGE = "IsOnePageUnitDivideMessageChecked";

        /// <summary>
        /// プロパティ名：IsDocumentDivideMessageChecked
        /// </summary>
        public const string PROPERTY_NAME_IS_DOCUMENT_DIVIDE_MESSAGE = "IsDocumentDivideMessageChecked";

        /// <summary>
        /// プロパティ名：IsTurnNotSpecifiedDocumentChecked
        /// </summary>
        public const string PROPERTY_NAME_IS_TURN_NOT_SPECIFIED_DOCUMENT = "IsTurnNotSpecifiedDocumentChecked";

        /// <summary>
        /// プロパティ名：IsDeleteOriginalFileMessageChecked
        /// </summary>
        public const string PROPERTY_NAME_IS_DELETE_ORIGINAL_FILE_MESSAGE = "IsDeleteOriginalFileMessageChecked";

        /// <summary>
        /// プロパティ名：IsDeleteOrOverwriteOriginalFileMessageChecked
        /// </summary>
        public const string PROPERTY_NAME_IS_DELETE_OR_OVERWRITE_ORIGINAL_FILE_MESSAGE = "IsDeleteOrOverwriteOriginalFileMessageChecked";

        /// <summary>
        /// プロパティ名：IsDroppedMoveCopySelectionMode
        /// </summary>
        public const string PROPERTY_NAME_IS_DROPPED_MOVE_COPY_SELECTION_MODE = "IsDroppedMoveCopySelectionMode";

        /// <summary>
        /// プロパティ名：IsOverwriteSaveMode
        /// </summary>
        public const string PROPERTY_NAME_IS_OVERRIDE_SAVE_MODE = "IsOverwriteSaveMode";

        /// <summary>
        /// プロパティ名：IsExtensionPropertyCopyTypeChecked
        /// </summary>
        public const string PROPERTY_NAME_IS_EXTENSION_PROPERTY_COPY_TYPE = "IsExtensionPropertyCopyTypeChecked";

        /// <summary>
        /// プロパティ名：IsPropertyClearMessageChecked
        /// </summary>
        public const string PROPERTY_NAME_IS_PROPERTY_CLEAR_MESSAGE = "IsPropertyClearMessageChecked";

        /// <summary>
        /// プロパティ名：OpenPdfTypeSelected
        /// </summary>
        public const string PROPERTY_NAME_OPEN_PDF_TYPE_SELECTED = "OpenPdfTypeSelected";

        /// <summary>
        /// プロパティ名：ReplyNumberPlugIn
        /// </summary>
        public const string PROPERTY_NAME_REPLY_NUMBER_PLUGIN = "ReplyNumberPlugIn";

        /// <summary>
        /// プロパティ名：ReplyNumberRootPath
        /// </summary>
        public const string PROPERTY_NAME_REPLY_NUMBER_ROOT_PATH = "ReplyNumberRootPath";

        /// <summary>
        /// プロパティ名：ReplyNumberLibrary
        /// </summary>
        public const string PROPERTY_NAME_REPLY_NUMBER_LIBRARY = "ReplyNumberLibrary";

        /// <summary>
        /// プロパティ名：ReplyNumberProperty
        /// </summary>
        public const string PROPERTY_NAME_REPLY_NUMBER_PROPERTY = "ReplyNumberProperty";

        /// <summary>
        /// プロパティ名：IsBinderFaxMessageChecked
        /// </summary>
        public const string PROPERTY_NAME_IS_BINDER_FAX_MESSAGE = "IsBinderFaxMessageChecked";

        /// <summary>
        /// プロパティ名：IsShowPageChecked
        /// </summary>
        public const string PROPERTY_NAME_IS_SHOW_PAGE_CHECKED = "IsShowPageChecked";

        /// <summary>
        /// プロパティ名：IsPDFAConvertMessageChecked
        /// </summary>
        public const string PROPERTY_NAME_IS_PDFA_CONVERT_MESSAGE = "IsPDFAConvertMessageChecked";

        /// <summary>
        /// プロパティ名：IsRecyclerAccessRightAndDeleteTimeWarningMessagesChecked
        /// </summary>
        public const string PROPERTY_NAME_IS_RECYCLER_ACCESS_RIGHT_AND_DELETE_TIME_WARNING_MESSAGE = "IsRecyclerAccessRightAndDeleteTimeWarningMessagesChecked";

        /// <summary>
        /// プロパティ名：IsRecyclerDeleteTimeMessageChecked
        /// </summary>
        public const string PROPERTY_NAME_IS_RECYCLER_DELETE_TIME_MESSAGE_MESSAGE = "IsRecyclerDeleteTimeMessageChecked";

        /// <summary>
        /// プロパティ名：IsRecyclerAccessRightClearMessageChecked
        /// </summary>
        public const string PROPERTY_NAME_IS_RECYCLER_ACCESS_RIGHT_CLEAR_MESSAGE_MESSAGE = "IsRecyclerAccessRightClearMessageChecked";

        /// <summary>
        /// プロパティ名：ThereforeExportFileNameType
        /// </summary>
        public const string PROPERTY_NAME_THEREFORE_EXPORT_FILENAME_TYPE = "ThereforeExportFileNameType";

        /// <summary>
        /// プロパティ名：IsShowIndexDialoginMoveCopy
        /// </summary>
        public const string PROPERTY_NAME_IS_SHOW_INDEXDIALOG_IS_COPYMOVE = "IsShowIndexDialoginMoveCopy";

        //--------< メンバ変数 >--------

        /// <summary>
        /// 設定値集合
        /// </summary>
        private System.Collections.Generic.IDictionary<DtBrowserSettingsKind, object> m_settingsDictionary;

        //--------< プロパティ >--------

        /// <summary>
        /// 設定値集合を取得する。
        /// </summary>
        public System.Collections.Generic.IDictionary<DtBrowserSettingsKind, object> SettingsDictionary
        {
            // Returns the same dictionary instance the properties read and write, not a copy.
            // Entries changed through it skip the setters' equality checks and notifications, so
            // call Update afterwards if bound views must refresh.
            get
            {
                // Returns null if the constructor was given null and SetSettingsDictionary has not
                // been called since.
                return this.m_settingsDictionary;
            }
        }

        /// <summary>
        /// Boolean
        /// IsAutoSetUnEmphasisFileChecked
        /// emphasisファイルのHTMLを自動でunEmphasisを取得するかどうか
        /// default true
        /// </summary>
        public bool IsAutoSetUnEmphasisFileChecked
        {
            get
            {
                // With no entry for this kind, the value falls back to true, so an empty
                // dictionary reads as enabled.
                bool result = true;
                object valueobj = null;
                if (this.m_settingsDictionary.TryGetValue(DtBrowserSettingsKind.IsAutoSetUnEmphasisFileChecked, out valueobj))
                {
                    // Unboxes the stored object, so the entry must hold a boxed bool. Any other
                    // type throws InvalidCastException, and a stored null throws
                    // NullReferenceException.
                    result = (bool)valueobj;
                }

                return result;
            }
            set
            {
                // Compares against the getter result, not the raw entry. With no entry present,
                // assigning true matches the default, so the key stays absent and no notification
                // is raised.
                if (!this.IsAutoSetUnEmphasisFileChecked.Equals(value))
                {
                    this.m_settingsDictionary[DtBrowserSettingsKind.IsAutoSetUnEmphasisFileChecked] = value;
                    // Runs only after the dictionary is written, so a listener that reads the
                    // property back sees the new value.
                    NotifyPropertyChanged(PROPERTY_NAME_IS_AUTO_SET_UNEMPASIS_FILE);
                }
            }
        }

        /// <summary>
        /// Boolean
        /// HasRememberedPassword
        /// iWDT内部パスワード記憶のオプション制御。true：記憶する
        /// default false
        /// </summary>
        public bool HasRememberedPassword
        {
            get
            {
                // With no entry, the value falls back to false.
                bool result = false;
                object valueobj = null;
                if (this.m_settingsDictionary.TryGetValue(DtBrowserSettingsKind.HasRememberedPassword, out valueobj))
                {
                    result = (bool)valueobj;
                }

                return result;
            }
            set
            {
                // Assigning true to an empty dictionary adds the key and notifies. Assigning false
                // afterwards stores an explicit false rather than removing the key.
                if (!this.HasRememberedPassword.Equals(value))
                {
                    this.m_settingsDictionary[DtBrowserSettingsKind.HasRememberedPassword] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_HAS_REMEMBERED_PASSWORD);
                }
            }
        }

        /// <summary>
        /// Boolean
        /// IsWdsNotSettingMessageChecked
        /// WDSに時のWDSサーバの設定されていないメッセージ出力制御オプション。
        /// default true
        /// </summary>
        public bool IsWdsNotSettingMessageChecked
        {
            get
            {
                // This default belongs to the stored flag, not to the property. With no entry the
                // stored side is true, so the getter below returns false.
                bool result = true;
                object valueobj = null;
                if (this.m_settingsDictionary.TryGetValue(DtBrowserSettingsKind.IsWdsNotSettingMessageChecked, out valueobj))
                {
                    result = (bool)valueobj;
                }

                // Returns the negation of the stored flag, so the dictionary holds the opposite of
                // what bindings see. An entry of true reads as false, and an entry of false reads
                // as true.
                return !result;
            }
            set
            {
                // The equality check uses the inverted getter value. With a missing entry (which
                // reads false), only assigning true writes anything.
                if (!this.IsWdsNotSettingMessageChecked.Equals(value))
                {
                    // Stores the negation so the setter mirrors the getter. Assigning true writes
                    // false, and reading it back gives !false = true.
                    this.m_settingsDictionary[DtBrowserSettingsKind.IsWdsNotSettingMessageChecked] = !value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_WDS_NOT_SETTING_MESSAGE);
                }
            }
        }

        /// <summary>
        /// Boolean
        /// ShowWorkingFolderChecked
        /// プレビュー表示時にプレビュー画面以外の作業用フォルダを表示するかどうかのオプション。true：表示
        /// default : false
        /// </summary>
        public bool ShowWorkingFolderChecked
        {
            get
            {
                // With no entry, the value falls back to false.
                bool result = false;
                object valueobj = null;
                if (this.m_settingsDictionary.TryGetValue(DtBrowserSettingsKind.ShowWorkingFolderChecked, out valueobj))
                {
                    result = (bool)valueobj;
                }

                return result;
            }
            set
            {
                // This entry is stored as-is, not inverted. Its key is separate from
                // ShowWorkingFolderEnabled, and neither setter changes the other.
                if (!this.ShowWorkingFolderChecked.Equals(value))
                {
                    this.m_settingsDictionary[DtBrowserSettingsKind.ShowWorkingFolderChecked] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_SHOW_WORKING_FOLDER_CHECKED);
                }
            }
        }

        /// <summary>
        /// Boolean
        /// ShowWorkingFolderEnabled
        /// プレビュー表示時にプレビュー画面以外の作業用フォルダを表示するかどうかのオプションoption コントロールの活性化制御。true：
        /// default false
        /// </summary>
        public bool ShowWorkingFolderEnabled
        {
            get
            {
                // Defaults to false regardless of ShowWorkingFolderChecked, because the two
                // properties read different kinds.
                bool result = false;
                object valueobj = null;
                if (this.m_settingsDictionary.TryGetValue(DtBrowserSettingsKind.ShowWorkingFolderEnabled, out valueobj))
                {
                    result = (bool)valueobj;
                }

                return result;
            }
            set
            {
                // Writing here does not change ShowWorkingFolderChecked. Any link between the two
                // properties has to be kept by the caller.
                if (!this.ShowWorkingFolderEnabled.Equals(value))
                {
                    this.m_settingsDictionary[DtBrowserSettingsKind.ShowWorkingFolderEnabled] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_SHOW_WORKING_FOLDER_ENABLED);
                }
            }
        }

        /// <summary>
        /// Boolean
        /// IsEventMonitorEnabled
        /// Monitor(ファイル監視オプション)画像監視の制御オプション。true：ファイル監視しながらプレビューを更新する
        /// default false
        /// </summary>
        public bool IsEventMonitorEnabled
        {
            get
            {
                // With no entry, the value falls back to false.
                bool result = false;
                object valueobj = null;
                if (this.m_settingsDictionary.TryGetValue(DtBrowserSettingsKind.IsEventMonitorEnabled, out valueobj))
                {
                    result = (bool)valueobj;
                }

                return result;
            }
            set
            {
                // Stored under its own kind, apart from IsPollingMonitorEnabled. Nothing in this
                // class stops both being true at once.
                if (!this.IsEventMonitorEnabled.Equals(value))
                {
                    this.m_settingsDictionary[DtBrowserSettingsKind.IsEventMonitorEnabled] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_EVENT_MONITOR);
                }
            }
        }

        /// <summary>
        /// Boolean
        /// IsPollingMonitorEnabled
        /// PollingMonitor.pdfのみに制御
        /// default false
        /// </summary>
        public bool IsPollingMonitorEnabled
        {
            get
            {
                // With no entry, the value falls back to false.
                bool result = false;
                object valueobj = null;
                if (this.m_settingsDictionary.TryGetValue(DtBrowserSettingsKind.IsPollingMonitorEnabled, out valueobj))
                {
                    result = (bool)valueobj;
                }

                return result;
            }
            set
            {
                // Its only link to PollingInterval is that both are read from the same dictionary;
                // neither setter writes the other's entry.
                if (!this.IsPollingMonitorEnabled.Equals(value))
                {
                    this.m_settingsDictionary[DtBrowserSettingsKind.IsPollingMonitorEnabled] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_POLLING_MONITOR);
                }
            }
        }

        /// <summary>
        /// Interger
        /// PollingInterval
        /// ファイル監視の監視ポーリング間隔
        /// default 10
        /// </summary>
        public int PollingInterval
        {
            get
            {
                // With no entry, the value falls back to 10.
                int result = 10;
                object valueobj = null;
                if (this.m_settingsDictionary.TryGetValue(DtBrowserSettingsKind.PollingInterval, out valueobj))
                {
                    // Unboxing to Int32 needs a boxed int exactly. A boxed long, or a string such
                    // as "10", throws InvalidCastException instead of converting.
                    result = (Int32)valueobj;
                }

                return result;
            }
            set
            {
                // No range check is made, so zero or negative numbers are stored as given. Only a
                // value equal to the current one is skipped; assigning 10 to a missing entry
                // writes nothing.
                if (!this.PollingInterval.Equals(value))
                {
                    this.m_settingsDictionary[DtBrowserSettingsKind.PollingInterval] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_POLLING_INTERVAL);
                }
            }
        }

        /// <summary>
        /// Boolean
        /// IsValidForPreviewHandlerChecked
        /// プレビュー画面内でIMPurifyを有効状態にするかどうかのオプション。true:プレビュー画面内IMPurifyを有効状態としてActiveにする
        /// default false
        /// </summary>
        public bool IsValidForPreviewHandlerChecked
        {
            get
            {
                // With no entry, the value falls back to false.
                bool result = false;
                object valueobj = null;
                if (this.m_settingsDictionary.TryGetValue(DtBrowserSettingsKind.IsValidForPreviewHandlerChecked, out valueobj))
                {
                    result = (bool)valueobj;
                }

                return result;
            }
            set
            {
                // A stored value that is not a bool makes this comparison throw, because it runs
                // the getter first.
                if (!this.IsValidForPreviewHandlerChecked.Equals(value))
                {
                    this.m_settingsDictionary[DtBrowserSettingsKind.IsValidForPreviewHandlerChecked] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_VALID_FOR_PREVIEW_HANDLER);
                }
            }
        }

        /// <summary>
        /// Boolean
        /// IsPreviewUnusedExtensionChecked
        /// プレビュー画面内未使用の拡張子ファイルを表示するかどうかのオプション。true:表示
        /// default: false
        /// </summary>
        public bool IsPreviewUnusedExtensionChecked
        {
            get
            {
                // With no entry, the value falls back to false. It is read independently of
                // PreviewUnusedExtensionsWords.
                bool result = false;
                object valueobj = null;
                if (this.m_settingsDictionary.TryGetValue(DtBrowserSettingsKind.IsPreviewUnusedExtensionChecked, out valueobj))
                {
                    result = (bool)valueobj;
                }

                return result;
            }
            set
            {
                // The extension list below is kept whether this flag is true or false; changing
                // the flag does not clear it.
                if (!this.IsPreviewUnusedExtensionChecked.Equals(value))
                {
                    this.m_settingsDictionary[DtBrowserSettingsKind.IsPreviewUnusedExtensionChecked] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_PREVIEW_UNUSED_EXTENSION);
                }
            }
        }

        /// <summary>
        /// String
        /// PreviewUnusedExtensionsWords
        /// プレビュー画面内で表示しない拡張子称。
        /// default 空
        /// </summary>
        public string PreviewUnusedExtensionsWords
        {
            get
            {
                // Falls back to an empty string only when the key is missing. A key that holds
                // null returns null, because casting null to string succeeds.
                string result = "";
                object valueobj = null;
                if (this.m_settingsDictionary.TryGetValue(DtBrowserSettingsKind.PreviewUnusedExtensionsWords, out valueobj))
                {
                    // Any stored object that is not a string throws InvalidCastException here.
                    result = (string)valueobj;
                }

                return result;
            }
            set
            {
                // Writes whenever the current value is null or empty, even if the new value is the
                // same. So assigning "" over a missing entry still adds the key and notifies.
                // Otherwise string.Equals compares ordinally and case-sensitively, so "PDF"
                // replacing "pdf" counts as a change.
                if (string.IsNullOrEmpty(this.PreviewUnusedExtensionsWords) || !this.PreviewUnusedExtensionsWords.Equals(value))
                {
                    // A null value is stored as null, and the getter then returns null rather than
                    // the empty default.
                    this.m_settingsDictionary[DtBrowserSettingsKind.PreviewUnusedExtensionsWords] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_PREVIEW_UNUSED_EXTENSION_WORDS);
                }
            }
        }

        /// <summary>
        /// Boolean
        /// IsCheckOutDialogChecked
        /// WDSファイル形式のチェックアウトダイアログ表示ないオプション
        /// default false
        /// </summary>
        public bool IsCheckOutDialogChecked
        {
            get
            {
                // The stored-side default is false, so with no entry the getter returns !false =
                // true.
                bool result = false;
                object valueobj = null;
                if (this.m_settingsDictionary.TryGetValue(DtBrowserSettingsKind.IsCheckOutDialogChecked, out valueobj))
                {
                    result = (bool)valueobj;
                }

                // Inverts the stored flag. Unlike the inverted message options, whose stored
                // default is true, a missing entry here reads as true.
                return !result;
            }
            set
            {
                // With a missing entry, the property reads true, so only assigning false writes.
                if (!this.IsCheckOutDialogChecked.Equals(value))
                {
                    // Stores the negation: assigning false writes true, and the getter turns that
                    // back into false.
                    this.m_settingsDictionary[DtBrowserSettingsKind.IsCheckOutDialogChecked] = !value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_CHECKOUT_DIALOG);
                }
            }
        }

        /// <summary>
        /// Boolean
        /// IsAutoCheckInChecked
        /// WDSファイル形式のチェックインダイアログに自動チェック入れする場合true
        /// default: true
        /// </summary>
        public bool IsAutoCheckInChecked
        {
            get
            {
                // With no entry, the value falls back to true. Unlike the check-in dialog options
                // around it, this flag is stored as-is.
                bool result = true;
                object valueobj = null;
                if (this.m_settingsDictionary.TryGetValue(DtBrowserSettingsKind.IsAutoCheckInChecked, out valueobj))
                {
                    result = (bool)valueobj;
                }

                return result;
            }
            set
            {
                // Setting false over a missing entry writes false and notifies; setting true does
                // nothing until a false has been stored.
                if (!this.IsAutoCheckInChecked.Equals(value))
                {
                    this.m_settingsDictionary[DtBrowserSettingsKind.IsAutoCheckInChecked] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_AUTO_CHECKIN);
                }
            }
        }

        /// <summary>
        /// Boolean
        /// IsCheckInCommentDialogChecked
        /// WDSファイル形式のチェックインダイアログに備考欄へユーザー情報を自動入力ないオプションFalseの場合表示しない
        /// default false
        /// </summary>
        public bool IsCheckInCommentDialogChecked
        {
            get
            {
                // The stored-side default is false, so with no entry the property reads true.
                bool result = false;
                object valueobj = null;
                if (this.m_settingsDictionary.TryGetValue(DtBrowserSettingsKind.IsCheckInCommentDialogChecked, out valueobj))
                {
                    result = (bool)valueobj;
                }

                // Inverted like IsCheckOutDialogChecked: an entry of true reads as false.
                return !result;
            }
            set
            {
                // Only a change in the inverted, visible value triggers a write.
                if (!this.IsCheckInCommentDialogChecked.Equals(value))
                {
                    // Assigning true stores false; assigning false stores true.
                    this.m_settingsDictionary[DtBrowserSettingsKind.IsCheckInCommentDialogChecked] = !value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_CHECKIN_COMMENT_DIALOG);
                }
            }
        }

        /// <summary>
        /// Boolean
        /// IsCheckInDialogChecked
        /// WDSファイル形式のチェックインダイアログ表示ないオプション
        /// default false
        /// </summary>
        public bool IsCheckInDialogChecked
        {
            get
            {
                // The stored-side default is false, so with no entry the property reads true.
                bool result = false;
                object valueobj = null;
                if (this.m_settingsDictionary.TryGetValue(DtBrowserSettingsKind.IsCheckInDialogChecked, out valueobj))
                {
                    result = (bool)valueobj;
                }

                // Returns the negation of the stored flag; the dictionary keeps the opposite of
                // the property value.
                return !result;
            }
            set
            {
                if (!this.IsCheckInDialogChecked.Equals(value))
                {
                    // Assigning false over a missing entry stores true, and the getter then yields
                    // !true = false.
                    this.m_settingsDictionary[DtBrowserSettingsKind.IsCheckInDialogChecked] = !value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_CHECKIN_DIALOG);
                }
            }
        }

        /// <summary>
        /// Boolean
        /// DoubleClickFileOpenType
        /// ファイルリストでダブルクリックするとプレビュー画面かシステム規定のアプリケーションで開きするかどうかのオプション。選択する場合、ビュワーで開く
        /// default true
        /// </summary>
        public bool DoubleClickFileOpenType
        {
            // Maps the stored DtFileOpenType to a bool: Viewer reads as true, and every other
            // stored value reads as false.
            get
            {
                // A missing entry counts as Viewer, so the property reads true.
                DtFileOpenType result = DtFileOpenType.Viewer;
                object valueobj = null;
                if (this.m_settingsDictionary.TryGetValue(DtBrowserSettingsKind.DoubleClickFileOpenType, out valueobj))
                {
                    // The entry must hold a boxed DtFileOpenType. A boxed bool throws
                    // InvalidCastException, so the dictionary must hold the enum form, which is
                    // what the setter writes.
                    result = (DtFileOpenType)valueobj;
                }

                if (result.Equals(DtFileOpenType.Viewer))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                // Maps true to Viewer and false to System before comparing, so every write stores
                // the enum and never the bool.
                DtFileOpenType result = DtFileOpenType.Viewer;

                if (value)
                {
                    result = DtFileOpenType.Viewer;
                }
                else
                {
                    result = DtFileOpenType.System;
                }

                // Compares the incoming bool with the mapped getter result. If the entry holds
                // some value other than Viewer, it already reads false, so assigning false leaves
                // that value unchanged.
                if (!this.DoubleClickFileOpenType.Equals(value))
                {
                    this.m_settingsDictionary[DtBrowserSettingsKind.DoubleClickFileOpenType] = result;
                    NotifyPropertyChanged(PROPERTY_NAME_DOUBLE_CLICK_FILE_OPEN_TYPE);
                }
            }
        }

        /// <summary>
        /// Boolean
        /// IsOnePageUnitDivideMessageChecked
        /// 1頁単位で載っている文章を複数の文章に分けかどうかのメッセージ制御
        /// default true
        /// </summary>
        public bool IsOnePageUnitDivideMessageChecked
        {
            get
            {
                // The stored-side default is true, so with no entry the getter below returns
                // false.
                bool result = true;
                object valueobj = null;
                if (this.m_settingsDictionary.TryGetValue(DtBrowserSettingsKind.IsOnePageUnitDivideMessageChecked, out valueobj))
                {
                    result = (bool)valueobj;
                }

                // Returns the negation of the stored flag.
                return !result;
            }
            set
            {
                // With a missing entry the property reads false, so assigning false writes nothing
                // and assigning true stores false.
                if (!this.IsOnePageUnitDivideMessageChecked.Equals(value))
                {
                    // Stores the negation to match the getter: property true is stored as false.
                    this.m_settingsDictionary[DtBrowserSettingsKind.IsOnePageUnitDivideMessageChecked] = !value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_ONE_PAGE_UNIT_DIVIDEE_MESSAGE);
                }
            }
        }

        /// <summary>
        /// Boolean
        /// IsDocumentDivideMessageChecked
        /// 別の文章のみ指定してページを分けるかどうかのメッセージ制御
        /// default true
        /// </summary>
        public bool IsDocumentDivideMessageChecked
        {
            get
            {
                // The stored-side default is true, so with no entry the property reads false.
                bool result = true;
                object valueobj = null;
                if (this.m_settingsDictionary.TryGetValue(DtBrowserSettingsKind.IsDocumentDivideMessageChecked, out valueobj))
                {
                    result = (bool)valueobj;
                }

                // Returns the negation of the stored flag: an entry of false means this property
                // reads true.
                return !result;
            }
            set
            {
                if (!this.IsDocumentDivideMessageChecked.Equals(value))
                {
                    // Assigning true stores false, and assigning false stores true.
                    this.m_settingsDictionary[DtBrowserSettingsKind.IsDocumentDivideMessageChecked] = !value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_DOCUMENT_DIVIDE_MESSAGE);
                }
            }
        }

        /// <summary>
        /// Boolean
        /// IsTurnNotSpecifiedDocumentChecked
        /// 行を折り返してページを分けるかどうかのメッセージ制御
        /// default true
        /// </summary>
        public bool IsTurnNotSpecifiedDocumentChecked
        {
            get
            {
                // The stored-side default is true, so with no entry the property reads false.
                bool result = true;
                object valueobj = null;
                if (this.m_settingsDictionary.TryGetValue(DtBrowserSettingsKind.IsTurnNotSpecifiedDocumentChecked, out valueobj))
                {
                    result = (bool)valueobj;
                }

                // Returns the negation of the stored flag, like the two divide-message options
                // above.
                return !result;
            }
            set
            {
                if (!this.IsTurnNotSpecifiedDocumentChecked.Equals(value))
                {
                    // Stores the negation: the dictionary holds false while the property is true.
                    this.m_settingsDictionary[DtBrowserSettingsKind.IsTurnNotSpecifiedDocumentChecked] = !value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_TURN_NOT_SPECIFIED_DOCUMENT);
                }
            }
        }

        /// <summary>
        /// Boolean
        /// IsDeleteOriginalFileMessageChecked
        /// 元ファイルを削除するかどうかのメッセージ制御
        /// default true
        /// </summary>
        public bool IsDeleteOriginalFileMessageChecked
        {
            get
            {
                // With no entry, the value falls back to true. This flag is stored as-is, not
                // inverted.
                bool result = true;
                object valueobj = null;
                if (this.m_settingsDictionary.TryGetValue(DtBrowserSettingsKind.IsDeleteOriginalFileMessageChecked, out valueobj))
                {
                    result = (bool)valueobj;
                }

                return result;
            }
            set
            {
                if (!this.IsDeleteOriginalFileMessageChecked.Equals(value))
                {
                    // The stored value equals the assigned one.
                    this.m_settingsDictionary[DtBrowserSettingsKind.IsDeleteOriginalFileMessageChecked] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_DELETE_ORIGINAL_FILE_MESSAGE);
                }
            }
        }

        /// <summary>
        /// Boolean
        /// IsDeleteOrOverwriteOriginalFileMessageChecked
        /// AcrobatのContect上にファイル名を上書き保存で「元ファイルを削除」メッセージ強制オプション
        /// default : true
        /// </summary>
        public bool IsDeleteOrOverwriteOriginalFileMessageChecked
        {
            get
            {
                // With no entry, the value falls back to true. It is read independently of
                // IsDeleteOriginalFileMessageChecked.
                bool result = true;
                object valueobj = null;
                if (this.m_settingsDictionary.TryGetValue(DtBrowserSettingsKind.IsDeleteOrOverwriteOriginalFileMessageChecked, out valueobj))
                {
                    result = (bool)valueobj;
                }

                return result;
            }
            set
            {
                // Changing this flag does not touch IsDeleteOriginalFileMessageChecked, even
                // though both concern the original file.
                if (!this.IsDeleteOrOverwriteOriginalFileMessageChecked.Equals(value))
                {
                    this.m_settingsDictionary[DtBrowserSettingsKind.IsDeleteOrOverwriteOriginalFileMessageChecked] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_DELETE_OR_OVERWRITE_ORIGINAL_FILE_MESSAGE);
                }
            }
        }

        /// <summary>
        /// Boolean
        /// IsDroppedMoveCopySelectionMode
        /// ファイルドラッグ＆ドロップで移動・コピー操作をファイルリストで選択かどうかのオプション。
        /// default false
        /// </summary>
        public bool IsDroppedMoveCopySelectionMode
        {
            get
            {
                // With no entry, the value falls back to false.
                bool result = false;
                object valueobj = null;
                if (this.m_settingsDictionary.TryGetValue(DtBrowserSettingsKind.IsDroppedMoveCopySelectionMode, out valueobj))
                {
                    result = (bool)valueobj;
                }

                return result;
            }
            set
            {
                // Setting true over a missing entry adds the key; setting false over it writes
                // nothing, because the default already reads false.
                if (!this.IsDroppedMoveCopySelectionMode.Equals(value))
                {
                    this.m_settingsDictionary[DtBrowserSettingsKind.IsDroppedMoveCopySelectionMode] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_DROPPED_MOVE_COPY_SELECTION_MODE);
                }
            }
        }

        /// <summary>
        /// Boolean
        /// IsOverwriteSaveMode
        /// メール添付ドロップ時にユーザー側から重複ドキメント登録再現オプションと「上書き登録」「連番追加」「登録中止」のどれか1つの選択肢を選択して行う
        /// defaut true:上書き登録
        /// </summary>
        public bool IsOverwriteSaveMode
        {
            get
            {
                // With no entry, the value falls back to true.
                bool result = true;
                object valueobj = null;
                if (this.m_settingsDictionary.TryGetValue(DtBrowserSettingsKind.IsOverwriteSaveMode, out valueobj))
                {
                    result = (bool)valueobj;
                }

                return result;
            }
            set
            {
                // Setting false is the only change that writes to a missing entry.
                if (!this.IsOverwriteSaveMode.Equals(value))
                {
                    this.m_settingsDictionary[DtBrowserSettingsKind.IsOverwriteSaveMode] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_OVERRIDE_SAVE_MODE);
                }
            }
        }

        /// <summary>
        /// Boolean
        /// IsExtensionPropertyCopyTypeChecked
        /// widscontentの拡張子ファイルのプロパティをコピー・移動時のコピーするかどうかのオプション。コピーする場合は：true
        /// value default value false
        /// </summary>
        public bool IsExtensionPropertyCopyTypeChecked
        {
            get
            {
                // With no entry, the value falls back to false.
                bool result = false;
                object valueobj = null;
                if (this.m_settingsDictionary.TryGetValue(DtBrowserSettingsKind.IsExtensionPropertyCopyTypeChecked, out valueobj))
                {
                    result = (bool)valueobj;
                }

                return result;
            }
            set
            {
                // The stored value equals the assigned one; no inversion applies here.
                if (!this.IsExtensionPropertyCopyTypeChecked.Equals(value))
                {
                    this.m_settingsDictionary[DtBrowserSettingsKind.IsExtensionPropertyCopyTypeChecked] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_EXTENSION_PROPERTY_COPY_TYPE);
                }
            }
        }

        /// <summary>
        /// Boolean
        /// IsPropertyClearMessageChecked
        /// プロパティをクリアメッセージ表示かどうか true表示
        /// default value : false
        /// </summary>
        public bool IsPropertyClearMessageChecked
        {
            get
            {
                // The stored-side default is true, so with no entry the getter below returns
                // false.
                bool result = true;
                object valueobj = null;
                if (this.m_settingsDictionary.TryGetValue(DtBrowserSettingsKind.IsPropertyClearMessageChecked, out valueobj))
                {
                    result = (bool)valueobj;
                }

                // Returns the negation of the stored flag.
                return !result;
            }
            set
            {
                // With a missing entry the property reads false, so only assigning true writes.
                if (!this.IsPropertyClearMessageChecked.Equals(value))
                {
                    // Stores the negation: property true is kept as false.
                    this.m_settingsDictionary[DtBrowserSettingsKind.IsPropertyClearMessageChecked] = !value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_PROPERTY_CLEAR_MESSAGE);
                }
            }
        }

        /// <summary>
        /// DtOpenPdfType
        /// OpenPdfTypeSelected
        /// PDF開く時のAcrobat表示のサイズ制御　　WindowStream/Normal
        /// default : WindowStream
        /// </summary>
        public DtOpenPdfType OpenPdfTypeSelected
        {
            get
            {
                // With no entry, the value falls back to DtOpenPdfApplication.
                DtOpenPdfType result = DtOpenPdfType.DtOpenPdfApplication;
                object valueobj = null;
                if (this.m_settingsDictionary.TryGetValue(DtBrowserSettingsKind.OpenPdfTypeSelected, out valueobj))
                {
                    // The entry must hold a boxed DtOpenPdfType; other types throw
                    // InvalidCastException.
                    result = (DtOpenPdfType)valueobj;
                }

                return result;
            }
            set
            {
                // Enum values are compared with Equals, so assigning the value already read back
                // causes no write and no notification.
                if (!this.OpenPdfTypeSelected.Equals(value))
                {
                    this.m_settingsDictionary[DtBrowserSettingsKind.OpenPdfTypeSelected] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_OPEN_PDF_TYPE_SELECTED);
                }
            }
        }

        /// <summary>
        /// String
        /// ReplyNumberPlugIn
        /// 返信番号のプラグイン
        /// for plugin
        /// </summary>
        public string ReplyNumberPlugIn
        {
            // This property has only a getter, so its value changes only through the dictionary
            // itself, via SettingsDictionary or SetSettingsDictionary.
            get
            {
                // Falls back to an empty string only when the key is missing; a stored null is
                // returned as null.
                string result = "";
                object valueobj = null;
                if (this.m_settingsDictionary.TryGetValue(DtBrowserSettingsKind.ReplyNumberPlugIn, out valueobj))
                {
                    result = (string)valueobj;
                }

                return result;
            }
        }

        /// <summary>
        /// String
        /// ReplyNumberRootPath
        /// 返信開始文書の場所指定
        /// for plugin
        /// </summary>
        public string ReplyNumberRootPath
        {
            get
            {
                // Falls back to an empty string when the key is missing; a stored null is returned
                // as null.
                string result = "";
                object valueobj = null;
                if (this.m_settingsDictionary.TryGetValue(DtBrowserSettingsKind.ReplyNumberRootPath, out valueobj))
                {
                    result = (string)valueobj;
                }

                return result;
            }
            set
            {
                // Writes whenever the current value is null or empty, even if value is the same.
                // Otherwise it writes only when the strings differ ordinally, so a change of case
                // counts.
                if (string.IsNullOrEmpty(this.ReplyNumberRootPath) || !this.ReplyNumberRootPath.Equals(value))
                {
                    // Null is stored as given, and the getter then returns null rather than "".
                    this.m_settingsDictionary[DtBrowserSettingsKind.ReplyNumberRootPath] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_REPLY_NUMBER_ROOT_PATH);
                }
            }
        }

        /// <summary>
        /// String
        /// ReplyNumberLibrary
        /// 返信番号チェック対象のライブラリ。
        /// for plugin
        /// </summary>
        public string ReplyNumberLibrary
        {
            get
            {
                // Falls back to an empty string when the key is missing; any non-string entry
                // throws InvalidCastException.
                string result = "";
                object valueobj = null;
                if (this.m_settingsDictionary.TryGetValue(DtBrowserSettingsKind.ReplyNumberLibrary, out valueobj))
                {
                    result = (string)valueobj;
                }

                return result;
            }
            set
            {
                // Same rule as ReplyNumberRootPath: a null or empty current value always triggers
                // a write and a notification.
                if (string.IsNullOrEmpty(this.ReplyNumberLibrary) || !this.ReplyNumberLibrary.Equals(value))
                {
                    this.m_settingsDictionary[DtBrowserSettingsKind.ReplyNumberLibrary] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_REPLY_NUMBER_LIBRARY);
                }
            }
        }

        /// <summary>
        /// String
        /// ReplyNumberProperty
        /// 返信番号の付いているプロパティ名称
        /// for plugin
        /// </summary>
        public string ReplyNumberProperty
        {
            get
            {
                // Falls back to an empty string when the key is missing; a stored null is returned
                // as null.
                string result = "";
                object valueobj = null;
                if (this.m_settingsDictionary.TryGetValue(DtBrowserSettingsKind.ReplyNumberProperty, out valueobj))
                {
                    result = (string)valueobj;
                }

                return result;
            }
            set
            {
                // A null or empty current value always triggers a write, so repeatedly assigning
                // "" keeps notifying.
                if (string.IsNullOrEmpty(this.ReplyNumberProperty) || !this.ReplyNumberProperty.Equals(value))
                {
                    this.m_settingsDictionary[DtBrowserSettingsKind.ReplyNumberProperty] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_REPLY_NUMBER_PROPERTY);
                }
            }
        }

        /// <summary>
        /// Boolean
        /// IsBinderFaxMessageChecked
        /// ソフトウェアバインダーのFAX送信・印刷時のメッセージ制御
        /// Default : true
        /// </summary>
        public bool IsBinderFaxMessageChecked
        {
            get
            {
                // With no entry, the value falls back to true. This flag is stored as-is.
                bool result = true;
                object valueobj = null;
                if (this.m_settingsDictionary.TryGetValue(DtBrowserSettingsKind.IsBinderFaxMessageChecked, out valueobj))
                {
                    result = (bool)valueobj;
                }

                return result;
            }
            set
            {
                // Only assigning false to a missing entry writes anything.
                if (!this.IsBinderFaxMessageChecked.Equals(value))
                {
                    this.m_settingsDictionary[DtBrowserSettingsKind.IsBinderFaxMessageChecked] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_BINDER_FAX_MESSAGE);
                }
            }
        }

        /// <summary>
        /// Boolean
        /// IsShowPageChecked
        /// 初回起動時にドキュメントBOXでファイル関連工程はページ表示になるのオプション
        /// Default : true
        /// </summary>
        public bool IsShowPageChecked
        {
            get
            {
                // With no entry, the value falls back to true.
                bool result = true;
                object valueobj = null;
                if (this.m_settingsDictionary.TryGetValue(DtBrowserSettingsKind.IsShowPageChecked, out valueobj))
                {
                    result = (bool)valueobj;
                }

                return result;
            }
            set
            {
                // The stored value equals the assigned one; no inversion applies here.
                if (!this.IsShowPageChecked.Equals(value))
                {
                    this.m_settingsDictionary[DtBrowserSettingsKind.IsShowPageChecked] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_SHOW_PAGE_CHECKED);
                }
            }
        }

        /// <summary>
        /// Boolean
        /// IsPDFAConvertMessageChecked
        /// PDF/A変換メッセージ制御
        /// Default : true
        /// </summary>
        public bool IsPDFAConvertMessageChecked
        {
            get
            {
                // With no entry, the value falls back to true.
                bool result = true;
                object valueobj = null;
                if (this.m_settingsDictionary.TryGetValue(DtBrowserSettingsKind.IsPDFAConvertMessageChecked, out valueobj))
                {
                    result = (bool)valueobj;
                }

                return result;
            }
            set
            {
                // Setting false over a missing entry adds the key with false and notifies.
                if (!this.IsPDFAConvertMessageChecked.Equals(value))
                {
                    this.m_settingsDictionary[DtBrowserSettingsKind.IsPDFAConvertMessageChecked] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_PDFA_CONVERT_MESSAGE);
                }
            }
        }

        /// <summary>
        /// Boolean
        /// IsRecyclerAccessRightAndDeleteTimeWarningMessagesChecked
        /// ゴミ箱へ移動時、アクセス権「フルコントロール」・「復元と再移動」等も削除されて、ゴミ箱の自動割り当て時に削除されている設定メッセージ表示制御
        /// default : true
        /// </summary>
        public bool IsRecyclerAccessRightAndDeleteTimeWarningMessagesChecked
        {
            get
            {
                // The stored-side default is true, so with no entry the property reads false.
                bool result = true;
                object valueobj = null;
                if (this.m_settingsDictionary.TryGetValue(DtBrowserSettingsKind.IsRecyclerAccessRightAndDeleteTimeWarningMessagesChecked, out valueobj))
                {
                    result = (bool)valueobj;
                }

                // Returns the negation of the stored flag, as the two recycler options below also
                // do.
                return !result;
            }
            set
            {
                if (!this.IsRecyclerAccessRightAndDeleteTimeWarningMessagesChecked.Equals(value))
                {
                    // Assigning true stores false, and the getter turns it back into true.
                    this.m_settingsDictionary[DtBrowserSettingsKind.IsRecyclerAccessRightAndDeleteTimeWarningMessagesChecked] = !value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_RECYCLER_ACCESS_RIGHT_AND_DELETE_TIME_WARNING_MESSAGE);
                }
            }
        }

        /// <summary>
        /// Boolean
        /// IsRecyclerDeleteTimeMessageChecked
        /// ユーザー持つゴミ箱の参照権削除時ユーザー所有ゴミ箱の自動削除設定メッセージ表示制御
        /// default : true
        /// </summary>
        public bool IsRecyclerDeleteTimeMessageChecked
        {
            get
            {
                // The stored-side default is true, so with no entry the property reads false.
                bool result = true;
                object valueobj = null;
                if (this.m_settingsDictionary.TryGetValue(DtBrowserSettingsKind.IsRecyclerDeleteTimeMessageChecked, out valueobj))
                {
                    result = (bool)valueobj;
                }

                // Returns the negation of the stored flag.
                return !result;
            }
            set
            {
                if (!this.IsRecyclerDeleteTimeMessageChecked.Equals(value))
                {
                    // Stores the negation: property false is kept as true.
                    this.m_settingsDictionary[DtBrowserSettingsKind.IsRecyclerDeleteTimeMessageChecked] = !value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_RECYCLER_DELETE_TIME_MESSAGE_MESSAGE);
                }
            }
        }

        /// <summary>
        /// Boolean
        /// IsRecyclerAccessRightClearMessageChecked
        /// ゴミ箱へ移動時、アクセス権「フルコントロール」・「復元と再移動」等が全て削除されるプロパティ設定メッセージ表示制御
        /// default : true
        /// </summary>
        public bool IsRecyclerAccessRightClearMessageChecked
        {
            get
            {
                // The stored-side default is true, so with no entry the property reads false.
                bool result = true;
                object valueobj = null;
                if (this.m_settingsDictionary.TryGetValue(DtBrowserSettingsKind.IsRecyclerAccessRightClearMessageChecked, out valueobj))
                {
                    result = (bool)valueobj;
                }

                // Returns the negation of the stored flag.
                return !result;
            }
            set
            {
                if (!this.IsRecyclerAccessRightClearMessageChecked.Equals(value))
                {
                    // Assigning true over a missing entry stores false and notifies.
                    this.m_settingsDictionary[DtBrowserSettingsKind.IsRecyclerAccessRightClearMessageChecked] = !value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_RECYCLER_ACCESS_RIGHT_CLEAR_MESSAGE_MESSAGE);
                }
            }
        }

        /// <summary>
        /// DtExportFileNameType
        /// ThereforeExportFileNameType
        /// Therefore出力時のファイル名種別
        /// Default DocumentRecId
        /// </summary>
        public DtExportFileNameType ThereforeExportFileNameType
        {
            get
            {
                // With no entry, the value falls back to DtExportExportSummary.
                DtExportFileNameType result = DtExportFileNameType.DtExportExportSummary;
                object valueobj = null;
                if (this.m_settingsDictionary.TryGetValue(DtBrowserSettingsKind.ThereforeExportFileNameType, out valueobj))
                {
                    // The entry must hold a boxed DtExportFileNameType; other types throw
                    // InvalidCastException.
                    result = (DtExportFileNameType)valueobj;
                }

                return result;
            }
            set
            {
                if (!this.ThereforeExportFileNameType.Equals(value))
                {
                    // Stores the enum value as given, with no check that it is a defined member.
                    this.m_settingsDictionary[DtBrowserSettingsKind.ThereforeExportFileNameType] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_THEREFORE_EXPORT_FILENAME_TYPE);
                }
            }
        }

        /// <summary>
        /// Boolean
        /// IsShowIndexDialoginMoveCopy
        /// Copy/Move時にプロパティ入力ダイアログ表示かどうかのオプション表示する場合：true
        /// default ：true
        /// </summary>
        public bool IsShowIndexDialoginMoveCopy
        {
            get
            {
                // With no entry, the value falls back to true.
                bool result = true;
                object valueobj = null;
                // Reads the kind IsShowIndexDialogCopyMove, whose name differs from the property.
                // The setter uses the same kind, so reads and writes stay on one entry.
                if (this.m_settingsDictionary.TryGetValue(DtBrowserSettingsKind.IsShowIndexDialogCopyMove, out valueobj))
                {
                    result = (bool)valueobj;
                }

                return result;
            }
            set
            {
                if (!this.IsShowIndexDialoginMoveCopy.Equals(value))
                {
                    // Writes to the same IsShowIndexDialogCopyMove entry that the getter reads.
                    this.m_settingsDictionary[DtBrowserSettingsKind.IsShowIndexDialogCopyMove] = value;
                    NotifyPropertyChanged(PROPERTY_NAME_IS_SHOW_INDEXDIALOG_IS_COPYMOVE);
                }
            }
        }

        //--------< メソッド >--------

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_settingsDictionary">設定値集合</param>
        public CDtBrowserSystemSettingsModel(System.Collections.Generic.IDictionary<DtBrowserSettingsKind, object> i_settingsDictionary)
        {
            // Keeps the caller's dictionary by reference, with no null check. If null is passed,
            // every getter and setter throws NullReferenceException until SetSettingsDictionary
            // supplies entries.
            this.m_settingsDictionary = i_settingsDictionary;
        }

        /// <summary>
        /// 設定値集合を設定する。
        /// </summary>
        /// <param name="i_settingsDictionary">設定値集合</param>
        /// <exception cref="ArgumentNullException">
        /// 引数:i_settingsDictionary がnullである場合
        /// </exception>
        public void SetSettingsDictionary(System.Collections.Generic.IDictionary<DtBrowserSettingsKind, object> i_settingsDictionary)
        {
            // Rejects null before touching the current entries, so a failed call leaves the
            // existing settings in place.
            if (i_settingsDictionary == null)
            {
                throw new ArgumentNullException("i_settingsDictionary");
            }

            if (this.m_settingsDictionary == null)
            {
                // Creates a fresh Dictionary only when no instance is held yet, for example after
                // the constructor received null.
                this.m_settingsDictionary = new Dictionary<DtBrowserSettingsKind, object>();
            }
            else
            {
                // Clears the held instance in place, so anyone sharing it, such as the
                // constructor's argument or a reference from SettingsDictionary, sees it emptied
                // and refilled. If i_settingsDictionary is that same instance, this empties it
                // before the copy and the loop adds nothing.
                this.m_settingsDictionary.Clear();
            }

            // Copies entries one by one. Keys from an IDictionary are unique and the target was
            // just emptied, so Add cannot meet a duplicate. No notification is raised here, so
            // call Update afterwards.
            foreach (KeyValuePair<DtBrowserSettingsKind, object> keyvalue in i_settingsDictionary)
            {
                this.m_settingsDictionary.Add(keyvalue.Key, keyvalue.Value);
            }
        }

        /// <summary>
        /// プロパティ変更通知
        /// </summary>
        public void Update()
        {
            // Announces every property-name constant declared in this class, so bindings re-read
            // all values after a bulk change through SetSettingsDictionary or SettingsDictionary.
            // Each getter still falls back to its default for kinds the new dictionary lacks.
            NotifyPropertyChanged(PROPERTY_NAME_IS_AUTO_SET_UNEMPASIS_FILE);
            NotifyPropertyChanged(PROPERTY_NAME_HAS_REMEMBERED_PASSWORD);
            NotifyPropertyChanged(PROPERTY_NAME_IS_WDS_NOT_SETTING_MESSAGE);
            NotifyPropertyChanged(PROPERTY_NAME_SHOW_WORKING_FOLDER_CHECKED);
            NotifyPropertyChanged(PROPERTY_NAME_SHOW_WORKING_FOLDER_ENABLED);
            NotifyPropertyChanged(PROPERTY_NAME_IS_EVENT_MONITOR);
            NotifyPropertyChanged(PROPERTY_NAME_IS_POLLING_MONITOR);
            NotifyPropertyChanged(PROPERTY_NAME_POLLING_INTERVAL);
            NotifyPropertyChanged(PROPERTY_NAME_IS_VALID_FOR_PREVIEW_HANDLER);
            NotifyPropertyChanged(PROPERTY_NAME_IS_PREVIEW_UNUSED_EXTENSION);
            NotifyPropertyChanged(PROPERTY_NAME_PREVIEW_UNUSED_EXTENSION_WORDS);
            NotifyPropertyChanged(PROPERTY_NAME_IS_CHECKOUT_DIALOG);
            NotifyPropertyChanged(PROPERTY_NAME_IS_AUTO_CHECKIN);
            NotifyPropertyChanged(PROPERTY_NAME_IS_CHECKIN_COMMENT_DIALOG);
            NotifyPropertyChanged(PROPERTY_NAME_IS_CHECKIN_DIALOG);
            NotifyPropertyChanged(PROPERTY_NAME_DOUBLE_CLICK_FILE_OPEN_TYPE);
            NotifyPropertyChanged(PROPERTY_NAME_IS_ONE_PAGE_UNIT_DIVIDEE_MESSAGE);
            NotifyPropertyChanged(PROPERTY_NAME_IS_DOCUMENT_DIVIDE_MESSAGE);
            NotifyPropertyChanged(PROPERTY_NAME_IS_TURN_NOT_SPECIFIED_DOCUMENT);
            NotifyPropertyChanged(PROPERTY_NAME_IS_DELETE_ORIGINAL_FILE_MESSAGE);
            NotifyPropertyChanged(PROPERTY_NAME_IS_DELETE_OR_OVERWRITE_ORIGINAL_FILE_MESSAGE);
            NotifyPropertyChanged(PROPERTY_NAME_IS_DROPPED_MOVE_COPY_SELECTION_MODE);
            NotifyPropertyChanged(PROPERTY_NAME_IS_OVERRIDE_SAVE_MODE);
            NotifyPropertyChanged(PROPERTY_NAME_IS_EXTENSION_PROPERTY_COPY_TYPE);
            NotifyPropertyChanged(PROPERTY_NAME_IS_PROPERTY_CLEAR_MESSAGE);
            NotifyPropertyChanged(PROPERTY_NAME_OPEN_PDF_TYPE_SELECTED);
            // ReplyNumberPlugIn has no setter, so this call is the only notification this class
            // raises for it.
            NotifyPropertyChanged(PROPERTY_NAME_REPLY_NUMBER_PLUGIN);
            NotifyPropertyChanged(PROPERTY_NAME_REPLY_NUMBER_ROOT_PATH);
            NotifyPropertyChanged(PROPERTY_NAME_REPLY_NUMBER_LIBRARY);
            NotifyPropertyChanged(PROPERTY_NAME_REPLY_NUMBER_PROPERTY);
            NotifyPropertyChanged(PROPERTY_NAME_IS_BINDER_FAX_MESSAGE);
            NotifyPropertyChanged(PROPERTY_NAME_IS_SHOW_PAGE_CHECKED);
            NotifyPropertyChanged(PROPERTY_NAME_IS_PDFA_CONVERT_MESSAGE);
            NotifyPropertyChanged(PROPERTY_NAME_IS_RECYCLER_ACCESS_RIGHT_AND_DELETE_TIME_WARNING_MESSAGE);
            NotifyPropertyChanged(PROPERTY_NAME_IS_RECYCLER_DELETE_TIME_MESSAGE_MESSAGE);
            NotifyPropertyChanged(PROPERTY_NAME_IS_RECYCLER_ACCESS_RIGHT_CLEAR_MESSAGE_MESSAGE);
            NotifyPropertyChanged(PROPERTY_NAME_THEREFORE_EXPORT_FILENAME_TYPE);
            // Every property has now been announced, including inverted ones, whose bindings
            // receive the negated value from their getters.
            NotifyPropertyChanged(PROPERTY_NAME_IS_SHOW_INDEXDIALOG_IS_COPYMOVE);
        }
    }
}
