/*
 * Runs a PDF extract for one working folder item as a background job, then writes each produced
 * file either back over that item's document or up into a drop directory's cabinet. The
 * constructor adds the item to TargetViewItemInfoList, and every later method reads it back as
 * entry 0. Execute builds a progress dialog and wires progress, completion and work handlers onto
 * the shared Worker before starting it. PrepareControlPdf clears the divide command's queue for
 * the item and creates a temporary folder. UploadPdf walks TargetFilePathList in step with
 * TargetFileForceList and, for each path, chooses between an in-place copy and a cabinet upload.
 * UpdateDocumentMonitor tells the monitor window that the working folder item was updated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Selnevel.iW.Common.Library.IO;
using Microsoft.Win32;
using Selnevel.iW.Common.Exception;
namespace Selnevel.elroVo.Browser.Command.Output
{
    /// <summary>
    /// PDFxgÌ®s@\N[XÅ·B
    /// </summary>
    [CLSCompliant(false)]
    public class CDtWorkingFolderItemPdfExtractCommand : CDtPdfExtractCommand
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
        public CDtWorkingFolderItemPdfExtractCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationTreeItem, CDtTreeItemViewModel i_dropTreeItem, CDtWorkingFolderItem i_workingFolderItem)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem, i_dropTreeItem)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Later methods cast TargetViewItemInfoList[0] to CDtWorkingFolderItem, so this
                // item has to be the first entry.
                TargetViewItemInfoList.Add(i_workingFolderItem);
            }
            finally 
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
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
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Slots 0 and 1 stay null. Slot 2 gives the dialog the cancel click handler, slot
                // 3 gives it the worker itself, and slot 4 is a localized caption.
                object[] individualData = new object[] { null, null, (RoutedEventHandler)CopyDialogCancelButtonClickEventHandler, Worker, 
				CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0021") };
                CDtDialogData dialogData = new CDtDialogData(this.OwnerWindowInfo.OwnerWindow, 
				CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0018"), null, individualData);

                // The dialog is only created and stored here. UploadPdf queues ShowCopyDialog on
                // the agent to bring it up.
                this.ProgressDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCopyDialog), dialogData);
                // All three handlers have to be attached before RunWorkerAsync, because a
                // BackgroundWorker with no DoWork handler starts and completes without doing any
                // work.
                this.Worker.ProgressChanged += new ProgressChangedEventHandler(this.ProgressChangedEventHandler);
                this.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.CompletedEventHandler);
                this.Worker.DoWork += new DoWorkEventHandler(this.DoControlPdfWorkEventHandler);
                // Returns at once while the work runs on a thread-pool thread. RunWorkerAsync
                // throws InvalidOperationException if this worker is already busy.
                this.Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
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
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Å·ÉB£Ý[hÉÀsµ½ì ÆÌLbV{ðÆçÈçæ¤ÉÇÁ
                CDtPdfDivideCommand.ClearQueueAndGetItem(this.LogicViewModel,this.NavigationTreeItem,this.Cabinet, this.TargetViewItemInfoList[0], this.LogicViewModel.CabinetPlugInDataManager);

                // The temporary folder result becomes the whole result of this step. The queue
                // clearing above reports nothing back.
                return CreateTempFolder();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Ûë·é½ßÌ\bhÅ·B
        /// </summary>
        /// <param name="i_viewItemInfo">Ûë©çÔµli</param>
        /// <param name="io_resultData">
        /// [
        /// ÉÈèêÅ,AÕ®ß
        /// 
        /// Aó¯æèîñ(æª,b¬³ÄAæÊÉÚ®)Ýè
        /// </param>
        /// <returns></returns>
        protected override DtResultLoopType UploadPdf(IDtViewItemInfo i_viewItemInfo, CDtResultData io_resultData)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (io_resultData == null)
                {
                    io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
                }
                // oCh[ð\¦
                LogicViewModel.Agent.BeginInvoke(new ShowBrowserDialogDelegate(ShowCopyDialog));

                string dropFileDirectoryPath = string.Empty;

                DtResultLoopType result = DtResultLoopType.Proceed;
                IList<CDtItemProperty> addingItemList = null;
                IDtRootItemInfo rootItem = null;
                CDtCabinet cabinet = null;

                // TargetFileForceList is read at the same index as TargetFilePathList, so it needs
                // at least as many entries. A true flag replaces the working folder item in place;
                // false uploads the file to the drop directory's cabinet.
                for (int i = 0;i < this.TargetFilePathList.Count; ++i)
                {
                    string filePath = this.TargetFilePathList[i];

                    if (this.TargetFileForceList[i])
                    {
                        // q¯é©çÌÆ«
                        CDtWorkingFolderItem workingFolderItem = this.TargetViewItemInfoList[0] as CDtWorkingFolderItem;

                        //copy
                        this.Worker.ReportProgress(40, workingFolderItem.FileLeafName);

                        // The produced file at filePath overwrites the working folder item's own
                        // document. This branch needs no cabinet and no connection.
                        CIwFile.Copy(filePath, workingFolderItem.DocumentFilePath, true);

                        // Ü¾æ¾³êÄ¢ÈførZbg
                        workingFolderItem = CDtWorkingFolderIOHelper.GetItem(workingFolderItem, workingFolderItem.ThumbnailsRequest, true);
                        
                        // The request value is set on the object returned by the reload above, so
                        // UpdateFileInfo and setThumbnail receive the refreshed item carrying the
                        // new value.
                        workingFolderItem.ThumbnailsRequest = CDtCabinetActionCommandUtility.SetThumbnailRequestValue(this.LogicViewModel.Agent);
                        
                        this.ViewItemInfoList.UpdateFileInfo(workingFolderItem);
                        // xã`FbNÌÌÝè
                        this.setThumbnail(workingFolderItem);
					
                    }
                    else
                    {
                        // The drop directory's root node is cast to IDtRootItemInfo and is
                        // connected on demand, only when a cabinet upload needs it.
                        rootItem = this.DropDirectoryItem.RootNode.ViewItem as IDtRootItemInfo;

                        // LibraryÉÚ±³êÄ¢È¢ê
                        if (!rootItem.IsConnected)
                        {
                            CDtResultData connectResult = rootItem.Connect(this.OwnerWindowInfo, this.LogicViewModel);
							// Library¤ÌDMSÉÚ±¹APIª¸sµ½ê
                            if (!DtResultType.Success.Equals(connectResult.Result))
                            {
								// The four fields are copied one by one so the caller sees the
								// connection error in its own result object. Break then stops the
								// loop, and the remaining paths are not tried.
								io_resultData.Result = connectResult.Result;
								io_resultData.ErrorMessageData = connectResult.ErrorMessageData;
								io_resultData.ErrorType = connectResult.ErrorType;
								io_resultData.DetailData = connectResult.DetailData;

                                return DtResultLoopType.Break;
                            }
                        }
                        cabinet = this.DropDirectoryItem.LogicalRootNode.ViewItem as CDtCabinet;
                        // GetItemProperty reports failure through io_resultData.Result rather than
                        // through its return value, which is why the check follows right after.
                        addingItemList = this.GetItemProperty(cabinet, i_viewItemInfo, io_resultData);

                        if (!DtResultType.Success.Equals(io_resultData.Result))
                        {
                            return DtResultLoopType.Break;
                        }

                        dropFileDirectoryPath = CDtBrowserPathUtility.ConcatSeparator(this.DropDirectoryItem.ViewItem.Address);

						// LpFHAÍLÅãí³¹éB
						this.IsFilesFlg = false;
						CDtFileItem targetFileItem = null;
                        // ½LÔïÆÈÁÄéêÍAÓTîñÈµÆµÄó¯
                        if (cabinet != null && cabinet.IsThereforeLibrary)
                        {
                            // A library cabinet gets an import item built from the drop directory
                            // itself, so the file name from filePath is not used. Any other
                            // cabinet gets an item at the drop directory path followed by the
                            // file's name.
                            targetFileItem = CDtCommonDataUtility.CreateCategoryImportFileItem(this.DropDirectoryItem.ViewItem);
                        }
                        else
                        {
                            targetFileItem = CDtCommonDataUtility.CreateFileItem(dropFileDirectoryPath + Path.GetFileName(filePath));
                        }

                        result = this.UploadItem(cabinet, filePath, this.DropDirectoryItem.ViewItem, targetFileItem, 
						addingItemList, this.TargetFileForceList[i], io_resultData);

                        // On Break the whole upload stops here. A check-out is cancelled when
                        // CheckOutFlg is set, and the cancel result replaces io_resultData only
                        // when it reads TargetItemAlreadyExists.
                        if (DtResultLoopType.Break.Equals(result))
                        {
                            // AbhfoÌàª~·éB
                            if (DtResultType.TargetItemAlreadyExists.Equals(io_resultData.Result))
                            {
                                if (this.TargetFileForceList[i])
                                {

                                    io_resultData.Result = DtResultType.TargetItemAlreadyExists;
                                    io_resultData.ErrorType = DtResultErrorType.Error;
                                    io_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0205", CDtBrowserErrorCodeManager.Instance.GetProperty("111"));
                                }
                            }

                            // É`FbNAEgðÁ¢½êÖÌ}~
                            if (this.CheckOutFlg)
                            {
                                CDtResultData checkResult = this.DoCheckoutCancel();
                                if (DtResultType.TargetItemAlreadyExists.Equals(checkResult.Result))
                                {
                                    io_resultData.SetResultData(checkResult);
                                }
                            }
                            return result;
                        }//end break 

                    }//endif  targetforceitem else

                }//end for

                // Reached only when every path was handled without a Break.
                CDtDefines.Logger.LogComment(15u, 
                    "PdfExtract:{0} at {1}", this.TargetViewItemInfoList[0].Address, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                // scÈú¼OÌ
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + 
				MethodBase.GetCurrentMethod().Name,"Result = {0}", io_resultData.Result);
            }
            // Every Break has already returned from inside the loop, so reaching this line means
            // all paths went through.
            return DtResultLoopType.Proceed;
        }
        /// <summary>
        /// rI¦·éüðXV·éNX
        /// </summary>
        protected override void UpdateDocumentMonitor()
        {
            // The base update runs first. The working folder notification is added afterwards and
            // is skipped when the target is not a CDtWorkingFolderItem.
            base.UpdateDocumentMonitor();

            CDtWorkingFolderItem workingFolderItem = this.TargetViewItemInfoList[0] as CDtWorkingFolderItem;
            if (workingFolderItem != null)
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                // A single entry, keyed by the metadata file path with the leaf name as value, so
                // Add cannot meet a duplicate key.
                dic.Add(workingFolderItem.MetaDataFilePath, workingFolderItem.FileLeafName);
                // Atå¦p
                CDtMonitorTargetUpdate.UpdateMonitorWindowForWorkingFolder(this.LogicViewModel, dic, DtNewArrivalUpdateDataTypes.Updated);
            }
        }
    }

}
