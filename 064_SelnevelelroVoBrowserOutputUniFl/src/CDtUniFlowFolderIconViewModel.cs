/*
 * Sends the selected working-folder items to the folder path held in this icon's info, showing a
 * modal progress dialog while a background worker does the export. Execute checks the selection
 * and the destination folder, then runExportWorker gets a worker from the plug-in's icon helper,
 * attaches progress, completion and cancel handlers, starts it and waits in ShowDialog until the
 * completion handler closes the dialog. The completion handler stores the worker's result in
 * m_exportResult, which Execute reads once the dialog has returned. m_exporCommand and
 * m_moveDialog are shared between runExportWorker and the handlers, and each handler does nothing
 * while its field is null. The image getters load bitmaps from the image data folder and fall back
 * to null when loading fails.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Library.UI;
using Selnevel.iW.Common.Library.Log;
using System.Collections.Generic;
using Selnevel.iW.Common.Exception;
using System.Reflection;

namespace Selnevel.elroVo.Browser.Output.UniFlowFolder
{
	[System.CLSCompliant(false)]
    public class CDtUniFlowFolderIconViewModel : CDtOutputIconViewModel<CDtUniFlowFolderIconInfo>
    {
        // Instance of Log class
        private CIwLogger m_logger = CIwLogManager.GetLogger("MOU");

        // Instance of LogicVM
        private CDtLogicViewModel m_logicVM = null;

        // Instance of Progress dialog for copying
        private CDtMoveDialog m_moveDialog = null;

        // Instance of exporting command
        private IDtBrowserBackgroundWorker m_exporCommand = null;

        // Result to copy
        private CDtResultData m_exportResult = null;

		// Description of the function
		private string m_funcDescription = string.Empty;

        /// <summary>
        /// Default ctor. Initializes an instance of the CDtUniFlowFolderIconViewModel class.
        /// </summary>
        /// <param name="i_logicVM">LogicVM instance</param>
        /// <param name="i_iconInfo">UniFlow Folder definition</param>
        public CDtUniFlowFolderIconViewModel(CDtLogicViewModel i_logicVM, CDtUniFlowFolderIconInfo i_iconInfo)
            : base(i_iconInfo)
        {
            // The logic view model is kept so the export can later reach the output bar manager,
            // the owner window and the browser's current file list.
            m_logicVM = i_logicVM;
			// The localized description is read once here and reused by both Description and
			// ToolTipContents.
			m_funcDescription = CDtOutputBarLocalizeData.GetInstance().GetProperty("GL_OTB_0024_0002");
        }

        /// <summary>
        /// To determine whether this command can be excuted or not
        /// </summary>
        /// <param name="i_targetItems">Selected target items</param>
        /// <returns>Whether can execute or not</returns>
        internal static bool CanExecute(IList<IDtViewItemInfo> i_targetItems)
        {
            // A null or empty selection can never be executed.
            if (i_targetItems == null || i_targetItems.Count == 0)
            {
                return false;
            }

            // One item that is not a working-folder item disables the whole command; for example,
            // two working-folder items plus one other item gives false.
            foreach (IDtViewItemInfo item in i_targetItems)
            {
                CDtWorkingFolderItem workingFolderItem = item as CDtWorkingFolderItem;
                if (workingFolderItem == null)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Execute this command
        /// </summary>
        /// <param name="i_targetItems">Target Items selected</param>
        internal void Execute(IList<IDtViewItemInfo> i_targetItems)
        {
            try
            {
                m_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "."
                    + MethodInfo.GetCurrentMethod().Name);

                // An empty selection returns quietly, before any worker or dialog is created.
                if (i_targetItems == null || i_targetItems.Count == 0)
                {
                    return;
                }

                foreach (IDtViewItemInfo item in i_targetItems)
                {
                    CDtWorkingFolderItem targetItem = item as CDtWorkingFolderItem;
                    // Any working-folder item whose CanRemove is true stops the whole run with
                    // error code 005 before anything is exported; items of other types are not
                    // checked here.
                    if (targetItem != null && targetItem.CanRemove)
                    {
                        string errorCode = CDtOutputBarException.GetErrorCode("005");
                        throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0109", errorCode), errorCode);
                    }
                }

                // The destination must already exist. Execute does not create it and fails with
                // code 003 instead.
                if ((Directory.Exists(IconInfo.FolderPath)) == false)
                {
                    string errorCode = CDtOutputBarException.GetErrorCode("003");
                    throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0099", errorCode), errorCode);
                }

                try
                {
                    // Start exporting process task
                    runExportWorker(i_targetItems);
                }
                catch (CDtOutputBarException ex)
                {
                    // An exception without an error code gets one derived from the exception, plus
                    // the generic MG_FLV_0019 message. The bare throw then rethrows it with its
                    // original stack trace.
                    if (string.IsNullOrEmpty(ex.ErrorCode))
                    {
                        ex.ErrorCode = CDtOutputBarException.GetErrorCode(ex);
                        ex.ErrorMessageData = CDtOutputBarException.GetErrorMessage("MG_FLV_0019", ex.ErrorCode);
                    }

                    throw;
                }

                // This check runs only after the dialog has closed. A Cancel result becomes an
                // exception that carries the worker's own message if it gave one, otherwise
                // MG_FLV_0019 with code 004. Any other result lets Execute return normally.
                if (m_exportResult != null && DtResultType.Cancel == m_exportResult.Result)
                {
                    // Copy operation cancelled
                    if (m_exportResult.ErrorMessageData != null)
                    {
                        throw new CDtOutputBarException(m_exportResult.ErrorMessageData);
                    }
                    else
                    {
                        string errorCode = CDtOutputBarException.GetErrorCode("004");
                        throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_FLV_0019", errorCode), errorCode);
                    }
                }
            }
            finally
            {
                // Runs on every path, including the early return and every throw, so start and end
                // log entries stay paired.
                m_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "."
                    + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Run export process
        /// </summary>
        /// <param name="i_targetItems">Target Items</param>
        private void runExportWorker(IList<IDtViewItemInfo> i_targetItems)
        {
            try
            {
                m_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "."
                    + MethodInfo.GetCurrentMethod().Name);

                // With no items, no command is requested and no dialog is shown.
                if (i_targetItems != null && i_targetItems.Count > 0)
                {
                    // Only the first item's plug-in name chooses the export command, so every item
                    // goes through that plug-in's worker.
                    string pluginName = i_targetItems[0].PlugInName;
                    m_exporCommand = m_logicVM.OutputBarManager.IconHelper.GetCommand(pluginName,
                        Convert.ToInt32(DtBusinessWorkerType.FileRemote_RemoteExportWork, Thread.CurrentThread.CurrentCulture)) as IDtBrowserBackgroundWorker;

                    // Create exporting backgroundworker task
                    BackgroundWorker worker = m_exporCommand.BrowserBackgroundWorker;
                    // The handlers are attached before RunWorkerAsync is called, so no progress
                    // report or completion event can be missed.
                    worker.ProgressChanged += new ProgressChangedEventHandler(exportProgressChangedHandler);
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(exportCompletedEventHandler);

                    RoutedEventHandler cancelButtonClickHandler = new RoutedEventHandler(copyDialogCancelButtonClickEventHandler);

                    // The dialog receives the cancel handler and the worker in the third and
                    // fourth positions; the first two positions are null.
                    object[] dialogArgs = new object[] { null, null, cancelButtonClickHandler, worker };
                    CDtDialogData dialogData = new CDtDialogData(m_logicVM.Agent.OwnerWindow, null, null, dialogArgs);
                    m_moveDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtMoveDialog), dialogData) as CDtMoveDialog;

                    // Fixed flags for the worker: duplicated and final are both true, and the run
                    // is not marked as a hot-folder area.
                    bool isDuplicated = true;
                    bool isFinal = true;
                    CDtTreeItemViewModel fileItemChild = m_logicVM.Agent.Browser.Status.FileListData.ParentNode;
                    bool i_isHotFolderArea = false;

                    CDtUniFlowFolderIconInfo iconInfo = this.IconInfo;
                    // Ten values go to the worker as one positional array. The current file list's
                    // parent node supplies its logical root's view item and is also passed again
                    // as fileItemChild.
                    object[] args = new object[] { m_logicVM.Agent.Browser.Status.FileListData.ParentNode.LogicalRootNode.ViewItem, i_targetItems,
                        this.IconInfo.DisplayName, iconInfo.FolderPath, m_moveDialog, m_logicVM.Agent.OwnerWindow, isDuplicated, isFinal, fileItemChild, i_isHotFolderArea };
                    m_exporCommand.RunWorkerArgument = args;

                    try
                    {
                        // BackgroundWorker.RunWorkerAsync throws InvalidOperationException if the
                        // worker is already busy. In that case the dialog is closed and the error
                        // is wrapped with a module id taken from this namespace and return code
                        // 101.
                        worker.RunWorkerAsync();
                    }
                    catch (InvalidOperationException exception)
                    {
                        m_logger.LogErrorException(exception);

                        if (m_moveDialog != null)
                        {
                            m_moveDialog.Close();
                            m_moveDialog = null;
                        }

                        string moduleId = CDtOutputBarException.GetModuleId(MethodInfo.GetCurrentMethod().DeclaringType.Namespace);
                        string returnCode = CDtOutputBarException.GetReturnCode("101");

                        throw new CDtOutputBarException(exception.Message, exception, moduleId, returnCode);
                    }

                    // show copy progress
                    m_moveDialog.ShowDialog();
                }
            }
            finally
            {
                // Clearing the command here means a late cancel click can no longer reach the
                // worker. This also happens when starting the worker fails.
                m_exporCommand = null;
                m_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "."
                    + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Event handler which handle the cancel button in copy dialog
        /// </summary>
        /// <param name="sender">Sender instance</param>
        /// <param name="e">Event arguments</param>
        private void copyDialogCancelButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            if (m_exporCommand != null)
            {
                // CancelAsync only requests cancellation; the dialog stays open until the
                // completion handler closes it.
                m_exporCommand.BrowserBackgroundWorker.CancelAsync();
            }

            if (m_moveDialog != null)
            {
                // Disabling the button stops repeated cancel requests while the worker finishes.
                m_moveDialog.CancelButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Event handler which receive exporting progress information and display
        /// </summary>
        /// <param name="sender">Sender instance</param>
        /// <param name="e">Event arguments</param>
        private void exportProgressChangedHandler(object sender, ProgressChangedEventArgs e)
        {
            if (m_moveDialog != null)
            {
                // The progress user state is shown as the current file name; a state that is not a
                // string shows null.
                m_moveDialog.FileName = e.UserState as string;
            }
        }

        /// <summary>
        /// Event handler which handle exporting work result
        /// </summary>
        /// <param name="sender">Sender instance</param>
        /// <param name="e">Event arguments</param>
        private void exportCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            // A result of any other type, a worker error or a cancelled run leaves null, and
            // Execute then raises no cancel error.
            m_exportResult = (e.Error == null && !e.Cancelled) ? e.Result as CDtResultData : null;

            if (m_moveDialog != null)
            {
                // Closing the dialog ends the ShowDialog call in runExportWorker, so Execute can
                // go on to check m_exportResult.
                m_moveDialog.Close();
                m_moveDialog = null;
            }
        }

        /// <summary>
        /// Get Image source of display
        /// </summary>
        /// <returns>Image source</returns>
        protected override ImageSource GetImageSource()
        {
            try
            {
                // Both the large image and the tooltip image are rebuilt on every call, with no
                // check of the cache.
                CachedImageSource
                    = CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + IconInfo.DefaultImageFile);
                ToolTipImageSource
                    = CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + IconInfo.DefaultToolTipImageFile, DtIconSize.Medium);

                // The default-image flag is set only after both bitmaps have loaded.
                IconInfo.IsDefaultImage = true;
                return CachedImageSource;
            }
            catch (CDtOutputBarException)
            {
                // Can't get image. Return null.
                CachedImageSource = null;
                // On failure both images are cleared, so callers get null for each of them.
                ToolTipImageSource = null;
                return CachedImageSource;
            }
        }

        /// <summary>
        /// Get small image source of display
        /// </summary>
        /// <returns>Small image source</returns>
        protected override ImageSource GetSmallImageSource()
        {
            try
            {
                // The small image loads only if its file exists and nothing is cached yet. A
                // missing file returns the current cache, which is null if nothing was ever
                // loaded.
                if (File.Exists(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + IconInfo.DefaultSmallImageFile)
                    && CachedSmallImageSource == null)
                {
                    CachedSmallImageSource = CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + IconInfo.DefaultSmallImageFile, DtIconSize.Small);
                }
                return CachedSmallImageSource;
            }
            catch (CDtOutputBarException)
            {
                // Can't get image. Return null.
                CachedSmallImageSource = null;
                return CachedSmallImageSource;
            }
        }

        /// <summary>
        /// Get tooltip content
        /// </summary>
        /// <returns>ToolTip content</returns>
        public override object ToolTipContents
        {
            get
            {
				// The tooltip shows the display name and the description on separate lines.
				return CreateToolTipContents(new object[] { IconInfo.DisplayName, new LineBreak(), m_funcDescription });
            }
        }

        /// <summary>
        /// Gets Description of the function
        /// </summary>
        public override string Description
        {
            get
            {
                return m_funcDescription;
            }
        }
    }
}
