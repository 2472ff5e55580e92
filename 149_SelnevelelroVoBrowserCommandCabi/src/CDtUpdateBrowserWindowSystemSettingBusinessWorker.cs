/*
 * Applies a changed browser system setting to the running browser and reports what changed as four
 * result entries. The same update runs either synchronously through RunWorkerSync or on a
 * background worker whose completion handler then applies the UI-side follow-ups. The argument is
 * an object array: the logic view model, a reload flag, and the values to compare against the
 * stored settings (extension visibility, event monitor, extension key, working folder, show page,
 * scaling mode, theme color, reply number library). The stored settings, the merged resource
 * dictionaries and the agent's dispatcher are shared with the rest of the browser, so most UI work
 * is posted with BeginInvoke.
 */
namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Windows;
    using System.Windows.Media;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.ViewModel.Common;
    using Selnevel.elroVo.Browser.ViewModel.Logic;
    using Selnevel.elroVo.Browser.Resource;
    /// <summary>
    /// Update browser window system setting
    /// </summary>
    public class CDtUpdateBrowserWindowSystemSettingBusinessWorker : CDtCabinetBusinessWorkerBase, IDtSynchronizableBusinessWorker
    {
        /// <summary>
        /// Gets or sets the parameter of command execute
        /// </summary>
        public object Parameter { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtUpdateBrowserWindowSystemSettingBusinessWorker"/> class.
        /// </summary>
        public CDtUpdateBrowserWindowSystemSettingBusinessWorker()
        {
            // DoWork runs the shared update method, and RunWorkerCompleted consumes its result
            // list, so an asynchronous run needs both handlers.
            DoWork += new DoWorkEventHandler(doUpdateBrowserWindowSystemSettingWorkEventHandler);
            this.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.updateBrowserWindowSystemSettingRunWorkerCompleted);
        }

        /// <summary>
        /// RunWorkerSync
        /// </summary>
        /// <param name="i_argument">i_argument</param>
        /// <returns>return updateBrowserWindowSystemSetting</returns>
        public object RunWorkerSync(object i_argument)
        {
            // The synchronous path skips the completion handler, so the caller gets the four-entry
            // list and must apply the follow-ups itself.
            return this.updateBrowserWindowSystemSetting(i_argument);
        }

        /// <summary>
        /// Returns four results in a fixed order: overall, working folder, show page, extension
        /// visibility. The completion handler reads them by index.
        /// </summary>
        private IList<CDtResultData> updateBrowserWindowSystemSetting(object i_argument)
        {
            IList<CDtResultData> returnResult = new List<CDtResultData>();
            CDtResultData resultData = new CDtResultData();
            // The three change entries start with DetailData false, so a completion handler that
            // reads them after an early failure sees "not changed" instead of a null cast.
            CDtResultData workFolderResultData = new CDtResultData();
            workFolderResultData.DetailData = false;
            CDtResultData isShowPageResultData = new CDtResultData();
            isShowPageResultData.DetailData = false;
            CDtResultData fileExtensionVisibilityResultData = new CDtResultData();
            fileExtensionVisibilityResultData.DetailData = false;
            bool isBrowserRePreview = false;
            bool isSearchWindowRePreview = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("updateBrowserWindowSystemSetting"));

                // If the argument is not an object array, parameter is null and the next line
                // throws a NullReferenceException. That lands in the general catch, which attaches
                // a message, instead of the InvalidCastException catch.
                object[] parameter = i_argument as object[];
                // Both LogicViewModel and OwnerWindowInfo are replaced from the argument, so a
                // worker instance takes its context from each call, not from construction.
                this.LogicViewModel = parameter[0] as CDtLogicViewModel;
                this.OwnerWindowInfo = new CDtBrowserDialogOwnerWindowInfo(this.LogicViewModel.Agent.OwnerWindow);

                // When the reload flag is set, the system, preview-extension and configuration
                // settings are re-read first. Every later comparison then uses the freshly loaded
                // values.
                if ((bool)parameter[1])
                {
                    try
                    {
                        CDtUserSettings.LoadSystemSettingSettingFile(false);
                        CDtUserSettings.LoadPreviewNonDisplayExtensionListSettingFile();
                        CDtUserSettings.SystemConfigurationXmlDocument.Refresh(false);
                    }
                    catch (Exception)
                    {
                    }
                }

                bool fileExtensionVisibility = (bool)parameter[2];
                bool isEventMonitor = (bool)parameter[3];
                // The acquire queue is cleared only on the main browser, when parameter 2 or 3 is
                // true and the loaded settings now have neither polling nor event monitoring on.
                if ((fileExtensionVisibility || isEventMonitor) && !CDtUserSettings.SystemSettingXmlDocument.IsPollingMonitor && !CDtUserSettings.SystemSettingXmlDocument.IsEventMonitor)
                {
                    if (DtBrowserType.MainBrowser.Equals(this.LogicViewModel.Agent.Browser.Type))
                    {
                        this.LogicViewModel.ViewMonitorManager.ViewMonitorAcquireManager.ClearQueue();
                    }
                }

                // Polling is restarted when parameter 2 is false and polling is enabled in the
                // loaded settings, again only for the main browser.
                if (!fileExtensionVisibility && CDtUserSettings.SystemSettingXmlDocument.IsPollingMonitor)
                {
                    if (DtBrowserType.MainBrowser.Equals(this.LogicViewModel.Agent.Browser.Type))
                    {
                        this.LogicViewModel.ViewMonitorManager.ViewMonitorPolling.ReStart();
                    }
                }

                // A mismatch between the passed event-monitor flag and the loaded one forwards the
                // loaded value. It goes first to the controller's delegate, posted with two empty
                // strings, then to the view monitor manager.
                if (isEventMonitor != CDtUserSettings.SystemSettingXmlDocument.IsEventMonitor)
                {
                    if (DtBrowserType.MainBrowser.Equals(this.LogicViewModel.Agent.Browser.Type))
                    {
                        var worker = this.LogicViewModel.Agent.MainBrowserController.UpdateDocumentMonitorEventDelegate;
                        if (worker != null)
                        {
                            this.LogicViewModel.Agent.BeginInvoke(worker, new object[] { CDtUserSettings.SystemSettingXmlDocument.IsEventMonitor, string.Empty, string.Empty });
                        }

                        this.LogicViewModel.ViewMonitorManager.UpdateEventMonitor(CDtUserSettings.SystemSettingXmlDocument.IsEventMonitor);                        
                    }    
                }

                // This comparison has its own try block, so a failed configuration read only
                // leaves the extension entry unchanged and does not fail the whole update.
                try
                {
                    bool currentValue = (bool)parameter[4];
                    // oldValue starts at true and is passed by ref, so it is true unless GetValue
                    // writes another value.
                    bool oldValue = true;
                    CDtUserSettings.SystemConfigurationXmlDocument.GetValue("isExtension", ref oldValue);
                    if (currentValue != oldValue)
                    {
                        fileExtensionVisibilityResultData.DetailData = true;
                    }
                }
                catch (Exception e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                }

                // Working folderを使用しない/使用するに変更しながら更新ボタンを押下した場合、InfoConfigに情報追加/削除
                bool workFolder = (bool)parameter[5];
                // A working-folder mismatch marks the entry as changed. The kind of new-arrival
                // update depends on whether the loaded setting now shows the folder: Check when
                // shown, ClearCollection when hidden.
                if (workFolder != CDtUserSettings.SystemSettingXmlDocument.ShowWorkingFolder)
                {
                    workFolderResultData.DetailData = true;
                    DtNewArrivalUpdateDataTypes dtNewArrivalUpdateDataTypes = DtNewArrivalUpdateDataTypes.None;
                    if (CDtUserSettings.SystemSettingXmlDocument.ShowWorkingFolder)
                    {
                        try
                        {
                            // An empty path is turned into an exception so it takes the same
                            // failure path as a failed directory creation.
                            string workingFolderPath = CDtWorkingFolderConstants.GetWorkingFolderPath();
                            if (string.IsNullOrEmpty(workingFolderPath))
                            {
                                throw new DirectoryNotFoundException("workingFolderPath is null or empty.");
                            }

                            if (!Directory.Exists(workingFolderPath))
                            {
                                CDtDefines.Logger.LogComment(15u, "CreateDirectory:{0} at {1}", workingFolderPath, this.GetType().Name + "." + CIwLogger.GetMethodName("updateBrowserWindowSystemSetting"));
                                CDtWorkingFolderConstants.CreateWorkingFolder(workingFolderPath);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Failure here only marks the working-folder entry. The overall result
                            // is unaffected, and Check is still sent below.
                            workFolderResultData.Result = DtResultType.Failure;
                            CDtDefines.Logger.LogErrorException(ex);
                        }

                        dtNewArrivalUpdateDataTypes = DtNewArrivalUpdateDataTypes.Check;
                    }
                    else
                    {
                        dtNewArrivalUpdateDataTypes = DtNewArrivalUpdateDataTypes.ClearCollection;
                    }

                    if (this.LogicViewModel != null)
                    {
                        var worker = this.LogicViewModel.Agent.MainBrowserController.UpdateDocumentMonitorWindowDelegate;
                        if (worker != null)
                        {
                            // The monitor window update is posted with a null first argument,
                            // true, and the chosen update kind.
                            this.LogicViewModel.Agent.BeginInvoke(worker, new object[] { null, true, dtNewArrivalUpdateDataTypes });
                        }
                    }                        
                }

                // Only the flag is recorded here. The file list's IsShowPage is changed later, in
                // the completion handler.
                if ((bool)parameter[6] != CDtUserSettings.SystemSettingXmlDocument.IsShowPage)
                {
                    isShowPageResultData.DetailData = true;
                }

                BitmapScalingMode currentValueBitmapScalingMode = (BitmapScalingMode)parameter[7];
                BitmapScalingMode oldValueBitmapScalingMode = CDtBrowserUtility.GetPreviewImageScalingMode();
                // A changed scaling mode re-previews a pane only when exactly one item is selected
                // and that pane's preview is visible. The main browser accepts three exact item
                // types, and the search window accepts only file items.
                if (currentValueBitmapScalingMode != oldValueBitmapScalingMode)
                {
                    IDtBrowserViewModel browserVM = this.LogicViewModel.Agent.Browser;
                    if (browserVM != null && browserVM.Status.SelectedFileListItems.Count == 1)
                    {
                        if (Visibility.Visible.Equals(browserVM.PreviewPaneVisibility))
                        {
                            IDtViewItemInfo viewItemInfo = browserVM.Status.SelectedFileListItems[0];
                            // GetType equality matches the exact class, so a subclass of these
                            // types would not trigger a re-preview.
                            if (typeof(CDtFileItemWrapper).Equals(viewItemInfo.GetType()) || typeof(CDtWorkingFolderItem).Equals(viewItemInfo.GetType()) || typeof(CDtFaxItemWrapper).Equals(viewItemInfo.GetType()))
                            {
                                isBrowserRePreview = true;
                            }
                        }
                    }

                    // The search browser is looked up through the main browser view model and may
                    // be null when no search window is related.
                    IDtBrowserViewModel searchBrowserVM = this.LogicViewModel.Agent.Browser.GetRelatedViewModel(DtBrowserType.Search);

                    if (searchBrowserVM != null && searchBrowserVM.Status.SelectedFileListItems.Count == 1)
                    {
                        if (Visibility.Visible.Equals(searchBrowserVM.PreviewPaneVisibility))
                        {
                            IDtViewItemInfo viewItemInfo = searchBrowserVM.Status.SelectedFileListItems[0];
                            if (typeof(CDtFileItemWrapper).Equals(viewItemInfo.GetType()))
                            {
                                isSearchWindowRePreview = true;
                            }
                        }
                    }
                }

                try
                {
                    Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common.DtThemeColor currentThemeColor = (Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common.DtThemeColor)parameter[8];
                    Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common.DtThemeColor themeColor = Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common.CDtBasicSystemSettingManager.GetBrowserWindowColor;
                    // The colors are rebuilt when the passed color differs from the configured
                    // one, or when the configured one differs from the color currently applied.
                    // The second case catches a dictionary that is out of date even if the setting
                    // did not change.
                    if (currentThemeColor != themeColor || themeColor != CDtSharedDictionaryManager.StyleColor)
                    {
                        // The shared dictionary is removed before StyleColor changes and added
                        // back afterwards, then the icons are recolored to match.
                        if (Application.Current.Resources.MergedDictionaries.Contains(CDtSharedDictionaryManager.SharedColorDictionary))
                        {
                            Application.Current.Resources.MergedDictionaries.Remove(CDtSharedDictionaryManager.SharedColorDictionary);
                        }

                        CDtSharedDictionaryManager.StyleColor = themeColor;
                        Application.Current.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedColorDictionary);
                        CDtSharedDictionaryManager.UpdateIconWithColor();
                    }
                }
                catch (Exception e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                }

                string currentValueReplyNumberLibrary = (string)parameter[9];
                string oldValueReplyNumberLibrary = CDtUserSettings.SystemSettingXmlDocument.ReplyNumberLibrary;
                // A changed reply-number library re-previews the main browser only when the
                // selected node's logical root matches either the old or the new library path,
                // compared case-insensitively. For example, if the library moves from one path to
                // another, a selection under either path is refreshed.
                if (currentValueReplyNumberLibrary != oldValueReplyNumberLibrary)
                {
                    IDtBrowserViewModel browserVM = this.LogicViewModel.Agent.Browser;
                    if (browserVM != null && browserVM.Status.SelectedFileListItems.Count == 1)
                    {
                        if (Visibility.Visible.Equals(browserVM.PreviewPaneVisibility))
                        {
                            CDtTreeItemViewModel selectItem = browserVM.Status.SelectedNavigationNode;
                            // Each link of the chain is null-checked before EqualsLocation is
                            // called on the root's view item.
                            if (selectItem != null && selectItem.LogicalRootNode != null && selectItem.LogicalRootNode.ViewItem != null && selectItem.LogicalRootNode.ViewItem.Address != null)
                            {
                                if (selectItem.LogicalRootNode.ViewItem.EqualsLocation(oldValueReplyNumberLibrary, StringComparison.OrdinalIgnoreCase) || selectItem.LogicalRootNode.ViewItem.EqualsLocation(currentValueReplyNumberLibrary, StringComparison.OrdinalIgnoreCase))
                                {
                                    IDtViewItemInfo viewItemInfo = browserVM.Status.SelectedFileListItems[0];
                                    if (typeof(CDtFileItemWrapper).Equals(viewItemInfo.GetType()) || typeof(CDtWorkingFolderItem).Equals(viewItemInfo.GetType()) || typeof(CDtFaxItemWrapper).Equals(viewItemInfo.GetType()))
                                    {
                                        isBrowserRePreview = true;
                                    }
                                }
                            }
                        }
                    }
                }

                // The re-preview is posted to the agent's dispatcher as one action that handles
                // both windows.
                if (isBrowserRePreview || isSearchWindowRePreview)
                {
                    try
                    {
                        Action action = () =>
                        {
                            try
                            {
                                // Each window is re-downloaded only if cancelling its current
                                // preview returned true, so a preview that could not be cancelled
                                // is left as it is.
                                if (isBrowserRePreview && CDtPreviewCommon.CancelPreview(this.LogicViewModel, this.LogicViewModel.Agent, DtPreviewCancelType.Item, DtPreviewWindow.MainWindow))
                                {
                                    CDtCabinetCommandUtility.PushPreviewDownloadCommand(this.LogicViewModel, this.CommandParameter, DtPreviewWindow.MainWindow);
                                }

                                if (isSearchWindowRePreview && CDtPreviewCommon.CancelPreview(this.LogicViewModel, this.LogicViewModel.Agent, DtPreviewCancelType.Item, DtPreviewWindow.SearchWindow))
                                {
                                    CDtCabinetCommandUtility.PushPreviewDownloadCommand(this.LogicViewModel, this.CommandParameter, DtPreviewWindow.SearchWindow);
                                }
                            }
                            catch (Exception e)
                            {
                                CDtDefines.Logger.LogErrorException(e);
                            }
                        };

                        this.LogicViewModel.Agent.BeginInvoke(action);
                    }
                    catch (Exception e)
                    {
                        CDtDefines.Logger.LogErrorException(e);
                    }
                }
            }
            catch (InvalidCastException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.SystemError;
            }
            catch (Exception exception)
            {
                // Any other failure sets an error message but no ErrorType.
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
            }
            finally
            {
                // The finally block always appends all four entries in the same order, so whenever
                // the method returns, the list has exactly four items.
                returnResult.Add(resultData);
                returnResult.Add(workFolderResultData);
                returnResult.Add(isShowPageResultData);
                returnResult.Add(fileExtensionVisibilityResultData);
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("updateBrowserWindowSystemSetting"), "resultData={0}", resultData.Result);
            }

            return returnResult;
        }

        /// <summary>
        /// Runs the shared update on the worker thread and passes its list to the completion
        /// handler through e.Result.
        /// </summary>
        private void doUpdateBrowserWindowSystemSettingWorkEventHandler(object sender, DoWorkEventArgs e)
        {
            CDtResultData resultData = new CDtResultData();
            IList<CDtResultData> returnResult = new List<CDtResultData>();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("doUpdateBrowserWindowSystemSettingWorkEventHandler"));
                returnResult = this.updateBrowserWindowSystemSetting(e.Argument);
            }
            finally
            {
                // e.Result is set in finally, so the completion handler receives the list, or the
                // empty list created above if the update throws.
                e.Result = returnResult;
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("doUpdateBrowserWindowSystemSettingWorkEventHandler"), "Result = {0}", resultData.Result);
            }
        }

        private void updateBrowserWindowSystemSettingRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("updateBrowserWindowSystemSettingRunWorkerCompleted"));

                // The list is read by index, so its order must match the order in which the update
                // method adds the entries.
                IList<CDtResultData> returnResult = e.Result as IList<CDtResultData>;
                if (this.LogicViewModel != null)
                {
                    // Apart from the delegate reset below, every follow-up is skipped unless the
                    // list has exactly four entries.
                    if (returnResult.Count == 4)
                    {
                        // The show-page change is applied to the file list unless the selected
                        // node is a fax-library cabinet or a filtering search item, in which case
                        // only the preview is affected.
                        bool isShowPageChanged = (bool)returnResult[2].DetailData;
                        bool isBrowserPreviewOnly = false;

                        if (this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode != null)
                        {
                            CDtCabinet cabinet = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode.ViewItem as CDtCabinet;
                            if (cabinet != null && cabinet.IsFaxLibrary)
                            {
                                isBrowserPreviewOnly = true;
                            }

                            CDtSearchItemWrapper searchCabinet = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode.ViewItem as CDtSearchItemWrapper;
                            if (searchCabinet != null && searchCabinet.IsFilter)
                            {
                                isBrowserPreviewOnly = true;
                            }

                            if (isShowPageChanged && !isBrowserPreviewOnly)
                            {
                                this.LogicViewModel.Agent.Browser.Status.FileListData.IsShowPage = CDtUserSettings.SystemSettingXmlDocument.IsShowPage;
                            }
                        }

                        CDtResultData workingFolderResultData = returnResult[1];
                        bool isWorkingFolderChanged = (bool)workingFolderResultData.DetailData;
                        // The main window is refreshed for the working folder only when the folder
                        // setting changed and preparing the folder did not fail.
                        if (!DtResultType.Failure.Equals(workingFolderResultData.Result) && isWorkingFolderChanged)
                        {
                            CDtMainWindowUserSettings.UpdateWorkingFolderShown(this.LogicViewModel);
                        }

                        // A changed extension setting re-executes the preview update for the
                        // current address, so file names are shown again with the new setting.
                        if ((bool)returnResult[3].DetailData)
                        {
                            // Update display status of file list;
                            this.LogicViewModel.Execute(new CDtCommandParameter<string>(DtCommandId.FileListViewUpdatePreview, false, this.LogicViewModel.Agent.Browser.Status.CurrentAddress));
                        }

                        // Only the overall entry triggers an error box. Failures of the change
                        // entries are logged or handled above.
                        CDtResultData resultData = returnResult[0];
                        if (resultData.Result == DtResultType.Failure)
                        {
                            CDtBrowserMessageBoxHelper.ShowMessageBox(this.LogicViewModel.Agent.OwnerWindow, resultData.ErrorMessageData);
                        }
                    }

                    // The browser's "setting changed" state is reset to false even when the list
                    // does not have four entries.
                    if (this.LogicViewModel.Agent.MainBrowserController.SetIsBrowserSettingChangedDelegate != null)
                    {
                        this.LogicViewModel.Agent.MainBrowserController.SetIsBrowserSettingChangedDelegate.Invoke(false);
                    }
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                CDtResultData resultData = new CDtResultData();
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
                CDtBrowserMessageBoxHelper.ShowMessageBox(this.LogicViewModel.Agent.OwnerWindow, resultData.ErrorMessageData);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("updateBrowserWindowSystemSettingRunWorkerCompleted"));
            }
        }
    }
}
