using System;
using System.Linq;
using System.Reflection;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.HotFolder.AutoImport;
using Selnevel.elroVo.HotFolder.Controller.WorkingFolder;
using Selnevel.elroVo.HotFolder.Unit;
using Selnevel.elroVo.Library.UI;
using System.Windows.Threading;

namespace Selnevel.elroVo.HotFolder.HotFolderManager
{
    /// <summary>
    /// Provides the management of Hot Folder.
    /// </summary>
    public class CDtHotFolderManager : IDisposable
    {
        #region --- Constants ---

        /// <summary>The module identifier of this class.</summary>
        private const string s_moduleId = "HFM";

        #endregion
        #region --- Fields ---

        /// <summary>The logger of this class.</summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("HFM");

        /// <summary> This instance is disposed </summary>
        private bool m_disposed = false;

        /// <summary>The object of itself</summary>
        private CDtHotFolderManager m_hotFolderManager;

        /// <summary>The main object of hot folder</summary>
        private CDtHotFolderMain m_hotFolderMain;

        /// <summary>The Working Folder main object of hot folder</summary>
        private CDtHotFolderMainWorkingFolder m_hotFolderMainWorkingFolder;

        /// <summary>The property of HotFolderConfig</summary>
        private DT_HOT_FOLDER_CONFIG m_hotFolderConfig;

        /// <summary>Manages a flag whether the Hot Folder shutdown completed event is called. </summary>
        private bool m_waitingHotFolderMainShutdown;

        /// <summary>Manages a flag whether the Working Folder Hot Folder completed event is called. </summary>
        private bool m_waitingHotFolderMainWrokingFolderShutdown;
		/// <summary> Is Monitor Already close </summary>
		private bool m_isMonitorClosing = false;

        #endregion

        #region --- Properties ---

		/// <summary>is Monitor window closed/closing</summary>
		public bool IsMonitorrClosing 
			{ 
				get { return m_isMonitorClosing; } 
				set { m_isMonitorClosing = value; }
				}

        /// <summary>
        /// The property of itself.
        /// </summary>
        public CDtHotFolderManager HotFolderManager
        {
            get { return m_hotFolderManager; }
        }

        /// <summary>
        /// The property of hotFolderMain.
        /// </summary>
        public CDtHotFolderMain HotFolderMain
        {
            // Null until Initialize runs.
            get { return m_hotFolderMain; }
        }

        /// <summary>
        /// The property of HotFolderConfig.
        /// </summary>
        internal DT_HOT_FOLDER_CONFIG HotFolderConfig
        {
            // Null until Initialize reads the common file.
            get { return m_hotFolderConfig; }
        }

        /// <summary>
        /// The property of application name.
        /// </summary>
        public string ApplicationName { get; set; }

        /// <summary>
        /// The property of update browser window delegate.
        /// </summary>
        public Delegate UpdateBrowserWindowDelegate { get; set; }

        /// <summary> The property of Dispatcher. </summary>
		public Dispatcher Dispatcher { get; set; }

        #endregion

        #region --- ImportCompletedEvent ---

        /// <summary>
        /// Grouping signal occurs and the event handler is called.
        /// </summary>
        public event EventHandler<CDtImportCompletedEventArgs> ImportCompletedEvent;

        #endregion

        #region --- ShutdownCompletedEvent ---

        /// <summary>
        /// The shutdown process is completed, the event handler is called.
        /// </summary>
        public event EventHandler ShutdownCompletedEvent;
        #endregion

        #region --- Constructor / Destructor ---

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtHotFolderManager"/> class.
        /// </summary>
        public CDtHotFolderManager()
            : base()
        {
            // The parts are handed this reference during Initialize, through the HotFolderManager
            // property's field.
            this.m_hotFolderManager = this;
        }

        /// <summary>
        /// Activate the destructor of this class.
        /// </summary>
        ~CDtHotFolderManager()
        {
            Dispose(false);
        }

        #endregion

        #region --- Public Method ---

