/*
 * Routes output-bar and document commands to private handlers by command id, and builds action
 * command objects from argument arrays. Execute logs the start, casts the incoming parameter to
 * the typed forms some handlers need, and picks one handler per id; several ids share a handler.
 * On exit it logs the id and result, even when a handler throws. The output-icon handlers pass the
 * parameter's arguments and id to LogicViewModel.OutputBarManager.Controller, and settings export
 * goes to its Exporter. The open check reads the focused items of the agent the parameter points
 * at, and looks at the parameter's target items only when that list is null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Linq;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;

namespace Selnevel.elroVo.Browser.Command.Output
{
    /// <summary>
    /// 出力コマンド処理クラスです。
    /// </summary>
    public partial class CDtOutputCommandManager :  IDtCommandManager
    {
        /// <summary>
        /// コマンドを実行するメソッド
        /// </summary>
        /// <param name="i_commandParameter">コマンド</param>
		/// <returns>コマンドの実行結果</returns>
        public bool? Execute(CDtCommandParameter i_commandParameter)
        {
            // Starts at true. Every handled id overwrites it and the default case sets null, so a
            // caller can tell an unhandled id (null) from a handler's true or false.
            bool? result = true;

            // The finally block logs the end whether the method returns early, completes or a
            // handler throws. Exceptions are not caught here, so they reach the caller.
            try
            {
                // The id is turned into text, or "null", before the null check below, so a start
                // line is logged for every call.
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(),
                    "CommandId[{0}]", (i_commandParameter != null ? i_commandParameter.Id.ToString() : "null"));

                // A null parameter gives null, the same value as an unknown id, and no handler
                // runs.
                if (i_commandParameter == null)
                {
                    return null;
                }

                // コマンドに渡したパラメータローカル変数
                CDtCommandParameter<CDtOutputIconViewModel> p_outputCommandParameter = i_commandParameter as CDtCommandParameter<CDtOutputIconViewModel>;
                // Both casts use as. Each is null unless the parameter is a CDtCommandParameter
                // with that type argument, and the handlers for matching ids get whatever the cast
                // produced.
                CDtCommandParameter<CDtDragDropArgs> p_dragDropCommandParameter = i_commandParameter as CDtCommandParameter<CDtDragDropArgs>;

                // コマンドIDによって実行処理を決定する
                switch (i_commandParameter.Id)
                {
                    // アイコン追加
                    case DtCommandId.OutputIconAdd:
                    case DtCommandId.OutputIconPluralAdd:
                        // The single and plural add ids share one handler; the id is passed on so
                        // the controller can tell them apart. This handler needs a
                        // CDtCommandParameter<string> and returns true even when the cast gives
                        // null.
                        result = executeOutputIconAddCommand(i_commandParameter as CDtCommandParameter<string>);
                        break;

                    // アイコンドロップ追加
                    case DtCommandId.AddFileIcon:
                    // File and printer drops share one handler. The id goes along with the
                    // drag-drop arguments, so the controller receives both.
                    case DtCommandId.AddPrinterIcon:
                        result = executeOutputIconDropAddCommand(p_dragDropCommandParameter);
                        break;

                    // アイコン編集
                    case DtCommandId.OutputIconEdit:
                    case DtCommandId.OutputIconColorEdit:
                    // Plain edit, color edit and archive edit add all reach EditIcon with the icon
                    // view model and the id.
                    case DtCommandId.OutputIconArchiveEditAdd:
                        result = executeOutputIconEditCommand(p_outputCommandParameter);
                        break;

                    // Sorting uses the drag-drop cast, not the icon view model cast.
                    case DtCommandId.OutputIconSort:
                        result = executeOutputIconSortCommand(p_dragDropCommandParameter);
                        break;

                    // Removal uses the icon view model cast, like editing.
                    case DtCommandId.OutputIconRemove:
                        result = executeOutputIconRemoveCommand(p_outputCommandParameter);
                        break;

					// 出力バー設定エクスポート
					case DtCommandId.SaveIconSetting:
						// Export takes no parameter; it reads the icon list from the browser
						// status.
						result = executeOutputIconSettingExportCommand();
						break;

                    case DtCommandId.OpenLocalFile:
                        // Only the local-file open is cast, to CDtCommandParameter<CDtOpenArgs>.
                        // The read-only, PDF application, annotation and binder opens receive the
                        // untyped parameter.
                        result = executeItemOpenCommand(i_commandParameter as CDtCommandParameter<CDtOpenArgs>);
                        break;                  
                    case DtCommandId.OpenReadonly:
                        result = executeFileOpenReadOnlyCommand(i_commandParameter);
                        break;                 
                    case DtCommandId.OpenPdfApplication:
                        result = executePdfApplicationOpenCommand(i_commandParameter);
                        break;

                    case DtCommandId.OpenAnnotation:
                        result = executeItemOpenAnnotationCommand(i_commandParameter);
                        break;

                    case DtCommandId.OpenBinder:
                        result = executeItemOpenBinderCommand(i_commandParameter);
                        break;

                    case DtCommandId.Export:
                        result = executeExportCommand(i_commandParameter);
                        break;

                    case DtCommandId.PDFPageDivide:
                        result = executePdfDivideCommand(i_commandParameter);
                        break;

                    case DtCommandId.PdfOnePageDivide:
                        result = executePdfOnePageDivideCommand(i_commandParameter);
                        break;

                    case DtCommandId.PDFReversalConvert:
                        result = executePdfReversalCommand(i_commandParameter);
                        break;

                    case DtCommandId.PdfExtract:
                    // From here on, many features have two ids, a plain one and a DtFunc_ one.
                    // Each pair maps to the same handler, so rerouting a feature means moving both
                    // case labels.
                    case DtCommandId.DtFunc_PageExtract:
                        result = executePdfExtractCommand(i_commandParameter);
                        break;

                    case DtCommandId.PdfCopyDocument:
                    case DtCommandId.DtFunc_PdfCopy:
                        result = executePdfCopyCommand(i_commandParameter);
                        break;

                    case DtCommandId.PdfDeleteDocument:
                    case DtCommandId.DtFunc_PdfDelete:
                        result = executePdfDeleteCommand(i_commandParameter);
                        break;

                    case DtCommandId.PdfConvert:
                        result = executePdfConvertCommand(i_commandParameter);
                        break;

                    case DtCommandId.TiffConvert:
                    case DtCommandId.DtFunc_ExecuteConvertTiff:
                        result = executeTiffConvertCommand(i_commandParameter);
                        break;

                    case DtCommandId.JpegConvert:
                    case DtCommandId.DtFunc_ExecuteConvertJpeg:
                        result = executeJpegConvertCommand(i_commandParameter);
                        break;

                    case DtCommandId.PdfConvertToOne:
                        result = executePdfConvertToOneCommand(i_commandParameter);
                        break;

                    case DtCommandId.DisplayPDFConvertSetDialog:
                        result = executePdfConvertSetDetailsCommand(i_commandParameter);
                        break;

                    case DtCommandId.HighCompressionPdfConvert:
                    case DtCommandId.DtFunc_ExecuteConvertHighCompressionPdf:
                        result = executeHighCompressionPdfConvertCommand(i_commandParameter);
                        break;

                    case DtCommandId.SearchablePdfConvert:
                    case DtCommandId.DtFunc_ExecuteConvertSearchablePdf:
                        result = executeSearchablePdfConvertCommand(i_commandParameter);
                        break;

                   case DtCommandId.PasswordPdfConvert:
                   case DtCommandId.DtFunc_ExecuteConvertPasswordPdf:
                        result = executePasswordPdfConvertCommand(i_commandParameter);
                        break;
                    // Rotating selected pages and rotating all pages (the All ids) go to separate
                    // handlers, one per direction.
                    case DtCommandId.PdfRotateLeft:
                    case DtCommandId.DtFunc_PagesRotateLeft:
                        result = executePdfRotateLeftCommand(i_commandParameter);
                        break;
                    case DtCommandId.PdfRotate180:
                    case DtCommandId.DtFunc_PagesRotate180:
                        result = executePdfRotate180Command(i_commandParameter);
                        break;
                    case DtCommandId.PdfRotateRight:
                    case DtCommandId.DtFunc_PagesRotateRight:
                        result = executePdfRotateRightCommand(i_commandParameter);
                        break;
                    case DtCommandId.PdfAllRotateLeft:
                    case DtCommandId.DtFunc_AllPagesRotateLeft:
                        result = executePdfAllRotateLeftCommand(i_commandParameter);
                        break;
                    case DtCommandId.PdfAllRotate180:
                    case DtCommandId.DtFunc_AllPagesRotate180:
                        result = executePdfAllRotate180Command(i_commandParameter);
                        break;
                    case DtCommandId.PdfAllRotateRight:
                    case DtCommandId.DtFunc_AllPagesRotateRight:
                        result = executePdfAllRotateRightCommand(i_commandParameter);
                        break;
                    case DtCommandId.ExtractPDFPages:
                    case DtCommandId.DtFunc_PagesExport:
                        result = executePdfPagesExportCommand(i_commandParameter);
                        break;

                    // Undo and redo each have their own handler, with the same two-id pairing.
                    case DtCommandId.PdfEditUndo:
                    case DtCommandId.DtFunc_PdfEditUndo:
                        result = executePdfEditUndoCommand(i_commandParameter);
                        break;
                    case DtCommandId.PdfEditRedo:
                    case DtCommandId.DtFunc_PdfEditRedo:
                        result = executePdfEditRedoCommand(i_commandParameter);
                        break;

                    case DtCommandId.AnnotationConvert:
                    // AnnotationConvert and AnnotationLibExcute share the annotation convert
                    // handler.
                    case DtCommandId.AnnotationLibExcute:
                        result = executeAnnotationConvertCommand(i_commandParameter);
                        break;

                    case DtCommandId.WordConvert:
                    case DtCommandId.DtFunc_ExecuteConvertWord:
                        result = executeWordConvertCommand(i_commandParameter);
                        break;
                    // OfficefileConvert is paired with DtFunc_ExecuteConvertExcel and goes to the
                    // Excel handler.
                    case DtCommandId.OfficefileConvert:
                    case DtCommandId.DtFunc_ExecuteConvertExcel:
                        result = executeExcelConvertCommand(i_commandParameter);
                        break;

                    case DtCommandId.FaxResend:
                        result = executeFaxResendCommand(i_commandParameter);
                        break;
                    case DtCommandId.DisplayFaxDetailsDialog:
                        result = executeFaxRecipientListCommand(i_commandParameter);
                        break;
					// Execute, remote UI and open folder share one handler, which reads the id from the
					// parameter.
					case DtCommandId.OutputIconExecute:
					case DtCommandId.OutputIconShowRemoteUI:
					case DtCommandId.OutputIconOpenFolder:
						result = executeOutputIconCommand(p_outputCommandParameter);
						break;
					// The four drop ids, plain drop, sort print, cancel and archive PDF drop,
					// share one handler that receives the drag-drop cast.
					case DtCommandId.OutputIconDrop:
					case DtCommandId.OutputIconDropSortPrint:
					case DtCommandId.OutputIconDropCancel:
					case DtCommandId.OutputIconArchivePdfDrop:
						result = executeOutputIconDropCommand(p_dragDropCommandParameter);
						break;
                    // Print has a single id and receives the untyped parameter.
                    case DtCommandId.Print:
                        result = executePrintCommand(i_commandParameter);
                        break;
                    case DtCommandId.Mail:
                    case DtCommandId.DtFunc_ExecuteMail:
                        result = executeItemMailCommand(i_commandParameter);
                        break;
                    case DtCommandId.MailShortcut:
                    case DtCommandId.DtFunc_ExecuteMailShortcut:
                        result = executeItemMailShortcutCommand(i_commandParameter);
                        break;
                    // Ids not listed here set null, which the finally block logs as the result.
                    default:
                        result = null;
                        break;
                }
            }
            finally
            {
                // The id text is built again here because the parameter may be null.
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(),
                    "CommandId[{0}] Result[{1}]", (i_commandParameter != null ? i_commandParameter.Id.ToString() : "null"), result);
            }

            return result;
        }

        /// <summary>
        /// アクションコマンド取得
        /// </summary>
        /// <param name="i_actionCommandType">アクションコマンド種類</param>
        /// <param name="i_args">引数配列</param>
        /// <returns>アクションコマンド</returns>
        public IDtActionCommandInvokable GetActionCommand(DTActionCommandType i_actionCommandType, object[] i_args)
        {
            // Stays null when the type or the argument count matches no branch.
            IDtActionCommandInvokable ret = null;

            try
            {
                // Only the requested type is logged at the start; the arguments are not.
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), "CommandType[{0}]", i_actionCommandType);

                // A null array is replaced by the return value of ValidateArgument before Length
                // is read below.
                if (i_args == null)
                {
                    i_args = CDtBrowserUtility.ValidateArgument<object[]>(i_args, "i_args");
                }

                // Each action type needs an exact argument count: 3 for FileOpenCommand and
                // WorkingFolderItemOpenCommand, 5 for FileDownloadVersionCommand. Any other type or count returns null.
                if (DTActionCommandType.FileOpenCommand.Equals(i_actionCommandType) && i_args.Length == 3)
                {
                    // Each slot is cast with as, so a slot of the wrong type becomes null instead
                    // of throwing. This command is built with the CabinetFile open type.
                    ret = new CDtFileOpenCommand(LogicViewModel, i_args[0] as CDtCommandParameter, i_args[1] as CDtTreeItemViewModel,
                        i_args[2] as string, DtFileOpenType.CabinetFile);
                }
                else if (DTActionCommandType.WorkingFolderItemOpenCommand.Equals(i_actionCommandType) && i_args.Length == 3)
                {
                    // Uses the same three slots as the file-open branch, but builds a
                    // working-folder open with the WorkingFile open type.
                    ret = new CDtWorkingFolderItemOpenCommand(LogicViewModel, i_args[0] as CDtCommandParameter, i_args[1] as CDtTreeItemViewModel,
                        i_args[2] as string, DtFileOpenType.WorkingFile);
                }
                else if (DTActionCommandType.FileDownloadVersionCommand.Equals(i_actionCommandType) && i_args.Length == 5)
                {
                    // The fifth slot is cast to the version history dialog. If it is missing or of
                    // another type, null is passed in place of the dialog's selected item.
                    Dialog.CDtCabinetFileVersionHistoryDialog p_versionDlg = i_args[4] as Dialog.CDtCabinetFileVersionHistoryDialog;
                    ret = new CDtFileDownloadVersionCommand(LogicViewModel, i_args[0] as CDtCommandParameter, i_args[1] as CDtTreeItemViewModel,
                        i_args[2] as CDtFileItemWrapper, i_args[3] as string, p_versionDlg == null ? null : p_versionDlg.SelectedItem);
                }
            }
            finally
            {
                // Logs the concrete command class, or null when no branch matched.
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "CommandType[{0}] Result[{1}]", i_actionCommandType, ret == null ? "null" : ret.GetType().ToString());

            }

            return ret;
        }

        /// <summary>
        /// サブコマンド管理クラス取得
        /// </summary>
        /// <param name="i_subCommandManagerType">サブコマンド管理クラスタイプ</param>
        /// <returns>サブコマンド管理クラス</returns>
        public IDtCommandManager GetSubCommandManager(DtCommandManagerType i_subCommandManagerType)
        {
            // Nothing assigns ret before the return, so every type gets null and the call only
            // writes the start and end log lines.
            IDtCommandManager ret = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), "SubCommandManagerType[{0}]", i_subCommandManagerType);

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "SubCommandManagerType[{0}] Result[{1}]", i_subCommandManagerType, ret == null ? "null" : ret.GetType().ToString());

            }

            return ret;
        }

        #region コマンド実行処理

        #region 出力バー追加処理

        /// <summary>
        /// 出力アイコン追加実行可能判定
        /// </summary>
        /// <param name="i_commandParameter">コマンド</param>
        /// <returns>実行可能か</returns>
        private bool canExecuteOutputIconAddCommand(CDtCommandParameter<string> i_commandParameter)
        {
            // The null check comes first, so the controller is asked only when there is a
            // parameter. CanAddIcon receives its Args string and id.
            return i_commandParameter != null && LogicViewModel.OutputBarManager.Controller.CanAddIcon(i_commandParameter.Args, i_commandParameter.Id);
        }

        /// <summary>
        /// 出力アイコン追加実行
        /// </summary>
        /// <param name="i_commandParameter">コマンド</param>
        /// <returns>実行結果</returns>
        private bool executeOutputIconAddCommand(CDtCommandParameter<string> i_commandParameter)
        {
            if (i_commandParameter != null)
            {
                LogicViewModel.OutputBarManager.Controller.AddIcon(i_commandParameter.Args, i_commandParameter.Id);
            }

            return true;
        }

        /// <summary>
        /// 出力アイコンドロップ追加実行可能判定
        /// </summary>
        /// <returns>実行可能か</returns>
        private static bool canExecuteOutputIconDropAddCommand()
        {
            // Adding by drop is always allowed; no state is checked.
            return true;
        }

        /// <summary>
        /// 出力アイコンドロップ追加実行
        /// </summary>
        /// <param name="i_commandParameter">コマンド</param>
        /// <returns>実行結果</returns>
        private bool executeOutputIconDropAddCommand(CDtCommandParameter<CDtDragDropArgs> i_commandParameter)
        {
            // When called from Execute, Id is AddFileIcon or AddPrinterIcon. AddIcons receives it
            // with the dropped arguments.
            LogicViewModel.OutputBarManager.Controller.AddIcons(i_commandParameter.Args, i_commandParameter.Id);
            return true;
        }

        /// <summary>
        /// 出力アイコン編集実行可能判定
        /// </summary>
        /// <param name="i_commandParameter">コマンド</param>
        /// <returns>実行可能か</returns>
        private bool canExecuteOutputIconEditCommand(CDtCommandParameter<CDtOutputIconViewModel> i_commandParameter)
        {
            // The controller decides from the icon view model and the id.
            return LogicViewModel.OutputBarManager.Controller.CanEditIcon(i_commandParameter.Args, i_commandParameter.Id);
        }

        /// <summary>
        /// 出力アイコン編集実行
        /// </summary>
        /// <param name="i_commandParameter">コマンド</param>
        /// <returns>実行結果</returns>
        private bool executeOutputIconEditCommand(CDtCommandParameter<CDtOutputIconViewModel> i_commandParameter)
        {
            // Returns true once EditIcon returns. Execute does not call the check above before
            // this.
            LogicViewModel.OutputBarManager.Controller.EditIcon(i_commandParameter.Args, i_commandParameter.Id);
            return true;
        }

        /// <summary>
        /// 出力アイコン並び替え実行可能判定
        /// </summary>
        /// <returns>実行可能か</returns>
        private static bool canExecuteOutputIconSortCommand()
        {
            // Sorting is always allowed; no state is checked.
            return true;
        }

        /// <summary>
        /// 出力アイコン並び替え実行
        /// </summary>
        /// <param name="i_commandParameter">コマンド</param>
        /// <returns>実行結果</returns>
        private bool executeOutputIconSortCommand(CDtCommandParameter<CDtDragDropArgs> i_commandParameter)
        {
            // ChangeIconIndex gets the whole parameter, not only its Args, so the controller sees
            // the id as well.
            LogicViewModel.OutputBarManager.Controller.ChangeIconIndex(i_commandParameter);
            return true;
        }

        /// <summary>
        /// 出力アイコン削除実行可能判定
        /// </summary>
        /// <param name="i_commandParameter">コマンド</param>
        /// <returns>実行可能か</returns>
        private bool canExecuteOutputIconRemoveCommand(CDtCommandParameter<CDtOutputIconViewModel> i_commandParameter)
        {
            // The controller decides from the icon view model and the id.
            return LogicViewModel.OutputBarManager.Controller.CanRemoveIcon(i_commandParameter.Args, i_commandParameter.Id);
        }

        /// <summary>
        /// 出力アイコン削除実行
        /// </summary>
        /// <param name="i_commandParameter">コマンド</param>
        /// <returns>実行結果</returns>
        private bool executeOutputIconRemoveCommand(CDtCommandParameter<CDtOutputIconViewModel> i_commandParameter)
        {
            // Unlike the other icon calls, RemoveIcon gets a fixed false instead of the id.
            LogicViewModel.OutputBarManager.Controller.RemoveIcon(i_commandParameter.Args, false);
            return true;
        }

		/// <summary>
		/// 出力アイコン設定エクスポート実行可能判定
		/// </summary>
		/// <returns>実行可能か</returns>
		private bool canExecuteOutputIconSettingExportCommand()
		{
			// Reads the icon count from the main agent's browser status. With zero icons there is
			// nothing to export.
			if (LogicViewModel.Agent.Browser.Status.OutputIcons.Count == 0)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// 出力アイコン設定エクスポート実行
		/// </summary>
		/// <returns>実行結果</returns>
		private bool executeOutputIconSettingExportCommand()
		{
			// The check is repeated here because Execute calls this handler directly. An empty
			// icon list therefore gives false without touching the exporter.
			if (!canExecuteOutputIconSettingExportCommand())
			{
				return false;
			}

			// The exporter's own bool becomes the command result.
			return LogicViewModel.OutputBarManager.Exporter.ExportSettingAsync();
		}

        #endregion

        /// <summary>
        /// 開くコマンド実行可能判定
        /// </summary>
        /// <param name="i_commandParameter">コマンド</param>
		/// <returns>実行可能か</returns>
        private bool canExecuteItemOpenCommand(CDtCommandParameter i_commandParameter)
        {
            // A null parameter is replaced by the return value of ValidateArgument before it is
            // used to find the agent.
            if (i_commandParameter == null)
            {
                i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter>(i_commandParameter, "i_commandParameter");
            }

            IList<IDtViewItemInfo> items = null;

            // The agent comes from the parameter, so the focused items may belong to a browser
            // other than LogicViewModel.Agent.
            CDtUIAgent agent = CDtCabinetGetListCommon.GetAgentFromCommandParm(LogicViewModel, i_commandParameter);
            items = CDtCabinetGetListCommon.GetFileListFocusedItems(agent);

            // A fax library browser needs at least one focused item and skips the edit check. Any
            // other browser is blocked while the main agent is editing a property or a memo,
            // whatever its item count.
            if (DtBrowserType.FaxLibraryBrowser.Equals(agent.Browser.Type))
            {
                if (items == null || items.Count <= 0)
                {
                    return false;
                }
            }
            else if (LogicViewModel.Agent.Browser.Status.IsEditProperty || LogicViewModel.Agent.Browser.Status.IsEditMemo)
            {
                return false;
            }

            // A non-null list is judged here. Only a null list reaches the search-result check, so
            // an empty list gives false.
            if (items != null)
            {
                // With one item, each listed type can be opened. An item of any other type falls
                // through to the final false.
                if (items.Count == 1)
                {
                    var item = items[0];

                    if (item is CDtFileItemWrapper)
                    {
                        return true;
                    }
                    if (item is CDtFolderItemWrapper)
                    {
                        return true;
                    }
                    if (item is CDtRecycleBin)
                    {
                        return true;
                    }
                    // Working-folder items are the only single type filtered by extension.
                    if (item is CDtWorkingFolderItem)
                    {
                        // Extensionがiwlかiwlfかiwrだったら無効
                        if (CDtBrowserCheckUtility.IsIwl(item.FileLeafName) || CDtBrowserCheckUtility.IsIwlf(item.FileLeafName) || CDtBrowserCheckUtility.IsIwr(item.FileLeafName))
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    if (item is CDtCheckoutFolderItem)
                    {
                        return true;
                    }
                    if (item is CDtSite)
                    {
                        return true;
                    }
                    if (item is CDtCabinet)
                    {
                        return true;
                    }
                }
                else if (items.Count > 1)
                {
                    // Several items open together only if each is a file, working-folder or
                    // checkout-folder item, none has an excluded extension, and all share one
                    // extension.
                    string extension = null;

                    foreach (IDtViewItemInfo item in items)
                    {
                        if (item == null)
                        {
                            return false;
                        }

                        if (!(item is CDtFileItemWrapper) && !(item is CDtWorkingFolderItem) && !(item is CDtCheckoutFolderItem))
                        {
                            return false;
                        }
                        // Extensionがiwlかiwlfかiwrだったら無効
                        if (CDtBrowserCheckUtility.IsIwl(item.FileLeafName) || CDtBrowserCheckUtility.IsIwlf(item.FileLeafName) || CDtBrowserCheckUtility.IsIwr(item.FileLeafName))
                        {
                            return false;
                        }

                        // Path.GetExtension returns an empty string for a name with no extension,
                        // so such names match each other. It returns null only for a null name.
                        string itemExtension = Path.GetExtension(item.FileLeafName);
                        if (itemExtension == null)
                        {
                            return false;
                        }

                        // The first item sets the extension, and each later one must equal it
                        // under case-sensitive string.Equals. For example, a.pdf and b.pdf pass,
                        // while a.pdf and b.PDF give false.
                        if (extension == null)
                        {
                            extension = itemExtension;
                        }
                        else if (!extension.Equals(itemExtension))
                        {
                            return false;
                        }
                    }

                    // Reached only when every item passed all the checks.
                    return true;
                }
            }
            else
            {
                // 検索ブラウザの結果アイテム
                items = i_commandParameter.TargetItems;

                // A search result is checked through LogicViewModel.CanExecute as a SearchItemOpen
                // command, and only when there is exactly one target item and it is a
                // CDtSearchConditionData.
                if (items != null && items.Count == 1 && items[0] is CDtSearchConditionData)
                {
                    return LogicViewModel.CanExecute(new CDtCommandParameter<CDtSearchConditionData>(DtCommandId.SearchItemOpen, items[0] as CDtSearchConditionData));
                }
            }

            // Reached by an empty list, a single item of an unlisted type, and target items that
            // are not one search condition.
            return false;
        }
        #endregion
    }
}
