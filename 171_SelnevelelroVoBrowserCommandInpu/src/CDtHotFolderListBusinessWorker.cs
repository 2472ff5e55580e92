//---------------------------------------------------------------------
//
// Created     2012/06/11
//
// CDtHotFolderListBusinessWorker.cs
//
// iWbrowserN Background worker
//
//---------------------------------------------------------------------
namespace Selnevel.elroVo.Browser.Command.Input
{
    using System.Windows.Threading;
    using elroVo.Library.UI;
    using iW.Common.Library.Log;

    /// <summary>
    /// class CDtHotFolderListBusinessWorker
    /// </summary>
    public class CDtHotFolderListBusinessWorker : Command.Input.CDtSBSettingBusinessWorkerBase
    {
        #region Member Variables

        /// <summary> HotFoldertList </summary>
        private System.Collections.Generic.IList<Browser.Common.CDtHotFolderPathSet> m_workerHFList = null;
        /// <summary> Number of hot folders that allowed to set <br />  Can not exceed this number, the number of</summary>
        private int m_hfMaxNumber = 0;

        /// <summary> Error messageID </summary>
        private string m_errorMessageMW = string.Empty;

        # endregion

        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtHotFolderListBusinessWorker()
        {
            // Registers the hot folder setting handler on DoWork inside a logged try/finally; the
            // handler runs once the worker is started.
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + iW.Common.Library.Log.CIwLogger.WORD_DOT + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // The handler's CDtResultData is passed through DoWorkEventArgs.Result to the
                // RunWorkerCompleted handlers.
                this.DoWork += new global::System.ComponentModel.DoWorkEventHandler(this.doWorkHotFolderSettingEventHandler);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + iW.Common.Library.Log.CIwLogger.WORD_DOT + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion //Construction

        #region Methods

        /// <summary>
        /// doWork hot folder setting event handler
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">argument</param>
        private void doWorkHotFolderSettingEventHandler(object sender, global::System.ComponentModel.DoWorkEventArgs e)
        {
            // Check start
            // info as result
            Browser.Common.CDtResultData resultData = new Browser.Common.CDtResultData();
            // Set the watch flags to false
            bool updateFlag = false;

            // Works in this order: switch every watch to INVALID_WATCH_STATUS, load the hot folder
            // list, reject the run if any listed folder holds files, read the allowed count, then
            // show the setting dialog. Watching is switched back in finally.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + iW.Common.Library.Log.CIwLogger.WORD_DOT + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // Success is the default; only a failure or the dialog's own result replaces it.
                resultData.Result = Browser.Common.DtResultType.Success;

                // updateFlag records whether the watches were switched, and the finally block
                // restores VALID_WATCH_STATUS only when it is true.
                updateFlag = Browser.Common.CDtHotFolderConstants.SetAllWatchStatus(Browser.Common.CDtHotFolderConstants.INVALID_WATCH_STATUS);

                if (!updateFlag)
                {
                    // The switch did not succeed, so the run ends as Cancel and the finally block
                    // restores nothing.
                    resultData.Result = Browser.Common.DtResultType.Cancel;
                    return;
                }

                // A new list is built on each run and filled by GetHotFolderList. The dialog later
                // receives this same list and the max count through the worker's fields.
                this.m_workerHFList = new System.Collections.ObjectModel.ObservableCollection<Common.CDtHotFolderPathSet>();
                Browser.Common.CDtHotFolderConstants.GetHotFolderList(this.m_workerHFList as System.Collections.IList);

                // File fule restrictions
                System.Xml.XPath.IXPathNavigable restrictDocument = Browser.Common.CDtAccessRightsConstants.ReadFileNameRestrictXml();

                // Check if which hot folders was given read rights
                foreach (Browser.Common.CDtHotFolderPathSet folder in this.m_workerHFList)
                {
                    // The first folder whose listing returns any file ends the run with
                    // MG_SND_0015 and message word MW_002. A folder whose listing throws counts as
                    // empty, and the loop moves on.
                    if (checkSettingHotFolder(folder.HFSourcePath, restrictDocument))
                    {
                        this.m_errorMessageMW = Browser.Common.CDtBrowserErrorCodeMessageWordConstants.MW_002;
                        resultData.Result = Browser.Common.DtResultType.Failure;
                        resultData.ErrorType = Browser.Common.DtResultErrorType.Error;
                        resultData.ErrorMessageData = Browser.Common.CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0015", Browser.Common.CDtBrowserErrorCodeManager.Instance.GetProperty(this.m_errorMessageMW));
                        return;
                    }
                }

                // A count of 0 is the failure signal from hotFolderGetMaxNumber; a config without
                // a MaxNumber element yields 5.
                this.m_hfMaxNumber = hotFolderGetMaxNumber();

                // Obtain number of hot folders that allowed to set
                // If it is 0, display an error message
                if (this.m_hfMaxNumber == 0)
                {
                    // MW_003 replaces any code hotFolderGetMaxNumber stored, so the message is
                    // MG_BRW_0001 with MW_003 whatever the cause; ErrorType is left as it was.
                    this.m_errorMessageMW = Browser.Common.CDtBrowserErrorCodeMessageWordConstants.MW_003;
                    resultData.Result = Browser.Common.DtResultType.Failure;
                    resultData.ErrorMessageData = Browser.Common.CDtBrowserMessageBoxHelper.GetMessageData(Browser.Common.CDtBrowserMessageConstants.MG_BRW_0001, Browser.Common.CDtBrowserErrorCodeManager.Instance.GetProperty(this.m_errorMessageMW));
                    return;
                }

                // Displays a hot folder settings
                resultData = this.LogicViewModel.Agent.Invoke(new HotFolderSettingDialogHandler(this.hotFolderSettingDialogDisplay), System.Windows.Threading.DispatcherPriority.Normal) as Browser.Common.CDtResultData;

                // The dispatcher call runs hotFolderSettingDialogDisplay at Normal priority. The
                // as cast gives null for any other return value, and that null becomes e.Result.
                if (resultData == null)
                {
                    return;
                }
            }
            catch (global::System.FormatException ex)
            {
                // Only FormatException is caught here; its text becomes the message and ErrorType
                // is not set. Other exceptions leave DoWork uncaught.
                resultData.Result = Browser.Common.DtResultType.Failure;
                elroVo.Library.UI.CDtMessageData messageData = new elroVo.Library.UI.CDtMessageData();
                messageData.Message = ex.Message;
                resultData.ErrorMessageData = messageData;
            }
            finally
            {
                // Restores watching on every path once it was disabled, including failures, the
                // FormatException case and every dialog result.
                if (updateFlag)
                {
                    Browser.Common.CDtHotFolderConstants.SetAllWatchStatus(Browser.Common.CDtHotFolderConstants.VALID_WATCH_STATUS);
                }
                // Set in finally so the completed handler receives this value on every path that
                // reaches it.
                e.Result = resultData;
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + iW.Common.Library.Log.CIwLogger.WORD_DOT + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// hot folder setting dialog display
        /// </summary> 
        private Browser.Common.CDtResultData hotFolderSettingDialogDisplay()
        {
            // Builds the setting dialog with the current list, the max number, the FolderCheck
            // delegate and the logic view model. It reports Cancel unless the dialog closes with
            // another result.
            Browser.Common.CDtResultData resultData = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + iW.Common.Library.Log.CIwLogger.WORD_DOT + System.Reflection.MethodBase.GetCurrentMethod().Name);

                resultData = new Browser.Common.CDtResultData();
                // Cancel is the default. On Cancel, the action command's completed handler returns
                // at once, with no message and no refresh.
                resultData.Result = Browser.Common.DtResultType.Cancel;

                // Displays a HotFolderSettingDialog window
                Browser.Common.CDtDialogData dialogData = new Browser.Common.CDtDialogData(this.LogicViewModel.Agent.OwnerWindow, null, null, new object[] { this.m_workerHFList, this.m_hfMaxNumber, new Browser.Dialog.FolderCheckDelegate(CDtSBSettingCabinetUtility.FolderCheck), this.LogicViewModel});
                Browser.Dialog.CDtHotFolderSettingDialog dialog = Browser.Common.CDtDialogHelper.CreateDialogBaseInstance(typeof(Browser.Dialog.CDtHotFolderSettingDialog), dialogData) as Browser.Dialog.CDtHotFolderSettingDialog;

                // Any dialog result other than Cancel counts as success and replaces
                // m_workerHFList with the dialog's HFList.
                if (!dialog.ShowDialog().Equals(Browser.Common.DtBrowserDialogResult.Cancel))
                {
                    resultData.Result = Browser.Common.DtResultType.Success;
                    // Update the hot holder List
                    this.m_workerHFList = dialog.HFList;
                }
                return resultData;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + iW.Common.Library.Log.CIwLogger.WORD_DOT + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// if read file is restricted, checkSettingHotFolder
        /// </summary>
        /// <param name="i_sourcePath"> folder path</param>
        /// <param name="i_restrictDocument"> restrict data</param>
        /// <returns></returns>
        private bool checkSettingHotFolder(string i_sourcePath, System.Xml.XPath.IXPathNavigable i_restrictDocument)
        {
            // Starts false, so a path whose listing throws is reported as holding no files.
            bool existsDataFlag = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + iW.Common.Library.Log.CIwLogger.WORD_DOT + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Get files
                System.Collections.ArrayList srcFileArray = Browser.Common.CDtAccessRightsConstants.GetFilesHotFolder(i_sourcePath, i_restrictDocument, false);

                // True only for a non-null list with at least one entry.
                if (srcFileArray != null && srcFileArray.Count > 0)
                {
                    existsDataFlag = true;
                }
            }
            catch (System.IO.IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Codes 021, 022 and 023 are stored, but the method still returns false. The
                // caller carries on, and later steps may overwrite the code.
                this.m_errorMessageMW = "021";
                existsDataFlag = false;
            }
            catch (System.UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                this.m_errorMessageMW = "022";
                existsDataFlag = false;
            }
            catch (System.ArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                this.m_errorMessageMW = "023";
                existsDataFlag = false;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + iW.Common.Library.Log.CIwLogger.WORD_DOT + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            return existsDataFlag;
        }

        /// <summary>
        /// get the number of hot folders that allowed to set
        /// </summary>
        private int hotFolderGetMaxNumber()
        {
            // Reads the allowed hot folder count from the input bar config file. Each caught read
            // or parse error returns 0 and leaves a code in m_errorMessageMW.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + iW.Common.Library.Log.CIwLogger.WORD_DOT + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // xml file read configuration
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                Browser.Common.CDtXmlFileAccess xmlFileAccess = new Browser.Common.CDtXmlFileAccess();
                // The path is a plain concatenation, so the folder constant must end with a path
                // separator for the file name to join correctly.
                xmlFileAccess.LoadXmlFile(
                    ref doc,
                    Browser.Common.CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH+
                    Browser.Common.CDtBrowserDataFileConstants.INPUT_BAR_CONFIG_FILE_NAME);
           

                System.Xml.XmlNode root = doc.DocumentElement as System.Xml.XmlNode;

                // Used when the document has no root element or no MaxNumber child.
                int maxHFNumber = 5;

                if (root != null)
                {
                    // Every child of the root is cast to XmlElement.
                    foreach (System.Xml.XmlElement xmlElement in root.ChildNodes)
                    {
                        if (xmlElement.Name.Equals("MaxNumber"))
                        {
                            // Parses the HotFolder attribute with the invariant culture, so
                            // HotFolder="8" gives 8. A missing attribute yields an empty string,
                            // which Convert.ToInt32 rejects with FormatException (return 0, code
                            // 027). A value above Int32.MaxValue raises OverflowException (code
                            // 028).
                            maxHFNumber = System.Convert.ToInt32(xmlElement.GetAttribute("HotFolder"), System.Globalization.CultureInfo.InvariantCulture);
                            // Only the first MaxNumber element is read.
                            break;
                        }
                    }
                }

                return maxHFNumber;

            }
            catch (System.Xml.XmlException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // A return of 0 from any catch makes the DoWork handler fail the run with MW_003.
                this.m_errorMessageMW = "021";
                return 0;
            }
            catch (global::System.UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                this.m_errorMessageMW = "022";
                return 0;
            }
            catch (global::System.IO.FileNotFoundException ex)
            {
                // FileNotFoundException derives from IOException, so this catch must stay before
                // the IOException one to yield code 023.
                CDtDefines.Logger.LogErrorException(ex);
                this.m_errorMessageMW = "023";
                return 0;
            }
            catch (global::System.IO.IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                this.m_errorMessageMW = "024";
                return 0;
            }
            catch (global::System.NotSupportedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                this.m_errorMessageMW = "025";
                return 0;
            }
            catch (global::System.Security.SecurityException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                this.m_errorMessageMW = "026";
                return 0;
            }
            catch (global::System.FormatException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                this.m_errorMessageMW = "027";
                return 0;
            }
            catch (global::System.OverflowException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                this.m_errorMessageMW = "028";
                return 0;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + iW.Common.Library.Log.CIwLogger.WORD_DOT + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion //Methods

        #region Private Delegate
        // Error message dispaly
        private delegate void ErrorMessageDialogHandler();

        // HotFolder setting dispaly delegate
        private delegate Browser.Common.CDtResultData HotFolderSettingDialogHandler();
        #endregion // Private Delegate
    }
}
