/*
 * Opens a working-folder item in the annotation editor. Execute attaches the completion handler
 * and the file-open work handler to the worker, then starts it. When the download finishes,
 * FileOpen marks the annotation editor as openable, collects the download path, cabinet, tree and
 * view-model state into a process-monitor object and calls ExecuteEditor with the working folder
 * item's address.
 */
using System.Reflection;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;

namespace Selnevel.elroVo.Browser.Command.Output
{
    /// <summary>
    /// An appending-annotation command.
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtWorkingFolderItemAnnotationAppendCommand : CDtWorkingFolderItemOpenCommand
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the DtWorkingFolderItemAnnotationAppendCommand class.
        /// </summary>
        /// <param name="i_logicViewModel">The logic view model.</param>
        /// <param name="i_commandParameter">The command parameter.</param>
        /// <param name="i_navigationPaneTreeItemViewModel">
        /// 対象の一覧が表示されているときのツリー上のフォルダ</param>
        /// <param name="i_targetViewItemInfoList">対象一覧</param>
        public CDtWorkingFolderItemAnnotationAppendCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_navigationPaneTreeItemViewModel,
            System.Collections.Generic.IList<IDtViewItemInfo> i_targetViewItemInfoList)
            : base(i_logicViewModel, i_commandParameter, i_navigationPaneTreeItemViewModel, i_targetViewItemInfoList)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// This method is called when this command is executed.
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Both handlers are attached before RunWorkerAsync so that the file-open work and
                // the completion handling take part in the first run.
                this.Worker.RunWorkerCompleted += this.WorkerRunWorkerCompletedEventHandler;
                this.Worker.DoWork += this.DoFileOpenWorkEventHandler;
                this.Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                   MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// This method is called when opening requested file.
        /// </summary>
        /// <param name="i_downloadReturnType">return type of Download</param>
        /// <returns>CDtResultData</returns>
        protected override CDtResultData FileOpen(DtDownloadData i_downloadReturnType)
        {
            // 注釈エディタを開いてよいことを確認する
            this.AnnotationEditorOpenable = true;

            // The navigation tree item is passed twice, once for each of two tree item parameters
            // of the process-monitor constructor.
            CDtProcessMonitorData processData = new CDtProcessMonitorData(
                this.CheckOutMode,
                i_downloadReturnType.FilePath,
                this.RootNode,
                this.Cabinet,
                this.FileItem,
                this.LogicViewModel,
                this.UpdateNavigationFileListView,
                this.NavigationTreeItem,
                this.NavigationTreeItem,
                this.ThumbnailsRequest);

            // 対象作業フォルダ行の合理CMID
            string cmid = ((CDtAbstractViewItemInfo)this.WorkingFolderItem).Address;

            // The direct cast means a working folder item that is not a CDtAbstractViewItemInfo
            // throws InvalidCastException before the editor is started.
            return this.ExecuteEditor(processData, i_downloadReturnType, cmid, false, null);
        }

        #endregion
    }
}
