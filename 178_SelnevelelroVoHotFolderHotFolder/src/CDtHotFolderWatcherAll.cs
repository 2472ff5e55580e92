/*
 * Runs the repeating scan of every configured hot folder for one CDtHotFolderMain. WatchFirst
 * starts a foreground thread that checks each folder listed in the hot folder XML file and then
 * loops on a named manual-reset event. Each time the event is set, the loop re-reads the list and
 * hands it to a BackgroundWorker. The worker re-checks each folder and runs a
 * CDtHotFolderWatcherUnit for each valid one. When the worker finishes, its completion handler
 * waits HotFolderTerm seconds and sets the event again, which starts the next cycle. Dispose sets
 * the shutdown flag, signals the same event and joins the thread; once the owner requests
 * shutdown, the last worker to complete calls ShutdownCompleted on the main object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.HotFolder.AutoImport;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.HotFolder.HotFolderManager
{
    /// <summary>
    /// Provides the monitoring manage file of Hot Folder.
    /// </summary>
    public class CDtHotFolderWatcherAll : IDisposable
    {
        #region --- Constants ---

        /// <summary>The module identifier of this class.</summary>
        private const string s_moduleId = "HFM";

        #endregion
        #region --- Fields ---
        /// <summary>The logger of this class.</summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("HFM");

        /// <summary>The main object of hot folder</summary>
        private CDtHotFolderMain m_hotFolderMain;

        /// <summary>The Cabinet object of auto import</summary>
        private CDtHotFolderCabinet m_cabinet;

        /// <summary>Thread management object of hot folder monitoring termination event</summary>
        private Thread m_termWatchThread;

        /// <summary>Manage the monitoring stop flag of hot folder</summary>
        private bool m_isStop;

        /// <summary>Manage the monitoring work flag of hot folder</summary>
        private bool m_workingFlag;

        /// <summary>Manage the shutdown flag of hot folder monitoring</summary>
        private bool m_bShutdown;

        /// <summary>Variable in order to manage the monitoring process of hot folder.</summary>
        private IList<BackgroundWorker> m_watchAllFolderBWList;

        /// <summary>The definition of the end event name of hot folder.</summary>
        private readonly string m_termEventWord = "iWDTHF_TERM_EVENT";

        /// <summary>Manage the dispose flag, the instance is disposed.</summary>
        private bool bDisposed;

        #endregion
        #region --- Properties ---

        /// <summary>The property of m_termWatchThread.</summary>
        public Thread TermWatchThread
        {
            // Null until WatchFirst creates the thread; Dispose joins this same thread.
            get { return m_termWatchThread; }
        }

        #endregion
        #region --- Constructor / Destructor ---

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtHotFolderWatcherAll"/> class.
        /// </summary>
        /// <param name="i_hotFolderMain">
        /// Argument for setting the member variable.
        /// </param>
        public CDtHotFolderWatcherAll(CDtHotFolderMain i_hotFolderMain)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The cabinet created here is passed to every CDtHotFolderWatcherUnit built in
                // doWorkWatchAll, so all passes of this instance share it. The worker list starts
                // empty; WatchAllFolder adds to it and canShutdown removes from it.
                this.m_hotFolderMain = i_hotFolderMain;
                this.m_cabinet = new CDtHotFolderCabinet();
                this.m_workingFlag = false;
                this.m_watchAllFolderBWList = new List<BackgroundWorker>();
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region --- Public Method ---
        /// <summary>
        /// Method of starting monitoring of the first hot folder.
        /// </summary>
        public void WatchFirst()
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The thread is foreground, so the process keeps running until
                // watchEveryFolderMain returns, which happens once Dispose sets m_bShutdown and
                // signals the termination event.
                this.m_termWatchThread = new Thread(new ThreadStart(this.watchEveryFolderMain));
                this.m_termWatchThread.IsBackground = false;
                this.m_termWatchThread.Name = "TermWatchThread";
                this.m_termWatchThread.Start();
            }
            catch (ThreadStateException tse)
            {
                // Each of the three start failures is logged and shown in the same message box,
                // with its own error code key from CDtBrowserErrorCodeManager filling the
                // placeholder.
                s_logger.LogErrorException(tse);
                string[] replaceList = new string[1];
                replaceList[0] = CDtBrowserErrorCodeManager.Instance.GetProperty("001");
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_BRW_0001", replaceList);
            }
            catch (ThreadStartException thre)
            {
                s_logger.LogErrorException(thre);
                string[] replaceList = new string[1];
                replaceList[0] = CDtBrowserErrorCodeManager.Instance.GetProperty("002");
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_BRW_0001", replaceList);
            }
            catch (OutOfMemoryException ooe)
            {
                s_logger.LogErrorException(ooe);
                string[] replaceList = new string[1];
                replaceList[0] = CDtBrowserErrorCodeManager.Instance.GetProperty("003");
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_BRW_0001", replaceList);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Method of monitoring once.
        /// </summary>
        public void WatchEveryFolderOnce()
        {
            // Clears the stop flag and runs one update pass on the calling thread; the folder
            // checks and XML read happen here synchronously, and only the per-folder processing
            // goes to a background worker.
            this.m_isStop = false;
            this.watchEveryFolderUpdate();
        }

        /// <summary>
        /// Activate the destructor of this class.
        /// </summary>
        ~CDtHotFolderWatcherAll()
        {
            // From the finalizer only the disposed flag is set; signaling the event and joining
            // the thread happen only with disposing true.
            Dispose(false);
        }

        #endregion
        #region IDisposable Interface

        /// <summary>
        /// This method releases the managed resources and unmanaged resources that uses the class.
        /// </summary>
        public void Dispose()
        {
            // The flag makes repeated Dispose calls do nothing after the first, and Dispose(bool)
            // sets it before any shutdown step, so a step that throws is not retried by a second
            // call.
            if (!this.bDisposed)
            {
                /*
                 * If true that is explicitly called and a reference to a managed object should be released
                 */
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// The method of releasing the managed resources and unmanaged resources that uses the class is explicit from the GC.
        /// </summary>
        /// <param name="disposing">
        /// If true that is explicitly called and a reference to a managed object should be released, otherwise, false.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Dispose the child object of this class.
                this.bDisposed = true;
                if (disposing)
                {
                    // Call the Join method with the termination event of hot folder monitoring being liberated.
                    this.m_bShutdown = true;
                    // m_bShutdown is set before signaling so the woken loop breaks instead of
                    // starting another pass. The event is opened by name because only the loop
                    // thread holds its handle.
                    using (EventWaitHandle termEvent = EventWaitHandle.OpenExisting(this.m_termEventWord))
                    {
                        termEvent.Set();
                    }
                    if (this.m_termWatchThread.IsAlive)
                    {
                        this.m_termWatchThread.Join();
                    }
                }
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                // The named event exists only while watchEveryFolderMain is inside its using
                // block, so when the loop has not started or has already ended, opening it fails
                // here; this is logged as a comment and the join above is not reached.
                s_logger.LogComment(15, " WaitHandleCannotBeOpenedException at {0}", MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            catch (Exception ex)
            {
                // Any other failure during shutdown is logged and not rethrown.
                s_logger.LogErrorException(ex);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region --- Private Method ---
        /// <summary>
        /// Method of monitoring every hot folder on startup.
        /// </summary>
        private void watchEveryFolderMain()
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The return value decides whether the XML list is read now. When it is false, the
                // list stays empty, and the first loop pass sends an empty list, which
                // doWorkWatchAll treats as a success with nothing to do.
                bool isNeedReadXmlFile = CDtHotFolderConstants.SetAllWatchStatus(CDtHotFolderConstants.VALID_WATCH_STATUS);

                ArrayList hotFolderInfoArray = new ArrayList();

                if (isNeedReadXmlFile)
                {
                    hotFolderInfoArray = CDtHotFolderXMLManager.ReadHotFolderFile();

                    if (null != hotFolderInfoArray && 0 != hotFolderInfoArray.Count)
                    {
                        CDtResultData createSubFolderResult = new CDtResultData();
                        // First pass over all folders: make sure each folder's sub folders exist,
                        // and mark a folder invalid when creating them fails.
                        foreach (CDtHotFolderPathSet hotFolder in hotFolderInfoArray)
                        {
                            createSubFolderResult = CDtHotFolderConstants.CreateHotFolderSubFolder(hotFolder.HFSourcePath);
                            if (DtResultType.Failure.Equals(createSubFolderResult.Result))
                            {
                                s_logger.LogError("Failed to create sub folder. Stop monitoring");
                                CDtHotFolderConstants.SetWatchStatus(hotFolder.HFSourcePath, CDtHotFolderConstants.INVALID_WATCH_STATUS);
                            }
                        }

                        // Second pass: a folder needs its desktop.ini file and must pass
                        // IsMyHotFolder. Failing either marks it invalid, and the ownership
                        // failure is also shown to the user in a message box. This pass also
                        // visits folders already marked invalid above.
                        foreach (CDtHotFolderPathSet hotFolder in hotFolderInfoArray)
                        {
                            string desktopIniFile = hotFolder.HFSourcePath + Path.DirectorySeparatorChar + CDtBrowserDataFileConstants.DESKTOP_INI_NAME;
                            if (!File.Exists(desktopIniFile))
                            {
                                s_logger.LogError("Dsktop.ini file is not exist. Stop monitoring.");
                                CDtHotFolderConstants.SetWatchStatus(hotFolder.HFSourcePath, CDtHotFolderConstants.INVALID_WATCH_STATUS);
                                continue;
                            }

                            createSubFolderResult = CDtHotFolderConstants.IsMyHotFolder(hotFolder.HFSourcePath);
                            if (DtResultType.Failure.Equals(createSubFolderResult.Result))
                            {
                                s_logger.LogError("Other user use the hotfolder. Stop monitoring.");
                                CDtHotFolderConstants.SetWatchStatus(hotFolder.HFSourcePath, CDtHotFolderConstants.INVALID_WATCH_STATUS);
                                CDtMessageBoxHelper.ShowMessageBox(createSubFolderResult.ErrorMessageData);
                            }
                        }
                    }
                }

                // The event is created signaled, manual-reset and under the name in
                // m_termEventWord. Being signaled, the first WaitOne returns at once and the first
                // pass starts without delay; Dispose and the completion handler reach the same
                // event by name.
                using (EventWaitHandle termEvent = new EventWaitHandle(true, EventResetMode.ManualReset, this.m_termEventWord))
                {
                    while (!this.m_bShutdown)
                    {

                        // The 30000 ms timeout makes the loop re-check m_bShutdown every 30
                        // seconds while nothing sets the event.
                        if (!termEvent.WaitOne(30000))
                        {
                            continue;
                        }
                        // Dispose wakes the loop through this same event, so the flag is checked
                        // again after waking.
                        if (this.m_bShutdown)
                        {
                            break;
                        }

                        // If the list was read before the loop, it is read again on every pass, so
                        // edits and status changes in the XML are picked up. Otherwise the first
                        // pass uses the empty list and later passes read the file.
                        if (isNeedReadXmlFile)
                        {
                            hotFolderInfoArray = CDtHotFolderXMLManager.ReadHotFolderFile();
                        }
                        else
                        {
                            isNeedReadXmlFile = true;
                        }
                        if (!this.m_isStop)
                        {
                            // Starts a background pass and returns at once; its completion handler
                            // sleeps HotFolderTerm seconds and then sets the event, which drives
                            // the next iteration.
                            WatchAllFolder(false, hotFolderInfoArray);
                        }
                        // Reset makes the next WaitOne block until the completion handler or
                        // Dispose sets the event. While m_isStop is set, no pass runs but the
                        // event is still reset, so the loop wakes only on the 30 second timeout or
                        // an outside Set.
                        termEvent.Reset();
                    }
                    // Leaving the using block releases this thread's handle to the named event;
                    // once no handle remains, opening it by name in Dispose or the completion
                    // handler fails.
                    return;
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Method of monitoring every hot folder on update.
        /// </summary>
        private void watchEveryFolderUpdate()
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Repeats the startup validation of watchEveryFolderMain, then runs a single pass
                // that does not join the repeating cycle.
                bool isNeedReadXmlFile = CDtHotFolderConstants.SetAllWatchStatus(CDtHotFolderConstants.VALID_WATCH_STATUS);

                ArrayList hotFolderInfoArray = new ArrayList();

                if (isNeedReadXmlFile)
                {
                    hotFolderInfoArray = CDtHotFolderXMLManager.ReadHotFolderFile();

                    if (null != hotFolderInfoArray && 0 != hotFolderInfoArray.Count)
                    {
                        CDtResultData createSubFolderResult = new CDtResultData();
                        foreach (CDtHotFolderPathSet hotFolder in hotFolderInfoArray)
                        {
                            createSubFolderResult = CDtHotFolderConstants.CreateHotFolderSubFolder(hotFolder.HFSourcePath);
                            if (DtResultType.Failure.Equals(createSubFolderResult.Result))
                            {
                                s_logger.LogError("Failed to create sub folder. Stop monitoring");
                                CDtHotFolderConstants.SetWatchStatus(hotFolder.HFSourcePath, CDtHotFolderConstants.INVALID_WATCH_STATUS);
                            }
                        }

                        foreach (CDtHotFolderPathSet hotFolder in hotFolderInfoArray)
                        {
                            string desktopIniFile = hotFolder.HFSourcePath + Path.DirectorySeparatorChar + CDtBrowserDataFileConstants.DESKTOP_INI_NAME;
                            if (!File.Exists(desktopIniFile))
                            {
                                s_logger.LogError("Dsktop.ini file is not exist. Stop monitoring.");
                                CDtHotFolderConstants.SetWatchStatus(hotFolder.HFSourcePath, CDtHotFolderConstants.INVALID_WATCH_STATUS);
                                continue;
                            }

                            createSubFolderResult = CDtHotFolderConstants.IsMyHotFolder(hotFolder.HFSourcePath);
                            if (DtResultType.Failure.Equals(createSubFolderResult.Result))
                            {
                                s_logger.LogError("Other user use the hotfolder. Stop monitoring.");
                                CDtHotFolderConstants.SetWatchStatus(hotFolder.HFSourcePath, CDtHotFolderConstants.INVALID_WATCH_STATUS);
                                CDtMessageBoxHelper.ShowMessageBox(createSubFolderResult.ErrorMessageData);
                            }
                        }
                    }
                }

                // The list is read again here whatever isNeedReadXmlFile returned, so this pass
                // always works from the current XML file.
                hotFolderInfoArray = CDtHotFolderXMLManager.ReadHotFolderFile();
                // m_workingFlag is set by WatchAllFolder and cleared only in
                // watchAllWorkerCompletedEventHandler, so while a main-loop pass is running this
                // update pass is skipped.
                if (!this.m_workingFlag)
                {
                    WatchAllFolder(true, hotFolderInfoArray);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Method of monitoring all hot folders and start to execute.
        /// </summary>
        /// <param name="isUpdate">
        /// <c>True</c> if updating xml file, otherwise <c>false</c>.
        /// </param>
        /// <param name="hotFolderInfoArray">
        /// Lists HFSourcePath and HFDestPath combinations
        /// </param>
        public void WatchAllFolder(bool isUpdate, ArrayList hotFolderInfoArray)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Each call makes a new worker, and the list records it as in flight until
                // canShutdown removes it when its completion handler runs.
                using (BackgroundWorker watchAllFolderBW = new BackgroundWorker())
                {
                    watchAllFolderBW.DoWork += new DoWorkEventHandler(this.doWorkWatchAll);
                    // The main loop passes false, so its completion restarts the cycle; an update
                    // pass passes true, and its handler only checks for shutdown.
                    if (!isUpdate)
                    {
                        watchAllFolderBW.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.watchAllWorkerCompletedEventHandler);
                    }
                    else
                    {
                        watchAllFolderBW.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.watchAllWorkerUpdateCompletedEventHandler);
                    }
                    // The flag and the list entry are set before RunWorkerAsync, so the worker is
                    // already listed when its completion handler looks for it.
                    this.m_workingFlag = true;
                    this.m_watchAllFolderBWList.Add(watchAllFolderBW);
                    watchAllFolderBW.RunWorkerAsync(hotFolderInfoArray);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Method of doing work watch all.
        /// </summary>
        /// <param name="sender">
        /// Instance of this class.
        /// </param>
        /// <param name="e">
        /// Reference of instance of <see cref="DoWorkEventArgs"/> class.
        /// </param>
        private void doWorkWatchAll(object sender, DoWorkEventArgs e)
        {
            CDtResultData createSubFolderResult = new CDtResultData();

            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // This is the list passed to RunWorkerAsync.
                ArrayList hotFolderInfoArray = e.Argument as ArrayList;

                // A null or empty list ends the pass as a success without touching any folder.
                if ((null == hotFolderInfoArray) || (0 == hotFolderInfoArray.Count))
                {
                    createSubFolderResult.Result = DtResultType.Success;
                    return;
                }

                // Only the first entry's type is tested; the loop below casts every entry to
                // CDtHotFolderPathSet.
                if (!(hotFolderInfoArray[0] is CDtHotFolderPathSet))
                {
                    createSubFolderResult.Result = DtResultType.Success;
                    return;
                }

                // The file name restriction XML is read once per pass and given to every unit
                // watcher created in it.
                IXPathNavigable fileNameRestrictXml = CDtAccessRightsConstants.ReadFileNameRestrictXml();

                foreach (CDtHotFolderPathSet hotFolder in hotFolderInfoArray)
                {

                    // Folders already invalid skip these checks. Each failed check marks the
                    // folder invalid and moves on to the next folder, so one bad folder does not
                    // stop the others.
                    if (hotFolder.WatchStatus.Equals(CDtHotFolderConstants.VALID_WATCH_STATUS))
                    {
                        createSubFolderResult = CDtHotFolderConstants.CreateHotFolderSubFolder(hotFolder.HFSourcePath);
                        if (DtResultType.Failure.Equals(createSubFolderResult.Result))
                        {
                            s_logger.LogError("Failed to create sub folder. Stop monitoring");
                            CDtHotFolderConstants.SetWatchStatus(hotFolder.HFSourcePath, CDtHotFolderConstants.INVALID_WATCH_STATUS);
                            continue;
                        }
                        string desktopIniFile = hotFolder.HFSourcePath + Path.DirectorySeparatorChar + CDtBrowserDataFileConstants.DESKTOP_INI_NAME;
                        if (!System.IO.File.Exists(desktopIniFile))
                        {
                            s_logger.LogError("Dsktop.ini file is not exist. Stop monitoring.");
                            CDtHotFolderConstants.SetWatchStatus(hotFolder.HFSourcePath, CDtHotFolderConstants.INVALID_WATCH_STATUS);
                            continue;
                        }
                            createSubFolderResult = CDtHotFolderConstants.IsMyHotFolder(hotFolder.HFSourcePath);
                            if (DtResultType.Failure.Equals(createSubFolderResult.Result))
                            {
                                s_logger.LogError("Other user use the hotfolder. Stop monitoring.");
                                CDtHotFolderConstants.SetWatchStatus(hotFolder.HFSourcePath, CDtHotFolderConstants.INVALID_WATCH_STATUS);
                                CDtMessageBoxHelper.ShowMessageBox(createSubFolderResult.ErrorMessageData);
                                continue;
                            }                        
                    }
               
                    // A folder is processed only if it is still valid and no shutdown is being
                    // requested, so a pass that starts during shutdown visits no folders.
                    if (hotFolder.WatchStatus.Equals(CDtHotFolderConstants.VALID_WATCH_STATUS) && !this.m_hotFolderMain.IsShutdownRequesting)
                    {
                        // A new unit watcher is built for each folder on every pass, sharing this
                        // instance's main object and cabinet.
                        CDtHotFolderWatcherUnit hotfolder = new CDtHotFolderWatcherUnit(hotFolder.HFSourcePath, hotFolder.HFDestPath, this.m_hotFolderMain, this.m_cabinet);
                        hotfolder.WatchUnit(fileNameRestrictXml);
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", createSubFolderResult.Result);
                // e.Result holds only the last result assigned, not a summary. For example, if
                // folder A fails its sub folder check and folder B then passes IsMyHotFolder, the
                // reported result is B's success.
                e.Result = createSubFolderResult;
            }
        }

        /// <summary>
        /// Method of Work Completion event handler.
        /// </summary>
        /// <param name="sender">
        /// Instance of this class.
        /// </param>
        /// <param name="e">
        /// Reference of instance of <see cref="RunWorkerCompletedEventArgs"/> class.
        /// </param>
        private void watchAllWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Clearing the working flag lets watchEveryFolderUpdate start a pass again.
                this.m_workingFlag = false;
                // Shutdown is reported only when the owner has requested it and this was the last
                // worker in flight.
                if (this.canShutdown(sender))
                {
                    this.m_hotFolderMain.ShutdownCompleted();
                }
                else
                {
                    // Waits the configured interval before the next pass. HotFolderTerm is in
                    // seconds, so a value of 10 gives 10 * 1000 = 10000 ms. The sleep blocks the
                    // thread running this handler, not the loop thread.
                    Thread.Sleep((int)this.m_hotFolderMain.HotFolderConfig.HotFolderTerm * 1000);

                    // This branch also runs when shutdown is requested but another worker is still
                    // listed. The next pass then processes no folders because of the shutdown
                    // check in doWorkWatchAll, and its completion can report shutdown.
                    using (EventWaitHandle termEvent = EventWaitHandle.OpenExisting(this.m_termEventWord))
                    {
                        termEvent.Set();
                    }
                }

            }
            catch (WaitHandleCannotBeOpenedException)
            {
                // Opening fails when the loop has already ended and released the event, for
                // example after Dispose; the cycle then stops.
                s_logger.LogComment(15, " WaitHandleCannotBeOpenedException at {0}", MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            catch (Exception ex)
            {
                s_logger.LogErrorException(ex);
            }

            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Method of Work Update Completion event handler.
        /// </summary>
        /// <param name="sender">
        /// Instance of this class.
        /// </param>
        /// <param name="e">
        /// Reference of instance of <see cref="RunWorkerCompletedEventArgs"/> class.
        /// </param>
        private void watchAllWorkerUpdateCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // An update pass neither clears m_workingFlag nor signals the loop; it only
                // reports shutdown when it was the last worker.
                if (this.canShutdown(sender))
                {
                    this.m_hotFolderMain.ShutdownCompleted();
                }
            }
            catch (Exception ex)
            {
                s_logger.LogErrorException(ex);
            }

            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Method of Shutdown hot folder.
        /// </summary>
        /// <param name="i_sender">
        /// Instance of this class.
        /// </param>
        /// <returns>
        /// Returns <c>True</c> if shutdown, otherwise returns <c>false</c>.
        /// </returns>
        private bool canShutdown(object i_sender)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                bool isShutdown = false;
                BackgroundWorker worker = i_sender as BackgroundWorker;
                if (null != worker)
                {
                    // A sender that is not a BackgroundWorker removes nothing but still goes
                    // through the check below.
                    this.m_watchAllFolderBWList.Remove(worker);
                }

                // Example: with two workers listed and shutdown requested, the first completion
                // leaves one in the list and returns false; the second empties it and returns
                // true.
                if (this.m_hotFolderMain.IsShutdownRequesting && 0 == this.m_watchAllFolderBWList.Count)
                {
                    isShutdown = true;
                }

                return isShutdown;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
    }
}
