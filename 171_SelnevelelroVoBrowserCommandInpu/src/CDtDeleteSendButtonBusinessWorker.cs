//---------------------------------------------------------------------
//
// Created     2018/10/01
//
// CDtDeleteSendButtonBusinessWorker.cs
//
// iWbrowserN Backgroud worker
//
//---------------------------------------------------------------------
using Selnevel.elroVo.Browser.ViewModel.Common;

namespace Selnevel.elroVo.Browser.Command.Input
{
    /// <summary>
    /// class CDtDeleteSendButtonBusinessWorker
    /// </summary>
    public class CDtDeleteSendButtonBusinessWorker : Command.Input.CDtSBSettingBusinessWorkerBase
    {
        /// <summary> Error messageID </summary>
        private string m_errorMessageMW = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtDeleteSendButtonBusinessWorker()
        {
            // Wires up the background work for deleting a send button; the try/finally writes the
            // end log entry even if the registration throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + iW.Common.Library.Log.CIwLogger.WORD_DOT + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // Subscribes the delete handler to DoWork, so starting the worker runs the delete
                // on a background thread and its outcome comes back through
                // DoWorkEventArgs.Result.
                this.DoWork += new global::System.ComponentModel.DoWorkEventHandler(this.doWorkDeleteSendButtonEventHandler);
                // Starts with no message code. The private helpers set it only when they catch and
                // rethrow, and the catch blocks of the DoWork handler read it to pick the error
                // text.
                this.m_errorMessageMW = null;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + iW.Common.Library.Log.CIwLogger.WORD_DOT + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #region Methods

        /// <summary>
        /// doWorkDeleteSendButtonEventHandler
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">argument</param>
        private void doWorkDeleteSendButtonEventHandler(object sender, global::System.ComponentModel.DoWorkEventArgs e)
        {
            // Check start
            // info as result
            Browser.Common.CDtResultData resultData = new Browser.Common.CDtResultData();

            // Works in three steps in this order. First it refuses the delete if the button's
            // source folder still holds files. Next it restores the folder if no other watched
            // button shares it. Only then does it remove the button from the input bar list and
            // the shared send button document.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + iW.Common.Library.Log.CIwLogger.WORD_DOT + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // The argument must be a CDtInputIconViewModel whose XmlElement is an XmlElement
                // with uuid, sourcePath and destPath attributes; the helpers read it without null
                // checks.
                CDtInputIconViewModel deleteIconVM = e.Argument as CDtInputIconViewModel;

                // If listing the source folder returns any file, the delete stops before anything
                // is changed, with MG_SND_0018 and error property "001".
                if (checkFileExists(deleteIconVM))
                {
                    resultData.Result = Browser.Common.DtResultType.Failure;
                    resultData.ErrorType = Browser.Common.DtResultErrorType.Error;
                    resultData.ErrorMessageData = Browser.Common.CDtBrowserMessageBoxHelper.GetMessageData(Browser.Common.CDtBrowserMessageConstants.MG_SND_0018, Browser.Common.CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                    return;
                }

                // Restoring the folder is skipped when another send button with the same source
                // path is still watched, so that button's folder keeps its state.
                if (checkCanBackHotFolderIcon(deleteIconVM))
                {
                    string sourcePath = (deleteIconVM.XmlElement as System.Xml.XmlElement).GetAttribute("sourcePath");

                    // The result of removing the hidden attribute replaces the initial empty
                    // result object.
                    resultData = Browser.Common.CDtHotFolderConstants.DeleteHiddenAttribute(sourcePath);

                    if (Browser.Common.DtResultType.Success.Equals(resultData.Result))
                    {
                        // Runs only when the hidden attribute was removed, and its result in turn
                        // replaces the earlier one.
                        resultData = Browser.Common.CDtHotFolderConstants.BackToNormalIcon(sourcePath);
                    }

                    // Only a failure or cancel whose ErrorType is Error is examined further; any
                    // other result goes on to the list removal with its value unchanged.
                    if (Browser.Common.DtResultType.Failure.Equals(resultData.Result) || Browser.Common.DtResultType.Cancel.Equals(resultData.Result))
                    {
                        if (Browser.Common.DtResultErrorType.Error.Equals(resultData.ErrorType))
                        {
                            // Fixed vertion V. 4.0, perhaps there is no match target folder
                            if (System.IO.Directory.Exists(sourcePath))
                            {
                                // The folder still exists, so the restore did fail there; the
                                // delete stops with MG_SND_0017 and message word MW_016.
                                this.m_errorMessageMW = Browser.Common.CDtBrowserErrorCodeMessageWordConstants.MW_016;
                                resultData.Result = Browser.Common.DtResultType.Failure;
                                resultData.ErrorType = Browser.Common.DtResultErrorType.Error;
                                resultData.ErrorMessageData = Browser.Common.CDtBrowserMessageBoxHelper.GetMessageData(Browser.Common.CDtBrowserMessageConstants.MG_SND_0017, Browser.Common.CDtBrowserErrorCodeManager.Instance.GetProperty(this.m_errorMessageMW));
                                return;
                            }
                            else
                            {
                                // The folder no longer exists, so there is nothing left to
                                // restore; the error becomes success and the button is still
                                // removed from the list.
                                resultData.Result = Browser.Common.DtResultType.Success;
                            }
                        }
                    }
                }

                // Reached only after the checks above pass. Exceptions raised inside come back to
                // the catch blocks below with m_errorMessageMW already set by the helper.
                deleteSendButtonInformationToFile(deleteIconVM);
            }
            catch (System.IO.IOException ex)
            {
                // IO, access, unsupported-path and invalid-operation exceptions all produce the
                // same MG_SND_0017 failure. Which case occurred shows only through the code the
                // throwing helper stored in m_errorMessageMW. An exception from any other call
                // leaves the earlier value in place.
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = Browser.Common.DtResultType.Failure;
                resultData.ErrorType = Browser.Common.DtResultErrorType.Error;
                resultData.ErrorMessageData = Browser.Common.CDtBrowserMessageBoxHelper.GetMessageData(Browser.Common.CDtBrowserMessageConstants.MG_SND_0017, Browser.Common.CDtBrowserErrorCodeManager.Instance.GetProperty(this.m_errorMessageMW));
            }
            catch (System.UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = Browser.Common.DtResultType.Failure;
                resultData.ErrorType = Browser.Common.DtResultErrorType.Error;
                resultData.ErrorMessageData = Browser.Common.CDtBrowserMessageBoxHelper.GetMessageData(Browser.Common.CDtBrowserMessageConstants.MG_SND_0017, Browser.Common.CDtBrowserErrorCodeManager.Instance.GetProperty(this.m_errorMessageMW));
            }
            catch (System.NotSupportedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = Browser.Common.DtResultType.Failure;
                resultData.ErrorType = Browser.Common.DtResultErrorType.Error;
                resultData.ErrorMessageData = Browser.Common.CDtBrowserMessageBoxHelper.GetMessageData(Browser.Common.CDtBrowserMessageConstants.MG_SND_0017, Browser.Common.CDtBrowserErrorCodeManager.Instance.GetProperty(this.m_errorMessageMW));
            }
            catch (System.InvalidOperationException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = Browser.Common.DtResultType.Failure;
                resultData.ErrorType = Browser.Common.DtResultErrorType.Error;
                resultData.ErrorMessageData = Browser.Common.CDtBrowserMessageBoxHelper.GetMessageData(Browser.Common.CDtBrowserMessageConstants.MG_SND_0017, Browser.Common.CDtBrowserErrorCodeManager.Instance.GetProperty(this.m_errorMessageMW));
            }
            finally
            {
                // Set in finally so every path, including the early returns and caught exceptions,
                // hands its result to the RunWorkerCompleted handlers.
                e.Result = resultData;
                // Logs the final Result value, so the log shows Success, Failure or Cancel for
                // each run.
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + iW.Common.Library.Log.CIwLogger.WORD_DOT + System.Reflection.MethodBase.GetCurrentMethod().Name, "Result = {0}", resultData.Result);
            }
        }

