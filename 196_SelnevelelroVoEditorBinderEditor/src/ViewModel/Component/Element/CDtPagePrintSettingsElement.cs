namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Component.Element
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Selnevel.iW.Common.Exception;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Binder.Common;
    using Selnevel.elroVo.DocumentModel.Common.Exceptions;
    using Selnevel.elroVo.Editor.Binder.Editor.AgentClient.PrintSettingsChange;
    using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
    using Selnevel.elroVo.Editor.Binder.Editor.View.Dialog;
    using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Dialog;
    using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility;
    using Selnevel.elroVo.Editor.Integrate.Editor;
    using Selnevel.elroVo.Editor.Integrate.Editor.Common;
    using Selnevel.elroVo.Editor.Integrate.Editor.Exceptions;
    using Selnevel.elroVo.Library.UI;
    using CDtDefines = Selnevel.elroVo.Editor.Binder.Editor.CDtDefines;

    /// <summary>
    /// Class of print settings category action.
    /// </summary>
    public class CDtPagePrintSettingsElement
    {
        /// <summary>
        /// Class name for log output
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPagePrintSettingsElement";

        #region Menu Command Identifier

        /// <summary>
        /// Cancel paper source identifier
        /// </summary>
        public const string CANCEL_PAPER_SOURCE = "CancelPaperSource";

        /// <summary>
        /// Cancel color mode identifier
        /// </summary>
        public const int CANCEL_COLOR_MODE = 0;

        /// <summary>
        /// Exclude watermark identifier
        /// </summary>
        public const string MENU_IDENTIFIER_EXCLUDE_WATERMARK = "menuExcludeWatermark";

        /// <summary>
        /// Exclude header adjustmented page identifier
        /// </summary>
        public const string MENU_IDENTIFIER_EXCLUDE_HEADER_LAYOUTED_PAGE = "menuExcludeHeaderLayoutedPage";

        /// <summary>
        /// Exclude footer adjustmented page identifier
        /// </summary>
        public const string MENU_IDENTIFIER_EXCLUDE_FOOTER_LAYOUTED_PAGE = "menuExcludeFooterLayoutedPage";

        #endregion

        #region Manager

        /// <summary>
        /// Page print settings binder execute manager
        /// </summary>
        private CDtBinderStatusViewModel m_binderStatusViewModel;

        #endregion

        #region Data

        /// <summary>
        /// change page print settings
        /// </summary>
        private CDtIntegrateRelayCommand m_changePagePrintSettingsCommand;

        /// <summary>
        /// clear all page print settings
        /// </summary>
        private CDtIntegrateRelayCommand m_clearPagePrintSettingsCommand;

        #endregion

        #region Built-in properties

        /// <summary>
        /// page color mode menu was opened
        /// </summary>
        private CDtIntegrateRelayCommand _openedPageColorModeCommand;

        /// <summary>
        /// page paper source menu was opened
        /// </summary>
        private CDtIntegrateRelayCommand _openedPagePaperSourceCommand;

        /// <summary>
        /// page top menu was opened
        /// </summary>
        private CDtIntegrateRelayCommand _openedPageTopMenuCommand;

        /// <summary> 
        /// Page Header Footer 
        /// </summary>
        private CDtIntegrateRelayCommand _pageHeaderFooterCommand;

        /// <summary>
        /// set page color mode
        /// </summary>
        private CDtIntegrateRelayCommand _pageColorModeCommand;

        /// <summary>
        /// set page paper source
        /// </summary>
        private CDtIntegrateRelayCommand _pagePaperSourceCommand;

        /// <summary> 
        /// Page Watermark 
        /// </summary>
        private CDtIntegrateRelayCommand _pageWatermarkCommand;

        /// <summary>
        /// Length unit utility.
        /// </summary>
        private CDtLengthUnitUtility m_lengthUnitUtility;

        /// <summary>
        /// Page scaling command.
        /// </summary>
        private ICommand _pageScalingCommand;

        #endregion

        #region Property

        /// <summary>
        /// Gets the change print settings.
        /// </summary>
        /// <value>change print settings</value>
        public ICommand ChangePagePrintSettingsCommand
        {
            // Lazily builds the command on first read and caches it in the field, so every later
            // read returns the same instance. The binder status view model must already be set,
            // because its CommonStatusViewModel is read while the command is built.
            get
            {
                if (this.m_changePagePrintSettingsCommand == null)
                {
                    // Pairs the page settings dialog handler with a guard that needs Binder mode,
                    // an initialized work pane, protection mode off and a Page selected in the
                    // document tree.
                    this.m_changePagePrintSettingsCommand = new CDtIntegrateRelayCommand(
                        this.changePagePrintSettingsExecute,
                        this.changedPagePrintSettingsCanExecute,
                        this.m_binderStatusViewModel.CommonStatusViewModel);
                }

                return this.m_changePagePrintSettingsCommand;
            }
        }

        /// <summary>
        /// Gets the clear all page print settings.
        /// </summary>
        /// <value>clear all page print settings</value>
        public ICommand ClearPagePrintSettingsCommand
        {
            get
            {
                if (this.m_clearPagePrintSettingsCommand == null)
                {
                    // Pairs the clear handler with a guard that does not look at the tree
                    // selection, only at whether the cache holds at least one page.
                    this.m_clearPagePrintSettingsCommand = new CDtIntegrateRelayCommand(
                        this.clearPagePrintSettingsExecute,
                        this.clearPagePrintSettingsCanExecute,
                        this.m_binderStatusViewModel.CommonStatusViewModel);
                }

                return this.m_clearPagePrintSettingsCommand;
            }
        }

        /// <summary>
        /// Gets the page color mode was opened.
        /// </summary>
        /// <value>page color mode was opened</value>
        public ICommand OpenedPageColorModeCommand
        {
            get
            {
                if (this._openedPageColorModeCommand == null)
                {
                    // Built with only an execute delegate and no status view model; this command
                    // only refreshes check states when the color mode submenu opens and changes no
                    // settings.
                    this._openedPageColorModeCommand = new CDtIntegrateRelayCommand(
                        this.openedPageColorModeCommandExecute);
                }

                return this._openedPageColorModeCommand;
            }
        }

        /// <summary>
        /// Gets the page paper source was opened.
        /// </summary>
        /// <value>page paper source was opened</value>
        public ICommand OpenedPagePaperSourceCommand
        {
            get
            {
                if (this._openedPagePaperSourceCommand == null)
                {
                    // Execute-only command; its handler rebuilds the paper source submenu each
                    // time it opens, so the submenu contents always reflect the current target
                    // page.
                    this._openedPagePaperSourceCommand = new CDtIntegrateRelayCommand(
                        this.openedPagePaperSourceCommandExecute);
                }

                return this._openedPagePaperSourceCommand;
            }
        }

        /// <summary>
        /// Gets the top menu of page was opened.
        /// </summary>
        /// <value>top menu of page was opened</value>
        public ICommand OpenedPageTopMenuCommand
        {
            get
            {
                if (this._openedPageTopMenuCommand == null)
                {
                    // Execute-only command run when the page context menu opens; it refreshes the
                    // watermark, header and footer exclusion items and leaves every other item
                    // alone.
                    this._openedPageTopMenuCommand = new CDtIntegrateRelayCommand(
                        this.openedPageTopMenuCommandExecute);
                }

                return this._openedPageTopMenuCommand;
            }
        }

        /// <summary>
        /// Gets the set page color mode.
        /// </summary>
        /// <value>set page color mode</value>
        public ICommand PageColorModeCommand
        {
            get
            {
                if (this._pageColorModeCommand == null)
                {
                    // Menu items bound to this command pass their color value as CommandParameter;
                    // the execute handler accepts an integer or a DtColorMode name, while the
                    // guard also reads the document color mode.
                    this._pageColorModeCommand = new CDtIntegrateRelayCommand(
                        this.setPageColorModeCommandExecute,
                        this.setPageColorModeCommandCanExecute,
                        this.m_binderStatusViewModel.CommonStatusViewModel);
                }

                return this._pageColorModeCommand;
            }
        }

        /// <summary>
        /// Gets the set page paper source.
        /// </summary>
        /// <value>set page paper source</value>
        public ICommand PagePaperSourceCommand
        {
            get
            {
                if (this._pagePaperSourceCommand == null)
                {
                    // The paper source items built in openedPagePaperSourceCommandExecute all bind
                    // to this command, passing either an alternative ID or CANCEL_PAPER_SOURCE as
                    // the parameter.
                    this._pagePaperSourceCommand = new CDtIntegrateRelayCommand(
                        this.setPagePaperSourceCommandExecute,
                        this.setPagePaperSourceCommandCanExecute,
                        this.m_binderStatusViewModel.CommonStatusViewModel);
                }

                return this._pagePaperSourceCommand;
            }
        }

        /// <summary>
        /// Gets the watermark.
        /// </summary>
        /// <value>Page Watermark</value>
        public ICommand PageWatermarkCommand
        {
            get
            {
                if (this._pageWatermarkCommand == null)
                {
                    // The watermark exclusion item toggles through this command: it removes the
                    // page-level stamp setting when every selected page already excludes the
                    // watermark, and otherwise sets the stamp to false.
                    this._pageWatermarkCommand = new CDtIntegrateRelayCommand(
                        this.excludeWatermarkCommandExecute,
                        this.excludeWatermarkCommandCanExecute,
                        this.m_binderStatusViewModel.CommonStatusViewModel);
                }

                return this._pageWatermarkCommand;
            }
        }

        /// <summary>
        /// Gets the page header footer.
        /// </summary>
        /// <value>Page Header Footer</value>
        public ICommand PageHeaderFooterCommand
        {
            get
            {
                if (this._pageHeaderFooterCommand == null)
                {
                    // One command serves both the header and the footer exclusion items; the
                    // CommandParameter (one of the two MENU_IDENTIFIER constants) picks which
                    // attribute is toggled.
                    this._pageHeaderFooterCommand = new CDtIntegrateRelayCommand(
                        this.excludeHeaderFooterLayoutedPageCommandExecute,
                        this.excludeHeaderFooterLayoutedPageCommandCanExecute,
                        this.m_binderStatusViewModel.CommonStatusViewModel);
                }

                return this._pageHeaderFooterCommand;
            }
        }

        /// <summary>
        /// Gets the page scaling command.
        /// </summary>
        /// <value>
        /// The page scaling command.
        /// </value>
        public ICommand PageScalingCommand
        {
            get
            {
                if (this._pageScalingCommand == null)
                {
                    // Stored in an ICommand field rather than a CDtIntegrateRelayCommand field,
                    // but it is built the same way as the other commands, with execute,
                    // can-execute and the common status view model.
                    this._pageScalingCommand = new CDtIntegrateRelayCommand(
                        this.pageScalingCommandExecute,
                        this.pageScalingCommandCanExecute,
                        this.m_binderStatusViewModel.CommonStatusViewModel);
                }

                return this._pageScalingCommand;
            }
        }

        #endregion Property

        #region Function

        /// <summary>
        /// prevents a default instance of the <see cref="CDtPagePrintSettingsElement"/> class from being created.
        /// </summary>
        private CDtPagePrintSettingsElement()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPagePrintSettingsElement"/> class.
        /// </summary>
        /// <param name="i_binderStatusViewModel">Input parameter. Binder status manager.</param>
        public CDtPagePrintSettingsElement(CDtBinderStatusViewModel i_binderStatusViewModel)
        {
            // Every command, guard and page lookup in this class reads through this reference; it
            // is the only state shared between the handlers apart from the cached commands and the
            // length unit utility.
            this.m_binderStatusViewModel = i_binderStatusViewModel;
        }

        /// <summary>
        /// Represents this instance.
        /// </summary>
        /// <returns>Base description</returns>
        public override string ToString()
        {
            // The class declares no base type, so base.ToString() is object.ToString(), and the
            // result is "Base: " followed by the full type name.
            StringBuilder s_sb = new StringBuilder();
            s_sb.Append("Base: ").Append(base.ToString());
            return s_sb.ToString();
        }

        /// <summary>
        /// Gets the page scaling.
        /// </summary>
        /// <returns>Page scaling</returns>
        internal bool GetPageScaling()
        {
            // Returns true only when at least one page is selected and every selected page has
            // IsManuscriptZoom stored explicitly as false; a page with no page-level value, or
            // with true, makes it false.
            return this.getCheckStatusOfPageExcludeMenuItem(DtAttribute.IsManuscriptZoom);
        }

        /// <summary>
        /// Change the print settings of the page.
        /// </summary>
        /// <param name="i_parameter">Parameter</param>
        private void changePagePrintSettingsExecute(object i_parameter)
        {
            const string S_FUNC_NAME = LOG_CLASS_NAME + ".clearPagePrintSettingsExecute";

            // Declared outside the try block so the finally block can call Terminate on the dialog
            // view model even when Initialize or ShowDialog throws.
            CDtDialogViewModelBase s_viewModel = null;
            try
            {
                // The flag set just below stops the device capabilities update message from
                // appearing while the modal dialog is open; the finally block sets it back to true
                // whatever the outcome.
                CDtDefines.Logger.LogLocalFunctionStart(S_FUNC_NAME, "Argument1 = {0}", new object[] { i_parameter });

                //// Show page setting screen 
                this.m_binderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = false;

                // The dialog gets the same binder status view model, so any settings it applies
                // work on the same document and selection that this element sees.
                CDtPageSettingsDialog s_pageSettingsDialog = new CDtPageSettingsDialog(this.m_binderStatusViewModel);

                // If the DataContext is not a CDtDialogViewModelBase, the cast gives null and both
                // Initialize here and Terminate in the finally block are skipped.
                s_viewModel = s_pageSettingsDialog.DataContext as CDtDialogViewModelBase;
                if (s_viewModel != null)
                {
                    s_viewModel.Initialize();
                }

                // Owning the dialog by the current thread's window keeps it modal to that window;
                // ShowDialog blocks until the user closes it.
                s_pageSettingsDialog.Owner = CDtUIUtility.GetCurrentThreadWindow();
                s_pageSettingsDialog.ShowDialog();
                // DialogResult is a nullable bool, so the log records true, false or empty,
                // depending on how the dialog was closed.
                CDtDefines.Logger.LogCommand(false, s_pageSettingsDialog.GetType().FullName, "Result[{0}]", new object[] { s_pageSettingsDialog.DialogResult });
            }
            catch (OutOfMemoryException s_ex)
            {
                // Out-of-memory, restore-impossible and status-inconsistent failures are logged
                // and rethrown for a higher level to handle; every other failure is logged and
                // reported to the user in a message box here.
                CDtDefines.Logger.LogErrorException(s_ex);
                throw;
            }
            catch (CDtRestoreImpossibleException s_ex)
            {
                CDtDefines.Logger.LogErrorException(s_ex);
                throw;
            }
            catch (CDtStatusInconsistentException s_ex)
            {
                CDtDefines.Logger.LogErrorException(s_ex);
                throw;
            }
            catch (CDtDeviceCapabilityCacheException s_ex)
            {
                /// Device capability cache does not create an error code to save acquisition interval for the model
                CDtDefines.Logger.LogErrorException(s_ex);
                // Device capability cache failures get their own message resource, formatted with
                // the module id and return code carried by the exception.
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_ITE_0134", CDtMessageBox.FormatErrorCode(s_ex._ModuleId, s_ex._ReturnCode));
            }
            catch (CIwException s_ex)
            {
                CDtDefines.Logger.LogErrorException(s_ex);
                // Any other CIwException is reported with the module id and return code it
                // carries.
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076", CDtMessageBox.FormatErrorCode(s_ex._ModuleId, s_ex._ReturnCode));
            }
            catch (Exception s_ex)
            {
                CDtDefines.Logger.LogErrorException(s_ex);
                // Exceptions outside the CIwException family have no code of their own, so the
                // message uses module "BND" and the integer value of
                // DtErrorCode.PrintSettingsError.
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076", CDtMessageBox.FormatErrorCode("BND", Convert.ToInt32(CDtDefines.DtErrorCode.PrintSettingsError, CultureInfo.InvariantCulture)));
            }
            finally
            {
                if (s_viewModel != null)
                {
                    // Pairs with the Initialize call made after the dialog was built; it runs even
                    // if showing the dialog failed.
                    s_viewModel.Terminate();
                }

                // Restores the flag cleared before the dialog opened. The finally block guarantees
                // this also happens after a rethrown exception.
                this.m_binderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = true;

                CDtDefines.Logger.LogLocalFunctionEnd(S_FUNC_NAME);
            }
        }

        /// <summary>
        /// Judge changed page print settings command can exec or not.
        /// </summary>
        /// <param name="i_parameter">Parameter</param>
        /// <returns>Execute condition</returns>
        private bool changedPagePrintSettingsCanExecute(object i_parameter)
        {
            // Starts false, so the command stays disabled unless all four conditions hold. The &&
            // chain short-circuits, so later status queries are skipped once an earlier one fails.
            bool s_ret = false;
            try
            {
                if (this.m_binderStatusViewModel.CommonStatusViewModel.IsCurrentEditMode("Binder")
                    && this.m_binderStatusViewModel.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanInitializeWorkPane)
                    && !this.m_binderStatusViewModel.ProtectionMode
                    && this.m_binderStatusViewModel.GetDocumentTreeSelectedItemType() == DtItemType.Page)
                {
                    // Any exception while querying status is swallowed into false, so a failing
                    // query disables the command instead of throwing out of WPF's CanExecute
                    // evaluation.
                    s_ret = true;
                }
            }
            catch (Exception)
            {
                // An exception thrown by any of the status queries ends here and leaves the
                // command disabled.
                s_ret = false;
            }

            return s_ret;
        }

        /// <summary>
        /// Clear all page print settings.
        /// </summary>
        /// <param name="i_parameter">Parameter</param>
        private void clearPagePrintSettingsExecute(object i_parameter)
        {
            // Clears the page print settings through the same executor and save manager used by
            // the set and remove paths, with the capabilities message suppressed until the finally
            // block.
            const string S_FUNC_NAME = LOG_CLASS_NAME + ".clearPagePrintSettingsExecute";

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(S_FUNC_NAME, "Argument1 = {0}", new object[] { i_parameter });

                // Suppresses the device capabilities update message for the duration of the clear
                // operation; the finally block turns it back on.
                this.m_binderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = false;

                // Unlike the Set and Remove paths, the Clear change is built from only the facade
                // agent and the operation type, with no target page index, page list or attribute.
                // The change notification that follows is reached only if the executor returns
                // without throwing.
                CDtPrintSettingsChange.CDtExecutor.Execute(
                    new CDtPagePrintSettingsChange(
                        this.m_binderStatusViewModel.GetFacadeAccessAgent(),
                        CDtPagePrintSettingsChange.DtOperationType.Clear),
                    this.m_binderStatusViewModel.SaveManager);

                /// Confirm change the document
                this.m_binderStatusViewModel.TriggerNotifyChangeCommand();
            }
            catch (OutOfMemoryException s_ex)
            {
                // Same split as in the dialog handler: these three exception types are logged and
                // rethrown; the rest are reported in a message box.
                CDtDefines.Logger.LogErrorException(s_ex);
                throw;
            }
            catch (CDtRestoreImpossibleException s_ex)
            {
                /// Restore imposible
                CDtDefines.Logger.LogErrorException(s_ex);
                throw;
            }
            catch (CDtStatusInconsistentException s_ex)
            {
                CDtDefines.Logger.LogErrorException(s_ex);
                throw;
            }
            catch (CDtDeviceCapabilityCacheException s_ex)
            {
                /// Device capability cache does not create an error code to save acquisition interval for the model
                CDtDefines.Logger.LogErrorException(s_ex);
                // A device capability cache failure is reported with the module id and return code
                // taken from the exception.
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_ITE_0134", CDtMessageBox.FormatErrorCode(s_ex._ModuleId, s_ex._ReturnCode));
            }
            catch (CIwException s_ex)
            {
                CDtDefines.Logger.LogErrorException(s_ex);
                // CIwException failures here use the MG_BND_0031 message, while the dialog handler
                // uses MG_BND_0076 for the same exception type.
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0031", CDtMessageBox.FormatErrorCode(s_ex._ModuleId, s_ex._ReturnCode));
            }
            catch (Exception s_ex)
            {
                CDtDefines.Logger.LogErrorException(s_ex);
                // Exceptions outside the CIwException family fall back to module "BND" and the
                // PrintSettingsError code.
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076", CDtMessageBox.FormatErrorCode("BND", Convert.ToInt32(CDtDefines.DtErrorCode.PrintSettingsError, CultureInfo.InvariantCulture)));
            }
            finally
            {
                // Runs on every exit path, including the rethrows, so the capabilities message is
                // never left suppressed.
                this.m_binderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = true;

                CDtDefines.Logger.LogLocalFunctionEnd(S_FUNC_NAME);
            }
        }

        /// <summary>
        /// Judge clear all page print settings command can exec or not.
        /// </summary>
        /// <param name="i_parameter">Parameter</param>
        /// <returns>Execute condition</returns>
        private bool clearPagePrintSettingsCanExecute(object i_parameter)
        {
            // Starts false; the command is enabled only when every check below passes.
            bool s_ret = false;
            try
            {
                // Unlike the change command, no Page has to be selected in the document tree; the
                // mode, initialization and protection checks come first.
                if (this.m_binderStatusViewModel.CommonStatusViewModel.IsCurrentEditMode("Binder")
                    && this.m_binderStatusViewModel.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanInitializeWorkPane)
                    && !this.m_binderStatusViewModel.ProtectionMode)
                {
                    // A null cache manager or a page count of zero leaves the command disabled.
                    CDtBinderCacheDataManager s_cacheDataManager = this.m_binderStatusViewModel.GetCacheDataManager();
                    if (s_cacheDataManager != null
                        && s_cacheDataManager.GetPageCount() > 0)
                    {
                        s_ret = true;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception during these checks makes the command unavailable instead of
                // propagating.
                s_ret = false;
            }

            return s_ret;
        }

        /// <summary>
        /// Page color mode was opened.
        /// </summary>
        /// <param name="i_parameter">Parameter</param>
        private void openedPageColorModeCommandExecute(object i_parameter)
        {
            // Used when the color mode submenu opens; it only refreshes check and enabled states
            // and changes no settings.
            const string S_FUNC_NAME = LOG_CLASS_NAME + ".openedPageColorModeCommandExecute";

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(S_FUNC_NAME, "Argument1 = {0}", new object[] { i_parameter });

                // The submenu passes itself as the parameter. Anything else causes an
                // InvalidOperationException, which is logged and thrown; this method has no catch,
                // so only the end-of-function log runs before the exception leaves.
                MenuItem s_menuItem = i_parameter as MenuItem;
                if (s_menuItem == null)
                {
                    InvalidOperationException s_ex = new InvalidOperationException("コマンドパラメータがMenuItemでない");
                    CDtDefines.Logger.LogErrorException(s_ex);
                    throw s_ex;
                }

                // The items of this submenu must carry CommandParameter values that
                // Convert.ToInt32 accepts, because the updater converts each one to compare it
                // with the color counts.
                this.updateCheckStatusOfPageColorModeMenuItem(s_menuItem);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(S_FUNC_NAME);
            }
        }

        /// <summary>
        /// Page paper source was opened.
        /// </summary>
        /// <param name="i_parameter">Parameter</param>
        private void openedPagePaperSourceCommandExecute(object i_parameter)
        {
            // Rebuilds the paper source submenu on each opening: a cancel entry first, then, when
            // a page is selected, a separator and one entry per alternative offered for the target
            // page.
            const string S_FUNC_NAME = LOG_CLASS_NAME + ".openedPagePaperSourceCommandExecute";

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(S_FUNC_NAME, "Argument1 = {0}", new object[] { i_parameter });

                // Same contract as the color mode handler: a non-MenuItem parameter is logged and
                // thrown as an InvalidOperationException.
                MenuItem s_menuItem = i_parameter as MenuItem;
                if (s_menuItem == null)
                {
                    InvalidOperationException s_ex = new InvalidOperationException("コマンドパラメータがMenuItemでない");
                    CDtDefines.Logger.LogErrorException(s_ex);
                    throw s_ex;
                }

                // Clearing first keeps repeated openings from adding the same entries again, and
                // removes choices that no longer apply to the current target page.
                s_menuItem.Items.Clear();

                /// Menu cancel print paper source setting
                MenuItem s_cancelMenuItem = new MenuItem();
                // The cancel entry's header comes from a resource, and its parameter is the
                // CANCEL_PAPER_SOURCE string. setPagePaperSourceCommandExecute recognizes that
                // string because it does not parse as an integer, and removes the page-level
                // setting.
                s_cancelMenuItem.Header = this.m_binderStatusViewModel.ResourceManager.FindResource("GL_BND_0002_1057").ToString();
                s_cancelMenuItem.Command = this.PagePaperSourceCommand;
                s_cancelMenuItem.CommandParameter = CANCEL_PAPER_SOURCE;
                s_menuItem.Items.Add(s_cancelMenuItem);

                // Since the selected item is displayed in color, so the conditional branching is target page or not.
                int s_targetPageIndex = this.getTargetPageIndex();
                // getTargetPageIndex returns -1 when nothing is selected. In that case only the
                // cancel entry is added, and the check-state update is not run for it.
                if (s_targetPageIndex > -1)
                {
                    Separator s_item = new Separator();
                    s_menuItem.Items.Add(s_item);
                    // Alternatives come from the lowest selected page only. Each entry's
                    // CommandParameter is the alternative's ID, which the setter later parses as
                    // an invariant integer and which the updater compares by its string form with
                    // the pages' stored PaperSource values.
                    foreach (IDtAlternativeItem s_alternativeItem in this.m_binderStatusViewModel.GetFacadeAccessAgent().GetPagePrintSettingsAlternative(s_targetPageIndex, DtAlternativeKind.PaperSource))
                    {
                        MenuItem s_paperSource = new MenuItem();
                        s_paperSource.Header = s_alternativeItem.Name;
                        s_paperSource.Command = this.PagePaperSourceCommand;
                        s_paperSource.CommandParameter = s_alternativeItem.ID;

                        s_menuItem.Items.Add(s_paperSource);
                    }

                    // To suppress the occurrence of color, each page of a target page also known when more than one
                    this.updateCheckStatusOfPagePaperSourceMenuItem(s_menuItem);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(S_FUNC_NAME);
            }
        }

        /// <summary>
        /// Top menu of page was opened.
        /// </summary>
        /// <param name="i_parameter">Parameter</param>
        private void openedPageTopMenuCommandExecute(object i_parameter)
        {
            // Refreshes the exclusion items (watermark, header layouted page, footer layouted
            // page) of the page's context menu each time it opens.
            string S_FUNC_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("openedPageTopMenuCommandExecute");

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(S_FUNC_NAME, "Argument1 = {0}", new object[] { i_parameter });

                ContextMenu s_contextMenu = i_parameter as ContextMenu;
                // Only a ContextMenu is accepted; the InvalidOperationException thrown otherwise
                // is logged here and again by the general catch below, which shows the error
                // message box instead of rethrowing.
                if (!(i_parameter is ContextMenu))
                {
                    InvalidOperationException s_ex = new InvalidOperationException("コマンドパラメータがContextMenuでない");
                    CDtDefines.Logger.LogErrorException(s_ex);
                    throw s_ex;
                }

                ////Page print settings: Watermark, header, footer update color.
                foreach (var s_elementDisplayItem in s_contextMenu.Items)
                {
                    // Separators and other non-MenuItem entries give null here and are skipped, as
                    // are menu items without a CommandParameter.
                    var s_menuItem = s_elementDisplayItem as MenuItem;
                    if (s_menuItem != null && s_menuItem.CommandParameter != null)
                    {
                        // Object.Equals dispatches to string equality when CommandParameter holds
                        // a string, so a parameter matches one of the three identifiers by value.
                        if (s_menuItem.CommandParameter.Equals(MENU_IDENTIFIER_EXCLUDE_WATERMARK)
                            || s_menuItem.CommandParameter.Equals(MENU_IDENTIFIER_EXCLUDE_HEADER_LAYOUTED_PAGE)
                            || s_menuItem.CommandParameter.Equals(MENU_IDENTIFIER_EXCLUDE_FOOTER_LAYOUTED_PAGE))
                        {
                            this.updateCheckStatusOfPageExcludeMenuItem(s_menuItem);
                        }
                    }
                }
            }
            catch (OutOfMemoryException s_ex)
            {
                CDtDefines.Logger.LogErrorException(s_ex);
                throw;
            }
            catch (CDtRestoreImpossibleException s_ex)
            {
                CDtDefines.Logger.LogErrorException(s_ex);
                throw;
            }
            catch (CDtStatusInconsistentException s_ex)
            {
                CDtDefines.Logger.LogErrorException(s_ex);
                throw;
            }
            catch (Exception s_ex)
            {
                // This general catch also receives CIwException, because no dedicated CIwException
                // catch comes before it.
                CDtDefines.Logger.LogErrorException(s_ex);

                // Defaults used in the message when the exception is not a CIwException; a
                // CIwException replaces both with its own module id and return code.
                string s_moudleId = "BND";
                int s_returnCode = 80;

                /// Unknown error occurred
                var s_ciwEx = s_ex as CIwException;
                // Example: a CIwException carrying module "XYZ" and code 12 is reported as "XYZ"
                // with 12; a plain InvalidOperationException is reported as "BND" with 80.
                if (s_ciwEx != null)
                {
                    s_moudleId = s_ciwEx._ModuleId;
                    s_returnCode = s_ciwEx._ReturnCode;
                }

                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076", CDtMessageBox.FormatErrorCode(s_moudleId, s_returnCode));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(S_FUNC_NAME);
            }
        }

        /// <summary>
        /// Set the page color mode.
        /// </summary>
        /// <param name="i_parameter">Parameter</param>
        private void setPageColorModeCommandExecute(object i_parameter)
        {
            // Validates the requested color value, asks for confirmation in two document states,
            // and then either sets the value on the selected pages, removes it (cancel), or
            // changes nothing.
            const string S_FUNC_NAME = LOG_CLASS_NAME + ".setPageColorModeCommandExecute";

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(S_FUNC_NAME, "Argument1 = {0}", new object[] { i_parameter });

                // An empty string throws an ArgumentException. It is not one of the rethrown
                // types, so the final general catch logs it and shows the print settings error
                // box.
                string s_command = i_parameter.ToString();
                if (string.IsNullOrEmpty(s_command))
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "コマンドが取得できませんでした。"), i_parameter.ToString());
                }

                int s_selectedColorValue = 0;
                // A numeric parameter is taken as it is: for example "0" gives 0, which equals
                // CANCEL_COLOR_MODE and later removes the page setting.
                bool s_parseResult = int.TryParse(s_command, out s_selectedColorValue);

                if (!s_parseResult)
                {
                    DtColorMode s_enumTemp = DtColorMode.Auto;
                    // Text that is not an integer is tried as a DtColorMode name, and the enum's
                    // integer value is used. If this also fails, the value becomes the enum
                    // default, but s_parseResult is false, so the check below rejects it.
                    s_parseResult = Enum.TryParse<DtColorMode>(s_command, out s_enumTemp);
                    s_selectedColorValue = (int)s_enumTemp;
                }

                // Only Monochrome, Color or the cancel value 0 pass; any other parsed value,
                // including other DtColorMode members, throws an ArgumentException that ends in
                // the general error box.
                if (!s_parseResult ||
                    (s_selectedColorValue != (int)DtColorMode.Monochrome && s_selectedColorValue != (int)DtColorMode.Color && s_selectedColorValue != CANCEL_COLOR_MODE))
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "コマンドが間違っています。{0}", s_command), i_parameter.ToString());
                }

                // Defaults to applying the change; only the confirmation logic below can turn it
                // off.
                bool s_isSetColorMode = true;

                // The device capabilities message is suppressed for the confirmations and the
                // write that follow, and turned back on in the finally block.
                this.m_binderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = false;

                // A null document color mode throws an InvalidOperationException (the else branch
                // below), which is logged and then reported by the general catch.
                object s_totalColorMode = this.m_binderStatusViewModel.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.ColorMode);
                if (s_totalColorMode != null)
                {
                    // Only a document color mode of Auto triggers the first confirmation; for any
                    // other non-null document mode the change goes ahead unless the booklet check
                    // below stops it.
                    if ((DtColorMode)s_totalColorMode == DtColorMode.Auto)
                    {
                        // The MG_BND_0139 confirmation's result decides whether the page setting
                        // is written, except when neither color mode availability flag is set.
                        DtMessageResult s_returnCode = CDtMessageBox.ShowMessageBox(
                            CDtUIUtility.GetCurrentThreadWindow(),
                            "MG_BND_0139",
                            new string[] { string.Empty });

                        // Both availability flags are read after the message box has closed.
                        bool s_availableColorMode = this.m_binderStatusViewModel.GetFacadeAccessAgent().IsAvailableColorMode();
                        bool s_availableColorModeChangeResetDC = this.m_binderStatusViewModel.GetFacadeAccessAgent().IsAvailableColorModeChangeResetDC();

                        // When both flags are false, the answer is replaced by Cancel and nothing
                        // is written, whichever button the user pressed.
                        if (s_availableColorMode == false && s_availableColorModeChangeResetDC == false)
                        {
                            // <Yes, always change part and reset the actual color changes>button to hide
                            s_returnCode = DtMessageResult.Cancel;
                            // Setting the flag here matters because the forced Cancel matches
                            // neither the Yes nor the No branch below.
                            s_isSetColorMode = false;
                        }

                        // If button Yes of message is pressed, change page color mode setting.
                        if (s_returnCode == DtMessageResult.Yes)
                        {
                            // Page print settings : Color mode: Clear
                            s_isSetColorMode = true;
                        }

                        // If button No of message is pressed, don't change page color mode setting.
                        else if (s_returnCode == DtMessageResult.No)
                        {
                            // A No answer skips the write. Any result other than Yes or No leaves
                            // the flag as it was before the message box.
                            s_isSetColorMode = false;
                        }
                    }
                }
                else
                {
                    var s_ex = new InvalidOperationException("ドキュメントのカラーモードが存在しない");
                    CDtDefines.Logger.LogErrorException(s_ex);
                    throw s_ex;
                }

                // If the page binding and page color mode setting cannot be performed simultaneously, displays a confirmation dialog.
                if (s_isSetColorMode == true
                    && this.m_binderStatusViewModel.GetFacadeAccessAgent().IsExistChapterPageColorMode() == false
                    && (DtPrintStyle)this.m_binderStatusViewModel.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.PrintStyle) == DtPrintStyle.Booklet)
                {
                    // The MG_BND_0219 result is not read; only the two availability flags below
                    // decide whether the write is cancelled.
                    CDtMessageBox.ShowMessageBox(
                        CDtUIUtility.GetCurrentThreadWindow(),
                        "MG_BND_0219",
                        new string[] { string.Empty });

                    // Both flags are queried again after this second message box closes, instead
                    // of reusing the values read after the first one.
                    bool s_availableColorMode = this.m_binderStatusViewModel.GetFacadeAccessAgent().IsAvailableColorMode();
                    bool s_availableColorModeChangeResetDC = this.m_binderStatusViewModel.GetFacadeAccessAgent().IsAvailableColorModeChangeResetDC();

                    // When neither color mode nor the reset-DC color change is available, the
                    // booklet case cancels the write.
                    if (s_availableColorMode == false && s_availableColorModeChangeResetDC == false)
                    {
                        // <Yes, always change part and reset the actual color changes>button to hide
                        s_isSetColorMode = false;
                    }
                }

                // When the flag is false, setColorMode writes nothing and triggers no change
                // notification.
                this.setColorMode(s_isSetColorMode, s_selectedColorValue);
            }
            catch (OutOfMemoryException s_ex)
            {
                // Same exception policy as the other setting handlers: the three fatal types are
                // logged and rethrown, and everything else becomes a message box.
                CDtDefines.Logger.LogErrorException(s_ex);
                throw;
            }
            catch (CDtRestoreImpossibleException s_ex)
            {
                // Restore imposible.
                CDtDefines.Logger.LogErrorException(s_ex);
                throw;
            }
            catch (CDtStatusInconsistentException s_ex)
            {
                CDtDefines.Logger.LogErrorException(s_ex);
                throw;
            }
            catch (CDtDeviceCapabilityCacheException s_ex)
            {
                /// Device capability cache does not create an error code to save acquisition interval for the model
                CDtDefines.Logger.LogErrorException(s_ex);
                // A device capability cache failure is reported with the exception's own module id
                // and return code.
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_ITE_0134", CDtMessageBox.FormatErrorCode(s_ex._ModuleId, s_ex._ReturnCode));
            }
            catch (CIwException s_ex)
            {
                CDtDefines.Logger.LogErrorException(s_ex);
                // CIwException failures during the color mode change use MG_BND_0031 with the
                // exception's module id and return code.
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0031", CDtMessageBox.FormatErrorCode(s_ex._ModuleId, s_ex._ReturnCode));
            }
            catch (Exception s_ex)
            {
                CDtDefines.Logger.LogErrorException(s_ex);
                // Non-CIwException failures, including the ArgumentException and
                // InvalidOperationException thrown above, end here with "BND" and
                // PrintSettingsError.
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076", CDtMessageBox.FormatErrorCode("BND", Convert.ToInt32(CDtDefines.DtErrorCode.PrintSettingsError, CultureInfo.InvariantCulture)));
            }
            finally
            {
                // Restores the suppressed message flag on every exit path, including the rethrows.
                this.m_binderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = true;

                CDtDefines.Logger.LogLocalFunctionEnd(S_FUNC_NAME);
            }
        }

        /// <summary>
        /// Set color mode.
        /// </summary>
        /// <param name="i_isSetColorMode">display "Print setting->Clear color mode only a specific color page" when false.</param>
        /// <param name="i_selectedColorValue">the color value of selected menu.</param>
        private void setColorMode(bool i_isSetColorMode, int i_selectedColorValue)
        {
            // If the page binding and page color mode setting cannot be performed simultaneously, display the message and set the value.
            if (i_isSetColorMode == true)
            {
                // Cancel (0) removes the ColorMode attribute from the selected pages; any other
                // accepted value is stored as its integer on those pages.
                if (i_selectedColorValue == CANCEL_COLOR_MODE)
                {
                    this.removePagePrintSetting(DtAttribute.ColorMode);
                }
                else
                {
                    // Only Monochrome or Color reach this branch, because the caller has already
                    // rejected every other value.
                    this.setPagePrintSetting(DtAttribute.ColorMode, i_selectedColorValue);
                }
            }
        }

        /// <summary>
        /// Judge set page color mode command can exec or not.
        /// </summary>
        /// <param name="i_parameter">Parameter</param>
        /// <returns>Execute condition</returns>
        private bool setPageColorModeCommandCanExecute(object i_parameter)
        {
            // Starts false; the command is enabled only when the mode, initialization, selection
            // and cache checks pass.
            bool s_ret = false;
            try
            {
                // No protection-mode check is made here; in protection mode the color items are
                // instead disabled when the submenu opens.
                if (this.m_binderStatusViewModel.CommonStatusViewModel.IsCurrentEditMode("Binder")
                    && this.m_binderStatusViewModel.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanInitializeWorkPane)
                    && this.m_binderStatusViewModel.GetDocumentTreeSelectedItemType() == DtItemType.Page)
                {
                    // Enabled only outside DriverMode and only when at least one of the two color
                    // availability flags is set.
                    CDtBinderCacheDataManager s_cacheDataManager = this.m_binderStatusViewModel.GetCacheDataManager();

                    // If the page binding, color mode of page cannot set.
                    if (s_cacheDataManager != null
                        && s_cacheDataManager.PrintMode != DtPrintMode.DriverMode)
                    {
                        // Either availability flag is enough to enable the command at this point.
                        if (s_cacheDataManager.IsAvailableColorModeChange
                            || s_cacheDataManager.IsAvailableColorMode)
                        {
                            s_ret = true;
                        }

                        // If the color mode of document is "Separate", color mode of page cannot set
                        if (s_cacheDataManager.PrintSettings != null)
                        {
                            // A document color mode of PageChange disables the command even when
                            // availability was granted; a null PrintSettings or a null value
                            // leaves the availability result as it was.
                            object s_colorModeValue = s_cacheDataManager.PrintSettings.GetValue(DtAttribute.ColorMode);
                            if (s_colorModeValue != null
                                && (DtColorMode)s_colorModeValue == DtColorMode.PageChange)
                            {
                                s_ret = false;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Exceptions while reading the cache or casting values leave the command disabled.
                s_ret = false;
            }

            return s_ret;
        }

        /// <summary>
        /// Sets the page paper source command execute.
        /// </summary>
        /// <param name="i_parameter">The parameter.</param>
        private void setPagePaperSourceCommandExecute(object i_parameter)
        {
            // Sets or removes the PaperSource attribute on the selected pages, according to the
            // menu entry's parameter.
            const string S_FUNC_NAME = LOG_CLASS_NAME + ".setPagePaperSourceCommandExecute";

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(S_FUNC_NAME, "Argument1 = {0}", new object[] { i_parameter });

                if (i_parameter == null)
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "コマンドが取得できませんでした。"), i_parameter.ToString());
                }

                int s_selectedPaperSource = 0;
                // The parse uses the invariant culture, so an alternative ID such as "15" becomes
                // 15 on any system locale.
                bool s_parseResult = int.TryParse(i_parameter.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out s_selectedPaperSource);

                // Object.Equals compares by string value here, so only the exact
                // CANCEL_PAPER_SOURCE text is accepted as a non-numeric parameter; anything else
                // throws an ArgumentException that ends in the general error box.
                if (!s_parseResult && !object.Equals(i_parameter, CANCEL_PAPER_SOURCE))
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "コマンドが間違っています。{0}", i_parameter), i_parameter.ToString());
                }

                // The message flag is cleared only after validation; the finally block sets it to
                // true on every path, including the early return below.
                this.m_binderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = false;

                // A parameter that did not parse can only be the cancel identifier at this point,
                // so the page-level paper source is removed and the method returns.
                if (!s_parseResult)
                {
                    this.removePagePrintSetting(DtAttribute.PaperSource);
                    return;
                }

                // The parsed alternative ID is stored as an int on every selected page.
                this.setPagePrintSetting(DtAttribute.PaperSource, s_selectedPaperSource);
            }
            catch (OutOfMemoryException s_ex)
            {
                CDtDefines.Logger.LogErrorException(s_ex);
                throw;
            }
            catch (CDtRestoreImpossibleException s_ex)
            {
                CDtDefines.Logger.LogErrorException(s_ex);
                throw;
            }
            catch (CDtStatusInconsistentException s_ex)
            {
                CDtDefines.Logger.LogErrorException(s_ex);
                throw;
            }
            catch (CDtDeviceCapabilityCacheException s_ex)
            {
                /// Device capability cache does not create an error code to save acquisition interval for the model
                CDtDefines.Logger.LogErrorException(s_ex);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_ITE_0134", CDtMessageBox.FormatErrorCode(s_ex._ModuleId, s_ex._ReturnCode));
            }
            catch (CIwException s_ex)
            {
                CDtDefines.Logger.LogErrorException(s_ex);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0031", CDtMessageBox.FormatErrorCode(s_ex._ModuleId, s_ex._ReturnCode));
            }
            catch (Exception s_ex)
            {
                CDtDefines.Logger.LogErrorException(s_ex);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076", CDtMessageBox.FormatErrorCode("BND", Convert.ToInt32(CDtDefines.DtErrorCode.PrintSettingsError, CultureInfo.InvariantCulture)));
            }
            finally
            {
                this.m_binderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = true;

                CDtDefines.Logger.LogLocalFunctionEnd(S_FUNC_NAME);
            }
        }

        /// <summary>
        /// Determine whether or not trying to execute the setting of the page print paper source.
        /// </summary>
        /// <param name="i_parameter">Parameter</param>
        /// <returns>Execute condition</returns>
        private bool setPagePaperSourceCommandCanExecute(object i_parameter)
        {
            // Enabled only outside DriverMode, and only when the document's print style is present
            // and not Booklet and its output rotate value is present and not True.
            bool s_ret = false;
            try
            {
                // Needs Binder mode, an initialized work pane and a Page selected in the tree;
                // protection mode is not checked here.
                if (this.m_binderStatusViewModel.CommonStatusViewModel.IsCurrentEditMode("Binder")
                    && this.m_binderStatusViewModel.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanInitializeWorkPane)
                    && this.m_binderStatusViewModel.GetDocumentTreeSelectedItemType() == DtItemType.Page)
                {
                    CDtBinderCacheDataManager s_cacheDataManager = this.m_binderStatusViewModel.GetCacheDataManager();
                    
                    // If the page binding setting cannot set, cannot set page print paper source.
                    if (s_cacheDataManager != null && s_cacheDataManager.PrintMode != DtPrintMode.DriverMode)
                    {
                        // Starts enabled and is switched off by either of the two checks below.
                        s_ret = true;

                        ////Page binding
                        object s_synthesisMethodValue = s_cacheDataManager.PrintSettings.GetValue(DtAttribute.PrintStyle);
                        // A missing print style disables the command, just as Booklet does.
                        if (s_synthesisMethodValue == null
                            || (DtPrintStyle)s_synthesisMethodValue == DtPrintStyle.Booklet)
                        {
                            s_ret = false;
                        }

                        ////No Rotation
                        object s_rotateValue = s_cacheDataManager.PrintSettings.GetValue(DtAttribute.OutputRotate);
                        // A missing output rotate value also disables the command.
                        if (s_rotateValue == null
                           || (DtOutputRotate)s_rotateValue == DtOutputRotate.True)
                        {
                            s_ret = false;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // A null PrintSettings or a failed enum cast raises an exception here, and the
                // command is disabled.
                s_ret = false;
            }

            return s_ret;
        }

        /// <summary>
        /// Page print setting: Watermart: Exclude or other execute.
        /// </summary>
        /// <param name="i_parameter">Parameter</param>
        private void excludeWatermarkCommandExecute(object i_parameter)
        {
            // Toggles watermark exclusion for the selected pages. If every page already excludes
            // it, the page-level stamp value is removed; otherwise it is set to false on all of
            // them.
            const string S_FUNC_NAME = LOG_CLASS_NAME + ".excludeWatermarkCommandExecute";

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(S_FUNC_NAME, "Argument1 = {0}", new object[] { i_parameter });

                // The capabilities message is suppressed during the toggle and turned back on in
                // the finally block.
                this.m_binderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = false;

                // Clear page print settings.
                if (this.getCheckStatusOfPageExcludeWatermarkMenuItem())
                {
                    ///Clear watermark setting
                    this.removePagePrintSetting(DtAttribute.Stamp);
                }
                else
                {
                    ////Set Bool value watermark Delete
                    this.setPagePrintSetting(DtAttribute.Stamp, false);
                }
            }
            catch (OutOfMemoryException s_ex)
            {
                // Same handling as the other handlers: fatal exceptions are rethrown, and the rest
                // are shown with their codes or the PrintSettingsError fallback.
                CDtDefines.Logger.LogErrorException(s_ex);
                throw;
            }
            catch (CDtRestoreImpossibleException s_ex)
            {
                CDtDefines.Logger.LogErrorException(s_ex);
                throw;
            }
            catch (CDtStatusInconsistentException s_ex)
            {
                CDtDefines.Logger.LogErrorException(s_ex);
                throw;
            }
            catch (CDtDeviceCapabilityCacheException s_ex)
            {
                /// Device capability cache does not create an error code to save acquisition interval for the model
                CDtDefines.Logger.LogErrorException(s_ex);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_ITE_0134", CDtMessageBox.FormatErrorCode(s_ex._ModuleId, s_ex._ReturnCode));
            }
            catch (CIwException s_ex)
            {
                CDtDefines.Logger.LogErrorException(s_ex);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0031", CDtMessageBox.FormatErrorCode(s_ex._ModuleId, s_ex._ReturnCode));
            }
            catch (Exception s_ex)
            {
                CDtDefines.Logger.LogErrorException(s_ex);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076", CDtMessageBox.FormatErrorCode("BND", Convert.ToInt32(CDtDefines.DtErrorCode.PrintSettingsError, CultureInfo.InvariantCulture)));
            }
            finally
            {
                this.m_binderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = true;

                CDtDefines.Logger.LogLocalFunctionEnd(S_FUNC_NAME);
            }
        }

        /// <summary>
        /// Page print setting: Watermark: Exclude-CanExecute.
        /// </summary>
        /// <param name="i_parameter">Parameter</param>
        /// <returns>Execute condition</returns>
        private bool excludeWatermarkCommandCanExecute(object i_parameter)
        {
            // Enabled in Binder mode with an initialized work pane when the document's stamp
            // setting holds at least one stamp whose state is Valid; tree selection and protection
            // mode are not checked.
            bool s_ret = false;

            try
            {
                if (this.m_binderStatusViewModel.CommonStatusViewModel.IsCurrentEditMode("Binder")
                    && this.m_binderStatusViewModel.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanInitializeWorkPane))
                {
                    // A null cache manager leaves the command disabled.
                    CDtBinderCacheDataManager s_cacheDataManager = this.m_binderStatusViewModel.GetCacheDataManager();

                    if (s_cacheDataManager != null)
                    {
                        // If StampSetting is null or not a CDtStampManager, the cast gives null
                        // and the command stays disabled.
                        CDtStampManager s_manager = s_cacheDataManager.PrintSettings.GetValue(DtAttribute.StampSetting) as CDtStampManager;

                        if (s_manager != null)
                        {
                            // Any() stops at the first Valid stamp; an empty StampList gives
                            // false.
                            s_ret = s_manager.StampList.Any(element => element.State == DtStampState.Valid);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // For example, a null PrintSettings throws while being read, and the command ends
                // up disabled.
                s_ret = false;
            }

            return s_ret;
        }

        /// <summary>
        /// Sets the page print setting: exclude header or footer adjusted page.
        /// </summary>
        /// <param name="i_parameter">The parameter.</param>
        private void excludeHeaderFooterLayoutedPageCommandExecute(object i_parameter)
        {
            // Maps the menu identifier to the header or footer layouted-page attribute, then
            // toggles it like the watermark: remove when all selected pages already exclude it,
            // otherwise set it to false.
            string S_FUNC_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("excludeHeaderFooterLayoutedPageCommandExecute");

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(S_FUNC_NAME, "Argument1 = {0}", new object[] { i_parameter });

                ////Acquire the command indentifier and determine target header or footer.
                DtAttribute? s_attribute = null;

                // Object.Equals compares by value here, so a string parameter matches an
                // identifier by its text.
                if (object.Equals(MENU_IDENTIFIER_EXCLUDE_HEADER_LAYOUTED_PAGE, i_parameter))
                {
                    ////Page print settings: exclude header adjustmented page
                    s_attribute = DtAttribute.IsHeaderLayoutedPage;
                }
                else if (object.Equals(MENU_IDENTIFIER_EXCLUDE_FOOTER_LAYOUTED_PAGE, i_parameter))
                {
                    ////Page print settings: exclude footer adjustmented page
                    s_attribute = DtAttribute.IsFooterLayoutedPage;
                }

                // A parameter that matches neither identifier leaves s_attribute null, so nothing
                // is changed; the flag is still cleared here and restored in the finally block.
                this.m_binderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = false;

                // Only a recognized identifier gives the nullable attribute a value and leads to a
                // change.
                if (s_attribute.HasValue)
                {
                    // Clear page print settings.
                    if (this.getCheckStatusOfPageExcludeMenuItem(s_attribute.Value))
                    {
                        this.removePagePrintSetting(s_attribute.Value);
                    }
                    else
                    {
                        this.setPagePrintSetting(s_attribute.Value, false);
                    }
                }
            }
            catch (OutOfMemoryException s_ex)
            {
                // Fatal exceptions are logged and rethrown; any other failure is reported in a
                // message box below.
                CDtDefines.Logger.LogErrorException(s_ex);
                throw;
            }
            catch (CDtRestoreImpossibleException s_ex)
            {
                CDtDefines.Logger.LogErrorException(s_ex);
                throw;
            }
            catch (CDtStatusInconsistentException s_ex)
            {
                CDtDefines.Logger.LogErrorException(s_ex);
                throw;
            }
            catch (CDtDeviceCapabilityCacheException s_ex)
            {
                /// Device capability cache does not create an error code to save acquisition interval for the model
                CDtDefines.Logger.LogErrorException(s_ex);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_ITE_0134", CDtMessageBox.FormatErrorCode(s_ex._ModuleId, s_ex._ReturnCode));
            }
            catch (CIwException s_ex)
            {
                CDtDefines.Logger.LogErrorException(s_ex);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0031", CDtMessageBox.FormatErrorCode(s_ex._ModuleId, s_ex._ReturnCode));
            }
            catch (Exception s_ex)
            {
                CDtDefines.Logger.LogErrorException(s_ex);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076", CDtMessageBox.FormatErrorCode("BND", Convert.ToInt32(CDtDefines.DtErrorCode.PrintSettingsError, CultureInfo.InvariantCulture)));
            }
            finally
            {
                this.m_binderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = true;

                CDtDefines.Logger.LogLocalFunctionEnd(S_FUNC_NAME);
            }
        }

        /// <summary>
        /// Set print setting to execute.
        /// </summary>
        /// <param name="i_parameter">Parameter</param>
        /// <returns>Execute condition</returns>
        private bool excludeHeaderFooterLayoutedPageCommandCanExecute(object i_parameter)
        {
            // The command's availability follows the document's IsEnablePageMargin value once
            // Binder mode, work pane initialization and a Page selection are confirmed.
            bool s_ret = false;

            try
            {
                if (this.m_binderStatusViewModel.CommonStatusViewModel.IsCurrentEditMode("Binder")
                    && this.m_binderStatusViewModel.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanInitializeWorkPane)
                    && this.m_binderStatusViewModel.GetDocumentTreeSelectedItemType() == DtItemType.Page)
                {
                    CDtBinderCacheDataManager s_cacheDataManager = this.m_binderStatusViewModel.GetCacheDataManager();
                    if (s_cacheDataManager != null)
                    {
                        // A null value or a non-bool value throws while being cast. The catch
                        // below turns that into false, so a missing setting disables the command.
                        object s_value = (bool)s_cacheDataManager.PrintSettings.GetValue(DtAttribute.IsEnablePageMargin);
                        if (s_value != null)
                        {
                            s_ret = (bool)s_value;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any failure while reading or casting leaves the command disabled.
                s_ret = false;
            }

            return s_ret;
        }

        /// <summary>
        /// Update the check status of the page color mode menu item.
        /// </summary>
        /// <param name="i_menuItem">menu item</param>
        private void updateCheckStatusOfPageColorModeMenuItem(MenuItem i_menuItem)
        {
            // Counts how the selected pages' ColorMode values are spread, then checks a menu item
            // only when every selected page agrees on Color or on Monochrome.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".updateCheckStatusOfPageColorModeMenuItem", "Argument1 = {0}", new object[] { i_menuItem });

                if (this.m_binderStatusViewModel.GetDocumentTreeSelectedItemType() == DtItemType.Page)
                {
                    // The three counters split the selection into pages with no page-level color
                    // mode, pages set to Color and pages set to Monochrome.
                    uint s_countNotSetting = 0;   // Setting value: Number of setting value
                    uint s_countFullColor = 0;
                    uint s_countMonochrome = 0;

                    var s_selectedTargetPageIndexes = this.m_binderStatusViewModel.GetWorkPaneSelectedIndexes();
                    foreach (int s_targetPage in s_selectedTargetPageIndexes)
                    {
                        // A non-null value other than Color or Monochrome is counted nowhere, so
                        // that selection can only match the mixed branch below.
                        object s_settingValue = this.m_binderStatusViewModel.GetFacadeAccessAgent().GetPageValue(s_targetPage, DtAttribute.ColorMode);
                        if (s_settingValue != null)
                        {
                            DtColorMode s_pageColorMode = (DtColorMode)s_settingValue;
                            if (s_pageColorMode == DtColorMode.Color)
                            {
                                s_countFullColor++;
                            }
                            else if (s_pageColorMode == DtColorMode.Monochrome)
                            {
                                s_countMonochrome++;
                            }
                        }
                        else
                        {
                            s_countNotSetting++;
                        }
                    }

                    // Separators and other non-MenuItem entries are skipped.
                    for (int s_index = 0; s_index < i_menuItem.Items.Count; s_index++)
                    {
                        var s_menuItem = i_menuItem.Items[s_index] as MenuItem;

                        if (s_menuItem != null)
                        {
                            // If the page binding, user cannot change the page color mode setting. The menu disabled the color display.
                            if (this.m_binderStatusViewModel.GetFacadeAccessAgent().GetPrintMode() == DtPrintMode.DriverMode
                                || this.m_binderStatusViewModel.ProtectionMode)
                            {
                                s_menuItem.IsChecked = false;
                                s_menuItem.IsEnabled = false;
                            }
                            else
                            {
                                // Gets the command parameter of menu item.
                                int s_targetSelectColor = Convert.ToInt32(s_menuItem.CommandParameter, CultureInfo.InvariantCulture);

                                // All target pages are "Not set",
                                // automatically display the checkbox of "Not set".
                                if (s_countNotSetting == s_selectedTargetPageIndexes.Count)
                                {
                                    s_menuItem.IsChecked = false;

                                    if (s_targetSelectColor == CANCEL_COLOR_MODE)
                                    {
                                        s_menuItem.IsEnabled = false;
                                    }
                                    else
                                    {
                                        s_menuItem.IsEnabled = true;
                                    }
                                }
                                else if (s_countFullColor == s_selectedTargetPageIndexes.Count)
                                {
                                    // All selected pages are Color, so only the item whose
                                    // parameter equals the Color value is checked.
                                    s_menuItem.IsChecked = ((int)DtColorMode.Color).Equals(s_targetSelectColor);
                                    s_menuItem.IsEnabled = true;
                                }
                                else if (s_countMonochrome == s_selectedTargetPageIndexes.Count)
                                {
                                    // All selected pages are Monochrome, so only the Monochrome
                                    // item is checked.
                                    s_menuItem.IsChecked = ((int)DtColorMode.Monochrome).Equals(s_targetSelectColor);
                                    s_menuItem.IsEnabled = true;
                                }
                                else
                                {
                                    // Mixed selection, such as one Color page and one page without
                                    // a setting: nothing is checked and every item, including
                                    // cancel, stays enabled.
                                    s_menuItem.IsChecked = false;
                                    s_menuItem.IsEnabled = true;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // When the tree selection is not a Page, items are only unchecked; their
                    // enabled state is left as it was.
                    for (int s_index = 0; s_index < i_menuItem.Items.Count; s_index++)
                    {
                        var s_menuItem = i_menuItem.Items[s_index] as MenuItem;
                        if (s_menuItem != null)
                        {
                            s_menuItem.IsChecked = false;
                        }
                    }
                }
            }
            catch (OutOfMemoryException s_ex)
            {
                // Both catches log the exception and rethrow it. The opened handler that calls
                // this method has no catch of its own, so the exception goes on to its caller.
                CDtDefines.Logger.LogErrorException(s_ex);
                throw;
            }
            catch (Exception s_ex)
            {
                CDtDefines.Logger.LogErrorException(s_ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".updateCheckStatusOfPageColorModeMenuItem");
            }
        }

        /// <summary>
        /// Update the check status of the page paper source menu item.
        /// </summary>
        /// <param name="i_menuItem">menu item</param>
        private void updateCheckStatusOfPagePaperSourceMenuItem(MenuItem i_menuItem)
        {
            // s_isExecutePaperSource becomes true in DriverMode, for a Booklet print style, or
            // when no page is selected; in those cases no paper source item is checked.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".updateCheckStatusOfPagePaperSourceMenuItem", "Argument1 = {0}", new object[] { i_menuItem });
                // When this stays false, the selected pages' stored values are collected and
                // compared with each item's parameter.
                bool s_isExecutePaperSource = false;

                // If the page binding, cannot set page print settings: paper source.
                if (this.m_binderStatusViewModel.GetFacadeAccessAgent().GetPrintMode() == DtPrintMode.DriverMode)
                {
                    s_isExecutePaperSource = true;
                }

                if (!s_isExecutePaperSource)
                {
                    ////Page binding
                    object s_synthesisMethodValue = this.m_binderStatusViewModel.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.PrintStyle);
                    if (s_synthesisMethodValue != null
                        && (DtPrintStyle)s_synthesisMethodValue == DtPrintStyle.Booklet)
                    {
                        s_isExecutePaperSource = true;
                    }
                }

                // Stays null in the cases flagged above, and the count below then stays 0.
                HashSet<string> s_targetSelectChildIndexDict = null;

                if (!s_isExecutePaperSource)
                {
                    s_targetSelectChildIndexDict = new HashSet<string>();
                    var s_selectedTargetPageIndexes = this.m_binderStatusViewModel.GetWorkPaneSelectedIndexes();
                    // With no selected pages, the flag is set instead, and every item ends
                    // unchecked and, outside protection mode, enabled.
                    if (s_selectedTargetPageIndexes.Count > 0)
                    {
                        // If there are some target pages with page paper source setting,
                        // display the paper source setting of the first target page.
                        foreach (int s_selectedPage in s_selectedTargetPageIndexes)
                        {
                            // A page with no page-level paper source is recorded under this
                            // sentinel text, so "nothing set" counts as one distinct value in the
                            // set.
                            string s_settingValue = "notPagePrintSetting";
                            object s_pagePaperSource = this.m_binderStatusViewModel.GetFacadeAccessAgent().GetPageValue(s_selectedPage, DtAttribute.PaperSource);
                            if (s_pagePaperSource != null)
                            {
                                s_settingValue = s_pagePaperSource.ToString();
                            }

                            // The HashSet keeps one entry per distinct value. Example: pages
                            // stored with 7, 7 and nothing give {"7", "notPagePrintSetting"}, a
                            // count of 2, and no item is checked.
                            s_targetSelectChildIndexDict.Add(s_settingValue);
                        }
                    }
                    else
                    {
                        s_isExecutePaperSource = true;
                    }
                }

                int s_targetChildIndexSetCount = 0;
                if (s_targetSelectChildIndexDict != null)
                {
                    s_targetChildIndexSetCount = s_targetSelectChildIndexDict.Count;
                }

                // Outside protection mode, each MenuItem starts unchecked and enabled and is
                // changed only when the selected pages share exactly one value.
                for (int s_index = 0; s_index < i_menuItem.Items.Count; s_index++)
                {
                    var s_operationTabItemIncludeHeaders = false;
                    var s_candownOperationTabItems = true;
                    var s_menuItem = i_menuItem.Items[s_index] as MenuItem;
                    if (s_menuItem != null)
                    {
                        if (!this.m_binderStatusViewModel.ProtectionMode)
                        {
                            // CommandParameter.ToString() is compared as text with the stored
                            // values, for example an alternative ID of 7 matches a stored value
                            // whose string form is "7".
                            var s_selectedMenuCommand = s_menuItem.CommandParameter.ToString();

                            if (!s_isExecutePaperSource)
                            {
                                // Determine the uniqueness of the page print paper source setting value.
                                if (s_targetChildIndexSetCount == 1)
                                {
                                    // With one shared value, the item whose parameter text equals
                                    // it is checked. When that value is the "nothing set"
                                    // sentinel, the cancel item is disabled instead.
                                    string s_uniqueTargetChildIndex = s_targetSelectChildIndexDict.ElementAt(0);
                                    if (string.Equals(s_uniqueTargetChildIndex, "notPagePrintSetting")
                                        && string.Equals(s_selectedMenuCommand, CANCEL_PAPER_SOURCE))
                                    {
                                        s_candownOperationTabItems = false;
                                    }

                                    if (string.Equals(s_selectedMenuCommand, s_uniqueTargetChildIndex))
                                    {
                                        s_operationTabItemIncludeHeaders = true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // In protection mode every paper source item is unchecked and
                            // disabled.
                            s_operationTabItemIncludeHeaders = false;
                            s_candownOperationTabItems = false;
                        }

                        // Applies the decision computed for this item.
                        s_menuItem.IsChecked = s_operationTabItemIncludeHeaders;
                        s_menuItem.IsEnabled = s_candownOperationTabItems;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".updateCheckStatusOfPagePaperSourceMenuItem");
            }
        }

        /// <summary>
        /// Updates the check status of page exclude menu item.
        /// </summary>
        /// <param name="i_menuItem">The menu item.</param>
        private void updateCheckStatusOfPageExcludeMenuItem(MenuItem i_menuItem)
        {
            // Sets IsChecked on a single exclusion item from the selected pages' values; an item
            // with any other identifier is left unchanged.
            string S_FUNC_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("updateCheckStatusOfPageExcludeMenuItem");

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(S_FUNC_NAME, "Argument1 = {0}", new object[] { i_menuItem });

                // Watermark
                if (i_menuItem.CommandParameter.Equals(MENU_IDENTIFIER_EXCLUDE_WATERMARK))
                {
                    // The watermark item is checked only when every selected page has its stamp
                    // explicitly excluded.
                    i_menuItem.IsChecked = this.getCheckStatusOfPageExcludeWatermarkMenuItem();
                }

                // Printed header or footer
                else if (i_menuItem.CommandParameter.Equals(MENU_IDENTIFIER_EXCLUDE_HEADER_LAYOUTED_PAGE))
                {
                    // The header and footer items use the attribute-based check, so their rule is
                    // the same as the watermark item's rule.
                    i_menuItem.IsChecked = this.getCheckStatusOfPageExcludeMenuItem(DtAttribute.IsHeaderLayoutedPage);
                }
                else if (i_menuItem.CommandParameter.Equals(MENU_IDENTIFIER_EXCLUDE_FOOTER_LAYOUTED_PAGE))
                {
                    i_menuItem.IsChecked = this.getCheckStatusOfPageExcludeMenuItem(DtAttribute.IsFooterLayoutedPage);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(S_FUNC_NAME);
            }
        }

        /// <summary>
        /// Gets the check status of page exclude watermark menu item.
        /// </summary>
        /// <returns>Status</returns>
        private bool getCheckStatusOfPageExcludeWatermarkMenuItem()
        {
            // Returns true only when the selection is non-empty and every selected page stores
            // Stamp as false.
            const string S_FUNC_NAME = LOG_CLASS_NAME + ".getCheckStatusOfPageExcludeWatermarkMenuItem";
            var s_isChecked = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(S_FUNC_NAME);

                ////Target applied page
                IList<int> s_targetIndexList = this.getApplyTargetPageIndexList();
                // An empty selection leaves the result false.
                if (s_targetIndexList.Count != 0)
                {
                    s_isChecked = true;
                    foreach (int s_pageIndex in s_targetIndexList)
                    {
                        var s_attributeValue = this.m_binderStatusViewModel.GetFacadeAccessAgent().GetPageValue(s_pageIndex, DtAttribute.Stamp);

                        ////Watermark does not exclude
                        if (s_attributeValue == null || (bool)s_attributeValue)
                        {
                            s_isChecked = false;
                            break;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(S_FUNC_NAME, "Return = {0}", new object[] { s_isChecked });
            }

            return s_isChecked;
        }

        /// <summary>
        /// Gets the check status of page exclude header or footer menu item.
        /// </summary>
        /// <param name="i_attribute">The attribute.</param>
        /// <returns>Status</returns>
        private bool getCheckStatusOfPageExcludeMenuItem(DtAttribute i_attribute)
        {
            // Same rule as the watermark check, applied to any boolean page attribute: true only
            // when the selection is non-empty and every selected page stores the attribute
            // explicitly as false.
            string S_FUNC_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("getCheckStatusOfPageExcludeMenuItem");
            var s_isChecked = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(S_FUNC_NAME);

                ////Target applied page
                IList<int> s_targetIndexList = this.getApplyTargetPageIndexList();
                if (s_targetIndexList.Count != 0)
                {
                    s_isChecked = true;
                    foreach (int s_pageIndex in s_targetIndexList)
                    {
                        // A null value (no page-level setting) or true at any page stops the loop
                        // and gives false.
                        var s_attributeValue = this.m_binderStatusViewModel.GetFacadeAccessAgent().GetPageValue(s_pageIndex, i_attribute);

                        ////Adjusted headers or footers does not exclude
                        if (s_attributeValue == null || (bool)s_attributeValue)
                        {
                            s_isChecked = false;
                            break;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(S_FUNC_NAME, "Return = {0}", new object[] { s_isChecked });
            }

            return s_isChecked;
        }

        /// <summary>
        /// Sets the page print setting.
        /// </summary>
        /// <param name="i_attribute">The attribute.</param>
        /// <param name="i_value">The value.</param>
        private void setPagePrintSetting(DtAttribute i_attribute, object i_value)
        {
            // Builds a Set change from the lowest selected index as target, the full selection as
            // the apply list, the attribute and its value, runs it with the save manager, and then
            // triggers the document change notification.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".setPagePrintSetting", "Argument1 = {0} : Argument2 = {1}", new object[] { i_attribute, i_value });

                // The target index and the apply list come from the same work pane selection, read
                // twice.
                int s_targetIndex = this.getTargetPageIndex();
                IList<int> s_applyTargetIndexList = this.getApplyTargetPageIndexList();

                // This method has no catch, so an executor exception skips the notification and
                // reaches the caller's catch blocks.
                CDtPrintSettingsChange.CDtExecutor.Execute(new CDtPagePrintSettingsChange(this.m_binderStatusViewModel.GetFacadeAccessAgent(), CDtPagePrintSettingsChange.DtOperationType.Set, s_targetIndex, s_applyTargetIndexList, i_attribute, i_value), this.m_binderStatusViewModel.SaveManager);

                /// Confirm change the document
                this.m_binderStatusViewModel.TriggerNotifyChangeCommand();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".setPagePrintSetting");
            }
        }

        /// <summary>
        /// Remove page print setting.
        /// </summary>
        /// <param name="i_attribute">Attribute</param>
        private void removePagePrintSetting(DtAttribute i_attribute)
        {
            // Same flow as setPagePrintSetting, but with a Remove operation and no value; the
            // selected pages fall back to the setting they would have without a page-level value.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".removePagePrintSetting", "Argument1 = {0}", new object[] { i_attribute });

                // The lowest selected index is the target; the whole selection receives the
                // removal.
                int s_targetIndex = this.getTargetPageIndex();
                IList<int> s_applyTargetIndexList = this.getApplyTargetPageIndexList();

                // Exceptions from the executor skip the notification below and propagate to the
                // calling handler.
                CDtPrintSettingsChange.CDtExecutor.Execute(new CDtPagePrintSettingsChange(this.m_binderStatusViewModel.GetFacadeAccessAgent(), CDtPagePrintSettingsChange.DtOperationType.Remove, s_targetIndex, s_applyTargetIndexList, i_attribute), this.m_binderStatusViewModel.SaveManager);

                /// Confirm change the document
                this.m_binderStatusViewModel.TriggerNotifyChangeCommand();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".removePagePrintSetting");
            }
        }

        /// <summary>
        /// Gets the target page index.
        /// </summary>
        /// <returns>Index of page</returns>
        private int getTargetPageIndex()
        {
            // Returns the smallest selected index, or -1 when nothing is selected. Example: a
            // selection of {4, 1, 3} takes 4, then 1 (because 1 < 4), keeps 1 at 3, and returns 1.
            int s_ret = -1;

            IList<int> s_selectedTargetPageIndexes = this.m_binderStatusViewModel.GetWorkPaneSelectedIndexes();
            foreach (int s_targetPage in s_selectedTargetPageIndexes)
            {
                // Acquisition the head page of the selection
                if (s_ret < 0 || s_targetPage < s_ret)
                {
                    s_ret = s_targetPage;
                }
            }

            return s_ret;
        }

        /// <summary>
        /// Gets the apply target pages index list.
        /// </summary>
        /// <returns>Index of page</returns>
        private IList<int> getApplyTargetPageIndexList()
        {
            // The work pane's selected indexes are returned as they come, with no sorting or
            // filtering.
            return this.m_binderStatusViewModel.GetWorkPaneSelectedIndexes();
        }

        /// <summary>
        /// Pages the scaling command execute.
        /// </summary>
        /// <param name="i_parameter">The parameter.</param>
        private void pageScalingCommandExecute(object i_parameter)
        {
            // Toggles manuscript zoom for the selected pages, and the first time seeds a full set
            // of page-level layout values.
            string S_FUNC_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("pageScalingCommandExecute");

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(S_FUNC_NAME, "Argument1 = {0}", new object[] { i_parameter });

                // The capabilities message is suppressed during the change and turned back on in
                // the finally block.
                this.m_binderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = false;

                int s_targetPage = this.getTargetPageIndex();
                // Only the lowest selected page is inspected to decide between seeding and
                // toggling, but every write applies to the whole selection.
                var s_attributeValue = this.m_binderStatusViewModel.GetFacadeAccessAgent().GetPageValue(s_targetPage, DtAttribute.IsManuscriptZoom);
                // Without a page-level value there are four separate writes, each with its own
                // executor run and change notification: zoom false, scale 100, the paper
                // orientation the target page inherits from the document, and a zero offset.
                if (s_attributeValue == null)
                {
                    this.setPagePrintSetting(DtAttribute.IsManuscriptZoom, false);
                    this.setPagePrintSetting(DtAttribute.ManuscriptScaleRate, 100);
                    var s_derectionTemp = this.m_binderStatusViewModel.GetFacadeAccessAgent().GetPageValueInheritDocumentValue(s_targetPage, DtAttribute.PaperOrient);
                    this.setPagePrintSetting(DtAttribute.PaperOrient, s_derectionTemp);

                    // The length unit utility is created on first use with the resource manager
                    // and kept in the field for later calls.
                    if (this.m_lengthUnitUtility == null)
                    {
                        this.m_lengthUnitUtility = new CDtLengthUnitUtility(this.m_binderStatusViewModel.ResourceManager);
                    }

                    CDtManuscriptArrangeOffset s_offset = new CDtManuscriptArrangeOffset();
                    // A display value of 0 is converted to points for both offsets.
                    s_offset.VerticalOffset = this.m_lengthUnitUtility.ConvertDisplayValueToPoint(0);
                    s_offset.HorizontalOffset = this.m_lengthUnitUtility.ConvertDisplayValueToPoint(0);
                    this.setPagePrintSetting(DtAttribute.ManuscriptArrangeOffset, s_offset);
                }
                else
                {
                    // When a page-level value exists, it is inverted for the whole selection.
                    // Example: true on the target page sets false on every selected page.
                    var s_attrTemp = (bool)s_attributeValue;
                    this.setPagePrintSetting(DtAttribute.IsManuscriptZoom, !s_attrTemp);
                }
            }
            catch (OutOfMemoryException s_ex)
            {
                // Same exception policy as the other setting handlers; a failure in any of the
                // four seeding writes stops the writes that follow it.
                CDtDefines.Logger.LogErrorException(s_ex);
                throw;
            }
            catch (CDtRestoreImpossibleException s_ex)
            {
                /// Restore imposible
                CDtDefines.Logger.LogErrorException(s_ex);
                throw;
            }
            catch (CDtStatusInconsistentException s_ex)
            {
                CDtDefines.Logger.LogErrorException(s_ex);
                throw;
            }
            catch (CDtDeviceCapabilityCacheException s_ex)
            {
                /// Device capability cache does not create an error code to save acquisition interval for the model
                CDtDefines.Logger.LogErrorException(s_ex);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_ITE_0134", CDtMessageBox.FormatErrorCode(s_ex._ModuleId, s_ex._ReturnCode));
            }
            catch (CIwException s_ex)
            {
                CDtDefines.Logger.LogErrorException(s_ex);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0031", CDtMessageBox.FormatErrorCode(s_ex._ModuleId, s_ex._ReturnCode));
            }
            catch (Exception s_ex)
            {
                CDtDefines.Logger.LogErrorException(s_ex);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076", CDtMessageBox.FormatErrorCode("BND", Convert.ToInt32(CDtDefines.DtErrorCode.PrintSettingsError, CultureInfo.InvariantCulture)));
            }
            finally
            {
                this.m_binderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = true;

                CDtDefines.Logger.LogLocalFunctionEnd(S_FUNC_NAME);
            }
        }

        /// <summary>
        /// Pages the scaling command can execute.
        /// </summary>
        /// <param name="i_parameter">The parameter.</param>
        /// <returns>True or false</returns>
        private bool pageScalingCommandCanExecute(object i_parameter)
        {
            // Uses the same four conditions as the change command, including the protection-mode
            // check, and turns any exception into false.
            bool s_ret = false;
            try
            {
                if (this.m_binderStatusViewModel.CommonStatusViewModel.IsCurrentEditMode("Binder")
                    && this.m_binderStatusViewModel.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanInitializeWorkPane)
                    && !this.m_binderStatusViewModel.ProtectionMode
                    && this.m_binderStatusViewModel.GetDocumentTreeSelectedItemType() == DtItemType.Page)
                {
                    s_ret = true;
                }
            }
            catch (Exception)
            {
                s_ret = false;
            }

            return s_ret;
        }
        #endregion
    }
}
