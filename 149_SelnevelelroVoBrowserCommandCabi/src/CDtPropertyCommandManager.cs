/*
 * Decides whether property-pane and memo commands are enabled, and carries them out, for the
 * cabinet browser. Paired CanExecute and Execute methods dispatch on the command id. Property
 * editing works as a mode: the edit command switches the browser status IsEditProperty on and
 * stores a data checker in m_propertyDataChecker. The validate and update commands then check
 * values through that checker and push update action commands, and leaving the mode rebuilds the
 * property pane. Memo commands build file or working-folder action commands for a single target
 * item and push them to the shared action-command invoker, waiting only when asked. Browser state
 * is read and written through LogicViewModel, so InitializeMember must run before any command.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Command.Cabinet;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.ViewModel.UI;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.Configuration.SystemSettingsCommon;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.Common;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// Apart from LogicViewModel, the only state kept is the checker chosen when an edit session
    /// starts, and each successful edit command replaces it.
    /// </summary>
    public class CDtPropertyCommandManager : IDtCommandManager
    {
        /// <summary>
        /// Validator for edited values, created by executePropertyEditCommand from the cabinet's
        /// restrict data or from the working-folder metadata restrict. It stays null until an edit
        /// starts in one of those places, and while it is null namePropertyCheck reports success.
        /// The same reference is handed to CDtPropertyCommandUtility for single-property checks.
        /// </summary>
        private IDtPropertyDataCheckerInterface m_propertyDataChecker;
        /// <summary>
        /// Gets or sets CDtLogicViewModel.
        /// </summary>
        public CDtLogicViewModel LogicViewModel { get; set; }

        /// <summary>
        /// Initializes a new instance of CDtPropertyCommandManager.
        /// </summary>
        internal CDtPropertyCommandManager()
        {
        }

        /// <summary>
        /// Mehod of initialize for CommandManager.
        /// </summary>
        /// <param name="i_logicViewModel">CDtLogicViewModel.</param>
        public void InitializeMember(CDtLogicViewModel i_logicViewModel)
        {
            // Every other method dereferences LogicViewModel, so this must be called with a
            // non-null model before commands are queried or run.
            LogicViewModel = i_logicViewModel;
        }

        /// <summary>
        /// Indicates whether command can be executed or not.
        /// </summary>
        /// <param name="i_commandParameter">Command Parameter</param>
        /// <returns>'System.Nullable<System.Boolean>' value if processing done; else null.</returns>
        public bool? CanExecute(CDtCommandParameter i_commandParameter)
        {
            // Null means the id is not one this manager handles, and ids it does handle get true
            // or false from the matching check. Null is also returned for a null parameter.
            bool? result = null;
            if (i_commandParameter == null)
            {
                return null;
            }

            // Applying the pane, item-property display and property display share one handler that
            // is enabled in every state. The branch order matches Execute, so each id reaches its
            // paired check and action.
            if ((DtCommandId.ApplyPropertyPane.Equals(i_commandParameter.Id) || DtCommandId.ItemPropertyDisplay.Equals(i_commandParameter.Id) || DtCommandId.DiplayProperty.Equals(i_commandParameter.Id)))
            {
                result = canExecutePropertySetCommand();
            }
            else if (DtCommandId.CmdPropertyPaneEdit.Equals(i_commandParameter.Id))
            {
                // Edit, validate and undo are single ids; update and memo edit each accept two ids
                // that share one check.
                result = canExecutePropertyEditCommand(i_commandParameter);
            }
            else if (DtCommandId.CmdPropertyPaneValidate.Equals(i_commandParameter.Id))
            {
                result = canExecutePropertyCheckCommand(i_commandParameter);
            }
            else if (DtCommandId.CmdPropertyPaneUndo.Equals(i_commandParameter.Id))
            {
                result = canExecutePropertyUndoCommand(i_commandParameter);
            }
            else if ((DtCommandId.PropertyUpdateQueue.Equals(i_commandParameter.Id) || DtCommandId.CmdPropertyPaneUpdate.Equals(i_commandParameter.Id)))
            {
                result = canExecutePropertyUpdateCommand(i_commandParameter);
            }
            else if ((DtCommandId.MemoEdit.Equals(i_commandParameter.Id) || DtCommandId.MemoOpenForCheck.Equals(i_commandParameter.Id)))
            {
                result = canExecuteMemoEditCommand(i_commandParameter);
            }
            else if (DtCommandId.MemoUpdate.Equals(i_commandParameter.Id))
            {
                result = canExecuteMemoUpdateCommand(i_commandParameter as CDtCommandParameter<CDtMemoArgs>);
            }

            return result;
        }

        /// <summary>
        /// Indicates whether command executed or not.
        /// </summary>
        /// <param name="i_commandParameter">Command Parameter</param>
        /// <returns>'System.Nullable<System.Boolean>' value if processing done; else null.</returns>
        public bool? Execute(CDtCommandParameter i_commandParameter)
        {
            // As in CanExecute, null marks an id outside this manager, and handled ids return
            // whether the action ran or was accepted by the invoker.
            bool? result = null;
            if (i_commandParameter == null)
            {
                return null;
            }

            if ((DtCommandId.ApplyPropertyPane.Equals(i_commandParameter.Id) || DtCommandId.ItemPropertyDisplay.Equals(i_commandParameter.Id) || DtCommandId.DiplayProperty.Equals(i_commandParameter.Id)))
            {
                result = executePropertySetCommand();
            }
            else if (DtCommandId.CmdPropertyPaneEdit.Equals(i_commandParameter.Id))
            {
                // Edit and undo act on the browser status rather than on the parameter, so the
                // parameter is not passed.
                result = executePropertyEditCommand();
            }
            else if (DtCommandId.CmdPropertyPaneValidate.Equals(i_commandParameter.Id))
            {
                // Validate gets the whole parameter because it reads the property id from a
                // string-typed parameter.
                result = executePropertyCheckCommand(i_commandParameter);
            }
            else if (DtCommandId.CmdPropertyPaneUndo.Equals(i_commandParameter.Id))
            {
                result = executePropertyUndoCommand();
            }
            else if ((DtCommandId.PropertyUpdateQueue.Equals(i_commandParameter.Id) || DtCommandId.CmdPropertyPaneUpdate.Equals(i_commandParameter.Id)))
            {
                result = executePropertyUpdateCommand(i_commandParameter);
            }
            else if ((DtCommandId.MemoEdit.Equals(i_commandParameter.Id) || DtCommandId.MemoOpenForCheck.Equals(i_commandParameter.Id)))
            {
                // Memo edit and open-for-check share one action, which reads its target from the
                // parameter.
                result = executeMemoEditCommand(i_commandParameter);
            }
            else if (DtCommandId.MemoUpdate.Equals(i_commandParameter.Id))
            {
                result = executeMemoUpdateCommand(i_commandParameter as CDtCommandParameter<CDtMemoArgs>);
            }

            return result;
        }

        /// <summary>
        /// Gets IDtActionCommand object related to specified acction command type.
        /// </summary>
        /// <param name="i_actionCommandType">Action command type.</param>
        /// <param name="i_args">Arguments.</param>
        /// <returns>IDtActionCommand instance</returns>
        public IDtActionCommandInvokable GetActionCommand(DTActionCommandType i_actionCommandType, object[] i_args)
        {
            // No action commands are provided by this manager, and this lookup returns null for
            // every argument, as does GetSubCommandManager.
            return null;
        }

        /// <summary>
        /// Gets CDtCommandManager for sub command managing.
        /// </summary>
        /// <param name="i_subCommandManagerType">Type of sub command manager.</param>
        /// <returns>CDtCommandManager instance</returns>
        public IDtCommandManager GetSubCommandManager(DtCommandManagerType i_subCommandManagerType)
        {
            return null;
        }

        /// <summary>
        /// Decide whether this command is Enabled or not.
        /// </summary>
        /// <returns>Command is Enabled</returns>
        private static bool canExecutePropertySetCommand()
        {
            // Setting the pane has no precondition, so the command is enabled in every state.
            return true;
        }

        /// <summary>
        /// Run this command.
        /// </summary>
        /// <returns>Command is Executed</returns>
        private bool executePropertySetCommand()
        {
            // The start/end log pair is wrapped in try/finally so the end entry is written on
            // every exit, including exceptions; the other execute methods follow the same pattern.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);
                // Rebuilds the property pane controls from the current selection, then calls
                // ChangeCanExecute, since the edit, undo and update checks read the pane data just
                // set.
                LogicViewModel.CabinetPlugInDataManager.PropertyItemsSelector.SetPropertyPaneItemsControl();
                CDtUIAgent.ChangeCanExecute();
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Decide whether this command is Enabled or not.
        /// </summary>
        /// <param name="i_commandParameter">The Command Parameter</param>
        /// <returns>Command is Enabled</returns>
        private bool canExecutePropertyEditCommand(CDtCommandParameter i_commandParameter)
        {
            // Editing properties is refused while a memo is being edited in this browser or in the
            // search browser, so the two edits do not overlap through this command.
            if (LogicViewModel != null && LogicViewModel.Agent.Browser.Status.IsEditMemo)
            {
                return false;
            }

            if (LogicViewModel != null)
            {
                CDtUIAgent subAgent = LogicViewModel.GetTargetAgent(DtBrowserType.Search);
                if (subAgent != null && subAgent.Browser.Status.IsEditMemo)
                {
                    return false;
                }
            }

            //Fix DS000411185.140216a start
            if (CDtCabinetCheckCommon.IsFileListViewFocusedAndSearchResultDisplay(LogicViewModel, i_commandParameter.BrowserType))
            {
                // Disabled when the file list of the browser named by the parameter has focus
                // while it shows search results.
                return false;
            }
            //Fix DS000411185.140216a end

            if (CDtFaxLibraryCommon.IsFaxLibraryTabSelectedMenuDisable(LogicViewModel, i_commandParameter))
            {
                // Also disabled when the fax library tab state calls for disabled menus; the same
                // test guards undo and both memo commands.
                return false;
            }

            //fix DS000468472.140530a start
            if (LogicViewModel.Agent.Browser.Status.IsRenaming)
            {
                // A rename in progress also blocks editing. Only after all these blockers does
                // canPropertyEdit inspect the navigation node, the pane and the selection.
                return false;
            }
            //fix DS000468472.140530a end

            return canPropertyEdit();
        }

        /// <summary>
        /// Check if there are any executable sammands.
        /// </summary>
        /// <returns>Command is Enabled</returns>
        private bool canPropertyEdit()
        {
            // Navigation checks apply only when a navigation node is selected; without one, the
            // method goes straight to the pane and selection checks below.
            if (LogicViewModel.Agent.Browser.Status.SelectedNavigationNode != null)
            {
                if (LogicViewModel.Agent.Browser.Status.SelectedNavigationNode.LogicalRootNode != null)
                {
                    // Cabinet can edit
                    CDtCabinet cabinet = LogicViewModel.Agent.Browser.Status.SelectedNavigationNode.LogicalRootNode.ViewItem as CDtCabinet;
                    // A cabinet root that forbids property editing disables the command; roots
                    // that are not cabinets skip this test.
                    if (cabinet != null && !cabinet.CanEditProperty)
                    {
                        return false;
                    }
                }

                CDtNavigationData navigationTabData = LogicViewModel.Agent.Browser.Status.SelectedNavigationTab;
                // The remaining navigation checks apply only to list-type navigation tabs.
                if (DtNavigationType.List.Equals(navigationTabData.NavigationType))
                {
                    //fix DS000327244.131226a
                    // if FileList foced
                    if (DtPaneType.Navigation.Equals(LogicViewModel.Agent.Browser.Status.CurrentPane) &&
                        !LogicViewModel.Agent.Browser.Status.IsEditProperty)
                    {
                        // With focus on the navigation pane the command is disabled unless editing
                        // is already active, so it stays enabled for a session started before
                        // focus moved there.
                        return false;
                    }

                    CDtTreeItemViewModel item = LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                    IDtViewItemInfo viewItem = null;
                    if (item != null)
                    {
                        viewItem = item.ViewItem;
                    }
                    else
                    {
                        viewItem = LogicViewModel.Agent.Browser.Status.SelectedNavigationNode.ViewItem;
                    }

                    if (viewItem != null)
                    {
                        // Recycle bin, checkout folder, site, unconfirmed root and search wrapper
                        // nodes do not allow property edits; any other node type continues to the
                        // pane checks.
                        if (viewItem is CDtRecycleBin)
                        {
                            return false;
                        }
                        else if (viewItem is CDtCheckoutFolder)
                        {
                            return false;
                        }
                        else if (viewItem is CDtSite)
                        {
                            return false;
                        }
                        else if (viewItem is CDtUnconfirmedRootItemInfo)
                        {
                            return false;
                        }
                        else if (viewItem is CDtSearchItemWrapper)
                        {
                            return false;
                        }
                    }
                }
            }

            // The property pane must show at least one item, and every shown item must be a
            // cabinet file wrapper or a working-folder item. One item of another type disables
            // editing for the whole set.
            if (LogicViewModel.Agent.Browser.Status.PropertyPaneData == null ||
                LogicViewModel.Agent.Browser.Status.PropertyPaneData.PropertyDisplayViewItemInfoList == null ||
                LogicViewModel.Agent.Browser.Status.PropertyPaneData.PropertyDisplayViewItemInfoList.Count == 0)
            {
                return false;
            }

            foreach (IDtViewItemInfo item in LogicViewModel.Agent.Browser.Status.PropertyPaneData.PropertyDisplayViewItemInfoList)
            {
                CDtWorkingFolderItem workingFolderFile = item as CDtWorkingFolderItem;

                if (!(item is CDtFileItemWrapper) && workingFolderFile == null)
                {
                    return false;
                }
            }

            // The file list selection is checked separately from the pane list and must be
            // non-empty, then it is handed to isEditableProperties for the property-by-property
            // comparison.
            IList<IDtViewItemInfo> selectedItems = LogicViewModel.Agent.Browser.Status.SelectedFileListItems;
            if (selectedItems == null || selectedItems.Count == 0)
            {
                return false;
            }

            return isEditableProperties(selectedItems);
        }

        /// <summary>
        /// Calculates whether the edit property list is editable or not.
        /// </summary>
        /// <param name="i_selectedItems">List of selected items from property list.</param>
        /// <returns>Returns flag of property list is editable or not.</returns>
        private static bool isEditableProperties(IList<IDtViewItemInfo> i_selectedItems)
        {
            // isMatch stays true until the first working-folder item has been recorded as the
            // reference, and later working-folder items must match that reference. Cabinet file
            // wrappers never change it, so a leading file wrapper does not become the reference.
            bool isMatch = true;

            // Reference copies of the first working-folder item's basic and extended properties,
            // replaced when that item is recorded.
            List<CDtItemProperty> selectedItemBasicProperties = new List<CDtItemProperty>();
            List<CDtItemProperty> selectedItemExtendProperties = new List<CDtItemProperty>();

            foreach (IDtViewItemInfo viewItem in i_selectedItems)
            {
                CDtFileItemWrapper itemWrapper = viewItem as CDtFileItemWrapper;
                CDtWorkingFolderItem wfItem = viewItem as CDtWorkingFolderItem;

                // Any item that is neither wrapper type makes the whole selection uneditable.
                if (itemWrapper == null && wfItem == null)
                {
                    return false;
                }

                if (wfItem != null)
                {
                    bool isEditable = false;

                    // the first select
                    if (isMatch)
                    {
                        // The reference item must itself have at least one user-editable property,
                        // basic or extended; otherwise the selection cannot be edited at all.
                        isEditable = false;
                        foreach (CDtItemProperty property in wfItem.BasicProperties)
                        {
                            if (property.IsUserEditable)
                            {
                                isEditable = true;
                                break;
                            }
                        }
                        if (!isEditable)
                        {
                            foreach (CDtItemProperty property in wfItem.ExtendProperties)
                            {
                                if (property.IsUserEditable)
                                {
                                    isEditable = true;
                                    break;
                                }
                            }
                        }
                        if (!isEditable)
                        {
                            return false;
                        }
                        // The List constructor copies the collections, so later comparisons work
                        // on a snapshot rather than on the item's own collections.
                        selectedItemBasicProperties = new List<CDtItemProperty>(wfItem.BasicProperties);
                        selectedItemExtendProperties = new List<CDtItemProperty>(wfItem.ExtendProperties);

                        isMatch = false;
                        continue;
                    }

                    // second or later select
                    ArrayList basicprops = new ArrayList(selectedItemBasicProperties);
                    // Each later item is compared as a multiset. Every basic property must find a
                    // not-yet-used reference entry with the same Item and DisplayName, ignoring
                    // case, and the same IsUserEditable, and that entry is removed from the copy
                    // once used. Example: a reference of {Title editable, Author read-only}
                    // against an item of {Author read-only, Title editable} empties the copy and
                    // passes, while {Title read-only, Author read-only} finds no match for Title
                    // and returns false.
                    foreach (CDtItemProperty property in wfItem.BasicProperties)
                    {
                        // fix DS000465033.140520a Start
                        if (!property.Item.Equals("Selnevel.elroVo.FileLeafName", StringComparison.OrdinalIgnoreCase))
                        {
                            // The file leaf name alone does not count toward isEditable. An item
                            // whose only editable basic property is the leaf name needs an
                            // editable extended property to stay editable.
                            if (property.IsUserEditable)
                            {
                                isEditable = true;
                            }
                        }
                        // fix DS000465033.140520a End

                        bool isSame = false;
                        foreach (CDtItemProperty selectedProperty in basicprops)
                        {
                            if (property.Item.Equals(selectedProperty.Item, StringComparison.OrdinalIgnoreCase) &&
                                property.DisplayName.Equals(selectedProperty.DisplayName, StringComparison.OrdinalIgnoreCase))
                            {
                                bool isUserEditable = property.IsUserEditable;
                                if (isUserEditable.Equals(selectedProperty.IsUserEditable))
                                {
                                    basicprops.Remove(selectedProperty);
                                    isSame = true;
                                    break;
                                }
                            }
                        }

                        // equal miss -> not editable.
                        if (!isSame)
                        {
                            // A property with no matching reference entry means the items differ
                            // in layout, so they cannot be edited together.
                            return false;
                        }
                    }

                    // bacic property number miss -> not editable.
                    if (basicprops.Count > 0)
                    {
                        // Leftover reference entries mean this item has fewer basic properties
                        // than the reference. For example, a reference of three entries against an
                        // item of two leaves one entry and fails.
                        return false;
                    }

                    // Extended properties go through the same one-to-one matching. Here any
                    // editable extended property counts toward isEditable; the leaf name exception
                    // applies only to basic properties.
                    ArrayList extendprops = new ArrayList(selectedItemExtendProperties);
                    foreach (CDtItemProperty property in wfItem.ExtendProperties)
                    {
                        if (property.IsUserEditable)
                        {
                            isEditable = true;
                        }

                        bool isSame = false;
                        foreach (CDtItemProperty selectedProperty in extendprops)
                        {
                            if (property.Item.Equals(selectedProperty.Item, StringComparison.OrdinalIgnoreCase) &&
                                property.DisplayName.Equals(selectedProperty.DisplayName, StringComparison.OrdinalIgnoreCase))
                            {
                                bool isUserEditable = property.IsUserEditable;
                                if (isUserEditable.Equals(selectedProperty.IsUserEditable))
                                {
                                    extendprops.Remove(selectedProperty);
                                    isSame = true;
                                    break;
                                }
                            }
                        }

                        // equal miss -> not editable.
                        if (!isSame)
                        {
                            return false;
                        }
                    }

                    // extend property number miss -> not editable.
                    if (extendprops.Count > 0)
                    {
                        return false;
                    }

                    // Even when the layouts match, the item needs at least one counted editable
                    // property.
                    if (!isEditable)
                    {
                        return false;
                    }
                    continue;
                }

                // A cabinet item flagged IsThereforeItem settles the whole result at once: true if
                // any extended property is both editable and visible, otherwise false. Items after
                // it are not examined. Other cabinet file wrappers pass without checks.
                if (itemWrapper != null && itemWrapper.IsThereforeItem)
                {
                    // Check for Therefore item
                    foreach (CDtItemProperty extProperty in itemWrapper.ExtendProperties)
                    {
                        if (extProperty.IsUserEditable && extProperty.IsVisible)
                        {
                            return true;
                        }
                    }
                    return false;
                }

            }

            // Reached only when every item passed; a selection made up only of plain cabinet file
            // wrappers always ends here.
            return true;
        }

        /// <summary>
        /// Run this command.
        /// </summary>
        /// <returns>Command is Executed</returns>
        private bool executePropertyEditCommand()
        {
            // result stays false unless a checker is chosen below, and the finally block logs its
            // final value.
            bool result = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // edit scrolldown because select row.
                LogicViewModel.ActionCommandInvoker.CancelExecutingActionCommand(CDtActionCommandInvokerUtility.ListGetActionCommandTypes, null);

                // Editing needs every pane item's extended properties to be loaded. Otherwise an
                // error message is posted through the agent's BeginInvoke instead of being shown
                // inline, edit mode is switched off and false is returned, with the pane left
                // untouched.
                if (!isCompletedPropertyAcquisition())
                {
                    string errorcoodemessage = CDtBrowserErrorCodeManager.Instance.GetProperty("001");
                    CDtMessageData message = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0187", errorcoodemessage);
                    ShowMessageBoxDelegate showMessageBoxDelegate = CDtBrowserMessageBoxHelper.ShowMessageBox;
                    LogicViewModel.Agent.BeginInvoke(showMessageBoxDelegate, LogicViewModel.Agent.OwnerWindow, message);

                    LogicViewModel.Agent.Browser.Status.IsEditProperty = false;
                    return result;
                }

                // Stop file information polling immediately and file list update timers.
                LogicViewModel.Agent.Browser.DelayManager.StopDelayTimer(DtDelayType.FileListFileInformationViewUpdateTimer);

                // The checker depends on where the selection lives. A cabinet root with restrict
                // data gets a CDtPropertyDataChecker over that data, and a working folder gets the
                // working-folder checker over its metadata restrict. Anything else leaves edit
                // mode off and returns false without replacing the previous checker.
                CDtTreeItemViewModel viewModel = LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                CDtCabinet cabinet = viewModel.LogicalRootNode.ViewItem as CDtCabinet;
                if (cabinet != null && cabinet.RestrictData != null)
                {
                    LogicViewModel.Agent.Browser.Status.IsEditProperty = true;
                    result = true;
                    m_propertyDataChecker = new CDtPropertyDataChecker(cabinet.RestrictData);
                }
                else if (viewModel.ViewItem is CDtWorkingFolder)
                {
                    LogicViewModel.Agent.Browser.Status.IsEditProperty = true;
                    m_propertyDataChecker = new CDtWorkingFolderPropertyDataChecker(CDtWorkingFolderIOHelper.MetaDataRestrict);
                    result = true;
                }
                else
                {
                    LogicViewModel.Agent.Browser.Status.IsEditProperty = false;
                }

                // The pane is rebuilt in every branch past the acquisition check, so it reflects
                // the edit mode just set.
                LogicViewModel.CabinetPlugInDataManager.PropertyItemsSelector.SetPropertyPaneItemsControl();

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "result={0}", result);
            }
        }

        /// <summary>
        /// Check complete propety acquisition.
        /// </summary>
        /// <returns>Check result</returns>
        private bool isCompletedPropertyAcquisition()
        {
            // Null pane data counts as incomplete, while a null or empty item list counts as
            // complete; one item with IsExtensionPropertyCompletedAcquisition false is enough to
            // fail.
            if (LogicViewModel.Agent.Browser.Status.PropertyPaneData == null)
            {
                return false;
            }

            IList<IDtViewItemInfo> items = LogicViewModel.Agent.Browser.Status.PropertyPaneData.PropertyDisplayViewItemInfoList;
            if (items != null)
            {
                foreach (IDtViewItemInfo item in items)
                {
                    if (!item.IsExtensionPropertyCompletedAcquisition)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Validation needs the property id as a string-typed parameter; any other parameter type
        /// disables it.
        /// </summary>
        private static bool canExecutePropertyCheckCommand(CDtCommandParameter i_commandParameter)
        {
            if (i_commandParameter is CDtCommandParameter<string>)
            {
                return true;
            }

            return false;
        }

        private bool executePropertyCheckCommand(CDtCommandParameter i_commandParameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);
                CDtCommandParameter<string> checkPropertyParam = i_commandParameter as CDtCommandParameter<string>;
                // The check result is not passed on: Execute reports true once the check has run,
                // whether or not the value was accepted.
                if (checkPropertyParam != null)
                {
                    checkAndRefrectPropertyValue(checkPropertyParam.Args);
                }

                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Check and Refllct extension.
        /// </summary>
        /// <returns>flag.</returns>
        private bool checkAndRefrectExtension()
        {
            const string itemDisplayName = "Selnevel.elroVo.FileLeafName";
            // The file leaf name goes through the generic single-property check first; if that
            // rejects it, the name-specific check below is skipped.
            if (!checkAndRefrectPropertyValue(itemDisplayName))
            {
                return false;
            }

            CDtResultData cdResultData = null;
            // The old and edited values are read by the same property id. The edited text comes
            // from the edit value dictionary and is null if that entry is not a string.
            object oldValue = LogicViewModel.Agent.Browser.Status.PropertyPaneData.PropertyOldDataDictionary[itemDisplayName];
            CDtItemProperty itemProperty = LogicViewModel.Agent.Browser.Status.PropertyPaneData.GetItemProperty(itemDisplayName);

            string textElementText = LogicViewModel.Agent.Browser.Status.PropertyPaneData.ItemPropertyEditValueDictionary[itemDisplayName] as string;

            // Stays empty unless the extension branch below fills it; when filled, it is appended
            // to both the new and the old name before the check.
            string extension = "";
            // Only the basic file leaf name property takes the extension path below.
            if (itemDisplayName.Equals(itemProperty.Item))
            {
                // Checking Selnevel.elroVo.FileLeafName (原稿ファイル)
                if (DtItemProprtyType.BASIC_ITEM_PROPERTY.Equals(itemProperty.ItemProprtyTypeELROVO))
                {
                    //fix DS000424162.131209a start
                    bool isShowWarnExtension = true;
                    try
                    {
                        // isShowWarnExtension starts true, so only a setting read as false enables
                        // the extension handling. A configuration or argument exception is logged
                        // and leaves extension empty. When the handling is on and exactly one item
                        // is shown, the extension of that item's current leaf name is used.
                        CDtUserSettings.SystemConfigurationXmlDocument.GetValue("isExtension", ref isShowWarnExtension);

                        if (!isShowWarnExtension)
                        {
                            IList<IDtViewItemInfo> selectedItems = LogicViewModel.Agent.Browser.Status.PropertyPaneData.PropertyDisplayViewItemInfoList;

                            if (selectedItems != null && selectedItems.Count == 1)
                            {
                                //fix .140419a
                                string fileLeafName = CDtBrowserConvertUtility.ParseToString(selectedItems[0].FileLeafName);
                                if (!string.IsNullOrEmpty(fileLeafName))
                                {
                                    extension = System.IO.Path.GetExtension(fileLeafName);

                                    // Only a changed value is trimmed and written back before the
                                    // check, so the checker and the later update see the same
                                    // text.
                                    if (!oldValue.Equals(textElementText))
                                    {
                                        textElementText = CDtBrowserConvertUtility.TrimWhiteSpace(textElementText);
                                        LogicViewModel.Agent.PropertyHelper.UpdateItemProperty(itemDisplayName, textElementText);
                                    }
                                }
                            }
                        }
                    }
                    catch (CDtSystemConfigurationException ec)
                    {
                        CDtDefines.Logger.LogErrorException(ec);
                    }
                    catch (ArgumentException ae)
                    {
                        CDtDefines.Logger.LogErrorException(ae);
                    }

                    //fix DS000424162.131209a end
                }
            }

            // Example: a current leaf name of report.pdf, edited text summary and old value report
            // give an extension of .pdf, so the checker compares summary.pdf with report.pdf. With
            // no extension, appending an empty string turns a null old value into an empty string.
            cdResultData = namePropertyCheck(textElementText + extension, oldValue + extension);

            // fix DS000499323.150105a Start
            try
            {
                // Diagnostic trace of the check. An ArgumentOutOfRangeException raised while
                // building it is swallowed, so logging never stops the check.
                CDtDefines.Logger.LogComment(1, "namePropertyCheck ID:{0}, Format:{1}, oldValue:{2}, textBox.Text:{3}, Result={4} at {5}",
                    itemDisplayName,
                    itemProperty != null && itemProperty.Format != null ? itemProperty.Format.ToString() : string.Empty,
                    (oldValue == null) ? "null" : oldValue.ToString(),
                    textElementText,
                    cdResultData != null ? cdResultData.Result : 0,
                    GetType().Name + "." + CIwLogger.GetMethodName());
            }
            catch (ArgumentOutOfRangeException)
            {
            }
            // fix DS000499323.150105a End

            CDtMessageBoxResultData messageResult = new CDtMessageBoxResultData();
            // DetailData converting to true means the checker wants confirmation. The message box
            // result is kept, and IsShownMessageWithCheck is set first, so fixPropertiesUpdating
            // refuses updates while it stays set. A null DetailData converts to false.
            if (Convert.ToBoolean(cdResultData.DetailData, CultureInfo.CurrentCulture).Equals(true))
            {
                LogicViewModel.Agent.Browser.Status.PropertyPaneData.IsShownMessageWithCheck = true;

                messageResult = CDtBrowserMessageBoxHelper.ShowMessageBox(LogicViewModel.Agent.OwnerWindow, cdResultData.ErrorMessageData);
            }
            else if (DtResultType.Error.Equals(cdResultData.Result))
            {
                // An Error without confirmation undoes the leaf name edit before the message is
                // shown, and the check fails.
                editCancel(itemDisplayName);
                LogicViewModel.Agent.Browser.Status.PropertyPaneData.IsShownMessageWithCheck = true;
                CDtBrowserMessageBoxHelper.ShowMessageBox(LogicViewModel.Agent.OwnerWindow, cdResultData.ErrorMessageData);
                return false;
            }

            // A No answer to the confirmation undoes the leaf name edit through editCancel and
            // fails the check.
            if (DtMessageResult.No.Equals(messageResult.MessageResult))
            {
                editCancel(itemDisplayName);
                return false;
            }

            {
                // On acceptance, the edited text is converted to the property's string form and
                // written to the pane's item property, which makes it the value the update will
                // send.
                string updatePropertyValue = CDtBrowserConvertUtility.ConvertPropertyValueToObject(itemDisplayName, typeof(string), textElementText) as string;
                LogicViewModel.Agent.PropertyHelper.UpdateItemProperty(itemDisplayName, updatePropertyValue);
                return true;
            }
        }

        /// <summary>
        /// Check and reflect ant property value.
        /// </summary>
        /// <param name="i_propertyId">Property ID.</param>
        /// <returns>Check result</returns>
        private bool checkAndRefrectPropertyValue(string i_propertyId)
        {
            // Delegates to the shared utility, passing the pane's update and reset callbacks, the
            // current checker, the owner window for messages and the pane data, so the utility can
            // apply the value or reset it.
            return CDtPropertyCommandUtility.CheckAndRefrectPropertyValue(i_propertyId, LogicViewModel.Agent.PropertyHelper.UpdateItemProperty, LogicViewModel.Agent.PropertyHelper.ResetItemProperty, m_propertyDataChecker, LogicViewModel.Agent.OwnerWindow, LogicViewModel.Agent.Browser.Status.PropertyPaneData);
        }

        /// <summary>
        /// Run when Error and reccovered before work property.
        /// </summary>
        /// <param name="i_propertyId">Property ID.</param>
        private void editCancel(string i_propertyId)
        {
            // Undoes the edit of one property by handing its id and the reset callback to the
            // shared utility.
            CDtPropertyCommandUtility.EditCancel(i_propertyId, LogicViewModel.Agent.PropertyHelper.ResetItemProperty);
        }

        /// <summary>
        /// Name Property Check.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="oldValue">The old value.</param>
        /// <returns>CDtResultData.</returns>
        private CDtResultData namePropertyCheck(object value, object oldValue)
        {
            // Success is the default, so a name check passes whenever no edit session has chosen a
            // checker. The checker receives the first displayed item as context.
            CDtResultData checkResult = new CDtResultData(DtResultType.Success);

            if (m_propertyDataChecker != null)
            {
                checkResult = m_propertyDataChecker.NamePropertyCheck(value, oldValue, LogicViewModel.Agent.Browser.Status.PropertyPaneData.PropertyDisplayViewItemInfoList[0]);
            }

            return checkResult;
        }

        /// <summary>
        /// Decide whether this command is Enabled or not.
        /// </summary>
        /// <param name="i_commandParameter">The Command Parameter</param>
        /// <returns>Command is Enabled</returns>
        private bool canExecutePropertyUndoCommand(CDtCommandParameter i_commandParameter)
        {
            // fix：DS000344005.140109a
            if (i_commandParameter == null)
            {
                return false;
            }

            if (CDtFaxLibraryCommon.IsFaxLibraryTabSelectedMenuDisable(LogicViewModel, i_commandParameter))
            {
                return false;
            }

            // Undo is enabled only during an edit session, outside the disabled fax library state,
            // and when the selected cabinet root, if there is one, allows property editing.
            if (!LogicViewModel.Agent.Browser.Status.IsEditProperty)
            {
                return false;
            }

            CDtTreeItemViewModel viewModel = LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;
            if (viewModel != null && viewModel.LogicalRootNode != null)
            {
                // Cabinet can edit property
                CDtCabinet cabinet = viewModel.LogicalRootNode.ViewItem as CDtCabinet;
                if (cabinet != null && !cabinet.CanEditProperty)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Run this command.
        /// </summary>
        /// <returns>Command is Executed</returns>
        private bool executePropertyUndoCommand()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);
                // Calls ResetItemProperty with no property id; IsEditProperty is not changed here,
                // so the edit session continues.
                LogicViewModel.Agent.PropertyHelper.ResetItemProperty();
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Decide whether this command is Enabled or not.
        /// </summary>
        /// <param name="i_commandParameter">The Command Parameter</param>
        /// <returns>Command is Enabled</returns>
        private bool canExecutePropertyUpdateCommand(CDtCommandParameter i_commandParameter)
        {
            // Updates are enabled only inside an edit session and only with a
            // CDtPropertyUpdateArgs parameter, which fixPropertiesUpdating needs for the property
            // id and the continue flag.
            if (!LogicViewModel.Agent.Browser.Status.IsEditProperty)
            {
                return false;
            }

            if (i_commandParameter is CDtCommandParameter<CDtPropertyUpdateArgs>)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Run this command.
        /// </summary>
        /// <param name="i_commandParameter">The Command Parameter</param>
        /// <returns>Command is Executed</returns>
        private bool executePropertyUpdateCommand(CDtCommandParameter i_commandParameter)
        {
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                //PropertyItems setup.
                LogicViewModel.ActionCommandInvoker.CancelExecutingActionCommand(CDtActionCommandInvokerUtility.ListGetActionCommandTypes, null);

                // Pending list-retrieval action commands are cancelled first, as in the edit
                // command, and then the update is validated and run.
                result = fixPropertiesUpdating(i_commandParameter as CDtCommandParameter<CDtPropertyUpdateArgs>);

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "result={0}", result);
            }
        }

        /// <summary>
        /// Fix Properties Updateing.
        /// </summary>
        /// <param name="i_commandParameter">Command Parameter.</param>
        /// <returns>Is Properties fix or not.</returns>
        public bool fixPropertiesUpdating(CDtCommandParameter<CDtPropertyUpdateArgs> i_commandParameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);
                // A null model, null pane data or a parameter of the wrong type is answered with
                // false rather than an exception.
                if (LogicViewModel == null || LogicViewModel.Agent.Browser.Status.PropertyPaneData == null || i_commandParameter == null)
                {
                    return false;
                }

                // Refuses while another update is running (flagged by updateProperties) or while a
                // validation message is in progress (flagged by the check methods), so a second
                // update does not start on top of the first.
                if (LogicViewModel.LogicStatus.IsPropertyUpdating || LogicViewModel.Agent.Browser.Status.PropertyPaneData.IsShownMessageWithCheck)
                {
                    return false;
                }

                // If check result is Invalid, do not execute update.
                if (!propertyUpdateCheck(i_commandParameter.Args.PropertyId))
                {
                    // A failed check keeps the session in edit mode and returns before the inner
                    // try, so the pane is not rebuilt and the user can correct the value.
                    LogicViewModel.Agent.Browser.Status.IsEditProperty = true;
                    return false;
                }

                bool result = false;

                try
                {
                    // With no changed properties the update counts as a success without pushing a
                    // command; an Error result from updateProperties is the only failure path
                    // here.
                    if (LogicViewModel.Agent.Browser.Status.PropertyPaneData.HasUpdated())
                    {
                        CDtResultData resultData = updateProperties(i_commandParameter);
                        if (DtResultType.Error.Equals(resultData.Result))
                        {
                            result = false;
                            return result;
                        }
                        result = true;
                    }
                    else
                    {
                        result = true;
                    }
                }
                finally
                {
                    // This finally block runs for every outcome of the inner try, including the
                    // early return on Error. Editing continues only when the update succeeded and
                    // the arguments ask for it. For example, an Error result gives result false,
                    // so isContinueEdit is false, edit mode is cleared and the pane is rebuilt
                    // with false.
                    bool isContinueEdit = (result) ? i_commandParameter.Args.IsContinueEdit : false;

                    // Update Error notification value when error & close.
                    if (!isContinueEdit)
                    {
                        LogicViewModel.Agent.Browser.Status.IsEditProperty = false;
                    }

                    LogicViewModel.CabinetPlugInDataManager.PropertyItemsSelector.SetPropertyPaneItemsControl(isContinueEdit);
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// The Property update Check.
        /// </summary>
        /// <param name="i_propertyId">The Property ID.</param>
        /// <returns>If check out is success is true,If check out is failure is false.</returns>
        private bool propertyUpdateCheck(string i_propertyId)
        {
            // Runs in two stages. When a property id is given and the pane has file leaf name
            // data, the name and extension check runs first, and a failure stops here. After that,
            // a null id fails, while an empty id still reaches the single-property check.
            bool result = false;

            if (!string.IsNullOrEmpty(i_propertyId) &&
                LogicViewModel.Agent.Browser.Status.PropertyPaneData.GetPropertyItemData("Selnevel.elroVo.FileLeafName") != null)
            {
                result = checkAndRefrectExtension();
                // Cleared after the name check so that a confirmation shown there does not keep
                // blocking fixPropertiesUpdating.
                LogicViewModel.Agent.Browser.Status.PropertyPaneData.IsShownMessageWithCheck = false;

                if (!result)
                {
                    return result;
                }
            }

            // Proposal is null if.
            if (i_propertyId == null)
            {
                return false;
            }
            // Set around the single-property check so that an update arriving while its message is
            // up is refused, then cleared whatever the outcome.
            LogicViewModel.Agent.Browser.Status.PropertyPaneData.IsShownMessageWithCheck = true;

            result = checkAndRefrectPropertyValue(i_propertyId);
            LogicViewModel.Agent.Browser.Status.PropertyPaneData.IsShownMessageWithCheck = false;

            return result;
       }

        /// <summary>
        /// About Property update.
        /// </summary>
        /// <param name="i_commandParameter">The Command Parameter.</param>
        /// <returns>Command processing result.</returns>
        private CDtResultData updateProperties(CDtCommandParameter i_commandParameter)
        {
            CDtResultData resultData = new CDtResultData(DtResultType.Success);

            // Marks the update as running before any work starts; fixPropertiesUpdating rejects
            // further updates while it is true, and this method does not clear it.
            LogicViewModel.LogicStatus.IsPropertyUpdating = true;

            // Only changed properties are sent; with none, the default Success result is returned
            // and no command is pushed.
            IList<CDtItemProperty> updateItemList = LogicViewModel.Agent.Browser.Status.PropertyPaneData.GetUpdatedPropertiesList();
            if (updateItemList != null && updateItemList.Count > 0)
            {
                IList<IDtViewItemInfo> fileListViewSelectedItems = LogicViewModel.Agent.Browser.Status.PropertyPaneData.PropertyDisplayViewItemInfoList;
                // Runs before the command is built, so a single file's new leaf name already
                // carries its extension when it is sent.
                convertFileLeafName(fileListViewSelectedItems, updateItemList);

                CDtTreeItemViewModel navigationData = LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                // Falls back to the file list's parent node when no navigation node is selected.
                if (navigationData == null)
                {
                    navigationData = LogicViewModel.Agent.Browser.Status.FileListData.ParentNode;
                }

                CDtFilesPropertyUpdateCommand filesPropertyUpdateCommand = null;
                // Working folders get their own command. Other locations use the cabinet command,
                // which also receives the pane's auto-update flag.
                if (navigationData.ViewItem is CDtWorkingFolder)
                {
                    filesPropertyUpdateCommand = CDtCabinetCommandManager.getItemsPropertyUpdateCommandWF(LogicViewModel, i_commandParameter, navigationData, updateItemList, fileListViewSelectedItems);
                }
                else
                {
                    filesPropertyUpdateCommand = CDtCabinetCommandManager.getItemsPropertyUpdateCommand(LogicViewModel, i_commandParameter, navigationData, updateItemList, fileListViewSelectedItems, LogicViewModel.Agent.Browser.Status.PropertyPaneData.IsAutoUpdate);
                }

                // Execute Command.
                if (LogicViewModel.ActionCommandInvoker.PushActionCommand(filesPropertyUpdateCommand))
                {
                    // Wait until command executing finish.
                    filesPropertyUpdateCommand.Wait();
                }
                else
                {
                    // A rejected push is reported as Error, which fixPropertiesUpdating treats as
                    // failure. An accepted command is waited on synchronously, and its own result
                    // data is returned.
                    resultData.Result = DtResultType.Error;
                    return resultData;
                }
                return filesPropertyUpdateCommand.ResultData;
            }
            return resultData;
        }

        /// <summary>
        /// Convert file leaf name.
        /// </summary>
        /// <param name="i_fileListViewSelectedItems">list of file list view selected items.</param>
        /// <param name="io_updateItemList">updated item list.</param>
        private static void convertFileLeafName(IList<IDtViewItemInfo> i_fileListViewSelectedItems, IList<CDtItemProperty> io_updateItemList)
        {
            // Applies only when exactly one item of file type is shown. Only the first file leaf
            // name entry in the update list is handled, and the method returns right after it
            // whether or not the value changed.
            if (i_fileListViewSelectedItems != null &&
                i_fileListViewSelectedItems.Count == 1 &&
                i_fileListViewSelectedItems[0].ViewItemType == DtFileType.File)
            {
                foreach (CDtItemProperty item in io_updateItemList)
                {
                    if (item.Item.Equals("Selnevel.elroVo.FileLeafName", StringComparison.OrdinalIgnoreCase))
                    {
                        //fix DS000424162.131209a start
                        bool isShowWarnExtension = true;
                        try
                        {
                            CDtUserSettings.SystemConfigurationXmlDocument.GetValue("isExtension", ref isShowWarnExtension);

                            if (!isShowWarnExtension)
                            {
                                string fileLeafName = i_fileListViewSelectedItems[0].FileLeafName;
                                string extension = System.IO.Path.GetExtension(fileLeafName);
                                // Example: a new value of summary with a current leaf name of
                                // report.pdf becomes summary.pdf after trimming; a current name
                                // with no extension leaves the value unchanged.
                                if (!string.IsNullOrEmpty(extension))
                                {
                                    //fix .140419a
                                    fileLeafName = CDtBrowserConvertUtility.TrimWhiteSpace(item.Value + extension);
                                    item.Value = fileLeafName;
                                }
                            }

                            return;
                        }
                        catch (CDtSystemConfigurationException ec)
                        {
                            CDtDefines.Logger.LogErrorException(ec);
                            return;
                        }
                        catch (ArgumentException ae)
                        {
                            CDtDefines.Logger.LogErrorException(ae);
                            return;
                        }

                        //fix DS000424162.131209a end
                    }
                }
            }
        }

        private bool canExecuteMemoEditCommand(CDtCommandParameter i_commandParameter)
        {
            CDtCommandParameter<CDtMemoArgs> cpara = i_commandParameter as CDtCommandParameter<CDtMemoArgs>;
            // The edit-mode blocker is skipped only for a typed memo parameter whose arguments
            // turn off the competition check; untyped parameters always get it.
            if (cpara == null || (cpara != null && cpara.Args.IsNecessaryCompetitionCheck))
            {
                // Is in editing mode? → Can't open memo dialog.
                if (CDtCabinetCheckCommon.IsEditMode(LogicViewModel))
                {
                    return false;
                }
            }

            if (CDtFaxLibraryCommon.IsFaxLibraryTabSelectedMenuDisable(LogicViewModel, i_commandParameter))
            {
                return false;
            }

            // The agent is chosen from the parameter, so the checks below look at whichever
            // browser, main or search, issued the command.
            CDtUIAgent targetAgent = CDtCabinetGetListCommon.GetAgentFromCommandParm(LogicViewModel, i_commandParameter);

            if (targetAgent.Browser.Status.FileListData.ParentNode != null &&
                targetAgent.Browser.Status.FileListData.ParentNode.RootNode != null)
            {
                IDtRootItemInfo viewItem = targetAgent.Browser.Status.FileListData.ParentNode.RootNode.ViewItem as IDtRootItemInfo;
                // A disconnected root item disables memo editing; roots that are not
                // IDtRootItemInfo skip this test.
                if (viewItem != null && !viewItem.IsConnected)
                {
                    return false;
                }
            }

            CDtFileItemWrapper fileSelectedItem = null;
            CDtWorkingFolderItem wfSelectedItem = null;

            // Memos are edited one file at a time: exactly one target of file type is required,
            // and it must be a cabinet file wrapper or a working-folder item.
            if (i_commandParameter.TargetItems == null ||
                i_commandParameter.TargetItems.Count != 1 ||
                !DtFileType.File.Equals(i_commandParameter.TargetItems[0].ViewItemType))
            {
                return false;
            }

            fileSelectedItem = i_commandParameter.TargetItems[0] as CDtFileItemWrapper;
            wfSelectedItem = i_commandParameter.TargetItems[0] as CDtWorkingFolderItem;

            if (fileSelectedItem == null && wfSelectedItem == null)
            {
                return false;
            }

            if (fileSelectedItem != null)
            {
                // Fix DS000337938.140318a Start
                CDtCabinet cabinet = null;
                if (targetAgent.Browser.Status.FileListData.ParentNode != null &&
                    targetAgent.Browser.Status.FileListData.ParentNode.LogicalRootNode != null)
                {
                    cabinet = targetAgent.Browser.Status.FileListData.ParentNode.LogicalRootNode.ViewItem as CDtCabinet;
                }

                //CategoryOpen Can'tMemo
                if (cabinet != null && !cabinet.IsCanMemo)
                {
                    // A cabinet that does not allow memos disables the command; without a cabinet
                    // root, both cabinet tests are skipped.
                    return false;
                }

                // メモが変更できない
                if (cabinet != null && cabinet.IsCanMemo && !cabinet.CanDeleteMemo)
                {
                    // verify metadata for memo
                    foreach (CDtItemProperty property in fileSelectedItem.ExtendProperties)
                    {
                        // When memos are allowed but cannot be deleted, the command follows the
                        // file's HasMemo property. A boxed true enables it, and any other value,
                        // including false or a non-bool, disables it. A file without the property
                        // falls through to true.
                        if ("Selnevel.elroVo.HasMemo".Equals(property.Item))
                        {
                            bool? hasMemo = property.Value as bool?;
                            if (hasMemo != null && hasMemo == true)
                            {
                                return true;
                            }

                            return false;
                        }
                    }
                }
                // Fix DS000337938.140318a End
            }
            else if (wfSelectedItem != null)
            {
                // Fix DS000317212.131227a Start
                if (!wfSelectedItem.CanEditMemoMenu)
                {
                    // Working-folder items rely on their own CanEditMemoMenu flag instead of
                    // cabinet settings.
                    return false;
                }
                // Fix DS000317212.131227a End
            }

            return true;
        }

        private bool executeMemoEditCommand(CDtCommandParameter i_commandParameter)
        {
            bool result = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // The target agent decides where the command runs from. In the search browser, the
                // command must pass the search window operation check and is marked as run from
                // the search window. The main browser refuses during a property edit or while the
                // search window's memo dialog is editing.
                CDtUIAgent targetAgent = CDtCabinetGetListCommon.GetAgentFromCommandParm(LogicViewModel, i_commandParameter);

                DtActionCommandRunFromType runFrom = DtActionCommandRunFromType.FromMainWindow;
                if (DtBrowserType.Search.Equals(targetAgent.Browser.Type))
                {
                    // Is searching? → Can't open memo dialog.
                    if (!CDtSearchCheck.CheckSearchWindowOperation(LogicViewModel, true, CDtLogicViewModel.Listener.GetIsSearching(LogicViewModel)))
                    {
                        // result is still false here, so a blocked search window reports that
                        // nothing ran.
                        return result;
                    }
                    runFrom = DtActionCommandRunFromType.FromSearchWindow;
                }
                else
                {
                    if (LogicViewModel.Agent.Browser.Status.IsEditProperty)
                    {
                        return result;
                    }

                    if (CDtSearchCheck.CheckSearchWindowMemoEditing(LogicViewModel))
                    {
                        // A memo is being edited in the search window (memo dialog is opened).
                        return result;
                    }
                }

                CDtTreeItemViewModel navigationData = targetAgent.Browser.Status.FileListData.ParentNode;
                if (navigationData != null)
                {
                    if (navigationData.ViewItem != null)
                    {
                        // Node types are compared exactly with GetType, so derived types do not
                        // match and fall through with result false. Cabinet, folder, category and
                        // category search nodes get the file memo command; a working folder gets
                        // the working-folder command, which is pushed without setting
                        // ActionCommandRunFrom.
                        if (typeof(CDtCabinet).Equals(navigationData.ViewItem.GetType()) ||
                            typeof(CDtFolderItemWrapper).Equals(navigationData.ViewItem.GetType()) ||
                            typeof(CDtCategory).Equals(navigationData.ViewItem.GetType()) ||
                            typeof(CDtCategorySearchItemWrapper).Equals(navigationData.ViewItem.GetType()))
                        {
                            CDtFileMemoEditCommand memoEditCommand = new CDtFileMemoEditCommand(
                                LogicViewModel,
                                i_commandParameter,
                                navigationData,
                                i_commandParameter.TargetItems[0]);
                            memoEditCommand.ActionCommandRunFrom = runFrom;
                            // result is whether the invoker accepted the command; the memo dialog
                            // command is not waited on here.
                            result = LogicViewModel.ActionCommandInvoker.PushActionCommand(memoEditCommand);
                        }
                        else if (typeof(CDtWorkingFolder).Equals(navigationData.ViewItem.GetType()))
                        {
                            CDtWorkingFolderItemMemoEditCommand memoEditCommand = new CDtWorkingFolderItemMemoEditCommand(
                                LogicViewModel,
                                i_commandParameter,
                                navigationData,
                                i_commandParameter.TargetItems[0]);
                            result = LogicViewModel.ActionCommandInvoker.PushActionCommand(memoEditCommand);
                        }
                    }
                }
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "result={0}", result);
            }
        }

        private bool canExecuteMemoUpdateCommand(CDtCommandParameter<CDtMemoArgs> i_commandParameter)
        {
            // 編集モード時はupdateできない
            if (LogicViewModel.Agent.Browser.Status.IsEditProperty)
            {
                // Memo updates are refused during a property edit session, in the disabled fax
                // library state, and, from the main browser, while the search pane is editing a
                // memo.
                return false;
            }

            if (CDtFaxLibraryCommon.IsFaxLibraryTabSelectedMenuDisable(LogicViewModel, i_commandParameter))
            {
                return false;
            }

            CDtUIAgent targetAgent = CDtCabinetGetListCommon.GetAgentFromCommandParm(LogicViewModel, i_commandParameter);

            if (targetAgent.Browser.Type != DtBrowserType.Search)
            {
                // Check whether subAgent(SearchPane) is editing Memo or not
                CDtUIAgent subAgent = LogicViewModel.GetTargetAgent(DtBrowserType.Search);
                if (subAgent != null && subAgent.Browser.Status.IsEditMemo)
                {
                    return false;
                }
            }

            IList<IDtViewItemInfo> fileListViewSelectedItems = targetAgent.Browser.Status.SelectedFileListItems;
            if (fileListViewSelectedItems == null)
            {
                // A null selection in the target browser disables the update.
                return false;
            }

            // 複数選択
            if (fileListViewSelectedItems.Count != 1)
            {
                // Exactly one file list item must be selected in the target browser, and the
                // parameter must carry at least one target; only the first target is examined.
                return false;
            }

            // データチェック
            if (i_commandParameter.TargetItems == null || i_commandParameter.TargetItems.Count == 0)
            {
                return false;
            }

            // CategoryOpen Can'tMemo
            // メモが変更できない
            CDtCabinet cabinet = null;
            if (targetAgent.Browser.Status.FileListData.ParentNode != null &&
                targetAgent.Browser.Status.FileListData.ParentNode.LogicalRootNode != null)
            {
                cabinet = targetAgent.Browser.Status.FileListData.ParentNode.LogicalRootNode.ViewItem as CDtCabinet;
                if (cabinet != null && !cabinet.CanDeleteMemo)
                {
                    // A cabinet root that cannot delete memos disables the update.
                    return false;
                }
            }

            // A cabinet file can be updated once its memo icon is visible, while a working-folder
            // item also needs CanDeleteMemoMenu. Any other target disables the command.
            CDtFileItemWrapper fileCabinetItem = i_commandParameter.TargetItems[0] as CDtFileItemWrapper;
            if (fileCabinetItem != null && fileCabinetItem.MemoIconVisibility == System.Windows.Visibility.Visible)
            {
                return true;
            }

            CDtWorkingFolderItem wfCabinetItem = i_commandParameter.TargetItems[0] as CDtWorkingFolderItem;
            if (wfCabinetItem != null && wfCabinetItem.MemoIconVisibility == System.Windows.Visibility.Visible && wfCabinetItem.CanDeleteMemoMenu)
            {
                return true;
            }

            return false;
        }

        private bool executeMemoUpdateCommand(CDtCommandParameter<CDtMemoArgs> i_commandParameter)
        {
            bool result = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // A null item in the arguments does nothing and returns false.
                IDtViewItemInfo item = i_commandParameter.Args.Item;
                if (item != null)
                {
                    CDtUIAgent targetAgent = CDtCabinetGetListCommon.GetAgentFromCommandParm(LogicViewModel, i_commandParameter);

                    //Get update type from memo.
                    CDtCommandParameter<CDtMemoArgs> cpTmp = i_commandParameter;
                    // memoUpdateType may be downgraded to NotUpdate below. cpTmp starts as the
                    // caller's parameter and may be replaced by a rebuilt one.
                    DtMemoUpdateType memoUpdateType = cpTmp.Args.MemoUpdateType;

                    //fix DS000327244.131226a.start
                    CDtMemoDialog dlg = targetAgent.GetMemoDialog() as CDtMemoDialog;
                    // The downgrade applies only when the agent has an open memo dialog and the
                    // request is an Update; otherwise the update type and the parameter pass
                    // through unchanged.
                    if (dlg != null)
                    {
                        if (DtMemoUpdateType.Update.Equals(memoUpdateType))
                        {
                            CDtFileItemWrapper cifw = cpTmp.Args.Item as CDtFileItemWrapper;
                            if (cifw != null)
                            {
                                // For the file the dialog shows, the dialog text is passed through
                                // TrimWhiteSpaceAndTab and written back. Then, if both texts are
                                // empty or equal and the icon colours match, nothing changed and
                                // the update becomes NotUpdate; for example, a null stored memo
                                // and empty dialog text count as equal.
                                if (cifw.EqualsLocation(dlg.Location, StringComparison.OrdinalIgnoreCase))
                                {
                                    dlg.MemoText = CDtBrowserConvertUtility.TrimWhiteSpaceAndTab(dlg.MemoText);

                                    if (((string.IsNullOrEmpty(cifw.Memo) && string.IsNullOrEmpty(dlg.MemoText)) || (cifw.Memo == dlg.MemoText)) && (cifw.MemoIconType == dlg.MemoIconColor))
                                    {
                                        memoUpdateType = DtMemoUpdateType.NotUpdate;
                                    }
                                }
                                else
                                {
                                    // fix DS000499323.150106a Start
                                    CDtDefines.Logger.LogError("EditMemoFile is not match.");
                                    // fix DS000499323.150106a End

                                    memoUpdateType = DtMemoUpdateType.NotUpdate;
                                    // When the dialog is open for another file, the mismatch is
                                    // logged, the update becomes NotUpdate, and cpTmp is replaced
                                    // by a new parameter for the same item. IsNecessaryToBeClosed
                                    // and IsSync are then read from that new parameter below, not
                                    // from the caller's parameter.
                                    CDtMemoArgs memoArgs = new CDtMemoArgs(item, memoUpdateType, true);
                                    cpTmp = new CDtCommandParameter<CDtMemoArgs>(DtCommandId.MemoUpdateCommandId, memoArgs);
                                }
                            }

                            // Working-folder items get the same comparison against the dialog;
                            // cpTmp.Args.Item still refers to the original item even if cpTmp was
                            // rebuilt.
                            CDtWorkingFolderItem cwfi = cpTmp.Args.Item as CDtWorkingFolderItem;
                            if (cwfi != null)
                            {
                                // fix DS000476507.140612a Start
                                if (cwfi.EqualsLocation(dlg.Location, StringComparison.OrdinalIgnoreCase))
                                {
                                    // fix DS000476507.140612a End
                                    dlg.MemoText = CDtBrowserConvertUtility.TrimWhiteSpaceAndTab(dlg.MemoText);
                                    if (((string.IsNullOrEmpty(cwfi.Memo) && string.IsNullOrEmpty(dlg.MemoText)) || (cwfi.Memo == dlg.MemoText)) && (cwfi.MemoIconType == dlg.MemoIconColor))
                                    {
                                        memoUpdateType = DtMemoUpdateType.NotUpdate;
                                    }
                                }
                                else
                                {
                                    // fix DS000499323.150106a Start
                                    CDtDefines.Logger.LogError("WorkingFolder EditMemoFile is not match.");
                                    // fix DS000499323.150106a End

                                    memoUpdateType = DtMemoUpdateType.NotUpdate;
                                    CDtMemoArgs memoArgs = new CDtMemoArgs(item, memoUpdateType, true);
                                    cpTmp = new CDtCommandParameter<CDtMemoArgs>(DtCommandId.MemoUpdateCommandId, memoArgs);
                                }
                                // fix DS000476507.140612a Start
                            }
                            // fix DS000476507.140612a End
                        }
                    }

                    //fix DS000327244.131226a.end
                    if (typeof(CDtFileItemWrapper).Equals(item.GetType()))
                    {
                        // The exact type decides the command. A cabinet file wrapper gets the file
                        // memo update command, marked as run from the search window when the
                        // target is the search browser. An item of any type other than the two
                        // handled here pushes nothing and returns false.
                        CDtFileMemoUpdateCommand memoUpdateCommand = CDtCabinetCommandManager.getMemoUpdateCommand(
                            LogicViewModel,
                            cpTmp,
                            targetAgent.Browser.Status.FileListData.ParentNode,
                            item,
                            memoUpdateType,
                            cpTmp.Args.IsNecessaryToBeClosed);

                        if (DtBrowserType.Search.Equals(targetAgent.Browser.Type))
                        {
                            memoUpdateCommand.ActionCommandRunFrom = DtActionCommandRunFromType.FromSearchWindow;
                        }

                        result = LogicViewModel.ActionCommandInvoker.PushActionCommand(memoUpdateCommand);
                        // When IsSync is set on the effective parameter, the method blocks until
                        // the pushed command finishes; otherwise it returns as soon as the invoker
                        // accepts the command.
                        if (result && ((CDtCommandParameter)cpTmp).IsSync)
                        {
                            memoUpdateCommand.Wait();
                        }
                    }
                    else if (typeof(CDtWorkingFolderItem).Equals(item.GetType()))
                    {
                        CDtWorkingFolderItemMemoUpdateCommand memoUpdateCommand =
                          CDtCabinetCommandManager.getWorkingFolderItemMemoUpdateCommand(
                            LogicViewModel,
                            cpTmp,
                            targetAgent.Browser.Status.FileListData.ParentNode,
                            item,
                            memoUpdateType,
                            cpTmp.Args.IsNecessaryToBeClosed);

                        // Same push and optional wait for a working-folder item; its run-from
                        // value is not set here.
                        result = LogicViewModel.ActionCommandInvoker.PushActionCommand(memoUpdateCommand);
                        if (result && ((CDtCommandParameter)cpTmp).IsSync)
                        {
                            memoUpdateCommand.Wait();
                        }
                    }
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "result={0}", result);
            }
        }
    }
}
