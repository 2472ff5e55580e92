/*
 * Routes search-related commands to private handlers that check, run, cancel or save search work
 * against the search window's view model. CanExecute and Execute each compare the parameter's Id
 * with a fixed chain of command identifiers and forward to one handler; they return null for a
 * null parameter or an unmatched Id. The instance handlers share LogicViewModel, set by
 * InitializeMember, and the static CDtLogicViewModel.Listener, so InitializeMember must run before
 * any handler that reads LogicViewModel. A search runs from the search-window handler through
 * keyword and library-connection checks into a CDtSearchCommand pushed on the action command
 * invoker. Condition commands instead open a search window or refresh the open one.
 */
using System;
using System.Security.Permissions;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;

using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.Library.UI;

using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.ViewModel.UI;
using Selnevel.elroVo.DocumentModel.Common;



namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// Implements IDtCommandManager for the search command family only: this manager creates no
    /// action commands and has no sub-managers.
    /// </summary>
    public class CDtSearchCommandManager : IDtCommandManager
    {
        /// <summary>
        /// Supplies agents, logic status, the plug-in data manager and the action command invoker
        /// to every instance handler. It stays null until InitializeMember is called, and most
        /// execute handlers dereference it without a null check.
        /// </summary>
        public CDtLogicViewModel LogicViewModel { get; set; }

        /// <summary>
        /// Leaves LogicViewModel unset; the creating code has to follow construction with
        /// InitializeMember.
        /// </summary>
        internal CDtSearchCommandManager()
        {}

        /// <summary>
        /// Replaces the view model used by every later call, so calling it again moves all
        /// following commands onto the new view model.
        /// </summary>
        public void InitializeMember(CDtLogicViewModel i_logicViewModel)
        {
            LogicViewModel = i_logicViewModel;
        }

        /// <summary>
        /// Null is returned both for a null parameter and for an Id outside the chain, so callers
        /// can tell "not handled here" apart from a handler's false. SearchEasyHisitoriesSet has a
        /// branch in Execute but none here, so its check comes back null.
        /// </summary>
        public Nullable<bool> CanExecute(CDtCommandParameter i_commandParameter)
        {
            Nullable<bool> result = null;

            if (i_commandParameter == null)
            {
                return null;
            }

            // The as-cast yields null when the parameter is not the search-condition generic type.
            // The Search and condition handlers then receive null and answer false instead of
            // throwing.
            CDtCommandParameter<CDtSearchConditionData> adSearchParameter
                = i_commandParameter as CDtCommandParameter<CDtSearchConditionData>;

            // Only the first matching branch runs, and each Id is compared with Equals against the
            // parameter's Id.
            if (DtCommandId.Search.Equals(i_commandParameter.Id))
            {
                result = canExecuteSearchExecuteCommand(adSearchParameter);
            }
            else if (DtCommandId.LoadSearchResultCommand.Equals(i_commandParameter.Id) || DtCommandId.DtFunc_Search.Equals(i_commandParameter.Id))
            {
                // LoadSearchResultCommand and DtFunc_Search share one check, and that check
                // accepts every parameter.
                result = canExecuteSearchEasyExecuteCommand(i_commandParameter);
            }
            else if (DtCommandId.CancelSearch.Equals(i_commandParameter.Id))
            {
                result = canExecuteSearchCancelCommand(i_commandParameter);
            }
            else if (DtCommandId.DtWI_0001_0028.Equals(i_commandParameter.Id))
            {
                result = canExecuteSearchEasyModeCommand(i_commandParameter);
            }
            else if (DtCommandId.DtWI_0001_0029.Equals(i_commandParameter.Id))
            {
                result = canExecuteSearchDetailModeCommand(i_commandParameter);
            }
            else if (DtCommandId.SelectTargetLocation.Equals(i_commandParameter.Id))
            {
                result = canExecuteSearchLocationChangeCommand(i_commandParameter);
            }
            else if (DtCommandId.SelectFolderReference.Equals(i_commandParameter.Id))
            {
                result = canExecuteSearchFolderReferenceCommand(i_commandParameter);
            }
            else if (DtCommandId.SelectIndexSearch.Equals(i_commandParameter.Id))
            {
                result = canExecuteSearchIndexSaveCommand(i_commandParameter);
            }
            else if (DtCommandId.SelectDataBaseSearch.Equals(i_commandParameter.Id))
            {
                result = canExecuteSearchDBSaveCommandId(i_commandParameter);
            }
            else if (DtCommandId.SelectCategoryIndexSearch.Equals(i_commandParameter.Id))
            {
                result = canExecuteSearchCategoryIndexSaveCommandId(i_commandParameter);
            }
            else if (DtCommandId.SelectCategoryContentsSearch.Equals(i_commandParameter.Id))
            {
                result = canExecuteSearchCategoryContentsSaveCommandId(i_commandParameter);
            }
            else if (DtCommandId.SelectCategorySynonymDictionarySearch.Equals(i_commandParameter.Id))
            {
                result = canExecuteSearchCategorySynonymDictionarySaveCommandId(i_commandParameter);
            }
            else if (DtCommandId.SearchFrontMode.Equals(i_commandParameter.Id))
            {
                result = canExecuteSearchFrontModeCommand(i_commandParameter);
            }
            else if (DtCommandId.SelectPropertyChange.Equals(i_commandParameter.Id))
            {
                // A parameter that does not carry an int becomes null through the cast, and the
                // property-change check then reports false.
                result = canExecuteSearchPropertyChangeCommand(i_commandParameter as CDtCommandParameter<int>);
            }
            else if (DtCommandId.DtWI_0001_0037.Equals(i_commandParameter.Id))
            {
                result = canExecuteSearchConditionExecuteCommand(adSearchParameter);
            }
            else if (DtCommandId.ClearSearchCondition.Equals(i_commandParameter.Id))
            {
                result = canExecuteSearchClearCommand(i_commandParameter);
            }

            return result;
        }

        /// <summary>
        /// Uses the same dispatch as CanExecute plus a branch for SearchEasyHisitoriesSet. It does
        /// not call CanExecute first, so each handler repeats its own null and state checks. It
        /// returns null for a null parameter or an unknown Id.
        /// </summary>
        public Nullable<bool> Execute(CDtCommandParameter i_commandParameter)
        {
            Nullable<bool> result = null;

            if (i_commandParameter == null)
            {
                return null;
            }

            CDtCommandParameter<CDtSearchConditionData> adSearchParameter = i_commandParameter as CDtCommandParameter<CDtSearchConditionData>;
            // This string-typed view of the parameter goes to the easy-search and location-change
            // handlers. Both return false when the cast produced null.
            CDtCommandParameter<string> adStrParameter = i_commandParameter as CDtCommandParameter<string>;
            if (DtCommandId.Search.Equals(i_commandParameter.Id))
            {
                result = executeSearchExecuteCommand(adSearchParameter);
            }
            else if (DtCommandId.LoadSearchResultCommand.Equals(i_commandParameter.Id) || DtCommandId.DtFunc_Search.Equals(i_commandParameter.Id))
            {
                result = executeSearchEasyExecuteCommand(adStrParameter);
            }
            else if (DtCommandId.SearchEasyHisitoriesSet.Equals(i_commandParameter.Id))
            {
                result = executeSearchEasyHisitoriesSetCommand(i_commandParameter);
            }
            else if (DtCommandId.CancelSearch.Equals(i_commandParameter.Id))
            {
                result = executeSearchCancelCommand(i_commandParameter);
            }
            else if (DtCommandId.DtWI_0001_0028.Equals(i_commandParameter.Id))
            {
                result = executeSearchEasyModeCommand(i_commandParameter);
            }
            else if (DtCommandId.DtWI_0001_0029.Equals(i_commandParameter.Id))
            {
                result = executeSearchDetailModeCommand(i_commandParameter);
            }
            else if (DtCommandId.SelectTargetLocation.Equals(i_commandParameter.Id))
            {
                result = executeSearchLocationChangeCommand(adStrParameter);
            }
            else if (DtCommandId.SelectFolderReference.Equals(i_commandParameter.Id))
            {
                result = executeSearchFolderReferenceCommand(i_commandParameter);
            }
            else if (DtCommandId.SelectIndexSearch.Equals(i_commandParameter.Id))
            {
                result = executeSearchIndexSaveCommand(i_commandParameter);
            }
            else if (DtCommandId.SelectDataBaseSearch.Equals(i_commandParameter.Id))
            {
                result = executeSearchDBSaveCommandId(i_commandParameter); 
            }
            else if (DtCommandId.SelectCategoryIndexSearch.Equals(i_commandParameter.Id))
            {
                result = executeSearchCategoryIndexSaveCommandId(i_commandParameter);
            }
            else if (DtCommandId.SelectCategoryContentsSearch.Equals(i_commandParameter.Id))
            {
                result = executeSearchCategoryContentsSaveCommandId(i_commandParameter);
            }
            else if (DtCommandId.SelectCategorySynonymDictionarySearch.Equals(i_commandParameter.Id))
            {
                result = executeSearchCategorySynonymDictionarySaveCommandId(i_commandParameter);
            }
            else if (DtCommandId.SearchFrontMode.Equals(i_commandParameter.Id))
            {
                result = executeSearchFrontModeCommand(i_commandParameter);
            }
            else if (DtCommandId.SelectPropertyChange.Equals(i_commandParameter.Id))
            {
                result = executeSearchPropertyChangeCommand(i_commandParameter as CDtCommandParameter<int>);
            }
            else if (DtCommandId.DtWI_0001_0037.Equals(i_commandParameter.Id))
            {
                result = executeSearchConditionExecuteCommand(adSearchParameter);
            }
            else if (DtCommandId.ClearSearchCondition.Equals(i_commandParameter.Id))
            {
                result = executeSearchClearCommand(i_commandParameter);
            }

            return result;
        }

        public IDtActionCommandInvokable GetActionCommand(DTActionCommandType i_actionCommandType,
                                          object[] i_args)
        {
            // No action commands are created through this manager; the result is null whatever the
            // type and arguments.
            return null;
        }

        public IDtCommandManager GetSubCommandManager(DtCommandManagerType i_subCommandManagerType)
        {
            // Search has no nested command managers; every requested type yields null.
            return null;
        }

        #region CanExecute

        /// <summary>
        /// A search needs a condition whose Location is non-empty before
        /// CDtSearchCheck.CheckValueBox is consulted. For example, Args with Location "" returns
        /// false without reaching CheckValueBox.
        /// </summary>
        private static bool canExecuteSearchExecuteCommand(
            CDtCommandParameter<CDtSearchConditionData> i_commandParameter)
        {
            if (i_commandParameter == null ||
                i_commandParameter.Args == null ||
                string.IsNullOrEmpty(i_commandParameter.Args.Location))
            {
                return false;
            }

            return CDtSearchCheck.CheckValueBox(i_commandParameter.Args);
        }

        /// <summary>
        /// Runs the search window's Search action. It checks that the window may be operated,
        /// normalises the condition, marks the display as searching and delegates to searchExecute.
        /// The try/finally makes the end log record the final result on every return path,
        /// including early returns.
        /// </summary>
        private bool executeSearchExecuteCommand(
            CDtCommandParameter<CDtSearchConditionData> i_commandParameter)
        {
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", GetType().Name,
                            CIwLogger.GetMethodName("executeSearchExecuteCommand")));

                if (i_commandParameter == null ||
                    i_commandParameter.Args == null)
                {
                    return result;
                }

                // The search agent is fetched before the operation check and may be null. When it
                // is null no search starts and false is returned, although the operation check
                // still runs.
                CDtUIAgent targetAgent = LogicViewModel.GetTargetAgent(DtBrowserType.Search);
                // 300330 Start
                if (!CDtSearchCheck.CheckSearchWindowOperation(LogicViewModel, true,
                                                               CDtLogicViewModel.Listener.GetIsSearching(LogicViewModel)))
                {
                    return result;
                }
                // 300330 End
                CDtSearchConditionData newCondition = CDtSearchManagerCommon.SetSearchConditionData(
                                                                             i_commandParameter.Args);
                // searchExecute searches with the normalised condition from
                // SetSearchConditionData. The original parameter is passed along so its
                // BrowserType can be set there.
                if (targetAgent != null)
                {
                    // An advanced search that is already running blocks a new one. Other execute
                    // types may start while the listener still reports searching.
                    if (DtSearchExecuteType.AdvanceSearch.Equals(targetAgent.Browser.Status.SearchViewModel.ExecuteType) &&
                        CDtLogicViewModel.Listener.GetIsSearching(LogicViewModel))
                    {
                        return result;
                    }

                    // The searching display is switched on before the attempt, so the UI shows
                    // activity during the keyword and connection checks. It is switched back off
                    // below when no search command was pushed, for example after a rejected
                    // keyword.
                    CDtLogicViewModel.Listener.SetSearchingDisplayMode(LogicViewModel, true, typeof(CDtSearchCommand));

                    result = searchExecute(i_commandParameter, newCondition);

                    // 検索を行かなかった場合は検索中の表示を解除する
                    if (!CDtLogicViewModel.Listener.IsPushSearchCommand)
                    {
                        CDtLogicViewModel.Listener.SetSearchingDisplayMode(LogicViewModel, false, typeof(CDtSearchCommand));
                    }
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", GetType().Name,
                            CIwLogger.GetMethodName("executeSearchExecuteCommand")),
                            "result={0}", result);
            }
        }

        /// <summary>
        /// Checks the keyword and the library connection for the location chosen in the search
        /// window, records a history entry, then hands off to the easy or the detail executor
        /// according to EasySearchValid. The attribute demands unmanaged-code permission from
        /// callers. Every early return yields false, sometimes after a message box; only a
        /// successful push makes the result true.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        private bool searchExecute(CDtCommandParameter i_commandParameter, CDtSearchConditionData i_condition)
        {
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", GetType().Name,
                            CIwLogger.GetMethodName("searchExecute")));

                // 検索キーを取得して、入力可能かチェックする
                if (!CDtLogicViewModel.Listener.CheckKeyword(LogicViewModel, i_condition))
                {
                    return result;
                }

                CDtUIAgent searchAgent = LogicViewModel.GetTargetAgent(DtBrowserType.Search);
                // Without a search agent there is no window to own messages or run the search, so
                // the method stops with false.
                if (searchAgent == null) return result;


                bool invalidWindow = false;
                // Records that a search window existed on entry. The connection check below can
                // show dialogs during which the window may close, and the later test uses this
                // flag to stop quietly in that case.
                if (LogicViewModel.LogicStatus.SearchWindow != null)
                {
                    //表示状況での呼出
                    invalidWindow = true;
                }
                
                bool isSearchLibraryConnected = false;
                bool findLibrary = false; ;

                // Everything in the following block depends on this tree item. When it is null,
                // isSearchLibraryConnected stays false and the "not connected" message below is
                // shown.
                ViewModel.Common.CDtTreeItemViewModel locateItem = CDtLogicViewModel.Listener.GetSearchLocationDirectoryItem(LogicViewModel);
                if (locateItem != null)
                {
                    //区分別検索ではCabinet検索　かつ　区分検索が出来ない状態かは検索不可
                    if (searchAgent.Browser.Status.SearchViewModel.IsCategorySearchValid == true &&
                        i_condition.IsCategoryContentsSearch == false && i_condition.IsCategoryIndexSearch == false)
                    {
                        // When category search is valid for the location, a condition that selects
                        // neither category contents nor category index search is refused. The
                        // refusal shows message MG_SEA_0022 with error property "081" before any
                        // connection attempt.
                        CDtMessageData messageData =
                            CDtBrowserMessageBoxHelper.GetMessageData("MG_SEA_0022",
                            CDtBrowserErrorCodeManager.Instance.GetProperty("081"));
                        CDtBrowserMessageBoxHelper.ShowMessageBox(searchAgent.OwnerWindow,messageData);
                        return result;
                    }


                    // Only advanced searches reconcile the cabinet and run the connection check
                    // here. Other execute types just ask the listener whether the library is
                    // already connected.
                    if (DtSearchExecuteType.AdvanceSearch.Equals(searchAgent.Browser.Status.SearchViewModel.ExecuteType))
                    {
                        CDtCabinet libraryItem = locateItem.ViewItem as CDtCabinet;
                        CDtCabinet cabinet = i_condition.Cabinet as CDtCabinet;
                        if (libraryItem != null && libraryItem.LibraryData != null &&
                                cabinet != null && cabinet.LibraryData != null)
                        {
                            // If the tree location's library mode differs from that of the
                            // condition's cabinet, the condition is retargeted to the tree item
                            // and its cabinet. findLibrary then tells the connection check to look
                            // the library up again.
                            if (!libraryItem.LibraryData.LibraryMode.Equals(cabinet.LibraryData.LibraryMode))
                            {
                                findLibrary = true;
                                i_condition.LocationRootTreeViewItem = locateItem;
                                i_condition.Cabinet = libraryItem;
                            }
                        }

                        // The listener's cabinet is captured before the connection check, so a
                        // change made during the check can be detected afterwards.
                        CDtCabinet previousLibraryCabinet = ((CDtSearchManagerBase)CDtLogicViewModel.Listener).SearchLocation.Cabinet;
                        DtResultType connectResult = CDtSearchManagerCommon.CheckLibraryConnected(
                                                    LogicViewModel,
                                                    i_condition.Location,
                                                    i_condition.Root,
                                                    findLibrary);
                        if (DtResultType.Success.Equals(connectResult))
                        {
                            isSearchLibraryConnected = true;
                            // When the listener's cabinet now differs from the captured one, the
                            // condition is repointed to the listener's current tree item and
                            // cabinet. The search then runs where the search location points after
                            // the check, not where the condition pointed before.
                            if (previousLibraryCabinet != null &&
                                !previousLibraryCabinet.Equals(((CDtSearchManagerBase)CDtLogicViewModel.Listener).SearchLocation.Cabinet))
                            {
                                // The new selection was returned to the selected cabinet for the condition
                                // of a search because of connection dialog cancellation.
                                i_condition.LocationRootTreeViewItem
                                    = ((CDtSearchManagerBase)CDtLogicViewModel.Listener).SearchLocation.LibraryTreeViewItem;
                                i_condition.Cabinet = ((CDtSearchManagerBase)CDtLogicViewModel.Listener).SearchLocation.Cabinet;
                            }
                        }

                        // The window existed on entry but has gone after the connection step, so
                        // the method returns false without showing any message.
                        if (invalidWindow && LogicViewModel.LogicStatus.SearchWindow == null)
                        {
                            // 表示状況で呼出だが、検索ウィンドウ：閉じている。3.5オブジェクトが画面に残っている。runで無視し表示状況でボタン押下を想定
                            return result;
                        }
                    }
                    else
                    {
                        // Non-advanced execute types need no connection step; the listener's
                        // current connection state decides.
                        isSearchLibraryConnected = ((CDtSearchManagerBase)CDtLogicViewModel.Listener).IsLibraryConnected(LogicViewModel);
                    }
                }
                // This branch is reached for a null location item, a failed advanced connection,
                // or a listener reporting no connection. It shows message MG_SEA_0016 with error
                // property "051".
                if (!isSearchLibraryConnected)
                {
                    CDtMessageData messageData =
                        CDtBrowserMessageBoxHelper.GetMessageData("MG_SEA_0016",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("051"));
                    CDtBrowserMessageBoxHelper.ShowMessageBox(searchAgent.OwnerWindow,messageData);
                    return result;
                }

                // Bug84858 start @@@20180105
                i_commandParameter.BrowserType = DtBrowserType.Search;
                // Bug84858 end @@@20180105

                if (i_condition.EasySearchValid)
                {
                    // Easy searches store history with an empty location string. Detail searches
                    // store LocationLibrary and also refresh history from the selected properties.
                    // History is written before the command is pushed, so it is kept even when the
                    // push fails.
                    CDtSearchManagerCommon.AddSearchHistory(searchAgent, i_condition, string.Empty);

                    result = executeEasySearch(i_commandParameter, i_condition);
                }
                else
                {
                    // Bug84744 start @@@201711206
                    string addLocation = i_condition.LocationLibrary;
                    CDtSearchManagerCommon.AddSearchHistory(searchAgent, i_condition, addLocation);
                    // Bug84744 end @@@201711206
                    CDtLogicViewModel.Listener.UpdateHistoryBySelectProperty(searchAgent);

                    result = executeDetailSearch(i_commandParameter, i_condition);
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", GetType().Name,
                            CIwLogger.GetMethodName("searchExecute")),
                            "result={0}", result);
            }
        }

        /// <summary>
        /// Builds a CDtSearchCommand for the condition's own LocationRootTreeViewItem and pushes it
        /// on the action command invoker. The listener's easy-search keywords are cleared first, so
        /// the detail search does not carry words from an earlier easy search. The push result is
        /// returned and also stored in IsPushSearchCommand, which executeSearchExecuteCommand reads
        /// afterwards.
        /// </summary>
        private bool executeDetailSearch(CDtCommandParameter i_commandParameter, CDtSearchConditionData i_condition)
        {
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", GetType().Name,
                            CIwLogger.GetMethodName("executeDetailSearch")));

                CDtUIAgent searchAgent = LogicViewModel.GetTargetAgent(DtBrowserType.Search);
                if (searchAgent == null) return result;

                // Without a location there is nothing to search, and false is returned before any
                // view is touched.
                if (string.IsNullOrEmpty(i_condition.Location)) return result;

                // When a plug-in data manager exists but has no grid view manager, the search is
                // skipped. A null plug-in data manager does not block it.
                if (LogicViewModel.CabinetPlugInDataManager != null &&
                    LogicViewModel.CabinetPlugInDataManager.CabinetGridViewManager == null) return result;

                // If the condition's root item is not a CDtTreeItemViewModel, the cast gives null
                // and no command is pushed, so the result stays false.
                ViewModel.Common.CDtTreeItemViewModel locationDirectoryItem
                    = i_condition.LocationRootTreeViewItem as ViewModel.Common.CDtTreeItemViewModel;

                if (locationDirectoryItem != null)
                {
                    // The file list for the condition's cabinet is cleared before the new command
                    // is pushed.
                    CDtSearchManagerCommon.ClearFileListView(
                        searchAgent, i_condition.Cabinet as IDtLocationData);

                    CDtLogicViewModel.Listener.EasySearchKeyword = null;

                    CDtSearchCommand cd
                        = new CDtSearchCommand(LogicViewModel,
                                               i_commandParameter,
                                               locationDirectoryItem,
                                               searchAgent.Browser.Status.SearchViewModel.CanIndexSearchEasyMode,
                                               i_condition);
                    // Marks the command as started from the search window.
                    // executeSearchCancelCommand cancels search commands by this same origin
                    // value.
                    cd.ActionCommandRunFrom = DtActionCommandRunFromType.FromSearchWindow;

                    CDtLogicViewModel.Listener.IsPushSearchCommand =
                        LogicViewModel.ActionCommandInvoker.PushActionCommand(cd);

                    result = CDtLogicViewModel.Listener.IsPushSearchCommand;
                    // The file list view is set for the location even when the push returned
                    // false.
                    CDtSearchManagerCommon.SetFileListView(LogicViewModel, locationDirectoryItem, i_condition);
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", GetType().Name,
                            CIwLogger.GetMethodName("executeDetailSearch")),
                            "result={0}", result);
            }
        }

        /// <summary>
        /// Differs from executeDetailSearch in two points. The location item comes from the
        /// listener's current search location rather than the condition. The condition's
        /// easy-search word list is stored on the listener as EasySearchKeyword before the command
        /// is pushed.
        /// </summary>
        private bool executeEasySearch(CDtCommandParameter i_commandParameter, CDtSearchConditionData i_condition)
        {
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", GetType().Name,
                            CIwLogger.GetMethodName("executeEasySearch")));

                CDtUIAgent searchAgent = LogicViewModel.GetTargetAgent(DtBrowserType.Search);
                if (searchAgent == null) return result;

                if (string.IsNullOrEmpty(i_condition.Location)) return result;

                if (LogicViewModel.CabinetPlugInDataManager != null &&
                    LogicViewModel.CabinetPlugInDataManager.CabinetGridViewManager == null)
                {
                    return result;
                }

                ViewModel.Common.CDtTreeItemViewModel locationDirectoryItem
                    = CDtLogicViewModel.Listener.GetSearchLocationDirectoryItem(LogicViewModel);

                // A null location item from the listener leaves the file list untouched and
                // returns false.
                if (locationDirectoryItem != null)
                {
                    CDtSearchManagerCommon.ClearFileListView(
                        searchAgent, i_condition.Cabinet as IDtLocationData);

                    // Set EasySearch Keyword
                    CDtLogicViewModel.Listener.EasySearchKeyword = i_condition.EasySearchWordList;

                    CDtSearchCommand cd = new CDtSearchCommand(LogicViewModel,
                                                               i_commandParameter,
                                                               locationDirectoryItem,
                                                               searchAgent.Browser.Status.SearchViewModel.
                                                                                       CanIndexSearchEasyMode,
                                                               i_condition);
                    cd.ActionCommandRunFrom = DtActionCommandRunFromType.FromSearchWindow;

                    // As in the detail path, the push result is shared through the listener so the
                    // calling handler can decide whether to clear the searching display.
                    CDtLogicViewModel.Listener.IsPushSearchCommand = LogicViewModel.ActionCommandInvoker.PushActionCommand(cd);

                    result = CDtLogicViewModel.Listener.IsPushSearchCommand;
                    CDtSearchManagerCommon.SetFileListView(LogicViewModel, locationDirectoryItem, i_condition);
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", GetType().Name,
                            CIwLogger.GetMethodName("executeEasySearch")),
                            "result={0}", result);
            }
        }

        /// <summary>
        /// Accepts every parameter, including a null one or one whose Args are null; filtering
        /// happens in executeSearchEasyExecuteCommand.
        /// </summary>
        private static bool canExecuteSearchEasyExecuteCommand(CDtCommandParameter i_commandParameter)
        {
            return true;
        }

        /// <summary>
        /// Opens or refreshes the search window from the main browser's quick-search text and
        /// carries the text into a new condition. IsSearchWindowShowing guards against re-entry: it
        /// is set on entry and cleared in finally, and a call made while it is set is logged and
        /// returns false. res starts as Failure, and if it is still Failure after the window is
        /// shown its error message is displayed.
        /// </summary>
        private bool executeSearchEasyExecuteCommand(CDtCommandParameter<string> i_commandParameter)
        {
            bool result = false;

            CDtResultData res = new CDtResultData(DtResultType.Failure);
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", GetType().Name,
                            CIwLogger.GetMethodName("executeSearchEasyExecuteCommand")));

                // Runs only for a string parameter whose owning browser is the main browser; any
                // other browser type returns false without setting the guard.
                if (i_commandParameter == null ||
                    !DtBrowserType.MainBrowser.Equals(LogicViewModel.Agent.Browser.Type))
                {
                    return result;
                }

                // A second request while a window is being opened is dropped with a warning
                // instead of opening a second window.
                if (LogicViewModel.LogicStatus.IsSearchWindowShowing)
                {
                    CDtDefines.Logger.LogWarning("SearchWindowShowing Cancel.");
                    return result;
                }
                // The guard is set before the window operation check, and the finally block resets
                // it on every exit, including the early returns.
                LogicViewModel.LogicStatus.IsSearchWindowShowing = true;

                // 300330 Start
                if (!CDtSearchCheck.CheckSearchWindowOperation(LogicViewModel, false,
                                                               CDtLogicViewModel.Listener.GetIsSearching(LogicViewModel)))
                {
                    return result;
                }
                // 300330 End

                string sCondition = i_commandParameter.Args;
                CDtSearchConditionData condition = null;

                // Easy mode, or a disabled detail control, builds a plain easy condition from the
                // text and counts as success. Otherwise the text is parsed into a detail
                // condition, and the helper fills res, possibly with an error message.
                if (LogicViewModel.Agent.Browser.Status.SearchViewModel.IsEasyMode ||
                    !LogicViewModel.Agent.Browser.Status.SearchViewModel.DetailCtrlIsEnable)
                {
                    condition = CDtSearchManagerCommon.CreateSearchCondition(
                                        LogicViewModel, true, sCondition);
                    res.Result = DtResultType.Success;
                }
                else
                {
                    // Bug 83994 Start 1st+3rd Extend Function
                    condition = CDtSearchManagerCommon.
                                CreateEasySearchDetailConditaionData(LogicViewModel, sCondition, res);
                    if (condition.DetailSearchValid)
                    {
                        // For a detail condition the search text becomes its first search value,
                        // so the emptiness test below looks at that value instead of the raw
                        // input.
                        sCondition = condition.SearchValue[0];
                    }
                    // Bug 83994 end
                }

                bool invalidWindow = false;
                // Remembers that a search window was open before the connection check, which may
                // show dialogs.
                if (LogicViewModel.LogicStatus.SearchWindow != null)
                {
                    //表示状況での呼出
                    invalidWindow = true;
                }

                // The connection result only feeds searchValid below. A failed connection still
                // opens the window; it just leaves ExecuteType unchanged.
                DtResultType connectResult = CDtSearchManagerCommon.CheckLibraryConnected(
                                                            LogicViewModel,
                                                            condition.Location,
                                                            condition.Root,
                                                            false);
                // The window was open on entry but closed during the connection check, so nothing
                // is shown and false is returned.
                if (invalidWindow && LogicViewModel.LogicStatus.SearchWindow == null)
                {
                    // 表示状況で呼出だが、検索ウィンドウ：閉じている。3.5オブジェクトが画面に残っている。runで無視し表示状況でボタン押下を想定
                    return result;
                }

                // Bug 83994 Start 2nd AND or OR search
                bool searchValid = false;
                if (DtResultType.Success.Equals(connectResult) && !string.IsNullOrEmpty(sCondition))
                {
                    // searchValid needs both a successful connection and non-empty text. For
                    // example, a connected library with empty input leaves ExecuteType at its
                    // previous value.
                    searchValid = true;
                }
                // Bug 83994 end
                CDtUIAgent agent = LogicViewModel.GetTargetAgent(DtBrowserType.Search);
                // An existing search window agent is reused: the location type is forced to
                // all-library-cabinet, ExecuteType is switched when searchValid is true, the
                // condition is loaded and the browser is shown. Without such an agent a new
                // CDtSearchWindow is built in the else branch.
                if (agent != null && agent.Browser != null)
                {
                    if (!DtSearchLocationType.AllLibraryCabinetSearch.Equals(agent.Browser.Status.SearchViewModel.SearchLocationType))
                    {
                        agent.Browser.Status.SearchViewModel.SearchLocationType = DtSearchLocationType.AllLibraryCabinetSearch;
                    }
                    // Bug 83994 Start 2nd AND or OR search
                    if (searchValid)
                    {
                        agent.Browser.Status.SearchViewModel.ExecuteType = DtSearchExecuteType.EasySearchDetail;
                    }
                    // Bug 83994 End

                    agent.SearchHelper.SetConditionData(condition);
                    // The method's result is whatever Show returns for the existing search
                    // browser.
                    result = agent.Browser.Show();

                    // Bug 83994 Start 5th same state message , show message after open window.
                    if (res.Result == DtResultType.Failure)
                    {
                        // The message is shown after Show, so the message box is owned by a window
                        // that is already visible.
                        CDtBrowserMessageBoxHelper.ShowMessageBox(agent.OwnerWindow,res.ErrorMessageData);
                    }
                    // Bug 83994 end
                }
                else
                {
                    // No search view model exists yet on this path, so the condition itself
                    // carries the location type and the index easy-mode flag. ExecuteType is set
                    // on the main agent's view model instead.
                    condition.SearchLocationType = DtSearchLocationType.AllLibraryCabinetSearch;
                    condition.CanIndexSearchEasyMode = ((CDtSearchManagerBase)CDtLogicViewModel.Listener).SearchLocation.
                                                                CanIndexSearchEasyMode;
                    // Bug 83994 Start 2nd AND or OR search
                    if (searchValid)
                    {
                        LogicViewModel.Agent.Browser.Status.SearchViewModel.ExecuteType = DtSearchExecuteType.EasySearchDetail;
                    }
                    // Bug 83994 End

                    CDtSearchWindow searchWindow = new CDtSearchWindow(LogicViewModel, condition);
                    // The window is stored in LogicStatus before Show. The invalidWindow tests in
                    // the handlers rely on this field being non-null while a window is open.
                    LogicViewModel.LogicStatus.SearchWindow = searchWindow;
                    searchWindow.Show();
                    // Bug 83994 Start 5th same state message , show message after open window.
                    if (res.Result == DtResultType.Failure)
                    {
                        CDtBrowserMessageBoxHelper.ShowMessageBox(searchWindow,res.ErrorMessageData);
                    }
                    // Bug 83994 end
                    result = true;
                }

                return result;
            }
            finally
            {
                // Cleared on every exit, so a failed or early-returning attempt does not block the
                // next quick search.
                LogicViewModel.LogicStatus.IsSearchWindowShowing = false;

                CDtDefines.Logger.LogLocalFunctionEnd(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", GetType().Name,
                            CIwLogger.GetMethodName("executeSearchEasyExecuteCommand")),
                            "result={0}", result);
            }
        }

        /// <summary>
        /// Reinitialises the main agent's search history view model and returns false only for a
        /// null parameter. No CanExecute branch exists for this Id, so its check returns null.
        /// </summary>
        private bool executeSearchEasyHisitoriesSetCommand(CDtCommandParameter i_commandParameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", GetType().Name,
                            CIwLogger.GetMethodName("executeSearchEasyHisitoriesSetCommand")));

                if (i_commandParameter == null)
                {
                    return false;
                }

                LogicViewModel.Agent.Browser.Status.SearchViewModel.HistoryViewModel.Initialize();

                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", GetType().Name,
                            CIwLogger.GetMethodName("executeSearchEasyHisitoriesSetCommand")));
            }
        }


        private static bool canExecuteSearchCancelCommand(CDtCommandParameter i_commandParameter)
        {
            // True for any non-null parameter, whether or not a search is running; Execute itself
            // checks the searching state.
            if (i_commandParameter == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Cancels running search action commands started from the search window, and only while
        /// the listener reports searching. It returns true when a cancel was requested and false
        /// when nothing was running.
        /// </summary>
        private bool executeSearchCancelCommand(CDtCommandParameter i_commandParameter)
        {
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", GetType().Name,
                            CIwLogger.GetMethodName("executeSearchCancelCommand")));

                if (i_commandParameter == null)
                {
                    return result;
                }

                if (CDtLogicViewModel.Listener.GetIsSearching(LogicViewModel))
                {
                    // Builds a one-entry type filter. The origin passed with it, FromSearchWindow,
                    // matches the ActionCommandRunFrom set on commands pushed by
                    // executeDetailSearch and executeEasySearch.
                    Collection<Type> actionCommandTypeCollection = new Collection<Type>();

                    actionCommandTypeCollection.Add(typeof(IDtSearchActionCommand));
                    LogicViewModel.ActionCommandInvoker.CancelExecutingActionCommand(
                                        actionCommandTypeCollection,
                                        null,
                                        DtActionCommandRunFromType.FromSearchWindow);
                    result = true;
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", GetType().Name,
                            CIwLogger.GetMethodName("executeSearchCancelCommand")),
                            "result={0}", result);
            }
        }

        private static bool canExecuteSearchEasyModeCommand(CDtCommandParameter i_commandParameter)
        {
            // Accepts any non-null parameter without looking at the search state.
            if (i_commandParameter == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Changes no state itself: it logs and returns true for any non-null parameter. The log
        /// uses a literal class name because a static method has no GetType().
        /// </summary>
        private static bool executeSearchEasyModeCommand(CDtCommandParameter i_commandParameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", "CDtSearchCommandManager",
                            CIwLogger.GetMethodName("executeSearchEasyModeCommand")));

                if (i_commandParameter == null)
                {
                    return false;
                }

                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", "CDtSearchCommandManager",
                            CIwLogger.GetMethodName("executeSearchEasyModeCommand")));
            }
        }

        /// <summary>
        /// Detail mode is refused only when the listener's location explicitly reports
        /// CanAttributeSearchDetail as false; a null value counts as allowed. For example, null
        /// gives true, true gives true and false gives false.
        /// </summary>
        private static bool canExecuteSearchDetailModeCommand(CDtCommandParameter i_commandParameter)
        {
            if (i_commandParameter == null)
            {
                return false;
            }

            bool? canAttributeSearchDetail = ((CDtSearchManagerBase)CDtLogicViewModel.Listener).SearchLocation.CanAttributeSearchDetail;
            if (!Nullable<bool>.Equals(canAttributeSearchDetail,null))
            {
                if (!canAttributeSearchDetail.Value)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Like the easy-mode handler, it only logs and reports whether a parameter was supplied.
        /// </summary>
        private static bool executeSearchDetailModeCommand(CDtCommandParameter i_commandParameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", "CDtSearchCommandManager",
                            CIwLogger.GetMethodName("executeSearchDetailModeCommand")));

                if (i_commandParameter == null)
                {
                    return false;
                }

                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", "CDtSearchCommandManager",
                            CIwLogger.GetMethodName("executeSearchDetailModeCommand")));
            }
        }

        /// <summary>
        /// Accepts every parameter; the location text is validated in the execute handler.
        /// </summary>
        private static bool canExecuteSearchLocationChangeCommand(CDtCommandParameter i_commandParameter)
        {
            return true;
        }

        /// <summary>
        /// Applies a location picked from the location list. For all-library-cabinet searches,
        /// IsSearchCondition is cleared. For change-place searches the location is looked up in
        /// history and its library connection checked; a failed connection replaces the location
        /// with an empty string. Other location types pass the location through with
        /// IsSearchCondition unchanged. The result is true whenever UpdateSearchLocation is
        /// reached.
        /// </summary>
        private bool executeSearchLocationChangeCommand(CDtCommandParameter<string> i_commandParameter)
        {
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", GetType().Name,
                            CIwLogger.GetMethodName("executeSearchLocationChangeCommand")));

                // A null or empty location string changes nothing and returns false.
                if (i_commandParameter == null || string.IsNullOrEmpty(i_commandParameter.Args))
                {
                    return result;
                }

                CDtUIAgent searchAgent = LogicViewModel.GetTargetAgent(DtBrowserType.Search);
                if (searchAgent == null) return result;

                string location = i_commandParameter.Args;
                // Bug84065 Start 2017.10.13 @@@ 履歴を参照し、サーバ接続する必要があるかチェックする必要がある
                if (DtSearchLocationType.AllLibraryCabinetSearch.Equals(
                        searchAgent.Browser.Status.SearchViewModel.SearchLocationType))
                {
                    CDtLogicViewModel.Listener.IsSearchCondition = false;
                }
                else if (DtSearchLocationType.ChangePlaceSearch.Equals(
                             searchAgent.Browser.Status.
                             SearchViewModel.SearchLocationType))
                {

                    // The history entry supplies the Location and Root used for the connection
                    // check. A missing entry, or one with an empty Location or Root, stops without
                    // changing the search location.
                    CDtSearchHistoryLocationData lctionData =
                        searchAgent.Browser.Status.SearchViewModel.HistoryViewModel.
                        GetLocationHistoryData(location);

                    if (lctionData == null || string.IsNullOrEmpty(lctionData.Location) || string.IsNullOrEmpty(lctionData.Root))
                    {
                        return result;
                    }

                    DtResultType contentIsDifferent =
                        CDtSearchManagerCommon.CheckLibraryConnected(
                                                        LogicViewModel,
                                                        lctionData.Location,
                                                        lctionData.Root,
                                                        false);
                    //サーバメッセージ有無
                    if (LogicViewModel.GetTargetAgent(DtBrowserType.Search) == null)
                    {
                        // The connection check can close the search window; when its agent is
                        // gone, the method returns false before updating the location.
                        return result;
                    }

                    // On a failed connection the location becomes empty. A message is shown only
                    // if the listener's root address is empty or differs from the history root,
                    // ignoring case. For example, a history root "X" and a current root "x" show
                    // no message.
                    if (DtResultType.Failure.Equals(contentIsDifferent))
                    {
                        location = string.Empty;
                        string rootAddress = ((CDtSearchManagerBase)CDtLogicViewModel.Listener).SearchLocation.RootAddress;
                        if (string.IsNullOrEmpty(rootAddress) ||
                            !lctionData.Root.Equals(rootAddress,StringComparison.OrdinalIgnoreCase))
                        {
                            CDtMessageData messageData =
                                CDtBrowserMessageBoxHelper.GetMessageData("MG_SEA_0016",
                                    CDtBrowserErrorCodeManager.Instance.GetProperty("061"));
                            CDtBrowserMessageBoxHelper.ShowMessageBox(searchAgent.OwnerWindow,messageData);
                        }
                    }
                    // Bug84065 End　
                    CDtLogicViewModel.Listener.IsSearchCondition = true;
                }

                ((CDtSearchManagerBase)CDtLogicViewModel.Listener).UpdateSearchLocation(LogicViewModel, location);

                result = true;
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", GetType().Name,
                            CIwLogger.GetMethodName("executeSearchLocationChangeCommand")),
                            "result={0}", result);
            }
        }

        private bool canExecuteSearchFolderReferenceCommand(CDtCommandParameter i_commandParameter)
        {
            // Folder browsing is allowed only when a parameter is given and no search is running.
            if (i_commandParameter != null &&
                !CDtLogicViewModel.Listener.GetIsSearching(LogicViewModel))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Requires a string-typed parameter but never reads its Args; the folder comes from the
        /// dialog in searchOpenFolderReference. After the location is set as an appointed-place
        /// search, the resulting location type decides IsSearchCondition. Appointed place stores
        /// the root node and sets it true, all-library-cabinet sets it false, and any other type
        /// sets it true.
        /// </summary>
        private bool executeSearchFolderReferenceCommand(CDtCommandParameter i_commandParameter)
        {
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", GetType().Name,
                            CIwLogger.GetMethodName("executeSearchFolderReferenceCommand")));

                if (i_commandParameter != null && (i_commandParameter is CDtCommandParameter<string>))
                {
                    CDtUIAgent searchAgent = LogicViewModel.GetTargetAgent(DtBrowserType.Search);
                    // 300330 Start
                    if (searchAgent == null ||
                        !CDtSearchCheck.CheckSearchWindowOperation(LogicViewModel, true,
                                                                   CDtLogicViewModel.Listener.GetIsSearching(LogicViewModel)))
                    {
                        return result;
                    }
                    // 300330 End

                    ViewModel.Common.CDtTreeItemViewModel item = searchOpenFolderReference();
                    // A cancelled dialog, or an item without a root node, returns false and leaves
                    // the location unchanged.
                    if (item == null || item.RootNode == null) return result;

                    searchAgent.SearchHelper.SetLocation(
                        DtSearchLocationType.AppointPlaceSearch, item.ViewItem.Address, true);
                    // The location type is read back after SetLocation, and the branches below act
                    // on whatever type the view model holds at that point.
                    DtSearchLocationType locationType = searchAgent.Browser.Status.SearchViewModel.SearchLocationType;

                    if (DtSearchLocationType.AppointPlaceSearch.Equals(locationType))
                    {
                        CDtLogicViewModel.Listener.SetUserSearchLocationTreeItem(item.RootNode);
                        CDtLogicViewModel.Listener.IsSearchCondition = true;

                    }
                    // Bug86210 Start @@@20190212
                    else if (DtSearchLocationType.AllLibraryCabinetSearch.Equals(locationType))
                    {
                        CDtLogicViewModel.Listener.IsSearchCondition = false;
                        // Bug86210 End　@@@20190212
                    }
                    else
                    {
                        //元画面はLibraryCabinet 変更画面は位置指定　からのフォルダ参照時対応
                        CDtLogicViewModel.Listener.IsSearchCondition = true;
                    }

                    ((CDtSearchManagerBase)CDtLogicViewModel.Listener).UpdateSearchLocation(LogicViewModel, item.ViewItem.Address);

                    result = true;
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", GetType().Name,
                            CIwLogger.GetMethodName("executeSearchFolderReferenceCommand")),
                    "result={0}", result);
            }
        }

        private static bool canExecuteSearchIndexSaveCommand(CDtCommandParameter i_commandParameter)
        {
            // Reports this command as not executable for every parameter; Execute does not consult
            // this check before running the save.
            return false;
        }

        /// <summary>
        /// Writes the selected cabinet's "unused index search" flag into the shared search
        /// container and saves the search pane settings file. All five conditions must hold: a
        /// search agent, rendered content, attribute search allowed, a selected cabinet (index at
        /// least 0) and index search available. It returns true only when the pane input data saves
        /// successfully.
        /// </summary>
        private bool executeSearchIndexSaveCommand(CDtCommandParameter i_commandParameter)
        {
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", GetType().Name,
                            CIwLogger.GetMethodName("executeSearchIndexSaveCommand")));

                if (i_commandParameter == null)
                {
                    return result;
                }

                CDtUIAgent searchAgent = LogicViewModel.GetTargetAgent(DtBrowserType.Search);
                if (searchAgent != null &&
                    searchAgent.Browser.Status.SearchViewModel.IsContentRendered &&
                    searchAgent.Browser.Status.SearchViewModel.CanAttributeSearch &&
                    CDtSearchHelper.SearchContainer.SearchCabinetInfo.SelectedItemsIndex >= 0 &&
                    searchAgent.Browser.Status.SearchViewModel.CanIndexSearch)
                {

                    // In index easy mode, when the browser listener and the search listener point
                    // at the same cabinet address (ignoring case), the main browser's flag is
                    // copied from the search window and the browser listener's properties are
                    // refreshed. The search listener's properties are refreshed in either case.
                    if (searchAgent.Browser.Status.SearchViewModel.CanIndexSearchEasyMode)
                    {
                        // Directly open from CSPlugin or indirectly?(like MenuCommand or Open Again)
                        if (((CDtSearchManagerBase)CDtLogicViewModel.BrowserListener).SearchLocation.CabinetAddress.
                                Equals(((CDtSearchManagerBase)CDtLogicViewModel.Listener).SearchLocation.CabinetAddress,
                                       StringComparison.OrdinalIgnoreCase))
                        {
                            LogicViewModel.Agent.Browser.Status.SearchViewModel.IsUnusedIndexSearch
                                = searchAgent.Browser.Status.SearchViewModel.IsUnusedIndexSearch;

                            // Bug84858 start @@@201801
                            ((CDtSearchManagerBase)CDtLogicViewModel.BrowserListener).SetProperties(LogicViewModel, LogicViewModel.Agent);
                        }

                        ((CDtSearchManagerBase)CDtLogicViewModel.Listener).SetProperties(LogicViewModel, searchAgent);
                    }

                    // SelectedItemsIndex was checked to be at least 0 above, so it can index the
                    // per-cabinet array. For example, index 2 stores the flag in the third slot.
                    CDtSearchHelper.SearchContainer.SearchCabinetInfo.IsUnusedIndexSearch
                        [CDtSearchHelper.SearchContainer.SearchCabinetInfo.SelectedItemsIndex]
                        = searchAgent.Browser.Status.SearchViewModel.IsUnusedIndexSearch;

                    // The settings file is written only after the pane input data saved
                    // successfully; a failed save leaves the result false.
                    if (CDtSearchPaneUserSettings.SaveSearchPaneInputData(searchAgent.Browser))
                    {
                        CDtUserSettings.SaveSearchPaneSettingFile();
                        result = true;
                    }
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", GetType().Name,
                            CIwLogger.GetMethodName("executeSearchIndexSaveCommand")),
                            "result={0}", result);
            }
        }

        private static bool canExecuteSearchDBSaveCommandId(CDtCommandParameter i_commandParameter)
        {
            // Reports the database save command as not executable for every parameter; Execute
            // does not consult this check.
            return false;
        }

        /// <summary>
        /// Follows the same pattern as the index save, but checks database-search availability and
        /// validity and stores IsUnusedDataBaseSearch. There is no easy-mode synchronisation step.
        /// </summary>
        private bool executeSearchDBSaveCommandId(CDtCommandParameter i_commandParameter)
        {
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", GetType().Name,
                            CIwLogger.GetMethodName("executeSearchDBSaveCommandId")));

                if (i_commandParameter == null)
                {
                    return result;
                }

                CDtUIAgent searchAgent = LogicViewModel.GetTargetAgent(DtBrowserType.Search);
                if (searchAgent != null &&
                    searchAgent.Browser.Status.SearchViewModel.IsContentRendered &&
                    searchAgent.Browser.Status.SearchViewModel.CanDataBaseSearch &&
                    CDtSearchHelper.SearchContainer.SearchCabinetInfo.SelectedItemsIndex >= 0 &&
                    searchAgent.Browser.Status.SearchViewModel.IsDataBaseSearchValid)
                {
                    CDtSearchHelper.SearchContainer.SearchCabinetInfo.IsUnusedDataBaseSearch
                        [CDtSearchHelper.SearchContainer.SearchCabinetInfo.SelectedItemsIndex]
                        = searchAgent.Browser.Status.SearchViewModel.IsUnusedDataBaseSearch;

                    if (CDtSearchPaneUserSettings.SaveSearchPaneInputData(searchAgent.Browser))
                    {
                        CDtUserSettings.SaveSearchPaneSettingFile();
                        result = true;
                    }
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", GetType().Name,
                            CIwLogger.GetMethodName("executeSearchDBSaveCommandId")),
                            "result={0}", result);
            }
        }

        private static bool canExecuteSearchCategoryIndexSaveCommandId(CDtCommandParameter i_commandParameter)
        {
            // Reports the category index save command as not executable for every parameter;
            // Execute runs without consulting it.
            return false;
        }

        /// <summary>
        /// Stores the selected cabinet's category index search flag and saves the settings file.
        /// canCategorySearch gates it and guarantees a valid selected index.
        /// </summary>
        private bool executeSearchCategoryIndexSaveCommandId(CDtCommandParameter i_commandParameter)
        {
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", GetType().Name,
                            CIwLogger.GetMethodName("executeSearchCategoryIndexSaveCommandId")));

                if (i_commandParameter == null)
                {
                    return result;
                }

                CDtUIAgent searchAgent = LogicViewModel.GetTargetAgent(DtBrowserType.Search);
                if (canCategorySearch(searchAgent))
                {
                    CDtSearchHelper.SearchContainer.SearchCabinetInfo.IsCategoryIndexSearch
                        [CDtSearchHelper.SearchContainer.SearchCabinetInfo.SelectedItemsIndex]
                        = searchAgent.Browser.Status.SearchViewModel.IsCategoryIndexSearch;

                    if (CDtSearchPaneUserSettings.SaveSearchPaneInputData(searchAgent.Browser))
                    {
                        CDtUserSettings.SaveSearchPaneSettingFile();
                        result = true;
                    }
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", GetType().Name,
                            CIwLogger.GetMethodName("executeSearchCategoryIndexSaveCommandId")),
                            "result={0}", result);
            }
        }

        private static bool canExecuteSearchCategoryContentsSaveCommandId(CDtCommandParameter i_commandParameter)
        {
            // Reports the category contents save command as not executable for every parameter.
            return false;
        }

        /// <summary>
        /// Same flow as the category index save, but it stores IsCategoryContentsSearch in the
        /// per-cabinet slot.
        /// </summary>
        private bool executeSearchCategoryContentsSaveCommandId(CDtCommandParameter i_commandParameter)
        {
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", GetType().Name,
                            CIwLogger.GetMethodName("executeSearchCategoryContentsSaveCommandId")));

                if (i_commandParameter == null)
                {
                    return result;
                }

                CDtUIAgent searchAgent = LogicViewModel.GetTargetAgent(DtBrowserType.Search);
                if (canCategorySearch(searchAgent))
                {
                    CDtSearchHelper.SearchContainer.SearchCabinetInfo.IsCategoryContentsSearch
                        [CDtSearchHelper.SearchContainer.SearchCabinetInfo.SelectedItemsIndex]
                        = searchAgent.Browser.Status.SearchViewModel.IsCategoryContentsSearch;

                    if (CDtSearchPaneUserSettings.SaveSearchPaneInputData(searchAgent.Browser))
                    {
                        CDtUserSettings.SaveSearchPaneSettingFile();
                        result = true;
                    }
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", GetType().Name,
                            CIwLogger.GetMethodName("executeSearchCategoryContentsSaveCommandId")),
                            "result={0}", result);
            }
        }

        private static bool canExecuteSearchCategorySynonymDictionarySaveCommandId(CDtCommandParameter i_commandParameter)
        {
            // Reports the synonym dictionary save command as not executable for every parameter.
            return false;
        }

        /// <summary>
        /// Same flow as the other category saves, but it stores IsCategorySynonymDictionarySearch.
        /// The result is true only when the pane input data saves successfully.
        /// </summary>
        private bool executeSearchCategorySynonymDictionarySaveCommandId(CDtCommandParameter i_commandParameter)
        {
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", GetType().Name,
                            CIwLogger.GetMethodName("executeSearchCategorySynonymDictionarySaveCommandId")));

                if (i_commandParameter == null)
                {
                    return result;
                }

                CDtUIAgent searchAgent = LogicViewModel.GetTargetAgent(DtBrowserType.Search);
                if (canCategorySearch(searchAgent))
                {
                    CDtSearchHelper.SearchContainer.SearchCabinetInfo.IsCategorySynonymDictionarySearch
                        [CDtSearchHelper.SearchContainer.SearchCabinetInfo.SelectedItemsIndex]
                        = searchAgent.Browser.Status.SearchViewModel.IsCategorySynonymDictionarySearch;

                    if (CDtSearchPaneUserSettings.SaveSearchPaneInputData(searchAgent.Browser))
                    {
                        CDtUserSettings.SaveSearchPaneSettingFile();
                        result = true;
                    }
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", GetType().Name,
                            CIwLogger.GetMethodName("executeSearchCategorySynonymDictionarySaveCommandId")),
                            "result={0}", result);
            }
        }

        /// <summary>
        /// Shared gate for the three category save commands. It returns true only with an agent,
        /// rendered content, category search allowed, a selected cabinet and category search valid.
        /// Because it checks SelectedItemsIndex, callers may use that index on the per-cabinet
        /// arrays.
        /// </summary>
        private static bool canCategorySearch(CDtUIAgent i_searchAgent)
        {
            if (i_searchAgent != null &&
                i_searchAgent.Browser.Status.SearchViewModel.IsContentRendered &&
                i_searchAgent.Browser.Status.SearchViewModel.CanCategorySearch &&
                CDtSearchHelper.SearchContainer.SearchCabinetInfo.SelectedItemsIndex >= 0 &&
                i_searchAgent.Browser.Status.SearchViewModel.IsCategorySearchValid)
            {
                return true;
            }

            return false;
        }


        private static bool canExecuteSearchFrontModeCommand(CDtCommandParameter i_commandParameter)
        {
            // Reports the front-mode command as not executable for every parameter.
            return false;
        }


        /// <summary>
        /// Only logs and returns true for any non-null parameter; it changes no state.
        /// </summary>
        private static bool executeSearchFrontModeCommand(CDtCommandParameter i_commandParameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", "CDtSearchCommandManager",
                            CIwLogger.GetMethodName("executeSearchFrontModeCommand")));

                if (i_commandParameter == null)
                {
                    return false;
                }

                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", "CDtSearchCommandManager",
                            CIwLogger.GetMethodName("executeSearchFrontModeCommand")));
            }
        }

        private static bool canExecuteSearchPropertyChangeCommand(CDtCommandParameter i_commandParameter)
        {
            // Accepts any non-null parameter, including one whose cast to the int-typed form in
            // Execute would fail.
            if (i_commandParameter == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A parameter that did not carry an int arrives here as null and yields false; otherwise
        /// it only logs and returns true.
        /// </summary>
        private static bool executeSearchPropertyChangeCommand(CDtCommandParameter<int> i_commandParameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", "CDtSearchCommandManager",
                            CIwLogger.GetMethodName("executeSearchPropertyChangeCommand")));

                if (i_commandParameter == null)
                {
                    return false;
                }

                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", "CDtSearchCommandManager",
                            CIwLogger.GetMethodName("executeSearchPropertyChangeCommand")));
            }
        }

        /// <summary>
        /// A stored-condition command is refused for a null parameter, and from the main browser
        /// also when it carries no condition. From other browser types a null Args still passes;
        /// for example, BrowserType Search with Args null gives true.
        /// </summary>
        private static bool canExecuteSearchConditionExecuteCommand(
            CDtCommandParameter<CDtSearchConditionData> i_commandParameter)
        {
            if (i_commandParameter == null)
            {
                return false;
            }

            if (DtBrowserType.MainBrowser.Equals(i_commandParameter.BrowserType) && i_commandParameter.Args == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs a stored search condition. It checks that the condition's location is usable,
        /// rebuilds history, picks change-place or appointed-place as the location type, then calls
        /// executeSearchCondition to refresh the open window or create one. IsSearchWindowShowing
        /// guards against re-entry as in the quick-search path. targetAgent is declared outside the
        /// try so the finally block can reset InvalidExcuteCondition on it.
        /// </summary>
        private bool executeSearchConditionExecuteCommand(
            CDtCommandParameter<CDtSearchConditionData> i_commandParameter)
        {
            bool result = false;

            CDtUIAgent targetAgent = null; // @@@20180105

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", GetType().Name,
                            CIwLogger.GetMethodName("executeSearchConditionExecuteCommand")));

                // A null parameter skips all work and returns false, and the end of the call is
                // still logged.
                if (i_commandParameter != null)
                {
                    if (LogicViewModel.LogicStatus.IsSearchWindowShowing)
                    {
                        CDtDefines.Logger.LogWarning("SearchWindowShowing Cancel.");
                        return result;
                    }
                    // Set before the operation check, so even the early returns below leave the
                    // guard for the finally block to clear.
                    LogicViewModel.LogicStatus.IsSearchWindowShowing = true;

                    targetAgent = LogicViewModel.GetTargetAgent(DtBrowserType.Search);
                    // 300330 Start
                    if (!CDtSearchCheck.CheckSearchWindowOperation(LogicViewModel, true,
                                                                   CDtLogicViewModel.Listener.GetIsSearching(LogicViewModel)) || // Bug89218 @@@20191003
                        ((CDtSearchManagerBase)CDtLogicViewModel.Listener).SearchLocation.IsConnectEvent)
                    {
                        // Returns when the window may not be operated or the listener's search
                        // location reports a connection event in progress.
                        return result;
                    }
                    // 300330 End

                    CDtSearchConditionData condition = i_commandParameter.Args;
                    DtResultType locationUsage = DtResultType.Failure;
                    bool invalidExcuteCondition = false; // Bug83240

                    // This inner try lets a NullReferenceException raised while the search agent
                    // disappears be handled by the catch below instead of escaping.
                    try
                    {
                        // 判定　sometimes search window instance has already shutdown.
                        if (targetAgent == null)
                        {
                            // Bug 84260 定義抹消null
                            CDtLogicViewModel.Listener = null;
                        }

                        bool invalidWindow = false;
                        // Remembers that a window was open before CheckSearchConditionLocation,
                        // which may show dialogs.
                        if (LogicViewModel.LogicStatus.SearchWindow != null)                            
                        {
                            invalidWindow = true;
                        }                        

                        // The result is Success, Failure or Error and decides below whether the
                        // condition runs, is replaced by a blank detail condition, or is deleted
                        // from storage.
                        locationUsage = CDtSearchManagerCommon.CheckSearchConditionLocation(LogicViewModel, condition, true);

                        // The window closed during the location check, so nothing further is shown
                        // and false is returned.
                        if (invalidWindow && LogicViewModel.LogicStatus.SearchWindow == null)
                        {
                            return result;
                        }

                        if (DtResultType.Success.Equals(locationUsage))
                        {
                            // Only a usable location gets its condition normalised; other results
                            // keep the stored condition for the branches below.
                            condition = CDtSearchManagerCommon.SetSearchConditionData(condition);
                        }

                        // History is reinitialised before it is queried for the condition's
                        // location.
                        LogicViewModel.Agent.Browser.Status.SearchViewModel.HistoryViewModel.Initialize();

                        DtSearchLocationType locationType = DtSearchLocationType.ChangePlaceSearch;
                        // Library＋Cabinet location error, if no hit in the history
                        if (LogicViewModel.Agent.Browser.Status.SearchViewModel.
                            HistoryViewModel.GetLocationHistoryData(condition.Location) == null)
                        {
                            // change place search to concentrate on the underneath of the designated virtual root.
                            locationType = DtSearchLocationType.AppointPlaceSearch;
                            // A location absent from history switches to appointed-place, and the
                            // condition's root tree item is stored on the listener as the user's
                            // search location.
                            CDtLogicViewModel.Listener.SetUserSearchLocationTreeItem(
                                    condition.LocationRootTreeViewItem as ViewModel.Common.CDtTreeItemViewModel);
                        }

                        // The initial setting of a display.
                        bool isExecute = false;
                        // The input value of a condition is taken over
                        string location = condition.Location;

                        // Success runs the condition. Failure additionally removes the stored
                        // condition from the main agent and the shared container. Both Failure and
                        // Error replace it with a new detail condition that keeps only Location
                        // and pass an empty location to executeSearchCondition, so the window
                        // opens without running a search.
                        if (DtResultType.Success.Equals(locationUsage))
                        {
                            isExecute = true;

                            // Bug 83578
                            cancelAdvanceSearch(condition);

                        }
                        else if (DtResultType.Failure.Equals(locationUsage) ||
                                 DtResultType.Error.Equals(locationUsage))
                        {
                            // Bug 83240 Start
                            invalidExcuteCondition = true;
                            if (DtResultType.Failure.Equals(locationUsage))
                            {
                                LogicViewModel.Agent.SearchHelper.RemoveSearchCondition(condition);
                                CDtSearchHelper.SearchContainer.DeleteSearchCondition(condition);
                            }

                            // Erase insufficient keyWord
                            condition = new CDtSearchConditionData("0", "2.0");

                            // keep detail search condition after false
                            condition.EasySearchValid = false;
                            // The replacement condition is marked as a detail search, so the
                            // window keeps showing detail mode after the failure.
                            condition.DetailSearchValid = true;
                            condition.Location = location;
                            location = string.Empty;
                            // Bug 83240 End

                        }

                        // Fetched again because the location check may have opened or closed the
                        // search window since the first lookup.
                        targetAgent = LogicViewModel.GetTargetAgent(DtBrowserType.Search);

                        // Bug 83240 Start
                        result = executeSearchCondition(targetAgent, condition, location, locationType, isExecute,
                                                        invalidExcuteCondition, DtResultType.Failure.Equals(locationUsage));
                        // Bug 83240 End

                    }
                    catch (NullReferenceException ex)
                    {
                        // When the Search agent key is still registered but the agent could not be
                        // reached, the exception is logged and false is returned; otherwise it is
                        // rethrown to the caller.
                        if (LogicViewModel.Agents.ContainsKey(DtBrowserType.Search))
                        {
                            // LogicViewModel.Agentにサーチエージェントは残っているが、
                            // targetAgent(LogicViewModel.Agents.Value)ではSearchが取得できない
                            CDtDefines.Logger.LogErrorException(ex);
                            return result;
                        }
                        throw;
                    }
                }

                return result;
            }
            finally
            {
                // Cleared on every path, so a later condition or quick search is not rejected as
                // re-entry.
                LogicViewModel.LogicStatus.IsSearchWindowShowing = false;

                // Resets the flag set by executeSearchCondition only while a search window is open
                // and an agent was obtained.
                if (LogicViewModel.LogicStatus.SearchWindow != null && targetAgent != null &&
                    targetAgent.Browser.Status.SearchViewModel.InvalidExcuteCondition)
                {
                    //Reset InvalidExcuteCondition
                    targetAgent.Browser.Status.SearchViewModel.InvalidExcuteCondition = false;
                }

                CDtDefines.Logger.LogLocalFunctionEnd(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", GetType().Name,
                            CIwLogger.GetMethodName("executeSearchConditionExecuteCommand")),
                            "result={0}", result);
            }
        }

        /// <summary>
        /// Needs both a parameter and a search agent. It reads LogicViewModel, so InitializeMember
        /// must have run before this check.
        /// </summary>
        private bool canExecuteSearchClearCommand(CDtCommandParameter i_commandParameter)
        {
            CDtUIAgent agent = LogicViewModel.GetTargetAgent(DtBrowserType.Search);

            if (i_commandParameter == null || agent == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Delegates the clearing to the listener's SearchPaneClear and returns true for any
        /// non-null parameter.
        /// </summary>
        private bool executeSearchClearCommand(CDtCommandParameter i_commandParameter)
        {
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", GetType().Name,
                            CIwLogger.GetMethodName("executeSearchClearCommand")));

                if (i_commandParameter == null)
                {
                    return result;
                }

                CDtLogicViewModel.Listener.SearchPaneClear(LogicViewModel);
                result = true;

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                            string.Format(CultureInfo.CurrentCulture, "{0}.{1}", GetType().Name,
                            CIwLogger.GetMethodName("executeSearchClearCommand")),
                            "result={0}", result);
            }
        }

        #endregion CanExecute

        #region local

        /// <summary>
        /// Shows a folder dialog owned by the search window, starting at the current search
        /// location when one is set. With no search agent the dialog is never shown and null is
        /// returned. The using block disposes the dialog on every path.
        /// </summary>
        private ViewModel.Common.CDtTreeItemViewModel searchOpenFolderReference()
        {
            using (CDtFolderBrowserDialog dialog = new CDtFolderBrowserDialog())
            {
                dialog.Title = CDtBrowserLocalizeData.Instance.GetProperty("GL_SUI_0005_0001");//refer to the folder
                CDtUIAgent searchAgent = LogicViewModel.GetTargetAgent(DtBrowserType.Search);
                DtBrowserDialogResult result = DtBrowserDialogResult.Cancel;
                string dir = null;
                if (searchAgent != null)
                {
                    dir = searchAgent.SearchHelper.GetSearchLocation();
                    if (!string.IsNullOrEmpty(dir))
                    {
                        dialog.InitialDirectory = dir;
                    }

                    result = dialog.ShowBrowserDialog(searchAgent.OwnerWindow);
                }

                // After OK with a selected node: if the node's logical root is a cabinet flagged
                // IsThereforeLibrary, that root replaces the node, so a folder chosen inside such
                // a library resolves to the library itself. The listener maps the node to the tree
                // item returned to the caller.
                if (result == DtBrowserDialogResult.OK)
                {
                    ViewModel.Common.CDtTreeItemViewModel selectedNode = dialog.SelectedNode;
                    if (selectedNode != null)
                    {
                        CDtCabinet cabinet = selectedNode.LogicalRootNode.ViewItem as CDtCabinet;
                        // give hierarchical library item
                        if (cabinet != null && cabinet.IsThereforeLibrary)
                        {
                            selectedNode = selectedNode.LogicalRootNode;
                        }
                        return CDtLogicViewModel.Listener.GetTargetTreeItemViewModel(selectedNode, LogicViewModel);
                    }
                }

                return null;
            }
        }

        // Bug 83578
        private void cancelAdvanceSearch(CDtSearchConditionData i_condition)
        {
            // Acts only when a search agent with a column configuration exists and the condition
            // has no values. A running search is then cancelled with a request to clear the file
            // list; otherwise the record of the executed search place is cleared.
            CDtUIAgent targetAgent = LogicViewModel.GetTargetAgent(Common.DtBrowserType.Search);
            if (targetAgent != null &&
                targetAgent.Browser.Status.FileListData.ColumnConfig != null &&
                CDtSearchUtility.IsEmptyValueCondition(i_condition))
            {
                if (CDtLogicViewModel.Listener.GetIsSearching(LogicViewModel))
                {
                    LogicViewModel.ActionCommandInvoker.CancelSearchAndRequestClearFileList();
                }
                else
                { 
                    // clear searched location
                    CDtSearchManagerCommon.SetExecutedSearchPlaceTreeItem(targetAgent, null);
                }
            }
        }

        /// <summary>
        /// Has two paths. With an existing search browser it sets InvalidExcuteCondition and the
        /// location type, refreshes per-library data and the listener's location, then either
        /// applies the condition to a search or only loads it into the window, and shows the
        /// browser. Without one it stores the type on the condition, builds a new CDtSearchWindow
        /// and sets CanSearch on the new agent from i_isExecute.
        /// </summary>
        private bool executeSearchCondition(CDtUIAgent i_searchAgent,
                                            CDtSearchConditionData i_condition, string i_location,
                                            DtSearchLocationType i_locationType,
                                            bool i_isExecute,
                                            bool i_invalidExcuteCondition, bool i_isFailed)
        {
            bool result = false;

            if (i_searchAgent != null && i_searchAgent.Browser != null)
            {
                i_searchAgent.Browser.Status.SearchViewModel.InvalidExcuteCondition = i_invalidExcuteCondition;
                i_searchAgent.Browser.Status.SearchViewModel.SearchLocationType = i_locationType;
                CDtSearchManagerCommon.UpdateEachLibrarySearchWindow(i_searchAgent, i_condition);
                ((CDtSearchManagerBase)CDtLogicViewModel.Listener).
                    UpdateSearchLocation(LogicViewModel, i_location);

                // Written again after the two update calls, so the passed value is the one still
                // set when the browser is shown.
                i_searchAgent.Browser.Status.SearchViewModel.InvalidExcuteCondition = i_invalidExcuteCondition;
                if (i_isExecute)
                {
                    // The search helper's properties are copied into the condition before the
                    // listener updates the search with it.
                    i_condition.SetSearchItemProperty(i_searchAgent.SearchHelper.GetProperties());
                    DtResultType res = CDtLogicViewModel.Listener.UpdateSearchConditionData(i_searchAgent, i_condition);

                    // Success fixes ExecuteType to ConditionSearch, and Failure removes the
                    // condition from the main agent and the shared container. Any other result
                    // leaves both unchanged.
                    if (DtResultType.Success.Equals(res))
                    {
                        // AND/or検索中も表示は簡易/詳細どちらか固定とする
                        i_searchAgent.Browser.Status.SearchViewModel.ExecuteType = DtSearchExecuteType.ConditionSearch;
                    }

                    if (DtResultType.Failure.Equals(res))
                    {
                        LogicViewModel.Agent.SearchHelper.RemoveSearchCondition(i_condition);
                        CDtSearchHelper.SearchContainer.DeleteSearchCondition(i_condition);
                    }
                }
                else
                {
                    i_searchAgent.SearchHelper.SetConditionData(i_condition);

                    // Requirement 41466 Start
                    if (i_isFailed && LogicViewModel.Agent.Browser.Status.SelectedNavigationTab != null)
                    {
                        // After a failed location check, the main browser's navigation switches to
                        // the Search tab, unless Search is already selected or no tab is selected.
                        if (!DtTabId.Search.Equals(LogicViewModel.Agent.Browser.Status.SelectedNavigationTab.Id))
                        {
                            LogicViewModel.Agent.NavigationHelper.SetSelectedNavigationData(DtTabId.Search);
                        }
                    }
                    // Requirement 41466 End

                }

                // The return value is whatever Show reports for the existing search browser.
                result = i_searchAgent.Browser.Show();
            }
            else //When display status is off
            {
                i_condition.SearchLocationType = i_locationType;
                i_condition.CanIndexSearchEasyMode = ((CDtSearchManagerBase)CDtLogicViewModel.Listener).SearchLocation.
                                                            CanIndexSearchEasyMode;
                if (i_isExecute)
                {
                    // AND/or検索中も表示は簡易/詳細どちらか固定とする
                    LogicViewModel.Agent.Browser.Status.SearchViewModel.ExecuteType = DtSearchExecuteType.ConditionSearch;
                }

                // The new window is recorded in LogicStatus before Show, as in the quick-search
                // path, so invalidWindow tests see it.
                CDtSearchWindow searchWindow = new CDtSearchWindow(LogicViewModel, i_condition);

                LogicViewModel.LogicStatus.SearchWindow = searchWindow;
                searchWindow.Show();

                result = true;
                // Fetched after the window is created, because the agent parameter was null on
                // this path. CanSearch records whether the condition is to be run.
                i_searchAgent = LogicViewModel.GetTargetAgent(DtBrowserType.Search);
                i_searchAgent.Browser.Status.SearchViewModel.CanSearch = i_isExecute;                
            }

            return result;
        }

        #endregion local
    }
}
