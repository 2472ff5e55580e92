/*
 * Handles the write side of an outer paste into this cabinet: it uploads a file over a same-named
 * item or under a generated non-overwriting name, creates destination folders with the same
 * duplicate handling, locks or checks out the source of a move and releases it afterwards, and
 * filters the copy list against the tracked source tree. uploadDuplicated and createFolder report
 * their outcome as a DtResultLoopType (Proceed, Skip or Break) and write error or cancel details
 * into the caller's CDtResultData. lockItem is paired with unLockItem, which must receive the same
 * lock manager and checkout flag. executeItemLock turns a lock conflict into a
 * CDtPdfLockedException that carries the ready-made result. State shared across calls includes
 * m_pasteSourceCabinet, m_duplicatedDialogSelectedFlg, m_outerPasteAllFileFolderSucceed and
 * NoOverwriteFolderPathConvertTable.
 */
namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Threading;
    using System.Windows;
    using System.Windows.Threading;
    using Selnevel.iW.Common.Exception;
    using Selnevel.iW.Common.Library.Exception;
    using Selnevel.iW.Common.Library.Lock;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.ViewModel.Logic;
    using Selnevel.elroVo.Common.Data;
    using Selnevel.elroVo.DMS.Exception;
    using Selnevel.elroVo.Library.UI;
    
    public partial class CDtFileOuterPasteCommand : CDtFileCopyPasteCommandBase, IDtBrowserBackgroundWorker
    {
        /// <summary>
        /// Uploads a downloaded file to a destination that already holds a same-named item. If the
        /// relevant "no overwrite" checkbox is checked, it uploads under a numbered name and
        /// replaces io_destItem with that renamed item. Otherwise it overwrites in place, checking
        /// out first on check-in-managed cabinets. Every error path logs the exception, fills
        /// io_resultData and returns Break. Proceed means the file was written.
        /// </summary>
        private DtResultLoopType uploadDuplicated(
          ref CDtItem io_destItem,
          CDtItem i_sourceItem,
          string i_downLoadFileFullPath,
          IList<CDtItemProperty> i_updateFileItemProperties,
          bool i_folderOverwriteConfirmDialogYesFlag,
          CDtResultData io_resultData,
          ref bool io_checkInCompleted)
        {
            // The FileInfo is null unless the source leaf name passes IsIwe; FileOverwriteConfirm
            // receives it either way.
            FileInfo iweConvertFileInfo = getIweConvertFileInfo(i_sourceItem.FileLeafName, i_downLoadFileFullPath);
            DtResultLoopType resultLoopType;
            // Once m_duplicatedDialogSelectedFlg is set, the dialog is not shown again, and the
            // stored checkbox state below decides between renaming and overwriting.
            if (!this.m_duplicatedDialogSelectedFlg)
            {
                resultLoopType = this.FileOverwriteConfirm(i_sourceItem, io_destItem, true, i_folderOverwriteConfirmDialogYesFlag, this.m_pasteSourceCabinet, iweConvertFileInfo);
                // A Skip result returns with io_resultData untouched; only Break also marks the
                // whole operation as Cancel.
                if (!DtResultLoopType.Proceed.Equals((object)resultLoopType))
                {
                    if (DtResultLoopType.Break.Equals((object)resultLoopType))
                        io_resultData.Result = DtResultType.Cancel;
                    return resultLoopType;
                }
            }
            bool overwriteDialogChecked = false;
            // When a folder overwrite was already confirmed with Yes, the folder dialog's checkbox
            // governs the files inside it; otherwise the file dialog's checkbox applies.
            if (i_folderOverwriteConfirmDialogYesFlag)
                overwriteDialogChecked = this.IsCheckedFolderOverwriteConfirmDialog;
            else
                overwriteDialogChecked = this.IsCheckedFileOverwriteDialog;
            if (overwriteDialogChecked)
            {
                uint generationNumber;
                // Numbering starts at 2 for a move and at 1 for a copy. It goes up by one after
                // each collision, matching createFolderNoOverwrite.
                if (DragDropEffects.Move.Equals((object)this.ClipboardData.ClipboardMode))
                    generationNumber = 2U;
                else
                    generationNumber = 1U;
                bool isUploaded = false;
                // The loop ends only after a successful upload or an error return. A duplicate
                // found at a candidate name just moves on to the next number.
                do
                {
                    CDtItem noOverwriteDestItem = CDtCopyMoveCommon.GetNoOverwriteDestItem(io_destItem, generationNumber, this.LogicViewModel.Agent.FindResource((object)"GL_FLV_0013_0002") as string, this.ClipboardData.ClipboardMode);
                    try
                    {
                        try
                        {
                            // Probes the candidate name first. Not-found means the name is free.
                            // An existing item counts as a collision on direct-reference or
                            // check-in-managed cabinets, or when its file type matches; otherwise
                            // the upload is attempted anyway.
                            CDtItem createItem = CDtCommonDataUtility.CreateItem(noOverwriteDestItem.Location);
                            CDtItem itemForThumb = this.Cabinet.GetItem((IList<CDtItemProperty>)null, (CDtThumbnailsRequest)null, createItem);
                            if (this.Cabinet.FileDirectReference || this.Cabinet.CheckinManagement || itemForThumb.FileType.Equals((object)noOverwriteDestItem.FileType))
                                throw CDtDuplicatedException.NewInstance("The item exists.", noOverwriteDestItem.Location, (Exception)null);
                        }
                        catch (CDtItemNotFoundException ex)
                        {
                        }
                        try
                        {
                            this.Cabinet.Upload(i_downLoadFileFullPath, noOverwriteDestItem, false, false, i_updateFileItemProperties, true, this.LogicViewModel, false, (string)null);
                            // On cabinets without mandatory checkout, the new file is re-read.
                            // io_checkInCompleted becomes true when it is not checked out by the
                            // current user, or when m_displayPropertyException is set.
                            if (!this.Cabinet.RequireCheckout)
                            {
                                if (!(this.Cabinet.GetItem(this.Cabinet.ExtensionProperties, (CDtThumbnailsRequest)null, noOverwriteDestItem) as CDtFileItem).IsMyCheckoutFile || this.m_displayPropertyException)
                                    io_checkInCompleted = true;
                            }
                        }
                        catch (CDtAccessDeniedException ex)
                        {
                            // CDtItemLockedException is handled as a subtype of access denial. It
                            // gets a SystemError type and a cabinet-dependent message id, while
                            // other denials use MG_FLV_0019 and leave ErrorType as it was. In both
                            // cases the return code is mapped to the message's single argument.
                            CDtDefines.Logger.LogErrorException((Exception)ex);
                            io_resultData.Result = DtResultType.Error;
                            if (ex is CDtItemLockedException)
                            {
                                io_resultData.ErrorType = DtResultErrorType.SystemError;
                                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData((Exception)ex, CDtCabinetHelper.GetMessageId_MG_FLV_0099_OR_MG_THR_0004((IDtViewItemInfo)this.Cabinet), new object[1]
                                {
                                    (object) CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode)
                                });
                            }
                            else
                                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData((Exception)ex, "MG_FLV_0019", new object[1]
                                {
                                    (object) CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode)
                                });
                            return DtResultLoopType.Break;
                        }
                        catch (CDtArgumentException ex)
                        {
                            // An argument error from Upload ends the whole operation with
                            // MG_FLV_0055 instead of trying another name.
                            CDtDefines.Logger.LogErrorException((Exception)ex);
                            io_resultData.Result = DtResultType.Error;
                            io_resultData.ErrorType = DtResultErrorType.SystemError;
                            io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData((Exception)ex, "MG_FLV_0055", new object[1]
                            {
                                (object) CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode)
                            });
                            return DtResultLoopType.Break;
                        }
                        catch (DMS.CDtDiskFullException ex)
                        {
                            // A full disk is reported with MG_FLV_0166 and stops the loop, since
                            // further numbered names would fail the same way.
                            CDtDefines.Logger.LogErrorException((Exception)ex);
                            io_resultData.Result = DtResultType.Error;
                            io_resultData.ErrorType = DtResultErrorType.SystemError;
                            io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData((Exception)ex, "MG_FLV_0166", new object[1]
                            {
                                (object) CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode)
                            });
                            return DtResultLoopType.Break;
                        }
                        // Reached only if Upload returned normally. Assigning io_destItem lets the
                        // caller work with the renamed location.
                        isUploaded = true;
                        io_destItem = noOverwriteDestItem;
                    }
                    catch (CDtDuplicatedException ex)
                    {
                        // This catch takes duplicates raised by the probe above and by Upload
                        // itself.
                        ++generationNumber;
                    }
                }
                while (!isUploaded);
            }
            else
            {
                // Overwrite in place. A check-in-managed destination is checked out first, and any
                // non-success result from DoCheckOut is copied into io_resultData and ends with
                // Break.
                if (this.Cabinet.CheckinManagement)
                {
                    io_resultData.SetResultData(this.DoCheckOut(io_destItem));
                    if (!DtResultType.Success.Equals((object)io_resultData.Result))
                        return DtResultLoopType.Break;
                }
                try
                {
                    // CancelPreview is invoked through the agent at Normal priority with the
                    // destination location, before Upload replaces that item.
                    this.LogicViewModel.Agent.Invoke(DispatcherPriority.Normal, (Delegate)new CancelPreviewIsSameItemDelegate(this.CancelPreview), (object)io_destItem.Location);
                    // Unlike the numbered-name upload, this call passes true as the third argument
                    // and does not touch io_checkInCompleted.
                    this.Cabinet.Upload(i_downLoadFileFullPath, io_destItem, true, false, i_updateFileItemProperties, true, this.LogicViewModel, false, (string)null);
                }
                catch (CDtAccessDeniedException ex)
                {
                    CDtDefines.Logger.LogErrorException((Exception)ex);
                    io_resultData.Result = DtResultType.Error;
                    if (ex is CDtItemLockedException)
                    {
                        io_resultData.ErrorType = DtResultErrorType.SystemError;
                        io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData((Exception)ex, CDtCabinetHelper.GetMessageId_MG_FLV_0099_OR_MG_THR_0004((IDtViewItemInfo)this.Cabinet), new object[1]
                        {
                            (object) CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode)
                        });
                    }
                    else
                        io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData((Exception)ex, "MG_FLV_0019", new object[1]
                        {
                            (object) CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode)
                        });
                    return DtResultLoopType.Break;
                }
                catch (DMS.CDtDiskFullException ex)
                {
                    CDtDefines.Logger.LogErrorException((Exception)ex);
                    io_resultData.Result = DtResultType.Error;
                    io_resultData.ErrorType = DtResultErrorType.SystemError;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData((Exception)ex, "MG_FLV_0166", new object[1]
                    {
                        (object) CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode)
                    });
                    return DtResultLoopType.Break;
                }
            }
            // Both the renamed and the in-place branches end here after a successful upload.
            return DtResultLoopType.Proceed;
        }

        /// <summary>
        /// Returns a FileInfo for i_convertFileName only when i_iweFileName passes IsIwe, and null
        /// for every other name.
        /// </summary>
        private static FileInfo getIweConvertFileInfo(
          string i_iweFileName,
          string i_convertFileName)
        {
            FileInfo fileInfo = (FileInfo)null;
            if (CDtBrowserCheckUtility.IsIwe(i_iweFileName))
                fileInfo = new FileInfo(i_convertFileName);
            return fileInfo;
        }

        /// <summary>
        /// Acts only for a Move; a copy gets back a fresh result with nothing locked. A
        /// direct-reference source is locked through a new lock manager, and executeItemLock may
        /// throw CDtPdfLockedException and null the ref. A check-in-managed, non-direct source
        /// whose path passes IsIwe is checked out instead, and that checkout result is returned.
        /// </summary>
        private CDtResultData lockItem(
          ref CIwLockManagerImpl i_lockManager,
          CDtCopyItemData i_copyItemData,
          CDtItem i_sourceItem,
          CDtItem i_destItem,
          ref bool io_checkoutFlg)
        {
            CDtResultData cdtResultData = new CDtResultData();
            if (DragDropEffects.Move.Equals((object)this.ClipboardData.ClipboardMode))
            {
                if (this.m_pasteSourceCabinet != null && this.m_pasteSourceCabinet.FileDirectReference)
                {
                    // The lock manager is built on the local URI form of the copy item's path. The
                    // lock file itself is created against the source cabinet's direct reference
                    // path.
                    i_lockManager = new CIwLockManagerImpl(CDtBrowserPathUtility.GetLocalUriString(i_copyItemData.FilePath));
                    if (i_lockManager != null)
                        this.executeItemLock(ref i_lockManager, this.m_pasteSourceCabinet.GetDirectReferencePath(i_sourceItem), i_destItem);
                }
                if (this.m_pasteSourceCabinet != null && !this.m_pasteSourceCabinet.FileDirectReference && this.m_pasteSourceCabinet.CheckinManagement && CDtBrowserCheckUtility.IsIwe(i_copyItemData.FilePath))
                {
                    CDtItem fileItem = CDtCommonDataUtility.CreateFileItem(i_copyItemData.FilePath);
                    CDtFileItem sourceFileItem = this.m_pasteSourceCabinet.GetItem((IList<CDtItemProperty>)null, (CDtThumbnailsRequest)null, fileItem) as CDtFileItem;
                    // The checkout state is read before DoCheckOutSource. io_checkoutFlg is set
                    // only for a checkout made here, so unLockItem never undoes one the user
                    // already held.
                    bool isMyCheckoutFile = sourceFileItem.IsMyCheckoutFile;
                    cdtResultData.SetResultData(this.DoCheckOutSource(sourceFileItem));
                    if (!isMyCheckoutFile && DtResultType.Success.Equals((object)cdtResultData.Result))
                        io_checkoutFlg = true;
                }
            }
            return cdtResultData;
        }

        /// <summary>
        /// Releases what lockItem acquired. With a lock manager it unlocks, logging any failure
        /// instead of throwing, and always disposes. Without one, it undoes the checkout only if
        /// lockItem made it and the source is still checked out by the current user.
        /// </summary>
        private void unLockItem(
          CIwLockManagerImpl i_lockManager,
          string i_filePath,
          bool i_checkoutFlg)
        {
            if (i_lockManager != null)
            {
                try
                {
                    i_lockManager.Unlock();
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                // Dispose runs even when Unlock failed, because the exception is logged and
                // swallowed above.
                i_lockManager.Dispose();
                i_lockManager = (CIwLockManagerImpl)null;
            }
            else
            {
                CDtItem fileItem = CDtCommonDataUtility.CreateFileItem(i_filePath);
                if (i_checkoutFlg && fileItem != null)
                {
                    try
                    {
                        // A source that can no longer be found is ignored, so there is nothing
                        // left to undo.
                        if ((this.m_pasteSourceCabinet.GetItem((IList<CDtItemProperty>)null, (CDtThumbnailsRequest)null, fileItem) as CDtFileItem).IsMyCheckoutFile)
                            this.m_pasteSourceCabinet.UndoCheckOut(fileItem);
                    }
                    catch (CDtItemNotFoundException ex)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Creates the lock file for the move source. On CIwItemLockedException it reads the lock
        /// holder's details, builds an error result, disposes the lock manager, clears the caller's
        /// reference and throws CDtPdfLockedException carrying that result. If the lock turns out
        /// to be free, it may take the lock and return normally.
        /// </summary>
        private void executeItemLock(
          ref CIwLockManagerImpl i_lockManager,
          string i_sourceFilePath,
          CDtItem i_destItem)
        {
            try
            {
                CDtLockFileCommon.CreateLockFile(this.m_pasteSourceCabinet, i_lockManager, i_destItem, i_sourceFilePath);
            }
            catch (CIwItemLockedException ex)
            {
                CDtResultData element = new CDtResultData();
                if (i_lockManager != null)
                {
                    string userName = string.Empty;
                    string machineName = string.Empty;
                    CDtMessageData cdtMessageData = (CDtMessageData)null;
                    // Up to 10 reads of the lock info. The loop stops early once
                    // GetMoveLockMessage returns a message or a user name is read. Generic
                    // failures wait 100 ms each, so at most about one second is spent waiting.
                    for (int index = 0; index < 10; ++index)
                    {
                        try
                        {
                            CIwLockInfoData lockInfo = i_lockManager.ReadLockInfo();
                            cdtMessageData = CDtBrowserUtility.GetMoveLockMessage(lockInfo, CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                            // User and machine names are extracted only when no ready-made message
                            // exists; they fill MG_FLV_0249 below.
                            if (cdtMessageData == null)
                            {
                                userName = CDtLockFileCommon.GetUserName(lockInfo);
                                machineName = CDtLockFileCommon.GetMachineName(lockInfo);
                            }
                            if (!string.IsNullOrEmpty(userName) || cdtMessageData != null)
                                break;
                        }
                        catch (CIwItemNotFoundException ex2)
                        {
                            // The lock info is gone, so the holder has released the lock. Taking
                            // the lock here ends the method without an error. Sharing-capable
                            // cabinets use the default Lock, the others Lock(DtLockMode.None).
                            try
                            {
                                if (this.m_pasteSourceCabinet.AcceptLocationSharing)
                                    i_lockManager.Lock();
                                else
                                    i_lockManager.Lock(DtLockMode.None);
                                return;
                            }
                            catch
                            {
                            }
                            // If taking the lock fails too, the result falls back to MG_FLV_0099
                            // and the retries stop.
                            CDtDefines.Logger.LogComment(15U, "CIwItemNotFoundException at {0}", new object[1]
                            {
                (object) (this.GetType().Name + "." + CIwLogger.GetMethodName("executeItemLock"))
                            });
                            cdtMessageData = CDtMessageDataCommon.CreateBrowserMessageData((Exception)ex, "MG_FLV_0099", new object[1]
                            {
                  (object) CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode)
                            });
                            break;
                        }
                        catch (UnauthorizedAccessException ex2)
                        {
                            // Access denial is not retried and does not become
                            // CDtPdfLockedException. The lock manager is disposed and cleared, and
                            // the original exception is rethrown to the caller.
                            CDtDefines.Logger.LogComment(15U, "UnauthorizedAccessException at {0}", new object[1]
                            {
                (object) (this.GetType().Name + "." + CIwLogger.GetMethodName("executeItemLock"))
                            });
                            i_lockManager.Dispose();
                            i_lockManager = (CIwLockManagerImpl)null;
                            throw;
                        }
                        catch (Exception ex2)
                        {
                            Thread.Sleep(100);
                            CDtDefines.Logger.LogComment(15U, "Exception at {0}", new object[1]
                            {
                (object) (this.GetType().Name + "." + CIwLogger.GetMethodName("executeItemLock"))
                            });
                        }
                    }
                    // A message from GetMoveLockMessage or from the not-found fallback takes
                    // priority. Otherwise MG_FLV_0249 is built from user name, return code and
                    // machine name, and the names stay empty if all 10 attempts failed.
                    element.Result = DtResultType.Error;
                    element.ErrorType = DtResultErrorType.SystemError;
                    if (cdtMessageData != null)
                        element.ErrorMessageData = cdtMessageData;
                    else
                        element.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData((Exception)ex, "MG_FLV_0249", new object[3]
                        {
                          (object) userName,
                          (object) CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode),
                          (object) machineName
                        });
                }
                else
                {
                    // Without a lock manager no holder details can be read, so the generic locked
                    // message MG_FLV_0099 is used.
                    element.Result = DtResultType.Error;
                    element.ErrorType = DtResultErrorType.SystemError;
                    element.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData((Exception)ex, "MG_FLV_0099", new object[1]
                    {
                        (object) CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode)
                    });
                }
                i_lockManager.Dispose();
                i_lockManager = (CIwLockManagerImpl)null;
                // The caller's ref is null by now, so a later unLockItem given it takes its
                // checkout branch rather than unlocking.
                throw new CDtPdfLockedException((string)null, (Exception)null, (string)null, 0, element);
            }
        }

        /// <summary>
        /// destFolderExists marks that the destination folder exists, whether newly created or an accepted
        /// duplicate. If it stays false, the finally block records that not every item was pasted.
        /// </summary>
        private DtResultLoopType createFolder(
          CDtCopyItemData i_copyItemData,
          int i_hierarchical,
          CDtResultData io_resultData,
          ref bool io_folderOverwriteConfirmDialogYesFlag)
        {
            // Creates the destination folder for one copy entry at depth i_hierarchical. It
            // reports progress and resolves a duplicate through a type check, the overwrite
            // confirm and optional renaming. It then copies extension properties and logs the
            // transfer. The finally block refreshes the view for top-level entries and records
            // failure otherwise.
            bool destFolderExists = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("createFolder"), "OuterPasteFolderName = {0}", new object[1]
                {
            (object) i_copyItemData.FilePath
                });
                // GetDestItem may return null, in which case no progress is reported.
                CDtItem destFolderItem = this.GetDestItem(i_copyItemData.FilePath, i_hierarchical, DtItemType.FOLDER);
                if (destFolderItem != null)
                    this.Worker.ReportProgress(0, (object)Path.GetFileName(destFolderItem.Location));
                try
                {
                    this.Cabinet.CreateFolder(destFolderItem);
                }
                catch (CDtDuplicatedException ex)
                {
                    CDtDefines.Logger.LogErrorException((Exception)ex);
                    // A same-named item of a different type is skipped for this entry. destFolderExists stays
                    // false, so the paste counts as not fully successful.
                    if (!this.IsSameFileType(destFolderItem, this.ProgressDialog))
                        return DtResultLoopType.Skip;
                    // The answer is written back through io_folderOverwriteConfirmDialogYesFlag so
                    // it reaches the caller. Break marks the operation Cancel, and Skip leaves
                    // io_resultData unchanged.
                    DtResultLoopType resultLoopType = this.FolderOverwriteConfirm(destFolderItem, ref io_folderOverwriteConfirmDialogYesFlag);
                    if (!DtResultLoopType.Proceed.Equals((object)resultLoopType))
                    {
                        if (DtResultLoopType.Break.Equals((object)resultLoopType))
                            io_resultData.Result = DtResultType.Cancel;
                        return resultLoopType;
                    }
                    // With the checkbox checked, a numbered sibling folder is created. Otherwise
                    // the existing folder is reused and the contents are merged into it.
                    if (this.IsCheckedFolderOverwriteConfirmDialog)
                        destFolderItem = this.createFolderNoOverwrite(destFolderItem, this.ClipboardData.ClipboardMode);
                }
                destFolderExists = true;
                try
                {
                    // Extension properties are copied only when the folder property sets match or
                    // the system setting requests copying. The source values come from the paste
                    // source cabinet, and an empty or null update list writes nothing.
                    if (this.m_isSameFolderExtensionProperties || CDtUserSettings.SystemSettingXmlDocument.IsExtensionPropertyCopyType)
                    {
                        CDtItem folderItem = CDtCommonDataUtility.CreateFolderItem(i_copyItemData.FilePath);
                        IList<CDtItemProperty> propertiesCopyForOverWrite = CDtCopyMoveCommon.GetUpdateExtensionProperties(this.Cabinet, this.m_pasteSourceCabinet.GetItem(this.m_pasteSourceCabinet.ExtensionProperties, (CDtThumbnailsRequest)null, folderItem).ExtendProperties, this.m_copyTargetFolderExtensionProperties, this.m_nonCopyTargetDestCabinetFolderExtensionProperties, CDtUserSettings.SystemSettingXmlDocument.IsExtensionPropertyCopyType);
                        if (propertiesCopyForOverWrite != null && propertiesCopyForOverWrite.Count > 0)
                            this.Cabinet.UpdateItemProperties(destFolderItem, propertiesCopyForOverWrite, this.LogicViewModel);
                    }
                }
                catch (CDtAccessDeniedException ex)
                {
                    // destFolderExists is already true here, so the finally block still refreshes
                    // the view. The Error result survives because the refresh result is merged
                    // only on Success.
                    CDtDefines.Logger.LogErrorException((Exception)ex);
                    io_resultData.Result = DtResultType.Error;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData((Exception)ex, "MG_FLV_0010", new object[1]
                    {
                        (object) CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode)
                    });
                    return DtResultLoopType.Break;
                }
                // Writes a line such as "FileOuterPaste:Move <source> -> <dest> at
                // <Class>.createFolder", where the destination is the renamed folder when one was
                // created.
                string operationName = string.Empty;
                string methodName = CIwLogger.GetMethodName("createFolder");
                string format = "FileOuterPaste:{0} {1} -> {2} at {3}";
                object[] objArray = new object[4];
                operationName = "Copy";
                if (DragDropEffects.Move.Equals((object)this.ClipboardData.ClipboardMode))
                    operationName = "Move";
                objArray[0] = (object)operationName;
                objArray[1] = (object)i_copyItemData.FilePath;
                objArray[2] = (object)destFolderItem.Location;
                objArray[3] = (object)(this.GetType().Name + "." + methodName);
                CDtDefines.Logger.LogComment(15U, format, objArray);
                return DtResultLoopType.Proceed;
            }
            finally
            {
                if (destFolderExists)
                {
                    // Only top-level entries (i_hierarchical 0) refresh the view list. Its
                    // destination item is fetched again through GetDestItem, and that result
                    // replaces io_resultData only when the result so far is Success.
                    if (i_hierarchical == 0)
                    {
                        CDtResultData updateResultData = this.UpdateViewItemInfoList(this.GetDestItem(i_copyItemData.FilePath, i_hierarchical, DtItemType.FOLDER), this.ThumbnailsRequest, i_copyItemData);
                        if (DtResultType.Success.Equals((object)io_resultData.Result))
                            io_resultData.SetResultData(updateResultData);
                    }
                }
                else
                    this.m_outerPasteAllFileFolderSucceed = false;
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("createFolder"), "OuterPasteFolderName = {0}", new object[1]
                {
          (object) i_copyItemData.FilePath
                });
            }
        }

        /// <summary>
        /// Finds the first free numbered name next to destItem, creates that folder, and records
        /// original to new location in NoOverwriteFolderPathConvertTable. A move names folders "X
        /// (2)", "X (3)" and so on. A copy uses "X L" for number 1, then "X L (2)", where L is the
        /// GL_FLV_0013_0002 resource text.
        /// </summary>
        protected CDtItem createFolderNoOverwrite(
          CDtItem destItem,
          DragDropEffects i_clipboardMode)
        {
            uint generationNumber;
            if (DragDropEffects.Move.Equals((object)i_clipboardMode))
                generationNumber = 2U;
            else
                generationNumber = 1U;
            bool isCreated = false;
            do
            {
                try
                {
                    CDtItem cdtItem;
                    if (DragDropEffects.Move.Equals((object)i_clipboardMode))
                    {
                        cdtItem = CDtCommonDataUtility.CreateItem(string.Format((IFormatProvider)Thread.CurrentThread.CurrentCulture, "{0} ({1})", (object)destItem.Location, (object)generationNumber), DtItemType.FOLDER);
                    }
                    else
                    {
                        string format = "{0} {1} ({2})";
                        // For number 1 the format omits the "(n)" suffix, so the resource text is
                        // appended without a number.
                        if (generationNumber < 2U)
                            format = "{0} {1}";
                        cdtItem = CDtCommonDataUtility.CreateItem(string.Format((IFormatProvider)Thread.CurrentThread.CurrentCulture, format, (object)destItem.Location, (object)(this.LogicViewModel.Agent.FindResource((object)"GL_FLV_0013_0002") as string), (object)generationNumber), DtItemType.FOLDER);
                    }
                    try
                    {
                        // Same probe as in uploadDuplicated. Not-found means free, and a found
                        // item blocks only on direct-reference or check-in-managed cabinets or
                        // when its type matches.
                        CDtItem createItem = CDtCommonDataUtility.CreateItem(cdtItem.Location);
                        CDtItem itemForThumb = this.Cabinet.GetItem((IList<CDtItemProperty>)null, (CDtThumbnailsRequest)null, createItem);
                        if (this.Cabinet.FileDirectReference || this.Cabinet.CheckinManagement || itemForThumb.FileType.Equals((object)destItem.FileType))
                            throw CDtDuplicatedException.NewInstance("The item exists.", cdtItem.Location, (Exception)null);
                    }
                    catch (CDtItemNotFoundException ex)
                    {
                    }
                    // CreateFolder can also throw CDtDuplicatedException, which sends the loop on
                    // to the next number. The table entry is recorded only after creation
                    // succeeded.
                    this.Cabinet.CreateFolder(cdtItem);
                    this.NoOverwriteFolderPathConvertTable.Add(destItem.Location, cdtItem.Location);
                    isCreated = true;
                    destItem = cdtItem;
                }
                catch (CDtDuplicatedException ex)
                {
                    ++generationNumber;
                }
            }
            while (!isCreated);
            return destItem;
        }

        /// <summary>
        /// Keeps, in their original order, those entries whose path is found in
        /// m_copySourceFileFloderItems. Each match is removed from that tree, so a repeated path is
        /// kept only as many times as the tree holds it.
        /// </summary>
        private List<CDtCopyItemData> checkCopySourceFileFolderList(
          List<CDtCopyItemData> i_checkItemList)
        {
            List<CDtCopyItemData> cdtCopyItemDataList = new List<CDtCopyItemData>();
            foreach (CDtCopyItemData i_checkItem in i_checkItemList)
            {
                if (this.isContainsCopyData(i_checkItem.FilePath, this.m_copySourceFileFloderItems))
                    cdtCopyItemDataList.Add(i_checkItem);
            }
            return cdtCopyItemDataList;
        }

        /// <summary>
        /// Depth-first search. It checks this node's ItemList first, then recurses into each
        /// FolderDataList entry and stops at the first hit. Only the first match is removed from
        /// its node.
        /// </summary>
        private bool isContainsCopyData(
          string i_checkFilePath,
          CDtListItemData i_listItemData)
        {
            bool isFound = false;
            if (i_listItemData.ItemList.Contains(i_checkFilePath))
            {
                i_listItemData.RemoveItem(i_checkFilePath);
                isFound = true;
            }
            else
            {
                foreach (CDtListItemData folderData in i_listItemData.FolderDataList)
                {
                    if (this.isContainsCopyData(i_checkFilePath, folderData))
                    {
                        isFound = true;
                        break;
                    }
                }
            }
            return isFound;
        }
    }
}
