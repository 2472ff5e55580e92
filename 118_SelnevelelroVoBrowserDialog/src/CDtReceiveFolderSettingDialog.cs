/*
 * Lets the user choose a receive folder as a parent directory plus a folder name, checks the
 * choice, creates the folder if needed and runs the hot-folder setup steps on it. The constructor
 * splits the previous folder path from the dialog data into the two text boxes. The TextChanged
 * handlers enable OK only while both boxes hold something and the parent directory exists. On OK,
 * checkFolderPath validates the combined path before the icon, preset, circulation and postset
 * steps run in that order. A successful run leaves the path in NewFolderPath, and m_oldFolderPath,
 * compared case-insensitively, decides which checks and steps apply.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.Common;
using System.Reflection;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using System.IO;
using Selnevel.elroVo.Browser.Resource;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// Partial class of CDtReceiveFolderSettingDialog.
    /// </summary>
    public partial class CDtReceiveFolderSettingDialog : Common.CDtDialogBase
    {
        /// <summary>New folder path</summary>
        public string NewFolderPath
        {
            // Stays empty until OK gets past the circulation step; it is set there even when
            // circulation fails, because that branch still ends with an OK close.
            get
            {
                return m_newFolderPath;
            }
        }
        #region Defined

        /// <summary>Logic view model</summary>
        private CDtLogicViewModel m_logicVM;

        /// <summary>Old Hot folder path</summary>
        private string m_oldFolderPath = string.Empty;

        /// <summary>New Hot folder path</summary>
        private string m_newFolderPath = string.Empty;

        #endregion
        #region Create/Destroy

        /// <summary>
        /// Initializes a new instance of the CDtReceiveFolderSettingDialog class.
        /// </summary>
        /// <param name="i_dialogData">A parameter to specify dialog data.</param>
        public CDtReceiveFolderSettingDialog(CDtDialogData i_dialogData)
            : base(i_dialogData)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Merged before InitializeComponent, so the shared resources are already in place
                // while the markup is loaded.
                this.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);
                this.InitializeComponent();

                // Get dialog data
                object[] receiveFolderSettingDialogObject = null;
                if (i_dialogData != null)
                {
#pragma warning disable 618
                    receiveFolderSettingDialogObject = i_dialogData.IndividualData as object[];
#pragma warning restore 618
                }
                if (receiveFolderSettingDialogObject != null)
                {
                    string oldFolderPath = receiveFolderSettingDialogObject[0] as string;
                    // If index 0 is null or not a string, m_oldFolderPath stays empty and both
                    // text boxes start blank, so every check for a new folder applies.
                    if (oldFolderPath != null)
                    {
                        m_oldFolderPath = oldFolderPath;
                    }
                    // May stay null, in which case checkFolderPath skips the cooperative-folder
                    // command check.
                    m_logicVM = receiveFolderSettingDialogObject[1] as CDtLogicViewModel;
                }

                if (!string.IsNullOrEmpty(this.m_oldFolderPath))
                {
                    // For example, an old path of C:\Work\Recv puts C:\Work in the path box and
                    // Recv in the folder name box.
                    this.m_pathTextBox.Text = Path.GetDirectoryName(this.m_oldFolderPath);
                    this.m_folderNameTextBox.Text = Path.GetFileName(this.m_oldFolderPath);
                }
            }
            catch (PathTooLongException ex)
            {
                // Only PathTooLongException is handled here; both boxes are cleared so the user
                // starts from empty input.
                CDtDefines.Logger.LogErrorException(ex);
                this.m_pathTextBox.Text = string.Empty;
                this.m_folderNameTextBox.Text = string.Empty;
            }
            finally
            {
                // Runs on every exit, including an unhandled exception, so the reference button
                // takes focus and the end is logged either way.
                this.m_referenceButton.Focus();
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion 

        #region Function

        /// <summary>
        /// Close BrowserDialog.
        /// </summary>
        public void CloseBrowserDialog()
        {
            // Close dialog.
            this.Close();
        }

        /// <summary>
        /// ReferenceButton Click Hnader.
        /// </summary>
        /// <param name="sender">A parameter to specify sender object</param>
        /// <param name="e">A parameter to specify args</param>
        private void referenceButtonClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Definition of the Dialog.
                CDtFormsFolderBrowserDialogInfo dialogInfo =
                    new CDtFormsFolderBrowserDialogInfo(m_pathTextBox.Text.Trim());

                System.Windows.Forms.DialogResult result;
                // The browser is shown through the shared helper instance, seeded with the trimmed
                // path box text as its starting folder.
                CDtFormsFolderBrowserDialogHelper dialogHelper = CDtFormsFolderBrowserDialogHelper.GetInstance();
                try
                {
                    result = dialogHelper.ShowDialog(dialogInfo);
                }
                catch (InvalidCastException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    // An InvalidCastException from the helper is logged and the path box keeps its
                    // current text.
                    return;
                }

                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    // Only the parent path is replaced; the folder name the user typed is kept.
                    m_pathTextBox.Text = dialogInfo.SelectedFolder;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// pathTextBox TextChanged Event.
        /// </summary>
        /// <param name="sender">Parameter to specity the sender object.</param>
        /// <param name="e">Parameter to specity the textchanged args.</param>
        private void pathTextBoxTextChangedHandler(object sender, TextChangedEventArgs e)
        {
            // OK is enabled only when the trimmed path is non-empty, the folder name is non-empty
            // and the path exists on disk; the name is not trimmed here, so a name of only spaces
            // enables OK and is rejected later by checkFolderPath. Directory.Exists runs on every
            // keystroke.
            if (!string.IsNullOrEmpty(m_pathTextBox.Text.Trim()) &&
                !string.IsNullOrEmpty(m_folderNameTextBox.Text) &&
                Directory.Exists(m_pathTextBox.Text.Trim()))
            {
                m_okButton.IsEnabled = true;
            }
            else
            {
                m_okButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// folderNameTextBox TextChanged Event.
        /// </summary>
        /// <param name="sender">Parameter to specity the sender object.</param>
        /// <param name="e">Parameter to specity the textchanged args.</param>
        private void folderNameTextBoxTextChangedHandler(object sender, TextChangedEventArgs e)
        {
            // Same rule as the path handler, so an edit to either box re-evaluates OK under
            // identical conditions.
            if (!string.IsNullOrEmpty(m_pathTextBox.Text.Trim()) &&
                !string.IsNullOrEmpty(m_folderNameTextBox.Text) &&
                Directory.Exists(m_pathTextBox.Text.Trim()))
            {
                m_okButton.IsEnabled = true;
            }
            else
            {
                m_okButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// okButton Click Event.
        /// </summary>
        /// <param name="sender">Parameter to specity the sender object.</param>
        /// <param name="e">Parameter to specity the clicking args.</param>
        private void okButtonClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Result setup
                Result = DtBrowserDialogResult.OK;
                // Result is set to OK before any check; the early Cancel returns below leave it
                // that way while the window stays open.
                CDtResultData temporaryResultData = new CDtResultData();
                string hotFolderPath = string.Empty;
                try
                {
                    // The separator is appended before GetFullPath and the trimmed name after it;
                    // for example, path C:\Work and name " Recv " give C:\Work\Recv. A relative
                    // path is resolved against the current directory.
                    hotFolderPath = Path.GetFullPath(this.m_pathTextBox.Text.Trim() + Path.DirectorySeparatorChar) + m_folderNameTextBox.Text.Trim();
                }
                catch (ArgumentException ex)
                {
                    // Each caught exception leaves hotFolderPath as an empty string, and
                    // validation still runs on it; once the earlier checks pass, creating an empty
                    // path raises ArgumentException inside checkFolderPath and is reported as a
                    // Cancel.
                    CDtDefines.Logger.LogErrorException(ex);
                }
                catch (PathTooLongException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                catch (NotSupportedException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                catch (System.Security.SecurityException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }

                //Checking HotFolder path.
                temporaryResultData = checkFolderPath(hotFolderPath);

                if (!temporaryResultData.Result.Equals(DtResultType.Success))
                {
                    //Show Caution Message
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this, temporaryResultData.ErrorMessageData);
                    // Cancel returns without closing, so the user can correct the entry and press
                    // OK again.
                    if (temporaryResultData.Result.Equals(DtResultType.Cancel))
                    {
                        return;
                    }
                    else if (temporaryResultData.Result.Equals(DtResultType.Error))
                    {
                        Result = DtBrowserDialogResult.Error;
                        Close();
                        return;
                    }
                    
                }

                // Checking icon of Hot Folder can change.
                if (!m_oldFolderPath.Equals(hotFolderPath, StringComparison.OrdinalIgnoreCase))
                {
                    // Runs only when the folder actually changes; reselecting the old path, in any
                    // letter case, skips the icon check.
                    temporaryResultData = CDtHotFolderConstants.CanChangeHotFolderIcon(
                        this,
                        hotFolderPath,
                        DtChangeType.None);
                    if (temporaryResultData.Result.Equals(DtResultType.Error))
                    {
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this, temporaryResultData.ErrorMessageData);
                        // An Error shows its message and keeps the dialog open, unlike the Error
                        // after PresetHotFolder, which closes it.
                        return;
                    }
                    else if (temporaryResultData.Result.Equals(DtResultType.Cancel))
                    {
                        // Cancel returns without a message of its own and leaves the dialog open.
                        return;
                    }
                }

                //Set Tray Receive icon.
                temporaryResultData = CDtHotFolderConstants.PresetHotFolder(hotFolderPath, m_oldFolderPath, DtHotFolderType.WorkingFolder);
                // PresetHotFolder receives both the new and the old path as a WorkingFolder; an
                // Error from it ends the dialog with an Error result instead of letting the user
                // retry.
                if (temporaryResultData.Result.Equals(DtResultType.Error))
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this, temporaryResultData.ErrorMessageData);
                    Result = DtBrowserDialogResult.Error;
                    Close();
                    return;
                }
                // Set circulation.
                bool circulationResult = CDtHotFolderConstants.WriteWorkingFolderHF(
                    hotFolderPath,
                    CDtHotFolderConstants.ELEMENT_CIRCULAR_HF);

                // Set new folder path.
                m_newFolderPath = hotFolderPath;

                // Circulation failed.
                if (circulationResult == false)
                {
                    // A failed circulation write shows the message built here, then restores the
                    // desktop.ini backup and carries on to PostsetHotFolder and an OK close.
                    CDtMessageData messageData = CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_BRW_0001",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("014"));
                    temporaryResultData.Result = DtResultType.Error;
                    temporaryResultData.ErrorType = DtResultErrorType.Error;
                    temporaryResultData.ErrorMessageData = messageData;
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this, temporaryResultData.ErrorMessageData);
                    if (temporaryResultData.Result.Equals(DtResultType.Cancel))
                    {
                        return;
                    }
                    // Copy desktop.ini backup.
                    CDtHotFolderConstants.CopyBackUpDesktopIni(hotFolderPath, false);
                }

                // Runs whether or not circulation succeeded; its result is stored but the dialog
                // closes with OK after it.
                temporaryResultData = CDtHotFolderConstants.PostsetHotFolder(hotFolderPath);

                Result = DtBrowserDialogResult.OK;
                // DialogResult true is what ShowDialog returns to the caller, alongside the Result
                // property set just above.
                this.DialogResult = true;
                //// Close DialogWindow.
                this.Close();
            }
            finally
            {
                // Runs on every return path above, so each early exit is logged as well.
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Cancel Button Click Event.
        /// </summary>
        /// <param name="sender">Parameter to specity the sender object.</param>
        /// <param name="e">Parameter to specity the clicking args.</param>
        private void cancelButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // Do not do validation.
            // Result setup.
            Result = DtBrowserDialogResult.Cancel;

            // Close dialog.
            Close();
        }

        /// <summary>
        /// Parameter checks the path.
        /// </summary>
        private CDtResultData checkFolderPath(string i_checkFolderPath)
        {
            // Checks run in a fixed order and stop at the first failure: parent exists, parent
            // shared, cooperative-folder command, folder name present, folder name characters,
            // folder creation, then rights checks. Each failure is returned as Cancel with its
            // message data.
            CDtResultData temporaryResultData = new CDtResultData();

            // Checking a folder.
            string pathTextBoxString = m_pathTextBox.Text.Trim();        // Path
            // The parent is read from the path text box, not from the argument, so this method
            // must run while the boxes still hold the values the path was built from.
            if (!Directory.Exists(pathTextBoxString))
            {
                CDtMessageData errorWarningMessageData =
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0041", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                temporaryResultData.Result = DtResultType.Cancel;
                temporaryResultData.ErrorType = DtResultErrorType.Error;
                temporaryResultData.ErrorMessageData = errorWarningMessageData;
                return temporaryResultData;
            }
            // Checking share permission.
            if (!CDtAccessRightsDialogConstants.IsShareFolder(pathTextBoxString, false))
            {
                CDtMessageData errorWarningMessageData =
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0032", CDtBrowserErrorCodeManager.Instance.GetProperty("002"));
                temporaryResultData.Result = DtResultType.Cancel;
                temporaryResultData.ErrorType = DtResultErrorType.Error;
                temporaryResultData.ErrorMessageData = errorWarningMessageData;
                return temporaryResultData;
            }

            // Skipped entirely when the dialog data carried no logic view model.
            if (m_logicVM != null)
            {
                // Checking can use shared folder by each users.
                CDtCommandParameter<object> checkingParameter = new CDtCommandParameter<object>(
                    DtCommandId.CooperativeFolder_ChkDir,
                    i_checkFolderPath);
                // The CooperativeFolder controller receives the full target path with the ChkDir
                // command id; only an Invalid result rejects it, and any other result passes.
                if (
                    m_logicVM.OutputBarManager.Controller.ExecuteCommand(
                        "CooperativeFolder",
                        checkingParameter)
                    == DtOutputExecuteCommandResult.Invalid)
                {
                    CDtMessageData errorWarningMessageData =
                        CDtBrowserMessageBoxHelper.GetMessageData("MG_HFM_0021", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
                    temporaryResultData.Result = DtResultType.Cancel;
                    temporaryResultData.ErrorType = DtResultErrorType.Error;
                    temporaryResultData.ErrorMessageData = errorWarningMessageData;
                    return temporaryResultData;
                }
            }

            string folderNameString = m_folderNameTextBox.Text.Trim();   // Folder name
            // Trimmed here, so a name made only of spaces, which the TextChanged rule lets
            // through, is rejected at this point.
            if (string.IsNullOrEmpty(folderNameString))
            {
                CDtMessageData errorWarningMessageData =
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_HFM_0025", CDtBrowserErrorCodeManager.Instance.GetProperty("010"));
                temporaryResultData.Result = DtResultType.Cancel;
                temporaryResultData.ErrorType = DtResultErrorType.Error;
                temporaryResultData.ErrorMessageData = errorWarningMessageData;
                return temporaryResultData;
            }
            if (CDtBrowserCheckUtility.ContainsInvalidFileNameChar(folderNameString))
            {
                // The message lists the characters that are not allowed, joined with spaces, so
                // the user can see which ones to remove.
                string joinWithWhiteSpaceString = CDtBrowserCheckUtility.JoinInvalidFileNameCharsWithWhiteSpace();
                CDtMessageData errorWarningMessageData =
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_HFM_0024", joinWithWhiteSpaceString, CDtBrowserErrorCodeManager.Instance.GetProperty("012"));
                temporaryResultData.Result = DtResultType.Cancel;
                temporaryResultData.ErrorType = DtResultErrorType.Error;
                temporaryResultData.ErrorMessageData = errorWarningMessageData;
                return temporaryResultData;
            }

            // Records whether this call created the folder; only a folder created here is removed
            // when a later check fails, so an existing folder is never deleted.
            bool createDirectory = false;
            // Checking an existence of folder.
            if (!Directory.Exists(i_checkFolderPath))
            {
                // Every creation failure uses message MG_SND_0042 with a different error code
                // property per exception type, which tells the causes apart in the message.
                try
                {
                    // Create a hot folder
                    Directory.CreateDirectory(i_checkFolderPath);
                    createDirectory = true;
                }
                catch (ArgumentException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    CDtMessageData errorWarningMessageData =
                        CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0042", CDtBrowserErrorCodeManager.Instance.GetProperty("004"));
                    temporaryResultData.Result = DtResultType.Cancel;
                    temporaryResultData.ErrorType = DtResultErrorType.Error;
                    temporaryResultData.ErrorMessageData = errorWarningMessageData;
                    return temporaryResultData;
                }
                catch (IOException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    CDtMessageData errorWarningMessageData =
                        CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0042", CDtBrowserErrorCodeManager.Instance.GetProperty("005"));
                    temporaryResultData.Result = DtResultType.Cancel;
                    temporaryResultData.ErrorType = DtResultErrorType.Error;
                    temporaryResultData.ErrorMessageData = errorWarningMessageData;
                    return temporaryResultData;
                }
                catch (NotSupportedException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    CDtMessageData errorWarningMessageData =
                        CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0042", CDtBrowserErrorCodeManager.Instance.GetProperty("006"));
                    temporaryResultData.Result = DtResultType.Cancel;
                    temporaryResultData.ErrorType = DtResultErrorType.Error;
                    temporaryResultData.ErrorMessageData = errorWarningMessageData;
                    return temporaryResultData;
                }
                catch (UnauthorizedAccessException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    CDtMessageData errorWarningMessageData =
                        CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0042", CDtBrowserErrorCodeManager.Instance.GetProperty("007"));
                    temporaryResultData.Result = DtResultType.Cancel;
                    temporaryResultData.ErrorType = DtResultErrorType.Error;
                    temporaryResultData.ErrorMessageData = errorWarningMessageData;
                    return temporaryResultData;
                }
            }

            // Checking an authority of receive folder.
            if (!m_oldFolderPath.Equals(i_checkFolderPath, StringComparison.OrdinalIgnoreCase))
            {
                // Checking Hot Folder length.
                temporaryResultData = CDtAccessRightsConstants.CheckHotFolderLength(i_checkFolderPath);
                // The length, rights and restriction checks run against the folder as it now
                // exists on disk. An Error from any of them removes a folder created above and is
                // turned into Cancel, keeping the helper's message data, so the caller shows that
                // message and leaves the dialog open.
                if (temporaryResultData.Result.Equals(DtResultType.Error))
                {
                    if (createDirectory)
                    {
                        removeFolder(i_checkFolderPath);
                    }
                    temporaryResultData.Result = DtResultType.Cancel;

                    return temporaryResultData;
                }

                // Runs only after the length check passes.
                temporaryResultData = CDtAccessRightsDialogConstants.CheckHotFolderAccessRights(i_checkFolderPath);
                if (temporaryResultData.Result.Equals(DtResultType.Error))
                {
                    if (createDirectory)
                    {
                        removeFolder(i_checkFolderPath);
                    }
                    temporaryResultData.Result = DtResultType.Cancel;

                    return temporaryResultData;
                }


                // Runs last among the checks for a changed folder.
                temporaryResultData = CDtAccessRightsDialogConstants.CheckFolderRestrictEx(i_checkFolderPath);
                if (temporaryResultData.Result.Equals(DtResultType.Error))
                {
                    if (createDirectory)
                    {
                        removeFolder(i_checkFolderPath);
                    }
                    temporaryResultData.Result = DtResultType.Cancel;

                    return temporaryResultData;
                }
            }
            else
            {
                // Special check when hot folder is not change.
                temporaryResultData = CDtAccessRightsDialogConstants.CheckAccessAuthority(i_checkFolderPath);
                // When the folder is unchanged, CheckAccessAuthority is the only rights check;
                // length and restriction checks are skipped.
                if (DtResultType.Error.Equals(temporaryResultData.Result))
                {
                    if (createDirectory)
                    {
                        removeFolder(i_checkFolderPath);
                    }
                    temporaryResultData.Result = DtResultType.Cancel;
                    return temporaryResultData;
                }
            }

            // Only Result is overwritten; the other fields carry over from whichever rights check
            // ran last.
            temporaryResultData.Result = DtResultType.Success;
            return temporaryResultData;
        }

        /// <summary>
        /// removeFolder
        /// </summary>
        /// <param name="i_folderPath">Folder Path</param>
        private static void removeFolder(string i_folderPath)
        {
            try
            {
                CDtDefines.Logger.LogComment(15u, "DeleteFolder : {0} at {1}", i_folderPath, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Directory.Delete without recursion fails on a folder that is no longer empty;
                // such failures are logged and swallowed, leaving the folder in place while the
                // caller still returns its Cancel result.
                Directory.Delete(i_folderPath);
            }
            catch (ArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            catch (IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
        }
        #endregion
    }
}
