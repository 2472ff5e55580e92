namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.ViewModel.Common;
    using Selnevel.elroVo.Browser.ViewModel.Logic;

    /// <summary>
    /// Set Emphasis Files Business Worker class
    /// </summary>
    public class CDtSetEmphasisFilesBusinessWorker : CDtCabinetBusinessWorkerBase
    {
        /// <summary>
        /// Target Monitor Folder Path
        /// </summary>
        public string MonitorFolderPath { get; set; }

        /// <summary>
        /// File list view selected items
        /// </summary>
        public Collection<IDtViewItemInfo> FileListViewSelectedItems
        {
            // There is no setter; the collection is assigned only through
            // SetFileListViewSelectedItems.
            get
            {
                return m_fileListViewSelectedItems;
            }
        }

        /// <summary>
        /// Gets or sets the target Tree Item
        /// </summary>
        public CDtTreeItemViewModel NavigationTreeItem { get; set; }

        /// <summary>
        /// Flag to judge whether to set emphasis or cancel
        /// </summary>
        public bool IsSetEmphasis { get; set; }

        /// <summary>
        /// Gets or sets a function to update the file list view after setting/cancelling emphasis.
        /// </summary>
        public UpdateNavigationFileListViewWithSortSettingDelegate UpdateNavigationFileListView { get; set; }

        /// <summary>
        /// To store the result of the SetEmphasisFiles method
        /// </summary>
        private CDtResultData m_resultData;

        /// <summary>
        /// File List View Selected Items.
        /// </summary>
        private Collection<IDtViewItemInfo> m_fileListViewSelectedItems;

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtSetEmphasisFilesBusinessWorker" /> class.
        /// </summary>
        public CDtSetEmphasisFilesBusinessWorker()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
                DoWork += new DoWorkEventHandler(doSetEmphasisFilesWorkEventHandler);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        /// <summary>
        /// The doSetEmphasisFiles Work Event Handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The parameters for DoWork event handler</param>
        private void doSetEmphasisFilesWorkEventHandler(object sender, DoWorkEventArgs e)
        {
            // A fresh result object is created on each run so that a previous run's failure is not
            // reported again.
            m_resultData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("doSetEmphasisFilesWorkEventHandler"));
                // The selection is copied into an object list for SetEmphasisFiles. If the
                // selection was set to null, Count throws here and the catch reports a system
                // failure.
                IList<object> argumentFiles = new List<object>(FileListViewSelectedItems.Count);

                foreach (IDtViewItemInfo data in FileListViewSelectedItems)
                {
                    argumentFiles.Add(data);
                }

                CDtResultData setEmphasisResult = CDtMonitorTargetUpdate.SetEmphasisFiles(NavigationTreeItem, argumentFiles, IsSetEmphasis, LogicViewModel.Agent, false);

                // A null result from SetEmphasisFiles counts as success. Any non-success result is
                // returned unchanged, and the list is then not refreshed.
                if (setEmphasisResult != null)
                {
                    if (!DtResultType.Success.Equals(setEmphasisResult.Result))
                    {
                        m_resultData = setEmphasisResult;
                        return;
                    }
                }

                // Invoke is synchronous, so the file list has been refreshed by the time the
                // worker reports its result.
                if (UpdateNavigationFileListView != null)
                {
                    // Update the file list view to show the selection (emphasised or unemphasised).
                    this.LogicViewModel.Agent.Invoke(UpdateNavigationFileListView, new object[] { NavigationTreeItem, null, false });
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                // Only exceptions reach this point; a non-success result from SetEmphasisFiles has
                // already been returned as it is.
                m_resultData.Result = DtResultType.Failure;
                m_resultData.ErrorType = DtResultErrorType.SystemError;
                m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("011", 1));
            }
            finally
            {
                e.Result = m_resultData;
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("doSetEmphasisFilesWorkEventHandler"), "Result = {0}", m_resultData.Result);
            }
        }

        /// <summary>
        /// Set Selected Items.
        /// </summary>
        /// <param name="i_fileListViewSelectedItems">The File List View Selected Items.</param>
        public void SetFileListViewSelectedItems(Collection<IDtViewItemInfo> i_fileListViewSelectedItems)
        {
            // Passing null clears the selection. Otherwise the caller's collection instance is
            // kept as is, so changes the caller makes later are seen by the worker.
            if (i_fileListViewSelectedItems == null)
            {
                m_fileListViewSelectedItems = null;
                return;
            }

            m_fileListViewSelectedItems = i_fileListViewSelectedItems;
        }
    }
}
