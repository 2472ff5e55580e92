/*
 * Registers a cabinet from a shortcut file chosen by the user and then refreshes the navigation
 * pane. The constructor wires two handlers onto the base class's BackgroundWorker, and Execute
 * starts it. The DoWork handler checks the file, asks for confirmation, calls cabinetEntry, which
 * calls createLibraries, and refreshes the pane on success. The outcome travels as a CDtResultData
 * through e.Result to the completed handler, which stays silent on Cancel and Success and shows
 * the stored error message on Error. Every failure is turned into a message ID plus an error-code
 * property instead of being rethrown, so callers see no exceptions from this work.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.ComponentModel;
using System.Reflection;

using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Common.Utility;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// CDtShortcutCabinetEntryCommand
    /// </summary>
    public class CDtShortcutCabinetEntryCommand : CDtCommandBase
    {
        #region "Variable Declaration"

        /// <summary>
        /// Extension point Manager of navigation pane
        /// </summary>
        private CDtNavigationPanePlugInPointManager m_navigationPanePlugInPointManager;

        /// <summary>
        /// Shortcut File Path
        /// </summary>
        private string m_iwrFilePath;

        #endregion

        #region "Property"

        /// <summary>
        /// BackgroundWorker
        /// </summary>
        public BackgroundWorker BrowserBackgroundWorker
        {
            // Exposes the worker that the base class owns; the DoWork and RunWorkerCompleted
            // handlers wired in the constructor are attached to this same instance.
            get { return this.Worker; }
        }

        /// <summary>
        /// Executing cursor
        /// </summary>
        public override System.Windows.Input.Cursor ExecutingMouseCursor
        {
            // The base class uses this cursor while the command runs; here it is always the wait
            // cursor, because registration can block for some time.
            get { return Cursors.Wait; }
        }

        #endregion

        #region "Initialization"

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_logicViewModel">Logic View Model</param>
        /// <param name="i_commandParameter">Command Parameter</param>
        /// <param name="i_parentNavigationTreeItem">Parent Navigation Tree Item</param>
        /// <param name="i_iwrFilePath">Shortcut File Path</param>
        public CDtShortcutCabinetEntryCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationTreeItem, string i_iwrFilePath) : base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem)
        {
            try
            {
                // Each method logs its start and its end by class and method name; the end call
                // sits in a finally block so the pair stays balanced on early returns and on
                // exceptions.
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

                // The validation call only runs when the argument is null; the argument has
                // already been handed to the base constructor, and the next step reads the view
                // model through the base property rather than the parameter.
                if (i_logicViewModel == null)
                {
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }

                // The plug-in point manager is taken once here and later passed to the pane
                // refresh after a successful entry.
                m_navigationPanePlugInPointManager = this.LogicViewModel.PlugInManager.GetNavigationPanePlugInPointManager();
                // The path is stored as given, with no check here; the IsIwr test in the DoWork
                // handler is what rejects an unsuitable file.
                m_iwrFilePath = i_iwrFilePath;

                // Both handlers are subscribed once per instance, so the command must be
                // constructed before Execute; subscribing again would run the work twice.
                this.Worker.DoWork += new DoWorkEventHandler(doShortcutCabinetEntryWorkEventHandler);
                this.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(shortcutCabinetEntryWorkerRunWorkerCompletedEventHandler);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }

        #endregion

        #region "Override Method"

        /// <summary>
        /// Execute the command.
        /// </summary>
        public override void Execute()
        {
            // Returns at once and lets the work continue on the worker; as with any
            // BackgroundWorker, calling this again while the worker is still busy throws
            // InvalidOperationException.
            this.Worker.RunWorkerAsync();
        }

        /// <summary>
        /// Execute Shortcut Cabinet Entry
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Events</param>
        private void doShortcutCabinetEntryWorkEventHandler(object sender, DoWorkEventArgs e)
        {
            // A single result object is shared by every step below: cabinetEntry and
            // createLibraries fill it in place, and the finally block hands it to the completed
            // handler.
            CDtResultData resultData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

                // Verify Shortcut File
                if (CDtBrowserCheckUtility.IsIwr(m_iwrFilePath))
                {
                    // Entry confirmation message
                    CDtMessageData confirmationMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0289", System.IO.Path.GetDirectoryName(m_iwrFilePath));
                    // The confirmation runs before any registration work, and any answer other
                    // than Yes ends with Cancel, so the completed handler shows nothing further.
                    if (!DtMessageResult.Yes.Equals(CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, confirmationMessageData).MessageResult))
                    {
                        // Returning here still passes through the finally block, which stores this
                        // Cancel result in e.Result.
                        resultData.Result = DtResultType.Cancel;
                        return;
                    }

                    // Cabinet Entry
                    cabinetEntry(m_iwrFilePath, resultData);

                    // Cancellation Confirmation
                    if (this.Worker.CancellationPending)
                    {
                        resultData.Result = DtResultType.Cancel;
                        return;
                    }

                    // Cabinet Update
                    if (resultData.Result.Equals(DtResultType.Success))
                    {
                        // Update Cabinet
                        CDtCabinetUpdateCommon.SetNavigationPaneItem(this.LogicViewModel, this.m_navigationPanePlugInPointManager, new List<Selnevel.elroVo.DMS.CDtLibraryData>());
                    }
                }
                else
                {
                    // A path that fails the shortcut check becomes an Error with error-code
                    // property "111"; no dialog is shown and no registration is tried.
                    resultData.Result = DtResultType.Error;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                        null,
                        "MG_FLV_0019",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("111"));
                    return;
                }
            }
            catch (Exception exception)
            {
                // cabinetEntry catches its own exceptions, so this handler covers the remaining
                // steps: the file check, the confirmation dialog and the pane refresh. Each of
                // them maps to the generic message with error-code property "121".
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    "MG_FLV_0019",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("121"));
            }
            finally
            {
                // A pending cancellation overrides any result, including an Error set just above,
                // so a cancelled run never shows an error message.
                if (this.Worker.CancellationPending)
                {
                    resultData.Result = DtResultType.Cancel;
                }

                // e.Result is assigned in finally, so the completed handler receives a
                // CDtResultData on every path: normal end, early return or caught exception.
                e.Result = resultData;
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Result = {0}", resultData.Result);
            }
        }

        /// <summary>
        /// Shortcut Cabinet Entry Work Worker Run Worker Completed Event handler
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">RunWorkerCompleted Event Args</param>
        private void shortcutCabinetEntryWorkerRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

                // The DoWork handler always sets e.Result to a CDtResultData, so the cast is
                // expected to succeed here.
                CDtResultData resultData = e.Result as CDtResultData;

                // Cancelled
                if (DtResultType.Cancel.Equals(resultData.Result))
                {
                    // Do nothing
                    return;
                }

                // Failed
                if (DtResultType.Error.Equals(resultData.Result))
                {
                    // Error message display
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, resultData.ErrorMessageData);
                    // Success needs no action here, because the pane was already refreshed in the
                    // DoWork handler, and this return ends the Error case after its single message
                    // box.
                    return;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }

        #endregion

        #region "Private Method"

        /// <summary>
        /// Cabinet Entry
        /// </summary>
        /// <param name="i_iwrPath">Shortcut File Path</param>
        /// <param name="io_resultData">Result Data</param>
        private void cabinetEntry(string i_iwrPath, CDtResultData io_resultData)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

                // With no library manager instance there is nothing to register against, so the
                // code returns an Error with error-code property "011" instead of calling
                // createLibraries.
                if (DMS.CDtLibraryManager.GetInstance() != null)
                {
                    // Cabinet Entry
                    createLibraries(i_iwrPath, io_resultData, true);
                }
                else
                {
                    // The catch blocks below are ordered from specific to general. An exception
                    // thrown out of createLibraries is mapped by its type to its own message ID
                    // and error-code property ("021" through "061"), and the final catch-all
                    // covers anything else. Results that createLibraries itself reports are set
                    // there and are not overwritten here.
                    io_resultData.Result = DtResultType.Error;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                        null,
                        "MG_FLV_0019",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
                }
            }
            catch (Selnevel.elroVo.DMS.Exception.CDtArgumentException argumentException)
            {
                CDtDefines.Logger.LogErrorException(argumentException);
                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    argumentException,
                    "MG_FLV_0278",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
            }
            catch (CDtXmlLoadException xmlLoadException)
            {
                CDtDefines.Logger.LogErrorException(xmlLoadException);
                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    xmlLoadException,
                    "MG_FLV_0219",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
            }
            catch (CDtLibraryCountOverException libraryCountOverException)
            {
                CDtDefines.Logger.LogErrorException(libraryCountOverException);
                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    libraryCountOverException,
                    "MG_FLV_0129",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("041"));
            }
            catch (CDtDMSException libraryCreationException)
            {
                CDtDefines.Logger.LogErrorException(libraryCreationException);
                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    libraryCreationException,
                    "MG_FLV_0019",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("051"));
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    "MG_FLV_0019",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("061"));
            }
            finally
            {
                // Because every exception is caught above, this method never throws to the DoWork
                // handler; it reports only through io_resultData.
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Create Library
        /// </summary>
        /// <param name="i_iwrPath">Shortcut File Path</param>
        /// <param name="io_resultData">Result Data</param>
        /// <param name="i_force">Force flag</param>
        private void createLibraries(string i_iwrPath, CDtResultData io_resultData, bool i_force)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

                // The force flag from cabinetEntry is always true. Only the first element of the
                // returned list is examined, so any further registration results are ignored.
                IList<DMS.CDtLibraryRegistResult> resultList = DMS.CDtLibraryManager.GetInstance().CreateLibraries(
                    i_iwrPath, i_force);
                // A null or empty list is an Error with error-code property "101", and a null
                // first element is an Error with "091".
                if (resultList != null && resultList.Count > 0)
                {
                    var result = resultList[0];

                    if (result != null)
                    {
                        // A cabinet that registered (OK) counts as success, so the pane is
                        // refreshed and no error is shown.
                        if (DMS.DtLibraryRegistResultKinds.OK.Equals(result.Result))
                        {
                            io_resultData.Result = DtResultType.Success;
                            // DetailData carries the registered library path alongside the Success
                            // result.
                            io_resultData.DetailData = result.LibraryPath;
                        }
                        else if (DMS.DtLibraryRegistResultKinds.INFORMATION.Equals(result.Result))
                        {
                            // INFORMATION still counts as Success, so the pane is refreshed, but
                            // it may carry an exception that is shown as an informational dialog
                            // from inside the worker.
                            io_resultData.Result = DtResultType.Success;
                            io_resultData.DetailData = result.LibraryPath;

                            if (result.Exception != null)
                            {
                                // The exception's type name is logged before any dialog so the log
                                // records which case was met.
                                CDtDefines.Logger.LogComment(15u, "Exception is {0}", result.Exception.GetType().ToString());

                                // If it is a exception of indexing service, display the error message.
                                if (result.Exception is CDtIndexingServiceUnreadyException)
                                {
                                    // The two type checks are separate if statements, not else-if;
                                    // each matching check shows its own dialog, and the Success
                                    // result set above stays in place either way.
                                    CDtMessageData messageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0283");

                                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, messageData);
                                }

                                // If the location is not indexed, display the message.
                                if (result.Exception is CDtNotIndexingLocationException nle)
                                {
                                    // The pattern variable exposes the location that is not
                                    // indexed, and it is passed as the message argument.
                                    CDtMessageData messageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0282", nle.NotIndexingLocation);

                                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, messageData);
                                }
                            }
                        }
                        else if (DMS.DtLibraryRegistResultKinds.NG.Equals(result.Result))
                        {
                            // NG is always an Error. What follows only chooses the message, which
                            // depends on the exception's type and, for most types, on its
                            // _ReturnCode looked up as the error-code property.
                            io_resultData.Result = DtResultType.Error;

                            if (result.Exception != null)
                            {
                                CDtDefines.Logger.LogComment(15u, "Exception is {0}", result.Exception.GetType().ToString());

                                // Only exceptions of the CIwException family carry the _ReturnCode
                                // used below; any other exception type takes the else branch with
                                // the fixed error-code property "001".
                                CIwException exception = result.Exception as CIwException;
                                if (exception != null)
                                {
                                    // These are is checks in order, so an exception matches the
                                    // first branch whose type it derives from; moving the branches
                                    // around can change which message appears for derived types.
                                    if (exception is CDtArgumentException)
                                    {
                                        io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                            exception,
                                            "MG_FLV_0278",
                                            CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
                                        return;
                                    }
                                    else if (exception is CDtNotSupportedLocationException)
                                    {
                                        io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                            exception,
                                            "MG_FLV_0279",
                                            CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
                                        return;
                                    }
                                    else if (exception is CDtPlugInLoadException)
                                    {
                                        io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                            exception,
                                            "MG_FLV_0128",
                                            CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
                                        return;
                                    }
                                    else if (exception is CDtNetworkFolderUnReadyException)
                                    {
                                        io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                            exception,
                                            "MG_FLV_0286",
                                            CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
                                        return;
                                    }
                                    else if (exception is CDtOperationDeniedException)
                                    {
                                        io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                            exception,
                                            "MG_FLV_0027",
                                            CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
                                        return;
                                    }
                                    else if (exception is CDtInvalidPathException ipe)
                                    {
                                        // The invalid path message also receives the offending
                                        // string from the exception, placed before the error-code
                                        // argument.
                                        io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                            ipe,
                                            "MG_FLV_0109",
                                            ipe.InvalidString,
                                            CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
                                        return;
                                    }
                                    else if (exception is CDtLibraryIncludingException lie)
                                    {
                                        // The message depends on which side the registering
                                        // library lies relative to the existing one: Outside uses
                                        // MG_FLV_0280 and Inside uses MG_FLV_0281, both formatted
                                        // with the two plug-in names and the folder path.
                                        if (DMS.Exception.DtIncludingPosition.Outside.Equals(lie.RegisteringLibraryPosition))
                                        {
                                            io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                                lie,
                                                "MG_FLV_0280",
                                                lie.RegisteredPluginName,
                                                lie.RegisteringPluginName,
                                                lie.IncludingFolderPath,
                                                CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
                                            return;
                                        }
                                        else if (DMS.Exception.DtIncludingPosition.Inside.Equals(lie.RegisteringLibraryPosition))
                                        {
                                            // result.Exception and lie refer to the same object
                                            // here, since lie is that exception after two casts.
                                            io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                                result.Exception,
                                                "MG_FLV_0281",
                                                lie.RegisteredPluginName,
                                                lie.RegisteringPluginName,
                                                lie.IncludingFolderPath,
                                                CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
                                            return;
                                        }
                                        // A position that is neither Outside nor Inside returns
                                        // with Error set but with no ErrorMessageData assigned in
                                        // this method.
                                        return;
                                    }
                                    else if (exception is CDtLibraryDuplicatedException duplicatedException)
                                    {
                                        // A duplicated exception whose LibraryData is null skips
                                        // this branch's return and falls through to the generic
                                        // MG_FLV_0019 message below.
                                        if (duplicatedException != null && duplicatedException.LibraryData != null)
                                        {
                                            io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                                duplicatedException,
                                                "MG_FLV_0026",
                                                duplicatedException.LibraryData.LibraryRootPath);
                                            return;
                                        }
                                    }
                                    else if (exception is CDtUnauthorizedLocationException)
                                    {
                                        // The message is built with the unauthorized location
                                        // taken from the exception.
                                        var libraryUnauthorizedException = exception as CDtUnauthorizedLocationException;

                                        io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                            libraryUnauthorizedException,
                                            "MG_FLV_0028",
                                            libraryUnauthorizedException.Location,
                                            CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
                                        return;
                                    }
                                    else if (exception is CDtPathTooLongException)
                                    {
                                        var pathTooLongException = exception as CDtPathTooLongException;
                                        // The value stored under "MAX_LIBRARY_PATH" is read from
                                        // the exception and passed, untyped, as the first message
                                        // argument.
                                        object libraryRootPathLength = pathTooLongException.GetPropertyValue("MAX_LIBRARY_PATH");

                                        io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                            pathTooLongException,
                                            "MG_FLV_0235",
                                            libraryRootPathLength,
                                            CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
                                        return;
                                    }

                                    // Any other CIwException that matched none of the branches
                                    // above receives the generic message with its own _ReturnCode.
                                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                        exception,
                                        "MG_FLV_0019",
                                        CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
                                    return;
                                }
                                else
                                {
                                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                        result.Exception,
                                        "MG_FLV_0019",
                                        CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                                }
                            }
                            else
                            {
                                // An NG result that carries no exception cannot be classified, so
                                // it gets the generic message with error-code property "071".
                                io_resultData.Result = DtResultType.Error;
                                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                    null,
                                    "MG_FLV_0019",
                                    CDtBrowserErrorCodeManager.Instance.GetProperty("071"));
                            }
                        }
                        else if (DMS.DtLibraryRegistResultKinds.CANCELED.Equals(result.Result))
                        {
                            // A cancellation reported by the library manager becomes Cancel with
                            // no message. The DoWork handler then skips the pane refresh, and the
                            // completed handler does nothing.
                            io_resultData.Result = DtResultType.Cancel;
                        }
                        else
                        {
                            // Any result kind other than OK, INFORMATION, NG or CANCELED is
                            // treated as an Error with error-code property "081", with the
                            // exception attached if one is present.
                            io_resultData.Result = DtResultType.Error;
                            io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                result.Exception,
                                "MG_FLV_0019",
                                CDtBrowserErrorCodeManager.Instance.GetProperty("081"));
                        }
                    }
                    else
                    {
                        io_resultData.Result = DtResultType.Error;
                        io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                            null,
                            "MG_FLV_0019",
                            CDtBrowserErrorCodeManager.Instance.GetProperty("091"));
                    }
                }
                else
                {
                    io_resultData.Result = DtResultType.Error;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                        null,
                        "MG_FLV_0019",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("101"));
                }
            }
            finally
            {
                // This method has no catch block, so an exception from CreateLibraries propagates
                // to cabinetEntry, which maps it by type.
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }

        #endregion
    }
}
