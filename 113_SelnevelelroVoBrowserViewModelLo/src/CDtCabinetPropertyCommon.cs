/*
 * Fetches item properties in the background for the folder or category selected in the navigation
 * pane and refreshes the property pane when they arrive. It also builds annotation property lists
 * and file names derived from an item's summary. GetItemAllProperties checks its arguments and
 * turns errors into failure data on the result. It then calls getItemAllProperties, which sorts
 * the cached file list and queues one CDtPropertyAcquireData per item on the view model's
 * PropertyAcquireManager. Each request carries getSummaryPropertyData for categories or
 * getItemPropertyData otherwise; these update the item's wrapper, set its completion flag and,
 * once every shown item is complete, return a follow-up request whose callback is
 * updatePropertyPane. The completion flags are the shared state: they are cleared before queueing
 * and set by the callbacks, and both the callbacks and updatePropertyPane read them to decide when
 * to refresh.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Collections;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// Class to get the property of one item
    /// </summary>
    public static class CDtCabinetPropertyCommon
    {
        /// <summary>
        /// Perform all item acquisition processing.
        /// </summary>
        /// <param name="i_logicViewModel">The logic view model information</param>
        /// <param name="i_cabinet">The cabinet data</param>
        /// <param name="i_navigationPaneTreeItem">Select the data in the navigation pane.</param>
        /// <param name="i_worker">The background worker</param>
        /// <param name="io_resultData">The received data</param>
        /// <param name="i_isBeforeSearchExecuting">Is search executing now.</param>
        public static void GetItemAllProperties(
            CDtLogicViewModel i_logicViewModel, IDtViewItemInfo i_cabinet, CDtTreeItemViewModel i_navigationPaneTreeItem, CDtCabinetBusinessWorkerBase i_worker, CDtResultData io_resultData, bool i_isBeforeSearchExecuting)
        {
            // Failures below are caught here so that the result data, not an exception, tells the
            // caller what went wrong; the finally block logs the end of the call on every path,
            // including the early returns.
            try
            {
                // A null argument is handed to ValidateArgument, whose return value replaces the
                // parameter; i_logicViewModel is not checked this way but is tested after the
                // cancellation check instead.
                if (i_cabinet == null)
                {
                    i_cabinet = CDtBrowserUtility.ValidateArgument<IDtViewItemInfo>(i_cabinet, "i_cabinet");
                }

                if (i_navigationPaneTreeItem == null)
                {
                    i_navigationPaneTreeItem = CDtBrowserUtility.ValidateArgument<CDtTreeItemViewModel>(i_navigationPaneTreeItem, "i_navigationPaneTreeItem");
                }

                if (i_worker == null)
                {
                    i_worker = CDtBrowserUtility.ValidateArgument<CDtCabinetBusinessWorkerBase>(i_worker, "i_worker");
                }

                if (io_resultData == null)
                {
                    io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
                }

                // Logging reads ViewItem.Address of the tree item, so this must come after the
                // tree item check.
                CDtDefines.Logger.LogFunctionStart("CDtCabinetPropertyCommon." + CIwLogger.GetMethodName("GetItemAllProperties"), "Location={0}", i_navigationPaneTreeItem.ViewItem.Address);

                ////Processing is cancelled if cancellation is required.
                if (i_worker.CancellationPending)
                {
                    return;
                }

                // A missing view model ends the call quietly: no request is queued and
                // io_resultData keeps whatever it held, since there is no PropertyAcquireManager
                // to queue on.
                if (i_logicViewModel == null)
                {
                    return;
                }

                // This only queues requests; the properties are fetched later by the callbacks, so
                // a normal return means work was scheduled, not finished.
                getItemAllProperties(i_logicViewModel, i_cabinet, i_navigationPaneTreeItem, i_worker, i_isBeforeSearchExecuting);
            }
            catch (CDtItemNotFoundException ex)
            {
                // Not-found, unauthorized and credential errors are handled alike: the result is
                // marked Failure and a message is built whose ID
                // GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003 picks from the cabinet
                // and exception, with the exception's return code mapped through
                // CDtBrowserErrorCodeManager as its argument.
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorMessageData =
                CDtMessageDataCommon.CreateBrowserMessageData(
                ex,
                CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(i_cabinet, ex),
                new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode) });
            }
            catch (CDtUnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorMessageData =
                CDtMessageDataCommon.CreateBrowserMessageData(
                ex,
                CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(i_cabinet, ex),
                new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode) });
            }
            catch (CDtCredentialException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorMessageData =
                CDtMessageDataCommon.CreateBrowserMessageData(
                ex,
                CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(i_cabinet, ex),
                new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode) });
            }
            catch (CIwException ex)
            {
                // Other CIwException errors are passed with the result data and cabinet to
                // SetScenarioCommonErrorMessage to set the message.
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Failure;
                CDtMessageDataCommon.SetScenarioCommonErrorMessage(ex, io_resultData, i_cabinet);
            }
            catch (IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Failure;
                // I/O errors always use message MG_FLV_0045 with the fixed error code "201", not a
                // code taken from the exception.
                io_resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0045", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("201") });
            }
            catch (InvalidOperationException ex)
            {
                // InvalidOperationException is only logged: Result is not set to Failure here, so
                // callers see whatever io_resultData held before.
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtCabinetPropertyCommon." + CIwLogger.GetMethodName("GetItemAllProperties"));
            }
        }

        /// <summary>
        /// Obtain attribute information: Process main action
        /// </summary>
        /// <param name="i_logicViewModel">The logic view model information</param>
        /// <param name="i_cabinet">The cabinet data</param>
        /// <param name="i_navigationPaneTreeItem">Select the data in the navigation pane.</param>
        /// <param name="i_worker">The background worker</param>
        /// <param name="i_isBeforeSearchExecuting">Is search executing now.</param>
        private static void getItemAllProperties(CDtLogicViewModel i_logicViewModel, IDtViewItemInfo i_cabinet, CDtTreeItemViewModel i_navigationPaneTreeItem, CDtCabinetBusinessWorkerBase i_worker, bool i_isBeforeSearchExecuting)
        {
            // Nothing is queued while a search is about to run; the whole method does nothing when
            // i_isBeforeSearchExecuting is true.
            if (!i_isBeforeSearchExecuting)
            {
                // The column configuration for this tree item supplies the sort key and direction
                // used to order the file list, and so the order in which requests are queued.
                CDtColumnConfig gridView =
                        i_logicViewModel.CabinetPlugInDataManager.CabinetGridViewManager.GetGridView(
                        i_navigationPaneTreeItem, i_logicViewModel);

                if (gridView == null)
                {
                    // Without a stored configuration, items are ordered by leaf name, ascending.
                    gridView = new CDtColumnConfig();
                    gridView.SortKey = "Selnevel.elroVo.FileLeafName";
                    gridView.IsAscend = true;
                }

                CDtListItemComparer comparer = new CDtListItemComparer();
                
                // IsAscend is nullable; a null value also means ascending.
                comparer.SetAscSort(gridView.IsAscend ?? true);
                comparer.SetSortKey(gridView.SortKey);
                comparer.SetParent(i_navigationPaneTreeItem.ViewItem);

                // The cached sub items are read with no filter and ordered by the comparer;
                // nothing is fetched from the cabinet at this point.
                var fileList = i_navigationPaneTreeItem.CacheItems.GetFilteredSubFolderFileInfos(null, comparer);
                // Category
                if (i_cabinet is CDtCategory)
                {
                    foreach (IDtViewItemInfo info in fileList)
                    {
                        CDtFileItemWrapper fileItemWrapper = info as CDtFileItemWrapper;

                        if (fileItemWrapper != null)
                        {
                            // The flag is cleared before queueing so that getSummaryPropertyData
                            // and updatePropertyPane treat this item as pending until its summary
                            // arrives.
                            fileItemWrapper.IsSummaryCompletedAcquisition = false;
                            // The request gets getSummaryPropertyData as its acquisition callback
                            // and no update callback; the update step comes from the request the
                            // callback returns.
                            CDtPropertyAcquireData gg = new CDtPropertyAcquireData(
                                i_cabinet,
                                info,
                                i_navigationPaneTreeItem,
                                getSummaryPropertyData,
                                null,
                                i_worker.CabinetPlugInDataManager);
                            i_logicViewModel.PropertyAcquireManager.PushRequestQueue(gg);
                        }
                    }

                    // Categories stop here, so items of a category get only summary requests from
                    // this method.
                    return;
                }

                foreach (IDtViewItemInfo info in fileList)
                {
                    // Any IDtItemWrapper gets an extended-property request, a wider test than the
                    // category branch, which only takes CDtFileItemWrapper.
                    if (info is IDtItemWrapper)
                    {
                        // Cleared for the same reason as the summary flag: getItemPropertyData and
                        // updatePropertyPane wait until every displayed item has it set again.
                        info.IsExtensionPropertyCompletedAcquisition = false;
                        CDtPropertyAcquireData gg = new CDtPropertyAcquireData(
                            i_cabinet,
                            info,
                            i_navigationPaneTreeItem,
                            getItemPropertyData,
                            null,
                            i_worker.CabinetPlugInDataManager);
                        i_logicViewModel.PropertyAcquireManager.PushRequestQueue(gg);
                    }
                }
            }
        }

        /// <summary>
        /// Create annotation property
        /// </summary>
        /// <param name="i_extensionProperties">Extended Property List</param>
        /// <param name="i_annotationTextList">An annotation character string list</param>
        /// <param name="i_hasAnnotation">Whether there is an annotation (true if there is an annotation, otherwise false)</param>
        /// <param name="i_totalPageNum">PageCount</param>
        /// <returns>Annotation property list</returns>
        [CLSCompliant(false)]

        public static IList<CDtItemProperty> CreateAnnotationProperties(
            IList<CDtItemProperty> i_extensionProperties, StringCollection i_annotationTextList, bool i_hasAnnotation, long i_totalPageNum)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtCabinetPropertyCommon." + CIwLogger.GetMethodName("CreateAnnotationProperties"));

                // The result starts empty and stays empty when i_extensionProperties is null or
                // holds none of the three annotation items.
                IList<CDtItemProperty> annotationProperties = new List<CDtItemProperty>();
                if (i_extensionProperties != null)
                {
                    CDtItemProperty annotationItemProperty = null;
                    CDtItemProperty hasAnnotationItemProperty = null;
                    CDtItemProperty totalPageItemProperty = null;
                    // Matching entries are taken through CloneExceptValue, and the clones, not the
                    // entries in i_extensionProperties, receive the values below.
                    foreach (CDtItemProperty itemProperty in i_extensionProperties)
                    {
                        if ("Selnevel.elroVo.Annotation".Equals(itemProperty.Item))
                        {
                            annotationItemProperty = itemProperty.CloneExceptValue();
                        }
                        else if ("Selnevel.elroVo.HasAnnotation".Equals(itemProperty.Item))
                        {
                            hasAnnotationItemProperty = itemProperty.CloneExceptValue();
                        }
                        else if ("Selnevel.elroVo.TotalPages".Equals(itemProperty.Item))
                        {
                            totalPageItemProperty = itemProperty.CloneExceptValue();
                        }

                        // Scanning stops once all three are found; until then, a later entry with
                        // the same Item name replaces the earlier clone.
                        if ((annotationItemProperty != null) &&
                            (hasAnnotationItemProperty != null) &&
                            (totalPageItemProperty != null))
                        {
                            break;
                        }
                    }

                    if (annotationItemProperty != null)
                    {
                        // The annotation lines are joined into one string, one line per entry.
                        annotationItemProperty.Value = ConvertAnnotationStrings(i_annotationTextList);
                        annotationProperties.Add(annotationItemProperty);
                    }

                    if (hasAnnotationItemProperty != null)
                    {
                        hasAnnotationItemProperty.Value = i_hasAnnotation;
                        annotationProperties.Add(hasAnnotationItemProperty);
                    }

                    // A negative page count leaves TotalPages out, while zero is still added; e.g.
                    // with all three definitions present and i_totalPageNum = -1 the list holds
                    // only Annotation and HasAnnotation.
                    if ((totalPageItemProperty != null) && (i_totalPageNum >= 0))
                    {
                        totalPageItemProperty.Value = i_totalPageNum;
                        annotationProperties.Add(totalPageItemProperty);
                    }
                }

                CDtDefines.Logger.LogComment(1, "Annotation Properties Count:{0} at {1}", annotationProperties.Count, "CDtCabinetPropertyCommon." + CIwLogger.GetMethodName("CreateAnnotationProperties"));

                return annotationProperties;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtCabinetPropertyCommon." + CIwLogger.GetMethodName("CreateAnnotationProperties"));
            }
        }

        /// <summary>
        /// Creates a summary file name.
        /// </summary>
        /// <param name="i_cabinet">Cabinet</param>
        /// <param name="i_fileItemWrapper">Target FileItemWrapper</param>
        /// <returns>Summary item file name</returns>
        public static string CreateSummaryFileLeafName(
            CDtCabinet i_cabinet,
            CDtFileItemWrapper i_fileItemWrapper)
        {
            // A fixed subfolder of the file cache folder is used as the target, so the path-length
            // check below is made against that path.
            string folderPath = Path.Combine(CDtFileCacheManager.CacheFolderPath, "999999999");
            return CreateSummaryFileLeafName(i_cabinet, i_fileItemWrapper, folderPath);
        }

        /// <summary>
        /// Creates a summary file name.
        /// </summary>
        /// <param name="i_cabinet">Cabinet</param>
        /// <param name="i_fileItemWrapper">Target FileItemWrapper</param>
        /// <param name="i_targetFolderPath">Destination directory path</param>
        /// <returns>Summary item file name</returns>
        public static string CreateSummaryFileLeafName(
            CDtCabinet i_cabinet,
            CDtFileItemWrapper i_fileItemWrapper,
            string i_targetFolderPath)
        {
            // Both objects are required; i_targetFolderPath may be null or empty, which skips the
            // path-length check.
            if (i_cabinet == null)
            {
                throw new ArgumentNullException("i_cabinet");
            }

            if (i_fileItemWrapper == null)
            {
                throw new ArgumentNullException("i_fileItemWrapper");
            }

            CDtFileItemWrapper fileItemWrapper = i_fileItemWrapper;

            // The cabinet is queried only when the summary has not been fetched yet or the wrapper
            // is a search result; otherwise the wrapper's current Summary is used as it is.
            if (!i_fileItemWrapper.IsSummaryCompletedAcquisition || i_fileItemWrapper.IsSearchResult)
            {
                CDtItem item = i_cabinet.GetItem(i_cabinet.ExtensionProperties, null, i_fileItemWrapper.Item);
                if (!i_fileItemWrapper.IsSummaryCompletedAcquisition)
                {
                    // Fetching here also fills the wrapper passed in and marks it complete, so
                    // later calls and the pane checks see its summary as done.
                    i_fileItemWrapper.UpdateSummary(item);
                    i_fileItemWrapper.IsSummaryCompletedAcquisition = true;
                }

                if (i_fileItemWrapper.IsSearchResult)
                {
                    // For a search result the name is built from a new wrapper created from the
                    // fetched item, so that wrapper's Summary, ID and FileExtension are used; the
                    // caller's wrapper is not replaced.
                    fileItemWrapper = CDtFileItemWrapper.CreateInstance(item as CDtFileItem, i_fileItemWrapper.ThumbnailsRequest, i_cabinet, false);
                }
            }

            string fileLeafName = fileItemWrapper.Summary;

            // An empty summary falls back to the item ID; a summary longer than the cabinet's
            // SummaryMaxLength is shortened with RemoveOverLength.
            if (string.IsNullOrEmpty(fileLeafName))
            {
                fileLeafName = fileItemWrapper.ID;
            }
            else if (fileLeafName.Length > i_cabinet.CabinetCapability.SummaryMaxLength)
            {
                fileLeafName = CDtBrowserConvertUtility.RemoveOverLength(fileLeafName, i_cabinet.CabinetCapability.SummaryMaxLength);
            }

            // Characters that cannot be specified as file names are removed.
            fileLeafName = CDtReplaceStringUtility.ReplaceRestrictData(fileLeafName);

            // The extension is appended with a dot, e.g. summary "Report" and extension "pdf" give
            // "Report.pdf".
            string fullFileLeafName = fileLeafName + "." + fileItemWrapper.FileExtension;

            if (!string.IsNullOrEmpty(i_targetFolderPath))
            {
                string fullFilePath = Path.Combine(i_targetFolderPath, fullFileLeafName);
                // GetFullPath is used only to detect a path that is too long; its result is not
                // returned.
                try
                {
                    fullFilePath = Path.GetFullPath(fullFilePath);
                }
                catch (PathTooLongException)
                {
                    // A folder path of 248 characters or more leaves no room to shorten the leaf
                    // name, so the exception is rethrown.
                    if (i_targetFolderPath.Length >= 248)
                    {
                        throw;
                    }

                    string tmpBasePath = Path.Combine(i_targetFolderPath, fileLeafName);
                    int tmpBasePathLastDelimiterIndex = tmpBasePath.LastIndexOf(Path.DirectorySeparatorChar);
                    // The folder-plus-leaf path is shortened so that it, a dot and the extension
                    // fit in 258 characters; with extension "pdf" the limit passed is 258 - 4 =
                    // 254.
                    string fullBasePath = CDtBrowserConvertUtility.RemoveOverLength(tmpBasePath, 258 - (fileItemWrapper.FileExtension.Length + 1));
                    int delimiterIndex = fullBasePath.LastIndexOf(Path.DirectorySeparatorChar);
                    // If the shortening cut into the folder part, the last separator has moved and
                    // the name cannot be kept, so the exception is rethrown.
                    if (tmpBasePathLastDelimiterIndex != delimiterIndex)
                    {
                        throw;
                    }

                    fileLeafName = Path.GetFileName(fullBasePath);
                    // An empty leaf after shortening is rethrown too; otherwise the shortened leaf
                    // replaces the name.
                    if (fileLeafName.Length < 1)
                    {
                        throw;
                    }

                    fullFileLeafName = fileLeafName + "." + fileItemWrapper.FileExtension;
                }
            }

            // Only the leaf name with its extension is returned, never the folder path.
            return fullFileLeafName;
        }

        /// <summary>
        /// Acquisition thread request data acquisition
        /// </summary>
        /// <param name="i_data">Acquired data to request</param>
        /// <param name="i_logicViewModel">The logic view model information</param>
        /// <returns>Data to obtain next time</returns>
        private static object getItemPropertyData(CDtPropertyAcquireData i_data, CDtLogicViewModel i_logicViewModel)
        {
            try
            {
                CDtDefines.Logger.LogComment(1, "i_data.TargetItemInfo :{0} at {1}", i_data.TargetItemInfo != null ? i_data.TargetItemInfo.Address : string.Empty, "CDtCabinetPropertyCommon." + CIwLogger.GetMethodName("getItemPropertyData"));

                // Returning null ends the request chain for this item without a pane refresh, and
                // its completion flag stays false.
                CDtCabinet cabinet = i_data.RootItemInfo as CDtCabinet;
                if ((cabinet == null) || !cabinet.IsConnected)
                {
                    ////If it becomes "Connection" state during acquisition, the property is not updated.
                    return null;
                }

                IDtItemWrapper wrapper = i_data.TargetItemInfo as IDtItemWrapper;
                if (wrapper == null)
                {
                    return null;
                }

                // Get extended properties.
                CDtItem item = CDtCommonDataUtility.CreateItem(wrapper.Item.Location);
                // A fresh item holding only the location and file type of the wrapped item is
                // passed to GetItem, rather than the wrapped item itself.
                item.FileType = wrapper.Item.FileType;
                // The cabinet's DisableAnnotationProperties list selects which properties are
                // fetched.
                CDtItem newItem = cabinet.GetItem(
                    cabinet.DisableAnnotationProperties,
                    null,
                    item);
                wrapper.UpdateExtendProperties(newItem);
                // Marked complete before the pane check so that this item itself counts as done in
                // the loop below.
                i_data.TargetItemInfo.IsExtensionPropertyCompletedAcquisition = true;

                // Determines whether information acquired by that request is currently displayed on the property pane
                bool isSelectedItem = false;
                // The update request is returned only when the target is among the items shown in
                // the property pane and every shown item has completed. Example: with A and B
                // shown, A finishing first returns null because B is pending; when B finishes both
                // are complete and B matches, so the refresh is requested then.
                if ((i_logicViewModel != null) && (i_logicViewModel.Agent.Browser.Status.PropertyPaneData != null) &&
                (i_logicViewModel.Agent.Browser.Status.PropertyPaneData.PropertyDisplayViewItemInfoList != null))
                {
                    foreach (IDtViewItemInfo itemInfo in i_logicViewModel.Agent.Browser.Status.PropertyPaneData.PropertyDisplayViewItemInfoList)
                    {
                        // Addresses are compared ignoring case.
                        if (((IDtLocationData)itemInfo).EqualsLocation(i_data.TargetItemInfo.Address, StringComparison.OrdinalIgnoreCase))
                        {
                            isSelectedItem = true;
                        }

                        if (!itemInfo.IsExtensionPropertyCompletedAcquisition)
                        {
                            isSelectedItem = false;
                            break;
                        }
                    }
                }

                if (!isSelectedItem)
                {
                    return null;
                }

                // The follow-up request has no acquisition callback and updatePropertyPane as its
                // update callback, and passes on the same cabinet, item, directory and plug-in
                // manager.
                return new CDtPropertyAcquireData(
                    cabinet,
                    i_data.TargetItemInfo,
                    i_data.SelectedDirectoryItem,
                    null,
                    updatePropertyPane,
                    i_data.PlugInDataManager);
            }
            catch (CIwException iwEx)
            {
                CDtDefines.Logger.LogErrorException(iwEx);

                // A vanished item is still marked complete and yields an update request without
                // the pane check, so the shown items are not left waiting on it; any other
                // CIwException returns null and leaves the flag false. Exceptions of other types
                // are not caught here.
                if (iwEx is CDtItemNotFoundException)
                {
                    CDtCabinet cabinet = i_data.RootItemInfo as CDtCabinet;
                    IDtViewItemInfo itemInfo = i_data.TargetItemInfo;
                    if (itemInfo != null)
                    {
                        itemInfo.IsExtensionPropertyCompletedAcquisition = true;
                        return new CDtPropertyAcquireData(
                            cabinet,
                            itemInfo,
                            i_data.SelectedDirectoryItem,
                            null,
                            updatePropertyPane,
                            i_data.PlugInDataManager);
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Acquisition thread request data acquisition
        /// </summary>
        /// <param name="i_data">Acquired data to request</param>
        /// <param name="i_logicViewModel">The logic view model information</param>
        /// <returns>Data to obtain next time</returns>
        private static object getSummaryPropertyData(CDtPropertyAcquireData i_data, CDtLogicViewModel i_logicViewModel)
        {
            try
            {
                CDtDefines.Logger.LogComment(1, "i_data.TargetItemInfo :{0} at {1}", i_data.TargetItemInfo != null ? i_data.TargetItemInfo.Address : string.Empty, "CDtCabinetPropertyCommon." + CIwLogger.GetMethodName("getSummaryPropertyData"));

                CDtCabinet cabinet = i_data.RootItemInfo as CDtCabinet;
                if ((cabinet == null) || !cabinet.IsConnected)
                {
                    ////If it becomes "Connection" state during acquisition, the property is not updated.
                    return null;
                }

                // Only file wrappers carry a summary; any other item ends the chain with null.
                CDtFileItemWrapper wrapper = i_data.TargetItemInfo as CDtFileItemWrapper;
                if (wrapper == null)
                {
                    return null;
                }

                // Get extended properties.
                CDtFileItem item = CDtCommonDataUtility.CreateFileItem(wrapper.Address);
                // Unlike getItemPropertyData, a file item is built from the wrapper's Address and
                // fetched with the cabinet's ExtensionProperties list, and the result goes to
                // UpdateSummary.
                CDtItem newItem = cabinet.GetItem(
                    cabinet.ExtensionProperties,
                    null,
                    item);

                wrapper.UpdateSummary(newItem);
                wrapper.IsSummaryCompletedAcquisition = true;

                // Determines whether information acquired by that request is currently displayed on the property pane
                bool isSelectedItem = false;
                // This is the same pane check as in getItemPropertyData, but only shown
                // CDtFileItemWrapper entries with an unfinished summary block the refresh; other
                // shown items never do.
                if ((i_logicViewModel != null) && (i_logicViewModel.Agent.Browser.Status.PropertyPaneData != null) &&
                (i_logicViewModel.Agent.Browser.Status.PropertyPaneData.PropertyDisplayViewItemInfoList != null))
                {
                    foreach (IDtViewItemInfo itemInfo in i_logicViewModel.Agent.Browser.Status.PropertyPaneData.PropertyDisplayViewItemInfoList)
                    {
                        IDtLocationData locationData = (IDtLocationData)itemInfo;
                        if (locationData.EqualsLocation(i_data.TargetItemInfo.Address, StringComparison.OrdinalIgnoreCase))
                        {
                            isSelectedItem = true;
                        }

                        CDtFileItemWrapper wrapper2 = locationData as CDtFileItemWrapper;
                        if ((wrapper2 != null) && !wrapper2.IsSummaryCompletedAcquisition)
                        {
                            isSelectedItem = false;
                            break;
                        }
                    }
                }

                if (!isSelectedItem)
                {
                    return null;
                }

                return new CDtPropertyAcquireData(
                    cabinet,
                    i_data.TargetItemInfo,
                    i_data.SelectedDirectoryItem,
                    null,
                    updatePropertyPane,
                    i_data.PlugInDataManager);
            }
            catch (CIwException iwEx)
            {
                CDtDefines.Logger.LogErrorException(iwEx);

                if (iwEx is CDtItemNotFoundException)
                {
                    CDtCabinet cabinet = i_data.RootItemInfo as CDtCabinet;
                    CDtFileItemWrapper wrapper = i_data.TargetItemInfo as CDtFileItemWrapper;
                    if (wrapper != null)
                    {
                        // As with extended properties, a missing item counts as done and still
                        // triggers the pane update.
                        wrapper.IsSummaryCompletedAcquisition = true;
                        return new CDtPropertyAcquireData(
                            cabinet,
                            wrapper,
                            i_data.SelectedDirectoryItem,
                            null,
                            updatePropertyPane,
                            i_data.PlugInDataManager);
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Method to notify the need to change of the property pane display
        /// </summary>
        /// <param name="i_logicViewModel">The logic view model information</param>
        /// <param name="i_data">Acquired data to request</param>
        private static void updatePropertyPane(CDtLogicViewModel i_logicViewModel, CDtPropertyAcquireData i_data)
        {
            CDtDefines.Logger.LogComment(1, "i_data.TargetItemInfo :{0} at {1}", i_data.TargetItemInfo != null ? i_data.TargetItemInfo.Address : string.Empty, "CDtCabinetPropertyCommon." + CIwLogger.GetMethodName("updatePropertyPane"));

            if (i_logicViewModel == null)
            {
                return;
            }

            // Nothing is refreshed when no navigation node is selected.
            if (i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode != null)
            {
                // The plug-in manager must be a CDtCabinetPlugInDataManager, since its
                // PropertyItemsSelector performs the refresh.
                CDtCabinetPlugInDataManager plugInDataManager = i_data.PlugInDataManager as CDtCabinetPlugInDataManager;
                if (plugInDataManager == null)
                {
                    return;
                }

                // Determines whether information acquired by that request is currently displayed on the property pane
                bool isSelectedItem = false;
                // Summary requests of a category are judged by the summary flag of the selected
                // file wrappers, other requests by the extended-property flag of the selected items.
                bool isSummaryRequest = i_data.RootItemInfo is CDtCategory;
                // The check runs again, now against the items selected in the file list rather
                // than the property pane's list, so the refresh happens only if the target is
                // still selected and no selected item is pending.
                foreach (IDtViewItemInfo itemInfo in i_logicViewModel.Agent.Browser.Status.SelectedFileListItems)
                {
                    if (((IDtLocationData)itemInfo).EqualsLocation(i_data.TargetItemInfo.Address, StringComparison.OrdinalIgnoreCase))
                    {
                        isSelectedItem = true;
                    }

                    CDtFileItemWrapper summaryWrapper = itemInfo as CDtFileItemWrapper;
                    bool isPending = isSummaryRequest
                        ? ((summaryWrapper != null) && !summaryWrapper.IsSummaryCompletedAcquisition)
                        : !itemInfo.IsExtensionPropertyCompletedAcquisition;
                    if (isPending)
                    {
                        isSelectedItem = false;
                        break;
                    }
                }

                if (!isSelectedItem)
                {
                    return;
                }

                // Perform refresh if selected
                IList selectedList = i_logicViewModel.Agent.Browser.Status.SelectedFileListItems;
                // An empty selection, or the Settings pane being current, skips the refresh.
                if (selectedList != null && selectedList.Count != 0)
                {
                    if (!DtPaneType.Settings.Equals(i_logicViewModel.Agent.Browser.Status.CurrentPane))
                    {
                        plugInDataManager.PropertyItemsSelector.UpdatePropertyPaneData();
                    }
                }
            }
        }

        /// <summary>
        /// Convert the annotation and return a string.
        /// </summary>
        /// <param name="i_annotationTextList">An annotation character string list</param>
        /// <returns>Text after conversion</returns>
        public static string ConvertAnnotationStrings(StringCollection i_annotationTextList)
        {
            // Null gives an empty string, as does an empty collection.
            if (i_annotationTextList == null)
            {
                return string.Empty;
            }

            StringBuilder annotation = new StringBuilder();
            // Each entry is followed by a line break, including the last: {"a", "b"} gives "a", a
            // newline, "b", a newline.
            foreach (string data in i_annotationTextList)
            {
                annotation.AppendLine(data);
            }

            return annotation.ToString();
        }
    }
}
