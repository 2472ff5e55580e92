/*
 * Drives the search window: it builds the pane view models, loads and saves the window's size,
 * position and pane layout in a per-user XML file, and exposes the window-event and toolbar
 * commands the view binds to. The constructor registers the window with the logic view model's
 * agents, wires bindings and event handlers, and publishes the initial command with the incoming
 * condition. contentRenderedExecute then builds both toolbars from XML definitions, restores the
 * pin state and sets IsContentRendered, which Show and the preview-width setter wait for before
 * publishing anything. Most actions are passed to CommandPublisher by command ID, while shared
 * Status values such as IsSearching, IsEasyMode and IsClosing decide what the commands may do.
 * Closing saves settings and lets the published close command veto the close; Closed unregisters
 * the agent, and Dispose detaches the status handlers and disposes the child view models.
 */
using System;
using System.IO;
using System.Xml;
using System.Windows;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Input;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Globalization;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.ViewModel.UI;
using Selnevel.elroVo.Browser.View;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Dialog {

    /// <summary>
    /// elroVo DMS Center Application の検索ウィンドウに対する ViewModel です。
    /// </summary>
    public class CDtSearchWindowViewModel : CDtWindowViewModelBase {
        #region File Fields
        /// <summary>ナビゲーションペインの ViewModel を格納するフィールドです。</summary>
        private CDtNavigationViewModel m_navigationViewModel;
        /// <summary>ファイルリストペインの ViewModel を格納するフィールドです。</summary>
        private CDtFileListViewModel m_fileListViewModel;
        /// <summary>検索ペインの ViewModel を格納するフィールドです。</summary>
        private CDtSearchPaneViewModel m_searchPaneViewModel;
        /// <summary>プレビューペインの ViewModel を格納するフィールドです。</summary>
        private CDtPreviewPaneViewModel m_previewPaneViewModel;
        /// <summary>ステータスバーの ViewModel を格納するフィールドです。</summary>
        private CDtStatusBarViewModel m_statusBarViewModel;
        /// <summary>検索画面用ツールバーの ViewModel を格納するフィールドです。</summary>
        private CDtToolBarViewModel m_searchToolBarViewModel;
        /// <summary>表示切替用ツールバーの ViewModel を格納するフィールドです。</summary>
        private CDtToolBarViewModel m_switchDisplayToolBarViewModel;
        /// <summary>検索実行後の追加エリアの表示可否を格納するフィールドです。</summary>
        private Visibility m_afterSearchCtrlVisibility = Visibility.Hidden;
        /// <summary>プレビュー枠の幅を格納するフィールドです。</summary>
        private GridLength m_previewPaneWidth;
        /// <summary>検索条件ピン状態を格納するフィールドです。</summary>
        private bool m_isSearchPin;
        /// <summary>ウインドウロード完了時に実行するコマンドを格納するフィールドです。</summary>
        private ICommand m_contentRenderedCommand;
        /// <summary>Closing イベント発生時に実行するコマンドを格納するフィールドです。</summary>
        private ICommand m_closingCommand;
        /// <summary>Closed イベント発生時に実行するコマンドを格納するフィールドです。</summary>
        private ICommand m_closedCommand;
        /// <summary>Activated イベント発生時に実行するコマンドを格納するフィールドです。</summary>
        private ICommand m_activatedCommand;
        /// <summary>Deactivated イベント発生時に実行するコマンドを格納するフィールドです。</summary>
        private ICommand m_deactivatedCommand;
        /// <summary>RequestClosing イベント発生時に実行するコマンドを格納するフィールドです。</summary>
        private ICommand m_requestClosingCommand;
        /// <summary>検索条件表示メニュー▼から検索条件を実行する際に実行するコマンドを格納するフィールドです。</summary>
        private ICommand m_searchConditionExecuteCommand;
        /// <summary>検索画面を詳細検索モードにに切り替えるコマンドを格納するフィールドです。</summary>
        private ICommand m_detailSearchModeCommand;
        /// <summary>検索画面を簡単検索モードに切り替えるコマンドを格納するフィールドです。</summary>
        private ICommand m_easySearchModeCommand;
        /// <summary>簡単検索条件の表示を切り替えるコマンドを格納するフィールドです。</summary>
        private ICommand m_searchConditionsShowCommand;
        /// <summary>検索条件保存の▼ボタンのコマンドを格納するフィールドです。</summary>
        private ICommand m_searchConditionAddButtonCommand;
        /// <summary>検索条件を保存するコマンドを格納するフィールドです。</summary>
        private ICommand m_searchConditionAddCommand;
        /// <summary>検索条件を開くコマンドを格納するフィールドです。</summary>
        private ICommand m_searchConditionsSetCommand;
        /// <summary>Obejct に対するリソースの解放が必要かを指示するフラグです。</summary>
        private bool m_disposed = false;
        #endregion

        #region Public Constructors
        /// <summary>
        /// データを設定せずにコンストラクタです。
        /// </summary>
        /// <param name="i_window">ウィンドウ</param>
        /// <param name="i_logic">ロジック ViewModel</param>
        /// <param name="i_conditionData">DtSearchConditionData オブジェクト</param>
        public CDtSearchWindowViewModel(Window i_window, CDtLogicViewModel i_logic,
            CDtSearchConditionData i_conditionData)
            : base(DtBrowserType.Search) {
            try {
                // Start and end are logged around the whole constructor; the finally block logs
                // the end even when an exception leaves the constructor early.
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
                if (i_logic == null) {
                    // A null logic view model is rejected before anything is registered, because
                    // the owner, the agent table and the command publisher are all reached through
                    // it.
                    throw new ArgumentNullException("i_logic", "i_logic argument is null.");
                }
                LogicViewModel = i_logic;

                // オーナー情報設定
                OwnerViewModel = i_logic.Agent.Browser;
                // This view model is added to the owner browser's OwnedViewModels list here, and
                // closedExecute removes it again when the window has closed.
                OwnerViewModel.OwnedViewModels.Add(this);

                // 子 ViewModel のインスタンスを生成
                m_navigationViewModel = new CDtNavigationViewModel(this);
                // The child pane view models receive this instance and are created before the
                // search status is initialized and before the bindings are set up.
                m_fileListViewModel = new CDtFileListViewModel(this);
                m_searchPaneViewModel = new CDtSearchPaneViewModel(this);
                m_previewPaneViewModel = new CDtPreviewPaneViewModel(this);
                m_statusBarViewModel = new CDtStatusBarViewModel(this);
                // The condition's location type and index-search flag are copied in after
                // Initialize has run; with a null condition both keep whatever Initialize left in
                // place.
                Status.SearchViewModel.Initialize(DtBrowserType.Search);
                if (i_conditionData != null) {
                    Status.SearchViewModel.SearchLocationType = i_conditionData.SearchLocationType;
                    Status.SearchViewModel.CanIndexSearchEasyMode = i_conditionData.CanIndexSearchEasyMode;
                }

                // オーナー側の UI エージェントにこのクライアントの情報を登録
                LogicViewModel.Agents.Add(DtBrowserType.Search, new CDtUIAgent(this, i_window));

                // オーナー側でエージェント登録完了後にデータが配置されるので、ここでバインドをセットアップ
                initializeBinding(i_window);

                // ViewModel のイベントを登録
                Status.PropertyChanged += commonStatusPropertyChangedEventHandler;
                // Both handlers drive the visibility of the after-search area and the result
                // count, and Dispose detaches them again in the same pairing.
                Status.FileListData.PropertyChanged += fileListDataPropertyChangedEventHandler;

                // 検索画面初期化
                Status.SearchViewModel.HistoryViewModel.Initialize();
                // The condition, which may be null, is stored on the search status so that Show
                // and contentRenderedExecute can run a pending search with it; the same object is
                // then passed to DtWI_0001_0023.
                Status.SearchViewModel.ConditionData = i_conditionData;
                CommandPublisher.Execute(DtCommandId.DtWI_0001_0023, i_conditionData);
            } finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// アプリケーションの状態を取得又は設定します。
        /// </summary>
        public override DtApplicationStatus ApplicationStatus {
            // Returns the same fixed status whatever the window is doing; the setter discards any
            // assigned value, so this status cannot be changed through the property.
            get {
                return DtApplicationStatus.SearchConditionConfirm;
            }
            set {
            }
        }
        /// <summary>
        /// 画面区分を取得します。
        /// </summary>
        public override DtBrowserType Type { get { return DtBrowserType.Search; } }
        /// <summary>
        /// ナビゲーションペインの ViewModel を取得します。
        /// </summary>
        public override CDtNavigationViewModel NavigationViewModel { get { return m_navigationViewModel; } }
        /// <summary>
        /// ファイルリストペインの ViewModel を取得します。
        /// </summary>
        public override CDtFileListViewModel FileListViewModel { get { return m_fileListViewModel; } }
        /// <summary>
        /// 検索ペインの ViewModel を取得します。
        /// </summary>
        public CDtSearchPaneViewModel SearchPaneViewModel { get { return m_searchPaneViewModel; } }
        /// <summary>
        /// プレビューペインの ViewModel を取得します。
        /// </summary>
        public CDtPreviewPaneViewModel PreviewPaneViewModel { get { return m_previewPaneViewModel; } }
        /// <summary>
        /// ステータスバーの ViewModel を取得します。
        /// </summary>
        public CDtStatusBarViewModel StatusBarViewModel { get { return m_statusBarViewModel; } }
        /// <summary>
        /// 検索画面用ツールバーの ViewModel を取得します。
        /// </summary>
        public CDtToolBarViewModel SearchToolBarViewModel { get { return m_searchToolBarViewModel; } }
        /// <summary>
        /// 表示切替用ツールバーの ViewModel を取得します。
        /// </summary>
        public CDtToolBarViewModel SwitchDisplayToolBarViewModel {
            get { return m_switchDisplayToolBarViewModel; }
        }
        /// <summary>
        /// プレビュー枠の可視状態を取得又は設定します。
        /// </summary>
        public override Visibility PreviewPaneVisibility {
            get {
                // Visibility is derived from the width rather than stored: a width at or below
                // PreviewPaneMinWidth reads as Hidden and anything wider reads as Visible, so a
                // pane sitting exactly at the minimum width reports Hidden.
                return PreviewPaneWidth.Value <= PreviewPaneMinWidth ? Visibility.Hidden : Visibility.Visible;
            }
            set {
                // Assigning Hidden or Collapsed shrinks the pane to the minimum width, which the
                // getter then reports as Hidden; assigning Visible changes nothing by itself,
                // because the pane only reopens when PreviewPaneWidth is set wider, so only the
                // notification is raised.
                if (!value.Equals(Visibility.Visible)) {
                    // Visiblity.Visible 以外は設定しない
                    PreviewPaneWidth = new GridLength(PreviewPaneMinWidth);
                }
                NotifyPropertyChanged("PreviewPaneVisibility");
            }
        }
        /// <summary>
        /// プレビュー枠の幅を取得又は設定します。
        /// </summary>
        public override GridLength PreviewPaneWidth {
            get {
                return m_previewPaneWidth;
            }
            set {
                // Collapsed serves only as a no-transition marker here. It stays when the width
                // moves between two open widths (for example 300 to 400) or stays at the minimum.
                // It becomes Visible when the pane widens from exactly the minimum, and Hidden
                // when it shrinks from an open width to exactly the minimum.
                Visibility previewPaneVisibility = Visibility.Collapsed;
                if (value.Value > PreviewPaneMinWidth &&
                    m_previewPaneWidth.Value == PreviewPaneMinWidth) {
                    // プレビュー枠展開
                    previewPaneVisibility = Visibility.Visible;
                } else if (value.Value == PreviewPaneMinWidth &&
                    m_previewPaneWidth.Value > PreviewPaneMinWidth) {
                    previewPaneVisibility = Visibility.Hidden;
                }
                // The new width is stored before the visibility is applied, so the nested
                // PreviewPaneVisibility call sees the final width. On a Hidden transition that
                // call assigns the minimum again; this compares minimum with minimum, yields no
                // transition and only notifies, so the re-entry stops after one level.
                m_previewPaneWidth = value;
                if (!Visibility.Collapsed.Equals(previewPaneVisibility)) {
                    PreviewPaneVisibility = previewPaneVisibility;
                    // Preview commands are published only after the window has finished rendering,
                    // so restoring the width in LoadWindowSettingFile publishes nothing while
                    // IsContentRendered is still false.
                    if (Status.SearchViewModel.IsContentRendered) {
                        if (previewPaneVisibility == Visibility.Visible) {
                            // Opening the pane with exactly one selected item of file type
                            // publishes DtWI_0001_0069 with the selection. Any other selection
                            // (none, several, or one item of another type) publishes
                            // DtWI_0001_0070, the same command that is sent when the pane closes.
                            if (Status.SelectedFileListItems.Count == 1 &&
                                Status.SelectedFileListItems[0].ViewItemType == DtFileType.File) {
                                CommandPublisher.Execute(DtCommandId.DtWI_0001_0069, Status.SelectedFileListItems);
                            } else {
                                CommandPublisher.Execute(DtCommandId.DtWI_0001_0070, Status.SelectedFileListItems);
                            }
                        } else if (previewPaneVisibility == Visibility.Hidden) {
                            CommandPublisher.Execute(DtCommandId.DtWI_0001_0070, Status.SelectedFileListItems);
                        }
                    }
                }
                // The width notification is raised on every assignment, including ones that cause
                // no visibility transition.
                NotifyPropertyChanged("PreviewPaneWidth");
            }
        }
        /// <summary>
        /// ウィンドウ設定 XML ドキュメントを取得又は設定します。
        /// </summary>
        public override CDtWindowXmlDocumentBase WindowXmlDocument {
            get {
                // The as cast yields null when the stored document is not a
                // CDtSearchWindowXmlDocument. The setter accepts any CDtWindowXmlDocumentBase;
                // LoadWindowSettingFile is where a search-specific document is assigned.
                return base.WindowXmlDocument as CDtSearchWindowXmlDocument;
            }
            set {
                base.WindowXmlDocument = value;
            }
        }
        /// <summary>
        /// 検索実行後の追加エリアの表示可否を取得又は設定します。
        /// </summary>
        public Visibility AfterSearchCtrlVisibility {
            get {
                return m_afterSearchCtrlVisibility;
            }
            set {
                // Notifies on every assignment, even when the value is unchanged; the area is made
                // visible only by commonStatusPropertyChangedEventHandler after a finished search.
                m_afterSearchCtrlVisibility = value;
                NotifyPropertyChanged("AfterSearchCtrlVisibility");
            }
        }
        /// <summary>
        /// 検索結果件数を取得します。
        /// </summary>
        public string SearchResultNum {
            get {
                // A count of exactly one selects resource GL_SUI_0001_0015, and every other count,
                // zero included, selects GL_SUI_0001_0029. The count is then passed as the format
                // argument, so three results give the second resource formatted with 3.
                string key = Status.FileListItems.Count == 1 ? "GL_SUI_0001_0015" : "GL_SUI_0001_0029";
                return CDtBrowserLocalizeData.GetPropertyFromResourceDictionary(OwnerWindow,
                    key, Status.FileListItems.Count);
            }
        }
        /// <summary>
        /// 検索条件ピン状態を取得又は設定します。
        /// </summary>
        public bool IsSearchPin {
            get {
                return m_isSearchPin;
            }
            set {
                // ピン押下操作時
                if (!CommandPublisher.ExecuteRename()) {
                    return;
                }
                m_isSearchPin = value;
                NotifyPropertyChanged("IsSearchPin");
                // オーナーウィンドウを切り替え
                if (m_isSearchPin) {
                    // Pinning makes the owner browser's window the WPF owner of this window, so
                    // the search window stays in front of it and is minimized and closed along
                    // with it. Unpinning clears the owner again. The cast requires OwnerViewModel
                    // to implement IDtBrowserInnerViewModel.
                    OwnerWindow.Owner = ((IDtBrowserInnerViewModel)OwnerViewModel).OwnerWindow;
                } else {
                    OwnerWindow.Owner = null;
                }
            }
        }
        #endregion

        #region Public Methods

        #region ウィンドウ設定情報を読み込む
        /// <summary>
        /// ウインドウの設定情報を含んだ XML ファイルを読み込んで各プロパティに値をセットします。
        /// </summary>
        public override void LoadWindowSettingFile() {
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("LoadWindowSettingFile"));

                // The user file sits in a SearchFolder subfolder of LocalUserNeutralAppDataPath
                // and is named SearchWindow.xml. The path is built by plain concatenation, so the
                // base path must already end with a separator for the result to be valid.
                string settingsFolderPath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath +
                    "SearchFolder" + Path.DirectorySeparatorChar;
                string settingsFullPath = settingsFolderPath + "SearchWindow.xml";
                // The bundled default file is read whenever the user file is absent or fails to
                // load.
                string initializeDataFilePath = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH +
                    "DefaultSearchWindowInfo.xml";

                // ウィンドウ設定を初期化（ユーザーフォルダにウィンドウ設定ファイルが存在しない場合）
                WindowXmlDocument = new CDtSearchWindowXmlDocument();
                // A fresh search document is created first so that either file can fill it. A
                // CDtBrowserXmlLoadException from either load causes one reload from the default
                // file. An exception from that second load propagates, unless it is one of the two
                // not-found exceptions caught below.
                try {
                    // 画面ごとのウィンドウ設定ファイルが存在する場合
                    if (File.Exists(settingsFullPath)) {
                        WindowXmlDocument.SetInitialNodeData(settingsFullPath);
                    } else {
                        WindowXmlDocument.SetInitialNodeData(initializeDataFilePath);
                    }
                } catch (CDtBrowserXmlLoadException) {
                    //InvalidDataExceptionは子階層で発生しているため、
                    //CDtBrowserXmlLoadExceptionに変更
                    WindowXmlDocument.SetInitialNodeData(initializeDataFilePath);
                }

                // ウィンドウステート
                WindowState = WindowXmlDocument.WindowState;

                // ウィンドウの縦幅を設定
                WindowHeight = WindowXmlDocument.WindowHeight;

                // ウィンドウの横幅を設定
                WindowWidth = WindowXmlDocument.WindowWidth;

                // The stored position is passed through GetWindowViewPoint together with the
                // stored size before it is used, so the Left and Top actually applied can differ
                // from the values saved in the file.
                Point position = CDtUIViewModelUtility.GetWindowViewPoint(
                    WindowXmlDocument.WindowWidth, WindowXmlDocument.WindowHeight,
                    WindowXmlDocument.WindowTop, WindowXmlDocument.WindowLeft, false);

                // ウィンドウの Left 位置を設定
                WindowLeft = position.X;
                // ウィンドウの Top 位置を設定
                WindowTop = position.Y;

                // ナビゲーション枠の最大幅を設定
                NavigationPaneMaxWidth = Double.NaN;
                // The preview width is assigned before the stored visibility. The width setter
                // derives a visibility from the width change, and a stored Hidden visibility then
                // shrinks the width to PreviewPaneMinWidth. The document meanwhile still holds the
                // last open width written by SaveWindowSettingFile.
                NavigationPaneWidth = new GridLength(WindowXmlDocument.NavigationPaneWidth, GridUnitType.Pixel);

                // 詳細検索枠の最大高さを設定
                PropertyDetailSearchPaneMaxHeight = Double.NaN;
                // プレビュー枠の最大幅を設定
                PreviewPaneMaxWidth = Double.NaN;
                // プレビュー枠の幅 ※プレビュー枠Grid列定義PreviewPaneWidthに設定
                PreviewPaneWidth = new GridLength(WindowXmlDocument.PreviewPaneWidth, GridUnitType.Pixel);
                // プレビュー枠の可視状態
                PreviewPaneVisibility = WindowXmlDocument.PreviewPaneVisibility;

                // [一覧]モード
                FileListViewPaneViewType = WindowXmlDocument.FileListType;

            } catch (DirectoryNotFoundException) {
                // 何も処理を記述しない
            } catch (FileNotFoundException) {
                // 何も処理を記述しない
            } finally {
                // The end is logged even when a directory or file is missing. Because those two
                // exceptions are swallowed, every property after the failing step keeps its
                // previous value.
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("LoadWindowSettingFile"));
            }
        }
        #endregion

        #region ツールバーの作成
        /// <summary>
        /// ツールバーを設定ファイルからロードし作成します。
        /// </summary>
        /// <param name="i_path">設定ファイルのパス</param>
        /// <param name="i_relatedStatus">ステータス情報</param>
        /// <param name="i_toolBarViewModel">画面区分</param>
        private void createToolBarItem(string i_path, CDtCommonStatusViewModel i_relatedStatus,
            CDtToolBarViewModel i_toolBarViewModel) {
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("createToolBarItem"));

                XmlDocument document = new XmlDocument();
                CDtXmlFileAccess access = new CDtXmlFileAccess();
                // The XML file is loaded through CDtXmlFileAccess into the newly created
                // XmlDocument, which is passed by reference.
                access.LoadXmlFile(ref document, i_path);
                XmlNode root = document.DocumentElement;
                // A root element other than ToolBars aborts the build without adding anything, so
                // the target toolbar stays empty; the finally block still logs the end.
                if (!root.Name.Equals("ToolBars")) {
                    return;
                }
                // Only direct children of the root are examined, and the buttons are added in
                // document order. Text and comment nodes fail the XmlElement cast, and elements
                // named anything other than ToolBarItem or Separator are skipped.
                foreach (object node in root.ChildNodes) {
                    XmlElement element = node as XmlElement;
                    // ツールバーアイテムの場合
                    if (element != null && element.Name.Equals("ToolBarItem")) {
                        CDtToolBarButtonInfo buttonInfo = CDtUIViewModelUtility.CreateToolBarButtonInfo(element);
                        // ButtonKind is compared as a string. Kinds 2, 3 and 5 get extra wiring;
                        // any other kind is added with only what CreateToolBarButtonInfo read from
                        // the element.
                        if (buttonInfo.ButtonKind.Equals("2")) {
                            // トグルボタン
                            createToolBarToggleButton(buttonInfo);
                        } else if (buttonInfo.ButtonKind.Equals("3")) {
                            // 分割ボタン
                            createToolBarSplitButton(buttonInfo);
                        } else if (buttonInfo.ButtonKind.Equals("5")) {
                            // リストボタン
                            // ソース
                            Binding bindingSource = new Binding("NavigationListItems");
                            // The list items are bound one way to NavigationListItems of the
                            // status passed in. contentRenderedExecute supplies the main browser's
                            // status here, so the list follows that window's entries rather than
                            // this window's own status.
                            bindingSource.Source = i_relatedStatus;
                            // 更新モード
                            bindingSource.Mode = BindingMode.OneWay;
                            // 常に更新するか
                            bindingSource.NotifyOnSourceUpdated = true;
                            // 更新トリガー
                            bindingSource.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

                            //Command、Bindingの紐付け
                            buttonInfo.Command = SearchConditionsShowCommand;
                            // The button itself runs SearchConditionsShowCommand, and each list
                            // entry runs SearchConditionExecuteCommand. executeConditionSet and
                            // canExecuteConditionSet later find this button again through its kind
                            // and this binding.
                            buttonInfo.ListBoxItemsBinding = bindingSource;
                            buttonInfo.ListBoxItemCommand = SearchConditionExecuteCommand;
                        }
                        i_toolBarViewModel.Buttons.Add(buttonInfo);
                    } else if (element != null && element.Name.Equals("Separator")) {
                        // セパレータの場合
                        CDtToolBarButtonInfo separatorInfo = CDtUIViewModelUtility.CreateToolBarSeparatorInfo(element);
                        i_toolBarViewModel.Buttons.Add(separatorInfo);
                    }
                }
            } finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("createToolBarItem"));
            }
        }

        /// <summary>
        /// ツールバー用トグルボタンを作成します。
        /// </summary>
        /// <param name="io_toolBarButtonInfo">ツールバーボタン情報</param>
        private void createToolBarToggleButton(CDtToolBarButtonInfo io_toolBarButtonInfo) {
            // コマンド panel.detail.search.use がタグで指定されている場合
            if (DtCommandId.DtWI_0001_0029.ToString("d", CultureInfo.InvariantCulture).Equals(
                io_toolBarButtonInfo.CommandId)) {
                // 詳細検索コマンド
                // IDtWindowViewModel.CommandBindings にコマンドとその処理は設定済
                Binding bindingSource = new Binding("IsEasyMode");
                // CommandId is a string matched against the enum's numeric "d" form, so the XML
                // must hold the number. The detail-mode button is checked when IsEasyMode is false
                // because of the negation converter; the easy-mode button binds the same property
                // without it, so the two toggles show opposite states.
                bindingSource.Source = Status.SearchViewModel;
                bindingSource.Converter = new CDtBooleanNegationConverter();
                bindingSource.Mode = BindingMode.OneWay;
                io_toolBarButtonInfo.IsCheckedBinding = bindingSource;
                io_toolBarButtonInfo.Command = DetailSearchModeCommand;
                // コマンド panel.easy.search.use がタグで指定されている場合
            } else if (DtCommandId.DtWI_0001_0028.ToString("d", CultureInfo.InvariantCulture).Equals(
                io_toolBarButtonInfo.CommandId)) {
                // 簡単検索コマンド
                // IDtWindowViewModel.CommandBindings にコマンドとその処理は設定済
                Binding bindingSource = new Binding("IsEasyMode");
                // Bound one way, so clicking the toggle runs EasySearchModeCommand and the checked
                // state changes only when IsEasyMode itself changes.
                bindingSource.Source = Status.SearchViewModel;
                bindingSource.Mode = BindingMode.OneWay;
                io_toolBarButtonInfo.IsCheckedBinding = bindingSource;
                io_toolBarButtonInfo.Command = EasySearchModeCommand;
                // コマンド panel.preview.show.hide がタグで指定されている場合
            } else if (DtCommandId.DtWI_0001_0021.ToString("d", CultureInfo.InvariantCulture).Equals(
                io_toolBarButtonInfo.CommandId)) {
                // プレビュー枠表示制御コマンド(トグル動作のため、Command属性の設定はコンバーターの処理で実施)
                io_toolBarButtonInfo.IsCheckedBinding =
                    CDtBindingUtility.CreateVisibilityBinding("PreviewPaneVisibility", this);
                // The preview toggle reads its checked state through a visibility binding on this
                // view model's PreviewPaneVisibility, so it also follows changes made through
                // PreviewPaneWidth.
                io_toolBarButtonInfo.Command = PreviewPaneShowHideCommand;
                // コマンド search.pin がタグで指定されている場合
            } else if (DtCommandId.DtWI_0001_0032.ToString("d", CultureInfo.InvariantCulture).Equals(
                io_toolBarButtonInfo.CommandId)) {
                // ピン表示
                Binding bindingSource = new Binding("IsSearchPin");
                // The pin button's checked state and its image both bind IsSearchPin on this view
                // model, the image through CDtSearchPinImageSourceConverter. No Command is
                // assigned to this button here.
                bindingSource.Source = this;
                io_toolBarButtonInfo.IsCheckedBinding = bindingSource;
                // ピン状態切替コマンド
                Binding bindingNode = new Binding("IsSearchPin");
                bindingNode.Converter = new CDtSearchPinImageSourceConverter();
                bindingNode.Source = this;
                io_toolBarButtonInfo.ImageSourceBinding = bindingNode;
            }
        }
        /// <summary>
        /// ツールバー用分割ボタンを作成します。
        /// </summary>
        /// <param name="io_toolBarButtonInfo">ツールバーボタン情報</param>
        private void createToolBarSplitButton(CDtToolBarButtonInfo io_toolBarButtonInfo) {
            // A new context menu is created for every split button and filled from the button's
            // XML element before its main command is chosen, so the menu is never null when the
            // loop below runs.
            io_toolBarButtonInfo.ContextMenu = new ContextMenu();
            // メニューアイテム作成
            CDtMenuItemCreater.SetSplitButtonMenuItemChildren(io_toolBarButtonInfo.ContextMenu,
                io_toolBarButtonInfo.ToolBarElement);
            // The main action is chosen by command number: the view-switch button runs
            // FileListTypeChangeCommand, and the save button runs SearchConditionAddButtonCommand.
            // Any other split button keeps whatever command it already had.
            if (io_toolBarButtonInfo.CommandId.Equals(DtCommandId.DtWI_0001_0064.ToString("d"))) {
                // 「表示切替」コマンドを設定
                io_toolBarButtonInfo.Command = FileListViewModel.FileListTypeChangeCommand;
            } else if (io_toolBarButtonInfo.CommandId.Equals(DtCommandId.DtWI_0001_0033.ToString("d"))) {
                // 「検索条件保存」コマンドを設定
                io_toolBarButtonInfo.Command = SearchConditionAddButtonCommand;
            }

            if (io_toolBarButtonInfo.ContextMenu != null) {
                // Items are rewired and the style is applied only when the menu has entries; an
                // empty menu keeps its default style.
                if (io_toolBarButtonInfo.ContextMenu.HasItems) {
                    foreach (MenuItem menuItem in io_toolBarButtonInfo.ContextMenu.Items) {
                        // メニューアイテムのコマンドとその処理を設定
                        RoutedCommand itemCommand = menuItem.Command as RoutedCommand;
                        // Each menu item must carry a RoutedCommand whose Name is a DtCommandId
                        // member name, because the name is parsed back into the enum to choose the
                        // replacement. A missing RoutedCommand or an unknown name makes the Name
                        // access or Enum.Parse throw.
                        DtCommandId commandId = (DtCommandId)Enum.Parse(typeof(DtCommandId), itemCommand.Name);
                        if (DtCommandId.DtWI_0001_0066.Equals(commandId)) {
                            //大を表示
                            menuItem.Command = FileListViewModel.ThumbnailLargeCommand;
                            // Each of the four view items swaps its routed command for the
                            // matching file list command. It also binds IsChecked to whether
                            // Status.FileListData is in the matching DtFileListType, so the active
                            // layout shows a check mark; items with other IDs keep their routed
                            // command.
                            Binding binding = CDtBindingUtility.CreateDisplayFileListTypeBinding(
                                DtFileListType.Large, Status.FileListData);
                            menuItem.SetBinding(MenuItem.IsCheckedProperty, binding);
                        } else if (DtCommandId.DtWI_0001_0067.Equals(commandId)) {
                            //中を表示
                            menuItem.Command = FileListViewModel.ThumbnailMiddleCommand;
                            Binding binding = CDtBindingUtility.CreateDisplayFileListTypeBinding(
                                DtFileListType.Middle, Status.FileListData);
                            menuItem.SetBinding(MenuItem.IsCheckedProperty, binding);
                        } else if (DtCommandId.DtWI_0001_0068.Equals(commandId)) {
                            //小を表示
                            menuItem.Command = FileListViewModel.ThumbnailSmallCommand;
                            Binding binding = CDtBindingUtility.CreateDisplayFileListTypeBinding(
                                DtFileListType.Small, Status.FileListData);
                            menuItem.SetBinding(MenuItem.IsCheckedProperty, binding);
                        } else if (DtCommandId.DtWI_0001_0065.Equals(commandId)) {
                            //一覧を表示
                            menuItem.Command = FileListViewModel.ListShowCommand;
                            Binding binding = CDtBindingUtility.CreateDisplayFileListTypeBinding(
                                DtFileListType.List, Status.FileListData);
                            menuItem.SetBinding(MenuItem.IsCheckedProperty, binding);
                        } else if (DtCommandId.DtWI_0001_0034.Equals(commandId)) {
                            //検索条件を保存
                            menuItem.Command = SearchConditionAddCommand;
                        } else if (DtCommandId.DtWI_0001_0035.Equals(commandId)) {
                            //検索条件を開く
                            menuItem.Command = SearchConditionsSetCommand;
                        }
                    }
                    // コンテキストスタイルを設定
                    setContextStyle(io_toolBarButtonInfo);
                }
            }
        }

        /// <summary>
        /// コンテキストスタイルを設定します。
        /// </summary>
        ///<param name="io_toolBarButtonInfo">アイコンボタン情報</param>
        private void setContextStyle(CDtToolBarButtonInfo io_toolBarButtonInfo) {
            // The style is looked up by key; if MenuStyle_ContextMenu is not found, the menu keeps
            // its default style.
            Style contextMenuStyle = TryFindResource("MenuStyle_ContextMenu") as Style;
            if (contextMenuStyle != null) {
                io_toolBarButtonInfo.ContextMenu.Style = contextMenuStyle;
            }
        }

        #endregion

        #region 検索ウィンドウ表示
        /// <summary>
        /// 検索ウィンドウを表示します。
        /// </summary>
        /// <returns>処理に成功した場合 true </returns>
        public override bool Show() {
            // 戻り値
            bool isSucceeded = false;
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("Show"));
                // Until contentRenderedExecute has finished, Show returns false and does nothing,
                // because the toolbars and the pin state are not set up yet.
                if (!Status.SearchViewModel.IsContentRendered) {
                    return isSucceeded;
                }

                // A minimized window is restored through the bound WindowState; a window in any
                // other state is activated instead.
                if (WindowState.Minimized.Equals(WindowState)) {
                    WindowState = WindowState.Normal;
                } else {
                    OwnerWindow.Activate();
                }

                // マージ可能審査ツールから呼び出された場合
                if (!DtSearchExecuteType.General.Equals(Status.SearchViewModel.ExecuteType)) {
                    // A pending non-General request runs the search with the stored condition only
                    // if the search command allows it. The condition is cleared after a run, and
                    // ExecuteType returns to General whether or not the search ran, so one request
                    // triggers at most one search here.
                    if (SearchPaneViewModel.SearchExecuteCommand.CanExecute(
                        Status.SearchViewModel.ConditionData)) {
                        SearchPaneViewModel.SearchExecuteCommand.Execute(
                            Status.SearchViewModel.ConditionData);
                        Status.SearchViewModel.IsFocused = true;
                        Status.SearchViewModel.ConditionData = null;
                    }
                    Status.SearchViewModel.ExecuteType = DtSearchExecuteType.General;
                }

                isSucceeded = true;
                return isSucceeded;
            } catch (Exception ex) {
                // Any exception is logged and turned into a false result rather than propagated;
                // the finally block logs that result value.
                CDtDefines.Logger.LogErrorException(ex);
                return isSucceeded;
            } finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("Show"),
                    "result={0}", isSucceeded);
            }
        }
        #endregion

        #region 更新通知
        /// <summary>
        /// 指定されたキーワードの更新通知を行います。
        /// </summary>
        /// <param name="i_keyword">通知の対象になる値が格納されたキー</param>
        public override void NotifyUpdate(string i_keyword) {
            // Only the SelectedFileListItems keyword gets the extra status notification; every
            // keyword, that one included, is then passed on to the base implementation.
            if (i_keyword == "SelectedFileListItems") {
                // Status.SelectedFileListItemsの更新は検出ができないため、UpdatePropertyNotifyを使い
                // リストボックスに対して更新を通知する。このとき、ListBoxのMultiBindingにて使用して
                // いるほかのプロパティの更新もリストボックスに通知されるはずだが、通知されないため、
                // SelectedFileListItems用のプロパティ通知を独自に作った。
                Status.UpdatePropertyNotify("SelectedFileListItems");
            }
            // ツールバーの更新処理を一括実行
            base.NotifyUpdate(i_keyword);
        }
        #endregion

        #region 初期化
        /// <summary>
        /// 初期化処理の開始を行う前に実行する処理をここに集約します。
        /// </summary>
        /// <param name="i_window">ウィンドウ</param>
        private void initializeBinding(Window i_window) {
            // Window にバインディング情報を登録
            string commandBindingFilePath = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH +
                "CommandBindingList.xml";
            // Command bindings come from the neutral data folder, while the input bindings below
            // come from the localized data folder; both are filtered for DtBrowserType.Search. The
            // constructor calls this after the agent has been registered.
            CommandBindings.AddRange(CDtUIViewModelUtility.GetCommandBindings(commandBindingFilePath,
                this, DtBrowserType.Search));

            // ウィンドウにインプットバインディング設定
            string inputBindingFilePath = CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH +
                "SearchWindowInputBindingList.xml";
            InputBindingCollection inputBindingCollection = CDtUIViewModelUtility.GetInputBindings(
                inputBindingFilePath, i_window, DtBrowserType.Search);
            // Input bindings are added to the window itself, whereas command bindings go into this
            // view model's CommandBindings collection.
            i_window.InputBindings.AddRange(inputBindingCollection);
        }
        #endregion

        #region ウィンドウロード完了
        /// <summary>
        /// ウインドウロード完了時に実行するコマンドを取得します。
        /// </summary>
        public ICommand ContentRenderedCommand {
            get {
                // The command is created on first access and cached, so every read returns the
                // same instance; the other command properties below follow the same pattern.
                if (m_contentRenderedCommand == null) {
                    m_contentRenderedCommand = new CDtRelayCommand(contentRenderedExecute);
                }
                return m_contentRenderedCommand;
            }
        }
        /// <summary>
        /// ウインドウロード完了時に実行する処理を行います。
        /// </summary>
        /// <param name="param">パラメーター</param>
        private void contentRenderedExecute(object param) {
            // ウインドウステートの一時保持
            OldWindowState = WindowXmlDocument.WindowState;

            // 統括Viewからステータス情報を取得します
            CDtCommonStatusViewModel orgView = GetRelatedViewModel(DtBrowserType.MainBrowser).Status;
            // 簡単検索条件情報を作成
            LogicViewModel.Agent.SearchHelper.UpdateSearchCondition();
            // 検索プロパティのプロパティーコンボボックス更新
            foreach (CDtSearchPropertyViewModel searchModel in Status.SearchViewModel.SearchPropertyViewModels.Values) {
                // Relies on LoadWindowSettingFile having assigned WindowXmlDocument, whose state
                // was copied to OldWindowState above. Running PropertySelectionChangedCommand on
                // every search property refreshes its property combo box after the easy-search
                // condition has been rebuilt.
                searchModel.PropertySelectionChangedCommand.Execute(null);
            }

            // The toolbars are built here rather than in the constructor. Each run replaces both
            // toolbar view models, and the notification after each build makes the bound toolbar
            // pick up the new object.
            m_searchToolBarViewModel = new CDtToolBarViewModel(this);
            m_switchDisplayToolBarViewModel = new CDtToolBarViewModel(this);
            // User toolbar settings are loaded before either toolbar is built.
            CDtUserSettings.LoadToolBarSettingFile();

            // ツールバーアイテム作成
            createToolBarItem(
                CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH +
                "DefaultSearchWindowToolBarInfo.xml", orgView, m_searchToolBarViewModel);

            NotifyPropertyChanged("SearchToolBarViewModel");

            createToolBarItem(
                CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH +
                "DefaultSearchWindowSwitchDisplayToolBar.xml",
            orgView, m_switchDisplayToolBarViewModel);

            NotifyPropertyChanged("SwitchDisplayToolBarViewModel");

            //IsSearchPinの初期化 ボタンのコマンド設定後であることが前提
            IsSearchPin = ((CDtSearchWindowXmlDocument)WindowXmlDocument).IsSearchPin;

            // IsSearchPin has just been restored from the window document, after the toolbar
            // commands were wired. Setting IsContentRendered now allows Show and the preview-width
            // commands to run.
            Status.SearchViewModel.IsContentRendered = true;

            // イベントの発行
            CommandPublisher.Execute(DtCommandId.DtWI_0001_0024, Status.SearchViewModel.ConditionData);

            // マージ可能審査ツールからの検索実行の処理
            if (!DtSearchExecuteType.General.Equals(Status.SearchViewModel.ExecuteType)) {
                // ダブルクリック以外の場合、検索処理が呼ばれてないため
                if (Status.SearchViewModel.ConditionData == null) {
                    // When no condition was stored, one is built from the current search pane
                    // state so that the search command still receives a condition.
                    Status.SearchViewModel.ConditionData = Status.SearchViewModel.CreateSearchConditionData();
                }
                // The search runs only if the command allows it; ExecuteType is reset to General
                // either way, so Show will not repeat the request.
                if (SearchPaneViewModel.SearchExecuteCommand.CanExecute(
                    Status.SearchViewModel.ConditionData)) {
                    SearchPaneViewModel.SearchExecuteCommand.Execute(
                        Status.SearchViewModel.ConditionData);
                }
                Status.SearchViewModel.ExecuteType = DtSearchExecuteType.General;
            }

            // イベント発行でフォーカスがリセットされるため
            Status.SearchViewModel.IsFocused = true;
        }
        #endregion

        #region 画面クローズ
        /// <summary>
        /// Close ボタンを押して実際に画面が閉じる前の判定と振る舞いのコマンドを取得します。
        /// </summary>
        public ICommand ClosingCommand {
            get {
                // Built once and reused, like the other window-event commands in this class.
                if (m_closingCommand == null) {
                    m_closingCommand = new CDtRelayCommand(closingExecute);
                }
                return m_closingCommand;
            }
        }

        /// <summary>
        /// 画面が閉じる前の処理を行います。
        /// </summary>
        /// <param name="param">パラメーター</param>
        private void closingExecute(object param) {
            // The window's Closing trigger (MVVM toolkit) hands the CancelEventArgs wrapped in
            // CDtTriggerActionCommandArgs. Any other parameter, including null, makes this a no-op.
            CancelEventArgs e = CDtUIViewModelUtility.GetEventArgs<CancelEventArgs>(param);
            if (e == null) {
                return;
            }

            // 検索ウィンドウを閉じる前に二回処理させない
            if (Status.SearchViewModel.IsClosing) {
                return;
            }
            // IsClosing is set before the settings are saved and before the close command is
            // published. requestClosing checks the same flag, so a close request that arrives
            // during this work does not raise CloseView again.
            Status.SearchViewModel.IsClosing = true;

            // 設定情報の保存
            SaveWindowSettingFile();

            // Settings are saved before the close command is asked, so they are written even if
            // the close is then vetoed. When DtWI_0001_0003 returns false, the close is cancelled
            // and IsClosing is reset so that a later attempt is processed again; when it returns
            // true, IsClosing stays set.
            if (!CommandPublisher.Execute(DtCommandId.DtWI_0001_0003, e)) {
                // 次に統括画面へ問い合わせが行われるので、統括画面がシャットダウンしない設定のときだけにしか戻さない
                Status.SearchViewModel.IsClosing = false;
                if (e != null) {
                    e.Cancel = true;
                }
            }
        }

        #region 画面クローズ時に設定情報を保存する
        /// <summary>
        /// ウィンドウの位置情報、枠の大きさ情報等を含んだ XML ファイルを保存します。
        /// </summary>
        public override void SaveWindowSettingFile() {
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("SaveWindowSettingFile"));

                // ウィンドウステートを設定
                WindowXmlDocument.WindowState = WindowState;

                // ウィンドウの縦幅を設定
                WindowXmlDocument.WindowHeight = WindowHeight;

                // ウィンドウの横幅を設定
                WindowXmlDocument.WindowWidth = WindowWidth;

                // Viewの場所を保存
                WindowXmlDocument.WindowLeft = WindowLeft;
                WindowXmlDocument.WindowTop = WindowTop;

                // プレビューペインの状態情報の保存
                WindowXmlDocument.PreviewPaneVisibility = PreviewPaneVisibility;
                // The width is written only while the pane is visible, so a closed pane leaves the
                // last open width in the document. For example, a pane at 300 that is later shrunk
                // to the minimum still leaves 300 stored.
                if (PreviewPaneVisibility.Equals(Visibility.Visible)) {
                    WindowXmlDocument.PreviewPaneWidth = PreviewPaneWidth.Value;
                }

                // ファイルリストタイプの保存
                WindowXmlDocument.FileListType = Status.FileListData.FileListType.ToString();

                //検索条件ピン情報
                ((CDtSearchWindowXmlDocument)WindowXmlDocument).IsSearchPin = IsSearchPin;

                // All the values set above are written into the document's XML nodes in a single
                // step.
                WindowXmlDocument.SavePropertyDataToXmlNodes();
            } catch (Exception e) {
                // Any failure, including one from the property reads above, is rethrown as
                // CDtBrowserXmlSaveException with the original exception as its inner exception.
                throw new CDtBrowserXmlSaveException("XML設定ファイル保存時にエラーが発生しました。", e);
            } finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("SaveWindowSettingFile"));
            }
        }
        #endregion

        /// <summary>
        /// ウインドウクローズ時に実行するコマンドを取得します。
        /// </summary>
        public ICommand ClosedCommand {
            get {
                if (m_closedCommand == null) {
                    m_closedCommand = new CDtRelayCommand(closedExecute);
                }
                return m_closedCommand;
            }
        }
        /// <summary>
        /// ウインドウクローズ時に実行する処理を行います。
        /// </summary>
        /// <param name="param">パラメーター</param>
        private void closedExecute(object param) {
            // オーナーからはずす
            OwnerViewModel.OwnedViewModels.Remove(this);
            // 統括画面の UIAgent リソースを開放させる
            CDtUIAgent target = null;
            // Cleanup runs only while a Search agent is still registered, so a repeated Closed
            // call only repeats the removal from the owner list.
            if (LogicViewModel.Agents.ContainsKey(DtBrowserType.Search)) {
                try {
                    //検索条件編集ウィンドウを閉じる
                    CommandPublisher.Execute(DtCommandId.DtWI_0001_0038);
                    target = LogicViewModel.GetTargetAgent(DtBrowserType.Search);
                } finally {
                    // The agent entry is removed and the agent is disposed in finally, so both
                    // happen even when publishing DtWI_0001_0038 or the agent lookup throws; that
                    // exception still propagates afterwards.
                    LogicViewModel.Agents.Remove(DtBrowserType.Search);
                    // 念のためリソースを開放
                    if (target != null) {
                        target.Dispose();
                        target = null;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// ウィンドウアクティブ状態に変化した際に実行するコマンドを取得します。
        /// </summary>
        public ICommand ActivatedCommand {
            get {
                if (m_activatedCommand == null) {
                    m_activatedCommand = new CDtRelayCommand(activatedExecute);
                }
                return m_activatedCommand;
            }
        }
        /// <summary>
        /// ウィンドウアクティブ状態に変化した際に実行する処理を行います。
        /// </summary>
        /// <param name="param">パラメーター</param>
        private void activatedExecute(object param) {
            // Mirrors the window's activation into IsActive; deactivatedExecute clears it again.
            IsActive = true;
        }
        /// <summary>
        /// ウィンドウ非アクティブ状態に変化した際に実行するコマンドを取得します。
        /// </summary>
        public ICommand DeactivatedCommand {
            get {
                if (m_deactivatedCommand == null) {
                    m_deactivatedCommand = new CDtRelayCommand(deactivatedExecute);
                }
                return m_deactivatedCommand;
            }
        }
        /// <summary>
        /// ウィンドウ非アクティブ状態に変化した際に実行する処理を行います。
        /// </summary>
        /// <param name="param">パラメーター</param>
        private void deactivatedExecute(object param) {
            IsActive = false;
        }
        /// <summary>
        /// ウインドウが閉じられてから実行するコマンドを取得します。
        /// </summary>
        public override ICommand RequestClosingCommand {
            get {
                if (m_requestClosingCommand == null) {
                    // Overrides the base command with a lazily created relay to requestClosing.
                    m_requestClosingCommand = new CDtRelayCommand(requestClosing);
                }
                return m_requestClosingCommand;
            }
        }
        /// <summary>
        /// ウインドウが閉じられてから実行する処理を行います。
        /// </summary>
        /// <param name="param">パラメーター</param>
        private void requestClosing(object param) {
            // While closingExecute is in progress, IsClosing is set and the request is ignored;
            // otherwise CloseView is raised so its subscribers can close the window. With no
            // subscribers, nothing happens.
            if (Status != null && Status.SearchViewModel.IsClosing) {
                return;
            }
            if (CloseView != null) {
                CloseView(this, new EventArgs());
            }
        }
        /// <summary>
        /// クローズイベントハンドラ
        /// </summary>
        internal event EventHandler<EventArgs> CloseView;
        #region  検索条件表示メニュー▼======================================================================
        /// <summary>
        /// 検索条件表示メニュー▼の項目を実行する際に実行するコマンドを取得します。
        /// </summary>
        public ICommand SearchConditionExecuteCommand {
            get {
                if (m_searchConditionExecuteCommand == null) {
                    // Given both delegates, so the list entries are enabled only while
                    // canExecuteSearch allows.
                    m_searchConditionExecuteCommand = new CDtRelayCommand(executeSearch, canExecuteSearch);
                }
                return m_searchConditionExecuteCommand;
            }
        }
        /// <summary>
        /// 検索条件表示メニュー▼の項目を実行する際に実行する処理を行います。
        /// </summary>
        /// <param name="param">パラメーター</param>
        private void executeSearch(object param) {
            // The list entry's parameter is forwarded unchanged to DtWI_0001_0037, and
            // canExecuteSearch asks the same command about the same parameter, so the enabled
            // state and the action agree.
            CommandPublisher.Execute(DtCommandId.DtWI_0001_0037, param);
        }
        /// <summary>
        /// 検索処理が実行可能かどうかを判定します。
        /// </summary>
        /// <param name="param">パラメーター</param>
        /// <returns>実行可能な場合にTrueを返します。推奨以外/必須未入力の場合はFalseを返します。</returns>
        private bool canExecuteSearch(object param) {
            return CommandPublisher.CanExecute(DtCommandId.DtWI_0001_0037, param);
        }
        #endregion

        #region [周辺ツール] 検索画面モード切替======================================================================
        /// <summary>
        /// [周辺ツール] 検索画面を詳細検索モードにに切り替えるコマンドを取得します。
        /// </summary>
        public ICommand DetailSearchModeCommand {
            get {
                if (m_detailSearchModeCommand == null) {
                    m_detailSearchModeCommand = new CDtRelayCommand(
                        detailSearchModeExecute, canExecuteDetailSearchMode);
                }
                return m_detailSearchModeCommand;
            }
        }
        /// <summary>
        /// [周辺ツール] 検索画面を詳細検索モードにに切り替えるコマンドを処理を行います。
        /// </summary>
        /// <param name="param">パラメーター</param>
        private void detailSearchModeExecute(object param) {
            // Switching modes also refocuses the search pane; the toolbar toggles follow through
            // their IsEasyMode bindings rather than being updated here.
            Status.SearchViewModel.IsEasyMode = false;
            Status.SearchViewModel.IsFocused = true;
        }
        /// <summary>
        /// [周辺ツール] 検索画面を詳細検索モードにに切り替えるコマンドが実行可能かどうかを判定します。
        /// </summary>
        /// <param name="param">パラメーター</param>
        /// <returns>実行可能な場合に true を返します。</returns>
        private bool canExecuteDetailSearchMode(object param) {
            // Mode switches are blocked while a search is running; otherwise the publisher's
            // CanExecute for DtWI_0001_0029 decides.
            if (Status.IsSearching) {
                return false;
            }
            return CommandPublisher.CanExecute(DtCommandId.DtWI_0001_0029, param);
        }

        /// <summary>
        /// [周辺ツール] 検索画面を簡単検索モードに切り替えるコマンドを取得します。
        /// </summary>
        public ICommand EasySearchModeCommand {
            get {
                if (m_easySearchModeCommand == null) {
                    m_easySearchModeCommand = new CDtRelayCommand(easySearchModeExecute, canExecuteEasySearchMode);
                }
                return m_easySearchModeCommand;
            }
        }
        /// <summary>
        /// [周辺ツール] 検索画面を簡単検索モードに切り替えるコマンドを処理を行います。
        /// </summary>
        /// <param name="param">パラメーター</param>
        private void easySearchModeExecute(object param) {
            Status.SearchViewModel.IsEasyMode = true;
            Status.SearchViewModel.IsFocused = true;
        }
        /// <summary>
        /// [周辺ツール] 検索画面を簡単検索モードに切り替えるコマンドが実行可能かどうかを判定します。
        /// </summary>
        /// <param name="param">パラメーター</param>
        /// <returns>実行可能な場合に true を返します。</returns>
        private bool canExecuteEasySearchMode(object param) {
            // Same rule as the detail-mode check, asked for DtWI_0001_0028.
            if (Status.IsSearching) {
                return false;
            }
            return CommandPublisher.CanExecute(DtCommandId.DtWI_0001_0028, param);
        }
        #endregion

        #region [周辺ツール] 簡単検索条件の表示======================================================================
        /// <summary>
        /// [周辺ツール] 簡単検索条件の表示を切り替えるコマンドを取得します。
        /// </summary>
        public ICommand SearchConditionsShowCommand {
            get {
                if (m_searchConditionsShowCommand == null) {
                    m_searchConditionsShowCommand = new CDtRelayCommand(
                        executeSearchConditionsShow, canExecuteSearchConditionsShow);
                }
                return m_searchConditionsShowCommand;
            }
        }
        /// <summary>
        /// [周辺ツール] 簡単検索条件の表示を切り替えるコマンドを処理を行います。
        /// </summary>
        /// <param name="param">パラメーター</param>
        private void executeSearchConditionsShow(object param) {
        }
        /// <summary>
        /// [周辺ツール] 簡単検索条件の表示を切り替えるコマンドが実行可能かどうかを判定します。
        /// </summary>
        /// <param name="param">パラメーター</param>
        /// <returns>実行可能な場合に true を返します。</returns>
        private bool canExecuteSearchConditionsShow(object param) {
            // Disabled while searching and while the main browser's NavigationListItems is empty,
            // which is the same collection the list button displays.
            if (Status.IsSearching) {
                return false;
            }
            if (GetRelatedViewModel(DtBrowserType.MainBrowser).Status.NavigationListItems.Count == 0) {
                return false;
            }

            return CommandPublisher.CanExecute(DtCommandId.DtWI_0001_0062, param);
        }
        #endregion

        #region [周辺ツール] [▼]ボタン==================================================================================
        /// <summary>
        /// [周辺ツール] 簡単検索条件の▼ボタンを取得します。
        /// </summary>
        public ICommand SearchConditionAddButtonCommand {
            get {
                if (m_searchConditionAddButtonCommand == null) {
                    m_searchConditionAddButtonCommand = new CDtRelayCommand(
                        executeConditionAddButton, canExecuteConditionAddButton);
                }
                return m_searchConditionAddButtonCommand;
            }
        }
        /// <summary>
        /// [周辺ツール] 簡単検索条件の▼ボタンを処理を行います。
        /// </summary>
        /// <param name="param">パラメーター</param>
        private void executeConditionAddButton(object param) {
            // 検索条件の検証（検索場所）
            if (!SearchConditionAddCommand.CanExecute(Status.SearchViewModel.EasySearchWord)) {
                // When saving is not possible right now, the dropdown of the save split button
                // (matched by DtWI_0001_0033) is opened instead. Only the first such button with
                // an OpenSplitMenu callback is used; if none exists, nothing happens.
                foreach (CDtToolBarButtonInfo buttonInfo in m_searchToolBarViewModel.Buttons) {
                    if (buttonInfo.CommandId.Equals(DtCommandId.DtWI_0001_0033.
                        ToString("d", CultureInfo.InvariantCulture)) &&
                        buttonInfo.OpenSplitMenu != null) {
                        // 検索条件を保存 ボタン横の▼ボタンを開く
                        buttonInfo.OpenSplitMenu();
                        return;
                    }
                }
            } else {
                // UpdateProperValues runs before the condition is built, so the saved condition
                // reflects the pane's current input.
                SearchPaneViewModel.UpdateProperValues();
                CommandPublisher.Execute(DtCommandId.DtWI_0001_0033,
                    Status.SearchViewModel.CreateSearchConditionData());
            }
        }
        /// <summary>
        /// [周辺ツール] 簡単検索条件の▼ボタンが実行可能かどうかを判定します。
        /// </summary>
        /// <param name="param">パラメーター</param>
        /// <returns>実行可能な場合に true を返します。</returns>
        private bool canExecuteConditionAddButton(object param) {
            // The button stays enabled only if the publisher accepts a freshly built condition; a
            // new condition object is created on every evaluation.
            if (Status.IsSearching) {
                return false;
            }
            return CommandPublisher.CanExecute(DtCommandId.DtWI_0001_0033,
                Status.SearchViewModel.CreateSearchConditionData());
        }
        #endregion

        #region [周辺ツール] [検索条件を保存]メニュー======================================================================
        /// <summary>
        /// [周辺ツール] [周辺ツール] 検索条件を保存メニューを取得します。
        /// </summary>
        public ICommand SearchConditionAddCommand {
            get {
                if (m_searchConditionAddCommand == null) {
                    m_searchConditionAddCommand = new CDtRelayCommand(
                        executeSearchAddFavorite, canExecuteSearchAddFavorite);
                }
                return m_searchConditionAddCommand;
            }
        }
        /// <summary>
        /// [周辺ツール] [周辺ツール] 検索条件を保存メニューを処理を行います。
        /// </summary>
        /// <param name="param">パラメーター</param>
        private void executeSearchAddFavorite(object param) {
            // As with the save button, values are updated before the condition is built and handed
            // to DtWI_0001_0034.
            SearchPaneViewModel.UpdateProperValues();
            CommandPublisher.Execute(DtCommandId.DtWI_0001_0034,
                Status.SearchViewModel.CreateSearchConditionData());
        }
        /// <summary>
        /// [周辺ツール] [周辺ツール] 検索条件を保存メニューが実行可能かどうかを判定します。
        /// </summary>
        /// <param name="param">パラメーター</param>
        /// <returns>実行可能な場合に true を返します。</returns>
        private bool canExecuteSearchAddFavorite(object param) {
            if (Status.IsSearching) {
                return false;
            }

            // The checks run in this order: no search in progress, CanSearch is true, and in
            // detail mode DetailCtrlIsEnable is true. Easy mode skips the detail check.
            if (!Status.SearchViewModel.CanSearch || (!Status.SearchViewModel.IsEasyMode &&
                !Status.SearchViewModel.DetailCtrlIsEnable)) {
                return false;
            }

            // 検索場所が選択されているかを確認
            if (string.IsNullOrEmpty(Status.SearchViewModel.GetLocation())) {
                // A null or empty location disables saving before the publisher is consulted.
                return false;
            }

            return CommandPublisher.CanExecute(DtCommandId.DtWI_0001_0034,
                Status.SearchViewModel.CreateSearchConditionData());
        }
        #endregion

        #region [周辺ツール] [検索条件を開く]メニュー======================================================================
        /// <summary>
        /// [周辺ツール] [周辺ツール] 検索条件を開くメニューを取得します。
        /// </summary>
        public ICommand SearchConditionsSetCommand {
            get {
                if (m_searchConditionsSetCommand == null) {
                    m_searchConditionsSetCommand = new CDtRelayCommand(
                        executeConditionSet, canExecuteConditionSet);
                }
                return m_searchConditionsSetCommand;
            }
        }
        /// <summary>
        /// [周辺ツール] [周辺ツール] 検索条件を開くメニューを処理を行います。
        /// </summary>
        /// <param name="param">パラメーター</param>
        private void executeConditionSet(object param) {
            // The open command receives the list button's items binding itself, not a selected
            // entry; only the first button of kind 5 that has a binding is used.
            foreach (CDtToolBarButtonInfo buttonInfo in SearchToolBarViewModel.Buttons) {
                if (buttonInfo.ButtonKind.Equals("5") && buttonInfo.ListBoxItemsBinding != null) {
                    CommandPublisher.Execute(DtCommandId.DtWI_0001_0035,
                        buttonInfo.ListBoxItemsBinding);
                    return;
                }
            }
        }
        /// <summary>
        /// [周辺ツール] [周辺ツール] 検索条件を開く標準メニューが実行可能かどうかを判定します。
        /// </summary>
        /// <param name="param">パラメーター</param>
        /// <returns>実行可能な場合に true を返します。</returns>
        private bool canExecuteConditionSet(object param) {
            if (Status.IsSearching) {
                return false;
            }

            // The enabled state is decided by that same first list button; when no such button
            // exists, the command is disabled.
            foreach (CDtToolBarButtonInfo buttonInfo in SearchToolBarViewModel.Buttons) {
                if (buttonInfo.ButtonKind.Equals("5") && buttonInfo.ListBoxItemsBinding != null) {
                    return CommandPublisher.CanExecute(DtCommandId.DtWI_0001_0035,
                        buttonInfo.ListBoxItemsBinding);
                }
            }

            return false;
        }
        #endregion

        #endregion

        #region 内部イベントハンドラ

        /// <summary>
        /// ステータスの共通PorpertyChangedイベントハンドラです。
        /// </summary>
        /// <param name="sender">発生メッセージ</param>
        /// <param name="e">イベントペイロード</param>
        private void commonStatusPropertyChangedEventHandler(object sender, PropertyChangedEventArgs e) {
            // IsSearching値を見て検索実行完了を判定
            if (e.PropertyName.Equals("IsSearching")) {
                // 何かしらのステータスが完了しかつ IsSearching の値が変化しているときだけ実行
                // 検索実行後
                if (!Status.IsSearching && Status.FileListData.ColumnConfig != null
                    && Status.FileListData.ColumnConfig.AllColumns.Count > 0) {
                    // The area becomes visible only when IsSearching has turned false and the file
                    // list has at least one configured column; the start of a search, or a finish
                    // without columns, hides it. For example, a finished search with three items
                    // and configured columns refreshes SearchResultNum to 3 and shows the area.
                    NotifyPropertyChanged("SearchResultNum");
                    AfterSearchCtrlVisibility = Visibility.Visible;
                } else {
                    AfterSearchCtrlVisibility = Visibility.Hidden;
                }
            } else if (e.PropertyName == "FileListItems" &&
               AfterSearchCtrlVisibility == Visibility.Visible) {
                // 検索完了でない状態でリストが更新された場合、
                // 検索結果件数を更新する
                NotifyPropertyChanged("SearchResultNum");
            }
        }

        /// <summary>
        /// ファイルリストデータのPorpertyChangedイベントハンドラです。
        /// </summary>
        /// <param name="sender">発生メッセージ</param>
        /// <param name="e">イベントペイロード</param>
        private void fileListDataPropertyChangedEventHandler(object sender, PropertyChangedEventArgs e) {
            // 検索実行が失敗もしくはIndexエラー以外でColumnConfigがnullで発生した場合を想定して
            // ColumnConfigの差分にて処理を実施する
            if (e.PropertyName == "ColumnConfig") {
                // ネットワークNG等で検索結果が表示されなくなった場合は
                // 検索結果件数エリアに更新前の件数が表示されないように修正を行う
                if (Status.FileListData.ColumnConfig == null ||
                     Status.FileListData.ColumnConfig.AllColumns.Count == 0) {
                    // This handler can only hide the area, since showing it is left to the
                    // IsSearching branch of the common handler. A column configuration that
                    // becomes null or empty therefore removes a stale count at once.
                    AfterSearchCtrlVisibility = Visibility.Hidden;
                }
            }
        }
        #endregion

        #region IDisposable メンバ
        /// <summary>
        /// オブジェクトのリソースを破棄します。
        /// </summary>
        /// <param name="i_disposing">値が false の場合、アンマネージ リソースに対するクリーンアップのみを実行します</param>
        protected override void Dispose(bool i_disposing) {
            // m_disposed makes the cleanup run only once, but base.Dispose is still called on
            // every call, repeated ones included.
            if (!m_disposed) {
                if (i_disposing) {
                    // マネージ リソースの破棄
                    Status.PropertyChanged -= commonStatusPropertyChangedEventHandler;
                    Status.FileListData.PropertyChanged -= fileListDataPropertyChangedEventHandler;
                    if (m_searchToolBarViewModel != null) {
                        m_searchToolBarViewModel.Dispose();
                    }
                    if (m_switchDisplayToolBarViewModel != null) {
                        m_switchDisplayToolBarViewModel.Dispose();
                    }
                    if (m_fileListViewModel != null) {
                        m_fileListViewModel.Dispose();
                    }
                    if (m_navigationViewModel != null) {
                        m_navigationViewModel.Dispose();
                    }
                    if (m_searchPaneViewModel != null) {
                        m_searchPaneViewModel.Dispose();
                    }
                    if (m_previewPaneViewModel != null) {
                        m_previewPaneViewModel.Dispose();
                    }
                    if (m_statusBarViewModel != null) {
                        m_statusBarViewModel.Dispose();
                    }
                }
                m_disposed = true;
            }
            base.Dispose(i_disposing);
        }
        #endregion

    }
}
