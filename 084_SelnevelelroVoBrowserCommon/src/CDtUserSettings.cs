/*
 * Keeps the browser's per-user settings in static, lazily loaded XML document objects and writes
 * them back under the local user app-data path. For the cached documents, a property getter calls
 * the matching load method when its field is null. That method builds the object, reads the user's
 * saved file if present and, for most documents, falls back to a default file when the user file
 * is missing or fails to load. The PDF, JPEG, Word, Excel and mail PDF settings are rebuilt as a
 * new XmlDocument on every read, and callers hand them back to a Save method. System setting load
 * and save share one lock object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using System.Windows;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.ToolBarDialog;
using Selnevel.elroVo.CommonUI.PdfSettingDialog;
using Selnevel.elroVo.CommonUI.SettingDialog;
using Selnevel.elroVo.Configuration.SystemSettingsCommon;



namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ユーザ設定データを管理するクラス
    /// </summary>
    public sealed class CDtUserSettings
    {
        /// <summary>
        /// システム設定XMLドキュメント
        /// </summary>
        private static CDtSystemSettingXmlDocument s_systemSettingXmlDocument = null;

        /// <summary>
        /// アドレスバー設定XMLドキュメント
        /// </summary>
        private static CDtAddressBarXmlDocument s_addressBarXmlDocument = null;

        /// <summary>
        /// 検索ペイン設定XMLドキュメント
        /// </summary>
        private static CDtSearchPaneXmlDocument s_searchPaneXmlDocument = null;

        /// <summary>
        /// プレビューペイン設定XMLドキュメント
        /// </summary>
        private static CDtPreviewPaneXmlDocument s_previewPaneXmlDocument = null;

        /// <summary>
        /// 非表示プレビュー拡張子リスト設定XMLドキュメント
        /// </summary>
        private static CDtPreviewNonDisplayExtensionListXmlDocument s_previewNonDisplayExtListXmlDocument = null;

        /// <summary>
        /// WebBrowser経由でプレビュー拡張子リスト設定XMLドキュメント
        /// </summary>
        private static CDtPreviewWebBrowserExtensionListXmlDocument s_previewWebBrowserExtListXmlDocument = null;

        /// <summary>
        /// プレビュー設定XMLドキュメント
        /// </summary>
        private static CDtPreviewCustomizeXmlDocument s_previewCustomizeXmlDocument = null;        

        /// <summary>
        /// ツールバー設定XMLドキュメント
        /// </summary>
        private static CDtToolBarXmlDocument s_toolBarXmlDocument = null;

        /// <summary>
        /// 使用可能ボタン一覧
        /// </summary>
        private static Dictionary<int, IDtToolBarButtonInfoInterface> s_availableButtonList = null;

        /// <summary>
        /// システム設定ロック
        /// </summary>
        private static object s_systemSettingDataLockData = new object();

        /// <summary>
        /// Uni-FLOW関連項目の表示・非表示フラグ
        /// </summary>
        private static bool s_isEnableUniFlow;

        /// <summary>
        /// システム設定XMLドキュメント
        /// </summary>
        private static CDtSystemConfiguration s_systemConfigurationXmlDocument = null;

        /// <summary>
        /// 補測項目設定ドキュメント
        /// </summary>
        private static CDtIntelliSenseListXmlDocument s_intelliSenseXmlDocument = null;

        /// <summary>
        /// FAXライブラリ設定XMLドキュメント
        /// </summary>
        private static CDtFaxLibraryXmlDocument s_faxLibraryXmlDocument = null;

        /// <summary>
        /// 宛先一覧ダイアログ設定XMLドキュメント
        /// </summary>
        private static CDtRecipientListDialogXmlDocument s_recipientListDialogXmlDocument = null;

        /// <summary>
        /// カスタム用語集設定XMLドキュメント
        /// </summary>
        private static CDtCustomGlossaryXmlDocument s_customGlossaryXmlDocument = null;

        /// <summary>
        /// FAXライブラリ入力補助設定XMLドキュメント
        /// </summary>
        private static CDtFaxLibraryConditionXmlDocument s_faxLibraryConditionXmlDocument = null;

        /// <summary>
        /// 編集プレビューウィンドウ設定XMLドキュメント
        /// </summary>
        private static CDtEditPreviewWindowXmlDocument s_editPreviewWindowXmlDocument = null;

        /// <summary>
        /// 唯一の実装
        /// </summary>
        private static readonly CDtUserSettings s_instance = new CDtUserSettings();

        /// <summary>
        /// 取得したSearchablePdf設定ファイルが初期化されたかどうか
        /// </summary>
        private static bool s_isInitializeSearchablePdfSetting = false;

        /// <summary>
        /// 取得したPasswordPdf設定ファイルが初期化されたかどうか
        /// </summary>
        private static bool s_isInitializePasswordPdfSetting = false;
        #region Contructor
        #endregion Contructor
        #region Properties

        #region Instance
        /// <summary>
        /// インスタンス
        /// </summary>
        public static CDtUserSettings Instance
        {
            // Returns the single instance created by the static field initializer. The private
            // constructor stops other code from making more. Every setting member is static, so
            // the instance holds no state of its own and reading it has no side effects.
            get
            {
                return s_instance;
            }
        }
        #endregion Instance

        #region SystemSettingXmlDocument
        /// <summary>
        /// システム設定XMLドキュメントプロパティ
        /// </summary>
        public static CDtSystemSettingXmlDocument SystemSettingXmlDocument
        {
            // Loads only while the field is null. The license check runs first because
            // loadSystemSettingSettingFile passes s_isEnableUniFlow into the
            // CDtSystemSettingXmlDocument constructor, so the flag must be current before the
            // object is built.
            get
            {
                // The null test runs outside s_systemSettingDataLockData, and only the load itself
                // takes the lock. After the first load, reads return the cached object until
                // LoadSystemSettingSettingFile replaces it with a freshly read one.
                if (s_systemSettingXmlDocument == null)
                {
                    // 起動ライセンスを確認
                    s_isEnableUniFlow = CDtBrowserUtility.IsEnableUniFlow();

                    // システム設定
                    loadSystemSettingSettingFile();
                }
                // Exceptions from the load reach this getter's caller. The one exception is a
                // CDtBrowserXmlLoadException from the user file, which the load absorbs by reading
                // the default file instead. A failed default read passes through as is. A failed
                // save after first-time initialization arrives as CDtBrowserXmlSaveException.
                return s_systemSettingXmlDocument;
            }
        }
        #endregion SystemSettingXmlDocument

        #region AddressBarXmlDocument
        /// <summary>
        /// アドレスバー設定XMLドキュメントプロパティ
        /// </summary>
        public static CDtAddressBarXmlDocument AddressBarXmlDocument
        {
            // The address bar document has no load method in this class. The existing comment says
            // its constructor does the reading, so this getter only creates the object once and
            // caches it.
            get
            {
                if (s_addressBarXmlDocument == null)
                {
                    // コンストラクタで読込む
                    s_addressBarXmlDocument = new CDtAddressBarXmlDocument();
                }

                // SaveAddressBarSettingFile writes this same cached object. Changes made through
                // the reference returned here are therefore what a later save puts on disk.
                return s_addressBarXmlDocument;
            }
        }
        #endregion AddressBarXmlDocument

        #region SearchPaneXmlDocument
        /// <summary>
        /// 検索ペイン設定XMLドキュメントプロパティ
        /// </summary>
        public static CDtSearchPaneXmlDocument SearchPaneXmlDocument
        {
            // loadSearchPaneSettingFile assigns s_searchPaneXmlDocument before reading any file.
            // If reading the default file then throws, the exception leaves this getter, but the
            // field already holds the new object. The next read returns that object without trying
            // the files again.
            get
            {
                if (s_searchPaneXmlDocument == null)
                {
                    loadSearchPaneSettingFile();
                }
                return s_searchPaneXmlDocument;
            }
        }
        #endregion SearchPaneXmlDocument

        #region PreviewPaneXmlDocument
        /// <summary>
        /// プレビューペイン設定XMLドキュメントプロパティ
        /// </summary>
        public static CDtPreviewPaneXmlDocument PreviewPaneXmlDocument
        {
            // Same selection as the search pane. The user's saved file is read first.
            // DefaultPreviewPane.xml is used when the user file is missing or raises
            // CDtBrowserXmlLoadException.
            get
            {
                if (s_previewPaneXmlDocument == null)
                {
                    loadPreviewPaneSettingFile();
                }
                return s_previewPaneXmlDocument;
            }
        }
        #endregion PreviewPaneXmlDocument

        #region PreviewNonDisplayExtensionListXmlDocument
        /// <summary>
        /// 非表示プレビュー拡張子リスト設定XMLドキュメントプロパティ
        /// </summary>
        public static CDtPreviewNonDisplayExtensionListXmlDocument PreviewNonDisplayExtensionListXmlDocument
        {
            // The loader calls SetInitialUserNodeData on the user file when it exists, then
            // SetInitialDefaultNodeData on the default file in every case, so both are applied to
            // the one object returned here. This getter uses the message-showing overload.
            // LoadPreviewNonDisplayExtensionListSettingFile reloads with messages turned off.
            get
            {
                if (s_previewNonDisplayExtListXmlDocument == null)
                {
                    loadPreviewNonDisplayExtensionListSettingFile();
                }
                return s_previewNonDisplayExtListXmlDocument;
            }
        }
        #endregion PreviewNonDisplayExtensionListXmlDocument

        #region PreviewWebBrowserExtensionListXmlDocument
        /// <summary>
        /// WebBrowser経由でプレビュー拡張子リスト設定XMLドキュメントプロパティ
        /// </summary>
        public static CDtPreviewWebBrowserExtensionListXmlDocument PreviewWebBrowserExtensionListXmlDocument
        {
            // Filled only from a default list, with no per-user file. Which default file is read
            // depends on whether the process is 64-bit. On a load error the field is replaced by a
            // freshly constructed object, so callers get an object back rather than null.
            get
            {
                if (s_previewWebBrowserExtListXmlDocument == null)
                {
                    loadPreviewWebBrowserExtensionListSettingFile();
                }
                return s_previewWebBrowserExtListXmlDocument;
            }
        }
        #endregion PreviewWebBrowserExtensionListXmlDocument

        #region PreviewCustomizeXmlDocument
        /// <summary>
        /// プレビュー設定XMLドキュメントプロパティ
        /// </summary>
        public static CDtPreviewCustomizeXmlDocument PreviewCustomizeXmlDocument
        {
            // Reads only PreviewCustomize.xml from the neutral data folder, and there is no
            // per-user copy. A CDtBrowserXmlLoadException is logged, and the object stays as it
            // was when the error occurred, so this getter still returns it.
            get
            {
                if (s_previewCustomizeXmlDocument == null)
                {
                    loadPreviewCustomizeSettingFile();
                }
                return s_previewCustomizeXmlDocument;
            }
        }
        #endregion PreviewCustomizeXmlDocument

        #region ToolBarXmlDocument
        /// <summary>
        /// ツールバーXMLドキュメントプロパティ
        /// </summary>
        [CLSCompliant(false)]
        public static CDtToolBarXmlDocument ToolBarXmlDocument
        {
            // CLSCompliant(false) tells the compiler not to check this member for CLS compliance.
            // The load tries the user's toolbar file first. When that file is missing or raises
            // CDtToolBarCustomizeException, the default toolbar list is copied into the user
            // customize list instead.
            get
            {
                if (s_toolBarXmlDocument == null)
                {
                    loadToolBarSettingFile();
                }

                // If even the default list cannot be read, LoadToolBarDefaultSettingToUserSetting
                // swaps in a new blank CDtToolBarXmlDocument. In that case this getter returns the
                // blank object, not null.
                return s_toolBarXmlDocument;
            }
        }
        #endregion ToolBarXmlDocument

        #region AvailableButtonList
        /// <summary>
        /// 使用可能ボタン一覧プロパティ
        /// </summary>
        public static Dictionary<int, IDtToolBarButtonInfoInterface> AvailableButtonList
        {
            // Unlike the document properties, this list is not read from any file. It starts as an
            // empty dictionary that stays cached until SetAvailableButtonList replaces the whole
            // reference. A caller still holding the old dictionary keeps seeing the old contents
            // after such a replacement.
            get
            {
                if (s_availableButtonList == null)
                {
                    s_availableButtonList = new Dictionary<int, IDtToolBarButtonInfoInterface>();
                }

                return s_availableButtonList;
            }
        }
        #endregion AvailableButtonList

        #region PdfSettingXmlDocument
        /// <summary>
        /// PDF設定XMLドキュメント（読み取り専用）プロパティ
        /// </summary>
        public static IXPathNavigable PdfSettingXmlDocument
        {
            // Not cached: each read calls loadPdfSettingSettingFile and returns a new XmlDocument.
            // Edits to a returned document are not seen by the next read unless they were passed
            // to SavePdfSettingFile first, because the next read reparses the file.
            get
            {
                return loadPdfSettingSettingFile();
            }
        }
        #endregion PdfSettingXmlDocument

        #region HighCompressionPdfSettingXmlDocument
        /// <summary>
        /// 高圧縮PDF設定XMLドキュメント（読み取り専用）プロパティ
        /// </summary>
        public static IXPathNavigable HighCompressionPdfSettingXmlDocument
        {
            // Same non-cached pattern as PdfSettingXmlDocument, but with the high compression user
            // file. When that file is missing, defaults come from the same
            // CDtPdfSettingXmlUtility.InitializePdfSetting call as the plain PDF settings.
            get
            {
                return loadHighCompressionPdfSettingSettingFile();
            }
        }
        #endregion HighCompressionPdfSettingXmlDocument

        #region SearchablePdfSettingXmlDocument
        /// <summary>
        /// 検索可能PDF設定XMLドキュメント（読み取り専用）プロパティ
        /// </summary>
        public static IXPathNavigable SearchablePdfSettingXmlDocument
        {
            // Each read returns a new document. The loader also sets
            // s_isInitializeSearchablePdfSetting in its finally block, which changes what
            // IsNeedInitializeSearchablePdfSetting reports afterwards.
            get
            {
                return loadSearchablePdfSettingSettingFile();
            }
        }
        #endregion

        #region IsNeedInitializeSearchablePdfSetting
        /// <summary>
        /// 検索可能PDF設定初期化
        /// </summary>
        /// <remarks>
        ///     設定画面表示時、PDF検索可能ファイル作成設定機能実行時
        /// </remarks>
        public static bool IsNeedInitializeSearchablePdfSetting
        {
            // Returns true only when the in-memory flag is false and the searchable PDF user file
            // does not exist. Example: at first start with no file and no read yet, a false flag
            // and a missing file give true. Once SearchablePdfSettingXmlDocument has been read,
            // the flag is true and the result is false. Once the file has been saved, the file
            // check alone makes the result false.
            get
            {
                // 初期化フラグ確認
                // ファイルが存在しない
                if ((s_isInitializeSearchablePdfSetting == false)
                    && (File.Exists(CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                        + CDtBrowserDataFileConstants.USER_SETTINGS_SEARCHABLE_PDF_XML_FILE_PATH) == false))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            // Only true has an effect. It clears the flag so the getter again depends only on
            // whether the file exists. Assigning false is ignored and never marks the settings as
            // initialized.
            set
            {
                if (value == true)
                {
                    // 初期化させる
                    s_isInitializeSearchablePdfSetting = false;
                }
            }
        }
        #endregion IsNeedInitializeSearchablePdfSetting      

        #region PasswordPdfSettingXmlDocument
        /// <summary>
        /// パスワード暗号化PDF設定XMLドキュメント（読み取り専用）プロパティ
        /// </summary>
        public static IXPathNavigable PasswordPdfSettingXmlDocument
        {
            // Not cached, like the other PDF documents. Each read runs
            // loadPasswordPdfSettingSettingFile, whose finally block sets
            // s_isInitializePasswordPdfSetting, so IsNeedInitializePasswordPdfSetting turns false
            // after the first read.
            get
            {
                return loadPasswordPdfSettingSettingFile();
            }
        }
        #endregion PasswordPdfSettingXmlDocument

        #region IsNeedInitializePasswordPdfSetting
        /// <summary>
        /// パスワード暗号化PDF設定初期化
        /// </summary>
        /// <remarks>
        ///     設定画面をはじめて表示するとき、PDFパスワード暗号化機能実行時
        /// </remarks>
        public static bool IsNeedInitializePasswordPdfSetting
        {
            // Mirrors IsNeedInitializeSearchablePdfSetting for the password PDF file. It returns
            // true only while the flag is false and the password PDF user file is absent, so
            // either a read through PasswordPdfSettingXmlDocument or a saved file makes it false.
            get
            {
                // 初期化フラグ確認
                // ファイルが存在しない
                if ((s_isInitializePasswordPdfSetting == false)
                    && (File.Exists(CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                        + CDtBrowserDataFileConstants.USER_SETTINGS_PASSWORD_PDF_XML_FILE_PATH) == false))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            // Assigning true resets the flag so the getter goes back to checking the file.
            // Assigning false leaves the flag unchanged.
            set
            {
                if (value == true)
                {
                    // 初期化させる
                    s_isInitializePasswordPdfSetting = false;
                }
            }
        }
        #endregion IsNeedInitializePasswordPdfSetting

        #region JpegSettingXmlDocument
        /// <summary>
        /// JPEG設定XMLドキュメント（読み取り専用）プロパティ
        /// </summary>
        public static IXPathNavigable JpegSettingXmlDocument
        {
            // Not cached. When the user file is missing, the document is built by
            // CDtJpegSettingXmlUtility.InitializeJpegSetting instead of the PDF initializer.
            get
            {
                return loadJpegSettingSettingFile();
            }
        }
        #endregion JpegSettingXmlDocument

        #region SystemConfigurationXmlDocument
        /// <summary>
        /// システム設定XMLドキュメントプロパティ
        /// </summary>
        public static CDtSystemConfiguration SystemConfigurationXmlDocument
        {
            // Loaded once through CDtSystemConfiguration.Open(false). Unlike most loaders here, a
            // CDtSystemConfigurationException is logged and rethrown, so the failure reaches this
            // getter's caller. The field still holds the object created just before Open, and
            // later reads return it.
            get
            {
                if (s_systemConfigurationXmlDocument == null)
                {
                    // システム構成設定を取得
                    loadSystemConfigurationFile();
                }
                return s_systemConfigurationXmlDocument;
            }
        }
        #endregion SystemConfigurationXmlDocument

        #region IntelliSenseXmlDocument
        /// <summary>
        /// 補測項目設定XMLドキュメントプロパティ
        /// </summary>
        public static CDtIntelliSenseListXmlDocument IntelliSenseXmlDocument
        {
            // There is no default file for this list. With no user file, the object is returned as
            // constructed. The loader has no catch, so errors from SetInitialUserNodeData pass out
            // of this getter.
            get
            {
                if (s_intelliSenseXmlDocument == null)
                {
                    loadIntelliSenseListFile();
                }
                return s_intelliSenseXmlDocument;
            }
        }
        #endregion IntelliSenseXmlDocument

        #region FaxLibraryXmlDocument
        /// <summary>
        /// FAXライブラリ設定XMLドキュメントプロパティ
        /// </summary>
        public static CDtFaxLibraryXmlDocument FaxLibraryXmlDocument
        {
            // Can be reloaded on demand. ClearFaxLibraryXmlDocument sets the field to null, and
            // the next read here calls loadFaxLibrarySettingFile again, taking the user file or
            // DefaultFaxLibrary.xml.
            get
            {
                if (s_faxLibraryXmlDocument == null)
                {
                    loadFaxLibrarySettingFile();
                }
                return s_faxLibraryXmlDocument;
            }
        }
        #endregion FaxLibraryXmlDocument

        #region RecipientListDialogXmlDocument
        /// <summary>
        /// 宛先一覧ダイアログ設定XMLドキュメントプロパティ
        /// </summary>
        public static CDtRecipientListDialogXmlDocument RecipientListDialogXmlDocument
        {
            // With no saved user file, this returns a newly constructed document holding no file
            // data. A CDtBrowserXmlLoadException from the user file also ends with a fresh object,
            // not a default file.
            get
            {
                if (s_recipientListDialogXmlDocument == null)
                {
                    loadRecipientListDialogSettingFile();
                }
                return s_recipientListDialogXmlDocument;
            }
        }
        #endregion RecipientListDialogXmlDocument

        #region CustomGlossaryXmlDocument
        /// <summary>
        /// カスタム用語集設定XMLドキュメントプロパティ
        /// </summary>
        public static CDtCustomGlossaryXmlDocument CustomGlossaryXmlDocument
        {
            // Handled like the IntelliSense list. The user file is read only if it exists, there
            // is no default file, and read errors are not caught by the loader.
            get
            {
                if (s_customGlossaryXmlDocument == null)
                {
                    loadCustomGlossaryFile();
                }
                return s_customGlossaryXmlDocument;
            }
        }
        #endregion CustomGlossaryXmlDocument


        #region MailPdfSettingXmlDocument
        /// <summary>
        /// 他電子メールアプリケーション用の送信文書のPDFファイル作成時にPDF形式（標準圧縮文書）
        ///               で作成する場合の設定XMLドキュメント
        /// </summary>
        public static IXPathNavigable MailPdfSettingXmlDocument
        {
            // Not cached. For the defaults, the loader passes InitializePdfSetting a path built
            // with OutputBar, while the other PDF variants use MainWindow.
            get
            {
                return loadMailPdfSettingSettingFile();
            }
        }
        #endregion MailPdfSettingXmlDocument

        #region FaxLibraryConditionXmlDocument
        /// <summary>
        /// FAXライブラリ入力補助設定XMLドキュメントプロパティ
        /// </summary>
        public static CDtFaxLibraryConditionXmlDocument FaxLibraryConditionXmlDocument
        {
            // ClearFaxLibraryConditionXmlDocument(true) nulls the field and deletes the user file,
            // so the next read here yields an object with no file data. With false, only the field
            // is reset, and the next read loads the file again.
            get
            {
                if (s_faxLibraryConditionXmlDocument == null)
                {
                    // FAXライブラリ入力補助設定を取得
                    loadFaxLibraryConditionSettingFile();
                }
                return s_faxLibraryConditionXmlDocument;
            }
        }
        #endregion FaxLibraryConditionXmlDocument

        #region WordSettingXmlDocument
        /// <summary>
        /// Word複合機印刷設定XMLドキュメント（読み取り専用）プロパティ
        /// </summary>
        public static IXPathNavigable WordSettingXmlDocument
        {
            // Not cached. When the user file is missing, defaults come from
            // CDtOOXmlSettingXmlUtility.InitializeOOXmlSetting, the same initializer
            // ExcelSettingXmlDocument uses. Only the user file path differs.
            get
            {
                return loadWordSettingSettingFile();
            }
        }
        #endregion WordSettingXmlDocument

        #region ExcelSettingXmlDocument
        /// <summary>
        /// Excel複合機印刷設定XMLドキュメント（読み取り専用）プロパティ
        /// </summary>
        public static IXPathNavigable ExcelSettingXmlDocument
        {
            // Same flow as WordSettingXmlDocument, but it reads the Excel user file.
            get
            {
                return loadExcelSettingSettingFile();
            }
        }
        #endregion ExcelSettingXmlDocument

        #region EditPreviewWindow
        /// <summary>
        /// 編集プレビューウィンドウ設定XMLドキュメントプロパティ
        /// </summary>
        public static CDtEditPreviewWindowXmlDocument EditPreviewWindowXmlDocument
        {
            // LoadEditPreviewWindowSettingFile is public, so other code can replace the cached
            // object at any time. References taken from this getter earlier keep pointing at the
            // old object, and SaveEditPreviewWindowSettingFile writes only the current one.
            get
            {
                if (s_editPreviewWindowXmlDocument == null)
                {
                    LoadEditPreviewWindowSettingFile();
                }
                return s_editPreviewWindowXmlDocument;
            }
        }
        #endregion EditPreviewWindow
        #endregion Properties

        #region Functions
        /// <summary>
        /// ユーザ設定一覧
        /// </summary>
        private CDtUserSettings()
        {
        }

        /// <summary>
        /// システム設定読込み
        /// </summary>
        private static void loadSystemSettingSettingFile()
        {
            // The lazy SystemSettingXmlDocument getter goes through this overload, so the first
            // load allows messages.
            loadSystemSettingSettingFile(true);
        }

        /// <summary>
        /// システム設定読込み
        /// </summary>
        private static void loadSystemSettingSettingFile(bool i_isShowMessage)
        {
            // 複数のスレッドが来た時、ShowMessageしないと排他できないので↓のみロック
            lock (s_systemSettingDataLockData)
            {
                // The try sits inside the lock, so the end log entry is written before the lock is
                // released, even when the load throws.
                try
                {
                    CDtDefines.Logger.LogLocalFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("loadSystemSettingSettingFile"));

                    // Both paths come from static members of CDtSystemSettingXmlDocument, not from
                    // the app-data path manager the other loaders use.
                    // SaveSystemSettingSettingFile builds its own path from the app-data folder,
                    // MainWindow and SystemSetting.xml.
                    string systemSettingXmlPath = CDtSystemSettingXmlDocument.SystemSettingXmlPath;
                    string defaultFilePath = CDtSystemSettingXmlDocument.DefaultSystemSettingXmlPath;

                    // A new object replaces any previous one before reading. That is how a reload
                    // through LoadSystemSettingSettingFile discards in-memory changes. The same
                    // lock object guarding this block is passed to the document.
                    s_systemSettingXmlDocument = new CDtSystemSettingXmlDocument(s_isEnableUniFlow, s_systemSettingDataLockData);

                    // With no user file, the document is filled in memory and written out at once,
                    // so the next start finds a file. SaveSystemSettingSettingFile takes
                    // s_systemSettingDataLockData again. A C# lock is reentrant for the thread
                    // that holds it, so this nested call does not block.
                    if (File.Exists(systemSettingXmlPath) == false)
                    {
                        s_systemSettingXmlDocument.InitializeSystemSetting(i_isShowMessage);
                        SaveSystemSettingSettingFile(i_isShowMessage);
                    }
                    else
                    {
                        try
                        {
                            // Only CDtBrowserXmlLoadException triggers the fallback to the default
                            // file. Any other exception type leaves this method and the calling
                            // getter.
                            s_systemSettingXmlDocument.SetInitialNodeData(systemSettingXmlPath, i_isShowMessage);
                        }
                        catch (CDtBrowserXmlLoadException exc)
                        {
                            CDtDefines.Logger.LogErrorException(exc);
                            // The default file is read into the same object, and nothing is
                            // written back here, so the user file on disk is left unchanged. If
                            // this second read throws, the exception is not caught in this method.
                            s_systemSettingXmlDocument.SetInitialNodeData(defaultFilePath, i_isShowMessage);
                        }
                    }
                }
                finally
                {
                    CDtDefines.Logger.LogLocalFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("loadSystemSettingSettingFile"));
                }
            }
        }

        /// <summary>
        /// 検索ペイン設定読込み
        /// </summary>
        private static void loadSearchPaneSettingFile()
        {
            // Chooses between two files. The user's saved copy under the app-data path is used
            // when it exists. DefaultSearchPane.xml in the neutral data folder is used when the
            // user copy is missing or fails to load.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("loadSearchPaneSettingFile"));

                string lastSettingFilePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                            + CDtBrowserDataFileConstants.USER_SETTINGS_SEARCHPANE_XML_FILE_PATH;
                string defaultFilePath = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + "DefaultSearchPane.xml";

                s_searchPaneXmlDocument = new CDtSearchPaneXmlDocument();

                if (File.Exists(lastSettingFilePath) == false)
                {
                    s_searchPaneXmlDocument.SetInitialNodeData(defaultFilePath);
                }
                else
                {
                    try
                    {
                        s_searchPaneXmlDocument.SetInitialNodeData(lastSettingFilePath);
                    }
                    catch (CDtBrowserXmlLoadException exc)
                    {
                        CDtDefines.Logger.LogErrorException(exc);

                        // Fallback for a user file that raised CDtBrowserXmlLoadException. A
                        // failure while reading the default file here is not caught and leaves the
                        // method.
                        s_searchPaneXmlDocument.SetInitialNodeData(defaultFilePath);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("loadSearchPaneSettingFile"));
            }
        }

        /// <summary>
        /// プレビューペイン設定読込み
        /// </summary>
        private static void loadPreviewPaneSettingFile()
        {
            // Same two-file scheme as the search pane loader, using the preview pane user path and
            // DefaultPreviewPane.xml.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("loadPreviewPaneSettingFile"));

                string lastSettingFilePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                            + CDtBrowserDataFileConstants.USER_SETTINGS_PREVIEWPANE_XML_FILE_PATH;
                string defaultFilePath = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + "DefaultPreviewPane.xml";

                s_previewPaneXmlDocument = new CDtPreviewPaneXmlDocument();

                if (File.Exists(lastSettingFilePath) == false)
                {
                    s_previewPaneXmlDocument.SetInitialNodeData(defaultFilePath);
                }
                else
                {
                    try
                    {
                        s_previewPaneXmlDocument.SetInitialNodeData(lastSettingFilePath);
                    }
                    catch (CDtBrowserXmlLoadException exc)
                    {
                        CDtDefines.Logger.LogErrorException(exc);

                        // Fallback to the default file on the same object. A second failure
                        // propagates to the PreviewPaneXmlDocument getter.
                        s_previewPaneXmlDocument.SetInitialNodeData(defaultFilePath);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("loadPreviewPaneSettingFile"));
            }
        }

        /// <summary>
        /// 非表示プレビュー拡張子リスト設定読込み
        /// </summary>
        private static void loadPreviewNonDisplayExtensionListSettingFile()
        {
            // Used by the lazy getter, and allows messages. The public
            // LoadPreviewNonDisplayExtensionListSettingFile passes false instead.
            loadPreviewNonDisplayExtensionListSettingFile(true);
        }

        /// <summary>
        /// 非表示プレビュー拡張子リスト設定読込み
        /// </summary>
        private static void loadPreviewNonDisplayExtensionListSettingFile(bool i_isShowMessage)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("loadPreviewNonDisplayExtensionListSettingFile"));

                string lastSettingFilePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                            + CDtBrowserDataFileConstants.USER_SETTINGS_PREVIEW_NON_DISPLAY_EXTLIST_XML_FILE_PATH;
                string defaultFilePath = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + "DefaultPreviewNonDisplayExtensionList.xml";

                s_previewNonDisplayExtListXmlDocument = new CDtPreviewNonDisplayExtensionListXmlDocument();

                // Reading runs in two stages on the same object. The user file is read first, and
                // only when it exists. The default stage below then runs in every case, so default
                // data is applied even after a successful user read.
                if (File.Exists(lastSettingFilePath) == true)
                {
                    try
                    {
                        // ユーザー設定ファイルがある場合、ユーザー設定ファイルを読み込む（失敗したら再生成＆デフォルト上書きのアクションを行う）
                        s_previewNonDisplayExtListXmlDocument.SetInitialUserNodeData(lastSettingFilePath, i_isShowMessage);
                    }
                    catch (CDtBrowserXmlLoadException exc)
                    {
                        // The object is replaced after logging, so anything the failed read put
                        // into it is dropped, and the default stage starts from a blank object.
                        CDtDefines.Logger.LogErrorException(exc);
                        // 強制的にエラーにして、次のフローで移行データを作らせる
                        s_previewNonDisplayExtListXmlDocument = new CDtPreviewNonDisplayExtensionListXmlDocument();
                    }
                }
                // The default stage has its own catch, so a bad default file does not throw away
                // user data already read. In that case only the default extension list is set to
                // an empty list.
                try
                {
                    // ユーザー設定ファイルがない or 読み込み失敗でデフォルト値を適切位置にセットする
                    s_previewNonDisplayExtListXmlDocument.SetInitialDefaultNodeData(defaultFilePath, i_isShowMessage);
                }
                catch (CDtBrowserXmlLoadException exc)
                {
                    // デフォルトファイルのパースが失敗したら、２重でエラー発生。
                    CDtDefines.Logger.LogErrorException(exc);
                    // デフォルト情報をセットするときのみで使われるので、空で初期化
                    s_previewNonDisplayExtListXmlDocument.SetPreviewNonDisplayDefaultExtList(new List<string>());
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("loadPreviewNonDisplayExtensionListSettingFile"));
            }
        }

        /// <summary>
        /// WEBブラウザ経由プレビュー拡張子設定読込み
        /// </summary>
        private static void loadPreviewWebBrowserExtensionListSettingFile()
        {
            try
            {
                // Picks the default list by process bitness. Example: in a 64-bit process,
                // DefaultPreviewWebBrowserExtensionList64.xml is read. In a 32-bit process, the
                // name without 64 is read. Environment.Is64BitProcess reports the process, so a
                // 32-bit build on 64-bit Windows still takes the plain file.
                CDtDefines.Logger.LogLocalFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("loadPreviewWebBrowserExtensionListSettingFile"));

                string defaultFilePath = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + "DefaultPreviewWebBrowserExtensionList.xml";
                if (Environment.Is64BitProcess == true)
                {
                    defaultFilePath = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + "DefaultPreviewWebBrowserExtensionList64.xml";
                }

                // Created before the read so the field is never left null by this method, even
                // when the read fails.
                s_previewWebBrowserExtListXmlDocument = new CDtPreviewWebBrowserExtensionListXmlDocument();

                try
                {
                    // WEBブラウザ経由プレビュー拡張子リスト設定は、ユーザーは設定ができない利用者設定ファイルしか読まない
                    s_previewWebBrowserExtListXmlDocument.SetInitialNodeData(defaultFilePath);
                }
                catch (CDtBrowserXmlLoadException exc)
                {
                    CDtDefines.Logger.LogErrorException(exc);
                    // On a parse error, a freshly constructed object replaces the partly filled
                    // one, so callers get a newly constructed object rather than partial data.
                    s_previewWebBrowserExtListXmlDocument = new CDtPreviewWebBrowserExtensionListXmlDocument();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("loadPreviewWebBrowserExtensionListSettingFile"));
            }
        }

        /// <summary>
        /// プレビュー設定読込み
        /// </summary>
        private static void loadPreviewCustomizeSettingFile()
        {

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("loadPreviewCustomizeSettingFile"));

                // Only this one path is read, and no File.Exists check is made first. A missing
                // file goes straight to SetInitialNodeData, and only CDtBrowserXmlLoadException is
                // caught below.
                string defaultFilePath = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + "PreviewCustomize.xml";

                s_previewCustomizeXmlDocument = new CDtPreviewCustomizeXmlDocument();

                try
                {
                    // プレビュー設定は、ユーザーは設定ができない隠し設定のため利用者設定ファイルしか読まない
                    s_previewCustomizeXmlDocument.SetInitialNodeData(defaultFilePath);
                }
                catch (CDtBrowserXmlLoadException exc)
                {
                    // Unlike the web browser list, the object is not replaced after an error.
                    // Whatever SetInitialNodeData filled before failing stays in it.
                    CDtDefines.Logger.LogErrorException(exc);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("loadPreviewCustomizeSettingFile"));
            }
        }

        /// <summary>
        /// ツールバー設定読込み
        /// </summary>
        private static void loadToolBarSettingFile()
        {
            try
            {
                // Starts the toolbar load. A damaged user toolbar file is signalled by
                // CDtToolBarCustomizeException rather than the XML load exception the other
                // loaders catch. Other exception types pass out to the caller.
                CDtDefines.Logger.LogLocalFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("loadToolBarSettingFile"));

                string lastSettingFilePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                            + CDtBrowserDataFileConstants.USER_SETTINGS_TOOLBAR_XML_FILE_PATH;
                string defaultFilePath = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + "DefaultToolBarList.xml";

                // The field is set before either branch, so LoadToolBarDefaultSettingToUserSetting
                // finds an existing object and fills its user list instead of creating one.
                s_toolBarXmlDocument = new CDtToolBarXmlDocument();

                // When the user file exists, it alone is read. The default list is used only when
                // that read throws CDtToolBarCustomizeException.
                if (File.Exists(lastSettingFilePath))
                {
                    try
                    {
                        s_toolBarXmlDocument.SetInitialUserNodeData(lastSettingFilePath);
                    }
                    catch (CDtToolBarCustomizeException exc)
                    {
                        CDtDefines.Logger.LogErrorException(exc);

                        // ツールバー設定読込み
                        LoadToolBarDefaultSettingToUserSetting(defaultFilePath);
                    }
                }
                else
                {
                    // ツールバー設定読込み
                    LoadToolBarDefaultSettingToUserSetting(defaultFilePath);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("loadToolBarSettingFile"));
            }
        }

        /// <summary>
        /// ツールバー設定読込み
        /// </summary>
        public static IXPathNavigable LoadToolBarDefaultSettingToUserSetting(string i_defaultXmlPath)
        {
            // Public, so callers can reset the user toolbar to the defaults at any time. It reads
            // the default XML into a raw XmlDocument, parses it into a separate
            // CDtToolBarXmlDocument, and copies that object's DefaultToolBarList into the cached
            // document's user list. It returns the raw default XmlDocument, or null when any step
            // fails.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("LoadToolBarDefaultSettingToUserSetting"));

                // LoadXmlFile takes the document by ref, so the variable passed below may be
                // reassigned by the call.
                CDtXmlFileAccess xmlFileAccess = new CDtXmlFileAccess();

                // DefaultToolBarList.xml
                XmlDocument toolBarXmlDocument = new XmlDocument();

                // DefaultToolBarList.xml読込
                xmlFileAccess.LoadXmlFile(ref toolBarXmlDocument, i_defaultXmlPath);

                CDtToolBarXmlDocument defaultToolBarXmlDocument = new CDtToolBarXmlDocument();
                // The defaults are parsed into a separate object. The cached document receives
                // only its DefaultToolBarList, through SetUserCustomizeToolBarList below.
                defaultToolBarXmlDocument.SetInitialDefaultNodeData(toolBarXmlDocument);

                // Covers direct public calls made before the ToolBarXmlDocument getter or the
                // toolbar loader has ever run.
                if (s_toolBarXmlDocument == null)
                {
                    s_toolBarXmlDocument = new CDtToolBarXmlDocument();
                }

                // Overwrites the user's customized toolbar list with the default list. A user list
                // loaded earlier is discarded without saving.
                s_toolBarXmlDocument.SetUserCustomizeToolBarList(defaultToolBarXmlDocument.DefaultToolBarList);

                return toolBarXmlDocument;
            }
            catch (Exception exc)
            {
                // Any exception, including a missing or malformed default file, is logged here and
                // not rethrown.
                CDtDefines.Logger.LogErrorException(exc);

                // The cached toolbar document is reset to a blank object, dropping any user
                // settings already loaded. The null return tells a direct caller that no defaults
                // were read.
                s_toolBarXmlDocument = new CDtToolBarXmlDocument();
                return null;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("LoadToolBarDefaultSettingToUserSetting"));
            }
        }

        /// <summary>
        /// システム設定ファイルを読み込みます。
        /// システム設定ファイルが存在しない場合はデフォルトファイルを参照します。
        /// システム設定ファイル・デフォルトファイルが読み込めない場合は例外が発生します。
        /// </summary>
        private static void loadSystemConfigurationFile()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("loadSystemConfigurationFile"));

                s_systemConfigurationXmlDocument = new CDtSystemConfiguration();
                // Open is called on the object after it is already stored in the field, so the
                // field is non-null even when Open throws.
                s_systemConfigurationXmlDocument.Open(false);
            }
            catch (CDtSystemConfigurationException exc)
            {
                CDtDefines.Logger.LogErrorException(exc);
                // Using a bare throw keeps the original stack trace of the
                // CDtSystemConfigurationException for the caller.
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("loadSystemConfigurationFile"));
            }
        }

        /// <summary>
        /// PDF設定読込み
        /// </summary>
        /// <returns>PDF設定のXMLデータ</returns>
        private static XmlDocument loadPdfSettingSettingFile()
        {
            // Loads the plain PDF settings into a fresh document on every call. Nothing here is
            // cached or written.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("loadPdfSettingSettingFile"));

                string settingFilePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                            + CDtBrowserDataFileConstants.USER_SETTINGS_PDF_XML_FILE_PATH;

                
                string userPaperSettingFilePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                            + @"MainWindow";

                XmlDocument pdfSettingXmlDocument = new XmlDocument();

                // A missing user file yields a document built in memory by InitializePdfSetting
                // from the given path. Nothing is written to disk until SavePdfSettingFile is
                // called with it.
                if (File.Exists(settingFilePath) == false)
                {
                    // 既定値
                    CDtPdfSettingXmlUtility.InitializePdfSetting(userPaperSettingFilePath, pdfSettingXmlDocument);
                }
                else
                {
                    try
                    {
                        CDtXmlFileAccess xmlFileAccess = new CDtXmlFileAccess();

                        // PdfSetting.xml読込
                        xmlFileAccess.LoadXmlFile(ref pdfSettingXmlDocument, settingFilePath);
                    }
                    catch (Exception exc)
                    {
                        // A read error of any type is logged, and the document is returned as it
                        // stands after the failed read, without default values filled in.
                        CDtDefines.Logger.LogErrorException(exc);
                    }
                }

                // The same object is returned whether it was filled by defaults or by the file,
                // unless LoadXmlFile replaced it through its ref parameter.
                return pdfSettingXmlDocument;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("loadPdfSettingSettingFile"));
            }
        }

        /// <summary>
        /// 高圧縮PDF設定読込み
        /// </summary>
        /// <returns>PDF設定のXMLデータ</returns>
        private static XmlDocument loadHighCompressionPdfSettingSettingFile()
        {
            // Same flow as the plain PDF loader, but it reads the high compression user file.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("loadHighCompressionPdfSettingSettingFile"));

                string settingFilePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                            + CDtBrowserDataFileConstants.USER_SETTINGS_HIGH_COMPRESSION_PDF_XML_FILE_PATH;

                
                string userPaperSettingFilePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                            + @"MainWindow";

                XmlDocument pdfSettingXmlDocument = new XmlDocument();

                // No high compression file: defaults are built in memory by the same PDF
                // initializer the plain PDF settings use.
                if (File.Exists(settingFilePath) == false)
                {
                    // 既定値
                    CDtPdfSettingXmlUtility.InitializePdfSetting(userPaperSettingFilePath, pdfSettingXmlDocument);
                }
                else
                {
                    try
                    {
                        CDtXmlFileAccess xmlFileAccess = new CDtXmlFileAccess();

                        // PdfSetting.xml読込
                        xmlFileAccess.LoadXmlFile(ref pdfSettingXmlDocument, settingFilePath);
                    }
                    catch (Exception exc)
                    {
                        // Read errors are logged and swallowed. The caller gets the document as it
                        // stands, not defaults.
                        CDtDefines.Logger.LogErrorException(exc);
                    }
                }

                return pdfSettingXmlDocument;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("loadHighCompressionPdfSettingSettingFile"));
            }
        }

        /// <summary>
        /// 検索可能PDF設定読込み
        /// </summary>
        /// <returns>検索可能PDF設定のXMLデータ</returns>
        private static XmlDocument loadSearchablePdfSettingSettingFile()
        {
            // Declared before the try so the finally block can inspect it after either return
            // path.
            XmlDocument searchablePdfSettingXmlDocument = new XmlDocument();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("loadSearchablePdfSettingSettingFile"));

                string settingFilePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                            + CDtBrowserDataFileConstants.USER_SETTINGS_SEARCHABLE_PDF_XML_FILE_PATH;

                
                string userPaperSettingFilePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                            + @"MainWindow";

                // Missing file: defaults are built in memory and returned at once. The finally
                // block still runs and sets the initialized flag.
                if (File.Exists(settingFilePath) == false)
                {
                    // 既定値
                    CDtPdfSettingXmlUtility.InitializePdfSetting(userPaperSettingFilePath, searchablePdfSettingXmlDocument);
                    return searchablePdfSettingXmlDocument;
                }

                // Reached only when the user file exists. A successful read sets the flag here as
                // well as in the finally block.
                try
                {
                    CDtXmlFileAccess xmlFileAccess = new CDtXmlFileAccess();

                    // PdfSetting.xml読込
                    xmlFileAccess.LoadXmlFile(ref searchablePdfSettingXmlDocument, settingFilePath);

                    // 利用者設定を読込んだ
                    s_isInitializeSearchablePdfSetting = true;
                }
                catch (Exception exc)
                {
                    // Only logged, and the document is still returned as it stands after the
                    // failed read.
                    CDtDefines.Logger.LogErrorException(exc);
                }

                return searchablePdfSettingXmlDocument;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("loadSearchablePdfSettingSettingFile"));

                // Runs on every exit, including the early default return and a thrown exception.
                // The null check matters because LoadXmlFile takes the document by ref and could
                // replace it. Whenever the variable is non-null,
                // IsNeedInitializeSearchablePdfSetting reports false afterwards until someone
                // assigns it true.
                if (searchablePdfSettingXmlDocument != null)
                {
                    // 設定ファイルを読込んだ
                    s_isInitializeSearchablePdfSetting = true;
                }
            }
        }

        /// <summary>
        /// パスワード暗号化PDF設定読込み
        /// </summary>
        /// <returns>パスワード暗号化PDF設定のXMLデータ</returns>
        private static XmlDocument loadPasswordPdfSettingSettingFile()
        {
            // Created before the try so the finally block can see it on every exit path.
            XmlDocument passwordPdfSettingXmlDocument = new XmlDocument();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("loadPasswordPdfSettingSettingFile"));

                string settingFilePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                            + CDtBrowserDataFileConstants.USER_SETTINGS_PASSWORD_PDF_XML_FILE_PATH;

                string userPaperSettingFilePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                            + @"MainWindow";

                // No password PDF file: defaults come from the common PDF initializer, and the
                // method returns before any file is read.
                if (File.Exists(settingFilePath) == false)
                {
                    // 既定値
                    CDtPdfSettingXmlUtility.InitializePdfSetting(userPaperSettingFilePath, passwordPdfSettingXmlDocument);
                    return passwordPdfSettingXmlDocument;
                }

                try
                {
                    CDtXmlFileAccess xmlFileAccess = new CDtXmlFileAccess();

                    // PdfSetting.xml読込
                    xmlFileAccess.LoadXmlFile(ref passwordPdfSettingXmlDocument, settingFilePath);
                }
                catch (Exception exc)
                {
                    // A read error is logged only, and the document is returned without defaults.
                    CDtDefines.Logger.LogErrorException(exc);
                }

                return passwordPdfSettingXmlDocument;
            }
            finally
            {
                // Same rule as the searchable loader: the flag is set whenever the variable is
                // still non-null, including after the default-only path. Here it is set before the
                // end log entry is written.
                if (passwordPdfSettingXmlDocument != null)
                {
                    // 設定ファイルを読込んだ
                    s_isInitializePasswordPdfSetting = true;
                }

                CDtDefines.Logger.LogLocalFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("loadPasswordPdfSettingSettingFile"));
            }
        }

        /// <summary>
        /// JPEG設定読込み
        /// </summary>
        /// <returns>JPEG設定のXMLデータ</returns>
        private static XmlDocument loadJpegSettingSettingFile()
        {
            // Loads JPEG settings into a fresh document on each call, using the JPEG-specific
            // initializer when no user file exists.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("loadJpegSettingSettingFile"));

                string settingFilePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                            + CDtBrowserDataFileConstants.USER_SETTINGS_JPEG_XML_FILE_PATH;

                
                string userPaperSettingFilePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                            + @"MainWindow";
                
                XmlDocument jpegSettingXmlDocument = new XmlDocument();

                // Missing user file: CDtJpegSettingXmlUtility.InitializeJpegSetting fills the
                // document in memory, and nothing is saved.
                if (File.Exists(settingFilePath) == false)
                {
                    // 既定値
                    CDtJpegSettingXmlUtility.InitializeJpegSetting(userPaperSettingFilePath, jpegSettingXmlDocument);
                }
                else
                {
                    try
                    {
                        CDtXmlFileAccess xmlFileAccess = new CDtXmlFileAccess();

                        // SavingFilesBecauseOfJPEGSetting.xml読込
                        xmlFileAccess.LoadXmlFile(ref jpegSettingXmlDocument, settingFilePath);
                    }
                    catch (Exception exc)
                    {
                        // Read errors of any type are logged and swallowed. The document is
                        // returned without defaults.
                        CDtDefines.Logger.LogErrorException(exc);
                    }
                }

                return jpegSettingXmlDocument;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("loadJpegSettingSettingFile"));
            }
        }

        /// <summary>
        /// 補測項目設定読込み
        /// </summary>
        private static void loadIntelliSenseListFile()
        {
            // Loads the IntelliSense list only from the user file, with no default file to fall
            // back on.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("loadIntelliSenseListFile"));

                string lastSettingFilePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                            + CDtBrowserDataFileConstants.USER_SETTINGS_INTELLISENSELIST_XML_FILE_PATH;

                s_intelliSenseXmlDocument = new CDtIntelliSenseListXmlDocument();

                // When the file is absent, the constructed object is kept as is. There is no
                // catch, so errors from SetInitialUserNodeData pass out after the finally block
                // logs the end.
                if (File.Exists(lastSettingFilePath) == true)
                {
                    s_intelliSenseXmlDocument.SetInitialUserNodeData(lastSettingFilePath);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("loadIntelliSenseListFile"));
            }
        }

        /// <summary>
        /// FAXライブラリ設定読込み
        /// </summary>
        private static void loadFaxLibrarySettingFile()
        {
            // Same two-file scheme as the search pane, using the FAX library user file and
            // DefaultFaxLibrary.xml. It runs again after ClearFaxLibraryXmlDocument nulls the
            // field.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("loadFaxLibrarySettingFile"));

                string lastSettingFilePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                            + CDtBrowserDataFileConstants.USER_SETTINGS_FAXLIBRARY_XML_FILE_PATH;

                string defaultFilePath = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + "DefaultFaxLibrary.xml";

                s_faxLibraryXmlDocument = new CDtFaxLibraryXmlDocument();

                if (File.Exists(lastSettingFilePath) == false)
                {
                    s_faxLibraryXmlDocument.SetInitialNodeData(defaultFilePath);
                }
                else
                {
                    try
                    {
                        s_faxLibraryXmlDocument.SetInitialNodeData(lastSettingFilePath);
                    }
                    catch (CDtBrowserXmlLoadException exc)
                    {
                        CDtDefines.Logger.LogErrorException(exc);

                        // Fallback to the default after a CDtBrowserXmlLoadException. A failure of
                        // this second read is not caught.
                        s_faxLibraryXmlDocument.SetInitialNodeData(defaultFilePath);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("loadFaxLibrarySettingFile"));
            }
        }

        /// <summary>
        /// 宛先一覧ダイアログ設定読込み
        /// </summary>
        private static void loadRecipientListDialogSettingFile()
        {
            // Loads the recipient list dialog settings from the user file only. A missing file
            // leaves the object with no file data.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("loadRecipientListDialogSettingFile"));

                string lastSettingFilePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                            + CDtBrowserDataFileConstants.USER_SETTINGS_RECIPIENT_LIST_DIALOG_XML_FILE_PATH;

                s_recipientListDialogXmlDocument = new CDtRecipientListDialogXmlDocument();

                // The early return still runs the finally block, so the end log entry is written.
                if (File.Exists(lastSettingFilePath) == false)
                {
                    return;
                }

                try
                {
                    s_recipientListDialogXmlDocument.SetInitialNodeData(lastSettingFilePath);
                }
                catch (CDtBrowserXmlLoadException exc)
                {
                    CDtDefines.Logger.LogErrorException(exc);

                    // On a parse error, a fresh object replaces the partly filled one instead of
                    // reading any default file.
                    s_recipientListDialogXmlDocument = new CDtRecipientListDialogXmlDocument();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("loadRecipientListDialogSettingFile"));
            }
        }

        /// <summary>
        /// カスタム用語集設定読込み
        /// </summary>
        private static void loadCustomGlossaryFile()
        {
            // Mirrors the IntelliSense loader: the user file is read only when present, there is
            // no default, and errors are not caught here.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("loadCustomGlossaryFile"));

                string lastSettingFilePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                            + CDtBrowserDataFileConstants.USER_SETTINGS_CUSTOM_GLOSSARY_XML_FILE_PATH;

                s_customGlossaryXmlDocument = new CDtCustomGlossaryXmlDocument();

                if (File.Exists(lastSettingFilePath) == true)
                {
                    s_customGlossaryXmlDocument.SetInitialUserNodeData(lastSettingFilePath);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("loadCustomGlossaryFile"));
            }
        }

        /// <summary>
        /// 他電子メールアプリケーション用の送信文書のPDFファイル作成
        /// </summary>
        /// <returns>XML データ</returns>
        private static XmlDocument loadMailPdfSettingSettingFile()
        {
            // Loads the mail PDF settings into a fresh document on each call. It uses the same PDF
            // initializer as the other PDF variants for defaults.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("loadMailPdfSettingSettingFile"));

                string settingFilePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                            + CDtBrowserDataFileConstants.USER_SETTINGS_MAIL_PDF_XML_FILE_PATH;


                // This path is built with OutputBar rather than MainWindow, so the defaults passed
                // to InitializePdfSetting differ from those of the other PDF variants.
                string userPaperSettingFilePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                            + @"OutputBar";

                XmlDocument pdfSettingXmlDocument = new XmlDocument();

                if (File.Exists(settingFilePath) == false)
                {
                    // OutputBarPdfSettingMailMenuPrf.xml
                    // 既定値
                    CDtPdfSettingXmlUtility.InitializePdfSetting(userPaperSettingFilePath, pdfSettingXmlDocument);
                }
                else
                {
                    try
                    {
                        CDtXmlFileAccess xmlFileAccess = new CDtXmlFileAccess();

                        // OutputBarPdfSettingMailMenuPrf.xml読込
                        xmlFileAccess.LoadXmlFile(ref pdfSettingXmlDocument, settingFilePath);
                    }
                    catch (Exception exc)
                    {
                        CDtDefines.Logger.LogErrorException(exc);
                    }
                }

                // Returned whether filled from defaults or from the file. After a read error, the
                // document is returned as it stands.
                return pdfSettingXmlDocument;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("loadMailPdfSettingSettingFile"));
            }
        }

        /// <summary>
        /// FAXライブラリ入力補助設定読込み
        /// </summary>
        private static void loadFaxLibraryConditionSettingFile()
        {
            // Loads the FAX library input-assist settings from the user file only. With no file,
            // the object keeps no file data.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("loadFaxLibraryConditionSettingFile"));

                string lastSettingFilePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                            + CDtBrowserDataFileConstants.USER_SETTINGS_FAX_LIBRARY_CONDITION_XML_FILE_PATH;

                s_faxLibraryConditionXmlDocument = new CDtFaxLibraryConditionXmlDocument();

                // The empty branch means a missing file is not an error. The newly constructed
                // object is simply kept.
                if (File.Exists(lastSettingFilePath) == false)
                {
                    // nothing to do
                }
                else
                {
                    try
                    {
                        s_faxLibraryConditionXmlDocument.SetInitialNodeData(lastSettingFilePath);
                    }
                    catch (CDtBrowserXmlLoadException exc)
                    {
                        // Only logged. The object is not replaced, so whatever was read before the
                        // failure stays in it.
                        CDtDefines.Logger.LogErrorException(exc);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("loadFaxLibraryConditionSettingFile"));
            }
        }

        /// <summary>
        /// Word設定読込み
        /// </summary>
        /// <returns>Word設定のXMLデータ</returns>
        private static XmlDocument loadWordSettingSettingFile()
        {
            // Loads Word settings into a fresh document on each call. Defaults come from the OOXML
            // initializer shared with Excel.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("loadWordSettingSettingFile"));

                string settingFilePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                            + CDtBrowserDataFileConstants.USER_SETTINGS_WORD_XML_FILE_PATH;

                
                string userPaperSettingFilePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                            + @"MainWindow";

                XmlDocument wordSettingXmlDocument = new XmlDocument();

                // Missing user file: InitializeOOXmlSetting fills the document in memory, and
                // nothing is saved.
                if (File.Exists(settingFilePath) == false)
                {
                    // 既定値
                    CDtOOXmlSettingXmlUtility.InitializeOOXmlSetting(userPaperSettingFilePath, wordSettingXmlDocument);
                }
                else
                {
                    try
                    {
                        CDtXmlFileAccess xmlFileAccess = new CDtXmlFileAccess();

                        // Word.xml読込
                        xmlFileAccess.LoadXmlFile(ref wordSettingXmlDocument, settingFilePath);
                    }
                    catch (Exception exc)
                    {
                        // Read errors are logged and swallowed, and the document is returned
                        // without defaults.
                        CDtDefines.Logger.LogErrorException(exc);
                    }
                }

                return wordSettingXmlDocument;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("loadWordSettingSettingFile"));
            }
        }

        /// <summary>
        /// Excel設定読込み
        /// </summary>
        /// <returns>Excel設定のXMLデータ</returns>
        private static XmlDocument loadExcelSettingSettingFile()
        {
            // Same flow as the Word loader, with the Excel user file path.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("loadExcelSettingSettingFile"));

                string settingFilePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                            + CDtBrowserDataFileConstants.USER_SETTINGS_EXCEL_XML_FILE_PATH;

                
                string userPaperSettingFilePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                            + @"MainWindow";

                XmlDocument excelSettingXmlDocument = new XmlDocument();

                if (File.Exists(settingFilePath) == false)
                {
                    // 既定値
                    CDtOOXmlSettingXmlUtility.InitializeOOXmlSetting(userPaperSettingFilePath, excelSettingXmlDocument);
                }
                else
                {
                    try
                    {
                        CDtXmlFileAccess xmlFileAccess = new CDtXmlFileAccess();

                        // Excel.xml読込
                        xmlFileAccess.LoadXmlFile(ref excelSettingXmlDocument, settingFilePath);
                    }
                    catch (Exception exc)
                    {
                        // Read errors are logged and swallowed. The Excel document is returned as
                        // it stands.
                        CDtDefines.Logger.LogErrorException(exc);
                    }
                }

                return excelSettingXmlDocument;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("loadExcelSettingSettingFile"));
            }
        }

        /// <summary>
        /// 編集プレビューウィンドウ設定読込み
        /// </summary>
        public static void LoadEditPreviewWindowSettingFile()
        {
            // Public, so it can be called to reload at any time. Each call replaces the cached
            // object, and earlier references keep the old one.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("LoadEditPreviewWindowSettingFile"));

                string lastSettingFilePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                            + CDtBrowserDataFileConstants.USER_SETTINGS_EDIT_PREVIWE_WINDOW_XML_FILE_PATH;
                string defaultFilePath = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + "DefaultEditPreviewWindow.xml";

                s_editPreviewWindowXmlDocument = new CDtEditPreviewWindowXmlDocument();

                // Both reads share one catch. A damaged default file is treated like a damaged
                // user file. When the user file exists but fails, the default file is not tried.
                try
                {
                    if (File.Exists(lastSettingFilePath) == false)
                    {
                        s_editPreviewWindowXmlDocument.SetInitialNodeData(defaultFilePath);
                    }
                    else
                    {
                        s_editPreviewWindowXmlDocument.SetInitialNodeData(lastSettingFilePath);
                    }
                }
                catch (CDtBrowserXmlLoadException exc)
                {
                    CDtDefines.Logger.LogErrorException(exc);

                    // Fallback state: a fresh object with OutputBarVisibility set to Visible. That
                    // is the only property this method sets.
                    s_editPreviewWindowXmlDocument = new CDtEditPreviewWindowXmlDocument();

                    // 表示形式
                    s_editPreviewWindowXmlDocument.OutputBarVisibility = Visibility.Visible;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("LoadEditPreviewWindowSettingFile"));
            }
        }


        /// <summary>
        /// アドレスバー設定XMLドキュメント保存
        /// </summary>
        public static void SaveAddressBarSettingFile()
        {
            // Writes the cached address bar document. Unlike the other address bar member, this
            // does not go through the lazy getter.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("SaveAddressBarSettingFile"));

                string filePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                + CDtBrowserDataFileConstants.USER_SETTINGS_ADDRESSBAR_XML_FILE_PATH;

                // Directory.GetParent gives the folder that will hold the file. That folder is
                // created first because a file cannot be created in a folder that does not exist.
                DirectoryInfo fileInfo = Directory.GetParent(filePath);

                if (Directory.Exists(fileInfo.FullName) == false)
                {
                    CDtDefines.Logger.LogComment(15, "CreateDirectory:{0} at {1}", fileInfo.FullName, "CDtUserSettings." + CIwLogger.GetMethodName("SaveAddressBarSettingFile"));
                    Directory.CreateDirectory(fileInfo.FullName);
                }

                // Any exception is logged and not rethrown, so the caller gets no sign that the
                // save failed.
                s_addressBarXmlDocument.SaveAddressBarXmlDocument(filePath);
            }
            catch (Exception exc)
            {
                CDtDefines.Logger.LogErrorException(exc);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("SaveAddressBarSettingFile"));
            }
        }

        /// <summary>
        /// システム設定ファイルを出力します。
        /// </summary>
        /// <exception cref="CDtBrowserXmlSaveException">
        /// 指定されたパスが存在しない場合、XMLデータの保存に失敗した場合、XMLデータの破棄に失敗した場合に発生します。
        /// </exception>
        public static void SaveSystemSettingSettingFile()
        {
            // Parameterless form; it saves with messages allowed.
            SaveSystemSettingSettingFile(true);
        }

        /// <summary>
        /// システム設定ファイルを出力します。
        /// </summary>
        /// <exception cref="CDtBrowserXmlSaveException">
        /// 指定されたパスが存在しない場合、XMLデータの保存に失敗した場合、XMLデータの破棄に失敗した場合に発生します。
        /// </exception>
        public static void SaveSystemSettingSettingFile(bool i_isShowMessage)
        {
            // 複数のスレッドが来た時、ShowMessageしないと排他できないので↓のみロック
            lock (s_systemSettingDataLockData)
            {
                // Runs under the same lock as the system setting load, so a save and a load on
                // different threads do not overlap. A nested call from the load on the same thread
                // passes straight through.
                try
                {
                    CDtDefines.Logger.LogFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("SaveSystemSettingSettingFile"));

                    // The target path is composed here from the app-data folder, MainWindow and
                    // SystemSetting.xml, rather than taken from
                    // CDtSystemSettingXmlDocument.SystemSettingXmlPath as the loader does.
                    string filePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                  + @"MainWindow"
                                  + Path.DirectorySeparatorChar
                                  + @"SystemSetting.xml";

                    DirectoryInfo fileInfo = Directory.GetParent(filePath);

                    if (Directory.Exists(fileInfo.FullName) == false)
                    {
                        CDtDefines.Logger.LogComment(15, "CreateDirectory:{0} at {1}", fileInfo.FullName, "CDtUserSettings." + CIwLogger.GetMethodName("SaveSystemSettingSettingFile"));
                        Directory.CreateDirectory(fileInfo.FullName);
                    }

                    // Writes the object currently held in the field. After a reload, this is the
                    // newly read object, not any earlier reference.
                    s_systemSettingXmlDocument.SaveSystemSettingXmlDocument(filePath, i_isShowMessage);
                }
                catch (Exception exc)
                {
                    CDtDefines.Logger.LogErrorException(exc);
                    // Every failure, including directory creation, is wrapped in
                    // CDtBrowserXmlSaveException with the original as the inner exception. Callers
                    // therefore catch one type, and the first-load path in
                    // loadSystemSettingSettingFile passes it on.
                    throw new CDtBrowserXmlSaveException("XML設定ファイル保存時にエラーが発生しました。", exc);
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("SaveSystemSettingSettingFile"));
                }
            }
        }

        /// <summary>
        /// システム設定ファイルを再読み込みします。
        /// </summary>
        /// <exception cref="CDtBrowserXmlLoadException">
        /// 指定されたパスの XML ドキュメントを開く前に発生するエラーや、XML ドキュメントが検証に失敗した時や、
        /// 指定した値が無効だったり要求された値に一致しなかった時です。
        /// 指定されたパスが存在しない場合、XMLデータの保存に失敗した場合、XMLデータの破棄に失敗した場合に発生します。
        /// </exception>
        public static void LoadSystemSettingSettingFile()
        {
            // Parameterless reload with messages allowed. It replaces the cached system setting
            // document with a freshly read one.
            LoadSystemSettingSettingFile(true);
        }

        /// <summary>
        /// システム設定ファイルを再読み込みします。
        /// </summary>
        /// <exception cref="CDtBrowserXmlLoadException">
        /// 指定されたパスの XML ドキュメントを開く前に発生するエラーや、XML ドキュメントが検証に失敗した時や、
        /// 指定した値が無効だったり要求された値に一致しなかった時です。
        /// 指定されたパスが存在しない場合、XMLデータの保存に失敗した場合、XMLデータの破棄に失敗した場合に発生します。
        /// </exception>
        public static void LoadSystemSettingSettingFile(bool i_isShowMessage)
        {
            // Adds public start and end log entries around the private loader. The loader itself
            // takes the lock, so this wrapper does not.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("LoadSystemSettingSettingFile"));

                // システム設定
                loadSystemSettingSettingFile(i_isShowMessage);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("LoadSystemSettingSettingFile"));
            }
        }

        /// <summary>
        /// 検索ペイン設定XMLドキュメント保存
        /// </summary>
        public static void SaveSearchPaneSettingFile()
        {
            // Saves the cached search pane document to the user path under the app-data folder.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("SaveSearchPaneSettingFile"));

                string filePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                + CDtBrowserDataFileConstants.USER_SETTINGS_SEARCHPANE_XML_FILE_PATH;

                DirectoryInfo fileInfo = Directory.GetParent(filePath);

                if (Directory.Exists(fileInfo.FullName) == false)
                {
                    CDtDefines.Logger.LogComment(15, "CreateDirectory:{0} at {1}", fileInfo.FullName, "CDtUserSettings." + CIwLogger.GetMethodName("SaveSearchPaneSettingFile"));
                    Directory.CreateDirectory(fileInfo.FullName);
                }

                // There is no null check here, unlike the preview pane save. Any exception is
                // logged and swallowed.
                s_searchPaneXmlDocument.SaveSearchPaneXmlDocument(filePath);
            }
            catch (Exception exc)
            {
                CDtDefines.Logger.LogErrorException(exc);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("SaveSearchPaneSettingFile"));
            }
        }

        /// <summary>
        /// プレビューペイン設定XMLドキュメント保存
        /// </summary>
        public static void SavePreviewPaneSettingFile()
        {
            // Saves the cached preview pane document to the user path.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("SavePreviewPaneSettingFile"));

                string filePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                + CDtBrowserDataFileConstants.USER_SETTINGS_PREVIEWPANE_XML_FILE_PATH;

                DirectoryInfo fileInfo = Directory.GetParent(filePath);

                if (Directory.Exists(fileInfo.FullName) == false)
                {
                    CDtDefines.Logger.LogComment(15, "CreateDirectory:{0} at {1}", fileInfo.FullName, "CDtUserSettings." + CIwLogger.GetMethodName("SavePreviewPaneSettingFile"));
                    Directory.CreateDirectory(fileInfo.FullName);
                }

                // Nothing is written when the preview pane settings were never loaded, so an
                // existing user file stays untouched. The folder may still have been created
                // above.
                if (s_previewPaneXmlDocument != null)
                {
                    s_previewPaneXmlDocument.SavePreviewPaneXmlDocument(filePath);
                }
            }
            catch (Exception exc)
            {
                CDtDefines.Logger.LogErrorException(exc);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("SavePreviewPaneSettingFile"));
            }
        }

        /// <summary>
        /// 非表示プレビューペイン拡張子リストXMLドキュメント保存
        /// </summary>
        public static void SavePreviewNonDisplayExtensionListSettingFile()
        {
            // Saves only the user portion of the non-display extension list to the user path.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("SavePreviewNonDisplayExtensionListSettingFile"));

                string filePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                + CDtBrowserDataFileConstants.USER_SETTINGS_PREVIEW_NON_DISPLAY_EXTLIST_XML_FILE_PATH;

                DirectoryInfo fileInfo = Directory.GetParent(filePath);

                if (Directory.Exists(fileInfo.FullName) == false)
                {
                    CDtDefines.Logger.LogComment(15, "CreateDirectory:{0} at {1}", fileInfo.FullName, "CDtUserSettings." + CIwLogger.GetMethodName("SavePreviewNonDisplayExtensionListSettingFile"));
                    Directory.CreateDirectory(fileInfo.FullName);
                }

                // A null field skips writing without error.
                if (s_previewNonDisplayExtListXmlDocument != null)
                {
                    // Calls the user-list save, so the default list read from
                    // DefaultPreviewNonDisplayExtensionList.xml is not written into the user file.
                    s_previewNonDisplayExtListXmlDocument.SavePreviewNonDisplayUserExtensionListXmlDocument(filePath);
                }
            }
            catch (Exception exc)
            {
                CDtDefines.Logger.LogErrorException(exc);
                // Unlike most saves here, failures are rethrown as CDtBrowserXmlSaveException, so
                // callers must handle a failed save.
                throw new CDtBrowserXmlSaveException("XML設定ファイル保存時にエラーが発生しました。", exc);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("SavePreviewNonDisplayExtensionListSettingFile"));
            }
        }

        /// <summary>
        /// 非表示プレビューペイン拡張子リスト設定ファイルを再読み込みします。
        /// </summary>
        public static void LoadPreviewNonDisplayExtensionListSettingFile()
        {
            // Reloads the non-display extension list with messages turned off, replacing the
            // cached object and discarding unsaved in-memory changes.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("LoadPreviewNonDisplayExtensionListSettingFile"));

                // プレビュー対象拡張子
                loadPreviewNonDisplayExtensionListSettingFile(false);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("LoadPreviewNonDisplayExtensionListSettingFile"));
            }
        }

        /// <summary>
        /// ツールバー設定XMLドキュメント読込
        /// </summary>
        public static void LoadToolBarSettingFile()
        {
            // Public wrapper that rebuilds the cached toolbar document from files, discarding
            // unsaved in-memory toolbar changes.
            loadToolBarSettingFile();
        }

        /// <summary>
        /// PDF設定ファイルを保存します。
        /// </summary>
        /// <param name="i_pdfSettingXmlDocument">PDF設定</param>
        public static void SavePdfSettingFile(IXPathNavigable i_pdfSettingXmlDocument)
        {
            // Writes a caller-edited PDF document, usually one obtained from
            // PdfSettingXmlDocument, to the plain PDF user path.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("SavePdfSettingFile"));

                string filePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                + CDtBrowserDataFileConstants.USER_SETTINGS_PDF_XML_FILE_PATH;


                DirectoryInfo fileInfo = Directory.GetParent(filePath);

                if (Directory.Exists(fileInfo.FullName) == false)
                {
                    CDtDefines.Logger.LogComment(15, "CreateDirectory:{0} at {1}", fileInfo.FullName, "CDtUserSettings." + CIwLogger.GetMethodName("SavePdfSettingFile"));
                    Directory.CreateDirectory(fileInfo.FullName);
                }

                // A null document skips writing and raises no error, but the folder may already
                // have been created.
                if (i_pdfSettingXmlDocument != null)
                {
                    CDtXmlFileAccess xmlFileAccess = new CDtXmlFileAccess();
                    xmlFileAccess.SaveXmlFile(i_pdfSettingXmlDocument, filePath, false);
                }
            }
            catch (Exception exc)
            {
                // All errors are logged and swallowed, so the caller cannot tell whether the file
                // was written.
                CDtDefines.Logger.LogErrorException(exc);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("SavePdfSettingFile"));
            }
        }

        /// <summary>
        /// 高圧縮PDF設定ファイルを保存します。
        /// </summary>
        /// <param name="i_highCompressionPdfSettingXmlDocument">高圧縮PDF設定</param>
        public static void SaveHighCompressionPdfSettingFile(IXPathNavigable i_highCompressionPdfSettingXmlDocument)
        {
            // Writes the caller's high compression PDF document to its own user path. It follows
            // the same folder and null rules as SavePdfSettingFile.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("SaveHighCompressionPdfSettingFile"));

                string filePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                + CDtBrowserDataFileConstants.USER_SETTINGS_HIGH_COMPRESSION_PDF_XML_FILE_PATH;


                DirectoryInfo fileInfo = Directory.GetParent(filePath);

                if (Directory.Exists(fileInfo.FullName) == false)
                {
                    CDtDefines.Logger.LogComment(15, "CreateDirectory:{0} at {1}", fileInfo.FullName, "CDtUserSettings." + CIwLogger.GetMethodName("SaveHighCompressionPdfSettingFile"));
                    Directory.CreateDirectory(fileInfo.FullName);
                }

                if (i_highCompressionPdfSettingXmlDocument != null)
                {
                    CDtXmlFileAccess xmlFileAccess = new CDtXmlFileAccess();
                    xmlFileAccess.SaveXmlFile(i_highCompressionPdfSettingXmlDocument, filePath, false);
                }
            }
            catch (Exception exc)
            {
                // Errors are logged only, and the caller is not told.
                CDtDefines.Logger.LogErrorException(exc);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("SaveHighCompressionPdfSettingFile"));
            }
        }

        /// <summary>
        /// 検索可能PDF設定ファイルを保存します。
        /// </summary>
        /// <param name="i_searchablePdfSettingXmlDocument">検索可能PDF設定</param>
        public static void SaveSearchablePdfSettingFile(IXPathNavigable i_searchablePdfSettingXmlDocument)
        {
            // Writes the searchable PDF settings. Once the file exists,
            // IsNeedInitializeSearchablePdfSetting reports false even after its flag is reset,
            // because its getter also checks the file.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("SaveSearchablePdfSettingFile"));

                string filePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                + CDtBrowserDataFileConstants.USER_SETTINGS_SEARCHABLE_PDF_XML_FILE_PATH;

                DirectoryInfo fileInfo = Directory.GetParent(filePath);

                if (Directory.Exists(fileInfo.FullName) == false)
                {
                    CDtDefines.Logger.LogComment(15, "CreateDirectory:{0} at {1}", fileInfo.FullName, "CDtUserSettings." + CIwLogger.GetMethodName("SaveSearchablePdfSettingFile"));
                    Directory.CreateDirectory(fileInfo.FullName);
                }

                // A null document leaves any existing file in place, and the need-initialize check
                // is then still decided by that file.
                if (i_searchablePdfSettingXmlDocument != null)
                {
                    CDtXmlFileAccess xmlFileAccess = new CDtXmlFileAccess();
                    xmlFileAccess.SaveXmlFile(i_searchablePdfSettingXmlDocument, filePath, false);
                }
            }
            catch (Exception exc)
            {
                CDtDefines.Logger.LogErrorException(exc);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("SaveSearchablePdfSettingFile"));
            }
        }

        /// <summary>
        /// パスワード暗号化PDF設定ファイルを保存します。
        /// </summary>
        /// <param name="i_passwordPdfSettingXmlDocument">パスワード暗号化PDF設定</param>
        public static void SavePasswordPdfSettingFile(IXPathNavigable i_passwordPdfSettingXmlDocument)
        {
            // Writes the password PDF settings. Once the file exists,
            // IsNeedInitializePasswordPdfSetting reports false regardless of its flag.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("SavePasswordPdfSettingFile"));

                string filePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                + CDtBrowserDataFileConstants.USER_SETTINGS_PASSWORD_PDF_XML_FILE_PATH;

                DirectoryInfo fileInfo = Directory.GetParent(filePath);

                if (Directory.Exists(fileInfo.FullName) == false)
                {
                    CDtDefines.Logger.LogComment(15, "CreateDirectory:{0} at {1}", fileInfo.FullName, "CDtUserSettings." + CIwLogger.GetMethodName("SavePasswordPdfSettingFile"));
                    Directory.CreateDirectory(fileInfo.FullName);
                }

                if (i_passwordPdfSettingXmlDocument != null)
                {
                    CDtXmlFileAccess xmlFileAccess = new CDtXmlFileAccess();
                    xmlFileAccess.SaveXmlFile(i_passwordPdfSettingXmlDocument, filePath, false);
                }
            }
            catch (Exception exc)
            {
                // Errors are logged and swallowed.
                CDtDefines.Logger.LogErrorException(exc);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("SavePasswordPdfSettingFile"));
            }
        }

        /// <summary>
        /// JPEG設定ファイルを保存します。
        /// </summary>
        /// <param name="i_jpegSettingXmlDocument">JPEG設定</param>
        public static void SaveJpegSettingFile(IXPathNavigable i_jpegSettingXmlDocument)
        {
            // Writes the caller's JPEG document to the JPEG user path, so the next
            // JpegSettingXmlDocument read parses it instead of building defaults.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("SaveJpegSettingFile"));

                string filePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                + CDtBrowserDataFileConstants.USER_SETTINGS_JPEG_XML_FILE_PATH;

                DirectoryInfo fileInfo = Directory.GetParent(filePath);

                if (Directory.Exists(fileInfo.FullName) == false)
                {
                    CDtDefines.Logger.LogComment(15, "CreateDirectory:{0} at {1}", fileInfo.FullName, "CDtUserSettings." + CIwLogger.GetMethodName("SaveJpegSettingFile"));
                    Directory.CreateDirectory(fileInfo.FullName);
                }

                if (i_jpegSettingXmlDocument != null)
                {
                    CDtXmlFileAccess xmlFileAccess = new CDtXmlFileAccess();
                    xmlFileAccess.SaveXmlFile(i_jpegSettingXmlDocument, filePath, false);
                }
            }
            catch (Exception exc)
            {
                // Errors are logged and not rethrown.
                CDtDefines.Logger.LogErrorException(exc);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("SaveJpegSettingFile"));
            }
        }

        /// <summary>
        /// FAXライブラリの設定XMLドキュメント情報をクリアします。
        /// </summary>
        public static void ClearFaxLibraryXmlDocument()
        {
            // Drops only the in-memory object. The user file stays, so the next
            // FaxLibraryXmlDocument read reloads it from disk.
            if (s_faxLibraryXmlDocument != null)
            {
                s_faxLibraryXmlDocument = null;
            }
        }

        /// <summary>
        /// FAXライブラリ入力補助の設定XMLドキュメント情報をクリアします。
        /// </summary>
        public static void ClearFaxLibraryConditionXmlDocument(bool i_isFileDelete)
        {
            // Clears the cached input-assist object and, on request, its file too, so the next
            // read starts either from the file or from nothing.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("ClearFaxLibraryConditionXmlDocument"));

                if (s_faxLibraryConditionXmlDocument != null)
                {
                    s_faxLibraryConditionXmlDocument = null;
                }

                // When i_isFileDelete is true, the user file is deleted, so the next
                // FaxLibraryConditionXmlDocument read finds no file and returns an object with no
                // file data.
                if (i_isFileDelete == true)
                {
                    string filePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                    + CDtBrowserDataFileConstants.USER_SETTINGS_FAX_LIBRARY_CONDITION_XML_FILE_PATH;

                    if (File.Exists(filePath) == true)
                    {
                        File.Delete(filePath);
                    }
                }
            }
            catch (ArgumentException exc)
            {
                // Only the listed file-system exception types are caught. The in-memory reset
                // happens before the delete, so it stays in effect even when the delete fails.
                CDtDefines.Logger.LogErrorException(exc);
            }
            catch (IOException exc)
            {
                CDtDefines.Logger.LogErrorException(exc);
            }
            catch (UnauthorizedAccessException exc)
            {
                CDtDefines.Logger.LogErrorException(exc);
            }
            catch (NotSupportedException exc)
            {
                CDtDefines.Logger.LogErrorException(exc);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("ClearFaxLibraryConditionXmlDocument"));
            }
        }

        /// <summary>
        /// 使用可能ボタン一覧を更新します。
        /// </summary>
        public static void SetAvailableButtonList(Dictionary<int, IDtToolBarButtonInfoInterface> i_availableButtonList)
        {
            // Stores the caller's dictionary reference itself, so later changes the caller makes
            // to it show through AvailableButtonList. Passing null makes the next read create a
            // new empty dictionary.
            s_availableButtonList = i_availableButtonList;
        }

        /// <summary>
        /// 補測項目保存
        /// </summary>
        public static void SaveIntelliSenseLisyFile()
        {
            // Saves the cached IntelliSense list to the user path, which the loader reads on the
            // next lazy load.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("SaveIntelliSenseLisyFile"));

                string filePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                + CDtBrowserDataFileConstants.USER_SETTINGS_INTELLISENSELIST_XML_FILE_PATH;

                DirectoryInfo fileInfo = Directory.GetParent(filePath);

                if (Directory.Exists(fileInfo.FullName) == false)
                {
                    CDtDefines.Logger.LogComment(15, "CreateDirectory:{0} at {1}", fileInfo.FullName, "CDtUserSettings." + CIwLogger.GetMethodName("SaveIntelliSenseLisyFile"));
                    Directory.CreateDirectory(fileInfo.FullName);
                }

                // Skipped when the list was never loaded, so an existing file is not overwritten
                // with an empty list.
                if (s_intelliSenseXmlDocument != null)
                {
                    s_intelliSenseXmlDocument.SaveIntelliSenseListXmlDocument(filePath);
                }
            }
            catch (Exception exc)
            {
                CDtDefines.Logger.LogErrorException(exc);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("SaveIntelliSenseLisyFile"));
            }
        }

        /// <summary>
        /// FAXライブラリXMLドキュメント保存
        /// </summary>
        public static void SaveFaxLibrarySettingFile()
        {
            // Saves the cached FAX library document. After ClearFaxLibraryXmlDocument, the field
            // is null and nothing is written.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("SaveFaxLibrarySettingFile"));

                string filePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                + CDtBrowserDataFileConstants.USER_SETTINGS_FAXLIBRARY_XML_FILE_PATH;

                DirectoryInfo fileInfo = Directory.GetParent(filePath);

                if (Directory.Exists(fileInfo.FullName) == false)
                {
                    CDtDefines.Logger.LogComment(15, "CreateDirectory:{0} at {1}", fileInfo.FullName, "CDtUserSettings." + CIwLogger.GetMethodName("SaveFaxLibrarySettingFile"));
                    Directory.CreateDirectory(fileInfo.FullName);
                }

                // Null check: a cleared or never-loaded library leaves the file on disk unchanged.
                if (s_faxLibraryXmlDocument != null)
                {
                    s_faxLibraryXmlDocument.SaveFaxLibraryXmlDocument(filePath);
                }
            }
            catch (Exception exc)
            {
                CDtDefines.Logger.LogErrorException(exc);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("SaveFaxLibrarySettingFile"));
            }
        }

        /// <summary>
        /// 宛先一覧ダイアログXMLドキュメント保存
        /// </summary>
        public static void SaveRecipientListDialogSettingFile()
        {
            // Saves the cached recipient list dialog settings to the same path the loader reads.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("SaveRecipientListDialogSettingFile"));

                string filePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                + CDtBrowserDataFileConstants.USER_SETTINGS_RECIPIENT_LIST_DIALOG_XML_FILE_PATH;

                DirectoryInfo fileInfo = Directory.GetParent(filePath);

                if (Directory.Exists(fileInfo.FullName) == false)
                {
                    CDtDefines.Logger.LogComment(15, "CreateDirectory:{0} at {1}", fileInfo.FullName, "CDtUserSettings." + CIwLogger.GetMethodName("SaveRecipientListDialogSettingFile"));
                    Directory.CreateDirectory(fileInfo.FullName);
                }

                // Nothing is written when the dialog settings were never loaded.
                if (s_recipientListDialogXmlDocument != null)
                {
                    s_recipientListDialogXmlDocument.SaveRecipientListDialogXmlDocument(filePath);
                }
            }
            catch (Exception exc)
            {
                CDtDefines.Logger.LogErrorException(exc);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("SaveRecipientListDialogSettingFile"));
            }
        }

        /// <summary>
        /// 他電子メールアプリケーション用の送信文書のPDFファイル作成時にPDF形式（標準圧縮文書）
        ///               で作成する場合の設定XMLドキュメント
        /// </summary>
        /// <param name="i_mailPdfSettingXmlDocument">他電子メールアプリケーション用の送信文書のPDFファイル作成時にPDF形式（標準圧縮文書）
        ///               で作成する場合の設定XMLドキュメント</param>
        public static void SaveMailPdfSettingFile(IXPathNavigable i_mailPdfSettingXmlDocument)
        {
            // Writes the caller's mail PDF document to the mail PDF user path, following the same
            // rules as the other PDF saves.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("SaveMailPdfSettingFile"));

                string filePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                + CDtBrowserDataFileConstants.USER_SETTINGS_MAIL_PDF_XML_FILE_PATH;


                DirectoryInfo fileInfo = Directory.GetParent(filePath);

                if (Directory.Exists(fileInfo.FullName) == false)
                {
                    CDtDefines.Logger.LogComment(15, "CreateDirectory:{0} at {1}", fileInfo.FullName, "CDtUserSettings." + CIwLogger.GetMethodName("SaveMailPdfSettingFile"));
                    Directory.CreateDirectory(fileInfo.FullName);
                }

                if (i_mailPdfSettingXmlDocument != null)
                {
                    CDtXmlFileAccess xmlFileAccess = new CDtXmlFileAccess();
                    // After this write, MailPdfSettingXmlDocument reads the file instead of
                    // building defaults from the OutputBar path.
                    xmlFileAccess.SaveXmlFile(i_mailPdfSettingXmlDocument, filePath, false);
                }
            }
            catch (Exception exc)
            {
                CDtDefines.Logger.LogErrorException(exc);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("SaveMailPdfSettingFile"));
            }
        }

        /// <summary>
        /// FAXライブラリ入力補助XMLドキュメント保存
        /// </summary>
        public static void SaveFaxLibraryConditionSettingFile()
        {
            // Saves the cached input-assist settings. After ClearFaxLibraryConditionXmlDocument,
            // the field is null and nothing is saved.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("SaveFaxLibraryConditionSettingFile"));

                string filePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                + CDtBrowserDataFileConstants.USER_SETTINGS_FAX_LIBRARY_CONDITION_XML_FILE_PATH;

                DirectoryInfo fileInfo = Directory.GetParent(filePath);

                if (Directory.Exists(fileInfo.FullName) == false)
                {
                    CDtDefines.Logger.LogComment(15, "CreateDirectory:{0} at {1}", fileInfo.FullName, "CDtUserSettings." + CIwLogger.GetMethodName("SaveFaxLibraryConditionSettingFile"));
                    Directory.CreateDirectory(fileInfo.FullName);
                }

                // Null check: writes only while an object is loaded, so a cleared state does not
                // recreate a deleted file.
                if (s_faxLibraryConditionXmlDocument != null)
                {
                    s_faxLibraryConditionXmlDocument.SaveFaxLibraryConditionXmlDocument(filePath);
                }
            }
            catch (Exception exc)
            {
                CDtDefines.Logger.LogErrorException(exc);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("SaveFaxLibraryConditionSettingFile"));
            }
        }

        /// <summary>
        /// Word設定ファイルを保存します。
        /// </summary>
        /// <param name="i_wordSettingXmlDocument">Word設定</param>
        public static void SaveWordSettingFile(IXPathNavigable i_wordSettingXmlDocument)
        {
            // Writes the caller's Word document to the Word user path, so later reads parse this
            // file instead of building OOXML defaults.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("SaveWordSettingFile"));

                string filePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                + CDtBrowserDataFileConstants.USER_SETTINGS_WORD_XML_FILE_PATH;

                DirectoryInfo fileInfo = Directory.GetParent(filePath);

                if (Directory.Exists(fileInfo.FullName) == false)
                {
                    CDtDefines.Logger.LogComment(15, "CreateDirectory:{0} at {1}", fileInfo.FullName, "CDtUserSettings." + CIwLogger.GetMethodName("SaveWordSettingFile"));
                    Directory.CreateDirectory(fileInfo.FullName);
                }

                if (i_wordSettingXmlDocument != null)
                {
                    CDtXmlFileAccess xmlFileAccess = new CDtXmlFileAccess();
                    xmlFileAccess.SaveXmlFile(i_wordSettingXmlDocument, filePath, false);
                }
            }
            catch (Exception exc)
            {
                CDtDefines.Logger.LogErrorException(exc);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("SaveWordSettingFile"));
            }
        }

        /// <summary>
        /// Excel設定ファイルを保存します。
        /// </summary>
        /// <param name="i_excelSettingXmlDocument">Excel設定</param>
        public static void SaveExcelSettingFile(IXPathNavigable i_excelSettingXmlDocument)
        {
            // Same as SaveWordSettingFile, with the Excel user path.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("SaveExcelSettingFile"));

                string filePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                + CDtBrowserDataFileConstants.USER_SETTINGS_EXCEL_XML_FILE_PATH;

                DirectoryInfo fileInfo = Directory.GetParent(filePath);

                if (Directory.Exists(fileInfo.FullName) == false)
                {
                    CDtDefines.Logger.LogComment(15, "CreateDirectory:{0} at {1}", fileInfo.FullName, "CDtUserSettings." + CIwLogger.GetMethodName("SaveExcelSettingFile"));
                    Directory.CreateDirectory(fileInfo.FullName);
                }

                if (i_excelSettingXmlDocument != null)
                {
                    CDtXmlFileAccess xmlFileAccess = new CDtXmlFileAccess();
                    xmlFileAccess.SaveXmlFile(i_excelSettingXmlDocument, filePath, false);
                }
            }
            catch (Exception exc)
            {
                // Errors are logged and swallowed.
                CDtDefines.Logger.LogErrorException(exc);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("SaveExcelSettingFile"));
            }
        }

        /// <summary>
        /// 編集プレビューウィンドウXMLドキュメント保存
        /// </summary>
        public static void SaveEditPreviewWindowSettingFile()
        {
            // Saves the cached edit preview window settings to the user path that
            // LoadEditPreviewWindowSettingFile reads.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtUserSettings." + CIwLogger.GetMethodName("SaveEditPreviewWindowSettingFile"));

                string filePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                + CDtBrowserDataFileConstants.USER_SETTINGS_EDIT_PREVIWE_WINDOW_XML_FILE_PATH;

                DirectoryInfo fileInfo = Directory.GetParent(filePath);

                if (Directory.Exists(fileInfo.FullName) == false)
                {
                    CDtDefines.Logger.LogComment(15, "CreateDirectory:{0} at {1}", fileInfo.FullName, "CDtUserSettings." + CIwLogger.GetMethodName("SaveEditPreviewWindowSettingFile"));
                    Directory.CreateDirectory(fileInfo.FullName);
                }

                // Skipped when the settings were never loaded. After a load failure, the fallback
                // object with the output bar visible is what gets saved.
                if (s_editPreviewWindowXmlDocument != null)
                {
                    s_editPreviewWindowXmlDocument.SaveWindowXmlDocument(filePath);
                }
            }
            catch (Exception exc)
            {
                CDtDefines.Logger.LogErrorException(exc);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtUserSettings." + CIwLogger.GetMethodName("SaveEditPreviewWindowSettingFile"));
            }
        }
        #endregion Functions
    }
}
