/*
 * Renames a single document in a working folder by supplying the working-folder steps of the
 * CDtFileRenameCommand rename flow. NameCheck caches the selected item in m_workingFolderItem and
 * validates the edited name. CreateItemPropertyList turns NewName into a base-name property, plus
 * an extension property when the extension changed. MainUpdate writes those properties, and
 * UpdateItem reloads the item under its new path and notifies the monitor window.
 * CreateItemPropertyList, MainUpdate and UpdateItem all read m_workingFolderItem, which only
 * NameCheck and updateFileItem assign, so NameCheck has to run before them. Failures come back as
 * CDtResultData values, not exceptions.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// Document rename command class.
    /// </summary>
    [CLSCompliant(false)]
    [SuppressMessage("Microsoft.Usage", "CA2301")]
    public class CDtWorkingFolderItemRenameCommand : CDtFileRenameCommand
    {
        #region Public
        /// <summary>
        /// Initialize new instances of CDtWorkingFolderItemRenameCommand class.
        /// </summary>
        /// <param name="i_logicViewModel">Logical View Model</param> 
        /// <param name="i_commandParameter">Command Parameter</param> 
        /// <param name="i_navigationTreeItem">Navigation pane Item</param>
        /// <param name="i_viewItemInfo">First item selected from work space</param>
        public CDtWorkingFolderItemRenameCommand(CDtLogicViewModel i_logicViewModel,
                                CDtCommandParameter i_commandParameter,
                                CDtTreeItemViewModel i_navigationTreeItem,
                                IDtViewItemInfo i_viewItemInfo)
            : base(i_logicViewModel, i_commandParameter, i_navigationTreeItem, i_viewItemInfo)
        {
        }
        /// <summary>
        ///  Executes the file renameoperation and notifies that the 
        ///  command has been executed.
        /// </summary>
        public override void Execute()
        {
            // Wraps the base rename flow in start and end log entries; the finally block writes
            // the end entry even when base.Execute throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                base.Execute();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion Public

        #region Prihibited
        /// <summary>
        /// Performs file name checking.
        /// </summary>
        /// <returns>CDtResultData file name check result.</returns>
        protected override CDtResultData NameCheck()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // The as cast yields null when the selected item is not a CDtWorkingFolderItem,
                // and the Single lookup below then throws NullReferenceException.
                m_workingFolderItem = ViewItemInfo as CDtWorkingFolderItem;
                Collection<string> invalidVars = new Collection<string>();
                foreach (char invalidChar in Path.GetInvalidFileNameChars())
                {
                    invalidVars.Add(invalidChar.ToString());
                }
                // Single throws unless the item has exactly one FileExtension property.
                CDtItemProperty fileExtensionProperty = m_workingFolderItem.BasicProperties.Single(x => x.Item == "Selnevel.elroVo.FileExtension");
                // EditedNameCheck validates the edited name as a file against that extension
                // property. Its result is kept in ResultData, which the finally block also logs.
                ResultData = EditedNameCheck(DtItemType.FILE, fileExtensionProperty);

                // A non-success result whose detail is Failed is raised to Error. Any other
                // non-success result is returned exactly as EditedNameCheck set it.
                if (ResultData.Result.Equals(DtResultType.Success) == false)
                {
                    //Extension Change Fail
                    if (ResultData.DetailData.Equals(DtRenameResultType.Failed) == true)
                    {
                        ResultData.Result = DtResultType.Error;
                        ResultData.DetailData = DtRenameResultType.Failed;
                    }

                    return ResultData;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", ResultData.Result);
            }

            // On success the same ResultData is returned, and the command moves on to the later
            // steps.
            return ResultData;
        }

        /// <summary>
        ///  Creates FileProperty list to be renamed.
        /// </summary>
        protected override void CreateItemPropertyList()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // CloneExceptValue copies the Name property's definition without its value, so
                // only the new value is set. For NewName "report.pdf" the base name becomes
                // "report".
                CDtItemProperty baseName = m_workingFolderItem.BasicProperties.Single(x => x.Item == "Selnevel.elroVo.Name").CloneExceptValue();
                baseName.Value = Path.GetFileNameWithoutExtension(NewName);

                // In this method, after string truncate by Trim, The last character is not deleted 
                // since the case where it is the same as the character specified by Trim occurs
                if (NewName.EndsWith(".", StringComparison.OrdinalIgnoreCase))
                {
                    // Path.GetFileNameWithoutExtension drops a trailing dot ("draft." gives
                    // "draft"), so the dot is appended again to keep the name as typed.
                    baseName.Value = baseName.Value + ".";
                }

                this.Properties.Add(baseName);

                // The extension property is added only when the extension changed.
                // Path.GetExtension("memo.TXT") is ".TXT" and TrimStart leaves "TXT"; a NewName
                // ending in a dot gives an empty extension.
                if (IsExtensionChanged)
                {
                    CDtItemProperty fileExtension = m_workingFolderItem.BasicProperties.Single(x => x.Item == "Selnevel.elroVo.FileExtension").CloneExceptValue();
                    fileExtension.Value = Path.GetExtension(NewName).TrimStart('.');
                    this.Properties.Add(fileExtension);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", ResultData.Result);
            }
        }

        /// <summary>
        /// Executes Update operation.
        /// </summary>
        /// <returns>CDtResultData Update result</returns>
        protected override CDtResultData MainUpdate()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Writes the properties gathered by CreateItemPropertyList to the cached item.
                // Both branches return the same ResultData; the early return only skips straight
                // to the finally log.
                ResultData = UpdateWorkingFolderItemProperties(m_workingFolderItem, Properties);
                if (DtResultType.Success.Equals(ResultData.Result) == false)
                {
                    return ResultData;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", ResultData.Result);
            }
            return ResultData;
        }

        /// <summary>
        /// Executes Check-in.
        /// </summary>
        /// <returns>Empty CDtResultData </returns>
        protected override CDtResultData CheckIn()
        {
            // No check-in is done for working folder items; a new default result takes the place
            // of the base step.
            return new CDtResultData();
        }

        /// <summary>
        /// File update process
        /// </summary>
        /// <returns>CDtResultData File update result</returns>
        protected override CDtResultData UpdateItem()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Read before updateFileItem runs, because that method replaces
                // m_workingFolderItem with a reloaded item.
                string metaDataFilePath = m_workingFolderItem.MetaDataFilePath;

                ResultData = updateFileItem(m_workingFolderItem);

                // A non-success result skips the monitor update unless its detail is Failed; a
                // Failed detail still reaches the notification below.
                if (DtResultType.Success.Equals(ResultData.Result) == false)
                {
                    if (DtRenameResultType.Failed.Equals(ResultData.DetailData) == false)
                    {
                        return ResultData;
                    }
 
                 }

                // The monitor update receives, in this order, the metadata file path, the new name
                // and the old name.
                List<string> arg = new List<string>();
                arg.Add(metaDataFilePath);
                arg.Add(NewName);
                arg.Add(OldName);

                CDtMonitorTargetUpdate.UpdateMonitorWindowForWorkingFolder(this.LogicViewModel, arg, DtNewArrivalUpdateDataTypes.UpdateDocumentName);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", ResultData.Result);
            }
            return ResultData;
        }

        /// <summary>
        /// Executes computer update process.
        /// </summary>
        /// <returns>CDtResultData Computer update result</returns>
        protected override CDtResultData CompUpdate()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // This step only records the rename at log level 15 and returns ResultData as the
                // earlier steps left it.
                CDtDefines.Logger.LogComment(15, "WorkingFolderItemRename:{0} -> {1} at {2}", OldName, NewName, 
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", ResultData.Result);
            }

            return ResultData;
        }

        /// <summary>
        /// Execute Preview Download.
        /// </summary>
        protected override void PreviewDownload()
        {
            // The preview download for the main window is queued only when IsPreviewCancel is
            // true.
            if (IsPreviewCancel == true)
            {
                //Preview Download
                CDtCabinetCommandUtility.PushPreviewDownloadCommand(LogicViewModel, CommandParameter, DtPreviewWindow.MainWindow);
            }
        }

        /// <summary>
        /// File Update
        /// </summary>
        /// <param name="i_workingFolderItem">FileItem</param>
        /// <returns>CDtResultData File Update Result</returns>
        private CDtResultData updateFileItem(CDtWorkingFolderItem i_workingFolderItem)
        {
            CDtResultData resultData = new CDtResultData();

            try
            {
                string srcString = i_workingFolderItem.DocumentFilePath;
                // For DocumentFilePath C:\work\a.txt and NewName b.txt, the last separator is at
                // index 7, so Remove(8) keeps C:\work\ and the new path is C:\work\b.txt. With no
                // separator, LastIndexOf returns -1, Remove(0) keeps nothing, and the path is just
                // NewName.
                int index = srcString.LastIndexOf(Path.DirectorySeparatorChar.ToString(), StringComparison.OrdinalIgnoreCase);
                string newWorkingFolderPath = i_workingFolderItem.DocumentFilePath.Remove(index + 1) + this.NewName;

                // Builds an item with the same metadata path, transfer type, plug-in name and
                // relative path but the new document path, then loads it through GetItem. If this
                // throws, m_workingFolderItem is left untouched.
                CDtWorkingFolderItem newWorkingFolderItemInfo = CDtWorkingFolderIOHelper.GetItem(new CDtWorkingFolderItem(
                     i_workingFolderItem.MetaDataFilePath, newWorkingFolderPath, null, null, i_workingFolderItem.TransferType, i_workingFolderItem.PlugInName, i_workingFolderItem.DocumentFileRelativePath),
                     this.ThumbnailsRequest, false);

                newWorkingFolderItemInfo.ThumbnailsRequest = this.ThumbnailsRequest;

                // UpdateData copies the reloaded data into the existing object, so other holders
                // of that reference see the rename. The field then points at the reloaded object.
                m_workingFolderItem.UpdateData(newWorkingFolderItemInfo);
                m_workingFolderItem = newWorkingFolderItemInfo;
                return resultData;
            }
            catch (ArgumentException exception)
            {
                // Each handled exception is logged and mapped to an Error result with its own
                // message id and error code. Exceptions not listed here propagate to the caller.
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0019",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("201"));
                return resultData;
            }
            catch (UnauthorizedAccessException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0010",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("202"));
                return resultData;
            }
            catch (DirectoryNotFoundException exception)
            {
                // DirectoryNotFoundException and FileNotFoundException derive from IOException, so
                // they have to be caught before it. C# rejects a general catch placed ahead of a
                // more specific one.
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0041",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("203"));
                return resultData;
            }
            catch (FileNotFoundException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0041",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("204"));
                return resultData;
            }
            catch (IOException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0045",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("205"));
                return resultData;
            }
            catch (CDtMetaDataSyntaxErrorException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0019",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("211"));
                return resultData;
            }
            catch (CDtMetaDataSchemaValidationException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0019",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("212"));
                return resultData;
            }
        }
        #endregion Prohibited

        #region Attribute
        /// <summary>
        /// target file object 
        /// </summary>
        private CDtWorkingFolderItem m_workingFolderItem;
        #endregion Attribute
    }
}
