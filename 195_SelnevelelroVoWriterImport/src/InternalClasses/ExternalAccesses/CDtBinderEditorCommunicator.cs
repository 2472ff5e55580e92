/*
 * Finds running editor processes in the current session, asks each one over an IPC remoting
 * channel which editor windows it has open, and sends an import file to a chosen window, or starts
 * a new editor process when no window is used. CreateBinderEditorDataList registers the client
 * channel through Initialize, then calls GetImportDataList for each editor at an address built
 * from its process name and ID, and sorts the entries it gets back by document name using compare.
 * NotifyImportData later takes one of those entries, queries the same address again to confirm
 * that the window still exists, and calls the remote Import method. Both remote calls run through
 * delegates invoked asynchronously and are given up after ten seconds. ExecuteBinderEditor instead
 * launches the editor executable found beside this assembly, passing the file and document name on
 * its command line.
 */
namespace Selnevel.elroVo.Writer.Import.InternalClasses.ExternalAccesses
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Runtime.Remoting;
    using System.Runtime.Remoting.Channels;
    using System.Runtime.Remoting.Channels.Ipc;
    using System.Security;
    using System.Security.Permissions;
    using System.Threading;

    using Selnevel.elroVo.Editor.Integrate.EditorProcess;
    using Selnevel.elroVo.Writer.Import.Common.Utilities;

    /// <summary>
    /// Provides methods for binder editor communication
    /// </summary>
    public class CDtBinderEditorCommunicator
    {
        /// <summary>
        /// Name of the class
        /// </summary>
        private const string CLASS_NAME = "CDtBinderEditorCommunicator";

        /// <summary>
        /// Prefix for IPcChannel
        /// </summary>
        private const string REMORTE_IPC_CHANNEL = "ipc://";

        /// <summary>
        /// Prefix of remote object address
        /// </summary>
        private const string REMORTE_URL_IMPORT = "/Import";

        /// <summary>
        /// Editor Process name
        /// </summary>
        private const string EDITOR_PROCESS_NAME = "elroVo.Editor.Integrate.EditorProcess";

        /// <summary>
        /// Command line option to edit
        /// </summary>
        private const string EDITOR_ADDDATA_PARAMETER = "/nw";

        /// <summary>
        /// Extent obe executable
        /// </summary>
        private const string EXTENT_EXE = ".exe";

        /// <summary>
        /// Milliseconds to wait for response of the remote object
        /// </summary>
        private const int REMORTE_TIMEOUT_MILLISEC = 1000 * 10;

        /// <summary>
        /// Compare accossiated documents.
        /// </summary>
        /// <param name="x">Definition of Reference.</param>
        /// <param name="y">Definition of Compared.</param>
        /// <returns>Comparison result of the document names.</returns>
        private static int compare(CDtBinderEditorData x, CDtBinderEditorData y)
        {
            int returnValue = 0;
            try
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionStart(CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", x, y);
                // Entries without a document name sort before named ones, and two unnamed entries
                // compare equal. Named entries compare case-insensitively under the current
                // culture, so "report" against "Report" gives 0 and "Alpha" against "beta" gives a
                // negative value.
                if (x.BinderEditorDocumentName == null)
                {
                    if (y.BinderEditorDocumentName == null)
                    {
                        returnValue = 0;
                    }
                    else
                    {
                        returnValue = -1;
                    }
                }
                else
                {
                    if (y.BinderEditorDocumentName == null)
                    {
                        returnValue = +1;
                    }
                    else
                    {
                        returnValue = string.Compare(x.BinderEditorDocumentName,
                                                     y.BinderEditorDocumentName,
                                                     true,
                                                     System.Globalization.CultureInfo.CurrentCulture);
                    }
                }
            }
            catch (ArgumentNullException x1)
            {
                CDtLoggerUtilies.s_Logger.LogErrorException(x1);
                throw;
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionEnd(CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", returnValue);
            }
            return returnValue;
        }

        /// <summary>
        /// Register the IPC client channel.
        /// </summary>
        public static void Initialize()
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogFunctionStart(CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, null);
                IpcClientChannel channel = new IpcClientChannel();
                // RegisterChannel raises RemotingException when a channel of the same name is
                // already registered. That exception is swallowed below, so repeated calls, one
                // per scan in CreateBinderEditorDataList, leave the first registration in place.
                ChannelServices.RegisterChannel(channel, true);
            }
            catch (RemotingException)
            {
            }
            catch (ArgumentNullException x)
            {
                // ArgumentNullException and NotSupportedException both reach callers as an
                // InvalidOperationException with the message "Invalid Execute Path" and no inner
                // exception, while a SecurityException is rethrown unchanged.
                CDtLoggerUtilies.s_Logger.LogErrorException(x);
                InvalidOperationException exception = new InvalidOperationException("Invalid Execute Path");
                CDtLoggerUtilies.s_Logger.LogError("{0}", exception.Message);
                throw exception;
            }
            catch (NotSupportedException x1)
            {
                CDtLoggerUtilies.s_Logger.LogErrorException(x1);
                InvalidOperationException exception = new InvalidOperationException("Invalid Execute Path");
                CDtLoggerUtilies.s_Logger.LogError("{0}", exception.Message);
                throw exception;
            }
            catch (SecurityException x2)
            {
                CDtLoggerUtilies.s_Logger.LogErrorException(x2);
                throw;
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogFunctionEnd(CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Execute binder editor.
        /// </summary>
        /// <param name="i_filePath">XML file path to import.</param>
        /// <param name="i_documentname">DocumentName to Edit.</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public static void ExecuteBinderEditor(string i_filePath, string i_documentname)
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogFunctionStart(CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_filePath, i_documentname);
                // Both arguments must be non-empty; otherwise the InvalidOperationException thrown
                // in the else branch reaches the InvalidOperationException handler below, is
                // logged a second time and is rethrown unchanged.
                if (!string.IsNullOrEmpty(i_filePath) && !string.IsNullOrEmpty(i_documentname))
                {
                    string startupPath = Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
                    // GetDirectoryName returns null for a root path, which is reported as
                    // "GetDirectoryName Invalid Path".
                    if (!string.IsNullOrEmpty(startupPath))
                    {
                        string path = Path.Combine(startupPath, EDITOR_PROCESS_NAME + EXTENT_EXE);
                        if (!string.IsNullOrEmpty(path))
                        {  
                            // The command line is the option, then the full path of the file, then
                            // the document name, each of the last two in double quotes, with
                            // quotes inside the name escaped as \". A relative i_filePath is
                            // resolved against the current directory, so a.xml under C:\Work with
                            // the name Plan "B" gives /nw "C:\Work\a.xml" "Plan \"B\"".
                            string argument = "/nw" + " \"" + Path.GetFullPath(i_filePath) + "\" " +  "\"" + i_documentname.Replace("\"", "\\\"") + "\"" ;
                            // Process.Start returns without waiting for the editor, and the new
                            // process is not contacted over IPC here.
                            Process.Start(path, argument);
                        }
                        else
                        {
                            InvalidOperationException exception = new InvalidOperationException("Invalid Execute Path");
                            CDtLoggerUtilies.s_Logger.LogError("{0}", exception.Message);
                            throw exception;
                        }
                    }
                    else
                    {
                        InvalidOperationException exception = new InvalidOperationException("GetDirectoryName Invalid Path");
                        CDtLoggerUtilies.s_Logger.LogError("{0}", exception.Message);
                        throw exception;
                    }
                }
                else
                {
                    InvalidOperationException exception = new InvalidOperationException("IsNullOrEmpty i_filePath or IsNullOrEmpty i_documentname");
                    CDtLoggerUtilies.s_Logger.LogError("{0}", exception.Message);
                    throw exception;
                }
            }
            catch (ArgumentNullException x1)
            {
                // Each handled failure is logged and rewrapped in an InvalidOperationException
                // whose message names the original type and whose inner exception is the original,
                // so callers need to catch only InvalidOperationException. ArgumentNullException
                // has to be caught before its base type ArgumentException.
                CDtLoggerUtilies.s_Logger.LogErrorException(x1);
                InvalidOperationException exception = new InvalidOperationException("ArgumentNullException", x1);
                CDtLoggerUtilies.s_Logger.LogError("{0}", exception.Message);
                throw exception;
            }
            catch (ArgumentException x2)
            {
                CDtLoggerUtilies.s_Logger.LogErrorException(x2);
                InvalidOperationException exception = new InvalidOperationException("ArgumentException", x2);
                CDtLoggerUtilies.s_Logger.LogError("{0}", exception.Message);
                throw exception;
            }
            catch (PathTooLongException x3)
            {
                CDtLoggerUtilies.s_Logger.LogErrorException(x3);
                InvalidOperationException exception = new InvalidOperationException("PathTooLongException", x3);
                CDtLoggerUtilies.s_Logger.LogError("{0}", exception.Message);
                throw exception;
            }
            catch (ObjectDisposedException x4)
            {
                // ObjectDisposedException derives from InvalidOperationException, so this handler
                // has to stay above the InvalidOperationException one for the exception to be
                // wrapped rather than rethrown.
                CDtLoggerUtilies.s_Logger.LogErrorException(x4);
                InvalidOperationException exception = new InvalidOperationException("ObjectDisposedException", x4);
                CDtLoggerUtilies.s_Logger.LogError("{0}", exception.Message);
                throw exception;
            }
            catch (InvalidOperationException x5)
            {
                // InvalidOperationExceptions, including those thrown by the argument and path
                // checks above, pass through unchanged after logging.
                CDtLoggerUtilies.s_Logger.LogErrorException(x5);
                throw;
            }
            catch (System.ComponentModel.Win32Exception x6)
            {
                // Process.Start raises Win32Exception when the executable cannot be started, for
                // example when it is not present in the assembly directory.
                CDtLoggerUtilies.s_Logger.LogErrorException(x6);
                InvalidOperationException exception = new InvalidOperationException("Win32Exception", x6);
                CDtLoggerUtilies.s_Logger.LogError("{0}", exception.Message);
                throw exception;
            }
            catch (FileNotFoundException x7)
            {
                CDtLoggerUtilies.s_Logger.LogErrorException(x7);
                InvalidOperationException exception = new InvalidOperationException("FileNotFoundException", x7);
                CDtLoggerUtilies.s_Logger.LogError("{0}", exception.Message);
                throw exception;
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogFunctionEnd(CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Create a list of available binder editors.
        /// </summary>
        /// <param name="o_bBusy">If true, it includes that a process is busy.</param>
        /// <returns>A list of binder editors.</returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public static ReadOnlyCollection<CDtBinderEditorData> CreateBinderEditorDataList(ref bool o_bBusy)
        {
            ReadOnlyCollection<CDtBinderEditorData> binderEditors = null;
            try
            {
                CDtLoggerUtilies.s_Logger.LogFunctionStart(CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", o_bBusy);
                // The busy flag starts false on every call. It becomes true when any editor window
                // reports no document name or when talking to any editor process fails; the
                // caller's incoming value is only logged.
                o_bBusy = false;
                List<CDtBinderEditorData> dataList = new List<CDtBinderEditorData>();
                try
                {
                    // The current process supplies the session ID, so only editors running in the
                    // same session are queried.
                    Process current = Process.GetCurrentProcess();
                    Process[] expoledProcess = Process.GetProcessesByName(EDITOR_PROCESS_NAME);
                    if (expoledProcess.Length != 0)
                    {
                        // The IPC client channel is registered only when at least one editor
                        // process exists, and before the first remote call made through
                        // GetImportDataList.
                        Initialize();
                        foreach (Process process in expoledProcess)
                        {
                            // Editors in another session and processes that have already exited
                            // are skipped without setting the busy flag.
                            if (process.SessionId == current.SessionId && (!process.HasExited))
                            {
                                try
                                {
                                    string editorChannelAddress = REMORTE_IPC_CHANNEL + process.ProcessName + process.Id.ToString(System.Globalization.CultureInfo.CurrentCulture) + REMORTE_URL_IMPORT;
                                    // GetImportDataList turns most remoting failures into an empty
                                    // list, which adds nothing and leaves the busy flag unchanged.
                                    // Its TimeoutException, however, escapes to the handler below.
                                    IList<CDtImportData> editlist = GetImportDataList(editorChannelAddress);
                                    foreach (CDtImportData importData in editlist)
                                    {
                                        // Each window with a document name becomes one selectable
                                        // entry that carries the address, editor ID, name and
                                        // process. A window with an empty name adds no entry and
                                        // only marks the result busy.
                                        if (false == string.IsNullOrEmpty(importData.DocumentName))
                                        {
                                            CDtBinderEditorData binderEditorData = new CDtBinderEditorData(editorChannelAddress, importData.EditorID, importData.DocumentName, process);
                                            dataList.Add(binderEditorData);
                                            continue;
                                        }
                                        o_bBusy = true;
                                    }
                                }
                                catch (Exception x)
                                {
                                    // Any failure for one process, including the ten-second
                                    // timeout, is logged, marks the result busy and moves on to
                                    // the next process, so one unresponsive editor does not hide
                                    // the others.
                                    CDtLoggerUtilies.s_Logger.LogErrorException(x);
                                    o_bBusy = true;
                                    continue;
                                }
                            }
                        }
                        // Entries are ordered by document name, ignoring case. Lists of zero or
                        // one entry are not sorted, and a failed sort is only logged, leaving the
                        // list in collection order.
                        if (1 < dataList.Count)
                        {
                            try
                            {
                                dataList.Sort(new Comparison<CDtBinderEditorData>(compare));
                            }
                            catch (ArgumentNullException x1)
                            {
                                CDtLoggerUtilies.s_Logger.LogErrorException(x1);
                            }
                            catch (ArgumentException x2)
                            {
                                CDtLoggerUtilies.s_Logger.LogErrorException(x2);
                            }
                        }
                    }
                }
                catch (SecurityException x)
                {
                    // A SecurityException or InvalidOperationException from process enumeration or
                    // from Initialize ends the scan early but is only logged, and the entries
                    // collected up to that point are still returned.
                    CDtLoggerUtilies.s_Logger.LogErrorException(x);
                }
                catch (InvalidOperationException x)
                {
                    CDtLoggerUtilies.s_Logger.LogErrorException(x);
                }
                // ReadOnlyCollection wraps dataList rather than copying it. Exceptions of other
                // types are not handled here and leave the method after its end is logged.
                binderEditors = new ReadOnlyCollection<CDtBinderEditorData>(dataList);
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogFunctionEnd(CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, "Return = {0} : Result1 = {1}", binderEditors, o_bBusy);
            }
            return binderEditors;
        }

        /// <summary>
        /// Notification the import data.
        /// </summary>
        /// <param name="i_binderEditorData">Binder Editor Data.</param>
        /// <param name="i_filePath">Document File Path.</param>
        /// <param name="i_documentName">Document Name.</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public static void NotifyImportData(CDtBinderEditorData i_binderEditorData, string i_filePath, string i_documentName)
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogFunctionStart(CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_binderEditorData, i_filePath, i_documentName);
                // The editor entry must be non-null and the file path non-empty; otherwise "null
                // or empty paramater" is thrown.
                if ((i_binderEditorData != null) && (!string.IsNullOrEmpty(i_filePath)) && (!string.IsNullOrEmpty(i_filePath)))
                {
                    // An editor process that has exited since the list was built is reported as
                    // "no process".
                    if (!i_binderEditorData.BinderEditorProcess.HasExited)
                    {
                        // The window list is fetched again rather than taken from
                        // i_binderEditorData. A window closed since the scan is rejected as "no
                        // editor window", and one whose document name is now empty is rejected
                        // with a TimeoutException carrying "DocumentName Null or zero". A timeout
                        // inside GetImportDataList also propagates from here.
                        IList<CDtImportData> importDatas = GetImportDataList(i_binderEditorData.BinderEditorAddress);
                        CDtImportData editDateinfo = null;
                        foreach (CDtImportData importData in importDatas)
                        {
                            // IDs are compared ordinally and case-sensitively, and the first
                            // matching entry is used.
                            if (string.Equals(i_binderEditorData.EditorID, importData.EditorID))
                            {
                                editDateinfo = importData;
                                break;
                            }
                        }
                        if (null != editDateinfo)
                        {
                            if (false == string.IsNullOrEmpty(editDateinfo.DocumentName))
                            {
                                // Activator.GetObject only builds a proxy for the address; no
                                // message is sent until Import is invoked through the delegate.
                                CDtImportRemoteObject remoteObject = Activator.GetObject(typeof(CDtImportRemoteObject), i_binderEditorData.BinderEditorAddress) as CDtImportRemoteObject;
                                delegateImportHandler importEditorHandler = new delegateImportHandler(remoteObject.Import);
                                // BeginInvoke runs the remote Import on a thread-pool thread, so
                                // the wait below can limit it to REMORTE_TIMEOUT_MILLISEC, which
                                // is 10 000 ms.
                                IAsyncResult iAsyncResult = importEditorHandler.BeginInvoke(i_binderEditorData.EditorID, i_filePath, i_documentName, null, null);

                                WaitHandle[] waitHandle = new WaitHandle[1];
                                waitHandle[0] = iAsyncResult.AsyncWaitHandle;
                                // WaitAny returns on completion or after ten seconds, and
                                // IsCompleted tells which. On completion, EndInvoke rethrows any
                                // exception the remote call raised, for the handlers below to map.
                                // On timeout, a TimeoutException is thrown while the remote call
                                // may still be running, and EndInvoke is never called for it.
                                WaitHandle.WaitAny(waitHandle, REMORTE_TIMEOUT_MILLISEC);
                                if (iAsyncResult.IsCompleted)
                                {
                                    importEditorHandler.EndInvoke(iAsyncResult);
                                }
                                else
                                {
                                    TimeoutException exception = new TimeoutException("timeout");
                                    CDtLoggerUtilies.s_Logger.LogError("{0}", exception.Message);
                                    throw exception;
                                }

                            }
                            else
                            {
                                TimeoutException exception = new TimeoutException("DocumentName Null or zero");
                                CDtLoggerUtilies.s_Logger.LogError("{0}", exception.Message);
                                throw exception;
                            }
                        }
                        else
                        {
                            InvalidOperationException exception = new InvalidOperationException("no editor window");
                            CDtLoggerUtilies.s_Logger.LogError("{0}", exception.Message);
                            throw exception;
                        }
                    }
                    else
                    {
                        InvalidOperationException exception = new InvalidOperationException("no process");
                        CDtLoggerUtilies.s_Logger.LogError("{0}", exception.Message);
                        throw exception;
                    }
                }
                else
                {
                    InvalidOperationException exception = new InvalidOperationException("null or empty paramater");
                    CDtLoggerUtilies.s_Logger.LogError("{0}", exception.Message);
                    throw exception;
                }
            }
            catch (ArgumentNullException x1)
            {
                // Handled failures other than InvalidOperationException and TimeoutException are
                // rewrapped as InvalidOperationException with the original as inner exception, so
                // callers deal with just those two types. ArgumentNullException and
                // ArgumentOutOfRangeException stay above ArgumentException because they derive
                // from it.
                CDtLoggerUtilies.s_Logger.LogErrorException(x1);
                InvalidOperationException exception = new InvalidOperationException("ArgumentNullException", x1);
                CDtLoggerUtilies.s_Logger.LogError("{0}", exception.Message);
                throw exception;
            }
            catch (NotSupportedException x2)
            {
                CDtLoggerUtilies.s_Logger.LogErrorException(x2);
                InvalidOperationException exception = new InvalidOperationException("NotSupportedException", x2);
                CDtLoggerUtilies.s_Logger.LogError("{0}", exception.Message);
                throw exception;
            }
            catch (ApplicationException x3)
            {
                CDtLoggerUtilies.s_Logger.LogErrorException(x3);
                InvalidOperationException exception = new InvalidOperationException("ApplicationException", x3);
                CDtLoggerUtilies.s_Logger.LogError("{0}", exception.Message);
                throw exception;
            }
            catch (ArgumentOutOfRangeException x4)
            {
                CDtLoggerUtilies.s_Logger.LogErrorException(x4);
                InvalidOperationException exception = new InvalidOperationException("ArgumentOutOfRangeException", x4);
                CDtLoggerUtilies.s_Logger.LogError("{0}", exception.Message);
                throw exception;
            }
            catch (System.Threading.AbandonedMutexException x5)
            {
                CDtLoggerUtilies.s_Logger.LogErrorException(x5);
                InvalidOperationException exception = new InvalidOperationException("AbandonedMutexException", x5);
                CDtLoggerUtilies.s_Logger.LogError("{0}", exception.Message);
                throw exception;
            }
            catch (ArgumentException x6)
            {
                CDtLoggerUtilies.s_Logger.LogErrorException(x6);
                InvalidOperationException exception = new InvalidOperationException("ArgumentException", x6);
                CDtLoggerUtilies.s_Logger.LogError("{0}", exception.Message);
                throw exception;
            }
            catch (InvalidOperationException x7)
            {
                // The method's own "no process", "no editor window" and parameter errors arrive
                // here and are rethrown unchanged after a second log entry.
                CDtLoggerUtilies.s_Logger.LogErrorException(x7);
                throw;
            }
            catch (RemotingException x8)
            {
                CDtLoggerUtilies.s_Logger.LogErrorException(x8);
                InvalidOperationException exception = new InvalidOperationException("RemotingException", x8);
                CDtLoggerUtilies.s_Logger.LogError("{0}", exception.Message);
                throw exception;
            }
            catch (MemberAccessException x9)
            {
                CDtLoggerUtilies.s_Logger.LogErrorException(x9);
                InvalidOperationException exception = new InvalidOperationException("MemberAccessException", x9);
                CDtLoggerUtilies.s_Logger.LogError("{0}", exception.Message);
                throw exception;
            }
            catch (TimeoutException x10)
            {
                CDtLoggerUtilies.s_Logger.LogErrorException(x10);
                throw;
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogFunctionEnd(CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Get imported data from the binder editor.
        /// </summary>
        /// <param name="i_address">Address of the remote object.</param>
        /// <returns>List of imported data.</returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public static IList<CDtImportData> GetImportDataList(string i_address)
        {
            IList<CDtImportData> returnValue = null;
            try
            {
                CDtLoggerUtilies.s_Logger.LogFunctionStart(CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_address);
                try
                {
                    // An empty address is logged and answered with an empty list without
                    // contacting any process.
                    if (false == string.IsNullOrEmpty(i_address))
                    {
                        CDtImportRemoteObject remoteObject = Activator.GetObject(typeof(CDtImportRemoteObject), i_address) as CDtImportRemoteObject;
                        delegateGetImportDataListHandler getImportDataListHandler = new delegateGetImportDataListHandler(remoteObject.GetImportDataList);
                        // The remote GetImportDataList runs on a thread-pool thread, so the wait
                        // can cap it at ten seconds.
                        IAsyncResult iAsyncResult = getImportDataListHandler.BeginInvoke(null, null);

                        WaitHandle[] waitHandle = new WaitHandle[1];
                        waitHandle[0] = iAsyncResult.AsyncWaitHandle;
                        WaitHandle.WaitAny(waitHandle, REMORTE_TIMEOUT_MILLISEC);
                        if (iAsyncResult.IsCompleted)
                        {
                            // EndInvoke returns the editor's list or rethrows the exception the
                            // remote call raised; the handled types below become an empty list.
                            returnValue = getImportDataListHandler.EndInvoke(iAsyncResult);
                        }
                        else
                        {
                            // On timeout, returnValue is set to an empty list only so the
                            // end-of-function log shows it. The TimeoutException is not caught by
                            // the inner handlers and reaches the caller.
                            returnValue = new List<CDtImportData>();
                            TimeoutException exception = new TimeoutException("timeout");
                            CDtLoggerUtilies.s_Logger.LogError("{0}", exception.Message);
                            throw exception;
                        }
                    }
                    else
                    {
                        CDtLoggerUtilies.s_Logger.LogError("IsNullOrEmpty( i_address )");
                        returnValue = new List<CDtImportData>();
                    }
                }
                catch (ArgumentNullException x1)
                {
                    // Every handled failure yields an empty list instead of an exception, so to
                    // callers an unreachable editor looks like an editor with no windows. Only
                    // TimeoutException and unhandled types leave the method.
                    CDtLoggerUtilies.s_Logger.LogErrorException(x1);
                    returnValue = new List<CDtImportData>();
                }
                catch (NotSupportedException x2)
                {
                    CDtLoggerUtilies.s_Logger.LogErrorException(x2);
                    returnValue = new List<CDtImportData>();
                }
                catch (ApplicationException x3)
                {
                    CDtLoggerUtilies.s_Logger.LogErrorException(x3);
                    returnValue = new List<CDtImportData>();
                }
                catch (ArgumentOutOfRangeException x4)
                {
                    CDtLoggerUtilies.s_Logger.LogErrorException(x4);
                    returnValue = new List<CDtImportData>();
                }
                catch (System.Threading.AbandonedMutexException x5)
                {
                    CDtLoggerUtilies.s_Logger.LogErrorException(x5);
                    returnValue = new List<CDtImportData>();
                }
                catch (ArgumentException x6)
                {
                    CDtLoggerUtilies.s_Logger.LogErrorException(x6);
                    returnValue = new List<CDtImportData>();
                }
                catch (InvalidOperationException x7)
                {
                    CDtLoggerUtilies.s_Logger.LogErrorException(x7);
                    returnValue = new List<CDtImportData>();
                }
                catch (RemotingException x8   )
                {
                    CDtLoggerUtilies.s_Logger.LogErrorException(x8);
                    returnValue = new List<CDtImportData>();
                }
                catch (MemberAccessException x9)
                {
                    CDtLoggerUtilies.s_Logger.LogErrorException(x9);
                    returnValue = new List<CDtImportData>();
                }
                // Returning from inside the try still runs the finally, which logs the value being
                // returned.
                return returnValue;
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogFunctionEnd(CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", returnValue);
            }
        }

        /// <summary>
        /// Returns the full name of the type.
        /// </summary>
        /// <returns>Full name of the type.</returns>
        public override string ToString()
        {
            return this.GetType().FullName;
        }

        /// <summary>
        /// Delegate definition of GetImportDataListHanlder.
        /// </summary>
        /// <returns>Return value.</returns>
        private delegate IList<CDtImportData> delegateGetImportDataListHandler();

        /// <summary>
        /// Delegate definition of Import.
        /// </summary>
        /// <param name="i_importTo">Editor ID of the notification destination.</param>
        /// <param name="i_filePath">Document File Path.</param>
        /// <param name="i_documentName">Document Name.</param>
        private delegate void delegateImportHandler(string i_importTo, string i_filePath, string i_documentName);
    }
}
