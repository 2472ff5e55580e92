/*
 * Coordinates the browser's output bar between the output bar manager, which owns plug-ins, icon
 * storage and command execution, and the browser status collections OutputIcons and WorkIcons that
 * the view binds to. SetOutputBarItem must run before everything else: it stores the logic
 * viewmodel that every other member reaches through. On its first run it also builds the command
 * table, the menu manager and the icon limit. Icon changes go to the manager first and are then
 * mirrored into the status collections under static locks, followed by an explicit property
 * notification. Most user-driven changes first call reloadOutputBarItemCaseChanged, which reloads
 * the bar and abandons the action when the external icon XML has changed. The outer-icon methods
 * do the same work but report through CDtResultData values, and Suspend, Resume and Shutdown pass
 * power and lifetime events on to the plug-ins and the device manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Input;
using System.Xml.XPath;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Library.UI;
using Microsoft.Win32;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// Controller class of output bar.
    /// </summary>
    public class CDtOutputBarController
    {
        /// <summary>
        /// Locking when accessing DeviceManager objects
        /// </summary>
        private static object s_deviceManagerLock = new object();

        /// <summary>
        /// Locking when accessing Output icons
        /// </summary>
        private static object s_outputIconsLock = new object();

        /// <summary>
        /// Locking when accessing WorkIcons
        /// </summary>
        private static object s_workIconsLock = new object();

        /// <summary>
        /// Manager of output bar.
        /// </summary>
        private CDtOutputBarManager m_manager;

        /// <summary>
        /// Browser logic viewmodel.
        /// </summary>
        private CDtLogicViewModel m_logicVM;

        /// <summary>
        /// Menu manager of output bar.
        /// </summary>
        private CDtOutputBarMenuManager m_menuManager;

        /// <summary>
        /// Command table.
        /// </summary>
        private IDictionary<string, IList<DtCommandId>> m_commandTable;

        /// <summary>
        /// Maximum number of icons.
        /// </summary>
        private int m_maxIconCount;

        /// <summary>
        /// Initializes a new instance of the CDtOutputBarController class.
        /// </summary>
        /// <param name="i_manager">Manager of output bar.</param>
        public CDtOutputBarController(CDtOutputBarManager i_manager)
        {
            // Only the manager is stored here. m_logicVM stays null until SetOutputBarItem runs,
            // so the properties below and most methods depend on that call having happened first.
            m_manager = i_manager;
        }

        /// <summary>
        /// Gets a owner window.
        /// </summary>
        internal Window OwnerWindow
        {
            // Resolved through m_logicVM on every access, so it always follows the viewmodel that
            // SetOutputBarItem stored most recently.
            get { return m_logicVM.Agent.OwnerWindow; }
        }

        /// <summary>
        /// Gets a ui agent.
        /// </summary>
        internal CDtUIAgent Agent
        {
            // Same agent that the dispatcher calls, CheckAccess and Invoke in this class go
            // through.
            get { return m_logicVM.Agent; }
        }

        /// <summary>
        /// Gets a viewmodel of browser of own controller.
        /// </summary>
        internal IDtBrowserViewModel OwnerViewModel
        {
            // The browser viewmodel whose Status holds the OutputIcons and WorkIcons collections
            // this controller fills.
            get { return m_logicVM.Agent.Browser; }
        }

        #region You call Set Item for Output Bar.
        /// <summary>
        /// Output bar set item.
        /// </summary>
        /// <param name="i_logicVM">Browser logic viewmodel.</param>
        [SecurityCritical]
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        public void SetOutputBarItem(CDtLogicViewModel i_logicVM)
        {
            // The try/finally makes sure the end-of-function log entry is written even when
            // plug-in initialization or icon loading throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("SetOutputBarItem"));

                // Replaced on every call, not only the first. RemoveOuterIconData calls this
                // method again with the current viewmodel to force a reload of the icons.
                m_logicVM = i_logicVM;

                // Is Preview mode?
                bool isPreviewMode = (null == m_logicVM || null == m_logicVM.Agent.Browser ||
                    DtBrowserType.MainBrowser != m_logicVM.Agent.Browser.Type);

                // A null command table doubles as the "first call" flag. Once a table is stored,
                // later calls skip plug-in initialization, the icon limit lookup and the power
                // event subscription, and only reload the icon lists. If the manager's result is
                // not that dictionary type, the as-cast yields null and the whole block runs again
                // next time.
                if (null == m_commandTable) // Only once.
                {
                    CDtOutputBarData outputBarData = CDtOutputBarData.GetInstance();
                    // The limit is read once and then used by initializeOutputIcons, AddIcon,
                    // addIconsCore and AddOuterIconData. In all of them a count equal to the limit
                    // already counts as full.
                    m_maxIconCount = outputBarData.GetNumericData(DtOutputBarNumericData.MaxIconCount);

                    // The preview flag computed above goes to the plug-ins. The resulting table
                    // maps each function (plug-in) name to the command ids it supports, and
                    // checkCommand uses it to gate every command.
                    m_commandTable = m_manager.InitializePlugIns(m_logicVM, isPreviewMode) as
                        IDictionary<string, IList<DtCommandId>>;

                    // The menu manager receives the same table through the non-generic IDictionary
                    // interface.
                    m_menuManager = CDtOutputBarMenuManager.GetInstance(m_commandTable as IDictionary);

                    // Only the main browser subscribes to power mode changes. Preview browsers
                    // therefore never suspend or resume plug-ins through
                    // systemPowerModeChangedEventHandler.
                    if (false == isPreviewMode)
                    {
                        // Add Event handler.
                        SystemEvents.PowerModeChanged += systemPowerModeChangedEventHandler;
                    }
                }

                // Get icon list.
                IList<CDtOutputIconViewModel> icons = m_manager.GetIconList(true);

                // In preview mode the icon list is still fetched, but nothing is added, checked or
                // pushed into the status collections.
                if (false == isPreviewMode)
                {
                    // Automatic icons are appended before the shortcut check runs, so their
                    // shortcut keys are compared with the others as well.
                    addAutomaticIcons(ref icons);

                    // Work icons are loaded separately. They go into WorkIcons, not OutputIcons,
                    // and the icon limit does not apply to them.
                    IList<CDtOutputIconViewModel> workIcons = m_manager.GetWorkIconList();

                    // It checks in a shortcut key.
                    checkShortcutKey(icons, workIcons);

                    // Register the icon list.
                    if (null != icons)
                    {
                        // Posted at Background priority, so the collection is filled later on the
                        // agent's dispatcher, after this method has returned. The list object is
                        // handed over as it is, and initializeOutputIcons may trim it. Passing
                        // false tells it this is the first load, so it also builds the bar's
                        // context menu.
                        m_logicVM.Agent.BeginInvoke(
                            new Action<IList<CDtOutputIconViewModel>, bool>(initializeOutputIcons),
                            System.Windows.Threading.DispatcherPriority.Background,
                            icons,
                            false);
                    }

                    // Work icons are posted separately at the same priority. Their order relative
                    // to the output icon registration follows the dispatcher queue.
                    if (null != workIcons)
                    {
                        // The work icon list object is passed unchanged. initializeWorkIcons
                        // clears WorkIcons and fills it from this list.
                        m_logicVM.Agent.BeginInvoke(
                            new Action<IList<CDtOutputIconViewModel>>(initializeWorkIcons),
                            System.Windows.Threading.DispatcherPriority.Background,
                            workIcons);
                    }

                    // If an app that shares shortcuts is running
                    if (CDtBrowserUtility.IsRunningEditorProcess())
                    {
                        // Asks the editor-side process to reload its copy of the output bar
                        // shortcut keys, now that checkShortcutKey may have removed some of them.
                        m_logicVM.EditorProcessManager.ReloadOutputBarShortcutKey();
                    }
                }
            }
            finally
            {
                // Runs on every exit path, including the early skip in preview mode.
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("SetOutputBarItem"));
            }
        }

        /// <summary>
        /// Output icon initialization.
        /// </summary>
        /// <param name="i_icons">Icon list.</param>
        /// <param name="i_isReload">Whether the reloading is the result.</param>
        private void initializeOutputIcons(
            IList<CDtOutputIconViewModel> i_icons, bool i_isReload)
        {
            // On a reload (i_isReload true, from reloadOutputBarItemCaseChanged) the bar-level
            // context list is kept. It is built from BasicXmlTable only on the initial load.
            if (false == i_isReload)
            {
                OwnerViewModel.Status.SetOutputContextList(
                    m_menuManager.CreateBarMenu(m_manager.BasicXmlTable));
            }

            // The lock object is static, so all controller instances in the process serialize
            // access to their output icon collections through it.
            lock (s_outputIconsLock)
            {
                // Clearing and then re-adding replaces the whole collection, so icons that are no
                // longer in i_icons drop out of the view.
                m_logicVM.Agent.Browser.Status.OutputIcons.Clear();

                // Excess icons are cut from the end of the caller's list, which is changed in
                // place. Example: with a limit of 20 and 23 icons, the last 3 are removed and one
                // message box is shown.
                if (i_icons.Count > m_maxIconCount)
                {
                    while (i_icons.Count > m_maxIconCount)
                    {
                        i_icons.RemoveAt(i_icons.Count - 1);
                    }

                    // The code and message id are looked up by their keys and shown as they are.
                    // This controller does not interpret them.
                    string errorCode = CDtOutputBarException.GetErrorCode("005");
                    CDtMessageData errorMessage = CDtOutputBarException.GetErrorMessage(
                        "MG_OTB_0002",
                        errorCode);
                    CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindow, errorMessage);
                }

                // Icons whose context list is already filled keep it. Only icons with an empty
                // list get a menu built from the manager's BasicXmlTable.
                foreach (CDtOutputIconViewModel icon in i_icons)
                {
                    if (0 == icon.IconContextList.Count)
                    {
                        m_menuManager.SetIconMenu(m_manager.BasicXmlTable, icon);
                    }
                }

                // The bulk add is followed by an explicit change notification for the OutputIcons
                // property, raised while the lock is still held.
                m_logicVM.Agent.Browser.Status.OutputIcons.AddRange(i_icons);
                m_logicVM.Agent.Browser.Status.UpdatePropertyNotify("OutputIcons");
            }

            // Called after the lock is released so that command states (CanExecute) are
            // re-evaluated against the new icon set.
            CDtUIAgent.ChangeCanExecute();
        }

        /// <summary>
        /// Work icon initialization.
        /// </summary>
        /// <param name="i_workIcons">Work icon list.</param>
        private void initializeWorkIcons(
            IList<CDtOutputIconViewModel> i_workIcons)
        {
            // Work icons have their own static lock, separate from the output icon lock, so the
            // two collections can be updated independently.
            lock (s_workIconsLock)
            {
                m_logicVM.Agent.Browser.Status.WorkIcons.Clear();

                // As for output icons, only work icons with an empty context list get a menu. No
                // count limit applies here.
                foreach (CDtOutputIconViewModel workIcon in i_workIcons)
                {
                    if (0 == workIcon.IconContextList.Count)
                    {
                        m_menuManager.SetIconMenu(
                            m_manager.BasicXmlTable, workIcon);
                    }
                }

                // After adding, the WorkIcons property notification is raised explicitly, like
                // OutputIcons above.
                m_logicVM.Agent.Browser.Status.WorkIcons.AddRange(i_workIcons);
                m_logicVM.Agent.Browser.Status.UpdatePropertyNotify("WorkIcons");
            }
        }

        /// <summary>
        /// It initializes it after ContenRendered is ended.
        /// </summary>
        public void InitializeAtContentRendered()
        {
            // Meant to run after the window content has rendered. It relies on SetOutputBarItem
            // having filled m_commandTable, which checkInitializeErrors reads.
            try
            {
                // Start and end are logged in try/finally, so errors raised by
                // checkInitializeErrors still produce the end entry.
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." +
                    CIwLogger.GetMethodName("InitializeAtContentRendered"));

                // Check in an initializing error.
                checkInitializeErrors();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." +
                    CIwLogger.GetMethodName("InitializeAtContentRendered"));
            }
        }
        #endregion

        #region You use an icon of Output Bar.
        /// <summary>
        /// Gets the number of icons.
        /// </summary>
        /// <returns>The number of icons.</returns>
        public int GetIconCount()
        {
            // The count comes from the manager, not from the OutputIcons collection. Between a
            // manager change and the dispatcher update, the two can differ.
            return m_manager.GetIconCount();
        }

        /// <summary>
        /// Can add icons.
        /// </summary>
        /// <param name="i_functionName">Output function name.</param>
        /// <param name="i_commandId">Command id.</param>
        /// <returns>Able to add icons.</returns>
        public bool CanAddIcon(string i_functionName, DtCommandId i_commandId)
        {
            // A parameter carrying only the command id goes through the same chain as other
            // commands: the command table, the navigation node check, and finally the manager.
            return CanExecuteCommand(
                i_functionName,
                new CDtCommandParameter(i_commandId));
        }

        /// <summary>
        /// Add icon.
        /// </summary>
        /// <param name="i_functionName">Output function name.</param>
        /// <param name="i_commandId">Command id.</param>
        public void AddIcon(string i_functionName, DtCommandId i_commandId)
        {
            // Declared outside the try so that the finally block can select the icon after
            // logging.
            CDtOutputIconViewModel addedViewModel = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("AddIcon"));

                // The limit is checked before the XML reload check. Example: with a limit of 10
                // and 10 icons present, a message is shown and nothing is added.
                int maxCount = m_manager.GetIconCount();
                if (maxCount >= m_maxIconCount)
                {
                    string errorCode = CDtOutputBarException.GetErrorCode("006");
                    CDtMessageData errorMessage = CDtOutputBarException.GetErrorMessage(
                        "MG_OTB_0002",
                        errorCode);
                    CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindow, errorMessage);
                    return;
                }

                // Apply the external xml when xml has changed.
                if (reloadOutputBarItemCaseChanged())
                {
                    // The external XML had changed and the bar has been reloaded, so the requested
                    // add is abandoned and the user has to trigger it again.
                    return;
                }

                CDtOutputIconViewModel viewModel = null;

                try
                {
                    // A null result means the manager added nothing. In that case no menu, no
                    // collection change and no message follow.
                    viewModel = m_manager.AddIconWithMutex(i_functionName, i_commandId);
                    if (null != viewModel)
                    {
                        // The icon menu is attached before the icon enters the bound collection,
                        // so the view never shows the icon without its menu.
                        m_menuManager.SetIconMenu(m_manager.BasicXmlTable, viewModel);

                        lock (s_outputIconsLock)
                        {
                            // The lock covers only the insertion. The property notification is
                            // raised after the lock is released.
                            m_logicVM.Agent.Browser.Status.OutputIcons.Add(viewModel);
                        }

                        m_logicVM.Agent.Browser.Status.UpdatePropertyNotify("OutputIcons");

                        // Only if sharing an Output Bar shortcut key with Editor
                        if (null != viewModel.BaseIconInfo.ShortcutKey)
                        {
                            // Only icons that carry a shortcut are registered with the editor
                            // process, under the icon's Id.
                            m_logicVM.EditorProcessManager.AddOutputBarShortcutKey(
                                viewModel.BaseIconInfo.ShortcutKey.Key,
                                viewModel.BaseIconInfo.Id);
                        }

                        // After adding the icon, select it.
                        addedViewModel = viewModel;
                    }
                }
                catch (CDtOutputBarException e)
                {
                    // Exceptions without an error code get one derived from the exception, with
                    // the generic add-failure message, before they are shown.
                    if (string.IsNullOrEmpty(e.ErrorCode))
                    {
                        e.ErrorCode = CDtOutputBarException.GetErrorCode(e);
                        e.ErrorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0004", e.ErrorCode);
                    }

                    CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindow, e.ErrorMessageData);
                }
            }
            finally
            {
                // Runs after the catch as well, but addedViewModel is only set when the add
                // succeeded, so failed or abandoned adds select nothing.
                if (null != addedViewModel)
                {
                    addedViewModel.IsSelected = true;
                }

                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("AddIcon"));
            }
        }

        /// <summary>
        /// Add icons.
        /// </summary>
        /// <param name="i_args">Drag and drop arguments</param>
        /// <param name="i_command">Command(AddFileIcon, AddPrinterIcon).</param>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        public void AddIcons(CDtDragDropArgs i_args, DtCommandId i_command)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("AddIcons"));

                // A null drag argument returns without a message. The finally still logs the end.
                if (null == i_args)
                {
                    return;
                }

                // The browser window is activated before any message box or icon change, so
                // prompts appear over the browser.
                m_logicVM.Agent.Activate();

                // File drops must carry a non-empty FileDrop string array. Otherwise control falls
                // through to the error at the end.
                if (DtCommandId.AddFileIcon == i_command) // File Icon.
                {
                    string[] fileNames = i_args.DataObject.GetData(DataFormats.FileDrop) as string[];
                    if (null != fileNames && fileNames.Length > 0)
                    {
                        addIconsCore(fileNames, i_args.MarkerIndex, i_command);
                        return;
                    }
                }
                else if (DtCommandId.AddPrinterIcon == i_command) // Printer Icon.
                {
                    // A printer drop is first read as the "PrinterFriendlyName" stream. If that
                    // stream is present, the names decoded from it are used, and the shell ID list
                    // fallback is not tried.
                    MemoryStream stream =
                        i_args.DataObject.GetData("PrinterFriendlyName") as MemoryStream;
                    if (null != stream)
                    {
                        string[] printerNames = CDtPrinterUtility.GetDropPrinterNames(stream);
                        addIconsCore(printerNames, i_args.MarkerIndex, i_command);
                        return;
                    }
                    else
                    {
                        // Fallback for printer drops that arrive as a shell ID list. Only a
                        // non-empty array of device names leads to an add.
                        MemoryStream devFileStream =
                            i_args.DataObject.GetData("Shell IDList Array") as MemoryStream;
                        if (null != devFileStream)
                        {
                            // Device file path
                            string[] printerDeviceNames = CDtPrinterUtility.GetDropDeviceNames(devFileStream);

                            if (null != printerDeviceNames && printerDeviceNames.Length > 0)
                            {
                                addIconsCore(printerDeviceNames, i_args.MarkerIndex, i_command);
                                return;
                            }
                        }
                    }
                }

                // Every path that did not return reaches this point, for example an AddFileIcon
                // drop without file names. The exception is thrown and caught just below, which
                // shows its message box.
                string cerrorCode = CDtOutputBarException.GetErrorCode("001");
                throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0001", cerrorCode), cerrorCode);
            }
            catch (CDtOutputBarException e)
            {
                // A code is filled in only when the exception carries none. The message built from
                // the "001" lookup above already has one, so it is shown unchanged.
                if (string.IsNullOrEmpty(e.ErrorCode))
                {
                    e.ErrorCode = CDtOutputBarException.GetErrorCode(e);
                    e.ErrorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0004", e.ErrorCode);
                }

                CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindow, e.ErrorMessageData);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("AddIcons"));
            }
        }

        /// <summary>
        /// Add icons to the end.
        /// </summary>
        /// <param name="i_datas">Datas.</param>
        /// <param name="i_command">Command(AddFileIcon, AddPrinterIcon).</param>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        public void AddIcons(string[] i_datas, DtCommandId i_command)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("AddIcons"));

                // Using the current count as the insertion index appends at the end. Example: with
                // 4 icons, new icons go to index 4, 5 and so on.
                int maxCount = m_manager.GetIconCount();
                addIconsCore(i_datas, maxCount, i_command);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("AddIcons"));
            }
        }

        /// <summary>
        /// Can edit the icon.
        /// </summary>
        /// <param name="i_iconVM">Icon viewmodel.</param>
        /// <param name="i_commandId">Command id.</param>
        /// <returns>Able to edit the icon.</returns>
        [CLSCompliant(false)]
        public bool CanEditIcon(CDtOutputIconViewModel i_iconVM, DtCommandId i_commandId)
        {
            // Editability depends only on the command table for the icon's function. Unlike
            // canExecuteCommandCore, it does not check the navigation node or ask the manager.
            if (null == i_iconVM)
            {
                return false;
            }

            return checkCommand(i_iconVM.BaseIconInfo.FunctionName, i_commandId);
        }

        /// <summary>
        /// Edit the icon.
        /// </summary>
        /// <param name="i_iconVM">Icon viewmodel.</param>
        /// <param name="i_commandId">Command id.</param>
        [CLSCompliant(false)]
        public void EditIcon(CDtOutputIconViewModel i_iconVM, DtCommandId i_commandId)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("EditIcon"));

                if (null == i_iconVM)
                {
                    i_iconVM = CDtBrowserUtility.ValidateArgument<CDtOutputIconViewModel>(
                        i_iconVM, "i_iconVM");
                }

                // The manager edits a clone. The icon's BaseIconInfo is replaced only if the edit
                // reports success, so a cancelled or failed edit leaves the icon untouched.
                CDtOutputIconInfo clonedIconInfo =
                    i_iconVM.BaseIconInfo.Clone() as CDtOutputIconInfo;

                bool result = false;

                try
                {
                    // Work icons skip both the XML reload check and the competing-icon check and
                    // go straight to the manager edit.
                    if (!CDtOutputBarCheckCommon.IsWorkIcon(i_iconVM.Id))
                    {
                        // Apply the external xml when xml has changed.
                        if (reloadOutputBarItemCaseChanged())
                        {
                            return;
                        }

                        // Check a competing icon.
                        m_manager.CheckCompeting(i_iconVM.BaseIconInfo);
                    }

                    // The manager receives both the current info and the clone, and returns true
                    // when the clone now holds the applied edit.
                    result = m_manager.EditIcon(
                        i_iconVM.BaseIconInfo,
                        clonedIconInfo,
                        i_commandId);

                    if (result)
                    {
                        i_iconVM.BaseIconInfo = clonedIconInfo;
                    }
                }
                catch (CDtOutputBarException eo)
                {
                    // Failures are always shown. When the exception asks for the button to be
                    // removed, RemoveIcon is called in forced mode, which skips the confirmation,
                    // the reload check and the competing check.
                    CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindow, eo.ErrorMessageData);
                    if (eo.IsButtonRemove)
                    {
                        RemoveIcon(i_iconVM, true); // Force to remove the icon.
                    }

                    return;
                }

                if (result)
                {
                    // Icons tied to outer icon data get an additional notice message after a
                    // successful edit.
                    if (null != i_iconVM.OuterIconData)
                    {
                        CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindow,
                            CDtBrowserMessageBoxHelper.GetMessageData("MG_OTB_0155"));
                    }

                    // Key.None is sent when the edited icon has no shortcut, so the editor process
                    // is updated for this Id either way.
                    Key shortcutKey = Key.None;
                    if (null != i_iconVM.BaseIconInfo.ShortcutKey)
                    {
                        shortcutKey = i_iconVM.BaseIconInfo.ShortcutKey.Key;
                    }

                    m_logicVM.EditorProcessManager.EditOutputBarShortcutKey(
                        shortcutKey,
                        i_iconVM.BaseIconInfo.Id);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("EditIcon"));
            }
        }

        /// <summary>
        /// Apply setting to multiple command.
        /// </summary>
        /// <param name="i_icons">Icon viewmodels.</param>
        /// <param name="i_commandId">Command id.</param>
        /// <param name="i_pathList">Path list.</param>
        /// <returns>Whether reflect the setting or not.</returns>
        [CLSCompliant(false)]
        public bool FollowIcons(
            IList<CDtOutputIconViewModel> i_icons,
            DtCommandId i_commandId,
            IList<string> i_pathList)
        {
            // Both values are declared outside the try so the finally can log them.
            bool result = false;
            // Remembered across the loop so that the reload is done at most once per call. After
            // it, every later non-work icon is looked up again in the refreshed collection.
            bool isReloaded = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("FollowIcons"));

                if (null == i_icons)
                {
                    i_icons = CDtBrowserUtility.ValidateArgument<IList<CDtOutputIconViewModel>>(
                        i_icons, "i_icons");
                }

                // Cloning related to deadlock issue during EmulateGestureMouseWheel
                var iconViewModels = new CDtOutputIconViewModel[i_icons.Count];
                // The loop runs over this copied array, not over the caller's list.
                i_icons.CopyTo(iconViewModels, 0);

                foreach (var iconViewModel in iconViewModels)
                {
                    CDtOutputIconViewModel icon = iconViewModel;

                    // The path list travels to the clone and the manager through Tag, and is
                    // cleared again after each icon.
                    icon.BaseIconInfo.Tag = i_pathList;

                    CDtOutputIconInfo clonedIconInfo =
                        icon.BaseIconInfo.Clone() as CDtOutputIconInfo;

                    bool isIconReloaded = false;

                    // Check after a new external xml is being loaded.
                    if (!CDtOutputBarCheckCommon.IsWorkIcon(icon.Id))
                    {
                        // Once isReloaded is true, the || short-circuits and no further XML check
                        // runs. The check shows messages and runs synchronously, so OutputIcons is
                        // already rebuilt before the lookup below.
                        if (isReloaded || reloadOutputBarItemCaseChanged(true, true))
                        {
                            if (!isReloaded)
                            {
                                isReloaded = true;
                            }

                            // After a reload the collection holds new view models, so the icon is
                            // found again by Id, and its Tag and clone are rebuilt from that
                            // instance.
                            icon = m_logicVM.Agent.Browser.Status.OutputIcons.
                                FirstOrDefault(x => x.Id == icon.Id);

                            icon.BaseIconInfo.Tag = i_pathList;

                            clonedIconInfo =
                                icon.BaseIconInfo.Clone() as CDtOutputIconInfo;
                        }
                    }

                    // isIconReloaded is set by the manager. The clone replaces BaseIconInfo only
                    // when the call succeeded and the manager reported a reload.
                    result = m_manager.FollowIcon(
                        icon.BaseIconInfo,
                        clonedIconInfo,
                        i_commandId,
                        ref isIconReloaded);

                    if (result && isIconReloaded)
                    {
                        icon.BaseIconInfo = clonedIconInfo;
                    }

                    // Cleared whether or not the follow succeeded, so no path list stays attached
                    // to the icon.
                    icon.BaseIconInfo.Tag = null;

                    // Stops at the first failure, and the result reflects the last icon processed.
                    // Example: with three icons where the second fails, the third is not touched
                    // and false is returned. An empty list returns false.
                    if (!result)
                    {
                        break;
                    }
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    GetType().Name + "." + CIwLogger.GetMethodName("FollowIcons"),
                    "result=[{0}] isReloaded=[{1}]", result, isReloaded);
            }
        }

        /// <summary>
        /// Apply edited icon.
        /// </summary>
        /// <param name="i_beforeInfo">Before information.</param>
        /// <param name="i_afterInfo">After information.</param>
        /// <returns>Whether apply edited icon.</returns>
        public bool ApplyEditedIcon(
            CDtOutputIconInfo i_beforeInfo,
            CDtOutputIconInfo i_afterInfo)
        {
            // Runs the manager edit with the ApplyIcon command. The caller decides whether to
            // assign i_afterInfo to the icon when this returns true, as checkShortcutKey does.
            return m_manager.EditIcon(
                i_beforeInfo, i_afterInfo, DtCommandId.ApplyIcon);
        }

        /// <summary>
        /// Can remove the icon.
        /// </summary>
        /// <param name="i_iconVM">Icon viewmodel.</param>
        /// <param name="i_commandId">Command id.</param>
        /// <returns>Able to remove the icon.</returns>
        [CLSCompliant(false)]
        public bool CanRemoveIcon(CDtOutputIconViewModel i_iconVM, DtCommandId i_commandId)
        {
            // Like CanEditIcon, this only checks the command table for the icon's function.
            if (null == i_iconVM)
            {
                return false;
            }

            return checkCommand(i_iconVM.BaseIconInfo.FunctionName, i_commandId);
        }

        /// <summary>
        /// Remove the icon.
        /// </summary>
        /// <param name="i_iconVM">Icon viewmodel.</param>
        /// <param name="i_isForce">Whether forced to remove or not.</param>
        [CLSCompliant(false)]
        public void RemoveIcon(CDtOutputIconViewModel i_iconVM, bool i_isForce)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." +
                    CIwLogger.GetMethodName("RemoveIcon"));

                if (null == i_iconVM)
                {
                    i_iconVM = CDtBrowserUtility.ValidateArgument<CDtOutputIconViewModel>(
                        i_iconVM, "i_iconVM");
                }

                bool result = false;

                try
                {
                    // Without force the user confirms first. Any answer other than Yes leaves
                    // result false, and the method ends without a change.
                    if (!i_isForce)
                    {
                        CDtMessageBoxResultData resultData =
                            CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindow,
                            CDtBrowserMessageBoxHelper.GetMessageData("MG_OTB_0065"));

                        if (DtMessageResult.Yes == resultData.MessageResult)
                        {
                            // Apply the external xml when xml has changed.
                            if (reloadOutputBarItemCaseChanged())
                            {
                                // The XML changed and the bar was reloaded, so the removal is
                                // abandoned even though the user confirmed it.
                                return;
                            }

                            // Check a competing icon.
                            m_manager.CheckCompeting(i_iconVM.BaseIconInfo);

                            result = m_manager.RemoveIcon(i_iconVM, DtCommandId.OutputIconRemove);
                        }
                    }
                    else
                    {
                        // The forced path, used from EditIcon, skips the confirmation, the XML
                        // reload check and the competing check.
                        result = m_manager.RemoveIcon(i_iconVM, DtCommandId.OutputIconRemove);
                    }
                }
                catch (CDtOutputBarException e)
                {
                    // Exceptions without a code get one derived from the exception, with the
                    // removal-failure message.
                    if (string.IsNullOrEmpty(e.ErrorCode))
                    {
                        e.ErrorCode = CDtOutputBarException.GetErrorCode(e);
                        e.ErrorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0010", e.ErrorCode);
                    }

                    CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindow, e.ErrorMessageData);
                    return;
                }

                // Only a successful manager removal changes the view. Otherwise the icon stays in
                // OutputIcons.
                if (result)
                {
                    if (null != i_iconVM.OuterIconData)
                    {
                        CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindow,
                            CDtBrowserMessageBoxHelper.GetMessageData("MG_OTB_0155"));
                    }

                    // Removing and disposing happen together under the output icon lock.
                    lock (s_outputIconsLock)
                    {
                        m_logicVM.Agent.Browser.Status.OutputIcons.Remove(i_iconVM);
                        i_iconVM.Dispose();
                    }

                    // Notification and command-state refresh follow only after the lock is
                    // released.
                    m_logicVM.Agent.Browser.Status.UpdatePropertyNotify("OutputIcons");
                    CDtUIAgent.ChangeCanExecute();

                    // The editor process is told to drop the shortcut for this Id whether or not
                    // the icon had one.
                    m_logicVM.EditorProcessManager.RemoveOutputBarShortcutKey(i_iconVM.BaseIconInfo.Id);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("RemoveIcon"));
            }
        }

        /// <summary>
        /// Change the icon index.
        /// </summary>
        /// <param name="i_commandParameter">Command parameter.</param>
        public void ChangeIconIndex(CDtCommandParameter<CDtDragDropArgs> i_commandParameter)
        {
            // A null parameter is ignored without a message.
            if (null == i_commandParameter)
            {
                return;
            }

            // The dragged icon travels in the drag data under the "CDtOutputButton" format.
            // Anything else there is ignored.
            CDtOutputIconViewModel iconViewModel = i_commandParameter.Args.DataObject.
                GetData("CDtOutputButton") as CDtOutputIconViewModel;

            if (null == iconViewModel)
            {
                return;
            }

            // MarkerIndex is the drop position counted in the list as it is before the icon is
            // taken out.
            int newIndex = i_commandParameter.Args.MarkerIndex;

            try
            {
                // Apply the external xml when xml has changed.
                if (reloadOutputBarItemCaseChanged())
                {
                    return;
                }

                // Check in the index.
                if (!m_manager.ChangeIndex(iconViewModel, newIndex, true))
                {
                    // The manager rejected the new index, so the view order is left unchanged.
                    return;
                }
            }
            catch (CDtOutputBarException e)
            {
                CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindow, e.ErrorMessageData);
                return;
            }

            lock (s_outputIconsLock)
            {
                // Converts the drop position into an ObservableCollection.Move target. Example: in
                // 6 icons, moving the icon at 1 to marker 4 gives 3, so it lands before the item
                // that was at 4. A marker past the end is clamped to Count - 1.
                var index = 0;

                // If the icon is no longer in the collection, nothing moves, but the notification
                // below is still raised.
                if (m_logicVM.Agent.Browser.Status.OutputIcons.Contains(iconViewModel))
                {
                    index = m_logicVM.Agent.Browser.Status.OutputIcons.IndexOf(iconViewModel);

                    if (index < newIndex)
                    {
                        newIndex--;
                    }

                    if (newIndex >= m_logicVM.Agent.Browser.Status.OutputIcons.Count)
                    {
                        newIndex = m_logicVM.Agent.Browser.Status.OutputIcons.Count - 1;
                    }

                    // Move is skipped when the adjusted position equals the current one, for
                    // example dropping an icon right after itself.
                    if (index != newIndex)
                    {
                        m_logicVM.Agent.Browser.Status.OutputIcons.Move(index, newIndex);
                    }
                }
            }

            // Raised even when nothing moved.
            m_logicVM.Agent.Browser.Status.UpdatePropertyNotify("OutputIcons");
        }
        #endregion

        #region Executing command for Output Bar.
        /// <summary>
        /// Can execute command.
        /// </summary>
        /// <param name="i_function">The name of function.</param>
        /// <param name="i_parameter">Command parameter.</param>
        /// <returns>Command can be executed or not.</returns>
        public bool CanExecuteCommand(string i_function, CDtCommandParameter i_parameter)
        {
            // A throwaway info carrying only the function name stands in for an icon, so checks by
            // function name work without an actual icon.
            CDtOutputIconInfo iconInfo = new CDtOutputIconInfo();
            iconInfo.FunctionName = i_function;

            return canExecuteCommandCore(iconInfo, i_parameter);
        }

        /// <summary>
        /// Can execute command.
        /// </summary>
        /// <param name="i_parameter">Command parameter.</param>
        /// <returns>Command can be executed or not.</returns>
        [CLSCompliant(false)]
        public bool CanExecuteCommand(CDtCommandParameter<CDtOutputIconViewModel> i_parameter)
        {
            // A missing parameter or icon counts as not executable.
            if (null == i_parameter || null == i_parameter.Args)
            {
                return false;
            }

            return canExecuteCommandCore(i_parameter.Args.BaseIconInfo, i_parameter);
        }

        /// <summary>
        /// Can execute command.
        /// </summary>
        /// <param name="i_parameter">Command parameter.</param>
        /// <returns>Command can be executed or not.</returns>
        public bool CanExecuteCommand(CDtCommandParameter<CDtDragDropArgs> i_parameter)
        {
            // The drag source must be an output icon view model. Drags from anything else are
            // refused.
            if (null == i_parameter || null == i_parameter.Args)
            {
                return false;
            }

            // The drag source's base info is checked in the same way as a direct icon command.
            CDtOutputIconViewModel iconViewModel = i_parameter.Args.Source as CDtOutputIconViewModel;
            if (null == iconViewModel)
            {
                return false;
            }

            return canExecuteCommandCore(iconViewModel.BaseIconInfo, i_parameter);
        }

        /// <summary>
        /// Can execute command.
        /// </summary>
        /// <param name="i_iconInfo">The information about icon.</param>
        /// <param name="i_parameter">Command parameter.</param>
        /// <returns>Command can be executed or not.</returns>
        private bool canExecuteCommandCore(CDtOutputIconInfo i_iconInfo, CDtCommandParameter i_parameter)
        {
            // If ExecuteCommand is not registered, CanExecute will be false.
            if (!checkCommand(i_iconInfo.FunctionName, i_parameter.Id))
            {
                // Checked first because it is the cheapest test, and because it also returns false
                // before SetOutputBarItem has built the table.
                return false;
            }

            // Processing availability is verified by a navigation node.
            if (!checkNavigationNode(i_parameter))
            {
                // Document-related commands are refused while an editor folder, printer or printer
                // group node is selected.
                return false;
            }

            try
            {
                // Exceptions from the manager become false without a message, because availability
                // checks can run repeatedly.
                return m_manager.CanExecuteCommand(
                    i_iconInfo, i_parameter.TargetItems, i_parameter.Id);
            }
            catch (CDtOutputBarException)
            {
                return false;
            }
        }

        /// <summary>
        /// Execute command.
        /// </summary>
        /// <param name="i_function">The name of function.</param>
        /// <param name="i_parameter">Command parameter.</param>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        public DtOutputExecuteCommandResult ExecuteCommand(string i_function, CDtCommandParameter i_parameter)
        {
            // A null parameter yields NotExecuted before any info is built.
            if (null == i_parameter)
            {
                return DtOutputExecuteCommandResult.NotExecuted;
            }

            CDtOutputIconInfo iconInfo = new CDtOutputIconInfo();
            iconInfo.FunctionName = i_function;

            // For FileInfo the info is marked as open. setUnEmphasis passes this IsOpen flag on to
            // SetEmphasisFiles.
            if (DtCommandId.FileInfo == i_parameter.Id)
            {
                iconInfo.IsOpen = true;
            }

            return executeCommandCore(iconInfo, i_parameter);
        }

        /// <summary>
        /// Execute command.
        /// </summary>
        /// <param name="i_function">The name of function.</param>
        /// <param name="i_parameter">Command parameter.</param>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        public DtOutputExecuteCommandResult ExecuteCommand(string i_function, CDtCommandParameter<object> i_parameter)
        {
            if (null == i_parameter)
            {
                return DtOutputExecuteCommandResult.NotExecuted;
            }

            CDtOutputIconInfo iconInfo = new CDtOutputIconInfo();
            iconInfo.FunctionName = i_function;
            // The command's Args object travels to the manager through the info's Tag.
            iconInfo.Tag = i_parameter.Args;

            return executeCommandCore(iconInfo, i_parameter);
        }

        /// <summary>
        /// Execute command.
        /// </summary>
        /// <param name="i_parameter">Command parameter.</param>
        [CLSCompliant(false)]
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        public DtOutputExecuteCommandResult ExecuteCommand(CDtCommandParameter<CDtOutputIconViewModel> i_parameter)
        {
            // A missing parameter or missing icon yields NotExecuted.
            if (null == i_parameter || null == i_parameter.Args)
            {
                return DtOutputExecuteCommandResult.NotExecuted;
            }

            // At preview mode, non drag icon can not be execute.
            if (true == m_logicVM.Agent.Browser.Status.IsEditPreview)
            {
                // In edit preview only icons that accept page drops may run. Any other icon gets a
                // message, and the result is Prevented.
                if (DragDropEffects.None == i_parameter.Args.PageDropEffects)
                {
                    // This icon can only be dragged.
                    CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindow,
                        CDtOutputBarException.GetErrorMessage("MG_OTB_0177",
                        CDtOutputBarException.GetErrorCode("051")));

                    return DtOutputExecuteCommandResult.Prevented;
                }
            }

            // The icon's own base info is used, so its settings (IsSetUnEmphasis, IsOpen) reach
            // setUnEmphasis and the manager.
            return executeCommandCore(i_parameter.Args.BaseIconInfo, i_parameter);
        }

        /// <summary>
        /// Execute command.
        /// </summary>
        /// <param name="i_parameter">Command parameter.</param>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        public DtOutputExecuteCommandResult ExecuteCommand(CDtCommandParameter<CDtDragDropArgs> i_parameter)
        {
            if (null == i_parameter || null == i_parameter.Args)
            {
                return DtOutputExecuteCommandResult.NotExecuted;
            }

            // As in the matching CanExecuteCommand overload, the drag source must be an output
            // icon.
            CDtOutputIconViewModel iconViewModel = i_parameter.Args.Source as CDtOutputIconViewModel;
            if (null == iconViewModel)
            {
                return DtOutputExecuteCommandResult.NotExecuted;
            }

            return executeCommandCore(iconViewModel.BaseIconInfo, i_parameter);
        }

        /// <summary>
        /// Execute command.
        /// </summary>
        /// <param name="i_iconInfo">The information about icon.</param>
        /// <param name="i_parameter">Command parameter.</param>
        private DtOutputExecuteCommandResult executeCommandCore(CDtOutputIconInfo i_iconInfo, CDtCommandParameter i_parameter)
        {
            // If ExecuteCommand is not registered, Excute will not be done.
            if (!checkCommand(i_iconInfo.FunctionName, i_parameter.Id))
            {
                // A command not registered for the function never reaches unemphasis or the
                // manager.
                return DtOutputExecuteCommandResult.NotExecuted;
            }

            //Do UnEmphasis
            setUnEmphasis(i_iconInfo, i_parameter);

            // Unemphasis has already run at this point, so it is not undone if the manager then
            // throws.
            try
            {
                return m_manager.ExecuteCommand(i_iconInfo, i_parameter.TargetItems, i_parameter.Id);
            }
            catch (CDtOutputBarException eo)
            {
                // A message is shown only when the exception carries one. Prevented is returned
                // either way.
                if (null != eo.ErrorMessageData)
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindow, eo.ErrorMessageData);
                }

                return DtOutputExecuteCommandResult.Prevented;
            }
        }
        #endregion

        /// <summary>
        /// Cancel all icons.
        /// </summary>
        public void CancelAllIcons()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("CancelAllIcons"));

                // A null viewmodel means SetOutputBarItem never ran, so there are no icons to
                // cancel.
                if (null == m_logicVM)
                {
                    return;
                }

                // The two locks are taken one after the other, never nested, so this cannot be
                // ordered against another method holding both.
                lock (s_outputIconsLock)
                {
                    foreach (CDtOutputIconViewModel outputIcon in m_logicVM.Agent.Browser.Status.OutputIcons)
                    {
                        // Cancel goes both to the view model and to the manager's icon helper for
                        // the same icon.
                        outputIcon.Cancel();
                        m_manager.IconHelper.Cancel(outputIcon);
                    }
                }

                lock (s_workIconsLock)
                {
                    foreach (CDtOutputIconViewModel outputIcon in m_logicVM.Agent.Browser.Status.WorkIcons)
                    {
                        outputIcon.Cancel();
                        m_manager.IconHelper.Cancel(outputIcon);
                    }
                }

                // Goes through the normal command path, so it has effect only if the "Printer"
                // function registers ThreadCancelPrinter in the command table.
                ExecuteCommand(
                    "Printer",
                    new CDtCommandParameter(DtCommandId.ThreadCancelPrinter));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("CancelAllIcons"));
            }
        }

        #region Methods related to external integration.
        /// <summary>
        /// Get outer icon data list.
        /// </summary>
        /// <returns>IList of CDtOuterOutputIconData.</returns>
        [CLSCompliant(false)]
        public IList<CDtOuterOutputIconData> GetOuterIconDataList()
        {
            // Created before the try so the finally can log its count after the return value has
            // been chosen.
            IList<CDtOuterOutputIconData> outerIconDataList = new List<CDtOuterOutputIconData>();

            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("GetOuterIconDataList"));

                // Reads the manager's icon list, not the OutputIcons collection, and keeps only
                // icons that carry outer icon data.
                var icons = m_manager.GetIconList(false);
                foreach (CDtOutputIconViewModel icon in icons)
                {
                    if (null != icon.OuterIconData)
                    {
                        outerIconDataList.Add(icon.OuterIconData);
                    }
                }
                return outerIconDataList;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("GetOuterIconDataList"),
                    "Return = {0}",
                    outerIconDataList.Count);
            }
        }

        /// <summary>
        /// Get outer icon data list.
        /// </summary>
        /// <param name="i_functionName">Function name</param>
        /// <returns>IList of CDtOuterOutputIconData.</returns>
        [CLSCompliant(false)]
        public IList<CDtOuterOutputIconData> GetOuterIconDataList(string i_functionName)
        {
            IList<CDtOuterOutputIconData> outerIconDataList = new List<CDtOuterOutputIconData>();

            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("GetOuterIconDataList"),
                    "Argument1 = {0}",
                    i_functionName);

                // Same source as the overload above, additionally filtered by function name.
                var icons = m_manager.GetIconList(false);
                foreach (CDtOutputIconViewModel icon in icons)
                {
                    if (null != icon.OuterIconData)
                    {
                        // String == in C# compares ordinally and is case-sensitive, so the
                        // function name must match exactly.
                        if (icon.BaseIconInfo.FunctionName == i_functionName)
                        {
                            outerIconDataList.Add(icon.OuterIconData);
                        }
                    }
                }
                return outerIconDataList;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("GetOuterIconDataList"),
                    "Return = {0}",
                    outerIconDataList.Count);
            }
        }

        /// <summary>
        /// Add outer icon.
        /// </summary>
        /// <param name="i_functionName">Function name</param>
        /// <returns>CDtResultData.</returns>
        public CDtResultData AddOuterIconData(string i_functionName)
        {
            // Starts as Error. Every branch below overwrites Result, and only the catch sets
            // ErrorType.
            CDtResultData result = new CDtResultData(DtResultType.Error);

            try
            {
                int iconCount = m_manager.GetIconCount();
                // At the limit, the error is returned in the result instead of a message box. The
                // "011" lookup distinguishes this case from the other limit messages.
                if (iconCount >= m_maxIconCount)
                {
                    result.Result = DtResultType.Error;
                    result.ErrorMessageData = CDtOutputBarException.GetErrorMessage(
                        "MG_OTB_0002",
                        CDtOutputBarException.GetErrorCode("011"));
                    return result;
                }

                // Added through the mutex-guarded manager call, like AddIcon, with the
                // OutputIconAdd command.
                CDtOutputIconViewModel viewModel = m_manager.AddIconWithMutex(
                    i_functionName, DtCommandId.OutputIconAdd);

                // Success requires both an icon and outer data on it. An icon without outer data
                // returns None with no message.
                if (null != viewModel && null != viewModel.OuterIconData)
                {
                    result.Result = DtResultType.Success;
                    result.DetailData = viewModel.OuterIconData;
                }
                else
                {
                    result.Result = DtResultType.None;
                    result.ErrorMessageData = null;
                }
            }
            catch (CDtOutputBarException e)
            {
                // Exceptions are logged here, and then mapped into the result instead of shown.
                CDtDefines.Logger.LogErrorException(e);

                result.Result = DtResultType.Error;

                if (null != e.ErrorMessageData)
                {
                    // ErrorType is chosen by comparing the message's ImageName with the enum
                    // member names. Example: ImageName "Limitation" gives Limitation. Any other
                    // name leaves ErrorType as it was.
                    if (DtResultErrorType.Cancel.ToString().Equals(e.ErrorMessageData.ImageName))
                    {
                        result.ErrorType = DtResultErrorType.Cancel;
                    }
                    else if (DtResultErrorType.NoExecute.ToString().Equals(e.ErrorMessageData.ImageName))
                    {
                        result.ErrorType = DtResultErrorType.NoExecute;
                    }
                    else if (DtResultErrorType.Limitation.ToString().Equals(e.ErrorMessageData.ImageName))
                    {
                        result.ErrorType = DtResultErrorType.Limitation;
                    }

                    result.ErrorMessageData = e.ErrorMessageData;
                }
                else if (string.IsNullOrEmpty(e.ErrorCode))
                {
                    // With no message data and no code, the code is derived from the exception and
                    // paired with the generic add-failure message.
                    result.ErrorMessageData = CDtOutputBarException.GetErrorMessage(
                        "MG_OTB_0004",
                        CDtOutputBarException.GetErrorCode(e));
                }
                else
                {
                    result.ErrorMessageData = CDtOutputBarException.GetErrorMessage(
                        "MG_OTB_0004",
                        e.ErrorCode);
                }
            }

            return result;
        }

        /// <summary>
        /// Edit outer icon...
        /// </summary>
        /// <param name="i_outerIconData">Outer icon information</param>
        /// <param name="i_commandId">Command id.</param>
        /// <returns>CDtResultData.</returns>
        [CLSCompliant(false)]
        public CDtResultData EditOuterIconData(CDtOuterOutputIconData i_outerIconData, DtCommandId i_commandId)
        {
            CDtResultData result = new CDtResultData(DtResultType.Error);

            try
            {
                // Check a competing icon.
                m_manager.CheckCompeting(i_outerIconData);

                // Get icon.
                CDtOutputIconViewModel iconViewModel = m_manager.GetIcon(i_outerIconData);

                // When no icon matches the outer data, the result stays Error with no message
                // data.
                if (null != iconViewModel)
                {
                    CDtOutputIconInfo iconInfo = iconViewModel.BaseIconInfo;
                    CDtOutputIconInfo clonedIconInfo =
                        iconInfo.Clone() as CDtOutputIconInfo;

                    // Clone-then-swap, as in EditIcon: BaseIconInfo changes only when the edit
                    // succeeds.
                    if (m_manager.EditIcon(iconInfo, clonedIconInfo, i_commandId))
                    {
                        iconViewModel.BaseIconInfo = clonedIconInfo;

                        result.Result = DtResultType.Success;
                        result.DetailData = iconViewModel.OuterIconData;

                        // A successful outer edit also shows the notice message box to the user,
                        // even though the result is returned as well.
                        CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindow,
                            CDtBrowserMessageBoxHelper.GetMessageData("MG_OTB_0155"));
                    }
                    else
                    {
                        result.Result = DtResultType.None;
                        result.ErrorMessageData = null;
                    }
                }
            }
            catch (CDtOutputBarException e)
            {
                CDtDefines.Logger.LogErrorException(e);

                result.Result = DtResultType.Error;

                if (null != e.ErrorMessageData)
                {
                    if (DtResultErrorType.Cancel.ToString().Equals(e.ErrorMessageData.ImageName))
                    {
                        result.ErrorType = DtResultErrorType.Cancel;
                    }
                    else if (DtResultErrorType.NoExecute.ToString().Equals(e.ErrorMessageData.ImageName))
                    {
                        result.ErrorType = DtResultErrorType.NoExecute;
                    }
                    else if (DtResultErrorType.Limitation.ToString().Equals(e.ErrorMessageData.ImageName))
                    {
                        result.ErrorType = DtResultErrorType.Limitation;
                    }

                    result.ErrorMessageData = e.ErrorMessageData;
                }

                // Runs after the result is filled. RemoveOuterIconData asks for confirmation
                // itself, and its own result is discarded here.
                if (e.IsButtonRemove)
                {
                    RemoveOuterIconData(i_outerIconData);
                }
            }

            return result;
        }

        /// <summary>
        /// Remove outer icon...
        /// </summary>
        /// <param name="i_outerIconData">Outer icon information</param>
        /// <returns>CDtResultData.</returns>
        [CLSCompliant(false)]
        public CDtResultData RemoveOuterIconData(CDtOuterOutputIconData i_outerIconData)
        {
            CDtResultData result = new CDtResultData(DtResultType.Error);

            CDtOutputIconViewModel iconViewModel = null;

            try
            {
                // Confirmation comes first. Declining returns None with no message data, and
                // nothing is reloaded.
                CDtMessageBoxResultData resultData =
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindow,
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_OTB_0065"));

                if (DtMessageResult.Yes == resultData.MessageResult)
                {
                    // 各種設定が書き換えられるかも知れないので、強制的に読み直し
                    SetOutputBarItem(m_logicVM);

                    // Check a competing icon.
                    m_manager.CheckCompeting(i_outerIconData);

                    // Get icon.
                    iconViewModel = m_manager.GetIcon(i_outerIconData);

                    if (null != iconViewModel)
                    {
                        // The manager removes the icon with OutputIconRemove. Unlike RemoveIcon,
                        // the OutputIcons collection is not edited directly here, so it follows
                        // the reload triggered above.
                        bool removeResult = m_manager.RemoveIcon(
                            iconViewModel, DtCommandId.OutputIconRemove);

                        if (removeResult)
                        {
                            result.Result = DtResultType.Success;

                            CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindow,
                                CDtBrowserMessageBoxHelper.GetMessageData("MG_OTB_0155"));
                        }
                        else
                        {
                            // Removal refused by the manager. The "031" lookup keeps this case
                            // apart from the icon-not-found case below.
                            result.Result = DtResultType.Error;
                            result.ErrorMessageData = CDtOutputBarException.GetErrorMessage(
                                "MG_OTB_0010",
                                CDtOutputBarException.GetErrorCode("031"));
                        }
                    }
                    else
                    {
                        // No icon matched the outer data after the reload, which yields a separate
                        // code.
                        result.Result = DtResultType.Error;
                        result.ErrorMessageData = CDtOutputBarException.GetErrorMessage(
                            "MG_OTB_0010",
                            CDtOutputBarException.GetErrorCode("041"));
                    }
                }
                else
                {
                    result.Result = DtResultType.None;
                    result.ErrorMessageData = null;
                }
            }
            catch (CDtOutputBarException e)
            {
                CDtDefines.Logger.LogErrorException(e);

                result.Result = DtResultType.Error;

                if (null != e.ErrorMessageData)
                {
                    if (DtResultErrorType.Cancel.ToString().Equals(e.ErrorMessageData.ImageName))
                    {
                        result.ErrorType = DtResultErrorType.Cancel;
                    }
                    else if (DtResultErrorType.NoExecute.ToString().Equals(e.ErrorMessageData.ImageName))
                    {
                        result.ErrorType = DtResultErrorType.NoExecute;
                    }
                    else if (DtResultErrorType.Limitation.ToString().Equals(e.ErrorMessageData.ImageName))
                    {
                        result.ErrorType = DtResultErrorType.Limitation;
                    }

                    result.ErrorMessageData = e.ErrorMessageData;
                }
                else if (string.IsNullOrEmpty(e.ErrorCode))
                {
                    result.ErrorMessageData = CDtOutputBarException.GetErrorMessage(
                        "MG_OTB_0010",
                        CDtOutputBarException.GetErrorCode(e));
                }
                else
                {
                    result.ErrorMessageData = CDtOutputBarException.GetErrorMessage(
                        "MG_OTB_0010",
                        e.ErrorCode);
                }
            }
            finally
            {
                // The found view model is disposed on every exit path once it has been looked up,
                // whatever the outcome.
                if (null != iconViewModel)
                {
                    iconViewModel.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Pre execute...
        /// </summary>
        /// <param name="i_outerIconData">Outer icon information</param>
        /// <param name="i_outerFileData">Outer file information</param>
        /// <returns>CDtResultData</returns>
        [CLSCompliant(false)]
        public CDtResultData PreExecute(CDtOuterOutputIconData i_outerIconData, CDtOuterFileData i_outerFileData)
        {
            CDtResultData result = new CDtResultData(DtResultType.Error);

            try
            {
                // Check a competing icon.
                m_manager.CheckCompeting(i_outerIconData);

                // Get icon.
                CDtOutputIconViewModel iconViewModel = m_manager.GetIcon(i_outerIconData);

                if (null != iconViewModel)
                {
                    // On success the manager's own result replaces the default. Without a matching
                    // icon the default Error result comes back with no message data.
                    result = m_manager.PreExecute(iconViewModel.BaseIconInfo, 
                        i_outerIconData, i_outerFileData);
                }
            }
            catch (CDtOutputBarException e)
            {
                CDtDefines.Logger.LogErrorException(e);

                result.Result = DtResultType.Error;

                if (null != e.ErrorMessageData)
                {
                    if (DtResultErrorType.Cancel.ToString().Equals(e.ErrorMessageData.ImageName))
                    {
                        result.ErrorType = DtResultErrorType.Cancel;
                    }
                    else if (DtResultErrorType.NoExecute.ToString().Equals(e.ErrorMessageData.ImageName))
                    {
                        result.ErrorType = DtResultErrorType.NoExecute;
                    }
                    else if (DtResultErrorType.Limitation.ToString().Equals(e.ErrorMessageData.ImageName))
                    {
                        result.ErrorType = DtResultErrorType.Limitation;
                    }

                    result.ErrorMessageData = e.ErrorMessageData;
                }
                else if (string.IsNullOrEmpty(e.ErrorCode))
                {
                    // The pre-execution failure message id is used for both fallback cases,
                    // differing only in where the code comes from.
                    result.ErrorMessageData = CDtOutputBarException.GetErrorMessage(
                        "MG_OTB_0019",
                        CDtOutputBarException.GetErrorCode(e));
                }
                else
                {
                    result.ErrorMessageData = CDtOutputBarException.GetErrorMessage(
                        "MG_OTB_0019",
                        e.ErrorCode);
                }
            }

            return result;
        }

        /// <summary>
        /// Execute...
        /// </summary>
        /// <param name="i_outerIconData">Outer icon information</param>
        /// <param name="i_runWorkerArgumentCollection">Arguments.</param>
        /// <returns>CDtResultData</returns>
        [CLSCompliant(false)]
        public CDtResultData Execute(CDtOuterOutputIconData i_outerIconData, IList<object> i_runWorkerArgumentCollection)
        {
            CDtResultData result = new CDtResultData(DtResultType.Error);

            try
            {
                // Check a competing icon.
                m_manager.CheckCompeting(i_outerIconData);

                // Get icon.
                CDtOutputIconViewModel iconViewModel = m_manager.GetIcon(i_outerIconData);

                // Without a matching icon nothing runs, and the default Error result is returned.
                if (null != iconViewModel)
                {
                    //Do UnEmphasis
                    setUnEmphasis(iconViewModel.BaseIconInfo,
                        new CDtCommandParameter(DtCommandId.Print));

                    // Unemphasis has just been applied with the Print command id, so
                    // setUnEmphasis's Print branch is used for outer executions.
                    result = m_manager.Execute(iconViewModel.BaseIconInfo,
                        i_outerIconData, i_runWorkerArgumentCollection);
                }
            }
            catch (CDtOutputBarException e)
            {
                CDtDefines.Logger.LogErrorException(e);

                result.Result = DtResultType.Error;

                // Unlike the other outer methods, no ErrorType is set here. Only the message data
                // is filled in.
                if (null != e.ErrorMessageData)
                {
                    result.ErrorMessageData = e.ErrorMessageData;
                }
                else if (string.IsNullOrEmpty(e.ErrorCode))
                {
                    result.ErrorMessageData = CDtOutputBarException.GetErrorMessage(
                        "MG_OTB_0019",
                        CDtOutputBarException.GetErrorCode(e));
                }
                else
                {
                    result.ErrorMessageData = CDtOutputBarException.GetErrorMessage(
                        "MG_OTB_0019",
                        e.ErrorCode);
                }
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Suspend.
        /// </summary>
        public void Suspend()
        {
            // The manager null check lets Suspend run safely even during teardown.
            if (null != m_manager)
            {
                m_manager.SuspendPlugIns();
            }

            // GetInstance is called only when an instance already exists, under the static device
            // manager lock.
            lock (s_deviceManagerLock)
            {
                if (CDtOutputDeviceManager.ExistsInstance)
                {
                    CDtOutputDeviceManager.GetInstance().Suspend();
                }
            }
        }

        /// <summary>
        /// Resume.
        /// </summary>
        public void Resume()
        {
            // Plug-ins resume before the device manager, the reverse of the Suspend order.
            if (null != m_manager)
            {
                m_manager.ResumePlugIns();
            }

            lock (s_deviceManagerLock)
            {
                if (CDtOutputDeviceManager.ExistsInstance)
                {
                    // Resumes the existing device manager only. No instance is created here.
                    CDtOutputDeviceManager.GetInstance().Resume();
                }
            }

            // Update the external xml when xml has changed(While running the app such as Windows system, editor).
            reloadOutputBarItemCaseChanged(false, false);
        }

        /// <summary>
        /// Shutdown.
        /// </summary>
        [SecurityCritical]
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        public void Shutdown()
        {
            // Both collections are disposed while holding only the output icon lock, not the work
            // icon lock.
            lock (s_outputIconsLock)
            {
                if (null != m_logicVM)
                {
                    foreach (CDtOutputIconViewModel outputIcon in m_logicVM.Agent.Browser.Status.OutputIcons)
                    {
                        outputIcon.Dispose();
                    }

                    foreach (CDtOutputIconViewModel outputIcon in m_logicVM.Agent.Browser.Status.WorkIcons)
                    {
                        outputIcon.Dispose();
                    }
                }
            }

            // Plug-ins are shut down after the icons are disposed.
            if (null != m_manager)
            {
                m_manager.ShutdownPlugIns();
            }

            lock (s_deviceManagerLock)
            {
                if (CDtOutputDeviceManager.ExistsInstance)
                {
                    // The device manager singleton is disposed if it was ever created.
                    CDtOutputDeviceManager.GetInstance().Dispose();
                }
            }

            // Temporary files are deleted once plug-ins and devices are shut down.
            CDtOutputBarCommon.DeleteTemporaryFile();

            // Remove the event handler.
            SystemEvents.PowerModeChanged -= systemPowerModeChangedEventHandler;
        }

        /// <summary>
        /// Check initialize errors.
        /// </summary>
        private void checkInitializeErrors()
        {
            // A null list means no icon errors were recorded, and nothing is done.
            IList<CDtOutputBarException> iconExceptions = m_manager.GetIconExceptions();

            if (null != iconExceptions)
            {
                foreach (CDtOutputBarException exception in iconExceptions)
                {
                    // For "remove the button" errors, the automatic icon is removed only if the
                    // failing plug-in registers CheckIntegrityApplication. It is identified
                    // through the exception's Tag as an XPath node.
                    if (exception.IsButtonRemove)
                    {
                        if (m_commandTable.ContainsKey(exception.PlugInName) &&
                            m_commandTable[exception.PlugInName].Contains(DtCommandId.CheckIntegrityApplication))
                        {
                            // Remove the automatically added icon.
                            m_manager.RemoveAutomaticIcon(exception.Tag as IXPathNavigable);
                        }
                    }
                    else if (!string.IsNullOrEmpty(exception.ErrorCode))
                    {
                        // Display the message.
                        CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindow, exception.ErrorMessageData);
                    }
                }
            }
        }

        /// <summary>
        /// Add the icon of Checkin ActionExtension and InterActionExtension.
        /// </summary>
        /// <param name="o_icons">Output icons.</param>
        private void addAutomaticIcons(ref IList<CDtOutputIconViewModel> o_icons)
        {
            // Every plug-in that registers AddCheckCommandIcon gets one icon if none with its
            // function name is present yet.
            foreach (string plugInName in m_commandTable.Keys)
            {
                if (m_commandTable[plugInName].Contains(DtCommandId.AddCheckCommandIcon))
                {
                    bool hasIcon = false;

                    foreach (CDtOutputIconViewModel iconViewModel in o_icons)
                    {
                        // Equals on strings is an ordinal, case-sensitive comparison with the
                        // plug-in name.
                        if (iconViewModel.BaseIconInfo.FunctionName.Equals(plugInName))
                        {
                            hasIcon = true;
                            break;
                        }
                    }

                    if (!hasIcon)
                    {
                        try
                        {
                            // Icons are created without data. The caller's list is extended in
                            // place, and the ref is never reassigned.
                            CDtOutputIconViewModel iconViewModel = m_manager.AddIcon(plugInName,
                                null, DtCommandId.AddCheckCommandIcon);

                            if (null != iconViewModel)
                            {
                                o_icons.Add(iconViewModel);
                            }
                        }
                        catch (CDtOutputBarException e)
                        {
                            // A failure does not stop the loop. It is recorded on the manager for
                            // later reporting.
                            m_manager.SetIconException(e);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Check a shortcut key.
        /// </summary>
        private void checkShortcutKey(IList<CDtOutputIconViewModel> i_icons, IList<CDtOutputIconViewModel> i_workIcons)
        {
            // Output icons are listed before work icons. On a duplicate key, the earlier icon
            // keeps its shortcut.
            var iconViewModels = new List<CDtOutputIconViewModel>();

            if (i_icons != null)
            {
                iconViewModels.AddRange(i_icons);
            }

            if (i_workIcons != null)
            {
                iconViewModels.AddRange(i_workIcons);
            }

            // IsContainInputBindingList KeyList(it is aggregated only when it progresses with the same function)
            IList<Key> containMeKeyList = new Collection<Key>();

            // Example: output icons A and B both use F5. A registers F5, and B loses its shortcut.
            // An icon whose key clashes with a browser input binding also loses it, and its key is
            // not recorded.
            foreach (CDtOutputIconViewModel iconViewModel in iconViewModels)
            {
                if (null != iconViewModel.BaseIconInfo.ShortcutKey)
                {
                    Key shortcutKeyData = iconViewModel.BaseIconInfo.ShortcutKey.Key;

                    // Whether the Output Bar Icon reports the same shortcut in the Output Bar command list, or whether the Output Bar Icon reports the same shortcut as the Shortcut key list used in the browser.
                    // Key conflict is still possible even in the Output Bar - External function Office or Adobe - work pattern shortcutkey.
                    if (containMeKeyList.Contains(shortcutKeyData) ||
                        CDtInputBindingsManager.GetInstance().IsContainInputBindingList(iconViewModel.BaseIconInfo.ShortcutKey))
                    {
                        CDtOutputIconInfo clonedInfo =
                            iconViewModel.BaseIconInfo.Clone() as CDtOutputIconInfo;

                        // The shortcut is cleared on a clone and applied through ApplyEditedIcon.
                        // The icon keeps its old info if the manager rejects the change.
                        clonedInfo.ShortcutKey = null;
                        if (this.ApplyEditedIcon(iconViewModel.BaseIconInfo, clonedInfo))
                        {
                            iconViewModel.BaseIconInfo = clonedInfo;
                        }
                    }
                    else
                    {
                        containMeKeyList.Add(shortcutKeyData);
                    }
                }
            }
        }

        /// <summary>
        /// Add icons.
        /// </summary>
        /// <param name="datas">Add datas.</param>
        /// <param name="newIndex">Add index.</param>
        /// <param name="command">Command id.</param>
        private void addIconsCore(string[] datas, int newIndex, DtCommandId command)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("addIconsCore"));

                // Checked before the XML reload check, so a full bar shows this message even when
                // the XML has changed.
                if (m_manager.GetIconCount() >= m_maxIconCount)
                {
                    string errorCode = CDtOutputBarException.GetErrorCode("002");
                    CDtMessageData errorMessage = CDtOutputBarException.GetErrorMessage(
                        "MG_OTB_0002",
                        errorCode);
                    CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindow, errorMessage);
                    return;
                }

                // Apply the external xml when xml has changed.
                if (reloadOutputBarItemCaseChanged())
                {
                    // The XML changed and the bar was reloaded, so none of the dropped data is
                    // added.
                    return;
                }

                CDtOutputBarException exception = null;
                int successCounter = 0;
                CDtOutputIconViewModel lastIconViewModel = null;

                // Rechecked for each item. Example: with a limit of 10, 8 icons and 3 files, two
                // are added. The third triggers the message and return, which also skips the
                // selection and error reporting below.
                foreach (string i_data in datas)
                {
                    // The number is judged available to add because two or more icons may be added at the same time.
                    if (m_manager.GetIconCount() >= m_maxIconCount)
                    {
                        string errorCode = CDtOutputBarException.GetErrorCode("003");
                        CDtMessageData errorMessage = CDtOutputBarException.GetErrorMessage(
                            "MG_OTB_0003",
                            errorCode);
                        CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindow, errorMessage);
                        return;
                    }

                    bool hasIcon = false;

                    // Each item is offered to every plug-in that registers the command, so several
                    // plug-ins can each add an icon for the same item.
                    foreach (string function in m_commandTable.Keys)
                    {
                        if (m_commandTable[function].Contains(command))
                        {
                            try
                            {
                                // newIndex goes to both the manager and the collection insert, so
                                // the stored order and the displayed order stay aligned.
                                CDtOutputIconViewModel iconViewModel = m_manager.AddIcon(
                                    function,
                                    i_data,
                                    command,
                                    newIndex);

                                if (null != iconViewModel)
                                {
                                    hasIcon = true;
                                    successCounter++;

                                    m_menuManager.SetIconMenu(m_manager.BasicXmlTable, iconViewModel);

                                    lock (s_outputIconsLock)
                                    {
                                        m_logicVM.Agent.Browser.Status.OutputIcons.Insert(
                                            newIndex, iconViewModel);
                                    }

                                    // Advanced after each insert, so icons from one drop keep
                                    // their order.
                                    ++newIndex;
                                    lastIconViewModel = iconViewModel;
                                }
                            }
                            catch (CDtOutputBarException exp)
                            {
                                // Only the most recent failure is kept.
                                exception = exp;
                            }
                        }
                    }

                    if (hasIcon)
                    {
                        m_logicVM.Agent.Browser.Status.UpdatePropertyNotify("OutputIcons");
                        // Any success for an item clears the remembered failure, including
                        // failures from earlier items.
                        exception = null;
                    }
                }

                // Selects the added icon.
                if (null != lastIconViewModel)
                {
                    // Only the last icon added is selected.
                    lastIconViewModel.IsSelected = true;
                }

                // Display error message.
                if (null != exception)
                {
                    // The error is shown only for a single-item drop or when nothing was added.
                    // Example: 3 files where only the last fails leaves the exception set, but
                    // successCounter is 2, so no message appears.
                    if ((datas.Length == 1) || (successCounter == 0))
                    {
                        if (string.IsNullOrEmpty(exception.ErrorCode))
                        {
                            exception.ErrorCode = CDtOutputBarException.GetErrorCode(exception);
                            exception.ErrorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0004", exception.ErrorCode);
                        }

                        CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindow, exception.ErrorMessageData);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("addIconsCore"));
            }
        }

        /// <summary>
        /// Check command id.
        /// </summary>
        /// <param name="i_functionName">Function name.</param>
        /// <param name="i_commandId">Command id.</param>
        /// <returns>Command id is registered.</returns>
        private bool checkCommand(string i_functionName, DtCommandId i_commandId)
        {
            // Before SetOutputBarItem has built the table, every command counts as unregistered.
            if (null == m_commandTable)
            {
                return false;
            }

            if (m_commandTable.ContainsKey(i_functionName) &&
                m_commandTable[i_functionName].Contains(i_commandId))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks the navigation node.
        /// </summary>
        /// <param name="i_parameter">Command parameter.</param>
        /// <returns>Navigation node status.</returns>
        private bool checkNavigationNode(CDtCommandParameter i_parameter)
        {
            // Only main browser requests for document-related commands are checked. Everything
            // else passes.
            if (i_parameter.BrowserType.Equals(DtBrowserType.MainBrowser))
            {
                if ((DtCommandId.Print == i_parameter.Id) ||
                    (DtCommandId.MarkedAsPrinted == i_parameter.Id) ||
                    (DtCommandId.RemoveDocument == i_parameter.Id) ||
                    (DtCommandId.DeleteDocumentFile == i_parameter.Id) ||
                    (DtCommandId.SendByE_Mail == i_parameter.Id) ||
                    (DtCommandId.RightClickMenuIcon == i_parameter.Id) ||
                    (DtCommandId.FileInfo == i_parameter.Id))
                {
                    CDtTreeItemViewModel selectedNavigationNode = m_logicVM.Agent.Browser.Status.SelectedNavigationNode;

                    // With no selected node or view item, the command is allowed.
                    if (null != selectedNavigationNode &&
                        null != selectedNavigationNode.ViewItem)
                    {
                        // Unavailable in editor tab or printer's general tab.
                        if ((DtViewItemInfoType.EditorFolder ==
                            selectedNavigationNode.ViewItem.ViewItemInfoType) ||
                            (DtViewItemInfoType.Printer ==
                            selectedNavigationNode.ViewItem.ViewItemInfoType) ||
                            (DtViewItemInfoType.PrinterGroup ==
                            selectedNavigationNode.ViewItem.ViewItemInfoType))
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Execute the function that removes UnEmphasis from the target document.
        /// </summary>
        /// <param name="i_iconInfo">The information about icon.</param>
        /// <param name="i_parameter">Command parameter.</param>
        private void setUnEmphasis(CDtOutputIconInfo i_iconInfo, CDtCommandParameter i_parameter)
        {
            // Only document-related commands can clear emphasis, and work icons are treated the
            // same as output icons.
            if ((DtCommandId.FileInfo == i_parameter.Id) ||
                (DtCommandId.DeleteDocumentFile == i_parameter.Id) ||
                (DtCommandId.RemoveDocument == i_parameter.Id) ||
                (DtCommandId.MarkedAsPrinted == i_parameter.Id) ||
                (DtCommandId.SendByE_Mail == i_parameter.Id) ||
                (DtCommandId.Print == i_parameter.Id))
            {
                //SetUnEmphasis設定済＆SetUnEmphasisの設定からUnEmphasisの自動設定がオンであればUnEmphasisを解除する
                if (i_iconInfo.IsSetUnEmphasis && CDtUserSettings.SystemSettingXmlDocument.IsAutoSetUnEmphasis)
                {
                    //強調表示の解除
                    CDtMonitorTargetUpdate.SetEmphasisFiles(
                        m_logicVM.Agent.Browser.Status.FileListData.ParentNode,
                        new List<object>(i_parameter.TargetItems.Cast<object>().ToList()),
                        false, m_logicVM.Agent, i_iconInfo.IsOpen);
                }
            }
        }

        #region You supervise if it's different from the original Output Bar Common xml.
        /// <summary>
        /// Output bar item when detecting changes of xml file, does it again set up.
        /// </summary>
        /// <returns>Whether there were changes of xml.</returns>
        private bool reloadOutputBarItemCaseChanged()
        {
            // The default form shows error messages and refreshes the view asynchronously.
            return reloadOutputBarItemCaseChanged(true, false);
        }

        /// <summary>
        /// Output bar item when detecting changes of xml file, does it again set up.
        /// </summary>
        /// <param name="i_isShowMessage">Show error message.</param>
        /// <param name="i_isSync">Whether the process will be done synchronously.</param>
        /// <returns>Whether there were changes of xml.</returns>
        private bool reloadOutputBarItemCaseChanged(bool i_isShowMessage, bool i_isSync)
        {
            // If CheckIconListChange returns normally, nothing changed and false is returned. An
            // exception signals a change or failure, and the bar is reloaded afterwards.
            try
            {
                // Apply the external xml when xml has changed.
                m_manager.CheckIconListChange();

                return false;
            }
            catch (CDtOutputBarException e)
            {
                if (i_isShowMessage)
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindow, e.ErrorMessageData);
                }
            }

            // A null list skips the view refresh, but the editor shortcut reload and the true
            // result still follow.
            IList<CDtOutputIconViewModel> icons = m_manager.ReloadIconList();
            if (null != icons)
            {
                // At the sys's click, reload Output Bar tray with reserved date in the background.
                if (i_isSync)
                {
                    // Synchronous mode runs on the dispatcher thread directly or waits through
                    // Invoke, so callers such as FollowIcons see the rebuilt OutputIcons right
                    // away.
                    if (m_logicVM.Agent.CheckAccess())
                    {
                        initializeOutputIcons(icons, true);
                    }
                    else
                    {
                        m_logicVM.Agent.Invoke(
                            new Action<IList<CDtOutputIconViewModel>, bool>(initializeOutputIcons),
                            icons,
                            true);
                    }
                }
                else
                {
                    // Asynchronous mode posts the refresh at Background priority and returns
                    // without waiting for it.
                    m_logicVM.Agent.BeginInvoke(
                        new Action<IList<CDtOutputIconViewModel>, bool>(initializeOutputIcons),
                        System.Windows.Threading.DispatcherPriority.Background,
                        icons,
                        true);
                }
            }

            // The editor process reloads shortcut keys after every detected change, whichever
            // refresh mode was used.
            m_logicVM.EditorProcessManager.ReloadOutputBarShortcutKey();

            return true;
        }

        /// <summary>
        /// Power mode changed event handler.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void systemPowerModeChangedEventHandler(object sender, PowerModeChangedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("systemPowerModeChangedEventHandler"),
                    "PowerMode:{0}",
                    e.Mode.ToString());

                // Only Suspend and Resume are handled. Other power modes are logged and ignored.
                if (e.Mode == PowerModes.Suspend)
                {
                    Suspend();
                }
                else if (e.Mode == PowerModes.Resume)
                {
                    Resume();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("systemPowerModeChangedEventHandler"));
            }
        }
        #endregion
    }
}
