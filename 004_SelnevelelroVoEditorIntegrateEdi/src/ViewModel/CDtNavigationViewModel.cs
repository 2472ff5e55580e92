/*
 * Keeps the navigation pane's tabs for the current editing mode: an ObservableCollection of
 * TabItem, each holding a CDtNavigationTabItemViewModel built from the mode's CDtNavigationTabInfo
 * list. On the first Loaded command it restores the stored visibility, width and last selected
 * tab, then hands setNavigationTabs to the thread order control and keeps the returned ID.
 * CanEditCommand later passes that ID to Start at ApplicationIdle priority. ChangeEditModeCommand
 * saves the outgoing mode's tab state, builds any missing tabs synchronously, then reorders and
 * collapses tabs so that only the new mode's tabs show, in list order. Thumbnail-style tabs share
 * one lazily created view and view model, which Dispose releases along with the tab items.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using Selnevel.elroVo.Editor.Integrate.Editor.ThreadControl;
using Selnevel.elroVo.Editor.Integrate.Editor.View;
using System.Globalization;
using System.Reflection;
using System.Windows.Threading;
using System.Threading;
using System.Threading.Tasks;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// class for Navigation Stack
    /// </summary>
    [CLSCompliant(false)]
    public class CDtNavigationViewModel : CDtViewModelBase, IDisposable
    {
        #region [Member]

        #region [Constant]
        /// <summary>
        /// NavigationTabKeys
        /// </summary>
        public const string NAVI_THUMBNAIL_LIST_TAB_KEY = "ThumbnailNavigationTabItem";
        #endregion

        #region [Private Member]
        /// <summary>
        /// for NAVI_THUMBNAIL_LIST_TAB_HEADER
        /// </summary>
        private const string NAVI_THUMBNAIL_LIST_TAB_HEADER =
            @"pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/tab_thumb.png";

        /// <summary>
        /// _commonStatusViewModel
        /// </summary>
        private CDtCommonStatusViewModel _commonStatusViewModel;

        /// <summary>
        /// _tabItems
        /// </summary>
        private ObservableCollection<TabItem> _tabItems;

        /// <summary>
        /// _thumbnailNavigationViewModel
        /// </summary>
        private CDtThumbnailNavigationViewModel _thumbnailNavigationViewModel;

        /// <summary>
        /// _thumbnailNavigationView
        /// </summary>
        private CDtThumbnailNavigationView _thumbnailNavigationView;

        /// <summary>
        /// for CDtNavigationViewModel.
        /// </summary>
        private bool m_FirstLoaded = true;

        /// <summary>
        /// for Thread Orderrer.
        /// </summary>
        private string m_makeNavigationTabThreadID;
        #endregion

        #region [Internal Member]
        /// <summary>
        /// for CDtEditorParameter.
        /// </summary>
        private CDtEditorParameter m_editorParameter;

        /// <summary>
        /// m_threadOrderControl
        /// </summary>
        private CDtThreadOrderControl m_threadOrderControl;
        #endregion

        #region [Command Members]
        /// <summary>
        /// for LoadedCommand.
        /// </summary>
        private CDtIntegrateRelayCommand _loadedCommand;

        /// <summary>
        /// CanEditCommand
        /// </summary>
        private CDtIntegrateRelayCommand _canEditCommand;

        /// <summary>
        /// _changeEditModeCommand
        /// </summary>
        private CDtIntegrateRelayCommand _changeEditModeCommand;

        /// <summary>
        /// for IsNavigationPaneVisibleFalseCommand
        /// </summary>
        private CDtIntegrateRelayCommand _isNavigationPaneVisibleFalseCommand;
        #endregion

        #endregion

        #region [Constructor]
        /// <summary>
        /// default constructor
        /// </summary>
        private CDtNavigationViewModel()
        {
            // This constructor only writes start and end log entries and sets no field, so an
            // instance made this way would have a null TabItems and CommonStatusViewModel; being
            // private, it can only be called from inside the class.
            try
            {
                // Debug log for Constructor.
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);

            }
            finally
            {
                // Debug log for Constructor.
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_editorParameter">Editor parameter</param>
        internal CDtNavigationViewModel(CDtEditorParameter i_editorParameter)
        {
            // Every other member reads state that this constructor takes from i_editorParameter:
            // the common status view model, the thread order control and the parameter itself,
            // which is later passed to the thumbnail view model. A null i_editorParameter throws
            // on its first member read, and the finally block still logs the end.
            try
            {
                // Debug log for Constructor.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);

                // Common status property.
                this.CommonStatusViewModel = i_editorParameter.CommonStatusViewModel;

                // Order control.
                this.m_threadOrderControl = i_editorParameter.ThreadOrderControl;

                // Editor parameter
                this.m_editorParameter = i_editorParameter;

                // Create TabItems collection.
                this.TabItems = new ObservableCollection<TabItem>();
            }
            finally
            {
                // Debug log for Constructor.
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }
        #endregion

        #region [Properties]

        ///  <summary>
        /// property for _commonStatusViewModel
        ///  </summary>
        [CLSCompliant(false)]
        public CDtCommonStatusViewModel CommonStatusViewModel
        {
            // Returns the instance taken from the editor parameter; Dispose clears the backing
            // field directly, so no change notification is raised at that point.
            get { return this._commonStatusViewModel; }
            private set
            {
                // The setter is private and is only used by the constructor, so bindings see this
                // value change just once.
                this._commonStatusViewModel = value;
                base.NotifyPropertyChanged("CommonStatusViewModel");
            }
        }

        /// <summary>
        /// TabItems
        /// </summary>
        public ObservableCollection<TabItem> TabItems
        {
            // Views bind to this collection; tabs are added, moved and collapsed in place rather
            // than by replacing the collection.
            get { return this._tabItems; }
            private set
            {

                // Replacing the whole collection raises TabItems so that bindings pick up the new
                // instance; changes to its items are reported by the collection itself.
                this._tabItems = value;
                base.NotifyPropertyChanged("TabItems");
            }
        }

        /// <summary>
        /// property for ThumbnailNavigationViewModel
        /// </summary>
        internal CDtThumbnailNavigationViewModel ThumbnailNavigationViewModel
        {
            // CheckerIgnore HelpMessageChecker - Get setter のコンテクストで指定がないがパフォーマンスを優先
            get
            {
                // Created on first read from m_editorParameter and then cached, so every thumbnail
                // tab shares this one view model.
                if (this._thumbnailNavigationViewModel == null)
                {
                    this._thumbnailNavigationViewModel = new CDtThumbnailNavigationViewModel(this.m_editorParameter);
                }

                return this._thumbnailNavigationViewModel;
            }
        }

        /// <summary>
        /// property for ThumbnailNavigationView
        /// </summary>
        internal CDtThumbnailNavigationView ThumbnailNavigationView
        {
            // CheckerIgnore HelpMessageChecker - Get setter のコンテクストで指定がないがパフォーマンスを優先
            get
            {
                // The view is created on first read and cached; getThumbnailNavigationView hands
                // this same instance to every thumbnail tab it builds.
                if (this._thumbnailNavigationView == null)
                {
                    this._thumbnailNavigationView = new CDtThumbnailNavigationView();
                }

                return this._thumbnailNavigationView;
            }
        }
        #endregion

        #region [LoadedCommand]
        /// <summary>
        /// for LoadedCommand.
        /// </summary>
        public ICommand LoadedCommand
        {
            get
            {
                // Created on first read and cached, so every binding receives the same command
                // instance.
                if (this._loadedCommand == null)
                {
                    this._loadedCommand = new CDtIntegrateRelayCommand(this.LoadedExecute, false);
                }

                return this._loadedCommand;
            }
        }

        /// <summary>
        /// for LoadedCommand.
        /// </summary>
        /// <param name="parameter">Argument for this method</param>
        private void LoadedExecute(object parameter)
        {
            // Runs its setup only while m_FirstLoaded is true; later Loaded events only log. When
            // the mode has NavigationInfo, the visibility, width and last selected tab come from
            // LoadNavigationInfoData, and tab building is queued instead of being done here.
            try
            {
                // Debug log for this method.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

                // Only on the first load.
                if (this.m_FirstLoaded == true)
                {
                    // Set setting value if EditingMode.NavigationInfo exists.
                    if (this.CommonStatusViewModel.ModeManager.CurrentEditingMode.NavigationInfo != null)
                    {
                        // Loads the stored navigation settings for the current mode; a null result
                        // would throw on the next line.
                        var navigationInfoData = this.CommonStatusViewModel.ModeManager.CurrentEditingMode.NavigationInfo.LoadNavigationInfoData();
                        // Visibility is restored before the width check below, because that check
                        // reads this property back.
                        this.CommonStatusViewModel.IsNavigationPaneVisible = navigationInfoData.IsNavigationVisible;

                        // Update width if visible only.
                        if (this.CommonStatusViewModel.IsNavigationPaneVisible)
                        {
                            // The live pane width is applied only when the pane is shown, so a
                            // hidden pane keeps whatever width it had before.
                            this.CommonStatusViewModel.InternalProperty.NavigationPaneWidth = navigationInfoData.NavigationPaneWidth;
                        }

                        // ArchivalNavigationPaneWidth takes the stored width whether or not the
                        // pane is visible, unlike NavigationPaneWidth above; the width is read
                        // through Value.
                        this.CommonStatusViewModel.InternalProperty.ArchivalNavigationPaneWidth = navigationInfoData.NavigationPaneWidth.Value;
                        // This has to be written before the task is queued, because
                        // setNavigationTabs reads LastSelectedNavigationTabInfo from the mode to
                        // decide which tab it builds first.
                        this.CommonStatusViewModel.ModeManager.CurrentEditingMode.NavigationInfo.LastSelectedNavigationTabInfo = navigationInfoData.LastSelectedNavigationTabInfo;
                        // The current tab mirrors the restored last selection, so the pane opens
                        // on the tab that was selected when the settings were stored.
                        this.CommonStatusViewModel.InternalProperty.CurrentNavigationTabInfo =
                            this.CommonStatusViewModel.ModeManager.CurrentEditingMode.NavigationInfo.LastSelectedNavigationTabInfo;
                        // Tabs are not built here: SetTask receives setNavigationTabs and the mode
                        // and returns an ID, which is kept until CanEditExecute passes it to
                        // Start. When the mode has no NavigationInfo this branch is skipped and
                        // the field stays null.
                        this.m_makeNavigationTabThreadID = this.setNavigationTabAtMode(this.CommonStatusViewModel.ModeManager.CurrentEditingMode);
                    }
                    else
                    {
                        // Not visible pane
                        this.CommonStatusViewModel.IsNavigationPaneVisible = false;
                    }
                }
            }
            finally
            {
                // The flag is cleared in finally, so a first load that throws is not retried on
                // the next Loaded event.
                this.m_FirstLoaded = false;
                // Debug log for this method.
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }
        #endregion

        #region [CanEditCommand]
        /// <summary>
        /// CanEditCommand
        /// </summary>
        public ICommand CanEditCommand
        {
            get
            {
                // Created on first read and cached, so every binding receives the same command
                // instance.
                if (this._canEditCommand == null)
                {
                    this._canEditCommand = new CDtIntegrateRelayCommand(this.CanEditExecute, false);
                }

                return this._canEditCommand;
            }
        }

        /// <summary>
        /// CanEditCommand
        /// </summary>
        /// <param name="parameter">Argument for this method</param>
        private void CanEditExecute(object parameter)
        {
            // Debug log for this method.
            CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);

            // Hands the ID saved by LoadedExecute to the thread order control and then clears it.
            try
            {
                // The ID is copied into a local because the lambda below runs later, after the
                // field has been cleared; a lambda reading the field would see the empty string
                // instead.
                var threadID = this.m_makeNavigationTabThreadID;

                // Dispatcher.CurrentDispatcher is the dispatcher of the calling thread.
                // ApplicationIdle priority defers Start until that dispatcher has no
                // higher-priority work left, such as input and rendering.
                Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => this.m_threadOrderControl.Start(threadID)),
                    System.Windows.Threading.DispatcherPriority.ApplicationIdle);

                // Set ThreadID
                this.m_makeNavigationTabThreadID = string.Empty;
            }
            finally
            {
                // Debug log for this method.
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }

        }

        #endregion

        #region [ChangeEditModeCommand]
        /// <summary>
        /// The command for <see cref="T:ChangeEditMode"/> method.
        /// </summary>
        public ICommand ChangeEditModeCommand
        {
            get
            {
                // Created on first read and cached, so every binding receives the same command
                // instance.
                if (this._changeEditModeCommand == null)
                {
                    this._changeEditModeCommand = new CDtIntegrateRelayCommand(this.ChangeEditModeExecute, false);
                }

                return this._changeEditModeCommand;
            }
        }

        /// <summary>
        /// Command for ChangeEditModeCommand.
        ///
        /// </summary>
        /// <param name="parameter">Argument for this method</param>
        private void ChangeEditModeExecute(object parameter)
        {
            // The state of the mode being left is saved first, and then the new mode's stored
            // settings are applied. Its tabs are built at once on this thread, moved to match its
            // NavigationTabList order, and every TabItem past that list's length is collapsed.
            try
            {
                // Debug log for this method.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);

                // Without the status view model, its internal properties or a current mode,
                // nothing can be saved or restored, so the method returns early; the finally block
                // still logs the end. ModeManager itself is read without a check.
                if (this.CommonStatusViewModel == null || this.CommonStatusViewModel.InternalProperty == null
                        || this.CommonStatusViewModel.ModeManager.CurrentEditingMode == null)
                {
                    return;
                }

                // Set parameter for navigation before edit mode if there are necessarily.
                if (this.CommonStatusViewModel.InternalProperty.BeforeEditMode.NavigationInfo != null)
                {
                    // Stores the current tab on the outgoing mode's NavigationInfo. BeforeEditMode
                    // is dereferenced without a null check, so it must be set whenever
                    // InternalProperty is.
                    this.CommonStatusViewModel.InternalProperty.BeforeEditMode.NavigationInfo.LastSelectedNavigationTabInfo =
                        this.CommonStatusViewModel.InternalProperty.CurrentNavigationTabInfo;
                    // The outgoing mode's visibility is taken from
                    // InternalProperty.IsNavigationPaneVisible, while the incoming mode's
                    // visibility is written to CommonStatusViewModel.IsNavigationPaneVisible
                    // below.
                    this.CommonStatusViewModel.InternalProperty.BeforeEditMode.NavigationInfo.IsNavigationVisible =
                        this.CommonStatusViewModel.InternalProperty.IsNavigationPaneVisible;
                }

                // Set parameter for navigation current edit mode if there are necessarily.
                if (this.CommonStatusViewModel.ModeManager.CurrentEditingMode.NavigationInfo != null)
                {
                    // Declared before the load, and read again further down when the current tab
                    // has to be chosen.
                    CDtNavigationInfoData navigationInfoData = null;
                    // Get navigation info data for current edit mode.
                    navigationInfoData = this.CommonStatusViewModel.ModeManager.CurrentEditingMode.NavigationInfo.LoadNavigationInfoData();
                    // As in LoadedExecute, visibility is set before the width check that reads it
                    // back.
                    this.CommonStatusViewModel.IsNavigationPaneVisible = navigationInfoData.IsNavigationVisible;

                    // Update width if visible only.
                    if (this.CommonStatusViewModel.IsNavigationPaneVisible)
                    {
                        // The live pane width changes only when the new mode shows its pane.
                        this.CommonStatusViewModel.InternalProperty.NavigationPaneWidth = navigationInfoData.NavigationPaneWidth;
                    }

                    // The archival width always takes the stored value, visible or not.
                    this.CommonStatusViewModel.InternalProperty.ArchivalNavigationPaneWidth = navigationInfoData.NavigationPaneWidth.Value;
                    // The restored current tab must be set before the matching check further down,
                    // which compares its ID against the mode's tabs.
                    this.CommonStatusViewModel.InternalProperty.CurrentNavigationTabInfo = navigationInfoData.LastSelectedNavigationTabInfo;
                    // Unlike LoadedExecute, tabs are built synchronously here, so every tab of
                    // this mode has a TabItem before the reordering loop below looks it up by ID.
                    this.setNavigationTabs(this.CommonStatusViewModel.ModeManager.CurrentEditingMode);

                    // This list defines which tabs the new mode shows and in what order; TabItems
                    // is rearranged to match it.
                    var naviTabList = this.CommonStatusViewModel.ModeManager.CurrentEditingMode.NavigationInfo.NavigationTabList;

                    // Move tabItem that sorted naviTab order.
                    for (var i = 0; i < naviTabList.Count; i++)
                    {
                        // Finds the TabItem whose view model carries this list entry's ID. The
                        // cast assumes every TabItem is a CDtNavigationTabItem; that holds for
                        // every TabItem this class creates.
                        var tab = this.TabItems.Where(tabItem => ((tabItem as CDtNavigationTabItem).DataContext as CDtNavigationTabItemViewModel).NavigationTabID.Equals(naviTabList[i].NavigationTabID)).FirstOrDefault();
                        // An entry with no matching TabItem is skipped, and its position is then
                        // held by whichever tab already sits there.
                        if (tab != null)
                        {
                            // Example: TabItems [B, A, C] with naviTabList [A, B]. At i = 0, A is
                            // at index 1 and moves to 0, giving [A, B, C]; at i = 1, B is already
                            // at 1 and stays put.
                            var indexBefore = this.TabItems.IndexOf(tab);

                            // Move tabItem to be same order as naviTabList.
                            if (!indexBefore.Equals(i))
                            {
                                // Move shifts the tabs in between by one position, so tabs already
                                // placed at lower indices keep their places as the loop advances.
                                this.TabItems.Move(this.TabItems.IndexOf(tab), i);
                            }
                        }
                    }

                    // Change visible
                    for (var i = 0; i < this.TabItems.Count; i++)
                    {
                        // Visibility depends only on position: after the reorder, the first
                        // naviTabList.Count items are this mode's tabs. In the example above, A
                        // and B become visible and C is collapsed.
                        this.TabItems[i].Visibility = (i < naviTabList.Count) ? Visibility.Visible : Visibility.Collapsed;
                    }

                    // For check of initial displayed tab change to subsequent displayed tab
                    var selectNaviTab = naviTabList.Where(naviTab => naviTab.NavigationTabID.Equals(this.CommonStatusViewModel.InternalProperty.CurrentNavigationTabInfo.NavigationTabID)).FirstOrDefault();

                    // When the current tab ID matches none of this mode's tabs, the current tab is
                    // reset to the mode's stored last selection.
                    if (selectNaviTab == null)
                    {
                        // When you call outside of edit mode
                        if (navigationInfoData != null)
                        {
                            // Falls back to the last selection stored in the data that was just
                            // loaded.
                            this.CommonStatusViewModel.InternalProperty.CurrentNavigationTabInfo = navigationInfoData.LastSelectedNavigationTabInfo;
                        }
                        else
                        {
                            // When you call outside of edit mode and edit mode stored setting is missing.
                            this.CommonStatusViewModel.InternalProperty.CurrentNavigationTabInfo =
                                this.CommonStatusViewModel.ModeManager.CurrentEditingMode.NavigationInfo.LastSelectedNavigationTabInfo;
                        }
                    }
                }
                else
                {
                    // Not visible pane
                    this.CommonStatusViewModel.IsNavigationPaneVisible = false;
                    // For a mode without navigation the current tab is cleared. TabItems is left
                    // as it was, so tabs from earlier modes stay in the collection.
                    this.CommonStatusViewModel.InternalProperty.CurrentNavigationTabInfo = null;
                }
            }
            finally
            {
                // Debug log for this method.
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }
        #endregion

        #region [IsNavigationPaneVisibleFalseCommand]
        /// <summary>
        /// The command for <see cref="T:IsNavigationPaneVisibleFalse"/> method.
        /// </summary>
        public ICommand IsNavigationPaneVisibleFalseCommand
        {
            get
            {
                // Created on first read and cached. This is the only command here that uses the
                // one-argument CDtIntegrateRelayCommand constructor.
                if (this._isNavigationPaneVisibleFalseCommand == null)
                {
                    this._isNavigationPaneVisibleFalseCommand = new CDtIntegrateRelayCommand(this.isNavigationPaneVisibleFalseExecute);
                }

                return this._isNavigationPaneVisibleFalseCommand;
            }
        }

        /// <summary>
        /// The command executive for <see cref="T:IsNavigationPaneVisibleFalse"/> method.
        ///
        /// </summary>
        /// <param name="parameter">Argument for this method</param>
        private void isNavigationPaneVisibleFalseExecute(object parameter)
        {
            // Hides the pane; the parameter is only written to the log.
            try
            {
                // Debug log for this method.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);
                // Only the pane's visibility changes; the tabs and the current tab info stay as
                // they were.
                this.CommonStatusViewModel.IsNavigationPaneVisible = false;
            }
            finally
            {
                // Debug log for this method.
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }
        #endregion

        #region [Method]
        /// <summary>
        /// Set Navigation Tab Item.
        /// </summary>
        internal void SetNavigationTabReadyLaunch()
        {
            // Appends one TabItem for each entry of the current mode's NavigationTabList, in list
            // order. NavigationInfo is dereferenced without a check, so the current mode must have
            // one. Unlike setNavigationTab, it appends without looking for an existing TabItem
            // with the same ID.
            try
            {
                // Debug log for this method.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
                // Iterates the current mode's tab list as it stands when this is called.
                foreach (var navigationTabInfo
                    in this.CommonStatusViewModel.ModeManager.CurrentEditingMode.NavigationInfo.NavigationTabList)
                {
                    // A new tab item is made for each entry, and its view model is picked by
                    // navigation style just below.
                    var tabItem = new CDtNavigationTabItem();
                    CDtNavigationTabItemViewModel tabItemViewModel;

                    // A thumbnail-style entry ignores its own ID, title and image and uses the
                    // fixed key, glossary title and header image; any other style takes all of
                    // these from the entry.
                    if (DtNavigationStyle.Thumbnail.Equals(navigationTabInfo.NavigationStyle))
                    {
                        // The shared thumbnail view is handed over with its DataContext set. The
                        // command-binding method is passed as a method group, so the bindings are
                        // read only when the tab view model invokes it.
                        tabItemViewModel = new CDtNavigationTabItemViewModel(
                                                        this.getThumbnailNavigationView(),
                                                        this.getThumnailNavigationCommandBindings,
                                                        NAVI_THUMBNAIL_LIST_TAB_KEY,
                                                        Application.Current.TryFindResource("GL_ITE_0005_0001") as string,
                                                        NAVI_THUMBNAIL_LIST_TAB_HEADER);
                    }
                    else
                    {
                        // GetNavigationTab is invoked right away, so the tab's content is built
                        // when the tab is created. TryFindResource with an as-string cast gives a
                        // null title when the glossary key is missing or not a string.
                        tabItemViewModel = new CDtNavigationTabItemViewModel(
                                                        navigationTabInfo.GetNavigationTab.Invoke(),
                                                        navigationTabInfo.GetNavigationTabCommandBindings,
                                                        navigationTabInfo.NavigationTabID,
                                                        Application.Current.TryFindResource(navigationTabInfo.TabItemTitleGlossaryID) as string,
                                                        navigationTabInfo.TabItemHeaderImagePath);
                    }

                    // The tab item gets its view model as DataContext; later lookups by
                    // NavigationTabID read it back from there.
                    tabItem.DataContext = tabItemViewModel;
                    // Tabs are appended in list order, which matches the order
                    // ChangeEditModeExecute later enforces.
                    this.TabItems.Add(tabItem);
                }
            }
            finally
            {
                // Debug log for this method.
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Set Math Thumbnail List By the edit mode.
        /// </summary>
        /// <param name="i_editMode">EditMode</param>
        /// <returns>Order Thread ID</returns>
        private string setNavigationTabAtMode(CDtEditingMode i_editMode)
        {
            // FromCurrentSynchronizationContext captures the calling thread's context and throws
            // InvalidOperationException when that thread has none, so this must be called from the
            // dispatcher thread. LoadedExecute calls it from the command handler.
            var _synchronizationTaskScheduler = TaskScheduler.FromCurrentSynchronizationContext();

            // Order Make Thumbnail List
            return this.m_threadOrderControl.SetTask(this.setNavigationTabs, i_editMode, null, _synchronizationTaskScheduler, 0);
        }

        /// <summary>
        /// Set Math Thumbnail List.
        /// </summary>
        /// <param name="i_param">Parameter</param>
        private void setNavigationTabs(object i_param)
        {
            // A parameter that is not a CDtEditingMode becomes null, and the next dereference of
            // editMode throws.
            var editMode = i_param as CDtEditingMode;

            // Create all tab list of edit mode.
            var allTabList = new System.Collections.Generic.List<CDtNavigationTabInfo>();

            // Set current navigation tab first.
            allTabList.Add(editMode.NavigationInfo.LastSelectedNavigationTabInfo);

            // Set No current navigation tab.
            var otherNavigationInfoList = editMode.NavigationInfo.NavigationTabList.Where(navigationTabInfo => !(navigationTabInfo.Equals(editMode.NavigationInfo.LastSelectedNavigationTabInfo))).ToList();
            // The rest keep their list order. Example: list [A, B, C] with B last selected gives
            // [B, A, C]. If the last selection is not in the list, it is still processed first and
            // all list entries follow.
            allTabList.AddRange(otherNavigationInfoList);

            // Each info either creates a TabItem or fills in a missing Content on an existing one;
            // new items are appended in this processing order.
            foreach (var i in allTabList)
            {
                // The status view model argument is only written to setNavigationTab's log; the
                // method itself reads this.CommonStatusViewModel.
                this.setNavigationTab(i, this.CommonStatusViewModel, editMode);
            }
        }

        /// <summary>
        /// Set navigation tab for Edit mode.
        /// </summary>
        /// <param name="navigationTabInfo">Navigation Tab Info</param>
        /// <param name="commonStatusViewModel">Common Status View Model</param>
        /// <param name="editMode">Current Edit Mode</param>
        private void setNavigationTab(CDtNavigationTabInfo navigationTabInfo,
                                        CDtCommonStatusViewModel commonStatusViewModel,
                                        CDtEditingMode editMode)
        {
            // Looks up an existing TabItem by NavigationTabID. If none exists, one is built just
            // as SetNavigationTabReadyLaunch builds one and is added collapsed when it belongs to
            // another mode. If one exists, only its missing content is filled in.
            try
            {
                // Debug log for this method.
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", navigationTabInfo, commonStatusViewModel, editMode);

                // Get a TabItem of the tab that initializes it.
                var tabItem = this.TabItems.Where(item => (item.DataContext as CDtNavigationTabItemViewModel).NavigationTabID.Equals(navigationTabInfo.NavigationTabID)).FirstOrDefault();

                // Create NavigationTabItem and NavigationTabItemViewModel.
                if (tabItem == null)
                {
                    // No TabItem has this ID yet, so a new item and view model are built, using
                    // the same style rules as SetNavigationTabReadyLaunch.
                    tabItem = new CDtNavigationTabItem();
                    CDtNavigationTabItemViewModel tabItemViewModel;

                    // Thumbnail tabs share the single thumbnail view and use the fixed key, so
                    // thumbnail entries from any mode map to the one ID
                    // NAVI_THUMBNAIL_LIST_TAB_KEY.
                    if (DtNavigationStyle.Thumbnail.Equals(navigationTabInfo.NavigationStyle))
                    {
                        tabItemViewModel = new CDtNavigationTabItemViewModel(
                                                        this.getThumbnailNavigationView(),
                                                        this.getThumnailNavigationCommandBindings,
                                                        NAVI_THUMBNAIL_LIST_TAB_KEY,
                                                        Application.Current.TryFindResource("GL_ITE_0005_0001") as string,
                                                        NAVI_THUMBNAIL_LIST_TAB_HEADER);
                    }
                    else
                    {
                        // For any other style the content is built now by invoking
                        // GetNavigationTab, and the entry's ID, glossary title and header image
                        // are used.
                        tabItemViewModel = new CDtNavigationTabItemViewModel(
                                                        navigationTabInfo.GetNavigationTab.Invoke(),
                                                        navigationTabInfo.GetNavigationTabCommandBindings,
                                                        navigationTabInfo.NavigationTabID,
                                                        Application.Current.TryFindResource(navigationTabInfo.TabItemTitleGlossaryID) as string,
                                                        navigationTabInfo.TabItemHeaderImagePath);
                    }

                    // The view model becomes the tab's DataContext, so later lookups by ID can
                    // find this tab.
                    tabItem.DataContext = tabItemViewModel;

                    // In order to avoid getting out of mode.
                    if (!this.CommonStatusViewModel.ModeManager.CurrentEditingModeKey.Equals(navigationTabInfo.EditModeKey))
                    {
                        // The item is collapsed before being added, so it is never shown in the
                        // wrong mode even briefly.
                        tabItem.Visibility = Visibility.Collapsed;
                    }

                    // New tabs go to the end of the collection; ChangeEditModeExecute moves them
                    // into order afterwards.
                    this.TabItems.Add(tabItem);
                }
                else
                {
                    // The tab already exists. Its content is built only when Content is null, so
                    // an existing view is kept rather than rebuilt.
                    var tabItemViewModel = tabItem.DataContext as CDtNavigationTabItemViewModel;

                    if (tabItemViewModel != null && tabItemViewModel.Content == null)
                    {
                        if (DtNavigationStyle.Thumbnail.Equals(navigationTabInfo.NavigationStyle))
                        {
                            // The thumbnail content is the shared view, with its DataContext set
                            // again by getThumbnailNavigationView.
                            tabItemViewModel.Content = this.getThumbnailNavigationView();
                        }
                        else
                        {
                            // GetNavigationTab runs here only while Content is null; if it returns
                            // null, the next call tries again.
                            tabItemViewModel.Content = navigationTabInfo.GetNavigationTab.Invoke();
                        }
                    }
                }
            }
            finally
            {
                // Debug log for this method.
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Get the ThumbnailNavigationView DataContext binded to ThumbnailNavigationViewModel.
        /// </summary>
        /// <returns>the ThumbnailNavigationView</returns>
        private FrameworkElement getThumbnailNavigationView()
        {
            // Reading ThumbnailNavigationView creates the view on first use, and reading
            // ThumbnailNavigationViewModel does the same for the view model. Each call re-binds
            // the shared view to the shared view model.
            if (this.ThumbnailNavigationView != null)
            {
                this.ThumbnailNavigationView.DataContext = this.ThumbnailNavigationViewModel;
            }

            // The same instance is returned every time, so all thumbnail tabs reference one view.
            return this.ThumbnailNavigationView;
        }

        /// <summary>
        /// Get the command bindings of the thumbnail navigation view.
        /// </summary>
        /// <returns>the ThumbnailNavigationView</returns>
        private CommandBindingCollection getThumnailNavigationCommandBindings()
        {
            // Going through getThumbnailNavigationView means that reading the bindings also
            // creates and binds the shared view if that has not happened yet.
            var thumbnailNavigationView = this.getThumbnailNavigationView();

            // Returns the shared view's own CommandBindings collection.
            return thumbnailNavigationView.CommandBindings;
        }
        #endregion

        #region [Dispose]
        /// <summary>
        /// Release resource.
        /// </summary>
        public void Dispose()
        {
            // Releases the managed references and then tells the garbage collector that this
            // object needs no finalization.
            this.Dispose(true);
            // SuppressFinalize comes after Dispose(true), so it is skipped if releasing throws.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Release resource. At the time of at finalize.
        /// </summary>
        /// <param name="disposing">True if managed.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Each field is nulled after use, so a second Dispose finds nothing to release and
            // only logs. Failures are logged and then rethrown.
            try
            {
                // Debug log for this method.
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", disposing);

                // Only the managed path releases anything; with false the method only logs.
                if (disposing == true)
                {
                    //------------------------------
                    // Release of resources.
                    //------------------------------
                    if (this._tabItems != null)
                    {
                        // Each tab's DataContext is cleared, so the tab items stop referencing
                        // their view models.
                        foreach (var tabItem in this._tabItems)
                        {
                            // Every tab item is detached from its view model before the collection
                            // is cleared.
                            tabItem.DataContext = null;
                        }

                        // The collection is emptied and then dropped; TabItems returns null
                        // afterwards, and no change notification is raised.
                        this._tabItems.Clear();
                        this._tabItems = null;
                    }

                    if (this._thumbnailNavigationView != null)
                    {
                        // The shared thumbnail view is detached from its view model before the
                        // reference is dropped.
                        this._thumbnailNavigationView.DataContext = null;
                        this._thumbnailNavigationView = null;
                    }

                    if (this._thumbnailNavigationViewModel != null)
                    {
                        // The thumbnail view model is the only member disposed, since it was
                        // created here. The status view model, thread order control and editor
                        // parameter came from i_editorParameter, so they are only dereferenced.
                        this._thumbnailNavigationViewModel.Dispose();
                        this._thumbnailNavigationViewModel = null;
                    }

                    if (this._commonStatusViewModel != null)
                    {
                        // Only the reference is dropped; the status view model came from the
                        // editor parameter and is not disposed here.
                        this._commonStatusViewModel = null;
                    }

                    if (this.m_threadOrderControl != null)
                    {
                        // Dropping this reference means a later CanEdit execution would have no
                        // control to pass the queued ID to.
                        this.m_threadOrderControl = null;
                    }

                    if (this.m_editorParameter != null)
                    {
                        // The editor parameter is released last; thumbnail creation reads it, but
                        // both thumbnail fields are already cleared.
                        this.m_editorParameter = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Error log of this method.
                CDtDefines.Logger.LogErrorException(ex);
                // A bare throw rethrows the logged exception with its original stack trace, and
                // the finally block still logs the end.
                throw;
            }
            finally
            {
                // Debug log for this method.
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }
        #endregion

        #region [Other-Methods]
        /// <summary>
        /// Redefine ToString.
        /// </summary>
        /// <returns>ToString for this class</returns>
        public override string ToString()
        {
            // The thumbnail members are read through their backing fields so that ToString does
            // not trigger their lazy creation. TabItems prints whatever the collection's ToString
            // returns.
            return string.Format(CultureInfo.CurrentCulture, "CommonStatusViewModel: {0} TabItems: {1} ThumbnailNavigationViewModel: {2} ThumbnailNavigationView: {3} ",
                this.CommonStatusViewModel, this.TabItems, this._thumbnailNavigationViewModel, this._thumbnailNavigationView);
        }
        #endregion
    }
}
