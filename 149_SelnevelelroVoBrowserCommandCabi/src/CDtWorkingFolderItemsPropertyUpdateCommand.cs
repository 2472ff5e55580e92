/*
 * Applies property changes to one or more working-folder documents through the steps of the
 * CDtFilesPropertyUpdateCommand flow. CreateItemPropertyList turns the requested changes into
 * Properties, splitting a FileLeafName change into a Name entry and, where editable, a
 * FileExtension entry. MainUpdate then writes Properties to each file item and reloads it. When a
 * Name entry is present, it also notifies the monitor window. The reload helper reports failure by
 * returning null and filling the caller's result object. Check-out does no work, and the computer
 * update step only logs each file and reports full progress.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Linq;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Browser.ViewModel.Logic;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// Document properties change command
    /// </summary>
    [CLSCompliant(false)]
    [SuppressMessage("Microsoft.Usage", "CA2301")]
    public class CDtWorkingFolderItemsPropertyUpdateCommand : CDtFilesPropertyUpdateCommand
    {
        #region Public
        /// <summary>
        /// Initialize new instances of CDtWorkingFolderItemsPropertyUpdateCommand class.
        /// </summary>
        /// <param name="i_logicViewModel">Logical View Model</param> 
        /// <param name="i_commandParameter">Command Parameter</param> 
        /// <param name="i_parentNavigationPaneDirectoryItem">Navigation pane Item</param>
        /// <param name="i_updatePropertiesList">Item of property value changed</param>
        /// <param name="i_viewItemInfoList">work space item list</param>
        public CDtWorkingFolderItemsPropertyUpdateCommand(CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter, 
            CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem, 
            IList<CDtItemProperty> i_updatePropertiesList, 
            IList<IDtViewItemInfo> i_viewItemInfoList)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationPaneDirectoryItem, i_updatePropertiesList, i_viewItemInfoList, false)
        { 
        }
        #endregion Public

        #region Prohibited
        /// <summary>
        /// Executes File Check-Out.
        /// </summary>
        /// <returns>Empty CDtResultData </returns>
        protected override CDtResultData FileCheckOut()
        {
            // Working folder items are not checked out; a new default result takes the place of
            // the base step.
            return new CDtResultData();
        }

        /// <summary>
        /// File Update
        /// </summary>
        /// <returns>CDtResultData Result of renaming files</returns>
        protected override CDtResultData MainUpdate()
        {
            // When ItemInfoList is empty or holds no file items, this default result is what gets
            // returned.
            CDtResultData resultData = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The foreach casts each entry to CDtWorkingFolderItem, so an entry of another
                // type throws InvalidCastException. Entries whose FileType is not FILE are
                // skipped.
                foreach (CDtWorkingFolderItem item in ItemInfoList)
                {
                    // The path and leaf name are captured before the item is reloaded; the leaf
                    // name is passed as the old name in the notification below.
                    string workingFolderItemPath = item.MetaDataFilePath;
                    string targetSourceFileName = item.FileLeafName;

                    if (item.FileType == DtItemType.FILE)
                    {
                        // The first failing item ends the loop, and items processed before it keep
                        // their new properties.
                        resultData = UpdateWorkingFolderItemProperties(item, this.Properties);
                        if (DtResultType.Success.Equals(resultData.Result) == false)
                        {
                            return resultData;
                        }

                        // A null return means the reload failed, and resultData already carries
                        // that error.
                        if (updateFileItemStatus(item, resultData) == null)
                        {
                            return resultData;
                        }

                        // A Name entry exists when a leaf-name change was requested or a Name
                        // entry was passed in directly. The match ignores case, and the break
                        // sends one notification per item, with the same NewName for every item.
                        foreach (var propertyItem in Properties)
                        {
                            if ("Selnevel.elroVo.Name".Equals(propertyItem.Item, StringComparison.OrdinalIgnoreCase))
                            {
                                List<string> arg = new List<string>();
                                arg.Add(workingFolderItemPath);
                                arg.Add(NewName);
                                arg.Add(targetSourceFileName);

                                CDtMonitorTargetUpdate.UpdateMonitorWindowForWorkingFolder(this.LogicViewModel, arg, DtNewArrivalUpdateDataTypes.UpdateDocumentName);
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", resultData.Result);
            }

            return resultData;
        }

        /// <summary>
        /// Update FileProperty List
        /// </summary>
        protected override void CreateItemPropertyList()
        {
            this.InitializeProperties();

            foreach (var updateProperty in UpdatePropertyList)
            {
                // A FileLeafName change is split into Name and FileExtension properties; this
                // match is case-sensitive, unlike the Name check in MainUpdate.
                if ("Selnevel.elroVo.FileLeafName".Equals(updateProperty.Item, StringComparison.Ordinal))
                {
                    // NewName is the value converted with the current culture; if several
                    // FileLeafName entries are present, the last one sets NewName.
                    NewName = Convert.ToString(updateProperty.Value, Thread.CurrentThread.CurrentCulture);

                    // Property definitions are cloned from the first item only, so ItemInfoList
                    // must be non-empty and its first entry a CDtWorkingFolderItem. Single throws
                    // unless exactly one Name property exists. For "plan.docx" the base name is
                    // "plan".
                    CDtItemProperty baseName = (ItemInfoList[0] as CDtWorkingFolderItem).BasicProperties.Single(x => x.Item == "Selnevel.elroVo.Name").CloneExceptValue();
                    baseName.Value = Path.GetFileNameWithoutExtension(NewName);

                    this.Properties.Add(baseName);

                    CDtItemProperty fileExtension = (ItemInfoList[0] as CDtWorkingFolderItem).BasicProperties.Single(x => x.Item == "Selnevel.elroVo.FileExtension").CloneExceptValue();
                    // The extension is added only when its definition is system-editable; for
                    // "plan.docx" the value becomes "docx".
                    if(fileExtension.IsSystemEditable)
                    {
                        fileExtension.Value = Path.GetExtension(NewName).TrimStart('.');
                        this.Properties.Add(fileExtension);
                    }
                }
                else
                {
                    updateProperty.CloneExceptValue().Value = updateProperty.Value;
                    // The incoming property object itself is added, so Properties and
                    // UpdatePropertyList share that object.
                    this.Properties.Add(updateProperty);
                }
            }
        }

        /// <summary>
        /// Execute Computer update.
        /// </summary>
        /// <returns>CDtResultData File Computer Result</returns>
        protected override CDtResultData CompUpdate()
        {
            CDtResultData resultData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Logs each file item's leaf name at level 15; items of other types are not
                // logged.
                foreach (CDtWorkingFolderItem item in ItemInfoList)
                {
                    if (item.FileType == DtItemType.FILE)
                    {
                CDtDefines.Logger.LogComment(15, "WorkingFolderItemsPropertyUpdate:{0} at {1}", item.FileLeafName, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
                }

                // Progress is reported as 100 once after the loop, whatever the item count; the
                // returned result is the new default one.
                Worker.ReportProgress(100);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", resultData.Result);
            }

            return resultData;
        }

        /// <summary>
        /// File Update
        /// </summary>
        /// <param name="i_workingFolderItem">FileItem</param>
        /// <param name="io_resultData">CDtResultData File Update Result</param>
        private CDtWorkingFolderItem updateFileItemStatus(CDtWorkingFolderItem i_workingFolderItem, CDtResultData io_resultData)
        {
            try
            {
                // Reloads the item through GetItem using its current paths. The reloaded data is
                // then copied into the caller's item and passed to
                // ViewItemInfoList.UpdateFileInfo.
                CDtWorkingFolderItem workingFolderItem = CDtWorkingFolderIOHelper.GetItem(i_workingFolderItem, this.ThumbnailsRequest, false);
                workingFolderItem.ThumbnailsRequest = this.ThumbnailsRequest;
                i_workingFolderItem.UpdateData(workingFolderItem);
                base.ViewItemInfoList.UpdateFileInfo(workingFolderItem);
                return workingFolderItem;

            }
            catch (ArgumentException exception)
            {
                // Each handled exception is logged and written into the caller's io_resultData as
                // an Error with its own message id and error code, and the failure is signalled by
                // returning null. Other exceptions propagate.
                CDtDefines.Logger.LogErrorException(exception);
                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0019",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("101"));
                return null;
            }
            catch (UnauthorizedAccessException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0010",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("102"));
                return null;
            }
            catch (DirectoryNotFoundException exception)
            {
                // DirectoryNotFoundException and FileNotFoundException derive from IOException, so
                // their handlers must come before the IOException handler.
                CDtDefines.Logger.LogErrorException(exception);
                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0041",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("103"));
                return null;
            }
            catch (FileNotFoundException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0041",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("104"));
                return null;
            }
            catch (IOException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0045",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("105"));
                return null;
            }
            catch (CDtMetaDataSyntaxErrorException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0019",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("111"));
                return null;
            }
            catch (CDtMetaDataSchemaValidationException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0019",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("112"));
                return null;
            }
        }
        #endregion Prihibited
    }
}
