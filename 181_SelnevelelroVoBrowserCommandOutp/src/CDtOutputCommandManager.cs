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
            // A null view model is stored without a check, and the first delegate assignment below
            // then throws a NullReferenceException.
            this.LogicViewModel = i_logicViewModel;

            // Every delegate must be assigned before the business-logic layer tries to show a
            // dialog or run a PDF operation. Until InitializeMember has run, those delegates hold
            // whatever the view model had before.
            this.LogicViewModel.InputPasswordDelegate = CDtOutputCommandUtility.InputPasswordDialog;
            this.LogicViewModel.ShowAutoCheckInDialogDelegate = CDtOutputCommandUtility.ShowAutoCheckInDialog;
            this.LogicViewModel.CreateCopyDialogDelegate = CDtOutputCommandUtility.CreateCopyDialog;
            this.LogicViewModel.ShowCopyDialogHandleDelegate = CDtOutputCommandUtility.ShowCopyDialogHandle;
            this.LogicViewModel.CloseCopyDialogHandleDelegate = CDtOutputCommandUtility.CloseCopyDialogHandle;
            this.LogicViewModel.ShowFileCheckInDialogDelegate = CDtBrowserDialogUtility.ShowFileCheckInDialog;
            this.LogicViewModel.ShowCategoryPropertyInputDialogDelegate = CDtBrowserDialogUtility.ShowCategoryPropertyInputDialog;
            // These three delegates are bound to this instance rather than to static utility
            // methods. As a result, the logic view model keeps this manager reachable for as long
            // as it holds them.
            this.LogicViewModel.ExecutePdfCopyDelegate = this.executePdfCopy;
            this.LogicViewModel.ExecutePdfExtractDelegate = this.executePdfExtract;
            this.LogicViewModel.ExecutePdfConvertDelegate = this.executePdfConvert;

            // These are static members, so the assignment applies to every CDtCategoryImporter in
            // the process, not just to this manager's view model. If several managers are
            // initialized, the last one to call InitializeMember decides these two delegates.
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
            // A missing parameter is treated the same as an unhandled id and returns null.
            if (i_commandParameter == null)
            {
                return null;
            }

            // The cast is done once, before dispatch, and the result is passed to the icon edit,
            // remove and output handlers. When the parameter is not a
            // CDtCommandParameter<CDtOutputIconViewModel>, "as" yields null, and those handlers
            // receive null rather than an exception being thrown here.
            var outputIconViewModel = i_commandParameter as CDtCommandParameter<CDtOutputIconViewModel>;

            // アウトプットコマンド
            if (DtCommandId.ID_605201.Equals(i_commandParameter.Id)
                || DtCommandId.Id_605208.Equals(i_commandParameter.Id))
            {
                // If the parameter is not a CDtCommandParameter<string>, the "as" cast passes null
                // to the add check.
                return this.canExecuteOutputIconAddCommand(i_commandParameter as CDtCommandParameter<string>);
            }
            else if (DtCommandId.Id_605104.Equals(i_commandParameter.Id)
                || DtCommandId.Id_605105.Equals(i_commandParameter.Id))
            {
                // These checks take no parameter, so their result depends only on manager or
                // view-model state and never on which item the command targets.
                return canExecuteOutputIconDropAddCommand();
            }
            else if (DtCommandId.Id_605202.Equals(i_commandParameter.Id)
                || DtCommandId.Id_605211.Equals(i_commandParameter.Id))
            {
                // The add and edit pairs (605201/605208 and 605202/605211) each share a single
                // check. Both ids of a pair must therefore keep the same enabling rule.
                return this.canExecuteOutputIconEditCommand(outputIconViewModel);
            }
            else if (DtCommandId.Id_605106.Equals(i_commandParameter.Id))
            {
                return canExecuteOutputIconSortCommand();
            }
            else if (DtCommandId.ID_605203.Equals(i_commandParameter.Id))
            {
                return this.canExecuteOutputIconRemoveCommand(outputIconViewModel);
            }
            else if (DtCommandId.Id_105028.Equals(i_commandParameter.Id))
            {
                return this.canExecuteOutputIconSettingExportCommand();
            }
            else if (DtCommandId.Id_101002.Equals(i_commandParameter.Id))
            {
                return this.canExecuteItemOpenCommand(i_commandParameter);
            }
            else if (DtCommandId.Id_101023.Equals(i_commandParameter.Id))
            {
                return this.canExecuteFileOpenReadOnlyCommand(i_commandParameter);
            }
            else if (DtCommandId.Id_101025.Equals(i_commandParameter.Id))
            {
                return this.canExecutePdfApplicationOpenCommand(i_commandParameter);
            }
            else if (DtCommandId.Id_105001.Equals(i_commandParameter.Id))
            {
                return this.canExecuteItemOpenAnnotationCommand(i_commandParameter);
            }
            else if (DtCommandId.ID_102006.Equals(i_commandParameter.Id))
            {
                return this.canExecuteItemOpenBinderCommand(i_commandParameter);
            }
            else if (DtCommandId.Id_101015.Equals(i_commandParameter.Id))
            {
                return this.canExecuteExportCommand(i_commandParameter);
            }
            else if (DtCommandId.Id_102007.Equals(i_commandParameter.Id))
            {
                return this.canExecutePdfDivideCommand(i_commandParameter);
            }
            else if (DtCommandId.Id_102008.Equals(i_commandParameter.Id))
            {
                return this.canExecutePdfOnePageDivideCommand(i_commandParameter);
            }
            else if (DtCommandId.Id_102012.Equals(i_commandParameter.Id))
            {
                return this.canExecutePdfReversalCommand(i_commandParameter);
            }
            else if (DtCommandId.Id_102009.Equals(i_commandParameter.Id))
            {
                return this.canExecutePdfExtractCommand(i_commandParameter);
            }
            else if (DtCommandId.Id_102010.Equals(i_commandParameter.Id))
            {
                return this.canExecutePdfCopyCommand(i_commandParameter);
            }
            else if (DtCommandId.Id_102011.Equals(i_commandParameter.Id))
            {
                return this.canExecutePdfDeleteCommand(i_commandParameter);
            }
            else if (DtCommandId.Id_101018.Equals(i_commandParameter.Id))
            {
                return this.canExecutePdfConvertCommand(i_commandParameter);
            }
            else if (DtCommandId.Id_101029.Equals(i_commandParameter.Id)) 
            {
                return this.canExecuteTiffConvertCommand(i_commandParameter);
            }
            else if (DtCommandId.Id_101044.Equals(i_commandParameter.Id))
            {
                return this.canExecuteJpegConvertCommand(i_commandParameter);
            }
            else if (DtCommandId.Id_101024.Equals(i_commandParameter.Id))
            {
                return this.canExecutePdfConvertToOneCommand(i_commandParameter);
            }
            else if (DtCommandId.Id_101028.Equals(i_commandParameter.Id))
            {
                return this.canExecutePdfConvertSetDetailsCommand(i_commandParameter);
            }
            else if (DtCommandId.Id_101047.Equals(i_commandParameter.Id))
            {
                return this.canExecuteHighCompressionPdfConvertCommand(i_commandParameter);
            }
            else if (DtCommandId.Id_101048.Equals(i_commandParameter.Id))
            {
                return this.canExecuteSearchablePdfConvertCommand(i_commandParameter);
            }
            else if (DtCommandId.Id_101049.Equals(i_commandParameter.Id))
            {
                return this.canExecutePasswordPdfConvertCommand(i_commandParameter);
            }
            else if (DtCommandId.Id_101037.Equals(i_commandParameter.Id))
            {
                return this.canExecutePdfRotateLeftCommand(i_commandParameter);
            }
            else if (DtCommandId.Id_101038.Equals(i_commandParameter.Id))
            {
                return this.canExecutePdfRotate180Command(i_commandParameter);
            }
            else if (DtCommandId.Id_101039.Equals(i_commandParameter.Id))
            {
                return this.canExecutePdfRotateRightCommand(i_commandParameter);
            }
            else if (DtCommandId.Id_101040.Equals(i_commandParameter.Id))
            {
                return this.canExecutePdfAllRotateLeftCommand(i_commandParameter);
            }
            else if (DtCommandId.Id_101041.Equals(i_commandParameter.Id))
            {
                return this.canExecutePdfAllRotate180Command(i_commandParameter);
            }
            else if (DtCommandId.Id_101042.Equals(i_commandParameter.Id))
            {
                return this.canExecutePdfAllRotateRightCommand(i_commandParameter);
            }
            else if (DtCommandId.Id_101043.Equals(i_commandParameter.Id))
            {
                return this.canExecutePdfPagesExportCommand(i_commandParameter);
            }
            else if (DtCommandId.Id_102015.Equals(i_commandParameter.Id))
            {
                return this.canExecutePdfEditUndoCommand(i_commandParameter);
            }
            else if (DtCommandId.Id_102016.Equals(i_commandParameter.Id))
            {
                return this.canExecutePdfEditRedoCommand(i_commandParameter);
            }
            else if (DtCommandId.Id_105015.Equals(i_commandParameter.Id))
            {
                return canExecuteAnnotationConvertCommand();
            }
            else if (DtCommandId.Id_101036.Equals(i_commandParameter.Id))
            {
                return this.canExecuteWordConvertCommand(i_commandParameter);
            }
            else if (DtCommandId.Id_101046.Equals(i_commandParameter.Id))
            {
                return this.canExecuteExcelConvertCommand(i_commandParameter);
            }
            else if (DtCommandId.Id_105020.Equals(i_commandParameter.Id))
            {
                return this.canExecuteFaxResendCommand(i_commandParameter);
            }
            else if (DtCommandId.Id_105024.Equals(i_commandParameter.Id))
            {
                return this.canExecuteFaxRecipientListCommand(i_commandParameter);
            }
            else if (DtCommandId.ID_605103.Equals(i_commandParameter.Id)
                || DtCommandId.Id_605204.Equals(i_commandParameter.Id)
                || DtCommandId.Id_605210.Equals(i_commandParameter.Id))
            {
                // Three separate ids share one check, so all three are always enabled or disabled
                // together for a given icon.
                return this.canExecuteOutputIconCommand(outputIconViewModel);
            }
            else if (DtCommandId.ID_605101.Equals(i_commandParameter.Id)
                || DtCommandId.ID_601210.Equals(i_commandParameter.Id)
                || DtCommandId.ID_605107.Equals(i_commandParameter.Id)
                || DtCommandId.ID_601211.Equals(i_commandParameter.Id))
            {
                // If the parameter does not carry CDtDragDropArgs, the "as" cast passes null to
                // the drop check.
                return this.canExecuteOutputIconDropCommand(i_commandParameter as CDtCommandParameter<CDtDragDropArgs>);
            }
            else if (DtCommandId.Id_101016.Equals(i_commandParameter.Id))
            {
                return this.canExecutePrintCommand(i_commandParameter);
            }
            else if (DtCommandId.Id_101011.Equals(i_commandParameter.Id))
            {
                return this.canExecuteItemMailCommand(i_commandParameter);
            }
            else if (DtCommandId.Id_101012.Equals(i_commandParameter.Id))
            {
                return this.canExecuteItemMailShortcutCommand(i_commandParameter);
            }

            // An id that no branch recognises yields null, not false. Null means this manager does
            // not handle the command, whereas false means a handled command is currently not
            // executable. Any new command id must get its own branch, or it will keep falling
            // through to null.
            return null;
        }

        #endregion
    }
}
