/*
 * Runs a single-instance WPF tool. Main sets up the library and logger, then tries to take the
 * mutex from CDtBrowserUtility. If another process already holds it, Main finds that process's
 * remote object over IPC remoting, asks it to bring its main window forward, and exits. Otherwise
 * Main registers an IPC server channel for the remote object, merges resources, hooks the error
 * and session handlers, reads the version and UI culture, and runs the app. OnStartup then builds
 * the window and view model and initializes the PDF document class. Static fields carry this state
 * to the handlers, which write one crash report and stop the process.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Security;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Control;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Debug;
using Selnevel.iW.Common.Library.Language;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.Rendering;
using Selnevel.iW.Common.Library.Terminal;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Common;
using Selnevel.elroVo.Common.PDF;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.AnnotationConvertTool
{
    /// <summary>
    /// AnnotationConvertTool main class
    /// </summary>
    class CDtAnnotationConvertToolMain : Application
    {
        #region Private Member-Variable

        /// <summary>
        /// Assigned from CDtDefines.Logger early in Main; the catch blocks check for null because
        /// CIwLib.Initialize can throw before the assignment.
        /// </summary>
        private static CIwLogger s_logger = null;
        /// <summary>
        /// Holds the mutex returned by createMutex. It is released only on Main's normal path after
        /// app.Run returns, which is reached only when this process acquired it.
        /// </summary>
        private static Mutex s_mutex = null;
        /// <summary>
        /// File version of the executing assembly, written into each crash report. It stays null
        /// when the assembly has no location or version info.
        /// </summary>
        private static string s_version = null;
        /// <summary>
        /// Set in OnStartup, so it is null for anything that runs before the app starts, such as an
        /// early failure in Main.
        /// </summary>
        private static CDtMainWindow s_mainWindow = null;
        /// <summary>
        /// Created in OnStartup around the main window. The error paths dispose it only when it is
        /// non-null.
        /// </summary>
        private static CDtMainWindowViewModel s_mainWindowViewModel = null;
        /// <summary>
        /// Message IDs whose box is currently being shown. showMessageBox checks it so the same ID
        /// is not shown again while an earlier call for it is still in progress.
        /// </summary>
        private static Collection<string> s_showingMessageIdList = new Collection<string>();
        /// <summary>
        /// Starts true and is cleared after the first crash dump and report, so any later failure,
        /// through Main's catch or either unhandled-exception handler, skips both.
        /// </summary>
        private static Boolean s_isOutputError = true;
        /// <summary>
        /// True only after CDtPDFDocument.Init has returned. terminatePDFDocument checks it, so
        /// Term is called only for a successful Init, and only once even though several exit paths
        /// call it.
        /// </summary>
        private static Boolean s_isInitPDFDocument = false;

        #endregion Private Member-Variable

        #region Initialize

        /// <summary>
        /// Main process
        /// </summary>
        [STAThread]
        static private void Main()
        {
            // The finally below runs on every exit from Main, including the early return of a
            // second instance. It ends the PDF class, flushes the log and shuts the library down.
            try
            {
                // Initialize iW.Lib
                CIwLib.Initialize();

                s_logger = CDtDefines.Logger;
                s_logger.LogFunctionStart("CDtAnnotationConvertToolMain." + CIwLogger.GetMethodName("Main"), null);

                // Stays false when WaitOne succeeds or the mutex was abandoned, so in both cases
                // this process continues as the first instance.
                Boolean isActivateMainWindow = false;

                // Create and check user mutex.
                try
                {
                    // An AbandonedMutexException from WaitOne still gives this thread ownership of
                    // the mutex, so the empty catch lets startup go on normally.
                    createMutex();
                    // A zero timeout tests the mutex without blocking. false means another process
                    // owns it, and this process only activates that one.
                    isActivateMainWindow = !s_mutex.WaitOne(0, false);   // If true, activate annotation convert tool
                }
                catch (AbandonedMutexException)
                {
                }
                
                // If activate annotation convert tool
                if (isActivateMainWindow == true)
                {
                    // getAnnotationConvertToolRemoteObject returns null after any lookup failure.
                    // Calling ActivateMainWindow on null then lands in the general catch here, and
                    // every failure on this path logs and sets exit code 1.
                    try
                    {
                        // Search annotation convert tool from remote object
                        CDtAnnotationConvertToolRemoteObject remoteObject = getAnnotationConvertToolRemoteObject();

                        //FullScreen WindowからPopUp Dialogが出る際のアプリ切り替わり時に出来た黒い部分をなくす為の処理
                        NativeMethods.AllowSetForegroundWindow(-1);

                        // Activate annotation convert tool
                        remoteObject.ActivateMainWindow();
                    }
                    catch (System.ComponentModel.Win32Exception winex)
                    {
                        s_logger.LogErrorException(winex);
                        Environment.ExitCode = 1;
                    }
                    catch (Exception ex)
                    {
                        s_logger.LogErrorException(ex);
                        Environment.ExitCode = 1;
                    }

                    // The outer finally still runs after this return. terminatePDFDocument does
                    // nothing here because Init never ran in this process.
                    return;
                }

                // Use software rendering if it is set
                RenderingManager.DtRenderMode renderMode = RenderingManager.RenderSetting();
                // ProcessRenderMode applies to the whole process, so it is set here, before the
                // app and any window exist.
                if (RenderingManager.DtRenderMode.SoftwareOnly.Equals(renderMode))
                {
                    RenderOptions.ProcessRenderMode = System.Windows.Interop.RenderMode.SoftwareOnly;
                }

                // Set remoting for annotation convert tool
                try
                {
                    String portName = CDtBrowserUtility.GetTerminalExclusiveName(CDtTerminalManager.DtExclusiveType.IPC, "AnnotationConvertToolIpcServerChannelPortName");

                    IDictionary props = new Hashtable();
                    props["portName"] = portName;
                    // Turning off exclusive address use lets other processes connect to the pipe,
                    // within the group allowed below.
                    props["exclusiveAddressUse"] = false;
                    using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                    {
                        // The IPC channel uses authorizedGroup to limit which accounts may
                        // connect; here it is the current user's name. The identity is disposed
                        // once the name has been read.
                        props["authorizedGroup"] = identity.Name;
                    }
                    // A failure here, for example when the port name is already in use, is handled
                    // by the catch below.
                    ChannelServices.RegisterChannel(new IpcServerChannel(props, null), false);

                    // Singleton mode serves every client call from one shared server-side instance
                    // of the remote object.
                    RemotingConfiguration.RegisterWellKnownServiceType(typeof(CDtAnnotationConvertToolRemoteObject), "CDtAnnotationConvertToolRemoteObject", WellKnownObjectMode.Singleton);
                }
                catch (Exception ex)
                {
                    s_logger.LogErrorException(ex);
                    // The rethrow goes to Main's outer catch. There a RemotingException shows
                    // message MG_ACT_0001 with error code 001.
                    throw;
                }

                // Initialize a CDtAnnotationConvertToolMain instance
                CDtAnnotationConvertToolMain app = new CDtAnnotationConvertToolMain();

                // Read Glossary and Message
                CDtAnnotationConvertToolMessageBoxHelper.ReadGlossaryAndMessage();

                // Add browser shared dictionary
                System.Windows.Application.Current.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedColorDictionary);
                // Application.Current becomes non-null only once the app above has been
                // constructed, which is why resources and handlers are attached after that point.
                // The color dictionary is merged before the shared one.
                System.Windows.Application.Current.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);

                // Initialize event
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(currentDomainUnhandledExceptionHandler);
                // Handles exceptions thrown on the UI dispatcher. Browser-specific exceptions are
                // ignored there; any other one ends the app.
                System.Windows.Application.Current.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(currentDispatcherUnhandledException);
                // Lets a logoff or shutdown be cancelled when the view model refuses to close the
                // main window.
                System.Windows.Application.Current.SessionEnding += new SessionEndingCancelEventHandler(sessionEndingCancelEventHandler);

                // Get version
                Assembly asm = Assembly.GetExecutingAssembly();
                // Location is empty for an assembly loaded without a file path. Both guards leave
                // s_version null rather than throwing.
                if (asm != null && !String.IsNullOrEmpty(asm.Location))
                {
                    FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(asm.Location);
                    if (fvi != null)
                    {
                        s_version = fvi.FileVersion;
                    }
                }

                // Localize
                setLocalizeData();

                // Run annotation convert tool
                app.Run();

                // The finalization of initializations
                terminatePDFDocument();

                // Reached only after app.Run returns normally. The second-instance path returned
                // earlier and never owned the mutex.
                if (s_mutex != null)
                {
                    s_mutex.ReleaseMutex();
                }
            }
            catch (Exception ex)
            {
                // The logger may still be null if CIwLib.Initialize itself threw.
                if (s_logger != null)
                {
                    s_logger.LogErrorException(ex);
                }

                // Known startup failures get a message: code 001 for remoting problems and code
                // 011 for XML load or I/O errors. Any other exception gets a minidump and a
                // report, but only for the first failure.
                if (ex is RemotingException)
                {
                    CDtAnnotationConvertToolMessageBoxHelper.ShowMessageBox(CDtAnnotationConvertToolMessageBoxHelper.GetMessageData("MG_ACT_0001", CDtAnnotationConvertToolErrorCodeManager.GetProperty("001")));
                }
                else if (ex is CDtBrowserXmlLoadException || ex is IOException)
                {
                    CDtAnnotationConvertToolMessageBoxHelper.ShowMessageBox(CDtAnnotationConvertToolMessageBoxHelper.GetMessageData("MG_ACT_0001", CDtAnnotationConvertToolErrorCodeManager.GetProperty("011")));
                }
                else if (s_isOutputError == true)
                {
                    string dumpPath = MiniDump.Write();
                    dumpUnhandledException(ex, dumpPath);
                    s_isOutputError = false;
                }

                // The view model exists only if OnStartup got far enough to create it.
                if (s_mainWindowViewModel != null)
                {
                    s_mainWindowViewModel.Dispose();
                }
                
                // Every path through this catch ends with exit code 1, whichever message was
                // shown.
                Environment.ExitCode = 1;
            }
            finally
            {
                // The finalization of initializations
                terminatePDFDocument();

                if (s_logger != null)
                {
                    s_logger.LogFunctionEnd("CDtAnnotationConvertToolMain." + CIwLogger.GetMethodName("Main"), null);
                }
                // The forced flush comes before CIwLib.Shutdown so buffered log entries are
                // written first.
                CIwLogManager.LogForceFlush();

                // Shutdown iW.Lib
                CIwLib.Shutdown();
            }
        }

        /// <summary>
        /// Start processing on starrtup event
        /// </summary>
        /// <param name="e">StartupEventArgs</param>
        protected override void OnStartup(StartupEventArgs e)
        {
            // Called from app.Run. It creates the window and view model, initializes PDF support,
            // loads the annotation settings, sets the folder path from the command line, and shows
            // the window, in that order.
            try
            {
                // Logger
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("OnStartup"), null);

                // The base call raises the Startup event before the window is built.
                base.OnStartup(e);

                s_mainWindow = new CDtMainWindow();
                // The view model gets the window it belongs to. Both are kept in static fields so
                // the handlers can reach them.
                s_mainWindowViewModel = new CDtMainWindowViewModel(s_mainWindow);

                // Initialize of PDF document class.
                CDtPDFDocument.Init();
                // The flag is set only after Init returns, so a failed Init is never matched by a
                // Term call.
                s_isInitPDFDocument = true;

                // Read values from AnnotationSystemSetting.xml
                CDtAnnotationSystemSettingsManager.OpenSettings(DtAnnotationSettingsLoadMode.Browser);

                // PDF folder path
                String[] args = Environment.GetCommandLineArgs();
                // GetCommandLineArgs puts the executable path at index 0. The first user argument,
                // at index 1, becomes the folder path, and any further arguments are ignored.
                if (args != null && args.Length > 1)
                {
                    String folderPath = args[1];

                    s_mainWindowViewModel.FolderPath = folderPath;
                }

                // Show window
                s_mainWindow.DataContext = s_mainWindowViewModel;
                // DataContext is assigned before Show so the bindings already resolve on first
                // display.
                s_mainWindow.Show();
            }
            finally
            {
                // Logger
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("OnStartup"), null);
            }
        }

        #endregion Initialize

        #region Private - Create remoting

        /// <summary>
        /// Create user mutex
        /// </summary>
        static private void createMutex()
        {
            // Only wraps the mutex creation with start and end log entries. Main calls it before
            // any instance check.
            try
            {
                s_logger.LogLocalFunctionStart("CDtAnnotationConvertToolMain." + CIwLogger.GetMethodName("createMutex"), null);

                // A failure here propagates to Main's outer catch, and only
                // AbandonedMutexException is swallowed.
                s_mutex = CDtBrowserUtility.CreateAnnotationConvertToolMutex();
            }
            finally
            {
                s_logger.LogLocalFunctionEnd("CDtAnnotationConvertToolMain." + CIwLogger.GetMethodName("createMutex"), null);
            }
        }

        #endregion Private - Create remoting

        #region Private - Localize

        /// <summary>
		/// select language
		/// </summary>
        static private void setLocalizeData()
        {
            // Sets the UI culture of the current (main) thread from the current locale, falling
            // back to the product's original locale when that is empty.
            try
            {
                s_logger.LogLocalFunctionStart("CDtAnnotationConvertToolMain." + CIwLogger.GetMethodName("setLocalizeData"), null);

                // Get locale code
                String locale = CIwLanguage.GetCurrentLocale().LocaleCode;
                // A null or empty locale code would leave no culture name to use, so the product
                // default is taken instead.
                if (String.IsNullOrEmpty(locale))
                {
                    locale = CIwAppEnvironment.GetProductInfo().OriginalLocaleString;
                }

                // Set locale code to the thread's CultureInfo
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(locale);
                // The culture name is logged so the language in use can be seen in the log.
                s_logger.LogComment(15u, "Culture = {0}", locale);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd("CDtAnnotationConvertToolMain." + CIwLogger.GetMethodName("setLocalizeData"), null);
            }
        }

        #endregion Private - Localize

        #region Remoting

        /// <summary>
        /// Gets a remote object for communication between annotation convert tool application internal processes.
        /// </summary>
        /// <returns>Remote object for annotation convert tool</returns>
        static private CDtAnnotationConvertToolRemoteObject getAnnotationConvertToolRemoteObject()
        {
            // Connects to the running instance's remote object, retrying while remoting fails, and
            // returns null after any other error.
            try
            {
                s_logger.LogFunctionStart("CDtAnnotationConvertToolMain." + CIwLogger.GetMethodName("getAnnotationConvertToolRemoteObject"), null);

                CDtAnnotationConvertToolRemoteObject ret = null;

                Int32 i = 0;
                for (; ; )
                {
                    try
                    {
                        // The URL is this name plus the object URI registered in Main with
                        // RegisterWellKnownServiceType.
                        String str = CDtBrowserUtility.GetTerminalExclusiveName(CDtTerminalManager.DtExclusiveType.IPC, "ipc://AnnotationConvertToolIpcServerChannelPortName");
                        // Activator.GetObject only builds a proxy. The first real connection
                        // happens on the Ping call below, which is where a RemotingException shows
                        // up.
                        ret = Activator.GetObject(typeof(CDtAnnotationConvertToolRemoteObject), str + @"/CDtAnnotationConvertToolRemoteObject") as CDtAnnotationConvertToolRemoteObject;
                        // A false ping throws InvalidOperationException, which the inner catch
                        // does not handle. It skips the retries and ends in the outer catch, which
                        // returns null.
                        if (ret.PingAnnotationConvertTool() == false)
                        {
                            s_logger.LogComment(15u, "AnnotationConvertTool no response. at {0}", "CDtAnnotationConvertToolMain." + CIwLogger.GetMethodName("getAnnotationConvertToolRemoteObject"));
                            throw new InvalidOperationException("AnnotationConvertToolMain is null.");
                        }
                        else
                        {
                            s_logger.LogComment(15u, "AnnotationConvertTool is Remoting. at {0}", "CDtAnnotationConvertToolMain." + CIwLogger.GetMethodName("getAnnotationConvertToolRemoteObject"));
                            break;    // Get all of remote objects
                        }
                    }
                    catch (RemotingException)
                    {
                        // Counts failed attempts. The 11th RemotingException makes i 11, which
                        // exceeds 10, so there are up to 11 attempts with 10 pauses of 500 ms,
                        // about 5 seconds of waiting.
                        i++;

                        // Retry limit
                        if (i > 10)
                        {
                            // The rethrow leaves the loop and reaches the outer catch, which logs
                            // it and returns null.
                            throw;
                        }

                        // Reconnecting remote objects
                        Thread.Sleep(500);
                    }
                }

                return ret;
            }
            catch (Exception ex)
            {
                s_logger.LogErrorException(ex);
                // Callers get null instead of an exception, so they must handle a missing remote
                // object.
                return null;
            }
            finally
            {
                s_logger.LogFunctionEnd("CDtAnnotationConvertToolMain." + CIwLogger.GetMethodName("getAnnotationConvertToolRemoteObject"), null);
            }
        }

        #endregion Remoting

        #region Event handlers

        /// <summary>
        /// Results of action during the coordination of the end of the session.
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">SessionEndingCancelEventArgs</param>
        static private void sessionEndingCancelEventHandler(object sender, SessionEndingCancelEventArgs e)
        {
            // Reacts only to logoff and shutdown. If the main window cannot be closed, the session
            // end is cancelled.
            try
            {
                s_logger.LogLocalFunctionStart("CDtAnnotationConvertToolMain." + CIwLogger.GetMethodName("sessionEndingCancelEventHandler"), null);

                // Session ends for other reasons go through without any check.
                if ((ReasonSessionEnding.Logoff.Equals(e.ReasonSessionEnding)) || (ReasonSessionEnding.Shutdown.Equals(e.ReasonSessionEnding)))
                {
                    Boolean isCancel = false;
                    if (s_mainWindow != null)
                    {
                        try
                        {
                            // canCloseMainWindow decides whether the window may close. When it
                            // returns false, the user is told why and the session end is
                            // cancelled.
                            if (s_mainWindowViewModel.canCloseMainWindow() == true)
                            {
                                s_mainWindow.Close();
                            }
                            else
                            {
                                // isCancel is set even when showMessageBox skips the box because
                                // the same ID is already being shown.
                                showMessageBox("MG_ACT_0002", "021");
                                isCancel = true;
                            }
                        }
                        catch (InvalidOperationException ex)
                        {
                            // An InvalidOperationException from the check or from Close also
                            // cancels the session end, so the window is never left half-closed.
                            s_logger.LogErrorException(ex);
                            isCancel = true;
                        }
                    }
                    
                    if (isCancel == true)
                    {
                        e.Cancel = true;
                    }
                }
            }
            finally
            {
                if (s_logger != null)
                {
                    s_logger.LogLocalFunctionEnd("CDtAnnotationConvertToolMain." + CIwLogger.GetMethodName("sessionEndingCancelEventHandler"), null);
                    // The log is flushed here because the session may end right after this handler
                    // returns.
                    s_logger.LogFlush();
                }
            }
        }

        #endregion Event handlers

        #region Other

        /// <summary>
        /// Messagebox display
        /// </summary>
        /// <param name="i_messageId">message id</param>
        /// <param name="i_lowerErrorCode">Lower error code of the TSU</param>
        /// <returns>
        /// true  : MessageBox was displayed
        /// false : Not displayed because MessageBox with the same MessageID was already displayed.
        /// </returns>
        static private Boolean showMessageBox(String i_messageId, String i_lowerErrorCode)
        {
            // Returns true only when the box was actually shown.
            Boolean ret = false;

            // A repeat request for an ID already being shown is logged as a warning and dropped.
            if (s_showingMessageIdList.Contains(i_messageId) == true)
            {
                if (s_logger != null)
                {
                    s_logger.LogWarning("{0} is not shown. at {1}", i_messageId, "CDtAnnotationConvertToolMain." + CIwLogger.GetMethodName("showMessageBox"));
                }
            }
            else
            {
                // The ID is added before the box is shown and removed once ShowMessageBox returns.
                // The guard therefore covers only the time that call is in progress.
                s_showingMessageIdList.Add(i_messageId);

                CDtAnnotationConvertToolMessageBoxHelper.ShowMessageBox(CDtAnnotationConvertToolMessageBoxHelper.GetMessageData(i_messageId, CDtAnnotationConvertToolErrorCodeManager.GetProperty(i_lowerErrorCode)));

                s_showingMessageIdList.Remove(i_messageId);
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// CurrentDomain(AppDomain) of unprocessed handler exception
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">UnhandledExceptionEventArgs</param>
        static private void currentDomainUnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs e)
        {
            // Runs for exceptions on any thread and always ends the process through
            // Environment.Exit in the finally.
            try
            {
                if (s_isOutputError == true)
                {
                    // Turns off the system fault dialog before the minidump is written.
                    ErrorWindow.SetErrorMode(ErrorWindow.ErrorModes.SEM_NOGPFAULTERRORBOX);
                    string dumpPath = MiniDump.Write();

                    // There are cases that ExceptionObject isn't set as Exception
                    Exception ex = e.ExceptionObject as Exception;
                    if (ex != null)
                    {
                        if (s_logger != null)
                        {
                            s_logger.LogErrorException(ex);
                        }
                        dumpUnhandledException(ex, dumpPath);
                    }
                    // Cleared even when ExceptionObject was not an Exception, so no later handler
                    // writes a second dump.
                    s_isOutputError = false;
                }
            }
            finally
            {
                if (s_mainWindowViewModel != null)
                {
                    Action ViewModelDispose = delegate()
                    {
                        s_mainWindowViewModel.Dispose();
                    };
                    // Dispatcher.Invoke runs the disposal on the application's UI thread, because
                    // this handler may be running on another thread.
                    Current.Dispatcher.Invoke(ViewModelDispose);
                }

                // The finalization of initializations
                terminatePDFDocument();
                CIwLogManager.LogForceFlush();
                // Shuts the library down before Environment.Exit(1), which does not return.
                CIwLib.Shutdown();

                // Force a shutdown.
                Environment.Exit(1);
            }
        }

        /// <summary>
        /// Application of unprocessed handler exceptions
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">DispatcherUnhandledExceptionEventArgs</param>
        static private void currentDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Ignore browser specific exceptions.
            if (CDtBrowserCheckUtility.CheckIgnoreUnhandledException(e.Exception) == true)
            {
                // Marking the exception handled lets the app keep running for the exceptions the
                // browser check chooses to ignore.
                e.Handled = true;
                return;
            }

            try
            {
                // Only the first failure writes a dump and a report. Later ones go straight to the
                // shutdown in the finally.
                if (s_isOutputError == true)
                {
                    ErrorWindow.SetErrorMode(ErrorWindow.ErrorModes.SEM_NOGPFAULTERRORBOX);
                    string dumpPath = MiniDump.Write();

                    if (e.Exception != null)
                    {
                        if (s_logger != null)
                        {
                            s_logger.LogErrorException(e.Exception);
                            // The log is flushed at once so the entry survives if the process is
                            // later killed.
                            CIwLogManager.LogForceFlush();
                        }
                        dumpUnhandledException(e.Exception, dumpPath);
                    }
                    s_isOutputError = false;
                }
            }
            finally
            {
                // Handled stops WPF from rethrowing, so the code below controls the shutdown.
                e.Handled = true;
                if (s_mainWindowViewModel != null)
                {
                    s_mainWindowViewModel.Dispose();
                }

                try
                {
                    // Close all the secondary windows.
                    if (Current.Windows != null)
                    {
                        // Walks the window list from the end and closes each window until it
                        // reaches the main window. Windows before the main window in the list are
                        // not visited.
                        for (Int32 i = Current.Windows.Count - 1; i >= 0; --i)
                        {
                            Window wnd = Current.Windows[i];
                            if (wnd.Equals(s_mainWindow))
                            {
                                break;
                            }
                            wnd.Close();
                        }
                    }
                }
                finally
                {
                    // If more than one window is still open after closing, the process is killed
                    // so no window is left running without the app. Otherwise Shutdown(1) exits
                    // with code 1.
                    if ((Current.Windows != null) && (Current.Windows.Count > 1))
                    {
                        // Forcibly terminate the process in order to prevent the remaining window only.
                        Process proc = Process.GetCurrentProcess();
                        if (proc != null && !proc.HasExited)
                        {
                            proc.Kill();
                        }
                    }
                    else
                    {
                        Current.Shutdown(1);
                    }
                }
            }
        }

        /// <summary>
        /// Dump unhandleded exception
        /// </summary>
        /// <param name="i_ex">Exception</param>
        /// <param name="i_dumpPath">dump path</param>
        static private void dumpUnhandledException(Exception i_ex, string i_dumpPath)
        {
            // Appends a report header with the time, version and dump path to a .rpt file named
            // after the process in the temp folder, then appends the exception chain.
            try
            {
                Process process = Process.GetCurrentProcess();
                string filePath = Path.GetTempPath() + Path.DirectorySeparatorChar + process.ProcessName + ".rpt";
                // The timestamp uses a fixed pattern with the current thread's culture, for
                // example 2020/01/31 13:05:09.
                string buf = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", Thread.CurrentThread.CurrentCulture)
                    + Environment.NewLine + " Version    : " + s_version + Environment.NewLine
                    + " DumpPath   : " + i_dumpPath + Environment.NewLine;
                // The file is appended, never overwritten, so earlier reports remain in it.
                File.AppendAllText(filePath, buf);

                writeUnhandledException(filePath, i_ex);

                return;
            }
            catch (IOException ex)
            {
                // File and permission errors are only logged. The finally still shows the message.
                if (s_logger != null) { s_logger.LogErrorException(ex); }
                return;
            }
            catch (UnauthorizedAccessException ex)
            {
                if (s_logger != null) { s_logger.LogErrorException(ex); }
                return;
            }
            catch (NotSupportedException ex)
            {
                if (s_logger != null) { s_logger.LogErrorException(ex); }
                return;
            }
            catch (SecurityException ex)
            {
                if (s_logger != null) { s_logger.LogErrorException(ex); }
                return;
            }
            finally
            {
                // Show a message.
                Action showMessage = delegate()
                {
                    CDtUnhandledExceptionHelper.ShowMessageBox(s_mainWindow);
                };
                // Invoke blocks until the message box call on the UI thread returns. s_mainWindow
                // is passed as is and may be null if the failure came before OnStartup.
                Current.Dispatcher.Invoke(showMessage);
            }
        }

        /// <summary>
        /// Write unhandled exceptions
        /// </summary>
        /// <param name="i_filePath">file path</param>
        /// <param name="i_ex">Exception</param>
        private static void writeUnhandledException(string i_filePath, Exception i_ex)
        {
            // Each block holds the source, the full type name and message, and the stack trace,
            // followed by a blank line.
            string text = " Source     : " + i_ex.Source + Environment.NewLine
                                + " Exception  : " + i_ex.GetType().FullName + " : " + i_ex.Message + Environment.NewLine
                                + i_ex.StackTrace + Environment.NewLine + Environment.NewLine;
            File.AppendAllText(i_filePath, text);
            // Recurses through InnerException, outermost first. For example, a wrapper exception
            // around an IOException produces two blocks, the wrapper's and then the IOException's.
            if (i_ex.InnerException != null)
            {
                // Write inner exception if not null.
                writeUnhandledException(i_filePath, i_ex.InnerException);
            }
        }

        /// <summary>
        /// The finalization of initializations of PDF document class.
        /// </summary>
        private static void terminatePDFDocument()
        {
            // Main's normal path, Main's finally and the domain handler all call this. The flag
            // turns every call after a successful Term into a no-op.
            if (s_isInitPDFDocument == true)
            {
                try
                {
                    CDtPDFDocument.Term();
                    // The flag is cleared only when Term returns. If Term throws, the flag stays
                    // true and a later call tries Term again.
                    s_isInitPDFDocument = false;
                }
                catch (Exception ex)
                {
                    if (s_logger != null)
                    {
                        // The exception is logged and not rethrown, so shutdown continues.
                        s_logger.LogErrorException(ex);
                    }
                }
            }
        }

        #endregion Other
    }
}
