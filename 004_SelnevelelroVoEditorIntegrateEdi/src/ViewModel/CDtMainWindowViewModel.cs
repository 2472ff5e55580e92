/*
 * Sets up and runs the view model behind the main editor window. The public constructor hands its
 * inputs to initialize, which builds the shared editor parameter from the saved window settings,
 * creates the common and image command executors, the plugin-backed editing modes and the panes,
 * checks the start mode and fills the command bindings list. The window's Loaded and
 * ContentRendered commands then place and size the window, launch the document and, through
 * ChangeEditModeExecute, choose the work pane and zoom for the current edit mode. Most state is
 * reached through the editor parameter's CommonStatusViewModel, which the properties, commands and
 * close handlers all read. Dispose unhooks the handlers attached in initialize and releases what
 * it created.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Configuration;
using Selnevel.elroVo.Editor.Integrate.Editor.Executor;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using Selnevel.elroVo.Editor.Integrate.Editor.View;
using System.Reflection;
using System.Windows.Input;
using System.Windows.Threading;
using System.Collections.Generic;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// Main Editor View Model
    /// </summary>
    internal class CDtMainWindowViewModel : CDtViewModelBase, IDisposable
    {
        #region <<< Field Definition >>>

        /// <summary>
        /// Startup information
        /// </summary>
        private CDtStartupInformation m_startupInformation = null;

        /// <summary>
        /// Editor Plugin Loader Wrapper
        /// </summary>
        private CDtEditorPluginLoaderWrapper m_pluginLoaderWrapper = null;

        /// <summary>
        /// Editor parameter
        /// </summary>
        private CDtEditorParameter m_editorParameter = null;

        /// <summary>
        /// Register Command Executor
        /// </summary>
        private CDtRegisterCommonCommandExecutor m_registerCommonCommandExecutor = null;

        /// <summary>
        /// Register Image Command Executor
        /// </summary>
        private CDtRegisterImageCommandExecutor m_registerImageCommandExecutor = null;

        /// <summary>
        /// Loaded Window Settings
        /// </summary>
        private WindowSettings m_loadedWindowSettings = null;

        /// <summary>
        /// CommandBindingsList
        /// </summary>
        private CDtCommandBindingsList _commandBindingsList = null;

        /// <summary>
        /// Panes
        /// </summary>
        private CDtPanesViewModel _panesViewModel = null;

        /// <summary>
        /// Window Title
        /// </summary>
        private string _windowTitle = null;

        /// <summary>
        /// MainWindow Layout ViewModel
        /// </summary>
        private CDtMainWindowLayoutViewModel m_mainWindowLayoutViewModel = null;

        /// <summary>
        /// Application's action
        /// </summary>
        private CDtMainWindowViewModelActions m_MainWindowViewModelActions = null;

        /// <summary>
        /// LoadedCommand
        /// </summary>
        private CDtIntegrateRelayCommand _loadedCommand = null;

        /// <summary>
        /// ContentRenderedCommand
        /// </summary>
        private CDtIntegrateRelayCommand _ContentRenderedCommand = null;

        /// <summary>
        /// CanEditCommand
        /// </summary>
        private CDtIntegrateRelayCommand _canEditCommand = null;

        /// <summary>
        /// CancelCommand
        /// </summary>
        private CDtIntegrateRelayCommand _cancelCommand = null;

        /// <summary>
        /// ChangeEditModeCommand
        /// </summary>
        private CDtIntegrateRelayCommand m_changeEditModeCommand = null;

        /// <summary>
        /// ChangePrintKindCommand
        /// </summary>
        private CDtIntegrateRelayCommand m_changePrintKindCommand = null;

        /// <summary>
        /// True : the first time
        /// </summary>
        private bool m_FirstLoaded = true;

        #endregion

        #region <<< Constructor / Destructor >>>

        /// <summary>
        /// Constructor
        /// </summary>
        private CDtMainWindowViewModel()
        {
            // The parameterless constructor only logs, so every field keeps its initializer. An
            // instance made this way has no editor parameter: CommonStatusViewModel returns null
            // and EditorID returns an empty string.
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
        /// Constructor
        /// </summary>
        internal CDtMainWindowViewModel( CDtDocumentInformation i_documentInformation,  CDtStartupInformation i_startupInformation,  CDtEditorPluginLoader i_EditorPluginLoader,  CDtCallbackParameter i_callbackParameter,  Window i_window)
        {
            // initialize runs inside the try, so the end-of-function log entry is written even
            // when it throws, for example for an unknown start mode key. The exception still
            // reaches the caller, so no usable view model is produced.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                initialize(i_documentInformation, i_startupInformation, i_EditorPluginLoader, i_callbackParameter, i_window);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="i_documentInformation">DocumentInformation</param>
        /// <param name="i_startupInformation">Startup information</param>
        /// <param name="i_EditorPluginLoader">Editor Plugin Loader</param>
        /// <param name="i_callbackParameter">Callback parameter</param>
        /// <param name="i_window">Main window</param>
        private void initialize( CDtDocumentInformation i_documentInformation,  CDtStartupInformation i_startupInformation,  CDtEditorPluginLoader i_EditorPluginLoader,  CDtCallbackParameter i_callbackParameter,  Window i_window)
        {
            // Load Settings
            m_loadedWindowSettings = WindowSettings.Default;
            // getPrinterInformation reads m_loadedWindowSettings when no printer name is given, so
            // the settings must be assigned on the line above before this call.
            var closedPrinterInformation = getPrinterInformation(i_startupInformation.PrinterName);
            // Create CCommonStatusViewModel
            m_editorParameter = new CDtEditorParameter(i_window, i_documentInformation, i_startupInformation, i_callbackParameter.RequestCommunicationEditor, i_callbackParameter.RequestUpdatePrintersCallback, closedPrinterInformation, prepareCanEditAction, isRibbonMinimizedFunc, i_callbackParameter.LaunchedCallback);
            m_startupInformation = i_startupInformation;
            // CommonStatusViewModel is read through m_editorParameter, so this check must follow
            // its creation. A non-empty PrintTemplateName sets IsRequestingApplyTemplate to true,
            // and a null or empty name sets it to false.
            if (!string.IsNullOrEmpty(m_startupInformation.PrintTemplateName))
            {
                CommonStatusViewModel.DocumentViewModel.IsRequestingApplyTemplate = true;
            }
            else
            {
                CommonStatusViewModel.DocumentViewModel.IsRequestingApplyTemplate = false;
            }

            // The executor is given setWindowTitle and saveSettingFile as callbacks, so it can
            // refresh the title and write the settings file when its commands need to. It receives
            // the start mode key before that key is validated further down.
            m_registerCommonCommandExecutor = new CDtRegisterCommonCommandExecutor(m_editorParameter, i_callbackParameter.FileSavedCallback, i_callbackParameter.ClosedCallback, i_callbackParameter.EndFileLockControlCallback, setWindowTitle, saveSettingFile, m_startupInformation.StartModeKey, i_callbackParameter.RequestCreateWindowCallback, m_startupInformation.DefaultFaxAddressFilePath, m_startupInformation.FaxAddressFilePath);
            m_registerImageCommandExecutor = new CDtRegisterImageCommandExecutor(m_editorParameter);
            // The editing modes are initialized with the shared editor parameter here, before the
            // start mode key is looked up in the mode manager below.
            m_pluginLoaderWrapper = new CDtEditorPluginLoaderWrapper(i_EditorPluginLoader);
            m_pluginLoaderWrapper.InitializeEditingModes(m_editorParameter);
            // Hands the document model that belongs to the common status to
            // CDtModelUtility.SetDocumentModelsetting.
            CDtModelUtility.SetDocumentModelsetting(CommonStatusViewModel.DocumentViewModel.DocumentModel);

            // The panes receive the wrapper's GetRibbonApplicationMenuItem as a delegate, not a
            // value. isRibbonMinimizedFunc, already passed into the editor parameter, can only
            // read the ribbon once this assignment has run.
            _panesViewModel = new CDtPanesViewModel(m_editorParameter, m_pluginLoaderWrapper.GetRibbonApplicationMenuItem);
            // Validate start mode key
            var editMode = CommonStatusViewModel.ModeManager.GetEditMode(i_startupInformation.StartModeKey);
            // An unknown start mode key throws an ArgumentException. Construction stops here,
            // before the ribbon, commands and event handlers are set up.
            if (editMode == null)
            {
                throw new ArgumentException("StartModeKey", MethodBase.GetCurrentMethod().Name + " : StartModeKey = " + i_startupInformation.StartModeKey);
            }


            // Ribbon settings are loaded before prepareForMoveAndSaveToFolder binds the outer
            // output command and subscribes to the icon collection. That subscription is removed
            // again in Dispose.
            PanesViewModel.RibbonViewModel.LoadRibbonSettings();
            prepareForMoveAndSaveToFolder();

            // SetRibbonTabReadyLaunch takes the mode by ref and may replace it. The key of
            // whatever mode comes back is written into the startup information and made the
            // current editing mode. Later readers of StartModeKey therefore see the adjusted mode,
            // not the one passed in.
            _panesViewModel.RibbonViewModel.SetRibbonTabReadyLaunch(ref editMode);
            i_startupInformation.StartModeKey = editMode.EditModeKey;
            CommonStatusViewModel.ModeManager.CurrentEditingModeKey = i_startupInformation.StartModeKey;
            _panesViewModel.NavigationViewModel.SetNavigationTabReadyLaunch();

            // Regist Application Command Callback
            registApplicationCommands();

            // The layout view model must exist before the actions object is built below.
            // IsStarting is raised here, when setup is almost done.
            m_mainWindowLayoutViewModel = new CDtMainWindowLayoutViewModel();
            CommonStatusViewModel.IsStarting = true;

            //PDF save setting
            CommonStatusViewModel.DocumentViewModel.PreviewCloseEventHandler += DocumentViewModel_PreviewCloseEventHandler;

            // Main Window
            MainWindowViewModelActions = new CDtMainWindowViewModelActions(CommonStatusViewModel, PanesViewModel, MainWindowLayoutViewModel);
        }

        /// <summary>
        /// Get closed printer informatin.
        /// </summary>
        /// <param name="printerName">printer name</param>
        /// <returns> Printer information</returns>
        private CDtClosedPrinterInformation getPrinterInformation(string printerName)
        {
            // A caller-supplied printer name takes priority. For example, a non-empty name gives
            // that name, an empty driver name and DriverType None. A null or empty name makes all
            // three values come from the saved window settings instead.
            CDtClosedPrinterInformation printerInformation = new CDtClosedPrinterInformation();

            if (!string.IsNullOrEmpty(printerName))
            {
                printerInformation.PrinterName = printerName;
                printerInformation.DriverName = string.Empty;
                printerInformation.DriverType = DtDeviceDriverType.None;
            }
            else
            {
                printerInformation.PrinterName = m_loadedWindowSettings.PrinterName;
                printerInformation.DriverName = m_loadedWindowSettings.DriverName;
                if (!string.IsNullOrEmpty(m_loadedWindowSettings.DriverType))
                {
                    // Enum.Parse accepts a member name or number and throws on any other non-empty
                    // text. An empty saved driver type skips parsing and falls back to None.
                    printerInformation.DriverType = (DtDeviceDriverType)Enum.Parse(typeof(DtDeviceDriverType), m_loadedWindowSettings.DriverType);
                }
                else
                {
                    printerInformation.DriverType = DtDeviceDriverType.None;
                }
            }
            return printerInformation;
        }

        /// <summary>
        /// Runs when the document view model raises PreviewCloseEventHandler and passes that view
        /// model to CDtSaveSettingFile.SetPrinterInformation. initialize subscribes it and Dispose
        /// unsubscribes it.
        /// </summary>
        private void DocumentViewModel_PreviewCloseEventHandler(object sender, EventArgs e)
        {
            CDtSaveSettingFile.SetPrinterInformation(CommonStatusViewModel.DocumentViewModel);
        }

        /// <summary>
        /// Regist application commands
        /// </summary>
        private void registApplicationCommands()
        {
            // Register global commands

            CommandBindingsList["NewCommand"] = m_registerCommonCommandExecutor.NewExecuteCommand;
            // Each binding maps a string key to a command owned by one of the two executors. The
            // list already exists at this point because prepareForMoveAndSaveToFolder used the
            // lazy CommandBindingsList getter earlier in initialize.
            CommandBindingsList["OpenCommand"] = m_registerCommonCommandExecutor.OpenExecuteCommand;
            CommandBindingsList["OpenCabinetCmd"] = m_registerCommonCommandExecutor.OpenCabinetExecuteCommand;
            CommandBindingsList["OpenFileSystemCmd"] = m_registerCommonCommandExecutor.OpenFileSystemExecuteCommand;
            CommandBindingsList["UndoCommand"] = m_registerCommonCommandExecutor.UndoExecuteCommand;
            CommandBindingsList["RedoCommand"] = m_registerCommonCommandExecutor.RedoExecuteCommand;
            CommandBindingsList["SaveCommand"] = m_registerCommonCommandExecutor.FileSaveCommand;
            CommandBindingsList["SaveAsCommand"] = m_registerCommonCommandExecutor.FileSaveAsCommand;
            CommandBindingsList["CloseCommand"] = m_registerCommonCommandExecutor.WindowCloseCommand;
            CommandBindingsList["PrintCommand"] = m_registerCommonCommandExecutor.PrintCommand;
            CommandBindingsList["PasteCommand"] = m_registerCommonCommandExecutor.PasteCommand;
            CommandBindingsList["FindCommand"] = m_registerCommonCommandExecutor.FindCommand;
            CommandBindingsList["SearchPreviousCmd"] = m_registerCommonCommandExecutor.SearchPreviousCommand;
            CommandBindingsList["SearchNextCmd"] = m_registerCommonCommandExecutor.SearchNextCommand;
            CommandBindingsList["PDFExportCommand"] = m_registerCommonCommandExecutor.PDFExportCommand;
            CommandBindingsList["ImageExportCommand"] = m_registerCommonCommandExecutor.ImageExportCommand;
            CommandBindingsList["WORDExportCommand"] = m_registerCommonCommandExecutor.WORDExportCommand;
            CommandBindingsList["EXCELExportCommand"] = m_registerCommonCommandExecutor.EXCELExportCommand;
            CommandBindingsList["DisplayAnnotationCmd"] = m_registerCommonCommandExecutor.DisplayAnnotationCommand;
            CommandBindingsList["VerInfoCmd"] = m_registerCommonCommandExecutor.VersionInformationCommand;
            CommandBindingsList["SystemSettingCmd"] = m_registerCommonCommandExecutor.SystemSettingCommand;
            CommandBindingsList["ManualPortalCmd"] = m_registerCommonCommandExecutor.ManualPortalCommand;
            CommandBindingsList["OnlineManualPortalCmd"] = m_registerCommonCommandExecutor.OnlineManualPortalCommand;
            CommandBindingsList["ManualBeginnersCmd"] = m_registerCommonCommandExecutor.ManualBeginnersCommand;
            CommandBindingsList["FeederInfoCmd"] = m_registerCommonCommandExecutor.FeederInformationCommand;
            CommandBindingsList["CustomZoomCommand"] = m_registerCommonCommandExecutor.CustomZoomCommand;
            // HelpCommand is bound to the same OnlineManualPortalCommand as OnlineManualPortalCmd,
            // so both keys run one command.
            CommandBindingsList["HelpCommand"] = m_registerCommonCommandExecutor.OnlineManualPortalCommand;
            CommandBindingsList["RemoveEncryptionCommand"] = m_registerCommonCommandExecutor.RemoveEncryptionCommand;
            CommandBindingsList["CreateOuterOutputIconCmd"] = m_registerCommonCommandExecutor.CreateOuterOutputIconCommand;
            CommandBindingsList["EditOuterOutputIconCmd"] = m_registerCommonCommandExecutor.EditOuterOutputIconCommand;
            CommandBindingsList["EditOuterOutputIconColorCmd"] = m_registerCommonCommandExecutor.EditOuterOutputIconColorCommand;
            CommandBindingsList["RemoveOuterOutputIconCmd"] = m_registerCommonCommandExecutor.RemoveOuterOutputIconCommand;
            // prepareForMoveAndSaveToFolder also binds OuterOutputIconCommand under the key
            // OuterOutputIconCmd, so both keys reach the same command.
            CommandBindingsList["OuteOutputIconCmd"] = m_registerCommonCommandExecutor.OuterOutputIconCommand;
            CommandBindingsList["OpenRecentlyOpenedFileCmd"] = m_registerCommonCommandExecutor.OpenRecentlyOpenedFileExecuteCommand;

            //Image Filter Command
            CommandBindingsList["DeskewCommand"] = m_registerImageCommandExecutor.DeskewCommand;
            CommandBindingsList["AutoRotateCommand"] = m_registerImageCommandExecutor.AutoRotateCommand;
            CommandBindingsList["DepskleCommand"] = m_registerImageCommandExecutor.DepskleCommand;
            CommandBindingsList["BlackBorderCommand"] = m_registerImageCommandExecutor.BlackBorderCommand;
            CommandBindingsList["AdjustSettingCommand"] = m_registerImageCommandExecutor.AdjustSettingCommand;
            CommandBindingsList["AdjustAllCommand"] = m_registerImageCommandExecutor.AdjustAllCommand;
            CommandBindingsList["DespeckleSettingCommand"] = m_registerImageCommandExecutor.DespeckleSettingCommand;
            // The full-screen entries here, and the Bates number entries below, come from the
            // common executor even though they sit in the image filter group.
            CommandBindingsList["FullScreenBeginningCommand"] = m_registerCommonCommandExecutor.FullScreenBeginningCommand;
            CommandBindingsList["FullScreenCurrentCommand"] = m_registerCommonCommandExecutor.FullScreenCurrentCommand;
            CommandBindingsList["ImageScanCommand"] = m_registerImageCommandExecutor.ImageScanCommand;
            CommandBindingsList["ImageScanSettingCommand"] = m_registerImageCommandExecutor.ImageScanSettingCommand;
            CommandBindingsList["AddBatesNumberCmd"] = m_registerCommonCommandExecutor.AddBatesNumberCommand;
            CommandBindingsList["DeleteBatesNumberCmd"] = m_registerCommonCommandExecutor.DeleteBatesNumberCommand;
        }

        #endregion

        #region <<< Public Properties >>>

        /// <summary>
        /// Editor ID
        /// </summary>
        public string EditorID
        {
            get
            {
                // Falls back to an empty string when there is no editor parameter or utility, for
                // example after Dispose has cleared m_editorParameter.
                string editorID = string.Empty;

                if (m_editorParameter != null && m_editorParameter.Utility != null)
                {
                    // Get EditorID
                    editorID = m_editorParameter.Utility.GetEditorID();
                }

                return editorID;
            }
        }

        /// <summary>
        /// Common ViewModel
        /// </summary>
        public CDtCommonStatusViewModel CommonStatusViewModel
        {
            get
            {
                // Returns null after Dispose has cleared m_editorParameter, or when the
                // parameterless constructor was used. ChangeEditModeExecute, setWindowTitle,
                // CancelExecute and the delayed printer step in canEditExecute check for this.
                if (m_editorParameter != null)
                {
                    return m_editorParameter.CommonStatusViewModel;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Command bindings
        /// </summary>
        public CDtCommandBindingsList CommandBindingsList
        {
            get
            {
                // Created on first access and then reused. The setter raises a change notification
                // only when a different reference is assigned.
                if (_commandBindingsList == null)
                {
                    _commandBindingsList = new CDtCommandBindingsList();
                }
                return _commandBindingsList;
            }
            set
            {
                if (_commandBindingsList != value)
                {
                    _commandBindingsList = value;

                    this.NotifyPropertyChanged("CommandBindingsList");
                }
            }
        }

        /// <summary>
        /// Save manager
        /// </summary>
        internal CDtSaveManager SaveManager
        {
            get
            {
                // Reads m_editorParameter directly, so it is valid only between construction and
                // Dispose.
                return m_editorParameter.SaveManager;
            }
        }

        /// <summary>
        /// Panes view model
        /// </summary>
        public CDtPanesViewModel PanesViewModel
        {
            get
            {
                return _panesViewModel;
            }
            set
            {
                // Notifies bindings only when the reference changes. Assigning the same panes
                // object again raises nothing.
                if (_panesViewModel != value)
                {
                    _panesViewModel = value;

                    this.NotifyPropertyChanged("PanesViewModel");
                }
            }
        }

        /// <summary>
        /// Is closing
        /// </summary>
        internal bool IsClosing
        {
            get
            {
                // Delegates to the close executor owned by the common command executor, so it is
                // valid only until Dispose clears that executor.
                return m_registerCommonCommandExecutor.CloseExecutor.IsClosing;
            }
        }

        /// <summary>
        /// Content Pane
        /// </summary>
        internal FrameworkElement WorkPane
        {
            get
            {
                // Returns whatever ChangeEditModeExecute last placed in the panes. In manuscript
                // style that is ManuscriptWorkPane, and in individual style it is the edit mode's
                // own pane.
                return _panesViewModel.WorkPane;
            }
        }
        
        internal CDtManuscriptWorkPane ManuscriptWorkPane
        {
            get
            {
                // Returns the panes' manuscript pane even when an individual-style mode is active.
                return _panesViewModel.ManuscriptWorkPane;
            }
        }

        /// <summary>
        /// Window title
        /// </summary>
        public string WindowTitle
        {
            get
            {
                return _windowTitle;
            }
            private set
            {
                // Only setWindowTitle writes this property. Assigning an unchanged title raises no
                // PropertyChanged.
                if (_windowTitle != value)
                {
                    _windowTitle = value;
                    this.NotifyPropertyChanged("WindowTitle");
                }
            }
        }

        /// <summary>
        /// MainWindow Layout ViewModel
        /// </summary>
        public CDtMainWindowLayoutViewModel MainWindowLayoutViewModel
        {
            get
            {
                return m_mainWindowLayoutViewModel;
            }
            set
            {
                if (m_mainWindowLayoutViewModel != value)
                {
                    m_mainWindowLayoutViewModel = value;

                    this.NotifyPropertyChanged("MainWindowLayoutViewModel");
                }
            }
        }

        /// <summary>
        /// Application Action for MainWindow
        /// </summary>
        public CDtMainWindowViewModelActions MainWindowViewModelActions
        {
            get
            {
                return m_MainWindowViewModelActions;
            }
            set
            {
                if (m_MainWindowViewModelActions != value)
                {
                    m_MainWindowViewModelActions = value;

                    this.NotifyPropertyChanged("MainWindowViewModelActions");
                }
            }
        }
        /// <summary>
        /// LoadedCommand
        /// </summary>
        public ICommand LoadedCommand
        {
            get
            {
                if (_loadedCommand == null)
                {
                    // The command is built on first access and cached, so every binding to
                    // LoadedCommand shares one instance.
                    _loadedCommand = new CDtIntegrateRelayCommand(loadedExecute, false);
                }
                return _loadedCommand;
            }
        }

        /// <summary>
        /// LoadedCommand execute method
        /// </summary>
        /// <param name="parameter"></param>
        private void loadedExecute(object parameter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name
                    + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", parameter);
                // Only the first Loaded event does any work. The finally block clears the flag
                // even when that first pass throws, so a failed first pass is not retried on a
                // later Loaded event.
                if (m_FirstLoaded)
                {
                    Window window = parameter as Window;

                    // In a silent launch the window is moved to a top coordinate of int.MinValue,
                    // far above any screen, and made fully transparent but Visible. It then exists
                    // and loads without being seen, and the saved size and position are not
                    // applied.
                    if (m_startupInformation.IsSilentLaunch)
                    {
                        MainWindowLayoutViewModel.WindowTop = int.MinValue;
                        MainWindowLayoutViewModel.WindowState = WindowState.Normal;

                        // Show:Windowsオーバーロードで引数の指定が出来ないためOpacity・Visibilityのプロパティセットで呼び出す
                        CDtUIUtility.GetCurrentThreadWindow().Opacity = 0.0;
                        CDtUIUtility.GetCurrentThreadWindow().Visibility = Visibility.Visible;
                    }
                    else
                    {
                        // Display start up cursor
                        Mouse.OverrideCursor = Cursors.AppStarting;

                        // Activate window
                        if (window != null)
                        {
                            window.Topmost = false;
                            CDtCommonUIControlsUtility.SetForeground(window);
                        }

                        // Set size and window position
                        var workingArea = new System.Drawing.Rectangle();
                        // AdjustForOutOfScreen may change the saved settings in place and fills
                        // workingArea. Its result, isShift, is passed on to
                        // AdjustShowWindowPosition below.
                        var isShift = CDtMainWindowViewModelUtility.AdjustForOutOfScreen(ref m_loadedWindowSettings, ref workingArea);
                        MainWindowLayoutViewModel.WindowState = m_loadedWindowSettings.WindowState;
                        
                        // Width and height are applied here only for a window that is not
                        // maximized. For a maximized window they are applied later in
                        // ContentRenderedExecute.
                        if (m_loadedWindowSettings.WindowState != WindowState.Maximized)
                        {
                            MainWindowLayoutViewModel.WindowWidth = m_loadedWindowSettings.WindowWidth;
                            MainWindowLayoutViewModel.WindowHeight = m_loadedWindowSettings.WindowHeight;
                        }
                        double windowY = m_loadedWindowSettings.WindowY;
                        double windowX = m_loadedWindowSettings.WindowX;
                        // x and y are passed by ref, so the adjusted values, based on the saved
                        // size, the working area and isShift, are the ones written to WindowTop
                        // and WindowLeft.
                        CDtMainWindowViewModelUtility.AdjustShowWindowPosition(ref windowX, ref windowY, m_loadedWindowSettings.WindowWidth, m_loadedWindowSettings.WindowHeight, workingArea, isShift);
                        MainWindowLayoutViewModel.WindowTop = windowY;
                        MainWindowLayoutViewModel.WindowLeft = windowX;
                        // A saved Minimized state is turned into Normal, so the editor never opens
                        // minimized even though that state was kept in the settings.
                        if (MainWindowLayoutViewModel.WindowState == WindowState.Minimized)
                        {
                            MainWindowLayoutViewModel.WindowState = WindowState.Normal;
                        }
                    }
                    CommonStatusViewModel.GuardingPane = true;
                    // The title is set before the edit mode is switched, in both silent and
                    // visible launches.
                    setWindowTitle();

                    // Raise GridSplitterPositionChanged command
                    MainWindowViewModelActions.SizeChangedCommand.Execute(parameter);

                    // ChengeEditMode
                    ChangeEditModeCommand.Execute(null);

                    // IsOpenOrCreate is only raised here, never lowered, when the document model
                    // already counts as open.
                    var dicOpen = CDtMainWindowViewModelUtility.IsDocumentModelOpen(CommonStatusViewModel.DocumentViewModel.DocumentModel);
                    if (dicOpen)
                    {
                        CommonStatusViewModel.DocumentViewModel.IsOpenOrCreate = true;
                    }
                }
            }
            finally
            {
                // Runs whether or not the first pass succeeded, and on every later Loaded call as
                // well.
                m_FirstLoaded = false;
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name
                    + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ContentRenderedCommand
        /// </summary>
        public ICommand ContentRenderedCommand
        {
            get
            {
                if (_ContentRenderedCommand == null)
                {
                    // The command is cached after first access, like the other commands in this
                    // class.
                    _ContentRenderedCommand = new CDtIntegrateRelayCommand(ContentRenderedExecute, false);
                }
                return _ContentRenderedCommand;
            }
        }

        /// <summary>
        /// ContentRenderedCommand execute method
        /// </summary>
        /// <param name="parameter"></param>
        private void ContentRenderedExecute(object parameter)
        {
            // Performance markers are written only for visible launches. The same check frames
            // both the start and the end marker.
            if (!CommonStatusViewModel.IsSilentLaunch)
            {
                CDtDefines.Logger.LogPerformance("#MeasuringPoint_MainwindowContentRendered");
            }

            Window window = parameter as Window;

            // Pairs with the skipped step in loadedExecute: the saved size of a maximized window
            // is applied only after its content has rendered.
            if (m_loadedWindowSettings.WindowState == WindowState.Maximized)
            {
                MainWindowLayoutViewModel.WindowWidth = m_loadedWindowSettings.WindowWidth;
                MainWindowLayoutViewModel.WindowHeight = m_loadedWindowSettings.WindowHeight;
            }

            // Initialize LaunchMode
            bool isEditHotState = false;
            // CDtLaunch.Launch reports isEditHotState through its out parameter. When it is true,
            // none of the title, edit mode or notification steps below run here.
            CDtLaunch.Launch(window, m_startupInformation, m_editorParameter, out isEditHotState);

            if (!isEditHotState)
            {
                setWindowTitle();

                // ChengeEditMode(It is done to execute when this code was written for the settings of the Undo button's first time.)
                ChangeEditModeCommand.Execute(null);

                // Each command in NotifyDocumentOpenCommandList runs in list order with a null
                // parameter, after the edit mode has been switched again.
                foreach (ICommand command in CommonStatusViewModel.DocumentViewModel.NotifyDocumentOpenCommandList)
                {
                    command.Execute(null);
                }
            }

            if (!CommonStatusViewModel.IsSilentLaunch)
            {
                CDtDefines.Logger.LogPerformance("#MeasuringPoint_MainwindowContentRendered end");
            }
        }

        /// <summary>
        /// Action before allow edit
        /// </summary>
        private void prepareCanEditAction()
        {
            // Passed to the editor parameter as a delegate during initialize. It does something
            // only in a silent launch: it closes the current thread's window if one exists.
            if (m_startupInformation.IsSilentLaunch)
            {
                // Silentで起動した時に画面を表示しないため、この時点でプレビューの表示は出来ないのでウィンドウを閉じる。（問題番号：462）
                Window mainWindow = CDtUIUtility.GetCurrentThreadWindow();
                if (mainWindow != null)
                {
                    mainWindow.Close();
                }
            }
        }

        /// <summary>
        /// CanEditCommand
        /// </summary>
        public ICommand CanEditCommand
        {
            get
            {
                if (_canEditCommand == null)
                {
                    _canEditCommand = new CDtIntegrateRelayCommand(canEditExecute, false);
                }
                return _canEditCommand;
            }
        }

        /// <summary>
        /// CanEditCommand execute method
        /// </summary>
        /// <param name="parameter"></param>
        private void canEditExecute(object parameter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name
                    + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", parameter);

                // In a silent launch the window is closed and the method returns early. The
                // performance logs and the printer step are skipped, but the finally block still
                // logs the function end.
                if (m_startupInformation.IsSilentLaunch)
                {
                    // Silentで起動した時に画面を表示しないため、この時点でプレビューの表示は出来ないのでウィンドウを閉じる。（問題番号：462）
                    CDtUIUtility.GetCurrentThreadWindow().Close();
                    return;
                }

                CDtDefines.Logger.LogPerformance("Initialization finished IntegrateEditor");

                CDtDefines.Logger.LogPerformanceModuleList("Initialization finished");

                // Execute when Printer request is finished, async.
                Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                {
                    // BeginInvoke queues the call on the current thread's dispatcher, so
                    // PreparePrinter runs after this handler returns. If Dispose has run by then,
                    // CommonStatusViewModel is null and the step is skipped.
                    if (CommonStatusViewModel?.DocumentViewModel != null)
                    {
                        CommonStatusViewModel.DocumentViewModel.PreparePrinter();
                    }
                }));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name
                    + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// CancelCommand
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    // The common status view model is captured when the command is first read. A
                    // later change to m_editorParameter does not update the cached command.
                    _cancelCommand = new CDtIntegrateRelayCommand(CancelExecute, CommonStatusViewModel, false);
                }
                return _cancelCommand;
            }
        }
        /// <summary>
        /// CancelCommand execute method
        /// </summary>
        /// <param name="parameter"></param>
        private void CancelExecute(object parameter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name
                    + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", parameter);

                // Forwards the parameter to the CancelCommand entry in the common status view
                // model's own bindings list. After Dispose, CommonStatusViewModel is null and
                // nothing runs.
                if (CommonStatusViewModel != null)
                {
                    // Raise CancelCommand command
                    CommonStatusViewModel.InternalProperty.CommandBindingsList["CancelCommand"].Execute(parameter);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name
                    + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ChangeEditModeCommand
        /// </summary>
        public ICommand ChangeEditModeCommand
        {
            get
            {
                if (m_changeEditModeCommand == null)
                {
                    m_changeEditModeCommand = new CDtIntegrateRelayCommand(ChangeEditModeExecute, false);
                }
                return m_changeEditModeCommand;
            }
        }

        /// <summary>
        /// ChangeEditCommand execute method
        /// </summary>
        /// <param name="parameter"></param>
        private void ChangeEditModeExecute(object parameter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                CDtDefines.Logger.LogPerformanceStart("ChangeEditModeExecute_MainWindow");

                // Returns quietly when nothing has been set up yet or no edit mode is current,
                // which keeps the calls from loadedExecute and ContentRenderedExecute safe.
                if (CommonStatusViewModel == null || CommonStatusViewModel.ModeManager.CurrentEditingMode == null)
                {
                    return;
                }

                // Every edit mode must provide a GetWorkPane delegate. A missing one raises an
                // ArgumentNullException that names the mode's key.
                if (CommonStatusViewModel.ModeManager.CurrentEditingMode.WorkPaneInfo.GetWorkPane == null)
                {
                    throw new ArgumentNullException(CommonStatusViewModel.ModeManager.CurrentEditingMode.WorkPaneInfo.EditModeKey + ".GetWorkPane");
                }

                switch (CommonStatusViewModel.ModeManager.CurrentEditingMode.WorkPaneInfo.WorkPaneStyle)
                {
                    // Manuscript Mode
                    case DtWorkPaneStyle.Manuscript:
                        // Zoom state is reset only when entering manuscript style from no mode or
                        // from another style. Moving between two manuscript modes leaves zoom
                        // alone and only swaps the inner work pane at the end of this case.
                        if (CommonStatusViewModel.InternalProperty.BeforeEditMode == null ||
                            !DtWorkPaneStyle.Manuscript.Equals(CommonStatusViewModel.InternalProperty.BeforeEditMode.WorkPaneInfo.WorkPaneStyle))
                        {
                            // The saved zoom and zoom mode are applied to the manuscript pane once
                            // per layout view model. IsSetManuscriptWorkPaneZoom blocks any later
                            // reset.
                            if (!MainWindowLayoutViewModel.IsSetManuscriptWorkPaneZoom)
                            {
                                CommonStatusViewModel.ManuscriptWorkPaneViewModel.Zoom = m_loadedWindowSettings.Zoom;
                                CommonStatusViewModel.ManuscriptWorkPaneViewModel.ZoomMode = (DtZoomModes)m_loadedWindowSettings.ZoomMode;
                                MainWindowLayoutViewModel.IsSetManuscriptWorkPaneZoom = true;
                            }
                            _panesViewModel.WorkPane = _panesViewModel.ManuscriptWorkPane;
                            CommonStatusViewModel.ZoomMode = CommonStatusViewModel.ManuscriptWorkPaneViewModel.ZoomMode;
                            // For example, entering manuscript style with zoom mode PageAll or
                            // StandardsWidth sets Zoom to GetProspectZoom of that mode.
                            // CustomInputZoom copies the manuscript pane's own zoom, and any other
                            // mode leaves Zoom as it was.
                            if (CommonStatusViewModel.ZoomMode == DtZoomModes.PageAll
                                || CommonStatusViewModel.ZoomMode == DtZoomModes.StandardsWidth)
                            {
                                CommonStatusViewModel.Zoom = CommonStatusViewModel.ManuscriptWorkPaneViewModel.GetProspectZoom(CommonStatusViewModel.ZoomMode);
                            }
                            else if (CommonStatusViewModel.ZoomMode == DtZoomModes.CustomInputZoom)
                            {
                                CommonStatusViewModel.Zoom = CommonStatusViewModel.ManuscriptWorkPaneViewModel.Zoom;
                            }
                        }
                        // Runs on every manuscript-style switch and replaces only the inner pane
                        // hosted by the manuscript work pane.
                        CommonStatusViewModel.ManuscriptWorkPaneViewModel.WorkPane = CommonStatusViewModel.ModeManager.CurrentEditingMode.WorkPaneInfo.GetWorkPane();
                        break;

                    // Individual mode
                    case DtWorkPaneStyle.Individual:
                        // An individual-style mode replaces the whole work pane and takes its zoom
                        // and zoom mode from its own WorkPaneInfo. Any other style falls through
                        // the switch with no change.
                        _panesViewModel.WorkPane = CommonStatusViewModel.ModeManager.CurrentEditingMode.WorkPaneInfo.GetWorkPane();
                        
                        CommonStatusViewModel.Zoom = CommonStatusViewModel.ModeManager.CurrentEditingMode.WorkPaneInfo.Zoom;
                        CommonStatusViewModel.ZoomMode = CommonStatusViewModel.ModeManager.CurrentEditingMode.WorkPaneInfo.ZoomMode;
                        break;
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // The performance end marker and the end log run even when the method returns
                // early or throws.
                CDtDefines.Logger.LogPerformanceEnd("ChangeEditModeExecute_MainWindow");
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ChangePrintKindCommand
        /// </summary>
        public ICommand ChangePrintKindCommand
        {
            get
            {
                if (m_changePrintKindCommand == null)
                {
                    m_changePrintKindCommand = new CDtIntegrateRelayCommand(ChangePrintKindExecute, false);
                }
                return m_changePrintKindCommand;
            }
        }

        /// <summary>
        /// ChangePrintKindCommand execute method
        /// </summary>
        /// <param name="parameter"></param>
        private void ChangePrintKindExecute(object parameter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name
                    + "." + MethodBase.GetCurrentMethod().Name);

                // Only recomputes the window title from the common status view model.
                setWindowTitle();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name
                    + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region <<< Communication Edit Command >>>

        /// <summary>
        /// Received parameters of the multifunctional communication-related
        /// </summary>
        /// <param name="i_editorComunicationData">Communication information</param>
        public void ReceiveCommunicationEditor(CDtEditorComunicationData i_editorComunicationData)
        {
            // 引数として受け取った情報のEditorの対象を確認
            // 対象のEditor向けに作成されたCommandであればCommandを実行する
            bool isEditorTarget = true;
            // A null or empty DestinationEditorID addresses every editor. Otherwise the ID must
            // match this editor's ID exactly: string.Equals compares ordinally and with case. For
            // example, destination "X" received by editor "Y" is ignored without error.
            if (!string.IsNullOrEmpty(i_editorComunicationData.DestinationEditorID))
            {
                string editorID = this.m_editorParameter.Utility.GetEditorID();
                if (!string.Equals(editorID, i_editorComunicationData.DestinationEditorID))
                {
                    isEditorTarget = false;
                }
            }

            if (isEditorTarget)
            {
                // A message addressed to this editor after its editor parameter is gone raises an
                // InvalidOperationException instead of being dropped.
                if (CommonStatusViewModel == null)
                {
                    throw new InvalidOperationException();
                }
                // CommonCommandList の ReceiveCommunicationEditorCommand を実行する
                CommonStatusViewModel.ReceiveCommunicationEditor(i_editorComunicationData);
            }

        }
        #endregion

        #region <<< Window Event >>>

        /// <summary>
        /// Window Closing from MainWindow.xaml.cs
        /// </summary>
        /// <param name="e"></param>
        internal void WindowClosing(CancelEventArgs e)
        {
            // The CancelEventArgs goes straight to the close executor, which decides whether the
            // close goes ahead.
            m_registerCommonCommandExecutor.CloseExecutor.WindowClosing(e);
        }

        /// <summary>
        /// Window Closed from MainWindow.xaml.cs
        /// </summary>
        /// <param name="e"></param>
        internal void WindowClosed(EventArgs e)
        {
            // The stored window position is reset to -1, -1 before the close executor's
            // WindowClosed runs. A silent launch skips the reset.
            if (!CommonStatusViewModel.IsSilentLaunch)
            {
                // フォルダへのプレビュー呼び出しでコピーして移動して元の位置に戻らないようにウインドウの位置をリセットする
                CDtMainWindowViewModelUtility.SetCurrentShowWindowPosition(-1.0, -1.0);
            }
            m_registerCommonCommandExecutor.CloseExecutor.WindowClosed(e);

        }
        #endregion

        #region <<< Window Session Event >>>

        /// <summary>
        /// Windows cession ending from App.xaml.cs
        /// </summary>
        /// <returns>True or False</returns>
        internal bool CanSessionEnding(Window window)
        {
            // Returns the close executor's answer for this window unchanged.
            return m_registerCommonCommandExecutor.CloseExecutor.CanSessionEnding(window);
        }

        #endregion

        #region <<< Private Method >>>

        /// <summary>
        /// Set window title
        /// </summary>
        private void setWindowTitle()
        {
            // Any exception from building the title is swallowed, so the previous WindowTitle
            // stays in place. A null CommonStatusViewModel also leaves the title unchanged.
            if (CommonStatusViewModel != null)
            {
                try
                {
                    WindowTitle = CDtMainWindowViewModelUtility.GetWindowTitle(CommonStatusViewModel);
                }
                catch (Exception)
                {
                    // InvalidComObjectException（COM オブジェクトが別のスレッドにマーシャリングされています）のエラーケースがあるため、キャッチして処理続行。
                }
            }
        }

        /// <summary>
        /// Save Setting Method
        /// </summary>
        private void saveSettingFile()
        {
            // Passed to the common executor as a callback. A silent launch never writes the
            // settings file, so its off-screen, transparent window cannot overwrite the saved
            // layout.
            if (!CommonStatusViewModel.IsSilentLaunch)
            {
                // Write a settings file
                CDtSaveSettingFile.SaveSettingFile(MainWindowLayoutViewModel, PanesViewModel, CommonStatusViewModel);
            }
        }

        /// <summary>
        ///  Management for outer output destinations.
        /// </summary>
        private void prepareForMoveAndSaveToFolder()
        {
            // Runs during initialize before registApplicationCommands. The CollectionChanged
            // subscription made here is the one removed in Dispose.
            CommandBindingsList["OuterOutputIconCmd"] = m_registerCommonCommandExecutor.OuterOutputIconCommand;
            CommonStatusViewModel.OuterOutputIconManagerWrapper.OuterOutputIconDataCollection.CollectionChanged += outerOutputIconDataCollectionChanged;
        }

        /// <summary>
        /// Collection changed in the OuterOutputIconDataCollection.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Notify collection changed event argument</param>
        private void outerOutputIconDataCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Forwards each collection change to the icon manager. When the panes are gone, a null
            // ribbon view model is passed instead.
            if (CommonStatusViewModel.OuterOutputIconManagerWrapper != null)
            {
                CDtRibbonViewModel ribbonViewModel = null;
                if (PanesViewModel != null)
                {
                    ribbonViewModel = PanesViewModel.RibbonViewModel;
                }
                CommonStatusViewModel.OuterOutputIconManagerWrapper.OuterOutputIconDataCollectionChangedCore(sender, e, ribbonViewModel);
            }
        }

        /// <summary>
        /// Given to the editor parameter before the panes exist. Until then, or after Dispose
        /// clears them, it logs an error and reports the ribbon as minimized.
        /// </summary>
        private bool isRibbonMinimizedFunc()
        {
            if (this.PanesViewModel?.RibbonViewModel != null)
            {
                return this.PanesViewModel.RibbonViewModel.IsMinimized;
            }
            CDtDefines.Logger.LogError("ViewModel Instance is null");
            return true;
        }
        #endregion

        #region << IDisposable member >>
        /// <summary>
        /// Execute close method. This method can't call twice.
        /// </summary>
        public void Dispose()
        {
            // Calls the disposing overload and then suppresses finalization, as the usual dispose
            // pattern does.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Execute close method. This method can't call twice.
        /// </summary>
        /// <param name="disposing">True or False</param>
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name
                    + "." + MethodBase.GetCurrentMethod().Name);

                // With disposing false nothing is released. Every release below happens only for
                // an explicit Dispose call.
                if (disposing)
                {
                    // Handlers are removed while CommonStatusViewModel can still be reached. It
                    // reads through m_editorParameter, which is disposed and cleared last.
                    if (CommonStatusViewModel != null)
                    {
                        CommonStatusViewModel.ClearSettingCommands();

                        // Release OuterOutputIconManagerWrapper
                        CommonStatusViewModel.OuterOutputIconManagerWrapper.OuterOutputIconDataCollection.CollectionChanged -= outerOutputIconDataCollectionChanged;

                        if (CommonStatusViewModel.DocumentViewModel != null)
                        {
                            CommonStatusViewModel.DocumentViewModel.PreviewCloseEventHandler -= DocumentViewModel_PreviewCloseEventHandler;
                        }
                    }

                    // Release EditModes
                    m_pluginLoaderWrapper.DisposeEditingModes();
                    // Each released member is set to null. A second Dispose call therefore fails
                    // on the null wrapper, and that exception is only logged by the catch below.
                    m_pluginLoaderWrapper = null;

                    // Release Panes
                    _panesViewModel.Dispose();
                    // The panes go before the command executors and the editor parameter, which
                    // the panes were built from.
                    _panesViewModel = null;

                    // Release Common Commands
                    m_registerCommonCommandExecutor.Dispose();
                    m_registerCommonCommandExecutor = null;

                    // Release Image Commands
                    m_registerImageCommandExecutor.Dispose();
                    m_registerImageCommandExecutor = null;

                    // Release CommandBindingsList
                    if (_commandBindingsList != null)
                    {
                        // The bindings list is released only if it was ever created by the lazy
                        // getter.
                        _commandBindingsList.Dispose();
                        _commandBindingsList = null;
                    }
                    
                    // Close EditorModel
                    if (m_editorParameter != null)
                    {
                        m_editorParameter.Dispose();
                        // Once this field is null, CommonStatusViewModel returns null and EditorID
                        // returns an empty string.
                        m_editorParameter = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure stops the remaining releases. It is logged and not rethrown, so
                // Dispose never throws to its caller.
                CDtDefines.Logger.LogErrorException(ex);
            }
        }
        #endregion

        /// <summary>
        /// Convert information of class
        /// </summary>
        /// <returns>Return string</returns>
        public override string ToString()
        {
            // Builds the text by passing this instance and the listed field names to
            // CDtUtility.MakeToString.
            List<string> executeNames = new List<string>()
            {
                "_windowWidth",
                "_windowHeight",
                "_windowTop",
                "_windowLeft",
                "_windowState",
                "_navigationPaneMaxWidth",
                "_centerGridMaxHeight",
            };

            return CDtUtility.MakeToString(this, executeNames);
        }
    }
}
