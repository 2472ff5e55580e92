/*
 * Cleans up the DMS state of the previously edited document during a save. If that document's
 * library file data is a different instance from the one in the save arguments, it is finalized,
 * and an error result is reported to the user. For a read-only document, the T4 data is disposed.
 * Any T4 file processor is then released. Every UI-bound step runs synchronously through the
 * saving dialog's Dispatcher.
 */
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Editor.Integrate.CommonProcessor;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.DMS;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor
{
    internal static class CDtPrevEditDMSFileDataFinalizer
    {
        internal static void Finalize(CDtSaveArgs saveArgs, CDtCommonStatusViewModel commonStatusViewModel)
        {
            CDtLibraryFileData libraryFileData = commonStatusViewModel.DocumentViewModel.DMSAccessData?.DMSFileData?.LibraryFileData;
            if (libraryFileData != null)
            {
                // This is a reference comparison, so finalizing is skipped when the save targets
                // the very same library file data instance.
                if (libraryFileData != saveArgs.DMSAccessData?.DMSFileData?.LibraryFileData)
                {
                    CDtResultData finalizeResultData = CDtLibraryAccessor.Finalize(saveArgs.SavingDialog, libraryFileData,
                                        commonStatusViewModel.DocumentViewModel.DMSAccessData.NeedToUpload);

                    // A null result is treated as success, and only an explicit Error result is
                    // logged and shown.
                    if (finalizeResultData != null && finalizeResultData.Result == DtResultType.Error)
                    {
                        CDtDefines.Logger.LogError("Failed cabinetManager.Finalize");

                        // Invoke blocks until the message box, owned by the saving dialog, has
                        // been shown on the dialog's thread.
                        saveArgs.SavingDialog.Dispatcher.Invoke(() =>
                        {
                            CDtMessageBox.ShowMessageBox(saveArgs.SavingDialog, finalizeResultData);
                        });
                    }
                }
            }

            CDtT4FileProcessor t4FileProcessor = commonStatusViewModel.DocumentViewModel.DMSAccessData?.T4FileProcessor;

            if (commonStatusViewModel.ReadOnly)
            {
                CDtDMSFileData dmsFileData = commonStatusViewModel.DocumentViewModel.GetReadOnlyDMSFileData();
                if((dmsFileData != null) && (dmsFileData.T4FileData != null))
                {
                    saveArgs.SavingDialog.Dispatcher.Invoke(() =>
                    {
                        CDtT4Utility.DisposeT4Info(dmsFileData.T4FileData, false);
                    });
                }
            }

            if (t4FileProcessor != null)
            {
                saveArgs.SavingDialog.Dispatcher.Invoke(() =>
                {
                    // Checkout is undone only for editable documents, and the processor is
                    // disposed either way.
                    if (!commonStatusViewModel.ReadOnly)
                    {
                        t4FileProcessor.UndoCheckOut();
                    }

                    t4FileProcessor.Dispose();
                });
            }
        }
    }
}
