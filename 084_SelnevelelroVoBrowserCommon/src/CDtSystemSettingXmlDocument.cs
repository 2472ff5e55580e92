/*
 * Holds the browser's system settings in memory and moves them to and from an XML file whose root
 * children each carry a property attribute naming a setting and a value attribute holding its
 * text. SetInitialNodeData reads the default settings file and a given settings file, applies
 * every given value through setProperty, then fills each name the given file lacks from the
 * defaults. SaveSystemSettingXmlDocument loads an existing file, or the defaults when it is
 * missing, and overwrites each value with the matching property rendered by getDataFromProperty.
 * Both wait on a mutex under the same name before touching any file. After a load or save of the
 * user's own SystemSetting.xml, its last-write time is stored, and IsEnableWatching compares that
 * time with the file on disk. A lock object handed to the constructor guards only the four
 * check-in related properties; the rest are plain field accessors.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Xml;

using Selnevel.iW.Common.Library.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Utility;

/// <summary>
///	[クラス概要]
///		SystemSettingXmlの各要素を表す定義クラス
/// </summary>
namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    ///	[クラス概要]
    ///		SystemSettingXmlの各要素を表す定義クラス
    /// </summary>
    public class CDtSystemSettingXmlDocument
    {
        #region	メンバー変数
        //	変数DtOpenPdfType：
        //		PDFオープンアプリケーションの区分を示す変数です。
        private DtOpenPdfType m_openPdfType = DtOpenPdfType.DtOpenPdfApplication;

        //	変数string：
        //		ReplyPlugIn番号採番機ファイル名を示す変数です。
        private string m_replyNumberPlugIn = string.Empty;

        //	変数string：
        //		ReplyPlugIn番号採番機ルートパスを示す変数です。
        private string m_replyNumberRootPath = string.Empty;

        //	変数string：
        //		ReplyPlugIn番号採番機ライブラリを示す変数です。
        private string m_replyNumberLibrary = string.Empty;

        //	変数string：
        //		ReplyPlugIn番号採番機プロパティを示す変数です。
        private string m_replyNumberProperty = string.Empty;

        //	変数bool：
        //		プレビューハンドラの有効性を示す変数です。
        private bool m_isValidForPreviewHandler = true;

        //	変数DtFileOpenType：
        //		ダブルクリック時アプリケーションの起動モードを示す変数です。
        private DtFileOpenType m_doubleClickOpenType = DtFileOpenType.Viewer;

        //	変数bool：
        //		ワーキングフォルダ表示の有効性を示す変数です。
        private bool m_showWorkingFolder;

        //	変数bool：
        //		uniFLOW有効性を示す変数です。
        private bool m_isEnableUniFlow;

        //	変数bool：
        //		拡張属性 コピー元アイテムを示す変数です。
        private bool m_extensionPropertyCopyType;

        //	変数bool：
        //		自動半強調補正設定示す変数です。
        private bool m_autoSetUnEmphasisFile = true;

        //	変数bool：
        //		分割済み原稿設定示す変数です。
        private bool m_isReservedDivideFile = true;

        //変数 bool:
        //  1ページ単位分割時の分割済み原稿設定示す変数です。
        private bool m_isReservedOnePageUnitDivideFile = true;

        //	変数DtReservedType：
        //		変換済み原稿設定示す変数です。
        private DtReservedType m_isReservedConvertFile = DtReservedType.Reserve;

        //	変数bool：
        //		オリジナルファイル削除警告メッセージ示す変数です。
        private bool m_isDeleteOriginalFileMessage = true;

        //	変数bool：
        //		オリジナルファイル削除・上書き警告メッセージ示す変数です。
        private bool m_isDeleteOrOverwriteOriginalFileMessage = true;

        //	変数bool：
        //		一枚ずつ分割メッセージ表示設定を示す変数です。
        private bool m_isOnePageUnitDivideMessage;

        //	変数bool：
        //		文書分割メッセージ表示設定を示す変数です。
        private bool m_isDocumentDivideMessage;

        //	変数bool：
        //		文書処理の初期設定値、オプション処理の初期設定値 表示設定を示す変数です。
        private bool m_isTurnNotSpecifiedDocument;

        //	変数bool：
        //		プロパティの消去メッセージ表示設定を示す変数です。
        private bool m_isPropertyClearMessage;

        //	変数bool：
        //		WDS未設定メッセージ表示設定を示す変数です。
        private bool m_isWdsNotSettingMessage;

        //	変数bool：
        //		進捗管理方式：イベント有効性を示す変数です。
        private bool m_isEventMonitor = true;

        //	変数bool：
        //		進捗管理方式：ポーリング有効性を示す変数です。
        private bool m_isPollingMonitor = true;

        //	変数int：
        //		ポーリング間隔を示す変数です。
        private int m_pollingInterval = 10;

        //	変数bool：
        //		ネットワークライブラリプレビューファイル作成有無を示す変数です。
        private bool m_isCreateNetworkLibPreviewFile = true;

        //	変数int：
        //		ツリークリック時のツリー展開用待機時間を示す変数です。
        private int m_autoExpandWaitTime = 500;

        //	変数bool：
        //		移動・コピー時のモード選択ダイアログ表示の有無を示す変数です。
        private bool m_isDroppedMoveCopySelectionMode;

        //	変数bool：
        //		取り消し線PDF作成専用印刷ドライバからPDF保存時「上書き」か「別名で保存」かを示す変数です。
        private bool m_isOverwriteSaveMode =true;

        //	変数bool：
        //		ブラウザで各種ファイル形式を開いた際の拡張機能の利用有無を示す設定です。
        private bool m_isExtensionFunctionMode = true;

        //	変数bool：
        //		ファイル名表示を切り替える設定です。
        private bool m_isShowPage = true;

        //	変数bool：
        //		PDF/A形式への変換結果と、フォント埋め込み必須のPDFファイルへの変換を示すメッセージ表示を切り替える設定。
        private bool m_isPDFAConvertMessage = true;

        //変数ulong:
        //  容量不足とみなす空き容量の閾値(byte)
        private ulong m_diskFreeSpaceThreshold = 1073741824;

        //変数int:
        //  内容変更チェック(マルチ起動)時のスレッドウェイト時間(ms)
        private int m_checkMultiStartWaitTime = 10000;

        //変数bool:
        //  アクセス権と削除時間警告メッセージの表示の有無
        private bool m_isRecyclerAccessRightAndDeleteTimeWarningMessages;

        //変数bool:
        //  削除時間警告メッセージの表示の有無
        private bool m_isRecyclerDeleteTimeMessage;

        //変数bool:
        //  アクセス権設定解除警告メッセージの表示の有無
        private bool m_isRecyclerAccessRightClearMessage;

        //返却の属性をコピーする際のコピー元ファイル名
        private DtExportFileNameType m_thereforeExportFileNameType = DtExportFileNameType.DtExportExportSummary;

        //変数bool:
        //  移動・コピー時にインデックスダイアログを表示するか
        private bool m_isShowIndexDialoginMoveCopy;

        //変数object:
        //  システム設定データ利用時外部から受取ったロック用オブジェクト
        private object m_systemSettingDataLockData;
        #endregion

        #region 定数宣言
        /// <summary>
        /// Each constant is the exact property attribute text of one setting item. setProperty and
        /// getDataFromProperty compare with string.Equals, which is ordinal and case-sensitive, so
        /// an item spelled "auto check in" would match nothing: it is ignored on load and its text
        /// is left untouched on save.
        /// </summary>
        private const string SYSTEM_SETTING_PROPERTY_AUTO_CHECKIN = "Auto Check In";
        private const string SYSTEM_SETTING_PROPERTY_CHECKOUT_DIALOG = "Check Out Dialog";
        private const string SYSTEM_SETTING_PROPERTY_CHECKIN_DIALOG = "Check In Dialog";
        private const string SYSTEM_SETTING_PROPERTY_CHECKIN_COMMENT_DIALOG = "Check In Comment Dialog";
        private const string SYSTEM_SETTING_PROPERTY_PDF_OPEN_APL = "PDF File Open APL";
        /// <summary>
        /// This item and the Reply Number items after it are plain strings, stored and written back
        /// as-is with no trimming or parsing.
        /// </summary>
        private const string SYSTEM_SETTING_PROPERTY_REPLY_NUMBER_PLUGIN = "Reply Number PlugIn";
        private const string SYSTEM_SETTING_PROPERTY_REPLY_NUMBER_ROOTPATH = "Reply Number RootPath";
        private const string SYSTEM_SETTING_PROPERTY_REPLY_NUMBER_LIBRARY = "Reply Number Library";
        private const string SYSTEM_SETTING_PROPERTY_REPLY_NUMBER_PROPERTY = "Reply Number Property";
        private const string SYSTEM_SETTING_PROPERTY_USE_PREVIEW_HANDLER = "Use Preview Handler";
        private const string SYSTEM_SETTING_PROPERTY_DOUBLE_CLICK_OPEN = "Double Click Open";
        private const string SYSTEM_SETTING_PROPERTY_SHOW_WORKING_FOLDER = "Show Working Folder";
        private const string SYSTEM_SETTING_PROPERTY_EXTENSION_PROPERTY_COPY_TYPE = "Extension Property Copy Type";
        private const string SYSTEM_SETTING_PROPERTY_AUTO_SET_UNEMPHASIS = "Auto Set UnEmphasis";
        private const string SYSTEM_SETTING_PROPERTY_RESERVE_DIVIDED_FILE = "Reserve DividedFile";
        private const string SYSTEM_SETTING_PROPERTY_RESERVE_ONEPAGEUNIT_DIVIDED_FILE = "Reserve OnePageUnitDividedFile";
        private const string SYSTEM_SETTING_PROPERTY_RESERVE_CONVERTED_FILE = "Reserve ConvertedFile";
        private const string SYSTEM_SETTING_PROPERTY_DELETE_ORIGINALFILE_MESSAGE = "Delete OriginalFile Message";
        private const string SYSTEM_SETTING_PROPERTY_DELETE_OR_OVERWRITE_ORIGINALFILE_MESSAGE = "Delete Or Overwrite OriginalFile Message";
        private const string SYSTEM_SETTING_PROPERTY_ONE_PAGE_UNIT_DIVIDE_MESSAGE = "One Page Unit Divide Message";
        private const string SYSTEM_SETTING_PROPERTY_DOCUMENT_DIVIDE_MESSAGE = "Document Divide Message";
        private const string SYSTEM_SETTING_PROPERTY_TURN_NOT_SPECIFIED_DOCUMENT = "Turn Not Specified Document";
        private const string SYSTEM_SETTING_PROPERTY_PROPERTY_CLEAR_MESSAGE = "Property Clear Message";
        private const string SYSTEM_SETTING_PROPERTY_WDS_NOT_SETTING_MESSAGE = "WDS Not Setting Message";
        private const string SYSTEM_SETTING_PROPERTY_EVENT_MONITOR = "Event Monitor";
        private const string SYSTEM_SETTING_PROPERTY_POLLING_MONITOR = "Polling Monitor";
        private const string SYSTEM_SETTING_PROPERTY_POLLING_INTERVAL = "Polling Interval";
        private const string SYSTEM_SETTING_PROPERTY_CREATE_NETWORKLIB_PREVIEW_FILE = "Create NetworkLibrary Preview File";
        private const string SYSTEM_SETTING_PROPERTY_AUTO_EXPAND_WAIT_TIME = "Auto Expand TreeView Wait Time";
        private const string SYSTEM_SETTING_PROPERTY_DROPPED_MOVE_COPY_SELECTION_MODE = "Dropped Move Copy Selection Mode";
        private const string SYSTEM_SETTING_PROPERTY_OVERWRITE_SAVE_MODE = "Overwrite Save Mode";
        private const string SYSTEM_SETTING_PROPERTY_EXTENSION_FUNCTION_MODE = "Extension Function Mode";
        private const string SYSTEM_SETTING_PROPERTY_SHOW_PAGE = "Show Page";
        /// <summary>
        /// The disk threshold and the multi-start wait are read from the file and written back on
        /// save, but their properties have only getters, so a load is the only way they change.
        /// </summary>
        private const string SYSTEM_SETTING_PROPERTY_DISK_FREE_SPACE_THRESHOLD = "Disk Free Space Threshold";
        private const string SYSTEM_SETTING_PROPERTY_CHECK_MULTI_START_WAIT_TIME = "Check Multi Start Wait Time";
        private const string SYSTEM_SETTING_PROPERTY_PDFA_CONVERT_MESSAGE = "PDFA Convert Message";
        private const string SYSTEM_SETTING_PROPERTY_RECYCLER_ACCESS_RIGHT_AND_DELETE_TIME_WARNING_MESSAGE = "Recycler Access Right And Delete Time Warning Message";
        private const string SYSTEM_SETTING_PROPERTY_RECYCLER_DELETE_TIME_MESSAGE_MESSAGE = "Recycler Delete Time Message";
        private const string SYSTEM_SETTING_PROPERTY_RECYCLER_ACCESS_RIGHT_CLEAR_MESSAGE_MESSAGE = "Recycler Access Right Clear Message";
        private const string SYSTEM_SETTING_PROPERTY_THEREFORE_EXPORT_FILE_NAME = "Therefore Export File Name";
        private const string SYSTEM_SETTING_PROPERTY_IS_SHOW_INDEXDIALOG_COPYMOVE = "Show Index Dialog in Copy Move";

        /// <summary>
        /// Element name used for items that SetInitialNodeData appends; the loops that read files
        /// never check element names, so every child of the root element is treated as an item
        /// whatever its name.
        /// </summary>
        public const string SYSTEM_XMLNODE_ITEM = "Item";
        /// <summary>
        /// Names of the two attributes every item must carry; an item missing either one makes
        /// GetNamedItem return null, and the following .Value access throws.
        /// </summary>
        public const string SYSTEM_XMLNODE_PROPERTY = "property";
        public const string SYSTEM_XMLNODE_VALUE = "value";

        //定数string:
        //  SystemSetting.xml へのアクセスに使用するMutex名を定義する文字列
        private const string MUTEX_WORD_SYSTEMSETTING_XML = @"elroVo_SystemSettingXmlMutex";
        #endregion

        #region プロパティ宣言

        //(属性) string :
        //  設定ファイルパス
        private static string s_systemSettingFolderPath;

        //(属性) string :
        //  初期値用設定ファイルパス
        private static string s_defaultSystemSettingXmlPath;

        /// <summary>
        ///	[メソッド概要]
        ///		SystemSettingフォルダパスを返す
        /// </summary>
        ///	<returns>SystemSettingフォルダパス</returns>
        private static string SystemSettingFolderPath
        {
            // Computed on the first call and cached in s_systemSettingFolderPath for the rest of
            // the process, so a later change to LocalUserNeutralAppDataPath is not seen.
            // "MainWindow" is joined directly to that base path with no separator added here, so a
            // base ending in a separator gives base + "MainWindow".
            get
            {
                if (s_systemSettingFolderPath == null)
                {
                    s_systemSettingFolderPath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath + @"MainWindow";
                }
                return s_systemSettingFolderPath;
            }
        }

        /// <summary>
        ///	[メソッド概要]
        ///		SystemSetting.xmlのパスを返す
        /// </summary>
        ///	<returns>SystemSetting.xmlのパス</returns>
        public static string SystemSettingXmlPath
        {
            // Not cached itself: each call rebuilds the path from the cached folder, the platform
            // separator and the fixed file name, so folder F gives F\SystemSetting.xml on Windows.
            get
            {
                return SystemSettingFolderPath + System.IO.Path.DirectorySeparatorChar + "SystemSetting.xml";
            }
        }
        /// <summary>
        /// [メソッド概要]
        ///     初期値設定ファイルパスを返す
        /// </summary>
        ///	<returns>初期値設定ファイルパス</returns>
        public static string DefaultSystemSettingXmlPath
        {
            // Cached on first use like the folder path; the file name is joined directly to
            // NEUTRAL_XML_DATA_FOLDER_PATH with no separator added here.
            get
            {
                if (s_defaultSystemSettingXmlPath == null)
                {
                    s_defaultSystemSettingXmlPath = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + @"DefaultSystemSetting.xml";
                }
                return s_defaultSystemSettingXmlPath;
            }
        }


        //(属性) bool:
        //  自動登録設定
        public bool IsAutoCheckIn
        {
            // The four check-in related properties lock on the object passed to the constructor,
            // so they throw ArgumentNullException when that object is null. Each lock covers one
            // read or one write only; a caller that reads one setting and then writes another gets
            // no atomicity from it.
            get
            {
                lock (m_systemSettingDataLockData)
                {
                    return m_isAutoCheckIn;
                }
            }
            // setProperty writes through this setter, so a load takes the shared lock once for
            // each of these four items rather than once for the whole load.
            set
            {
                lock (m_systemSettingDataLockData)
                {
                    m_isAutoCheckIn = value;
                }
            }
        }
        //  変数bool：
        //		自動登録設定を示す変数です。
        private bool m_isAutoCheckIn;

        //(属性) bool:
        //  自動登録ダイアログ表示設定
        public bool IsCheckOutDialog
        {
            // Same locking as IsAutoCheckIn; because the lock object comes from outside, any other
            // code holding it blocks this accessor until it releases.
            get
            {
                lock (m_systemSettingDataLockData)
                {
                    return m_isCheckOutDialog;
                }
            }
            set
            {
                lock (m_systemSettingDataLockData)
                {
                    m_isCheckOutDialog = value;
                }
            }
        }
        //	変数bool：
        //		自動登録ダイアログ表示設定を示す変数です。
        private bool m_isCheckOutDialog;

        //(属性) bool:
        //  登録ダイアログ表示設定
        public bool IsCheckInDialog
        {
            get
            {
                lock (m_systemSettingDataLockData)
                {
                    return m_isCheckInDialog;
                }
            }
            set
            {
                lock (m_systemSettingDataLockData)
                {
                    m_isCheckInDialog = value;
                }
            }
        }
        //	変数bool：
        //		登録ダイアログ表示設定を示す変数です。
        private bool m_isCheckInDialog;

        //(属性) bool:
        //  登録コメントダイアログ表示設定
        public bool IsCheckInCommentDialog
        {
            get
            {
                lock (m_systemSettingDataLockData)
                {
                    return m_isCheckInCommentDialog;
                }
            }
            set
            {
                lock (m_systemSettingDataLockData)
                {
                    m_isCheckInCommentDialog = value;
                }
            }
        }
        //	変数bool：
        //		登録コメントダイアログ表示設定を示す変数です。
        private bool m_isCheckInCommentDialog;

        //	プロパティDtOpenPdfType：
        //		PDFオープンアプリケーションの区分パラメータを公開するプロパティです。
        public DtOpenPdfType OpenPdfType
        {
            // From here on the properties read and write their fields with no lock, unlike the
            // four above.
            get
            {
                return this.m_openPdfType;
            }
            set
            {
                this.m_openPdfType = value;
            }
        }

        //	プロパティstring：
        //		ReplyPlugIn番号採番機ファイル名を示すプロパティです。
        public string ReplyNumberPlugIn
        {
            // Getter only: setProperty fills m_replyNumberPlugIn directly, and getDataFromProperty
            // reads it back through this getter on save. It starts as string.Empty and stays empty
            // when the file's value is empty.
            get
            {
                return this.m_replyNumberPlugIn;
            }
        }

        //	プロパティstring：
        //		ReplyPlugIn番号採番機ルートパスを示すプロパティです。
        public string ReplyNumberRootPath
        {
            get
            {
                return this.m_replyNumberRootPath;
            }
            // Unlike ReplyNumberPlugIn this has a public setter, and setProperty goes through it.
            set
            {
                this.m_replyNumberRootPath = value;
            }
        }

        //	プロパティstring：
        //		ReplyPlugIn番号採番機ライブラリを示すプロパティです。
        public string ReplyNumberLibrary
        {
            get
            {
                return this.m_replyNumberLibrary;
            }
            set
            {
                this.m_replyNumberLibrary = value;
            }
        }

        //	プロパティstring：
        //		ReplyPlugIn番号採番機プロパティを示すプロパティです。
        public string ReplyNumberProperty
        {
            get
            {
                return this.m_replyNumberProperty;
            }
            set
            {
                this.m_replyNumberProperty = value;
            }
        }

        //	プロパティbool：
        //		プレビューハンドラの有効性を示すプロパティです。
        public bool IsValidForPreviewHandler
        {
            get
            {
                return this.m_isValidForPreviewHandler;
            }
            set
            {
                this.m_isValidForPreviewHandler = value;
            }
        }

        //	プロパティDtFileOpenType：
        //		ダブルクリック時アプリケーションの起動モードを示すプロパティです。
        public DtFileOpenType DoubleClickOpenType
        {
            get
            {
                return this.m_doubleClickOpenType;
            }
            set
            {
                this.m_doubleClickOpenType = value;
            }
        }

        //	プロパティbool：
        //		ワーキングフォルダ表示の有効性を示すプロパティです。
        public bool ShowWorkingFolder
        {
            // Reading this property is not a plain field read: it goes through
            // IsShowWorkingFolder(true), which may first force the stored flag to true.
            // getDataFromProperty uses this getter, so a save can write "true" even when the file
            // or a caller had set false.
            get
            {
                return this.IsShowWorkingFolder(true);
            }
            // The setter stores the value with no check; that is why IsEnableWorkingFolder can
            // call it without looping back into the getter.
            set
            {
                this.m_showWorkingFolder = value;
            }
        }

        /// <summary>
        /// Returns the stored flag. When i_isEnableCheck is true it first runs
        /// IsEnableWorkingFolder and discards that method's return value, keeping only its side
        /// effect of setting the flag to true under the uniFLOW or working-folder conditions;
        /// passing false reads the flag exactly as last stored.
        /// </summary>
        public bool IsShowWorkingFolder(bool i_isEnableCheck)
        {
            if (i_isEnableCheck)
            {
                this.IsEnableWorkingFolder();
            }
            return this.m_showWorkingFolder;
        }

        //	プロパティbool：
        //		uniFLOW有効性を示すプロパティです。
        public bool IsEnableUniFlow
        {
            // Read-only: the value is fixed by the constructor, and IsEnableWorkingFolder reads
            // the field to decide whether the working folder display is forced on.
            get
            {
                return this.m_isEnableUniFlow;
            }
        }

        //	プロパティbool：
        //		拡張属性 コピー元アイテムを示すプロパティです。
        public bool IsExtensionPropertyCopyType
        {
            get
            {
                return this.m_extensionPropertyCopyType;
            }
            set
            {
                this.m_extensionPropertyCopyType = value;
            }
        }

        //	プロパティbool：
        //		自動半強調補正設定示すプロパティです。
        public bool IsAutoSetUnEmphasis
        {
            get
            {
                return this.m_autoSetUnEmphasisFile;
            }
            set
            {
                this.m_autoSetUnEmphasisFile = value;
            }
        }

        //	プロパティbool：
        //		分割済み原稿設定示すプロパティです。
        public bool IsReservedDivideFile
        {
            get
            {
                return this.m_isReservedDivideFile;
            }
            set
            {
                this.m_isReservedDivideFile = value;
            }
        }

        //  プロパティ bool:
        //      1ページ単位分割時の分割済み原稿設定示すプロパティです。
        public bool IsReservedOnePageUnitDivideFile
        {
            get
            {
                return this.m_isReservedOnePageUnitDivideFile;
            }
            set
            {
                this.m_isReservedOnePageUnitDivideFile = value;
            }
        }

        //	プロパティDtReservedType：
        //		変換済み原稿設定示すプロパティです。
        public DtReservedType IsReservedConvertFile
        {
            // Although the name starts with Is, this is a DtReservedType; it is parsed from the
            // file by enum name and written back with Enum.GetName.
            get
            {
                return this.m_isReservedConvertFile;
            }
            set
            {
                this.m_isReservedConvertFile = value;
            }
        }

        //	プロパティbool：
        //		オリジナルファイル削除警告メッセージ示すプロパティです。
        public bool IsDeleteOriginalFileMessage
        {
            get
            {
                return this.m_isDeleteOriginalFileMessage;
            }
            set
            {
                this.m_isDeleteOriginalFileMessage = value;
            }
        }

        //	プロパティbool：
        //		オリジナルファイル削除・上書き警告メッセージ示すプロパティです。
        public bool IsDeleteOrOverwriteOriginalFileMessage
        {
            get
            {
                return this.m_isDeleteOrOverwriteOriginalFileMessage;
            }
            set
            {
                this.m_isDeleteOrOverwriteOriginalFileMessage = value;
            }
        }

        //  プロパティbool:
        //		一枚ずつ分割メッセージ表示設定を示すプロパティです。
        public bool IsOnePageUnitDivideMessage
        {
            get
            {
                return this.m_isOnePageUnitDivideMessage;
            }
            set
            {
                this.m_isOnePageUnitDivideMessage = value;
            }
        }

        //  プロパティbool:
        //		文書分割メッセージ表示設定を示すプロパティです。
        public bool IsDocumentDivideMessage
        {
            get
            {
                return this.m_isDocumentDivideMessage;
            }
            set
            {
                this.m_isDocumentDivideMessage = value;
            }
        }

        //  プロパティ bool:
        //		文書処理の初期設定値、オプション処理の初期設定値 表示設定を示すプロパティです。
        public bool IsTurnNotSpecifiedDocument
        {
            get
            {
                return this.m_isTurnNotSpecifiedDocument;
            }
            set
            {
                this.m_isTurnNotSpecifiedDocument = value;
            }
        }

        //  プロパティ bool:
        //		プロパティの消去メッセージ表示設定を示すプロパティです。
        public bool IsPropertyClearMessage
        {
            get
            {
                return this.m_isPropertyClearMessage;
            }
            set
            {
                this.m_isPropertyClearMessage = value;
            }
        }

        //  プロパティ bool:
        //		WDS未設定メッセージ表示設定を示すプロパティです。
        public bool IsWdsNotSettingMessage
        {
            get
            {
                return this.m_isWdsNotSettingMessage;
            }
            set
            {
                this.m_isWdsNotSettingMessage = value;
            }
        }

        //	プロパティbool：
        //		進捗管理方式：イベント有効性示すプロパティです。
        public bool IsEventMonitor
        {
            get
            {
                return this.m_isEventMonitor;
            }
            set
            {
                this.m_isEventMonitor = value;
            }
        }

        //	プロパティbool：
        //		進捗管理方式：ポーリング有効性示すプロパティです。
        public bool IsPollingMonitor
        {
            get
            {
                return this.m_isPollingMonitor;
            }
            set
            {
                this.m_isPollingMonitor = value;
            }
        }

        //	プロパティint：
        //		ポーリング間隔示すプロパティです。
        public int PollingInterval
        {
            // Parsed with the invariant culture and written back as invariant digits; setProperty
            // stores whatever int the file holds, with no range check here, so zero or a negative
            // number is kept as given.
            get
            {
                return this.m_pollingInterval;
            }
            set
            {
                this.m_pollingInterval = value;
            }
        }

        //	プロパティbool：
        //		ネットワークライブラリプレビューファイル作成有無示すプロパティです。
        public bool IsCreateNetworkLibPreviewFile
        {
            get
            {
                return this.m_isCreateNetworkLibPreviewFile;
            }
            set
            {
                this.m_isCreateNetworkLibPreviewFile = value;
            }
        }

        //	プロパティint：
        //		ツリークリック時のツリー展開用待機時間を示すプロパティです。
        public int AutoExpandWaitTime
        {
            // Same handling as PollingInterval: an invariant-culture int from the file, stored
            // without a range check, starting at 500.
            get
            {
                return this.m_autoExpandWaitTime;
            }
            set
            {
                this.m_autoExpandWaitTime = value;
            }
        }

        //	プロパティbool：
        //		移動・コピー時のモード選択ダイアログ表示有無示すプロパティです。
        public bool IsDroppedMoveCopySelectionMode
        {
            get
            {
                return this.m_isDroppedMoveCopySelectionMode;
            }
            set
            {
                this.m_isDroppedMoveCopySelectionMode = value;
            }
        }

        //	プロパティbool：
        //		取り消し線PDF作成専用印刷ドライバからPDF保存時「上書き」か「別名で保存」かを示すプロパティです。
        public bool IsOverwriteSaveMode
        {
            get
            {
                return this.m_isOverwriteSaveMode;
            }
            set
            {
                this.m_isOverwriteSaveMode = value;
            }
        }

        //	プロパティbool：
        //		ブラウザで各種ファイル形式を開いた際の拡張機能の利用有無を示す設定です。
        public bool IsExtensionFunctionMode
        {
            get
            {
                return this.m_isExtensionFunctionMode;
            }
            set
            {
                this.m_isExtensionFunctionMode = value;
            }
        }

        //	プロパティbool：
        //		ファイル名表示を切り替える設定です。
        public bool IsShowPage
        {
            get
            {
                return this.m_isShowPage;
            }
            set
            {
                this.m_isShowPage = value;
            }
        }

        //	プロパティbool：
        //		PDF/A形式への変換結果と、フォント埋め込み必須のPDFファイルへの変換を示すメッセージ表示を切り替える設定。
        public bool IsPDFAConvertMessage
        {
            get
            {
                return this.m_isPDFAConvertMessage;
            }
            set
            {
                this.m_isPDFAConvertMessage = value;
            }
        }


        //プロパティulong:
        //  容量不足とみなす空き容量の閾値(byte)
        #region assemblyへのパブリックプロパティー登録を避けるため、CLSCompliant属性を付与する
        [CLSCompliant(false)]
        #endregion
        public ulong DiskFreeSpaceThreshold
        {
            // Getter only. The field starts at 1073741824 bytes, which is 1024 × 1024 × 1024, and
            // setProperty replaces it with ulong.Parse of the file text. ulong is not a
            // CLS-compliant type, which the attribute above declares for this public member.
            get
            {
                return m_diskFreeSpaceThreshold;
            }
        }

        //プロパティint:
        //  内容変更チェック(マルチ起動)時のスレッドウェイト時間(ms)
        #region assemblyへのパブリックプロパティー登録を避けるため、CLSCompliant属性を付与する
        [CLSCompliant(false)]
        #endregion
        public int CheckMultiStartWaitTime
        {
            // Getter only; starts at 10000 ms, which is 10 seconds, and only a load from the file
            // changes it.
            get
            {
                return m_checkMultiStartWaitTime;
            }
        }

        //プロパティbool:
        //  アクセス権と削除時間警告メッセージの表示の有無
        #region assemblyへのパブリックプロパティー登録を避けるため、CLSCompliant属性を付与する
        [CLSCompliant(false)]
        #endregion
        public bool IsRecyclerAccessRightAndDeleteTimeWarningMessages
        {
            get
            {
                return m_isRecyclerAccessRightAndDeleteTimeWarningMessages;
            }
            set
            {
                m_isRecyclerAccessRightAndDeleteTimeWarningMessages = value;
            }
        }

        //プロパティbool:
        //  削除時間警告メッセージの表示の有無
        #region assemblyへのパブリックプロパティー登録を避けるため、CLSCompliant属性を付与する
        [CLSCompliant(false)]
        #endregion 
        public bool IsRecyclerDeleteTimeMessage
        {
            get
            {
                return m_isRecyclerDeleteTimeMessage;
            }
            set
            {
                m_isRecyclerDeleteTimeMessage = value;
            }
        }

        //プロパティbool:
        //  アクセス権設定解除警告メッセージの表示の有無
        #region assemblyへのパブリックプロパティー登録を避けるため、CLSCompliant属性を付与する
        [CLSCompliant(false)]
        #endregion
        public bool IsRecyclerAccessRightClearMessage
        {
            get
            {
                return m_isRecyclerAccessRightClearMessage;
            }
            set
            {
                m_isRecyclerAccessRightClearMessage = value;
            }
        }

        //プロパティDtExportFileNameType:
        //  返却の属性をコピーする際のコピー元ファイル名
        public DtExportFileNameType ThereforeExportFileNameType
        {
            // Stored and saved by enum name; if a file names a member DtExportFileNameType does
            // not have, Enum.Parse throws and the whole load fails.
            get
            {
                return m_thereforeExportFileNameType;
            }
            set
            {
                m_thereforeExportFileNameType = value;
            }
        }

        //  プロパティbool:
        //  移動・コピー時にインデックスダイアログを表示するか
        public bool IsShowIndexDialogMoveCopy
        {
            get
            {
                return m_isShowIndexDialoginMoveCopy;
            }
            set
            {
                m_isShowIndexDialoginMoveCopy = value;
            }
        }

        //	プロパティbool：
        //		ユーザーの SystemSetting.xml が、この設定を読み込んだ (または保存した) 後に書き換えられたかを示すプロパティです。
        /// <summary>
        /// Gets whether SystemSetting.xml of the user has been written since this document read or saved it,
        /// so the values held here are older than the file and have to be read again.
        /// </summary>
        public bool IsEnableWatching
        {
            // Reads SystemSettingXmlPath fresh on each call and compares UTC times, so a local
            // daylight-saving shift alone does not make them differ. If nothing has recorded a
            // time yet the field still holds the default DateTime, so any existing user file gives
            // true; a missing user file gives false even when a time was recorded.
            get
            {
                string l_path = SystemSettingXmlPath;
                return System.IO.File.Exists(l_path)
                    && System.IO.File.GetLastWriteTimeUtc(l_path) != this.m_settingFileWriteTimeUtc;
            }
        }

        //(属性) DateTime:
        //  この設定が読み込んだ、または保存した時点の SystemSetting.xml の更新日時 (UTC)
        private DateTime m_settingFileWriteTimeUtc;


        #endregion

        #region コンストラクター
        /// <summary>
        /// The uniFLOW flag can be set only here, since IsEnableUniFlow has no setter. i_lockData
        /// must be non-null for the four locked properties to work, and because it is the caller's
        /// object, any other code that locks the same object contends with those properties.
        /// </summary>
        public CDtSystemSettingXmlDocument(bool i_isEnableUniFlow, object i_lockData)
        {
            m_isEnableUniFlow = i_isEnableUniFlow;
            m_systemSettingDataLockData = i_lockData;
        }
        #endregion

        #region 設定ファイルの初期化、永続化
        /// <summary>
        /// Loads with messages enabled; the bool overload does the work.
        /// </summary>
        public void SetInitialNodeData(string i_path)
        {
            SetInitialNodeData(i_path, true);
        }
        /// <summary>
        /// Builds a name-to-value map from DefaultSystemSettingXmlPath, applies every item of
        /// i_path through setProperty while striking its name from the map, then appends an item
        /// for each name left and applies that too, so user values win over defaults. Example:
        /// defaults A=true, B=5 and a user file with A=false give A=false from the user file and
        /// B=5 from the defaults. Any exception inside is logged and rethrown as
        /// CDtBrowserXmlLoadException with the original as inner exception.
        /// </summary>
        public void SetInitialNodeData(string i_path, bool i_isShowMessage)
        {
            // Declared before the try so the finally can dispose it even when InitializeMutex or
            // WaitOne throws.
            CDtMutexWrapper l_mutex = new CDtMutexWrapper();
            try
            {
                // The matching LogFunctionEnd sits in the finally, so start and end are logged in
                // pairs on every exit, including a rethrow.
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
                //  SystemSetting.xml のロードを開始するにあたり、別プロセスから操作されないように名前付きMutexで排除する
                l_mutex.InitializeMutex(MUTEX_WORD_SYSTEMSETTING_XML);
                l_mutex.WaitOne();										// Mutexが解放されるまで待機し、ロックする

                CDtXmlFileAccess l_defaultXmlFileAccess = null;
                XmlDocument l_defaultXmlDocument = null;
                l_defaultXmlFileAccess = new CDtXmlFileAccess();
                l_defaultXmlDocument = new XmlDocument();

                //システム設定ファイル読み込み
                if (i_isShowMessage)
                {
                    // i_isShowMessage picks the loader variant for both files. The default file is
                    // always read here, even when i_path is the default file itself, which is how
                    // InitializeSystemSetting calls this method.
                    l_defaultXmlFileAccess.LoadXmlFile(ref l_defaultXmlDocument, DefaultSystemSettingXmlPath);
                }
                else
                {
                    l_defaultXmlFileAccess.LoadXmlFileWithoutMessageShowing(ref l_defaultXmlDocument, DefaultSystemSettingXmlPath);
                }

                //ディクショナリ作成
                System.Collections.Generic.Dictionary<string, string> l_sytemSettingDictionary = new System.Collections.Generic.Dictionary<string, string>();

                // Dictionary.Add throws on a repeated property name, so the default file must list
                // each name once; a repeat aborts the whole load through the catch below.
                foreach (XmlNode l_node in l_defaultXmlDocument.DocumentElement.ChildNodes)
                {
                    XmlNode l_nodeName = l_node.Attributes.GetNamedItem(SYSTEM_XMLNODE_PROPERTY);
                    XmlNode l_nodeValue = l_node.Attributes.GetNamedItem(SYSTEM_XMLNODE_VALUE);
                    // Keys and values are the attribute texts taken verbatim; an empty default
                    // value is kept in the map and later handed to setProperty, which ignores it.
                    l_sytemSettingDictionary.Add(l_nodeName.Value, l_nodeValue.Value);
                }

                CDtXmlFileAccess l_systemSettingXmlFileAccess = null;
                XmlDocument l_systemSettingXmlDocument = null;
                l_systemSettingXmlFileAccess = new CDtXmlFileAccess();
                l_systemSettingXmlDocument = new XmlDocument();

                //ユーザ定義情報により設定値を初期化する
                if (i_isShowMessage)
                {
                    l_systemSettingXmlFileAccess.LoadXmlFile(ref l_systemSettingXmlDocument, i_path);
                }
                else
                {
                    l_defaultXmlFileAccess.LoadXmlFileWithoutMessageShowing(ref l_systemSettingXmlDocument, i_path);
                }

                XmlNode l_systemSettingNode = l_systemSettingXmlDocument.DocumentElement;
                // Repeated names are allowed in this file: each is applied in document order, so
                // the last one wins, and the second Remove finds nothing to remove. An item with
                // an empty value changes nothing, because setProperty returns early, yet its name
                // is still struck from the map, so the default is not applied for it either.
                // Unknown names are ignored by setProperty and were never in the map.
                foreach (XmlNode l_node in l_systemSettingNode.ChildNodes)
                {
                    XmlNode l_nodeName = l_node.Attributes.GetNamedItem(SYSTEM_XMLNODE_PROPERTY);
                    XmlNode l_nodeValue = l_node.Attributes.GetNamedItem(SYSTEM_XMLNODE_VALUE);
                    setProperty(l_nodeName.Value, l_nodeValue.Value);
                    if (l_sytemSettingDictionary.ContainsKey(l_nodeName.Value))
                    {
                        l_sytemSettingDictionary.Remove(l_nodeName.Value);
                    }
                }

                // Recorded before the defaults are merged in. It stores a time only when i_path
                // resolves to the user's SystemSetting.xml, so loading the default file leaves the
                // stored time as it was.
                recordSettingFileWriteTime(i_path);

                //ディクショナリに値がセットされていない場合SystemSettingXmlにノードを作成する
                if (l_sytemSettingDictionary.Count > 0)
                {
                    // Each leftover name becomes a new item in the in-memory document of i_path
                    // and its default value is applied at once; this method itself does not write
                    // the document back to disk.
                    foreach(var l_key in l_sytemSettingDictionary.Keys)
                    {
                        string l_value = l_sytemSettingDictionary[l_key];
                        // CreateNode with a null namespace makes a plain Item element carrying
                        // property and value attributes, the same shape the read loops and
                        // SaveSystemSettingXmlDocument expect of a root child.
                        XmlNode l_newNode = l_systemSettingXmlDocument.CreateNode(XmlNodeType.Element, SYSTEM_XMLNODE_ITEM, null);
                        XmlAttribute l_newNodeName = l_systemSettingXmlDocument.CreateAttribute(SYSTEM_XMLNODE_PROPERTY);
                        l_newNodeName.Value = l_key;
                        XmlAttribute l_newNodeValue = l_systemSettingXmlDocument.CreateAttribute(SYSTEM_XMLNODE_VALUE);
                        l_newNodeValue.Value = l_value;

                        l_newNode.Attributes.Append(l_newNodeName);
                        l_newNode.Attributes.Append(l_newNodeValue);
                        l_systemSettingNode.AppendChild(l_newNode);
                        setProperty(l_key, l_value);
                    }
                }
            }
            catch (Exception l_exception)
            {
                // Every failure lands here, whether from loading, a missing attribute or a parse
                // error in setProperty. Settings applied before the failing item stay applied, so
                // the object can be left partly updated when the caller sees the exception.
                CDtDefines.Logger.LogErrorException(l_exception);
                throw new CDtBrowserXmlLoadException("XML設定ファイルの読込み時にエラーが発生しました。", l_exception);
            }
            finally
            {
                // Runs on success and after the catch has rethrown alike, so the mutex wrapper is
                // always disposed.
                l_mutex.Dispose();
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            }
        }

        /// <summary>
        /// Saves with messages enabled; the bool overload does the work.
        /// </summary>
        public void SaveSystemSettingXmlDocument(string i_xmlFilePath)
        {
            SaveSystemSettingXmlDocument(i_xmlFilePath, true);
        }

        /// <summary>
        /// Rewrites values in place: it loads i_xmlFilePath, or the default file when that path
        /// does not exist, replaces each item's value with getDataFromProperty, and saves to
        /// i_xmlFilePath. Only names already present in the loaded document are written, so a
        /// setting missing from an existing file is not added by a save. There is no catch, so
        /// exceptions reach the caller after the finally disposes the mutex wrapper and logs the
        /// end.
        /// </summary>
        public void SaveSystemSettingXmlDocument(string i_xmlFilePath, bool i_isShowMessage)
        {

            CDtMutexWrapper l_mutex = new CDtMutexWrapper();
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null, null);

                //  SystemSetting.xmlのロードを開始するにあたり、別プロセスから操作されないように名前付きMutexで排除する
                l_mutex.InitializeMutex(MUTEX_WORD_SYSTEMSETTING_XML);
                l_mutex.WaitOne();										// Mutexが解放されるまで待機し、ロックする

                CDtXmlFileAccess l_xmlFileAccess = null;
                XmlDocument l_xmlDocument = null;
                l_xmlFileAccess = new CDtXmlFileAccess();
                l_xmlDocument = new XmlDocument();

                // The existence check runs after WaitOne, while the mutex is held. When the file
                // is missing, the default file supplies the item list, and the result is still
                // written to i_xmlFilePath rather than back to the default path.
                if (System.IO.File.Exists(i_xmlFilePath))
                {
                    // Both branches use LoadXmlFile; i_isShowMessage reaches only SaveXmlFile.
                    l_xmlFileAccess.LoadXmlFile(ref l_xmlDocument, i_xmlFilePath);
                }
                else
                {
                    l_xmlFileAccess.LoadXmlFile(ref l_xmlDocument, DefaultSystemSettingXmlPath);
                }

                // Walks the root's children in document order and changes only their value
                // attributes, so element names, order and any other attributes are kept as loaded.
                XmlNode l_systemSettingNode = l_xmlDocument.DocumentElement;
                foreach (XmlNode l_node in l_systemSettingNode.ChildNodes)
                {
                    XmlNode l_nodeName = l_node.Attributes.GetNamedItem(SYSTEM_XMLNODE_PROPERTY);
                    XmlNode l_nodeValue = l_node.Attributes.GetNamedItem(SYSTEM_XMLNODE_VALUE);
                    // getDataFromProperty returns its second argument for a name it does not know,
                    // so such an item keeps the text read from the file.
                    l_nodeValue.Value = getDataFromProperty(l_nodeName.Value, l_nodeValue.Value);

                }
                // The write happens while the mutex is still held, before the finally disposes it.
                l_xmlFileAccess.SaveXmlFile(l_xmlDocument, i_xmlFilePath, i_isShowMessage);
                // Stored right after the save, so IsEnableWatching reports false until something
                // else writes the user file, provided i_xmlFilePath is that file.
                recordSettingFileWriteTime(i_xmlFilePath);
            }
            finally
            {
                l_mutex.Dispose();
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            }

        }

        /// <summary>
        /// Initializes with messages enabled; the bool overload does the work.
        /// </summary>
        public void InitializeSystemSetting()
        {
            InitializeSystemSetting(true);
        }

        /// <summary>
        /// Makes sure the settings folder exists and, only when the user's SystemSetting.xml is
        /// missing, loads settings from the default file alone. When the user file exists this
        /// method reads no settings. Loading the default file records no write time, so after this
        /// path IsEnableWatching still compares against the default DateTime.
        /// </summary>
        public void InitializeSystemSetting(bool i_isShowMessage)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
                // CreateDirectory also creates any missing parent folders of the settings folder.
                if (!System.IO.Directory.Exists(SystemSettingFolderPath))
                {
                    CDtDefines.Logger.LogComment(15u, "CreateDirectory:{0} at {1}", SystemSettingFolderPath, GetType().Name + "." + CIwLogger.GetMethodName());

                    System.IO.Directory.CreateDirectory(SystemSettingFolderPath);
                }
                //  SystemSetting.xmlをロードする 
                //  ファイルが見つからない場合はDefaultSystemSetting.xmlを初期値としてロードする
                if (!System.IO.File.Exists(SystemSettingXmlPath))
                {
                    // The default file is passed as i_path, so both reads in SetInitialNodeData
                    // see the same items; every name is struck from the map and nothing is
                    // appended. This call does not create SystemSetting.xml.
                    SetInitialNodeData(DefaultSystemSettingXmlPath, i_isShowMessage);
                }
            }
            catch (CDtBrowserXmlLoadException l_exc)
            {
                // The listed exception types are logged and swallowed, so the caller carries on
                // with whatever values the object already held; any other type passes out after
                // the finally. CDtBrowserXmlLoadException covers every failure of
                // SetInitialNodeData, which wraps all its exceptions, while the other four come
                // mainly from CreateDirectory.
                CDtDefines.Logger.LogErrorException(l_exc);
            }
            catch (ArgumentException l_exc)
            {
                CDtDefines.Logger.LogErrorException(l_exc);
            }
            catch (System.IO.IOException l_exc)
            {
                CDtDefines.Logger.LogErrorException(l_exc);
            }
            catch (NotSupportedException l_exc)
            {
                CDtDefines.Logger.LogErrorException(l_exc);
            }
            catch (UnauthorizedAccessException l_exc)
            {
                CDtDefines.Logger.LogErrorException(l_exc);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            }

        }

        #endregion

        #region privateメソッド

        /// <summary>
        /// [メソッド概要]
        ///     ワーキングフォルダ表示の有効性を取得する
        /// </summary>
        /// <returns>ワーキングフォルダ表示の有無</returns>
        public bool IsEnableWorkingFolder()
        {
            //ワーキングフォルダ表示は以下の条件下で有効
            if (m_isEnableUniFlow || CDtBrowserCheckUtility.CheckExistWorkingFolderFiles() || CDtBrowserCheckUtility.CheckSetWorkingFolderHF())
            {
                // The || chain stops at the first true test, so with uniFLOW enabled neither file
                // check runs. Any true test forces the stored flag on through the setter, and the
                // method then returns false, which IsShowWorkingFolder discards.
                this.ShowWorkingFolder = true;
                return false;
            }
            // Returned when none of the three tests hold; the flag then keeps whatever value was
            // last set, true or false.
            return true;
        }

        /// <summary>
        /// [メソッド概要]
        ///     システム設定XMLノードによるデータの受け渡し
        /// </summary>
        /// <param name="i_nodeName">ノード名</param>
        /// <param name="i_value">プロパティ値</param>
        private void setProperty(string i_nodeName, string i_value)
        {
            //値の設定のみ
            if (string.IsNullOrEmpty(i_value))
            {
                // A null or empty value leaves the setting at its current value, which is the
                // field initializer if nothing has set it yet; this is also why an empty user item
                // hides its default in SetInitialNodeData.
                return;
            }

            //戻り値：bool
            if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_AUTO_CHECKIN))
            {
                // bool.Parse ignores case and surrounding white space, so "true", "True" and "
                // TRUE " all parse, but "1" or "yes" throw FormatException, which fails the whole
                // load.
                this.IsAutoCheckIn = bool.Parse(i_value);
            }
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_CHECKOUT_DIALOG))
            {
                this.IsCheckOutDialog = bool.Parse(i_value);
            }
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_CHECKIN_DIALOG))
            {
                this.IsCheckInDialog = bool.Parse(i_value);
            }
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_CHECKIN_COMMENT_DIALOG))
            {
                this.IsCheckInCommentDialog = bool.Parse(i_value);
            }
            //戻り値：DtOpenPdfType
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_PDF_OPEN_APL))
            {
                // Enum.Parse as called here is case-sensitive and also accepts a numeric string,
                // even one with no named member, which is then stored as that number.
                this.OpenPdfType = (DtOpenPdfType)Enum.Parse(typeof(DtOpenPdfType), i_value);
            }
            //戻り値：string
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_REPLY_NUMBER_PLUGIN))
            {
                // Written to the field because ReplyNumberPlugIn has no setter.
                this.m_replyNumberPlugIn = i_value;
            }
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_REPLY_NUMBER_ROOTPATH))
            {
                this.ReplyNumberRootPath = i_value;
            }
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_REPLY_NUMBER_LIBRARY))
            {
                this.ReplyNumberLibrary = i_value;
            }
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_REPLY_NUMBER_PROPERTY))
            {
                this.ReplyNumberProperty = i_value;
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_USE_PREVIEW_HANDLER))
            {
                this.IsValidForPreviewHandler = bool.Parse(i_value);

            }
            //戻り値：DtFileOpenType
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_DOUBLE_CLICK_OPEN))
            {
                this.DoubleClickOpenType = (DtFileOpenType)Enum.Parse(typeof(DtFileOpenType), i_value);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_SHOW_WORKING_FOLDER))
            {
                // Goes through the setter, which stores the parsed value without the
                // working-folder check; that check runs only when the property is read.
                this.ShowWorkingFolder = bool.Parse(i_value);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_EXTENSION_PROPERTY_COPY_TYPE))
            {
                this.IsExtensionPropertyCopyType = bool.Parse(i_value);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_AUTO_SET_UNEMPHASIS))
            {
                this.IsAutoSetUnEmphasis = bool.Parse(i_value);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_ONE_PAGE_UNIT_DIVIDE_MESSAGE))
            {
                this.IsOnePageUnitDivideMessage = bool.Parse(i_value);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_DOCUMENT_DIVIDE_MESSAGE))
            {
                this.IsDocumentDivideMessage = bool.Parse(i_value);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_TURN_NOT_SPECIFIED_DOCUMENT))
            {
                this.IsTurnNotSpecifiedDocument = bool.Parse(i_value);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_PROPERTY_CLEAR_MESSAGE))
            {
                this.IsPropertyClearMessage = bool.Parse(i_value);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_WDS_NOT_SETTING_MESSAGE))
            {
                this.IsWdsNotSettingMessage = bool.Parse(i_value);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_RESERVE_DIVIDED_FILE))
            {
                this.IsReservedDivideFile = bool.Parse(i_value);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_RESERVE_ONEPAGEUNIT_DIVIDED_FILE))
            {
                this.IsReservedOnePageUnitDivideFile = bool.Parse(i_value);
            }
            //戻り値：DtReservedType
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_RESERVE_CONVERTED_FILE))
            {
                this.IsReservedConvertFile = (DtReservedType)Enum.Parse(typeof(DtReservedType), i_value);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_DELETE_ORIGINALFILE_MESSAGE))
            {
                this.IsDeleteOriginalFileMessage = bool.Parse(i_value);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_DELETE_OR_OVERWRITE_ORIGINALFILE_MESSAGE))
            {
                this.IsDeleteOrOverwriteOriginalFileMessage = bool.Parse(i_value);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_EVENT_MONITOR))
            {
                this.IsEventMonitor = bool.Parse(i_value);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_POLLING_MONITOR))
            {
                this.IsPollingMonitor = bool.Parse(i_value);
            }
            //戻り値：int
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_POLLING_INTERVAL))
            {
                // The invariant culture makes the same text parse the same way on any user locale;
                // int.Parse allows a leading sign and surrounding white space but no thousands
                // separators, and a value outside int range throws OverflowException.
                this.PollingInterval = int.Parse(i_value, CultureInfo.InvariantCulture);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_CREATE_NETWORKLIB_PREVIEW_FILE))
            {
                this.IsCreateNetworkLibPreviewFile = bool.Parse(i_value);
            }
            //戻り値：int
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_AUTO_EXPAND_WAIT_TIME))
            {
                this.AutoExpandWaitTime = int.Parse(i_value, CultureInfo.InvariantCulture);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_DROPPED_MOVE_COPY_SELECTION_MODE))
            {
                this.IsDroppedMoveCopySelectionMode = bool.Parse(i_value);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_OVERWRITE_SAVE_MODE))
            {
                this.IsOverwriteSaveMode = bool.Parse(i_value);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_EXTENSION_FUNCTION_MODE))
            {
                this.IsExtensionFunctionMode = bool.Parse(i_value);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_SHOW_PAGE))
            {
                this.IsShowPage = bool.Parse(i_value);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_PDFA_CONVERT_MESSAGE))
            {
                this.IsPDFAConvertMessage = bool.Parse(i_value);
            }
            //戻り値：ulong
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_DISK_FREE_SPACE_THRESHOLD))
            {
                // Assigned to the field because DiskFreeSpaceThreshold has no setter; a value such
                // as -1, or one above ulong.MaxValue, throws OverflowException.
                m_diskFreeSpaceThreshold = ulong.Parse(i_value, CultureInfo.InvariantCulture);
            }
            //戻り値：int
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_CHECK_MULTI_START_WAIT_TIME))
            {
                // Also assigned to the field, since CheckMultiStartWaitTime has no setter.
                m_checkMultiStartWaitTime = int.Parse(i_value, CultureInfo.InvariantCulture);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_RECYCLER_ACCESS_RIGHT_AND_DELETE_TIME_WARNING_MESSAGE))
            {
                this.IsRecyclerAccessRightAndDeleteTimeWarningMessages = bool.Parse(i_value);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_RECYCLER_DELETE_TIME_MESSAGE_MESSAGE))
            {
                this.IsRecyclerDeleteTimeMessage = bool.Parse(i_value);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_RECYCLER_ACCESS_RIGHT_CLEAR_MESSAGE_MESSAGE))
            {
                this.IsRecyclerAccessRightClearMessage = bool.Parse(i_value);
            }
            //戻り値：DtExportFileNameType
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_THEREFORE_EXPORT_FILE_NAME))
            {
                ThereforeExportFileNameType = (DtExportFileNameType)Enum.Parse(typeof(DtExportFileNameType), i_value);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_IS_SHOW_INDEXDIALOG_COPYMOVE))
            {
                // This is the last branch; a name matching none of the comparisons falls through
                // and changes nothing.
                this.IsShowIndexDialogMoveCopy = bool.Parse(i_value);
            }
        }

        /// <summary>
        /// [メソッド概要]
        ///     読み込んだ、または保存したファイルがユーザーの SystemSetting.xml なら、その更新日時を覚える
        /// </summary>
        /// <param name="i_path">読み込んだ、または保存したファイルのパス</param>
        private void recordSettingFileWriteTime(string i_path)
        {
            // Both paths go through Path.GetFullPath, so a relative i_path is resolved against the
            // current directory and ".." segments are collapsed before comparing, while
            // OrdinalIgnoreCase ignores letter case. A malformed path can make GetFullPath throw.
            string l_settingPath = SystemSettingXmlPath;
            // A null or empty i_path records nothing rather than reaching GetFullPath.
            if (!string.IsNullOrEmpty(i_path)
                && string.Equals(System.IO.Path.GetFullPath(i_path), System.IO.Path.GetFullPath(l_settingPath), StringComparison.OrdinalIgnoreCase)
                && System.IO.File.Exists(l_settingPath))
            {
                // Read only after the existence check; right after SaveXmlFile this is the time of
                // that save, so IsEnableWatching compares equal until the next write.
                this.m_settingFileWriteTimeUtc = System.IO.File.GetLastWriteTimeUtc(l_settingPath);
            }
        }

        /// <summary>
        /// [メソッド概要]
        ///     システム設定XMLノードによるデータの受け渡し
        /// </summary>
        /// <param name="i_nodeName">ノード名</param>
        /// <param name="i_nodeValue">プロパティ値</param>
        private string getDataFromProperty(string i_nodeName, string i_nodeValue)
        {
            //戻り値：string
            string l_returnValue = i_nodeValue;

            //戻り値：bool
            if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_AUTO_CHECKIN))
            {
                // Mirror of setProperty: each known name maps to its property rendered as text
                // setProperty can parse back. A bool's ToString yields "True" or "False" and
                // ToLower turns that into "true" or "false", which bool.Parse reads either way. A
                // name not listed returns i_nodeValue unchanged.
                l_returnValue = this.IsAutoCheckIn.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
            }
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_CHECKOUT_DIALOG))
            {
                l_returnValue = this.IsCheckOutDialog.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
            }
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_CHECKIN_DIALOG))
            {
                l_returnValue = this.IsCheckInDialog.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
            }
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_CHECKIN_COMMENT_DIALOG))
            {
                l_returnValue = this.IsCheckInCommentDialog.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
            }

            //戻り値：DtOpenPdfType
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_PDF_OPEN_APL))
            {
                // Enum.GetName gives the member name, the same text Enum.Parse accepts on the next
                // load.
                l_returnValue = Enum.GetName(typeof(DtOpenPdfType), this.OpenPdfType);
            }
            //戻り値：string
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_REPLY_NUMBER_PLUGIN))
            {
                // Strings are written back as-is; an empty string becomes an empty value
                // attribute, which the next load skips.
                l_returnValue = this.ReplyNumberPlugIn;
            }
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_REPLY_NUMBER_ROOTPATH))
            {
                l_returnValue = this.ReplyNumberRootPath;
            }
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_REPLY_NUMBER_LIBRARY))
            {
                l_returnValue = this.ReplyNumberLibrary;
            }
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_REPLY_NUMBER_PROPERTY))
            {
                l_returnValue = this.ReplyNumberProperty;
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_USE_PREVIEW_HANDLER))
            {
                l_returnValue = this.IsValidForPreviewHandler.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
            }
            //戻り値：DtFileOpenType
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_DOUBLE_CLICK_OPEN))
            {
                l_returnValue = Enum.GetName(typeof(DtFileOpenType), this.DoubleClickOpenType);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_SHOW_WORKING_FOLDER))
            {
                // Reads the property, not the field, so the working-folder check runs during a
                // save and can set the flag to true before it is written.
                l_returnValue = this.ShowWorkingFolder.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_EXTENSION_PROPERTY_COPY_TYPE))
            {
                l_returnValue = this.IsExtensionPropertyCopyType.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_AUTO_SET_UNEMPHASIS))
            {
                l_returnValue = this.IsAutoSetUnEmphasis.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_ONE_PAGE_UNIT_DIVIDE_MESSAGE))
            {
                l_returnValue = this.IsOnePageUnitDivideMessage.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_DOCUMENT_DIVIDE_MESSAGE))
            {
                l_returnValue = this.IsDocumentDivideMessage.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_TURN_NOT_SPECIFIED_DOCUMENT))
            {
                l_returnValue = this.IsTurnNotSpecifiedDocument.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_PROPERTY_CLEAR_MESSAGE))
            {
                l_returnValue = this.IsPropertyClearMessage.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_WDS_NOT_SETTING_MESSAGE))
            {
                l_returnValue = this.IsWdsNotSettingMessage.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_RESERVE_DIVIDED_FILE))
            {
                l_returnValue = this.IsReservedDivideFile.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_RESERVE_ONEPAGEUNIT_DIVIDED_FILE))
            {
                l_returnValue = this.IsReservedOnePageUnitDivideFile.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
            }
            //戻り値：DtReservedType
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_RESERVE_CONVERTED_FILE))
            {
                l_returnValue = Enum.GetName(typeof(DtReservedType), this.IsReservedConvertFile);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_DELETE_ORIGINALFILE_MESSAGE))
            {
                l_returnValue = this.IsDeleteOriginalFileMessage.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_DELETE_OR_OVERWRITE_ORIGINALFILE_MESSAGE))
            {
                l_returnValue = this.IsDeleteOrOverwriteOriginalFileMessage.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_EVENT_MONITOR))
            {
                l_returnValue = this.IsEventMonitor.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_POLLING_MONITOR))
            {
                l_returnValue = this.IsPollingMonitor.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
            }
            //戻り値：int
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_POLLING_INTERVAL))
            {
                // ToLower does nothing to digits; the int is written in invariant form, e.g. 10
                // becomes "10".
                l_returnValue = this.PollingInterval.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_CREATE_NETWORKLIB_PREVIEW_FILE))
            {
                l_returnValue = this.IsCreateNetworkLibPreviewFile.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
            }
            //戻り値：int
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_AUTO_EXPAND_WAIT_TIME))
            {
                l_returnValue = this.AutoExpandWaitTime.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_DROPPED_MOVE_COPY_SELECTION_MODE))
            {
                l_returnValue = this.IsDroppedMoveCopySelectionMode.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_OVERWRITE_SAVE_MODE))
            {
                l_returnValue = this.IsOverwriteSaveMode.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_EXTENSION_FUNCTION_MODE))
            {
                l_returnValue = this.IsExtensionFunctionMode.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_SHOW_PAGE))
            {
                l_returnValue = this.IsShowPage.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_PDFA_CONVERT_MESSAGE))
            {
                l_returnValue = this.IsPDFAConvertMessage.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
            }
            //戻り値：ulong
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_DISK_FREE_SPACE_THRESHOLD))
            {
                // Written without ToLower as invariant digits, e.g. "1073741824" for the initial
                // value.
                l_returnValue = this.DiskFreeSpaceThreshold.ToString(CultureInfo.InvariantCulture);
            }
            //戻り値：int
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_CHECK_MULTI_START_WAIT_TIME))
            {
                l_returnValue = this.CheckMultiStartWaitTime.ToString(CultureInfo.InvariantCulture);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_RECYCLER_ACCESS_RIGHT_AND_DELETE_TIME_WARNING_MESSAGE))
            {
                l_returnValue = this.IsRecyclerAccessRightAndDeleteTimeWarningMessages.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_RECYCLER_DELETE_TIME_MESSAGE_MESSAGE))
            {
                l_returnValue = this.IsRecyclerDeleteTimeMessage.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_RECYCLER_ACCESS_RIGHT_CLEAR_MESSAGE_MESSAGE))
            {
                l_returnValue = this.IsRecyclerAccessRightClearMessage.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
            }
            //戻り値：DtExportFileNameType
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_THEREFORE_EXPORT_FILE_NAME))
            {
                l_returnValue = Enum.GetName(typeof(DtExportFileNameType), this.ThereforeExportFileNameType);
            }
            //戻り値：bool
            else if (i_nodeName.Equals(SYSTEM_SETTING_PROPERTY_IS_SHOW_INDEXDIALOG_COPYMOVE))
            {
                l_returnValue = this.IsShowIndexDialogMoveCopy.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
            }
            // Becomes the new value attribute of the item being saved; at most one branch matches,
            // since the names compared are all distinct.
            return l_returnValue;
        }

        #endregion
    }
}
