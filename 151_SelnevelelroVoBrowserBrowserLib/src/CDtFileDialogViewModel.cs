/*
 * Drives a file open or save dialog window. It builds the navigation, file list, address bar and
 * property pane child view models around one shared Status, and it reads the window layout and
 * toolbar definitions from XML files. It turns the names the user typed or picked into full paths.
 * Confirming runs preExecute (range check, name parsing, extension appending, existence check, PDF
 * password check) and then publishes an open or save handler command. That command's completion
 * callback records the result paths and closes the window with OK. Status change events keep the
 * file name box in step with list selection. Dispose unsubscribes before disposing the child view
 * models.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.View;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.ViewModel.UI;
using Selnevel.elroVo.CommonUI.Controls.Common;
using Selnevel.elroVo.CommonUI.PdfSettingDialog;
using Selnevel.elroVo.CommonUI.SettingDialog;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml;
namespace Selnevel.elroVo.Browser.BrowserLib
{
    /// <summary>
    /// クラス ダイアログのViewModel
    /// </summary>
    public class CDtFileDialogViewModel : CDtWindowViewModelBase
    {
        #region fields
        /// <summary>
        /// エクスプローラの画面左側Viewに対応するViewModel
        /// </summary>
        private CDtNavigationViewModel m_navigationViewModel;

        /// <summary>
        /// エクスプローラの画面の一覧ビューに対応するView
        /// </summary>
        private CDtFileListViewModel m_fileListViewModel;

        /// <summary>
        /// エクスプローラの画面のアドレスバーに対応するView
        /// </summary>
        private CDtAddressBarViewModel m_addressBarViewModel;

        /// <summary>
        /// PropertyPaneのViewModel
        /// </summary>
        private CDtPropertyPaneViewModel m_propertyPaneViewModel;

        /// <summary>
        /// NormalToolBarのViewModel
        /// </summary>
        private CDtToolBarViewModel m_normalToolBarViewModel;

        /// <summary>
        /// StaticToolBarのViewModel
        /// </summary>
        private CDtToolBarViewModel m_staticToolBarViewModel;

        /// <summary>
        /// 開く・取り込みの場合に復数選択を可能とするかどうか
        /// </summary>
        private bool m_multiSelect;

        /// <summary>
        /// ファイルタイプリスト
        /// </summary>
        private ObservableCollection<CDtFileTypeData> m_fileTypeList;

        /// <summary>
        /// ファイルタイプリストの選択インデックス
        /// </summary>
        private int m_fileTypeSelectedIndex;

        /// <summary>
        /// 同じ名前のファイルを直接上書きしても良いか
        /// </summary>
        private bool? m_canFileOverwrite;

        /// <summary>
        /// AIDL経由で渡される、成果物フォルダ直接路径リスト
        /// </summary>
        private Collection<string> m_directPaths;

        /// <summary>
        /// 取り込みかどうか
        /// </summary>
        private bool m_isImportMode;

        /// <summary>
        /// 詳細設定を実行したかどうか (取り込みのファイル種別に「Adobe PDFまたはファイル」を選択した場合に使用する)
        /// </summary>
        private bool m_isExecutedDetailSetting;

        /// <summary>
        /// 保存時に暗号化処理が可能かどうか
        /// </summary>
        private bool m_canEncryptOperation;

        /// <summary>
        /// 出力範囲指定対応
        /// </summary>
        private bool m_isSupportedExportRange;

        /// <summary>
        /// 出力範囲の適正チェック
        /// </summary>
        private CheckExportRangeHandler m_checkExportRangeHandler;

        /// <summary>
        /// コンボボックスの全範囲のチェック状態
        /// </summary>
        private bool m_isExportRangeSelectAll;

        /// <summary>
        /// エクスポートタイプ
        /// </summary>
        private DtDetailSettingsControlType m_exportType;

        /// <summary>
        /// カテゴリアップロード機能
        /// </summary>
        private IList<CDtItemProperty> m_catetoryUploadPropertyList;

        /// <summary>
        /// ExecuteItemコマンド
        /// </summary>
        private ICommand m_executeItemCommand;

        /// <summary>
        /// Loadedコマンド
        /// </summary>
        private ICommand m_loadedCommand;

        /// <summary>
        /// ContentRenderedコマンド
        /// </summary>
        private ICommand m_contentRenderedCommand;

        /// <summary>
        /// RequestClosingコマンド
        /// </summary>
        private ICommand m_requestClosingCommand;

        /// <summary>
        /// Cancelコマンド
        /// </summary>
        private ICommand m_cancelCommand;

        /// <summary>
        /// FileTypeSelectionChangedコマンド
        /// </summary>
        private ICommand m_fileTypeSelectionChangedCommand;

        /// <summary>
        /// Closingコマンド
        /// </summary>
        private ICommand m_closingCommand;

        /// <summary>
        /// Closedコマンド
        /// </summary>
        private ICommand m_closedCommand;

        /// <summary>
        /// DetailSettingコマンド
        /// </summary>
        private ICommand m_detailSettingCommand;

        /// <summary>
        /// 画面種類
        /// </summary>
        private DtBrowserType m_type = DtBrowserType.CommonDialog;

        /// <summary>
        /// 取り込みの変換のパスリストに渡すファイル名
        /// </summary>
        private string m_fileName = String.Empty;

        /// <summary>
        /// ファイル名テキストフィールド表示ファイル名
        /// </summary>
        private string m_displayFileName = String.Empty;

        /// <summary>
        /// ファイル名のテキストボックスのenable判定
        /// </summary>
        private bool m_isFileNameTextBoxEnabled = true;

        /// <summary>
        /// AIDL経由で渡される、変換のパスリスト (変換先選択モード)
        /// </summary>
        private Collection<string> m_selectedPaths = new Collection<string>();

        /// <summary>
        /// AIDL経由で渡される、成果物の格納先が書かれた設定参照フォルダのパス
        /// </summary>
        private string m_selectedRootDirectoryPath = String.Empty;

        /// <summary>
        /// 拡張子別の詳細設定情報リスト
        /// </summary>
        private IList<IDtSettingDialogData> m_detailSettingsDataList = new List<IDtSettingDialogData>();

        /// <summary>
        /// 出力範囲モード
        /// </summary>
        private DtOutputRangeMode m_currentOutputRangeMode = DtOutputRangeMode.DtAll;

        /// <summary>
        /// 出力範囲の文字列
        /// </summary>
        private string m_exportRange = String.Empty;

        #endregion fields

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_window">棄却する画面</param>
        /// <param name="i_browserType">画面種類</param>
        /// <exception cref="CDtCommonDialogArgumentException">i_windowが無い場合に発生する</exception>
        public CDtFileDialogViewModel( Window i_window, DtBrowserType i_browserType ) : base( i_browserType )
        {
            // The window is needed later for the UI agent and for its input bindings, so a null
            // window fails here before any child view model is created.
            if ( i_window == null ) {
                // 引数が無い場合は終了
                throw new CDtCommonDialogArgumentException( "i_window is null" );
            }
            // The browser type is kept in m_type and read through Type. Every Open/Save branch
            // below compares against it: name parsing, extension appending, path checks and the
            // choice of handler.
            m_type = i_browserType;
            // Each child view model receives this instance, so they all work against its Status
            // and CommandPublisher; Dispose later disposes each of them.
            m_navigationViewModel = new CDtNavigationViewModel( this );
            m_fileListViewModel = new CDtFileListViewModel( this );
            m_addressBarViewModel = new CDtAddressBarViewModel( this );
            m_propertyPaneViewModel = new CDtPropertyPaneViewModel( this );
            // The edit button of the property pane is collapsed from the start in this dialog.
            m_propertyPaneViewModel.EditButtonVisibility = Visibility.Collapsed;
            // The logic view model and its UI agent must exist before the commands published at
            // the end of the constructor run. The agent's Browser.Status.FileListItems is what the
            // path checks search when the user confirms.
            LogicViewModel = new CDtLogicViewModel( i_browserType );
            LogicViewModel.Agent = new CDtUIAgent( this, i_window );
            // Subscribed before any command runs, so that list selection and navigation changes
            // are mirrored into FileName, DisplayFileName and IsFileNameTextBoxEnabled; Dispose
            // removes this handler.
            Status.PropertyChanged += fileDialogPropertyChanged;

            // Bindings are loaded from XML before the two initialization commands are published,
            // so command routing is in place when those commands execute.
            initializeBinding( i_window );

            // ナビゲーションタブの初期化
            CommandPublisher.Execute( DtCommandId.FileBrowserInitialized );

            // 属性リストの表示対象項目を取得する
            CommandPublisher.Execute( DtCommandId.GetPropertyList );
        }

        #endregion コンストラクタ
        #region プロパティ

        /// <summary>
        /// ブラウザの状態
        /// </summary>
        public override DtApplicationStatus ApplicationStatus {
            // The dialog reports Processing regardless of state, and the setter discards any
            // assigned value, so assigning to this property has no effect here.
            get {
                return DtApplicationStatus.Processing;
            }
            set {
            }
        }

        /// <summary>
        /// 画面左ペインのViewModel
        /// </summary>
        public override CDtNavigationViewModel NavigationViewModel {
            get {
                // Created once in the constructor and never replaced, so bindings to it stay valid
                // for the lifetime of the dialog.
                return m_navigationViewModel;
            }
        }

        /// <summary>
        /// エクスプローラの画面の一覧ビューに対応するView
        /// </summary>
        public override CDtFileListViewModel FileListViewModel {
            get {
                return m_fileListViewModel;
            }
        }

        /// <summary>
        /// 画面種類
        /// </summary>
        public override DtBrowserType Type {
            get {
                return m_type;
            }
        }

        /// <summary>
        /// エクスプローラの画面のアドレスバーに対応するViewModel
        /// </summary>
        public override CDtAddressBarViewModel AddressBarViewModel {
            get {
                return m_addressBarViewModel;
            }
        }

        /// <summary>
        /// アドレスバーViewのViewModel
        /// </summary>
        public override CDtPropertyPaneViewModel PropertyPaneViewModel {
            get {
                return m_propertyPaneViewModel;
            }
        }

        /// <summary>
        /// NormalToolBarのViewModel
        /// </summary>
        public CDtToolBarViewModel NormalToolBarViewModel {
            get {
                // Null until the Loaded command builds the toolbars. A PropertyChanged
                // notification is raised at that point so that bindings pick up the new instance.
                return m_normalToolBarViewModel;
            }
        }

        /// <summary>
        /// StaticToolBarのViewModel
        /// </summary>
        public CDtToolBarViewModel StaticToolBarViewModel {
            get {
                return m_staticToolBarViewModel;
            }
        }

        /// <summary>
        /// 引数で指定された初期ディレクトリ
        /// </summary>
        public string InitialDirectory {
            // Set by the caller before rendering. contentRenderedExecute uses it as the starting
            // address and first location, and executeItem copies it into the dialog arguments.
            get;
            set;
        }

        /// <summary>
        /// ファイルのパス
        /// </summary>
        public override string FileName {
            get {
                return m_fileName;
            }
            set {
                // Only a real change is stored and announced, so assigning the same text twice
                // raises one notification. fileDialogPropertyChanged writes the field directly and
                // raises its own notifications.
                if ( m_fileName != value ) {
                    // ファイル名が変更されていれば通知
                    m_fileName = value;
                    NotifyPropertyChanged( "FileName" );
                }
            }
        }

        /// <summary>
        /// ファイルのパス
        /// </summary>
        public string DisplayFileName {
            get {
                return m_displayFileName;
            }
            set {
                // Holds what the text box shows. It is kept apart from FileName so the box can
                // stay empty while a chosen name is still held, as happens when the box is
                // disabled.
                if ( m_displayFileName != value ) {
                    // ファイル名が変更されていれば通知
                    m_displayFileName = value;
                    NotifyPropertyChanged( "DisplayFileName" );
                }
            }
        }

        /// <summary>
        /// 実行時に使用するファイル名
        /// テキストボックスに張り付ける時点で拡張子を付けると「*.pdf」が使用できなくなる。
        /// </summary>
        public string ExecuteFileName {
            get {
                // With the box enabled, the user's raw text is used, which may be a pattern such
                // as *.pdf or a quoted list. With the box disabled, the name chosen from the list
                // is used. Example: typing "report" with the box enabled returns "report"; the
                // extension is added later in appendExtension.
                if ( m_isFileNameTextBoxEnabled ) {
                    return m_displayFileName;
                }
                return m_fileName;
            }
        }

        /// <summary>
        /// ファイル名のテキストボックスのenable判定
        /// </summary>
        public bool IsFileNameTextBoxEnabled
        {
            get {
                return m_isFileNameTextBoxEnabled;
            }
            set {
                // Toggling the box clears both names through their setters, so a name held under
                // one mode never carries over. Setting the same value leaves the names alone. This
                // setter raises no notification for IsFileNameTextBoxEnabled itself.
                if ( m_isFileNameTextBoxEnabled != value ) {
                    m_isFileNameTextBoxEnabled = value;
                    FileName = String.Empty;
                    DisplayFileName = String.Empty;
                }
            }
        }

        /// <summary>
        /// AIDL経由で渡される、変換のパスリスト (変換先選択モード)
        /// </summary>
        public Collection<string> SelectedPaths {
            get {
                // Filled by preExecute, which clears it and then refills it through
                // checkSelectedFiles; executeItem copies its entries into the dialog arguments.
                return m_selectedPaths;
            }
        }

        /// <summary>
        /// 開く・取り込みの場合に復数選択を可能とするかどうか
        /// </summary>
        public bool MultiSelect {
            get {
                return m_multiSelect;
            }
            set {
                // Read by checkSelectedFilesOpen. When it is false, the first matched name is
                // written back to the name fields and the search stops after one path.
                m_multiSelect = value;
            }
        }

        /// <summary>
        /// ファイルタイプリスト
        /// </summary>
        public ObservableCollection<CDtFileTypeData> FileTypeList {
            get {
                // Created on first read, so callers can add file types before anything else
                // touches the list; it is never null afterwards.
                if ( m_fileTypeList == null ) {
                    m_fileTypeList = new ObservableCollection<CDtFileTypeData>();
                }
                return m_fileTypeList;
            }
        }

        /// <summary>
        /// ファイルフィルタ
        /// </summary>
        public override IList<string> FilterList
        {
            get {
                // Requires FileTypeSelectedIndex to point inside FileTypeList, because the indexer
                // of the collection throws otherwise.
                return FileTypeList[FileTypeSelectedIndex].ExtensionList;
            }
        }

        /// <summary>
        /// ファイルタイプリストの選択インデックス
        /// </summary>
        public int FileTypeSelectedIndex {
            get {
                return m_fileTypeSelectedIndex;
            }
            set {
                // ExportType is computed from the selected entry, so its notification is raised
                // together with the one for the index.
                if ( m_fileTypeSelectedIndex != value ) {
                    // ファイルタイプリストの選択インデックスが変更されていれば通知
                    m_fileTypeSelectedIndex = value;
                    NotifyPropertyChanged( "FileTypeSelectedIndex" );
                    NotifyPropertyChanged( "ExportType" );
                }
            }
        }

        /// <summary>
        /// 同じ名前のファイルを直接上書きしても良いか
        /// </summary>
        public bool? CanFileOverwrite {
            get {
                // Null until the worker completion handler stores the second result element. It
                // also ends up null when that element is not a bool.
                return m_canFileOverwrite;
            }
        }

        /// <summary>
        /// AIDL経由で渡される、成果物フォルダ直接路径リスト
        /// </summary>
        public Collection<string> DirectPaths {
            get {
                // Created on first read. The worker completion handler appends the first result
                // element to it on each successful run.
                if ( m_directPaths == null ) {
                    m_directPaths = new Collection<string>();
                }
                return m_directPaths;
            }
        }

        /// <summary>
        /// AIDL経由で渡される、成果物の格納先が書かれた参照フォルダのパス
        /// </summary>
        public string SelectedRootDirectoryPath {
            get {
                // A selected navigation node takes precedence: its root node's address is
                // returned, and the stored value is only the fallback when nothing is selected.
                // Reading back right after setting can therefore give a different value.
                if ( Status.SelectedNavigationNode != null ) {
                    return Status.SelectedNavigationNode.RootNode.ViewItem.Address;
                }
                return m_selectedRootDirectoryPath;
            }
            set {
                m_selectedRootDirectoryPath = value;
            }
        }

        /// <summary>
        /// 表示設定されるファイル名
        /// </summary>
        public string ShowingSetFileName {
            get;
            set;
        }

        /// <summary>
        /// 取り込みかどうか
        /// </summary>
        public bool IsImportMode {
            get {
                return m_isImportMode;
            }
            set {
                m_isImportMode = value;
            }
        }

        /// <summary>
        /// XMLドキュメント
        /// </summary>
        public CDtFileDialogXmlDocument FileDialogXmlDocument {
            get {
                // The document is kept in the base class's WindowXmlDocument. The getter yields
                // null when that property holds a document of another type.
                return WindowXmlDocument as CDtFileDialogXmlDocument;
            }
            set {
                WindowXmlDocument = value;
            }
        }

        /// <summary>
        /// 詳細設定
        /// </summary>
        public IDtSettingDialogData DetailSettingsData {
            get {
                // Reads the slot that getCurrentDetailSettingsDataIndex picks. An index of -1, or
                // one at or past the end of the list, returns null.
                IDtSettingDialogData result = null;

                int currentIndex = getCurrentDetailSettingsDataIndex();
                if ( currentIndex != -1 && currentIndex < m_detailSettingsDataList.Count ) {
                    result = m_detailSettingsDataList[currentIndex];
                }

                return result;
            }
            private set {
                // Replaces the current slot in place. With no matching slot the assignment is
                // dropped, so the list never grows here; it grows only through
                // AddDetailSettingsDataList.
                int currentIndex = getCurrentDetailSettingsDataIndex();
                if ( currentIndex != -1 && currentIndex < m_detailSettingsDataList.Count ) {
                    m_detailSettingsDataList[currentIndex] = value;
                }
            }
        }

        /// <summary>
        /// 詳細設定を実行済みかどうか
        /// </summary>
        public bool IsExecutedDetailSetting {
            get {
                return m_isExecutedDetailSetting;
            }
        }

        /// <summary>
        /// 詳細設定ボタンを表示するかどうか
        /// </summary>
        public bool IsVisibleDetailSetting {
            get {
                // Guards the same index range as ExportType. With 3 file types an index of 3
                // fails, because 3 < 3 + 1 holds; a negative index fails directly.
                if ( FileTypeList == null || FileTypeSelectedIndex < 0 || FileTypeList.Count < (FileTypeSelectedIndex + 1) ) {
                    return false;
                }

                // The button shows only when the selected type maps to a detail settings kind
                // other than None; canExecuteDetailSetting reuses this answer.
                if ( ExportType != DtDetailSettingsControlType.None ) {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 保存時に暗号化処理が可能かどうか
        /// </summary>
        public bool CanEncryptOperation {
            get {
                return m_canEncryptOperation;
            }
            set {
                m_canEncryptOperation = value;
            }
        }

        /// <summary>
        /// 出力範囲指定対応
        /// </summary>
        public bool IsSupportedExportRange {
            get {
                return m_isSupportedExportRange;
            }
            set {
                // Only a change raises a notification, so repeated assignments of the same flag
                // stay silent.
                if ( m_isSupportedExportRange != value ) {
                    m_isSupportedExportRange = value;
                    NotifyPropertyChanged( "IsSupportedExportRange" );
                }
            }
        }

        /// <summary>
        /// 出力範囲モード
        /// </summary>
        [System.CLSCompliant( false )]
        public DtOutputRangeMode CurrentOutputRangeMode {
            get {
                return m_currentOutputRangeMode;
            }
            set {
                // Compared against DtAll by preExecute and executeClosed to decide whether the
                // range is checked or the range text is cleared.
                if ( m_currentOutputRangeMode != value ) {
                    m_currentOutputRangeMode = value;
                    NotifyPropertyChanged( "CurrentOutputRangeMode" );
                }
            }
        }

        /// <summary>
        /// 出力範囲の文字列
        /// </summary>
        public string ExportRange {
            get {
                return m_exportRange;
            }
            set {
                // Holds the raw range text that preExecute hands to the range checker together
                // with the current mode.
                if ( m_exportRange != value ) {
                    m_exportRange = value;
                    NotifyPropertyChanged( "ExportRange" );
                }
            }
        }

        /// <summary>
        /// 出力範囲の適正チェック
        /// </summary>
        public CheckExportRangeHandler CheckExportRangeHandler
        {
            get {
                return m_checkExportRangeHandler;
            }
            set {
                m_checkExportRangeHandler = value;
            }
        }

        /// <summary>
        /// コンボボックスの全範囲のチェック状態
        /// </summary>
        public bool IsExportRangeSelectAll
        {
            get {
                return m_isExportRangeSelectAll;
            }
            set {
                // Each assignment raises two notifications, first with the assigned value and then
                // with its opposite, so the field ends holding the inverse of what was assigned.
                // preExecute assigns true after a failed range check, which leaves the field
                // false.
                m_isExportRangeSelectAll = value;
                NotifyPropertyChanged( "IsExportRangeSelectAll" );

                // 反転させて再度通知する
                m_isExportRangeSelectAll = !value;
                NotifyPropertyChanged( "IsExportRangeSelectAll" );
            }
        }

        /// <summary>
        /// エクスポートタイプ
        /// </summary>
        [System.CLSCompliant( false )]
        public DtDetailSettingsControlType ExportType {
            get {
                // An empty list or an index outside it gives None. The result is also cached in
                // m_exportType on every read.
                if ( FileTypeList == null || FileTypeSelectedIndex < 0 || FileTypeList.Count < (FileTypeSelectedIndex + 1) ) {
                    m_exportType = DtDetailSettingsControlType.None;
                    return m_exportType;
                }

                // The mapping from the selected file type entry to a detail settings kind is done
                // entirely by CDtBrowserFileUtility.ConvertExportType.
                m_exportType = CDtBrowserFileUtility.ConvertExportType( FileTypeList[FileTypeSelectedIndex] );

                return m_exportType;
            }
        }

        /// <summary>
        /// 詳細設定ボタンを表示するかどうか
        /// </summary>
        public bool IsDetailSetting {
            get {
                // True when a settings object exists for the current export type. This differs
                // from IsVisibleDetailSetting, which looks only at the file type and not at
                // whether AddDetailSettingsDataList supplied data.
                return ( DetailSettingsData != null );
            }
        }

        /// <summary>
        /// カテゴリアップロード機能
        /// </summary>
        [System.CLSCompliant( false )]
        public IList<CDtItemProperty> CatetoryUploadPropertyList {
            get {
                // Null until a worker result with three or four elements supplies its third
                // element. It is also null when that element is not the expected list type.
                return m_catetoryUploadPropertyList;
            }
        }

        #endregion プロパティ
        #region publicメソッド

        /// <summary>
        /// 画面上のウィンドウ情報(サイズ)をXMLファイルから読み込んで反映する(コモンダイアログのみ)
        /// </summary>
        internal void LoadWindowSettingFileWindowSize()
        {
            try {
                // Start and end logging wrap the body, and the end is written in finally so it is
                // logged even when loading fails.
                CDtDefines.Logger.LogFunctionStart( GetType().Name + "." + CIwLogger.GetMethodName( "LoadWindowSettingFileWindowSize" ) );

                // ユーザ設定情報を読み込むためにXMLファイルから読み込む
                string FOLDER = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH;
                const string FILE_NAME = "DefaultFileDialog.xml";

                // The folder constant is joined by plain concatenation, so it must already end
                // with a path separator.
                string xmlFilePath = FOLDER + FILE_NAME;

                // The document is assigned before SetInitialNodeData reads the file.
                // LoadWindowSettingFile later reads this same document, so this method belongs
                // before that one.
                FileDialogXmlDocument = new CDtFileDialogXmlDocument();
                FileDialogXmlDocument.SetInitialNodeData( xmlFilePath );

                // Only height and width are taken here. If the file or folder is not found, both
                // keep their previous values, and other exceptions propagate to the caller.
                WindowHeight = FileDialogXmlDocument.WindowHeight;
                WindowWidth = FileDialogXmlDocument.WindowWidth;
            } catch ( DirectoryNotFoundException ) {
                // 設定処理が完了していないとこのエラーになる。
                // 設定処理が完了する前にメインウィンドウを操作できて、ここでエラーが発生する
                // 対策場所はここではない(処理不能)
                return;
            } catch ( FileNotFoundException ) {
                // 設定処理が完了していないとこのエラーになる。
                // 設定処理が完了する前にメインウィンドウを操作できて、ここでエラーが発生する
                // 対策場所はここではない(処理不能)
                return;
            } finally {
                CDtDefines.Logger.LogFunctionEnd( GetType().Name + "." + CIwLogger.GetMethodName( "LoadWindowSettingFileWindowSize" ) );
            }
        }

        /// <summary>
        /// 画面上のウィンドウ情報(サイズ以外)をXMLファイルから読み込んで反映する
        /// </summary>
        public override void LoadWindowSettingFile()
        {
            // Reads every layout value except size from FileDialogXmlDocument, so the document
            // must already be loaded. Exceptions are not caught here; they propagate after the end
            // log is written.
            try {
                CDtDefines.Logger.LogFunctionStart( GetType().Name + "." + CIwLogger.GetMethodName( "LoadWindowSettingFile" ) );

                //ウィンドウの状態
                WindowState = FileDialogXmlDocument.WindowState;

                // ナビゲーションペインの横幅
                NavigationPaneWidth = new GridLength( FileDialogXmlDocument.NavigationPaneWidth, GridUnitType.Pixel );
                // The maximum width is the stored width plus one pixel. For example, a stored 220
                // gives a width of 220 and a maximum of 221.
                NavigationPaneMaxWidth = FileDialogXmlDocument.NavigationPaneWidth + 1;

                //プロパティ詳細検索ペインの高さ
                PropertyDetailSearchPaneMaxHeight = Double.NaN;
                // A hidden property pane gets the minimum height instead of its stored height; any
                // other visibility uses the stored height.
                if ( FileDialogXmlDocument.PropertyPaneVisibility.Equals( Visibility.Hidden ) ) {
                    // Hiddenならペインの高さは最小を入れて非表示化
                    PropertyDetailSearchPaneHeightDouble = PropertyDetailSearchPaneMinHeight;
                }
                else {
                    PropertyDetailSearchPaneHeightDouble = FileDialogXmlDocument.PropertyPaneHeight;
                }

                // ナビゲーションペインの表示
                NavigationPaneVisibility = FileDialogXmlDocument.NavigationPaneVisibility;

                // PropertyPaneの表示
                PropertyPaneVisibility = FileDialogXmlDocument.PropertyPaneVisibility;

                // 一覧ビューの表示形式
                FileListViewPaneViewType = FileDialogXmlDocument.FileListType;

                // The stored list type is a string compared with each enum member's name. A string
                // that matches none of the four leaves Status.FileListData.FileListType unchanged.
                if ( DtFileListType.ListDetail.ToString().Equals( FileListViewPaneViewType ) ) {
                    Status.FileListData.FileListType = DtFileListType.ListDetail;
                } else if ( DtFileListType.Lmageslarge.ToString().Equals( FileListViewPaneViewType ) ) {
                    Status.FileListData.FileListType = DtFileListType.Lmageslarge;
                } else if ( DtFileListType.ImagesMiddle.ToString().Equals( FileListViewPaneViewType ) ) {
                    Status.FileListData.FileListType = DtFileListType.ImagesMiddle;
                } else if ( DtFileListType.ImagesMiniature.ToString().Equals( FileListViewPaneViewType ) ) {
                    Status.FileListData.FileListType = DtFileListType.ImagesMiniature;
                }
            } finally {
                CDtDefines.Logger.LogFunctionEnd( GetType().Name + "." + CIwLogger.GetMethodName( "LoadWindowSettingFile" ) );
            }
        }

        /// <summary>
        /// 拡張子別の詳細設定情報リストに情報を追加する
        /// </summary>
        /// <param name="i_settingsData">詳細設定情報</param>
        public void AddDetailSettingsDataList( IDtSettingDialogData i_settingsData )
        {
            // A null argument is ignored. Anything else is appended even when an object of the
            // same type is already present; getCurrentDetailSettingsDataIndex then returns the
            // first one of that type.
            if ( i_settingsData != null ) {
                m_detailSettingsDataList.Add( i_settingsData );

                // IsDetailSetting depends on the list contents, so its binding is refreshed after
                // each addition.
                NotifyPropertyChanged( "IsDetailSetting" );
            }
        }
        #endregion publicメソッド
        #region privateメソッド

        /// <summary>
        /// Bindingデータの初期化処理
        /// </summary>
        private void initializeBinding( Window i_window )
        {
            // Command bindings are read from the neutral data folder and input bindings from the
            // localized folder. Both are filtered for the CommonDialog browser type, whether this
            // dialog is Open or Save.
            string FOLDER = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH;
            const string FILE_NAME = "CommandBindingList.xml";

            string commandXmlDocumentPath = FOLDER + FILE_NAME;
            CommandBindings.AddRange( CDtUIViewModelUtility.GetCommandBindings( commandXmlDocumentPath, this, DtBrowserType.CommonDialog ) );

            // バインディング設定
            var inputBindings = CDtUIViewModelUtility.GetInputBindings( CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "InputBindingList.xml", i_window, DtBrowserType.CommonDialog );
            // Input bindings are added to the window itself, which is why the constructor requires
            // a non-null window.
            i_window.InputBindings.AddRange( inputBindings );
        }

        /// <summary>
        /// ToolBar初期化処理 メニュー操作とリンクさせる
        /// </summary>
        private void initializeToolBar()
        {
            // ファイルをロードする
            CDtUserSettings.LoadToolBarSettingFile();

            //NormalToolBarViewModelをファイレから作り込む
            m_normalToolBarViewModel = new CDtToolBarViewModel( this );
            // Both toolbars are created before either is filled, and each notification follows its
            // own fill, so a binding never sees a half-built toolbar.
            m_staticToolBarViewModel = new CDtToolBarViewModel( this );

            // The normal and static toolbars come from separate localized XML lists handled by the
            // same routine.
            createToolBarItem( CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "CommonDialogToolBarList.xml", m_normalToolBarViewModel );
            NotifyPropertyChanged( "NormalToolBarViewModel" );

            createToolBarItem( CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "CommonDialogStaticToolBarList.xml", m_staticToolBarViewModel );
            NotifyPropertyChanged( "StaticToolBarViewModel" );
        }

        /// <summary>
        /// ToolBar初期化処理 メニュー操作とリンクさせる
        /// </summary>
        /// <param name="i_xmlDocumentName">設定文書名</param>
        /// <param name="i_toolBarViewModel">ToolBarのViewModerlオブジェクト</param>
        private void createToolBarItem( string i_xmlDocumentName, CDtToolBarViewModel i_toolBarViewModel )
        {
            XmlDocument document = new XmlDocument();
            // LoadXmlFile fills the document passed by reference. Only a root element named
            // ToolBars is processed; any other root leaves the toolbar empty.
            new CDtXmlFileAccess().LoadXmlFile( ref document, i_xmlDocumentName );
            XmlNode xmlNode = document.DocumentElement;
            if ( !xmlNode.Name.Equals( "ToolBars" ) ) {
                return;
            }

            // Children are handled in document order, so toolbar order follows the XML.
            // Non-element nodes such as comments are skipped, and elements other than ToolBarItem
            // and Separator are ignored.
            foreach ( var childNode in xmlNode.ChildNodes ) {
                XmlElement element = childNode as XmlElement;
                if ( element == null ) {
                    continue;
                }

                if ( element.Name.Equals( "ToolBarItem" ) ) {
                    var button = CDtUIViewModelUtility.CreateToolBarButtonInfo( element );
                    // Button kinds are compared as strings. Kind "2" may be rewired to the view
                    // model's show/hide commands, while kinds "4" and "3" get a context menu built
                    // from the button's XML element. Any other kind is added as created.
                    if ( button.ButtonKind.Equals( "2" ) ) {
                        // ボタン設定時ツールの項目をバインドしてみる
                        if ( ((int)DtCommandId.FileListTypeListDetail).ToString( "d" ).Equals( button.CommandId ) ) {
                            // For this id, the check state follows NavigationPaneVisibility and
                            // the button runs NavigationShowHideCommand.
                            button.IsCheckedBinding = CDtBindingUtility.CreateVisibilityBinding( "NavigationPaneVisibility", this );
                            button.Command = NavigationShowHideCommand;
                        }

                        // The property pane toggle takes its check state from
                        // PropertyPaneVisibility and runs PropertyPaneShowHideCommand.
                        if ( ((int)DtCommandId.OptionPropertyPaneShowHide).ToString( "d" ).Equals( button.CommandId ) ) {
                            button.IsCheckedBinding = CDtBindingUtility.CreateVisibilityBinding( "PropertyPaneVisibility", this );
                            button.Command = PropertyPaneShowHideCommand;
                        }
                    }
                    else if ( button.ButtonKind.Equals( "4" ) ) {
                        // A fresh menu is filled from the button's own XML element before its
                        // items are inspected.
                        button.ContextMenu = new ContextMenu();

                        // xmlからContextMenuの項目作成
                        CDtMenuItemCreater.SetSplitButtonMenuItemChildren( button.ContextMenu, button.ToolBarElement );

                        // Menu items are matched by the name of their routed command, which holds
                        // the decimal command id. Matching items are rewired to the same show/hide
                        // commands and check bindings as kind "2" buttons.
                        if ( button.ContextMenu != null &&
                            button.ContextMenu.HasItems ) {
                            foreach ( MenuItem item in button.ContextMenu.Items ) {
                                // コマンドを判別してバインディングさせる
                                RoutedCommand routedCommand = item.Command as RoutedCommand;
                                if ( routedCommand != null && routedCommand.Name.Equals( ((int)DtCommandId.FileListTypeListDetail).ToString( "d" ) ) ) {
                                    item.SetBinding( MenuItem.IsCheckedProperty, CDtBindingUtility.CreateVisibilityBinding( "NavigationPaneVisibility", this ) );
                                    item.Command = NavigationShowHideCommand;
                                }
                                else if ( routedCommand != null && routedCommand.Name.Equals( ((int)DtCommandId.OptionPropertyPaneShowHide).ToString( "d" ) ) ) {
                                    item.SetBinding( MenuItem.IsCheckedProperty, CDtBindingUtility.CreateVisibilityBinding( "PropertyPaneVisibility", this ) );
                                    item.Command = PropertyPaneShowHideCommand;
                                }
                            }
                            // The context menu style is applied only when the menu received at
                            // least one item.
                            setContextStyle( button );
                        }
                    }
                    else if ( button.ButtonKind.Equals( "3" ) ) {
                        // サムネイル表示のコンテキストメニュー設定
                        // ここからmenuの設定
                        button.ContextMenu = new ContextMenu();
                        CDtMenuItemCreater.SetSplitButtonMenuItemChildren( button.ContextMenu, button.ToolBarElement );
                        // The main part of the split button runs the file list type change command
                        // when its id matches.
                        if ( button.CommandId.Equals( ((int)DtCommandId.FileListTypeChange).ToString( "d" ) ) ) {
                            button.Command = FileListViewModel.FileListTypeChangeCommand;
                        }

                        if ( button.ContextMenu != null &&
                            button.ContextMenu.HasItems ) {
                            foreach ( MenuItem item in button.ContextMenu.Items ) {
                                // コマンドを判別してバインディングさせる
                                RoutedCommand routedCommand = item.Command as RoutedCommand;

                                // Here the routed command name is parsed back into a DtCommandId.
                                // Enum.Parse accepts either a member name or its number text and
                                // throws ArgumentException for anything else.
                                if ( routedCommand != null && !String.IsNullOrEmpty( routedCommand.Name ) ) {
                                    DtCommandId commandId = (DtCommandId)Enum.Parse( typeof( DtCommandId ), routedCommand.Name );

                                    // Each thumbnail size item runs the matching file list command
                                    // and is checked when Status.FileListData shows that list
                                    // type, so the check mark follows the current view.
                                    if ( DtCommandId.FileListTypeShowsTheLarge.Equals( commandId ) ) {
                                        item.Command = FileListViewModel.ThumbnailLargeCommand;

                                        Binding bindingLargeImages = CDtBindingUtility.CreateDisplayFileListTypeBinding( DtFileListType.Lmageslarge, Status.FileListData );
                                        item.SetBinding( MenuItem.IsCheckedProperty, bindingLargeImages );
                                    }
                                    else if ( DtCommandId.FileListTypeMiddle.Equals( commandId ) ) {
                                        item.Command = FileListViewModel.ThumbnailMiddleCommand;

                                        Binding bindingMiddleImages = CDtBindingUtility.CreateDisplayFileListTypeBinding( DtFileListType.ImagesMiddle, Status.FileListData );
                                        item.SetBinding( MenuItem.IsCheckedProperty, bindingMiddleImages );
                                    }
                                    else if ( DtCommandId.FileListTypeSmall.Equals( commandId ) ) {
                                        item.Command = FileListViewModel.ThumbnailSmallCommand;

                                        Binding bindingClassImages = CDtBindingUtility.CreateDisplayFileListTypeBinding( DtFileListType.ImagesMiniature, Status.FileListData );
                                        item.SetBinding( MenuItem.IsCheckedProperty, bindingClassImages );
                                    }
                                    else if ( DtCommandId.FileListTypeSmallIcon.Equals( commandId ) ) {
                                        // The small icon item is tied to the ListDetail list type
                                        // and to ListShowCommand.
                                        item.Command = FileListViewModel.ListShowCommand;

                                        Binding bindingList = CDtBindingUtility.CreateDisplayFileListTypeBinding( DtFileListType.ListDetail, Status.FileListData );
                                        item.SetBinding( MenuItem.IsCheckedProperty, bindingList );
                                    }
                                }
                            }
                            // コンテキストメニュー設定
                            setContextStyle( button );
                        }
                    }
                    // Every ToolBarItem element is added, whether or not a branch above changed
                    // it.
                    i_toolBarViewModel.Buttons.Add( button );
                } else if ( element.Name.Equals( "Separator" ) ) {
                    // Separators are added as their own entries, so they keep their position
                    // between buttons.
                    var separatorInfo = CDtUIViewModelUtility.CreateToolBarSeparatorInfo( element );
                    i_toolBarViewModel.Buttons.Add( separatorInfo );
                }
            }
        }

        /// <summary>
        /// ToolBarのコンテキストメニューのスタイルを設定する
        /// </summary>
        /// <param name="i_toolBarButtonInfo">ツールバーボタンの情報</param>
        private void setContextStyle( CDtToolBarButtonInfo i_toolBarButtonInfo )
        {
            // ContextメニューのStyleを検索する。
            var style = TryFindResource( "MenuStyle_ContextMenu" ) as Style;
            // When the resource key is not found, the context menu keeps its default style.
            if ( style != null ) {
                i_toolBarButtonInfo.ContextMenu.Style = style;
            }
        }

        /// <summary>
        /// 現在の状態に対応する詳細設定情報のインデックスを取得する
        /// </summary>
        /// <returns>インデックス (なければ-1を返却する)</returns>
        private int getCurrentDetailSettingsDataIndex()
        {
            // Starts at -1, the value that DetailSettingsData treats as no matching settings.
            int index = -1;

            string methodPath = GetType().Name + "." + CIwLogger.GetMethodName( "getCurrentDetailSettingsDataIndex" );
            try {
                CDtDefines.Logger.LogLocalFunctionStart( methodPath );

                // With no entries the index stays -1. With exactly one entry, that entry is used
                // for any export type. With several, only TIFF and JPEG are told apart, by
                // matching the runtime type of the settings object.
                if ( 0 < m_detailSettingsDataList.Count ) {
                    if ( m_detailSettingsDataList.Count == 1 ) {
                        index = 0;
                    } else {
                        Type detailSettingsDataType = null;
                        switch ( ExportType ) {
                        case DtDetailSettingsControlType.Tiff:
                            detailSettingsDataType = typeof( CDtTiffSettingsData );
                            break;
                        case DtDetailSettingsControlType.Jpeg:
                            detailSettingsDataType = typeof( CDtJpegSettingsData );
                            break;
                        default:
                            // Several entries with a non-image export type throw here. The catch
                            // below logs the exception and returns -1, so DetailSettingsData reads
                            // as null instead of failing.
                            throw new InvalidOperationException( "画像以外の詳細設定データが複数存在している" );
                        }
                        // Example: with entries [TIFF settings, JPEG settings] and ExportType
                        // Jpeg, the JPEG object is found and 1 is returned. If no entry has the
                        // needed type, the index stays -1. The type comparison is exact, so a
                        // subclass does not match.
                        IDtSettingDialogData targetSettingData = m_detailSettingsDataList.FirstOrDefault(
                            x => x.GetType() == detailSettingsDataType );

                        if ( targetSettingData != null ) {
                            index = m_detailSettingsDataList.IndexOf( targetSettingData );
                        }
                    }
                }
            } catch ( Exception ex ) {
                CDtDefines.Logger.LogErrorException( ex );
                index = -1;
            } finally {
                // The returned index is logged in finally, including the -1 produced by a caught
                // failure.
                CDtDefines.Logger.LogLocalFunctionEnd( methodPath, "Return = {0}", index );
            }
            return index;
        }

        #endregion

        #region 各機能に対応するコマンド

        #region 実行コマンド

        /// <summary>
        /// ExecuteItemCommand
        /// </summary>
        public override ICommand ExecuteItemCommand {
            get {
                // Created once and reused. Its can-execute check is canExecuteItem, which depends
                // on the browser type and on whether the publisher reports the handler as
                // runnable.
                if ( m_executeItemCommand == null ) {
                    m_executeItemCommand = new CDtRelayCommand( x => executeItem( x ), x => canExecuteItem( x ) );
                }
                return m_executeItemCommand;
            }
        }

        /// <summary>
        /// アイテムの実行
        /// </summary>
        /// <param name="param">実行したアイテム</param>
        private void executeItem( object param )
        {
            // Any pending rename in the list is completed first. If that does not succeed,
            // confirming stops here.
            if ( !CommandPublisher.ExecuteRename() ) {
                return;
            }

            // アイテム選択経由の実行かどうか
            IDtViewItemInfo item = param as IDtViewItemInfo;    // パラメータから受け取る

            // ファイル名の取得
            if ( item != null && !item.FileLeafName.Equals( ExecuteFileName ) ) {
                // ファイルリストから選択した時と、同じではない場合にはテキストボックスの書いてあるファイル名は破棄する
                FileName = item.FileLeafName;

                // When a list item differs from the current name, its name replaces FileName; the
                // text box copy follows only when the box is enabled.
                if ( IsFileNameTextBoxEnabled ) {
                    DisplayFileName = item.FileLeafName;
                }
            }

            // パラメータが文字列の場合はファイル名として登録する
            var fileName = param as string;
            // A string parameter takes over both names in the same way; a null or empty string is
            // ignored.
            if ( !String.IsNullOrEmpty( fileName ) ) {
                FileName = fileName;
                if ( IsFileNameTextBoxEnabled ) {
                    DisplayFileName = fileName;
                }
            }

            var commonArgs = new CDtCommonDialogArgs();
            // preExecute validates the range, parses and extends the names, resolves full paths
            // into SelectedPaths and checks PDF passwords. Any failure stops the command, after
            // showing its own message where one applies.
            if ( !preExecute() ) {
                return;
            }

            // ファイルパスリストを渡す
            foreach ( string path in SelectedPaths ) {
                // SelectedPaths has just been refilled by preExecute, so the arguments carry the
                // resolved full paths.
                commonArgs.SelectedPaths.Add( path );
            }

            // With export range support the display name is sent as empty; otherwise the caller's
            // ShowingSetFileName is passed through.
            if ( IsSupportedExportRange ) {
                commonArgs.ShowingSetFileName = String.Empty;
            } else {
                commonArgs.ShowingSetFileName = ShowingSetFileName;
            }

            commonArgs.InitialDirectory = InitialDirectory;
            commonArgs.IsImportMode = IsImportMode;
            // This completion callback is what later fills DirectPaths and the overwrite flag and
            // closes the dialog with OK.
            commonArgs.RunWorkerCompletedHandeler = workerRunWorkerCompletedEventHandler;

            // ファイルパス指定
            if ( !String.IsNullOrWhiteSpace( ExecuteFileName ) ) {
                // Name precedence: ExecuteFileName when it has visible text, otherwise the chosen
                // list item's name. With neither, nothing is published.
                commonArgs.FileName = ExecuteFileName;
            } else if ( item != null ) {
                commonArgs.FileName = item.FileLeafName;
            } else {
                return;
            }

            // Open dialogs run the open handler; every other type, including Save, runs the save
            // handler.
            if ( DtBrowserType.CommonDialogOpen.Equals( Type ) ) {
                CommandPublisher.Execute( DtCommandId.RunCommonDialogOpenHandler, false, commonArgs );
            }
            else {
                CommandPublisher.Execute( DtCommandId.RunCommonDialogSaveHandler, false, commonArgs );
            }
        }

        /// <summary>
        /// 実行(OK)処理のための前処理
        /// </summary>
        /// <returns>正常に終了した場合は true を、その他は false を返却する</returns>
        private bool preExecute()
        {
            // 事前に出力範囲のチェック
            if ( IsSupportedExportRange ) {
                // The range check runs only when a range other than All is chosen and a checker is
                // attached; with no checker, any range passes.
                if ( CurrentOutputRangeMode != DtOutputRangeMode.DtAll ) {
                    if ( CheckExportRangeHandler != null ) {
                        // The checker receives the mode and the raw range text together. Any
                        // answer other than Valid fails the confirm.
                        var checkResult = CheckExportRangeHandler( new CDtOutputRange( CurrentOutputRangeMode, ExportRange ) );
                        if ( checkResult != DtCheckOutputRangeResult.Valid ) {
                            string code = "";
                            // The message code depends on the mode, and index mode further
                            // separates InvalidRange from other failures. A mode that matches no
                            // case leaves the code empty.
                            switch ( CurrentOutputRangeMode ) {
                            case DtOutputRangeMode.DtIndex:
                                if ( checkResult == DtCheckOutputRangeResult.InvalidRange ) {
                                    code = "MG_KTD_0013";
                                } else {
                                    code = "MG_KTD_0012";
                                }
                                break;
                            case DtOutputRangeMode.DtRange:
                                code = "MG_KTD_0010";
                                break;
                            case DtOutputRangeMode.DtSearch:
                                code = "MG_KTD_0011";
                                break;
                            }
                            const string ERROR_CODE_TAIL = "031";
                            // The shown error code combines a class id derived from the browser
                            // type with the fixed tail, so this check's messages differ from those
                            // of the name checks, which use other tails.
                            CDtBrowserMessageBoxHelper.ShowMessageBox( CDtBrowserMessageBoxHelper.GetMessageData( code, CDtBrowserUtility.CreateBrowserLibErrorCode( CDtBrowserLibUtility.ConvertBrowserTypeToClassId( Type ), ERROR_CODE_TAIL ) ) );
                            // Assigning true raises the select-all notifications that the range
                            // combo box binds to, and then confirming fails.
                            IsExportRangeSelectAll = true;
                            return false;
                        }
                    }
                }
            } else {
                // Without range support, any leftover range text is discarded.
                ExportRange = String.Empty;
            }

            // ファイル名テキスト欄に書かれているファイル名のリストを取得する
            Collection<string> textBoxFileNames = getTextBoxFileNames();
            // An empty or whitespace-only name, or a parse failure already reported by
            // getTextBoxFileNames, yields no names and stops here without a further message.
            if ( textBoxFileNames.Count < 1 ) {
                return false;
            }

            // 拡張子付加
            Collection<string> appeneedFileNames = appendExtension( textBoxFileNames );

            // パスを取得
            m_selectedPaths.Clear();
            // SelectedPaths is emptied first, so paths from an earlier attempt never mix with
            // these; the ref argument is that same field.
            bool result = checkSelectedFiles( appeneedFileNames, ref m_selectedPaths );

            // ダイアログOK時にパスワード設定ダイアログが呼ばれる場合があるので対応
            if ( result ) {
                // If PDF settings demand a password that is empty, the PDF dialog opens once so
                // the user can supply it, and then the check is repeated. Cancelling, or leaving
                // the password empty again, fails the confirm.
                result = checkCorrectSetPassword();
                if ( !result ) {
                    showPdfSettingDialog();
                    result = checkCorrectSetPassword();
                }
            }

            return result;
        }

        /// <summary>
        /// パスワードチェック
        /// </summary>
        /// <returns>正常な状態に変更できたか true | failed</returns>
        private bool checkCorrectSetPassword()
        {
            // Defaults to true, so non-PDF settings, or no settings at all, always pass.
            bool result = true;
            CDtPdfSettingsData pdfSettingsData = DetailSettingsData as CDtPdfSettingsData;
            if ( pdfSettingsData != null ) {
                // Fails when either the open password or the edit password is required but null or
                // empty. For example, RequireOpenDocumentPassword true with OpenDocumentPassword
                // "" gives false.
                if ( (pdfSettingsData.RequireOpenDocumentPassword && String.IsNullOrEmpty( pdfSettingsData.OpenDocumentPassword )) ||
                     (pdfSettingsData.RequireEditDocumentPassword && String.IsNullOrEmpty( pdfSettingsData.EditDocumentPassword )) ) {
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// ファイル名テキスト欄に書かれているファイル名のリストを取得する
        /// </summary>
        /// <returns>アドレスバーの文字列のリスト</returns>
        private Collection<string> getTextBoxFileNames()
        {
            // Started empty, so the caller always receives a list and never null.
            Collection<string> fileNames = new Collection<string>();

            try {
                CDtDefines.Logger.LogLocalFunctionStart( GetType().Name + "." + CIwLogger.GetMethodName( "getTextBoxFileNames" ),
                                            "SelectedFiles = {0}", ExecuteFileName );

                // Open hands splitting to CDtCommonDialogConstants.GetTextBoxFileNames, which may
                // turn a quoted list such as "a.pdf" "b.pdf" into several names. Save takes the
                // whole text, trimmed, as one name; for example, "  report  " becomes "report".
                // Other browser types add nothing.
                if ( DtBrowserType.CommonDialogOpen.Equals( Type ) ) {
                    CDtCommonDialogConstants.GetTextBoxFileNames( ExecuteFileName, fileNames );
                } else if ( DtBrowserType.CommonDialogSave.Equals( Type ) ) {
                    string fileName = ExecuteFileName;
                    if ( fileName != null && !string.IsNullOrEmpty( fileName.Trim() ) ) {
                        fileNames.Add( fileName.Trim() );
                    }
                }

                return fileNames;
            } catch ( FormatException ) {
                // A FormatException from parsing shows a message naming the typed text with tail
                // "001". Whatever names were collected before the failure are returned.
                string code = CDtBrowserUtility.CreateBrowserLibErrorCode( CDtBrowserLibUtility.ConvertBrowserTypeToClassId( Type ), "001" );
                CDtBrowserMessageBoxHelper.ShowMessageBox( CDtBrowserMessageBoxHelper.GetMessageData(
                    "MG_KTD_0001", ExecuteFileName, code ) );
                return fileNames;
            } finally {
                CDtDefines.Logger.LogLocalFunctionEnd( GetType().Name + "." + CIwLogger.GetMethodName( "getTextBoxFileNames" ),
                            "SelectedFiles = {0}", ExecuteFileName );
            }
        }

        /// <summary>
        /// 拡張子の付加
        /// </summary>
        /// <param name="i_textBoxFileNames">ファイル名テキスト欄に書かれているファイル名のリスト</param>
        /// <returns>拡張子を付加したリスト</returns>
        private Collection<string> appendExtension( Collection<string> i_textBoxFileNames )
        {
            Collection<string> appendFileNames = new Collection<string>();

            // The selected file type decides which extension is added, so FileTypeSelectedIndex
            // must be inside the list.
            CDtFileTypeData fileType = FileTypeList[FileTypeSelectedIndex];
            // In Open mode, a name already shown in the list, compared ignoring case, is kept as
            // typed; any other name gets the type's extension. Example: with "Report.pdf" listed,
            // a typed "report.pdf" stays as it is, while "notes" becomes the name produced by
            // GetAppendExtensionFileName.
            if ( DtBrowserType.CommonDialogOpen.Equals( Type ) ) {
                // Without a file type or an extension list, Open returns an empty list.
                if ( fileType != null && fileType.ExtensionList != null ) {
                    // ファイル名が複数件の場合(「"1.pdf" "2.pdf"」みたいな)、個別に処理する
                    for ( int i = 0 ; i < i_textBoxFileNames.Count ; i++ ) {
                        string fileName = i_textBoxFileNames[i];

                        // 対象の表示されてる一覧に存在しているファイル判定する
                        bool isExist = false;
                        if ( LogicViewModel.Agent.Browser.Status.FileListItems != null ) {
                            foreach ( var dtViewItemInfo in LogicViewModel.Agent.Browser.Status.FileListItems ) {
                                if ( fileName.Equals( dtViewItemInfo.FileLeafName, StringComparison.OrdinalIgnoreCase ) ) {
                                    isExist = true;
                                    break;
                                }
                            }
                        }
                        if ( !isExist ) { 
                            // 存在しない場合は拡張子倍付
                            fileName = CDtBrowserFileUtility.GetAppendExtensionFileName( fileName, fileType );
                        }

                        // 生成したファイル名を追加する
                        appendFileNames.Add( fileName );
                    }
                }
            }
            else if ( DtBrowserType.CommonDialogSave.Equals( Type ) ) {
                // Save mode passes the whole list to CDtBrowserFileUtility.AppendExtension, which
                // writes into appendFileNames. Other browser types return an empty list.
                CDtBrowserFileUtility.AppendExtension( i_textBoxFileNames, fileType, appendFileNames );
            }

            return appendFileNames;
        }

        /// <summary>
        /// 選択場所を確認して、選択場所のフルパスを取得する。
        /// </summary>
        /// <param name="i_textBoxFileNames">ファイル名テキスト欄に書かれているファイル名のリスト</param>
        /// <param name="o_selectedFullPaths">ファイル名テキスト欄に書かれているファイルのフルパスのリスト</param>
        /// <returns>選択場所を確認できた場合にtrue</returns>
        private bool checkSelectedFiles( Collection<string> i_textBoxFileNames, ref Collection<string> o_selectedFullPaths )
        {
            try {
                // The extended names are first checked against the selected file type. A mismatch
                // produces the same not-found message as an absent file, with tail "011".
                CDtFileTypeData fileType = FileTypeList[FileTypeSelectedIndex];
                if ( !CDtCommonDialogConstants.CheckSelectedFileTypes( i_textBoxFileNames, fileType ) ) {
                    // 選択した場所にファイルが無いので終了する
                    throw new CDtViewItemNotFoundException( "アイテムが存在しません。" );
                }

                // After the type check, Open requires every name to be listed, while Save needs
                // only a target folder; other types return false.
                if ( DtBrowserType.CommonDialogOpen.Equals( Type ) ) {
                    return checkSelectedFilesOpen( i_textBoxFileNames, ref o_selectedFullPaths );
                } else if ( DtBrowserType.CommonDialogSave.Equals( Type ) ) {
                    return checkSelectedFilesSave( i_textBoxFileNames, ref o_selectedFullPaths );
                }
            } catch ( CDtViewItemNotFoundException ) {
                string code = CDtBrowserUtility.CreateBrowserLibErrorCode( CDtBrowserLibUtility.ConvertBrowserTypeToClassId( Type ), "011" );
                CDtBrowserMessageBoxHelper.ShowMessageBox( CDtBrowserMessageBoxHelper.GetMessageData( "MG_KTD_0001", ExecuteFileName, code ) );
                return false;
            }

            return false;
        }

        /// <summary>
        /// 選択場所(Open)を確認して、選択場所のフルパスを取得する。
        /// </summary>
        /// <param name="i_textBoxFileNames">ファイル名テキスト欄に書かれているファイル名のリスト</param>
        /// <param name="o_selectedFullPaths">ファイル名テキスト欄に書かれているファイルのフルパスのリスト</param>
        /// <returns>選択場所を確認できた場合にtrue</returns>
        private bool checkSelectedFilesOpen( Collection<string> i_textBoxFileNames, ref Collection<string> o_selectedFullPaths )
        {
            try {
                // An empty or null file list means nothing can be opened, so control falls through
                // to the not-found exception.
                if ( LogicViewModel.Agent.Browser.Status.FileListItems != null &&
                    LogicViewModel.Agent.Browser.Status.FileListItems.Count > 0 ) {
                    // 選択したファイルすべてが存在することを確認する
                    foreach ( string name in i_textBoxFileNames ) {
                        bool isExist = false;
                        foreach ( var dtViewItemInfo in LogicViewModel.Agent.Browser.Status.FileListItems ) {
                            // Names match ignoring case, and the listed item's address, not the
                            // typed text, becomes the full path.
                            if ( name.Equals( dtViewItemInfo.FileLeafName, StringComparison.OrdinalIgnoreCase ) ) {
                                isExist = true;
                                o_selectedFullPaths.Add( dtViewItemInfo.Address );

                                // ファイル名(開く)ボックスに文字列を入れる
                                string fileName = name;
                                // In multi-select the names are left as typed. In single select
                                // the matched name is written to FileName and, when the box is
                                // enabled, to DisplayFileName.
                                if ( MultiSelect ) {
                                    break;
                                }
                                FileName = fileName;

                                if ( IsFileNameTextBoxEnabled ) {
                                    DisplayFileName = fileName;
                                }

                                break;
                            }
                        }

                        // One absent name fails the whole selection. For example, names a.pdf and
                        // b.pdf with only a.pdf listed raise not-found on b.pdf.
                        if ( !isExist ) {
                            // 選択したファイルが存在しない場所が確認されたので終了する
                            throw new CDtViewItemNotFoundException( "アイテムが存在しません。" );
                        }

                        // In single select the first resolved path ends the loop, so any further
                        // typed names are not checked.
                        if ( !MultiSelect && 0 < o_selectedFullPaths.Count ) {
                            // 複数選択を不許可で、パスが獲得できた場合にはそれ以降の選択を予め抜け出しを行って迅速化する。
                            break;
                        }
                    }
                    return true;
                }

                throw new CDtViewItemNotFoundException( "アイテムが存在しません。" );
            }
            catch ( CDtViewItemNotFoundException ) {
                // This message uses a fixed class id string and tail "021", unlike
                // checkSelectedFiles, which derives the class id from the browser type.
                string code = CDtBrowserUtility.CreateBrowserLibErrorCode( "11", "021" );
                CDtBrowserMessageBoxHelper.ShowMessageBox( CDtBrowserMessageBoxHelper.GetMessageData( "MG_KTD_0001", ExecuteFileName, code ) );
                return false;
            }
        }

        /// <summary>
        /// 選択場所(Save)を確認して、選択場所のフルパスを取得する。
        /// </summary>
        /// <param name="i_textBoxFileNames">ファイル名テキスト欄に書かれているファイル名のリスト</param>
        /// <param name="o_selectedFullPaths">ファイル名テキスト欄に書かれているファイルのフルパスのリスト</param>
        /// <returns>選択場所を確認できた場合にtrue</returns>
        private bool checkSelectedFilesSave( Collection<string> i_textBoxFileNames, ref Collection<string> o_selectedFullPaths )
        {
            // With no names there is nothing to save, so this returns false without showing a
            // message.
            if ( i_textBoxFileNames == null || i_textBoxFileNames.Count < 1 ) {
                return false;
            }

            // [ファイル名(N)] 上書き保存確認を出すかどうかに対応する作業
            string targetFileName = i_textBoxFileNames[0];  // 大文字、小文字含めて指定したファイルのアップロードを行いたい

            // Only the first name is used. If the list holds a file with that name ignoring case,
            // the existing spelling is adopted; for example, typing "REPORT.pdf" with "Report.pdf"
            // listed gives a path ending in Report.pdf.
            if ( LogicViewModel.Agent.Browser.Status.FileListItems != null &&
                LogicViewModel.Agent.Browser.Status.FileListItems.Count > 0 ) {
                foreach ( var dtViewItemInfo in LogicViewModel.Agent.Browser.Status.FileListItems ) {
                    if ( (!String.IsNullOrEmpty( dtViewItemInfo.FileLeafName )) && targetFileName.Equals( dtViewItemInfo.FileLeafName, StringComparison.OrdinalIgnoreCase ) ) {
                        // 大文字と小文字は関係なしで上書き判定を行い、既存ファイルの名前を使用する
                        targetFileName = dtViewItemInfo.FileLeafName;
                        break;
                    }
                }
            }

            // The path is the selected navigation node's address, passed through ConcatSeparator,
            // followed by the name. Without a selected node, Save fails and the name fields are
            // left unchanged.
            var nav = LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;
            if ( nav != null ) {
                string path = CDtBrowserPathUtility.ConcatSeparator( nav.ViewItem.Address ) + targetFileName;
                o_selectedFullPaths.Add( path );

                // The adopted spelling is written back, so the box shows the name that is actually
                // used.
                FileName = targetFileName;
                if ( IsFileNameTextBoxEnabled ) {
                    DisplayFileName = targetFileName;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// ワーカーの実行終了処理
        /// </summary>
        /// <param name="i_resultData">ワーカーが出力した結果</param>
        private void workerRunWorkerCompletedEventHandler( CDtResultData i_resultData )
        {
            try {
                CDtDefines.Logger.LogLocalFunctionStart( GetType().Name + "." + CIwLogger.GetMethodName( "workerRunWorkerCompletedEventHandler" ) );

                CDtResultData resultData = i_resultData;

                // Only a Success result records anything and closes the dialog; any other result
                // leaves the window open with nothing changed here.
                if ( DtResultType.Success.Equals( resultData.Result ) ) {
                    // Detail data is read as a list of objects: first the result path, second the
                    // overwrite flag, third, when present, the category upload properties. Other
                    // shapes or counts record nothing but still close with OK.
                    Collection<Object> insertedFileInfo = resultData.DetailData as Collection<Object>;
                    if ( insertedFileInfo != null && insertedFileInfo.Count == 2 ) {
                        DirectPaths.Add( insertedFileInfo[0] as string );
                        m_canFileOverwrite = insertedFileInfo[1] as bool?;
                    }
                    if ( insertedFileInfo != null && insertedFileInfo.Count == 3 ) {
                        DirectPaths.Add( insertedFileInfo[0] as string );
                        m_canFileOverwrite = insertedFileInfo[1] as bool?;
                        m_catetoryUploadPropertyList = insertedFileInfo[2] as IList<CDtItemProperty>;
                    }
                    // A four-element result is read like a three-element one; the fourth element
                    // is not used here.
                    if ( insertedFileInfo != null && insertedFileInfo.Count == 4 ) {
                        DirectPaths.Add( insertedFileInfo[0] as string );
                        m_canFileOverwrite = insertedFileInfo[1] as bool?;
                        m_catetoryUploadPropertyList = insertedFileInfo[2] as IList<CDtItemProperty>;
                    }

                    // Closing goes through RequestClosingCommand, so CloseView subscribers receive
                    // the OK result.
                    RequestClosingCommand.Execute( DtBrowserDialogResult.OK );
                }
            } finally {
                CDtDefines.Logger.LogLocalFunctionEnd( GetType().Name + "." + CIwLogger.GetMethodName( "workerRunWorkerCompletedEventHandler" ) );
            }
        }

        /// <summary>
        /// ExecuteItemCommandの実行可否
        /// </summary>
        /// <param name="param">選択場所</param>
        /// <returns>実行可能の場合にtrue</returns>
        private bool canExecuteItem( object param )
        {
            // Only Open and Save dialogs can confirm, and each only while the publisher reports
            // its handler as runnable.
            if ( DtBrowserType.CommonDialogOpen.Equals( Type ) ) {
                return CommandPublisher.CanExecute( DtCommandId.RunCommonDialogOpenHandler );
            }

            return DtBrowserType.CommonDialogSave.Equals( Type ) && CommandPublisher.CanExecute( DtCommandId.RunCommonDialogSaveHandler );
        }
        #endregion 実行コマンド

        #region Loadedコマンド

        /// <summary>
        /// Loadedコマンド
        /// </summary>
        public ICommand LoadedCommand {
            get {
                if ( m_loadedCommand == null ) {
                    // The method group is passed directly, so each execution of this command runs
                    // initializeToolBar.
                    m_loadedCommand = new CDtRelayCommand( loadedExecute );
                }
                return m_loadedCommand;
            }
        }

        /// <summary>
        /// Loadedコマンドの実行
        /// </summary>
        /// <param name="param">実行場所</param>
        private void loadedExecute( object param )
        {
            // Toolbars are built only after the window has loaded. Until then, both toolbar view
            // models are null, which is why Dispose checks them for null.
            initializeToolBar();
        }
        #endregion Loadedコマンド

        #region ContentRenderedコマンド

        /// <summary>
        /// ContentRenderedコマンド
        /// </summary>
        public ICommand ContentRenderedCommand {
            get {
                if ( m_contentRenderedCommand == null ) {
                    m_contentRenderedCommand = new CDtRelayCommand( x=> contentRenderedExecute( x ) );
                }
                return m_contentRenderedCommand;
            }
        }

        /// <summary>
        /// ContentRenderedコマンドの実行
        /// </summary>
        /// <param name="param">実行場所</param>
        private void contentRenderedExecute( object param )
        {
            // CurrentAddress is set before FileBrowserContentRendered runs, so initialization starts from
            // the initial directory.
            Status.CurrentAddress = InitialDirectory;

            // 設定情報読み込みが完了した後に
            // 初期化処理
            CDtLibraryFileData fileData = new CDtLibraryFileData();
            // The file data carries the initial directory as its single location and
            // SelectedRootDirectoryPath as root. At this point that root is the stored value
            // unless a navigation node is already selected.
            fileData.Locations.Add( InitialDirectory );
            fileData.RootLocation = SelectedRootDirectoryPath;

            // ファイル拡張子と拡張子コンボボックスが失ワレテル事に対応
            selectionChangedAppendExtension( null );

            // Before this command, the name was aligned with the selected filter by passing a null
            // event, which requires FileTypeSelectedIndex to be inside FileTypeList at render
            // time.
            CommandPublisher.Execute( DtCommandId.FileBrowserContentRendered, fileData );
        }
        #endregion ContentRenderedコマンド

        #region RequestClosingコマンド

        /// <summary>
        /// RequestClosingコマンド
        /// </summary>
        public override ICommand RequestClosingCommand
        {
            get {
                if ( m_requestClosingCommand == null ) {
                    // Created once. The parameter must be a DtBrowserDialogResult, because
                    // requestClosing casts it directly.
                    m_requestClosingCommand = new CDtRelayCommand( x=> requestClosing( x ) );
                }

                return m_requestClosingCommand;
            }
        }

        /// <summary>
        /// RequestClosingコマンドの実行
        /// </summary>
        /// <param name="param">実行場所</param>
        private void requestClosing( object param )
        {
            // With no CloseView subscriber the request is ignored. The cast throws
            // InvalidCastException for any other parameter type.
            if ( CloseView != null ) {
                CDtCloseEventArgs args = new CDtCloseEventArgs();
                args.DialogResult = (DtBrowserDialogResult)param;
                CloseView( this, args );
            }
        }

        /// <summary>
        /// Raised by requestClosing with the dialog result. It is internal, so only code in this
        /// assembly can subscribe to close requests.
        /// </summary>
        internal event EventHandler<CDtCloseEventArgs> CloseView;
        #endregion RequestClosingコマンド

        #region CancelCommandコマンド

        /// <summary>
        /// CancelCommandコマンド
        /// </summary>
        public ICommand CancelCommand {
            get {
                if ( m_cancelCommand == null ) {
                    m_cancelCommand = new CDtRelayCommand( x => cancelExecute( x ) );
                }
                return m_cancelCommand;
            }
        }

        /// <summary>
        /// CancelCommandコマンドの実行
        /// </summary>
        /// <param name="param">実行場所</param>
        private void cancelExecute( object param )
        {
            // Cancel reuses the closing path with a Cancel result, so listeners handle both
            // outcomes through the same event.
            RequestClosingCommand.Execute( DtBrowserDialogResult.Cancel );
        }
        #endregion // CancelCommandコマンド

        /// <summary>
        /// FileTypeSelectionChangedCommandコマンド
        /// </summary>
        public ICommand FileTypeSelectionChangedCommand {
            get {
                if ( m_fileTypeSelectionChangedCommand == null ) {
                    m_fileTypeSelectionChangedCommand = new CDtRelayCommand( x => fileTypeSelectionChangedExecute( x ) );
                }
                return m_fileTypeSelectionChangedCommand;
            }
        }

        /// <summary>
        /// FileTypeSelectionChangedCommandコマンドの実行
        /// </summary>
        /// <param name="param">実行場所</param>
        private void fileTypeSelectionChangedExecute( object param )
        {
            // Only Save mode rewrites the name's extension when the filter changes; in both modes
            // the export range is cleared. The combo's trigger (MVVM toolkit) hands the event's
            // arguments wrapped in CDtTriggerActionCommandArgs. Rebuilding the file type list
            // clears the selection first (index -1), which leaves no filter to append.
            if ( DtBrowserType.CommonDialogSave.Equals( Type ) && 0 <= FileTypeSelectedIndex ) {
                selectionChangedAppendExtension( CDtUIViewModelUtility.GetEventArgs<SelectionChangedEventArgs>( param ) );
            }

            // 出力範囲を初期化
            CommandPublisher.Execute( DtCommandId.ClearExportRange );
        }

        /// <summary>
        /// 拡張子の付加
        /// </summary>
        /// <param name="e">選択変更イベント</param>
        private void selectionChangedAppendExtension( SelectionChangedEventArgs e )
        {
            // The new name is computed from the event, the current name and the selected file
            // type; a null event, as passed on render, is handed through unchanged.
            string newFileName = CDtBrowserFileUtility.GetFileNameSelectionChanged( e, ExecuteFileName, FileTypeList[FileTypeSelectedIndex] );

            // FileType貼り付けが原因で変更が繰り返し行ハレルコトを嫌う為
            if ( !DisplayFileName.Equals( newFileName, StringComparison.OrdinalIgnoreCase ) ) {
                // Only a change that ignores case is written, so replacing "Report.PDF" with
                // "report.pdf" does not rewrite the names.
                FileName = newFileName;

                if ( IsFileNameTextBoxEnabled ) {
                    DisplayFileName = newFileName;
                }
            }

            // Always raised, because changing the filter can change whether the detail settings
            // button appears.
            NotifyPropertyChanged( "IsVisibleDetailSetting" );
        }

        #region Closingコマンド

        /// <summary>
        /// Closingコマンド
        /// </summary>
        /// <remarks>Closingイベントはプロセスがクローズ処理に移行する直前に発生し、キャンセル可能</remarks>
        public ICommand ClosingCommand {
            get {
                if ( m_closingCommand == null ) {
                    m_closingCommand = new CDtRelayCommand( x=> executeClosing( x ) );
                }
                return m_closingCommand;
            }
        }

        /// <summary>
        /// Closingコマンドの実行
        /// </summary>
        /// <param name="param">実行場所</param>
        private void executeClosing( object param )
        {
            // When the window command returns false, closing is cancelled, but only if the
            // parameter carries a CancelEventArgs (the window's Closing trigger hands it wrapped in
            // CDtTriggerActionCommandArgs).
            var e = CDtUIViewModelUtility.GetEventArgs<System.ComponentModel.CancelEventArgs>( param );
            // The publisher's boolean answer decides the outcome: false cancels closing, but only
            // when event arguments were found.
            if ( !CommandPublisher.Execute( DtCommandId.FileBrowserClosing, e ) ) {
                if ( e != null ) {
                    e.Cancel = true;
                }
            }
        }
        #endregion Closingコマンド

        #region Closedコマンド

        /// <summary>
        /// Closedコマンド
        /// </summary>
        /// <remarks>Closedイベントはプロセスがクローズされた時に発生</remarks>
        public ICommand ClosedCommand {
            get {
                if ( m_closedCommand == null ) {
                    m_closedCommand = new CDtRelayCommand( x => executeClosed( x ) );
                }
                return m_closedCommand;
            }
        }

        /// <summary>
        /// Closedコマンドの実行
        /// </summary>
        /// <param name="param">実行場所</param>
        private void executeClosed( object param )
        {
            // 出力範囲を対応対象かどうか初期化
            if ( IsSupportedExportRange && CurrentOutputRangeMode == DtOutputRangeMode.DtAll ) {
                // Range text is cleared only when the dialog supports ranges and the All mode is
                // chosen; any other chosen range keeps its text after closing.
                ExportRange = String.Empty;
            }

            // The window's closed parameter is forwarded unchanged to the publisher.
            CommandPublisher.Execute( DtCommandId.FileBrowserClosed, param );
        }
        #endregion Closedコマンド

        #region DetailSettingCommandコマンド

        /// <summary>
        /// DetailSettingCommandコマンド
        /// </summary>
        public ICommand DetailSettingCommand {
            get {
                if ( m_detailSettingCommand == null ) {
                    // Can-execute follows IsVisibleDetailSetting, so the command is unavailable
                    // whenever the button would be hidden.
                    m_detailSettingCommand = new CDtRelayCommand( x =>executeDetailSetting( x ), x => canExecuteDetailSetting( x ) );
                }
                return m_detailSettingCommand;
            }
        }

        /// <summary>
        /// DetailSettingCommandコマンドの実行
        /// </summary>
        /// <param name="param">実行場所</param>
        private void executeDetailSetting( object param )
        {
            // The export type selects which detail dialog opens. Each dialog does nothing if the
            // stored settings object is not of its matching type.
            switch ( ExportType ) {
            case DtDetailSettingsControlType.Pdf:
                showPdfSettingDialog();
                break;
            case DtDetailSettingsControlType.Office:
                showOOXmlSettingDialog();
                break;
            case DtDetailSettingsControlType.Tiff:
                showTiffSettingDialog();
                break;
            case DtDetailSettingsControlType.Jpeg:
                showJpegSettingDialog();
                break;
            // None, and any kind not listed, only log an error; canExecuteDetailSetting already
            // blocks None.
            default:
                // それ以外の場合
                CDtDefines.Logger.LogError( "予期しないExportType指定" );
                break;
            }
        }
        
        /// <summary>
        /// DetailSettingCommandコマンドの実行可否
        /// </summary>
        /// <param name="param">実行場所</param>
        /// <returns>実行可能の場合にtrue</returns>
        private bool canExecuteDetailSetting( object param )
        {
            return IsVisibleDetailSetting;
        }

        /// <summary>
        /// PDF詳細設定ダイアログを表示する
        /// </summary>
        private void showPdfSettingDialog()
        {
            CDtPdfSettingsData pdfSettingsData = DetailSettingsData as CDtPdfSettingsData;
            if ( pdfSettingsData != null ) {
                // The PDF dialog receives the stored settings object itself, its setting type, and
                // the flag for whether encryption may be offered.
                var dialog = new CDtPdfSettingDialog( OwnerWindow, pdfSettingsData, pdfSettingsData.SettingType, CanEncryptOperation );

                var result = dialog.ShowDialog();
                // Only an explicit true result stores the dialog's settings and marks detail
                // settings as done; closing or cancelling keeps the previous object in its slot.
                if ( result.HasValue && result.Value == true ) {
                    m_isExecutedDetailSetting = true;
                    DetailSettingsData = dialog.PdfSettingsData;
                }
            }
        }

        /// <summary>
        /// OOXML詳細設定ダイアログを表示する
        /// </summary>
        private void showOOXmlSettingDialog()
        {
            // The OOXML dialog likewise receives the stored object rather than a Clone() result.
            CDtOOXmlSettingsData ooxmlSettingsData = DetailSettingsData as CDtOOXmlSettingsData;
            if ( ooxmlSettingsData != null ) {
                // OOXML詳細設定ダイアログ
                var dialog = new CDtOOXmlSettingDialog(
                    OwnerWindow,
                    ooxmlSettingsData );
                var result = dialog.ShowDialog();
                if ( result.HasValue && result.Value == true ) {
                    m_isExecutedDetailSetting = true;
                    DetailSettingsData = dialog.OOXmlSettingsData;
                }
            }
        }

        /// <summary>
        /// JPEG詳細設定ダイアログを表示する
        /// </summary>
        private void showJpegSettingDialog()
        {
            CDtJpegSettingsData jpegSettingsData = DetailSettingsData as CDtJpegSettingsData;
            if ( jpegSettingsData != null ) {
                // JPEG詳細設定ダイアログ
                var dialog = new CDtJpegSettingDialog(
                    OwnerWindow,
                    jpegSettingsData.Clone() as CDtJpegSettingsData );

                // JPEG receives a Clone() result, so a cancelled dialog leaves the stored settings
                // object as it was.
                var result = dialog.ShowDialog();
                if ( result.HasValue && result.Value == true ) {
                    m_isExecutedDetailSetting = true;
                    DetailSettingsData = dialog.JpegSettingsData;
                }
            }
        }

        /// <summary>
        /// TIFF詳細設定ダイアログを表示する
        /// </summary>
        private void showTiffSettingDialog()
        {
            CDtTiffSettingsData tiffSessingsData = DetailSettingsData as CDtTiffSettingsData;
            if ( tiffSessingsData != null ) {
                // TIFF詳細設定ダイアログ
                var dialog = new CDtTiffSettingDialog( OwnerWindow, tiffSessingsData.Clone() as CDtTiffSettingsData );

                // TIFF follows the JPEG pattern: a Clone() result goes in, and only OK puts the
                // dialog's data into the current slot through the private setter.
                var result = dialog.ShowDialog();
                if ( result.HasValue && result.Value == true ) {
                    m_isExecutedDetailSetting = true;
                    DetailSettingsData = dialog.TiffSettingData;
                }
            }
        }

        #endregion DetailSettingCommandコマンド
        #endregion 各機能に対応するコマンド
        #region イベント実装

        /// <summary>
        ///  コモンダイアログの<see cref="CDtWindowViewModelBase.Status"/>からデータを引き出す場合等
        /// に使用するイベント実装メソッド
        /// </summary>
        /// <param name="sender">呼び出し元</param>
        /// <param name="e">プロパティ変更イベント</param>
        private void fileDialogPropertyChanged( object sender, System.ComponentModel.PropertyChangedEventArgs e )
        {
            // Reacts to two Status properties only; any other property change is ignored.
            if ( e.PropertyName == "SelectedFileListItems" ) {
                if ( Status.SelectedFileListItems != null &&
                    Status.SelectedFileListItems.Count != 0 ) {
                    // A single selected folder keeps the previous name, so picking a folder does
                    // not replace a file name already chosen.
                    if ( Status.SelectedFileListItems.Count == 1 ) {
                        // ファイル名(N)で、現在開いている親フォルダを参照しないように、ファイルタイプがFolder場合は前のディレクトリを記憶し続けるように変更
                        if ( DtFileType.File.Equals( Status.SelectedFileListItems[0].ViewItemType ) ) {
                            m_fileName = Status.SelectedFileListItems[0].FileLeafName;
                        }
                    } else if ( Status.SelectedFileListItems.Count > 1 ) {
                        // Several selected files are joined as quoted names, each followed by a
                        // space; for example, a.pdf and b.pdf become "a.pdf" "b.pdf" with a
                        // trailing space. If no selected item is a file, the previous name stays.
                        StringBuilder selectedFiles = new StringBuilder();
                        bool change = false;    // 変更が行われたら表示を行う

                        //選択したファイルのファイル名をすべて取ってくる
                        foreach ( IDtViewItemInfo file in Status.SelectedFileListItems ) {
                            if ( DtFileType.File.Equals( file.ViewItemType ) ) {
                                selectedFiles.Append( "\"" + file.FileLeafName + "\" " );
                                change = true;
                            }
                        }
                        // 変更があった場合のみ
                        if ( change ) {
                            m_fileName = selectedFiles.ToString();
                        }
                    }
                }

                // The fields are written directly, bypassing the setters, and both notifications
                // are raised every time, even when nothing changed. With the box disabled, the
                // display stays empty.
                if ( IsFileNameTextBoxEnabled ) {
                    m_displayFileName = m_fileName;
                } else {
                    m_displayFileName = String.Empty;
                }
                NotifyPropertyChanged( "FileName" );
                NotifyPropertyChanged( "DisplayFileName" );
            }
            else if ( e.PropertyName == "SelectedNavigationNode" ) {
                // 用途：Openの場合にアドレスバーが「ライブラリ」の場合にはファイル名の入力を無効化にする
                if ( DtBrowserType.CommonDialogOpen.Equals( Type ) ) {
                    // Only Open dialogs react. A navigation root of library file info disables
                    // name entry, and any other root, or none, enables it. The setter clears both
                    // names whenever the state actually changes.
                    if ( Status.SelectedNavigationNode != null &&
                        Status.SelectedNavigationNode.RootNode != null &&
                        Status.SelectedNavigationNode.RootNode.ViewItem != null ) {
                        if ( Status.SelectedNavigationNode.RootNode.ViewItem.ViewItemInfoType.Equals( DtViewItemInfoType.LibraryFileInfo ) ) {
                            IsFileNameTextBoxEnabled = false;
                        } else {
                            IsFileNameTextBoxEnabled = true;
                        }
                    } else {
                        IsFileNameTextBoxEnabled = true;
                    }
                    // Raised here because the property's setter does not raise it.
                    NotifyPropertyChanged( "IsFileNameTextBoxEnabled" );
                }
            }
        }
        #endregion // イベント実装
        #region Disposeパターン

        /// <summary>
        /// リソースの解放
        /// </summary>
        /// <param name="i_disposing">正常終了の場合にtrue</param>
        protected override void Dispose( bool i_disposing )
        {
            // Managed cleanup runs only when disposing; the base class is called in both cases.
            if ( i_disposing ) {
                // ブラウザの状態変更イベントの解除処理
                Status.PropertyChanged -= fileDialogPropertyChanged;

                // The Status handler is removed first, so later Status changes no longer reach
                // this object while its children are disposed. Each child is checked for null; the
                // toolbars are still null when Loaded never ran.
                if ( m_propertyPaneViewModel != null ) {
                    m_propertyPaneViewModel.Dispose();
                }

                if ( m_addressBarViewModel != null ) {
                    m_addressBarViewModel.Dispose();
                }

                if ( m_fileListViewModel != null ) {
                    m_fileListViewModel.Dispose();
                }

                if ( m_navigationViewModel != null ) {
                    m_navigationViewModel.Dispose();
                }

                if ( m_normalToolBarViewModel != null ) {
                    m_normalToolBarViewModel.Dispose();
                }

                if ( m_staticToolBarViewModel != null ) {
                    m_staticToolBarViewModel.Dispose();
                }
            }

            // The base class is disposed last, after all child view models have been released.
            base.Dispose( i_disposing );
        }
        #endregion // Disposeパターン
    }
}
