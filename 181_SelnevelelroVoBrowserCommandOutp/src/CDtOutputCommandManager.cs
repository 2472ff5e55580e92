/*
 * Decides whether commands for the output window may run, and connects this manager to the
 * business logic before that. InitializeMember stores the logic view model and fills its delegate
 * slots with dialog helpers and with this instance's PDF copy, extract and convert methods. It
 * also sets two delegates through the CDtCategoryImporter type name. CanExecute matches a command
 * parameter's Id against known DtCommandId values and hands the parameter, a typed cast of it, or
 * nothing to a per-command check. It returns null when the parameter is null or its Id matches no
 * branch.
 */
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;

namespace Selnevel.elroVo.Browser.Command.Output
{
    /// <summary>
    /// ブラウザアウトプットウィンドウコマンド要求処理管理クラス
    /// </summary>
    public partial class CDtOutputCommandManager : IDtCommandManager
    {
        #region プロパティ

        /// <summary>
        /// ビジネスロジック処理インターフェース
        /// </summary>
        public CDtLogicViewModel LogicViewModel { get; set; }

        #endregion

        #region メンバ変数

        /// <summary>
        /// ファイルオープンの上限数です。
        /// </summary>
        private readonly int MAX_FILE_OPEN_COUNT = 10;

        #endregion
        #region コンストラクタ

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public CDtOutputCommandManager()
        {
        }
        #endregion

        #region メソッド

        /// <summary>
        /// 各メンバの初期化を行います。
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        public void InitializeMember(CDtLogicViewModel i_logicViewModel)
        {
            // The property is assigned first because the following lines dereference it. A null
            // argument therefore fails with a NullReferenceException at the first delegate
            // assignment, before any delegate is set.
            this.LogicViewModel = i_logicViewModel;

            // Password input, auto check-in and copy-dialog callbacks come from
            // CDtOutputCommandUtility. The logic view model can then show these dialogs through
            // its delegates without referring to the dialog types itself.
            this.LogicViewModel.InputPasswordDelegate = CDtOutputCommandUtility.InputPasswordDialog;
            this.LogicViewModel.ShowAutoCheckInDialogDelegate = CDtOutputCommandUtility.ShowAutoCheckInDialog;
            // The create, show and close copy-dialog delegates are set together, so logic that
            // opens a copy dialog through one of them also finds the other two assigned.
            this.LogicViewModel.CreateCopyDialogDelegate = CDtOutputCommandUtility.CreateCopyDialog;
            this.LogicViewModel.ShowCopyDialogHandleDelegate = CDtOutputCommandUtility.ShowCopyDialogHandle;
            this.LogicViewModel.CloseCopyDialogHandleDelegate = CDtOutputCommandUtility.CloseCopyDialogHandle;
            // Check-in and category-property dialogs come from CDtBrowserDialogUtility instead of
            // CDtOutputCommandUtility. The same two methods are also given to CDtCategoryImporter
            // below.
            this.LogicViewModel.ShowFileCheckInDialogDelegate = CDtBrowserDialogUtility.ShowFileCheckInDialog;
            this.LogicViewModel.ShowCategoryPropertyInputDialogDelegate = CDtBrowserDialogUtility.ShowCategoryPropertyInputDialog;
            // These three delegates are bound to instance methods, so each captures this manager.
            // Calling InitializeMember on another manager with the same logic view model replaces
            // them with that manager's methods.
            this.LogicViewModel.ExecutePdfCopyDelegate = this.executePdfCopy;
            this.LogicViewModel.ExecutePdfExtractDelegate = this.executePdfExtract;
            this.LogicViewModel.ExecutePdfConvertDelegate = this.executePdfConvert;

            // CDtCategoryImporter is reached through its type name, so these assignments set
            // static members. They are shared by every caller, and each InitializeMember call
            // overwrites whatever was there before.
            CDtCategoryImporter.ShowFileCheckInDialogDelegate = CDtBrowserDialogUtility.ShowFileCheckInDialog;
            CDtCategoryImporter.ShowCategoryPropertyInputDialogDelegate = CDtBrowserDialogUtility.ShowCategoryPropertyInputDialog;
        }

