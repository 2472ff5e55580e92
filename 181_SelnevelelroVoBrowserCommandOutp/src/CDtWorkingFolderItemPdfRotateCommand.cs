/*
 * Rotates pages of one working folder item's PDF as a background job, using the angle and
 * all-pages flag handed to the base command, and copies the result back over the item's document.
 * Execute branches on the browser's edit-preview status. Outside edit preview it builds a progress
 * dialog and wires page-processing handlers; inside it wires only the edit handlers.
 * PrepareControlPdf runs a preview viewer check and then a lock file check, and only after both
 * does it clear the divide command's queue and create a temporary folder. UploadPdf writes each
 * produced file over the item and refreshes its file info and thumbnail, and UpdateDocumentMonitor
 * reports the item as updated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
namespace Selnevel.elroVo.Browser.Command.Output
{
    /// <summary>
    /// PDFª]Ì®s@\N[XÅ·B
    /// </summary>
    [CLSCompliant(false)]
    public class CDtWorkingFolderItemPdfRotateCommand : CDtPdfRotateCommand
    {
        /// <summary>
        /// GS[ù¼
        /// </summary>
        protected override bool IsCheckoutError
        {
            get
            {
                // Always false for this command, whatever the base command would report.
                return false;
            }
        }
        /// <summary>
        /// The angle and all-pages flag go straight to the base command. This constructor only adds
        /// the working folder item as the target.
        /// </summary>
        public CDtWorkingFolderItemPdfRotateCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationTreeItem, CDtWorkingFolderItem i_workingFolderItem, DtRotateAngle i_angle, bool i_isAllPages)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem, i_angle, i_isAllPages)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
				// Stored as entry 0. Later methods cast TargetViewItemInfoList[0] back to
				// CDtWorkingFolderItem and would fail if it were anything else.
				TargetViewItemInfoList.Add(i_workingFolderItem);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        /// <summary>
        /// sÀsK·é½ßÌ\bhÅ·B
        /// </summary>
        /// <remarks>sªÊÉILÅKvcÄv¯ÉAcTîñðÁfÎiº£èÜ¹ñj</remarks>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // The status is copied into IsEditPreview before branching, so the handler set
                // follows the browser state at the moment Execute runs.
                IsEditPreview = this.LogicViewModel.Agent.Browser.Status.IsEditPreview;
                if (!IsEditPreview)// PDFxgðsíÈ¢Ìæ¤É
                {
                    object[] individualData = new object[] { null, null, (RoutedEventHandler)CopyDialogCancelButtonClickEventHandler, Worker, CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0034") };
                    CDtDialogData dialogData = new CDtDialogData(this.OwnerWindowInfo.OwnerWindow, CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0033"), null, individualData);

                    this.ProgressDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCopyDialog), dialogData);
                    // Only this branch creates a dialog and subscribes ProgressChanged; the
                    // edit-preview branch runs with neither.
                    this.Worker.ProgressChanged += new ProgressChangedEventHandler(this.ProgressChangedEventHandler);
                    this.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.CompletedPdfPageEventHandler);
                    this.Worker.DoWork += new DoWorkEventHandler(this.DoControlPdfPageWorkEventHandler);
                }
                else
                {
                    this.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.EditPdfCompletedEventHandler);
                    this.Worker.DoWork += new DoWorkEventHandler(this.DoEditPdfWorkEventHandler);
                }
                // Both branches share this start. Handlers must already be attached, because the
                // worker begins at once on a thread-pool thread.
                this.Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        /// <summary>
        /// PDFÌ¸únðs¤½ßÌÀsÆLbVª»Ýµ½ê,Executeù¼¤ÌPDF©çæ¾Á½PDFððóÌIuWFNgÉÝèµÜµ½B
        /// </summary>
        /// <returns>PDFÌ¸únðs¤½ßÌÀsÊÀs¦·éH</returns>
        protected override CDtResultData PrepareControlPdf()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // Checks run in order: preview viewer, then lock file. Either failure returns
                // before the queue is cleared or a temp folder is created. Continue from the
                // preview check means the preview was reset to normal and goes on.
                CDtResultData result = this.CheckPreviewViewer();
                if (!DtResultType.Success.Equals(result.Result) && !DtResultType.Continue.Equals(result.Result))
                {
                    return result;
                }
				// The target has to be a CDtWorkingFolderItem here, since its DocumentFilePath is
				// the file the lock check inspects.
				CDtWorkingFolderItem targetFolderItem = this.TargetViewItemInfoList[0] as CDtWorkingFolderItem;
				// ztf BAãI¹É±±±ðC³
				// bNtC`FbN
				result = CDtLockFileCommon.CheckLockFile(null, targetFolderItem.DocumentFilePath);
				if (!DtResultType.Success.Equals(result.Result))
				{
					return result;
				}

				// Å·ÉB£Ý[hÉÀsµ½ì ÆÌLbV{ðÆçÈçæ¤ÉÇÁ
                CDtPdfDivideCommand.ClearQueueAndGetItem(this.LogicViewModel, this.NavigationTreeItem, this.Cabinet, this.TargetViewItemInfoList[0], this.LogicViewModel.CabinetPlugInDataManager);

                // The temporary folder result becomes the method's result once both checks have
                // passed. The queue clearing above reports nothing back.
                result = this.CreateTempFolder();

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
    /// <summary>
    /// PDFðAbvü[hÅ·
    /// </summary>
    /// <param name="i_viewItemInfo">PDF</param>
    /// <param name="io_resultData">WÏúûl</param>
    /// <returns>ñ0
    /// Pur
    /// Br</returns>
        protected override DtResultLoopType UploadPdf(IDtViewItemInfo i_viewItemInfo, CDtResultData io_resultData)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                if (io_resultData == null)
                {
                    io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
                }
                // oCh[ð\¦
                this.LogicViewModel.Agent.BeginInvoke(new ShowBrowserDialogDelegate(this.ShowCopyDialog));

                // Every iteration writes to the same first item, so with several paths each copy
                // overwrites the previous one, and the last path's content is what remains.
                for (int i = 0; i < this.TargetFilePathList.Count; ++i)
                {
                    string filePath = this.TargetFilePathList[i];

                    // q¯éú¼©çÌÆ«
                    CDtWorkingFolderItem item = this.TargetViewItemInfoList[0] as CDtWorkingFolderItem;
                    
                    // R|Ì
                    this.Worker.ReportProgress(40, item.FileLeafName);

                    // The produced file replaces the item's document in place, after a fixed
                    // progress value of 40 with the leaf name has been reported.
                    CIwFile.Copy(filePath, item.DocumentFilePath, true);

                    // Ü¾æ¾³êÄ¢ÈførZbg
                    item = CDtWorkingFolderIOHelper.GetItem(item, item.ThumbnailsRequest, true);

                    // The value is set on the object returned by the reload above, so
                    // UpdateFileInfo and setThumbnail receive the refreshed item with this value.
                    item.ThumbnailsRequest = CDtCabinetActionCommandUtility.SetThumbnailRequestValue(this.LogicViewModel.Agent);

                    // tã
                    this.ViewItemInfoList.UpdateFileInfo(item);
                    // xã`FbNÌÌÝè
                    this.setThumbnail(item);
                }
                // Logged only after the loop finishes without an exception.
                CDtDefines.Logger.LogComment(15u,
				"PdfRotate:{0} at {1}", this.TargetViewItemInfoList[0].Address, this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
            finally
            {
                // scÈú¼OÌ
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Result = {0}", io_resultData.Result);
            }
            // Proceed is the only outcome here. A failure surfaces as an exception from the copy.
            return DtResultLoopType.Proceed;
        }
        /// <summary>
        /// rI¦·éüðXV·éNX
        /// </summary>
        protected override void UpdateDocumentMonitor()
        {
            // The base update runs first. The working folder notification follows only when the
            // target is a CDtWorkingFolderItem.
            base.UpdateDocumentMonitor();

            CDtWorkingFolderItem item = this.TargetViewItemInfoList[0] as CDtWorkingFolderItem;
            if (item != null)
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                // A single entry that maps the item's metadata file path to its leaf name, so Add
                // cannot meet a duplicate key.
                dic.Add(item.MetaDataFilePath, item.FileLeafName);
                CDtMonitorTargetUpdate.UpdateMonitorWindowForWorkingFolder(this.LogicViewModel, dic, DtNewArrivalUpdateDataTypes.Updated);
            }
        }
    }
}
