/*
 * Static helpers for the save and save-as flow, in five groups. Before a save, checkSaveFormat
 * asks the user, through message boxes, whether the document can go into the chosen format or must
 * be converted or cancelled. CheckReadOnly and CheckUpdatedByOtherUser decide whether a background
 * save may go on. SetSaveAsDialogResult builds the file-type filter and shows the dialog that fits
 * the save destination. ShowMessageSaveException and the two unexpected-exception handlers turn
 * failures into messages, rethrows or a Failure result, and reflectSaveReseult folds the outcome
 * into a flag value. The helpers share state through CDtSaveArgs: Result and Exception are written
 * during background work and read afterwards, and messages shown from that work are marshalled to
 * the saving dialog's dispatcher.
 */
using Selnevel.elroVo.DocumentModel.PDFModel;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.CommonUI.PdfSettingDialog;
using Selnevel.elroVo.CommonUI.SettingDialog;
using Selnevel.elroVo.CommonUI.Style;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.CommonProcessor;
using Selnevel.elroVo.Editor.Integrate.CommonUI;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog.CommonFileDialog;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Configuration;
using Selnevel.elroVo.Editor.Integrate.Editor.DMS;
using Selnevel.elroVo.Editor.Integrate.Editor.Exceptions;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor
{
    /// <summary>
    /// 保存系処理 共通処理 静的クラスです。
    /// </summary>
    internal static class CDtSaveExecutorHelper
    {



        /// <summary>
        /// Branches first on the target extension, then on page count, password and iWB-only
        /// information. Every branch assigns ret, and the zero-page helper either returns IWB or
        /// Cancel or throws, so the initial None is never returned. Example: target "a.pdf", 3
        /// pages, iWB-only info present, suppression off, no earlier save after the prompt, no
        /// password: MG_ITE_0008 is shown, and OK gives SameFormat and sets the ref flag.
        /// </summary>
        internal static DtCheckSaveFormatResult checkSaveFormat(string saveFilePath, CDtDocumentViewModel i_DocumentViewModel, CDtSaveManager saveManager, ref bool o_calledShowMsgPdfSaveHasIwbInfo, bool savedAfterShowMsgPdfSaveHasIwbInfo, bool isEnding )
        {
            var ret = DtCheckSaveFormatResult.None;
            if (saveFilePath.IsMatchExtension(".pdf"))
            {
                // A PDF target with no pages cannot be written as it stands, so the user chooses
                // between converting to IWB and cancelling.
                if (i_DocumentViewModel.PageCount == 0)
                {
                    // iWBに変換してから保存

                    ret = showMessagePdfSaveZeroPageDocument();
                }
                else
                {
                    // Whether the iWB-information warning is needed depends on the system setting,
                    // the manager's iWB-only information and the two repeat-control flags.
                    if (needShowMessagePdfSaveHasIwbInfo(saveManager, savedAfterShowMsgPdfSaveHasIwbInfo, isEnding))
                    {
                        // Password-protected documents get a different confirmation message from
                        // unprotected ones; the outcome mapping is the same.
                        if (i_DocumentViewModel.HasPassword)
                        {
                            if (showMessagePdfSaveHasInfoOfOnlyIwbScopeAndPdfInfo())
                            {
                                // iWB情報は削除して保存
                                ret = DtCheckSaveFormatResult.SameFormat;
                                // The ref flag is only ever set to true here and below, never
                                // cleared, so a caller's earlier true value survives a Cancel or a
                                // silent SameFormat.
                                o_calledShowMsgPdfSaveHasIwbInfo = true;
                            }
                            else
                            {
                                // キャンセル
                                ret = DtCheckSaveFormatResult.Cancel;
                            }
                        }
                        else
                        {
                            if (showMessagePdfSaveHasIwbInfo())
                            {
                                // iWB情報は削除して保存
                                ret = DtCheckSaveFormatResult.SameFormat;
                                o_calledShowMsgPdfSaveHasIwbInfo = true;
                            }
                            else
                            {
                                // キャンセル
                                ret = DtCheckSaveFormatResult.Cancel;
                            }
                        }
                    }
                    else
                    {
                        // iWB情報は削除して保存
                        ret = DtCheckSaveFormatResult.SameFormat;
                    }
                }
            }
            else
            {
                // The target is not PDF, so what matters is whether the document currently open
                // came from a PDF whose PDF-only information would be lost.
                if (i_DocumentViewModel.DocumentFilePath.IsMatchExtension(".pdf"))
                {
                    if (i_DocumentViewModel.HasPassword)
                    {
                        // Picks between two messages depending on whether the document also
                        // carries iWB-only information.
                        if (saveManager.HasInfoOfOnlyIwbScope)
                        {
                            if (showMessageIwbSaveHasOnlyPdfInfoAndIwbInfo())
                            {
                                // PDF情報は削除して保存
                                ret = DtCheckSaveFormatResult.SameFormat;
                            }
                            else
                            {
                                // キャンセル
                                ret = DtCheckSaveFormatResult.Cancel;
                            }
                        }
                        else
                        {
                            if (showMessageIwbSaveHasOnlyPdfInfo())
                            {
                                // PDF情報は削除して保存
                                ret = DtCheckSaveFormatResult.SameFormat;
                            }
                            else
                            {
                                // キャンセル
                                ret = DtCheckSaveFormatResult.Cancel;
                            }
                        }
                    }
                    else
                    {
                        // PDF情報は削除して保存
                        ret = DtCheckSaveFormatResult.SameFormat;
                    }
                }
                else
                {
                    // PDF情報は削除して保存
                    ret = DtCheckSaveFormatResult.SameFormat;
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns true only when all three hold: the system setting does not suppress the message,
        /// the manager holds iWB-only information, and either no save has happened since the prompt
        /// was last accepted or the application is ending. Example: not suppressed, info present,
        /// savedAfter true, isEnding false gives false.
        /// </summary>
        private static bool needShowMessagePdfSaveHasIwbInfo(CDtSaveManager saveManager, bool savedAfterShowMsgPdfSaveHasIwbInfo, bool isEnding)
        {
            bool ret = false;
            // The global setting overrides everything: when it is set, no combination of the other
            // inputs shows the message.
            if (!CDtSystemSettingsManager.IsIgnoreMsgPdfHasInfoOfOnlyIwbScope)
            {
                if (saveManager.HasInfoOfOnlyIwbScope)
                {
                    if (!savedAfterShowMsgPdfSaveHasIwbInfo)
                    {
                        // 保存後でない時は表示
                        ret = true;
                    }
                    else if (isEnding)
                    {
                        // 保存後でも終了時は表示する
                        ret = true;
                    }
                    else
                    {
                        // 保存後で終了時以外は表示しない
                        ret = false;
                    }
                }
                else
                {
                    ret = false;
                }
            }
            else
            {
                // 表示抑制
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Returns true (go on closing) unless the setting allows the message, the path is a PDF,
        /// iWB-only information exists and the user answers anything but OK. Unlike
        /// needShowMessagePdfSaveHasIwbInfo, it ignores whether a save already happened after the
        /// prompt.
        /// </summary>
        internal static bool CheckPdfHasInfoOfOnlyIwbScopeForClose(string saveFilePath, CDtSaveManager saveManager)
        {
            var ret = true;
            if (!CDtSystemSettingsManager.IsIgnoreMsgPdfHasInfoOfOnlyIwbScope && saveFilePath.IsMatchExtension(".pdf") && saveManager.HasInfoOfOnlyIwbScope)
            {
                // Mouse.OverrideCursor is saved and cleared so the message box does not show a
                // busy cursor, then restored afterwards.
                var oldCursor = Mouse.OverrideCursor;
                Mouse.OverrideCursor = null;
                //「閉じる」はOKボタン
                var result = CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), CDtConstMessageID.MG_ITE_0159);
                Mouse.OverrideCursor = oldCursor;
                // Any answer other than OK, including closing the box, counts as declining to
                // close.
                if (result != DtMessageResult.OK)
                {
                    ret = false;
                }
            }

            return ret;
        }
        /// <summary>
        /// Maps the two custom buttons of MG_ITE_0132 to IWB and Cancel; any other result throws
        /// InvalidOperationException, so callers only ever receive those two values.
        /// </summary>
        internal static DtCheckSaveFormatResult showMessagePdfSaveZeroPageDocument()
        {
            DtCheckSaveFormatResult ret = DtCheckSaveFormatResult.None;
            var result = CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), CDtConstMessageID.MG_ITE_0132);
            switch (result)
            {
                case DtMessageResult.Custom1://IWBに変換して保存する
                    ret = DtCheckSaveFormatResult.IWB;
                    break;
                case DtMessageResult.Custom2://キャンセル
                    ret = DtCheckSaveFormatResult.Cancel;
                    break;
                default:
                    throw new InvalidOperationException("Invalid");
            }
            return ret;
        }

        /// <summary>
        /// This and the three confirmation helpers below return true only for OK; every other
        /// message result gives false. This one is the PDF-target warning for documents without a
        /// password.
        /// </summary>
        internal static bool showMessagePdfSaveHasIwbInfo()
        {
            bool ret = false;
            var result = CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), CDtConstMessageID.MG_ITE_0008);
            if (result == DtMessageResult.OK)
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// PDF-target warning used in checkSaveFormat when the document has a password.
        /// </summary>
        internal static bool showMessagePdfSaveHasInfoOfOnlyIwbScopeAndPdfInfo()
        {
            bool ret = false;
            var result = CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), CDtConstMessageID.MG_ITE_0123);
            if (result == DtMessageResult.OK)
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Non-PDF target from a password-protected PDF source that has no iWB-only information.
        /// </summary>
        internal static bool showMessageIwbSaveHasOnlyPdfInfo()
        {
            bool ret = false;
            var result = CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), CDtConstMessageID.MG_ITE_0130);
            if (result == DtMessageResult.OK)
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Non-PDF target from a password-protected PDF source that also has iWB-only information.
        /// </summary>
        internal static bool showMessageIwbSaveHasOnlyPdfInfoAndIwbInfo()
        {
            bool ret = false;
            var result = CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), CDtConstMessageID.MG_ITE_0131);
            if (result == DtMessageResult.OK)
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Two-stage comparison: an exact String.Equals first, then, only if that fails and both
        /// paths are non-empty, a comparison of the forms returned by CDtUtility.GetNormalizedPath.
        /// Two empty strings match in the first stage.
        /// </summary>
        internal static bool IsSameFilePathSaveAs(string filePathA, string filePathB)
        {
            bool ret = false;
            // 拡張子は等しいため、パス全体の比較を実施

            // 大文字小文字は区別しないため、単純な文字列比較を実施する
            if (filePathA.Equals(filePathB))
            {
                ret = true;
            }
            else
            {
                // An empty path paired with a non-empty one skips normalisation and stays false.
                if (!(String.IsNullOrEmpty(filePathA) || (String.IsNullOrEmpty(filePathB))))
                {
                    // ネットワークパスの場合 大文字小文字を区別しないパスの比較行う
                    filePathA = CDtUtility.GetNormalizedPath(filePathA);
                    filePathB = CDtUtility.GetNormalizedPath(filePathB);

                    if (filePathA.Equals(filePathB))
                    {
                        ret = true;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns false only when the target file exists and carries the ReadOnly attribute; a
        /// target that does not exist yet counts as writable.
        /// </summary>
        internal static bool CheckReadOnly(CDtSaveArgs saveArgs, CDtCommonStatusViewModel commonStatusViewModel)
        {
            bool continuance = true;
            // 保存先が存在し、読み取り専用の場合は保存不可能なため、処理続行不可として判定
            if (File.Exists(saveArgs.FilePath))
            {
                FileAttributes attr = File.GetAttributes(saveArgs.FilePath);
                // Masks out the ReadOnly bit, so other attributes such as Hidden or Archive do not
                // affect the test.
                var isReadOnly = (attr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
                if (isReadOnly)
                {
                    continuance = false;
                }
            }
            return continuance;
        }

        /// <summary>
        /// Only an overwrite save (not Save As) is checked. The file's current last-write time is
        /// compared with the FileUpdateTime held by the document view model, and any difference
        /// prompts the user on the saving dialog. A non-OK answer marks the save as cancelled and
        /// returns false.
        /// </summary>
        internal static bool CheckUpdatedByOtherUser(bool isSameFile, CDtSaveArgs saveArgs, CDtCommonStatusViewModel commonStatusViewModel)
        {
            bool continuance = true;

            // 名前を付けて保存でない場合のみ、他のユーザーによる更新を判定する
            if (!saveArgs.IsSaveAs)
            {
                // The document's own SaveFilePath is checked, not saveArgs.FilePath.
                var selectedPath = commonStatusViewModel.DocumentViewModel.SaveFilePath;
                if (File.Exists(selectedPath))
                {
                    // DateTime.Equals compares exact ticks, so any change in the recorded write
                    // time, however small, triggers the prompt.
                    if (!File.GetLastWriteTime(selectedPath).Equals(commonStatusViewModel.DocumentViewModel.FileUpdateTime))
                    {
                        // Dispatcher.Invoke runs the lambda synchronously on the dialog's thread,
                        // so the change to the captured continuance is visible when Invoke
                        // returns; the return inside only leaves the lambda.
                        saveArgs.SavingDialog.Dispatcher.Invoke(() =>
                        {
                            {
                                var messageResult = CDtMessageBox.ShowMessageBox(saveArgs.SavingDialog, CDtConstMessageID.MG_ITE_0103, new string[] { string.Empty });
                                if (messageResult != DtMessageResult.OK)
                                {
                                    saveArgs.Result = DtBackgroundWorkerResult.Cancel;
                                    continuance = false;
                                    return;
                                }
                            }
                        });
                    }
                }
            }

            return continuance;
        }

        /// <summary>
        /// Records the exception and sets Fail before anything else, so the caller sees a failure
        /// whichever branch runs. The message is then chosen by exception type in the order tested.
        /// The tests use "is", so a subtype matches the first branch that fits.
        /// </summary>
        internal static void ShowMessageSaveException(CDtSaveArgs saveArgs, Exception exception)
        {
            saveArgs.Exception = exception;
            saveArgs.Result = DtBackgroundWorkerResult.Fail;

            // The disk-space message shows an error code built from the exception's own module ID
            // and return code, not the fixed one used by the other branches.
            if (exception is CDtLackDiskCapacityException)
            {
                CDtLackDiskCapacityException ex = exception as CDtLackDiskCapacityException;
                // 保存先HDD容量不足の場合は専用告知
                saveArgs.SavingDialog.Dispatcher.Invoke( () =>
                {
                    CDtMessageBox.ShowMessageBox(saveArgs.SavingDialog, CDtConstMessageID.MG_ITE_0068, new string[] { CDtMessageBox.FormatErrorCode(ex._ModuleId, ex._ReturnCode) });
                });
            }
            else if (exception is CDtReopenException)
            {
                saveArgs.SavingDialog.Dispatcher.Invoke( () =>
                {
                    CDtMessageBox.ShowMessageBox(saveArgs.SavingDialog, CDtConstMessageID.MG_ITE_0072, new string[] { CDtMessageBox.FormatErrorCode("ITE", 4) });
                });
                saveArgs.Exception = new CDtStatusInconsistentException(CDtConstMessageID.MG_ITE_0072, exception, false);
            }
            else if (exception is System.UnauthorizedAccessException)
            {
                // 保存先が読み取り専用の場合は専用告知
                saveArgs.SavingDialog.Dispatcher.Invoke( () =>
                {
                    CDtMessageBox.ShowMessageBox(saveArgs.SavingDialog, CDtConstMessageID.MG_ITE_0069, new string[] { CDtMessageBox.FormatErrorCode("ITE", 4) });
                });
            }
            else if (exception is CDtFileLockedException)
            {
                // 保存先ファイルパスが書き込み中の場合は専用告知
                saveArgs.SavingDialog.Dispatcher.Invoke( () =>
                {
                    CDtMessageBox.ShowMessageBox(saveArgs.SavingDialog, CDtConstMessageID.MG_ITE_0070, new string[] { CDtMessageBox.FormatErrorCode("ITE", 4) });
                });
            }
            else if (exception is CDtFileReadOnlyException)
            {
                // 読み取り専用ファイルに書き込もうとした場合は専用告知
                saveArgs.SavingDialog.Dispatcher.Invoke( () =>
                {
                    CDtMessageBox.ShowMessageBox(saveArgs.SavingDialog, CDtConstMessageID.MG_ITE_0070, new string[] { CDtMessageBox.FormatErrorCode("ITE", 4) });
                });
            }
            else if (exception is CDtCannotEncryptOperationException)
            {
                // 暗号化禁止の場合は専用告知
                saveArgs.SavingDialog.Dispatcher.Invoke( () =>
                {
                    CDtMessageBox.ShowMessageBox(saveArgs.SavingDialog, CDtConstMessageID.MG_ITE_0161, new string[] { CDtMessageBox.FormatErrorCode("ITE", 4) });
                });
            }
            else
            {
                // それ以外には共通の保存失敗メッセージを表示する
                string messageID = "";
                string errorCode = "";
                // For any other exception, the message depends on whether CDtErrorAnalysis classes
                // it as a memory shortage, a disk shortage or neither; the last shows the generic
                // save-failure message MG_ITE_0025.
                switch (CDtErrorAnalysis.IsNotEnoughMemoryOrHDDException(exception))
                {
                    case DtNotEnoughError.Memory:
                        messageID = CDtConstMessageID.MG_ITE_0071;
                        break;
                    case DtNotEnoughError.HDD:
                        messageID = CDtConstMessageID.MG_ITE_0051;
                        break;
                    default:
                        messageID = CDtConstMessageID.MG_ITE_0025;
                        break;
                }

                // The message ID and error code are computed on the calling thread before Invoke;
                // the lambda only captures the finished strings.
                errorCode = CDtDefines.GetCommonErrorCode(exception, DtErrorCode.SaveError);
                saveArgs.SavingDialog.Dispatcher.Invoke(() =>
                {
                    CDtMessageBox.ShowMessageBox(saveArgs.SavingDialog, messageID, new string[] { errorCode });
                });
            }
        }

        /// <summary>
        /// Throwing the given exception inside try lets the catch clauses sort it by type.
        /// Out-of-memory, restore-impossible and status-inconsistent exceptions are logged and
        /// rethrown for handling further up. Anything else is logged, shown with the generic
        /// message and error code, and swallowed. The general Exception clause must stay last, or
        /// it would catch the three special types.
        /// </summary>
        internal static void UnexpectedExceptionHandle(Exception ex)
        {
            try
            {
                throw ex;
            }
            catch (OutOfMemoryException outOfMemoryEx)
            {
                // 上位階層でメモリ容量不足専用ハンドリング対応するため、再スローする
                CDtDefines.Logger.LogErrorException(outOfMemoryEx);
                throw;
            }
            catch (CDtRestoreImpossibleException restoreImpossibleEx)
            {
                // 上位階層で復元不可専用ハンドリング対応するため、再スローする
                CDtDefines.Logger.LogErrorException(restoreImpossibleEx);
                throw;
            }
            catch (CDtStatusInconsistentException statusException)
            {
                // 上位階層で状態不整合専用ハンドリングを行うため、再スローする
                CDtDefines.Logger.LogErrorException(statusException);
                throw;
            }
            catch (Exception otherEx)
            {
                CDtDefines.Logger.LogErrorException(otherEx);
                // 想定外の場合は汎用メッセージを表示する
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), CDtConstMessageID.MG_ITE_0025, new string[] { CDtErrorAnalysis.GetCommonErrorCode(otherEx, "ITE", 4) });
            }
        }

        /// <summary>
        /// Uses the same type dispatch as UnexpectedExceptionHandle, but shows no message for the
        /// general case. Since the try always throws, the method either rethrows or returns
        /// Failure; the initial Success is never returned.
        /// </summary>
        internal static DtSaveFileResult UnexpectedExceptionHandleForSave(Exception ex)
        {
            DtSaveFileResult ret = DtSaveFileResult.Success;
            try
            {
                throw ex;
            }
            catch (OutOfMemoryException outOfMemoryEx)
            {
                // 上位階層でメモリ容量不足専用ハンドリング対応するため、再スローする
                CDtDefines.Logger.LogErrorException(outOfMemoryEx);
                throw;
            }
            catch (CDtRestoreImpossibleException restoreImpossibleEx)
            {
                // 上位階層で復元不可専用ハンドリング対応するため、再スローする
                CDtDefines.Logger.LogErrorException(restoreImpossibleEx);
                throw;
            }
            catch (CDtStatusInconsistentException statusException)
            {
                // 上位階層で状態不整合専用ハンドリングを行うため、再スローする
                CDtDefines.Logger.LogErrorException(statusException);
                throw;
            }
            catch (Exception otherEx)
            {
                CDtDefines.Logger.LogErrorException(otherEx);
                ret = DtSaveFileResult.Failure;
            }

            return ret;
        }

        /// <summary>
        /// The saving dialog is moved far off-screen rather than hidden (the reason is in the
        /// comment inside). The window that GetCurrentThreadWindow returns is set to Hidden; both
        /// calls run inside Invoke on the dialog's dispatcher thread.
        /// </summary>
        internal static void HideWorkingDialog(Window workingDialog)
        {
            workingDialog.Dispatcher.Invoke(() =>
            {
                // OSのタスクバーにアイコンを表示する対応
                // 保存中ダイアログの非表示時にメイン画面へフォーカスが当たることを防ぐため、
                // -100000をセットすることで見えない位置に移動する
                workingDialog.Left = -100000;
                workingDialog.Top = -100000;
                CDtUIUtility.GetCurrentThreadWindow().Visibility = System.Windows.Visibility.Hidden;
            });
        }

        /// <summary>
        /// Works in two steps: getSaveFileDialogArgs derives the default name, filter, filter index
        /// and encryption flag from the allowed formats and the document; callSaveAsDialog then
        /// shows the dialog for the destination and assigns every out value.
        /// </summary>
        internal static void SetSaveAsDialogResult(DtSelectableSaveAsFileFormat i_selectableFormat, DtSaveDestination i_saveDestination, CDtCommonStatusViewModel i_commonStatusViewModel, Func<string, string> funcGetLocalTempPathEveryWindowAndCreateFolder, out bool? o_showDialogResult, out string o_saveFilePath, out CDtPdfSettingsData o_pdfSettingdata, out CDtLibraryFileData o_libraryFileDataSaveAs, out CDtT4FileProcessor o_t4FileProcessor)
        {
            string fileName = "";
            string extension = "";
            var extensions = new Collection<string>();
            string filterStr = "";
            int filterIndex = 0;
            bool canEncryptOperation = false;

            getSaveFileDialogArgs(i_selectableFormat, out fileName, out extension, out extensions, out filterStr, out filterIndex, out canEncryptOperation, i_commonStatusViewModel.DocumentViewModel);
            callSaveAsDialog(i_saveDestination, i_commonStatusViewModel, fileName, extension, extensions, filterStr, filterIndex, canEncryptOperation, funcGetLocalTempPathEveryWindowAndCreateFolder, out o_showDialogResult, out o_saveFilePath, out o_pdfSettingdata, out o_libraryFileDataSaveAs, out o_t4FileProcessor);
        }

        /// <summary>
        /// Builds the inputs for a save-as dialog: a default file name (generated name plus
        /// extension), a filter string of description/pattern pairs, a 1-based filter index, and
        /// whether encryption is allowed. Example: format All with document "x.pdf" gives extension
        /// ".pdf", name generated+".pdf", and index 0, which becomes 1 so the PDF entry is
        /// selected.
        /// </summary>
        private static void getSaveFileDialogArgs(
            DtSelectableSaveAsFileFormat selectableFormat
            , out string o_fileName
            , out string o_extension
            , out Collection<string> o_extensions
            , out string o_filterStr
            , out int o_filterIndex
            , out bool o_canEncryptOperation
            , CDtDocumentViewModel documentViewModel)
        {
            string documentFilePath = documentViewModel.DocumentFilePath;
            o_extension = Path.GetExtension(documentFilePath);

            o_extensions = new Collection<string>();
            var descriptions = new Collection<string>();
            // FindResource fetches a localised description from application resources, and
            // "|*.iwb" completes one description/pattern filter pair.
            string fileFilterNameLoadIwb = Application.Current.FindResource("GL_ITE_1015_0001") as string + "|*.iwb";
            string fileFilterNameLoadPdf = Application.Current.FindResource("GL_ITE_1015_0002") as string + "|*.pdf";

            //保存時のデフォルトファイル名を作成する
            o_fileName = "";
            var defaultNewFileNameWoExt = CDtDocumentNameCreator.MakeNewFileName(documentViewModel.DocumentModel);
            var encryptOperationState = DtCanEncryptState.CANNOT_ENCRYPT;

            o_filterIndex = 0;
            switch (selectableFormat)
            {
                case DtSelectableSaveAsFileFormat.All:
                    // For All, the open document's extension is kept; when it is empty the default
                    // is ".iwb". Any extension other than ".pdf" selects the second (IWB) filter
                    // entry.
                    if (string.IsNullOrEmpty(o_extension))
                    {
                        o_extension = ".iwb";
                    }
                    o_fileName = defaultNewFileNameWoExt + o_extension;

                    o_extensions.Add(".pdf");
                    descriptions.Add(fileFilterNameLoadPdf);
                    o_extensions.Add(".iwb");
                    descriptions.Add(fileFilterNameLoadIwb);
                    if (o_fileName.IsMatchExtension(".pdf"))
                    {
                        o_filterIndex = 0;
                    }
                    else
                    {
                        o_filterIndex = 1;
                    }
                    break;
                case DtSelectableSaveAsFileFormat.IWB:
                    o_fileName = defaultNewFileNameWoExt + ".iwb";
                    o_extensions.Add(".iwb");
                    descriptions.Add(fileFilterNameLoadIwb);
                    o_filterIndex = 0;
                    break;
                case DtSelectableSaveAsFileFormat.PDF:
                    o_fileName = defaultNewFileNameWoExt + ".pdf";
                    o_extensions.Add(".pdf");
                    descriptions.Add(fileFilterNameLoadPdf);
                    o_filterIndex = 0;
                    break;
            }

            o_filterStr = "";
            // Joins the pairs with "|" and no trailing separator, for example "PDF
            // description|*.pdf|IWB description|*.iwb" for All.
            for (int i = 0; i < descriptions.Count; i++)
            {
                o_filterStr += descriptions[i];
                if (i != descriptions.Count - 1)
                {
                    o_filterStr += "|";
                }
            }

            // 0始まりから1始まりのidxに変換
            o_filterIndex = o_filterIndex + 1;

            // CanEncryptOperation is read inside an action run through CDtModelTaskFactory.RunNew
            // on the document model's TaskScheduler, not directly on this thread; the captured
            // local starts as CANNOT_ENCRYPT.
            Action task = () =>
                {
                    encryptOperationState = documentViewModel.DocumentModel.CanEncryptOperation;
                };
            CDtModelTaskFactory.RunNew(documentViewModel.DocumentModel.TaskScheduler, task);

            // Both CAN_ENCRYPT and NO_USER_INFO count as allowing encryption; every other state
            // disallows it.
            o_canEncryptOperation = encryptOperationState == DtCanEncryptState.CAN_ENCRYPT
                                   || encryptOperationState == DtCanEncryptState.NO_USER_INFO;
        }

        /// <summary>
        /// First sets the outputs to "nothing chosen": false, an empty path and null objects. Each
        /// destination then fills what it can. An unknown destination throws
        /// InvalidOperationException.
        /// </summary>
        private static void callSaveAsDialog(DtSaveDestination i_saveDestination, CDtCommonStatusViewModel i_commonStatusViewModel, string i_fileName, string i_extension, Collection<string> i_extensions, string i_filterStr, int i_filterIndex, bool i_canEncryptOperation, Func<string, string> funcGetLocalTempPathEveryWindowAndCreateFolder, out bool? o_showDialogResult, out string o_saveFilePath, out CDtPdfSettingsData o_pdfSettingdata, out CDtLibraryFileData o_libraryFileDataSaveAs, out CDtT4FileProcessor o_t4FileProcessor)
        {
            o_showDialogResult = false;
            o_saveFilePath = "";
            o_libraryFileDataSaveAs = null;
            o_pdfSettingdata = null;
            o_t4FileProcessor = null;

            switch (i_saveDestination)
            {
                case DtSaveDestination.FileSystem:

                    var resultFile = getCommonSaveFileDialogResult(i_commonStatusViewModel.DocumentViewModel, i_extensions, i_filterStr, i_filterIndex, DtDialogType.SaveAs, false, i_fileName, i_canEncryptOperation);

                    // "!= false" also passes a null dialog result, so the outputs are copied both
                    // for true and for null.
                    if (resultFile.Result != false)
                    {
                        o_showDialogResult = resultFile.Result;
                        o_saveFilePath = resultFile.SaveFilePath;
                        o_pdfSettingdata = resultFile.PdfSettingsData;
                    }
                    break;
                case DtSaveDestination.Cabinet:
                    // The cabinet accessor writes the path, library data and PDF settings directly
                    // to the out values.
                    o_showDialogResult = CDtLibraryAccessor.GetCabinetSaveAsFilePath(i_commonStatusViewModel, out o_saveFilePath, out o_libraryFileDataSaveAs, out o_pdfSettingdata, i_filterStr, i_filterIndex, i_extension, i_canEncryptOperation);
                    // A null result is treated like false here, so the path is replaced only after
                    // an explicit true.
                    if (o_showDialogResult ?? false)
                    {
                        // On success the accessor's path is overwritten with the first entry of
                        // the library file's DirectReferencePaths.
                        o_saveFilePath = o_libraryFileDataSaveAs.DirectReferencePaths[0];
                    }
                    break;
                case DtSaveDestination.Therefore:
                    var resultT4 = getT4SaveFileDialogResult(i_commonStatusViewModel.DocumentViewModel.SaveFilePath, i_extensions, i_filterStr, i_filterIndex, DtDialogType.SaveAs, false, i_fileName, i_canEncryptOperation, out o_t4FileProcessor);

                    if (resultT4.Result != false)
                    {
                        o_showDialogResult = resultT4.Result;
                        o_saveFilePath = resultT4.SaveFilePath;
                        o_pdfSettingdata = resultT4.PdfSettingsData;
                    }
                    break;
                // No dialog is shown: the result is true, the target is always a PDF in the
                // temporary folder, and no PDF settings are passed.
                case DtSaveDestination.TempFolder:
                    // ローカル一時フォルダ出力
                    o_showDialogResult = true;

                    // The caller-supplied delegate receives "temp_pdf" and returns the directory;
                    // creating the folder is left to the delegate.
                    var tempDir = funcGetLocalTempPathEveryWindowAndCreateFolder("temp_pdf");
                    var tempFileName = CDtDocumentNameCreator.MakeNewFileName(i_commonStatusViewModel.DocumentViewModel.DocumentModel);
                    // Example: a directory "dir" and a generated name "N" give "dir\N.pdf".
                    o_saveFilePath = Path.Combine(tempDir, tempFileName + ".pdf");
                    o_pdfSettingdata = null;
                    break;
                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// 共通版ファイル保存ダイアログを表示します。
        /// </summary>
        private static CDtSaveSettingsResult getCommonSaveFileDialogResult(
            CDtDocumentViewModel i_DocumentViewModel
            , Collection<string> extensions
            , string filterStr
            , int filterIndex
            , DtDialogType type
            , bool i_canSetExportRangePage
            , string fileName
            , bool canEncryptOperation
            )
        {
            // The dialog title, the SaveAs type, the export range and the ".iwb" default extension
            // are fixed; the filter, the filter index and the encryption flag come from the
            // caller. PDF detail settings start from ConvertToPdfSettingsData(null).
            CDtCommonSaveFileDialog saveDialog = null;
            var result = new CDtSaveSettingsResult();

            try
            {
                CDtCommonSaveFileDialogData commonSaveFileDialogSettings = new CDtCommonSaveFileDialogData();
                commonSaveFileDialogSettings.SaveFilePath = i_DocumentViewModel.SaveFilePath;
                commonSaveFileDialogSettings.Filter = filterStr;
                commonSaveFileDialogSettings.FilterIndex = filterIndex;
                commonSaveFileDialogSettings.DialogType = DtDialogType.SaveAs;
                commonSaveFileDialogSettings.SupportedExportRangeMode = DtOutputRangeMode.DtAll;
                commonSaveFileDialogSettings.CanEncryptOperation = canEncryptOperation;
                commonSaveFileDialogSettings.TitleId = "GL_ITE_1016_0001";
                commonSaveFileDialogSettings.DefaultExt = ".iwb";
                commonSaveFileDialogSettings.AddDetailSettingDataList(CDtPdfSettingXmlUtility.ConvertToPdfSettingsData(null));

                try
                {
                    // Errors while finding the initial folder are logged and ignored, so the
                    // dialog still opens with no InitialDirectory set.
                    var savedFilePath = i_DocumentViewModel.GetWindowsFolderSaveFilePath();
                    // 初期パスが存在しないフォルダ場合は、ダイアログ側で落ちるためここで抑止しておく
                    if (!string.IsNullOrEmpty(savedFilePath))
                    {
                        commonSaveFileDialogSettings.InitialDirectory = Path.GetDirectoryName(savedFilePath);
                    }
                }
                catch (Exception exception)
                {
                    CDtDefines.LogErrorException(exception);
                }

                saveDialog = new CDtCommonSaveFileDialog(commonSaveFileDialogSettings);

                // Sets the default file name after construction, so it takes precedence over
                // whatever the dialog derives from the settings.
                saveDialog.FileName = fileName;

                // 他のダイアログの時は必ず最前面に配置する必要があります
                result.Result = saveDialog.ShowDialog(CDtUIUtility.GetCurrentThreadWindow());
                // A false or null result leaves SaveFilePath and PdfSettingsData unassigned.
                if (result.Result ?? false)
                {
                    result.SaveFilePath = saveDialog.FileName;

                    // PDF settings are returned only when the user opened the detail settings and
                    // the chosen path ends in ".pdf"; otherwise null signals default settings.
                    if (saveDialog.IsExecutedDetailSetting && result.SaveFilePath.IsMatchExtension(".pdf"))
                    {
                        result.PdfSettingsData = saveDialog.PdfSettingData;
                    }
                    else
                    {
                        result.PdfSettingsData = null;
                    }
                }
                return result;
            }
            finally
            {
                // The finally block disposes the dialog on every path, including when ShowDialog
                // throws.
                if (saveDialog != null)
                {
                    saveDialog.Dispose();
                    saveDialog = null;
                }
            }
        }

        /// <summary>
        /// Shows the Therefore save dialog. For a result that is not false, it creates a
        /// CDtT4FileProcessor from the chosen name and uses that processor's FilePath as the save
        /// path. The processor goes back to the caller through the out parameter.
        /// </summary>
        private static CDtSaveSettingsResult getT4SaveFileDialogResult(string i_saveFilePath, Collection<string> extensions, string filterStr, int filterIndex, DtDialogType type, bool i_canSetExportRangePage, string fileName, bool canEncryptOperation, out CDtT4FileProcessor t4FileProcessor)
        {
            var result = new CDtSaveSettingsResult();
            t4FileProcessor = null;

            var saveDialog = new CDtThereforeSaveFileDialog(CDtUIUtility.GetCurrentThreadWindow(), fileName, filterStr, filterIndex, "GL_ITE_1016_0001");
            saveDialog.Settings.CanEncryptOperation = canEncryptOperation;
            var pdfSettingsData = CDtPdfSettingXmlUtility.ConvertToPdfSettingsData(null);
            saveDialog.Settings.AddDetailSettingsDataList(pdfSettingsData);
            result.Result = saveDialog.ShowDialog();
            if (result.Result != false)
            {
                // The processor is created only after the dialog is accepted; on false, the out
                // value stays null.
                t4FileProcessor = new CDtT4FileProcessor(CDtUIUtility.GetCurrentThreadWindow(), saveDialog.Settings.FileName);
                // 保存ファイル名をTランザクションID取得後のフルファイルパスで更新
                result.SaveFilePath = t4FileProcessor.FilePath;

                if (saveDialog.Settings.IsExecutedDetailSetting && result.SaveFilePath.IsMatchExtension(".pdf"))
                {
                    // The "as" cast yields null when the detail settings are not
                    // CDtPdfSettingsData.
                    result.PdfSettingsData = saveDialog.Settings.DetailSettingsData as CDtPdfSettingsData;
                }
                else
                {
                    result.PdfSettingsData = null;
                }
            }

            return result;
        }

        /// <summary>
        /// Turns the background worker's result into DtSaveFileResult flags. Success also copies
        /// the DMS data and file path. Failure may add ExportPathTooLong and FailureUpload, and
        /// SaveAs is OR-ed in for every outcome. Example: a failed Save As with a FilePathTooLong
        /// API error and a failed upload gives Failure|ExportPathTooLong|FailureUpload|SaveAs.
        /// </summary>
        internal static void reflectSaveReseult(CDtSaveResult saveResult, CDtSaveArgs saveArgs, CDtDMSAccessData dmsAccessData,string filePath)
        {
            if (saveArgs.Result == DtBackgroundWorkerResult.Success)
            {
                saveResult.SaveFileResult = DtSaveFileResult.Success;
                saveResult.DMSAccessData = dmsAccessData;
                saveResult.FilePath = filePath;
            }
            else if (saveArgs.Result == DtBackgroundWorkerResult.Cancel)
            {
                saveResult.SaveFileResult = DtSaveFileResult.Cancel;
            }
            else
            {
                saveResult.SaveFileResult = DtSaveFileResult.Failure;
                if (saveArgs.Exception != null)
                {
                    var exType = saveArgs.Exception.GetType();
                    // The exact runtime type is compared, so subtypes of these two exceptions are
                    // not rethrown; the two listed types escape to the caller, including the
                    // wrapped reopen failure set by ShowMessageSaveException.
                    if (exType == typeof(CDtRestoreImpossibleException) || exType == typeof(CDtStatusInconsistentException))
                    {
                        throw saveArgs.Exception;
                    }
                    else if (exType == typeof(CIwAPIException))
                    {
                        var apiEx = (CIwAPIException)saveArgs.Exception;
                        // FilePathTooLong adds ExportPathTooLong to Failure. Other API error
                        // codes stay a plain Failure.
                        if (apiEx.ErrorCode == IwErrorCode.FilePathTooLong)
                        {
                            // 外部ライブラリでファイルパスが実際に255文字を超えていなくても255文字と誤判定する可能性があるため、
                            // あえて種別の文言は書かない。サポートに調査してもらう。
                            saveResult.SaveFileResult |= DtSaveFileResult.ExportPathTooLong;
                        }
                    }
                }
                // The upload-failure flag is checked only on the failure path; a Success or Cancel
                // result never carries it.
                if (saveArgs.FailureUpload)
                {
                    saveResult.SaveFileResult |= DtSaveFileResult.FailureUpload;
                }
            }

            // Set independently of success, cancel or failure, so callers can always tell Save As
            // from an overwrite save.
            if (saveArgs.IsSaveAs)
            {
                saveResult.SaveFileResult |= DtSaveFileResult.SaveAs;
            }
        }
    }
}