        /// <summary>
        /// コマンドの実行可否を判断します。
        /// </summary>
        /// <param name="i_commandParameter">
        /// 実行可否を判断するコマンドのパラメタ
        /// </param>
        /// <returns>
        /// コマンドの実行の可否。可ならば真。
        /// </returns>
        public bool? CanExecute(CDtCommandParameter i_commandParameter)
        {
            // A null parameter returns null at once, before any Id is read, so every branch below
            // can access i_commandParameter.Id without its own null check.
            if (i_commandParameter == null)
            {
                // Null differs from false: false comes from a check that ran, while null is
                // returned without running any check.
                return null;
            }

            // The cast is done once for the edit, remove and execute branches. With "as", a
            // parameter whose payload is not a CDtOutputIconViewModel becomes null instead of
            // throwing, so those checks must accept a null argument.
            var outputIconViewModel = i_commandParameter as CDtCommandParameter<CDtOutputIconViewModel>;

            // アウトプットコマンド
            if (DtCommandId.OutputIconAdd.Equals(i_commandParameter.Id)
                || DtCommandId.OutputIconPluralAdd.Equals(i_commandParameter.Id))
            {
                // Both add ids pass the parameter cast to CDtCommandParameter<string>. If the
                // parameter is built with another payload type, the check receives null.
                return this.canExecuteOutputIconAddCommand(i_commandParameter as CDtCommandParameter<string>);
            }
            else if (DtCommandId.AddFileIcon.Equals(i_commandParameter.Id)
                || DtCommandId.AddPrinterIcon.Equals(i_commandParameter.Id))
            {
                // The file-icon and printer-icon add checks take no argument, so their result does
                // not depend on the parameter's contents.
                return canExecuteOutputIconDropAddCommand();
            }
            else if (DtCommandId.OutputIconEdit.Equals(i_commandParameter.Id)
                || DtCommandId.OutputIconColorEdit.Equals(i_commandParameter.Id)
                || DtCommandId.OutputIconArchiveEditAdd.Equals(i_commandParameter.Id))
            {
                // The add and edit pairs (OutputIconAdd/OutputIconPluralAdd and OutputIconEdit/OutputIconColorEdit/OutputIconArchiveEditAdd) each share a single
                // check. Both ids of a pair must therefore keep the same enabling rule.
                return this.canExecuteOutputIconEditCommand(outputIconViewModel);
            }
            else if (DtCommandId.OutputIconSort.Equals(i_commandParameter.Id))
            {
                // The sort check also takes no argument and does not depend on the parameter.
                return canExecuteOutputIconSortCommand();
            }
            else if (DtCommandId.OutputIconRemove.Equals(i_commandParameter.Id))
            {
                // Remove gets the same cast view model as the edit branch, but has its own check,
                // so its enabling rule can differ.
                return this.canExecuteOutputIconRemoveCommand(outputIconViewModel);
            }
            else if (DtCommandId.SaveIconSetting.Equals(i_commandParameter.Id))
            {
                // SaveIconSetting is routed to the setting-export check, which takes no argument.
                return this.canExecuteOutputIconSettingExportCommand();
            }
            else if (DtCommandId.OpenLocalFile.Equals(i_commandParameter.Id))
            {
                // The open commands from here to OpenBinder pass the untyped parameter on. Any
                // payload type check happens inside each called method.
                return this.canExecuteItemOpenCommand(i_commandParameter);
            }
            else if (DtCommandId.OpenReadonly.Equals(i_commandParameter.Id))
            {
                return this.canExecuteFileOpenReadOnlyCommand(i_commandParameter);
            }
            else if (DtCommandId.OpenPdfApplication.Equals(i_commandParameter.Id))
            {
                return this.canExecutePdfApplicationOpenCommand(i_commandParameter);
            }
            else if (DtCommandId.OpenAnnotation.Equals(i_commandParameter.Id))
            {
                return this.canExecuteItemOpenAnnotationCommand(i_commandParameter);
            }
            else if (DtCommandId.OpenBinder.Equals(i_commandParameter.Id))
            {
                return this.canExecuteItemOpenBinderCommand(i_commandParameter);
            }
            else if (DtCommandId.Export.Equals(i_commandParameter.Id))
            {
                return this.canExecuteExportCommand(i_commandParameter);
            }
            else if (DtCommandId.PDFPageDivide.Equals(i_commandParameter.Id))
            {
                // Page divide and one-page divide are separate ids with separate checks, so each
                // can have its own rule.
                return this.canExecutePdfDivideCommand(i_commandParameter);
            }
            else if (DtCommandId.PdfOnePageDivide.Equals(i_commandParameter.Id))
            {
                return this.canExecutePdfOnePageDivideCommand(i_commandParameter);
            }
            else if (DtCommandId.PDFReversalConvert.Equals(i_commandParameter.Id))
            {
                return this.canExecutePdfReversalCommand(i_commandParameter);
            }
            else if (DtCommandId.PdfExtract.Equals(i_commandParameter.Id) || DtCommandId.DtFunc_PageExtract.Equals(i_commandParameter.Id))
            {
                // Many branches from here accept two ids, a command id and a DtFunc_ id. For
                // example, an Id of DtFunc_PageExtract reaches the same
                // canExecutePdfExtractCommand call as PdfExtract, so both ids share one enabling
                // rule.
                return this.canExecutePdfExtractCommand(i_commandParameter);
            }
            else if (DtCommandId.PdfCopyDocument.Equals(i_commandParameter.Id) || DtCommandId.DtFunc_PdfCopy.Equals(i_commandParameter.Id))
            {
                return this.canExecutePdfCopyCommand(i_commandParameter);
            }
            else if (DtCommandId.PdfDeleteDocument.Equals(i_commandParameter.Id) || DtCommandId.DtFunc_PdfDelete.Equals(i_commandParameter.Id))
            {
                return this.canExecutePdfDeleteCommand(i_commandParameter);
            }
            else if (DtCommandId.PdfConvert.Equals(i_commandParameter.Id))
            {
                // PdfConvert has no DtFunc_ partner here, unlike the TIFF, JPEG and other convert
                // branches around it.
                return this.canExecutePdfConvertCommand(i_commandParameter);
            }
            else if (DtCommandId.TiffConvert.Equals(i_commandParameter.Id) || DtCommandId.DtFunc_ExecuteConvertTiff.Equals(i_commandParameter.Id)) 
            {
                return this.canExecuteTiffConvertCommand(i_commandParameter);
            }
            else if (DtCommandId.JpegConvert.Equals(i_commandParameter.Id) || DtCommandId.DtFunc_ExecuteConvertJpeg.Equals(i_commandParameter.Id))
            {
                return this.canExecuteJpegConvertCommand(i_commandParameter);
            }
            else if (DtCommandId.PdfConvertToOne.Equals(i_commandParameter.Id))
            {
                return this.canExecutePdfConvertToOneCommand(i_commandParameter);
            }
            else if (DtCommandId.DisplayPDFConvertSetDialog.Equals(i_commandParameter.Id))
            {
                // The PDF convert-settings dialog id gets its own check instead of reusing the
                // PdfConvert check above.
                return this.canExecutePdfConvertSetDetailsCommand(i_commandParameter);
            }
            else if (DtCommandId.HighCompressionPdfConvert.Equals(i_commandParameter.Id) || DtCommandId.DtFunc_ExecuteConvertHighCompressionPdf.Equals(i_commandParameter.Id))
            {
                return this.canExecuteHighCompressionPdfConvertCommand(i_commandParameter);
            }
            else if (DtCommandId.SearchablePdfConvert.Equals(i_commandParameter.Id) || DtCommandId.DtFunc_ExecuteConvertSearchablePdf.Equals(i_commandParameter.Id))
            {
                return this.canExecuteSearchablePdfConvertCommand(i_commandParameter);
            }
            else if (DtCommandId.PasswordPdfConvert.Equals(i_commandParameter.Id) || DtCommandId.DtFunc_ExecuteConvertPasswordPdf.Equals(i_commandParameter.Id))
            {
                return this.canExecutePasswordPdfConvertCommand(i_commandParameter);
            }
            else if (DtCommandId.PdfRotateLeft.Equals(i_commandParameter.Id) || DtCommandId.DtFunc_PagesRotateLeft.Equals(i_commandParameter.Id))
            {
                // The rotate branches come in pairs: the first three use the page-level ids and
                // checks, and the next three use the all-pages ids and checks.
                return this.canExecutePdfRotateLeftCommand(i_commandParameter);
            }
            else if (DtCommandId.PdfRotate180.Equals(i_commandParameter.Id) || DtCommandId.DtFunc_PagesRotate180.Equals(i_commandParameter.Id))
            {
                return this.canExecutePdfRotate180Command(i_commandParameter);
            }
            else if (DtCommandId.PdfRotateRight.Equals(i_commandParameter.Id) || DtCommandId.DtFunc_PagesRotateRight.Equals(i_commandParameter.Id))
            {
                return this.canExecutePdfRotateRightCommand(i_commandParameter);
            }
            else if (DtCommandId.PdfAllRotateLeft.Equals(i_commandParameter.Id) || DtCommandId.DtFunc_AllPagesRotateLeft.Equals(i_commandParameter.Id))
            {
                return this.canExecutePdfAllRotateLeftCommand(i_commandParameter);
            }
            else if (DtCommandId.PdfAllRotate180.Equals(i_commandParameter.Id) || DtCommandId.DtFunc_AllPagesRotate180.Equals(i_commandParameter.Id))
            {
                return this.canExecutePdfAllRotate180Command(i_commandParameter);
            }
            else if (DtCommandId.PdfAllRotateRight.Equals(i_commandParameter.Id) || DtCommandId.DtFunc_AllPagesRotateRight.Equals(i_commandParameter.Id))
            {
                return this.canExecutePdfAllRotateRightCommand(i_commandParameter);
            }
            else if (DtCommandId.ExtractPDFPages.Equals(i_commandParameter.Id) || DtCommandId.DtFunc_PagesExport.Equals(i_commandParameter.Id))
            {
                return this.canExecutePdfPagesExportCommand(i_commandParameter);
            }
            else if (DtCommandId.PdfEditUndo.Equals(i_commandParameter.Id) || DtCommandId.DtFunc_PdfEditUndo.Equals(i_commandParameter.Id))
            {
                // Undo and redo have separate checks, so each can follow its own rule.
                return this.canExecutePdfEditUndoCommand(i_commandParameter);
            }
            else if (DtCommandId.PdfEditRedo.Equals(i_commandParameter.Id) || DtCommandId.DtFunc_PdfEditRedo.Equals(i_commandParameter.Id))
            {
                return this.canExecutePdfEditRedoCommand(i_commandParameter);
            }
            else if (DtCommandId.AnnotationConvert.Equals(i_commandParameter.Id) || DtCommandId.AnnotationLibExcute.Equals(i_commandParameter.Id))
            {
                // The annotation convert check takes no argument, so both ids get the same result
                // whatever the parameter holds.
                return canExecuteAnnotationConvertCommand();
            }
            else if (DtCommandId.WordConvert.Equals(i_commandParameter.Id) || DtCommandId.DtFunc_ExecuteConvertWord.Equals(i_commandParameter.Id))
            {
                return this.canExecuteWordConvertCommand(i_commandParameter);
            }
            else if (DtCommandId.OfficefileConvert.Equals(i_commandParameter.Id) || DtCommandId.DtFunc_ExecuteConvertExcel.Equals(i_commandParameter.Id))
            {
                return this.canExecuteExcelConvertCommand(i_commandParameter);
            }
            else if (DtCommandId.FaxResend.Equals(i_commandParameter.Id))
            {
                // Fax resend and the fax details dialog use different checks.
                return this.canExecuteFaxResendCommand(i_commandParameter);
            }
            else if (DtCommandId.DisplayFaxDetailsDialog.Equals(i_commandParameter.Id))
            {
                return this.canExecuteFaxRecipientListCommand(i_commandParameter);
            }
            else if (DtCommandId.OutputIconExecute.Equals(i_commandParameter.Id)
                || DtCommandId.OutputIconShowRemoteUI.Equals(i_commandParameter.Id)
                || DtCommandId.OutputIconOpenFolder.Equals(i_commandParameter.Id))
            {
                // Execute, remote UI and open-folder share one check on the cast view model, so
                // they are always enabled or disabled together.
                return this.canExecuteOutputIconCommand(outputIconViewModel);
            }
            else if (DtCommandId.OutputIconDrop.Equals(i_commandParameter.Id)
                || DtCommandId.OutputIconDropSortPrint.Equals(i_commandParameter.Id)
                || DtCommandId.OutputIconDropCancel.Equals(i_commandParameter.Id)
                || DtCommandId.OutputIconArchivePdfDrop.Equals(i_commandParameter.Id))
            {
                // The four drop ids cast the parameter to CDtCommandParameter<CDtDragDropArgs>. A
                // parameter without drag-and-drop data arrives as null.
                return this.canExecuteOutputIconDropCommand(i_commandParameter as CDtCommandParameter<CDtDragDropArgs>);
            }
            else if (DtCommandId.Print.Equals(i_commandParameter.Id))
            {
                return this.canExecutePrintCommand(i_commandParameter);
            }
            else if (DtCommandId.Mail.Equals(i_commandParameter.Id) || DtCommandId.DtFunc_ExecuteMail.Equals(i_commandParameter.Id))
            {
                // Mail and mail-shortcut each accept a command id and its DtFunc_ partner, and
                // they use different checks.
                return this.canExecuteItemMailCommand(i_commandParameter);
            }
            else if (DtCommandId.MailShortcut.Equals(i_commandParameter.Id) || DtCommandId.DtFunc_ExecuteMailShortcut.Equals(i_commandParameter.Id))
            {
                return this.canExecuteItemMailShortcutCommand(i_commandParameter);
            }

            // This is reached when no branch matched the Id. Returning null here, rather than
            // false, gives the same result as the null-parameter case.
            return null;
        }

        #endregion
    }
}