        /// <summary>
        /// deleteSendButtonInformationToFile
        /// </summary> 
        private void deleteSendButtonInformationToFile(CDtInputIconViewModel i_deleteIconVM)
        {
            // Removes the button from the input bar list file, then marks the matching entry in
            // the shared send button document as not watched. Each caught exception gets a message
            // code and is rethrown to the DoWork handler.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + iW.Common.Library.Log.CIwLogger.WORD_DOT + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // Takes the folder that holds the input bar list file and creates it when missing,
                // so the list file path handed to RemoveHF has an existing parent.
                System.IO.DirectoryInfo info = System.IO.Directory.GetParent(Browser.Common.CDtHotFolderConstants.INPUT_BAR_LIST_XML_FILE);

                if (!System.IO.Directory.Exists(info.FullName))
                {
                    CDtDefines.Logger.LogComment(15U, "CreateDirectory:{0} at {1}", info.FullName, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + iW.Common.Library.Log.CIwLogger.WORD_DOT + System.Reflection.MethodBase.GetCurrentMethod().Name);
                    System.IO.Directory.CreateDirectory(info.FullName);
                }

                System.Xml.XmlElement deleteXmlElement = i_deleteIconVM.XmlElement as System.Xml.XmlElement;
                string sourcePath = deleteXmlElement.GetAttribute("sourcePath");
                string destPath = deleteXmlElement.GetAttribute("destPath");
                // Pairs the button's source and destination folders; RemoveHF receives this pair
                // together with the list file path and the element name.
                Browser.Common.CDtHotFolderPathSet hotFolderPathSet = new Browser.Common.CDtHotFolderPathSet(sourcePath, destPath);

                // Delete from the input bar list file
                bool deleteResult = Browser.Common.CDtHotFolderConstants.RemoveHF(LogicViewModel.Agent.OwnerWindow, Browser.Common.CDtHotFolderConstants.ELEMENT_INPUTBUTTON, hotFolderPathSet, Browser.Common.CDtHotFolderConstants.INPUT_BAR_LIST_XML_FILE);

                // If delete safely, then Update the watch status in Send Buttons
                if (!deleteResult)
                {
                    // A false result from RemoveHF leaves the in-memory send button document
                    // untouched.
                    return;
                }

                // Update SendButtonInformationData
                System.Xml.XmlNode rootNode = (LogicViewModel.InputBarManager.SendButtonDocument as System.Xml.XmlDocument).DocumentElement as System.Xml.XmlNode;
                int index = 1;

                // Walks the root children of the shared send button document; every child is cast
                // to XmlElement.
                foreach (System.Xml.XmlElement targetXmlElement in rootNode.ChildNodes)
                {
                    if (targetXmlElement.Name.Equals("InputButton"))
                    {
                        // Entries are matched by uuid. checkCanBackHotFolderIcon shows that two
                        // buttons can share a source path, so the path alone would not single out
                        // one entry.
                        if (targetXmlElement.GetAttribute("uuid").Equals(deleteXmlElement.GetAttribute("uuid")))
                        {
                            // Setting NONE_WATCH_STATUS here makes checkCanBackHotFolderIcon pass
                            // this entry over for its folder. The loop stops at the first uuid
                            // match.
                            targetXmlElement.SetAttribute("watchStatus", Browser.Common.CDtHotFolderConstants.NONE_WATCH_STATUS);
                            break;
                        }
                        else
                        {
                            if (!targetXmlElement.GetAttribute("watchStatus").Equals(Browser.Common.CDtHotFolderConstants.NONE_WATCH_STATUS))
                            {
                                index++;
                            }
                        }
                    }
                }
            }
            catch (System.IO.IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Codes 011, 012, 014 and 015 record which exception type occurred in this step.
                // The rethrow lets the DoWork handler's matching catch turn the code into the
                // MG_SND_0017 message.
                this.m_errorMessageMW = "011";
                throw;
            }
            catch (System.UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                this.m_errorMessageMW = "012";
                throw;
            }
            catch (System.NotSupportedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                this.m_errorMessageMW = "014";
                throw;
            }
            catch (System.InvalidOperationException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                this.m_errorMessageMW = "015";
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + iW.Common.Library.Log.CIwLogger.WORD_DOT + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// checkFileExists
        /// </summary> 
        private static bool checkFileExists(CDtInputIconViewModel i_deleteIconVM)
        {
            // Static, so it neither reads nor sets m_errorMessageMW. Exceptions from reading the
            // restriction file or listing the folder are not caught here and reach the DoWork
            // handler's catch blocks.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + iW.Common.Library.Log.CIwLogger.WORD_DOT + System.Reflection.MethodBase.GetCurrentMethod().Name);

                bool checkResult = false;

                string sourcePath = (i_deleteIconVM.XmlElement as System.Xml.XmlElement).GetAttribute("sourcePath");

                // File fule restrictions
                System.Xml.XPath.IXPathNavigable restrictDocument = Browser.Common.CDtAccessRightsConstants.ReadFileNameRestrictXml();

                // Get files
                System.Collections.ArrayList srcFileArray = Browser.Common.CDtAccessRightsConstants.GetFilesHotFolder(sourcePath, restrictDocument, false);

                // A null list and an empty list both give false; one or more entries give true,
                // which blocks the delete.
                if (srcFileArray != null && srcFileArray.Count > 0)
                {
                    checkResult = true;
                }

                return checkResult;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + iW.Common.Library.Log.CIwLogger.WORD_DOT + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// checkCanBackHotFolderIcon
        /// </summary> 
        private bool checkCanBackHotFolderIcon(CDtInputIconViewModel i_deleteIconVM)
        {
            // Returns true unless some other InputButton in the shared document has the same
            // source path and a watch status other than NONE_WATCH_STATUS.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + iW.Common.Library.Log.CIwLogger.WORD_DOT + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // check result
                bool checkResult = true;

                // check data
                System.IO.DirectoryInfo info = System.IO.Directory.GetParent(Browser.Common.CDtHotFolderConstants.INPUT_BAR_LIST_XML_FILE);

                System.Xml.XmlElement deleteXmlElement = i_deleteIconVM.XmlElement as System.Xml.XmlElement;
                string deleteUUID = deleteXmlElement.GetAttribute("uuid");
                string deleteSourcePath = deleteXmlElement.GetAttribute("sourcePath");

                // Creates the list file's folder if it is missing;
                // deleteSendButtonInformationToFile repeats the same step.
                if (!System.IO.Directory.Exists(info.FullName))
                {
                    CDtDefines.Logger.LogComment(15U, "CreateDirectory:{0} at {1}", info.FullName, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + iW.Common.Library.Log.CIwLogger.WORD_DOT + System.Reflection.MethodBase.GetCurrentMethod().Name);
                    System.IO.Directory.CreateDirectory(info.FullName);
                }

                System.Xml.XmlNode rootNode = (LogicViewModel.InputBarManager.SendButtonDocument as System.Xml.XmlDocument).DocumentElement as System.Xml.XmlNode;

                foreach (System.Xml.XmlElement nodeElement in rootNode.ChildNodes)
                {
                    // Only children named ELEMENT_INPUTBUTTON are compared; elements with other
                    // names are passed over.
                    if (nodeElement.Name.Equals(Browser.Common.CDtHotFolderConstants.ELEMENT_INPUTBUTTON))
                    {
                        string uuid = nodeElement.GetAttribute("uuid");
                        string strsourcePath = nodeElement.GetAttribute("sourcePath");
                        if (uuid.Equals(deleteUUID))
                        {
                            // The entry being deleted is skipped so it cannot block its own
                            // restore.
                            continue;
                        }

                        // Paths are compared ordinally, ignoring case. For example, if a second
                        // button is watched and its path differs only in letter case, the result
                        // is false, and the caller leaves the hidden attribute and icon alone.
                        if (strsourcePath.Equals(deleteSourcePath, global::System.StringComparison.OrdinalIgnoreCase) && !nodeElement.GetAttribute("watchStatus").Equals(Browser.Common.CDtHotFolderConstants.NONE_WATCH_STATUS))
                        {
                            checkResult = false;
                            break;
                        }
                    }
                }

                return checkResult;
            }
            catch (System.IO.IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Codes 031, 032 and 034 mark which exception occurred here before the rethrow.
                // InvalidOperationException is not caught in this method, so it reaches the DoWork
                // handler with no new code.
                this.m_errorMessageMW = "031";
                throw;
            }
            catch (System.UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                this.m_errorMessageMW = "032";
                throw;
            }
            catch (System.NotSupportedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                this.m_errorMessageMW = "034";
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + iW.Common.Library.Log.CIwLogger.WORD_DOT + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion //Methods
    } // end class
} // end namespace
