/*
 * Builds and maintains the editor's ribbon. At launch it shows placeholder tabs and the tool tab,
 * then replaces the placeholders with real tabs in dispatcher tasks queued after launch. It also
 * applies the user's tab customization, which is read from and saved to XML files under the common
 * and local application data folders. The host calls LoadRibbonSettings, then
 * SetRibbonTabReadyLaunch, and the view then fires LoadedCommand, CanEditCommand and
 * LaunchDisplayFinishedCommand. CDtPostProcessingManager queues the deferred work and starts it at
 * ApplicationIdle priority. The shared state is RibbonTabList, m_dummyRibbonTabInfoList,
 * CommonStatusViewModel.InternalProperty.CurrentRibbonTabInfo and the UI lock object, which every
 * tab change and deferred task takes. When building a tab fails, the code falls back to restoring
 * default tab settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;
using Selnevel.elroVo.CommonUI.Controls.Ribbon.Dialog;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Exceptions;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using Selnevel.elroVo.Editor.Integrate.Editor.Resources;
using Selnevel.elroVo.Editor.Integrate.Editor.ThreadControl;
using Selnevel.elroVo.Editor.Integrate.Editor.View;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
	internal class CDtRibbonViewModel : CDtRibbonViewModelBase, IDisposable
	{
		/// <summary>
		/// Stays null until the application-menu task queued in
		/// CDtPostProcessingManager.ReadyCreateRibbonUIDelayTask runs, so
		/// GetRibbonApplicationMenuViewModel returns null before then.
		/// </summary>
		private CDtRibbonApplicationMenuViewModel m_ribbonApplicationMenuViewModel;
		private CDtEditorParameter m_editorParameter;
		/// <summary>
		/// True only while SetRibbonTabReadyLaunch builds the tool tab and the start tab.
		/// restoreRibbonTabSettings reads it to choose between restoring the whole default ribbon
		/// and restoring just the one tab that failed.
		/// </summary>
		private bool m_isStartRibbonTabCreating;
		/// <summary>
		/// Cleared in LoadedExecute's finally block, so the launch setup there runs at most once,
		/// even if Loaded fires again or the first run throws.
		/// </summary>
		private bool m_isFirstLoaded = true;
		private CDtToolTabManager m_ToolTabManager;
		private CDtPostProcessingManager m_PostProcessingManager;
		/// <summary>
		/// Tab infos whose entry in RibbonTabList is still a placeholder. exchangeRibbonTab removes
		/// each info once it has handled it, so a later exchange of the same info leaves the
		/// existing tab in place instead of replacing it again.
		/// </summary>
		private Collection<CDtRibbonTabInfo> m_dummyRibbonTabInfoList;

		/// <summary>
		/// Constructor
		/// </summary>
		private CDtRibbonViewModel()
		{
			// Only logs entry and exit; every field keeps its default value, and
			// CommonStatusViewModel stays null.
			try
			{
				CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// The base constructor reads i_editorParameter.CommonStatusViewModel.ModeManager before
		/// the body runs, so a null parameter throws there. The base receives every mode key and
		/// the control IDs that cannot be added in the lite edition.
		/// </summary>
		internal CDtRibbonViewModel(CDtEditorParameter i_editorParameter, GetRibbonApplicationMenuItemListHandler i_getRibbonApplicationMenuItemListHandler)
			: base(i_editorParameter.CommonStatusViewModel.ModeManager.GetModeKeys().ToList(), CDtToolRibbonTabViewModel.NotAddableRibbonControlDataIDListForLiteEdition)
		{
			CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			try
			{
				// Set to true only at the end of reflectOuterOutputIconListAsync, after external
				// output icons are read, so the customize dialog is unavailable until then.
				CanShowCustomizeDialog = false;
				CommonStatusViewModel = i_editorParameter.CommonStatusViewModel;
				m_editorParameter = i_editorParameter;
				m_ToolTabManager = new CDtToolTabManager(m_editorParameter);
				// The post-processing manager keeps a back reference to this instance and reads
				// its private fields from its deferred tasks.
				m_PostProcessingManager = new CDtPostProcessingManager(this, i_editorParameter.ThreadOrderControl, i_getRibbonApplicationMenuItemListHandler);
				// Default settings files sit under the shared common application data folder, and
				// per-user copies sit under the local application data folder, both in an
				// "IntegrateEditor" subfolder.
				DefaultQatSettingsPath =
					Path.Combine(
						CIwAppEnvironment.GetCommonAppDataPath("IntegrateEditor", LocaleType.Neutral),
						"DefaultToolBarList.xml");
				UserQatSettingsPath =
					Path.Combine(
						CIwAppEnvironment.GetLocalAppDataPath("IntegrateEditor", LocaleType.Neutral),
						"ToolBarList.xml");
				LocalAppDataPath =
					CIwAppEnvironment.GetLocalAppDataPath("IntegrateEditor", LocaleType.Neutral);
				DefaultRibbonSettingsPath =
					Path.Combine(
						CIwAppEnvironment.GetCommonAppDataPath("IntegrateEditor", LocaleType.Neutral),
						"DefaultCustomizeTabList.xml");
				UserRibbonSettingsPath =
					Path.Combine(
						CIwAppEnvironment.GetLocalAppDataPath("IntegrateEditor", LocaleType.Neutral),
						"CustomizeTabList.xml");
				MessageCaptionID = CDtCommonDefines.EditorNameGlossaryID;

				// Becomes true only for the duration of exchangeCurrentRibbonTab.
				IsExchangeCurrentRibbonTab = false;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}
		/// <summary>
		/// CommonStatusViewModelの取得
		/// </summary>
		public CDtCommonStatusViewModel CommonStatusViewModel
		{
			get { return _commonStatusViewModel; }
			private set
			{
				_commonStatusViewModel = value;
				NotifyPropertyChanged("CommonStatusViewModel");
			}
		}
		public bool IsModifiedRibbonTab
		{
			get { return _isModifiedRibbonTab; }
			// Raises PropertyChanged on every assignment, even when the value is unchanged.
			set
			{
				_isModifiedRibbonTab = value;
				NotifyPropertyChanged("IsModifiedRibbonTab");
			}
		}

		private CDtCommonStatusViewModel _commonStatusViewModel;
		private bool _isModifiedRibbonTab;
		private RibbonApplicationMenu _ribbonApplicationMenu;
		public RibbonApplicationMenu RibbonApplicationMenu
		{
			get { return _ribbonApplicationMenu; }
			set
			{
				_ribbonApplicationMenu = value;
				NotifyPropertyChanged("RibbonApplicationMenu");
			}
		}
		
		private List<CDtRibbonTabInfo> _frameworkRibbonTabInfoList;
		/// <summary>
		/// Lazily built list holding one entry, the tool tab. Its getter delegate is
		/// m_ToolTabManager.GetToolRibbonTab, so the RibbonTab itself is created only when
		/// something first asks for it.
		/// </summary>
		public List<CDtRibbonTabInfo> FrameworkRibbonTabInfoList
		{
			get
			{
				if (_frameworkRibbonTabInfoList == null)
				{
					_frameworkRibbonTabInfoList = new List<CDtRibbonTabInfo>();

					// TryFindResource returns null when the key is missing, and the "as string"
					// cast also yields null for a non-string resource, so the tab name may be
					// null.
					var pictureBoxRibbonTabName = Application.Current.TryFindResource("GL_ITE_0002_0007") as string;
					CDtRibbonTabInfo ribbonTabInfo = new CDtRibbonTabInfo("", m_ToolTabManager.GetToolRibbonTab, "ToolRibbonTab", pictureBoxRibbonTabName, false);
					// Adding through the property does not rebuild the list, because the backing
					// field was already assigned above; the nested getter call returns that same
					// list.
					FrameworkRibbonTabInfoList.Add(ribbonTabInfo);
				}

				return _frameworkRibbonTabInfoList;
			}
		}

		private CDtCustomizeTabManager _customizeTabManager;
		internal CDtCustomizeTabManager CustomizeTabManager
		{
			get
			{
				if (_customizeTabManager == null)
				{
					_customizeTabManager = new CDtCustomizeTabManager(m_editorParameter);
				}
				return _customizeTabManager;
			}
		}
		internal bool IsExchangeCurrentRibbonTab { get; private set; }

		protected override Dictionary<string, CDtRibbonControlData> InitializeAvailableRibbonControlDataDictionary()
		{
			// Touching CustomizeTabManager here creates it if it does not exist yet, so the
			// available-control dictionary can be filled before any customization runs.
			return CDtRibbonViewModelHelper.InitializeAvailableRibbonControlDataDictionary(CommonStatusViewModel, CustomizeTabManager);
		}

		private CDtIntegrateRelayCommand _loadedCommand;
		public ICommand LoadedCommand
		{
			get
			{
				if (_loadedCommand == null)
				{
					_loadedCommand = new CDtIntegrateRelayCommand(LoadedExecute, false);
				}
				return _loadedCommand;
			}
		}
		private void LoadedExecute(object parameter)
		{
			// The cast yields null for a non-Ribbon parameter. In that case only the
			// ribbon-specific steps below are skipped, and the deferred launch tasks are never
			// registered.
			var ribbon = parameter as Ribbon;
			CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "ribbon={0}", ribbon);
			try
			{
				if (m_isFirstLoaded)
				{
					if (UserTabCustomizeRibbonInfo != null)
					{
						// With user customization, the start tab comes from that customization for
						// the current mode; otherwise it is the mode's default start tab.
						CommonStatusViewModel.InternalProperty.CurrentRibbonTabInfo = CDtCustomizeTabManager.SetStartRibbonTabInfo(CommonStatusViewModel.ModeManager.CurrentEditingMode, UserTabCustomizeRibbonInfo);
					}
					else
					{
						CommonStatusViewModel.InternalProperty.CurrentRibbonTabInfo = CommonStatusViewModel.ModeManager.CurrentEditingMode.RibbonInfo.StartRibbonTabInfo;
					}

					if (ribbon != null)
					{
						ribbon.ShowQuickAccessToolBarOnTop = false;
						// Only registers the deferred QAT, application-menu and launch-display
						// tasks; none of them runs until CanEditCommand calls
						// StartAfterLaunchFinished.
						m_PostProcessingManager.ReadyCreateRibbonUIDelayTask(ribbon);
					}
					QuickAccessToolBarManager.CreateDummyToolBar();
					QuickAccessToolBarManager.SetChevronToolTip();
				}
			}
			finally
			{
				m_isFirstLoaded = false;
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		private CDtIntegrateRelayCommand _canEditCommand;
		public ICommand CanEditCommand
		{
			get
			{
				if (_canEditCommand == null)
				{
					_canEditCommand = new CDtIntegrateRelayCommand(param => {
						// Posts each task registered in ReadyCreateRibbonUIDelayTask to the
						// dispatcher at idle priority.
						m_PostProcessingManager.StartAfterLaunchFinished();
					}, false);
				}
				return _canEditCommand;
			}
		}

		private CDtIntegrateRelayCommand _LaunchDisplayFinishedCommand;
		public ICommand LaunchDisplayFinishedCommand
		{
			get
			{
				if (_LaunchDisplayFinishedCommand == null)
				{
					_LaunchDisplayFinishedCommand = new CDtIntegrateRelayCommand(param => {
						// Queues the real-tab exchanges, the tool-tab refresh and the
						// external-icon load. It relies on ReadyCreateRibbonUIDelayTask having run
						// first, because that method creates the replace list this command walks.
						m_PostProcessingManager.StartAfterLaunchDisplayFinished();
					}, false);
				}
				return _LaunchDisplayFinishedCommand;
			}
		}

		internal void LoadRibbonSettings()
		{
			List<string> modalTabIDList = new List<string>();
			List<string> contextTabIDList = new List<string>();

			// Collects the IDs of modal tabs across every edit mode. A modal tab ID that appears
			// in several modes is added once per mode, and the context tab list is passed on
			// empty.
			foreach (var mode in CommonStatusViewModel.ModeManager.EditModeList)
			{
				foreach (var ribbonInfo in mode.RibbonInfo.RibbonTabInfoList)
				{
					if (ribbonInfo.IsModal)
					{
						modalTabIDList.Add(ribbonInfo.RibbonTabID);
					}
				}
			}
			SetModalTabIDList(modalTabIDList);
			SetContextTabIDList(contextTabIDList);

			LoadCustomizeInfo();
			// UserTabCustomizeRibbonInfo is read directly after LoadCustomizeInfo, so it must be
			// non-null at this point or this line throws.
			IsMinimized = UserTabCustomizeRibbonInfo.IsMinimized;
		}

		/// <summary>
		/// io_currentEditMode is passed by ref because CheckStartupMode may return a different
		/// mode, and the caller must continue with that mode. Steps run in order: placeholders,
		/// customization, disabled application menu, tool tab, start tab.
		/// </summary>
		internal void SetRibbonTabReadyLaunch(ref CDtEditingMode io_currentEditMode)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "io_currentEditMode=[{0}]", io_currentEditMode);
				// The previous list is passed in, and the result replaces
				// m_dummyRibbonTabInfoList. Every later exchange checks this list to decide
				// whether a tab is still a placeholder.
				m_dummyRibbonTabInfoList = CDtRibbonViewModelHelper.CreateDummyRibbonTabInfoList(m_dummyRibbonTabInfoList, CommonStatusViewModel, FrameworkRibbonTabInfoList, RibbonTabList);
				if (UserTabCustomizeRibbonInfo != null)
				{
					io_currentEditMode = CustomizeTabManager.CheckStartupMode(io_currentEditMode, UserTabCustomizeRibbonInfo);
					// Only order and visibility: the placeholders' view models get their resources when
					// exchangeRibbonTab builds each tab, and customizeRibbonTab updates its groups then.
					ApplyCustomizeRibbonTab(UserTabCustomizeRibbonInfo, null, io_currentEditMode.EditModeKey, DtUpdateRibbonTabTarget.None);
				}

				// A disabled placeholder menu. The deferred application-menu task replaces it with
				// a CDtRibbonApplicationMenu that has its own view model.
				RibbonApplicationMenu = new RibbonApplicationMenu { IsEnabled = false };
				RibbonApplicationMenu.Label = Application.Current.TryFindResource("GL_ITE_0002_0022") as string;
				try
				{
					// While this flag is set, any failure while building a tab restores the whole
					// default ribbon instead of a single tab; the finally block clears it even on
					// an exception.
					m_isStartRibbonTabCreating = true;
					// Matches the "ToolRibbonTab" ID given to the single entry in
					// FrameworkRibbonTabInfoList's getter.
					var toolRibbonTabInfo = FrameworkRibbonTabInfoList.Where(tabInfo => tabInfo.RibbonTabID.Equals("ToolRibbonTab")).FirstOrDefault();
					if (toolRibbonTabInfo != null)
					{
						exchangeRibbonTab(io_currentEditMode, toolRibbonTabInfo);
					}
					setLaunchRibbonTab(io_currentEditMode);
				}
				finally
				{
					m_isStartRibbonTabCreating = false;
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		internal bool DoSelectionChanged(Ribbon i_ribbon)
		{
			CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_ribbon={0}", i_ribbon);
			// Every path that returns gives true; exceptions propagate to the caller.
			var result = true;

			try
			{
				// During startup nothing is changed, because the launch sequence sets up the tabs
				// itself.
				if (!CommonStatusViewModel.IsStarting)
				{
					// Acts only when the selected tab belongs to a mode other than the current
					// editing mode, so CurrentRibbonTabInfo must be non-null here.
					if (!CommonStatusViewModel.InternalProperty.CurrentRibbonTabInfo.EditModeKey.Equals(CommonStatusViewModel.ModeManager.CurrentEditingModeKey))
					{
						if (CommonStatusViewModel.InternalProperty.CurrentRibbonTabInfo.IsModal)
						{
							// A modal tab from another mode is built or reused through the object
							// overload, which passes a null mode, and is then made visible.
							exchangeRibbonTab(CommonStatusViewModel.InternalProperty.CurrentRibbonTabInfo);
							CDtRibbonViewModelHelper.SetVisibleCurrentRibbonTabInfo(CommonStatusViewModel, RibbonTabList, this);
						}
						else if (CommonStatusViewModel.ModeManager.CurrentEditingMode.IsModal)
						{
							// When leaving a modal mode for a non-modal tab, non-modal tabs are
							// shown again first and modal tabs are collapsed afterwards.
							CDtRibbonViewModelHelper.SetVisibleExceptModalRibbonTab(FrameworkRibbonTabInfoList, CommonStatusViewModel, RibbonTabList);
							CDtRibbonViewModelHelper.SetCollapsedModalRibbonTab(FrameworkRibbonTabInfoList, CommonStatusViewModel, RibbonTabList);
						}
					}
					CDtRibbonViewModelHelper.EditingModeChanged(CommonStatusViewModel, FrameworkRibbonTabInfoList);
				}
				return result;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result1 = {0}", result);
			}
		}

		internal CDtRibbonApplicationMenuViewModel GetRibbonApplicationMenuViewModel()
		{
			return m_ribbonApplicationMenuViewModel;
		}

		private void exchangeRibbonTab(object obj)
		{
			// A null or non-CDtRibbonTabInfo argument makes toolTabInfo null, so the logging line
			// throws NullReferenceException before any exchange.
			var toolTabInfo = obj as CDtRibbonTabInfo;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", toolTabInfo.RibbonTabID);
				// A null mode makes the core method apply customization for the current editing
				// mode.
				exchangeRibbonTab(null, toolTabInfo);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);				
			}
		}

		private void setLaunchRibbonTab(CDtEditingMode i_currentEditMode)
		{
			CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_currentEditMode);
			CDtRibbonTabInfo makeRibbonTabInfo = null;
			try
			{
				if (UserTabCustomizeRibbonInfo != null)
				{
					// When the customized start tab differs by reference from the mode's default
					// start tab, the default tab is built first, so it exists in RibbonTabList
					// before the chosen tab becomes current.
					makeRibbonTabInfo = CDtCustomizeTabManager.SetStartRibbonTabInfo(i_currentEditMode, UserTabCustomizeRibbonInfo);
					if (!ReferenceEquals(makeRibbonTabInfo, i_currentEditMode.RibbonInfo.StartRibbonTabInfo))
					{
						exchangeRibbonTab(i_currentEditMode, i_currentEditMode.RibbonInfo.StartRibbonTabInfo);
					}
				}
				else
				{
					makeRibbonTabInfo = i_currentEditMode.RibbonInfo.StartRibbonTabInfo;
				}
				// Remembered so the deferred QAT task can refresh this tab's delayed resources.
				m_PostProcessingManager.StoreLaunchRibbonTabID(makeRibbonTabInfo.RibbonTabID);
				exchangeRibbonTab(i_currentEditMode, makeRibbonTabInfo);				
			}
			catch (Exception e)
			{
				// If the start tab info is null, the StoreLaunchRibbonTabID call above throws
				// NullReferenceException and ends up here with a null makeRibbonTabInfo.
				CDtDefines.Logger.LogError("An unexpected error occurred in the construction of RibbonTab(makeRibbonTabInfo:[{0}]).", makeRibbonTabInfo);
				CDtDefines.Logger.LogErrorException(e);
				// Runs during launch, so m_isStartRibbonTabCreating is true and the full default
				// ribbon is restored.
				restoreRibbonTabSettings(i_currentEditMode, makeRibbonTabInfo);
				if (makeRibbonTabInfo != null)
				{
					// Dropping the failed info from the placeholder list means later exchanges
					// never try to replace its tab again.
					m_dummyRibbonTabInfoList.Remove(makeRibbonTabInfo);
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);				
			}
		}

		private void replaceRibbonTab(RibbonTab src, RibbonTab dst)
		{
			// The new tab takes the old tab's index, so tab order is kept. src must be in
			// RibbonTabList, because IndexOf returns -1 otherwise.
			RibbonTabList[RibbonTabList.IndexOf(src)] = dst;
			// Detaches the placeholder from its view model once it leaves the list.
			src.DataContext = null;
		}

		/// <summary>
		/// The central step that turns a tab info into a live tab in RibbonTabList and applies
		/// visibility and user customization. i_currentEditMode may be null, meaning the current
		/// editing mode is used.
		/// </summary>
		private void exchangeRibbonTab(CDtEditingMode i_currentEditMode, CDtRibbonTabInfo i_makeRibbonTabInfo)
		{
			CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_currentEditMode, i_makeRibbonTabInfo);
			try
			{
				if (i_makeRibbonTabInfo == null)
				{
					throw new ArgumentNullException("i_makeRibbonTabInfo");
				}
				if (i_makeRibbonTabInfo.GetRibbonTab == null)
				{
					var message = string.Format(CultureInfo.InvariantCulture, "i_makeRibbonTabInfo.GetRibbonTab is null. i_makeRibbonTabInfo:[{0}]", i_makeRibbonTabInfo.ToString());
					throw new ArgumentException(message);
				}

				// The same lock guards the deferred QAT, application-menu and icon tasks, so tab
				// list changes and those tasks never interleave.
				lock (CDtDefines.GetUILockObject())
				{
					// Finds the tab by the RibbonTabID of its view model. Every tab's DataContext
					// must implement IDtRibbonTabViewModel, otherwise this lookup throws.
					var existingRibbonTab = RibbonTabList.Where(eachRibbonTab => (eachRibbonTab.DataContext as IDtRibbonTabViewModel).RibbonTabID.Equals(i_makeRibbonTabInfo.RibbonTabID)).FirstOrDefault();
					if (existingRibbonTab == null)
					{
						// RibbonTab新設
						RibbonTabList.Add(i_makeRibbonTabInfo.GetRibbonTab());
					}
					else if (m_dummyRibbonTabInfoList.Contains(i_makeRibbonTabInfo) && !existingRibbonTab.Equals(i_makeRibbonTabInfo.GetRibbonTab()))
					{
						// Replaces a placeholder only while the info is still in
						// m_dummyRibbonTabInfoList and its getter returns a different instance.
						// For example, the first exchange of tab "X" swaps the placeholder out and
						// drops "X" from the list, so a second exchange of "X" falls through to
						// the visibility and customization steps.
						var newRibbonTab = i_makeRibbonTabInfo.GetRibbonTab();  // RibbonTab新設
						if (ReferenceEquals(i_makeRibbonTabInfo, CommonStatusViewModel.InternalProperty.CurrentRibbonTabInfo))
						{
							// The current tab goes through exchangeCurrentRibbonTab, which also
							// re-points CurrentRibbonTabInfo and handles the minimized drop-down.
							exchangeCurrentRibbonTab(newRibbonTab, existingRibbonTab, i_makeRibbonTabInfo);
						}
						else
						{
							replaceRibbonTab(existingRibbonTab, newRibbonTab);
						}
					}

					if (i_makeRibbonTabInfo.IsModal)
					{
						// GetRibbonTab() is called several times here, so it must keep returning
						// the instance that is already in RibbonTabList, or IndexOf gives -1.
						RibbonTabList[RibbonTabList.IndexOf(i_makeRibbonTabInfo.GetRibbonTab())].Visibility = Visibility.Collapsed;
					}
					(i_makeRibbonTabInfo.GetRibbonTab().DataContext as IDtRibbonTabViewModel).IsVisible = true;

					// Customization is only applied when user settings exist. A failure while
					// applying it restores default settings for the tab, and the method then
					// continues.
					if (UserTabCustomizeRibbonInfo != null)
					{
						try
						{
							if (i_currentEditMode == null)
							{
								customizeRibbonTab(i_makeRibbonTabInfo.RibbonTabID, _commonStatusViewModel.ModeManager.CurrentEditingMode);
							}
							else
							{
								customizeRibbonTab(i_makeRibbonTabInfo.RibbonTabID, i_currentEditMode);
							}
						}
						catch (Exception e)
						{
							CDtDefines.Logger.LogError("An unexpected error occurred in the construction of RibbonTab(ID:{0}, ModeKey:{1}).", i_makeRibbonTabInfo.RibbonTabID, i_makeRibbonTabInfo.EditModeKey);
							CDtDefines.Logger.LogErrorException(e);
							restoreRibbonTabSettings(i_currentEditMode, i_makeRibbonTabInfo);
						}
					}

					// Runs after customization, whether or not customization succeeded, so the
					// info is no longer treated as a placeholder. It is skipped only when
					// restoreRibbonTabSettings rethrows.
					m_dummyRibbonTabInfoList.Remove(i_makeRibbonTabInfo);
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);				
			}
		}

		private void restoreRibbonTabSettings(CDtEditingMode i_currentEditMode, CDtRibbonTabInfo i_makeRibbonTabInfo)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_currentEditMode={0}, i_makeRibbonTabInfo={1}", i_currentEditMode, i_makeRibbonTabInfo);
				// At launch the whole default ribbon is restored. The selected tab is the failed
				// tab, or the mode's default start tab when they differ; the mode key stays null
				// if no mode was given.
				if (m_isStartRibbonTabCreating)//初期起動時の異常であれば以降の条件判定は不要
				{
					var ribbonEditModeKey = default(string);
					var ribbonTabId = (i_makeRibbonTabInfo != null) ? i_makeRibbonTabInfo.RibbonTabID : null;

					if (i_currentEditMode != null)
					{
						var defaultMode = i_currentEditMode;
						if (!ReferenceEquals(i_makeRibbonTabInfo, defaultMode.RibbonInfo.StartRibbonTabInfo))
						{
							ribbonTabId = defaultMode.RibbonInfo.StartRibbonTabInfo.RibbonTabID;
						}
						ribbonEditModeKey = defaultMode.EditModeKey;
					}

					RestoreDefaultRibbonTab(ribbonTabId, ribbonEditModeKey);
				}
				else
				{
					// After launch the current tab stays selected unless the failed tab is modal,
					// in which case that tab is selected. Only the failed tab is restored here, so
					// a null i_makeRibbonTabInfo throws inside RestoreTargetDefaultRibbonTab.
					string ribbonEditModeKey = (_commonStatusViewModel.InternalProperty.CurrentRibbonTabInfo).EditModeKey;
					string ribbonTabId = (_commonStatusViewModel.InternalProperty.CurrentRibbonTabInfo).RibbonTabID;

					if (i_makeRibbonTabInfo != null && i_makeRibbonTabInfo.IsModal)
					{
						ribbonTabId = i_makeRibbonTabInfo.RibbonTabID;
						ribbonEditModeKey = i_makeRibbonTabInfo.EditModeKey;
					}

					RestoreTargetDefaultRibbonTab(i_makeRibbonTabInfo, ribbonTabId, ribbonEditModeKey);
				}
			}
			catch (Exception e)
			{
				CDtDefines.Logger.LogErrorException(e);
				// Any failure while restoring is wrapped in CDtStatusInconsistentException, which
				// callers treat as an unrecoverable state.
				throw new CDtStatusInconsistentException("The exception that could not restore by the reconstruction to default setting ribbon tabs occurred.", e);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}
		private void exchangeCurrentRibbonTab(RibbonTab exchangeRibbonTab, RibbonTab dummyRibbonTab, CDtRibbonTabInfo i_makeRibbonTabInfo)
		{
			var changedDropDownOpen = false;
			Ribbon ribbon = null;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", exchangeRibbonTab, dummyRibbonTab, i_makeRibbonTabInfo);
				IsExchangeCurrentRibbonTab = true;

				//DropDownOpenを挙動させてアニメーションさせるための処理
				ribbon = dummyRibbonTab.Ribbon;
				// The drop-down is opened only if the ribbon is minimized and closed, and the
				// finally block closes it only in that case, so an already open drop-down is left
				// open. dummyRibbonTab.Ribbon must be non-null.
				if (ribbon.IsMinimized && !ribbon.IsDropDownOpen)
				{
					changedDropDownOpen = true;
					ribbon.IsDropDownOpen = true;
				}
				
				replaceRibbonTab(dummyRibbonTab, exchangeRibbonTab);
				// CurrentRibbonTabInfo now points at the real tab's info, which DoSelectionChanged
				// and later exchanges compare against.
				CommonStatusViewModel.InternalProperty.CurrentRibbonTabInfo = i_makeRibbonTabInfo;
			}
			finally
			{
				if (changedDropDownOpen)
				{
					ribbon.IsDropDownOpen = false;
				}
				IsExchangeCurrentRibbonTab = false;
				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "changedDropDownOpen={0}", changedDropDownOpen);
			}
		}

		private void customizeRibbonTab(string i_makeRibbonTabInfoID, CDtEditingMode i_currentEditMode)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "i_makeRibbonTabInfoID: {0}", i_makeRibbonTabInfoID);
				if (UserTabCustomizeRibbonInfo != null)
				{
					// Looks up the customization entry and the live tab by the same ID; when
					// either is missing, nothing changes.
					CDtRibbonCustomizeTabInfo customizeTabInfo = UserTabCustomizeRibbonInfo.Tabs.Where(eachTabInfo => eachTabInfo.ID.Equals(i_makeRibbonTabInfoID)).FirstOrDefault();
					RibbonTab ribbonTab = RibbonTabList.Where(eachRibbonTab => (eachRibbonTab.DataContext as IDtRibbonTabViewModel).RibbonTabID.Equals(i_makeRibbonTabInfoID)).FirstOrDefault();

					if (customizeTabInfo != null && ribbonTab != null)
					{
						IDtRibbonTabViewModel ribbonTabViewModel = (ribbonTab.DataContext) as IDtRibbonTabViewModel;
						// The stored visibility is applied first, then ChangeVisible adjusts it
						// for the given mode, and finally the tab's groups are updated from the
						// customization.
						ribbonTabViewModel.IsVisible = customizeTabInfo.IsVisible;

						CustomizeTabManager.ChangeVisible(ribbonTab, i_currentEditMode);
						UpdateRibbonTab(ribbonTab, customizeTabInfo);
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		public void Dispose()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
				Dispose(true);
				GC.SuppressFinalize(this);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		private void Dispose( bool disposing )
		{
			if ( disposing )
			{
				// Each block below checks for null and then nulls its field, so a repeated Dispose
				// skips them, although base.Dispose is called again.
				base.Dispose();
				//BaseとFramework側を分ける必要がない限りはここより下に書く

				if (m_ribbonApplicationMenuViewModel != null)
				{
					m_ribbonApplicationMenuViewModel = null;
				}
				if (_ribbonApplicationMenu != null)
				{
					_ribbonApplicationMenu.DataContext = null;
					_ribbonApplicationMenu = null;
				}
				if(m_ToolTabManager != null)
				{
					m_ToolTabManager.Dispose();
					m_ToolTabManager = null;
				}
				if (_commonStatusViewModel != null)
				{
					_commonStatusViewModel = null;
				}

				if (_frameworkRibbonTabInfoList != null)
				{
					_frameworkRibbonTabInfoList.Clear();
					_frameworkRibbonTabInfoList = null;
				}
				if (m_PostProcessingManager != null)
				{
					m_PostProcessingManager.Dispose();
					m_PostProcessingManager = null;
				}
				if (_customizeTabManager != null)
				{
					_customizeTabManager.Dispose();
					_customizeTabManager = null;
				}
			}
		}

		protected override CDtRibbonTabCustomizeParameter InitializeRibbonTabCustomizeDialog()
		{
			CDtRibbonTabCustomizeParameter customizeParameter = null;

			try
			{
				CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				// Refreshed before every dialog, so controls whose data has been deleted are no
				// longer offered.
				CustomizeTabManager.SetDynamicButtonData(AvailableRibbonControlDataDictionary);
				CustomizeTabManager.SetNotAddableDynamicButtonDataID(NotAddableIDList);

				try
				{
					LoadCustomizeInfo();
				}
				catch (CDtRibbonCustomizeException e)
				{
					CDtDefines.Logger.LogErrorException(e);
					throw;
				}

				// The dialog works on a deep copy, so cancelling it leaves
				// UserTabCustomizeRibbonInfo untouched.
				var rootInfoClone = UserTabCustomizeRibbonInfo.DeepClone();
				customizeParameter = CustomizeTabManager.GetRibbonTabCustomizeDialogParameter(AvailableRibbonControlDataDictionary, rootInfoClone, RibbonTabList, NotAddableIDList);
				// The false argument is passed through to the base helper. When it reports removed
				// entries, the cleaned copy becomes the stored user settings, cloned again so the
				// dialog parameter and the stored info share no objects.
				var removedControlInfoList = RemoveDeletedControlInfo(customizeParameter.RibbonTabCustomizeRibbonInfo, false);
				if (removedControlInfoList != null && removedControlInfoList.Count > 0)
				{
					UserTabCustomizeRibbonInfo = customizeParameter.RibbonTabCustomizeRibbonInfo.DeepClone();
					try
					{
						SaveUserCustomizeTabInfo(UserTabCustomizeRibbonInfo);
					}
					catch (CDtRibbonCustomizeException e)
					{
						CDtDefines.Logger.LogErrorException(e);
					}
				}

				return customizeParameter;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "customizeParameter={0}", customizeParameter);
			}
		}

		protected override void FinalizeRibbonTabCustomize(CDtRibbonCustomizeRibbonInfo i_rootInfo, string i_selectedRibbonTabId, string i_selectedModeKey)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_rootInfo={0}, i_selectedRibbonTabId={1}, i_selectedModeKey={2}", i_rootInfo, i_selectedRibbonTabId, i_selectedModeKey);

				if (i_rootInfo != null)
				{
					List<CDtRibbonTabInfo> sortedRibbonTabInfoList = CDtRibbonViewModelHelper.CreateSortedRibbonTabInfoList(CommonStatusViewModel, FrameworkRibbonTabInfoList);
					// Builds real tabs for every non-modal tab the new settings make visible. A
					// tab that was hidden at launch was never exchanged, so showing it in the
					// dialog builds it here before the base method applies the settings.
					foreach (CDtRibbonTabInfo ribbonTabInfo in sortedRibbonTabInfoList)
					{
						if (ribbonTabInfo.IsModal == false)
						{

							CDtRibbonCustomizeTabInfo ribbonTabCustomizeInfo = i_rootInfo.Tabs.Where(eachTabInfo => eachTabInfo.ID.Equals(ribbonTabInfo.RibbonTabID)).FirstOrDefault();

							if (ribbonTabCustomizeInfo != null && ribbonTabCustomizeInfo.IsVisible)
							{
								exchangeRibbonTab(ribbonTabInfo);
							}
						}
					}
				}

				base.FinalizeRibbonTabCustomize(i_rootInfo, i_selectedRibbonTabId, i_selectedModeKey);

				// Runs after the base has applied the new settings, so it sees tabs the user
				// deleted in the dialog.
				CustomizeTabManager.RemoveDeletedRibbonTabInfo(i_rootInfo);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		protected override void ApplyCustomizeRibbonTab()
		{
			string ribbonTabId = null;
			// With no current tab info, a null tab ID is passed and only the mode key identifies
			// the target.
			if (_commonStatusViewModel.InternalProperty.CurrentRibbonTabInfo != null)
			{
				ribbonTabId = _commonStatusViewModel.InternalProperty.CurrentRibbonTabInfo.RibbonTabID;
			}
			var editModeKey = _commonStatusViewModel.ModeManager.CurrentEditingModeKey;

			ApplyCustomizeRibbonTab(UserTabCustomizeRibbonInfo, ribbonTabId, editModeKey, DtUpdateRibbonTabTarget.SelectedRibbonTab);
		}

		protected override void AddNewRibbonTab(CDtRibbonCustomizeRibbonInfo i_rootInfo, int i_newIndex, CDtRibbonCustomizeTabInfo i_ribbonTabCustomizeInfo)
		{
			// Checked before the base call, so nothing is added for a null root.
			if (i_rootInfo == null)
			{
				throw new ArgumentNullException("i_rootInfo");
			}
			
			base.AddNewRibbonTab(i_rootInfo, i_newIndex, i_ribbonTabCustomizeInfo);

			// The handler runs later, whenever the customize manager needs the tab, and captures
			// i_ribbonTabCustomizeInfo. A matching tab that is disabled, or no matching tab at
			// all, yields a fresh custom tab.
			GetRibbonTabHandler GetRibbonTabHandler = () =>
			{
				RibbonTab foundRibbonTab = null;
				foreach (RibbonTab eachRibbonTab in RibbonTabList)
				{
					IDtRibbonTabViewModel ribbonTabViewModel = eachRibbonTab.DataContext as IDtRibbonTabViewModel;
					if (ribbonTabViewModel != null && ribbonTabViewModel.RibbonTabID.Equals(i_ribbonTabCustomizeInfo.ID))
					{
						foundRibbonTab = eachRibbonTab;
						break;
					}
				}

				if (foundRibbonTab != null && foundRibbonTab.IsEnabled)
				{
					return foundRibbonTab;
				}

				// 見つからなかった場合は一時RibbonTab作成（リボンタブカスタマイズダイアログ定義順で見つけた際に登録される）
				return MakeCustomRibbonTab(i_ribbonTabCustomizeInfo);
			};

			CustomizeTabManager.AddCustomizedRibbonTabInfo(i_ribbonTabCustomizeInfo, GetRibbonTabHandler);
		}

		protected override void ChangeRibbonTabVisibility(RibbonTab i_targetRibbonTab, string i_selectedModeKey)
		{
			CustomizeTabManager.ChangeVisible(i_targetRibbonTab, i_selectedModeKey);
		}

		protected override CDtRibbonCustomizeRibbonInfo LoadDefaultRibbonInfo()
		{
			CDtRibbonCustomizeRibbonInfo defaultRootInfo = base.LoadDefaultRibbonInfo();
			// Default settings carry no modal flags of their own, so they are filled in before
			// use.
			CustomizeTabManager.SetIsModalToRibbonCustomizeTabInfo(defaultRootInfo);
			return defaultRootInfo;
		}

		protected override void RibbonTabCustomizeExecuteCore(Window i_ownerWindow)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "i_ownerWindow:{0}", i_ownerWindow);
				base.RibbonTabCustomizeExecuteCore(i_ownerWindow);
				return;
			}
			catch (CDtRibbonCustomizeUnexpectedException e)
			{
				CDtDefines.Logger.LogErrorException(e);
				// Only the unexpected-customize exception is converted to
				// CDtStatusInconsistentException; other exceptions propagate unchanged.
				var cdtE = new CDtStatusInconsistentException("An unexpected error occurred during customizing of ribbon.", e);
				throw cdtE;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		protected override void QatCustomizeExecute(object parameter)
		{
			Cursor defaultCursor = Mouse.OverrideCursor;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
				Mouse.OverrideCursor = Cursors.Wait;

				//毎回実行してもすぐに終わる。
				//また、再度更新した場合、削除対象になっているアイコンデータは取得していない（取得も出来ない）ため対象外にすることが必要
				CustomizeTabManager.SetDynamicButtonData(AvailableRibbonControlDataDictionary);
				CustomizeTabManager.SetNotAddableDynamicButtonDataID(NotAddableIDList);

				// The cursor is restored before the base opens the dialog, so the dialog shows the
				// normal cursor.
				Mouse.OverrideCursor = defaultCursor;

				base.QatCustomizeExecute(parameter);
			}
			finally
			{
				// Still being Wait here means the refresh above threw before the restore, so it is
				// reset.
				if (Cursors.Wait.Equals(Mouse.OverrideCursor))
				{
					Mouse.OverrideCursor = defaultCursor;
				}
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		protected override void RestoreDefaultRibbonTab(string i_selectedRibbonTabId, string i_selectedModeKey)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_selectedRibbonTabId:{0}, i_selectedModeKey:{1}", i_selectedRibbonTabId, i_selectedModeKey);

				base.RestoreDefaultRibbonTab(i_selectedRibbonTabId, i_selectedModeKey);

				// After the base restore, tab infos no longer listed in the user settings are
				// dropped.
				CustomizeTabManager.RemoveDeletedRibbonTabInfo(UserTabCustomizeRibbonInfo);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		protected void RestoreTargetDefaultRibbonTab(CDtRibbonTabInfo i_targetRibbonTabInfo, string i_selectRibbonTabId, string i_selectModeKey)
		{
			bool isRemoved = false;
			try
			{
				CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_targetRibbonTabInfo:{0}, i_selectRibbonTabId:{1}, i_selectModeKey:{2}", i_targetRibbonTabInfo, i_selectRibbonTabId, i_selectModeKey);

				// A null i_targetRibbonTabInfo throws here, before any restore.
				base.RestoreTargetDefaultRibbonTab(i_targetRibbonTabInfo.RibbonTabID, i_selectRibbonTabId, i_selectModeKey);

				var isDefaultRibbonTab = base.IsDefaultRibbonTab(i_targetRibbonTabInfo.RibbonTabID);

				// Built-in default tabs keep their info; only non-default tabs are removed.
				if (isDefaultRibbonTab == false)
				{
					isRemoved = CustomizeTabManager.RemoveDeletedRibbonTabInfo(i_targetRibbonTabInfo);
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "isRemoved={0}", isRemoved);
			}
		}

		public override string ToString( )
		{
			return string.Format( CultureInfo.CurrentCulture, "{0}, CommonStatusViewModel: {1}, IsModifiedRibbonTab: {2}, RibbonApplicationMenu: {3}, FrameworkRibbonTabInfoList: {4}", base.ToString( ), _commonStatusViewModel, _isModifiedRibbonTab, _ribbonApplicationMenu, _frameworkRibbonTabInfoList );
		}

		/// <summary>
		/// Creates the tool tab on first request and reuses it afterwards, so every GetRibbonTab
		/// call on the tool tab info returns the same instance. After Dispose, the next request
		/// builds a new tab.
		/// </summary>
		class CDtToolTabManager : IDisposable
		{
			private CDtToolRibbonTab m_toolRibbonTab;
			private CDtToolRibbonTabViewModel m_toolRibbonTabViewModel;
			private CDtEditorParameter m_editorParameter;

			internal CDtToolTabManager(CDtEditorParameter editorParam)
			{
				m_editorParameter = editorParam;
			}

			internal RibbonTab GetToolRibbonTab()
			{
				if (m_toolRibbonTab == null)
				{
					m_toolRibbonTab = new CDtToolRibbonTab();
					m_toolRibbonTabViewModel = new CDtToolRibbonTabViewModel(m_editorParameter);
					m_toolRibbonTab.DataContext = m_toolRibbonTabViewModel;
					// The view model receives the tab's own resource dictionary.
					m_toolRibbonTabViewModel.RibbonTabResource = m_toolRibbonTab.Resources;
				}
				return m_toolRibbonTab;
			}
			public void Dispose()
			{
				if(m_toolRibbonTabViewModel != null)
				{
					m_toolRibbonTabViewModel.Dispose();
					m_toolRibbonTabViewModel = null;
				}
				if(m_toolRibbonTab != null)
				{
					m_toolRibbonTab.DataContext = null;
					m_toolRibbonTab = null;
				}
			}
		}

		class CDtPostProcessingManager
		{
			private CDtRibbonViewModel m_RibbonViewModel;
			private CDtThreadOrderControl m_threadOrderControl;
			/// <summary>
			/// IDs returned by SetTask for the tasks registered at Loaded. StartAfterLaunchFinished
			/// starts them and then empties this list.
			/// </summary>
			private List<string> m_makeRibbonTabThreadList;
			private GetRibbonApplicationMenuItemListHandler _getRibbonApplicationMenuItemListHandler;
			/// <summary>
			/// Non-modal tab infos other than the launch tab, captured at Loaded.
			/// StartAfterLaunchDisplayFinished exchanges the visible ones later.
			/// </summary>
			private Collection<CDtRibbonTabInfo> m_ReplaceRibbonTabInfoList;
			private string m_LaunchRibbonTabID;

			internal CDtPostProcessingManager(CDtRibbonViewModel ribbonViewModel, CDtThreadOrderControl i_threadOrderControl, GetRibbonApplicationMenuItemListHandler i_getRibbonApplicationMenuItemListHandler)
			{
				m_RibbonViewModel = ribbonViewModel;
				m_makeRibbonTabThreadList = new List<string>();
				m_threadOrderControl = i_threadOrderControl;
				_getRibbonApplicationMenuItemListHandler = i_getRibbonApplicationMenuItemListHandler;
			}
			internal void Dispose()
			{
				if(m_makeRibbonTabThreadList != null)
				{
					m_makeRibbonTabThreadList.Clear();
					m_makeRibbonTabThreadList = null;
				}
			}

			internal void StoreLaunchRibbonTabID(string ribbonTabID)
			{
				m_LaunchRibbonTabID = ribbonTabID;
			}

			internal void ReadyCreateRibbonUIDelayTask(Ribbon ribbon)
			{
				String threadID;
				// Must be called on the UI thread: FromCurrentSynchronizationContext captures that
				// thread's context so the tasks run on it, and it throws InvalidOperationException
				// where no synchronization context exists.
				var mainTaskScheduler = TaskScheduler.FromCurrentSynchronizationContext();	//UIスレッドを取得しておく際の処理

				m_ReplaceRibbonTabInfoList = new Collection<CDtRibbonTabInfo>();

				//QAT生成用
				var CreateQatThread = new Action<object>(objectRibbon =>
				{
					CDtDefines.Logger.LogPerformanceStart("CreateQAT");
					lock (CDtDefines.GetUILockObject())
					{
						var uiRibbon = objectRibbon as Ribbon;
						// Runs under the UI lock and in this order: resources for placeholder tabs
						// and the tool tab, then QAT binding and initialization, a command
						// requery, and finally the delayed-resource refresh of the launch tab.
						CDtRibbonViewModelHelper.AddResourceAtDummyRibbonTab(m_RibbonViewModel.m_dummyRibbonTabInfoList, m_RibbonViewModel.RibbonTabList);
						//ツールのリソースを追加
						CDtDelayLoadRibbonResourceManager.AddRibbonResource(m_RibbonViewModel.m_ToolTabManager.GetToolRibbonTab().Resources);
						m_RibbonViewModel.QuickAccessToolBarManager.Ribbon = uiRibbon;
						m_RibbonViewModel.QuickAccessToolBarManager.InitializeToolBar();
						CommandManager.InvalidateRequerySuggested();
						refreshCurrentRibbonTab(m_LaunchRibbonTabID);
					}
					CDtDefines.Logger.LogPerformanceEnd("CreateQAT");
				});
				threadID = m_threadOrderControl.SetTask(CreateQatThread, ribbon, null, mainTaskScheduler, 0);
				m_makeRibbonTabThreadList.Add(threadID);

				//アプリケーションメニュー生成用
				var CreateApplicationMenuThread = new Action(() =>
				{
					CDtDefines.Logger.LogPerformanceStart("CreateApplicationMenu");
					lock (CDtDefines.GetUILockObject())
					{
						// Replaces the disabled placeholder menu created in
						// SetRibbonTabReadyLaunch.
						m_RibbonViewModel.RibbonApplicationMenu = new CDtRibbonApplicationMenu();
						m_RibbonViewModel.m_ribbonApplicationMenuViewModel = new CDtRibbonApplicationMenuViewModel(m_RibbonViewModel.CommonStatusViewModel, _getRibbonApplicationMenuItemListHandler);
						m_RibbonViewModel.RibbonApplicationMenu.DataContext = m_RibbonViewModel.m_ribbonApplicationMenuViewModel;
					}
					CDtDefines.Logger.LogPerformanceEnd("CreateApplicationMenu");
				});
				threadID = m_threadOrderControl.SetTask(CreateApplicationMenuThread, null, mainTaskScheduler, 0);
				m_makeRibbonTabThreadList.Add(threadID);

				//replace用のRibbonTab作成
				var sortedRibbonTabInfoList = CDtRibbonViewModelHelper.CreateSortedRibbonTabInfoList(m_RibbonViewModel.CommonStatusViewModel, m_RibbonViewModel.FrameworkRibbonTabInfoList);
				foreach (CDtRibbonTabInfo ribbonTabInfo in sortedRibbonTabInfoList)
				{
					// The launch tab is already real and modal tabs are built on demand, so both
					// are left out of the replace list.
					if (ribbonTabInfo.IsModal == false && !ReferenceEquals(ribbonTabInfo, m_RibbonViewModel.CommonStatusViewModel.InternalProperty.CurrentRibbonTabInfo))
					{
						m_ReplaceRibbonTabInfoList.Add(ribbonTabInfo);
					}
				}

				// Registered last, so with the same scheduler it follows the QAT and menu tasks in
				// the order control.
				Action launchDisplayFinishedDelayTask = m_RibbonViewModel.CommonStatusViewModel.OnFrameworkLaunchDisplayFinishedHandler;
				threadID = m_threadOrderControl.SetTask(launchDisplayFinishedDelayTask, null, mainTaskScheduler, 0);
				m_makeRibbonTabThreadList.Add(threadID);
			}

			private void refreshCurrentRibbonTab(string ribbonTabID)
			{
				List<string> resourceDictionaryKeyList = new List<string>();
				// Keys are copied into a list, because ContainsControlID and
				// SetIsDelayResourceControl take a list.
				foreach (string resourceDictionaryKey in CDtDelayLoadRibbonResourceManager.GetResourceKeys())
				{
					string key = resourceDictionaryKey;
					resourceDictionaryKeyList.Add(key);
				}

				// The tab is refreshed only when it contains controls from the delay-loaded
				// resources and user customization exists. The delayed-resource flag is set only
				// around UpdateRibbonTab.
				if (m_RibbonViewModel.ContainsControlID(ribbonTabID, resourceDictionaryKeyList))
				{
					if (m_RibbonViewModel.UserTabCustomizeRibbonInfo != null)
					{
						CDtRibbonCustomizeTabInfo customizeTabInfo = m_RibbonViewModel.UserTabCustomizeRibbonInfo.Tabs.Where(eachTabInfo => eachTabInfo.ID.Equals(ribbonTabID)).FirstOrDefault();

						RibbonTab ribbonTab = m_RibbonViewModel.RibbonTabList.Where(eachRibbonTab => ((IDtRibbonTabViewModel)eachRibbonTab.DataContext).RibbonTabID.Equals(ribbonTabID)).FirstOrDefault();
						m_RibbonViewModel.SetIsDelayResourceControl(true, ribbonTabID, resourceDictionaryKeyList);
						m_RibbonViewModel.UpdateRibbonTab(ribbonTab, customizeTabInfo);
						m_RibbonViewModel.SetIsDelayResourceControl(false, ribbonTabID, resourceDictionaryKeyList);
					}
				}
			}

			internal void StartAfterLaunchFinished()
			{
				try
				{
					foreach (string threadID in m_makeRibbonTabThreadList)
					{
						// Each iteration's lambda captures its own threadID, because C# 5 and
						// later foreach semantics give each iteration a new variable. Every start
						// runs once the dispatcher is idle.
						Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => m_threadOrderControl.Start(threadID)), DispatcherPriority.ApplicationIdle);
					}
					// Cleared right after posting, so a second call starts nothing.
					m_makeRibbonTabThreadList.Clear();
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
				}
			}

			internal void StartAfterLaunchDisplayFinished()
			{
				//反映タスク登録（起動画面表示完了後に処理）
				foreach (CDtRibbonTabInfo ribbonTabInfo in m_ReplaceRibbonTabInfoList)
				{
					// One idle-priority item per tab. The dispatcher runs same-priority items in
					// posting order, so tabs are exchanged in sorted order, before the tool-tab
					// refresh and the icon load posted below.
					Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
					{
						// Skipped only when the application is ending and no document is open or
						// being created.
						if (m_RibbonViewModel.CommonStatusViewModel.DocumentViewModel.IsOpenOrCreate || !m_RibbonViewModel.CommonStatusViewModel.IsEnding)
						{
							// UserTabCustomizeRibbonInfo must be non-null here. Tabs that are
							// hidden or missing from the settings are not built now;
							// FinalizeRibbonTabCustomize builds them if they are later made
							// visible.
							CDtRibbonCustomizeTabInfo ribbonTabCustomizeInfo = m_RibbonViewModel.UserTabCustomizeRibbonInfo.Tabs.Where(eachTabInfo => eachTabInfo.ID.Equals(ribbonTabInfo.RibbonTabID)).FirstOrDefault();

							if (ribbonTabCustomizeInfo != null && ribbonTabCustomizeInfo.IsVisible)
							{
								CDtDefines.Logger.LogPerformanceStart("exchangeRibbonTab:{0}", ribbonTabInfo.RibbonTabID);
								m_RibbonViewModel.exchangeRibbonTab(ribbonTabInfo);
								CDtDefines.Logger.LogPerformanceEnd("exchangeRibbonTab:{0}", ribbonTabInfo.RibbonTabID);
							}
						}
					}), DispatcherPriority.ApplicationIdle);
				}

				//ツールRibbonTabが有効になるまで最終のリソースを更新する
				Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
				{
					if (m_RibbonViewModel.CommonStatusViewModel.DocumentViewModel.IsOpenOrCreate || !m_RibbonViewModel.CommonStatusViewModel.IsEnding)
					{
						refreshCurrentRibbonTab("ToolRibbonTab");
					}
				}), DispatcherPriority.ApplicationIdle);

				//社外アイコンの取得
				Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
				{
					if (m_RibbonViewModel.CommonStatusViewModel.DocumentViewModel.IsOpenOrCreate || !m_RibbonViewModel.CommonStatusViewModel.IsEnding)
					{
						reflectOuterOutputIconListAsync();
					}
				}), DispatcherPriority.ApplicationIdle);
			}

			/// <summary>
			/// Declared async void, so every exception is caught and logged inside. If anything
			/// fails before the last step, CanShowCustomizeDialog stays false.
			/// </summary>
			private async void reflectOuterOutputIconListAsync()
			{
				try
				{
					CDtDefines.Logger.LogPerformanceStart("reflectOuterOutputIconList");
					CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
					Exception exception = null;
					// The readiness call runs on its own STA thread. Its exception is captured
					// there and rethrown after the await, which resumes on the dispatcher's
					// context that started this method.
					await CDtSTATask.Run(() => {
						try
						{
							m_RibbonViewModel.CommonStatusViewModel.OuterOutputIconManagerWrapper.ReadyCanCreateOuterOutputIcon();
						}
						catch (Exception e)
						{
							exception = e;
						}
					},"ReadyCanCreateOuterOutputIconThread");
					if (exception != null)
					{
						throw exception;
					}
					lock (CDtDefines.GetUILockObject())
					{
						// Only when the icon list changed are the QAT rebuilt and customization
						// reapplied to all tabs. The selected tab's ID is passed, or an empty
						// string when no tab is selected.
						var changed = m_RibbonViewModel.CustomizeTabManager.SetOuterOutputIconList();
						if (changed)
						{
							m_RibbonViewModel.QuickAccessToolBarManager.InitializeToolBar();
							var ribbonTab = m_RibbonViewModel.RibbonTabList.FirstOrDefault(x => x.IsSelected);
							var ribbonTabId = "";
							if (ribbonTab != null)
							{
								ribbonTabId = ((IDtRibbonTabViewModel)ribbonTab.DataContext).RibbonTabID;
							}
							m_RibbonViewModel.ApplyCustomizeRibbonTab(m_RibbonViewModel.UserTabCustomizeRibbonInfo, ribbonTabId, m_RibbonViewModel.CommonStatusViewModel.ModeManager.CurrentEditingModeKey, DtUpdateRibbonTabTarget.AllRibbonTab);
						}

						m_RibbonViewModel.CanShowCustomizeDialog = true;
						CommandManager.InvalidateRequerySuggested();
					}
				}
				catch (Exception e)
				{
					CDtDefines.Logger.LogErrorException(e);
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
					CDtDefines.Logger.LogPerformanceEnd("reflectOuterOutputIconList");
				}
			}

			private static class CDtSTATask
			{
				/// <summary>
				/// Wraps the action as a function returning true, so both overloads share the same
				/// thread logic.
				/// </summary>
				public static Task Run(Action act,string threadName)
				{
					return Run(() => { act(); return true; },threadName);
				}
				public static Task Run<T>(Func<T> func , string threadName)
				{
					var funcResult = new TaskCompletionSource<T>();
					// A new foreground thread per call, named for logging. The task completes with
					// the function's result or faults with its exception; it is never cancelled.
					var staThread = new Thread(() =>
					{
						try
						{
							funcResult.SetResult(func());
						}
						catch (Exception ex)
						{
							funcResult.SetException(ex);
						}
					});
					staThread.Name = threadName;
					staThread.SetApartmentState(ApartmentState.STA);
					staThread.Start();
					return funcResult.Task;
				}
			}
		}
	}
}
