/*
 * Builds and drives the browser's WPF ribbon around one owner ViewModel. The constructor sets the
 * quick access toolbar and tab-customize XML paths on the base class and subscribes to the owner's
 * output and work icon collections. The per-tab ViewModels, the file menu ViewModel and the
 * customize info are created lazily on first read. Changes to the icon collections are mirrored
 * into the static RibbonControlDataList and the AvailableRibbonControlDataDictionary, and the
 * affected tabs and toolbar are then refreshed. Tabs named "Dummy" are replaced by real tabs when
 * they are selected or when the tab customize dialog first opens. Real tabs come from a
 * view-supplied delegate when one is set, and from the base class's AddNewRibbonTab otherwise.
 */
namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.ViewModel.Common;
    using Selnevel.elroVo.CommonUI.Controls.Ribbon;
    using Selnevel.elroVo.CommonUI.Controls.Ribbon.Dialog;
    using Selnevel.elroVo.CommonUI.ToolBarDialog;
    using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls.Ribbon;
    using System.Windows.Input;
    using System.Windows.Media;

    /// <summary>
    /// Ribbonの制御を行うViewModelです。
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtRibbonViewModel : CDtRibbonViewModelBase, IDisposable
    {
        /// <summary>
        /// ブラウザ内部で使用するオーナーのViewModelです。
        /// </summary>
        private IDtBrowserInnerViewModel m_ownerViewModel;

        /// <summary>
        /// Ribbonタブを作成するデリゲートです。
        /// </summary>
        private CreateRibbonTabDelegate m_createRibbonDelegate;

        /// <summary>
        /// Ribbon設定画面を初期化したかどうかです。
        /// </summary>
        private bool m_isInitializeRibbonTabCustomizeDialog = false;

        /// <summary>
        /// モーダルタブのTabIDの一覧です。
        /// </summary>
        private static IList<string> s_modalTabIDList = new List<string>()
        {
            @"RibbonPreviewTabKey"
        };

        /// <summary>
        /// コンテキストタブのIDの一覧です。
        /// </summary>
        private static IList<string> s_contextTabIDList = new List<string>()
        {
            @"RibbonShareLibraryTabKey",
            @"RibbonRecycleBinTabKey",
            @"RibbonCategoryRecycleBinTabKey",
            @"RibbonFaxLibraryTabKey",
            @"RibbonMyTrayTabKey",
            @"RibbonSearchTabKey"
        };

        /// <summary>
        /// ブラウザのリボンの[ホーム]タブのViewModelです。
        /// </summary>
        private CDtRibbonHomeTabViewModel m_ribbonHomeTabViewModel;

        /// <summary>
        /// ブラウザのリボンの[FAX連携]タブのViewModelです。
        /// </summary>
        private CDtRibbonFaxTabViewModel m_ribbonFaxTabViewModel;

        /// <summary>
        /// ブラウザのリボンの[印刷]タブのViewModelです。
        /// </summary>
        private CDtRibbonPrintDocumentTabViewModel m_ribbonPrintDocumentTabViewModel;

        /// <summary>
        /// ブラウザのリボンの[共有ライブラリ]タブのViewModelです。
        /// </summary>
        private CDtRibbonShareLibraryTabViewModel m_ribbonShareLibraryTabViewModel;

        /// <summary>
        /// ブラウザのリボンの[ごみ箱]タブのViewModelです。
        /// </summary>
        private CDtRibbonRecycleBinTabViewModel m_ribbonRecycleBinTabViewModel;

        /// <summary>
        /// ブラウザのリボンの[再分類対象]タブのViewModelです。
        /// </summary>
        private CDtRibbonCategoryRecycleBinTabViewModel m_ribbonCategoryRecycleBinTabViewModel;

        /// <summary>
        /// ブラウザのリボンの[FAXライブラリ]タブのViewModelです。
        /// </summary>
        private CDtRibbonFaxLibraryTabViewModel m_ribbonFaxLibraryTabViewModel;

        /// <summary>
        /// ブラウザのリボンの[マイトレイ]タブのViewModelです。
        /// </summary>
        private CDtRibbonMyTrayTabViewModel m_ribbonMyTrayTabViewModel;

        /// <summary>
        /// ブラウザのリボンの[プレビュー)]タブのViewModelです。
        /// </summary>
        private CDtRibbonPreviewTabViewModel m_ribbonPreviewTabViewModel;

        /// <summary>
        /// ブラウザのリボンの[検索]タブのViewModelです。
        /// </summary>
        private CDtRibbonSearchTabViewModel m_ribbonSearchTabViewModel;

        /// <summary>
        /// リボンタブのカスタマイズ情報です。
        /// </summary>
        private CDtRibbonCustomizeRibbonInfo m_ribbonTabCustomizeRootInfo;

        /// <summary>
        /// ブラウザのリボンのファイルメニューのViewModelです。
        /// </summary>
        private CDtRibbonApplicationMenuViewModel m_ribbonApplicationMenuViewModel;

        /// <summary>
        /// 起動中かどうかです。
        /// </summary>
        private bool m_isStarted;

        #region Command
        /// <summary>
        /// Loadedイベントに対するコマンドです。
        /// </summary>
        private CDtRelayCommand m_loadedCommand;

        /// <summary>
        /// PeoplePickerの選択時に実行するコマンドです。
        /// </summary>
        private ICommand m_propertySelectCommand;

        /// <summary>
        /// RibbonTabの選択切り替え中かどうかです。
        /// </summary>
        private bool m_selectionChangedCommandExecuting = false;

        /// <summary>
        /// RibbonTabの選択切り替え時に実行するコマンドです。
        /// </summary>
        private ICommand m_selectionChangedCommand;
        #endregion

        #region Constructor
        /// <summary>
        /// CDtRibbonViewModelクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_ownerViewModel">オーナーのViewModel</param>
        public CDtRibbonViewModel(IDtBrowserInnerViewModel i_ownerViewModel)
        {
            // The body sits in try/finally so the end log is written even when the null check
            // throws. Only errors from creating the folders are caught and logged below; any other
            // exception reaches the caller.
            try
            {
                // The log name is built from GetType(), so a derived type's name would be logged
                // here rather than CDtRibbonViewModel.
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name)); //// INotSupportNLSError

                // The owner is required because the event subscriptions below, every lazily
                // created tab ViewModel and most command handlers dereference it.
                if (i_ownerViewModel == null)
                {
                    throw new ArgumentNullException(@"i_ownerViewModel", @"Argument i_ownerViewModel is null.");
                }

                m_ownerViewModel = i_ownerViewModel;
                // From here on, each Add, Remove or Reset on the owner's output icon collection
                // reaches iconsCollectionChangedCore with i_isOutput true, which keeps the shared
                // ribbon control data in step.
                m_ownerViewModel.Status.OutputIcons.CollectionChanged += outputIconsCollectionChanged;
                // Work icon changes take the same path with i_isOutput false, so updateRibbon
                // refreshes their ribbon tabs but not the quick access toolbar.
                m_ownerViewModel.Status.WorkIcons.CollectionChanged += workIconsCollectionChanged;

                // This path is built by string concatenation, unlike the Path.Combine calls below,
                // so the folder constant must end with a separator for the file to resolve inside
                // that folder.
                string toolBarConfigurationPath = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + @"DefaultToolBarList.xml";
                DefaultQatSettings = CDtUserSettings.LoadToolBarDefaultSettingToUserSetting(toolBarConfigurationPath);

                // The per-user folder holds the editable copies (ToolBarList.xml,
                // CustomizeTabList.xml), while the shipped defaults stay in the neutral data
                // folder. The same concatenation rule applies to LocalUserNeutralAppDataPath.
                string baseFolderPath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath + @"Ribbon";
                UserQatSettingsPath = Path.Combine(baseFolderPath, @"ToolBarList.xml");
                DefaultRibbonSettingsPath = Path.Combine(CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH, @"DefaultCustomizeTabList.xml");
                UserRibbonSettingsPath = Path.Combine(baseFolderPath, @"CustomizeTabList.xml");

                MessageCaptionID = @"GL_BSR_0001_0001";

                // LocalAppDataPath points at the same neutral data folder that holds the default
                // XML files. Both this folder and the user Ribbon folder are created up front, so
                // both exist before any settings file under them is used.
                LocalAppDataPath = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH;
                // Folder creation failures are logged and swallowed, so construction still
                // completes without the folders. The four caught types cover I/O errors, malformed
                // paths, denied access and unsupported path formats.
                try
                {
                    // CreateDirectory also succeeds on an existing folder, so the Exists check
                    // only skips a needless call.
                    if (!Directory.Exists(LocalAppDataPath))
                    {
                        Directory.CreateDirectory(LocalAppDataPath);
                    }

                    if (!Directory.Exists(baseFolderPath))
                    {
                        Directory.CreateDirectory(baseFolderPath);
                    }
                }
                catch (IOException errExc)
                {
                    CDtDefines.Logger.LogErrorException(errExc);
                }
                catch (ArgumentException errExc)
                {
                    CDtDefines.Logger.LogErrorException(errExc);
                }
                catch (UnauthorizedAccessException errExc)
                {
                    CDtDefines.Logger.LogErrorException(errExc);
                }
                catch (NotSupportedException errExc)
                {
                    CDtDefines.Logger.LogErrorException(errExc);
                }
            }
            finally
            {
                // Written on normal completion, on the null-argument throw, and on any exception
                // that is not caught above.
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name)); //// INotSupportNLSError
            }
        }
        #endregion Constructor

        #region Property
        #region RibbonTab ViewModel
        /// <summary>
        /// ブラウザのリボンの[ホーム]タブのViewModelを取得または設定します。
        /// </summary>
        public CDtRibbonHomeTabViewModel RibbonHomeTabViewModel
        {
            // The instance is created on first read, so the view's binding is what brings each tab
            // ViewModel into being. Every tab ViewModel shares m_ownerViewModel.
            get
            {
                if (m_ribbonHomeTabViewModel == null)
                {
                    m_ribbonHomeTabViewModel = new CDtRibbonHomeTabViewModel(m_ownerViewModel);
                }

                return m_ribbonHomeTabViewModel;
            }

            // Assigning null here makes the next read create a fresh instance from the owner.
            set
            {
                m_ribbonHomeTabViewModel = value;
                // The notified name is a literal and must match the property name exactly, or
                // bindings to this property will not refresh.
                NotifyPropertyChanged(@"RibbonHomeTabViewModel");
            }
        }

        /// <summary>
        /// ブラウザのリボンの[FAX連携]タブのViewModelを取得または設定します。
        /// </summary>
        public CDtRibbonFaxTabViewModel RibbonFaxTabViewModel
        {
            // Same lazy pattern as the Home tab. Each property caches its own instance, so reading
            // one tab property never creates another tab's ViewModel.
            get
            {
                if (m_ribbonFaxTabViewModel == null)
                {
                    m_ribbonFaxTabViewModel = new CDtRibbonFaxTabViewModel(m_ownerViewModel);
                }

                return m_ribbonFaxTabViewModel;
            }

            set
            {
                m_ribbonFaxTabViewModel = value;
                NotifyPropertyChanged(@"RibbonFaxTabViewModel");
            }
        }

        /// <summary>
        /// ブラウザのリボンの[印刷]タブのViewModelを取得または設定します。
        /// </summary>
        public CDtRibbonPrintDocumentTabViewModel RibbonPrintDocumentTabViewModel
        {
            get
            {
                if (m_ribbonPrintDocumentTabViewModel == null)
                {
                    m_ribbonPrintDocumentTabViewModel = new CDtRibbonPrintDocumentTabViewModel(m_ownerViewModel);
                }

                return m_ribbonPrintDocumentTabViewModel;
            }

            set
            {
                m_ribbonPrintDocumentTabViewModel = value;
                NotifyPropertyChanged(@"RibbonPrintDocumentTabViewModel");
            }
        }

        /// <summary>
        /// ブラウザのリボンの[共有ライブラリ]タブのViewModelを取得または設定します。
        /// </summary>
        public CDtRibbonShareLibraryTabViewModel RibbonShareLibraryTabViewModel
        {
            get
            {
                if (m_ribbonShareLibraryTabViewModel == null)
                {
                    m_ribbonShareLibraryTabViewModel = new CDtRibbonShareLibraryTabViewModel(m_ownerViewModel);
                }

                return m_ribbonShareLibraryTabViewModel;
            }

            set
            {
                m_ribbonShareLibraryTabViewModel = value;
                NotifyPropertyChanged(@"RibbonShareLibraryTabViewModel");
            }
        }

        /// <summary>
        /// ブラウザのリボンの[ごみ箱]タブのViewModelを取得または設定します。
        /// </summary>
        public CDtRibbonRecycleBinTabViewModel RibbonRecycleBinTabViewModel
        {
            get
            {
                if (m_ribbonRecycleBinTabViewModel == null)
                {
                    m_ribbonRecycleBinTabViewModel = new CDtRibbonRecycleBinTabViewModel(m_ownerViewModel);
                }

                return m_ribbonRecycleBinTabViewModel;
            }

            set
            {
                m_ribbonRecycleBinTabViewModel = value;
                NotifyPropertyChanged(@"RibbonRecycleBinTabViewModel");
            }
        }

        /// <summary>
        /// ブラウザのリボンの[再分類対象]タブのViewModelを取得または設定します。
        /// </summary>
        public CDtRibbonCategoryRecycleBinTabViewModel RibbonCategoryRecycleBinTabViewModel
        {
            get
            {
                if (m_ribbonCategoryRecycleBinTabViewModel == null)
                {
                    m_ribbonCategoryRecycleBinTabViewModel = new CDtRibbonCategoryRecycleBinTabViewModel(m_ownerViewModel);
                }

                return m_ribbonCategoryRecycleBinTabViewModel;
            }

            set
            {
                m_ribbonCategoryRecycleBinTabViewModel = value;
                NotifyPropertyChanged(@"RibbonCategoryRecycleBinTabViewModel");
            }
        }


        /// <summary>
        /// ブラウザのリボンの[FAXライブラリ]タブのViewModelを取得または設定します。
        /// </summary>
        public CDtRibbonFaxLibraryTabViewModel RibbonFaxLibraryTabViewModel
        {
            get
            {
                if (m_ribbonFaxLibraryTabViewModel == null)
                {
                    m_ribbonFaxLibraryTabViewModel = new CDtRibbonFaxLibraryTabViewModel(m_ownerViewModel);
                }

                return m_ribbonFaxLibraryTabViewModel;
            }

            set
            {
                m_ribbonFaxLibraryTabViewModel = value;
                NotifyPropertyChanged(@"RibbonFaxLibraryTabViewModel");
            }
        }

        /// <summary>
        /// ブラウザのリボンの[マイトレイ]タブのViewModelを取得または設定します。
        /// </summary>
        public CDtRibbonMyTrayTabViewModel RibbonMyTrayTabViewModel
        {
            get
            {
                if (m_ribbonMyTrayTabViewModel == null)
                {
                    m_ribbonMyTrayTabViewModel = new CDtRibbonMyTrayTabViewModel(m_ownerViewModel);
                }

                return m_ribbonMyTrayTabViewModel;
            }

            set
            {
                m_ribbonMyTrayTabViewModel = value;
                NotifyPropertyChanged(@"RibbonMyTrayTabViewModel");
            }
        }


        /// <summary>
        /// ブラウザのリボンの[プレビュー)]タブのViewModelを取得または設定します。
        /// </summary>
        public CDtRibbonPreviewTabViewModel RibbonPreviewTabViewModel
        {
            // The Preview tab's ID is the one listed in s_modalTabIDList, so its customize entry
            // is flagged IsModal by setTabType.
            get
            {
                if (m_ribbonPreviewTabViewModel == null)
                {
                    m_ribbonPreviewTabViewModel = new CDtRibbonPreviewTabViewModel(m_ownerViewModel);
                }

                return m_ribbonPreviewTabViewModel;
            }

            set
            {
                m_ribbonPreviewTabViewModel = value;
                NotifyPropertyChanged(@"RibbonPreviewTabViewModel");
            }
        }

        /// <summary>
        /// ブラウザのリボンの[検索]タブのViewModelを取得または設定します。
        /// </summary>
        public CDtRibbonSearchTabViewModel RibbonSearchTabViewModel
        {
            // The Search tab's ID appears in s_contextTabIDList, so its customize entry is flagged
            // IsContextual.
            get
            {
                if (m_ribbonSearchTabViewModel == null)
                {
                    m_ribbonSearchTabViewModel = new CDtRibbonSearchTabViewModel(m_ownerViewModel);
                }

                return m_ribbonSearchTabViewModel;
            }

            set
            {
                m_ribbonSearchTabViewModel = value;
                NotifyPropertyChanged(@"RibbonSearchTabViewModel");
            }
        }
        #endregion RibbonTab ViewModel

        /// <summary>
        /// リボンタブのカスタマイズ情報を取得または設定します。
        /// </summary>
        public CDtRibbonCustomizeRibbonInfo RibbonTabCustomizeRootInfo
        {
            // On the first read, the modal and contextual ID lists are handed to the base before
            // LoadCustomizeInfo runs, and setTabType then flags each loaded tab. Later reads
            // return the cached object, so the load and flagging happen once per instance.
            get
            {
                if (m_ribbonTabCustomizeRootInfo == null)
                {
                    SetModalTabIDList(s_modalTabIDList);
                    SetContextTabIDList(s_contextTabIDList);

                    m_ribbonTabCustomizeRootInfo = LoadCustomizeInfo();
                    setTabType(m_ribbonTabCustomizeRootInfo);
                }

                return m_ribbonTabCustomizeRootInfo;
            }
        }

        /// <summary>
        /// ブラウザのリボンのファイルメニューのViewModelを取得します。
        /// </summary>
        public CDtRibbonApplicationMenuViewModel RibbonApplicationMenuViewModel
        {
            get
            {
                if (m_ribbonApplicationMenuViewModel == null)
                {
                    // The menu ViewModel receives this ViewModel as well as the owner. It is built
                    // once and reused on every later read.
                    m_ribbonApplicationMenuViewModel = new CDtRibbonApplicationMenuViewModel(m_ownerViewModel, this);
                }

                return m_ribbonApplicationMenuViewModel;
            }
        }

        /// <summary>
        /// 起動中かどうかを取得または設定します。
        /// </summary>
        public bool IsStarted
        {
            get
            {
                return m_isStarted;
            }

            set
            {
                m_isStarted = value;
                NotifyPropertyChanged(@"IsStarted");
            }
        }
        #endregion Property

        #region Command
        #region LoadedCommand
        /// <summary>
        /// Loadedイベントに対するコマンドを取得します。
        /// </summary>
        public ICommand LoadedCommand
        {
            get
            {
                if (m_loadedCommand == null)
                {
                    // The command is built once and cached; its lambda captures this, so each
                    // execution runs executeLoaded on this instance.
                    m_loadedCommand = new CDtRelayCommand(param => executeLoaded(param));
                }

                return m_loadedCommand;
            }
        }

        /// <summary>
        /// Loadedイベントに対するコマンドの動作部分です。
        /// </summary>
        /// <param name="parameter">ユーザーコントロールを含んでいるウィンドウ</param>
        private void executeLoaded(object parameter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name)); //// INotSupportNLSError

                // On Loaded, every ribbon tab is updated from the user's customize info with
                // target AllRibbonTab. UpdateRibbonTab() instead uses DisplayRibbonTab.
                UpdateRibbonTabs(UserTabCustomizeRibbonInfo, CDtRibbonViewModelBaseCore.DtUpdateRibbonTabTarget.AllRibbonTab);
            }
            catch (Exception errExc)
            {
                // Any failure is logged, then EscapeUserData(true) is called, and the exception is
                // rethrown with "throw;" so its original stack trace is kept.
                CDtDefines.Logger.LogErrorException(errExc);

                EscapeUserData(true);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name)); //// INotSupportNLSError
            }
        }
        #endregion LoadedCommand

        #region PeropletSelectCommand
        /// <summary>
        /// PeoplePickerの選択時に実行するコマンドを取得します。
        /// </summary>
        public ICommand PropertySelectCommand
        {
            get
            {
                if (m_propertySelectCommand == null)
                {
                    m_propertySelectCommand = new CDtRelayCommand(param => this.executePropertySelect(param));
                }

                return m_propertySelectCommand;
            }
        }

        /// <summary>
        /// PropertySelectCommandイベントに対するコマンドの動作部分です。
        /// </summary>
        /// <param name="param">パラメータ</param>
        private void executePropertySelect(object param)
        {
            // Only a non-empty string is acted on. A parameter of any other type becomes null
            // through "as" and is ignored.
            string property = param as string;
            if (!string.IsNullOrEmpty(property))
            {
                // The easy-search word becomes the property name plus a colon; for example "Title"
                // becomes "Title:". The easy-search bar is then marked as having finished
                // selection.
                m_ownerViewModel.Status.SearchViewModel.EasySearchWord = property + @":";
                m_ownerViewModel.EasySearchBarViewModel.IsSelectEnd = true;
            }
        }
        #endregion PeropletSelectCommand

        #region SelectionChangedCommand
        /// <summary>
        /// RibbonTabの選択切り替え時に実行するコマンドを取得します。
        /// </summary>
        public ICommand SelectionChangedCommand
        {
            get
            {
                if (m_selectionChangedCommand == null)
                {
                    m_selectionChangedCommand = new CDtRelayCommand(param => this.executeSelectionChanged(param));
                }

                return m_selectionChangedCommand;
            }
        }

        /// <summary>
        /// SelectionChangedCommandイベントに対するコマンドの動作部分です。
        /// </summary>
        /// <param name="param">パラメータ</param>
        private void executeSelectionChanged(object param)
        {
            // Guards against re-entry: removing and inserting tabs below can change the Ribbon's
            // selection and raise this command again, and those nested calls return here while the
            // flag is set.
            if (m_selectionChangedCommandExecuting)
            {
                return;
            }

            // The parameter is expected to be the Ribbon itself. Any other value, or a selection
            // that is not a RibbonTab, leaves tab null and ends the method.
            Ribbon ribbon = param as Ribbon;
            RibbonTab tab = ribbon?.SelectedItem as RibbonTab;

            // Only a tab named "Dummy" is replaced; selecting a real tab does nothing here.
            if ((tab == null) || (tab.Name != "Dummy"))
            {
                return;
            }

            // The index and ID are read before the tab is removed. The DataContext must be a
            // CDtRibbonCustomizeTabViewModel, otherwise the cast yields null and reading
            // RibbonTabID throws.
            int insertIndex = RibbonTabList.IndexOf(tab);
            string id = (tab.DataContext as CDtRibbonCustomizeTabViewModel).RibbonTabID;

            try
            {
                m_selectionChangedCommandExecuting = true;

                // After the removal, AddRibbonTab puts the real tab back at the same index and
                // selects it. For example, a placeholder at index 3 becomes a real tab at index 3,
                // and the list count is unchanged.
                RibbonTabList.Remove(tab);

                AddRibbonTab(id, insertIndex, true);

                // Single requires exactly one customize entry with this ID. None or duplicates
                // throw InvalidOperationException, and the finally block still clears the flag.
                CDtRibbonCustomizeTabInfo tabInfo = UserTabCustomizeRibbonInfo.Tabs.Where(e => e.ID == id).Single();
                // The user's customize settings are applied to the tab now sitting at insertIndex.
                UpdateRibbonTab(RibbonTabList[insertIndex], tabInfo);
            }
            finally
            {
                m_selectionChangedCommandExecuting = false;
            }
        }
        #endregion SelectionChangedCommand
        #endregion Command

        #region PublicMethod
        /// <summary>
        /// CreateRibbonTabViewModelBaseMethodです。
        /// </summary>
        /// <param name="i_id">ID</param>
        /// <returns>CDtRibbonCustomizeTabViewModel</returns>
        public CDtRibbonCustomizeTabViewModel CreateRibbonTabViewModelBase(string i_id)
        {
            // MakeCustomRibbonTab uses this to give each custom tab its DataContext, bound to the
            // owner and the tab ID.
            return new CDtRibbonCustomizeTabViewModel(m_ownerViewModel, i_id);
        }

        /// <summary>
        /// Ribbonのタブを更新します。
        /// </summary>
        public void UpdateRibbonTab()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name)); //// INotSupportNLSError

                // For each current tab, the visibility flag is copied from the user's customize
                // info to its ViewModel before the tab's visibility is changed. The displayed tabs
                // are then updated as a whole.
                foreach (RibbonTab ribbonTab in RibbonTabList)
                {
                    IDtRibbonTabViewModel viewModel = ribbonTab.DataContext as IDtRibbonTabViewModel;

                    // Each tab's DataContext must implement IDtRibbonTabViewModel and match
                    // exactly one customize entry. Otherwise this throws, and the catch logs it,
                    // calls EscapeUserData(true) and rethrows.
                    CDtRibbonCustomizeTabInfo tabInfo = UserTabCustomizeRibbonInfo.Tabs.Where(e => e.ID == viewModel.RibbonTabID).Single();
                    viewModel.IsVisible = tabInfo.IsVisible;
                    ChangeRibbonTabVisibility(ribbonTab, string.Empty);
                }

                UpdateRibbonTabs(UserTabCustomizeRibbonInfo, CDtRibbonViewModelBaseCore.DtUpdateRibbonTabTarget.DisplayRibbonTab);
            }
            catch (Exception errExc)
            {
                CDtDefines.Logger.LogErrorException(errExc);

                EscapeUserData(true);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name)); //// INotSupportNLSError
            }
        }

        /// <summary>
        /// リボンコントロールを更新します。
        /// </summary>
        /// <param name="i_controlIds">アウトプットバーのコントロールIDのリスト</param>
        public void UpdateRibbonControls(IList<string> i_controlIds)
        {
            // Unlike updateRibbon, this always refreshes the quick access toolbar as well as the
            // tabs. Nothing is caught, so an exception propagates once the end log is written.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name)); //// INotSupportNLSError

                // リボン更新
                UpdateTargetRibbonTabs(i_controlIds);

                // クイックアクセスツールバー更新
                QuickAccessToolBarManager.UpdateTargetControl(i_controlIds);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name)); //// INotSupportNLSError
            }
        }

        /// <summary>
        /// デリゲートをセットします。
        /// </summary>
        /// <param name="i_delegate">Ribbonタブを作成するデリゲート</param>
        public void SetCreateRibbonTabDelegate(CreateRibbonTabDelegate i_delegate)
        {
            // When null is passed, AddRibbonTab falls back to building tabs through
            // AddNewRibbonTab.
            m_createRibbonDelegate = i_delegate;
        }

        /// <summary>
        /// 起動後に新規にRibbonTabを追加する際に呼ばれます。
        /// </summary>
        /// <param name="i_key">Keyとなる文字列</param>
        /// <param name="i_insertIndex">挿入するインデックス</param>
        /// <param name="i_isSelect">挿入したタブを選択するか</param>
        public void AddRibbonTab(string i_key, int i_insertIndex, bool i_isSelect)
        {
            RibbonTab tab = null;
            if (m_createRibbonDelegate != null)
            {
                tab = m_createRibbonDelegate(i_key);
            }

            if (tab != null)
            {
                RibbonTabList.Insert(i_insertIndex, tab);
            }
            else
            {
                // Single needs exactly one customize entry with i_key; otherwise
                // InvalidOperationException is thrown to the caller.
                CDtRibbonCustomizeTabInfo tabInfo = UserTabCustomizeRibbonInfo.Tabs.Where(e => e.ID == i_key).Single();
                AddNewRibbonTab(UserTabCustomizeRibbonInfo, i_insertIndex, tabInfo);
            }

            // Setting the flag also deselects when i_isSelect is false, so callers can add tabs
            // without moving the current selection.
            RibbonTabList[i_insertIndex].IsSelected = i_isSelect;
        }

        /// <summary>
        /// オブジェクトを文字列表示にした場合の文字列です。
        /// </summary>
        /// <returns>オブジェクトを表す文字列</returns>
        public override string ToString()
        {
            // Formats with the current culture. The label text "CommonStatusViewModel" is used as
            // it stands, followed by the owner's Status and RibbonTabList.
            return string.Format(CultureInfo.CurrentCulture, @"CommonStatusViewModel: {0} RibbonTabs: {1} ", m_ownerViewModel.Status, RibbonTabList);
        }
        #endregion PublicMethod

        #region ProtectedMethod
        /// <summary>
        /// 利用しうるコントロールの辞書を初期化します。
        /// </summary>
        /// <returns>アクティブなコントロールデータの辞書</returns>
        protected override Dictionary<string, CDtRibbonControlData> InitializeAvailableRibbonControlDataDictionary()
        {
            // Builds a fresh dictionary keyed by control ID from the static RibbonControlDataList.
            // ToDictionary throws ArgumentException if two entries share an ID, so IDs in that
            // list must be unique.
            Dictionary<string, CDtRibbonControlData> result = new Dictionary<string, CDtRibbonControlData>();

            CDtRibbonTabViewModelBase.RibbonControlDataList.ToDictionary(controlData => controlData.ID).ToList().ForEach(pair =>
            {
                result.Add(pair.Key, pair.Value);
            });
            return result;
        }

        /// <summary>
        /// クイックアクセスツールバーのカスタマイズのExecuteです。
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        protected override void QatCustomizeExecute(object parameter)
        {
            // The dynamic entries are refreshed just before the base opens the toolbar
            // customization, so the display-type image and the output/work icon controls reflect
            // the current state.
            setDynamicMenu();

            base.QatCustomizeExecute(parameter);
        }

        /// <summary>
        /// リボンのRibbonタブのカスタマイズのExecuteです。
        /// </summary>
        /// <param name="i_ownerWindow">オーナーウィンドウ</param>
        protected override void RibbonTabCustomizeExecuteCore(Window i_ownerWindow)
        {
            // Same refresh as QatCustomizeExecute, here ahead of the tab customize dialog.
            setDynamicMenu();

            base.RibbonTabCustomizeExecuteCore(i_ownerWindow);
        }
        #endregion ProtectedMethod

        #region PrivateMethod
        /// <summary>
        /// リボンが縮小していた場合、
        /// リボンのRibbonタブを何も選択していない状態を防ぐために
        /// いずれかのRibbonタブを選択します。
        /// </summary>
        internal void ReselectTab()
        {
            // Acts only while the ribbon is minimized. If any tab is already selected it returns
            // at once; otherwise it asks the base to select a tab, passing an empty ID.
            if (!IsMinimized)
            {
                return;
            }

            foreach (RibbonTab ribbonTab in RibbonTabList)
            {
                if (ribbonTab.IsSelected)
                {
                    return;
                }
            }

            ChangeSelectedRibbonTab(UserTabCustomizeRibbonInfo, string.Empty, null);
        }

        /// <summary>
        /// カスタマイズされているRibbonTabを生成します。
        /// </summary>
        /// <param name="i_ribbonTabCustomizeInfo">ribbonTabCustomizeInfにはiribbonTabの情報が含まれています</param>
        /// <returns>カスタマイズされているRibbonTabを返却します。</returns>
        protected override RibbonTab MakeCustomRibbonTab(CDtRibbonCustomizeBaseInfo i_ribbonTabCustomizeInfo)
        {
            if (i_ribbonTabCustomizeInfo == null)
            {
                throw new ArgumentNullException(@"i_ribbonTabCustomizeInfo");
            }

            // The header comes from the customize label, and the DataContext is a new
            // CDtRibbonCustomizeTabViewModel for the same ID.
            RibbonTab ribbonTab = new RibbonTab { Header = i_ribbonTabCustomizeInfo.Label };
            ribbonTab.DataContext = CreateRibbonTabViewModelBase(i_ribbonTabCustomizeInfo.ID);

            // The visibility binding is set only for entries flagged IsCustomize. The items-source
            // binding below is set for every tab.
            if (i_ribbonTabCustomizeInfo.IsCustomize)
            {
                CDtUIViewModelUtility.SetBindingVisibility(ribbonTab);
            }

            CDtUIViewModelUtility.SetBindingItemsSource(ribbonTab);

            return ribbonTab;
        }

        /// <summary>
        /// 画面上のリボンのデフォルト構成を取得する。
        /// </summary>
        /// <returns>リボン構成のインスタンス</returns>
        protected override CDtRibbonCustomizeRibbonInfo GetDefaultRibbonInfo()
        {
            // Default info from the base gets the same modal/contextual flags as loaded info, so
            // the default and user layouts are marked alike.
            CDtRibbonCustomizeRibbonInfo defaultRibbonInfo = base.GetDefaultRibbonInfo();
            setTabType(defaultRibbonInfo);
            return defaultRibbonInfo;
        }

        /// <summary>
        /// 外部から特定のリボンのタブを選択状態にします。
        /// </summary>
        /// <param name="i_selectedRibbonTabId">対象のリボンタブのID</param>
        internal void ChangeSelectedRibbonTab(string i_selectedRibbonTabId)
        {
            // Delegates to the base overload, using the user's customize info and passing null as
            // the third argument.
            ChangeSelectedRibbonTab(UserTabCustomizeRibbonInfo, i_selectedRibbonTabId, null);
        }

        /// <summary>
        /// リボンのカスタマイズ画面を初期化します。
        /// </summary>
        /// <returns>パラメータ</returns>
        protected override CDtRibbonTabCustomizeParameter InitializeRibbonTabCustomizeDialog()
        {
            IList<string> idList = new List<string>();

            // Only the first call rebuilds the tab list; later calls go straight to the base. The
            // flag is set before the work begins, so a nested call skips the rebuild too.
            if (!m_isInitializeRibbonTabCustomizeDialog)
            {
                m_isInitializeRibbonTabCustomizeDialog = true;

                for (int i = 0; i < RibbonTabList.Count; i++)
                {
                    IDtRibbonTabViewModel visibilityChangedRibbonViewModel = RibbonTabList[i].DataContext as IDtRibbonTabViewModel;

                    idList.Add(visibilityChangedRibbonViewModel.RibbonTabID);

                    // A placeholder is removed and rebuilt unselected at index i. The count is
                    // unchanged, so the loop goes on at i+1 with the same indexes. Its ID was
                    // already added to idList above.
                    if (RibbonTabList[i].Name == "Dummy")
                    {
                        string id = visibilityChangedRibbonViewModel.RibbonTabID;
                        RibbonTabList.Remove(RibbonTabList[i]);
                        AddRibbonTab(id, i, false);
                    }
                }

                // Reading this property may trigger the first load, which registers the tab ID
                // lists and sets the modal/contextual flags.
                ObservableCollection<CDtRibbonCustomizeTabInfo> ribbonTabCustomizeRootInfo = RibbonTabCustomizeRootInfo.Tabs;
                for (int i = 0; i < ribbonTabCustomizeRootInfo.Count; i++)
                {
                    // 追加のとき
                    if (!idList.Contains(ribbonTabCustomizeRootInfo[i].ID))
                    {
                        // Each missing ID is inserted at index 1. For example, if A and then B are
                        // missing, A goes to 1 and B then goes to 1, pushing A to 2, so later
                        // entries end up before earlier ones.
                        AddRibbonTab(ribbonTabCustomizeRootInfo[i].ID, 1, false);
                    }
                }

                // The customization is applied once, after every tab from the customize info is
                // present in the list.
                ApplyCustomizeRibbonTab();
            }

            // The base is called every time, whether or not the rebuild above ran.
            return base.InitializeRibbonTabCustomizeDialog();
        }
        #endregion PrivateMethod

        #region PrivateGFunction
        /// <summary>
        /// Insertメニューの動的メニューのセットを行います。
        /// </summary>
        private void setDynamicMenu()
        {
            // SingleOrDefault returns null when the ID is absent and throws when more than one
            // entry has it. The image is chosen from the owner's current file list display type at
            // small size.
            CDtRibbonControlData targetMenuItem = CDtRibbonTabViewModelBase.RibbonControlDataList.SingleOrDefault(x => x.ID.Equals(@"FILELISTTYPE_SPLIT_BUTTON"));

            if (targetMenuItem != null)
            {
                // 表示形式ボタンの画像の設定
                CDtFileListTypeImageConverter imageConverter = new CDtFileListTypeImageConverter();
                targetMenuItem.ImageSource = imageConverter.Convert(m_ownerViewModel.Status.FileListData.DisplayFileListType, typeof(DtFileListType), DtRibbonIconSize.Small, null);
            }

            // PDF操作メニューフラグのOFF
            CDtRibbonControlData targetPdfControlData = CDtRibbonTabViewModelBase.RibbonControlDataList.SingleOrDefault(x => x.ID.Equals(@"HOME_RIBBONTAB_ACROBAT_READER_MENUITEM"));
            // The Acrobat menu entry is taken out of the shared list. If it existed, that same
            // object gets the PDF small icon, and its LabelKey is cleared so that Label holds the
            // Home tab's PDF tooltip title.
            CDtRibbonTabViewModelBase.RibbonControlDataList.Remove(targetPdfControlData);

            if (targetPdfControlData != null)
            {
                // アイコンの指定、ラベルは固定メッセージ
                targetPdfControlData.ImageSource = CDtIconManager.Instance.PdfSmallImageSource;
                targetPdfControlData.LabelKey = null;
                targetPdfControlData.Label = this.RibbonHomeTabViewModel.PdfApplicationOpenToolTipTitle;
            }

            foreach (CDtOutputIconViewModel icon in m_ownerViewModel.Status.OutputIcons)
            {
                if (icon.IsDynamicFunc)
                {
                    if (AvailableRibbonControlDataDictionary.ContainsKey(icon.Id))
                    {
                        AvailableRibbonControlDataDictionary.Remove(icon.Id);
                    }

                    icon.Command = m_ownerViewModel.OutputBarViewModel.OutputIconExecuteCommand;
                    CDtRibbonControlData controlData = new CDtRibbonControlData(icon, DtControlType.Unknown, DtCustomizeType.CustomizeAndQAT);

                    // New control data enters the shared list only when no entry with that ID
                    // exists. An existing list entry keeps its old object, while the dictionary
                    // receives the new one.
                    if (CDtRibbonTabViewModelBase.RibbonControlDataList.SingleOrDefault(x => x.ID.Equals(icon.Id)) == null)
                    {
                        CDtRibbonTabViewModelBase.RibbonControlDataList.Add(controlData);
                    }

                    AvailableRibbonControlDataDictionary.Add(controlData.ID, controlData);
                }
            }

            // Work icons get the same dictionary replacement and command assignment, but this loop
            // adds nothing to the shared list.
            foreach (CDtOutputIconViewModel icon in m_ownerViewModel.Status.WorkIcons)
            {
                if (icon.IsDynamicFunc)
                {
                    if (AvailableRibbonControlDataDictionary.ContainsKey(icon.Id))
                    {
                        AvailableRibbonControlDataDictionary.Remove(icon.Id);
                    }

                    icon.Command = m_ownerViewModel.OutputBarViewModel.OutputIconExecuteCommand;
                    CDtRibbonControlData controlData = new CDtRibbonControlData(icon, DtControlType.Unknown, DtCustomizeType.CustomizeAndQAT);

                    AvailableRibbonControlDataDictionary.Add(controlData.ID, controlData);
                }
            }
        }

        /// <summary>
        /// アウトプットボタンの変更があった際に呼ばれる処理です。
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">パラメータ</param>
        private void outputIconsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Output icon changes also refresh the quick access toolbar through updateRibbon.
            iconsCollectionChangedCore(e, true);
        }

        /// <summary>
        /// ワークボタンの変更があった際に呼ばれる処理です
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">パラメータ</param>
        private void workIconsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Work icon changes refresh only the ribbon tabs.
            iconsCollectionChangedCore(e, false);
        }

        /// <summary>
        /// ボタンの変更があった際に呼ばれる処理です。
        /// </summary>
        /// <param name="e">パラメータ</param>
        /// <param name="i_isOutput">アウトプットボタン変更かどうか</param>
        private void iconsCollectionChangedCore(NotifyCollectionChangedEventArgs e, bool i_isOutput)
        {
            // On Add, each dynamic icon found in the shared list only has its label and small
            // image refreshed; a missing one gets new control data in both the list and the
            // dictionary. Every dynamic ID is collected for updateRibbon.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                IList<string> ids = new Collection<string>();

                foreach (object iconAdded in e.NewItems)
                {
                    // NewItems must hold CDtOutputIconViewModel objects. Any other type becomes
                    // null and reading IsDynamicFunc then throws.
                    CDtOutputIconViewModel icon = iconAdded as CDtOutputIconViewModel;

                    if (icon.IsDynamicFunc)
                    {
                        ids.Add(icon.Id);
                        CDtRibbonControlData targetmenuItem = CDtRibbonTabViewModelBase.RibbonControlDataList.SingleOrDefault(x => x.ID.Equals(icon.Id));
                        if (targetmenuItem != null)
                        {
                            targetmenuItem.Label = icon.DisplayName;
                            targetmenuItem.ImageSource = icon.IconSmallImageSource;
                        }
                        else
                        {
                            DtCustomizeType customizeType = i_isOutput ? DtCustomizeType.CustomizeAndQAT : DtCustomizeType.CustomizeAndQAT;

                            // The command is set before the control data wraps the icon, so the
                            // ribbon control runs the output bar's execute command.
                            icon.Command = m_ownerViewModel.OutputBarViewModel.OutputIconExecuteCommand;
                            CDtRibbonControlData controlData = new CDtRibbonControlData(icon, DtControlType.Unknown, customizeType);

                            CDtRibbonTabViewModelBase.RibbonControlDataList.Add(controlData);
                            // The dictionary check avoids an ArgumentException when an entry with
                            // the same ID is already present.
                            if (!AvailableRibbonControlDataDictionary.ContainsKey(icon.Id))
                            {
                                AvailableRibbonControlDataDictionary.Add(controlData.ID, controlData);
                            }
                        }
                    }
                }

                updateRibbon(i_isOutput, ids);
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                // On Remove, the matching entry is dropped from both the list and the dictionary.
                // Each dynamic ID is still passed to updateRibbon even when no entry was found.
                IList<string> ids = new Collection<string>();

                foreach (object icon in e.OldItems)
                {
                    CDtOutputIconViewModel iconViewModel = icon as CDtOutputIconViewModel;

                    if (iconViewModel.IsDynamicFunc)
                    {
                        ids.Add(iconViewModel.Id);
                        CDtRibbonControlData controlData = CDtRibbonTabViewModelBase.RibbonControlDataList.SingleOrDefault(x => x.ID.Equals(iconViewModel.Id));

                        if (controlData != null)
                        {
                            CDtRibbonTabViewModelBase.RibbonControlDataList.Remove(controlData);
                            if (AvailableRibbonControlDataDictionary.ContainsKey(controlData.ID))
                            {
                                AvailableRibbonControlDataDictionary.Remove(controlData.ID);
                            }
                        }
                    }
                }

                updateRibbon(i_isOutput, ids);
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // On Reset, the old items are not read. Instead, the shared list is scanned for
                // entries with a DynamicControlViewModel whose ID is not a work icon. This runs
                // for both collections, and no updateRibbon call follows.
                IList<CDtRibbonControlData> deleteRibbonControlDataList = new Collection<CDtRibbonControlData>();

                foreach (CDtRibbonControlData ribbonControlData in CDtRibbonTabViewModelBase.RibbonControlDataList)
                {
                    if (ribbonControlData.DynamicControlViewModel != null && !CDtOutputBarCheckCommon.IsWorkIcon(ribbonControlData.ID))
                    {
                        deleteRibbonControlDataList.Add(ribbonControlData);
                    }
                }

                // Removal happens in a second pass because changing RibbonControlDataList while
                // the foreach above enumerates it would throw.
                foreach (CDtRibbonControlData controlData in deleteRibbonControlDataList)
                {
                    CDtRibbonTabViewModelBase.RibbonControlDataList.Remove(controlData);
                    if (AvailableRibbonControlDataDictionary.ContainsKey(controlData.ID))
                    {
                        AvailableRibbonControlDataDictionary.Remove(controlData.ID);
                    }
                }
            }
        }

        /// <summary>
        /// アウトプットボタン/ワークボタンに変更かけた場合に呼ばれるメソッドです。
        /// </summary>
        /// <param name="i_isOutput">アウトプットボタンの変更かどうか</param>
        /// <param name="i_controlIds">コントロールのID</param>
        private void updateRibbon(bool i_isOutput, IList<string> i_controlIds)
        {
            // The affected tabs are always refreshed; the quick access toolbar only for output
            // icon changes.
            UpdateTargetRibbonTabs(i_controlIds);
            if (i_isOutput)
            {
                QuickAccessToolBarManager.UpdateTargetControl(i_controlIds);
            }
        }

        /// <summary>
        /// カスタマイズ情報にモーダルタブかコンテキストタブかを設定します。
        /// </summary>
        /// <param name="i_ribbonInfo">カスタマイズ情報</param>
        private static void setTabType(CDtRibbonCustomizeRibbonInfo i_ribbonInfo)
        {
            // A modal ID takes precedence, so an ID in both lists gets only IsModal. The flags are
            // only ever set to true, never cleared: "RibbonPreviewTabKey" becomes modal,
            // "RibbonSearchTabKey" becomes contextual, and other IDs are left untouched.
            foreach (CDtRibbonCustomizeTabInfo tabInfo in i_ribbonInfo.Tabs)
            {
                if (s_modalTabIDList.Contains(tabInfo.ID))
                {
                    tabInfo.IsModal = true;
                }
                else if (s_contextTabIDList.Contains(tabInfo.ID))
                {
                    tabInfo.IsContextual = true;
                }
            }
        }

        #endregion PrivateGFunction
    }
}
