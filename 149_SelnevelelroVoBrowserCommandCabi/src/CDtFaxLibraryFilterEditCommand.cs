/*
 * Edits a fax library filter selected in the navigation tree, doing the work on a background
 * worker. Execute attaches the DoWork and RunWorkerCompleted handlers and starts the worker. The
 * DoWork handler loads the full and available filter lists, validates the selected item and finds
 * its index. It then runs editFilter through LogicViewModel.Agent.Invoke instead of directly, and
 * on success saves the settings and reloads the item list. The completed handler either shows the
 * stored error or pushes the edited filter into the tree item. The fields m_allFilters,
 * m_availableFilters and m_editFilter carry state between these steps and are only filled once
 * DoWork has run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Browser.Dialog;
using System.Windows.Media;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// A class to manage item editing commands of FaxLibraryFilter.
    /// </summary>
    public class CDtFaxLibraryFilterEditCommand : CDtCommandBase
    {

        /// <summary>
        /// A delegate.
        /// </summary>
        /// <param name="i_currentItem">The item.</param>
        /// <param name="i_index">The index of the filter.</param>
        /// <param name="io_resultData">The result data.</param>
        private delegate void editFilterDelegate(CDtSearchItemWrapper i_currentItem, int i_index, CDtResultData io_resultData);
        /// <summary>
        /// A variable to indecate not found index value
        /// </summary>
        private readonly int NOT_FOUND_INDEX = -1;
        /// <summary>
        /// List of all FaxLibraryFilter
        /// </summary>
        private IList<CDtFaxLibraryFilterData> m_allFilters; 
        /// <summary>
        /// Currently editin FaxLibraryFilter
        /// </summary>
        private CDtFaxLibraryFilterData m_editFilter;
        /// <summary>
        /// List of available FaxLibraryFilter
        /// </summary>
        private IList<CDtFaxLibraryFilterData> m_availableFilters; 
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtFaxLibraryFilterEditCommand"/> class.
        /// </summary>
        /// <param name="i_logicViewModel">The logic viewmodel.</param>
        /// <param name="i_commandParameter">The command parameter.</param>
        /// <param name="i_parentNavigationTreeItem"> Navigation child Tree item object </param>
        /// <returns>None.</returns>
        public CDtFaxLibraryFilterEditCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationTreeItem)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem)
        {
            CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

        }

        /// <summary>
        /// Gets the moue cursor type when command execution.
        /// </summary>
        /// <value>The moue cursor type.</value>
        /// <returns>Mouse cursor type.</returns>
        public override Cursor ExecutingMouseCursor
        {
            // The base class reads this as the cursor to show while the command executes.
            get { return Cursors.Wait; }
        }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <returns>None.</returns>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Bind the event before calling the RunWorkerAsync function
                this.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler
                    (editFilterWorkerRunWorkerCompletedEventHandler);
                this.Worker.DoWork += new DoWorkEventHandler(doEditFilterWorkEventHandler);
                // Returns at once; the outcome reaches the completed handler through the
                // CDtResultData that DoWork stores in the event's Result.
                this.Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

        }

        /// <summary>
        /// Do the edit item worker function.
        /// </summary>
        /// <param name="i_sender">The sender object.</param>
        /// <param name="i_doWorkEventArgs">The e.</param>
        /// <returns>None.</returns>
        private void doEditFilterWorkEventHandler(object i_sender, DoWorkEventArgs i_doWorkEventArgs)
        {
            // Created before the try so the finally block can always hand it to the completed
            // handler, even after an early return or an exception.
            CDtResultData resultData = new CDtResultData();

            CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            try
            {
                // m_allFilters comes from the user settings and is the list editFilter changes in
                // place before the settings file is saved; m_availableFilters comes from the
                // cabinet plug-in data and is only passed to the dialog.
                m_allFilters = CDtUserSettings.FaxLibraryXmlDocument.FaxLibraryFilterDataList;
                m_availableFilters = LogicViewModel.CabinetPlugInDataManager.FaxLibraryFilterDataList;

                // Every failure check below uses message MG_FLV_0019 with its own error code (001,
                // 003, 004, 005; 002 for exceptions and 006 inside editFilter), so the point of
                // failure can be told apart.
                if(m_availableFilters == null || m_availableFilters.Count == 0)
                {
                    resultData.Result = DtResultType.Error;
                    resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                    return;
                }

                // ViewItem must be a CDtSearchItemWrapper; a null or any other type gives code
                // 003.
                var workerItemData = NavigationTreeItem.ViewItem as CDtSearchItemWrapper;

                if (workerItemData == null)
                {
                    resultData.Result = DtResultType.Error;
                    resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_FLV_0019",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("003"));
                    return;
                }

                // Only filters flagged as editable may be changed; others stop with code 004.
                if (workerItemData.FilterData.IsEditable == false)
                {
                    resultData.Result = DtResultType.Error;
                    resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_FLV_0019",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("004"));
                    return;
                }

                // The position in m_allFilters of the first filter that matches the selected item,
                // e.g. a match on the third entry gives 2; no match gives -1 and code 005.
                int index = getCurrentFilterIndex(workerItemData);
                if (index == NOT_FOUND_INDEX)
                {
                    resultData.Result = DtResultType.Error;
                    resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_FLV_0019",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("005"));
                    return;
                }

                // editFilter writes its outcome into this same resultData, which is why the check
                // below sees Success, Cancel or Error after the Invoke call.
                editFilterDelegate editFilterMeth = new editFilterDelegate(editFilter);

                // Call to the Filter SettingEditDialog and do necessary operations
                LogicViewModel.Agent.Invoke(
                    editFilterMeth,
                    workerItemData,
                    index,
                    resultData);

                // Only Success saves and reloads; a Cancel result passes through unchanged and the
                // completed handler takes no action for it.
                if (DtResultType.Success.Equals(resultData.Result))
                {
                    CDtUserSettings.SaveFaxLibrarySettingFile();
                    // Receives the same resultData, so whatever result it leaves there is what the
                    // completed handler acts on.
                    CDtSearchGetItemListCommon.GetSearchItemList(LogicViewModel, Cabinet, NavigationTreeItem,
                        Worker, ThumbnailsRequest, resultData, workerItemData.SearchItem.Location, true);
                }
            }
            catch (Exception ex)
            {
                // Any exception escaping the steps above is reported as code 002 and logged, and
                // the finally block still returns resultData.
                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                    "MG_FLV_0019",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("002"));
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                // Pass the result as a event arguement.
                i_doWorkEventArgs.Result = resultData;

                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Result={0}", resultData.Result);
            }

            return;
        }

        /// <summary>
        /// Edit the filter worker run worker completed event handler.
        /// </summary>
        /// <param name="i_sender"> The sender object </param>
        /// <param name="i_e"> The e.</param>
        /// <returns> None. </returns>
        private void editFilterWorkerRunWorkerCompletedEventHandler(object i_sender, RunWorkerCompletedEventArgs i_e)
        {
            // Starts as null so the finally log can print None if the handler fails before reading
            // the result.
            CDtResultData resultData = null;

            CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            try
            {

                // Validate the parameter
                if (i_e == null)
                {
                    i_e = CDtBrowserUtility.ValidateArgument<RunWorkerCompletedEventArgs>(i_e, "e");
                }

                // The object the DoWork handler stored in its finally block.
                resultData = i_e.Result as CDtResultData;

                if (DtResultType.Error.Equals(resultData.Result))
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindowInfo.OwnerWindow, resultData.ErrorMessageData);
                    return;
                }

                if (DtResultType.Success.Equals(resultData.Result))
                {
                    // Repeats on this side the filter update already made in editFilter, using the
                    // m_editFilter it saved, then refreshes the cached folder info and the file
                    // list view.
                    var currentItem = this.NavigationTreeItem.ViewItem as CDtSearchItemWrapper;
                    currentItem.UpdateFilterData(m_editFilter);
                    this.NavigationTreeItem.LogicalRootNode.CacheItems.UpdateSubFolderInfo(currentItem, true, resultData);
                    this.UpdateNavigationFileListView(this.NavigationTreeItem, false);

                    // Marks the item's list as not yet fetched and sets it to fetch on expand, in
                    // line with editFilter having cleared the node's children and file items.
                    currentItem.IsExecuteListGet = false;
                    currentItem.ChildGroupCount = 0;
                    currentItem.IsExecuteGetListOnExpand = true;

                    // Set the current pane.
                    CDtLogicViewModelUtility.SetCurrentPane(LogicViewModel.Agent, DtPaneType.Navigation);
                }

            }
            finally
            {

                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                     "Result={0}", (resultData != null) ? resultData.Result : DtResultType.None);
            }
        }
        /// <summary>
        /// Edit FaxLibraryFilter.
        /// </summary>
        /// <param name="i_currentItem"> The current filter to edit.</param>
        /// <param name="i_index">The index of the filter.</param>
        /// <param name="io_resultData">The IO resultdata.</param>
        /// <returns>none.</returns>
        private void editFilter(CDtSearchItemWrapper i_currentItem, int i_index, CDtResultData io_resultData)
        {
            try
            {
                // Order of the dialog arguments: mode, full filter list, index of the filter being
                // edited, available filters.
                object[] argList = new object[4];


                argList[0] = CDtFaxLibraryFilterSettingDialog.DtFilterSettingMode.Edit;
                argList[1] = m_allFilters;
                argList[2] = i_index;
                argList[3] = m_availableFilters;

                var editDialog = new CDtFaxLibraryFilterSettingDialog(
                                new CDtDialogData(
                                    this.OwnerWindowInfo.OwnerWindow,
                                    (string)null,
                                    (ImageSource)null,
                                    argList));
                
                // OK button is pressed
                if(editDialog.ShowDialog() == DtBrowserDialogResult.OK)
                {
                    io_resultData.Result = DtResultType.Success;
                    // Kept in a field because the completed handler applies the same filter to the
                    // tree item later.
                    m_editFilter = editDialog.EditItem;
                    // Removing and inserting at the same index replaces the entry in place; with
                    // five filters and index 2, the new filter sits at 2 and the count stays five.
                    m_allFilters.RemoveAt(i_index);
                    m_allFilters.Insert(i_index, m_editFilter);
                    i_currentItem.UpdateFilterData(m_editFilter);

                    // The property definitions come from the logical root's view item, cast to
                    // CDtAbstractRootItemInfo, and are used to rebuild the item's filter
                    // condition.
                    CDtCabinetItemPropertyDefinition propDef = (this.NavigationTreeItem.LogicalRootNode.ViewItem as CDtAbstractRootItemInfo).GetItemPropertyDefinitions(
                        i_currentItem.SearchItem);
                    CDtSearchItemWrapper.SetFilterCondition(i_currentItem, propDef); 
                    // Clearing cached subfolder info, child nodes and file items lets the reload
                    // in the DoWork handler start from empty.
                    NavigationTreeItem.CacheItems.ClearSubFolderInfos();
                    NavigationTreeItem.ChildNodes.Clear();
                    NavigationTreeItem.FileListItems.Clear();
                    
                }
                // Cancel button is pressed
                else
                {
                    io_resultData.Result = DtResultType.Cancel;
                }
            }
            catch(Exception ex)
            {
                // A failure while the dialog is shown or the lists are updated is reported as code
                // 006 and logged; no exception reaches the caller.
                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                    "MG_FLV_0019",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("006"));
                CDtDefines.Logger.LogErrorException(ex);
            }         
        }

        /// <summary>
        /// Gets the index of selected filter(Edit filter index)
        /// </summary>
        /// <param name="i_currentItem">Selected item in the browser(for edit and delete)</param>
        /// <returns>Index of the item.</returns>
        private int getCurrentFilterIndex(CDtSearchItemWrapper i_currentItem)
        {
            int index = 0;
            // A null item counts as not found.
            if (i_currentItem == null)
            {
                return NOT_FOUND_INDEX;
            }

            // Linear scan of m_allFilters; if several filters compare equal, the first match wins.
            foreach (var filter in m_allFilters)
            {
                if (i_currentItem.FilterData.EqualsFilter(filter) == true)
                {
                    return index;
                }
                index++;
            }
            return NOT_FOUND_INDEX;
        }
    }
}