        /// <summary>
        /// This method is as same as <c>Dispose(bool disposing)</c>.
        /// The method of releasing the managed resources and unmanaged resources that uses the class is explicit from the GC.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Once the parts are disposed the finalizer has nothing left to do.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This method releases the managed resources and unmanaged resources that uses the class.
        /// between <c>disposing=true</c> to access to the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// If <c>true</c> that is explicitly called and a reference to a managed object should be released, otherwise, <c>false</c>.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Repeated calls do nothing after the first.
                if (!this.m_disposed)
                {
                    // On the finalizer path the parts are left alone, since they may already have
                    // been finalized; only the flag is set.
                    if (disposing)
                    {
                        if (this.m_hotFolderMain != null)
                        {
                            this.m_hotFolderMain.Dispose();
                        }

                        if (this.m_hotFolderMainWorkingFolder != null)
                        {
                            this.m_hotFolderMainWorkingFolder.Dispose();
                        }
                    }

                    this.m_disposed = true;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Method of initialization process.
        /// </summary>
        public void Initialize()
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // The configuration is read before the parts are created, so HotFolderConfig is
                // already set when they receive this manager.
                this.m_hotFolderConfig = CDtHotFolderXMLManager.ReadHotFolderCommonFile();

                this.m_hotFolderMain = new CDtHotFolderMain();
                // Each handler is attached before that part's Initialize runs, so a completion the
                // part raises during or after its setup is not missed.
                this.m_hotFolderMain.ShutdownCompletedEvent += new EventHandler(this.shutdownCompletedEvent);
                // Passes this instance; HotFolderManager returns the same reference.
                this.m_hotFolderMain.Initialize(this.m_hotFolderManager);

                this.m_hotFolderMainWorkingFolder = new CDtHotFolderMainWorkingFolder();
                this.m_hotFolderMainWorkingFolder.ShutdownCompletedEvent += new EventHandler(this.shutdownCompletedEvent);
                this.m_hotFolderMainWorkingFolder.ExecuteCompletedEvent += this.hotFolderMainWorkingFolderExecuteCompletedEventHandler;
                this.m_hotFolderMainWorkingFolder.Initialize(this.m_hotFolderManager);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Method of starting monitoring process.
        /// </summary>
        public void Start()
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Start to process the hot folder monitoring
                if (this.m_hotFolderMain != null)
                {
                    // Only parts that Initialize created are started; called before Initialize,
                    // this method does nothing.
                    this.m_hotFolderMain.Start();
                }

                if (this.m_hotFolderMainWorkingFolder != null)
                {
                    this.m_hotFolderMainWorkingFolder.Start();
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Method of executing process once.
        /// </summary>
        public void WatchOnce()
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Start to process the hot folder monitoring
                if (this.m_hotFolderMain != null)
                {
                    // Runs one pass of each part on demand, in the same order as Start, and
                    // likewise does nothing for parts not yet created.
                    this.m_hotFolderMain.ExecuteOnce();
                }

                if (this.m_hotFolderMainWorkingFolder != null)
                {
                    this.m_hotFolderMainWorkingFolder.ExecuteOnce();
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Method of requesting shutdown.
        /// </summary>
        public void RequestShutdown()
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Both parts must exist, so Initialize has to run first; unlike Start and
                // WatchOnce there is no null check here.
                this.m_hotFolderMain.RequestShutdown();
                this.m_hotFolderMainWorkingFolder.RequestShutdown();
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Check whether or not Hotfolder now executing.
        /// </summary>
        /// <returns>
        /// Returns <c>True</c> if now executing, otherwise returns <c>false</c>.
        /// </returns>
        public bool CheckIsNowExecuting()
        {
            bool isExecuting = false;

            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                s_logger.LogFlush();

                // A busy part is asked to stop and marked as awaited. An idle part is neither
                // stopped nor awaited. A true result tells the host to wait for
                // ShutdownCompletedEvent instead of closing now.
                if (this.m_hotFolderMain.IsHotFolderUploading)
                {
                    this.m_hotFolderMain.RequestShutdown();
                    m_waitingHotFolderMainShutdown = true;
                    isExecuting = true;
                }

                // Both parts are tested even when the first is busy, so one call can leave both
                // flags set, and the host event then waits for two completions.
                if (this.m_hotFolderMainWorkingFolder.IsWorking)
                {
                    this.m_hotFolderMainWorkingFolder.RequestShutdown();
                    this.m_waitingHotFolderMainWrokingFolderShutdown = true;
                    isExecuting = true;
                }

                s_logger.LogFlush();
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "isExecuting:{0}", isExecuting.ToString());
            }

            return isExecuting;
        }
        #endregion

        #region --- Private Method ---

        /// <summary>
        /// This private method is event handler of Working Folder Execute Completed.
        /// </summary>
        /// <param name="sender">Instance of this class</param>
        /// <param name="e">Event argument</param>
        private void hotFolderMainWorkingFolderExecuteCompletedEventHandler(object sender, CDtImportCompletedEventArgs e)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Only the working-folder part's ExecuteCompletedEvent is forwarded; the host sees
                // this manager as sender and receives the part's own event arguments unchanged.
                if (null != this.ImportCompletedEvent)
                {
                    this.ImportCompletedEvent(this, e);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// This private method is event handler of Shutdown Completed.
        /// </summary>
        /// <param name="sender">Instance of this class</param>
        /// <param name="e">Event argument</param>
        private void shutdownCompletedEvent(object sender, EventArgs e)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Matches the exact runtime type, so an instance of a subclass of either part
                // clears neither flag.
                if (sender.GetType().Equals(typeof(CDtHotFolderMain)))
                {
                    this.m_waitingHotFolderMainShutdown = false;
                }

                if (sender.GetType().Equals(typeof(CDtHotFolderMainWorkingFolder)))
                {
                    this.m_waitingHotFolderMainWrokingFolderShutdown = false;
                }

                // Fires the host event only once neither part is still awaited. The flags are set
                // only in CheckIsNowExecuting, so a completion that arrives when neither flag was
                // set, such as after a plain RequestShutdown, raises the host event at once.
                if (!this.m_waitingHotFolderMainShutdown && !this.m_waitingHotFolderMainWrokingFolderShutdown)
                {
                    if (null != this.ShutdownCompletedEvent)
                    {
                        this.ShutdownCompletedEvent(this, EventArgs.Empty);
                    }
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
    }
}
