using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic.AutoExecutionTask;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.License.LicenseManager;
using Selnevel.elroVo.Common.Data;
using System.Windows.Input;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    #region CDtLogicViewModel Import(Check & Login)

    internal static class CDtDefines
    {
        /// <summary>Stack frame index for CDtBrowserErrorCodeManager: the caller's caller.</summary>
        public const int CALLER_INDEX_TWO = 2;

        /// <summary>Stack frame index for CDtBrowserErrorCodeManager: one frame further up.</summary>
        public const int CALLER_INDEX_THREE = 3;

        /// <summary>Worker process bit: the process runs on the SQL (DB) cabinet screen.</summary>
        public const DtWorkerProcessType SQL_SCREEN = (DtWorkerProcessType)0x01000000;

        /// <summary>Worker process bit: the process runs on the MD screen.</summary>
        public const DtWorkerProcessType MD_SCREEN = (DtWorkerProcessType)0x02000000;

        /// <summary>Worker process bit: the process runs on the SMB (shared folder) cabinet screen.</summary>
        public const DtWorkerProcessType SMB_SCREEN = (DtWorkerProcessType)0x04000000;

        /// <summary>XML declaration: version.</summary>
        public const string XML_DECLARATION_VER = "1.0";

        /// <summary>XML declaration: encoding.</summary>
        public const string XML_DECLARATION_ENCODING_UTF8 = "utf-8";

        private static CIwLogger s_logger = null;

        /// <summary>
        /// Gets the logger.
        /// </summary>
        public static CIwLogger Logger
        {
            get
            {
                // Created on first use and then shared by every caller of Logger.
                if (s_logger == null)
                {
                    s_logger = CIwLogManager.GetLogger("MML");
                }
                return s_logger;
            }
        }
    }


    /// <summary>
    /// Provides access for logic ViewModel class.
    /// </summary>
    /// <remarks>
    /// It defines a ViewModel class as a mediate between View and Model.
    /// and has an internal command manager.
    /// It inherits CDtViewModelBase, and does INotifyPropertyChanged notification.
    /// </remarks>
    public class CDtLogicViewModel : CDtViewModelBase, IDisposable
    {
        #region Private Member

        /// <summary>Event definition handler when file list selection changes and before firing the event</summary>
        public event EventHandler ListGettingFileListItemsSelectedEvent;

        /// <summary>SearchManager instance.</summary>
        private static CDtSearchManager s_listener = null;

        /// <summary>BrowserSearchManager instance.</summary>
        private static CDtBrowserSearchManager s_browserListener = null;

        /// <summary>Command manager dictionary</summary>
        private Dictionary<DtCommandManagerType, IDtCommandManager> m_commandManagerDictionary;

        /// <summary>Whether each command manager was created.</summary>
        private bool isAllCommandManagerCreated;

        /// <summary>Thumbnail manager</summary>
        private CDtThumbnailManager m_thumbnailManager;

        /// <summary>Property acquire manager</summary>
        private CDtPropertyAcquireManager m_propertyAcquireManager;

        /// <summary>Viewer monitor manager</summary>
        private CDtViewMonitorManager m_viewMonitorManager;

        /// <summary>Cursor</summary>
        private Cursor m_pdfUniteCursor;

        /// <summary>Primary agent</summary>
        private CDtUIAgent m_primaryAgent;

        /// <summary>lock object</summary>
        private static object s_lockObject = new object();

        /// <summary>Agent Dictionary</summary>
        private Dictionary<DtBrowserType, CDtUIAgent> m_agents;

        /// <summary>Preview window's download file command</summary>
        private Dictionary<DtPreviewWindow, IDtActionCommandInvokable> m_previewDownloadFileCommands;

        /// <summary>PlugIn manager</summary>
        private CDtPlugInManager m_plugInManager;

        /// <summary>Editor process manager</summary>
        private CDtEditorProcessManager m_editorProcessManager;

        /// <summary>Output bar manager.</summary>
        private CDtOutputBarManager m_outputBarManager;

        /// <summary> Input bar manager.</summary>
        private CDtInputBarManager m_inputBarManager;

        /// <summary>Whether the hot folder controller was initialized</summary>
        private bool m_isHotFolderControllerInitialized = false;

        /// <summary>Hot folder controller</summary>
        private CDtHotFolderController m_hotFolderController;

        /// <summary>Whether Dispose method was called or not</summary>
        private bool m_disposed;
        #endregion
        #region Accessor

        /// <summary>
        /// Gets or sets the agent.
        /// </summary>
        public CDtUIAgent Agent
        {
            // Requires a primary agent to have been set; with none, reading this throws. It
            // returns the entry in Agents for the primary agent's browser type, which is whatever
            // was last stored for that type.
            get 
            {
                return this.Agents[this.m_primaryAgent.Browser.Type];
            }
            set 
            {
                // Agents holds one agent per browser type, and a newer agent for a type replaces
                // the older one. Setting null clears only the primary agent; Agents is left
                // untouched.
                this.m_primaryAgent = value;
                if (value != null)
                {
                    if (!Agents.ContainsKey(value.Browser.Type))
                    {
                        Agents.Add(value.Browser.Type, value);
                    }
                    else
                    {
                        Agents[value.Browser.Type] = value;
                    }               
                }
            }
        }

        /// <summary>
        /// Gets the agent dictionary(A value of the key is UIAgent specifying a key of the default(Main) of the key lump).
        /// </summary>
        /// <returns>Agent dictionary</returns>
        public Dictionary<DtBrowserType, CDtUIAgent> Agents
        {
            get
            {
                if (this.m_agents == null)
                {
                    this.m_agents = new Dictionary<DtBrowserType, CDtUIAgent>();
                }
                return this.m_agents;
            }
        }

        /// <summary>
        /// Gets the action command invoker.
        /// </summary>
        public CDtActionCommandInvoker ActionCommandInvoker
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the preview download file command.
        /// </summary>
        public Dictionary<DtPreviewWindow, IDtActionCommandInvokable> PreviewDownloadFileCommands
        {
            get
            {
                if (this.m_previewDownloadFileCommands == null)
                {
                    this.m_previewDownloadFileCommands = new Dictionary<DtPreviewWindow, IDtActionCommandInvokable>();
                }
                return this.m_previewDownloadFileCommands;
            }
        }

        /// <summary>
        /// Gets the plug in manager.
        /// </summary>
        public CDtPlugInManager PlugInManager
        {
            get
            {
                if (this.m_plugInManager == null)
                {
                    this.m_plugInManager = new CDtPlugInManager();
                }
                return this.m_plugInManager;
            }
        }

        /// <summary>
        /// Gets the cabinet plug in data manager.
        /// </summary>
        public CDtCabinetPlugInDataManager CabinetPlugInDataManager
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the editor process manager.
        /// </summary>
        public CDtEditorProcessManager EditorProcessManager
        {
            get
            {
                if (this.m_editorProcessManager == null)
                {
                    this.m_editorProcessManager = new CDtEditorProcessManager();
                }
                return this.m_editorProcessManager;
            }
        }

        /// <summary>
        /// Gets whether an instance of CDtOutputManager is created in customer(read only).
        /// </summary>
        public bool IsExistenceOfOutputBarManager
        {
            // Reads only the field, so callers such as Dispose can test for the manager without
            // creating it.
            get
            {
                if (this.m_outputBarManager == null)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Gets an instance of CDtOutputBarManager(Create if necessary).
        /// </summary>
        public CDtOutputBarManager OutputBarManager
        {
            get
            {
                if (this.m_outputBarManager == null)
                {
                    this.m_outputBarManager = new CDtOutputBarManager();
                }
                return this.m_outputBarManager;
            }
        }

        /// <summary>
        /// Gets an instance of CDtInputBarManager(Create if necessary).
        /// </summary>
        public CDtInputBarManager InputBarManager
        {
            get
            {
                if (this.m_inputBarManager == null)
                {
                    this.m_inputBarManager = new CDtInputBarManager();
                }
                return this.m_inputBarManager;
            }
        }

        /// <summary>
        /// Gets whether an instance of CDtThubnailManager is created in customer(read only).
        /// </summary>
        public bool IsExistenceOfThumbnailManager
        {
            get
            {
                if (this.m_thumbnailManager == null)
                {
                    return false;
                }
                return true;
            }
        }
        /// <summary>
        /// Gets an instance of CDtThubnailManager(Create if necessary).
        /// </summary>
        public CDtThumbnailManager ThumbnailManager
        {
            get
            {
                if (this.m_thumbnailManager == null)
                {
                    this.m_thumbnailManager = new CDtThumbnailManager(this);
                }
                return this.m_thumbnailManager;
            }
        }

        /// <summary>
        /// Gets whether an instance of CDtPropertyAcquireManager is created in customer(read only).
        /// </summary>
        public bool IsExistenceOfPropertyAcquireManager
        {
            get
            {
                if (this.m_propertyAcquireManager == null)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Gets whether an instance of CDtViewMonitorManager is created in customer(read only).
        /// </summary>
        public bool IsExistenceOfViewMonitorManager
        {
            get
            {
                if (this.m_viewMonitorManager == null)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Gets an instance of CDtPropertyAcquireManager(Create if necessary).
        /// </summary>
        public CDtPropertyAcquireManager PropertyAcquireManager
        {
            get
            {
                if (this.m_propertyAcquireManager == null)
                {
                    this.m_propertyAcquireManager = new CDtPropertyAcquireManager(this);
                }
                return this.m_propertyAcquireManager;
            }
        }

        /// <summary>
        /// Gets an instance of CDtViewMonitorManager(Create if necessary).
        /// </summary>
        public CDtViewMonitorManager ViewMonitorManager
        {
            get
            {
                if (this.m_viewMonitorManager == null)
                {
                    this.m_viewMonitorManager = new CDtViewMonitorManager(this);
                }
                return this.m_viewMonitorManager;
            }
        }

        /// <summary>
        /// Gets or sets the searchmanager.
        /// </summary>
        /// <returns>SearchManager</returns>
        public static CDtSearchManager Listener
        {
            get
            {
                // Shared by all instances. Assigning null makes the next read create a new
                // instance.
                if (s_listener == null)
                {
                    s_listener = CDtSearchManager.CreateInstance();
                }
                return s_listener;
            }
            set
            {
                s_listener = value;
            }
        }

        /// <summary>
        /// Gets or sets the browsersearchmanager.
        /// </summary>
        /// <returns>BrowserSearchManager</returns>
        public static CDtBrowserSearchManager BrowserListener
        {
            get
            {
                // Shared by all instances. Assigning null makes the next read create a new
                // instance.
                if (s_browserListener == null)
                {
                    s_browserListener = CDtBrowserSearchManager.CreateInstance();
                }
                return s_browserListener;
            }
            set
            {
                s_browserListener = value;
            }
        }

        /// <summary>
        /// Gets the HotFolderController.
        /// </summary>
        /// <value>HotFolderController</value>
        public CDtHotFolderController HotFolderController
        {
            get
            {
                // A flag is used instead of a null check, so the controller is created at most
                // once. A null assigned through the setter is not replaced.
                // DoWorkEventHandlerForHotFolderProcessCommunicater must be set before the first
                // read, because its value at that moment is what the controller receives.
                if (!this.m_isHotFolderControllerInitialized)
                {
                    this.m_isHotFolderControllerInitialized 
                        = true;

                    this.m_hotFolderController 
                        = new CDtHotFolderController(this.DoWorkEventHandlerForHotFolderProcessCommunicater);
                }
                return this.m_hotFolderController;
            }
            set
            {
                this.m_hotFolderController = value;
            }
        }

        /// <summary>
        /// Gets the CDtAutoExecutionTaskManager instance.
        /// </summary>
        public CDtAutoExecutionTaskManager AutoExecutionTaskManager
        {
            get;
            private set;
        }

        /// <summary>Get the status.</summary>
        public CDtLogicStatus LogicStatus
        {
            get; private set;
        }

        public ICollection<string> NoAutoCheckInPdfList { get; private set; }
        public bool ScanExecuteStarted { get; set; }
        public bool PrintExecuteStarted { get; set; }
        public bool MailExecuteStarted { get; set; }

        /// <summary>
        /// Provides access to method for process hot folder.
        /// </summary>
        public DoWorkEventHandler DoWorkEventHandlerForHotFolderProcessCommunicater
        {
            get;
            set;
        }

        /// <summary>
        /// Provides access method for refresh preview.
        /// </summary>
        public RePreviewForDisplaySettingsChangedDelegate RePreviewForDisplaySettingsChangedDelegate
        {
            get;
            set;
        }

        /// <summary>
        /// Provides access method for PushPreviewDownloadCommandDelegate.
        /// </summary>
        public PushPreviewDownloadCommandDelegate PushPreviewDownloadCommandDelegate
        {
            get;
            set;
        }

        /// <summary>
        /// Provides access to method for open checkin confirm dialog.
        /// </summary>
        [global::System.CLSCompliant(false)]
        public CheckInConfirmDialogDelegate CheckInConfirmDialogDelegate
        {
            get;
            set;
        }

        /// <summary>
        /// Provides access to method for open check in dialog.
        /// </summary>
        [global::System.CLSCompliant(false)]
        public CheckInDialogDelegate CheckInDialogDelegate
        {
            get;
            set;
        }

        /// <summary>
        /// Provides access to method for open select export dialog.
        /// </summary>
        [global::System.CLSCompliant(false)]
        public ExportSelectDetailDialogDelegate ExportSelectDetailDialogDelegate
        {
            get;
            set;
        }

        /// <summary>
        /// Provides access to method for open input password dialog.
        /// </summary>
        public InputPasswordDialogDelegate InputPasswordDelegate
        {
            get;
            set;
        }
        
        /// <summary>
        /// Provides access to method for open auto check in dialog.
        /// </summary>
        public ShowAutoCheckInDialogDelegate ShowAutoCheckInDialogDelegate
        {
            get;
            set;
        }
        
        /// <summary>
        /// Provides access to method for create Copy dialog.
        /// </summary>
        public CreateCopyDialogDelegate CreateCopyDialogDelegate
        {
            get;
            set;
        }

        /// <summary>
        /// Provides access to method for launch Copy dialog and hide Main dialog.
        /// </summary>
        public ShowCopyDialogHandleDelegate ShowCopyDialogHandleDelegate
        {
            get;
            set;
        }
        
        /// <summary>
        /// Provides access to method for close Copy dialog and show Main dialog.
        /// </summary>
        public CloseCopyDialogHandleDelegate CloseCopyDialogHandleDelegate
        {
            get;
            set;
        }

        /// <summary>
        /// Provides access to method for open checkin dialog.
        /// </summary>
        [global::System.CLSCompliant(false)]
        public ShowFileCheckInDialogDelegate ShowFileCheckInDialogDelegate
        {
            get;
            set;
        }
        
        /// <summary>
        /// Provides access to method for open category property input dialog.
        /// </summary>
        [global::System.CLSCompliant(false)]
        public ShowCategoryPropertyInputDialogDelegate ShowCategoryPropertyInputDialogDelegate
        {
            get;
            set;
        }

        /// <summary>
        /// Provides access to method for execute pdf copy.
        /// </summary>
        public ExecutePdfCopyDelegate ExecutePdfCopyDelegate
        {
            get;
            set;
        }
        
        /// <summary>
        /// Provides access to method for execute pdf extract.
        /// </summary>
        public ExecutePdfExtractDelegate ExecutePdfExtractDelegate
        {
            get;
            set;
        }
        
        /// <summary>
        /// Provides access to method for execute pdf convert.
        /// </summary>
        public ExecutePdfConvertDelegate ExecutePdfConvertDelegate
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the pdf unite cursor(Create if necessary).
        /// </summary>
        public Cursor PdfUniteCursor
        {
            get
            {
                if (this.m_pdfUniteCursor == null)
                {
                    // Loaded from the image data folder on first read and disposed together with
                    // this instance.
                    this.m_pdfUniteCursor = new Cursor(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "page_combine.cur");
                }
                return this.m_pdfUniteCursor;
            }
        }

        /// <summary>
        /// Gets or sets the license manager.
        /// </summary>
        [global::System.CLSCompliant(false)]
        public CDtLicenseManager LicenseManager
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether the release of the license is completed.
        /// </summary>
        public bool IsReleaseLicenseCompleted
        {
            get;
            set;
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes new instance of CDtLogicViewModel.
        /// </summary>
        public CDtLogicViewModel()
            : this(DtBrowserType.None)
        {
        }

        /// <summary>
        /// Initializes new instance of CDtLogicViewModel.
        /// </summary>
        /// <parm name="i_browserType">Browser type</parm>
        public CDtLogicViewModel(DtBrowserType i_browserType)
            : this(i_browserType, false)
        {            
        }

        /// <summary>
        /// Initializes new instance of CDtLogicViewModel.
        /// </summary>
        /// <param name="i_browserType">Browser type</param>
        /// <param name="i_isCalledBrowserMain">Whether using main process or not</param>
        public CDtLogicViewModel(DtBrowserType i_browserType, bool i_isCalledBrowserMain)
        {
            //Dummy check.
            if (DtBrowserType.Invalid.Equals(i_browserType))
            {
                return;
            }

            //PlugIn manager.
            this.m_plugInManager = new CDtPlugInManager();
            
            // These are created before the command managers, which receive this instance through
            // InitializeMember, so they already exist when that runs.
            this.ActionCommandInvoker = new CDtActionCommandInvoker(this);

            this.CabinetPlugInDataManager = new CDtCabinetPlugInDataManager(this);

            //Initializes CommandManagerDictionary.
            this.initializeCommandManagerDictionary();

            //NoAutoCheckInPdfList
            this.NoAutoCheckInPdfList = new Collection<string>();

            this.LogicStatus = new CDtLogicStatus();

            // Only the main-process instance has an AutoExecutionTaskManager; elsewhere it stays
            // null, and Dispose checks for that.
            if (i_isCalledBrowserMain)
            {
                //Auto execution task manager.
                this.AutoExecutionTaskManager = new CDtAutoExecutionTaskManager(this);
            }
        }

        /// <summary>
        /// Builds the dummy instance. getCommandManagerDictionary creates the application manager
        /// and may load the other plug-ins before the agent is assigned. No invoker, status or PDF
        /// list is created here.
        /// </summary>
        private CDtLogicViewModel(CDtUIAgent i_agent)
        {
            this.getCommandManagerDictionary(null);
            this.Agent = i_agent;
        }

        /// <summary>
        /// Somehow we have so many properties that use logic view model..
        /// </summary>
        /// <param name="i_agent">UI agent.</param>
        /// <returns>Dummy logic view model.</returns>
        public static CDtLogicViewModel GetDummyLogicViewModel(CDtUIAgent i_agent)
        {
            return new CDtLogicViewModel(i_agent);
        }

        #endregion

        #region Destructor
        /// <summary>
        /// Destructor.
        /// </summary>
        ~CDtLogicViewModel()
        {
            // Finalizer path: only the disposed flag is set, because other managed objects may
            // already have been finalized.
            this.Dispose(false);            
        }
        #endregion

        #region Public Method

        /// <summary>
        /// Determines whether the command parameter can execute or not.
        /// </summary>
        /// <param name="i_commandParameter">CDtCommandParameter</param>
        /// <returns>If it can execute, return true.</returns>
        public bool CanExecute(CDtCommandParameter i_commandParameter)
        {
            bool? result = null;
            CDtUIAgent targetAgent = CDtCabinetGetListCommon.GetAgentFromCommandParm(this, i_commandParameter);

            // This logical will be true if i_CommandParameter not null.
            if (DtBrowserType.Search.Equals(targetAgent.Browser.Type) && i_commandParameter != null
                && CDtSearchCommandIdList.NeedToCheckForMainWindow.Contains((DtCommandId)i_commandParameter.Id) 
                && !CDtSearchCheck.CanExecuteOnSearchWindow(this))
            {
                result = false;
            }
            // for Editor Window. It can't call above function.
            else if (i_commandParameter != null
                && this.Agent.Browser.Status.IsEditPreview
                && !CDtPreviewEditCommandIdList.ExecutableEditingCommand.Contains((DtCommandId)i_commandParameter.Id))
            {
                result = false;
            }
            else
            {
                Dictionary<DtCommandManagerType, IDtCommandManager> commandManagers = this.getCommandManagerDictionary(i_commandParameter);
                // Managers answer in three states: true, false, or null for "not mine". The loop
                // stops at the first non-null answer, so a manager earlier in the enumeration
                // shadows later ones for the same command.
                foreach (IDtCommandManager manager in commandManagers.Values)
                {
                    if (manager != null)
                    {
                        result = manager.CanExecute(i_commandParameter);
                        if (result.HasValue)
                        {
                            break;
                        }
                    }
                }
            }

            // No manager claimed the command. This is logged as an error and treated as not
            // executable.
            if (result == null)
            {
                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION,
                        "CanExecute result is null. CommandId[{0}] at {1}",
                        new object[] {i_commandParameter == null ? "null" : i_commandParameter.Id.ToString(),
                            this.GetType().Name + "." + CIwLogger.GetMethodName("CanExecute")});
                result = false;
            }
                       
            return (bool)result;
        }

        /// <summary>
        /// Executes the command parameter for logic part.
        /// </summary>
        /// <param name="i_commandParameter">CDtCommandParameter</param>
        public void Execute(CDtCommandParameter i_commandParameter)
        {
            bool? result = null;
            try
            {
                //StartExecutionTime
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"),
                    "CommandId[{0}]", 
                    new object[]{i_commandParameter == null ? "null" : i_commandParameter.Id.ToString()});

                // A null parameter returns here, but the finally block still writes the
                // end-of-function log with "null" as the command ID.
                if (i_commandParameter == null)
                {
                    return;
                }

                // When no manager answers, or a manager throws, result stays null. The command log
                // in the finally block then records an empty result; the exception itself still
                // propagates.
                Dictionary<DtCommandManagerType, IDtCommandManager> commandManagers = this.getCommandManagerDictionary(i_commandParameter);
                foreach (IDtCommandManager manager in commandManagers.Values)
                {
                    if (manager != null)
                    {                        
                        result = manager.Execute(i_commandParameter);
                        if (result.HasValue)
                        {
                            return;   
                        }
                    }
                }
            }
            finally
            {
                // These five command IDs are left out of the per-command log. The function start
                // and end lines below are still written for them and for a null parameter.
                if (i_commandParameter != null
                    && (int)DtCommandId.SearchOnSearchWindow != (int)i_commandParameter.Id
                    && (int)DtCommandId.StartCncoSession != (int)i_commandParameter.Id
                    && (int)DtCommandId.CloseCnoSession != (int)i_commandParameter.Id
                    && (int)DtCommandId.DownloadFileToWorkFolder != (int)i_commandParameter.Id
                    && (int)DtCommandId.DeleteTransferTask != (int)i_commandParameter.Id
                    )
                {
                    string targetPath = null;
                    // Only the first target item's address is logged, and it is passed through
                    // GetHashString rather than written as is. With no items or a null first item,
                    // null is hashed.
                    if (i_commandParameter.TargetItems.Count > 0
                        && i_commandParameter.TargetItems[0] != null)
                    {
                        targetPath = i_commandParameter.TargetItems[0].Address;
                    }
                    
                    CDtUIAgent targetAgent = this.GetTargetAgent(i_commandParameter.BrowserType);
                    if (targetAgent != null)
                    {
                        // CallingId is only added to the log line when the command was issued on
                        // behalf of another command. Otherwise the shorter format is used.
                        if (i_commandParameter.CallingId == DtCommandId.UnDefined)
                        {
                            CDtDefines.Logger.LogCommand(false,
                                i_commandParameter.Id.ToString(),
                                "Result[{0}] Items[{1}][{2}] Window[{3}] Pane[{4}] Sync[{5}] {6}",
                                new object[] { result,
                                CIwLogger.GetHashString(targetPath),
                                i_commandParameter.TargetItems.Count,
                                i_commandParameter.BrowserType,
                                targetAgent.Browser.Status.CurrentPane,
                                i_commandParameter.IsSync,
                                i_commandParameter.ToString()});
                        }
                        else
                        {
                            CDtDefines.Logger.LogCommand(false,
                                i_commandParameter.Id.ToString(),
                                "Result[{0}] Items[{1}][{2}] Window[{3}] Pane[{4}] Sync[{5}] CallingId[{6}] {7}",
                                new object[] { result,
                                CIwLogger.GetHashString(targetPath),
                                i_commandParameter.TargetItems.Count,
                                i_commandParameter.BrowserType,
                                targetAgent.Browser.Status.CurrentPane,
                                i_commandParameter.IsSync,
                                i_commandParameter.CallingId,
                                i_commandParameter.ToString()});
                        }                        
                    }
                    else
                    {
                        CDtDefines.Logger.LogCommand(false,
                            i_commandParameter.Id.ToString(),
                            "agent is null!!  Result[{0}] Items[{1}][{2}] Window[{3}] Sync[{4}] {5}",
                            new object[] { result,
                                CIwLogger.GetHashString(targetPath),
                                i_commandParameter.TargetItems.Count,
                                i_commandParameter.BrowserType,
                                i_commandParameter.IsSync,
                                i_commandParameter.ToString()});
                    }                    
                }

                //EndExecutionTime
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"),
                    "CommandId[{0}] Result[{1}]",
                    new object[] {i_commandParameter == null ? "null" : i_commandParameter.Id.ToString(),
                        result});
            }
        }

        /// <summary>
        /// Gets an action command for specified action command type.
        /// </summary>
        /// <param name="i_actionCommandType">Action command type.</param>
        /// <param name="i_args">command argument parameters</param>
        public IDtActionCommandInvokable GetActionCommand(DTActionCommandType i_actionCommandType, object[] i_args)
        {
            IDtActionCommandInvokable actionCommand = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("GetActionCommand"),
                    "CommandType[{0}]", new object[]{i_actionCommandType});

                // With null arguments no manager is asked and null is returned. Otherwise the
                // first non-null action command wins.
                if (i_args != null)
                {
                    // Passing null can itself trigger loading of the remaining plug-ins if the
                    // application manager returns null for a null parameter.
                    Dictionary<DtCommandManagerType, IDtCommandManager> commandManagers = this.getCommandManagerDictionary(null);
                    foreach (IDtCommandManager manager in commandManagers.Values)
                    {
                        if (manager != null)
                        {
                            actionCommand = manager.GetActionCommand(i_actionCommandType, i_args);
                            if (actionCommand != null)
                            {
                                break;
                            }                            
                        }
                    }
                }
                return actionCommand;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("GetActionCommand"),
                    "CommandType[{0}] Result[{1}]",
                    new object[] { i_actionCommandType, actionCommand == null ? "null" : actionCommand.GetType().ToString() });
            }
        }

        /// <summary>
        /// Gets an command manager for specified command manager type.
        /// </summary>
        /// <param name="i_commandManagerType">Command manager type.</param>
        public IDtCommandManager GetCommandManager(DtCommandManagerType i_commandManagerType)
        {
            IDtCommandManager cabinetCommandManager = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("GetCommandManager"),
                    "CommandManagerType[{0}]", new object[] { i_commandManagerType });

                // A direct entry wins. Otherwise each top-level manager is asked for a nested
                // manager of that type, and the first non-null one is returned.
                if (this.getCommandManagerDictionary(null).ContainsKey(i_commandManagerType))
                {
                    cabinetCommandManager = this.getCommandManagerDictionary(null)[i_commandManagerType];
                }
                else
                {
                    Dictionary<DtCommandManagerType, IDtCommandManager> commandManagers = this.getCommandManagerDictionary(null);
                    foreach (IDtCommandManager manager in commandManagers.Values)
                    {
                        if (manager != null)
                        {
                            cabinetCommandManager = manager.GetSubCommandManager(i_commandManagerType);
                            if (cabinetCommandManager != null)
                            {
                                break;
                            }                            
                        }
                    }
                }
                return cabinetCommandManager;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("GetCommandManager"),
                    "CommandManagerType[{0}] Result[{1}]",
                    new object[] { i_commandManagerType, 
                        cabinetCommandManager == null ? "null" : cabinetCommandManager.GetType().ToString() });
            }
        }

        /// <summary>
        /// Gets an target agent for specified browser type.
        /// </summary>
        /// <param name="i_browserType">Browser type.</param>
        public CDtUIAgent GetTargetAgent(DtBrowserType i_browserType)
        {
            if (this.Agents.ContainsKey(i_browserType))
            {
                return this.Agents[i_browserType];
            }
            else
            {
                return null;
            }            
        }


        /// <summary>
        /// Set the Working Folder Monitor Watchlist and determine whether the request be forward or not.
        /// </summary>
        /// <param name="i_addFileItemsList">List with full path of file</param>
        public void UpdateBrowserWindowProcess(object i_addFileItemsList)
        {
            // Any argument that is not a List<string> is ignored. An empty list does not create
            // the ViewMonitorManager.
            List<string> addFileItemsList = i_addFileItemsList as List<string>;
            if (addFileItemsList != null)
            {
                List<CDtWorkingFolderItem> downloadWorkingFolderItems = new List<CDtWorkingFolderItem>();
                foreach (string item in addFileItemsList)
                {
                    // Each path is registered as a download item with no other details filled in.
                    CDtWorkingFolderItem downloadWorkingItem = new CDtWorkingFolderItem(item,null,null,null,DtTransferType.Download,null,null);
                    downloadWorkingFolderItems.Add(downloadWorkingItem);
                }
                if(downloadWorkingFolderItems.Count > 0)
                    this.ViewMonitorManager.AddUpdateWorkingFolder(downloadWorkingFolderItems);
            }
        }

        /// <summary>
        /// Set the NoAutoCheckInPdfList
        /// </summary>
        /// <param name="i_list">List with full path of file.</param>
        public void SetNoAutoCheckInPdfList(ICollection<string> i_list)
        {
            // The caller's collection is stored as given, not copied, so later changes by the
            // caller are seen here. Null is accepted.
            this.NoAutoCheckInPdfList = i_list;
        }

        /// <summary>
        /// Call event handler when selection change and before firing the event.
        /// </summary>
        public void OnListGettingFileListItemsSelectedEvent()
        {
            if (this.ListGettingFileListItemsSelectedEvent != null)
            {
                // Handlers receive null for both the sender and the event arguments.
                this.ListGettingFileListItemsSelectedEvent(null,null);    
            }            
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Initializes command manager dictionary(create ApplicationCommandManager).
        /// </summary>
        private void initializeCommandManagerDictionary()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("initializeCommandManagerDictionary"),
                    null, null);
                lock (s_lockObject)
                {
                    // Called from the constructor and from getCommandManagerDictionary. Both paths
                    // guarantee that the application manager exists before any lookup indexes it.
                    if (this.m_commandManagerDictionary == null)
                    {
                        this.m_commandManagerDictionary = new Dictionary<DtCommandManagerType, IDtCommandManager>();
                    }

                    if (!this.m_commandManagerDictionary.ContainsKey(DtCommandManagerType.ApplicationCommandManager))
                    {
                        this.createCommandManager(DtCommandManagerType.ApplicationCommandManager);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("initializeCommandManagerDictionary"),
                    null, null);
            }
        }

        /// <summary>
        /// Gets the command manager dictionary.
        /// </summary>
        /// <param name="i_commandParameter">CDtCommandParameter</param>
        private Dictionary<DtCommandManagerType, IDtCommandManager> getCommandManagerDictionary(CDtCommandParameter i_commandParameter)
        {
            if (!this.isAllCommandManagerCreated)
            {
                // s_lockObject is static, so plug-in loading is serialized across all instances.
                // The same lock is taken again in initializeCommandManagerDictionary and
                // createCommandManager. C# locks are re-entrant, so those nested calls on the same
                // thread do not block.
                lock (s_lockObject)
                {
                    if (this.m_commandManagerDictionary == null)
                    {
                        this.initializeCommandManagerDictionary();
                    }

                    // Only the application manager is loaded at construction. The cabinet, output
                    // and input plug-ins are loaded on the first call where the application
                    // manager returns null, meaning it gives no answer for that parameter. The
                    // flag is checked again inside the lock so that only one caller loads them.
                    if (this.m_commandManagerDictionary[DtCommandManagerType.ApplicationCommandManager].CanExecute(i_commandParameter) == null
                        && !this.isAllCommandManagerCreated)
                    {
                        this.createCommandManager(DtCommandManagerType.CabinetCommandManager);
                        this.createCommandManager(DtCommandManagerType.OutputCommandManager);
                        this.createCommandManager(DtCommandManagerType.InputCommandManager);

                        // The flag is set even when one of the three loads failed.
                        // createCommandManager logs and swallows such a failure, so that manager
                        // is left out and is not tried again.
                        this.isAllCommandManagerCreated = true;
                    }
                }
            }
            return this.m_commandManagerDictionary;
        }
        /// <summary>
        /// Creates an command manager for specified command manager type.
        /// </summary>
        /// <param name="i_commandManagerType">Command manager type.</param>
        private void createCommandManager(DtCommandManagerType i_commandManagerType)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("createCommandManager"),
                    "DtCommandManagerType[{0}]", new object[] { i_commandManagerType });
                lock (s_lockObject)
                {
                    if (this.m_commandManagerDictionary == null)
                    {
                        this.m_commandManagerDictionary = new Dictionary<DtCommandManagerType, IDtCommandManager>();
                    }

                    // Repeated requests for an already created type are no-ops, so each manager
                    // type is instantiated at most once per instance.
                    if (this.m_commandManagerDictionary.ContainsKey(i_commandManagerType))
                    {
                        return;
                    }

                    string pluginModuleName = null;
                    string assemblyQualifiedName = null;
                    string typeName = null;
                    object[] configParameter = null;
                    IDtCommandManager commandManager = null;
                    if (DtCommandManagerType.ApplicationCommandManager.Equals(i_commandManagerType))
                    {
                        pluginModuleName = "ApplicationCommandManager";
                        assemblyQualifiedName = "elroVo, Culture=neutral, PublicKeyToken=null";
                        typeName = "Selnevel.elroVo.Browser.Command.Application.CDtApplicationCommandManager";
                        // The type is loaded by assembly-qualified name. If the loaded object does
                        // not implement IDtCommandManager, the cast gives null and
                        // InitializeMember throws. That exception is caught below.
                        commandManager = CDtPlugInHelper.CreateInstance(new CDtAssemblyManageData(string.Empty, assemblyQualifiedName, typeName, configParameter, pluginModuleName)) as IDtCommandManager;
                        commandManager.InitializeMember(this);

                        this.m_commandManagerDictionary.Add(DtCommandManagerType.ApplicationCommandManager, commandManager);
                    }
                    else if (DtCommandManagerType.CabinetCommandManager.Equals(i_commandManagerType))
                    {
                        pluginModuleName = "CabinetCommandManager";
                        assemblyQualifiedName = "elroVo, Culture=neutral, PublicKeyToken=null";
                        typeName = "Selnevel.elroVo.Browser.Command.Cabinet.CDtCabinetCommandManager";
                        commandManager = CDtPlugInHelper.CreateInstance(new CDtAssemblyManageData(string.Empty, assemblyQualifiedName, typeName, configParameter, pluginModuleName)) as IDtCommandManager;
                        commandManager.InitializeMember(this);

                        this.m_commandManagerDictionary.Add(DtCommandManagerType.CabinetCommandManager, commandManager);
                    }   
                    else if (DtCommandManagerType.OutputCommandManager.Equals(i_commandManagerType))
                    {
                        pluginModuleName = "OutputCommandManager";
                        assemblyQualifiedName = "elroVo, Culture=neutral, PublicKeyToken=null";
                        typeName = "Selnevel.elroVo.Browser.Command.Output.CDtOutputCommandManager";
                        commandManager = CDtPlugInHelper.CreateInstance(new CDtAssemblyManageData(string.Empty, assemblyQualifiedName, typeName, configParameter, pluginModuleName)) as IDtCommandManager;
                        commandManager.InitializeMember(this);

                        this.m_commandManagerDictionary.Add(DtCommandManagerType.OutputCommandManager, commandManager);
                    }
                    else if (DtCommandManagerType.InputCommandManager.Equals(i_commandManagerType))
                    {
                        pluginModuleName = "InputCommandManager";
                        assemblyQualifiedName = "elroVo, Culture=neutral, PublicKeyToken=null";
                        typeName = "Selnevel.elroVo.Browser.Command.Input.CDtInputCommandManager";
                        commandManager = CDtPlugInHelper.CreateInstance(new CDtAssemblyManageData(string.Empty, assemblyQualifiedName, typeName, configParameter, pluginModuleName)) as IDtCommandManager;
                        commandManager.InitializeMember(this);

                        this.m_commandManagerDictionary.Add(DtCommandManagerType.InputCommandManager, commandManager);
                    }
                }                
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("createCommandManager"),
                    "DtCommandManagerType[{0}]", new object[] { i_commandManagerType });
            }
        }
        #endregion

        #region IDisposable

        /// <summary>
        /// It returns resources for this class.
        /// </summary>
        public void Dispose()
		{
			this.Dispose(true);
			// Cleanup has already run, so the finalizer is not needed.
			GC.SuppressFinalize(this);
		}

        /// <summary>
        /// Returnes resources for this class.
        /// </summary>
        /// <param name="i_disposing">true:If called from IDisposable.Dispose method. false:This value will be false.</param>
        protected virtual void Dispose(bool i_disposing)
        {
            // m_disposed makes repeated calls no-ops. The finalizer path (i_disposing false) only
            // sets the flag: no manager is shut down and the license is not released.
            if (!this.m_disposed)
            {
                if (i_disposing)
                {
                    // Each IsExistenceOf check reads the backing field, so disposal never creates
                    // a manager only to dispose it. The first failure in this block skips the
                    // remaining cleanup steps in it.
                    try
                    {
                        //When using the preview helper
                        if (this.m_primaryAgent != null && this.Agent != null && this.Agent.IsExistenceOfPreviewHelper)
                        {
                            this.Agent.PreviewHelper.Terminate();
                        }

                        //When using the thumbnail viewer
                        if (this.IsExistenceOfThumbnailManager)
                        {
                            this.m_thumbnailManager.Dispose();
                        }

                        //When using the file list
                        if (this.IsExistenceOfPropertyAcquireManager)
                        {
                            this.m_propertyAcquireManager.Shutdown();
                            this.m_propertyAcquireManager.Dispose();
                        }

                        //When using the case working value file list
                        if (this.IsExistenceOfViewMonitorManager)
                        {
                            this.m_viewMonitorManager.Shutdown();
                            this.m_viewMonitorManager.Dispose();
                        }

                        //When using the hot folder
                        if (this.m_isHotFolderControllerInitialized
                            && this.m_hotFolderController != null)
                        {
                            this.m_hotFolderController.Dispose();
                        }

                        //When using the pdf unite cursor
                        if (this.m_pdfUniteCursor != null)
                        {
                            this.m_pdfUniteCursor.Dispose();
                        }

                        if (this.IsExistenceOfOutputBarManager)
                        {
                            this.m_outputBarManager.Dispose();
                        }

                        //When using the UIAgent
                        if (this.Agents != null)
                        {
                            foreach (KeyValuePair<DtBrowserType, CDtUIAgent> pair in this.Agents)
                            {
                                if (pair.Value != null)
                                {
                                    pair.Value.Shutdown();
                                }
                            }
                        }

                        if (this.AutoExecutionTaskManager != null)
                        {
                            this.AutoExecutionTaskManager.Dispose();
                        }
                    }
                    catch (Exception exception)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                    }

                    //When already get licence and it called from Exit command in cibinet browser.
                    try
                    {
                        if (this.LicenseManager != null)
                        {
                            DtLicenseArgument option = DtLicenseArgument.None;
                            this.LicenseManager.ReleaseMutex(option |= DtLicenseArgument.LICENSEFUNC_RM_RELEASEMUTEX);
                            this.LicenseManager = null;
                        }
                    }
                    catch (Exception exception)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                    }
                }
                this.m_disposed = true;
            }
        }

        #endregion

        #region CDtBrowserMainViewModel event

        /// <summary>
        /// This method is called when an event occurred(In main process).
        /// </summary>
        /// <param name="i_sender">CDtDocumentMonitor</param>
        /// <param name="i_e">CDtDocumentMonitorUpdateEventArgs</param>
        public void UpdateSeitonFaxMonitorTargetEventHandler(object i_sender, CDtDocumentMonitorUpdateEventArgs i_e)
        {
            // Null event arguments are ignored. The update always uses the primary Agent.
            if (i_e != null)
            {
                // Update Seiton,Fax folder monitor Data
                CDtFolderMonitorExecutor.UpdateSeitonFaxMonitorTarget(this, this.Agent, 
                    DtFolderMonitorExecutorTriggerType.DocumentMonitor, i_e.DetailData);
            }
        }

        #endregion
    }

    #endregion
}
